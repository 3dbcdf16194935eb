using System.Windows.Forms;

namespace Ralratix.AcctAddIn
{
    internal partial class frmAcctSetFilter
    {
        private System.ComponentModel.IContainer components = null;

        private Label lblAcctSets;
        private CheckedListBox clbAcctSets;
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
            this.lblAcctSets = new System.Windows.Forms.Label();
            this.clbAcctSets = new System.Windows.Forms.CheckedListBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblAcctSets
            // 
            this.lblAcctSets.AutoSize = true;
            this.lblAcctSets.Location = new System.Drawing.Point(12, 12);
            this.lblAcctSets.Name = "lblAcctSets";
            this.lblAcctSets.Size = new System.Drawing.Size(137, 12);
            this.lblAcctSets.TabIndex = 0;
            this.lblAcctSets.Text = "请选择允许使用的账套：";
            // 
            // clbAcctSets
            // 
            this.clbAcctSets.CheckOnClick = true;
            this.clbAcctSets.FormattingEnabled = true;
            this.clbAcctSets.IntegralHeight = false;
            this.clbAcctSets.Location = new System.Drawing.Point(12, 32);
            this.clbAcctSets.Name = "clbAcctSets";
            this.clbAcctSets.Size = new System.Drawing.Size(300, 240);
            this.clbAcctSets.TabIndex = 1;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(156, 284);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(237, 284);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // frmAcctSetFilter
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(324, 319);
            this.Controls.Add(this.lblAcctSets);
            this.Controls.Add(this.clbAcctSets);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAcctSetFilter";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "账套权限";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
