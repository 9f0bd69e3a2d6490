using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace RAM.Tests
{
    /// <summary>
    /// While it lives, answers each message box the program shows with the box's first button (OK,
    /// or Yes) and records the box's text. The boxes are Mono's own forms; the timer runs inside
    /// their modal loop.
    /// </summary>
    internal sealed class MessageBoxes : IDisposable
    {
        const BindingFlags Instance = BindingFlags.NonPublic | BindingFlags.Instance;
        readonly Timer timer = new Timer { Interval = 50 };

        public MessageBoxes(List<string> texts)
        {
            timer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm" && f.Visible).ToList())
                {
                    texts.Add((string)box.GetType().GetField("msgbox_text", Instance).GetValue(box));
                    ((Button[])box.GetType().GetField("buttons", Instance).GetValue(box))[0].PerformClick();
                }
            };
            timer.Start();
        }

        public void Dispose() => timer.Dispose();
    }
}
