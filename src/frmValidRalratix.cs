/*
 * Dialog that shows ValidationHelper.RalratixID and checks the code the user types with
 * ValidationHelper.Check. Success sets DialogResult to OK, which ends a ShowDialog call; a wrong
 * code or an exception shows an error and keeps the form open.
 */
using System;
using System.Windows.Forms;

namespace Ralratix.AcctAddIn
{
    /// <summary>
    /// 软件验证
    /// </summary>
    internal partial class frmValidRalratix : Form
    {
        public frmValidRalratix()
        {
            InitializeComponent();
            txtRalratixID.Text = ValidationHelper.RalratixID;
        }

        private void btnValid_Click(object sender, EventArgs e)
        {
            try
            {
                // Because the text is trimmed first, spaces around the typed code never count
                // against it.
                if (ValidationHelper.Check(txtValidCode.Text.Trim()))
                {
                    MsgBox.ShowInfo("验证成功，感谢您使用会计精灵！");
                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    MsgBox.ShowError("验证码错误，请核对后重新输入！");
                    txtValidCode.Focus();
                }
            }
            catch (Exception exc)
            {
                MsgBox.ShowError(exc.Message);
            }
        }
    }
}
