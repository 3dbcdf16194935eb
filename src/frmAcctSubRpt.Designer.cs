using System.Windows.Forms;

namespace Ralratix.AcctAddIn
{
    internal partial class frmAcctSubRpt
    {
        private System.ComponentModel.IContainer components = null;

        private Label lblSubClass;
        private ComboBox cboSubClass;
        private Label lblAccts;
        private CheckedListBox clbAccts;
        private Label lblItems;
        private CheckedListBox clbItems;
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
            this.lblSubClass = new System.Windows.Forms.Label();
            this.cboSubClass = new System.Windows.Forms.ComboBox();
            this.lblAccts = new System.Windows.Forms.Label();
            this.clbAccts = new System.Windows.Forms.CheckedListBox();
            this.lblItems = new System.Windows.Forms.Label();
            this.clbItems = new System.Windows.Forms.CheckedListBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblSubClass
            // 
            this.lblSubClass.AutoSize = true;
            this.lblSubClass.Location = new System.Drawing.Point(12, 16);
            this.lblSubClass.Name = "lblSubClass";
            this.lblSubClass.Size = new System.Drawing.Size(89, 12);
            this.lblSubClass.TabIndex = 0;
            this.lblSubClass.Text = "核算项目类别：";
            // 
            // cboSubClass
            // 
            this.cboSubClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSubClass.FormattingEnabled = true;
            this.cboSubClass.Location = new System.Drawing.Point(108, 12);
            this.cboSubClass.Name = "cboSubClass";
            this.cboSubClass.Size = new System.Drawing.Size(400, 20);
            this.cboSubClass.TabIndex = 1;
            this.cboSubClass.SelectedIndexChanged += new System.EventHandler(this.cboSubClass_SelectedIndexChanged);
            // 
            // lblAccts
            // 
            this.lblAccts.AutoSize = true;
            this.lblAccts.Location = new System.Drawing.Point(12, 44);
            this.lblAccts.Name = "lblAccts";
            this.lblAccts.Size = new System.Drawing.Size(65, 12);
            this.lblAccts.TabIndex = 2;
            this.lblAccts.Text = "会计科目：";
            // 
            // clbAccts
            // 
            this.clbAccts.CheckOnClick = true;
            this.clbAccts.FormattingEnabled = true;
            this.clbAccts.IntegralHeight = false;
            this.clbAccts.Location = new System.Drawing.Point(12, 62);
            this.clbAccts.Name = "clbAccts";
            this.clbAccts.Size = new System.Drawing.Size(244, 290);
            this.clbAccts.TabIndex = 3;
            // 
            // lblItems
            // 
            this.lblItems.AutoSize = true;
            this.lblItems.Location = new System.Drawing.Point(264, 44);
            this.lblItems.Name = "lblItems";
            this.lblItems.Size = new System.Drawing.Size(65, 12);
            this.lblItems.TabIndex = 4;
            this.lblItems.Text = "核算项目：";
            // 
            // clbItems
            // 
            this.clbItems.CheckOnClick = true;
            this.clbItems.FormattingEnabled = true;
            this.clbItems.IntegralHeight = false;
            this.clbItems.Location = new System.Drawing.Point(264, 62);
            this.clbItems.Name = "clbItems";
            this.clbItems.Size = new System.Drawing.Size(244, 290);
            this.clbItems.TabIndex = 5;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(352, 364);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(433, 364);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // frmAcctSubRpt
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(520, 399);
            this.Controls.Add(this.lblSubClass);
            this.Controls.Add(this.cboSubClass);
            this.Controls.Add(this.lblAccts);
            this.Controls.Add(this.clbAccts);
            this.Controls.Add(this.lblItems);
            this.Controls.Add(this.clbItems);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAcctSubRpt";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "核算项目汇总表";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
