using System.Windows.Forms;

namespace Ralratix.AcctAddIn
{
    internal partial class frmDBSetup
    {
        private System.ComponentModel.IContainer components = null;

        private Label lblProvider;
        private ComboBox cboProvider;
        private Label lblServer;
        private TextBox txtServer;
        private Label lblDatabase;
        private TextBox txtDatabase;
        private GroupBox grpLogin;
        private RadioButton rdoWindows;
        private RadioButton rdoSQL;
        private Label lblUserID;
        private TextBox txtUserID;
        private Label lblPassword;
        private TextBox txtPassword;
        private Label lblAgentName;
        private TextBox txtAgentName;
        private CheckBox chkUseAcctSetList;
        private Label lblAcctSetList;
        private TextBox txtAcctSetList;
        private Button btnOK;
        private Button btnCancel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblProvider = new System.Windows.Forms.Label();
            this.cboProvider = new System.Windows.Forms.ComboBox();
            this.lblServer = new System.Windows.Forms.Label();
            this.txtServer = new System.Windows.Forms.TextBox();
            this.lblDatabase = new System.Windows.Forms.Label();
            this.txtDatabase = new System.Windows.Forms.TextBox();
            this.grpLogin = new System.Windows.Forms.GroupBox();
            this.rdoWindows = new System.Windows.Forms.RadioButton();
            this.rdoSQL = new System.Windows.Forms.RadioButton();
            this.lblUserID = new System.Windows.Forms.Label();
            this.txtUserID = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.lblAgentName = new System.Windows.Forms.Label();
            this.txtAgentName = new System.Windows.Forms.TextBox();
            this.chkUseAcctSetList = new System.Windows.Forms.CheckBox();
            this.lblAcctSetList = new System.Windows.Forms.Label();
            this.txtAcctSetList = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpLogin.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblProvider
            // 
            this.lblProvider.AutoSize = true;
            this.lblProvider.Location = new System.Drawing.Point(12, 16);
            this.lblProvider.Name = "lblProvider";
            this.lblProvider.Size = new System.Drawing.Size(53, 12);
            this.lblProvider.TabIndex = 0;
            this.lblProvider.Text = "数据源：";
            // 
            // cboProvider
            // 
            this.cboProvider.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboProvider.FormattingEnabled = true;
            this.cboProvider.Items.AddRange(new object[] {
            "模拟数据",
            "金蝶K3",
            "金蝶KIS专业版",
            "用友U8",
            "用友通"});
            this.cboProvider.Location = new System.Drawing.Point(96, 12);
            this.cboProvider.Name = "cboProvider";
            this.cboProvider.Size = new System.Drawing.Size(264, 20);
            this.cboProvider.TabIndex = 1;
            // 
            // lblServer
            // 
            this.lblServer.AutoSize = true;
            this.lblServer.Location = new System.Drawing.Point(12, 46);
            this.lblServer.Name = "lblServer";
            this.lblServer.Size = new System.Drawing.Size(53, 12);
            this.lblServer.TabIndex = 2;
            this.lblServer.Text = "服务器：";
            // 
            // txtServer
            // 
            this.txtServer.Location = new System.Drawing.Point(96, 42);
            this.txtServer.Name = "txtServer";
            this.txtServer.Size = new System.Drawing.Size(264, 21);
            this.txtServer.TabIndex = 3;
            // 
            // lblDatabase
            // 
            this.lblDatabase.AutoSize = true;
            this.lblDatabase.Location = new System.Drawing.Point(12, 76);
            this.lblDatabase.Name = "lblDatabase";
            this.lblDatabase.Size = new System.Drawing.Size(77, 12);
            this.lblDatabase.TabIndex = 4;
            this.lblDatabase.Text = "账套目录库：";
            // 
            // txtDatabase
            // 
            this.txtDatabase.Location = new System.Drawing.Point(96, 72);
            this.txtDatabase.Name = "txtDatabase";
            this.txtDatabase.Size = new System.Drawing.Size(264, 21);
            this.txtDatabase.TabIndex = 5;
            // 
            // grpLogin
            // 
            this.grpLogin.Controls.Add(this.rdoWindows);
            this.grpLogin.Controls.Add(this.rdoSQL);
            this.grpLogin.Controls.Add(this.lblUserID);
            this.grpLogin.Controls.Add(this.txtUserID);
            this.grpLogin.Controls.Add(this.lblPassword);
            this.grpLogin.Controls.Add(this.txtPassword);
            this.grpLogin.Location = new System.Drawing.Point(12, 102);
            this.grpLogin.Name = "grpLogin";
            this.grpLogin.Size = new System.Drawing.Size(348, 108);
            this.grpLogin.TabIndex = 6;
            this.grpLogin.TabStop = false;
            this.grpLogin.Text = "登录方式";
            // 
            // rdoWindows
            // 
            this.rdoWindows.AutoSize = true;
            this.rdoWindows.Location = new System.Drawing.Point(15, 22);
            this.rdoWindows.Name = "rdoWindows";
            this.rdoWindows.Size = new System.Drawing.Size(119, 16);
            this.rdoWindows.TabIndex = 0;
            this.rdoWindows.TabStop = true;
            this.rdoWindows.Text = "Windows 身份验证";
            this.rdoWindows.UseVisualStyleBackColor = true;
            this.rdoWindows.CheckedChanged += new System.EventHandler(this.rdoLogin_CheckedChanged);
            // 
            // rdoSQL
            // 
            this.rdoSQL.AutoSize = true;
            this.rdoSQL.Location = new System.Drawing.Point(168, 22);
            this.rdoSQL.Name = "rdoSQL";
            this.rdoSQL.Size = new System.Drawing.Size(137, 16);
            this.rdoSQL.TabIndex = 1;
            this.rdoSQL.TabStop = true;
            this.rdoSQL.Text = "SQL Server 身份验证";
            this.rdoSQL.UseVisualStyleBackColor = true;
            this.rdoSQL.CheckedChanged += new System.EventHandler(this.rdoLogin_CheckedChanged);
            // 
            // lblUserID
            // 
            this.lblUserID.AutoSize = true;
            this.lblUserID.Location = new System.Drawing.Point(15, 52);
            this.lblUserID.Name = "lblUserID";
            this.lblUserID.Size = new System.Drawing.Size(53, 12);
            this.lblUserID.TabIndex = 2;
            this.lblUserID.Text = "用户名：";
            // 
            // txtUserID
            // 
            this.txtUserID.Location = new System.Drawing.Point(84, 48);
            this.txtUserID.Name = "txtUserID";
            this.txtUserID.Size = new System.Drawing.Size(246, 21);
            this.txtUserID.TabIndex = 3;
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(15, 79);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(41, 12);
            this.lblPassword.TabIndex = 4;
            this.lblPassword.Text = "密码：";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(84, 75);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(246, 21);
            this.txtPassword.TabIndex = 5;
            // 
            // lblAgentName
            // 
            this.lblAgentName.AutoSize = true;
            this.lblAgentName.Location = new System.Drawing.Point(12, 226);
            this.lblAgentName.Name = "lblAgentName";
            this.lblAgentName.Size = new System.Drawing.Size(65, 12);
            this.lblAgentName.TabIndex = 7;
            this.lblAgentName.Text = "单位名称：";
            // 
            // txtAgentName
            // 
            this.txtAgentName.Location = new System.Drawing.Point(96, 222);
            this.txtAgentName.Name = "txtAgentName";
            this.txtAgentName.Size = new System.Drawing.Size(264, 21);
            this.txtAgentName.TabIndex = 8;
            // 
            // chkUseAcctSetList
            // 
            this.chkUseAcctSetList.AutoSize = true;
            this.chkUseAcctSetList.Location = new System.Drawing.Point(12, 254);
            this.chkUseAcctSetList.Name = "chkUseAcctSetList";
            this.chkUseAcctSetList.Size = new System.Drawing.Size(126, 16);
            this.chkUseAcctSetList.TabIndex = 9;
            this.chkUseAcctSetList.Text = "使用自定义账套目录";
            this.chkUseAcctSetList.UseVisualStyleBackColor = true;
            this.chkUseAcctSetList.CheckedChanged += new System.EventHandler(this.chkUseAcctSetList_CheckedChanged);
            // 
            // lblAcctSetList
            // 
            this.lblAcctSetList.AutoSize = true;
            this.lblAcctSetList.Location = new System.Drawing.Point(150, 256);
            this.lblAcctSetList.Name = "lblAcctSetList";
            this.lblAcctSetList.Size = new System.Drawing.Size(203, 12);
            this.lblAcctSetList.TabIndex = 10;
            this.lblAcctSetList.Text = "每行一个：ID^代码^名称^库名^类型";
            // 
            // txtAcctSetList
            // 
            this.txtAcctSetList.Location = new System.Drawing.Point(12, 276);
            this.txtAcctSetList.Multiline = true;
            this.txtAcctSetList.Name = "txtAcctSetList";
            this.txtAcctSetList.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtAcctSetList.Size = new System.Drawing.Size(348, 84);
            this.txtAcctSetList.TabIndex = 11;
            this.txtAcctSetList.WordWrap = false;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(204, 372);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 12;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(285, 372);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 13;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // frmDBSetup
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(372, 407);
            this.Controls.Add(this.lblProvider);
            this.Controls.Add(this.cboProvider);
            this.Controls.Add(this.lblServer);
            this.Controls.Add(this.txtServer);
            this.Controls.Add(this.lblDatabase);
            this.Controls.Add(this.txtDatabase);
            this.Controls.Add(this.grpLogin);
            this.Controls.Add(this.lblAgentName);
            this.Controls.Add(this.txtAgentName);
            this.Controls.Add(this.chkUseAcctSetList);
            this.Controls.Add(this.lblAcctSetList);
            this.Controls.Add(this.txtAcctSetList);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDBSetup";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "数据库配置";
            this.grpLogin.ResumeLayout(false);
            this.grpLogin.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
