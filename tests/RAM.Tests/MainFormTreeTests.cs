/*
 * Tests the main window's company tree on a file made by WithNewFile. The user is imitated by
 * picking context-menu items by index and typing into the label editor, and each change is checked
 * twice: in the tree and in what DBHandler reads back from the file under "ENG". The helpers build
 * on one another: Menu selects and clicks, Insert adds a child and names it, InsertRA fills and
 * saves the RA editor, and Production builds a whole system with one RA. Every test disposes the
 * form and its file in a finally block, so a failed assertion still leaves no file open.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static RAM.RAMTypes;

namespace RAM.Tests
{
    using static MainWindow;

    /// <summary>
    /// The company tree of the main window, driven through its nodes' context menus as the user
    /// picks them.
    /// </summary>
    public class MainFormTreeTests
    {
        /// <summary>Selects the node and picks item <paramref name="item"/> of its context menu.</summary>
        static List<string> Menu(MainForm form, TreeNode node, int item)
        {
            // The node is made the tree's selection before its menu item is clicked. The click
            // runs through ClosingDialogs, and its list goes back to the caller; these tests
            // expect that list to be empty when no message should appear.
            node.TreeView.SelectedNode = node;
            return ClosingDialogs(form, () => node.ContextMenuStrip.Items[item].PerformClick());
        }

        /// <summary>Types the name into the node's label editor and ends the edit.</summary>
        static List<string> TypeName(MainForm form, TreeNode node, string name)
        {
            // Single() requires exactly one TextBox among the tree's child controls, so this
            // throws unless the node is currently in label editing.
            node.TreeView.Controls.OfType<TextBox>().Single().Text = name;
            // EndEdit(false) commits the typed label rather than cancelling it, which is what lets
            // the rename or insert reach the file.
            return ClosingDialogs(form, () => node.EndEdit(false));
        }

        /// <summary>Insert (item 0) under the parent; the new node opens in label editing.</summary>
        static TreeNode Insert(MainForm form, TreeNode parent, string name)
        {
            // Insert must raise no message. The new node is appended as the parent's last child,
            // which is where the next line picks it up.
            Assert.Empty(Menu(form, parent, 0));
            var node = parent.Nodes[parent.Nodes.Count - 1];
            Assert.Empty(TypeName(form, node, name));
            return node;
        }

        /// <summary>Insert R.A. (item 0) on the section, filled in and saved with the editor's Insert button.</summary>
        static List<string> InsertRA(MainForm form, TreeNode section)
        {
            // If the menu click already produced a message, as with the refused second RA, the
            // editor is not filled and that list is returned so the caller can assert the refusal.
            var seen = Menu(form, section, 0);
            if (seen.Count > 0) return seen;
            ((TextBox)Field(form, "PreparedByTextBox")).Text = "Ann";
            ((TextBox)Field(form, "ApprovedByTextBox")).Text = "Bob";
            ((ComboBox)Field(form, "TasksComboBox")).SelectedIndex = 0;
            ((TextBox)Field(form, "SectionResponsibilityTextBox")).Text = "Cid";
            ((ComboBox)Field(form, "ShiftsComboBox")).SelectedIndex = 0;
            ((TextBox)Field(form, "NoOfEmployeesTextBox")).Text = "3";
            // Index 0 of the task and shift combo boxes is the first entry. The test checks that
            // this gives the task Welding.
            return Click(form, "RAInsertButton_Click");
        }

        /// <summary>Production &gt; Line 1 &gt; Welding bay with an RA for the task Welding (the one task, shift and position).</summary>
        static TreeNode Production(MainForm form, TreeView tree)
        {
            var system = Insert(form, tree.Nodes[0], "Production");
            var section = Insert(form, Insert(form, system, "Line 1"), "Welding bay");
            // Each id is one above the current maximum, so it cannot collide with rows already in
            // the file. The out values are discarded.
            DBHandler.insertTask(DBHandler.getMaxTaskId() + 1, "ENG", "Welding", out _);
            DBHandler.insertShift(DBHandler.getMaxShiftId() + 1, "ENG", "Day", out _);
            DBHandler.insertPosition(DBHandler.getMaxPositionId() + 1, "ENG", "Welder", out _);
            Assert.Empty(InsertRA(form, section));
            return system;
        }

        /// <summary>
        /// Finds the stored row whose Id matches the node's Tag, comparing both as strings. Single
        /// throws if no row or several rows match, so a node missing from the file fails the test
        /// here.
        /// </summary>
        static StructureNodeType Stored(TreeNode node) =>
            DBHandler.readCompanyStructure("ENG").Single(n => n.Id.ToString() == node.Tag.ToString());

        [Fact]
        public void SystemSubsystemSectionAndAnRAForATaskAreInsertedUnderTheCompany()
        {
            var form = WithNewFile(out string file);
            var tree = (TreeView)Field(form, "CompanyTree");
            try
            {
                var system = Production(form, tree);
                var subsystem = system.Nodes[0];
                var section = subsystem.Nodes[0];
                // Single() also asserts that the section holds exactly one child, the RA.
                var ra = section.Nodes.Cast<TreeNode>().Single();
                Assert.Equal(new[] { "Production", "Line 1", "Welding bay", "Welding" }, new[] { system.Text, subsystem.Text, section.Text, ra.Text });
                // TreeNode.Level counts from 0 at the root company node, so the four inserted
                // levels read 1 to 4.
                Assert.Equal(new[] { 1, 2, 3, 4 }, new[] { system.Level, subsystem.Level, section.Level, ra.Level });

                // The file holds each node under its parent at its level, and the RA on the section.
                Assert.Equal(("Production", StructureLevelType.System, 1), (Stored(system).Name, Stored(system).Level, Stored(system).ParentId));
                // Each node is read through Stored, which fails if the node's Tag matches no
                // stored row.
                Assert.Equal(("Line 1", StructureLevelType.Subsystem), (Stored(subsystem).Name, Stored(subsystem).Level));
                Assert.Equal(Stored(system).Id, Stored(subsystem).ParentId);
                Assert.Equal(("Welding bay", StructureLevelType.Section), (Stored(section).Name, Stored(section).Level));
                Assert.Equal(Stored(subsystem).Id, Stored(section).ParentId);
                // readRAs takes a filter text of the form " SectionID=<id> ". Assert.Single both
                // checks the count and returns the one RA.
                var stored = Assert.Single(DBHandler.readRAs("ENG", " SectionID=" + section.Tag + " "));
                Assert.Equal("Welding", DBHandler.getTask("ENG", stored.TaskId).Name);
                // The RA node's Tag begins with the RA id and the task id, each followed by an
                // underscore.
                Assert.StartsWith(stored.Id + "_" + stored.TaskId + "_", ra.Tag.ToString());

                // The section's one task has its RA: a second one is refused before the editor opens.
                Assert.Equal(new[] { Utils.AppMessage("29a") }, InsertRA(form, section));
                // The refused attempt wrote nothing: the section still has exactly one RA in the
                // file.
                Assert.Single(DBHandler.readRAs("ENG", " SectionID=" + section.Tag + " "));
            }
            finally
            {
                Dispose(form, file);
            }
        }

        [Fact]
        public void ANodeIsRenamedAndDeleted()
        {
            var form = WithNewFile(out string file);
            var tree = (TreeView)Field(form, "CompanyTree");
            try
            {
                var system = Insert(form, tree.Nodes[0], "Production");
                var subsystem = Insert(form, system, "Line 1");
                // Storage is a sibling of Production under the company, and later serves as the
                // clashing name.
                Insert(form, tree.Nodes[0], "Storage");

                // Edit (item 1) opens the label editor; the typed name is saved.
                Assert.Empty(Menu(form, system, 1));
                // An empty list means the rename raised no message and was accepted.
                Assert.Empty(TypeName(form, system, "Assembly"));
                Assert.Equal("Assembly", system.Text);
                Assert.Equal("Assembly", Stored(system).Name);
                // A sibling's name is refused by the file.
                Menu(form, system, 1);
                // Message 93 comes back for the duplicate name, and the stored name stays
                // Assembly, so the refused text was never written.
                Assert.Equal(new[] { Utils.AppMessage("93") }, TypeName(form, system, "Storage"));
                Assert.Equal("Assembly", Stored(system).Name);

                // Delete (item 2), confirmed, removes the system with its subsystem.
                string systemId = system.Tag.ToString(), subsystemId = subsystem.Tag.ToString();
                // Message 8, formatted with the system's name, is the confirmation that was shown.
                // Afterwards only Storage remains under the company, and neither captured id is
                // left in the file.
                Assert.Equal(new[] { string.Format(Utils.AppMessage("8"), system.Text) }, Menu(form, system, 2));
                Assert.Equal(new[] { "Storage" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.DoesNotContain(DBHandler.readCompanyStructure("ENG"), n => n.Id.ToString() == systemId || n.Id.ToString() == subsystemId);
            }
            finally
            {
                Dispose(form, file);
            }
        }

        [Fact]
        public void NodesAreCopiedPastedAndDraggedToAnotherParent()
        {
            var form = WithNewFile(out string file);
            var tree = (TreeView)Field(form, "CompanyTree");
            try
            {
                var production = Production(form, tree);
                var storage = Insert(form, tree.Nodes[0], "Storage");
                Insert(form, storage, "Line 2");

                // Copy Subsystems (item 5) of Production, Paste Subsystems (item 6) on Storage:
                // Storage gets Line 1 with its section and RA, beside its own Line 2.
                Assert.Empty(Menu(form, production, 5));
                Assert.Empty(Menu(form, storage, 6));
                // Storage is fetched again from the tree by its text. Single throws if two company
                // children share that name.
                storage = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Storage");
                Assert.Equal(new[] { "Line 1", "Line 2" }, storage.Nodes.Cast<TreeNode>().Select(n => n.Text));
                var copy = storage.Nodes[0].Nodes.Cast<TreeNode>().Single();
                Assert.Equal("Welding bay", copy.Text);
                Assert.Equal("Welding", copy.Nodes.Cast<TreeNode>().Single().Text);
                Assert.Equal(storage.Nodes[0].Tag.ToString(), Stored(copy).ParentId.ToString());
                Assert.Single(DBHandler.readRAs("ENG", " SectionID=" + copy.Tag + " "));
                // Two RAs exist in total: the original on Production's section and its copy.
                Assert.Equal(2, DBHandler.readRAs("ENG").Count);

                // An RA pasted (Paste selected RA, item 7) where its task already has one is refused.
                var ra = copy.Nodes[0];
                // On an RA node, item 5 copies that RA; the copy raises no message.
                Assert.Empty(Menu(form, ra, 5));
                // Message 77 names the task and the section. The paste is refused because Welding
                // already has its RA on the copied section.
                Assert.Equal(new[] { string.Format(Utils.AppMessage("77"), "Welding", "Welding bay") }, Menu(form, copy, 7));

                // Drag the copied section onto Line 2: a section may be dragged, a system not.
                var line2 = storage.Nodes[1];
                // DragEventArgs carries screen coordinates, so a point 2 pixels inside the
                // target's bounds is converted with PointToScreen. The dragged TreeNode travels in
                // a DataObject, Move is the only allowed effect, and the effect starts as None.
                var drag = new Func<TreeNode, TreeNode, DragEventArgs>((node, target) =>
                {
                    Point p = tree.PointToScreen(new Point(target.Bounds.X + 2, target.Bounds.Y + 2));
                    return new DragEventArgs(new DataObject(node), 0, p.X, p.Y, DragDropEffects.Move, DragDropEffects.None);
                });
                // Dragging Storage, a system, over the company node leaves the effect at None.
                var args = drag(storage, tree.Nodes[0]);
                Call(form, "CompanyTree_DragEnter", tree, args);
                Assert.Equal(DragDropEffects.None, args.Effect);
                // A section dragged over a subsystem gets the Move effect. The same args are then
                // passed to the drop handler.
                args = drag(copy, line2);
                Call(form, "CompanyTree_DragEnter", tree, args);
                Assert.Equal(DragDropEffects.Move, args.Effect);
                // The section's id is kept so the node can be found again after it moves.
                string sectionId = copy.Tag.ToString();
                // Message 94 names the moved section and its new parent.
                Assert.Equal(new[] { string.Format(Utils.AppMessage("94"), "Welding bay", "Line 2") },
                    ClosingDialogs(form, () => Call(form, "CompanyTree_DragDrop", tree, args)));
                Assert.Equal(line2.Tag.ToString(), DBHandler.readCompanyStructure("ENG").Single(n => n.Id.ToString() == sectionId).ParentId.ToString());
                var moved = Utils.FindTreeNode(tree.Nodes[0], sectionId);
                Assert.Equal(new[] { "Line 2", "Storage" }, new[] { moved.Parent.Text, moved.Parent.Parent.Text });
                Assert.Equal("Welding", moved.Nodes[0].Text);
            }
            finally
            {
                Dispose(form, file);
            }
        }

        [Fact]
        public void NodesWithoutPrivilegesAreGreyedAndLockedForAUserWhoIsNotAdmin()
        {
            var form = WithNewFile(out string file);
            var tree = (TreeView)Field(form, "CompanyTree");
            try
            {
                // Production builds a system on which the clerk gets no privilege.
                Production(form, tree);
                var system = Insert(form, tree.Nodes[0], "Storage");
                Insert(form, system, "Line 2");
                // The clerk is granted a privilege only on Storage's id.
                DBHandler.insertUser("ENG", "clerk", "secret", "Clerk", false, true, out _);
                DBHandler.insertUserPriviledge("clerk", Convert.ToInt32(system.Tag), true);

                // The clerk signs in to the file again.
                Click(form, "CloseFileButton_Click");
                // The callback answers only the LoginForm: it fills in the clerk's name and
                // password and presses OK, and returns false for any other form.
                Click(form, "OpenFileButton_Click", file, f =>
                {
                    if (!(f is LoginForm)) return false;
                    ((TextBox)Field(f, "UserNameText")).Text = "clerk";
                    ((TextBox)Field(f, "PasswordText")).Text = "secret";
                    ((Button)Field(f, "LoginOKButton")).PerformClick();
                    return true;
                });
                Assert.Equal("clerk", Globals.CurrentUserName);
                // ToDictionary keys the company's children by text and would throw if two of them
                // shared a name.
                var nodes = tree.Nodes[0].Nodes.Cast<TreeNode>().ToDictionary(n => n.Text);
                // Storage and its subsystem are the clerk's; Production is greyed down to its RA.
                Assert.NotEqual(Color.Gray, nodes["Storage"].ForeColor);
                Assert.NotEqual(Color.Gray, nodes["Storage"].Nodes[0].ForeColor);
                var section = nodes["Production"].Nodes[0].Nodes[0];
                Assert.Equal(new[] { Color.Gray, Color.Gray, Color.Gray, Color.Gray },
                    new[] { nodes["Production"], nodes["Production"].Nodes[0], section, section.Nodes[0] }.Select(n => n.ForeColor));

                // Right-clicked, the greyed node's menu has Insert, Edit and Delete disabled.
                foreach (var node in nodes.Values)
                {
                    // A right click is simulated at a point inside the node, as the tree's mouse
                    // handler would receive it.
                    Call(form, "CompanyTree_NodeMouseClick", tree, new TreeNodeMouseClickEventArgs(node, MouseButtons.Right, 1, node.Bounds.X + 2, node.Bounds.Y + 2));
                    // The context menu is closed before its items are read.
                    node.ContextMenuStrip.Close();
                    // The first three items (Insert, Edit, Delete) are enabled only on Storage,
                    // and disabled on every Production node.
                    Assert.Equal(Enumerable.Repeat(node.Text == "Storage", 3), node.ContextMenuStrip.Items.Cast<ToolStripItem>().Take(3).Select(i => i.Enabled));
                }
            }
            finally
            {
                Dispose(form, file);
            }
        }

        [Fact]
        public void WithNoFileOpenTheTreeAndRAActionsGiveMessage1()
        {
            // The unactivated window has no file connected, which the next line confirms.
            var form = ShownUnactivated();
            try
            {
                Assert.False(DBHandler.isConnectedToDB());
                // With no connection, both Close and Print all RAs give message 1.
                Assert.Equal(new[] { Utils.AppMessage("1") }, Click(form, "CloseFileButton_Click"));
                Assert.Equal(new[] { Utils.AppMessage("1") }, Click(form, "printAllRAsInThisFileToolStripMenuItem_Click"));
            }
            finally
            {
                form.Dispose();
            }
        }
    }
}
