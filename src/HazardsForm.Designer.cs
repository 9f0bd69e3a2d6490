namespace RAM
{
    partial class HazardsForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HazardsForm));
            this.HazardsLabel = new System.Windows.Forms.Label();
            this.HazardsDataGrid = new System.Windows.Forms.DataGridView();
            this.FactorsLabel = new System.Windows.Forms.Label();
            this.FactorsDataGrid = new System.Windows.Forms.DataGridView();
            this.MeasuresLabel = new System.Windows.Forms.Label();
            this.MeasuresDataGrid = new System.Windows.Forms.DataGridView();
            this.HazardsCloseButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.HazardsDataGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FactorsDataGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MeasuresDataGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // HazardsLabel
            // 
            this.HazardsLabel.AutoSize = true;
            this.HazardsLabel.Location = new System.Drawing.Point(6, 6);
            this.HazardsLabel.Name = "HazardsLabel";
            this.HazardsLabel.Text = "Hazards";
            // 
            // HazardsDataGrid
            // 
            this.HazardsDataGrid.AllowUserToOrderColumns = true;
            this.HazardsDataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.HazardsDataGrid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.HazardsDataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.HazardsDataGrid.Location = new System.Drawing.Point(3, 25);
            this.HazardsDataGrid.Name = "HazardsDataGrid";
            this.HazardsDataGrid.Size = new System.Drawing.Size(380, 540);
            this.HazardsDataGrid.TabIndex = 0;
            this.HazardsDataGrid.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.DataGridView_CellBeginEdit);
            this.HazardsDataGrid.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DataGridView_CellMouseDown);
            this.HazardsDataGrid.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridView_CellValueChanged);
            this.HazardsDataGrid.CurrentCellChanged += new System.EventHandler(this.HazardsDataGrid_CurrentCellChanged);
            this.HazardsDataGrid.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(this.DataGridView_UserDeletingRow);
            // 
            // FactorsLabel
            // 
            this.FactorsLabel.AutoSize = true;
            this.FactorsLabel.Location = new System.Drawing.Point(392, 6);
            this.FactorsLabel.Name = "FactorsLabel";
            this.FactorsLabel.Text = "Hazardous Factors";
            // 
            // FactorsDataGrid
            // 
            this.FactorsDataGrid.AllowUserToOrderColumns = true;
            this.FactorsDataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.FactorsDataGrid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.FactorsDataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.FactorsDataGrid.Location = new System.Drawing.Point(389, 25);
            this.FactorsDataGrid.Name = "FactorsDataGrid";
            this.FactorsDataGrid.Size = new System.Drawing.Size(592, 200);
            this.FactorsDataGrid.TabIndex = 1;
            this.FactorsDataGrid.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.DataGridView_CellBeginEdit);
            this.FactorsDataGrid.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DataGridView_CellMouseDown);
            this.FactorsDataGrid.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridView_CellValueChanged);
            this.FactorsDataGrid.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(this.DataGridView_UserDeletingRow);
            // 
            // MeasuresLabel
            // 
            this.MeasuresLabel.AutoSize = true;
            this.MeasuresLabel.Location = new System.Drawing.Point(392, 234);
            this.MeasuresLabel.Name = "MeasuresLabel";
            this.MeasuresLabel.Text = "Risk Control Measures";
            // 
            // MeasuresDataGrid
            // 
            this.MeasuresDataGrid.AllowUserToOrderColumns = true;
            this.MeasuresDataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.MeasuresDataGrid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.MeasuresDataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.MeasuresDataGrid.Location = new System.Drawing.Point(389, 253);
            this.MeasuresDataGrid.Name = "MeasuresDataGrid";
            this.MeasuresDataGrid.Size = new System.Drawing.Size(592, 312);
            this.MeasuresDataGrid.TabIndex = 2;
            this.MeasuresDataGrid.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.DataGridView_CellBeginEdit);
            this.MeasuresDataGrid.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DataGridView_CellMouseDown);
            this.MeasuresDataGrid.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridView_CellValueChanged);
            this.MeasuresDataGrid.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(this.DataGridView_UserDeletingRow);
            // 
            // HazardsCloseButton
            // 
            this.HazardsCloseButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.HazardsCloseButton.AutoSize = true;
            this.HazardsCloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.HazardsCloseButton.Location = new System.Drawing.Point(433, 573);
            this.HazardsCloseButton.Name = "HazardsCloseButton";
            this.HazardsCloseButton.Size = new System.Drawing.Size(118, 29);
            this.HazardsCloseButton.TabIndex = 5;
            this.HazardsCloseButton.Text = "Close";
            this.HazardsCloseButton.UseVisualStyleBackColor = true;
            // 
            // HazardsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(984, 611);
            this.Controls.Add(this.HazardsCloseButton);
            this.Controls.Add(this.MeasuresDataGrid);
            this.Controls.Add(this.MeasuresLabel);
            this.Controls.Add(this.FactorsDataGrid);
            this.Controls.Add(this.FactorsLabel);
            this.Controls.Add(this.HazardsDataGrid);
            this.Controls.Add(this.HazardsLabel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "HazardsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Hazards";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.HazardsForm_FormClosing);
            this.Load += new System.EventHandler(this.HazardsForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.HazardsDataGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FactorsDataGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MeasuresDataGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label HazardsLabel;
        private System.Windows.Forms.DataGridView HazardsDataGrid;
        private System.Windows.Forms.Label FactorsLabel;
        private System.Windows.Forms.DataGridView FactorsDataGrid;
        private System.Windows.Forms.Label MeasuresLabel;
        private System.Windows.Forms.DataGridView MeasuresDataGrid;
        private System.Windows.Forms.Button HazardsCloseButton;
    }
}
