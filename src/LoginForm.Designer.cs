namespace RAM
{
    partial class LoginForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoginForm));
            this.UserNameLabel = new System.Windows.Forms.Label();
            this.UserNameText = new System.Windows.Forms.TextBox();
            this.PasswordLabel = new System.Windows.Forms.Label();
            this.PasswordText = new System.Windows.Forms.TextBox();
            this.LoginOKButton = new System.Windows.Forms.Button();
            this.LoginCancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // UserNameLabel
            // 
            this.UserNameLabel.AutoSize = true;
            this.UserNameLabel.Location = new System.Drawing.Point(29, 26);
            this.UserNameLabel.Name = "UserNameLabel";
            this.UserNameLabel.TabIndex = 10;
            this.UserNameLabel.Text = "User Name";
            // 
            // UserNameText
            // 
            this.UserNameText.Location = new System.Drawing.Point(140, 23);
            this.UserNameText.Name = "UserNameText";
            this.UserNameText.Size = new System.Drawing.Size(200, 20);
            this.UserNameText.TabIndex = 1;
            // 
            // PasswordLabel
            // 
            this.PasswordLabel.AutoSize = true;
            this.PasswordLabel.Location = new System.Drawing.Point(29, 60);
            this.PasswordLabel.Name = "PasswordLabel";
            this.PasswordLabel.TabIndex = 11;
            this.PasswordLabel.Text = "Password";
            // 
            // PasswordText
            // 
            this.PasswordText.Location = new System.Drawing.Point(140, 57);
            this.PasswordText.Name = "PasswordText";
            this.PasswordText.Size = new System.Drawing.Size(200, 20);
            this.PasswordText.TabIndex = 2;
            this.PasswordText.UseSystemPasswordChar = true;
            // 
            // LoginOKButton
            // 
            this.LoginOKButton.AutoSize = true;
            this.LoginOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.LoginOKButton.Location = new System.Drawing.Point(92, 100);
            this.LoginOKButton.Name = "LoginOKButton";
            this.LoginOKButton.Size = new System.Drawing.Size(118, 29);
            this.LoginOKButton.TabIndex = 3;
            this.LoginOKButton.Text = "OK";
            this.LoginOKButton.UseVisualStyleBackColor = true;
            // 
            // LoginCancelButton
            // 
            this.LoginCancelButton.AutoSize = true;
            this.LoginCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.LoginCancelButton.Location = new System.Drawing.Point(230, 100);
            this.LoginCancelButton.Name = "LoginCancelButton";
            this.LoginCancelButton.Size = new System.Drawing.Size(118, 29);
            this.LoginCancelButton.TabIndex = 4;
            this.LoginCancelButton.Text = "Cancel";
            this.LoginCancelButton.UseVisualStyleBackColor = true;
            // 
            // LoginForm
            // 
            this.AcceptButton = this.LoginOKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.CancelButton = this.LoginCancelButton;
            this.ClientSize = new System.Drawing.Size(380, 150);
            this.Controls.Add(this.LoginCancelButton);
            this.Controls.Add(this.LoginOKButton);
            this.Controls.Add(this.PasswordText);
            this.Controls.Add(this.PasswordLabel);
            this.Controls.Add(this.UserNameText);
            this.Controls.Add(this.UserNameLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoginForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Login";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LoginForm_FormClosing);
            this.Load += new System.EventHandler(this.LoginForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label UserNameLabel;
        private System.Windows.Forms.TextBox UserNameText;
        private System.Windows.Forms.Label PasswordLabel;
        private System.Windows.Forms.TextBox PasswordText;
        private System.Windows.Forms.Button LoginOKButton;
        private System.Windows.Forms.Button LoginCancelButton;
    }
}
