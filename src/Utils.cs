namespace RAM
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using RAM.Properties;

    /// <summary>
    /// Various utility methods.
    /// </summary>
    internal class Utils
    {        
        /// <summary>
        /// A list to put all controls in.
        /// </summary>
        public static List<Control> ControlList = new List<Control>();

        /// <summary>
        /// Loop and get all controls in this container.
        /// </summary>
        /// <param name="container">The container to search.</param>
        private static void GetAll(Control container)
        {
            // Children are added before their parent (depth first), so a container comes after
            // everything inside it.
            foreach (Control control in container.Controls)
            {
                GetAll(control);
                Utils.ControlList.Add(control);
            }
        }

        /// <summary>
        /// Get all controls in this container.
        /// </summary>
        /// <param name="container">The container to search.</param>
        /// <returns>List of controls found.</returns>
        public static List<Control> GetAllControls(Control container)
        {
            // The list is a single static instance. Each call empties it and returns that same
            // instance, so a list kept from an earlier call changes on the next one.
            Utils.ControlList.Clear();
            GetAll(container);
            return Utils.ControlList;
        }

        /// <summary>
        /// Search for a node that contains given id in it's long name.
        /// </summary>
        /// <param name="node">The node whose children we search.</param>
        /// <param name="nodeId">The id to search for.</param>
        /// <returns>The tree node - if found; otherwise null.</returns>
        public static TreeNode FindTreeNode(TreeNode node, string nodeId)
        {
            foreach (TreeNode subNode in node.Nodes)
            {
                // Every descendant node must have a non-null Tag. The node passed in is not
                // compared itself, and the first match in depth-first order wins.
                if (subNode.Tag.ToString() == nodeId)
                {
                    return subNode;
                }

                TreeNode foundNode = FindTreeNode(subNode, nodeId);
                if (foundNode != null)
                {
                    return foundNode;
                }
            }

            return null;
        }

        /// <summary>
        /// Determine whether any of the nodes in hierarchy contains an RA.
        /// </summary>
        /// <param name="node">The node to search in.</param>
        /// <returns>True if RA is found.</returns>
        public static bool NodeHasRAs(TreeNode node)
        {
            foreach (TreeNode subNode in node.Nodes)
            {
                // A descendant at tree level 4 (root nodes are level 0) counts as an RA. The node
                // passed in is not checked itself.
                if (subNode.Level == 4)
                {
                    return true;
                }

                if (NodeHasRAs(subNode))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Create full path to temporary file.
        /// </summary>
        /// <param name="fileName">Name of file.</param>
        /// <returns>Path to temporary file.</returns>
        public static string TempFileName(string fileName)
        {
            // Only IOException is caught here. An access error from CreateDirectory reaches the
            // caller.
            string directory = Path.Combine(Globals.PublicAppDocumentsDir, "Files");
            try
            {
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }
            }
            catch (IOException throwable)
            {
                MessageBox.Show("Unable to create directory " + directory + "\r\n(" + throwable.Message + ")", Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Callers get "" when the folder cannot be created.
                return "";
            }

            // Only the file name part of the argument is kept; any directory in it is dropped.
            string fullPathFileName = Path.Combine(directory, Path.GetFileName(fileName));
            // A combined path longer than 200 characters falls back to the system temp folder with
            // the same file name.
            if (fullPathFileName.Length > 200)
            {
                fullPathFileName = Path.Combine(Path.GetTempPath(), Path.GetFileName(fileName));
            }

            return fullPathFileName;
        }

        /// <summary>
        /// Set font on the control
        /// </summary>
        /// <param name="ctrl">The top control.</param>
        public static void SetFont(Control ctrl)
        {
            foreach (Control control in Utils.GetAllControls(ctrl))
            {
                if (control.GetType().GetProperty("Font") != null)
                {
                    // Only the size changes; family and style are kept.
                    control.Font = new Font(control.Font.FontFamily, Globals.CurrentFontSize, control.Font.Style);
                }
            }
        }

        /// <summary>
        /// Under Mono the grid's row for new records stays that row, and reads every value as
        /// empty, until the edit typed into it ends, so CellValueChanged never sees the first
        /// entry. On .NET the row becomes a row of its own as soon as the edit begins; this does
        /// the same under Mono, as Mono's EndEdit would do later. Nothing changes on .NET.
        /// </summary>
        /// <param name="grids">The grids whose new rows take entries.</param>
        public static void KeepNewRowEntries(params DataGridView[] grids)
        {
            // The Mono.Runtime type is present only under the Mono runtime, so on .NET this
            // returns before any handler is attached. The same check guards the other grid
            // helpers.
            if (Type.GetType("Mono.Runtime") == null)
            {
                return;
            }
            BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
            foreach (DataGridView grid in grids)
            {
                grid.CellBeginEdit += (sender, e) =>
                {
                    if (!e.Cancel && e.RowIndex == grid.NewRowIndex)
                    {
                        // These lines set Mono's private DataGridView fields and method by name,
                        // so the handler depends on those member names existing in the running
                        // Mono build.
                        typeof(DataGridView).GetField("new_row_editing", flags).SetValue(grid, false);
                        typeof(DataGridView).GetField("editing_row", flags).SetValue(grid, null);
                        typeof(DataGridView).GetMethod("PrepareEditingRow", flags).Invoke(grid, new object[] { true, false });
                    }
                };
            }
        }

        /// <summary>
        /// On .NET a grid that loses the focus raises RowLeave for its current row, and the grids
        /// that save a row on RowLeave rely on it. Mono's grid raises only Leave; this raises
        /// RowLeave from it under Mono. Nothing changes on .NET.
        /// </summary>
        /// <param name="grids">The grids that save their rows on RowLeave.</param>
        public static void LeaveRowOnFocusLoss(params DataGridView[] grids)
        {
            if (Type.GetType("Mono.Runtime") == null)
            {
                return;
            }
            MethodInfo onRowLeave = typeof(DataGridView).GetMethod("OnRowLeave", BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (DataGridView grid in grids)
            {
                grid.Leave += (sender, e) =>
                {
                    // A list the program shows over a cell, beside the grid, stands in for the
                    // grid's editing control, which takes the focus without leaving the row.
                    bool cellEditorShown = grid.Parent.Controls.Cast<Control>().Any(c => c != grid && c.Visible && c.CanSelect && c.Bounds.IntersectsWith(grid.Bounds));
                    // Without a current cell there is no row to leave, so RowLeave is not raised.
                    if (grid.CurrentCell != null && !cellEditorShown)
                    {
                        onRowLeave.Invoke(grid, new object[] { new DataGridViewCellEventArgs(grid.CurrentCell.ColumnIndex, grid.CurrentCell.RowIndex) });
                    }
                };
            }
        }

        /// <summary>
        /// On .NET the Delete key raises UserDeletingRow for each selected row and removes only the
        /// rows whose deletion its handler lets through; the grids that delete the record there
        /// rely on it. Mono's grid removes the selected rows without raising it, so the records
        /// stayed in the file. This raises it under Mono before the grid's own removal, and leaves
        /// selected only the rows whose deletion goes through. Nothing changes on .NET.
        /// </summary>
        /// <param name="grids">The grids that delete their records on UserDeletingRow.</param>
        public static void RaiseUserDeletingRowOnDeleteKey(params DataGridView[] grids)
        {
            if (Type.GetType("Mono.Runtime") == null)
            {
                return;
            }
            MethodInfo onUserDeletingRow = typeof(DataGridView).GetMethod("OnUserDeletingRow", BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (DataGridView grid in grids)
            {
                grid.KeyDown += (sender, e) =>
                {
                    if (e.KeyData != Keys.Delete || !grid.AllowUserToDeleteRows)
                    {
                        return;
                    }
                    List<DataGridViewRow> deleted = new List<DataGridViewRow>();
                    // Handlers raised below may delete or reload rows and change SelectedRows, so
                    // the selection is copied first. The new-record row is left out because it
                    // holds no record to delete.
                    foreach (DataGridViewRow row in grid.SelectedRows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).ToList())
                    {
                        // A handler that reloads the grid leaves the rows read before out of it.
                        if (row.DataGridView != grid)
                        {
                            continue;
                        }
                        // .NET's row header click makes the row current, Mono's only selects it;
                        // the handlers that read the current row then find this one.
                        if (grid.CurrentRow != row)
                        {
                            // The current cell stays in its column when there is one; otherwise it
                            // moves to the first visible column of the row.
                            grid.CurrentCell = row.Cells[grid.CurrentCell != null ? grid.CurrentCell.ColumnIndex : grid.Columns.GetFirstColumn(DataGridViewElementStates.Visible).Index];
                        }
                        DataGridViewRowCancelEventArgs args = new DataGridViewRowCancelEventArgs(row);
                        // Args start uncancelled, so a row counts as deleted unless a handler sets
                        // Cancel.
                        onUserDeletingRow.Invoke(grid, new object[] { args });
                        if (!args.Cancel)
                        {
                            deleted.Add(row);
                        }
                    }
                    // The grid's own removal runs after this KeyDown and removes the selected
                    // rows. Reselecting only the rows whose deletion was not cancelled, and which
                    // are still in this grid, keeps cancelled rows in place.
                    grid.ClearSelection();
                    foreach (DataGridViewRow row in deleted.Where(r => r.DataGridView == grid))
                    {
                        row.Selected = true;
                    }
                };
            }
        }

        /// <summary>
        /// Place control under the relative one.
        /// </summary>
        /// <param name="control">The control to be moved.</param>
        /// <param name="relativeControl">The control under/above which we move.</param>
        /// <param name="verticalOffset">An optional vertical offset. Use negative number to move up.</param>
        /// <param name="sameLeft">Align left with relative control.</param>
        /// <param name="sameWidth">Align width with relative control.</param>
        public static void PlaceUnder(Control control, Control relativeControl, int verticalOffset = 0, bool sameLeft = false, bool sameWidth = false)
        {
            // For example, a relative control with Top 10 and Height 20, plus offset 5, gives Top
            // 35.
            control.Top = relativeControl.Top + relativeControl.Height + verticalOffset;
            if (sameLeft) control.Left = relativeControl.Left;
            if (sameWidth) control.Width = relativeControl.Width;
        }

        /// <summary>
        /// Place control right of relative one.
        /// </summary>
        /// <param name="control">The control to be moved.</param>
        /// <param name="relativeControl">The control that we move right of.</param>
        /// <param name="horizontalOffset">An optional horizontal offset. Use negative number to move left.</param>
        /// <param name="sameTop">Align top with relative control.</param>
        /// <param name="sameHeight">Align height with relative control.</param>
        public static void PlaceRight(Control control, Control relativeControl, int horizontalOffset = 0, bool sameTop = false, bool sameHeight = false)
        {
            control.Left = relativeControl.Left + relativeControl.Width + horizontalOffset;
            if (sameTop) control.Top = relativeControl.Top;
            if (sameHeight) control.Height = relativeControl.Height;
        }

        /// <summary>
        /// Apply text to silly designer that does not have it.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="id">The id for the text resource.</param>
        public static void SetText(Control control, string id)
        {
            try
            {
                // A missing id throws inside the try and an empty label is skipped. Either way the
                // control keeps its designer text.
                if (Globals.ApplicationLabels[id] != "") control.Text = Globals.ApplicationLabels[id];
            }
            catch
            {
            }
        }

        /// <summary>
        /// Apply text and tooltip to silly designer that does not have it.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="textId">The id for the text resource.</param>
        /// <param name="toolTipId">The id for the tooltip resource.</param>
        public static void SetText(ToolStripButton control, string textId, string toolTipId)
        {
            try
            {
                // Both lookups share one try, so a missing text id also leaves the tooltip unset.
                // Angle brackets in labels are shown as braces.
                if (Globals.ApplicationLabels[textId] != "") control.Text = Globals.ApplicationLabels[textId].Replace('<', '{').Replace('>', '}');
                if (Globals.ApplicationLabels[toolTipId] != "") control.ToolTipText = Globals.ApplicationLabels[toolTipId].Replace('<', '{').Replace('>', '}');
            }
            catch
            {
            }
        }

        /// <summary>
        /// Apply text and tooltip to silly designer that does not have it.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="textId">The id for the text resource.</param>
        /// <param name="toolTipId">The id for the tooltip resource.</param>
        public static void SetText(ToolStripDropDownButton control, string textId, string toolTipId)
        {
            try
            {
                if (Globals.ApplicationLabels[textId] != "") control.Text = Globals.ApplicationLabels[textId].Replace('<', '{').Replace('>', '}');
                if (Globals.ApplicationLabels[toolTipId] != "") control.ToolTipText = Globals.ApplicationLabels[toolTipId].Replace('<', '{').Replace('>', '}');
            }
            catch
            {
            }
        }

        /// <summary>
        /// Apply text and tooltip to silly designer that does not have it.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="textId">The id for the text resource.</param>
        /// <param name="toolTipId">The id for the tooltip resource.</param>
        public static void SetText(ToolStripSplitButton control, string textId, string toolTipId)
        {
            try
            {
                if (Globals.ApplicationLabels[textId] != "") control.Text = Globals.ApplicationLabels[textId].Replace('<', '{').Replace('>', '}');
                if (Globals.ApplicationLabels[toolTipId] != "") control.ToolTipText = Globals.ApplicationLabels[toolTipId].Replace('<', '{').Replace('>', '}');
            }
            catch
            {
            }
        }

        /// <summary>
        /// Apply text to silly designer that does not have it.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="id">The id for the text resource.</param>
        public static void SetText(ToolStripMenuItem control, string id)
        {
            try
            {
                if (Globals.ApplicationLabels[id] != "") control.Text = Globals.ApplicationLabels[id].Replace('<', '{').Replace('>', '}');
            }
            catch
            {
            }
        }

        /// <summary>
        /// Apply text and tooltip to silly designer that does not have it.
        /// </summary>
        /// <param name="toolTip">The tooltip control.</param>
        /// <param name="control">The control.</param>
        /// <param name="textId">The id for the text resource.</param>
        /// <param name="toolTipId">The id for the tooltip resource.</param>
        public static void SetText(ToolTip toolTip, Button control, string textId, string toolTipId)
        {
            try
            {
                if (Globals.ApplicationLabels[textId] != "") control.Text = Globals.ApplicationLabels[textId].Replace('<', '{').Replace('>', '}');
                // If textId is missing, the tooltip is not set either.
                if (Globals.ApplicationLabels[toolTipId] != "") toolTip.SetToolTip(control, Globals.ApplicationLabels[toolTipId].Replace('<', '{').Replace('>', '}'));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Replace special sequences with numbered parameters.
        /// </summary>
        /// <param name="inString">The string to do replacements in.</param>
        /// <returns>String with replaced values.</returns>
        private static string ReplaceStringParameters(string inString)
        {
            int parameterCount = 0;
            string outString = inString.Replace("<line>", "\n");
            int index = outString.IndexOf("<parameter>");
            while (index >= 0)
            {
                outString = outString.Substring(0, index) + "{" + parameterCount + "}" + outString.Substring(index + 11);
                parameterCount++;

                index = outString.IndexOf("<parameter>");
            }

            return outString;
        }

        /// <summary>
        /// Get application label with this id.
        /// </summary>
        /// <param name="dfltText">Default text.</param>
        /// <param name="id">The id for the text.</param>
        /// <returns>Label for it.</returns>
        public static string AppLabel(string dfltText, string id)
        {
            try
            {
                // A missing or empty label falls back to dfltText, which goes through the same
                // replacements.
                if (Globals.ApplicationLabels[id] != "")
                {
                    return Utils.ReplaceStringParameters(Globals.ApplicationLabels[id]);
                }
                else
                {
                    return Utils.ReplaceStringParameters(dfltText);
                }
            }
            catch
            {
                return Utils.ReplaceStringParameters(dfltText);
            }
        }

        /// <summary>
        /// Get application label for this id.
        /// </summary>
        /// <param name="dfltText">Default text.</param>
        /// <param name="id">The id for the text.</param>
        /// <param name="applicationLabels">The dictionary to look in.</param>
        /// <returns>Label for it.</returns>
        public static string AppLabel(string dfltText, string id, Dictionary<string, string> applicationLabels)
        {
            try
            {
                if (applicationLabels[id] != "")
                {
                    return Utils.ReplaceStringParameters(applicationLabels[id]);
                }
                else
                {
                    return Utils.ReplaceStringParameters(dfltText);
                }
            }
            catch
            {
                return Utils.ReplaceStringParameters(dfltText);
            }
        }

        /// <summary>
        /// Get application message with this id.
        /// </summary>
        /// <param name="id">The id for the message.</param>
        /// <returns>The message.</returns>
        public static string AppMessage(string id)
        {
            try
            {
                if (Globals.ApplicationMessages[id] != "")
                {
                    return Utils.ReplaceStringParameters(Globals.ApplicationMessages[id]);
                }

                // A missing or empty message shows its id, so the gap is visible instead of blank.
                return string.Format("Message [{0}]", id);
            }
            catch
            {
                return string.Format("Message [{0}]", id);
            }
        }

        /// <summary>
        /// Scramble data.
        /// </summary>
        /// <param name="str">String to scramble.</param>
        /// <returns>Scrambled data.</returns>
        public static string Enc(string str)
        {
            string st = "";

            for (int i = 0; i < str.Length; i++)
            {
                // Each character is shifted by 2 + i % 20 and written in hex. For example, "AB"
                // gives 65+2 = 67 ("43") and 66+3 = 69 ("45"), so "4345".
                int q = Convert.ToInt32(str[i]) + i % 20 + 2;
                st += q.ToString("X");
            }

            return st;
        }

        /// <summary>
        /// Unscramble data.
        /// </summary>
        /// <param name="str">Scrambled string.</param>
        /// <returns>Unscrambled string.</returns>
        public static string Dec(string str)
        {
            try
            {
                string st = "";
                // Two hex digits are read per character, so a trailing odd digit is ignored. The
                // result matches Enc's input only when every shifted code fit in two hex digits.
                for (int i = 0; i < str.Length / 2; i++)
                {
                    int q = Convert.ToInt32(str.Substring(i * 2, 2), 16) - i % 20 - 2;
                    st += ((char)q).ToString();
                }

                return st;
            }
            catch
            {
                // Any non-hex pair returns this fixed text instead of throwing.
                return "..........";
            }
        }

        /// <summary>
        /// Scramble data.
        /// </summary>
        /// <param name="str">String to scramble.</param>
        /// <returns>Scrambled data.</returns>
        public static string Enc2(string str)
        {
            string s1 = "";
            string s2 = "";

            int lower = Convert.ToInt32('A');
            int upper = Convert.ToInt32('0');

            for (int i = 0; i < str.Length; i++)
            {
                // This first stage is the same as Enc.
                int q = Convert.ToInt32(str[i]) + i % 20 + 2;
                s1 += q.ToString("X");
            }

            for (int i = 0; i < s1.Length; i++)
            {
                // Digits '0'..'9' become 'A'..'J'. Hex letters are shifted by 6 + i % 8, so the
                // output has only uppercase letters. For example, "4345" becomes "EDEF".
                if (s1[i] >= '0' && s1[i] <= '9')
                {
                    s2 += ((char)(lower + Convert.ToInt32(s1[i]) - upper)).ToString();
                }
                else if (s1[i] >= 'A' && s1[i] <= 'Z')
                {
                    s2 += ((char)(Convert.ToInt32(s1[i]) + 6 + i % 8)).ToString();
                }
            }

            return s2;
        }

        /// <summary>
        /// Unscramble data.
        /// </summary>
        /// <param name="str">Scrambled string.</param>
        /// <returns>Unscrambled string.</returns>
        public static string Dec2(string str)
        {
            string s1 = "";
            string s2 = "";
            int q;

            int lower = Convert.ToInt32('A');
            int upper = Convert.ToInt32('0');

            for (int i = 0; i < str.Length; i++)
            {
                if (str[i] >= 'A' && str[i] <= 'J')
                {
                    s2 += ((char)(Convert.ToInt32(str[i]) - lower + upper)).ToString();
                }
                else if (str[i] >= 'K' && str[i] <= 'Z')
                {
                    s2 += ((char)(Convert.ToInt32(str[i]) - 6 - i % 8)).ToString();
                }

                s2 += ((char)(Convert.ToInt32(str[i]) - i % 20)).ToString();
            }

            for (int i = 0; i < s2.Length / 2; i++)
            {
                q = Convert.ToInt32(s2.Substring(i * 2, 2), 16) - i % 20 - 2;
                s1 += ((char)q).ToString();
            }

            return s1;
        }

        /// <summary>
        /// Retrieve computer serial number.
        /// </summary>
        /// <returns>The number.</returns>
        public static string GetSerialNumber()
        {
            // "None" is returned when the query fails or no BIOS entry has a non-null serial
            // number.
            System.Management.ManagementObjectCollection MOC;
            try
            {
                var searcher = new System.Management.ManagementObjectSearcher("Select SerialNumber from Win32_Bios");
                MOC = searcher.Get();
                searcher.Dispose();
            }
            catch
            {
                return "None";
            }

            foreach (System.Management.ManagementObject mo in MOC)
            {
                object value = mo["SerialNumber"];
                if (value != null)
                {
                    return (string)value;
                }
            }

            return "None";
        }

        /// <summary>
        /// Decode pieces of information from the given activation code.
        /// </summary>
        /// <param name="activationCode">The code to extract from.</param>
        /// <param name="type">The type found - 0 trial, 1 full, 2 custom (extend).</param>
        /// <param name="expirationDate">The expiration date.</param>
        /// <param name="custom">Custom value.</param>
        /// <returns>The code without the embedded values; empty if it cannot be decoded.</returns>
        public static string ExtractTypeExpDateCustomFromCode(string activationCode, ref int type, ref DateTime expirationDate, ref int custom)
        {
            try
            {
                int minValue = Convert.ToInt32(activationCode.Substring(5, 1), 16);
                // Position 5 holds one hex digit that is subtracted from every embedded value.
                // Type is at 9, year at 6-7, month at 15-16, custom at 18-19 and day at 25-26. The
                // code needs at least 27 characters; a shorter code or a non-hex digit returns "".
                type = Convert.ToInt32(activationCode.Substring(9, 1), 16) - minValue;

                int year = Convert.ToInt32(activationCode.Substring(6, 2), 16) - minValue;
                int mon = Convert.ToInt32(activationCode.Substring(15, 2), 16) - minValue;
                int day = Convert.ToInt32(activationCode.Substring(25, 2), 16) - minValue;
                expirationDate = DateTime.MinValue;
                // Only years above 20 and below 99, counted from 2000, are accepted. An impossible
                // day such as 30 for month 2 passes this range check, so the constructor below can
                // still throw, which also leaves MinValue.
                if (year > 20 && year < 99 && mon > 0 && mon <= 12 && day > 0 && day < 32)
                {
                    try
                    {
                        expirationDate = new DateTime(Convert.ToInt32(activationCode.Substring(6, 2), 16) - minValue + 2000, Convert.ToInt32(activationCode.Substring(15, 2), 16) - minValue, Convert.ToInt32(activationCode.Substring(25, 2), 16) - minValue);
                    }
                    catch (Exception)
                    {
                        expirationDate = DateTime.MinValue;
                    }
                }

                custom = Convert.ToInt32(activationCode.Substring(18, 2), 16) - minValue;
                // The 17 characters left are positions 0-4, 8, 10-14, 17 and 20-24, which are all
                // positions except the embedded values. The check digit at 5 is dropped as well.
                return activationCode.Substring(0, 5) + activationCode.Substring(8, 1) + activationCode.Substring(10, 5) + activationCode.Substring(17, 1) + activationCode.Substring(20, 5);
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Produce activation code from two seeds, possibly with deactivation code.
        /// </summary>
        /// <param name="string1">The first seed.</param>
        /// <param name="string2">The second seed.</param>
        /// <param name="deactivationCode">Optional deactivation code.</param>
        /// <returns>The activation code.</returns>
        public static string ProduceActivationCode(string string1, string string2, string deactivationCode)
        {
            string string3 = "";

            // The seeds are interleaved only up to the shorter length, so the result always has
            // even length. For example, "abc" and "xyz" give "axbycz".
            for (int i = 0; i < string1.Length && i < string2.Length; i++)
            {
                if (i < string1.Length)
                {
                    string3 += string1[i];
                }
                else
                {
                    string3 += " ";
                }

                if (i < string2.Length)
                {
                    string3 += string2[i];
                }
                else
                {
                    string3 += " ";
                }
            }

            string c3a = "";
            int len = string3.Length / 2;
            int i2 = len - 1;
            char[] cr = string3.ToCharArray();
            // This pairs the first half with the second half, walking backwards. For "axbycz" (len
            // 3) it gives "bz" + "xc" + "ay" = "bzxcay".
            for (; i2 >= 0; i2--)
            {
                c3a += string.Format("{0}{1}", cr[i2], cr[i2 + len]);
            }

            string s;
            string s2a = "";
            for (int i = 0; i < c3a.Length; i++)
            {
                // Each character is shifted by 2 + i % 10 and written as uppercase hex. For
                // example, 'b' (98) at i = 0 becomes 100, written "64".
                int q = Convert.ToInt32(c3a[i]) + i % 10 + 2;
                s2a += q.ToString("X");
            }

            // Only the last 15 hex digits are kept. With 15 digits the dash loop gives
            // "XXXXX-XXXXX-XXXXX", and the trailing dash is trimmed.
            if (s2a.Length > 15)
            {
                s2a = s2a.Substring(s2a.Length - 15);
            }

            s = "";
            for (int i = 0; i < s2a.Length; i++)
            {
                s += s2a[i];
                if ((i % 5) == 4)
                {
                    s += "-";
                }
            }

            s = s.TrimEnd(new char[] { '-' });

            if (deactivationCode == "")
            {
                return s;
            }

            char[] array = s.ToCharArray();
            int d1 = 0;
            int d2 = 0;
            int d3 = 0;

            // The deactivation code must have hex groups of 5 starting at 0, 6 and 12. Each group
            // is reduced modulo 16 to a single digit offset.
            d1 = Convert.ToInt32(deactivationCode.Substring(0, 5), 16) % 16;
            d2 = Convert.ToInt32(deactivationCode.Substring(6, 5), 16) % 16;
            d3 = Convert.ToInt32(deactivationCode.Substring(12, 5), 16) % 16;

            // Within each group of the activation code, even positions add the group's offset and
            // odd positions subtract it, modulo 16. For example, digit A with offset 3 gives D at
            // an even position and 7 at an odd one. This needs the full 17-character form. The
            // dashes at 5 and 11 are never touched.
            for (int i = 0; i < 5; i++)
            {
                if((i % 2) == 0)
                {
                    array[i] = ((Convert.ToInt32(s.Substring(i, 1), 16) + d1) % 16).ToString("X")[0];
                    array[i + 6] = ((Convert.ToInt32(s.Substring(i + 6, 1), 16) + d2) % 16).ToString("X")[0];
                    array[i + 12] = ((Convert.ToInt32(s.Substring(i + 12, 1), 16) + d3) % 16).ToString("X")[0];
                }
                else
                {
                    array[i] = ((Convert.ToInt32(s.Substring(i, 1), 16) + 16 - d1) % 16).ToString("X")[0];
                    array[i + 6] = ((Convert.ToInt32(s.Substring(i + 6, 1), 16) + 16 - d2) % 16).ToString("X")[0];
                    array[i + 12] = ((Convert.ToInt32(s.Substring(i + 12, 1), 16) + 16 - d3) % 16).ToString("X")[0];
                }
            }

            return new string(array);
        }

        /// <summary>
        /// Produce deactivation code from two seeds, possibly with an existing deactivation code.
        /// </summary>
        /// <param name="string1">The first seed.</param>
        /// <param name="string2">The second seed.</param>
        /// <param name="deactivationCode">An existing deactivation code.</param>
        /// <returns>The new deactivation code.</returns>
        public static string ProduceDeactivationCode(string string1, string string2, string deactivationCode)
        {
            char[] array = ProduceActivationCode(string1, string2, deactivationCode).ToCharArray();
            // The same position in the three groups is rotated. At even i, group 1 takes group 3's
            // digit, group 2 takes group 1's and group 3 takes group 2's. At odd i, group 1 takes
            // group 2's, group 2 takes group 3's and group 3 takes group 1's.
            for (int i = 0; i < 5; i++)
            {
                if ((i % 2) == 0)
                {
                    char c = array[i + 12];
                    array[i + 12] = array[i + 6];
                    array[i + 6] = array[i];
                    array[i] = c;
                }
                else
                {
                    char c = array[i + 12];
                    array[i + 12] = array[i];
                    array[i] = array[i + 6];
                    array[i + 6] = c;
                }
            }

            return new string(array);
        }

        /// <summary>
        /// Write an activation file.
        /// </summary>
        /// <param name="activationFile">The activation file path/name.</param>
        /// <param name="string1">1st string.</param>
        /// <param name="string2">2nd string.</param>
        /// <param name="string3">Optional 3rd string.</param>
        public static void WriteActivationFile(string activationFile, string string1, string string2, string string3)
        {
            // A file left ReadOnly and Hidden by an earlier call would make StreamWriter fail with
            // an access error, so the attributes are cleared before overwriting.
            if (File.Exists(activationFile))
            {
                File.SetAttributes(activationFile, FileAttributes.Normal);
            }

            using (StreamWriter sw = new StreamWriter(activationFile))
            {
                sw.WriteLine(string1);
                sw.WriteLine(string2);
                // An empty third string writes only two lines. A null one throws.
                if (string3.Length > 0)
                {
                    sw.WriteLine(string3);
                }
            }

            File.SetAttributes(activationFile, FileAttributes.ReadOnly | FileAttributes.Hidden);
        }

        /// <summary>
        /// Write a deactivation file.
        /// </summary>
        /// <param name="deactivationFile">The file path/name.</param>
        /// <param name="string2">String list.</param>
        public static void WriteDeactivationFile(string deactivationFile, string[] string2)
        {
            if (File.Exists(deactivationFile))
            {
                File.SetAttributes(deactivationFile, FileAttributes.Normal);
            }

            using (StreamWriter sw = new StreamWriter(deactivationFile))
            {
                for (int i = 0; i < string2.Length; i++)
                {
                    // Empty entries are not written, so the file holds only the non-empty strings
                    // in their given order.
                    if (string2[i].Length > 0)
                    {
                        sw.WriteLine(string2[i]);
                    }
                }
            }

            File.SetAttributes(deactivationFile, FileAttributes.ReadOnly | FileAttributes.Hidden);
        }

        /// <summary>
        /// Create/update installation folder file.
        /// </summary>
        public static void WriteInstallationFolderFile()
        {
            string fullFileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), Resources.ApplicationManufacturer, Resources.InstallationFolderFile);
            string newString = Resources.ApplicationAbbreviation + "=" + Application.ExecutablePath;
            if (File.Exists(fullFileName))
            {
                File.SetAttributes(fullFileName, FileAttributes.Normal);
                List<string> lines = File.ReadAllText(fullFileName).Split(new string[] { Environment.NewLine }, StringSplitOptions.None).ToList();
                // 2 means no line for this application was found, 1 means its line was replaced,
                // and 0 means it already matched. Only the first line with this key is looked at.
                short updated = 2;
                for (int i = 0; i < lines.Count; i++)
                {
                    int index = lines[i].IndexOf("=");
                    // index > 0 skips lines with no '=' and lines that start with '='.
                    if (index > 0)
                    {
                        string key = lines[i].Substring(0, index);
                        if (key == Resources.ApplicationAbbreviation)
                        {
                            if (newString == lines[i])
                            {
                                updated = 0;
                            }
                            else
                            {
                                lines[i] = newString;
                                updated = 1;
                            }

                            break;
                        }
                    }
                }

                // The file is rewritten only when the line changed or was added. Other
                // applications' lines are kept as read.
                if (updated > 0)
                {
                    if (updated == 2)
                    {
                        lines.Add(newString);
                    }

                    File.WriteAllText(fullFileName, string.Join(Environment.NewLine, lines));
                }
            }
            else
            {
                // File.WriteAllText does not create the folder, so the manufacturer folder under
                // Common Documents must already exist.
                File.WriteAllText(fullFileName, newString);
            }

            // The attributes are set again even when nothing was written, since they were cleared
            // above.
            File.SetAttributes(fullFileName, FileAttributes.ReadOnly | FileAttributes.Hidden);
        }
    }
}
