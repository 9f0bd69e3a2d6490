/*
 * Handles the per-grid risk-evaluation editing, the two attachments of a risk assessment, font
 * size, and printing of risk assessment reports. Each evaluation grid's Tag holds its index into
 * parallel arrays of grids, overlay combo boxes and current rows. The right-click menu items carry
 * that index as their Name, so the copy, paste and delete handlers can find their grid again. Copy
 * and paste use clipboard text that starts with a fixed header line, followed by one tab-separated
 * line per row. Printing renders a report to in-memory EMF pages with ExportToEMF, then
 * PrintRAReport and PrintPage read those pages in order from the shared m_streams list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace RAM
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// When the position picker loses focus it is hidden and focus goes back to its grid; the
        /// combo's Tag holds the same grid index as the grid's Tag.
        /// </summary>
        private void aPositionsComboBox_Leave(object sender, System.EventArgs e)
        {
            ComboBox positionsComboBox = ((ComboBox)sender);
            int IdGrid = Convert.ToInt32(positionsComboBox.Tag);
            positionsComboBox.Visible = false;
            aEvaluationsDataGrid[IdGrid].Focus();
        }

        /// <summary>
        /// The severity, likelihood and exposure pickers, and their objective variants below, all
        /// pass their leave handling to the shared aEvaluationsComboBoxLeave.
        /// </summary>
        private void aSeveritiesComboBox_Leave(object sender, System.EventArgs e)
        {
            ComboBox severitiesComboBox = ((ComboBox)sender);
            aEvaluationsComboBoxLeave(severitiesComboBox);
        }

        private void aLikelihoodComboBox_Leave(object sender, System.EventArgs e)
        {
            ComboBox likelihoodComboBox = ((ComboBox)sender);
            aEvaluationsComboBoxLeave(likelihoodComboBox);
        }

        private void aExposuresComboBox_Leave(object sender, System.EventArgs e)
        {
            ComboBox exposuresComboBox = ((ComboBox)sender);
            aEvaluationsComboBoxLeave(exposuresComboBox);
        }

        private void aRAObjSeveritiesComboBox_Leave(object sender, System.EventArgs e)
        {
            ComboBox raObjSeveritiesComboBox = ((ComboBox)sender);
            aEvaluationsComboBoxLeave(raObjSeveritiesComboBox);
        }

        private void aRAObjLikelihoodComboBox_Leave(object sender, System.EventArgs e)
        {
            ComboBox raObjLikelihoodComboBox = ((ComboBox)sender);
            aEvaluationsComboBoxLeave(raObjLikelihoodComboBox);
        }

        private void aRAObjExposuresComboBox_Leave(object sender, System.EventArgs e)
        {
            ComboBox raObjExposuresComboBox = ((ComboBox)sender);
            aEvaluationsComboBoxLeave(raObjExposuresComboBox);
        }

        /// <summary>
        /// The menu item's Name is the grid index set in aEvaluationsDataGrid_CellMouseDown. The
        /// current row is removed from the grid only when DeleteAEvaluationRow reports success, so
        /// a refused or failed delete leaves the row shown.
        /// </summary>
        private void MenuDeleteAEvaluationHandler(object sender, System.EventArgs e)
        {
            ToolStripMenuItem mnu = ((ToolStripMenuItem)sender);
            int IdGrid;

            IdGrid = Convert.ToInt32(mnu.Name);
            if (DeleteAEvaluationRow(aEvaluationsDataGrid[IdGrid], IdGrid))
                aEvaluationsDataGrid[IdGrid].Rows.RemoveAt(aEvaluationsDataGrid[IdGrid].CurrentRow.Index);
        }

        /// <summary>
        /// Builds clipboard text with the "Risk Assessments" header line, then one line per
        /// selected row with ten tab-separated cell values and a trailing "True".
        /// MenuPasteAEvaluationHandler reads that "True" into RowChanged. For example, one row
        /// gives "Risk Assessments\n12\tName\t…\tObjective\tTrue".
        /// </summary>
        private void MenuCopyAEvaluationHandler(object sender, System.EventArgs e)
        {
            String EvalClip = "Risk Assessments";
            ToolStripMenuItem mnu = ((ToolStripMenuItem)sender);
            int IdGrid;

            IdGrid = Convert.ToInt32(mnu.Name);
            // With no row selected, a current row that has an RAId is selected, so a plain click
            // followed by Copy still copies that row.
            if (aEvaluationsDataGrid[IdGrid].SelectedRows.Count == 0 && aEvaluationsDataGrid[IdGrid].CurrentRow != null && aEvaluationsDataGrid[IdGrid].CurrentRow.Cells["RAId"].Value != null)
                aEvaluationsDataGrid[IdGrid].CurrentRow.Selected = true;
            if (aEvaluationsDataGrid[IdGrid].SelectedRows.Count > 0)
            {
                DataGridViewSelectedRowCollection SelectedRows = aEvaluationsDataGrid[IdGrid].SelectedRows;
                for (int j = 0; j < SelectedRows.Count; j++)
                {              
                    // Rows without a PositionId, and rows with a negative index, are skipped. A
                    // null cell value becomes an empty field, so every copied line keeps its
                    // eleven fields in a fixed order.
                    if (SelectedRows[j].Index > -1 && SelectedRows[j].Cells["PositionId"].Value != null)
                        EvalClip = EvalClip + "\n" + (SelectedRows[j].Cells["PositionId"].Value == null ? "" : SelectedRows[j].Cells["PositionId"].Value.ToString()) + "\t" + (SelectedRows[j].Cells["PositionName"].Value == null ? "" : SelectedRows[j].Cells["PositionName"].Value.ToString()) + "\t" + (SelectedRows[j].Cells["Severity"].Value == null ? "" : SelectedRows[j].Cells["Severity"].Value.ToString()) + "\t" + (SelectedRows[j].Cells["Likelihood"].Value == null ? "" : SelectedRows[j].Cells["Likelihood"].Value.ToString()) + "\t" + (SelectedRows[j].Cells["Exposure"].Value == null ? "" : SelectedRows[j].Cells["Exposure"].Value.ToString()) + "\t" + (SelectedRows[j].Cells["Risk"].Value == null ? "" : SelectedRows[j].Cells["Risk"].Value.ToString()) + "\t" + (SelectedRows[j].Cells["RAObjSeverity"].Value == null ? "" : SelectedRows[j].Cells["RAObjSeverity"].Value.ToString()) + "\t" + (SelectedRows[j].Cells["RAObjLikelihood"].Value == null ? "" : SelectedRows[j].Cells["RAObjLikelihood"].Value.ToString()) + "\t" + (SelectedRows[j].Cells["RAObjExposure"].Value == null ? "" : SelectedRows[j].Cells["RAObjExposure"].Value.ToString()) + "\t" + (SelectedRows[j].Cells["RAObjective"].Value == null ? "" : SelectedRows[j].Cells["RAObjective"].Value.ToString()) + "\tTrue";
                }
                // The clipboard is only written when at least one row was selected; otherwise its
                // content is left as it was.
                Clipboard.SetText(EvalClip);
            }
        }

        /// <summary>
        /// Reads text written by MenuCopyAEvaluationHandler and adds one grid row for each pasted
        /// position that is not already in the grid. Clipboard text without the "Risk Assessments"
        /// header ends the handler. With no text at all, EvalClip stays empty and splits into a
        /// single element, so the loop adds nothing.
        /// </summary>
        private void MenuPasteAEvaluationHandler(object sender, System.EventArgs e)
        {
            String EvalClip = "";

            if (Clipboard.ContainsText() == true)
            {
                EvalClip = Clipboard.GetText();
                if (!EvalClip.StartsWith("Risk Assessments"))
                    return;
            }
            ToolStripMenuItem mnu = ((ToolStripMenuItem)sender);
            int IdGrid = Convert.ToInt32(mnu.Name);
            DataGridView grid = aEvaluationsDataGrid[IdGrid];
            String[] EvalClipRows = EvalClip.Split('\n');
            // The loop starts at 1 so the header line is skipped. Field indexes 0 to 10 follow the
            // order used by MenuCopyAEvaluationHandler.
            for (int i = 1; i < EvalClipRows.Length; i++)
            {
                bool positionExist = false;
                String[] fieldValues = EvalClipRows[i].Split('\t');
                // An empty position id becomes -1. The duplicate check below then compares "-1"
                // against the PositionId text of the existing rows.
                int paId = (fieldValues[0] == "" ? -1 : int.Parse(fieldValues[0]));
                String paDescription = fieldValues[1];
                // Matching is by PositionId text only, so a position already listed is not pasted
                // a second time, even if its other values differ.
                for (int j = 0; j < aEvaluationsDataGrid[IdGrid].RowCount; j++)
                {
                    if (grid.Rows[j].Cells["PositionId"].Value != null && grid.Rows[j].Cells["PositionId"].Value.ToString() == paId.ToString())
                    {
                        positionExist = true;
                        break;
                    }
                }
                if (positionExist == false)
                {
                    // Cells are filled while registerRAChanges is off. Afterwards the flag goes
                    // back to its earlier value rather than being forced on.
                    bool registerRAChangesSaved = registerRAChanges;
                    registerRAChanges = false;
                    // The index is read before Rows.Add. The cells below are then written at that
                    // index, which is where the added row sits when the grid keeps its blank
                    // new-row at the end.
                    int RowIndex = grid.RowCount - 1;
                    grid.Rows.Add();
                    grid.CurrentCell = grid.Rows[RowIndex].Cells["PositionName"];
                    if (paId != -1)
                        grid.Rows[RowIndex].Cells["PositionId"].Value = paId;
                    if (paDescription != "")
                        grid.Rows[RowIndex].Cells["PositionName"].Value = paDescription;
                    // Empty fields leave the new cell untouched instead of storing an empty
                    // string.
                    if (fieldValues[2] != "")
                        grid.Rows[RowIndex].Cells["Severity"].Value = fieldValues[2];
                    if (fieldValues[3] != "")
                        grid.Rows[RowIndex].Cells["Likelihood"].Value = fieldValues[3];
                    if (fieldValues[4] != "")
                        grid.Rows[RowIndex].Cells["Exposure"].Value = fieldValues[4];
                    if (fieldValues[5] != "")
                        grid.Rows[RowIndex].Cells["Risk"].Value = fieldValues[5];
                    if (fieldValues[6] != "")
                        grid.Rows[RowIndex].Cells["RAObjSeverity"].Value = fieldValues[6];
                    if (fieldValues[7] != "")
                        grid.Rows[RowIndex].Cells["RAObjLikelihood"].Value = fieldValues[7];
                    if (fieldValues[8] != "")
                        grid.Rows[RowIndex].Cells["RAObjExposure"].Value = fieldValues[8];
                    if (fieldValues[9] != "")
                        grid.Rows[RowIndex].Cells["RAObjective"].Value = fieldValues[9];
                    if (fieldValues[10] != "")
                        grid.Rows[RowIndex].Cells["RowChanged"].Value = fieldValues[10];
                    registerRAChanges = registerRAChangesSaved;
                    // Called after the flag is restored, with the pasted id and description and
                    // the index of the row that was just filled.
                    updateRAEvaluation(IdGrid, paId, paDescription, RowIndex);
                }
            }
        }

        /// <summary>
        /// On a right-click on a data row, any overlay pickers open for this grid are hidden, and a
        /// context menu is built whose items carry the grid's Tag as their Name. The exposure
        /// pickers are only checked when Globals.MethodologyParameters is 3.
        /// </summary>
        private void aEvaluationsDataGrid_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            DataGridView aDataGridView = ((DataGridView)sender);
            aDataGridView.Focus();
            if (e.RowIndex != -1 && e.Button == MouseButtons.Right)
            {
                if (aPositionsComboBox[Convert.ToInt32(aDataGridView.Tag)].Visible == true)
                    aPositionsComboBox[Convert.ToInt32(aDataGridView.Tag)].Visible = false;
                if (aSeveritiesComboBox[Convert.ToInt32(aDataGridView.Tag)].Visible == true)
                    aSeveritiesComboBox[Convert.ToInt32(aDataGridView.Tag)].Visible = false;
                if (aLikelihoodComboBox[Convert.ToInt32(aDataGridView.Tag)].Visible == true)
                    aLikelihoodComboBox[Convert.ToInt32(aDataGridView.Tag)].Visible = false;
                if (Globals.MethodologyParameters == 3 && aExposuresComboBox[Convert.ToInt32(aDataGridView.Tag)].Visible == true)
                    aExposuresComboBox[Convert.ToInt32(aDataGridView.Tag)].Visible = false;
                if (aRAObjSeveritiesComboBox[Convert.ToInt32(aDataGridView.Tag)].Visible == true)
                    aRAObjSeveritiesComboBox[Convert.ToInt32(aDataGridView.Tag)].Visible = false;
                if (aRAObjLikelihoodComboBox[Convert.ToInt32(aDataGridView.Tag)].Visible == true)
                    aRAObjLikelihoodComboBox[Convert.ToInt32(aDataGridView.Tag)].Visible = false;
                if (Globals.MethodologyParameters == 3 && aRAObjExposuresComboBox[Convert.ToInt32(aDataGridView.Tag)].Visible == true)
                    aRAObjExposuresComboBox[Convert.ToInt32(aDataGridView.Tag)].Visible = false;
                // A click on the row header gives column -1, which is mapped to the first column
                // so CurrentCell can be set.
                int curCol = (e.ColumnIndex == -1 ? 0 : e.ColumnIndex);
                // The current cell is moved only when nothing is selected, so an existing
                // multi-row selection survives for the Copy item.
                if (aDataGridView.SelectedRows.Count == 0)
                    aDataGridView.CurrentCell = aDataGridView.Rows[e.RowIndex].Cells[curCol];
                Point p = aDataGridView.PointToClient(Cursor.Position);
                ContextMenuStrip popup = new ContextMenuStrip();
                popup.Items.Add(new ToolStripMenuItem(Utils.AppLabel("Copy", "192"), null, new EventHandler(MenuCopyAEvaluationHandler), aDataGridView.Tag.ToString()));
                // Paste is offered only when the clipboard holds text starting with the header
                // that MenuCopyAEvaluationHandler writes.
                if (Clipboard.ContainsText() == true && Clipboard.GetText().StartsWith("Risk Assessments"))
                    popup.Items.Add(new ToolStripMenuItem(Utils.AppLabel("Paste", "193"), null, new EventHandler(MenuPasteAEvaluationHandler), aDataGridView.Tag.ToString()));
                popup.Items.Add(new ToolStripMenuItem(Utils.AppLabel("Delete", "136"), null, new EventHandler(MenuDeleteAEvaluationHandler), aDataGridView.Tag.ToString()));
                popup.Show(aDataGridView, p);
            }
        }

        /// <summary>
        /// Records, per grid index, the row the user last entered.
        /// </summary>
        private void aEvaluationsDataGrid_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            int IdGrid = Convert.ToInt32(((DataGridView)sender).Tag);

            currentEvalRow[IdGrid] = e.RowIndex;
        }

        /// <summary>
        /// The three LocationChanged handlers re-lay the column titles only when the panel's left
        /// edge no longer matches its title label. When they already match, no layout is repeated.
        /// </summary>
        private void factorsPanel_LocationChanged(object sender, System.EventArgs e)
        {
            if (((Panel)sender).Left != aHazardousFactorsLabel.Left)
                RepositionRiskAssessmentTitles();
        }

        private void measuresPanel_LocationChanged(object sender, System.EventArgs e)
        {
            if (((Panel)sender).Left != aHazardControlMeasuresLabel.Left)
                RepositionRiskAssessmentTitles();
        }

        private void assessmentPanel_LocationChanged(object sender, System.EventArgs e)
        {
            if (((Panel)sender).Left != aRiskEvaluationLabel.Left)
                RepositionRiskAssessmentTitles();
        }

        /// <summary>
        /// Loads the stored task description attachment for the current RA and language, and writes
        /// its bytes to a temporary file. Process.Start then opens the file with its shell
        /// association. If the helper gives no temp name or the attachment has no bytes, nothing
        /// happens. A failure to launch shows message 122.
        /// </summary>
        private void TaskDescriptionFileOpenButton_Click(object sender, EventArgs e)
        {
            RAMTypes.AttachedFileType aAttachedFile = DBHandler.getRAAttachedFile(currentRAId, Globals.CurrentLanguage, "TaskDescription");
            if (aAttachedFile == null)
                return;
            string tempFileName = Utils.TempFileName(aAttachedFile.FileName);
            if (tempFileName != "" && aAttachedFile.FileObject != null)
            {
                FileStream fs = new FileStream(tempFileName, FileMode.Create);
                fs.Write(aAttachedFile.FileObject, 0, aAttachedFile.FileObject.Length);
                fs.Close();
                try
                {
                    Process.Start(tempFileName);
                }
                catch (Exception)
                {
                    MessageBox.Show(Utils.AppMessage("122"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Lets the user pick a file, stores its name and bytes on a freshly loaded RA record, and
        /// saves them through DBHandler.updateRAAttachedFile under the "TaskDescription" kind. The
        /// text box and the open and remove buttons are only updated after the save succeeds.
        /// </summary>
        private void TaskDescriptionFileAttachButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog fd = new OpenFileDialog();
            fd.Title = Utils.AppLabel("Attach Task Description File", "201");
            // Starts in the last folder used for an attachment, or otherwise in the program's
            // folder.
            if (Globals.LastLinkFileDir != "")
                fd.InitialDirectory = Globals.LastLinkFileDir;
            else
                fd.InitialDirectory = Path.GetDirectoryName(Application.ExecutablePath);
            // The dialog result is not checked. A cancelled dialog leaves FileName empty, which
            // the next test treats as no choice.
            fd.ShowDialog();
            string fName = fd.FileName;
            if (fName != "")
            {
                if (File.Exists(fName))
                {
                    // The folder is remembered before the read, so it is kept even if reading or
                    // saving fails.
                    Globals.LastLinkFileDir = Path.GetDirectoryName(fName);
                    try
                    {
                        string tempFileName = Utils.TempFileName(Path.GetFileName(fName));
                        RAMTypes.RAType aRA = DBHandler.getRA(currentRAId, Globals.CurrentLanguage, -1, -1);
                        aRA.TaskDescriptionFileName = Path.GetFileName(fName);
                        aRA.TaskDescriptionFile = File.ReadAllBytes(fName);
                        DBHandler.updateRAAttachedFile(aRA, Globals.CurrentLanguage, "TaskDescription");
                        TaskDescriptionFileTextBox.Text = Path.GetFileName(fName);
                        TaskDescriptionFileOpenButton.Visible = true;
                        TaskDescriptionFileRemoveButton.Visible = true;
                    }
                    catch (IOException exc)
                    {
                        // Only IOException is caught here. The message shows the chosen path
                        // together with the exception text.
                        MessageBox.Show(String.Format(Utils.AppMessage("118"), fName) + "\r\n(" + exc.Message + ")", Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    }
                }
                else
                    MessageBox.Show(String.Format(Utils.AppMessage("91"), fName), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// After the user confirms, the stored attachment is deleted. The text box is cleared and
        /// the buttons hidden even when the delete raised an IOException and message 120 was shown.
        /// </summary>
        private void TaskDescriptionFileRemoveButton_Click(object sender, EventArgs e)
        {
            string fName = TaskDescriptionFileTextBox.Text;
            if (MessageBox.Show(String.Format(Utils.AppMessage("123"), Path.GetFileName(TaskDescriptionFileTextBox.Text)), Utils.AppMessage("RAM"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                try
                {
                    DBHandler.deleteRAAttachedFile(currentRAId, Globals.CurrentLanguage, "TaskDescription");
                }
                catch (IOException exc)
                {
                    MessageBox.Show(String.Format(Utils.AppMessage("120"), fName) + "\r\n(" + exc.Message + ")", Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
                TaskDescriptionFileTextBox.Text = "";
                TaskDescriptionFileOpenButton.Visible = false;
                TaskDescriptionFileRemoveButton.Visible = false;
            }
        }

        /// <summary>
        /// Same flow as TaskDescriptionFileOpenButton_Click, but for the "MechanicalElectrical"
        /// attachment kind.
        /// </summary>
        private void MechanicalFileOpenButton_Click(object sender, EventArgs e)
        {
            RAMTypes.AttachedFileType aAttachedFile = DBHandler.getRAAttachedFile(currentRAId, Globals.CurrentLanguage, "MechanicalElectrical");
            if (aAttachedFile == null)
                return;
            string tempFileName = Utils.TempFileName(aAttachedFile.FileName);
            if (tempFileName != "" && aAttachedFile.FileObject != null)
            {
                FileStream fs = new FileStream(tempFileName, FileMode.Create);
                fs.Write(aAttachedFile.FileObject, 0, aAttachedFile.FileObject.Length);
                fs.Close();
                try
                {
                    Process.Start(tempFileName);
                }
                catch (Exception)
                {
                    MessageBox.Show(Utils.AppMessage("122"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Same flow as TaskDescriptionFileAttachButton_Click, storing the file on the RA's
        /// MechanicalElectrical fields and saving it under that kind.
        /// </summary>
        private void MechanicalFileAttachButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog fd = new OpenFileDialog();
            fd.Title = Utils.AppLabel("Attach Mechanical and Electrical Installations File", "202");
            if (Globals.LastLinkFileDir != "")
                fd.InitialDirectory = Globals.LastLinkFileDir;
            else
                fd.InitialDirectory = Path.GetDirectoryName(Application.ExecutablePath);
            fd.ShowDialog();
            string fName = fd.FileName;
            if (fName != "")
            {
                if (File.Exists(fName))
                {
                    Globals.LastLinkFileDir = Path.GetDirectoryName(fName);
                    try
                    {
                        string tempFileName = Utils.TempFileName(Path.GetFileName(fName));
                        RAMTypes.RAType aRA = DBHandler.getRA(currentRAId, Globals.CurrentLanguage, -1, -1);
                        aRA.MechanicalElectricalFileName = Path.GetFileName(fName);
                        aRA.MechanicalElectricalFile = File.ReadAllBytes(fName);
                        DBHandler.updateRAAttachedFile(aRA, Globals.CurrentLanguage, "MechanicalElectrical");
                        MechanicalFileTextBox.Text = Path.GetFileName(fName);
                        MechanicalFileOpenButton.Visible = true;
                        MechanicalFileRemoveButton.Visible = true;
                    }
                    catch (IOException exc)
                    {
                        MessageBox.Show(String.Format(Utils.AppMessage("118"), fName) + "\r\n(" + exc.Message + ")", Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    }
                }
                else
                    MessageBox.Show(String.Format(Utils.AppMessage("91"), fName), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Same flow as TaskDescriptionFileRemoveButton_Click, with confirmation message 124 and
        /// the "MechanicalElectrical" kind.
        /// </summary>
        private void MechanicalFileRemoveButton_Click(object sender, EventArgs e)
        {
            string fName = MechanicalFileTextBox.Text;
            if (MessageBox.Show(String.Format(Utils.AppMessage("124"), Path.GetFileName(MechanicalFileTextBox.Text)), Utils.AppMessage("RAM"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                try
                {
                    DBHandler.deleteRAAttachedFile(currentRAId, Globals.CurrentLanguage, "MechanicalElectrical");
                }
                catch (IOException exc)
                {
                    MessageBox.Show(String.Format(Utils.AppMessage("120"), fName) + "\r\n(" + exc.Message + ")", Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
                MechanicalFileTextBox.Text = "";
                MechanicalFileOpenButton.Visible = false;
                MechanicalFileRemoveButton.Visible = false;
            }
        }

        /// <summary>
        /// The menu item's text is the point size. A choice of 8 becomes 8.25f, the usual WinForms
        /// default size, so "8" matches the standard font. The company tree is rebuilt only while a
        /// database connection exists.
        /// </summary>
        private void FontSizeButton_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            Globals.CurrentFontSize = Convert.ToInt32(e.ClickedItem.Text);
            if (Globals.CurrentFontSize == 8)
                Globals.CurrentFontSize = 8.25f;
            SetFont();
            if (DBHandler.isConnectedToDB())
                BuildCompanyTree(false);
        }

        /// <summary>
        /// Callback for LocalReport.Render, which calls it for each rendered page. The name,
        /// extension, encoding, mime type and seek arguments are not used. Every page gets its own
        /// MemoryStream, added to m_streams in page order.
        /// </summary>
        private Stream CreateStream(string name, string fileNameExtension, Encoding encoding, string mimeType, bool willSeek)
        {
            Stream stream = new MemoryStream();
            m_streams.Add(stream);
            return stream;
        }

        /// <summary>
        /// Renders the report as EMF images on a landscape A4 page, 29.7 cm by 21 cm, with 0.5 cm
        /// side margins and no top or bottom margin. m_streams is replaced first, so earlier pages
        /// are not mixed in.
        /// </summary>
        private void ExportToEMF(int raId, Microsoft.Reporting.WinForms.LocalReport report)
        {
            string deviceInfo =
            @"<DeviceInfo>
                <OutputFormat>EMF</OutputFormat>
                <PageWidth>29.7cm</PageWidth>
                <PageHeight>21cm</PageHeight>
                <MarginTop>0cm</MarginTop>
                <MarginLeft>0.5cm</MarginLeft>
                <MarginRight>0.5cm</MarginRight>
                <MarginBottom>0cm</MarginBottom>
            </DeviceInfo>";



            m_streams = new List<Stream>();

            Microsoft.Reporting.WinForms.Warning[] warnings;
            report.Render("Image", deviceInfo, CreateStream, out warnings);
            // Render leaves each stream positioned at its end, so every stream is rewound before
            // PrintPage reads it as a Metafile.
            foreach (Stream stream in m_streams)
            {
                stream.Position = 0;
            }
        }

        /// <summary>
        /// Prints one EMF page for each call, starting at m_currentPageIndex. The target rectangle
        /// is shifted by the printer's hard margins so the image is placed against the physical
        /// page edge rather than the printable area. A white fill is drawn first. HasMorePages
        /// stays true until the index reaches the stream count; for example, three streams give
        /// three calls.
        /// </summary>
        private void PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs ev)
        {
            Metafile pageImage = new Metafile(m_streams[m_currentPageIndex]);
            Rectangle adjustedRect = new Rectangle(ev.PageBounds.Left - (int)ev.PageSettings.HardMarginX, ev.PageBounds.Top - (int)ev.PageSettings.HardMarginY, ev.PageBounds.Width, ev.PageBounds.Height);
            ev.Graphics.FillRectangle(Brushes.White, adjustedRect);
            ev.Graphics.DrawImage(pageImage, adjustedRect);
            m_currentPageIndex++;
            ev.HasMorePages = m_currentPageIndex < m_streams.Count;
        }

        /// <summary>
        /// Requires ExportToEMF to have filled m_streams first, and otherwise throws with message
        /// 125. It uses the dialog's printer settings in landscape and throws with message 126 when
        /// those settings are not valid.
        /// </summary>
        private void PrintRAReport(PrintDialog pdi)
        {
            if (m_streams == null || m_streams.Count == 0)
            {
                throw new Exception(Utils.AppMessage("125"));
            }
            PrintDocument printDoc = new PrintDocument();
            printDoc.PrinterSettings = pdi.PrinterSettings;
            printDoc.DefaultPageSettings.Landscape = true;
            pdi.Document = printDoc;
            if (!printDoc.PrinterSettings.IsValid)
            {
                throw new Exception(Utils.AppMessage("126"));
            }
            printDoc.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.PrintPage);
            // The page index is reset before Print so PrintPage starts from the first page on
            // every job. StandardPrintController prints without the progress dialog.
            m_currentPageIndex = 0;
            printDoc.PrintController = new System.Drawing.Printing.StandardPrintController();
            printDoc.Print();
        }

        /// <summary>
        /// The order matters: runReport prepares reportViewer1's local report, ExportToEMF renders
        /// it to pages, and PrintRAReport prints them. The page streams are then closed and
        /// m_streams cleared, and the report's sandbox app domain is released.
        /// </summary>
        private void SendReportToPrinter(int raId, string lang, PrintDialog pdi)
        {
            runReport(raId, lang);
            ExportToEMF(raId, reportViewer1.LocalReport);
            PrintRAReport(pdi);
            if (m_streams != null)
            {
                foreach (Stream stream in m_streams)
                    stream.Close();
                m_streams = null;
            }
            reportViewer1.LocalReport.ReleaseSandboxAppDomain();
        }

        /// <summary>
        /// Reads all RAs for the current language and asks for confirmation. The message shows the
        /// RA count and three times that count, for example 5 and 15. One printer dialog choice is
        /// then used to print every RA in turn.
        /// </summary>
        private void PrintAllRAs()
        {
            Collection<RAMTypes.RAType> aRAs = DBHandler.readRAs(Globals.CurrentLanguage, "");
            if (MessageBox.Show(String.Format(Utils.AppMessage("127"), aRAs.Count.ToString(), (aRAs.Count * 3).ToString()), Utils.AppMessage("RAM"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                PrintDialog printDialog1 = new PrintDialog();
                if (printDialog1.ShowDialog() == DialogResult.OK)
                {
                    for (int i = 0; i < aRAs.Count; i++)
                        SendReportToPrinter(aRAs[i].Id, Globals.CurrentLanguage, printDialog1);
                }
            }
        }

        /// <summary>
        /// Works only when the selected tree node is at level 4; other levels show message 146, and
        /// no selection does nothing. Unsaved changes to the current RA are saved first through
        /// UpdateRA, and a failed save stops the report from opening. The report window is created
        /// with the current RA id and both flags.
        /// </summary>
        private void PrintRA(bool displayOnlyRiskEvaluations, bool extendedReport)
        {
            if (selectedNode != null)
            {
                if (selectedNode.Level == 4)
                {
                    if (raChangesExist && currentRAId > -1)
                    {
                        if (!UpdateRA())
                            return;
                    }
                    if (!extendedReport)
                    {
                        RAReportFixed raReport = new RAReportFixed(currentRAId, displayOnlyRiskEvaluations, extendedReport);
                        raReport.Visible = true;
                    }
                    else
                    {
                        RAReportFixed raReport = new RAReportFixed(currentRAId, displayOnlyRiskEvaluations, extendedReport);
                        raReport.Visible = true;
                    }
                }
                else
                    MessageBox.Show(Utils.AppMessage("146"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void PrintRA2(bool extended)
        {
        }

        /// <summary>
        /// Same guard and save steps as PrintRA, but opens the measures-only report window.
        /// </summary>
        private void PrintRAMeasuresOnly(bool displayOnlyRiskEvaluations, bool extendedReport)
        {
            if (selectedNode != null)
            {
                if (selectedNode.Level == 4)
                {
                    if (raChangesExist && currentRAId > -1)
                    {
                        if (!UpdateRA())
                            return;
                    }
                    RAReportMeasuresOnly raReport = new RAReportMeasuresOnly(currentRAId, displayOnlyRiskEvaluations, extendedReport);
                    raReport.Visible = true;
                }
                else
                    MessageBox.Show(Utils.AppMessage("146"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// The toolbar print button opens the standard report with both flags off.
        /// </summary>
        private void PrintButton_ButtonClick(object sender, System.EventArgs e)
        {
            PrintRA(false, false);
        }

    }
}
