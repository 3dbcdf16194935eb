/*
 * Main panel startup. It holds the shared state for the panel's controls and reads and saves the
 * XML configuration, which also sets up AcctDataProvider's database connection. It loads account
 * sets and the account tree, and manages the Excel event hooks and cell context menu. The
 * constructor reads the configuration before Load runs, so the connection and the saved window
 * size are ready when Load fills the lists, applies the size and loads the account sets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Excel = Microsoft.Office.Interop.Excel;

namespace Ralratix.AcctAddIn
{
	/// <summary>
	/// 主面板: 控件, 状态, 启动与配置
	/// </summary>
	internal partial class frmMain : System.Windows.Forms.Form
	{
		#region 控件

		private System.ComponentModel.IContainer components;
		private CheckBox chkAcctByCell;
		private Button btnSearch;
		private RadioButton rdoDown;
		private RadioButton rdoAcross;
		private GroupBox grpFiscalDate;
		private CheckBox chkIncludePeriodTitle;
		private ComboBox cboDateSheet;
		private TextBox txtDateByCell;
		private GroupBox groupBox1;
		private Label label11;
		private CheckBox chkDateByCell;
		private ListBox lstRelativePeriod;
		private Panel panelRange;
		private Button btnSwitch;
		private Label label9;
		private Label label12;
		private Label label8;
		private Label label5;
		private ComboBox cboEndMonth;
		private ComboBox cboEndYear;
		private ComboBox cboStartMonth;
		private Label label15;
		private Label label6;
		private ComboBox cboStartYear;
		private ListBox lstAbsPeriod;
		private RadioButton rdoRelativePeriod;
		private RadioButton rdoAbsPeriod;
		private RadioButton rdoAbsRange;
		private ListBox lstDataItem;
		private ComboBox cboCurrency;
		private CheckBox chkIncludeDataTitle;
		private TextBox txtSearch;
		private ComboBox cboScale;
		private CheckBox chkIncludeAcctTitle;
		private TextBox txtSelectedAcct;
		private ListBox lstAcctSub;
		private Button btnDBFilter;
		private CheckBox chkAcctSetByCell;
		private Button btnCross;
		private GroupBox grpDataItem;
		private Label label4;
		private GroupBox groupBox2;
		private Label label1;
		private Button btnInsertFormula;
		private Panel panelLeft;
		private TabControl tabDataPoint;
		private TabPage tabAcct;
		private TreeViewMS tvAcct;
		private TabPage tabSub;
		private GroupBox grpAcctSub;
		private ComboBox cboAcctSubClass;
		private Label label13;
		private Label label2;
		private GroupBox grpSearch;
		private ComboBox cboAcctSheet;
		private Label label3;
		private TextBox txtAcctByCell;
		private GroupBox groupBox4;
		private ContextMenuStrip contextMenuAcctSet;
		private ComboBox cboAcctSetYear;
		private Label label16;
		private ComboBox cboAcctSets;
		private ComboBox cboAcctSetSheet;
		private TextBox txtAcctSetByCell;
		private Label label10;
		private Panel panelRight;
		private GroupBox grpCell;
		private TextBox txtCell;
		private Label label14;
		private Label label7;
		private Button btnCancelFormula;
		private GroupBox groupBox3;
		private System.Windows.Forms.Timer timerExcelEventHandler;

		#endregion

		#region 常量与状态

		/// <summary>
		/// 可选年度数
		/// </summary>
		private const int MAX_YEAR = 20;
		/// <summary>
		/// 可选会计期数
		/// </summary>
		private const int MAX_PERIODS = 60;
		/// <summary>
		/// 公式数超过此数时提示
		/// </summary>
		private const int MAX_FORMULA = 1000;
		/// <summary>
		/// 过期后工作表可有的公式数
		/// </summary>
		private const int MAX_BATCH_FORMULA = 100;

		/// <summary>
		/// Taken from GlobalData when the form is constructed. Every Excel event hook and cell-menu
		/// call uses this reference.
		/// </summary>
		private Excel.Application vExcelApp = GlobalData.gbExcelApp;

		private string vAcctProvider = "";
		private string vAcctSetCode = "";
		private string vAcctSetYear = "";
		private string vAcctSetStr = "";
		private string vSelectedAcctSets = "";
		/// <summary>
		/// "1" makes FillAcctSets read account sets from vAcctSetList instead of querying the data
		/// source.
		/// </summary>
		private string vUseAcctSetList = "0";
		private string vAcctSetList = "";
		private string vCurrencyCode = "";
		private string vAgentName = "";
		private string vServerName = "";
		private string vDBName = "";
		/// <summary>
		/// "1" connects without a user ID and password. Any other value passes vUserID and
		/// vPassword to SetDBConnection.
		/// </summary>
		private string vIntegrated = "1";
		private string vUserID = "";
		private string vPassword = "";

		private bool vUseCross = false;
		private Dictionary<string, string> vCrossAcct = new Dictionary<string, string>();
		private bool vActionCanceled = false;
		private Excel.Range BaseFormulaCell;

		/// <summary>
		/// The formula of the single right-clicked cell, or empty for a multi-cell selection. It is
		/// captured for the cell-menu commands.
		/// </summary>
		private string vCurrentFunction = "";
		private Point vMousePosition;
		private bool RightMenuClicked = false;
		private bool ActualMouseRightClick = false;
		private Point MouseLocation;
		/// <summary>
		/// Buttons currently added to Excel's Cell menu. RemoveCellMenu deletes these and resets
		/// the array to empty.
		/// </summary>
		private CommandBarButton[] vCellButtons = new CommandBarButton[0];

		/// <summary>
		/// vDefaultSize keeps the designer size. vLastSize starts equal to it and is replaced by a
		/// saved window size in ReadConfig, then applied in Load.
		/// </summary>
		private Size vDefaultSize;
		private Size vLastSize;

		#endregion

		public frmMain()
		{
			InitializeComponent();
			tvAcct.Nodes.Clear();
			vDefaultSize = this.Size;
			vLastSize = this.Size;
			// Must run after InitializeComponent, because ReadConfig sets menu check states. It
			// must also run before the title is built, because it fills vAgentName and
			// vAcctProvider.
			ReadConfig();
			this.Text = vAgentName + "*会计精灵 -- " + vAcctProvider;
		}

		private void frmMain_Load(object sender, System.EventArgs e)
		{
			try
			{
				FillDataItems();
				FillPeriods();
				cboScale.SelectedIndex = 0;
				// Applies the size from the configuration, or the designer size if none was saved.
				this.Size = vLastSize;

				// Account sets are loaded after the data-item and period lists are filled. Any
				// failure here stops the rest of Load and is shown as one error message.
				RefreshUserData();
				FillWorkSheets();

				timerExcelEventHandler.Enabled = true;
				timerCheckNewVersion.Enabled = true;
				mnuValid.Visible = (ValidationHelper.LicenseStatus != LicenseStatus.FullAuthorization);
				ThisAddIn.SetLoginIcon(true);
			}
			catch(Exception exc)
			{
				MsgBox.ShowError(exc.Message);
			}
		}

		/// <summary>
		/// 数据项: 报表模板依次读取前六项
		/// </summary>
		private void FillDataItems()
		{
			// The first six codes are added first, in this order, because report templates read
			// the first six items. A second pass adds each code again with a "0" suffix, giving 26
			// items in all.
			string[] vCodes = { "QCJ", "QCD", "JF", "DF", "QMJ", "QMD", "JL", "DL", "QC", "QM", "NC", "SY", "SYL" };
			lstDataItem.Items.Clear();
			foreach(string vCode in vCodes)
			{
				lstDataItem.Items.Add(new KeyValuePair(vCode, AcctDataProvider.GetDataName(vCode)));
			}
			foreach(string vCode in vCodes)
			{
				lstDataItem.Items.Add(new KeyValuePair(vCode + "0", AcctDataProvider.GetDataName(vCode + "0")));
			}
			lstDataItem.SelectedIndex = 0;
		}

		/// <summary>
		/// 会计期间: 绝对期间 yyyyMM 自本月倒推, 相对期间 本月, -1月..., 年度自本年倒推
		/// </summary>
		private void FillPeriods()
		{
			DateTime vToday = DateTime.Now;

			lstAbsPeriod.Items.Clear();
			lstRelativePeriod.Items.Clear();
			// Both lists share one index: item i is the month i months back in yyyyMM form and the
			// label "-i月". For example, i = 3 gives the month three months ago and "-3月". Index 0
			// is the current month, shown as "本月".
			for(int i=0; i<MAX_PERIODS; i++)
			{
				lstAbsPeriod.Items.Add(vToday.AddMonths(-i).ToString("yyyyMM"));
				lstRelativePeriod.Items.Add(i==0 ? "本月" : "-" + i.ToString() + "月");
			}
			lstAbsPeriod.SelectedIndex = 0;
			lstRelativePeriod.SelectedIndex = 0;

			cboStartYear.Items.Clear();
			cboEndYear.Items.Clear();
			// Twenty years, counting back from the current year, go into both year boxes. Index 0
			// is the current year.
			for(int i=0; i<MAX_YEAR; i++)
			{
				cboStartYear.Items.Add((vToday.Year - i).ToString());
				cboEndYear.Items.Add((vToday.Year - i).ToString());
			}
			cboStartYear.SelectedIndex = 0;
			cboEndYear.SelectedIndex = 0;
			cboStartMonth.SelectedIndex = 0;
			// The end month starts at index Month - 1, for example index 2 in the third month of
			// the year.
			cboEndMonth.SelectedIndex = vToday.Month - 1;
		}

		#region 配置

		private void ReadConfig()
		{
			ReadConfig(0);
		}

		/// <summary>
		/// Mode 1 只重读选项(选项窗体之后), 其它读全部配置并连接数据源
		/// </summary>
		private void ReadConfig(int Mode)
		{
			// Option flags are read in both modes. A flag is on only when its stored value is
			// exactly "1".
			GlobalData.DataItemOrdered = XMLTextHelper.GetConfigItem("Options", "DataItemOrdered") == "1";
			mnuShowAcctCode.Checked = XMLTextHelper.GetConfigItem("Options", "ShowAcctCode") == "1";
			mnuShowDbCode.Checked = XMLTextHelper.GetConfigItem("Options", "ShowDbCode") == "1";
			mnuIncludeCurrencyName.Checked = XMLTextHelper.GetConfigItem("Options", "IncludeCurrencyName") == "1";

			if (Mode == 1)
			{
				// Mode 1 re-runs the two display handlers so that the new check states take
				// effect, then returns before the connection settings are read.
				mnuShowDbCode_CheckedChanged(null, null);
				mnuShowAcctCode_CheckedChanged(null, null);
				return;
			}

			vAcctProvider = XMLTextHelper.GetConfigItem("DB", "Provider");
			vServerName = XMLTextHelper.GetConfigItem("DB", "Server");
			vDBName = XMLTextHelper.GetConfigItem("DB", "Database");
			vIntegrated = XMLTextHelper.GetConfigItem("DB", "Integrated");
			// The credentials go through EnDecode.DecodeBase64 here, and SaveConfig writes them
			// back through EncodeBase64.
			vUserID = EnDecode.DecodeBase64(XMLTextHelper.GetConfigItem("DB", "UserID"));
			vPassword = EnDecode.DecodeBase64(XMLTextHelper.GetConfigItem("DB", "Password"));

			vAgentName = XMLTextHelper.GetConfigItem("User", "AgentName");
			vSelectedAcctSets = XMLTextHelper.GetConfigItem("User", "SelectedAcctSets");
			vUseAcctSetList = XMLTextHelper.GetConfigItem("User", "UseAcctSetList");
			vAcctSetList = XMLTextHelper.GetConfigItem("User", "AcctSetList");

			int vWidth = Convert.ToInt32(XMLTextHelper.GetConfigItem("Window", "Width"));
			int vHeight = Convert.ToInt32(XMLTextHelper.GetConfigItem("Window", "Height"));
			// A saved size is used only when both dimensions are positive.
			if (vWidth > 0 && vHeight > 0)
				vLastSize = new Size(vWidth, vHeight);

			// Any value not listed, including an empty string, selects the default color.
			// SaveConfig writes an empty string for the default.
			switch (XMLTextHelper.GetConfigItem("Window", "Skin"))
			{
				case "LightBlue":
					mnuLightBlue.Checked = true;
					break;
				case "LightGreen":
					mnuLightGreen.Checked = true;
					break;
				case "LightPink":
					mnuLightPink.Checked = true;
					break;
				default:
					mnuDefaultColor.Checked = true;
					break;
			}

			// The provider and the account-set filter are passed on before the connection is set,
			// so AcctDataProvider has all three in place.
			AcctDataProvider.SetAcctSysProvider(vAcctProvider);
			AcctDataProvider.SelectedAcctSets = vSelectedAcctSets;
			if (vIntegrated == "1")
				AcctDataProvider.SetDBConnection(vServerName, vDBName);
			else
				AcctDataProvider.SetDBConnection(vServerName, vDBName, vUserID, vPassword);
		}

		private void SaveConfig()
		{
			XMLTextHelper.SetConfigItem("DB", "Provider", vAcctProvider);
			XMLTextHelper.SetConfigItem("DB", "Server", vServerName);
			XMLTextHelper.SetConfigItem("DB", "Database", vDBName);
			XMLTextHelper.SetConfigItem("DB", "Integrated", vIntegrated);
			XMLTextHelper.SetConfigItem("DB", "UserID", EnDecode.EncodeBase64(vUserID));
			XMLTextHelper.SetConfigItem("DB", "Password", EnDecode.EncodeBase64(vPassword));
			XMLTextHelper.SetConfigItem("User", "AgentName", vAgentName);
			XMLTextHelper.SetConfigItem("User", "SelectedAcctSets", vSelectedAcctSets);
			XMLTextHelper.SetConfigItem("User", "UseAcctSetList", vUseAcctSetList);
			XMLTextHelper.SetConfigItem("User", "AcctSetList", vAcctSetList);

			// The size is saved only in the normal window state, so a maximized or minimized size
			// never becomes the restored size.
			if (this.WindowState == FormWindowState.Normal)
			{
				XMLTextHelper.SetConfigItem("Window", "Width", this.Size.Width.ToString());
				XMLTextHelper.SetConfigItem("Window", "Height", this.Size.Height.ToString());
			}

			string vSkin = "";
			if (mnuLightBlue.Checked)
				vSkin = "LightBlue";
			else if (mnuLightGreen.Checked)
				vSkin = "LightGreen";
			else if (mnuLightPink.Checked)
				vSkin = "LightPink";
			XMLTextHelper.SetConfigItem("Window", "Skin", vSkin);

			XMLTextHelper.SetConfigItem("Options", "DataItemOrdered", GlobalData.DataItemOrdered ? "1" : "0");
			XMLTextHelper.SetConfigItem("Options", "ShowAcctCode", mnuShowAcctCode.Checked ? "1" : "0");
			XMLTextHelper.SetConfigItem("Options", "ShowDbCode", mnuShowDbCode.Checked ? "1" : "0");
			XMLTextHelper.SetConfigItem("Options", "IncludeCurrencyName", mnuIncludeCurrencyName.Checked ? "1" : "0");
		}

		#endregion

		#region 账套与科目

		/// <summary>
		/// 重新读取账套, 选定第一个账套
		/// </summary>
		private void RefreshUserData()
		{
			// The cache is cleared and the current set code is reset before the sets are reloaded,
			// so no data from the previous sets or connection is kept.
			AcctDataProvider.ClearCache();
			vAcctSetCode = "";
			FillAcctSets(vSelectedAcctSets);
			if (cboAcctSets.Items.Count > 0)
			{
				cboAcctSets.SelectedIndex = 0;
			}
			else
			{
				// With no account sets, the account tree is emptied.
				tvAcct.Nodes.Clear();
			}
		}

		/// <summary>
		/// 账套目录取自数据源或自定义目录; SelectedAcctSets 非空时只列出其中的账套
		/// </summary>
		private void FillAcctSets(string SelectedAcctSets)
		{
			vSelectedAcctSets = SelectedAcctSets;
			AcctDataProvider.SelectedAcctSets = SelectedAcctSets;

			string vAcctSets;
			if (vUseAcctSetList == "1")
				vAcctSets = vAcctSetList;
			else
				vAcctSets = AcctDataProvider.GetAcctSets();

			cboAcctSets.Items.Clear();
			// The connection list is rebuilt together with the combo box, so a connection is
			// registered only for each set that is listed. Sets that are filtered out get none.
			AcctDataProvider.ClearDBConnectionList();
			// Rows are separated by '|', and blank rows are skipped. Each row is parsed by
			// AcctDBInfo, and the show-DB-code option is passed along.
			foreach(string vRow in vAcctSets.Split('|'))
			{
				if (vRow.Trim() == string.Empty)
					continue;

				AcctDBInfo vAcctSet = new AcctDBInfo(vRow, mnuShowDbCode.Checked);

				// The filter is matched as ",code,", so SelectedAcctSets has to be comma-wrapped,
				// such as ",001,002,". An empty filter keeps every set.
				if (SelectedAcctSets != "" && SelectedAcctSets.IndexOf("," + vAcctSet.AcctCode + ",") < 0)
					continue;

				AcctDataProvider.AddDBConnection(vAcctSet.AcctCode, vAcctSet.DBName);
				cboAcctSets.Items.Add(vAcctSet);
			}
		}

		/// <summary>
		/// 科目树: 常用组在前, 然后是账套的科目
		/// </summary>
		private void FillAcctTree()
		{
			// EndUpdate sits in finally, so the tree resumes drawing even when loading fails and
			// the error is shown.
			tvAcct.BeginUpdate();
			try
			{
				tvAcct.SelectedNodes.Clear();
				tvAcct.Nodes.Clear();
				TreeviewHelper.vShowID = mnuShowAcctCode.Checked;

				// Favorites for the current set, stored under "Acct_" plus the set code, are added
				// before the set's accounts. vShowID is set first, because it affects how the
				// nodes are created.
				FavoriteDataItem.ReadFavorite("Acct_" + vAcctSetCode, tvAcct);
				TreeviewHelper.CreateTreeviewNodes(tvAcct, AcctDataProvider.GetAccounts(vAcctSetCode));
			}
			catch(Exception exc)
			{
				MsgBox.ShowError(exc.Message);
			}
			finally
			{
				tvAcct.EndUpdate();
			}
		}

		#endregion

		#region Excel 事件与右键菜单

		private void SetExcelEventHandler()
		{
			vExcelApp.WorkbookOpen += new Excel.AppEvents_WorkbookOpenEventHandler(WorkBookOpen);
			vExcelApp.SheetBeforeRightClick += new Excel.AppEvents_SheetBeforeRightClickEventHandler(ExcelApp_SheetBeforeRightClick);
		}

		/// <summary>
		/// 右键单元时在单元菜单加入 全表刷新, 仅保存结果, 公式说明, 取消插入
		/// </summary>
		private void ExcelApp_SheetBeforeRightClick(object Sh, Excel.Range Target, ref bool Cancel)
		{
			try
			{
				// Buttons from the previous right-click are deleted first, so they don't pile up
				// in the Cell menu. The first call removes nothing.
				RemoveCellMenu();

				vCurrentFunction = Target.Count == 1 ? Target.Formula.ToString() : "";
				vMousePosition = Cursor.Position;
				RightMenuClicked = false;

				CommandBar vCellBar = vExcelApp.CommandBars["Cell"];
				// Cancel is left unchanged, so Excel still shows its menu, now with the four added
				// buttons. Only the first button starts a new group.
				vCellButtons = new CommandBarButton[] {
					AddCellButton(vCellBar, "全表刷新", new _CommandBarButtonEvents_ClickEventHandler(mnuCalculateBook_Click), true),
					AddCellButton(vCellBar, "仅保存结果", new _CommandBarButtonEvents_ClickEventHandler(mnuSaveValueOnlyBook_Click), false),
					AddCellButton(vCellBar, "公式说明", new _CommandBarButtonEvents_ClickEventHandler(mnuFxDescription_Click), false),
					AddCellButton(vCellBar, "取消插入", new _CommandBarButtonEvents_ClickEventHandler(mnuUndoInsert_Click), false) };
			}
			catch(Exception exc)
			{
				// Any failure is logged, and the right-click carries on normally.
				XMLTextHelper.WriteLog("#00102 cell menu got problem:" + exc.Message);
			}
		}

		private CommandBarButton AddCellButton(CommandBar CellBar, string Caption, _CommandBarButtonEvents_ClickEventHandler Handler, bool BeginGroup)
		{
			// The final argument of Controls.Add is Temporary, and every button gets the Tag
			// "Ralratix".
			CommandBarButton vButton = (CommandBarButton)CellBar.Controls.Add(MsoControlType.msoControlButton,
				Type.Missing, Type.Missing, Type.Missing, true);
			vButton.Caption = Caption;
			vButton.Tag = "Ralratix";
			vButton.BeginGroup = BeginGroup;
			vButton.Click += Handler;
			return vButton;
		}

		private void RemoveCellMenu()
		{
			foreach(CommandBarButton vButton in vCellButtons)
			{
				vButton.Delete(true);
			}
			vCellButtons = new CommandBarButton[0];
		}

		/// <summary>
		/// 面板关闭时撤销 Excel 事件和右键菜单
		/// </summary>
		private void RestoreExcelStatus()
		{
			// Detaches the same two handlers that SetExcelEventHandler attaches, removes the cell
			// buttons and turns screen updating back on.
			vExcelApp.WorkbookOpen -= new Excel.AppEvents_WorkbookOpenEventHandler(WorkBookOpen);
			vExcelApp.SheetBeforeRightClick -= new Excel.AppEvents_SheetBeforeRightClickEventHandler(ExcelApp_SheetBeforeRightClick);
			RemoveCellMenu();
			vExcelApp.ScreenUpdating = true;
		}

		#endregion
	}
}
