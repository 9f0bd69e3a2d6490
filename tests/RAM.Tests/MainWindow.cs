using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace RAM.Tests
{
    /// <summary>
    /// The program's main window for a test, driven through its own handlers.
    /// </summary>
    internal static class MainWindow
    {
        const BindingFlags Instance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static object Field(object o, string name) => o.GetType().GetField(name, Instance).GetValue(o);

        public static T Field<T>(object o, string name) => (T)Field(o, name);

        public static object Call(object o, string name, params object[] args) => o.GetType().GetMethod(name, Instance).Invoke(o, args);

        static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));

        /// <summary>
        /// Runs the action while every other window that opens is answered as a user would: a
        /// message box with its first button (OK, or Yes), a file dialog with the file name, the
        /// login with the administrator; any other window is closed. A window that the optional
        /// answer takes (returns true for) is left to it. Returns the message box texts and the
        /// other windows' type names, in the order they opened.
        /// </summary>
        public static List<string> ClosingDialogs(Form main, Action action, string fileName = null, Func<Form, bool> answer = null)
        {
            var seen = new List<string>();
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != main && f.Visible && f.GetType().Name != "MessageBoxForm").ToList())
                {
                    seen.Add(f.GetType().Name);
                    if (answer != null && answer(f))
                        continue;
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
            using (new MessageBoxes(seen))
                try { action(); } finally { timer.Stop(); timer.Dispose(); }
            return seen;
        }

        /// <summary>Edits a cell as the keyboard and mouse do: it becomes current, BeginEdit, the editing control's value, EndEdit.</summary>
        public static void Edit(DataGridView grid, int row, string column, Action<Control> enter)
        {
            grid.CurrentCell = grid[column, row];
            Assert.True(grid.BeginEdit(true));
            enter(grid.EditingControl);
            Assert.True(grid.EndEdit());
        }

        /// <summary>Runs one of the window's handlers with <see cref="ClosingDialogs"/>.</summary>
        public static List<string> Click(MainForm main, string handler, string fileName = null, Func<Form, bool> answer = null) =>
            ClosingDialogs(main, () => Call(main, handler, main, EventArgs.Empty), fileName, answer);

        public static MainForm ShownUnactivated()
        {
            // The program starts from its own folder: it copies Resources/Lang from beside the exe
            // and keeps its shared folder relative to the working folder.
            Directory.SetCurrentDirectory(Path.GetDirectoryName(Application.ExecutablePath));
            var form = new MainForm();
            // Nothing is activated here, so the start asks for activation and is cancelled.
            Assert.Contains("ActivationForm", ClosingDialogs(form, form.Show));
            return form;
        }

        /// <summary>
        /// The window with a new file made by its New button; the optional answer sees its company
        /// data form first. Tests reach the jobs behind the activation check by setting its state
        /// themselves.
        /// </summary>
        public static MainForm WithNewFile(out string file, Func<Form, bool> answer = null)
        {
            var form = ShownUnactivated();
            form.GetType().GetField("applicationActivated", Instance).SetValue(form, true);
            file = Path.Combine(Path.GetTempPath(), "RAM.Tests.MainForm." + Guid.NewGuid().ToString("N") + ".mfra");
            Assert.Contains("CompanyDataForm", Click(form, "NewFileButton_Click", file, answer));
            return form;
        }

        /// <summary>Closes the window and its file, and deletes the file.</summary>
        public static void Dispose(MainForm form, string file)
        {
            DBHandler.disconnectFromDB();
            form.Dispose();
            File.Delete(file);
        }
    }
}
