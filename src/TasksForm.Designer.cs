namespace RAM
{
    partial class TasksForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TasksForm));
            this.TasksDataGrid = new System.Windows.Forms.DataGridView();
            this.TasksCloseButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.TasksDataGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // TasksDataGrid
            // 
            this.TasksDataGrid.AllowUserToOrderColumns = true;
            this.TasksDataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TasksDataGrid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.TasksDataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.TasksDataGrid.Location = new System.Drawing.Point(3, 2);
            this.TasksDataGrid.Name = "TasksDataGrid";
            this.TasksDataGrid.Size = new System.Drawing.Size(638, 210);
            this.TasksDataGrid.TabIndex = 0;
            this.TasksDataGrid.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.DataGridView_CellBeginEdit);
            this.TasksDataGrid.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DataGridView_CellMouseDown);
            this.TasksDataGrid.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridView_CellValueChanged);
            this.TasksDataGrid.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(this.DataGridView_UserDeletingRow);
            // 
            // TasksCloseButton
            // 
            this.TasksCloseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.TasksCloseButton.AutoSize = true;
            this.TasksCloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.TasksCloseButton.Location = new System.Drawing.Point(247, 220);
            this.TasksCloseButton.Name = "TasksCloseButton";
            this.TasksCloseButton.Size = new System.Drawing.Size(118, 29);
            this.TasksCloseButton.TabIndex = 5;
            this.TasksCloseButton.Text = "Close";
            this.TasksCloseButton.UseVisualStyleBackColor = true;
            // 
            // TasksForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(644, 261);
            this.Controls.Add(this.TasksCloseButton);
            this.Controls.Add(this.TasksDataGrid);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "TasksForm";
            this.Text = "Tasks";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TasksForm_FormClosing);
            this.Load += new System.EventHandler(this.Tasks_Load);
            ((System.ComponentModel.ISupportInitialize)(this.TasksDataGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.DataGridView TasksDataGrid;
        private System.Windows.Forms.Button TasksCloseButton;
    }
}
