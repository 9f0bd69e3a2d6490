/*
 * Shows and edits a company's title, brand name, logo and a methodology parameter choice of 2 or
 * 3, in one of two modes picked in the constructor. In creation mode the fields start from the
 * given title, and on close the entries are left in compData and methodologyParameters for the
 * caller to read. In edit mode Load reads the stored record through DBHandler, and on close the
 * record is written back only if an edit was seen. Change tracking is switched on only at the end
 * of Load, so filling the fields does not count as an edit. Closing is checked by
 * CompanyDataForm_FormClosing, which rejects empty fields.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using static RAM.RAMTypes;
using RAM.Properties;

namespace RAM
{
    public class CompanyDataForm : Form
    {
        /// <summary>
        /// Copied from the stored record and passed back unchanged in the CompanyDataType built
        /// when the form closes.
        /// </summary>
        private int lastModified = 0;
        /// <summary>
        /// Keeps the stream the logo was loaded from, since Image.FromStream needs its stream kept
        /// open for as long as the image is used.
        /// </summary>
        private MemoryStream imageStream = null;
        /// <summary>
        /// False while Load fills the controls, so the TextChanged events raised by that filling do
        /// not set changesExist.
        /// </summary>
        private bool registerChanges = false;
        /// <summary>
        /// Only when this is true does closing in edit mode write the record to the database.
        /// </summary>
        private bool changesExist = false;
        private string companyTitle = "";
        private bool beforeDBCreation;
        /// <summary>
        /// Set only when a creation-mode form closes with both fields filled; it stays null
        /// otherwise.
        /// </summary>
        public CompanyDataType compData = null;
        /// <summary>
        /// Holds "2" or "3" after a creation-mode close; in edit mode it holds the stored setting
        /// as read.
        /// </summary>
        public string methodologyParameters = "";

        private IContainer components = null;
        private TextBox CompanyDataBrandNameText;
        private Label CompanyDataBrandNameLabel;
        private Label CompanyDataTitleLabel;
        private TextBox CompanyDataTitleText;
        private PictureBox CompanyLogoPictureBox;
        private Button CompanyDataCancelButton;
        private Button ViewCompanyLogoButton;
        private Button ClearCompanyLogoButton;
        private Label CompanyLogoLabel;
        private Label CompanyLogoBetterResultslabel;
        private Label MethodologyParametersLabel;
        private RadioButton Params2RadioButton;
        private RadioButton Params3RadioButton;

        public CompanyDataForm(bool createDB, string title )
        {
            // constructor is used when creating a heuristic database
            // companyTitle will be used to report the title to the underlying logic
            beforeDBCreation = createDB;
            companyTitle = title;
            InitializeComponent();
        }

        /// <summary>
        /// An empty setting becomes "2", and any value other than "3" checks the 2 button, though
        /// the field keeps the value as read.
        /// </summary>
        private void readCompanyData()
        {
            CompanyDataType cd = DBHandler.readCompanyData(Globals.CurrentLanguage);
            CompanyDataTitleText.Text = cd.Title;
            CompanyDataBrandNameText.Text = cd.BrandName;
            methodologyParameters = DBHandler.getSetting("MethodologyParameters");
            if (methodologyParameters == "") methodologyParameters = "2";
            if (methodologyParameters == "3")
                Params3RadioButton.Checked = true;
            else
                Params2RadioButton.Checked = true;

            lastModified = cd.LastModified;
            if (cd.ImageStream != null)
            {
                imageStream = cd.ImageStream;
                // The logo shown is decoded from the stored stream; picking a new file later
                // replaces the image but not this field.
                CompanyLogoPictureBox.Image = Image.FromStream(imageStream);
            }
        }

        /// <summary>
        /// Each PlaceUnder or PlaceRight positions a control against the one placed just before it,
        /// so the calls must stay in this order once fonts have changed sizes.
        /// </summary>
        private void SetFont()
        {
            Utils.SetFont(this);

            // need to manually to this bit under vs2013
            Utils.PlaceUnder(CompanyDataTitleText, CompanyDataTitleLabel);
            Utils.PlaceUnder(CompanyDataBrandNameLabel, CompanyDataTitleText, 15);
            Utils.PlaceUnder(CompanyDataBrandNameText, CompanyDataBrandNameLabel);
            Utils.PlaceUnder(MethodologyParametersLabel, CompanyDataBrandNameText, 15);
            Utils.PlaceRight(Params2RadioButton, MethodologyParametersLabel, 15);
            Utils.PlaceRight(Params3RadioButton, Params2RadioButton, 15);

            CompanyLogoPictureBox.Top = CompanyDataTitleText.Top;
            ViewCompanyLogoButton.Top = CompanyLogoPictureBox.Top;
            Utils.PlaceUnder(ClearCompanyLogoButton, ViewCompanyLogoButton, 20);
        }

        private void SetLabels()
        {
            Text = Utils.AppLabel("Company Data", "157"); // Company Data
            CompanyDataCancelButton.Text = Utils.AppLabel("Close", beforeDBCreation ? "104a" : "104"); // if not first time used Close else Cancel

            Utils.SetText(CompanyDataTitleLabel, "158"); // Title
            Utils.SetText(CompanyDataBrandNameLabel, "159"); // Brand Name
            Utils.SetText(MethodologyParametersLabel, "159a"); // Methodology Parameters
            Utils.SetText(CompanyLogoLabel, "160"); // Logo
            ViewCompanyLogoButton.Text = Utils.AppLabel("View Image...", "161"); // View Image...
            ClearCompanyLogoButton.Text = Utils.AppLabel("Clear Logo", "162"); // Clear Logo
            Utils.SetText(CompanyLogoBetterResultslabel, "163"); // Better results if logo up to 75 x 359
        }

        private void CompanyDataForm_Load(object sender, EventArgs e)
        {
            if (beforeDBCreation || DBHandler.isConnectedToDB())
            {
                if (beforeDBCreation)
                {
                    CompanyDataTitleText.Text = companyTitle;
                    CompanyDataBrandNameText.Text = companyTitle;
                    Params2RadioButton.Checked = true;
                }
                else
                    readCompanyData();

                // Labels are set before SetFont so the auto-sized controls already have their
                // final widths when SetFont positions them.
                SetLabels();

                SetFont();

                // check form don't overrun dialog width
                if (ViewCompanyLogoButton.Left + ViewCompanyLogoButton.Width + 20 > Width) Width = ViewCompanyLogoButton.Left + ViewCompanyLogoButton.Width + 20;
                // Each check widens the form so there is a 20-pixel margin past a control's right
                // edge. For example, a button at Left 726 that its label makes 140 wide needs 726
                // + 140 + 20 = 886, so a narrower form becomes 886 wide.
                if (ClearCompanyLogoButton.Left + ClearCompanyLogoButton.Width + 20 > Width) Width = ClearCompanyLogoButton.Left + ClearCompanyLogoButton.Width + 20;
                if (CompanyLogoBetterResultslabel.Left + CompanyLogoBetterResultslabel.Width + 20 > Width) Width = CompanyLogoBetterResultslabel.Left + CompanyLogoBetterResultslabel.Width + 20;

                Params2RadioButton.Enabled = beforeDBCreation; // can only change at beginning - or frankly we have to wipe the data and start over
                Params3RadioButton.Enabled = beforeDBCreation; // can only change at beginning - or frankly we have to wipe the data and start over
                // Non-admins get a read-only view in either mode, so the radio buttons are
                // disabled even during creation.
                if (!Globals.CurrentUserIsAdmin)
                {
                    // readonly
                    CompanyDataTitleText.ReadOnly = true;
                    CompanyDataBrandNameText.ReadOnly = true;
                    Params2RadioButton.Enabled = false;
                    Params3RadioButton.Enabled = false;

                    CompanyLogoPictureBox.Enabled = false;  // probably not necessary
                    ClearCompanyLogoButton.Enabled = false;
                }

                // Turned on last, after every field has been filled, so only later user edits
                // count as changes.
                registerChanges = true;
            }
            else
            {
                // can't connect to the database - terminate the form
                MessageBox.Show(Utils.AppMessage("1"), Resources.ApplicationTitle + " v" + Resources.ApplicationVersion); // No database currently connected
                // Closing here still raises FormClosing, which finds edit mode without a
                // connection and so does nothing.
                Close();
            }
        }

        /// <summary>
        /// Only admins can pick a file. Setting ImageLocation makes the picture box load that file,
        /// and the change is recorded for the close-time write.
        /// </summary>
        private void CompanyLogoPictureBox_Click(object sender, EventArgs e)
        {
            if (Globals.CurrentUserIsAdmin)
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.Filter = "Image Files (*.bmp;*.jpg;*.jpeg,*.png)|*.BMP;*.JPG;*.JPEG;*.PNG";
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    CompanyLogoPictureBox.ImageLocation = openFileDialog.FileName;
                    if (registerChanges) changesExist = true;
                }
            }
        }
        private void ClearCompanyLogoButton_Click(object sender, EventArgs e)
        {
            // Acts only when a logo is shown, and only after the user confirms with OK.
            if (CompanyLogoPictureBox.Image != null)
                if (MessageBox.Show(Utils.AppMessage("129"), Utils.AppMessage("RAM"), MessageBoxButtons.OKCancel) == DialogResult.OK)
                {
                    CompanyLogoPictureBox.Image = null;
                    imageStream = null;
                    if (registerChanges) changesExist = true;
                }
        }
        private void ViewCompanyLogoButton_Click(object sender, EventArgs e)
        {
            // Writes the shown image to a temporary BMP and opens it with the program Windows
            // associates with that file type. An empty temp path skips this, and any exception is
            // dropped silently.
            if (CompanyLogoPictureBox.Image != null)
                try
                {
                    string path = Utils.TempFileName("CompanyLogo.bmp");
                    if (path != "")
                    {
                        CompanyLogoPictureBox.Image.Save(path, ImageFormat.Bmp);
                        System.Diagnostics.Process.Start(path);
                    }
                }
                catch (Exception) { }
        }

        private void CompanyDataForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // While either field is empty in edit mode with a database connected, closing is always
            // refused, whatever button is pressed. In creation mode, answering Yes lets the dialog
            // close with compData left null.
            if ((CompanyDataTitleText.Text.Length == 0 || CompanyDataBrandNameText.Text.Length == 0) && (beforeDBCreation || DBHandler.isConnectedToDB()))
            {
                if (!beforeDBCreation)
                {
                    MessageBox.Show(string.Format(Utils.AppMessage("130"), Utils.AppLabel("Company Title", "158"), Utils.AppLabel("Company Title", "159")), Utils.AppMessage("RAM"), MessageBoxButtons.YesNo, MessageBoxIcon.Error);
                    e.Cancel = true;
                    return;
                }
                else if (MessageBox.Show(string.Format(Utils.AppMessage("130a"), Utils.AppLabel("Company Title", "158"), Utils.AppLabel("Company Title", "159")), Utils.AppMessage("RAM"), MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.No)
                {
                    e.Cancel = true;
                    return;
                }
            }
            else if (beforeDBCreation)
            {
                // return with updated data - after user clicks OK button
                compData = new CompanyDataType(Globals.CurrentLanguage, CompanyDataTitleText.Text, CompanyDataBrandNameText.Text, CompanyLogoPictureBox.Image, lastModified);
                // The logo is re-encoded as BMP into a new stream whatever format the source file
                // had.
                if (CompanyLogoPictureBox.Image != null)
                {
                    compData.ImageStream = new MemoryStream();
                    CompanyLogoPictureBox.Image.Save(compData.ImageStream, ImageFormat.Bmp);
                }
                // Three is chosen only if its button is checked; otherwise the result is "2".
                methodologyParameters = Params3RadioButton.Checked ? "3" : "2";
            }
            else if (changesExist && DBHandler.isConnectedToDB())
            {
                // insert/update changed data
                CompanyDataType c = new CompanyDataType(Globals.CurrentLanguage, CompanyDataTitleText.Text, CompanyDataBrandNameText.Text, CompanyLogoPictureBox.Image, lastModified);
                // Reached only when an edit was seen and the database is still connected.
                switch (DBHandler.updateCompanyData(c, true))
                {
                    case RecordUpdateStateType.Successful:
                        break;
                    case RecordUpdateStateType.Unsuccessful:
                        break;
                    case RecordUpdateStateType.UpdatedByOtherUser:
                        break;
                }
            }
        }

        private void CompanyDataTitleText_TextChanged(object sender, EventArgs e)
        {
            // Fires for both user typing and programmatic text changes, which is why
            // registerChanges gates it.
            if (registerChanges) changesExist = true;
        }

        private void CompanyDataBrandNameText_TextChanged(object sender, EventArgs e)
        {
            if (registerChanges) changesExist = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and also hooks Load and FormClosing, so the constructor must call it
        /// before the form is shown. The form has no title-bar close box; Esc and the Close or
        /// Cancel button both end the dialog through CancelButton, which raises FormClosing.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CompanyDataForm));
            CompanyDataBrandNameText = new TextBox();
            CompanyDataBrandNameLabel = new Label();
            CompanyDataTitleLabel = new Label();
            CompanyDataTitleText = new TextBox();
            CompanyLogoPictureBox = new PictureBox();
            CompanyDataCancelButton = new Button();
            ViewCompanyLogoButton = new Button();
            ClearCompanyLogoButton = new Button();
            CompanyLogoLabel = new Label();
            CompanyLogoBetterResultslabel = new Label();
            MethodologyParametersLabel = new Label();
            Params2RadioButton = new RadioButton();
            Params3RadioButton = new RadioButton();
            ((ISupportInitialize)CompanyLogoPictureBox).BeginInit();
            SuspendLayout();

            // CompanyDataBrandNameText
            CompanyDataBrandNameText.Location = new Point(31, 100);
            CompanyDataBrandNameText.Name = "CompanyDataBrandNameText";
            CompanyDataBrandNameText.Size = new Size(358, 20);
            CompanyDataBrandNameText.TabIndex = 1;
            CompanyDataBrandNameText.TextChanged += CompanyDataBrandNameText_TextChanged;

            // CompanyDataBrandNameLabel
            CompanyDataBrandNameLabel.AutoSize = true;
            CompanyDataBrandNameLabel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 161);
            CompanyDataBrandNameLabel.Location = new Point(28, 84);
            CompanyDataBrandNameLabel.Name = "CompanyDataBrandNameLabel";
            CompanyDataBrandNameLabel.Size = new Size(76, 13);
            CompanyDataBrandNameLabel.TabIndex = 1;
            CompanyDataBrandNameLabel.Text = "Brand Name";

            // CompanyDataTitleLabel
            CompanyDataTitleLabel.AutoSize = true;
            CompanyDataTitleLabel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 161);
            CompanyDataTitleLabel.Location = new Point(28, 33);
            CompanyDataTitleLabel.Name = "CompanyDataTitleLabel";
            CompanyDataTitleLabel.Size = new Size(32, 13);
            CompanyDataTitleLabel.TabIndex = 3;
            CompanyDataTitleLabel.Text = "Title";

            // CompanyDataTitleText
            CompanyDataTitleText.Location = new Point(31, 49);
            CompanyDataTitleText.Name = "CompanyDataTitleText";
            CompanyDataTitleText.Size = new Size(358, 20);
            CompanyDataTitleText.TabIndex = 0;
            CompanyDataTitleText.TextChanged += CompanyDataTitleText_TextChanged;

            // CompanyLogoPictureBox
            CompanyLogoPictureBox.BorderStyle = BorderStyle.Fixed3D;
            CompanyLogoPictureBox.Cursor = Cursors.Hand;
            CompanyLogoPictureBox.Location = new Point(433, 49);
            CompanyLogoPictureBox.Name = "CompanyLogoPictureBox";
            CompanyLogoPictureBox.Size = new Size(287, 161);
            CompanyLogoPictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
            CompanyLogoPictureBox.TabIndex = 4;
            CompanyLogoPictureBox.TabStop = false;
            CompanyLogoPictureBox.Click += CompanyLogoPictureBox_Click;

            // CompanyDataCancelButton
            CompanyDataCancelButton.AutoSize = true;
            CompanyDataCancelButton.DialogResult = DialogResult.Cancel;
            CompanyDataCancelButton.Location = new Point(150, 181);
            CompanyDataCancelButton.Name = "CompanyDataCancelButton";
            CompanyDataCancelButton.Size = new Size(118, 29);
            CompanyDataCancelButton.TabIndex = 3;
            CompanyDataCancelButton.Text = "Close";
            CompanyDataCancelButton.UseVisualStyleBackColor = true;

            // ViewCompanyLogoButton
            ViewCompanyLogoButton.AutoSize = true;
            ViewCompanyLogoButton.Location = new Point(726, 47);
            ViewCompanyLogoButton.Name = "ViewCompanyLogoButton";
            ViewCompanyLogoButton.Size = new Size(81, 23);
            ViewCompanyLogoButton.TabIndex = 5;
            ViewCompanyLogoButton.Text = "View Image...";
            ViewCompanyLogoButton.UseVisualStyleBackColor = true;
            ViewCompanyLogoButton.Click += ViewCompanyLogoButton_Click;

            // ClearCompanyLogoButton
            ClearCompanyLogoButton.AutoSize = true;
            ClearCompanyLogoButton.Location = new Point(726, 79);
            ClearCompanyLogoButton.Name = "ClearCompanyLogoButton";
            ClearCompanyLogoButton.Size = new Size(68, 23);
            ClearCompanyLogoButton.TabIndex = 6;
            ClearCompanyLogoButton.Text = "Clear Logo";
            ClearCompanyLogoButton.UseVisualStyleBackColor = true;
            ClearCompanyLogoButton.Click += ClearCompanyLogoButton_Click;

            // CompanyLogoLabel
            CompanyLogoLabel.AutoSize = true;
            CompanyLogoLabel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 161);
            CompanyLogoLabel.Location = new Point(430, 33);
            CompanyLogoLabel.Name = "CompanyLogoLabel";
            CompanyLogoLabel.Size = new Size(35, 13);
            CompanyLogoLabel.TabIndex = 7;
            CompanyLogoLabel.Text = "Logo";

            // CompanyLogoBetterResultslabel
            CompanyLogoBetterResultslabel.AutoSize = true;
            CompanyLogoBetterResultslabel.Location = new Point(430, 213);
            CompanyLogoBetterResultslabel.Name = "CompanyLogoBetterResultslabel";
            CompanyLogoBetterResultslabel.Size = new Size(170, 13);
            CompanyLogoBetterResultslabel.TabIndex = 8;
            CompanyLogoBetterResultslabel.Text = "Better results if logo up to 75 x 359";

            // MethodologyParametersLabel
            MethodologyParametersLabel.AutoSize = true;
            MethodologyParametersLabel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 161);
            MethodologyParametersLabel.Location = new Point(28, 139);
            MethodologyParametersLabel.Name = "MethodologyParametersLabel";
            MethodologyParametersLabel.Size = new Size(150, 13);
            MethodologyParametersLabel.TabIndex = 9;
            MethodologyParametersLabel.Text = "Methodology Parameters:";

            // Params2RadioButton
            Params2RadioButton.AutoSize = true;
            Params2RadioButton.Location = new Point(189, 137);
            Params2RadioButton.Name = "Params2RadioButton";
            Params2RadioButton.Size = new Size(31, 17);
            Params2RadioButton.TabIndex = 10;
            Params2RadioButton.TabStop = true;
            Params2RadioButton.Text = "2";
            Params2RadioButton.UseVisualStyleBackColor = true;

            // Params3RadioButton
            Params3RadioButton.AutoSize = true;
            Params3RadioButton.Location = new Point(226, 137);
            Params3RadioButton.Name = "Params3RadioButton";
            Params3RadioButton.Size = new Size(31, 17);
            Params3RadioButton.TabIndex = 11;
            Params3RadioButton.TabStop = true;
            Params3RadioButton.Text = "3";
            Params3RadioButton.UseVisualStyleBackColor = true;

            // CompanyDataForm
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = CompanyDataCancelButton;
            ClientSize = new Size(871, 246);
            ControlBox = false;
            Controls.Add(Params3RadioButton);
            Controls.Add(Params2RadioButton);
            Controls.Add(MethodologyParametersLabel);
            Controls.Add(CompanyLogoBetterResultslabel);
            Controls.Add(CompanyLogoLabel);
            Controls.Add(ClearCompanyLogoButton);
            Controls.Add(ViewCompanyLogoButton);
            Controls.Add(CompanyDataCancelButton);
            Controls.Add(CompanyLogoPictureBox);
            Controls.Add(CompanyDataTitleLabel);
            Controls.Add(CompanyDataTitleText);
            Controls.Add(CompanyDataBrandNameLabel);
            Controls.Add(CompanyDataBrandNameText);
            Icon = (Icon)resources.GetObject("$this.Icon");
            MinimizeBox = false;
            Name = "CompanyDataForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Company Data";
            FormClosing += CompanyDataForm_FormClosing;
            Load += CompanyDataForm_Load;
            ((ISupportInitialize)CompanyLogoPictureBox).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
