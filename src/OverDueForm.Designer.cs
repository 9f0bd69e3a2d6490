namespace RAM
{
    partial class OverDueForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OverDueForm));
            this.OverDueCloseButton = new System.Windows.Forms.Button();
            this.MonitoringTabControl = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.RAsDataGrid = new System.Windows.Forms.DataGridView();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.MeasuresDataGrid = new System.Windows.Forms.DataGridView();
            this.MonitoringTabControl.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.RAsDataGrid)).BeginInit();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MeasuresDataGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // OverDueCloseButton
            // 
            this.OverDueCloseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.OverDueCloseButton.AutoSize = true;
            this.OverDueCloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.OverDueCloseButton.Location = new System.Drawing.Point(323, 308);
            this.OverDueCloseButton.Name = "OverDueCloseButton";
            this.OverDueCloseButton.Size = new System.Drawing.Size(118, 29);
            this.OverDueCloseButton.TabIndex = 5;
            this.OverDueCloseButton.Text = "Close";
            this.OverDueCloseButton.UseVisualStyleBackColor = true;
            // 
            // MonitoringTabControl
            // 
            this.MonitoringTabControl.Controls.Add(this.tabPage1);
            this.MonitoringTabControl.Controls.Add(this.tabPage2);
            this.MonitoringTabControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.MonitoringTabControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(161)));
            this.MonitoringTabControl.ItemSize = new System.Drawing.Size(180, 30);
            this.MonitoringTabControl.Location = new System.Drawing.Point(0, 0);
            this.MonitoringTabControl.Name = "MonitoringTabControl";
            this.MonitoringTabControl.Padding = new System.Drawing.Point(15, 3);
            this.MonitoringTabControl.SelectedIndex = 0;
            this.MonitoringTabControl.Size = new System.Drawing.Size(893, 302);
            this.MonitoringTabControl.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.MonitoringTabControl.TabIndex = 6;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.RAsDataGrid);
            this.tabPage1.Location = new System.Drawing.Point(4, 34);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(885, 264);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "RA Revision";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // RAsDataGrid
            // 
            this.RAsDataGrid.AllowUserToOrderColumns = true;
            this.RAsDataGrid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.RAsDataGrid.ColumnHeadersHeight = 40;
            this.RAsDataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RAsDataGrid.Location = new System.Drawing.Point(3, 3);
            this.RAsDataGrid.Name = "RAsDataGrid";
            this.RAsDataGrid.ReadOnly = true;
            this.RAsDataGrid.Size = new System.Drawing.Size(879, 258);
            this.RAsDataGrid.TabIndex = 1;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.MeasuresDataGrid);
            this.tabPage2.Location = new System.Drawing.Point(4, 34);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(885, 264);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Measures";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // MeasuresDataGrid
            // 
            this.MeasuresDataGrid.AllowUserToOrderColumns = true;
            this.MeasuresDataGrid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.MeasuresDataGrid.ColumnHeadersHeight = 40;
            this.MeasuresDataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MeasuresDataGrid.Location = new System.Drawing.Point(3, 3);
            this.MeasuresDataGrid.Name = "MeasuresDataGrid";
            this.MeasuresDataGrid.ReadOnly = true;
            this.MeasuresDataGrid.Size = new System.Drawing.Size(879, 258);
            this.MeasuresDataGrid.TabIndex = 2;
            // 
            // OverDueForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(893, 347);
            this.Controls.Add(this.MonitoringTabControl);
            this.Controls.Add(this.OverDueCloseButton);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "OverDueForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "RA Revisions & Measures Overdue";
            this.Load += new System.EventHandler(this.OverDueForm_Load);
            this.MonitoringTabControl.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.RAsDataGrid)).EndInit();
            this.tabPage2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.MeasuresDataGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button OverDueCloseButton;
        private System.Windows.Forms.TabControl MonitoringTabControl;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.DataGridView RAsDataGrid;
        private System.Windows.Forms.DataGridView MeasuresDataGrid;
    }
}
