/*
 * Fills the About dialog's texts from the application labels and resources when it loads, then
 * sets the font and stacks the version line and the Close button under the title.
 */
using System;
using System.Windows.Forms;

namespace RAM
{
    public partial class AboutForm : Form
    {
        public AboutForm()
        {
            InitializeComponent();
        }

        private void SetFont()
        {
            Utils.SetFont(this);

            TitleLabel.Font = new System.Drawing.Font(TitleLabel.Font, System.Drawing.FontStyle.Bold);
            Utils.PlaceUnder(VersionLabel, TitleLabel, 12, true);
            Utils.PlaceUnder(AboutCloseButton, VersionLabel, 24);
            // Centres the button across the dialog; with the designer's client width of 320 and
            // button width 118 this gives (320 - 118) / 2 = 101.
            AboutCloseButton.Left = (ClientSize.Width - AboutCloseButton.Width) / 2;
        }

        private void SetLabels()
        {
            Text = Utils.AppLabel("About", "39");

            TitleLabel.Text = Properties.Resources.ApplicationTitle;
            VersionLabel.Text = Utils.AppLabel("Version", "186") + " " + Properties.Resources.ApplicationVersion;
            AboutCloseButton.Text = Utils.AppLabel("Close", "104");
        }

        private void AboutForm_Load(object sender, EventArgs e)
        {
            // The texts are set first so that the auto-sized controls have their final size before
            // SetFont places them.
            SetLabels();
            SetFont();
        }
    }
}
