/*
 * Moves keyboard focus between the controls kept for each hazard, deletes rows from the measure
 * and evaluation grids after confirmation, keeps the horizontal scrolling of the measure and
 * evaluation grids in step, and opens the dialogs behind several buttons and status labels. The
 * lists aHazardTextBox, aFactorsDataGrid, aMeasuresDataGrid and aEvaluationsDataGrid are read in
 * parallel: index i in each belongs to the same hazard, so focus moves between them by sharing
 * that index. The UserDeletingRow handlers cancel the grid's own delete whenever the matching
 * Delete helper returns false. The two Scroll handlers share the gridScrollAct flag. Expanding or
 * collapsing the company tree first saves unsaved assessment changes through UpdateRA.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace RAM
{
	public partial class MainForm : Form
	{
        /// <summary>
        /// Catches Tab and Shift+Tab before the focused control does, so focus follows a fixed
        /// cycle for each hazard: hazard text box, factors grid, the visible measure columns, the
        /// evaluations grid from PositionName to RAObjective, then the next hazard's text box.
        /// Returning true consumes the key. Any other key, and any focused control that this method
        /// does not move, falls through to base processing.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Set once the focused control has been found but left unhandled, so the later
            // sections skip their searches and the key reaches base processing.
            bool bHazardGridSelected = false;

            if (keyData == Keys.Tab || keyData == (Keys.Shift | Keys.Tab))
            {
                if (aHazardTextBox != null)
                {
                    // The loop index is the hazard number, so the same i picks the neighbouring
                    // control for that hazard.
                    for (int i = 0; i < aHazardTextBox.Count; i++)
                    {
                        if (aHazardTextBox[i].Focused == true)
                        {
                            if (keyData == (Keys.Shift | Keys.Tab))
                            {
                                // On the first hazard there is no earlier evaluations grid; the
                                // key is still consumed, so focus stays in the text box.
                                if (i > 0)
                                {
                                    aEvaluationsDataGrid[i - 1].Focus();
                                    // Row 0 is indexed directly, so the target grid must hold at
                                    // least one row.
                                    aEvaluationsDataGrid[i - 1].CurrentCell = aEvaluationsDataGrid[i - 1].Rows[0].Cells["RAObjective"];
                                }
                                return true;
                            }
                            else if (keyData == Keys.Tab)
                            {
                                // Tab from a hazard text box goes to the same hazard's factors
                                // grid, on the FactorName cell of its first row.
                                aFactorsDataGrid[i].Focus();
                                aFactorsDataGrid[i].CurrentCell = aFactorsDataGrid[i].Rows[0].Cells["FactorName"];
                                return true;
                            }
                            else
                            {
                                bHazardGridSelected = true;
                            }
                            break;
                        }
                    }
                }
                if (bHazardGridSelected == false && aFactorsDataGrid != null)
                {
                    for (int i = 0; i < aFactorsDataGrid.Count; i++)
                    {
                        if (aFactorsDataGrid[i].Focused == true)
                        {
                            if (keyData == (Keys.Shift | Keys.Tab))
                            {
                                // Shift+Tab from a factors grid goes back to that hazard's text
                                // box.
                                aHazardTextBox[i].Focus();
                                return true;
                            }
                            else if (keyData == Keys.Tab)
                            {
                                // Tab from a factors grid enters the same hazard's measures grid
                                // at MeasureName.
                                aMeasuresDataGrid[i].Focus();
                                aMeasuresDataGrid[i].CurrentCell = aMeasuresDataGrid[i].Rows[0].Cells["MeasureName"];
                                return true;
                            }
                            else
                            {
                                bHazardGridSelected = true;
                            }
                            break;
                        }
                    }
                }
                if (bHazardGridSelected == false && aMeasuresDataGrid != null)
                {
                    for (int i = 0; i < aMeasuresDataGrid.Count; i++)
                    {
                        if (aMeasuresDataGrid[i].Focused == true)
                        {
                            if (keyData == (Keys.Shift | Keys.Tab))
                            {
                                // MeasureName is treated as the leftmost stop, so Shift+Tab from
                                // it leaves the grid backwards. From any other column it steps
                                // left to the nearest visible column.
                                if (aMeasuresDataGrid[i].Columns[aMeasuresDataGrid[i].CurrentCell.ColumnIndex].Name == "MeasureName")
                                {
                                    aFactorsDataGrid[i].Focus();
                                    aFactorsDataGrid[i].CurrentCell = aFactorsDataGrid[i].Rows[0].Cells["FactorName"];
                                    return true;
                                }
                                else
                                {
                                    // The search stops above column 0. Example: in column 4, with
                                    // column 3 hidden and column 2 visible, the current cell moves
                                    // to column 2. If nothing visible is found, control reaches
                                    // the flag below.
                                    for (int j = aMeasuresDataGrid[i].CurrentCell.ColumnIndex - 1; j > 0; j--)
                                    {
                                        if (aMeasuresDataGrid[i].Columns[j].Visible == true)
                                        {
                                            aMeasuresDataGrid[i].CurrentCell = aMeasuresDataGrid[i].CurrentRow.Cells[j];
                                            return true;
                                        }
                                    }
                                }
                            }
                            else if (keyData == Keys.Tab)
                            {
                                // Holds the rightmost visible column, searched from the end down
                                // to column 1; it stays -1 when none is visible.
                                int iLastCol = -1;
                                for (int j = aMeasuresDataGrid[i].Columns.Count - 1; j > 0; j--)
                                {
                                    if (aMeasuresDataGrid[i].Columns[j].Visible == true)
                                    {
                                        iLastCol = j;
                                        break;
                                    }
                                }
                                // Tab on the last visible column leaves the measures grid for the
                                // same hazard's evaluations grid at PositionName.
                                if (aMeasuresDataGrid[i].CurrentCell.ColumnIndex == iLastCol)
                                {
                                    aEvaluationsDataGrid[i].Focus();
                                    aEvaluationsDataGrid[i].CurrentCell = aEvaluationsDataGrid[i].Rows[0].Cells["PositionName"];
                                    return true;
                                }
                                else
                                {
                                    // Looks for the next visible column to the right, up to column
                                    // Count - 2. If none is found there, control reaches the flag
                                    // below and the grid handles the key itself.
                                    for (int j = aMeasuresDataGrid[i].CurrentCell.ColumnIndex + 1; j < aMeasuresDataGrid[i].Columns.Count - 1; j++)
                                    {
                                        if (aMeasuresDataGrid[i].Columns[j].Visible == true)
                                        {
                                            aMeasuresDataGrid[i].CurrentCell = aMeasuresDataGrid[i].CurrentRow.Cells[j];
                                            return true;
                                        }
                                    }
                                }
                            }
                            // Reached when a measures grid holds focus but no move was made, so
                            // the evaluations section is skipped.
                            bHazardGridSelected = true;
                            break;
                        }
                    }
                }
                if (bHazardGridSelected == false && aEvaluationsDataGrid != null)
                {
                    for (int i = 0; i < aEvaluationsDataGrid.Count; i++)
                    {
                        if (aEvaluationsDataGrid[i].Focused == true)
                        {
                            if (keyData == (Keys.Shift | Keys.Tab))
                            {
                                // Shift+Tab from PositionName goes back to the same hazard's
                                // measures grid, landing on its rightmost visible column in row 0.
                                // This uses the same backward search as the Tab case above.
                                if (aEvaluationsDataGrid[i].Columns[aEvaluationsDataGrid[i].CurrentCell.ColumnIndex].Name == "PositionName")
                                {
                                    int iLastCol = -1;
                                    for (int j = aMeasuresDataGrid[i].Columns.Count - 1; j > 0; j--)
                                    {
                                        if (aMeasuresDataGrid[i].Columns[j].Visible == true)
                                        {
                                            iLastCol = j;
                                            break;
                                        }
                                    }
                                    aMeasuresDataGrid[i].Focus();
                                    aMeasuresDataGrid[i].CurrentCell = aMeasuresDataGrid[i].Rows[0].Cells[iLastCol];
                                    return true;
                                }
                                else
                                {
                                    bHazardGridSelected = true;
                                }
                            }
                            else if (keyData == Keys.Tab)
                            {
                                // Tab from RAObjective moves on to the next hazard's text box. On
                                // the last hazard the key is consumed and focus stays put.
                                if (aEvaluationsDataGrid[i].Columns[aEvaluationsDataGrid[i].CurrentCell.ColumnIndex].Name == "RAObjective")
                                {
                                    if (i < aHazardTextBox.Count - 1)
                                    {
                                        aHazardTextBox[i + 1].Focus();
                                    }
                                    return true;
                                }
                                else
                                {
                                    bHazardGridSelected = true;
                                }
                            }
                            else
                            {
                                bHazardGridSelected = true;
                            }
                            break;
                        }
                    }
                }
            }
            // Keys not consumed above get the form's normal command-key handling.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void aFactorsDataGrid_Enter(object sender, EventArgs e)
        {
            DataGridView dg = (DataGridView)sender;
            int hazard = Convert.ToInt32(dg.Tag);
        }

		/// <summary>
		/// The calendar's Tag holds "grid|row" for the measure cell it was opened from. For
		/// example, "2|5" writes the chosen date into DueDate of row 5 in aMeasuresDataGrid[2]. A
		/// Tag without exactly two parts is ignored.
		/// </summary>
		private void DueDateCalendar_DateSelected(object sender, DateRangeEventArgs e)
        {
            MonthCalendar mc = (MonthCalendar)sender;
            string[] curHazardRow;

            if (mc.Tag != null)
            {
                curHazardRow = mc.Tag.ToString().Split('|');
                if (curHazardRow.Length == 2)
                {
                    int gridNumber = Convert.ToInt32(curHazardRow[0]);
                    int rowNumber = Convert.ToInt32(curHazardRow[1]);
                    // The date is stored as text in the current culture's short date format.
                    aMeasuresDataGrid[gridNumber].Rows[rowNumber].Cells["DueDate"].Value = e.Start.ToShortDateString();
                    // Marks the row as edited through its RowChanged cell, which holds the string
                    // "True".
                    aMeasuresDataGrid[gridNumber].Rows[rowNumber].Cells["RowChanged"].Value = "True";
                    mc.Visible = false;
                    // Hides the calendar and returns focus to the grid the date was written to.
                    aMeasuresDataGrid[gridNumber].Focus();
                }
            }
        }

        /// <summary>
        /// Nodes at level 4 can never be renamed. Other nodes can be renamed only when
        /// DBHandler.UserHasAccessToNode accepts the current user for the node id kept in the
        /// node's Tag.
        /// </summary>
        private void CompanyTree_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (this.selectedNode.Level == 4)
            {
                e.CancelEdit = true;
            }
            else
            {
                if (!DBHandler.UserHasAccessToNode(Globals.CurrentUserName, Convert.ToInt32(this.selectedNode.Tag), false)) e.CancelEdit = true;
            }
        }

        /// <summary>
        /// Acts only while the label is shown as a link.
        /// </summary>
        private void ActivationStatusLabel_Click(object sender, EventArgs e)
        {
            if (ActivationStatusLabel.IsLink)
            {
                // Treated as a trial when neither the activation file nor the old activation file
                // exists.
                bool bIsTrial = (!File.Exists(Globals.ActivationFile) && !File.Exists(Globals.OldActivationFile));

                ActivationForm AFdialog = new ActivationForm(appDeactivationCode, bIsTrial);
                if (AFdialog.ShowDialog() == DialogResult.OK)
                {
                    // Refreshes applicationActivated before it is read. The message chosen, 23b or
                    // 23, depends on whether the dialog ended in trial status.
                    HandleActivationStatus();
                    if (this.applicationActivated == true)
                    {
                        MessageBox.Show(Utils.AppMessage(AFdialog.isTrialStatus ? "23b" : "23"), RAM.Properties.Resources.ApplicationTitle + " v" + RAM.Properties.Resources.ApplicationVersion, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
        }

        /// <summary>
        /// Passing -1 as the hazard row means no combo box is hidden. Cancelling the event keeps
        /// the row in the grid when nothing was deleted.
        /// </summary>
        private void aFactorsDataGrid_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            DataGridView dg = (DataGridView)sender;
            e.Cancel = (!DeleteAFactorRow(dg, -1) ? true : false);
        }

        private void aMeasuresDataGrid_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            DataGridView dg = (DataGridView)sender;
            e.Cancel = (!DeleteAMeasureRow(dg, -1) ? true : false);
        }

        /// <summary>
        /// Deletes the current row's measure from the database and returns true only when it was
        /// deleted. Rows with no RAId value are skipped. The confirmation prompt is skipped when
        /// MeasureName is empty. A curHazardRow above 1 also hides that hazard's measure combo box;
        /// -1 skips this.
        /// </summary>
        private bool DeleteAMeasureRow(DataGridView dg, int curHazardRow)
        {
            bool bRowDeleted = false;

            if (dg.CurrentRow != null && dg.CurrentRow.Cells["RAId"].Value != null)
            {
                if (dg.CurrentRow.Cells["MeasureName"].Value == null || MessageBox.Show(string.Format(Utils.AppMessage("115"), dg.CurrentRow.Cells["MeasureName"].Value.ToString()), Utils.AppMessage("RAM"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // The MeasureId cell's Tag is used in preference to its displayed Value. Apart
                    // from currentRAId, HazardId, MeasureId and LastModified, the arguments are
                    // fixed values.
                    DBHandler.deleteRAHazardMeasure(new RAMTypes.RAHazardMeasureType(-1, currentRAId, Convert.ToInt32(dg.CurrentRow.Cells["HazardId"].Value), 
                        Convert.ToInt32(dg.CurrentRow.Cells["MeasureId"].Tag != null ? dg.CurrentRow.Cells["MeasureId"].Tag : dg.CurrentRow.Cells["MeasureId"].Value), 
                        "", false, Globals.MinDate, -1, "", -1, "", "", "", "", Convert.ToInt32(dg.CurrentRow.Cells["LastModified"].Value), Globals.CurrentLanguage, null, ""));
                    bRowDeleted = true;
                    if (curHazardRow > 1)
                    {
                        aMeasuresComboBox[curHazardRow].Visible = false;
                    }
                    dg.Focus();
                }
            }
            return bRowDeleted;
        }

        private void aMeasuresDataGrid_Scroll(object sender, ScrollEventArgs e)
        {
            // A false gridScrollAct makes any Scroll event raised while the offsets below are
            // being set return at once.
            if (!this.gridScrollAct)
            {
                return;
            }
            DataGridView aDG = (DataGridView)sender;

            if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
            {
                this.gridScrollAct = false;
                // Moves the measure column titles to match the new horizontal offset.
                RepositionMeasureTitles(e.NewValue);
                // Applies the same offset to every measures grid, the sender included, so all of
                // them scroll together.
                for (int i = 0; i < System.Linq.Enumerable.Count(aMeasuresDataGrid); i++)
                {
                    aMeasuresDataGrid[i].HorizontalScrollingOffset = e.NewValue;
                }
                this.gridScrollAct = true;
            }
        }

        private void aEvaluationsDataGrid_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            DataGridView dg = (DataGridView)sender;
            e.Cancel = (!DeleteAEvaluationRow(dg, -1) ? true : false);
        }

        /// <summary>
        /// Same contract as DeleteAMeasureRow, but the confirmation is always shown, naming the
        /// row's position. This requires PositionName to hold a value, since ToString is called on
        /// it with no null check.
        /// </summary>
        private bool DeleteAEvaluationRow(DataGridView dg, int curHazardRow)
        {
            bool bRowDeleted = false;

            if (dg.CurrentRow != null && dg.CurrentRow.Cells["RAId"].Value != null)
			{
                if (MessageBox.Show(string.Format(Utils.AppMessage("121"), dg.CurrentRow.Cells["PositionName"].Value.ToString()), Utils.AppMessage("RAM"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // The PositionId cell's Tag is used in preference to its Value. The six score
                    // arguments are passed as 0.
                    DBHandler.deleteRARiskEvaluation(new RAMTypes.RARiskEvaluationType(-1, currentRAId, Convert.ToInt32(dg.CurrentRow.Cells["HazardId"].Value), 
                        Convert.ToInt32(dg.CurrentRow.Cells["PositionId"].Tag != null ? dg.CurrentRow.Cells["PositionId"].Tag : dg.CurrentRow.Cells["PositionId"].Value), "",
                        0, 0, 0, 0, 0, 0, Convert.ToInt32(dg.CurrentRow.Cells["LastModified"].Value)));
                    bRowDeleted = true;
                    // For a real hazard row, hides that hazard's position, severity and likelihood
                    // combo boxes and their RAObj counterparts, and clears their selection with
                    // SelectedIndex -1.
                    if (curHazardRow > 1)
                    {
                        aPositionsComboBox[curHazardRow].Visible = false;
                        aSeveritiesComboBox[curHazardRow].Visible = false;
                        aSeveritiesComboBox[curHazardRow].SelectedIndex = -1;
                        aLikelihoodComboBox[curHazardRow].Visible = false;
                        aLikelihoodComboBox[curHazardRow].SelectedIndex = -1;
                        // The exposure combo boxes are touched only when MethodologyParameters is
                        // 3.
                        if (Globals.MethodologyParameters == 3)
                        {
                            aExposuresComboBox[curHazardRow].Visible = false;
                            aExposuresComboBox[curHazardRow].SelectedIndex = -1;
                        }
                        aRAObjSeveritiesComboBox[curHazardRow].Visible = false;
                        aRAObjSeveritiesComboBox[curHazardRow].SelectedIndex = -1;
                        aRAObjLikelihoodComboBox[curHazardRow].Visible = false;
                        aRAObjLikelihoodComboBox[curHazardRow].SelectedIndex = -1;
                        if (Globals.MethodologyParameters == 3)
                        {
                            aRAObjExposuresComboBox[curHazardRow].Visible = false;
                            aRAObjExposuresComboBox[curHazardRow].SelectedIndex = -1;
                        }
                    }
                    dg.Focus();
                }
            }
            return bRowDeleted;
        }

        /// <summary>
        /// Works like the measures scroll handler but for the evaluation grids, using the same
        /// gridScrollAct guard.
        /// </summary>
        private void aEvaluationsDataGrid_Scroll(object sender, ScrollEventArgs e)
        {
            if (!this.gridScrollAct)
            {
                return;
            }
            DataGridView aDG = (DataGridView)sender;

            if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
            {
                this.gridScrollAct = false;
                RepositionEvaluationTitles(e.NewValue);
                for (int i = 0; i < System.Linq.Enumerable.Count(aEvaluationsDataGrid); i++)
                {
                    aEvaluationsDataGrid[i].HorizontalScrollingOffset = e.NewValue;
                }
                this.gridScrollAct = true;
            }
        }

        private void AboutButton_Click(object sender, EventArgs e)
        {
            AboutForm aFAbout = new AboutForm();
            aFAbout.ShowDialog();        
        }

        private void CompanyTree_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            // A currentRAId of -1 means no assessment is loaded. Pending changes are written only
            // when a node is selected and raChangesExist is set.
            if (selectedNode != null && raChangesExist && currentRAId > -1)
            {
                UpdateRA();
            }
        }

        private void CompanyTree_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // Same save-before-change rule as BeforeCollapse.
            if (selectedNode != null && raChangesExist && currentRAId > -1)
            {
                UpdateRA();
            }
        }

        /// <summary>
        /// Works only while the activation file exists. It builds the lines for the deactivation
        /// file, derives a deactivation code from the three lines of the activation file, and after
        /// confirmation writes the file. It then opens a prefilled mail message and shows the code
        /// in a second dialog.
        /// </summary>
        private void ApplicationDeactivationLabel_Click(object sender, EventArgs e)
        {
            if (File.Exists(Globals.ActivationFile))
            {
                string activeCode = "", deactivateCode = "", additionalCode = "";
                string deactivateLine;

                List<string> deactivationLines = new List<string>();
                if (File.Exists(Globals.DeactivationFile))
                {
                    var deactivateReader = new StreamReader(Globals.DeactivationFile);
                    // Reserves slot 0 while additionalCode is still empty; that slot is
                    // overwritten with the new deactivation code before the file is written.
                    deactivationLines.Add(additionalCode);
                    // The existing file's first line becomes additionalCode and is fed into the
                    // code, while the remaining lines are kept in order. Example: lines A, B give
                    // the list ["", B], which is later written as [code, B, username code].
                    if ((additionalCode = deactivateReader.ReadLine()) != null)
                    {
                        while ((deactivateLine = deactivateReader.ReadLine()) != null)
                        {
                            deactivationLines.Add(deactivateLine);
                        }
                    }
                    deactivateReader.Close();
                }
                else
                {
                    // With no deactivation file, slot 0 is still reserved and additionalCode stays
                    // empty.
                    deactivationLines.Add("");
                }

                var activateReader = new StreamReader(Globals.ActivationFile);
                var applicationUsageCode = "";
                var applicationUsernameCode = "";
                var applicationName = "";
                // The activation file is read as usage code, username code and name. The
                // deactivation code is produced only when all three are present and non-empty.
                applicationUsageCode = activateReader.ReadLine();
                if (applicationUsageCode != null && applicationUsageCode.Length > 0)
                {
                    applicationUsernameCode = activateReader.ReadLine();
                    if (applicationUsernameCode != null && applicationUsernameCode.Length > 0)
                    {
                        applicationName = activateReader.ReadLine();
                        if (applicationName != null && applicationName.Length > 0)
                        {
                            activeCode = applicationName;
                            deactivateCode = Utils.ProduceDeactivationCode(applicationName, applicationUsageCode, additionalCode);
                        }
                    }
                }
                activateReader.Close();

                // activeCode stays empty unless all three activation lines were read, in which
                // case nothing is shown.
                if (activeCode != "")
                {
                    DeactivationForm DFdialog = new DeactivationForm(activeCode, "");
                    // The activation file is checked again after the dialog closes; nothing is
                    // written unless it still exists.
                    if (DFdialog.ShowDialog() == DialogResult.OK && File.Exists(Globals.ActivationFile))
                    {
                        deactivationLines[0] = deactivateCode;
                        // The username code goes after any lines kept from the earlier
                        // deactivation file.
                        deactivationLines.Add(applicationUsernameCode);
                        Utils.WriteDeactivationFile(Globals.DeactivationFile, deactivationLines.ToArray());

                        // Hands a mailto URI to the system's mail handler. The subject and body
                        // come from localized labels, and the body template receives the name,
                        // usage code, complementary code and deactivation code, in that order.
                        System.Diagnostics.Process.Start(string.Format("mailto:{0}?subject={1}&body={2}", Utils.AppLabel("software@vendor.example", "205"), Utils.AppLabel("Application Deactivation", "206a"), string.Format(Utils.AppLabel("Name: <parameter>, Usage Code: <parameter>, Complementary Code: <parameter>, Deactivation Code: <parameter>", "191e"), activeCode, applicationUsageCode, additionalCode, deactivateCode)));
                        MessageBox.Show(Utils.AppMessage("23a"), RAM.Properties.Resources.ApplicationTitle + " v" + RAM.Properties.Resources.ApplicationVersion, MessageBoxButtons.OK);

                        // Refreshes the activation state after the deactivation file has been
                        // written.
                        HandleActivationStatus();

                        DFdialog.Dispose();
                        // A second dialog is created with the deactivation code, so the user can
                        // see the code that was produced.
                        DFdialog = new DeactivationForm(activeCode, deactivateCode);
                        DFdialog.ShowDialog();
                    }
                }
            }
        }

        private void ApplicationDeactivationLabel_MouseHover(object sender, EventArgs e)
        {
            // The position comes from the label's bounds inside the status strip, at its right
            // edge and 10 pixels above its top, passed through the strip's PointToScreen.
            this.ToolTip1.Show(Utils.AppLabel("Click to deactivate the application", "204b"), this, this.statusStrip.PointToScreen(new System.Drawing.Point(ApplicationDeactivationLabel.Bounds.Right, ApplicationDeactivationLabel.Bounds.Top - 10)));
        }

        private void ApplicationDeactivationLabel_MouseLeave(object sender, EventArgs e)
        {
            this.ToolTip1.Hide(this);
        }

        private void CategoriesButton_Click(object sender, EventArgs e)
        {
            MeasureCategoriesForm MCFdialog;

            // The dialog opens only while a database connection exists; otherwise message 1 is
            // shown. The responsibles and password buttons below follow the same rule.
            if (DBHandler.isConnectedToDB())
            {
                MCFdialog = new MeasureCategoriesForm();
                MCFdialog.ShowDialog();
            }
            else
            {
                MessageBox.Show(Utils.AppMessage("1"), RAM.Properties.Resources.ApplicationTitle + " v" + RAM.Properties.Resources.ApplicationVersion);
            }
        }

        private void ColumnSelectLabel_Click(object sender, EventArgs e)
        {
            if (DBHandler.isConnectedToDB())
            {
                ColumnSelectForm CSFdialog = new ColumnSelectForm();
                CSFdialog.ShowDialog();
                // Saves whatever visible-column lists the dialog left in Globals as comma-joined
                // settings, for both the assessment grid and the report.
                DBHandler.updateSetting("RAMeasureVisibleColumns", string.Join(",", Globals.RAMeasureVisibleColumns.ToArray()), false);
                DBHandler.updateSetting("RepRAMeasureVisibleColumns", string.Join(",", Globals.RepRAMeasureVisibleColumns.ToArray()), false);

                // When an assessment node (level 4) is selected, it is reloaded so the new column
                // choice shows at once. Access is checked against the parent node's id.
                if (selectedNode != null && selectedNode.Level == 4)
                {
                    bool bUserHasAccess = DBHandler.UserHasAccessToNode(Globals.CurrentUserName, Convert.ToInt32(selectedNode.Parent.Tag), false);
                    FillAssessmentData(currentRAId, bUserHasAccess);
                }
            }
            else
            {
                MessageBox.Show(Utils.AppMessage("1"), RAM.Properties.Resources.ApplicationTitle + " v" + RAM.Properties.Resources.ApplicationVersion);
            }
        }

        private void ResponsiblesButton_Click(object sender, EventArgs e)
        {
            MeasureResponsiblesForm MRFdialog;

            if (DBHandler.isConnectedToDB())
            {
                MRFdialog = new MeasureResponsiblesForm();
                MRFdialog.ShowDialog();
            }
            else
            {
                MessageBox.Show(Utils.AppMessage("1"), RAM.Properties.Resources.ApplicationTitle + " v" + RAM.Properties.Resources.ApplicationVersion);
            }
        }

        private void ChangePasswordButton_Click(object sender, EventArgs e)
        {
            if (DBHandler.isConnectedToDB())
            {
                // The PasswordForm is opened with true as its only argument.
                PasswordForm PFdialog = new PasswordForm(true);
                PFdialog.ShowDialog();
            }
            else
            {
                MessageBox.Show(Utils.AppMessage("1"), RAM.Properties.Resources.ApplicationTitle + " v" + RAM.Properties.Resources.ApplicationVersion);
            }
        }

        /// <summary>
        /// Disposes the designer's components container only on an explicit dispose, then lets the
        /// base form release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
	}
}
