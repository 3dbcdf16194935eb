/*
 * Implements the builder with fixed answers rather than database queries. Account-set, account and
 * currency names come from literal strings, the account list is read from a text file, and each
 * data item is handed back as its own field name. Every SQL builder returns an empty string, and
 * the optional year-start and unposted builders are left to the base defaults, which are empty as
 * well.
 */
namespace Ralratix.AcctAddIn
{
    //模拟数据源的生成类
    internal class AcctSQLBuilderDemo : AcctSQLBuilder
    {
        public override string BuilderName
        {
            get { return "DEMO"; }
        }

        public override string GetAcctSets()
        {
            // One caret-separated record that names the set 模拟数据 ("simulated data"); the other
            // fields are the literal value 1.
            return "1^1^模拟数据^1^1";
        }

        public override string GetAcctSetName(string AcctSetCode)
        {
            return "模拟数据";
        }

        public override string GetSubClass()
        {
            // There are no auxiliary classes here, so the three auxiliary lookups below also
            // return empty strings.
            return "";
        }

        public override string GetAcctSubClass(string Acct, string AcctSetCode)
        {
            return "";
        }

        public override string GetAcctUseSub(string SubCode, string AcctSetCode)
        {
            return "";
        }

        public override string GetAcctSub(string ItemClassID, int Level)
        {
            return "";
        }

        public override string GetCurrency()
        {
            // A caret-separated code and name pair; GetCurrencyName gives the same name for any
            // code.
            return "*^人民币";
        }

        public override string GetCurrencyName(string CurrencyCode, string AcctSetCode)
        {
            return "人民币";
        }

        public override string GetAccounts(string AcctSetCode)
        {
            // This is the only member whose result isn't a literal: it is the text of the file at
            // GlobalData.ACCTDEMO_FILE, whatever AcctSetCode is.
            return XMLTextHelper.ReadFromTxtFile(GlobalData.ACCTDEMO_FILE);
        }

        public override string GetAcctName(string Acct, string AcctSetCode, bool NeedFullName)
        {
            // Every account gets the same name, whether or not NeedFullName is set.
            return "模拟科目";
        }

        public override string GetFieldName(string DataItem)
        {
            // Identity mapping: the data item itself is used as the field name.
            return DataItem;
        }

        public override string BuildSQLStr(string acctExp, string fieldExp, string dataYear, string dataMonth, string CurrencyCode)
        {
            // All four SQL builders return empty strings, so this builder produces no query for
            // any account or auxiliary expression.
            return "";
        }

        public override string BuildSQLStr(string account, string subClass, string subCodeExp, string fieldExp, string dataYear, string dataMonth, string CurrencyCode)
        {
            return "";
        }

        public override string BuildSpecialSQLStr(string acctExp, string fieldExp, string dataYear, string dataMonth, string CurrencyCode)
        {
            return "";
        }

        public override string BuildSpecialSQLStr(string account, string subClass, string subCodeExp, string fieldExp, string dataYear, string dataMonth, string CurrencyCode)
        {
            return "";
        }
    }
}
