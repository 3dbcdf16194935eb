using System.Windows.Forms;

namespace Ralratix.AcctAddIn
{
    internal partial class frmValidRalratix
    {
        private System.ComponentModel.IContainer components = null;

        private Label lblRalratixID;
        private TextBox txtRalratixID;
        private Label lblValidCode;
        private TextBox txtValidCode;
        private Label lblHint;
        private Button btnValid;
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
            this.lblRalratixID = new System.Windows.Forms.Label();
            this.txtRalratixID = new System.Windows.Forms.TextBox();
            this.lblValidCode = new System.Windows.Forms.Label();
            this.txtValidCode = new System.Windows.Forms.TextBox();
            this.lblHint = new System.Windows.Forms.Label();
            this.btnValid = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblRalratixID
            // 
            this.lblRalratixID.AutoSize = true;
            this.lblRalratixID.Location = new System.Drawing.Point(12, 19);
            this.lblRalratixID.Name = "lblRalratixID";
            this.lblRalratixID.Size = new System.Drawing.Size(77, 12);
            this.lblRalratixID.TabIndex = 0;
            this.lblRalratixID.Text = "用户识别码：";
            // 
            // txtRalratixID
            // 
            this.txtRalratixID.Location = new System.Drawing.Point(100, 15);
            this.txtRalratixID.Name = "txtRalratixID";
            this.txtRalratixID.ReadOnly = true;
            this.txtRalratixID.Size = new System.Drawing.Size(232, 21);
            this.txtRalratixID.TabIndex = 1;
            this.txtRalratixID.TabStop = false;
            // 
            // lblValidCode
            // 
            this.lblValidCode.AutoSize = true;
            this.lblValidCode.Location = new System.Drawing.Point(12, 49);
            this.lblValidCode.Name = "lblValidCode";
            this.lblValidCode.Size = new System.Drawing.Size(53, 12);
            this.lblValidCode.TabIndex = 2;
            this.lblValidCode.Text = "验证码：";
            // 
            // txtValidCode
            // 
            this.txtValidCode.Location = new System.Drawing.Point(100, 45);
            this.txtValidCode.Name = "txtValidCode";
            this.txtValidCode.Size = new System.Drawing.Size(232, 21);
            this.txtValidCode.TabIndex = 3;
            // 
            // lblHint
            // 
            this.lblHint.AutoSize = true;
            this.lblHint.Location = new System.Drawing.Point(12, 78);
            this.lblHint.Name = "lblHint";
            this.lblHint.Size = new System.Drawing.Size(245, 12);
            this.lblHint.TabIndex = 4;
            this.lblHint.Text = "请将用户识别码提供给服务商以获取验证码。";
            // 
            // btnValid
            // 
            this.btnValid.Location = new System.Drawing.Point(176, 104);
            this.btnValid.Name = "btnValid";
            this.btnValid.Size = new System.Drawing.Size(75, 23);
            this.btnValid.TabIndex = 5;
            this.btnValid.Text = "验证";
            this.btnValid.UseVisualStyleBackColor = true;
            this.btnValid.Click += new System.EventHandler(this.btnValid_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(257, 104);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // frmValidRalratix
            // 
            this.AcceptButton = this.btnValid;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(344, 139);
            this.Controls.Add(this.lblRalratixID);
            this.Controls.Add(this.txtRalratixID);
            this.Controls.Add(this.lblValidCode);
            this.Controls.Add(this.txtValidCode);
            this.Controls.Add(this.lblHint);
            this.Controls.Add(this.btnValid);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmValidRalratix";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "软件验证";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
