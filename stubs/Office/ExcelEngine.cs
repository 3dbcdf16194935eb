// Stand-in for Microsoft Excel's object model (Microsoft.Office.Interop.Excel): internal cell store, addresses, calculation and file form.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Microsoft.Office.Interop.Excel
{
    internal sealed class Cell
    {
        internal object Constant;
        internal string Formula;
        internal object Value;
        internal bool Computed;
        internal bool Computing;
        internal HashSet<CellRef> Precedents;
        internal object NumberFormat = "General";
        internal int ColorIndex = (int)XlColorIndex.xlColorIndexNone;
        internal bool WrapText;

        internal bool HasContent
        {
            get { return Formula != null || Constant != null; }
        }

        internal bool IsBlank
        {
            get
            {
                return !HasContent && "General".Equals(NumberFormat) && ColorIndex == (int)XlColorIndex.xlColorIndexNone && !WrapText;
            }
        }

        internal void SetContent(object value)
        {
            Precedents = null;
            Value = null;
            Computed = false;
            string text = value as string;
            if (text != null && text.StartsWith("=", StringComparison.Ordinal))
            {
                Formula = text;
                Constant = null;
            }
            else
            {
                Formula = null;
                Constant = Conv.ToConstant(value);
            }
        }
    }

    internal struct CellRef : IEquatable<CellRef>
    {
        internal readonly Worksheet Sheet;
        internal readonly int Row;
        internal readonly int Col;

        internal CellRef(Worksheet sheet, int row, int col)
        {
            Sheet = sheet;
            Row = row;
            Col = col;
        }

        public bool Equals(CellRef other)
        {
            return ReferenceEquals(Sheet, other.Sheet) && Row == other.Row && Col == other.Col;
        }

        public override bool Equals(object obj)
        {
            return obj is CellRef && Equals((CellRef)obj);
        }

        public override int GetHashCode()
        {
            return (Sheet == null ? 0 : Sheet.GetHashCode()) ^ (Row * 16411) ^ Col;
        }
    }

    internal static class Arg
    {
        internal static bool IsMissing(object value)
        {
            return value == null || value is Missing;
        }

        internal static bool Flag(object value, bool missingValue)
        {
            return IsMissing(value) ? missingValue : Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        }
    }

    internal static class Conv
    {
        internal const int ErrName = -2146826259;
        internal const int ErrValue = -2146826273;
        internal const int ErrRef = -2146826265;

        internal static bool TryParseNumber(string text, out double number)
        {
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number)
                && !double.IsNaN(number) && !double.IsInfinity(number);
        }

        internal static string G15(double number)
        {
            return number.ToString("G15", CultureInfo.InvariantCulture);
        }

        internal static object ToConstant(object value)
        {
            if (Arg.IsMissing(value) || value is DBNull)
            {
                return null;
            }
            string text = value as string;
            if (text != null)
            {
                double number;
                if (text.Length == 0)
                {
                    return null;
                }
                if (text[0] == '\'')
                {
                    // A leading apostrophe enters the rest as text, as in Excel ("'001" keeps 001).
                    return text.Substring(1);
                }
                // Only text that parses as an invariant-culture floating-point number becomes a
                // number in this stub; Excel also turns text such as "10%", dates and currency
                // amounts into numbers when they are assigned as a cell value.
                return TryParseNumber(text, out number) ? (object)number : text;
            }
            if (value is bool)
            {
                return value;
            }
            if (value is DateTime)
            {
                // A DateTime is stored only as its OLE Automation serial number, and the cell's
                // number format stays as it was. Excel also gives the cell a date format and
                // returns a DateTime when Value is read back.
                return ((DateTime)value).ToOADate();
            }
            if (value is char)
            {
                return value.ToString();
            }
            if (value is IConvertible && (value is Enum || IsNumeric(value)))
            {
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            return value.ToString();
        }

        internal static bool IsNumeric(object value)
        {
            return value is double || value is float || value is decimal || value is int || value is long || value is short
                || value is byte || value is sbyte || value is uint || value is ulong || value is ushort;
        }
    }

    internal static class CellText
    {
        internal static string FormulaOf(Cell cell)
        {
            if (cell == null)
            {
                return "";
            }
            return cell.Formula ?? ConstantText(cell.Constant);
        }

        internal static object ValueOf(Cell cell)
        {
            if (cell == null)
            {
                return null;
            }
            return cell.Formula != null ? cell.Value : cell.Constant;
        }

        internal static string DisplayOf(Cell cell)
        {
            object value = ValueOf(cell);
            if (value == null)
            {
                return "";
            }
            if (value is int)
            {
                return ErrorText((int)value);
            }
            if (value is double)
            {
                return FormatNumber((double)value, cell.NumberFormat);
            }
            return ConstantText(value);
        }

        internal static string ConstantText(object value)
        {
            if (value == null)
            {
                return "";
            }
            if (value is double)
            {
                return Conv.G15((double)value);
            }
            if (value is bool)
            {
                return (bool)value ? "TRUE" : "FALSE";
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        internal static string ErrorText(int code)
        {
            switch (code)
            {
                case Conv.ErrName:
                    return "#NAME?";
                case Conv.ErrValue:
                    return "#VALUE!";
                case Conv.ErrRef:
                    return "#REF!";
                default:
                    // Error codes other than the three named above show as their digits in this
                    // stub. Excel shows every error value as its own # text.
                    return code.ToString(CultureInfo.InvariantCulture);
            }
        }

        private static string FormatNumber(double value, object numberFormat)
        {
            string format = numberFormat == null ? null : Convert.ToString(numberFormat, CultureInfo.InvariantCulture);
            if (format == null || format.Equals("General", StringComparison.OrdinalIgnoreCase))
            {
                return Conv.G15(value);
            }
            string[] sections = format.Split(';');
            if (value < 0)
            {
                return sections.Length > 1 ? FormatSection(sections[1], -value) : "-" + FormatSection(sections[0], -value);
            }
            if (value == 0)
            {
                return FormatSection(sections.Length > 2 ? sections[2] : sections[0], 0);
            }
            return FormatSection(sections[0], value);
        }

        private static string FormatSection(string section, double value)
        {
            if (section.Length == 0)
            {
                return "";
            }
            if (section.Equals("General", StringComparison.OrdinalIgnoreCase))
            {
                return Conv.G15(value);
            }
            // The section is applied as a .NET custom numeric format string, not as an Excel
            // number format code. Excel's codes include date, time, colour and text parts, which
            // are not interpreted here.
            return value.ToString(section, CultureInfo.InvariantCulture);
        }
    }

    internal static class A1
    {
        internal const int MaxRows = 1048576;
        internal const int MaxColumns = 16384;

        internal static string ColumnName(int col)
        {
            string name = "";
            while (col > 0)
            {
                int rem = (col - 1) % 26;
                name = (char)('A' + rem) + name;
                col = (col - 1) / 26;
            }
            return name;
        }

        internal static string CellName(int row, int col)
        {
            return ColumnName(col) + row.ToString(CultureInfo.InvariantCulture);
        }

        internal static bool TryParse(string text, out string sheetName, out int row1, out int col1, out int row2, out int col2)
        {
            sheetName = null;
            row1 = col1 = row2 = col2 = 0;
            if (text == null)
            {
                return false;
            }
            text = text.Trim();
            if (text.StartsWith("'", StringComparison.Ordinal))
            {
                StringBuilder name = new StringBuilder();
                int i = 1;
                while (i < text.Length)
                {
                    if (text[i] == '\'')
                    {
                        if (i + 1 < text.Length && text[i + 1] == '\'')
                        {
                            name.Append('\'');
                            i += 2;
                            continue;
                        }
                        break;
                    }
                    name.Append(text[i]);
                    i++;
                }
                if (i + 1 >= text.Length || text[i + 1] != '!' || name.Length == 0)
                {
                    return false;
                }
                sheetName = name.ToString();
                text = text.Substring(i + 2);
            }
            else
            {
                int bang = text.LastIndexOf('!');
                if (bang >= 0)
                {
                    sheetName = text.Substring(0, bang);
                    if (sheetName.Length == 0 || sheetName.IndexOfAny(" '\"[]:*?/\\!(),".ToCharArray()) >= 0)
                    {
                        return false;
                    }
                    text = text.Substring(bang + 1);
                }
            }
            string[] parts = text.Split(':');
            if (parts.Length > 2)
            {
                return false;
            }
            int kind1 = ParsePart(parts[0], out row1, out col1);
            if (parts.Length == 1)
            {
                row2 = row1;
                col2 = col1;
                return kind1 == 1;
            }
            int kind2 = ParsePart(parts[1], out row2, out col2);
            if (kind1 == 0 || kind1 != kind2)
            {
                return false;
            }
            if (kind1 == 2)
            {
                row1 = 1;
                row2 = MaxRows;
            }
            else if (kind1 == 3)
            {
                col1 = 1;
                col2 = MaxColumns;
            }
            Order(ref row1, ref row2);
            Order(ref col1, ref col2);
            return true;
        }

        /// <summary>
        /// Whole columns and whole rows come out with both end cells spelled out. For column B as a
        /// whole this gives "$B$1:$B$1048576", where Excel's Address gives "$B:$B".
        /// </summary>
        internal static string Format(int row1, int col1, int row2, int col2, bool rowAbs, bool colAbs)
        {
            string topLeft = CellPart(row1, col1, rowAbs, colAbs);
            if (row1 == row2 && col1 == col2)
            {
                return topLeft;
            }
            return topLeft + ":" + CellPart(row2, col2, rowAbs, colAbs);
        }

        private static string CellPart(int row, int col, bool rowAbs, bool colAbs)
        {
            return (colAbs ? "$" : "") + ColumnName(col) + (rowAbs ? "$" : "") + row.ToString(CultureInfo.InvariantCulture);
        }

        // 0: invalid, 1: cell (B2), 2: column only (B), 3: row only (2).
        private static int ParsePart(string part, out int row, out int col)
        {
            row = 0;
            col = 0;
            int i = 0;
            int n = part.Length;
            if (i < n && part[i] == '$')
            {
                i++;
            }
            int letterStart = i;
            while (i < n && ((part[i] >= 'A' && part[i] <= 'Z') || (part[i] >= 'a' && part[i] <= 'z')))
            {
                i++;
            }
            string letters = part.Substring(letterStart, i - letterStart).ToUpperInvariant();
            if (letters.Length > 0 && i < n && part[i] == '$')
            {
                i++;
            }
            int digitStart = i;
            while (i < n && part[i] >= '0' && part[i] <= '9')
            {
                i++;
            }
            string digits = part.Substring(digitStart, i - digitStart);
            if (i != n || letters.Length > 3 || (letters.Length == 0 && digits.Length == 0))
            {
                return 0;
            }
            if (letters.Length > 0)
            {
                foreach (char ch in letters)
                {
                    col = col * 26 + (ch - 'A' + 1);
                }
                if (col > MaxColumns)
                {
                    return 0;
                }
            }
            if (digits.Length > 0)
            {
                if (digits.Length > 7 || !int.TryParse(digits, NumberStyles.None, CultureInfo.InvariantCulture, out row) || row < 1 || row > MaxRows)
                {
                    return 0;
                }
            }
            if (letters.Length > 0 && digits.Length > 0)
            {
                return 1;
            }
            if (letters.Length > 0)
            {
                return part.EndsWith("$", StringComparison.Ordinal) ? 0 : 2;
            }
            return 3;
        }

        private static void Order(ref int low, ref int high)
        {
            if (low > high)
            {
                int t = low;
                low = high;
                high = t;
            }
        }
    }

    internal static class RangeResolver
    {
        internal static Range Resolve(Workbook workbook, Worksheet sheet, bool sameSheetOnly, object cell1, object cell2)
        {
            Range first = ResolveOne(workbook, sheet, sameSheetOnly, cell1);
            if (Arg.IsMissing(cell2))
            {
                return first;
            }
            Range second = ResolveOne(workbook, first.Worksheet, true, cell2);
            return new Range(first.Worksheet, Math.Min(first.Row1, second.Row1), Math.Min(first.Col1, second.Col1),
                Math.Max(first.Row2, second.Row2), Math.Max(first.Col2, second.Col2));
        }

        private static Range ResolveOne(Workbook workbook, Worksheet sheet, bool sameSheetOnly, object cell)
        {
            Range range = cell as Range;
            if (range != null)
            {
                if (sameSheetOnly && range.Worksheet != sheet)
                {
                    throw new ArgumentException("The range is on another sheet.");
                }
                return range;
            }
            string text = cell as string;
            string sheetName;
            int row1;
            int col1;
            int row2;
            int col2;
            if (!A1.TryParse(text, out sheetName, out row1, out col1, out row2, out col2))
            {
                // Only plain A1 references, with an optional sheet name, are accepted, and
                // failures raise ArgumentException. Excel also resolves defined names and reports
                // a bad reference with a COMException.
                throw new ArgumentException("'" + text + "' is not a valid cell reference.");
            }
            Worksheet target = sheet;
            if (sheetName != null)
            {
                target = workbook.FindSheet(sheetName);
                if (target == null)
                {
                    throw new ArgumentException("No sheet named '" + sheetName + "'.");
                }
                if (sameSheetOnly && target != sheet)
                {
                    throw new ArgumentException("'" + text + "' is on another sheet.");
                }
            }
            return new Range(target, row1, col1, row2, col2);
        }
    }

    internal static class Calculator
    {
        internal static void Recalculate(IEnumerable<Worksheet> sheets)
        {
            List<KeyValuePair<Worksheet, Cell>> pending = new List<KeyValuePair<Worksheet, Cell>>();
            foreach (Worksheet sheet in sheets.Where(s => s.EnableCalculation).ToList())
            {
                foreach (Cell cell in sheet.Store.Values.Where(c => c.Formula != null).ToList())
                {
                    cell.Computed = false;
                    pending.Add(new KeyValuePair<Worksheet, Cell>(sheet, cell));
                }
            }
            foreach (KeyValuePair<Worksheet, Cell> item in pending)
            {
                if (!item.Value.Computed)
                {
                    Compute(item.Key, item.Value);
                }
            }
        }

        // Automatic calculation after an edit: new formulas, then the formulas that refer to edited cells.
        internal static void AfterChange(List<CellRef> changed)
        {
            HashSet<Cell> done = new HashSet<Cell>();
            Queue<CellRef> queue = new Queue<CellRef>();
            foreach (CellRef edited in changed)
            {
                Cell cell = edited.Sheet.GetCell(edited.Row, edited.Col, false);
                if (cell != null && cell.Formula != null && edited.Sheet.EnableCalculation)
                {
                    if (!cell.Computed)
                    {
                        Compute(edited.Sheet, cell);
                    }
                    done.Add(cell);
                }
                queue.Enqueue(edited);
            }
            List<KeyValuePair<CellRef, Cell>> dependents = new List<KeyValuePair<CellRef, Cell>>();
            if (changed.Count > 0)
            {
                foreach (Worksheet sheet in changed[0].Sheet.Workbook.SheetList.Where(s => s.EnableCalculation))
                {
                    foreach (KeyValuePair<(int Row, int Col), Cell> pair in sheet.Store)
                    {
                        if (pair.Value.Formula != null && pair.Value.Precedents != null && pair.Value.Precedents.Count > 0)
                        {
                            dependents.Add(new KeyValuePair<CellRef, Cell>(new CellRef(sheet, pair.Key.Row, pair.Key.Col), pair.Value));
                        }
                    }
                }
            }
            while (queue.Count > 0 && dependents.Count > 0)
            {
                CellRef source = queue.Dequeue();
                foreach (KeyValuePair<CellRef, Cell> dependent in dependents)
                {
                    Cell cell = dependent.Value;
                    if (cell.Formula != null && cell.Precedents != null && cell.Precedents.Contains(source) && done.Add(cell))
                    {
                        Compute(dependent.Key.Sheet, cell);
                        queue.Enqueue(dependent.Key);
                    }
                }
            }
        }

        private static void Compute(Worksheet sheet, Cell cell)
        {
            HashSet<CellRef> precedents = new HashSet<CellRef>();
            object value;
            cell.Computing = true;
            try
            {
                value = Evaluate(sheet, cell.Formula, precedents);
            }
            finally
            {
                cell.Computing = false;
            }
            cell.Precedents = precedents;
            cell.Value = value;
            cell.Computed = true;
        }

        /// <summary>
        /// Only a small set of formula shapes is evaluated: the whole body as one literal or one
        /// cell reference, SUM, AcctMonth, or a call to a method on a connected COM add-in's
        /// object, each with an optional trailing "* number". Anything else, such as arithmetic
        /// between cells or other built-in functions, gives the #NAME? code. Excel parses the full
        /// formula grammar.
        /// </summary>
        private static object Evaluate(Worksheet sheet, string formula, HashSet<CellRef> precedents)
        {
            object value;
            int error;
            if (TryEvaluateArgument(sheet, formula.Substring(1).Trim(), precedents, out value, out error))
            {
                return value;
            }
            if (error != Conv.ErrName)
            {
                return error;
            }
            string name;
            List<string> args;
            double? multiplier;
            if (!TryParseCall(formula, out name, out args, out multiplier))
            {
                return Conv.ErrName;
            }
            if (name.Equals("SUM", StringComparison.OrdinalIgnoreCase))
            {
                value = Sum(sheet, args, precedents);
            }
            else if (name.Equals("AcctMonth", StringComparison.OrdinalIgnoreCase))
            {
                value = AcctMonth(sheet, args, precedents);
            }
            else
            {
                value = Call(sheet, name, args, precedents);
            }
            if (value is int || !multiplier.HasValue)
            {
                return value;
            }
            if (value is double)
            {
                return (double)value * multiplier.Value;
            }
            if (value is bool)
            {
                return ((bool)value ? 1.0 : 0.0) * multiplier.Value;
            }
            return Conv.ErrValue;
        }

        private static object Call(Worksheet sheet, string name, List<string> args, HashSet<CellRef> precedents)
        {
            object target;
            MethodInfo method = FindMethod(sheet.Application, name, args.Count, out target);
            if (method == null)
            {
                return Conv.ErrName;
            }
            ParameterInfo[] parameters = method.GetParameters();
            object[] values = new object[parameters.Length];
            for (int i = args.Count; i < parameters.Length; i++)
            {
                Type type = parameters[i].ParameterType;
                values[i] = type == typeof(string) ? "" : (type.IsValueType ? Activator.CreateInstance(type) : null);
            }
            for (int i = 0; i < args.Count; i++)
            {
                object raw;
                int error;
                if (!TryEvaluateArgument(sheet, args[i], precedents, out raw, out error))
                {
                    return error;
                }
                if (!TryConvert(raw, parameters[i].ParameterType, out values[i]))
                {
                    return Conv.ErrValue;
                }
            }
            try
            {
                return FromResult(method.Invoke(target, values));
            }
            catch (Exception)
            {
                return Conv.ErrValue;
            }
        }

        // The workbook add-in's AcctMonth(n): the period n months from the current month, as text yyyyMM.
        private static object AcctMonth(Worksheet sheet, List<string> args, HashSet<CellRef> precedents)
        {
            object raw;
            object months;
            int error;
            if (args.Count != 1)
            {
                return Conv.ErrValue;
            }
            if (!TryEvaluateArgument(sheet, args[0], precedents, out raw, out error))
            {
                return error;
            }
            if (!TryConvert(raw, typeof(int), out months))
            {
                return Conv.ErrValue;
            }
            return DateTime.Now.AddMonths((int)months).ToString("yyyyMM", CultureInfo.InvariantCulture);
        }

        // SUM: numbers in referenced ranges (text, logical values and blanks ignored), other arguments as numbers.
        private static object Sum(Worksheet sheet, List<string> args, HashSet<CellRef> precedents)
        {
            double total = 0;
            foreach (string arg in args)
            {
                string sheetName;
                int row1;
                int col1;
                int row2;
                int col2;
                object value;
                int error;
                if (A1.TryParse(arg, out sheetName, out row1, out col1, out row2, out col2))
                {
                    Worksheet target = sheetName == null ? sheet : sheet.Workbook.FindSheet(sheetName);
                    if (target == null)
                    {
                        return Conv.ErrRef;
                    }
                    for (int r = row1; r <= row2; r++)
                    {
                        for (int c = col1; c <= col2; c++)
                        {
                            value = CellValue(target, r, c, precedents);
                            if (value is int)
                            {
                                return value;
                            }
                            if (value is double)
                            {
                                total += (double)value;
                            }
                        }
                    }
                }
                else if (!TryEvaluateArgument(sheet, arg, precedents, out value, out error))
                {
                    return error;
                }
                else if (!TryConvert(value, typeof(double), out value))
                {
                    return Conv.ErrValue;
                }
                else
                {
                    total += (double)value;
                }
            }
            return total;
        }

        private static bool TryParseCall(string formula, out string name, out List<string> args, out double? multiplier)
        {
            name = null;
            args = new List<string>();
            multiplier = null;
            string body = formula.Substring(1).Trim();
            int i = 0;
            while (i < body.Length && (char.IsLetterOrDigit(body[i]) || body[i] == '_' || body[i] == '.'))
            {
                i++;
            }
            name = body.Substring(0, i);
            if (name.Length == 0 || !(char.IsLetter(name[0]) || name[0] == '_'))
            {
                return false;
            }
            while (i < body.Length && char.IsWhiteSpace(body[i]))
            {
                i++;
            }
            if (i >= body.Length || body[i] != '(')
            {
                return false;
            }
            StringBuilder current = new StringBuilder();
            bool inQuotes = false;
            int depth = 0;
            int close = -1;
            for (int k = i; k < body.Length && close < 0; k++)
            {
                char ch = body[k];
                if (inQuotes)
                {
                    if (ch == '"')
                    {
                        inQuotes = false;
                    }
                    current.Append(ch);
                }
                else if (ch == '"')
                {
                    inQuotes = true;
                    current.Append(ch);
                }
                else if (ch == '(')
                {
                    depth++;
                    if (depth > 1)
                    {
                        current.Append(ch);
                    }
                }
                else if (ch == ')')
                {
                    depth--;
                    if (depth == 0)
                    {
                        close = k;
                    }
                    else
                    {
                        current.Append(ch);
                    }
                }
                else if (ch == ',' && depth == 1)
                {
                    args.Add(current.ToString().Trim());
                    current.Clear();
                }
                else
                {
                    current.Append(ch);
                }
            }
            if (close < 0)
            {
                return false;
            }
            string last = current.ToString().Trim();
            if (args.Count > 0 || last.Length > 0)
            {
                args.Add(last);
            }
            string rest = body.Substring(close + 1).Trim();
            if (rest.Length == 0)
            {
                return true;
            }
            double number;
            if (rest[0] == '*' && Conv.TryParseNumber(rest.Substring(1).Trim(), out number))
            {
                multiplier = number;
                return true;
            }
            return false;
        }

        private static MethodInfo FindMethod(Application application, string name, int count, out object target)
        {
            target = null;
            // A wrapper may leave trailing arguments out: they reach the method as empty text or zero.
            Func<MethodInfo, bool> matches = m => string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase)
                && m.GetParameters().Length >= count && !m.IsGenericMethodDefinition;
            foreach (Microsoft.Office.Core.COMAddIn addIn in application.COMAddIns)
            {
                if (!addIn.Connect || addIn.Object == null)
                {
                    continue;
                }
                Type type = addIn.Object.GetType();
                MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(matches)
                    .Concat(type.GetInterfaces().SelectMany(t => t.GetMethods()).Where(matches))
                    .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
                if (method != null)
                {
                    target = addIn.Object;
                    return method;
                }
            }
            return null;
        }

        private static bool TryEvaluateArgument(Worksheet sheet, string arg, HashSet<CellRef> precedents, out object value, out int error)
        {
            value = null;
            error = Conv.ErrName;
            if (arg.Length >= 2 && arg[0] == '"' && arg[arg.Length - 1] == '"')
            {
                string inner = arg.Substring(1, arg.Length - 2);
                if (inner.Replace("\"\"", "").IndexOf('"') >= 0)
                {
                    return false;
                }
                value = inner.Replace("\"\"", "\"");
                return true;
            }
            double number;
            if (Conv.TryParseNumber(arg, out number))
            {
                value = number;
                return true;
            }
            if (arg.Equals("TRUE", StringComparison.OrdinalIgnoreCase) || arg.Equals("FALSE", StringComparison.OrdinalIgnoreCase))
            {
                value = arg.Equals("TRUE", StringComparison.OrdinalIgnoreCase);
                return true;
            }
            string sheetName;
            int row1;
            int col1;
            int row2;
            int col2;
            if (!A1.TryParse(arg, out sheetName, out row1, out col1, out row2, out col2) || row1 != row2 || col1 != col2)
            {
                return false;
            }
            Worksheet target = sheetName == null ? sheet : sheet.Workbook.FindSheet(sheetName);
            if (target == null)
            {
                error = Conv.ErrRef;
                return false;
            }
            // A reference to a blank cell evaluates to empty text in this stub, so "=A1" with A1
            // empty shows nothing. In Excel the same formula gives 0.
            value = CellValue(target, row1, col1, precedents) ?? "";
            return true;
        }

        private static object CellValue(Worksheet target, int row, int col, HashSet<CellRef> precedents)
        {
            precedents.Add(new CellRef(target, row, col));
            Cell cell = target.GetCell(row, col, false);
            // A cell that is still being computed is not computed again. Its value from before
            // this calculation, or none, is used instead, with no warning. Excel reports a
            // circular reference and, with iterative calculation off, evaluates such a cell to 0.
            if (cell != null && cell.Formula != null && !cell.Computed && !cell.Computing && target.EnableCalculation)
            {
                Compute(target, cell);
            }
            return CellText.ValueOf(cell);
        }

        private static bool TryConvert(object value, Type type, out object result)
        {
            result = null;
            if (value is int)
            {
                return false;
            }
            try
            {
                if (type == typeof(object))
                {
                    result = value;
                }
                else if (type == typeof(string))
                {
                    result = value is string ? value : CellText.ConstantText(value);
                }
                else if (type == typeof(int))
                {
                    result = Convert.ToInt32(value, CultureInfo.InvariantCulture);
                }
                else if (type == typeof(double))
                {
                    result = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                }
                else
                {
                    result = Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static object FromResult(object result)
        {
            if (result == null)
            {
                return "";
            }
            if (result is bool)
            {
                return result;
            }
            if (result is DateTime)
            {
                return ((DateTime)result).ToOADate();
            }
            if (Conv.IsNumeric(result))
            {
                return Convert.ToDouble(result, CultureInfo.InvariantCulture);
            }
            string text = result as string ?? result.ToString();
            double number;
            return Conv.TryParseNumber(text, out number) ? (object)number : text;
        }
    }

    // File form: UTF-8 lines of TAB-separated fields (\\, \t, \n, \r escaped):
    //   OfficeStandIn workbook 1
    //   Sheet  <name>  <active cell>
    //   Cell   <address>  <kind>  <formula or constant>  <number format>  <colour index>  <wrap 0|1>  <cached kind>  <cached value>
    //   Active <1-based index of the active sheet>
    // Kinds: F formula, N number (round-trip text), S string, B TRUE/FALSE, X error code, - none.
    internal static class WorkbookFile
    {
        private const string Header = "OfficeStandIn workbook 1";

        /// <summary>
        /// Writes only the stub's own tab-separated text form described above, whatever extension
        /// the path has. Only number format, colour index, wrap text, content and cached value are
        /// kept for each cell. Excel writes its own workbook formats, such as .xlsx, and keeps far
        /// more per cell.
        /// </summary>
        internal static void Write(Workbook workbook, string path)
        {
            StringBuilder text = new StringBuilder();
            text.Append(Header).Append('\n');
            foreach (Worksheet sheet in workbook.SheetList)
            {
                Range active = sheet.ActiveCellRange;
                Line(text, "Sheet", sheet.Name, A1.CellName(active.Row1, active.Col1));
                foreach (KeyValuePair<(int Row, int Col), Cell> pair in sheet.Store.OrderBy(p => p.Key.Row).ThenBy(p => p.Key.Col))
                {
                    Cell cell = pair.Value;
                    if (cell.IsBlank)
                    {
                        continue;
                    }
                    string kind = "F";
                    string content = cell.Formula;
                    if (cell.Formula == null)
                    {
                        Encode(cell.Constant, out kind, out content);
                    }
                    string valueKind = "-";
                    string valueText = "";
                    if (cell.Formula != null && cell.Computed)
                    {
                        Encode(cell.Value, out valueKind, out valueText);
                    }
                    string numberFormat = cell.NumberFormat == null ? "General" : Convert.ToString(cell.NumberFormat, CultureInfo.InvariantCulture);
                    Line(text, "Cell", A1.CellName(pair.Key.Row, pair.Key.Col), kind, content, numberFormat,
                        cell.ColorIndex.ToString(CultureInfo.InvariantCulture), cell.WrapText ? "1" : "0", valueKind, valueText);
                }
            }
            Line(text, "Active", (workbook.SheetList.IndexOf((Worksheet)workbook.ActiveSheet) + 1).ToString(CultureInfo.InvariantCulture));
            File.WriteAllText(path, text.ToString(), new UTF8Encoding(false));
        }

        internal static Workbook Read(Application application, string path)
        {
            string fullPath = Path.GetFullPath(path);
            if (!File.Exists(fullPath))
            {
                throw new FileNotFoundException("Cannot find '" + fullPath + "'.", fullPath);
            }
            string[] lines = File.ReadAllText(fullPath, Encoding.UTF8).Split('\n');
            // Any file that does not begin with this stub's header line is rejected, so workbooks
            // saved by Excel itself cannot be opened here.
            if (lines[0].TrimEnd('\r') != Header)
            {
                throw new InvalidDataException("'" + fullPath + "' is not a workbook file.");
            }
            Workbook workbook = new Workbook(application, Path.GetFileName(fullPath));
            workbook.SetFile(fullPath);
            try
            {
                Worksheet sheet = null;
                foreach (string line in lines.Skip(1).Select(l => l.TrimEnd('\r')).Where(l => l.Length > 0))
                {
                    string[] f = line.Split('\t').Select(Unescape).ToArray();
                    int row;
                    int col;
                    if (f[0] == "Sheet" && f.Length == 3)
                    {
                        sheet = workbook.AddSheet(f[1], null);
                        ParseCell(f[2], out row, out col);
                        sheet.SetActiveCell(row, col);
                    }
                    else if (f[0] == "Cell" && f.Length == 9 && sheet != null)
                    {
                        ParseCell(f[1], out row, out col);
                        Cell cell = sheet.GetCell(row, col, true);
                        if (f[2] == "F")
                        {
                            cell.Formula = f[3];
                            cell.Computed = f[7] != "-";
                            cell.Value = Decode(f[7], f[8]);
                        }
                        else
                        {
                            cell.Constant = Decode(f[2], f[3]);
                        }
                        cell.NumberFormat = f[4];
                        cell.ColorIndex = int.Parse(f[5], CultureInfo.InvariantCulture);
                        cell.WrapText = f[6] == "1";
                    }
                    else if (f[0] == "Active" && f.Length == 2)
                    {
                        workbook.SetActiveSheet(workbook.SheetList[int.Parse(f[1], CultureInfo.InvariantCulture) - 1]);
                    }
                    else
                    {
                        throw new InvalidDataException("Unexpected line: " + line);
                    }
                }
            }
            catch (Exception ex) when (!(ex is InvalidDataException))
            {
                throw new InvalidDataException("'" + fullPath + "' is damaged: " + ex.Message, ex);
            }
            if (workbook.SheetList.Count == 0)
            {
                throw new InvalidDataException("'" + fullPath + "' holds no sheet.");
            }
            return workbook;
        }

        private static void ParseCell(string address, out int row, out int col)
        {
            string sheetName;
            int row2;
            int col2;
            if (!A1.TryParse(address, out sheetName, out row, out col, out row2, out col2) || row != row2 || col != col2)
            {
                throw new InvalidDataException("Bad cell address: " + address);
            }
        }

        private static void Encode(object value, out string kind, out string text)
        {
            kind = "-";
            text = "";
            if (value is double)
            {
                kind = "N";
                text = ((double)value).ToString("R", CultureInfo.InvariantCulture);
            }
            else if (value is bool)
            {
                kind = "B";
                text = (bool)value ? "TRUE" : "FALSE";
            }
            else if (value is int)
            {
                kind = "X";
                text = ((int)value).ToString(CultureInfo.InvariantCulture);
            }
            else if (value != null)
            {
                kind = "S";
                text = Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        private static object Decode(string kind, string text)
        {
            switch (kind)
            {
                case "N":
                    return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
                case "B":
                    return text == "TRUE";
                case "X":
                    return int.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture);
                case "S":
                    return text;
                case "-":
                    return null;
                default:
                    throw new InvalidDataException("Unknown value kind: " + kind);
            }
        }

        private static void Line(StringBuilder text, params string[] fields)
        {
            text.Append(string.Join("\t", fields.Select(Escape))).Append('\n');
        }

        private static string Escape(string field)
        {
            StringBuilder result = new StringBuilder(field.Length);
            foreach (char ch in field)
            {
                switch (ch)
                {
                    case '\\':
                        result.Append("\\\\");
                        break;
                    case '\t':
                        result.Append("\\t");
                        break;
                    case '\n':
                        result.Append("\\n");
                        break;
                    case '\r':
                        result.Append("\\r");
                        break;
                    default:
                        result.Append(ch);
                        break;
                }
            }
            return result.ToString();
        }

        private static string Unescape(string field)
        {
            StringBuilder result = new StringBuilder(field.Length);
            for (int i = 0; i < field.Length; i++)
            {
                char ch = field[i];
                if (ch != '\\')
                {
                    result.Append(ch);
                    continue;
                }
                if (++i >= field.Length)
                {
                    throw new InvalidDataException("Bad escape in: " + field);
                }
                switch (field[i])
                {
                    case 't':
                        result.Append('\t');
                        break;
                    case 'n':
                        result.Append('\n');
                        break;
                    case 'r':
                        result.Append('\r');
                        break;
                    case '\\':
                        result.Append('\\');
                        break;
                    default:
                        throw new InvalidDataException("Bad escape in: " + field);
                }
            }
            return result.ToString();
        }
    }
}
