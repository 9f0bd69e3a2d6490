/*
 * Shows the most recent audit-trail entries in a read-only grid and lets the user clear the log or
 * change how many entries are listed. On load the form checks the database connection, then
 * FillGrid rebuilds the columns and rows from DBHandler.readAuditTrail and SetFont widens the
 * headers; without a connection it shows a message and closes. Editing the count box stores the
 * number in the shared Globals.LogRecordsDisplayed and refills the grid.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace RAM
{
    public partial class AuditTrailForm : Form
    {
        /// <summary>
        /// Kept false while Load writes the count box, so that write does not refill the grid
        /// before the connection check.
        /// </summary>
        private bool registerChanges;

        public AuditTrailForm()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Rebuilds the grid from scratch each call, so it can run again after a clear or a count
        /// change without leaving duplicate columns.
        /// </summary>
        private void FillGrid()
        {
            UsersDataGrid.Rows.Clear();
            UsersDataGrid.Columns.Clear();
            UsersDataGrid.Refresh();
            UsersDataGrid.EnableHeadersVisualStyles = false;
            UsersDataGrid.ColumnHeadersDefaultCellStyle.ForeColor = Color.Blue;
            UsersDataGrid.ColumnHeadersDefaultCellStyle.Font = new Font(UsersDataGrid.Font, FontStyle.Bold);

            UsersDataGrid.Columns.Add("DateTime", Utils.AppLabel("Date/Time", "111"));
            UsersDataGrid.Columns.Add("UserName", Utils.AppLabel("User Name", "51"));
            UsersDataGrid.Columns.Add("Description", Utils.AppLabel("Description", "112"));
            UsersDataGrid.Columns["DateTime"].Width = 150;
            UsersDataGrid.Columns["UserName"].Width = 100;
            UsersDataGrid.Columns["Description"].Width = 400;
            
            var auditTrail = DBHandler.readAuditTrail(Globals.LogRecordsDisplayed);
            // Rows start empty and users cannot add rows, so r stays equal to the index of the row
            // just added: the first entry lands at 0.
            int r = -1;
            foreach (RAMTypes.AuditTrailType a in auditTrail)
            {
                r++;
                UsersDataGrid.Rows.Add();
                UsersDataGrid.Rows[r].Cells["DateTime"].Value = a.ActionDateTime.ToShortDateString()+" "+ a.ActionDateTime.ToLongTimeString();
                UsersDataGrid.Rows[r].Cells["UserName"].Value = a.UserName;
                UsersDataGrid.Rows[r].Cells["Description"].Value = a.Description;
            }

        }

        private void SetFont()
        {
            Utils.SetFont(this);
            UsersDataGrid.EnableHeadersVisualStyles = false;
            UsersDataGrid.ColumnHeadersDefaultCellStyle.ForeColor = Color.Blue;
            UsersDataGrid.ColumnHeadersDefaultCellStyle.Font = new Font(UsersDataGrid.Font, FontStyle.Bold);
            // Widens any column whose header is wider than the column, e.g. a header measuring 120
            // against width 100 becomes 130.
            foreach (DataGridViewColumn col in UsersDataGrid.Columns)
            {
                float requiredWidth = TextRenderer.MeasureText(col.HeaderText, UsersDataGrid.ColumnHeadersDefaultCellStyle.Font).Width;
                if (col.Width < requiredWidth)
                {
                    col.Width = (int)requiredWidth + 10;
                }
            }

            // Lines the count box up beside its label, which may have changed width after the font
            // change.
            Utils.PlaceRight(RecordsDisplayedTextBox, RecordsDisplayedLabel, 5);

        }

        private void AuditTrailForm_Load(object sender, EventArgs e)
        {
            this.Text = Utils.AppLabel("User Actions Log", "109");

            RecordsDisplayedLabel.Text = Utils.AppLabel("Records Displayed", "109a");
            // Suppresses TextChanged while the stored count is copied into the box.
            registerChanges = false;
            RecordsDisplayedTextBox.Text = Globals.LogRecordsDisplayed.ToString();
            UsersCloseButton.Text = Utils.AppLabel("Close", "104");
            ClearAuditTrailButton.Text = Utils.AppLabel("Clear Log", "110");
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
            registerChanges = true;

        }

        /// <summary>
        /// Only after a Yes answer is the log cleared and the grid reloaded.
        /// </summary>
        private void ClearAuditTrailButton_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(Utils.AppMessage("131"), Utils.AppMessage("RAM"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                DBHandler.clearAuditTrail(true);
                FillGrid();
            }

        }

        private void RecordsDisplayedTextBox_TextChanged(object sender, EventArgs e)
        {
            if (!registerChanges) return;
            int n= Globals.LogRecordsDisplayed;
            // Blank or non-numeric text is replaced by the stored count; that write raises
            // TextChanged again, and the nested call refills the grid before this one continues.
            if (RecordsDisplayedTextBox.Text == "" || !int.TryParse(RecordsDisplayedTextBox.Text, out n))
            {
                RecordsDisplayedTextBox.Text = Globals.LogRecordsDisplayed.ToString();
            }
            Globals.LogRecordsDisplayed = Convert.ToInt32(RecordsDisplayedTextBox.Text);
            FillGrid();

        }


    }
}
