// Stand-in for WindowsInput (InputSimulator), a keyboard device simulator that no package registry
// here serves. Only the member RAM calls (MainForm.GridEditing.cs) is here: SimulateKeyDown puts a key
// press into the input queue, as the keyboard would. Once the message being handled is done, the
// control that then has the focus gets the key-down message and, for a key that types a character
// (letters, digits, space), the character message.
using System;
using System.Reflection;
using System.Windows.Forms;

namespace WindowsInput
{
    /// <summary>A Windows virtual-key code: the same numbers as System.Windows.Forms.Keys.</summary>
    public enum VirtualKeyCode
    {
    }

    public static class InputSimulator
    {
        public static void SimulateKeyDown(VirtualKeyCode keyCode)
        {
            foreach (Form form in Application.OpenForms)
            {
                form.BeginInvoke(new Action(() => Native.FocusedControl.KeyDown((Keys)keyCode)));
                return;
            }
        }
    }
}

namespace WindowsInput.Native
{
    internal static class FocusedControl
    {
        private const int WM_KEYDOWN = 0x100, WM_CHAR = 0x102;

        internal static void KeyDown(Keys key)
        {
            Control control = null;
            foreach (Form form in Application.OpenForms)
            {
                if (form.ContainsFocus)
                    control = Focused(form);
            }
            if (control == null)
                return;
            Send(control, WM_KEYDOWN, (int)key);
            char character = Character(key);
            if (character != '\0')
                Send(control, WM_CHAR, character);
        }

        private static Control Focused(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                if (child.ContainsFocus)
                    return Focused(child);
            }
            return parent;
        }

        private static char Character(Keys key)
        {
            bool shift = (Control.ModifierKeys & Keys.Shift) != 0;
            if (key >= Keys.A && key <= Keys.Z)
                return (char)((shift ? 'A' : 'a') + (key - Keys.A));
            if (key >= Keys.D0 && key <= Keys.D9 && !shift)
                return (char)('0' + (key - Keys.D0));
            if (key >= Keys.NumPad0 && key <= Keys.NumPad9)
                return (char)('0' + (key - Keys.NumPad0));
            return key == Keys.Space ? ' ' : '\0';
        }

        /// <summary>The message goes through the control's own window procedure.</summary>
        private static void Send(Control control, int message, int wParam)
        {
            MethodInfo windowProcedure = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
            windowProcedure.Invoke(control, new object[] { Message.Create(control.Handle, message, (IntPtr)wParam, IntPtr.Zero) });
        }
    }
}
