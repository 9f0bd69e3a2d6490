/*
 * Shows the users read from the database in an editable grid and writes each row back when the
 * grid leaves it. FillGrid builds the columns and loads the rows. RowLeave calls SaveUser, which
 * inserts a row that has no LastModified value, updates one that has it, and stores the
 * LastModified value returned for the next save. Deletes from the Delete key or the context menu
 * go through DeleteRow, which asks for confirmation, refuses the Admin account and removes the
 * database record before the grid row goes. The shared registerChanges flag is false while the
 * grid is rebuilt or a row is removed, so a RowLeave raised then saves nothing.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.ObjectModel;

namespace RAM
{
    public partial class UsersForm : Form
    {
        /// <summary>
        /// Gates the save in RowLeave. It stays false until FillGrid has finished loading, so
        /// adding rows programmatically never writes them back.
        /// </summary>
        private bool registerChanges;
        /// <summary>
        /// Text of the cell when editing began, set by DataGridView_CellBeginEdit, or "" when the
        /// cell was null.
        /// </summary>
        private string origCellValue = "";

        public UsersForm()
        {
            InitializeComponent();
            // Both grid helpers run once, after InitializeComponent has created UsersDataGrid.
            Utils.LeaveRowOnFocusLoss(UsersDataGrid);
            Utils.RaiseUserDeletingRowOnDeleteKey(UsersDataGrid);
        }

        /// <summary>
        /// Returns true only when deleteUser reports Successful. A row with a null UserName, such
        /// as the blank new row, returns false without asking. The UserType sent carries only the
        /// user name, the language and LastModified; the other fields are empty or false.
        /// </summary>
        private bool DeleteRow(DataGridView dg, int curRow)
        {
            bool retVal = false;

            if (dg.Rows[curRow].Cells["UserName"].Value != null)
            {
                // The account named exactly "Admin" can never be deleted; the error is shown and
                // the delete is refused.
                if (dg.Rows[curRow].Cells["UserName"].Value.ToString() == "Admin")
                {
                    MessageBox.Show(string.Format(Utils.AppMessage("69"), dg.Rows[curRow].Cells["UserName"].Value.ToString()), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                if (MessageBox.Show(string.Format(Utils.AppMessage("65"), dg.Rows[curRow].Cells["UserName"].Value.ToString()), Utils.AppMessage("RAM"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // LastModified may hold a string (set by FillGrid) or an int (set by
                    // SaveUser); Convert.ToInt32 accepts both and turns null into 0.
                    switch (DBHandler.deleteUser(new RAMTypes.UserType(dg.Rows[curRow].Cells["UserName"].Value.ToString(), "", Globals.CurrentLanguage, "", false, false, Convert.ToInt32(dg.Rows[curRow].Cells["LastModified"].Value))))
                    {
                        case RAMTypes.RecordUpdateStateType.Successful:
                            retVal = true;
                            break;
                        case RAMTypes.RecordUpdateStateType.Unsuccessful:
                            {
                                MessageBox.Show(string.Format(Utils.AppMessage("66"), dg.Rows[curRow].Cells["UserName"].Value.ToString()), "Save Users", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                retVal = false;
                                break;
                            }

                        case RAMTypes.RecordUpdateStateType.UpdatedByOtherUser:
                            {
                                MessageBox.Show(Utils.AppMessage("24"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                // Reloads the grid so it shows the stored version. retVal stays
                                // false, so the caller keeps or cancels the row as usual.
                                FillGrid();
                                retVal = false;
                                break;
                            }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Cancelling whenever DeleteRow fails keeps the grid row until its database record is
        /// really gone.
        /// </summary>
        private void DataGridView_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            DataGridView dg = (DataGridView)sender;
            e.Cancel = !(DeleteRow(dg, e.Row.Index));
        }

        /// <summary>
        /// Context-menu delete. If no row is selected, the current row is selected first, but only
        /// when it has a user name. Each selected row with a user name then goes through DeleteRow.
        /// </summary>
        private void MenuDeleteUserHandler(object sender, EventArgs e)
        {
            DataGridView dg = UsersDataGrid;

            if (dg.SelectedRows.Count == 0)
            {
                if (dg.CurrentRow != null && dg.CurrentRow.Cells["UserName"].Value != null)
                {
                    dg.CurrentRow.Selected = true;
                }
            }

            if (dg.SelectedRows.Count > 0)
            {
                DataGridViewSelectedRowCollection dgvR = dg.SelectedRows;

                for (int i = 0; i < dgvR.Count; i++)
                {
                    if (dgvR[i].Index > -1)
                    {
                        if (dgvR[i].Cells["UserName"].Value != null)
                        {
                            if (DeleteRow(dg, dgvR[i].Index))
                            {
                                // Under Mono, removing the row raises RowLeave for it, which must not
                                // save the user just deleted.
                                registerChanges = false;
                                dg.Rows.Remove(dg.Rows[dgvR[i].Index]);
                                registerChanges = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the grid from scratch on each call, both on load and after a concurrency
        /// conflict. Password and LastModified are hidden columns. SaveUser treats a null
        /// LastModified as a new user.
        /// </summary>
        private void FillGrid()
        {
            // Cleared first: under Mono, Rows.Clear raises RowLeave for the current row.
            registerChanges = false;
            UsersDataGrid.Rows.Clear();
            UsersDataGrid.Columns.Clear();
            UsersDataGrid.Refresh();

            UsersDataGrid.Columns.Add("Name", Utils.AppLabel("Name","106"));
            UsersDataGrid.Columns.Add("UserName", Utils.AppLabel("User Name", "51"));
            UsersDataGrid.Columns.Add("Password", Utils.AppLabel("Password", "52"));
            UsersDataGrid.Columns["Password"].Visible = false;
            UsersDataGrid.Columns.Add("LastModified", "LastModified");
            UsersDataGrid.Columns["LastModified"].Visible = false;

            DataGridViewCheckBoxColumn chk = new DataGridViewCheckBoxColumn();
            chk.Name = "IsAdmin";
            chk.HeaderText = Utils.AppLabel("Administrator", "107"); 
            chk.FalseValue = "False";
            chk.TrueValue = "True";
            chk.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            // Name, UserName, Password and LastModified occupy indexes 0 to 3, so IsAdmin lands at
            // 4 and IsActive at 5, both at the end.
            UsersDataGrid.Columns.Insert(4, chk);

            DataGridViewCheckBoxColumn chk2 = new DataGridViewCheckBoxColumn();
            chk2.Name = "IsActive";
            chk2.HeaderText = Utils.AppLabel("Active", "108");
            chk2.FalseValue = "False";
            chk2.TrueValue = "True";
            // New rows start as active, and a null value is drawn checked. SaveUser's insert path
            // also turns a null IsActive into true.
            chk2.CellTemplate.Value = true;
            chk2.CellTemplate.Style.NullValue = true;
            chk2.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            UsersDataGrid.Columns.Insert(5, chk2);

            UsersDataGrid.Columns["Name"].Width = 200;
            UsersDataGrid.Columns["UserName"].Width = 150;
            UsersDataGrid.Columns["IsAdmin"].Width = 100;
            UsersDataGrid.Columns["IsActive"].Width = 100;

            // Width is 650 or the working area minus 200, whichever is smaller. For example, 1920
            // gives 1720, so the width is 650; 800 gives 600, so the width is 600.
            int maxWidth = 650;
            if (maxWidth < (Screen.PrimaryScreen.WorkingArea.Width - 200))
                this.Width = maxWidth;
            else
                this.Width = Screen.PrimaryScreen.WorkingArea.Width - 200;
            this.Height = 400;
            this.StartPosition = FormStartPosition.CenterScreen;

            Collection<RAMTypes.UserType> rows = DBHandler.readUsers(Globals.CurrentLanguage);
            int rowIndex = -1;
            foreach (RAMTypes.UserType row in rows)
            {
                // The grid was cleared, so the row just added has the index of the count added
                // before it: 0, 1, 2 and so on.
                rowIndex++;

                UsersDataGrid.Rows.Add();
                UsersDataGrid.Rows[rowIndex].Cells["Name"].Value = row.Name;
                UsersDataGrid.Rows[rowIndex].Cells["UserName"].Value = row.UserName;
                UsersDataGrid.Rows[rowIndex].Cells["Password"].Value = row.Password;
                // Bools, not their text: Mono's check box cell shows only a bool as checked
                // (.NET also matches TrueValue). SaveUser reads either through Convert.ToBoolean.
                UsersDataGrid.Rows[rowIndex].Cells["IsAdmin"].Value = row.IsAdmin;
                UsersDataGrid.Rows[rowIndex].Cells["IsActive"].Value = row.IsActive;
                // Stored as text; a non-null value here marks the row as existing for SaveUser.
                UsersDataGrid.Rows[rowIndex].Cells["LastModified"].Value = row.LastModified.ToString();

                // Loaded user names are fixed because they are the key passed to updateUser and
                // deleteUser. Only the new row's UserName stays editable.
                UsersDataGrid.Rows[rowIndex].Cells["UserName"].ReadOnly = true;


                UsersDataGrid.Columns["IsAdmin"].FillWeight = 100f;
            }
            // Rows are loaded, so leaving a row from now on saves it.
            registerChanges = true;
        }

        /// <summary>
        /// Right-click on a data row; RowIndex -1 is the header row and is ignored. The current
        /// cell moves to the clicked row only when nothing is selected, so an existing multi-row
        /// selection survives for the delete. A row-header click (column -1) maps to column 0.
        /// </summary>
        private void UsersDataGrid_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;
            if (e.RowIndex != -1 && e.Button == MouseButtons.Right)
            {
                int colIndex = (e.ColumnIndex == -1 ? 0 : e.ColumnIndex);
                if (dgv.SelectedRows.Count == 0)
                {
                    dgv.CurrentCell = dgv.Rows[e.RowIndex].Cells[colIndex];
                }

                Point p = dgv.PointToClient(Cursor.Position);
                // A fresh menu is built on each click, with a single Delete item wired to
                // MenuDeleteUserHandler.
                ContextMenuStrip m = new ContextMenuStrip();
                m.Items.Add(new ToolStripMenuItem(Utils.AppLabel("Delete", "136"), null, new System.EventHandler(MenuDeleteUserHandler)));
                m.Show(dgv, p);
            }
        }

        /// <summary>
        /// Bold blue headers. Any column narrower than its measured header text is widened to that
        /// width plus 10; for example, a header measuring 120 in a 100-wide column gives 130.
        /// </summary>
        private void SetFont()
        {
            Utils.SetFont(this);

            UsersDataGrid.EnableHeadersVisualStyles = false;
            UsersDataGrid.ColumnHeadersDefaultCellStyle.ForeColor = Color.Blue;
            UsersDataGrid.ColumnHeadersDefaultCellStyle.Font = new Font(UsersDataGrid.Font, FontStyle.Bold);
            foreach (DataGridViewColumn col in UsersDataGrid.Columns)
            {
                float size = TextRenderer.MeasureText(col.HeaderText, UsersDataGrid.ColumnHeadersDefaultCellStyle.Font).Width;
                if (col.Width < size)
                {
                    col.Width = (int)size + 10;
                }

            }
        }

        /// <summary>
        /// Localises the captions, then fills the grid only when a database connection exists;
        /// otherwise it reports this and closes. SetFont must follow FillGrid because it sizes the
        /// columns that FillGrid creates.
        /// </summary>
        private void Users_Load(object sender, EventArgs e)
        {
            this.Text = Utils.AppLabel("Users", "103");
            UsersCloseButton.Text = Utils.AppLabel("Close", "104");
            UserPriviledgesButton.Text = Utils.AppLabel("User Access...", "105");
            ResetPasswordButton.Text = Utils.AppLabel("Reset Password", "105a");

            if (DBHandler.isConnectedToDB())
            {
                FillGrid();
                SetFont();
            }
            else
            {
                MessageBox.Show(Utils.AppMessage("1"), Properties.Resources.ApplicationTitle + " v" + Properties.Resources.ApplicationVersion);
                this.Close();
            }
        }

        private void DataGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Nothing is recorded while FillGrid is loading.
            if (registerChanges)
            {
                DataGridView dgv = (DataGridView)sender;
                if ((dgv[e.ColumnIndex, e.RowIndex].Value) == null)
                {
                    origCellValue = "";
                    return;
                }
                origCellValue = dgv[e.ColumnIndex, e.RowIndex].Value.ToString();
            }
        }

        private void UsersDataGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {

        }

        /// <summary>
        /// Saves one grid row and returns false when the user must fix it or the save failed. The
        /// blank new row counts as saved. The order is: commit the edit, validate Name and then
        /// UserName, default the password, insert or update, and handle the result.
        /// </summary>
        private bool SaveUser(int rowNum)
        {
            RAMTypes.RecordUpdateStateType saveState;
            int curRow = rowNum;

            if (UsersDataGrid.Rows[curRow].IsNewRow)
                return true;

            // Commits any pending edit so the cell values read below are current.
            UsersDataGrid.EndEdit();
            if (UsersDataGrid.Rows[curRow].Cells["Name"].Value == null || UsersDataGrid.Rows[curRow].Cells["Name"].Value.ToString().Equals(""))
            {
                MessageBox.Show(Utils.AppMessage("70"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            if (UsersDataGrid.Rows[curRow].Cells["UserName"].Value == null || UsersDataGrid.Rows[curRow].Cells["UserName"].Value.ToString().Equals(""))
            {
                MessageBox.Show(Utils.AppMessage("71"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // An empty password is replaced with "12345" and the user is told; the save still goes
            // ahead with that value.
            if (UsersDataGrid.Rows[curRow].Cells["Password"].Value == null || UsersDataGrid.Rows[curRow].Cells["Password"].Value.ToString().Equals(""))
            {
                UsersDataGrid.Rows[curRow].Cells["Password"].Value = "12345";
                MessageBox.Show(string.Format(Utils.AppMessage("72b"), UsersDataGrid.Rows[curRow].Cells["UserName"].Value.ToString()), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            saveState = RAMTypes.RecordUpdateStateType.Successful;
            DataGridViewCheckBoxCell chk = UsersDataGrid.Rows[curRow].Cells["IsAdmin"] as DataGridViewCheckBoxCell;
            DataGridViewCheckBoxCell chk2 = UsersDataGrid.Rows[curRow].Cells["IsActive"] as DataGridViewCheckBoxCell;

            int LastModified = 0;
            // A null LastModified means the row never came from the database, so it is inserted;
            // otherwise it is updated using its LastModified value.
            if (UsersDataGrid.Rows[curRow].Cells["LastModified"].Value == null)
            {
                saveState = DBHandler.insertUser(Globals.CurrentLanguage, UsersDataGrid.Rows[curRow].Cells["UserName"].Value.ToString(), UsersDataGrid.Rows[curRow].Cells["Password"].Value.ToString(), UsersDataGrid.Rows[curRow].Cells["Name"].Value.ToString(), Convert.ToBoolean(chk.Value), Convert.ToBoolean(chk2.Value == null ? true : chk2.Value), out LastModified);
            }
            else
            {
                saveState = DBHandler.updateUser(new RAMTypes.UserType(UsersDataGrid.Rows[curRow].Cells["UserName"].Value.ToString(), UsersDataGrid.Rows[curRow].Cells["Password"].Value.ToString(), Globals.CurrentLanguage, UsersDataGrid.Rows[curRow].Cells["Name"].Value.ToString(), Convert.ToBoolean(chk.Value), Convert.ToBoolean(chk2.Value), Convert.ToInt32(UsersDataGrid.Rows[curRow].Cells["LastModified"].Value)), out LastModified);
            }
            if (saveState == RAMTypes.RecordUpdateStateType.Unsuccessful)
            {
                MessageBox.Show(string.Format(Utils.AppMessage("68"), UsersDataGrid.Rows[curRow].Cells["UserName"].Value.ToString()), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            if (saveState == RAMTypes.RecordUpdateStateType.RecordAlreadyExists)
            {
                MessageBox.Show(string.Format(Utils.AppMessage("67"), UsersDataGrid.Rows[curRow].Cells["UserName"].Value.ToString()), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            if (saveState == RAMTypes.RecordUpdateStateType.UpdatedByOtherUser)
            {
                MessageBox.Show(Utils.AppMessage("24"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Queued rather than called directly, so the grid is not cleared and rebuilt while
                // it is still raising the RowLeave that led here.
                this.BeginInvoke(new MethodInvoker(FillGrid));
                return false;
            }

            // Stores the value returned by insert or update. After an insert, this also makes the
            // next save of the row an update.
            UsersDataGrid.Rows[curRow].Cells["LastModified"].Value = LastModified;
            return true;
        }

        private void UsersForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            UsersCloseButton.Focus();
        }

        /// <summary>
        /// Opens the access dialog modally for the current saved row with a user name.
        /// </summary>
        private void UserPriviledgesButton_Click(object sender, EventArgs e)
        {
            if (UsersDataGrid.CurrentRow.IsNewRow == false)
            {
                if (UsersDataGrid.CurrentRow.Cells["UserName"].Value != null)
                {
                    UserPriviledgesForm f = new UserPriviledgesForm(UsersDataGrid.CurrentRow.Cells["UserName"].Value.ToString());
                    f.ShowDialog();
                }
            }
        }

        /// <summary>
        /// The access button is enabled only for an existing row that has a user name and an
        /// unchecked IsAdmin. The header, the new row or a row without a user name disables it.
        /// </summary>
        private void UsersDataGrid_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                if (UsersDataGrid.Rows[e.RowIndex].IsNewRow == false)
                {
                    if (UsersDataGrid.Rows[e.RowIndex].Cells["UserName"].Value != null)
                    {
                        DataGridViewCheckBoxCell chk = UsersDataGrid.Rows[e.RowIndex].Cells["IsAdmin"] as DataGridViewCheckBoxCell;
                        if (Convert.ToBoolean(chk.Value) == true)
                        {
                            UserPriviledgesButton.Enabled = false;
                        }
                        else
                        {
                            UserPriviledgesButton.Enabled = true;
                        }
                    }
                    else
                    {
                        UserPriviledgesButton.Enabled = false;
                    }
                }
                else
                {
                    UserPriviledgesButton.Enabled = false;
                }
            }
            else
            {
                UserPriviledgesButton.Enabled = false;
            }
        }

        private void UsersDataGrid_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        private void UsersCloseButton_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// SaveUser's result is ignored here. On failure its message box is the only feedback, and
        /// the grid still moves to the next row.
        /// </summary>
        private void UsersDataGrid_RowLeave(object sender, DataGridViewCellEventArgs e)
        {
            if (registerChanges) SaveUser(e.RowIndex);
        }

        /// <summary>
        /// Asks first, then sets the password cell to "12345", tells the user and saves the row
        /// straight away instead of waiting for RowLeave. A row with no LastModified is inserted by
        /// that save.
        /// </summary>
        private void ResetPasswordButton_Click(object sender, EventArgs e)
        {
            if (UsersDataGrid.CurrentRow == null || UsersDataGrid.CurrentRow.Cells["UserName"].Value == null)
                return;

            if (MessageBox.Show(string.Format(Utils.AppMessage("72c"), UsersDataGrid.CurrentRow.Cells["UserName"].Value.ToString()), Utils.AppMessage("RAM"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                UsersDataGrid.CurrentRow.Cells["Password"].Value = "12345";
                MessageBox.Show(string.Format(Utils.AppMessage("72b"), UsersDataGrid.CurrentRow.Cells["UserName"].Value.ToString()), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                SaveUser(UsersDataGrid.CurrentRow.Index);
            }
        }
    }
}
