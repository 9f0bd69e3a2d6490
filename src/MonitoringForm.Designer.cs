namespace RAM
{
    partial class MonitoringForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MonitoringForm));
            this.FilterPanel = new System.Windows.Forms.Panel();
            this.SystemLabel = new System.Windows.Forms.Label();
            this.SystemComboBox = new System.Windows.Forms.ComboBox();
            this.SubsystemLabel = new System.Windows.Forms.Label();
            this.SubsystemComboBox = new System.Windows.Forms.ComboBox();
            this.SectionLabel = new System.Windows.Forms.Label();
            this.SectionComboBox = new System.Windows.Forms.ComboBox();
            this.OverdueCheckBox = new System.Windows.Forms.CheckBox();
            this.MonitoringTabControl = new System.Windows.Forms.TabControl();
            this.RAsTabPage = new System.Windows.Forms.TabPage();
            this.RAsDataGrid = new System.Windows.Forms.DataGridView();
            this.MeasuresTabPage = new System.Windows.Forms.TabPage();
            this.MeasuresDataGrid = new System.Windows.Forms.DataGridView();
            this.FactorsTabPage = new System.Windows.Forms.TabPage();
            this.FactorsDataGrid = new System.Windows.Forms.DataGridView();
            this.EvaluationsTabPage = new System.Windows.Forms.TabPage();
            this.EvaluationsDataGrid = new System.Windows.Forms.DataGridView();
            this.ButtonsPanel = new System.Windows.Forms.Panel();
            this.PrintButton = new System.Windows.Forms.Button();
            this.MonitoringCloseButton = new System.Windows.Forms.Button();
            this.FilterPanel.SuspendLayout();
            this.MonitoringTabControl.SuspendLayout();
            this.RAsTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.RAsDataGrid)).BeginInit();
            this.MeasuresTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MeasuresDataGrid)).BeginInit();
            this.FactorsTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FactorsDataGrid)).BeginInit();
            this.EvaluationsTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.EvaluationsDataGrid)).BeginInit();
            this.ButtonsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // FilterPanel
            // 
            this.FilterPanel.Controls.Add(this.SystemLabel);
            this.FilterPanel.Controls.Add(this.SystemComboBox);
            this.FilterPanel.Controls.Add(this.SubsystemLabel);
            this.FilterPanel.Controls.Add(this.SubsystemComboBox);
            this.FilterPanel.Controls.Add(this.SectionLabel);
            this.FilterPanel.Controls.Add(this.SectionComboBox);
            this.FilterPanel.Controls.Add(this.OverdueCheckBox);
            this.FilterPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.FilterPanel.Location = new System.Drawing.Point(0, 0);
            this.FilterPanel.Name = "FilterPanel";
            this.FilterPanel.Size = new System.Drawing.Size(893, 60);
            this.FilterPanel.TabIndex = 0;
            // 
            // SystemLabel
            // 
            this.SystemLabel.AutoSize = true;
            this.SystemLabel.Location = new System.Drawing.Point(12, 9);
            this.SystemLabel.Name = "SystemLabel";
            this.SystemLabel.Size = new System.Drawing.Size(41, 13);
            this.SystemLabel.TabIndex = 0;
            this.SystemLabel.Text = "System";
            // 
            // SystemComboBox
            // 
            this.SystemComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.SystemComboBox.Location = new System.Drawing.Point(12, 27);
            this.SystemComboBox.Name = "SystemComboBox";
            this.SystemComboBox.Size = new System.Drawing.Size(200, 21);
            this.SystemComboBox.TabIndex = 1;
            this.SystemComboBox.SelectedIndexChanged += new System.EventHandler(this.SystemComboBox_SelectedIndexChanged);
            // 
            // SubsystemLabel
            // 
            this.SubsystemLabel.AutoSize = true;
            this.SubsystemLabel.Location = new System.Drawing.Point(230, 9);
            this.SubsystemLabel.Name = "SubsystemLabel";
            this.SubsystemLabel.Size = new System.Drawing.Size(58, 13);
            this.SubsystemLabel.TabIndex = 2;
            this.SubsystemLabel.Text = "Subsystem";
            // 
            // SubsystemComboBox
            // 
            this.SubsystemComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.SubsystemComboBox.Location = new System.Drawing.Point(230, 27);
            this.SubsystemComboBox.Name = "SubsystemComboBox";
            this.SubsystemComboBox.Size = new System.Drawing.Size(200, 21);
            this.SubsystemComboBox.TabIndex = 3;
            this.SubsystemComboBox.SelectedIndexChanged += new System.EventHandler(this.SubsystemComboBox_SelectedIndexChanged);
            // 
            // SectionLabel
            // 
            this.SectionLabel.AutoSize = true;
            this.SectionLabel.Location = new System.Drawing.Point(448, 9);
            this.SectionLabel.Name = "SectionLabel";
            this.SectionLabel.Size = new System.Drawing.Size(43, 13);
            this.SectionLabel.TabIndex = 4;
            this.SectionLabel.Text = "Section";
            // 
            // SectionComboBox
            // 
            this.SectionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.SectionComboBox.Location = new System.Drawing.Point(448, 27);
            this.SectionComboBox.Name = "SectionComboBox";
            this.SectionComboBox.Size = new System.Drawing.Size(200, 21);
            this.SectionComboBox.TabIndex = 5;
            this.SectionComboBox.SelectedIndexChanged += new System.EventHandler(this.Filter_Changed);
            // 
            // OverdueCheckBox
            // 
            this.OverdueCheckBox.AutoSize = true;
            this.OverdueCheckBox.Location = new System.Drawing.Point(666, 29);
            this.OverdueCheckBox.Name = "OverdueCheckBox";
            this.OverdueCheckBox.Size = new System.Drawing.Size(88, 17);
            this.OverdueCheckBox.TabIndex = 6;
            this.OverdueCheckBox.Text = "Overdue only";
            this.OverdueCheckBox.UseVisualStyleBackColor = true;
            this.OverdueCheckBox.CheckedChanged += new System.EventHandler(this.Filter_Changed);
            // 
            // MonitoringTabControl
            // 
            this.MonitoringTabControl.Controls.Add(this.RAsTabPage);
            this.MonitoringTabControl.Controls.Add(this.MeasuresTabPage);
            this.MonitoringTabControl.Controls.Add(this.FactorsTabPage);
            this.MonitoringTabControl.Controls.Add(this.EvaluationsTabPage);
            this.MonitoringTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MonitoringTabControl.ItemSize = new System.Drawing.Size(180, 30);
            this.MonitoringTabControl.Location = new System.Drawing.Point(0, 60);
            this.MonitoringTabControl.Name = "MonitoringTabControl";
            this.MonitoringTabControl.Padding = new System.Drawing.Point(15, 3);
            this.MonitoringTabControl.SelectedIndex = 0;
            this.MonitoringTabControl.Size = new System.Drawing.Size(893, 362);
            this.MonitoringTabControl.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.MonitoringTabControl.TabIndex = 1;
            // 
            // RAsTabPage
            // 
            this.RAsTabPage.Controls.Add(this.RAsDataGrid);
            this.RAsTabPage.Name = "RAsTabPage";
            this.RAsTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.RAsTabPage.TabIndex = 0;
            this.RAsTabPage.Text = "RA List";
            this.RAsTabPage.UseVisualStyleBackColor = true;
            // 
            // RAsDataGrid
            // 
            this.RAsDataGrid.AllowUserToAddRows = false;
            this.RAsDataGrid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.RAsDataGrid.ColumnHeadersHeight = 40;
            this.RAsDataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RAsDataGrid.Name = "RAsDataGrid";
            this.RAsDataGrid.ReadOnly = true;
            this.RAsDataGrid.TabIndex = 0;
            // 
            // MeasuresTabPage
            // 
            this.MeasuresTabPage.Controls.Add(this.MeasuresDataGrid);
            this.MeasuresTabPage.Name = "MeasuresTabPage";
            this.MeasuresTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.MeasuresTabPage.TabIndex = 1;
            this.MeasuresTabPage.Text = "Risk Control Measures";
            this.MeasuresTabPage.UseVisualStyleBackColor = true;
            // 
            // MeasuresDataGrid
            // 
            this.MeasuresDataGrid.AllowUserToAddRows = false;
            this.MeasuresDataGrid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.MeasuresDataGrid.ColumnHeadersHeight = 40;
            this.MeasuresDataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MeasuresDataGrid.Name = "MeasuresDataGrid";
            this.MeasuresDataGrid.ReadOnly = true;
            this.MeasuresDataGrid.TabIndex = 0;
            // 
            // FactorsTabPage
            // 
            this.FactorsTabPage.Controls.Add(this.FactorsDataGrid);
            this.FactorsTabPage.Name = "FactorsTabPage";
            this.FactorsTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.FactorsTabPage.TabIndex = 2;
            this.FactorsTabPage.Text = "Hazardous Factors";
            this.FactorsTabPage.UseVisualStyleBackColor = true;
            // 
            // FactorsDataGrid
            // 
            this.FactorsDataGrid.AllowUserToAddRows = false;
            this.FactorsDataGrid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.FactorsDataGrid.ColumnHeadersHeight = 40;
            this.FactorsDataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FactorsDataGrid.Name = "FactorsDataGrid";
            this.FactorsDataGrid.ReadOnly = true;
            this.FactorsDataGrid.TabIndex = 0;
            // 
            // EvaluationsTabPage
            // 
            this.EvaluationsTabPage.Controls.Add(this.EvaluationsDataGrid);
            this.EvaluationsTabPage.Name = "EvaluationsTabPage";
            this.EvaluationsTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.EvaluationsTabPage.TabIndex = 3;
            this.EvaluationsTabPage.Text = "Risk Evaluations";
            this.EvaluationsTabPage.UseVisualStyleBackColor = true;
            // 
            // EvaluationsDataGrid
            // 
            this.EvaluationsDataGrid.AllowUserToAddRows = false;
            this.EvaluationsDataGrid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.EvaluationsDataGrid.ColumnHeadersHeight = 40;
            this.EvaluationsDataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.EvaluationsDataGrid.Name = "EvaluationsDataGrid";
            this.EvaluationsDataGrid.ReadOnly = true;
            this.EvaluationsDataGrid.TabIndex = 0;
            // 
            // ButtonsPanel
            // 
            this.ButtonsPanel.Controls.Add(this.PrintButton);
            this.ButtonsPanel.Controls.Add(this.MonitoringCloseButton);
            this.ButtonsPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.ButtonsPanel.Location = new System.Drawing.Point(0, 422);
            this.ButtonsPanel.Name = "ButtonsPanel";
            this.ButtonsPanel.Size = new System.Drawing.Size(893, 45);
            this.ButtonsPanel.TabIndex = 2;
            // 
            // PrintButton
            // 
            this.PrintButton.AutoSize = true;
            this.PrintButton.Location = new System.Drawing.Point(12, 8);
            this.PrintButton.Name = "PrintButton";
            this.PrintButton.Size = new System.Drawing.Size(118, 29);
            this.PrintButton.TabIndex = 0;
            this.PrintButton.Text = "Print";
            this.PrintButton.UseVisualStyleBackColor = true;
            this.PrintButton.Click += new System.EventHandler(this.PrintButton_Click);
            // 
            // MonitoringCloseButton
            // 
            this.MonitoringCloseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.MonitoringCloseButton.AutoSize = true;
            this.MonitoringCloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.MonitoringCloseButton.Location = new System.Drawing.Point(763, 8);
            this.MonitoringCloseButton.Name = "MonitoringCloseButton";
            this.MonitoringCloseButton.Size = new System.Drawing.Size(118, 29);
            this.MonitoringCloseButton.TabIndex = 1;
            this.MonitoringCloseButton.Text = "Close";
            this.MonitoringCloseButton.UseVisualStyleBackColor = true;
            // 
            // MonitoringForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.MonitoringCloseButton;
            this.ClientSize = new System.Drawing.Size(893, 467);
            this.Controls.Add(this.MonitoringTabControl);
            this.Controls.Add(this.FilterPanel);
            this.Controls.Add(this.ButtonsPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MonitoringForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Data Monitoring";
            this.Load += new System.EventHandler(this.MonitoringForm_Load);
            this.FilterPanel.ResumeLayout(false);
            this.FilterPanel.PerformLayout();
            this.MonitoringTabControl.ResumeLayout(false);
            this.RAsTabPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.RAsDataGrid)).EndInit();
            this.MeasuresTabPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.MeasuresDataGrid)).EndInit();
            this.FactorsTabPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.FactorsDataGrid)).EndInit();
            this.EvaluationsTabPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.EvaluationsDataGrid)).EndInit();
            this.ButtonsPanel.ResumeLayout(false);
            this.ButtonsPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel FilterPanel;
        private System.Windows.Forms.Label SystemLabel;
        private System.Windows.Forms.ComboBox SystemComboBox;
        private System.Windows.Forms.Label SubsystemLabel;
        private System.Windows.Forms.ComboBox SubsystemComboBox;
        private System.Windows.Forms.Label SectionLabel;
        private System.Windows.Forms.ComboBox SectionComboBox;
        private System.Windows.Forms.CheckBox OverdueCheckBox;
        private System.Windows.Forms.TabControl MonitoringTabControl;
        private System.Windows.Forms.TabPage RAsTabPage;
        private System.Windows.Forms.DataGridView RAsDataGrid;
        private System.Windows.Forms.TabPage MeasuresTabPage;
        private System.Windows.Forms.DataGridView MeasuresDataGrid;
        private System.Windows.Forms.TabPage FactorsTabPage;
        private System.Windows.Forms.DataGridView FactorsDataGrid;
        private System.Windows.Forms.TabPage EvaluationsTabPage;
        private System.Windows.Forms.DataGridView EvaluationsDataGrid;
        private System.Windows.Forms.Panel ButtonsPanel;
        private System.Windows.Forms.Button PrintButton;
        private System.Windows.Forms.Button MonitoringCloseButton;
    }
}
