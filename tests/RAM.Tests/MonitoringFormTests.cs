/*
 * Checks that MonitoringForm lists the assessments, measures, factors and evaluations of a file,
 * narrows them by its overdue and section filters, and prints each list through its own report
 * form. OpenOnAFile builds a small file through DBHandler and shows the form. The tests then read
 * the form's private grids and controls by reflection through MainWindow.Field. Rows flattens each
 * grid into pipe-joined strings, so each assertion compares whole rows.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Reporting.WinForms;
using Xunit;
using static RAM.RAMTypes;

namespace RAM.Tests
{
    using static MainWindow;

    public class MonitoringFormTests
    {
        const string L = "ENG";
        /// <summary>
        /// Both dates go through the current culture's short date format, as the grid cells do. Due
        /// lies in the past, and Later stays a year in the future on any day the tests run.
        /// </summary>
        static readonly string Due = new DateTime(2020, 1, 1).ToShortDateString(), Later = DateTime.Today.AddYears(1).ToShortDateString();

        /// <summary>
        /// Plant > Line > Workshop and Store; in Workshop the Welding assessment, past its next revision,
        /// with the measure Ear plugs past its due date; in Store the Stocking assessment with Enclosure,
        /// due next year. Each has the hazard Noise with the factor Grinder and an evaluation for Welder
        /// of Medium risk.
        /// </summary>
        static MonitoringForm OpenOnAFile()
        {
            // Each test starts on a fresh, connected file, so ids such as 2 to 5, or task 1 and 2,
            // are free to use.
            TestFile.Create();
            // lm takes each insert's out value, and no test checks it.
            int lm;
            // The four nodes chain under node 1; Workshop and Store both have Line (3) as parent,
            // which is why the section combo later lists both.
            DBHandler.insertCompanyNode(2, L, "Plant", 1, StructureLevelType.System, out lm);
            DBHandler.insertCompanyNode(3, L, "Line", 2, StructureLevelType.Subsystem, out lm);
            DBHandler.insertCompanyNode(4, L, "Workshop", 3, StructureLevelType.Section, out lm);
            DBHandler.insertCompanyNode(5, L, "Store", 3, StructureLevelType.Section, out lm);
            DBHandler.insertTask(1, L, "Welding", out lm);
            DBHandler.insertTask(2, L, "Stocking", out lm);
            DBHandler.insertShift(1, L, "Day", out lm);
            DBHandler.insertPosition(1, L, "Welder", out lm);
            DBHandler.insertMeasureResponsible(1, L, "Foreman", out lm);
            DBHandler.insertHazard(1, L, "Noise", out lm);
            DBHandler.insertHazardFactor(1, 1, L, "Grinder", out lm);
            // Ear plugs and Enclosure are measures 1 and 2 of hazard 1; the loop below gives
            // Workshop measure 1 and Store measure 2.
            DBHandler.insertHazardMeasure(1, 1, L, "Ear plugs", -1, "", out lm);
            DBHandler.insertHazardMeasure(1, 2, L, "Enclosure", -1, "", out lm);
            // Together with the result for the pair 2, 3, this rating is what makes the
            // evaluations below, which use 2 and 3, show Medium in the grids.
            DBHandler.insertRiskRating(L, 2, 1, 25, "Medium", 0, "", out int id, out lm);
            DBHandler.insertRiskResult(2, 3, -1, 2);
            // The one due date is used both as the assessment's next revision and as its measure's
            // due date. So only the Workshop rows (due 2020-01-01) count as overdue, and the Store
            // rows (due a year from today) do not.
            foreach (var (section, task, measure, due) in new[] { (4, 1, 1, new DateTime(2020, 1, 1)), (5, 2, 2, DateTime.Today.AddYears(1)) })
            {
                DBHandler.insertRA(new RAType(-1, section, 0, new DateTime(2019, 1, 1), due, "Ann", "Bob", task, "Cid", 1, 3, L));
                // The inserted RAType carries id -1, so the new id is read back by section and
                // task before the child rows can refer to it.
                int ra = DBHandler.getRA(-1, L, section, task).Id;
                // lm is reset because the next two inserts take it by ref.
                lm = 0;
                DBHandler.insertRAHazard(ra, 1, ref lm, true);
                DBHandler.insertRAHazardFactor(ra, 1, 1, ref lm);
                // The measure is not implemented (false), which shows as False in the measures
                // grid.
                var m = new RAHazardMeasureType(-1, ra, 1, measure, "", false, due, -1, "", 1, "", "", "", "", 0, L, null, "");
                DBHandler.insertRAHazardMeasure(ref m);
                var evaluation = new RARiskEvaluationType(-1, ra, 1, 1, "Welder", 2, 3, -1, 1, 1, -1, 0);
                DBHandler.insertRARiskEvaluation(ref evaluation);
            }
            var form = new MonitoringForm();
            // The form is shown without a modal loop, so the test can read and change its controls
            // directly; the using in each test disposes it.
            form.Show();
            return form;
        }

        /// <summary>The rows a grid shows, each as "value | value | ...".</summary>
        static string[] Rows(MonitoringForm form, string grid)
        {
            // Convert.ToString turns a null cell into an empty string, so an empty cell shows as
            // nothing between two separators.
            return Field<DataGridView>(form, grid).Rows.Cast<DataGridViewRow>()
                .Select(r => string.Join(" | ", r.Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.Value)))).ToArray();
        }

        [Fact]
        public void ListsShowTheFileAndTheOverdueAndSectionFiltersNarrowThem()
        {
            using (var form = OpenOnAFile())
            {
                // Each expected row lists the system, subsystem, section and task, then the
                // remaining assessment columns, ending with the risk and Medium; rows are expected
                // in the order they were inserted.
                Assert.Equal(new[] { "Plant | Line | Workshop | Welding | 0 | " + new DateTime(2019, 1, 1).ToShortDateString() + " | " + Due + " | Ann | Bob | 6 | Medium",
                    "Plant | Line | Store | Stocking | 0 | " + new DateTime(2019, 1, 1).ToShortDateString() + " | " + Later + " | Ann | Bob | 6 | Medium" },
                    Rows(form, "RAsDataGrid"));
                Assert.Equal(new[] { "Plant | Line | Workshop | Welding | Noise | Ear plugs | False | " + Due + " | Foreman",
                    "Plant | Line | Store | Stocking | Noise | Enclosure | False | " + Later + " | Foreman" }, Rows(form, "MeasuresDataGrid"));
                Assert.Equal(new[] { "Plant | Line | Workshop | Welding | Noise | Grinder", "Plant | Line | Store | Stocking | Noise | Grinder" },
                    Rows(form, "FactorsDataGrid"));
                // Only the start and a middle run are matched, so the evaluation columns around
                // them are not pinned down here.
                Assert.Equal(2, Rows(form, "EvaluationsDataGrid").Count(r => r.StartsWith("Plant | Line | ") && r.Contains(" | Noise | Welder | 2 | 3 | 0 | Medium | ")));

                // The assertions read the grids right after Checked is set, so the filter must
                // apply without any further event.
                Field<CheckBox>(form, "OverdueCheckBox").Checked = true;
                // Field 3 of a split row is the task column.
                Assert.Equal("Welding", Assert.Single(Rows(form, "RAsDataGrid")).Split('|')[3].Trim());
                Assert.Contains("| Ear plugs |", Assert.Single(Rows(form, "MeasuresDataGrid")));
                // The overdue filter is turned off again so the section filter below is checked on
                // its own.
                Field<CheckBox>(form, "OverdueCheckBox").Checked = false;

                Field<ComboBox>(form, "SystemComboBox").SelectedValue = 2;
                Field<ComboBox>(form, "SubsystemComboBox").SelectedValue = 3;
                // The section items are KeyValuePair<int, string> entries with "All" first, so
                // SelectedValue 5 picks Store.
                Assert.Equal(new[] { "All", "Workshop", "Store" }, Field<ComboBox>(form, "SectionComboBox").Items.Cast<System.Collections.Generic.KeyValuePair<int, string>>().Select(i => i.Value));
                Field<ComboBox>(form, "SectionComboBox").SelectedValue = 5;
                // Each of the four grids must keep only the Store row.
                foreach (string grid in new[] { "RAsDataGrid", "MeasuresDataGrid", "FactorsDataGrid", "EvaluationsDataGrid" })
                    Assert.StartsWith("Plant | Line | Store | Stocking | ", Assert.Single(Rows(form, grid)));
            }
        }

        [Fact]
        public void EachListPrintsThroughItsReportForm()
        {
            using (var form = OpenOnAFile())
            {
                var tabs = Field<TabControl>(form, "MonitoringTabControl");
                var reports = new[] { typeof(RepMonitorRAs), typeof(RepMonitorMeasures), typeof(RepMonitorFactors), typeof(RepMonitorEvaluations) };
                for (int i = 0; i < 4; i++)
                {
                    tabs.SelectedIndex = i;
                    // Each tab index i is expected to open the report form reports[i].
                    Call(form, "PrintButton_Click", null, EventArgs.Empty);
                    // Disposing the report at the end of each pass makes sure Single finds just
                    // one form of that type in the next pass.
                    using (var report = Application.OpenForms.Cast<Form>().Single(f => f.GetType() == reports[i]))
                    {
                        var viewer = Field<ReportViewer>(report, "reportViewer1");
                        // The viewer's first child control holds the rendered page as text;
                        // trimming \r makes lines compare the same on either line ending.
                        var lines = viewer.Controls[0].Text.Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
                        Assert.DoesNotContain(lines, l => l.Contains("Error"));
                        Assert.Contains("NumGroups: 3", lines);
                        if (i == 1)
                        {
                            // Only the measures list (tab 1) is checked column by column: nine
                            // titles in the grid's order, and both rows exactly as the grid shows
                            // them.
                            Assert.Contains("NumColumns: 9", lines);
                            Assert.Contains("ColumnTitles: System, Subsystem, Section, Task, Hazard, Measure, Implemented, Due Date, Responsible", lines);
                            Assert.Contains("Plant | Line | Workshop | Welding | Noise | Ear plugs | False | " + Due + " | Foreman", lines);
                            Assert.Contains("Plant | Line | Store | Stocking | Noise | Enclosure | False | " + Later + " | Foreman", lines);
                        }
                        else
                            Assert.Contains(lines, l => l.StartsWith("Plant | Line | Workshop | Welding | "));
                    }
                }
            }
        }
    }
}
