/*
 * Builds and drives one measures grid for each assessment slot of the main form. FillAMeasuresGrid
 * sets up the grid at a given index, adds its visible and hidden columns, and loads the saved
 * measures for a risk assessment and hazard. It also creates the floating combo boxes and
 * linked-file buttons for that slot. Every control's Tag holds the slot index as text, which the
 * handlers turn back into an index into the parallel per-slot lists. Clicks on the measure,
 * due-date and responsible cells lay an editor over the cell (a filtered measure combo, the shared
 * DueDateCalendar or a responsible combo) and record the row in currentMeasureRow.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Data.SqlTypes;
using System.Management;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Resources;
using System.Security;
using System.Drawing;
using System.Windows.Forms;
using static RAM.RAMTypes;

namespace RAM
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Builds the measures grid for slot index and fills it with the measures saved for raId
        /// and hazardId. When enabled is false the grid is read-only: no add or delete rows, no
        /// editing handlers, and the editable columns are locked. The method appends one combo box
        /// to each combo list and one button to each button list, then reads them back at [index].
        /// Because of that, it must be called once per slot, with index equal to the current length
        /// of those lists (0, 1, 2 and so on), or [index] will point at the wrong control or throw.
        /// </summary>
        private void FillAMeasuresGrid(int raId, int hazardId, int index, bool enabled)
        {
            aMeasuresDataGrid[index].ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            aMeasuresDataGrid[index].AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            aMeasuresDataGrid[index].Location = new Point(0, 0);
            aMeasuresDataGrid[index].Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            aMeasuresDataGrid[index].RowHeadersWidth = 25;
            aMeasuresDataGrid[index].TabIndex = 0;
            aMeasuresDataGrid[index].StandardTab = false;
            aMeasuresDataGrid[index].BackgroundColor = Globals.ABackColor;
            aMeasuresDataGrid[index].BorderStyle = BorderStyle.None;
            // The slot number stored as text is how every handler below finds its per-slot
            // controls, through Convert.ToInt32(dg.Tag).
            aMeasuresDataGrid[index].Tag = index.ToString();
            aMeasuresDataGrid[index].AllowUserToAddRows = enabled;
            aMeasuresDataGrid[index].AllowUserToDeleteRows = enabled;

            aMeasuresDataGrid[index].Rows.Clear();
            aMeasuresDataGrid[index].Columns.Clear();
            aMeasuresDataGrid[index].Refresh();

            aMeasuresDataGrid[index].EnableHeadersVisualStyles = false;
            aMeasuresDataGrid[index].ColumnHeadersDefaultCellStyle.ForeColor = Color.Blue;
            // The header font is taken from aFactorsDataGrid[index], so the factors grid for this
            // slot must already exist when this runs.
            aMeasuresDataGrid[index].ColumnHeadersDefaultCellStyle.Font = new Font(aFactorsDataGrid[index].Font, FontStyle.Bold);
            aMeasuresDataGrid[index].ColumnHeadersDefaultCellStyle.Font = new Font(aFactorsDataGrid[index].ColumnHeadersDefaultCellStyle.Font.FontFamily, Globals.CurrentFontSize, aFactorsDataGrid[index].ColumnHeadersDefaultCellStyle.Font.Style);

            // The body font reuses the header family and size set just above, in regular style, so
            // header and cells scale together with Globals.CurrentFontSize.
            aMeasuresDataGrid[index].Font = new Font(aMeasuresDataGrid[index].ColumnHeadersDefaultCellStyle.Font, FontStyle.Regular);

            // Editing handlers are wired only for editable grids, so a read-only grid never opens
            // the combo, calendar or delete logic through them.
            if (enabled)
            {
                aMeasuresDataGrid[index].CellClick += new DataGridViewCellEventHandler(aMeasuresDataGrid_CellClick);
                aMeasuresDataGrid[index].CellValueChanged += new DataGridViewCellEventHandler(aMeasuresDataGrid_CellValueChanged);
                aMeasuresDataGrid[index].CellMouseDown += new DataGridViewCellMouseEventHandler(aMeasuresDataGrid_CellMouseDown);
                aMeasuresDataGrid[index].RowHeaderMouseClick += new DataGridViewCellMouseEventHandler(aMeasuresDataGrid_CellMouseDown);
                aMeasuresDataGrid[index].CellContentClick += new DataGridViewCellEventHandler(aMeasuresDataGrid_CellContentClick);
                aMeasuresDataGrid[index].RowEnter += new DataGridViewCellEventHandler(aMeasuresDataGrid_RowEnter);
                aMeasuresDataGrid[index].RowLeave += new DataGridViewCellEventHandler(aMeasuresDataGrid_RowLeave);
                Utils.LeaveRowOnFocusLoss(aMeasuresDataGrid[index]);
                aMeasuresDataGrid[index].CellBeginEdit += new DataGridViewCellCancelEventHandler(aMeasuresDataGrid_CellBeginEdit);
                aMeasuresDataGrid[index].UserDeletingRow += new DataGridViewRowCancelEventHandler(aMeasuresDataGrid_UserDeletingRow);
                Utils.RaiseUserDeletingRowOnDeleteKey(aMeasuresDataGrid[index]);
            }

            // These handlers are attached whether or not the grid is enabled, so read-only grids
            // still react to double-click, mouse move, row count changes, resize, column width
            // changes and scroll.
            aMeasuresDataGrid[index].CellDoubleClick += new DataGridViewCellEventHandler(aMeasuresDataGrid_CellDoubleClick);
            aMeasuresDataGrid[index].CellMouseMove += new DataGridViewCellMouseEventHandler(aMeasuresDataGrid_CellMouseMove);
            // Row added and removed events go to handlers shared with the RA grid, not to
            // measures-specific ones.
            aMeasuresDataGrid[index].RowsAdded += new DataGridViewRowsAddedEventHandler(aRADataGrid_RowsAdded);
            aMeasuresDataGrid[index].RowsRemoved += new DataGridViewRowsRemovedEventHandler(aRADataGrid_RowsRemoved);
            aMeasuresDataGrid[index].Resize += new EventHandler(aMeasuresDataGrid_Resize);
            aMeasuresDataGrid[index].ColumnWidthChanged += new DataGridViewColumnEventHandler(aMeasuresDataGrid_ColumnWidthChanged);
            aMeasuresDataGrid[index].Scroll += new ScrollEventHandler(aMeasuresDataGrid_Scroll);

            // MeasureName must stay at column 0, because displayAMeasuresCombo only acts when
            // columnIndex is 0.
            aMeasuresDataGrid[index].Columns.Add("MeasureName", Utils.AppLabel("Measure", "91"));
            aMeasuresDataGrid[index].Columns["MeasureName"].ReadOnly = true;
            aMeasuresDataGrid[index].ColumnHeadersVisible = false;
           
            // The Implemented checkbox is inserted at position 1, which
            // aMeasuresDataGrid_CellContentClick relies on when it tests e.ColumnIndex == 1.
            DataGridViewCheckBoxColumn ACheckBoxColumn = new DataGridViewCheckBoxColumn();
            ACheckBoxColumn.Name = "Implemented";
            ACheckBoxColumn.HeaderText = Utils.AppLabel("Implemented", "92");
            // The true and false values are the strings "True" and "False". Convert.ToBoolean
            // reads them back correctly in the click handlers, as it also does for a bool value
            // loaded from the database.
            ACheckBoxColumn.FalseValue = "False";
            ACheckBoxColumn.TrueValue = "True";
            ACheckBoxColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            aMeasuresDataGrid[index].Columns.Insert(1, ACheckBoxColumn);
            aMeasuresDataGrid[index].Columns["Implemented"].Visible = Globals.RAMeasureVisibleColumns.Contains("Implemented");


            // DueDate becomes column 2, the position aMeasuresDataGrid_CellContentClick uses to
            // decide whether a click closes the calendar.
            aMeasuresDataGrid[index].Columns.Add("DueDate", Utils.AppLabel("Due Date", "93"));
            aMeasuresDataGrid[index].Columns["DueDate"].Visible = Globals.RAMeasureVisibleColumns.Contains("DueDate");
            aMeasuresDataGrid[index].Columns.Add("CategoryName", Utils.AppLabel("Category", "93a"));
            aMeasuresDataGrid[index].Columns["CategoryName"].ReadOnly = true;
            aMeasuresDataGrid[index].Columns["CategoryName"].Visible = Globals.RAMeasureVisibleColumns.Contains("Category");
            aMeasuresDataGrid[index].Columns.Add("ResponsibleName", Utils.AppLabel("Responsible", "93b"));
            aMeasuresDataGrid[index].Columns["ResponsibleName"].ReadOnly = true;
            aMeasuresDataGrid[index].Columns["ResponsibleName"].Visible = Globals.RAMeasureVisibleColumns.Contains("Responsible");

            aMeasuresDataGrid[index].Columns.Add("Legislation", Utils.AppLabel("Legislation","93c"));
            aMeasuresDataGrid[index].Columns["Legislation"].ReadOnly = true;
            aMeasuresDataGrid[index].Columns["Legislation"].Visible = Globals.RAMeasureVisibleColumns.Contains("Legislation");

            aMeasuresDataGrid[index].Columns.Add("LinkedFileName", Utils.AppLabel("Linked File", "94"));
            aMeasuresDataGrid[index].Columns["LinkedFileName"].Visible = Globals.RAMeasureVisibleColumns.Contains("LinkedFile");
            aMeasuresDataGrid[index].Columns.Add("Comments", Utils.AppLabel("Comments", "95"));
            aMeasuresDataGrid[index].Columns["Comments"].Visible = Globals.RAMeasureVisibleColumns.Contains("Comments");
            // The Deadline column exists only under Custom2, so every access to Cells["Deadline"]
            // has to sit behind the same check, or the name lookup throws.
            if (Globals.productCustomization == ProductCustomizationType.Custom2)
            {
                aMeasuresDataGrid[index].Columns.Add("Deadline", Utils.AppLabel("Deadline", "C2-1"));
                aMeasuresDataGrid[index].Columns["Deadline"].Visible = true;
            }

            // Hidden columns carry the database keys, the concurrency stamp and a change flag for
            // each row. They are reached by name, so the optional Deadline column shifting their
            // positions does no harm.
            aMeasuresDataGrid[index].Columns.Add("Id", "Id");
            aMeasuresDataGrid[index].Columns["Id"].Visible = false;
            aMeasuresDataGrid[index].Columns.Add("RAId", "RAId");
            aMeasuresDataGrid[index].Columns["RAId"].Visible = false;
            aMeasuresDataGrid[index].Columns.Add("HazardId", "HazardId");
            aMeasuresDataGrid[index].Columns["HazardId"].Visible = false;
            aMeasuresDataGrid[index].Columns.Add("MeasureId", "MeasureIdId");
            aMeasuresDataGrid[index].Columns["MeasureId"].Visible = false;
            aMeasuresDataGrid[index].Columns.Add("ResponsibleId", "ResponsibleId");
            aMeasuresDataGrid[index].Columns["ResponsibleId"].Visible = false;
            aMeasuresDataGrid[index].Columns.Add("LastModified", "LastModified");
            aMeasuresDataGrid[index].Columns["LastModified"].Visible = false;
            aMeasuresDataGrid[index].Columns.Add("RowChanged", "RowChanged");
            aMeasuresDataGrid[index].Columns["RowChanged"].Visible = false;
            
            aMeasuresDataGrid[index].RowHeadersWidth = 10;
            // Column widths come from form-level width fields, so each slot's grid opens with the
            // same layout.
            aMeasuresDataGrid[index].Columns["MeasureName"].Width = raMeasureNameWidth;
            aMeasuresDataGrid[index].Columns["Implemented"].Width = raImplementedWidth;
            aMeasuresDataGrid[index].Columns["DueDate"].Width = raDueDateWidth;
            aMeasuresDataGrid[index].Columns["CategoryName"].Width = raCategoryNameWidth;
            aMeasuresDataGrid[index].Columns["ResponsibleName"].Width = raResponsibleWidth;
            aMeasuresDataGrid[index].Columns["Legislation"].Width = raLegislationWidth;
            aMeasuresDataGrid[index].Columns["LinkedFileName"].Width = raLinkedFileNameWidth;
            aMeasuresDataGrid[index].Columns["Comments"].Width = raCommentsWidth;

            // The user-editable columns follow enabled.
            aMeasuresDataGrid[index].Columns["Implemented"].ReadOnly = !enabled;
            aMeasuresDataGrid[index].Columns["DueDate"].ReadOnly = !enabled;
            aMeasuresDataGrid[index].Columns["ResponsibleName"].ReadOnly = !enabled;
            aMeasuresDataGrid[index].Columns["Comments"].ReadOnly = !enabled;
            // LinkedFileName stays read-only even when the grid is enabled, so typing in the cell
            // never changes it.
            aMeasuresDataGrid[index].Columns["LinkedFileName"].ReadOnly = true;

            if (Globals.productCustomization == ProductCustomizationType.Custom2)
            {
                aMeasuresDataGrid[index].Columns["Deadline"].Width = raDeadlineWidth;
                aMeasuresDataGrid[index].Columns["Deadline"].ReadOnly = !enabled;
            }

            // One measure combo and one responsible combo are created per slot. Both are appended
            // here, which is why the call order described above matters.
            aMeasuresComboBox.Add(new ComboBox());
            aResponsiblesComboBox.Add(new ComboBox());
            Collection<RAHazardMeasureType> dbHazardMeasures;
            // A hazardId of -1 or lower leaves the grid with columns but no data rows.
            if (hazardId > -1)
            {
                dbHazardMeasures = DBHandler.readRAHazardMeasures(raId, hazardId, Globals.CurrentLanguage, "");
                aMeasuresDataGrid[index].Rows.Clear();
                // rowIndex counts the rows added. With AllowUserToAddRows on, Rows.Add inserts
                // ahead of the blank new-row placeholder, so the first loaded row is still 0, the
                // second 1, and so on.
                int rowIndex = -1;
                foreach (RAMTypes.RAHazardMeasureType type in dbHazardMeasures)
                {
                    aMeasuresDataGrid[index].Rows.Add();
                    rowIndex++;
                    aMeasuresDataGrid[index].Rows[rowIndex].Cells["Id"].Value = type.Id;
                    aMeasuresDataGrid[index].Rows[rowIndex].Cells["RAId"].Value = type.RAId;
                    aMeasuresDataGrid[index].Rows[rowIndex].Cells["HazardId"].Value = type.HazardId;
                    aMeasuresDataGrid[index].Rows[rowIndex].Cells["MeasureId"].Value = type.MeasureId;
                    // MeasureId is stored in both Value and Tag, which keeps the id loaded from
                    // the database apart from any later change to the cell value.
                    aMeasuresDataGrid[index].Rows[rowIndex].Cells["MeasureId"].Tag = type.MeasureId;
                    aMeasuresDataGrid[index].Rows[rowIndex].Cells["MeasureName"].Value = type.MeasureName;
                    aMeasuresDataGrid[index].Rows[rowIndex].Cells["Implemented"].Value = type.Implemented;
                    // A DueDate equal to Globals.MinDate means no date is set, so the cell is left
                    // null instead of showing that date. Dates are written with the current
                    // culture's short format, which DateTime.TryParse in
                    // aMeasuresDataGrid_CellClick reads back under the same culture.
                    if (type.DueDate != Globals.MinDate)
                    {
                        aMeasuresDataGrid[index].Rows[rowIndex].Cells["DueDate"].Value = type.DueDate.ToShortDateString();
                    }
                    aMeasuresDataGrid[index].Rows[rowIndex].Cells["CategoryName"].Value = type.CategoryName;
                    aMeasuresDataGrid[index].Rows[rowIndex].Cells["ResponsibleId"].Value = type.ResponsibleId;
                    aMeasuresDataGrid[index].Rows[rowIndex].Cells["ResponsibleName"].Value = type.ResponsibleName;
                    aMeasuresDataGrid[index].Rows[rowIndex].Cells["Legislation"].Value = type.Legislation;
                    aMeasuresDataGrid[index].Rows[rowIndex].Cells["LinkedFileName"].Value = type.LinkedFileName;
                    aMeasuresDataGrid[index].Rows[rowIndex].Cells["Comments"].Value = type.Comments;
                    if (Globals.productCustomization == ProductCustomizationType.Custom2)
                    {
                        aMeasuresDataGrid[index].Rows[rowIndex].Cells["Deadline"].Value = type.Deadline;
                    }
                    aMeasuresDataGrid[index].Rows[rowIndex].Cells["LastModified"].Value = type.LastModified;
                    // Every loaded row starts with the string "False" in RowChanged.
                    aMeasuresDataGrid[index].Rows[rowIndex].Cells["RowChanged"].Value = "False";
                }
            }

            // The grid fills the width of the third panel of this slot, less 2 pixels.
            aMeasuresDataGrid[index].Width = assessmentPanel[index][2].Width - 2;

            // The combo boxes belong to the panel, not the grid. The display methods therefore add
            // dg.Left and dg.Top to the cell rectangle to turn grid coordinates into panel
            // coordinates.
            assessmentPanel[index][2].Controls.Add(aMeasuresComboBox[index]);
            assessmentPanel[index][2].LocationChanged += new EventHandler(measuresPanel_LocationChanged);
            aMeasuresComboBox[index].DropDownStyle = ComboBoxStyle.DropDown;
            aMeasuresComboBox[index].FormattingEnabled = true;
            aMeasuresComboBox[index].TabIndex = 14;
            // The combo starts hidden. displayAMeasuresCombo fills it, moves it over the clicked
            // cell and shows it.
            aMeasuresComboBox[index].Visible = false;
            aMeasuresComboBox[index].Tag = index.ToString();
            aMeasuresComboBox[index].AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            aMeasuresComboBox[index].AutoCompleteSource = AutoCompleteSource.ListItems;
            aMeasuresComboBox[index].Font = new System.Drawing.Font("Microsoft Sans Serif", Globals.CurrentFontSize,
                                    System.Drawing.FontStyle.Regular,
                                    System.Drawing.GraphicsUnit.Point, ((System.Byte)(161)));
            aMeasuresComboBox[index].SelectedIndexChanged += new EventHandler(aMeasuresComboBox_SelectedIndexChanged);
            aMeasuresComboBox[index].Leave += new EventHandler(aMeasuresComboBox_Leave);
            aMeasuresComboBox[index].DropDown += new EventHandler(aComboBox_DropDown);
            aMeasuresComboBox[index].DropDownClosed += new EventHandler(aMeasuresComboBox_DropDownClosed);

            // aResponsiblesComboBox
            assessmentPanel[index][2].Controls.Add(aResponsiblesComboBox[index]);
            // The responsible combo is set up the same way as the measure combo. It is shown only
            // by displayAResponsiblesCombo.
            aResponsiblesComboBox[index].DropDownStyle = ComboBoxStyle.DropDown;
            aResponsiblesComboBox[index].FormattingEnabled = true;
            aResponsiblesComboBox[index].TabIndex = 14;
            aResponsiblesComboBox[index].Visible = false;
            aResponsiblesComboBox[index].Tag = index.ToString();
            aResponsiblesComboBox[index].AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            aResponsiblesComboBox[index].AutoCompleteSource = AutoCompleteSource.ListItems;
            aResponsiblesComboBox[index].Font = new System.Drawing.Font("Microsoft Sans Serif", Globals.CurrentFontSize,
                                    System.Drawing.FontStyle.Regular,
                                    System.Drawing.GraphicsUnit.Point, ((System.Byte)(161)));
            aResponsiblesComboBox[index].SelectedIndexChanged += new EventHandler(aResponsiblesComboBox_SelectedIndexChanged);
            aResponsiblesComboBox[index].Leave += new EventHandler(aResponsiblesComboBox_Leave);
            aResponsiblesComboBox[index].DropDown += new EventHandler(aComboBox_DropDown);
            aResponsiblesComboBox[index].DropDownClosed += new EventHandler(aResponsiblesComboBox_DropDownClosed);

            // aMeasureLinkedFileOpenButton (open linked file button)
            aMeasureLinkedFileOpenButton.Add(new Button());

            // The linked-file buttons are children of the grid itself, so their positions are
            // relative to the grid. They start hidden at one fixed point, and whatever shows them
            // also has to place them.
            aMeasuresDataGrid[index].Controls.Add(aMeasureLinkedFileOpenButton[index]);
            aMeasureLinkedFileOpenButton[index].AutoSizeMode = AutoSizeMode.GrowAndShrink;
            // Image list entries 0, 1 and 2 give the open, attach and remove icons.
            aMeasureLinkedFileOpenButton[index].BackgroundImage = LinkedFileImageList.Images[0];
            aMeasureLinkedFileOpenButton[index].BackgroundImageLayout = ImageLayout.Stretch;
            aMeasureLinkedFileOpenButton[index].FlatStyle = FlatStyle.Flat;
            aMeasureLinkedFileOpenButton[index].FlatAppearance.BorderColor = Color.Gray;
            aMeasureLinkedFileOpenButton[index].Location = new System.Drawing.Point(52, 71);
            aMeasureLinkedFileOpenButton[index].Name = "button1";
            aMeasureLinkedFileOpenButton[index].Size = new System.Drawing.Size(20, 20);
            aMeasureLinkedFileOpenButton[index].TabIndex = 15;
            aMeasureLinkedFileOpenButton[index].UseVisualStyleBackColor = true;
            ToolTip1.SetToolTip(aMeasureLinkedFileOpenButton[index], "Open linked file...");
            // The slot index in Tag lets the shared click handlers find which grid's row the
            // button acts on.
            aMeasureLinkedFileOpenButton[index].Tag = index.ToString();
            aMeasureLinkedFileOpenButton[index].Click += new System.EventHandler(aMeasureLinkedFileOpenButton_ButtonClick);
            aMeasureLinkedFileOpenButton[index].Visible = false;

            // aMeasureLinkedFileAttachButton (file attach button)
            aMeasureLinkedFileAttachButton.Add(new Button());

            aMeasuresDataGrid[index].Controls.Add(aMeasureLinkedFileAttachButton[index]);
            aMeasureLinkedFileAttachButton[index].AutoSizeMode = AutoSizeMode.GrowAndShrink;
            aMeasureLinkedFileAttachButton[index].BackgroundImage = LinkedFileImageList.Images[1];
            aMeasureLinkedFileAttachButton[index].BackgroundImageLayout = ImageLayout.Stretch;
            aMeasureLinkedFileAttachButton[index].FlatStyle = FlatStyle.Flat;
            aMeasureLinkedFileAttachButton[index].FlatAppearance.BorderColor = Color.Gray;
            aMeasureLinkedFileAttachButton[index].Location = new System.Drawing.Point(52, 71);
            aMeasureLinkedFileAttachButton[index].Name = "button1";
            aMeasureLinkedFileAttachButton[index].Size = new System.Drawing.Size(20, 20);
            aMeasureLinkedFileAttachButton[index].TabIndex = 15;
            aMeasureLinkedFileAttachButton[index].UseVisualStyleBackColor = true;
            ToolTip1.SetToolTip(aMeasureLinkedFileAttachButton[index], "Attach file...");
            aMeasureLinkedFileAttachButton[index].Tag = index.ToString();
            aMeasureLinkedFileAttachButton[index].Click += new System.EventHandler(aMeasureLinkedFileAttachButton_ButtonClick);
            aMeasureLinkedFileAttachButton[index].Visible = false;

            // aMeasureLinkedFileRemoveButton (file remove button)
            aMeasureLinkedFileRemoveButton.Add(new Button());

            aMeasuresDataGrid[index].Controls.Add(aMeasureLinkedFileRemoveButton[index]);
            aMeasureLinkedFileRemoveButton[index].AutoSizeMode = AutoSizeMode.GrowAndShrink;
            aMeasureLinkedFileRemoveButton[index].BackgroundImage = LinkedFileImageList.Images[2];
            aMeasureLinkedFileRemoveButton[index].BackgroundImageLayout = ImageLayout.Stretch;
            aMeasureLinkedFileRemoveButton[index].FlatStyle = FlatStyle.Flat;
            aMeasureLinkedFileRemoveButton[index].FlatAppearance.BorderColor = Color.Gray;
            aMeasureLinkedFileRemoveButton[index].Location = new System.Drawing.Point(52, 71);
            aMeasureLinkedFileRemoveButton[index].Name = "button1";
            aMeasureLinkedFileRemoveButton[index].Size = new System.Drawing.Size(20, 20);
            aMeasureLinkedFileRemoveButton[index].TabIndex = 15;
            aMeasureLinkedFileRemoveButton[index].UseVisualStyleBackColor = true;
            ToolTip1.SetToolTip(aMeasureLinkedFileRemoveButton[index], "Remove linked file...");
            aMeasureLinkedFileRemoveButton[index].Tag = index.ToString();
            aMeasureLinkedFileRemoveButton[index].Click += new System.EventHandler(aMeasureLinkedFileRemoveButton_ButtonClick);
            aMeasureLinkedFileRemoveButton[index].Visible = false;
        }

        /// <summary>
        /// Shows the measure combo over a MeasureName cell (column 0) and offers only measures not
        /// yet used for this assessment and hazard. The row's current measure is still offered.
        /// Nothing happens when no hazard is selected (value below 0), for the header row, or when
        /// the query returns no measures.
        /// </summary>
        private void displayAMeasuresCombo(DataGridView dg, int rowIndex, int columnIndex)
        {
            int index = Convert.ToInt32(dg.Tag);
            int hazardId = Convert.ToInt32(aHazardComboBox[index].SelectedValue);
            if (hazardId >= 0 && rowIndex >= 0 && columnIndex == 0)
            {
                // The edited row is recorded per slot, and the click handlers later read the
                // Implemented checkbox from this row.
                currentMeasureRow[index] = rowIndex;
                Dictionary<string, int> aMeasureDictionary = new Dictionary<string, int>();
                // measuresComboAct stays false while the data source and selection are rebuilt. It
                // is set to true only after the combo is shown and focused, so selection events
                // raised during setup see false.
                measuresComboAct = false;
                // Convert.ToInt32 turns a null cell into 0, so only a stored -1 skips the
                // exclusion filter below.
                int selectedMeasureId = Convert.ToInt32(dg.Rows[rowIndex].Cells["MeasureId"].Value);
                String currentMeasureFilter = "";
                // Example: if the row holds measure 7, the filter adds "AND MeasureId <> 7" to the
                // subquery. Measure 7 then stays out of the exclusion list and is still offered in
                // the combo.
                if (selectedMeasureId != -1)
                {
                    currentMeasureFilter = " AND MeasureId <> " + selectedMeasureId.ToString();
                }
                // The clause drops any measure already linked in RAHazardMeasures to currentRAId
                // and this hazard, so the same measure cannot be picked twice for one hazard. It
                // uses the form's currentRAId, not a parameter.
                String measLimitClause = " MeasureId NOT IN" +
                                       "    (SELECT MeasureId" +
                                       "       FROM RAHazardMeasures" +
                                       "      WHERE RAId=" + currentRAId.ToString() + "" +
                                       "       AND HazardId=" + hazardId.ToString() + currentMeasureFilter + ")";

                // cbHazardMeasures is rebuilt in step with the dictionary, so it ends up holding
                // exactly the measures shown in the combo.
                cbHazardMeasures.Clear();
                Collection<HazardMeasureType> dbHazardMeasures = DBHandler.readHazardMeasures(Convert.ToInt32(aHazardComboBox[index].SelectedValue), Globals.CurrentLanguage, measLimitClause); //types.HazardMeasureType
                if (dbHazardMeasures.Count > 0)
                {
                    for (int measureIndex = 0; measureIndex < dbHazardMeasures.Count; measureIndex++)
                    {
                        // Entries with an empty name are skipped.
                        if (dbHazardMeasures[measureIndex].Name != "")
                        {
                            // Dictionary.Add throws on a name that is already present. The empty
                            // catch then skips that entry, and the following cbHazardMeasures.Add
                            // is skipped with it, so only the first measure with a given name is
                            // kept in both lists.
                            try
                            {
                                aMeasureDictionary.Add(dbHazardMeasures[measureIndex].Name, dbHazardMeasures[measureIndex].MeasureId);
                                cbHazardMeasures.Add(dbHazardMeasures[measureIndex]);
                            }
                            catch { }
                        }
                    }

                    // Binding to the dictionary shows each key (the measure name) and returns its
                    // value (the measure id) as SelectedValue.
                    aMeasuresComboBox[index].DataSource = new BindingSource(aMeasureDictionary, null);
                    aMeasuresComboBox[index].DisplayMember = "Key";
                    aMeasuresComboBox[index].ValueMember = "Value";

                    // Passing true clips the rectangle to the visible part of the cell, so a
                    // partly scrolled cell gets a smaller combo.
                    Rectangle tempRectangle = dg.GetCellDisplayRectangle(columnIndex, rowIndex, true);
                    aMeasuresComboBox[index].Left = dg.Left + tempRectangle.Left;
                    aMeasuresComboBox[index].Top = dg.Top + tempRectangle.Top;
                    aMeasuresComboBox[index].Width = tempRectangle.Width;
                    aMeasuresComboBox[index].Height = tempRectangle.Height;

                    // Saving and restoring the flag around the assignment keeps it false while
                    // SelectedValue changes. It was already set false above, so it is still false
                    // when restored.
                    bool actStatus = measuresComboAct;
                    measuresComboAct = false;
                    // The combo opens with the row's current measure selected.
                    aMeasuresComboBox[index].SelectedValue = Convert.ToInt32(dg.Rows[rowIndex].Cells["MeasureId"].Value);
                    measuresComboAct = actStatus;

                    aMeasuresComboBox[index].Visible = true;
                    aMeasuresComboBox[index].BringToFront();
                    aMeasuresComboBox[index].Focus();
                    measuresComboAct = true;
                }
            }
        }

        /// <summary>
        /// Shows the responsible combo over a ResponsibleName cell, listing every responsible plus
        /// a blank entry. Unlike the measure combo, it needs no hazard selection and is shown even
        /// when the database returns no responsibles.
        /// </summary>
        private void displayAResponsiblesCombo(DataGridView dg, int rowIndex, int columnIndex)
        {
            int index = Convert.ToInt32(dg.Tag);
            if (rowIndex >= 0 && dg.Columns[columnIndex].Name == "ResponsibleName")
            {
                currentMeasureRow[index] = rowIndex;
                Dictionary<string, int> aResponsibleDictionary = new Dictionary<string, int>();
                // The blank entry maps to id 0 and is added first, so the list always starts with
                // a way to leave the responsible empty.
                aResponsibleDictionary.Add("", 0);
                responsiblesComboAct = false;
                // A row with no ResponsibleId keeps -1, which matches none of the listed ids.
                int selectedResponsibleId = -1;
                if (dg.Rows[rowIndex].Cells["ResponsibleId"].Value != null)
                {
                    selectedResponsibleId = Convert.ToInt32(dg.Rows[rowIndex].Cells["ResponsibleId"].Value);
                }

                Collection<MeasureResponsibleType> dbResponsibles = DBHandler.readMeasureResponsibles(Globals.CurrentLanguage, ""); //types.MeasureResponsibleType
                {
                    for (int typeIndex = 0; typeIndex < dbResponsibles.Count; typeIndex++)
                    {
                        // Empty names are skipped. This also keeps them from colliding with the
                        // blank key already in the dictionary.
                        if (dbResponsibles[typeIndex].Name != "")
                        {
                            // A repeated name makes Dictionary.Add throw, so only the first
                            // responsible with that name is listed.
                            try
                            {
                                aResponsibleDictionary.Add(dbResponsibles[typeIndex].Name, dbResponsibles[typeIndex].ResponsibleId);
                            }
                            catch { }
                        }
                    }

                    aResponsiblesComboBox[index].DataSource = new BindingSource(aResponsibleDictionary, null);
                    aResponsiblesComboBox[index].DisplayMember = "Key";
                    aResponsiblesComboBox[index].ValueMember = "Value";
                    // The combo is laid over the clicked cell. Its coordinates are converted from
                    // grid to panel space in the same way as in displayAMeasuresCombo.
                    Rectangle tempRectangle = dg.GetCellDisplayRectangle(columnIndex, rowIndex, true);
                    aResponsiblesComboBox[index].Left = dg.Left + tempRectangle.Left;
                    aResponsiblesComboBox[index].Top = dg.Top + tempRectangle.Top;
                    aResponsiblesComboBox[index].Width = tempRectangle.Width;
                    aResponsiblesComboBox[index].Height = tempRectangle.Height;
                    // responsiblesComboAct is kept false while the initial selection is set, and
                    // becomes true only once the combo is visible and focused.
                    bool actStatus = responsiblesComboAct;
                    responsiblesComboAct = false;
                    aResponsiblesComboBox[index].SelectedValue = selectedResponsibleId;
                    responsiblesComboAct = actStatus;
                    aResponsiblesComboBox[index].Visible = true;
                    aResponsiblesComboBox[index].BringToFront();
                    aResponsiblesComboBox[index].Focus();
                    responsiblesComboAct = true;
                }
            }
        }
        /// <summary>
        /// Handles clicks on cell content. A click on the Implemented checkbox locks or unlocks the
        /// due date, and any content click outside the DueDate column closes an open calendar.
        /// </summary>
        private void aMeasuresDataGrid_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dg = (DataGridView)sender;
            int index = Convert.ToInt32(dg.Tag);
            if (e.ColumnIndex == 1)
            {
                // A checkbox cell keeps its old Value until the edit is committed, so committing
                // first lets the lines below read the state the click just set.
                dg.CommitEdit(DataGridViewDataErrorContexts.Commit);
                // The row is taken from currentMeasureRow[index], not from e.RowIndex.
                DataGridViewCheckBoxCell checkbox = dg.Rows[currentMeasureRow[index]].Cells["Implemented"] as DataGridViewCheckBoxCell;
                // An unset checkbox counts as not implemented, so the due date stays editable.
                // Once the checkbox is true, the due date becomes read-only.
                if (checkbox.Value == null)
                {
                    dg.Rows[currentMeasureRow[index]].Cells["DueDate"].ReadOnly = false;
                }
                else
                {
                    dg.Rows[currentMeasureRow[index]].Cells["DueDate"].ReadOnly = Convert.ToBoolean(checkbox.Value);
                }
            }
            // Column 2 is DueDate. A content click anywhere else hides the shared calendar and
            // gives focus back to this slot's grid.
            if (e.ColumnIndex != 2 && DueDateCalendar.Visible == true)
            {
                DueDateCalendar.Visible = false;
                aMeasuresDataGrid[index].Focus();
            }
            
        }

        /// <summary>
        /// Routes a cell click to the right editor: the measure combo, the due-date calendar or the
        /// responsible combo. Nothing happens when no hazard is selected or when the click lands on
        /// a header.
        /// </summary>
        private void aMeasuresDataGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dg = (DataGridView)sender;
            int index = Convert.ToInt32(dg.Tag);
            if (Convert.ToInt32(aHazardComboBox[index].SelectedValue) >= 0 && e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                if (dg.Columns[e.ColumnIndex].Name == "MeasureName")
                {
                    displayAMeasuresCombo(dg, e.RowIndex, e.ColumnIndex);          
                }
                else if (dg.Columns[e.ColumnIndex].Name == "DueDate")
                {
                    // DueDateCalendar is shared by all slots, and its Tag "slot|row" records which
                    // cell opened it. Example: with Tag "1|3", a second click on row 3 of slot 1's
                    // grid closes the calendar and returns without reopening it.
                    if (DueDateCalendar.Visible == true && DueDateCalendar.Tag != null && DueDateCalendar.Tag.ToString().Split('|')[0] == index.ToString())
                    {
                        if (DueDateCalendar.Tag.ToString().Split('|')[1] == e.RowIndex.ToString())
                        {
                            DueDateCalendar.Visible = false;
                            aMeasuresDataGrid[index].Focus();
                            return;
                        }
                    }
                    // The Implemented check reads currentMeasureRow[index], the row last recorded
                    // for this slot, not the clicked row.
                    DataGridViewCheckBoxCell checkbox = dg.Rows[currentMeasureRow[index]].Cells["Implemented"] as DataGridViewCheckBoxCell;
                    if (checkbox.Value == null || Convert.ToBoolean(checkbox.Value) == false)
                    {
                        // The calendar opens at the mouse pointer, converted to
                        // RiskAssessmentTabPage coordinates, so it appears next to the click.
                        DueDateCalendar.Location = RiskAssessmentTabPage.PointToClient(Cursor.Position);
                        DateTime checkedDate = Globals.MinDate;
                        // The calendar is preset only when the cell text parses as a date. An
                        // empty or unparsable cell leaves the calendar on whatever date it showed
                        // before.
                        if (dg.CurrentCell.Value != null && DateTime.TryParse(dg.CurrentCell.Value.ToString(), out checkedDate))
                        {
                            DueDateCalendar.SetDate(checkedDate);
                        }
                        DueDateCalendar.Visible = true;
                        // Records which slot and row own the calendar, in the "slot|row" form
                        // checked at the start of this branch.
                        DueDateCalendar.Tag = index.ToString() + "|" + e.RowIndex.ToString();

                        DueDateCalendar.BringToFront();
                        DueDateCalendar.Focus();
                    }
                    else
                    {
                        // An implemented measure cannot have its due date changed, so clicking the
                        // cell only closes a calendar that is already open.
                        if (DueDateCalendar.Visible == true)
                        {
                            DueDateCalendar.Visible = false;
                            aMeasuresDataGrid[index].Focus();
                        }
                    }
                }
                else if (dg.Columns[e.ColumnIndex].Name == "ResponsibleName")
                {
                    // displayAResponsiblesCombo checks the row and column again itself, so it can
                    // also be called directly with any cell.
                    displayAResponsiblesCombo(dg, e.RowIndex, e.ColumnIndex);
                }
            }
        }
    }
}
