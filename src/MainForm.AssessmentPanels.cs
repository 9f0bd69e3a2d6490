/*
 * Builds and keeps in step the assessment area of the risk-assessment tab, where each hazard gets
 * one row of four side-by-side panels: hazard name, factors grid, measures grid and evaluations
 * grid. FillAssessmentData clears the area and resets many parallel collections, then calls
 * CreateAssessmentRecord once per hazard so that position i in every collection belongs to hazard
 * row i. The resize and column-width handlers copy a width or height change from one row or grid
 * to all the others, and record the new widths in configManager's app settings. The flags
 * panelResizeAct, gridWidthChangeAct, registerRAChanges and raChangesExist are shared across these
 * methods and turned off while the code itself changes layout or loads data. Tree selection, tab
 * selection and form closing call UpdateRA when there are unsaved changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Mail;
using System.Windows.Forms;
using Microsoft.Reporting.WinForms;
using System.Drawing.Printing;
using System.Runtime.InteropServices;

namespace RAM
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Appends hazard row `index`, so index must equal the current number of rows: the code
        /// adds to assessmentPanel and then reads assessmentPanel[index]. Row 0 starts at (3,1)
        /// with height 200 and the stored column widths. Each later row copies the left, width and
        /// height of the same column in the row above and starts 2 pixels below it. A null hazard
        /// gives hazard id -1 and an empty name. When enabled is false, the name text box gets no
        /// click, enter or delete-menu handlers.
        /// </summary>
        private void CreateAssessmentRecord(int raId, int index, RAMTypes.RAHazardType hazard, bool enabled)
        {
            Collection<Panel> iPanels;
            Collection<ResizeableControl> iRCPanels;
            int leftPos;
            int topPos;
            int panelWidth;
            int panelHeight;
            ComboBox combo;
            TextBox textBox;
            int hazardId;
            string hazardName;
            DataGridView grid;

            // Turned off so that column widths set while the grids are filled are not copied to
            // other grids by the ColumnWidthChanged handlers. It is turned back on as the last
            // step.
            gridWidthChangeAct = false;
            iPanels = new Collection<Panel>();
            // The four panels stay hidden until they have their size, position and content, and
            // are shown together near the end.
            for (int i = 0; i < 4; i++)
            {
                iPanels.Add(new Panel());
                iPanels[i].Visible = false;
            }
            assessmentPanel.Add(iPanels);
            iRCPanels = new Collection<ResizeableControl>();
            for (int i = 0; i < 4; i++)
            {
                // One ResizeableControl is made per panel and stored in rcPanel at the same
                // [row][column] position as the panel.
                iRCPanels.Add(new ResizeableControl(assessmentPanel[index][i]));
            }
            rcPanel.Add(iRCPanels);
            leftPos = 3;
            if (index > 0) leftPos = assessmentPanel[index - 1][0].Left;
            topPos = 1;
            // Example: if the previous row's hazard panel has Top 1 and Height 200, this row's Top
            // is 1 + 200 + 2 = 203.
            if (index > 0) topPos = assessmentPanel[index - 1][0].Top + assessmentPanel[index - 1][0].Height + 2;
            panelWidth = raHazardNameWidth;
            if (index > 0) panelWidth = assessmentPanel[index - 1][0].Width;
            panelHeight = 200;
            if (index > 0) panelHeight = assessmentPanel[index - 1][0].Height;
            assessmentPanel[index][0].Location = new Point(leftPos, topPos);
            assessmentPanel[index][0].Size = new Size(panelWidth, panelHeight);
            assessmentPanel[index][0].BackColor = Globals.ABackColor;
            assessmentPanel[index][0].TabIndex = 0;
            assessmentPanel[index][0].TabStop = false;
            assessmentPanel[index][0].BorderStyle = BorderStyle.None;
            // The "row,column" tag is split on the comma by assessmentPanel_Resize to find which
            // panel was resized.
            assessmentPanel[index][0].Tag = index.ToString() + ",0";
            assessmentPanel[index][0].Resize += new EventHandler(assessmentPanel_Resize);
            AssessmentBackPanel.Controls.Add(assessmentPanel[index][0]);
            combo = new ComboBox();
            combo.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            combo.FormattingEnabled = true;
            // The combo box and the read-only text box both sit at (3,0) in the hazard panel. The
            // combo is hidden once it is filled, so the text box shows the hazard name.
            combo.Location = new Point(3, 0);
            combo.Size = new Size(assessmentPanel[index][0].Width - 4, 80);
            combo.TabIndex = 0;
            combo.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            combo.AutoCompleteSource = AutoCompleteSource.ListItems;
            combo.Font = new Font("Microsoft Sans Serif", Globals.CurrentFontSize, FontStyle.Regular, GraphicsUnit.Point, 0xA1);
            combo.SelectedIndexChanged += new EventHandler(aHazardComboBox_SelectedIndexChanged);
            combo.Leave += new EventHandler(aHazardComboBox_Leave);
            combo.DropDown += new EventHandler(aComboBox_DropDown);
            combo.DropDownClosed += new EventHandler(aHazardComboBox_DropDownClosed);
            // The row index is stored in Tag so the shared event handlers can tell which hazard
            // row raised them.
            combo.Tag = index;
            aHazardComboBox.Add(combo);
            assessmentPanel[index][0].Controls.Add(combo);
            textBox = new TextBox();
            textBox.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            textBox.Location = new Point(3, 0);
            textBox.Multiline = true;
            textBox.Size = new Size(assessmentPanel[index][0].Width - 4, 50);
            textBox.TabIndex = 0;
            textBox.ReadOnly = true;
            textBox.BackColor = Color.White;
            textBox.Font = new Font("Microsoft Sans Serif", Globals.CurrentFontSize, FontStyle.Regular, GraphicsUnit.Point, ((byte)(161)));
            textBox.Tag = index;
            if (enabled)
            {
                textBox.Click += new EventHandler(aHazardTextBox_Click);
                textBox.Enter += new EventHandler(aHazardTextBox_Enter);
                textBox.ContextMenuStrip = new ContextMenuStrip();
                // The menu item's name is the row index as a string, so MenuDeleteAHazardHandler
                // can tell which row to delete.
                textBox.ContextMenuStrip.Items.Add(new ToolStripMenuItem(Utils.AppLabel("Delete", "136"), null, new EventHandler(MenuDeleteAHazardHandler), index.ToString()));
            }
            aHazardTextBox.Add(textBox);
            assessmentPanel[index][0].Controls.Add(textBox);
            // Defaults for an empty row. -1 is passed as the hazard id to the combo and grid fill
            // methods.
            hazardId = -1;
            hazardName = "";
            if (hazard != null)
            {
                hazardId = hazard.HazardId;
                hazardName = hazard.HazardName;
            }
            aHazardTextBox[index].Text = hazardName;
            FillHazardsComboBox(index, raId, hazardId);
            aHazardComboBox[index].Visible = false;
            // The grid is appended at the same time as its currentFactorRow entry, which starts at
            // 0, so both collections stay aligned with the row index. It is put in panel 1 before
            // FillAFactorsGrid runs.
            grid = new DataGridView();
            aFactorsDataGrid.Add(grid);
            currentFactorRow.Add(0);
            assessmentPanel[index][1].Controls.Add(grid);
            FillAFactorsGrid(raId, hazardId, index, enabled);
            // For row 0, the factors panel goes 2 pixels right of the hazard panel; for example,
            // Left 3 and Width 150 give Left 155. Later rows take the Left of the column above.
            // Top follows this row's hazard panel.
            leftPos = assessmentPanel[index][0].Left + assessmentPanel[index][0].Width + 2;
            if (index > 0) leftPos = assessmentPanel[index - 1][1].Left;
            if (index > 0) topPos = assessmentPanel[index][0].Top;
            panelWidth = raFactorNameWidth;
            if (index > 0) panelWidth = assessmentPanel[index - 1][1].Width;
            if (index > 0) panelHeight = assessmentPanel[index - 1][1].Height;
            assessmentPanel[index][1].Location = new Point(leftPos, topPos);
            assessmentPanel[index][1].Size = new Size(panelWidth, panelHeight);
            assessmentPanel[index][1].BackColor = Globals.ABackColor;
            assessmentPanel[index][1].TabIndex = 0;
            assessmentPanel[index][1].TabStop = false;
            assessmentPanel[index][1].BorderStyle = BorderStyle.None;
            assessmentPanel[index][1].Resize += new EventHandler(assessmentPanel_Resize);
            assessmentPanel[index][1].Tag = index.ToString() + ",1";
            AssessmentBackPanel.Controls.Add(assessmentPanel[index][1]);
            grid = new DataGridView();
            aMeasuresDataGrid.Add(grid);
            currentMeasureRow.Add(0);
            assessmentPanel[index][2].Controls.Add(grid);
            FillAMeasuresGrid(raId, hazardId, index, enabled);

            // The measures panel is placed the same way: 2 pixels after the factors panel in row
            // 0, or under the measures panel above in later rows.
            leftPos = assessmentPanel[index][1].Left + assessmentPanel[index][1].Width + 2;
            if (index > 0) leftPos = assessmentPanel[index - 1][2].Left;
            if (index > 0) topPos = assessmentPanel[index][0].Top;
            panelWidth = raMeasuresPanelWidth;
            if (index > 0) panelWidth = assessmentPanel[index - 1][2].Width;
            if (index > 0) panelHeight = assessmentPanel[index - 1][2].Height;
            assessmentPanel[index][2].Location = new Point(leftPos, topPos);
            assessmentPanel[index][2].Size = new Size(panelWidth, panelHeight);
            assessmentPanel[index][2].BackColor = Globals.ABackColor;
            assessmentPanel[index][2].TabIndex = 0;
            assessmentPanel[index][2].TabStop = false;
            assessmentPanel[index][2].BorderStyle = BorderStyle.None;
            assessmentPanel[index][2].Resize += new EventHandler(assessmentPanel_Resize);
            assessmentPanel[index][2].Tag = index.ToString() + ",2";
            AssessmentBackPanel.Controls.Add(assessmentPanel[index][2]);
            grid = new DataGridView();
            aEvaluationsDataGrid.Add(grid);
            currentEvalRow.Add(0);
            assessmentPanel[index][3].Controls.Add(grid);
            FillAEvaluationsGrid(raId, hazardId, index, enabled);

            // The evaluations panel is placed the same way, after the measures panel.
            leftPos = assessmentPanel[index][2].Left + assessmentPanel[index][2].Width + 2;
            if (index > 0) leftPos = assessmentPanel[index - 1][3].Left;
            if (index > 0) topPos = assessmentPanel[index][0].Top;
            panelWidth = raRiskEvaluationsPanelWidth;
            if (index > 0) panelWidth = assessmentPanel[index - 1][3].Width;
            if (index > 0) panelHeight = assessmentPanel[index - 1][3].Height;
            assessmentPanel[index][3].Location = new Point(leftPos, topPos);
            assessmentPanel[index][3].Size = new Size(panelWidth, panelHeight);
            assessmentPanel[index][3].BackColor = Globals.ABackColor;
            assessmentPanel[index][3].TabIndex = 0;
            assessmentPanel[index][3].TabStop = false;
            assessmentPanel[index][3].BorderStyle = BorderStyle.None;
            assessmentPanel[index][3].Resize += new EventHandler(assessmentPanel_Resize);
            assessmentPanel[index][3].Tag = index.ToString() + ",3";
            AssessmentBackPanel.Controls.Add(assessmentPanel[index][3]);
            // Sizes all four panels to the tallest content before they become visible.
            // ResizePanels also turns panelResizeAct off while it works, so these changes do not
            // start the copying in assessmentPanel_Resize.
            ResizePanels(index);
            for (int i = 0; i < 4; i++) assessmentPanel[index][i].Visible = true;
            gridWidthChangeAct = true;
        }

        /// <summary>
        /// Rebuilds the whole assessment area for the given assessment from the hazards read from
        /// DBHandler. registerRAChanges is off while it runs, so the loaded values do not mark the
        /// assessment as changed.
        /// </summary>
        private void FillAssessmentData(int raId, bool enabled)
        {
            registerRAChanges = false;
            aRAHazards = DBHandler.readRAHazards(raId, Globals.CurrentLanguage, "");
            // removes all the grids and the comboboxes, if any
            for (int i = 0; i < AssessmentBackPanel.Controls.Count; i++)
            {
                if (!(AssessmentBackPanel.Controls[i] is Label) && !(AssessmentBackPanel.Controls[i] is Button))
                {
                    Control oldControl = AssessmentBackPanel.Controls[i];
                    AssessmentBackPanel.Controls.RemoveAt(i);
                    oldControl.Dispose();
                    i--;
                }
            }
            // Every per-row collection is replaced with an empty one, so CreateAssessmentRecord's
            // Add calls start again at index 0 and stay aligned across collections.
            assessmentPanel = null;
            rcPanel = null;
            aHazardComboBox = null;
            aHazardTextBox = null;
            aFactorsDataGrid = null;
            aFactorsComboBox = null;
            aMeasuresDataGrid = null;
            aMeasuresComboBox = null;
            aResponsiblesComboBox = null;
            aEvaluationsDataGrid = null;
            aPositionsComboBox = null;
            aMeasureLinkedFileOpenButton = null;
            aMeasureLinkedFileAttachButton = null;
            aMeasureLinkedFileRemoveButton = null;
            aSeveritiesComboBox = null;
            aLikelihoodComboBox = null;
            aRAObjSeveritiesComboBox = null;
            aRAObjLikelihoodComboBox = null;
            assessmentPanel = new Collection<Collection<Panel>>();
            rcPanel = new Collection<Collection<ResizeableControl>>();
            aHazardComboBox = new Collection<ComboBox>();
            aHazardTextBox = new Collection<TextBox>();
            aFactorsDataGrid = new Collection<DataGridView>();
            aFactorsComboBox = new Collection<ComboBox>();
            aMeasuresDataGrid = new Collection<DataGridView>();
            aMeasuresComboBox = new Collection<ComboBox>();
            aResponsiblesComboBox = new Collection<ComboBox>();
            aEvaluationsDataGrid = new Collection<DataGridView>();
            aPositionsComboBox = new Collection<ComboBox>();
            aMeasureLinkedFileOpenButton = new Collection<Button>();
            aMeasureLinkedFileAttachButton = new Collection<Button>();
            aMeasureLinkedFileRemoveButton = new Collection<Button>();
            aSeveritiesComboBox = new Collection<ComboBox>();
            aLikelihoodComboBox = new Collection<ComboBox>();
            aRAObjSeveritiesComboBox = new Collection<ComboBox>();
            aRAObjLikelihoodComboBox = new Collection<ComboBox>();
            currentFactorRow = new Collection<int>();
            currentMeasureRow = new Collection<int>();
            currentEvalRow = new Collection<int>();
            // The exposure combo collections are recreated only when MethodologyParameters is 3.
            // Otherwise they keep their earlier value.
            if (Globals.MethodologyParameters == 3)
            {
                aExposuresComboBox = null;
                aExposuresComboBox = new Collection<ComboBox>();
                aRAObjExposuresComboBox = null;
                aRAObjExposuresComboBox = new Collection<ComboBox>();
            }
            // Scrolls back to the origin so the locations given to new panels are not offset by an
            // earlier scroll position.
            AssessmentBackPanel.AutoScrollPosition = new Point(0, 0);
            // With no hazards, one empty row (index 0, null hazard) is still created so a first
            // hazard can be entered.
            if (aRAHazards.Count == 0)
            {
                CreateAssessmentRecord(raId, 0, null, enabled);
            }
            else
            {
                int i = 0;
                foreach (RAMTypes.RAHazardType h in aRAHazards)
                {
                    CreateAssessmentRecord(raId, i, h, enabled);
                    i++;
                }
            }
            RiskAssessmentTabPage.ResumeLayout(false);
            // The column titles are moved to match the widths and positions of the panels just
            // created.
            RepositionRiskAssessmentTitles();
            registerRAChanges = true;
        }

        /// <summary>
        /// Loads the revision list into HistoryDataGrid. The grid is hidden when there are no
        /// revisions; otherwise its headers are set to localised labels. The delete column is shown
        /// only to admin users.
        /// </summary>
        private void FillRevisionHistory(int raId)
        {
            Collection<RAMTypes.RARevisionType> revisions;
            int iNewRow;
            
            registerRAChanges = false;
            revisions = DBHandler.readRevisions(raId, Globals.CurrentLanguage);
            HistoryDataGrid.Rows.Clear();
            if (revisions.Count == 0) HistoryDataGrid.Visible = false;
            else
            {
                HistoryDataGrid.Visible = true;
                HistoryDataGrid.Columns["RevisionNum"].HeaderText = Utils.AppLabel("Revision", "66");
                HistoryDataGrid.Columns["RevisionDate"].HeaderText = Utils.AppLabel("Date", "67");
                foreach (RAMTypes.RARevisionType revision in revisions)
                {
                    HistoryDataGrid.Rows.Add();
                    // Rows.Add appends at the end, so the new row is the last one.
                    iNewRow = HistoryDataGrid.RowCount - 1;
                    HistoryDataGrid.Rows[iNewRow].Cells["RevisionNum"].Value = revision.RevisionNum;
                    HistoryDataGrid.Rows[iNewRow].Cells["RevisionDate"].Value = revision.RevisionDate.ToShortDateString();
                    HistoryDataGrid.Rows[iNewRow].Cells["OpenFile"].ToolTipText = Utils.AppLabel("View / Print revision file...", "194");
                    if (Globals.CurrentUserIsAdmin)
                    {
                        HistoryDataGrid.Columns["DeleteRevision"].Visible = true;
                        HistoryDataGrid.Rows[iNewRow].Cells["DeleteRevision"].ToolTipText = Utils.AppLabel("Delete revision", "195");
                    }
                    else
                    {
                        HistoryDataGrid.Columns["DeleteRevision"].Visible = false;
                    }
                }
            }
            registerRAChanges = true;
        }

        /// <summary>
        /// Blocks every tab after the first while no assessment is open (currentRAId -1). Selecting
        /// tab 3 reloads the assessment rows, editable only if the user has access to the parent
        /// node. The toggle button sits 8 pixels above the bottom on that tab and 4 pixels on the
        /// others.
        /// </summary>
        private void RATabControl_Selecting(object sender, TabControlCancelEventArgs e)
        {
            bool hasAccess;

            if (e.TabPageIndex > 0 && currentRAId == -1)
            {
                MessageBox.Show(Utils.AppMessage("113"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                e.Cancel = true;
            }
            if (e.TabPageIndex == 3)
            {
                // The access check uses the parent node's Tag as an integer id.
                hasAccess = DBHandler.UserHasAccessToNode(Globals.CurrentUserName, Convert.ToInt32(selectedNode.Parent.Tag), false);
                FillAssessmentData(currentRAId, hasAccess);
                ToggleShowTreeButton.Top = splitContainer1.Height - ToggleShowTreeButton.Height - 8;
            }
            else
            {
                ToggleShowTreeButton.Top = splitContainer1.Height - ToggleShowTreeButton.Height - 4;
            }
        }

        /// <summary>
        /// Pending changes to the assessment that was open are saved with UpdateRA before the new
        /// node is read. Only level-4 nodes with a Tag show the tab control. Their Tag is
        /// underscore-separated and its first part is the assessment id passed to DBHandler.getRA.
        /// </summary>
        private void CompanyTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            bool hideTabControl;
            Boolean isUserEditable;
            RAMTypes.RAType ra;

            CompanyTree.SelectedNode = e.Node;
            if (raChangesExist && currentRAId > -1) UpdateRA();
            hideTabControl = true;
            isUserEditable = false;
            selectedNode = CompanyTree.SelectedNode;
            // The key handler is removed first and added back only for an editable assessment.
            // This way it is never attached twice and stays off for read-only or non-assessment
            // nodes.
            KeyDown -= new KeyEventHandler(MainForm_KeyDown);
            if (selectedNode.Level == 4)
            {
                isUserEditable = DBHandler.UserHasAccessToNode(Globals.CurrentUserName, Convert.ToInt32(selectedNode.Parent.Tag), false);
                InitializeRAFields(isUserEditable);
                RATabControl.Visible = true;
                ToggleShowTreeButton.Visible = true;
                ToggleShowTreeButton.BringToFront();
                if (selectedNode.Tag != null)
                {
                    hideTabControl = false;
                    ra = DBHandler.getRA(Convert.ToInt32(selectedNode.Tag.ToString().Split('_')[0]), Globals.CurrentLanguage, -1, -1);
                    if (ra != null)
                    {
                        currentRAGeneralLevel = 0;
                        TaskGeneralRiskValueLabel.BackColor = Color.LightGray;
                        FillRAFields(ra, isUserEditable);
                        FillAssessmentData(ra.Id, isUserEditable);
                        FillRevisionHistory(ra.Id);
                        if (isUserEditable) KeyDown += new KeyEventHandler(MainForm_KeyDown);
                    }
                }
            }
            // Reached when the node is not at level 4 or has no Tag. The tab control and toggle
            // button are hidden.
            if (hideTabControl)
            {
                if (isUserEditable && raChangesExist && currentRAId > -1) UpdateRA();
                RATabControl.Visible = false;
                ToggleShowTreeButton.Visible = false;
            }
        }

        /// <summary>
        /// Closing goes ahead only on a Yes answer, and pending changes are saved first. A No
        /// answer cancels the close.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (MessageBox.Show(Utils.AppMessage("901"), Utils.AppMessage("RAM"), MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
            {
                if (raChangesExist && currentRAId > -1) UpdateRA();
                e.Cancel = false;
            }
            else
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Renames the selected tree node after the chosen task and swaps the second
        /// underscore-separated part of its Tag for the task's value, keeping the first and third
        /// parts. Example: Tag "12_5_0" with a task value of 7 becomes "12_7_0". SelectedItem must
        /// be a KeyValuePair&lt;string,int&gt;.
        /// </summary>
        private void TasksComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            KeyValuePair<string, int> item;
            string[] iTag;

            if (registerRAChanges)
            {
                if (selectedNode.Level == 4)
                {
                    item = (KeyValuePair<string, int>)TasksComboBox.SelectedItem;
                    selectedNode.Text = item.Key.Trim();
                    iTag = selectedNode.Tag.ToString().Split('_');
                    selectedNode.Tag = iTag[0] + "_" + item.Value.ToString() + "_" + iTag[2];
                }
                raChangesExist = true;
            }
        }

        private void ShiftsComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Edits count only while registerRAChanges is on, so values loaded by the fill methods
            // do not mark the assessment as changed.
            if (registerRAChanges) raChangesExist = true;
        }

        public void RAFieldTextChanged(object sender, EventArgs e)
        {
            if (registerRAChanges) raChangesExist = true;
        }

        public void RAFieldValueChanged(object sender, EventArgs e)
        {
            if (registerRAChanges) raChangesExist = true;
        }

        /// <summary>
        /// Attaches change tracking to the general assessment fields. Any text or value change sets
        /// raChangesExist through RAFieldTextChanged or RAFieldValueChanged.
        /// NextRevisionDateDateTimePicker raises both.
        /// </summary>
        private void AddEventHandlers()
        {
            RevisionNumText.TextChanged += new EventHandler(RAFieldTextChanged);
            RevisionDateDateTimePicker.TextChanged += new EventHandler(RAFieldTextChanged);
            NextRevisionDateDateTimePicker.TextChanged += new EventHandler(RAFieldTextChanged);
            NextRevisionDateDateTimePicker.ValueChanged += new EventHandler(RAFieldValueChanged);            
            TaskGeneralRiskValueLabel.TextChanged += new EventHandler(RAFieldTextChanged);
            PreparedByTextBox.TextChanged += new EventHandler(RAFieldTextChanged);
            ApprovedByTextBox.TextChanged += new EventHandler(RAFieldTextChanged);
            SectionResponsibilityTextBox.TextChanged += new EventHandler(RAFieldTextChanged);
            NoOfEmployeesTextBox.TextChanged += new EventHandler(RAFieldTextChanged);
            TaskDescriptionTextBox.TextChanged += new EventHandler(RAFieldTextChanged);
            TaskDescriptionFileTextBox.TextChanged += new EventHandler(RAFieldTextChanged);
            MechanicalElectricalInstallationsTextBox.TextChanged += new EventHandler(RAFieldTextChanged);
            MechanicalFileTextBox.TextChanged += new EventHandler(RAFieldTextChanged);
            WorkplaceDescriptionTextBox.TextChanged += new EventHandler(RAFieldTextChanged);
            FloorsTextBox.TextChanged += new EventHandler(RAFieldTextChanged);
            LightingTextBox.TextChanged += new EventHandler(RAFieldTextChanged);
            HeatingTextBox.TextChanged += new EventHandler(RAFieldTextChanged);
            WorkingEquipmentTextBox.TextChanged += new EventHandler(RAFieldTextChanged);
            ElectricalWorkingEquipmentTextBox.TextChanged += new EventHandler(RAFieldTextChanged);
            ChemicalAgentsTextBox.TextChanged += new EventHandler(RAFieldTextChanged);
            BiologicalAgentsTextBox.TextChanged += new EventHandler(RAFieldTextChanged);
            PhysicalFactorsTextBox.TextChanged += new EventHandler(RAFieldTextChanged);
            ErgonomicalFactorsTextBox.TextChanged += new EventHandler(RAFieldTextChanged);
            SanitaryFacilitiesTextBox.TextChanged += new EventHandler(RAFieldTextChanged);
            FirstAidTextBox.TextChanged += new EventHandler(RAFieldTextChanged);
        }

        private void dataGridView2_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        private void tableLayoutPanel1_Paint(object sender, PaintEventArgs e)
        {

        }

        private void comboBox2_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Keeps every row in the same column layout and every panel in a row at the same height.
        /// The resized panel's width is copied to that column in all rows, and later columns are
        /// moved to 2 pixels after the one before. Example: column 1 widened to 300 with Left 155
        /// puts column 2 at Left 457. Its height is copied to the other panels of its row, and the
        /// rows below are restacked.
        /// </summary>
        private void assessmentPanel_Resize(object sender, EventArgs e)
        {
            Panel panel;
            string[] sTag;
            int i;
            int j;

            // Off while ResizePanels sets sizes itself, so those changes are not copied to other
            // rows.
            if (panelResizeAct)
            {
                panel = (Panel)sender;
                if (panel.Tag != null)
                {
                    sTag = panel.Tag.ToString().Split(',');
                    i = Convert.ToInt32(sTag[0]);
                    j = Convert.ToInt32(sTag[1]);
                    for (int k = 0; k < assessmentPanel.Count(); k++)
                    {
                        if (k != i) assessmentPanel[k][j].Width = assessmentPanel[i][j].Width;
                        for (int m = j + 1; m < assessmentPanel[i].Count(); m++)
                        {
                            assessmentPanel[k][m].Left = assessmentPanel[k][m - 1].Left + assessmentPanel[k][m - 1].Width + 2;
                        }
                    }
                    RepositionRiskAssessmentTitles();
                    // Row 0's widths are kept as the defaults for new rows and written to the app
                    // settings. A measures or evaluations width of 0 is stored as 20.
                    raHazardNameWidth = assessmentPanel[0][0].Width;
                    configManager.AppSettings.Settings["RAHazardNameWidth"].Value = raHazardNameWidth.ToString();
                    raFactorNameWidth = assessmentPanel[0][1].Width;
                    configManager.AppSettings.Settings["RAFactorNameWidth"].Value = raFactorNameWidth.ToString();
                    raMeasuresPanelWidth = (assessmentPanel[0][2].Width == 0 ? 20 : assessmentPanel[0][2].Width);
                    configManager.AppSettings.Settings["RAMeasuresPanelWidth"].Value = raMeasuresPanelWidth.ToString();
                    raRiskEvaluationsPanelWidth = (assessmentPanel[0][3].Width == 0 ? 20 : assessmentPanel[0][3].Width);
                    configManager.AppSettings.Settings["RARiskEvaluationsPanelWidth"].Value = raRiskEvaluationsPanelWidth.ToString();
                    for (int m = 0; m < assessmentPanel[i].Count(); m++)
                    {
                        if (m != j)
                        {
                            assessmentPanel[i][m].Height = assessmentPanel[i][j].Height;
                            // Each row below starts 2 pixels under the panel above it in the same
                            // column.
                            for (int k = i + 1; k < assessmentPanel.Count(); k++)
                            {
                                assessmentPanel[k][m].Top = assessmentPanel[k - 1][m].Top + assessmentPanel[k - 1][m].Height + 2;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The FactorName column fills the grid width minus the row headers. A visible factor combo
        /// for the same row is set to that width. The Count check skips rows whose combo does not
        /// exist yet.
        /// </summary>
        private void aFactorsDataGrid_Resize(object sender, EventArgs e)
        {
            DataGridView grid;
            
            if (factorsComboAct)
            {
                grid = (DataGridView)sender;
                grid.Columns["FactorName"].Width = grid.Width - grid.RowHeadersWidth;
                if (aFactorsComboBox.Count > Convert.ToInt32(grid.Tag) && aFactorsComboBox[Convert.ToInt32(grid.Tag)].Visible) 
                    aFactorsComboBox[Convert.ToInt32(grid.Tag)].Width = grid.Columns["FactorName"].Width;
            }
        }

        /// <summary>
        /// Sets a row's height from its tallest content: the bottom of the hazard text box or the
        /// height of one of the three grids. Example: text box bottom 50 and grids of 120, 90 and
        /// 60 give 120, so the minimum height is 125. When changeThePanelsSize is true, all four
        /// panels get exactly that height and the rows below are restacked. Otherwise panels only
        /// grow.
        /// </summary>
        private void ResizePanels(int hazardIndex, bool changeThePanelsSize = true)
        {
            int height;

            height = aHazardTextBox[hazardIndex].Top + aHazardTextBox[hazardIndex].Height;
            if (aFactorsDataGrid[hazardIndex].Height > height) height = aFactorsDataGrid[hazardIndex].Height;
            if (aMeasuresDataGrid[hazardIndex].Height > height) height = aMeasuresDataGrid[hazardIndex].Height;
            if (aEvaluationsDataGrid[hazardIndex].Height > height) height = aEvaluationsDataGrid[hazardIndex].Height;
            // Turned off so these size changes do not start the copying in assessmentPanel_Resize.
            // It is turned back on at the end.
            panelResizeAct = false;

            for (int i = 0; i < 4; i++)
            {
                assessmentPanel[hazardIndex][i].MinimumSize = new Size(0, height + 5);
            }
            if (changeThePanelsSize)
            {
                for (int i = 0; i < 4; i++)
                {
                    assessmentPanel[hazardIndex][i].Height = assessmentPanel[hazardIndex][i].MinimumSize.Height;
                }
                for (int k = hazardIndex + 1; k < assessmentPanel.Count; k++)
                {
                    // Each following row starts 2 pixels under the hazard panel of the row above,
                    // and all four of its panels share that Top.
                    int top = assessmentPanel[k - 1][0].Top + assessmentPanel[k - 1][0].Height + 2;
                    for (int m = 0; m < 4; m++)
                    {

                        assessmentPanel[k][m].Top = top;
                    }
                }
            }
            else
            {
                if (assessmentPanel[hazardIndex][0].Height < height + 5)
                {
                    for (int i = 0; i < 4; i++) assessmentPanel[hazardIndex][i].Height = height + 5;
                }
            }
            panelResizeAct = true;
        }

        /// <summary>
        /// Keeps any visible measure or responsible combo for the grid's row as wide as its column.
        /// grid.Tag holds the row index.
        /// </summary>
        private void aMeasuresDataGrid_Resize(object sender, EventArgs e)
        {
            DataGridView grid;

            if (measuresComboAct)
            {
                grid = (DataGridView)sender;
                if (aMeasuresComboBox.Count > Convert.ToInt32(grid.Tag) && aMeasuresComboBox[Convert.ToInt32(grid.Tag)].Visible)
                    aMeasuresComboBox[Convert.ToInt32(grid.Tag)].Width = grid.Columns["MeasureName"].Width;
            }
            if (responsiblesComboAct)
            {
                grid = (DataGridView)sender;
                if (aResponsiblesComboBox.Count > Convert.ToInt32(grid.Tag) && aResponsiblesComboBox[Convert.ToInt32(grid.Tag)].Visible)
                    aResponsiblesComboBox[Convert.ToInt32(grid.Tag)].Width = grid.Columns["ResponsibleName"].Width;
            }
        }

        /// <summary>
        /// Copies a factor column's new width to the column of the same name in every factors grid.
        /// The flag is off during the copy so each width set does not call this handler again.
        /// </summary>
        private void aFactorsDataGrid_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            if (gridWidthChangeAct)
            {
                gridWidthChangeAct = false;
                for (int i = 0; i < aFactorsDataGrid.Count; i++)
                {
                    aFactorsDataGrid[i].Columns[e.Column.Name].Width = e.Column.Width;
                }
                gridWidthChangeAct = true;
            }
        }

        /// <summary>
        /// Records the new width of a known measures column in its field and in the app settings,
        /// then copies the width to every measures grid. A column name not listed is copied but not
        /// recorded.
        /// </summary>
        private void aMeasuresDataGrid_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            if (gridWidthChangeAct)
            {
                gridWidthChangeAct = false;
                switch (e.Column.Name)
                {
                    case "MeasureName":
                        raMeasureNameWidth = e.Column.Width;
                        configManager.AppSettings.Settings["RAMeasureNameWidth"].Value = raMeasureNameWidth.ToString();
                        break;
                    case "Implemented":
                        raImplementedWidth = e.Column.Width;
                        configManager.AppSettings.Settings["RAImplementedWidth"].Value = raImplementedWidth.ToString();
                        break;
                    case "DueDate":
                        raDueDateWidth = e.Column.Width;
                        configManager.AppSettings.Settings["RADueDateWidth"].Value = raDueDateWidth.ToString();
                        break;
                    case "CategoryName":
                        raCategoryNameWidth = e.Column.Width;
                        configManager.AppSettings.Settings["RACategoryNameWidth"].Value = raCategoryNameWidth.ToString();
                        break;
                    case "ResponsibleName":
                        raResponsibleWidth = e.Column.Width;
                        configManager.AppSettings.Settings["RAResponsibleWidth"].Value = raResponsibleWidth.ToString();
                        break;
                    case "Legislation":
                        raLegislationWidth = e.Column.Width;
                        configManager.AppSettings.Settings["RALegislationWidth"].Value = raLegislationWidth.ToString();
                        break;
                    case "LinkedFileName":
                        raLinkedFileNameWidth = e.Column.Width;
                        configManager.AppSettings.Settings["RALinkedFileNameWidth"].Value = raLinkedFileNameWidth.ToString();
                        break;
                    case "Comments":
                        raCommentsWidth = e.Column.Width;
                        configManager.AppSettings.Settings["RACommentsWidth"].Value = raCommentsWidth.ToString();
                        break;
                    case "Deadline":
                        raDeadlineWidth = e.Column.Width;
                        configManager.AppSettings.Settings["RADeadlineWidth"].Value = raDeadlineWidth.ToString();
                        break;
                }
                for (int i = 0; i < aMeasuresDataGrid.Count; i++)
                {
                    aMeasuresDataGrid[i].Columns[e.Column.Name].Width = e.Column.Width;
                }
                // Column titles are moved to match the new column widths.
                RepositionRiskAssessmentTitles();
                gridWidthChangeAct = true;
            }
        }
    }
}
