namespace FenroNor.PlantReporter
{
    partial class MainForm
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            this._printBtn = new DevExpress.XtraEditors.SimpleButton();
            this._previewBtn = new DevExpress.XtraEditors.SimpleButton();
            this._rootPanel = new System.Windows.Forms.TableLayoutPanel();
            this._projectLayout = new System.Windows.Forms.TableLayoutPanel();
            this._reportConfigLayout = new System.Windows.Forms.TableLayoutPanel();
            this._buttonsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this._projectNameCaptionLbl = new DevExpress.XtraEditors.LabelControl();
            this._projectDescriptionCaptionLbl = new DevExpress.XtraEditors.LabelControl();
            this._repFilePathCaptionLbl = new DevExpress.XtraEditors.LabelControl();
            this._repOutputTypeCaptionLbl = new DevExpress.XtraEditors.LabelControl();
            this._repTargetCaptionLbl = new DevExpress.XtraEditors.LabelControl();
            this._dataTabControl = new DevExpress.XtraTab.XtraTabControl();
            this._projectDataTab = new DevExpress.XtraTab.XtraTabPage();
            this._drawingDataTab = new DevExpress.XtraTab.XtraTabPage();
            this._toolbarStrip = new System.Windows.Forms.TableLayoutPanel();
            this._newConfigBtn = new DevExpress.XtraEditors.SimpleButton();
            this._editConfigBtn = new DevExpress.XtraEditors.SimpleButton();
            this._deleteConfigBtn = new DevExpress.XtraEditors.SimpleButton();
            this._importConfigBtn = new DevExpress.XtraEditors.SimpleButton();
            this.tablePanel1 = new DevExpress.Utils.Layout.TablePanel();
            this._prjComboBoxEdit = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this._toolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this._refreshBtn = new DevExpress.XtraEditors.SimpleButton();
            this._projectLbl = new DevExpress.XtraEditors.LabelControl();
            this._dwgsTreeView = new DevExpress.XtraTreeList.TreeList();
            this.treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this._images = new DevExpress.Utils.ImageCollection(this.components);
            this._dataSourceRadioGroup = new DevExpress.XtraEditors.RadioGroup();
            this._repConfigTargetLbl = new DevExpress.XtraEditors.LabelControl();
            this._repConfigOutputTypeLbl = new DevExpress.XtraEditors.LabelControl();
            this._repConfigFilePathLbl = new DevExpress.XtraEditors.LabelControl();
            this._repConfigCmbBox = new DevExpress.XtraEditors.ComboBoxEdit();
            this._projectDescriptionLbl = new DevExpress.XtraEditors.LabelControl();
            this._projectNameLbl = new DevExpress.XtraEditors.LabelControl();
            this._projectDrawingsGroup = new DevExpress.XtraEditors.GroupControl();
            this._reportConfigGroup = new DevExpress.XtraEditors.GroupControl();
            this._barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.bar2 = new DevExpress.XtraBars.Bar();
            this._fileMenu = new DevExpress.XtraBars.BarSubItem();
            this._settingsToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this._plantProjectSetupToolMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this._exitToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this._helpMenu = new DevExpress.XtraBars.BarSubItem();
            this._helpToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this._activateToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this._importLicenseToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this._exportLicenseToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this._borrowLicenseToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this._returnBorrowedLicenseToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this._infoToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this.bar3 = new DevExpress.XtraBars.Bar();
            this._toolStripStatusLbl = new DevExpress.XtraBars.BarStaticItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this._rootPanel.SuspendLayout();
            this._projectDrawingsGroup.SuspendLayout();
            this._projectLayout.SuspendLayout();
            this._reportConfigGroup.SuspendLayout();
            this._reportConfigLayout.SuspendLayout();
            this._buttonsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._dataTabControl)).BeginInit();
            this._dataTabControl.SuspendLayout();
            this._projectDataTab.SuspendLayout();
            this._drawingDataTab.SuspendLayout();
            this._toolbarStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tablePanel1)).BeginInit();
            this.tablePanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._prjComboBoxEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._dwgsTreeView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._images)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._dataSourceRadioGroup.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._repConfigCmbBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._barManager)).BeginInit();
            this.SuspendLayout();
            // 
            // _rootPanel
            // 
            this._rootPanel.ColumnCount = 1;
            this._rootPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._rootPanel.Controls.Add(this._projectDrawingsGroup, 0, 0);
            this._rootPanel.Controls.Add(this._reportConfigGroup, 0, 1);
            this._rootPanel.Controls.Add(this._buttonsPanel, 0, 2);
            this._rootPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._rootPanel.Location = new System.Drawing.Point(0, 20);
            this._rootPanel.Name = "_rootPanel";
            this._rootPanel.Padding = new System.Windows.Forms.Padding(8);
            this._rootPanel.RowCount = 3;
            this._rootPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._rootPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._rootPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._rootPanel.Size = new System.Drawing.Size(492, 608);
            this._rootPanel.TabIndex = MaxRecentlyUsedItems;
            // 
            // _projectDrawingsGroup
            // 
            this._projectDrawingsGroup.Controls.Add(this._projectLayout);
            this._projectDrawingsGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this._projectDrawingsGroup.Margin = new System.Windows.Forms.Padding(3, 3, 3, 6);
            this._projectDrawingsGroup.Name = "_projectDrawingsGroup";
            this._projectDrawingsGroup.Padding = new System.Windows.Forms.Padding(7);
            this._projectDrawingsGroup.TabIndex = 0;
            this._projectDrawingsGroup.Text = "Project && Drawings";
            // 
            // _projectLayout
            // 
            this._projectLayout.ColumnCount = 2;
            this._projectLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._projectLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._projectLayout.Controls.Add(this._projectLbl, 0, 0);
            this._projectLayout.SetColumnSpan(this._projectLbl, 2);
            this._projectLayout.Controls.Add(this.tablePanel1, 0, 1);
            this._projectLayout.SetColumnSpan(this.tablePanel1, 2);
            this._projectLayout.Controls.Add(this._projectNameCaptionLbl, 0, 2);
            this._projectLayout.Controls.Add(this._projectNameLbl, 1, 2);
            this._projectLayout.Controls.Add(this._projectDescriptionCaptionLbl, 0, 3);
            this._projectLayout.Controls.Add(this._projectDescriptionLbl, 1, 3);
            this._projectLayout.Controls.Add(this._dataSourceRadioGroup, 0, 4);
            this._projectLayout.SetColumnSpan(this._dataSourceRadioGroup, 2);
            this._projectLayout.Controls.Add(this._dataTabControl, 0, 5);
            this._projectLayout.SetColumnSpan(this._dataTabControl, 2);
            this._projectLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this._projectLayout.Name = "_projectLayout";
            this._projectLayout.RowCount = 6;
            this._projectLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._projectLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._projectLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._projectLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._projectLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._projectLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._projectLayout.TabIndex = 0;
            // 
            // _projectNameCaptionLbl
            // 
            this._projectNameCaptionLbl.Location = new System.Drawing.Point(3, 3);
            this._projectNameCaptionLbl.Name = "_projectNameCaptionLbl";
            this._projectNameCaptionLbl.Size = new System.Drawing.Size(70, 13);
            this._projectNameCaptionLbl.TabIndex = 0;
            this._projectNameCaptionLbl.Text = "Project Name:";
            // 
            // _projectDescriptionCaptionLbl
            // 
            this._projectDescriptionCaptionLbl.Location = new System.Drawing.Point(3, 41);
            this._projectDescriptionCaptionLbl.Name = "_projectDescriptionCaptionLbl";
            this._projectDescriptionCaptionLbl.Size = new System.Drawing.Size(95, 13);
            this._projectDescriptionCaptionLbl.TabIndex = 0;
            this._projectDescriptionCaptionLbl.Text = "Project Description:";
            // 
            // _reportConfigGroup
            // 
            this._reportConfigGroup.AutoSize = true;
            this._reportConfigGroup.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._reportConfigGroup.Controls.Add(this._reportConfigLayout);
            this._reportConfigGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this._reportConfigGroup.Margin = new System.Windows.Forms.Padding(3, 0, 3, 6);
            this._reportConfigGroup.Name = "_reportConfigGroup";
            this._reportConfigGroup.Padding = new System.Windows.Forms.Padding(7);
            this._reportConfigGroup.TabIndex = 1;
            this._reportConfigGroup.Text = "Report Configuration";
            // 
            // _reportConfigLayout
            // 
            this._reportConfigLayout.AutoSize = true;
            this._reportConfigLayout.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._reportConfigLayout.ColumnCount = 2;
            this._reportConfigLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._reportConfigLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._reportConfigLayout.Controls.Add(this._toolbarStrip, 0, 0);
            this._reportConfigLayout.SetColumnSpan(this._toolbarStrip, 2);
            this._reportConfigLayout.Controls.Add(this._repConfigCmbBox, 0, 1);
            this._reportConfigLayout.SetColumnSpan(this._repConfigCmbBox, 2);
            this._reportConfigLayout.Controls.Add(this._repFilePathCaptionLbl, 0, 2);
            this._reportConfigLayout.Controls.Add(this._repConfigFilePathLbl, 1, 2);
            this._reportConfigLayout.Controls.Add(this._repOutputTypeCaptionLbl, 0, 3);
            this._reportConfigLayout.Controls.Add(this._repConfigOutputTypeLbl, 1, 3);
            this._reportConfigLayout.Controls.Add(this._repTargetCaptionLbl, 0, 4);
            this._reportConfigLayout.Controls.Add(this._repConfigTargetLbl, 1, 4);
            this._reportConfigLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this._reportConfigLayout.Name = "_reportConfigLayout";
            this._reportConfigLayout.RowCount = 5;
            this._reportConfigLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._reportConfigLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._reportConfigLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._reportConfigLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._reportConfigLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._reportConfigLayout.TabIndex = 0;
            // 
            // _repFilePathCaptionLbl
            // 
            this._repFilePathCaptionLbl.Location = new System.Drawing.Point(3, 36);
            this._repFilePathCaptionLbl.Name = "_repFilePathCaptionLbl";
            this._repFilePathCaptionLbl.Size = new System.Drawing.Size(45, 13);
            this._repFilePathCaptionLbl.TabIndex = 0;
            this._repFilePathCaptionLbl.Text = "File path:";
            // 
            // _repOutputTypeCaptionLbl
            // 
            this._repOutputTypeCaptionLbl.Location = new System.Drawing.Point(3, 55);
            this._repOutputTypeCaptionLbl.Name = "_repOutputTypeCaptionLbl";
            this._repOutputTypeCaptionLbl.Size = new System.Drawing.Size(63, 13);
            this._repOutputTypeCaptionLbl.TabIndex = 0;
            this._repOutputTypeCaptionLbl.Text = "Output type:";
            // 
            // _repTargetCaptionLbl
            // 
            this._repTargetCaptionLbl.Location = new System.Drawing.Point(3, 74);
            this._repTargetCaptionLbl.Name = "_repTargetCaptionLbl";
            this._repTargetCaptionLbl.Size = new System.Drawing.Size(37, 13);
            this._repTargetCaptionLbl.TabIndex = 0;
            this._repTargetCaptionLbl.Text = "Target:";
            // 
            // _buttonsPanel
            // 
            this._buttonsPanel.AutoSize = true;
            this._buttonsPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._buttonsPanel.Controls.Add(this._printBtn);
            this._buttonsPanel.Controls.Add(this._previewBtn);
            this._buttonsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._buttonsPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this._buttonsPanel.Margin = new System.Windows.Forms.Padding(3);
            this._buttonsPanel.Name = "_buttonsPanel";
            this._buttonsPanel.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this._buttonsPanel.TabIndex = 2;
            this._buttonsPanel.WrapContents = false;
            // 
            // _printBtn
            // 
            this._printBtn.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("_printBtn.ImageOptions.Image")));
            this._printBtn.Location = new System.Drawing.Point(130, 574);
            this._printBtn.Name = "_printBtn";
            this._printBtn.Size = new System.Drawing.Size(114, 22);
            this._printBtn.StyleController = null;
            this._printBtn.TabIndex = 8;
            this._printBtn.Text = "&Print/Export";
            this._printBtn.Click += new System.EventHandler(this.OnPrintButton_Click);
            // 
            // _previewBtn
            // 
            this._previewBtn.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("_previewBtn.ImageOptions.Image")));
            this._previewBtn.Location = new System.Drawing.Point(12, 574);
            this._previewBtn.Name = "_previewBtn";
            this._previewBtn.Size = new System.Drawing.Size(114, 22);
            this._previewBtn.StyleController = null;
            this._previewBtn.TabIndex = 7;
            this._previewBtn.Text = "Pre&view";
            this._previewBtn.Click += new System.EventHandler(this.OnPreviewButton_Click);
            // 
            // _dataTabControl
            // 
            this._dataTabControl.Location = new System.Drawing.Point(0, 0);
            this._dataTabControl.Name = "_dataTabControl";
            this._dataTabControl.SelectedTabPage = this._projectDataTab;
            this._dataTabControl.Size = new System.Drawing.Size(440, 220);
            this._dataTabControl.TabIndex = 0;
            this._dataTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this._projectDataTab,
            this._drawingDataTab});
            this._dataTabControl.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.OnDataTabControl_SelectedPageChanged);
            // 
            // _projectDataTab
            // 
            this._projectDataTab.Name = "_projectDataTab";
            this._projectDataTab.Size = new System.Drawing.Size(434, 192);
            this._projectDataTab.Text = "Project Data";
            // 
            // _drawingDataTab
            // 
            this._drawingDataTab.Name = "_drawingDataTab";
            this._drawingDataTab.Size = new System.Drawing.Size(434, 192);
            this._drawingDataTab.Text = "Drawing Data";
            this._drawingDataTab.Controls.Add(this._dwgsTreeView);
            this.tablePanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this._dataTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._repConfigCmbBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._projectNameLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._projectDescriptionLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._repConfigFilePathLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._repConfigOutputTypeLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._repConfigTargetLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // _toolbarStrip
            // 
            this._toolbarStrip.ColumnCount = 5;
            this._toolbarStrip.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._toolbarStrip.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._toolbarStrip.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._toolbarStrip.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._toolbarStrip.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._toolbarStrip.Controls.Add(this._newConfigBtn, 0, 0);
            this._toolbarStrip.Controls.Add(this._editConfigBtn, 1, 0);
            this._toolbarStrip.Controls.Add(this._deleteConfigBtn, 2, 0);
            this._toolbarStrip.Controls.Add(this._importConfigBtn, 3, 0);
            this._toolbarStrip.Dock = System.Windows.Forms.DockStyle.Fill;
            this._toolbarStrip.Location = new System.Drawing.Point(MaxRecentlyUsedItems, 137);
            this._toolbarStrip.Margin = new System.Windows.Forms.Padding(0);
            this._toolbarStrip.Name = "_toolbarStrip";
            this._toolbarStrip.RowCount = 1;
            this._toolbarStrip.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._toolbarStrip.Size = new System.Drawing.Size(442, 27);
            this._toolbarStrip.TabIndex = MaxRecentlyUsedItems;
            // 
            // _newConfigBtn
            // 
            this._newConfigBtn.AllowFocus = false;
            this._newConfigBtn.Enabled = false;
            this._newConfigBtn.Location = new System.Drawing.Point(3, 3);
            this._newConfigBtn.Name = "_newConfigBtn";
            this._newConfigBtn.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            this._newConfigBtn.Size = new System.Drawing.Size(75, 22);
            this._newConfigBtn.TabIndex = 0;
            this._newConfigBtn.Text = "New...";
            this._newConfigBtn.Click += new System.EventHandler(this.OnRepConfigNewButton_Click);
            // 
            // _editConfigBtn
            // 
            this._editConfigBtn.AllowFocus = false;
            this._editConfigBtn.Location = new System.Drawing.Point(84, 3);
            this._editConfigBtn.Name = "_editConfigBtn";
            this._editConfigBtn.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            this._editConfigBtn.Size = new System.Drawing.Size(75, 22);
            this._editConfigBtn.TabIndex = 1;
            this._editConfigBtn.Text = "Edit...";
            this._editConfigBtn.Click += new System.EventHandler(this.OnRepConfigEditButton_Click);
            // 
            // _deleteConfigBtn
            // 
            this._deleteConfigBtn.AllowFocus = false;
            this._deleteConfigBtn.Location = new System.Drawing.Point(165, 3);
            this._deleteConfigBtn.Name = "_deleteConfigBtn";
            this._deleteConfigBtn.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            this._deleteConfigBtn.Size = new System.Drawing.Size(75, 22);
            this._deleteConfigBtn.TabIndex = 2;
            this._deleteConfigBtn.Text = "Delete";
            this._deleteConfigBtn.Click += new System.EventHandler(this.OnRepConfigDeleteButton_Click);
            // 
            // _importConfigBtn
            // 
            this._importConfigBtn.AllowFocus = false;
            this._importConfigBtn.Enabled = false;
            this._importConfigBtn.Location = new System.Drawing.Point(246, 3);
            this._importConfigBtn.Name = "_importConfigBtn";
            this._importConfigBtn.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            this._importConfigBtn.Size = new System.Drawing.Size(75, 22);
            this._importConfigBtn.TabIndex = 3;
            this._importConfigBtn.Text = "Import";
            this._importConfigBtn.Click += new System.EventHandler(this.OnRepConfigImportButton_Click);
            // 
            // tablePanel1
            // 
            this.tablePanel1.Columns.AddRange(new DevExpress.Utils.Layout.TablePanelColumn[] {
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 100F),
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 0F)});
            this.tablePanel1.Controls.Add(this._prjComboBoxEdit);
            this.tablePanel1.Controls.Add(this._refreshBtn);
            this.tablePanel1.Location = new System.Drawing.Point(MaxRecentlyUsedItems, 27);
            this.tablePanel1.Name = "tablePanel1";
            this.tablePanel1.Rows.AddRange(new DevExpress.Utils.Layout.TablePanelRow[] {
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F)});
            this.tablePanel1.Size = new System.Drawing.Size(442, 26);
            this.tablePanel1.TabIndex = 9;
            // 
            // _prjComboBoxEdit
            // 
            this.tablePanel1.SetColumn(this._prjComboBoxEdit, 0);
            this._prjComboBoxEdit.Location = new System.Drawing.Point(3, 3);
            this._prjComboBoxEdit.MaximumSize = new System.Drawing.Size(0, 22);
            this._prjComboBoxEdit.MinimumSize = new System.Drawing.Size(0, 22);
            this._prjComboBoxEdit.Name = "_prjComboBoxEdit";
            this._prjComboBoxEdit.Properties.AutoComplete = false;
            this._prjComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.tablePanel1.SetRow(this._prjComboBoxEdit, 0);
            this._prjComboBoxEdit.Size = new System.Drawing.Size(404, 22);
            this._prjComboBoxEdit.TabIndex = 0;
            this._prjComboBoxEdit.ToolTipController = this._toolTipController;
            this._prjComboBoxEdit.SelectedValueChanged += new System.EventHandler(this.OnProjectComboBox_SelectionChangeCommitted);
            this._prjComboBoxEdit.DrawItem += new DevExpress.XtraEditors.ListBoxDrawItemEventHandler(this.OnProjectComboBox_DrawItem);
            this._prjComboBoxEdit.Popup += new System.EventHandler(this.OnPrjComboBoxEdit_Popup);
            // 
            // _toolTipController
            // 
            this._toolTipController.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.OnToolTipController_GetActiveObjectInfo);
            // 
            // _refreshBtn
            // 
            this.tablePanel1.SetColumn(this._refreshBtn, 1);
            this._refreshBtn.Location = new System.Drawing.Point(413, 3);
            this._refreshBtn.Name = "_refreshBtn";
            this.tablePanel1.SetRow(this._refreshBtn, 0);
            this._refreshBtn.Size = new System.Drawing.Size(26, 20);
            this._refreshBtn.TabIndex = 8;
            this._refreshBtn.Visible = false;
            this._refreshBtn.Click += new System.EventHandler(this.OnRefreshBtn_Click);
            // 
            // _projectLbl
            // 
            this._projectLbl.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this._projectLbl.Appearance.Options.UseFont = true;
            this._projectLbl.Location = new System.Drawing.Point(12, 12);
            this._projectLbl.Name = "_projectLbl";
            this._projectLbl.Size = new System.Drawing.Size(44, 13);
            this._projectLbl.StyleController = null;
            this._projectLbl.TabIndex = 7;
            this._projectLbl.Text = "Project:";
            // 
            // _dwgsTreeView
            // 
            this._dwgsTreeView.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumn1});
            this._dwgsTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._dwgsTreeView.Location = new System.Drawing.Point(0, 0);
            this._dwgsTreeView.Name = "_dwgsTreeView";
            this._dwgsTreeView.OptionsBehavior.Editable = false;
            this._dwgsTreeView.OptionsFind.AlwaysVisible = true;
            this._dwgsTreeView.OptionsMenu.ShowExpandCollapseItems = true;
            this._dwgsTreeView.SelectImageList = this._images;
            this._dwgsTreeView.Size = new System.Drawing.Size(434, 192);
            this._dwgsTreeView.TabIndex = 5;
            this._dwgsTreeView.ViewStyle = DevExpress.XtraTreeList.TreeListViewStyle.TreeView;
            this._dwgsTreeView.AfterCheckNode += new DevExpress.XtraTreeList.NodeEventHandler(this.OnDwgsTreeView_AfterCheck);
            // 
            // treeListColumn1
            // 
            this.treeListColumn1.Caption = "treeListColumn1";
            this.treeListColumn1.FieldName = "treeListColumn1";
            this.treeListColumn1.Name = "treeListColumn1";
            this.treeListColumn1.Visible = true;
            this.treeListColumn1.VisibleIndex = 0;
            // 
            // _images
            // 
            this._images.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("_images.ImageStream")));
            this._images.Images.SetKeyName(0, "DrawingIcon.png");
            this._images.Images.SetKeyName(1, "FolderIcon.png");
            this._images.Images.SetKeyName(2, "Project.ico");
            // 
            // _dataSourceRadioGroup
            // 
            this._dataSourceRadioGroup.Location = new System.Drawing.Point(12, 275);
            this._dataSourceRadioGroup.Name = "_dataSourceRadioGroup";
            this._dataSourceRadioGroup.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this._dataSourceRadioGroup.Properties.Appearance.Options.UseBackColor = true;
            this._dataSourceRadioGroup.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._dataSourceRadioGroup.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Project Data"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Drawing Data")});
            this._dataSourceRadioGroup.Size = new System.Drawing.Size(150, 24);
            this._dataSourceRadioGroup.StyleController = null;
            this._dataSourceRadioGroup.TabIndex = 4;
            this._dataSourceRadioGroup.SelectedIndexChanged += new System.EventHandler(this.OnProjectDataRadioBtn_CheckedChanged);
            // 
            // _repConfigTargetLbl
            // 
            this._repConfigTargetLbl.AutoEllipsis = true;
            this._repConfigTargetLbl.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this._repConfigTargetLbl.Location = new System.Drawing.Point(134, 234);
            this._repConfigTargetLbl.Name = "_repConfigTargetLbl";
            this._repConfigTargetLbl.Size = new System.Drawing.Size(316, 13);
            this._repConfigTargetLbl.StyleController = null;
            this._repConfigTargetLbl.TabIndex = 1;
            this._repConfigTargetLbl.Text = "N/A";
            // 
            // _repConfigOutputTypeLbl
            // 
            this._repConfigOutputTypeLbl.AutoEllipsis = true;
            this._repConfigOutputTypeLbl.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this._repConfigOutputTypeLbl.Location = new System.Drawing.Point(134, 217);
            this._repConfigOutputTypeLbl.Name = "_repConfigOutputTypeLbl";
            this._repConfigOutputTypeLbl.Size = new System.Drawing.Size(316, 13);
            this._repConfigOutputTypeLbl.StyleController = null;
            this._repConfigOutputTypeLbl.TabIndex = 1;
            this._repConfigOutputTypeLbl.Text = "N/A";
            // 
            // _repConfigFilePathLbl
            // 
            this._repConfigFilePathLbl.Appearance.Options.UseTextOptions = true;
            this._repConfigFilePathLbl.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this._repConfigFilePathLbl.AutoEllipsis = true;
            this._repConfigFilePathLbl.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this._repConfigFilePathLbl.Location = new System.Drawing.Point(134, 200);
            this._repConfigFilePathLbl.Name = "_repConfigFilePathLbl";
            this._repConfigFilePathLbl.Size = new System.Drawing.Size(316, 13);
            this._repConfigFilePathLbl.StyleController = null;
            this._repConfigFilePathLbl.TabIndex = 1;
            this._repConfigFilePathLbl.Text = "N/A";
            // 
            // _repConfigCmbBox
            // 
            this._repConfigCmbBox.Location = new System.Drawing.Point(12, 166);
            this._repConfigCmbBox.MaximumSize = new System.Drawing.Size(0, 22);
            this._repConfigCmbBox.MinimumSize = new System.Drawing.Size(0, 22);
            this._repConfigCmbBox.Name = "_repConfigCmbBox";
            this._repConfigCmbBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._repConfigCmbBox.Size = new System.Drawing.Size(438, 22);
            this._repConfigCmbBox.StyleController = null;
            this._repConfigCmbBox.TabIndex = 2;
            this._repConfigCmbBox.SelectedValueChanged += new System.EventHandler(this.OnRepConfigComboBox_SelectionChangeCommitted);
            this._repConfigCmbBox.BeforePopup += new System.EventHandler(this.OnRepConfigComboBox_DropDown);
            // 
            // _projectDescriptionLbl
            // 
            this._projectDescriptionLbl.AutoEllipsis = true;
            this._projectDescriptionLbl.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this._projectDescriptionLbl.Location = new System.Drawing.Point(134, 97);
            this._projectDescriptionLbl.Name = "_projectDescriptionLbl";
            this._projectDescriptionLbl.Size = new System.Drawing.Size(316, 13);
            this._projectDescriptionLbl.StyleController = null;
            this._projectDescriptionLbl.TabIndex = 1;
            this._projectDescriptionLbl.Text = "N/A";
            // 
            // _projectNameLbl
            // 
            this._projectNameLbl.AutoEllipsis = true;
            this._projectNameLbl.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this._projectNameLbl.Location = new System.Drawing.Point(134, 63);
            this._projectNameLbl.Name = "_projectNameLbl";
            this._projectNameLbl.Size = new System.Drawing.Size(316, 13);
            this._projectNameLbl.StyleController = null;
            this._projectNameLbl.TabIndex = 1;
            this._projectNameLbl.Text = "N/A";
            // 
            // _barManager
            // 
            this._barManager.AllowCustomization = false;
            this._barManager.AllowQuickCustomization = false;
            this._barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar2,
            this.bar3});
            this._barManager.DockControls.Add(this.barDockControlTop);
            this._barManager.DockControls.Add(this.barDockControlBottom);
            this._barManager.DockControls.Add(this.barDockControlLeft);
            this._barManager.DockControls.Add(this.barDockControlRight);
            this._barManager.Form = this;
            this._barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this._fileMenu,
            this._helpMenu,
            this._settingsToolStripMenuItem,
            this._plantProjectSetupToolMenuItem,
            this._exitToolStripMenuItem,
            this._helpToolStripMenuItem,
            this._activateToolStripMenuItem,
            this._importLicenseToolStripMenuItem,
            this._exportLicenseToolStripMenuItem,
            this._borrowLicenseToolStripMenuItem,
            this._returnBorrowedLicenseToolStripMenuItem,
            this._infoToolStripMenuItem,
            this._toolStripStatusLbl});
            this._barManager.MainMenu = this.bar2;
            this._barManager.MaxItemId = 14;
            this._barManager.StatusBar = this.bar3;
            // 
            // bar2
            // 
            this.bar2.BarName = "Main menu";
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 0;
            this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this._fileMenu, "", false, false, true, 0),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this._helpMenu, "", false, false, true, 0)});
            this.bar2.OptionsBar.AllowQuickCustomization = false;
            this.bar2.OptionsBar.DisableClose = true;
            this.bar2.OptionsBar.DisableCustomization = true;
            this.bar2.OptionsBar.DrawDragBorder = false;
            this.bar2.OptionsBar.MultiLine = true;
            this.bar2.OptionsBar.UseWholeRow = true;
            this.bar2.Text = "Main menu";
            // 
            // _fileMenu
            // 
            this._fileMenu.Caption = "File";
            this._fileMenu.Id = 0;
            this._fileMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this._settingsToolStripMenuItem, "", false, false, true, 0),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this._plantProjectSetupToolMenuItem, "", false, false, true, 0),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this._exitToolStripMenuItem, "", true, false, true, 0)});
            this._fileMenu.Name = "_fileMenu";
            this._fileMenu.Popup += new System.EventHandler(this.OnFileMenu_DropDownOpening);
            // 
            // _settingsToolStripMenuItem
            // 
            this._settingsToolStripMenuItem.Caption = "Settings";
            this._settingsToolStripMenuItem.Id = 2;
            this._settingsToolStripMenuItem.Name = "_settingsToolStripMenuItem";
            this._settingsToolStripMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnSettingsToolStripMenuItem_Click);
            // 
            // _plantProjectSetupToolMenuItem
            // 
            this._plantProjectSetupToolMenuItem.Caption = "ResXX:PlantProjectSetup";
            this._plantProjectSetupToolMenuItem.Id = 13;
            this._plantProjectSetupToolMenuItem.Name = "_plantProjectSetupToolMenuItem";
            this._plantProjectSetupToolMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnPlantProjectSetupToolMenuItem_Click);
            // 
            // _exitToolStripMenuItem
            // 
            this._exitToolStripMenuItem.Caption = "Exit";
            this._exitToolStripMenuItem.Id = 3;
            this._exitToolStripMenuItem.Name = "_exitToolStripMenuItem";
            this._exitToolStripMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnExitToolStripMenuItem_Click);
            // 
            // _helpMenu
            // 
            this._helpMenu.Caption = "Help";
            this._helpMenu.Id = 1;
            this._helpMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this._helpToolStripMenuItem, "", true, false, true, 0),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this._activateToolStripMenuItem, "", true, false, true, 0),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this._importLicenseToolStripMenuItem, "", false, false, true, 0),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this._exportLicenseToolStripMenuItem, "", false, false, true, 0),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this._borrowLicenseToolStripMenuItem, "", false, false, true, 0),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this._returnBorrowedLicenseToolStripMenuItem, "", false, false, true, 0),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this._infoToolStripMenuItem, "", true, false, true, 0)});
            this._helpMenu.Name = "_helpMenu";
            this._helpMenu.Popup += new System.EventHandler(this.OnHelpMenu_DropDownOpening);
            // 
            // _helpToolStripMenuItem
            // 
            this._helpToolStripMenuItem.Caption = "Help";
            this._helpToolStripMenuItem.Id = 4;
            this._helpToolStripMenuItem.Name = "_helpToolStripMenuItem";
            this._helpToolStripMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnHelpToolStripMenuItem_Click);
            // 
            // _activateToolStripMenuItem
            // 
            this._activateToolStripMenuItem.Caption = "Activate";
            this._activateToolStripMenuItem.Id = 5;
            this._activateToolStripMenuItem.Name = "_activateToolStripMenuItem";
            this._activateToolStripMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnActivateToolStripMenuItem_Click);
            // 
            // _importLicenseToolStripMenuItem
            // 
            this._importLicenseToolStripMenuItem.Caption = "Import license";
            this._importLicenseToolStripMenuItem.Id = 6;
            this._importLicenseToolStripMenuItem.Name = "_importLicenseToolStripMenuItem";
            this._importLicenseToolStripMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnImportLicenseToolStripMenuItem_Click);
            // 
            // _exportLicenseToolStripMenuItem
            // 
            this._exportLicenseToolStripMenuItem.Caption = "Export license";
            this._exportLicenseToolStripMenuItem.Id = 7;
            this._exportLicenseToolStripMenuItem.Name = "_exportLicenseToolStripMenuItem";
            this._exportLicenseToolStripMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnExportLicenseToolStripMenuItem_Click);
            // 
            // _borrowLicenseToolStripMenuItem
            // 
            this._borrowLicenseToolStripMenuItem.Caption = "Borrow license";
            this._borrowLicenseToolStripMenuItem.Id = 8;
            this._borrowLicenseToolStripMenuItem.Name = "_borrowLicenseToolStripMenuItem";
            this._borrowLicenseToolStripMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnBorrowLicenseToolStripMenuItem_Click);
            // 
            // _returnBorrowedLicenseToolStripMenuItem
            // 
            this._returnBorrowedLicenseToolStripMenuItem.Caption = "Return borrowed license";
            this._returnBorrowedLicenseToolStripMenuItem.Id = 9;
            this._returnBorrowedLicenseToolStripMenuItem.Name = "_returnBorrowedLicenseToolStripMenuItem";
            this._returnBorrowedLicenseToolStripMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnReturnBorrowedLicenseToolStripMenuItem_Click);
            // 
            // _infoToolStripMenuItem
            // 
            this._infoToolStripMenuItem.Caption = "Info";
            this._infoToolStripMenuItem.Id = 11;
            this._infoToolStripMenuItem.Name = "_infoToolStripMenuItem";
            this._infoToolStripMenuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnInfoToolStripMenuItem_Click);
            // 
            // bar3
            // 
            this.bar3.BarName = "Status bar";
            this.bar3.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.bar3.DockCol = 0;
            this.bar3.DockRow = 0;
            this.bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.bar3.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this._toolStripStatusLbl)});
            this.bar3.OptionsBar.AllowQuickCustomization = false;
            this.bar3.OptionsBar.DrawDragBorder = false;
            this.bar3.OptionsBar.UseWholeRow = true;
            this.bar3.Text = "Status bar";
            // 
            // _toolStripStatusLbl
            // 
            this._toolStripStatusLbl.Caption = "Updates Info";
            this._toolStripStatusLbl.Id = 12;
            this._toolStripStatusLbl.Name = "_toolStripStatusLbl";
            this._toolStripStatusLbl.ItemDoubleClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnToolStripStatusLbl_DoubleClick);
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this._barManager;
            this.barDockControlTop.Size = new System.Drawing.Size(492, 20);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 628);
            this.barDockControlBottom.Manager = this._barManager;
            this.barDockControlBottom.Size = new System.Drawing.Size(492, 23);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 20);
            this.barDockControlLeft.Manager = this._barManager;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 608);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(492, 20);
            this.barDockControlRight.Manager = this._barManager;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 608);
            // 
            // MainForm
            // 
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(492, 651);
            this.Controls.Add(this._rootPanel);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HelpButton = true;
            this.MinimumSize = new System.Drawing.Size(494, 602);
            this.Name = MainFormRegAlias;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PlantReporter";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnMainForm_FormClosing);
            this.Load += new System.EventHandler(this.OnMainForm_Load);
            this.Shown += new System.EventHandler(this.OnMainForm_Shown);
            this.LocationChanged += new System.EventHandler(this.OnMainForm_LocationChanged);
            this.SizeChanged += new System.EventHandler(this.OnMainForm_SizeChanged);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnMainForm_HelpRequested);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OnMainForm_HelpButtonClicked);
            ((System.ComponentModel.ISupportInitialize)(this._dataTabControl)).EndInit();
            this._dataTabControl.ResumeLayout(false);
            this._projectDataTab.ResumeLayout(false);
            this._drawingDataTab.ResumeLayout(false);
            this._toolbarStrip.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tablePanel1)).EndInit();
            this.tablePanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._prjComboBoxEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._dwgsTreeView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._images)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._dataSourceRadioGroup.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._repConfigCmbBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._barManager)).EndInit();
            this._buttonsPanel.ResumeLayout(false);
            this._reportConfigLayout.ResumeLayout(false);
            this._reportConfigGroup.ResumeLayout(false);
            this._projectLayout.ResumeLayout(false);
            this._projectDrawingsGroup.ResumeLayout(false);
            this._rootPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
