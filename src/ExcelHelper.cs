/*
 * Writes values, formulas and fill colors into cells of the Excel application held in
 * GlobalData.gbExcelApp, and lays string arrays out as titled runs or blocks. Every public write
 * goes through the private four-argument SetCellValue or SetCellFormula, which call PrepareCell
 * first and set the ColorIndex last. The InsertRange overloads find each target cell by offsetting
 * from a base cell, and all of them end in the two loop overloads. A static cache maps cell
 * addresses to CellBasic snapshots; Undo writes each snapshot back and empties the cache, and
 * ClearCache empties it without restoring.
 */
using System;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;

namespace Ralratix.AcctAddIn
{
    partial class ExcelHelper
    {
        #region Excel的处理

        public const int TITLE_COLOR = 37; //标识为标题
        public const int REFER_COLOR = 38; //标识为模版复用
        public const int DATA_COLOR = -4142; //标识为数据

        /// <summary>
        /// Keys are cell address strings and values are CellBasic snapshots; Undo casts every value
        /// to CellBasic, so a value of another type would make it throw.
        /// </summary>
        private static System.Collections.Hashtable vOldExcelValue = new System.Collections.Hashtable();

        public static void ClearCache()
        {
            vOldExcelValue.Clear();
        }

        public static void Undo()
        {
            foreach (object key in vOldExcelValue.Keys)
            {
                string cellAddr = key.ToString();
                // The application-level get_Range is used, so an address without a sheet name
                // resolves against whichever sheet is active when Undo runs.
                Excel.Range Wk_Cell = GlobalData.gbExcelApp.get_Range(cellAddr, cellAddr);
                CellBasic CellAtt = (CellBasic)(vOldExcelValue[cellAddr]);
                // Value2 is restored before Formula, so a cell that held a formula gets the formula
                // back and not its last computed value.
                Wk_Cell.Value2 = CellAtt.Value2;
                Wk_Cell.Formula = CellAtt.Formula;
                Wk_Cell.Interior.ColorIndex = CellAtt.ColorIndex;
                Wk_Cell.WrapText = CellAtt.WrapText;
                Wk_Cell.NumberFormat = CellAtt.NumberFormat;
            }
            // Cleared after the loop rather than inside it, because a Hashtable cannot change
            // while its keys are being enumerated; a second Undo then does nothing.
            vOldExcelValue.Clear();
        }

        /// <summary>
        /// 获取指定单元格的值
        /// </summary>
        /// <param name="CellAddr"></param>
        /// <returns></returns>
        public static string GetCellValue(string CellAddr)
        {
            return GetCellValue("", CellAddr);
        }

        public static string GetCellValue(string SheetName, string CellAddr)
        {
            Excel.Range Wk_Cell;
            // A blank or whitespace sheet name means the active sheet; a name that matches no
            // sheet makes the Sheets lookup fail.
            if (SheetName.Trim() == "")
                Wk_Cell = ((Excel.Worksheet)GlobalData.gbExcelApp.ActiveSheet).get_Range(CellAddr, Type.Missing);
            else
                Wk_Cell = ((Excel.Worksheet)GlobalData.gbExcelApp.Sheets[SheetName]).get_Range(CellAddr, Type.Missing);
            // Text is the displayed string, so number formats apply: 0.5 formatted as a percentage
            // returns "50%".
            return Wk_Cell.Text.ToString();
        }

        /// <summary>
        /// 指定Excel单元格的颜色
        /// </summary>
        /// <param name="WkCell"></param>
        /// <param name="ColorID"></param>
        public static void SetCellColor(Excel.Range WkCell, int ColorID)
        {
            WkCell.Interior.ColorIndex = ColorID;
        }

        /// <summary>
        /// 将数值放置到Excel的特定单元格中，并保留单元格的格式、药要注意单元格将会显示PromptValue数值的格式
        /// </summary>
        /// <param name="WkCell"></param>
        /// <param name="PromptValue"></param>
        public static void SetCellValue(Excel.Range WkCell, string CellValue)
        {
            SetCellValue(WkCell, CellValue, DATA_COLOR);
        }

        public static void SetCellValue(Excel.Range WkCell, string CellValue, int ColorID)
        {
            SetCellValue(WkCell, CellValue, ColorID, false);
        }

        public static void SetCellValue(Excel.Range WkCell, string CellValue, bool WrapText)
        {
            SetCellValue(WkCell, CellValue, DATA_COLOR, WrapText);
        }

        /// <summary>
        /// PrepareCell runs before the write, and ColorID is applied after it, so ColorID is the
        /// fill the cell ends with.
        /// </summary>
        private static void SetCellValue(Excel.Range WkCell, string CellValue, int ColorID, bool WrapText)
        {
            PrepareCell(WkCell, CellValue, WrapText);
            WkCell.Value2 = CellValue;
            WkCell.Interior.ColorIndex = ColorID;
        }

        public static void SetCellFormula(Excel.Range WkCell, string Formula)
        {
            SetCellFormula(WkCell, Formula, DATA_COLOR);
        }

        public static void SetCellFormula(Excel.Range WkCell, string Formula, int ColorID)
        {
            SetCellFormula(WkCell, Formula, ColorID, false);
        }

        public static void SetCellFormula(Excel.Range WkCell, string Formula, bool WrapText)
        {
            SetCellFormula(WkCell, Formula, DATA_COLOR, WrapText);
        }

        private static void SetCellFormula(Excel.Range WkCell, string Formula, int ColorID, bool WrapText)
        {
            PrepareCell(WkCell, Formula, WrapText);
            WkCell.Formula = Formula;
            WkCell.Interior.ColorIndex = ColorID;
        }

        public static void InsertRange(Excel.Range BaseCell, bool GoAcross, string DataTitle, string DataValue)
        {
            InsertRange(BaseCell, GoAcross, DataTitle, new string[] { DataValue });
        }

        /// <summary>
        /// Example: BaseCell A1, GoAcross true and Data {"x","y"} put the title in A1 with color
        /// 37, then x in B1 and y in C1.
        /// </summary>
        public static void InsertRange(Excel.Range BaseCell, bool GoAcross, string DataTitle, string[] Data)
        {
            SetCellValue(BaseCell, DataTitle, TITLE_COLOR);
            if (GoAcross)
            {
                BaseCell = BaseCell.get_Offset(0, 1);
            }
            else
            {
                BaseCell = BaseCell.get_Offset(1, 0);
            }

            InsertRange(BaseCell, GoAcross, DATA_COLOR, Data);
        }

        public static void InsertRange(Excel.Range BaseCell, bool GoAcross, string[] Data)
        {
            InsertRange(BaseCell, GoAcross, DATA_COLOR, Data);
        }

        public static void InsertRange(Excel.Range BaseCell, bool GoAcross, int ColorID, string[] Data)
        {
            Excel.Range WkCell;
            int Cols = Data.Length;
            for (int I = 0; I < Cols; I++)
            {
                if (GoAcross)
                {
                    WkCell = BaseCell.get_Offset(0, I);
                }
                else
                {
                    WkCell = BaseCell.get_Offset(I, 0);
                }
                SetCellFormula(WkCell, Data[I], ColorID);
            }
        }

        /// <summary>
        /// Titles and data both run perpendicular to GoAcross, with the data one step over:
        /// BaseCell A1, GoAcross true, titles {T1,T2} and data {d1,d2} give T1 in A1, T2 in A2, d1
        /// in B1 and d2 in B2, so each value sits beside its title.
        /// </summary>
        public static void InsertRange(Excel.Range BaseCell, bool GoAcross, string[] DataTitle, string[] Data)
        {
            InsertRange(BaseCell, !GoAcross, TITLE_COLOR, DataTitle);

            if (GoAcross)
            {
                BaseCell = BaseCell.get_Offset(0, 1);
            }
            else
            {
                BaseCell = BaseCell.get_Offset(1, 0);
            }

            InsertRange(BaseCell, !GoAcross, Data);
        }

        public static void InsertRange(Excel.Range BaseCell, bool GoAcross, string[] DataTitle, string[,] Data)
        {
            InsertRange(BaseCell, !GoAcross, TITLE_COLOR, DataTitle);

            if (GoAcross)
            {
                BaseCell = BaseCell.get_Offset(0, 1);
            }
            else
            {
                BaseCell = BaseCell.get_Offset(1, 0);
            }

            InsertRange(BaseCell, GoAcross, Data);
        }

        public static void InsertRange(Excel.Range BaseCell, bool GoAcross, string[,] Data)
        {
            InsertRange(BaseCell, GoAcross, DATA_COLOR, Data);
        }

        public static void InsertRange(Excel.Range BaseCell, bool GoAcross, int ColorID, string[,] Data)
        {
            Excel.Range WkCell;
            // The first dimension is the row offset and the second the column offset when GoAcross
            // is set; otherwise they swap, so a 2x3 array written from B1 with GoAcross false puts
            // Data[1,2] at offset (2,1), cell C3.
            int Cols = Data.GetLength(0), Datas = Data.GetLength(1);
            for (int I = 0; I < Cols; I++)
            {
                for (int J = 0; J < Datas; J++)
                {
                    if (GoAcross)
                    {
                        WkCell = BaseCell.get_Offset(I, J);
                    }
                    else
                    {
                        WkCell = BaseCell.get_Offset(J, I);
                    }
                    SetCellFormula(WkCell, Data[I, J], ColorID);
                }
            }
        }

        #region CellBasic
        /// <summary>
        /// Snapshot of the five cell properties that Undo writes back, each read once at
        /// construction and held as object, the type the interop properties return.
        /// </summary>
        private struct CellBasic
        {
            public Object Formula;
            public Object Value2;
            public Object ColorIndex;
            public Object WrapText;
            public Object NumberFormat;

            public CellBasic(Excel.Range Cell)
            {
                Formula = Cell.Formula;
                Value2 = Cell.Value2;
                ColorIndex = Cell.Interior.ColorIndex;
                WrapText = Cell.WrapText;
                NumberFormat = Cell.NumberFormat;
            }
        }
        #endregion

        #endregion
    }
}
