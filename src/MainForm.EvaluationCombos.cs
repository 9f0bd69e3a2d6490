/*
 * Handles the buttons that attach or remove a file linked to a measure, and the in-place editing
 * of each hazard section's evaluation grid. Every hazard section has its own grid and its own
 * overlay combo boxes. All of them sit in lists indexed by the number stored in the control's Tag,
 * so one set of handlers serves every section. A cell click picks the combo for that column, fills
 * it from DBHandler, places it over the cell and shows it; the combo's SelectedIndexChanged
 * handler then writes the chosen id into the remembered row and hides the combo again. Flags such
 * as positionsComboAct are false while a combo is being loaded and true once it is shown, so
 * selection events raised by the binding itself are not written into the grid.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;


using System.Resources;

using System.Net.Security;
using System.Net.Cache;

using System.Linq.Expressions;

namespace RAM {
	public partial class MainForm : Form {

		//// Measures //////////////////////////////////////////////////////////////////////////////////

		// LINKED FILES
		private void aMeasureLinkedFileAttachButton_ButtonClick(object sender, EventArgs e) {

			// The button's Tag holds "hazardIndex_measureIndex", so "2_5" selects row 5 of the
			// third section's measures grid; a Tag in any other form makes Convert or the array
			// index throw.
			string[] ab_Name = ((Button)sender).Tag.ToString().Split('_');
			int ix_RiskAnalysisHazard = Convert.ToInt32(ab_Name[0]);
			int ix_Measure = Convert.ToInt32(ab_Name[1]);

			OpenFileDialog find = new OpenFileDialog();
			// The dialog title is a localized message followed by the name of the measure in the
			// chosen row.
			find.Title = Utils.AppMessage("117") + " " + aMeasuresDataGrid[ix_RiskAnalysisHazard].Rows[ix_Measure].Cells["MeasureName"].Value.ToString();
			// Browsing starts in the folder of the last linked file, and in the executable's
			// folder before any file has been linked.
			if (Globals.LastLinkFileDir != "")
				find.InitialDirectory = Globals.LastLinkFileDir;
			else
				find.InitialDirectory = Path.GetDirectoryName(Application.ExecutablePath);
			// The dialog result is not checked. A cancelled dialog leaves FileName empty, and the
			// test below then does nothing.
			find.ShowDialog();
			string linkedFilePath = find.FileName;
			if (linkedFilePath != "") {
				if (File.Exists(linkedFilePath)) {
					// The folder is remembered only once the file is known to exist, so the next
					// attach starts there.
					Globals.LastLinkFileDir = Path.GetDirectoryName(linkedFilePath);

					try {
						// updateRAMeasure is called with the row's measure id and name and the
						// section's current measure row before the linked-file record is built and
						// written.
						updateRAMeasure(ix_RiskAnalysisHazard,
														(int)aMeasuresDataGrid[ix_RiskAnalysisHazard].Rows[ix_Measure].Cells["MeasureId"].Value,
														aMeasuresDataGrid[ix_RiskAnalysisHazard].Rows[ix_Measure].Cells["MeasureName"].Value.ToString(),
														currentMeasureRow[ix_RiskAnalysisHazard]);

						string LinkedFilePath = Utils.TempFileName(Path.GetFileName(linkedFilePath));

						// The current cell moves to LinkedFileName before its value is set. Only
						// the bare file name is shown in the grid; the full path is not stored
						// there.
						aMeasuresDataGrid[ix_RiskAnalysisHazard].CurrentCell = aMeasuresDataGrid[ix_RiskAnalysisHazard].Rows[ix_Measure].Cells["LinkedFileName"];
						aMeasuresDataGrid[ix_RiskAnalysisHazard].Rows[ix_Measure].Cells["LinkedFileName"].Value = Path.GetFileName(linkedFilePath);

						// Empty cells fall back to defaults that are sent on to the database: not
						// implemented, Globals.MinDate, responsible id -1 and empty comments.
						Boolean implemented = false;
						DataGridViewCheckBoxCell dgvcbx_implemented = aMeasuresDataGrid[ix_RiskAnalysisHazard].Rows[ix_Measure].Cells["Implemented"] as DataGridViewCheckBoxCell;
						if (dgvcbx_implemented.Value != null) {
							implemented = Convert.ToBoolean(dgvcbx_implemented.Value);
						}

						DateTime dueDate = Globals.MinDate;
						if (aMeasuresDataGrid[ix_RiskAnalysisHazard].Rows[ix_Measure].Cells["DueDate"].Value != null) {
							dueDate = Convert.ToDateTime(aMeasuresDataGrid[ix_RiskAnalysisHazard].Rows[ix_Measure].Cells["DueDate"].Value);
						}

						int responsibleId = -1;
						if (aMeasuresDataGrid[ix_RiskAnalysisHazard].Rows[ix_Measure].Cells["ResponsibleId"].Value != null) {
							responsibleId = Convert.ToInt32(aMeasuresDataGrid[ix_RiskAnalysisHazard].Rows[ix_Measure].Cells["ResponsibleId"].Value);
						}

						string comments = "";
						if (aMeasuresDataGrid[ix_RiskAnalysisHazard].Rows[ix_Measure].Cells["Comments"].Value != null) {
							comments = aMeasuresDataGrid[ix_RiskAnalysisHazard].Rows[ix_Measure].Cells["Comments"].Value.ToString();
						}

						// The Deadline column is read only under this product customization;
						// otherwise an empty deadline is passed.
						string deadline = "";
						if (Globals.productCustomization == RAMTypes.ProductCustomizationType.Custom2 && aMeasuresDataGrid[ix_RiskAnalysisHazard].Rows[ix_Measure].Cells["Deadline"].Value != null) {
							deadline = aMeasuresDataGrid[ix_RiskAnalysisHazard].Rows[ix_Measure].Cells["Deadline"].Value.ToString();
						}

						// The record carries the file name and the whole file content from
						// File.ReadAllBytes. Reading the file here means an IOException from a
						// locked or missing file is caught and reported below. The other
						// positional arguments are fixed values (0, -1 and empty strings) rather
						// than grid data.
						DBHandler.updateRAHazardMeasureLinkedFile(new RAMTypes.RAHazardMeasureType(0, currentRAId,
																																																			(int)aMeasuresDataGrid[ix_RiskAnalysisHazard].Rows[ix_Measure].Cells["HazardId"].Value,
																																																			(int)aMeasuresDataGrid[ix_RiskAnalysisHazard].Rows[ix_Measure].Cells["MeasureId"].Value,
																																																			"", implemented, dueDate, (-1), "", responsibleId, "", "",
																																																			Path.GetFileName(linkedFilePath),
																																																			comments, 0, Globals.CurrentLanguage, File.ReadAllBytes(linkedFilePath),
																																																			deadline));
					}
					catch (IOException ioex) {
						// Only IOException is caught, and it is shown together with the path and
						// the system message. Other exception types propagate out of the click
						// handler.
						MessageBox.Show(string.Format(Utils.AppMessage("118"), linkedFilePath) + "\r\n(" + ioex.Message + ")", Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
				else {
					// Covers a path that the dialog returned but that no longer exists on disk.
					MessageBox.Show(string.Format(Utils.AppMessage("91"), linkedFilePath), Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		private void aMeasureLinkedFileRemoveButton_ButtonClick(object sender, EventArgs e) {

			// The Tag uses the same "hazardIndex_measureIndex" format as the attach button.
			string[] ab_Name = ((Button)sender).Tag.ToString().Split('_');
			int ix_RiskAnalysisHazard = Convert.ToInt32(ab_Name[0]);
			int ix_Measure = Convert.ToInt32(ab_Name[1]);

			// The name is read before the confirmation so that the error message can show it. This
			// assumes the cell holds a value, because ToString on a null Value throws.
			string linkedFileName = aMeasuresDataGrid[ix_RiskAnalysisHazard].Rows[ix_Measure].Cells["LinkedFileName"].Value.ToString();

			if (MessageBox.Show(string.Format(Utils.AppMessage("119"),
																				aMeasuresDataGrid[ix_RiskAnalysisHazard].Rows[ix_Measure].Cells["LinkedFileName"].Value.ToString(),
																				aMeasuresDataGrid[ix_RiskAnalysisHazard].Rows[ix_Measure].Cells["MeasureName"].Value.ToString()), Utils.AppMessage("RAM"),
																				MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {

				try {
					// The delete is keyed by risk analysis id, by the hazard id taken from
					// aRAHazards rather than from the grid row, by the measure id and by the
					// current language.
					DBHandler.deleteRAHazardMeasureLinkedFile(currentRAId, aRAHazards[ix_RiskAnalysisHazard].HazardId,
																										(int)aMeasuresDataGrid[ix_RiskAnalysisHazard].Rows[ix_Measure].Cells["MeasureId"].Value,
																										Globals.CurrentLanguage);
				}
				catch (IOException ioex) {
					MessageBox.Show(string.Format(Utils.AppMessage("120"), linkedFileName) + "\r\n(" + ioex.Message + ")", Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				// The grid cell is cleared after the delete attempt, including when the catch
				// above has run.
				aMeasuresDataGrid[ix_RiskAnalysisHazard].CurrentCell = aMeasuresDataGrid[ix_RiskAnalysisHazard].Rows[ix_Measure].Cells["LinkedFileName"];
				aMeasuresDataGrid[ix_RiskAnalysisHazard].Rows[ix_Measure].Cells["LinkedFileName"].Value = null;
			}
		}
		/// <summary>
		/// Sends a click on an evaluation grid to the combo for that column: 0 position, 1
		/// severity, 2 likelihood, 3 exposure, and 5, 6 and 7 their objective counterparts. Column
		/// 4 and columns past 7 open nothing. Clicks are ignored when the section's hazard combo
		/// has a negative value or the header row is clicked (RowIndex -1).
		/// </summary>
		private void aEvaluationsDataGrid_CellClick(object sender, DataGridViewCellEventArgs e) {
			DataGridView aDG = (DataGridView)sender;
			int index = Convert.ToInt32(aDG.Tag);
			if (Convert.ToInt32(aHazardComboBox[index].SelectedValue) >= 0 && e.RowIndex >= 0) {
				if (e.ColumnIndex == 0) {
					displayAPositionsCombo(aDG, e.RowIndex, e.ColumnIndex);
				}
				else {
					if (e.ColumnIndex == 1) {
						displayASeveritiesCombo(aDG, e.RowIndex, e.ColumnIndex);
					}
					else {
						if (e.ColumnIndex == 2) {
							displayALikelihoodCombo(aDG, e.RowIndex, e.ColumnIndex);
						}
						else {
							if (e.ColumnIndex == 3) {
								displayAExposuresCombo(aDG, e.RowIndex, e.ColumnIndex);
							}
							else {
								if (e.ColumnIndex == 5) {
									displayARAObjSeveritiesCombo(aDG, e.RowIndex, e.ColumnIndex);
								}
								else {
									if (e.ColumnIndex == 6) {
										displayARAObjLikelihoodCombo(aDG, e.RowIndex, e.ColumnIndex);
									}
									else {
										if (e.ColumnIndex == 7) {
											displayARAObjExposuresCombo(aDG, e.RowIndex, e.ColumnIndex);
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Lists only the positions not yet evaluated for this hazard in this risk analysis, plus
		/// the row's own position. Example: the row holds PositionId 4 and other rows use 2 and 7.
		/// The subquery then returns 2 and 7, but not 4 because of "PositionId &lt;&gt; 4", so 4
		/// stays selectable. A new row has -1, so every position already in use is excluded.
		/// </summary>
		private void displayAPositionsCombo(DataGridView dg, int rowIndex, int columnIndex) {

			int index = Convert.ToInt32(dg.Tag);
			int hazardId = Convert.ToInt32(aHazardComboBox[index].SelectedValue);
			if (hazardId >= 0 && rowIndex >= 0 && columnIndex == 0) {
				// The row index is kept per section so that the SelectedIndexChanged handler later
				// writes into this row.
				currentEvalRow[index] = rowIndex;
				Dictionary<string, int> assessmentList = new Dictionary<string, int>();
				// Setting DataSource and SelectedValue below raises SelectedIndexChanged. While
				// the flag is false, the handler only hides the combo and writes nothing.
				positionsComboAct = false;
				int posId = Convert.ToInt32(dg.Rows[rowIndex].Cells["PositionId"].Value);
				string notInClause = "";
				if (posId != -1) {
					notInClause = " AND PositionId <> " + posId.ToString();
				}
				// The filter is SQL text built by concatenation. Only integer ids go into it.
				string whereClause = " PositionId NOT IN " +
																	"  (SELECT PositionId " +
																	"   FROM RARiskEvaluations" +
																	"  WHERE RAId=" + currentRAId.ToString() +
																	"   AND HazardId=" + hazardId.ToString() +
																	notInClause + ")";

				Collection<RAMTypes.PositionType> posList = DBHandler.readPositions(Globals.CurrentLanguage, whereClause);
				// When every position is already used, the combo is not shown and
				// positionsComboAct stays false.
				if (posList.Count > 0) {
					for (int i = 0; i < posList.Count; i++) {
						try {
							// Dictionary.Add throws on a duplicate name. The empty catch skips it,
							// so the first position with a given name wins.
							assessmentList.Add(posList[i].Name, posList[i].PositionId);
						}
						catch {
						}
					}
					// A BindingSource over the dictionary yields KeyValuePair items: Key is the
					// display text and Value is the id. The handlers cast SelectedItem back to
					// KeyValuePair<string, int>.
					aPositionsComboBox[index].DataSource = new BindingSource(assessmentList, null);
					aPositionsComboBox[index].DisplayMember = "Key";
					aPositionsComboBox[index].ValueMember = "Value";
					// GetCellDisplayRectangle is relative to the grid, so the grid's Left and Top
					// are added to place the combo in the grid's parent. Only this combo also
					// takes the cell's width.
					Rectangle rect = dg.GetCellDisplayRectangle(columnIndex, rowIndex, true);
					aPositionsComboBox[index].Left = dg.Left + rect.Left;
					aPositionsComboBox[index].Top = dg.Top + rect.Top;
					aPositionsComboBox[index].Width = rect.Width;
					aPositionsComboBox[index].Height = rect.Height;
					aPositionsComboBox[index].SelectedValue = Convert.ToInt32(dg.Rows[rowIndex].Cells["PositionId"].Value);
					aPositionsComboBox[index].Visible = true;
					aPositionsComboBox[index].BringToFront();
					aPositionsComboBox[index].Focus();
					positionsComboAct = true;
				}
			}
		}

		/// <summary>
		/// Every severity is listed as "value - assessment". For example, severity 3 with
		/// assessment text A shows as "3 - A" and maps to 3.
		/// </summary>
		private void displayASeveritiesCombo(DataGridView dg, int rowIndex, int columnIndex) {

			int index = Convert.ToInt32(dg.Tag);
			if (Convert.ToInt32(aHazardComboBox[index].SelectedValue) >= 0 && rowIndex >= 0 && columnIndex == 1) {
				currentEvalRow[index] = rowIndex;
				Dictionary<string, int> assessmentList = new Dictionary<string, int>();
				severitiesComboAct = false;
				// A null cell is treated as empty text.
				string severity = dg.Rows[rowIndex].Cells["Severity"].Value != null ? dg.Rows[rowIndex].Cells["Severity"].Value.ToString() : "";
				if (severity != "")
					Convert.ToInt32(severity);

				Collection<RAMTypes.SeverityType> sevList = DBHandler.readSeverities(Globals.CurrentLanguage);
				for (int i = 0; i < sevList.Count; i++) {
					try {
						assessmentList.Add(sevList[i].Severity.ToString() + " - " + sevList[i].Assessment, sevList[i].Severity);
					}
					catch {
					}
				}
				aSeveritiesComboBox[index].DataSource = new BindingSource(assessmentList, null);
				aSeveritiesComboBox[index].DisplayMember = "Key";
				aSeveritiesComboBox[index].ValueMember = "Value";
				Rectangle rect = dg.GetCellDisplayRectangle(columnIndex, rowIndex, true);
				aSeveritiesComboBox[index].Left = dg.Left + rect.Left;
				aSeveritiesComboBox[index].Top = dg.Top + rect.Top;
				aSeveritiesComboBox[index].Height = rect.Height;
				// An empty cell sets SelectedIndex to -1, so the combo opens blank instead of on
				// its first item.
				if (dg.Rows[rowIndex].Cells["Severity"].Value != null && dg.Rows[rowIndex].Cells["Severity"].Value.ToString() != "") {
					aSeveritiesComboBox[index].SelectedValue = Convert.ToInt32(dg.Rows[rowIndex].Cells["Severity"].Value);
				}
				else {
					aSeveritiesComboBox[index].SelectedIndex = -1;
				}
				aSeveritiesComboBox[index].Visible = true;
				aSeveritiesComboBox[index].BringToFront();
				aSeveritiesComboBox[index].Focus();
				severitiesComboAct = true;
			}
		}

		/// <summary>
		/// Same pattern as the severity combo, for column 2 and the Likelihood cell.
		/// </summary>
		private void displayALikelihoodCombo(DataGridView dg, int rowIndex, int columnIndex) {

			int index = Convert.ToInt32(dg.Tag);
			if (Convert.ToInt32(aHazardComboBox[index].SelectedValue) >= 0 && rowIndex >= 0 && columnIndex == 2) {
				currentEvalRow[index] = rowIndex;
				Dictionary<string, int> assessmentList = new Dictionary<string, int>();
				likelihoodComboAct = false;
				string likelihood = dg.Rows[rowIndex].Cells["Likelihood"].Value != null ? dg.Rows[rowIndex].Cells["Likelihood"].Value.ToString() : "";
				if (likelihood != "")
					Convert.ToInt32(likelihood);

				Collection<RAMTypes.LikelihoodType> likList = DBHandler.readLikelihood(Globals.CurrentLanguage);
				for (int i = 0; i < likList.Count; i++) {
					try {
						assessmentList.Add(likList[i].Likelihood.ToString() + " - " + likList[i].Assessment, likList[i].Likelihood);
					}
					catch {
					}
				}
				aLikelihoodComboBox[index].DataSource = new BindingSource(assessmentList, null);
				aLikelihoodComboBox[index].DisplayMember = "Key";
				aLikelihoodComboBox[index].ValueMember = "Value";
				Rectangle rect = dg.GetCellDisplayRectangle(columnIndex, rowIndex, true);
				aLikelihoodComboBox[index].Left = dg.Left + rect.Left;
				aLikelihoodComboBox[index].Top = dg.Top + rect.Top;
				aLikelihoodComboBox[index].Height = rect.Height;
				if (dg.Rows[rowIndex].Cells["Likelihood"].Value != null && dg.Rows[rowIndex].Cells["Likelihood"].Value.ToString() != "") {
					aLikelihoodComboBox[index].SelectedValue = Convert.ToInt32(dg.Rows[rowIndex].Cells["Likelihood"].Value);
				}
				else {
					aLikelihoodComboBox[index].SelectedIndex = -1;
				}
				aLikelihoodComboBox[index].Visible = true;
				aLikelihoodComboBox[index].BringToFront();
				aLikelihoodComboBox[index].Focus();
				likelihoodComboAct = true;
			}
		}

		/// <summary>
		/// Same pattern as the severity combo, for column 3 and the Exposure cell.
		/// </summary>
		private void displayAExposuresCombo(DataGridView dg, int rowIndex, int columnIndex) {

			int index = Convert.ToInt32(dg.Tag);
			if (Convert.ToInt32(aHazardComboBox[index].SelectedValue) >= 0 && rowIndex >= 0 && columnIndex == 3) {
				currentEvalRow[index] = rowIndex;
				Dictionary<string, int> assessmentList = new Dictionary<string, int>();
				exposuresComboAct = false;
				string exposure = dg.Rows[rowIndex].Cells["Exposure"].Value != null ? dg.Rows[rowIndex].Cells["Exposure"].Value.ToString() : "";
				if (exposure != "")
					Convert.ToInt32(exposure);

				Collection<RAMTypes.ExposureType> expList = DBHandler.readExposures(Globals.CurrentLanguage);
				for (int i = 0; i < expList.Count; i++) {
					try {
						assessmentList.Add(expList[i].Exposure.ToString() + " - " + expList[i].Assessment, expList[i].Exposure);
					}
					catch {
					}
				}
				aExposuresComboBox[index].DataSource = new BindingSource(assessmentList, null);
				aExposuresComboBox[index].DisplayMember = "Key";
				aExposuresComboBox[index].ValueMember = "Value";
				Rectangle rect = dg.GetCellDisplayRectangle(columnIndex, rowIndex, true);
				aExposuresComboBox[index].Left = dg.Left + rect.Left;
				aExposuresComboBox[index].Top = dg.Top + rect.Top;
				aExposuresComboBox[index].Height = rect.Height;
				if (dg.Rows[rowIndex].Cells["Exposure"].Value != null && dg.Rows[rowIndex].Cells["Exposure"].Value.ToString() != "") {
					aExposuresComboBox[index].SelectedValue = Convert.ToInt32(dg.Rows[rowIndex].Cells["Exposure"].Value);
				}
				else {
					aExposuresComboBox[index].SelectedIndex = -1;
				}
				aExposuresComboBox[index].Visible = true;
				aExposuresComboBox[index].BringToFront();
				aExposuresComboBox[index].Focus();
				exposuresComboAct = true;
			}
		}

		/// <summary>
		/// Severity combo for the objective column 5, filled from the same severity list as column
		/// 1.
		/// </summary>
		private void displayARAObjSeveritiesCombo(DataGridView dg, int rowIndex, int columnIndex) {

			int index = Convert.ToInt32(dg.Tag);
			if (Convert.ToInt32(aHazardComboBox[index].SelectedValue) >= 0 && rowIndex >= 0 && columnIndex == 5) {
				currentEvalRow[index] = rowIndex;
				Dictionary<string, int> assessmentList = new Dictionary<string, int>();
				raObjSeveritiesComboAct = false;
				string raObjSeverity = dg.Rows[rowIndex].Cells["RAObjSeverity"].Value != null ? dg.Rows[rowIndex].Cells["RAObjSeverity"].Value.ToString() : "";
				// -1 marks an empty cell and makes the combo open with no selection. Non-numeric
				// text makes Convert.ToInt32 throw.
				int raObjSev = raObjSeverity != "" ? Convert.ToInt32(raObjSeverity) : -1;

				Collection<RAMTypes.SeverityType> sevList = DBHandler.readSeverities(Globals.CurrentLanguage);
				for (int i = 0; i < sevList.Count; i++) {
					try {
						assessmentList.Add(sevList[i].Severity.ToString() + " - " + sevList[i].Assessment, sevList[i].Severity);
					}
					catch {
					}
				}
				aRAObjSeveritiesComboBox[index].DataSource = new BindingSource(assessmentList, null);
				aRAObjSeveritiesComboBox[index].DisplayMember = "Key";
				aRAObjSeveritiesComboBox[index].ValueMember = "Value";
				Rectangle rect = dg.GetCellDisplayRectangle(columnIndex, rowIndex, true);
				aRAObjSeveritiesComboBox[index].Left = dg.Left + rect.Left;
				aRAObjSeveritiesComboBox[index].Top = dg.Top + rect.Top;
				aRAObjSeveritiesComboBox[index].Height = rect.Height;
				if (raObjSev != -1) {
					aRAObjSeveritiesComboBox[index].SelectedValue = raObjSev;
				}
				else {
					aRAObjSeveritiesComboBox[index].SelectedIndex = -1;
				}
				aRAObjSeveritiesComboBox[index].Visible = true;
				aRAObjSeveritiesComboBox[index].BringToFront();
				aRAObjSeveritiesComboBox[index].Focus();
				raObjSeveritiesComboAct = true;
			}
		}

		/// <summary>
		/// Likelihood combo for the objective column 6; -1 again marks an empty cell.
		/// </summary>
		private void displayARAObjLikelihoodCombo(DataGridView dg, int rowIndex, int columnIndex) {

			int index = Convert.ToInt32(dg.Tag);
			if (Convert.ToInt32(aHazardComboBox[index].SelectedValue) >= 0 && rowIndex >= 0 && columnIndex == 6) {
				currentEvalRow[index] = rowIndex;
				Dictionary<string, int> assessmentList = new Dictionary<string, int>();
				raObjLikelihoodComboAct = false;
				string raObjLikelihood = dg.Rows[rowIndex].Cells["RAObjLikelihood"].Value != null ? dg.Rows[rowIndex].Cells["RAObjLikelihood"].Value.ToString() : "";
				int raObjLike = raObjLikelihood != "" ? Convert.ToInt32(raObjLikelihood) : -1;

				Collection<RAMTypes.LikelihoodType> likList = DBHandler.readLikelihood(Globals.CurrentLanguage);
				for (int i = 0; i < likList.Count; i++) {
					try {
						assessmentList.Add(likList[i].Likelihood.ToString() + " - " + likList[i].Assessment, likList[i].Likelihood);
					}
					catch {
					}
				}
				aRAObjLikelihoodComboBox[index].DataSource = new BindingSource(assessmentList, null);
				aRAObjLikelihoodComboBox[index].DisplayMember = "Key";
				aRAObjLikelihoodComboBox[index].ValueMember = "Value";
				Rectangle rect = dg.GetCellDisplayRectangle(columnIndex, rowIndex, true);
				aRAObjLikelihoodComboBox[index].Left = dg.Left + rect.Left;
				aRAObjLikelihoodComboBox[index].Top = dg.Top + rect.Top;
				aRAObjLikelihoodComboBox[index].Height = rect.Height;
				if (raObjLike != -1) {
					aRAObjLikelihoodComboBox[index].SelectedValue = raObjLike;
				}
				else {
					aRAObjLikelihoodComboBox[index].SelectedIndex = -1;
				}
				aRAObjLikelihoodComboBox[index].Visible = true;
				aRAObjLikelihoodComboBox[index].BringToFront();
				aRAObjLikelihoodComboBox[index].Focus();
				raObjLikelihoodComboAct = true;
			}
		}

		/// <summary>
		/// Exposure combo for the objective column 7; -1 again marks an empty cell.
		/// </summary>
		private void displayARAObjExposuresCombo(DataGridView dg, int rowIndex, int columnIndex) {

			int index = Convert.ToInt32(dg.Tag);
			if (Convert.ToInt32(aHazardComboBox[index].SelectedValue) >= 0 && rowIndex >= 0 && columnIndex == 7) {
				currentEvalRow[index] = rowIndex;
				Dictionary<string, int> assessmentList = new Dictionary<string, int>();
				raObjExposuresComboAct = false;
				string raObjExposure = dg.Rows[rowIndex].Cells["RAObjExposure"].Value != null ? dg.Rows[rowIndex].Cells["RAObjExposure"].Value.ToString() : "";
				int raObjExp = raObjExposure != "" ? Convert.ToInt32(raObjExposure) : -1;

				Collection<RAMTypes.ExposureType> expList = DBHandler.readExposures(Globals.CurrentLanguage);
				for (int i = 0; i < expList.Count; i++) {
					try {
						assessmentList.Add(expList[i].Exposure.ToString() + " - " + expList[i].Assessment, expList[i].Exposure);
					}
					catch {
					}
				}
				aRAObjExposuresComboBox[index].DataSource = new BindingSource(assessmentList, null);
				aRAObjExposuresComboBox[index].DisplayMember = "Key";
				aRAObjExposuresComboBox[index].ValueMember = "Value";
				Rectangle rect = dg.GetCellDisplayRectangle(columnIndex, rowIndex, true);
				aRAObjExposuresComboBox[index].Left = dg.Left + rect.Left;
				aRAObjExposuresComboBox[index].Top = dg.Top + rect.Top;
				aRAObjExposuresComboBox[index].Height = rect.Height;
				if (raObjExp != -1) {
					aRAObjExposuresComboBox[index].SelectedValue = raObjExp;
				}
				else {
					aRAObjExposuresComboBox[index].SelectedIndex = -1;
				}
				aRAObjExposuresComboBox[index].Visible = true;
				aRAObjExposuresComboBox[index].BringToFront();
				aRAObjExposuresComboBox[index].Focus();
				raObjExposuresComboAct = true;
			}
		}


		/// <summary>
		/// A double-click toggles the panel between filling its container, brought to the front so
		/// it covers its siblings, and its undocked layout.
		/// </summary>
		private void TaskDescriptionTextBox_DoubleClick(object sender, EventArgs e) {
			if (TaskDescriptionPanel.Dock == DockStyle.None) {
				TaskDescriptionPanel.Dock = DockStyle.Fill;
				TaskDescriptionPanel.BringToFront();
			}
			else {
				TaskDescriptionPanel.Dock = DockStyle.None;
			}
		}

		/// <summary>
		/// Same toggle as the task description panel.
		/// </summary>
		private void MechanicalElectricalInstallationsTextBox_DoubleClick(object sender, EventArgs e) {
			if (MechanicalElectricalInstallationsPanel.Dock == DockStyle.None) {
				MechanicalElectricalInstallationsPanel.Dock = DockStyle.Fill;
				MechanicalElectricalInstallationsPanel.BringToFront();
			}
			else {
				MechanicalElectricalInstallationsPanel.Dock = DockStyle.None;
			}
		}

		/// <summary>
		/// Clicking the hazard text box hides the hazard combo if it is open. Otherwise it refills
		/// the combo for this section, passing the section's hazard id or -1 when the section has
		/// no hazard in aRAHazards yet.
		/// </summary>
		private void aHazardTextBox_Click(object sender, EventArgs e) {
			int index = Convert.ToInt32(((TextBox)sender).Tag);
			if (aHazardComboBox[index].Visible)
				aHazardComboBox[index].Visible = false;
			else {
				int id = -1;
				if (aRAHazards != null) {
					if (aRAHazards.Count > index) {
						id = aRAHazards[index].HazardId;
					}
				}
				FillHazardsComboBox(index, currentRAId, id);
			}
		}
		private void aHazardTextBox_Enter(object sender, EventArgs e) {
			int index = Convert.ToInt32(((TextBox)sender).Tag);
			int hazardId = -1;
			if (aRAHazards != null) {
				if (aRAHazards.Count > index) {
					hazardId = aRAHazards[index].HazardId;
				}
			}
		}
		private void MenuDeleteAHazardHandler(object sender, EventArgs e) {
			// The menu item's Name holds the hazard section index as text.
			int ix_RiskAnalysisHazard = Convert.ToInt32(((ToolStripMenuItem)sender).Name);
			deleteRAHazard(ix_RiskAnalysisHazard);
		}
		// Hazard assesment
		private void aHazardComboBox_Leave(object sender, EventArgs e) {
			((ComboBox)sender).Visible = false;
		}
		/// <summary>
		/// Column widths are recorded only while this section's position combo is visible. Each
		/// width goes into a field and into configManager.AppSettings; the exposure columns are
		/// included only when MethodologyParameters is 3.
		/// </summary>
		private void aEvaluationsDataGrid_Resize(object sender, EventArgs e) {
			if (positionsComboAct) {
				DataGridView dg = (DataGridView)sender;
				// Guards against a Tag beyond the combos created so far.
				if (aPositionsComboBox.Count > Convert.ToInt32(dg.Tag)) {
					if (aPositionsComboBox[Convert.ToInt32(dg.Tag)].Visible) {
						// The open position combo follows the PositionName column's new width.
						aPositionsComboBox[Convert.ToInt32(dg.Tag)].Width = dg.Columns["PositionName"].Width;
						raPositionNameWidth = dg.Columns["PositionName"].Width;
						configManager.AppSettings.Settings["RAPositionNameWidth"].Value = raPositionNameWidth.ToString();

						raSeverityWidth = dg.Columns["Severity"].Width;
						configManager.AppSettings.Settings["RASeverityWidth"].Value = raSeverityWidth.ToString();

						raLikelihoodWidth = dg.Columns["Likelihood"].Width;
						configManager.AppSettings.Settings["RALikelihoodWidth"].Value = raLikelihoodWidth.ToString();

						raObjSeverityWidth = dg.Columns["RAObjSeverity"].Width;
						configManager.AppSettings.Settings["RASeverityWidth"].Value = raObjSeverityWidth.ToString();

						raObjLikelihoodWidth = dg.Columns["RAObjLikelihood"].Width;
						configManager.AppSettings.Settings["RALikelihoodWidth"].Value = raObjLikelihoodWidth.ToString();

						if (Globals.MethodologyParameters == 3) {
							raExposureWidth = dg.Columns["Exposure"].Width;
							configManager.AppSettings.Settings["RAExposureWidth"].Value = raExposureWidth.ToString();

							raObjExposureWidth = dg.Columns["RAObjExposure"].Width;
							configManager.AppSettings.Settings["RAObjExposureWidth"].Value = raObjExposureWidth.ToString();
						}

						raRiskWidth = dg.Columns["Risk"].Width;
						configManager.AppSettings.Settings["RARiskWidth"].Value = raRiskWidth.ToString();

						raObjectiveWidth = dg.Columns["RAObjective"].Width;
						configManager.AppSettings.Settings["RAObjectiveWidth"].Value = raObjectiveWidth.ToString();

					}
				}
			}
		}
		/// <summary>
		/// Writes the chosen position into the remembered row. It writes only when the pick is a
		/// real id (above -1) or the row already has a position.
		/// </summary>
		private void aPositionsComboBox_SelectedIndexChanged(object sender, EventArgs e) {
			ComboBox cb = (ComboBox)sender;
			int index = Convert.ToInt32(cb.Tag);
			if (positionsComboAct) {
				// The item is the KeyValuePair built from the position dictionary.
				KeyValuePair<string, int> assessment = (KeyValuePair<string, int>)cb.SelectedItem;
				if (assessment.Value > -1 || aEvaluationsDataGrid[index].Rows[currentEvalRow[index]].Cells["PositionId"].Value != null) {
					// As for measures, the position goes to a row of its own, added before the row
					// for new records, which becomes the current row.
					if (aEvaluationsDataGrid[index].Rows[currentEvalRow[index]].IsNewRow) {
						// When the remembered row is the grid's new-record row, Rows.Add inserts a
						// row ahead of it. The remembered index then addresses the added row.
						// registerRAChanges is false only while the current cell moves there.
						aEvaluationsDataGrid[index].Rows.Add();
						registerRAChanges = false;
						aEvaluationsDataGrid[index].CurrentCell = aEvaluationsDataGrid[index].Rows[currentEvalRow[index]].Cells["PositionName"];
						registerRAChanges = true;
					}
					aEvaluationsDataGrid[index].Rows[currentEvalRow[index]].Cells["PositionId"].Value = assessment.Value;
					aEvaluationsDataGrid[index].Rows[currentEvalRow[index]].Cells["PositionName"].Value = assessment.Key;
					// RowChanged is set to "True" as text. The
					// NotifyCurrentCellDirty(true)/(false) pair raises the grid's dirty-state
					// notifications without leaving the cell marked dirty.
					aEvaluationsDataGrid[index].Rows[currentEvalRow[index]].Cells["RowChanged"].Value = "True";
					aEvaluationsDataGrid[index].NotifyCurrentCellDirty(true);
					aEvaluationsDataGrid[index].NotifyCurrentCellDirty(false);
				}
			}
			// The combo is hidden after any selection, even when nothing was written. The Visible
			// test keeps binding events on a hidden combo from taking focus away.
			if (cb.Visible) {
				cb.Visible = false;
				aEvaluationsDataGrid[index].Focus();
			}
		}
		/// <summary>
		/// Shared handler for the six assessment combos. column is the grid column that receives
		/// the chosen value. Each combo is gated on its own flag, comboAct. A value is written only
		/// when the row already has a position id and name.
		/// </summary>
		private void aEvaluationsCBSelectedIndexChanged(ComboBox cb, string column, bool comboAct) {

			int index = Convert.ToInt32(cb.Tag);
			if (comboAct) {
				// Requiring the combo to be visible means selection changes during loading, while
				// it is still hidden, never write.
				if (cb.Visible && aEvaluationsDataGrid[index].Rows[currentEvalRow[index]].Cells["PositionId"].Value != null &&
						aEvaluationsDataGrid[index].Rows[currentEvalRow[index]].Cells["PositionName"].Value != null) {

					KeyValuePair<string, int> assessment = (KeyValuePair<string, int>)cb.SelectedItem;
					aEvaluationsDataGrid[index].Rows[currentEvalRow[index]].Cells[column].Value = assessment.Value;
					aEvaluationsDataGrid[index].Rows[currentEvalRow[index]].Cells["RowChanged"].Value = "True";

					aEvaluationsDataGrid[index].NotifyCurrentCellDirty(true);
					aEvaluationsDataGrid[index].NotifyCurrentCellDirty(false);
				}
			}
			if (cb.Visible) {
				cb.Visible = false;
				aEvaluationsDataGrid[index].Focus();
			}
		}
		/// <summary>
		/// Each wrapper passes its flag's value at the moment of the event, not a reference to it.
		/// </summary>
		private void aSeveritiesComboBox_SelectedIndexChanged(object sender, EventArgs e) {
			ComboBox cb = (ComboBox)sender;
			aEvaluationsCBSelectedIndexChanged(cb, "Severity", severitiesComboAct);
		}
		private void aLikelihoodComboBox_SelectedIndexChanged(object sender, EventArgs e) {
			ComboBox cb = (ComboBox)sender;
			aEvaluationsCBSelectedIndexChanged(cb, "Likelihood", likelihoodComboAct);
		}
		private void aExposuresComboBox_SelectedIndexChanged(object sender, EventArgs e) {
			ComboBox cb = (ComboBox)sender;
			aEvaluationsCBSelectedIndexChanged(cb, "Exposure", exposuresComboAct);
		}
		private void aRAObjSeveritiesComboBox_SelectedIndexChanged(object sender, EventArgs e) {
			ComboBox cb = (ComboBox)sender;
			aEvaluationsCBSelectedIndexChanged(cb, "RAObjSeverity", raObjSeveritiesComboAct);
		}
		private void aRAObjLikelihoodComboBox_SelectedIndexChanged(object sender, EventArgs e) {
			ComboBox cb = (ComboBox)sender;
			aEvaluationsCBSelectedIndexChanged(cb, "RAObjLikelihood", raObjLikelihoodComboAct);
		}
		private void aRAObjExposuresComboBox_SelectedIndexChanged(object sender, EventArgs e) {
			ComboBox cb = (ComboBox)sender;
			aEvaluationsCBSelectedIndexChanged(cb, "RAObjExposure", raObjExposuresComboAct);
		}
		/// <summary>
		/// When a combo loses focus, the typed text is matched with FindString against the start of
		/// each item's text, ignoring case. The first matching item's id goes into the grid's
		/// current cell, not into a named column. Empty or unmatched text clears the selection and
		/// leaves the cell unchanged.
		/// </summary>
		private void aEvaluationsComboBoxLeave(ComboBox cb) {
			int index = Convert.ToInt32(cb.Tag);

			cb.Visible = false;
			int foundItem = cb.FindString(cb.Text);
			if (cb.Text != "" && foundItem != -1) {
				KeyValuePair<string, int> assessment = (KeyValuePair<string, int>)cb.Items[cb.FindString(cb.Text)];
				aEvaluationsDataGrid[index].CurrentCell.Value = assessment.Value;
			}
			else {
				cb.SelectedIndex = -1;
			}
			aEvaluationsDataGrid[index].Focus();
		}
	}
}
