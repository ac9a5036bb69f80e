namespace FenroNor.PluginUtils.Legend
{
    partial class LegendConfigurationsUserControl
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this._grbDetails = new DevExpress.XtraEditors.GroupControl();
            this._tlpDetails = new System.Windows.Forms.TableLayoutPanel();
            this._lblTitelBlkAttributeName = new DevExpress.XtraEditors.LabelControl();
            this._ttcConfig = new DevExpress.Utils.ToolTipController(this.components);
            this._lblTitelBlkAttributeValue = new DevExpress.XtraEditors.LabelControl();
            this._lblSpaceTypeAttributeName = new DevExpress.XtraEditors.LabelControl();
            this._lblSpaceTypeAttributeValue = new DevExpress.XtraEditors.LabelControl();
            this._lblClassAttributeName = new DevExpress.XtraEditors.LabelControl();
            this._lblClassAttributeValue = new DevExpress.XtraEditors.LabelControl();
            this._gccConfig = new DevExpress.XtraGrid.GridControl();
            this._gcvConfig = new DevExpress.XtraGrid.Views.Grid.GridView();
            this._gvcConfigStatus = new DevExpress.XtraGrid.Columns.GridColumn();
            this._rcMemoEdit = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            this._gvcConfigName = new DevExpress.XtraGrid.Columns.GridColumn();
            this._gvcConfigType = new DevExpress.XtraGrid.Columns.GridColumn();
            this._gvcConfigDisabled = new DevExpress.XtraGrid.Columns.GridColumn();
            this._ricDisabled = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this._barManager = new DevExpress.XtraBars.BarManager(this.components);
            this._bar = new DevExpress.XtraBars.Bar();
            this._bbiNewConfig = new DevExpress.XtraBars.BarButtonItem();
            this._bbiEditConfig = new DevExpress.XtraBars.BarButtonItem();
            this._bbiDeleteConfig = new DevExpress.XtraBars.BarButtonItem();
            this._bbiImportConfig = new DevExpress.XtraBars.BarButtonItem();
            this._bbiRefreshConfig = new DevExpress.XtraBars.BarButtonItem();
            this._barAndDockingController = new DevExpress.XtraBars.BarAndDockingController(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this._bbiEnableConfig_Menu = new DevExpress.XtraBars.BarButtonItem();
            this._bbiDisableConfig_Menu = new DevExpress.XtraBars.BarButtonItem();
            this._bbiEditConfig_Menu = new DevExpress.XtraBars.BarButtonItem();
            this._bbiDeleteConfig_Menu = new DevExpress.XtraBars.BarButtonItem();
            this._bbiNewConfig_Menu = new DevExpress.XtraBars.BarButtonItem();
            this._bbiImportConfig_Menu = new DevExpress.XtraBars.BarButtonItem();
            this._bbiRefreshConfig_Menu = new DevExpress.XtraBars.BarButtonItem();
            this._bbiErrorDetails_Menu = new DevExpress.XtraBars.BarButtonItem();
            this._pumConfig = new DevExpress.XtraBars.PopupMenu(this.components);
            this._tlpMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._grbDetails)).BeginInit();
            this._grbDetails.SuspendLayout();
            this._tlpDetails.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._gccConfig)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._gcvConfig)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._rcMemoEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._ricDisabled)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._barAndDockingController)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._pumConfig)).BeginInit();
            this.SuspendLayout();
            // 
            // _tlpMain
            // 
            this._tlpMain.ColumnCount = 1;
            this._tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpMain.Controls.Add(this._grbDetails, 0, 1);
            this._tlpMain.Controls.Add(this._gccConfig, 0, 0);
            this._tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpMain.Location = new System.Drawing.Point(0, 29);
            this._tlpMain.Margin = new System.Windows.Forms.Padding(0);
            this._tlpMain.Name = "_tlpMain";
            this._tlpMain.RowCount = 2;
            this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tlpMain.Size = new System.Drawing.Size(511, 392);
            this._tlpMain.TabIndex = 2;
            this._tlpMain.Resize += new System.EventHandler(this.OnMainTableLayoutPanel_Resize);
            // 
            // _grbDetails
            // 
            this._grbDetails.AutoSize = true;
            this._grbDetails.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._grbDetails.Controls.Add(this._tlpDetails);
            this._grbDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grbDetails.Location = new System.Drawing.Point(0, 302);
            this._grbDetails.Margin = new System.Windows.Forms.Padding(0);
            this._grbDetails.Name = "_grbDetails";
            this._grbDetails.Padding = new System.Windows.Forms.Padding(5);
            this._grbDetails.Size = new System.Drawing.Size(511, 90);
            this._grbDetails.TabIndex = 17;
            this._grbDetails.Text = "ResXX:Details";
            // 
            // _tlpDetails
            // 
            this._tlpDetails.AutoSize = true;
            this._tlpDetails.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlpDetails.ColumnCount = 2;
            this._tlpDetails.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpDetails.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpDetails.Controls.Add(this._lblTitelBlkAttributeName, 0, 0);
            this._tlpDetails.Controls.Add(this._lblTitelBlkAttributeValue, 1, 0);
            this._tlpDetails.Controls.Add(this._lblSpaceTypeAttributeName, 0, 1);
            this._tlpDetails.Controls.Add(this._lblSpaceTypeAttributeValue, 1, 1);
            this._tlpDetails.Controls.Add(this._lblClassAttributeName, 0, 2);
            this._tlpDetails.Controls.Add(this._lblClassAttributeValue, 1, 2);
            this._tlpDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpDetails.Location = new System.Drawing.Point(7, 25);
            this._tlpDetails.Margin = new System.Windows.Forms.Padding(0);
            this._tlpDetails.Name = "_tlpDetails";
            this._tlpDetails.RowCount = 3;
            this._tlpDetails.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpDetails.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpDetails.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpDetails.Size = new System.Drawing.Size(497, 58);
            this._tlpDetails.TabIndex = 0;
            // 
            // _lblTitelBlkAttributeName
            // 
            this._lblTitelBlkAttributeName.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblTitelBlkAttributeName.Location = new System.Drawing.Point(3, 3);
            this._lblTitelBlkAttributeName.Name = "_lblTitelBlkAttributeName";
            this._lblTitelBlkAttributeName.Size = new System.Drawing.Size(92, 13);
            this._lblTitelBlkAttributeName.TabIndex = 0;
            this._lblTitelBlkAttributeName.Text = "ResXX:Titel Block";
            this._lblTitelBlkAttributeName.ToolTipController = this._ttcConfig;
            // 
            // _ttcConfig
            // 
            this._ttcConfig.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.OnConfig_Tooltip_GetActiveObjectInfo);
            this._ttcConfig.CalcSize += new DevExpress.Utils.ToolTipControllerCalcSizeEventHandler(this.OnConfig_Tooltip_CalcSize);
            // 
            // _lblTitelBlkAttributeValue
            // 
            this._lblTitelBlkAttributeValue.Appearance.Options.UseTextOptions = true;
            this._lblTitelBlkAttributeValue.Appearance.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisPath;
            this._lblTitelBlkAttributeValue.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this._lblTitelBlkAttributeValue.AutoEllipsis = true;
            this._lblTitelBlkAttributeValue.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this._lblTitelBlkAttributeValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblTitelBlkAttributeValue.Location = new System.Drawing.Point(101, 3);
            this._lblTitelBlkAttributeValue.Name = "_lblTitelBlkAttributeValue";
            this._lblTitelBlkAttributeValue.Size = new System.Drawing.Size(393, 13);
            this._lblTitelBlkAttributeValue.TabIndex = 1;
            this._lblTitelBlkAttributeValue.Text = "ResXX:_titelBlkLbl";
            this._lblTitelBlkAttributeValue.ToolTipController = this._ttcConfig;
            // 
            // _lblSpaceTypeAttributeName
            // 
            this._lblSpaceTypeAttributeName.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblSpaceTypeAttributeName.Location = new System.Drawing.Point(3, 22);
            this._lblSpaceTypeAttributeName.Name = "_lblSpaceTypeAttributeName";
            this._lblSpaceTypeAttributeName.Size = new System.Drawing.Size(92, 13);
            this._lblSpaceTypeAttributeName.TabIndex = 2;
            this._lblSpaceTypeAttributeName.Text = "ResXX:Space type:";
            this._lblSpaceTypeAttributeName.ToolTipController = this._ttcConfig;
            // 
            // _lblSpaceTypeAttributeValue
            // 
            this._lblSpaceTypeAttributeValue.Appearance.Options.UseTextOptions = true;
            this._lblSpaceTypeAttributeValue.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this._lblSpaceTypeAttributeValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblSpaceTypeAttributeValue.Location = new System.Drawing.Point(101, 22);
            this._lblSpaceTypeAttributeValue.Name = "_lblSpaceTypeAttributeValue";
            this._lblSpaceTypeAttributeValue.Size = new System.Drawing.Size(393, 13);
            this._lblSpaceTypeAttributeValue.TabIndex = 3;
            this._lblSpaceTypeAttributeValue.Text = "ResXX:_linkTypeLbl";
            this._lblSpaceTypeAttributeValue.ToolTipController = this._ttcConfig;
            // 
            // _lblClassAttributeName
            // 
            this._lblClassAttributeName.Appearance.Options.UseTextOptions = true;
            this._lblClassAttributeName.Appearance.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this._lblClassAttributeName.AutoEllipsis = true;
            this._lblClassAttributeName.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this._lblClassAttributeName.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblClassAttributeName.Location = new System.Drawing.Point(3, 41);
            this._lblClassAttributeName.Name = "_lblClassAttributeName";
            this._lblClassAttributeName.Size = new System.Drawing.Size(92, 14);
            this._lblClassAttributeName.TabIndex = 4;
            this._lblClassAttributeName.Text = "ResXX:Class:";
            this._lblClassAttributeName.ToolTipController = this._ttcConfig;
            // 
            // _lblClassAttributeValue
            // 
            this._lblClassAttributeValue.Appearance.Options.UseTextOptions = true;
            this._lblClassAttributeValue.Appearance.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisWord;
            this._lblClassAttributeValue.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this._lblClassAttributeValue.AutoEllipsis = true;
            this._lblClassAttributeValue.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this._lblClassAttributeValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblClassAttributeValue.Location = new System.Drawing.Point(101, 41);
            this._lblClassAttributeValue.Name = "_lblClassAttributeValue";
            this._lblClassAttributeValue.Size = new System.Drawing.Size(393, 14);
            this._lblClassAttributeValue.TabIndex = 5;
            this._lblClassAttributeValue.Text = "ResXX:_classLbl";
            this._lblClassAttributeValue.ToolTipController = this._ttcConfig;
            // 
            // _gccConfig
            // 
            this._gccConfig.Dock = System.Windows.Forms.DockStyle.Fill;
            this._gccConfig.Location = new System.Drawing.Point(0, 0);
            this._gccConfig.MainView = this._gcvConfig;
            this._gccConfig.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this._gccConfig.MenuManager = this._barManager;
            this._gccConfig.Name = "_gccConfig";
            this._gccConfig.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this._ricDisabled,
            this._rcMemoEdit});
            this._gccConfig.Size = new System.Drawing.Size(511, 297);
            this._gccConfig.TabIndex = 15;
            this._gccConfig.ToolTipController = this._ttcConfig;
            this._gccConfig.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this._gcvConfig});
            // 
            // _gcvConfig
            // 
            this._gcvConfig.AutoFillColumn = this._gvcConfigStatus;
            this._gcvConfig.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this._gvcConfigName,
            this._gvcConfigType,
            this._gvcConfigStatus,
            this._gvcConfigDisabled});
            this._gcvConfig.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this._gcvConfig.GridControl = this._gccConfig;
            this._gcvConfig.Name = "_gcvConfig";
            this._gcvConfig.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            this._gcvConfig.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            this._gcvConfig.OptionsBehavior.EditingMode = DevExpress.XtraGrid.Views.Grid.GridEditingMode.Inplace;
            this._gcvConfig.OptionsDetail.EnableDetailToolTip = true;
            this._gcvConfig.OptionsFind.AlwaysVisible = true;
            this._gcvConfig.OptionsFind.SearchInPreview = true;
            this._gcvConfig.OptionsFind.ShowFindButton = false;
            this._gcvConfig.OptionsSelection.MultiSelect = true;
            this._gcvConfig.OptionsView.BestFitMode = DevExpress.XtraGrid.Views.Grid.GridBestFitMode.Full;
            this._gcvConfig.OptionsView.RowAutoHeight = true;
            this._gcvConfig.OptionsView.ShowGroupPanel = false;
            this._gcvConfig.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this._gvcConfigName, DevExpress.Data.ColumnSortOrder.Ascending),
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this._gvcConfigType, DevExpress.Data.ColumnSortOrder.Ascending),
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this._gvcConfigStatus, DevExpress.Data.ColumnSortOrder.Ascending)});
            this._gcvConfig.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.OnConfig_CustomDrawRowIndicator);
            this._gcvConfig.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.OnConfigs_RowCellStyle);
            this._gcvConfig.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this.OnConfig_PopupMenuShowing);
            this._gcvConfig.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.OnConfig_SelectionChanged);
            this._gcvConfig.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.OnConfigs_ShowingEditor);
            this._gcvConfig.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.OnConfig_FocusedRowChanged);
            this._gcvConfig.DoubleClick += new System.EventHandler(this.OnConfig_DoubleClick);
            // 
            // _gvcConfigStatus
            // 
            this._gvcConfigStatus.Caption = "ResXX:State";
            this._gvcConfigStatus.ColumnEdit = this._rcMemoEdit;
            this._gvcConfigStatus.FieldName = "LegendStatus.Description";
            this._gvcConfigStatus.Name = "_gvcConfigStatus";
            this._gvcConfigStatus.OptionsColumn.AllowEdit = false;
            this._gvcConfigStatus.OptionsColumn.AllowFocus = false;
            this._gvcConfigStatus.OptionsColumn.ReadOnly = true;
            this._gvcConfigStatus.OptionsColumn.ShowInExpressionEditor = false;
            this._gvcConfigStatus.OptionsEditForm.UseEditorColRowSpan = false;
            this._gvcConfigStatus.SortMode = DevExpress.XtraGrid.ColumnSortMode.DisplayText;
            this._gvcConfigStatus.Visible = true;
            this._gvcConfigStatus.VisibleIndex = 2;
            // 
            // _rcMemoEdit
            // 
            this._rcMemoEdit.AllowFocused = false;
            this._rcMemoEdit.Name = "_rcMemoEdit";
            this._rcMemoEdit.ReadOnly = true;
            this._rcMemoEdit.WordWrap = false;
            // 
            // _gvcConfigName
            // 
            this._gvcConfigName.Caption = "ResXX:Name";
            this._gvcConfigName.ColumnEdit = this._rcMemoEdit;
            this._gvcConfigName.FieldName = "LegendName";
            this._gvcConfigName.Name = "_gvcConfigName";
            this._gvcConfigName.OptionsColumn.AllowEdit = false;
            this._gvcConfigName.OptionsColumn.AllowFocus = false;
            this._gvcConfigName.OptionsColumn.ReadOnly = true;
            this._gvcConfigName.OptionsColumn.ShowInExpressionEditor = false;
            this._gvcConfigName.OptionsEditForm.UseEditorColRowSpan = false;
            this._gvcConfigName.SortMode = DevExpress.XtraGrid.ColumnSortMode.DisplayText;
            this._gvcConfigName.Visible = true;
            this._gvcConfigName.VisibleIndex = 0;
            // 
            // _gvcConfigType
            // 
            this._gvcConfigType.Caption = "ResXX:Type";
            this._gvcConfigType.ColumnEdit = this._rcMemoEdit;
            this._gvcConfigType.FieldName = "SpaceTypeLocalized";
            this._gvcConfigType.Name = "_gvcConfigType";
            this._gvcConfigType.OptionsColumn.AllowEdit = false;
            this._gvcConfigType.OptionsColumn.AllowFocus = false;
            this._gvcConfigType.OptionsColumn.ReadOnly = true;
            this._gvcConfigType.OptionsColumn.ShowInExpressionEditor = false;
            this._gvcConfigType.OptionsEditForm.UseEditorColRowSpan = false;
            this._gvcConfigType.SortMode = DevExpress.XtraGrid.ColumnSortMode.DisplayText;
            this._gvcConfigType.Visible = true;
            this._gvcConfigType.VisibleIndex = 1;
            // 
            // _gvcConfigDisabled
            // 
            this._gvcConfigDisabled.Caption = "ResXX:Disable";
            this._gvcConfigDisabled.ColumnEdit = this._ricDisabled;
            this._gvcConfigDisabled.FieldName = "LegendConfig.LegendDisabled";
            this._gvcConfigDisabled.Name = "_gvcConfigDisabled";
            this._gvcConfigDisabled.Visible = true;
            this._gvcConfigDisabled.VisibleIndex = 3;
            // 
            // _ricDisabled
            // 
            this._ricDisabled.AutoWidth = true;
            this._ricDisabled.ContentAlignment = DevExpress.Utils.HorzAlignment.Center;
            this._ricDisabled.Name = "_ricDisabled";
            this._ricDisabled.CheckedChanged += new System.EventHandler(this.OnDisabledRepositoryItemCheckEdit_CheckedChanged);
            // 
            // _barManager
            // 
            this._barManager.AllowCustomization = false;
            this._barManager.AllowQuickCustomization = false;
            this._barManager.AllowShowToolbarsPopup = false;
            this._barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this._bar});
            this._barManager.Controller = this._barAndDockingController;
            this._barManager.DockControls.Add(this.barDockControlTop);
            this._barManager.DockControls.Add(this.barDockControlBottom);
            this._barManager.DockControls.Add(this.barDockControlLeft);
            this._barManager.DockControls.Add(this.barDockControlRight);
            this._barManager.Form = this;
            this._barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this._bbiNewConfig,
            this._bbiEditConfig,
            this._bbiDeleteConfig,
            this._bbiImportConfig,
            this._bbiRefreshConfig,
            this._bbiEnableConfig_Menu,
            this._bbiDisableConfig_Menu,
            this._bbiEditConfig_Menu,
            this._bbiDeleteConfig_Menu,
            this._bbiNewConfig_Menu,
            this._bbiImportConfig_Menu,
            this._bbiRefreshConfig_Menu,
            this._bbiErrorDetails_Menu});
            this._barManager.MaxItemId = 13;
            // 
            // _bar
            // 
            this._bar.BarName = "Tools";
            this._bar.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Top;
            this._bar.DockCol = 0;
            this._bar.DockRow = 0;
            this._bar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this._bar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this._bbiNewConfig),
            new DevExpress.XtraBars.LinkPersistInfo(this._bbiEditConfig),
            new DevExpress.XtraBars.LinkPersistInfo(this._bbiDeleteConfig),
            new DevExpress.XtraBars.LinkPersistInfo(this._bbiImportConfig),
            new DevExpress.XtraBars.LinkPersistInfo(this._bbiRefreshConfig)});
            this._bar.OptionsBar.AllowQuickCustomization = false;
            this._bar.OptionsBar.DisableClose = true;
            this._bar.OptionsBar.DisableCustomization = true;
            this._bar.OptionsBar.DrawBorder = false;
            this._bar.OptionsBar.DrawDragBorder = false;
            this._bar.OptionsBar.UseWholeRow = true;
            this._bar.Text = "ResXX:Tools";
            // 
            // _bbiNewConfig
            // 
            this._bbiNewConfig.Caption = "ResXX:New...";
            this._bbiNewConfig.Id = 0;
            this._bbiNewConfig.Name = "_bbiNewConfig";
            this._bbiNewConfig.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this._bbiNewConfig.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnNewConfig_Click);
            // 
            // _bbiEditConfig
            // 
            this._bbiEditConfig.Caption = "ResXX:Edit...";
            this._bbiEditConfig.Id = 1;
            this._bbiEditConfig.Name = "_bbiEditConfig";
            this._bbiEditConfig.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this._bbiEditConfig.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnEditConfig_Click);
            // 
            // _bbiDeleteConfig
            // 
            this._bbiDeleteConfig.Caption = "ResXX:Delete";
            this._bbiDeleteConfig.Id = 2;
            this._bbiDeleteConfig.Name = "_bbiDeleteConfig";
            this._bbiDeleteConfig.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this._bbiDeleteConfig.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnDeleteConfig_Click);
            // 
            // _bbiImportConfig
            // 
            this._bbiImportConfig.Caption = "ResXX:Import";
            this._bbiImportConfig.Id = 3;
            this._bbiImportConfig.Name = "_bbiImportConfig";
            this._bbiImportConfig.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this._bbiImportConfig.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnImportConfig_Click);
            // 
            // _bbiRefreshConfig
            // 
            this._bbiRefreshConfig.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this._bbiRefreshConfig.Caption = "ResXX:Refresh";
            this._bbiRefreshConfig.Id = 4;
            this._bbiRefreshConfig.Name = "_bbiRefreshConfig";
            this._bbiRefreshConfig.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this._bbiRefreshConfig.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnRefreshConfig_Click);
            // 
            // _barAndDockingController
            // 
            this._barAndDockingController.PropertiesBar.AllowLinkLighting = false;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this._barManager;
            this.barDockControlTop.Size = new System.Drawing.Size(511, 29);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 421);
            this.barDockControlBottom.Manager = this._barManager;
            this.barDockControlBottom.Size = new System.Drawing.Size(511, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 29);
            this.barDockControlLeft.Manager = this._barManager;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 392);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(511, 29);
            this.barDockControlRight.Manager = this._barManager;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 392);
            // 
            // _bbiEnableConfig_Menu
            // 
            this._bbiEnableConfig_Menu.Caption = "ResXX:&Enable";
            this._bbiEnableConfig_Menu.Id = 6;
            this._bbiEnableConfig_Menu.Name = "_bbiEnableConfig_Menu";
            this._bbiEnableConfig_Menu.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnEnableConfig_ItemClick);
            // 
            // _bbiDisableConfig_Menu
            // 
            this._bbiDisableConfig_Menu.Caption = "ResXX:&Disable";
            this._bbiDisableConfig_Menu.Id = 5;
            this._bbiDisableConfig_Menu.Name = "_bbiDisableConfig_Menu";
            this._bbiDisableConfig_Menu.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnDisableConfig_ItemClick);
            // 
            // _bbiEditConfig_Menu
            // 
            this._bbiEditConfig_Menu.Caption = "ResXX:&Edit...";
            this._bbiEditConfig_Menu.Id = 11;
            this._bbiEditConfig_Menu.Name = "_bbiEditConfig_Menu";
            this._bbiEditConfig_Menu.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnEditConfig_Click);
            // 
            // _bbiDeleteConfig_Menu
            // 
            this._bbiDeleteConfig_Menu.Caption = "ResXX:&Delete";
            this._bbiDeleteConfig_Menu.Id = 8;
            this._bbiDeleteConfig_Menu.Name = "_bbiDeleteConfig_Menu";
            this._bbiDeleteConfig_Menu.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnDeleteConfig_Click);
            // 
            // _bbiNewConfig_Menu
            // 
            this._bbiNewConfig_Menu.Caption = "ResXX:&New...";
            this._bbiNewConfig_Menu.Id = 7;
            this._bbiNewConfig_Menu.Name = "_bbiNewConfig_Menu";
            this._bbiNewConfig_Menu.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnNewConfig_Click);
            // 
            // _bbiImportConfig_Menu
            // 
            this._bbiImportConfig_Menu.Caption = "ResXX:&Import";
            this._bbiImportConfig_Menu.Id = 9;
            this._bbiImportConfig_Menu.Name = "_bbiImportConfig_Menu";
            this._bbiImportConfig_Menu.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnImportConfig_Click);
            // 
            // _bbiRefreshConfig_Menu
            // 
            this._bbiRefreshConfig_Menu.Caption = "ResXX:&Refresh";
            this._bbiRefreshConfig_Menu.Id = 10;
            this._bbiRefreshConfig_Menu.Name = "_bbiRefreshConfig_Menu";
            this._bbiRefreshConfig_Menu.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnRefreshConfig_Click);
            // 
            // _bbiErrorDetails_Menu
            // 
            this._bbiErrorDetails_Menu.Caption = "ResXX:Error details...";
            this._bbiErrorDetails_Menu.Id = 12;
            this._bbiErrorDetails_Menu.Name = "_bbiErrorDetails_Menu";
            this._bbiErrorDetails_Menu.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnErrorDetails_ItemClick);
            // 
            // _pumConfig
            // 
            this._pumConfig.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this._bbiEnableConfig_Menu),
            new DevExpress.XtraBars.LinkPersistInfo(this._bbiDisableConfig_Menu),
            new DevExpress.XtraBars.LinkPersistInfo(this._bbiEditConfig_Menu, true),
            new DevExpress.XtraBars.LinkPersistInfo(this._bbiDeleteConfig_Menu),
            new DevExpress.XtraBars.LinkPersistInfo(this._bbiNewConfig_Menu, true),
            new DevExpress.XtraBars.LinkPersistInfo(this._bbiImportConfig_Menu),
            new DevExpress.XtraBars.LinkPersistInfo(this._bbiRefreshConfig_Menu, true),
            new DevExpress.XtraBars.LinkPersistInfo(this._bbiErrorDetails_Menu, true)});
            this._pumConfig.Manager = this._barManager;
            this._pumConfig.Name = "_pumConfig";
            this._pumConfig.BeforePopup += new System.ComponentModel.CancelEventHandler(this.OnConfig_BeforePopup);
            // 
            // LegendConfigurationsUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._tlpMain);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.DoubleBuffered = true;
            this.MinimumSize = new System.Drawing.Size(400, 250);
            this.Name = "LegendConfigurationsUserControl";
            this.Size = new System.Drawing.Size(511, 421);
            this._tlpMain.ResumeLayout(false);
            this._tlpMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._grbDetails)).EndInit();
            this._grbDetails.ResumeLayout(false);
            this._grbDetails.PerformLayout();
            this._tlpDetails.ResumeLayout(false);
            this._tlpDetails.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._gccConfig)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._gcvConfig)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._rcMemoEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._ricDisabled)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._barAndDockingController)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._pumConfig)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel _tlpMain;
        private DevExpress.XtraBars.BarAndDockingController _barAndDockingController;
        private DevExpress.XtraBars.BarManager _barManager;
        private DevExpress.XtraBars.Bar _bar;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraGrid.GridControl _gccConfig;
        private DevExpress.XtraGrid.Views.Grid.GridView _gcvConfig;
        private DevExpress.XtraBars.BarButtonItem _bbiNewConfig;
        private DevExpress.XtraBars.BarButtonItem _bbiEditConfig;
        private DevExpress.XtraBars.BarButtonItem _bbiDeleteConfig;
        private DevExpress.XtraBars.BarButtonItem _bbiImportConfig;
        private DevExpress.XtraBars.BarButtonItem _bbiRefreshConfig;
        private DevExpress.XtraEditors.GroupControl _grbDetails;
        private System.Windows.Forms.TableLayoutPanel _tlpDetails;
        private DevExpress.XtraEditors.LabelControl _lblTitelBlkAttributeName;
        private DevExpress.XtraEditors.LabelControl _lblTitelBlkAttributeValue;
        private DevExpress.XtraEditors.LabelControl _lblSpaceTypeAttributeName;
        private DevExpress.XtraEditors.LabelControl _lblSpaceTypeAttributeValue;
        private DevExpress.XtraEditors.LabelControl _lblClassAttributeName;
        private DevExpress.XtraEditors.LabelControl _lblClassAttributeValue;
        private DevExpress.XtraGrid.Columns.GridColumn _gvcConfigName;
        private DevExpress.XtraGrid.Columns.GridColumn _gvcConfigType;
        private DevExpress.XtraGrid.Columns.GridColumn _gvcConfigStatus;
        private DevExpress.XtraGrid.Columns.GridColumn _gvcConfigDisabled;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit _ricDisabled;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit _rcMemoEdit;
        private DevExpress.XtraBars.BarButtonItem _bbiEnableConfig_Menu;
        private DevExpress.XtraBars.BarButtonItem _bbiDisableConfig_Menu;
        private DevExpress.XtraBars.BarButtonItem _bbiEditConfig_Menu;
        private DevExpress.XtraBars.BarButtonItem _bbiDeleteConfig_Menu;
        private DevExpress.XtraBars.BarButtonItem _bbiNewConfig_Menu;
        private DevExpress.XtraBars.BarButtonItem _bbiImportConfig_Menu;
        private DevExpress.XtraBars.BarButtonItem _bbiRefreshConfig_Menu;
        private DevExpress.XtraBars.BarButtonItem _bbiErrorDetails_Menu;
        private DevExpress.XtraBars.PopupMenu _pumConfig;
        private DevExpress.Utils.ToolTipController _ttcConfig;
    }
}
