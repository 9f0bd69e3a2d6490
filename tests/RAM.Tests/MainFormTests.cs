using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace RAM.Tests
{
    public class MainFormTests
    {
        static object Field(object o, string name) =>
            o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

        static void Call(object o, string name, params object[] args) =>
            o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, args);

        static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));

        /// <summary>
        /// Runs the action while a timer answers every other window that opens, as a user would:
        /// a file dialog gets the file name, the login the administrator, any other window
        /// (activation prompt, company data, message) is closed. Returns the windows' type names.
        /// </summary>
        static List<string> ClosingDialogs(Form main, Action action, string fileName = null)
        {
            var seen = new List<string>();
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != main && f.Visible).ToList())
                {
                    seen.Add(f.GetType().Name);
                    if (fileName != null && f.GetType().Name == "DialogForm")
                    {
                        foreach (var name in All(f).OfType<ComboBox>().Where(c => c.DropDownStyle == ComboBoxStyle.DropDown))
                            name.Text = fileName;
                        All(f).OfType<Button>().First(b => b.Text == "Save" || b.Text == "Open").PerformClick();
                    }
                    else if (f is LoginForm)
                    {
                        ((TextBox)Field(f, "UserNameText")).Text = "Admin";
                        ((TextBox)Field(f, "PasswordText")).Text = "<admin-password>";
                        ((Button)Field(f, "LoginOKButton")).PerformClick();
                    }
                    else
                        f.Close();
                }
            };
            timer.Start();
            try { action(); } finally { timer.Stop(); timer.Dispose(); }
            return seen;
        }

        static MainForm ShownUnactivated()
        {
            // The program starts from its own folder: it copies Resources/Lang from beside the exe
            // and keeps its shared folder relative to the working folder.
            Directory.SetCurrentDirectory(Path.GetDirectoryName(Application.ExecutablePath));
            var form = new MainForm();
            // Nothing is activated here, so the start asks for activation and is cancelled.
            Assert.Contains("ActivationForm", ClosingDialogs(form, form.Show));
            return form;
        }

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
                Assert.Contains("ActivationForm", ClosingDialogs(form, () => Call(form, "ActivationStatusLabel_Click", form, EventArgs.Empty)));

                // Unactivated, New and Open do nothing: no file dialog opens.
                Assert.Empty(ClosingDialogs(form, () => Call(form, "NewFileButton_Click", form, EventArgs.Empty)));
                Assert.Empty(ClosingDialogs(form, () => Call(form, "OpenFileButton_Click", form, EventArgs.Empty)));
            }
            finally
            {
                form.Dispose();
            }
        }

        [Fact]
        public void NewClosesAndOpensAFileWithItsCompanyTreeAndUser()
        {
            var form = ShownUnactivated();
            string file = Path.Combine(Path.GetTempPath(), "RAM.Tests.MainForm." + Guid.NewGuid().ToString("N") + ".mfra");
            var tree = (TreeView)Field(form, "CompanyTree");
            var user = (ToolStripStatusLabel)Field(form, "UserNameLabel");
            try
            {
                // Tests reach the jobs behind the activation check by setting its state.
                form.GetType().GetField("applicationActivated", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, true);

                // New: the template beside the exe, filled with the company named after the file.
                Assert.Contains("CompanyDataForm", ClosingDialogs(form, () => Call(form, "NewFileButton_Click", form, EventArgs.Empty), file));
                Assert.Equal(Path.GetFileNameWithoutExtension(file), tree.Nodes[0].Text);
                Assert.Equal("Administrator", user.Text);
                Assert.EndsWith("(" + file + ")", form.Text);

                ClosingDialogs(form, () => Call(form, "CloseFileButton_Click", form, EventArgs.Empty));
                Assert.False(DBHandler.isConnectedToDB());
                Assert.Empty(tree.Nodes);
                Assert.Equal("", user.Text);

                // Open asks for the login and shows the file again.
                Assert.Contains("LoginForm", ClosingDialogs(form, () => Call(form, "OpenFileButton_Click", form, EventArgs.Empty), file));
                Assert.True(DBHandler.isConnectedToDB());
                Assert.Equal(Path.GetFileNameWithoutExtension(file), tree.Nodes[0].Text);
                Assert.Equal("Administrator", user.Text);
            }
            finally
            {
                DBHandler.disconnectFromDB();
                form.Dispose();
                File.Delete(file);
            }
        }
    }
}
