namespace RAM
{
    partial class LanguagesForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LanguagesForm));
            this.LabelsDataGrid = new System.Windows.Forms.DataGridView();
            this.LanguagesCloseButton = new System.Windows.Forms.Button();
            this.LanguageSelectionComboBox = new System.Windows.Forms.ComboBox();
            this.LanguageSelectionLabel = new System.Windows.Forms.Label();
            this.FlagImage = new System.Windows.Forms.PictureBox();
            this.HideLanguageButton = new System.Windows.Forms.Button();
            this.InsertLanguageButton = new System.Windows.Forms.Button();
            this.ChangeOrderButton = new System.Windows.Forms.Button();
            this.SearchText = new System.Windows.Forms.TextBox();
            this.SearchLabel = new System.Windows.Forms.Label();
            this.FindNextButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.LabelsDataGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FlagImage)).BeginInit();
            this.SuspendLayout();
            // 
            // LabelsDataGrid
            // 
            this.LabelsDataGrid.AllowUserToAddRows = false;
            this.LabelsDataGrid.AllowUserToDeleteRows = false;
            this.LabelsDataGrid.AllowUserToOrderColumns = true;
            this.LabelsDataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LabelsDataGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.LabelsDataGrid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.LabelsDataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.LabelsDataGrid.Location = new System.Drawing.Point(12, 114);
            this.LabelsDataGrid.Name = "LabelsDataGrid";
            this.LabelsDataGrid.RowHeadersVisible = false;
            this.LabelsDataGrid.Size = new System.Drawing.Size(623, 317);
            this.LabelsDataGrid.TabIndex = 13;
            this.LabelsDataGrid.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.LabelsDataGrid_CellValueChanged);
            // 
            // LanguagesCloseButton
            // 
            this.LanguagesCloseButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.LanguagesCloseButton.AutoSize = true;
            this.LanguagesCloseButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.LanguagesCloseButton.Location = new System.Drawing.Point(261, 445);
            this.LanguagesCloseButton.Name = "LanguagesCloseButton";
            this.LanguagesCloseButton.Size = new System.Drawing.Size(118, 29);
            this.LanguagesCloseButton.TabIndex = 4;
            this.LanguagesCloseButton.Text = "Close";
            this.LanguagesCloseButton.UseVisualStyleBackColor = true;
            this.LanguagesCloseButton.Click += new System.EventHandler(this.LanguagesOKButton_Click);
            // 
            // LanguageSelectionComboBox
            // 
            this.LanguageSelectionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.LanguageSelectionComboBox.FormattingEnabled = true;
            this.LanguageSelectionComboBox.Location = new System.Drawing.Point(12, 39);
            this.LanguageSelectionComboBox.Name = "LanguageSelectionComboBox";
            this.LanguageSelectionComboBox.Size = new System.Drawing.Size(225, 21);
            this.LanguageSelectionComboBox.TabIndex = 7;
            this.LanguageSelectionComboBox.SelectedIndexChanged += new System.EventHandler(this.LanguageSelectionComboBox_SelectedIndexChanged);
            // 
            // LanguageSelectionLabel
            // 
            this.LanguageSelectionLabel.AutoSize = true;
            this.LanguageSelectionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(161)));
            this.LanguageSelectionLabel.Location = new System.Drawing.Point(12, 23);
            this.LanguageSelectionLabel.Name = "LanguageSelectionLabel";
            this.LanguageSelectionLabel.Size = new System.Drawing.Size(63, 13);
            this.LanguageSelectionLabel.TabIndex = 8;
            this.LanguageSelectionLabel.Text = "Language";
            // 
            // FlagImage
            // 
            this.FlagImage.Location = new System.Drawing.Point(250, 39);
            this.FlagImage.Name = "FlagImage";
            this.FlagImage.Size = new System.Drawing.Size(32, 28);
            this.FlagImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.FlagImage.TabIndex = 9;
            this.FlagImage.TabStop = false;
            // 
            // HideLanguageButton
            // 
            this.HideLanguageButton.AutoSize = true;
            this.HideLanguageButton.Location = new System.Drawing.Point(415, 39);
            this.HideLanguageButton.Name = "HideLanguageButton";
            this.HideLanguageButton.Size = new System.Drawing.Size(99, 23);
            this.HideLanguageButton.TabIndex = 11;
            this.HideLanguageButton.Text = "Hide Language";
            this.HideLanguageButton.UseVisualStyleBackColor = true;
            this.HideLanguageButton.Click += new System.EventHandler(this.HideLanguageButton_Click);
            // 
            // InsertLanguageButton
            // 
            this.InsertLanguageButton.AutoSize = true;
            this.InsertLanguageButton.Location = new System.Drawing.Point(294, 39);
            this.InsertLanguageButton.Name = "InsertLanguageButton";
            this.InsertLanguageButton.Size = new System.Drawing.Size(103, 23);
            this.InsertLanguageButton.TabIndex = 10;
            this.InsertLanguageButton.Text = "Insert Language...";
            this.InsertLanguageButton.UseVisualStyleBackColor = true;
            this.InsertLanguageButton.Click += new System.EventHandler(this.InsertLanguageButton_Click);
            // 
            // ChangeOrderButton
            // 
            this.ChangeOrderButton.AutoSize = true;
            this.ChangeOrderButton.Location = new System.Drawing.Point(530, 39);
            this.ChangeOrderButton.Name = "ChangeOrderButton";
            this.ChangeOrderButton.Size = new System.Drawing.Size(103, 23);
            this.ChangeOrderButton.TabIndex = 14;
            this.ChangeOrderButton.Text = "Change Order...";
            this.ChangeOrderButton.UseVisualStyleBackColor = true;
            this.ChangeOrderButton.Visible = false;
            this.ChangeOrderButton.Click += new System.EventHandler(this.ChangeOrderButton_Click);
            // 
            // SearchText
            // 
            this.SearchText.Location = new System.Drawing.Point(82, 77);
            this.SearchText.Name = "SearchText";
            this.SearchText.Size = new System.Drawing.Size(155, 20);
            this.SearchText.TabIndex = 15;
            this.SearchText.TextChanged += new System.EventHandler(this.SearchText_TextChanged);
            // 
            // SearchLabel
            // 
            this.SearchLabel.AutoSize = true;
            this.SearchLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(161)));
            this.SearchLabel.Location = new System.Drawing.Point(13, 80);
            this.SearchLabel.Name = "SearchLabel";
            this.SearchLabel.Size = new System.Drawing.Size(47, 13);
            this.SearchLabel.TabIndex = 16;
            this.SearchLabel.Text = "Search";
            // 
            // FindNextButton
            // 
            this.FindNextButton.Image = ((System.Drawing.Image)(resources.GetObject("FindNextButton.Image")));
            this.FindNextButton.Location = new System.Drawing.Point(250, 76);
            this.FindNextButton.Name = "FindNextButton";
            this.FindNextButton.Size = new System.Drawing.Size(32, 21);
            this.FindNextButton.TabIndex = 17;
            this.FindNextButton.UseVisualStyleBackColor = true;
            this.FindNextButton.Click += new System.EventHandler(this.FindNextButton_Click);
            // 
            // LanguagesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(647, 486);
            this.Controls.Add(this.FindNextButton);
            this.Controls.Add(this.SearchLabel);
            this.Controls.Add(this.SearchText);
            this.Controls.Add(this.ChangeOrderButton);
            this.Controls.Add(this.InsertLanguageButton);
            this.Controls.Add(this.HideLanguageButton);
            this.Controls.Add(this.FlagImage);
            this.Controls.Add(this.LanguageSelectionLabel);
            this.Controls.Add(this.LanguageSelectionComboBox);
            this.Controls.Add(this.LanguagesCloseButton);
            this.Controls.Add(this.LabelsDataGrid);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "LanguagesForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Application Labels";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LanguagesForm_FormClosing);
            this.Load += new System.EventHandler(this.LanguagesForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.LabelsDataGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FlagImage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.DataGridView LabelsDataGrid;
        private System.Windows.Forms.Button LanguagesCloseButton;
        private System.Windows.Forms.ComboBox LanguageSelectionComboBox;
        private System.Windows.Forms.Label LanguageSelectionLabel;
        private System.Windows.Forms.PictureBox FlagImage;
        private System.Windows.Forms.Button HideLanguageButton;
        private System.Windows.Forms.Button InsertLanguageButton;
        private System.Windows.Forms.Button ChangeOrderButton;
        private System.Windows.Forms.TextBox SearchText;
        private System.Windows.Forms.Label SearchLabel;
        private System.Windows.Forms.Button FindNextButton;
    }
}
