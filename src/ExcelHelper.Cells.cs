using System;
using Excel = Microsoft.Office.Interop.Excel;

namespace Ralratix.AcctAddIn
{
    partial class ExcelHelper
    {
        /// <summary>
        /// Keeps the cell's first snapshot for Undo, then sets its wrapping, and the number format
        /// when the new content is an AcctData figure.
        /// </summary>
        private static void PrepareCell(Excel.Range WkCell, string CellValue, bool WrapText)
        {
            string key = "'" + WkCell.Worksheet.Name + "'!" + GetCellAddress(WkCell);
            if (!vOldExcelValue.ContainsKey(key))
            {
                vOldExcelValue.Add(key, new CellBasic(WkCell));
            }

            WkCell.WrapText = WrapText;
            if (CellValue != null && CellValue.ToUpper().IndexOf("ACCTDATA(") >= 0)
            {
                WkCell.NumberFormat = GlobalData.NUMBER_FORMAT;
            }
        }

        /// <summary>
        /// The relative A1 address of the cell, e.g. "B2", as formulas refer to it.
        /// </summary>
        public static string GetCellAddress(Excel.Range WkCell)
        {
            return WkCell.get_Address(false, false, Excel.XlReferenceStyle.xlA1, Type.Missing, Type.Missing);
        }

        public static void SetCellColor(Excel.Range WkCell, Excel.XlColorIndex ColorID)
        {
            SetCellColor(WkCell, (int)ColorID);
        }

        public static void SetCellValue(Excel.Range WkCell, string CellValue, Excel.XlColorIndex ColorID)
        {
            SetCellValue(WkCell, CellValue, (int)ColorID);
        }

        public static void InsertRange(Excel.Range BaseCell, bool GoAcross, Excel.XlColorIndex ColorID, string[] Data)
        {
            InsertRange(BaseCell, GoAcross, (int)ColorID, Data);
        }

        public static void InsertRange(Excel.Range BaseCell, bool GoAcross, Excel.XlColorIndex ColorID, string[,] Data)
        {
            InsertRange(BaseCell, GoAcross, (int)ColorID, Data);
        }
    }
}
