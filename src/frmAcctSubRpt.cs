/*
 * Collects the inputs for a summary by accounting item class. The constructor loads the classes
 * into a combo box. Each class change reloads the accounts that use that class in the given
 * account set, along with the items of that class. OK validates the choices and copies the class
 * and the checked accounts and items into the fields behind the read-only properties. Rows from
 * AcctDataProvider are split on '|' and fields on '^', and blank rows are skipped.
 */
using System;
using System.Windows.Forms;

namespace Ralratix.AcctAddIn
{
    /// <summary>
    /// 核算项目汇总表
    /// </summary>
    internal partial class frmAcctSubRpt : Form
    {
        /// <summary>
        /// Must be assigned before FillSubClass, because selecting the first class there runs
        /// cboSubClass_SelectedIndexChanged, which passes this code to GetAcctUseSub.
        /// </summary>
        private string vAcctSetCode;
        /// <summary>
        /// These four keep their empty defaults until OK succeeds, so callers should read them only
        /// after a DialogResult of OK.
        /// </summary>
        private string vSubClass = "";
        private string vSubClassName = "";
        private KeyValuePair[] vAccts = new KeyValuePair[0];
        private KeyValuePair[] vItems = new KeyValuePair[0];

        public frmAcctSubRpt(string AcctSetCode)
        {
            InitializeComponent();
            vAcctSetCode = AcctSetCode;
            FillSubClass();
        }

        public string SelectedSubClass
        {
            get { return vSubClass; }
        }

        public string SelectedSubClassName
        {
            get { return vSubClassName; }
        }

        public KeyValuePair[] SelectedAccts
        {
            get { return vAccts; }
        }

        public KeyValuePair[] SelectedItems
        {
            get { return vItems; }
        }

        private void FillSubClass()
        {
            try
            {
                cboSubClass.Items.Clear();
                foreach (string vRow in AcctDataProvider.GetSubClass().Split('|'))
                {
                    string[] vFields = vRow.Split('^');
                    // Rows with fewer than three fields or a blank code are dropped. The third
                    // field becomes the Description that the selection handler uses as the
                    // item-class ID.
                    if (vFields.Length < 3 || vFields[0].Trim() == "")
                        continue;

                    string vCode = vFields[0].Trim();
                    cboSubClass.Items.Add(new KeyValuePair(vCode, vCode + " " + vFields[1].Trim(), vFields[2].Trim()));
                }

                // Choosing index 0 fires SelectedIndexChanged and fills both checked lists. With
                // no classes, both lists stay empty.
                if (cboSubClass.Items.Count > 0)
                    cboSubClass.SelectedIndex = 0;
            }
            catch (Exception exc)
            {
                MsgBox.ShowError(exc.Message);
            }
        }

        private void cboSubClass_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Both lists are cleared first so entries from a previous class never carry over.
                clbAccts.Items.Clear();
                clbItems.Items.Clear();

                if (cboSubClass.SelectedIndex < 0)
                    return;

                string vItemClassID = ((KeyValuePair)cboSubClass.SelectedItem).Description;

                // Accounts are filtered by item class and account set, while the items below are
                // filtered by class only.
                foreach (string vRow in AcctDataProvider.GetAcctUseSub(vItemClassID, vAcctSetCode).Split('|'))
                {
                    if (vRow.Trim() == "")
                        continue;

                    string[] vFields = vRow.Split('^');
                    string vName = vFields.Length > 1 ? vFields[1].Trim() : "";
                    clbAccts.Items.Add(new KeyValuePair(vFields[0].Trim(), vFields[0].Trim() + " " + vName));
                }

                foreach (string vRow in AcctDataProvider.GetAcctSub(vItemClassID).Split('|'))
                {
                    if (vRow.Trim() == "")
                        continue;

                    string[] vFields = vRow.Split('^');
                    string vName = vFields.Length > 1 ? vFields[1].Trim() : "";
                    // The bare name is kept as Description so btnOK can pass it on without the
                    // code prefix.
                    clbItems.Items.Add(new KeyValuePair(vFields[0].Trim(), vFields[0].Trim() + " " + vName, vName));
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
                // Checks run in this order and stop at the first failure, leaving the dialog open
                // and the previous results unchanged.
                if (cboSubClass.SelectedIndex < 0)
                {
                    MsgBox.ShowError("请选择核算项目类别");
                    return;
                }
                if (clbAccts.CheckedItems.Count == 0)
                {
                    MsgBox.ShowError("请至少选择一个会计科目");
                    return;
                }
                if (clbItems.CheckedItems.Count == 0)
                {
                    MsgBox.ShowError("请至少选择一个核算项目");
                    return;
                }

                KeyValuePair vClass = (KeyValuePair)cboSubClass.SelectedItem;

                KeyValuePair[] vAcctList = new KeyValuePair[clbAccts.CheckedItems.Count];
                for (int i = 0; i < vAcctList.Length; i++)
                {
                    vAcctList[i] = (KeyValuePair)clbAccts.CheckedItems[i];
                }

                KeyValuePair[] vItemList = new KeyValuePair[clbItems.CheckedItems.Count];
                for (int i = 0; i < vItemList.Length; i++)
                {
                    KeyValuePair vItem = (KeyValuePair)clbItems.CheckedItems[i];
                    // Items are rebuilt as key plus bare name, whereas accounts are passed on as
                    // the same objects shown in the list.
                    vItemList[i] = new KeyValuePair(vItem.Key, vItem.Description);
                }

                vSubClass = vClass.Key;
                // Drops the code prefix, expecting Value to start with the code as built in
                // FillSubClass: with Key "01" and Value "01 客户", Substring(2) gives " 客户" and Trim
                // leaves "客户".
                vSubClassName = vClass.Value.Substring(vClass.Key.Length).Trim();
                vAccts = vAcctList;
                vItems = vItemList;

                this.DialogResult = DialogResult.OK;
            }
            catch (Exception exc)
            {
                MsgBox.ShowError(exc.Message);
            }
        }
    }
}
