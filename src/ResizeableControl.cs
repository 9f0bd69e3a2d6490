/*
 * Resizes a control by mouse drag from its right edge, bottom edge or corner. MouseDown records
 * which edges were grabbed, the start point and the start size, and captures the mouse. MouseMove
 * then sets the size from those values, or only changes the cursor when no drag is under way.
 * MouseUp clears the flags.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RAM
{
    /// <summary>
    /// Lets the user resize the control it wraps with the mouse: press near its right or bottom
    /// edge, drag, release. The control's own Resize handlers do the rest.
    /// </summary>
    public class ResizeableControl
    {
        /// <summary>
        /// Width in pixels of the grab band inside the right and bottom edges.
        /// </summary>
        private const int grabSize = 6;
        private Control control;
        private bool resizeWidth;
        private bool resizeHeight;
        private Point startPoint;
        private Size startSize;

        public ResizeableControl(Control control)
        {
            this.control = control;
            control.MouseDown += new MouseEventHandler(Control_MouseDown);
            control.MouseMove += new MouseEventHandler(Control_MouseMove);
            control.MouseUp += new MouseEventHandler(Control_MouseUp);
        }

        private bool NearRight(Point p)
        {
            // For example, with a width of 200, any X of 194 or more counts as near the right
            // edge.
            return p.X >= control.Width - grabSize;
        }

        private bool NearBottom(Point p)
        {
            return p.Y >= control.Height - grabSize;
        }

        private void Control_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                resizeWidth = NearRight(e.Location);
                resizeHeight = NearBottom(e.Location);
                startPoint = e.Location;
                startSize = control.Size;
                if (resizeWidth || resizeHeight)
                {
                    // Capture keeps MouseMove and MouseUp arriving here even if the pointer leaves
                    // the control during the drag.
                    control.Capture = true;
                }
            }
        }

        private void Control_MouseMove(object sender, MouseEventArgs e)
        {
            if (resizeWidth || resizeHeight)
            {
                // New size is start size plus pointer shift. For example, start width 200, press
                // at X 197, move to 250: 200 + 250 − 197 = 253. Width never goes below 0 and
                // height never below grabSize.
                int width = resizeWidth ? Math.Max(0, startSize.Width + e.X - startPoint.X) : control.Width;
                int height = resizeHeight ? Math.Max(grabSize, startSize.Height + e.Y - startPoint.Y) : control.Height;
                control.Size = new Size(width, height);
            }
            else
            {
                bool right = NearRight(e.Location);
                bool bottom = NearBottom(e.Location);
                // When not dragging, the cursor only shows which edge is under the pointer.
                control.Cursor = (right && bottom) ? Cursors.SizeNWSE : right ? Cursors.SizeWE : bottom ? Cursors.SizeNS : Cursors.Default;
            }
        }

        private void Control_MouseUp(object sender, MouseEventArgs e)
        {
            // Any button release ends the drag, so later moves go back to updating the cursor.
            resizeWidth = false;
            resizeHeight = false;
            control.Capture = false;
        }
    }
}
