/*
 * Builds and takes apart the text of the add-in's worksheet functions. GetFormulas crosses the
 * account, data item and period lists into CellFormula entries that carry position counters and
 * AcctData call text. The static helpers read existing formulas: GetFunctionName and ParseFormula
 * pick out a supported call, GetFormulaParam splits its arguments, and DecodeFunctionAcctData maps
 * arguments to named outputs per function, resolving cell references through GetReferByCellValue
 * against the workbook in GlobalData.gbExcelApp.
 */
using System;
using System.Collections;
using Excel = Microsoft.Office.Interop.Excel;

namespace Ralratix.AcctAddIn
{
    class FormulaBuilder
    {
        public string AcctSetCode;
        public string[] Accts;
        public string[] DataItems;
        public string[] AcctPeriods;
        public string CurrencyCode;

        /// <summary>
        /// Blank or whitespace entries are skipped without advancing a counter, so positions stay
        /// dense: Accts {"1001","","1002"}, DataItems {"A","B"} and one period give four entries,
        /// and "1002" with "B" gets counters 1, 1, 0.
        /// </summary>
        public ArrayList GetFormulas()
        {
            ArrayList WkArrayList = new ArrayList();
            int AcctRows = 0;
            int AcctCols = 0;
            int ValueRows = 0;
            CellFormula CurFormula;
            foreach (string Account in Accts)
            {
                if (Account.Trim() != "")
                {
                    AcctCols = 0;
                    foreach (string DataItem in DataItems)
                    {
                        if (DataItem.Trim() != "")
                        {
                            ValueRows = 0;
                            foreach (string Period in AcctPeriods)
                            {
                                if (Period.Trim() != "")
                                {
                                    string Formula = CreateFormula(AcctSetCode, Account, DataItem, Period, CurrencyCode);
                                    CurFormula =
                                        new CellFormula(AcctRows, AcctCols, ValueRows, Formula);
                                    WkArrayList.Add(CurFormula);

                                    ValueRows++;
                                }
                            }
                            AcctCols++;
                        }
                    }
                    AcctRows++;
                }
            }
            return WkArrayList;
        }

        private string CreateFormula(string AcctSetCode, string Account, string DataItem, string Period, string CurrencyCode)
        {
            // Has no leading '=' and wraps each value in quotes as given; the argument order
            // matches what DecodeFunctionAcctData reads for ACCTDATA, e.g. AcctData("1001", "A",
            // "3", "01", "RMB").
            return "AcctData(\"" + Account + "\", \"" + DataItem + "\", \"" + Period + "\", \"" + AcctSetCode + "\", \"" + CurrencyCode + "\")";
        }

        public static string ParseFormula(string CellFormula)
        {
            string ParseFormula = "";
            try
            {
                // A formula without '=' yields an empty string. The name must appear in
                // GlobalData.SUPPORT_FUNCTION with commas on both sides, so only whole names
                // match; arguments are copied from the first '(' to the first ')' in their
                // original casing, e.g. =acctname(B2,"01") gives ACCTNAME(B2,"01").
                if (CellFormula.IndexOf("=") < 0)
                    return string.Empty;
                string FMName = GetFunctionName(CellFormula.Trim().ToUpper());
                if (FMName == "")
                    return string.Empty;
                if (GlobalData.SUPPORT_FUNCTION.IndexOf("," + FMName + ",") >= 0)
                {
                    int fromPos = CellFormula.IndexOf("(");
                    int toPos = CellFormula.IndexOf(")");
                    ParseFormula = FMName + CellFormula.Substring(fromPos, toPos - fromPos + 1);
                }
            }
            catch
            {
            }
            return ParseFormula;
        }

        /// <summary>
        /// Strips leading '=', keeps the text before the first '(' in upper case and drops
        /// everything through the first '!', so =Book1!AcctData(...) gives ACCTDATA. Without '('
        /// the Substring throws and an empty string is returned.
        /// </summary>
        public static string GetFunctionName(string CellFormula)
        {
            string FunctionName = "";
            try
            {
                CellFormula = CellFormula.TrimStart(new char[] { '=' });
                int FMPos = CellFormula.IndexOf("(");
                FunctionName = CellFormula.Substring(0, FMPos).ToUpper();
                FMPos = FunctionName.IndexOf("!");
                FunctionName = FunctionName.Substring(FMPos + 1).Trim();
            }
            catch
            {
            }
            return FunctionName;
        }

        public static string[] GetFormulaParam(string CellFormula)
        {
            int FMPos = CellFormula.IndexOf("(");
            // Arguments are upper-cased, trailing ')' characters removed and the rest split on
            // every comma with quotes kept: =F(a,"b") gives {A, "B"}.
            return CellFormula.Substring(FMPos + 1).ToUpper().TrimEnd(new char[] { ')' }).Split(new char[] { ',' });
        }

        public static void DecodeFunctionAcctData(string Formula, out string FunctionName, out string AcctCode, out string DataCode, out string Period, out string AcctSetCode, out string CurrencyCode)
        {
            AcctCode = "";
            DataCode = "";
            Period = "";
            AcctSetCode = "";
            CurrencyCode = "";
            // These positions are used outside the try, so a formula lacking '(' or ')' makes this
            // method throw to its caller.
            int FMPos = Formula.IndexOf("(");
            int TOPos = Formula.IndexOf(")");
            FunctionName = Formula.Substring(0, FMPos).TrimStart(new char[] { '=' }).ToUpper();
            // Quotes are dropped before splitting, so literals and cell references both arrive as
            // bare text; GetReferByCellValue later tells them apart using the original formula.
            string[] FormulaParam = Formula.Substring(FMPos + 1, TOPos - FMPos - 1).Replace("\"", "").Split(',');
            // Too few arguments throw IndexOutOfRangeException, which the catch swallows, leaving
            // earlier outputs set and the rest empty.
            try
            {
                // Period from ACCTMONTH and CMONTHEND is kept as written and not resolved through
                // cells; CTODAY sets nothing beyond the name.
                if (FunctionName == "ACCTMONTH")
                {
                    Period = FormulaParam[0].Trim();
                }
                else if (FunctionName == "CMONTHEND")
                {
                    Period = FormulaParam[0].Trim();
                }
                else if (FunctionName != "CTODAY")
                {
                    if (FunctionName == "ACCTDATA")
                    {
                        AcctCode = FormulaParam[0].Trim();
                        DataCode = FormulaParam[1].Trim();
                        Period = FormulaParam[2].Trim();
                        AcctSetCode = FormulaParam[3].Trim();
                        CurrencyCode = FormulaParam[4].Trim();
                    }
                    else if (FunctionName == "ACCTNAME")
                    {
                        AcctCode = FormulaParam[0].Trim();
                        AcctSetCode = FormulaParam[1].Trim();
                    }
                    else if (FunctionName == "ACCTINFO")
                    {
                        AcctCode = FormulaParam[0].Trim();
                        DataCode = FormulaParam[1].Trim();
                        AcctSetCode = FormulaParam[2].Trim();
                    }
                    else if (FunctionName == "ACCTSETNAME")
                    {
                        AcctSetCode = FormulaParam[0].Trim();
                    }
                    else if (FunctionName == "CURRENCYNAME")
                    {
                        CurrencyCode = FormulaParam[0].Trim();
                        AcctSetCode = FormulaParam[1].Trim();
                    }
                    // Only account, account-set and period are resolved through cells; DataCode
                    // and CurrencyCode stay as written.
                    if (AcctCode != "")
                    {
                        AcctCode = GetReferByCellValue(Formula, AcctCode);
                    }
                    if (AcctSetCode != "")
                    {
                        AcctSetCode = GetReferByCellValue(Formula, AcctSetCode);
                    }
                    if (Period != "")
                    {
                        Period = GetReferByCellValue(Formula, Period);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Example: in =ACCTNAME(B2,"01") the text "01" appears quoted, so it is returned as is,
        /// while B2 is replaced by the displayed text of B2 on the active sheet.
        /// </summary>
        public static string GetReferByCellValue(string Formula, string ParaStr)
        {
            string ReferValue = ParaStr;
            try
            {
                string ChkStr = "\"" + ParaStr + "\"";
                if (Formula.IndexOf(ChkStr) == -1)
                {
                    Excel.Worksheet WkSheet = null;
                    Excel.Range Cell;
                    string CellAddr;
                    // For a Sheet!Cell reference, quotes are stripped from the sheet name and it
                    // is matched case-insensitively against the workbook's sheets; with no match
                    // WkSheet stays null and ParaStr is returned unchanged.
                    int Pos = ParaStr.IndexOf("!");
                    if (Pos >= 0)
                    {
                        string SheetName = ParaStr.Substring(0, Pos).Replace("'", "").ToUpper();
                        foreach (Excel.Worksheet TempSheet in GlobalData.gbExcelApp.Worksheets)
                        {
                            if (TempSheet.Name.ToUpper() == SheetName)
                            {
                                WkSheet = TempSheet;
                                break;
                            }
                        }
                        CellAddr = ParaStr.Substring(Pos + 1);
                    }
                    else
                    {
                        // When the active sheet is not a worksheet, the cast yields null and
                        // ParaStr is returned unchanged.
                        WkSheet = GlobalData.gbExcelApp.ActiveSheet as Excel.Worksheet;
                        CellAddr = ParaStr;
                    }
                    if (WkSheet != null)
                    {
                        Cell = WkSheet.get_Range(CellAddr, Type.Missing);
                        ReferValue = Cell.Text.ToString();
                    }
                    Cell = null;
                    WkSheet = null;
                }
            }
            catch
            {
                // Any failure, such as an invalid address, returns an empty string rather than
                // ParaStr.
                ReferValue = "";
            }
            return ReferValue;
        }


    }
}
