/*
 * Edits measure category names per language in a grid backed by the database, with one row per
 * category id and one column per visible language, plus a hidden CategoryId column. On Load the
 * connection is checked, then FillGrid builds columns and rows, and labels and fonts are applied.
 * CellBeginEdit records a cell's old text and CellValueChanged turns each single-cell edit into an
 * insert, update or delete of one language entry, using the cell Tag as a last-modified stamp for
 * conflict checks. Whole-row deletion, from UserDeletingRow or the context menu, goes through
 * DeleteRow in one transaction. The registerChanges flag keeps programmatic cell writes from being
 * handled as user edits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;


namespace RAM
{
    public class MeasureCategoriesForm : Form
    {
        private IContainer components;


        /// <summary>
        /// Cell text captured when an edit starts, with a null cell read as empty; it selects
        /// insert, update or delete and is written back when an edit is rejected.
        /// </summary>
        private string origCellValue = "";

        /// <summary>
        /// False while FillGrid or CellValueChanged writes cells itself, so those writes are
        /// ignored by the edit handlers; it stays false until the first FillGrid finishes.
        /// </summary>
        private bool registerChanges;

        private DataGridView MeasureCategoriesDataGrid;
        private Button MeasureCategoriesCloseButton;

        public MeasureCategoriesForm()
        {
            InitializeComponent();
            Utils.KeepNewRowEntries(MeasureCategoriesDataGrid);
            Utils.RaiseUserDeletingRowOnDeleteKey(MeasureCategoriesDataGrid);
        }

        /// <summary>
        /// Clears and rebuilds the grid from Globals and the database; the CategoryId column must
        /// be added last, because the width loops and DeleteRow skip the final column by index.
        /// </summary>
        private void FillGrid()
        {
            MeasureCategoriesDataGrid.Rows.Clear();
            MeasureCategoriesDataGrid.Columns.Clear();
            MeasureCategoriesDataGrid.Refresh();

            bool found = false;

            // The current language sorts with key 0, so it normally comes first; the others follow
            // by DisplayOrder.
            var queryLangs =
                from l in Globals.AllLangs
                where l.Visible
                orderby (l.Code == Globals.CurrentLanguage ? 0 : l.DisplayOrder)
                select l;
            foreach (var lt in queryLangs)
                MeasureCategoriesDataGrid.Columns.Add(lt.Code, lt.Name);
            var queryLangs2 =
                from l in Globals.AllFileLangs
                where l.Visible
                orderby (l.Code == Globals.CurrentLanguage ? 0 : l.DisplayOrder)
                select l;
            // File languages are added only when no visible application language has the same
            // code, so a code such as one present in both lists gets a single column.
            foreach (var lt in queryLangs2)
            {
                found = false;
                var queryLangs3 =
                    from l in Globals.AllLangs
                    where l.Visible
                    select l;
                foreach (var lt2 in queryLangs3)
                    if (lt.Code == lt2.Code)
                    {
                        found = true;
                        break;
                    }
                if (!found)
                    MeasureCategoriesDataGrid.Columns.Add(lt.Code, lt.Name);
            }

            MeasureCategoriesDataGrid.Columns.Add("CategoryId", "Category Id");
            MeasureCategoriesDataGrid.Columns["CategoryId"].Visible = false;

            // Count - 1 leaves out the hidden CategoryId column.
            for (int i = 0; i < MeasureCategoriesDataGrid.Columns.Count - 1; i++)
                MeasureCategoriesDataGrid.Columns[i].Width = 200;

            // Example: three language columns give ColumnCount 4, so (4 - 1) * 200 + 100 = 700,
            // capped at the screen working width minus 200.
            int width = (MeasureCategoriesDataGrid.ColumnCount - 1) * 200 + 100;
            if (width < Screen.PrimaryScreen.WorkingArea.Width - 200)
                Width = width;
            else
                Width = Screen.PrimaryScreen.WorkingArea.Width - 200;

            // The button is anchored bottom-left, so it is placed by hand; with Width 700 its Left
            // becomes 300.
            MeasureCategoriesCloseButton.Left = Width/2 - 50;

            Height = 400;

            StartPosition = FormStartPosition.CenterParent;
            registerChanges = false;
            var result = DBHandler.readAllMeasureCategories("","");
            int lastId = -1;
            int rowIndex = -1;
            // Records are grouped only by comparing each CategoryId with the previous record's, so
            // entries of one category share a row only when they arrive next to each other; e.g.
            // (1,en), (1,fr), (2,en) fill two rows. Records whose LangCode has no column are
            // skipped.
            foreach (var mc in result)
                if (MeasureCategoriesDataGrid.Columns[mc.LangCode] != null)
                {
                    if (mc.CategoryId != lastId)
                    {
                        rowIndex++;
                        MeasureCategoriesDataGrid.Rows.Add();
                        MeasureCategoriesDataGrid.Rows[rowIndex].Cells["CategoryId"].Value = mc.CategoryId;
                    }
                    MeasureCategoriesDataGrid.Rows[rowIndex].Cells[mc.LangCode].Value = mc.Name;
                    // The Tag keeps the record's last-modified stamp, which updates and deletes
                    // pass back through Convert.ToInt32 for the conflict check.
                    MeasureCategoriesDataGrid.Rows[rowIndex].Cells[mc.LangCode].Tag = mc.LastModified.ToString();
                    lastId = mc.CategoryId;
                }
                    
            registerChanges = true;
        }

        private void SetFont()
        {
            Utils.SetFont(this);

            // The following lines setup the datagrid header's font and formatting
            MeasureCategoriesDataGrid.EnableHeadersVisualStyles = false;
            MeasureCategoriesDataGrid.ColumnHeadersDefaultCellStyle.ForeColor = Color.Blue;
            MeasureCategoriesDataGrid.ColumnHeadersDefaultCellStyle.Font =
                new Font(MeasureCategoriesDataGrid.Font, FontStyle.Bold);

            // Resize columns to content if they are smaller than their content size
            foreach (DataGridViewColumn c in MeasureCategoriesDataGrid.Columns)
            {
                int w = TextRenderer.MeasureText(c.HeaderText, MeasureCategoriesDataGrid.ColumnHeadersDefaultCellStyle.Font).Width;
                if (c.Width < w)
                    c.Width = w + 10;
            }
        }

        private void SetLabels()
        {
            Text = Utils.AppLabel("Measure Categories", "26c");
            MeasureCategoriesCloseButton.Text = Utils.AppLabel("Close", "104");
        }

        /// <summary>
        /// FillGrid runs before SetFont so the header-width loop sees the columns it created;
        /// without a connection a message is shown and the form closes.
        /// </summary>
        private void MeasureCategories_Load(object sender, EventArgs e)
        {
            if (DBHandler.isConnectedToDB())
            {
                FillGrid();
                SetLabels();
                SetFont();
            }
            else
            {
                MessageBox.Show(Utils.AppMessage("1"), Properties.Resources.ApplicationTitle + " v" + Properties.Resources.ApplicationVersion);
                Close();
            }
        }

        /// <summary>
        /// Only user edits after loading are recorded; the value is compared in CellValueChanged
        /// once the edit commits.
        /// </summary>
        private void DataGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (registerChanges)
            {
                var dataGridView = (DataGridView)sender;
                if (dataGridView[e.ColumnIndex, e.RowIndex].Value == null)
                    origCellValue = "";
                else
                    origCellValue = dataGridView[e.ColumnIndex, e.RowIndex].Value.ToString();
            }
        }

        /// <summary>
        /// Writes one language entry of one category to the database, choosing the action from the
        /// old and new text, and restores the old text when the database refuses.
        /// </summary>
        private void DataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (registerChanges)
            {
                // Turned off so the restoring writes below do not re-enter this handler; every
                // return path turns it back on.
                registerChanges = false;
                DataGridView dataGridView = (DataGridView)sender;
                int categoryId = 0;

                string currValue = "";
                if (dataGridView[e.ColumnIndex, e.RowIndex].Value != null)
                {
                    currValue = dataGridView[e.ColumnIndex, e.RowIndex].Value.ToString();
                    // A non-empty name may appear only once per language column; e.g. typing a
                    // name that another row already has in that column is rejected and the old
                    // text restored.
                    for (int r = 0; r < dataGridView.RowCount; r++ )
                        if (currValue != "" && r != e.RowIndex && dataGridView[e.ColumnIndex, r].Value != null && dataGridView[e.ColumnIndex, r].Value.ToString() == currValue)
                        {
                            MessageBox.Show(string.Format(Utils.AppMessage("29e"), currValue), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            dataGridView[e.ColumnIndex, e.RowIndex].Value = origCellValue;
                            registerChanges = true;
                            return;
                        }
                }
                // Get Category id
                if (dataGridView.Rows[e.RowIndex].Cells["CategoryId"].Value == null || dataGridView.Rows[e.RowIndex].Cells["CategoryId"].Value.ToString() == "")
                {
                    categoryId = DBHandler.getMaxCategoryId() + 1;
                    dataGridView.Rows[e.RowIndex].Cells["CategoryId"].Value = categoryId;
                }
                else
                    categoryId = (int)dataGridView.Rows[e.RowIndex].Cells["CategoryId"].Value;


                // Empty to non-empty inserts, non-empty to non-empty updates, and non-empty to
                // empty deletes; updates and deletes also need a Tag stamp, and other combinations
                // touch nothing in the database.
                if (origCellValue == "" && currValue != "")
                {
                    int lastModified = 0;
                    switch (DBHandler.insertMeasureCategory(categoryId, dataGridView.Columns[e.ColumnIndex].Name, currValue, out lastModified))
                    {
                        case RAMTypes.RecordUpdateStateType.Successful:
                            // The new stamp is stored so the next update of this cell passes the
                            // conflict check.
                            dataGridView[e.ColumnIndex, e.RowIndex].Tag = lastModified;
                            break;
                        case RAMTypes.RecordUpdateStateType.Unsuccessful:
                            MessageBox.Show(Utils.AppMessage("29f"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            dataGridView[e.ColumnIndex, e.RowIndex].Value = origCellValue;
                            break;
                    }
                }
                else if (origCellValue != "" && currValue != "" &&
                         dataGridView[e.ColumnIndex, e.RowIndex].Tag != null)
                {
                    int lastModified = 0;
                    switch (DBHandler.updateMeasureCategory(new RAMTypes.MeasureCategoryType(categoryId, dataGridView.Columns[e.ColumnIndex].Name, currValue, Convert.ToInt32(dataGridView[e.ColumnIndex, e.RowIndex].Tag)), out lastModified))
                    {
                        case RAMTypes.RecordUpdateStateType.Successful:
                            dataGridView[e.ColumnIndex, e.RowIndex].Tag = lastModified;
                            break;
                        case RAMTypes.RecordUpdateStateType.Unsuccessful:
                            MessageBox.Show(Utils.AppMessage("29f"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            dataGridView[e.ColumnIndex, e.RowIndex].Value = origCellValue;
                            break;
                        // Another user changed the record since it was loaded, so the whole grid
                        // is reloaded from the database instead of restoring the cell.
                        case RAMTypes.RecordUpdateStateType.UpdatedByOtherUser:
                            MessageBox.Show(Utils.AppMessage("24"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            FillGrid();
                            break;
                    }
                }
                else if (origCellValue != "" && currValue == "" &&
                         dataGridView[e.ColumnIndex, e.RowIndex].Tag != null)
                {
                    switch (DBHandler.deleteMeasureCategory(new RAMTypes.MeasureCategoryType(categoryId, dataGridView.Columns[e.ColumnIndex].Name, currValue, Convert.ToInt32(dataGridView[e.ColumnIndex, e.RowIndex].Tag))))
                    {
                        case RAMTypes.RecordUpdateStateType.Successful:
                            // Clearing the Tag means a later entry in this cell is handled as an
                            // insert.
                            dataGridView[e.ColumnIndex, e.RowIndex].Tag = null;
                            break;
                        case RAMTypes.RecordUpdateStateType.Unsuccessful:
                            MessageBox.Show(Utils.AppMessage("29c"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            dataGridView[e.ColumnIndex, e.RowIndex].Value = origCellValue;
                            break;
                        case RAMTypes.RecordUpdateStateType.CannotDelete:
                            MessageBox.Show(DBHandler.getLastErrorMessage(), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            dataGridView[e.ColumnIndex, e.RowIndex].Value = origCellValue;
                            break;
                        case RAMTypes.RecordUpdateStateType.UpdatedByOtherUser:
                            {
                            MessageBox.Show(Utils.AppMessage("24"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            FillGrid();
                            }
                            break;
                    }
                }
                registerChanges = true;
            }
        }

        /// <summary>
        /// Moving focus to the close button takes it off the grid so an open cell edit can end
        /// before the form closes.
        /// </summary>
        private void MeasureCategoriesForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            MeasureCategoriesCloseButton.Focus();
        }

        /// <summary>
        /// Returns true only when the row has a category id, the category is not in use, the user
        /// confirms, and every language entry is deleted and committed; otherwise the grid row must
        /// stay.
        /// </summary>
        private bool DeleteRow(DataGridView dg, int curRow)
        {
            bool ok = true;
            // Delete row
            DataGridViewRow row = dg.Rows[curRow];
            if (row.Cells["CategoryId"].Value != null)
            {
                int categoryId = (int)row.Cells["CategoryId"].Value;
                // Check if measure category is in use
                if (DBHandler.measureCategoryIsUsed(categoryId))
                {
                    MessageBox.Show(DBHandler.getLastErrorMessage(), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }
                // Confirm delete
                if (MessageBox.Show(Utils.AppMessage("29b"), Utils.AppMessage("RAM"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    DBHandler.beginCollectiveTransaction();
                    // Cells.Count - 1 skips CategoryId; only cells with both a value and a stamp
                    // exist in the database.
                    for (int c = 0; c < row.Cells.Count - 1; c++)
                    {
                        if (row.Cells[c].Value != null && row.Cells[c].Tag != null)
                        {
                            switch (DBHandler.deleteMeasureCategory(new RAMTypes.MeasureCategoryType(categoryId, dg.Columns[c].Name, "", Convert.ToInt32(row.Cells[c].Tag))))
                            {
                                case RAMTypes.RecordUpdateStateType.Unsuccessful:
                                    MessageBox.Show(Utils.AppMessage("29c"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                    ok = false;
                                    break;
                                case RAMTypes.RecordUpdateStateType.CannotDelete:
                                    MessageBox.Show(DBHandler.getLastErrorMessage(), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                    ok = false;
                                    break;
                                case RAMTypes.RecordUpdateStateType.UpdatedByOtherUser:
                                    MessageBox.Show(Utils.AppMessage("24"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    ok = false;
                                    FillGrid();
                                    break;
                            }
                            // Any failed entry rolls back the entries already deleted in this
                            // transaction, so a category is removed completely or not at all.
                            if(!ok)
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
                    ok = false;
            }
            else
                ok = false;
            return ok;
        }

        /// <summary>
        /// Cancelling keeps the row in the grid whenever DeleteRow did not delete it from the
        /// database.
        /// </summary>
        private void DataGridView_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            DataGridView dataGridView = (DataGridView)sender;
            e.Cancel = !DeleteRow(dataGridView, e.Row.Index);
        }

        private void MenuDeleteHandler(object sender, EventArgs e)
        {
            DataGridView dataGridView = MeasureCategoriesDataGrid;

            // With no selected rows, the current row is selected if it holds a category id, so the
            // menu also acts on a right-clicked cell.
            if (dataGridView.SelectedRows.Count == 0 && dataGridView.CurrentRow != null && dataGridView.CurrentRow.Cells["CategoryId"].Value != null)
                dataGridView.CurrentRow.Selected = true;
            if (dataGridView.SelectedRows.Count > 0)
            {
                DataGridViewSelectedRowCollection dgrs = dataGridView.SelectedRows;
                for (int r = 0; r < dgrs.Count; r++)
                {
                    if (dgrs[r].Index > -1 && dgrs[r].Cells["CategoryId"].Value != null && DeleteRow(dataGridView, dgrs[r].Index))
                        dataGridView.Rows.Remove(dataGridView.Rows[dgrs[r].Index]);
                }
            }
        }

        private void DataGridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Open context menu if mouse is right clicked
            DataGridView dataGridView = (DataGridView)sender;
            // Row index -1 is the header row, which gets no menu.
            if (e.RowIndex != -1)
            {
                if (e.Button == MouseButtons.Right)
                {
                    // A click on the row header gives column -1, so the first cell is used;
                    // setting CurrentCell gives MenuDeleteHandler a row when nothing is selected.
                    int col = (e.ColumnIndex == -1 ? 0 : e.ColumnIndex);
                    if (dataGridView.SelectedRows.Count == 0)
                        dataGridView.CurrentCell = dataGridView.Rows[e.RowIndex].Cells[col];
                    Point p = dataGridView.PointToClient(Cursor.Position);
                    // A new menu is built on each right click, with one Delete item calling
                    // MenuDeleteHandler.
                    ContextMenuStrip menu = new ContextMenuStrip
                    {
                        Items =
                        {
                            new ToolStripMenuItem(Utils.AppLabel("Delete", "136"), null, MenuDeleteHandler)
                        }
                    };
                    menu.Show(dataGridView, p);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid is anchored on all sides so it follows the Width set in FillGrid; the close
        /// button's Cancel result closes the form when shown as a dialog. The grid's four handlers
        /// and the form's Load and FormClosing handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MeasureCategoriesForm));
            this.MeasureCategoriesDataGrid = new System.Windows.Forms.DataGridView();
            this.MeasureCategoriesCloseButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.MeasureCategoriesDataGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // MeasureCategoriesDataGrid
            // 
            this.MeasureCategoriesDataGrid.AllowUserToOrderColumns = true;
            this.MeasureCategoriesDataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.MeasureCategoriesDataGrid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.MeasureCategoriesDataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.MeasureCategoriesDataGrid.Location = new System.Drawing.Point(3, 2);
            this.MeasureCategoriesDataGrid.Name = "MeasureCategoriesDataGrid";
            this.MeasureCategoriesDataGrid.Size = new System.Drawing.Size(638, 210);
            this.MeasureCategoriesDataGrid.TabIndex = 0;
            this.MeasureCategoriesDataGrid.CellBeginEdit
                += new System.Windows.Forms.DataGridViewCellCancelEventHandler(
                    this.DataGridView_CellBeginEdit);
            this.MeasureCategoriesDataGrid.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DataGridView_CellMouseDown);
            this.MeasureCategoriesDataGrid.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridView_CellValueChanged);
            this.MeasureCategoriesDataGrid.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(this.DataGridView_UserDeletingRow);
            // 
            // MeasureCategoriesCloseButton
            // 
            this.MeasureCategoriesCloseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.MeasureCategoriesCloseButton.AutoSize = true;
            this.MeasureCategoriesCloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.MeasureCategoriesCloseButton.Location = new System.Drawing.Point(247, 220);
            this.MeasureCategoriesCloseButton.Name = "MeasureCategoriesCloseButton";
            this.MeasureCategoriesCloseButton.Size = new System.Drawing.Size(118, 29);
            this.MeasureCategoriesCloseButton.TabIndex = 5;
            this.MeasureCategoriesCloseButton.Text = "Close";
            this.MeasureCategoriesCloseButton.UseVisualStyleBackColor = true;
            // 
            // MeasureCategoriesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(644, 261);
            this.Controls.Add(this.MeasureCategoriesCloseButton);
            this.Controls.Add(this.MeasureCategoriesDataGrid);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MeasureCategoriesForm";
            this.Text = "Measure Categories";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MeasureCategoriesForm_FormClosing);
            this.Load += new System.EventHandler(this.MeasureCategories_Load);
            ((System.ComponentModel.ISupportInitialize)(this.MeasureCategoriesDataGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
