/*
 * Shows a tabular report of risk control measures from a DataTable supplied by the caller, with
 * column titles, alignments and widths also from the caller. On load, the relative widths are
 * scaled to the printable page width in points. The TablixColumns element of the embedded report
 * definition is then rewritten with nine explicit widths. The edited definition is loaded from
 * text, the parameters and data sources are set, and the report is rendered. The width array is
 * changed in place, so the caller's array sees the scaled values afterwards.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Reporting.WinForms;

namespace RAM
{
    public class RepMonitorMeasures : Form
    {
        #region "Class Constructor"
        /// <summary>
        /// The arrays are kept by reference. ColumnWidths needs at least nine entries that parse as
        /// integers, because Load formats indexes 0 to 8.
        /// </summary>
        public RepMonitorMeasures(Int32 groupCount, Int32 columnCount, String[] columnTitles, String[] columnAlign, String[] columnWidths, DataTable dataTable)
        {
            this.GroupCount = groupCount;
            this.ColumnCount = columnCount;
            this.ColumnTitles = columnTitles;
            this.ColumnAlign = columnAlign;
            this.ColumnWidths = columnWidths;
            this.DtTable = dataTable;
            InitializeComponent();
        }
        #endregion

        #region "Class Variables"
        /// <summary>
        /// Passed to the report only as the NumGroups parameter; it takes no part in the width
        /// calculation.
        /// </summary>
        private Int32 GroupCount;
        private Int32 ColumnCount;
        private String[] ColumnTitles;
        private String[] ColumnAlign;
        private String[] ColumnWidths;

        /// <summary>
        /// Bound to the report under the name MonitorRAs.
        /// </summary>
        private DataTable DtTable;
        #endregion

        #region "Event Handling"
        private void RepMonitorMeasures_Load(object sender, EventArgs e)
        {
            // The same caption is reused below as the ReportTitle parameter.
            this.Text = Utils.AppLabel("Risk Control Measures", "129");

            Int32 pageWidth = this.reportViewer1.LocalReport.GetDefaultPageSettings().PaperSize.Width ;
            // Converts the paper width from hundredths of an inch to points and keeps 95% of it as
            // usable width. For example, 827 becomes 565 after truncation.
            pageWidth = (Int32)(Convert.ToDouble(pageWidth)*72/100*0.95);

            // Starting at 1 keeps the divisor non-zero even if every width is 0. For example,
            // widths 10, 20 and 30 give 61.
            Int32 totalWidth = 1;
            for (Int32 i = 0; i < ColumnWidths.Length; i++)
            {
                totalWidth += Convert.ToInt32(ColumnWidths[i]);
            }
            // Tracks the running right edge, starting at 1, so no column extends past pageWidth.
            Int32 columnRight = 1;
            for (Int32 i = 0; i < ColumnWidths.Length; i++)
            {
                // Multiplies before dividing so integer division loses less. With pageWidth 565
                // and total 61, the widths 10, 20 and 30 become 92, 185 and 277; the edge reaches
                // 555, so nothing is clipped.
                Int32 thisColumnWidth = Convert.ToInt32(ColumnWidths[i]) * pageWidth / totalWidth;

                if (columnRight + thisColumnWidth > pageWidth)
                {
                    // Clips the last overflowing column to the space that is left.
                    thisColumnWidth = pageWidth - columnRight;
                }
                columnRight += thisColumnWidth;
                // Stored back as text because the value feeds both String.Format and the
                // string-array ColumnWidths parameter.
                ColumnWidths[i] = thisColumnWidth.ToString();
            }

            var assembly = Assembly.GetExecutingAssembly();
            var resourceName = "RAM.RepMonitorMeasures.rdlc";
            var rdlc = "";
            // Reads the report definition as raw XML text from the assembly's embedded resources.
            using (Stream stream = assembly.GetManifestResourceStream(resourceName))
            using (StreamReader reader = new StreamReader(stream))
            {
                rdlc = reader.ReadToEnd();
            }

            // Uses the first TablixColumns element only; the end index includes the closing tag so
            // it is replaced whole.
            Int32 startTablixColumns = rdlc.IndexOf("<TablixColumns>");
            Int32 endTablixColumns = rdlc.IndexOf("</TablixColumns>") + "</TablixColumns>".Length;
            // Exactly nine columns are written with point units, so the definition's tablix rows
            // must hold nine cells.
            var columns = String.Format("<TablixColumns><TablixColumn><Width>{0}pt</Width></TablixColumn><TablixColumn><Width>{1}pt</Width></TablixColumn><TablixColumn><Width>{2}pt</Width></TablixColumn><TablixColumn><Width>{3}pt</Width></TablixColumn><TablixColumn><Width>{4}pt</Width></TablixColumn><TablixColumn><Width>{5}pt</Width></TablixColumn><TablixColumn><Width>{6}pt</Width></TablixColumn><TablixColumn><Width>{7}pt</Width></TablixColumn><TablixColumn><Width>{8}pt</Width></TablixColumn></TablixColumns>",ColumnWidths[0].ToString(), ColumnWidths[1].ToString(), ColumnWidths[2].ToString(), ColumnWidths[3].ToString(), ColumnWidths[4].ToString(), ColumnWidths[5].ToString(), ColumnWidths[6].ToString(), ColumnWidths[7].ToString(), ColumnWidths[8].ToString());
            rdlc = rdlc.Substring(0, startTablixColumns) + columns + rdlc.Substring(endTablixColumns);

                var stringReader = new StringReader(rdlc);
            // Reset drops the designer's LocalReport setup, so the edited text definition below
            // replaces the embedded one.
            this.reportViewer1.Reset();
            this.reportViewer1.LocalReport.DisplayName = Utils.AppLabel("Risk Control Measures", "129");
            // The definition must be loaded before SetParameters, since parameters are checked
            // against it.
            this.reportViewer1.LocalReport.LoadReportDefinition(stringReader);
            stringReader.Close();

            this.reportViewer1.LocalReport.SetParameters(new ReportParameter("NumGroups", GroupCount.ToString()));
            this.reportViewer1.LocalReport.SetParameters(new ReportParameter("NumColumns", ColumnCount.ToString()));
            this.reportViewer1.LocalReport.SetParameters(new ReportParameter("ColumnTitles", ColumnTitles));
            this.reportViewer1.LocalReport.SetParameters(new ReportParameter("ColumnAlign", ColumnAlign));
            this.reportViewer1.LocalReport.SetParameters(new ReportParameter("ReportTitle", this.Text));
            this.reportViewer1.LocalReport.SetParameters(new ReportParameter("ColumnWidths", ColumnWidths));
            this.reportViewer1.LocalReport.SetParameters(new ReportParameter("PageLabel", Utils.AppLabel("Page", "127")));
            this.reportViewer1.LocalReport.SetParameters(new ReportParameter("PageFromLabel", Utils.AppLabel("from", "128")));
            // The footer text comes through the same label lookup as the other captions.
            this.reportViewer1.LocalReport.SetParameters(new ReportParameter("CompanyFooter", Utils.AppLabel("Example Advisory Partners", "Rep43")));

            this.reportViewer1.LocalReport.DataSources.Add(new ReportDataSource("CompanyData", companyDataBindingSource1));

            // The caller's table is bound directly, without passing through a binding source.
            this.reportViewer1.LocalReport.DataSources.Add(new ReportDataSource("MonitorRAs", DtTable));

            this.reportViewer1.LocalReport.Refresh();
                    this.reportViewer1.SetDisplayMode(DisplayMode.PrintLayout);
            this.reportViewer1.RefreshReport();

            this.WindowState = FormWindowState.Maximized;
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
        private Microsoft.Reporting.WinForms.ReportViewer reportViewer1;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Microsoft.Reporting.WinForms.ReportDataSource reportDataSource1 = new Microsoft.Reporting.WinForms.ReportDataSource();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RepMonitorMeasures));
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
            this.reportViewer1.LocalReport.ReportEmbeddedResource = "RAM.RepMonitorMeasures.rdlc";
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
            // RepMonitorMeasures
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(892, 392);
            this.Controls.Add(this.reportViewer1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "RepMonitorMeasures";
            this.Text = "Print";
            this.Load += new System.EventHandler(this.RepMonitorMeasures_Load);
            ((System.ComponentModel.ISupportInitialize)(this.companyDataBindingSource1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rAMDataSet2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MonitorRAsBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        private BindingSource companyDataBindingSource1;
        private RAMDataSet2 rAMDataSet2;
        private BindingSource MonitorRAsBindingSource;
        private RAMDataSet2TableAdapters.MonitorRAsTableAdapter MonitorRAsTableAdapter;
        private RAMDataSet2TableAdapters.CompanyDataTableAdapter companyDataTableAdapter1;
        #endregion
    }
}
