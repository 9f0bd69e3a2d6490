/*
 * Builds an Excel prevention and protection plan for the current risk assessment, one table row
 * per run of consecutive evaluation entries sharing a position and hazard. The method starts Excel
 * through COM interop, writes a merged title and an eleven-column header, then reads the
 * assessment's evaluation positions sorted by position name. Measures for each position and hazard
 * pair go into four category lists, which are written as one row and cleared when the pair
 * changes, and written once more after the loop for the last pair. On success Excel is made
 * visible with the unsaved workbook. A failure while building the sheet closes the workbook and
 * quits Excel before the error reaches the outer handler's message box.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using static RAM.RAMTypes;

#endregion

namespace RAM
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// The Excel instance stays open and visible for the user on success; it is closed and
        /// released only in the inner failure path.
        /// </summary>
        private void C2PPPReport()
        {
            // Any failure, including starting Excel, ends with the wait cursor reset and the error
            // shown.
            try
            {
                Microsoft.Office.Interop.Excel.Application objApp = new Microsoft.Office.Interop.Excel.Application();
                Workbook workbook = objApp.Workbooks.Add(XlWBATemplate.xlWBATWorksheet);
                // The workbook was created from the single-worksheet template in a fresh Excel
                // instance, so its first sheet is the only sheet written to.
                dynamic objSheet = objApp.Workbooks[1].Sheets[1];
                try
                {
                    objSheet.Name = Utils.AppLabel("PPP", "C2-15");
                    // Excel footer codes, page number over total pages.
                    objSheet.PageSetup.CenterFooter = "&P/&N";
                    objSheet.Rows[2].RowHeight = 22.12;
                    // Widths for columns A to K, one for each of the eleven header cells written
                    // in row 3.
                    objSheet.Columns["A"].ColumnWidth = 3.804878048780488;
                    objSheet.Columns["B"].ColumnWidth = 13.658536585365853;
                    objSheet.Columns["C"].ColumnWidth = 20.34146341463415;
                    objSheet.Columns["D"].ColumnWidth = 19.51219512195122;
                    objSheet.Columns["E"].ColumnWidth = 19.51219512195122;
                    objSheet.Columns["F"].ColumnWidth = 19.51219512195122;
                    objSheet.Columns["G"].ColumnWidth = 19.51219512195122;
                    objSheet.Columns["H"].ColumnWidth = 29.365853658536587;
                    objSheet.Columns["I"].ColumnWidth = 21.902439024390247;
                    objSheet.Columns["J"].ColumnWidth = 12.731707317073171;
                    objSheet.Columns["K"].ColumnWidth = 11.658536585365855;
                    objSheet.Rows[2].Font.Bold = true;
                    objSheet.Rows[3].Font.Bold = true;
                    // The title in row 2 spans columns F and G, merged before the text is written
                    // into the top-left cell F2.
                    objSheet.Range[objSheet.Cells[2, 6], objSheet.Cells[2, 7]].Merge();
                    objSheet.Cells[2, 6] = Utils.AppLabel("PREVENTION and PROTECTION PLAN", "C2-2");
                    objSheet.Cells[3, 1] = Utils.AppLabel("No crt.", "C2-3");
                    objSheet.Cells[3, 2] = Utils.AppLabel("Workplace / Position", "C2-4");
                    objSheet.Cells[3, 3] = Utils.AppLabel("Hazardous Factors", "C2-5");
                    objSheet.Cells[3, 4] = Utils.AppLabel("Technical measures", "C2-6");
                    objSheet.Cells[3, 5] = Utils.AppLabel("Orgazinational measures", "C2-7");
                    objSheet.Cells[3, 6] = Utils.AppLabel("Hygienic - sanitary measures", "C2-8");
                    objSheet.Cells[3, 7] = Utils.AppLabel("Other measures", "C2-9");
                    objSheet.Cells[3, 8] = Utils.AppLabel("Actions taken in order to achieve the measure", "C2-10");
                    objSheet.Cells[3, 9] = Utils.AppLabel("Deadline", "C2-11");
                    objSheet.Cells[3, 10] = Utils.AppLabel("Responsible person", "C2-12");
                    objSheet.Cells[3, 11] = Utils.AppLabel("Observations", "C2-13");
                    objSheet.Cells[2, 6].HorizontalAlignment = XlHAlign.xlHAlignCenter;
                    objSheet.Cells[2, 6].VerticalAlignment = XlVAlign.xlVAlignCenter;

                    // Header cells wrap and are centred both ways so long labels stay readable in
                    // the narrow columns.
                    Range headerRange = objSheet.Range[objSheet.Cells[3, 1], objSheet.Cells[3, 11]];
                    headerRange.HorizontalAlignment = XlHAlign.xlHAlignCenter;
                    headerRange.WrapText = true;
                    headerRange.VerticalAlignment = XlVAlign.xlVAlignCenter;

                    // Starts on the header row; each written group increments it first, so the
                    // first data row is 4 and its serial number in column A is 4 - 3 = 1.
                    int sheetRow = 3;
                    Collection<RARiskEvaluationPositionType> raRiskEvaluationPositions = DBHandler.readRARiskEvaluationPositions(currentRAId, Globals.CurrentLanguage, "");
                    int positionId = 0;
                    string positionName = "";
                    int hazardId = 0;
                    string hazardName = "";
                    // Four parallel lists per field, index 0 to 3 for measure categories 1 to 4;
                    // position j in all four lists describes the same measure, since every measure
                    // adds to all of them together.
                    List<List<string>> measureNames = new List<List<string>>();
                    List<List<string>> measureActions = new List<List<string>>();
                    List<List<string>> measureDeadlines = new List<List<string>>();
                    List<List<string>> measureResponsibles = new List<List<string>>();
                    Range tableRange;
                    for (int index = 0; index < 4; ++index)
                    {
                        measureNames.Add(new List<string>());
                        measureActions.Add(new List<string>());
                        measureDeadlines.Add(new List<string>());
                        measureResponsibles.Add(new List<string>());
                    }
                    // Numbering runs on across all four categories within a row, e.g. two
                    // technical and one organizational measure give 1 and 2 in column D and 3 in
                    // column E.
                    int measureNumber = 0;
                    // Sorting by position name keeps entries of one position together, and a group
                    // ends wherever the position or hazard id changes between neighbouring
                    // entries.
                    foreach (RARiskEvaluationPositionType evaluationPositionType in raRiskEvaluationPositions.OrderBy<RARiskEvaluationPositionType, string>(h => h.PositionName))
                    {
                        // The && binds tighter than ||, so this writes the previous group when
                        // either id changed and a previous id exists; on the first entry both ids
                        // are still 0 and nothing is written. E.g. entries (P1,H1) then (P1,H2):
                        // at the second, hazard 1 differs from 2 and is above 0, so the P1/H1 row
                        // is written.
                        if (positionId != evaluationPositionType.PositionId && positionId > 0 || hazardId != evaluationPositionType.HazardId && hazardId > 0)
                        {
                            ++sheetRow;
                            objSheet.Cells[sheetRow, 1] = sheetRow - 3;
                            objSheet.Cells[sheetRow, 2] = positionName;
                            objSheet.Cells[sheetRow, 3] = hazardName;
                            measureNumber = 0;
                            string actionsText = "";
                            string deadlinesText = "";
                            string responsiblesText = "";
                            for (int index = 0; index < 4; ++index)
                            {
                                string measuresText = "";
                                for (int j = 0; j < measureNames[index].Count; ++j)
                                {
                                    ++measureNumber;
                                    // Measures of one category are separated by line breaks inside
                                    // one cell, shown as lines by the wrap text set later.
                                    measuresText = measuresText + (measuresText != "" ? Environment.NewLine : "") + measureNumber + ". " + measureNames[index][j];
                                    // Empty or null actions are skipped but keep their measure's
                                    // number, so column H may read "1. ..." then "3. ..." to stay
                                    // matched to the measures.
                                    if (measureActions[index][j] != null && measureActions[index][j] != "")
                                        actionsText = actionsText + (actionsText != "" ? Environment.NewLine : "") + measureNumber + ". " + measureActions[index][j];
                                    if (measureDeadlines[index][j] != null && measureDeadlines[index][j] != "")
                                        deadlinesText = deadlinesText + (deadlinesText != "" ? Environment.NewLine : "") + measureNumber + ". " + measureDeadlines[index][j];
                                    if (measureResponsibles[index][j] != null && measureResponsibles[index][j] != "")
                                        responsiblesText = responsiblesText + (responsiblesText != "" ? Environment.NewLine : "") + measureNumber + ". " + measureResponsibles[index][j];
                                }
                                // Category index 0 to 3 maps to columns D to G: technical,
                                // organizational, hygienic-sanitary and other measures.
                                objSheet.Cells[sheetRow, 4 + index] = measuresText;
                            }
                            objSheet.Cells[sheetRow, 8] = actionsText;
                            objSheet.Cells[sheetRow, 9] = deadlinesText;
                            objSheet.Cells[sheetRow, 10] = responsiblesText;
                            // Clearing must come before the measures of the new group are added
                            // further down in this same iteration, or they would be lost or mixed
                            // with the old row.
                            for (int index = 0; index < 4; ++index)
                            {
                                measureNames[index].Clear();
                                measureActions[index].Clear();
                                measureDeadlines[index].Clear();
                                measureResponsibles[index].Clear();
                            }
                        }
                        // Measures are added once per group to the current group's lists, which
                        // are written and cleared when the group changes.
                        if (positionId != evaluationPositionType.PositionId || hazardId != evaluationPositionType.HazardId)
                            foreach (RAHazardMeasureType hazardMeasure in DBHandler.readRAHazardMeasures(currentRAId, evaluationPositionType.HazardId, Globals.CurrentLanguage, ""))
                            {
                                // Categories outside 1 to 4 are dropped, which also keeps the list
                                // index in range.
                                if (hazardMeasure.CategoryId >= 1 && hazardMeasure.CategoryId <= 4)
                                {
                                    measureNames[hazardMeasure.CategoryId - 1].Add(hazardMeasure.MeasureName);
                                    measureActions[hazardMeasure.CategoryId - 1].Add(hazardMeasure.Comments);
                                    measureDeadlines[hazardMeasure.CategoryId - 1].Add(hazardMeasure.Deadline);
                                    measureResponsibles[hazardMeasure.CategoryId - 1].Add(hazardMeasure.ResponsibleName);
                                }
                            }
                        // The current entry becomes the previous group for the next comparison and
                        // supplies the names written for the final row after the loop.
                        positionId = evaluationPositionType.PositionId;
                        positionName = evaluationPositionType.PositionName;
                        hazardId = evaluationPositionType.HazardId;
                        hazardName = evaluationPositionType.HazardName;
                    }
                    // The last group is never followed by a change, so it is written here; with no
                    // entries at all the table holds only the header row.
                    if (raRiskEvaluationPositions.Count > 0)
                    {
                        ++sheetRow;
                        objSheet.Cells[sheetRow, 1] = sheetRow - 3;
                        objSheet.Cells[sheetRow, 2] = positionName;
                        objSheet.Cells[sheetRow, 3] = hazardName;
                        measureNumber = 0;
                        string actionsText = "";
                        string deadlinesText = "";
                        string responsiblesText = "";
                        for (int index = 0; index < 4; ++index)
                        {
                            string measuresText = "";
                            for (int j = 0; j < measureNames[index].Count; ++j)
                            {
                                ++measureNumber;
                                // Same row layout and numbering as the write inside the loop.
                                measuresText = measuresText + (measuresText != "" ? Environment.NewLine : "") + measureNumber.ToString() + ". " + measureNames[index][j];
                                if (measureActions[index][j] != null && measureActions[index][j] != "")
                                    actionsText = actionsText + (actionsText != "" ? Environment.NewLine : "") + measureNumber.ToString() + ". " + measureActions[index][j];
                                if (measureDeadlines[index][j] != null && measureDeadlines[index][j] != "")
                                    deadlinesText = deadlinesText + (deadlinesText != "" ? Environment.NewLine : "") + measureNumber.ToString() + ". " + measureDeadlines[index][j];
                                if (measureResponsibles[index][j] != null && measureResponsibles[index][j] != "")
                                    responsiblesText = responsiblesText + (responsiblesText != "" ? Environment.NewLine : "") + measureNumber.ToString() + ". " + measureResponsibles[index][j];
                            }
                            objSheet.Cells[sheetRow, 4 + index] = measuresText;
                        }
                        objSheet.Cells[sheetRow, 8] = actionsText;
                        objSheet.Cells[sheetRow, 9] = deadlinesText;
                        objSheet.Cells[sheetRow, 10] = responsiblesText;
                    }
                    objSheet.Rows[2].Font.Name = "Arial";
                    objSheet.Rows[2].Font.Size = 8;
                    // Spans the header row to the last written row, so with no data it covers only
                    // row 3.
                    tableRange = objSheet.Range[objSheet.Cells[3, 1], objSheet.Cells[sheetRow, 11]];
                    tableRange.Font.Name = "Arial";
                    tableRange.Font.Size = 8;
                    // The outline is first drawn thin, then every edge and inner line is set thick
                    // below, so the finished grid is uniformly thick.
                    tableRange.Cells.BorderAround(XlLineStyle.xlContinuous, XlBorderWeight.xlThin, XlColorIndex.xlColorIndexAutomatic, Type.Missing);
                    tableRange.Cells.Borders[XlBordersIndex.xlInsideHorizontal].LineStyle = XlLineStyle.xlContinuous;
                    tableRange.Cells.Borders[XlBordersIndex.xlInsideVertical].LineStyle = XlLineStyle.xlContinuous;
                    tableRange.Cells.Borders[XlBordersIndex.xlInsideHorizontal].Weight = XlBorderWeight.xlThick;
                    tableRange.Cells.Borders[XlBordersIndex.xlInsideVertical].Weight = XlBorderWeight.xlThick;
                    tableRange.Cells.Borders[XlBordersIndex.xlEdgeTop].Weight = XlBorderWeight.xlThick;
                    tableRange.Cells.Borders[XlBordersIndex.xlEdgeBottom].Weight = XlBorderWeight.xlThick;
                    tableRange.Cells.Borders[XlBordersIndex.xlEdgeLeft].Weight = XlBorderWeight.xlThick;
                    tableRange.Cells.Borders[XlBordersIndex.xlEdgeRight].Weight = XlBorderWeight.xlThick;
                    // Centres the whole column A, including the serial numbers.
                    objSheet.Columns["A"].HorizontalAlignment = XlHAlign.xlHAlignCenter;
                    tableRange.WrapText = true;
                    tableRange.VerticalAlignment = XlVAlign.xlVAlignCenter;
                }
                catch (Exception)
                {
                    ((_Workbook)workbook).Close(0, Type.Missing, Type.Missing);
                    // The workbook is closed without saving, then Excel is quit and released, so a
                    // failed report leaves no hidden Excel instance behind.
                    Marshal.ReleaseComObject(workbook);
                    objApp.Application.Quit();
                    objApp.Quit();
                    Marshal.ReleaseComObject(objApp);
                    Cursor.Current = Cursors.Default;
                    // Rethrowing passes the error to the outer handler, which shows its message.
                    throw;
                }
                // The cursor is reset before Excel takes the foreground.
                Cursor.Current = Cursors.Default;
                // Showing Excel hands the unsaved workbook to the user, who decides whether to
                // save it.
                objApp.Visible = true;
            }
            catch (Exception ex)
            {
                // Also reached when Excel cannot be started, in which case there is nothing to
                // close.
                Cursor.Current = Cursors.Default;
                MessageBox.Show(ex.Message, Utils.AppMessage("RAM"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
