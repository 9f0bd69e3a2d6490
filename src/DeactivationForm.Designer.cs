namespace RAM
{
    partial class DeactivationForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeactivationForm));
            this.NameLabel = new System.Windows.Forms.Label();
            this.NameText = new System.Windows.Forms.TextBox();
            this.UsageCodeLabel = new System.Windows.Forms.Label();
            this.UsageCodeText = new System.Windows.Forms.TextBox();
            this.DeactivationCodeLabel = new System.Windows.Forms.Label();
            this.DeactivationCodeText = new System.Windows.Forms.TextBox();
            this.InfoLabel = new System.Windows.Forms.Label();
            this.DeactivationOKButton = new System.Windows.Forms.Button();
            this.DeactivationCancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // NameLabel
            // 
            this.NameLabel.AutoSize = true;
            this.NameLabel.Location = new System.Drawing.Point(29, 26);
            this.NameLabel.Name = "NameLabel";
            this.NameLabel.TabIndex = 10;
            this.NameLabel.Text = "Name";
            // 
            // NameText
            // 
            this.NameText.Location = new System.Drawing.Point(180, 23);
            this.NameText.Name = "NameText";
            this.NameText.ReadOnly = true;
            this.NameText.Size = new System.Drawing.Size(260, 20);
            this.NameText.TabIndex = 3;
            // 
            // UsageCodeLabel
            // 
            this.UsageCodeLabel.AutoSize = true;
            this.UsageCodeLabel.Location = new System.Drawing.Point(29, 60);
            this.UsageCodeLabel.Name = "UsageCodeLabel";
            this.UsageCodeLabel.TabIndex = 11;
            this.UsageCodeLabel.Text = "Usage Code";
            // 
            // UsageCodeText
            // 
            this.UsageCodeText.Location = new System.Drawing.Point(180, 57);
            this.UsageCodeText.Name = "UsageCodeText";
            this.UsageCodeText.ReadOnly = true;
            this.UsageCodeText.Size = new System.Drawing.Size(260, 20);
            this.UsageCodeText.TabIndex = 4;
            // 
            // DeactivationCodeLabel
            // 
            this.DeactivationCodeLabel.AutoSize = true;
            this.DeactivationCodeLabel.Location = new System.Drawing.Point(29, 94);
            this.DeactivationCodeLabel.Name = "DeactivationCodeLabel";
            this.DeactivationCodeLabel.TabIndex = 12;
            this.DeactivationCodeLabel.Text = "Deactivation Code";
            // 
            // DeactivationCodeText
            // 
            this.DeactivationCodeText.Location = new System.Drawing.Point(180, 91);
            this.DeactivationCodeText.Name = "DeactivationCodeText";
            this.DeactivationCodeText.ReadOnly = true;
            this.DeactivationCodeText.Size = new System.Drawing.Size(260, 20);
            this.DeactivationCodeText.TabIndex = 5;
            // 
            // InfoLabel
            // 
            this.InfoLabel.Location = new System.Drawing.Point(29, 128);
            this.InfoLabel.Size = new System.Drawing.Size(420, 26);
            this.InfoLabel.Name = "InfoLabel";
            this.InfoLabel.TabIndex = 13;
            // 
            // DeactivationOKButton
            // 
            this.DeactivationOKButton.AutoSize = true;
            this.DeactivationOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.DeactivationOKButton.Location = new System.Drawing.Point(112, 170);
            this.DeactivationOKButton.Name = "DeactivationOKButton";
            this.DeactivationOKButton.Size = new System.Drawing.Size(118, 29);
            this.DeactivationOKButton.TabIndex = 1;
            this.DeactivationOKButton.Text = "OK";
            this.DeactivationOKButton.UseVisualStyleBackColor = true;
            // 
            // DeactivationCancelButton
            // 
            this.DeactivationCancelButton.AutoSize = true;
            this.DeactivationCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.DeactivationCancelButton.Location = new System.Drawing.Point(250, 170);
            this.DeactivationCancelButton.Name = "DeactivationCancelButton";
            this.DeactivationCancelButton.Size = new System.Drawing.Size(118, 29);
            this.DeactivationCancelButton.TabIndex = 2;
            this.DeactivationCancelButton.Text = "Cancel";
            this.DeactivationCancelButton.UseVisualStyleBackColor = true;
            // 
            // DeactivationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.CancelButton = this.DeactivationCancelButton;
            this.ClientSize = new System.Drawing.Size(480, 220);
            this.Controls.Add(this.DeactivationCancelButton);
            this.Controls.Add(this.DeactivationOKButton);
            this.Controls.Add(this.InfoLabel);
            this.Controls.Add(this.DeactivationCodeText);
            this.Controls.Add(this.DeactivationCodeLabel);
            this.Controls.Add(this.UsageCodeText);
            this.Controls.Add(this.UsageCodeLabel);
            this.Controls.Add(this.NameText);
            this.Controls.Add(this.NameLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DeactivationForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Application Deactivation";
            this.Load += new System.EventHandler(this.DeactivationForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label NameLabel;
        private System.Windows.Forms.TextBox NameText;
        private System.Windows.Forms.Label UsageCodeLabel;
        private System.Windows.Forms.TextBox UsageCodeText;
        private System.Windows.Forms.Label DeactivationCodeLabel;
        private System.Windows.Forms.TextBox DeactivationCodeText;
        private System.Windows.Forms.Label InfoLabel;
        private System.Windows.Forms.Button DeactivationOKButton;
        private System.Windows.Forms.Button DeactivationCancelButton;
    }
}
