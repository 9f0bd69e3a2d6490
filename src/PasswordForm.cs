/*
 * Dialog that changes the current user's password. On Load, SetLabels puts in the translated texts
 * before SetFont lays the controls out, because the labels auto-size and the layout reads their
 * widths. Closing with OK checks the new and confirm fields, takes the old password either from
 * the box or from the stored user record, and calls DBHandler.updateUserPassword. Any refusal or
 * failed update cancels the close, so the user can correct the entries and try again.
 */
using System;
using System.Windows.Forms;

namespace RAM
{
    public partial class PasswordForm : Form
    {
        /// <summary>
        /// Set once in the constructor. It decides both whether the old-password row is shown and
        /// where the old password comes from when the form closes.
        /// </summary>
        private bool askOldPassword;

        /// <summary>
        /// Changes the current user's password. With askOldPassword false (the change forced
        /// after a reset) the stored password stands for the old one.
        /// </summary>
        public PasswordForm(bool askOldPassword)
        {
            InitializeComponent();
            this.askOldPassword = askOldPassword;
            OldPasswordLabel.Visible = askOldPassword;
            OldPasswordText.Visible = askOldPassword;
        }

        private void SetFont()
        {
            Utils.SetFont(this);

            // With the old-password row hidden, the new-password label moves up into its place, so
            // no empty row is left.
            if (askOldPassword)
                Utils.PlaceUnder(NewPasswordLabel, OldPasswordLabel, 18, true);
            else
                NewPasswordLabel.Top = OldPasswordLabel.Top;
            Utils.PlaceUnder(ConfirmPasswordLabel, NewPasswordLabel, 18, true);
            // All three boxes start 10 pixels right of the widest label. For example, labels
            // ending at 100, 110 and 140 give a left edge of 150.
            int left = Math.Max(Math.Max(OldPasswordLabel.Right, NewPasswordLabel.Right), ConfirmPasswordLabel.Right) + 10;
            OldPasswordText.Left = NewPasswordText.Left = ConfirmPasswordText.Left = left;
            // Each box sits 3 pixels above its label, the same offset the designer gives.
            OldPasswordText.Top = OldPasswordLabel.Top - 3;
            NewPasswordText.Top = NewPasswordLabel.Top - 3;
            ConfirmPasswordText.Top = ConfirmPasswordLabel.Top - 3;
            // Both buttons go under the confirm box, and then Cancel is moved to the right of OK.
            Utils.PlaceUnder(PasswordOKButton, ConfirmPasswordText, 20);
            Utils.PlaceUnder(PasswordCancelButton, ConfirmPasswordText, 20);
            Utils.PlaceRight(PasswordCancelButton, PasswordOKButton, 20);
        }

        private void SetLabels()
        {
            // The title shows the user whose password is being changed.
            Text = Utils.AppLabel("Change Password", "108a") + " (" + Globals.CurrentUserName + ")";

            OldPasswordLabel.Text = Utils.AppLabel("Old Password", "52a");
            NewPasswordLabel.Text = Utils.AppLabel("New Password", "52b");
            ConfirmPasswordLabel.Text = Utils.AppLabel("Confirm New Password", "52c");
            PasswordOKButton.Text = Utils.AppLabel("OK", "179");
            PasswordCancelButton.Text = Utils.AppLabel("Cancel", "180");
        }

        private void PasswordForm_Load(object sender, EventArgs e)
        {
            SetLabels();
            SetFont();
        }

        /// <summary>
        /// Runs when the OK button closes the form; a refusal keeps the dialog open.
        /// updateUserPassword changes no row when the old password does not match.
        /// </summary>
        private void PasswordForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only an OK close is checked; Cancel or the close box always lets the form close.
            if (DialogResult == DialogResult.OK)
            {
                // An empty new password or a mismatched confirmation is turned away before any
                // database call is made.
                if (NewPasswordText.Text == "" || NewPasswordText.Text != ConfirmPasswordText.Text)
                {
                    MessageBox.Show(Utils.AppMessage("72"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    e.Cancel = true;
                    return;
                }

                string oldPassword = OldPasswordText.Text;
                if (!askOldPassword)
                {
                    // If the user is not found, an empty string is passed as the old password.
                    RAMTypes.UserType user = DBHandler.getUser(Globals.CurrentUserName, "", Globals.CurrentLanguage);
                    oldPassword = (user != null ? user.Password : "");
                }

                // Only Successful lets the form close. UpdatedByOtherUser and any other result
                // show an error and keep the dialog open.
                switch (DBHandler.updateUserPassword(Globals.CurrentUserName, NewPasswordText.Text, oldPassword))
                {
                    case RAMTypes.RecordUpdateStateType.Successful:
                        break;
                    case RAMTypes.RecordUpdateStateType.UpdatedByOtherUser:
                        MessageBox.Show(Utils.AppMessage("72d"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        e.Cancel = true;
                        break;
                    default:
                        MessageBox.Show(string.Format(Utils.AppMessage("68"), Globals.CurrentUserName), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        e.Cancel = true;
                        break;
                }
            }
        }
    }
}
