/*
 * Edits the database connection and user settings held through XMLTextHelper. The constructor
 * loads each "DB" and "User" item into the controls, and OK writes them all back and closes the
 * dialog. User ID and password are stored Base64-encoded. The custom account-set list is stored as
 * one '|'-terminated string but edited one row per line.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace Ralratix.AcctAddIn
{
    /// <summary>
    /// 数据库配置
    /// </summary>
    internal partial class frmDBSetup : Form
    {
        public frmDBSetup()
        {
            InitializeComponent();
            LoadConfig();
        }

        /// <summary>
        /// The default is used only when the read throws; a value that reads back empty is returned
        /// as is.
        /// </summary>
        private static string ReadItem(string SectionName, string ItemName, string DefaultValue)
        {
            try
            {
                return XMLTextHelper.GetConfigItem(SectionName, ItemName);
            }
            catch
            {
                return DefaultValue;
            }
        }

        /// <summary>
        /// Text that is not valid Base64 yields "" instead of an error, so a bad stored value just
        /// leaves the field blank.
        /// </summary>
        private static string Decode(string Value)
        {
            try
            {
                return EnDecode.DecodeBase64(Value);
            }
            catch
            {
                return "";
            }
        }

        private void LoadConfig()
        {
            int vIndex = cboProvider.Items.IndexOf(ReadItem("DB", "Provider", "模拟数据"));
            // The provider is stored as the combo box text, and a name not in the list falls back
            // to the first entry.
            cboProvider.SelectedIndex = vIndex >= 0 ? vIndex : 0;

            txtServer.Text = ReadItem("DB", "Server", "");
            txtDatabase.Text = ReadItem("DB", "Database", "");

            // Any value other than "0", including the default, selects Windows authentication.
            if (ReadItem("DB", "Integrated", "1") == "0")
                rdoSQL.Checked = true;
            else
                rdoWindows.Checked = true;

            txtUserID.Text = Decode(ReadItem("DB", "UserID", ""));
            txtPassword.Text = Decode(ReadItem("DB", "Password", ""));

            txtAgentName.Text = ReadItem("User", "AgentName", "");
            chkUseAcctSetList.Checked = ReadItem("User", "UseAcctSetList", "0") == "1";
            txtAcctSetList.Text = ListToText(ReadItem("User", "AcctSetList", ""));

            // Runs after all values are set, since CheckedChanged does not fire when the checkbox
            // value is unchanged.
            UpdateControls();
        }

        private static string ListToText(string AcctSetList)
        {
            StringBuilder vText = new StringBuilder();
            // Turns "a|b|" into "a\r\nb\r\n", trimming rows and dropping blank ones.
            foreach (string vRow in AcctSetList.Split('|'))
            {
                if (vRow.Trim() != "")
                    vText.Append(vRow.Trim()).Append("\r\n");
            }
            return vText.ToString();
        }

        private static string TextToList(string Value)
        {
            StringBuilder vList = new StringBuilder();
            // Line breaks and '|' both separate rows, so "a\r\n\r\nb" becomes "a|b|", always
            // ending with '|'.
            foreach (string vRow in Value.Split(new char[] { '\r', '\n', '|' }))
            {
                if (vRow.Trim() != "")
                    vList.Append(vRow.Trim()).Append("|");
            }
            return vList.ToString();
        }

        /// <summary>
        /// Enables the login fields only for SQL Server authentication and the list box only when
        /// the custom list is checked.
        /// </summary>
        private void UpdateControls()
        {
            txtUserID.Enabled = rdoSQL.Checked;
            txtPassword.Enabled = rdoSQL.Checked;
            txtAcctSetList.Enabled = chkUseAcctSetList.Checked;
        }

        private void rdoLogin_CheckedChanged(object sender, EventArgs e)
        {
            UpdateControls();
        }

        private void chkUseAcctSetList_CheckedChanged(object sender, EventArgs e)
        {
            UpdateControls();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Items are written one by one, so if a write throws, the earlier items stay saved
                // and the dialog stays open showing the error.
                XMLTextHelper.SetConfigItem("DB", "Provider", cboProvider.Text);
                XMLTextHelper.SetConfigItem("DB", "Server", txtServer.Text.Trim());
                XMLTextHelper.SetConfigItem("DB", "Database", txtDatabase.Text.Trim());
                XMLTextHelper.SetConfigItem("DB", "Integrated", rdoWindows.Checked ? "1" : "0");
                XMLTextHelper.SetConfigItem("DB", "UserID", EnDecode.EncodeBase64(txtUserID.Text.Trim()));
                // The password is stored untrimmed, while the user ID is trimmed.
                XMLTextHelper.SetConfigItem("DB", "Password", EnDecode.EncodeBase64(txtPassword.Text));

                XMLTextHelper.SetConfigItem("User", "AgentName", txtAgentName.Text.Trim());
                XMLTextHelper.SetConfigItem("User", "UseAcctSetList", chkUseAcctSetList.Checked ? "1" : "0");
                XMLTextHelper.SetConfigItem("User", "AcctSetList", TextToList(txtAcctSetList.Text));

                this.DialogResult = DialogResult.OK;
            }
            catch (Exception exc)
            {
                MsgBox.ShowError(exc.Message);
            }
        }
    }
}
