/*
 * Checks the report forms on data built for them. FileWithAnRA fills a fresh file with one
 * complete assessment and returns its id, and RAReportFixed and RAReportMeasuresOnly are built on
 * that id. Each form is shown so its Load runs, and Lines then reads the page from its private
 * viewer as text. The last test gives RepMonitorRAs a DataTable and a width array directly, and
 * checks the widths the form writes back into that array.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Microsoft.Reporting.WinForms;
using Xunit;
using static RAM.RAMTypes;

namespace RAM.Tests
{
    using static MainWindow;

    public class ReportTests
    {
        /// <summary>
        /// reportViewer1 is a private field, so it is reached by reflection.
        /// </summary>
        private static ReportViewer Viewer(Form form) => Field<ReportViewer>(form, "reportViewer1");

        /// <summary>The lines of the report page the form's viewer shows, once its Load has run.</summary>
        private static string[] Lines(Form form)
        {
            // Splitting on \n and trimming \r gives one comparable string per report line.
            return Viewer(form).Controls[0].Text.Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
        }

        /// <summary>
        /// A file with one assessment (Test company > Welding shop > Bay 1 > Section A, task Welding) with
        /// the hazard Noise with its factor, an implemented and a pending measure and an evaluation.
        /// </summary>
        private static int FileWithAnRA()
        {
            TestFile.Create();
            // Starting at the highest node id plus one keeps the new nodes clear of those CreateDB
            // made; system - 1 is that highest node, which shows as Test company above Welding
            // shop in the report.
            int lm, id, system = DBHandler.getMaxNodeId() + 1;
            DBHandler.insertCompanyNode(system, "ENG", "Welding shop", system - 1, StructureLevelType.System, out lm);
            DBHandler.insertCompanyNode(system + 1, "ENG", "Bay 1", system, StructureLevelType.Subsystem, out lm);
            DBHandler.insertCompanyNode(system + 2, "ENG", "Section A", system + 1, StructureLevelType.Section, out lm);
            DBHandler.insertTask(1, "ENG", "Welding", out lm);
            DBHandler.insertShift(1, "ENG", "Day", out lm);
            DBHandler.insertPosition(1, "ENG", "Welder", out lm);
            DBHandler.insertMeasureCategory(1, "ENG", "Technical", out lm);
            DBHandler.insertMeasureResponsible(1, "ENG", "Foreman", out lm);
            DBHandler.insertHazard(1, "ENG", "Noise", out lm);
            DBHandler.insertHazardFactor(1, 1, "ENG", "Grinder", out lm);
            // Ear plugs has category 1 (Technical) and the text Noise rule 7, which the report
            // prints beside it; Enclosure has an empty text.
            DBHandler.insertHazardMeasure(1, 1, "ENG", "Ear plugs", 1, "Noise rule 7", out lm);
            DBHandler.insertHazardMeasure(1, 2, "ENG", "Enclosure", 1, "", out lm);
            DBHandler.insertRiskRating("ENG", 2, 1, 25, "Medium", 0, "", out id, out lm);
            DBHandler.insertRiskResult(2, 3, -1, 2);
            // The next revision is Globals.MinDate.
            DBHandler.insertRA(new RAType(-1, system + 2, 0, DateTime.Today, Globals.MinDate, "Ann", "Bob", 1, "Cid", 1, 3, "ENG"));
            // The file holds only this assessment, so Single both finds the id and checks that
            // nothing else was created.
            int ra = DBHandler.readRAs("ENG", "").Single().Id;
            lm = 0;
            DBHandler.insertRAHazard(ra, 1, ref lm, true);
            DBHandler.insertRAHazardFactor(ra, 1, 1, ref lm);
            // Measure 1 is marked implemented and measure 2 pending.
            foreach (var (measure, done) in new[] { (1, true), (2, false) })
            {
                var m = new RAHazardMeasureType(-1, ra, 1, measure, "", done, DateTime.Today, 1, "", 1, "", "", "", "", 0, "ENG", null, "");
                DBHandler.insertRAHazardMeasure(ref m);
            }
            var evaluation = new RARiskEvaluationType(-1, ra, 1, 1, "Welder", 2, 3, -1, 1, 1, -1, 0);
            DBHandler.insertRARiskEvaluation(ref evaluation);
            return ra;
        }

        [Fact]
        public void AssessmentReportShowsTheHazardsMeasuresAndEvaluationsAndPrintsThemToPdf()
        {
            using (var form = new RAReportFixed(FileWithAnRA(), false, false))
            {
                form.Show();
                var lines = Lines(form);
                // Only the start is matched because the row continues past the shift and the 3.
                Assert.Contains(lines, l => l.StartsWith("Test company | Test company | Welding shop | Bay 1 | Section A | Welding | Day | 3"));
                Assert.Contains("Noise", lines);
                Assert.Contains("Noise | Grinder", lines);
                Assert.Contains("Ear plugs | Technical | Noise rule 7", lines);
                Assert.Contains("Enclosure | Technical | Foreman | " + DateTime.Today.ToShortDateString(), lines);
                // Both pairs come from the one evaluation in FileWithAnRA, whose arguments carry
                // 2, 3 and 1, 1.
                Assert.Contains("Welder | 2 | 3", lines);
                Assert.Contains("Welder | 1 | 1", lines);
                Assert.DoesNotContain(lines, l => l.Contains("Error"));

                // As MainForm's CreateRAPDF renders the revision's PDF.
                string mime, encoding, extension;
                string[] streams;
                Warning[] warnings;
                // ISO-8859-1 maps each byte to one character, so the binary PDF turns into a
                // string without loss and its text can be searched.
                string pdf = Encoding.GetEncoding("ISO-8859-1").GetString(Viewer(form).LocalReport.Render("PDF", null, out mime, out encoding, out extension, out streams, out warnings));
                Assert.StartsWith("%PDF-1.4", pdf);
                // PDF text strings are written inside parentheses, so each row is looked for as
                // the start of such a string.
                foreach (string row in new[] { "Noise | Grinder", "Ear plugs | Technical", "Enclosure | Technical | Foreman", "Welder | 2 | 3" })
                    Assert.Contains("(" + row, pdf);
            }
        }

        [Fact]
        public void MeasuresOnlyReportShowsTheHazardsFactorsAndMeasures()
        {
            using (var form = new RAReportMeasuresOnly(FileWithAnRA(), false, false))
            {
                form.Show();
                var lines = Lines(form);
                Assert.Contains("Noise", lines);
                Assert.Contains("Noise | Grinder", lines);
                Assert.Contains("Ear plugs", lines);
                Assert.Contains("Enclosure | Technical | Foreman | " + DateTime.Today.ToShortDateString(), lines);
                Assert.DoesNotContain(lines, l => l.Contains("Error"));
            }
        }

        [Fact]
        public void MonitorRAsReportShowsTheTableRowsWithTheWidthsScaledToThePage()
        {
            var table = new DataTable();
            table.Columns.Add("System");
            table.Columns.Add("Task");
            table.Rows.Add("Plant", "Welding");
            table.Rows.Add("Office", "Filing");
            // Eleven widths adding up to 1150: 650 followed by ten 50s.
            string[] widths = Enumerable.Repeat("50", 10).Prepend("650").ToArray();
            string[] titles = Enumerable.Repeat("T", 11).ToArray();

            // The form rewrites widths in place. 650 * 799 / 1151 is 451.2 and 50 * 799 / 1151 is
            // 34.7, and these become 451 and 34, so the scaling truncates rather than rounds.
            using (var form = new RepMonitorRAs(1, 2, titles, titles, widths, table))
            {
                form.Show();
                var lines = Lines(form);

                Assert.Contains("Plant | Welding", lines);
                Assert.Contains("Office | Filing", lines);
                // A4 landscape is 1169 hundredths of an inch wide, 841 points; 95% of it, 799, is
                // shared in proportion to the widths (+1): 650 * 799 / 1151 and 50 * 799 / 1151.
                Assert.Equal(Enumerable.Repeat("34", 10).Prepend("451"), widths);
                // The report lists the same scaled widths it wrote back into the array.
                Assert.Contains("ColumnWidths: " + string.Join(", ", widths), lines);
            }
        }
    }
}
