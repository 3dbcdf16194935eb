/*
 * Shows the installed version from XMLTextHelper.GetLocalVersion; if reading it throws, the label
 * shows the exception message instead.
 */
using System;
using System.Windows.Forms;

namespace Ralratix.AcctAddIn
{
    /// <summary>
    /// 关于
    /// </summary>
    internal partial class frmAbout : Form
    {
        public frmAbout()
        {
            InitializeComponent();
            try
            {
                lblVersion.Text = "版本：" + XMLTextHelper.GetLocalVersion();
            }
            catch (Exception exc)
            {
                lblVersion.Text = exc.Message;
            }
        }
    }
}
