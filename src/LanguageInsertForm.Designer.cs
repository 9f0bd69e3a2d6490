namespace RAM
{
    partial class LanguageInsertForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LanguageInsertForm));
            this.LanguageInsertCancelButton = new System.Windows.Forms.Button();
            this.LanguageInsertOKButton = new System.Windows.Forms.Button();
            this.LanguageInsertAbbreviationLabel = new System.Windows.Forms.Label();
            this.LanguageInsertNameLabel = new System.Windows.Forms.Label();
            this.LanguageInsertAbbreviationText = new System.Windows.Forms.TextBox();
            this.LanguageInsertNameText = new System.Windows.Forms.TextBox();
            this.LanguageInsertAbbreviation2Label = new System.Windows.Forms.Label();
            this.LanguageInsertFlagImage = new System.Windows.Forms.PictureBox();
            this.LanguageInsertFlagButton = new System.Windows.Forms.Button();
            this.LanguageInsertFlagFileText = new System.Windows.Forms.TextBox();
            this.LanguageInsertLabelsButton = new System.Windows.Forms.Button();
            this.LanguageInsertLabelsText = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.LanguageInsertFlagImage)).BeginInit();
            this.SuspendLayout();
            // 
            // LanguageInsertCancelButton
            // 
            this.LanguageInsertCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.LanguageInsertCancelButton.AutoSize = true;
            this.LanguageInsertCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.LanguageInsertCancelButton.Location = new System.Drawing.Point(270, 181);
            this.LanguageInsertCancelButton.Name = "LanguageInsertCancelButton";
            this.LanguageInsertCancelButton.Size = new System.Drawing.Size(118, 29);
            this.LanguageInsertCancelButton.TabIndex = 7;
            this.LanguageInsertCancelButton.Text = "Cancel";
            this.LanguageInsertCancelButton.UseVisualStyleBackColor = true;
            // 
            // LanguageInsertOKButton
            // 
            this.LanguageInsertOKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.LanguageInsertOKButton.AutoSize = true;
            this.LanguageInsertOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.LanguageInsertOKButton.Location = new System.Drawing.Point(92, 181);
            this.LanguageInsertOKButton.Name = "LanguageInsertOKButton";
            this.LanguageInsertOKButton.Size = new System.Drawing.Size(118, 29);
            this.LanguageInsertOKButton.TabIndex = 6;
            this.LanguageInsertOKButton.Text = "OK";
            this.LanguageInsertOKButton.UseVisualStyleBackColor = true;
            this.LanguageInsertOKButton.Click += new System.EventHandler(this.LanguageInsertOKButton_Click);
            // 
            // LanguageInsertAbbreviationLabel
            // 
            this.LanguageInsertAbbreviationLabel.AutoSize = true;
            this.LanguageInsertAbbreviationLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(161)));
            this.LanguageInsertAbbreviationLabel.Location = new System.Drawing.Point(29, 26);
            this.LanguageInsertAbbreviationLabel.Name = "LanguageInsertAbbreviationLabel";
            this.LanguageInsertAbbreviationLabel.Size = new System.Drawing.Size(138, 13);
            this.LanguageInsertAbbreviationLabel.TabIndex = 8;
            this.LanguageInsertAbbreviationLabel.Text = "Language Abbreviation";
            // 
            // LanguageInsertNameLabel
            // 
            this.LanguageInsertNameLabel.AutoSize = true;
            this.LanguageInsertNameLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(161)));
            this.LanguageInsertNameLabel.Location = new System.Drawing.Point(29, 60);
            this.LanguageInsertNameLabel.Name = "LanguageInsertNameLabel";
            this.LanguageInsertNameLabel.Size = new System.Drawing.Size(99, 13);
            this.LanguageInsertNameLabel.TabIndex = 9;
            this.LanguageInsertNameLabel.Text = "Language Name";
            // 
            // LanguageInsertAbbreviationText
            // 
            this.LanguageInsertAbbreviationText.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.LanguageInsertAbbreviationText.Location = new System.Drawing.Point(179, 23);
            this.LanguageInsertAbbreviationText.MaxLength = 3;
            this.LanguageInsertAbbreviationText.Name = "LanguageInsertAbbreviationText";
            this.LanguageInsertAbbreviationText.Size = new System.Drawing.Size(50, 20);
            this.LanguageInsertAbbreviationText.TabIndex = 1;
            // 
            // LanguageInsertNameText
            // 
            this.LanguageInsertNameText.Location = new System.Drawing.Point(179, 57);
            this.LanguageInsertNameText.Name = "LanguageInsertNameText";
            this.LanguageInsertNameText.Size = new System.Drawing.Size(209, 20);
            this.LanguageInsertNameText.TabIndex = 2;
            // 
            // LanguageInsertAbbreviation2Label
            // 
            this.LanguageInsertAbbreviation2Label.AutoSize = true;
            this.LanguageInsertAbbreviation2Label.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(161)));
            this.LanguageInsertAbbreviation2Label.Location = new System.Drawing.Point(244, 26);
            this.LanguageInsertAbbreviation2Label.Name = "LanguageInsertAbbreviation2Label";
            this.LanguageInsertAbbreviation2Label.Size = new System.Drawing.Size(54, 13);
            this.LanguageInsertAbbreviation2Label.TabIndex = 12;
            this.LanguageInsertAbbreviation2Label.Text = "(3 Letters)";
            // 
            // LanguageInsertFlagImage
            // 
            this.LanguageInsertFlagImage.Location = new System.Drawing.Point(179, 92);
            this.LanguageInsertFlagImage.Name = "LanguageInsertFlagImage";
            this.LanguageInsertFlagImage.Size = new System.Drawing.Size(32, 28);
            this.LanguageInsertFlagImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.LanguageInsertFlagImage.TabIndex = 13;
            this.LanguageInsertFlagImage.TabStop = false;
            // 
            // LanguageInsertFlagButton
            // 
            this.LanguageInsertFlagButton.AutoSize = true;
            this.LanguageInsertFlagButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(161)));
            this.LanguageInsertFlagButton.Location = new System.Drawing.Point(32, 92);
            this.LanguageInsertFlagButton.Name = "LanguageInsertFlagButton";
            this.LanguageInsertFlagButton.Size = new System.Drawing.Size(135, 23);
            this.LanguageInsertFlagButton.TabIndex = 3;
            this.LanguageInsertFlagButton.Text = "Flag...";
            this.LanguageInsertFlagButton.UseVisualStyleBackColor = true;
            this.LanguageInsertFlagButton.Click += new System.EventHandler(this.LanguageInsertFlagButton_Click);
            // 
            // LanguageInsertFlagFileText
            // 
            this.LanguageInsertFlagFileText.Location = new System.Drawing.Point(348, 93);
            this.LanguageInsertFlagFileText.Name = "LanguageInsertFlagFileText";
            this.LanguageInsertFlagFileText.Size = new System.Drawing.Size(100, 20);
            this.LanguageInsertFlagFileText.TabIndex = 15;
            this.LanguageInsertFlagFileText.Visible = false;
            // 
            // LanguageInsertLabelsButton
            // 
            this.LanguageInsertLabelsButton.AutoSize = true;
            this.LanguageInsertLabelsButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(161)));
            this.LanguageInsertLabelsButton.Location = new System.Drawing.Point(32, 134);
            this.LanguageInsertLabelsButton.Name = "LanguageInsertLabelsButton";
            this.LanguageInsertLabelsButton.Size = new System.Drawing.Size(135, 23);
            this.LanguageInsertLabelsButton.TabIndex = 16;
            this.LanguageInsertLabelsButton.Text = "Labels File...";
            this.LanguageInsertLabelsButton.UseVisualStyleBackColor = true;
            this.LanguageInsertLabelsButton.Click += new System.EventHandler(this.LanguageInsertLabelsButton_Click);
            // 
            // LanguageInsertLabelsText
            // 
            this.LanguageInsertLabelsText.Location = new System.Drawing.Point(179, 136);
            this.LanguageInsertLabelsText.Name = "LanguageInsertLabelsText";
            this.LanguageInsertLabelsText.ReadOnly = true;
            this.LanguageInsertLabelsText.Size = new System.Drawing.Size(209, 20);
            this.LanguageInsertLabelsText.TabIndex = 17;
            // 
            // LanguageInsertForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(460, 231);
            this.Controls.Add(this.LanguageInsertLabelsText);
            this.Controls.Add(this.LanguageInsertLabelsButton);
            this.Controls.Add(this.LanguageInsertFlagFileText);
            this.Controls.Add(this.LanguageInsertFlagButton);
            this.Controls.Add(this.LanguageInsertFlagImage);
            this.Controls.Add(this.LanguageInsertAbbreviation2Label);
            this.Controls.Add(this.LanguageInsertNameText);
            this.Controls.Add(this.LanguageInsertAbbreviationText);
            this.Controls.Add(this.LanguageInsertNameLabel);
            this.Controls.Add(this.LanguageInsertAbbreviationLabel);
            this.Controls.Add(this.LanguageInsertCancelButton);
            this.Controls.Add(this.LanguageInsertOKButton);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "LanguageInsertForm";
            this.Text = "Insert New Language";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LanguageInsertForm_FormClosing);
            this.Load += new System.EventHandler(this.LanguageInsertForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.LanguageInsertFlagImage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button LanguageInsertCancelButton;
        private System.Windows.Forms.Button LanguageInsertOKButton;
        private System.Windows.Forms.Label LanguageInsertAbbreviationLabel;
        private System.Windows.Forms.Label LanguageInsertNameLabel;
        private System.Windows.Forms.Label LanguageInsertAbbreviation2Label;
        private System.Windows.Forms.Button LanguageInsertFlagButton;
        public System.Windows.Forms.TextBox LanguageInsertAbbreviationText;
        public System.Windows.Forms.TextBox LanguageInsertNameText;
        public System.Windows.Forms.TextBox LanguageInsertFlagFileText;
        public System.Windows.Forms.PictureBox LanguageInsertFlagImage;
        private System.Windows.Forms.Button LanguageInsertLabelsButton;
        public System.Windows.Forms.TextBox LanguageInsertLabelsText;
    }
}
