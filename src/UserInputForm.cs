/*
 * Shows a block of text in a resizable multiline box, read-only when the caller asks, at a
 * caller-given position clamped to fit on the virtual screen. The title is the localized label
 * with the given title added in brackets when it is not empty. CommentsText is public, so its text
 * can be read from the form after it closes.
 */
using System;
using System.Windows.Forms;

namespace RAM
{
    public partial class UserInputForm : Form
    {
        private int leftPos, topPos;
        private string wTitle="";
        public UserInputForm(string txt, string title, int left, int top, bool readOnly)
        {
            InitializeComponent();
            leftPos = left;
            topPos = top;
            wTitle = title;
            CommentsText.Text = txt;
            CommentsText.ReadOnly = readOnly;
        }


        private void SetFont()
        {
            Utils.SetFont(this);
        }
        private void UserInputForm_Load(object sender, EventArgs e)
        {
            //is form inside of the visible screen?
            if (leftPos + this.Width > SystemInformation.VirtualScreen.Width)
            {
                // Example: screen width 1920, form width 683, left 1500 becomes 1237; never below
                // 1.
                leftPos = SystemInformation.VirtualScreen.Width - this.Width;
                if (leftPos < 1)
                {
                    leftPos = 1;
                }
            }
            if (topPos + this.Height > SystemInformation.VirtualScreen.Height)
            {
                topPos = SystemInformation.VirtualScreen.Height - this.Height;
                if (topPos < 1)
                {
                    topPos = 1;
                }
            }
            this.Left = leftPos;
            this.Top = topPos;
            this.Text = Utils.AppLabel("Comments", "95");
            // An empty title leaves just the label, with no empty brackets.
            if (wTitle != "")
            {
                this.Text = this.Text + " (" + wTitle + ")";
            }
            CloseButton.Text = Utils.AppLabel("Close", "104");
            SetFont();
            // Centred again on each resize so it stays in the middle as the box stretches.
            CloseButton.Left = (this.Width - CloseButton.Width) / 2;
        }

        private void UserInputForm_Resize(object sender, EventArgs e)
        {
            CloseButton.Left = (this.Width - CloseButton.Width) / 2;
        }

        private void UserInputForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
        }

    }
}
