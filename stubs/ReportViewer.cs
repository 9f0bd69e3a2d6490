// Stand-in for Microsoft.Reporting.WinForms, the report viewer control and its local report
// processor, which no package registry here serves. Only the members RAM calls are here.
// It processes a report definition (.rdlc) plainly: the display name, the values of the declared
// parameters that the code set, and for each declared data set, then for each subreport (whose
// data the SubreportProcessing handlers supply), the rows of the data source of that name: the
// declared fields, or every column where the data set declares none. The viewer shows those lines;
// Render gives the same lines as a PDF or as one EMF page image per page (ReportRendering.cs).
// Layout, expressions and images of the definition are not interpreted.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Microsoft.Reporting.WinForms
{
    public enum DisplayMode { Normal, PrintLayout }

    public delegate void ExportEventHandler(object sender, ReportExportEventArgs e);

    public delegate void SubreportProcessingEventHandler(object sender, SubreportProcessingEventArgs e);

    public delegate Stream CreateStreamCallback(string name, string extension, Encoding encoding, string mimeType, bool willSeek);

    public class ReportExportEventArgs : CancelEventArgs
    {
    }

    public class Warning
    {
    }

    public class ReportPageSettings
    {
        internal ReportPageSettings(PaperSize paperSize) { PaperSize = paperSize; }

        public PaperSize PaperSize { get; private set; }
    }

    public class ReportDataSource
    {
        public ReportDataSource() { }

        public ReportDataSource(string name, object dataSourceValue)
        {
            Name = name;
            Value = dataSourceValue;
        }

        public string Name { get; set; }

        public object Value { get; set; }
    }

    public class ReportParameter
    {
        internal readonly string Name;
        internal readonly string[] Values;

        public ReportParameter(string name, string value) : this(name, new[] { value }) { }

        public ReportParameter(string name, string[] values)
        {
            Name = name;
            Values = values;
        }
    }

    public class SubreportProcessingEventArgs : EventArgs
    {
        internal SubreportProcessingEventArgs(string reportPath)
        {
            ReportPath = reportPath;
            DataSources = new Collection<ReportDataSource>();
        }

        public string ReportPath { get; private set; }

        public Collection<ReportDataSource> DataSources { get; private set; }
    }

    /// <summary>
    /// The viewer: a read-only page that shows the lines of its LocalReport. Like the viewer it
    /// stands in for, it shows a processing error in place of the report.
    /// </summary>
    public class ReportViewer : Control
    {
        private readonly TextBox page = new TextBox { Multiline = true, ReadOnly = true, WordWrap = false, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, BackColor = Color.White, Font = new Font(FontFamily.GenericMonospace, 9f) };
        private DisplayMode displayMode = DisplayMode.Normal;

        public ReportViewer()
        {
            LocalReport = new LocalReport();
            Controls.Add(page);
        }

        public LocalReport LocalReport { get; private set; }

        /// <summary>Raised by an export from the viewer's toolbar, which this stand-in has not.</summary>
        public event ExportEventHandler ReportExport;

        /// <summary>Drops the report: definition, data sources, parameters and handlers.</summary>
        public void Reset()
        {
            LocalReport = new LocalReport();
            page.Clear();
        }

        public void SetDisplayMode(DisplayMode mode)
        {
            // The mode is stored but nothing reads it, so the page shows the same lines in either
            // mode. The real viewer switches to a print-layout preview for PrintLayout.
            displayMode = mode;
        }

        public void RefreshReport()
        {
            try
            {
                page.Text = string.Join(Environment.NewLine, LocalReport.Process());
            }
            catch (Exception e)
            {
                page.Text = e.Message;
            }
        }
    }

    public class LocalReport
    {
        private XElement definition;
        private string embeddedResource;
        private readonly Dictionary<string, XElement> subreports = new Dictionary<string, XElement>();
        private readonly Dictionary<string, string[]> parameters = new Dictionary<string, string[]>();

        public LocalReport()
        {
            DataSources = new Collection<ReportDataSource>();
            DisplayName = "";
        }

        public Collection<ReportDataSource> DataSources { get; private set; }

        public string DisplayName { get; set; }

        public bool EnableExternalImages { get; set; }

        /// <summary>
        /// A definition embedded in a loaded assembly, by manifest name; its subreports are looked
        /// up beside it ("RAM.RepRAExtended.rdlc" finds subreport X as "RAM.X.rdlc").
        /// </summary>
        public string ReportEmbeddedResource
        {
            get { return embeddedResource; }
            set
            {
                embeddedResource = value;
                definition = null;
            }
        }

        public event SubreportProcessingEventHandler SubreportProcessing;

        public void LoadReportDefinition(TextReader report)
        {
            definition = XElement.Load(report);
        }

        public void LoadSubreportDefinition(string reportName, TextReader report)
        {
            subreports[reportName] = XElement.Load(report);
        }

        public void SetParameters(ReportParameter parameter)
        {
            if (!Named(Definition, "ReportParameter").Any(p => (string)p.Attribute("Name") == parameter.Name))
                throw new ArgumentException("An attempt was made to set the report parameter '" + parameter.Name + "', which is not defined in this report.");
            parameters[parameter.Name] = parameter.Values;
        }

        /// <summary>The page of the definition; PaperSize is in hundredths of an inch.</summary>
        public ReportPageSettings GetDefaultPageSettings()
        {
            ReportPage page = ReportPage.Of(Definition, null);
            // Only the paper size is filled in here. The real page settings also carry the margins
            // and the landscape flag of the definition.
            return new ReportPageSettings(new PaperSize("Report", (int)Math.Round(page.Width / 2.54 * 100), (int)Math.Round(page.Height / 2.54 * 100)));
        }

        /// <summary>Nothing is kept between renders: each one processes the report anew.</summary>
        public void Refresh()
        {
        }

        /// <summary>Expressions are not run, so there is no sandbox domain to release.</summary>
        public void ReleaseSandboxAppDomain()
        {
        }

        public byte[] Render(string format, string deviceInfo, out string mimeType, out string encoding, out string fileNameExtension, out string[] streams, out Warning[] warnings)
        {
            // Only PDF is accepted by this overload here. The real local report also renders
            // formats such as Excel and Word through it.
            if (format != "PDF")
                throw new NotSupportedException("The report renders to PDF or Image, not " + format + ".");
            mimeType = "application/pdf";
            encoding = null;
            fileNameExtension = "pdf";
            streams = new string[0];
            // Always empty here. The real processor lists its rendering warnings in this array.
            warnings = new Warning[0];
            ReportPage page = ReportPage.Of(Definition, deviceInfo);
            return ReportRendering.Pdf(page, page.Paginate(Process()));
        }

        /// <summary>One EMF page image per page, each in a stream that createStream gives.</summary>
        public void Render(string format, string deviceInfo, CreateStreamCallback createStream, out Warning[] warnings)
        {
            if (format != "Image")
                throw new NotSupportedException("The report renders to PDF or Image, not " + format + ".");
            warnings = new Warning[0];
            ReportPage page = ReportPage.Of(Definition, deviceInfo);
            List<List<string>> pages = page.Paginate(Process());
            for (int i = 0; i < pages.Count; i++)
            {
                Stream stream = createStream(DisplayName + "_" + (i + 1), "emf", null, "image/emf", true);
                ReportRendering.Emf(stream, page, pages[i]);
            }
        }

        internal List<string> Process()
        {
            XElement report = Definition;
            List<string> lines = new List<string>();
            if (DisplayName != "")
                lines.Add(DisplayName);
            foreach (XElement parameter in Named(report, "ReportParameter"))
            {
                string[] values;
                if (parameters.TryGetValue((string)parameter.Attribute("Name"), out values))
                    lines.Add((string)parameter.Attribute("Name") + ": " + string.Join(", ", values));
            }
            AddDataSets(lines, report, DataSources);
            foreach (XElement subreport in Named(report, "Subreport"))
            {
                string name = Named(subreport, "ReportName").First().Value;
                try
                {
                    SubreportProcessingEventArgs e = new SubreportProcessingEventArgs(name);
                    SubreportProcessing?.Invoke(this, e);
                    AddDataSets(lines, Subreport(name), e.DataSources);
                }
                catch (Exception e)
                {
                    lines.Add(name + ": Error: Subreport could not be shown. " + e.Message);
                }
            }
            return lines;
        }

        private XElement Definition
        {
            get
            {
                if (definition == null && embeddedResource != null)
                    definition = Embedded(embeddedResource);
                if (definition == null)
                    throw new InvalidOperationException("The report definition has not been specified.");
                return definition;
            }
        }

        private XElement Subreport(string name)
        {
            XElement report;
            if (subreports.TryGetValue(name, out report))
                return report;
            if (embeddedResource != null)
                return Embedded(embeddedResource.Substring(0, embeddedResource.LastIndexOf('.', embeddedResource.Length - ".rdlc".Length - 1) + 1) + name + ".rdlc");
            throw new InvalidOperationException("The definition of the subreport '" + name + "' has not been specified.");
        }

        private static XElement Embedded(string resourceName)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.IsDynamic)
                    continue;
                using (Stream stream = assembly.GetManifestResourceStream(resourceName))
                {
                    if (stream != null)
                        return XElement.Load(stream);
                }
            }
            throw new InvalidOperationException("The report definition '" + resourceName + "' is not an embedded resource.");
        }

        internal static IEnumerable<XElement> Named(XElement report, string name)
        {
            return report.Descendants().Where(e => e.Name.LocalName == name);
        }

        /// <summary>Each data set: its name, the field names, then one line per row.</summary>
        private static void AddDataSets(List<string> lines, XElement report, IList<ReportDataSource> sources)
        {
            foreach (XElement dataSet in Named(report, "DataSet"))
            {
                string name = (string)dataSet.Attribute("Name");
                ReportDataSource source = sources.FirstOrDefault(s => s.Name == name);
                if (source == null)
                    throw new InvalidOperationException("A data source instance has not been supplied for the data source '" + name + "'.");
                List<object> rows = Rows(source.Value);
                List<string> fields = Named(dataSet, "DataField").Select(f => f.Value).ToList();
                if (fields.Count == 0 && rows.Count > 0)
                    fields = Columns(rows[0]);
                lines.Add("[" + name + "]");
                if (fields.Count > 0)
                    lines.Add(string.Join(" | ", fields));
                foreach (object row in rows)
                    lines.Add(string.Join(" | ", fields.Select(f => Format(Field(row, f)))));
            }
        }

        private static List<object> Rows(object value)
        {
            List<object> rows = new List<object>();
            if (value is DataTable)
                value = ((DataTable)value).DefaultView;
            if (value is IEnumerable)
            {
                foreach (object item in (IEnumerable)value)
                    rows.Add(item is DataRowView ? ((DataRowView)item).Row : item);
            }
            return rows;
        }

        private static List<string> Columns(object row)
        {
            if (row is DataRow)
                return ((DataRow)row).Table.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToList();
            return TypeDescriptor.GetProperties(row).Cast<PropertyDescriptor>().Select(p => p.Name).ToList();
        }

        private static object Field(object row, string field)
        {
            if (row is DataRow)
                return ((DataRow)row).Table.Columns.Contains(field) ? ((DataRow)row)[field] : "#Error";
            PropertyDescriptor property = TypeDescriptor.GetProperties(row)[field];
            return property != null ? property.GetValue(row) : "#Error";
        }

        private static string Format(object value)
        {
            if (value == null || value is DBNull || value is byte[])
                return "";
            if (value is DateTime)
            {
                DateTime date = (DateTime)value;
                return date.TimeOfDay == TimeSpan.Zero ? date.ToShortDateString() : date.ToString();
            }
            return Convert.ToString(value).Replace("\r\n", " ").Replace('\n', ' ');
        }
    }
}
