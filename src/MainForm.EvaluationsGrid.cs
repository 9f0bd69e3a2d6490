/*
 * Builds and fills the risk-evaluation grid for one assessment panel, selected by index, and
 * creates that panel's hidden combo boxes. FillAEvaluationsGrid resets the grid, sets its style
 * and adds a fixed column set, with hidden id and bookkeeping columns. When a hazard id is given,
 * it loads the stored evaluations into rows and passes each row's numbers to updateRiskLevel. The
 * per-panel combo-box lists are extended by one entry each and then addressed by the same index,
 * so panels are expected to be built in increasing index order. Editing handlers are attached only
 * when enabled is true, while layout, scroll and row-count handlers are always attached.
 */
using System;
using System.ComponentModel;
using System.Data.SQLite;
using System.Drawing;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using Microsoft.Reporting.WinForms;
using static RAM.RAMTypes;
using WindowsInput;
using WindowsInput.Native;
using System.Media;
using System.Security.Principal;

namespace RAM
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Works on the grid at aEvaluationsDataGrid[index], so that grid, aFactorsDataGrid[index]
        /// and assessmentPanel[index][3] must already exist. raId and hazardId choose which stored
        /// evaluations are loaded, and enabled decides whether the user may add, delete and
        /// interact with rows.
        /// </summary>
        private void FillAEvaluationsGrid(int raId, int hazardId, int index, bool enabled)
        {
            aEvaluationsDataGrid[index].ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            aEvaluationsDataGrid[index].AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            aEvaluationsDataGrid[index].Location = new Point(0, 0);
            // Anchored to top, left and right, so the grid stretches with the panel's width but
            // keeps its height.
            aEvaluationsDataGrid[index].Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right));
            aEvaluationsDataGrid[index].RowHeadersWidth = 25;
            aEvaluationsDataGrid[index].TabIndex = 0;
            aEvaluationsDataGrid[index].StandardTab = false;
            aEvaluationsDataGrid[index].BackgroundColor = Globals.ABackColor;
            aEvaluationsDataGrid[index].BorderStyle = BorderStyle.None;
            // The index is stored as a string in Tag so that shared handlers, such as the
            // RowsAdded and RowsRemoved handlers below, can find which panel's grid raised an
            // event.
            aEvaluationsDataGrid[index].Tag = index.ToString();
            // A read-only grid (enabled false) gets no blank new-row line and no row deletion, so
            // its row count matches the number of loaded evaluations.
            aEvaluationsDataGrid[index].AllowUserToAddRows = enabled;
            aEvaluationsDataGrid[index].AllowUserToDeleteRows = enabled;
            // Rows are cleared before columns so the grid can be rebuilt from scratch with the
            // column set defined below.
            aEvaluationsDataGrid[index].Rows.Clear();
            aEvaluationsDataGrid[index].Columns.Clear();
            aEvaluationsDataGrid[index].Refresh();
            aEvaluationsDataGrid[index].EnableHeadersVisualStyles = false;
            aEvaluationsDataGrid[index].ColumnHeadersDefaultCellStyle.ForeColor = Color.Blue;
            aEvaluationsDataGrid[index].ColumnHeadersDefaultCellStyle.Font = new Font(
                aEvaluationsDataGrid[index].Font, FontStyle.Bold);
            // This assignment replaces the bold font set just above. The header font takes its
            // family and style from the factors grid of the same panel and its size from
            // Globals.CurrentFontSize, so the two grids' headers match.
            aEvaluationsDataGrid[index].ColumnHeadersDefaultCellStyle.Font = new Font(
                aFactorsDataGrid[index].ColumnHeadersDefaultCellStyle.Font.FontFamily, 
                Globals.CurrentFontSize, 
                aFactorsDataGrid[index].ColumnHeadersDefaultCellStyle.Font.Style);
            // The body font is derived from the header font, keeping its family and size but using
            // the Regular style.
            aEvaluationsDataGrid[index].Font = new Font(
                aEvaluationsDataGrid[index].ColumnHeadersDefaultCellStyle.Font, FontStyle.Regular);
            // The click, value-change, row-enter/leave, mouse and delete handlers are wired only
            // for editable grids, so a read-only grid ignores these interactions.
            if (enabled)
            {
                aEvaluationsDataGrid[index].CellClick += new DataGridViewCellEventHandler(aEvaluationsDataGrid_CellClick);
                aEvaluationsDataGrid[index].CellValueChanged += new DataGridViewCellEventHandler(aEvaluationsDataGrid_CellValueChanged);
                aEvaluationsDataGrid[index].RowEnter += new DataGridViewCellEventHandler(aEvaluationsDataGrid_RowEnter);
                aEvaluationsDataGrid[index].CellMouseDown += new DataGridViewCellMouseEventHandler(aEvaluationsDataGrid_CellMouseDown);
                // A click on a row header is routed to the same handler as a mouse-down in a cell,
                // so both start the same handling.
                aEvaluationsDataGrid[index].RowHeaderMouseClick += new DataGridViewCellMouseEventHandler(aEvaluationsDataGrid_CellMouseDown);
                aEvaluationsDataGrid[index].RowLeave += new DataGridViewCellEventHandler(aEvaluationsDataGrid_RowLeave);
                Utils.LeaveRowOnFocusLoss(aEvaluationsDataGrid[index]);
                aEvaluationsDataGrid[index].UserDeletingRow += new DataGridViewRowCancelEventHandler(aEvaluationsDataGrid_UserDeletingRow);
                // Deletions raised through the Delete key reach the same UserDeletingRow handler
                // as the grid's own deletions, so that handler can cancel either.
                Utils.RaiseUserDeletingRowOnDeleteKey(aEvaluationsDataGrid[index]);
            }
            // These handlers are attached whether or not the grid is enabled, so read-only grids
            // still resize, scroll and react to row-count changes. RowsAdded and RowsRemoved use
            // the same handlers as the RA grid.
            aEvaluationsDataGrid[index].Resize += new EventHandler(aEvaluationsDataGrid_Resize);
            aEvaluationsDataGrid[index].ColumnWidthChanged += new DataGridViewColumnEventHandler(aEvaluationsDataGrid_ColumnWidthChanged);
            aEvaluationsDataGrid[index].RowsAdded += new DataGridViewRowsAddedEventHandler(aRADataGrid_RowsAdded);
            aEvaluationsDataGrid[index].RowsRemoved += new DataGridViewRowsRemovedEventHandler(aRADataGrid_RowsRemoved);
            aEvaluationsDataGrid[index].Scroll += new ScrollEventHandler(aEvaluationsDataGrid_Scroll);
            aEvaluationsDataGrid[index].Columns.Add("PositionName", Utils.AppLabel("Position", "96"));
            aEvaluationsDataGrid[index].Columns.Add("Severity", Utils.AppLabel("Severity", "97"));
            aEvaluationsDataGrid[index].Columns.Add("Likelihood", Utils.AppLabel("Likelihood", "98"));
            aEvaluationsDataGrid[index].Columns.Add("Exposure", Utils.AppLabel("Exposure", "98a"));
            // The Exposure column is always added so that later code can address Exposure cells by
            // name, but it is shown only when Globals.MethodologyParameters is 3. RAObjExposure
            // follows the same rule.
            aEvaluationsDataGrid[index].Columns["Exposure"].Visible = Globals.MethodologyParameters == 3;
            aEvaluationsDataGrid[index].Columns.Add("Risk", Utils.AppLabel("Risk", "99"));
            aEvaluationsDataGrid[index].Columns.Add("RAObjSeverity", Utils.AppLabel("Severity", "97"));
            aEvaluationsDataGrid[index].Columns.Add("RAObjLikelihood", Utils.AppLabel("Likelihood", "98"));
            aEvaluationsDataGrid[index].Columns.Add("RAObjExposure", Utils.AppLabel("Exposure", "98a"));
            aEvaluationsDataGrid[index].Columns["RAObjExposure"].Visible = Globals.MethodologyParameters == 3;
            aEvaluationsDataGrid[index].Columns.Add("RAObjective", Utils.AppLabel("RA Obj", "101"));
            // The Id, RAId, HazardId, PositionId, LastModified and RowChanged columns are hidden.
            // They carry the record keys and change state for each row and are never shown to the
            // user.
            aEvaluationsDataGrid[index].Columns.Add("Id", "Id");
            aEvaluationsDataGrid[index].Columns["Id"].Visible = false;
            aEvaluationsDataGrid[index].Columns.Add("RAId", "RAId");
            aEvaluationsDataGrid[index].Columns["RAId"].Visible = false;
            aEvaluationsDataGrid[index].Columns.Add("HazardId", "HazardId");
            aEvaluationsDataGrid[index].Columns["HazardId"].Visible = false;
            aEvaluationsDataGrid[index].Columns.Add("PositionId", "PositionIdId");
            aEvaluationsDataGrid[index].Columns["PositionId"].Visible = false;
            aEvaluationsDataGrid[index].Columns.Add("LastModified", "LastModified");
            aEvaluationsDataGrid[index].Columns["LastModified"].Visible = false;
            aEvaluationsDataGrid[index].Columns.Add("RowChanged", "RowChanged");
            aEvaluationsDataGrid[index].Columns["RowChanged"].Visible = false;
            aEvaluationsDataGrid[index].Columns["PositionName"].Width = raPositionNameWidth;
            // Every visible column is read-only even when enabled is true. enabled only controls
            // adding and deleting rows and the editing event handlers.
            aEvaluationsDataGrid[index].Columns["PositionName"].ReadOnly = true;
            aEvaluationsDataGrid[index].Columns["Severity"].Width = raSeverityWidth;
            aEvaluationsDataGrid[index].Columns["Severity"].ReadOnly = true;
            aEvaluationsDataGrid[index].Columns["Likelihood"].Width = raLikelihoodWidth;
            aEvaluationsDataGrid[index].Columns["Likelihood"].ReadOnly = true;
            aEvaluationsDataGrid[index].Columns["Exposure"].Width = raExposureWidth;
            aEvaluationsDataGrid[index].Columns["Exposure"].ReadOnly = true;
            aEvaluationsDataGrid[index].Columns["RAObjSeverity"].Width = raObjSeverityWidth;
            aEvaluationsDataGrid[index].Columns["RAObjSeverity"].ReadOnly = true;
            aEvaluationsDataGrid[index].Columns["RAObjLikelihood"].Width = raObjLikelihoodWidth;
            aEvaluationsDataGrid[index].Columns["RAObjLikelihood"].ReadOnly = true;
            aEvaluationsDataGrid[index].Columns["RAObjExposure"].Width = raObjExposureWidth;
            aEvaluationsDataGrid[index].Columns["RAObjExposure"].ReadOnly = true;
            if (Globals.MethodologyParameters == 3)
            {
                aEvaluationsDataGrid[index].Columns["Exposure"].Width = raExposureWidth;
                aEvaluationsDataGrid[index].Columns["Exposure"].ReadOnly = true;
                aEvaluationsDataGrid[index].Columns["RAObjExposure"].Width = raObjExposureWidth;
                aEvaluationsDataGrid[index].Columns["RAObjExposure"].ReadOnly = true;
            }
            aEvaluationsDataGrid[index].Columns["Risk"].Width = raRiskWidth;
            aEvaluationsDataGrid[index].Columns["Risk"].ReadOnly = true;
            aEvaluationsDataGrid[index].Columns["RAObjective"].Width = raObjectiveWidth;
            aEvaluationsDataGrid[index].Columns["RAObjective"].ReadOnly = true;
            // Column headers are hidden for this grid, although the header font settings above
            // still apply if they are shown elsewhere.
            aEvaluationsDataGrid[index].ColumnHeadersVisible = false;
            // One combo box of each kind is appended per call, and the setup below reads them back
            // with [index]. So each list must hold exactly index entries before this call, which
            // means panels are built once each, starting from 0.
            aPositionsComboBox.Add(new ComboBox());
            aSeveritiesComboBox.Add(new ComboBox());
            aLikelihoodComboBox.Add(new ComboBox());
            aRAObjSeveritiesComboBox.Add(new ComboBox());
            aRAObjLikelihoodComboBox.Add(new ComboBox());
            // The exposure combo-box lists grow only in three-parameter mode, so they can be
            // shorter than the other lists. Any access to aExposuresComboBox[index] or
            // aRAObjExposuresComboBox[index] must be guarded by the same check, as the setup at
            // the end of this method is.
            if (Globals.MethodologyParameters == 3)
            {
                aExposuresComboBox.Add(new ComboBox());
                aRAObjExposuresComboBox.Add(new ComboBox());
            }
            // A hazard id of -1 or below means there is nothing to load. The grid then keeps its
            // columns and has no data rows.
            if (hazardId > -1)
            {
                // Reads the stored evaluations for this risk assessment and hazard in the current
                // UI language.
                Collection<RARiskEvaluationType> raRiskEvaluationType = DBHandler.readRARiskEvaluations(raId, hazardId, Globals.CurrentLanguage, "");
                aEvaluationsDataGrid[index].Rows.Clear();
                // l tracks the index of the row just added. Rows were cleared, and Rows.Add
                // inserts before any blank new-row line, so the first added row is 0, the second
                // 1, and so on, matching l after each increment.
                int l = -1;
                foreach (RARiskEvaluationType e in raRiskEvaluationType)
                {
                    aEvaluationsDataGrid[index].Rows.Add();
                    l++;
                    aEvaluationsDataGrid[index].Rows[l].Cells["Id"].Value = e.Id;
                    aEvaluationsDataGrid[index].Rows[l].Cells["RAId"].Value = e.RAId;
                    aEvaluationsDataGrid[index].Rows[l].Cells["HazardId"].Value = e.HazardId;
                    aEvaluationsDataGrid[index].Rows[l].Cells["PositionId"].Value = e.PositionId;
                    // The position id is also copied into the cell's Tag. Changing the cell's
                    // Value later does not change this copy.
                    aEvaluationsDataGrid[index].Rows[l].Cells["PositionId"].Tag = e.PositionId;
                    aEvaluationsDataGrid[index].Rows[l].Cells["PositionName"].Value = e.PositionName;
                    // A stored -1 means no value and is shown as an empty cell. For example,
                    // Severity 4 displays "4" and Severity -1 displays "". The same mapping
                    // applies to the likelihood, exposure and objective columns.
                    aEvaluationsDataGrid[index].Rows[l].Cells["Severity"].Value = e.Severity != -1 ? e.Severity.ToString() : "";
                    aEvaluationsDataGrid[index].Rows[l].Cells["Likelihood"].Value = e.Likelihood != -1 ? e.Likelihood.ToString() : "";
                    aEvaluationsDataGrid[index].Rows[l].Cells["Exposure"].Value = e.Exposure != -1 ? e.Exposure.ToString() : "";
                    // updateRiskLevel gets the raw numbers, including any -1, rather than the
                    // display strings. The final true marks this as the current-evaluation call,
                    // compared with false for the objective call below.
                    updateRiskLevel(index, l, e.Severity, e.Likelihood, e.Exposure, true);
                    aEvaluationsDataGrid[index].Rows[l].Cells["RAObjSeverity"].Value = e.RAObjSeverity != -1 ? e.RAObjSeverity.ToString() : "";
                    aEvaluationsDataGrid[index].Rows[l].Cells["RAObjLikelihood"].Value = e.RAObjLikelihood != -1 ? e.RAObjLikelihood.ToString() : "";
                    aEvaluationsDataGrid[index].Rows[l].Cells["RAObjExposure"].Value = e.RAObjExposure != -1 ? e.RAObjExposure.ToString() : "";
                    // The objective risk is worked out only when an objective severity is set.
                    // Only severity is checked, so the objective likelihood or exposure passed in
                    // can still be -1.
                    if (e.RAObjSeverity != -1)
                    {
                        updateRiskLevel(index, l, e.RAObjSeverity, e.RAObjLikelihood, e.RAObjExposure, false);
                    }
                    aEvaluationsDataGrid[index].Rows[l].Cells["LastModified"].Value = e.LastModified;
                    // Rows loaded from the database start with RowChanged set to the string
                    // "False", which marks them as unmodified.
                    aEvaluationsDataGrid[index].Rows[l].Cells["RowChanged"].Value = "False";
                }
            }
            // The grid is sized 2 pixels narrower than its host panel.
            aEvaluationsDataGrid[index].Width = assessmentPanel[index][3].Width - 2;
            // positions
            assessmentPanel[index][3].Controls.Add(aPositionsComboBox[index]);
            // A LocationChanged handler is added to the host panel on every call, so the panel
            // raises it as many times as this method has run for that index.
            assessmentPanel[index][3].LocationChanged += new EventHandler(assessmentPanel_LocationChanged);
            // DropDown style lets the user type as well as pick. SuggestAppend, with the list
            // items as its source, completes typed text from the loaded entries.
            aPositionsComboBox[index].DropDownStyle = ComboBoxStyle.DropDown;
            aPositionsComboBox[index].FormattingEnabled = true;
            aPositionsComboBox[index].TabIndex = 14;
            aPositionsComboBox[index].Visible = false;
            // The index string in Tag lets shared handlers such as aComboBox_DropDown find which
            // panel's combo box fired.
            aPositionsComboBox[index].Tag = index.ToString();
            aPositionsComboBox[index].AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            aPositionsComboBox[index].AutoCompleteSource = AutoCompleteSource.ListItems;
            aPositionsComboBox[index].Font = new Font("Microsoft Sans Serif", Globals.CurrentFontSize, FontStyle.Regular, GraphicsUnit.Point, ((byte)(161)));
            aPositionsComboBox[index].SelectedIndexChanged += new EventHandler(aPositionsComboBox_SelectedIndexChanged);
            aPositionsComboBox[index].Leave += new EventHandler(aPositionsComboBox_Leave);
            // Every combo box's DropDown event goes to the shared aComboBox_DropDown handler.
            // Selection changes, Leave and DropDownClosed go to handlers specific to each kind.
            aPositionsComboBox[index].DropDown += new EventHandler(aComboBox_DropDown);
            aPositionsComboBox[index].DropDownClosed += new EventHandler(aPositionsComboBox_DropDownClosed);
            // severities
            assessmentPanel[index][3].Controls.Add(aSeveritiesComboBox[index]);
            // Severities box: set up the same way as the positions box, with its own selection,
            // leave and close handlers.
            aSeveritiesComboBox[index].DropDownStyle = ComboBoxStyle.DropDown;
            aSeveritiesComboBox[index].FormattingEnabled = true;
            aSeveritiesComboBox[index].TabIndex = 14;
            aSeveritiesComboBox[index].Visible = false;
            aSeveritiesComboBox[index].Tag = index.ToString();
            aSeveritiesComboBox[index].AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            aSeveritiesComboBox[index].AutoCompleteSource = AutoCompleteSource.ListItems;
            aSeveritiesComboBox[index].Font = new Font("Microsoft Sans Serif", Globals.CurrentFontSize, FontStyle.Regular, GraphicsUnit.Point, ((byte)(161)));
            aSeveritiesComboBox[index].SelectedIndexChanged += new EventHandler(aSeveritiesComboBox_SelectedIndexChanged);
            aSeveritiesComboBox[index].Leave += new EventHandler(aSeveritiesComboBox_Leave);
            aSeveritiesComboBox[index].DropDown += new EventHandler(aComboBox_DropDown);
            aSeveritiesComboBox[index].DropDownClosed += new EventHandler(aSeveritiesComboBox_DropDownClosed);
            // likelihoods
            assessmentPanel[index][3].Controls.Add(aLikelihoodComboBox[index]);
            // Likelihoods box: set up the same way, with handlers for likelihood selection.
            aLikelihoodComboBox[index].DropDownStyle = ComboBoxStyle.DropDown;
            aLikelihoodComboBox[index].FormattingEnabled = true;
            aLikelihoodComboBox[index].TabIndex = 14;
            aLikelihoodComboBox[index].Visible = false;
            aLikelihoodComboBox[index].Tag = index.ToString();
            aLikelihoodComboBox[index].AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            aLikelihoodComboBox[index].AutoCompleteSource = AutoCompleteSource.ListItems;
            aLikelihoodComboBox[index].Font = new Font("Microsoft Sans Serif", Globals.CurrentFontSize, FontStyle.Regular, GraphicsUnit.Point, ((byte)(161)));
            aLikelihoodComboBox[index].SelectedIndexChanged += new EventHandler(aLikelihoodComboBox_SelectedIndexChanged);
            aLikelihoodComboBox[index].Leave += new EventHandler(aLikelihoodComboBox_Leave);
            aLikelihoodComboBox[index].DropDown += new EventHandler(aComboBox_DropDown);
            aLikelihoodComboBox[index].DropDownClosed += new EventHandler(aLikelihoodComboBox_DropDownClosed);
            // ra objective severities
            assessmentPanel[index][3].Controls.Add(aRAObjSeveritiesComboBox[index]);
            // Objective severities box: the same setup, bound to the objective-severity handlers.
            aRAObjSeveritiesComboBox[index].DropDownStyle = ComboBoxStyle.DropDown;
            aRAObjSeveritiesComboBox[index].FormattingEnabled = true;
            aRAObjSeveritiesComboBox[index].TabIndex = 14;
            aRAObjSeveritiesComboBox[index].Visible = false;
            aRAObjSeveritiesComboBox[index].Tag = index.ToString();
            aRAObjSeveritiesComboBox[index].AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            aRAObjSeveritiesComboBox[index].AutoCompleteSource = AutoCompleteSource.ListItems;
            aRAObjSeveritiesComboBox[index].Font = new Font("Microsoft Sans Serif", Globals.CurrentFontSize, FontStyle.Regular, GraphicsUnit.Point, ((byte)(161)));
            aRAObjSeveritiesComboBox[index].SelectedIndexChanged += new EventHandler(aRAObjSeveritiesComboBox_SelectedIndexChanged);
            aRAObjSeveritiesComboBox[index].Leave += new EventHandler(aRAObjSeveritiesComboBox_Leave);
            aRAObjSeveritiesComboBox[index].DropDown += new EventHandler(aComboBox_DropDown);
            aRAObjSeveritiesComboBox[index].DropDownClosed += new EventHandler(aRAObjSeveritiesComboBox_DropDownClosed);
            // ra objective likelihoods
            assessmentPanel[index][3].Controls.Add(aRAObjLikelihoodComboBox[index]);
            // Objective likelihoods box: the same setup, bound to the objective-likelihood
            // handlers.
            aRAObjLikelihoodComboBox[index].DropDownStyle = ComboBoxStyle.DropDown;
            aRAObjLikelihoodComboBox[index].FormattingEnabled = true;
            aRAObjLikelihoodComboBox[index].TabIndex = 14;
            aRAObjLikelihoodComboBox[index].Visible = false;
            aRAObjLikelihoodComboBox[index].Tag = index.ToString();
            aRAObjLikelihoodComboBox[index].AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            aRAObjLikelihoodComboBox[index].AutoCompleteSource = AutoCompleteSource.ListItems;
            aRAObjLikelihoodComboBox[index].Font = new Font("Microsoft Sans Serif", Globals.CurrentFontSize, FontStyle.Regular, GraphicsUnit.Point, ((byte)(161)));
            aRAObjLikelihoodComboBox[index].SelectedIndexChanged += new EventHandler(aRAObjLikelihoodComboBox_SelectedIndexChanged);
            aRAObjLikelihoodComboBox[index].Leave += new EventHandler(aRAObjLikelihoodComboBox_Leave);
            aRAObjLikelihoodComboBox[index].DropDown += new EventHandler(aComboBox_DropDown);
            aRAObjLikelihoodComboBox[index].DropDownClosed += new EventHandler(aRAObjLikelihoodComboBox_DropDownClosed);
            // The exposure boxes exist only in three-parameter mode, as created earlier in this
            // method. This guard keeps the [index] access on those shorter lists within range.
            if (Globals.MethodologyParameters == 3)
            {
                // exposures
                assessmentPanel[index][3].Controls.Add(aExposuresComboBox[index]);
                // Exposures box: the same setup as the other boxes, bound to the exposure
                // handlers.
                aExposuresComboBox[index].DropDownStyle = ComboBoxStyle.DropDown;
                aExposuresComboBox[index].FormattingEnabled = true;
                aExposuresComboBox[index].TabIndex = 14;
                aExposuresComboBox[index].Visible = false;
                aExposuresComboBox[index].Tag = index.ToString();
                aExposuresComboBox[index].AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                aExposuresComboBox[index].AutoCompleteSource = AutoCompleteSource.ListItems;
                aExposuresComboBox[index].Font = new Font("Microsoft Sans Serif", Globals.CurrentFontSize, FontStyle.Regular, GraphicsUnit.Point, ((byte)(161)));
                aExposuresComboBox[index].SelectedIndexChanged += new EventHandler(aExposuresComboBox_SelectedIndexChanged);
                aExposuresComboBox[index].Leave += new EventHandler(aExposuresComboBox_Leave);
                aExposuresComboBox[index].DropDown += new EventHandler(aComboBox_DropDown);
                aExposuresComboBox[index].DropDownClosed += new EventHandler(aExposuresComboBox_DropDownClosed);
                // ra objective exposures
                assessmentPanel[index][3].Controls.Add(aRAObjExposuresComboBox[index]);
                // Objective exposures box: the same setup, bound to the objective-exposure
                // handlers. It is the last control added to the panel.
                aRAObjExposuresComboBox[index].DropDownStyle = ComboBoxStyle.DropDown;
                aRAObjExposuresComboBox[index].FormattingEnabled = true;
                aRAObjExposuresComboBox[index].TabIndex = 14;
                aRAObjExposuresComboBox[index].Visible = false;
                aRAObjExposuresComboBox[index].Tag = index.ToString();
                aRAObjExposuresComboBox[index].AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                aRAObjExposuresComboBox[index].AutoCompleteSource = AutoCompleteSource.ListItems;
                aRAObjExposuresComboBox[index].Font = new Font("Microsoft Sans Serif", Globals.CurrentFontSize, FontStyle.Regular, GraphicsUnit.Point, ((byte)(161)));
                aRAObjExposuresComboBox[index].SelectedIndexChanged += new EventHandler(aRAObjExposuresComboBox_SelectedIndexChanged);
                aRAObjExposuresComboBox[index].Leave += new EventHandler(aRAObjExposuresComboBox_Leave);
                aRAObjExposuresComboBox[index].DropDown += new EventHandler(aComboBox_DropDown);
                aRAObjExposuresComboBox[index].DropDownClosed += new EventHandler(aRAObjExposuresComboBox_DropDownClosed);
            }
        }
    }
}
