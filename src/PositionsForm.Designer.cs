namespace RAM
{
    partial class PositionsForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridView PositionsDataGrid;
        private System.Windows.Forms.Button PositionsCloseButton;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PositionsForm));
            this.PositionsDataGrid = new System.Windows.Forms.DataGridView();
            this.PositionsCloseButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.PositionsDataGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // PositionsDataGrid
            // 
            this.PositionsDataGrid.AllowUserToOrderColumns = true;
            this.PositionsDataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PositionsDataGrid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.PositionsDataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.PositionsDataGrid.Location = new System.Drawing.Point(3, 2);
            this.PositionsDataGrid.Name = "PositionsDataGrid";
            this.PositionsDataGrid.Size = new System.Drawing.Size(638, 210);
            this.PositionsDataGrid.TabIndex = 0;
            this.PositionsDataGrid.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.DataGridView_CellBeginEdit);
            this.PositionsDataGrid.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DataGridView_CellMouseDown);
            this.PositionsDataGrid.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridView_CellValueChanged);
            this.PositionsDataGrid.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(this.DataGridView_UserDeletingRow);
            // 
            // PositionsCloseButton
            // 
            this.PositionsCloseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.PositionsCloseButton.AutoSize = true;
            this.PositionsCloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.PositionsCloseButton.Location = new System.Drawing.Point(235, 220);
            this.PositionsCloseButton.Name = "PositionsCloseButton";
            this.PositionsCloseButton.Size = new System.Drawing.Size(118, 29);
            this.PositionsCloseButton.TabIndex = 5;
            this.PositionsCloseButton.Text = "Close";
            this.PositionsCloseButton.UseVisualStyleBackColor = true;
            // 
            // PositionsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(644, 261);
            this.Controls.Add(this.PositionsCloseButton);
            this.Controls.Add(this.PositionsDataGrid);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "PositionsForm";
            this.Text = "Positions";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PositionsForm_FormClosing);
            this.Load += new System.EventHandler(this.Positions_Load);
            ((System.ComponentModel.ISupportInitialize)(this.PositionsDataGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
