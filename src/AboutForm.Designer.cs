namespace RAM
{
    partial class AboutForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutForm));
            this.TitleLabel = new System.Windows.Forms.Label();
            this.VersionLabel = new System.Windows.Forms.Label();
            this.AboutCloseButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // TitleLabel
            // 
            this.TitleLabel.AutoSize = true;
            this.TitleLabel.Location = new System.Drawing.Point(29, 26);
            this.TitleLabel.Name = "TitleLabel";
            this.TitleLabel.TabIndex = 10;
            this.TitleLabel.Text = "RAM";
            // 
            // VersionLabel
            // 
            this.VersionLabel.AutoSize = true;
            this.VersionLabel.Location = new System.Drawing.Point(29, 54);
            this.VersionLabel.Name = "VersionLabel";
            this.VersionLabel.TabIndex = 11;
            this.VersionLabel.Text = "Version";
            // 
            // AboutCloseButton
            // 
            this.AboutCloseButton.AutoSize = true;
            this.AboutCloseButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.AboutCloseButton.Location = new System.Drawing.Point(101, 94);
            this.AboutCloseButton.Name = "AboutCloseButton";
            this.AboutCloseButton.Size = new System.Drawing.Size(118, 29);
            this.AboutCloseButton.TabIndex = 1;
            this.AboutCloseButton.Text = "Close";
            this.AboutCloseButton.UseVisualStyleBackColor = true;
            // 
            // AboutForm
            // 
            this.AcceptButton = this.AboutCloseButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.CancelButton = this.AboutCloseButton;
            this.ClientSize = new System.Drawing.Size(320, 140);
            this.Controls.Add(this.AboutCloseButton);
            this.Controls.Add(this.VersionLabel);
            this.Controls.Add(this.TitleLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "About";
            this.Load += new System.EventHandler(this.AboutForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label TitleLabel;
        private System.Windows.Forms.Label VersionLabel;
        private System.Windows.Forms.Button AboutCloseButton;
    }
}
