using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace RAM.Tests
{
    using static MainWindow;

    public class MainFormTests
    {
        [Fact]
        public void TheWindowOpensWithItsToolbarAndStatusStripUnactivated()
        {
            var form = ShownUnactivated();
            try
            {
                var toolbar = (ToolStrip)Field(form, "menuToolStrip");
                Assert.True(toolbar.Visible);
                Assert.Contains(toolbar.Items.Cast<ToolStripItem>(), i => i == Field(form, "OpenFileButton"));
                Assert.Equal(11, ((ToolStripDropDownButton)Field(form, "ConfigurationButton")).DropDownItems.Count);
                Assert.True(((StatusStrip)Field(form, "statusStrip")).Visible);
                Assert.Equal("Status: Not activated yet. Click to start activation process",
                    ((ToolStripStatusLabel)Field(form, "ActivationStatusLabel")).Text);
                Assert.False((bool)Field(form, "applicationActivated"));
                // The status label is the way to activate later.
                Assert.Contains("ActivationForm", Click(form, "ActivationStatusLabel_Click"));

                // Unactivated, New and Open do nothing: no file dialog opens.
                Assert.Empty(Click(form, "NewFileButton_Click"));
                Assert.Empty(Click(form, "OpenFileButton_Click"));
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void NewClosesAndOpensAFileWithItsCompanyTreeAndUser()
        {
            // New: the template beside the exe, filled with the company named after the file.
            var form = WithNewFile(out string file);
            var tree = (TreeView)Field(form, "CompanyTree");
            var user = (ToolStripStatusLabel)Field(form, "UserNameLabel");
            try
            {
                Assert.Equal(Path.GetFileNameWithoutExtension(file), tree.Nodes[0].Text);
                Assert.Equal("Administrator", user.Text);
                Assert.EndsWith("(" + file + ")", form.Text);

                Click(form, "CloseFileButton_Click");
                Assert.False(DBHandler.isConnectedToDB());
                Assert.Empty(tree.Nodes);
                Assert.Equal("", user.Text);

                // Open asks for the login and shows the file again.
                Assert.Contains("LoginForm", Click(form, "OpenFileButton_Click", file));
                Assert.True(DBHandler.isConnectedToDB());
                Assert.Equal(Path.GetFileNameWithoutExtension(file), tree.Nodes[0].Text);
                Assert.Equal("Administrator", user.Text);
            }
            finally
            {
                Dispose(form, file);
            }
        }
    }
}
