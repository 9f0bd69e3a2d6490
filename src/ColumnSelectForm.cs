/*
 * Lets the user pick which measure columns appear on screen and which appear in reports, writing
 * each choice straight into the shared lists Globals.RAMeasureVisibleColumns and
 * Globals.RepRAMeasureVisibleColumns. The cols collection pairs each stored key with its display
 * label; both list boxes hold labels, and the handlers map each label back to its key through
 * cols. listActive stops selection events raised while the lists are being filled from changing
 * the shared lists. Changing the upper list rebuilds the report list, which offers only three of
 * the columns.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using System.Collections.ObjectModel;

namespace RAM
{
    public partial class ColumnSelectForm : Form
    {
        /// <summary>
        /// Form position after clamping to the virtual screen in Load.
        /// </summary>
        private int leftPos, topPos;
        /// <summary>
        /// Pairs a key stored in the shared column lists with the label shown to the user.
        /// </summary>
        private class colType
        {
            public string key;
            public string value;
            public colType(string k, string v)
            {
                key = k;
                value = v;
            }
        }
        /// <summary>
        /// Order matters: FillReportColumnsListBox chooses report columns by their position here.
        /// </summary>
        Collection<colType> cols = new Collection<colType>();

        /// <summary>
        /// While false, selection handlers and the report-list rebuild do nothing, so selections
        /// made from code are not written back.
        /// </summary>
        private bool listActive = true;

        public ColumnSelectForm()
        {
            InitializeComponent();
        }


        private void SetFont()
        {
            Utils.SetFont(this);
        }
        private void SetLabels()
        {
            this.Text = Utils.AppLabel("Measure Control Column Selection", "95b");
            CloseButton.Text = Utils.AppLabel("Close", "104");
            Utils.SetText(UsedColumnsLabel, "95c");
            Utils.SetText(ReportColumnsLabel, "95d");
            Utils.PlaceUnder(ColumnSelectListBox, UsedColumnsLabel);
            Utils.PlaceUnder(ReportColumnsLabel, ColumnSelectListBox, 20);
            Utils.PlaceUnder(ReportColumnsListBox, ReportColumnsLabel);
        }
        private void ColumnSelectForm_Load(object sender, EventArgs e)
        {
            leftPos = this.Left;
            topPos = this.Top;
            //is form inside of the visible screen?
            if (leftPos + this.Width > SystemInformation.VirtualScreen.Width)
            {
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
            this.Text = Utils.AppLabel("Measure Control Column Selection", "95b");
            CloseButton.Left = (this.Width - CloseButton.Width) / 2;
            //need to force the height first time around for the listview
            this.Height = 400;
            this.StartPosition = FormStartPosition.CenterParent;
            SetFont();
            cols.Add(new colType("Implemented", Utils.AppLabel("Implemented", "92")));
            cols.Add(new colType("DueDate", Utils.AppLabel("Due Date", "93")));
            cols.Add(new colType("Category", Utils.AppLabel("Category", "93a")));
            cols.Add(new colType("Responsible", Utils.AppLabel("Responsible", "93b")));
            cols.Add(new colType("Legislation", Utils.AppLabel("Legislation", "93c")));
            cols.Add(new colType("LinkedFile", Utils.AppLabel("Linked File", "94")));
            cols.Add(new colType("Comments", Utils.AppLabel("Comments", "95")));

            // Each item is selected as it is added, so the index of the new item is Count - 1.
            listActive = false;
            foreach (var col in cols)
            {
                ColumnSelectListBox.Items.Add(col.value);
                if (Globals.RAMeasureVisibleColumns.Contains(col.key))
                {
                    ColumnSelectListBox.SetSelected(ColumnSelectListBox.Items.Count - 1, true);
                }
            }
            listActive = true;
            // Shrinks the list to fit its items, so the labels and report list below can be placed
            // under it.
            ColumnSelectListBox.Height = ColumnSelectListBox.PreferredHeight;
            FillReportColumnsListBox();
            SetLabels();
            // Leaves room under the report list for the close button.
            this.Height = ReportColumnsListBox.Top + ReportColumnsListBox.Height + 100;

        }
        private void FillReportColumnsListBox()
        {
            if (listActive)
            {
                listActive = false;
                ReportColumnsListBox.Items.Clear();
                // j tracks the position in the report list, since only some columns are added: at
                // i = 3 the item goes to index 1.
                int j = 0;
                for (int i = 0; i < cols.Count; i++)
                {
                    switch (i)
                    {
                        // Indexes 1, 3 and 4 are DueDate, Responsible and Legislation in the order
                        // cols was filled.
                        case 1:  //these are the columns available in reports
                        case 3:
                        case 4:
                            ReportColumnsListBox.Items.Add(cols[i].value);
                            if (Globals.RepRAMeasureVisibleColumns.Contains(cols[i].key))
                            {
                                ReportColumnsListBox.SetSelected(j, true);
                            }
                            j++;
                            break;
                        default:
                            break;
                    }
                }
                listActive = true;
            }
            // Runs even when the rebuild is skipped, so size always follows the current items.
            ReportColumnsListBox.Height = ReportColumnsListBox.PreferredHeight;
            this.Height = ReportColumnsListBox.Top + ReportColumnsListBox.Height + 100;
        }
        private void ColumnSelectForm_Resize(object sender, EventArgs e)
        {
            CloseButton.Left = (this.Width - CloseButton.Width) / 2;
        }

        private void ColumnSelectForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
        }

        private void ColumnSelectListBox_SelectedValueChanged(object sender, EventArgs e)
        {
            if (listActive)
            {
                for (int i = 0; i < ColumnSelectListBox.Items.Count; i++)
                {
                    // Every item came from cols, so a label always has a match; if two columns
                    // shared a label, the first key would be used.
                    string k = cols.Where(v => v.value == ColumnSelectListBox.Items[i].ToString()).FirstOrDefault().key;
                    if (ColumnSelectListBox.GetSelected(i))
                    {
                        if ( !Globals.RAMeasureVisibleColumns.Contains(k))
                        {
                            Globals.RAMeasureVisibleColumns.Add(k);
                        }
                    }
                    else if (Globals.RAMeasureVisibleColumns.Contains(k))
                    {
                        Globals.RAMeasureVisibleColumns.Remove(k);
                    }
                }
                // Rebuilds the report list from the stored report selection, so report choices are
                // kept while the upper list changes.
                FillReportColumnsListBox();
            }
        }
        /// <summary>
        /// Same mapping as the upper list, but nothing else is rebuilt afterwards.
        /// </summary>
        private void ReportColumnsListBox_SelectedValueChanged(object sender, EventArgs e)
        {
            if (listActive)
            {
                for (int i = 0; i < ReportColumnsListBox.Items.Count; i++)
                {
                    string k = cols.Where(v => v.value == ReportColumnsListBox.Items[i].ToString()).FirstOrDefault().key;
                    if (ReportColumnsListBox.GetSelected(i))
                    {
                        if (!Globals.RepRAMeasureVisibleColumns.Contains(k))
                        {
                            Globals.RepRAMeasureVisibleColumns.Add(k);
                        }
                    }
                    else if (Globals.RepRAMeasureVisibleColumns.Contains(k))
                    {
                        Globals.RepRAMeasureVisibleColumns.Remove(k);
                    }
                }
            }
        }
    }
}
