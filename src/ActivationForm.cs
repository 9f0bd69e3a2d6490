using System;
using System.Windows.Forms;

namespace RAM
{
    public partial class ActivationForm : Form
    {
        /// <summary>
        /// True when the user chose the trial; the trial code is then written without a name.
        /// </summary>
        public bool isTrialStatus = false;
        private bool trialOffered;

        /// <summary>
        /// Shows this computer's usage code and the deactivation code it is given, and writes the
        /// codes the user types to the activation file; MainForm.HandleActivationStatus judges
        /// them. The trial is offered only when isTrial is true.
        /// </summary>
        public ActivationForm(string deactivationCode, bool isTrial)
        {
            InitializeComponent();
            UsageCodeText.Text = Utils.Enc2(Utils.GetSerialNumber());
            ComplementaryCodeText.Text = deactivationCode;
            trialOffered = isTrial;
            TrialCheckBox.Visible = isTrial;
        }

        private void SetFont()
        {
            Utils.SetFont(this);

            // The note wraps at the width of the code boxes and takes the height its lines need.
            InfoLabel.Size = TextRenderer.MeasureText(InfoLabel.Text, InfoLabel.Font, new System.Drawing.Size(420, 0), TextFormatFlags.WordBreak);

            Utils.PlaceUnder(ComplementaryCodeLabel, UsageCodeLabel, 18, true);
            Utils.PlaceUnder(InfoLabel, ComplementaryCodeLabel, 18, true);
            Utils.PlaceUnder(TrialCheckBox, InfoLabel, 18, true);
            Utils.PlaceUnder(NameLabel, TrialCheckBox, 12, true);
            Utils.PlaceUnder(ActivationCodeLabel, NameLabel, 18, true);
            int left = Math.Max(Math.Max(UsageCodeLabel.Right, ComplementaryCodeLabel.Right), Math.Max(NameLabel.Right, ActivationCodeLabel.Right)) + 10;
            UsageCodeText.Left = ComplementaryCodeText.Left = NameText.Left = ActivationCodeText.Left = left;
            UsageCodeText.Top = UsageCodeLabel.Top - 3;
            ComplementaryCodeText.Top = ComplementaryCodeLabel.Top - 3;
            NameText.Top = NameLabel.Top - 3;
            ActivationCodeText.Top = ActivationCodeLabel.Top - 3;
            Utils.PlaceUnder(ActivationOKButton, ActivationCodeText, 20);
            Utils.PlaceUnder(ActivationCancelButton, ActivationCodeText, 20);
            Utils.PlaceRight(ActivationCancelButton, ActivationOKButton, 20);
        }

        private void SetLabels()
        {
            Text = Utils.AppLabel("Application Activation", "206");

            UsageCodeLabel.Text = Utils.AppLabel("Usage Code", "191b");
            ComplementaryCodeLabel.Text = Utils.AppLabel("Complementary Code", "191c");
            InfoLabel.Text = string.Format(Utils.AppLabel("Send the usage code and the complementary code to <parameter> to receive your code.", "189"), Utils.AppLabel("software@vendor.example", "205"));
            TrialCheckBox.Text = Utils.AppLabel("Trial Version", "190");
            NameLabel.Text = Utils.AppLabel("Name", "191a");
            ActivationCodeLabel.Text = Utils.AppLabel("Activation Code", "191");
            ActivationOKButton.Text = Utils.AppLabel("OK", "179");
            ActivationCancelButton.Text = Utils.AppLabel("Cancel", "180");
        }

        private void ActivationForm_Load(object sender, EventArgs e)
        {
            SetLabels();
            SetFont();
        }

        private void TrialCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            NameText.Enabled = !TrialCheckBox.Checked;
        }

        /// <summary>
        /// Runs when the OK button closes the form. A full licence needs the name with the code; a
        /// trial code is written with no third line, which is how HandleActivationStatus tells it.
        /// </summary>
        private void ActivationForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                bool trial = trialOffered && TrialCheckBox.Checked;
                if (ActivationCodeText.Text == "" || (!trial && NameText.Text == ""))
                {
                    MessageBox.Show(Utils.AppMessage("20"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    e.Cancel = true;
                    return;
                }

                Utils.WriteActivationFile(Globals.ActivationFile, UsageCodeText.Text, ActivationCodeText.Text, trial ? "" : NameText.Text);
                isTrialStatus = trial;
            }
        }
    }
}
