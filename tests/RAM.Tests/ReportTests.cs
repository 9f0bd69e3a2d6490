using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Reporting.WinForms;
using Xunit;

namespace RAM.Tests
{
    public class ReportTests
    {
        /// <summary>The report page the form's viewer shows, once its Load has run.</summary>
        private static string Shown(Form form)
        {
            var viewer = (ReportViewer)form.GetType().GetField("reportViewer1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            return viewer.Controls[0].Text;
        }

        [Fact]
        public void MonitorRAsReportShowsTheTableRowsWithTheWidthsScaledToThePage()
        {
            var table = new DataTable();
            table.Columns.Add("System");
            table.Columns.Add("Task");
            table.Rows.Add("Plant", "Welding");
            table.Rows.Add("Office", "Filing");
            string[] widths = Enumerable.Repeat("50", 10).Prepend("650").ToArray();
            string[] titles = Enumerable.Repeat("T", 11).ToArray();

            using (var form = new RepMonitorRAs(1, 2, titles, titles, widths, table))
            {
                form.Show();
                string shown = Shown(form);

                Assert.Contains("Plant | Welding", shown);
                Assert.Contains("Office | Filing", shown);
                // A4 landscape is 1169 hundredths of an inch wide; 95% of it, 1110, is shared in
                // proportion to the widths (+1): 650 * 1110 / 1151 and 50 * 1110 / 1151.
                Assert.Equal(Enumerable.Repeat("48", 10).Prepend("626"), widths);
                Assert.Contains("ColumnWidths: " + string.Join(", ", widths), shown);
            }
        }
    }
}
