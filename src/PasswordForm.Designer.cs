namespace RAM
{
    partial class PasswordForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PasswordForm));
            this.OldPasswordLabel = new System.Windows.Forms.Label();
            this.OldPasswordText = new System.Windows.Forms.TextBox();
            this.NewPasswordLabel = new System.Windows.Forms.Label();
            this.NewPasswordText = new System.Windows.Forms.TextBox();
            this.ConfirmPasswordLabel = new System.Windows.Forms.Label();
            this.ConfirmPasswordText = new System.Windows.Forms.TextBox();
            this.PasswordOKButton = new System.Windows.Forms.Button();
            this.PasswordCancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // OldPasswordLabel
            // 
            this.OldPasswordLabel.AutoSize = true;
            this.OldPasswordLabel.Location = new System.Drawing.Point(29, 26);
            this.OldPasswordLabel.Name = "OldPasswordLabel";
            this.OldPasswordLabel.TabIndex = 10;
            this.OldPasswordLabel.Text = "Old Password";
            // 
            // OldPasswordText
            // 
            this.OldPasswordText.Location = new System.Drawing.Point(180, 23);
            this.OldPasswordText.Name = "OldPasswordText";
            this.OldPasswordText.Size = new System.Drawing.Size(200, 20);
            this.OldPasswordText.TabIndex = 1;
            this.OldPasswordText.UseSystemPasswordChar = true;
            // 
            // NewPasswordLabel
            // 
            this.NewPasswordLabel.AutoSize = true;
            this.NewPasswordLabel.Location = new System.Drawing.Point(29, 60);
            this.NewPasswordLabel.Name = "NewPasswordLabel";
            this.NewPasswordLabel.TabIndex = 11;
            this.NewPasswordLabel.Text = "New Password";
            // 
            // NewPasswordText
            // 
            this.NewPasswordText.Location = new System.Drawing.Point(180, 57);
            this.NewPasswordText.Name = "NewPasswordText";
            this.NewPasswordText.Size = new System.Drawing.Size(200, 20);
            this.NewPasswordText.TabIndex = 2;
            this.NewPasswordText.UseSystemPasswordChar = true;
            // 
            // ConfirmPasswordLabel
            // 
            this.ConfirmPasswordLabel.AutoSize = true;
            this.ConfirmPasswordLabel.Location = new System.Drawing.Point(29, 94);
            this.ConfirmPasswordLabel.Name = "ConfirmPasswordLabel";
            this.ConfirmPasswordLabel.TabIndex = 12;
            this.ConfirmPasswordLabel.Text = "Confirm New Password";
            // 
            // ConfirmPasswordText
            // 
            this.ConfirmPasswordText.Location = new System.Drawing.Point(180, 91);
            this.ConfirmPasswordText.Name = "ConfirmPasswordText";
            this.ConfirmPasswordText.Size = new System.Drawing.Size(200, 20);
            this.ConfirmPasswordText.TabIndex = 3;
            this.ConfirmPasswordText.UseSystemPasswordChar = true;
            // 
            // PasswordOKButton
            // 
            this.PasswordOKButton.AutoSize = true;
            this.PasswordOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.PasswordOKButton.Location = new System.Drawing.Point(92, 134);
            this.PasswordOKButton.Name = "PasswordOKButton";
            this.PasswordOKButton.Size = new System.Drawing.Size(118, 29);
            this.PasswordOKButton.TabIndex = 4;
            this.PasswordOKButton.Text = "OK";
            this.PasswordOKButton.UseVisualStyleBackColor = true;
            // 
            // PasswordCancelButton
            // 
            this.PasswordCancelButton.AutoSize = true;
            this.PasswordCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.PasswordCancelButton.Location = new System.Drawing.Point(230, 134);
            this.PasswordCancelButton.Name = "PasswordCancelButton";
            this.PasswordCancelButton.Size = new System.Drawing.Size(118, 29);
            this.PasswordCancelButton.TabIndex = 5;
            this.PasswordCancelButton.Text = "Cancel";
            this.PasswordCancelButton.UseVisualStyleBackColor = true;
            // 
            // PasswordForm
            // 
            this.AcceptButton = this.PasswordOKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.CancelButton = this.PasswordCancelButton;
            this.ClientSize = new System.Drawing.Size(420, 184);
            this.Controls.Add(this.PasswordCancelButton);
            this.Controls.Add(this.PasswordOKButton);
            this.Controls.Add(this.ConfirmPasswordText);
            this.Controls.Add(this.ConfirmPasswordLabel);
            this.Controls.Add(this.NewPasswordText);
            this.Controls.Add(this.NewPasswordLabel);
            this.Controls.Add(this.OldPasswordText);
            this.Controls.Add(this.OldPasswordLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PasswordForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Change Password";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PasswordForm_FormClosing);
            this.Load += new System.EventHandler(this.PasswordForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label OldPasswordLabel;
        private System.Windows.Forms.TextBox OldPasswordText;
        private System.Windows.Forms.Label NewPasswordLabel;
        private System.Windows.Forms.TextBox NewPasswordText;
        private System.Windows.Forms.Label ConfirmPasswordLabel;
        private System.Windows.Forms.TextBox ConfirmPasswordText;
        private System.Windows.Forms.Button PasswordOKButton;
        private System.Windows.Forms.Button PasswordCancelButton;
    }
}
