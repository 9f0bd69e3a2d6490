/*
 * Lets the user edit one language's label file next to the English one, and manage the list of
 * languages. On load the English file is parsed into the static ENG collections and the combo box
 * is filled. Each selection then saves the grid to the previous language's file, parses the newly
 * selected file into the OTH collections and rebuilds the grid. Grid rows mirror the file's three
 * sections, and their Seq values let SaveLangFile restore file order before writing. Hiding or
 * inserting a language updates the database when connected, the Globals language lists and the
 * per-index collections, and inserting also rewrites every language file's [LANGUAGES] block.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace RAM
{
    public partial class LanguagesForm : Form
    {
        /// <summary>
        /// Set only by user cell edits, and cleared after FillGrid and after SaveLangFile.
        /// SaveLangFile writes nothing while it is false, and closing the form asks to save only
        /// when it is true.
        /// </summary>
        bool changesExist;
        /// <summary>
        /// Held false while FillGrid writes cells, so its own writes do not set changesExist
        /// through CellValueChanged.
        /// </summary>
        bool registerChanges;
        /// <summary>
        /// Code of the language whose file is in the grid; SaveLangFile writes to currLang +
        /// ".lng". selectionChanged updates it only after saving and refilling, so the save at its
        /// start still goes to the previously shown language.
        /// </summary>
        string currLang = Globals.CurrentLanguage;
        /// <summary>
        /// One flag file per language row of the grid, in OTHLangs order. SaveLangFile reads it as
        /// flagFiles[row - 1], because grid row 0 is the [LANGUAGES] header.
        /// </summary>
        Collection<string> flagFiles = new Collection<string>();
        /// <summary>
        /// This and the next two collections are kept in step with the combo box by position. They
        /// are appended in the same loop that adds each combo entry, and they are read with
        /// SelectedIndex.
        /// </summary>
        Collection<string> cbFlagFiles = new Collection<string>();
        /// <summary>
        /// Starts as 0, 1, 2, ... UpdateLangsInFiles builds the new language line i from old line
        /// prevLangOrder[i] and then resets the list to this identity order.
        /// </summary>
        Collection<int> prevLangOrder = new Collection<int>();
        Collection<bool> langVisible = new Collection<bool>();
        /// <summary>
        /// Stays false until LanguagesForm_Load has filled the combo, so the SelectedIndexChanged
        /// raised while binding the DataSource does not run selectionChanged against an incomplete
        /// form.
        /// </summary>
        bool comboActive;
        /// <summary>
        /// Parsed English file. Being static, these collections are shared by every instance of the
        /// form and replaced whole by each ReadLangFile call.
        /// </summary>
        public static Collection<RAMTypes.LanguageType> ENGLangs = new Collection<RAMTypes.LanguageType>();
        public static Collection<string> ENGApplicationLabels = new Collection<string>();
        public static Collection<string> ENGApplicationMessages = new Collection<string>();
        /// <summary>
        /// Parsed file of the language selected in the combo box, paired with the ENG collections
        /// by position in FillGrid.
        /// </summary>
        public static Collection<RAMTypes.LanguageType> OTHLangs = new Collection<RAMTypes.LanguageType>();
        public static Collection<string> OTHApplicationLabels = new Collection<string>();
        public static Collection<string> OTHApplicationMessages = new Collection<string>();
        /// <summary>
        /// Grid row at which the next FindNextButton click starts scanning; reset to 0 whenever the
        /// search text changes.
        /// </summary>
        public static int currSearchRow = 0;

        public LanguagesForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns true when the requested file is missing and ENG.lng was read in its place, so
        /// the caller can save that content under the requested language's name. An exception from
        /// File.Open, for example when ENG.lng is missing too, propagates to the caller.
        /// </summary>
        private bool ReadLangFile(string lang, out Collection<RAMTypes.LanguageType> langs, out Collection<string> labels, out Collection<string> messages)
        {
            langs = new Collection<RAMTypes.LanguageType>();
            labels = new Collection<string>();
            messages = new Collection<string>();

            bool missingLang = false;

            string fileName = Path.Combine(Globals.PublicAppDocumentsDir, "Lang", lang + ".lng");

            if (!File.Exists(fileName))
            { // detected that a language file needs to be restored
                fileName = Path.Combine(Globals.PublicAppDocumentsDir, "Lang", "ENG.lng");
                missingLang = true;
            }

            string fileContent = string.Empty;
            using (FileStream f = File.Open(fileName, FileMode.Open))
            {
                using (StreamReader r = new StreamReader(f))
                {
                    fileContent = r.ReadToEnd();
                }
            }

            // An empty file leaves all three out collections empty.
            if (fileContent.Length > 0)
            {
                bool section1 = false;
                int order = 0;
                bool section2 = false;
                // Splitting on '\n' and then trimming also removes the '\r' of CRLF line endings.
                foreach (string rawLine in fileContent.Split('\n'))
                {
                    string line = rawLine.Trim();
                    // Lines starting with "*" are comments, such as the header SaveLangFile
                    // writes, and blank lines are skipped.
                    if (!line.StartsWith("*") && line != "")
                    {
                        if (line == "[LANGUAGES]")
                        {
                            section1 = true;
                        }
                        else if (line == "[LABELS]")
                        {
                            section1 = false;
                            section2 = true;
                        }
                        else if (line == "[MESSAGES]")
                        {
                            // With both flags false, lines after [MESSAGES] become messages. So do
                            // any "key=value" lines that come before the first header.
                            section2 = false;
                        }
                        else
                        {
                            string[] parts = line.Split('=');
                            // A line with no '=' is ignored in every section.
                            if (parts.Length >= 2)
                            {
                                if (section1)
                                {
                                    // A language line has the form "CODE=Name,flagfile". For
                                    // example, "GRE=Greek,flag.png" yields code GRE, name Greek
                                    // and flag file flag.png, while "GRE=Greek" yields an empty
                                    // flag file.
                                    string[] subParts = parts[1].Trim().Split(',');
                                    string flagFile = "";
                                    if (subParts.Length > 1)
                                        flagFile = subParts[1].Trim();

                                    // Order is 1-based and counts only language lines, so the
                                    // third language line gets order 3.
                                    order++;

                                    // Every parsed language is marked visible and tagged with the
                                    // current UI language as its display language, whatever file
                                    // it came from.
                                    langs.Add(new RAMTypes.LanguageType(parts[0].Trim(), Globals.CurrentLanguage, subParts[0].Trim(),  order, true, flagFile, 0));
                                }
                                else if (section2)
                                {
                                    // Labels and messages are stored as the whole trimmed
                                    // "id=text" line, and FillGrid splits them later.
                                    labels.Add(line.Trim());
                                }
                                else
                                {
                                    messages.Add(line.Trim());
                                }
                            }
                        }
                    }
                }
            }

            return missingLang;
        }

        /// <summary>
        /// Rebuilds the grid from the ENG and OTH collections. Each section gets a header row whose
        /// translation cell is read-only, followed by one row per entry. For example, with three
        /// languages the rows are [LANGUAGES] at 0, languages at 1 to 3 and [LABELS] at 4.
        /// </summary>
        private void FillGrid()
        {
            registerChanges = false;
            LabelsDataGrid.Rows.Clear();

            LabelsDataGrid.Columns.Clear();
            LabelsDataGrid.Refresh();

            flagFiles.Clear();

            // Key is the language's display name, which is shown in the header of the translation
            // column.
            KeyValuePair<string, string> cbSelection = (KeyValuePair<string, string>)LanguageSelectionComboBox.SelectedItem;

            LabelsDataGrid.Columns.Add("Seq", "Seq");
            LabelsDataGrid.Columns.Add("Id", "Id");
            LabelsDataGrid.Columns.Add("EnglishLabel", Utils.AppLabel("English Label", "181"));
            LabelsDataGrid.Columns.Add("OtherLangLabel", Utils.AppLabel("English Label", "182") + " (" + cbSelection.Key + ")");
            LabelsDataGrid.Columns["Seq"].Visible = false;
            LabelsDataGrid.Columns["Id"].Visible = false;
            // The English text cannot be edited; only the OtherLangLabel column is written back as
            // the translation.
            LabelsDataGrid.Columns["EnglishLabel"].ReadOnly = true;

            // Add [LANGUAGES]
            int row = 0;
            LabelsDataGrid.Rows.Add();
            LabelsDataGrid.Rows[row].Cells["Seq"].Value = row;
            LabelsDataGrid.Rows[row].Cells["EnglishLabel"].Value = "[LANGUAGES]";
            LabelsDataGrid.Rows[row].Cells["OtherLangLabel"].Value = "";
            LabelsDataGrid.Rows[row].Cells["OtherLangLabel"].ReadOnly = true;
            
            // The language rows come from the selected file's own [LANGUAGES] list. The English
            // name is matched by code in ENGLangs and stays empty if ENG has no such code.
            for (int i = 0; i < OTHLangs.Count; i++)
            {
                row++;
                LabelsDataGrid.Rows.Add();
                LabelsDataGrid.Rows[row].Cells["Seq"].Value = row;
                LabelsDataGrid.Rows[row].Cells["Id"].Value = OTHLangs[i].Code;
                foreach (RAMTypes.LanguageType x in ENGLangs)
                {
                    if (x.Code == OTHLangs[i].Code)
                    {
                        LabelsDataGrid.Rows[row].Cells["EnglishLabel"].Value = x.Name;
                    }
                }
                LabelsDataGrid.Rows[row].Cells["OtherLangLabel"].Value = OTHLangs[i].Name;

                flagFiles.Add(OTHLangs[i].FlagFile);
            }

            // Add [LABELS]
            row++;
            LabelsDataGrid.Rows.Add();
            LabelsDataGrid.Rows[row].Cells["Seq"].Value = row;
            LabelsDataGrid.Rows[row].Cells["EnglishLabel"].Value = "[LABELS]";
            LabelsDataGrid.Rows[row].Cells["OtherLangLabel"].Value = "";
            LabelsDataGrid.Rows[row].Cells["OtherLangLabel"].ReadOnly = true;
            
            // Entries are paired by position, not by id. The id comes from the English line at the
            // same index, so both files must list entries in the same order, and the English list
            // must be at least as long as the other one.
            for (int i = 0; i < OTHApplicationLabels.Count; i++)
            {
                string[] s = ENGApplicationLabels[i].Split('=');
                // Entries whose id is empty get no grid row.
                if (s.Length > 0 && s[0] != "")
                {
                    row++;
                    LabelsDataGrid.Rows.Add();
                    LabelsDataGrid.Rows[row].Cells["Seq"].Value = row;
                    LabelsDataGrid.Rows[row].Cells["Id"].Value = s[0];
                    if (s.Length > 1 && s[1] != "")
                        LabelsDataGrid.Rows[row].Cells["EnglishLabel"].Value = s[1];
                    s = OTHApplicationLabels[i].Split('=');
                    // An empty translation leaves the cell null, and SaveLangFile then writes the
                    // English text for that id.
                    if (s.Length > 1 && s[1] != "")
                        LabelsDataGrid.Rows[row].Cells["OtherLangLabel"].Value = s[1];
                }
            }

            // Add [MESSAGES]
            row++;
            LabelsDataGrid.Rows.Add();
            LabelsDataGrid.Rows[row].Cells["Seq"].Value = row;
            LabelsDataGrid.Rows[row].Cells["EnglishLabel"].Value = "[MESSAGES]";
            LabelsDataGrid.Rows[row].Cells["OtherLangLabel"].Value = "";
            LabelsDataGrid.Rows[row].Cells["OtherLangLabel"].ReadOnly = true;
            
            for (int i = 0; i < OTHApplicationMessages.Count; i++)
            {
                string[] s = ENGApplicationMessages[i].Split('=');
                if (s.Length > 0 && s[0] != "")
                {
                    row++;
                    LabelsDataGrid.Rows.Add();
                    LabelsDataGrid.Rows[row].Cells["Seq"].Value = row;
                    LabelsDataGrid.Rows[row].Cells["Id"].Value = s[0];
                    if (s.Length > 1 && s[1] != "")
                        LabelsDataGrid.Rows[row].Cells["EnglishLabel"].Value = s[1];
                    s = OTHApplicationMessages[i].Split('=');
                    if (s.Length > 1 && s[1] != "")
                        LabelsDataGrid.Rows[row].Cells["OtherLangLabel"].Value = s[1];
                }
            }
            // Seq holds each row's insertion index as an int, so this numeric sort puts the rows
            // back in file order.
            LabelsDataGrid.Sort(LabelsDataGrid.Columns["Seq"], ListSortDirection.Ascending);

            registerChanges = true;
            changesExist = false;
        }

        /// <summary>
        /// Lists only languages whose display language is the current UI language, keyed by name
        /// with the code as the value. Each accepted entry also appends to the three per-index
        /// collections, so index i of each of them matches the i-th entry added.
        /// </summary>
        private void FillLanguagesComboBox()
        {
            Dictionary<string, string> languages = new Dictionary<string, string>();

            int prevId = 0;
            foreach (RAMTypes.LanguageType lang in Globals.AllLangs)
            {
                if (lang.DisplayLang == Globals.CurrentLanguage)
                {
                    try
                    {
                        // Dictionary.Add throws on a duplicate name. The catch skips that language
                        // before the per-index collections are appended, which keeps them aligned
                        // with the dictionary.
                        languages.Add(lang.Name, lang.Code);
                    }
                    catch
                    {
                        continue;
                    }

                    cbFlagFiles.Add(lang.FlagFile);
                    prevLangOrder.Add(prevId);
                    langVisible.Add(lang.Visible);

                    prevId++;
                }
            }

            LanguageSelectionComboBox.DisplayMember = "Key";
            LanguageSelectionComboBox.ValueMember = "Value";
            // The DataSource is assigned last, after DisplayMember and ValueMember, so that items
            // display their Key. comboActive is still false at this point, so the selection change
            // this causes is ignored.
            LanguageSelectionComboBox.DataSource = new BindingSource(languages, null);
        }

        /// <summary>
        /// Applies the font, then places controls relative to each other. It runs after every
        /// FillGrid, so the column widths are measured against the new columns.
        /// </summary>
        private void SetFont()
        {
            Utils.SetFont(this);
            Utils.PlaceUnder(LanguageSelectionComboBox, LanguageSelectionLabel, 3, false, false);
            Utils.PlaceRight(FlagImage, LanguageSelectionComboBox, 10, true, false);
            Utils.PlaceRight(InsertLanguageButton, FlagImage, 10, true, false);
            Utils.PlaceRight(HideLanguageButton, InsertLanguageButton, 10, true, false);
            Utils.PlaceRight(ChangeOrderButton, HideLanguageButton, 10, true, false);

            Utils.PlaceUnder(SearchLabel, LanguageSelectionComboBox, 15, false, false);
            Utils.PlaceRight(SearchText, SearchLabel, 10, true, false);
            Utils.PlaceRight(FindNextButton, SearchText, 10, true, true);

            Utils.PlaceUnder(LabelsDataGrid, SearchLabel, 20, false, false);

            LabelsDataGrid.EnableHeadersVisualStyles = false;
            LabelsDataGrid.ColumnHeadersDefaultCellStyle.ForeColor = Color.Blue;
            LabelsDataGrid.ColumnHeadersDefaultCellStyle.Font = new Font(LabelsDataGrid.Font, FontStyle.Bold);
            // Widens any column whose header text, measured in the bold header font, is wider than
            // the column. For example, a header measured at 120 px in a 100 px column gets a width
            // of 130.
            foreach (DataGridViewColumn c in LabelsDataGrid.Columns)
            {
                float width = TextRenderer.MeasureText(c.HeaderText, LabelsDataGrid.ColumnHeadersDefaultCellStyle.Font).Width;
                if (c.Width < width)
                {
                    c.Width = (int)width + 10;
                }
            }

            Utils.PlaceUnder(LanguagesCloseButton, LabelsDataGrid, 15, false, false);
            // The form height follows the close button's bottom edge plus a 70 px margin.
            Height = LanguagesCloseButton.Top + LanguagesCloseButton.Height + 70;

            // Anchors are set after placement so that the grid stretches with the form and the
            // close button stays at the bottom.
            LabelsDataGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            LanguagesCloseButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;

            // The width comes from ChangeOrderButton's right edge even though the designer makes
            // it invisible.
            this.Width = ChangeOrderButton.Left + ChangeOrderButton.Width + 30;
        }

        /// <summary>
        /// Writes the grid back to currLang's file only when changesExist is true, then copies it
        /// to currLang + "chg.lng", overwriting any earlier copy. It always returns true and clears
        /// changesExist.
        /// </summary>
        private bool SaveLangFile()
        {
            if (changesExist)
            {
                // The writer walks rows by index and relies on section header rows to end each
                // loop, so the rows must be back in Seq order if the user sorted by another
                // column.
                if (LabelsDataGrid.SortedColumn != LabelsDataGrid.Columns["Seq"])
                {
                    LabelsDataGrid.Sort(LabelsDataGrid.Columns["Seq"], ListSortDirection.Ascending);
                }

                using (StreamWriter sw = new StreamWriter(Path.Combine(Globals.PublicAppDocumentsDir, "Lang", currLang + ".lng")))
                {
                    // The eight header lines plus the blank line take indexes 0 to 8, which puts
                    // [LANGUAGES] at 9 and the first language at 10. UpdateLangsInFiles and
                    // InsertLanguageButton_Click start scanning at index 10 because of this.
                    sw.WriteLine("****************************************************************************************************************************************");
                    sw.WriteLine("****************************************************************************************************************************************");
                    sw.WriteLine("* This file contains important language information.");
                    sw.WriteLine("* If you need to change language settings do so within the application.");
                    sw.WriteLine("*");
                    sw.WriteLine("* PLEASE DO NOT MODIFY THE CONTENTS OF THIS FILE.");
                    sw.WriteLine("****************************************************************************************************************************************");
                    sw.WriteLine("****************************************************************************************************************************************");
                    sw.WriteLine("");
                    
                    // write the Languages
                    sw.WriteLine("[LANGUAGES]");
                    int row = 1; // skip [LANGUAGES]

                    while (row < LabelsDataGrid.RowCount && Convert.ToString(LabelsDataGrid.Rows[row].Cells["EnglishLabel"].Value) != "[LABELS]")
                    {
                        // Each language is written as "Id=translated name,flag". Row r maps to
                        // flagFiles[r - 1] because the header occupies row 0.
                        sw.WriteLine(LabelsDataGrid.Rows[row].Cells["Id"].Value.ToString() + "=" + LabelsDataGrid.Rows[row].Cells["OtherLangLabel"].Value.ToString() + "," + flagFiles[row - 1]);
                        row++;
                    }

                    sw.WriteLine("");
                    sw.WriteLine("[LABELS]");
                    // The loop above stopped on the [LABELS] header row itself, so one row is
                    // skipped before the labels.
                    row++; // skip [LABELS]
                    string id = "";
                    string val = "";
                    
                    while (row < LabelsDataGrid.RowCount && LabelsDataGrid.Rows[row].Cells["EnglishLabel"].Value.ToString() != "[MESSAGES]")
                    {
                        id = LabelsDataGrid.Rows[row].Cells["Id"].Value.ToString();
                        // Where the translation is empty, the English text is written, so every id
                        // keeps a value in the file.
                        if (LabelsDataGrid.Rows[row].Cells["OtherLangLabel"].Value != null && LabelsDataGrid.Rows[row].Cells["OtherLangLabel"].Value.ToString() != "")
                        {
                            val = LabelsDataGrid.Rows[row].Cells["OtherLangLabel"].Value.ToString();
                        }
                        else
                        {
                            val = LabelsDataGrid.Rows[row].Cells["EnglishLabel"].Value.ToString();
                        }

                        sw.WriteLine(id + "=" + val);
                        row++;
                    }

                    sw.WriteLine("");
                    sw.WriteLine("[MESSAGES]");
                    row++; // skip [MESSAGES]
                    
                    while (row < LabelsDataGrid.RowCount)
                    {
                        id = LabelsDataGrid.Rows[row].Cells["Id"].Value.ToString();
                        if (LabelsDataGrid.Rows[row].Cells["OtherLangLabel"].Value != null && LabelsDataGrid.Rows[row].Cells["OtherLangLabel"].Value.ToString() != "")
                        {
                            val = LabelsDataGrid.Rows[row].Cells["OtherLangLabel"].Value.ToString();
                        }
                        else
                        {
                            val = LabelsDataGrid.Rows[row].Cells["EnglishLabel"].Value.ToString();
                        }

                        sw.WriteLine(id + "=" + val);
                        row++;
                    }
                }
                // back up language file
                File.Copy(
                    Path.Combine(Globals.PublicAppDocumentsDir, "Lang", currLang + ".lng"),
                    Path.Combine(Globals.PublicAppDocumentsDir, "Lang", currLang + "chg.lng"),
                    true);

                // When English is saved, the ENG collections are reloaded so later grids pair
                // against the new English text.
                if (currLang == "ENG")
                {
                    
                    ReadLangFile("ENG", out ENGLangs, out ENGApplicationLabels, out ENGApplicationMessages);
                }
            }
            
            changesExist = false;
            
            return true;
        }

        /// <summary>
        /// Rewrites the [LANGUAGES] block of every language file, assuming the SaveLangFile layout
        /// with the first language at index 10. A file with no "[LABELS]" line makes the scan run
        /// past the end and throw.
        /// </summary>
        private void UpdateLangsInFiles(string langDeleted = "")
        {
            foreach (RAMTypes.LanguageType lang in Globals.AllLangs)
            {
                string fileName = Path.Combine(Globals.PublicAppDocumentsDir, "Lang", lang.Code + ".lng");

                List<string> file = File.ReadAllLines(fileName).ToList();

                int ind = 10;
                while (file[ind] != "[LABELS]")
                {
                    ind++;
                }

                ind--;

                // When a file has fewer language lines than AllLangs, the last language in
                // AllLangs is inserted just before the blank line.
                if (ind - 10 < Globals.AllLangs.Count)
                {
                    file.Insert(ind, Globals.AllLangs[Globals.AllLangs.Count - 1].Code + "=" + Globals.AllLangs[Globals.AllLangs.Count - 1].Name + "," + Globals.AllLangs[Globals.AllLangs.Count - 1].FlagFile);
                }
                else if (ind - 10 > Globals.AllLangs.Count && langDeleted != "")
                {
                    for (int i = 10; i < ind; i++)
                    {
                        if (file[i].Split('=')[0] == langDeleted)
                        {
                            file.RemoveAt(i);
                            break;
                        }
                    }
                }
                else
                {
                    // Otherwise the first prevLangOrder.Count language lines are reordered. For
                    // example, with prevLangOrder {1, 0, 2} the first two lines swap places and
                    // the third stays.
                    string[] prev = new string[prevLangOrder.Count];
                    for (int i = 0; i < prevLangOrder.Count; i++ )
                    {
                        prev[i] = file[10 + i];
                    }

                    for (int i = 0; i < prevLangOrder.Count; i++)
                    {
                        file[i + 10] = prev[prevLangOrder[i]];
                    }
                }

                File.WriteAllLines(fileName, file.ToArray());
            }

            // After every file is rewritten, the order is reset to identity so a later call starts
            // from the new order.
            for (int i = 0; i < prevLangOrder.Count; i++ )
            {
                prevLangOrder[i] = i;
            }
        }

        /// <summary>
        /// The Close button's DialogResult is OK, so closing through it saves without asking. Any
        /// other close with unsaved edits asks Yes, No or Cancel: Yes saves, No discards the edits,
        /// and Cancel keeps the form open with focus on the grid.
        /// </summary>
        private void LanguagesForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.DialogResult == DialogResult.OK)
            {
                SaveLangFile();
            }
            else if (changesExist)
            {
                DialogResult result = MessageBox.Show(Utils.AppMessage("11"), Utils.AppMessage("RAM"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    SaveLangFile();
                }
                else if (result == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    LabelsDataGrid.Focus();
                }
            }
        }

        /// <summary>
        /// Saves the current grid first, while currLang still names the language that is shown.
        /// When called from Load, changesExist is false, so nothing is written.
        /// </summary>
        private void selectionChanged()
        {
            SaveLangFile();
            
            // update values of the grid
            KeyValuePair<string, string> cbSelected = (KeyValuePair<string, string>)LanguageSelectionComboBox.Items[LanguageSelectionComboBox.SelectedIndex];
            
            // Image.FromFile is the first step. If it throws, the catch below also skips the grid
            // reload, and the grid and currLang keep their previous contents.
            try
            {
                FlagImage.Image = Image.FromFile(Path.Combine(new string[]{Application.StartupPath, "Resources", "Lang", "Flags", cbFlagFiles[LanguageSelectionComboBox.SelectedIndex]}));
                // Hiding is disabled for English, for the current UI language and when there is no
                // database connection.
                if (cbSelected.Value == "ENG" || cbSelected.Value == Globals.CurrentLanguage || !DBHandler.isConnectedToDB())
                {
                    HideLanguageButton.Enabled = false;
                }
                else
                {
                    HideLanguageButton.Enabled = true;
                }

                if (langVisible[LanguageSelectionComboBox.SelectedIndex])
                {
                    HideLanguageButton.Text = Utils.AppLabel("Hide Language", "170");
                }
                else
                {
                    HideLanguageButton.Text = Utils.AppLabel("Unhide Language", "170a");
                }

                // error is true when the selected language had no file and ENG.lng was read in its
                // place.
                bool error = ReadLangFile(cbSelected.Value, out OTHLangs, out OTHApplicationLabels, out OTHApplicationMessages);

                FillGrid();
                currLang = cbSelected.Value;

                // The fallback content is written under the new language's code, because currLang
                // has already been updated. FillGrid cleared changesExist, so it is set again to
                // force the write.
                if (error)
                {
                    changesExist = true;
                    SaveLangFile();
                }

                SetFont();
            }
            catch (Exception) {} // just in case the flag file does not exist we do not want to stop
        }

        /// <summary>
        /// Ignores selection changes until LanguagesForm_Load has finished filling the combo.
        /// </summary>
        private void LanguageSelectionComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!comboActive)
                return;

            selectionChanged();
        }

        /// <summary>
        /// Toggles the selected language's visibility after confirmation. Message 12 or 12a is
        /// chosen by the current state and formatted with the language name.
        /// </summary>
        private void HideLanguageButton_Click(object sender, EventArgs e)
        {
            KeyValuePair<string,string> cbSelection = (KeyValuePair<string, string>)LanguageSelectionComboBox.SelectedItem;
            if (MessageBox.Show(string.Format(Utils.AppMessage(langVisible[LanguageSelectionComboBox.SelectedIndex] ? "12" : "12a"), cbSelection.Key), Utils.AppMessage("RAM"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Only with a database connection is the per-index flag flipped and stored. A
                // failed update shows the database error and returns before the Globals lists are
                // touched.
                if (DBHandler.isConnectedToDB())
                {
                    langVisible[LanguageSelectionComboBox.SelectedIndex] = !langVisible[LanguageSelectionComboBox.SelectedIndex];
                    if (DBHandler.updateLanguageVisible(cbSelection.Value, langVisible[LanguageSelectionComboBox.SelectedIndex]) != RAMTypes.RecordUpdateStateType.Successful)
                    {
                        MessageBox.Show(DBHandler.getLastErrorMessage(), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }
                }

                // The Visible flag is flipped on the first matching code in AllLangs and in
                // AllFileLangs.
                for (int i = 0; i < Globals.AllLangs.Count; i++)
                {
                    if (Globals.AllLangs[i].Code == cbSelection.Value)
                    {
                        Globals.AllLangs[i].Visible = !Globals.AllLangs[i].Visible;
                        break;
                    }
                }

                for (int i = 0; i < Globals.AllFileLangs.Count; i++)
                {
                    if (Globals.AllFileLangs[i].Code == cbSelection.Value)
                    {
                        Globals.AllFileLangs[i].Visible = !Globals.AllFileLangs[i].Visible;
                        break;
                    }
                }

                ReadLangFile("ENG", out ENGLangs, out ENGApplicationLabels, out ENGApplicationMessages);

                Dictionary<string, string> languages = new Dictionary<string, string>();
                // As in FillLanguagesComboBox, only languages named in the current UI language are listed.
                foreach (RAMTypes.LanguageType l in Globals.AllLangs)
                {
                    // ContainsKey skips duplicate names instead of letting Add throw.
                    if (l.DisplayLang == Globals.CurrentLanguage && !languages.ContainsKey(l.Name))
                        languages.Add(l.Name, l.Code);
                }
                LanguageSelectionComboBox.DataSource = new BindingSource(languages, null);
                LanguageSelectionComboBox.DisplayMember = "Key";
                LanguageSelectionComboBox.ValueMember = "Value";
            }
        }

        /// <summary>
        /// Adds a language described in the insert dialog. The language is recorded in the database
        /// when connected, and nothing else happens if that insert fails.
        /// </summary>
        private void InsertLanguageButton_Click(object sender, EventArgs e)
        {
            LanguageInsertForm f = new LanguageInsertForm();
            if (f.ShowDialog() == DialogResult.OK)
            {
                string code = f.LanguageInsertAbbreviationText.Text;
                string name = f.LanguageInsertNameText.Text;
                string flagFile = f.LanguageInsertFlagFileText.Text;
                string labelFile = f.LanguageInsertLabelsText.Text;

                bool success = true;
                if (DBHandler.isConnectedToDB())
                {
                    // The new language's database order is the number of languages already in the
                    // combo box.
                    success = DBHandler.insertLanguage(code, name, LanguageSelectionComboBox.Items.Count, true) == RAMTypes.RecordUpdateStateType.Successful;
                }

                if (success)
                {
                    // Edits to the shown language are saved before the grid is replaced.
                    SaveLangFile();
                    RAMTypes.LanguageType lang = new RAMTypes.LanguageType(code, Globals.CurrentLanguage, name, Globals.AllLangs.Count + 1, true, flagFile, 0);

                    Globals.AllLangs.Add(lang);
                    if (DBHandler.isConnectedToDB())
                    {
                        // AllFileLangs receives the language only when a database connection
                        // exists.
                        Globals.AllFileLangs.Add(lang);
                    }
                    flagFiles.Add(flagFile);
                    cbFlagFiles.Add(flagFile);
                    // The new language keeps its own position in the reorder list.
                    prevLangOrder.Add(prevLangOrder.Count);
                    langVisible.Add(true);

                    // The chosen labels file becomes the new language's file, overwriting any file
                    // with that code. It must use the same layout, with the first language at
                    // index 10 and a [LABELS] line, or the scan below throws.
                    File.Copy(labelFile, Path.Combine(Globals.PublicAppDocumentsDir, "Lang", code + ".lng"), true);

                    // Every language file, including the new one, gets the new language line
                    // unless its [LANGUAGES] block already has a line with that code. A file is
                    // rewritten only when a line is inserted.
                    foreach (RAMTypes.LanguageType l in Globals.AllLangs)
                    {
                        string fileName = Path.Combine(Globals.PublicAppDocumentsDir, "Lang", l.Code + ".lng");

                        List<string> file = File.ReadAllLines(fileName).ToList();
                        int e1 = 10;
                        bool labelPresent = false;
                        while (file[e1] != "[LABELS]")
                        {
                            if (file[e1] != "" && file[e1].Split('=')[0] == code)
                            {
                                labelPresent = true;
                            }
                            e1++;
                        }

                        // Inserting one line above [LABELS] keeps the blank separator line between
                        // the two sections.
                        e1--;

                        if (!labelPresent)
                        {
                            file.Insert(e1, code + "=" + name + "," + flagFile);

                            File.WriteAllLines(fileName, file.ToArray());
                        }
                    }

                    ReadLangFile("ENG", out ENGLangs, out ENGApplicationLabels, out ENGApplicationMessages);
                    ReadLangFile(code, out OTHLangs, out OTHApplicationLabels, out OTHApplicationMessages);
                    // The grid is rebuilt for the new language, and currLang then points saves at
                    // its file.
                    FillGrid();
                    currLang = code;

                    Dictionary<string, string> languages = new Dictionary<string, string>();
                    foreach (RAMTypes.LanguageType lng in Globals.AllLangs)
                    {
                        if (lng.DisplayLang == Globals.CurrentLanguage)
                        {
                            // Unlike HideLanguageButton_Click, there is no duplicate check here,
                            // so two languages with the same name in the current UI language make
                            // Add throw.
                            languages.Add(lng.Name, lng.Code);
                        }
                    }
                    LanguageSelectionComboBox.DataSource = new BindingSource(languages, null);
                    LanguageSelectionComboBox.DisplayMember = "Key";
                    LanguageSelectionComboBox.ValueMember = "Value";
                    LanguageSelectionComboBox.SelectedValue = code;
                }
            }
        }

        private void ChangeOrderButton_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Localises the fixed captions. The Hide button's caption depends on AllLangs[0] here, and
        /// selectionChanged then sets it for the selected language.
        /// </summary>
        private void SetLabels()
        {
            this.Text = Utils.AppLabel("Application Labels", "167");
            LanguagesCloseButton.Text = Utils.AppLabel("Close", "173");

            InsertLanguageButton.Text = Utils.AppLabel("Insert Language...", "169");
            HideLanguageButton.Text = Globals.AllLangs[0].Visible ? Utils.AppLabel("Hide Language", "170") : Utils.AppLabel("Unhide Language", "170a");
            ChangeOrderButton.Text = Utils.AppLabel("Change Order...", "171");

            Utils.SetText(LanguageSelectionLabel, "168");
            Utils.SetText(SearchLabel, "172");
        }

        /// <summary>
        /// English is read first because FillGrid pairs every language against the ENG collections.
        /// The combo is filled while comboActive is false, then activated.
        /// </summary>
        private void LanguagesForm_Load(object sender, EventArgs e)
        {
            ReadLangFile("ENG", out ENGLangs, out ENGApplicationLabels, out ENGApplicationMessages);

            FillLanguagesComboBox();

            comboActive = true;
            LanguageSelectionComboBox.SelectedValue = Globals.CurrentLanguage;

            SetLabels();
            // Called directly so the grid is filled even when setting SelectedValue does not
            // change the index and raises no SelectedIndexChanged.
            selectionChanged();
            registerChanges = true;
        }

        /// <summary>
        /// The Close button closes the form through its DialogResult; saving happens in
        /// LanguagesForm_FormClosing.
        /// </summary>
        private void LanguagesOKButton_Click(object sender, EventArgs e)
        {
        }

        private void LabelsDataGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Only edits made after FillGrid has finished count as changes.
            if (registerChanges)
            {
                changesExist = true;
            }
        }

        private void SearchText_TextChanged(object sender, EventArgs e)
        {
            // A new search text always starts from the top of the grid.
            currSearchRow = 0;
        }

        /// <summary>
        /// Finds the next row, from currSearchRow on, whose English or translated text contains the
        /// search text, ignoring case, and selects its translation cell. For example, with matches
        /// at rows 3 and 7, clicks select 3 and then 7. The third click finds nothing and leaves
        /// currSearchRow at RowCount, so the fourth restarts at 0 and selects 3.
        /// </summary>
        private void FindNextButton_Click(object sender, EventArgs e)
        {
            if (SearchText.Text == "") return;
            if (currSearchRow == LabelsDataGrid.RowCount)
            {
                currSearchRow = 0;
            }

            while ( currSearchRow < LabelsDataGrid.RowCount)
            {
                if ((LabelsDataGrid.Rows[currSearchRow].Cells["EnglishLabel"].Value != null && LabelsDataGrid.Rows[currSearchRow].Cells["EnglishLabel"].Value.ToString().IndexOf(SearchText.Text, StringComparison.CurrentCultureIgnoreCase) != -1)
                    || (LabelsDataGrid.Rows[currSearchRow].Cells["OtherLangLabel"].Value != null && LabelsDataGrid.Rows[currSearchRow].Cells["OtherLangLabel"].Value.ToString().IndexOf(SearchText.Text, StringComparison.CurrentCultureIgnoreCase) != -1) )
                {
                    LabelsDataGrid.CurrentCell = LabelsDataGrid.Rows[currSearchRow].Cells["OtherLangLabel"];
                    // The search resumes after the selected row, so the same row is not found
                    // twice in a row.
                    currSearchRow++;
                    return;
                }
                currSearchRow++;
            }
        }
    }
}
