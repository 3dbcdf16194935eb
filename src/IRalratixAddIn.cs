/*
 * Declares a COM-visible interface of string-returning lookups for account data, names and info,
 * account set names and currency names, mostly scoped by an account set code.
 */
using System.Runtime.InteropServices;

namespace Ralratix.AcctAddIn
{
    /// <summary>
    /// Exposes the interface to COM clients even when the assembly hides types by default.
    /// </summary>
    [ComVisible(true)]
    public interface IRalratixAddIn
    {
        //账户
        string AcctData(string Acct, string DataItem, string Period, string AcctSetCode, string CurrencyCode);
        string AcctName(string Acct, string AcctSetCode, int NeedFullName);
        string AcctInfo(string Acct, string InfoName, string AcctSetCode);

        //账套
        string AcctSetName(string AcctSetCode);

        //币种
        string CurrencyName(string Currency, string AcctSetCode);

        //Test
        string Test(int Para);

    }
}
