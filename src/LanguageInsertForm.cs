/*
 * Collects a new language's three-letter abbreviation, name, flag image and labels-file path, and
 * leaves them in public controls on the form. On load, the localized captions are set first and
 * then the controls are repositioned around their new sizes. The two file buttons fill the flag
 * and labels fields from file dialogs. Closing with the OK result runs validation, which keeps the
 * form open on an empty field or on a code or name already in Globals.AllLangs.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace RAM
{
    public partial class LanguageInsertForm : Form
    {
        public LanguageInsertForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Does nothing: the designer gives this button a DialogResult of OK, which closes the
        /// form, and the checks run in LanguageInsertForm_FormClosing.
        /// </summary>
        private void LanguageInsertOKButton_Click(object sender, EventArgs e)
        {

        }

        // FLAG
        private void LanguageInsertFlagButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog FlagFileDialog = new OpenFileDialog();

            FlagFileDialog.InitialDirectory = Path.Combine(Application.StartupPath, "Resources", "Lang", "Flags");

            FlagFileDialog.AddExtension = true;
            // With AddExtension on, a typed name without an extension gets ".png" appended.
            FlagFileDialog.DefaultExt = "png";
            FlagFileDialog.Multiselect = false;
            FlagFileDialog.Title = Utils.AppLabel("Select Language Flag", "183");

            if (FlagFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // If the chosen path does not exist, message "13" is shown with that path and the
                // fields stay as they were.
                if (File.Exists(FlagFileDialog.FileName))
                {
                    try
                    {
                        // The image is loaded before the name is stored, so a file that fails to
                        // load as an image leaves both the previous image and name unchanged.
                        // Image.FromFile keeps the file locked while the image is in use.
                        LanguageInsertFlagImage.Image = System.Drawing.Image.FromFile(FlagFileDialog.FileName);
                        // SafeFileName holds only the name and extension, without the folder, and
                        // is kept in a hidden text box.
                        LanguageInsertFlagFileText.Text = FlagFileDialog.SafeFileName;
                    }
                    catch (Exception)
                    {

                    }
                }
                else
                {
                    MessageBox.Show(string.Format(Utils.AppMessage("13"), FlagFileDialog.FileName), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Each placement measures against a control placed just before it, so the order matters:
        /// for example, the flag button goes under the name label, then the flag image goes beside
        /// that button.
        /// </summary>
        private void SetFont()
        {
            Utils.SetFont(this);

            Utils.PlaceRight(LanguageInsertAbbreviationText, LanguageInsertAbbreviationLabel, 10);
            Utils.PlaceRight(LanguageInsertAbbreviation2Label, LanguageInsertAbbreviationText, 10);
            Utils.PlaceUnder(LanguageInsertNameLabel, LanguageInsertAbbreviationLabel, 20, true);
            Utils.PlaceUnder(LanguageInsertNameText, LanguageInsertAbbreviationText, 18, true);

            Utils.PlaceUnder(LanguageInsertFlagButton, LanguageInsertNameLabel, 20, true);
            Utils.PlaceRight(LanguageInsertFlagImage, LanguageInsertFlagButton, 10, true);
            Utils.PlaceUnder(LanguageInsertLabelsButton, LanguageInsertFlagButton, 20, true);
            Utils.PlaceRight(LanguageInsertLabelsText, LanguageInsertLabelsButton, 10, true);
        }

        private void SetLabels()
        {
            Text = Utils.AppLabel("Insert New Language", "174");

            LanguageInsertOKButton.Text = Utils.AppLabel("OK", "179");
            LanguageInsertCancelButton.Text = Utils.AppLabel("Cancel", "180");
            LanguageInsertFlagButton.Text = Utils.AppLabel("Flag...", "178");
            LanguageInsertLabelsButton.Text = Utils.AppLabel("Labels File...", "178a");

            Utils.SetText(LanguageInsertAbbreviationLabel, "175");
            Utils.SetText(LanguageInsertAbbreviation2Label, "176");
            Utils.SetText(LanguageInsertNameLabel, "177");
        }

        /// <summary>
        /// Captions are set before layout, because the auto-sized labels and buttons take their
        /// widths from their text.
        /// </summary>
        private void LanguageInsertForm_Load(object sender, EventArgs e)
        {
            SetLabels();
            SetFont();
        }

        private void LanguageInsertForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a close with the OK result is checked; Cancel or the window's close box skips
            // all checks.
            if (DialogResult == DialogResult.OK)
            {
                // Checks stop at the first empty field. The abbreviation box upper-cases input and
                // allows at most 3 characters.
                if (LanguageInsertAbbreviationText.Text == "")
                {
                    MessageBox.Show(Utils.AppMessage("14"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    e.Cancel = true;
                }
                else if (LanguageInsertNameText.Text == "")
                {
                    MessageBox.Show(Utils.AppMessage("15"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    e.Cancel = true;
                }
                else
                {
                    // The loop does not stop at a match, so an entry matching the code and another
                    // matching the name show two messages. For a single entry, a code match hides
                    // a name match.
                    foreach (RAMTypes.LanguageType LangItem in Globals.AllLangs)
                    {
                        if (LangItem.Code == LanguageInsertAbbreviationText.Text)
                        {
                            MessageBox.Show(string.Format(Utils.AppMessage("16"), LanguageInsertAbbreviationText.Text), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            e.Cancel = true;
                        }
                        else if (LangItem.Name == LanguageInsertNameText.Text)
                        {
                            MessageBox.Show(string.Format(Utils.AppMessage("17"), LanguageInsertNameText.Text), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            e.Cancel = true;
                        }
                    }
                }
            }
        }

        private void LanguageInsertLabelsButton_Click(object sender, EventArgs e)
        {
            // No initial folder is set here, unlike the flag dialog.
            OpenFileDialog LabelsFileDialog = new OpenFileDialog();

            LabelsFileDialog.AddExtension = true;
            LabelsFileDialog.DefaultExt = "lng";
            LabelsFileDialog.Multiselect = false;
            LabelsFileDialog.Title = Utils.AppLabel("Select Language Labels File", "183a");

            if (LabelsFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                if (File.Exists(LabelsFileDialog.FileName))
                {
                    try
                    {
                        // Unlike the flag, the full path is stored.
                        LanguageInsertLabelsText.Text = LabelsFileDialog.FileName;
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    MessageBox.Show(string.Format(Utils.AppMessage("13a"), LabelsFileDialog.FileName), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
    }
}
