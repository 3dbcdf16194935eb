/*
 * Builds a read-only, line-by-line explanation of one worksheet formula and shows it in a small
 * dialog opened at the mouse position. Explain first checks that the formula calls a supported
 * function, strips any prefix before the '!', and decodes the arguments. It then appends one
 * labelled line per non-empty argument. Account and data-item names come from AcctDataProvider,
 * while account-set and currency names are looked up in the caller's combo boxes, so those must
 * already be filled.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Ralratix.AcctAddIn.AutoFormulaMaker
{
    /// <summary>
    /// 公式说明
    /// </summary>
    internal partial class frmFormulaExplain : Form
    {
        /// <summary>
        /// Canonical spellings that GetDisplayName uses to show a decoded function name.
        /// </summary>
        private static readonly string[] FunctionNames = new string[] {
            "AcctData", "AcctName", "AcctInfo", "AcctSetName", "CurrencyName", "AcctMonth", "CToday", "CMonthEnd" };

        public frmFormulaExplain(string Formula, ComboBox AcctSets, ComboBox Currency, Point MousePosition)
        {
            InitializeComponent();
            // The designer sets StartPosition to Manual, so this location is kept and the dialog
            // opens where the user right-clicked.
            this.Location = MousePosition;
            txtExplain.Text = Explain(Formula, AcctSets, Currency);
        }

        private static string Explain(string Formula, ComboBox AcctSets, ComboBox Currency)
        {
            // A null formula becomes empty, and the leading '=' is dropped, so "=AcctData(...)"
            // and "AcctData(...)" are handled the same way.
            string vFormula = (Formula ?? "").Trim().TrimStart('=');
            string vName = FormulaBuilder.GetFunctionName(vFormula);
            // SUPPORT_FUNCTION is searched for ",name,", so the list must start and end with
            // commas and a partial name cannot match.
            if (vName == "" || GlobalData.SUPPORT_FUNCTION.IndexOf("," + vName + ",") < 0)
                return "不是会计精灵函数";

            // Searches backward from the first '(' for a '!', so a qualifier such as "X!AcctData("
            // is cut off and a '!' inside the arguments is ignored.
            int vPos = vFormula.LastIndexOf('!', vFormula.IndexOf('('));
            if (vPos >= 0)
                vFormula = vFormula.Substring(vPos + 1);

            string FunctionName, AcctCode, DataCode, Period, AcctSetCode, CurrencyCode;
            try
            {
                FormulaBuilder.DecodeFunctionAcctData(vFormula, out FunctionName, out AcctCode, out DataCode,
                    out Period, out AcctSetCode, out CurrencyCode);
            }
            catch
            {
                // A formula the decoder rejects gets the same message as an unsupported function.
                return "不是会计精灵函数";
            }

            StringBuilder vText = new StringBuilder();
            vText.Append("函数：").Append(GetDisplayName(FunctionName)).Append("\r\n");

            if (AcctCode != "")
            {
                string vAcctName;
                try
                {
                    // If the lookup fails, the exception message takes the place of the name, so
                    // the rest of the explanation is still shown.
                    vAcctName = AcctDataProvider.GetAcctName(AcctCode, AcctSetCode);
                }
                catch (Exception exc)
                {
                    vAcctName = exc.Message;
                }
                vText.Append("科目：").Append(AcctCode).Append(" ").Append(vAcctName).Append("\r\n");
            }

            if (DataCode != "")
            {
                // This comparison is case-sensitive, so only the exact spelling "ACCTINFO" shows
                // the code as an info item and skips the data-name lookup.
                if (FunctionName == "ACCTINFO")
                {
                    vText.Append("信息项：").Append(DataCode).Append("\r\n");
                }
                else
                {
                    string vDataName;
                    try
                    {
                        vDataName = AcctDataProvider.GetDataName(DataCode);
                    }
                    catch (Exception exc)
                    {
                        vDataName = exc.Message;
                    }
                    vText.Append("数据项：").Append(DataCode).Append(" ").Append(vDataName).Append("\r\n");
                }
            }

            if (Period != "")
            {
                vText.Append("期间：").Append(Period).Append("\r\n");
            }

            if (AcctSetCode != "")
            {
                string vSetName = "";
                // An item matches on either the full code or the part before the first '-', so
                // "001-2" matches a set whose code is "001". If nothing matches, only the code is
                // shown.
                string vSetCode = AcctSetCode.Split('-')[0];
                foreach (object vItem in AcctSets.Items)
                {
                    if (vItem is AcctDBInfo && (((AcctDBInfo)vItem).AcctCode == AcctSetCode || ((AcctDBInfo)vItem).AcctCode == vSetCode))
                    {
                        vSetName = ((AcctDBInfo)vItem).AcctName;
                        break;
                    }
                }
                vText.Append("账套：").Append(AcctSetCode).Append(" ").Append(vSetName).Append("\r\n");
            }

            if (CurrencyCode != "")
            {
                // If no currency item has this key, the raw code is displayed.
                string vCurrency = CurrencyCode;
                foreach (object vItem in Currency.Items)
                {
                    if (vItem is KeyValuePair && ((KeyValuePair)vItem).Key == CurrencyCode)
                    {
                        vCurrency = ((KeyValuePair)vItem).Value;
                        break;
                    }
                }
                vText.Append("币种：").Append(vCurrency).Append("\r\n");
            }

            // TrimEnd removes the final "\r\n" so the text box has no trailing blank line.
            return vText.ToString().TrimEnd();
        }

        private static string GetDisplayName(string FunctionName)
        {
            // The comparison ignores case, so "ACCTDATA" is shown as "AcctData". A name that is
            // not in the list is returned unchanged.
            foreach (string vName in FunctionNames)
            {
                if (string.Equals(vName, FunctionName, StringComparison.OrdinalIgnoreCase))
                    return vName;
            }
            return FunctionName;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
