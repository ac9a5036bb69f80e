namespace FenroNor.PlantSync;

partial class MainForm
{
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.TableLayoutPanel _mainTableLayoutPanel;
    private System.Windows.Forms.TableLayoutPanel _projectLabelTableLayoutPanel;
    private DevExpress.XtraEditors.LabelControl _projectLbl;
    private DevExpress.XtraEditors.LabelControl _sourceLbl;
    private DevExpress.XtraEditors.LabelControl _projectNameAttributeLbl;
    private DevExpress.XtraEditors.LabelControl _projectDescriptionAttributeLbl;
    private DevExpress.XtraEditors.LabelControl _projectNameLbl;
    private DevExpress.XtraEditors.LabelControl _ProjectDescriptionLbl;
    private System.Windows.Forms.Panel _sourceProjectPanel;
    private DevExpress.XtraEditors.CheckEdit _templateProjectRadioBtn;
    private DevExpress.XtraEditors.CheckEdit _existingProjectRadioBtn;
    private DevExpress.XtraEditors.LabelControl _syncConfigLbl;
    private DevExpress.XtraEditors.ComboBoxEdit _syncConfigCmbBox;
    private DevExpress.XtraBars.PopupMenu _targetListPopupMenu;
    private DevExpress.XtraBars.BarButtonItem _addBarButtonItem;
    private DevExpress.XtraBars.BarSubItem _mruBarSubItem;
    private DevExpress.XtraBars.BarSubItem _addAllBarSubItem;
    private DevExpress.XtraBars.BarButtonItem _topDirBarButtonItem;
    private DevExpress.XtraBars.BarButtonItem _browseBarButtonItem;
    private DevExpress.XtraBars.BarButtonItem _removeBarButtonItem;
    private DevExpress.XtraBars.BarButtonItem _removeAllBarButtonItem;
    private DevExpress.XtraEditors.SimpleButton _syncBtn;
    private DevExpress.XtraEditors.LabelControl _targetLbl;
    private DevExpress.XtraBars.BarAndDockingController _barAndDockingController;
    private DevExpress.XtraBars.BarManager _barManager;
    private DevExpress.XtraBars.Bar _barMainMenu;
    private DevExpress.XtraBars.Bar _barStatusBar;
    private DevExpress.XtraBars.BarSubItem _bsiFile;
    private DevExpress.XtraBars.BarButtonItem _bbiSettings;
    private DevExpress.XtraBars.BarButtonItem _bbiPlantProjectSetup;
    private DevExpress.XtraBars.BarButtonItem _bbiExit;
    private DevExpress.XtraBars.BarSubItem _bsiHelp;
    private DevExpress.XtraBars.BarButtonItem _bbiHelp;
    private DevExpress.XtraBars.BarButtonItem _bbiActivate;
    private DevExpress.XtraBars.BarButtonItem _bbiImportLicense;
    private DevExpress.XtraBars.BarButtonItem _bbiExportLicense;
    private DevExpress.XtraBars.BarButtonItem _bbiBorrowLicense;
    private DevExpress.XtraBars.BarButtonItem _bbiReturnBorrowedLicense;
    private DevExpress.XtraBars.BarButtonItem _bbiInfo;
    private DevExpress.XtraBars.BarStaticItem _bsiVersionInfo;
    private DevExpress.XtraBars.BarDockControl barDockControlTop;
    private DevExpress.XtraBars.BarDockControl barDockControlBottom;
    private DevExpress.XtraBars.BarDockControl barDockControlLeft;
    private DevExpress.XtraBars.BarDockControl barDockControlRight;
    private DevExpress.Utils.WorkspaceManager _workspaceManager;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        DevExpress.Utils.Animation.PushTransition pushTransition1 = new DevExpress.Utils.Animation.PushTransition();
        _mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
        _syncConfigLbl = new DevExpress.XtraEditors.LabelControl();
        _targetLbl = new DevExpress.XtraEditors.LabelControl();
        _sourceLbl = new DevExpress.XtraEditors.LabelControl();
        _projectDescriptionAttributeLbl = new DevExpress.XtraEditors.LabelControl();
        _ProjectDescriptionLbl = new DevExpress.XtraEditors.LabelControl();
        _sourceProjectPanel = new System.Windows.Forms.Panel();
        _templateProjectRadioBtn = new DevExpress.XtraEditors.CheckEdit();
        _existingProjectRadioBtn = new DevExpress.XtraEditors.CheckEdit();
        _syncConfigCmbBox = new DevExpress.XtraEditors.ComboBoxEdit();
        _projectNameLbl = new DevExpress.XtraEditors.LabelControl();
        _projectNameAttributeLbl = new DevExpress.XtraEditors.LabelControl();
        _syncBtn = new DevExpress.XtraEditors.SimpleButton();
        _projectLabelTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
        _projectLbl = new DevExpress.XtraEditors.LabelControl();
        _barAndDockingController = new DevExpress.XtraBars.BarAndDockingController(components);
        _barManager = new DevExpress.XtraBars.BarManager(components);
        _barMainMenu = new DevExpress.XtraBars.Bar();
        _bsiFile = new DevExpress.XtraBars.BarSubItem();
        _bbiSettings = new DevExpress.XtraBars.BarButtonItem();
        _bbiPlantProjectSetup = new DevExpress.XtraBars.BarButtonItem();
        _bbiExit = new DevExpress.XtraBars.BarButtonItem();
        _bsiHelp = new DevExpress.XtraBars.BarSubItem();
        _bbiHelp = new DevExpress.XtraBars.BarButtonItem();
        _bbiActivate = new DevExpress.XtraBars.BarButtonItem();
        _bbiImportLicense = new DevExpress.XtraBars.BarButtonItem();
        _bbiExportLicense = new DevExpress.XtraBars.BarButtonItem();
        _bbiBorrowLicense = new DevExpress.XtraBars.BarButtonItem();
        _bbiReturnBorrowedLicense = new DevExpress.XtraBars.BarButtonItem();
        _bbiInfo = new DevExpress.XtraBars.BarButtonItem();
        _barStatusBar = new DevExpress.XtraBars.Bar();
        _bsiVersionInfo = new DevExpress.XtraBars.BarStaticItem();
        barDockControlTop = new DevExpress.XtraBars.BarDockControl();
        barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
        barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
        barDockControlRight = new DevExpress.XtraBars.BarDockControl();
        _workspaceManager = new DevExpress.Utils.WorkspaceManager(components);
        _mainTableLayoutPanel.SuspendLayout();
        _sourceProjectPanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)_templateCmbBox.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_templateProjectRadioBtn.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_existingProjectRadioBtn.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_projectCmbBox.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_syncConfigCmbBox.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_targetList).BeginInit();
        _projectLabelTableLayoutPanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)_barAndDockingController).BeginInit();
        ((System.ComponentModel.ISupportInitialize)_barManager).BeginInit();
        SuspendLayout();
        // 
        // _mainTableLayoutPanel
        // 
        _mainTableLayoutPanel.ColumnCount = 5;
        _mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30F));
        _mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
        _mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        _mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        _mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 15F));
        _mainTableLayoutPanel.Controls.Add(_syncConfigLbl, 0, 9);
        _mainTableLayoutPanel.Controls.Add(_targetLbl, 0, 7);
        _mainTableLayoutPanel.Controls.Add(_sourceLbl, 0, 1);
        _mainTableLayoutPanel.Controls.Add(_projectDescriptionAttributeLbl, 2, 5);
        _mainTableLayoutPanel.Controls.Add(_ProjectDescriptionLbl, 3, 5);
        _mainTableLayoutPanel.Controls.Add(_sourceProjectPanel, 1, 2);
        _mainTableLayoutPanel.Controls.Add(_syncConfigCmbBox, 2, 10);
        _mainTableLayoutPanel.Controls.Add(_targetList, 2, 8);
        _mainTableLayoutPanel.Controls.Add(_projectNameLbl, 3, 3);
        _mainTableLayoutPanel.Controls.Add(_projectNameAttributeLbl, 2, 3);
        _mainTableLayoutPanel.Controls.Add(_syncBtn, 2, 11);
        _mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        _mainTableLayoutPanel.Location = new System.Drawing.Point(0, 20);
        _mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
        _mainTableLayoutPanel.Padding = new System.Windows.Forms.Padding(0, 0, 0, 20);
        _mainTableLayoutPanel.RowCount = 13;
        _mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 19F));
        _mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 104F));
        _mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
        _mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        _mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 54F));
        _mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
        _mainTableLayoutPanel.Size = new System.Drawing.Size(642, 553);
        _mainTableLayoutPanel.TabIndex = 0;
        // 
        // _syncConfigLbl
        // 
        _syncConfigLbl.Appearance.BackColor = System.Drawing.Color.Transparent;
        _syncConfigLbl.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
        _syncConfigLbl.Appearance.Options.UseBackColor = true;
        _syncConfigLbl.Appearance.Options.UseFont = true;
        _mainTableLayoutPanel.SetColumnSpan(_syncConfigLbl, 4);
        _syncConfigLbl.Dock = System.Windows.Forms.DockStyle.Fill;
        _syncConfigLbl.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        _syncConfigLbl.Location = new System.Drawing.Point(15, 428);
        _syncConfigLbl.Margin = new System.Windows.Forms.Padding(15, 0, 3, 0);
        _syncConfigLbl.Name = "_syncConfigLbl";
        _syncConfigLbl.Size = new System.Drawing.Size(609, 13);
        _syncConfigLbl.TabIndex = 0;
        _syncConfigLbl.Text = "Sync Configuration";
        // 
        // _targetLbl
        // 
        _targetLbl.Appearance.BackColor = System.Drawing.Color.Transparent;
        _targetLbl.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
        _targetLbl.Appearance.Options.UseBackColor = true;
        _targetLbl.Appearance.Options.UseFont = true;
        _mainTableLayoutPanel.SetColumnSpan(_targetLbl, 4);
        _targetLbl.Dock = System.Windows.Forms.DockStyle.Fill;
        _targetLbl.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        _targetLbl.Location = new System.Drawing.Point(15, 199);
        _targetLbl.Margin = new System.Windows.Forms.Padding(15, 0, 3, 0);
        _targetLbl.Name = "_targetLbl";
        _targetLbl.Size = new System.Drawing.Size(609, 13);
        _targetLbl.TabIndex = 0;
        _targetLbl.Text = "Target";
        // 
        // _sourceLbl
        // 
        _sourceLbl.Appearance.BackColor = System.Drawing.Color.Transparent;
        _sourceLbl.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
        _sourceLbl.Appearance.Options.UseBackColor = true;
        _sourceLbl.Appearance.Options.UseFont = true;
        _mainTableLayoutPanel.SetColumnSpan(_sourceLbl, 4);
        _sourceLbl.Dock = System.Windows.Forms.DockStyle.Fill;
        _sourceLbl.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        _sourceLbl.Location = new System.Drawing.Point(15, 19);
        _sourceLbl.Margin = new System.Windows.Forms.Padding(15, 0, 3, 0);
        _sourceLbl.Name = "_sourceLbl";
        _sourceLbl.Size = new System.Drawing.Size(609, 13);
        _sourceLbl.TabIndex = 0;
        _sourceLbl.Text = "Source";
        // 
        // _projectDescriptionAttributeLbl
        // 
        _projectDescriptionAttributeLbl.Anchor = System.Windows.Forms.AnchorStyles.Left;
        _projectDescriptionAttributeLbl.Appearance.BackColor = System.Drawing.Color.Transparent;
        _projectDescriptionAttributeLbl.Appearance.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        _projectDescriptionAttributeLbl.Appearance.Options.UseBackColor = true;
        _projectDescriptionAttributeLbl.Appearance.Options.UseForeColor = true;
        _projectDescriptionAttributeLbl.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        _projectDescriptionAttributeLbl.Location = new System.Drawing.Point(53, 162);
        _projectDescriptionAttributeLbl.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
        _projectDescriptionAttributeLbl.Name = "_projectDescriptionAttributeLbl";
        _projectDescriptionAttributeLbl.Size = new System.Drawing.Size(94, 13);
        _projectDescriptionAttributeLbl.TabIndex = 14;
        _projectDescriptionAttributeLbl.Text = "Project Description:";
        // 
        // _ProjectDescriptionLbl
        // 
        _ProjectDescriptionLbl.Anchor = System.Windows.Forms.AnchorStyles.Left;
        _ProjectDescriptionLbl.Appearance.BackColor = System.Drawing.Color.Transparent;
        _ProjectDescriptionLbl.Appearance.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        _ProjectDescriptionLbl.Appearance.Options.UseBackColor = true;
        _ProjectDescriptionLbl.Appearance.Options.UseForeColor = true;
        _ProjectDescriptionLbl.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        _ProjectDescriptionLbl.Location = new System.Drawing.Point(153, 162);
        _ProjectDescriptionLbl.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
        _ProjectDescriptionLbl.Name = "_ProjectDescriptionLbl";
        _ProjectDescriptionLbl.Size = new System.Drawing.Size(140, 13);
        _ProjectDescriptionLbl.TabIndex = 17;
        _ProjectDescriptionLbl.Text = "Selected_Project_Description";
        // 
        // _sourceProjectPanel
        // 
        _sourceProjectPanel.BackColor = System.Drawing.Color.Transparent;
        _mainTableLayoutPanel.SetColumnSpan(_sourceProjectPanel, 3);
        _sourceProjectPanel.Controls.Add(_templateCmbBox);
        _sourceProjectPanel.Controls.Add(_templateProjectRadioBtn);
        _sourceProjectPanel.Controls.Add(_existingProjectRadioBtn);
        _sourceProjectPanel.Controls.Add(_projectCmbBox);
        _sourceProjectPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        _sourceProjectPanel.Location = new System.Drawing.Point(33, 35);
        _sourceProjectPanel.Name = "_sourceProjectPanel";
        _sourceProjectPanel.Size = new System.Drawing.Size(591, 98);
        _sourceProjectPanel.TabIndex = 0;
        // 
        // _templateCmbBox
        // 
        _templateCmbBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        _templateCmbBox.Location = new System.Drawing.Point(24, 71);
        _templateCmbBox.Margin = new System.Windows.Forms.Padding(3, 3, 84, 3);
        _templateCmbBox.Name = "_templateCmbBox";
        _templateCmbBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
        {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
        });
        _templateCmbBox.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
        _templateCmbBox.Size = new System.Drawing.Size(567, 20);
        _templateCmbBox.TabIndex = 1;
        _templateCmbBox.SelectedIndexChanged += OnTemplateCmbBox_SelectionChangeCommitted;
        // 
        // _templateProjectRadioBtn
        // 
        _templateProjectRadioBtn.Location = new System.Drawing.Point(3, 52);
        _templateProjectRadioBtn.Name = "_templateProjectRadioBtn";
        _templateProjectRadioBtn.Properties.Caption = "Project Template";
        _templateProjectRadioBtn.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
        _templateProjectRadioBtn.Properties.RadioGroupIndex = 1;
        _templateProjectRadioBtn.Size = new System.Drawing.Size(130, 19);
        _templateProjectRadioBtn.TabIndex = 13;
        _templateProjectRadioBtn.TabStop = false;
        _templateProjectRadioBtn.CheckedChanged += OnProjectTemplateRadioButton_CheckedChanged;
        // 
        // _existingProjectRadioBtn
        // 
        _existingProjectRadioBtn.EditValue = true;
        _existingProjectRadioBtn.AutoSize = true;
        _existingProjectRadioBtn.Location = new System.Drawing.Point(3, 3);
        _existingProjectRadioBtn.Name = "_existingProjectRadioBtn";
        _existingProjectRadioBtn.Properties.Caption = "Existing Project";
        _existingProjectRadioBtn.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
        _existingProjectRadioBtn.Properties.RadioGroupIndex = 1;
        _existingProjectRadioBtn.Size = new System.Drawing.Size(130, 19);
        _existingProjectRadioBtn.TabIndex = 12;
        _existingProjectRadioBtn.CheckedChanged += OnExistingProjectRadioButton_CheckedChanged;
        // 
        // _projectCmbBox
        // 
        _projectCmbBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        _projectCmbBox.Location = new System.Drawing.Point(24, 23);
        _projectCmbBox.Margin = new System.Windows.Forms.Padding(3, 3, 84, 3);
        _projectCmbBox.Name = "_projectCmbBox";
        _projectCmbBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
        {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
        });
        _projectCmbBox.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
        _projectCmbBox.Size = new System.Drawing.Size(567, 20);
        _projectCmbBox.TabIndex = 0;
        _projectCmbBox.SelectedIndexChanged += OnProjectCmbBox_SelectionChangeCommitted;
        // 
        // _syncConfigCmbBox
        // 
        _syncConfigCmbBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        _mainTableLayoutPanel.SetColumnSpan(_syncConfigCmbBox, 2);
        _syncConfigCmbBox.Location = new System.Drawing.Point(53, 444);
        _syncConfigCmbBox.Name = "_syncConfigCmbBox";
        _syncConfigCmbBox.Size = new System.Drawing.Size(571, 20);
        _syncConfigCmbBox.TabIndex = 2;
        _syncConfigCmbBox.SelectedIndexChanged += OnSyncConfigCmbBox_SelectionChangeCommitted;
        _syncConfigCmbBox.BeforePopup += OnSyncConfigCmbBox_DropDown;
        // 
        // _targetList
        // 
        _targetList.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        _mainTableLayoutPanel.SetColumnSpan(_targetList, 2);
        _targetList.Location = new System.Drawing.Point(53, 215);
        _targetList.Name = "_targetList";
        _targetList.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
        _targetList.Size = new System.Drawing.Size(571, 210);
        _targetList.TabIndex = 1;
        // 
        // _projectNameLbl
        // 
        _projectNameLbl.Anchor = System.Windows.Forms.AnchorStyles.Left;
        _projectNameLbl.Appearance.BackColor = System.Drawing.Color.Transparent;
        _projectNameLbl.Appearance.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        _projectNameLbl.Appearance.Options.UseBackColor = true;
        _projectNameLbl.Appearance.Options.UseForeColor = true;
        _projectNameLbl.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        _projectNameLbl.Location = new System.Drawing.Point(153, 146);
        _projectNameLbl.Margin = new System.Windows.Forms.Padding(3, 10, 3, 0);
        _projectNameLbl.Name = "_projectNameLbl";
        _projectNameLbl.Size = new System.Drawing.Size(114, 13);
        _projectNameLbl.TabIndex = 15;
        _projectNameLbl.Text = "Selected_Project_Name";
        // 
        // _projectNameAttributeLbl
        // 
        _projectNameAttributeLbl.Anchor = System.Windows.Forms.AnchorStyles.Left;
        _projectNameAttributeLbl.Appearance.BackColor = System.Drawing.Color.Transparent;
        _projectNameAttributeLbl.Appearance.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        _projectNameAttributeLbl.Appearance.Options.UseBackColor = true;
        _projectNameAttributeLbl.Appearance.Options.UseForeColor = true;
        _projectNameAttributeLbl.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        _projectNameAttributeLbl.Location = new System.Drawing.Point(53, 146);
        _projectNameAttributeLbl.Margin = new System.Windows.Forms.Padding(3, 10, 3, 0);
        _projectNameAttributeLbl.Name = "_projectNameAttributeLbl";
        _projectNameAttributeLbl.Size = new System.Drawing.Size(68, 13);
        _projectNameAttributeLbl.TabIndex = 12;
        _projectNameAttributeLbl.Text = "Project Name:";
        // 
        // _syncBtn
        // 
        _syncBtn.AutoSize = false;
        _mainTableLayoutPanel.SetColumnSpan(_syncBtn, 2);
        _syncBtn.Dock = System.Windows.Forms.DockStyle.Fill;
        _syncBtn.Location = new System.Drawing.Point(53, 498);
        _syncBtn.MinimumSize = new System.Drawing.Size(120, 0);
        _syncBtn.Name = "_syncBtn";
        _syncBtn.Size = new System.Drawing.Size(571, 22);
        _syncBtn.TabIndex = 0;
        _syncBtn.Text = "Synchronize";
        _syncBtn.Click += OnSyncBtn_Click;
        // 
        // _projectLabelTableLayoutPanel
        // 
        _projectLabelTableLayoutPanel.AutoSize = true;
        _projectLabelTableLayoutPanel.ColumnCount = 2;
        _projectLabelTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        _projectLabelTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        _projectLabelTableLayoutPanel.Controls.Add(_projectLbl, 0, 0);
        _projectLabelTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        _projectLabelTableLayoutPanel.Location = new System.Drawing.Point(3, 23);
        _projectLabelTableLayoutPanel.Name = "_projectLabelTableLayoutPanel";
        _projectLabelTableLayoutPanel.RowCount = 1;
        _projectLabelTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        _projectLabelTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 13F));
        _projectLabelTableLayoutPanel.Size = new System.Drawing.Size(174, 14);
        _projectLabelTableLayoutPanel.TabIndex = 1;
        // 
        // _projectLbl
        // 
        _projectLbl.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
        _projectLbl.Appearance.Options.UseFont = true;
        _projectLbl.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        _projectLbl.Location = new System.Drawing.Point(20, 0);
        _projectLbl.Margin = new System.Windows.Forms.Padding(20, 0, 3, 0);
        _projectLbl.Name = "_projectLbl";
        _projectLbl.Size = new System.Drawing.Size(40, 13);
        _projectLbl.TabIndex = 0;
        _projectLbl.Text = "Project";
        // 
        // _barManager
        // 
        _barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] { _barMainMenu, _barStatusBar });
        _barManager.Controller = _barAndDockingController;
        _barManager.DockControls.Add(barDockControlTop);
        _barManager.DockControls.Add(barDockControlBottom);
        _barManager.DockControls.Add(barDockControlLeft);
        _barManager.DockControls.Add(barDockControlRight);
        _barManager.Form = this;
        _barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[]
        {
            _bsiFile,
            _bsiHelp,
            _bbiSettings,
            _bbiPlantProjectSetup,
            _bbiExit,
            _bbiHelp,
            _bbiActivate,
            _bbiImportLicense,
            _bbiExportLicense,
            _bbiBorrowLicense,
            _bbiReturnBorrowedLicense,
            _bbiInfo,
            _bsiVersionInfo
        });
        _barManager.MainMenu = _barMainMenu;
        _barManager.MaxItemId = 26;
        _barManager.StatusBar = _barStatusBar;
        // 
        // _barMainMenu
        // 
        _barMainMenu.BarName = "Main menu";
        _barMainMenu.DockCol = 0;
        _barMainMenu.DockRow = 0;
        _barMainMenu.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
        _barMainMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[]
        {
            new DevExpress.XtraBars.LinkPersistInfo(_bsiFile, true),
            new DevExpress.XtraBars.LinkPersistInfo(_bsiHelp)
        });
        _barMainMenu.OptionsBar.AllowQuickCustomization = false;
        _barMainMenu.OptionsBar.DisableClose = true;
        _barMainMenu.OptionsBar.DisableCustomization = true;
        _barMainMenu.OptionsBar.DrawDragBorder = false;
        _barMainMenu.OptionsBar.MultiLine = true;
        _barMainMenu.OptionsBar.UseWholeRow = true;
        _barMainMenu.Text = "ResXX:Main menu";
        // 
        // _bsiFile
        // 
        _bsiFile.Caption = "ResXX:File";
        _bsiFile.Id = 12;
        _bsiFile.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[]
        {
            new DevExpress.XtraBars.LinkPersistInfo(_bbiSettings),
            new DevExpress.XtraBars.LinkPersistInfo(_bbiPlantProjectSetup),
            new DevExpress.XtraBars.LinkPersistInfo(_bbiExit, true)
        });
        _bsiFile.Name = "_bsiFile";
        // 
        // _bbiSettings
        // 
        _bbiSettings.Caption = "ResXX:Settings";
        _bbiSettings.Id = 14;
        _bbiSettings.Name = "_bbiSettings";
        _bbiSettings.ItemClick += OnSettingsToolStripMenuItem_ItemClick;
        // 
        // _bbiPlantProjectSetup
        // 
        _bbiPlantProjectSetup.Caption = "ResXX:PlantProjectSetup";
        _bbiPlantProjectSetup.Id = 15;
        _bbiPlantProjectSetup.Name = "_bbiPlantProjectSetup";
        _bbiPlantProjectSetup.ItemClick += OnPlantProjectSetupToolStripMenuItem_ItemClick;
        // 
        // _bbiExit
        // 
        _bbiExit.Caption = "ResXX:Exit";
        _bbiExit.Id = 16;
        _bbiExit.Name = "_bbiExit";
        _bbiExit.ItemClick += OnExit_ItemClick;
        // 
        // _bsiHelp
        // 
        _bsiHelp.Caption = "ResXX:Help";
        _bsiHelp.Id = 13;
        _bsiHelp.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[]
        {
            new DevExpress.XtraBars.LinkPersistInfo(_bbiHelp),
            new DevExpress.XtraBars.LinkPersistInfo(_bbiActivate, true),
            new DevExpress.XtraBars.LinkPersistInfo(_bbiImportLicense),
            new DevExpress.XtraBars.LinkPersistInfo(_bbiExportLicense),
            new DevExpress.XtraBars.LinkPersistInfo(_bbiBorrowLicense),
            new DevExpress.XtraBars.LinkPersistInfo(_bbiReturnBorrowedLicense),
            new DevExpress.XtraBars.LinkPersistInfo(_bbiInfo, true)
        });
        _bsiHelp.Name = "_bsiHelp";
        _bsiHelp.Popup += OnHelpMenu_Popup;
        // 
        // _bbiHelp
        // 
        _bbiHelp.Caption = "ResXX:Help";
        _bbiHelp.Id = 17;
        _bbiHelp.Name = "_bbiHelp";
        _bbiHelp.ItemClick += OnHelp_ItemClick;
        // 
        // _bbiActivate
        // 
        _bbiActivate.Caption = "ResXX:Activate";
        _bbiActivate.Id = 18;
        _bbiActivate.Name = "_bbiActivate";
        _bbiActivate.ItemClick += OnActivate_ItemClick;
        // 
        // _bbiImportLicense
        // 
        _bbiImportLicense.Caption = "ResXX:Import license";
        _bbiImportLicense.Id = 19;
        _bbiImportLicense.Name = "_bbiImportLicense";
        _bbiImportLicense.ItemClick += OnImportLicense_ItemClick;
        // 
        // _bbiExportLicense
        // 
        _bbiExportLicense.Caption = "ResXX:Export license";
        _bbiExportLicense.Id = 20;
        _bbiExportLicense.Name = "_bbiExportLicense";
        _bbiExportLicense.ItemClick += OnExportLicense_ItemClick;
        // 
        // _bbiBorrowLicense
        // 
        _bbiBorrowLicense.Caption = "ResXX:Borrow license";
        _bbiBorrowLicense.Id = 21;
        _bbiBorrowLicense.Name = "_bbiBorrowLicense";
        _bbiBorrowLicense.ItemClick += OnBorrowLicense_ItemClick;
        // 
        // _bbiReturnBorrowedLicense
        // 
        _bbiReturnBorrowedLicense.Caption = "ResXX:Return borrowed license";
        _bbiReturnBorrowedLicense.Id = 22;
        _bbiReturnBorrowedLicense.Name = "_bbiReturnBorrowedLicense";
        _bbiReturnBorrowedLicense.ItemClick += OnReturnBorrowedLicense_ItemClick;
        // 
        // _bbiInfo
        // 
        _bbiInfo.Caption = "ResXX:Info";
        _bbiInfo.Id = 23;
        _bbiInfo.Name = "_bbiInfo";
        _bbiInfo.ItemClick += OnInfo_ItemClick;
        // 
        // _barStatusBar
        // 
        _barStatusBar.BarName = "Status bar";
        _barStatusBar.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
        _barStatusBar.DockCol = 0;
        _barStatusBar.DockRow = 0;
        _barStatusBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
        _barStatusBar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[]
        {
            new DevExpress.XtraBars.LinkPersistInfo(_bsiVersionInfo)
        });
        _barStatusBar.OptionsBar.AllowQuickCustomization = false;
        _barStatusBar.OptionsBar.DrawDragBorder = false;
        _barStatusBar.OptionsBar.DrawSizeGrip = true;
        _barStatusBar.OptionsBar.UseWholeRow = true;
        _barStatusBar.Text = "ResXX:Status bar";
        // 
        // _bsiVersionInfo
        // 
        _bsiVersionInfo.Caption = "_bsiVersionInfo";
        _bsiVersionInfo.Id = 0;
        _bsiVersionInfo.Name = "_bsiVersionInfo";
        _bsiVersionInfo.ItemDoubleClick += OnVersionInfo_ItemDoubleClick;
        // 
        // barDockControlTop
        // 
        barDockControlTop.CausesValidation = false;
        barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
        barDockControlTop.Location = new System.Drawing.Point(0, 0);
        barDockControlTop.Manager = _barManager;
        barDockControlTop.Size = new System.Drawing.Size(642, 20);
        // 
        // barDockControlBottom
        // 
        barDockControlBottom.CausesValidation = false;
        barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
        barDockControlBottom.Location = new System.Drawing.Point(0, 573);
        barDockControlBottom.Manager = _barManager;
        barDockControlBottom.Size = new System.Drawing.Size(642, 23);
        // 
        // barDockControlLeft
        // 
        barDockControlLeft.CausesValidation = false;
        barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
        barDockControlLeft.Location = new System.Drawing.Point(0, 20);
        barDockControlLeft.Manager = _barManager;
        barDockControlLeft.Size = new System.Drawing.Size(0, 553);
        // 
        // barDockControlRight
        // 
        barDockControlRight.CausesValidation = false;
        barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
        barDockControlRight.Location = new System.Drawing.Point(642, 20);
        barDockControlRight.Manager = _barManager;
        barDockControlRight.Size = new System.Drawing.Size(0, 553);
        // 
        // _workspaceManager
        // 
        _workspaceManager.AllowTransitionAnimation = DevExpress.Utils.DefaultBoolean.False;
        _workspaceManager.SaveTargetControlSettings = true;
        _workspaceManager.TargetControl = this;
        _workspaceManager.TransitionType = pushTransition1;
        // 
        // MainForm
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(642, 596);
        Controls.Add(_mainTableLayoutPanel);
        Controls.Add(barDockControlLeft);
        Controls.Add(barDockControlRight);
        Controls.Add(barDockControlBottom);
        Controls.Add(barDockControlTop);
        DoubleBuffered = true;
        HelpButton = true;
        MinimumSize = new System.Drawing.Size(650, 628);
        Name = "MainForm";
        ShowInTaskbar = false;
        StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        Text = "PlantSync";
        FormClosing += OnMainForm_FormClosing;
        Load += OnMainForm_Load;
        Shown += OnMainForm_Shown;
        HelpRequested += OnMainForm_HelpRequested;
        HelpButtonClicked += OnMainForm_HelpButtonClicked;
        _mainTableLayoutPanel.ResumeLayout(false);
        _mainTableLayoutPanel.PerformLayout();
        _sourceProjectPanel.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)_templateCmbBox.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)_templateProjectRadioBtn.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)_existingProjectRadioBtn.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)_projectCmbBox.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)_syncConfigCmbBox.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)_targetList).EndInit();
        _projectLabelTableLayoutPanel.ResumeLayout(false);
        _projectLabelTableLayoutPanel.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)_barAndDockingController).EndInit();
        ((System.ComponentModel.ISupportInitialize)_barManager).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }

    #endregion
}
