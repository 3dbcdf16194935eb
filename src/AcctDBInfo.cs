/*
 * Parses one caret-separated account-set row into fields and decides its display text: ToString
 * gives the code and name joined by a space when ShowCode is set, and the name alone otherwise.
 */
using System.Windows.Forms;
using System.Data.SqlClient;
using Excel = Microsoft.Office.Interop.Excel;


namespace Ralratix.AcctAddIn
{
    internal struct AcctDBInfo
    {
        public string AcctID;
        public string AcctCode; //会计科目编码
        public string AcctName; //会计科目名称
        public string DBName;   //会计科目数据库名称
        public string DBType;   //会计科目数据库类型
        public bool ShowCode;  //是否显示代码

        /// <summary>
        /// One row of the account-set list: id^code^name^dbname^dbtype.
        /// </summary>
        public AcctDBInfo(string Row, bool pShowCode)
        {
            // Only the whole row is trimmed, not each field; a row with fewer than five fields
            // makes the indexing below throw.
            string[] vField = Row.Trim().Split('^');
            AcctID = vField[0];
            AcctCode = vField[1];
            AcctName = vField[2];
            DBName = vField[3];
            DBType = vField[4];
            ShowCode = pShowCode;
        }

        public override string ToString()
        {
            if (this.ShowCode)
                return AcctCode + " " + AcctName;
            else
                return AcctName;
        }
    }
}
