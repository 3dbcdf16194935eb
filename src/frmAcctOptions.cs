/*
 * Edits four on/off options that XMLTextHelper keeps under Options as "1" or "0". The constructor
 * loads each checkbox, and OK writes all four back.
 */
using System;
using System.Windows.Forms;

namespace Ralratix.AcctAddIn
{
    /// <summary>
    /// 选项
    /// </summary>
    internal partial class frmAcctOptions : Form
    {
        public frmAcctOptions()
        {
            InitializeComponent();

            chkDataItemOrdered.Checked = ReadFlag("DataItemOrdered", "0");
            chkShowAcctCode.Checked = ReadFlag("ShowAcctCode", "1");
            chkShowDbCode.Checked = ReadFlag("ShowDbCode", "0");
            chkIncludeCurrencyName.Checked = ReadFlag("IncludeCurrencyName", "0");
        }

        private static bool ReadFlag(string ItemName, string DefaultValue)
        {
            string vValue;
            try
            {
                vValue = XMLTextHelper.GetConfigItem("Options", ItemName);
            }
            catch
            {
                // A read failure falls back to the default, so ShowAcctCode starts checked; any
                // stored value other than "1" reads as unchecked.
                vValue = DefaultValue;
            }
            return vValue == "1";
        }

        private static void SaveFlag(string ItemName, bool Value)
        {
            XMLTextHelper.SetConfigItem("Options", ItemName, Value ? "1" : "0");
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFlag("DataItemOrdered", chkDataItemOrdered.Checked);
                SaveFlag("ShowAcctCode", chkShowAcctCode.Checked);
                SaveFlag("ShowDbCode", chkShowDbCode.Checked);
                SaveFlag("IncludeCurrencyName", chkIncludeCurrencyName.Checked);

                // Setting DialogResult closes the modal dialog. If a write throws, the writes
                // before it stay saved and the dialog stays open.
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception exc)
            {
                MsgBox.ShowError(exc.Message);
            }
        }
    }
}
