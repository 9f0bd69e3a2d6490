/*
 * Shows and edits the lookup tables of a risk assessment method: severity, likelihood, exposure
 * and risk rating levels. When Globals.MethodologyParameters is 2 (mode 2), it also edits the
 * table that maps value combinations to a rating level. Methodology_Load fills each grid from
 * DBHandler for the current language, then sets captions, fonts and layout. Edits are saved one
 * row at a time from RowLeave handlers. Each Save method validates the cells, inserts or updates,
 * and writes the returned Id and LastModified into hidden columns for the next save. The
 * registerChanges flag is off while grids are filled, so loaded values skip edit bookkeeping.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace RAM
{
    /// <summary>
    /// Every fill and save reads the mode, the user's admin flag and the language from Globals at
    /// the moment it runs. Changing those values while the form is open therefore changes which
    /// columns and validations later calls use.
    /// </summary>
    public class MethodologyForm : Form
    {
        // Is Dirty
        private bool changesExist = false;
        /// <summary>
        /// Gate for the CellValueChanged and CellBeginEdit handlers. Each Fill method clears it
        /// before writing cells and sets it again at the end. Values loaded from the database are
        /// therefore not checked as duplicate keys, not captured as original values and not marked
        /// as modified results.
        /// </summary>
        private bool registerChanges = false;
        /// <summary>
        /// True only once the risk level combo is bound and positioned.
        /// CalculatedResultsDataGrid_CellClick clears it while rebinding, so the
        /// SelectedIndexChanged events raised by assigning DataSource and SelectedValue neither
        /// write into the grid nor save a result.
        /// </summary>
        private bool levelComboAct = false;
        /// <summary>
        /// Text of the cell as it was when editing began, captured by DataGridView_CellBeginEdit.
        /// One field serves all four editable grids and holds the cell most recently opened for
        /// editing. An empty string stands for a cell that had no value.
        /// </summary>
        private string origCellValue = "";
        /// <summary>
        /// Index of the results row whose Level cell the combo is editing; it stays -1 until an
        /// admin first clicks a Level cell.
        /// </summary>
        private int currentResultRow = -1;

        private System.ComponentModel.IContainer components = null;
        private DataGridView SeverityDataGrid;
        private Button MethodologyCloseButton;
        private Label SeverityLabel;
        private Label LikelihoodLabel;
        private DataGridView LikelihoodDataGrid;
        private Label RiskRatingLabel;
        private DataGridView RiskRatingDataGrid;
        private DataGridView CalculatedResultsDataGrid;
        private Label CalculatedResultsLabel;
        /// <summary>
        /// A single drop-down list that CalculatedResultsDataGrid_CellClick moves over whichever
        /// Level cell is clicked. It is hidden again when it loses focus or the results grid
        /// scrolls, so the grid itself needs no combo column.
        /// </summary>
        private ComboBox RiskLevelComboBox;
        private Button GraphButton;
        private DataGridView ExposuresDataGrid;
        private Label ExposureLabel;

        /// <summary>
        /// The three Utils helpers are attached to the four editable grids only. The results grid
        /// is left out; it allows no user-added rows and no user deletion.
        /// </summary>
        public MethodologyForm()
        {
            InitializeComponent();
            Utils.KeepNewRowEntries(SeverityDataGrid, LikelihoodDataGrid, ExposuresDataGrid, RiskRatingDataGrid);
            Utils.LeaveRowOnFocusLoss(SeverityDataGrid, LikelihoodDataGrid, ExposuresDataGrid, RiskRatingDataGrid);
            Utils.RaiseUserDeletingRowOnDeleteKey(SeverityDataGrid, LikelihoodDataGrid, ExposuresDataGrid, RiskRatingDataGrid);
        }

        /// <summary>
        /// Rebuilds the severity grid from nothing: columns are recreated on every call, so a
        /// refill after a conflict also discards unsaved edits. Id and LastModified are hidden
        /// columns read back by SaveSeverity and DeleteSeverityRow. The method also sets the form's
        /// size and position. Assigning Width raises Resize when the width actually changes, and
        /// Resize lays out the top grids before later Fill methods set their own positions.
        /// </summary>
        private void FillSeverityGrid()
        {
            registerChanges = false;
            SeverityDataGrid.Rows.Clear();
            SeverityDataGrid.Columns.Clear();
            SeverityDataGrid.Refresh();
            SeverityDataGrid.Columns.Add("Severity", Utils.AppLabel("Severity", "149"));
            SeverityDataGrid.Columns.Add("Assessment", Utils.AppLabel("Assessment", "88"));
            SeverityDataGrid.Columns.Add("Description", Utils.AppLabel("Description", "112"));
            SeverityDataGrid.Columns.Add("Id", "Id");
            SeverityDataGrid.Columns["Id"].Visible = false;
            SeverityDataGrid.Columns.Add("LastModified", "LastModified");
            SeverityDataGrid.Columns["LastModified"].Visible = false;
            SeverityDataGrid.Columns["Severity"].Width = 70;
            SeverityDataGrid.Columns["Assessment"].Width = 100;
            SeverityDataGrid.Columns["Description"].Width = 600;
            SeverityDataGrid.Height = 250;
            // In mode 2 only two top grids share the row, so they are 550 px wide. In mode 3 three
            // grids must fit, so they are 380 px.
            SeverityDataGrid.Width = Globals.MethodologyParameters == 2 ? 550 : 380;
            Width = 1200;
            MethodologyCloseButton.Left = Width / 2 - 50;
            Height = 700;
            Top = 10;
            Left = 50;

            var severities = DBHandler.readSeverities(Globals.CurrentLanguage);
            SeverityDataGrid.Rows.Clear();
            int i = -1;
            foreach (RAMTypes.SeverityType row in severities)
            {
                SeverityDataGrid.Rows.Add();
                ++i;
                SeverityDataGrid.Rows[i].Cells["Severity"].Value = row.Severity;
                SeverityDataGrid.Rows[i].Cells["Assessment"].Value = row.Assessment;
                SeverityDataGrid.Rows[i].Cells["Description"].Value = row.Description;
                // A row returned for a language other than the current one keeps a null Id and
                // LastModified. SaveSeverity then treats it as new and inserts a current-language
                // record instead of updating the other language's record.
                if (row.LangCode == Globals.CurrentLanguage)
                {
                    SeverityDataGrid.Rows[i].Cells["Id"].Value = row.Id;
                    SeverityDataGrid.Rows[i].Cells["LastModified"].Value = row.LastModified;
                }
            }

            registerChanges = true;
        }

        /// <summary>
        /// Follows the same pattern as FillSeverityGrid, but copies its height and top from the
        /// severity grid, so FillSeverityGrid must run first. Its Left is 600 in mode 2, beside the
        /// 550-px severity grid, and 400 in mode 3, beside the 380-px one, which leaves room for
        /// the exposure grid at 800.
        /// </summary>
        private void FillLikelihoodGrid()
        {
            LikelihoodDataGrid.Rows.Clear();
            LikelihoodDataGrid.Columns.Clear();
            LikelihoodDataGrid.Refresh();
            LikelihoodDataGrid.Columns.Add("Likelihood", Utils.AppLabel("Likelihood", "150"));
            LikelihoodDataGrid.Columns.Add("Assessment", Utils.AppLabel("Assessment", "88"));
            LikelihoodDataGrid.Columns.Add("Description", Utils.AppLabel("Description", "112"));
            LikelihoodDataGrid.Columns.Add("Id", "Id");
            LikelihoodDataGrid.Columns["Id"].Visible = false;
            LikelihoodDataGrid.Columns.Add("LastModified", "LastModified");
            LikelihoodDataGrid.Columns["LastModified"].Visible = false;
            LikelihoodDataGrid.Columns["Likelihood"].Width = 70;
            LikelihoodDataGrid.Columns["Assessment"].Width = 100;
            LikelihoodDataGrid.Columns["Description"].Width = 600;
            LikelihoodDataGrid.Width = Globals.MethodologyParameters == 2 ? 550 : 380;
            LikelihoodDataGrid.Height = SeverityDataGrid.Height;
            LikelihoodLabel.Top = SeverityLabel.Top;
            LikelihoodDataGrid.Top = SeverityDataGrid.Top;
            LikelihoodDataGrid.Left = Globals.MethodologyParameters == 2 ? 600 : 400;
            LikelihoodLabel.Left = LikelihoodDataGrid.Left;

            registerChanges = false;
            var likelihood = DBHandler.readLikelihood(Globals.CurrentLanguage);
            LikelihoodDataGrid.Rows.Clear();
            int i = -1;
            foreach (RAMTypes.LikelihoodType row in likelihood)
            {
                LikelihoodDataGrid.Rows.Add();
                ++i;
                LikelihoodDataGrid.Rows[i].Cells["Likelihood"].Value = row.Likelihood;
                LikelihoodDataGrid.Rows[i].Cells["Assessment"].Value = row.Assessment;
                LikelihoodDataGrid.Rows[i].Cells["Description"].Value = row.Description;
                if (row.LangCode == Globals.CurrentLanguage)
                {
                    LikelihoodDataGrid.Rows[i].Cells["Id"].Value = row.Id;
                    LikelihoodDataGrid.Rows[i].Cells["LastModified"].Value = row.LastModified;
                }
            }

            registerChanges = true;
        }

        /// <summary>
        /// Called only in mode 3. The grid is placed at Left 800, right of the 380-px likelihood
        /// grid at 400, and takes the severity grid's top and height. Its second Height assignment,
        /// copied from the severity grid, is the one that stands. It repeats FillSeverityGrid's
        /// form sizing; assigning an unchanged Width raises no Resize.
        /// </summary>
        private void FillExposureGrid()
        {
            registerChanges = false;
            ExposuresDataGrid.Rows.Clear();
            ExposuresDataGrid.Columns.Clear();
            ExposuresDataGrid.Refresh();
            ExposuresDataGrid.Columns.Add("Exposure", Utils.AppLabel("Exposure", "150a"));
            ExposuresDataGrid.Columns.Add("Assessment", Utils.AppLabel("Assessment", "88"));
            ExposuresDataGrid.Columns.Add("Description", Utils.AppLabel("Description", "112"));
            ExposuresDataGrid.Columns.Add("Id", "Id");
            ExposuresDataGrid.Columns["Id"].Visible = false;
            ExposuresDataGrid.Columns.Add("LastModified", "LastModified");
            ExposuresDataGrid.Columns["LastModified"].Visible = false;
            ExposuresDataGrid.Columns["Exposure"].Width = 70;
            ExposuresDataGrid.Columns["Assessment"].Width = 100;
            ExposuresDataGrid.Columns["Description"].Width = 600;
            ExposuresDataGrid.Height = 250;
            ExposuresDataGrid.Width = 380;
            ExposuresDataGrid.Height = SeverityDataGrid.Height;
            ExposureLabel.Top = SeverityLabel.Top;
            ExposuresDataGrid.Top = SeverityDataGrid.Top;
            ExposuresDataGrid.Left = 800;
            ExposureLabel.Left = ExposuresDataGrid.Left;
            Width = 1200;
            MethodologyCloseButton.Left = Width / 2 - 50;
            Height = 700;
            Top = 10;
            Left = 50;

            var exposures = DBHandler.readExposures(Globals.CurrentLanguage);
            ExposuresDataGrid.Rows.Clear();
            int i = -1;
            foreach (RAMTypes.ExposureType row in exposures)
            {
                ExposuresDataGrid.Rows.Add();
                ++i;
                ExposuresDataGrid.Rows[i].Cells["Exposure"].Value = row.Exposure;
                ExposuresDataGrid.Rows[i].Cells["Assessment"].Value = row.Assessment;
                ExposuresDataGrid.Rows[i].Cells["Description"].Value = row.Description;
                if (row.LangCode == Globals.CurrentLanguage)
                {
                    ExposuresDataGrid.Rows[i].Cells["Id"].Value = row.Id;
                    ExposuresDataGrid.Rows[i].Cells["LastModified"].Value = row.LastModified;
                }
            }

            registerChanges = true;
        }

        /// <summary>
        /// Builds the rating grid. The From and To range columns exist only in mode 3, so code
        /// reading Cells["FromRisk"] or Cells["ToRisk"] must test the mode first, as SaveRiskRating
        /// and MenuDeleteRiskRatingHandler do. The hidden LevelId is shared by a level's rows in
        /// every language, and the results grid links to ratings through it.
        /// </summary>
        private void FillRiskRatingGrid()
        {
            RiskRatingDataGrid.Rows.Clear();
            RiskRatingDataGrid.Columns.Clear();
            RiskRatingDataGrid.Refresh();
            if (Globals.MethodologyParameters == 3)
            {
                RiskRatingDataGrid.Columns.Add("FromRisk", Utils.AppLabel("From", "153"));
                RiskRatingDataGrid.Columns.Add("ToRisk", Utils.AppLabel("To", "154"));
            }
            RiskRatingDataGrid.Columns.Add("Level", Utils.AppLabel("Risk Level", "100"));
            RiskRatingDataGrid.Columns.Add("Color", Utils.AppLabel("Color", "155"));
            RiskRatingDataGrid.Columns.Add("Description", Utils.AppLabel("Description", "112"));
            RiskRatingDataGrid.Columns.Add("Id", "Id");
            RiskRatingDataGrid.Columns["Id"].Visible = false;
            RiskRatingDataGrid.Columns.Add("LastModified", "LastModified");
            RiskRatingDataGrid.Columns["LastModified"].Visible = false;
            RiskRatingDataGrid.Columns.Add("LevelId", "LevelId");
            if (Globals.MethodologyParameters == 3)
            {
                RiskRatingDataGrid.Columns["FromRisk"].Width = 50;
                RiskRatingDataGrid.Columns["ToRisk"].Width = 50;
            }
            RiskRatingDataGrid.Columns["LevelId"].Visible = false;
            // The colour text cannot be typed in; RiskRatingDataGrid_CellClick sets it through a
            // ColorDialog instead.
            RiskRatingDataGrid.Columns["Color"].ReadOnly = true;
            RiskRatingDataGrid.Columns["Level"].Width = 100;
            RiskRatingDataGrid.Columns["Color"].Width = 70;
            RiskRatingDataGrid.Columns["Description"].Width = 600;
            RiskRatingDataGrid.Height = SeverityDataGrid.Height;
            RiskRatingDataGrid.Width = Globals.MethodologyParameters == 2 ? 800 : 760;
            // With the severity grid at Top 26 and height 250, the label lands at 306 and the grid
            // 20 px lower at 326. SetFont's PlaceUnder calls may move both afterwards.
            RiskRatingLabel.Top = SeverityDataGrid.Top + SeverityDataGrid.Height + 30;
            RiskRatingDataGrid.Top = RiskRatingLabel.Top + 20;

            registerChanges = false;
            var ratings = DBHandler.readRiskRating(Globals.CurrentLanguage);
            RiskRatingDataGrid.Rows.Clear();
            int i = -1;
            foreach (RAMTypes.RiskRatingType row in ratings)
            {
                RiskRatingDataGrid.Rows.Add();
                ++i;
                if (Globals.MethodologyParameters == 3)
                {
                    RiskRatingDataGrid.Rows[i].Cells["FromRisk"].Value = row.FromRisk;
                    RiskRatingDataGrid.Rows[i].Cells["ToRisk"].Value = row.ToRisk;
                }
                RiskRatingDataGrid.Rows[i].Cells["Level"].Value = row.Level;
                // The stored colour integer is shown as at least six hex digits with the blue byte
                // first. For example, 255 formats as "FF" and pads to "0000FF". The row's text
                // colour is derived from this string just below.
                RiskRatingDataGrid.Rows[i].Cells["Color"].Value = row.Color.ToString("X").PadLeft(6, '0');
                RiskRatingDataGrid.Rows[i].Cells["Description"].Value = row.Description;
                if (row.LangCode == Globals.CurrentLanguage)
                {
                    RiskRatingDataGrid.Rows[i].Cells["Id"].Value = row.Id;
                    RiskRatingDataGrid.Rows[i].Cells["LastModified"].Value = row.LastModified;
                }
                RiskRatingDataGrid.Rows[i].Cells["LevelId"].Value = row.LevelId;
                // The hex pairs are read back in reverse order: characters 4-5 are red, 2-3 green
                // and 0-1 blue. "0000FF" gives red 255, green 0, blue 0, so the row is drawn red.
                // "FF8000" gives red 0, green 128, blue 255.
                if (RiskRatingDataGrid.Rows[i].Cells["Color"].Value != null)
                {
                    int red = Convert.ToInt32(RiskRatingDataGrid.Rows[i].Cells["Color"].Value.ToString().Substring(4, 2), 16);
                    int green = Convert.ToInt32(RiskRatingDataGrid.Rows[i].Cells["Color"].Value.ToString().Substring(2, 2), 16);
                    int blue = Convert.ToInt32(RiskRatingDataGrid.Rows[i].Cells["Color"].Value.ToString().Substring(0, 2), 16);
                    RiskRatingDataGrid.Rows[i].DefaultCellStyle.ForeColor = Color.FromArgb(red, green, blue);
                }
            }
            registerChanges = true;
        }

        /// <summary>
        /// Loads the results table, which maps severity, likelihood and (in mode 3) exposure values
        /// to a rating level. Unlike the other grids, Id and LastModified are copied for every row
        /// with no language check. The hidden Color column holds the level's colour in the same
        /// blue-first hex form as the rating grid, and each row's text is drawn in it. Called again
        /// after every change that adds or removes result rows.
        /// </summary>
        private void FillResultsGrid()
        {
            CalculatedResultsDataGrid.Rows.Clear();
            CalculatedResultsDataGrid.Columns.Clear();
            CalculatedResultsDataGrid.Refresh();
            CalculatedResultsDataGrid.Columns.Add("Severity", Utils.AppLabel("S", "97"));
            CalculatedResultsDataGrid.Columns.Add("Likelihood", Utils.AppLabel("L", "98"));
            // The Exposure column is always added and only hidden in mode 2. This keeps Level at
            // column index 3, which CalculatedResultsDataGrid_CellClick relies on.
            CalculatedResultsDataGrid.Columns.Add("Exposure", Utils.AppLabel("E", "98a"));
            if (Globals.MethodologyParameters == 2)
            {
                CalculatedResultsDataGrid.Columns["Exposure"].Visible = false;
            }
            CalculatedResultsDataGrid.Columns.Add("Level", Utils.AppLabel("Risk Level", "100"));
            CalculatedResultsDataGrid.Columns.Add("Id", "Id");
            CalculatedResultsDataGrid.Columns["Id"].Visible = false;
            CalculatedResultsDataGrid.Columns.Add("LevelId", "LevelId");
            CalculatedResultsDataGrid.Columns["LevelId"].Visible = false;
            CalculatedResultsDataGrid.Columns.Add("LastModified", "LastModified");
            CalculatedResultsDataGrid.Columns["LastModified"].Visible = false;
            CalculatedResultsDataGrid.Columns.Add("Color", "Color");
            CalculatedResultsDataGrid.Columns["Color"].Visible = false;
            CalculatedResultsDataGrid.Columns["Level"].ReadOnly = true;
            CalculatedResultsDataGrid.Columns["Severity"].Width = 30;
            CalculatedResultsDataGrid.Columns["Likelihood"].Width = 30;
            CalculatedResultsDataGrid.Columns["Exposure"].Width = 30;
            CalculatedResultsDataGrid.Columns["Level"].Width = 100;
            CalculatedResultsDataGrid.Height = RiskRatingDataGrid.Height;
            CalculatedResultsDataGrid.Width = Globals.MethodologyParameters == 2 ? 300 : 350;
            CalculatedResultsLabel.Top = RiskRatingLabel.Top;
            // The results block sits right of the rating grid with a 40-px gap. With the rating
            // label at Left 0 and the rating grid 800 px wide in mode 2, the results label and
            // grid start at 840.
            CalculatedResultsLabel.Left = RiskRatingLabel.Left + RiskRatingDataGrid.Width + 40;
            CalculatedResultsDataGrid.Top = RiskRatingDataGrid.Top;
            CalculatedResultsDataGrid.Left = CalculatedResultsLabel.Left;

            registerChanges = false;
            var results = DBHandler.readRiskResults(Globals.CurrentLanguage);
            CalculatedResultsDataGrid.Rows.Clear();
            int i = -1;
            foreach (RAMTypes.RiskResultType row in results)
            {
                CalculatedResultsDataGrid.Rows.Add();
                ++i;
                CalculatedResultsDataGrid.Rows[i].Cells["Severity"].Value = row.Severity;
                CalculatedResultsDataGrid.Rows[i].Cells["Likelihood"].Value = row.Likelihood;
                if (Globals.MethodologyParameters == 3)
                {
                    CalculatedResultsDataGrid.Rows[i].Cells["Exposure"].Value = row.Exposure;
                }
                CalculatedResultsDataGrid.Rows[i].Cells["Level"].Value = row.Level;
                CalculatedResultsDataGrid.Rows[i].Cells["Id"].Value = row.Id;
                CalculatedResultsDataGrid.Rows[i].Cells["LastModified"].Value = row.LastModified;
                CalculatedResultsDataGrid.Rows[i].Cells["LevelId"].Value = row.LevelId;
                CalculatedResultsDataGrid.Rows[i].Cells["Color"].Value = row.Color.ToString("X").PadLeft(6, '0');
                if (CalculatedResultsDataGrid.Rows[i].Cells["Color"].Value != null)
                {
                    int red = Convert.ToInt32(CalculatedResultsDataGrid.Rows[i].Cells["Color"].Value.ToString().Substring(4, 2), 16);
                    int green = Convert.ToInt32(CalculatedResultsDataGrid.Rows[i].Cells["Color"].Value.ToString().Substring(2, 2), 16);
                    int blue = Convert.ToInt32(CalculatedResultsDataGrid.Rows[i].Cells["Color"].Value.ToString().Substring(0, 2), 16);
                    CalculatedResultsDataGrid.Rows[i].DefaultCellStyle.ForeColor = Color.FromArgb(red, green, blue);
                }   
            }
            registerChanges = true;
        }

        /// <summary>
        /// Must run after the Fill methods, because it measures the columns they create. Headers
        /// become bold and blue; EnableHeadersVisualStyles is turned off because visual styles
        /// would otherwise override header colours. Columns too narrow for their header are
        /// widened. Labels and grids are then stacked with Utils.PlaceUnder, and the graph button
        /// is right-aligned under the results grid.
        /// </summary>
        private void SetFont()
        {
            Utils.SetFont(this);
            SeverityDataGrid.EnableHeadersVisualStyles = false;
            SeverityDataGrid.ColumnHeadersDefaultCellStyle.ForeColor = Color.Blue;
            SeverityDataGrid.ColumnHeadersDefaultCellStyle.Font = new Font(SeverityDataGrid.Font, FontStyle.Bold);
            LikelihoodDataGrid.EnableHeadersVisualStyles = false;
            LikelihoodDataGrid.ColumnHeadersDefaultCellStyle.ForeColor = Color.Blue;
            LikelihoodDataGrid.ColumnHeadersDefaultCellStyle.Font = new Font(LikelihoodDataGrid.Font, FontStyle.Bold);
            ExposuresDataGrid.EnableHeadersVisualStyles = false;
            ExposuresDataGrid.ColumnHeadersDefaultCellStyle.ForeColor = Color.Blue;
            ExposuresDataGrid.ColumnHeadersDefaultCellStyle.Font = new Font(ExposuresDataGrid.Font, FontStyle.Bold);
            RiskRatingDataGrid.EnableHeadersVisualStyles = false;
            RiskRatingDataGrid.ColumnHeadersDefaultCellStyle.ForeColor = Color.Blue;
            RiskRatingDataGrid.ColumnHeadersDefaultCellStyle.Font = new Font(LikelihoodDataGrid.Font, FontStyle.Bold);
            CalculatedResultsDataGrid.EnableHeadersVisualStyles = false;
            CalculatedResultsDataGrid.ColumnHeadersDefaultCellStyle.ForeColor = Color.Blue;
            CalculatedResultsDataGrid.ColumnHeadersDefaultCellStyle.Font = new Font(LikelihoodDataGrid.Font, FontStyle.Bold);

            float w;
            foreach (DataGridViewColumn col in SeverityDataGrid.Columns)
            {
                Size s = TextRenderer.MeasureText(col.HeaderText, SeverityDataGrid.ColumnHeadersDefaultCellStyle.Font);
                w = s.Width;
                // A column narrower than its bold header becomes the text width plus 10 px. For
                // example, a header measuring 84 px in a 70-px column makes the column 94 px.
                // Wider columns keep the width set by their Fill method.
                if (col.Width < w)
                {
                    col.Width = (int)w + 10;
                }
            }
            foreach (DataGridViewColumn col in LikelihoodDataGrid.Columns)
            {
                Size s = TextRenderer.MeasureText(col.HeaderText, LikelihoodDataGrid.ColumnHeadersDefaultCellStyle.Font);
                w = s.Width;
                if (col.Width < w)
                {
                    col.Width = (int)w + 10;
                }
            }
            foreach (DataGridViewColumn col in ExposuresDataGrid.Columns)
            {
                Size s = TextRenderer.MeasureText(col.HeaderText, ExposuresDataGrid.ColumnHeadersDefaultCellStyle.Font);
                w = s.Width;
                if (col.Width < w)
                {
                    col.Width = (int)w + 10;
                }
            }
            foreach (DataGridViewColumn col in RiskRatingDataGrid.Columns)
            {
                Size s = TextRenderer.MeasureText(col.HeaderText, RiskRatingDataGrid.ColumnHeadersDefaultCellStyle.Font);
                w = s.Width;
                if (col.Width < w)
                {
                    col.Width = (int)w + 10;
                }
            }
            foreach (DataGridViewColumn col in CalculatedResultsDataGrid.Columns)
            {
                Size s = TextRenderer.MeasureText(col.HeaderText, CalculatedResultsDataGrid.ColumnHeadersDefaultCellStyle.Font);
                w = s.Width;
                if (col.Width < w)
                {
                    col.Width = (int)w + 10;
                }
            }

            Utils.PlaceUnder(SeverityDataGrid, SeverityLabel);
            Utils.PlaceUnder(LikelihoodDataGrid, LikelihoodLabel);
            Utils.PlaceUnder(ExposuresDataGrid, ExposureLabel);
            Utils.PlaceUnder(RiskRatingLabel, SeverityDataGrid, 25);
            Utils.PlaceUnder(CalculatedResultsLabel, LikelihoodDataGrid, 25);
            Utils.PlaceUnder(RiskRatingDataGrid, RiskRatingLabel);
            Utils.PlaceUnder(CalculatedResultsDataGrid, CalculatedResultsLabel);
            Utils.PlaceUnder(GraphButton, CalculatedResultsDataGrid,5);
            // The button's right edge lines up with the results grid's right edge: a grid at Left
            // 840 and 300 px wide with a 38-px button gives Left 1102.
            GraphButton.Left = CalculatedResultsDataGrid.Left + CalculatedResultsDataGrid.Width - GraphButton.Width;
        }

        /// <summary>
        /// Captions come from Utils by label code. Load calls this after the grids are filled and
        /// before SetFont, so the captions are in place when SetFont measures and positions
        /// controls.
        /// </summary>
        private void SetLabels()
        {
            Text = Utils.AppLabel("Risk Assessment Methodology", "147");
            MethodologyCloseButton.Text = Utils.AppLabel("Close", "104");
            Utils.SetText(SeverityLabel, "149");
            Utils.SetText(LikelihoodLabel, "150");
            Utils.SetText(ExposureLabel, "150b");
            Utils.SetText(RiskRatingLabel, "151");
            Utils.SetText(CalculatedResultsLabel, "152");
        }

        /// <summary>
        /// Entry point for all data. Without a database connection it shows a message and closes
        /// the form. Otherwise it fills severity first, because later grids copy its size and
        /// position. It then shows either the exposure grid (mode 3) or the results grid and graph
        /// button (mode 2), followed by the rating grid, captions and layout. Non-admins get every
        /// grid read-only; the colour and level pickers test the admin flag themselves.
        /// </summary>
        private void Methodology_Load(object sender, System.EventArgs e)
        {
            if (DBHandler.isConnectedToDB())
            {
                FillSeverityGrid();
                FillLikelihoodGrid();
                if (Globals.MethodologyParameters == 3)
                {
                    FillExposureGrid();
                    CalculatedResultsDataGrid.Visible = false;
                    CalculatedResultsLabel.Visible = false;
                    GraphButton.Visible = false;
                }
                else
                {
                    ExposureLabel.Visible = false;
                    ExposuresDataGrid.Visible = false;
                    CalculatedResultsDataGrid.Visible = true;
                    CalculatedResultsLabel.Visible = true;
                    GraphButton.Visible = true;
                }
                FillRiskRatingGrid();

                if (Globals.MethodologyParameters == 3)
                {
                    // With the results grid hidden in mode 3, the rating grid stretches to the
                    // form width less 25 px, e.g. 1175 px on a 1200-px form.
                    RiskRatingDataGrid.Width = Width - 25;
                }
                else
                {
                    FillResultsGrid();
                }
                SetLabels();
                SetFont();

                if (!Globals.CurrentUserIsAdmin)
                {
                    SeverityDataGrid.ReadOnly = true;
                    LikelihoodDataGrid.ReadOnly = true;
                    ExposuresDataGrid.ReadOnly = true;
                    RiskRatingDataGrid.ReadOnly = true;
                    CalculatedResultsDataGrid.ReadOnly = true;
                }
            }
            else
            {
                MessageBox.Show(Utils.AppMessage("1"), RAM.Properties.Resources.ApplicationTitle + " v" + RAM.Properties.Resources.ApplicationVersion);
                this.Close();
            }
        }

        /// <summary>
        /// Runs from RowLeave, so it runs for every row the user moves off, whether edited or not.
        /// The placeholder new row is skipped and counts as saved. EndEdit commits a cell still in
        /// edit mode, so the checks see its latest text. Severity must parse as an integer ("3.5"
        /// or "abc" fail) and Description must be non-empty. Assessment is required only in mode 2.
        /// Every failure shows a message and returns false.
        /// </summary>
        private bool SaveSeverity(int rowNum)
        {
            RAMTypes.RecordUpdateStateType success = RAMTypes.RecordUpdateStateType.Successful;
            int recordId = 0;
            int lastModified = 0;
            if (SeverityDataGrid.Rows[rowNum].IsNewRow)
            {
                return true;
            }
            SeverityDataGrid.EndEdit();
            int severity = 0;
            if (SeverityDataGrid.Rows[rowNum].Cells["Severity"].Value == null || SeverityDataGrid.Rows[rowNum].Cells["Severity"].Value.ToString() == "" ||
                !int.TryParse(SeverityDataGrid.Rows[rowNum].Cells["Severity"].Value.ToString(), out severity))
            {
                MessageBox.Show(Utils.AppMessage("59a"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            String assessment = "";
            if (SeverityDataGrid.Rows[rowNum].Cells["Assessment"].Value == null || SeverityDataGrid.Rows[rowNum].Cells["Assessment"].Value.ToString() == "")
            {
                if (Globals.MethodologyParameters == 2)
                {
                    MessageBox.Show(Utils.AppMessage("59b"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            else
            {
                assessment = SeverityDataGrid.Rows[rowNum].Cells["Assessment"].Value.ToString();
            }
            String description = "";
            if (SeverityDataGrid.Rows[rowNum].Cells["Description"].Value == null || SeverityDataGrid.Rows[rowNum].Cells["Description"].Value.ToString() == "")
            {
                MessageBox.Show(Utils.AppMessage("59c"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            else
            {
                description = SeverityDataGrid.Rows[rowNum].Cells["Description"].Value.ToString();
            }
            success = RAMTypes.RecordUpdateStateType.Successful;
            if (SeverityDataGrid.Rows[rowNum].Cells["Id"].Value == null)
            {
                // insertSeverity hands back the new record's Id and LastModified through its out
                // parameters. They are written into the hidden cells at the end, so the next time
                // this row is left it is updated rather than inserted again.
                success = DBHandler.insertSeverity(severity, Globals.CurrentLanguage, assessment, description, out recordId, out lastModified);
                // After a new severity in mode 2, one result row is inserted for each likelihood
                // and exposure pair, all at the first rating level returned. For example, 3
                // likelihoods and 1 exposure give 3 rows, and no exposures give none. The results
                // grid is then reloaded to show them.
                if (success == 0 && Globals.MethodologyParameters == 2)
                {
                    var likelihood = DBHandler.readLikelihood(Globals.CurrentLanguage);
                    var exposure = DBHandler.readExposures(Globals.CurrentLanguage);
                    var levelId = DBHandler.readRiskRating(Globals.CurrentLanguage).FirstOrDefault();

                    foreach(var l in likelihood)
                    {
                        foreach(var e in exposure)
                        {
                            DBHandler.insertRiskResult(severity, l.Likelihood, e.Exposure, levelId.LevelId);
                        }
                    }

                    FillResultsGrid();
                }
            }
            else
            {
                recordId = Convert.ToInt32(SeverityDataGrid.Rows[rowNum].Cells["Id"].Value);
                // The update passes the row's last-known LastModified. The value returned through
                // lastModified is written into the hidden cell below, so the next save sends the
                // fresh one.
                success = DBHandler.updateSeverity(new RAMTypes.SeverityType(recordId, Globals.CurrentLanguage, severity, assessment, description, Convert.ToInt32(SeverityDataGrid.Rows[rowNum].Cells["LastModified"].Value)), out lastModified);
            }
            if (success == RAMTypes.RecordUpdateStateType.Unsuccessful)
            {
                MessageBox.Show(String.Format(Utils.AppMessage("59"), SeverityDataGrid.Rows[rowNum].Cells["Severity"].Value.ToString()), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            else if (success == RAMTypes.RecordUpdateStateType.RecordAlreadyExists)
            {
                MessageBox.Show(String.Format(Utils.AppMessage("58"), SeverityDataGrid.Rows[rowNum].Cells["Severity"].Value.ToString()), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            else if (success == RAMTypes.RecordUpdateStateType.UpdatedByOtherUser)
            {
                MessageBox.Show(Utils.AppMessage("24"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                BeginInvoke(new MethodInvoker(FillSeverityGrid));
                return false;
            }

            // Update grid with new Id and LastModified
            SeverityDataGrid.Rows[rowNum].Cells["Id"].Value = recordId;
            SeverityDataGrid.Rows[rowNum].Cells["LastModified"].Value = lastModified;
            return true;
        }

        /// <summary>
        /// Mirrors SaveSeverity for the likelihood grid, with its own message codes. An empty
        /// Assessment outside mode 2 is saved here as "0", where severity and exposure save an
        /// empty string.
        /// </summary>
        private bool SaveLikelihood(int rowNum)
        {
            RAMTypes.RecordUpdateStateType success = RAMTypes.RecordUpdateStateType.Successful;
            int recordId = 0;
            int lastModified = 0;
            if (LikelihoodDataGrid.Rows[rowNum].IsNewRow)
            {
                return true;
            }
            LikelihoodDataGrid.EndEdit();
            int likelihood = 0;
            if (LikelihoodDataGrid.Rows[rowNum].Cells["Likelihood"].Value == null || LikelihoodDataGrid.Rows[rowNum].Cells["Likelihood"].Value.ToString() == "" ||
                !int.TryParse(LikelihoodDataGrid.Rows[rowNum].Cells["Likelihood"].Value.ToString(), out likelihood))
            {
                MessageBox.Show(Utils.AppMessage("64a"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            String assessment = "0";
            if (LikelihoodDataGrid.Rows[rowNum].Cells["Assessment"].Value == null || LikelihoodDataGrid.Rows[rowNum].Cells["Assessment"].Value.ToString() == "")
            {
                if (Globals.MethodologyParameters == 2)
                {
                    MessageBox.Show(Utils.AppMessage("64b"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            else
            {
                assessment = LikelihoodDataGrid.Rows[rowNum].Cells["Assessment"].Value.ToString();
            }
            if (LikelihoodDataGrid.Rows[rowNum].Cells["Description"].Value == null || LikelihoodDataGrid.Rows[rowNum].Cells["Description"].Value.ToString() == "")
            {
                MessageBox.Show(Utils.AppMessage("64c"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            String description = LikelihoodDataGrid.Rows[rowNum].Cells["Description"].Value.ToString();
            success = RAMTypes.RecordUpdateStateType.Successful;
            if (LikelihoodDataGrid.Rows[rowNum].Cells["Id"].Value == null)
            {
                success = DBHandler.insertLikelihood(likelihood, Globals.CurrentLanguage, assessment, description, out recordId, out lastModified);
                // For a new likelihood in mode 2, one result is added per severity and exposure
                // pair at the first rating level, then results are reloaded. For example, 4
                // severities and 1 exposure give 4 rows.
                if (success == 0 && Globals.MethodologyParameters == 2)
                {
                    var severity = DBHandler.readSeverities(Globals.CurrentLanguage);
                    var exposure = DBHandler.readExposures(Globals.CurrentLanguage);
                    var levelId = DBHandler.readRiskRating(Globals.CurrentLanguage).FirstOrDefault();

                    foreach (var s in severity)
                    {
                        foreach (var e in exposure)
                        {
                            DBHandler.insertRiskResult(s.Severity, likelihood, e.Exposure, levelId.LevelId);
                        }
                    }

                    FillResultsGrid();
                }
            }
            else
            {
                recordId = Convert.ToInt32(LikelihoodDataGrid.Rows[rowNum].Cells["Id"].Value);
                success = DBHandler.updateLikelihood(new RAMTypes.LikelihoodType(recordId, Globals.CurrentLanguage, likelihood, assessment, description, Convert.ToInt32(LikelihoodDataGrid.Rows[rowNum].Cells["LastModified"].Value)), out lastModified);
            }
            if (success == RAMTypes.RecordUpdateStateType.Unsuccessful)
            {
                MessageBox.Show(String.Format(Utils.AppMessage("64"), LikelihoodDataGrid.Rows[rowNum].Cells["Likelihood"].Value.ToString()), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            else if (success == RAMTypes.RecordUpdateStateType.RecordAlreadyExists)
            {
                MessageBox.Show(String.Format(Utils.AppMessage("63"), LikelihoodDataGrid.Rows[rowNum].Cells["Likelihood"].Value.ToString()), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            else if (success == RAMTypes.RecordUpdateStateType.UpdatedByOtherUser)
            {
                MessageBox.Show(Utils.AppMessage("24"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                BeginInvoke(new MethodInvoker(FillLikelihoodGrid));
                return false;
            }

            // Update grid with new Id and LastModified
            LikelihoodDataGrid.Rows[rowNum].Cells["Id"].Value = recordId;
            LikelihoodDataGrid.Rows[rowNum].Cells["LastModified"].Value = lastModified;
            return true;
        }

        /// <summary>
        /// Mirrors SaveSeverity for the exposure grid: the integer key, the mode-2 Assessment rule,
        /// the required Description, insert or update by Id, and a deferred refill on a conflict.
        /// </summary>
        private bool SaveExposure(int rowNum)
        {
            RAMTypes.RecordUpdateStateType success = RAMTypes.RecordUpdateStateType.Successful;
            int recordId = 0;
            int lastModified = 0;
            if (ExposuresDataGrid.Rows[rowNum].IsNewRow)
            {
                return true;
            }
            ExposuresDataGrid.EndEdit();
            int exposure = 0;
            if (ExposuresDataGrid.Rows[rowNum].Cells["Exposure"].Value == null || ExposuresDataGrid.Rows[rowNum].Cells["Exposure"].Value.ToString() == "" ||
                !int.TryParse(ExposuresDataGrid.Rows[rowNum].Cells["Exposure"].Value.ToString(), out exposure))
            {
                MessageBox.Show(Utils.AppMessage("59i"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            string assessment = "";
            if (ExposuresDataGrid.Rows[rowNum].Cells["Assessment"].Value == null || ExposuresDataGrid.Rows[rowNum].Cells["Assessment"].Value.ToString() == "")
            {
                if (Globals.MethodologyParameters == 2)
                {
                    MessageBox.Show(Utils.AppMessage("59j"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            else
            {
                assessment = ExposuresDataGrid.Rows[rowNum].Cells["Assessment"].Value.ToString();
            }
            if (ExposuresDataGrid.Rows[rowNum].Cells["Description"].Value == null || ExposuresDataGrid.Rows[rowNum].Cells["Description"].Value.ToString() == "")
            {
                MessageBox.Show(Utils.AppMessage("59k"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            String description = ExposuresDataGrid.Rows[rowNum].Cells["Description"].Value.ToString();
            success = RAMTypes.RecordUpdateStateType.Successful;
            if (ExposuresDataGrid.Rows[rowNum].Cells["Id"].Value == null)
            {
                success = DBHandler.insertExposure(exposure, Globals.CurrentLanguage, assessment, description, out recordId, out lastModified);
                if (success == 0 && Globals.MethodologyParameters == 2)
                {
                    var severities = DBHandler.readSeverities(Globals.CurrentLanguage);
                    var likelihood = DBHandler.readLikelihood(Globals.CurrentLanguage);
                    var ratings = DBHandler.readRiskRating(Globals.CurrentLanguage).FirstOrDefault();

                    foreach (var s in severities)
                    {
                        foreach (var l in likelihood)
                        {
                            DBHandler.insertRiskResult(s.Severity, l.Likelihood, exposure, ratings.LevelId);
                        }
                    }

                    FillResultsGrid();
                }
            }
            else
            {
                recordId = Convert.ToInt32(ExposuresDataGrid.Rows[rowNum].Cells["Id"].Value);
                success = DBHandler.updateExposure(new RAMTypes.ExposureType(recordId, Globals.CurrentLanguage, exposure, assessment, description, Convert.ToInt32(ExposuresDataGrid.Rows[rowNum].Cells["LastModified"].Value)), out lastModified);
            }
            if (success == RAMTypes.RecordUpdateStateType.Unsuccessful)
            {
                MessageBox.Show(String.Format(Utils.AppMessage("59h"), ExposuresDataGrid.Rows[rowNum].Cells["Exposure"].Value.ToString()), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            else if (success == RAMTypes.RecordUpdateStateType.RecordAlreadyExists)
            {
                MessageBox.Show(String.Format(Utils.AppMessage("59g"), ExposuresDataGrid.Rows[rowNum].Cells["Exposure"].Value.ToString()), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            else if (success == RAMTypes.RecordUpdateStateType.UpdatedByOtherUser)
            {
                MessageBox.Show(Utils.AppMessage("24"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                BeginInvoke(new MethodInvoker(FillExposureGrid));
                return false;
            }

            // Update grid with new Id and LastModified
            ExposuresDataGrid.Rows[rowNum].Cells["Id"].Value = recordId;
            ExposuresDataGrid.Rows[rowNum].Cells["LastModified"].Value = lastModified;
            return true;
        }

        /// <summary>
        /// Validates and saves one rating row. In mode 3, From and To must be integers; in mode 2
        /// both stay 0. Level and Description must be non-empty. Color must be hex text, parsed
        /// with the invariant culture, so "0000FF" becomes 255, the integer FillRiskRatingGrid
        /// formats back to "0000FF".
        /// </summary>
        private bool SaveRiskRating(int rowNum)
        {
            RAMTypes.RecordUpdateStateType success = RAMTypes.RecordUpdateStateType.Successful;
            int recordId = 0;
            int lastModified = 0;
            int levelId = 0;
            if (RiskRatingDataGrid.Rows[rowNum].IsNewRow)
            {
                return true;
            }
            RiskRatingDataGrid.EndEdit();
            int fromRisk = 0;
            int toRisk = 0;
            if (Globals.MethodologyParameters == 3)
            {
                if (RiskRatingDataGrid.Rows[rowNum].Cells["FromRisk"].Value == null || RiskRatingDataGrid.Rows[rowNum].Cells["FromRisk"].Value.ToString() == "" ||
                    !int.TryParse(RiskRatingDataGrid.Rows[rowNum].Cells["FromRisk"].Value.ToString(), out fromRisk))
                {
                    MessageBox.Show(Utils.AppMessage("65d"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                if (RiskRatingDataGrid.Rows[rowNum].Cells["ToRisk"].Value == null || RiskRatingDataGrid.Rows[rowNum].Cells["ToRisk"].Value.ToString() == "" ||
                    !int.TryParse(RiskRatingDataGrid.Rows[rowNum].Cells["ToRisk"].Value.ToString(), out toRisk))
                {
                    MessageBox.Show(Utils.AppMessage("65e"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            if (RiskRatingDataGrid.Rows[rowNum].Cells["Level"].Value == null || RiskRatingDataGrid.Rows[rowNum].Cells["Level"].Value.ToString() == "")
            {
                MessageBox.Show(Utils.AppMessage("65f"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            String level = RiskRatingDataGrid.Rows[rowNum].Cells["Level"].Value.ToString();
            int color = 0;
            if (RiskRatingDataGrid.Rows[rowNum].Cells["Color"].Value == null || RiskRatingDataGrid.Rows[rowNum].Cells["Color"].Value.ToString() == "" ||
                !int.TryParse(RiskRatingDataGrid.Rows[rowNum].Cells["Color"].Value.ToString(),System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out color))
            {
                MessageBox.Show(Utils.AppMessage("65g"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            if (RiskRatingDataGrid.Rows[rowNum].Cells["Description"].Value == null || RiskRatingDataGrid.Rows[rowNum].Cells["Description"].Value.ToString() == "")
            {
                MessageBox.Show(Utils.AppMessage("65h"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            String description = RiskRatingDataGrid.Rows[rowNum].Cells["Description"].Value.ToString();
            // A range may be a single value, with From equal to To. Only From above To is
            // rejected, for example 9 to 5.
            if (Globals.MethodologyParameters == 3)
            {
                // make sure that range is validated
                if (fromRisk > toRisk)
                {
                    MessageBox.Show(String.Format(Utils.AppMessage("65i"), RiskRatingDataGrid.Rows[rowNum].Cells["Level"].Value.ToString()), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                // Two ranges overlap when each starts no later than the other ends. Saving 5-9
                // against an existing 1-5 fails (5 <= 5 and 9 >= 1), so shared endpoints count as
                // overlap, while 6-9 passes. Rows whose From or To is blank or not an integer are
                // not compared, and that includes the placeholder row.
                for (int i = 0; i < RiskRatingDataGrid.RowCount; i++)
                {
                    int v1 = 0;
                    int v2 = 0;
                    if (i != rowNum && RiskRatingDataGrid.Rows[i].Cells["FromRisk"].Value != null && RiskRatingDataGrid.Rows[i].Cells["FromRisk"].Value.ToString() != "" &&
                        int.TryParse(RiskRatingDataGrid.Rows[i].Cells["FromRisk"].Value.ToString(), out v1) && RiskRatingDataGrid.Rows[i].Cells["ToRisk"].Value != null &&
                        RiskRatingDataGrid.Rows[i].Cells["ToRisk"].Value.ToString() != "" && int.TryParse(RiskRatingDataGrid.Rows[i].Cells["ToRisk"].Value.ToString(), out v2) &&
                        fromRisk <= v2 && toRisk >= v1)
                    {
                        MessageBox.Show(String.Format(Utils.AppMessage("65j"), RiskRatingDataGrid.Rows[rowNum].Cells["Level"].Value.ToString(), RiskRatingDataGrid.Rows[i].Cells["Level"].Value.ToString()), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }
            }
            success = RAMTypes.RecordUpdateStateType.Successful;
            if (RiskRatingDataGrid.Rows[rowNum].Cells["Id"].Value == null)
            {
                // A row with no LevelId is a new level and gets the highest existing id plus one,
                // e.g. 4 when the highest is 3. It is inserted with the same texts for each
                // visible language. A language is skipped when its readRiskRating result already
                // lists a current-language row with that id. The values of success, recordId and
                // lastModified are those of the last insert made in the loop.
                if (RiskRatingDataGrid.Rows[rowNum].Cells["LevelId"].Value == null)
                {
                    levelId = DBHandler.getMaxRiskLevelId() + 1;
                    var languages = DBHandler.readLanguages(Globals.CurrentLanguage).Where(l => l.Visible);
                    foreach (RAMTypes.LanguageType l in languages)
                    {
                        if (DBHandler.readRiskRating(l.Code).Count(n => n.LangCode == Globals.CurrentLanguage && n.LevelId == levelId) == 0)
                        {
                            success = DBHandler.insertRiskRating(l.Code, levelId, fromRisk, toRisk, level, color, description, out recordId, out lastModified);
                        }
                    }
                }
                else
                {
                    levelId = Convert.ToInt32(RiskRatingDataGrid.Rows[rowNum].Cells["LevelId"].Value);
                    success = DBHandler.insertRiskRating(Globals.CurrentLanguage, levelId, fromRisk, toRisk, level, color, description, out recordId, out lastModified);                    
                }
                if (success == RAMTypes.RecordUpdateStateType.Successful)
                {
                    RiskRatingDataGrid.Rows[rowNum].Cells["Id"].Value = recordId;
                    RiskRatingDataGrid.Rows[rowNum].Cells["LevelId"].Value = levelId;
                }
            }
            else
            {
                recordId = Convert.ToInt32(RiskRatingDataGrid.Rows[rowNum].Cells["Id"].Value);
                success = DBHandler.updateRiskRating(new RAMTypes.RiskRatingType(recordId, Globals.CurrentLanguage, Convert.ToInt32(RiskRatingDataGrid.Rows[rowNum].Cells["LevelId"].Value), fromRisk, toRisk, level, color, description, Convert.ToInt32(RiskRatingDataGrid.Rows[rowNum].Cells["LastModified"].Value)), out lastModified);
            }
            // LastModified is copied back only on success, so the next update sends the fresh
            // value. Id and LevelId were already set above for inserts.
            if (success == RAMTypes.RecordUpdateStateType.Successful)
            {
                RiskRatingDataGrid.Rows[rowNum].Cells["LastModified"].Value = lastModified;
            }
            if (success == RAMTypes.RecordUpdateStateType.Unsuccessful)
            {
                MessageBox.Show(String.Format(Utils.AppMessage("65k"), RiskRatingDataGrid.Rows[rowNum].Cells["Level"].Value.ToString()), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            else if (success == RAMTypes.RecordUpdateStateType.RecordAlreadyExists)
            {
                MessageBox.Show(String.Format(Utils.AppMessage("65c"), RiskRatingDataGrid.Rows[rowNum].Cells["Level"].Value.ToString()), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            else if (success == RAMTypes.RecordUpdateStateType.UpdatedByOtherUser)
            {
                MessageBox.Show(Utils.AppMessage("24"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                BeginInvoke(new MethodInvoker(FillRiskRatingGrid));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Saves the level chosen for one results row. It is called from the combo's
        /// SelectedIndexChanged, not from RowLeave. Mode 2 sends -1 as the exposure. On a conflict
        /// the results grid is reloaded directly, since no grid row event is being raised at this
        /// point.
        /// </summary>
        private bool SaveRiskResult(int rowNum)
        {
            RAMTypes.RecordUpdateStateType success = RAMTypes.RecordUpdateStateType.Successful;
            int lastModified = 0;

            int rr = rowNum;
            success = RAMTypes.RecordUpdateStateType.Successful;
            if (CalculatedResultsDataGrid.Rows[rr].Cells["Id"].Value == null)
            {
                success = DBHandler.insertRiskResult(
                    Convert.ToInt32(CalculatedResultsDataGrid.Rows[rr].Cells["Severity"].Value),
                    Convert.ToInt32(CalculatedResultsDataGrid.Rows[rr].Cells["Likelihood"].Value),
                    Globals.MethodologyParameters == 3 ? Convert.ToInt32(CalculatedResultsDataGrid.Rows[rr].Cells["Exposure"].Value) : -1,
                    Convert.ToInt32(CalculatedResultsDataGrid.Rows[rr].Cells["LevelId"].Value));
            }
            else
            {
                success = DBHandler.updateRiskResult(
                    new RAMTypes.RiskResultType(Convert.ToInt32(CalculatedResultsDataGrid.Rows[rr].Cells["Id"].Value),
                    Convert.ToInt32(CalculatedResultsDataGrid.Rows[rr].Cells["Severity"].Value),
                    Convert.ToInt32(CalculatedResultsDataGrid.Rows[rr].Cells["Likelihood"].Value),
                    Globals.MethodologyParameters == 3 ? Convert.ToInt32(CalculatedResultsDataGrid.Rows[rr].Cells["Exposure"].Value) : -1,
                    Convert.ToInt32(CalculatedResultsDataGrid.Rows[rr].Cells["LevelId"].Value),
                    Convert.ToInt32(CalculatedResultsDataGrid.Rows[rr].Cells["LastModified"].Value)), out lastModified);
            }
            if (success == RAMTypes.RecordUpdateStateType.Unsuccessful)
            {
                MessageBox.Show(Utils.AppMessage("65l"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            else if (success == RAMTypes.RecordUpdateStateType.UpdatedByOtherUser)
            {
                MessageBox.Show(Utils.AppMessage("24"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                FillResultsGrid();
                return false;
            }
            CalculatedResultsDataGrid.Rows[rr].Cells["LastModified"].Value = lastModified;
            return true;
        }

        /// <summary>
        /// Moving focus to the Close button takes it off any grid still being edited before the
        /// form goes, so that grid's leave handling can run its row save.
        /// </summary>
        private void MethodologyForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            MethodologyCloseButton.Focus();
        }

        /// <summary>
        /// Compares the key cell's text with the same column in every other row. Because the
        /// comparison is textual, "5" and "05" are not seen as equal here, although both parse to 5
        /// when saved. A null cell is never checked, and the first match shows the message with the
        /// value and stops the search.
        /// </summary>
        private void CheckDuplicateKeyValue(DataGridView dg, int rowIndex, int columnIndex, string msgCode)
        {
            string val = "";
            if (dg[columnIndex, rowIndex].Value != null)
            {
                val = dg[columnIndex, rowIndex].Value.ToString();
                for (int i = 0; i < dg.RowCount; ++i)
                {
                    if (i != rowIndex)
                    {
                        if (dg[columnIndex, i].Value != null)
                        {
                            if (dg[columnIndex, i].Value.ToString() == val)
                            {
                                MessageBox.Show(String.Format(Utils.AppMessage(msgCode), val), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                // Restoring the value raises CellValueChanged again, so the check
                                // runs once more on the restored text. An empty original is put
                                // back as an empty cell, which the RowEnter handlers leave open
                                // for another key.
                                dg[columnIndex, rowIndex].Value = origCellValue == "" ? null : origCellValue;
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only the key column is checked, and only for user edits. Message code 58 is also the one
        /// SaveSeverity shows for RecordAlreadyExists.
        /// </summary>
        private void SeverityDataGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dg = (DataGridView)sender;
            if (registerChanges)
            {
                if (dg.Columns[e.ColumnIndex].Name == "Severity")
                {
                    CheckDuplicateKeyValue(dg, e.RowIndex, e.ColumnIndex, "58");
                }
            }
        }

        private void LikelihoodDataGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dg = (DataGridView)sender;
            if (registerChanges)
            {
                if (dg.Columns[e.ColumnIndex].Name == "Likelihood")
                {
                    CheckDuplicateKeyValue(dg, e.RowIndex, e.ColumnIndex, "63");
                }
            }
        }

        private void ExposuresDataGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dg = (DataGridView)sender;
            if (registerChanges)
            {
                if (dg.Columns[e.ColumnIndex].Name == "Exposure")
                {
                    CheckDuplicateKeyValue(dg, e.RowIndex, e.ColumnIndex, "59g");
                }
            }
        }

        /// <summary>
        /// Recolours the row after any cell change, using the same blue-first hex reading as
        /// FillRiskRatingGrid. It does not consult registerChanges, so cell writes made during a
        /// fill and writes made by the colour picker trigger it too.
        /// </summary>
        private void RiskRatingDataGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (RiskRatingDataGrid.Rows[e.RowIndex].Cells["Color"].Value != null)
            {
                int red = Convert.ToInt32(RiskRatingDataGrid.Rows[e.RowIndex].Cells["Color"].Value.ToString().Substring(4, 2), 16);
                int green = Convert.ToInt32(RiskRatingDataGrid.Rows[e.RowIndex].Cells["Color"].Value.ToString().Substring(2, 2), 16);
                int blue = Convert.ToInt32(RiskRatingDataGrid.Rows[e.RowIndex].Cells["Color"].Value.ToString().Substring(0, 2), 16);
                RiskRatingDataGrid.Rows[e.RowIndex].DefaultCellStyle.ForeColor = Color.FromArgb(red, green, blue);
            }
        }

        /// <summary>
        /// Admin-only colour picker for the Color column. The placeholder new row is excluded.
        /// ShowDialog's result is not checked; after Cancel the dialog's Color is still the
        /// preselected row colour, so that same value is written back.
        /// </summary>
        private void RiskRatingDataGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (Globals.CurrentUserIsAdmin)
            {   // handle click events for only the Color column
                if (e.RowIndex >= 0 && e.ColumnIndex > -1 &&
                    RiskRatingDataGrid.Columns[e.ColumnIndex].Name == "Color" && !RiskRatingDataGrid.Rows[e.RowIndex].IsNewRow)
                {
                    ColorDialog dlg = new ColorDialog();
                    dlg.AllowFullOpen = true;
                    dlg.Color = RiskRatingDataGrid.Rows[e.RowIndex].DefaultCellStyle.ForeColor;
                    dlg.ShowDialog();
                    // ToArgb gives AARRGGBB. Dropping the first two hex digits leaves RRGGBB, and
                    // the pairs are then reversed into the blue-first form the grid stores. Pure
                    // red: FFFF0000 becomes FF0000, which is written as 0000FF.
                    string sColor = dlg.Color.ToArgb().ToString("X").Substring(2).PadLeft(6, '0');
                    RiskRatingDataGrid.Rows[e.RowIndex].Cells["Color"].Value = sColor.Substring(4, 2) + sColor.Substring(2, 2) + sColor.Substring(0, 2);
                    RiskRatingDataGrid.Rows[e.RowIndex].DefaultCellStyle.ForeColor = dlg.Color;
                }
            }
        }

        /// <summary>
        /// For user-driven changes the current row is tagged "M" and changesExist is set. Whatever
        /// the source, the row is then recoloured from the first rating row with the same LevelId.
        /// For example, a result with LevelId 2 takes rating LevelId 2's "0000FF" and turns red.
        /// With no match, the colour stays as it was.
        /// </summary>
        private void CalculatedResultsDataGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (registerChanges)
            {
                if (this.CalculatedResultsDataGrid.CurrentCell != null)
                {
                    this.CalculatedResultsDataGrid.Rows[this.CalculatedResultsDataGrid.CurrentCell.RowIndex].Tag = "M";
                    this.changesExist = true;
                }
            }
            for(int i = 0; i < RiskRatingDataGrid.RowCount; ++i)
            {
                if (RiskRatingDataGrid.Rows[i].Cells["LevelId"].Value != null &&
                    Convert.ToInt32(CalculatedResultsDataGrid.Rows[e.RowIndex].Cells["LevelId"].Value) == Convert.ToInt32(RiskRatingDataGrid.Rows[i].Cells["LevelId"].Value))
                {
                    if (RiskRatingDataGrid.Rows[i].Cells["Color"].Value != null)
                    {
                        int red = Convert.ToInt32(RiskRatingDataGrid.Rows[i].Cells["Color"].Value.ToString().Substring(4, 2), 16);
                        int green = Convert.ToInt32(RiskRatingDataGrid.Rows[i].Cells["Color"].Value.ToString().Substring(2, 2), 16);
                        int blue = Convert.ToInt32(RiskRatingDataGrid.Rows[i].Cells["Color"].Value.ToString().Substring(0, 2), 16);
                        this.CalculatedResultsDataGrid.Rows[e.RowIndex].DefaultCellStyle.ForeColor = Color.FromArgb(red, green, blue);
                    }
                    break;
                }
            }            
        }

        /// <summary>
        /// Opens the level picker over a Level cell for admins. The choices are rebuilt from the
        /// rating grid's current rows on every click, with the Level text as key and LevelId as
        /// value. Level renames typed into the rating grid therefore appear here even before they
        /// are saved.
        /// </summary>
        private void CalculatedResultsDataGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (Globals.CurrentUserIsAdmin)
            {   // handle click events for only the Level column
                if (e.RowIndex >= 0 && e.ColumnIndex == 3 && !CalculatedResultsDataGrid.Rows[e.RowIndex].IsNewRow)
                {
                    this.currentResultRow = e.RowIndex;
                    Dictionary<string, int> dict = new Dictionary<string, int>();
                    levelComboAct = false;
                    // Rows with an empty Level, such as the placeholder new row, are left out of
                    // the choices.
                    for (int i = 0; i < RiskRatingDataGrid.RowCount; ++i)
                    {
                        if (RiskRatingDataGrid.Rows[i].Cells["Level"].Value != null)
                        {
                            dict.Add(RiskRatingDataGrid.Rows[i].Cells["Level"].Value.ToString(), Convert.ToInt32(RiskRatingDataGrid.Rows[i].Cells["LevelId"].Value.ToString()));
                        }
                    }
                    // Mono's BindingSource throws over an empty dictionary, so without ratings
                    // the combo stays unbound.
                    if (dict.Count > 0)
                        RiskLevelComboBox.DataSource = new BindingSource(dict, null);
                    RiskLevelComboBox.DisplayMember = "Key";
                    RiskLevelComboBox.ValueMember = "Value";
                    // The cell rectangle is relative to the grid, while the combo belongs to the
                    // form, so the grid's position is added. A cell at 120,45 in a grid at 840,300
                    // puts the combo at 960,345, sized to the cell.
                    Rectangle rect = CalculatedResultsDataGrid.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, true);
                    RiskLevelComboBox.Left = CalculatedResultsDataGrid.Left + rect.Left;
                    RiskLevelComboBox.Top = CalculatedResultsDataGrid.Top + rect.Top;
                    RiskLevelComboBox.Width = rect.Width;
                    RiskLevelComboBox.Height = rect.Height;
                    // The row's current level is preselected while levelComboAct is still false,
                    // so this does not count as a user change.
                    RiskLevelComboBox.SelectedValue = Convert.ToInt32(CalculatedResultsDataGrid.Rows[e.RowIndex].Cells["LevelId"].Value);
                    RiskLevelComboBox.Visible = true;
                    RiskLevelComboBox.Focus();
                    levelComboAct = true;
                }
            }
        }

        /// <summary>
        /// Writes the chosen LevelId and Level into the row and saves at once. Each of the two cell
        /// writes raises CalculatedResultsDataGrid_CellValueChanged, which recolours the row from
        /// the new level.
        /// </summary>
        private void RiskLevelComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.levelComboAct)
            {
                // SelectedItem is a KeyValuePair because the combo is bound to the Dictionary
                // built in the click handler.
                KeyValuePair<string, int> selectedPair = (KeyValuePair<string, int>)RiskLevelComboBox.SelectedItem;
                CalculatedResultsDataGrid.Rows[currentResultRow].Cells["LevelId"].Value = selectedPair.Value;
                CalculatedResultsDataGrid.Rows[currentResultRow].Cells["Level"].Value = selectedPair.Key;
                SaveRiskResult(currentResultRow);
            }
        }

        private void RiskLevelComboBox_Leave(object sender, System.EventArgs e)
        {
            RiskLevelComboBox.Visible = false;
        }

        /// <summary>
        /// The combo's position was computed for the cell's place before scrolling, so it is hidden
        /// rather than left over the wrong cell.
        /// </summary>
        private void CalculatedResultsDataGrid_Scroll(object sender, ScrollEventArgs e)
        {
            RiskLevelComboBox.Visible = false;
        }

        /// <summary>
        /// Returns true only after the database delete succeeds. A row without a key value, a
        /// declined confirmation or a row that was never saved (no Id) returns false without
        /// touching the database, and the UserDeletingRow handler then cancels the removal. On
        /// success, deleteRiskResult receives a result record carrying only this severity value and
        /// LastModified, and the results grid is reloaded.
        /// </summary>
        private bool DeleteSeverityRow(DataGridView dg, int curRow)
        {
            var deleted = false;
            // do not allow the last remaining record in grid to be deleted
            if (dg.Rows.Count == 1)
            {
                return false;
            }
            if (dg.Rows[curRow].Cells["Severity"].Value != null &&
                MessageBox.Show(string.Format(Utils.AppMessage("55"), dg.Rows[curRow].Cells["Severity"].Value.ToString()), Utils.AppMessage("RAM"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes &&
                dg.Rows[curRow].Cells["Id"].Value != null)
            {
                switch (DBHandler.deleteSeverity(new RAMTypes.SeverityType(Convert.ToInt32(dg.Rows[curRow].Cells["Id"].Value), 
                Globals.CurrentLanguage, Convert.ToInt32(dg.Rows[curRow].Cells["Severity"].Value), String.Empty, String.Empty, Convert.ToInt32(dg.Rows[curRow].Cells["LastModified"].Value))))
                {
                    case RAMTypes.RecordUpdateStateType.Successful:
                        DBHandler.deleteRiskResult(new RAMTypes.RiskResultType(0, Convert.ToInt32(dg.Rows[curRow].Cells["Severity"].Value), 0, 0, 0, Convert.ToInt32(dg.Rows[curRow].Cells["LastModified"].Value)));
                        FillResultsGrid();
                        deleted = true;
                        break;
                    case RAMTypes.RecordUpdateStateType.Unsuccessful:
                        MessageBox.Show(Utils.AppMessage("56"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    case RAMTypes.RecordUpdateStateType.CannotDelete:
                        MessageBox.Show(DBHandler.getLastErrorMessage(), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    case RAMTypes.RecordUpdateStateType.UpdatedByOtherUser:
                        MessageBox.Show(Utils.AppMessage("24"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        FillSeverityGrid();
                        return false;
                }
            }
            return deleted;
        }

        /// <summary>
        /// Cancelling the event keeps the row on screen whenever the database delete did not take
        /// place.
        /// </summary>
        private void SeverityDataGrid_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            DataGridView dg = (DataGridView)sender;
            e.Cancel = !DeleteSeverityRow(dg, e.Row.Index);
        }

        /// <summary>
        /// Context-menu delete. With nothing selected, the current row is selected if it has a key
        /// value. Each selected row is deleted in the database and then removed with Rows.Remove.
        /// Rows.Remove does not raise UserDeletingRow, so the record is not deleted a second time.
        /// </summary>
        private void MenuDeleteSeverityHandler(object sender, EventArgs e)
        {
            DataGridView dg = SeverityDataGrid;
            if (dg.SelectedRows.Count == 0 && dg.CurrentRow != null && dg.CurrentRow.Cells["Severity"].Value != null)
            {
                dg.CurrentRow.Selected = true;
            }
            if (dg.SelectedRows.Count > 0)
            {
                DataGridViewSelectedRowCollection dc = dg.SelectedRows;
                for (int i = 0; i < dc.Count; ++i)
                {
                    if (dc[i].Index > -1 && dc[i].Cells["Severity"].Value != null)
                    {
                        if (DeleteSeverityRow(dg, dc[i].Index))
                        {
                            dg.Rows.Remove(dg.Rows[dc[i].Index]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A right click on a data row (not the header row) builds a new one-item menu every time
        /// and shows it at the cursor, converted to grid coordinates. A click in the row-header
        /// column (-1) is mapped to column 0 when the current cell is moved.
        /// </summary>
        private void SeverityDataGrid_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            DataGridView dg = (DataGridView)sender;
            // Right mouse button clicks on a selected cell(s) remain selected if more than one cell is selected, else
            // the row is selected.
            if (e.RowIndex != -1 && e.Button == MouseButtons.Right)
            {
                int ci = e.ColumnIndex == -1 ? 0 : e.ColumnIndex;
                if (dg.SelectedRows.Count == 0)
                {
                    dg.CurrentCell = dg.Rows[e.RowIndex].Cells[ci];
                }
                Point loc = dg.PointToClient(Cursor.Position);

                ContextMenuStrip menu = new ContextMenuStrip
                {
                    Items = { new ToolStripMenuItem(Utils.AppLabel("Delete", "136"), null, MenuDeleteSeverityHandler) }
                };
                menu.Show(dg, loc);
            }
        }

        /// <summary>
        /// Shared by the four editable grids. It records nothing during fills, because the Fill
        /// methods clear registerChanges.
        /// </summary>
        private void DataGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (registerChanges)
            {
                DataGridView dg = (DataGridView)sender;
                // save original cell value incase user modifies key value and a duplicate is detected, then it can be restored
                if (dg[e.ColumnIndex, e.RowIndex].Value == null)
                {
                    origCellValue = "";
                    return;
                }
                origCellValue = dg[e.ColumnIndex, e.RowIndex].Value.ToString();
            }
        }

        /// <summary>
        /// Every row the user leaves is saved and the boolean result is discarded. A failed save
        /// has already shown its message, and the grid keeps the entered values.
        /// </summary>
        private void SeverityDataGrid_RowLeave(object sender, DataGridViewCellEventArgs e)
        {
            SaveSeverity(e.RowIndex);
        }

        /// <summary>
        /// Same flow as DeleteSeverityRow, keyed on the Likelihood column. The cleanup record
        /// passed to deleteRiskResult carries the likelihood value in its third position.
        /// </summary>
        private bool DeleteLikelihoodRow(DataGridView dg, int curRow)
        {
            var deleted = false;
            // do not allow the last remaining record in grid to be deleted
            if (dg.Rows.Count == 1)
            {
                return false;
            }
            if (dg.Rows[curRow].Cells["Likelihood"].Value != null &&
                MessageBox.Show(string.Format(Utils.AppMessage("60"), dg.Rows[curRow].Cells["Likelihood"].Value.ToString()), Utils.AppMessage("RAM"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes &&
                    dg.Rows[curRow].Cells["Id"].Value != null)
            {
                switch (DBHandler.deleteLikelihood(new RAMTypes.LikelihoodType(Convert.ToInt32(dg.Rows[curRow].Cells["Id"].Value), Globals.CurrentLanguage, Convert.ToInt32(dg.Rows[curRow].Cells["Likelihood"].Value), String.Empty, String.Empty, Convert.ToInt32(dg.Rows[curRow].Cells["LastModified"].Value))))
                {
                    case RAMTypes.RecordUpdateStateType.Successful:
                        DBHandler.deleteRiskResult(new RAMTypes.RiskResultType(0, 0, Convert.ToInt32(dg.Rows[curRow].Cells["Likelihood"].Value), 0, 0, Convert.ToInt32(dg.Rows[curRow].Cells["LastModified"].Value)));
                        FillResultsGrid();
                        deleted = true;
                        break;
                    case RAMTypes.RecordUpdateStateType.Unsuccessful:
                        MessageBox.Show(Utils.AppMessage("61"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    case RAMTypes.RecordUpdateStateType.CannotDelete:
                        MessageBox.Show(DBHandler.getLastErrorMessage(), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    case RAMTypes.RecordUpdateStateType.UpdatedByOtherUser:
                        MessageBox.Show(Utils.AppMessage("24"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        FillLikelihoodGrid();
                        return false;
                }
            }
            return deleted;
        }

        private void LikelihoodDataGrid_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            DataGridView dg = (DataGridView)sender;
            e.Cancel = !DeleteLikelihoodRow(dg, e.Row.Index);
        }

        /// <summary>
        /// Same selection and removal steps as MenuDeleteSeverityHandler, applied to the likelihood
        /// grid and its key column.
        /// </summary>
        private void MenuDeleteLikelihoodHandler(object sender, EventArgs e)
        {
            DataGridView dg = LikelihoodDataGrid;
            if (dg.SelectedRows.Count == 0 && dg.CurrentRow != null && dg.CurrentRow.Cells["Likelihood"].Value != null)
            {
                dg.CurrentRow.Selected = true;
            }
            if (dg.SelectedRows.Count > 0)
            {
                DataGridViewSelectedRowCollection dc = dg.SelectedRows;
                for (int i = 0; i < dc.Count; ++i)
                {
                    if (dc[i].Index > -1 && dc[i].Cells["Likelihood"].Value != null)
                    {
                        if (DeleteLikelihoodRow(dg, dc[i].Index))
                        {
                            dg.Rows.Remove(dg.Rows[dc[i].Index]);
                        }
                    }
                }
            }
        }
        private void LikelihoodDataGrid_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            DataGridView dg = (DataGridView)sender;
            // Right mouse button clicks on a selected cell(s) remain selected if more than one cell is selected, else
            // the row is selected.
            if (e.RowIndex != -1 && e.Button == MouseButtons.Right)
            {
                int ci = e.ColumnIndex == -1 ? 0 : e.ColumnIndex;
                if (dg.SelectedRows.Count == 0)
                {
                    dg.CurrentCell = dg.Rows[e.RowIndex].Cells[ci];
                }
                Point loc = dg.PointToClient(Cursor.Position);

                ContextMenuStrip menu = new ContextMenuStrip
                {
                    Items = { new ToolStripMenuItem(Utils.AppLabel("Delete", "136"), null, MenuDeleteLikelihoodHandler) }
                };
                menu.Show(dg, loc);
            }
        }

        private void LikelihoodDataGrid_RowLeave(object sender, DataGridViewCellEventArgs e)
        {
            SaveLikelihood(e.RowIndex);
        }

        /// <summary>
        /// Deletes the current-language rating record identified by Id and LevelId, after the same
        /// checks and confirmation as the other delete methods. Only mode 2 reloads the results
        /// grid, since only that mode shows it.
        /// </summary>
        private bool DeleteRiskRatingRow(DataGridView dg, int curRow)
        {
            var deleted = false;
            // do not allow the last remaining record in grid to be deleted
            if (dg.Rows.Count == 1)
            {
                return false;
            }
            if (dg.Rows[curRow].Cells["Level"].Value != null &&
                MessageBox.Show(string.Format(Utils.AppMessage("65a"), dg.Rows[curRow].Cells["Level"].Value.ToString()), Utils.AppMessage("RAM"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes &&
                    dg.Rows[curRow].Cells["Id"].Value != null) {
                switch (DBHandler.deleteRating(new RAMTypes.RiskRatingType(Convert.ToInt32(dg.Rows[curRow].Cells["Id"].Value), Globals.CurrentLanguage, Convert.ToInt32(dg.Rows[curRow].Cells["LevelId"].Value), 0, 0, "", 0, "", Convert.ToInt32(dg.Rows[curRow].Cells["LastModified"].Value))))
                {
                    case RAMTypes.RecordUpdateStateType.Successful:
                        if (Globals.MethodologyParameters == 2)
                        {
                            FillResultsGrid();
                        }
                        deleted = true;
                        break;
                    case RAMTypes.RecordUpdateStateType.Unsuccessful:
                        MessageBox.Show(Utils.AppMessage("65b"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    case RAMTypes.RecordUpdateStateType.CannotDelete:
                        MessageBox.Show(DBHandler.getLastErrorMessage(), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    case RAMTypes.RecordUpdateStateType.UpdatedByOtherUser:
                        MessageBox.Show(Utils.AppMessage("24"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        FillRiskRatingGrid();
                        return false;
                }
            }
            return deleted;
        }

        private void RiskRatingDataGrid_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            DataGridView dg = (DataGridView)sender;
            e.Cancel = !DeleteRiskRatingRow(dg, e.Row.Index);
        }

        /// <summary>
        /// The mode test comes first, so in mode 2, where the grid has no FromRisk or ToRisk
        /// columns, those cells are never looked up. In mode 3 only rows with both range cells set
        /// are eligible.
        /// </summary>
        private void MenuDeleteRiskRatingHandler(object sender, EventArgs e)
        {
            DataGridView dg = RiskRatingDataGrid;
            if (dg.SelectedRows.Count == 0 && (Globals.MethodologyParameters == 2 || (dg.CurrentRow != null && dg.CurrentRow.Cells["FromRisk"].Value != null && dg.CurrentRow.Cells["ToRisk"].Value != null)))
            {
                dg.CurrentRow.Selected = true;
            }
            if (dg.SelectedRows.Count > 0)
            {
                DataGridViewSelectedRowCollection dc = dg.SelectedRows;
                for (int i = 0; i < dc.Count; ++i)
                {
                    if (Globals.MethodologyParameters == 2 || (dc[i].Index > -1 && dc[i].Cells["FromRisk"].Value != null && dc[i].Cells["ToRisk"].Value != null))
                    {
                        if (DeleteRiskRatingRow(dg, dc[i].Index))
                        {
                            dg.Rows.Remove(dg.Rows[dc[i].Index]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same right-click menu as the severity grid, wired to MenuDeleteRiskRatingHandler.
        /// </summary>
        private void RiskRatingDataGrid_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            DataGridView dg = (DataGridView)sender;
            // Right mouse button clicks on a selected cell(s) remain selected if more than one cell is selected, else
            // the row is selected.
            if (e.RowIndex != -1 && e.Button == MouseButtons.Right)
            {
                int ci = e.ColumnIndex == -1 ? 0 : e.ColumnIndex;
                if (dg.SelectedRows.Count == 0)
                {
                    dg.CurrentCell = dg.Rows[e.RowIndex].Cells[ci];
                }
                Point loc = dg.PointToClient(Cursor.Position);

                ContextMenuStrip menu = new ContextMenuStrip
                {
                    Items = { new ToolStripMenuItem(Utils.AppLabel("Delete", "136"), null, MenuDeleteRiskRatingHandler) }
                };
                menu.Show(dg, loc);
            }
        }

        /// <summary>
        /// As with the other grids, the save result is ignored; SaveRiskRating shows its own
        /// validation and database messages.
        /// </summary>
        private void RiskRatingDataGrid_RowLeave(object sender, DataGridViewCellEventArgs e)
        {
            SaveRiskRating(e.RowIndex);
        }

        /// <summary>
        /// Opens the graph form modally and reloads the results once it closes, so the grid shows
        /// what the database holds at that point.
        /// </summary>
        private void GraphButton_Click(object sender, EventArgs e)
        {
            RiskRatingGraphForm f = new RiskRatingGraphForm();
            f.ShowDialog();
            FillResultsGrid();
        }

        /// <summary>
        /// Same flow as DeleteSeverityRow, keyed on the Exposure column. The cleanup record passed
        /// to deleteRiskResult carries the exposure value in its fourth position.
        /// </summary>
        private bool DeleteExposureRow(DataGridView dg, int curRow)
        {
            var deleted = false;
            // do not allow the last remaining record in grid to be deleted
            if (dg.Rows.Count == 1)
            {
                return false;
            }
            if (dg.Rows[curRow].Cells["Exposure"].Value != null &&
                MessageBox.Show(string.Format(Utils.AppMessage("59d"), dg.Rows[curRow].Cells["Exposure"].Value.ToString()), Utils.AppMessage("RAM"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes &&
                dg.Rows[curRow].Cells["Id"].Value != null)
            {
                switch (DBHandler.deleteExposure(new RAMTypes.ExposureType(Convert.ToInt32(dg.Rows[curRow].Cells["Id"].Value), Globals.CurrentLanguage, Convert.ToInt32(dg.Rows[curRow].Cells["Exposure"].Value), "", "", Convert.ToInt32(dg.Rows[curRow].Cells["LastModified"].Value))))
                {
                    case RAMTypes.RecordUpdateStateType.Successful:
                        DBHandler.deleteRiskResult(new RAMTypes.RiskResultType(0, 0, 0, Convert.ToInt32(dg.Rows[curRow].Cells["Exposure"].Value), 0, Convert.ToInt32(dg.Rows[curRow].Cells["LastModified"].Value)));
                        FillResultsGrid();
                        deleted = true;
                        break;
                    case RAMTypes.RecordUpdateStateType.Unsuccessful:
                        MessageBox.Show(Utils.AppMessage("59e"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    case RAMTypes.RecordUpdateStateType.CannotDelete:
                        MessageBox.Show(DBHandler.getLastErrorMessage(), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    case RAMTypes.RecordUpdateStateType.UpdatedByOtherUser:
                        MessageBox.Show(Utils.AppMessage("24"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        FillExposureGrid();
                        return false;
                }
            }
            return deleted;
        }

        private void ExposuresDataGrid_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            DataGridView dg = (DataGridView)sender;
            e.Cancel = !DeleteExposureRow(dg, e.Row.Index);
        }

        private void ExposuresDataGrid_RowLeave(object sender, DataGridViewCellEventArgs e)
        {
            SaveExposure(e.RowIndex);
        }

        /// <summary>
        /// Same selection and removal steps as MenuDeleteSeverityHandler, applied to the exposure
        /// grid and its key column.
        /// </summary>
        private void MenuDeleteExposureHandler(object sender, EventArgs e)
        {
            DataGridView dg = ExposuresDataGrid;
            if (dg.SelectedRows.Count == 0 && dg.CurrentRow != null && dg.CurrentRow.Cells["Exposure"].Value != null)
            {
                dg.CurrentRow.Selected = true;
            }
            if (dg.SelectedRows.Count > 0)
            {
                DataGridViewSelectedRowCollection dc = dg.SelectedRows;
                for (int i = 0; i < dc.Count; ++i)
                {
                    if (dc[i].Index > -1 && dc[i].Cells["Exposure"].Value != null)
                    {
                        if (DeleteExposureRow(dg, dc[i].Index))
                        {
                            dg.Rows.Remove(dg.Rows[dc[i].Index]);
                        }
                    }
                }
            }
        }

        private void ExposuresDataGrid_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            DataGridView dg = (DataGridView)sender;
            // Right mouse button clicks on a selected cell(s) remain selected if more than one cell is selected, else
            // the row is selected.
            if (e.RowIndex != -1 && e.Button == MouseButtons.Right)
            {
                int ci = e.ColumnIndex == -1 ? 0 : e.ColumnIndex;
                if (dg.SelectedRows.Count == 0)
                {
                    dg.CurrentCell = dg.Rows[e.RowIndex].Cells[ci];
                }
                Point loc = dg.PointToClient(Cursor.Position);

                ContextMenuStrip menu = new ContextMenuStrip
                {
                    Items = { new ToolStripMenuItem(Utils.AppLabel("Delete", "136"), null, MenuDeleteExposureHandler) }
                };
                menu.Show(dg, loc);
            }
        }

        /// <summary>
        /// Locks the key cell of a row that already holds a value, so existing severities cannot be
        /// renumbered in place. The placeholder row stays editable, and so does a row whose key is
        /// empty, including one the duplicate check has cleared back to null.
        /// </summary>
        private void SeverityDataGrid_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            var dg = (DataGridView)sender;
            dg.Rows[e.RowIndex].Cells["Severity"].ReadOnly = dg.Rows[e.RowIndex].Cells["Severity"].Value != null && !dg.Rows[e.RowIndex].IsNewRow;
        }

        private void LikelihoodDataGrid_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            var dg = (DataGridView)sender;
            dg.Rows[e.RowIndex].Cells["Likelihood"].ReadOnly = dg.Rows[e.RowIndex].Cells["Likelihood"].Value != null && !dg.Rows[e.RowIndex].IsNewRow;
        }

        private void ExposuresDataGrid_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            var dg = (DataGridView)sender;
            dg.Rows[e.RowIndex].Cells["Exposure"].ReadOnly = dg.Rows[e.RowIndex].Cells["Exposure"].Value != null && !dg.Rows[e.RowIndex].IsNewRow;
        }

        /// <summary>
        /// Keeps the top grids sharing the form width. In mode 3 a 1200-px form gives w = (1200 -
        /// 90) / 3 = 370. With the severity grid at Left 3, likelihood starts at 3 + 370 + 31 = 404
        /// and exposure at 404 + 370 + 31 = 805. In mode 2, w = (1200 - 59) / 2 = 570 by integer
        /// division, which puts likelihood at 604.
        /// </summary>
        private void MethodologyForm_Resize(object sender, System.EventArgs e)
        {
            if (Globals.MethodologyParameters == 3)
            {
                int w = (Width - 90) / 3;
                SeverityDataGrid.Width = w;
                LikelihoodDataGrid.Left = SeverityDataGrid.Left + SeverityDataGrid.Width + 31;
                LikelihoodDataGrid.Width = w;
               LikelihoodLabel.Left = LikelihoodDataGrid.Left;
                ExposuresDataGrid.Left = LikelihoodDataGrid.Left + LikelihoodDataGrid.Width + 31;
                ExposuresDataGrid.Width = w;
                ExposureLabel.Left = ExposuresDataGrid.Left;
            }
            else
            {
                int w = (Width - 59) / 2;
                SeverityDataGrid.Width = w;
                LikelihoodDataGrid.Left = SeverityDataGrid.Left + SeverityDataGrid.Width + 31;
                LikelihoodDataGrid.Width = w;
                LikelihoodLabel.Left = LikelihoodDataGrid.Left;
            }
        }

        /// <summary>
        /// Disposes the components container when disposing, then lets the base Form dispose its
        /// child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls with starting sizes and positions, which the Fill, SetFont and
        /// Resize methods later replace, and connects each grid event to its handler. The results
        /// grid is read-only and allows no user add or delete, so its levels change only through
        /// the combo. The graph button and the combo start hidden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MethodologyForm));
            this.SeverityDataGrid = new System.Windows.Forms.DataGridView();
            this.MethodologyCloseButton = new System.Windows.Forms.Button();
            this.SeverityLabel = new System.Windows.Forms.Label();
            this.LikelihoodLabel = new System.Windows.Forms.Label();
            this.LikelihoodDataGrid = new System.Windows.Forms.DataGridView();
            this.RiskRatingLabel = new System.Windows.Forms.Label();
            this.RiskRatingDataGrid = new System.Windows.Forms.DataGridView();
            this.CalculatedResultsDataGrid = new System.Windows.Forms.DataGridView();
            this.CalculatedResultsLabel = new System.Windows.Forms.Label();
            this.RiskLevelComboBox = new System.Windows.Forms.ComboBox();
            this.GraphButton = new System.Windows.Forms.Button();
            this.ExposuresDataGrid = new System.Windows.Forms.DataGridView();
            this.ExposureLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.SeverityDataGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LikelihoodDataGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RiskRatingDataGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CalculatedResultsDataGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ExposuresDataGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // SeverityDataGrid
            // 
            this.SeverityDataGrid.AllowUserToOrderColumns = true;
            this.SeverityDataGrid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.SeverityDataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.SeverityDataGrid.Location = new System.Drawing.Point(3, 26);
            this.SeverityDataGrid.Name = "SeverityDataGrid";
            this.SeverityDataGrid.RowHeadersWidth = 25;
            this.SeverityDataGrid.Size = new System.Drawing.Size(267, 130);
            this.SeverityDataGrid.TabIndex = 2;
            this.SeverityDataGrid.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.DataGridView_CellBeginEdit);
            this.SeverityDataGrid.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.SeverityDataGrid_CellMouseDown);
            this.SeverityDataGrid.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.SeverityDataGrid_CellValueChanged);
            this.SeverityDataGrid.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.SeverityDataGrid_RowEnter);
            this.SeverityDataGrid.RowLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.SeverityDataGrid_RowLeave);
            this.SeverityDataGrid.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(this.SeverityDataGrid_UserDeletingRow);
            // 
            // MethodologyCloseButton
            // 
            this.MethodologyCloseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.MethodologyCloseButton.AutoSize = true;
            this.MethodologyCloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.MethodologyCloseButton.Location = new System.Drawing.Point(348, 347);
            this.MethodologyCloseButton.Name = "MethodologyCloseButton";
            this.MethodologyCloseButton.Size = new System.Drawing.Size(118, 29);
            this.MethodologyCloseButton.TabIndex = 12;
            this.MethodologyCloseButton.Text = "Close";
            this.MethodologyCloseButton.UseVisualStyleBackColor = true;
            // 
            // SeverityLabel
            // 
            this.SeverityLabel.AutoSize = true;
            this.SeverityLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(161)));
            this.SeverityLabel.ForeColor = System.Drawing.SystemColors.WindowText;
            this.SeverityLabel.Location = new System.Drawing.Point(0, 9);
            this.SeverityLabel.Name = "SeverityLabel";
            this.SeverityLabel.Size = new System.Drawing.Size(53, 13);
            this.SeverityLabel.TabIndex = 6;
            this.SeverityLabel.Text = "Severity";
            // 
            // LikelihoodLabel
            // 
            this.LikelihoodLabel.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.LikelihoodLabel.AutoSize = true;
            this.LikelihoodLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(161)));
            this.LikelihoodLabel.ForeColor = System.Drawing.SystemColors.WindowText;
            this.LikelihoodLabel.Location = new System.Drawing.Point(295, 10);
            this.LikelihoodLabel.Name = "LikelihoodLabel";
            this.LikelihoodLabel.Size = new System.Drawing.Size(65, 13);
            this.LikelihoodLabel.TabIndex = 7;
            this.LikelihoodLabel.Text = "Likelihood";
            // 
            // LikelihoodDataGrid
            // 
            this.LikelihoodDataGrid.AllowUserToOrderColumns = true;
            this.LikelihoodDataGrid.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.LikelihoodDataGrid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.LikelihoodDataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.LikelihoodDataGrid.Location = new System.Drawing.Point(298, 26);
            this.LikelihoodDataGrid.Name = "LikelihoodDataGrid";
            this.LikelihoodDataGrid.RowHeadersWidth = 25;
            this.LikelihoodDataGrid.Size = new System.Drawing.Size(267, 130);
            this.LikelihoodDataGrid.TabIndex = 4;
            this.LikelihoodDataGrid.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.DataGridView_CellBeginEdit);
            this.LikelihoodDataGrid.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.LikelihoodDataGrid_CellMouseDown);
            this.LikelihoodDataGrid.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.LikelihoodDataGrid_CellValueChanged);
            this.LikelihoodDataGrid.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.LikelihoodDataGrid_RowEnter);
            this.LikelihoodDataGrid.RowLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.LikelihoodDataGrid_RowLeave);
            this.LikelihoodDataGrid.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(this.LikelihoodDataGrid_UserDeletingRow);
            // 
            // RiskRatingLabel
            // 
            this.RiskRatingLabel.AutoSize = true;
            this.RiskRatingLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(161)));
            this.RiskRatingLabel.ForeColor = System.Drawing.SystemColors.WindowText;
            this.RiskRatingLabel.Location = new System.Drawing.Point(0, 183);
            this.RiskRatingLabel.Name = "RiskRatingLabel";
            this.RiskRatingLabel.Size = new System.Drawing.Size(73, 13);
            this.RiskRatingLabel.TabIndex = 9;
            this.RiskRatingLabel.Text = "Risk Rating";
            // 
            // RiskRatingDataGrid
            // 
            this.RiskRatingDataGrid.AllowUserToOrderColumns = true;
            this.RiskRatingDataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.RiskRatingDataGrid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.RiskRatingDataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.RiskRatingDataGrid.Location = new System.Drawing.Point(3, 199);
            this.RiskRatingDataGrid.Name = "RiskRatingDataGrid";
            this.RiskRatingDataGrid.RowHeadersWidth = 25;
            this.RiskRatingDataGrid.Size = new System.Drawing.Size(463, 133);
            this.RiskRatingDataGrid.TabIndex = 8;
            this.RiskRatingDataGrid.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.DataGridView_CellBeginEdit);
            this.RiskRatingDataGrid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.RiskRatingDataGrid_CellClick);
            this.RiskRatingDataGrid.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.RiskRatingDataGrid_CellMouseDown);
            this.RiskRatingDataGrid.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.RiskRatingDataGrid_CellValueChanged);
            this.RiskRatingDataGrid.RowLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.RiskRatingDataGrid_RowLeave);
            this.RiskRatingDataGrid.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(this.RiskRatingDataGrid_UserDeletingRow);
            // 
            // CalculatedResultsDataGrid
            // 
            this.CalculatedResultsDataGrid.AllowUserToAddRows = false;
            this.CalculatedResultsDataGrid.AllowUserToDeleteRows = false;
            this.CalculatedResultsDataGrid.AllowUserToOrderColumns = true;
            this.CalculatedResultsDataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.CalculatedResultsDataGrid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.CalculatedResultsDataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.CalculatedResultsDataGrid.Location = new System.Drawing.Point(495, 199);
            this.CalculatedResultsDataGrid.Name = "CalculatedResultsDataGrid";
            this.CalculatedResultsDataGrid.ReadOnly = true;
            this.CalculatedResultsDataGrid.RowHeadersWidth = 25;
            this.CalculatedResultsDataGrid.Size = new System.Drawing.Size(362, 133);
            this.CalculatedResultsDataGrid.TabIndex = 10;
            this.CalculatedResultsDataGrid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.CalculatedResultsDataGrid_CellClick);
            this.CalculatedResultsDataGrid.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.CalculatedResultsDataGrid_CellValueChanged);
            this.CalculatedResultsDataGrid.Scroll += new System.Windows.Forms.ScrollEventHandler(this.CalculatedResultsDataGrid_Scroll);
            // 
            // CalculatedResultsLabel
            // 
            this.CalculatedResultsLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.CalculatedResultsLabel.AutoSize = true;
            this.CalculatedResultsLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(161)));
            this.CalculatedResultsLabel.ForeColor = System.Drawing.SystemColors.WindowText;
            this.CalculatedResultsLabel.Location = new System.Drawing.Point(492, 183);
            this.CalculatedResultsLabel.Name = "CalculatedResultsLabel";
            this.CalculatedResultsLabel.Size = new System.Drawing.Size(113, 13);
            this.CalculatedResultsLabel.TabIndex = 11;
            this.CalculatedResultsLabel.Text = "Calculated Results";
            // 
            // RiskLevelComboBox
            // 
            this.RiskLevelComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.RiskLevelComboBox.FormattingEnabled = true;
            this.RiskLevelComboBox.Location = new System.Drawing.Point(669, 172);
            this.RiskLevelComboBox.Name = "RiskLevelComboBox";
            this.RiskLevelComboBox.Size = new System.Drawing.Size(121, 21);
            this.RiskLevelComboBox.TabIndex = 13;
            this.RiskLevelComboBox.Visible = false;
            this.RiskLevelComboBox.SelectedIndexChanged += new System.EventHandler(this.RiskLevelComboBox_SelectedIndexChanged);
            this.RiskLevelComboBox.Leave += new System.EventHandler(this.RiskLevelComboBox_Leave);
            // 
            // GraphButton
            // 
            this.GraphButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.GraphButton.Image = ((System.Drawing.Image)(resources.GetObject("GraphButton.Image")));
            this.GraphButton.Location = new System.Drawing.Point(819, 339);
            this.GraphButton.Margin = new System.Windows.Forms.Padding(1);
            this.GraphButton.Name = "GraphButton";
            this.GraphButton.Size = new System.Drawing.Size(38, 38);
            this.GraphButton.TabIndex = 19;
            this.GraphButton.UseVisualStyleBackColor = true;
            this.GraphButton.Visible = false;
            this.GraphButton.Click += new System.EventHandler(this.GraphButton_Click);
            // 
            // ExposuresDataGrid
            // 
            this.ExposuresDataGrid.AllowUserToOrderColumns = true;
            this.ExposuresDataGrid.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.ExposuresDataGrid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.ExposuresDataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.ExposuresDataGrid.Location = new System.Drawing.Point(590, 26);
            this.ExposuresDataGrid.Name = "ExposuresDataGrid";
            this.ExposuresDataGrid.RowHeadersWidth = 25;
            this.ExposuresDataGrid.Size = new System.Drawing.Size(267, 130);
            this.ExposuresDataGrid.TabIndex = 6;
            this.ExposuresDataGrid.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.DataGridView_CellBeginEdit);
            this.ExposuresDataGrid.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.ExposuresDataGrid_CellMouseDown);
            this.ExposuresDataGrid.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.ExposuresDataGrid_CellValueChanged);
            this.ExposuresDataGrid.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.ExposuresDataGrid_RowEnter);
            this.ExposuresDataGrid.RowLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.ExposuresDataGrid_RowLeave);
            this.ExposuresDataGrid.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(this.ExposuresDataGrid_UserDeletingRow);
            // 
            // ExposureLabel
            // 
            this.ExposureLabel.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.ExposureLabel.AutoSize = true;
            this.ExposureLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(161)));
            this.ExposureLabel.ForeColor = System.Drawing.SystemColors.WindowText;
            this.ExposureLabel.Location = new System.Drawing.Point(587, 10);
            this.ExposureLabel.Name = "ExposureLabel";
            this.ExposureLabel.Size = new System.Drawing.Size(59, 13);
            this.ExposureLabel.TabIndex = 16;
            this.ExposureLabel.Text = "Exposure";
            // 
            // MethodologyForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(860, 387);
            this.Controls.Add(this.ExposuresDataGrid);
            this.Controls.Add(this.ExposureLabel);
            this.Controls.Add(this.GraphButton);
            this.Controls.Add(this.RiskLevelComboBox);
            this.Controls.Add(this.CalculatedResultsDataGrid);
            this.Controls.Add(this.CalculatedResultsLabel);
            this.Controls.Add(this.RiskRatingDataGrid);
            this.Controls.Add(this.RiskRatingLabel);
            this.Controls.Add(this.LikelihoodDataGrid);
            this.Controls.Add(this.LikelihoodLabel);
            this.Controls.Add(this.SeverityLabel);
            this.Controls.Add(this.MethodologyCloseButton);
            this.Controls.Add(this.SeverityDataGrid);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MethodologyForm";
            this.Text = "Risk Assessment Methodology";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MethodologyForm_FormClosing);
            this.Load += new System.EventHandler(this.Methodology_Load);
            this.Resize += new System.EventHandler(this.MethodologyForm_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.SeverityDataGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LikelihoodDataGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RiskRatingDataGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CalculatedResultsDataGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ExposuresDataGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
