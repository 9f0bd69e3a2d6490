using System;
using System.Windows.Forms;

namespace RAM
{
    public partial class LoginForm : Form
    {
        /// <summary>
        /// True when the user logged in with the password that UsersForm writes on a reset; the
        /// caller then asks for a new one.
        /// </summary>
        public bool passwdIsReset = false;

        public LoginForm()
        {
            InitializeComponent();
        }

        private void SetFont()
        {
            Utils.SetFont(this);

            Utils.PlaceUnder(PasswordLabel, UserNameLabel, 18, true);
            int left = Math.Max(UserNameLabel.Right, PasswordLabel.Right) + 10;
            UserNameText.Left = PasswordText.Left = left;
            UserNameText.Top = UserNameLabel.Top - 3;
            PasswordText.Top = PasswordLabel.Top - 3;
            Utils.PlaceUnder(LoginOKButton, PasswordText, 20);
            Utils.PlaceUnder(LoginCancelButton, PasswordText, 20);
            Utils.PlaceRight(LoginCancelButton, LoginOKButton, 20);
        }

        private void SetLabels()
        {
            Text = Utils.AppLabel("Login", "50") + " - " + Properties.Resources.ApplicationTitle;

            UserNameLabel.Text = Utils.AppLabel("User Name", "51");
            PasswordLabel.Text = Utils.AppLabel("Password", "52");
            LoginOKButton.Text = Utils.AppLabel("OK", "179");
            LoginCancelButton.Text = Utils.AppLabel("Cancel", "180");
        }

        private void LoginForm_Load(object sender, EventArgs e)
        {
            SetLabels();
            SetFont();
        }

        /// <summary>
        /// Runs when the OK button closes the form. getUser finds only active users, and it skips
        /// the password check when it is given an empty one, so an empty password is refused here.
        /// </summary>
        private void LoginForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                RAMTypes.UserType user = null;
                if (PasswordText.Text != "")
                {
                    user = DBHandler.getUser(UserNameText.Text, PasswordText.Text, Globals.CurrentLanguage);
                }

                if (user == null)
                {
                    MessageBox.Show(Utils.AppMessage("2"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    PasswordText.Text = "";
                    PasswordText.Focus();
                    e.Cancel = true;
                }
                else
                {
                    Globals.CurrentUserName = user.UserName;
                    Globals.CurrentUserIsAdmin = user.IsAdmin;
                    // "12345" is the password UsersForm gives on a reset.
                    passwdIsReset = (user.Password == "12345");
                }
            }
        }
    }
}
