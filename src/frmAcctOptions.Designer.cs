using System.Windows.Forms;

namespace Ralratix.AcctAddIn
{
    internal partial class frmAcctOptions
    {
        private System.ComponentModel.IContainer components = null;

        private CheckBox chkDataItemOrdered;
        private CheckBox chkShowAcctCode;
        private CheckBox chkShowDbCode;
        private CheckBox chkIncludeCurrencyName;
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
            this.chkDataItemOrdered = new System.Windows.Forms.CheckBox();
            this.chkShowAcctCode = new System.Windows.Forms.CheckBox();
            this.chkShowDbCode = new System.Windows.Forms.CheckBox();
            this.chkIncludeCurrencyName = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // chkDataItemOrdered
            // 
            this.chkDataItemOrdered.AutoSize = true;
            this.chkDataItemOrdered.Location = new System.Drawing.Point(20, 20);
            this.chkDataItemOrdered.Name = "chkDataItemOrdered";
            this.chkDataItemOrdered.Size = new System.Drawing.Size(120, 16);
            this.chkDataItemOrdered.TabIndex = 0;
            this.chkDataItemOrdered.Text = "数据项按名称排序";
            this.chkDataItemOrdered.UseVisualStyleBackColor = true;
            // 
            // chkShowAcctCode
            // 
            this.chkShowAcctCode.AutoSize = true;
            this.chkShowAcctCode.Location = new System.Drawing.Point(20, 46);
            this.chkShowAcctCode.Name = "chkShowAcctCode";
            this.chkShowAcctCode.Size = new System.Drawing.Size(96, 16);
            this.chkShowAcctCode.TabIndex = 1;
            this.chkShowAcctCode.Text = "显示科目代码";
            this.chkShowAcctCode.UseVisualStyleBackColor = true;
            // 
            // chkShowDbCode
            // 
            this.chkShowDbCode.AutoSize = true;
            this.chkShowDbCode.Location = new System.Drawing.Point(20, 72);
            this.chkShowDbCode.Name = "chkShowDbCode";
            this.chkShowDbCode.Size = new System.Drawing.Size(96, 16);
            this.chkShowDbCode.TabIndex = 2;
            this.chkShowDbCode.Text = "显示账套代码";
            this.chkShowDbCode.UseVisualStyleBackColor = true;
            // 
            // chkIncludeCurrencyName
            // 
            this.chkIncludeCurrencyName.AutoSize = true;
            this.chkIncludeCurrencyName.Location = new System.Drawing.Point(20, 98);
            this.chkIncludeCurrencyName.Name = "chkIncludeCurrencyName";
            this.chkIncludeCurrencyName.Size = new System.Drawing.Size(96, 16);
            this.chkIncludeCurrencyName.TabIndex = 3;
            this.chkIncludeCurrencyName.Text = "报表包含币种";
            this.chkIncludeCurrencyName.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(96, 132);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(177, 132);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // frmAcctOptions
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(264, 167);
            this.Controls.Add(this.chkDataItemOrdered);
            this.Controls.Add(this.chkShowAcctCode);
            this.Controls.Add(this.chkShowDbCode);
            this.Controls.Add(this.chkIncludeCurrencyName);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAcctOptions";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "选项";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
