/*
 * Builds a risk-assessment report for on-screen viewing and PDF export, and handles the
 * context-menu actions of the company structure tree. runReport loads the assessment's tables into
 * form fields and recreates the viewer control. It patches column widths into embedded RDLC
 * templates based on the methodology's parameter count and the visible measure columns, then sets
 * data sources and parameters. SetSubDataSource, hooked to subreport processing, feeds subreports
 * from those same fields during processing, so runReport must fill them first. CreateRAPDF renders
 * that report to PDF bytes, which MenuReviseRAHandler stores as a revision before revising the
 * assessment, while the insert, edit and delete handlers act on selectedNode, write through
 * DBHandler and then patch or rebuild the tree.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Media;
using System.Net.Mail;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
using Microsoft.Reporting.WinForms;
using RAM.Properties;
using static RAM.RAMTypes;
using Application = System.Windows.Forms.Application;
using Control = System.Windows.Forms.Control;
using Cursor = System.Windows.Forms.Cursor;
using DataGridView = System.Windows.Forms.DataGridView;
using DataGridViewColumn = System.Windows.Forms.DataGridViewColumn;
using DataGridViewSelectionMode = System.Windows.Forms.DataGridViewSelectionMode;
using DataGridViewTextBoxColumn = System.Windows.Forms.DataGridViewTextBoxColumn;
using Padding = System.Windows.Forms.Padding;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;
using Task = System.Threading.Tasks.Task;
using Timer = System.Windows.Forms.Timer;
using TreeNode = System.Windows.Forms.TreeNode;

namespace RAM
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Rebuilds the report for assessment raId in language lang. The tables are stored in form
        /// fields rather than locals because SetSubDataSource reads them later, when the engine
        /// processes each subreport.
        /// </summary>
        void runReport(int raId, string lang)
        {
            // Holds 43 translated labels, passed together as the multi-value FieldLabels
            // parameter; the loop further down fills every slot.
            string[] repLabels = new string[43];

            //Data
            this.raDT = DBHandler.getRADataTable(raId, lang);
            this.raHazardsDT = DBHandler.getRAHazardsDataTable(raId, lang);
            this.raFactorsDT = DBHandler.getRAHazardFactorsDataTable(raId, lang);
            // Measures are fetched twice with the boolean flag: the true result feeds the
            // implemented-measures sources and the false result feeds the pending-measures
            // sources.
            this.raMeasuresImplDT = DBHandler.getRAHazardMeasuresDataTable(raId, lang, true);
            this.raMeasuresPendDT = DBHandler.getRAHazardMeasuresDataTable(raId, lang, false);
            this.raEvaluationsDT = DBHandler.getRARiskEvaluationsDataTable(raId, lang);
            this.raTaskGenRiskDT = DBHandler.getRATaskGenRiskDataTable(raId, lang);

            //Report
            this.reportViewer1.Dispose();
            // reportViewer1
            this.reportViewer1 = new Microsoft.Reporting.WinForms.ReportViewer();
            // The old viewer was disposed and a new one created, so each run starts with a control
            // holding no earlier definition, data sources or SubreportProcessing handler; the new
            // one fills the form and is added to its controls.
            this.reportViewer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.reportViewer1.Location = new System.Drawing.Point(0, 0);
            this.reportViewer1.Name = "reportViewer1";
            this.reportViewer1.Size = new System.Drawing.Size(892, 392);
            this.reportViewer1.TabIndex = 0;
            this.Controls.Add(this.reportViewer1);

            // Widths in centimetres of the four measure columns. Index 0 gets the width the others
            // leave, 1 and 3 follow the Responsible and DueDate visibility settings, and 2 is set
            // to zero.
            double[] columWidths = new double[4]{0,0,0,0};
            if (Globals.RepRAMeasureVisibleColumns.Contains("Responsible"))
                columWidths[1] = 1.6;
            else
                columWidths[1] = 0.0;
            columWidths[2] = 0.0;
            if (Globals.RepRAMeasureVisibleColumns.Contains("DueDate"))
                columWidths[3] = 1.6;
            else
                columWidths[3] = 0.0;

            //Dependiendo de la cantidad de parámetros de evaluación cargar un rdlc u otro.
            string file = "";
            string strColWidths = "";
            // A value of 2 selects the two-parameter template; any other value selects the
            // three-parameter one. The four measure columns share a fixed total (7.39898 cm here,
            // 6.54129 cm otherwise). With Responsible and DueDate both shown, column 0 gets
            // 7.39898 - 1.6 - 0 - 1.6 ≈ 4.19898 cm. With neither shown, it gets the full 7.39898
            // cm.
            if (Globals.MethodologyParameters == 2)
            {
                file = "RAM.RepRAFixed2params.rdlc";
                columWidths[0] = 7.39898 - columWidths[1] - columWidths[2] - columWidths[3];
                // Replacement column list for the main table: 13 columns, fixed widths around the
                // four computed ones. InvariantCulture keeps a dot decimal separator, so a
                // comma-decimal locale cannot turn 4.19898 into 4,19898cm inside the definition.
                strColWidths = "<TablixColumns><TablixColumn><Width>3.6231cm</Width></TablixColumn><TablixColumn><Width>6.85399cm</Width></TablixColumn><TablixColumn><Width>5.01344cm</Width></TablixColumn><TablixColumn><Width>0.8cm</Width></TablixColumn><TablixColumn><Width>0.8cm</Width></TablixColumn><TablixColumn><Width>1.15191cm</Width></TablixColumn><TablixColumn><Width>" + Convert.ToString(columWidths[0], CultureInfo.InvariantCulture) + "cm</Width></TablixColumn><TablixColumn><Width>" + Convert.ToString(columWidths[1], CultureInfo.InvariantCulture) + "cm</Width></TablixColumn><TablixColumn><Width>" + Convert.ToString(columWidths[2], CultureInfo.InvariantCulture) + "cm</Width></TablixColumn><TablixColumn><Width>" + Convert.ToString(columWidths[3], CultureInfo.InvariantCulture) + "cm</Width></TablixColumn><TablixColumn><Width>0.8cm</Width></TablixColumn><TablixColumn><Width>0.8cm</Width></TablixColumn><TablixColumn><Width>1.04351cm</Width></TablixColumn></TablixColumns>";
            }
            else
            {
                file = "RAM.RepRAFixed3params.rdlc";
                columWidths[0] = 6.54129 - columWidths[1] - columWidths[2] - columWidths[3];
                // The three-parameter list has 15 columns: one extra fixed 0.8 cm column before
                // the measure columns and one after them. The tail ends in 1.15191 cm instead of
                // 1.04351 cm.
                strColWidths = "<TablixColumns><TablixColumn><Width>3.6231cm</Width></TablixColumn><TablixColumn><Width>6.85399cm</Width></TablixColumn><TablixColumn><Width>4.26846cm</Width></TablixColumn><TablixColumn><Width>0.8cm</Width></TablixColumn><TablixColumn><Width>0.8cm</Width></TablixColumn><TablixColumn><Width>0.8cm</Width></TablixColumn><TablixColumn><Width>1.15191cm</Width></TablixColumn><TablixColumn><Width>" + Convert.ToString(columWidths[0], CultureInfo.InvariantCulture) + "cm</Width></TablixColumn><TablixColumn><Width>" + Convert.ToString(columWidths[1], CultureInfo.InvariantCulture) + "cm</Width></TablixColumn><TablixColumn><Width>" + Convert.ToString(columWidths[2], CultureInfo.InvariantCulture) + "cm</Width></TablixColumn><TablixColumn><Width>" + Convert.ToString(columWidths[3], CultureInfo.InvariantCulture) + "cm</Width></TablixColumn><TablixColumn><Width>0.8cm</Width></TablixColumn><TablixColumn><Width>0.8cm</Width></TablixColumn><TablixColumn><Width>0.8cm</Width></TablixColumn><TablixColumn><Width>1.15191cm</Width></TablixColumn></TablixColumns>";
            }

            string template = "";
            // The definition is read as text from an embedded resource of this.assembly, so its
            // XML can be edited as a string before the viewer loads it.
            using (Stream reader = this.assembly.GetManifestResourceStream(file))
            {
                using (StreamReader sr = new StreamReader(reader))
                {
                    template = sr.ReadToEnd();
                }
            }

            //Modificamos el número de columnas en caso que el usuario haya eliminado alguna.
            int pos0 = template.IndexOf("Tablix2");
            // Finds the first TablixColumns block after the first occurrence of "Tablix2", so only
            // that table's column list is replaced. pos2 points just past the closing tag, and
            // everything from pos1 to pos2 is swapped for strColWidths.
            int pos1 = template.IndexOf("<TablixColumns>", pos0);
            int pos2 = template.IndexOf("</TablixColumns>", pos1) + "</TablixColumns>".Length;
            template = template.Substring(0, pos1) + strColWidths + template.Substring(pos2);

            // Reset clears the viewer's local report before the patched definition is loaded from
            // the in-memory string.
            TextReader tr = new StringReader(template);
            this.reportViewer1.Reset();
            this.reportViewer1.LocalReport.LoadReportDefinition(tr);
            tr.Close();

            //Subinformes
            LoadSubreport("RepHazardFactors");
            // Subreports are loaded by name through LoadSubreport; the risk-evaluation pair chosen
            // here follows the same parameter count that picked the main template.
            LoadSubreport("RepHazardMeasuresImpl");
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

            //Pendientes
            file = "RAM.RepHazardMeasuresPend.rdlc";
            // The pending-measures subreport is read here instead of through LoadSubreport because
            // its widths are patched too, using the same four widths computed for the main table.
            template = "";
            using (Stream reader = this.assembly.GetManifestResourceStream(file))
            {
                using (StreamReader sr = new StreamReader(reader))
                {
                    template = sr.ReadToEnd();
                }
            }
            // In this template the first TablixColumns block is replaced outright, with only the
            // four measure columns.
            pos0 = template.IndexOf("<TablixColumns>");
            pos2 = template.IndexOf("</TablixColumns>") + "</TablixColumns>".Length;
            strColWidths = "<TablixColumns><TablixColumn><Width>" + Convert.ToString(columWidths[0], CultureInfo.InvariantCulture) + "cm</Width></TablixColumn><TablixColumn><Width>" + Convert.ToString(columWidths[1], CultureInfo.InvariantCulture) + "cm</Width></TablixColumn><TablixColumn><Width>" + Convert.ToString(columWidths[2], CultureInfo.InvariantCulture) + "cm</Width></TablixColumn><TablixColumn><Width>" + Convert.ToString(columWidths[3], CultureInfo.InvariantCulture) + "cm</Width></TablixColumn></TablixColumns>";
            template = template.Substring(0, pos0) + strColWidths + template.Substring(pos2);
            // Two later Width elements, found by their leading indentation (eight spaces, then
            // two) and searched forward from pos2, are set to the sum of the four widths. That sum
            // equals the fixed total up to rounding: 7.39898 cm in the two-parameter case.
            pos1 = template.IndexOf("        <Width>", pos2);
            pos2 = template.IndexOf("</Width>", pos1) + "</Width>".Length;
            strColWidths = "        <Width>" + Convert.ToString(columWidths[0] + columWidths[1] + columWidths[2] + columWidths[3], CultureInfo.InvariantCulture) + "cm</Width>";
            template = template.Substring(0, pos1) + strColWidths + template.Substring(pos2);
            pos1 = template.IndexOf("  <Width>", pos2);
            pos2 = template.IndexOf("</Width>", pos1) + "</Width>".Length;
            strColWidths = "  <Width>" + Convert.ToString(columWidths[0] + columWidths[1] + columWidths[2] + columWidths[3], CultureInfo.InvariantCulture) + "cm</Width>";
            template = template.Substring(0, pos1) + strColWidths + template.Substring(pos2);

            tr = new StringReader(template);
            this.reportViewer1.LocalReport.LoadSubreportDefinition("RepHazardMeasuresPend", tr);
            tr.Close();

            // Each table is registered under a name; ReportDataSource binds by name, so these must
            // match the dataset names declared in the report definitions.
            this.reportViewer1.LocalReport.DataSources.Clear();

            ReportDataSource rds = new ReportDataSource("CompanyData", this.raDT);
            this.reportViewer1.LocalReport.DataSources.Add(rds);
            rds = new ReportDataSource("RAHazards", this.raHazardsDT);
            this.reportViewer1.LocalReport.DataSources.Add(rds);
            rds = new ReportDataSource("RAHazardsFactors", this.raFactorsDT);
            this.reportViewer1.LocalReport.DataSources.Add(rds);
            rds = new ReportDataSource("RAHazardsMeasuresImpl", this.raMeasuresImplDT);
            this.reportViewer1.LocalReport.DataSources.Add(rds);
            rds = new ReportDataSource("RAHazardsMeasuresPend", this.raMeasuresPendDT);
            this.reportViewer1.LocalReport.DataSources.Add(rds);
            rds = new ReportDataSource("RATaskGenRisk", this.raTaskGenRiskDT);
            this.reportViewer1.LocalReport.DataSources.Add(rds);
            rds = new ReportDataSource("RARiskEvaluations", this.raEvaluationsDT);
            this.reportViewer1.LocalReport.DataSources.Add(rds);

            // External images must be enabled because the logo is passed below as a file path, not
            // as embedded data.
            reportViewer1.LocalReport.EnableExternalImages = true;

            //Parámetros
            Collection<LanguageType> tmpLangsCollection = new Collection<LanguageType>();
            Dictionary<string, string> tmpLangDefDict = new Dictionary<string, string>();
            Dictionary<string, string> tmpDenomDict = new Dictionary<string, string>();
            // Language definitions are read for lang, not for the UI language, so report labels
            // come out in the report's language.
            ReadLangFile(lang, out tmpLangsCollection,
                out tmpLangDefDict,
                out tmpDenomDict);
            // Slot i reads key "Rep" + (i + 2) with default "Field " + (i + 2). Slot 0 uses Rep2 /
            // "Field 2" and slot 42 uses Rep44 / "Field 44".
            for (int i = 0; i < 43; i++)
            {
                repLabels[i] = Utils.AppLabel("Field " + (i + 2).ToString(CultureInfo.InvariantCulture), "Rep" +
                                              (i + 2).ToString(CultureInfo.InvariantCulture), tmpLangDefDict);
            }
            // Flags are passed as strings: booleans through Convert.ToString ("False", "True") and
            // visibility switches as "1" or "0".
            reportViewer1.LocalReport.SetParameters(new ReportParameter("OnlyRiskEvaluations",
                Convert.ToString(false, CultureInfo.InvariantCulture)));
            reportViewer1.LocalReport.SetParameters(new ReportParameter("NotExtended",
                Convert.ToString(true, CultureInfo.InvariantCulture)));
            reportViewer1.LocalReport.SetParameters(new ReportParameter("ReportTitle",
                Utils.AppLabel("OCCUPATIONAL RISK ASSESMENT", "Rep1", tmpLangDefDict)));
            reportViewer1.LocalReport.SetParameters(new ReportParameter("MethodologyParameters",
                Convert.ToString(Globals.MethodologyParameters, CultureInfo.InvariantCulture)));
            // MeasureCategories reads RAMeasureVisibleColumns, while the Show* switches below read
            // RepRAMeasureVisibleColumns.
            reportViewer1.LocalReport.SetParameters(new ReportParameter("MeasureCategories",
                Globals.RAMeasureVisibleColumns.Contains("Category") ? "1" : "0"));
            reportViewer1.LocalReport.SetParameters(new ReportParameter("ShowDueDate",
                Globals.RepRAMeasureVisibleColumns.Contains("DueDate") ? "1" : "0"));
            reportViewer1.LocalReport.SetParameters(new ReportParameter("ShowResponsible",
                Globals.RepRAMeasureVisibleColumns.Contains("Responsible") ? "1" : "0"));
            reportViewer1.LocalReport.SetParameters(new ReportParameter("ShowLegislation",
                Globals.RepRAMeasureVisibleColumns.Contains("Legislation") ? "1" : "0"));
            reportViewer1.LocalReport.SetParameters(new ReportParameter("FieldLabels", repLabels));
            // The page labels use the two-argument AppLabel overload, without tmpLangDefDict.
            reportViewer1.LocalReport.SetParameters(new ReportParameter("PageLabel",
                Utils.AppLabel("Page", "127")));
            reportViewer1.LocalReport.SetParameters(new ReportParameter("PageFromLabel",
                Utils.AppLabel("of", "128")));

            //Subreports
            reportViewer1.LocalReport.SubreportProcessing +=
                        new SubreportProcessingEventHandler(SetSubDataSource);

            // The logo is written as a BMP to a temp file and referenced with a "File:" prefix.
            // Any exception while writing it is swallowed, and LogoPath is still set, to bare
            // "File:" if no temp name was produced.
            string tmpLogoPath = "";
            CompanyDataType companyData = DBHandler.readCompanyData(lang);
            try
            {
                tmpLogoPath = Utils.TempFileName("CompanyLogo.bmp");
                if (tmpLogoPath != "")
                    Image.FromStream(companyData.ImageStream).Save(tmpLogoPath, ImageFormat.Bmp);
            }
            catch (Exception) { }
            this.reportViewer1.LocalReport.SetParameters(new ReportParameter("LogoPath",
                                                        "File:" + tmpLogoPath));

            // Starts processing; subreport data is then supplied through the SubreportProcessing
            // handler attached above.
            this.reportViewer1.RefreshReport();
        }

        /// <summary>
        /// Runs runReport and renders the result to PDF bytes; the MIME type, encoding, extension,
        /// stream ids and warnings from Render are discarded. Because runReport replaces
        /// reportViewer1 and the data fields, the form's viewer afterwards holds this assessment in
        /// lang.
        /// </summary>
        byte[] CreateRAPDF(int raId, string lang)
        {
            runReport(raId, lang);
            Microsoft.Reporting.WinForms.Warning[] warnings;
            string[] streamids;
            String mimeType;
            String encoding;
            String filenameExtension;
            return reportViewer1.LocalReport.Render(
                "PDF", null, out mimeType, out encoding, out filenameExtension, out streamids, out warnings);
        }

        /// <summary>
        /// The report engine calls this for each subreport instance it processes. It drops the
        /// first existing data source, if any, and then adds the table that matches e.ReportPath.
        /// All four risk-evaluation variants receive raEvaluationsDT, and an unrecognised path gets
        /// no source.
        /// </summary>
        public void SetSubDataSource(object sender, SubreportProcessingEventArgs e)
        {
            if (e.DataSources.Count > 0)
            {
                e.DataSources.RemoveAt(0);
            }
            if (e.ReportPath == "RepHazardFactors")
            {
                ReportDataSource rds = new ReportDataSource("RAHazardsFactors", this.raFactorsDT);
                e.DataSources.Add(rds);
            }
            else if (e.ReportPath == "RepHazardMeasuresImpl")
            {
                ReportDataSource rds2 = new ReportDataSource("RAHazardMeasuresImpl", this.raMeasuresImplDT);
                e.DataSources.Add(rds2);
            }
            else if (e.ReportPath == "RepHazardMeasuresPend")
            {
                ReportDataSource rds3 = new ReportDataSource("RAHazardMeasuresPend", this.raMeasuresPendDT);
                e.DataSources.Add(rds3);
            }
            else if (e.ReportPath == "RepRiskEvaluations12params")
            {
                ReportDataSource rds4 = new ReportDataSource("RARiskEvaluations", this.raEvaluationsDT);
                e.DataSources.Add(rds4);
            }
            else if (e.ReportPath == "RepRiskEvaluations13params")
            {
                ReportDataSource rds5 = new ReportDataSource("RARiskEvaluations", this.raEvaluationsDT);
                e.DataSources.Add(rds5);
            }
            else if (e.ReportPath == "RepRiskEvaluations22params")
            {
                ReportDataSource rds6 = new ReportDataSource("RARiskEvaluations", this.raEvaluationsDT);
                e.DataSources.Add(rds6);
            }
            else if (e.ReportPath == "RepRiskEvaluations23params")
            {
                ReportDataSource rds7 = new ReportDataSource("RARiskEvaluations", this.raEvaluationsDT);
                e.DataSources.Add(rds7);
            }
        }

        #region Manage Tree
        /// <summary>
        /// Adds a child one level below selectedNode, with a default name chosen by that child
        /// level: System, Subsystem or Section labels, otherwise a generic "New" label.
        /// </summary>
        private void MenuInsertNodeHandler(object sender, System.EventArgs e)
        {
            if (this.selectedNode != null)
            {

                CompanyTree.SelectedNode = this.selectedNode;
                int lostNewNode = 0;
                string strNewNode = "";
                switch ((StructureLevelType)(this.selectedNode.Level + 1))
                {
                    case StructureLevelType.System:
                        strNewNode = Utils.AppLabel("New System", "164");
                        break;
                    case StructureLevelType.Subsystem:
                        strNewNode = Utils.AppLabel("New Subsystem", "165");
                        break;
                    case StructureLevelType.Section:
                        strNewNode = Utils.AppLabel("New Section", "166");
                        break;
                    default:
                        strNewNode = Utils.AppLabel("New", "102");
                        break;
                }

                // The id is one more than the current highest node id; for example, with a maximum
                // of 41 the new node gets 42.
                int newId = DBHandler.getMaxNodeId() + 1;

                RecordUpdateStateType retValue = DBHandler.insertCompanyNode(newId, Globals.CurrentLanguage,
                    strNewNode, Convert.ToInt32(this.selectedNode.Tag), (StructureLevelType)(this.selectedNode.Level + 1),
                    out lostNewNode);
                // On success the node is reread from the database and added to str. The tree node
                // is appended last, so Nodes.Count - 1 addresses it in the lines that follow.
                if (retValue == RecordUpdateStateType.Successful)
                {
                    StructureNodeType newNode = DBHandler.getCompanyNodeByNodeId(newId, Globals.CurrentLanguage);
                    this.str.AddNode(newNode);
                    TreeNode aux = new TreeNode(strNewNode);
                    aux.Tag = newNode.Id;
                    // The image index equals the child's level, and the selected image uses the
                    // same index.
                    aux.ImageIndex = this.selectedNode.Level + 1;
                    aux.SelectedImageIndex = aux.ImageIndex;
                    this.selectedNode.Nodes.Insert(this.selectedNode.Nodes.Count, aux);
                    // Tag is replaced by the id as a string; Convert.ToInt32 on Tag in the other
                    // handlers accepts either form.
                    this.selectedNode.Nodes[this.selectedNode.Nodes.Count - 1].Tag = newNode.Id.ToString();
                    // The menu depends on the parent's level: a child of the company gets the
                    // system menu, a child of a system the subsystem menu, a child of a subsystem
                    // the section menu, and a child of a section the RA menu. Other parent levels
                    // leave the child without a context menu.
                    switch ((StructureLevelType)this.selectedNode.Level)
                    {
                        case StructureLevelType.Company:
                            this.selectedNode.Nodes[this.selectedNode.Nodes.Count - 1].ContextMenuStrip =
                                AddSystemMenu(newNode.Id.ToString());
                            break;
                        case StructureLevelType.System:
                            this.selectedNode.Nodes[this.selectedNode.Nodes.Count - 1].ContextMenuStrip =
                                AddSubsystemMenu(newNode.Id.ToString());
                            break;
                        case StructureLevelType.Subsystem:
                            this.selectedNode.Nodes[this.selectedNode.Nodes.Count - 1].ContextMenuStrip =
                                AddSectionMenu(newNode.Id.ToString());
                            break;
                        case StructureLevelType.Section:
                            this.selectedNode.Nodes[this.selectedNode.Nodes.Count - 1].ContextMenuStrip =
                                AddRAMenu(newNode.Id.ToString());
                            break;
                    }
                    // Expanding first makes the new child visible; BeginEdit then puts its label
                    // into editing so the user can rename it at once.
                    if (!this.selectedNode.IsExpanded)
                        this.selectedNode.Expand();
                    this.selectedNode.Nodes[this.selectedNode.Nodes.Count - 1].BeginEdit();
                }
                else if (retValue == RecordUpdateStateType.Unsuccessful)
                {
                    // Failure and duplicate results show the default name in an error box; any
                    // other result value does nothing.
                    MessageBox.Show(string.Format(Utils.AppMessage("6"), strNewNode), Utils.AppMessage("5"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else if (retValue == RecordUpdateStateType.RecordAlreadyExists)
                {
                    MessageBox.Show(string.Format(Utils.AppMessage("7"), strNewNode), Utils.AppMessage("5"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Switches the tree into label-editing mode, which a TreeView requires before BeginEdit
        /// has any effect, and starts editing unless it is already in progress.
        /// </summary>
        private void MenuEditNodeHandler(object sender, System.EventArgs e)
        {
            if (this.selectedNode != null)
            {
                this.CompanyTree.SelectedNode = this.selectedNode;
                this.CompanyTree.LabelEdit = true;
                if (!this.selectedNode.IsEditing)
                    this.selectedNode.BeginEdit();
            }
        }

        /// <summary>
        /// Non-admin users get a warning and cannot delete a node for which NodeHasRAs is true.
        /// Only the System, Subsystem and Section levels ask for confirmation; at any other level
        /// deleteOk stays false and nothing is deleted.
        /// </summary>
        private void MenuDeleteNodeHandler(object sender, System.EventArgs e)
        {
            if (this.selectedNode != null)
            {
                this.CompanyTree.SelectedNode = this.selectedNode;
                bool deleteOk = false;
                if (!Globals.CurrentUserIsAdmin && Utils.NodeHasRAs(this.selectedNode))
                {
                    MessageBox.Show(string.Format(Utils.AppMessage("73"), this.selectedNode.Text),
                        Utils.AppMessage("RAM"),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    switch ((StructureLevelType)this.selectedNode.Level)
                    {
                        case StructureLevelType.System:
                            if (MessageBox.Show(string.Format(Utils.AppMessage("8"), this.selectedNode.Text),
                                Utils.AppMessage("RAM"),
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                deleteOk = true;
                            }
                            break;
                        case StructureLevelType.Subsystem:
                            if (MessageBox.Show(string.Format(Utils.AppMessage("9"), this.selectedNode.Text),
                                Utils.AppMessage("RAM"),
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                deleteOk = true;
                            }
                            break;
                        case StructureLevelType.Section:
                            // A section picks message 10 or 10a depending on whether it has RAs,
                            // so the confirmation can differ for sections with assessments.
                            string msgStr = "";
                            if (Utils.NodeHasRAs(this.selectedNode))
                                msgStr = "10";
                            else
                                msgStr = "10a";
                            if (MessageBox.Show(string.Format(Utils.AppMessage(msgStr), this.selectedNode.Text),
                                Utils.AppMessage("RAM"),
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            {
                                deleteOk = true;
                            }
                            break;
                    }

                    if (deleteOk)
                    {
                        // The node to delete is looked up in str by its numeric tag. The level's
                        // enum name fills the failure message.
                        StructureNodeType delNode = str.GetNodeById(Convert.ToInt32(this.selectedNode.Tag));
                        StructureLevelType slt = (StructureLevelType)this.selectedNode.Level;
                        string strSLT = slt.ToString();
                        // Success and a concurrent change both rebuild the whole tree rather than
                        // removing one node. CannotDelete shows DBHandler's last error text.
                        switch (DBHandler.deleteCompanyNode(delNode))
                        {
                            case RecordUpdateStateType.Successful:
                                BuildCompanyTree(false);
                                break;
                            case RecordUpdateStateType.Unsuccessful:
                                MessageBox.Show(string.Format(Utils.AppMessage("81"), strSLT), Utils.AppMessage("RAM"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                                break;
                            case RecordUpdateStateType.CannotDelete:
                                MessageBox.Show(DBHandler.getLastErrorMessage(), Utils.AppMessage("RAM"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                                break;
                            case RecordUpdateStateType.UpdatedByOtherUser:
                                MessageBox.Show(Utils.AppMessage("24"),
                                            Utils.AppMessage("RAM"),
                                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                BuildCompanyTree(false);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// An RA node's tag holds the id before the first underscore; a tag of "57_3" yields 57. On
        /// success only this tree node is removed, with no rebuild. UpdatedByOtherUser rebuilds the
        /// tree, and other results are ignored.
        /// </summary>
        private void MenuDeleteRAHandler(object sender, System.EventArgs e)
        {
            if (this.selectedNode != null)
            {
                this.CompanyTree.SelectedNode = this.selectedNode;
                if (MessageBox.Show(string.Format(Utils.AppMessage("82"), this.selectedNode.Text),
                    Utils.AppMessage("RAM"),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    int raID = Convert.ToInt32(this.selectedNode.Tag.ToString().Split('_')[0]);
                    RAType ra = DBHandler.getRA(raID, Globals.CurrentLanguage);
                    switch (DBHandler.deleteRA(ra, true))
                    {
                        case RecordUpdateStateType.Successful:
                            this.selectedNode.Remove();
                            break;
                        case RecordUpdateStateType.Unsuccessful:
                            MessageBox.Show(string.Format(Utils.AppMessage("83"), this.selectedNode.Text),
                                            Utils.AppMessage("RAM"),
                                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                            break;
                        case RecordUpdateStateType.UpdatedByOtherUser:
                            MessageBox.Show(Utils.AppMessage("24"),
                                        Utils.AppMessage("RAM"),
                                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            BuildCompanyTree(false);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Acts only on level-4 nodes. If there are unsaved changes and an RA is loaded
        /// (currentRAId &gt; -1), UpdateRA saves them first; if saving fails, the revision is
        /// abandoned.
        /// </summary>
        private void MenuReviseRAHandler(object sender, EventArgs e)
        {
            if (this.selectedNode != null && selectedNode.Level == 4)
            {
                Cursor.Current = Cursors.WaitCursor;
                this.CompanyTree.SelectedNode = this.selectedNode;
                if (raChangesExist)
                {
                    if (currentRAId > -1)
                    {
                        if (!UpdateRA())
                        {
                            Cursor.Current = Cursors.Default;
                            return;
                        }
                    }
                }
                // The prompt shows the next revision number, RevisionNumText plus one, so 3
                // becomes 4. Convert.ToInt32 throws if the box does not hold an integer.
                if (MessageBox.Show(string.Format(Utils.AppMessage("84"),Convert.ToInt32(RevisionNumText.Text)+1),
                    Utils.AppMessage("RAM"),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    int raID = Convert.ToInt32(this.selectedNode.Tag.ToString().Split('_')[0]);
                    RAType ra = DBHandler.getRA(raID, Globals.CurrentLanguage);
                    bool caeok = true;
                    // A PDF snapshot is produced only for the language whose DisplayLang equals
                    // the current language, using that language's code. The revision record stores
                    // the RA's present revision number and date with the PDF bytes, before the RA
                    // itself is revised.
                    foreach (LanguageType lt in Globals.AllLangs)
                    {
                        if (lt.DisplayLang == Globals.CurrentLanguage)
                        {
                            RAType raRev = DBHandler.getRA(raID, lt.Code);
                            switch (DBHandler.insertRARevision(new RARevisionType(0, raID, raRev.RevisionNum,
                                raRev.RevisionDate, lt.Code, "", CreateRAPDF(raID, lt.Code)),lt.Code, false))
                            {
                                // The break in these cases leaves only the switch; the caeok check
                                // below is what ends the language loop.
                                case RecordUpdateStateType.Unsuccessful:
                                    caeok = false;
                                    Cursor.Current = Cursors.Default;
                                    MessageBox.Show(Utils.AppMessage("85"),
                                                    Utils.AppMessage("RAM"),
                                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    break;
                                case RecordUpdateStateType.UpdatedByOtherUser:
                                    caeok = false;
                                    Cursor.Current = Cursors.Default;
                                    MessageBox.Show(Utils.AppMessage("24"),
                                                Utils.AppMessage("RAM"),
                                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    break;
                            }

                            // Releases the report's sandbox application domain after each render,
                            // whether or not the insert succeeded.
                            this.reportViewer1.LocalReport.ReleaseSandboxAppDomain();
                            if (!caeok)
                            {
                                Cursor.Current = Cursors.Default;
                                break;
                            }
                        }
                    }
                    // reviseRA runs only when every snapshot insert succeeded. On success the form
                    // is cleared and refilled from the revised record: fields, assessment data and
                    // revision history are reloaded, and the first tab is shown.
                    if (caeok)
                    {
                        switch (DBHandler.reviseRA(ra, true))
                        {
                            case RecordUpdateStateType.Successful:
                                InitializeRAFields(true);
                                ra = DBHandler.getRA(raID, Globals.CurrentLanguage);
                                FillRAFields(ra, true);
                                FillAssessmentData(ra.Id, true);
                                FillRevisionHistory(ra.Id);
                                this.RATabControl.SelectTab(0);
                                break;
                            case RecordUpdateStateType.Unsuccessful:
                                Cursor.Current = Cursors.Default;
                                MessageBox.Show(string.Format(Utils.AppMessage("86"), this.selectedNode.Text),
                                                Utils.AppMessage("RAM"),
                                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                                break;
                            case RecordUpdateStateType.UpdatedByOtherUser:
                                Cursor.Current = Cursors.Default;
                                MessageBox.Show(Utils.AppMessage("24"),
                                            Utils.AppMessage("RAM"),
                                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                BuildCompanyTree(false);
                                break;
                        }
                    }
                }
                // Restores the cursor on every path that reaches here, including a declined
                // confirmation.
                Cursor.Current = Cursors.Default;
            }
        }
        #endregion
    }
}
