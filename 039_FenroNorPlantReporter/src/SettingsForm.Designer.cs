namespace FenroNor.PlantReporter
{
    using System.ComponentModel;
    using System.IO;
    using System.Windows.Forms;

    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraTab;

    using DevExpress.Utils;
    using DevExpress.Utils.Behaviors;

    using System.Drawing;
    using System.Resources;
    using System;
    using FenroNor.PlantToolsCommon;

    /// <summary>
    /// SettingsForm allows defining all global setting of the Plant Reporter.
    /// </summary>
    partial class SettingsForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;
		private TableLayoutPanel _mainTableLayoutPanel;
		private TableLayoutPanel _autocadTableLayoutPanel;
		private SimpleButton _okBtn;
		private SimpleButton _cancelBtn;
		private System.Windows.Forms.TableLayoutPanel _dBufferedTableLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel _dBufferedTableLayoutPanel3;
        private System.Windows.Forms.TableLayoutPanel _dBufferedTableLayoutPanel4;
        private System.Windows.Forms.TableLayoutPanel _languageTableLayoutPanel;
        private FenroNor.PlantToolsCommon.DBufferedPanel _dBufferedPanel1;
        private System.Windows.Forms.Label _label1;
        private System.Windows.Forms.Panel _panel3;
        private System.Windows.Forms.RadioButton _radiom_cancelBtn;
        private System.Windows.Forms.RadioButton _radioButton2;
        private System.Windows.Forms.CheckBox _checkBox1;
        private System.Windows.Forms.TableLayoutPanel _othersPanel;
        private FenroNor.PlantToolsCommon.DBufferedPanel _dBufferedPanel2;
        private System.Windows.Forms.Label _label2;
        private System.Windows.Forms.TableLayoutPanel _dBufferedTableLayoutPanel5;
        private FenroNor.PlantToolsCommon.DBufferedPanel _colorLinePanel;
        private Label _colorsLbl;
		private XtraTabControl _tabControl;
		private XtraTabPage _generalTabPage;
		private XtraTabPage _autocadTabPage;
		private XtraTabPage _npoTabPage;
		private TableLayoutPanel _npoTableLayoutPanel;
		private System.Windows.Forms.ToolTip _toolTip;
		private XtraTabPage _revisionsTabPage;
		private GroupControl _grpReportDesigner;
		private GroupControl _grpOthers;
		private GroupControl _grpDefaultDataSource;
		private TableLayoutPanel _tlpReportDesigner;
		private TableLayoutPanel _tlpOthers;
		private TableLayoutPanel _tlpDefaultDataSource;
		private DevExpress.XtraEditors.CheckEdit _normalDesignerRadioBtn;
		private DevExpress.XtraEditors.CheckEdit _ribbonDesignerRadioBtn;
		private DevExpress.XtraEditors.CheckEdit _checkPDMDataCache;
		private DevExpress.XtraEditors.CheckEdit _runRefreshBeforeExportPrintChkBox;
		private DevExpress.XtraEditors.CheckEdit _autocadDataSourceRadioButton;
		private DevExpress.XtraEditors.CheckEdit _otherDataSourceRadioButton;
		private GroupControl _grpRepFilesLocation;
		private TableLayoutPanel _tlpRepFilesLocation;
		private DevExpress.XtraEditors.CheckEdit _repFilesLocGeneralRadioBtn;
		private DevExpress.XtraEditors.CheckEdit _repFilesLocProjectRadioBtn;
		private DevExpress.XtraEditors.CheckEdit _repFilesLocCustomRadioBtn;
		private GroupControl _grpAutoCADVersion;
		private TableLayoutPanel _tlpAutoCADVersion;
		private CheckEdit _v2027RadioBtn;
		private CheckEdit _v2022RadioBtn;
		private CheckEdit _v2023RadioBtn;
		private CheckEdit _v2024RadioBtn;
		private CheckEdit _v2025RadioBtn;
		private CheckEdit _v2026RadioBtn;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
		private LabelControl _generalPathLabel;
		private TextBox _projectPathTxtBox;
		private ButtonEdit _customPathTxtBox;
		private BehaviorManager _behaviorManager;
		private GroupControl _grpOdsFilesLocation;
		private TableLayoutPanel _revisionsTableLayoutPanel;
		private GroupControl _grpNpoColors;
		private TableLayoutPanel _tlpNpoColors;
		private LabelControl _ngnpoLbl;
		private LabelControl _gnpoLbl;
		private CheckEdit _cbeVersionRevision_Activate;
		private GroupControl _grpGroupsFilesLocation;
		private GroupControl _grpGroupsGroups;
		private GroupControl _grpSqlScripting;
		private TableLayoutPanel _tlpSqlScripting;
		private CheckEdit _runSqlScriptsChkBox;
		private GroupControl _grpEnableSqlScriptsInReports;
		private TableLayoutPanel _tlpEnableSqlScriptsInReports;
		private CheckEdit _allowSqlScriptsInReportsChkBox;
		private TableLayoutPanel _tlpConfigurationSelector;
		private ComboBoxEdit _cbeConfigurationSelector;
		private LabelControl _lblVersionRevision_Select;
		private ToolTipController _toolTipController;
		private ColorPickEdit _ngnpoColorCpe;
		private ColorPickEdit _gnpoColorCpe;

		private enum DuplicateFileAction
		{
			Override,
			RenameAndCopy,
			IgnoreDuplicates,
			Cancel = -1
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this._okBtn = new DevExpress.XtraEditors.SimpleButton();
			this._cancelBtn = new DevExpress.XtraEditors.SimpleButton();
			this._colorsLbl = new System.Windows.Forms.Label();
			this._tabControl = new DevExpress.XtraTab.XtraTabControl();
			this._generalTabPage = new DevExpress.XtraTab.XtraTabPage();
			this._mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this._grpReportDesigner = new DevExpress.XtraEditors.GroupControl();
			this._tlpReportDesigner = new System.Windows.Forms.TableLayoutPanel();
			this._normalDesignerRadioBtn = new DevExpress.XtraEditors.CheckEdit();
			this._ribbonDesignerRadioBtn = new DevExpress.XtraEditors.CheckEdit();
			this._grpOthers = new DevExpress.XtraEditors.GroupControl();
			this._tlpOthers = new System.Windows.Forms.TableLayoutPanel();
			this._checkPDMDataCache = new DevExpress.XtraEditors.CheckEdit();
			this._runRefreshBeforeExportPrintChkBox = new DevExpress.XtraEditors.CheckEdit();
			this._grpDefaultDataSource = new DevExpress.XtraEditors.GroupControl();
			this._tlpDefaultDataSource = new System.Windows.Forms.TableLayoutPanel();
			this._autocadDataSourceRadioButton = new DevExpress.XtraEditors.CheckEdit();
			this._otherDataSourceRadioButton = new DevExpress.XtraEditors.CheckEdit();
			this._grpSqlScripting = new DevExpress.XtraEditors.GroupControl();
			this._tlpSqlScripting = new System.Windows.Forms.TableLayoutPanel();
			this._runSqlScriptsChkBox = new DevExpress.XtraEditors.CheckEdit();
			this._grpEnableSqlScriptsInReports = new DevExpress.XtraEditors.GroupControl();
			this._tlpEnableSqlScriptsInReports = new System.Windows.Forms.TableLayoutPanel();
			this._allowSqlScriptsInReportsChkBox = new DevExpress.XtraEditors.CheckEdit();
			this._autocadTabPage = new DevExpress.XtraTab.XtraTabPage();
			this._autocadTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this._grpRepFilesLocation = new DevExpress.XtraEditors.GroupControl();
			this._tlpRepFilesLocation = new System.Windows.Forms.TableLayoutPanel();
			this._repFilesLocGeneralRadioBtn = new DevExpress.XtraEditors.CheckEdit();
			this._repFilesLocProjectRadioBtn = new DevExpress.XtraEditors.CheckEdit();
			this._repFilesLocCustomRadioBtn = new DevExpress.XtraEditors.CheckEdit();
			this._generalPathLabel = new DevExpress.XtraEditors.LabelControl();
			this._projectPathTxtBox = new System.Windows.Forms.TextBox();
			this._customPathTxtBox = new DevExpress.XtraEditors.ButtonEdit();
			this._grpAutoCADVersion = new DevExpress.XtraEditors.GroupControl();
			this._tlpAutoCADVersion = new System.Windows.Forms.TableLayoutPanel();
			this._v2027RadioBtn = new DevExpress.XtraEditors.CheckEdit();
			this._v2022RadioBtn = new DevExpress.XtraEditors.CheckEdit();
			this._v2023RadioBtn = new DevExpress.XtraEditors.CheckEdit();
			this._v2024RadioBtn = new DevExpress.XtraEditors.CheckEdit();
			this._v2025RadioBtn = new DevExpress.XtraEditors.CheckEdit();
			this._v2026RadioBtn = new DevExpress.XtraEditors.CheckEdit();
			this._grpOdsFilesLocation = new DevExpress.XtraEditors.GroupControl();
			this._grpGroupsFilesLocation = new DevExpress.XtraEditors.GroupControl();
			this._grpGroupsGroups = new DevExpress.XtraEditors.GroupControl();
			this._revisionsTabPage = new DevExpress.XtraTab.XtraTabPage();
			this._revisionsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this._cbeVersionRevision_Activate = new DevExpress.XtraEditors.CheckEdit();
			this._tlpConfigurationSelector = new System.Windows.Forms.TableLayoutPanel();
			this._cbeConfigurationSelector = new DevExpress.XtraEditors.ComboBoxEdit();
			this._lblVersionRevision_Select = new DevExpress.XtraEditors.LabelControl();
			this._npoTabPage = new DevExpress.XtraTab.XtraTabPage();
			this._npoTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this._grpNpoColors = new DevExpress.XtraEditors.GroupControl();
			this._tlpNpoColors = new System.Windows.Forms.TableLayoutPanel();
			this._ngnpoLbl = new DevExpress.XtraEditors.LabelControl();
			this._gnpoLbl = new DevExpress.XtraEditors.LabelControl();
			this._ngnpoColorCpe = new DevExpress.XtraEditors.ColorPickEdit();
			this._gnpoColorCpe = new DevExpress.XtraEditors.ColorPickEdit();
			this._toolTip = new System.Windows.Forms.ToolTip(this.components);
			this._dBufferedTableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this._dBufferedTableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
			this._dBufferedTableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
			this._languageTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this._dBufferedPanel1 = new FenroNor.PlantToolsCommon.DBufferedPanel();
			this._label1 = new System.Windows.Forms.Label();
			this._panel3 = new System.Windows.Forms.Panel();
			this._radiom_cancelBtn = new System.Windows.Forms.RadioButton();
			this._radioButton2 = new System.Windows.Forms.RadioButton();
			this._checkBox1 = new System.Windows.Forms.CheckBox();
			this._othersPanel = new System.Windows.Forms.TableLayoutPanel();
			this._dBufferedPanel2 = new FenroNor.PlantToolsCommon.DBufferedPanel();
			this._label2 = new System.Windows.Forms.Label();
			this._dBufferedTableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
			this._colorLinePanel = new FenroNor.PlantToolsCommon.DBufferedPanel();
			this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
			this._behaviorManager = new DevExpress.Utils.Behaviors.BehaviorManager(this.components);
			this._toolTipController = new DevExpress.Utils.ToolTipController(this.components);
			((System.ComponentModel.ISupportInitialize)(this._tabControl)).BeginInit();
			this._tabControl.SuspendLayout();
			this._generalTabPage.SuspendLayout();
			this._mainTableLayoutPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._grpReportDesigner)).BeginInit();
			this._grpReportDesigner.SuspendLayout();
			this._tlpReportDesigner.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._normalDesignerRadioBtn.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._ribbonDesignerRadioBtn.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._grpOthers)).BeginInit();
			this._grpOthers.SuspendLayout();
			this._tlpOthers.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._checkPDMDataCache.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._runRefreshBeforeExportPrintChkBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._grpDefaultDataSource)).BeginInit();
			this._grpDefaultDataSource.SuspendLayout();
			this._tlpDefaultDataSource.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._autocadDataSourceRadioButton.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._otherDataSourceRadioButton.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._grpSqlScripting)).BeginInit();
			this._grpSqlScripting.SuspendLayout();
			this._tlpSqlScripting.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._runSqlScriptsChkBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._grpEnableSqlScriptsInReports)).BeginInit();
			this._grpEnableSqlScriptsInReports.SuspendLayout();
			this._tlpEnableSqlScriptsInReports.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._allowSqlScriptsInReportsChkBox.Properties)).BeginInit();
			this._autocadTabPage.SuspendLayout();
			this._autocadTableLayoutPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._grpRepFilesLocation)).BeginInit();
			this._grpRepFilesLocation.SuspendLayout();
			this._tlpRepFilesLocation.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._repFilesLocGeneralRadioBtn.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._repFilesLocProjectRadioBtn.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._repFilesLocCustomRadioBtn.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._customPathTxtBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._grpAutoCADVersion)).BeginInit();
			this._grpAutoCADVersion.SuspendLayout();
			this._tlpAutoCADVersion.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._v2027RadioBtn.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._v2022RadioBtn.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._v2023RadioBtn.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._v2024RadioBtn.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._v2025RadioBtn.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._v2026RadioBtn.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._grpOdsFilesLocation)).BeginInit();
			this._grpOdsFilesLocation.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._grpGroupsFilesLocation)).BeginInit();
			this._grpGroupsFilesLocation.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._grpGroupsGroups)).BeginInit();
			this._grpGroupsGroups.SuspendLayout();
			this._revisionsTabPage.SuspendLayout();
			this._revisionsTableLayoutPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._cbeVersionRevision_Activate.Properties)).BeginInit();
			this._tlpConfigurationSelector.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._cbeConfigurationSelector.Properties)).BeginInit();
			this._npoTabPage.SuspendLayout();
			this._npoTableLayoutPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._grpNpoColors)).BeginInit();
			this._grpNpoColors.SuspendLayout();
			this._tlpNpoColors.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._ngnpoColorCpe.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._gnpoColorCpe.Properties)).BeginInit();
			this._dBufferedTableLayoutPanel4.SuspendLayout();
			this._languageTableLayoutPanel.SuspendLayout();
			this._panel3.SuspendLayout();
			this._othersPanel.SuspendLayout();
			this._dBufferedTableLayoutPanel5.SuspendLayout();
			this.tableLayoutPanel3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._behaviorManager)).BeginInit();
			this.SuspendLayout();
			// 
			// _okBtn
			// 
			this._okBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
			this._okBtn.Dock = System.Windows.Forms.DockStyle.Fill;
			this._okBtn.Location = new System.Drawing.Point(388, 512);
			this._okBtn.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
			this._okBtn.MinimumSize = new System.Drawing.Size(100, 23);
			this._okBtn.Name = "_okBtn";
			this._okBtn.Size = new System.Drawing.Size(100, 26);
			this._okBtn.TabIndex = 1;
			this._okBtn.Text = "ResXX:OK";
			this._okBtn.Click += new System.EventHandler(this.OnOkBtn_Click);
			// 
			// _cancelBtn
			// 
			this._cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._cancelBtn.Dock = System.Windows.Forms.DockStyle.Fill;
			this._cancelBtn.Location = new System.Drawing.Point(498, 512);
			this._cancelBtn.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
			this._cancelBtn.MinimumSize = new System.Drawing.Size(100, 23);
			this._cancelBtn.Name = "_cancelBtn";
			this._cancelBtn.Size = new System.Drawing.Size(100, 26);
			this._cancelBtn.TabIndex = 2;
			this._cancelBtn.Text = "ResXX:Cancel";
			this._cancelBtn.Click += new System.EventHandler(this.OnCancelBtn_Click);
			// 
			// _colorsLbl
			// 
			this._colorsLbl.AutoSize = true;
			this._colorsLbl.Location = new System.Drawing.Point(2, 0);
			this._colorsLbl.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this._colorsLbl.Name = "_colorsLbl";
			this._colorsLbl.Size = new System.Drawing.Size(88, 13);
			this._colorsLbl.TabIndex = 0;
			this._colorsLbl.Text = "ResXX:Change colors";
			// 
			// _tabControl
			// 
			this.tableLayoutPanel3.SetColumnSpan(this._tabControl, 3);
			this._tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this._tabControl.Location = new System.Drawing.Point(0, 0);
			this._tabControl.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
			this._tabControl.MultiLine = DevExpress.Utils.DefaultBoolean.True;
			this._tabControl.Name = "_tabControl";
			this._tabControl.Padding = new System.Windows.Forms.Padding(5);
			this._tabControl.SelectedTabPage = this._generalTabPage;
			this._tabControl.Size = new System.Drawing.Size(598, 507);
			this._tabControl.TabIndex = 3;
			this._tabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this._generalTabPage,
            this._autocadTabPage,
            this._revisionsTabPage,
            this._npoTabPage});
			this._tabControl.Selecting += new DevExpress.XtraTab.TabPageCancelEventHandler(this.OnTabControl_Selecting);
			this._tabControl.CustomDrawHeaderButton += new DevExpress.XtraTab.HeaderButtonCustomDrawEventHandler(this.OnTabControl_CustomDrawHeaderButton);
			// 
			// _generalTabPage
			// 
			this._generalTabPage.Controls.Add(this._mainTableLayoutPanel);
			this._generalTabPage.Name = "_generalTabPage";
			this._generalTabPage.Padding = new System.Windows.Forms.Padding(5);
			this._generalTabPage.Size = new System.Drawing.Size(592, 457);
			this._generalTabPage.Text = "ResXX:General";
			// 
			// _mainTableLayoutPanel
			// 
			this._mainTableLayoutPanel.AutoSize = true;
			this._mainTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._mainTableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
			this._mainTableLayoutPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this._mainTableLayoutPanel.ColumnCount = 1;
			this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._mainTableLayoutPanel.Controls.Add(this._grpReportDesigner, 0, 2);
			this._mainTableLayoutPanel.Controls.Add(this._grpOthers, 0, 3);
			this._mainTableLayoutPanel.Controls.Add(this._grpDefaultDataSource, 0, 4);
			this._mainTableLayoutPanel.Controls.Add(this._grpSqlScripting, 0, 5);
			this._mainTableLayoutPanel.Controls.Add(this._grpEnableSqlScriptsInReports, 0, 6);
			this._mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._mainTableLayoutPanel.Location = new System.Drawing.Point(5, 5);
			this._mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
			this._mainTableLayoutPanel.RowCount = 7;
			this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._mainTableLayoutPanel.Size = new System.Drawing.Size(582, 447);
			this._mainTableLayoutPanel.TabIndex = 0;
			// 
			// _grpReportDesigner
			// 
			this._grpReportDesigner.AutoSize = true;
			this._grpReportDesigner.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._grpReportDesigner.Controls.Add(this._tlpReportDesigner);
			this._grpReportDesigner.Dock = System.Windows.Forms.DockStyle.Fill;
			this._grpReportDesigner.Location = new System.Drawing.Point(0, 0);
			this._grpReportDesigner.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
			this._grpReportDesigner.Name = "_grpReportDesigner";
			this._grpReportDesigner.Padding = new System.Windows.Forms.Padding(5);
			this._grpReportDesigner.Size = new System.Drawing.Size(582, 51);
			this._grpReportDesigner.TabIndex = 36;
			this._grpReportDesigner.Text = "ResXX:Report Designer";
			// 
			// _tlpReportDesigner
			// 
			this._tlpReportDesigner.AutoSize = true;
			this._tlpReportDesigner.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._tlpReportDesigner.ColumnCount = 3;
			this._tlpReportDesigner.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._tlpReportDesigner.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._tlpReportDesigner.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._tlpReportDesigner.Controls.Add(this._normalDesignerRadioBtn, 0, 0);
			this._tlpReportDesigner.Controls.Add(this._ribbonDesignerRadioBtn, 1, 0);
			this._tlpReportDesigner.Dock = System.Windows.Forms.DockStyle.Fill;
			this._tlpReportDesigner.Location = new System.Drawing.Point(7, 25);
			this._tlpReportDesigner.Margin = new System.Windows.Forms.Padding(0);
			this._tlpReportDesigner.Name = "_tlpReportDesigner";
			this._tlpReportDesigner.RowCount = 1;
			this._tlpReportDesigner.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._tlpReportDesigner.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 19F));
			this._tlpReportDesigner.Size = new System.Drawing.Size(568, 19);
			this._tlpReportDesigner.TabIndex = 0;
			// 
			// _normalDesignerRadioBtn
			// 
			this._normalDesignerRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
			this._normalDesignerRadioBtn.Location = new System.Drawing.Point(0, 0);
			this._normalDesignerRadioBtn.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
			this._normalDesignerRadioBtn.MinimumSize = new System.Drawing.Size(0, 21);
			this._normalDesignerRadioBtn.Name = "_normalDesignerRadioBtn";
			this._normalDesignerRadioBtn.Properties.AutoWidth = true;
			this._normalDesignerRadioBtn.Properties.Caption = "ResXX:Normal";
			this._normalDesignerRadioBtn.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.SvgRadio1;
			this._normalDesignerRadioBtn.Properties.RadioGroupIndex = 3002;
			this._normalDesignerRadioBtn.Size = new System.Drawing.Size(89, 21);
			this._normalDesignerRadioBtn.TabIndex = 0;
			this._normalDesignerRadioBtn.TabStop = false;
			// 
			// _ribbonDesignerRadioBtn
			// 
			this._ribbonDesignerRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
			this._ribbonDesignerRadioBtn.Location = new System.Drawing.Point(102, 0);
			this._ribbonDesignerRadioBtn.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
			this._ribbonDesignerRadioBtn.MinimumSize = new System.Drawing.Size(0, 21);
			this._ribbonDesignerRadioBtn.Name = "_ribbonDesignerRadioBtn";
			this._ribbonDesignerRadioBtn.Properties.AutoWidth = true;
			this._ribbonDesignerRadioBtn.Properties.Caption = "ResXX:With Ribbon";
			this._ribbonDesignerRadioBtn.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.SvgRadio1;
			this._ribbonDesignerRadioBtn.Properties.RadioGroupIndex = 3002;
			this._ribbonDesignerRadioBtn.Size = new System.Drawing.Size(114, 21);
			this._ribbonDesignerRadioBtn.TabIndex = 1;
			this._ribbonDesignerRadioBtn.TabStop = false;
			// 
			// _grpOthers
			// 
			this._grpOthers.AutoSize = true;
			this._grpOthers.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._grpOthers.Controls.Add(this._tlpOthers);
			this._grpOthers.Dock = System.Windows.Forms.DockStyle.Fill;
			this._grpOthers.Location = new System.Drawing.Point(0, 56);
			this._grpOthers.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
			this._grpOthers.Name = "_grpOthers";
			this._grpOthers.Padding = new System.Windows.Forms.Padding(5);
			this._grpOthers.Size = new System.Drawing.Size(582, 51);
			this._grpOthers.TabIndex = 37;
			this._grpOthers.Text = "ResXX:Others";
			// 
			// _tlpOthers
			// 
			this._tlpOthers.AutoSize = true;
			this._tlpOthers.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._tlpOthers.ColumnCount = 2;
			this._tlpOthers.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._tlpOthers.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._tlpOthers.Controls.Add(this._checkPDMDataCache, 0, 1);
			this._tlpOthers.Controls.Add(this._runRefreshBeforeExportPrintChkBox, 0, 2);
			this._tlpOthers.Dock = System.Windows.Forms.DockStyle.Fill;
			this._tlpOthers.Location = new System.Drawing.Point(7, 25);
			this._tlpOthers.Margin = new System.Windows.Forms.Padding(0);
			this._tlpOthers.Name = "_tlpOthers";
			this._tlpOthers.RowCount = 3;
			this._tlpOthers.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._tlpOthers.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._tlpOthers.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._tlpOthers.Size = new System.Drawing.Size(568, 19);
			this._tlpOthers.TabIndex = 0;
			// 
			// _checkPDMDataCache
			// 
			this._checkPDMDataCache.Dock = System.Windows.Forms.DockStyle.Fill;
			this._checkPDMDataCache.Location = new System.Drawing.Point(0, 0);
			this._checkPDMDataCache.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
			this._checkPDMDataCache.MinimumSize = new System.Drawing.Size(0, 21);
			this._checkPDMDataCache.Name = "_checkPDMDataCache";
			this._checkPDMDataCache.Properties.AutoWidth = true;
			this._checkPDMDataCache.Properties.Caption = "ResXX:Check for existing changes in PlantDataManager\'s Data Cache before printing";
			this._checkPDMDataCache.Size = new System.Drawing.Size(428, 21);
			this._checkPDMDataCache.TabIndex = 1;
			// 
			// _runRefreshBeforeExportPrintChkBox
			// 
			this._runRefreshBeforeExportPrintChkBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this._runRefreshBeforeExportPrintChkBox.Location = new System.Drawing.Point(0, 21);
			this._runRefreshBeforeExportPrintChkBox.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
			this._runRefreshBeforeExportPrintChkBox.MinimumSize = new System.Drawing.Size(0, 21);
			this._runRefreshBeforeExportPrintChkBox.Name = "_runRefreshBeforeExportPrintChkBox";
			this._runRefreshBeforeExportPrintChkBox.Properties.AutoWidth = true;
			this._runRefreshBeforeExportPrintChkBox.Properties.Caption = "ResXX:Run Refresh directly before Export/Print";
			this._runRefreshBeforeExportPrintChkBox.Size = new System.Drawing.Size(428, 21);
			this._runRefreshBeforeExportPrintChkBox.TabIndex = 2;
			// 
			// _grpDefaultDataSource
			// 
			this._grpDefaultDataSource.AutoSize = true;
			this._grpDefaultDataSource.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._grpDefaultDataSource.Controls.Add(this._tlpDefaultDataSource);
			this._grpDefaultDataSource.Dock = System.Windows.Forms.DockStyle.Fill;
			this._grpDefaultDataSource.Location = new System.Drawing.Point(0, 112);
			this._grpDefaultDataSource.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
			this._grpDefaultDataSource.Name = "_grpDefaultDataSource";
			this._grpDefaultDataSource.Padding = new System.Windows.Forms.Padding(5);
			this._grpDefaultDataSource.Size = new System.Drawing.Size(582, 51);
			this._grpDefaultDataSource.TabIndex = 38;
			this._grpDefaultDataSource.Text = "ResXX:Default Data Source";
			// 
			// _tlpDefaultDataSource
			// 
			this._tlpDefaultDataSource.AutoSize = true;
			this._tlpDefaultDataSource.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._tlpDefaultDataSource.ColumnCount = 3;
			this._tlpDefaultDataSource.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._tlpDefaultDataSource.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._tlpDefaultDataSource.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._tlpDefaultDataSource.Controls.Add(this._autocadDataSourceRadioButton, 0, 0);
			this._tlpDefaultDataSource.Controls.Add(this._otherDataSourceRadioButton, 1, 0);
			this._tlpDefaultDataSource.Dock = System.Windows.Forms.DockStyle.Fill;
			this._tlpDefaultDataSource.Location = new System.Drawing.Point(7, 25);
			this._tlpDefaultDataSource.Margin = new System.Windows.Forms.Padding(0);
			this._tlpDefaultDataSource.Name = "_tlpDefaultDataSource";
			this._tlpDefaultDataSource.RowCount = 1;
			this._tlpDefaultDataSource.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._tlpDefaultDataSource.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 19F));
			this._tlpDefaultDataSource.Size = new System.Drawing.Size(568, 19);
			this._tlpDefaultDataSource.TabIndex = 0;
			// 
			// _autocadDataSourceRadioButton
			// 
			this._autocadDataSourceRadioButton.Dock = System.Windows.Forms.DockStyle.Fill;
			this._autocadDataSourceRadioButton.Location = new System.Drawing.Point(0, 0);
			this._autocadDataSourceRadioButton.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
			this._autocadDataSourceRadioButton.MinimumSize = new System.Drawing.Size(0, 21);
			this._autocadDataSourceRadioButton.Name = "_autocadDataSourceRadioButton";
			this._autocadDataSourceRadioButton.Properties.AutoWidth = true;
			this._autocadDataSourceRadioButton.Properties.Caption = "ResXX:AutoCAD P&ID/Plant 3D";
			this._autocadDataSourceRadioButton.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.SvgRadio1;
			this._autocadDataSourceRadioButton.Properties.RadioGroupIndex = 3003;
			this._autocadDataSourceRadioButton.Size = new System.Drawing.Size(164, 21);
			this._autocadDataSourceRadioButton.TabIndex = 0;
			this._autocadDataSourceRadioButton.TabStop = false;
			// 
			// _otherDataSourceRadioButton
			// 
			this._otherDataSourceRadioButton.Dock = System.Windows.Forms.DockStyle.Fill;
			this._otherDataSourceRadioButton.Location = new System.Drawing.Point(177, 0);
			this._otherDataSourceRadioButton.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
			this._otherDataSourceRadioButton.MinimumSize = new System.Drawing.Size(0, 21);
			this._otherDataSourceRadioButton.Name = "_otherDataSourceRadioButton";
			this._otherDataSourceRadioButton.Properties.AutoWidth = true;
			this._otherDataSourceRadioButton.Properties.Caption = "ResXX:Other Data Source";
			this._otherDataSourceRadioButton.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.SvgRadio1;
			this._otherDataSourceRadioButton.Properties.RadioGroupIndex = 3003;
			this._otherDataSourceRadioButton.Size = new System.Drawing.Size(146, 21);
			this._otherDataSourceRadioButton.TabIndex = 1;
			this._otherDataSourceRadioButton.TabStop = false;
			// 
			// _grpSqlScripting
			// 
			this._grpSqlScripting.AutoSize = true;
			this._grpSqlScripting.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._grpSqlScripting.Controls.Add(this._tlpSqlScripting);
			this._grpSqlScripting.Dock = System.Windows.Forms.DockStyle.Top;
			this._grpSqlScripting.Location = new System.Drawing.Point(0, 168);
			this._grpSqlScripting.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
			this._grpSqlScripting.Name = "_grpSqlScripting";
			this._grpSqlScripting.Padding = new System.Windows.Forms.Padding(5);
			this._grpSqlScripting.Size = new System.Drawing.Size(582, 51);
			this._grpSqlScripting.TabIndex = 53;
			this._grpSqlScripting.Text = "ResXX:SQL Scripting";
			// 
			// _tlpSqlScripting
			// 
			this._tlpSqlScripting.AutoSize = true;
			this._tlpSqlScripting.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._tlpSqlScripting.ColumnCount = 1;
			this._tlpSqlScripting.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this._tlpSqlScripting.Controls.Add(this._runSqlScriptsChkBox, 0, 0);
			this._tlpSqlScripting.Dock = System.Windows.Forms.DockStyle.Fill;
			this._tlpSqlScripting.Location = new System.Drawing.Point(7, 25);
			this._tlpSqlScripting.Margin = new System.Windows.Forms.Padding(0);
			this._tlpSqlScripting.Name = "_tlpSqlScripting";
			this._tlpSqlScripting.RowCount = 1;
			this._tlpSqlScripting.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this._tlpSqlScripting.Size = new System.Drawing.Size(568, 19);
			this._tlpSqlScripting.TabIndex = 0;
			// 
			// _runSqlScriptsChkBox
			// 
			this._runSqlScriptsChkBox.Dock = System.Windows.Forms.DockStyle.Top;
			this._runSqlScriptsChkBox.Location = new System.Drawing.Point(0, 0);
			this._runSqlScriptsChkBox.Margin = new System.Windows.Forms.Padding(0);
			this._runSqlScriptsChkBox.MinimumSize = new System.Drawing.Size(0, 17);
			this._runSqlScriptsChkBox.Name = "_runSqlScriptsChkBox";
			this._runSqlScriptsChkBox.Properties.AutoWidth = true;
			this._runSqlScriptsChkBox.Properties.Caption = "ResXX:Run SQL Scripts when loading project";
			this._runSqlScriptsChkBox.Size = new System.Drawing.Size(568, 19);
			this._runSqlScriptsChkBox.TabIndex = 45;
			// 
			// _grpEnableSqlScriptsInReports
			// 
			this._grpEnableSqlScriptsInReports.AutoSize = true;
			this._grpEnableSqlScriptsInReports.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._grpEnableSqlScriptsInReports.Controls.Add(this._tlpEnableSqlScriptsInReports);
			this._grpEnableSqlScriptsInReports.Dock = System.Windows.Forms.DockStyle.Top;
			this._grpEnableSqlScriptsInReports.Location = new System.Drawing.Point(0, 224);
			this._grpEnableSqlScriptsInReports.Margin = new System.Windows.Forms.Padding(0);
			this._grpEnableSqlScriptsInReports.Name = "_grpEnableSqlScriptsInReports";
			this._grpEnableSqlScriptsInReports.Padding = new System.Windows.Forms.Padding(5);
			this._grpEnableSqlScriptsInReports.Size = new System.Drawing.Size(582, 51);
			this._grpEnableSqlScriptsInReports.TabIndex = 54;
			this._grpEnableSqlScriptsInReports.Text = "ResXX:Enable SQL Scripts in Reports";
			// 
			// _tlpEnableSqlScriptsInReports
			// 
			this._tlpEnableSqlScriptsInReports.AutoSize = true;
			this._tlpEnableSqlScriptsInReports.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._tlpEnableSqlScriptsInReports.ColumnCount = 1;
			this._tlpEnableSqlScriptsInReports.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this._tlpEnableSqlScriptsInReports.Controls.Add(this._allowSqlScriptsInReportsChkBox, 0, 0);
			this._tlpEnableSqlScriptsInReports.Dock = System.Windows.Forms.DockStyle.Fill;
			this._tlpEnableSqlScriptsInReports.Location = new System.Drawing.Point(7, 25);
			this._tlpEnableSqlScriptsInReports.Margin = new System.Windows.Forms.Padding(0);
			this._tlpEnableSqlScriptsInReports.Name = "_tlpEnableSqlScriptsInReports";
			this._tlpEnableSqlScriptsInReports.RowCount = 1;
			this._tlpEnableSqlScriptsInReports.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this._tlpEnableSqlScriptsInReports.Size = new System.Drawing.Size(568, 19);
			this._tlpEnableSqlScriptsInReports.TabIndex = 0;
			// 
			// _allowSqlScriptsInReportsChkBox
			// 
			this._allowSqlScriptsInReportsChkBox.Dock = System.Windows.Forms.DockStyle.Top;
			this._allowSqlScriptsInReportsChkBox.Location = new System.Drawing.Point(0, 0);
			this._allowSqlScriptsInReportsChkBox.Margin = new System.Windows.Forms.Padding(0);
			this._allowSqlScriptsInReportsChkBox.MinimumSize = new System.Drawing.Size(0, 17);
			this._allowSqlScriptsInReportsChkBox.Name = "_allowSqlScriptsInReportsChkBox";
			this._allowSqlScriptsInReportsChkBox.Properties.AutoWidth = true;
			this._allowSqlScriptsInReportsChkBox.Properties.Caption = "ResXX:Allow the use of SQL scripts within reports";
			this._allowSqlScriptsInReportsChkBox.Size = new System.Drawing.Size(568, 19);
			this._allowSqlScriptsInReportsChkBox.TabIndex = 46;
			// 
			// _autocadTabPage
			// 
			this._autocadTabPage.Controls.Add(this._autocadTableLayoutPanel);
			this._autocadTabPage.Name = "_autocadTabPage";
			this._autocadTabPage.Padding = new System.Windows.Forms.Padding(5);
			this._autocadTabPage.Size = new System.Drawing.Size(592, 457);
			this._autocadTabPage.Text = "ResXX:AutoCAD P&ID/Plant 3D";
			// 
			// _autocadTableLayoutPanel
			// 
			this._autocadTableLayoutPanel.AutoSize = true;
			this._autocadTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._autocadTableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
			this._autocadTableLayoutPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this._autocadTableLayoutPanel.ColumnCount = 1;
			this._autocadTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._autocadTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._autocadTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._autocadTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._autocadTableLayoutPanel.Controls.Add(this._grpRepFilesLocation, 0, 0);
			this._autocadTableLayoutPanel.Controls.Add(this._grpAutoCADVersion, 0, 1);
			this._autocadTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._autocadTableLayoutPanel.Location = new System.Drawing.Point(5, 5);
			this._autocadTableLayoutPanel.Name = "_autocadTableLayoutPanel";
			this._autocadTableLayoutPanel.RowCount = 3;
			this._autocadTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._autocadTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._autocadTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._autocadTableLayoutPanel.Size = new System.Drawing.Size(582, 447);
			this._autocadTableLayoutPanel.TabIndex = 0;
			// 
			// _grpRepFilesLocation
			// 
			this._grpRepFilesLocation.AutoSize = true;
			this._grpRepFilesLocation.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._grpRepFilesLocation.Controls.Add(this._tlpRepFilesLocation);
			this._grpRepFilesLocation.Dock = System.Windows.Forms.DockStyle.Fill;
			this._grpRepFilesLocation.Location = new System.Drawing.Point(0, 0);
			this._grpRepFilesLocation.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
			this._grpRepFilesLocation.Name = "_grpRepFilesLocation";
			this._grpRepFilesLocation.Padding = new System.Windows.Forms.Padding(5);
			this._grpRepFilesLocation.Size = new System.Drawing.Size(582, 98);
			this._grpRepFilesLocation.TabIndex = 35;
			this._grpRepFilesLocation.Text = "ResXX:Report Files Location";
			// 
			// _tlpRepFilesLocation
			// 
			this._tlpRepFilesLocation.AutoSize = true;
			this._tlpRepFilesLocation.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._tlpRepFilesLocation.ColumnCount = 2;
			this._tlpRepFilesLocation.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._tlpRepFilesLocation.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._tlpRepFilesLocation.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._tlpRepFilesLocation.Controls.Add(this._repFilesLocGeneralRadioBtn, 0, 0);
			this._tlpRepFilesLocation.Controls.Add(this._repFilesLocProjectRadioBtn, 0, 1);
			this._tlpRepFilesLocation.Controls.Add(this._repFilesLocCustomRadioBtn, 0, 2);
			this._tlpRepFilesLocation.Controls.Add(this._generalPathLabel, 1, 0);
			this._tlpRepFilesLocation.Controls.Add(this._projectPathTxtBox, 1, 1);
			this._tlpRepFilesLocation.Controls.Add(this._customPathTxtBox, 1, 2);
			this._tlpRepFilesLocation.Dock = System.Windows.Forms.DockStyle.Fill;
			this._tlpRepFilesLocation.Location = new System.Drawing.Point(7, 25);
			this._tlpRepFilesLocation.Margin = new System.Windows.Forms.Padding(0);
			this._tlpRepFilesLocation.Name = "_tlpRepFilesLocation";
			this._tlpRepFilesLocation.RowCount = 3;
			this._tlpRepFilesLocation.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._tlpRepFilesLocation.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._tlpRepFilesLocation.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._tlpRepFilesLocation.Size = new System.Drawing.Size(568, 66);
			this._tlpRepFilesLocation.TabIndex = 0;
			// 
			// _repFilesLocGeneralRadioBtn
			// 
			this._repFilesLocGeneralRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
			this._repFilesLocGeneralRadioBtn.Location = new System.Drawing.Point(0, 0);
			this._repFilesLocGeneralRadioBtn.Margin = new System.Windows.Forms.Padding(0, 0, 10, 3);
			this._repFilesLocGeneralRadioBtn.MinimumSize = new System.Drawing.Size(0, 21);
			this._repFilesLocGeneralRadioBtn.Name = "_repFilesLocGeneralRadioBtn";
			this._repFilesLocGeneralRadioBtn.Properties.AutoWidth = true;
			this._repFilesLocGeneralRadioBtn.Properties.Caption = "ResXX:General";
			this._repFilesLocGeneralRadioBtn.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.SvgRadio1;
			this._repFilesLocGeneralRadioBtn.Properties.RadioGroupIndex = 3011;
			this._repFilesLocGeneralRadioBtn.Size = new System.Drawing.Size(117, 21);
			this._repFilesLocGeneralRadioBtn.TabIndex = 0;
			this._repFilesLocGeneralRadioBtn.TabStop = false;
			// 
			// _repFilesLocProjectRadioBtn
			// 
			this._repFilesLocProjectRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
			this._repFilesLocProjectRadioBtn.Location = new System.Drawing.Point(0, 22);
			this._repFilesLocProjectRadioBtn.Margin = new System.Windows.Forms.Padding(0, 0, 10, 3);
			this._repFilesLocProjectRadioBtn.MinimumSize = new System.Drawing.Size(0, 21);
			this._repFilesLocProjectRadioBtn.Name = "_repFilesLocProjectRadioBtn";
			this._repFilesLocProjectRadioBtn.Properties.AutoWidth = true;
			this._repFilesLocProjectRadioBtn.Properties.Caption = "ResXX:Project";
			this._repFilesLocProjectRadioBtn.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.SvgRadio1;
			this._repFilesLocProjectRadioBtn.Properties.RadioGroupIndex = 3011;
			this._repFilesLocProjectRadioBtn.Size = new System.Drawing.Size(117, 21);
			this._repFilesLocProjectRadioBtn.TabIndex = 1;
			this._repFilesLocProjectRadioBtn.TabStop = false;
			this._repFilesLocProjectRadioBtn.CheckedChanged += new System.EventHandler(this.OnRepFilesLocProjectRadioBtn_CheckedChanged);
			// 
			// _repFilesLocCustomRadioBtn
			// 
			this._repFilesLocCustomRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
			this._repFilesLocCustomRadioBtn.Location = new System.Drawing.Point(0, 46);
			this._repFilesLocCustomRadioBtn.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
			this._repFilesLocCustomRadioBtn.MinimumSize = new System.Drawing.Size(0, 21);
			this._repFilesLocCustomRadioBtn.Name = "_repFilesLocCustomRadioBtn";
			this._repFilesLocCustomRadioBtn.Properties.AutoWidth = true;
			this._repFilesLocCustomRadioBtn.Properties.Caption = "ResXX:Custom Path";
			this._repFilesLocCustomRadioBtn.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.SvgRadio1;
			this._repFilesLocCustomRadioBtn.Properties.RadioGroupIndex = 3011;
			this._repFilesLocCustomRadioBtn.Size = new System.Drawing.Size(117, 21);
			this._repFilesLocCustomRadioBtn.TabIndex = 2;
			this._repFilesLocCustomRadioBtn.TabStop = false;
			this._repFilesLocCustomRadioBtn.CheckedChanged += new System.EventHandler(this.OnRepFilesLocCustomRadioBtn_CheckedChanged);
			// 
			// _generalPathLabel
			// 
			this._generalPathLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._generalPathLabel.Location = new System.Drawing.Point(127, 0);
			this._generalPathLabel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
			this._generalPathLabel.Name = "_generalPathLabel";
			this._generalPathLabel.Size = new System.Drawing.Size(441, 19);
			this._generalPathLabel.TabIndex = 3;
			this._generalPathLabel.Text = "ResXX:General Path";
			// 
			// _projectPathTxtBox
			// 
			this._projectPathTxtBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this._projectPathTxtBox.Enabled = false;
			this._projectPathTxtBox.Location = new System.Drawing.Point(127, 22);
			this._projectPathTxtBox.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
			this._projectPathTxtBox.Name = "_projectPathTxtBox";
			this._projectPathTxtBox.Size = new System.Drawing.Size(441, 21);
			this._projectPathTxtBox.TabIndex = 4;
			this._projectPathTxtBox.Text = "ResXX:";
			// 
			// _customPathTxtBox
			// 
			this._behaviorManager.SetBehaviors(this._customPathTxtBox, new DevExpress.Utils.Behaviors.Behavior[] {
            DevExpress.Utils.Behaviors.Common.OpenFolderBehavior.Create(typeof(DevExpress.XtraEditors.Behaviors.OpenFolderBehaviorSourceForButtonEdit), true, DevExpress.Utils.Behaviors.Common.FileIconSize.Small, null, null, DevExpress.Utils.Behaviors.Common.CompletionMode.FilesAndDirectories, null, DevExpress.Utils.CommonDialogs.FolderBrowserStyle.Default)});
			this._customPathTxtBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this._customPathTxtBox.EditValue = "ResXX:";
			this._customPathTxtBox.Location = new System.Drawing.Point(127, 46);
			this._customPathTxtBox.Margin = new System.Windows.Forms.Padding(0);
			this._customPathTxtBox.Name = "_customPathTxtBox";
			this._customPathTxtBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
			this._customPathTxtBox.Size = new System.Drawing.Size(441, 20);
			this._customPathTxtBox.TabIndex = 5;
			// 
			// _grpAutoCADVersion
			// 
			this._grpAutoCADVersion.AutoSize = true;
			this._grpAutoCADVersion.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._grpAutoCADVersion.Controls.Add(this._tlpAutoCADVersion);
			this._grpAutoCADVersion.Dock = System.Windows.Forms.DockStyle.Fill;
			this._grpAutoCADVersion.Location = new System.Drawing.Point(0, 103);
			this._grpAutoCADVersion.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
			this._grpAutoCADVersion.Name = "_grpAutoCADVersion";
			this._grpAutoCADVersion.Padding = new System.Windows.Forms.Padding(5);
			this._grpAutoCADVersion.Size = new System.Drawing.Size(582, 51);
			this._grpAutoCADVersion.TabIndex = 36;
			this._grpAutoCADVersion.Text = "ResXX:AutoCAD Version";
			// 
			// _tlpAutoCADVersion
			// 
			this._tlpAutoCADVersion.AutoSize = true;
			this._tlpAutoCADVersion.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._tlpAutoCADVersion.ColumnCount = 7;
			this._tlpAutoCADVersion.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._tlpAutoCADVersion.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._tlpAutoCADVersion.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._tlpAutoCADVersion.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._tlpAutoCADVersion.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._tlpAutoCADVersion.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._tlpAutoCADVersion.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._tlpAutoCADVersion.Controls.Add(this._v2022RadioBtn, 0, 0);
			this._tlpAutoCADVersion.Controls.Add(this._v2023RadioBtn, 1, 0);
			this._tlpAutoCADVersion.Controls.Add(this._v2024RadioBtn, 2, 0);
			this._tlpAutoCADVersion.Controls.Add(this._v2025RadioBtn, 3, 0);
			this._tlpAutoCADVersion.Controls.Add(this._v2026RadioBtn, 4, 0);
			this._tlpAutoCADVersion.Controls.Add(this._v2027RadioBtn, 5, 0);
			this._tlpAutoCADVersion.Dock = System.Windows.Forms.DockStyle.Fill;
			this._tlpAutoCADVersion.Location = new System.Drawing.Point(7, 25);
			this._tlpAutoCADVersion.Margin = new System.Windows.Forms.Padding(0);
			this._tlpAutoCADVersion.Name = "_tlpAutoCADVersion";
			this._tlpAutoCADVersion.RowCount = 1;
			this._tlpAutoCADVersion.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._tlpAutoCADVersion.Size = new System.Drawing.Size(568, 19);
			this._tlpAutoCADVersion.TabIndex = 1;
			// 
			// _v2027RadioBtn
			// 
			this._v2027RadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
			this._v2027RadioBtn.Location = new System.Drawing.Point(3, 0);
			this._v2027RadioBtn.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
			this._v2027RadioBtn.MinimumSize = new System.Drawing.Size(0, 21);
			this._v2027RadioBtn.Name = "_v2027RadioBtn";
			this._v2027RadioBtn.Properties.AutoWidth = true;
			this._v2027RadioBtn.Properties.Caption = "ResXX:2027";
			this._v2027RadioBtn.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.SvgRadio1;
			this._v2027RadioBtn.Properties.RadioGroupIndex = 3012;
			this._v2027RadioBtn.Size = new System.Drawing.Size(80, 21);
			this._v2027RadioBtn.TabIndex = 7;
			this._v2027RadioBtn.TabStop = false;
			// 
			// _v2022RadioBtn
			// 
			this._v2022RadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
			this._v2022RadioBtn.Location = new System.Drawing.Point(96, 0);
			this._v2022RadioBtn.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
			this._v2022RadioBtn.MinimumSize = new System.Drawing.Size(0, 21);
			this._v2022RadioBtn.Name = "_v2022RadioBtn";
			this._v2022RadioBtn.Properties.AutoWidth = true;
			this._v2022RadioBtn.Properties.Caption = "ResXX:2022";
			this._v2022RadioBtn.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.SvgRadio1;
			this._v2022RadioBtn.Properties.RadioGroupIndex = 3012;
			this._v2022RadioBtn.Size = new System.Drawing.Size(80, 21);
			this._v2022RadioBtn.TabIndex = 2;
			this._v2022RadioBtn.TabStop = false;
			// 
			// _v2023RadioBtn
			// 
			this._v2023RadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
			this._v2023RadioBtn.Location = new System.Drawing.Point(189, 0);
			this._v2023RadioBtn.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
			this._v2023RadioBtn.MinimumSize = new System.Drawing.Size(0, 21);
			this._v2023RadioBtn.Name = "_v2023RadioBtn";
			this._v2023RadioBtn.Properties.AutoWidth = true;
			this._v2023RadioBtn.Properties.Caption = "ResXX:2023";
			this._v2023RadioBtn.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.SvgRadio1;
			this._v2023RadioBtn.Properties.RadioGroupIndex = 3012;
			this._v2023RadioBtn.Size = new System.Drawing.Size(80, 21);
			this._v2023RadioBtn.TabIndex = 3;
			this._v2023RadioBtn.TabStop = false;
			// 
			// _v2024RadioBtn
			// 
			this._v2024RadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
			this._v2024RadioBtn.Location = new System.Drawing.Point(282, 0);
			this._v2024RadioBtn.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
			this._v2024RadioBtn.MinimumSize = new System.Drawing.Size(0, 21);
			this._v2024RadioBtn.Name = "_v2024RadioBtn";
			this._v2024RadioBtn.Properties.AutoWidth = true;
			this._v2024RadioBtn.Properties.Caption = "ResXX:2024";
			this._v2024RadioBtn.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.SvgRadio1;
			this._v2024RadioBtn.Properties.RadioGroupIndex = 3012;
			this._v2024RadioBtn.Size = new System.Drawing.Size(80, 21);
			this._v2024RadioBtn.TabIndex = 4;
			this._v2024RadioBtn.TabStop = false;
			// 
			// _v2025RadioBtn
			// 
			this._v2025RadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
			this._v2025RadioBtn.Location = new System.Drawing.Point(375, 0);
			this._v2025RadioBtn.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
			this._v2025RadioBtn.MinimumSize = new System.Drawing.Size(0, 21);
			this._v2025RadioBtn.Name = "_v2025RadioBtn";
			this._v2025RadioBtn.Properties.AutoWidth = true;
			this._v2025RadioBtn.Properties.Caption = "ResXX:2025";
			this._v2025RadioBtn.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.SvgRadio1;
			this._v2025RadioBtn.Properties.RadioGroupIndex = 3012;
			this._v2025RadioBtn.Size = new System.Drawing.Size(80, 21);
			this._v2025RadioBtn.TabIndex = 5;
			this._v2025RadioBtn.TabStop = false;
			// 
			// _v2026RadioBtn
			// 
			this._v2026RadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
			this._v2026RadioBtn.Location = new System.Drawing.Point(468, 0);
			this._v2026RadioBtn.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
			this._v2026RadioBtn.MinimumSize = new System.Drawing.Size(0, 21);
			this._v2026RadioBtn.Name = "_v2026RadioBtn";
			this._v2026RadioBtn.Properties.AutoWidth = true;
			this._v2026RadioBtn.Properties.Caption = "ResXX:2026";
			this._v2026RadioBtn.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.SvgRadio1;
			this._v2026RadioBtn.Properties.RadioGroupIndex = 3012;
			this._v2026RadioBtn.Size = new System.Drawing.Size(80, 21);
			this._v2026RadioBtn.TabIndex = 6;
			this._v2026RadioBtn.TabStop = false;
			// 
			// _grpOdsFilesLocation
			// 
			this._grpOdsFilesLocation.AutoSize = true;
			this._grpOdsFilesLocation.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._grpOdsFilesLocation.Dock = System.Windows.Forms.DockStyle.Fill;
			this._grpOdsFilesLocation.Location = new System.Drawing.Point(0, 0);
			this._grpOdsFilesLocation.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
			this._grpOdsFilesLocation.Name = "_grpOdsFilesLocation";
			this._grpOdsFilesLocation.Padding = new System.Windows.Forms.Padding(5);
			this._grpOdsFilesLocation.Size = new System.Drawing.Size(585, 74);
			this._grpOdsFilesLocation.TabIndex = 29;
			this._grpOdsFilesLocation.Text = "ResXX:Report Files Location";
			// 
			// _grpGroupsFilesLocation
			// 
			this._grpGroupsFilesLocation.AutoSize = true;
			this._grpGroupsFilesLocation.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._grpGroupsFilesLocation.Dock = System.Windows.Forms.DockStyle.Fill;
			this._grpGroupsFilesLocation.Location = new System.Drawing.Point(0, 0);
			this._grpGroupsFilesLocation.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
			this._grpGroupsFilesLocation.Name = "_grpGroupsFilesLocation";
			this._grpGroupsFilesLocation.Padding = new System.Windows.Forms.Padding(5);
			this._grpGroupsFilesLocation.Size = new System.Drawing.Size(582, 76);
			this._grpGroupsFilesLocation.TabIndex = 31;
			this._grpGroupsFilesLocation.Text = "ResXX:Group Files Location";
			// 
			// _grpGroupsGroups
			// 
			this._grpGroupsGroups.AutoSize = true;
			this._grpGroupsGroups.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._grpGroupsGroups.Dock = System.Windows.Forms.DockStyle.Fill;
			this._grpGroupsGroups.Location = new System.Drawing.Point(0, 81);
			this._grpGroupsGroups.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
			this._grpGroupsGroups.Name = "_grpGroupsGroups";
			this._grpGroupsGroups.Padding = new System.Windows.Forms.Padding(5);
			this._grpGroupsGroups.Size = new System.Drawing.Size(582, 361);
			this._grpGroupsGroups.TabIndex = 32;
			this._grpGroupsGroups.Text = "ResXX:Groups";
			// 
			// _revisionsTabPage
			// 
			this._revisionsTabPage.AutoScroll = true;
			this._revisionsTabPage.Controls.Add(this._revisionsTableLayoutPanel);
			this._revisionsTabPage.Name = "_revisionsTabPage";
			this._revisionsTabPage.Padding = new System.Windows.Forms.Padding(5);
			this._revisionsTabPage.Size = new System.Drawing.Size(592, 457);
			this._revisionsTabPage.Text = "ResXX:Versions/Revisions";
			// 
			// _revisionsTableLayoutPanel
			// 
			this._revisionsTableLayoutPanel.AutoSize = true;
			this._revisionsTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._revisionsTableLayoutPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this._revisionsTableLayoutPanel.ColumnCount = 1;
			this._revisionsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._revisionsTableLayoutPanel.Controls.Add(this._cbeVersionRevision_Activate, 0, 0);
			this._revisionsTableLayoutPanel.Controls.Add(this._tlpConfigurationSelector, 0, 1);
			this._revisionsTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._revisionsTableLayoutPanel.Location = new System.Drawing.Point(5, 5);
			this._revisionsTableLayoutPanel.Name = "_revisionsTableLayoutPanel";
			this._revisionsTableLayoutPanel.RowCount = 3;
			this._revisionsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._revisionsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._revisionsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._revisionsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._revisionsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._revisionsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._revisionsTableLayoutPanel.Size = new System.Drawing.Size(582, 447);
			this._revisionsTableLayoutPanel.TabIndex = 1;
			// 
			// _cbeVersionRevision_Activate
			// 
			this._cbeVersionRevision_Activate.Dock = System.Windows.Forms.DockStyle.Fill;
			this._cbeVersionRevision_Activate.Location = new System.Drawing.Point(0, 0);
			this._cbeVersionRevision_Activate.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
			this._cbeVersionRevision_Activate.MinimumSize = new System.Drawing.Size(0, 21);
			this._cbeVersionRevision_Activate.Name = "_cbeVersionRevision_Activate";
			this._cbeVersionRevision_Activate.Properties.AutoWidth = true;
			this._cbeVersionRevision_Activate.Properties.Caption = "ResXX:Activate Versions/Revisions";
			this._cbeVersionRevision_Activate.Size = new System.Drawing.Size(582, 21);
			this._cbeVersionRevision_Activate.TabIndex = 40;
			this._cbeVersionRevision_Activate.CheckedChanged += new System.EventHandler(this.OnVersionRevision_Activate_CheckedChanged);
			// 
			// _tlpConfigurationSelector
			// 
			this._tlpConfigurationSelector.AutoSize = true;
			this._tlpConfigurationSelector.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._tlpConfigurationSelector.ColumnCount = 2;
			this._tlpConfigurationSelector.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._tlpConfigurationSelector.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._tlpConfigurationSelector.Controls.Add(this._cbeConfigurationSelector, 1, 0);
			this._tlpConfigurationSelector.Controls.Add(this._lblVersionRevision_Select, 0, 0);
			this._tlpConfigurationSelector.Dock = System.Windows.Forms.DockStyle.Fill;
			this._tlpConfigurationSelector.Location = new System.Drawing.Point(0, 24);
			this._tlpConfigurationSelector.Margin = new System.Windows.Forms.Padding(0);
			this._tlpConfigurationSelector.Name = "_tlpConfigurationSelector";
			this._tlpConfigurationSelector.RowCount = 1;
			this._tlpConfigurationSelector.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._tlpConfigurationSelector.Size = new System.Drawing.Size(582, 25);
			this._tlpConfigurationSelector.TabIndex = 44;
			// 
			// _cbeConfigurationSelector
			// 
			this._cbeConfigurationSelector.Dock = System.Windows.Forms.DockStyle.Fill;
			this._cbeConfigurationSelector.Location = new System.Drawing.Point(148, 0);
			this._cbeConfigurationSelector.Margin = new System.Windows.Forms.Padding(0, 0, 5, 5);
			this._cbeConfigurationSelector.Name = "_cbeConfigurationSelector";
			this._cbeConfigurationSelector.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this._cbeConfigurationSelector.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this._cbeConfigurationSelector.Size = new System.Drawing.Size(429, 20);
			this._cbeConfigurationSelector.TabIndex = 51;
			// 
			// _lblVersionRevision_Select
			// 
			this._lblVersionRevision_Select.Dock = System.Windows.Forms.DockStyle.Fill;
			this._lblVersionRevision_Select.Location = new System.Drawing.Point(5, 0);
			this._lblVersionRevision_Select.Margin = new System.Windows.Forms.Padding(5, 0, 10, 5);
			this._lblVersionRevision_Select.Name = "_lblVersionRevision_Select";
			this._lblVersionRevision_Select.Size = new System.Drawing.Size(133, 20);
			this._lblVersionRevision_Select.TabIndex = 50;
			this._lblVersionRevision_Select.Text = "ResXX:Configuration Name:";
			// 
			// _npoTabPage
			// 
			this._npoTabPage.Controls.Add(this._npoTableLayoutPanel);
			this._npoTabPage.Name = "_npoTabPage";
			this._npoTabPage.Padding = new System.Windows.Forms.Padding(5);
			this._npoTabPage.Size = new System.Drawing.Size(592, 457);
			this._npoTabPage.Text = "ResXX:Not placed objects";
			// 
			// _npoTableLayoutPanel
			// 
			this._npoTableLayoutPanel.ColumnCount = 1;
			this._npoTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._npoTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._npoTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._npoTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._npoTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._npoTableLayoutPanel.Controls.Add(this._grpNpoColors, 0, 0);
			this._npoTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._npoTableLayoutPanel.Location = new System.Drawing.Point(5, 5);
			this._npoTableLayoutPanel.Name = "_npoTableLayoutPanel";
			this._npoTableLayoutPanel.RowCount = 2;
			this._npoTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._npoTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._npoTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._npoTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._npoTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._npoTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._npoTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._npoTableLayoutPanel.Size = new System.Drawing.Size(582, 447);
			this._npoTableLayoutPanel.TabIndex = 1;
			// 
			// _grpNpoColors
			// 
			this._grpNpoColors.AutoSize = true;
			this._grpNpoColors.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._grpNpoColors.Controls.Add(this._tlpNpoColors);
			this._grpNpoColors.Dock = System.Windows.Forms.DockStyle.Fill;
			this._grpNpoColors.Location = new System.Drawing.Point(0, 0);
			this._grpNpoColors.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
			this._grpNpoColors.Name = "_grpNpoColors";
			this._grpNpoColors.Padding = new System.Windows.Forms.Padding(5);
			this._grpNpoColors.Size = new System.Drawing.Size(582, 81);
			this._grpNpoColors.TabIndex = 32;
			this._grpNpoColors.Text = "ResXX:Color";
			// 
			// _tlpNpoColors
			// 
			this._tlpNpoColors.AutoSize = true;
			this._tlpNpoColors.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._tlpNpoColors.ColumnCount = 3;
			this._tlpNpoColors.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._tlpNpoColors.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._tlpNpoColors.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._tlpNpoColors.Controls.Add(this._ngnpoLbl, 0, 0);
			this._tlpNpoColors.Controls.Add(this._gnpoLbl, 0, 1);
			this._tlpNpoColors.Controls.Add(this._ngnpoColorCpe, 1, 0);
			this._tlpNpoColors.Controls.Add(this._gnpoColorCpe, 1, 1);
			this._tlpNpoColors.Dock = System.Windows.Forms.DockStyle.Fill;
			this._tlpNpoColors.Location = new System.Drawing.Point(7, 25);
			this._tlpNpoColors.Margin = new System.Windows.Forms.Padding(0);
			this._tlpNpoColors.Name = "_tlpNpoColors";
			this._tlpNpoColors.RowCount = 2;
			this._tlpNpoColors.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._tlpNpoColors.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._tlpNpoColors.Size = new System.Drawing.Size(568, 49);
			this._tlpNpoColors.TabIndex = 0;
			// 
			// _ngnpoLbl
			// 
			this._ngnpoLbl.Dock = System.Windows.Forms.DockStyle.Fill;
			this._ngnpoLbl.Location = new System.Drawing.Point(0, 0);
			this._ngnpoLbl.Margin = new System.Windows.Forms.Padding(0, 0, 10, 5);
			this._ngnpoLbl.MinimumSize = new System.Drawing.Size(0, 21);
			this._ngnpoLbl.Name = "_ngnpoLbl";
			this._ngnpoLbl.Size = new System.Drawing.Size(148, 21);
			this._ngnpoLbl.TabIndex = 0;
			this._ngnpoLbl.Text = "ResXX:Objects without graphic";
			// 
			// _gnpoLbl
			// 
			this._gnpoLbl.Dock = System.Windows.Forms.DockStyle.Fill;
			this._gnpoLbl.Location = new System.Drawing.Point(0, 26);
			this._gnpoLbl.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
			this._gnpoLbl.MinimumSize = new System.Drawing.Size(0, 21);
			this._gnpoLbl.Name = "_gnpoLbl";
			this._gnpoLbl.Size = new System.Drawing.Size(148, 23);
			this._gnpoLbl.TabIndex = 1;
			this._gnpoLbl.Text = "ResXX:Objects with graphic";
			// 
			// _ngnpoColorCpe
			// 
			this._ngnpoColorCpe.Dock = System.Windows.Forms.DockStyle.Fill;
			this._ngnpoColorCpe.EditValue = System.Drawing.Color.Empty;
			this._ngnpoColorCpe.Location = new System.Drawing.Point(158, 0);
			this._ngnpoColorCpe.Margin = new System.Windows.Forms.Padding(0, 0, 10, 5);
			this._ngnpoColorCpe.Name = "_ngnpoColorCpe";
			this._ngnpoColorCpe.Properties.AutomaticColor = System.Drawing.Color.Black;
			this._ngnpoColorCpe.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this._ngnpoColorCpe.Properties.ShowSystemColors = false;
			this._ngnpoColorCpe.Size = new System.Drawing.Size(100, 20);
			this._ngnpoColorCpe.TabIndex = 14;
			// 
			// _gnpoColorCpe
			// 
			this._gnpoColorCpe.Dock = System.Windows.Forms.DockStyle.Fill;
			this._gnpoColorCpe.EditValue = System.Drawing.Color.Empty;
			this._gnpoColorCpe.Location = new System.Drawing.Point(158, 26);
			this._gnpoColorCpe.Margin = new System.Windows.Forms.Padding(0, 0, 10, 3);
			this._gnpoColorCpe.Name = "_gnpoColorCpe";
			this._gnpoColorCpe.Properties.AutomaticColor = System.Drawing.Color.Black;
			this._gnpoColorCpe.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this._gnpoColorCpe.Properties.ShowSystemColors = false;
			this._gnpoColorCpe.Size = new System.Drawing.Size(100, 20);
			this._gnpoColorCpe.TabIndex = 15;
			// 
			// _dBufferedTableLayoutPanel2
			// 
			this._dBufferedTableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
			this._dBufferedTableLayoutPanel2.Name = "_dBufferedTableLayoutPanel2";
			this._dBufferedTableLayoutPanel2.Size = new System.Drawing.Size(200, 100);
			this._dBufferedTableLayoutPanel2.TabIndex = 0;
			// 
			// _dBufferedTableLayoutPanel3
			// 
			this._dBufferedTableLayoutPanel3.ColumnCount = 2;
			this._dBufferedTableLayoutPanel4.SetColumnSpan(this._dBufferedTableLayoutPanel3, 4);
			this._dBufferedTableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 36.71875F));
			this._dBufferedTableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 63.28125F));
			this._dBufferedTableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
			this._dBufferedTableLayoutPanel3.Location = new System.Drawing.Point(2, 130);
			this._dBufferedTableLayoutPanel3.Margin = new System.Windows.Forms.Padding(2, 10, 2, 2);
			this._dBufferedTableLayoutPanel3.Name = "_dBufferedTableLayoutPanel3";
			this._dBufferedTableLayoutPanel3.RowCount = 1;
			this._dBufferedTableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this._dBufferedTableLayoutPanel3.Size = new System.Drawing.Size(196, 8);
			this._dBufferedTableLayoutPanel3.TabIndex = 19;
			// 
			// _dBufferedTableLayoutPanel4
			// 
			this._dBufferedTableLayoutPanel4.BackColor = System.Drawing.Color.Transparent;
			this._dBufferedTableLayoutPanel4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this._dBufferedTableLayoutPanel4.ColumnCount = 4;
			this._dBufferedTableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._dBufferedTableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._dBufferedTableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._dBufferedTableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._dBufferedTableLayoutPanel4.Controls.Add(this._dBufferedTableLayoutPanel3, 0, 6);
			this._dBufferedTableLayoutPanel4.Controls.Add(this._languageTableLayoutPanel, 0, 0);
			this._dBufferedTableLayoutPanel4.Controls.Add(this._panel3, 1, 1);
			this._dBufferedTableLayoutPanel4.Controls.Add(this._checkBox1, 1, 9);
			this._dBufferedTableLayoutPanel4.Controls.Add(this._othersPanel, 0, 8);
			this._dBufferedTableLayoutPanel4.Location = new System.Drawing.Point(0, 0);
			this._dBufferedTableLayoutPanel4.Name = "_dBufferedTableLayoutPanel4";
			this._dBufferedTableLayoutPanel4.RowCount = 10;
			this._dBufferedTableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._dBufferedTableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._dBufferedTableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._dBufferedTableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._dBufferedTableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._dBufferedTableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._dBufferedTableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._dBufferedTableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._dBufferedTableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._dBufferedTableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._dBufferedTableLayoutPanel4.Size = new System.Drawing.Size(200, 100);
			this._dBufferedTableLayoutPanel4.TabIndex = 0;
			// 
			// _languageTableLayoutPanel
			// 
			this._languageTableLayoutPanel.ColumnCount = 2;
			this._dBufferedTableLayoutPanel4.SetColumnSpan(this._languageTableLayoutPanel, 4);
			this._languageTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 26.01881F));
			this._languageTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 73.98119F));
			this._languageTableLayoutPanel.Controls.Add(this._dBufferedPanel1, 1, 0);
			this._languageTableLayoutPanel.Controls.Add(this._label1, 0, 0);
			this._languageTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._languageTableLayoutPanel.Location = new System.Drawing.Point(2, 2);
			this._languageTableLayoutPanel.Margin = new System.Windows.Forms.Padding(2);
			this._languageTableLayoutPanel.Name = "_languageTableLayoutPanel";
			this._languageTableLayoutPanel.RowCount = 1;
			this._languageTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this._languageTableLayoutPanel.Size = new System.Drawing.Size(196, 16);
			this._languageTableLayoutPanel.TabIndex = 0;
			// 
			// _dBufferedPanel1
			// 
			this._dBufferedPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this._dBufferedPanel1.BackColor = System.Drawing.Color.Transparent;
			this._dBufferedPanel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this._dBufferedPanel1.Location = new System.Drawing.Point(60, 7);
			this._dBufferedPanel1.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
			this._dBufferedPanel1.Name = "_dBufferedPanel1";
			this._dBufferedPanel1.Size = new System.Drawing.Size(133, 2);
			this._dBufferedPanel1.TabIndex = 5;
			// 
			// _label1
			// 
			this._label1.AutoSize = true;
			this._label1.Location = new System.Drawing.Point(2, 0);
			this._label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this._label1.Name = "_label1";
			this._label1.Size = new System.Drawing.Size(43, 16);
			this._label1.TabIndex = 0;
			this._label1.Text = "ResXX:Language";
			// 
			// _panel3
			//
			this._dBufferedTableLayoutPanel4.SetColumnSpan(this._panel3, 3);
			this._panel3.Controls.Add(this._radiom_cancelBtn);
			this._panel3.Controls.Add(this._radioButton2);
			this._panel3.Dock = System.Windows.Forms.DockStyle.Fill;
			this._panel3.Location = new System.Drawing.Point(20, 20);
			this._panel3.Margin = new System.Windows.Forms.Padding(0, 0, 0, 10);
			this._panel3.Name = "_panel3";
			this._panel3.Size = new System.Drawing.Size(180, 10);
			this._panel3.TabIndex = 0;
			// 
			// _radiom_cancelBtn
			// 
			this._radiom_cancelBtn.AutoSize = true;
			this._radiom_cancelBtn.BackColor = System.Drawing.Color.Transparent;
			this._radiom_cancelBtn.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this._radiom_cancelBtn.Location = new System.Drawing.Point(3, 3);
			this._radiom_cancelBtn.Name = "_radiom_cancelBtn";
			this._radiom_cancelBtn.Size = new System.Drawing.Size(95, 17);
			this._radiom_cancelBtn.TabIndex = 0;
			this._radiom_cancelBtn.TabStop = true;
			this._radiom_cancelBtn.Text = "ResXX:English";
			this._radiom_cancelBtn.UseVisualStyleBackColor = false;
			// 
			// _radioButton2
			// 
			this._radioButton2.AutoSize = true;
			this._radioButton2.BackColor = System.Drawing.Color.Transparent;
			this._radioButton2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this._radioButton2.Location = new System.Drawing.Point(3, 26);
			this._radioButton2.Name = "_radioButton2";
			this._radioButton2.Size = new System.Drawing.Size(98, 17);
			this._radioButton2.TabIndex = 1;
			this._radioButton2.TabStop = true;
			this._radioButton2.Text = "ResXX:German";
			this._radioButton2.UseVisualStyleBackColor = false;
			// 
			// _checkBox1
			// 
			this._checkBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this._checkBox1.AutoSize = true;
			this._dBufferedTableLayoutPanel4.SetColumnSpan(this._checkBox1, 3);
			this._checkBox1.Location = new System.Drawing.Point(23, 183);
			this._checkBox1.Name = "_checkBox1";
			this._checkBox1.Size = new System.Drawing.Size(174, 14);
			this._checkBox1.TabIndex = 7;
			this._checkBox1.Text = "ResXX:Automatically check for updates";
			this._checkBox1.UseVisualStyleBackColor = true;
			// 
			// _othersPanel
			// 
			this._othersPanel.ColumnCount = 2;
			this._dBufferedTableLayoutPanel4.SetColumnSpan(this._othersPanel, 4);
			this._othersPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 26.33229F));
			this._othersPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 73.66771F));
			this._othersPanel.Controls.Add(this._dBufferedPanel2, 1, 0);
			this._othersPanel.Controls.Add(this._label2, 0, 0);
			this._othersPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._othersPanel.Location = new System.Drawing.Point(2, 170);
			this._othersPanel.Margin = new System.Windows.Forms.Padding(2, 10, 2, 2);
			this._othersPanel.Name = "_othersPanel";
			this._othersPanel.RowCount = 1;
			this._othersPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._othersPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 16F));
			this._othersPanel.Size = new System.Drawing.Size(196, 8);
			this._othersPanel.TabIndex = 6;
			// 
			// _dBufferedPanel2
			// 
			this._dBufferedPanel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this._dBufferedPanel2.BackColor = System.Drawing.Color.Transparent;
			this._dBufferedPanel2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this._dBufferedPanel2.Location = new System.Drawing.Point(61, 12);
			this._dBufferedPanel2.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
			this._dBufferedPanel2.Name = "_dBufferedPanel2";
			this._dBufferedPanel2.Size = new System.Drawing.Size(132, 2);
			this._dBufferedPanel2.TabIndex = 5;
			// 
			// _label2
			// 
			this._label2.AutoSize = true;
			this._label2.Location = new System.Drawing.Point(2, 0);
			this._label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this._label2.Name = "_label2";
			this._label2.Size = new System.Drawing.Size(43, 26);
			this._label2.TabIndex = 0;
			this._label2.Text = "ResXX:Others";
			// 
			// _dBufferedTableLayoutPanel5
			// 
			this._dBufferedTableLayoutPanel5.ColumnCount = 2;
			this._dBufferedTableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._dBufferedTableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._dBufferedTableLayoutPanel5.Controls.Add(this._colorLinePanel, 1, 0);
			this._dBufferedTableLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
			this._dBufferedTableLayoutPanel5.Location = new System.Drawing.Point(0, 0);
			this._dBufferedTableLayoutPanel5.Name = "_dBufferedTableLayoutPanel5";
			this._dBufferedTableLayoutPanel5.RowCount = 1;
			this._dBufferedTableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._dBufferedTableLayoutPanel5.Size = new System.Drawing.Size(200, 100);
			this._dBufferedTableLayoutPanel5.TabIndex = 0;
			// 
			// _colorLinePanel
			// 
			this._colorLinePanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this._colorLinePanel.BackColor = System.Drawing.Color.Transparent;
			this._colorLinePanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this._colorLinePanel.Location = new System.Drawing.Point(10, 49);
			this._colorLinePanel.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
			this._colorLinePanel.Name = "_colorLinePanel";
			this._colorLinePanel.Size = new System.Drawing.Size(187, 2);
			this._colorLinePanel.TabIndex = 5;
			//
			// tableLayoutPanel3
			//
			this.tableLayoutPanel3.AutoSize = true;
			this.tableLayoutPanel3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel3.ColumnCount = 3;
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel3.Controls.Add(this._tabControl, 0, 0);
			this.tableLayoutPanel3.Controls.Add(this._okBtn, 1, 1);
			this.tableLayoutPanel3.Controls.Add(this._cancelBtn, 2, 1);
			this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel3.Location = new System.Drawing.Point(10, 10);
			this.tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
			this.tableLayoutPanel3.Name = "tableLayoutPanel3";
			this.tableLayoutPanel3.RowCount = 2;
			this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel3.Size = new System.Drawing.Size(598, 538);
			this.tableLayoutPanel3.TabIndex = 4;
			// 
			// SettingsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this._cancelBtn;
			this.ClientSize = new System.Drawing.Size(618, 558);
			this.Controls.Add(this.tableLayoutPanel3);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.IconOptions.ShowIcon = false;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SettingsForm";
			this.Padding = new System.Windows.Forms.Padding(10);
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "ResXX:Settings";
			this.Load += new System.EventHandler(this.OnSettingsForm_Load);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnSettingsForm_HelpRequested);
			this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OnSettingsForm_HelpButtonClicked);
			((System.ComponentModel.ISupportInitialize)(this._tabControl)).EndInit();
			this._tabControl.ResumeLayout(false);
			this._generalTabPage.ResumeLayout(false);
			this._generalTabPage.PerformLayout();
			this._mainTableLayoutPanel.ResumeLayout(false);
			this._mainTableLayoutPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._grpReportDesigner)).EndInit();
			this._grpReportDesigner.ResumeLayout(false);
			this._grpReportDesigner.PerformLayout();
			this._tlpReportDesigner.ResumeLayout(false);
			this._tlpReportDesigner.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._normalDesignerRadioBtn.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._ribbonDesignerRadioBtn.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._grpOthers)).EndInit();
			this._grpOthers.ResumeLayout(false);
			this._grpOthers.PerformLayout();
			this._tlpOthers.ResumeLayout(false);
			this._tlpOthers.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._checkPDMDataCache.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._runRefreshBeforeExportPrintChkBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._grpDefaultDataSource)).EndInit();
			this._grpDefaultDataSource.ResumeLayout(false);
			this._grpDefaultDataSource.PerformLayout();
			this._tlpDefaultDataSource.ResumeLayout(false);
			this._tlpDefaultDataSource.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._autocadDataSourceRadioButton.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._otherDataSourceRadioButton.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._grpSqlScripting)).EndInit();
			this._grpSqlScripting.ResumeLayout(false);
			this._grpSqlScripting.PerformLayout();
			this._tlpSqlScripting.ResumeLayout(false);
			this._tlpSqlScripting.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._runSqlScriptsChkBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._grpEnableSqlScriptsInReports)).EndInit();
			this._grpEnableSqlScriptsInReports.ResumeLayout(false);
			this._grpEnableSqlScriptsInReports.PerformLayout();
			this._tlpEnableSqlScriptsInReports.ResumeLayout(false);
			this._tlpEnableSqlScriptsInReports.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._allowSqlScriptsInReportsChkBox.Properties)).EndInit();
			this._autocadTabPage.ResumeLayout(false);
			this._autocadTabPage.PerformLayout();
			this._autocadTableLayoutPanel.ResumeLayout(false);
			this._autocadTableLayoutPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._grpRepFilesLocation)).EndInit();
			this._grpRepFilesLocation.ResumeLayout(false);
			this._grpRepFilesLocation.PerformLayout();
			this._tlpRepFilesLocation.ResumeLayout(false);
			this._tlpRepFilesLocation.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._repFilesLocGeneralRadioBtn.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._repFilesLocProjectRadioBtn.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._repFilesLocCustomRadioBtn.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._customPathTxtBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._grpAutoCADVersion)).EndInit();
			this._grpAutoCADVersion.ResumeLayout(false);
			this._grpAutoCADVersion.PerformLayout();
			this._tlpAutoCADVersion.ResumeLayout(false);
			this._tlpAutoCADVersion.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._v2027RadioBtn.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._v2022RadioBtn.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._v2023RadioBtn.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._v2024RadioBtn.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._v2025RadioBtn.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._v2026RadioBtn.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._grpOdsFilesLocation)).EndInit();
			this._grpOdsFilesLocation.ResumeLayout(false);
			this._grpOdsFilesLocation.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._grpGroupsFilesLocation)).EndInit();
			this._grpGroupsFilesLocation.ResumeLayout(false);
			this._grpGroupsFilesLocation.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._grpGroupsGroups)).EndInit();
			this._grpGroupsGroups.ResumeLayout(false);
			this._grpGroupsGroups.PerformLayout();
			this._revisionsTabPage.ResumeLayout(false);
			this._revisionsTabPage.PerformLayout();
			this._revisionsTableLayoutPanel.ResumeLayout(false);
			this._revisionsTableLayoutPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._cbeVersionRevision_Activate.Properties)).EndInit();
			this._tlpConfigurationSelector.ResumeLayout(false);
			this._tlpConfigurationSelector.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._cbeConfigurationSelector.Properties)).EndInit();
			this._npoTabPage.ResumeLayout(false);
			this._npoTableLayoutPanel.ResumeLayout(false);
			this._npoTableLayoutPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._grpNpoColors)).EndInit();
			this._grpNpoColors.ResumeLayout(false);
			this._grpNpoColors.PerformLayout();
			this._tlpNpoColors.ResumeLayout(false);
			this._tlpNpoColors.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._ngnpoColorCpe.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._gnpoColorCpe.Properties)).EndInit();
			this._dBufferedTableLayoutPanel4.ResumeLayout(false);
			this._dBufferedTableLayoutPanel4.PerformLayout();
			this._languageTableLayoutPanel.ResumeLayout(false);
			this._languageTableLayoutPanel.PerformLayout();
			this._panel3.ResumeLayout(false);
			this._panel3.PerformLayout();
			this._othersPanel.ResumeLayout(false);
			this._othersPanel.PerformLayout();
			this._dBufferedTableLayoutPanel5.ResumeLayout(false);
			this.tableLayoutPanel3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._behaviorManager)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
