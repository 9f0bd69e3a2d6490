namespace RAM
{
    partial class RAReportFixed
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
            this.components = new System.ComponentModel.Container();
            Microsoft.Reporting.WinForms.ReportDataSource reportDataSource1 = new Microsoft.Reporting.WinForms.ReportDataSource();
            Microsoft.Reporting.WinForms.ReportDataSource reportDataSource2 = new Microsoft.Reporting.WinForms.ReportDataSource();
            Microsoft.Reporting.WinForms.ReportDataSource reportDataSource3 = new Microsoft.Reporting.WinForms.ReportDataSource();
            Microsoft.Reporting.WinForms.ReportDataSource reportDataSource4 = new Microsoft.Reporting.WinForms.ReportDataSource();
            Microsoft.Reporting.WinForms.ReportDataSource reportDataSource5 = new Microsoft.Reporting.WinForms.ReportDataSource();
            Microsoft.Reporting.WinForms.ReportDataSource reportDataSource6 = new Microsoft.Reporting.WinForms.ReportDataSource();
            Microsoft.Reporting.WinForms.ReportDataSource reportDataSource7 = new Microsoft.Reporting.WinForms.ReportDataSource();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RAReportFixed));
            this.CompanyDataBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.DataSet1 = new RAM.DataSet1();
            this.rAHazardsMeasuresImplBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.rAHazardsMeasuresPendBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.rATaskGenRiskBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.rAHazardsFactorsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.rARiskEvaluationsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.rAHazardsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.reportViewer1 = new Microsoft.Reporting.WinForms.ReportViewer();
            this.CompanyDataTableAdapter = new RAM.DataSet1TableAdapters.CompanyDataTableAdapter();
            this.RAHazardsTableAdapter = new RAM.DataSet1TableAdapters.RAHazardsTableAdapter();
            this.RAHazardsFactorsTableAdapter = new RAM.DataSet1TableAdapters.RAHazardsFactorsTableAdapter();
            this.RAHazardsMeasuresImplTableAdapter = new RAM.DataSet1TableAdapters.RAHazardsMeasuresImplTableAdapter();
            this.RAHazardsMeasuresPendTableAdapter = new RAM.DataSet1TableAdapters.RAHazardsMeasuresPendTableAdapter();
            this.RARiskEvaluationsTableAdapter = new RAM.DataSet1TableAdapters.RARiskEvaluationsTableAdapter();
            this.rATaskGenRiskTableAdapter = new RAM.DataSet1TableAdapters.RATaskGenRiskTableAdapter();
            ((System.ComponentModel.ISupportInitialize)(this.CompanyDataBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DataSet1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rAHazardsMeasuresImplBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rAHazardsMeasuresPendBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rATaskGenRiskBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rAHazardsFactorsBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rARiskEvaluationsBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rAHazardsBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // CompanyDataBindingSource
            // 
            this.CompanyDataBindingSource.DataMember = "CompanyData";
            this.CompanyDataBindingSource.DataSource = this.DataSet1;
            // 
            // DataSet1
            // 
            this.DataSet1.DataSetName = "DataSet1";
            this.DataSet1.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // rAHazardsMeasuresImplBindingSource
            // 
            this.rAHazardsMeasuresImplBindingSource.DataMember = "RAHazardsMeasuresImpl";
            this.rAHazardsMeasuresImplBindingSource.DataSource = this.DataSet1;
            // 
            // rAHazardsMeasuresPendBindingSource
            // 
            this.rAHazardsMeasuresPendBindingSource.DataMember = "RAHazardsMeasuresPend";
            this.rAHazardsMeasuresPendBindingSource.DataSource = this.DataSet1;
            // 
            // rATaskGenRiskBindingSource
            // 
            this.rATaskGenRiskBindingSource.DataMember = "RATaskGenRisk";
            this.rATaskGenRiskBindingSource.DataSource = this.DataSet1;
            // 
            // rAHazardsFactorsBindingSource
            // 
            this.rAHazardsFactorsBindingSource.DataMember = "RAHazardsFactors";
            this.rAHazardsFactorsBindingSource.DataSource = this.DataSet1;
            // 
            // rARiskEvaluationsBindingSource
            // 
            this.rARiskEvaluationsBindingSource.DataMember = "RARiskEvaluations";
            this.rARiskEvaluationsBindingSource.DataSource = this.DataSet1;
            // 
            // rAHazardsBindingSource
            // 
            this.rAHazardsBindingSource.DataMember = "RAHazards";
            this.rAHazardsBindingSource.DataSource = this.DataSet1;
            // 
            // reportViewer1
            // 
            this.reportViewer1.Dock = System.Windows.Forms.DockStyle.Fill;
            reportDataSource1.Name = "CompanyData";
            reportDataSource1.Value = this.CompanyDataBindingSource;
            reportDataSource2.Name = "RAHazardsMeasuresImpl";
            reportDataSource2.Value = this.rAHazardsMeasuresImplBindingSource;
            reportDataSource3.Name = "RAHazardsMeasuresPend";
            reportDataSource3.Value = this.rAHazardsMeasuresPendBindingSource;
            reportDataSource4.Name = "RATaskGenRisk";
            reportDataSource4.Value = this.rATaskGenRiskBindingSource;
            reportDataSource5.Name = "RAHazardsFactors";
            reportDataSource5.Value = this.rAHazardsFactorsBindingSource;
            reportDataSource6.Name = "RARiskEvaluations";
            reportDataSource6.Value = this.rARiskEvaluationsBindingSource;
            reportDataSource7.Name = "RAHazards";
            reportDataSource7.Value = this.rAHazardsBindingSource;
            this.reportViewer1.LocalReport.DataSources.Add(reportDataSource1);
            this.reportViewer1.LocalReport.DataSources.Add(reportDataSource2);
            this.reportViewer1.LocalReport.DataSources.Add(reportDataSource3);
            this.reportViewer1.LocalReport.DataSources.Add(reportDataSource4);
            this.reportViewer1.LocalReport.DataSources.Add(reportDataSource5);
            this.reportViewer1.LocalReport.DataSources.Add(reportDataSource6);
            this.reportViewer1.LocalReport.DataSources.Add(reportDataSource7);
            this.reportViewer1.LocalReport.DisplayName = "nnnm";
            this.reportViewer1.LocalReport.ReportEmbeddedResource = "RAM.RepRAFixed3params.rdlc";
            this.reportViewer1.Location = new System.Drawing.Point(0, 0);
            this.reportViewer1.Name = "reportViewer1";
            this.reportViewer1.Size = new System.Drawing.Size(892, 392);
            this.reportViewer1.TabIndex = 0;
            this.reportViewer1.ReportExport += new Microsoft.Reporting.WinForms.ExportEventHandler(this.reportViewer1_ReportExport);
            // 
            // table adapters
            // 
            this.CompanyDataTableAdapter.ClearBeforeFill = true;
            this.RAHazardsTableAdapter.ClearBeforeFill = true;
            this.RAHazardsFactorsTableAdapter.ClearBeforeFill = true;
            this.RAHazardsMeasuresImplTableAdapter.ClearBeforeFill = true;
            this.RAHazardsMeasuresPendTableAdapter.ClearBeforeFill = true;
            this.RARiskEvaluationsTableAdapter.ClearBeforeFill = true;
            this.rATaskGenRiskTableAdapter.ClearBeforeFill = true;
            // 
            // RAReportFixed
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(892, 392);
            this.Controls.Add(this.reportViewer1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "RAReportFixed";
            this.Text = "Print";
            this.Load += new System.EventHandler(this.RAReportFixed_Load);
            ((System.ComponentModel.ISupportInitialize)(this.CompanyDataBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DataSet1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rAHazardsMeasuresImplBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rAHazardsMeasuresPendBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rATaskGenRiskBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rAHazardsFactorsBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rARiskEvaluationsBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rAHazardsBindingSource)).EndInit();
            this.ResumeLayout(false);
        }

        private Microsoft.Reporting.WinForms.ReportViewer reportViewer1;
        private System.Windows.Forms.BindingSource CompanyDataBindingSource;
        private DataSet1 DataSet1;
        private RAM.DataSet1TableAdapters.CompanyDataTableAdapter CompanyDataTableAdapter;
        private RAM.DataSet1TableAdapters.RAHazardsTableAdapter RAHazardsTableAdapter;
        private RAM.DataSet1TableAdapters.RAHazardsFactorsTableAdapter RAHazardsFactorsTableAdapter;
        private RAM.DataSet1TableAdapters.RAHazardsMeasuresImplTableAdapter RAHazardsMeasuresImplTableAdapter;
        private RAM.DataSet1TableAdapters.RAHazardsMeasuresPendTableAdapter RAHazardsMeasuresPendTableAdapter;
        private RAM.DataSet1TableAdapters.RARiskEvaluationsTableAdapter RARiskEvaluationsTableAdapter;
        private System.Windows.Forms.BindingSource rAHazardsBindingSource;
        private System.Windows.Forms.BindingSource rAHazardsFactorsBindingSource;
        private System.Windows.Forms.BindingSource rAHazardsMeasuresImplBindingSource;
        private System.Windows.Forms.BindingSource rAHazardsMeasuresPendBindingSource;
        private System.Windows.Forms.BindingSource rATaskGenRiskBindingSource;
        private RAM.DataSet1TableAdapters.RATaskGenRiskTableAdapter rATaskGenRiskTableAdapter;
        private System.Windows.Forms.BindingSource rARiskEvaluationsBindingSource;
    }
}
