/*
 * Edits a multilingual catalogue of hazards, and for the selected hazard its factors and measures,
 * writing each cell change straight to the database through DBHandler. FillGrid builds the columns
 * and loads the hazards, then FillDetails loads the two detail grids for the current hazard row
 * and reloads them when another hazard becomes current. CellBeginEdit keeps the cell's old text in
 * origCellValue, and CellValueChanged sends the new value to SaveName for name columns or to
 * SaveMeasureDetails for category and legislation columns. The registerChanges flag shared by all
 * handlers keeps the form's own grid writes from being saved. Row deletion by the UserDeletingRow
 * event or the context menu goes through DeleteRow, which removes every language record of the row
 * in one transaction.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace RAM
{
    /// <summary>
    /// The hazards catalogue: hazards, and for the current hazard its factors and its measures,
    /// one name column per language. Each grid keeps its hidden id column (HazardId, FactorId,
    /// MeasureId) last; each name cell's Tag holds its record's LastModified stamp.
    /// </summary>
    public partial class HazardsForm : Form
    {
        /// <summary>
        /// Text of the cell when its edit began, with null stored as ""; SaveName compares it with
        /// the new text to choose insert, update or delete, and both save methods write it back
        /// when a save is refused.
        /// </summary>
        private string origCellValue = "";
        /// <summary>
        /// While false, the edit handlers ignore events, so loading a grid or writing a value back
        /// does not reach the database.
        /// </summary>
        private bool registerChanges;
        /// <summary>
        /// HazardId of the hazard whose factors and measures are shown; 0 when the current row holds
        /// no saved hazard.
        /// </summary>
        private int currentHazardId;
        /// <summary>
        /// The languages with a name column, in column order: the current language, the other
        /// visible languages, then the file languages not among them.
        /// </summary>
        private List<RAMTypes.LanguageType> langs = new List<RAMTypes.LanguageType>();
        /// <summary>
        /// CategoryId by the name the category column offers.
        /// </summary>
        private Dictionary<string, int> categories = new Dictionary<string, int>();

        public HazardsForm()
        {
            InitializeComponent();
            // The same Utils behaviours are set up on all three grids before any column or row
            // exists.
            Utils.KeepNewRowEntries(HazardsDataGrid, FactorsDataGrid, MeasuresDataGrid);
            Utils.RaiseUserDeletingRowOnDeleteKey(HazardsDataGrid, FactorsDataGrid, MeasuresDataGrid);
            // Under Mono the category cell's first edit reads the form's BindingContext, and its
            // lazy creation rebinds the grids, which moves the current cell away in the middle of
            // BeginEdit. Created here, before any edit, as .NET would create it when first read.
            BindingContext = new BindingContext();
        }

        /// <summary>
        /// Rebuilds all three grids from nothing: language columns, measure detail columns, hidden
        /// id columns, then hazard rows and the details of the current hazard. registerChanges
        /// stays false throughout and is set true only at the end, so Rows.Add and the cell writes
        /// here never reach the save handlers.
        /// </summary>
        private void FillGrid()
        {
            registerChanges = false;
            // The sort key is 0 for the current language and DisplayOrder for the others, so with
            // DisplayOrder A=1, B=2, C=3 and C current the keys are 1, 2, 0 and the order is C, A,
            // B.
            langs = Globals.AllLangs.Where(l => l.Visible).OrderBy(l => l.Code == Globals.CurrentLanguage ? 0 : l.DisplayOrder).ToList();
            // File languages whose code is already present are skipped, and the rest are sorted on
            // their own, so they follow the first group.
            langs.AddRange(Globals.AllFileLangs.Where(l => l.Visible && !langs.Any(l2 => l2.Code == l.Code)).OrderBy(l => l.Code == Globals.CurrentLanguage ? 0 : l.DisplayOrder).ToList());

            foreach (DataGridView dg in new DataGridView[] { HazardsDataGrid, FactorsDataGrid, MeasuresDataGrid })
            {
                // Each name column is named by its language code, which is how records are matched
                // to cells as Cells[LangCode].
                dg.Rows.Clear();
                dg.Columns.Clear();
                foreach (RAMTypes.LanguageType l in langs)
                {
                    // Columns.Add returns the new column's index, used to set its width in the
                    // same statement.
                    dg.Columns[dg.Columns.Add(l.Code, l.Name)].Width = 200;
                }
            }
            // A measure's category is one for all its languages; its legislation is per language.
            DataGridViewComboBoxColumn categoryColumn = new DataGridViewComboBoxColumn { Name = "Category", HeaderText = Utils.AppLabel("Category", "93a"), Width = 200 };
            categories.Clear();
            foreach (RAMTypes.MeasureCategoryType mc in DBHandler.readMeasureCategories(Globals.CurrentLanguage))
            {
                // A second category with an already listed name is skipped, so the name maps to
                // the first CategoryId and the combo items match the dictionary keys one to one.
                if (!categories.ContainsKey(mc.Name))
                {
                    categories.Add(mc.Name, mc.CategoryId);
                    categoryColumn.Items.Add(mc.Name);
                }
            }
            // The measures grid ends up as name columns, Category, one Legislation column per
            // language, then the hidden MeasureId.
            MeasuresDataGrid.Columns.Add(categoryColumn);
            foreach (RAMTypes.LanguageType l in langs)
            {
                MeasuresDataGrid.Columns[MeasuresDataGrid.Columns.Add("Legislation" + l.Code, Utils.AppLabel("Legislation", "93c") + " (" + l.Name + ")")].Width = 200;
            }
            foreach (DataGridView dg in new DataGridView[] { HazardsDataGrid, FactorsDataGrid, MeasuresDataGrid })
            {
                // The id column is added last and hidden; its name from IdColumn is also the key
                // the load and save methods use to reach it.
                dg.Columns.Add(IdColumn(dg), IdColumn(dg));
                dg.Columns[IdColumn(dg)].Visible = false;
            }

            // Starting at -1 makes the first record open a row, since it differs from the first
            // HazardId read.
            int rowIndex = -1;
            int hazardId = -1;
            // Rows of one hazard arrive together (ordered by HazardId); a new row starts when it changes.
            foreach (RAMTypes.HazardType h in DBHandler.readAllHazards())
            {
                // Records in a language without a column are skipped; Columns[name] gives null for
                // an unknown name.
                if (HazardsDataGrid.Columns[h.LangCode] != null)
                {
                    if (h.HazardId != hazardId)
                    {
                        rowIndex = HazardsDataGrid.Rows.Add();
                        HazardsDataGrid.Rows[rowIndex].Cells["HazardId"].Value = h.HazardId;
                    }
                    HazardsDataGrid.Rows[rowIndex].Cells[h.LangCode].Value = h.Name;
                    // LastModified is kept as text in the Tag; the save and delete paths read it
                    // back with Convert.ToInt32 and pass it with the record, and a non-null Tag is
                    // what marks a language as saved.
                    HazardsDataGrid.Rows[rowIndex].Cells[h.LangCode].Tag = h.LastModified.ToString();
                    hazardId = h.HazardId;
                }
            }
            // FillDetails restores the flag it finds, so registration stays off until the next
            // line.
            FillDetails();
            registerChanges = true;
        }

        /// <summary>
        /// Loads the factors and measures of the hazard in the current row of the hazards grid.
        /// Without a saved hazard both grids are empty and disabled.
        /// </summary>
        private void FillDetails()
        {
            // The flag is restored rather than set true, because FillGrid calls this while
            // registration must stay off.
            bool register = registerChanges;
            registerChanges = false;
            // Set before the reads below, which take it as the parent hazard.
            currentHazardId = SelectedHazardId();
            FactorsDataGrid.Rows.Clear();
            MeasuresDataGrid.Rows.Clear();

            int rowIndex = -1;
            int lastId = -1;
            // As in FillGrid, a new row starts whenever FactorId changes, so the records of one
            // factor are expected one after another.
            foreach (RAMTypes.HazardFactorType f in DBHandler.readAllHazardFactors(currentHazardId))
            {
                if (FactorsDataGrid.Columns[f.LangCode] != null)
                {
                    if (f.FactorId != lastId)
                    {
                        rowIndex = FactorsDataGrid.Rows.Add();
                        FactorsDataGrid.Rows[rowIndex].Cells["FactorId"].Value = f.FactorId;
                    }
                    FactorsDataGrid.Rows[rowIndex].Cells[f.LangCode].Value = f.Name;
                    FactorsDataGrid.Rows[rowIndex].Cells[f.LangCode].Tag = f.LastModified.ToString();
                    lastId = f.FactorId;
                }
            }
            // Reset so the first measure always opens a row; rowIndex is reused as it is always
            // set before use.
            lastId = -1;
            foreach (RAMTypes.HazardMeasureType m in DBHandler.readAllHazardMeasures(currentHazardId))
            {
                if (MeasuresDataGrid.Columns[m.LangCode] != null)
                {
                    if (m.MeasureId != lastId)
                    {
                        rowIndex = MeasuresDataGrid.Rows.Add();
                        MeasuresDataGrid.Rows[rowIndex].Cells["MeasureId"].Value = m.MeasureId;
                        // Reverse lookup of the category name; for an id not in the dictionary the
                        // default pair has a null Key, leaving the combo cell empty.
                        MeasuresDataGrid.Rows[rowIndex].Cells["Category"].Value = categories.FirstOrDefault(c => c.Value == m.CategoryId).Key;
                    }
                    MeasuresDataGrid.Rows[rowIndex].Cells[m.LangCode].Value = m.Name;
                    MeasuresDataGrid.Rows[rowIndex].Cells[m.LangCode].Tag = m.LastModified.ToString();
                    // Legislation is stored per language, next to that language's name.
                    MeasuresDataGrid.Rows[rowIndex].Cells["Legislation" + m.LangCode].Value = m.Legislation;
                    lastId = m.MeasureId;
                }
            }
            // With currentHazardId 0 (no current row, or a new unsaved row) there is no parent for
            // factors or measures, so both grids are disabled.
            FactorsDataGrid.Enabled = currentHazardId > 0;
            MeasuresDataGrid.Enabled = currentHazardId > 0;
            registerChanges = register;
        }

        /// <summary>
        /// Reads the hidden HazardId of the current row; no current row, an empty cell or a non-int
        /// value all give 0.
        /// </summary>
        private int SelectedHazardId()
        {
            return (HazardsDataGrid.CurrentRow == null ? null : HazardsDataGrid.CurrentRow.Cells["HazardId"].Value as int?) ?? 0;
        }

        /// <summary>
        /// Maps a grid to its hidden id column; any grid that is neither hazards nor factors falls
        /// to MeasureId.
        /// </summary>
        private string IdColumn(DataGridView dg)
        {
            return dg == HazardsDataGrid ? "HazardId" : dg == FactorsDataGrid ? "FactorId" : "MeasureId";
        }

        /// <summary>
        /// Gives -1 when no category is chosen or its name is not in the dictionary; that -1 is
        /// what the insert and update calls receive.
        /// </summary>
        private int CategoryOf(DataGridViewRow row)
        {
            int categoryId;
            return row.Cells["Category"].Value != null && categories.TryGetValue(row.Cells["Category"].Value.ToString(), out categoryId) ? categoryId : -1;
        }

        private string LegislationOf(DataGridViewRow row, string lang)
        {
            // An empty legislation cell is passed on as "".
            return row.Cells["Legislation" + lang].Value == null ? "" : row.Cells["Legislation" + lang].Value.ToString();
        }

        /// <summary>
        /// Runs after FillGrid, since it sizes the columns FillGrid created.
        /// </summary>
        private void SetFont()
        {
            Utils.SetFont(this);

            foreach (DataGridView dg in new DataGridView[] { HazardsDataGrid, FactorsDataGrid, MeasuresDataGrid })
            {
                dg.EnableHeadersVisualStyles = false;
                dg.ColumnHeadersDefaultCellStyle.ForeColor = Color.Blue;
                dg.ColumnHeadersDefaultCellStyle.Font = new Font(dg.Font, FontStyle.Bold);
                foreach (DataGridViewColumn c in dg.Columns)
                {
                    int headerTxtWidth = TextRenderer.MeasureText(c.HeaderText, dg.ColumnHeadersDefaultCellStyle.Font).Width;
                    // A column narrower than its bold header is widened with 10 pixels to spare: a
                    // 230 pixel header in a 200 pixel column gives 240.
                    if (c.Width < headerTxtWidth)
                    {
                        c.Width = headerTxtWidth + 10;
                    }
                }
            }
        }

        private void SetLabels()
        {
            this.Text = Utils.AppLabel("Hazards", "17");
            HazardsLabel.Text = Utils.AppLabel("Hazards", "17");
            FactorsLabel.Text = Utils.AppLabel("Hazardous Factors", "129a");
            MeasuresLabel.Text = Utils.AppLabel("Risk Control Measures", "129");
            HazardsCloseButton.Text = Utils.AppLabel("Close", "104");
        }

        private void HazardsForm_Load(object sender, EventArgs e)
        {
            // Without a database connection nothing is loaded; the form shows the message and
            // closes.
            if (DBHandler.isConnectedToDB())
            {
                FillGrid();
                SetLabels();
                SetFont();
            }
            else
            {
                MessageBox.Show(Utils.AppMessage("1"),
                                Properties.Resources.ApplicationTitle + " v" + RAM.Properties.Resources.ApplicationVersion);
                Close();
            }
        }

        private void HazardsDataGrid_CurrentCellChanged(object sender, EventArgs e)
        {
            // Fires on every cell move; only a move to a row with a different hazard id reloads
            // the details, so moving across columns of one row does not.
            if (registerChanges && SelectedHazardId() != currentHazardId)
            {
                FillDetails();
            }
        }

        private void DataGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Captured only while registering, so edits begun during loading leave the saved value
            // alone.
            if (registerChanges)
            {
                DataGridView dg = (DataGridView)sender;
                origCellValue = dg[e.ColumnIndex, e.RowIndex].Value == null ? "" : dg[e.ColumnIndex, e.RowIndex].Value.ToString();
            }
        }

        private void DataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex -1 is the header row, which holds no record.
            if (registerChanges && e.RowIndex > -1)
            {
                // Cleared so the handler's own writes to the grids do not call it again.
                registerChanges = false;
                DataGridView dg = (DataGridView)sender;
                // Language columns are named by code; any other edited column can only be a
                // measure's Category or Legislation column.
                if (langs.Any(l => l.Code == dg.Columns[e.ColumnIndex].Name))
                {
                    SaveName(dg, e.ColumnIndex, e.RowIndex);
                }
                else
                {
                    SaveMeasureDetails(e.ColumnIndex, e.RowIndex);
                }
                registerChanges = true;
            }
        }

        /// <summary>
        /// Empty to text inserts, text to text updates, and text to empty deletes the record of the
        /// cell's language. A new row gets its id from the database maximum plus one; factors and
        /// measures are numbered per hazard.
        /// </summary>
        private void SaveName(DataGridView dg, int col, int rowIndex)
        {
            // Reads the row, cell, language and new text; a null value is treated as "" like
            // origCellValue.
            DataGridViewRow row = dg.Rows[rowIndex];
            DataGridViewCell cell = row.Cells[col];
            string lang = dg.Columns[col].Name;
            string cellVal = cell.Value == null ? "" : cell.Value.ToString();
            // A non-empty name must be unique within its language column of this grid, the edited
            // row excepted; a clash restores the old text while registerChanges is off, so the
            // restore is not saved.
            for (int r = 0; cellVal != "" && r < dg.RowCount; r++)
            {
                if (r != rowIndex && dg[col, r].Value != null && dg[col, r].Value.ToString() == cellVal)
                {
                    MessageBox.Show(string.Format(Utils.AppMessage(dg == HazardsDataGrid ? "43" : dg == FactorsDataGrid ? "48" : "53"), cellVal), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    cell.Value = origCellValue;
                    return;
                }
            }

            int id;
            // A row without an id is new: it takes the database maximum plus one, e.g. 7 gives 8,
            // and keeps it in the hidden cell so the row's other languages reuse it.
            if (row.Cells[IdColumn(dg)].Value == null || row.Cells[IdColumn(dg)].Value.ToString() == "")
            {
                id = (dg == HazardsDataGrid ? DBHandler.getMaxHazardId() : dg == FactorsDataGrid ? DBHandler.getMaxHazardFactorId(currentHazardId) : DBHandler.getMaxHazardMeasureId(currentHazardId)) + 1;
                row.Cells[IdColumn(dg)].Value = id;
            }
            else
            {
                id = (int)row.Cells[IdColumn(dg)].Value;
            }

            RAMTypes.RecordUpdateStateType state;
            int newTS = 0;
            // Empty to text inserts; text to text with a stamp in the Tag updates; text to empty
            // with a stamp deletes. Any other case, such as empty to empty, returns without a
            // database call.
            if (origCellValue == "" && cellVal != "")
            {
                if (dg == HazardsDataGrid)
                    state = DBHandler.insertHazard(id, lang, cellVal, out newTS);
                else if (dg == FactorsDataGrid)
                    state = DBHandler.insertHazardFactor(currentHazardId, id, lang, cellVal, out newTS);
                else
                    state = DBHandler.insertHazardMeasure(currentHazardId, id, lang, cellVal, CategoryOf(row), LegislationOf(row, lang), out newTS);
            }
            else if (origCellValue != "" && cellVal != "" && cell.Tag != null)
            {
                // The stamp read when the record was loaded or last saved goes along with the
                // update.
                int ts = Convert.ToInt32(cell.Tag);
                if (dg == HazardsDataGrid)
                    state = DBHandler.updateHazard(new RAMTypes.HazardType(id, lang, cellVal, ts), out newTS);
                else if (dg == FactorsDataGrid)
                    state = DBHandler.updateHazardFactor(new RAMTypes.HazardFactorType(currentHazardId, id, lang, cellVal, ts), out newTS);
                else
                    state = DBHandler.updateHazardMeasure(new RAMTypes.HazardMeasureType(currentHazardId, id, lang, cellVal, CategoryOf(row), "", LegislationOf(row, lang), ts), out newTS);
            }
            else if (origCellValue != "" && cellVal == "" && cell.Tag != null)
            {
                // DeleteRecord chooses the delete call by grid; the stamp from the Tag goes with
                // it.
                state = DeleteRecord(dg, id, lang, origCellValue, Convert.ToInt32(cell.Tag));
                if (state != RAMTypes.RecordUpdateStateType.Successful)
                {
                    // deleteHazard leaves its transaction open for the caller when it deletes nothing.
                    DBHandler.rollbackTransaction();
                }
            }
            else
            {
                return;
            }

            switch (state)
            {
                case RAMTypes.RecordUpdateStateType.Successful:
                    // After a delete the Tag is cleared so the language counts as unsaved;
                    // otherwise it takes the new stamp for the next update.
                    cell.Tag = cellVal == "" ? null : (object)newTS;
                    if (dg == MeasuresDataGrid && cellVal == "")
                    {
                        // The legislation of a deleted measure language is cleared in the grid as
                        // well, with registration off so nothing is saved.
                        row.Cells["Legislation" + lang].Value = null;
                    }
                    if (dg == HazardsDataGrid)
                    {
                        // A new hazard can now take factors and measures; deleting its last
                        // language took them away.
                        FillDetails();
                    }
                    break;
                case RAMTypes.RecordUpdateStateType.Unsuccessful:
                    // The message depends on whether a delete or an insert or update failed; the
                    // old text is then restored.
                    MessageBox.Show(cellVal == "" ? Utils.AppMessage(dg == HazardsDataGrid ? "41" : dg == FactorsDataGrid ? "46" : "51")
                                                  : Utils.AppMessage(dg == HazardsDataGrid ? "44" : dg == FactorsDataGrid ? "49" : "54"),
                                    Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    cell.Value = origCellValue;
                    break;
                case RAMTypes.RecordUpdateStateType.RecordAlreadyExists:
                    MessageBox.Show(string.Format(Utils.AppMessage(dg == HazardsDataGrid ? "43" : dg == FactorsDataGrid ? "48" : "53"), cellVal), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    cell.Value = origCellValue;
                    break;
                case RAMTypes.RecordUpdateStateType.CannotDelete:
                    MessageBox.Show(DBHandler.getLastErrorMessage(), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    cell.Value = origCellValue;
                    break;
                // Another user changed the record, so the grid is reloaded: the whole form for a
                // hazard, only the details for a factor or measure.
                case RAMTypes.RecordUpdateStateType.UpdatedByOtherUser:
                    MessageBox.Show(Utils.AppMessage("24"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    if (dg == HazardsDataGrid)
                        FillGrid();
                    else
                        FillDetails();
                    break;
            }
        }

        /// <summary>
        /// A category change goes to every language record of a saved measure; a legislation change
        /// goes to the record of its language. Before the measure has such a record, the value stays
        /// in the grid and the insert of its name takes it.
        /// </summary>
        private void SaveMeasureDetails(int col, int rowIndex)
        {
            DataGridViewRow row = MeasuresDataGrid.Rows[rowIndex];
            string colName = MeasuresDataGrid.Columns[col].Name;
            // Picks the first language in column order that has a saved name and fits the column:
            // for Category any saved language, for Legislation only the column's own. Editing the
            // legislation of an unsaved language yields null.
            RAMTypes.LanguageType savedLang = langs.FirstOrDefault(l => row.Cells[l.Code].Tag != null && (colName == "Category" || colName == "Legislation" + l.Code));
            if (savedLang == null)
            {
                return;
            }
            DataGridViewCell nameCell = row.Cells[savedLang.Code];
            RAMTypes.RecordUpdateStateType state;
            // A row with a saved name already has its MeasureId and a non-null name, so the cast
            // and ToString hold.
            RAMTypes.HazardMeasureType hazardMeasure = new RAMTypes.HazardMeasureType(currentHazardId, (int)row.Cells["MeasureId"].Value, savedLang.Code, nameCell.Value.ToString(),
                                                                                      CategoryOf(row), "", LegislationOf(row, savedLang.Code), Convert.ToInt32(nameCell.Tag));
            if (colName == "Category")
            {
                // LangCode is cleared, so the category update is not tied to the chosen language.
                hazardMeasure.LangCode = "";
                state = DBHandler.updateHazardMeasureCategory(hazardMeasure);
            }
            else
            {
                int newTS;
                state = DBHandler.updateHazardMeasure(hazardMeasure, out newTS);
                if (state == RAMTypes.RecordUpdateStateType.Successful)
                {
                    // The new stamp replaces the one in the name cell, so the next save of that
                    // name or legislation sends the current stamp.
                    nameCell.Tag = newTS;
                }
            }
            switch (state)
            {
                case RAMTypes.RecordUpdateStateType.Unsuccessful:
                    MessageBox.Show(Utils.AppMessage("54"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // An empty old value goes back as null, not "", which is not among the
                    // category column's items.
                    row.Cells[col].Value = origCellValue == "" ? null : origCellValue;
                    break;
                case RAMTypes.RecordUpdateStateType.UpdatedByOtherUser:
                    MessageBox.Show(Utils.AppMessage("24"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // Details are reloaded from the database to show the other user's change.
                    FillDetails();
                    break;
            }
        }

        /// <summary>
        /// Builds the record for the grid's delete call from key, language, name and stamp; a
        /// measure gets -1 as category and empty texts for its other fields.
        /// </summary>
        private RAMTypes.RecordUpdateStateType DeleteRecord(DataGridView dg, int id, string lang, string name, int lastModified)
        {
            if (dg == HazardsDataGrid)
                return DBHandler.deleteHazard(new RAMTypes.HazardType(id, lang, name, lastModified));
            if (dg == FactorsDataGrid)
                return DBHandler.deleteHazardFactor(new RAMTypes.HazardFactorType(currentHazardId, id, lang, name, lastModified));
            return DBHandler.deleteHazardMeasure(new RAMTypes.HazardMeasureType(currentHazardId, id, lang, name, -1, "", "", lastModified));
        }

        private void HazardsForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Moving focus off the grids lets a cell still in edit finish it, so its change passes
            // through CellValueChanged.
            HazardsCloseButton.Focus();
        }

        /// <summary>
        /// Deletes every language record of the row's hazard, factor or measure in one transaction;
        /// the last language of a hazard takes its factors and measures with it. Returns false when
        /// the row was never saved, the record is used by an assessment, the user declines, or a
        /// delete fails.
        /// </summary>
        bool DeleteRow(DataGridView dg, int curRow)
        {
            DataGridViewRow row = dg.Rows[curRow];
            // A row that was never saved has no id and nothing in the database to delete.
            if (row.Cells[IdColumn(dg)].Value == null)
            {
                return false;
            }
            int id = (int)row.Cells[IdColumn(dg)].Value;
            // A record in use is refused with the database's message before the user is asked.
            if (dg == HazardsDataGrid ? DBHandler.hazardIsUsed(id)
                : dg == FactorsDataGrid ? DBHandler.hazardFactorIsUsed(currentHazardId, id)
                : DBHandler.hazardMeasureIsUsed(currentHazardId, id))
            {
                MessageBox.Show(DBHandler.getLastErrorMessage(), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            if (MessageBox.Show(Utils.AppMessage(dg == HazardsDataGrid ? "40" : dg == FactorsDataGrid ? "45" : "50"), Utils.AppMessage("RAM"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return false;
            }
            // All language deletes share this transaction, so a failure on any language leaves
            // every language in place.
            DBHandler.beginCollectiveTransaction();
            foreach (RAMTypes.LanguageType l in langs)
            {
                // Only languages with a stamp in their Tag have a record to delete.
                if (row.Cells[l.Code].Tag != null)
                {
                    RAMTypes.RecordUpdateStateType state = DeleteRecord(dg, id, l.Code, row.Cells[l.Code].Value.ToString(), Convert.ToInt32(row.Cells[l.Code].Tag));
                    if (state != RAMTypes.RecordUpdateStateType.Successful)
                    {
                        // Rolls back the deletes already done for this row before reporting.
                        DBHandler.rollbackTransaction();
                        if (state == RAMTypes.RecordUpdateStateType.UpdatedByOtherUser)
                        {
                            MessageBox.Show(Utils.AppMessage("24"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            // The whole form is reloaded, factors and measures included.
                            FillGrid();
                        }
                        else
                        {
                            MessageBox.Show(state == RAMTypes.RecordUpdateStateType.CannotDelete ? DBHandler.getLastErrorMessage()
                                            : Utils.AppMessage(dg == HazardsDataGrid ? "41" : dg == FactorsDataGrid ? "46" : "51"),
                                            Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        return false;
                    }
                }
            }
            // Reached only when every saved language was deleted.
            DBHandler.commitTransaction();
            return true;
        }

        private void DataGridView_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            // When DeleteRow returns false the grid keeps the row; when true the grid removes it.
            e.Cancel = !DeleteRow((DataGridView)sender, e.Row.Index);
        }

        private void MenuDeleteHandler(object sender, EventArgs e)
        {
            // The grid comes from the menu item's Tag, set when DataGridView_CellMouseDown built
            // the menu.
            DataGridView dg = (DataGridView)((ToolStripItem)sender).Tag;

            // With no row selected, the current row is selected if it holds a saved record, so the
            // menu acts on it.
            if (dg.SelectedRows.Count == 0 && dg.CurrentRow != null && dg.CurrentRow.Cells[IdColumn(dg)].Value != null)
            {
                dg.CurrentRow.Selected = true;
            }
            // The selection is copied to a list first, because removing rows changes SelectedRows
            // during the loop.
            foreach (DataGridViewRow row in dg.SelectedRows.Cast<DataGridViewRow>().ToList())
            {
                // Rows without an id are skipped; a row leaves the grid only after its records are
                // deleted.
                if (row.Index > -1 && row.Cells[IdColumn(dg)].Value != null && DeleteRow(dg, row.Index))
                {
                    dg.Rows.Remove(row);
                }
            }
        }

        private void DataGridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            DataGridView dg = (DataGridView)sender;

            // Only right-clicks on data rows open the menu; header clicks have RowIndex -1.
            if (e.RowIndex != -1 && e.Button == MouseButtons.Right)
            {
                // If user clicked on row header, then ColumnIndex = -1
                int col = (e.ColumnIndex == -1) ? 0 : e.ColumnIndex;
                // The current cell moves only when nothing is selected, so a selection of several
                // rows survives for the menu.
                if (dg.SelectedRows.Count == 0)
                {
                    dg.CurrentCell = dg.Rows[e.RowIndex].Cells[col];
                }

                Point pt = dg.PointToClient(Cursor.Position);
                // A new menu is built on each right-click, its Delete item carrying the grid in
                // its Tag.
                ContextMenuStrip MyMenu = new ContextMenuStrip
                {
                    Items = {
                            new ToolStripMenuItem(Utils.AppLabel("Delete", "136"), null, new EventHandler(MenuDeleteHandler)) { Tag = dg }
                           }
                };
                MyMenu.Show(dg, pt);
            }
        }
    }
}
