/*
 * Shows positions in a grid with one row per position id and one column per visible language, and
 * writes each cell edit straight to the database. On load the form checks the connection, then
 * FillGrid builds the columns and rows, and SetLabels and SetFont style them. CellBeginEdit stores
 * a cell's value before the edit, and CellValueChanged compares it with the new value to choose an
 * insert, update or delete of that one language record. Whole rows are removed through DeleteRow,
 * from the grid's row deletion or from the right-click menu, and it deletes every language record
 * of the position in one transaction. Each cell's Tag holds its record's last-modified value,
 * which is sent with updates and deletes; an UpdatedByOtherUser result reloads the whole grid.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;

namespace RAM
{
    public partial class PositionsForm : Form
    {
        /// <summary>
        /// While false, the cell handlers ignore value changes, so cells written by FillGrid or by
        /// CellValueChanged itself (reverts, new ids) are not saved to the database. It starts
        /// false and is first set true at the end of FillGrid.
        /// </summary>
        bool registerChanges;
        /// <summary>
        /// Value of the cell before the current edit, with an empty cell stored as "". Whether this
        /// and the new value are empty decides insert, update or delete.
        /// </summary>
        string origCellValue = "";

        public PositionsForm()
        {
            InitializeComponent();
            // Both helpers work on the grid that InitializeComponent has just created, so they
            // must come after it.
            Utils.KeepNewRowEntries(PositionsDataGrid);
            Utils.RaiseUserDeletingRowOnDeleteKey(PositionsDataGrid);
        }

        /// <summary>
        /// Rebuilds all columns and rows from scratch. It runs on load and again after an
        /// UpdatedByOtherUser result, which throws away any stale cell values.
        /// </summary>
        private void FillGrid()
        {
            PositionsDataGrid.Rows.Clear();
            PositionsDataGrid.Columns.Clear();
            PositionsDataGrid.Refresh();
            bool langAdded;

            // Load dynamic columns and add them to the grid
            foreach (RAMTypes.LanguageType l in Globals.AllLangs
                .Where(l => l.Visible)
                .OrderBy(l => (l.Code == Globals.CurrentLanguage) ? 0 : l.DisplayOrder)) {
                // The sort key puts the current language first (key 0) and orders the rest by
                // DisplayOrder. The column name is the language code, which is later used to find
                // cells by record language and is passed to the database calls.
                PositionsDataGrid.Columns.Add(l.Code, l.Name);
            }
            foreach (RAMTypes.LanguageType l in Globals.AllFileLangs
                .Where(l => l.Visible)
                .OrderBy(l => (l.Code == Globals.CurrentLanguage) ? 0 : l.DisplayOrder)) {
                // A visible file language gets a column only if no visible entry in AllLangs has
                // the same code. For example, with AllLangs X, Y and AllFileLangs Y, Z, only Z is
                // added here.
                langAdded = false;
                foreach (RAMTypes.LanguageType ll in Globals.AllLangs.Where(l => l.Visible)) {
                    if (l.Code == ll.Code) {
                        langAdded = true;
                        break;
                    }
                }
                if (!langAdded)
                    PositionsDataGrid.Columns.Add(l.Code, l.Name);
            }
            // The hidden id column is added last. The width loop and DeleteRow's cell loop stop
            // one short of the end to skip it.
            PositionsDataGrid.Columns.Add("PositionId", "Position Id");
            PositionsDataGrid.Columns["PositionId"].Visible = false;
            // Set width of all columns
            for (var i = 0; i < (PositionsDataGrid.Columns.Count - 1); i++)
                PositionsDataGrid.Columns[i].Width = 200;

            // Set position of close button
            int gridWidth = (PositionsDataGrid.ColumnCount - 1) * 200 + 100;
            // The width allows 200 per language column plus 100. For example, 3 languages give 4
            // columns and 3*200+100 = 700, capped at the screen's working width minus 200.
            if (gridWidth < Screen.PrimaryScreen.WorkingArea.Width - 200)
                Width = gridWidth;
            else
                Width = Screen.PrimaryScreen.WorkingArea.Width - 200;
            PositionsCloseButton.Left = (Width / 2) - 50;
            Height = 400;
            StartPosition = FormStartPosition.CenterScreen;

            // Fill grid
            registerChanges = false;
            // Each record is one position in one language. Consecutive records with the same
            // PositionId share a row. For example, (1,X), (1,Y), (2,X) give two rows.
            Collection<RAMTypes.PositionType> positions = DBHandler.readAllPositions("");
            int id = -1;
            int rowindex = -1;
            foreach (RAMTypes.PositionType p in positions) {
                // Records whose language has no column are skipped, and they do not change the
                // running id either.
                if (PositionsDataGrid.Columns[p.LangCode] != null) {
                    if (p.PositionId != id) {
                        rowindex++;
                        PositionsDataGrid.Rows.Add();
                        PositionsDataGrid.Rows[rowindex].Cells["PositionId"].Value = p.PositionId;
                    }
                    PositionsDataGrid.Rows[rowindex].Cells[p.LangCode].Value = p.Name;
                    // Stored as a string here but as an int after an insert or update.
                    // Convert.ToInt32 reads both.
                    PositionsDataGrid.Rows[rowindex].Cells[p.LangCode].Tag = p.LastModified.ToString();
                    id = p.PositionId;
                }
            }
            registerChanges = true;
        }

        /// <summary>
        /// Must run after FillGrid, because it widens the columns FillGrid created.
        /// </summary>
        private void SetFont()
        {
            Utils.SetFont(this);
            // Set font of headers
            PositionsDataGrid.EnableHeadersVisualStyles = false;
            PositionsDataGrid.ColumnHeadersDefaultCellStyle.ForeColor = System.Drawing.Color.Blue;
            PositionsDataGrid.ColumnHeadersDefaultCellStyle.Font
                = new System.Drawing.Font(PositionsDataGrid.Font, System.Drawing.FontStyle.Bold);

            // Adjust the width of columns if number of characters in headers are greater than the number of characters in column width
            foreach (DataGridViewColumn c in PositionsDataGrid.Columns) {
                float headerWidth = TextRenderer.MeasureText(c.HeaderText, PositionsDataGrid.ColumnHeadersDefaultCellStyle.Font).Width;
                // A column narrower than its bold header text becomes the text width plus 10
                // pixels.
                if (c.Width < headerWidth) {
                    c.Width = (int)headerWidth + 10;
                }
            }
        }

        private void SetLabels()
        {
            // Replaces the designer's title and button text with the labels from Utils.AppLabel.
            Text = Utils.AppLabel("Positions", "21");
            PositionsCloseButton.Text = Utils.AppLabel("Close", "104");
        }

        private void Positions_Load(object sender, EventArgs e)
        {
            // Without a connection the grid is never filled and the form closes after the message.
            if (DBHandler.isConnectedToDB()) {
                FillGrid();
                SetLabels();
                SetFont();
            }
            else {
                MessageBox.Show(Utils.AppMessage("1"), Properties.Resources.ApplicationTitle + " v" + Properties.Resources.ApplicationVersion);
                Close();
            }
        }

        private void DataGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (registerChanges) {
                DataGridView l = (DataGridView)sender;
                // A null cell is recorded as "", so a first entry in that cell is treated as an
                // insert.
                if (l[e.ColumnIndex, e.RowIndex].Value == null) {
                    origCellValue = "";
                }
                else {
                    origCellValue = l[e.ColumnIndex, e.RowIndex].Value.ToString();
                }
            }
        }

        private void DataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (registerChanges) {
                // Cleared on entry so that this handler's own writes (reverting the value, setting
                // the id) don't trigger it again. Every exit path sets it back to true.
                registerChanges = false;
                DataGridView l = (DataGridView)sender;
                int tid = 0;
                // Check if any other row in this column already has the same name
                string cellValue = "";
                if (l[e.ColumnIndex, e.RowIndex].Value != null) {
                    cellValue = l[e.ColumnIndex, e.RowIndex].Value.ToString();
                    for (int i = 0; i < l.RowCount; i++) {
                        if (i != e.RowIndex) {
                            // Only non-empty values are checked, and only within the same language
                            // column, by exact string match. On a match the cell is reverted and
                            // nothing is saved.
                            if (cellValue != "" && l[e.ColumnIndex, i].Value != null && l[e.ColumnIndex, i].Value.ToString() == cellValue) {
                                MessageBox.Show(string.Format(Utils.AppMessage("38"), cellValue), Utils.AppMessage("RAM"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                                l[e.ColumnIndex, e.RowIndex].Value = origCellValue;
                                registerChanges = true;
                                return;
                            }
                        }
                    }
                }
                // Get id
                if (l.Rows[e.RowIndex].Cells["PositionId"].Value == null || l.Rows[e.RowIndex].Cells["PositionId"].Value.ToString() == "") {
                    // A row that has never been saved gets the database's highest id plus one, for
                    // example 12 gives 13. Storing it in the hidden cell lets the row's other
                    // languages reuse it.
                    tid = DBHandler.getMaxPositionId() + 1;
                    l.Rows[e.RowIndex].Cells["PositionId"].Value = tid;
                }
                else {
                    // The cell only ever holds an int, set either by FillGrid or by the branch
                    // above.
                    tid = (int)l.Rows[e.RowIndex].Cells["PositionId"].Value;
                }

                // Update status based on the cell value
                if (origCellValue == "" && cellValue != "") {
                    // Insert
                    int tempLastModified = 0;
                    // Insert case: the cell was empty and now has text. On success the returned
                    // last-modified value goes into Tag, which the update and delete paths need.
                    switch (DBHandler.insertPosition(tid, l.Columns[e.ColumnIndex].Name, cellValue, out tempLastModified)) {
                        case RAMTypes.RecordUpdateStateType.Successful:
                            l[e.ColumnIndex, e.RowIndex].Tag = tempLastModified;
                            break;
                        case RAMTypes.RecordUpdateStateType.Unsuccessful:
                            MessageBox.Show(Utils.AppMessage("39"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            l[e.ColumnIndex, e.RowIndex].Value = origCellValue;
                            break;
                    }

                }
                else if (origCellValue != "" && cellValue != "") {
                    // A cell without a Tag has no known record, so the change is shown but not
                    // written.
                    if (l[e.ColumnIndex, e.RowIndex].Tag != null) {
                        // Update case
                        int tempLastModified = 0;
                        switch (DBHandler.updatePosition(new RAMTypes.PositionType(tid, l.Columns[e.ColumnIndex].Name, cellValue,
                                Convert.ToInt32(l[e.ColumnIndex, e.RowIndex].Tag)), out tempLastModified)) {
                            case RAMTypes.RecordUpdateStateType.Successful:
                                l[e.ColumnIndex, e.RowIndex].Tag = tempLastModified;
                                break;
                            case RAMTypes.RecordUpdateStateType.Unsuccessful:
                                MessageBox.Show(Utils.AppMessage("39"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                l[e.ColumnIndex, e.RowIndex].Value = origCellValue;
                                break;
                            case RAMTypes.RecordUpdateStateType.UpdatedByOtherUser:
                                MessageBox.Show(Utils.AppMessage("24"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                // FillGrid ends by setting registerChanges true, and the line at
                                // the end of this method sets it again.
                                FillGrid();
                                break;
                        }
                    }
                }
                else if (origCellValue != "" && cellValue == "") {
                    // Delete case
                    if (l[e.ColumnIndex, e.RowIndex].Tag != null) {
                        switch (DBHandler.deletePosition(new RAMTypes.PositionType(tid, l.Columns[e.ColumnIndex].Name, cellValue,
                                Convert.ToInt32(l[e.ColumnIndex, e.RowIndex].Tag)))) {
                            case RAMTypes.RecordUpdateStateType.Successful:
                                // Clearing Tag marks the language record as gone, so later text in
                                // this cell goes through the insert path.
                                l[e.ColumnIndex, e.RowIndex].Tag = null;
                                break;
                            case RAMTypes.RecordUpdateStateType.Unsuccessful:
                                MessageBox.Show(Utils.AppMessage("36"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                l[e.ColumnIndex, e.RowIndex].Value = origCellValue;
                                break;
                            case RAMTypes.RecordUpdateStateType.CannotDelete:
                                MessageBox.Show(DBHandler.getLastErrorMessage(), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                l[e.ColumnIndex, e.RowIndex].Value = origCellValue;
                                break;
                            case RAMTypes.RecordUpdateStateType.UpdatedByOtherUser:
                                MessageBox.Show(Utils.AppMessage("24"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                FillGrid();
                                break;
                        }
                    }
                }
                registerChanges = true;
            }
        }

        private void PositionsForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Moving focus away from the grid ends any cell edit still open in it before the form
            // closes.
            PositionsCloseButton.Focus();
        }

        /// <summary>
        /// Returns true only when the row has an id, the position is not in use, the user confirms,
        /// and every language record is deleted. A row that was never saved returns false.
        /// </summary>
        private bool DeleteRow(DataGridView dg, int curRow)
        {
            bool successfulDeletion = true;
            DataGridViewRow dr = dg.Rows[curRow];
            if (dr.Cells["PositionId"].Value != null) {
                int positionId = (int)dr.Cells["PositionId"].Value;
                if (DBHandler.positionIsUsed(positionId)) {
                    MessageBox.Show(DBHandler.getLastErrorMessage(), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                else if (MessageBox.Show(Utils.AppMessage("35"), Utils.AppMessage("RAM"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
                    // BeginTransaction
                    DBHandler.beginCollectiveTransaction();
                    // Skips the last cell, which is the id column, and cells with no value or no
                    // Tag. A Successful result matches no case, so the flag stays true.
                    for (int i = 0; i < (dr.Cells.Count - 1); i++) {
                        if (dr.Cells[i].Value != null && dr.Cells[i].Tag != null) {
                            switch (DBHandler.deletePosition(new RAMTypes.PositionType(positionId, dg.Columns[i].Name, "",
                                    Convert.ToInt32(dr.Cells[i].Tag)))) {
                                case RAMTypes.RecordUpdateStateType.Unsuccessful:
                                    MessageBox.Show(Utils.AppMessage("36"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    successfulDeletion = false;
                                    break;
                                case RAMTypes.RecordUpdateStateType.CannotDelete:
                                    MessageBox.Show(DBHandler.getLastErrorMessage(), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    successfulDeletion = false;
                                    break;
                                case RAMTypes.RecordUpdateStateType.UpdatedByOtherUser:
                                    MessageBox.Show(Utils.AppMessage("24"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    successfulDeletion = false;
                                    FillGrid();
                                    break;
                            }
                            // The first failure rolls back every delete made so far for this row.
                            if (!successfulDeletion) {
                                // RollbackTransaction
                                DBHandler.rollbackTransaction();
                                return false;
                            }
                        }
                    }
                    // CommitTransaction
                    DBHandler.commitTransaction();
                    successfulDeletion = true;
                }
                else successfulDeletion = false;
            }
            else successfulDeletion = false;

            return successfulDeletion;
        }

        private void DataGridView_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            DataGridView l = (DataGridView)sender;
            // The grid removes the row only when the database delete succeeded.
            e.Cancel = !DeleteRow(l, e.Row.Index);
        }

        private void MenuDeleteHandler(object sender, EventArgs e)
        {
            DataGridView l = PositionsDataGrid;
            // Select current row if not selected
            if (l.SelectedRows.Count == 0 && l.CurrentRow != null) {
                // When nothing is selected, the current row is selected, but only if it has been
                // saved with an id.
                if (l.CurrentRow.Cells["PositionId"].Value != null)
                    l.CurrentRow.Selected = true;
            }
            if (l.SelectedRows.Count > 0) {
                // Cycle through selected rows
                DataGridViewSelectedRowCollection dgvrc = l.SelectedRows;
                for (int i = 0; i < dgvrc.Count; i++) {
                    // Each selected, saved row is removed from the grid only after DeleteRow
                    // succeeds.
                    if (dgvrc[i].Index > -1 && dgvrc[i].Cells["PositionId"].Value != null && DeleteRow(l, dgvrc[i].Index))
                        l.Rows.Remove(l.Rows[dgvrc[i].Index]);
                }
            }
        }

        private void DataGridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            DataGridView l = (DataGridView)sender;

            // Row index -1 is the header row, so right-clicks there are ignored.
            if (e.RowIndex != -1 && e.Button == MouseButtons.Right) {
                // Column -1 is the row header, so the row's first cell is used instead.
                int colIndex = e.ColumnIndex == -1 ? 0 : e.ColumnIndex;
                if (l.SelectedRows.Count == 0) {
                    // An existing row selection is kept, so the menu's delete acts on all selected
                    // rows.
                    l.CurrentCell = l.Rows[e.RowIndex].Cells[colIndex]; //set the cell clicked on as current to see on which record the options apply
                }
                // The cursor's screen position is converted to grid coordinates, which Show
                // expects when given the grid. A new menu is built on each click.
                System.Drawing.Point ptScreen = l.PointToClient(Cursor.Position);
                ContextMenuStrip cms = new ContextMenuStrip {
                    Items = {
                        new ToolStripMenuItem(Utils.AppLabel("Delete", "136"), null, MenuDeleteHandler)
                    }
                };
                cms.Show(l, ptScreen);
            }
        }
    }
}
