/*
 * These tests drive the risk-assessment panel of the main window on a freshly made file. SelectRA
 * writes a plant, line and workshop with a Welding assessment and its catalogue straight into the
 * database through DBHandler, then rebuilds the tree and selects the assessment. The tests then
 * call the window's private handlers by name and set list selections as a user would, and check
 * what the grids, labels and database hold afterwards. Row, Pick, EnterRow and Reselect wrap the
 * reflective calls into one step each. Every test opens its file with WithNewFile and disposes it
 * in finally, whatever the outcome.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Microsoft.Reporting.WinForms;
using Xunit;
using static RAM.RAMTypes;

namespace RAM.Tests
{
    using static MainWindow;

    /// <summary>The risk assessment panel of the main window, driven through its own handlers on a new file.</summary>
    public class MainFormRATests
    {
        /// <summary>
        /// Language code under which every record in these tests is inserted and read back.
        /// </summary>
        const string L = "ENG";

        /// <summary>The first hazard row's control in one of the panel's per-row lists.</summary>
        static T Row<T>(MainForm form, string list) => Field<Collection<T>>(form, list)[0];

        /// <summary>
        /// Plant > Line > Workshop with an assessment of Welding, and the catalogue to fill it from:
        /// hazard Noise with factor Grinder and measure Ear plugs, position Welder, severity 2 and
        /// likelihood 3 rated Moderate. Assessed, the assessment holds them already. The window's tree
        /// is built again and the assessment selected in it, unless select is false. Without the
        /// methodology, the file keeps its own.
        /// </summary>
        static void SelectRA(MainForm form, bool assessed = false, bool methodology = true, bool select = true)
        {
            // system is one past the largest node id, so the three new nodes cannot clash with any
            // node the new file has. Plant hangs under the node with the largest id, system - 1,
            // and Reselect's path starts from the tree's top node.
            int lm, id, system = DBHandler.getMaxNodeId() + 1;
            DBHandler.insertCompanyNode(system, L, "Plant", system - 1, StructureLevelType.System, out lm);
            DBHandler.insertCompanyNode(system + 1, L, "Line", system, StructureLevelType.Subsystem, out lm);
            DBHandler.insertCompanyNode(system + 2, L, "Workshop", system + 1, StructureLevelType.Section, out lm);
            // Task, shift, position and hazard each get id 1. The assessment (task 1) and the
            // assessed rows (hazard 1, factor 1, measure 1, position 1) refer to these ids.
            DBHandler.insertTask(1, L, "Welding", out lm);
            DBHandler.insertShift(1, L, "Day", out lm);
            DBHandler.insertPosition(1, L, "Welder", out lm);
            DBHandler.insertHazard(1, L, "Noise", out lm);
            DBHandler.insertHazardFactor(1, 1, L, "Grinder", out lm);
            DBHandler.insertHazardMeasure(1, 1, L, "Ear plugs", -1, "Noise act", out lm);
            if (methodology)
            {
                // Severity 2 and likelihood 3 with a rating for risks 1 to 10. The result row ties
                // the pair 2 x 3 to it, so an evaluation of 2 x 3 reads Moderate. Exposure is -1
                // because only two parameters are used.
                DBHandler.insertSeverity(2, L, "Serious", "", out id, out lm);
                DBHandler.insertLikelihood(3, L, "Likely", "", out id, out lm);
                DBHandler.insertRiskRating(L, 2, 1, 10, "Moderate", 255, "", out id, out lm);
                DBHandler.insertRiskResult(2, 3, -1, 2);
            }
            // The assessment of task 1 in the Workshop section (system + 2). Its id is not known
            // here and is read back later through readRAs.
            DBHandler.insertRA(new RAType(-1, system + 2, 0, DateTime.Today, Globals.MinDate, "Ann", "Bob", 1, "Safety", 1, 3, L));
            if (assessed)
            {
                // Single holds because the new file has only this assessment. lm is reset because
                // insertRAHazard takes it by ref.
                int ra = DBHandler.readRAs(L, "").Single().Id;
                lm = 0;
                DBHandler.insertRAHazard(ra, 1, ref lm, true);
                DBHandler.insertRAHazardFactor(ra, 1, 1, ref lm);
                var m = new RAHazardMeasureType(-1, ra, 1, 1, "", false, DateTime.Today, -1, "", -1, "", "", "", "", 0, L, null, "");
                DBHandler.insertRAHazardMeasure(ref m);
                // An evaluation of position 1 at severity 2 and likelihood 3, exposure -1, which
                // the seeded result rates Moderate.
                var e = new RARiskEvaluationType(-1, ra, 1, 1, "", 2, 3, -1, -1, -1, -1, 0);
                DBHandler.insertRARiskEvaluation(ref e);
            }
            // The rows were written past the window, so the tree must be built again before they
            // can be selected.
            Call(form, "BuildCompanyTree", false);
            if (select) Reselect(form);
        }

        /// <summary>Selects the assessment in the tree, as a click on it does.</summary>
        static void Reselect(MainForm form)
        {
            var tree = Field<TreeView>(form, "CompanyTree");
            // Five levels down: top node, Plant, Line, Workshop, then the assessment. Setting
            // SelectedNode raises the tree's selection events as a click does.
            tree.SelectedNode = tree.Nodes[0].Nodes[0].Nodes[0].Nodes[0].Nodes[0];
        }

        /// <summary>Clicks a cell of the first row of a panel grid and picks an entry, the first by default, of the list it opens.</summary>
        static void Pick(MainForm form, string grid, int column, string list, int entry = 0)
        {
            // The cell click opens and places the cell's picker list. Setting SelectedIndex
            // afterwards makes the list's handler write the entry back into the cell.
            Call(form, grid + "_CellClick", Row<DataGridView>(form, grid), new DataGridViewCellEventArgs(column, 0));
            Row<ComboBox>(form, list).SelectedIndex = entry;
        }

        /// <summary>Types a row into a grid of the methodology form and leaves it, which saves it.</summary>
        static void EnterRow(MethodologyForm methodology, string grid, params object[] cells)
        {
            // cells holds column name and value pairs: ("Severity", "1", "Assessment", "Minor")
            // sets two cells of the new row.
            var dg = Field<DataGridView>(methodology, grid);
            int row = dg.Rows.Add();
            for (int c = 0; c < cells.Length; c += 2)
                dg[(string)cells[c], row].Value = cells[c + 1];
            // Without the RowLeave call the row would stay only in the grid, because that handler
            // is what stores it.
            Call(methodology, grid + "_RowLeave", dg, new DataGridViewCellEventArgs(0, row));
        }

        [Fact]
        public void TheMethodologyOfANewFileRatesAnEvaluation()
        {
            // file receives the new file's path, which Dispose needs to remove it afterwards.
            var form = WithNewFile(out string file);
            try
            {
                // Severities and likelihoods entered before any level of the user's own: each pair
                // gets a result at the new file's first level (Low); 3 x 2 is raised to a level
                // added after them in the results grid.
                var shown = Click(form, "MethodologyButton_Click", answer: f =>
                {
                    // The callback sees each form the click shows. It returns false for forms it
                    // leaves alone and true once it has handled and closed one.
                    if (!(f is MethodologyForm methodology)) return false;
                    EnterRow(methodology, "SeverityDataGrid", "Severity", "1", "Assessment", "Minor", "Description", "First aid");
                    EnterRow(methodology, "SeverityDataGrid", "Severity", "3", "Assessment", "Major", "Description", "Lost time");
                    EnterRow(methodology, "LikelihoodDataGrid", "Likelihood", "1", "Assessment", "Rare", "Description", "Yearly");
                    EnterRow(methodology, "LikelihoodDataGrid", "Likelihood", "2", "Assessment", "Likely", "Description", "Monthly");
                    EnterRow(methodology, "RiskRatingDataGrid", "Level", "High", "Color", "0000FF", "Description", "Not acceptable");
                    var results = Field<DataGridView>(methodology, "CalculatedResultsDataGrid");
                    // The results grid lists every severity-likelihood pair; the 3 x 2 row is
                    // found by its values rather than by its position.
                    int row = results.Rows.Cast<DataGridViewRow>().First(r => $"{r.Cells["Severity"].Value}x{r.Cells["Likelihood"].Value}" == "3x2").Index;
                    // Column 3 is the level cell. Entry 1 of the list it opens is the second
                    // level, High, the one just added after the file's own Low.
                    Call(methodology, "CalculatedResultsDataGrid_CellClick", results, new DataGridViewCellEventArgs(3, row));
                    Field<ComboBox>(methodology, "RiskLevelComboBox").SelectedIndex = 1;
                    methodology.Close();
                    return true;
                });
                // Only the methodology form appears, so no message box was raised while the rows
                // were entered.
                Assert.Equal(new[] { "MethodologyForm" }, shown);
                // Two severities times two likelihoods give four results. Only 3 x 2 was raised;
                // the other three keep the first level.
                Assert.Equal(new[] { "1x1 Low", "1x2 Low", "3x1 Low", "3x2 High" },
                    DBHandler.readRiskResults(L).Select(r => $"{r.Severity}x{r.Likelihood} {r.Level}").OrderBy(r => r));

                // Without the methodology seed the file keeps severities 1 and 3 and likelihoods 1
                // and 2 from above.
                SelectRA(form, methodology: false);
                // Tab 3 holds the hazard rows with their factor, measure and evaluation grids.
                Field<TabControl>(form, "RATabControl").SelectTab(3);
                Call(form, "aHazardTextBox_Click", Row<TextBox>(form, "aHazardTextBox"), EventArgs.Empty);
                Row<ComboBox>(form, "aHazardComboBox").SelectedIndex = 0;
                Pick(form, "aEvaluationsDataGrid", 0, "aPositionsComboBox");
                // Entry 1 of each list is the second value entered, severity 3 and then likelihood
                // 2: the pair raised to High.
                Pick(form, "aEvaluationsDataGrid", 1, "aSeveritiesComboBox", 1);
                Pick(form, "aEvaluationsDataGrid", 2, "aLikelihoodComboBox", 1);
                // Leaving the row stores and rates the evaluation. The label then shows the task's
                // overall level, which follows the only evaluation.
                Call(form, "aEvaluationsDataGrid_RowLeave", Row<DataGridView>(form, "aEvaluationsDataGrid"), new DataGridViewCellEventArgs(0, 0));
                Assert.Equal("High", Row<DataGridView>(form, "aEvaluationsDataGrid")["Risk", 0].Value);
                Assert.Equal("High", Field<Label>(form, "TaskGeneralRiskValueLabel").Text);
            }
            finally
            {
                Dispose(form, file);
            }
        }

        [Fact]
        public void TheGraphKeepsEachLevelUnderItsSeverityWhenALevelInUseIsDeleted()
        {
            var form = WithNewFile(out string file);
            try
            {
                // 1 x 1 is set to a new level High, which is then deleted: its cell stays empty,
                // and 2 x 1 (Low) still stands under severity 2.
                string[] cells = null;
                // The callback can see the methodology form more than once. Rows are entered on
                // the first call only, and once the graph has been read a later call closes the
                // form.
                bool entered = false;
                Click(form, "MethodologyButton_Click", answer: f =>
                {
                    if (f is RiskRatingGraphForm graph)
                    {
                        var panels = graph.Controls.OfType<Panel>().ToList();
                        // Panels at Top 40 head the columns with severities, and panels at Left 40
                        // head the rows with likelihoods; the rest are cells. Each cell reads as
                        // column x row and its level, for example 2x1 Low.
                        cells = panels.Where(p => p.Top > 40 && p.Left > 40).Select(p => panels.Single(h => h.Top == 40 && h.Left == p.Left).Controls[0].Text
                            + "x" + panels.Single(h => h.Left == 40 && h.Top == p.Top).Controls[0].Text + " " + p.Controls[0].Text).ToArray();
                        graph.Close();
                        return true;
                    }
                    if (!(f is MethodologyForm methodology)) return false;
                    if (cells != null) methodology.Close();
                    if (entered) return true;
                    entered = true;
                    EnterRow(methodology, "SeverityDataGrid", "Severity", "1", "Assessment", "Minor", "Description", "First aid");
                    EnterRow(methodology, "SeverityDataGrid", "Severity", "2", "Assessment", "Major", "Description", "Lost time");
                    EnterRow(methodology, "LikelihoodDataGrid", "Likelihood", "1", "Assessment", "Rare", "Description", "Yearly");
                    EnterRow(methodology, "RiskRatingDataGrid", "Level", "High", "Color", "0000FF", "Description", "Not acceptable");
                    var results = Field<DataGridView>(methodology, "CalculatedResultsDataGrid");
                    // Row 0 of the results is 1 x 1, and column 3 is its level cell; entry 1 is
                    // High.
                    Call(methodology, "CalculatedResultsDataGrid_CellClick", results, new DataGridViewCellEventArgs(3, 0));
                    Field<ComboBox>(methodology, "RiskLevelComboBox").SelectedIndex = 1;
                    var levels = Field<DataGridView>(methodology, "RiskRatingDataGrid");
                    // Rows[1] is High, after the file's first level. Calling the deleting handler
                    // directly runs its delete, since the event arguments are not cancelled.
                    Call(methodology, "RiskRatingDataGrid_UserDeletingRow", levels, new DataGridViewRowCancelEventArgs(levels.Rows[1]));
                    // The graph's own dialog is answered by a later tick; the methodology closes after it.
                    methodology.BeginInvoke((Action)(() => Call(methodology, "GraphButton_Click", null, EventArgs.Empty)));
                    return true;
                });
                // Only 2x1 is left: the 1 x 1 cell, whose level was deleted, gives no entry, and
                // Low is still headed by severity 2.
                Assert.Equal(new[] { "2x1 Low" }, cells);
            }
            finally
            {
                Dispose(form, file);
            }
        }

        [Fact]
        public void WithThreeParametersEachTripleGetsTheLevelOfItsProductWhenTheMethodologyCloses()
        {
            // The dialogs shown while the new file is made are answered too. In the company data
            // form the three-parameter choice is checked before the form goes on.
            var form = WithNewFile(out string file, f =>
            {
                if (f is CompanyDataForm) Field<RadioButton>(f, "Params3RadioButton").Checked = true;
                return false;
            });
            try
            {
                Click(form, "MethodologyButton_Click", answer: f =>
                {
                    if (!(f is MethodologyForm methodology)) return false;
                    // Two values each of severity, likelihood and exposure: 2 x 2 x 2 = 8 triples,
                    // one result each.
                    foreach (var (grid, column, value) in new[] { ("SeverityDataGrid", "Severity", "1"), ("SeverityDataGrid", "Severity", "2"),
                        ("LikelihoodDataGrid", "Likelihood", "1"), ("LikelihoodDataGrid", "Likelihood", "2"), ("ExposuresDataGrid", "Exposure", "1"), ("ExposuresDataGrid", "Exposure", "2") })
                        EnterRow(methodology, grid, column, value, "Assessment", column + value, "Description", "-");
                    // The levels are chosen by the product of the triple: 1 to 4 is Low and 5 to
                    // 16 is High. Only 2 x 2 x 2 = 8 passes 4, while 2 x 2 x 1 = 4 stays Low.
                    EnterRow(methodology, "RiskRatingDataGrid", "FromRisk", "1", "ToRisk", "4", "Level", "Low", "Color", "00FF00", "Description", "Acceptable");
                    EnterRow(methodology, "RiskRatingDataGrid", "FromRisk", "5", "ToRisk", "16", "Level", "High", "Color", "0000FF", "Description", "Not acceptable");
                    methodology.Close();
                    return true;
                });
                Assert.Equal(new[] { "1x1x1 Low", "1x1x2 Low", "1x2x1 Low", "1x2x2 Low", "2x1x1 Low", "2x1x2 Low", "2x2x1 Low", "2x2x2 High" },
                    DBHandler.readRiskResults(L).Select(r => $"{r.Severity}x{r.Likelihood}x{r.Exposure} {r.Level}").OrderBy(r => r));

                // Welding is evaluated 1 x 1 x 1 for the welder and 2 x 2 x 2 for the fitter,
                // Cutting only 1 x 2 x 1.
                SelectRA(form, methodology: false, select: false);
                // Fitter and Cutting are added after SelectRA, so the second assessment sits in
                // the same section as Welding.
                DBHandler.insertPosition(2, L, "Fitter", out int lm);
                DBHandler.insertTask(2, L, "Cutting", out lm);
                int section = DBHandler.readRAs(L, "").Single().SectionId;
                DBHandler.insertRA(new RAType(-1, section, 0, DateTime.Today, Globals.MinDate, "Ann", "Bob", 2, "Safety", 1, 3, L));
                // Each tuple is task, position, severity, likelihood and exposure. The products
                // are 1 and 8 for Welding and 2 for Cutting, so Welding's highest level is High
                // and Cutting's is Low.
                foreach (var (task, position, s, l, e) in new[] { (1, 1, 1, 1, 1), (1, 2, 2, 2, 2), (2, 1, 1, 2, 1) })
                {
                    // getRA finds each assessment's id from its section and task.
                    var evaluation = new RARiskEvaluationType(-1, DBHandler.getRA(-1, L, section, task).Id, 1, position, "", s, l, e, -1, -1, -1, 0);
                    DBHandler.insertRARiskEvaluation(ref evaluation);
                }
                string[] levels = null;
                Click(form, "DataMonitoringButton_Click", answer: f =>
                {
                    if (!(f is MonitoringForm monitoring)) return false;
                    levels = Field<DataGridView>(monitoring, "RAsDataGrid").Rows.Cast<DataGridViewRow>()
                        .Select(r => $"{r.Cells[3].Value} {r.Cells[r.Cells.Count - 1].Value}").OrderBy(r => r).ToArray();
                    monitoring.Close();
                    return true;
                });
                Assert.Equal(new[] { "Cutting Low", "Welding High" }, levels);
            }
            finally
            {
                Dispose(form, file);
                // The next file made without the window keeps the two parameters the others use.
                Globals.MethodologyParameters = 2;
                Globals.severitiesTable = "Severities";
                Globals.likelihoodTable = "Likelihood";
                Globals.exposuresTable = "Exposures";
                Globals.riskratingTable = "RiskRating";
            }
        }

        [Fact]
        public void ADuplicateLikelihoodTypedIntoTheNewRowIsRefusedAndTheSameRowTakesAnother()
        {
            var form = WithNewFile(out string file);
            try
            {
                var shown = Click(form, "MethodologyButton_Click", answer: f =>
                {
                    if (!(f is MethodologyForm methodology)) return false;
                    EnterRow(methodology, "LikelihoodDataGrid", "Likelihood", "1", "Assessment", "Rare", "Description", "Yearly");
                    var dg = Field<DataGridView>(methodology, "LikelihoodDataGrid");
                    // NewRowIndex is the grid's empty last row, where new likelihoods are typed.
                    int row = dg.NewRowIndex;
                    // 1 repeats the likelihood saved just above, so the value is refused and the
                    // cell is left empty.
                    Edit(dg, row, "Likelihood", c => c.Text = "1");
                    Assert.Null(dg["Likelihood", row].Value);
                    // A click on the first row and back on the refused row's key, which takes another.
                    dg.CurrentCell = dg["Likelihood", 0];
                    // The same row index now takes 2; its other cells are filled, and moving the
                    // current cell away stores the row.
                    Edit(dg, row, "Likelihood", c => c.Text = "2");
                    Edit(dg, row, "Assessment", c => c.Text = "Likely");
                    Edit(dg, row, "Description", c => c.Text = "Monthly");
                    dg.CurrentCell = dg["Likelihood", 0];
                    methodology.Close();
                    return true;
                });
                // First the form, then message 63 naming the duplicate value 1. Anything shown
                // after these two is not checked.
                Assert.Equal(new[] { "MethodologyForm", string.Format(Utils.AppMessage("63"), 1) }, shown.Take(2));
                Assert.Equal(new[] { "1 Rare", "2 Likely" }, DBHandler.readLikelihood(L).Select(l => $"{l.Likelihood} {l.Assessment}").OrderBy(l => l));
            }
            finally
            {
                Dispose(form, file);
            }
        }

        [Fact]
        public void TheTabsAndAHazardWithItsFactorMeasureAndEvaluationAreSavedAndReadBack()
        {
            var form = WithNewFile(out string file);
            try
            {
                SelectRA(form);
                // Selecting the assessment shows the tabs and fills the general fields from the
                // record; Ann was seeded as its preparer.
                Assert.True(Field<TabControl>(form, "RATabControl").Visible);
                Assert.Equal("Ann", Field<TextBox>(form, "PreparedByTextBox").Text);
                Field<TextBox>(form, "PreparedByTextBox").Text = "Dan";
                Field<TextBox>(form, "NoOfEmployeesTextBox").Text = "5";
                Field<TextBox>(form, "TaskDescriptionTextBox").Text = "Cutting steel";
                Field<TextBox>(form, "FloorsTextBox").Text = "Concrete";

                // The assessment tab: the hazard picked in the empty row, then its factor,
                // measure and evaluation, each stored as the row is left.
                Field<TabControl>(form, "RATabControl").SelectTab(3);
                // A click on the empty hazard box opens its list. Entry 0 is Noise, the only
                // hazard in the catalogue.
                Call(form, "aHazardTextBox_Click", Row<TextBox>(form, "aHazardTextBox"), EventArgs.Empty);
                Row<ComboBox>(form, "aHazardComboBox").SelectedIndex = 0;
                Assert.Equal("Noise", Row<TextBox>(form, "aHazardTextBox").Text);
                Pick(form, "aFactorsDataGrid", 0, "aFactorsComboBox");
                Pick(form, "aMeasuresDataGrid", 0, "aMeasuresComboBox");
                // As with evaluations, the measure row is stored only when it is left.
                Call(form, "aMeasuresDataGrid_RowLeave", Row<DataGridView>(form, "aMeasuresDataGrid"), new DataGridViewCellEventArgs(0, 0));
                Pick(form, "aEvaluationsDataGrid", 0, "aPositionsComboBox");
                Pick(form, "aEvaluationsDataGrid", 1, "aSeveritiesComboBox");
                Pick(form, "aEvaluationsDataGrid", 2, "aLikelihoodComboBox");
                Call(form, "aEvaluationsDataGrid_RowLeave", Row<DataGridView>(form, "aEvaluationsDataGrid"), new DataGridViewCellEventArgs(0, 0));
                // 2 x 3 is rated Moderate by the seeded result, and the task's overall level
                // follows it.
                Assert.Equal("Moderate", Field<Label>(form, "TaskGeneralRiskValueLabel").Text);
                // A second hazard row is offered once the first has its hazard.
                Click(form, "AddHazardButton_Click");
                Assert.Equal(2, Field<Collection<TextBox>>(form, "aHazardTextBox").Count);

                // Close saves the tabs; the file opened again shows all of it.
                Click(form, "CloseFileButton_Click");
                // The path answers the open-file dialog, and the reopened file goes through the
                // login form, whose name is among the forms shown.
                Assert.Contains("LoginForm", Click(form, "OpenFileButton_Click", file));
                Reselect(form);
                Assert.Equal(("Dan", "5", "Cutting steel", "Concrete"), (Field<TextBox>(form, "PreparedByTextBox").Text,
                    Field<TextBox>(form, "NoOfEmployeesTextBox").Text, Field<TextBox>(form, "TaskDescriptionTextBox").Text, Field<TextBox>(form, "FloorsTextBox").Text));
                Field<TabControl>(form, "RATabControl").SelectTab(3);
                // Only one hazard row is read back: the empty second row added before closing was
                // never stored.
                Assert.Equal("Noise", Assert.Single(Field<Collection<TextBox>>(form, "aHazardTextBox")).Text);
                Assert.Equal("Grinder", Row<DataGridView>(form, "aFactorsDataGrid")["FactorName", 0].Value);
                Assert.Equal("Ear plugs", Row<DataGridView>(form, "aMeasuresDataGrid")["MeasureName", 0].Value);
                var evaluation = Row<DataGridView>(form, "aEvaluationsDataGrid").Rows[0];
                Assert.Equal(("Welder", "2", "3", "Moderate"), (evaluation.Cells["PositionName"].Value, evaluation.Cells["Severity"].Value,
                    evaluation.Cells["Likelihood"].Value, evaluation.Cells["Risk"].Value));
            }
            finally
            {
                Dispose(form, file);
            }
        }

        [Fact]
        public void RowsEditedInThePanelAreStoredWhenTheGridLosesTheFocus()
        {
            var form = WithNewFile(out string file);
            try
            {
                // Likelihood 1 is inserted first, so it is entry 0 when the likelihood list opens
                // below.
                DBHandler.insertLikelihood(1, L, "Rare", "", out _, out _);
                SelectRA(form, assessed: true, select: false);
                // A second measure of hazard 1, added after the seed, so the assessment does not
                // hold it yet.
                DBHandler.insertHazardMeasure(1, 2, L, "Enclosure", -1, "", out _);
                Reselect(form);
                Field<TabControl>(form, "RATabControl").SelectTab(3);
                int ra = DBHandler.readRAs(L, "").Single().Id;
                var tree = Field<TreeView>(form, "CompanyTree");

                // A measure picked in the row for new records, then the tree focused, as a click
                // on a node does.
                Call(form, "aMeasuresDataGrid_CellClick", Row<DataGridView>(form, "aMeasuresDataGrid"), new DataGridViewCellEventArgs(0, 1));
                Row<ComboBox>(form, "aMeasuresComboBox").SelectedIndex = 0;
                // No RowLeave is called here; focusing the tree alone must store the picked
                // measure.
                tree.Focus();
                Assert.Equal(new[] { "Ear plugs", "Enclosure" }, DBHandler.readRAHazardMeasures(ra, 1, L).Select(m => m.MeasureName));

                // The likelihood cell clicked and 3 changed to 1 in its list, which hands the value
                // and the focus back to the grid; then the tree focused.
                var evaluations = Row<DataGridView>(form, "aEvaluationsDataGrid");
                evaluations.CurrentCell = evaluations["Likelihood", 0];
                Pick(form, "aEvaluationsDataGrid", 2, "aLikelihoodComboBox");
                // After the pick the grid has the focus again, so the tree's focus is a real focus
                // change for it.
                Assert.True(evaluations.Focused);
                tree.Focus();
                // The evaluation went from 3 to 1 once the grid lost the focus.
                Assert.Equal(1, DBHandler.readRARiskEvaluations(ra, 1, L).Single().Likelihood);
            }
            finally
            {
                Dispose(form, file);
            }
        }

        [Fact]
        public void AKeyTypedIntoACellReachesItsPickerOnceAndIsSwallowedWhereNoPickerOpens()
        {
            var form = WithNewFile(out string file);
            try
            {
                // Severity 1 is inserted so the severity list opens with "1 - Minor" as its first
                // entry.
                DBHandler.insertSeverity(1, L, "Minor", "", out _, out _);
                SelectRA(form, assessed: true);
                Field<TabControl>(form, "RATabControl").SelectTab(3);
                int ra = DBHandler.readRAs(L, "").Single().Id;
                var evaluations = Row<DataGridView>(form, "aEvaluationsDataGrid");
                var factors = Row<DataGridView>(form, "aFactorsDataGrid");
                // Keys replayed back to the window are counted. Past a few, its handler is taken
                // off, so a key replayed without end fails the test and does not hang it.
                int replayed = 0;
                // A delegate made from the same form and method equals the form's own
                // subscription, so -= can remove it.
                var handler = (KeyEventHandler)Delegate.CreateDelegate(typeof(KeyEventHandler), form, "MainForm_KeyDown");
                // This handler is added after the form's own, so it counts each key that reaches
                // the window.
                form.KeyDown += (s, e) => { if (++replayed > 3) form.KeyDown -= handler; };
                void Type(DataGridView grid, string column, Keys key, int row = 0)
                {
                    // The count starts again for each typed key.
                    replayed = 0;
                    grid.CurrentCell = grid[column, row];
                    Assert.True(grid.Focus());
                    // The key goes to the window's own KeyDown handler, as though it arrived while
                    // the grid had the focus. DoEvents then runs any key it queues again.
                    Call(form, "MainForm_KeyDown", grid, new KeyEventArgs(key));
                    Application.DoEvents();
                }

                // A digit in the Risk cell, which has no picker: the cell, the file and the window stay.
                var risk = evaluations["Risk", 0].Value;
                Type(evaluations, "Risk", Keys.D1);
                // No key was replayed, the Risk value is unchanged and the grid still has the
                // focus.
                Assert.Equal((0, risk, true), (replayed, evaluations["Risk", 0].Value, evaluations.Focused));
                // The stored evaluation is still 2 x 3.
                Assert.Equal((2, 3), DBHandler.readRARiskEvaluations(ra, 1, L).Select(v => (v.Severity, v.Likelihood)).Single());
                Assert.True(form.Visible);
                // A letter in the new factor row of a hazard with no factor left opens nothing.
                Type(factors, "FactorName", Keys.G, factors.NewRowIndex);
                // The hazard has no factor left to offer, so no list opens and no key is replayed.
                Assert.Equal((0, false), (replayed, Row<ComboBox>(form, "aFactorsComboBox").Visible));
                // A digit in the severity cell opens its list, and the queued key is typed into it.
                Type(evaluations, "Severity", Keys.D1);
                var severities = Row<ComboBox>(form, "aSeveritiesComboBox");
                // The key reached the list once: it selected "1 - Minor" and was not typed a
                // second time.
                Assert.Equal((true, "1 - Minor"), (severities.Focused, severities.Text));
            }
            finally
            {
                Dispose(form, file);
            }
        }

        [Fact]
        public void AnEvaluationRowSelectedByItsHeaderIsDeletedWithTheDeleteKeyAfterTheQuestion()
        {
            var form = WithNewFile(out string file);
            try
            {
                SelectRA(form, assessed: true, select: false);
                DBHandler.insertPosition(2, L, "Fitter", out _);
                int ra = DBHandler.readRAs(L, "").Single().Id;
                // A second evaluation of the same hazard, for the Fitter, so the grid has two
                // rows.
                var fitter = new RARiskEvaluationType(-1, ra, 1, 2, "", 2, 3, -1, -1, -1, -1, 0);
                DBHandler.insertRARiskEvaluation(ref fitter);
                Reselect(form);
                Field<TabControl>(form, "RATabControl").SelectTab(3);
                var evaluations = Row<DataGridView>(form, "aEvaluationsDataGrid");

                // The second row's header clicked while the first row is current, then Delete
                // pressed in the grid; the question is answered Yes.
                evaluations.CurrentCell = evaluations["PositionName", 0];
                Assert.True(evaluations.Focus());
                // The selected row differs from the current one, so the Delete key has to act on
                // the selection.
                evaluations.Rows[1].Selected = true;
                string second = (string)evaluations["PositionName", 1].Value;
                var boxes = new List<string>();
                using (new MessageBoxes(boxes))
                {
                    // 0x100 is WM_KEYDOWN. Delete goes straight into the grid's window procedure
                    // as a key press would, while MessageBoxes records the question that is
                    // raised.
                    typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(evaluations, new object[] { Message.Create(evaluations.Handle, 0x100, (IntPtr)Keys.Delete, IntPtr.Zero) });
                    Application.DoEvents();
                }
                // Message 121 names the position of the row being deleted.
                Assert.Equal(new[] { string.Format(Utils.AppMessage("121"), second) }, boxes);
                Assert.NotEqual(second, DBHandler.readRARiskEvaluations(ra, 1, L).Single().PositionName);
                // The row order is not fixed, so the row left is checked by name: whichever of the
                // two was second is gone.
                Assert.Equal(new[] { second == "Fitter" ? "Welder" : "Fitter" },
                    evaluations.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => (string)r.Cells["PositionName"].Value));
            }
            finally
            {
                Dispose(form, file);
            }
        }

        [Fact]
        public void WritesGoThroughAfterTheFileIsClosedAndOpenedAgain()
        {
            var form = WithNewFile(out string file);
            try
            {
                // Building the tree reads each assessment's pending changes, and leaves no lock on the file.
                SelectRA(form, select: false);
                Click(form, "CloseFileButton_Click");
                Assert.Contains("LoginForm", Click(form, "OpenFileButton_Click", file));
                // An insert that succeeds shows that the reopened file can still be written.
                Assert.Equal(RecordUpdateStateType.Successful, DBHandler.insertUser(L, "Bob", "12345", "Bob Smith", false, true, out _));
            }
            finally
            {
                Dispose(form, file);
            }
        }

        [Fact]
        public void ARevisionStoresTheReportAndShowsInTheHistoryWhereItIsDeleted()
        {
            var form = WithNewFile(out string file);
            try
            {
                // The positional true is assessed, so the report has a hazard row to print.
                SelectRA(form, true);
                var history = Field<DataGridView>(form, "HistoryDataGrid");
                // The history grid stays hidden while the assessment has no revision.
                Assert.False(history.Visible);

                // The assessment's menu: Revision, confirmed.
                Assert.Equal(new[] { string.Format(Utils.AppMessage("84"), 1) }, Click(form, "MenuReviseRAHandler"));
                Assert.Equal("1", Field<Label>(form, "RevisionNumText").Text);
                Assert.True(history.Visible);
                var row = Assert.Single(history.Rows.Cast<DataGridViewRow>());
                // The history row is revision 0, dated today, while the assessment now shows 1.
                Assert.Equal((0, DateTime.Today.ToShortDateString()), (row.Cells["RevisionNum"].Value, row.Cells["RevisionDate"].Value));
                // ISO-8859-1 maps each byte to one character, so the stored PDF can be searched as
                // text. "(" opens a PDF string holding a printed line.
                string pdf = Encoding.GetEncoding("ISO-8859-1").GetString(DBHandler.getRevision(DBHandler.readRAs(L, "").Single().Id, 0, L).PDFFile);
                Assert.StartsWith("%PDF", pdf);
                Assert.Contains("(Noise | Grinder", pdf);

                // The history's delete button, confirmed.
                ClosingDialogs(form, () => Call(form, "HistoryDataGrid_CellContentClick", history, new DataGridViewCellEventArgs(3, 0)));
                Assert.Empty(history.Rows);
                Assert.Empty(DBHandler.readRevisions(DBHandler.readRAs(L, "").Single().Id, L));
            }
            finally
            {
                Dispose(form, file);
            }
        }

        [Fact]
        public void AFileIsLinkedToTheTaskDescriptionAndToAMeasureAndRemoved()
        {
            var form = WithNewFile(out string file);
            // A new name on each run, so parallel or earlier runs cannot leave a clash.
            string linked = Path.Combine(Path.GetTempPath(), "RAM.Tests.Linked." + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(linked, "steel");
            try
            {
                SelectRA(form, true);
                int ra = DBHandler.readRAs(L, "").Single().Id;
                var name = Field<TextBox>(form, "TaskDescriptionFileTextBox");

                // The path answers the open-file dialog that the attach button shows.
                Click(form, "TaskDescriptionFileAttachButton_Click", linked);
                Assert.Equal(Path.GetFileName(linked), name.Text);
                var attached = DBHandler.getRAAttachedFile(ra, L, "TaskDescription");
                Assert.Equal((Path.GetFileName(linked), "steel"), (attached.FileName, Encoding.ASCII.GetString(attached.FileObject)));
                // Removing asks message 123, which names the linked file.
                Assert.Equal(new[] { string.Format(Utils.AppMessage("123"), Path.GetFileName(linked)) }, Click(form, "TaskDescriptionFileRemoveButton_Click"));
                Assert.Equal("", name.Text);
                Assert.Null(DBHandler.getRAAttachedFile(ra, L, "TaskDescription"));

                // A measure's file buttons show over its linked file cell as the mouse passes.
                Field<TabControl>(form, "RATabControl").SelectTab(3);
                var measures = Row<DataGridView>(form, "aMeasuresDataGrid");
                // Column 6 of row 0 is the measure's linked-file cell, and the move places the
                // file buttons over it.
                var move = new DataGridViewCellMouseEventArgs(6, 0, 1, 1, new MouseEventArgs(MouseButtons.None, 0, 1, 1, 0));
                Call(form, "aMeasuresDataGrid_CellMouseMove", measures, move);
                ClosingDialogs(form, () => Row<Button>(form, "aMeasureLinkedFileAttachButton").PerformClick(), linked);
                Assert.Equal(Path.GetFileName(linked), measures["LinkedFileName", 0].Value);
                Assert.Equal("steel", Encoding.ASCII.GetString(DBHandler.getRAHazardMeasureLinkedFile(ra, 1, 1, L).FileObject));
                // The mouse passes over the cell again before the remove button is clicked.
                Call(form, "aMeasuresDataGrid_CellMouseMove", measures, move);
                ClosingDialogs(form, () => Row<Button>(form, "aMeasureLinkedFileRemoveButton").PerformClick());
                Assert.Null(measures["LinkedFileName", 0].Value);
                Assert.Null(DBHandler.getRAHazardMeasureLinkedFile(ra, 1, 1, L));
            }
            finally
            {
                Dispose(form, file);
                // Deleted after Dispose, since the file was only read into the database.
                File.Delete(linked);
            }
        }

        /// <summary>Runs a print menu item and returns the lines of the report window it opens, closed again.</summary>
        static string[] Printed(MainForm form, string item)
        {
            // The item shows no message box. The report form it opens is the only open form of
            // either report class.
            Assert.Empty(Click(form, item));
            // Controls[0] is the viewer's page. Its lines are split on \n and their \r trimmed,
            // and the using closes the report form again.
            using (var report = Application.OpenForms.Cast<Form>().Single(f => f is RAReportFixed || f is RAReportMeasuresOnly))
                return Field<ReportViewer>(report, "reportViewer1").Controls[0].Text.Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
        }

        [Fact]
        public void ThePrintMenuShowsTheAssessmentInEachOfItsFourReports()
        {
            var form = WithNewFile(out string file);
            try
            {
                SelectRA(form, true);
                // Stamps count seconds: the first save gets a stamp of its own.
                System.Threading.Thread.Sleep(1000);
                // An edit not saved yet is saved first, so the report shows it.
                Field<TextBox>(form, "PreparedByTextBox").Text = "Dan";
                var full = Printed(form, "selectedRAToolStripMenuItem_Click");
                // The assessment row ends with its fields. Dan shows that the unsaved edit was
                // stored before printing.
                Assert.Contains(full, l => l.EndsWith("| Welding | Day | 3 | 0 | " + DateTime.Today.ToString() + " |  | Dan | Bob | Safety"));
                // The viewer prints each parameter that was set as "Name: value".
                Assert.Contains("OnlyRiskEvaluations: False", full);
                Assert.Contains("NotExtended: True", full);
                // A second edit in the same selection is saved too.
                Field<TextBox>(form, "PreparedByTextBox").Text = "Eve";
                var extended = Printed(form, "selectedRAExtendedToolStripMenuItem_Click");
                Assert.Contains("NotExtended: False", extended);
                Assert.Contains(extended, l => l.Contains("| Eve | Bob | Safety"));
                var table = Printed(form, "selectedRAOnlyEiskAssessmentToolStripMenuItem_Click");
                Assert.Contains("OnlyRiskEvaluations: True", table);
                var measures = Printed(form, "selectedRAMeasuresOnlyToolStripMenuItem_Click");
                // The measures-only report declares no evaluation data set.
                Assert.DoesNotContain("[RARiskEvaluations]", measures);
                foreach (var lines in new[] { full, extended, table, measures })
                {
                    Assert.Contains("Noise | Grinder", lines);
                    // The measure's date is printed short because its time of day is zero.
                    Assert.Contains("Ear plugs |  |  | " + DateTime.Today.ToShortDateString(), lines);
                    // The evaluation row appears in every report except the measures-only one.
                    Assert.Equal(lines != measures, lines.Contains("Welder | 2 | 3"));
                }
            }
            finally
            {
                Dispose(form, file);
            }
        }

        [Fact]
        public void TheMeasureColumnsChosenShowInTheAssessmentAndAreKeptInTheFile()
        {
            var form = WithNewFile(out string file);
            try
            {
                SelectRA(form, true);
                Field<TabControl>(form, "RATabControl").SelectTab(3);
                // Comments is hidden until it is chosen.
                Assert.False(Row<DataGridView>(form, "aMeasuresDataGrid").Columns["Comments"].Visible);

                // The column choice: Comments in the panel, Responsible added in the report.
                Assert.Contains("ColumnSelectForm", Click(form, "ColumnSelectLabel_Click", null, f =>
                {
                    var panel = Field<ListBox>(f, "ColumnSelectListBox");
                    panel.SetSelected(panel.Items.IndexOf("Comments"), true);
                    var report = Field<ListBox>(f, "ReportColumnsListBox");
                    report.SetSelected(report.Items.IndexOf("Responsible"), true);
                    return false;
                }));
                var columns = Row<DataGridView>(form, "aMeasuresDataGrid").Columns;
                Assert.True(columns["Comments"].Visible);
                // The panel now shows only the chosen columns, so DueDate, which was not chosen,
                // is hidden.
                Assert.False(columns["DueDate"].Visible);
                Assert.Equal("Comments", DBHandler.getSetting("RAMeasureVisibleColumns"));
                // The settings hold comma-joined column names; the report keeps DueDate and adds
                // Responsible.
                Assert.Equal("DueDate,Responsible", DBHandler.getSetting("RepRAMeasureVisibleColumns"));
            }
            finally
            {
                Dispose(form, file);
            }
        }
    }
}
