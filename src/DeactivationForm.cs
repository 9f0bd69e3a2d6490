/*
 * Shows the licence name and this computer's usage code in one of two modes, chosen by whether the
 * deactivation code passed in is empty. Confirm mode asks with OK and Cancel; result mode shows
 * the code with a Close button and no Cancel. Texts are set on load before the layout, which
 * places controls by their measured sizes.
 */
using System;
using System.Windows.Forms;

namespace RAM
{
    public partial class DeactivationForm : Form
    {
        private string deactivateCode;

        /// <summary>
        /// With an empty deactivateCode the user confirms the deactivation (OK); MainForm then
        /// writes the deactivation file and shows the dialog again with the deactivation code it
        /// produced, for the user to send on.
        /// </summary>
        public DeactivationForm(string activeCode, string deactivateCode)
        {
            InitializeComponent();
            this.deactivateCode = deactivateCode;
            NameText.Text = activeCode;
            UsageCodeText.Text = Utils.Enc2(Utils.GetSerialNumber());
            DeactivationCodeText.Text = deactivateCode;
            // One test drives these three lines: an empty code hides the code row and shows
            // Cancel, and any other code does the reverse.
            DeactivationCodeLabel.Visible = (deactivateCode != "");
            DeactivationCodeText.Visible = (deactivateCode != "");
            DeactivationCancelButton.Visible = (deactivateCode == "");
        }

        private void SetFont()
        {
            Utils.SetFont(this);

            // The note wraps at the width of the code boxes and takes the height its lines need.
            InfoLabel.Size = TextRenderer.MeasureText(InfoLabel.Text, InfoLabel.Font, new System.Drawing.Size(420, 0), TextFormatFlags.WordBreak);

            Utils.PlaceUnder(UsageCodeLabel, NameLabel, 18, true);
            Utils.PlaceUnder(DeactivationCodeLabel, UsageCodeLabel, 18, true);
            // The text boxes share one column 10 pixels past the widest label, for example label
            // right edges of 70, 98 and 130 give 140. The hidden code label still counts.
            int left = Math.Max(Math.Max(NameLabel.Right, UsageCodeLabel.Right), DeactivationCodeLabel.Right) + 10;
            NameText.Left = UsageCodeText.Left = DeactivationCodeText.Left = left;
            NameText.Top = NameLabel.Top - 3;
            UsageCodeText.Top = UsageCodeLabel.Top - 3;
            DeactivationCodeText.Top = DeactivationCodeLabel.Top - 3;
            // The note goes under the last visible box, so that in confirm mode the hidden code
            // row leaves no gap above it.
            Utils.PlaceUnder(InfoLabel, deactivateCode != "" ? DeactivationCodeText : UsageCodeText, 18);
            InfoLabel.Left = NameLabel.Left;
            Utils.PlaceUnder(DeactivationOKButton, InfoLabel, 20);
            // Cancel goes under the note like OK and is then set to the right of it, even when
            // Cancel is hidden.
            Utils.PlaceUnder(DeactivationCancelButton, InfoLabel, 20);
            Utils.PlaceRight(DeactivationCancelButton, DeactivationOKButton, 20);
        }

        private void SetLabels()
        {
            Text = Utils.AppLabel("Application Deactivation", "206a");

            NameLabel.Text = Utils.AppLabel("Name", "191a");
            UsageCodeLabel.Text = Utils.AppLabel("Usage Code", "191b");
            DeactivationCodeLabel.Text = Utils.AppLabel("Deactivation Code", "191d");
            if (deactivateCode == "")
            {
                InfoLabel.Text = Utils.AppLabel("Deactivate the application on this computer?", "188");
                DeactivationOKButton.Text = Utils.AppLabel("OK", "179");
            }
            else
            {
                InfoLabel.Text = string.Format(Utils.AppLabel("The application is deactivated. Send the deactivation code to <parameter>.", "188a"), Utils.AppLabel("software@vendor.example", "205"));
                DeactivationOKButton.Text = Utils.AppLabel("Close", "104");
            }
            DeactivationCancelButton.Text = Utils.AppLabel("Cancel", "180");
        }

        private void DeactivationForm_Load(object sender, EventArgs e)
        {
            // The texts come first because SetFont measures the note and the labels to place the
            // controls.
            SetLabels();
            SetFont();
        }
    }
}
