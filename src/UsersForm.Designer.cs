using System;
using System.Drawing;
using System.Windows.Forms;

namespace RAM
{
    partial class UsersForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UsersForm));
            this.UsersDataGrid = new System.Windows.Forms.DataGridView();
            this.UsersCloseButton = new System.Windows.Forms.Button();
            this.UserPriviledgesButton = new System.Windows.Forms.Button();
            this.ResetPasswordButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.UsersDataGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // UsersDataGrid
            // 
            this.UsersDataGrid.AllowUserToOrderColumns = true;
            this.UsersDataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.UsersDataGrid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.UsersDataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.UsersDataGrid.Location = new Point(3, 9);
            this.UsersDataGrid.Name = "UsersDataGrid";
            this.UsersDataGrid.Size = new Size(887, 286);
            this.UsersDataGrid.TabIndex = 0;
            this.UsersDataGrid.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.UsersDataGrid_CellContentClick);
            this.UsersDataGrid.CellMouseDown += new DataGridViewCellMouseEventHandler(this.UsersDataGrid_CellMouseDown);
            this.UsersDataGrid.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.UsersDataGrid_CellValueChanged);
            this.UsersDataGrid.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.UsersDataGrid_RowEnter);
            this.UsersDataGrid.RowLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.UsersDataGrid_RowLeave);
            this.UsersDataGrid.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(this.DataGridView_UserDeletingRow);

            // 
            // UsersCloseButton
            // 
            this.UsersCloseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.UsersCloseButton.AutoSize = true;
            this.UsersCloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.UsersCloseButton.Location = new Point(439, 308);
            this.UsersCloseButton.Name = "UsersCloseButton";
            this.UsersCloseButton.Size = new Size(118, 29);
            this.UsersCloseButton.TabIndex = 5;
            this.UsersCloseButton.Text = "Close";
            this.UsersCloseButton.UseVisualStyleBackColor = true;
            this.UsersCloseButton.Click += new EventHandler(this.UsersCloseButton_Click);
            // 
            // UserPriviledgesButton
            // 
            this.UserPriviledgesButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.UserPriviledgesButton.AutoSize = true;
            this.UserPriviledgesButton.Enabled = false;
            this.UserPriviledgesButton.Location = new Point(31, 308);
            this.UserPriviledgesButton.Name = "UserPriviledgesButton";
            this.UserPriviledgesButton.Size = new Size(118, 29);
            this.UserPriviledgesButton.TabIndex = 6;
            this.UserPriviledgesButton.Text = "User Access...";
            this.UserPriviledgesButton.UseVisualStyleBackColor = true;
            this.UserPriviledgesButton.Click += new System.EventHandler(this.UserPriviledgesButton_Click);
            this.ResetPasswordButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ResetPasswordButton.AutoSize = true;
            this.ResetPasswordButton.Location = new Point(173, 308);
            this.ResetPasswordButton.Name = "ResetPasswordButton";
            this.ResetPasswordButton.Size = new Size(126, 29);
            this.ResetPasswordButton.TabIndex = 7;
            this.ResetPasswordButton.Text = "Reset User\'s Password";
            this.ResetPasswordButton.UseVisualStyleBackColor = true;
            this.ResetPasswordButton.Click += new System.EventHandler(this.ResetPasswordButton_Click);
            // 
            // UsersForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new Size(893, 347);
            this.Controls.Add(this.ResetPasswordButton);
            this.Controls.Add(this.UserPriviledgesButton);
            this.Controls.Add(this.UsersCloseButton);
            this.Controls.Add(this.UsersDataGrid);
            this.Icon = (System.Drawing.Icon)(resources.GetObject("$this.Icon"));
            this.Name = "UsersForm";
            this.Text = "Users";
            this.FormClosing += new FormClosingEventHandler(this.UsersForm_FormClosing);
            this.Load += new EventHandler(this.Users_Load);
            ((System.ComponentModel.ISupportInitialize)(this.UsersDataGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private DataGridView UsersDataGrid;
        private System.Windows.Forms.Button UsersCloseButton;
        private System.Windows.Forms.Button UserPriviledgesButton;
        private System.Windows.Forms.Button ResetPasswordButton;
    }
}
