/*
 * Applies language-dependent text and font-driven layout to the main form, opens a database file,
 * and fills the task and shift combo boxes for the risk assessment tabs. ChangeLanguage reloads
 * the language file and falls back to "ENG" when the current code is not a visible language. It
 * then relabels the controls through SetLabels, reloads the logo and the language-specific risk
 * tables, and can rebuild the company tree. OpenFileButton_Click connects to the chosen file, runs
 * the login dialog, and loads methodology and column settings into Globals before calling
 * ChangeLanguage. SetFont measures the current control texts, so it only gives correct sizes after
 * the labels have been set. Most shared state lives in Globals and in the form fields
 * raChangesExist, currentRAId and selectedNode.
 */
using Microsoft.CSharp;
using Microsoft.Reporting.WinForms;
using RAM.Properties;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace RAM
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Gives each menu item, tab page, label and button its text by passing string keys to
        /// Utils.SetText. Controls with two keys get both; controls with one key get one. Some keys
        /// are reused on purpose, so labels that share a key show identical text. The logged-in
        /// user's display name is refreshed at the end.
        /// </summary>
        private void SetLabels()
        {
            #region Menus

            Utils.SetText(OpenFileButton, "1", "2");
            Utils.SetText(CloseFileButton, "3", "4");
            Utils.SetText(NewFileButton, "5", "6");
            Utils.SetText(CompanyDataButton, "7", "8");

            Utils.SetText(PrintButton, "9", "14");
            Utils.SetText(selectedRAExtendedToolStripMenuItem, "10");
            Utils.SetText(selectedRAOnlyEiskAssessmentToolStripMenuItem, "11");
            Utils.SetText(selectedRAToolStripMenuItem, "12");
            Utils.SetText(selectedRAMeasuresOnlyToolStripMenuItem, "13");

            Utils.SetText(DataMonitoringButton, "15", "16");
            Utils.SetText(ConfigurationButton, "16a", "16b");
            Utils.SetText(HazardsButton, "17", "18");
            Utils.SetText(MethodologyButton, "19", "20");
            Utils.SetText(PositionsButton, "21", "22");
            Utils.SetText(ShiftsButton, "23", "24");
            Utils.SetText(TasksButton, "25", "26");
            Utils.SetText(CategoriesButton, "26a", "26b");
            Utils.SetText(ResponsiblesButton, "26d", "26e");
            Utils.SetText(MeasureColumnsButton, "26g", "26h");
            Utils.SetText(ChangePasswordButton, "108a", "108a");

            Utils.SetText(SelectLanguageButton, "27", "28");
            Utils.SetText(FontSizeButton, "29", "30");

            Utils.SetText(UsersButton, "31", "32");
            Utils.SetText(ApplicationLabelsButton, "33", "34");
            Utils.SetText(AuditTrailButton, "35", "36");

            Utils.SetText(HelpButton, "37", "38");
            Utils.SetText(AboutButton, "39", "40");

            Utils.SetText(ExitButton, "41", "42");

            // This overload also takes ToolTip1, so the text is set through the tooltip component
            // for the tree toggle button.
            Utils.SetText(ToolTip1, ToggleShowTreeButton, "", "43");
            #endregion

            Utils.SetText(RATabControl.TabPages[0], "45");
            Utils.SetText(RATabControl.TabPages[1], "46");
            Utils.SetText(RATabControl.TabPages[2], "47");
            Utils.SetText(RATabControl.TabPages[3], "48");

            Utils.SetText(RevisionNumLabel, "49");
            Utils.SetText(RevisionDateLabel, "55");
            Utils.SetText(NextRevisionDateLabel, "56");
            Utils.SetText(TaskGeneralRiskLabel, "57");
            Utils.SetText(PreparedByLabel, "58");
            Utils.SetText(ApprovedByLabel, "59");
            Utils.SetText(TaskLabel, "60");
            Utils.SetText(SectionResponsibilityLabel, "61");
            Utils.SetText(ShiftLabel, "62");
            Utils.SetText(NoOfEmployeesLabel, "63");
            Utils.SetText(RAInsertButton, "64");

            Utils.SetText(RACancelButton, "54");

            Utils.SetText(HistoryLabel, "65");

            Utils.SetText(TaskDescriptionLabel, "70");
            Utils.SetText(TaskDescription2Label, "71");
            Utils.SetText(MechanicalElectricalInstallationsLabel, "72");
            // Reuses key "71" from TaskDescription2Label, so both secondary captions always read
            // the same.
            Utils.SetText(MechanicalElectricalInstallations2Label, "71");
            Utils.SetText(WorkplaceDescriptionLabel, "73");
            Utils.SetText(FloorsLabel, "74");
            Utils.SetText(LightingLabel, "75");
            Utils.SetText(HeatingLabel, "76");
            Utils.SetText(WorkingEquipmentLabel, "77");
            Utils.SetText(ElectricalWorkingEquipmentLabel, "78");
            Utils.SetText(ChemicalAgentsLabel, "79");
            Utils.SetText(BiologicalAgentsLabel, "80");
            Utils.SetText(PhysicalFactorsLabel, "81");
            Utils.SetText(ErgonomicalFactorsLabel, "82");
            Utils.SetText(SanitaryFacilitiesLabel, "83");
            Utils.SetText(FirstAidLabel, "84");
            Utils.SetText(aHazardLabel, "85");
            Utils.SetText(aHazardousFactorsLabel, "86");
            Utils.SetText(aHazardControlMeasuresLabel, "87");
            Utils.SetText(ColumnSelectLabel, "95a");
            Utils.SetText(aRiskEvaluationLabel, "88");
            Utils.SetText(ToolTip1, AddHazardButton, "89", "89");
            Utils.SetText(aMeasureNameLabel, "91");
            Utils.SetText(aMeasureImplementedLabel, "92");
            Utils.SetText(aMeasureDueDateLabel, "93");
            Utils.SetText(aMeasureCategoryLabel, "93a");
            Utils.SetText(aMeasureResponsibleLabel, "93b");
            Utils.SetText(aMeasureLegislationLabel, "93c");
            Utils.SetText(aMeasureLinkedFileLabel, "94");
            Utils.SetText(aMeasureCommentsLabel, "95");

            // Only the Custom2 customization sets these two controls. In other builds
            // aMeasureDeadlineLabel and PPPMenuItem keep whatever text they already had.
            if (Globals.productCustomization == RAMTypes.ProductCustomizationType.Custom2)
            {
                Utils.SetText(aMeasureDeadlineLabel, "C2-1");
                Utils.SetText(PPPMenuItem, "C2-14");
            }

            Utils.SetText(aEvaluationsPositionNameLabel, "96");
            Utils.SetText(aEvaluationsInitialLabel, "96a");
            Utils.SetText(aEvaluationsFinalLabel, "96b");
            Utils.SetText(aEvaluationsSeverityLabel, "97");
            Utils.SetText(aEvaluationsLikelihoodLabel, "98");
            Utils.SetText(aEvaluationsExposureLabel, "98a");
            Utils.SetText(aEvaluationsRiskLabel, "99");

            // The objective evaluation labels reuse the keys of the evaluation labels above ("97",
            // "98", "98a", "99"), so both groups change together.
            Utils.SetText(aEvaluationsRAObjSeverityLabel, "97");
            Utils.SetText(aEvaluationsRAObjLikelihoodLabel, "98");
            Utils.SetText(aEvaluationsRAObjExposureLabel, "98a");
            Utils.SetText(aEvaluationsRAObjectiveLabel, "99");

            // The user lookup needs an open connection. Without one, or when no user matches
            // Globals.CurrentUserName, UserNameLabel keeps its previous text.
            if (DBHandler.isConnectedToDB())
            {
                RAMTypes.UserType u = DBHandler.getUser(Globals.CurrentUserName, "", Globals.CurrentLanguage);
                if (u != null)
                {
                    UserNameLabel.Text = u.Name;
                }
            }
        }

        /// <summary>
        /// Order matters here. The language file must be loaded before SetLabels reads texts from
        /// it. The risk tables are read in the final language, after any fallback. goTopNode is
        /// only passed on to BuildCompanyTree, and only when a tree rebuild was requested and a
        /// database is open.
        /// </summary>
        private void ChangeLanguage(bool rebuildCompanyTree, bool goTopNode = false)
        {
            ReadLangFile();
            //If Globals.CurrentLanguage Is nothing in the available languages ('not visible') then the language is changed
            //into one available
            if (Globals.AllLangs.FirstOrDefault(l => l.Code == Globals.CurrentLanguage && l.Visible) == null)
            {
                // Fallback case: suppose the current code is not in Globals.AllLangs, or it is
                // present but has Visible false. The language is then forced to "ENG" and the file
                // is read again, so every later step uses a visible language.
                Globals.CurrentLanguage = "ENG";
                ReadLangFile();
            }

            // The language menu is filled after the fallback, so it reflects the language actually
            // in use.
            FillLanguageButton();

            SetLabels();

            // Passing null makes SetBackgroundLogo read the company data itself in the current
            // language.
            SetBackgroundLogo(null, false);

            if ((DBHandler.isConnectedToDB()))
            {
                // read risk matries
                this.riskResults = DBHandler.readRiskResults(Globals.CurrentLanguage);
                // Risk results and ratings are stored per language, so they are re-read after
                // every change. With no connection, the previously loaded lists stay in
                // riskResults and riskRatings.
                this.riskRatings = DBHandler.readRiskRating(Globals.CurrentLanguage);
            }
            if (rebuildCompanyTree && DBHandler.isConnectedToDB())
            {
                BuildCompanyTree(goTopNode);
            }
        }

        /// <summary>
        /// Re-lays out the form after a font size or language change. It ticks the matching
        /// font-size menu entry, applies fonts through Utils.SetFont, and widens menu buttons, tree
        /// rows and tab headers to fit the measured text. It then chains the risk-assessment tab
        /// panels with Utils.PlaceUnder and Utils.PlaceRight. Each placement reads positions set by
        /// earlier ones, so the calls must stay in this order.
        /// </summary>
        private void SetFont()
        {
            foreach (ToolStripMenuItem menuItem in FontSizeButton.DropDownItems)
            {
                // Menu entries are matched by text against the integer part of the font size. The
                // cast truncates, so a size of 9.5 would tick the entry "9".
                if (menuItem.Text == ((int)Globals.CurrentFontSize).ToString())
                {
                    menuItem.Checked = true;
                }
                else
                {
                    menuItem.Checked = false;
                }
            }

            Utils.SetFont(this);

            Single textWidth;
            // adjust menubuttons width to fit text
            for (int i = 0; i <= menuToolStrip.Items.Count - 1; i++)
            {
                // Each item gets its measured text width plus 10 pixels. Plain buttons are then
                // raised to at least 64 pixels and split buttons to at least 74; other item types
                // keep the measured width. Example: a plain button whose text measures 40 gets 50,
                // which is raised to 64.
                textWidth = TextRenderer.MeasureText(menuToolStrip.Items[i].Text, menuToolStrip.Items[i].Font).Width + 10;
                if (menuToolStrip.Items[i] is ToolStripButton && textWidth < 64)
                {
                    textWidth = 64;
                }
                else if (menuToolStrip.Items[i] is ToolStripSplitButton && textWidth < 74)
                {
                    textWidth = 74;
                }
                menuToolStrip.Items[i].Width = (int)textWidth;
            }

            // adjust treeview item height
            Single textHeight = TextRenderer.MeasureText(menuToolStrip.Items[0].Text, CompanyTree.Font).Height + 5;
            // Row height is the first menu item's text measured in the tree font, plus 5 pixels.
            // This reads menuToolStrip.Items[0], so the strip needs at least one item. ExpandAll
            // then shows every node with the new height.
            CompanyTree.ItemHeight = (int)textHeight;
            CompanyTree.ExpandAll();

            // adjust tabpages' width to fit text
            foreach (TabPage tp in RATabControl.TabPages)
            {
                textWidth = TextRenderer.MeasureText(tp.Text, RATabControl.Font).Width;
                // The shared ItemSize width only grows in this loop, never shrinks. When a header
                // is wider than the current width, the width becomes that header's text width plus
                // 50. Example: with ItemSize width 100, a header measuring 130 sets it to 180.
                if (textWidth > RATabControl.ItemSize.Width)
                {
                    RATabControl.ItemSize = new Size((int)textWidth + 50, RATabControl.ItemSize.Height);
                }
            }

            // adjust RA tabs controls
            Utils.PlaceRight(this.RevisionNumText, this.RevisionNumLabel);
            Utils.PlaceUnder(this.RevisionDateDateTimePicker, this.RevisionDateLabel);
            Utils.PlaceUnder(this.NextRevisionDateDateTimePicker, this.NextRevisionDateLabel);
            // adjust control's width for fit its maximum possible value
            textWidth = TextRenderer.MeasureText(DateTime.Now.ToShortDateString(), NextRevisionDateDateTimePicker.Font).Width + 50;
            // The picker width is the current date's short-format string, measured in the picker's
            // font, plus 50 pixels.
            this.NextRevisionDateDateTimePicker.Width = (int)textWidth;
            Utils.PlaceUnder(this.TaskGeneralRiskValueLabel, this.TaskGeneralRiskLabel);
            this.TaskGeneralRiskValueLabel.Height = RevisionDateDateTimePicker.Height;
            Utils.PlaceRight(this.TaskGeneralRiskPanel, this.NextRevisionDatePanel, 1, true, true);
            // The revision row is stretched to end at the right edge of the general-risk panel
            // placed just above.
            this.RevisionNumPanel.Width = TaskGeneralRiskPanel.Left + TaskGeneralRiskPanel.Width;

            Utils.PlaceUnder(this.PreparedByTextBox, this.PreparedByLabel);
            Utils.PlaceUnder(this.PreparedByPanel, this.RevisionDatePanel, 1);
            // The prepared-by row spans up to the right edge of the next-revision-date panel, so
            // the approved-by panel placed to its right starts there.
            this.PreparedByPanel.Width = NextRevisionDatePanel.Left + NextRevisionDatePanel.Width;

            Utils.PlaceUnder(this.ApprovedByTextBox, this.ApprovedByLabel);
            Utils.PlaceRight(this.ApprovedByPanel, PreparedByPanel, 1, true);

            Utils.PlaceUnder(this.TasksComboBox, this.TaskLabel);
            Utils.PlaceUnder(this.TaskPanel, this.PreparedByPanel, 1, true, true);

            Utils.PlaceUnder(this.SectionResponsibilityTextBox, this.SectionResponsibilityLabel);
            Utils.PlaceRight(this.SectionResponsibilityPanel, this.TaskPanel, 1, true, true);

            Utils.PlaceUnder(this.ShiftsComboBox, this.ShiftLabel);
            Utils.PlaceUnder(this.ShiftPanel, this.TaskPanel, 1, true, true);

            Utils.PlaceUnder(this.NoOfEmployeesTextBox, this.NoOfEmployeesLabel);
            Utils.PlaceRight(this.NoOfEmployeesPanel, this.ShiftPanel, 1, true, true);

            Utils.PlaceUnder(this.HistoryPanel, this.ShiftPanel, 1);
            // The history panel matches the revision row's width, which was computed earlier in
            // this method.
            this.HistoryPanel.Width = this.RevisionNumPanel.Width;
            // Only the size of the grid's row font changes, to Globals.CurrentFontSize; the family
            // and style stay the same.
            HistoryDataGrid.RowsDefaultCellStyle.Font = new Font(HistoryDataGrid.RowsDefaultCellStyle.Font.FontFamily, Globals.CurrentFontSize, HistoryDataGrid.RowsDefaultCellStyle.Font.Style);
            // The history grid is shrunk only when its bottom edge passes its parent's height
            // minus 50. The new height is parent height - 50 - top - 10, and it is applied only
            // when above 40. Example: parent 600, top 400, height 300 gives 140. With top 500 the
            // result is 40, so the height stays as it was.
            if (this.HistoryDataGrid.Top + this.HistoryDataGrid.Height > HistoryDataGrid.Parent.Height - 50)
            {
                int height = HistoryDataGrid.Parent.Height - 50 - HistoryDataGrid.Top - 10;
                if (height > 40)
                {
                    HistoryDataGrid.Height = height;
                }
            }

            // From here the layout covers the second tab's description and workplace fields,
            // chained in the same way.
            Utils.PlaceRight(this.TaskDescription2Label, this.TaskDescriptionLabel, 3, true);
            Utils.PlaceUnder(this.TaskDescriptionTextBox, this.TaskDescriptionLabel);
            Utils.PlaceRight(this.MechanicalElectricalInstallations2Label, this.MechanicalElectricalInstallationsLabel, 3, true);
            Utils.PlaceUnder(this.MechanicalElectricalInstallationsTextBox, this.MechanicalElectricalInstallationsLabel);
            Utils.PlaceUnder(this.MechanicalElectricalInstallationsPanel, this.TaskDescriptionPanel, 1);
            Utils.PlaceUnder(this.WorkplaceDescriptionTextBox, this.WorkplaceDescriptionLabel);
            Utils.PlaceUnder(this.WorkplaceDescriptionPanel, this.MechanicalElectricalInstallationsPanel, 1);
            Utils.PlaceUnder(this.FloorsTextBox, this.FloorsLabel);
            Utils.PlaceRight(this.FloorsPanel, this.WorkplaceDescriptionPanel, 1, true, true);
            Utils.PlaceUnder(this.LightingTextBox, this.LightingLabel);
            Utils.PlaceUnder(this.LightingPanel, this.WorkplaceDescriptionPanel, 1, true, true);
            Utils.PlaceUnder(this.HeatingTextBox, this.HeatingLabel);
            Utils.PlaceRight(this.HeatingPanel, this.LightingPanel, 1, true, true);
            Utils.PlaceUnder(this.WorkingEquipmentTextBox, this.WorkingEquipmentLabel);
            Utils.PlaceUnder(this.ElectricalWorkingEquipmentTextBox, this.ElectricalWorkingEquipmentLabel);
            Utils.PlaceUnder(this.ChemicalAgentsTextBox, this.ChemicalAgentsLabel);
            Utils.PlaceUnder(this.BiologicalAgentsTextBox, this.BiologicalAgentsLabel);
            Utils.PlaceUnder(this.PhysicalFactorsTextBox, this.PhysicalFactorsLabel);
            Utils.PlaceUnder(this.ErgonomicalFactorsTextBox, this.ErgonomicalFactorsLabel);
            Utils.PlaceUnder(this.SanitaryFacilitiesTextBox, this.SanitaryFacilitiesLabel);
            Utils.PlaceUnder(this.FirstAidTextBox, this.FirstAidLabel);
        }

        /// <summary>
        /// Pending changes to the open risk assessment are saved before anything that rebuilds the
        /// screen. The clicked item's Tag holds the language code that becomes current.
        /// ChangeLanguage(true) rebuilds the company tree, and SetFont then re-lays out controls
        /// whose text widths changed with the new language.
        /// </summary>
        private void LanguageButton_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (raChangesExist && currentRAId > -1)
            {
                UpdateRA();
            }

            Globals.CurrentLanguage = e.ClickedItem.Tag.ToString();

            ChangeLanguage(true);

            SetFont();
        }
        /// <summary>
        /// companyData is passed by ref so the caller receives the data the dialog produced or
        /// re-read. When createDB is true the dialog opens even without a connection; otherwise a
        /// connection is required. In create mode the result comes from the dialog, including its
        /// methodology choice. Otherwise the data is read back from the database after the dialog
        /// closes, picking up any edits saved there.
        /// </summary>
        private void ShowCompanyDataForm(bool createDB, ref RAMTypes.CompanyDataType companyData)
        {
            if (createDB || DBHandler.isConnectedToDB())
            {
                CompanyDataForm comForm = new CompanyDataForm(createDB, companyData.BrandName);
                comForm.ShowDialog();

                if (createDB)
                {
                    companyData = comForm.compData;

                    //Methodology parameters
                    if (comForm.methodologyParameters != "")
                    {
                        // Only the value 2 selects the base table names. Any other number selects
                        // the names ending in "3". The same mapping appears in
                        // OpenFileButton_Click, so the two places need to stay in step.
                        Globals.MethodologyParameters = Convert.ToInt32(comForm.methodologyParameters);
                        Globals.severitiesTable = Globals.MethodologyParameters == 2 ? "Severities" : "Severities3";
                        Globals.likelihoodTable = Globals.MethodologyParameters == 2 ? "Likelihood" : "Likelihood3";
                        Globals.exposuresTable = Globals.MethodologyParameters == 2 ? "Exposures" : "Exposures3";
                        Globals.riskratingTable = Globals.MethodologyParameters == 2 ? "RiskRating" : "RiskRating3";
                    }
                }
                else
                {
                    companyData = DBHandler.readCompanyData(Globals.CurrentLanguage);
                }
                SetBackgroundLogo(companyData, false);
            }
            else
            {
                // With no connection and nothing being created, only a message is shown and
                // companyData is left untouched.
                MessageBox.Show(Utils.AppMessage("1"), Resources.ApplicationTitle + " v" + Resources.ApplicationVersion);
            }
        }

        private void CompanyDataButton_Click(object sender, EventArgs e)
        {
            RAMTypes.CompanyDataType compData = new RAMTypes.CompanyDataType();
            // The empty object is only a placeholder. Since createDB is false, ShowCompanyDataForm
            // replaces it with the data read from the database.
            ShowCompanyDataForm(false, ref compData);
        }

        /// <summary>
        /// When defaultLogo is false, the company image is used if there is one. A null companyData
        /// is first read from the database in the current language. The stream is kept in
        /// Globals.BackgroundLogoImageStream, presumably so the image stays usable after loading.
        /// Otherwise the form falls back to mfg.jpg under the startup folder's Resources\Images. If
        /// that file is missing too, the current image is left as it was.
        /// </summary>
        private void SetBackgroundLogo(RAMTypes.CompanyDataType companyData, bool defaultLogo)
        {
            bool logoSet = false;
            if (!defaultLogo)
            {
                if (companyData == null)
                {
                    companyData = DBHandler.readCompanyData(Globals.CurrentLanguage);
                }
                if (companyData.ImageStream != null)
                {
                    Globals.BackgroundLogoImageStream = companyData.ImageStream;
                    BackgroundLogo.Image = Image.FromStream(Globals.BackgroundLogoImageStream);
                    logoSet = true;
                }
            }

            string defaultLogoPath = Path.Combine(Application.StartupPath, "Resources", "Images", "mfg.jpg");
            if (!logoSet && File.Exists(defaultLogoPath))
            {
                BackgroundLogo.Image = Image.FromFile(defaultLogoPath);
                BackgroundLogo.SendToBack();
            }
        }

        /// <summary>
        /// Runs only once the application is activated. Before switching files it saves unsaved
        /// assessment edits; if that save fails, the open is abandoned so the edits are not lost.
        /// It then resets the current-assessment state and shows the file dialog. After login, it
        /// upgrades the database first, so the settings read afterwards come from an upgraded
        /// schema.
        /// </summary>
        private void OpenFileButton_Click(object sender, EventArgs e)
        {
            if (!applicationActivated)
            {
                return;
            }

            if (raChangesExist && currentRAId > -1)
            {
                if (!UpdateRA())
                {
                    return;
                }
            }
            raChangesExist = false;
            // -1 marks that no risk assessment is open. Together with raChangesExist = false, this
            // stops later handlers from saving into the file being closed.
            currentRAId = -1;

            OpenFileDialog openFile = new OpenFileDialog();

            openFile.Filter = Utils.AppLabel("Management Force RA v3 Files", "196") + "|*.mfra";
            openFile.Title = Utils.AppLabel("Open File (Management Force RA v3)", "197");
            if (Globals.LastOpenDir != "")
            {
                openFile.InitialDirectory = Globals.LastOpenDir;
            }
            else
            {
                openFile.InitialDirectory = Application.ExecutablePath;
            }
            openFile.ShowDialog();

            string fileName = openFile.FileName;
            // A cancelled dialog leaves FileName empty, so nothing else happens.
            if (fileName != "")
            {
                if (File.Exists(fileName))
                {
                    Globals.LastOpenDir = Path.GetDirectoryName(fileName);
                    // Try conect to DB
                    if (DBHandler.connectToDB(fileName))
                    {
                        Globals.AllFileLangs = DBHandler.readLanguages(Globals.CurrentLanguage);
                        // If the file has no language names in the current language, they are read
                        // again in "ENG".
                        if (Globals.AllFileLangs.Count == 0)
                        {
                            Globals.AllFileLangs = DBHandler.readLanguages("ENG");
                        }

                        LoginForm urf = new LoginForm();
                        // Cancelling login disconnects straight away, so no half-opened file stays
                        // connected.
                        if (urf.ShowDialog() == DialogResult.Cancel)
                        {
                            DBHandler.disconnectFromDB();
                        }
                        else
                        {
                            // load Admistrator only menu options
                            if (Globals.CurrentUserIsAdmin)
                            {
                                UsersButton.Visible = true;
                                ApplicationLabelsButton.Visible = true;
                                AuditTrailButton.Visible = true;
                            }
                            else
                            {
                                UsersButton.Visible = false;
                                ApplicationLabelsButton.Visible = false;
                                AuditTrailButton.Visible = false;
                            }
                            // A user whose password was reset must set a new one. Closing that
                            // dialog without OK disconnects and returns before the file is loaded.
                            if (urf.passwdIsReset)
                            {
                                PasswordForm pf = new PasswordForm(false);
                                if (pf.ShowDialog() != DialogResult.OK)
                                {
                                    DBHandler.disconnectFromDB();
                                    return;
                                }
                            }

                            ToggleShowTreeButton.Tag = "Show";

                            Cursor.Current = Cursors.WaitCursor;

                            this.Text = applicationTitle + " (" + fileName + ")";

                            // database upgrade if necessary
                            this.UpgradeDB();

                            SetBackgroundLogo(null, false);

                            //Methodology parameters
                            string methPar = DBHandler.getSetting("MethodologyParameters");
                            if (methPar != "")
                            {
                                Globals.MethodologyParameters = Convert.ToInt32(methPar);
                                Globals.severitiesTable = Globals.MethodologyParameters == 2 ? "Severities" : "Severities3";
                                Globals.likelihoodTable = Globals.MethodologyParameters == 2 ? "Likelihood" : "Likelihood3";
                                Globals.exposuresTable = Globals.MethodologyParameters == 2 ? "Exposures" : "Exposures3";
                                Globals.riskratingTable = Globals.MethodologyParameters == 2 ? "RiskRating" : "RiskRating3";
                            }

                            //Regular RA columns
                            Globals.RAMeasureVisibleColumns.Clear();
                            string meColumns = DBHandler.getSetting("RAMeasureVisibleColumns");
                            if (meColumns != "")
                            {
                                Globals.RAMeasureVisibleColumns = meColumns.Split(',').ToList();
                            }
                            //Report RA columns
                            Globals.RepRAMeasureVisibleColumns.Clear();
                            string meRepColumns = DBHandler.getSetting("RepRAMeasureVisibleColumns");
                            if (meRepColumns != "")
                            {
                                Globals.RepRAMeasureVisibleColumns = meRepColumns.Split(',').ToList();
                            }

                            // The language change runs after all settings are loaded. Its rebuild
                            // of the company tree (goTopNode true) then uses this file's
                            // methodology tables.
                            ToggleShowLeftPanel();

                            ChangeLanguage(true, true);

                            CheckOverdue();

                            RAMTypes.UserType u = DBHandler.getUser(Globals.CurrentUserName, "", Globals.CurrentLanguage);
                            if (u != null)
                            {
                                UserNameLabel.Text = u.Name;
                            }

                            Cursor.Current = Cursors.Default;
                        }
                    }
                    else
                    {
                        Cursor.Current = Cursors.Default;
                        // The failing file name is formatted into the message. A failed connection
                        // and a file that no longer exists get different messages.
                        MessageBox.Show(string.Format(Utils.AppMessage("90"), fileName), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show(string.Format(Utils.AppMessage("91"), fileName), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Depth-first, pre-order search for the node matching selectedNode, returning the first
        /// hit or null. Only nodes at selectedNode's level with a non-null Tag are compared, but
        /// every node's children are searched either way. Below level 4, tags are compared as
        /// integers. At level 4, tags are compared on the text ending one character before the last
        /// underscore; for "12_34" that is "1".
        /// </summary>
        private TreeNode FindPreviouslySelectedNode(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Level == selectedNode.Level && node.Tag != null)
                {
                    if ((node.Level < 4 && Convert.ToInt32(node.Tag) == Convert.ToInt32(selectedNode.Tag))
                        || (node.Level == 4 && node.Tag.ToString().Substring(0, node.Tag.ToString().LastIndexOf('_') - 1) == selectedNode.Tag.ToString().Substring(0, selectedNode.Tag.ToString().LastIndexOf('_') - 1)))
                    {
                        return node;
                    }
                }

                TreeNode n = FindPreviouslySelectedNode(node.Nodes);
                if (n != null)
                {
                    return n;
                }
            }

            return null;
        }

        /// <summary>
        /// A null Label means no new text was committed, and then nothing is done. An empty label,
        /// or a tag with no matching node in str, cancels the edit. On success the new modification
        /// stamp is stored and the in-memory structure is updated. A failed update reopens editing.
        /// A conflict with another user cancels the edit and rebuilds the tree from the database. A
        /// duplicate name only shows an error message.
        /// </summary>
        private void CompanyTree_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (e.Label != null)
            {
                if (e.Label.Length > 0)
                {
                    RAMTypes.StructureNodeType sn = str.GetNodeById(Convert.ToInt32(e.Node.Tag));
                    // if changing users name ...
                    if (sn != null)
                    {
                        sn.Name = e.Label;
                        sn.LangCode = Globals.CurrentLanguage;

                        int modified = 0;
                        switch (DBHandler.updateCompanyNode(sn, out modified))
                        {
                            case RAMTypes.RecordUpdateStateType.Successful:
                                sn.LastModified = modified;
                                e.Node.EndEdit(false);
                                str.UpdateNodeById(sn);
                                break;
                            case RAMTypes.RecordUpdateStateType.Unsuccessful:
                                e.CancelEdit = true;
                                MessageBox.Show(Utils.AppMessage("92"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                e.Node.BeginEdit();
                                break;
                            case RAMTypes.RecordUpdateStateType.UpdatedByOtherUser:
                                e.CancelEdit = true;
                                MessageBox.Show(Utils.AppMessage("24"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                BuildCompanyTree(false);
                                break;
                            case RAMTypes.RecordUpdateStateType.RecordAlreadyExists:
                                MessageBox.Show(Utils.AppMessage("93"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                break;
                        }
                    }
                    else
                    {
                        e.CancelEdit = true;
                    }
                }
                else
                {
                    e.CancelEdit = true;
                }
            }
        }

        /// <summary>
        /// Builds a SQL filter for DBHandler.readTasks that hides tasks already assessed in the
        /// section. For a level-4 node the section id comes from the parent's tag. That node's own
        /// task is kept available through the extra condition. Example: tag "7_15" under parent "3"
        /// gives " TaskId NOT IN (SELECT TaskId FROM RAs WHERE SectionId=3 AND TaskId &lt;&gt;
        /// 15)". Both ids pass through Convert.ToInt32 before joining, so only integer text reaches
        /// the SQL.
        /// </summary>
        private Collection<RAMTypes.TaskType> getSectionAvailableTasks()
        {
            string x = "";
            string y = "";
            if (selectedNode.Level == 4)
            {
                x = selectedNode.Parent.Tag.ToString();
                string[] temp = selectedNode.Tag.ToString().Split('_');
                y = " AND TaskId <> " + Convert.ToInt32(temp[1]).ToString();
            }
            else
            {
                x = selectedNode.Tag.ToString();
                y = "";
            }


            string filter = " TaskId NOT IN " +
                              "   (SELECT TaskId " +
                              "      FROM RAs " +
                              "     WHERE SectionId=" + Convert.ToInt32(x).ToString() + y + ")";

            return DBHandler.readTasks(Globals.CurrentLanguage, filter);
        }

        /// <summary>
        /// Tasks are keyed by name. Add throws on a repeated name and the catch swallows it, so the
        /// first task with a given name wins. With no available tasks the combo box is left
        /// unchanged, keeping its previous data source and enabled state.
        /// </summary>
        private void FillTasksComboBox(bool enabled)
        {
            Dictionary<string, int> list = new Dictionary<string, int>();

            Collection<RAMTypes.TaskType> tasksColl = getSectionAvailableTasks();

            if (tasksColl.Count > 0)
            {
                foreach (RAMTypes.TaskType tt in tasksColl)
                {
                    try
                    {
                        list.Add(tt.Name, tt.TaskId);
                    }
                    catch { }
                }

                this.TasksComboBox.DataSource = new BindingSource(list, null);
                this.TasksComboBox.DisplayMember = "Key";
                this.TasksComboBox.ValueMember = "Value";
                this.TasksComboBox.Enabled = enabled;
            }
        }

        /// <summary>
        /// Works like FillTasksComboBox but lists every shift with no filter. Repeated names keep
        /// the first entry, and an empty result leaves the combo box unchanged.
        /// </summary>
        private void FillShiftsComboBox(bool enabled)
        {
            Dictionary<string, int> list = new Dictionary<string, int>();

            Collection<RAMTypes.ShiftType> shiftsColl = DBHandler.readShifts(Globals.CurrentLanguage);

            if (shiftsColl.Count > 0)
            {
                foreach (RAMTypes.ShiftType st in shiftsColl)
                {
                    try
                    {
                        list.Add(st.Name, st.ShiftId);
                    }
                    catch { }
                }

                this.ShiftsComboBox.DataSource = new BindingSource(list, null);
                this.ShiftsComboBox.DisplayMember = "Key";
                this.ShiftsComboBox.ValueMember = "Value";
                this.ShiftsComboBox.Enabled = enabled;
            }
        }
    }
}
