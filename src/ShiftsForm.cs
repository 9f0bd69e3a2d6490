/*
 * Edits shift names in a grid with one column per visible language, a hidden ShiftId column last,
 * and one row per shift id. On load the grid is built from DBHandler data, and each language
 * cell's Tag holds that record's last-modified stamp. Editing a cell runs CellBeginEdit, which
 * saves the old text, and then CellValueChanged, which inserts, updates or deletes that single
 * language record and passes the stamp along for concurrency checks. Row deletion from
 * UserDeletingRow or the context menu goes through DeleteRow, which deletes all of the row's saved
 * cells in one transaction. The registerChanges flag is turned off while code writes cells itself,
 * so those writes do not reach the database.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using static RAM.RAMTypes;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections.Generic;

namespace RAM
{
	public class ShiftsForm : Form
	{
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Cell text captured when an edit starts, or "" for an empty cell; it selects insert,
		/// update or delete and is written back when a change is rejected.
		/// </summary>
		private string origCellValue = "";
		/// <summary>
		/// Gate for both edit handlers; it stays false until the first FillGrid ends, so no
		/// database call runs while cells are being filled or reverted.
		/// </summary>
		private bool registerChanges;
		private DataGridView ShiftsDataGrid;
		private Button ShiftsCloseButton;
		public ShiftsForm()
		{
			InitializeComponent();
			Utils.KeepNewRowEntries(ShiftsDataGrid);
			Utils.RaiseUserDeletingRowOnDeleteKey(ShiftsDataGrid);
		}
		
		/// <summary>
		/// Rebuilds the grid from scratch: visible AllLangs columns come first, with the current
		/// language sorted ahead of any DisplayOrder above 0 because its sort key is 0. Visible
		/// AllFileLangs codes not already present follow, then the hidden ShiftId column, then one
		/// row per shift.
		/// </summary>
		private void FillGrid()
		{
			ShiftsDataGrid.Rows.Clear();
			ShiftsDataGrid.Columns.Clear();
			ShiftsDataGrid.Refresh();

			bool founded = false;
			int widthShift;
			int prevId, prevRow;

			// Add languages
			IEnumerable<LanguageType> sqlQuery = from l in Globals.AllLangs
				where l.Visible == true
				orderby l.Code == Globals.CurrentLanguage ? 0 : l.DisplayOrder
				select l;
			foreach (LanguageType lng in sqlQuery) {
				ShiftsDataGrid.Columns.Add(lng.Code, lng.Name);
			}
			IEnumerable<LanguageType> sqlQuery2 = from l in Globals.AllFileLangs
				where l.Visible == true
				orderby l.Code == Globals.CurrentLanguage ? 0 : l.DisplayOrder
				select l;
			// A file language gets a column only if no visible database language has the same
			// code, so every code appears as one column.
			foreach (LanguageType lng in sqlQuery2) {
				founded = false;
				foreach (LanguageType dblng in from l in Globals.AllLangs
						where l.Visible == true
						select l) {
					if (lng.Code == dblng.Code) {
						founded = true;
						break;
					}
				}

				// if does not exist in db
				if (!founded)
					this.ShiftsDataGrid.Columns.Add(lng.Code, lng.Name);
			}

			ShiftsDataGrid.Columns.Add("ShiftId", "Shift Id");
			ShiftsDataGrid.Columns["ShiftId"].Visible = false;
			// The bound Count - 1 skips the last column, ShiftId, so only language columns get
			// width 200.
			for (int i = 0; i < ShiftsDataGrid.Columns.Count - 1; i++) {
				ShiftsDataGrid.Columns[i].Width = 200;
			}
			// Three language columns give ColumnCount 4, so the width is (4 - 1) * 200 + 100 =
			// 700, capped at the working area width minus 200.
			widthShift = (ShiftsDataGrid.ColumnCount - 1) * 200 + 100;
			if (widthShift < System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width - 200) {
				Width = widthShift;
			} else {
				Width = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width - 200;
			}
			ShiftsCloseButton.Left = Width / 2 - 50;
			Height = 400;
			StartPosition = FormStartPosition.CenterParent;
			// Turned off so the Rows.Add and Value writes below do not run the CellValueChanged
			// save logic.
			registerChanges = false;
			Collection<ShiftType> shifts = DBHandler.readAllShifts("");
			prevId = -1;
			prevRow = -1;
			// A new row starts whenever ShiftId differs from the previous record, so records
			// (1,en),(1,de),(2,en) make two rows. One shift fills a single row only if its records
			// arrive one after another. Records whose language has no column are skipped.
			foreach (ShiftType shift in shifts) {
				if (ShiftsDataGrid.Columns[shift.LangCode] != null) {
					if (shift.ShiftId != prevId) {
						prevRow += 1;
						ShiftsDataGrid.Rows.Add();
						ShiftsDataGrid.Rows[prevRow].Cells["ShiftId"].Value = shift.ShiftId;
					}
					ShiftsDataGrid.Rows[prevRow].Cells[shift.LangCode].Value = shift.Name;
					// The stamp is kept as text and read back with Convert.ToInt32 for update and
					// delete.
					ShiftsDataGrid.Rows[prevRow].Cells[shift.LangCode].Tag = shift.LastModified.ToString();
					prevId = shift.ShiftId;
				}
			}
			registerChanges = true;
		}

		/// <summary>
		/// Must run after FillGrid, since it measures the headers of the columns that exist. Any
		/// column narrower than its bold header text is widened to the text width plus 10 pixels.
		/// </summary>
		private void SetFont()
		{
			Utils.SetFont(this);
			ShiftsDataGrid.EnableHeadersVisualStyles = false;
			ShiftsDataGrid.ColumnHeadersDefaultCellStyle.ForeColor = Color.Blue;
			ShiftsDataGrid.ColumnHeadersDefaultCellStyle.Font = new System.Drawing.Font(ShiftsDataGrid.Font, FontStyle.Bold);
			foreach (DataGridViewColumn dgvCol in ShiftsDataGrid.Columns) {
				float textWidth = TextRenderer.MeasureText(dgvCol.HeaderText, ShiftsDataGrid.ColumnHeadersDefaultCellStyle.Font).Width;
				if (dgvCol.Width < textWidth)
					dgvCol.Width = (int)textWidth + 10;
			}
		}
		
		private void SetLabels()
		{
			Text = Utils.AppLabel("Shifts", "23");
			ShiftsCloseButton.Text = Utils.AppLabel("Close", "104");
		}
		

		// Events
		private void Shifts_Load(System.Object sender, System.EventArgs e)
		{
			// The grid is filled before labels and fonts are set, because SetFont sizes the
			// columns FillGrid creates.
			if (DBHandler.isConnectedToDB()) {
				FillGrid();
				SetLabels();
				SetFont();
			} else {
				MessageBox.Show(
					Utils.AppMessage("1"),
					Properties.Resources.ApplicationTitle + " v" + Properties.Resources.ApplicationVersion);
				Close();
			}
		}
		
		private void DataGridView_CellBeginEdit(System.Object sender, DataGridViewCellCancelEventArgs e)
		{
			if (registerChanges) {
				DataGridView dg = (DataGridView)sender;
				// A null cell is recorded as "", which later marks the edit as an insert.
				if ((dg[e.ColumnIndex, e.RowIndex].Value == null)) {
					origCellValue = "";
				} else {
					origCellValue = dg[e.ColumnIndex, e.RowIndex].Value.ToString();
				}
			}
		}
		
		/// <summary>
		/// First rejects a non-empty value already used by another row in the same column,
		/// restoring the old text. Then it gives the row a ShiftId if it has none. The old and new
		/// text then pick insert (empty to text), update (text to text) or delete (text to empty).
		/// Update and delete also need a saved stamp in Tag; any other combination makes no
		/// database call.
		/// </summary>
		private void DataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			if (registerChanges) {
				// Cleared before any cell write below, so restoring origCellValue does not run
				// this handler again.
				registerChanges = false;
				DataGridView dg = (DataGridView)sender;
				int shiftId = 0;
				string cellValue = "";
				int timestampTag = 0;

				if (((dg[e.ColumnIndex, e.RowIndex].Value != null))) {
					cellValue = dg[e.ColumnIndex, e.RowIndex].Value.ToString();
					for (int i = 0; i < dg.RowCount; i++) {
						if (cellValue != "" && i != e.RowIndex && dg[e.ColumnIndex, i].Value != null && dg[e.ColumnIndex, i].Value.ToString() == cellValue) {
							MessageBox.Show((String.Format(Utils.AppMessage("33"), cellValue)), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
							dg[e.ColumnIndex, e.RowIndex].Value = origCellValue;
							registerChanges = true;
							return;
						}
					}
				}

				// A row that was never saved gets the database maximum plus one, so with a maximum
				// of 7 it gets 8. This id is stored in the hidden cell so later cells in the same
				// row reuse it.
				if ((dg.Rows[e.RowIndex].Cells["ShiftId"].Value == null) || (dg.Rows[e.RowIndex].Cells["ShiftId"].Value.ToString() == "")) {
					shiftId = DBHandler.getMaxShiftId() + 1;
					dg.Rows[e.RowIndex].Cells["ShiftId"].Value = shiftId;
				} else {
					shiftId = (int)dg.Rows[e.RowIndex].Cells["ShiftId"].Value;
				}

				if ((origCellValue == "") && (cellValue != "")) {
					RecordUpdateStateType res = DBHandler.insertShift(shiftId, dg.Columns[e.ColumnIndex].Name, cellValue, out timestampTag);
					switch (res) {
						case RecordUpdateStateType.Successful:
							// Storing the new stamp makes the update and delete branches, which
							// require a Tag, possible for this cell from now on.
							dg[e.ColumnIndex, e.RowIndex].Tag = timestampTag;
							break;
						case RecordUpdateStateType.Unsuccessful:
							MessageBox.Show(Utils.AppMessage("34"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
							dg[e.ColumnIndex, e.RowIndex].Value = origCellValue;
							break;
						default:
							break;
					}
				} else if ((origCellValue != "") && (cellValue != "") && (dg[e.ColumnIndex, e.RowIndex].Tag != null)) {
					RecordUpdateStateType res = DBHandler.updateShift(new ShiftType(shiftId, dg.Columns[e.ColumnIndex].Name, cellValue, Convert.ToInt32(dg[e.ColumnIndex, e.RowIndex].Tag)), out timestampTag);
					switch (res) {
						case RecordUpdateStateType.Successful:
							dg[e.ColumnIndex, e.RowIndex].Tag = timestampTag;
							break;
						case RecordUpdateStateType.Unsuccessful:
							MessageBox.Show(Utils.AppMessage("34"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
							dg[e.ColumnIndex, e.RowIndex].Value = origCellValue;
							break;
						// The record changed since it was loaded, so the whole grid is reloaded
						// from the database and the local edit is dropped.
						case RecordUpdateStateType.UpdatedByOtherUser:
							MessageBox.Show(Utils.AppMessage("24"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
							FillGrid();
							break;
						default:
							break;
					}
				} else if ((origCellValue != "") && (cellValue == "") && (dg[e.ColumnIndex, e.RowIndex].Tag != null)) {
					RecordUpdateStateType res = DBHandler.deleteShift(
						new ShiftType(shiftId, dg.Columns[e.ColumnIndex].Name, cellValue, Convert.ToInt32(dg[e.ColumnIndex, e.RowIndex].Tag)));
					switch (res) {
						case RecordUpdateStateType.Successful:
							// With no Tag the cell counts as unsaved again, so the next text typed
							// into it becomes an insert.
							dg[e.ColumnIndex, e.RowIndex].Tag = null;
							break;
						case RecordUpdateStateType.Unsuccessful:
							MessageBox.Show(Utils.AppMessage("31"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
							dg[e.ColumnIndex, e.RowIndex].Value = origCellValue;
							break;
						case RecordUpdateStateType.CannotDelete:
							MessageBox.Show(DBHandler.getLastErrorMessage(), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
							dg[e.ColumnIndex, e.RowIndex].Value = origCellValue;
							break;
						case RecordUpdateStateType.UpdatedByOtherUser:
							MessageBox.Show(Utils.AppMessage("24"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
							FillGrid();
							break;
						default:
							break;
					}
				}
				registerChanges = true;
			}
		}

		private void ShiftsForm_FormClosing(System.Object sender, FormClosingEventArgs e)
		{
			// to apply lastly edited cell value
			ShiftsCloseButton.Focus();
		}
		
		/// <summary>
		/// Returns true only when the row has a ShiftId, the shift is not in use, the user
		/// confirms, and every saved language cell is deleted. The first failure rolls back all
		/// deletions in the collective transaction. Cells without a Tag were never saved and are
		/// skipped, and the Count - 1 bound leaves out ShiftId.
		/// </summary>
		private bool DeleteRow(DataGridView dg, int curRow)
		{
			bool result = true;
			DataGridViewRow dgRow = dg.Rows[curRow];
			// A row without an id was never stored; returning false makes a user deletion of it
			// cancel.
			if ((dgRow.Cells["ShiftId"].Value != null)) {
				int value = (int)dgRow.Cells["ShiftId"].Value;
				if (DBHandler.shiftIsUsed(value)) {
					MessageBox.Show(DBHandler.getLastErrorMessage(), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}

				if (MessageBox.Show(Utils.AppMessage("30"), Utils.AppMessage("RAM"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
					DBHandler.beginCollectiveTransaction();
					for (int i = 0; i < dgRow.Cells.Count - 1; i++) {
						if (dgRow.Cells[i].Value != null && dgRow.Cells[i].Tag != null) {
							RecordUpdateStateType res = DBHandler.deleteShift(new ShiftType(
								value,
								dg.Columns[i].Name,
								"",
								Convert.ToInt32(dgRow.Cells[i].Tag)));
							switch (res) {
								case RecordUpdateStateType.Unsuccessful:
									MessageBox.Show(Utils.AppMessage("31"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
									result = false;
									break;
								case RecordUpdateStateType.CannotDelete:
									MessageBox.Show(DBHandler.getLastErrorMessage(), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
									result = false;
									break;
								case RecordUpdateStateType.UpdatedByOtherUser:
									MessageBox.Show(Utils.AppMessage("24"), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
									result = false;
									FillGrid();
									break;
								default:
									break;
							}

							if (!result) {
								DBHandler.rollbackTransaction();
								return false;
							}
						}
					}
					DBHandler.commitTransaction();
					result = true;
				} else {
					result = false;
				}
			} else {
				result = false;
			}
			return result;
		}
		
		private void DataGridView_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
		{
			DataGridView dg = (DataGridView)sender;
			// The grid removes the row itself only when the database deletion succeeded; otherwise
			// the deletion is cancelled.
			e.Cancel = !DeleteRow(dg, e.Row.Index);
		}
		
		private void MenuDeleteHandler(System.Object sender, System.EventArgs e)
		{
			DataGridView dg = ShiftsDataGrid;
			// With nothing selected, the current row is selected only if it has a ShiftId, so a
			// right-click on a single saved row can still be deleted.
			if (dg.SelectedRows.Count == 0 && dg.CurrentRow != null && dg.CurrentRow.Cells["ShiftId"].Value != null) {
				dg.CurrentRow.Selected = true;
			}
			if ((dg.SelectedRows.Count > 0)) {
				DataGridViewSelectedRowCollection selCol = dg.SelectedRows;
				for (int i = 0; i < selCol.Count; i++) {
					if ((selCol[i].Index > -1) && (selCol[i].Cells["ShiftId"].Value != null)) {
						if (DeleteRow(dg, selCol[i].Index))
							dg.Rows.Remove(dg.Rows[selCol[i].Index]);
					}
				}
			}
		}

		
		
		/// <summary>
		/// Reacts only to right-clicks on data rows, since index -1 is the header row. A click on
		/// the row header (column -1) maps to column 0. The current cell moves only when no rows
		/// are selected, which keeps an existing multi-row selection for MenuDeleteHandler.
		/// </summary>
		private void DataGridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
		{
			DataGridView dg = (DataGridView)sender;
			if (e.RowIndex != -1) {
				if (e.Button == MouseButtons.Right) {
					int columnIndex = (e.ColumnIndex == -1 ? 0 : e.ColumnIndex);
					if ((dg.SelectedRows.Count == 0)) {
						dg.CurrentCell = dg.Rows[e.RowIndex].Cells[columnIndex];
					}
					Point p = dg.PointToClient(Control.MousePosition);
					var newContextMenu = new ContextMenuStrip
					{
						Items = { new ToolStripMenuItem(Utils.AppLabel("Delete", "136"), null, MenuDeleteHandler) }
					};
					newContextMenu.Show(dg, p);
				}
			}
		}
		
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Attaches every handler in this form. The Close button's Cancel DialogResult closes the
		/// form when it is shown modally.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShiftsForm));
			this.ShiftsDataGrid = new DataGridView();
			this.ShiftsCloseButton = new Button();
			((System.ComponentModel.ISupportInitialize)(this.ShiftsDataGrid)).BeginInit();
			this.SuspendLayout();
			//
			//ShiftsDataGrid
			//
			this.ShiftsDataGrid.AllowUserToOrderColumns = true;
			this.ShiftsDataGrid.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
			this.ShiftsDataGrid.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
			this.ShiftsDataGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.ShiftsDataGrid.Location = new System.Drawing.Point(3, 2);
			this.ShiftsDataGrid.Name = "ShiftsDataGrid";
			this.ShiftsDataGrid.Size = new Size(638, 213);
			this.ShiftsDataGrid.TabIndex = 0;
			this.ShiftsDataGrid.CellBeginEdit += this.DataGridView_CellBeginEdit;
			this.ShiftsDataGrid.CellMouseDown += this.DataGridView_CellMouseDown;
			this.ShiftsDataGrid.CellValueChanged += this.DataGridView_CellValueChanged;
			this.ShiftsDataGrid.UserDeletingRow += this.DataGridView_UserDeletingRow;
			//
			//ShiftsCloseButton
			//
			this.ShiftsCloseButton.Anchor = (AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left);
			this.ShiftsCloseButton.AutoSize = true;
			this.ShiftsCloseButton.DialogResult = DialogResult.Cancel;
			this.ShiftsCloseButton.Location = new System.Drawing.Point(249, 223);
			this.ShiftsCloseButton.Name = "ShiftsCloseButton";
			this.ShiftsCloseButton.Size = new System.Drawing.Size(118, 29);
			this.ShiftsCloseButton.TabIndex = 5;
			this.ShiftsCloseButton.Text = "Close";
			this.ShiftsCloseButton.UseVisualStyleBackColor = true;
			//
			//ShiftsForm
			//
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(644, 264);
			this.Controls.Add(this.ShiftsCloseButton);
			this.Controls.Add(this.ShiftsDataGrid);
			this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
			this.Name = "ShiftsForm";
			this.Text = "Shifts";
			this.FormClosing += this.ShiftsForm_FormClosing;
			this.Load += this.Shifts_Load;
			((System.ComponentModel.ISupportInitialize)(this.ShiftsDataGrid)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
