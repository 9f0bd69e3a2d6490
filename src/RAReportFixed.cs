/*
 * Shows one risk assessment as a printable report. On Load it reads the assessment, walks up the
 * company structure to name its area, sector and company, writes the company logo to a temporary
 * file and fills the DataTable fields. It then picks one of four embedded RDLC layouts by
 * parameter count and the extended flag, rewrites column widths in the RDLC text, loads the
 * subreports and sets the data sources and parameters. SetSubDataSource hands those same
 * DataTables to each subreport as the viewer processes it, so it relies on Load having filled the
 * fields first.
 */
using Microsoft.Reporting.WinForms;
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace RAM
{
    public partial class RAReportFixed : Form
    {
        /// <summary>
        /// Primary key of the assessment; every DBHandler query in Load is made with it.
        /// </summary>
        private int RAId;
        /// <summary>
        /// Passed to the report as the OnlyRiskEvaluations parameter, as "True" or "False".
        /// </summary>
        private bool DisplayOnlyRiskEvaluations;
        /// <summary>
        /// Chooses the Extended RDLC variant and is also sent, negated, as the NotExtended
        /// parameter.
        /// </summary>
        private bool ExtendedReport;
        private DataTable raDT;
        /// <summary>
        /// The DataTables are kept as fields, not locals, because SetSubDataSource runs later,
        /// during rendering, and must hand the same tables to the subreports.
        /// </summary>
        private DataTable raHazardsDT;
        private DataTable raFactorsDT;
        private DataTable raMeasuresImplDT;
        private DataTable raMeasuresPendDT;
        private DataTable raEvaluationsDT;
        private DataTable raTaskGenRiskDT;
        /// <summary>
        /// Source of every embedded .rdlc resource read by this form.
        /// </summary>
        Assembly assembly = Assembly.GetExecutingAssembly();

        /// <summary>
        /// The values are stored before InitializeComponent because the Load handler it wires up
        /// reads them when the form is shown.
        /// </summary>
        public RAReportFixed(int raId, bool displayOnlyRiskEvaluations, bool extendedReport)
        {
            RAId = raId;
            DisplayOnlyRiskEvaluations = displayOnlyRiskEvaluations;
            ExtendedReport = extendedReport;
            InitializeComponent();
        }

        /// <summary>
        /// Reads the embedded resource "RAM.&lt;reportName&gt;.rdlc" and registers it under
        /// reportName alone. That name is the ReportPath later compared in SetSubDataSource, so the
        /// two must stay spelled the same.
        /// </summary>
        private void LoadSubreport(string reportName)
        {
            string rdlc = "";
            // A missing resource gives a null stream, and the StreamReader constructor then throws
            // ArgumentNullException.
            using (Stream stream = assembly.GetManifestResourceStream("RAM." + reportName + ".rdlc"))
            {
                using (StreamReader sr = new StreamReader(stream))
                {
                    rdlc = sr.ReadToEnd();
                }
            }
            StringReader rs = new StringReader(rdlc);
            reportViewer1.LocalReport.LoadSubreportDefinition(reportName, rs);
            rs.Close();
        }

        private void RAReportFixed_Load(object sender, EventArgs e)
        {
            // One label per field; the loop near the end fills index 0 to 42 with keys Rep2 to
            // Rep44.
            string[] labels = new string[43];

            // get title part
            RAMTypes.RAType ra = DBHandler.getRA(RAId, Globals.CurrentLanguage, -1, -1);
            // The assessment's section node is the area; its parent is the sector and that node's
            // parent is the company, so exactly three levels are assumed above the assessment.
            RAMTypes.StructureNodeType area = DBHandler.getCompanyNodeByNodeId(ra.SectionId, Globals.CurrentLanguage);
            RAMTypes.StructureNodeType sector = DBHandler.getCompanyNodeByNodeId(area.ParentId, Globals.CurrentLanguage);
            RAMTypes.StructureNodeType company = DBHandler.getCompanyNodeByNodeId(sector.ParentId, Globals.CurrentLanguage);
            RAMTypes.TaskType task = DBHandler.getTask(Globals.CurrentLanguage, ra.TaskId, "");

            // Gives a title such as "Company > Sector > Area > Task (date) - label", with the date
            // in the current culture's short format.
            Text = company.Name + " > " + sector.Name + " > " + area.Name + " > " + task.Name + " (" + ra.RevisionDate.ToShortDateString() + ")" + " - " + Utils.AppLabel("Report", "Rep39");

            // create image of company logo
            string companyLogoPath = "";
            RAMTypes.CompanyDataType companyData = DBHandler.readCompanyData(Globals.CurrentLanguage);
            // Decoding or saving the logo may fail; the exception is swallowed so the report still
            // opens, and LogoPath then carries whatever path was set before the failure.
            try
            {
                if (companyData.ImageStream != null)
                {
                    companyLogoPath = Utils.TempFileName("CompanyLogo.bmp");
                    // An empty path from TempFileName skips the save, leaving the LogoPath
                    // parameter as "File:" alone.
                    if (companyLogoPath != "")
                    {
                        Image.FromStream(companyData.ImageStream).Save(companyLogoPath, ImageFormat.Bmp);
                    }
                }
            }
            catch (Exception)
            {
            }

            // Various datatables
            raDT = DBHandler.getRADataTable(RAId, Globals.CurrentLanguage);
            // Measures are fetched twice from the same query: true gives implemented measures and
            // false gives pending ones.
            raHazardsDT = DBHandler.getRAHazardsDataTable(RAId, Globals.CurrentLanguage);
            raFactorsDT = DBHandler.getRAHazardFactorsDataTable(RAId, Globals.CurrentLanguage);
            raMeasuresImplDT = DBHandler.getRAHazardMeasuresDataTable(RAId, Globals.CurrentLanguage, true);
            raMeasuresPendDT = DBHandler.getRAHazardMeasuresDataTable(RAId, Globals.CurrentLanguage, false);
            raEvaluationsDT = DBHandler.getRARiskEvaluationsDataTable(RAId, Globals.CurrentLanguage);

            // Task generic risk factors and control measures inherited
            raTaskGenRiskDT = DBHandler.getRATaskGenRiskDataTable(RAId, Globals.CurrentLanguage);
            // end of Task generic risk factors and control measures inherited

            // recreating report viwer and removing tablix controls from previous rdlc. A simple clear does not work anymore
            this.reportViewer1.Dispose();
            // The new viewer copies the designer's dock, location, size and name, but none of its
            // data sources, so everything the report needs is set again below.
            this.reportViewer1 = new Microsoft.Reporting.WinForms.ReportViewer();
            this.reportViewer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.reportViewer1.Location = new System.Drawing.Point(0, 0);
            this.reportViewer1.Name = "reportViewer1";
            this.reportViewer1.Size = new System.Drawing.Size(892, 392);
            this.reportViewer1.TabIndex = 0;
            this.Controls.Add(this.reportViewer1);

            // Widths in centimetres: [0] is what is left for the main measure column, [1] is
            // Responsible, [2] stays 0 and [3] is DueDate. A hidden column gets width 0, so its
            // space goes to [0].
            double[] repColWidth = new double[4];
            repColWidth[1] = (Globals.RepRAMeasureVisibleColumns.Contains("Responsible")) ? 1.6d : 0.0d;
            repColWidth[2] = 0.0d;
            repColWidth[3] = (Globals.RepRAMeasureVisibleColumns.Contains("DueDate")) ? 1.6d : 0.0d;
            string rdlcPath = "";
            string tablix2Cols = "";
            // Exactly 2 selects the two-parameter layouts; any other value falls to the
            // three-parameter ones.
            if (Globals.MethodologyParameters == 2)
            {
                if (!ExtendedReport)
                {
                    rdlcPath = "RAM.RepRAFixed2params.rdlc";
                }
                else
                {
                    rdlcPath = "RAM.RepRAFixed2paramsExtended.rdlc";
                }
                // The four variable columns share 7.39898 cm. With both Responsible and DueDate
                // shown, [0] is 7.39898 - 1.6 - 0 - 1.6, about 4.19898 cm; with both hidden, [0]
                // gets the full 7.39898.
                repColWidth[0] = 7.398980d - repColWidth[1] - repColWidth[2] - repColWidth[3];
                // Thirteen columns, of which the seventh to tenth take the computed widths.
                // InvariantCulture keeps a dot as the decimal separator, as the RDLC size values
                // need in any locale.
                tablix2Cols = string.Format("<TablixColumns><TablixColumn><Width>3.6231cm</Width></TablixColumn><TablixColumn><Width>6.85399cm</Width></TablixColumn><TablixColumn><Width>5.01344cm</Width></TablixColumn><TablixColumn><Width>0.8cm</Width></TablixColumn><TablixColumn><Width>0.8cm</Width></TablixColumn><TablixColumn><Width>1.15191cm</Width></TablixColumn><TablixColumn><Width>{0}cm</Width></TablixColumn><TablixColumn><Width>{1}cm</Width></TablixColumn><TablixColumn><Width>{2}cm</Width></TablixColumn><TablixColumn><Width>{3}cm</Width></TablixColumn><TablixColumn><Width>0.8cm</Width></TablixColumn><TablixColumn><Width>0.8cm</Width></TablixColumn><TablixColumn><Width>1.04351cm</Width></TablixColumn></TablixColumns>", Convert.ToString(repColWidth[0], CultureInfo.InvariantCulture), Convert.ToString(repColWidth[1], CultureInfo.InvariantCulture), Convert.ToString(repColWidth[2], CultureInfo.InvariantCulture), Convert.ToString(repColWidth[3], CultureInfo.InvariantCulture));
            }
            else
            {
                if (!ExtendedReport)
                {
                    rdlcPath = "RAM.RepRAFixed3params.rdlc";
                }
                else
                {
                    rdlcPath = "RAM.RepRAFixed3paramsExtended.rdlc";
                }
                // The three-parameter layout leaves 6.54129 cm for these columns, so with both
                // optional columns shown [0] is about 3.34129 cm.
                repColWidth[0] = 6.541290d - repColWidth[1] - repColWidth[2] - repColWidth[3];
                // Fifteen columns, the extra ones holding the third parameter; the eighth to
                // eleventh take the computed widths.
                tablix2Cols = string.Format("<TablixColumns><TablixColumn><Width>3.6231cm</Width></TablixColumn><TablixColumn><Width>6.85399cm</Width></TablixColumn><TablixColumn><Width>4.26846cm</Width></TablixColumn><TablixColumn><Width>0.8cm</Width></TablixColumn><TablixColumn><Width>0.8cm</Width></TablixColumn><TablixColumn><Width>0.8cm</Width></TablixColumn><TablixColumn><Width>1.15191cm</Width></TablixColumn><TablixColumn><Width>{0}cm</Width></TablixColumn><TablixColumn><Width>{1}cm</Width></TablixColumn><TablixColumn><Width>{2}cm</Width></TablixColumn><TablixColumn><Width>{3}cm</Width></TablixColumn><TablixColumn><Width>0.8cm</Width></TablixColumn><TablixColumn><Width>0.8cm</Width></TablixColumn><TablixColumn><Width>0.8cm</Width></TablixColumn><TablixColumn><Width>1.15191cm</Width></TablixColumn></TablixColumns>", Convert.ToString(repColWidth[0], CultureInfo.InvariantCulture), Convert.ToString(repColWidth[1], CultureInfo.InvariantCulture), Convert.ToString(repColWidth[2], CultureInfo.InvariantCulture), Convert.ToString(repColWidth[3], CultureInfo.InvariantCulture));
            }
            string rdlc = "";
            using (Stream stream = assembly.GetManifestResourceStream(rdlcPath))
            {
                using (StreamReader sr = new StreamReader(stream))
                {
                    rdlc = sr.ReadToEnd();
                }
            }

            // Replacement of Tablix column definition in the RDLC
            int start, finish;
            // The search starts at the first occurrence of "Tablix2", so the first column list
            // after that name is replaced, not an earlier tablix's. If "Tablix2" is absent,
            // IndexOf returns -1 and the next IndexOf call throws ArgumentOutOfRangeException.
            start = rdlc.IndexOf("Tablix2");
            start = rdlc.IndexOf("<TablixColumns>", start);
            // finish points just past the closing tag, so the whole column list, opening and
            // closing tags included, is swapped for tablix2Cols.
            finish = rdlc.IndexOf("</TablixColumns>", start) + "</TablixColumns>".Length;
            rdlc = rdlc.Substring(0, start) + tablix2Cols + rdlc.Substring(finish, rdlc.Length - finish);

            //load rdlc
            StringReader rdlcStream = new StringReader(rdlc);
            // Reset clears any earlier definition so that the edited text, not the embedded
            // resource named in the designer, becomes the main report.
            reportViewer1.Reset();
            // Unlike the window title, the date here always uses the fixed day-month-year pattern,
            // whatever the culture.
            this.reportViewer1.LocalReport.DisplayName = company.Name + " - " + sector.Name + " - " + area.Name + " - " + task.Name + ra.RevisionDate.ToString(" (dd-MM-yyyy)");
            reportViewer1.LocalReport.LoadReportDefinition(rdlcStream);
            rdlcStream.Close();

            // Every subreport the main RDLC uses must be registered before rendering; these names
            // are the ReportPath values matched in SetSubDataSource.
            LoadSubreport("RepHazardFactors");
            LoadSubreport("RepHazardMeasuresImpl");

            // The risk evaluation subreports come in matching two- and three-parameter pairs,
            // picked by the same test as the main layout.
            if (Globals.MethodologyParameters == 2)
            {
                LoadSubreport("RepRiskEvaluations12params");
                LoadSubreport("RepRiskEvaluations22params");
            }
            else
            {
                LoadSubreport("RepRiskEvaluations13params");
                LoadSubreport("RepRiskEvaluations23params");
            }

            // The pending-measures subreport is edited rather than loaded through LoadSubreport,
            // so its four columns line up with the variable columns of the main tablix.
            rdlcPath = "RAM.RepHazardMeasuresPend.rdlc";
            rdlc = "";
            using (Stream stream = assembly.GetManifestResourceStream(rdlcPath))
            {
                using (StreamReader sr = new StreamReader(stream))
                {
                    rdlc = sr.ReadToEnd();
                }
            }
            // No anchor is needed here: the first column list in this RDLC is the one replaced.
            start = rdlc.IndexOf("<TablixColumns>");
            finish = rdlc.IndexOf("</TablixColumns>") + "</TablixColumns>".Length;
            // It uses the same four widths as the main tablix, so hidden Responsible or DueDate
            // columns are hidden here too.
            tablix2Cols = string.Format("<TablixColumns><TablixColumn><Width>{0}cm</Width></TablixColumn><TablixColumn><Width>{1}cm</Width></TablixColumn><TablixColumn><Width>{2}cm</Width></TablixColumn><TablixColumn><Width>{3}cm</Width></TablixColumn></TablixColumns>", Convert.ToString(repColWidth[0], CultureInfo.InvariantCulture), Convert.ToString(repColWidth[1], CultureInfo.InvariantCulture), Convert.ToString(repColWidth[2], CultureInfo.InvariantCulture), Convert.ToString(repColWidth[3], CultureInfo.InvariantCulture));
            rdlc = rdlc.Substring(0, start) + tablix2Cols + rdlc.Substring(finish, rdlc.Length - finish);
            // The next Width element indented by eight spaces after the column list is set to the
            // sum of the four widths. The sum always equals the fixed total, 7.39898 or 6.54129
            // cm, whatever columns are shown.
            start = rdlc.IndexOf("        <Width>", finish);
            finish = rdlc.IndexOf("</Width>", start) + "</Width>".Length;
            string width = string.Format("        <Width>{0}cm</Width>", Convert.ToString(repColWidth[0] + repColWidth[1] + repColWidth[2] + repColWidth[3], CultureInfo.InvariantCulture));
            rdlc = rdlc.Substring(0, start) + width + rdlc.Substring(finish, rdlc.Length - finish);
            // A second Width element, indented by two spaces, is found after that point and set to
            // the same total; the replacement keeps the same leading spaces.
            start = rdlc.IndexOf("  <Width>", finish);
            finish = rdlc.IndexOf("</Width>", start) + "</Width>".Length;
            width = string.Format("  <Width>{0}cm</Width>", Convert.ToString(repColWidth[0] + repColWidth[1] + repColWidth[2] + repColWidth[3], CultureInfo.InvariantCulture));
            rdlc = rdlc.Substring(0, start) + width + rdlc.Substring(finish, rdlc.Length - finish);
            rdlcStream = new StringReader(rdlc);
            this.reportViewer1.LocalReport.LoadSubreportDefinition("RepHazardMeasuresPend", rdlcStream);
            rdlcStream.Close();

            // The names given here must match the dataset names declared in the main RDLC. The
            // CompanyData source is fed the assessment table, raDT.
            this.reportViewer1.LocalReport.DataSources.Clear();
            this.reportViewer1.LocalReport.DataSources.Add(new Microsoft.Reporting.WinForms.ReportDataSource("CompanyData", raDT));
            this.reportViewer1.LocalReport.DataSources.Add(new Microsoft.Reporting.WinForms.ReportDataSource("RAHazards", raHazardsDT));
            this.reportViewer1.LocalReport.DataSources.Add(new Microsoft.Reporting.WinForms.ReportDataSource("RAHazardsFactors", raFactorsDT));
            this.reportViewer1.LocalReport.DataSources.Add(new Microsoft.Reporting.WinForms.ReportDataSource("RAHazardsMeasuresImpl", raMeasuresImplDT));
            this.reportViewer1.LocalReport.DataSources.Add(new Microsoft.Reporting.WinForms.ReportDataSource("RAHazardsMeasuresPend", raMeasuresPendDT));
            this.reportViewer1.LocalReport.DataSources.Add(new Microsoft.Reporting.WinForms.ReportDataSource("RATaskGenRisk", raTaskGenRiskDT));
            this.reportViewer1.LocalReport.DataSources.Add(new Microsoft.Reporting.WinForms.ReportDataSource("RARiskEvaluations", raEvaluationsDT));

            // The handler is attached to the new viewer's report, since the recreated viewer has
            // none; it runs each time a subreport instance is processed.
            reportViewer1.LocalReport.SubreportProcessing += new SubreportProcessingEventHandler(SetSubDataSource);
            // Needed so the report can show the logo through the "File:" path passed in LogoPath.
            this.reportViewer1.LocalReport.EnableExternalImages = true;

            // set parameters
            this.reportViewer1.LocalReport.SetParameters(new ReportParameter("OnlyRiskEvaluations", DisplayOnlyRiskEvaluations.ToString()));
            this.reportViewer1.LocalReport.SetParameters(new ReportParameter("NotExtended", (!ExtendedReport).ToString()));
            this.reportViewer1.LocalReport.SetParameters(new ReportParameter("ReportTitle", Utils.AppLabel("OCCUPATIONAL RISK ASSESMENT", "Rep1")));
            this.reportViewer1.LocalReport.SetParameters(new ReportParameter("MethodologyParameters", Globals.MethodologyParameters.ToString()));
            // This flag reads RAMeasureVisibleColumns, while the three that follow and the width
            // code read RepRAMeasureVisibleColumns.
            this.reportViewer1.LocalReport.SetParameters(new ReportParameter("MeasureCategories", (Globals.RAMeasureVisibleColumns.Contains("Category")) ? "1" : "0"));
            this.reportViewer1.LocalReport.SetParameters(new ReportParameter("ShowDueDate", (Globals.RepRAMeasureVisibleColumns.Contains("DueDate")) ? "1" : "0"));
            this.reportViewer1.LocalReport.SetParameters(new ReportParameter("ShowResponsible", (Globals.RepRAMeasureVisibleColumns.Contains("Responsible")) ? "1" : "0"));
            this.reportViewer1.LocalReport.SetParameters(new ReportParameter("ShowLegislation", (Globals.RepRAMeasureVisibleColumns.Contains("Legislation")) ? "1" : "0"));
            for (int i = 0; i < 43; i++)
            {
                // For i = 0 the label is looked up with default "Field 2" and key "Rep2"; for i =
                // 42 with "Field 44" and "Rep44".
                labels[i] = Utils.AppLabel("Field " + (i + 2), "Rep" + (i + 2));
            }
            this.reportViewer1.LocalReport.SetParameters(new ReportParameter("FieldLabels", labels));
            this.reportViewer1.LocalReport.SetParameters(new ReportParameter("PageLabel", Utils.AppLabel("Page", "127")));
            this.reportViewer1.LocalReport.SetParameters(new ReportParameter("PageFromLabel", Utils.AppLabel("of", "128")));
            this.reportViewer1.LocalReport.SetParameters(new ReportParameter("LogoPath", "File:" + companyLogoPath));

            // Print layout shows page-sized pages, which the PageLabel and PageFromLabel
            // parameters are used with.
            reportViewer1.SetDisplayMode(DisplayMode.PrintLayout);
            reportViewer1.RefreshReport();

            // Maximizing comes after RefreshReport, once the report is set up.
            this.WindowState = FormWindowState.Maximized;
        }

        /// <summary>
        /// The viewer raises this for every subreport instance. It drops the first entry already in
        /// e.DataSources, then adds the table that matches the subreport's registered name. The
        /// names given here are matched against the subreport's own datasets, not against the main
        /// report's list. A ReportPath that matches no branch gets no data source from this
        /// handler.
        /// </summary>
        public void SetSubDataSource(object sender, SubreportProcessingEventArgs e)
        {
            //Adding report data must not be repeted
            if (e.DataSources.Count > 0)
            {
                e.DataSources.RemoveAt(0);
            }

            if (e.ReportPath == "RepHazardFactors")
            {
                e.DataSources.Add(new Microsoft.Reporting.WinForms.ReportDataSource("RAHazardsFactors", raFactorsDT));
            }
            else if (e.ReportPath == "RepHazardMeasuresImpl")
            {
                e.DataSources.Add(new Microsoft.Reporting.WinForms.ReportDataSource("RAHazardMeasuresImpl", raMeasuresImplDT));
            }
            else if (e.ReportPath == "RepHazardMeasuresPend")
            {
                e.DataSources.Add(new Microsoft.Reporting.WinForms.ReportDataSource("RAHazardMeasuresPend", raMeasuresPendDT));
            }
            else if (e.ReportPath == "RepRiskEvaluations12params")
            {
                e.DataSources.Add(new Microsoft.Reporting.WinForms.ReportDataSource("RARiskEvaluations", raEvaluationsDT));
            }
            else if (e.ReportPath == "RepRiskEvaluations13params")
            {
                e.DataSources.Add(new Microsoft.Reporting.WinForms.ReportDataSource("RARiskEvaluations", raEvaluationsDT));
            }
            else if (e.ReportPath == "RepRiskEvaluations22params")
            {
                e.DataSources.Add(new Microsoft.Reporting.WinForms.ReportDataSource("RARiskEvaluations", raEvaluationsDT));
            }
            else if (e.ReportPath == "RepRiskEvaluations23params")
            {
                e.DataSources.Add(new Microsoft.Reporting.WinForms.ReportDataSource("RARiskEvaluations", raEvaluationsDT));
            }
        }

        /// <summary>
        /// Renders the whole report to xlsx bytes first, and only then asks for a file name.
        /// Cancelling the dialog just drops the bytes, and FileMode.Create overwrites a file that
        /// already exists.
        /// </summary>
        protected void btnExportExcel_Click(object sender, EventArgs e)
        {
            Warning[] warnings;
            string[] streamIDs;
            string mimeType = string.Empty;
            string encoding = string.Empty;
            string extension = string.Empty;

            //Export the report (byte array) as a Microsoft Excel File (xlsx).
            byte[] bytes = this.reportViewer1.LocalReport.Render("EXCELOPENXML", null, out mimeType, out encoding, out extension, out streamIDs, out warnings);
            string fileName;
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "Excel (*.xlsx)|*.xlsx";
                dialog.DefaultExt = "xlsx";
                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                fileName = dialog.FileName;
            }
            using (FileStream stream = new FileStream(fileName, FileMode.Create))
            {
                //Write the bytes to the file
                stream.Write(bytes, 0, bytes.Length);
                //Close the steam
                stream.Close();
            }
        }

        /// <summary>
        /// Setting Cancel stops the export the viewer was about to perform; the message box then
        /// opens in its place.
        /// </summary>
        private void reportViewer1_ReportExport(object sender, ReportExportEventArgs e)
        {
            e.Cancel = true;
            MessageBox.Show("333");
        }
    }
}
