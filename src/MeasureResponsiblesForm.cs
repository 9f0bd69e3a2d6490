/*
 * Shows the measure responsibles in an editable grid and saves each cell edit to the database as
 * it happens. The grid has one column per visible language and a hidden ResponsibleId column, and
 * each row holds one responsible. On load, FillGrid builds the columns and groups the database
 * records into rows. Each cell's Tag keeps the last-modified stamp of its record, and updates and
 * deletes send it back so the database can report a change made by someone else. CellBeginEdit
 * records the old text, and CellValueChanged compares it with the new text to choose insert,
 * update or delete. Removing a whole row, by the grid's row deletion or the context menu, goes
 * through DeleteRow, which deletes every language entry in one transaction.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace RAM
{
    public class MeasureResponsiblesForm : Form
    {
        #region ATTRIBUTES
        /// <summary>
        /// While false, CellBeginEdit and CellValueChanged do nothing. FillGrid clears it while
        /// loading rows so that filling cells causes no database writes. CellValueChanged clears it
        /// while it writes back reverted values or new ids, so its own assignments do not start it
        /// again.
        /// </summary>
        private bool registerChanges;
        /// <summary>
        /// Cell text at the moment editing began; an empty cell is recorded as "". The "" value is
        /// what makes CellValueChanged treat a first entry as an insert and a cleared cell as a
        /// delete.
        /// </summary>
        private string origCellValue = "";
        #endregion

        #region EVENTS


        public MeasureResponsiblesForm()
        {
            InitializeComponent();
            Utils.KeepNewRowEntries(MeasureResponsiblesDataGrid);
            Utils.RaiseUserDeletingRowOnDeleteKey(MeasureResponsiblesDataGrid);
        }

        #region GENERAL PURPOSE

        /// <summary>
        /// Rebuilds the grid from scratch: columns first, then the form's size, then one row per
        /// responsible from the database. It is also called again after an update conflict, so it
        /// must be able to run on a grid that already holds data.
        /// </summary>
        private void FillGrid()
        {
            MeasureResponsiblesDataGrid.Rows.Clear();
            MeasureResponsiblesDataGrid.Columns.Clear();
            MeasureResponsiblesDataGrid.Refresh();
            DataGridView dataGridView = MeasureResponsiblesDataGrid;
            bool loc_addColumn = false;
            // Add Columns
            foreach (RAMTypes.LanguageType lang in Globals.AllLangs.Where(l => l.Visible).OrderBy(l => (l.Code == Globals.CurrentLanguage ? 0 : l.DisplayOrder)))
            {
                dataGridView.Columns.Add(lang.Code, lang.Name);
            }

            // Languages from AllFileLangs get a column only when AllLangs has no visible language
            // with the same code. For example, with visible AllLangs en, de and file languages de,
            // fr, only fr is added here.
            foreach (RAMTypes.LanguageType lang in Globals.AllFileLangs.Where(l => l.Visible).OrderBy(l => (l.Code == Globals.CurrentLanguage ?  0 : l.DisplayOrder)))
            {
                loc_addColumn = false;
                foreach (RAMTypes.LanguageType l in Globals.AllLangs.Where(l => l.Visible))
                {
                    if(lang.Code == l.Code)
                    {
                        loc_addColumn = true;
                        break;
                    }
                }
                if (!loc_addColumn)
                {
                    dataGridView.Columns.Add(lang.Code, lang.Name);
                }
            }

            // ResponsibleId is added last. DeleteRow's loop and the width loop below both skip the
            // final column on the strength of this order.
            dataGridView.Columns.Add("ResponsibleId", "Responsible Id");
            dataGridView.Columns["ResponsibleId"].Visible = false;

            for (int i = 0; i < dataGridView.Columns.Count - 1; i++)
            {
                dataGridView.Columns[i].Width = 200;
            }

            // Form width covers 200 px per visible column plus 100 px of margin. For example,
            // three language columns plus ResponsibleId gives (4 - 1) * 200 + 100 = 700. The
            // result is capped at the screen's working width minus 200.
            int w = (dataGridView.ColumnCount - 1) * 200 + 100;

            if (w < Screen.PrimaryScreen.WorkingArea.Width - 200)
            {
                Width = w;
            }
            else
            {
                Width = Screen.PrimaryScreen.WorkingArea.Width - 200;
            }

            // Puts the button's left edge 50 px left of the form's middle, so the button is
            // roughly centred.
            MeasureResponsiblesCloseButton.Left = Width / 2 - 50;
            Height = 400;

            StartPosition = FormStartPosition.CenterParent;

            registerChanges = false;

            // Returns one record per responsible and language. Rows are formed by starting a new
            // row whenever ResponsibleId differs from the previous record, so records of one
            // responsible need to arrive next to each other. Otherwise that responsible is spread
            // over several rows.
            Collection<RAMTypes.MeasureResponsibleType> MeasureResponsibles = DBHandler.readAllMeasureResponsibles("", "");

            int lastResponsibleId = -1;
            int row = -1;

            // Add Values
            foreach (RAMTypes.MeasureResponsibleType measureResponsible in MeasureResponsibles)
            {
                // Records whose language has no column are skipped, and they do not advance the
                // row or lastResponsibleId.
                if (dataGridView.Columns[measureResponsible.LangCode] != null)
                {
                    if(measureResponsible.ResponsibleId != lastResponsibleId)
                    {
                        row++;
                        dataGridView.Rows.Add();
                        dataGridView.Rows[row].Cells["ResponsibleId"].Value = measureResponsible.ResponsibleId;
                    }
                    dataGridView.Rows[row].Cells[measureResponsible.LangCode].Value = measureResponsible.Name;
                    // The stamp is kept as text here. Later it is converted with Convert.ToInt32
                    // when it is sent to update or delete.
                    dataGridView.Rows[row].Cells[measureResponsible.LangCode].Tag = measureResponsible.LastModified.ToString();

                    lastResponsibleId = measureResponsible.ResponsibleId;
                }
            }

            registerChanges = true;
        }

        /// <summary>
        /// Applies the common font, then makes the headers bold and blue. It widens any column
        /// whose header text, in that bold font, is wider than the column, adding 10 px. It relies
        /// on FillGrid having created the columns first.
        /// </summary>
        private void SetFont()
        {
            Utils.SetFont(this);

            MeasureResponsiblesDataGrid.EnableHeadersVisualStyles = false;
            MeasureResponsiblesDataGrid.ColumnHeadersDefaultCellStyle.ForeColor = System.Drawing.Color.Blue;
            MeasureResponsiblesDataGrid.ColumnHeadersDefaultCellStyle.Font = new System.Drawing.Font(MeasureResponsiblesDataGrid.Font, System.Drawing.FontStyle.Bold);

            foreach (DataGridViewColumn column in MeasureResponsiblesDataGrid.Columns)
            {
                float l = TextRenderer.MeasureText(column.HeaderText, MeasureResponsiblesDataGrid.ColumnHeadersDefaultCellStyle.Font).Width;
                if (column.Width < l)
                {
                    column.Width = (int)l + 10;
                }
            }
        }

        /// <summary>
        /// Sets the window title and the button text from the localized label table.
        /// </summary>
        private void SetLabels()
        {
            Text = Utils.AppLabel("Measure Responsibles", "26f");
            MeasureResponsiblesCloseButton.Text = Utils.AppLabel("Close", "104");
        }

        #endregion

        #region UI HANDLING

        /// <summary>
        /// Fills the grid only when a database connection exists. Otherwise it shows the message
        /// and closes the form. The order matters because SetFont measures the header texts that
        /// FillGrid creates.
        /// </summary>
        private void MeasureResponsibles_Load(object sender, EventArgs e)
        {
            if (DBHandler.isConnectedToDB())
            {
                FillGrid();
                SetLabels();
                SetFont();
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(Utils.AppMessage("1"), RAM.Properties.Resources.ApplicationTitle + " v" + RAM.Properties.Resources.ApplicationVersion);
                this.Close();
            }
        }

        /// <summary>
        /// Remembers the cell's text before the user changes it. CellValueChanged uses it to choose
        /// the database action and to restore the cell when saving is refused or fails.
        /// </summary>
        private void DataGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (this.registerChanges)
            {
                DataGridView dataGridView = (DataGridView)sender;
                if (dataGridView[e.ColumnIndex, e.RowIndex].Value == null)
                {
                    this.origCellValue = "";
                }
                else
                {
                    this.origCellValue = dataGridView[e.ColumnIndex, e.RowIndex].Value.ToString();
                }
            }
        }

        /// <summary>
        /// Saves a single changed cell. The outcome depends on the old text, the new text and
        /// whether the cell's Tag holds a stamp. Old "" and new text gives an insert. Old text and
        /// new text with a Tag gives an update. Old text and new "" with a Tag gives a delete. Any
        /// other combination, including a change to a cell without a Tag, makes no database call.
        /// </summary>
        private void DataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (this.registerChanges)
            {
                // Cleared first, because setting ResponsibleId or restoring origCellValue below
                // raises this event again.
                this.registerChanges = false;

                DataGridView dataGridView = (DataGridView)sender;


                int loc_responsibleId = 0;
                string loc_name = "";
                if (dataGridView[e.ColumnIndex, e.RowIndex].Value != null)
                {
                    loc_name = dataGridView[e.ColumnIndex, e.RowIndex].Value.ToString();
                    for(int r = 0; r < dataGridView.RowCount; r++)
                    {
                        // The same non-empty name in the same language column on another row is
                        // rejected. The cell gets back its old text and nothing is written.
                        if(loc_name != "" && r != e.RowIndex && dataGridView[e.ColumnIndex, r].Value != null && dataGridView[e.ColumnIndex, r].Value.ToString() == loc_name)
                        {
                            MessageBox.Show(String.Format(Utils.AppMessage("29e"), loc_name), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            dataGridView[e.ColumnIndex, e.RowIndex].Value = this.origCellValue;
                            this.registerChanges = true;
                            return;
                        }    
                    }
                }

                // A row that has never been saved gets the database's highest id plus one, for
                // example 12 becomes 13. The id is stored in the hidden cell, so entries made
                // later in other languages on that row reuse it.
                if (dataGridView.Rows[e.RowIndex].Cells["ResponsibleId"].Value == null || dataGridView.Rows[e.RowIndex].Cells["ResponsibleId"].Value.ToString() == "")
                {
                    loc_responsibleId = DBHandler.getMaxResponsibleId() + 1;
                    dataGridView.Rows[e.RowIndex].Cells["ResponsibleId"].Value = loc_responsibleId;
                }
                else
                {
                    loc_responsibleId = (int)dataGridView.Rows[e.RowIndex].Cells["ResponsibleId"].Value;
                }
                // New value
                if (this.origCellValue == "" && loc_name != "")
                {
                    int loc_lastModified = 0;

                    // On success the new stamp goes into Tag, so a later edit of this cell is sent
                    // as an update. Result values not listed leave the cell as typed.
                    switch (DBHandler.insertMeasureResponsible(loc_responsibleId, dataGridView.Columns[e.ColumnIndex].Name, loc_name, out loc_lastModified))
                    {
                        case RAMTypes.RecordUpdateStateType.Successful:
                            {
                                dataGridView[e.ColumnIndex, e.RowIndex].Tag = loc_lastModified;
                                break;
                            }
                        case RAMTypes.RecordUpdateStateType.Unsuccessful:
                            {
                                MessageBox.Show(Utils.AppMessage("29f"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                dataGridView[e.ColumnIndex, e.RowIndex].Value = this.origCellValue;
                                break;
                            }
                    }
                }
                else if (this.origCellValue != "" && loc_name != "" && dataGridView[e.ColumnIndex, e.RowIndex].Tag != null)
                {// Update
                    int loc_lastModified = 0;

                    // Sends the stamp that was read or last written for this cell. On
                    // UpdatedByOtherUser the whole grid is reloaded and the typed value is
                    // dropped.
                    switch (DBHandler.updateMeasureResponsible(new RAMTypes.MeasureResponsibleType(loc_responsibleId, dataGridView.Columns[e.ColumnIndex].Name, loc_name, Convert.ToInt32(dataGridView[e.ColumnIndex, e.RowIndex].Tag)), out loc_lastModified))
                    {
                        case RAMTypes.RecordUpdateStateType.Successful:
                            {
                                dataGridView[e.ColumnIndex, e.RowIndex].Tag = loc_lastModified;
                                break;
                            }
                        case RAMTypes.RecordUpdateStateType.Unsuccessful:
                            {
                                MessageBox.Show(Utils.AppMessage("29f"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                dataGridView[e.ColumnIndex, e.RowIndex].Value = this.origCellValue;
                                break;
                            }
                        case RAMTypes.RecordUpdateStateType.UpdatedByOtherUser:
                            {
                                MessageBox.Show(Utils.AppMessage("24"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                FillGrid();
                                break;
                            }
                    }
                }
                else if (this.origCellValue != "" && loc_name == "" && dataGridView[e.ColumnIndex, e.RowIndex].Tag != null)
                {// Delete
                    // The record is identified by the id, the column's language code and the
                    // stored stamp. Clearing Tag on success means the cell no longer counts as
                    // saved. CannotDelete shows the database's own error text.
                    switch (DBHandler.deleteMeasureResponsible(new RAMTypes.MeasureResponsibleType(loc_responsibleId, dataGridView.Columns[e.ColumnIndex].Name, loc_name, Convert.ToInt32(dataGridView[e.ColumnIndex, e.RowIndex].Tag))))
                    {
                        case RAMTypes.RecordUpdateStateType.Successful:
                            dataGridView[e.ColumnIndex, e.RowIndex].Tag = null;
                            break;
                        case RAMTypes.RecordUpdateStateType.Unsuccessful:
                            MessageBox.Show(Utils.AppMessage("29c"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            dataGridView[e.ColumnIndex, e.RowIndex].Value = this.origCellValue;
                            break;
                        case RAMTypes.RecordUpdateStateType.CannotDelete:
                            MessageBox.Show(DBHandler.getLastErrorMessage(), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            dataGridView[e.ColumnIndex, e.RowIndex].Value = this.origCellValue;
                            break;
                        case RAMTypes.RecordUpdateStateType.UpdatedByOtherUser:
                            MessageBox.Show(Utils.AppMessage("24"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            FillGrid();
                            break;
                    }
                }


                // Turned back on after every path that reaches here, including after a reload by
                // FillGrid, which leaves it true anyway.
                this.registerChanges = true;
            }
        }


        /// <summary>
        /// Moving focus to the button takes focus away from the grid, so any cell still being
        /// edited leaves edit mode before the form closes.
        /// </summary>
        private void MeasureResponsiblesForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            MeasureResponsiblesCloseButton.Focus();
        }

        /// <summary>
        /// Returns true only when the row's entries were deleted in the database and the
        /// transaction was committed. Rows without a ResponsibleId, rows still in use, a "No"
        /// answer and any failed delete all return false, and then the grid row is kept.
        /// </summary>
        private bool DeleteRow(DataGridView dg, int curRow)
        {
            bool cancelDelete = true;
            DataGridViewRow dgr = dg.Rows[curRow];


            if (dgr.Cells["ResponsibleId"].Value != null)
            {
                int responsibleId = (int)dgr.Cells["ResponsibleId"].Value;
                // Checked before asking the user. When the responsible is still in use, the
                // database's error message is shown and nothing is deleted.
                if (DBHandler.measureResponsibleIsUsed(responsibleId))
                {
                    MessageBox.Show(DBHandler.getLastErrorMessage(), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }

                if (MessageBox.Show(Utils.AppMessage("29b"), Utils.AppMessage("RAM"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    DBHandler.beginCollectiveTransaction();
                    // Stops before the last cell, which is the ResponsibleId column. Only cells
                    // that have both a value and a stamp are deleted, because empty or unsaved
                    // cells have no record.
                    for (int c = 0; c < dgr.Cells.Count - 1; c++)
                    {
                        if (dgr.Cells[c].Value != null && dgr.Cells[c].Tag != null)
                        {
                            switch (DBHandler.deleteMeasureResponsible(new RAMTypes.MeasureResponsibleType(responsibleId, dg.Columns[c].Name, "", Convert.ToInt32(dgr.Cells[c].Tag))))
                            {
                                case RAMTypes.RecordUpdateStateType.Unsuccessful:
                                    MessageBox.Show(Utils.AppMessage("29c"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                    cancelDelete = false;
                                    break;
                                case RAMTypes.RecordUpdateStateType.CannotDelete:
                                    MessageBox.Show(DBHandler.getLastErrorMessage(), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                    cancelDelete = false;
                                    break;
                                case RAMTypes.RecordUpdateStateType.UpdatedByOtherUser:
                                    MessageBox.Show(Utils.AppMessage("24"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    cancelDelete = false;
                                    FillGrid();
                                    break;
                            }

                            // The first failing language rolls back the deletes already made for
                            // this row, so a responsible is never left half deleted.
                            if (!cancelDelete)
                            {
                                DBHandler.rollbackTransaction();
                                return false;
                            }
                        }
                    }
                    DBHandler.commitTransaction();
                    cancelDelete = true;
                }
                else
                {
                    cancelDelete = false;
                }
            }
            else
            {
                cancelDelete = false;
            }

            return cancelDelete;
        }
        /// <summary>
        /// Cancels the grid's own row removal unless DeleteRow deleted the row in the database.
        /// </summary>
        private void DataGridView_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            DataGridView currDataGridView = (DataGridView)sender;
            e.Cancel = !DeleteRow(currDataGridView, e.Row.Index);
        }

        /// <summary>
        /// Context-menu delete. When no row is selected, the current row is selected first, but
        /// only if it has a ResponsibleId. Each selected row that has an id is then passed to
        /// DeleteRow, and it is removed from the grid only when that returns true.
        /// </summary>
        private void MenuDeleteHandler(Object sender, EventArgs e)
        {
            DataGridView currDataGridView = MeasureResponsiblesDataGrid;

            if (currDataGridView.SelectedRows.Count == 0 && currDataGridView.CurrentRow != null && currDataGridView.CurrentRow.Cells["ResponsibleId"].Value != null)
            {
                currDataGridView.CurrentRow.Selected = true;
            }

            if (currDataGridView.SelectedRows.Count > 0)
            {
                DataGridViewSelectedRowCollection selectedRowsCollection = currDataGridView.SelectedRows;
                for (int r = 0; r < selectedRowsCollection.Count; r++)
                {
                    if (selectedRowsCollection[r].Index > -1)
                    {
                        if (selectedRowsCollection[r].Cells["ResponsibleId"].Value != null && DeleteRow(currDataGridView, selectedRowsCollection[r].Index))
                        {
                            currDataGridView.Rows.Remove(currDataGridView.Rows[selectedRowsCollection[r].Index]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens a one-item Delete menu at the cursor on a right-click inside a data row; clicks on
        /// the column header, where RowIndex is -1, are ignored.
        /// </summary>
        private void DataGridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            DataGridView dataGridView = (DataGridView)sender;
            if (e.RowIndex != -1 && e.Button == MouseButtons.Right)
            {
                // A click on the row header has ColumnIndex -1, so the first column is used
                // instead.
                int colIndex = (e.ColumnIndex == -1 ? 0 : e.ColumnIndex);
                // When nothing is selected, the clicked row is made current, so MenuDeleteHandler
                // acts on that row.
                if (dataGridView.SelectedRows.Count == 0)
                {
                    dataGridView.CurrentCell = dataGridView.Rows[e.RowIndex].Cells[colIndex];
                }
                
                System.Drawing.Point point = dataGridView.PointToClient(Cursor.Position);
                var contextMenu = new ContextMenuStrip
                {
                    Items = { new ToolStripMenuItem(Utils.AppLabel("Delete", "136"), null, MenuDeleteHandler) }
                };
                contextMenu.Show(dataGridView, point);
            }
        }
        #endregion
        #endregion

        #region COMPONENTS AND THEIR BASIC HANDLING
        //------------------------------------------------------------
        // COMPONENTS AND THEIR BASIC HANDLING
        //------------------------------------------------------------

        // Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container before the base form's resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        // Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The grid's event handlers are attached in InitializeComponent, and FillGrid creates its
        /// columns at load time.
        /// </summary>
        private System.Windows.Forms.DataGridView MeasureResponsiblesDataGrid;
        private System.Windows.Forms.Button MeasureResponsiblesCloseButton;

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        private void InitializeComponent()
        {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MeasureResponsiblesForm));
        this.MeasureResponsiblesDataGrid = new System.Windows.Forms.DataGridView();
        this.MeasureResponsiblesCloseButton = new System.Windows.Forms.Button();
        ((System.ComponentModel.ISupportInitialize)(this.MeasureResponsiblesDataGrid)).BeginInit();
        this.SuspendLayout();
        // 
        // MeasureResponsiblesDataGrid
        // 
        this.MeasureResponsiblesDataGrid.AllowUserToOrderColumns = true;
        this.MeasureResponsiblesDataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.MeasureResponsiblesDataGrid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
        this.MeasureResponsiblesDataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        this.MeasureResponsiblesDataGrid.Location = new System.Drawing.Point(3, 2);
        this.MeasureResponsiblesDataGrid.Name = "MeasureResponsiblesDataGrid";
        this.MeasureResponsiblesDataGrid.Size = new System.Drawing.Size(638, 210);
        this.MeasureResponsiblesDataGrid.TabIndex = 0;
        this.MeasureResponsiblesDataGrid.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.DataGridView_CellBeginEdit);
        this.MeasureResponsiblesDataGrid.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DataGridView_CellMouseDown);
        this.MeasureResponsiblesDataGrid.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridView_CellValueChanged);
        this.MeasureResponsiblesDataGrid.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(this.DataGridView_UserDeletingRow);
        // 
        // MeasureResponsiblesCloseButton
        // 
        this.MeasureResponsiblesCloseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.MeasureResponsiblesCloseButton.AutoSize = true;
        this.MeasureResponsiblesCloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.MeasureResponsiblesCloseButton.Location = new System.Drawing.Point(247, 220);
        this.MeasureResponsiblesCloseButton.Name = "MeasureResponsiblesCloseButton";
        this.MeasureResponsiblesCloseButton.Size = new System.Drawing.Size(118, 29);
        this.MeasureResponsiblesCloseButton.TabIndex = 5;
        this.MeasureResponsiblesCloseButton.Text = "Close";
        this.MeasureResponsiblesCloseButton.UseVisualStyleBackColor = true;
        // 
        // MeasureResponsibles
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(644, 261);
        this.Controls.Add(this.MeasureResponsiblesCloseButton);
        this.Controls.Add(this.MeasureResponsiblesDataGrid);
        this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        this.Name = "MeasureResponsiblesForm";
        this.Text = "Measure Responsible Persons";
        this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MeasureResponsiblesForm_FormClosing);
        this.Load += new System.EventHandler(this.MeasureResponsibles_Load);
        ((System.ComponentModel.ISupportInitialize)(this.MeasureResponsiblesDataGrid)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
        }
    }
    #endregion
}
