/*
 * Shows each task as one grid row with one column per visible language, and saves each cell edit
 * to the database as soon as it is made. Tasks_Load calls FillGrid once a database connection
 * exists. CellBeginEdit stores the cell's old text in origCellValue, and CellValueChanged compares
 * it with the new text to choose an insert, update or delete of that task's name in that language.
 * Each cell's Tag holds the record's last-modified stamp, which is sent with updates and deletes
 * and replaced by the returned stamp. Row deletion, through UserDeletingRow or the right-click
 * menu, runs through DeleteRow.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace RAM
{
    public partial class TasksForm : Form
    {
        /// <summary>
        /// Text the cell held when editing began, with "" for a null cell; it picks the branch in
        /// CellValueChanged and is written back when a change is rejected.
        /// </summary>
        private string origCellValue = "";
        /// <summary>
        /// While false, the edit handlers do nothing. It is cleared while FillGrid loads rows and
        /// while CellValueChanged writes cells itself, so those writes are never saved as user
        /// edits.
        /// </summary>
        private bool registerChanges;

        public TasksForm()
        {
            InitializeComponent();
            Utils.KeepNewRowEntries(TasksDataGrid);
            Utils.RaiseUserDeletingRowOnDeleteKey(TasksDataGrid);
        }

        /// <summary>
        /// Rebuilds columns and rows from the database and sizes the form to fit them; also called
        /// after a save or delete reports UpdatedByOtherUser, to reload current data.
        /// </summary>
        private void FillGrid()
        {
            TasksDataGrid.Rows.Clear();
            TasksDataGrid.Columns.Clear();
            TasksDataGrid.Refresh();

            bool ok;
            // The current language sorts first because its key is 0; the others follow by
            // DisplayOrder.
            foreach (RAMTypes.LanguageType l in Globals.AllLangs.Where(l => l.Visible).OrderBy(l => l.Code == Globals.CurrentLanguage ? 0 : l.DisplayOrder))
            {
                TasksDataGrid.Columns.Add(l.Code, l.Name);
            }
            // File languages get a column only when no visible language already has the same code,
            // so each code appears once.
            foreach (RAMTypes.LanguageType l in Globals.AllFileLangs.Where(l => l.Visible).OrderBy(l => l.Code == Globals.CurrentLanguage ? 0 : l.DisplayOrder))
            {
                ok = false;
                foreach (RAMTypes.LanguageType l2 in Globals.AllLangs.Where(l => l.Visible))
                {
                    if (l.Code == l2.Code)
                    {
                        ok = true;
                        break;
                    }
                }
                if (!ok)
                {
                    TasksDataGrid.Columns.Add(l.Code, l.Name);
                }
            }

            // The hidden TaskId column is always last, so later loops that stop at Count - 1 leave
            // it out.
            TasksDataGrid.Columns.Add("TaskId", "Task Id");
            TasksDataGrid.Columns["TaskId"].Visible = false;

            for (int i = 0; i < TasksDataGrid.Columns.Count - 1; i++)
            {
                TasksDataGrid.Columns[i].Width = 200;
            }
            // One 200-pixel width per language column plus 100; e.g. 3 languages plus TaskId give
            // (4 - 1) * 200 + 100 = 700, capped at the screen's working width minus 200.
            int gridWidth = (TasksDataGrid.ColumnCount - 1) * 200 + 100;
            if (gridWidth < Screen.PrimaryScreen.WorkingArea.Width - 200)
            {
                Width = gridWidth;
            }
            else
            {
                Width = Screen.PrimaryScreen.WorkingArea.Width - 200;
            }
            TasksCloseButton.Left = Width / 2 - 50;
            Height = 400;
            StartPosition = FormStartPosition.CenterParent;

            // Adding rows and setting values below raises CellValueChanged, which must not write
            // these loaded values back.
            registerChanges = false;
            int rowIndex = -1;
            Collection<RAMTypes.TaskType> AllTasks = DBHandler.readAllTasks("");
            int taskId = -1;
            // Records for one task must be consecutive: a new row starts each time TaskId differs
            // from the previous kept record. E.g. (1, en), (1, fr), (2, en) give two rows. A
            // record whose LangCode has no column is skipped and does not update taskId.
            foreach (RAMTypes.TaskType S in AllTasks)
            {
                if (TasksDataGrid.Columns[S.LangCode] != null)
                {
                    if (S.TaskId != taskId)
                    {
                        rowIndex++;
                        TasksDataGrid.Rows.Add();
                        TasksDataGrid.Rows[rowIndex].Cells["TaskId"].Value = S.TaskId;
                    }
                    TasksDataGrid.Rows[rowIndex].Cells[S.LangCode].Value = S.Name;
                    // The stamp is kept as text and read back with Convert.ToInt32 for updates and
                    // deletes.
                    TasksDataGrid.Rows[rowIndex].Cells[S.LangCode].Tag = S.LastModified.ToString();
                    taskId = S.TaskId;
                }
            }
            registerChanges = true;
        }

        private void SetFont()
        {
            Utils.SetFont(this);

            TasksDataGrid.EnableHeadersVisualStyles = false;
            TasksDataGrid.ColumnHeadersDefaultCellStyle.ForeColor = Color.Blue;
            TasksDataGrid.ColumnHeadersDefaultCellStyle.Font = new Font(TasksDataGrid.Font, FontStyle.Bold);
            // Widens any column narrower than its bold header text to that width plus 10; e.g. a
            // 230-pixel header in a 200-pixel column gives 240. The columns must already exist, so
            // this runs after FillGrid.
            foreach (DataGridViewColumn c in TasksDataGrid.Columns)
            {
                float headerTxtWidth = TextRenderer.MeasureText(c.HeaderText, TasksDataGrid.ColumnHeadersDefaultCellStyle.Font).Width;
                if (c.Width < headerTxtWidth)
                {
                    c.Width = (int)headerTxtWidth + 10;
                }
            }
        }

        private void SetLabels()
        {
            this.Text = Utils.AppLabel("Tasks", "25");
            TasksCloseButton.Text = Utils.AppLabel("Close", "104");
        }

        private void Tasks_Load(object sender, EventArgs e)
        {
            // Make sure there is a connection to the database
            if (DBHandler.isConnectedToDB())
            {
                FillGrid();
                SetLabels();
                SetFont();
            }
            else
            {
                // Without a connection the form shows message 1 and closes before any grid is
                // built.
                MessageBox.Show(Utils.AppMessage("1"),
                                Properties.Resources.ApplicationTitle + " v" + RAM.Properties.Resources.ApplicationVersion);
                Close();
            }
        }


        private void DataGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (registerChanges)
            {
                DataGridView prs = (DataGridView)sender;
                if (prs[e.ColumnIndex, e.RowIndex].Value == null)
                {
                    // A null cell is recorded as "", which CellValueChanged treats as having had
                    // no record.
                    origCellValue = "";
                }
                else
                {
                    origCellValue = prs[e.ColumnIndex, e.RowIndex].Value.ToString();
                }
            }
        }

        private void DataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (registerChanges)
            {
                // Cleared so that restoring a value, assigning a TaskId or calling FillGrid below
                // does not re-enter this handler; every path sets it back to true.
                registerChanges = false;
                DataGridView prs = (DataGridView)sender;

                int taskId = 0;

                string cellVal = "";
                if (prs[e.ColumnIndex, e.RowIndex].Value != null)
                {
                    cellVal = prs[e.ColumnIndex, e.RowIndex].Value.ToString();
                    // A non-empty name must be unique within its language column; a repeat in any
                    // other row is rejected and the old text is restored.
                    for (int r = 0; r < prs.RowCount; r++)
                    {
                        if (cellVal != "" && r != e.RowIndex && prs[e.ColumnIndex, r].Value != null && prs[e.ColumnIndex, r].Value.ToString() == cellVal)
                        {
                            MessageBox.Show(string.Format(Utils.AppMessage("28"), cellVal), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            prs[e.ColumnIndex, e.RowIndex].Value = origCellValue;
                            registerChanges = true;
                            return;
                        }
                    }
                }

                // A row with no TaskId has never been saved, so it gets one above the current
                // maximum from the database; e.g. a maximum of 41 gives 42.
                if (prs.Rows[e.RowIndex].Cells["TaskId"].Value == null || prs.Rows[e.RowIndex].Cells["TaskId"].Value.ToString() == "")
                {
                    taskId = DBHandler.getMaxTaskId() + 1;
                    prs.Rows[e.RowIndex].Cells["TaskId"].Value = taskId;
                }
                else
                {
                    taskId = (int)prs.Rows[e.RowIndex].Cells["TaskId"].Value;
                }

                // Empty to non-empty inserts a record, non-empty to non-empty updates it, and
                // non-empty to empty deletes it. Empty to empty, or a cell with no Tag stamp,
                // saves nothing.
                if (origCellValue == "" && cellVal != "")
                {
                    int newTS = 0;
                    switch (DBHandler.insertTask(taskId, prs.Columns[e.ColumnIndex].Name, cellVal, out newTS))
                    {
                        case RAMTypes.RecordUpdateStateType.Successful:
                            // The stamp returned by the insert becomes the cell's Tag, so the next
                            // update or delete of this cell can send it.
                            prs[e.ColumnIndex, e.RowIndex].Tag = newTS;
                            break;
                        case RAMTypes.RecordUpdateStateType.Unsuccessful:
                            MessageBox.Show(Utils.AppMessage("29"),
                                            Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            prs[e.ColumnIndex, e.RowIndex].Value = origCellValue;
                            break;
                    }
                }
                else if (origCellValue != "" && cellVal != "" && prs[e.ColumnIndex, e.RowIndex].Tag != null)
                {
                    int newTS = 0;
                    // The stored stamp goes with the update; the UpdatedByOtherUser result leads
                    // to a reload of the whole grid instead of restoring the old text.
                    switch (DBHandler.updateTask(new RAMTypes.TaskType(taskId,
                                                                       prs.Columns[e.ColumnIndex].Name,
                                                                       cellVal,
                                                                       Convert.ToInt32(prs[e.ColumnIndex, e.RowIndex].Tag)), out newTS))
                    {
                        case RAMTypes.RecordUpdateStateType.Successful:
                            prs[e.ColumnIndex, e.RowIndex].Tag = newTS;
                            break;
                        case RAMTypes.RecordUpdateStateType.Unsuccessful:
                            MessageBox.Show(Utils.AppMessage("29"),
                                            Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            prs[e.ColumnIndex, e.RowIndex].Value = origCellValue;
                            break;
                        case RAMTypes.RecordUpdateStateType.UpdatedByOtherUser:
                            MessageBox.Show(Utils.AppMessage("24"),
                                            Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            FillGrid();
                            break;
                    }
                }
                else if (origCellValue != "" && cellVal == "" && prs[e.ColumnIndex, e.RowIndex].Tag != null)
                {
                    switch (DBHandler.deleteTask(new RAMTypes.TaskType(taskId,
                                                                       prs.Columns[e.ColumnIndex].Name,
                                                                       cellVal,
                                                                       Convert.ToInt32(prs[e.ColumnIndex, e.RowIndex].Tag))))
                    {
                        case RAMTypes.RecordUpdateStateType.Successful:
                            // A deleted record has no stamp, so a later entry in this cell follows
                            // the insert branch.
                            prs[e.ColumnIndex, e.RowIndex].Tag = null;
                            break;
                        case RAMTypes.RecordUpdateStateType.Unsuccessful:
                            MessageBox.Show(Utils.AppMessage("26"),
                                            Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            prs[e.ColumnIndex, e.RowIndex].Value = origCellValue;
                            break;
                        case RAMTypes.RecordUpdateStateType.CannotDelete:
                            MessageBox.Show(DBHandler.getLastErrorMessage(),
                                            Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            prs[e.ColumnIndex, e.RowIndex].Value = origCellValue;
                            break;
                        case RAMTypes.RecordUpdateStateType.UpdatedByOtherUser:
                            MessageBox.Show(Utils.AppMessage("24"),
                                            Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            FillGrid();
                            break;
                    }
                }

                registerChanges = true;
            }
        }

        private void TasksForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Moving focus off the grid ends any cell edit still open, so its change can be saved
            // before the form closes.
            TasksCloseButton.Focus();
        }

        /// <summary>
        /// Returns true only when the row's task records were deleted from the database, and false
        /// when the row was never saved, the task is in use, the user declines, or any delete
        /// fails.
        /// </summary>
        bool DeleteRow(DataGridView dg, int curRow)
        {
            bool ok = true;
            DataGridViewRow drv = dg.Rows[curRow];

            if (drv.Cells["TaskId"].Value != null)
            {
                int taskId = (int)drv.Cells["TaskId"].Value;
                if (DBHandler.taskIsUsed(taskId))
                {
                    MessageBox.Show(DBHandler.getLastErrorMessage(), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                else
                {
                    if (MessageBox.Show(Utils.AppMessage("25"), Utils.AppMessage("RAM"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // All language records of the task are deleted in one transaction; the
                        // first failure rolls back the ones already deleted.
                        DBHandler.beginCollectiveTransaction();
                        // Count - 1 stops before the TaskId column; only cells holding both a
                        // value and a stamp have a record to delete.
                        for (int c = 0; c < drv.Cells.Count - 1; c++)
                        {
                            if (drv.Cells[c].Value != null && drv.Cells[c].Tag != null)
                            {
                                switch (DBHandler.deleteTask(new RAMTypes.TaskType(taskId, dg.Columns[c].Name, "", Convert.ToInt32(drv.Cells[c].Tag))))
                                {
                                    case RAMTypes.RecordUpdateStateType.Unsuccessful:
                                        MessageBox.Show(Utils.AppMessage("26"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        ok = false;
                                        break;
                                    case RAMTypes.RecordUpdateStateType.CannotDelete:
                                        MessageBox.Show(DBHandler.getLastErrorMessage(), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        ok = false;
                                        break;
                                    case RAMTypes.RecordUpdateStateType.UpdatedByOtherUser:
                                        MessageBox.Show(Utils.AppMessage("24"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        ok = false;
                                        FillGrid();
                                        break;
                                }
                                if (!ok)
                                {
                                    DBHandler.rollbackTransaction();
                                    return false;
                                }
                            }
                        }
                        DBHandler.commitTransaction();
                        ok = true;
                    }
                    else
                    {
                        ok = false;
                    }
                }
            }
            else
            {
                ok = false;
            }
            return ok;
        }

        private void DataGridView_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            DataGridView prs = (DataGridView)sender;
            // Cancelling keeps the row in the grid whenever the database delete did not happen.
            e.Cancel = !DeleteRow(prs, e.Row.Index);
        }

        private void MenuDeleteHandler(object sender, EventArgs e)
        {
            DataGridView dgv = TasksDataGrid;

            // Make sure there is something highlighted (selected)
            if (dgv.SelectedRows.Count == 0 && dgv.CurrentRow != null && dgv.CurrentRow.Cells["TaskId"].Value != null)
            {
                dgv.CurrentRow.Selected = true;
            }

            if (dgv.SelectedRows.Count > 0)
            {
                DataGridViewSelectedRowCollection rows = dgv.SelectedRows;
                for (int r = 0; r < rows.Count; r++)
                {
                    // A row leaves the grid only after DeleteRow reports that its records were
                    // deleted.
                    if (rows[r].Index > -1 && rows[r].Cells["TaskId"].Value != null && DeleteRow(dgv, rows[r].Index))
                    {
                        dgv.Rows.Remove(dgv.Rows[rows[r].Index]);
                    }
                }
            }
        }

        private void DataGridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            DataGridView prs = (DataGridView)sender;

            // Only a right-click on a data row opens the menu; RowIndex is -1 on the column header
            // row.
            if (e.RowIndex != -1 && e.Button == MouseButtons.Right)
            {
                // If user clicked on row header, then ColumnIndex = -1
                int col = (e.ColumnIndex == -1) ? 0 : e.ColumnIndex;

                // An existing selection is left unchanged, so the menu's Delete acts on all
                // selected rows; otherwise the clicked cell becomes current for MenuDeleteHandler.
                if (prs.SelectedRows.Count == 0)
                {
                    prs.CurrentCell = prs.Rows[e.RowIndex].Cells[col];
                }

                // The cursor position is converted to grid coordinates, because the menu is shown
                // relative to the grid.
                Point pt = (prs.PointToClient(Cursor.Position));
                ContextMenuStrip MyMenu = new ContextMenuStrip
                {
                    Items = {
                            new ToolStripMenuItem(Utils.AppLabel("Delete", "136"), null, new EventHandler(MenuDeleteHandler))
                           }
                };
                MyMenu.Show(prs, pt);
            }
        }
    }
}
