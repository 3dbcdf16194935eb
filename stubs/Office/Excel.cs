// Stand-in for Microsoft Excel's object model (Microsoft.Office.Interop.Excel): only the members the add-in calls, working in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlColorIndex
    {
        xlColorIndexNone = -4142
    }

    public enum XlSaveAsAccessMode
    {
        xlNoChange = 1
    }

    public enum XlReferenceStyle
    {
        xlA1 = 1
    }

    public enum XlFileFormat
    {
        xlOpenXMLWorkbook = 51,
        xlExcel8 = 56
    }

    public delegate void AppEvents_WorkbookOpenEventHandler(Workbook Wb);

    public delegate void AppEvents_SheetBeforeRightClickEventHandler(object Sh, Range Target, ref bool Cancel);

    public class Application
    {
        private readonly Workbooks workbooks;
        private readonly Microsoft.Office.Core.CommandBars commandBars;
        private readonly Microsoft.Office.Core.COMAddIns comAddIns;
        private Workbook activeWorkbook;

        public Application()
        {
            workbooks = new Workbooks(this);
            commandBars = new Microsoft.Office.Core.CommandBars();
            comAddIns = new Microsoft.Office.Core.COMAddIns();
            ScreenUpdating = true;
            DisplayAlerts = true;
        }

        public event AppEvents_WorkbookOpenEventHandler WorkbookOpen;

        public event AppEvents_SheetBeforeRightClickEventHandler SheetBeforeRightClick;

        public Workbooks Workbooks
        {
            get { return workbooks; }
        }

        public Workbook ActiveWorkbook
        {
            get { return activeWorkbook; }
        }

        public object ActiveSheet
        {
            get { return activeWorkbook == null ? null : activeWorkbook.ActiveSheet; }
        }

        public Range ActiveCell
        {
            get
            {
                Worksheet sheet = ActiveSheet as Worksheet;
                return sheet == null ? null : sheet.ActiveCellRange;
            }
        }

        public Sheets Sheets
        {
            get { return RequireWorkbook().Worksheets; }
        }

        public Sheets Worksheets
        {
            get { return RequireWorkbook().Worksheets; }
        }

        /// <summary>
        /// ScreenUpdating is only stored; nothing here reads it, as there is no screen to redraw.
        /// </summary>
        public bool ScreenUpdating { get; set; }

        public bool DisplayAlerts { get; set; }

        public Microsoft.Office.Core.CommandBars CommandBars
        {
            get { return commandBars; }
        }

        public Microsoft.Office.Core.COMAddIns COMAddIns
        {
            get { return comAddIns; }
        }

        public Range get_Range(object Cell1, object Cell2)
        {
            return RangeResolver.Resolve(RequireWorkbook(), (Worksheet)RequireWorkbook().ActiveSheet, false, Cell1, Cell2);
        }

        public void CalculateFull()
        {
            Calculator.Recalculate(workbooks.Items.SelectMany(wb => wb.SheetList));
        }

        /// <summary>
        /// Excel has no such method. It stands for a user's right-click: it moves the active cell
        /// to Target's top-left cell, raises only the application-level SheetBeforeRightClick, and
        /// returns true when no handler set Cancel.
        /// </summary>
        public bool RightClick(Range Target)
        {
            Target.Activate();
            bool cancel = false;
            AppEvents_SheetBeforeRightClickEventHandler handler = SheetBeforeRightClick;
            if (handler != null)
            {
                handler(Target.Worksheet, Target, ref cancel);
            }
            return !cancel;
        }

        internal void SetActiveWorkbook(Workbook workbook)
        {
            activeWorkbook = workbook;
        }

        internal void RaiseWorkbookOpen(Workbook workbook)
        {
            AppEvents_WorkbookOpenEventHandler handler = WorkbookOpen;
            if (handler != null)
            {
                handler(workbook);
            }
        }

        private Workbook RequireWorkbook()
        {
            if (activeWorkbook == null)
            {
                throw new InvalidOperationException("No workbook is open.");
            }
            return activeWorkbook;
        }
    }

    public class Workbooks
    {
        private readonly Application application;
        private readonly List<Workbook> items = new List<Workbook>();
        private int created;

        internal Workbooks(Application application)
        {
            this.application = application;
        }

        internal List<Workbook> Items
        {
            get { return items; }
        }

        public int Count
        {
            get { return items.Count; }
        }

        /// <summary>
        /// Template is ignored and each new book starts with one sheet, whereas Excel builds the
        /// book from the template when one is given.
        /// </summary>
        public Workbook Add(object Template)
        {
            created++;
            Workbook workbook = new Workbook(application, "Book" + created);
            workbook.AddSheet("Sheet1", null);
            items.Add(workbook);
            application.SetActiveWorkbook(workbook);
            return workbook;
        }

        public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password,
            object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable,
            object Notify, object Converter, object AddToMru, object Local, object CorruptLoad)
        {
            // Every argument except Filename is ignored, so passwords, read-only mode and the
            // other options Excel honours have no effect.
            Workbook workbook = WorkbookFile.Read(application, Filename);
            items.Add(workbook);
            application.SetActiveWorkbook(workbook);
            application.RaiseWorkbookOpen(workbook);
            return workbook;
        }
    }

    public class Workbook
    {
        private readonly Application application;
        private readonly Sheets sheets;
        private readonly List<Worksheet> sheetList = new List<Worksheet>();
        private Worksheet activeSheet;

        internal Workbook(Application application, string name)
        {
            this.application = application;
            sheets = new Sheets(this);
            Name = name;
            this.FileFormat = XlFileFormat.xlOpenXMLWorkbook;
        }

        public string Name { get; private set; }

        public XlFileFormat FileFormat { get; private set; }

        public Sheets Worksheets
        {
            get { return sheets; }
        }

        public object ActiveSheet
        {
            get { return activeSheet; }
        }

        internal Application Application
        {
            get { return application; }
        }

        internal List<Worksheet> SheetList
        {
            get { return sheetList; }
        }

        public void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword,
            object ReadOnlyRecommended, object CreateBackup, XlSaveAsAccessMode AccessMode, object ConflictResolution,
            object AddToMru, object TextCodepage, object TextVisualLayout, object Local)
        {
            // Only Filename and FileFormat are used; passwords, backup, access mode and the
            // remaining options are ignored.
            string path = Filename as string;
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentException("SaveAs needs a file name.", "Filename");
            }
            string fullPath = System.IO.Path.GetFullPath(path);
            // With DisplayAlerts off, an existing file is overwritten without error, as in Excel.
            if (System.IO.File.Exists(fullPath) && application.DisplayAlerts)
            {
                throw new System.IO.IOException("A file named '" + fullPath + "' already exists (Excel would ask to replace it).");
            }
            WorkbookFile.Write(this, fullPath);
            SetFile(fullPath);
            if (FileFormat is XlFileFormat)
            {
                this.FileFormat = (XlFileFormat)FileFormat;
            }
        }

        public void Activate()
        {
            application.SetActiveWorkbook(this);
        }

        internal void SetFile(string fullPath)
        {
            Name = System.IO.Path.GetFileName(fullPath);
        }

        internal Worksheet AddSheet(string name, Worksheet before)
        {
            Worksheet sheet = new Worksheet(this, name);
            int index = before == null ? sheetList.Count : sheetList.IndexOf(before);
            sheetList.Insert(index < 0 ? sheetList.Count : index, sheet);
            if (activeSheet == null)
            {
                activeSheet = sheet;
            }
            return sheet;
        }

        internal Worksheet FindSheet(string name)
        {
            return sheetList.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        internal void SetActiveSheet(Worksheet sheet)
        {
            activeSheet = sheet;
        }
    }

    public class Sheets : IEnumerable
    {
        private readonly Workbook workbook;

        internal Sheets(Workbook workbook)
        {
            this.workbook = workbook;
        }

        public int Count
        {
            get { return workbook.SheetList.Count; }
        }

        public object this[object Index]
        {
            get
            {
                string name = Index as string;
                if (name != null)
                {
                    Worksheet found = workbook.FindSheet(name);
                    if (found == null)
                    {
                        throw new ArgumentException("No sheet named '" + name + "'.");
                    }
                    return found;
                }
                int index = Convert.ToInt32(Index);
                if (index < 1 || index > workbook.SheetList.Count)
                {
                    throw new ArgumentOutOfRangeException("Index", "No sheet at index " + index + ".");
                }
                return workbook.SheetList[index - 1];
            }
        }

        public object Add(object Before, object After, object Count, object Type)
        {
            // Type is ignored, so only worksheets are ever added, never the chart or other sheet
            // kinds Excel can add.
            int count = Arg.IsMissing(Count) ? 1 : Convert.ToInt32(Count);
            Worksheet before = Before as Worksheet;
            Worksheet after = After as Worksheet;
            Worksheet added = null;
            for (int i = 0; i < count; i++)
            {
                Worksheet position = before;
                if (position == null && after != null)
                {
                    int next = workbook.SheetList.IndexOf(after) + 1;
                    position = next < workbook.SheetList.Count ? workbook.SheetList[next] : null;
                }
                else if (position == null)
                {
                    position = (Worksheet)workbook.ActiveSheet;
                }
                int n = workbook.SheetList.Count + 1;
                while (workbook.FindSheet("Sheet" + n) != null)
                {
                    n++;
                }
                added = workbook.AddSheet("Sheet" + n, position);
                if (after != null && before == null)
                {
                    after = added;
                }
                workbook.SetActiveSheet(added);
            }
            return added;
        }

        public IEnumerator GetEnumerator()
        {
            return workbook.SheetList.ToList().GetEnumerator();
        }
    }

    public class Worksheet
    {
        private readonly Workbook workbook;
        private readonly Dictionary<(int Row, int Col), Cell> store = new Dictionary<(int Row, int Col), Cell>();
        private string name;
        private bool enableCalculation = true;
        private int activeRow = 1;
        private int activeCol = 1;

        internal Worksheet(Workbook workbook, string name)
        {
            this.workbook = workbook;
            this.name = name;
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                if (string.IsNullOrEmpty(value) || value.Length > 31 || value.IndexOfAny("[]:*?/\\".ToCharArray()) >= 0)
                {
                    throw new ArgumentException("Invalid sheet name '" + value + "'.");
                }
                Worksheet other = workbook.FindSheet(value);
                if (other != null && other != this)
                {
                    throw new ArgumentException("A sheet named '" + value + "' already exists.");
                }
                name = value;
            }
        }

        public Range UsedRange
        {
            get
            {
                List<(int Row, int Col)> keys = store.Where(p => p.Value.HasContent).Select(p => p.Key).ToList();
                if (keys.Count == 0)
                {
                    return new Range(this, 1, 1, 1, 1);
                }
                return new Range(this, keys.Min(k => k.Row), keys.Min(k => k.Col), keys.Max(k => k.Row), keys.Max(k => k.Col));
            }
        }

        public bool EnableCalculation
        {
            get
            {
                return enableCalculation;
            }
            set
            {
                bool turnedOn = value && !enableCalculation;
                enableCalculation = value;
                if (turnedOn)
                {
                    Calculator.Recalculate(new[] { this });
                }
            }
        }

        public Application Application
        {
            get { return workbook.Application; }
        }

        internal Workbook Workbook
        {
            get { return workbook; }
        }

        internal Dictionary<(int Row, int Col), Cell> Store
        {
            get { return store; }
        }

        internal Range ActiveCellRange
        {
            get { return new Range(this, activeRow, activeCol, activeRow, activeCol); }
        }

        public Range get_Range(object Cell1, object Cell2)
        {
            return RangeResolver.Resolve(workbook, this, true, Cell1, Cell2);
        }

        public void Activate()
        {
            workbook.SetActiveSheet(this);
            workbook.Activate();
        }

        internal void SetActiveCell(int row, int col)
        {
            activeRow = row;
            activeCol = col;
        }

        internal Cell GetCell(int row, int col, bool create)
        {
            Cell cell;
            if (!store.TryGetValue((row, col), out cell) && create)
            {
                cell = new Cell();
                store[(row, col)] = cell;
            }
            return cell;
        }

        internal void DropIfBlank(int row, int col)
        {
            Cell cell;
            if (store.TryGetValue((row, col), out cell) && cell.IsBlank)
            {
                store.Remove((row, col));
            }
        }
    }

    public class Range : IEnumerable
    {
        private readonly Worksheet sheet;

        internal Range(Worksheet sheet, int row1, int col1, int row2, int col2)
        {
            this.sheet = sheet;
            Row1 = row1;
            Col1 = col1;
            Row2 = row2;
            Col2 = col2;
        }

        internal int Row1 { get; private set; }

        internal int Col1 { get; private set; }

        internal int Row2 { get; private set; }

        internal int Col2 { get; private set; }

        private bool IsSingle
        {
            get { return Row1 == Row2 && Col1 == Col2; }
        }

        public object Formula
        {
            get
            {
                return IsSingle ? (object)CellText.FormulaOf(sheet.GetCell(Row1, Col1, false)) : ToArray(c => CellText.FormulaOf(c));
            }
            set
            {
                SetContents(value);
            }
        }

        public object Value2
        {
            get
            {
                return IsSingle ? CellText.ValueOf(sheet.GetCell(Row1, Col1, false)) : ToArray(c => CellText.ValueOf(c));
            }
            set
            {
                SetContents(value);
            }
        }

        public object Text
        {
            get
            {
                if (IsSingle)
                {
                    return CellText.DisplayOf(sheet.GetCell(Row1, Col1, false));
                }
                return CommonValue(c => CellText.DisplayOf(c), "");
            }
        }

        public Interior Interior
        {
            get { return new Interior(this); }
        }

        public object WrapText
        {
            get { return CommonValue(c => c.WrapText, false); }
            set { SetFormat(c => c.WrapText = Arg.Flag(value, false)); }
        }

        public object NumberFormat
        {
            get { return CommonValue(c => c.NumberFormat, "General"); }
            set { SetFormat(c => c.NumberFormat = value); }
        }

        public Range Cells
        {
            get { return this; }
        }

        public int Count
        {
            get { return checked((int)CellCount); }
        }

        public Worksheet Worksheet
        {
            get { return sheet; }
        }

        private long CellCount
        {
            get { return (long)(Row2 - Row1 + 1) * (Col2 - Col1 + 1); }
        }

        public Range get_Offset(object RowOffset, object ColumnOffset)
        {
            int dr = Arg.IsMissing(RowOffset) ? 0 : Convert.ToInt32(RowOffset);
            int dc = Arg.IsMissing(ColumnOffset) ? 0 : Convert.ToInt32(ColumnOffset);
            long r1 = (long)Row1 + dr;
            long c1 = (long)Col1 + dc;
            if (r1 < 1 || c1 < 1 || r1 > A1.MaxRows || c1 > A1.MaxColumns)
            {
                throw new ArgumentException("The offset range would leave the sheet.");
            }
            // If only the far corner passes the last row or column, the range is cut at the sheet
            // edge. Excel instead raises an error whenever any part of the offset range would
            // leave the sheet.
            int r2 = (int)Math.Min((long)Row2 + dr, A1.MaxRows);
            int c2 = (int)Math.Min((long)Col2 + dc, A1.MaxColumns);
            return new Range(sheet, (int)r1, (int)c1, r2, c2);
        }

        public string get_Address(object RowAbsolute, object ColumnAbsolute, XlReferenceStyle ReferenceStyle, object External, object RelativeTo)
        {
            // ReferenceStyle, External and RelativeTo are ignored, so the result is always a plain
            // A1 address with no workbook or sheet name, unlike Excel's R1C1 and external forms.
            return A1.Format(Row1, Col1, Row2, Col2, Arg.Flag(RowAbsolute, true), Arg.Flag(ColumnAbsolute, true));
        }

        public object Select()
        {
            // Select only moves the active cell to the top-left cell and keeps no record of the
            // whole range as a selection, as Excel would.
            return Activate();
        }

        public object Activate()
        {
            sheet.SetActiveCell(Row1, Col1);
            sheet.Activate();
            return true;
        }

        public IEnumerator GetEnumerator()
        {
            for (int r = Row1; r <= Row2; r++)
            {
                for (int c = Col1; c <= Col2; c++)
                {
                    yield return new Range(sheet, r, c, r, c);
                }
            }
        }

        private object[,] ToArray(Func<Cell, object> get)
        {
            int rows = Row2 - Row1 + 1;
            int cols = Col2 - Col1 + 1;
            object[,] result = (object[,])Array.CreateInstance(typeof(object), new[] { rows, cols }, new[] { 1, 1 });
            for (int r = 0; r < rows; r++)
            {
                for (int c = 0; c < cols; c++)
                {
                    result[r + 1, c + 1] = get(sheet.GetCell(Row1 + r, Col1 + c, false));
                }
            }
            return result;
        }

        internal object CommonValue(Func<Cell, object> get, object blankValue)
        {
            bool first = true;
            object common = null;
            long stored = 0;
            foreach (KeyValuePair<(int Row, int Col), Cell> pair in sheet.Store)
            {
                if (!Contains(pair.Key.Row, pair.Key.Col))
                {
                    continue;
                }
                stored++;
                object value = get(pair.Value);
                if (first)
                {
                    common = value;
                    first = false;
                }
                else if (!object.Equals(common, value))
                {
                    return null;
                }
            }
            if (stored < CellCount)
            {
                if (!first && !object.Equals(common, blankValue))
                {
                    return null;
                }
                return blankValue;
            }
            return common;
        }

        private bool Contains(int row, int col)
        {
            return row >= Row1 && row <= Row2 && col >= Col1 && col <= Col2;
        }

        internal void SetFormat(Action<Cell> set)
        {
            for (int r = Row1; r <= Row2; r++)
            {
                for (int c = Col1; c <= Col2; c++)
                {
                    set(sheet.GetCell(r, c, true));
                    sheet.DropIfBlank(r, c);
                }
            }
        }

        private void SetContents(object value)
        {
            Array array = value as Array;
            List<CellRef> changed = new List<CellRef>();
            for (int r = Row1; r <= Row2; r++)
            {
                for (int c = Col1; c <= Col2; c++)
                {
                    object item = value;
                    if (array != null && array.Rank == 2)
                    {
                        int i = array.GetLowerBound(0) + r - Row1;
                        int j = array.GetLowerBound(1) + c - Col1;
                        // Cells past the bottom or right edge of the array keep their old
                        // contents, whereas Excel writes #N/A into them.
                        if (i > array.GetUpperBound(0) || j > array.GetUpperBound(1))
                        {
                            continue;
                        }
                        item = array.GetValue(i, j);
                    }
                    else if (array != null && array.Rank == 1)
                    {
                        int j = array.GetLowerBound(0) + c - Col1;
                        // As with two-dimensional arrays, columns past the array's end keep their
                        // old contents instead of receiving #N/A as in Excel.
                        if (j > array.GetUpperBound(0))
                        {
                            continue;
                        }
                        item = array.GetValue(j);
                    }
                    sheet.GetCell(r, c, true).SetContent(item);
                    sheet.DropIfBlank(r, c);
                    changed.Add(new CellRef(sheet, r, c));
                }
            }
            Calculator.AfterChange(changed);
        }
    }

    public class Interior
    {
        private readonly Range range;

        internal Interior(Range range)
        {
            this.range = range;
        }

        public object ColorIndex
        {
            get
            {
                return range.CommonValue(c => c.ColorIndex, (int)XlColorIndex.xlColorIndexNone);
            }
            set
            {
                int color = Convert.ToInt32(value);
                range.SetFormat(c => c.ColorIndex = color);
            }
        }
    }
}
