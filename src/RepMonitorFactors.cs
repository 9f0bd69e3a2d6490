/*
 * Previews a hazardous-factors table in print layout, with column count, titles, alignment and
 * widths supplied by the caller. The constructor stores those values. When the form loads, the
 * widths are scaled to the default paper, the six column widths inside the embedded RDLC template
 * are rewritten, and the edited definition is loaded into the ReportViewer with parameters and two
 * data sources. The caller's DataTable supplies the MonitorRAs rows and a binding source over
 * rAMDataSet2 supplies CompanyData.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Reporting.WinForms;


namespace RAM
{
    public class RepMonitorFactors : Form
    {
        int GroupCount;
        int ColumnCount;
        string[] ColumnTitles;
        string[] ColumnAlign;
        /// <summary>
        /// Numeric strings giving relative widths; Load replaces each with its width in points,
        /// which also alters the caller's array because the reference is shared.
        /// </summary>
        string[] ColumnWidths;
        DataTable DtTable;

        private IContainer components;
        private ReportViewer reportViewer1;
        private RAMDataSet2 rAMDataSet2;
        private BindingSource MonitorRAsBindingSource;
        private RAM.RAMDataSet2TableAdapters.MonitorRAsTableAdapter MonitorRAsTableAdapter;
        private RAM.RAMDataSet2TableAdapters.CompanyDataTableAdapter companyDataTableAdapter1;
        private BindingSource companyDataBindingSource1;
        private BindingSource CompanyDataBindingSource;
        private RAM.RAMDataSet2TableAdapters.CompanyDataTableAdapter CompanyDataTableAdapter;

        public RepMonitorFactors( int groupCount, int columnCount, string[] columnTitles, string[] columnAlign, string[] columnWidths, DataTable dataTable)
        {
            GroupCount = groupCount;
            ColumnCount = columnCount;
            ColumnTitles = columnTitles;
            ColumnAlign = columnAlign;
            ColumnWidths = columnWidths;
            DtTable = dataTable;

            InitializeComponent();
        }

        private void RepMonitorFactors_Load(object sender, EventArgs e)
        {
            // Assigned first because the ReportTitle parameter later reads this.Text.
            Text = Utils.AppLabel("Hazardous Factors", "129a");

            // Paper width is in hundredths of an inch; the template widths are in points
            int PrintWidth = reportViewer1.LocalReport.GetDefaultPageSettings().PaperSize.Width * 72 / 100;
            // Use 95% of the paper width
            PrintWidth = (int)(Convert.ToDouble(PrintWidth) * 0.95);

            // Guarantee that column width will fit page with

            // Total DX
            int TotalDX = 1; // One for margin
            // TotalDX is the width sum plus one, so for non-negative widths each scaled column
            // stays under its share and their sum stays below PrintWidth; non-numeric entries
            // throw FormatException.
            for (int i = 0; i < ColumnWidths.Length; i++)
                TotalDX += Convert.ToInt32(ColumnWidths[i]);

            // Calculate column width proportional to actual reportiing size
            int ColumnPosition = 1;  // Margin

            for (int i = 0; i < ColumnWidths.Length; i++)
            {
                // Multiply before dividing to keep integer precision. Example: widths 100, 200,
                // 300 on paper width 850 (612pt) give PrintWidth 581, TotalDX 601, columns 96, 193, 290.
                int ColumnDX = Convert.ToInt32(ColumnWidths[i]) * PrintWidth / TotalDX;
                // Shrinks a column that would cross PrintWidth so it ends exactly at the printable
                // edge.
                if (ColumnPosition + ColumnDX > PrintWidth)
                    ColumnDX = PrintWidth - ColumnPosition;
                ColumnPosition += ColumnDX;

                // Kept as text so the same array serves the template rewrite and the ColumnWidths
                // parameter.
                ColumnWidths[i] = ColumnDX.ToString();
            }

            // Get Report from resources
            var assembly = Assembly.GetExecutingAssembly();
            var resourceName = "RAM.RepMonitorFactors.rdlc";
            string Template = "";
            // A missing resource name yields a null stream, and the StreamReader constructor then
            // throws ArgumentNullException.
            using (Stream stream = assembly.GetManifestResourceStream(resourceName))
            using (StreamReader reader = new StreamReader(stream))
            {
                Template = reader.ReadToEnd();
            }
            // Alter width of columns
            int start = Template.IndexOf("<TablixColumns>");
            // Only the first TablixColumns block is swapped; if the opening tag is absent, start
            // is -1 and the Substring call below throws.
            int end   = Template.IndexOf("</TablixColumns>") + "</TablixColumns>".Length;

            // Six widths are written, so ColumnWidths needs at least six entries; any extra
            // entries are scaled but left out of the template.
            string ColumnsSize = string.Format("<TablixColumns>" +
                                            "<TablixColumn><Width>{0}pt</Width></TablixColumn>" +
                                            "<TablixColumn><Width>{1}pt</Width></TablixColumn>" +
                                            "<TablixColumn><Width>{2}pt</Width></TablixColumn>" +
                                            "<TablixColumn><Width>{3}pt</Width></TablixColumn>" +
                                            "<TablixColumn><Width>{4}pt</Width></TablixColumn>" +
                                            "<TablixColumn><Width>{5}pt</Width></TablixColumn>" +
                                            "</TablixColumns>", ColumnWidths[0], ColumnWidths[1], ColumnWidths[2], ColumnWidths[3], ColumnWidths[4], ColumnWidths[5]);

            Template = Template.Substring(0, start) + ColumnsSize + Template.Substring(end);

            // Convert to StringReader
            var reader1 = new StringReader(Template);

            // Re-new report
            reportViewer1.Reset();


            // Reset above replaced LocalReport, discarding the designer's embedded resource and
            // data sources, so everything is set again from here on.
            reportViewer1.LocalReport.DisplayName = Utils.AppLabel("Hazardous Factors", "129a");

            // Load report definition
            reportViewer1.LocalReport.LoadReportDefinition(reader1);
            reader1.Close();

            // Set report variables
            reportViewer1.LocalReport.SetParameters(new Microsoft.Reporting.WinForms.ReportParameter("NumGroups", GroupCount.ToString()));
            // Each name must exist as a parameter in the template; the string arrays become
            // multi-valued parameters.
            reportViewer1.LocalReport.SetParameters(new Microsoft.Reporting.WinForms.ReportParameter("NumColumns", ColumnCount.ToString()));
            reportViewer1.LocalReport.SetParameters(new Microsoft.Reporting.WinForms.ReportParameter("ColumnTitles", ColumnTitles));
            reportViewer1.LocalReport.SetParameters(new Microsoft.Reporting.WinForms.ReportParameter("ColumnAlign", ColumnAlign));

            reportViewer1.LocalReport.SetParameters(new Microsoft.Reporting.WinForms.ReportParameter("ReportTitle", this.Text));
            reportViewer1.LocalReport.SetParameters(new Microsoft.Reporting.WinForms.ReportParameter("ColumnWidths", ColumnWidths));

            reportViewer1.LocalReport.SetParameters(new Microsoft.Reporting.WinForms.ReportParameter("PageLabel", Utils.AppLabel("Page","127")));
            reportViewer1.LocalReport.SetParameters(new Microsoft.Reporting.WinForms.ReportParameter("PageFromLabel", Utils.AppLabel("from","128")));
            reportViewer1.LocalReport.SetParameters(new Microsoft.Reporting.WinForms.ReportParameter("CompanyFooter", Utils.AppLabel("Northwind Safety Consultants","Rep43")));

            // Dataset names must match the template; MonitorRAs takes the caller's table rather
            // than the designer binding.
            reportViewer1.LocalReport.DataSources.Add(new ReportDataSource("CompanyData", companyDataBindingSource1));
            reportViewer1.LocalReport.DataSources.Add(new ReportDataSource("MonitorRAs", DtTable));

            // Refresh report
            reportViewer1.LocalReport.Refresh();

            // Define reporting mode
            reportViewer1.SetDisplayMode(DisplayMode.PrintLayout);

            // Refresh viewer
            reportViewer1.RefreshReport();

            WindowState = FormWindowState.Maximized;

        }

        /// <summary>
        /// Disposing the container releases the binding sources created with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout; its data source and resource settings are superseded by Load after
        /// Reset.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ReportDataSource monitorRAsDataSource = new ReportDataSource();
            ReportDataSource companyDataSource = new ReportDataSource();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RepMonitorFactors));
            companyDataBindingSource1 = new BindingSource(components);
            rAMDataSet2 = new RAMDataSet2();
            MonitorRAsBindingSource = new BindingSource(components);
            reportViewer1 = new ReportViewer();
            MonitorRAsTableAdapter = new RAM.RAMDataSet2TableAdapters.MonitorRAsTableAdapter();
            companyDataTableAdapter1 = new RAM.RAMDataSet2TableAdapters.CompanyDataTableAdapter();
            CompanyDataBindingSource = new BindingSource(components);
            CompanyDataTableAdapter = new RAM.RAMDataSet2TableAdapters.CompanyDataTableAdapter();
            ((ISupportInitialize)companyDataBindingSource1).BeginInit();
            ((ISupportInitialize)rAMDataSet2).BeginInit();
            ((ISupportInitialize)MonitorRAsBindingSource).BeginInit();
            ((ISupportInitialize)CompanyDataBindingSource).BeginInit();
            SuspendLayout();
            // 
            // companyDataBindingSource1
            // 
            companyDataBindingSource1.DataMember = "CompanyData";
            companyDataBindingSource1.DataSource = rAMDataSet2;
            // 
            // rAMDataSet2
            // 
            rAMDataSet2.DataSetName = "RAMDataSet2";
            rAMDataSet2.SchemaSerializationMode = SchemaSerializationMode.IncludeSchema;
            // 
            // MonitorRAsBindingSource
            // 
            MonitorRAsBindingSource.DataMember = "MonitorRAs";
            MonitorRAsBindingSource.DataSource = rAMDataSet2;
            // 
            // reportViewer1
            // 
            reportViewer1.Dock = DockStyle.Fill;
            monitorRAsDataSource.Name = "MonitorRAs";
            monitorRAsDataSource.Value = MonitorRAsBindingSource;
            companyDataSource.Name = "CompanyData";
            companyDataSource.Value = CompanyDataBindingSource;
            reportViewer1.LocalReport.DataSources.Add(monitorRAsDataSource);
            reportViewer1.LocalReport.DataSources.Add(companyDataSource);
            reportViewer1.LocalReport.ReportEmbeddedResource = "RAM.RepMonitorFactors.rdlc";
            reportViewer1.Location = new Point(0, 0);
            reportViewer1.Name = "reportViewer1";
            reportViewer1.Size = new Size(892, 392);
            reportViewer1.TabIndex = 0;
            // 
            // MonitorRAsTableAdapter
            // 
            MonitorRAsTableAdapter.ClearBeforeFill = true;
            // 
            // companyDataTableAdapter1
            // 
            companyDataTableAdapter1.ClearBeforeFill = true;
            // 
            // CompanyDataBindingSource
            // 
            CompanyDataBindingSource.DataMember = "CompanyData";
            CompanyDataBindingSource.DataSource = rAMDataSet2;
            // 
            // CompanyDataTableAdapter
            // 
            CompanyDataTableAdapter.ClearBeforeFill = true;
            // 
            // RepMonitorFactors
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(892, 392);
            Controls.Add(reportViewer1);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "RepMonitorFactors";
            Text = "Print";
            Load += new EventHandler(RepMonitorFactors_Load);
            ((ISupportInitialize)companyDataBindingSource1).EndInit();
            ((ISupportInitialize)rAMDataSet2).EndInit();
            ((ISupportInitialize)MonitorRAsBindingSource).EndInit();
            ((ISupportInitialize)CompanyDataBindingSource).EndInit();
            ResumeLayout(false);
        }
    }
}
