/*
 * Handles the main window's toolbar and revision history actions for the open risk assessment
 * file, and keeps the column title labels of the assessment panels lined up with their grids. Most
 * toolbar handlers first check DBHandler.isConnectedToDB() and otherwise show message "1", then
 * open modal dialogs or print through PrintRA, PrintRAMeasuresOnly and PrintAllRAs. The history
 * grid paints icons into its button columns 2 and 3. Clicking them either writes a stored
 * revision's PDF bytes to a temporary file and opens it, or deletes the revision after
 * confirmation. RepositionRiskAssessmentTitles places the section headers over assessmentPanel[0],
 * then calls the measure and evaluation title methods, which work out per-column label positions
 * from each first grid's scroll offset and clip them to their panel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Data.SQLite;
using System.Xml.Linq;
using System.Diagnostics;
using System.ComponentModel;

namespace RAM
{
    public partial class MainForm : Form
    {
        #region Risk Assessment Audit Trail
        /// <summary>
        /// Opens the audit trail dialog modally, but only while a database file is connected.
        /// Otherwise it shows message "1" with the application title and version as the caption.
        /// </summary>
        private void AuditTrailButton_Click(object sender, EventArgs e)
        {
            if (DBHandler.isConnectedToDB())
            {
                AuditTrailForm MForm = new AuditTrailForm();
                MForm.ShowDialog();
            }
            else
            {
                MessageBox.Show(Utils.AppMessage("1"), Properties.Resources.ApplicationTitle + " v" + Properties.Resources.ApplicationVersion);
            }
        }
        #endregion Risk Assessment Audit Trail

        #region Risk Assessment History
        /// <summary>
        /// Columns 2 and 3 are the open-PDF and delete button columns handled in
        /// HistoryDataGrid_CellContentClick. For data rows only (RowIndex &gt; -1 skips the
        /// header), the cell content is painted and then icon 0 or 1 from PDFFileImageList is drawn
        /// at the cell's top-left corner. Setting Handled keeps the grid's default painting from
        /// running for that cell.
        /// </summary>
        private void HistoryDataGrid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.ColumnIndex == 2 && e.RowIndex > -1)
            {
                e.PaintContent(e.CellBounds);
                e.Graphics.DrawImage(PDFFileImageList.Images[0], e.CellBounds.Location);
                e.Handled = true;
            }
            else if (e.ColumnIndex == 3 && e.RowIndex > -1)
            {
                e.PaintContent(e.CellBounds);
                e.Graphics.DrawImage(PDFFileImageList.Images[1], e.CellBounds.Location);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Acts only on button columns in data rows. Column 2 loads the revision numbered in the
        /// row's RevisionNum cell, for currentRAId and the current language, and opens its PDF.
        /// Column 3 deletes that revision after a Yes/No confirmation.
        /// </summary>
        private void HistoryDataGrid_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dataGrid = (DataGridView)sender;
            if (dataGrid.Columns[e.ColumnIndex] is DataGridViewButtonColumn)
            {
                if (e.RowIndex > -1)
                {
                    if (e.ColumnIndex == 2)
                    {
                        // Open the PDF Document

                        RAMTypes.RARevisionType revision = DBHandler.getRevision(currentRAId, Convert.ToInt32(dataGrid.Rows[e.RowIndex].Cells["RevisionNum"].Value), Globals.CurrentLanguage);

                        // Utils.TempFileName builds a temporary path from the stored file name. An
                        // empty result is treated as failure, so nothing is written or opened.
                        string PDFFileName = Utils.TempFileName(revision.PDFFileName);

                        if (PDFFileName != "")
                        {
                            // FileMode.Create overwrites any existing file at that path. The whole
                            // byte array is written and the stream closed before the file is
                            // opened, so the viewer reads a complete file.
                            FileStream PDFStream = new FileStream(PDFFileName, FileMode.Create);

                            PDFStream.Write(revision.PDFFile, 0, (int)revision.PDFFile.Length);
                            PDFStream.Close();

                            try
                            {
                                // Process.Start with a file path opens it with the program
                                // associated with its type. If starting fails, the exception is
                                // caught and an informational message is shown instead.
                                Process.Start(PDFFileName);
                            }
                            catch (Exception)
                            {
                                MessageBox.Show(Utils.AppMessage("128"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                    }
                    else if (e.ColumnIndex == 3)
                    {
                        // Delete Revision

                        // ask confirmation before deleting
                        if (MessageBox.Show(String.Format(Utils.AppMessage("79"), dataGrid.Rows[e.RowIndex].Cells["RevisionNum"].Value.ToString()), Utils.AppMessage("RAM"),
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            // The delete result decides the reaction. On success the row is
                            // removed so the grid matches the database without a reload.
                            // Unsuccessful shows an error naming the revision number.
                            // UpdatedByOtherUser shows a warning and keeps the row. Any other
                            // state does nothing.
                            switch (DBHandler.deleteRARevision(currentRAId, Convert.ToInt32(dataGrid.Rows[e.RowIndex].Cells["RevisionNum"].Value)))
                            {
                                case RAMTypes.RecordUpdateStateType.Successful:
                                    dataGrid.Rows.RemoveAt(e.RowIndex);
                                    break;
                                case RAMTypes.RecordUpdateStateType.Unsuccessful:
                                    // The row has not been removed on this path, so its
                                    // RevisionNum can still be read for the message.
                                    MessageBox.Show(String.Format(Utils.AppMessage("80"), dataGrid.Rows[e.RowIndex].Cells["RevisionNum"].Value.ToString()), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    break;
                                case RAMTypes.RecordUpdateStateType.UpdatedByOtherUser:
                                    MessageBox.Show(Utils.AppMessage("24"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            }
        }
        #endregion Risk Assessment History

        #region Risk Assessment Print button
        /// <summary>
        /// Each of the four single-RA print items forwards to PrintRA or PrintRAMeasuresOnly with a
        /// fixed pair of flags. Extended passes (false, true), risk assessment only passes (true,
        /// false), the plain selection passes (false, false), and measures only calls
        /// PrintRAMeasuresOnly(true, false).
        /// </summary>
        private void selectedRAExtendedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PrintRA(false, true);
        }

        private void selectedRAOnlyEiskAssessmentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PrintRA(true, false);
        }

        private void selectedRAToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PrintRA(false, false);
        }

        private void selectedRAMeasuresOnlyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PrintRAMeasuresOnly(true, false);
        }

        /// <summary>
        /// Printing every RA in the file checks the database connection first and shows message "1"
        /// when none is open.
        /// </summary>
        private void printAllRAsInThisFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!DBHandler.isConnectedToDB())
            {
                MessageBox.Show(Utils.AppMessage("1"), Properties.Resources.ApplicationTitle + " v" + Properties.Resources.ApplicationVersion);
            }
            else
                PrintAllRAs();
        }
        #endregion Risk Assessment Print button

        #region Data Evaluation button
        /// <summary>
        /// The monitoring dialog runs modally, so DBHandler.freeDataArrays() runs only after
        /// ShowDialog returns, once the dialog has closed.
        /// </summary>
        private void DataMonitoringButton_Click(object sender, EventArgs e)
        {
            if (DBHandler.isConnectedToDB())
            {
                MonitoringForm MForm = new MonitoringForm();
                MForm.ShowDialog();
                DBHandler.freeDataArrays();
            }
            else
            {
                MessageBox.Show(Utils.AppMessage("1"), Properties.Resources.ApplicationTitle + " v" + Properties.Resources.ApplicationVersion);
            }
        }
        #endregion Data Evaluation button

        /// <summary>
        /// Entering the next-revision date picker counts as a change to the current RA while
        /// registerRAChanges is on, even if the date is then left as it was. CloseFileButton_Click
        /// and ApplicationLabelsButton_Click read raChangesExist to decide whether to call
        /// UpdateRA.
        /// </summary>
        private void NextRevisionDateDateTimePicker_Enter(object sender, EventArgs e)
        {
            if (registerRAChanges)
            {
                raChangesExist = true;
            }
        }

        private void HelpButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Looks for RAMhelp.pdf in the folder of the running executable and opens it with
                // its associated program. If starting fails, for example because the file is
                // absent, message "141" is shown, formatted with the file name.
                Process.Start(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "RAMhelp.pdf"));
            }
            catch (Exception)
            {
                MessageBox.Show(string.Format(Utils.AppMessage("141"), "RAMhelp.pdf"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        #region Company Tree

        /// <summary>
        /// Pending changes to the selected RA (currentRAId &gt; -1) are saved first. If UpdateRA
        /// returns false the close is abandoned and the connection stays open.
        /// </summary>
        private void CloseFileButton_Click(object sender, EventArgs e)
        {
            if (DBHandler.isConnectedToDB())
            {
                if (raChangesExist && currentRAId > -1)
                {
                    if (!UpdateRA()) return;
                }

                // Only after a successful disconnect are the window title, tab control, tree
                // toggle button, company tree, background logo and user name reset to the no-file
                // state. If disconnectFromDB returns false, the UI is left unchanged.
                if (DBHandler.disconnectFromDB())
                {
                    this.Text = applicationTitle;
                    RATabControl.Visible = false;
                    ToggleShowTreeButton.Visible = false;
                    CompanyTree.Nodes.Clear();
                    SetBackgroundLogo(null, true);
                    UserNameLabel.Text = "";
                    CompanyTree.SelectedNode = null;
                }
            }
            else
            {
                MessageBox.Show(Utils.AppMessage("1"), Properties.Resources.ApplicationTitle + " v" + Properties.Resources.ApplicationVersion);
            }
        }
        #endregion Company Tree

        #region ToggleShowLeftPanel
        /// <summary>
        /// Toggles the company tree, using the button's Tag ("Hide" or "Show") as the current
        /// state. oldDistance is saved first and written back after hiding, so the width kept in
        /// splitterDistance survives setting the splitter to 0 and can be restored when the tree is
        /// shown again.
        /// </summary>
        private void ToggleShowLeftPanel()
        {
            int oldDistance = splitterDistance;
            if (ToggleShowTreeButton.Tag.ToString() == "Hide")
            {
                CompanyTree.Visible = false;
                splitContainer1.SplitterDistance = 0;
                ToggleShowTreeButton.Image = ToggleTreeViewImageList.Images[1];
                // The image index and tooltip key follow the state: image 1 and key "43" once
                // hidden, image 0 and key "44" once shown.
                Utils.SetText(ToolTip1, ToggleShowTreeButton, "", "43");
                ToggleShowTreeButton.Tag = "Show";
                splitterDistance = oldDistance;
            }
            else
            {
                CompanyTree.Visible = true;
                splitContainer1.SplitterDistance = splitterDistance;
                ToggleShowTreeButton.Image = ToggleTreeViewImageList.Images[0];
                Utils.SetText(ToolTip1, ToggleShowTreeButton, "", "44");
                ToggleShowTreeButton.Tag = "Hide";
            }
            // Moving the splitter shifts the assessment panels, so the titles are realigned, but
            // only once the measures grid list exists.
            if (aMeasuresDataGrid != null) RepositionRiskAssessmentTitles();
        }

        private void ToggleShowTreeButton_Click(object sender, EventArgs e)
        {
            ToggleShowLeftPanel();
        }

        /// <summary>
        /// Pending RA changes are saved first. Unlike closing the file, a failed UpdateRA does not
        /// stop the dialog from opening. After OK, the UI text is reloaded through
        /// ChangeLanguage(false, false) and the font is reapplied.
        /// </summary>
        private void ApplicationLabelsButton_Click(object sender, EventArgs e)
        {
            if (raChangesExist && currentRAId > -1)
            {
                UpdateRA();
            }

            LanguagesForm LanguagesDialog = new LanguagesForm();

            if (LanguagesDialog.ShowDialog() == DialogResult.OK)
            {
                ChangeLanguage(false, false);
                SetFont();
            }
        }

        #endregion ToggleShowLeftPanel

        #region RAWizard ComboBox

        /// <summary>
        /// Before the list opens, widens the combo box to its widest item text plus the vertical
        /// scrollbar width, and never narrows it. For example, a 120-pixel box whose longest item
        /// measures 150 pixels, with a 17-pixel scrollbar, becomes 167 pixels wide. The height is
        /// set to 80. The DropDownClosed handlers below put the width back.
        /// </summary>
        private void aComboBox_DropDown(object sender, EventArgs e)
        {
            ComboBox aComboBox = (ComboBox)sender;
            // Get the Width of the Drop Down Area 
            int maxWidth = aComboBox.Width;
            // Reset Width of DropDown area
            int tempWidth = 0;
            // Each item is measured through ToString() in the box's own font, so the result
            // follows the text as displayed.
            for (int i = 0; i < aComboBox.Items.Count; i++)
            {
                // Set the temp width to the text width look up in string array index as i
                tempWidth = TextRenderer.MeasureText(aComboBox.Items[i].ToString(), aComboBox.Font).Width + SystemInformation.VerticalScrollBarWidth;
                // If temp width is greater then maxwidth value then increment its width
                if (tempWidth > maxWidth) maxWidth = tempWidth;
            }
            // Reset the DropDownWidth to the maxwidth value
            aComboBox.Size = new Size(maxWidth, 80);
        }


        /// <summary>
        /// After the list closes, shrinks the box back to the width of the hazard text box at the
        /// index in its Tag. Here Tag must hold a boxed int, because it is cast rather than parsed.
        /// </summary>
        private void aHazardComboBox_DropDownClosed(object sender, EventArgs e)
        {

            ComboBox aComboBox = (ComboBox)sender;
            aComboBox.Width = aHazardTextBox[(int)aComboBox.Tag].Width;

        }

        /// <summary>
        /// The remaining handlers restore grid editors. Tag holds the tab index as text, which is
        /// parsed to pick that tab's grid, and the box takes the width of the column it edits. A
        /// Tag that is not an integer string makes int.Parse throw.
        /// </summary>
        private void aFactorsComboBox_DropDownClosed(object sender, EventArgs e)
        {

            ComboBox aComboBox = (ComboBox)sender;
            aComboBox.Width = aFactorsDataGrid[int.Parse(aComboBox.Tag.ToString())].Columns["FactorName"].Width;

        }

        /// <summary>
        /// Uses the MeasureName column of that tab's measures grid.
        /// </summary>
        private void aMeasuresComboBox_DropDownClosed(object sender, EventArgs e)
        {

            ComboBox aComboBox = (ComboBox)sender;
            aComboBox.Width = aMeasuresDataGrid[int.Parse(aComboBox.Tag.ToString())].Columns["MeasureName"].Width;

        }

        /// <summary>
        /// The responsible editor also sits in the measures grid, so its width comes from the
        /// ResponsibleName column there.
        /// </summary>
        private void aResponsiblesComboBox_DropDownClosed(object sender, EventArgs e)
        {

            ComboBox aComboBox = (ComboBox)sender;
            aComboBox.Width = aMeasuresDataGrid[int.Parse(aComboBox.Tag.ToString())].Columns["ResponsibleName"].Width;

        }

        /// <summary>
        /// From here on, the columns belong to that tab's evaluations grid: PositionName, then the
        /// initial Severity, Likelihood and Exposure columns.
        /// </summary>
        private void aPositionsComboBox_DropDownClosed(object sender, EventArgs e)
        {

            ComboBox aComboBox = (ComboBox)sender;
            aComboBox.Width = aEvaluationsDataGrid[int.Parse(aComboBox.Tag.ToString())].Columns["PositionName"].Width;

        }

        private void aSeveritiesComboBox_DropDownClosed(object sender, EventArgs e)
        {

            ComboBox aComboBox = (ComboBox)sender;
            aComboBox.Width = aEvaluationsDataGrid[int.Parse(aComboBox.Tag.ToString())].Columns["Severity"].Width;

        }

        private void aLikelihoodComboBox_DropDownClosed(object sender, EventArgs e)
        {

            ComboBox aComboBox = (ComboBox)sender;
            aComboBox.Width = aEvaluationsDataGrid[int.Parse(aComboBox.Tag.ToString())].Columns["Likelihood"].Width;

        }

        private void aExposuresComboBox_DropDownClosed(object sender, EventArgs e)
        {

            ComboBox aComboBox = (ComboBox)sender;
            aComboBox.Width = aEvaluationsDataGrid[int.Parse(aComboBox.Tag.ToString())].Columns["Exposure"].Width;

        }

        /// <summary>
        /// The RAObj editors map to the second set of severity, likelihood and exposure columns in
        /// the same evaluations grid, each matched by its own column name.
        /// </summary>
        private void aRAObjSeveritiesComboBox_DropDownClosed(object sender, EventArgs e)
        {

            ComboBox aComboBox = (ComboBox)sender;
            aComboBox.Width = aEvaluationsDataGrid[int.Parse(aComboBox.Tag.ToString())].Columns["RAObjSeverity"].Width;

        }

        private void aRAObjLikelihoodComboBox_DropDownClosed(object sender, EventArgs e)
        {

            ComboBox aComboBox = (ComboBox)sender;
            aComboBox.Width = aEvaluationsDataGrid[int.Parse(aComboBox.Tag.ToString())].Columns["RAObjLikelihood"].Width;

        }

        private void aRAObjExposuresComboBox_DropDownClosed(object sender, EventArgs e)
        {

            ComboBox aComboBox = (ComboBox)sender;
            aComboBox.Width = aEvaluationsDataGrid[int.Parse(aComboBox.Tag.ToString())].Columns["RAObjExposure"].Width;

        }
        #endregion RA ComboBox

        #region Methods to Reposition RA Titles

        /// <summary>
        /// On double-click in the Comments column of a measures grid, opens UserInputForm with the
        /// cell's text and the row's MeasureName. The form is placed 10 pixels right of and below
        /// the top-left corner of that tab's measures panel, assessmentPanel[tabIndex][2], and Tag
        /// gives the tab index. Null values become empty strings.
        /// </summary>
        private void aMeasuresDataGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dataGrid = (DataGridView)sender;
            int tabIndex = Convert.ToInt32(dataGrid.Tag);

            if (e.ColumnIndex > -1 && e.RowIndex > -1 && dataGrid.Columns[e.ColumnIndex].Name == "Comments")
            {
                if (!dataGrid.Columns[e.ColumnIndex].ReadOnly)
                {
                    // For an editable column the cell is flagged dirty before the dialog opens.
                    // For a read-only column the form gets the read-only flag and the cell is not
                    // touched afterwards.
                    dataGrid.NotifyCurrentCellDirty(true);
                }

                string commentsText = "";
                if (dataGrid.CurrentCell.Value != null)
                {
                    commentsText = dataGrid.CurrentCell.Value.ToString();
                }

                string hazardousMeasure = "";
                if (dataGrid.Rows[e.RowIndex].Cells["MeasureName"].Value != null)
                {
                    hazardousMeasure = dataGrid.Rows[e.RowIndex].Cells["MeasureName"].Value.ToString();
                }

                Point commentsPoint = assessmentPanel[tabIndex][2].PointToScreen(Point.Empty);
                UserInputForm UInputForm = new UserInputForm(commentsText, hazardousMeasure, commentsPoint.X + 10, commentsPoint.Y + 10, dataGrid.Columns[e.ColumnIndex].ReadOnly);
                UInputForm.ShowDialog();

                if (!dataGrid.Columns[e.ColumnIndex].ReadOnly)
                {
                    // The returned text is committed in steps. EndEdit closes any open editor
                    // before the value is set. The cell is flagged dirty and ended again so the
                    // grid registers the change. Then the flag is cleared and CommitEdit pushes
                    // the value with the Commit context.
                    dataGrid.EndEdit();
                    dataGrid.CurrentCell.Value = UInputForm.CommentsText.Text;
                    dataGrid.NotifyCurrentCellDirty(true);
                    dataGrid.EndEdit();
                    dataGrid.NotifyCurrentCellDirty(false);
                    dataGrid.CommitEdit(System.Windows.Forms.DataGridViewDataErrorContexts.Commit);
                }
            }
        }

        /// <summary>
        /// Places one title label over each measures column. A negative hOffset means the offset is
        /// read from the first measures grid. Positions are built left to right from
        /// assessmentPanel[0][2].Left minus the offset. The first entry spans the name column plus
        /// the row header, and each later visible column starts 2 pixels after the previous one
        /// ends.
        /// </summary>
        private void RepositionMeasureTitles(int hOffset)
        {
            if (aMeasuresDataGrid.Count > 0)
            {
                // These lists are parallel: entry i of the names matches entry i of the widths,
                // and entry i of measureColumns later sets the label at that index. Deadline is
                // appended as entry 8 only for the Custom2 customization.
                List<string> measureColumnNames = new List<string>() { "Name", "Implemented", "DueDate", "Category", "Responsible", "Legislation", "LinkedFile", "Comments" };
                List<int> measureColumnWidths = new List<int>() { raMeasureNameWidth, raImplementedWidth, raDueDateWidth, raCategoryNameWidth, raResponsibleWidth, raLegislationWidth, raLinkedFileNameWidth, raCommentsWidth };
                if (Globals.productCustomization == RAMTypes.ProductCustomizationType.Custom2)
                {
                    measureColumnNames.Add("Deadline");
                    measureColumnWidths.Add(raDeadlineWidth);
                }

                if (hOffset < 0) hOffset = aMeasuresDataGrid[0].HorizontalScrollingOffset;

                List<Dictionary<string, int>> measureColumns = new List<Dictionary<string, int>>();

                measureColumns.Add(new Dictionary<string, int>() { { "Left", assessmentPanel[0][2].Left - hOffset }, { "Width", raMeasureNameWidth + aMeasuresDataGrid[0].RowHeadersWidth - 2 } });

                // lastColumnIndex is the position of the last visible column in
                // RAMeasureVisibleColumns. Custom2 adds one so that Deadline, which follows the
                // visible columns, can take the final slot.
                int lastColumnIndex = Globals.RAMeasureVisibleColumns.Count() - 1;
                if (Globals.productCustomization == RAMTypes.ProductCustomizationType.Custom2) lastColumnIndex++;
                int visibleColumnIndex = -1;

                for (int iColumn = 1; iColumn < measureColumnNames.Count(); iColumn++)
                {
                    visibleColumnIndex = Globals.RAMeasureVisibleColumns.IndexOf(measureColumnNames[iColumn]);

                    // For Custom2, Deadline is absent from the visible list, so it takes its own
                    // index in measureColumnNames, which is 8.
                    if (Globals.productCustomization == RAMTypes.ProductCustomizationType.Custom2 && visibleColumnIndex == -1 && measureColumnNames[iColumn] == "Deadline")
                    {
                        visibleColumnIndex = measureColumnNames.IndexOf(measureColumnNames[iColumn]);
                    }

                    // A visible column gets its own slot, 2 pixels narrower than its stored width,
                    // or 2 wider if it is the last visible column. For example, a previous entry
                    // at Left 100 with Width 150 and a stored width of 80 gives Left 252, Width
                    // 78. A hidden column copies the previous entry's Left and Width, so later
                    // indexes stay aligned with the labels.
                    if (iColumn == 0 || visibleColumnIndex > -1)
                    {
                        measureColumns.Add(new Dictionary<string, int>() { { "Left", measureColumns[measureColumns.Count() - 1]["Left"] + measureColumns[measureColumns.Count() - 1]["Width"] + 2 }, { "Width", measureColumnWidths[iColumn] + (visibleColumnIndex == lastColumnIndex ? 2 : -2) } });
                    }
                    else
                    {
                        measureColumns.Add(new Dictionary<string, int>() { { "Left", measureColumns[measureColumns.Count() - 1]["Left"] }, { "Width", measureColumns[measureColumns.Count() - 1]["Width"] } });
                    }
                }

                // Clips each entry to the panel. An entry wholly left of the panel, or starting
                // past its right edge, gets width 0. One crossing the left edge is cut to start at
                // the edge, and one running past the right edge is shortened to end there. For
                // example, with the panel at Left 200, an entry at Left 150 with Width 100 becomes
                // Left 200, Width 50.
                for (int iColumn = 0; iColumn < measureColumns.Count(); iColumn++)
                {
                    if (measureColumns[iColumn]["Left"] < assessmentPanel[0][2].Left)
                    {
                        if (measureColumns[iColumn]["Left"] + measureColumns[iColumn]["Width"] < assessmentPanel[0][2].Left)
                        {
                            measureColumns[iColumn]["Width"] = 0;
                        }
                        else
                        {
                            measureColumns[iColumn]["Width"] = measureColumns[iColumn]["Left"] + measureColumns[iColumn]["Width"] - assessmentPanel[0][2].Left;
                            measureColumns[iColumn]["Left"] = assessmentPanel[0][2].Left;
                        }
                    }
                    else if (measureColumns[iColumn]["Left"] > assessmentPanel[0][2].Left + assessmentPanel[0][2].Width)
                    {
                        measureColumns[iColumn]["Width"] = 0;
                    }
                    else if (measureColumns[iColumn]["Left"] + measureColumns[iColumn]["Width"] > assessmentPanel[0][2].Left + assessmentPanel[0][2].Width)
                    {
                        measureColumns[iColumn]["Width"] = assessmentPanel[0][2].Left + assessmentPanel[0][2].Width - measureColumns[iColumn]["Left"];
                    }
                }

                aMeasureNameLabel.Left = measureColumns[0]["Left"];
                aMeasureNameLabel.Width = measureColumns[0]["Width"];

                #region Measure Evaluation VisibleColumns

                // Each label's visibility follows whether its column name is in
                // RAMeasureVisibleColumns, and its geometry comes from the same index in
                // measureColumns.
                aMeasureImplementedLabel.Visible = Globals.RAMeasureVisibleColumns.Contains(measureColumnNames[1]);
                aMeasureImplementedLabel.Left = measureColumns[1]["Left"];
                aMeasureImplementedLabel.Width = measureColumns[1]["Width"];

                aMeasureDueDateLabel.Visible = Globals.RAMeasureVisibleColumns.Contains(measureColumnNames[2]);
                aMeasureDueDateLabel.Left = measureColumns[2]["Left"];
                aMeasureDueDateLabel.Width = measureColumns[2]["Width"];

                aMeasureCategoryLabel.Visible = Globals.RAMeasureVisibleColumns.Contains(measureColumnNames[3]);
                aMeasureCategoryLabel.Left = measureColumns[3]["Left"];
                aMeasureCategoryLabel.Width = measureColumns[3]["Width"];

                aMeasureResponsibleLabel.Visible = Globals.RAMeasureVisibleColumns.Contains(measureColumnNames[4]);
                aMeasureResponsibleLabel.Left = measureColumns[4]["Left"];
                aMeasureResponsibleLabel.Width = measureColumns[4]["Width"];

                aMeasureLegislationLabel.Visible = Globals.RAMeasureVisibleColumns.Contains(measureColumnNames[5]);
                aMeasureLegislationLabel.Left = measureColumns[5]["Left"];
                aMeasureLegislationLabel.Width = measureColumns[5]["Width"];

                aMeasureLinkedFileLabel.Visible = Globals.RAMeasureVisibleColumns.Contains(measureColumnNames[6]);
                aMeasureLinkedFileLabel.Left = measureColumns[6]["Left"];
                aMeasureLinkedFileLabel.Width = measureColumns[6]["Width"];

                aMeasureCommentsLabel.Visible = Globals.RAMeasureVisibleColumns.Contains(measureColumnNames[7]);
                aMeasureCommentsLabel.Left = measureColumns[7]["Left"];
                aMeasureCommentsLabel.Width = measureColumns[7]["Width"];

                // Custom2 specific
                aMeasureDeadlineLabel.Visible = Globals.productCustomization == RAMTypes.ProductCustomizationType.Custom2;

                // measureColumns has a ninth entry only for Custom2, so index 8 is read only in
                // that case.
                if (Globals.productCustomization == RAMTypes.ProductCustomizationType.Custom2)
                {
                    aMeasureDeadlineLabel.Left = measureColumns[8]["Left"];
                    aMeasureDeadlineLabel.Width = measureColumns[8]["Width"];
                }

                #endregion Measure Evaluation VisibleColumns
            }
        }

        /// <summary>
        /// Uses the same layout rules as RepositionMeasureTitles, applied to the evaluations panel
        /// assessmentPanel[0][3] and the first evaluations grid. There are nine columns: position
        /// name, four initial and four final. When Globals.MethodologyParameters is not 3, the two
        /// exposure columns (indexes 3 and 7) collapse onto the previous entry.
        /// </summary>
        private void RepositionEvaluationTitles(int hOffset)
        {
            if (aEvaluationsDataGrid.Count > 0)
            {
                int[] evaluationColumnWidths = new int[] { raPositionNameWidth, raSeverityWidth, raLikelihoodWidth, raExposureWidth, raRiskWidth, raObjSeverityWidth, raObjLikelihoodWidth, raObjExposureWidth, raObjectiveWidth };

                if (hOffset < 0) hOffset = aEvaluationsDataGrid[0].HorizontalScrollingOffset;

                List<Dictionary<string, int>> evaluationColumns = new List<Dictionary<string, int>>();

                evaluationColumns.Add(new Dictionary<string, int>() { { "Left", assessmentPanel[0][3].Left - hOffset }, { "Width", evaluationColumnWidths[0] + aEvaluationsDataGrid[0].RowHeadersWidth - 2 } });

                for (int iColumn = 1; iColumn < evaluationColumnWidths.Count(); iColumn++)
                {
                    if (Globals.MethodologyParameters == 3 || (iColumn != 3 && iColumn != 7))
                    {
                        // Only the final column (index 8) is widened by 2. All others are 2
                        // narrower than their stored width, which leaves room for the 2-pixel gap.
                        evaluationColumns.Add(new Dictionary<string, int>() { { "Left", evaluationColumns[evaluationColumns.Count() - 1]["Left"] + evaluationColumns[evaluationColumns.Count() - 1]["Width"] + 2 }, { "Width", evaluationColumnWidths[iColumn] + (iColumn == evaluationColumnWidths.Count() - 1 ? 2 : -2) } });
                    }
                    else
                    {
                        evaluationColumns.Add(new Dictionary<string, int>() { { "Left", evaluationColumns[evaluationColumns.Count() - 1]["Left"] }, { "Width", evaluationColumns[evaluationColumns.Count() - 1]["Width"] } });
                    }
                }


                // Clipped to assessmentPanel[0][3] with the same four cases as the measure titles.
                for (int iColumn = 0; iColumn < evaluationColumns.Count(); iColumn++)
                {
                    if (evaluationColumns[iColumn]["Left"] < assessmentPanel[0][3].Left)
                    {
                        if (evaluationColumns[iColumn]["Left"] + evaluationColumns[iColumn]["Width"] < assessmentPanel[0][3].Left)
                        {
                            evaluationColumns[iColumn]["Width"] = 0;
                        }
                        else
                        {
                            evaluationColumns[iColumn]["Width"] = evaluationColumns[iColumn]["Left"] + evaluationColumns[iColumn]["Width"] - assessmentPanel[0][3].Left;
                            evaluationColumns[iColumn]["Left"] = assessmentPanel[0][3].Left;
                        }
                    }
                    else if (evaluationColumns[iColumn]["Left"] > assessmentPanel[0][3].Left + assessmentPanel[0][3].Width)
                    {
                        evaluationColumns[iColumn]["Width"] = 0;
                    }
                    else if (evaluationColumns[iColumn]["Left"] + evaluationColumns[iColumn]["Width"] > assessmentPanel[0][3].Left + assessmentPanel[0][3].Width)
                    {
                        evaluationColumns[iColumn]["Width"] = assessmentPanel[0][3].Left + assessmentPanel[0][3].Width - evaluationColumns[iColumn]["Left"];
                    }
                }

                aEvaluationsPositionNameLabel.Left = evaluationColumns[0]["Left"];
                aEvaluationsPositionNameLabel.Width = evaluationColumns[0]["Width"];

                aEvaluationsSeverityLabel.Left = evaluationColumns[1]["Left"];
                aEvaluationsSeverityLabel.Width = evaluationColumns[1]["Width"];

                aEvaluationsLikelihoodLabel.Left = evaluationColumns[2]["Left"];
                aEvaluationsLikelihoodLabel.Width = evaluationColumns[2]["Width"];

                aEvaluationsExposureLabel.Left = evaluationColumns[3]["Left"];
                aEvaluationsExposureLabel.Width = evaluationColumns[3]["Width"];
                // The exposure labels are shown only for three-parameter methodologies, matching
                // the collapsed entries above.
                aEvaluationsExposureLabel.Visible = Globals.MethodologyParameters == 3;

                aEvaluationsRiskLabel.Left = evaluationColumns[4]["Left"];
                aEvaluationsRiskLabel.Width = evaluationColumns[4]["Width"];

                // The Initial group label spans from the first of severity, likelihood, exposure
                // and risk that still has width to the end of the last of them with width.
                // Exposure counts only when visible. For example, severity at 300 with width 50,
                // likelihood clipped to 0, exposure hidden and risk at 404 with width 60 give Left
                // 300 and Width 404 + 60 - 300 = 164.
                aEvaluationsInitialLabel.Left = (aEvaluationsSeverityLabel.Width > 0 ? aEvaluationsSeverityLabel.Left : ((aEvaluationsLikelihoodLabel.Width > 0 ? aEvaluationsLikelihoodLabel.Left : ((aEvaluationsExposureLabel.Visible && aEvaluationsExposureLabel.Width > 0) ? aEvaluationsExposureLabel.Left : ((aEvaluationsRiskLabel.Width > 0 ? aEvaluationsRiskLabel.Left : aEvaluationsInitialLabel.Left))))));
                aEvaluationsInitialLabel.Width = (aEvaluationsRiskLabel.Width > 0 ? aEvaluationsRiskLabel.Left + aEvaluationsRiskLabel.Width : ((aEvaluationsExposureLabel.Visible && aEvaluationsExposureLabel.Width > 0) ? aEvaluationsExposureLabel.Left + aEvaluationsExposureLabel.Width : ((aEvaluationsLikelihoodLabel.Width > 0 ? aEvaluationsLikelihoodLabel.Left + aEvaluationsLikelihoodLabel.Width : (aEvaluationsSeverityLabel.Width > 0 ? aEvaluationsSeverityLabel.Left + aEvaluationsSeverityLabel.Width : 0))))) - aEvaluationsInitialLabel.Left;

                aEvaluationsRAObjSeverityLabel.Left = evaluationColumns[5]["Left"];
                aEvaluationsRAObjSeverityLabel.Width = evaluationColumns[5]["Width"];

                aEvaluationsRAObjLikelihoodLabel.Left = evaluationColumns[6]["Left"];
                aEvaluationsRAObjLikelihoodLabel.Width = evaluationColumns[6]["Width"];

                aEvaluationsRAObjExposureLabel.Left = evaluationColumns[7]["Left"];
                aEvaluationsRAObjExposureLabel.Width = evaluationColumns[7]["Width"];
                aEvaluationsRAObjExposureLabel.Visible = Globals.MethodologyParameters == 3;

                aEvaluationsRAObjectiveLabel.Left = evaluationColumns[8]["Left"];
                aEvaluationsRAObjectiveLabel.Width = evaluationColumns[8]["Width"];

                // The Final group label spans the four final columns in the same way as the
                // Initial label.
                aEvaluationsFinalLabel.Left = (aEvaluationsRAObjSeverityLabel.Width > 0 ? aEvaluationsRAObjSeverityLabel.Left : ((aEvaluationsRAObjLikelihoodLabel.Width > 0 ? aEvaluationsRAObjLikelihoodLabel.Left : ((aEvaluationsRAObjExposureLabel.Visible && aEvaluationsRAObjExposureLabel.Width > 0) ? aEvaluationsRAObjExposureLabel.Left : ((aEvaluationsRAObjectiveLabel.Width > 0 ? aEvaluationsRAObjectiveLabel.Left : aEvaluationsFinalLabel.Left))))));
                aEvaluationsFinalLabel.Width = (aEvaluationsRAObjectiveLabel.Width > 0 ? aEvaluationsRAObjectiveLabel.Left + aEvaluationsRAObjectiveLabel.Width : ((aEvaluationsRAObjExposureLabel.Visible && aEvaluationsRAObjExposureLabel.Width > 0) ? aEvaluationsRAObjExposureLabel.Left + aEvaluationsRAObjExposureLabel.Width : ((aEvaluationsRAObjLikelihoodLabel.Width > 0 ? aEvaluationsRAObjLikelihoodLabel.Left + aEvaluationsRAObjLikelihoodLabel.Width : (aEvaluationsRAObjSeverityLabel.Width > 0 ? aEvaluationsRAObjSeverityLabel.Left + aEvaluationsRAObjSeverityLabel.Width : 0))))) - aEvaluationsFinalLabel.Left;
            }
        }

        /// <summary>
        /// Aligns the four section headers with the first tab's panels and puts ColumnSelectLabel
        /// flush with the right edge of the control measures header. It then positions the
        /// per-column titles, passing -1 so each reads its first grid's current scroll offset. It
        /// runs when the tree panel is toggled and when the back panel scrolls.
        /// </summary>
        private void RepositionRiskAssessmentTitles()
        {
            aHazardLabel.Left = assessmentPanel[0][0].Left;
            aHazardLabel.Width = assessmentPanel[0][0].Width;

            aHazardousFactorsLabel.Left = assessmentPanel[0][1].Left;
            aHazardousFactorsLabel.Width = assessmentPanel[0][1].Width;

            aHazardControlMeasuresLabel.Left = assessmentPanel[0][2].Left;
            aHazardControlMeasuresLabel.Width = assessmentPanel[0][2].Width;

            ColumnSelectLabel.Left = aHazardControlMeasuresLabel.Left + aHazardControlMeasuresLabel.Width - ColumnSelectLabel.Width;

            aRiskEvaluationLabel.Left = assessmentPanel[0][3].Left;
            aRiskEvaluationLabel.Width = assessmentPanel[0][3].Width;

            RepositionMeasureTitles(-1);
            RepositionEvaluationTitles(-1);
        }

        private void AssessmentBackPanel_Scroll(object sender, ScrollEventArgs e)
        {
            // Scrolling the back panel moves the assessment panels, so every title is recomputed.
            RepositionRiskAssessmentTitles();
        }
        #endregion Methods to Reposition RA Titles
    }
}
