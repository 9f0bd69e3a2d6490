/*
 * Tests the login, password, users and activation dialogs, plus ResizeableControl, by showing each
 * dialog modally and driving it from within. Show hooks the steps to the dialog's Shown event,
 * collects the message boxes it raises and disposes the dialog once ShowDialog returns. Ok types
 * into text boxes and presses OK. If the dialog refused and stayed open, Ok sets Cancel, so every
 * ShowDialog ends and a refusal reads as Cancel. The tests that use data create a fresh test file
 * first and check the outcome through DBHandler, Globals or the dialog's public fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace RAM.Tests
{
    using static MainWindow;

    public class LoginDialogsTests
    {
        static void Type(Form f, string box, string text) => Field<TextBox>(f, box).Text = text;

        // Shows the dialog, runs the steps once it is up, and answers each MessageBox it raises.
        static DialogResult Show(Form f, List<string> boxes, Action<Form> steps)
        {
            // The steps run while ShowDialog's modal loop is active. ShowDialog only returns once
            // the steps close the dialog or set its DialogResult.
            f.Shown += (s, e) => steps(f);
            // The usings dispose the dialog first and the box collector after it, so boxes raised
            // on closing are still recorded.
            using (new MessageBoxes(boxes))
            using (f)
                return f.ShowDialog();
        }

        // Types into the boxes, presses OK, and closes the dialog with Cancel if it refused.
        static void Ok(Form f, string okButton, params (string box, string text)[] typed)
        {
            foreach (var (box, text) in typed) Type(f, box, text);
            Field<Button>(f, okButton).PerformClick();
            // Setting DialogResult on a modal form closes it. Without this line a refused OK would
            // leave the test waiting on an open dialog.
            if (f.DialogResult == DialogResult.None) f.DialogResult = DialogResult.Cancel;
        }

        static LoginForm Login(string user, string password, List<string> boxes, out DialogResult result)
        {
            var login = new LoginForm();
            // The dialog is already disposed when Login returns, but callers still read its
            // passwdIsReset field.
            result = Show(login, boxes, f => Ok(f, "LoginOKButton", ("UserNameText", user), ("PasswordText", password)));
            return login;
        }

        [Fact]
        public void AdminOfANewFileLogsInAndAWrongPasswordIsRefused()
        {
            TestFile.Create();
            // Clearing the current user first means the checks below see only what these logins
            // set.
            Globals.CurrentUserName = "";
            Globals.CurrentUserIsAdmin = false;
            var boxes = new List<string>();

            // The wrong password gives Cancel and exactly one box, and it leaves the current user
            // empty.
            Login("Admin", "wrong", boxes, out DialogResult refused);
            Assert.Equal(DialogResult.Cancel, refused);
            Assert.Equal(new[] { Utils.AppMessage("2") }, boxes);
            Assert.Equal("", Globals.CurrentUserName);

            // The name is typed in lower case, yet the test expects the login to succeed and
            // CurrentUserName to be set to "Admin".
            LoginForm login = Login("admin", "<admin-password>", boxes, out DialogResult ok);
            Assert.Equal(DialogResult.OK, ok);
            // The list still holds only the box from the failed attempt, so the successful login
            // raised none.
            Assert.Single(boxes);
            Assert.Equal("Admin", Globals.CurrentUserName);
            Assert.True(Globals.CurrentUserIsAdmin);
            Assert.False(login.passwdIsReset);
        }

        [Fact]
        public void AfterAResetLoginAsksForANewPasswordWhichThenLogsInAndCanBeChanged()
        {
            TestFile.Create();
            var boxes = new List<string>();
            // The reset acts on the user in the current row, which is the first row here. The
            // assert after this block expects two boxes from it.
            Show(new UsersForm(), boxes, f =>
            {
                var grid = Field<DataGridView>(f, "UsersDataGrid");
                grid.CurrentCell = grid.Rows[0].Cells["Name"];
                Call(f, "ResetPasswordButton_Click", null, EventArgs.Empty);
                f.Close();
            });
            Assert.Equal(2, boxes.Count);

            // The test expects "12345" to log in after the reset, with passwdIsReset set.
            Assert.True(Login("Admin", "12345", boxes, out _).passwdIsReset);

            boxes.Clear();
            // PasswordForm(false) asks for no old password. Both a mismatch and an empty pair are
            // refused with the same message, and the matching pair is accepted.
            Assert.Equal(DialogResult.Cancel, Show(new PasswordForm(false), boxes, f => Ok(f, "PasswordOKButton", ("NewPasswordText", "new1"), ("ConfirmPasswordText", "new2"))));
            Assert.Equal(DialogResult.Cancel, Show(new PasswordForm(false), boxes, f => Ok(f, "PasswordOKButton", ("NewPasswordText", ""), ("ConfirmPasswordText", ""))));
            Assert.Equal(DialogResult.OK, Show(new PasswordForm(false), boxes, f => Ok(f, "PasswordOKButton", ("NewPasswordText", "new1"), ("ConfirmPasswordText", "new1"))));
            Assert.Equal(new[] { Utils.AppMessage("72"), Utils.AppMessage("72") }, boxes);

            // After the change the new password logs in and the reset flag is clear.
            Assert.False(Login("Admin", "new1", boxes, out DialogResult ok).passwdIsReset);
            Assert.Equal(DialogResult.OK, ok);

            // The change from the toolbar asks for the old password and refuses a wrong one.
            Assert.Equal(DialogResult.Cancel, Show(new PasswordForm(true), boxes, f => Ok(f, "PasswordOKButton", ("OldPasswordText", "12345"), ("NewPasswordText", "new2"), ("ConfirmPasswordText", "new2"))));
            // Only the last box is checked: the refusal of the wrong old password.
            Assert.Equal(Utils.AppMessage("72d"), boxes[boxes.Count - 1]);
            Assert.Equal(DialogResult.OK, Show(new PasswordForm(true), boxes, f => Ok(f, "PasswordOKButton", ("OldPasswordText", "new1"), ("NewPasswordText", "new2"), ("ConfirmPasswordText", "new2"))));
            // getUser returning a user for the new password is what proves it was stored.
            Assert.NotNull(DBHandler.getUser("Admin", "new2", "ENG"));
        }

        [Fact]
        public void UsersShowsWhoIsAdministratorAndOneClickOnActiveStoresTheUserInactive()
        {
            TestFile.Create();
            // The user is inserted as administrator and active, which the grid is expected to show
            // as two ticked cells.
            DBHandler.insertUser("ENG", "jroe", "12345", "Jane Roe", true, true, out _);
            Show(new UsersForm(), new List<string>(), f =>
            {
                var grid = Field<DataGridView>(f, "UsersDataGrid");
                DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().First(r => "jroe".Equals(r.Cells["UserName"].Value));
                Assert.Equal(new object[] { true, true }, new[] { row.Cells["IsAdmin"].FormattedValue, row.Cells["IsActive"].FormattedValue });
                grid.Focus();
                grid.CurrentCell = row.Cells["IsActive"];
                // OnContentClick is protected on DataGridViewCell, so it is called through Call
                // with the column and row of the cell. A single click turns IsActive off in the
                // store and leaves IsAdmin on.
                Call(row.Cells["IsActive"], "OnContentClick", new DataGridViewCellEventArgs(grid.CurrentCell.ColumnIndex, row.Index));
                f.Close();
            });
            RAMTypes.UserType user = DBHandler.readUsers("ENG").First(u => u.UserName == "jroe");
            Assert.Equal((true, false), (user.IsAdmin, user.IsActive));
        }

        [Fact]
        public void ActivationFormWritesExactlyWhatWasTypedToTheActivationFile()
        {
            string saved = Globals.ActivationFile;
            // A unique temp path keeps this test off the real activation file. The finally block
            // restores the setting.
            Globals.ActivationFile = Path.Combine(Path.GetTempPath(), "RAM.Tests.act." + Guid.NewGuid().ToString("N"));
            // The first line expected in the file is the encoded serial number of this machine.
            string usage = Utils.Enc2(Utils.GetSerialNumber());
            var boxes = new List<string>();
            try
            {
                // A full licence needs the name; the refusal writes nothing.
                var full = new ActivationForm("OLD-DEACT", false);
                // Without a name the full licence is refused with one box, and the file is not
                // created.
                Assert.Equal(DialogResult.Cancel, Show(full, boxes, f => Ok(f, "ActivationOKButton", ("ActivationCodeText", "CODE-1"))));
                Assert.Equal(new[] { Utils.AppMessage("20") }, boxes);
                Assert.False(File.Exists(Globals.ActivationFile));

                full = new ActivationForm("OLD-DEACT", false);
                Assert.Equal(DialogResult.OK, Show(full, boxes, f => Ok(f, "ActivationOKButton", ("NameText", "Test Co"), ("ActivationCodeText", "CODE-1"))));
                // An accepted full licence writes three lines: the encoded serial, the code and
                // the name, exactly as typed.
                Assert.Equal(new[] { usage, "CODE-1", "Test Co" }, File.ReadAllLines(Globals.ActivationFile));
                Assert.False(full.isTrialStatus);

                // A trial code goes without a name, and the caller learns it was a trial.
                var trial = new ActivationForm("", true);
                // With the trial box ticked, the typed name is left out of the file and
                // isTrialStatus is set. No further box is raised, so boxes still holds one entry.
                Assert.Equal(DialogResult.OK, Show(trial, boxes, f =>
                {
                    Field<CheckBox>(f, "TrialCheckBox").Checked = true;
                    Ok(f, "ActivationOKButton", ("NameText", "ignored"), ("ActivationCodeText", "TRIAL-2"));
                }));
                Assert.Equal(new[] { usage, "TRIAL-2" }, File.ReadAllLines(Globals.ActivationFile));
                Assert.True(trial.isTrialStatus);
                Assert.Single(boxes);
            }
            finally
            {
                if (File.Exists(Globals.ActivationFile))
                {
                    // The attribute is reset to Normal first, so a read-only flag on the file
                    // cannot make File.Delete fail.
                    File.SetAttributes(Globals.ActivationFile, FileAttributes.Normal);
                    File.Delete(Globals.ActivationFile);
                }
                Globals.ActivationFile = saved;
            }
        }

        [Fact]
        public void ResizeableControlResizesOnlyFromTheEdge()
        {
            var panel = new Panel { Width = 100, Height = 50 };
            // The object is not kept. Its effect shows only in how the panel reacts to the mouse
            // events below.
            new ResizeableControl(panel);
            void Mouse(string ev, MouseButtons b, int x, int y) =>
                Call(panel, ev, new MouseEventArgs(b, 1, x, y, 0));

            // A drag that starts at (50, 20), away from the edges, leaves the size at 100×50.
            Mouse("OnMouseDown", MouseButtons.Left, 50, 20);
            Mouse("OnMouseMove", MouseButtons.Left, 80, 40);
            Mouse("OnMouseUp", MouseButtons.Left, 80, 40);
            Assert.Equal(new System.Drawing.Size(100, 50), panel.Size);

            // A press at (98, 48) is 2 px from the right and bottom edges. Moving to (148, 28)
            // adds 50 to the width and takes 20 from the height: 100 + 50 = 150 and 50 − 20 = 30.
            Mouse("OnMouseDown", MouseButtons.Left, 98, 48);
            Mouse("OnMouseMove", MouseButtons.Left, 148, 28);
            Mouse("OnMouseUp", MouseButtons.Left, 148, 28);
            // A move with no button held after the release must not change the size again.
            Mouse("OnMouseMove", MouseButtons.None, 10, 10);
            Assert.Equal(new System.Drawing.Size(150, 30), panel.Size);
        }
    }
}
