// Stand-in for the Excel object model (Microsoft.Office.Interop.Excel), because Office and its
// interop assemblies cannot be had here. Only the members the callers use; a worksheet keeps the
// values, formats and comments written to its cells so that a test or example can read them back.
using System;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlCalculation { xlCalculationAutomatic = -4105, xlCalculationManual = -4135, xlCalculationSemiautomatic = 2 }
    public enum XlHAlign { xlHAlignGeneral = 1, xlHAlignLeft = -4131, xlHAlignCenter = -4108, xlHAlignRight = -4152 }
    public enum Constants { xlAutomatic = -4105, xlSolid = 1 }
    public enum XlReferenceStyle { xlA1 = 1, xlR1C1 = -4150 }
    public enum XlLineStyle { xlContinuous = 1, xlDot = -4118, xlLineStyleNone = -4142 }
    public enum XlBorderWeight { xlHairline = 1, xlThin = 2, xlMedium = -4138, xlThick = 4 }
    public enum XlSortOrder { xlAscending = 1, xlDescending = 2 }
    public enum XlYesNoGuess { xlGuess = 0, xlYes = 1, xlNo = 2 }
    public enum XlSortOrientation { xlSortRows = 2, xlSortColumns = 1 }
    public enum XlSortMethod { xlPinYin = 1, xlStroke = 2 }
    public enum XlSortDataOption { xlSortNormal = 0, xlSortTextAsNumbers = 1 }

    /// <summary>One running Excel: its workbooks, the active window and the application switches.</summary>
    public class Application
    {
        public Application() { Workbooks = new Workbooks(this); ActiveWindow = new Window(this); AddIns = new AddIns(); }
        public Workbooks Workbooks { get; }
        public Workbook ActiveWorkbook { get; internal set; }
        public object ActiveSheet => ActiveWorkbook?.ActiveSheet;
        public Window ActiveWindow { get; }
        public Range ActiveCell => ActiveWindow.ActiveCell;
        public object Selection => ActiveWindow.ActiveCell;
        public bool ScreenUpdating { get; set; } = true;
        public bool DisplayAlerts { get; set; } = true;
        public bool Visible { get; set; }
        public XlCalculation Calculation { get; set; } = XlCalculation.xlCalculationAutomatic;
        public int SheetsInNewWorkbook { get; set; } = 1;
        public XlReferenceStyle ReferenceStyle { get; set; } = XlReferenceStyle.xlA1;
        public AddIns AddIns { get; }
        public AddIns AddIns2 => AddIns;
        public Sheets Sheets => ActiveWorkbook?.Sheets;
        public void Quit() { }
    }

    public class AddIn
    {
        public string Name { get; set; }
        public bool IsOpen { get; set; }
        public bool Installed { get; set; }
    }

    /// <summary>The add-ins Excel knows; 1-based like the interop collection.</summary>
    public class AddIns : List<AddIn>
    {
        public new AddIn this[object Index] => Index is string name ? Find(a => a.Name == name) : base[Convert.ToInt32(Index) - 1];
    }

    /// <summary>A cell style.</summary>
    public class Style
    {
        public string Name { get; set; }
        public object NumberFormat { get; set; }
        public object HorizontalAlignment { get; set; }
        public Font Font { get; } = new Font();
    }

    /// <summary>The open workbooks; 1-based like the interop collection (or by name).</summary>
    public class Workbooks : List<Workbook>
    {
        public new Workbook this[object Index] => Index is string name ? Find(w => w.Name == name) : base[Convert.ToInt32(Index) - 1];
        /// <summary>Opens a workbook by file name: a new workbook of that name (files are not read).</summary>
        public Workbook Open(string Filename, object UpdateLinks = null, object ReadOnly = null, object Format = null, object Password = null,
                             object WriteResPassword = null, object IgnoreReadOnlyRecommended = null, object Origin = null, object Delimiter = null,
                             object Editable = null, object Notify = null, object Converter = null, object AddToMru = null, object Local = null, object CorruptLoad = null)
        {
            Workbook wb = Add();
            wb.Name = System.IO.Path.GetFileName(Filename);
            return wb;
        }
        readonly Application m_App;
        internal Workbooks(Application app) { m_App = app; }
        public Workbook Add(object Template = null)
        {
            var wb = new Workbook(m_App, "Book" + (Count + 1));
            base.Add(wb);
            m_App.ActiveWorkbook = wb;
            return wb;
        }
    }

    public class Workbook
    {
        internal Workbook(Application app, string name)
        {
            Application = app; Name = name; Worksheets = new Sheets(this);
            for (int i = 0; i < Math.Max(1, app.SheetsInNewWorkbook); i++) Worksheets.Add();
        }
        public Application Application { get; }
        public string Name { get; set; }
        public Sheets Worksheets { get; }
        public Sheets Sheets => Worksheets;
        public object ActiveSheet { get; internal set; }
        public void Activate() { Application.ActiveWorkbook = this; }
        public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null) { Application.Workbooks.Remove(this); }
    }

    public class Sheets : List<Worksheet>
    {
        readonly Workbook m_Book;
        internal Sheets(Workbook book) { m_Book = book; }
        public new Worksheet this[int index] => base[index - 1];
        public Worksheet this[string name] => Find(s => s.Name == name);
        public object Add(object Before = null, object After = null, object Count = null, object Type = null)
        {
            var ws = new Worksheet(m_Book, "Sheet" + (base.Count + 1));
            base.Add(ws);
            m_Book.ActiveSheet = ws;
            return ws;
        }
    }

    /// <summary>A sheet: the cells written to it, kept by row and column (1-based).</summary>
    public class Worksheet
    {
        internal readonly Dictionary<(int, int), Cell> m_Cells = new Dictionary<(int, int), Cell>();
        internal Worksheet(Workbook book, string name) { Parent = book; Name = name; }
        public Workbook Parent { get; }
        public Application Application => Parent.Application;
        public string Name { get; set; }
        public Range Cells => new Range(this, 1, 1, 1048576, 16384);
        public Range Columns => new Range(this, 1, 1, 1048576, 16384) { m_ColumnsView = true };
        public Range Rows => new Range(this, 1, 1, 1048576, 16384);
        public Range UsedRange
        {
            get
            {
                int r = 1, c = 1;
                foreach (var k in m_Cells.Keys) { r = Math.Max(r, k.Item1); c = Math.Max(c, k.Item2); }
                return new Range(this, 1, 1, r, c);
            }
        }
        /// <summary>Range["A1"], Range["A1:B2"] or Range[cell1, cell2].</summary>
        public RangeIndexer Range => new RangeIndexer(this);
        public Range get_Range(object Cell1, object Cell2 = null) => Range[Cell1, Cell2];
        public void Select(object Replace = null) { Parent.ActiveSheet = this; }
        public void Activate() { Parent.ActiveSheet = this; }

        internal Cell CellAt(int row, int col, bool create)
        {
            if (!m_Cells.TryGetValue((row, col), out var cell) && create) m_Cells[(row, col)] = cell = new Cell();
            return cell;
        }
    }

    public class RangeIndexer
    {
        readonly Worksheet m_Sheet;
        internal RangeIndexer(Worksheet sheet) { m_Sheet = sheet; }
        public Range this[object Cell1, object Cell2 = null]
        {
            get
            {
                Range a = ToRange(Cell1);
                if (Cell2 == null || Cell2 == Type.Missing || Cell2 is System.Reflection.Missing) return a;
                Range b = ToRange(Cell2);
                return new Range(m_Sheet, Math.Min(a.Row, b.Row), Math.Min(a.Column, b.Column), Math.Max(a.LastRow, b.LastRow), Math.Max(a.LastColumn, b.LastColumn));
            }
        }
        Range ToRange(object cell)
        {
            if (cell is Range r) return r;
            string s = cell.ToString().Replace("$", "");
            string[] parts = s.Split(':');
            var first = Parse(parts[0]);
            var last = parts.Length > 1 ? Parse(parts[1]) : first;
            return new Range(m_Sheet, first.Item1, first.Item2, last.Item1, last.Item2);
        }
        static (int, int) Parse(string a1)
        {
            int i = 0, col = 0;
            while (i < a1.Length && char.IsLetter(a1[i])) col = col * 26 + (char.ToUpper(a1[i++]) - 'A' + 1);
            return (int.Parse(a1.Substring(i)), col);
        }
    }

    /// <summary>What one cell keeps.</summary>
    public class Cell
    {
        public object Value;
        public string NumberFormat;
        public string CommentText;
        public int InteriorColorIndex;
    }

    /// <summary>Holds Value as a property so that Range can also offer the interop's get_Value/set_Value methods.</summary>
    public abstract class RangeValues
    {
        /// <summary>The value of a cell, or a row/2-D block of values spread over the range.</summary>
        public dynamic Value { get => ReadValue(); set => WriteValue(value); }
        internal abstract object ReadValue();
        internal abstract void WriteValue(object value);
    }

    public class Range : RangeValues, System.Collections.IEnumerable
    {
        readonly Worksheet m_Sheet;
        internal bool m_ColumnsView;
        internal Range(Worksheet sheet, int row1, int col1, int row2, int col2)
        {
            m_Sheet = sheet; Row = row1; Column = col1; LastRow = row2; LastColumn = col2;
        }
        public Worksheet Worksheet => m_Sheet;
        public Application Application => m_Sheet.Application;
        public int Row { get; }
        public int Column { get; }
        internal int LastRow { get; }
        internal int LastColumn { get; }
        public int Count => (LastRow - Row + 1) * (LastColumn - Column + 1);

        /// <summary>Cells[row, col] relative to this range; on a Columns view, [col] is a whole column.</summary>
        public object this[object RowIndex, object ColumnIndex = null]
        {
            get
            {
                if (m_ColumnsView || ColumnIndex == null || ColumnIndex == Type.Missing || ColumnIndex is System.Reflection.Missing)
                {
                    if (m_ColumnsView) { int c = Column + Convert.ToInt32(RowIndex) - 1; return new Range(m_Sheet, 1, c, 1048576, c); }
                    int n = Convert.ToInt32(RowIndex) - 1, w = LastColumn - Column + 1;
                    return new Range(m_Sheet, Row + n / w, Column + n % w, Row + n / w, Column + n % w);
                }
                int r = Row + Convert.ToInt32(RowIndex) - 1, col = Column + Convert.ToInt32(ColumnIndex) - 1;
                return new Range(m_Sheet, r, col, r, col);
            }
            set { ((Range)this[RowIndex, ColumnIndex]).WriteValue(value); }
        }
        public Range Cells => this;
        public Range Columns => new Range(m_Sheet, Row, Column, LastRow, LastColumn) { m_ColumnsView = true };
        public Range EntireColumn => new Range(m_Sheet, 1, Column, 1048576, LastColumn);

        public dynamic get_Value(object RangeValueDataType = null) => ReadValue();
        public void set_Value(object RangeValueDataType, object value) => WriteValue(value);
        internal override object ReadValue()
        {
            {
                if (Count == 1) return m_Sheet.CellAt(Row, Column, false)?.Value;
                var arr = new object[LastRow - Row + 1, LastColumn - Column + 1];
                for (int r = Row; r <= LastRow; r++)
                    for (int c = Column; c <= LastColumn; c++) arr[r - Row, c - Column] = m_Sheet.CellAt(r, c, false)?.Value;
                return arr;
            }
        }
        internal override void WriteValue(object value)
        {
            {
                if (value is object[,] block)
                {
                    for (int r = 0; r < block.GetLength(0); r++)
                        for (int c = 0; c < block.GetLength(1); c++) m_Sheet.CellAt(Row + r, Column + c, true).Value = block[r, c];
                }
                else if (value is Array line && !(value is string))
                {
                    int i = 0;
                    foreach (object v in line) { m_Sheet.CellAt(Row + i / (LastColumn - Column + 1), Column + i % (LastColumn - Column + 1), true).Value = v; i++; }
                }
                else
                    for (int r = Row; r <= Math.Min(LastRow, Row + 10000); r++)
                        for (int c = Column; c <= Math.Min(LastColumn, Column + 1000); c++) m_Sheet.CellAt(r, c, true).Value = value;
            }
        }
        public dynamic Value2 { get => ReadValue(); set => WriteValue(value); }
        public dynamic Formula { get => ReadValue(); set => WriteValue(value); }
        public dynamic FormulaR1C1 { get => ReadValue(); set => WriteValue(value); }
        public dynamic FormulaArray { get => ReadValue(); set => WriteValue(value); }
        public object Style { get; set; }
        /// <summary>The A1 address of the range ($A$1 or $A$1:$B$2).</summary>
        public string get_Address(object RowAbsolute = null, object ColumnAbsolute = null, XlReferenceStyle ReferenceStyle = XlReferenceStyle.xlA1, object External = null, object RelativeTo = null)
        {
            string first = "$" + ColumnName(Column) + "$" + Row;
            return Count == 1 ? first : first + ":$" + ColumnName(LastColumn) + "$" + LastRow;
        }
        static string ColumnName(int col)
        {
            string name = "";
            for (; col > 0; col = (col - 1) / 26) name = (char)('A' + (col - 1) % 26) + name;
            return name;
        }
        public string Text => Convert.ToString(m_Sheet.CellAt(Row, Column, false)?.Value);
        public object NumberFormat
        {
            get => m_Sheet.CellAt(Row, Column, false)?.NumberFormat;
            set { foreach (var c in Each()) c.NumberFormat = Convert.ToString(value); }
        }
        public object HorizontalAlignment { get; set; }
        public object WrapText { get; set; }
        public bool UseStandardHeight { get; set; }
        public object ColumnWidth { get; set; }
        public Interior Interior => new Interior(this);
        public Borders Borders { get; } = new Borders();
        public Font Font { get; } = new Font();
        public Comment Comment => m_Sheet.CellAt(Row, Column, false)?.CommentText == null ? null : new Comment(m_Sheet.CellAt(Row, Column, true));
        public Comment AddComment(object Text = null)
        {
            var cell = m_Sheet.CellAt(Row, Column, true);
            if (cell.CommentText != null) throw new InvalidOperationException("The cell already has a comment.");
            cell.CommentText = Text == null || Text is System.Reflection.Missing ? "" : Text.ToString();
            return new Comment(cell);
        }
        public object ClearComments() { foreach (var c in Each()) c.CommentText = null; return true; }
        public object ClearContents() { foreach (var c in Each()) c.Value = null; return true; }
        public object Clear() { foreach (var k in Keys()) m_Sheet.m_Cells.Remove(k); return true; }
        public object Select() { m_Sheet.Application.ActiveWindow.ActiveCell = new Range(m_Sheet, Row, Column, Row, Column); return true; }
        public object Activate() => Select();
        public object AutoFit() => true;

        /// <summary>Sorts the rows of the range on one key column, ascending or descending.</summary>
        public object Sort(object Key1, XlSortOrder Order1 = XlSortOrder.xlAscending, object Key2 = null, object Type = null, XlSortOrder Order2 = XlSortOrder.xlAscending,
                           object Key3 = null, XlSortOrder Order3 = XlSortOrder.xlAscending, XlYesNoGuess Header = XlYesNoGuess.xlNo, object OrderCustom = null,
                           object MatchCase = null, XlSortOrientation Orientation = XlSortOrientation.xlSortRows, XlSortMethod SortMethod = XlSortMethod.xlPinYin,
                           XlSortDataOption DataOption1 = XlSortDataOption.xlSortNormal, XlSortDataOption DataOption2 = XlSortDataOption.xlSortNormal,
                           XlSortDataOption DataOption3 = XlSortDataOption.xlSortNormal)
        {
            int keyCol = Key1 is Range k ? k.Column : Column;
            var rows = new List<Dictionary<int, Cell>>();
            for (int r = Row; r <= LastRow; r++)
            {
                var line = new Dictionary<int, Cell>();
                for (int c = Column; c <= LastColumn; c++) { var cell = m_Sheet.CellAt(r, c, false); if (cell != null) line[c] = cell; }
                rows.Add(line);
            }
            Comparison<Dictionary<int, Cell>> cmp = (a, b) =>
                string.Compare(a.TryGetValue(keyCol, out var x) ? Convert.ToString(x.Value) : "", b.TryGetValue(keyCol, out var y) ? Convert.ToString(y.Value) : "", StringComparison.Ordinal);
            var sorted = new List<Dictionary<int, Cell>>(rows);
            sorted.Sort(Order1 == XlSortOrder.xlDescending ? (a, b) => cmp(b, a) : cmp);
            foreach (var key in Keys()) m_Sheet.m_Cells.Remove(key);
            for (int i = 0; i < sorted.Count; i++)
                foreach (var kv in sorted[i]) m_Sheet.m_Cells[(Row + i, kv.Key)] = kv.Value;
            return true;
        }

        IEnumerable<Cell> Each()
        {
            int lastRow = Math.Min(LastRow, Math.Max(Row, MaxRow())), lastCol = Math.Min(LastColumn, Column + 1000);
            for (int r = Row; r <= lastRow; r++)
                for (int c = Column; c <= lastCol; c++) yield return m_Sheet.CellAt(r, c, true);
        }
        int MaxRow() { int m = Row; foreach (var k in m_Sheet.m_Cells.Keys) m = Math.Max(m, k.Item1); return m; }
        List<(int, int)> Keys()
        {
            var keys = new List<(int, int)>();
            foreach (var k in m_Sheet.m_Cells.Keys)
                if (k.Item1 >= Row && k.Item1 <= LastRow && k.Item2 >= Column && k.Item2 <= LastColumn) keys.Add(k);
            return keys;
        }
        public System.Collections.IEnumerator GetEnumerator()
        {
            for (int r = Row; r <= Math.Min(LastRow, MaxRow()); r++)
                for (int c = Column; c <= LastColumn && c <= Column + 1000; c++) yield return new Range(m_Sheet, r, c, r, c);
        }
        internal IEnumerable<Cell> CellsOf() => Each();
    }

    public class Interior
    {
        readonly Range m_Range;
        internal Interior(Range range) { m_Range = range; }
        public object ColorIndex
        {
            get => m_Range.Worksheet.CellAt(m_Range.Row, m_Range.Column, false)?.InteriorColorIndex ?? 0;
            set { foreach (var c in m_Range.CellsOf()) c.InteriorColorIndex = Convert.ToInt32(value); }
        }
        public object Color { get; set; }
        public object Pattern { get; set; }
        public object PatternColorIndex { get; set; }
    }

    public class Borders
    {
        public object ColorIndex { get; set; }
        public object LineStyle { get; set; }
        public object Weight { get; set; }
    }

    public class Font
    {
        public object Bold { get; set; }
        public object Italic { get; set; }
        public object Size { get; set; }
        public object Name { get; set; }
        public object ColorIndex { get; set; }
    }

    public class Comment
    {
        readonly Cell m_Cell;
        internal Comment(Cell cell) { m_Cell = cell; }
        /// <summary>Reads the comment, or replaces it when Text is given.</summary>
        public string Text(object Text = null, object Start = null, object Overwrite = null)
        {
            if (Text != null && !(Text is System.Reflection.Missing)) m_Cell.CommentText = Text.ToString();
            return m_Cell.CommentText;
        }
    }

    public class Window
    {
        readonly Application m_App;
        internal Window(Application app) { m_App = app; }
        Range m_ActiveCell;
        public Range ActiveCell
        {
            get
            {
                if (m_ActiveCell != null && m_App.ActiveWorkbook?.ActiveSheet == m_ActiveCell.Worksheet) return m_ActiveCell;
                return m_App.ActiveWorkbook?.ActiveSheet is Worksheet ws ? (m_ActiveCell = (Range)ws.Cells[1, 1]) : null;
            }
            internal set { m_ActiveCell = value; }
        }
        public object ActiveSheet => m_App.ActiveSheet;
        public int ScrollRow { get; set; } = 1;
        public int ScrollColumn { get; set; } = 1;
        public bool DisplayGridlines { get; set; } = true;
        public bool FreezePanes { get; set; }
    }
}
