/*
 * Startup work for the main window. On load it reads the language, font size, splitter position,
 * last-used directories, log record count and grid column widths from configManager.AppSettings,
 * using a fixed fallback whenever a number does not parse. It then builds the configuration menu,
 * applies language, font and label colours, and checks activation. HandleActivationStatus reads
 * the deactivation and activation files and compares their codes with the machine serial. It
 * stores text parameters in activationStatusLabelParams, which SetActivationStatusLabel turns into
 * status-bar text, and sets applicationActivated and Globals.productCustomization. CheckOverdue,
 * ReadLangFile and AddLangToMenu are separate helpers for overdue items and language files.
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
    public partial class MainForm : Form
    {

        #region Form  Load and close event handlers

        /// <summary>
        /// Event handlers are attached before any setting is read. Each setting is fetched with
        /// Settings[key].Value directly, so every key read here must exist in the configuration.
        /// Every numeric value goes through int.TryParse with a hard-coded fallback, so a blank or
        /// non-numeric entry never stops startup.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            // Add MainForm event handlers
            AddEventHandlers();

            // Get language setting
            if (configManager.AppSettings.Settings["Lang"].Value != "")
            {
                // An empty Lang value leaves Globals.CurrentLanguage unchanged, so whatever
                // language it already holds stays in use.
                Globals.CurrentLanguage = configManager.AppSettings.Settings["Lang"].Value;
            }

            // TryParse fails on a value such as "abc" or "", and in that case the font size falls
            // back to 9.
            int iSetting = 0;
            if (int.TryParse(configManager.AppSettings.Settings["FontSize"].Value, out iSetting))
            {
                Globals.CurrentFontSize = iSetting;
            }
            else
            {
                Globals.CurrentFontSize = 9;
            }
            this.Text = applicationTitle;

            #region Configuration dropdown menu setup
            // Items appear in the Configuration dropdown in the order they are added here.
            ConfigurationButton.DropDownItems.Add(HazardsButton);
            ConfigurationButton.DropDownItems.Add(MethodologyButton);
            ConfigurationButton.DropDownItems.Add(PositionsButton);
            ConfigurationButton.DropDownItems.Add(ShiftsButton);
            ConfigurationButton.DropDownItems.Add(TasksButton);
            ConfigurationButton.DropDownItems.Add(CategoriesButton);
            ConfigurationButton.DropDownItems.Add(ResponsiblesButton);
            ConfigurationButton.DropDownItems.Add(UsersButton);
            ConfigurationButton.DropDownItems.Add(ApplicationLabelsButton);
            ConfigurationButton.DropDownItems.Add(MeasureColumnsButton);
            ConfigurationButton.DropDownItems.Add(ChangePasswordButton);

            #endregion Configuration dropdown menu setup

            // This runs after Globals.CurrentLanguage has been taken from the configuration above,
            // so the chosen language is the one applied.
            ChangeLanguage(true, false);

            SetFont();
            // The parsed value goes straight into the splitterDistance field; a value that does
            // not parse gives 270, which is then applied to splitContainer1.
            if (!int.TryParse(configManager.AppSettings.Settings["SplitDistance"].Value, out splitterDistance))
            {
                splitterDistance = 270;
            }
            splitContainer1.SplitterDistance = splitterDistance;


            SetBackgroundLogo(null, true);


            // The stored directory strings are copied as they are; an empty value stays empty.
            Globals.LastOpenDir = configManager.AppSettings.Settings["LastOpenDir"].Value;
            Globals.LastLinkFileDir = configManager.AppSettings.Settings["LastLinkFileDir"].Value;

            // The value is parsed directly into the Globals field; on failure TryParse leaves it
            // at 0 and the fallback of 200 replaces it.
            if (!int.TryParse(configManager.AppSettings.Settings["LogRecordsDisplayed"].Value, out Globals.LogRecordsDisplayed))
            {
                Globals.LogRecordsDisplayed = 200;
            }

            //   Get the widths of the main datagridview columns for the Hazard List, Factor List, Measures List
            //   from the values obtained from the configuration
            if (!int.TryParse(configManager.AppSettings.Settings["RAHazardNameWidth"].Value, out raHazardNameWidth))
            {
                raHazardNameWidth = 200;
            }

            if (!int.TryParse(configManager.AppSettings.Settings["RAFactorNameWidth"].Value, out raFactorNameWidth))
            {
                raFactorNameWidth = 250;
            }


            // TryParse overwrites this 100 in every case: a stored "650" gives 650, and an
            // unparsable value gives 0 and then the 700 fallback.
            raMeasuresPanelWidth = 100;
            if (!int.TryParse(configManager.AppSettings.Settings["RAMeasuresPanelWidth"].Value, out raMeasuresPanelWidth))
            {
                raMeasuresPanelWidth = 700;
            }
            if (!int.TryParse(configManager.AppSettings.Settings["RAMeasureNameWidth"].Value, out raMeasureNameWidth))
            {
                raMeasureNameWidth = 200;
            }

            if (!int.TryParse(configManager.AppSettings.Settings["RAImplementedWidth"].Value, out raImplementedWidth))
            {
                raImplementedWidth = 250;
            }

            if (!int.TryParse(configManager.AppSettings.Settings["RADueDateWidth"].Value, out raDueDateWidth))
            {
                raDueDateWidth = 90;
            }

            if (!int.TryParse(configManager.AppSettings.Settings["RACategoryNameWidth"].Value, out raCategoryNameWidth))
            {
                raCategoryNameWidth = 150;
            }

            if (!int.TryParse(configManager.AppSettings.Settings["RAResponsibleWidth"].Value, out raResponsibleWidth))
            {
                raResponsibleWidth = 100;
            }

            if (!int.TryParse(configManager.AppSettings.Settings["RALegislationWidth"].Value, out raLegislationWidth))
            {
                raLegislationWidth = 100;
            }

            if (!int.TryParse(configManager.AppSettings.Settings["RALinkedFileNameWidth"].Value, out raLinkedFileNameWidth))
            {
                raLinkedFileNameWidth = 150;
            }

            if (!int.TryParse(configManager.AppSettings.Settings["RACommentsWidth"].Value, out raCommentsWidth))
            {
                raCommentsWidth = 150;
            }

            // C2-416 use separate grid column width for the deadline column
            if (Globals.productCustomization == RAMTypes.ProductCustomizationType.Custom2)
            {
                // The deadline column width is read only in Custom2 mode; in any other mode
                // raDeadlineWidth keeps whatever value it already had.
                if (!int.TryParse(configManager.AppSettings.Settings["RADeadlineWidth"].Value, out raDeadlineWidth))
                {
                    raDeadlineWidth = 90;
                }
            }



            // As with the measures panel, TryParse replaces this 100 either with the parsed value
            // or with 0, which the fallback then turns into 700.
            raRiskEvaluationsPanelWidth = 100;
            if (!int.TryParse(configManager.AppSettings.Settings["RARiskEvaluationsPanelWidth"].Value, out raRiskEvaluationsPanelWidth))
            {
                raRiskEvaluationsPanelWidth = 700;
            }

            if (!int.TryParse(configManager.AppSettings.Settings["RAPositionNameWidth"].Value, out raPositionNameWidth))
            {
                raPositionNameWidth = 200;
            }

            // The severity, likelihood and exposure columns, both current and objective, all fall
            // back to a narrow 20.
            if (!int.TryParse(configManager.AppSettings.Settings["RASeverityWidth"].Value, out raSeverityWidth))
            {
                raSeverityWidth = 20;
            }

            if (!int.TryParse(configManager.AppSettings.Settings["RALikelihoodWidth"].Value, out raLikelihoodWidth))
            {
                raLikelihoodWidth = 20;
            }

            if (!int.TryParse(configManager.AppSettings.Settings["RAExposureWidth"].Value, out raExposureWidth))
            {
                raExposureWidth = 20;
            }


            if (!int.TryParse(configManager.AppSettings.Settings["RAObjSeverityWidth"].Value, out raObjSeverityWidth))
            {
                raObjSeverityWidth = 20;
            }

            if (!int.TryParse(configManager.AppSettings.Settings["RAObjLikelihoodWidth"].Value, out raObjLikelihoodWidth))
            {
                raObjLikelihoodWidth = 20;
            }

            if (!int.TryParse(configManager.AppSettings.Settings["RAObjExposureWidth"].Value, out raObjExposureWidth))
            {
                raObjExposureWidth = 20;
            }

            if (!int.TryParse(configManager.AppSettings.Settings["RARiskWidth"].Value, out raRiskWidth))
            {
                raRiskWidth = 140;
            }

            if (!int.TryParse(configManager.AppSettings.Settings["RAObjectiveWidth"].Value, out raObjectiveWidth))
            {
                raObjectiveWidth = 90;
            }


            // The header labels share Globals.ABackColor so the grid headers look alike;
            // ColumnSelectLabel also gets a Silver foreground.
            aHazardLabel.BackColor = Globals.ABackColor;
            aHazardousFactorsLabel.BackColor = Globals.ABackColor;
            aHazardControlMeasuresLabel.BackColor = Globals.ABackColor;
            ColumnSelectLabel.BackColor = Globals.ABackColor;
            ColumnSelectLabel.ForeColor = Color.Silver;

            aMeasureNameLabel.BackColor = Globals.ABackColor;
            aMeasureImplementedLabel.BackColor = Globals.ABackColor;
            aMeasureDueDateLabel.BackColor = Globals.ABackColor;
            aMeasureCategoryLabel.BackColor = Globals.ABackColor;
            aMeasureResponsibleLabel.BackColor = Globals.ABackColor;
            aMeasureLegislationLabel.BackColor = Globals.ABackColor;
            aMeasureLinkedFileLabel.BackColor = Globals.ABackColor;
            aMeasureCommentsLabel.BackColor = Globals.ABackColor;
            aMeasureDeadlineLabel.BackColor = Globals.ABackColor; //C2-416 new grid column.

            aRiskEvaluationLabel.BackColor = Globals.ABackColor;
            aEvaluationsPositionNameLabel.BackColor = Globals.ABackColor;
            aEvaluationsSeverityLabel.BackColor = Globals.ABackColor;
            aEvaluationsLikelihoodLabel.BackColor = Globals.ABackColor;
            aEvaluationsExposureLabel.BackColor = Globals.ABackColor;
            aEvaluationsRAObjSeverityLabel.BackColor = Globals.ABackColor;
            aEvaluationsRAObjLikelihoodLabel.BackColor = Globals.ABackColor;
            aEvaluationsRAObjExposureLabel.BackColor = Globals.ABackColor;
            aEvaluationsRiskLabel.BackColor = Globals.ABackColor;
            aEvaluationsRAObjectiveLabel.BackColor = Globals.ABackColor;
            aEvaluationsInitialLabel.BackColor = Globals.ABackColor;
            aEvaluationsFinalLabel.BackColor = Globals.ABackColor;

            // The activation check may show the modal ActivationForm and message boxes. It also
            // sets Globals.productCustomization, which the two customization checks below read.
            HandleActivationStatus();

            // ASS-452
            if (Globals.productCustomization == RAMTypes.ProductCustomizationType.Custom1)
                selectedRAExtendedToolStripMenuItem.Visible = true;

            # region C2-16
            // C2-16: add a separate print option for the PPP when in Custom2 mode
            if (Globals.productCustomization == RAMTypes.ProductCustomizationType.Custom2)
            {
                // In Custom2 mode an extra Print entry is created. Its text comes from
                // Utils.AppLabel, given a default text and a label key, and a click calls
                // C2MenuPPPReportHandler.
                PPPMenuItem = new ToolStripMenuItem(Utils.AppLabel("Prevention and Protection Plan","C2-14"), null, C2MenuPPPReportHandler);
                PrintButton.DropDownItems.Add(PPPMenuItem);
            }            
            #endregion C2-16

        }
        /// <summary>
        /// Element 0 of activationStatusLabelParams is a default text and element 1 a label key;
        /// both go to Utils.AppLabel, and the result is used as a format string with element 2 as
        /// its argument. Each nullable argument changes its property only when it is not null, so
        /// (null, null, null) updates only the text. The visible argument controls
        /// ApplicationDeactivationLabel, not ActivationStatusLabel.
        /// </summary>
        private void SetActivationStatusLabel(ToolStripItemDisplayStyle? ds, bool? isLink, bool? visible)
        {
            if (activationStatusLabelParams != null)
            {
                ActivationStatusLabel.Text = String.Format(Utils.AppLabel(activationStatusLabelParams[0], activationStatusLabelParams[1]),
                    activationStatusLabelParams[2]);
            }
            else
            {
                // With no parameters set, the status label is cleared.
                ActivationStatusLabel.Text = "";
            }
            if (ds != null)
            {
                ActivationStatusLabel.DisplayStyle = (ToolStripItemDisplayStyle)ds;
            }
            if (isLink != null)
            {
                ActivationStatusLabel.IsLink = (bool)isLink;
            }
            if (visible != null)
            {
                ApplicationDeactivationLabel.Visible = (bool)visible;
            }
        }

        /// <summary>
        /// The deactivation label starts hidden, and each outcome below decides whether it is
        /// shown. Every path that runs to the end sets applicationActivated and calls
        /// SetActivationStatusLabel; the two early returns happen before the activation file is
        /// opened.
        /// </summary>
        private void HandleActivationStatus()
        {
            ApplicationDeactivationLabel.Visible = false;
            // When the deactivation file is missing this stays "". When the file exists but is
            // empty, ReadLine returns null and it becomes null.
            string oldDeactivationCode = "";
            List<string> deactivationCodes = new List<string>();
            if (System.IO.File.Exists(Globals.DeactivationFile))
            {
                System.IO.StreamReader sr = new System.IO.StreamReader(Globals.DeactivationFile);
                string line = "";
                // The first line is the current deactivation code, and every later line is a
                // revoked activation code. Later lines are collected only when a first line
                // exists.
                if ((oldDeactivationCode = sr.ReadLine()) != null)
                {
                    while ((line = sr.ReadLine()) != null)
                    {
                        deactivationCodes.Add(line);
                    }
                }
                sr.Close();
            }
            bool wasTrial = false;
            bool activationLaunched = false;
            // Both the current and the older activation file names are checked. The activation
            // dialog is launched only when neither file exists.
            if (!System.IO.File.Exists(Globals.ActivationFile) && !System.IO.File.Exists(Globals.OldActivationFile))
            {
                // Program never activated - start activation
                activationLaunched = true;
                applicationActivated = false;

                ActivationForm af = new ActivationForm(appDeactivationCode, true);
                // Any dialog result other than OK leaves the application unactivated and ends the
                // method with the "not activated yet" status.
                if (af.ShowDialog() != DialogResult.OK)
                {
                    activationStatusLabelParams = new string[] { "Status: Not activated yet. Click to start activation process", "204d", "" };
                    SetActivationStatusLabel(null, null, null);
                    return;
                }
                // wasTrial decides whether message 23b or 23 is shown after a successful
                // activation below.
                wasTrial = af.isTrialStatus;
            }

            System.IO.StreamReader sr1 = null;


            // The current file name is preferred over the older one. If neither exists even after
            // the dialog, the method returns without changing the status label.
            if (System.IO.File.Exists(Globals.ActivationFile))
                sr1 = new System.IO.StreamReader(Globals.ActivationFile);
            else if (System.IO.File.Exists(Globals.OldActivationFile))
                sr1 = new System.IO.StreamReader(Globals.OldActivationFile);
            else
                return;

            string serial2ActCode, actCode, featureEnableChecksum;
            serial2ActCode = actCode = featureEnableChecksum = "";
            int licenseDurationText = 0;
            DateTime licenceExpDate = DateTime.MinValue;
            int customization = 0;
            // The file is read as up to three lines: a serial-derived code, an activation code and
            // a feature checksum. A missing or empty first or second line falls through to the
            // generic invalid-code branches at the end.
            string line2 = sr1.ReadLine();
            serial2ActCode = line2;
            if (line2 != null && serial2ActCode.Length > 0)
            {
                line2 = sr1.ReadLine();
                actCode = line2;
                if (line2 != null && actCode.Length > 0)
                {
                    line2 = sr1.ReadLine();
                    featureEnableChecksum = line2;
                    // With all three lines present the code is checked as a full licence. With
                    // only two lines, the second is treated as a trial code in the else branch.
                    if (line2 != null && featureEnableChecksum.Length > 0)
                    {
                        // The first line must equal Utils.Enc2 of this machine's serial number,
                        // which ties the file to the machine. Any mismatch marks the application
                        // as deactivated.
                        if (serial2ActCode != Utils.Enc2(Utils.GetSerialNumber()))
                        {
                            // Invalid code
                            MessageBox.Show(Utils.AppMessage("21"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.None);
                            activationStatusLabelParams = new string[] { "Status: Deactivated<parameter>. Click to start activation process", "204a", "" };
                            SetActivationStatusLabel(null, null, null);
                            applicationActivated = false;
                        }
                        else if (deactivationCodes.Contains(actCode))
                        {
                            appDeactivationCode = oldDeactivationCode;
                            activationStatusLabelParams = new string[] { "Status: Deactivated<parameter>. Click to start activation process", "204a", " (" + oldDeactivationCode + ")" };
                            SetActivationStatusLabel(ToolStripItemDisplayStyle.ImageAndText, true, false);
                            applicationActivated = false;
                        }
                        else if (actCode.Length == 17 && actCode == Utils.ProduceActivationCode(featureEnableChecksum, serial2ActCode, oldDeactivationCode))
                        {
                            if (activationLaunched)
                                MessageBox.Show(Utils.AppMessage(wasTrial ? "23b" : "23"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.None);
                            activationStatusLabelParams = new string[] { "Full Version - Usage Code: <parameter>", "203", serial2ActCode };
                            SetActivationStatusLabel(ToolStripItemDisplayStyle.Text, false, true);
                            applicationActivated = true;
                            customization = 0;
                            Globals.productCustomization = (RAMTypes.ProductCustomizationType)customization;
                        }
                        else if (Utils.ExtractTypeExpDateCustomFromCode(actCode, ref licenseDurationText, ref licenceExpDate, ref customization) == Utils.ProduceActivationCode(featureEnableChecksum, serial2ActCode, oldDeactivationCode))
                        {
                            // An expiry still equal to DateTime.MinValue, its starting value, is
                            // treated as an invalid code.
                            if (licenceExpDate.Date == DateTime.MinValue)
                            {
                                // invalid licence expiry date
                                MessageBox.Show(Utils.AppMessage("21"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.None);
                                activationStatusLabelParams = new string[] { "Status: Deactivated<parameter>. Click to start activation process", "204a", " (" + oldDeactivationCode + ")" };
                                SetActivationStatusLabel(ToolStripItemDisplayStyle.ImageAndText, true, false);
                                applicationActivated = false;
                            }
                            else if (licenceExpDate.Date < DateTime.Now.Date)
                            {
                                MessageBox.Show(Utils.AppMessage("21a"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.None);
                                activationStatusLabelParams = new string[] { "Status: License expired since <parameter>. Click to start renewal process", "204c", licenceExpDate.Date.ToShortDateString() };
                                SetActivationStatusLabel(ToolStripItemDisplayStyle.ImageAndText, true, false);
                                applicationActivated = false;
                            }
                            else
                            {
                                // With a duration above 0 and an expiry less than 30 days away,
                                // for example 10 days, the reminder 21b appears on roughly one
                                // start in five, since r.Next(0, 5) returns 0 to 4. Without that
                                // reminder case, the success message is shown only after a fresh
                                // activation.
                                if (licenseDurationText > 0 && licenceExpDate.Date < DateTime.Now.Date.AddDays(30))
                                {
                                    Random r = new Random();
                                    if (r.Next(0, 5) == 0)
                                        MessageBox.Show(Utils.AppMessage("21b"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.None);
                                }
                                else if (activationLaunched)
                                    MessageBox.Show(Utils.AppMessage(wasTrial ? "23b" : "23"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.None);

                                // Label key 204 is used when the duration is 0, and 203a
                                // otherwise. The expiry date fills the placeholder.
                                activationStatusLabelParams = new string[] { "Full Version - Valid License until: <parameter>", (licenseDurationText == 0) ? "204" : "203a", licenceExpDate.Date.ToShortDateString() };
                                SetActivationStatusLabel(ToolStripItemDisplayStyle.ImageAndText, true, true);
                                applicationActivated = true;
                                // Only customization values 1 and 2 map to the enum; any other
                                // value, such as 0 or 5, gives the enum's default.
                                Globals.productCustomization = (customization == 1 || customization == 2) ? (RAMTypes.ProductCustomizationType)customization : default(RAMTypes.ProductCustomizationType); // ASS-452
                            }
                        }
                        else
                        {
                            // The code matched neither the permanent form nor the time-limited
                            // form.
                            MessageBox.Show(Utils.AppMessage("21"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.None);
                            activationStatusLabelParams = new string[] { "Status: Deactivated<parameter>. Click to start activation process", "204a", "" };
                            SetActivationStatusLabel(null, null, null);
                            applicationActivated = false;
                        }
                    }
                    else
                    {
                        // For a trial, the text Utils.Dec returns for the activation code is
                        // parsed from index 7 onward as yyyyMMdd in the invariant culture; any
                        // other format is rejected.
                        DateTime parsedDate;
                        string[] dateConvert = { "yyyyMMdd" };
                        if (!DateTime.TryParseExact(Utils.Dec(actCode).Substring(7), dateConvert, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out parsedDate))
                        {
                            // Invalid code
                            MessageBox.Show(Utils.AppMessage("21"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.None);
                            activationStatusLabelParams = new string[] { "Status: Deactivated<parameter>. Click to start activation process", "204a", "" };
                            SetActivationStatusLabel(null, null, null);
                            applicationActivated = false;
                        }
                        else if (parsedDate.AddDays(30) < DateTime.Now)
                        {
                            MessageBox.Show(Utils.AppMessage("22"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.None);
                            activationStatusLabelParams = new string[] { "Status: Deactivated<parameter>. Click to start activation process", "204a", "" };
                            SetActivationStatusLabel(null, null, null);
                            applicationActivated = false;
                        }
                        else // valid trial code
                        {
                            // trialEndDate is kept in a field, and the status text shows it as a
                            // short date.
                            trialEndDate = parsedDate.AddDays(30);
                            activationStatusLabelParams = new string[] { "Trial Version - Trial period ends: <parameter>", "204", trialEndDate.ToShortDateString() };
                            SetActivationStatusLabel(null, null, null);
                            applicationActivated = true;
                            // Message 23b appears only when the activation dialog was run during
                            // this start.
                            if (activationLaunched)
                                MessageBox.Show(Utils.AppMessage("23b"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.None);
                        }
                    }
                }
                else
                {
                    // Second line missing or empty.
                    MessageBox.Show(Utils.AppMessage("21"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.None);
                    activationStatusLabelParams = new string[] { "Status: Deactivated<parameter>. Click to start activation process", "204a", "" };
                    SetActivationStatusLabel(null, null, null);
                    applicationActivated = false;
                }
            }
            else
            {
                // First line missing or empty, or the file itself is empty.
                MessageBox.Show(Utils.AppMessage("21"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.None);
                activationStatusLabelParams = new string[] { "Status: Deactivated<parameter>. Click to start activation process", "204a", "" };
                SetActivationStatusLabel(null, null, null);
                applicationActivated = false;
            }
            // Every path that opened sr1 reaches this line, so the reader is closed after each
            // outcome.
            sr1.Close();
        }

        /// <summary>
        /// Fills the shared data arrays, passing -1 for each filter and true, then reads overdue RA
        /// revisions and overdue measures in the current language. OverDueForm is shown modally
        /// only when at least one list has entries. freeDataArrays is called in every case, pairing
        /// with the fill call.
        /// </summary>
        private void CheckOverdue()
        {
            DBHandler.fillDataArrays(-1, -1, -1, true);

            Collection<RAMTypes.MonitoringRAType> allOverdueRAs = DBHandler.readMonitoringRARevisions(Globals.CurrentLanguage, -1, -1, -1, true);
            Collection<RAMTypes.MonitoringHazardMeasureType> allOverdueMeasures = DBHandler.readMonitoringRAHazardMeasures(Globals.CurrentLanguage, -1, -1, -1, -1, true);

            if (allOverdueRAs.Count > 0 || allOverdueMeasures.Count > 0)
            {
                OverDueForm odForm = new OverDueForm(allOverdueRAs, allOverdueMeasures);
                odForm.ShowDialog();
            }
            DBHandler.freeDataArrays();
        }
        #endregion Form Load

        #region Language file methods

        // Read language file: language names, labels, messages
        // Returns true if selected language file doesn't exist, thus default language is used
        private bool ReadLangFile(string lang, out Collection<RAMTypes.LanguageType> langs, out Dictionary<string, string> labels,
                                  out Dictionary<string, string> messages)
        {
            // The out parameters start as empty collections, so an empty file returns empty
            // results instead of nulls.
            langs = new Collection<RAMTypes.LanguageType>();
            labels = new Dictionary<string, string>();
            messages = new Dictionary<string, string>();

            bool fileDoesNotExist = false;

            // Select language file
            string fileName = Path.Combine(Globals.PublicAppDocumentsDir, "Lang", lang + ".lng");
            // A missing language file falls back to ENG.lng and makes the method return true. If
            // ENG.lng is missing as well, File.Open with FileMode.Open throws.
            if (!File.Exists(fileName))
            {
                fileName = Path.Combine(Globals.PublicAppDocumentsDir, "Lang", @"ENG.lng"); // Default
                fileDoesNotExist = true;
            }

            // Read language file
            string fileContent = string.Empty;
            using (FileStream fs = File.Open(fileName, FileMode.Open))
            {
                using (StreamReader sr = new StreamReader(fs))
                    fileContent = sr.ReadToEnd();
            }
            if (fileContent.Length > 0)
            {
                // Handle each line based on prefix
                string[] fileLines = fileContent.Split('\n');
                // [LANGUAGES] turns on language mode, [LABELS] switches to label mode, and
                // [MESSAGES] turns both off. Pairs that come after [MESSAGES], or before any tag,
                // are stored as messages.
                bool prefixLang = false;  // Reading languages
                // langSeq numbers languages 1, 2, 3 in the order they appear in the file.
                int langSeq = 0;  // Lang sequence (start by 1)
                bool prefixLabel = false; // Reading labels
                foreach (string lineText in fileLines)
                {
                    string line = lineText.Trim();
                    // Lines are trimmed first, so an indented line starting with * is also skipped
                    // as a comment.
                    if (line.StartsWith("*") || line == "")
                        continue; // Skip comments and empty lines

                    // Change reading mode when encountering [TAG]
                    if (line == "[LANGUAGES]")
                        prefixLang = true;
                    else if (line == "[LABELS]")
                    {
                        prefixLang = false;
                        prefixLabel = true;
                    }
                    else if (line == "[MESSAGES]")
                        prefixLabel = false;
                    else // Expecting key = value
                    {
                        // Only the text between the first and second '=' is kept, so "A=b=c" gives
                        // the value "b". Lines with no '=' are ignored.
                        string[] parts = line.Split('=');
                        if (parts.Length >= 2)
                        {
                            if (prefixLang) // Reading language mode
                            {
                                // The value is split on commas: the first part is passed as the
                                // third constructor argument, and the optional second part becomes
                                // value, or "" when it is absent.
                                string[] valueChk = parts[1].Trim().Split(',');
                                string value = "";
                                if (valueChk.Length > 1)
                                    value = valueChk[1].Trim();
                                langSeq++;
                                langs.Add(new RAMTypes.LanguageType(parts[0].Trim(), Globals.CurrentLanguage, valueChk[0].Trim(), langSeq, true, value, 0));
                            }
                            else if (prefixLabel) // Reading label mode
                                labels.Add(parts[0].Trim(), parts[1].Trim());
                            else
                                messages.Add(parts[0].Trim(), parts[1].Trim());
                        }
                    }
                }
            }

            // The return value is true only when the requested language file was missing and
            // ENG.lng was read instead.
            return fileDoesNotExist;
        }

        /// <summary>
        /// Adds one language to the languages menu
        /// </summary>
        /// <param name="key"></param>
        /// <param name="lineText"></param>
        /// <param name="dbLangs"></param>
        /// <param name="flgLangSeq"></param>
        private void AddLangToMenu(string key, string lineText, Collection<RAMTypes.LanguageType> dbLangs, ref int flgLangSeq)
        {
            // The line is split on commas the same way as in ReadLangFile. flgLangSeq is passed by
            // ref, so a caller starting at 0 numbers successive languages 1, 2, 3.
            string[] valueChk = lineText.Trim().Split(',');
            string value = "";
            if (valueChk.Length > 1)
                value = valueChk[1].Trim();

            flgLangSeq++;
            bool visibilityFlg = true;

            // A language is visible by default. When dbLangs is given and contains an entry whose
            // Code equals the trimmed key, that entry's Visible flag is used instead.
            if (dbLangs != null)
            {
                RAMTypes.LanguageType dbLang = dbLangs.FirstOrDefault(l => l.Code == key.Trim());
                if (dbLang != null)
                    visibilityFlg = dbLang.Visible;
            }
            // The new entry is appended to Globals.AllLangs without checking for an existing entry
            // with the same code.
            Globals.AllLangs.Add(new RAMTypes.LanguageType(key.Trim(), Globals.CurrentLanguage, valueChk[0].Trim(), flgLangSeq, visibilityFlg, value, 0));
        }
        #endregion

    }

}
