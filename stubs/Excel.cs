// Stand-in for Microsoft.Office.Interop.Excel, the host program Excel, which is not to be had
// here. Only the members RAM calls (MainForm.PreventionPlanReport.cs, mostly through dynamic, so the classes are
// public and the members have the shapes called) are here: a workbook of sheets whose cells keep
// what the code writes. Formatting is kept but has no effect. Making the application visible hands
// each sheet to the user: it is written as a CSV file (UTF-8) in the temp folder and opened with
// the desktop's program for .csv files; where none is set up, the file stays there.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlWBATemplate { xlWBATWorksheet }
    public enum XlHAlign { xlHAlignCenter }
    public enum XlVAlign { xlVAlignCenter }
    public enum XlLineStyle { xlContinuous }
    public enum XlBorderWeight { xlThin, xlThick }
    public enum XlColorIndex { xlColorIndexAutomatic }
    public enum XlBordersIndex { xlInsideHorizontal, xlInsideVertical, xlEdgeTop, xlEdgeBottom, xlEdgeLeft, xlEdgeRight }

    /// <summary>The application as its own Application property gives it.</summary>
    public class _Application
    {
        public Application Application { get { return (Application)this; } }
    }

    public class Application : _Application
    {
        private bool visible;

        public Application()
        {
            Workbooks = new Workbooks();
        }

        public Workbooks Workbooks { get; private set; }

        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                if (visible)
                {
                    foreach (Workbook workbook in Workbooks.Opened)
                        foreach (Worksheet sheet in workbook.Sheets.Opened)
                            Show(sheet);
                }
            }
        }

        public void Quit()
        {
            Workbooks.Opened.Clear();
        }

        private static void Show(Worksheet sheet)
        {
            string path = Path.Combine(Path.GetTempPath(), sheet.Name + " " + DateTime.Now.ToString("yyyyMMdd-HHmmss") + ".csv");
            File.WriteAllText(path, sheet.Csv(), new UTF8Encoding(true));
            try
            {
                Process.Start(path);
            }
            catch (Win32Exception)
            {
            }
        }
    }

    public class Workbooks
    {
        internal readonly List<Workbook> Opened = new List<Workbook>();

        public Workbook Add(object template)
        {
            Workbook workbook = new Workbook();
            Opened.Add(workbook);
            return workbook;
        }

        public Workbook this[object index] { get { return Opened[Convert.ToInt32(index) - 1]; } }
    }

    public interface _Workbook
    {
        void Close(object saveChanges, object filename, object routeWorkbook);
    }

    public class Workbook : _Workbook
    {
        public Workbook()
        {
            Sheets = new Sheets();
            Sheets.Opened.Add(new Worksheet("Sheet1"));
        }

        public Sheets Sheets { get; private set; }

        public void Close(object saveChanges, object filename, object routeWorkbook)
        {
            Sheets.Opened.Clear();
        }
    }

    public class Sheets
    {
        internal readonly List<Worksheet> Opened = new List<Worksheet>();

        public object this[object index] { get { return Opened[Convert.ToInt32(index) - 1]; } }
    }

    public class Worksheet
    {
        internal readonly Dictionary<Tuple<int, int>, object> Values = new Dictionary<Tuple<int, int>, object>();

        internal Worksheet(string name)
        {
            Name = name;
            PageSetup = new PageSetup();
        }

        public string Name { get; set; }

        public PageSetup PageSetup { get; private set; }

        /// <summary>Every cell; Cells[row, column] is one cell, both from 1.</summary>
        public Range Cells { get { return new Range(this, 1, 1, 1048576, 16384, ' '); } }

        /// <summary>Range[cell1, cell2] is the block from one cell to the other.</summary>
        public Range Range { get { return Cells; } }

        /// <summary>Rows[n] is row n.</summary>
        public Range Rows { get { return new Range(this, 1, 1, 1048576, 16384, 'R'); } }

        /// <summary>Columns["A"] is column A.</summary>
        public Range Columns { get { return new Range(this, 1, 1, 1048576, 16384, 'C'); } }

        /// <summary>The used cells, from A1, one line per row.</summary>
        internal string Csv()
        {
            int rows = Values.Keys.Select(k => k.Item1).DefaultIfEmpty(0).Max();
            int columns = Values.Keys.Select(k => k.Item2).DefaultIfEmpty(0).Max();
            StringBuilder csv = new StringBuilder();
            for (int row = 1; row <= rows; row++)
            {
                for (int column = 1; column <= columns; column++)
                {
                    object value;
                    string text = Values.TryGetValue(Tuple.Create(row, column), out value) ? Convert.ToString(value) : "";
                    csv.Append((column > 1 ? "," : "") + "\"" + text.Replace("\"", "\"\"") + "\"");
                }
                csv.Append("\r\n");
            }
            return csv.ToString();
        }
    }

    public class PageSetup
    {
        public string CenterFooter { get; set; }
    }

    public class Range
    {
        private readonly Worksheet sheet;
        private readonly int top, left, bottom, right;
        private readonly char lines;

        internal Range(Worksheet sheet, int top, int left, int bottom, int right, char lines)
        {
            this.sheet = sheet;
            this.top = top;
            this.left = left;
            this.bottom = bottom;
            this.right = right;
            this.lines = lines;
            Font = new Font();
            Borders = new Borders();
        }

        /// <summary>A row of Rows, or a column (by letter) of Columns.</summary>
        public object this[object index]
        {
            get
            {
                if (lines == 'C')
                {
                    int column = index is string ? ((string)index).ToUpperInvariant().Aggregate(0, (n, c) => n * 26 + c - 'A' + 1) : Convert.ToInt32(index);
                    return new Range(sheet, top, left + column - 1, bottom, left + column - 1, ' ');
                }
                int row = Convert.ToInt32(index);
                return new Range(sheet, top + row - 1, left, top + row - 1, right, ' ');
            }
        }

        /// <summary>The cell at row and column of this range, or the block between two cells.</summary>
        public object this[object row, object column]
        {
            get
            {
                if (row is Range && column is Range)
                {
                    Range from = (Range)row, to = (Range)column;
                    return new Range(sheet, from.top, from.left, to.bottom, to.right, ' ');
                }
                int r = top + Convert.ToInt32(row) - 1, c = left + Convert.ToInt32(column) - 1;
                return new Range(sheet, r, c, r, c, ' ');
            }
            set
            {
                sheet.Values[Tuple.Create(top + Convert.ToInt32(row) - 1, left + Convert.ToInt32(column) - 1)] = value;
            }
        }

        public Range Cells { get { return new Range(sheet, top, left, bottom, right, ' '); } }

        public Font Font { get; private set; }

        public Borders Borders { get; private set; }

        public object RowHeight { get; set; }

        public object ColumnWidth { get; set; }

        public object HorizontalAlignment { get; set; }

        public object VerticalAlignment { get; set; }

        public object WrapText { get; set; }

        /// <summary>The merged block shows the value of its top left cell, as the file does.</summary>
        public void Merge()
        {
        }

        public void BorderAround(object lineStyle, object weight, object colorIndex, object color)
        {
        }
    }

    public class Font
    {
        public object Bold { get; set; }

        public object Name { get; set; }

        public object Size { get; set; }
    }

    public class Borders
    {
        private readonly Dictionary<XlBordersIndex, Border> borders = new Dictionary<XlBordersIndex, Border>();

        public Border this[XlBordersIndex index]
        {
            get
            {
                if (!borders.ContainsKey(index))
                    borders[index] = new Border();
                return borders[index];
            }
        }
    }

    public class Border
    {
        public object LineStyle { get; set; }

        public object Weight { get; set; }
    }
}
