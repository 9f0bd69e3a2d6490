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

                // A user who is no administrator and cancels New (the company's title cleared)
                // keeps his own rights. The dialog is disposed here, as Mono's finalizer fails on
                // an owned dialog left undisposed.
                Globals.CurrentUserName = "ann";
                Globals.CurrentUserIsAdmin = false;
                Form cancelled = null;
                Click(form, "NewFileButton_Click", file + ".mfra", f =>
                {
                    if (!(f is CompanyDataForm)) return false;
                    Field<TextBox>(f, "CompanyDataTitleText").Text = "";
                    f.Close();
                    cancelled = f;
                    return true;
                });
                cancelled.Dispose();
                Assert.Equal(("ann", false), (Globals.CurrentUserName, Globals.CurrentUserIsAdmin));
            }
            finally
            {
                Dispose(form, file);
                File.Delete(file + ".mfra");
            }
        }
    }
}
