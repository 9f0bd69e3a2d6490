/*
 * Builds a grid of risk levels, with likelihood values as rows and severity values as columns, and
 * lets an admin change any cell's level. Risk results and ratings are loaded once and cached in
 * fields. The form's load handler builds the grid first and then binds the level list. Each cell
 * label stores its panel's index in Controls, and labClicked carries that index from the click
 * handler to the combo handler. The combo handler writes the new level to the database and
 * recolours the cell only when the update succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
namespace RAM
{
    public partial class RiskRatingGraphForm : Form
    {
        /// <summary>
        /// Bottom edge of the last grid row once FillGrid has run; OnPaint uses it to centre the
        /// rotated likelihood caption.
        /// </summary>
        int y;
        int margin = 40;
        /// <summary>
        /// Index into this.Controls of the panel whose cell was last clicked; it is 0 until the
        /// first click.
        /// </summary>
        int labClicked;
        /// <summary>
        /// Gate for the combo's SelectedIndexChanged handler: it is false while code sets the
        /// selection, so only a user's choice writes to the database.
        /// </summary>
        bool levelComboAct;

        /// <summary>
        /// Loaded once when the form is constructed; LastModified values in this cache are updated
        /// in place after each successful save.
        /// </summary>
        private System.Collections.ObjectModel.Collection<RAMTypes.RiskResultType> resAll = DBHandler.readRiskResults(Globals.CurrentLanguage);
        private System.Collections.ObjectModel.Collection<RAMTypes.RiskRatingType> ratAll = DBHandler.readRiskRating(Globals.CurrentLanguage);
        public RiskRatingGraphForm()
        {
            InitializeComponent();
        }

        private void FillGrid()
        {
            System.Collections.ObjectModel.Collection<RAMTypes.SeverityType> sev = DBHandler.readSeverities(Globals.CurrentLanguage);
            System.Collections.ObjectModel.Collection<RAMTypes.LikelihoodType> lik = DBHandler.readLikelihood(Globals.CurrentLanguage);

            // Cells start one 40-pixel header column right of the left margin and one 40-pixel
            // header row below the top margin.
            int x = margin + 40;
            y = margin + 40;
            Label l;
            Panel p;

            foreach (RAMTypes.LikelihoodType likel in lik)
            {
                p = new Panel();
                l = new Label();
                l.Text = likel.Likelihood.ToString();
                l.Dock = DockStyle.Fill;
                l.TextAlign = ContentAlignment.MiddleCenter;
                l.Font = new Font(l.Font, FontStyle.Bold);

                p.BorderStyle = BorderStyle.FixedSingle;
                p.Width = 40;
                p.Height = 100;
                p.Controls.Add(l);
                p.Left = margin;
                p.Top = y;
                this.Controls.Add(p);
                y = y + 100;
            }

            foreach (RAMTypes.SeverityType sever in sev)
            {
                p = new Panel();
                l = new Label();
                p.BorderStyle = BorderStyle.FixedSingle;
                p.Width = 100;
                p.Height = 40;
                p.Left = x;
                p.Top = margin;

                l.Text = sever.Severity.ToString();
                l.Dock = DockStyle.Fill;
                l.TextAlign = ContentAlignment.MiddleCenter;
                l.Font = new Font(l.Font, FontStyle.Bold);
                p.Controls.Add(l);
                this.Controls.Add(p);
                x = x + 100;
            }

            // With 3 likelihoods and 4 severities, x ends at 480 and y at 380, so the form is 520
            // by 480.
            this.Width =  x + margin;
            this.Height = y + margin + 60;

            SeverityLabel.Left = (margin + 40 + x - SeverityLabel.Width) / 2;
            TasksCloseButton.Left = (margin + 40 + x - TasksCloseButton.Width) / 2;


            // Rewinds y to the first data row for the cell pass; after that pass it again ends at
            // the grid's bottom.
            y = margin + 40;
            int ln;
            foreach (RAMTypes.LikelihoodType likel in lik)
            {
                x = margin + 40;
                foreach (RAMTypes.SeverityType sever in sev)
                {
                    // A pair with no result, or with no matching rating, leaves a gap, but x still
                    // advances so later cells stay in their column.
                    RAMTypes.RiskResultType res = resAll.Where(r => r.Severity == sever.Severity && r.Likelihood == likel.Likelihood).FirstOrDefault();
                    if (res != null)
                    {
                        RAMTypes.RiskRatingType rat = ratAll.Where(r => r.LevelId == res.LevelId).FirstOrDefault();
                        if (rat != null)
                        {
                            p = new Panel();
                            l = new Label();
                            p.BorderStyle = BorderStyle.FixedSingle;
                            p.Width = 100;
                            p.Height = 100;
                            p.Left = x;
                            p.Top = y;

                            l.Text = res.Level;

                            // The tag "Id|LevelId" is read back when the cell is clicked and when
                            // its level changes.
                            p.Tag = res.Id.ToString() + "|" + res.LevelId.ToString();

                            l.Dock = DockStyle.Fill;
                            l.TextAlign = ContentAlignment.MiddleCenter;
                            l.Click += new EventHandler(label_Click);
                            p.Controls.Add(l);
                            // The colour integer holds blue in its high byte and red in its low
                            // byte, e.g. 0x0000FF gives "0000FF", so red is 255 and green and blue
                            // are 0.
                            int red = Convert.ToInt32(rat.Color.ToString("X").PadLeft(6, '0').Substring(4, 2),16);
                            int green = Convert.ToInt32(rat.Color.ToString("X").PadLeft(6, '0').Substring(2, 2), 16);
                            int blue = Convert.ToInt32(rat.Color.ToString("X").PadLeft(6, '0').Substring(0, 2), 16);
                            p.BackColor = Color.FromArgb(red, green, blue);
                            this.Controls.Add(p);
                            // The panel was just added, so its index is Count - 1; the label keeps
                            // that index so a click can find its panel again.
                            ln = this.Controls.Count - 1;
                            l.Tag = ln;
                        }
                    }
                    x = x + 100;
                }
                y = y + 100;
            }

            LikelihoodLabel.Top = margin + y / 2;
        }

        private void SetFont()
        {
            Utils.SetFont(this);
        }
        private void SetLabels()
        {
            this.Text = Utils.AppLabel("Risk Rating Graph", "207");
            TasksCloseButton.Text = Utils.AppLabel("Close", "104");
            SeverityLabel.Text = Utils.AppLabel("Severity", "149");
            LikelihoodLabel.Text = Utils.AppLabel("Likelihood", "150");
            // Forces a repaint so OnPaint draws the translated likelihood caption.
            this.Invalidate();
        }
        private void Tasks_Load(object sender, EventArgs e)
        {
            this.Top = 20;
            this.Left = 150;

            // FillGrid has to run before SetLabels and SetFont so that they also reach the grid's
            // labels and layout.
            FillGrid();
            FillCombo();
            SetLabels();
            SetFont();
        }

        private void RiskRatingGraphForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Moving focus off the combo raises its Leave handler, which hides it.
            TasksCloseButton.Focus();
        }

        private void RiskRatingGraphForm_Paint(object sender, PaintEventArgs e)
        {

        }
        protected override void OnPaint(PaintEventArgs e)
        {
            // LikelihoodLabel itself stays hidden; its text is drawn turned 90 degrees
            // counter-clockwise along the left edge.
            string s = LikelihoodLabel.Text;
            SizeF size = e.Graphics.MeasureString(s, LikelihoodLabel.Font);
            e.Graphics.RotateTransform(-90.0F);
            // Under the -90 degree rotation, a point (px, py) lands on screen at (py, -px), so the
            // text starts at screen y (80 + y + width) / 2 and runs upward, centred between the
            // grid's top (80) and bottom (y).
            e.Graphics.DrawString(s, LikelihoodLabel.Font, Brushes.Black, new PointF(-(margin+ 40 + y + size.Width) / 2.0F, 10F));
        }

        private void RiskLevelComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (levelComboAct)
            {
                // The list is bound to a Dictionary, so each item is a KeyValuePair of level name
                // and LevelId.
                KeyValuePair<string, int> kvp = (KeyValuePair<string, int>)this.RiskLevelComboBox.SelectedItem;
                Panel p = this.Controls[labClicked] as Panel;
                Label l = p.Controls[0] as Label;
                string[] tg = p.Tag.ToString().Split('|');
                int ld = 0;

                RAMTypes.RiskResultType res = resAll.Where(r => r.Id == Convert.ToInt32(tg[0])).FirstOrDefault();
                RAMTypes.RiskRatingType rat = ratAll.Where(r => r.LevelId == kvp.Value).FirstOrDefault();
                // The old LastModified is sent so the database can detect a concurrent change, and
                // the new one comes back through ld.
                RAMTypes.RecordUpdateStateType update = DBHandler.updateRiskResult(new RAMTypes.RiskResultType(res.Id, res.Severity, res.Likelihood, -1, rat.LevelId, res.LastModified), out ld);
                if (update == RAMTypes.RecordUpdateStateType.Unsuccessful)
                    MessageBox.Show(Utils.AppMessage("65l"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                else if (update == RAMTypes.RecordUpdateStateType.UpdatedByOtherUser)
                    MessageBox.Show(Utils.AppMessage("24"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                else if (update == RAMTypes.RecordUpdateStateType.Successful)
                {
                    l.Text = kvp.Key;
                    p.Tag = tg[0] + "|" + rat.LevelId.ToString();
                    int red = Convert.ToInt32(rat.Color.ToString("X").PadLeft(6, '0').Substring(4, 2), 16);
                    int green = Convert.ToInt32(rat.Color.ToString("X").PadLeft(6, '0').Substring(2, 2), 16);
                    int blue = Convert.ToInt32(rat.Color.ToString("X").PadLeft(6, '0').Substring(0, 2), 16);
                    p.BackColor = Color.FromArgb(red, green, blue);
                    // The fresh timestamp is cached so the next edit of this cell passes the
                    // stored-version check.
                    res.LastModified = ld;
                }
                // The combo is hidden after every outcome, failed updates included.
                RiskLevelComboBox.Visible = false;
            }

        }

        private void RiskLevelComboBox_Leave(object sender, EventArgs e)
        {
            RiskLevelComboBox.Visible = false;
        }

        private void FillCombo()
        {
            Dictionary<string, int> dict = new Dictionary<string, int>();
            // Binding changes the selection and raises SelectedIndexChanged, which must not write
            // anything while the list is set up.
            levelComboAct = false;
            for (int i = 0; i < ratAll.Count; i++)
            {
                // Dictionary.Add throws if two ratings share a level name.
                dict.Add(ratAll[i].Level, ratAll[i].LevelId);
            }

            // Mono's BindingSource throws over an empty dictionary, so without ratings the combo
            // stays unbound, as the main window does with its lists.
            if (dict.Count > 0)
                this.RiskLevelComboBox.DataSource = new BindingSource(dict, null);
            this.RiskLevelComboBox.DisplayMember = "Key";
            this.RiskLevelComboBox.ValueMember = "Value";
            levelComboAct = true;


        }
        private void label_Click(object sender, EventArgs e)
        {

            if (Globals.CurrentUserIsAdmin)
            {

                Label l = sender as Label;
                // Clicking the same cell again while the combo is open closes it instead of
                // reopening it.
                if (labClicked == Convert.ToInt32(l.Tag) && RiskLevelComboBox.Visible)
                {
                    RiskLevelComboBox.Visible = false;
                    return;
                }
                labClicked = Convert.ToInt32(l.Tag);
                Control btn = this.Controls[labClicked];
                Panel p = btn as Panel;
                string[] tg = p.Tag.ToString().Split('|');

                // Setting SelectedValue below raises SelectedIndexChanged, so the gate is closed
                // until the combo shows the cell's current level.
                levelComboAct = false;
                RiskLevelComboBox.Left = p.Left + 3;
                // Places the combo over the panel, centred vertically with a 3-pixel inset on each
                // side.
                RiskLevelComboBox.Top = p.Top + (p.Height - RiskLevelComboBox.Height) / 2;
                RiskLevelComboBox.Width = p.Width - 6;
                RiskLevelComboBox.SelectedValue = Convert.ToInt32(tg[1]);
                RiskLevelComboBox.Visible = true;
                RiskLevelComboBox.Focus();
                levelComboAct = true;
            }
        }
    }
}
