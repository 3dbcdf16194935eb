/*
 * Implements the worksheet functions Excel calls through the add-in's automation object. Each
 * lookup first checks for a login, then asks AcctDataProvider and turns an empty answer into a
 * marker string: a number marker for AcctData and a text marker for the others. Any exception
 * becomes GlobalData.ERROR_RESULT, so a failure shows up as a cell value rather than escaping into
 * Excel.
 */
using System;
using System.Runtime.InteropServices;

namespace Ralratix.AcctAddIn
{
    /// <summary>
    /// The workbook functions, handed to Excel as the add-in's automation object.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class RalratixAddIn : IRalratixAddIn
    {
        /// <summary>
        /// An empty AcctSysProvider counts as no login, and every public function then returns
        /// GlobalData.NOT_LOGIN_IN without querying.
        /// </summary>
        private static bool IsLoggedIn()
        {
            return AcctDataProvider.AcctSysProvider != "";
        }

        private static string NumberResult(string Result)
        {
            // An empty figure becomes GlobalData.NO_DATA_FOUND so the cell shows a marker instead
            // of a blank; a null result passes through unchanged.
            return Result == "" ? GlobalData.NO_DATA_FOUND : Result;
        }

        private static string TextResult(string Result)
        {
            return Result == "" ? GlobalData.NO_STRDATA_FOUND : Result;
        }

        public string AcctData(string Acct, string DataItem, string Period, string AcctSetCode, string CurrencyCode)
        {
            if (!IsLoggedIn())
                return GlobalData.NOT_LOGIN_IN;
            try
            {
                return NumberResult(AcctDataProvider.GetAcctData(Acct, DataItem, Period, AcctSetCode, CurrencyCode));
            }
            catch
            {
                return GlobalData.ERROR_RESULT;
            }
        }

        public string AcctName(string Acct, string AcctSetCode, int NeedFullName)
        {
            if (!IsLoggedIn())
                return GlobalData.NOT_LOGIN_IN;
            try
            {
                return TextResult(AcctDataProvider.GetAcctName(Acct, AcctSetCode, NeedFullName));
            }
            catch
            {
                return GlobalData.ERROR_RESULT;
            }
        }

        public string AcctInfo(string Acct, string InfoName, string AcctSetCode)
        {
            if (!IsLoggedIn())
                return GlobalData.NOT_LOGIN_IN;
            try
            {
                // InfoName is trimmed and upper-cased, so " name " and "NAME" ask for the same
                // item; a null InfoName throws here and comes back as ERROR_RESULT.
                return TextResult(AcctDataProvider.GetAcctInfo(Acct, InfoName.Trim().ToUpper(), AcctSetCode));
            }
            catch
            {
                return GlobalData.ERROR_RESULT;
            }
        }

        public string AcctSetName(string AcctSetCode)
        {
            if (!IsLoggedIn())
                return GlobalData.NOT_LOGIN_IN;
            try
            {
                return TextResult(AcctDataProvider.GetAcctSetName(AcctSetCode));
            }
            catch
            {
                return GlobalData.ERROR_RESULT;
            }
        }

        public string CurrencyName(string Currency, string AcctSetCode)
        {
            if (!IsLoggedIn())
                return GlobalData.NOT_LOGIN_IN;
            try
            {
                return TextResult(AcctDataProvider.GetCurrencyName(Currency, AcctSetCode));
            }
            catch
            {
                return GlobalData.ERROR_RESULT;
            }
        }

        public string Test(int Para)
        {
            if (!IsLoggedIn())
                return GlobalData.NOT_LOGIN_IN;
            // With a login, Para 5 gives the caption text followed by " 5".
            return "会计精灵 " + Para.ToString();
        }
    }
}
