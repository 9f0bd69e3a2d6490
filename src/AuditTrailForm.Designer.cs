namespace RAM
{
    partial class AuditTrailForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AuditTrailForm));
            this.UsersDataGrid = new System.Windows.Forms.DataGridView();
            this.UsersCloseButton = new System.Windows.Forms.Button();
            this.ClearAuditTrailButton = new System.Windows.Forms.Button();
            this.RecordsDisplayedTextBox = new System.Windows.Forms.TextBox();
            this.RecordsDisplayedLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.UsersDataGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // UsersDataGrid
            // 
            this.UsersDataGrid.AllowUserToAddRows = false;
            this.UsersDataGrid.AllowUserToDeleteRows = false;
            this.UsersDataGrid.AllowUserToOrderColumns = true;
            this.UsersDataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.UsersDataGrid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.UsersDataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.UsersDataGrid.Location = new System.Drawing.Point(3, 31);
            this.UsersDataGrid.Name = "UsersDataGrid";
            this.UsersDataGrid.ReadOnly = true;
            this.UsersDataGrid.Size = new System.Drawing.Size(804, 264);
            this.UsersDataGrid.TabIndex = 0;
            // 
            // UsersCloseButton
            // 
            this.UsersCloseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.UsersCloseButton.AutoSize = true;
            this.UsersCloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.UsersCloseButton.Location = new System.Drawing.Point(235, 306);
            this.UsersCloseButton.Name = "UsersCloseButton";
            this.UsersCloseButton.Size = new System.Drawing.Size(118, 29);
            this.UsersCloseButton.TabIndex = 5;
            this.UsersCloseButton.Text = "Close";
            this.UsersCloseButton.UseVisualStyleBackColor = true;
            // 
            // ClearAuditTrailButton
            // 
            this.ClearAuditTrailButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ClearAuditTrailButton.AutoSize = true;
            this.ClearAuditTrailButton.Location = new System.Drawing.Point(434, 306);
            this.ClearAuditTrailButton.Name = "ClearAuditTrailButton";
            this.ClearAuditTrailButton.Size = new System.Drawing.Size(118, 29);
            this.ClearAuditTrailButton.TabIndex = 6;
            this.ClearAuditTrailButton.Text = "Clear Log";
            this.ClearAuditTrailButton.UseVisualStyleBackColor = true;
            this.ClearAuditTrailButton.Click += new System.EventHandler(this.ClearAuditTrailButton_Click);
            // 
            // RecordsDisplayedTextBox
            // 
            this.RecordsDisplayedTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(161)));
            this.RecordsDisplayedTextBox.Location = new System.Drawing.Point(120, 5);
            this.RecordsDisplayedTextBox.Name = "RecordsDisplayedTextBox";
            this.RecordsDisplayedTextBox.Size = new System.Drawing.Size(60, 20);
            this.RecordsDisplayedTextBox.TabIndex = 24;
            this.RecordsDisplayedTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.RecordsDisplayedTextBox.TextChanged += new System.EventHandler(this.RecordsDisplayedTextBox_TextChanged);
            // 
            // RecordsDisplayedLabel
            // 
            this.RecordsDisplayedLabel.AutoSize = true;
            this.RecordsDisplayedLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(161)));
            this.RecordsDisplayedLabel.ForeColor = System.Drawing.Color.FromArgb(0, 0, 64);
            this.RecordsDisplayedLabel.Location = new System.Drawing.Point(3, 8);
            this.RecordsDisplayedLabel.Name = "RecordsDisplayedLabel";
            this.RecordsDisplayedLabel.Size = new System.Drawing.Size(111, 13);
            this.RecordsDisplayedLabel.TabIndex = 25;
            this.RecordsDisplayedLabel.Text = "Records displayed";
            // 
            // AuditTrailForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(810, 347);
            this.Controls.Add(this.RecordsDisplayedTextBox);
            this.Controls.Add(this.RecordsDisplayedLabel);
            this.Controls.Add(this.ClearAuditTrailButton);
            this.Controls.Add(this.UsersCloseButton);
            this.Controls.Add(this.UsersDataGrid);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "AuditTrailForm";
            this.Text = "User Actions Log";
            this.Load += new System.EventHandler(this.AuditTrailForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.UsersDataGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.DataGridView UsersDataGrid;
        private System.Windows.Forms.Button UsersCloseButton;
        private System.Windows.Forms.Button ClearAuditTrailButton;
        private System.Windows.Forms.TextBox RecordsDisplayedTextBox;
        private System.Windows.Forms.Label RecordsDisplayedLabel;
    }
}
