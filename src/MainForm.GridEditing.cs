/*
 * Handles editing in the per-tab risk-assessment grids of the main form. Each hazard tab has its
 * own factors, measures and evaluations grid and combo boxes, kept in lists indexed by the integer
 * stored in each control's Tag. Column-width and splitter changes are written to configManager app
 * settings, and width changes are copied to every evaluations grid. Cell-value handlers set a
 * row's RowChanged cell to "True" and recompute risk levels. Row-leave handlers commit the edit
 * and save flagged rows through updateRAMeasure or updateRAEvaluation. Key presses open picker
 * combos, right-click menus delete factors and measures, and hover buttons open a measure's linked
 * file; several handlers act only while registerRAChanges is true.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace RAM
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Stores the new width of a known evaluations column in a field and in the matching app
        /// setting, then gives that column the same width in every tab's grid. For example,
        /// dragging Severity to 60 px on tab 0 sets raSeverityWidth to 60, sets "RASeverityWidth"
        /// to "60", and makes Severity 60 px wide in all evaluations grids.
        /// </summary>
        private void aEvaluationsDataGrid_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            // gridWidthChangeAct guards against re-entry: the loop below changes widths on other
            // grids, and if those grids raise this handler too, those nested calls find the flag
            // false and do nothing.
            if (gridWidthChangeAct)
            {
                gridWidthChangeAct = false;
                // A column name with no case here is still copied to the other grids, but its
                // width is not stored in the settings.
                switch (e.Column.Name)
                {
                    case "PositionName":
                        raPositionNameWidth = e.Column.Width;
                        // The settings key must already exist, because the collection's indexer
                        // gives null for a missing key.
                        configManager.AppSettings.Settings["RAPositionNameWidth"].Value = raPositionNameWidth.ToString();
                        break;
                    case "Severity":
                        raSeverityWidth = e.Column.Width;
                        configManager.AppSettings.Settings["RASeverityWidth"].Value = raSeverityWidth.ToString();
                        break;
                    case "Likelihood":
                        raLikelihoodWidth = e.Column.Width;
                        configManager.AppSettings.Settings["RALikelihoodWidth"].Value = raLikelihoodWidth.ToString();
                        break;
                    case "Exposure":
                        raExposureWidth = e.Column.Width;
                        configManager.AppSettings.Settings["RAExposureWidth"].Value = raExposureWidth.ToString();
                        break;
                    case "RAObjSeverity":
                        raObjSeverityWidth = e.Column.Width;
                        configManager.AppSettings.Settings["RAObjSeverityWidth"].Value = raObjSeverityWidth.ToString();
                        break;
                    case "RAObjLikelihood":
                        raObjLikelihoodWidth = e.Column.Width;
                        configManager.AppSettings.Settings["RAObjLikelihoodWidth"].Value = raObjLikelihoodWidth.ToString();
                        break;
                    case "RAObjExposure":
                        raObjExposureWidth = e.Column.Width;
                        configManager.AppSettings.Settings["RAObjExposureWidth"].Value = raObjExposureWidth.ToString();
                        break;
                    case "Risk":
                        raRiskWidth = e.Column.Width;
                        configManager.AppSettings.Settings["RARiskWidth"].Value = raRiskWidth.ToString();
                        break;
                    case "Objective":
                        raObjectiveWidth = e.Column.Width;
                        configManager.AppSettings.Settings["RAObjectiveWidth"].Value = raObjectiveWidth.ToString();
                        break;
                }
                // The grid that raised the event is in the list too, so it is set to the width it
                // already has.
                for (int i = 0; i < aEvaluationsDataGrid.Count; i++)
                {
                    aEvaluationsDataGrid[i].Columns[e.Column.Name].Width = e.Column.Width;
                }
                // Called once, after every grid has its new width, so the titles are placed
                // against the final layout.
                RepositionRiskAssessmentTitles();
                // Re-arms the handler only after all the programmatic width changes are done.
                gridWidthChangeAct = true;
            }
        }

        /// <summary>
        /// Only column 0 opens the factors picker. Unlike the measures grid, this handler does not
        /// check registerRAChanges and does not set RowChanged.
        /// </summary>
        private void aFactorsDataGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dg = (DataGridView) sender;
            if (e.ColumnIndex == 0) 
                displayAFactorsCombo(dg, e.RowIndex, e.ColumnIndex); 
        }
        
        /// <summary>
        /// Nothing happens while registerRAChanges is false, so values written while rows are being
        /// built do not open pickers or flag rows.
        /// </summary>
        private void aMeasuresDataGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (registerRAChanges)
            {
                DataGridView dg = (DataGridView) sender;
                if (dg.Columns[e.ColumnIndex].Name == "MeasureName")
                    displayAMeasuresCombo(dg, e.RowIndex, e.ColumnIndex);
                else if (dg.Columns[e.ColumnIndex].Name == "ResponsibleName")
                    displayAResponsiblesCombo(dg, e.RowIndex, e.ColumnIndex);
                // Any other column, including MeasureName and ResponsibleName, flags the row so
                // that aMeasuresDataGrid_RowLeave saves it.
                if (dg.Columns[e.ColumnIndex].Name != "RowChanged")
                    dg.Rows[e.RowIndex].Cells["RowChanged"].Value = "True";
            }
        }
        
        /// <summary>
        /// Recomputes the initial or final risk of an evaluation row when one of its factor columns
        /// changes, and flags the row for saving. An empty factor cell is passed on as -1.
        /// </summary>
        private void aEvaluationsDataGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (registerRAChanges)
            {
                DataGridView dg = (DataGridView) sender;
                int tab = Convert.ToInt32(dg.Tag);
                // Columns are matched here by index, not by name, so the grid must keep the three
                // initial factors at 1 to 3 and the three objective factors at 5 to 7.
                if (e.ColumnIndex == 1 || e.ColumnIndex == 2 || e.ColumnIndex == 3)
                {
                    // severity, likelyhood or exposure modified ->
                    int suggestedRASeverity = -1;
                    int suggestedRAObjSeverity = -1;
                    // All factor values are read from the row at currentEvalRow[tab], which
                    // aEvaluationsDataGrid_RowLeave also uses when it saves.
                    if (aEvaluationsDataGrid[tab].Rows[currentEvalRow[tab]].Cells["Severity"].Value != null && aEvaluationsDataGrid[tab].Rows[currentEvalRow[tab]].Cells["Severity"].Value.ToString() != "")
                    {
                        suggestedRASeverity = Convert.ToInt32(aEvaluationsDataGrid[tab].Rows[currentEvalRow[tab]].Cells["Severity"].Value);
                        // With FillInFinalRisk on, an initial value is copied into its objective
                        // cell only while that cell is empty, so an objective value the user
                        // already entered is kept. Writing the cell raises this handler again for
                        // the objective column.
                        if (Globals.FillInFinalRisk)
                        {
                            if (aEvaluationsDataGrid[tab].Rows[currentEvalRow[tab]].Cells["RAObjSeverity"].Value == null || aEvaluationsDataGrid[tab].Rows[currentEvalRow[tab]].Cells["RAObjSeverity"].Value.ToString() == "")
                            {
                                // suggest evaluated risk to final evaluation
                                suggestedRAObjSeverity = suggestedRASeverity;
                                aEvaluationsDataGrid[tab].Rows[currentEvalRow[tab]].Cells["RAObjSeverity"].Value = suggestedRAObjSeverity;
                            }
                        }
                    }
                    // Same steps as for severity, for likelihood.
                    int suggestedRALikelihood = -1;
                    int suggestedRAObjLikelihood = -1;
                    if (aEvaluationsDataGrid[tab].Rows[currentEvalRow[tab]].Cells["Likelihood"].Value != null && aEvaluationsDataGrid[tab].Rows[currentEvalRow[tab]].Cells["Likelihood"].Value.ToString() != "")
                    {
                        suggestedRALikelihood = Convert.ToInt32(aEvaluationsDataGrid[tab].Rows[currentEvalRow[tab]].Cells["Likelihood"].Value);
                        if (Globals.FillInFinalRisk)
                        {
                            if (aEvaluationsDataGrid[tab].Rows[currentEvalRow[tab]].Cells["RAObjLikelihood"].Value == null || aEvaluationsDataGrid[tab].Rows[currentEvalRow[tab]].Cells["RAObjLikelihood"].Value.ToString() == "")
                            {
                                // suggest evaluated risk to final evaluation
                                suggestedRAObjLikelihood = suggestedRALikelihood;
                                aEvaluationsDataGrid[tab].Rows[currentEvalRow[tab]].Cells["RAObjLikelihood"].Value = suggestedRAObjLikelihood;
                            }
                        }
                    }
                    // Same steps again, for exposure.
                    int suggestedRAExposure = -1;
                    int suggestedRAObjExposure = -1;
                    if (aEvaluationsDataGrid[tab].Rows[currentEvalRow[tab]].Cells["Exposure"].Value != null && aEvaluationsDataGrid[tab].Rows[currentEvalRow[tab]].Cells["Exposure"].Value.ToString() != "")
                    {
                        suggestedRAExposure = Convert.ToInt32(aEvaluationsDataGrid[tab].Rows[currentEvalRow[tab]].Cells["Exposure"].Value);
                        if (Globals.FillInFinalRisk)
                        {
                            if (aEvaluationsDataGrid[tab].Rows[currentEvalRow[tab]].Cells["RAObjExposure"].Value == null || aEvaluationsDataGrid[tab].Rows[currentEvalRow[tab]].Cells["RAObjExposure"].Value.ToString() == "")
                            {
                                // suggest evaluated risk to final evaluation
                                suggestedRAObjExposure = suggestedRAExposure;
                                aEvaluationsDataGrid[tab].Rows[currentEvalRow[tab]].Cells["RAObjExposure"].Value = suggestedRAObjExposure;
                            }
                        }
                    }
                    // The initial risk is always recomputed, even when some factors are still -1.
                    updateRiskLevel(tab, e.RowIndex, suggestedRASeverity, suggestedRALikelihood, suggestedRAExposure, true);
                    // The final risk is recomputed here only when all three objective values were
                    // copied in this call. For example, Severity 3, Likelihood 2 and Exposure
                    // empty leave suggestedRAObjExposure at -1, so this call is skipped; it is
                    // also skipped if any objective cell already held a value.
                    if (suggestedRAObjSeverity != -1 && suggestedRAObjLikelihood != -1 && suggestedRAObjExposure != -1 && Globals.FillInFinalRisk)
                        updateRiskLevel(tab, e.RowIndex, suggestedRAObjSeverity, suggestedRAObjLikelihood, suggestedRAObjExposure, false);
                }
                else if (e.ColumnIndex == 5 || e.ColumnIndex == 6 || e.ColumnIndex == 7)  // severity, likelyhood or exposure objective modified ->
                {
                    // An objective factor changed: all three objective cells are read as they
                    // stand, with -1 for an empty one, and only the final risk is recomputed.
                    int suggestedRAObjSeverity = -1;
                    if (aEvaluationsDataGrid[tab].Rows[currentEvalRow[tab]].Cells["RAObjSeverity"].Value != null && aEvaluationsDataGrid[tab].Rows[currentEvalRow[tab]].Cells["RAObjSeverity"].Value.ToString() != "")
                        suggestedRAObjSeverity = Convert.ToInt32(aEvaluationsDataGrid[tab].Rows[currentEvalRow[tab]].Cells["RAObjSeverity"].Value);
                    int suggestedRAObjLikelihood = -1;
                    if (aEvaluationsDataGrid[tab].Rows[currentEvalRow[tab]].Cells["RAObjLikelihood"].Value != null && aEvaluationsDataGrid[tab].Rows[currentEvalRow[tab]].Cells["RAObjLikelihood"].Value.ToString() != "")
                        suggestedRAObjLikelihood = Convert.ToInt32(aEvaluationsDataGrid[tab].Rows[currentEvalRow[tab]].Cells["RAObjLikelihood"].Value);
                    int suggestedRAObjExposure = -1;
                    if (aEvaluationsDataGrid[tab].Rows[currentEvalRow[tab]].Cells["RAObjExposure"].Value != null && aEvaluationsDataGrid[tab].Rows[currentEvalRow[tab]].Cells["RAObjExposure"].Value.ToString() != "")
                        suggestedRAObjExposure = Convert.ToInt32(aEvaluationsDataGrid[tab].Rows[currentEvalRow[tab]].Cells["RAObjExposure"].Value);
                    updateRiskLevel(tab, e.RowIndex, suggestedRAObjSeverity, suggestedRAObjLikelihood, suggestedRAObjExposure, false);
                }
                // Columns 4, 8 and 12 are left out, so writing them does not mark the row for
                // saving. The risk levels set by updateRiskLevel are among the values written this
                // way. RowChanged itself is skipped too, as in the measures grid, so writing it
                // does not raise this handler over and over.
                if (e.ColumnIndex != 12 && e.ColumnIndex != 4 && e.ColumnIndex != 8 && dg.Columns[e.ColumnIndex].Name != "RowChanged")
                    dg.Rows[e.RowIndex].Cells["RowChanged"].Value = "True";
            }
        }
        
        /// <summary>
        /// The splitter position is kept in a field and in the "SplitDistance" setting, which must
        /// already exist in the settings.
        /// </summary>
        private void splitContainer1_SplitterMoved(object sender, SplitterEventArgs e)
        {
            splitterDistance = e.SplitX;
            configManager.AppSettings.Settings["SplitDistance"].Value = splitterDistance.ToString();
        }
        
        /// <summary>
        /// Sizes the grid to show all of its rows without scrolling, using the first row's height
        /// for every row. For example, 4 rows of 22 px give 4*22+20 = 108 px. With no rows the
        /// height is left as it is.
        /// </summary>
        private void aRADataGrid_RowsAddedOrRemoved(DataGridView dg)
        {
            if (dg.Rows.Count > 0) 
                dg.Height = (dg.Rows[0].Height * dg.Rows.Count)+20;
            // The panels of the grid's tab are re-laid out only while registerRAChanges is true.
            // AddHazardButton_Click turns it off while it builds a record.
            if (registerRAChanges) 
                ResizePanels(Convert.ToInt32(dg.Tag), true);
        }
        
        /// <summary>
        /// Rows added and rows removed run the same resize.
        /// </summary>
        private void aRADataGrid_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            aRADataGrid_RowsAddedOrRemoved((DataGridView) sender);
        }
        
        private void aRADataGrid_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            aRADataGrid_RowsAddedOrRemoved((DataGridView) sender);
        }
        
        /// <summary>
        /// Hiding the picker and returning focus to the tab's grid keeps a later key press going to
        /// the grid, not to a hidden combo.
        /// </summary>
        private void aFactorsComboBox_Leave(object sender, EventArgs e)
        {
            ComboBox cb = (ComboBox) sender;
            int tab = Convert.ToInt32(cb.Tag);
            cb.Visible = false;
            aFactorsDataGrid[tab].Focus();
        }
        
        private void aMeasuresComboBox_Leave(object sender, EventArgs e)
        {
            ComboBox cb = (ComboBox) sender;
            int tab = Convert.ToInt32(cb.Tag);
            cb.Visible = false;
            aMeasuresDataGrid[tab].Focus();
        }
        
        /// <summary>
        /// The responsibles picker serves the ResponsibleName column of the measures grid, so focus
        /// goes back to that grid.
        /// </summary>
        private void aResponsiblesComboBox_Leave(object sender, EventArgs e)
        {
            ComboBox cb = (ComboBox) sender;
            int tab = Convert.ToInt32(cb.Tag);
            cb.Visible = false;
            aMeasuresDataGrid[tab].Focus();
        }
        
        /// <summary>
        /// The key is pressed again through InputSimulator; a WinForms key is its virtual-key code.
        /// The combo that was just shown gets the keystroke that opened it. Where no picker took the
        /// focus, the key is not replayed: it would come back to the control that raised it, and so
        /// to this handler, without end.
        /// </summary>
        private void SendKeyDown(Keys keyCode)
        {
            // Only the key-down is simulated. The value passed is e.KeyCode, which carries no
            // modifier bits.
            WindowsInput.InputSimulator.SimulateKeyDown((WindowsInput.VirtualKeyCode)keyCode);
        }

        /// <summary>
        /// Turns typing into the picker combos. The controls are checked in a fixed order: hazard
        /// text boxes, factors grids, measures grids, evaluations grids. The first focused control
        /// handles the key and the method returns. Tab, the arrow keys and Shift pass through
        /// unchanged. In WinForms the form sees key presses aimed at child controls only when
        /// KeyPreview is on.
        /// </summary>
        private void MainForm_KeyDown(object sender, KeyEventArgs e)
        {
            // Redirect key strokes if not within the comboboxes
            if (aHazardTextBox != null)
            {
                for (int tab = 0; tab < aHazardTextBox.Count; tab++)
                {
                    if (aHazardTextBox[tab].Focused)
                    {
                        if (e.KeyCode != Keys.Tab && e.KeyCode != Keys.Up && e.KeyCode != Keys.Down && e.KeyCode != Keys.Left && e.KeyCode != Keys.Right && e.KeyCode != Keys.ShiftKey)
                        {
                            // Handled stops the text box from taking the key itself. The key is
                            // replayed only if filling the hazards combo moved the focus away.
                            e.Handled = true;
                            int hazardId = -1;
                            // A tab with no stored hazard yet passes -1 as the hazard id.
                            if (aRAHazards != null && aRAHazards.Count > tab)
                                hazardId = aRAHazards[tab].HazardId;
                            FillHazardsComboBox(tab, currentRAId, hazardId);
                            if (!aHazardTextBox[tab].Focused)
                                SendKeyDown(e.KeyCode);
                        }
                        return;
                    }
                }
            }
            if (aFactorsDataGrid != null)
            {
                for (int tab = 0; tab < aFactorsDataGrid.Count; tab++)
                {
                    if (aFactorsDataGrid[tab].Focused)
                    {
                        // Only the FactorName column opens a picker. Handled is not set here, so
                        // the grid still gets the original key as well.
                        if (aFactorsDataGrid[tab].Columns[aFactorsDataGrid[tab].CurrentCell.ColumnIndex].Name == "FactorName" && e.KeyCode != Keys.Tab && e.KeyCode != Keys.Up && e.KeyCode != Keys.Down && e.KeyCode != Keys.Left && e.KeyCode != Keys.Right && e.KeyCode != Keys.ShiftKey)
                        {
                            displayAFactorsCombo(aFactorsDataGrid[tab], aFactorsDataGrid[tab].CurrentCell.RowIndex, aFactorsDataGrid[tab].CurrentCell.ColumnIndex);
                            if (!aFactorsDataGrid[tab].Focused)
                                SendKeyDown(e.KeyCode);
                        }
                        return;
                    }
                }
            }
            if (aMeasuresDataGrid != null)
            {
                for (int tab = 0; tab < aMeasuresDataGrid.Count; tab++)
                {
                    if (aMeasuresDataGrid[tab].Focused)
                    {
                        // Picker columns are chosen by name: MeasureName opens the measures combo
                        // and ResponsibleName opens the responsibles combo.
                        if (aMeasuresDataGrid[tab].Columns[aMeasuresDataGrid[tab].CurrentCell.ColumnIndex].Name == "MeasureName")
                        {
                            if (e.KeyCode != Keys.Tab && e.KeyCode != Keys.Up && e.KeyCode != Keys.Down && e.KeyCode != Keys.Left && e.KeyCode != Keys.Right && e.KeyCode != Keys.ShiftKey)
                            {
                                displayAMeasuresCombo(aMeasuresDataGrid[tab], aMeasuresDataGrid[tab].CurrentCell.RowIndex, aMeasuresDataGrid[tab].CurrentCell.ColumnIndex);
                                if (!aMeasuresDataGrid[tab].Focused)
                                    SendKeyDown(e.KeyCode);
                            }
                        }
                        else if (aMeasuresDataGrid[tab].Columns[aMeasuresDataGrid[tab].CurrentCell.ColumnIndex].Name == "ResponsibleName")
                        {
                            if (e.KeyCode != Keys.Tab && e.KeyCode != Keys.Up && e.KeyCode != Keys.Down && e.KeyCode != Keys.Left && e.KeyCode != Keys.Right && e.KeyCode != Keys.ShiftKey)
                            {
                                displayAResponsiblesCombo(aMeasuresDataGrid[tab], aMeasuresDataGrid[tab].CurrentCell.RowIndex, aMeasuresDataGrid[tab].CurrentCell.ColumnIndex);
                                if (!aMeasuresDataGrid[tab].Focused)
                                    SendKeyDown(e.KeyCode);
                            }
                        }
                        // Other columns take the key as it is.
                        return;
                    }
                }
            }
            if (aEvaluationsDataGrid != null)
            {
                for (int tab = 0; tab < aEvaluationsDataGrid.Count; tab++)
                {
                    if (aEvaluationsDataGrid[tab].Focused)
                    {
                        // Delete with whole rows selected is tested first, so it never opens a
                        // picker.
                        if (aEvaluationsDataGrid[tab].SelectedRows.Count > 0 && e.KeyCode == Keys.Delete)
                            SendKeyDown(e.KeyCode);
                        else if (e.KeyCode != Keys.Tab && e.KeyCode != Keys.Up && e.KeyCode != Keys.Down && e.KeyCode != Keys.Left && e.KeyCode != Keys.Right && e.KeyCode != Keys.ShiftKey)
                        {
                            // Handled keeps the grid from starting its own cell edit with this
                            // key.
                            e.Handled = true;
                            // Each factor column, initial or objective, has its own picker; a
                            // column name not listed here opens nothing.
                            switch (aEvaluationsDataGrid[tab].Columns[aEvaluationsDataGrid[tab].CurrentCell.ColumnIndex].Name)
                            {
                                case "PositionName":
                                    displayAPositionsCombo(aEvaluationsDataGrid[tab], aEvaluationsDataGrid[tab].CurrentCell.RowIndex, aEvaluationsDataGrid[tab].CurrentCell.ColumnIndex);
                                    break;
                                case "Severity":
                                    displayASeveritiesCombo(aEvaluationsDataGrid[tab], aEvaluationsDataGrid[tab].CurrentCell.RowIndex, aEvaluationsDataGrid[tab].CurrentCell.ColumnIndex);
                                    break;
                                case "Likelihood":
                                    displayALikelihoodCombo(aEvaluationsDataGrid[tab], aEvaluationsDataGrid[tab].CurrentCell.RowIndex, aEvaluationsDataGrid[tab].CurrentCell.ColumnIndex);
                                    break;
                                case "Exposure":
                                    displayAExposuresCombo(aEvaluationsDataGrid[tab], aEvaluationsDataGrid[tab].CurrentCell.RowIndex, aEvaluationsDataGrid[tab].CurrentCell.ColumnIndex);
                                    break;
                                case "RAObjSeverity":
                                    displayARAObjSeveritiesCombo(aEvaluationsDataGrid[tab], aEvaluationsDataGrid[tab].CurrentCell.RowIndex, aEvaluationsDataGrid[tab].CurrentCell.ColumnIndex);
                                    break;
                                case "RAObjLikelihood":
                                    displayARAObjLikelihoodCombo(aEvaluationsDataGrid[tab], aEvaluationsDataGrid[tab].CurrentCell.RowIndex, aEvaluationsDataGrid[tab].CurrentCell.ColumnIndex);
                                    break;
                                case "RAObjExposure":
                                    displayARAObjExposuresCombo(aEvaluationsDataGrid[tab], aEvaluationsDataGrid[tab].CurrentCell.RowIndex, aEvaluationsDataGrid[tab].CurrentCell.ColumnIndex);
                                    break;
                            }
                            // Risk and RAObjective have no picker: the key does nothing there.
                            if (!aEvaluationsDataGrid[tab].Focused)
                                SendKeyDown(e.KeyCode);
                        }
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// The menu item's Name holds the grid's Tag, which is the tab index, set when the menu was
        /// built in aFactorsDataGrid_CellMouseDown. The grid row is removed only after the database
        /// delete is confirmed and done.
        /// </summary>
        void MenuDeleteAFactorHandler(object sender, EventArgs e)
        {
            int curHazardRow = Convert.ToInt32(((ToolStripMenuItem)sender).Name);
            if(DeleteAFactorRow(aFactorsDataGrid[curHazardRow], curHazardRow))
                aFactorsDataGrid[curHazardRow].Rows.RemoveAt(aFactorsDataGrid[curHazardRow].CurrentRow.Index);
        }

        /// <summary>
        /// Returns true only when the current row has an RAId value and the user answers Yes. The
        /// factor is then deleted in the database using the row's HazardId, FactorId and
        /// LastModified cells and the current RA id. On a No, or for a row with no RAId, nothing
        /// changes and false is returned.
        /// </summary>
        private Boolean DeleteAFactorRow(DataGridView dg, int curHazardRow)
        {
            Boolean ret = false;
            if (dg.CurrentRow != null && dg.CurrentRow.Cells["RAId"].Value != null)
            {
                if (MessageBox.Show(string.Format(Utils.AppMessage("114"), dg.CurrentRow.Cells["FactorName"].Value.ToString()), Utils.AppMessage("RAM"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    DBHandler.deleteRAHazardFactor(new RAMTypes.RAHazardFactorType(-1, currentRAId, Convert.ToInt32(dg.CurrentRow.Cells["HazardId"].Value), Convert.ToInt32(dg.CurrentRow.Cells["FactorId"].Value), "", Convert.ToInt32(dg.CurrentRow.Cells["LastModified"].Value)));
                    ret = true;
                    // The picker of this tab is hidden only for a tab index above 1.
                    if (curHazardRow > 1)
                        aFactorsComboBox[curHazardRow].Visible = false;
                    dg.Focus();
                }
            }
            return ret;
        }
        
        /// <summary>
        /// Focusing first makes the grid the focused control before any menu appears. A right click
        /// on a row header (ColumnIndex -1) selects column 0, and header-row clicks (RowIndex -1)
        /// show no menu.
        /// </summary>
        private void aFactorsDataGrid_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            DataGridView dg = (DataGridView)sender;
            dg.Focus();

            if (e.RowIndex != -1 && e.Button == MouseButtons.Right)
            {
                // Select the clicked cell if it was not already done                    
                DataGridViewCell c = dg.Rows[e.RowIndex].Cells[((e.ColumnIndex == -1) ? 0 : e.ColumnIndex)];
                dg.CurrentCell = c;

                // Menu translations
                string menuTextDelete = Utils.AppLabel("Delete", "136");

                // The fourth argument sets the item's Name to the tab index, which
                // MenuDeleteAFactorHandler reads back.
                ToolStripMenuItem ckmDelete = new ToolStripMenuItem(menuTextDelete, null, MenuDeleteAFactorHandler, dg.Tag.ToString());

                // A new context menu is built on every right click.
                ContextMenuStrip cms = new ContextMenuStrip();
                cms.Items.AddRange(new ToolStripItem[] { ckmDelete });

                // Display the menu
                Point cur = new Point();
                // The cursor position is in screen coordinates and is turned into grid
                // coordinates, since Show places the menu relative to the grid.
                cur = Cursor.Position;
                Point p = new Point();
                p = dg.PointToClient(cur);
                cms.Show(dg, p);
            }
        }
        
        /// <summary>
        /// Same flow as the factor delete: the grid row is removed only when DeleteAMeasureRow
        /// returns true.
        /// </summary>
        void MenuDeleteAMeasureHandler(object sender, EventArgs e)
        {
            int curHazardRow = Convert.ToInt32(((ToolStripMenuItem)sender).Name);
            if (DeleteAMeasureRow(aMeasuresDataGrid[curHazardRow], curHazardRow))
                aMeasuresDataGrid[curHazardRow].Rows.RemoveAt(aMeasuresDataGrid[curHazardRow].CurrentRow.Index);
        }
        
        /// <summary>
        /// Same right-click menu as the factors grid, wired to the measure delete handler.
        /// </summary>
        private void aMeasuresDataGrid_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            DataGridView dg = (DataGridView)sender;
            dg.Focus();

            if (e.RowIndex != -1 && e.Button == MouseButtons.Right)
            {
                // Select the clicked cell if it was not already done                    
                DataGridViewCell c = dg.Rows[e.RowIndex].Cells[((e.ColumnIndex == -1) ? 0 : e.ColumnIndex)];
                dg.CurrentCell = c;

                // Menu translations
                string menuTextDelete = Utils.AppLabel("Delete", "136");

                ToolStripMenuItem ckmDelete = new ToolStripMenuItem(menuTextDelete, null, MenuDeleteAMeasureHandler, dg.Tag.ToString());

                ContextMenuStrip cms = new ContextMenuStrip();
                cms.Items.AddRange(new ToolStripItem[] { ckmDelete });

                // Display the menu
                Point cur = new Point();
                cur = Cursor.Position;
                Point p = new Point();
                p = dg.PointToClient(cur);
                cms.Show(dg, p);
            }
        }
        
        /// <summary>
        /// Records the entered row as the tab's current measure row, which other handlers use.
        /// DueDate is read-only only while Implemented is checked; an unchecked or null box leaves
        /// it editable.
        /// </summary>
        private void aMeasuresDataGrid_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dg = (DataGridView) sender;
            int tab = Convert.ToInt32(dg.Tag);
            currentMeasureRow[tab] = e.RowIndex;
            // The titles are repositioned only when the panel's left edge no longer matches the
            // label's.
            if (assessmentPanel[tab][2].Left != aHazardControlMeasuresLabel.Left)
                RepositionRiskAssessmentTitles();
            DataGridViewCheckBoxCell checkCell = (DataGridViewCheckBoxCell) dg.Rows[currentMeasureRow[tab]].Cells["Implemented"];
            if (checkCell.Value == null)
                dg.Rows[currentMeasureRow[tab]].Cells["DueDate"].ReadOnly = false;
            else
                dg.Rows[currentMeasureRow[tab]].Cells["DueDate"].ReadOnly = Convert.ToBoolean(checkCell.Value);
        }
        
        private void aMeasuresDataGrid_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            DataGridView dg = (DataGridView) sender;
            if (e.ColumnIndex != 0)
            {
                int tab = Convert.ToInt32(dg.Tag);
            }
        }
        
        /// <summary>
        /// CommitEdit pushes a pending cell edit into the cell first, which raises CellValueChanged
        /// and can set RowChanged before the check below. A row is saved only if it has a MeasureId
        /// other than -1 and RowChanged is "True".
        /// </summary>
        private void aMeasuresDataGrid_RowLeave(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dg = (DataGridView) sender;
            int tab = Convert.ToInt32(dg.Tag);
            dg.CommitEdit(DataGridViewDataErrorContexts.Commit);
            if (dg.Rows[e.RowIndex].Cells["MeasureId"].Value != null && Convert.ToInt32(dg.Rows[e.RowIndex].Cells["MeasureId"].Value) != -1 && dg.Rows[e.RowIndex].Cells["RowChanged"].Value != null && dg.Rows[e.RowIndex].Cells["RowChanged"].Value.ToString() == "True")
            {
                updateRAMeasure(tab, Convert.ToInt32(dg.Rows[e.RowIndex].Cells["MeasureId"].Value), dg.Rows[e.RowIndex].Cells["MeasureName"].Value.ToString(), e.RowIndex);
            }
        }
        
        /// <summary>
        /// Same rule as for measures, keyed on PositionId. The save takes its values from the row
        /// at currentEvalRow[tab].
        /// </summary>
        private void aEvaluationsDataGrid_RowLeave(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dg = (DataGridView) sender;
            int tab = Convert.ToInt32(dg.Tag);
            dg.CommitEdit(DataGridViewDataErrorContexts.Commit);
            if (dg.Rows[e.RowIndex].Cells["PositionId"].Value != null && Convert.ToInt32(dg.Rows[e.RowIndex].Cells["PositionId"].Value) != -1 && dg.Rows[e.RowIndex].Cells["RowChanged"].Value != null && dg.Rows[e.RowIndex].Cells["RowChanged"].Value.ToString() == "True")
            {
                updateRAEvaluation(tab, Convert.ToInt32(aEvaluationsDataGrid[tab].Rows[currentEvalRow[tab]].Cells["PositionId"].Value), aEvaluationsDataGrid[tab].Rows[currentEvalRow[tab]].Cells["PositionName"].Value.ToString(), currentEvalRow[tab]);
            }
        }
        
        /// <summary>
        /// A new hazard record is created only while assessmentPanel and aRAHazards have equal
        /// counts. The new record gets index aRAHazards.Count, and write access is looked up for
        /// the parent of the selected tree node.
        /// </summary>
        private void AddHazardButton_Click(object sender, EventArgs e)
        {
            if (assessmentPanel.Count == aRAHazards.Count)
            {
                // registerRAChanges is off while the record is built, so rows added to its grids
                // neither resize panels nor get flagged as changed.
                registerRAChanges = false;
                bool userHasAccess = DBHandler.UserHasAccessToNode(Globals.CurrentUserName, Convert.ToInt32(selectedNode.Parent.Tag), false);
                CreateAssessmentRecord(currentRAId, aRAHazards.Count, null, userHasAccess);
                RiskAssessmentTabPage.ResumeLayout(false);
                // The text box of the new tab is focused first, then its hazards combo is shown
                // and given the focus.
                aHazardTextBox[assessmentPanel.Count - 1].Focus();
                aHazardComboBox[assessmentPanel.Count - 1].Visible = true;
                aHazardComboBox[assessmentPanel.Count - 1].Focus();
                registerRAChanges = true;
            }
        }

        /// <summary>
        /// Places up to three square buttons, each as tall as the row, at the right end of column 6
        /// of a row that has a MeasureId. For a cell at X=300 that is 120 wide and 20 high, attach
        /// goes at 399, remove at 378 and open at 357. Open shows only when a file is linked.
        /// Remove and attach show only while the Comments column is editable. Anywhere else, all
        /// three buttons are hidden.
        /// </summary>
        private void aMeasuresDataGrid_CellMouseMove(object sender, DataGridViewCellMouseEventArgs e)
        {
            DataGridView dg = (DataGridView)sender;
            int tab = Convert.ToInt32(dg.Tag);

            if (e.RowIndex > -1 && e.ColumnIndex == 6 && dg.Rows[e.RowIndex].Cells["MeasureId"].Value != null)
            {
                Rectangle mRect;
                mRect = dg.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, true);

                int butsize = mRect.Height;

                if (dg.Rows[e.RowIndex].Cells["LinkedFileName"].Value != null && dg.Rows[e.RowIndex].Cells["LinkedFileName"].Value.ToString() != "")
                {
                    aMeasureLinkedFileOpenButton[tab].Location = new Point(mRect.X + mRect.Width - butsize * 3 - 3, mRect.Y);
                    aMeasureLinkedFileOpenButton[tab].Size = new Size(butsize, butsize);
                    // Each button's Tag is "tab_row", which the click handlers split on '_'.
                    aMeasureLinkedFileOpenButton[tab].Tag = tab.ToString() + "_" + e.RowIndex.ToString();
                    aMeasureLinkedFileOpenButton[tab].Visible = true;
                    if (!dg.Columns["Comments"].ReadOnly)
                    {
                        aMeasureLinkedFileRemoveButton[tab].Location = new Point(mRect.X + mRect.Width - butsize * 2 - 2, mRect.Y);
                        aMeasureLinkedFileRemoveButton[tab].Size = new Size(butsize, butsize);
                        aMeasureLinkedFileRemoveButton[tab].Tag = tab.ToString() + "_" + e.RowIndex.ToString();
                        aMeasureLinkedFileRemoveButton[tab].Visible = true;
                        // With a file already linked, the attach button's tooltip offers to
                        // replace it instead.
                        ToolTip1.SetToolTip(aMeasureLinkedFileAttachButton[tab], Utils.AppLabel("Replace linked file...", "199"));
                    }
                }
                else
                {
                    aMeasureLinkedFileOpenButton[tab].Visible = false;
                    aMeasureLinkedFileRemoveButton[tab].Visible = false;
                    ToolTip1.SetToolTip(aMeasureLinkedFileAttachButton[tab], Utils.AppLabel("Attach file...", "200"));
                }
                if (!dg.Columns["Comments"].ReadOnly)
                {
                    aMeasureLinkedFileAttachButton[tab].Location = new Point(mRect.X + mRect.Width - butsize - 1, mRect.Y);
                    aMeasureLinkedFileAttachButton[tab].Size = new Size(butsize, butsize);
                    aMeasureLinkedFileAttachButton[tab].Tag = tab.ToString() + "_" + e.RowIndex.ToString();
                    aMeasureLinkedFileAttachButton[tab].Visible = true;
                }
            }
            else
            {
                aMeasureLinkedFileOpenButton[tab].Visible = false;
                aMeasureLinkedFileAttachButton[tab].Visible = false;
                aMeasureLinkedFileRemoveButton[tab].Visible = false;
            }
        }

        private void aMeasureLinkedFileOpenButton_ButtonClick(object sender, EventArgs e)
        {
            // Tag has the form "tab_row", set by aMeasuresDataGrid_CellMouseMove.
            string[] s = ((Button)sender).Tag.ToString().Split('_');
            int curHazardRow = Convert.ToInt32(s[0]);
            int mRow = Convert.ToInt32(s[1]);
            // The linked file is fetched by RA, hazard, measure and current language. The (int)
            // cast unboxes, so the MeasureId cell must hold a boxed int. If no file is found,
            // nothing happens.
            RAMTypes.AttachedFileType tmpFile = DBHandler.getRAHazardMeasureLinkedFile(currentRAId, aRAHazards[curHazardRow].HazardId, (int)aMeasuresDataGrid[curHazardRow].Rows[mRow].Cells["MeasureId"].Value, Globals.CurrentLanguage);
            if (tmpFile == null) 
                return;
            // An empty temp name, or a file with no content, means nothing is written or opened.
            string sTemp = Utils.TempFileName(tmpFile.FileName);
            if (sTemp != "" && tmpFile.FileObject != null)
            {									
                System.IO.FileStream _FileStream = new System.IO.FileStream(sTemp, System.IO.FileMode.Create);
                _FileStream.Write(tmpFile.FileObject, 0, tmpFile.FileObject.Length);	
                _FileStream.Close();
                try
                {					
                    // Process.Start opens the temp file with the program the shell links to it. If
                    // that fails, a message is shown instead of an error.
                    System.Diagnostics.Process.Start(sTemp);
                }
                catch (Exception)
                {
                    MessageBox.Show(Utils.AppMessage("116"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }		
        }
    }
}
