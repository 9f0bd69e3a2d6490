/*
 * Shows a printable report of a caller-supplied table, driven by the embedded RDLC definition. The
 * constructor only stores the grouping, column and data arguments; all work happens in the Load
 * handler. That handler scales the relative column widths to the page in points, splices them into
 * the definition's TablixColumns block, loads the edited definition into a freshly reset viewer,
 * then sets the report parameters and binds the company data and the caller's table. The caller's
 * width array is rewritten in place, because the field holds the same array reference.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Windows.Forms;
using Microsoft.Reporting.WinForms;

namespace RAM
{
    public partial class RepMonitorRAs : Form
    {
        private int GroupCount, ColumnCount;
        private string[] ColumnTitles;
        private string[] ColumnAlign;
        /// <summary>
        /// Relative column weights as numeric strings; the Load handler replaces each entry with
        /// its width in points.
        /// </summary>
        private string[] ColumnWidths;
        /// <summary>
        /// Rows for the report's "MonitorRAs" data source.
        /// </summary>
        private DataTable DtTable;

        public RepMonitorRAs(int groupCount, int columnCount, string[] columnTitles,
            string[] columnAlign, string[] columnWidths, DataTable dataTable)
        {
            GroupCount = groupCount;
            ColumnCount = columnCount;
            ColumnTitles = columnTitles;
            ColumnAlign = columnAlign;
            ColumnWidths = columnWidths;
            DtTable = dataTable;
            // The fields are set before InitializeComponent, and the Load handler reads them
            // later.
            InitializeComponent();
        }
        private void RepMonitorRAs_Load(object sender, EventArgs e)
        {
            this.Text = Utils.AppLabel("RA List", "126");
            // Set reduce factor based on paper width, converted from hundredths of an inch to points
            int w = reportViewer1.LocalReport.GetDefaultPageSettings().PaperSize.Width;
            // The 0.95 keeps 5% of the page free. Example: a width of 850 gives 850*0.95*72/100 =
            // 581.4, truncated to 581.
            w = (int)(Convert.ToDouble(w) * 0.95 * 72 / 100);
            // Now recalculate and store the column widths
            int ChkWidth = 1;
            // ChkWidth starts at 1, so the divisor below is never zero when every weight is 0.
            for (int i = 0; i < ColumnWidths.Length; i++)
            {
                ChkWidth += Convert.ToInt32(ColumnWidths[i]);
            }
            int widthSum = 1;
            for (int i = 0; i < ColumnWidths.Length; i++)
            {
                // Integer division rounds each width down. Example: widths 100 and 100 give
                // ChkWidth 201; a paper width of 800 gives w 547, so each column becomes
                // 100*547/201 = 272, and the total is 545.
                int localWidth = Convert.ToInt32(ColumnWidths[i]) * w / ChkWidth;
                // Clamps the last widths so the running total, which starts at 1, never passes w.
                if (widthSum + localWidth > w)
                {
                    localWidth = w - widthSum;
                }
                widthSum += localWidth;
                // The scaled value is used both in the definition's XML and in the ColumnWidths
                // parameter.
                ColumnWidths[i] = localWidth.ToString();
            }
            // Read the design file
            System.Reflection.Assembly curAsm = System.Reflection.Assembly.GetExecutingAssembly();
            string resourceName = "RAM.RepMonitorRAs.rdlc";
            string rDLC = "";
            // The name must match the embedded resource; if it is missing, the stream is null and
            // the StreamReader constructor throws.
            using (System.IO.Stream stream = curAsm.GetManifestResourceStream(resourceName))
            {
                using (System.IO.StreamReader reader = new System.IO.StreamReader(stream))
                {
                    rDLC = reader.ReadToEnd();
                }
            }
            // Prepare the column lengths
            var TablixColumnStart = rDLC.IndexOf("<TablixColumns>");
            // Adding the tag length moves the end index past the closing tag. If either tag is
            // absent, IndexOf returns -1 and the splice is wrong or throws.
            var TablixColumnEnd = rDLC.IndexOf("</TablixColumns>") + "</TablixColumns>".Length;
            // Indexes 0 to 10 are read, so ColumnWidths needs at least 11 entries or this throws
            // IndexOutOfRangeException.
            string vTablixColumnDefinition = "<TablixColumns>" +
                                                "<TablixColumn><Width>" + ColumnWidths[0] + "pt" + "</Width></TablixColumn>" +
                                                "<TablixColumn><Width>" + ColumnWidths[1] + "pt" + "</Width></TablixColumn>" +
                                                "<TablixColumn><Width>" + ColumnWidths[2] + "pt" + "</Width></TablixColumn>" +
                                                "<TablixColumn><Width>" + ColumnWidths[3] + "pt" + "</Width></TablixColumn>" +
                                                "<TablixColumn><Width>" + ColumnWidths[4] + "pt" + "</Width></TablixColumn>" +
                                                "<TablixColumn><Width>" + ColumnWidths[5] + "pt" + "</Width></TablixColumn>" +
                                                "<TablixColumn><Width>" + ColumnWidths[6] + "pt" + "</Width></TablixColumn>" +
                                                "<TablixColumn><Width>" + ColumnWidths[7] + "pt" + "</Width></TablixColumn>" +
                                                "<TablixColumn><Width>" + ColumnWidths[8] + "pt" + "</Width></TablixColumn>" +
                                                "<TablixColumn><Width>" + ColumnWidths[9] + "pt" + "</Width></TablixColumn>" +
                                                "<TablixColumn><Width>" + ColumnWidths[10] + "pt" + "</Width></TablixColumn></TablixColumns>";
            // Replaces the whole TablixColumns block of the definition with the scaled widths.
            rDLC = rDLC.Substring(0, TablixColumnStart) + vTablixColumnDefinition + rDLC.Substring(TablixColumnEnd);
            System.IO.TextReader tr = new System.IO.StringReader(rDLC);
            // Load the report
            reportViewer1.Reset();
            reportViewer1.LocalReport.DisplayName = Utils.AppLabel("RA List", "126");
            // The definition is loaded before SetParameters, because the parameters are declared
            // in it.
            reportViewer1.LocalReport.LoadReportDefinition(tr);
            tr.Close();
            // Setting of parameters
            reportViewer1.LocalReport.SetParameters(new ReportParameter("NumGroups", this.GroupCount.ToString()));
            reportViewer1.LocalReport.SetParameters(new ReportParameter("NumColumns", this.ColumnCount.ToString()));
            // String arrays become multi-value parameters, one value per column.
            reportViewer1.LocalReport.SetParameters(new ReportParameter("ColumnTitles", this.ColumnTitles));
            reportViewer1.LocalReport.SetParameters(new ReportParameter("ColumnAlign", this.ColumnAlign));
            reportViewer1.LocalReport.SetParameters(new ReportParameter("ColumnWidths", this.ColumnWidths));
            reportViewer1.LocalReport.SetParameters(new ReportParameter("ReportTitle", this.Text));
            reportViewer1.LocalReport.SetParameters(new ReportParameter("PageLabel", Utils.AppLabel("Page", "127")));
            reportViewer1.LocalReport.SetParameters(new ReportParameter("PageFromLabel", Utils.AppLabel("from", "128")));
            reportViewer1.LocalReport.SetParameters(new ReportParameter("CompanyFooter", Utils.AppLabel("Sample Company - Safety Advisors", "Rep43")));
            // Setting of data
            reportViewer1.LocalReport.DataSources.Add(new ReportDataSource("CompanyData", this.companyDataBindingSource1));
            // The source name must match the dataset name in the definition.
            reportViewer1.LocalReport.DataSources.Add(new ReportDataSource("MonitorRAs", this.DtTable));
            reportViewer1.LocalReport.Refresh();
            reportViewer1.SetDisplayMode(Microsoft.Reporting.WinForms.DisplayMode.PrintLayout);
            // RefreshReport renders the report; the display mode was set just before it.
            reportViewer1.RefreshReport();
            this.WindowState = FormWindowState.Maximized;
        }
    }
}
