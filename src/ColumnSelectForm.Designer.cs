namespace RAM
{
    partial class ColumnSelectForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColumnSelectForm));
            this.CloseButton = new System.Windows.Forms.Button();
            this.ColumnSelectListBox = new System.Windows.Forms.ListBox();
            this.UsedColumnsLabel = new System.Windows.Forms.Label();
            this.ReportColumnsLabel = new System.Windows.Forms.Label();
            this.ReportColumnsListBox = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // CloseButton
            // 
            this.CloseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.CloseButton.AutoSize = true;
            this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.CloseButton.Location = new System.Drawing.Point(135, 380);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(118, 29);
            this.CloseButton.TabIndex = 5;
            this.CloseButton.Text = "Close";
            this.CloseButton.UseVisualStyleBackColor = true;
            // 
            // ColumnSelectListBox
            // 
            this.ColumnSelectListBox.BackColor = System.Drawing.SystemColors.Control;
            this.ColumnSelectListBox.FormattingEnabled = true;
            this.ColumnSelectListBox.Location = new System.Drawing.Point(1, 25);
            this.ColumnSelectListBox.Name = "ColumnSelectListBox";
            this.ColumnSelectListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.ColumnSelectListBox.Size = new System.Drawing.Size(397, 160);
            this.ColumnSelectListBox.TabIndex = 69;
            this.ColumnSelectListBox.SelectedValueChanged += new System.EventHandler(this.ColumnSelectListBox_SelectedValueChanged);
            // 
            // UsedColumnsLabel
            // 
            this.UsedColumnsLabel.AutoSize = true;
            this.UsedColumnsLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(161)));
            this.UsedColumnsLabel.Location = new System.Drawing.Point(-2, 9);
            this.UsedColumnsLabel.Name = "UsedColumnsLabel";
            this.UsedColumnsLabel.Size = new System.Drawing.Size(194, 13);
            this.UsedColumnsLabel.TabIndex = 70;
            this.UsedColumnsLabel.Text = "Hazard Control Measure Columns";
            // 
            // ReportColumnsLabel
            // 
            this.ReportColumnsLabel.AutoSize = true;
            this.ReportColumnsLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(161)));
            this.ReportColumnsLabel.Location = new System.Drawing.Point(-2, 198);
            this.ReportColumnsLabel.Name = "ReportColumnsLabel";
            this.ReportColumnsLabel.Size = new System.Drawing.Size(96, 13);
            this.ReportColumnsLabel.TabIndex = 72;
            this.ReportColumnsLabel.Text = "Report Columns";
            // 
            // ReportColumnsListBox
            // 
            this.ReportColumnsListBox.BackColor = System.Drawing.SystemColors.Control;
            this.ReportColumnsListBox.FormattingEnabled = true;
            this.ReportColumnsListBox.Location = new System.Drawing.Point(1, 214);
            this.ReportColumnsListBox.Name = "ReportColumnsListBox";
            this.ReportColumnsListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.ReportColumnsListBox.Size = new System.Drawing.Size(397, 160);
            this.ReportColumnsListBox.TabIndex = 71;
            this.ReportColumnsListBox.SelectedValueChanged += new System.EventHandler(this.ReportColumnsListBox_SelectedValueChanged);
            // 
            // ColumnSelectForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(399, 421);
            this.Controls.Add(this.ReportColumnsLabel);
            this.Controls.Add(this.ReportColumnsListBox);
            this.Controls.Add(this.UsedColumnsLabel);
            this.Controls.Add(this.ColumnSelectListBox);
            this.Controls.Add(this.CloseButton);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ColumnSelectForm";
            this.ShowInTaskbar = false;
            this.Text = "Measure Control Column Selection";
            this.Load += new System.EventHandler(this.ColumnSelectForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ColumnSelectForm_KeyDown);
            this.Resize += new System.EventHandler(this.ColumnSelectForm_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Button CloseButton;
        public System.Windows.Forms.ListBox ColumnSelectListBox;
        private System.Windows.Forms.Label UsedColumnsLabel;
        private System.Windows.Forms.Label ReportColumnsLabel;
        public System.Windows.Forms.ListBox ReportColumnsListBox;
    }
}
