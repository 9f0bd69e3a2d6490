/*
 * Handles the company tree's context menus, rebuilds that tree from the database, fills the
 * language drop-down and creates a new risk-analysis file from a template. The tree has a company
 * root, then systems, subsystems and sections, with RA nodes under sections. Handlers act on the
 * form field selectedNode and reselect it in CompanyTree first. Copy and paste work together
 * through four copy fields, of which at most one is set, and most successful database changes end
 * with BuildCompanyTree. Structure nodes carry their id as Tag, while RA nodes carry
 * "raId_taskId_lastModified", so RA handlers split on '_' before parsing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using Microsoft.Reporting.WinForms;
using static RAM.RAMTypes;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Data.SQLite;
using System.Security.Policy;
using WindowsInput;
using System.Data;

namespace RAM
{
    public partial class MainForm : Form
    {
        #region TreeMenu

        /// <summary>
        /// Deletes the revisions of the RA under the right-clicked node after a yes/no
        /// confirmation, then refreshes the view or reports the outcome.
        /// </summary>
        private void MenuDeleteAllRevisionsHandler(object sender, EventArgs e)
        {
            if (selectedNode != null)
            {
                this.CompanyTree.SelectedNode = selectedNode;
                // The confirmation message is formatted with the node text, and nothing happens
                // unless the user answers Yes.
                if (MessageBox.Show(String.Format(Utils.AppMessage("87"), selectedNode.Text), Utils.AppMessage("RAM"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // RA node tags have the form "raId_taskId_lastModified", so only the part
                    // before the first '_' is the RA id; for example "12_4_…" gives 12.
                    RAType raToDelete = DBHandler.getRA(Convert.ToInt32(selectedNode.Tag.ToString().Split('_')[0]), Globals.CurrentLanguage, -1, -1);

                    // The -1 revision argument goes with the "Delete All Revisions" menu entry
                    // that calls this handler.
                    RAMTypes.RecordUpdateStateType result = DBHandler.deleteRARevision(raToDelete.Id, -1);
                    switch (result)
                    {
                        case RAMTypes.RecordUpdateStateType.Successful:
                            // Selecting the parent and then the node again changes the selection
                            // twice, so the tree's selection events run again and the RA view
                            // reloads; assigning the same node once would not change the
                            // selection.
                            TreeNode tn = selectedNode;
                            this.CompanyTree.SelectedNode = CompanyTree.SelectedNode.Parent;
                            this.CompanyTree.SelectedNode = tn;
                            break;
                        case RAMTypes.RecordUpdateStateType.Unsuccessful:
                            MessageBox.Show(String.Format(Utils.AppMessage("88"), selectedNode.Text), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            break;
                        // When another user changed the record, the whole tree is rebuilt from the
                        // database without jumping to the root, so stale nodes disappear.
                        case RAMTypes.RecordUpdateStateType.UpdatedByOtherUser:
                            MessageBox.Show(Utils.AppMessage("24"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            BuildCompanyTree(false);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Remembers the right-clicked node as the copy source for a later paste, keeping exactly
        /// one copy field set.
        /// </summary>
        private void MenuCopyNodeHandler(object sender, EventArgs e)
        {
            if (selectedNode != null)
            {
                this.CompanyTree.SelectedNode = selectedNode;

                // TreeNode.Level is the depth below the root, and it is compared with the
                // structure level enum, so each depth stands for one structure level. Each branch
                // clears the other three fields, so a later paste sees only the most recent copy.
                if (selectedNode.Level == (int)RAMTypes.StructureLevelType.System)
                {
                    copySystemNode = selectedNode;
                    copySubsystemNode = null;
                    copySectionNode = null;
                    copyRANode = null;
                }

                if (selectedNode.Level == (int)RAMTypes.StructureLevelType.Subsystem)
                {
                    copySystemNode = null;
                    copySubsystemNode = selectedNode;
                    copySectionNode = null;
                    copyRANode = null;
                }

                if (selectedNode.Level == (int)RAMTypes.StructureLevelType.Section)
                {
                    copySystemNode = null;
                    copySubsystemNode = null;
                    copySectionNode = selectedNode;
                    copyRANode = null;
                }

                if (selectedNode.Level == (int)RAMTypes.StructureLevelType.RA)
                {
                    copySystemNode = null;
                    copySubsystemNode = null;
                    copySectionNode = null;
                    copyRANode = selectedNode;
                }
            }
        }

        /// <summary>
        /// Pastes the remembered copy source into the right-clicked node, either as a structure
        /// copy through copyCompanyNodeStructure or, for a single RA, through copyRA.
        /// </summary>
        private void MenuPasteNodeHandler(object sender, EventArgs e)
        {
            if (selectedNode != null)
            {
                TreeNode copiedNode = null;

                this.CompanyTree.SelectedNode = selectedNode;

                // The source must be at the same level as the target: a copied system is pasted
                // onto a system, which brings over its subsystems, and a copied subsystem onto a
                // subsystem.
                if (selectedNode.Level == (int)RAMTypes.StructureLevelType.System)
                {
                    copiedNode = copySystemNode;
                }
                else if (selectedNode.Level == (int)RAMTypes.StructureLevelType.Subsystem)
                {
                    copiedNode = copySubsystemNode;
                }
                else if (selectedNode.Level == (int)RAMTypes.StructureLevelType.Section)
                {
                    // A section menu has two paste entries that both call this handler, so which
                    // is used depends on whether a section or an RA was copied last, not on which
                    // entry was clicked. A copied section wins because the copy fields are
                    // exclusive.
                    if (copySectionNode != null)
                    {
                        copiedNode = copySectionNode;
                    }
                    else
                    {
                        copiedNode = copyRANode;
                    }
                }

                // Nothing is pasted when no source of the matching level was copied, or when the
                // target is the company root or an RA node.
                if (copiedNode == null)
                    return;

                // System and subsystem targets copy the child structure of the source node onto
                // the target. Both tags must parse as integer ids, and the tree is rebuilt to show
                // the new children.
                if (selectedNode.Level != (int)RAMTypes.StructureLevelType.Section)
                {
                    if ((int.TryParse(copiedNode.Tag.ToString(), out int copyId)) &&
                        (int.TryParse(selectedNode.Tag.ToString(), out int pasteId)))
                    {
                        DBHandler.copyCompanyNodeStructure(copyId, pasteId, Globals.CurrentLanguage, false);
                        BuildCompanyTree();
                    }
                    else
                    {
                        string level = ((RAMTypes.StructureLevelType)copySystemNode.Level).ToString();
                        MessageBox.Show(String.Format(Utils.AppMessage("74"), level, copiedNode.Text), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                else
                {
                    if ((selectedNode.Level == (int)RAMTypes.StructureLevelType.Section) && (copySectionNode != null))
                    {
                        if ((int.TryParse(copiedNode.Tag.ToString(), out int copyId)) &&
                            (int.TryParse(selectedNode.Tag.ToString(), out int pasteId)))
                        {
                            DBHandler.copyCompanyNodeStructure(copyId, pasteId, Globals.CurrentLanguage, false);
                            BuildCompanyTree();
                        }
                        else
                        {
                            string level = ((RAMTypes.StructureLevelType)copySystemNode.Level).ToString();
                            MessageBox.Show(String.Format(Utils.AppMessage("75"), copiedNode.Text), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                    else
                    {
                        // A copied RA node's tag is "raId_taskId_lastModified", so only its first
                        // segment is parsed as the id, while the section target's tag is a plain
                        // id.
                        if ((int.TryParse(copiedNode.Tag.ToString().Split('_')[0], out int copyId)) &&
                            (int.TryParse(selectedNode.Tag.ToString(), out int pasteId)))
                        {
                            // Returns the outcome of copying one RA into the target section.
                            // Failures and an RA that already exists there each get their own
                            // message.
                            switch (DBHandler.copyRA(copyId, Globals.CurrentLanguage, pasteId, true))
                            {
                                case RAMTypes.RecordUpdateStateType.Successful:
                                    BuildCompanyTree();
                                    break;
                                case RAMTypes.RecordUpdateStateType.Unsuccessful:
                                    MessageBox.Show(String.Format(Utils.AppMessage("76"), copiedNode.Text, selectedNode.Text), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                    break;
                                case RAMTypes.RecordUpdateStateType.RecordAlreadyExists:
                                    MessageBox.Show(String.Format(Utils.AppMessage("77"), copiedNode.Text, selectedNode.Text), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                    break;
                                // An update by another user ends without a message or a tree
                                // rebuild.
                                case RAMTypes.RecordUpdateStateType.UpdatedByOtherUser:
                                    break;
                            }
                        }
                        else
                        {
                            string level = ((RAMTypes.StructureLevelType)copyRANode.Level).ToString();
                            MessageBox.Show(String.Format(Utils.AppMessage("76"), copiedNode.Text, selectedNode.Text), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens an empty RA editor for the selected section, but only when the lookups an RA needs
        /// are present.
        /// </summary>
        private void MenuInsertRAHandler(object sender, EventArgs e)
        {
            if (selectedNode != null)
            {
                // Checks run in order: available tasks for the section, then shifts, then
                // positions. The first empty list shows its message and stops, so the editor opens
                // only when all three have entries.
                if (getSectionAvailableTasks().Count == 0)
                {
                    MessageBox.Show(Utils.AppMessage("29a"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                if (DBHandler.readShifts(Globals.CurrentLanguage, "").Count == 0)
                {
                    MessageBox.Show(Utils.AppMessage("34a"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                if (DBHandler.readPositions(Globals.CurrentLanguage, "").Count == 0)
                {
                    MessageBox.Show(Utils.AppMessage("39a"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                else
                {
                    // The true argument starts the RA fields from scratch. Tab 0 is selected so a
                    // new RA always opens on the first page, and the tree toggle button is brought
                    // in front of the editor.
                    InitializeRAFields(true);
                    RATabControl.Visible = true;
                    RATabControl.SelectTab(0);
                    ToggleShowTreeButton.Visible = true;
                    ToggleShowTreeButton.BringToFront();
                }
            }
        }

        private void MenuPrintAllRAsHandler(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The three print entries differ only in the flags passed to PrintRA: (false, false)
        /// prints the full RA, (false, true) the extended one and (true, false) only the RA table.
        /// </summary>
        private void MenuPrintRAHandler(object sender, EventArgs e)
        {
            PrintRA(false, false);
        }

        private void MenuPrintRAExtendedHandler(object sender, EventArgs e)
        {
            PrintRA(false, true);
        }

        private void MenuPrintRAOnlyEvaluationsHandler(object sender, EventArgs e)
        {
            PrintRA(true, false);
        }

        /// <summary>
        /// Runs C2PPPReport for an RA node, saving any unsaved edits to the current RA first so the
        /// report reads the stored data.
        /// </summary>
        private void C2MenuPPPReportHandler(object sender, EventArgs e)
        {
            if (selectedNode != null)
            {
                if (selectedNode.Level == (int)RAMTypes.StructureLevelType.RA)
                {
                    // A currentRAId of -1 means no RA is loaded. If saving the pending changes
                    // fails, the report is not produced.
                    if ((raChangesExist) && (currentRAId > -1))
                    {
                        if (!UpdateRA()) // update current RA before printing 
                            return;
                    }

                    C2PPPReport();
                }
                else
                {
                    MessageBox.Show(Utils.AppMessage("146"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        #endregion TreeMenu

        #region RibbonMenu

        #endregion RibbonMenu

        #region ContextMenus

        /// <summary>
        /// Context menus store the node id as each item's Name through the fourth ToolStripMenuItem
        /// argument, and their labels come from Utils.AppLabel with a text and a key.
        /// </summary>
        private ContextMenuStrip AddCompanyMenu(string id)
        {
            // The company root can only get new systems or be edited; it has no delete, copy or
            // paste entries.
            ContextMenuStrip menu = new ContextMenuStrip
            {
                Items =
                {
                    new ToolStripMenuItem(Utils.AppLabel("Insert System", "130"), null, MenuInsertNodeHandler, id),
                    new ToolStripMenuItem(Utils.AppLabel("Edit", "135"), null, MenuEditNodeHandler, id),
                }
            };
            return menu;
        }

        /// <summary>
        /// System menus add delete and a copy/paste pair that transfers subsystems between systems
        /// through MenuCopyNodeHandler and MenuPasteNodeHandler.
        /// </summary>
        private ContextMenuStrip AddSystemMenu(string id)
        {
            ContextMenuStrip menu = new ContextMenuStrip
            {
                Items =
                {
                    new ToolStripMenuItem(Utils.AppLabel("Insert Subsystem", "131"), null, MenuInsertNodeHandler, id),
                    new ToolStripMenuItem(Utils.AppLabel("Edit", "135"), null, MenuEditNodeHandler, id),
                    new ToolStripMenuItem(Utils.AppLabel("Delete", "136"), null, MenuDeleteNodeHandler, id),
                    new ToolStripMenuItem("Print"),
                    new ToolStripSeparator(),
                    new ToolStripMenuItem(Utils.AppLabel("Copy Subsystems", "138"), null, MenuCopyNodeHandler, id),
                    new ToolStripMenuItem(Utils.AppLabel("Paste Subsystems", "140"), null, MenuPasteNodeHandler, id),
                }
            };
            return menu;
        }

        private ContextMenuStrip AddSubsystemMenu(string id)
        {
            ContextMenuStrip menu = new ContextMenuStrip
            {
                Items =
                {
                    new ToolStripMenuItem(Utils.AppLabel("Insert Section", "132"), null, MenuInsertNodeHandler, id),
                    new ToolStripMenuItem(Utils.AppLabel("Edit", "135"), null, MenuEditNodeHandler, id),
                    new ToolStripMenuItem(Utils.AppLabel("Delete", "136"), null, MenuDeleteNodeHandler, id),
                    new ToolStripMenuItem("Print"),
                    new ToolStripSeparator(),
                    new ToolStripMenuItem(Utils.AppLabel("Copy Sections", "139"), null, MenuCopyNodeHandler, id),
                    new ToolStripMenuItem(Utils.AppLabel("Paste Sections", "141"), null, MenuPasteNodeHandler, id),
                }
            };
            return menu;
        }

        /// <summary>
        /// The section menu has two paste entries on the same handler; MenuPasteNodeHandler tells
        /// them apart by which copy field is set, not by the entry clicked.
        /// </summary>
        private ContextMenuStrip AddSectionMenu(string id)
        {
            ContextMenuStrip menu = new ContextMenuStrip
            {
                Items =
                {
                    new ToolStripMenuItem(Utils.AppLabel("Insert R.A.", "133"), null, MenuInsertRAHandler, id),
                    new ToolStripMenuItem(Utils.AppLabel("Edit", "135"), null, MenuEditNodeHandler, id),
                    new ToolStripMenuItem(Utils.AppLabel("Delete", "136"), null, MenuDeleteNodeHandler, id),
                    new ToolStripMenuItem("Print"),
                    new ToolStripSeparator(),
                    new ToolStripMenuItem(Utils.AppLabel("Copy Section RAs", "142a"), null, MenuCopyNodeHandler, id),
                    new ToolStripMenuItem(Utils.AppLabel("Paste Section RAs", "142"), null, MenuPasteNodeHandler, id),
                    new ToolStripMenuItem(Utils.AppLabel("Paste selected RA", "142b"), null, MenuPasteNodeHandler, id),
                }
            };
            return menu;
        }

        /// <summary>
        /// RA menu, built item by item because one entry depends on the product customization.
        /// </summary>
        private ContextMenuStrip AddRAMenu(string id)
        {
            ContextMenuStrip menu = new ContextMenuStrip();
            menu.Items.Add(new ToolStripMenuItem(Utils.AppLabel("Revision", "66"), null, MenuReviseRAHandler, id));
            menu.Items.Add(new ToolStripMenuItem(Utils.AppLabel("Delete R.A.", "143"), null, MenuDeleteRAHandler, id));
            // The extended full print entry appears only for the Custom1 customization and is
            // placed before the standard full print.
            if (Globals.productCustomization == RAMTypes.ProductCustomizationType.Custom1)
            {
                menu.Items.Add(new ToolStripMenuItem(Utils.AppLabel("Print Full RA (Extended)", "144a"), null, MenuPrintRAExtendedHandler, id));
            }
            menu.Items.Add(new ToolStripMenuItem(Utils.AppLabel("Print Full RA", "144"), null, MenuPrintRAHandler, id));
            menu.Items.Add(new ToolStripMenuItem(Utils.AppLabel("Print RA Table", "145"), null, MenuPrintRAOnlyEvaluationsHandler, id));
            menu.Items.Add(new ToolStripSeparator());
            menu.Items.Add(new ToolStripMenuItem(Utils.AppLabel("Copy R.A.", "137"), null, MenuCopyNodeHandler, id));
            menu.Items.Add(new ToolStripSeparator());
            menu.Items.Add(new ToolStripMenuItem(Utils.AppLabel("Delete All Revisions", "146"), null, MenuDeleteAllRevisionsHandler, id));
            return menu;
        }

        #endregion ContextMenus

        #region Helper Functions

        /// <summary>
        /// Rebuilds CompanyTree from the company structure read from the database. Nodes the user
        /// may not access are grayed, not hidden. goTopNode selects the root; otherwise the
        /// previous selection is restored.
        /// </summary>
        private void BuildCompanyTree(bool goTopNode = false)
        {
            // set all nodes from DB
            str.SetCompanyStructure(DBHandler.readCompanyStructure(Globals.CurrentLanguage));

            // Sorting by level puts every parent before its children, so each parent lookup below
            // finds a node that was already added; sorting by name orders the siblings
            // alphabetically.
            List<StructureNodeType> nodes =  str.GetCompanyStructure().OrderBy(s => s.Level).ThenBy(s => s.Name).ToList();

            // Build tree
            this.CompanyTree.Nodes.Clear();
            foreach (var treeNode in nodes)
            {
                TreeNode tn = new TreeNode(treeNode.Name);
                tn.Tag = treeNode.Id.ToString();
                // Only the company node skips the access check; any other node the current user
                // cannot access is drawn gray but still added.
                if (treeNode.Level != RAMTypes.StructureLevelType.Company)
                {
                    if (!DBHandler.UserHasAccessToNode(Globals.CurrentUserName, treeNode.Id, false))
                    {
                        tn.ForeColor = Color.Gray;
                    }
                }

                switch (treeNode.Level)
                {
                    case RAMTypes.StructureLevelType.Company:
                        tn.ContextMenuStrip = AddCompanyMenu(treeNode.Id.ToString());
                        tn.ImageIndex = 0;
                        tn.SelectedImageIndex = tn.ImageIndex;
                        this.CompanyTree.Nodes.Add(tn);
                        break;
                    case RAMTypes.StructureLevelType.System:
                        tn.ContextMenuStrip = AddSystemMenu(treeNode.Id.ToString());
                        tn.ImageIndex = 1;
                        tn.SelectedImageIndex = tn.ImageIndex;
                        // Systems go straight under Nodes[0], which assumes the single company
                        // node was added first, as the level ordering makes it.
                        this.CompanyTree.Nodes[0].Nodes.Add(tn);
                        break;
                    case RAMTypes.StructureLevelType.Subsystem:
                        tn.ContextMenuStrip = AddSubsystemMenu(treeNode.Id.ToString());
                        tn.ImageIndex = 2;
                        tn.SelectedImageIndex = tn.ImageIndex;
                        // Subsystems and sections find their parent by matching ParentId against
                        // the structure tags, which hold the plain id.
                        Utils.FindTreeNode(this.CompanyTree.Nodes[0], treeNode.ParentId.ToString()).Nodes.Add(tn);
                        break;
                    case RAMTypes.StructureLevelType.Section:
                        tn.ContextMenuStrip = AddSectionMenu(treeNode.Id.ToString());
                        tn.ImageIndex = 3;
                        tn.SelectedImageIndex = tn.ImageIndex;
                        Utils.FindTreeNode(this.CompanyTree.Nodes[0], treeNode.ParentId.ToString()).Nodes.Add(tn);

                        // add RAs of current section to tree
                        string queryFilter = " SectionID=" + treeNode.Id.ToString() + " ";
                        IList<RAMTypes.RAType> sRAsList = DBHandler.readRAs(Globals.CurrentLanguage, queryFilter);
                        foreach (RAMTypes.RAType ra in sRAsList)
                        {
                            TreeNode rTn = new TreeNode(DBHandler.getTask(Globals.CurrentLanguage, ra.TaskId).Name);
                            // The RA tag combines the RA id, task id and last-modified value with
                            // '_', which the RA handlers split to recover the id.
                            rTn.Tag = ra.Id.ToString() + '_' + ra.TaskId.ToString() + '_' + ra.LastModified.ToString();
                            rTn.ContextMenuStrip = AddRAMenu(ra.Id.ToString());
                            rTn.ImageIndex = 4;
                            rTn.SelectedImageIndex = rTn.ImageIndex;
                            // RA nodes inherit their section's access: a section the user cannot
                            // access grays all its RAs.
                            if (!DBHandler.UserHasAccessToNode(Globals.CurrentUserName, treeNode.Id, false))
                            {
                                rTn.ForeColor = Color.Gray;
                            }
                            tn.Nodes.Add(rTn);
                        }
                        break;
                }
            }
            CompanyTree.ExpandAll();
            // After ExpandAll, goTopNode scrolls to the root and selects it. Otherwise
            // FindPreviouslySelectedNode restores the earlier selection, provided one with a tag
            // existed.
            if (goTopNode)
            {
                this.CompanyTree.Nodes[0].EnsureVisible();
                this.CompanyTree.SelectedNode = this.CompanyTree.Nodes[0];
            }
            else
            {
                if ((selectedNode != null) && (selectedNode.Tag != null))
                {
                    this.CompanyTree.SelectedNode = FindPreviouslySelectedNode(CompanyTree.Nodes);
                }

            }
        }

        /// <summary>
        /// Refills the language drop-down and sets the button's flag to the current language.
        /// </summary>
        private void FillLanguageButton()
        {
            this.SelectLanguageButton.DropDownItems.Clear();
            IEnumerable<RAMTypes.LanguageType> visLangs = Globals.AllLangs.Where(l => l.Visible == true);
            foreach (var lang in visLangs)
            {
                // Only entries whose display language equals the current language are listed, so
                // the names appear in the language now in use.
                if (lang.DisplayLang == Globals.CurrentLanguage)
                {
                    Image flagImage = null;
                    // The flag file is looked up under Resources/Lang/Flags beside the executable.
                    // A missing or unreadable file leaves the item without an image rather than
                    // failing.
                    try
                    {
                        flagImage = Image.FromFile(Path.Combine(Application.StartupPath, "Resources", "Lang", "Flags", lang.FlagFile));
                    }
                    catch (Exception)
                    {
                        // ignore error, leave flag null
                    }
                    
                    this.SelectLanguageButton.DropDownItems.Add(lang.Name, flagImage);
                    // The newly added item is the last one, and its Tag gets the language code
                    // used when the user picks it.
                    this.SelectLanguageButton.DropDownItems[this.SelectLanguageButton.DropDownItems.Count - 1].Tag = lang.Code;
                    // The button shows the current language's flag, which stays null if its file
                    // could not be loaded.
                    if (lang.Code == Globals.CurrentLanguage)
                    {
                        this.SelectLanguageButton.Image = flagImage;
                    }
                }
            }
        }

        #endregion

        #region File Menu

        /// <summary>
        /// Creates a new .mfra file by copying the bundled template, then initializes it with
        /// company data, settings and the admin user, and switches the UI to it.
        /// </summary>
        private void NewFileButton_Click(object sender, EventArgs e)
        {
            // Clicks are ignored until the application is activated.
            if (applicationActivated == false)
                return;

            // Unsaved RA edits are saved first; if saving fails the new file is not created and
            // the current work stays open.
            if ((raChangesExist) && (currentRAId > -1))
            {
                if (!UpdateRA())
                    return;
            }

            raChangesExist = false;
            currentRAId = -1;

            // The dialog result is not checked: a cancelled dialog leaves FileName empty, which
            // the next test treats as no file chosen.
            SaveFileDialog openFile = new SaveFileDialog();
            openFile.Filter = Utils.AppLabel("Management Force RA v3 Files", "196") + "|*.mfra";
            openFile.Title = Utils.AppLabel("New File (Management Force RA v3)", "198");
            openFile.InitialDirectory = Application.ExecutablePath;
            openFile.ShowDialog();

            if (openFile.FileName != "")
            {
                this.RATabControl.Visible = false;
                ToggleShowTreeButton.Visible = false;

                bool result = false;
                // The current user is saved so it can be restored when creation fails, because
                // setup temporarily switches to the admin user.
                var prevUserName = Globals.CurrentUserName;
                var prevUserIsAdmin = Globals.CurrentUserIsAdmin;
                RAMTypes.CompanyDataType cDataType = new RAMTypes.CompanyDataType { };
                try
                {
                    Cursor.Current = Cursors.WaitCursor;

                    string templateDBPath = Path.Combine(Application.StartupPath, "Resources", "RAMTemplateDB.mfra");
                    if (File.Exists(templateDBPath))
                    {
                        try
                        {
                            // An existing file at the chosen path is overwritten by the template
                            // copy.
                            File.Copy(templateDBPath, openFile.FileName, overwrite: true);

                            // create databasse
                            Globals.CurrentUserName = "admin";
                            // The new database is set up as admin with admin rights, and on
                            // success that remains the signed-in user.
                            Globals.CurrentUserIsAdmin = true;
                            // The company title and brand default to the file name without
                            // extension; for example "Plant.mfra" gives "Plant".
                            string initCompanyTitle = Path.GetFileNameWithoutExtension(openFile.FileName);
                            cDataType.Title = initCompanyTitle;
                            cDataType.BrandName = initCompanyTitle;
                            ShowCompanyDataForm(true, ref cDataType);
                            // The company data form can leave cDataType null, and then no database
                            // is created.
                            if (cDataType != null)
                            {
                                result = DBHandler.CreateDB(openFile.FileName, Globals.CurrentLanguage, cDataType);
                            }
                        }
                        catch (Exception)
                        {
                            result = false;
                        }
                    }

                    // A missing template, a failed copy, a failed CreateDB or an exception leaves
                    // result false and restores the previous user.
                    if (result == false)
                    {
                        Globals.CurrentUserName = prevUserName;
                        Globals.CurrentUserIsAdmin = prevUserIsAdmin;
                    }

                    // On success the methodology parameters are written to the new file, and the
                    // visible measure columns are reloaded from its settings.
                    if (result == true)
                    {
                        // write main parameters for RAM Elements in database
                        DBHandler.updateSetting("MethodologyParameters", Globals.MethodologyParameters.ToString(), false);
                        // visible fields useable in DB admin
                        Globals.RAMeasureVisibleColumns.Clear();
                        // An empty setting leaves RAMeasureVisibleColumns empty; otherwise it is
                        // split on commas, for example "A,B" gives two columns.
                        string csC = DBHandler.getSetting("RAMeasureVisibleColumns");
                        if (csC != "")
                        {
                            Globals.RAMeasureVisibleColumns = csC.Split(',').ToList();
                        }
                        // visible fields in report
                        Globals.RepRAMeasureVisibleColumns.Clear();
                        // The report columns of a new file start as the single column "DueDate",
                        // which is stored as a setting and loaded into the global list.
                        string repColumns = "DueDate";
                        DBHandler.insertSetting("RepRAMeasureVisibleColumns", repColumns);
                        Globals.RepRAMeasureVisibleColumns = repColumns.Split(',').ToList();

                        if (result == true)
                        {
                            // A fresh file supports every known language. A copy: a language inserted
                            // later is added to both lists, and would stand twice in a shared one.
                            Globals.AllFileLangs = new Collection<LanguageType>(Globals.AllLangs.ToList());
                            DBHandler.clearAuditTrail();
                            this.Text = applicationTitle + " (" + openFile.FileName + ")";
                            // update DB
                            UpgradeDB();
                            // reset tree panel
                            ToggleShowTreeButton.Tag = "Show";
                            ToggleShowLeftPanel();
                            this.RATabControl.Visible = false;

                            ChangeLanguage(true, true);

                            // The label shows the name stored for the current user, admin at this
                            // point, if the lookup finds one.
                            UserType cUser = DBHandler.getUser(Globals.CurrentUserName, "", Globals.CurrentLanguage);
                            if (cUser != null)
                            {
                                this.UserNameLabel.Text = cUser.Name;
                            }
                        }
                        try
                        {
                            // The finally block restores the default cursor even if setting the
                            // logo throws.
                            SetBackgroundLogo(cDataType, false);
                        }
                        finally
                        {
                            Cursor.Current = Cursors.Default;
                        }
                    }
                    // A null cDataType means the company form left no data, so the failure message
                    // is skipped; other failures report message 89.
                    if (result == false && cDataType != null)
                    {
                        Cursor.Current = Cursors.Default;
                        MessageBox.Show(Utils.AppMessage("89"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
                catch
                {
                    // Any exception outside the inner copy/create block, for example from the
                    // setup steps after creation, ends here with the default cursor and the same
                    // failure message.
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show(Utils.AppMessage("89"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        private void ExitButton_Click(object sender, EventArgs e)
        {
            // Closing the main window ends the program as Application.Exit does; under Mono only
            // this raises FormClosed, which saves the settings, after FormClosing.
            Close();
        }
        #endregion File Menu

        #region Methods Menu

        #endregion Methods Menu
    }
}
