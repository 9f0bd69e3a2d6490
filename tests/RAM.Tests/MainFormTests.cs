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

        /// <summary>
        /// Runs the action while a timer closes every other window that opens (the activation
        /// prompt, any dialog) and returns the type names of the windows it closed.
        /// </summary>
        static List<string> ClosingDialogs(Form main, Action action)
        {
            var closed = new List<string>();
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != main).ToList())
                {
                    closed.Add(f.GetType().Name);
                    f.Close();
                }
            };
            timer.Start();
            try { action(); } finally { timer.Stop(); timer.Dispose(); }
            return closed;
        }

        [Fact]
        public void TheWindowOpensWithItsToolbarAndStatusStripUnactivated()
        {
            // The program starts from its own folder: it copies Resources/Lang from beside the exe
            // and keeps its shared folder relative to the working folder.
            Directory.SetCurrentDirectory(Path.GetDirectoryName(Application.ExecutablePath));
            var form = new MainForm();
            try
            {
                // Nothing is activated here, so the start asks for activation and is cancelled.
                Assert.Contains("ActivationForm", ClosingDialogs(form, form.Show));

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
    }
}
