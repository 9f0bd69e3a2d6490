namespace RAM
{
    partial class UserInputForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserInputForm));
            this.CloseButton = new System.Windows.Forms.Button();
            this.CommentsText = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // CloseButton
            // 
            this.CloseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.CloseButton.AutoSize = true;
            this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.CloseButton.Location = new System.Drawing.Point(278, 405);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(118, 29);
            this.CloseButton.TabIndex = 5;
            this.CloseButton.Text = "Close";
            this.CloseButton.UseVisualStyleBackColor = true;
            // 
            // CommentsText
            // 
            this.CommentsText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.CommentsText.Location = new System.Drawing.Point(3, 3);
            this.CommentsText.Multiline = true;
            this.CommentsText.Name = "CommentsText";
            this.CommentsText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.CommentsText.Size = new System.Drawing.Size(661, 396);
            this.CommentsText.TabIndex = 1;
            // 
            // UserInputForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(667, 444);
            this.Controls.Add(this.CommentsText);
            this.Controls.Add(this.CloseButton);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.Name = "UserInputForm";
            this.ShowInTaskbar = false;
            this.Text = "Comments";
            this.Load += new System.EventHandler(this.UserInputForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.UserInputForm_KeyDown);
            this.Resize += new System.EventHandler(this.UserInputForm_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Button CloseButton;
        public System.Windows.Forms.TextBox CommentsText;
    }
}
