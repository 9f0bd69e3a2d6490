namespace RAM
{
    partial class RepMonitorRAs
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
            this.components = new System.ComponentModel.Container();
            Microsoft.Reporting.WinForms.ReportDataSource reportDataSource1 = new Microsoft.Reporting.WinForms.ReportDataSource();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RepMonitorRAs));
            this.companyDataBindingSource1 = new System.Windows.Forms.BindingSource(this.components);
            this.rAMDataSet2 = new RAM.RAMDataSet2();
            this.MonitorRAsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.reportViewer1 = new Microsoft.Reporting.WinForms.ReportViewer();
            this.MonitorRAsTableAdapter = new RAM.RAMDataSet2TableAdapters.MonitorRAsTableAdapter();
            this.companyDataTableAdapter1 = new RAM.RAMDataSet2TableAdapters.CompanyDataTableAdapter();
            ((System.ComponentModel.ISupportInitialize)(this.companyDataBindingSource1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rAMDataSet2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MonitorRAsBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // companyDataBindingSource1
            // 
            this.companyDataBindingSource1.DataMember = "CompanyData";
            this.companyDataBindingSource1.DataSource = this.rAMDataSet2;
            // 
            // rAMDataSet2
            // 
            this.rAMDataSet2.DataSetName = "RAMDataSet2";
            this.rAMDataSet2.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // MonitorRAsBindingSource
            // 
            this.MonitorRAsBindingSource.DataMember = "MonitorRAs";
            this.MonitorRAsBindingSource.DataSource = this.rAMDataSet2;
            // 
            // reportViewer1
            // 
            this.reportViewer1.Dock = System.Windows.Forms.DockStyle.Fill;
            reportDataSource1.Name = "CompanyData";
            reportDataSource1.Value = this.companyDataBindingSource1;
            this.reportViewer1.LocalReport.DataSources.Add(reportDataSource1);
            this.reportViewer1.LocalReport.ReportEmbeddedResource = "RAM.RepMonitorRAs.rdlc";
            this.reportViewer1.Location = new System.Drawing.Point(0, 0);
            this.reportViewer1.Name = "reportViewer1";
            this.reportViewer1.Size = new System.Drawing.Size(892, 392);
            this.reportViewer1.TabIndex = 0;
            // 
            // MonitorRAsTableAdapter
            // 
            this.MonitorRAsTableAdapter.ClearBeforeFill = true;
            // 
            // companyDataTableAdapter1
            // 
            this.companyDataTableAdapter1.ClearBeforeFill = true;
            // 
            // RepMonitorRAs
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(892, 392);
            this.Controls.Add(this.reportViewer1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "RepMonitorRAs";
            this.Text = "Print";
            this.Load += new System.EventHandler(this.RepMonitorRAs_Load);
            ((System.ComponentModel.ISupportInitialize)(this.companyDataBindingSource1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rAMDataSet2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MonitorRAsBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Microsoft.Reporting.WinForms.ReportViewer reportViewer1;
        private RAMDataSet2 rAMDataSet2;
        private System.Windows.Forms.BindingSource MonitorRAsBindingSource;
        private RAMDataSet2TableAdapters.MonitorRAsTableAdapter MonitorRAsTableAdapter;
        private RAMDataSet2TableAdapters.CompanyDataTableAdapter companyDataTableAdapter1;
        private System.Windows.Forms.BindingSource companyDataBindingSource1;
    }
}
