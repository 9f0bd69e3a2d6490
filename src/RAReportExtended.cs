/*
 * Opens a maximized report window for one risk assessment, identified by the id and the two
 * display flags given to the constructor. The form's Load handler reads the building, section,
 * task section and task chain to build the titles. It writes the company image to a temporary
 * bitmap, fetches seven DataTables for the assessment and registers them as the report's data
 * sources. It then sets the report parameters and renders. The tables stay in fields because
 * SetSubDataSource, raised by the viewer during rendering, hands the same tables to each
 * subreport, so it depends on Load having filled them first.
 */
#region "Using Directives"
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Microsoft.Reporting.WinForms;
using static RAM.RAMTypes;

#endregion

namespace RAM
{
    public class RAReportExtended : Form
    {
        #region "Class Constructor"
        /// <summary>
        /// Only stores the options; no database work happens until the Load event, which reads
        /// these fields.
        /// </summary>
        public RAReportExtended(Int32 raId, bool displayOnlyRiskEvaluations, bool extendedReport)
        {
            this.RAId = raId;
            this.DisplayOnlyRiskEvaluations = displayOnlyRiskEvaluations;
            this.ExtendedReport = extendedReport;
            InitializeComponent();
        }
        #endregion

        #region "Class Variables"
        /// <summary>
        /// Key passed to every DBHandler query in Load.
        /// </summary>
        private Int32 RAId;
        /// <summary>
        /// Sent to the report as the string "True" or "False" through the OnlyRiskEvaluations
        /// parameter.
        /// </summary>
        private bool DisplayOnlyRiskEvaluations;
        private bool ExtendedReport;

        /// <summary>
        /// Filled in Load and read again by SetSubDataSource whenever a subreport is processed.
        /// </summary>
        private DataTable raDT;
        private DataTable raHazardsDT;
        private DataTable raFactorsDT;
        private DataTable raMeasuresImplDT;
        private DataTable raMeasuresPendDT;
        private DataTable raEvaluationsDT;
        private DataTable raTaskGenRiskDT;

        #endregion

        #region "Event Handling"
        private void RAReportExtended_Load(object sender, EventArgs e)
        {
            // Holds the captions Rep2 through Rep38; its size must match the loop bound below.
            String[] fieldLabels = new string [37];
            var raRow = DBHandler.getRA(RAId, Globals.CurrentLanguage, -1, -1);
            // The RA's SectionId node is the task section, and each later lookup uses the previous
            // row's ParentId. These three calls must therefore run in this order.
            var taskSectionRow = DBHandler.getCompanyNodeByNodeId(raRow.SectionId, Globals.CurrentLanguage);
            var sectionRow = DBHandler.getCompanyNodeByNodeId(taskSectionRow.ParentId, Globals.CurrentLanguage);
            var buildingRow = DBHandler.getCompanyNodeByNodeId(sectionRow.ParentId, Globals.CurrentLanguage);
            var taskRow = DBHandler.getTask(Globals.CurrentLanguage, raRow.TaskId,"");
            // The viewer uses DisplayName as the default export file name; the revision date is
            // appended in dd-MM-yyyy form with no separator.
            this.reportViewer1.LocalReport.DisplayName = buildingRow.Name + " - " + sectionRow.Name + " - " + taskSectionRow.Name + " - " + taskRow.Name +
                raRow.RevisionDate.ToString(" (dd-MM-yyyy)");
            // Window caption uses " > " separators and the culture's short date instead of the
            // fixed date pattern used above.
            this.Text = buildingRow.Name + " > " + sectionRow.Name + " > " + taskSectionRow.Name + " > " + taskRow.Name +
                " (" + raRow.RevisionDate.ToShortDateString() + ") - " + Utils.AppLabel("Report", "Rep39");

            // Starts empty, so if anything in the try block fails the LogoPath parameter becomes
            // just "File:".
            var logoFileName = "";
            var companyData = DBHandler.readCompanyData(Globals.CurrentLanguage);
            // Any exception from creating the temp name or decoding and saving the image is
            // swallowed, so the report still opens without the logo.
            try
            {
                logoFileName = Utils.TempFileName("CompanyLogo.bmp");
                if (logoFileName != "")
                {
                    // Converts the stored company image to BMP on disk so the report can load it
                    // as an external image.
                    Image.FromStream(companyData.ImageStream).Save((String)logoFileName, ImageFormat.Bmp);
                }
            }
            catch (Exception)
            {
            }

            raDT = DBHandler.getRADataTable(RAId, Globals.CurrentLanguage);
            raHazardsDT = DBHandler.getRAHazardsDataTable(RAId, Globals.CurrentLanguage);
            raFactorsDT = DBHandler.getRAHazardFactorsDataTable(RAId, Globals.CurrentLanguage);
            // The boolean picks the measure set; true feeds the Impl table and false the Pend
            // table.
            raMeasuresImplDT = DBHandler.getRAHazardMeasuresDataTable(RAId, Globals.CurrentLanguage, true);
            raMeasuresPendDT = DBHandler.getRAHazardMeasuresDataTable(RAId, Globals.CurrentLanguage, false);
            raEvaluationsDT = DBHandler.getRARiskEvaluationsDataTable(RAId, Globals.CurrentLanguage);
            raTaskGenRiskDT = DBHandler.getRATaskGenRiskDataTable(RAId, Globals.CurrentLanguage);

            // Removes the seven designer-registered sources so each name below is registered once,
            // now bound to the fetched tables; the assessment table goes under the name
            // CompanyData.
            this.reportViewer1.LocalReport.DataSources.Clear();
            this.reportViewer1.LocalReport.DataSources.Add(new ReportDataSource("CompanyData", raDT));
            this.reportViewer1.LocalReport.DataSources.Add(new ReportDataSource("RAHazards", raHazardsDT));
            this.reportViewer1.LocalReport.DataSources.Add(new ReportDataSource("RAHazardsFactors", raFactorsDT));
            this.reportViewer1.LocalReport.DataSources.Add(new ReportDataSource("RAHazardsMeasuresImpl", raMeasuresImplDT));
            this.reportViewer1.LocalReport.DataSources.Add(new ReportDataSource("RAHazardsMeasuresPend", raMeasuresPendDT));
            this.reportViewer1.LocalReport.DataSources.Add(new ReportDataSource("RATaskGenRisk", raTaskGenRiskDT));
            this.reportViewer1.LocalReport.DataSources.Add(new ReportDataSource("RARiskEvaluations", raEvaluationsDT));
            // Subreports do not share the parent's data sources; the viewer raises this event per
            // subreport instance and the handler supplies the table.
            reportViewer1.LocalReport.SubreportProcessing += new SubreportProcessingEventHandler(SetSubDataSource);
            // Needed for the "File:" logo path below, since LocalReport refuses external images
            // unless this is enabled.
            reportViewer1.LocalReport.EnableExternalImages = true;

            this.reportViewer1.LocalReport.SetParameters(new ReportParameter("OnlyRiskEvaluations", DisplayOnlyRiskEvaluations.ToString()));
            // The report receives the negation: "True" here means the extended sections are
            // hidden.
            this.reportViewer1.LocalReport.SetParameters(new ReportParameter("NotExtended", (!ExtendedReport).ToString()));
            
            this.reportViewer1.LocalReport.SetParameters(new ReportParameter("ReportTitle", Utils.AppLabel("OCCUPATIONAL RISK ASSESSMENT", "Rep1")));
            for (int i = 0; i < 37; i++)
            {
                // i = 0 gives default "Field 2" with key "Rep2"; i = 36 gives "Field 38" with key
                // "Rep38".
                fieldLabels[i] = Utils.AppLabel(String.Format("Field {0}", i + 2), String.Format("Rep{0}", i + 2));
            }
            this.reportViewer1.LocalReport.SetParameters(new ReportParameter("FieldLabels", fieldLabels));
            this.reportViewer1.LocalReport.SetParameters(new ReportParameter("PageLabel", Utils.AppLabel("Page", "127")));
            this.reportViewer1.LocalReport.SetParameters(new ReportParameter("PageFromLabel", Utils.AppLabel("of", "128")));
            // The file path is prefixed with "File:" so the report can resolve it as an external
            // image location.
            this.reportViewer1.LocalReport.SetParameters(new ReportParameter("LogoPath", "File:"+logoFileName));

            this.reportViewer1.SetDisplayMode(DisplayMode.PrintLayout);
            // Starts processing, so data sources, the subreport handler and all parameters must
            // already be set.
            this.reportViewer1.RefreshReport();

            this.WindowState = FormWindowState.Maximized;
        }

        /// <summary>
        /// Chooses a table by the subreport's ReportPath. Each source name here must match the
        /// dataset name inside that subreport, which differs from the main report's name for the
        /// measure tables. Both risk-evaluation subreports receive the same table. An unrecognised
        /// path gets no new source.
        /// </summary>
        public void SetSubDataSource(object sender, SubreportProcessingEventArgs e)
        {
            // Only the first existing source is removed; the count check avoids an exception on an
            // empty collection.
            if (e.DataSources.Count > 0)
            {
                e.DataSources.RemoveAt(0);
            }

            if (e.ReportPath == "RepHazardFactors")
            {
                e.DataSources.Add(new ReportDataSource("RAHazardsFactors", raFactorsDT));
            }
            else if (e.ReportPath == "RepHazardMeasuresImpl")
            {
                e.DataSources.Add(new ReportDataSource("RAHazardMeasuresImpl", raMeasuresImplDT));
            }
            else if (e.ReportPath == "RepHazardMeasuresPend")
            {
                e.DataSources.Add(new ReportDataSource("RAHazardMeasuresPend", raMeasuresPendDT));
            }
            else if (e.ReportPath == "RepRiskEvaluations1")
            {
                e.DataSources.Add(new ReportDataSource("RARiskEvaluations", raEvaluationsDT));
            }
            else if (e.ReportPath == "RepRiskEvaluations2")
            {
                e.DataSources.Add(new ReportDataSource("RARiskEvaluations", raEvaluationsDT));
            }
        }
        #endregion

        #region "Windows Form Designer generated code"
        /// <summary>
        /// Disposes the designer container and the components it owns before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Docked to fill the form; InitializeComponent points it at the embedded
        /// RAM.RepRAExtended.rdlc definition.
        /// </summary>
        private Microsoft.Reporting.WinForms.ReportViewer reportViewer1;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RAReportExtended));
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
            this.reportViewer1.LocalReport.ReportEmbeddedResource = "RAM.RepRAExtended.rdlc";
            this.reportViewer1.Location = new System.Drawing.Point(0, 0);
            this.reportViewer1.Name = "reportViewer1";
            this.reportViewer1.Size = new System.Drawing.Size(892, 392);
            this.reportViewer1.TabIndex = 0;
            // 
            // CompanyDataTableAdapter
            // 
            this.CompanyDataTableAdapter.ClearBeforeFill = true;
            // 
            // RAHazardsTableAdapter
            // 
            this.RAHazardsTableAdapter.ClearBeforeFill = true;
            // 
            // RAHazardsFactorsTableAdapter
            // 
            this.RAHazardsFactorsTableAdapter.ClearBeforeFill = true;
            // 
            // RAHazardsMeasuresImplTableAdapter
            // 
            this.RAHazardsMeasuresImplTableAdapter.ClearBeforeFill = true;
            // 
            // RAHazardsMeasuresPendTableAdapter
            // 
            this.RAHazardsMeasuresPendTableAdapter.ClearBeforeFill = true;
            // 
            // RARiskEvaluationsTableAdapter
            // 
            this.RARiskEvaluationsTableAdapter.ClearBeforeFill = true;
            // 
            // rATaskGenRiskTableAdapter
            // 
            this.rATaskGenRiskTableAdapter.ClearBeforeFill = true;
            // 
            // RAReportExtended
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(892, 392);
            this.Controls.Add(this.reportViewer1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "RAReportExtended";
            this.Text = "Print";
            this.Load += new System.EventHandler(this.RAReportExtended_Load);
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

        private BindingSource CompanyDataBindingSource;
        private DataSet1 DataSet1;
        private DataSet1TableAdapters.CompanyDataTableAdapter CompanyDataTableAdapter;
        private DataSet1TableAdapters.RAHazardsTableAdapter RAHazardsTableAdapter;
        private DataSet1TableAdapters.RAHazardsFactorsTableAdapter RAHazardsFactorsTableAdapter;
        private DataSet1TableAdapters.RAHazardsMeasuresImplTableAdapter RAHazardsMeasuresImplTableAdapter;
        private DataSet1TableAdapters.RAHazardsMeasuresPendTableAdapter RAHazardsMeasuresPendTableAdapter;
        private DataSet1TableAdapters.RARiskEvaluationsTableAdapter RARiskEvaluationsTableAdapter;
        private BindingSource rAHazardsBindingSource;
        private BindingSource rAHazardsFactorsBindingSource;
        private BindingSource rAHazardsMeasuresImplBindingSource;
        private BindingSource rAHazardsMeasuresPendBindingSource;
        private BindingSource rATaskGenRiskBindingSource;
        private DataSet1TableAdapters.RATaskGenRiskTableAdapter rATaskGenRiskTableAdapter;
        private BindingSource rARiskEvaluationsBindingSource;
        #endregion
    }
}
