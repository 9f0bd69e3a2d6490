/*
 * Shows two read-only grids in a dialog, one for the risk-assessment records and one for the
 * hazard-measure records handed to the constructor. The constructor only stores the two
 * collections. All the work happens in the Load handler, and only when a database connection
 * exists and at least one collection has entries. That handler sets the captions, then the header
 * fonts, then fills both grids, then picks the tab to show.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;


namespace RAM
{
    public partial class OverDueForm : Form
    {
        /// <summary>
        /// Read by the Load handler and by FillRAsGrid. Either field may be null or empty, and Load
        /// checks for that before filling.
        /// </summary>
        private Collection<RAMTypes.MonitoringRAType> ras;
        private Collection<RAMTypes.MonitoringHazardMeasureType> measures;
        #region Initialization
        /// <summary>
        /// The collections are stored before InitializeComponent, so they are already set by the
        /// time the Load event reads them.
        /// </summary>
        public OverDueForm( Collection<RAMTypes.MonitoringRAType> riskassessments, Collection<RAMTypes.MonitoringHazardMeasureType> hazardmeasures )
        {
            ras = riskassessments;
            measures = hazardmeasures;
            InitializeComponent();
        }

        private void FillRAsGrid()
        {
            // Both rows and columns are cleared, so a repeated call rebuilds the grid from scratch
            // instead of appending a second set of columns.
            RAsDataGrid.Rows.Clear();
            RAsDataGrid.Columns.Clear();
            RAsDataGrid.Refresh();
            RAsDataGrid.Columns.Add("SystemName", Utils.AppLabel("System", "117"));
            RAsDataGrid.Columns.Add("SubsystemName", Utils.AppLabel("Subsystem", "118"));
            RAsDataGrid.Columns.Add("SectionName", Utils.AppLabel("Section", "119"));
            RAsDataGrid.Columns.Add("TaskName", Utils.AppLabel("Task", "60"));
            RAsDataGrid.Columns.Add("RevisionNum", Utils.AppLabel("Revision No.", "49"));
            RAsDataGrid.Columns.Add("RevisionDate", Utils.AppLabel("Revision Date", "55"));
            RAsDataGrid.Columns.Add("NextRevisionDate", Utils.AppLabel("Next Revision Date", "56"));
            RAsDataGrid.Columns.Add("ShiftName", Utils.AppLabel("Shift", "62"));
            RAsDataGrid.Columns.Add("NumOfEmployees", Utils.AppLabel("Num. Of Employees", "63"));
            RAsDataGrid.Columns.Add("PreparedBy", Utils.AppLabel("Prepared By", "58"));
            RAsDataGrid.Columns.Add("ApprovedBy", Utils.AppLabel("Approved By", "59"));
            RAsDataGrid.Columns.Add("Responsibility", Utils.AppLabel("Section Responsibility", "61"));
            // SectionId and TaskId get hidden columns, so each row carries its identifiers without
            // showing them.
            RAsDataGrid.Columns.Add("SectionId", "SectionId");
            RAsDataGrid.Columns["SectionId"].Visible = false;
            RAsDataGrid.Columns.Add("TaskId", "TaskId");
            RAsDataGrid.Columns["TaskId"].Visible = false;
            RAsDataGrid.Columns["SystemName"].Width = 100;
            RAsDataGrid.Columns["SubsystemName"].Width = 100;
            RAsDataGrid.Columns["SectionName"].Width = 100;
            RAsDataGrid.Columns["TaskName"].Width = 100;
            RAsDataGrid.Columns["RevisionNum"].Width = 80;
            RAsDataGrid.Columns["RevisionNum"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            RAsDataGrid.Columns["RevisionDate"].Width = 120;
            RAsDataGrid.Columns["NextRevisionDate"].Width = 120;
            RAsDataGrid.Columns["ShiftName"].Width = 100;
            RAsDataGrid.Columns["NumOfEmployees"].Width = 80;
            RAsDataGrid.Columns["NumOfEmployees"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            RAsDataGrid.Columns["PreparedBy"].Width = 150;
            RAsDataGrid.Columns["ApprovedBy"].Width = 150;
            RAsDataGrid.Columns["Responsibility"].Width = 150;
            // j counts the rows added but nothing reads it afterwards.
            int j = -1;
            foreach (RAMTypes.MonitoringRAType ra in ras)
            {
                j++;
                // Values are passed by position, so this array must keep the same order as the
                // fourteen columns added above. Dates are cut to the date part and shown in the
                // short date format of the current culture.
                RAsDataGrid.Rows.Add(new object[]{ ra.SystemName, ra.SubsystemName, ra.SectionName, ra.TaskName,
                    ra.RevisionNum, ra.RevisionDate.Date.ToShortDateString(), ra.NextRevisionDate.Date.ToShortDateString(),
                    ra.ShiftName, ra.NumOfEmployees, ra.PreparedBy, ra.ApprovedBy, ra.Responsibility,ra.SectionId,ra.TaskId});
            }
            // Widens any column whose header text is wider than its fixed width. This matters
            // because headers come from AppLabel and may be longer than the defaults. Example: a
            // header measuring 130 px in a 100 px column becomes 140 px wide (130 plus 10 of
            // margin).
            foreach (DataGridViewColumn column in RAsDataGrid.Columns)
            {
                // The measuring uses the bold header font that SetFont sets, so SetFont has to run
                // before the fill methods for the widths to fit.
                float width = System.Windows.Forms.TextRenderer.MeasureText(column.HeaderText, RAsDataGrid.ColumnHeadersDefaultCellStyle.Font).Width;
                if (column.Width < width)
                    column.Width = (int)width + 10;
            }

        }

        private void FillMeasuresGrid()
        {
            MeasuresDataGrid.Rows.Clear();
            MeasuresDataGrid.Columns.Clear();
            MeasuresDataGrid.Refresh();
            MeasuresDataGrid.Columns.Add("SystemName", Utils.AppLabel("System", "117"));
            MeasuresDataGrid.Columns.Add("SubsystemName", Utils.AppLabel("Subsystem", "118"));
            MeasuresDataGrid.Columns.Add("SectionName", Utils.AppLabel("Section", "119"));
            MeasuresDataGrid.Columns.Add("TaskName", Utils.AppLabel("Task", "60"));
            MeasuresDataGrid.Columns.Add("HazardName", Utils.AppLabel("Hazard", "85"));
            MeasuresDataGrid.Columns.Add("MeasureName", Utils.AppLabel("Measure", "91"));
            MeasuresDataGrid.Columns.Add("DueDate", Utils.AppLabel("Due Date", "93"));
            MeasuresDataGrid.Columns.Add("SectionId", "SectionId");
            MeasuresDataGrid.Columns["SectionId"].Visible = false;
            MeasuresDataGrid.Columns.Add("TaskId", "TaskId");
            MeasuresDataGrid.Columns["TaskId"].Visible = false;
            MeasuresDataGrid.Columns["SystemName"].Width = 110;
            MeasuresDataGrid.Columns["SubsystemName"].Width = 120;
            MeasuresDataGrid.Columns["SectionName"].Width = 120;
            MeasuresDataGrid.Columns["TaskName"].Width = 120;
            MeasuresDataGrid.Columns["HazardName"].Width = 120;
            MeasuresDataGrid.Columns["MeasureName"].Width = 120;
            MeasuresDataGrid.Columns["DueDate"].Width = 120;
            // i starts at -1 and is incremented before use, so Rows[i] is always the row just
            // added. This only holds because the grid was cleared first.
            int i = -1;
            foreach (RAMTypes.MonitoringHazardMeasureType measure in measures)
            {
                i++;
                // Each row is added empty and then filled cell by cell by column name. Unlike the
                // RA grid, it does not depend on the order of the columns.
                MeasuresDataGrid.Rows.Add();
                MeasuresDataGrid.Rows[i].Cells["SystemName"].Value = measure.SystemName;
                MeasuresDataGrid.Rows[i].Cells["SubsystemName"].Value = measure.SubsystemName;
                MeasuresDataGrid.Rows[i].Cells["SectionName"].Value = measure.SectionName;
                MeasuresDataGrid.Rows[i].Cells["TaskName"].Value = measure.TaskName;
                MeasuresDataGrid.Rows[i].Cells["HazardName"].Value = measure.HazardName;
                MeasuresDataGrid.Rows[i].Cells["MeasureName"].Value = measure.MeasureName;
                // The due date is shown without its time part, in the culture's short date format.
                MeasuresDataGrid.Rows[i].Cells["DueDate"].Value = measure.DueDate.Date.ToShortDateString();
                MeasuresDataGrid.Rows[i].Cells["SectionId"].Value = measure.SectionId;
                MeasuresDataGrid.Rows[i].Cells["TaskId"].Value = measure.TaskId;
            }
            foreach (DataGridViewColumn column in MeasuresDataGrid.Columns)
            {
                // Same header-width rule as the RA grid, measured with this grid's header font.
                float width = System.Windows.Forms.TextRenderer.MeasureText(column.HeaderText, MeasuresDataGrid.ColumnHeadersDefaultCellStyle.Font).Width;
                if (column.Width < width)
                    column.Width = (int)width + 10;
            }

        }

        private void SetFont()
        {
            Utils.SetFont(this);
            // Header visual styles are turned off; without this the blue header colour set below
            // would not show.
            this.RAsDataGrid.EnableHeadersVisualStyles = false;
            this.RAsDataGrid.ColumnHeadersDefaultCellStyle.ForeColor = Color.Blue;
            // The bold header font is built from each grid's current Font, so it follows whatever
            // Utils.SetFont applied just before.
            this.RAsDataGrid.ColumnHeadersDefaultCellStyle.Font = new Font(this.RAsDataGrid.Font, FontStyle.Bold);
            this.MeasuresDataGrid.EnableHeadersVisualStyles = false;
            this.MeasuresDataGrid.ColumnHeadersDefaultCellStyle.ForeColor = Color.Blue;
            this.MeasuresDataGrid.ColumnHeadersDefaultCellStyle.Font = new Font(this.MeasuresDataGrid.Font, FontStyle.Bold);
        }

        private void SetLabels()
        {
            this.Text = Utils.AppLabel("RA Revisions && Measures Overdue", "114");
            OverDueCloseButton.Text = Utils.AppLabel("Close", "104");
            // The two tab pages are addressed by index, so index 0 must stay the RA tab and index
            // 1 the Measures tab.
            Utils.SetText(this.MonitoringTabControl.TabPages[0], "115");
            Utils.SetText(this.MonitoringTabControl.TabPages[1], "116");
        }

        private void OverDueForm_Load(object sender, EventArgs e)
        {
            // Centres the Close button horizontally on the form's outer width. Example: a 900 px
            // form and the 118 px button give Left = (900 - 118) / 2 = 391.
            OverDueCloseButton.Left = (this.Width - OverDueCloseButton.Width) / 2;
            // Without a database connection the form shows a message and closes before any grid is
            // filled.
            if (DBHandler.isConnectedToDB())
            {
                // When there is nothing to show in either grid, the dialog closes as soon as it
                // loads.
                if ((ras == null || ras.Count == 0) && (measures == null || measures.Count == 0))
                {
                    this.Close();
                }
                else
                {
                    // The order matters here: captions and fonts are set first so the fill methods
                    // measure headers with the final text and bold font.
                    SetLabels();
                    SetFont();
                    FillRAsGrid();
                    FillMeasuresGrid();
                    if ((ras == null || ras.Count == 0) && (measures != null || measures.Count > 0))
                        MonitoringTabControl.SelectTab(1);
                    else
                        MonitoringTabControl.SelectTab(0);
                }
            }
            else
            {
                // The message box caption combines the application title with its version from the
                // project resources.
                MessageBox.Show(Utils.AppMessage("1"), Properties.Resources.ApplicationTitle + " v" + Properties.Resources.ApplicationVersion);
                this.Close();
            }
        }
        #endregion
    }
}
