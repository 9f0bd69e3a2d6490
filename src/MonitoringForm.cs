using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using static RAM.RAMTypes;

namespace RAM
{
    /// <summary>
    /// Data monitoring over the open file: its assessments, measures, factors and evaluations,
    /// filtered by system, subsystem, section and overdue, each list printable through its report
    /// form. The reads take their names from DBHandler's data arrays, which are filled here;
    /// MainForm frees them after the dialog closes.
    /// </summary>
    public partial class MonitoringForm : Form
    {
        private bool registerChanges;

        public MonitoringForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows one list as a table, one column per title, with the alignment (L, C) and width of
        /// each column; the grid keeps them for the print.
        /// </summary>
        private void ShowList(DataGridView grid, string[] titles, string align, int[] widths, IEnumerable<object[]> rows)
        {
            DataTable table = new DataTable();
            for (int i = 0; i < titles.Length; i++)
                table.Columns.Add("Column" + (i + 1), typeof(object));
            foreach (object[] row in rows)
                table.Rows.Add(row);
            // The columns are made here, not generated from the table: a grid on a tab page not yet
            // shown would generate them again when shown, without these titles and widths.
            grid.AutoGenerateColumns = false;
            grid.Columns.Clear();
            for (int i = 0; i < titles.Length; i++)
            {
                DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
                column.DataPropertyName = table.Columns[i].ColumnName;
                column.HeaderText = titles[i];
                column.Width = widths[i];
                column.Tag = align[i] == 'C' ? "Center" : "Left";
                if (align[i] == 'C')
                    column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                grid.Columns.Add(column);
            }
            grid.DataSource = table;
        }

        /// <summary>A missing date is kept as Globals.MinDate and shown empty.</summary>
        private static string Date(DateTime date)
        {
            return date == Globals.MinDate ? "" : date.Date.ToShortDateString();
        }

        /// <summary>
        /// Reads the four lists with the selected filters. The measures and assessments take the
        /// overdue filter; the factors and evaluations have no dates to be overdue by.
        /// </summary>
        private void FillLists()
        {
            string lang = Globals.CurrentLanguage;
            int system = SelectedId(SystemComboBox), subsystem = SelectedId(SubsystemComboBox), section = SelectedId(SectionComboBox);
            bool overdue = OverdueCheckBox.Checked;
            // The reads look names up in the data arrays without checking them, so they are filled
            // first, with the same filters.
            DBHandler.fillDataArrays(system, subsystem, section, overdue);

            // Every list starts with the place of its assessment: the report groups by the first three.
            string[] place = { Utils.AppLabel("System", "117"), Utils.AppLabel("Subsystem", "118"), Utils.AppLabel("Section", "119"), Utils.AppLabel("Task", "60") };
            int[] placeWidths = { 100, 100, 100, 100 };

            ShowList(RAsDataGrid, place.Concat(new[] { Utils.AppLabel("Revision No.", "49"), Utils.AppLabel("Revision Date", "55"),
                    Utils.AppLabel("Next Revision Date", "56"), Utils.AppLabel("Prepared By", "58"), Utils.AppLabel("Approved By", "59"),
                    Utils.AppLabel("Risk", "99"), Utils.AppLabel("Risk Level", "100") }).ToArray(),
                "LLLLCCCLLCC", placeWidths.Concat(new[] { 60, 80, 80, 100, 100, 50, 80 }).ToArray(),
                DBHandler.readMonitoringRARevisions(lang, system, subsystem, section, overdue).Select(ra => new object[] {
                    ra.SystemName, ra.SubsystemName, ra.SectionName, ra.TaskName, ra.RevisionNum, Date(ra.RevisionDate),
                    Date(ra.NextRevisionDate), ra.PreparedBy, ra.ApprovedBy, ra.GenRiskNo, ra.GenRiskLevel }));

            ShowList(MeasuresDataGrid, place.Concat(new[] { Utils.AppLabel("Hazard", "85"), Utils.AppLabel("Measure", "91"),
                    Utils.AppLabel("Implemented", "92"), Utils.AppLabel("Due Date", "93"), Utils.AppLabel("Responsible", "93b") }).ToArray(),
                "LLLLLLCCL", placeWidths.Concat(new[] { 120, 200, 80, 80, 100 }).ToArray(),
                DBHandler.readMonitoringRAHazardMeasures(lang, system, subsystem, section, -1, overdue).Select(m => new object[] {
                    m.SystemName, m.SubsystemName, m.SectionName, m.TaskName, m.HazardName, m.MeasureName, m.Implemented,
                    Date(m.DueDate), m.ResponsibleName }));

            ShowList(FactorsDataGrid, place.Concat(new[] { Utils.AppLabel("Hazard", "85"), Utils.AppLabel("Factor", "90") }).ToArray(),
                "LLLLLL", placeWidths.Concat(new[] { 120, 200 }).ToArray(),
                DBHandler.readMonitoringRAHazardFactors(lang, system, subsystem, section).Select(f => new object[] {
                    f.SystemName, f.SubsystemName, f.SectionName, f.TaskName, f.HazardName, f.FactorName }));

            // The initial values with their risk, then the values the assessment aims at, as the
            // assessment's own evaluations grid shows them.
            string[] values = { Utils.AppLabel("Severity", "97"), Utils.AppLabel("Likelihood", "98"), Utils.AppLabel("Exposure", "98a") };
            ShowList(EvaluationsDataGrid, place.Concat(new[] { Utils.AppLabel("Hazard", "85"), Utils.AppLabel("Position", "96") })
                    .Concat(values).Concat(new[] { Utils.AppLabel("Risk", "99") }).Concat(values).Concat(new[] { Utils.AppLabel("RA Obj", "101") }).ToArray(),
                "LLLLLLCCCCCCCC", placeWidths.Concat(new[] { 120, 100, 50, 50, 50, 80, 50, 50, 50, 80 }).ToArray(),
                DBHandler.readMonitoringRAHazardEvaluations(lang, system, subsystem, section).Select(ev => new object[] {
                    ev.SystemName, ev.SubsystemName, ev.SectionName, ev.TaskName, ev.HazardName, ev.PositionName,
                    ev.Severity, ev.Likelihood, ev.Exposure, ev.InitialRisk, ev.RAObjSeverity, ev.RAObjLikelihood, ev.RAObjExposure, ev.FinalRisk }));
        }

        /// <summary>"All" (-1), then the given company nodes.</summary>
        private void FillCombo(ComboBox combo, Dictionary<int, string> nodes)
        {
            List<KeyValuePair<int, string>> items = new List<KeyValuePair<int, string>> { new KeyValuePair<int, string>(-1, Utils.AppLabel("All", "122")) };
            if (nodes != null)
                items.AddRange(nodes);
            combo.DisplayMember = "Value";
            combo.ValueMember = "Key";
            combo.DataSource = items;
        }

        private static int SelectedId(ComboBox combo)
        {
            return combo.SelectedValue is int ? (int)combo.SelectedValue : -1;
        }

        /// <summary>The nodes under the one selected in the combo, none when it is "All".</summary>
        private static Dictionary<int, string> Children(ComboBox combo)
        {
            return SelectedId(combo) > -1 ? DBHandler.readCompanyStructureDic(Globals.CurrentLanguage, SelectedId(combo)) : null;
        }

        private void SetFont()
        {
            Utils.SetFont(this);
            foreach (DataGridView grid in new[] { RAsDataGrid, MeasuresDataGrid, FactorsDataGrid, EvaluationsDataGrid })
            {
                grid.EnableHeadersVisualStyles = false;
                grid.ColumnHeadersDefaultCellStyle.ForeColor = Color.Blue;
                grid.ColumnHeadersDefaultCellStyle.Font = new Font(grid.Font, FontStyle.Bold);
            }
        }

        private void SetLabels()
        {
            Text = Utils.AppLabel("Data Monitoring", "120");
            SystemLabel.Text = Utils.AppLabel("System", "117");
            SubsystemLabel.Text = Utils.AppLabel("Subsystem", "118");
            SectionLabel.Text = Utils.AppLabel("Section", "119");
            OverdueCheckBox.Text = Utils.AppLabel("Overdue only", "121");
            RAsTabPage.Text = Utils.AppLabel("RA List", "126");
            MeasuresTabPage.Text = Utils.AppLabel("Risk Control Measures", "129");
            FactorsTabPage.Text = Utils.AppLabel("Hazardous Factors", "129a");
            EvaluationsTabPage.Text = Utils.AppLabel("Risk Evaluations", "124");
            PrintButton.Text = Utils.AppLabel("Print", "123");
            MonitoringCloseButton.Text = Utils.AppLabel("Close", "104");
        }

        private void MonitoringForm_Load(object sender, EventArgs e)
        {
            if (DBHandler.isConnectedToDB())
            {
                registerChanges = false;
                SetLabels();
                SetFont();
                FillCombo(SystemComboBox, DBHandler.readCompanyStructure(Globals.CurrentLanguage)
                    .Where(n => n.Level == StructureLevelType.System).ToDictionary(n => n.Id, n => n.Name));
                FillCombo(SubsystemComboBox, null);
                FillCombo(SectionComboBox, null);
                registerChanges = true;
                FillLists();
            }
            else
            {
                MessageBox.Show(Utils.AppMessage("1"), Properties.Resources.ApplicationTitle + " v" + Properties.Resources.ApplicationVersion);
                this.Close();
            }
        }

        private void SystemComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (registerChanges)
            {
                registerChanges = false;
                FillCombo(SubsystemComboBox, Children(SystemComboBox));
                FillCombo(SectionComboBox, null);
                registerChanges = true;
                FillLists();
            }
        }

        private void SubsystemComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (registerChanges)
            {
                registerChanges = false;
                FillCombo(SectionComboBox, Children(SubsystemComboBox));
                registerChanges = true;
                FillLists();
            }
        }

        /// <summary>The section or the overdue filter changed.</summary>
        private void Filter_Changed(object sender, EventArgs e)
        {
            if (registerChanges)
                FillLists();
        }

        /// <summary>
        /// Prints the list of the selected tab through its report form, with the columns as the
        /// grid shows them; the report groups by system, subsystem and section. The report opens
        /// beside the dialog, as MainForm opens the assessment reports.
        /// </summary>
        private void PrintButton_Click(object sender, EventArgs e)
        {
            DataGridView grid = (DataGridView)MonitoringTabControl.SelectedTab.Controls[0];
            DataGridViewColumn[] columns = grid.Columns.Cast<DataGridViewColumn>().ToArray();
            string[] titles = columns.Select(c => c.HeaderText).ToArray();
            string[] align = columns.Select(c => (string)c.Tag).ToArray();
            string[] widths = columns.Select(c => c.Width.ToString()).ToArray();
            DataTable table = (DataTable)grid.DataSource;
            Form report;
            if (grid == RAsDataGrid)
                report = new RepMonitorRAs(3, columns.Length, titles, align, widths, table);
            else if (grid == MeasuresDataGrid)
                report = new RepMonitorMeasures(3, columns.Length, titles, align, widths, table);
            else if (grid == FactorsDataGrid)
                report = new RepMonitorFactors(3, columns.Length, titles, align, widths, table);
            else
                report = new RepMonitorEvaluations(3, columns.Length, titles, align, widths, table);
            report.Visible = true;
        }
    }
}
