/*
 * Builds and drives the per-hazard panels of a risk assessment, where each hazard slot owns a
 * factors grid, a hazard combo box and a factor combo box, all kept in parallel lists addressed by
 * one slot index. FillAFactorsGrid builds a slot's grid from stored RA-hazard-factor rows and
 * appends its factor combo. Clicking the name cell overlays that combo on the cell, and choosing,
 * changing or clearing a value inserts, updates or deletes the stored link. The hazard combo works
 * the same way for the hazard itself. The flags factorsComboAct and hazardsComboAct are turned off
 * while lists are rebound so that the selection handlers ignore programmatic changes.
 */
using Microsoft.Reporting.WinForms;
using static RAM.RAMTypes;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Management;
using System.Windows.Forms;

namespace RAM
{
    public partial class MainForm : Form
    {
        #region COMBOBOXES RAHAZARDS
        /// <summary>
        /// Sets up the factors grid at slot index, with fresh columns, fonts and handlers, and
        /// loads the factors linked to raId and hazardId. It then appends a new combo box to
        /// aFactorsComboBox and reads it back as aFactorsComboBox[index], so the list must hold
        /// exactly index entries before the call, and slots must be built in ascending order.
        /// </summary>
        private void FillAFactorsGrid(int raId, int hazardId, int index, bool enabled)
        {
            aFactorsDataGrid[index].ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            aFactorsDataGrid[index].AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            aFactorsDataGrid[index].Location = new Point(0, 0);
            aFactorsDataGrid[index].Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
            aFactorsDataGrid[index].RowHeadersWidth = 25;
            aFactorsDataGrid[index].Size = new Size(200, 100);
            aFactorsDataGrid[index].TabIndex = 0;
            aFactorsDataGrid[index].StandardTab = true;
            aFactorsDataGrid[index].BackgroundColor = Globals.ABackColor;
            aFactorsDataGrid[index].BorderStyle = BorderStyle.None;
            // The handlers read this Tag back with Convert.ToInt32 to find the matching entries in
            // the parallel per-slot lists.
            aFactorsDataGrid[index].Tag = index.ToString();
            aFactorsDataGrid[index].AllowUserToAddRows = enabled;
            aFactorsDataGrid[index].AllowUserToDeleteRows = enabled;
            // Rows are cleared before columns, so the grid is empty before the column set is
            // rebuilt.
            aFactorsDataGrid[index].Rows.Clear();
            aFactorsDataGrid[index].Columns.Clear();
            aFactorsDataGrid[index].Refresh();
            // MODIFICA STILE aFactorsDataGrid
            aFactorsDataGrid[index].EnableHeadersVisualStyles = false;
            aFactorsDataGrid[index].ColumnHeadersDefaultCellStyle.ForeColor = System.Drawing.Color.Blue;
            aFactorsDataGrid[index].ColumnHeadersDefaultCellStyle.Font = new System.Drawing.Font(aFactorsDataGrid[index].Font, FontStyle.Bold);
            // Rebuilds the header font at Globals.CurrentFontSize while keeping the family and the
            // bold style set on the line above. The cell font below takes a regular version of
            // that same font.
            aFactorsDataGrid[index].ColumnHeadersDefaultCellStyle.Font = new Font(aFactorsDataGrid[index].ColumnHeadersDefaultCellStyle.Font.FontFamily,Globals.CurrentFontSize, aFactorsDataGrid[index].ColumnHeadersDefaultCellStyle.Font.Style);
            aFactorsDataGrid[index].Font = new System.Drawing.Font(aFactorsDataGrid[index].ColumnHeadersDefaultCellStyle.Font, FontStyle.Regular);
            #region CellEvents
            // Handlers that let the user pick, edit or delete factors are attached only to
            // editable grids. Resize, width and row-count handlers further down are attached in
            // both cases.
            if (enabled)
            {
                aFactorsDataGrid[index].CellClick += new DataGridViewCellEventHandler(aFactorsDataGrid_CellClick);
                aFactorsDataGrid[index].CellValueChanged += new DataGridViewCellEventHandler(aFactorsDataGrid_CellValueChanged);
                aFactorsDataGrid[index].CellMouseDown += new DataGridViewCellMouseEventHandler(aFactorsDataGrid_CellMouseDown);
                aFactorsDataGrid[index].RowHeaderMouseClick += new DataGridViewCellMouseEventHandler(aFactorsDataGrid_CellMouseDown);
                aFactorsDataGrid[index].Enter += new EventHandler(aFactorsDataGrid_Enter);
                aFactorsDataGrid[index].UserDeletingRow += new DataGridViewRowCancelEventHandler(aFactorsDataGrid_UserDeletingRow);
                // Routes the Delete key through the same UserDeletingRow path as other deletions,
                // so the handler attached above also covers keyboard deletes.
                Utils.RaiseUserDeletingRowOnDeleteKey(aFactorsDataGrid[index]);
            }
            aFactorsDataGrid[index].Resize += new EventHandler(aFactorsDataGrid_Resize);
            aFactorsDataGrid[index].ColumnWidthChanged += new DataGridViewColumnEventHandler(aFactorsDataGrid_ColumnWidthChanged);
            aFactorsDataGrid[index].RowsAdded += new DataGridViewRowsAddedEventHandler(aRADataGrid_RowsAdded);
            aFactorsDataGrid[index].RowsRemoved += new DataGridViewRowsRemovedEventHandler(aRADataGrid_RowsRemoved);
            #endregion

            #region createColumn
            #region columnHazard
            // Headers stay hidden. The width loop further down still measures the header text and
            // widens narrow columns to fit it.
            aFactorsDataGrid[index].ColumnHeadersVisible = false;
            // FactorName is the only visible column. Id, RAId, HazardId, FactorId and LastModified
            // are hidden and carry the keys that the combo handler needs to insert, update or
            // delete the stored link.
            aFactorsDataGrid[index].Columns.Add("FactorName", Utils.AppLabel("Factor","90")); 
            aFactorsDataGrid[index].Columns.Add("Id", "Id");
            aFactorsDataGrid[index].Columns["Id"].Visible = false;
            aFactorsDataGrid[index].Columns.Add("RAId", "RAId");
            aFactorsDataGrid[index].Columns["RAId"].Visible = false;
            aFactorsDataGrid[index].Columns.Add("HazardId", "HazardId");
            aFactorsDataGrid[index].Columns["HazardId"].Visible = false;
            aFactorsDataGrid[index].Columns.Add("FactorId", "HazardId");
            aFactorsDataGrid[index].Columns["FactorId"].Visible = false;
            aFactorsDataGrid[index].Columns.Add("LastModified", "LastModified");
            aFactorsDataGrid[index].Columns["LastModified"].Visible = false;
            // The name cell is read-only because changes go through the overlaid factor combo,
            // which writes the value back into the cell.
            aFactorsDataGrid[index].Columns["FactorName"].ReadOnly = true;
            #endregion
            #endregion

            aFactorsComboBox.Add(new ComboBox());
            // A negative hazardId means the slot has no hazard yet, so the grid is left with no
            // stored rows.
            if (hazardId > -1)
            {
                Collection<RAHazardFactorType> aRAHazardFactors = DBHandler.readRAHazardFactors(raId, hazardId, Globals.CurrentLanguage, "");
                aFactorsDataGrid[index].Rows.Clear();
                // n follows the index of the row just added. It starts at -1 and is raised after
                // each Add, so the first factor lands in row 0.
                int n = -1;
                foreach (RAHazardFactorType rhaz in aRAHazardFactors)
                {
                    aFactorsDataGrid[index].Rows.Add();
                    n++;
                    aFactorsDataGrid[index].Rows[n].Cells["Id"].Value = rhaz.Id;
                    aFactorsDataGrid[index].Rows[n].Cells["RAId"].Value = rhaz.RAId;
                    aFactorsDataGrid[index].Rows[n].Cells["HazardId"].Value = rhaz.HazardId;
                    aFactorsDataGrid[index].Rows[n].Cells["FactorId"].Value = rhaz.FactorId;
                    aFactorsDataGrid[index].Rows[n].Cells["FactorName"].Value = rhaz.FactorName;
                    aFactorsDataGrid[index].Rows[n].Cells["LastModified"].Value= rhaz.LastModified;
                }
            }
            // Sizes the grid to its panel minus 2 pixels and the name column 50 pixels narrower
            // than that. For example, a 400-pixel panel gives a 398-pixel grid and a 348-pixel
            // column.
            aFactorsDataGrid[index].Width = this.assessmentPanel[index][1].Width - 2;
            aFactorsDataGrid[index].Columns["FactorName"].Width = aFactorsDataGrid[index].Width - 50;
            aRADataGrid_RowsAddedOrRemoved(aFactorsDataGrid[index]);
            foreach (DataGridViewColumn column in aFactorsDataGrid[index].Columns)
            {
                // Any column narrower than its header text is widened to the measured text width
                // plus 10 pixels.
                int colw = TextRenderer.MeasureText(column.HeaderText, aFactorsDataGrid[index].ColumnHeadersDefaultCellStyle.Font).Width;
                if (column.Width < colw)
                {
                    column.Width = (int)colw + 10;
                }
            }
            // The combo is placed on the same panel as the grid, so displayAFactorsCombo can
            // position it with the grid's Left and Top plus the cell rectangle.
            this.assessmentPanel[index][1].Controls.Add(aFactorsComboBox[index]);
            this.assessmentPanel[index][1].LocationChanged += new EventHandler(factorsPanel_LocationChanged);
            aFactorsComboBox[index].DropDownStyle = ComboBoxStyle.DropDown;
            aFactorsComboBox[index].FormattingEnabled = true;
            aFactorsComboBox[index].TabIndex = 14;
            // Hidden until displayAFactorsCombo shows it over a clicked name cell.
            aFactorsComboBox[index].Visible = false;
            aFactorsComboBox[index].Tag = index.ToString();
            aFactorsComboBox[index].AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            aFactorsComboBox[index].AutoCompleteSource = AutoCompleteSource.ListItems;
            aFactorsComboBox[index].Font = new System.Drawing.Font("Microsoft Sans Serif", Globals.CurrentFontSize, FontStyle.Regular, GraphicsUnit.Point, ((byte)(161)));
            aFactorsComboBox[index].SelectedIndexChanged += new System.EventHandler(aFactorsComboBox_SelectedIndexChanged);
            aFactorsComboBox[index].Leave += new System.EventHandler(aFactorsComboBox_Leave);
            aFactorsComboBox[index].DropDown += aComboBox_DropDown;
            aFactorsComboBox[index].DropDownClosed += aFactorsComboBox_DropDownClosed;
        }
        /// <summary>
        /// Shows the factor picker over a cell, but only for column 0 of a real row and only when
        /// the slot's hazard combo has a value of 0 or more. It lists only the factors of that
        /// hazard not yet linked to the current assessment. If nothing is left to offer, the combo
        /// is not shown and factorsComboAct stays false.
        /// </summary>
        private void displayAFactorsCombo(DataGridView dg, int rowIndex, int columnIndex)
        {
            int index = Convert.ToInt32(dg.Tag);
            int hazardId = Convert.ToInt32(aHazardComboBox[index].SelectedValue);
            if (hazardId >= 0 && rowIndex >= 0 && columnIndex == 0)
            {
                // Stores the edited row for the slot, because
                // aFactorsComboBox_SelectedIndexChanged gets only the combo and relies on this
                // value to find its row.
                currentFactorRow[index] = rowIndex;
                Dictionary<string, int> dict = new Dictionary<string, int>();
                // Kept false while the list is rebound, so the selection changes caused by setting
                // DataSource and SelectedValue are ignored by the selection handler.
                factorsComboAct = false;
                string factorCond = "";
                string factorIdFilter = "";
                if (dg.Rows[rowIndex].Cells["FactorId"].Value != null)
                {
                    int factorIdt = Convert.ToInt32(dg.Rows[rowIndex].Cells["FactorId"].Value);
                    // The row's own factor is left out of the exclusion, so it stays in the list
                    // and can be shown as selected.
                    if (factorIdt != -1)
                    {
                        factorIdFilter = " AND FactorId <> " + factorIdt.ToString();
                    }
                }
                // Example with currentRAId 5, hazard 3 and row factor 7: " FactorId NOT IN (SELECT
                // FactorId FROM RAHazardFactors WHERE RAId=5 AND HazardId=3 AND FactorId <> 7)".
                // This hides every factor already linked to that hazard except 7.
                factorCond = " FactorId NOT IN " +
            "   (SELECT FactorId " +
            "      FROM RAHazardFactors" +
            "      WHERE RAId=" + currentRAId.ToString() +
            "       AND HazardId=" + hazardId.ToString() + factorIdFilter + ")";
                Collection<HazardFactorType> hazFactors = DBHandler.readHazardFactors(Convert.ToInt32(aHazardComboBox[index].SelectedValue), Globals.CurrentLanguage, factorCond);
                if (hazFactors.Count > 0)
                {
                    for (int r = 0; r < hazFactors.Count; r++)
                    {
                        // Names are dictionary keys, so a repeated name throws and is skipped by
                        // the empty catch, and the first factor with that name wins.
                        try
                        {
                            dict.Add(hazFactors[r].Name, hazFactors[r].FactorId);
                        }
                        catch { }
                    }
                    // Binds the name-to-id pairs so that the text shows the name (Key) and
                    // SelectedValue yields the factor id (Value).
                    aFactorsComboBox[index].DataSource = new BindingSource(dict, null);
                    aFactorsComboBox[index].DisplayMember = "Key";
                    aFactorsComboBox[index].ValueMember = "Value";
                    // The cell rectangle is relative to the grid, so the grid's own offset within
                    // the panel is added to lay the combo exactly over the cell.
                    Rectangle rect = dg.GetCellDisplayRectangle(columnIndex, rowIndex, true);
                    aFactorsComboBox[index].Left = dg.Left + rect.Left;
                    aFactorsComboBox[index].Top = dg.Top + rect.Top;
                    aFactorsComboBox[index].Width = rect.Width;
                    aFactorsComboBox[index].Height = rect.Height;

                    // Preselects the row's current factor. For a new row with no FactorId the
                    // value converts to 0.
                    aFactorsComboBox[index].SelectedValue = Convert.ToInt32(dg.Rows[rowIndex].Cells["FactorId"].Value);
                    aFactorsComboBox[index].Visible = true;
                    aFactorsComboBox[index].BringToFront();
                    aFactorsComboBox[index].Focus();
                    factorsComboAct = true;
                }
            }
        }
        /// <summary>
        /// Every cell click goes to displayAFactorsCombo, which itself ignores clicks outside
        /// column 0 and header clicks (row index -1).
        /// </summary>
        private void aFactorsDataGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView aRAMeasuresDataGrid = (DataGridView)sender;
            displayAFactorsCombo(aRAMeasuresDataGrid, e.RowIndex, e.ColumnIndex);
        }
        /// <summary>
        /// Saves the user's factor choice for the row in currentFactorRow. An unsaved row (null
        /// RAId) gets an insert, a saved row gets an update, and an emptied selection on a saved
        /// row asks for confirmation and then deletes. When factorsComboAct is false, the change is
        /// ignored.
        /// </summary>
        private void aFactorsComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;

            int gridIndex = Convert.ToInt32(comboBox.Tag);
            if (factorsComboAct)
            {
                // SelectedItem is null when the typed text matches no entry; in that case a
                // default pair is used.
                KeyValuePair<string, int> selKvp = comboBox.SelectedItem != null ? (KeyValuePair<string, int>)comboBox.SelectedItem : new KeyValuePair<string, int>();
                if (comboBox.SelectedIndex > -1)
                {
                    // A null RAId marks a row that has not yet been stored.
                    if (aFactorsDataGrid[gridIndex].Rows[currentFactorRow[gridIndex]].Cells["RAId"].Value == null)
                    {
                        int rowId = 0;
                        // insertRAHazardFactor returns through rowId the value kept in the hidden
                        // LastModified cell, which later update and delete calls pass back.
                        DBHandler.insertRAHazardFactor(currentRAId, Convert.ToInt32(aHazardComboBox[gridIndex].SelectedValue), Convert.ToInt32(comboBox.SelectedValue), ref rowId);
                        aFactorsDataGrid[gridIndex].Rows[currentFactorRow[gridIndex]].Cells["FactorId"].Value = selKvp.Value;
                        aFactorsDataGrid[gridIndex].Rows[currentFactorRow[gridIndex]].Cells["FactorName"].Value = selKvp.Key;
                        aFactorsDataGrid[gridIndex].Rows[currentFactorRow[gridIndex]].Cells["RAId"].Value = currentRAId;
                        aFactorsDataGrid[gridIndex].Rows[currentFactorRow[gridIndex]].Cells["HazardId"].Value = (int)aHazardComboBox[gridIndex].SelectedValue;
                        aFactorsDataGrid[gridIndex].Rows[currentFactorRow[gridIndex]].Cells["LastModified"].Value = rowId;
                        aFactorsDataGrid[gridIndex].CurrentCell = aFactorsDataGrid[gridIndex].Rows[currentFactorRow[gridIndex]].Cells["FactorName"];
                        // Marks the current cell dirty and then clean right after setting the
                        // values in code.
                        aFactorsDataGrid[gridIndex].NotifyCurrentCellDirty(true);
                        aFactorsDataGrid[gridIndex].NotifyCurrentCellDirty(false);

                        // Row count is taken before any insert. With 3 rows and row 2 edited, a
                        // row is inserted at position 3, and the picker then reopens on row 2
                        // (currentRow - 1).
                        int currentRow = aFactorsDataGrid[gridIndex].Rows.Count;
                        if (currentFactorRow[gridIndex] == currentRow - 1)
                        {
                            aFactorsDataGrid[gridIndex].Rows.Insert(currentRow);
                        }
                        displayAFactorsCombo(aFactorsDataGrid[gridIndex], currentRow - 1, 0);
                        return;
                    }
                    else
                    {
                        if (aFactorsDataGrid[gridIndex].Rows[currentFactorRow[gridIndex]].Cells["RAId"].Value != null)
                        {
                            // The row still holds the old FactorId here. It goes into rhazf, while
                            // the new id is passed separately, so the update can find the stored
                            // link before it changes.
                            RAHazardFactorType rhazf = new RAHazardFactorType(-1,
                                currentRAId,
                                Convert.ToInt32(aHazardComboBox[gridIndex].SelectedValue),
                                Convert.ToInt32(aFactorsDataGrid[gridIndex].Rows[currentFactorRow[gridIndex]].Cells["FactorId"].Value),
                                selKvp.Key,
                                Convert.ToInt32(aFactorsDataGrid[gridIndex].Rows[currentFactorRow[gridIndex]].Cells["LastModified"].Value));
                            DBHandler.updateRAHazardFactor(ref rhazf, Convert.ToInt32(comboBox.SelectedValue));
                            aFactorsDataGrid[gridIndex].Rows[currentFactorRow[gridIndex]].Cells["FactorId"].Value = selKvp.Value;
                            aFactorsDataGrid[gridIndex].Rows[currentFactorRow[gridIndex]].Cells["FactorName"].Value = selKvp.Key;
                            // updateRAHazardFactor fills rhazf.LastModified through ref, and that
                            // value is copied back into the hidden cell for the next change.
                            aFactorsDataGrid[gridIndex].Rows[currentFactorRow[gridIndex]].Cells["LastModified"].Value = rhazf.LastModified;
                            aFactorsDataGrid[gridIndex].NotifyCurrentCellDirty(true);
                            aFactorsDataGrid[gridIndex].NotifyCurrentCellDirty(false);
                            return;
                        }
                    }
                }
                else
                {
                    // SelectedIndex -1 means the entry was cleared or typed to a name not in the
                    // list. For a stored row this asks whether to remove the factor.
                    if (aFactorsDataGrid[gridIndex].Rows[currentFactorRow[gridIndex]].Cells["RAId"].Value != null)
                    {
                        // The confirmation text is built by inserting the row's current factor
                        // name into application message "109".
                        if (MessageBox.Show(string.Format(Utils.AppMessage("109"), aFactorsDataGrid[gridIndex].Rows[currentFactorRow[gridIndex]].Cells["FactorName"].Value.ToString()),
                                Utils.AppMessage("RAM"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            DBHandler.deleteRAHazardFactor(new RAHazardFactorType(-1,
                                                                                currentRAId,
                                                                                Convert.ToInt32(aHazardComboBox[gridIndex].SelectedValue),
                                                                                Convert.ToInt32(aFactorsDataGrid[gridIndex].Rows[currentFactorRow[gridIndex]].Cells["FactorId"].Value),
                                                                                selKvp.Key,
                                                                                Convert.ToInt32(aFactorsDataGrid[gridIndex].Rows[currentFactorRow[gridIndex]].Cells["LastModified"].Value)));
                            // The grid row is removed only after the database delete call, and
                            // only if the user answered Yes.
                            aFactorsDataGrid[gridIndex].Rows.RemoveAt(currentFactorRow[gridIndex]);

                        }
                    }
                }
            }
        }
        #endregion
        #region COMBOBOXES RAHAZARDS
        /// <summary>
        /// After a Yes to message "78", removes the hazard slot at currentHazardRow and returns
        /// true. A No changes nothing and returns false. The database record is deleted only for a
        /// stored slot (index below aRAHazards.Count). Every per-slot list then drops the same
        /// index so that the lists stay aligned, and FillAssessmentData rebuilds the panels.
        /// </summary>
        private bool deleteRAHazard(int currentHazardRow)
        {
            if (MessageBox.Show(Utils.AppMessage("78"), Utils.AppMessage("RAM"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                if (currentHazardRow < aRAHazards.Count)
                {
                    DBHandler.deleteRAHazard(aRAHazards[currentHazardRow], true);
                    aRAHazards.RemoveAt(currentHazardRow);
                }
                aFactorsDataGrid.RemoveAt(currentHazardRow);
                aMeasuresDataGrid.RemoveAt(currentHazardRow);
                aEvaluationsDataGrid.RemoveAt(currentHazardRow);
                aHazardComboBox.RemoveAt(currentHazardRow);
                aFactorsComboBox.RemoveAt(currentHazardRow);
                aMeasuresComboBox.RemoveAt(currentHazardRow);
                aResponsiblesComboBox.RemoveAt(currentHazardRow);
                aPositionsComboBox.RemoveAt(currentHazardRow);
                aSeveritiesComboBox.RemoveAt(currentHazardRow);
                aLikelihoodComboBox.RemoveAt(currentHazardRow);
                // The exposure combo lists are removed from only when
                // Globals.MethodologyParameters is 3, the same case for both lists.
                if (Globals.MethodologyParameters == 3)
                {
                    aExposuresComboBox.RemoveAt(currentHazardRow);
                }
                aRAObjSeveritiesComboBox.RemoveAt(currentHazardRow);
                aRAObjLikelihoodComboBox.RemoveAt(currentHazardRow);
                if (Globals.MethodologyParameters == 3)
                {
                    aRAObjExposuresComboBox.RemoveAt(currentHazardRow);
                }
                assessmentPanel.RemoveAt(currentHazardRow);
                FillAssessmentData(currentRAId, true);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Handles a hazard choice for a slot. A pick in the trailing unsaved slot (gridIndex equal
        /// to aRAHazards.Count) inserts a hazard. A new pick in a stored slot asks, then updates it
        /// and clears its factor, measure and evaluation grids. An emptied selection on a stored
        /// slot asks to delete the slot. The combo is hidden afterwards.
        /// </summary>
        private void aHazardComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;

            int gridIndex = Convert.ToInt32(comboBox.Tag);
            if (hazardsComboAct)
            {
                if (comboBox.SelectedIndex > -1 && gridIndex == aRAHazards.Count)
                {
                    int rowId = 0;
                    // rowId comes back from insertRAHazard and is kept as the LastModified of the
                    // new in-memory entry. -1 and the empty name fill the other fields.
                    DBHandler.insertRAHazard(currentRAId, Convert.ToInt32(comboBox.SelectedValue), ref rowId, true);
                    aRAHazards.Add(
                        new RAHazardType(
                            -1,
                            currentRAId,
                            Convert.ToInt32(comboBox.SelectedValue),
                            "",
                            rowId));
                    KeyValuePair<string, int> selKvp = (KeyValuePair<string, int>)comboBox.SelectedItem;
                    aHazardTextBox[gridIndex].Text = selKvp.Key;
                }
                else
                {
                    if (comboBox.SelectedIndex > -1 && gridIndex < aRAHazards.Count)
                    {
                        // Changing a stored hazard needs a Yes to message "110". A No restores the
                        // previous choice.
                        if (MessageBox.Show(Utils.AppMessage("110"), Utils.AppMessage("RAM"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            RAHazardType rhaz = aRAHazards[gridIndex];
                            // rhaz is passed by ref so that updateRAHazard can return the new
                            // LastModified, which is then copied into the list entry.
                            DBHandler.updateRAHazard(ref rhaz, Convert.ToInt32(comboBox.SelectedValue), true);
                            aRAHazards[gridIndex].HazardId = Convert.ToInt32(comboBox.SelectedValue);
                            aRAHazards[gridIndex].LastModified = rhaz.LastModified;
                            KeyValuePair<string, int> selKvp = (KeyValuePair<string, int>)comboBox.SelectedItem;
                            aHazardTextBox[gridIndex].Text = selKvp.Key;
                            // The grids are cleared because their rows belong to the hazard that
                            // was just replaced.
                            aFactorsDataGrid[gridIndex].Rows.Clear();
                            aMeasuresDataGrid[gridIndex].Rows.Clear();
                            aEvaluationsDataGrid[gridIndex].Rows.Clear();
                        }
                        else
                        {
                            // The flag is turned off while the old value is put back, so that this
                            // handler does not react to its own change and ask again.
                            hazardsComboAct = false;
                            comboBox.SelectedValue = aRAHazards[gridIndex].HazardId;
                            aHazardTextBox[gridIndex].Text = aRAHazards[gridIndex].HazardName;
                            hazardsComboAct = true;
                        }
                    }
                    else
                    {
                        if (gridIndex < aRAHazards.Count)
                        {
                            // If the delete is declined, the combo is reset to the stored hazard.
                            // If it is confirmed, the panels have already been rebuilt by
                            // deleteRAHazard.
                            if (!deleteRAHazard(gridIndex))
                            {
                                hazardsComboAct = false;
                                comboBox.SelectedValue = aRAHazards[gridIndex].HazardId;
                                hazardsComboAct = true;
                            }
                        }
                    }
                }
                comboBox.Visible = false;
            }
        }
        /// <summary>
        /// Fills the hazard combo for a slot with hazards not yet used in assessment raId, keeping
        /// hazardId itself, then selects hazardId and shows the combo. If no hazard is left,
        /// hazardsComboAct stays false and the combo stays hidden.
        /// </summary>
        private void FillHazardsComboBox(int index, int raId, int hazardId)
        {
            hazardsComboAct = false;

            Dictionary<string, int> dict = new Dictionary<string, int>();

            string aHazardIdFilter = "";
            string hazardCond = "";

            // With hazardId -1 (an empty slot), every hazard already in the assessment is
            // excluded. Otherwise the slot's own hazard stays available.
            if (hazardId != -1)
            {
                aHazardIdFilter = " AND HazardId <> " + hazardId.ToString();
            }

            // Example with raId 5 and hazardId 2: " HazardId NOT IN (SELECT HazardId FROM
            // RAHazards WHERE RAId=5 AND HazardId <> 2)".
            hazardCond = " HazardId NOT IN " +
    "   (SELECT HazardId " +
    "      FROM RAHazards" +
    "     WHERE RAId=" + raId.ToString() + aHazardIdFilter + ")";

            Collection<HazardType> aHazards = DBHandler.readHazards(Globals.CurrentLanguage, hazardCond);

            if (aHazards.Count > 0)
            {
                foreach (HazardType haz in aHazards)
                {
                    try
                    {
                        // Names are dictionary keys, so a repeated name is dropped by the empty
                        // catch and only the first one is listed.
                        dict.Add(haz.Name, haz.HazardId);
                    }
                    catch { }
                }
                
                aHazardComboBox[index].DataSource = new BindingSource(dict, null);
                aHazardComboBox[index].DisplayMember = "Key";
                aHazardComboBox[index].ValueMember = "Value";
                aHazardComboBox[index].SelectedValue = hazardId;
                aHazardComboBox[index].Visible = true;
                aHazardComboBox[index].Focus();
                // Turned back on only after binding and preselection, so that only user picks
                // reach aHazardComboBox_SelectedIndexChanged.
                hazardsComboAct = true;

            }
        }
        #endregion
    }
}
