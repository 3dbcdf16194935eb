using Microsoft.Office.Tools.Excel;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Ralratix.AcctAddIn
{
    internal partial class frmMain : Form
    {
        /// <summary>
        /// Toolbar buttons reference images by ImageIndex, so inserting or reordering images here
        /// shifts every button's icon.
        /// </summary>
        private ImageList imageList1;
        private ContextMenuStrip contextMenuTop;
        private ToolStripMenuItem mnuOption;
        private ToolStripMenuItem mnuUndo;
        private ToolStripMenuItem mnuDBSetup;
        private ToolTip toolTip1;
        /// <summary>
        /// The separators are toolBarButton1 to toolBarButton5. Only tbtnResetForm, tbtnHelp and
        /// tbtnExit carry a Tag ("formula", "help", "exit"), and all buttons share one ButtonClick
        /// handler.
        /// </summary>
        private ToolBar toolBar1;
        private ToolBarButton toolBarButton1;
        private ToolBarButton tbtnUndo;
        private ToolBarButton toolBarButton2;
        private ToolBarButton tbtnResetForm;
        private ToolBarButton toolBarButton3;
        private ToolBarButton tbtnHelp;
        private ToolBarButton tbtnExit;
        private ToolBarButton tbtnDBSetup;
        private ToolBarButton toolBarButton4;
        private ToolBarButton tbtnOption;
        private ToolStripMenuItem mnuManual;
        private ToolStripMenuItem mnuResetForm;
        private ToolStripMenuItem mnuResetForm0;
        private ToolStripMenuItem mnuTest;
        private ToolStripMenuItem mnuExit;
        private ContextMenuStrip contextMenuLeft;
        private ToolStripMenuItem mnuDetailedItemOnly;
        private ToolStripMenuItem mnuInsertAcct;
        private ToolStripMenuItem mnuInsertAcctName;
        private ToolStripMenuItem mnuAddFavorite;
        private ToolStripMenuItem mnuRemoveFavorite;
        private ToolStripMenuItem mnuCollapse;
        private ToolStripMenuItem mnuExpand;
        private ToolStripMenuItem mnuInsertSub;
        private ToolStripMenuItem mnuInsertTopAcct;
        private ToolStripMenuItem mnuInsertSubAll;
        private ToolStripMenuItem mnuInsertFullName;
        private ContextMenuStrip contextMenuRight;
        private ToolStripMenuItem mnuInsertDataName;
        private ToolStripMenuItem mnuInsertFormula1;
        private ToolStripMenuItem mnuCalcBook;
        private ToolStripMenuItem mnuInsertCurrencyName;
        private ToolStripMenuItem mnuInsertPeriod;
        /// <summary>
        /// This menu belongs to the auxiliary-item tab (tabSub and grpAcctSub), not to the account
        /// tree, which uses contextMenuLeft.
        /// </summary>
        private ContextMenuStrip contextMenuLeft1;
        private ToolStripMenuItem mnuInsertDBList;
        private ToolStripMenuItem mnuInsertDBName;
        private ToolStripMenuItem mnuInsertDB;
        private ToolStripMenuItem mnuInsertTemplate;
        private ToolStripMenuItem mnuIncludeCurrencyName;
        private ToolStripMenuItem mnuInsertTopBalance;
        private ToolStripMenuItem mnuInsertAcctVary;
        private ToolStripMenuItem mnuInsertAcctSum;
        private ToolStripMenuItem mnuInsertSubName;
        private ToolStripMenuItem mnuInsertSubNameOnly;
        private ToolStripMenuItem mnuResetForm1;
        private ToolStripMenuItem mnuResetForm2;
        private ToolStripMenuItem mnuAbout;
        private SaveFileDialog saveFileDialog1;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel statusLeft;
        private ToolTip toolTip2;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem mnuLightBlue;
        private ToolStripMenuItem mnuLightGreen;
        private ToolStripMenuItem mnuLightPink;
        private ToolStripMenuItem mnuSkin;
        private ToolStripStatusLabel statusRight;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripSeparator toolStripSeparator3;
        private ToolBarButton toolBarButton5;
        private ToolBarButton tbtnSaveValue;
        private ToolBarButton tbtnOpen;
        private ToolStripMenuItem mnuSaveValueOnly;
        private ToolStripSeparator toolStripSeparator4;
        private OpenFileDialog openFileDialog1;
        private ToolTip toolTip3;
        private ToolStripMenuItem mnuRemovePath;
        private ToolStripMenuItem mnuOpen;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripSeparator toolStripSeparator11;
        private ToolStripSeparator toolStripSeparator12;
        private ToolStripSeparator toolStripSeparator13;
        private ToolStripSeparator toolStripSeparator14;
        private ToolStripSeparator toolStripSeparator15;
        private ToolStripSeparator toolStripSeparator17;
        private ToolStripSeparator toolStripSeparator18;
        private ToolStripMenuItem mnuDefaultColor;
        private ToolStripMenuItem mnuInsertSubClassName;
        private ToolStripSeparator toolStripSeparator19;
        private ToolStripMenuItem mnuDetailedIteOnly;
        /// <summary>
        /// Fires every 5000 ms once it is enabled; it is not enabled here.
        /// </summary>
        private Timer timerCheckNewVersion;
        private LinkLabel lnkRalratix;
        private ToolStripMenuItem mnuSelectChildren;
        private ToolStripMenuItem mnuSelectAll;
        private ToolStripMenuItem mnuTopItemOnly;
        private ToolStripMenuItem mnuInsertSub1;
        private ToolStripMenuItem mnuShowAcctCode;
        private ToolStripMenuItem mnuShowDbCode;
        private ToolStripSeparator toolStripSeparator16;
        private ToolStripMenuItem mnuUpdate;
        private ToolStripMenuItem mnuValid;
        private ToolStripMenuItem mnuInsertSet;
        private ToolStripMenuItem mnuAcctSub;
        private ToolStripSeparator toolStripSeparator20;

        /// <summary>
        /// Designer-generated layout. Several menu items reuse one handler: mnuResetForm1 and
        /// mnuResetForm2 call the top menu's reset handlers, and mnuInsertFormula1 calls
        /// btnInsertFormula_Click. All four skin items and their separator share
        /// mnuLightBlue_Click. lstAbsPeriod, lstRelativePeriod and panelRange sit on the same
        /// bounds (77,12,133x112), so showing more than one at a time hides the others.
        /// btnCancelFormula has the same bounds as btnInsertFormula and starts hidden.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Ralratix.AcctAddIn.frmMain));
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("Node1");
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("Node3");
            System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("Node5");
            System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode("Node6");
            System.Windows.Forms.TreeNode treeNode5 = new System.Windows.Forms.TreeNode("Node7");
            System.Windows.Forms.TreeNode treeNode6 = new System.Windows.Forms.TreeNode("Node8");
            System.Windows.Forms.TreeNode treeNode7 = new System.Windows.Forms.TreeNode("DDD", new System.Windows.Forms.TreeNode[] {
            treeNode1,
            treeNode2,
            treeNode3,
            treeNode4,
            treeNode5,
            treeNode6});
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.toolBar1 = new System.Windows.Forms.ToolBar();
            this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
            this.tbtnUndo = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton5 = new System.Windows.Forms.ToolBarButton();
            this.tbtnSaveValue = new System.Windows.Forms.ToolBarButton();
            this.tbtnOpen = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
            this.tbtnResetForm = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
            this.tbtnOption = new System.Windows.Forms.ToolBarButton();
            this.tbtnDBSetup = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
            this.tbtnHelp = new System.Windows.Forms.ToolBarButton();
            this.tbtnExit = new System.Windows.Forms.ToolBarButton();
            this.contextMenuTop = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuUndo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator16 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuSaveValueOnly = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRemovePath = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuResetForm0 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuResetForm = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuSkin = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuLightBlue = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuLightGreen = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuLightPink = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuDefaultColor = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuOption = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDBSetup = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTest = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuValid = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuUpdate = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuManual = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.chkAcctByCell = new System.Windows.Forms.CheckBox();
            this.btnSearch = new System.Windows.Forms.Button();
            this.rdoDown = new System.Windows.Forms.RadioButton();
            this.rdoAcross = new System.Windows.Forms.RadioButton();
            this.grpFiscalDate = new System.Windows.Forms.GroupBox();
            this.chkIncludePeriodTitle = new System.Windows.Forms.CheckBox();
            this.cboDateSheet = new System.Windows.Forms.ComboBox();
            this.txtDateByCell = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label11 = new System.Windows.Forms.Label();
            this.chkDateByCell = new System.Windows.Forms.CheckBox();
            this.lstRelativePeriod = new System.Windows.Forms.ListBox();
            this.panelRange = new System.Windows.Forms.Panel();
            this.btnSwitch = new System.Windows.Forms.Button();
            this.label9 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.cboEndMonth = new System.Windows.Forms.ComboBox();
            this.cboEndYear = new System.Windows.Forms.ComboBox();
            this.cboStartMonth = new System.Windows.Forms.ComboBox();
            this.label15 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.cboStartYear = new System.Windows.Forms.ComboBox();
            this.lstAbsPeriod = new System.Windows.Forms.ListBox();
            this.rdoRelativePeriod = new System.Windows.Forms.RadioButton();
            this.rdoAbsPeriod = new System.Windows.Forms.RadioButton();
            this.rdoAbsRange = new System.Windows.Forms.RadioButton();
            this.lstDataItem = new System.Windows.Forms.ListBox();
            this.cboCurrency = new System.Windows.Forms.ComboBox();
            this.chkIncludeDataTitle = new System.Windows.Forms.CheckBox();
            this.txtSearch = new System.Windows.Forms.TextBox();
            this.cboScale = new System.Windows.Forms.ComboBox();
            this.chkIncludeAcctTitle = new System.Windows.Forms.CheckBox();
            this.txtSelectedAcct = new System.Windows.Forms.TextBox();
            this.lstAcctSub = new System.Windows.Forms.ListBox();
            this.btnDBFilter = new System.Windows.Forms.Button();
            this.chkAcctSetByCell = new System.Windows.Forms.CheckBox();
            this.btnCross = new System.Windows.Forms.Button();
            this.contextMenuLeft = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuShowAcctCode = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuAddFavorite = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRemoveFavorite = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator17 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuExpand = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCollapse = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSelectChildren = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuInsertAcctName = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuInsertFullName = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuInsertAcct = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuInsertTopAcct = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuInsertTemplate = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuIncludeCurrencyName = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuInsertTopBalance = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuInsertAcctVary = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAcctSub = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator19 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuInsertAcctSum = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuInsertSet = new System.Windows.Forms.ToolStripMenuItem();
            this.grpDataItem = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnInsertFormula = new System.Windows.Forms.Button();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.tabDataPoint = new System.Windows.Forms.TabControl();
            this.tabAcct = new System.Windows.Forms.TabPage();
            this.tvAcct = new TreeViewMS();
            this.tabSub = new System.Windows.Forms.TabPage();
            this.contextMenuLeft1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuTopItemOnly = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDetailedItemOnly = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator18 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuInsertSubClassName = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuInsertSubName = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuInsertSubNameOnly = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuInsertSub = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuInsertSubAll = new System.Windows.Forms.ToolStripMenuItem();
            this.grpAcctSub = new System.Windows.Forms.GroupBox();
            this.cboAcctSubClass = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.grpSearch = new System.Windows.Forms.GroupBox();
            this.cboAcctSheet = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtAcctByCell = new System.Windows.Forms.TextBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.contextMenuAcctSet = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuShowDbCode = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuInsertDBName = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuInsertDB = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuInsertDBList = new System.Windows.Forms.ToolStripMenuItem();
            this.cboAcctSetYear = new System.Windows.Forms.ComboBox();
            this.label16 = new System.Windows.Forms.Label();
            this.cboAcctSets = new System.Windows.Forms.ComboBox();
            this.cboAcctSetSheet = new System.Windows.Forms.ComboBox();
            this.txtAcctSetByCell = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.panelRight = new System.Windows.Forms.Panel();
            this.contextMenuRight = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuInsertFormula1 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCalcBook = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuInsertDataName = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuInsertCurrencyName = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuInsertPeriod = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuResetForm1 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuResetForm2 = new System.Windows.Forms.ToolStripMenuItem();
            this.grpCell = new System.Windows.Forms.GroupBox();
            this.txtCell = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.btnCancelFormula = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.timerExcelEventHandler = new System.Windows.Forms.Timer(this.components);
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.statusLeft = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusRight = new System.Windows.Forms.ToolStripStatusLabel();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.timerCheckNewVersion = new System.Windows.Forms.Timer(this.components);
            this.lnkRalratix = new System.Windows.Forms.LinkLabel();
            this.contextMenuTop.SuspendLayout();
            this.grpFiscalDate.SuspendLayout();
            this.panelRange.SuspendLayout();
            this.contextMenuLeft.SuspendLayout();
            this.grpDataItem.SuspendLayout();
            this.panelLeft.SuspendLayout();
            this.tabDataPoint.SuspendLayout();
            this.tabAcct.SuspendLayout();
            this.tabSub.SuspendLayout();
            this.contextMenuLeft1.SuspendLayout();
            this.grpAcctSub.SuspendLayout();
            this.grpSearch.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.contextMenuAcctSet.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.contextMenuRight.SuspendLayout();
            this.grpCell.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "");
            this.imageList1.Images.SetKeyName(1, "");
            this.imageList1.Images.SetKeyName(2, "066.ico");
            this.imageList1.Images.SetKeyName(3, "factory.ico");
            this.imageList1.Images.SetKeyName(4, "DISKETTE.ICO");
            this.imageList1.Images.SetKeyName(5, "undo2.png");
            this.imageList1.Images.SetKeyName(6, "084.ICO");
            this.imageList1.Images.SetKeyName(7, "Excel3S.jpg");
            // 
            // toolBar1
            // 
            this.toolBar1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.toolBar1.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButton1,
            this.tbtnUndo,
            this.toolBarButton5,
            this.tbtnSaveValue,
            this.tbtnOpen,
            this.toolBarButton2,
            this.tbtnResetForm,
            this.toolBarButton4,
            this.tbtnOption,
            this.tbtnDBSetup,
            this.toolBarButton3,
            this.tbtnHelp,
            this.tbtnExit});
            this.toolBar1.ButtonSize = new System.Drawing.Size(20, 20);
            this.toolBar1.ContextMenuStrip = this.contextMenuTop;
            this.toolBar1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolBar1.DropDownArrows = true;
            this.toolBar1.ImageList = this.imageList1;
            this.toolBar1.Location = new System.Drawing.Point(0, 0);
            this.toolBar1.Name = "toolBar1";
            this.toolBar1.ShowToolTips = true;
            this.toolBar1.Size = new System.Drawing.Size(448, 30);
            this.toolBar1.TabIndex = 0;
            this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
            // 
            // toolBarButton1
            // 
            this.toolBarButton1.Name = "toolBarButton1";
            this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // tbtnUndo
            // 
            this.tbtnUndo.ImageIndex = 5;
            this.tbtnUndo.Name = "tbtnUndo";
            this.tbtnUndo.ToolTipText = "撤销插入";
            // 
            // toolBarButton5
            // 
            this.toolBarButton5.Name = "toolBarButton5";
            this.toolBarButton5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // tbtnSaveValue
            // 
            this.tbtnSaveValue.ImageIndex = 4;
            this.tbtnSaveValue.Name = "tbtnSaveValue";
            this.tbtnSaveValue.ToolTipText = "保存纯值工作薄";
            // 
            // tbtnOpen
            // 
            this.tbtnOpen.ImageIndex = 7;
            this.tbtnOpen.Name = "tbtnOpen";
            this.tbtnOpen.ToolTipText = "打开样表";
            // 
            // toolBarButton2
            // 
            this.toolBarButton2.Name = "toolBarButton2";
            this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // tbtnResetForm
            // 
            this.tbtnResetForm.ImageIndex = 2;
            this.tbtnResetForm.Name = "tbtnResetForm";
            this.tbtnResetForm.Tag = "formula";
            this.tbtnResetForm.ToolTipText = "窗体恢复默认";
            // 
            // toolBarButton4
            // 
            this.toolBarButton4.Name = "toolBarButton4";
            this.toolBarButton4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // tbtnOption
            // 
            this.tbtnOption.ImageIndex = 3;
            this.tbtnOption.Name = "tbtnOption";
            this.tbtnOption.ToolTipText = "选项";
            // 
            // tbtnDBSetup
            // 
            this.tbtnDBSetup.ImageIndex = 6;
            this.tbtnDBSetup.Name = "tbtnDBSetup";
            this.tbtnDBSetup.ToolTipText = "数据库设置";
            // 
            // toolBarButton3
            // 
            this.toolBarButton3.Name = "toolBarButton3";
            this.toolBarButton3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // tbtnHelp
            // 
            this.tbtnHelp.ImageIndex = 1;
            this.tbtnHelp.Name = "tbtnHelp";
            this.tbtnHelp.Tag = "help";
            this.tbtnHelp.ToolTipText = "操作手册";
            // 
            // tbtnExit
            // 
            this.tbtnExit.ImageIndex = 0;
            this.tbtnExit.Name = "tbtnExit";
            this.tbtnExit.Tag = "exit";
            this.tbtnExit.ToolTipText = "退出";
            // 
            // contextMenuTop
            // 
            this.contextMenuTop.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuUndo,
            this.toolStripSeparator16,
            this.mnuSaveValueOnly,
            this.mnuRemovePath,
            this.mnuOpen,
            this.toolStripSeparator6,
            this.mnuResetForm0,
            this.mnuResetForm,
            this.toolStripSeparator4,
            this.mnuSkin,
            this.mnuOption,
            this.mnuDBSetup,
            this.mnuTest,
            this.toolStripSeparator7,
            this.mnuValid,
            this.mnuUpdate,
            this.mnuManual,
            this.mnuAbout,
            this.toolStripSeparator8,
            this.mnuExit});
            this.contextMenuTop.Name = "contextMenuTreeview";
            this.contextMenuTop.Size = new System.Drawing.Size(161, 364);
            // 
            // mnuUndo
            // 
            this.mnuUndo.Image = ((System.Drawing.Image)(resources.GetObject("mnuUndo.Image")));
            this.mnuUndo.Name = "mnuUndo";
            this.mnuUndo.Size = new System.Drawing.Size(160, 22);
            this.mnuUndo.Text = "取消插入";
            this.mnuUndo.Click += new System.EventHandler(this.mnuUndo_Click);
            // 
            // toolStripSeparator16
            // 
            this.toolStripSeparator16.Name = "toolStripSeparator16";
            this.toolStripSeparator16.Size = new System.Drawing.Size(157, 6);
            // 
            // mnuSaveValueOnly
            // 
            this.mnuSaveValueOnly.Name = "mnuSaveValueOnly";
            this.mnuSaveValueOnly.Size = new System.Drawing.Size(160, 22);
            this.mnuSaveValueOnly.Text = "保存纯值工作薄";
            this.mnuSaveValueOnly.Click += new System.EventHandler(this.mnuSaveValueOnly_Click);
            // 
            // mnuRemovePath
            // 
            this.mnuRemovePath.Name = "mnuRemovePath";
            this.mnuRemovePath.Size = new System.Drawing.Size(160, 22);
            this.mnuRemovePath.Text = "消除函数路径";
            this.mnuRemovePath.Click += new System.EventHandler(this.mnuRemovePath_Click);
            // 
            // mnuOpen
            // 
            this.mnuOpen.Name = "mnuOpen";
            this.mnuOpen.Size = new System.Drawing.Size(160, 22);
            this.mnuOpen.Text = "打开样表";
            this.mnuOpen.Click += new System.EventHandler(this.mnuOpen_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(157, 6);
            // 
            // mnuResetForm0
            // 
            this.mnuResetForm0.Image = ((System.Drawing.Image)(resources.GetObject("mnuResetForm0.Image")));
            this.mnuResetForm0.Name = "mnuResetForm0";
            this.mnuResetForm0.Size = new System.Drawing.Size(160, 22);
            this.mnuResetForm0.Text = "窗体恢复默认";
            this.mnuResetForm0.Click += new System.EventHandler(this.mnuResetForm0_Click);
            // 
            // mnuResetForm
            // 
            this.mnuResetForm.Name = "mnuResetForm";
            this.mnuResetForm.Size = new System.Drawing.Size(160, 22);
            this.mnuResetForm.Text = "窗体恢复上次";
            this.mnuResetForm.Click += new System.EventHandler(this.mnuResetForm_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(157, 6);
            // 
            // mnuSkin
            // 
            this.mnuSkin.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuLightBlue,
            this.mnuLightGreen,
            this.mnuLightPink,
            this.toolStripSeparator1,
            this.mnuDefaultColor});
            this.mnuSkin.Name = "mnuSkin";
            this.mnuSkin.Size = new System.Drawing.Size(160, 22);
            this.mnuSkin.Text = "皮肤";
            // 
            // mnuLightBlue
            // 
            this.mnuLightBlue.BackColor = System.Drawing.SystemColors.Control;
            this.mnuLightBlue.CheckOnClick = true;
            this.mnuLightBlue.Name = "mnuLightBlue";
            this.mnuLightBlue.Size = new System.Drawing.Size(100, 22);
            this.mnuLightBlue.Text = "淡蓝";
            this.mnuLightBlue.CheckedChanged += new System.EventHandler(this.mnuLightBlue_CheckedChanged);
            this.mnuLightBlue.Click += new System.EventHandler(this.mnuLightBlue_Click);
            // 
            // mnuLightGreen
            // 
            this.mnuLightGreen.BackColor = System.Drawing.SystemColors.Control;
            this.mnuLightGreen.CheckOnClick = true;
            this.mnuLightGreen.Name = "mnuLightGreen";
            this.mnuLightGreen.Size = new System.Drawing.Size(100, 22);
            this.mnuLightGreen.Text = "淡绿";
            this.mnuLightGreen.CheckedChanged += new System.EventHandler(this.mnuLightGreen_CheckedChanged);
            this.mnuLightGreen.Click += new System.EventHandler(this.mnuLightBlue_Click);
            // 
            // mnuLightPink
            // 
            this.mnuLightPink.BackColor = System.Drawing.SystemColors.Control;
            this.mnuLightPink.CheckOnClick = true;
            this.mnuLightPink.Name = "mnuLightPink";
            this.mnuLightPink.Size = new System.Drawing.Size(100, 22);
            this.mnuLightPink.Text = "淡粉";
            this.mnuLightPink.CheckedChanged += new System.EventHandler(this.mnuLightPink_CheckedChanged);
            this.mnuLightPink.Click += new System.EventHandler(this.mnuLightBlue_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(97, 6);
            this.toolStripSeparator1.Click += new System.EventHandler(this.mnuLightBlue_Click);
            // 
            // mnuDefaultColor
            // 
            this.mnuDefaultColor.CheckOnClick = true;
            this.mnuDefaultColor.Name = "mnuDefaultColor";
            this.mnuDefaultColor.Size = new System.Drawing.Size(100, 22);
            this.mnuDefaultColor.Text = "默认";
            this.mnuDefaultColor.CheckedChanged += new System.EventHandler(this.mnuDefaultColor_CheckedChanged);
            this.mnuDefaultColor.Click += new System.EventHandler(this.mnuLightBlue_Click);
            // 
            // mnuOption
            // 
            this.mnuOption.Image = ((System.Drawing.Image)(resources.GetObject("mnuOption.Image")));
            this.mnuOption.Name = "mnuOption";
            this.mnuOption.Size = new System.Drawing.Size(160, 22);
            this.mnuOption.Text = "选项";
            this.mnuOption.Click += new System.EventHandler(this.mnuOption_Click);
            // 
            // mnuDBSetup
            // 
            this.mnuDBSetup.Name = "mnuDBSetup";
            this.mnuDBSetup.Size = new System.Drawing.Size(160, 22);
            this.mnuDBSetup.Text = "数据库配置";
            this.mnuDBSetup.Click += new System.EventHandler(this.mnuDBSetup_Click);
            // 
            // mnuTest
            // 
            this.mnuTest.Name = "mnuTest";
            this.mnuTest.Size = new System.Drawing.Size(160, 22);
            this.mnuTest.Text = "测试";
            this.mnuTest.Visible = false;
            this.mnuTest.Click += new System.EventHandler(this.mnuTest_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(157, 6);
            // 
            // mnuValid
            // 
            this.mnuValid.Image = ((System.Drawing.Image)(resources.GetObject("mnuValid.Image")));
            this.mnuValid.Name = "mnuValid";
            this.mnuValid.Size = new System.Drawing.Size(160, 22);
            this.mnuValid.Text = "软件验证";
            this.mnuValid.Click += new System.EventHandler(this.mnuValid_Click);
            // 
            // mnuUpdate
            // 
            this.mnuUpdate.Name = "mnuUpdate";
            this.mnuUpdate.Size = new System.Drawing.Size(160, 22);
            this.mnuUpdate.Text = "软件更新";
            this.mnuUpdate.Click += new System.EventHandler(this.mnuUpdate_Click);
            // 
            // mnuManual
            // 
            this.mnuManual.Name = "mnuManual";
            this.mnuManual.Size = new System.Drawing.Size(160, 22);
            this.mnuManual.Text = "操作手册";
            this.mnuManual.Click += new System.EventHandler(this.mnuManual_Click);
            // 
            // mnuAbout
            // 
            this.mnuAbout.Name = "mnuAbout";
            this.mnuAbout.Size = new System.Drawing.Size(160, 22);
            this.mnuAbout.Text = "关于......";
            this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(157, 6);
            // 
            // mnuExit
            // 
            this.mnuExit.Name = "mnuExit";
            this.mnuExit.Size = new System.Drawing.Size(160, 22);
            this.mnuExit.Text = "退出";
            this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
            // 
            // toolTip1
            // 
            this.toolTip1.ShowAlways = true;
            // 
            // chkAcctByCell
            // 
            this.chkAcctByCell.BackColor = System.Drawing.Color.Transparent;
            this.chkAcctByCell.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkAcctByCell.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkAcctByCell.Location = new System.Drawing.Point(4, 33);
            this.chkAcctByCell.Name = "chkAcctByCell";
            this.chkAcctByCell.Size = new System.Drawing.Size(74, 17);
            this.chkAcctByCell.TabIndex = 4;
            this.chkAcctByCell.Text = "科目引用";
            this.chkAcctByCell.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.toolTip1.SetToolTip(this.chkAcctByCell, "指定从哪个单元引用科目代码");
            this.chkAcctByCell.UseVisualStyleBackColor = false;
            // 
            // btnSearch
            // 
            this.btnSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSearch.BackColor = System.Drawing.SystemColors.Control;
            this.btnSearch.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnSearch.BackgroundImage")));
            this.btnSearch.Image = ((System.Drawing.Image)(resources.GetObject("btnSearch.Image")));
            this.btnSearch.Location = new System.Drawing.Point(181, 9);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(32, 18);
            this.btnSearch.TabIndex = 3;
            this.toolTip1.SetToolTip(this.btnSearch, "搜索科目");
            this.btnSearch.UseVisualStyleBackColor = false;
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // rdoDown
            // 
            this.rdoDown.BackColor = System.Drawing.Color.Transparent;
            this.rdoDown.Checked = true;
            this.rdoDown.Location = new System.Drawing.Point(163, 10);
            this.rdoDown.Name = "rdoDown";
            this.rdoDown.Size = new System.Drawing.Size(49, 17);
            this.rdoDown.TabIndex = 3;
            this.rdoDown.TabStop = true;
            this.rdoDown.Text = "垂直";
            this.toolTip1.SetToolTip(this.rdoDown, "会计科目或数据项垂直布置");
            this.rdoDown.UseVisualStyleBackColor = false;
            // 
            // rdoAcross
            // 
            this.rdoAcross.BackColor = System.Drawing.Color.Transparent;
            this.rdoAcross.Location = new System.Drawing.Point(116, 10);
            this.rdoAcross.Name = "rdoAcross";
            this.rdoAcross.Size = new System.Drawing.Size(49, 18);
            this.rdoAcross.TabIndex = 2;
            this.rdoAcross.Text = "水平";
            this.toolTip1.SetToolTip(this.rdoAcross, "会计科目或数据项水平布置");
            this.rdoAcross.UseVisualStyleBackColor = false;
            // 
            // grpFiscalDate
            // 
            this.grpFiscalDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.grpFiscalDate.Controls.Add(this.chkIncludePeriodTitle);
            this.grpFiscalDate.Controls.Add(this.cboDateSheet);
            this.grpFiscalDate.Controls.Add(this.txtDateByCell);
            this.grpFiscalDate.Controls.Add(this.groupBox1);
            this.grpFiscalDate.Controls.Add(this.label11);
            this.grpFiscalDate.Controls.Add(this.chkDateByCell);
            this.grpFiscalDate.Controls.Add(this.lstRelativePeriod);
            this.grpFiscalDate.Controls.Add(this.panelRange);
            this.grpFiscalDate.Controls.Add(this.lstAbsPeriod);
            this.grpFiscalDate.Controls.Add(this.rdoRelativePeriod);
            this.grpFiscalDate.Controls.Add(this.rdoAbsPeriod);
            this.grpFiscalDate.Controls.Add(this.rdoAbsRange);
            this.grpFiscalDate.Location = new System.Drawing.Point(1, 159);
            this.grpFiscalDate.Name = "grpFiscalDate";
            this.grpFiscalDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.grpFiscalDate.Size = new System.Drawing.Size(213, 152);
            this.grpFiscalDate.TabIndex = 34;
            this.grpFiscalDate.TabStop = false;
            this.toolTip1.SetToolTip(this.grpFiscalDate, "会计期");
            // 
            // chkIncludePeriodTitle
            // 
            this.chkIncludePeriodTitle.BackColor = System.Drawing.Color.Transparent;
            this.chkIncludePeriodTitle.Checked = true;
            this.chkIncludePeriodTitle.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkIncludePeriodTitle.Location = new System.Drawing.Point(6, 107);
            this.chkIncludePeriodTitle.Name = "chkIncludePeriodTitle";
            this.chkIncludePeriodTitle.Size = new System.Drawing.Size(67, 18);
            this.chkIncludePeriodTitle.TabIndex = 3;
            this.chkIncludePeriodTitle.Text = "期间名";
            this.toolTip1.SetToolTip(this.chkIncludePeriodTitle, "插入公式时是否包含会计期间栏头");
            this.chkIncludePeriodTitle.UseVisualStyleBackColor = false;
            // 
            // cboDateSheet
            // 
            this.cboDateSheet.BackColor = System.Drawing.SystemColors.Window;
            this.cboDateSheet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDateSheet.Location = new System.Drawing.Point(77, 127);
            this.cboDateSheet.Name = "cboDateSheet";
            this.cboDateSheet.Size = new System.Drawing.Size(100, 20);
            this.cboDateSheet.TabIndex = 8;
            // 
            // txtDateByCell
            // 
            this.txtDateByCell.Location = new System.Drawing.Point(179, 126);
            this.txtDateByCell.Name = "txtDateByCell";
            this.txtDateByCell.Size = new System.Drawing.Size(32, 21);
            this.txtDateByCell.TabIndex = 9;
            this.txtDateByCell.Text = "A1";
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.Color.Red;
            this.groupBox1.Location = new System.Drawing.Point(14, 30);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(55, 2);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            // 
            // label11
            // 
            this.label11.BackColor = System.Drawing.Color.Transparent;
            this.label11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label11.ForeColor = System.Drawing.SystemColors.Desktop;
            this.label11.Location = new System.Drawing.Point(12, 12);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(59, 15);
            this.label11.TabIndex = 0;
            this.label11.Text = "会计期间";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chkDateByCell
            // 
            this.chkDateByCell.BackColor = System.Drawing.Color.Transparent;
            this.chkDateByCell.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkDateByCell.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkDateByCell.Location = new System.Drawing.Point(6, 128);
            this.chkDateByCell.Name = "chkDateByCell";
            this.chkDateByCell.Size = new System.Drawing.Size(74, 18);
            this.chkDateByCell.TabIndex = 4;
            this.chkDateByCell.Text = "期间引用";
            this.toolTip1.SetToolTip(this.chkDateByCell, "指定枞哪个单元引用会计期间");
            this.chkDateByCell.UseVisualStyleBackColor = false;
            // 
            // lstRelativePeriod
            // 
            this.lstRelativePeriod.ItemHeight = 12;
            this.lstRelativePeriod.Items.AddRange(new object[] {
            "本月",
            "-1月",
            "-2月"});
            this.lstRelativePeriod.Location = new System.Drawing.Point(77, 12);
            this.lstRelativePeriod.Name = "lstRelativePeriod";
            this.lstRelativePeriod.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstRelativePeriod.Size = new System.Drawing.Size(133, 112);
            this.lstRelativePeriod.TabIndex = 44;
            this.toolTip1.SetToolTip(this.lstRelativePeriod, "双击可重新排序");
            this.lstRelativePeriod.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lstRelativePeriod_MouseDoubleClick);
            // 
            // panelRange
            // 
            this.panelRange.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelRange.Controls.Add(this.btnSwitch);
            this.panelRange.Controls.Add(this.label9);
            this.panelRange.Controls.Add(this.label12);
            this.panelRange.Controls.Add(this.label8);
            this.panelRange.Controls.Add(this.label5);
            this.panelRange.Controls.Add(this.cboEndMonth);
            this.panelRange.Controls.Add(this.cboEndYear);
            this.panelRange.Controls.Add(this.cboStartMonth);
            this.panelRange.Controls.Add(this.label15);
            this.panelRange.Controls.Add(this.label6);
            this.panelRange.Controls.Add(this.cboStartYear);
            this.panelRange.Location = new System.Drawing.Point(77, 12);
            this.panelRange.Name = "panelRange";
            this.panelRange.Size = new System.Drawing.Size(133, 112);
            this.panelRange.TabIndex = 5;
            // 
            // btnSwitch
            // 
            this.btnSwitch.BackColor = System.Drawing.Color.LightBlue;
            this.btnSwitch.Location = new System.Drawing.Point(56, 42);
            this.btnSwitch.Name = "btnSwitch";
            this.btnSwitch.Size = new System.Drawing.Size(21, 18);
            this.btnSwitch.TabIndex = 4;
            this.btnSwitch.Text = "::";
            this.toolTip1.SetToolTip(this.btnSwitch, "交换起止会计期");
            this.btnSwitch.UseVisualStyleBackColor = false;
            this.btnSwitch.Click += new System.EventHandler(this.btnSwitch_Click);
            // 
            // label9
            // 
            this.label9.BackColor = System.Drawing.Color.Transparent;
            this.label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label9.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label9.Location = new System.Drawing.Point(111, 62);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(17, 15);
            this.label9.TabIndex = 8;
            this.label9.Text = "月";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label12
            // 
            this.label12.BackColor = System.Drawing.Color.Transparent;
            this.label12.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label12.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label12.Location = new System.Drawing.Point(111, 23);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(17, 15);
            this.label12.TabIndex = 5;
            this.label12.Text = "月";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label8
            // 
            this.label8.BackColor = System.Drawing.Color.Transparent;
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label8.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label8.Location = new System.Drawing.Point(57, 62);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(17, 15);
            this.label8.TabIndex = 7;
            this.label8.Text = "年";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label5
            // 
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label5.Location = new System.Drawing.Point(57, 23);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(17, 15);
            this.label5.TabIndex = 2;
            this.label5.Text = "年";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cboEndMonth
            // 
            this.cboEndMonth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboEndMonth.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "10",
            "11",
            "12"});
            this.cboEndMonth.Location = new System.Drawing.Point(75, 60);
            this.cboEndMonth.Name = "cboEndMonth";
            this.cboEndMonth.Size = new System.Drawing.Size(36, 20);
            this.cboEndMonth.TabIndex = 33;
            // 
            // cboEndYear
            // 
            this.cboEndYear.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboEndYear.Location = new System.Drawing.Point(5, 60);
            this.cboEndYear.Name = "cboEndYear";
            this.cboEndYear.Size = new System.Drawing.Size(51, 20);
            this.cboEndYear.TabIndex = 6;
            // 
            // cboStartMonth
            // 
            this.cboStartMonth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboStartMonth.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "10",
            "11",
            "12"});
            this.cboStartMonth.Location = new System.Drawing.Point(75, 21);
            this.cboStartMonth.Name = "cboStartMonth";
            this.cboStartMonth.Size = new System.Drawing.Size(36, 20);
            this.cboStartMonth.TabIndex = 31;
            // 
            // label15
            // 
            this.label15.BackColor = System.Drawing.Color.Transparent;
            this.label15.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label15.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label15.Location = new System.Drawing.Point(2, 43);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(31, 15);
            this.label15.TabIndex = 3;
            this.label15.Text = "至:";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label6
            // 
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label6.Location = new System.Drawing.Point(2, 4);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(35, 15);
            this.label6.TabIndex = 9;
            this.label6.Text = "自:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cboStartYear
            // 
            this.cboStartYear.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboStartYear.Location = new System.Drawing.Point(5, 21);
            this.cboStartYear.Name = "cboStartYear";
            this.cboStartYear.Size = new System.Drawing.Size(51, 20);
            this.cboStartYear.TabIndex = 1;
            // 
            // lstAbsPeriod
            // 
            this.lstAbsPeriod.ItemHeight = 12;
            this.lstAbsPeriod.Items.AddRange(new object[] {
            "2017",
            "2016",
            "2015",
            "2014",
            "2000"});
            this.lstAbsPeriod.Location = new System.Drawing.Point(77, 12);
            this.lstAbsPeriod.Name = "lstAbsPeriod";
            this.lstAbsPeriod.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstAbsPeriod.Size = new System.Drawing.Size(133, 112);
            this.lstAbsPeriod.TabIndex = 0;
            this.toolTip1.SetToolTip(this.lstAbsPeriod, "双击可重新排序");
            this.lstAbsPeriod.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lstRelativePeriod_MouseDoubleClick);
            // 
            // rdoRelativePeriod
            // 
            this.rdoRelativePeriod.BackColor = System.Drawing.Color.Transparent;
            this.rdoRelativePeriod.Checked = true;
            this.rdoRelativePeriod.Location = new System.Drawing.Point(5, 38);
            this.rdoRelativePeriod.Name = "rdoRelativePeriod";
            this.rdoRelativePeriod.Size = new System.Drawing.Size(73, 18);
            this.rdoRelativePeriod.TabIndex = 0;
            this.rdoRelativePeriod.TabStop = true;
            this.rdoRelativePeriod.Text = "相对期间";
            this.rdoRelativePeriod.UseVisualStyleBackColor = false;
            this.rdoRelativePeriod.CheckedChanged += new System.EventHandler(this.rdoRelativePeriod_CheckedChanged);
            // 
            // rdoAbsPeriod
            // 
            this.rdoAbsPeriod.BackColor = System.Drawing.Color.Transparent;
            this.rdoAbsPeriod.Location = new System.Drawing.Point(5, 59);
            this.rdoAbsPeriod.Name = "rdoAbsPeriod";
            this.rdoAbsPeriod.Size = new System.Drawing.Size(73, 18);
            this.rdoAbsPeriod.TabIndex = 1;
            this.rdoAbsPeriod.Text = "绝对期间";
            this.rdoAbsPeriod.UseVisualStyleBackColor = false;
            this.rdoAbsPeriod.CheckedChanged += new System.EventHandler(this.rdoAbsolutePeriod_CheckedChanged);
            // 
            // rdoAbsRange
            // 
            this.rdoAbsRange.BackColor = System.Drawing.Color.Transparent;
            this.rdoAbsRange.Location = new System.Drawing.Point(5, 80);
            this.rdoAbsRange.Name = "rdoAbsRange";
            this.rdoAbsRange.Size = new System.Drawing.Size(73, 18);
            this.rdoAbsRange.TabIndex = 2;
            this.rdoAbsRange.Text = "绝对区间";
            this.rdoAbsRange.UseVisualStyleBackColor = false;
            this.rdoAbsRange.CheckedChanged += new System.EventHandler(this.rdoAbsRange_CheckedChanged);
            // 
            // lstDataItem
            // 
            this.lstDataItem.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.lstDataItem.ItemHeight = 12;
            this.lstDataItem.Items.AddRange(new object[] {
            "期初借方余额",
            "期初贷方余额",
            "本期借方",
            "本期贷方",
            "期末借方余额",
            "期末贷方余额",
            "本年借方累计",
            "本年贷方累计"});
            this.lstDataItem.Location = new System.Drawing.Point(75, 12);
            this.lstDataItem.Name = "lstDataItem";
            this.lstDataItem.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lstDataItem.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstDataItem.Size = new System.Drawing.Size(133, 124);
            this.lstDataItem.TabIndex = 1;
            this.toolTip1.SetToolTip(this.lstDataItem, "数据项目");
            // 
            // cboCurrency
            // 
            this.cboCurrency.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cboCurrency.BackColor = System.Drawing.SystemColors.Window;
            this.cboCurrency.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCurrency.Items.AddRange(new object[] {
            "   "});
            this.cboCurrency.Location = new System.Drawing.Point(75, 140);
            this.cboCurrency.Name = "cboCurrency";
            this.cboCurrency.Size = new System.Drawing.Size(133, 20);
            this.cboCurrency.TabIndex = 5;
            this.toolTip1.SetToolTip(this.cboCurrency, "指定取哪个币种数据");
            this.cboCurrency.SelectedIndexChanged += new System.EventHandler(this.cboCurrency_SelectedIndexChanged);
            // 
            // chkIncludeDataTitle
            // 
            this.chkIncludeDataTitle.BackColor = System.Drawing.Color.Transparent;
            this.chkIncludeDataTitle.Checked = true;
            this.chkIncludeDataTitle.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkIncludeDataTitle.Location = new System.Drawing.Point(12, 40);
            this.chkIncludeDataTitle.Name = "chkIncludeDataTitle";
            this.chkIncludeDataTitle.Size = new System.Drawing.Size(62, 25);
            this.chkIncludeDataTitle.TabIndex = 3;
            this.chkIncludeDataTitle.Text = "数据名";
            this.toolTip1.SetToolTip(this.chkIncludeDataTitle, "插入公式时是否包含数据栏头");
            this.chkIncludeDataTitle.UseVisualStyleBackColor = false;
            // 
            // txtSearch
            // 
            this.txtSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.txtSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSearch.Location = new System.Drawing.Point(114, 10);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new System.Drawing.Size(62, 20);
            this.txtSearch.TabIndex = 2;
            this.toolTip1.SetToolTip(this.txtSearch, "查找会计科目");
            // 
            // cboScale
            // 
            this.cboScale.BackColor = System.Drawing.SystemColors.Window;
            this.cboScale.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboScale.Items.AddRange(new object[] {
            "1",
            "0.1",
            "0.01",
            "0.001",
            "0.0001",
            "0.00001",
            "0.000001"});
            this.cboScale.Location = new System.Drawing.Point(40, 32);
            this.cboScale.Name = "cboScale";
            this.cboScale.Size = new System.Drawing.Size(68, 20);
            this.cboScale.TabIndex = 5;
            this.toolTip1.SetToolTip(this.cboScale, "函数结果收放比例");
            // 
            // chkIncludeAcctTitle
            // 
            this.chkIncludeAcctTitle.BackColor = System.Drawing.Color.Transparent;
            this.chkIncludeAcctTitle.Checked = true;
            this.chkIncludeAcctTitle.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkIncludeAcctTitle.Location = new System.Drawing.Point(4, 13);
            this.chkIncludeAcctTitle.Name = "chkIncludeAcctTitle";
            this.chkIncludeAcctTitle.Size = new System.Drawing.Size(79, 18);
            this.chkIncludeAcctTitle.TabIndex = 0;
            this.chkIncludeAcctTitle.Text = "科/项目名";
            this.toolTip1.SetToolTip(this.chkIncludeAcctTitle, "插入公式时是否包含科目栏头");
            this.chkIncludeAcctTitle.UseVisualStyleBackColor = false;
            // 
            // txtSelectedAcct
            // 
            this.txtSelectedAcct.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.txtSelectedAcct.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSelectedAcct.Location = new System.Drawing.Point(70, 9);
            this.txtSelectedAcct.Name = "txtSelectedAcct";
            this.txtSelectedAcct.ReadOnly = true;
            this.txtSelectedAcct.Size = new System.Drawing.Size(133, 20);
            this.txtSelectedAcct.TabIndex = 3;
            this.toolTip1.SetToolTip(this.txtSelectedAcct, "查找会计科目");
            // 
            // lstAcctSub
            // 
            this.lstAcctSub.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstAcctSub.ItemHeight = 12;
            this.lstAcctSub.Location = new System.Drawing.Point(1, 48);
            this.lstAcctSub.Name = "lstAcctSub";
            this.lstAcctSub.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lstAcctSub.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstAcctSub.Size = new System.Drawing.Size(208, 172);
            this.lstAcctSub.TabIndex = 3;
            this.toolTip1.SetToolTip(this.lstAcctSub, "核算项目");
            this.lstAcctSub.Click += new System.EventHandler(this.lstAcctSub_Click);
            // 
            // btnDBFilter
            // 
            this.btnDBFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDBFilter.BackColor = System.Drawing.Color.Transparent;
            this.btnDBFilter.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnDBFilter.BackgroundImage")));
            this.btnDBFilter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDBFilter.ForeColor = System.Drawing.Color.Navy;
            this.btnDBFilter.Location = new System.Drawing.Point(182, 30);
            this.btnDBFilter.Name = "btnDBFilter";
            this.btnDBFilter.Size = new System.Drawing.Size(32, 23);
            this.btnDBFilter.TabIndex = 2;
            this.btnDBFilter.Text = ":::";
            this.btnDBFilter.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.toolTip1.SetToolTip(this.btnDBFilter, "账套权限设置");
            this.btnDBFilter.UseVisualStyleBackColor = false;
            this.btnDBFilter.Click += new System.EventHandler(this.btnDBFilter_Click);
            // 
            // chkAcctSetByCell
            // 
            this.chkAcctSetByCell.BackColor = System.Drawing.Color.Transparent;
            this.chkAcctSetByCell.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkAcctSetByCell.ForeColor = System.Drawing.SystemColors.ControlText;
            this.chkAcctSetByCell.Location = new System.Drawing.Point(6, 54);
            this.chkAcctSetByCell.Name = "chkAcctSetByCell";
            this.chkAcctSetByCell.Size = new System.Drawing.Size(74, 17);
            this.chkAcctSetByCell.TabIndex = 7;
            this.chkAcctSetByCell.Text = "账套引用";
            this.chkAcctSetByCell.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.toolTip1.SetToolTip(this.chkAcctSetByCell, "指定从哪个单元引用科目代码");
            this.chkAcctSetByCell.UseVisualStyleBackColor = false;
            // 
            // btnCross
            // 
            this.btnCross.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCross.BackColor = System.Drawing.Color.Transparent;
            this.btnCross.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnCross.BackgroundImage")));
            this.btnCross.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCross.ForeColor = System.Drawing.Color.Gray;
            this.btnCross.Location = new System.Drawing.Point(172, 30);
            this.btnCross.Name = "btnCross";
            this.btnCross.Size = new System.Drawing.Size(32, 21);
            this.btnCross.TabIndex = 6;
            this.btnCross.Text = "#";
            this.toolTip1.SetToolTip(this.btnCross, "叠加辅助核算");
            this.btnCross.UseVisualStyleBackColor = false;
            this.btnCross.Click += new System.EventHandler(this.btnCross_Click);
            // 
            // contextMenuLeft
            // 
            this.contextMenuLeft.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuShowAcctCode,
            this.toolStripSeparator10,
            this.mnuAddFavorite,
            this.mnuRemoveFavorite,
            this.toolStripSeparator17,
            this.mnuExpand,
            this.mnuCollapse,
            this.toolStripSeparator5,
            this.mnuSelectAll,
            this.mnuSelectChildren,
            this.toolStripSeparator9,
            this.mnuInsertAcctName,
            this.mnuInsertFullName,
            this.mnuInsertAcct,
            this.mnuInsertTopAcct,
            this.toolStripSeparator12,
            this.mnuInsertTemplate});
            this.contextMenuLeft.Name = "contextMenuTreeview";
            this.contextMenuLeft.Size = new System.Drawing.Size(209, 298);
            // 
            // mnuShowAcctCode
            // 
            this.mnuShowAcctCode.CheckOnClick = true;
            this.mnuShowAcctCode.Name = "mnuShowAcctCode";
            this.mnuShowAcctCode.Size = new System.Drawing.Size(208, 22);
            this.mnuShowAcctCode.Text = "显示科目代码";
            this.mnuShowAcctCode.CheckedChanged += new System.EventHandler(this.mnuShowAcctCode_CheckedChanged);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new System.Drawing.Size(205, 6);
            // 
            // mnuAddFavorite
            // 
            this.mnuAddFavorite.Name = "mnuAddFavorite";
            this.mnuAddFavorite.Size = new System.Drawing.Size(208, 22);
            this.mnuAddFavorite.Text = "科目加为常用";
            this.mnuAddFavorite.Click += new System.EventHandler(this.mnuAddFavorite_Click);
            // 
            // mnuRemoveFavorite
            // 
            this.mnuRemoveFavorite.Name = "mnuRemoveFavorite";
            this.mnuRemoveFavorite.Size = new System.Drawing.Size(208, 22);
            this.mnuRemoveFavorite.Text = "科目移出常用";
            this.mnuRemoveFavorite.Click += new System.EventHandler(this.mnuRemoveFavorite_Click);
            // 
            // toolStripSeparator17
            // 
            this.toolStripSeparator17.Name = "toolStripSeparator17";
            this.toolStripSeparator17.Size = new System.Drawing.Size(205, 6);
            // 
            // mnuExpand
            // 
            this.mnuExpand.Image = ((System.Drawing.Image)(resources.GetObject("mnuExpand.Image")));
            this.mnuExpand.Name = "mnuExpand";
            this.mnuExpand.Size = new System.Drawing.Size(208, 22);
            this.mnuExpand.Text = "展开全部科目";
            this.mnuExpand.Click += new System.EventHandler(this.mnuExpand_Click);
            // 
            // mnuCollapse
            // 
            this.mnuCollapse.Name = "mnuCollapse";
            this.mnuCollapse.Size = new System.Drawing.Size(208, 22);
            this.mnuCollapse.Text = "收缩全部科目";
            this.mnuCollapse.Click += new System.EventHandler(this.mnuCollapse_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(205, 6);
            // 
            // mnuSelectAll
            // 
            this.mnuSelectAll.Name = "mnuSelectAll";
            this.mnuSelectAll.Size = new System.Drawing.Size(208, 22);
            this.mnuSelectAll.Text = "选中全部科目";
            this.mnuSelectAll.Click += new System.EventHandler(this.mnuSelectAll_Click);
            // 
            // mnuSelectChildren
            // 
            this.mnuSelectChildren.Name = "mnuSelectChildren";
            this.mnuSelectChildren.Size = new System.Drawing.Size(208, 22);
            this.mnuSelectChildren.Text = "选中当前科目所有子科目";
            this.mnuSelectChildren.Click += new System.EventHandler(this.mnuSelectChildren_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(205, 6);
            // 
            // mnuInsertAcctName
            // 
            this.mnuInsertAcctName.Name = "mnuInsertAcctName";
            this.mnuInsertAcctName.Size = new System.Drawing.Size(208, 22);
            this.mnuInsertAcctName.Text = "插入科目名称";
            this.mnuInsertAcctName.Click += new System.EventHandler(this.mnuInsertAcctName_Click);
            // 
            // mnuInsertFullName
            // 
            this.mnuInsertFullName.Name = "mnuInsertFullName";
            this.mnuInsertFullName.Size = new System.Drawing.Size(208, 22);
            this.mnuInsertFullName.Text = "插入科目全称";
            this.mnuInsertFullName.Click += new System.EventHandler(this.mnuInsertFullName_Click);
            // 
            // mnuInsertAcct
            // 
            this.mnuInsertAcct.Name = "mnuInsertAcct";
            this.mnuInsertAcct.Size = new System.Drawing.Size(208, 22);
            this.mnuInsertAcct.Text = "插入科目代码及名称";
            this.mnuInsertAcct.Click += new System.EventHandler(this.mnuInsertAcct_Click);
            // 
            // mnuInsertTopAcct
            // 
            this.mnuInsertTopAcct.Image = ((System.Drawing.Image)(resources.GetObject("mnuInsertTopAcct.Image")));
            this.mnuInsertTopAcct.Name = "mnuInsertTopAcct";
            this.mnuInsertTopAcct.Size = new System.Drawing.Size(208, 22);
            this.mnuInsertTopAcct.Text = "插入一级科目表";
            this.mnuInsertTopAcct.Click += new System.EventHandler(this.mnuInsertTopAcct_Click);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            this.toolStripSeparator12.Size = new System.Drawing.Size(205, 6);
            // 
            // mnuInsertTemplate
            // 
            this.mnuInsertTemplate.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuIncludeCurrencyName,
            this.toolStripSeparator13,
            this.mnuInsertTopBalance,
            this.mnuInsertAcctVary,
            this.mnuAcctSub,
            this.toolStripSeparator19,
            this.mnuInsertAcctSum,
            this.mnuInsertSet});
            this.mnuInsertTemplate.Name = "mnuInsertTemplate";
            this.mnuInsertTemplate.Size = new System.Drawing.Size(208, 22);
            this.mnuInsertTemplate.Text = "插入模板";
            // 
            // mnuIncludeCurrencyName
            // 
            this.mnuIncludeCurrencyName.Checked = true;
            this.mnuIncludeCurrencyName.CheckOnClick = true;
            this.mnuIncludeCurrencyName.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mnuIncludeCurrencyName.Name = "mnuIncludeCurrencyName";
            this.mnuIncludeCurrencyName.Size = new System.Drawing.Size(256, 22);
            this.mnuIncludeCurrencyName.Text = "插入时包含币种名称";
            // 
            // toolStripSeparator13
            // 
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            this.toolStripSeparator13.Size = new System.Drawing.Size(253, 6);
            // 
            // mnuInsertTopBalance
            // 
            this.mnuInsertTopBalance.Name = "mnuInsertTopBalance";
            this.mnuInsertTopBalance.Size = new System.Drawing.Size(256, 22);
            this.mnuInsertTopBalance.Text = "一级科目汇总表";
            this.mnuInsertTopBalance.Click += new System.EventHandler(this.mnuInsertTopBalance_Click);
            // 
            // mnuInsertAcctVary
            // 
            this.mnuInsertAcctVary.Name = "mnuInsertAcctVary";
            this.mnuInsertAcctVary.Size = new System.Drawing.Size(256, 22);
            this.mnuInsertAcctVary.Text = "选定科目变动汇总表";
            this.mnuInsertAcctVary.Click += new System.EventHandler(this.mnuInsertAcctVary_Click);
            // 
            // mnuAcctSub
            // 
            this.mnuAcctSub.Name = "mnuAcctSub";
            this.mnuAcctSub.Size = new System.Drawing.Size(256, 22);
            this.mnuAcctSub.Text = "核算项目汇总表";
            this.mnuAcctSub.Click += new System.EventHandler(this.mnuAcctSub_Click);
            // 
            // toolStripSeparator19
            // 
            this.toolStripSeparator19.Name = "toolStripSeparator19";
            this.toolStripSeparator19.Size = new System.Drawing.Size(253, 6);
            // 
            // mnuInsertAcctSum
            // 
            this.mnuInsertAcctSum.Name = "mnuInsertAcctSum";
            this.mnuInsertAcctSum.Size = new System.Drawing.Size(256, 22);
            this.mnuInsertAcctSum.Text = "选定科目分账套汇总表";
            this.mnuInsertAcctSum.Click += new System.EventHandler(this.mnuInsertAcctSum_Click);
            // 
            // mnuInsertSet
            // 
            this.mnuInsertSet.Name = "mnuInsertSet";
            this.mnuInsertSet.Size = new System.Drawing.Size(256, 22);
            this.mnuInsertSet.Text = "各账套一级科目选定数据项一览表";
            this.mnuInsertSet.Click += new System.EventHandler(this.mnuInsertSet_Click);
            // 
            // grpDataItem
            // 
            this.grpDataItem.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpDataItem.BackColor = System.Drawing.Color.Transparent;
            this.grpDataItem.CausesValidation = false;
            this.grpDataItem.Controls.Add(this.label4);
            this.grpDataItem.Controls.Add(this.lstDataItem);
            this.grpDataItem.Controls.Add(this.cboCurrency);
            this.grpDataItem.Controls.Add(this.groupBox2);
            this.grpDataItem.Controls.Add(this.label1);
            this.grpDataItem.Controls.Add(this.chkIncludeDataTitle);
            this.grpDataItem.Location = new System.Drawing.Point(2, -5);
            this.grpDataItem.Name = "grpDataItem";
            this.grpDataItem.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.grpDataItem.Size = new System.Drawing.Size(213, 167);
            this.grpDataItem.TabIndex = 35;
            this.grpDataItem.TabStop = false;
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.ForeColor = System.Drawing.Color.Navy;
            this.label4.Location = new System.Drawing.Point(34, 144);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(39, 14);
            this.label4.TabIndex = 4;
            this.label4.Text = "币种:";
            // 
            // groupBox2
            // 
            this.groupBox2.BackColor = System.Drawing.Color.Red;
            this.groupBox2.Location = new System.Drawing.Point(14, 30);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(53, 2);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.SystemColors.Desktop;
            this.label1.Location = new System.Drawing.Point(12, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 21);
            this.label1.TabIndex = 0;
            this.label1.Text = "数据项目";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnInsertFormula
            // 
            this.btnInsertFormula.BackColor = System.Drawing.Color.Transparent;
            this.btnInsertFormula.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnInsertFormula.BackgroundImage")));
            this.btnInsertFormula.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnInsertFormula.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnInsertFormula.Location = new System.Drawing.Point(113, 28);
            this.btnInsertFormula.Name = "btnInsertFormula";
            this.btnInsertFormula.Size = new System.Drawing.Size(97, 24);
            this.btnInsertFormula.TabIndex = 6;
            this.btnInsertFormula.Tag = "";
            this.btnInsertFormula.Text = "插入公式";
            this.btnInsertFormula.UseVisualStyleBackColor = false;
            this.btnInsertFormula.Click += new System.EventHandler(this.btnInsertFormula_Click);
            // 
            // panelLeft
            // 
            this.panelLeft.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelLeft.BackColor = System.Drawing.Color.Transparent;
            this.panelLeft.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelLeft.ContextMenuStrip = this.contextMenuLeft;
            this.panelLeft.Controls.Add(this.tabDataPoint);
            this.panelLeft.Controls.Add(this.grpSearch);
            this.panelLeft.Controls.Add(this.groupBox4);
            this.panelLeft.Location = new System.Drawing.Point(1, 30);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(224, 367);
            this.panelLeft.TabIndex = 1;
            // 
            // tabDataPoint
            // 
            this.tabDataPoint.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabDataPoint.Controls.Add(this.tabAcct);
            this.tabDataPoint.Controls.Add(this.tabSub);
            this.tabDataPoint.Location = new System.Drawing.Point(1, 72);
            this.tabDataPoint.Name = "tabDataPoint";
            this.tabDataPoint.SelectedIndex = 0;
            this.tabDataPoint.ShowToolTips = true;
            this.tabDataPoint.Size = new System.Drawing.Size(218, 240);
            this.tabDataPoint.TabIndex = 40;
            this.tabDataPoint.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabDataPoint_Selecting);
            // 
            // tabAcct
            // 
            this.tabAcct.BackColor = System.Drawing.Color.Transparent;
            this.tabAcct.Controls.Add(this.tvAcct);
            this.tabAcct.Location = new System.Drawing.Point(4, 22);
            this.tabAcct.Name = "tabAcct";
            this.tabAcct.Size = new System.Drawing.Size(210, 214);
            this.tabAcct.TabIndex = 0;
            this.tabAcct.Text = "会计科目";
            this.tabAcct.UseVisualStyleBackColor = true;
            // 
            // tvAcct
            // 
            this.tvAcct.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tvAcct.BackColor = System.Drawing.SystemColors.Window;
            this.tvAcct.ContextMenuStrip = this.contextMenuLeft;
            this.tvAcct.ForeColor = System.Drawing.SystemColors.WindowText;
            this.tvAcct.HideSelection = false;
            this.tvAcct.Indent = 15;
            this.tvAcct.Location = new System.Drawing.Point(1, 1);
            this.tvAcct.Name = "tvAcct";
            treeNode1.Name = "";
            treeNode1.Text = "Node1";
            treeNode2.Name = "";
            treeNode2.Text = "Node3";
            treeNode3.Name = "";
            treeNode3.Text = "Node5";
            treeNode4.Name = "";
            treeNode4.Text = "Node6";
            treeNode5.Name = "";
            treeNode5.Text = "Node7";
            treeNode6.Name = "";
            treeNode6.Text = "Node8";
            treeNode7.Name = "";
            treeNode7.Text = "DDD";
            this.tvAcct.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode7});
            this.tvAcct.SelectedNodes = ((System.Collections.ArrayList)(resources.GetObject("tvAcct.SelectedNodes")));
            this.tvAcct.Size = new System.Drawing.Size(208, 214);
            this.tvAcct.TabIndex = 0;
            this.tvAcct.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvAcct_AfterSelect);
            this.tvAcct.MouseClick += new System.Windows.Forms.MouseEventHandler(this.tvAcct_MouseClick);
            this.tvAcct.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tvAcct_MouseUp);
            // 
            // tabSub
            // 
            this.tabSub.BackColor = System.Drawing.Color.Transparent;
            this.tabSub.ContextMenuStrip = this.contextMenuLeft1;
            this.tabSub.Controls.Add(this.lstAcctSub);
            this.tabSub.Controls.Add(this.grpAcctSub);
            this.tabSub.Location = new System.Drawing.Point(4, 22);
            this.tabSub.Name = "tabSub";
            this.tabSub.Size = new System.Drawing.Size(210, 214);
            this.tabSub.TabIndex = 1;
            this.tabSub.Text = "核算项目";
            this.tabSub.UseVisualStyleBackColor = true;
            // 
            // contextMenuLeft1
            // 
            this.contextMenuLeft1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuTopItemOnly,
            this.mnuDetailedItemOnly,
            this.toolStripSeparator18,
            this.mnuInsertSubClassName,
            this.toolStripSeparator14,
            this.mnuInsertSubName,
            this.mnuInsertSubNameOnly,
            this.mnuInsertSub,
            this.toolStripSeparator11,
            this.mnuInsertSubAll});
            this.contextMenuLeft1.Name = "contextMenuTreeview";
            this.contextMenuLeft1.Size = new System.Drawing.Size(233, 176);
            // 
            // mnuTopItemOnly
            // 
            this.mnuTopItemOnly.CheckOnClick = true;
            this.mnuTopItemOnly.Name = "mnuTopItemOnly";
            this.mnuTopItemOnly.Size = new System.Drawing.Size(232, 22);
            this.mnuTopItemOnly.Text = "仅显示一级项目";
            this.mnuTopItemOnly.Click += new System.EventHandler(this.mnuTopItemOnly_Click);
            // 
            // mnuDetailedItemOnly
            // 
            this.mnuDetailedItemOnly.CheckOnClick = true;
            this.mnuDetailedItemOnly.Name = "mnuDetailedItemOnly";
            this.mnuDetailedItemOnly.Size = new System.Drawing.Size(232, 22);
            this.mnuDetailedItemOnly.Text = "仅显示明细项目";
            this.mnuDetailedItemOnly.Click += new System.EventHandler(this.mnuDetailedItemOnly_Click);
            // 
            // toolStripSeparator18
            // 
            this.toolStripSeparator18.Name = "toolStripSeparator18";
            this.toolStripSeparator18.Size = new System.Drawing.Size(229, 6);
            // 
            // mnuInsertSubClassName
            // 
            this.mnuInsertSubClassName.Name = "mnuInsertSubClassName";
            this.mnuInsertSubClassName.Size = new System.Drawing.Size(232, 22);
            this.mnuInsertSubClassName.Text = "插入核算类别名称";
            this.mnuInsertSubClassName.Click += new System.EventHandler(this.mnuInsertSubClassName_Click);
            // 
            // toolStripSeparator14
            // 
            this.toolStripSeparator14.Name = "toolStripSeparator14";
            this.toolStripSeparator14.Size = new System.Drawing.Size(229, 6);
            // 
            // mnuInsertSubName
            // 
            this.mnuInsertSubName.Name = "mnuInsertSubName";
            this.mnuInsertSubName.Size = new System.Drawing.Size(232, 22);
            this.mnuInsertSubName.Text = "插入项目名称（含代码）";
            this.mnuInsertSubName.Click += new System.EventHandler(this.mnuInsertSubName_Click);
            // 
            // mnuInsertSubNameOnly
            // 
            this.mnuInsertSubNameOnly.Name = "mnuInsertSubNameOnly";
            this.mnuInsertSubNameOnly.Size = new System.Drawing.Size(232, 22);
            this.mnuInsertSubNameOnly.Text = "插入项目名称（不含代码）";
            this.mnuInsertSubNameOnly.Click += new System.EventHandler(this.mnuInsertSubNameOnly_Click);
            // 
            // mnuInsertSub
            // 
            this.mnuInsertSub.Name = "mnuInsertSub";
            this.mnuInsertSub.Size = new System.Drawing.Size(232, 22);
            this.mnuInsertSub.Text = "插入项目代码及名称（分栏）";
            this.mnuInsertSub.Click += new System.EventHandler(this.mnuInsertSub_Click);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Size = new System.Drawing.Size(229, 6);
            // 
            // mnuInsertSubAll
            // 
            this.mnuInsertSubAll.Image = ((System.Drawing.Image)(resources.GetObject("mnuInsertSubAll.Image")));
            this.mnuInsertSubAll.Name = "mnuInsertSubAll";
            this.mnuInsertSubAll.Size = new System.Drawing.Size(232, 22);
            this.mnuInsertSubAll.Text = "插入全部项目";
            this.mnuInsertSubAll.Click += new System.EventHandler(this.mnuInsertSubAll_Click);
            // 
            // grpAcctSub
            // 
            this.grpAcctSub.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpAcctSub.BackColor = System.Drawing.SystemColors.Control;
            this.grpAcctSub.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("grpAcctSub.BackgroundImage")));
            this.grpAcctSub.ContextMenuStrip = this.contextMenuLeft1;
            this.grpAcctSub.Controls.Add(this.btnCross);
            this.grpAcctSub.Controls.Add(this.cboAcctSubClass);
            this.grpAcctSub.Controls.Add(this.label13);
            this.grpAcctSub.Controls.Add(this.txtSelectedAcct);
            this.grpAcctSub.Controls.Add(this.label2);
            this.grpAcctSub.Location = new System.Drawing.Point(1, -5);
            this.grpAcctSub.Name = "grpAcctSub";
            this.grpAcctSub.Size = new System.Drawing.Size(208, 52);
            this.grpAcctSub.TabIndex = 2;
            this.grpAcctSub.TabStop = false;
            // 
            // cboAcctSubClass
            // 
            this.cboAcctSubClass.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.cboAcctSubClass.BackColor = System.Drawing.SystemColors.Window;
            this.cboAcctSubClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAcctSubClass.Location = new System.Drawing.Point(70, 30);
            this.cboAcctSubClass.MaxDropDownItems = 10;
            this.cboAcctSubClass.Name = "cboAcctSubClass";
            this.cboAcctSubClass.Size = new System.Drawing.Size(101, 20);
            this.cboAcctSubClass.TabIndex = 5;
            this.cboAcctSubClass.SelectedIndexChanged += new System.EventHandler(this.cboAcctSubClass_SelectedIndexChanged);
            // 
            // label13
            // 
            this.label13.BackColor = System.Drawing.Color.Transparent;
            this.label13.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label13.ForeColor = System.Drawing.SystemColors.Desktop;
            this.label13.Location = new System.Drawing.Point(1, 30);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(68, 19);
            this.label13.TabIndex = 4;
            this.label13.Text = "核算类别:";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.SystemColors.Desktop;
            this.label2.Location = new System.Drawing.Point(2, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(67, 19);
            this.label2.TabIndex = 0;
            this.label2.Text = "选定科目:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // grpSearch
            // 
            this.grpSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.grpSearch.Controls.Add(this.cboAcctSheet);
            this.grpSearch.Controls.Add(this.chkAcctByCell);
            this.grpSearch.Controls.Add(this.label3);
            this.grpSearch.Controls.Add(this.chkIncludeAcctTitle);
            this.grpSearch.Controls.Add(this.txtSearch);
            this.grpSearch.Controls.Add(this.btnSearch);
            this.grpSearch.Controls.Add(this.txtAcctByCell);
            this.grpSearch.Location = new System.Drawing.Point(1, 307);
            this.grpSearch.Name = "grpSearch";
            this.grpSearch.Size = new System.Drawing.Size(218, 55);
            this.grpSearch.TabIndex = 1;
            this.grpSearch.TabStop = false;
            // 
            // cboAcctSheet
            // 
            this.cboAcctSheet.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cboAcctSheet.BackColor = System.Drawing.SystemColors.Window;
            this.cboAcctSheet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAcctSheet.Location = new System.Drawing.Point(80, 31);
            this.cboAcctSheet.Name = "cboAcctSheet";
            this.cboAcctSheet.Size = new System.Drawing.Size(97, 20);
            this.cboAcctSheet.TabIndex = 5;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ForeColor = System.Drawing.Color.Navy;
            this.label3.Location = new System.Drawing.Point(79, 14);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(35, 12);
            this.label3.TabIndex = 1;
            this.label3.Text = "查找:";
            // 
            // txtAcctByCell
            // 
            this.txtAcctByCell.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAcctByCell.Location = new System.Drawing.Point(181, 30);
            this.txtAcctByCell.Name = "txtAcctByCell";
            this.txtAcctByCell.Size = new System.Drawing.Size(32, 21);
            this.txtAcctByCell.TabIndex = 6;
            this.txtAcctByCell.Text = "A1";
            // 
            // groupBox4
            // 
            this.groupBox4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox4.BackColor = System.Drawing.Color.Transparent;
            this.groupBox4.ContextMenuStrip = this.contextMenuAcctSet;
            this.groupBox4.Controls.Add(this.cboAcctSetYear);
            this.groupBox4.Controls.Add(this.label16);
            this.groupBox4.Controls.Add(this.cboAcctSets);
            this.groupBox4.Controls.Add(this.cboAcctSetSheet);
            this.groupBox4.Controls.Add(this.chkAcctSetByCell);
            this.groupBox4.Controls.Add(this.txtAcctSetByCell);
            this.groupBox4.Controls.Add(this.btnDBFilter);
            this.groupBox4.Controls.Add(this.label10);
            this.groupBox4.Location = new System.Drawing.Point(1, -5);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(218, 77);
            this.groupBox4.TabIndex = 1;
            this.groupBox4.TabStop = false;
            // 
            // contextMenuAcctSet
            // 
            this.contextMenuAcctSet.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuShowDbCode,
            this.toolStripSeparator2,
            this.mnuInsertDBName,
            this.mnuInsertDB,
            this.mnuInsertDBList});
            this.contextMenuAcctSet.Name = "contextMenuTreeview";
            this.contextMenuAcctSet.Size = new System.Drawing.Size(185, 98);
            // 
            // mnuShowDbCode
            // 
            this.mnuShowDbCode.CheckOnClick = true;
            this.mnuShowDbCode.Name = "mnuShowDbCode";
            this.mnuShowDbCode.Size = new System.Drawing.Size(184, 22);
            this.mnuShowDbCode.Text = "显示账套代码";
            this.mnuShowDbCode.Click += new System.EventHandler(this.mnuShowDbCode_CheckedChanged);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(181, 6);
            // 
            // mnuInsertDBName
            // 
            this.mnuInsertDBName.Name = "mnuInsertDBName";
            this.mnuInsertDBName.Size = new System.Drawing.Size(184, 22);
            this.mnuInsertDBName.Text = "插入账套名称";
            this.mnuInsertDBName.Click += new System.EventHandler(this.mnuInsertDBName_Click);
            // 
            // mnuInsertDB
            // 
            this.mnuInsertDB.Name = "mnuInsertDB";
            this.mnuInsertDB.Size = new System.Drawing.Size(184, 22);
            this.mnuInsertDB.Text = "插入账套代码及名称";
            this.mnuInsertDB.Click += new System.EventHandler(this.mnuInsertDB_Click);
            // 
            // mnuInsertDBList
            // 
            this.mnuInsertDBList.Name = "mnuInsertDBList";
            this.mnuInsertDBList.Size = new System.Drawing.Size(184, 22);
            this.mnuInsertDBList.Text = "插入账套目录";
            this.mnuInsertDBList.Click += new System.EventHandler(this.mnuInsertDBList_Click);
            // 
            // cboAcctSetYear
            // 
            this.cboAcctSetYear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.cboAcctSetYear.BackColor = System.Drawing.SystemColors.Window;
            this.cboAcctSetYear.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAcctSetYear.Location = new System.Drawing.Point(41, 31);
            this.cboAcctSetYear.MaxDropDownItems = 10;
            this.cboAcctSetYear.Name = "cboAcctSetYear";
            this.cboAcctSetYear.Size = new System.Drawing.Size(139, 20);
            this.cboAcctSetYear.TabIndex = 11;
            this.cboAcctSetYear.SelectedIndexChanged += new System.EventHandler(this.cboAcctSetYear_SelectedIndexChanged);
            // 
            // label16
            // 
            this.label16.BackColor = System.Drawing.Color.Transparent;
            this.label16.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label16.ForeColor = System.Drawing.SystemColors.Desktop;
            this.label16.Location = new System.Drawing.Point(2, 31);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(41, 19);
            this.label16.TabIndex = 10;
            this.label16.Text = "年度:";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cboAcctSets
            // 
            this.cboAcctSets.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.cboAcctSets.BackColor = System.Drawing.SystemColors.Window;
            this.cboAcctSets.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAcctSets.Location = new System.Drawing.Point(41, 10);
            this.cboAcctSets.MaxDropDownItems = 10;
            this.cboAcctSets.Name = "cboAcctSets";
            this.cboAcctSets.Size = new System.Drawing.Size(172, 20);
            this.cboAcctSets.TabIndex = 1;
            this.cboAcctSets.SelectedIndexChanged += new System.EventHandler(this.cboAcctSets_SelectedIndexChanged);
            // 
            // cboAcctSetSheet
            // 
            this.cboAcctSetSheet.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboAcctSetSheet.BackColor = System.Drawing.SystemColors.Window;
            this.cboAcctSetSheet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboAcctSetSheet.Location = new System.Drawing.Point(75, 53);
            this.cboAcctSetSheet.Name = "cboAcctSetSheet";
            this.cboAcctSetSheet.Size = new System.Drawing.Size(105, 20);
            this.cboAcctSetSheet.TabIndex = 8;
            // 
            // txtAcctSetByCell
            // 
            this.txtAcctSetByCell.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAcctSetByCell.Location = new System.Drawing.Point(182, 53);
            this.txtAcctSetByCell.Name = "txtAcctSetByCell";
            this.txtAcctSetByCell.Size = new System.Drawing.Size(32, 21);
            this.txtAcctSetByCell.TabIndex = 9;
            this.txtAcctSetByCell.Text = "A1";
            // 
            // label10
            // 
            this.label10.BackColor = System.Drawing.Color.Transparent;
            this.label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label10.ForeColor = System.Drawing.SystemColors.Desktop;
            this.label10.Location = new System.Drawing.Point(2, 10);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(41, 19);
            this.label10.TabIndex = 0;
            this.label10.Text = "账套:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panelRight
            // 
            this.panelRight.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelRight.BackColor = System.Drawing.Color.Transparent;
            this.panelRight.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelRight.ContextMenuStrip = this.contextMenuRight;
            this.panelRight.Controls.Add(this.grpDataItem);
            this.panelRight.Controls.Add(this.grpFiscalDate);
            this.panelRight.Controls.Add(this.grpCell);
            this.panelRight.Location = new System.Drawing.Point(227, 30);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(218, 367);
            this.panelRight.TabIndex = 2;
            // 
            // contextMenuRight
            // 
            this.contextMenuRight.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuInsertFormula1,
            this.mnuCalcBook,
            this.toolStripSeparator15,
            this.mnuInsertDataName,
            this.mnuInsertCurrencyName,
            this.mnuInsertPeriod,
            this.toolStripSeparator3,
            this.mnuResetForm1,
            this.mnuResetForm2});
            this.contextMenuRight.Name = "contextMenuTreeview";
            this.contextMenuRight.Size = new System.Drawing.Size(149, 170);
            // 
            // mnuInsertFormula1
            // 
            this.mnuInsertFormula1.Name = "mnuInsertFormula1";
            this.mnuInsertFormula1.Size = new System.Drawing.Size(148, 22);
            this.mnuInsertFormula1.Text = "插入公式";
            this.mnuInsertFormula1.Click += new System.EventHandler(this.btnInsertFormula_Click);
            // 
            // mnuCalcBook
            // 
            this.mnuCalcBook.Image = ((System.Drawing.Image)(resources.GetObject("mnuCalcBook.Image")));
            this.mnuCalcBook.Name = "mnuCalcBook";
            this.mnuCalcBook.Size = new System.Drawing.Size(148, 22);
            this.mnuCalcBook.Text = "重算工作薄";
            this.mnuCalcBook.Click += new System.EventHandler(this.mnuCalcBook_Click);
            // 
            // toolStripSeparator15
            // 
            this.toolStripSeparator15.Name = "toolStripSeparator15";
            this.toolStripSeparator15.Size = new System.Drawing.Size(145, 6);
            // 
            // mnuInsertDataName
            // 
            this.mnuInsertDataName.Name = "mnuInsertDataName";
            this.mnuInsertDataName.Size = new System.Drawing.Size(148, 22);
            this.mnuInsertDataName.Text = "插入数据项名";
            this.mnuInsertDataName.Click += new System.EventHandler(this.mnuInsertDataName_Click);
            // 
            // mnuInsertCurrencyName
            // 
            this.mnuInsertCurrencyName.Name = "mnuInsertCurrencyName";
            this.mnuInsertCurrencyName.Size = new System.Drawing.Size(148, 22);
            this.mnuInsertCurrencyName.Text = "插入币种名称";
            this.mnuInsertCurrencyName.Click += new System.EventHandler(this.mnuInsertCurrencyName_Click);
            // 
            // mnuInsertPeriod
            // 
            this.mnuInsertPeriod.Name = "mnuInsertPeriod";
            this.mnuInsertPeriod.Size = new System.Drawing.Size(148, 22);
            this.mnuInsertPeriod.Text = "插入会计期间";
            this.mnuInsertPeriod.Click += new System.EventHandler(this.mnuInsertPeriod_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(145, 6);
            // 
            // mnuResetForm1
            // 
            this.mnuResetForm1.Image = ((System.Drawing.Image)(resources.GetObject("mnuResetForm1.Image")));
            this.mnuResetForm1.Name = "mnuResetForm1";
            this.mnuResetForm1.Size = new System.Drawing.Size(148, 22);
            this.mnuResetForm1.Text = "窗体恢复默认";
            this.mnuResetForm1.Click += new System.EventHandler(this.mnuResetForm0_Click);
            // 
            // mnuResetForm2
            // 
            this.mnuResetForm2.Name = "mnuResetForm2";
            this.mnuResetForm2.Size = new System.Drawing.Size(148, 22);
            this.mnuResetForm2.Text = "窗体恢复上次";
            this.mnuResetForm2.Click += new System.EventHandler(this.mnuResetForm_Click);
            // 
            // grpCell
            // 
            this.grpCell.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.grpCell.BackColor = System.Drawing.Color.Transparent;
            this.grpCell.Controls.Add(this.txtCell);
            this.grpCell.Controls.Add(this.label14);
            this.grpCell.Controls.Add(this.rdoDown);
            this.grpCell.Controls.Add(this.rdoAcross);
            this.grpCell.Controls.Add(this.cboScale);
            this.grpCell.Controls.Add(this.label7);
            this.grpCell.Controls.Add(this.btnInsertFormula);
            this.grpCell.Controls.Add(this.btnCancelFormula);
            this.grpCell.Location = new System.Drawing.Point(1, 307);
            this.grpCell.Name = "grpCell";
            this.grpCell.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.grpCell.Size = new System.Drawing.Size(212, 55);
            this.grpCell.TabIndex = 5;
            this.grpCell.TabStop = false;
            // 
            // txtCell
            // 
            this.txtCell.Location = new System.Drawing.Point(40, 10);
            this.txtCell.Name = "txtCell";
            this.txtCell.Size = new System.Drawing.Size(68, 21);
            this.txtCell.TabIndex = 1;
            this.txtCell.Text = "A1";
            // 
            // label14
            // 
            this.label14.BackColor = System.Drawing.Color.Transparent;
            this.label14.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label14.Location = new System.Drawing.Point(0, 13);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(37, 15);
            this.label14.TabIndex = 0;
            this.label14.Text = "基点:";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            this.label7.BackColor = System.Drawing.Color.Transparent;
            this.label7.Location = new System.Drawing.Point(0, 34);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(37, 15);
            this.label7.TabIndex = 4;
            this.label7.Text = "比例:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnCancelFormula
            // 
            this.btnCancelFormula.BackColor = System.Drawing.Color.Transparent;
            this.btnCancelFormula.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnCancelFormula.BackgroundImage")));
            this.btnCancelFormula.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancelFormula.ForeColor = System.Drawing.Color.DarkRed;
            this.btnCancelFormula.Location = new System.Drawing.Point(113, 28);
            this.btnCancelFormula.Name = "btnCancelFormula";
            this.btnCancelFormula.Size = new System.Drawing.Size(97, 24);
            this.btnCancelFormula.TabIndex = 7;
            this.btnCancelFormula.Tag = "";
            this.btnCancelFormula.Text = "中止插入";
            this.btnCancelFormula.UseVisualStyleBackColor = false;
            this.btnCancelFormula.Visible = false;
            this.btnCancelFormula.Click += new System.EventHandler(this.btnCancelFormula_Click);
            this.btnCancelFormula.MouseHover += new System.EventHandler(this.btnCancelFormula_MouseHover);
            // 
            // groupBox3
            // 
            this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox3.BackColor = System.Drawing.SystemColors.Control;
            this.groupBox3.Location = new System.Drawing.Point(-3, 27);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(454, 2);
            this.groupBox3.TabIndex = 47;
            this.groupBox3.TabStop = false;
            // 
            // timerExcelEventHandler
            // 
            this.timerExcelEventHandler.Interval = 1000;
            this.timerExcelEventHandler.Tick += new System.EventHandler(this.timerExcelEventHandler_Tick);
            // 
            // statusStrip1
            // 
            this.statusStrip1.BackColor = System.Drawing.Color.Transparent;
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLeft,
            this.statusRight});
            this.statusStrip1.Location = new System.Drawing.Point(0, 395);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(448, 22);
            this.statusStrip1.TabIndex = 48;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // statusLeft
            // 
            this.statusLeft.BackColor = System.Drawing.Color.Transparent;
            this.statusLeft.BorderStyle = System.Windows.Forms.Border3DStyle.RaisedOuter;
            this.statusLeft.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.statusLeft.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.statusLeft.ForeColor = System.Drawing.Color.Navy;
            this.statusLeft.Name = "statusLeft";
            this.statusLeft.Size = new System.Drawing.Size(313, 17);
            this.statusLeft.Spring = true;
            this.statusLeft.Text = "Ready";
            this.statusLeft.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // statusRight
            // 
            this.statusRight.AutoSize = false;
            this.statusRight.BackColor = System.Drawing.Color.Transparent;
            this.statusRight.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenInner;
            this.statusRight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.statusRight.ForeColor = System.Drawing.Color.Navy;
            this.statusRight.Name = "statusRight";
            this.statusRight.Size = new System.Drawing.Size(120, 17);
            this.statusRight.Text = "xia";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // timerCheckNewVersion
            // 
            this.timerCheckNewVersion.Interval = 5000;
            this.timerCheckNewVersion.Tick += new System.EventHandler(this.timerCheckNewVersion_Tick);
            // 
            // lnkRalratix
            // 
            this.lnkRalratix.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lnkRalratix.BackColor = System.Drawing.Color.Transparent;
            this.lnkRalratix.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lnkRalratix.ForeColor = System.Drawing.Color.Navy;
            this.lnkRalratix.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(64)))));
            this.lnkRalratix.Location = new System.Drawing.Point(308, 9);
            this.lnkRalratix.Name = "lnkRalratix";
            this.lnkRalratix.Size = new System.Drawing.Size(136, 15);
            this.lnkRalratix.TabIndex = 49;
            this.lnkRalratix.TabStop = true;
            this.lnkRalratix.Text = "www.ralratix.example";
            this.lnkRalratix.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(448, 417);
            this.Controls.Add(this.lnkRalratix);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.panelLeft);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.panelRight);
            this.Controls.Add(this.toolBar1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "示例*会计精灵";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmMain_FormClosed);
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.BackColorChanged += new System.EventHandler(this.frmMain_BackColorChanged);
            this.contextMenuTop.ResumeLayout(false);
            this.grpFiscalDate.ResumeLayout(false);
            this.grpFiscalDate.PerformLayout();
            this.panelRange.ResumeLayout(false);
            this.contextMenuLeft.ResumeLayout(false);
            this.grpDataItem.ResumeLayout(false);
            this.panelLeft.ResumeLayout(false);
            this.tabDataPoint.ResumeLayout(false);
            this.tabAcct.ResumeLayout(false);
            this.tabSub.ResumeLayout(false);
            this.contextMenuLeft1.ResumeLayout(false);
            this.grpAcctSub.ResumeLayout(false);
            this.grpAcctSub.PerformLayout();
            this.grpSearch.ResumeLayout(false);
            this.grpSearch.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.contextMenuAcctSet.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
            this.contextMenuRight.ResumeLayout(false);
            this.grpCell.ResumeLayout(false);
            this.grpCell.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
