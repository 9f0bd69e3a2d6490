namespace RAM
{
    partial class ActivationForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivationForm));
            this.UsageCodeLabel = new System.Windows.Forms.Label();
            this.UsageCodeText = new System.Windows.Forms.TextBox();
            this.ComplementaryCodeLabel = new System.Windows.Forms.Label();
            this.ComplementaryCodeText = new System.Windows.Forms.TextBox();
            this.InfoLabel = new System.Windows.Forms.Label();
            this.TrialCheckBox = new System.Windows.Forms.CheckBox();
            this.NameLabel = new System.Windows.Forms.Label();
            this.NameText = new System.Windows.Forms.TextBox();
            this.ActivationCodeLabel = new System.Windows.Forms.Label();
            this.ActivationCodeText = new System.Windows.Forms.TextBox();
            this.ActivationOKButton = new System.Windows.Forms.Button();
            this.ActivationCancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // UsageCodeLabel
            // 
            this.UsageCodeLabel.AutoSize = true;
            this.UsageCodeLabel.Location = new System.Drawing.Point(29, 26);
            this.UsageCodeLabel.Name = "UsageCodeLabel";
            this.UsageCodeLabel.TabIndex = 10;
            this.UsageCodeLabel.Text = "Usage Code";
            // 
            // UsageCodeText
            // 
            this.UsageCodeText.Location = new System.Drawing.Point(180, 23);
            this.UsageCodeText.Name = "UsageCodeText";
            this.UsageCodeText.ReadOnly = true;
            this.UsageCodeText.Size = new System.Drawing.Size(260, 20);
            this.UsageCodeText.TabIndex = 5;
            // 
            // ComplementaryCodeLabel
            // 
            this.ComplementaryCodeLabel.AutoSize = true;
            this.ComplementaryCodeLabel.Location = new System.Drawing.Point(29, 60);
            this.ComplementaryCodeLabel.Name = "ComplementaryCodeLabel";
            this.ComplementaryCodeLabel.TabIndex = 11;
            this.ComplementaryCodeLabel.Text = "Complementary Code";
            // 
            // ComplementaryCodeText
            // 
            this.ComplementaryCodeText.Location = new System.Drawing.Point(180, 57);
            this.ComplementaryCodeText.Name = "ComplementaryCodeText";
            this.ComplementaryCodeText.ReadOnly = true;
            this.ComplementaryCodeText.Size = new System.Drawing.Size(260, 20);
            this.ComplementaryCodeText.TabIndex = 6;
            // 
            // InfoLabel
            // 
            this.InfoLabel.Location = new System.Drawing.Point(29, 94);
            this.InfoLabel.Size = new System.Drawing.Size(420, 26);
            this.InfoLabel.Name = "InfoLabel";
            this.InfoLabel.TabIndex = 12;
            // 
            // TrialCheckBox
            // 
            this.TrialCheckBox.AutoSize = true;
            this.TrialCheckBox.Location = new System.Drawing.Point(29, 128);
            this.TrialCheckBox.Name = "TrialCheckBox";
            this.TrialCheckBox.TabIndex = 1;
            this.TrialCheckBox.Text = "Trial Version";
            this.TrialCheckBox.UseVisualStyleBackColor = true;
            this.TrialCheckBox.CheckedChanged += new System.EventHandler(this.TrialCheckBox_CheckedChanged);
            // 
            // NameLabel
            // 
            this.NameLabel.AutoSize = true;
            this.NameLabel.Location = new System.Drawing.Point(29, 162);
            this.NameLabel.Name = "NameLabel";
            this.NameLabel.TabIndex = 13;
            this.NameLabel.Text = "Name";
            // 
            // NameText
            // 
            this.NameText.Location = new System.Drawing.Point(180, 159);
            this.NameText.Name = "NameText";
            this.NameText.Size = new System.Drawing.Size(260, 20);
            this.NameText.TabIndex = 2;
            // 
            // ActivationCodeLabel
            // 
            this.ActivationCodeLabel.AutoSize = true;
            this.ActivationCodeLabel.Location = new System.Drawing.Point(29, 196);
            this.ActivationCodeLabel.Name = "ActivationCodeLabel";
            this.ActivationCodeLabel.TabIndex = 14;
            this.ActivationCodeLabel.Text = "Activation Code";
            // 
            // ActivationCodeText
            // 
            this.ActivationCodeText.Location = new System.Drawing.Point(180, 193);
            this.ActivationCodeText.Name = "ActivationCodeText";
            this.ActivationCodeText.Size = new System.Drawing.Size(260, 20);
            this.ActivationCodeText.TabIndex = 3;
            // 
            // ActivationOKButton
            // 
            this.ActivationOKButton.AutoSize = true;
            this.ActivationOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ActivationOKButton.Location = new System.Drawing.Point(112, 236);
            this.ActivationOKButton.Name = "ActivationOKButton";
            this.ActivationOKButton.Size = new System.Drawing.Size(118, 29);
            this.ActivationOKButton.TabIndex = 4;
            this.ActivationOKButton.Text = "OK";
            this.ActivationOKButton.UseVisualStyleBackColor = true;
            // 
            // ActivationCancelButton
            // 
            this.ActivationCancelButton.AutoSize = true;
            this.ActivationCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ActivationCancelButton.Location = new System.Drawing.Point(250, 236);
            this.ActivationCancelButton.Name = "ActivationCancelButton";
            this.ActivationCancelButton.Size = new System.Drawing.Size(118, 29);
            this.ActivationCancelButton.TabIndex = 7;
            this.ActivationCancelButton.Text = "Cancel";
            this.ActivationCancelButton.UseVisualStyleBackColor = true;
            // 
            // ActivationForm
            // 
            this.AcceptButton = this.ActivationOKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.CancelButton = this.ActivationCancelButton;
            this.ClientSize = new System.Drawing.Size(480, 286);
            this.Controls.Add(this.ActivationCancelButton);
            this.Controls.Add(this.ActivationOKButton);
            this.Controls.Add(this.ActivationCodeText);
            this.Controls.Add(this.ActivationCodeLabel);
            this.Controls.Add(this.NameText);
            this.Controls.Add(this.NameLabel);
            this.Controls.Add(this.TrialCheckBox);
            this.Controls.Add(this.InfoLabel);
            this.Controls.Add(this.ComplementaryCodeText);
            this.Controls.Add(this.ComplementaryCodeLabel);
            this.Controls.Add(this.UsageCodeText);
            this.Controls.Add(this.UsageCodeLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ActivationForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Application Activation";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ActivationForm_FormClosing);
            this.Load += new System.EventHandler(this.ActivationForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label UsageCodeLabel;
        private System.Windows.Forms.TextBox UsageCodeText;
        private System.Windows.Forms.Label ComplementaryCodeLabel;
        private System.Windows.Forms.TextBox ComplementaryCodeText;
        private System.Windows.Forms.Label InfoLabel;
        private System.Windows.Forms.CheckBox TrialCheckBox;
        private System.Windows.Forms.Label NameLabel;
        private System.Windows.Forms.TextBox NameText;
        private System.Windows.Forms.Label ActivationCodeLabel;
        private System.Windows.Forms.TextBox ActivationCodeText;
        private System.Windows.Forms.Button ActivationOKButton;
        private System.Windows.Forms.Button ActivationCancelButton;
    }
}
