namespace FenroNor.PlantReporter {
    public partial class MainForm : FenroNor.PlantToolsCommon.XtraFormWithHelpButton
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            _toolTip = new System.Windows.Forms.ToolTip(components);
            _printBtn = new DevExpress.XtraEditors.SimpleButton();
            _previewBtn = new DevExpress.XtraEditors.SimpleButton();
            _rootPanel = new System.Windows.Forms.TableLayoutPanel();
            _projectDrawingsGroup = new DevExpress.XtraEditors.GroupControl();
            _projectLayout = new System.Windows.Forms.TableLayoutPanel();
            _projectNameCaptionLbl = new DevExpress.XtraEditors.LabelControl();
            _projectDescriptionCaptionLbl = new DevExpress.XtraEditors.LabelControl();
            _reportConfigGroup = new DevExpress.XtraEditors.GroupControl();
            _reportConfigLayout = new System.Windows.Forms.TableLayoutPanel();
            _repFilePathCaptionLbl = new DevExpress.XtraEditors.LabelControl();
            _repOutputTypeCaptionLbl = new DevExpress.XtraEditors.LabelControl();
            _repTargetCaptionLbl = new DevExpress.XtraEditors.LabelControl();
            _buttonsPanel = new System.Windows.Forms.FlowLayoutPanel();
            _dataTabControl = new DevExpress.XtraTab.XtraTabControl();
            _projectDataTab = new DevExpress.XtraTab.XtraTabPage();
            _drawingDataTab = new DevExpress.XtraTab.XtraTabPage();
            _toolbarStrip = new System.Windows.Forms.TableLayoutPanel();
            _newConfigBtn = new DevExpress.XtraEditors.SimpleButton();
            _editConfigBtn = new DevExpress.XtraEditors.SimpleButton();
            _deleteConfigBtn = new DevExpress.XtraEditors.SimpleButton();
            _importConfigBtn = new DevExpress.XtraEditors.SimpleButton();
            tablePanel1 = new DevExpress.Utils.Layout.TablePanel();
            _prjComboBoxEdit = new DevExpress.XtraEditors.ImageComboBoxEdit();
            _toolTipController = new DevExpress.Utils.ToolTipController(components);
            _refreshBtn = new DevExpress.XtraEditors.SimpleButton();
            _projectLbl = new DevExpress.XtraEditors.LabelControl();
            _dwgsTreeView = new DevExpress.XtraTreeList.TreeList();
            treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            _images = new DevExpress.Utils.ImageCollection(components);
            _dataSourceRadioGroup = new DevExpress.XtraEditors.RadioGroup();
            _repConfigTargetLbl = new DevExpress.XtraEditors.LabelControl();
            _repConfigOutputTypeLbl = new DevExpress.XtraEditors.LabelControl();
            _repConfigFilePathLbl = new DevExpress.XtraEditors.LabelControl();
            _repConfigCmbBox = new DevExpress.XtraEditors.ComboBoxEdit();
            _projectDescriptionLbl = new DevExpress.XtraEditors.LabelControl();
            _projectNameLbl = new DevExpress.XtraEditors.LabelControl();
            _barManager = new DevExpress.XtraBars.BarManager(components);
            bar2 = new DevExpress.XtraBars.Bar();
            _fileMenu = new DevExpress.XtraBars.BarSubItem();
            _settingsToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            _plantProjectSetupToolMenuItem = new DevExpress.XtraBars.BarButtonItem();
            _exitToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            _helpMenu = new DevExpress.XtraBars.BarSubItem();
            _helpToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            _activateToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            _importLicenseToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            _exportLicenseToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            _borrowLicenseToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            _returnBorrowedLicenseToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            _infoToolStripMenuItem = new DevExpress.XtraBars.BarButtonItem();
            bar3 = new DevExpress.XtraBars.Bar();
            _toolStripStatusLbl = new DevExpress.XtraBars.BarStaticItem();
            barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            _rootPanel.SuspendLayout();
            _projectDrawingsGroup.SuspendLayout();
            _projectLayout.SuspendLayout();
            _reportConfigGroup.SuspendLayout();
            _reportConfigLayout.SuspendLayout();
            _buttonsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_dataTabControl).BeginInit();
            _dataTabControl.SuspendLayout();
            _projectDataTab.SuspendLayout();
            _drawingDataTab.SuspendLayout();
            _toolbarStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)tablePanel1).BeginInit();
            tablePanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_prjComboBoxEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_dwgsTreeView).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_images).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_dataSourceRadioGroup.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_repConfigCmbBox.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_barManager).BeginInit();
            SuspendLayout();
            // 
            // _rootPanel
            // 
            _rootPanel.ColumnCount = 1;
            _rootPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _rootPanel.Controls.Add(_projectDrawingsGroup, 0, 0);
            _rootPanel.Controls.Add(_reportConfigGroup, 0, 1);
            _rootPanel.Controls.Add(_buttonsPanel, 0, 2);
            _rootPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            _rootPanel.Location = new System.Drawing.Point(0, 20);
            _rootPanel.Name = "_rootPanel";
            _rootPanel.Padding = new System.Windows.Forms.Padding(8);
            _rootPanel.RowCount = 3;
            _rootPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _rootPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _rootPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _rootPanel.Size = new System.Drawing.Size(492, 608);
            _rootPanel.TabIndex = MaxRecentlyUsedItems;
            // 
            // _projectDrawingsGroup
            // 
            _projectDrawingsGroup.Controls.Add(_projectLayout);
            _projectDrawingsGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            _projectDrawingsGroup.Margin = new System.Windows.Forms.Padding(3, 3, 3, 6);
            _projectDrawingsGroup.Name = "_projectDrawingsGroup";
            _projectDrawingsGroup.Padding = new System.Windows.Forms.Padding(7);
            _projectDrawingsGroup.TabIndex = 0;
            _projectDrawingsGroup.Text = "Project && Drawings";
            // 
            // _projectLayout
            // 
            _projectLayout.ColumnCount = 2;
            _projectLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            _projectLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _projectLayout.Controls.Add(_projectLbl, 0, 0);
            _projectLayout.SetColumnSpan(_projectLbl, 2);
            _projectLayout.Controls.Add(tablePanel1, 0, 1);
            _projectLayout.SetColumnSpan(tablePanel1, 2);
            _projectLayout.Controls.Add(_projectNameCaptionLbl, 0, 2);
            _projectLayout.Controls.Add(_projectNameLbl, 1, 2);
            _projectLayout.Controls.Add(_projectDescriptionCaptionLbl, 0, 3);
            _projectLayout.Controls.Add(_projectDescriptionLbl, 1, 3);
            _projectLayout.Controls.Add(_dataSourceRadioGroup, 0, 4);
            _projectLayout.SetColumnSpan(_dataSourceRadioGroup, 2);
            _projectLayout.Controls.Add(_dataTabControl, 0, 5);
            _projectLayout.SetColumnSpan(_dataTabControl, 2);
            _projectLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            _projectLayout.Name = "_projectLayout";
            _projectLayout.RowCount = 6;
            _projectLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _projectLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _projectLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _projectLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _projectLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _projectLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _projectLayout.TabIndex = 0;
            // 
            // _projectNameCaptionLbl
            // 
            _projectNameCaptionLbl.Location = new System.Drawing.Point(3, 3);
            _projectNameCaptionLbl.Name = "_projectNameCaptionLbl";
            _projectNameCaptionLbl.Size = new System.Drawing.Size(70, 13);
            _projectNameCaptionLbl.TabIndex = 0;
            _projectNameCaptionLbl.Text = "Project Name:";
            // 
            // _projectDescriptionCaptionLbl
            // 
            _projectDescriptionCaptionLbl.Location = new System.Drawing.Point(3, 41);
            _projectDescriptionCaptionLbl.Name = "_projectDescriptionCaptionLbl";
            _projectDescriptionCaptionLbl.Size = new System.Drawing.Size(95, 13);
            _projectDescriptionCaptionLbl.TabIndex = 0;
            _projectDescriptionCaptionLbl.Text = "Project Description:";
            // 
            // _reportConfigGroup
            // 
            _reportConfigGroup.AutoSize = true;
            _reportConfigGroup.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _reportConfigGroup.Controls.Add(_reportConfigLayout);
            _reportConfigGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            _reportConfigGroup.Margin = new System.Windows.Forms.Padding(3, 0, 3, 6);
            _reportConfigGroup.Name = "_reportConfigGroup";
            _reportConfigGroup.Padding = new System.Windows.Forms.Padding(7);
            _reportConfigGroup.TabIndex = 1;
            _reportConfigGroup.Text = "Report Configuration";
            // 
            // _reportConfigLayout
            // 
            _reportConfigLayout.AutoSize = true;
            _reportConfigLayout.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _reportConfigLayout.ColumnCount = 2;
            _reportConfigLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            _reportConfigLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _reportConfigLayout.Controls.Add(_toolbarStrip, 0, 0);
            _reportConfigLayout.SetColumnSpan(_toolbarStrip, 2);
            _reportConfigLayout.Controls.Add(_repConfigCmbBox, 0, 1);
            _reportConfigLayout.Controls.Add(_repFilePathCaptionLbl, 0, 2);
            _reportConfigLayout.SetColumnSpan(_repConfigCmbBox, 2);
            _reportConfigLayout.Controls.Add(_repConfigFilePathLbl, 1, 2);
            _reportConfigLayout.Controls.Add(_repOutputTypeCaptionLbl, 0, 3);
            _reportConfigLayout.Controls.Add(_repConfigOutputTypeLbl, 1, 3);
            _reportConfigLayout.Controls.Add(_repTargetCaptionLbl, 0, 4);
            _reportConfigLayout.Controls.Add(_repConfigTargetLbl, 1, 4);
            _reportConfigLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            _reportConfigLayout.Name = "_reportConfigLayout";
            _reportConfigLayout.RowCount = 5;
            _reportConfigLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _reportConfigLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _reportConfigLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _reportConfigLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _reportConfigLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _reportConfigLayout.TabIndex = 0;
            // 
            // _repFilePathCaptionLbl
            // 
            _repFilePathCaptionLbl.Location = new System.Drawing.Point(3, 36);
            _repFilePathCaptionLbl.Name = "_repFilePathCaptionLbl";
            _repFilePathCaptionLbl.Size = new System.Drawing.Size(45, 13);
            _repFilePathCaptionLbl.TabIndex = 0;
            _repFilePathCaptionLbl.Text = "File path:";
            // 
            // _repOutputTypeCaptionLbl
            // 
            _repOutputTypeCaptionLbl.Location = new System.Drawing.Point(3, 55);
            _repOutputTypeCaptionLbl.Name = "_repOutputTypeCaptionLbl";
            _repOutputTypeCaptionLbl.Size = new System.Drawing.Size(63, 13);
            _repOutputTypeCaptionLbl.TabIndex = 0;
            _repOutputTypeCaptionLbl.Text = "Output type:";
            // 
            // _repTargetCaptionLbl
            // 
            _repTargetCaptionLbl.Location = new System.Drawing.Point(3, 74);
            _repTargetCaptionLbl.Name = "_repTargetCaptionLbl";
            _repTargetCaptionLbl.Size = new System.Drawing.Size(37, 13);
            _repTargetCaptionLbl.TabIndex = 0;
            _repTargetCaptionLbl.Text = "Target:";
            // 
            // _buttonsPanel
            // 
            _buttonsPanel.AutoSize = true;
            _buttonsPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _buttonsPanel.Controls.Add(_printBtn);
            _buttonsPanel.Controls.Add(_previewBtn);
            _buttonsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            _buttonsPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            _buttonsPanel.Margin = new System.Windows.Forms.Padding(3);
            _buttonsPanel.Name = "_buttonsPanel";
            _buttonsPanel.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            _buttonsPanel.TabIndex = 2;
            _buttonsPanel.WrapContents = false;
            // 
            // _printBtn
            // 
            _printBtn.ImageOptions.Image = (System.Drawing.Image)resources.GetObject("_printBtn.ImageOptions.Image");
            _printBtn.Location = new System.Drawing.Point(130, 574);
            _printBtn.Name = "_printBtn";
            _printBtn.Size = new System.Drawing.Size(114, 22);
            _printBtn.StyleController = null;
            _printBtn.TabIndex = 8;
            _printBtn.Text = "&Print/Export";
            _printBtn.Click += OnPrintButton_Click;
            // 
            // _previewBtn
            // 
            _previewBtn.ImageOptions.Image = (System.Drawing.Image)resources.GetObject("_previewBtn.ImageOptions.Image");
            _previewBtn.Location = new System.Drawing.Point(12, 574);
            _previewBtn.Name = "_previewBtn";
            _previewBtn.Size = new System.Drawing.Size(114, 22);
            _previewBtn.StyleController = null;
            _previewBtn.TabIndex = 7;
            _previewBtn.Text = "Pre&view";
            _previewBtn.Click += OnPreviewButton_Click;
            // 
            // _dataTabControl
            // 
            _dataTabControl.Location = new System.Drawing.Point(0, 0);
            _dataTabControl.Name = "_dataTabControl";
            _dataTabControl.SelectedTabPage = _projectDataTab;
            _dataTabControl.Size = new System.Drawing.Size(440, 220);
            _dataTabControl.TabIndex = 0;
            _dataTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] { _projectDataTab, _drawingDataTab });
            _dataTabControl.SelectedPageChanged += OnDataTabControl_SelectedPageChanged;
            // 
            // _projectDataTab
            // 
            _projectDataTab.Name = "_projectDataTab";
            _projectDataTab.Size = new System.Drawing.Size(434, 192);
            _projectDataTab.Text = "Project Data";
            // 
            // _drawingDataTab
            // 
            _drawingDataTab.Name = "_drawingDataTab";
            _drawingDataTab.Size = new System.Drawing.Size(434, 192);
            _drawingDataTab.Text = "Drawing Data";
            _drawingDataTab.Controls.Add(_dwgsTreeView);
            _dataTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            _repConfigCmbBox.Dock = System.Windows.Forms.DockStyle.Fill;
            _projectNameLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            _projectDescriptionLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            _repConfigFilePathLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            _repConfigOutputTypeLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            _repConfigTargetLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // _toolbarStrip
            // 
            _toolbarStrip.ColumnCount = 5;
            _toolbarStrip.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _toolbarStrip.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _toolbarStrip.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _toolbarStrip.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _toolbarStrip.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _toolbarStrip.Controls.Add(_newConfigBtn, 0, 0);
            _toolbarStrip.Controls.Add(_editConfigBtn, 1, 0);
            _toolbarStrip.Controls.Add(_deleteConfigBtn, 2, 0);
            _toolbarStrip.Controls.Add(_importConfigBtn, 3, 0);
            _toolbarStrip.Dock = System.Windows.Forms.DockStyle.Fill;
            _toolbarStrip.Location = new System.Drawing.Point(MaxRecentlyUsedItems, 137);
            _toolbarStrip.Margin = new System.Windows.Forms.Padding(0);
            _toolbarStrip.Name = "_toolbarStrip";
            _toolbarStrip.RowCount = 1;
            _toolbarStrip.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _toolbarStrip.Size = new System.Drawing.Size(442, 27);
            _toolbarStrip.TabIndex = MaxRecentlyUsedItems;
            // 
            // _newConfigBtn
            // 
            _newConfigBtn.AllowFocus = false;
            _newConfigBtn.Enabled = false;
            _newConfigBtn.Location = new System.Drawing.Point(3, 3);
            _newConfigBtn.Name = "_newConfigBtn";
            _newConfigBtn.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            _newConfigBtn.Size = new System.Drawing.Size(75, 22);
            _newConfigBtn.TabIndex = 0;
            _newConfigBtn.Text = "New...";
            _newConfigBtn.Click += OnRepConfigNewButton_Click;
            // 
            // _editConfigBtn
            // 
            _editConfigBtn.AllowFocus = false;
            _editConfigBtn.Location = new System.Drawing.Point(84, 3);
            _editConfigBtn.Name = "_editConfigBtn";
            _editConfigBtn.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            _editConfigBtn.Size = new System.Drawing.Size(75, 22);
            _editConfigBtn.TabIndex = 1;
            _editConfigBtn.Text = "Edit...";
            _editConfigBtn.Click += OnRepConfigEditButton_Click;
            // 
            // _deleteConfigBtn
            // 
            _deleteConfigBtn.AllowFocus = false;
            _deleteConfigBtn.Location = new System.Drawing.Point(165, 3);
            _deleteConfigBtn.Name = "_deleteConfigBtn";
            _deleteConfigBtn.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            _deleteConfigBtn.Size = new System.Drawing.Size(75, 22);
            _deleteConfigBtn.TabIndex = 2;
            _deleteConfigBtn.Text = "Delete";
            _deleteConfigBtn.Click += OnRepConfigDeleteButton_Click;
            // 
            // _importConfigBtn
            // 
            _importConfigBtn.AllowFocus = false;
            _importConfigBtn.Enabled = false;
            _importConfigBtn.Location = new System.Drawing.Point(246, 3);
            _importConfigBtn.Name = "_importConfigBtn";
            _importConfigBtn.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            _importConfigBtn.Size = new System.Drawing.Size(75, 22);
            _importConfigBtn.TabIndex = 3;
            _importConfigBtn.Text = "Import";
            _importConfigBtn.Click += OnRepConfigImportButton_Click;
            // 
            // tablePanel1
            // 
            tablePanel1.Columns.AddRange(new DevExpress.Utils.Layout.TablePanelColumn[] { new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 100F), new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 0F) });
            tablePanel1.Controls.Add(_prjComboBoxEdit);
            tablePanel1.Controls.Add(_refreshBtn);
            tablePanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            tablePanel1.Location = new System.Drawing.Point(MaxRecentlyUsedItems, 27);
            tablePanel1.Name = "tablePanel1";
            tablePanel1.Rows.AddRange(new DevExpress.Utils.Layout.TablePanelRow[] { new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F) });
            tablePanel1.Size = new System.Drawing.Size(442, 26);
            tablePanel1.TabIndex = 9;
            // 
            // _prjComboBoxEdit
            // 
            tablePanel1.SetColumn(_prjComboBoxEdit, 0);
            _prjComboBoxEdit.Location = new System.Drawing.Point(3, 3);
            _prjComboBoxEdit.MaximumSize = new System.Drawing.Size(0, 22);
            _prjComboBoxEdit.MinimumSize = new System.Drawing.Size(0, 22);
            _prjComboBoxEdit.Name = "_prjComboBoxEdit";
            _prjComboBoxEdit.Properties.AutoComplete = false;
            _prjComboBoxEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            tablePanel1.SetRow(_prjComboBoxEdit, 0);
            _prjComboBoxEdit.Size = new System.Drawing.Size(404, 22);
            _prjComboBoxEdit.TabIndex = 0;
            _prjComboBoxEdit.ToolTipController = _toolTipController;
            _prjComboBoxEdit.SelectedValueChanged += OnProjectComboBox_SelectionChangeCommitted;
            _prjComboBoxEdit.DrawItem += OnProjectComboBox_DrawItem;
            _prjComboBoxEdit.Popup += OnPrjComboBoxEdit_Popup;
            // 
            // _toolTipController
            // 
            _toolTipController.GetActiveObjectInfo += OnToolTipController_GetActiveObjectInfo;
            // 
            // _refreshBtn
            // 
            tablePanel1.SetColumn(_refreshBtn, 1);
            _refreshBtn.Location = new System.Drawing.Point(413, 3);
            _refreshBtn.Name = "_refreshBtn";
            tablePanel1.SetRow(_refreshBtn, 0);
            _refreshBtn.Size = new System.Drawing.Size(26, 20);
            _refreshBtn.TabIndex = 8;
            _refreshBtn.Visible = false;
            _refreshBtn.Click += OnRefreshBtn_Click;
            // 
            // _projectLbl
            // 
            _projectLbl.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            _projectLbl.Appearance.Options.UseFont = true;
            _projectLbl.Location = new System.Drawing.Point(12, 12);
            _projectLbl.Name = "_projectLbl";
            _projectLbl.Size = new System.Drawing.Size(44, 13);
            _projectLbl.StyleController = null;
            _projectLbl.TabIndex = 7;
            _projectLbl.Text = "Project:";
            // 
            // _dwgsTreeView
            // 
            _dwgsTreeView.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] { treeListColumn1 });
            _dwgsTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            _dwgsTreeView.Location = new System.Drawing.Point(0, 0);
            _dwgsTreeView.Name = "_dwgsTreeView";
            _dwgsTreeView.OptionsBehavior.Editable = false;
            _dwgsTreeView.OptionsFind.AlwaysVisible = true;
            _dwgsTreeView.OptionsMenu.ShowExpandCollapseItems = true;
            _dwgsTreeView.SelectImageList = _images;
            _dwgsTreeView.Size = new System.Drawing.Size(434, 192);
            _dwgsTreeView.TabIndex = 5;
            _dwgsTreeView.ViewStyle = DevExpress.XtraTreeList.TreeListViewStyle.TreeView;
            _dwgsTreeView.AfterCheckNode += OnDwgsTreeView_AfterCheck;
            // 
            // treeListColumn1
            // 
            treeListColumn1.Caption = "treeListColumn1";
            treeListColumn1.FieldName = "treeListColumn1";
            treeListColumn1.Name = "treeListColumn1";
            treeListColumn1.Visible = true;
            treeListColumn1.VisibleIndex = 0;
            // 
            // _images
            // 
            _images.ImageStream = (DevExpress.Utils.ImageCollectionStreamer)resources.GetObject("_images.ImageStream");
            _images.Images.SetKeyName(0, "DrawingIcon.png");
            _images.Images.SetKeyName(1, "FolderIcon.png");
            _images.Images.SetKeyName(2, "Project.ico");
            // 
            // _dataSourceRadioGroup
            // 
            _dataSourceRadioGroup.Location = new System.Drawing.Point(12, 275);
            _dataSourceRadioGroup.Name = "_dataSourceRadioGroup";
            _dataSourceRadioGroup.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            _dataSourceRadioGroup.Properties.Appearance.Options.UseBackColor = true;
            _dataSourceRadioGroup.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            _dataSourceRadioGroup.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] { new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Project Data"), new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Drawing Data") });
            _dataSourceRadioGroup.Size = new System.Drawing.Size(150, 24);
            _dataSourceRadioGroup.StyleController = null;
            _dataSourceRadioGroup.TabIndex = 4;
            _dataSourceRadioGroup.SelectedIndexChanged += OnProjectDataRadioBtn_CheckedChanged;
            // 
            // _repConfigTargetLbl
            // 
            _repConfigTargetLbl.AutoEllipsis = true;
            _repConfigTargetLbl.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            _repConfigTargetLbl.Location = new System.Drawing.Point(134, 234);
            _repConfigTargetLbl.Name = "_repConfigTargetLbl";
            _repConfigTargetLbl.Size = new System.Drawing.Size(316, 13);
            _repConfigTargetLbl.StyleController = null;
            _repConfigTargetLbl.TabIndex = 1;
            _repConfigTargetLbl.Text = "N/A";
            // 
            // _repConfigOutputTypeLbl
            // 
            _repConfigOutputTypeLbl.AutoEllipsis = true;
            _repConfigOutputTypeLbl.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            _repConfigOutputTypeLbl.Location = new System.Drawing.Point(134, 217);
            _repConfigOutputTypeLbl.Name = "_repConfigOutputTypeLbl";
            _repConfigOutputTypeLbl.Size = new System.Drawing.Size(316, 13);
            _repConfigOutputTypeLbl.StyleController = null;
            _repConfigOutputTypeLbl.TabIndex = 1;
            _repConfigOutputTypeLbl.Text = "N/A";
            // 
            // _repConfigFilePathLbl
            // 
            _repConfigFilePathLbl.AutoEllipsis = true;
            _repConfigFilePathLbl.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            _repConfigFilePathLbl.Appearance.Options.UseTextOptions = true;    // Permits setting text's properties, e.g. WordWrap
            _repConfigFilePathLbl.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;    // Instruct to NOT wrap text in Label control
            _repConfigFilePathLbl.Location = new System.Drawing.Point(134, 200);
            _repConfigFilePathLbl.Name = "_repConfigFilePathLbl";
            _repConfigFilePathLbl.Size = new System.Drawing.Size(316, 13);
            _repConfigFilePathLbl.StyleController = null;
            _repConfigFilePathLbl.TabIndex = 1;
            _repConfigFilePathLbl.Text = "N/A";
            // 
            // _repConfigCmbBox
            // 
            _repConfigCmbBox.Location = new System.Drawing.Point(12, 166);
            _repConfigCmbBox.MaximumSize = new System.Drawing.Size(0, 22);
            _repConfigCmbBox.MinimumSize = new System.Drawing.Size(0, 22);
            _repConfigCmbBox.Name = "_repConfigCmbBox";
            _repConfigCmbBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            _repConfigCmbBox.Size = new System.Drawing.Size(438, 22);
            _repConfigCmbBox.StyleController = null;
            _repConfigCmbBox.TabIndex = 2;
            _repConfigCmbBox.SelectedValueChanged += OnRepConfigComboBox_SelectionChangeCommitted;
            _repConfigCmbBox.BeforePopup += OnRepConfigComboBox_DropDown;
            // 
            // _projectDescriptionLbl
            // 
            _projectDescriptionLbl.AutoEllipsis = true;
            _projectDescriptionLbl.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            _projectDescriptionLbl.Location = new System.Drawing.Point(134, 97);
            _projectDescriptionLbl.Name = "_projectDescriptionLbl";
            _projectDescriptionLbl.Size = new System.Drawing.Size(316, 13);
            _projectDescriptionLbl.StyleController = null;
            _projectDescriptionLbl.TabIndex = 1;
            _projectDescriptionLbl.Text = "N/A";
            // 
            // _projectNameLbl
            // 
            _projectNameLbl.AutoEllipsis = true;
            _projectNameLbl.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            _projectNameLbl.Location = new System.Drawing.Point(134, 63);
            _projectNameLbl.Name = "_projectNameLbl";
            _projectNameLbl.Size = new System.Drawing.Size(316, 13);
            _projectNameLbl.StyleController = null;
            _projectNameLbl.TabIndex = 1;
            _projectNameLbl.Text = "N/A";
            // 
            // _barManager
            // 
            _barManager.AllowCustomization = false;
            _barManager.AllowQuickCustomization = false;
            _barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] { bar2, bar3 });
            _barManager.DockControls.Add(barDockControlTop);
            _barManager.DockControls.Add(barDockControlBottom);
            _barManager.DockControls.Add(barDockControlLeft);
            _barManager.DockControls.Add(barDockControlRight);
            _barManager.Form = this;
            _barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] { _fileMenu, _helpMenu, _settingsToolStripMenuItem, _plantProjectSetupToolMenuItem, _exitToolStripMenuItem, _helpToolStripMenuItem, _activateToolStripMenuItem, _importLicenseToolStripMenuItem, _exportLicenseToolStripMenuItem, _borrowLicenseToolStripMenuItem, _returnBorrowedLicenseToolStripMenuItem, _infoToolStripMenuItem, _toolStripStatusLbl });
            _barManager.MainMenu = bar2;
            _barManager.MaxItemId = 14;
            _barManager.StatusBar = bar3;
            // 
            // bar2
            // 
            bar2.BarName = "Main menu";
            bar2.DockCol = 0;
            bar2.DockRow = 0;
            bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            bar2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, _fileMenu, "", false, false, true, 0), new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, _helpMenu, "", false, false, true, 0) });
            bar2.OptionsBar.AllowQuickCustomization = false;
            bar2.OptionsBar.DisableClose = true;
            bar2.OptionsBar.DisableCustomization = true;
            bar2.OptionsBar.DrawDragBorder = false;
            bar2.OptionsBar.MultiLine = true;
            bar2.OptionsBar.UseWholeRow = true;
            bar2.Text = "Main menu";
            // 
            // _fileMenu
            // 
            _fileMenu.Caption = "File";
            _fileMenu.Id = 0;
            _fileMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, _settingsToolStripMenuItem, "", false, false, true, 0), new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, _plantProjectSetupToolMenuItem, "", false, false, true, 0), new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, _exitToolStripMenuItem, "", true, false, true, 0) });
            _fileMenu.Name = "_fileMenu";
            _fileMenu.Popup += OnFileMenu_DropDownOpening;
            // 
            // _settingsToolStripMenuItem
            // 
            _settingsToolStripMenuItem.Caption = "Settings";
            _settingsToolStripMenuItem.Id = 2;
            _settingsToolStripMenuItem.Name = "_settingsToolStripMenuItem";
            _settingsToolStripMenuItem.ItemClick += OnSettingsToolStripMenuItem_Click;
            // 
            // _plantProjectSetupToolMenuItem
            // 
            _plantProjectSetupToolMenuItem.Caption = "ResXX:PlantProjectSetup";
            _plantProjectSetupToolMenuItem.Id = 13;
            _plantProjectSetupToolMenuItem.Name = "_plantProjectSetupToolMenuItem";
            _plantProjectSetupToolMenuItem.ItemClick += OnPlantProjectSetupToolMenuItem_Click;
            // 
            // _exitToolStripMenuItem
            // 
            _exitToolStripMenuItem.Caption = "Exit";
            _exitToolStripMenuItem.Id = 3;
            _exitToolStripMenuItem.Name = "_exitToolStripMenuItem";
            _exitToolStripMenuItem.ItemClick += OnExitToolStripMenuItem_Click;
            // 
            // _helpMenu
            // 
            _helpMenu.Caption = "Help";
            _helpMenu.Id = 1;
            _helpMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, _helpToolStripMenuItem, "", true, false, true, 0), new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, _activateToolStripMenuItem, "", true, false, true, 0), new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, _importLicenseToolStripMenuItem, "", false, false, true, 0), new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, _exportLicenseToolStripMenuItem, "", false, false, true, 0), new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, _borrowLicenseToolStripMenuItem, "", false, false, true, 0), new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, _returnBorrowedLicenseToolStripMenuItem, "", false, false, true, 0), new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, _infoToolStripMenuItem, "", true, false, true, 0) });
            _helpMenu.Name = "_helpMenu";
            _helpMenu.Popup += OnHelpMenu_DropDownOpening;
            // 
            // _helpToolStripMenuItem
            // 
            _helpToolStripMenuItem.Caption = "Help";
            _helpToolStripMenuItem.Id = 4;
            _helpToolStripMenuItem.Name = "_helpToolStripMenuItem";
            _helpToolStripMenuItem.ItemClick += OnHelpToolStripMenuItem_Click;
            // 
            // _activateToolStripMenuItem
            // 
            _activateToolStripMenuItem.Caption = "Activate";
            _activateToolStripMenuItem.Id = 5;
            _activateToolStripMenuItem.Name = "_activateToolStripMenuItem";
            _activateToolStripMenuItem.ItemClick += OnActivateToolStripMenuItem_Click;
            // 
            // _importLicenseToolStripMenuItem
            // 
            _importLicenseToolStripMenuItem.Caption = "Import license";
            _importLicenseToolStripMenuItem.Id = 6;
            _importLicenseToolStripMenuItem.Name = "_importLicenseToolStripMenuItem";
            _importLicenseToolStripMenuItem.ItemClick += OnImportLicenseToolStripMenuItem_Click;
            // 
            // _exportLicenseToolStripMenuItem
            // 
            _exportLicenseToolStripMenuItem.Caption = "Export license";
            _exportLicenseToolStripMenuItem.Id = 7;
            _exportLicenseToolStripMenuItem.Name = "_exportLicenseToolStripMenuItem";
            _exportLicenseToolStripMenuItem.ItemClick += OnExportLicenseToolStripMenuItem_Click;
            // 
            // _borrowLicenseToolStripMenuItem
            // 
            _borrowLicenseToolStripMenuItem.Caption = "Borrow license";
            _borrowLicenseToolStripMenuItem.Id = 8;
            _borrowLicenseToolStripMenuItem.Name = "_borrowLicenseToolStripMenuItem";
            _borrowLicenseToolStripMenuItem.ItemClick += OnBorrowLicenseToolStripMenuItem_Click;
            // 
            // _returnBorrowedLicenseToolStripMenuItem
            // 
            _returnBorrowedLicenseToolStripMenuItem.Caption = "Return borrowed license";
            _returnBorrowedLicenseToolStripMenuItem.Id = 9;
            _returnBorrowedLicenseToolStripMenuItem.Name = "_returnBorrowedLicenseToolStripMenuItem";
            _returnBorrowedLicenseToolStripMenuItem.ItemClick += OnReturnBorrowedLicenseToolStripMenuItem_Click;
            // 
            // _infoToolStripMenuItem
            // 
            _infoToolStripMenuItem.Caption = "Info";
            _infoToolStripMenuItem.Id = 11;
            _infoToolStripMenuItem.Name = "_infoToolStripMenuItem";
            _infoToolStripMenuItem.ItemClick += OnInfoToolStripMenuItem_Click;
            // 
            // bar3
            // 
            bar3.BarName = "Status bar";
            bar3.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            bar3.DockCol = 0;
            bar3.DockRow = 0;
            bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            bar3.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(_toolStripStatusLbl) });
            bar3.OptionsBar.AllowQuickCustomization = false;
            bar3.OptionsBar.DrawDragBorder = false;
            bar3.OptionsBar.UseWholeRow = true;
            bar3.Text = "Status bar";
            // 
            // _toolStripStatusLbl
            // 
            _toolStripStatusLbl.Caption = "Updates Info";
            _toolStripStatusLbl.Id = 12;
            _toolStripStatusLbl.Name = "_toolStripStatusLbl";
            _toolStripStatusLbl.ItemDoubleClick += OnToolStripStatusLbl_DoubleClick;
            // 
            // barDockControlTop
            // 
            barDockControlTop.CausesValidation = false;
            barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            barDockControlTop.Location = new System.Drawing.Point(0, 0);
            barDockControlTop.Manager = _barManager;
            barDockControlTop.Size = new System.Drawing.Size(492, 20);
            // 
            // barDockControlBottom
            // 
            barDockControlBottom.CausesValidation = false;
            barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            barDockControlBottom.Location = new System.Drawing.Point(0, 628);
            barDockControlBottom.Manager = _barManager;
            barDockControlBottom.Size = new System.Drawing.Size(492, 23);
            // 
            // barDockControlLeft
            // 
            barDockControlLeft.CausesValidation = false;
            barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            barDockControlLeft.Location = new System.Drawing.Point(0, 20);
            barDockControlLeft.Manager = _barManager;
            barDockControlLeft.Size = new System.Drawing.Size(0, 608);
            // 
            // barDockControlRight
            // 
            barDockControlRight.CausesValidation = false;
            barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            barDockControlRight.Location = new System.Drawing.Point(492, 20);
            barDockControlRight.Manager = _barManager;
            barDockControlRight.Size = new System.Drawing.Size(0, 608);
            // 
            // MainForm
            // 
            Appearance.Options.UseFont = true;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(492, 651);
            Controls.Add(_rootPanel);
            Controls.Add(barDockControlLeft);
            Controls.Add(barDockControlRight);
            Controls.Add(barDockControlBottom);
            Controls.Add(barDockControlTop);
            DoubleBuffered = true;
            Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            HelpButton = true;
            MinimumSize = new System.Drawing.Size(494, 602);
            Name = MainFormRegAlias;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "PlantReporter";
            FormClosing += OnMainForm_FormClosing;
            Load += OnMainForm_Load;
            Shown += OnMainForm_Shown;
            LocationChanged += OnMainForm_LocationChanged;
            SizeChanged += OnMainForm_SizeChanged;
            HelpRequested += OnMainForm_HelpRequested;
            HelpButtonClicked += OnMainForm_HelpButtonClicked;
            _rootPanel.ResumeLayout(false);
            _projectDrawingsGroup.ResumeLayout(false);
            _projectLayout.ResumeLayout(false);
            _reportConfigGroup.ResumeLayout(false);
            _reportConfigLayout.ResumeLayout(false);
            _buttonsPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)_dataTabControl).EndInit();
            _dataTabControl.ResumeLayout(false);
            _projectDataTab.ResumeLayout(false);
            _drawingDataTab.ResumeLayout(false);
            _toolbarStrip.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)tablePanel1).EndInit();
            tablePanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)_prjComboBoxEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_dwgsTreeView).EndInit();
            ((System.ComponentModel.ISupportInitialize)_images).EndInit();
            ((System.ComponentModel.ISupportInitialize)_dataSourceRadioGroup.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_repConfigCmbBox.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_barManager).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
