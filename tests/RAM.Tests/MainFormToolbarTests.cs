/*
 * Exercises the toolbar, configuration and window-level handlers of the main form through the
 * MainWindow helpers. WithNewFile opens the form on a fresh file and ShownUnactivated opens it
 * with none. Click and ClosingDialogs run a private handler and return what it brought up: dialogs
 * by class name and message boxes by text. Tests that change shared state save it first and
 * restore it in finally. That state includes Globals, the language folder, the config file, the
 * activation file and the product customisation.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;
using static RAM.RAMTypes;

namespace RAM.Tests
{
    using static MainWindow;

    public class MainFormToolbarTests
    {
        /// <summary>The toolbar and configuration buttons that work on the open file, with the dialog each opens.</summary>
        static readonly (string Handler, string Dialog)[] FileButtons =
        {
            ("CompanyDataButton_Click", "CompanyDataForm"), ("MethodologyButton_Click", "MethodologyForm"),
            ("HazardsButton_Click", "HazardsForm"), ("ShiftsButton_Click", "ShiftsForm"), ("TasksButton_Click", "TasksForm"),
            ("PositionsButton_Click", "PositionsForm"), ("CategoriesButton_Click", "MeasureCategoriesForm"),
            ("ResponsiblesButton_Click", "MeasureResponsiblesForm"), ("UsersButton_Click", "UsersForm"),
            ("ChangePasswordButton_Click", "PasswordForm"), ("DataMonitoringButton_Click", "MonitoringForm"),
            ("AuditTrailButton_Click", "AuditTrailForm"),
        };

        /// <summary>
        /// With a file open, each button brings up exactly its own dialog and nothing else.
        /// </summary>
        [Fact]
        public void EachButtonOpensItsDialogOnTheOpenFile()
        {
            var form = WithNewFile(out string file);
            try
            {
                // The labels and About buttons are added only here. They are left out of
                // FileButtons, so the no-file test does not expect them to refuse.
                foreach (var (handler, dialog) in FileButtons.Concat(new[] { ("ApplicationLabelsButton_Click", "LanguagesForm"), ("AboutButton_Click", "AboutForm") }))
                    Assert.Equal(new[] { dialog }, Click(form, handler));
                // The monitoring data is freed once its dialog has closed.
                Assert.Null(typeof(DBHandler).GetField("monTasks", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));

                // The users' privileges and the methodology's risk-rating graph (of the file's ratings) open from their dialogs.
                foreach (var (owner, handler, dialog) in new (Form, string, string)[] {
                    (new UsersForm(), "UserPriviledgesButton_Click", "UserPriviledgesForm"),
                    (new MethodologyForm(), "GraphButton_Click", "RiskRatingGraphForm") })
                    using (owner)
                    {
                        // Shown and then hidden before the handler runs, so the handler acts on an
                        // owner that has loaded but is not on screen.
                        owner.Show();
                        owner.Hide();
                        Assert.Equal(new[] { dialog }, ClosingDialogs(form, () => Call(owner, handler, owner, EventArgs.Empty)));
                    }

                // Help opens RAMhelp.pdf beside the program; with no PDF viewer here it says so.
                Assert.True(File.Exists(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "RAMhelp.pdf")));
                // Format fills the message's placeholder with the file's name. The test expects
                // this text because no PDF viewer is available here.
                Assert.Equal(new[] { string.Format(Utils.AppMessage("141"), "RAMhelp.pdf") }, Click(form, "HelpButton_Click"));
            }
            finally
            {
                Dispose(form, file);
            }
        }

        [Fact]
        public void WithNoFileOpenTheFileButtonsSayNoFileIsOpen()
        {
            // Disconnecting first makes sure no file is open, whatever ran before.
            DBHandler.disconnectFromDB();
            var form = ShownUnactivated();
            try
            {
                // Each file button, with none excepted, raises the same single message.
                foreach (var (handler, _) in FileButtons)
                    Assert.Equal(new[] { Utils.AppMessage("1") }, Click(form, handler));
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void ALanguageInsertedAfterAnEditIsListedAndHidden()
        {
            var form = WithNewFile(out string file);
            // A temporary Lang folder holds a copy of ENG.lng. The edit and the insert write to
            // that copy, and the finally block restores both globals and deletes the folder.
            string savedDir = Globals.PublicAppDocumentsDir, dir = Path.Combine(Path.GetTempPath(), "RAM.Tests.Lang." + Guid.NewGuid().ToString("N"));
            var savedLangs = Globals.AllLangs;
            string eng = Path.Combine(dir, "Lang", "ENG.lng");
            Directory.CreateDirectory(Path.GetDirectoryName(eng));
            File.Copy(Path.Combine(savedDir, "Lang", "ENG.lng"), eng);
            try
            {
                Globals.PublicAppDocumentsDir = dir;
                // The new collection wraps its own list, so adding the new language leaves
                // savedLangs unchanged.
                Globals.AllLangs = new System.Collections.ObjectModel.Collection<LanguageType>(savedLangs.ToList());
                // The insert dialog, filled in and confirmed once it is up. Both dialogs are
                // disposed here, as Mono's finalizer fails on an owned dialog left undisposed.
                Form languages = null, insertDialog = null;
                // The insert dialog is modal inside InsertLanguageButton_Click. This WinForms
                // timer ticks on the UI thread during that dialog's message loop, and that is how
                // the dialog gets filled in.
                var insert = new Timer { Interval = 100 };
                insert.Tick += (s, e) =>
                {
                    var d = Application.OpenForms.OfType<LanguageInsertForm>().FirstOrDefault(x => x.Visible);
                    // Until the dialog is visible, the tick does nothing and tries again 100 ms
                    // later.
                    if (d == null) return;
                    // Stopped before filling in, so a later tick cannot fill a second dialog.
                    insert.Stop();
                    insertDialog = d;
                    Field<TextBox>(d, "LanguageInsertAbbreviationText").Text = "DEU";
                    Field<TextBox>(d, "LanguageInsertNameText").Text = "Deutsch";
                    Field<TextBox>(d, "LanguageInsertFlagFileText").Text = "ENG.png";
                    // The labels are taken from the temporary copy, which already holds the edit
                    // made beforehand.
                    Field<TextBox>(d, "LanguageInsertLabelsText").Text = eng;
                    Field<Button>(d, "LanguageInsertOKButton").PerformClick();
                };
                Click(form, "ApplicationLabelsButton_Click", null, f =>
                {
                    if (!(f is LanguagesForm)) return false;
                    // The edit comes before the insert. The check on the file afterwards shows
                    // that the insert did not discard it.
                    Edit(Field<DataGridView>(f, "LabelsDataGrid"), 3, "OtherLangLabel", c => c.Text = "Open file");
                    insert.Start();
                    // Call returns only after the insert dialog has closed, so the new language is
                    // selected by the next line.
                    Call(f, "InsertLanguageButton_Click", null, EventArgs.Empty);
                    insert.Dispose();
                    Assert.Equal("DEU", Field<ComboBox>(f, "LanguageSelectionComboBox").SelectedValue);
                    Call(f, "HideLanguageButton_Click", null, EventArgs.Empty);
                    f.Close();
                    languages = f;
                    return true;
                });
                // Both dialogs are set by the callbacks above and are disposed once Click has
                // returned.
                insertDialog.Dispose();
                languages.Dispose();
                // The edit made before the insert is kept, and the new language is hidden.
                Assert.Contains("1=Open file", File.ReadAllLines(eng));
                // The language is looked up by Code and DisplayLang both being DEU. Visible is
                // false after the hide.
                Assert.False(DBHandler.readLanguages().Single(l => l.Code == "DEU" && l.DisplayLang == "DEU").Visible);
            }
            finally
            {
                Globals.PublicAppDocumentsDir = savedDir;
                Globals.AllLangs = savedLangs;
                Dispose(form, file);
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void SelectingALanguageReloadsItAndAFontSizeResizesTheWindow()
        {
            var form = WithNewFile(out string file);
            var tree = (TreeView)Field(form, "CompanyTree");
            try
            {
                var languages = (ToolStripSplitButton)Field(form, "SelectLanguageButton");
                var eng = languages.DropDownItems.Cast<ToolStripItem>().Single(i => (string)i.Tag == "ENG");
                // The messages and the tree are emptied first, so the checks below show that
                // picking the language loads both again.
                Globals.ApplicationMessages.Clear();
                tree.Nodes.Clear();
                ClosingDialogs(form, () => Call(form, "LanguageButton_DropDownItemClicked", languages, new ToolStripItemClickedEventArgs(eng)));
                Assert.Equal("ENG", Globals.CurrentLanguage);
                Assert.Equal("No RAM file is open. Open or create a file first.", Utils.AppMessage("1"));
                Assert.Equal(Path.GetFileNameWithoutExtension(file), tree.Nodes[0].Text);

                var fontSizes = (ToolStripSplitButton)Field(form, "FontSizeButton");
                var size14 = (ToolStripMenuItem)Field(form, "FontSizeMenuItem14");
                // Picking 14 sets the global size, ticks that menu item and applies the size to
                // both the tree and the text box.
                ClosingDialogs(form, () => Call(form, "FontSizeButton_DropDownItemClicked", fontSizes, new ToolStripItemClickedEventArgs(size14)));
                Assert.Equal(14f, Globals.CurrentFontSize);
                Assert.True(size14.Checked);
                Assert.Equal(14f, tree.Font.Size);
                Assert.Equal(14f, ((Control)Field(form, "PreparedByTextBox")).Font.Size);
            }
            finally
            {
                Dispose(form, file);
            }
        }

        [Fact]
        public void AMadeUpActivationCodeLeavesTheProgramUnactivated()
        {
            var form = ShownUnactivated();
            try
            {
                // The directory is created first, so writing the activation file cannot fail for
                // lack of it.
                Directory.CreateDirectory(Path.GetDirectoryName(Globals.ActivationFile));
                Utils.WriteActivationFile(Globals.ActivationFile, Utils.Enc2(Utils.GetSerialNumber()), "MADEUPCODE1234567", "Test user");
                // HandleActivationStatus reads the file just written. For this code it raises one
                // message, leaves the program unactivated with the Deactivated text, and New then
                // does nothing.
                Assert.Equal(new[] { Utils.AppMessage("21") }, ClosingDialogs(form, () => Call(form, "HandleActivationStatus")));
                Assert.False((bool)Field(form, "applicationActivated"));
                Assert.Equal("Status: Deactivated. Click to start activation process", ((ToolStripStatusLabel)Field(form, "ActivationStatusLabel")).Text);
                Assert.Empty(Click(form, "NewFileButton_Click"));
            }
            finally
            {
                // The attribute is cleared before deleting, as in the activation form test, so a
                // read-only flag cannot block the delete.
                if (File.Exists(Globals.ActivationFile))
                {
                    File.SetAttributes(Globals.ActivationFile, FileAttributes.Normal);
                    File.Delete(Globals.ActivationFile);
                }
                form.Dispose();
            }
        }

        [Fact]
        public void ClosingTheWindowSavesItsSettingsAndExitClosesIt()
        {
            var form = ShownUnactivated();
            string config = Path.Combine(Globals.AppDocumentsDir, "RAM.exe.config");
            XElement Setting(XDocument doc, string key) => doc.Descendants("add").Single(a => (string)a.Attribute("key") == key);
            var before = XDocument.Load(config);
            // Each value is chosen to differ from the saved one, so a successful write is visible.
            // A FontSize of "10" becomes "12" and anything else becomes "10"; a SplitDistance of
            // 300 becomes 310 and anything else becomes 300.
            string size = Setting(before, "FontSize").Attribute("value").Value == "10" ? "12" : "10";
            int split = Setting(before, "SplitDistance").Attribute("value").Value == "300" ? 310 : 300;
            try
            {
                var fontSizes = (ToolStripSplitButton)Field(form, "FontSizeButton");
                Call(form, "FontSizeButton_DropDownItemClicked", fontSizes, new ToolStripItemClickedEventArgs(fontSizes.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == size)));
                // SplitterEventArgs takes x, y, splitX and splitY, so split is passed as the
                // splitter's x position.
                Call(form, "splitContainer1_SplitterMoved", form, new SplitterEventArgs(0, 0, split, 0));

                // Closing asks for confirmation (answered Yes), then writes the settings.
                Assert.Equal(new[] { Utils.AppMessage("901") }, ClosingDialogs(form, form.Close));
                // The config is reloaded from disk, so the checks see what was actually written.
                var after = XDocument.Load(config);
                Assert.Equal(size, Setting(after, "FontSize").Attribute("value").Value);
                Assert.Equal(split.ToString(), Setting(after, "SplitDistance").Attribute("value").Value);

                // Exit closes the window after the same confirmation, and saves the settings too.
                form = ShownUnactivated();
                fontSizes = (ToolStripSplitButton)Field(form, "FontSizeButton");
                // A size different from the first one, so the second save can be seen as well.
                string other = size == "10" ? "12" : "10";
                Call(form, "FontSizeButton_DropDownItemClicked", fontSizes, new ToolStripItemClickedEventArgs(fontSizes.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == other)));
                Assert.Equal(new[] { Utils.AppMessage("901") }, Click(form, "ExitButton_Click"));
                Assert.True(form.IsDisposed);
                Assert.Equal(other, Setting(XDocument.Load(config), "FontSize").Attribute("value").Value);
            }
            finally
            {
                form.Dispose();
                // Writing the loaded document back restores the config as it stood before the
                // test.
                before.Save(config);
            }
        }

        [Fact]
        public void PreventionAndProtectionPlanFillsTheSheetOfTheSelectedAssessment()
        {
            // The plan is a Custom2 product's: a licence sets that, so the test sets it itself.
            Globals.productCustomization = ProductCustomizationType.Custom2;
            // Taken one second early, so the CSV written in this run still qualifies by
            // LastWriteTime even if file times are coarse.
            var start = DateTime.Now.AddSeconds(-1);
            var form = WithNewFile(out string file);
            try
            {
                // The new system takes the id after the largest existing node and hangs under that
                // node, so its ids cannot clash with the template's nodes.
                int lm, system = DBHandler.getMaxNodeId() + 1;
                DBHandler.insertCompanyNode(system, "ENG", "Welding shop", system - 1, StructureLevelType.System, out lm);
                DBHandler.insertCompanyNode(system + 1, "ENG", "Bay 1", system, StructureLevelType.Subsystem, out lm);
                DBHandler.insertCompanyNode(system + 2, "ENG", "Section A", system + 1, StructureLevelType.Section, out lm);
                DBHandler.insertTask(1, "ENG", "Welding", out lm);
                DBHandler.insertShift(1, "ENG", "Day", out lm);
                DBHandler.insertPosition(1, "ENG", "Welder", out lm);
                DBHandler.insertMeasureCategory(1, "ENG", "Technical", out lm);
                DBHandler.insertMeasureCategory(2, "ENG", "Organizational", out lm);
                DBHandler.insertMeasureResponsible(1, "ENG", "Foreman", out lm);
                DBHandler.insertHazard(1, "ENG", "Noise", out lm);
                DBHandler.insertHazardMeasure(1, 1, "ENG", "Ear plugs", 1, "", out lm);
                DBHandler.insertHazardMeasure(1, 2, "ENG", "Enclosure", 2, "", out lm);
                DBHandler.insertRA(new RAType(-1, system + 2, 0, DateTime.Today, Globals.MinDate, "Ann", "Bob", 1, "Cid", 1, 3, "ENG"));
                // Single holds because the new file contains only this assessment.
                int ra = DBHandler.readRAs("ENG", "").Single().Id;
                lm = 0;
                DBHandler.insertRAHazard(ra, 1, ref lm, true);
                foreach (var m in new[] {
                    new RAHazardMeasureType(-1, ra, 1, 1, "", false, Globals.MinDate, 1, "", 1, "", "", "", "Fit them", 0, "ENG", null, ""),
                    new RAHazardMeasureType(-1, ra, 1, 2, "", false, Globals.MinDate, 2, "", -1, "", "", "", "", 0, "ENG", null, "June 2026") })
                {
                    // A foreach variable cannot be passed by ref, so each measure is first copied
                    // into a local.
                    var measure = m;
                    DBHandler.insertRAHazardMeasure(ref measure);
                }
                // The evaluation names the position that starts the expected CSV row.
                var evaluation = new RARiskEvaluationType(-1, ra, 1, 1, "Welder", 2, 3, -1, 1, 1, -1, 0);
                DBHandler.insertRARiskEvaluation(ref evaluation);

                // The assessment chosen in the tree, then Print > Prevention and Protection Plan.
                Call(form, "BuildCompanyTree", false);
                var tree = (TreeView)Field(form, "CompanyTree");
                // Selecting the assessment node five levels down makes it the one the plan menu
                // item works on.
                ClosingDialogs(form, () => tree.SelectedNode = tree.Nodes[0].Nodes[0].Nodes[0].Nodes[0].Nodes[0]);
                ClosingDialogs(form, () => ((ToolStripMenuItem)Field(form, "PPPMenuItem")).PerformClick());

                // The Excel stand-in hands the sheet over as a CSV file in the temp folder.
                var sheet = new DirectoryInfo(Path.GetTempPath()).GetFiles("PPP *.csv").Single(f => f.LastWriteTime >= start);
                string csv = File.ReadAllText(sheet.FullName);
                sheet.Delete();
                Assert.Contains("\"PREVENTION and PROTECTION PLAN\"", csv);
                // The expected row lists the hazard's two measures numbered "1." and "2.",
                // followed by the texts stored on each assessment measure.
                Assert.Contains("\"1\",\"Welder\",\"Noise\",\"1. Ear plugs\",\"2. Enclosure\",\"\",\"\",\"1. Fit them\",\"2. June 2026\",\"1. Foreman\",\"\"", csv);
            }
            finally
            {
                // Reset to None, so the tests that run after this one see the default product.
                Globals.productCustomization = ProductCustomizationType.None;
                Dispose(form, file);
            }
        }
    }
}
