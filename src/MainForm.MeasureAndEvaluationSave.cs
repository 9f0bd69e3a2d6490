using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Collections.Generic;
using Microsoft.Reporting.WinForms;
using System.Data.SQLite;
using RAM.Properties;
#if !IS_APPSTORE
using System.Management;
#endif

namespace RAM
{
	public partial class MainForm : Form
	{
		// Update Risk Assessment Measure
		private void updateRAMeasure(int currentHazardRow, int newMeasureId, string newMeasureName, int rowIndex)
		{
			if (registerRAChanges && (aMeasuresDataGrid[currentHazardRow].Rows[rowIndex].Cells["RowChanged"].Value.ToString() == "True"))
			{
				int measureId = -1;
				bool implemented = false;
				DateTime dueDate = Globals.MinDate;
				int responsibleId = -1;
				string linkedFile = "", comments = "", deadline = "";
				int lastModified = 0;

				if (newMeasureId > -1)
				{
					if (aMeasuresDataGrid[currentHazardRow].Rows[rowIndex].Cells["MeasureId"].Tag != null) measureId = Convert.ToInt32(aMeasuresDataGrid[currentHazardRow].Rows[rowIndex].Cells["MeasureId"].Tag);
					else if (aMeasuresDataGrid[currentHazardRow].Rows[rowIndex].Cells["MeasureId"].Value != null) measureId = Convert.ToInt32(aMeasuresDataGrid[currentHazardRow].Rows[rowIndex].Cells["MeasureId"].Value);
					else if (Convert.ToInt32(aMeasuresComboBox[currentHazardRow].SelectedValue) > -1) measureId = Convert.ToInt32(aMeasuresComboBox[currentHazardRow].SelectedValue);
					DataGridViewCheckBoxCell checkCell = (DataGridViewCheckBoxCell)aMeasuresDataGrid[currentHazardRow].Rows[rowIndex].Cells["Implemented"];
					if (checkCell.Value != null) implemented = Convert.ToBoolean(checkCell.Value);
					if (aMeasuresDataGrid[currentHazardRow].Rows[rowIndex].Cells["DueDate"].Value != null)
					{
						try { dueDate = Convert.ToDateTime(aMeasuresDataGrid[currentHazardRow].Rows[rowIndex].Cells["DueDate"].Value); }
						catch (Exception) { aMeasuresDataGrid[currentHazardRow].Rows[rowIndex].Cells["DueDate"].Value = null; }
					}
					if (aMeasuresDataGrid[currentHazardRow].Rows[rowIndex].Cells["ResponsibleId"].Value != null) responsibleId = Convert.ToInt32(aMeasuresDataGrid[currentHazardRow].Rows[rowIndex].Cells["ResponsibleId"].Value);
					else if (Convert.ToInt32(aResponsiblesComboBox[currentHazardRow].SelectedValue) > -1) responsibleId = Convert.ToInt32(aResponsiblesComboBox[currentHazardRow].SelectedValue);
					if (aMeasuresDataGrid[currentHazardRow].Rows[rowIndex].Cells["LinkedFileName"].Value != null) linkedFile = aMeasuresDataGrid[currentHazardRow].Rows[rowIndex].Cells["LinkedFileName"].Value.ToString();
					if (aMeasuresDataGrid[currentHazardRow].Rows[rowIndex].Cells["Comments"].Value != null) comments = aMeasuresDataGrid[currentHazardRow].Rows[rowIndex].Cells["Comments"].Value.ToString();
					if (Globals.productCustomization == RAMTypes.ProductCustomizationType.Custom2 && aMeasuresDataGrid[currentHazardRow].Rows[rowIndex].Cells["Deadline"].Value != null) deadline = aMeasuresDataGrid[currentHazardRow].Rows[rowIndex].Cells["Deadline"].Value.ToString();
					if (aMeasuresDataGrid[currentHazardRow].Rows[rowIndex].Cells["LastModified"].Value != null) lastModified = Convert.ToInt32(aMeasuresDataGrid[currentHazardRow].Rows[rowIndex].Cells["LastModified"].Value);
				}
				else
				{
					// A cleared measure is deleted by its stored id and stamp.
					if (aMeasuresDataGrid[currentHazardRow].Rows[rowIndex].Cells["MeasureId"].Tag != null) measureId = Convert.ToInt32(aMeasuresDataGrid[currentHazardRow].Rows[rowIndex].Cells["MeasureId"].Tag);
					if (aMeasuresDataGrid[currentHazardRow].Rows[rowIndex].Cells["LastModified"].Value != null) lastModified = Convert.ToInt32(aMeasuresDataGrid[currentHazardRow].Rows[rowIndex].Cells["LastModified"].Value);
				}

				RAMTypes.RAHazardMeasureType RAHazardMeasure = new RAMTypes.RAHazardMeasureType(
					0, currentRAId, Convert.ToInt32(aHazardComboBox[currentHazardRow].SelectedValue), measureId, "", implemented, dueDate,
					-1, "", responsibleId, "", "", linkedFile, comments, lastModified, Globals.CurrentLanguage, null, deadline);

				if (newMeasureId > -1)
				{
					if (aMeasuresDataGrid[currentHazardRow].Rows[rowIndex].Cells["RAId"].Value == null)
					{
						if (DBHandler.insertRAHazardMeasure(ref RAHazardMeasure) == 0)
						{
							aMeasuresDataGrid[currentHazardRow].Rows[rowIndex].Cells["MeasureId"].Value = newMeasureId;
							aMeasuresDataGrid[currentHazardRow].Rows[rowIndex].Cells["MeasureId"].Tag = newMeasureId;
							aMeasuresDataGrid[currentHazardRow].Rows[rowIndex].Cells["MeasureName"].Value = newMeasureName;
							aMeasuresDataGrid[currentHazardRow].Rows[rowIndex].Cells["RAId"].Value = currentRAId;
							aMeasuresDataGrid[currentHazardRow].Rows[rowIndex].Cells["HazardId"].Value = aHazardComboBox[currentHazardRow].SelectedValue;
							aMeasuresDataGrid[currentHazardRow].Rows[rowIndex].Cells["LastModified"].Value = RAHazardMeasure.LastModified;
							aMeasuresDataGrid[currentHazardRow].Rows[rowIndex].Cells["RowChanged"].Value = "False";
							aMeasuresDataGrid[currentHazardRow].NotifyCurrentCellDirty(true);
							aMeasuresDataGrid[currentHazardRow].NotifyCurrentCellDirty(false);
							int rowsCount = aMeasuresDataGrid[currentHazardRow].Rows.Count;
							if (rowIndex == rowsCount - 1) aMeasuresDataGrid[currentHazardRow].Rows.Insert(rowsCount);
						}
					}
					else
					{
						if (DBHandler.updateRAHazardMeasure(ref RAHazardMeasure, newMeasureId) == 0)
						{
							aMeasuresDataGrid[currentHazardRow].Rows[rowIndex].Cells["MeasureId"].Value = newMeasureId;
							aMeasuresDataGrid[currentHazardRow].Rows[rowIndex].Cells["MeasureId"].Tag = newMeasureId;
							aMeasuresDataGrid[currentHazardRow].Rows[rowIndex].Cells["MeasureName"].Value = newMeasureName;
							aMeasuresDataGrid[currentHazardRow].Rows[rowIndex].Cells["LastModified"].Value = RAHazardMeasure.LastModified;
							aMeasuresDataGrid[currentHazardRow].Rows[rowIndex].Cells["RowChanged"].Value = "False";
							aMeasuresDataGrid[currentHazardRow].NotifyCurrentCellDirty(true);
							aMeasuresDataGrid[currentHazardRow].NotifyCurrentCellDirty(false);
						}
					}
				}
				else
				{
					if (aMeasuresDataGrid[currentHazardRow].Rows[rowIndex].Cells["RAId"].Value != null)
					{
						if (MessageBox.Show(String.Format(Utils.AppMessage("111"), aMeasuresDataGrid[currentHazardRow].Rows[rowIndex].Cells["MeasureName"].Value.ToString()), Utils.AppMessage("RAM"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
						{
							DBHandler.deleteRAHazardMeasure(RAHazardMeasure);
							aMeasuresDataGrid[currentHazardRow].Rows.RemoveAt(rowIndex);
						}
					}
				}
				aMeasuresComboBox[currentHazardRow].Visible = false;
				aMeasuresDataGrid[currentHazardRow].Focus();
			}
		}

		private void updateRiskLevel(int currentHazardRow, int currentEvalRow, int severity, int likelihood, int exposure, bool initial)
		{
			if (Globals.MethodologyParameters == 2)
			{
				foreach (RAMTypes.RiskResultType riskResult in riskResults)
				{
					if ((riskResult.Severity == severity) && (riskResult.Likelihood == likelihood))
					{
						aEvaluationsDataGrid[currentHazardRow].Rows[currentEvalRow].Cells[initial ? "Risk" : "RAObjective"].Value = riskResult.Level;

						String color = riskResult.Color.ToString("X").PadLeft(6, '0');
						int R = Convert.ToInt32(color.Substring(4, 2), 16);
						int G = Convert.ToInt32(color.Substring(2, 2), 16);
						int B = Convert.ToInt32(color.Substring(0, 2), 16);
						aEvaluationsDataGrid[currentHazardRow].Rows[currentEvalRow].Cells[initial ? "Risk" : "RAObjective"].Style.BackColor = Color.FromArgb(R, G, B);

                        if (initial && riskResult.LevelId > currentRAGeneralLevel)
                        {
                            currentRAGeneralLevel = riskResult.LevelId;
                            TaskGeneralRiskValueLabel.Text = riskResult.Level;
                            TaskGeneralRiskValueLabel.BackColor = Color.FromArgb(R, G, B);
                        }

                        break;
					}
				}
			}
			else
			{
				int risk = severity * likelihood * exposure;

				if ((severity != -1) && (likelihood != -1) && (exposure != -1))
				{
					foreach (RAMTypes.RiskRatingType riskRating in riskRatings)
					{
						if ((risk >= riskRating.FromRisk) && (risk <= riskRating.ToRisk))
						{
							aEvaluationsDataGrid[currentHazardRow].Rows[currentEvalRow].Cells[initial ? "Risk" : "RAObjective"].Value = riskRating.Level;

							String color = riskRating.Color.ToString("X").PadLeft(6, '0');
							int R = Convert.ToInt32(color.Substring(4, 2), 16);
							int G = Convert.ToInt32(color.Substring(2, 2), 16);
							int B = Convert.ToInt32(color.Substring(0, 2), 16);
							aEvaluationsDataGrid[currentHazardRow].Rows[currentEvalRow].Cells[initial ? "Risk" : "RAObjective"].Style.BackColor = Color.FromArgb(R, G, B);

                            if (initial && riskRating.LevelId > currentRAGeneralLevel)
                            {
                                currentRAGeneralLevel = riskRating.LevelId;
                                TaskGeneralRiskValueLabel.Text = riskRating.Level;
                                TaskGeneralRiskValueLabel.BackColor = Color.FromArgb(R, G, B);
                            }

							break;
						}
					}
				}
			}
		}

		private void updateRAEvaluation(int currentHazardRow, int newPositionId, string newPositionName, int rowIndex)
		{
			if (registerRAChanges && (aEvaluationsDataGrid[currentHazardRow].Rows[rowIndex].Cells["RowChanged"].Value.ToString() == "True"))
			{
				int positionId = -1, severity = -1, likelihood = -1, exposure = -1, RAObjSeverity = -1, RAObjLikelihood = -1, RAObjExposure = -1;
				int lastModified = 0;

				if (newPositionId > -1)
				{
					if (aEvaluationsDataGrid[currentHazardRow].Rows[currentEvalRow[currentHazardRow]].Cells["PositionId"].Tag != null && aEvaluationsDataGrid[currentHazardRow].Rows[currentEvalRow[currentHazardRow]].Cells["PositionId"].Tag.ToString() != "")
						positionId = Convert.ToInt32(aEvaluationsDataGrid[currentHazardRow].Rows[rowIndex].Cells["PositionId"].Tag);
					else if (aEvaluationsDataGrid[currentHazardRow].Rows[currentEvalRow[currentHazardRow]].Cells["PositionId"].Value != null)
						positionId = Convert.ToInt32(aEvaluationsDataGrid[currentHazardRow].Rows[rowIndex].Cells["PositionId"].Value);
					else if (aPositionsComboBox[currentHazardRow].SelectedValue != null && Convert.ToInt32(aPositionsComboBox[currentHazardRow].SelectedValue) > -1)
						positionId = Convert.ToInt32(aPositionsComboBox[currentHazardRow].SelectedValue);
					else if (newPositionId > -1)
						positionId = newPositionId;

					if (aEvaluationsDataGrid[currentHazardRow].Rows[rowIndex].Cells["Severity"].Value != null && aEvaluationsDataGrid[currentHazardRow].Rows[rowIndex].Cells["Severity"].Value.ToString() != "")
						severity = Convert.ToInt32(aEvaluationsDataGrid[currentHazardRow].Rows[rowIndex].Cells["Severity"].Value);
					else if (aSeveritiesComboBox[currentHazardRow].SelectedValue != null && Convert.ToInt32(aSeveritiesComboBox[currentHazardRow].SelectedValue) > -1)
						severity = Convert.ToInt32(aSeveritiesComboBox[currentHazardRow].SelectedValue);

					if (aEvaluationsDataGrid[currentHazardRow].Rows[rowIndex].Cells["Likelihood"].Value != null && aEvaluationsDataGrid[currentHazardRow].Rows[rowIndex].Cells["Likelihood"].Value.ToString() != "")
						likelihood = Convert.ToInt32(aEvaluationsDataGrid[currentHazardRow].Rows[rowIndex].Cells["Likelihood"].Value);
					else if (aLikelihoodComboBox[currentHazardRow].SelectedValue != null && Convert.ToInt32(aLikelihoodComboBox[currentHazardRow].SelectedValue) > -1)
						likelihood = Convert.ToInt32(aLikelihoodComboBox[currentHazardRow].SelectedValue);

					if (Globals.MethodologyParameters == 3)
					{
						if (aEvaluationsDataGrid[currentHazardRow].Rows[rowIndex].Cells["Exposure"].Value != null && aEvaluationsDataGrid[currentHazardRow].Rows[rowIndex].Cells["Exposure"].Value.ToString() != "")
							exposure = Convert.ToInt32(aEvaluationsDataGrid[currentHazardRow].Rows[rowIndex].Cells["Exposure"].Value);
						else if (aExposuresComboBox[currentHazardRow].SelectedValue != null && Convert.ToInt32(aExposuresComboBox[currentHazardRow].SelectedValue) > -1)
							exposure = Convert.ToInt32(aExposuresComboBox[currentHazardRow].SelectedValue);
					}

					if (aEvaluationsDataGrid[currentHazardRow].Rows[rowIndex].Cells["RAObjSeverity"].Value != null && aEvaluationsDataGrid[currentHazardRow].Rows[rowIndex].Cells["RAObjSeverity"].Value.ToString() != "")
						RAObjSeverity = Convert.ToInt32(aEvaluationsDataGrid[currentHazardRow].Rows[rowIndex].Cells["RAObjSeverity"].Value);
					else if (aRAObjSeveritiesComboBox[currentHazardRow].SelectedValue != null && Convert.ToInt32(aRAObjSeveritiesComboBox[currentHazardRow].SelectedValue) > -1)
						RAObjSeverity = Convert.ToInt32(aRAObjSeveritiesComboBox[currentHazardRow].SelectedValue);

					if (aEvaluationsDataGrid[currentHazardRow].Rows[rowIndex].Cells["RAObjLikelihood"].Value != null && aEvaluationsDataGrid[currentHazardRow].Rows[rowIndex].Cells["RAObjLikelihood"].Value.ToString() != "")
						RAObjLikelihood = Convert.ToInt32(aEvaluationsDataGrid[currentHazardRow].Rows[rowIndex].Cells["RAObjLikelihood"].Value);
					else if (aRAObjLikelihoodComboBox[currentHazardRow].SelectedValue != null && Convert.ToInt32(aRAObjLikelihoodComboBox[currentHazardRow].SelectedValue) > -1)
						RAObjLikelihood = Convert.ToInt32(aRAObjLikelihoodComboBox[currentHazardRow].SelectedValue);

					if (Globals.MethodologyParameters == 3)
					{
						if (aEvaluationsDataGrid[currentHazardRow].Rows[rowIndex].Cells["RAObjExposure"].Value != null && aEvaluationsDataGrid[currentHazardRow].Rows[rowIndex].Cells["RAObjExposure"].Value.ToString() != "")
							RAObjExposure = Convert.ToInt32(aEvaluationsDataGrid[currentHazardRow].Rows[rowIndex].Cells["RAObjExposure"].Value);
						else if (aRAObjExposuresComboBox[currentHazardRow].SelectedValue != null && Convert.ToInt32(aRAObjExposuresComboBox[currentHazardRow].SelectedValue) > -1)
							RAObjExposure = Convert.ToInt32(aRAObjExposuresComboBox[currentHazardRow].SelectedValue);
					}

					if (aEvaluationsDataGrid[currentHazardRow].Rows[rowIndex].Cells["LastModified"].Value != null) lastModified = Convert.ToInt32(aEvaluationsDataGrid[currentHazardRow].Rows[rowIndex].Cells["LastModified"].Value);
				}
				else
				{
					// A cleared position is deleted by its stored id and stamp.
					if (aEvaluationsDataGrid[currentHazardRow].Rows[rowIndex].Cells["PositionId"].Tag != null && aEvaluationsDataGrid[currentHazardRow].Rows[rowIndex].Cells["PositionId"].Tag.ToString() != "")
						positionId = Convert.ToInt32(aEvaluationsDataGrid[currentHazardRow].Rows[rowIndex].Cells["PositionId"].Tag);
					if (aEvaluationsDataGrid[currentHazardRow].Rows[rowIndex].Cells["LastModified"].Value != null) lastModified = Convert.ToInt32(aEvaluationsDataGrid[currentHazardRow].Rows[rowIndex].Cells["LastModified"].Value);
				}

				RAMTypes.RARiskEvaluationType RARiskEvaluation = new RAMTypes.RARiskEvaluationType(0, currentRAId,
					Convert.ToInt32(aHazardComboBox[currentHazardRow].SelectedValue), positionId, "", severity, likelihood, exposure,
					RAObjSeverity, RAObjLikelihood, RAObjExposure, lastModified);

				if (newPositionId > -1)
				{
					if (aEvaluationsDataGrid[currentHazardRow].Rows[rowIndex].Cells["RAId"].Value == null)
					{
						if (DBHandler.insertRARiskEvaluation(ref RARiskEvaluation) == 0)
						{
							aEvaluationsDataGrid[currentHazardRow].Rows[rowIndex].Cells["PositionId"].Value = newPositionId;
							aEvaluationsDataGrid[currentHazardRow].Rows[rowIndex].Cells["PositionId"].Tag = newPositionId;
							aEvaluationsDataGrid[currentHazardRow].Rows[rowIndex].Cells["PositionName"].Value = newPositionName;
							aEvaluationsDataGrid[currentHazardRow].Rows[rowIndex].Cells["RAId"].Value = currentRAId;
							aEvaluationsDataGrid[currentHazardRow].Rows[rowIndex].Cells["HazardId"].Value = aHazardComboBox[currentHazardRow].SelectedValue;
							aEvaluationsDataGrid[currentHazardRow].Rows[rowIndex].Cells["LastModified"].Value = RARiskEvaluation.LastModified;
							aEvaluationsDataGrid[currentHazardRow].Rows[rowIndex].Cells["RowChanged"].Value = false;
							aEvaluationsDataGrid[currentHazardRow].NotifyCurrentCellDirty(true);
							aEvaluationsDataGrid[currentHazardRow].NotifyCurrentCellDirty(false);
							int rowsCount = aEvaluationsDataGrid[currentHazardRow].Rows.Count;
							if (currentEvalRow[currentHazardRow] == rowsCount - 1)
							{
								aEvaluationsDataGrid[currentHazardRow].Rows.Insert(rowsCount);
							}
						}
					}
					else
					{
						if (DBHandler.updateRARiskEvaluation(ref RARiskEvaluation, newPositionId) == 0)
						{
							aEvaluationsDataGrid[currentHazardRow].Rows[rowIndex].Cells["PositionId"].Value = newPositionId;
							aEvaluationsDataGrid[currentHazardRow].Rows[rowIndex].Cells["PositionId"].Tag = newPositionId;
							aEvaluationsDataGrid[currentHazardRow].Rows[rowIndex].Cells["PositionName"].Value = newPositionName;
							aEvaluationsDataGrid[currentHazardRow].Rows[rowIndex].Cells["LastModified"].Value = RARiskEvaluation.LastModified;
							aEvaluationsDataGrid[currentHazardRow].Rows[rowIndex].Cells["RowChanged"].Value = false;
							aEvaluationsDataGrid[currentHazardRow].NotifyCurrentCellDirty(true);
							aEvaluationsDataGrid[currentHazardRow].NotifyCurrentCellDirty(false);
						}
					}
					updateRiskLevel(currentHazardRow, rowIndex, severity, likelihood, exposure, true);
					updateRiskLevel(currentHazardRow, rowIndex, RAObjSeverity, RAObjLikelihood, RAObjExposure, false);
				}
				else
				{
					if (aEvaluationsDataGrid[currentHazardRow].Rows[rowIndex].Cells["RAId"].Value != null)
					{
						if (MessageBox.Show(String.Format(Utils.AppMessage("112"), aEvaluationsDataGrid[currentHazardRow].Rows[rowIndex].Cells["PositionName"].Value.ToString()), Utils.AppMessage("RAM"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
						{
							DBHandler.deleteRARiskEvaluation(RARiskEvaluation);
							aEvaluationsDataGrid[currentHazardRow].Rows.RemoveAt(rowIndex);
						}
					}
				}
				aPositionsComboBox[currentHazardRow].Visible = false;

                RAMTypes.RiskResultType maxRiskLevel = DBHandler.getMaxRiskLevelForRA(currentRAId, Globals.CurrentLanguage);
                if (maxRiskLevel != null)
                {
                    currentRAGeneralLevel = maxRiskLevel.LevelId;
                    TaskGeneralRiskValueLabel.Text = maxRiskLevel.Level;
                    String color = maxRiskLevel.Color.ToString("X").PadLeft(6, '0');
                    int R = Convert.ToInt32(color.Substring(4, 2), 16);
                    int G = Convert.ToInt32(color.Substring(2, 2), 16);
                    int B = Convert.ToInt32(color.Substring(0, 2), 16);
                    TaskGeneralRiskValueLabel.BackColor = Color.FromArgb(R, G, B);
                }
			}
		}

		// Hazard Measure Combobox
		private void aMeasuresComboBox_SelectedIndexChanged(Object sender, EventArgs e)
		{
			ComboBox aComboBox = (ComboBox)sender;
			int currentHazardRow = Convert.ToInt32(aComboBox.Tag);
		
			if (measuresComboAct)
			{
				if (aMeasuresDataGrid[currentHazardRow].Rows[currentMeasureRow[currentHazardRow]].IsNewRow)
				{
					// The row for new records keeps no values set on it, so the choice goes to a
					// row of its own, added just before it. That row becomes the current row, as
					// the row being edited is, so that leaving it saves it; the move registers no
					// change.
					aMeasuresDataGrid[currentHazardRow].Rows.Add();
					registerRAChanges = false;
					aMeasuresDataGrid[currentHazardRow].CurrentCell = aMeasuresDataGrid[currentHazardRow].Rows[currentMeasureRow[currentHazardRow]].Cells["MeasureName"];
					registerRAChanges = true;
					if (Globals.RAMeasureVisibleColumns.IndexOf("Implemented") > -1) aMeasuresDataGrid[currentHazardRow].Rows[currentMeasureRow[currentHazardRow]].Cells["Implemented"].Value = true;
					else aMeasuresDataGrid[currentHazardRow].Rows[currentMeasureRow[currentHazardRow]].Cells["Implemented"].Value = false;
				}

				KeyValuePair<string, int> data = (KeyValuePair<string, int>)aComboBox.SelectedItem;
				aMeasuresDataGrid[currentHazardRow].Rows[currentMeasureRow[currentHazardRow]].Cells["MeasureId"].Value = data.Value;
				if (data.Key != null)
				{
					aMeasuresDataGrid[currentHazardRow].Rows[currentMeasureRow[currentHazardRow]].Cells["MeasureName"].Value = data.Key;
					if (cbHazardMeasures[aComboBox.SelectedIndex].CategoryId > 0)
					{
						aMeasuresDataGrid[currentHazardRow].Rows[currentMeasureRow[currentHazardRow]].Cells["CategoryName"].Value = cbHazardMeasures[aComboBox.SelectedIndex].CategoryName;
					}
					aMeasuresDataGrid[currentHazardRow].Rows[currentMeasureRow[currentHazardRow]].Cells["Legislation"].Value = cbHazardMeasures[aComboBox.SelectedIndex].Legislation;
				}

				aMeasuresDataGrid[currentHazardRow].Rows[currentMeasureRow[currentHazardRow]].Cells["RowChanged"].Value = "True";
				aMeasuresDataGrid[currentHazardRow].NotifyCurrentCellDirty(true);
				aMeasuresDataGrid[currentHazardRow].NotifyCurrentCellDirty(false);
			}
			if (aComboBox.Visible)
			{
				aComboBox.Visible = false;
				aMeasuresDataGrid[currentHazardRow].Focus();
			}
		}
		
		// Responsibles Combobox
		private void aResponsiblesComboBox_SelectedIndexChanged(Object sender, EventArgs e)
		{
			ComboBox aComboBox = (ComboBox)sender;
			int currentHazardRow = Convert.ToInt32(aComboBox.Tag);

			if (responsiblesComboAct)
			{
				if (aComboBox.Visible && aMeasuresDataGrid[currentHazardRow].Rows[currentMeasureRow[currentHazardRow]].Cells["MeasureId"].Value != null && aMeasuresDataGrid[currentHazardRow].Rows[currentMeasureRow[currentHazardRow]].Cells["MeasureName"].Value != null)
				{
					KeyValuePair<string, int> data = (KeyValuePair<string, int>)aComboBox.SelectedItem;
					aMeasuresDataGrid[currentHazardRow].Rows[currentMeasureRow[currentHazardRow]].Cells["ResponsibleId"].Value = data.Value;
					aMeasuresDataGrid[currentHazardRow].Rows[currentMeasureRow[currentHazardRow]].Cells["ResponsibleName"].Value = data.Key;
					aMeasuresDataGrid[currentHazardRow].Rows[currentMeasureRow[currentHazardRow]].Cells["RowChanged"].Value = "True";
					aMeasuresDataGrid[currentHazardRow].NotifyCurrentCellDirty(true);
					aMeasuresDataGrid[currentHazardRow].NotifyCurrentCellDirty(false);
				}
			}
			if (aComboBox.Visible)
			{
				aComboBox.Visible = false;
				aMeasuresDataGrid[currentHazardRow].Focus();
			}
		}
	}
}
