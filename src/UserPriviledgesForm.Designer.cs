namespace RAM
{
    partial class UserPriviledgesForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserPriviledgesForm));
            this.CompanyTree = new System.Windows.Forms.TreeView();
            this.UsersCloseButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // CompanyTree
            // 
            this.CompanyTree.AllowDrop = true;
            this.CompanyTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.CompanyTree.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.CompanyTree.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.CompanyTree.CheckBoxes = true;
            this.CompanyTree.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(161)));
            this.CompanyTree.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.CompanyTree.FullRowSelect = true;
            this.CompanyTree.HideSelection = false;
            this.CompanyTree.Indent = 30;
            this.CompanyTree.ItemHeight = 20;
            this.CompanyTree.LineColor = System.Drawing.Color.Gray;
            this.CompanyTree.Location = new System.Drawing.Point(0, 0);
            this.CompanyTree.Name = "CompanyTree";
            this.CompanyTree.ShowRootLines = false;
            this.CompanyTree.Size = new System.Drawing.Size(422, 428);
            this.CompanyTree.TabIndex = 7;
            this.CompanyTree.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.CompanyTree_AfterCheck);
            // 
            // UsersCloseButton
            // 
            this.UsersCloseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.UsersCloseButton.AutoSize = true;
            this.UsersCloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.UsersCloseButton.Location = new System.Drawing.Point(154, 444);
            this.UsersCloseButton.Name = "UsersCloseButton";
            this.UsersCloseButton.Size = new System.Drawing.Size(118, 29);
            this.UsersCloseButton.TabIndex = 9;
            this.UsersCloseButton.Text = "Close";
            this.UsersCloseButton.UseVisualStyleBackColor = true;
            // 
            // UserPriviledgesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(422, 485);
            this.Controls.Add(this.UsersCloseButton);
            this.Controls.Add(this.CompanyTree);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "UserPriviledgesForm";
            this.Text = "Priviledges for user";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UserPriviledgesForm_FormClosing);
            this.Load += new System.EventHandler(this.UserPriviledgesForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TreeView CompanyTree;
        private System.Windows.Forms.Button UsersCloseButton;
    }
}
