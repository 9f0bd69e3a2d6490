/*
 * Shows one risk assessment's measures as a print-layout report in a maximized window. The
 * constructor stores the assessment id and two display flags, and the Load handler uses them to
 * query DBHandler, build the window title, save the company logo to a temporary bitmap and replace
 * the designer's viewer with a new ReportViewer. It reads the main and pending-measures report
 * definitions from embedded resources, rewrites their column widths to match the configured
 * visible measure columns, and loads three other subreports unchanged. It then sets the data
 * sources and parameters. While the report renders, SetSubDataSource gives each subreport its data
 * from tables that the Load handler stored in fields.
 */
using System;
using System.Windows.Forms;
using Microsoft.Reporting.WinForms;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.IO;
using System.Globalization;

namespace RAM
{
    public partial class RAReportMeasuresOnly : Form
    {
        /// <summary>
        /// Source of the embedded .rdlc resources read by LoadSubreport and the Load handler.
        /// </summary>
        Assembly assembly = Assembly.GetExecutingAssembly();
        /// <summary>
        /// Overwritten by the constructor before any query uses it.
        /// </summary>
        int RAId = -1;
        bool DisplayOnlyRiskEvaluations = false;
        bool ExtendedReport = false;

        /// <summary>
        /// The tables are fields so that SetSubDataSource, which runs during rendering after Load
        /// has returned, can hand them to the subreports.
        /// </summary>
        DataTable raDT = null;
        DataTable raHazardsDT = null;
        DataTable raFactorsDT = null;
        DataTable raMeasuresImplDT = null;
        DataTable raMeasuresPendDT = null;
        DataTable raTaskGenRiskDT = null;

        /// <summary>
        /// The arguments are stored before InitializeComponent and are read only when the Load
        /// event fires.
        /// </summary>
        public RAReportMeasuresOnly(int raId, bool displayOnlyRiskEvaluations, bool extendedReport)
        {
            RAId = raId;
            DisplayOnlyRiskEvaluations = displayOnlyRiskEvaluations;
            ExtendedReport = extendedReport;
            InitializeComponent();
        }

        /// <summary>
        /// Reads the embedded resource "RAM.&lt;reportName&gt;.rdlc" and registers it under
        /// reportName, which must equal the ReportPath that SetSubDataSource tests. If the resource
        /// is missing, GetManifestResourceStream returns null and the StreamReader constructor
        /// throws ArgumentNullException.
        /// </summary>
        private void LoadSubreport(string reportName)
        {
            string reportContents = "";
            using (Stream stream = assembly.GetManifestResourceStream("RAM." + reportName + ".rdlc"))
                using (StreamReader reader = new StreamReader(stream))
                    reportContents = reader.ReadToEnd();
            StringReader sr = new StringReader(reportContents);
            reportViewer1.LocalReport.LoadSubreportDefinition(reportName, sr);
            sr.Close();
        }

        private void RAReportMeasuresOnly_Load(object sender, EventArgs e)
        {
            string[] FieldLabels = new string[44];

            // Fill report title
            RAMTypes.RAType RAContent = DBHandler.getRA(RAId, Globals.CurrentLanguage, -1, -1);
            // The hierarchy is climbed by ParentId: section, then its parent, then that parent's
            // parent, giving three levels for the title.
            RAMTypes.StructureNodeType Department = DBHandler.getCompanyNodeByNodeId(RAContent.SectionId, Globals.CurrentLanguage);
            RAMTypes.StructureNodeType Division = DBHandler.getCompanyNodeByNodeId(Department.ParentId, Globals.CurrentLanguage);
            RAMTypes.StructureNodeType Workplace = DBHandler.getCompanyNodeByNodeId(Division.ParentId, Globals.CurrentLanguage);
            RAMTypes.TaskType Task = DBHandler.getTask(Globals.CurrentLanguage, RAContent.TaskId, "");
            // ToShortDateString follows the current culture, so the title's date format changes
            // with the user's locale.
            this.Text = Workplace.Name + " > " + Division.Name + " > " + Department.Name + " > " + Task.Name + " (" + RAContent.RevisionDate.ToShortDateString() + ") - " + Utils.AppLabel("Report", "Rep39");

            // Fill Logo
            string LogoPath = "";
            RAMTypes.CompanyDataType company = DBHandler.readCompanyData(Globals.CurrentLanguage);
            // Any failure while decoding or saving the image is swallowed, and the report is still
            // shown.
            try {
                if (company.ImageStream != null) { 
                    LogoPath = Utils.TempFileName("CompanyLogo.bmp");
                    // TempFileName may return an empty string, in which case nothing is saved.
                    if (LogoPath != "") Image.FromStream(company.ImageStream).Save(LogoPath, ImageFormat.Bmp);
                }
            } catch (Exception) { ; }

            // Obtain data for the datasources
            raDT = DBHandler.getRADataTable(RAId, Globals.CurrentLanguage);
            raHazardsDT = DBHandler.getRAHazardsDataTable(RAId, Globals.CurrentLanguage);
            raFactorsDT = DBHandler.getRAHazardFactorsDataTable(RAId, Globals.CurrentLanguage);
            raMeasuresImplDT = DBHandler.getRAHazardMeasuresDataTable(RAId, Globals.CurrentLanguage, true);
            raMeasuresPendDT = DBHandler.getRAHazardMeasuresDataTable(RAId, Globals.CurrentLanguage, false);
            raTaskGenRiskDT = DBHandler.getRATaskGenRiskDataTable(RAId, Globals.CurrentLanguage);
            // Set data source. No use of binding source.

            reportViewer1.Dispose();
            // The new viewer takes the designer's position, size and docking, and it is the one
            // the rest of this method configures.
            reportViewer1 = new ReportViewer();
            reportViewer1.Dock = DockStyle.Fill;
            reportViewer1.Location = new System.Drawing.Point(0, 0);
            reportViewer1.Name = "reportViewer1";
            reportViewer1.Size = new System.Drawing.Size(892, 392);
            reportViewer1.TabIndex = 0;
            Controls.Add(reportViewer1);

            // Load report
            double[] colWidth = new double[] {
                    7 - (Globals.RepRAMeasureVisibleColumns.Contains("Responsible") ? 1.6 : 0),
                    (Globals.RepRAMeasureVisibleColumns.Contains("Responsible") ? 1.6 : 0),
                    0, // Budget removed!
                    (Globals.RepRAMeasureVisibleColumns.Contains("DueDate") ? 1.6 : 0)
                };
            // Widths are in centimetres and share a fixed 7 cm for the measure columns. Example:
            // with Responsible and DueDate both visible, the widths are 1.6, 0 and 1.6, and the
            // measure column gets 7 − 3.2 = 3.8.
            string reportName = "RAM.RepRAMeasuresOnly.rdlc";
            // This overwrites the first element, so its initializer has no lasting effect.
            colWidth[0] = 7 - colWidth[1] - colWidth[2] - colWidth[3];
            // InvariantCulture keeps a dot as the decimal separator inside the XML, whatever the
            // current culture.
            string newTablixColumns = string.Format("<TablixColumns>" +
                    "<TablixColumn><Width>4.7cm</Width></TablixColumn>" +
                    "<TablixColumn><Width>4.7cm</Width></TablixColumn>" +
                    "<TablixColumn><Width>11.7cm</Width></TablixColumn>" +
                    "<TablixColumn><Width>{0}cm</Width></TablixColumn>" +      // Measure
                    "<TablixColumn><Width>{1}cm</Width></TablixColumn>" +      // Responsible
                    "<TablixColumn><Width>{2}cm</Width></TablixColumn>" +      // Budget, removed
                    "<TablixColumn><Width>{3}cm</Width></TablixColumn>" +      // Due date
                "</TablixColumns>",
                Convert.ToString(colWidth[0], CultureInfo.InvariantCulture),
                Convert.ToString(colWidth[1], CultureInfo.InvariantCulture),
                Convert.ToString(colWidth[2], CultureInfo.InvariantCulture),
                Convert.ToString(colWidth[3], CultureInfo.InvariantCulture)
            );

            string reportContents = "";
            using (Stream stream = assembly.GetManifestResourceStream(reportName))
                using (StreamReader reader = new StreamReader(stream))
                    reportContents = reader.ReadToEnd();

            // Replace TablixColumns in rdlc
            int iStart = reportContents.IndexOf("Tablix2");
            // The first column block after the text "Tablix2" is replaced. If that name is absent,
            // the first IndexOf returns −1 and this call throws ArgumentOutOfRangeException.
            iStart = reportContents.IndexOf("<TablixColumns>", iStart);
            int iFin = reportContents.IndexOf("</TablixColumns>", iStart) +
                "</TablixColumns>".Length;
            // The seven columns become three fixed ones (4.7, 4.7 and 11.7 cm) and the four
            // computed measure columns.
            reportContents = reportContents.Substring(0, iStart) + newTablixColumns +
                reportContents.Substring(iFin);

            StringReader sr = new StringReader(reportContents);

            // Reset must come before the definition is loaded, because it clears the viewer's
            // report state.
            reportViewer1.Reset();
            // The date uses a fixed day-month-year pattern with dashes, unlike the
            // culture-dependent date in the window title.
            reportViewer1.LocalReport.DisplayName = Workplace.Name + " - " + Division.Name + " - " + Department.Name + " - " + Task.Name + RAContent.RevisionDate.ToString(" (dd-MM-yyyy)");
            reportViewer1.LocalReport.LoadReportDefinition(sr);
            sr.Close();

            LoadSubreport("RepHazardsOnly");
            LoadSubreport("RepFactorsOnly");
            LoadSubreport("RepHazardMeasuresImplOnlyMeas");

            // Adjust column widths of the pending measures subreport
            reportName = "RAM.RepHazardMeasuresPend.rdlc";
            reportContents = "";
            using (Stream stream = assembly.GetManifestResourceStream(reportName))
                using (StreamReader reader = new StreamReader(stream))
                    reportContents = reader.ReadToEnd();
            // In this subreport, the first column block in the file is the one replaced, with the
            // four computed widths only.
            iStart = reportContents.IndexOf("<TablixColumns>");
            iFin = reportContents.IndexOf("</TablixColumns>") +
                "</TablixColumns>".Length;
            newTablixColumns = string.Format("<TablixColumns>" +
                    "<TablixColumn><Width>{0}cm</Width></TablixColumn>" +
                    "<TablixColumn><Width>{1}cm</Width></TablixColumn>" +
                    "<TablixColumn><Width>{2}cm</Width></TablixColumn>" +
                    "<TablixColumn><Width>{3}cm</Width></TablixColumn>" +
                "</TablixColumns>",
                Convert.ToString(colWidth[0], CultureInfo.InvariantCulture),
                Convert.ToString(colWidth[1], CultureInfo.InvariantCulture),
                Convert.ToString(colWidth[2], CultureInfo.InvariantCulture),
                Convert.ToString(colWidth[3], CultureInfo.InvariantCulture)
            );

            reportContents = reportContents.Substring(0, iStart) + newTablixColumns + reportContents.Substring(iFin);

            // Replace Tablix width
            iStart = reportContents.IndexOf("        <Width>", iFin);
            iFin = reportContents.IndexOf("</Width>", iStart) + "</Width>".Length;
            string newWidth = string.Format("        <Width>{0}cm</Width>",
                Convert.ToString(colWidth[0] + colWidth[1] + colWidth[2] + colWidth[3], CultureInfo.InvariantCulture));
            reportContents = reportContents.Substring(0, iStart) + newWidth + reportContents.Substring(iFin);

            // Replace table width
            iStart = reportContents.IndexOf("  <Width>", iFin);
            iFin = reportContents.IndexOf("</Width>", iStart) + "</Width>".Length;
            newWidth = string.Format("  <Width>{0}cm</Width>",
                Convert.ToString(colWidth[0] + colWidth[1] + colWidth[2] + colWidth[3], CultureInfo.InvariantCulture));
            reportContents = reportContents.Substring(0, iStart) + newWidth + reportContents.Substring(iFin);

            sr = new StringReader(reportContents);
            // It is registered under the name that SetSubDataSource matches.
            reportViewer1.LocalReport.LoadSubreportDefinition("RepHazardMeasuresPend", sr);
            sr.Close();

            // Add data sources
            // First clear datasources since they are in main report as well!
            reportViewer1.LocalReport.DataSources.Clear();
            // The "CompanyData" source receives the assessment table from getRADataTable.
            reportViewer1.LocalReport.DataSources.Add(new ReportDataSource("CompanyData", raDT));
            reportViewer1.LocalReport.DataSources.Add(new ReportDataSource("RAHazards", raHazardsDT));
            reportViewer1.LocalReport.DataSources.Add(new ReportDataSource("RAHazardsFactors", raFactorsDT));
            reportViewer1.LocalReport.DataSources.Add(new ReportDataSource("RAHazardsMeasuresImpl", raMeasuresImplDT));
            reportViewer1.LocalReport.DataSources.Add(new ReportDataSource("RAHazardsMeasuresPend", raMeasuresPendDT));
            reportViewer1.LocalReport.DataSources.Add(new ReportDataSource("RATaskGenRisk", raTaskGenRiskDT));
            reportViewer1.LocalReport.SubreportProcessing += new SubreportProcessingEventHandler(SetSubDataSource);
            // Needed so the report can load the logo from the "File:" path passed in LogoPath.
            reportViewer1.LocalReport.EnableExternalImages = true;

            // Parameters
            reportViewer1.LocalReport.SetParameters(new ReportParameter("OnlyRiskEvaluations", DisplayOnlyRiskEvaluations.ToString()));
            reportViewer1.LocalReport.SetParameters(new ReportParameter("NotExtended", (!ExtendedReport).ToString()));
            reportViewer1.LocalReport.SetParameters(new ReportParameter("ReportTitle", Utils.AppLabel("OCCUPATIONAL RISK ASSESMENT", "Rep44")));
            // The category flag reads RAMeasureVisibleColumns, while the other visibility flags
            // read RepRAMeasureVisibleColumns.
            reportViewer1.LocalReport.SetParameters(new ReportParameter("MeasureCategories", Globals.RAMeasureVisibleColumns.Contains("Category") ? "1" : "0"));
            reportViewer1.LocalReport.SetParameters(new ReportParameter("ShowDueDate", Globals.RepRAMeasureVisibleColumns.Contains("DueDate") ? "1" : "0"));
            reportViewer1.LocalReport.SetParameters(new ReportParameter("ShowResponsible", Globals.RepRAMeasureVisibleColumns.Contains("Responsible") ? "1" : "0"));
            reportViewer1.LocalReport.SetParameters(new ReportParameter("ShowLegislation", Globals.RepRAMeasureVisibleColumns.Contains("Legislation") ? "1" : "0"));

            // Label i gets key "Rep{i+2}" with default text "Field {i+2}". For example, i = 0
            // gives "Rep2" and i = 42 gives "Rep44".
            for (int i = 0; i < 43; i++)
                FieldLabels[i] = Utils.AppLabel(string.Format("Field {0}", (i + 2)), string.Format("Rep{0}", (i + 2)));
            reportViewer1.LocalReport.SetParameters(new ReportParameter("FieldLabels", FieldLabels));

            reportViewer1.LocalReport.SetParameters(new ReportParameter("PageLabel", Utils.AppLabel("Page", "127")));
            reportViewer1.LocalReport.SetParameters(new ReportParameter("PageFromLabel", Utils.AppLabel("of", "128")));
            reportViewer1.LocalReport.SetParameters(new ReportParameter("LogoPath", "File:" + LogoPath));

            reportViewer1.SetDisplayMode(DisplayMode.PrintLayout);
            reportViewer1.RefreshReport();

            WindowState = FormWindowState.Maximized;
        }

        /// <summary>
        /// Runs once for each subreport instance during rendering. It drops only the first data
        /// source passed in, then adds the table that matches the subreport's ReportPath. The names
        /// added here ("RAHazardMeasuresImpl", "RAHazardMeasuresPend") must match the dataset names
        /// inside the subreport definitions. A path matching none of the four cases is left with
        /// the remaining sources only.
        /// </summary>
        public void SetSubDataSource(object sender, SubreportProcessingEventArgs e)
        {
            // Remove main data source, which is inherited
            if (e.DataSources.Count > 0)
                e.DataSources.RemoveAt(0);
            // The ReportPath values are the names given to LoadSubreportDefinition in the Load
            // handler.
            if (e.ReportPath == "RepHazardsOnly")
                e.DataSources.Add(new ReportDataSource("RAHazards", raHazardsDT));
            else if (e.ReportPath == "RepFactorsOnly")
                e.DataSources.Add(new ReportDataSource("RAHazardsFactors", raFactorsDT));
            else if (e.ReportPath == "RepHazardMeasuresImplOnlyMeas")
                e.DataSources.Add(new ReportDataSource("RAHazardMeasuresImpl", raMeasuresImplDT));
            else if (e.ReportPath == "RepHazardMeasuresPend")
                    e.DataSources.Add(new ReportDataSource("RAHazardMeasuresPend", raMeasuresPendDT));
        }

    }
}
