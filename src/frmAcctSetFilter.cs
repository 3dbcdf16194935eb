/*
 * Lets the user choose which account sets are active. The constructor fills a checked list from
 * AcctDataProvider.GetAcctSets and pre-checks the sets found in the saved "SelectedAcctSets"
 * setting. OK writes the checked codes back to the config, to AcctDataProvider.SelectedAcctSets
 * and to vSelectedAcctSets.
 */
using System;
using System.Windows.Forms;

namespace Ralratix.AcctAddIn
{
    /// <summary>
    /// 账套权限
    /// </summary>
    internal partial class frmAcctSetFilter : Form
    {
        /// <summary>
        /// Stays "" unless OK is pressed with at least one set checked.
        /// </summary>
        public string vSelectedAcctSets = "";

        public frmAcctSetFilter()
        {
            InitializeComponent();
            FillAcctSets();
        }

        private void FillAcctSets()
        {
            try
            {
                string vSelected = "";
                try
                {
                    // A failed read leaves vSelected empty, and an empty selection checks every
                    // set.
                    vSelected = XMLTextHelper.GetConfigItem("User", "SelectedAcctSets");
                }
                catch
                {
                }

                clbAcctSets.Items.Clear();
                foreach (string vRow in AcctDataProvider.GetAcctSets().Split('|'))
                {
                    if (vRow.Trim() == "")
                        continue;

                    AcctDBInfo vInfo = new AcctDBInfo(vRow, true);

                    // Codes are matched with commas on both sides, so in ",01,03," the code "03"
                    // matches but "1" does not.
                    bool vChecked = vSelected == "" || vSelected.IndexOf("," + vInfo.AcctCode + ",") >= 0;
                    clbAcctSets.Items.Add(vInfo, vChecked);
                }
            }
            catch (Exception exc)
            {
                MsgBox.ShowError(exc.Message);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // With nothing checked, the saved selection is left as it was, but the dialog
                // still closes with OK.
                if (clbAcctSets.CheckedItems.Count > 0)
                {
                    // Leading and trailing commas give the ",01,03," shape that FillAcctSets
                    // searches.
                    string vSelected = ",";
                    foreach (AcctDBInfo vInfo in clbAcctSets.CheckedItems)
                    {
                        vSelected += vInfo.AcctCode + ",";
                    }

                    XMLTextHelper.SetConfigItem("User", "SelectedAcctSets", vSelected);
                    AcctDataProvider.SelectedAcctSets = vSelected;
                    vSelectedAcctSets = vSelected;
                }

                this.DialogResult = DialogResult.OK;
            }
            catch (Exception exc)
            {
                MsgBox.ShowError(exc.Message);
            }
        }
    }
}
