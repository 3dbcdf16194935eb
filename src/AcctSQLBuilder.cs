/*
 * Defines the contract a data-source builder must fulfil: each method returns a string, either
 * lookup text or an SQL query, built from account, auxiliary-item, year, month and currency
 * arguments. Every subclass must supply the abstract members, while the virtual ones default to
 * empty strings (or three empty out values for ParseDataItem), so a subclass may leave them out.
 * Overloads pair a form taking an account expression with a form taking an account, an auxiliary
 * class and an auxiliary code expression.
 */
using System.Windows.Forms;

namespace Ralratix.AcctAddIn
{
    //会计数据源函数创建时使用的SQL生成类，继承此抽象类可以实现不同的数据源生成
    internal abstract class AcctSQLBuilder
    {
        /// <summary>
        /// Identifies the concrete builder; the demo subclass returns "DEMO".
        /// </summary>
        public abstract string BuilderName { get; }

        //账套目录
        public abstract string GetAcctSets();
        //返回账套名称
        public abstract string GetAcctSetName(string AcctSetCode);
        //核算项目
        public abstract string GetSubClass();
        //返回某科目使用的核算项目
        public abstract string GetAcctSubClass(string Acct, string AcctSetCode);
        //返回指定核算项目使用的科目列表
        public abstract string GetAcctUseSub(string SubCode, string AcctSetCode);
        //科目核算对象（明细）清单
        public abstract string GetAcctSub(string ItemClassID, int Level);
        //币别定义
        public abstract string GetCurrency();
        //返回币种名称
        public abstract string GetCurrencyName(string CurrencyCode, string AcctSetCode);
        //会计科目
        public abstract string GetAccounts(string AcctSetCode);
        //返回科目的名称
        public abstract string GetAcctName(string Acct, string AcctSetCode, bool NeedFullName);
        //返回数据项对应的字段名称
        public abstract string GetFieldName(string DataItem);
        //返回账套数据库名称
        public virtual string GetAcctSetDBName(string AcctSetCode, string Year)
        {
            // Any builder that does not override this gives callers an empty string; the year and
            // account-info lookups below follow the same default.
            return "";
        }
        //返回账套年份
        public virtual string GetAcctSetYear(string AcctSetCode)
        {
            return "";
        }
        //返回科目的信息
        public virtual string GetAcctInfo(string Acct, string InfoName, string AcctSetCode)
        {
            return "";
        }

        //分析数据项列表，返回：普通数据项，特殊数据项，其它数据项
        public virtual void ParseDataItem(string[] DataItems, out string RegularDataItem, out string SpecialDataItem, out string ExtraDataItem)
        {
            // C# requires every out parameter to be assigned before returning, so the default sets
            // all three to empty and ignores DataItems entirely.
            RegularDataItem = "";
            SpecialDataItem = "";
            ExtraDataItem = "";
        }

        //用于科目函数生成SQL字符串
        public abstract string BuildSQLStr(string acctExp, string fieldExp, string dataYear, string dataMonth, string CurrencyCode);
        //用于辅助核算项函数生成SQL字符串
        public abstract string BuildSQLStr(string account, string subClass, string subCodeExp, string fieldExp, string dataYear, string dataMonth, string CurrencyCode);
        //生成特殊数据项使用的SQL字符串
        public abstract string BuildSpecialSQLStr(string acctExp, string fieldExp, string dataYear, string dataMonth, string CurrencyCode);
        //生成辅助核算项函数特殊数据项使用的SQL字符串
        public abstract string BuildSpecialSQLStr(string account, string subClass, string subCodeExp, string fieldExp, string dataYear, string dataMonth, string CurrencyCode);

        /// <summary>
        /// The year-start and unposted builders are optional.
        /// </summary>
        public virtual string BuildYearStartSQLStr(string acctExp, string fieldExp, string dataYear, string CurrencyCode)
        {
            return "";
        }
        /// <summary>
        /// This overload mirrors the one above for auxiliary items: it takes an account, an
        /// auxiliary class and a code expression, but no month.
        /// </summary>
        public virtual string BuildYearStartSQLStr(string account, string subClass, string subCodeExp, string fieldExp, string dataYear, string CurrencyCode)
        {
            return "";
        }
        /// <summary>
        /// Unlike the year-start builders, the unposted builders also take a month; any subclass
        /// that doesn't override them, the demo builder included, returns an empty string.
        /// </summary>
        public virtual string BuildUnpostSQLStr(string acctExp, string fieldExp, string dataYear, string dataMonth, string CurrencyCode)
        {
            return "";
        }
        public virtual string BuildUnpostSQLStr(string account, string subClass, string subCodeExp, string fieldExp, string dataYear, string dataMonth, string CurrencyCode)
        {
            return "";
        }
    }
}
