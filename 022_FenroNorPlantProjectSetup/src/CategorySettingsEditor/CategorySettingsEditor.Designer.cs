namespace FenroNor.PlantProjectSetup.CategorySettingsEditor
{
    partial class CategorySettingsEditor
    {
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.Animation.PushTransition pushTransition1 = new DevExpress.Utils.Animation.PushTransition();
            this._buttonPanel = new System.Windows.Forms.TableLayoutPanel();
            this._okBtn = new DevExpress.XtraEditors.SimpleButton();
            this._cancelBtn = new DevExpress.XtraEditors.SimpleButton();
            this._header = new DevExpress.XtraEditors.LabelControl();
            this._description = new DevExpress.XtraEditors.LabelControl();
            this._plInfo = new DevExpress.XtraEditors.PanelControl();
            this._lpInfo = new System.Windows.Forms.TableLayoutPanel();
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._settingsPropertiesPanel = new DevExpress.XtraEditors.XtraScrollableControl();
            this._tlpSettings = new System.Windows.Forms.TableLayoutPanel();
            this._grcGeneral = new DevExpress.XtraEditors.GroupControl();
            this._tlpGeneral = new System.Windows.Forms.TableLayoutPanel();
            this._dwgTabsLbl = new DevExpress.XtraEditors.LabelControl();
            this._enableLbl = new DevExpress.XtraEditors.LabelControl();
            this._categoryEnableChkBox = new DevExpress.XtraEditors.CheckEdit();
            this._nameLbl = new DevExpress.XtraEditors.LabelControl();
            this._nameTxtEdit = new DevExpress.XtraEditors.TextEdit();
            this._catTypeLbl = new DevExpress.XtraEditors.LabelControl();
            this._categoryCmbEdit = new DevExpress.XtraEditors.ComboBoxEdit();
            this._tlpBase = new System.Windows.Forms.TableLayoutPanel();
            this._docPropertiessChkBox = new DevExpress.XtraEditors.CheckEdit();
            this._docRevisionsChkBox = new DevExpress.XtraEditors.CheckEdit();
            this._docWorkHistoryChkBox = new DevExpress.XtraEditors.CheckEdit();
            this._docDetailsChkBox = new DevExpress.XtraEditors.CheckEdit();
            this._nameTxtEdit_Info = new DevExpress.XtraEditors.SimpleButton();
            this._grpDwgSetip = new DevExpress.XtraEditors.GroupControl();
            this._tlpDwgSetup = new System.Windows.Forms.TableLayoutPanel();
            this._docPathLbl = new DevExpress.XtraEditors.LabelControl();
            this._docBackupPathTextEdit = new DevExpress.XtraEditors.ButtonEdit();
            this._docPathTextEdit_Info = new DevExpress.XtraEditors.SimpleButton();
            this._dwgFileNameExpression_Edit = new DevExpress.XtraEditors.ButtonEdit();
            this._docBackupPathTextEdit_Info = new DevExpress.XtraEditors.SimpleButton();
            this._docPathTextEdit = new DevExpress.XtraEditors.ButtonEdit();
            this._docBackupPathLbl = new DevExpress.XtraEditors.LabelControl();
            this._dwgNodeExpressionDescription_Edit = new DevExpress.XtraEditors.ButtonEdit();
            this._dwgFileName_Unique = new DevExpress.XtraEditors.CheckEdit();
            this._docPathSubfolderUse = new DevExpress.XtraEditors.CheckEdit();
            this._dwgNodeExpressionDescription_Label = new DevExpress.XtraEditors.LabelControl();
            this._dwgNodeExpressionDescription_Edit_Info = new DevExpress.XtraEditors.SimpleButton();
            this._dwgFileNameExpression_Label = new DevExpress.XtraEditors.LabelControl();
            this._dwgFileNameExpression_Edit_Info = new DevExpress.XtraEditors.SimpleButton();
            this._grpPdfDwf = new DevExpress.XtraEditors.GroupControl();
            this._tlpPdfDwf = new System.Windows.Forms.TableLayoutPanel();
            this._grpVersionRevision = new DevExpress.XtraEditors.GroupControl();
            this._tlpVersionRevision = new System.Windows.Forms.TableLayoutPanel();
            this._cbeVersionRevision_Activate = new DevExpress.XtraEditors.CheckEdit();
            this._lblVersionRevision_Select = new DevExpress.XtraEditors.LabelControl();
            this._cbeConfigurationSelector = new DevExpress.XtraEditors.ComboBoxEdit();
            this._lblRevisionTable_Select = new DevExpress.XtraEditors.LabelControl();
            this._cbeRevisionTableConfigSelector = new DevExpress.XtraEditors.ComboBoxEdit();
            this._barManager = new DevExpress.XtraBars.BarManager(this.components);
            this._barStatusBar = new DevExpress.XtraBars.Bar();
            this._bsiDialogId = new DevExpress.XtraBars.BarStaticItem();
            this._barAndDockingController = new DevExpress.XtraBars.BarAndDockingController(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this._tlpDrawingTree = new System.Windows.Forms.TableLayoutPanel();
            this._addCategoryBtn = new DevExpress.XtraEditors.SimpleButton();
            this._deleteCategoryBtn = new DevExpress.XtraEditors.SimpleButton();
            this._moveBottomCategoryBtn = new DevExpress.XtraEditors.SimpleButton();
            this._moveDownCategoryBtn = new DevExpress.XtraEditors.SimpleButton();
            this._moveUpCategoryBtn = new DevExpress.XtraEditors.SimpleButton();
            this._moveTopCategoryBtn = new DevExpress.XtraEditors.SimpleButton();
            this._categoryPanel = new DevExpress.XtraEditors.PanelControl();
            this._categoriesListBox = new DevExpress.XtraEditors.ImageListBoxControl();
            this._imageList20x20 = new System.Windows.Forms.ImageList(this.components);
            this._toolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this._docPathTextEdit_BehaviorMngr = new DevExpress.Utils.Behaviors.BehaviorManager(this.components);
            this._docBackupPathTextEdit_BehaviorMngr = new DevExpress.Utils.Behaviors.BehaviorManager(this.components);
            this._okBtnToolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this._tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this._workspaceManager = new DevExpress.Utils.WorkspaceManager(this.components);
            this._buttonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._plInfo)).BeginInit();
            this._plInfo.SuspendLayout();
            this._lpInfo.SuspendLayout();
            this._tableLayoutPanel.SuspendLayout();
            this._settingsPropertiesPanel.SuspendLayout();
            this._tlpSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._grcGeneral)).BeginInit();
            this._grcGeneral.SuspendLayout();
            this._tlpGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._categoryEnableChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._nameTxtEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._categoryCmbEdit.Properties)).BeginInit();
            this._tlpBase.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._docPropertiessChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._docRevisionsChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._docWorkHistoryChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._docDetailsChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._grpDwgSetip)).BeginInit();
            this._grpDwgSetip.SuspendLayout();
            this._tlpDwgSetup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._docBackupPathTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._dwgFileNameExpression_Edit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._docPathTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._dwgNodeExpressionDescription_Edit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._dwgFileName_Unique.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._docPathSubfolderUse.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._grpPdfDwf)).BeginInit();
            this._grpPdfDwf.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._grpVersionRevision)).BeginInit();
            this._grpVersionRevision.SuspendLayout();
            this._tlpVersionRevision.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._cbeVersionRevision_Activate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbeConfigurationSelector.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbeRevisionTableConfigSelector.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._barAndDockingController)).BeginInit();
            this._tlpDrawingTree.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._categoryPanel)).BeginInit();
            this._categoryPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._categoriesListBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._docPathTextEdit_BehaviorMngr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._docBackupPathTextEdit_BehaviorMngr)).BeginInit();
            this._tlpMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // _buttonPanel
            // 
            this._buttonPanel.AutoSize = true;
            this._buttonPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._buttonPanel.ColumnCount = 3;
            this._buttonPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._buttonPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this._buttonPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this._buttonPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._buttonPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._buttonPanel.Controls.Add(this._okBtn, 1, 0);
            this._buttonPanel.Controls.Add(this._cancelBtn, 2, 0);
            this._buttonPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._buttonPanel.Location = new System.Drawing.Point(0, 487);
            this._buttonPanel.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this._buttonPanel.Name = "_buttonPanel";
            this._buttonPanel.Padding = new System.Windows.Forms.Padding(10, 0, 10, 10);
            this._buttonPanel.RowCount = 1;
            this._buttonPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._buttonPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this._buttonPanel.Size = new System.Drawing.Size(642, 33);
            this._buttonPanel.TabIndex = 2;
            // 
            // _okBtn
            // 
            this._okBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._okBtn.Location = new System.Drawing.Point(422, 0);
            this._okBtn.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this._okBtn.MinimumSize = new System.Drawing.Size(0, 23);
            this._okBtn.Name = "_okBtn";
            this._okBtn.Size = new System.Drawing.Size(100, 23);
            this._okBtn.TabIndex = 0;
            this._okBtn.Text = "ResXX:OK";
            this._okBtn.Click += new System.EventHandler(this.OnOkBtn_Click);
            // 
            // _cancelBtn
            // 
            this._cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._cancelBtn.Location = new System.Drawing.Point(532, 0);
            this._cancelBtn.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this._cancelBtn.MinimumSize = new System.Drawing.Size(0, 23);
            this._cancelBtn.Name = "_cancelBtn";
            this._cancelBtn.Size = new System.Drawing.Size(100, 23);
            this._cancelBtn.TabIndex = 1;
            this._cancelBtn.Text = "ResXX:Cancel";
            this._cancelBtn.Click += new System.EventHandler(this.OnCancelBtn_Click);
            // 
            // _header
            // 
            this._header.Appearance.Font = new System.Drawing.Font("Tahoma", 14.25F);
            this._header.Appearance.Options.UseFont = true;
            this._header.Dock = System.Windows.Forms.DockStyle.Fill;
            this._header.Location = new System.Drawing.Point(13, 13);
            this._header.Name = "_header";
            this._header.Size = new System.Drawing.Size(612, 23);
            this._header.TabIndex = 5;
            this._header.Text = "ResXX:Setting up categories for PlantProjectManager";
            // 
            // _description
            // 
            this._description.Appearance.Options.UseTextOptions = true;
            this._description.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this._description.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this._description.Dock = System.Windows.Forms.DockStyle.Fill;
            this._description.Location = new System.Drawing.Point(10, 44);
            this._description.Margin = new System.Windows.Forms.Padding(0, 5, 0, 10);
            this._description.Name = "_description";
            this._description.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this._description.Size = new System.Drawing.Size(618, 13);
            this._description.TabIndex = 4;
            this._description.Text = "ResXX:Define categories and  select options";
            // 
            // _plInfo
            // 
            this._plInfo.Appearance.BackColor = System.Drawing.Color.White;
            this._plInfo.Appearance.Options.UseBackColor = true;
            this._plInfo.AutoSize = true;
            this._plInfo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._plInfo.Controls.Add(this._lpInfo);
            this._plInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this._plInfo.Location = new System.Drawing.Point(0, 0);
            this._plInfo.Margin = new System.Windows.Forms.Padding(0);
            this._plInfo.Name = "_plInfo";
            this._plInfo.Size = new System.Drawing.Size(642, 81);
            this._plInfo.TabIndex = 7;
            // 
            // _lpInfo
            // 
            this._lpInfo.AutoSize = true;
            this._lpInfo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._lpInfo.ColumnCount = 1;
            this._lpInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._lpInfo.Controls.Add(this._header, 0, 0);
            this._lpInfo.Controls.Add(this._description, 0, 1);
            this._lpInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lpInfo.Location = new System.Drawing.Point(2, 2);
            this._lpInfo.Margin = new System.Windows.Forms.Padding(0);
            this._lpInfo.Name = "_lpInfo";
            this._lpInfo.Padding = new System.Windows.Forms.Padding(10);
            this._lpInfo.RowCount = 2;
            this._lpInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpInfo.Size = new System.Drawing.Size(638, 77);
            this._lpInfo.TabIndex = 6;
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.AutoSize = true;
            this._tableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tableLayoutPanel.ColumnCount = 2;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30.68182F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 69.31818F));
            this._tableLayoutPanel.Controls.Add(this._settingsPropertiesPanel, 1, 0);
            this._tableLayoutPanel.Controls.Add(this._tlpDrawingTree, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._categoryPanel, 0, 1);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 81);
            this._tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 2;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(642, 398);
            this._tableLayoutPanel.TabIndex = 1;
            // 
            // _settingsPropertiesPanel
            // 
            this._settingsPropertiesPanel.Controls.Add(this._tlpSettings);
            this._settingsPropertiesPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._settingsPropertiesPanel.FireScrollEventOnMouseWheel = true;
            this._settingsPropertiesPanel.Location = new System.Drawing.Point(199, 24);
            this._settingsPropertiesPanel.Margin = new System.Windows.Forms.Padding(3, 24, 3, 3);
            this._settingsPropertiesPanel.Name = "_settingsPropertiesPanel";
            this._tableLayoutPanel.SetRowSpan(this._settingsPropertiesPanel, 2);
            this._settingsPropertiesPanel.Size = new System.Drawing.Size(440, 371);
            this._settingsPropertiesPanel.TabIndex = 2;
            // 
            // _tlpSettings
            // 
            this._tlpSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this._tlpSettings.AutoSize = true;
            this._tlpSettings.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlpSettings.ColumnCount = 3;
            this._tlpSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this._tlpSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this._tlpSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tlpSettings.Controls.Add(this._grcGeneral, 0, 0);
            this._tlpSettings.Controls.Add(this._grpDwgSetip, 0, 1);
            this._tlpSettings.Controls.Add(this._grpPdfDwf, 0, 2);
            this._tlpSettings.Controls.Add(this._grpVersionRevision, 0, 3);
            this._tlpSettings.Location = new System.Drawing.Point(8, 9);
            this._tlpSettings.Margin = new System.Windows.Forms.Padding(10, 10, 0, 10);
            this._tlpSettings.Name = "_tlpSettings";
            this._tlpSettings.RowCount = 5;
            this._tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpSettings.Size = new System.Drawing.Size(407, 525);
            this._tlpSettings.TabIndex = 1;
            // 
            // _grcGeneral
            // 
            this._grcGeneral.AutoSize = true;
            this._grcGeneral.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlpSettings.SetColumnSpan(this._grcGeneral, 2);
            this._grcGeneral.Controls.Add(this._tlpGeneral);
            this._grcGeneral.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grcGeneral.Location = new System.Drawing.Point(0, 0);
            this._grcGeneral.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this._grcGeneral.Name = "_grcGeneral";
            this._grcGeneral.Padding = new System.Windows.Forms.Padding(5);
            this._grcGeneral.Size = new System.Drawing.Size(407, 154);
            this._grcGeneral.TabIndex = 50;
            this._grcGeneral.Text = "ResXX:General";
            // 
            // _tlpGeneral
            // 
            this._tlpGeneral.AutoSize = true;
            this._tlpGeneral.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlpGeneral.ColumnCount = 3;
            this._tlpGeneral.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this._tlpGeneral.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tlpGeneral.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpGeneral.Controls.Add(this._dwgTabsLbl, 0, 3);
            this._tlpGeneral.Controls.Add(this._enableLbl, 0, 0);
            this._tlpGeneral.Controls.Add(this._categoryEnableChkBox, 2, 0);
            this._tlpGeneral.Controls.Add(this._nameLbl, 0, 1);
            this._tlpGeneral.Controls.Add(this._nameTxtEdit, 2, 1);
            this._tlpGeneral.Controls.Add(this._catTypeLbl, 0, 2);
            this._tlpGeneral.Controls.Add(this._categoryCmbEdit, 2, 2);
            this._tlpGeneral.Controls.Add(this._tlpBase, 2, 3);
            this._tlpGeneral.Controls.Add(this._nameTxtEdit_Info, 1, 1);
            this._tlpGeneral.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpGeneral.Location = new System.Drawing.Point(7, 25);
            this._tlpGeneral.Margin = new System.Windows.Forms.Padding(0);
            this._tlpGeneral.Name = "_tlpGeneral";
            this._tlpGeneral.RowCount = 5;
            this._tlpGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpGeneral.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpGeneral.Size = new System.Drawing.Size(393, 122);
            this._tlpGeneral.TabIndex = 0;
            // 
            // _dwgTabsLbl
            // 
            this._dwgTabsLbl.Appearance.Options.UseTextOptions = true;
            this._dwgTabsLbl.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this._dwgTabsLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._dwgTabsLbl.Location = new System.Drawing.Point(0, 78);
            this._dwgTabsLbl.Margin = new System.Windows.Forms.Padding(0, 0, 5, 3);
            this._dwgTabsLbl.MinimumSize = new System.Drawing.Size(0, 23);
            this._dwgTabsLbl.Name = "_dwgTabsLbl";
            this._dwgTabsLbl.Size = new System.Drawing.Size(126, 23);
            this._dwgTabsLbl.TabIndex = 4;
            this._dwgTabsLbl.Text = "ResXX:Tabs:";
            // 
            // _enableLbl
            // 
            this._enableLbl.Appearance.Options.UseTextOptions = true;
            this._enableLbl.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this._enableLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._enableLbl.Location = new System.Drawing.Point(0, 0);
            this._enableLbl.Margin = new System.Windows.Forms.Padding(0, 0, 5, 3);
            this._enableLbl.MinimumSize = new System.Drawing.Size(0, 23);
            this._enableLbl.Name = "_enableLbl";
            this._enableLbl.Size = new System.Drawing.Size(126, 23);
            this._enableLbl.TabIndex = 0;
            this._enableLbl.Text = "ResXX:Enabled:";
            // 
            // _categoryEnableChkBox
            // 
            this._categoryEnableChkBox.Location = new System.Drawing.Point(151, 0);
            this._categoryEnableChkBox.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._categoryEnableChkBox.MinimumSize = new System.Drawing.Size(0, 23);
            this._categoryEnableChkBox.Name = "_categoryEnableChkBox";
            this._categoryEnableChkBox.Properties.Caption = "ResXX:";
            this._categoryEnableChkBox.Size = new System.Drawing.Size(242, 19);
            this._categoryEnableChkBox.TabIndex = 16;
            this._categoryEnableChkBox.CheckedChanged += new System.EventHandler(this.OnCategoryEnableChkBox_CheckedChanged);
            // 
            // _nameLbl
            // 
            this._nameLbl.Appearance.Options.UseTextOptions = true;
            this._nameLbl.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this._nameLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._nameLbl.Location = new System.Drawing.Point(0, 26);
            this._nameLbl.Margin = new System.Windows.Forms.Padding(0, 0, 5, 3);
            this._nameLbl.MinimumSize = new System.Drawing.Size(0, 23);
            this._nameLbl.Name = "_nameLbl";
            this._nameLbl.Size = new System.Drawing.Size(126, 23);
            this._nameLbl.TabIndex = 0;
            this._nameLbl.Text = "ResXX:Name:";
            // 
            // _nameTxtEdit
            // 
            this._nameTxtEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this._nameTxtEdit.Location = new System.Drawing.Point(151, 26);
            this._nameTxtEdit.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._nameTxtEdit.MinimumSize = new System.Drawing.Size(0, 23);
            this._nameTxtEdit.Name = "_nameTxtEdit";
            this._nameTxtEdit.Properties.MaxLength = 256;
            this._nameTxtEdit.Size = new System.Drawing.Size(242, 20);
            toolTipTitleItem1.Text = "ResXX:Set Category Name";
            toolTipItem1.LeftIndent = 6;
            toolTipItem1.Text = "ResXX:The category name is limited to 256 chars";
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            this._nameTxtEdit.SuperTip = superToolTip1;
            this._nameTxtEdit.TabIndex = 14;
            this._nameTxtEdit.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Information;
            this._nameTxtEdit.EditValueChanged += new System.EventHandler(this.OnNameTxtEdit_EditValueChanged);
            // 
            // _catTypeLbl
            // 
            this._catTypeLbl.Appearance.Options.UseTextOptions = true;
            this._catTypeLbl.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this._catTypeLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._catTypeLbl.Location = new System.Drawing.Point(0, 52);
            this._catTypeLbl.Margin = new System.Windows.Forms.Padding(0, 0, 5, 3);
            this._catTypeLbl.MinimumSize = new System.Drawing.Size(0, 23);
            this._catTypeLbl.Name = "_catTypeLbl";
            this._catTypeLbl.Size = new System.Drawing.Size(126, 23);
            this._catTypeLbl.TabIndex = 2;
            this._catTypeLbl.Text = "ResXX:Plant 3D Category:";
            // 
            // _categoryCmbEdit
            // 
            this._categoryCmbEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this._categoryCmbEdit.Location = new System.Drawing.Point(151, 52);
            this._categoryCmbEdit.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._categoryCmbEdit.MinimumSize = new System.Drawing.Size(0, 23);
            this._categoryCmbEdit.Name = "_categoryCmbEdit";
            this._categoryCmbEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._categoryCmbEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this._categoryCmbEdit.Properties.CustomItemDisplayText += new DevExpress.XtraEditors.CustomItemDisplayTextEventHandler(this.OnCategoryCmbEdit_Properties_CustomItemDisplayText);
            this._categoryCmbEdit.Properties.CustomDisplayText += new DevExpress.XtraEditors.Controls.CustomDisplayTextEventHandler(this.OnCategoryCmbEdit_Properties_CustomDisplayText);
            this._categoryCmbEdit.Size = new System.Drawing.Size(242, 20);
            this._categoryCmbEdit.TabIndex = 15;
            this._categoryCmbEdit.SelectedIndexChanged += new System.EventHandler(this.OnCategoryCmbEdit_SelectedIndexChanged);
            // 
            // _tlpBase
            // 
            this._tlpBase.AutoSize = true;
            this._tlpBase.ColumnCount = 3;
            this._tlpBase.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpBase.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpBase.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpBase.Controls.Add(this._docPropertiessChkBox, 0, 0);
            this._tlpBase.Controls.Add(this._docRevisionsChkBox, 1, 0);
            this._tlpBase.Controls.Add(this._docWorkHistoryChkBox, 0, 1);
            this._tlpBase.Controls.Add(this._docDetailsChkBox, 1, 1);
            this._tlpBase.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpBase.Location = new System.Drawing.Point(151, 78);
            this._tlpBase.Margin = new System.Windows.Forms.Padding(0);
            this._tlpBase.Name = "_tlpBase";
            this._tlpBase.RowCount = 2;
            this._tlpGeneral.SetRowSpan(this._tlpBase, 2);
            this._tlpBase.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpBase.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpBase.Size = new System.Drawing.Size(242, 44);
            this._tlpBase.TabIndex = 27;
            // 
            // _docPropertiessChkBox
            // 
            this._docPropertiessChkBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._docPropertiessChkBox.Location = new System.Drawing.Point(0, 0);
            this._docPropertiessChkBox.Margin = new System.Windows.Forms.Padding(0, 0, 10, 3);
            this._docPropertiessChkBox.MinimumSize = new System.Drawing.Size(0, 23);
            this._docPropertiessChkBox.Name = "_docPropertiessChkBox";
            this._docPropertiessChkBox.Properties.AutoWidth = true;
            this._docPropertiessChkBox.Properties.Caption = "ResXX:Properties";
            this._docPropertiessChkBox.Size = new System.Drawing.Size(118, 23);
            this._docPropertiessChkBox.TabIndex = 16;
            this._docPropertiessChkBox.CheckedChanged += new System.EventHandler(this.OnDocPropertiesChkBox_CheckedChanged);
            // 
            // _docRevisionsChkBox
            // 
            this._docRevisionsChkBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._docRevisionsChkBox.Location = new System.Drawing.Point(128, 0);
            this._docRevisionsChkBox.Margin = new System.Windows.Forms.Padding(0, 0, 10, 3);
            this._docRevisionsChkBox.MinimumSize = new System.Drawing.Size(0, 23);
            this._docRevisionsChkBox.Name = "_docRevisionsChkBox";
            this._docRevisionsChkBox.Properties.AutoWidth = true;
            this._docRevisionsChkBox.Properties.Caption = "ResXX:Versions";
            this._docRevisionsChkBox.Size = new System.Drawing.Size(96, 23);
            this._docRevisionsChkBox.TabIndex = 17;
            this._docRevisionsChkBox.CheckedChanged += new System.EventHandler(this.OnDocVersionsChkBox_CheckedChanged);
            // 
            // _docWorkHistoryChkBox
            // 
            this._docWorkHistoryChkBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._docWorkHistoryChkBox.Location = new System.Drawing.Point(0, 22);
            this._docWorkHistoryChkBox.Margin = new System.Windows.Forms.Padding(0, 0, 10, 3);
            this._docWorkHistoryChkBox.MinimumSize = new System.Drawing.Size(0, 23);
            this._docWorkHistoryChkBox.Name = "_docWorkHistoryChkBox";
            this._docWorkHistoryChkBox.Properties.AutoWidth = true;
            this._docWorkHistoryChkBox.Properties.Caption = "ResXX:Work History";
            this._docWorkHistoryChkBox.Size = new System.Drawing.Size(118, 23);
            this._docWorkHistoryChkBox.TabIndex = 18;
            this._docWorkHistoryChkBox.CheckedChanged += new System.EventHandler(this.OnDocWorkHistoryChkBox_CheckedChanged);
            // 
            // _docDetailsChkBox
            // 
            this._docDetailsChkBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._docDetailsChkBox.Location = new System.Drawing.Point(128, 22);
            this._docDetailsChkBox.Margin = new System.Windows.Forms.Padding(0, 0, 10, 3);
            this._docDetailsChkBox.MinimumSize = new System.Drawing.Size(0, 23);
            this._docDetailsChkBox.Name = "_docDetailsChkBox";
            this._docDetailsChkBox.Properties.AutoWidth = true;
            this._docDetailsChkBox.Properties.Caption = "ResXX:Details";
            this._docDetailsChkBox.Size = new System.Drawing.Size(96, 23);
            this._docDetailsChkBox.TabIndex = 16;
            this._docDetailsChkBox.CheckedChanged += new System.EventHandler(this.OnDocDetailsChkBox_CheckedChanged);
            // 
            // _nameTxtEdit_Info
            // 
            this._nameTxtEdit_Info.Appearance.BackColor = System.Drawing.Color.Transparent;
            this._nameTxtEdit_Info.Appearance.Options.UseBackColor = true;
            this._nameTxtEdit_Info.AppearanceDisabled.BackColor = System.Drawing.Color.Transparent;
            this._nameTxtEdit_Info.AppearanceDisabled.Options.UseBackColor = true;
            this._nameTxtEdit_Info.AppearanceHovered.BackColor = System.Drawing.Color.Transparent;
            this._nameTxtEdit_Info.AppearanceHovered.Options.UseBackColor = true;
            this._nameTxtEdit_Info.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this._nameTxtEdit_Info.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._nameTxtEdit_Info.Dock = System.Windows.Forms.DockStyle.Fill;
            this._nameTxtEdit_Info.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this._nameTxtEdit_Info.Location = new System.Drawing.Point(131, 26);
            this._nameTxtEdit_Info.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._nameTxtEdit_Info.Name = "_nameTxtEdit_Info";
            this._nameTxtEdit_Info.Size = new System.Drawing.Size(20, 23);
            this._nameTxtEdit_Info.TabIndex = 37;
            this._nameTxtEdit_Info.Visible = false;
            // 
            // _grpDwgSetip
            // 
            this._grpDwgSetip.AutoSize = true;
            this._grpDwgSetip.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlpSettings.SetColumnSpan(this._grpDwgSetip, 2);
            this._grpDwgSetip.Controls.Add(this._tlpDwgSetup);
            this._grpDwgSetip.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grpDwgSetip.Location = new System.Drawing.Point(0, 159);
            this._grpDwgSetip.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this._grpDwgSetip.Name = "_grpDwgSetip";
            this._grpDwgSetip.Padding = new System.Windows.Forms.Padding(5);
            this._grpDwgSetip.Size = new System.Drawing.Size(407, 187);
            this._grpDwgSetip.TabIndex = 51;
            this._grpDwgSetip.Text = "ResXX:DWG Setup";
            // 
            // _tlpDwgSetup
            // 
            this._tlpDwgSetup.AutoSize = true;
            this._tlpDwgSetup.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlpDwgSetup.ColumnCount = 3;
            this._tlpDwgSetup.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this._tlpDwgSetup.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tlpDwgSetup.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpDwgSetup.Controls.Add(this._docPathLbl, 0, 0);
            this._tlpDwgSetup.Controls.Add(this._docBackupPathTextEdit, 2, 5);
            this._tlpDwgSetup.Controls.Add(this._docPathTextEdit_Info, 1, 0);
            this._tlpDwgSetup.Controls.Add(this._dwgFileNameExpression_Edit, 2, 3);
            this._tlpDwgSetup.Controls.Add(this._docBackupPathTextEdit_Info, 1, 5);
            this._tlpDwgSetup.Controls.Add(this._docPathTextEdit, 2, 0);
            this._tlpDwgSetup.Controls.Add(this._docBackupPathLbl, 0, 5);
            this._tlpDwgSetup.Controls.Add(this._dwgNodeExpressionDescription_Edit, 2, 2);
            this._tlpDwgSetup.Controls.Add(this._dwgFileName_Unique, 2, 4);
            this._tlpDwgSetup.Controls.Add(this._docPathSubfolderUse, 2, 1);
            this._tlpDwgSetup.Controls.Add(this._dwgNodeExpressionDescription_Label, 0, 2);
            this._tlpDwgSetup.Controls.Add(this._dwgNodeExpressionDescription_Edit_Info, 1, 2);
            this._tlpDwgSetup.Controls.Add(this._dwgFileNameExpression_Label, 0, 3);
            this._tlpDwgSetup.Controls.Add(this._dwgFileNameExpression_Edit_Info, 1, 3);
            this._tlpDwgSetup.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpDwgSetup.Location = new System.Drawing.Point(7, 25);
            this._tlpDwgSetup.Margin = new System.Windows.Forms.Padding(0);
            this._tlpDwgSetup.Name = "_tlpDwgSetup";
            this._tlpDwgSetup.RowCount = 6;
            this._tlpDwgSetup.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpDwgSetup.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpDwgSetup.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpDwgSetup.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpDwgSetup.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpDwgSetup.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpDwgSetup.Size = new System.Drawing.Size(393, 155);
            this._tlpDwgSetup.TabIndex = 0;
            // 
            // _docPathLbl
            // 
            this._docPathLbl.Appearance.Options.UseTextOptions = true;
            this._docPathLbl.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this._docPathLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._docPathLbl.Location = new System.Drawing.Point(0, 0);
            this._docPathLbl.Margin = new System.Windows.Forms.Padding(0, 0, 5, 3);
            this._docPathLbl.MinimumSize = new System.Drawing.Size(0, 23);
            this._docPathLbl.Name = "_docPathLbl";
            this._docPathLbl.Size = new System.Drawing.Size(136, 23);
            this._docPathLbl.TabIndex = 7;
            this._docPathLbl.Text = "ResXX:Document Path:";
            // 
            // _docBackupPathTextEdit
            // 
            this._docBackupPathTextEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this._docBackupPathTextEdit.EditValue = "ResXX:Set Backup Path";
            this._docBackupPathTextEdit.Location = new System.Drawing.Point(161, 132);
            this._docBackupPathTextEdit.Margin = new System.Windows.Forms.Padding(0);
            this._docBackupPathTextEdit.MinimumSize = new System.Drawing.Size(0, 23);
            this._docBackupPathTextEdit.Name = "_docBackupPathTextEdit";
            this._docBackupPathTextEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this._docBackupPathTextEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this._docBackupPathTextEdit.Properties.NullText = "ResXX:Set Backup Path";
            this._docBackupPathTextEdit.Properties.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.OnDocBackupPathTextEdit_Properties_ButtonClick);
            this._docBackupPathTextEdit.Size = new System.Drawing.Size(232, 20);
            this._docBackupPathTextEdit.TabIndex = 19;
            this._docBackupPathTextEdit.TextChanged += new System.EventHandler(this.OnDocBackupPathTextEdit_TextChanged);
            this._docBackupPathTextEdit.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnDocBackupPathTextEdit_DragDrop);
            this._docBackupPathTextEdit.DragOver += new System.Windows.Forms.DragEventHandler(this.OnDocBackupPathTextEdit_DragOver);
            // 
            // _docPathTextEdit_Info
            // 
            this._docPathTextEdit_Info.Appearance.BackColor = System.Drawing.Color.Transparent;
            this._docPathTextEdit_Info.Appearance.Options.UseBackColor = true;
            this._docPathTextEdit_Info.AppearanceDisabled.BackColor = System.Drawing.Color.Transparent;
            this._docPathTextEdit_Info.AppearanceDisabled.Options.UseBackColor = true;
            this._docPathTextEdit_Info.AppearanceHovered.BackColor = System.Drawing.Color.Transparent;
            this._docPathTextEdit_Info.AppearanceHovered.Options.UseBackColor = true;
            this._docPathTextEdit_Info.AppearancePressed.BackColor = System.Drawing.Color.Transparent;
            this._docPathTextEdit_Info.AppearancePressed.Options.UseBackColor = true;
            this._docPathTextEdit_Info.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this._docPathTextEdit_Info.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._docPathTextEdit_Info.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this._docPathTextEdit_Info.Location = new System.Drawing.Point(141, 0);
            this._docPathTextEdit_Info.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._docPathTextEdit_Info.Name = "_docPathTextEdit_Info";
            this._docPathTextEdit_Info.Size = new System.Drawing.Size(14, 23);
            this._docPathTextEdit_Info.TabIndex = 35;
            this._docPathTextEdit_Info.Visible = false;
            // 
            // _dwgFileNameExpression_Edit
            // 
            this._dwgFileNameExpression_Edit.Dock = System.Windows.Forms.DockStyle.Fill;
            this._dwgFileNameExpression_Edit.EditValue = "ResXX:";
            this._dwgFileNameExpression_Edit.Location = new System.Drawing.Point(161, 79);
            this._dwgFileNameExpression_Edit.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._dwgFileNameExpression_Edit.MinimumSize = new System.Drawing.Size(0, 23);
            this._dwgFileNameExpression_Edit.Name = "_dwgFileNameExpression_Edit";
            this._dwgFileNameExpression_Edit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this._dwgFileNameExpression_Edit.Properties.ReadOnly = true;
            this._dwgFileNameExpression_Edit.Properties.ValidateOnEnterKey = true;
            this._dwgFileNameExpression_Edit.Properties.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.OnDwgFileNameExpression_Edit_Properties_ButtonClick);
            this._dwgFileNameExpression_Edit.Size = new System.Drawing.Size(232, 20);
            this._dwgFileNameExpression_Edit.TabIndex = 31;
            // 
            // _docBackupPathTextEdit_Info
            // 
            this._docBackupPathTextEdit_Info.Appearance.BackColor = System.Drawing.Color.Transparent;
            this._docBackupPathTextEdit_Info.Appearance.Options.UseBackColor = true;
            this._docBackupPathTextEdit_Info.AppearanceDisabled.BackColor = System.Drawing.Color.Transparent;
            this._docBackupPathTextEdit_Info.AppearanceDisabled.Options.UseBackColor = true;
            this._docBackupPathTextEdit_Info.AppearanceHovered.BackColor = System.Drawing.Color.Transparent;
            this._docBackupPathTextEdit_Info.AppearanceHovered.Options.UseBackColor = true;
            this._docBackupPathTextEdit_Info.AppearancePressed.BackColor = System.Drawing.Color.Transparent;
            this._docBackupPathTextEdit_Info.AppearancePressed.Options.UseBackColor = true;
            this._docBackupPathTextEdit_Info.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this._docBackupPathTextEdit_Info.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._docBackupPathTextEdit_Info.Dock = System.Windows.Forms.DockStyle.Fill;
            this._docBackupPathTextEdit_Info.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this._docBackupPathTextEdit_Info.Location = new System.Drawing.Point(141, 132);
            this._docBackupPathTextEdit_Info.Margin = new System.Windows.Forms.Padding(0);
            this._docBackupPathTextEdit_Info.Name = "_docBackupPathTextEdit_Info";
            this._docBackupPathTextEdit_Info.Size = new System.Drawing.Size(20, 23);
            this._docBackupPathTextEdit_Info.TabIndex = 43;
            this._docBackupPathTextEdit_Info.Visible = false;
            // 
            // _docPathTextEdit
            // 
            this._docPathTextEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this._docPathTextEdit.Location = new System.Drawing.Point(161, 0);
            this._docPathTextEdit.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._docPathTextEdit.MinimumSize = new System.Drawing.Size(0, 23);
            this._docPathTextEdit.Name = "_docPathTextEdit";
            this._docPathTextEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this._docPathTextEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this._docPathTextEdit.Properties.NullText = "ResXX:Set Document Path";
            this._docPathTextEdit.Size = new System.Drawing.Size(232, 20);
            this._docPathTextEdit.TabIndex = 19;
            this._docPathTextEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.OnDocPathTextEdit_ButtonClick);
            this._docPathTextEdit.TextChanged += new System.EventHandler(this.OnDocPathTextEdit_TextChanged);
            this._docPathTextEdit.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnDocPathTextEdit_DragDrop);
            this._docPathTextEdit.DragOver += new System.Windows.Forms.DragEventHandler(this.OnDocPathTextEdit_DragOver);
            // 
            // _docBackupPathLbl
            // 
            this._docBackupPathLbl.Appearance.Options.UseTextOptions = true;
            this._docBackupPathLbl.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this._docBackupPathLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._docBackupPathLbl.Location = new System.Drawing.Point(0, 132);
            this._docBackupPathLbl.Margin = new System.Windows.Forms.Padding(0);
            this._docBackupPathLbl.Name = "_docBackupPathLbl";
            this._docBackupPathLbl.Size = new System.Drawing.Size(141, 23);
            this._docBackupPathLbl.TabIndex = 42;
            this._docBackupPathLbl.Text = "ResXX:Backup Path:";
            // 
            // _dwgNodeExpressionDescription_Edit
            // 
            this._dwgNodeExpressionDescription_Edit.Dock = System.Windows.Forms.DockStyle.Fill;
            this._dwgNodeExpressionDescription_Edit.EditValue = "ResXX:";
            this._dwgNodeExpressionDescription_Edit.Location = new System.Drawing.Point(161, 50);
            this._dwgNodeExpressionDescription_Edit.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._dwgNodeExpressionDescription_Edit.MinimumSize = new System.Drawing.Size(0, 23);
            this._dwgNodeExpressionDescription_Edit.Name = "_dwgNodeExpressionDescription_Edit";
            this._dwgNodeExpressionDescription_Edit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this._dwgNodeExpressionDescription_Edit.Properties.ReadOnly = true;
            this._dwgNodeExpressionDescription_Edit.Properties.ValidateOnEnterKey = true;
            this._dwgNodeExpressionDescription_Edit.Properties.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.OnDocNodeExpressionDescription_Edit_Properties_ButtonClick);
            this._dwgNodeExpressionDescription_Edit.Size = new System.Drawing.Size(232, 20);
            this._dwgNodeExpressionDescription_Edit.TabIndex = 29;
            this._dwgNodeExpressionDescription_Edit.TextChanged += new System.EventHandler(this.OnDocPathTextEdit_TextChanged);
            // 
            // _dwgFileName_Unique
            // 
            this._dwgFileName_Unique.Dock = System.Windows.Forms.DockStyle.Fill;
            this._dwgFileName_Unique.Location = new System.Drawing.Point(161, 108);
            this._dwgFileName_Unique.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this._dwgFileName_Unique.Name = "_dwgFileName_Unique";
            this._dwgFileName_Unique.Properties.AutoWidth = true;
            this._dwgFileName_Unique.Properties.Caption = "ResXX:File name must be unique in sub-folders too";
            this._dwgFileName_Unique.Size = new System.Drawing.Size(232, 19);
            this._dwgFileName_Unique.TabIndex = 41;
            this._dwgFileName_Unique.CheckedChanged += new System.EventHandler(this.OnDwgFileName_Unique_CheckedChanged);
            // 
            // _docPathSubfolderUse
            // 
            this._docPathSubfolderUse.Dock = System.Windows.Forms.DockStyle.Fill;
            this._docPathSubfolderUse.Location = new System.Drawing.Point(161, 26);
            this._docPathSubfolderUse.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this._docPathSubfolderUse.MinimumSize = new System.Drawing.Size(0, 23);
            this._docPathSubfolderUse.Name = "_docPathSubfolderUse";
            this._docPathSubfolderUse.Properties.AutoWidth = true;
            this._docPathSubfolderUse.Properties.Caption = "ResXX:Use sub-folders";
            this._docPathSubfolderUse.Size = new System.Drawing.Size(232, 23);
            this._docPathSubfolderUse.TabIndex = 31;
            this._docPathSubfolderUse.CheckedChanged += new System.EventHandler(this.OnDocPathSubfolderUseChkBox_CheckedChanged);
            // 
            // _dwgNodeExpressionDescription_Label
            // 
            this._dwgNodeExpressionDescription_Label.Appearance.Options.UseTextOptions = true;
            this._dwgNodeExpressionDescription_Label.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this._dwgNodeExpressionDescription_Label.Dock = System.Windows.Forms.DockStyle.Fill;
            this._dwgNodeExpressionDescription_Label.Location = new System.Drawing.Point(0, 50);
            this._dwgNodeExpressionDescription_Label.Margin = new System.Windows.Forms.Padding(0, 0, 5, 3);
            this._dwgNodeExpressionDescription_Label.MinimumSize = new System.Drawing.Size(0, 23);
            this._dwgNodeExpressionDescription_Label.Name = "_dwgNodeExpressionDescription_Label";
            this._dwgNodeExpressionDescription_Label.Size = new System.Drawing.Size(136, 26);
            this._dwgNodeExpressionDescription_Label.TabIndex = 8;
            this._dwgNodeExpressionDescription_Label.Text = "ResXX:Document node text:";
            // 
            // _dwgNodeExpressionDescription_Edit_Info
            // 
            this._dwgNodeExpressionDescription_Edit_Info.Appearance.BackColor = System.Drawing.Color.Transparent;
            this._dwgNodeExpressionDescription_Edit_Info.Appearance.Options.UseBackColor = true;
            this._dwgNodeExpressionDescription_Edit_Info.AppearanceDisabled.BackColor = System.Drawing.Color.Transparent;
            this._dwgNodeExpressionDescription_Edit_Info.AppearanceDisabled.Options.UseBackColor = true;
            this._dwgNodeExpressionDescription_Edit_Info.AppearanceHovered.BackColor = System.Drawing.Color.Transparent;
            this._dwgNodeExpressionDescription_Edit_Info.AppearanceHovered.Options.UseBackColor = true;
            this._dwgNodeExpressionDescription_Edit_Info.AppearancePressed.BackColor = System.Drawing.Color.Transparent;
            this._dwgNodeExpressionDescription_Edit_Info.AppearancePressed.Options.UseBackColor = true;
            this._dwgNodeExpressionDescription_Edit_Info.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this._dwgNodeExpressionDescription_Edit_Info.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._dwgNodeExpressionDescription_Edit_Info.Dock = System.Windows.Forms.DockStyle.Fill;
            this._dwgNodeExpressionDescription_Edit_Info.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this._dwgNodeExpressionDescription_Edit_Info.Location = new System.Drawing.Point(141, 50);
            this._dwgNodeExpressionDescription_Edit_Info.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._dwgNodeExpressionDescription_Edit_Info.Name = "_dwgNodeExpressionDescription_Edit_Info";
            this._dwgNodeExpressionDescription_Edit_Info.Size = new System.Drawing.Size(20, 26);
            this._dwgNodeExpressionDescription_Edit_Info.TabIndex = 34;
            this._dwgNodeExpressionDescription_Edit_Info.Visible = false;
            // 
            // _dwgFileNameExpression_Label
            // 
            this._dwgFileNameExpression_Label.Appearance.Options.UseTextOptions = true;
            this._dwgFileNameExpression_Label.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this._dwgFileNameExpression_Label.Dock = System.Windows.Forms.DockStyle.Fill;
            this._dwgFileNameExpression_Label.Location = new System.Drawing.Point(0, 79);
            this._dwgFileNameExpression_Label.Margin = new System.Windows.Forms.Padding(0, 0, 5, 3);
            this._dwgFileNameExpression_Label.MinimumSize = new System.Drawing.Size(0, 23);
            this._dwgFileNameExpression_Label.Name = "_dwgFileNameExpression_Label";
            this._dwgFileNameExpression_Label.Size = new System.Drawing.Size(136, 26);
            this._dwgFileNameExpression_Label.TabIndex = 38;
            this._dwgFileNameExpression_Label.Text = "ResXX:File Name Format:";
            // 
            // _dwgFileNameExpression_Edit_Info
            // 
            this._dwgFileNameExpression_Edit_Info.Appearance.BackColor = System.Drawing.Color.Transparent;
            this._dwgFileNameExpression_Edit_Info.Appearance.Options.UseBackColor = true;
            this._dwgFileNameExpression_Edit_Info.AppearanceDisabled.BackColor = System.Drawing.Color.Transparent;
            this._dwgFileNameExpression_Edit_Info.AppearanceDisabled.Options.UseBackColor = true;
            this._dwgFileNameExpression_Edit_Info.AppearanceHovered.BackColor = System.Drawing.Color.Transparent;
            this._dwgFileNameExpression_Edit_Info.AppearanceHovered.Options.UseBackColor = true;
            this._dwgFileNameExpression_Edit_Info.AppearancePressed.BackColor = System.Drawing.Color.Transparent;
            this._dwgFileNameExpression_Edit_Info.AppearancePressed.Options.UseBackColor = true;
            this._dwgFileNameExpression_Edit_Info.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this._dwgFileNameExpression_Edit_Info.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._dwgFileNameExpression_Edit_Info.Dock = System.Windows.Forms.DockStyle.Fill;
            this._dwgFileNameExpression_Edit_Info.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this._dwgFileNameExpression_Edit_Info.Location = new System.Drawing.Point(141, 79);
            this._dwgFileNameExpression_Edit_Info.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._dwgFileNameExpression_Edit_Info.Name = "_dwgFileNameExpression_Edit_Info";
            this._dwgFileNameExpression_Edit_Info.Size = new System.Drawing.Size(20, 26);
            this._dwgFileNameExpression_Edit_Info.TabIndex = 39;
            this._dwgFileNameExpression_Edit_Info.Visible = false;
            // 
            // _grpPdfDwf
            // 
            this._grpPdfDwf.AutoSize = true;
            this._grpPdfDwf.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlpSettings.SetColumnSpan(this._grpPdfDwf, 2);
            this._grpPdfDwf.Controls.Add(this._tlpPdfDwf);
            this._grpPdfDwf.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grpPdfDwf.Location = new System.Drawing.Point(0, 351);
            this._grpPdfDwf.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this._grpPdfDwf.Name = "_grpPdfDwf";
            this._grpPdfDwf.Padding = new System.Windows.Forms.Padding(5);
            this._grpPdfDwf.Size = new System.Drawing.Size(407, 92);
            this._grpPdfDwf.TabIndex = 52;
            this._grpPdfDwf.Text = "ResXX:PDF/DWF Setup";
            // 
            // _tlpPdfDwf
            // 
            this._tlpPdfDwf.AutoSize = true;
            this._tlpPdfDwf.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlpPdfDwf.ColumnCount = 2;
            this._tlpPdfDwf.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._tlpPdfDwf.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._tlpPdfDwf.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpPdfDwf.Location = new System.Drawing.Point(7, 25);
            this._tlpPdfDwf.Margin = new System.Windows.Forms.Padding(0);
            this._tlpPdfDwf.Name = "_tlpPdfDwf";
            this._tlpPdfDwf.RowCount = 3;
            this._tlpPdfDwf.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tlpPdfDwf.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tlpPdfDwf.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tlpPdfDwf.Size = new System.Drawing.Size(393, 60);
            this._tlpPdfDwf.TabIndex = 0;
            // 
            // _grpVersionRevision
            // 
            this._grpVersionRevision.AutoSize = true;
            this._grpVersionRevision.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlpSettings.SetColumnSpan(this._grpVersionRevision, 2);
            this._grpVersionRevision.Controls.Add(this._tlpVersionRevision);
            this._grpVersionRevision.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grpVersionRevision.Location = new System.Drawing.Point(0, 448);
            this._grpVersionRevision.Margin = new System.Windows.Forms.Padding(0);
            this._grpVersionRevision.Name = "_grpVersionRevision";
            this._grpVersionRevision.Padding = new System.Windows.Forms.Padding(5);
            this._grpVersionRevision.Size = new System.Drawing.Size(407, 77);
            this._grpVersionRevision.TabIndex = 53;
            this._grpVersionRevision.Text = "ResXX:Version/Revision";
            // 
            // _tlpVersionRevision
            // 
            this._tlpVersionRevision.AutoSize = true;
            this._tlpVersionRevision.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlpVersionRevision.ColumnCount = 2;
            this._tlpVersionRevision.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this._tlpVersionRevision.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpVersionRevision.Controls.Add(this._cbeVersionRevision_Activate, 1, 0);
            this._tlpVersionRevision.Controls.Add(this._lblVersionRevision_Select, 0, 1);
            this._tlpVersionRevision.Controls.Add(this._cbeConfigurationSelector, 1, 1);
            this._tlpVersionRevision.Controls.Add(this._lblRevisionTable_Select, 0, 2);
            this._tlpVersionRevision.Controls.Add(this._cbeRevisionTableConfigSelector, 1, 2);
            this._tlpVersionRevision.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpVersionRevision.Location = new System.Drawing.Point(7, 25);
            this._tlpVersionRevision.Margin = new System.Windows.Forms.Padding(0);
            this._tlpVersionRevision.Name = "_tlpVersionRevision";
            this._tlpVersionRevision.RowCount = 3;
            this._tlpVersionRevision.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpVersionRevision.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpVersionRevision.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpVersionRevision.Size = new System.Drawing.Size(393, 45);
            this._tlpVersionRevision.TabIndex = 0;
            // 
            // _cbeVersionRevision_Activate
            // 
            this._cbeVersionRevision_Activate.Dock = System.Windows.Forms.DockStyle.Fill;
            this._cbeVersionRevision_Activate.Location = new System.Drawing.Point(139, 0);
            this._cbeVersionRevision_Activate.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._cbeVersionRevision_Activate.MinimumSize = new System.Drawing.Size(0, 23);
            this._cbeVersionRevision_Activate.Name = "_cbeVersionRevision_Activate";
            this._cbeVersionRevision_Activate.Properties.AutoWidth = true;
            this._cbeVersionRevision_Activate.Properties.Caption = "ResXX:Activate Version/Revision";
            this._cbeVersionRevision_Activate.Size = new System.Drawing.Size(254, 23);
            this._cbeVersionRevision_Activate.TabIndex = 46;
            // 
            // _lblVersionRevision_Select
            // 
            this._lblVersionRevision_Select.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblVersionRevision_Select.Location = new System.Drawing.Point(3, 25);
            this._lblVersionRevision_Select.Name = "_lblVersionRevision_Select";
            this._lblVersionRevision_Select.Size = new System.Drawing.Size(133, 17);
            this._lblVersionRevision_Select.TabIndex = 49;
            this._lblVersionRevision_Select.Text = "ResXX:Configuration Name:";
            // 
            // _cbeConfigurationSelector
            // 
            this._cbeConfigurationSelector.Dock = System.Windows.Forms.DockStyle.Fill;
            this._cbeConfigurationSelector.Location = new System.Drawing.Point(139, 22);
            this._cbeConfigurationSelector.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._cbeConfigurationSelector.MenuManager = this._barManager;
            this._cbeConfigurationSelector.Name = "_cbeConfigurationSelector";
            this._cbeConfigurationSelector.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._cbeConfigurationSelector.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this._cbeConfigurationSelector.Size = new System.Drawing.Size(254, 20);
            this._cbeConfigurationSelector.TabIndex = 50;
            // 
            // _lblRevisionTable_Select
            // 
            this._lblRevisionTable_Select.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblRevisionTable_Select.Name = "_lblRevisionTable_Select";
            this._lblRevisionTable_Select.Size = new System.Drawing.Size(133, 17);
            this._lblRevisionTable_Select.TabIndex = 51;
            this._lblRevisionTable_Select.Text = "ResXX:Revision Table Configuration:";
            // 
            // _cbeRevisionTableConfigSelector
            // 
            this._cbeRevisionTableConfigSelector.Dock = System.Windows.Forms.DockStyle.Fill;
            this._cbeRevisionTableConfigSelector.Location = new System.Drawing.Point(139, 47);
            this._cbeRevisionTableConfigSelector.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._cbeRevisionTableConfigSelector.MenuManager = this._barManager;
            this._cbeRevisionTableConfigSelector.Name = "_cbeRevisionTableConfigSelector";
            this._cbeRevisionTableConfigSelector.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._cbeRevisionTableConfigSelector.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this._cbeRevisionTableConfigSelector.Size = new System.Drawing.Size(254, 20);
            this._cbeRevisionTableConfigSelector.TabIndex = 52;
            // 
            // _barManager
            // 
            this._barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this._barStatusBar});
            this._barManager.Controller = this._barAndDockingController;
            this._barManager.DockControls.Add(this.barDockControlTop);
            this._barManager.DockControls.Add(this.barDockControlBottom);
            this._barManager.DockControls.Add(this.barDockControlLeft);
            this._barManager.DockControls.Add(this.barDockControlRight);
            this._barManager.Form = this;
            this._barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this._bsiDialogId});
            this._barManager.MaxItemId = 1;
            this._barManager.StatusBar = this._barStatusBar;
            // 
            // _barStatusBar
            // 
            this._barStatusBar.BarName = "Status bar";
            this._barStatusBar.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this._barStatusBar.DockCol = 0;
            this._barStatusBar.DockRow = 0;
            this._barStatusBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this._barStatusBar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this._bsiDialogId)});
            this._barStatusBar.OptionsBar.AllowQuickCustomization = false;
            this._barStatusBar.OptionsBar.DrawDragBorder = false;
            this._barStatusBar.OptionsBar.DrawSizeGrip = true;
            this._barStatusBar.OptionsBar.UseWholeRow = true;
            this._barStatusBar.Text = "Status bar";
            // 
            // _bsiDialogId
            // 
            this._bsiDialogId.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._bsiDialogId.Caption = "ResXX:#9999";
            this._bsiDialogId.Id = 0;
            this._bsiDialogId.Name = "_bsiDialogId";
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this._barManager;
            this.barDockControlTop.Size = new System.Drawing.Size(642, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 520);
            this.barDockControlBottom.Manager = this._barManager;
            this.barDockControlBottom.Size = new System.Drawing.Size(642, 23);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Manager = this._barManager;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 520);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(642, 0);
            this.barDockControlRight.Manager = this._barManager;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 520);
            // 
            // _tlpDrawingTree
            // 
            this._tlpDrawingTree.AutoSize = true;
            this._tlpDrawingTree.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlpDrawingTree.ColumnCount = 7;
            this._tlpDrawingTree.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpDrawingTree.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpDrawingTree.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpDrawingTree.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpDrawingTree.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpDrawingTree.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpDrawingTree.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpDrawingTree.Controls.Add(this._addCategoryBtn, 0, 0);
            this._tlpDrawingTree.Controls.Add(this._deleteCategoryBtn, 1, 0);
            this._tlpDrawingTree.Controls.Add(this._moveBottomCategoryBtn, 6, 0);
            this._tlpDrawingTree.Controls.Add(this._moveDownCategoryBtn, 5, 0);
            this._tlpDrawingTree.Controls.Add(this._moveUpCategoryBtn, 4, 0);
            this._tlpDrawingTree.Controls.Add(this._moveTopCategoryBtn, 3, 0);
            this._tlpDrawingTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpDrawingTree.Location = new System.Drawing.Point(10, 0);
            this._tlpDrawingTree.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this._tlpDrawingTree.Name = "_tlpDrawingTree";
            this._tlpDrawingTree.RowCount = 1;
            this._tlpDrawingTree.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpDrawingTree.Size = new System.Drawing.Size(186, 30);
            this._tlpDrawingTree.TabIndex = 10;
            // 
            // _addCategoryBtn
            // 
            this._addCategoryBtn.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this._addCategoryBtn.Dock = System.Windows.Forms.DockStyle.Left;
            this._addCategoryBtn.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this._addCategoryBtn.Location = new System.Drawing.Point(3, 3);
            this._addCategoryBtn.Name = "_addCategoryBtn";
            this._addCategoryBtn.Size = new System.Drawing.Size(24, 24);
            this._addCategoryBtn.TabIndex = 2;
            this._addCategoryBtn.ToolTip = "ResXX:Add category";
            this._addCategoryBtn.Click += new System.EventHandler(this.OnAddCategoryBtn_Click);
            // 
            // _deleteCategoryBtn
            // 
            this._deleteCategoryBtn.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this._deleteCategoryBtn.Dock = System.Windows.Forms.DockStyle.Left;
            this._deleteCategoryBtn.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this._deleteCategoryBtn.Location = new System.Drawing.Point(33, 3);
            this._deleteCategoryBtn.Name = "_deleteCategoryBtn";
            this._deleteCategoryBtn.Size = new System.Drawing.Size(24, 24);
            this._deleteCategoryBtn.TabIndex = 3;
            this._deleteCategoryBtn.ToolTip = "ResXX:Delete category";
            this._deleteCategoryBtn.Click += new System.EventHandler(this.OnDeleteCategoryBtn_Click);
            // 
            // _moveBottomCategoryBtn
            // 
            this._moveBottomCategoryBtn.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this._moveBottomCategoryBtn.Dock = System.Windows.Forms.DockStyle.Right;
            this._moveBottomCategoryBtn.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this._moveBottomCategoryBtn.Location = new System.Drawing.Point(165, 3);
            this._moveBottomCategoryBtn.Name = "_moveBottomCategoryBtn";
            this._moveBottomCategoryBtn.Size = new System.Drawing.Size(18, 24);
            this._moveBottomCategoryBtn.TabIndex = 4;
            this._moveBottomCategoryBtn.ToolTip = "ResXX:Move selected Category to bottom of list";
            this._moveBottomCategoryBtn.Click += new System.EventHandler(this.OnMoveBottomCategoryBtn_Click);
            // 
            // _moveDownCategoryBtn
            // 
            this._moveDownCategoryBtn.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this._moveDownCategoryBtn.Dock = System.Windows.Forms.DockStyle.Right;
            this._moveDownCategoryBtn.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this._moveDownCategoryBtn.Location = new System.Drawing.Point(141, 3);
            this._moveDownCategoryBtn.Name = "_moveDownCategoryBtn";
            this._moveDownCategoryBtn.Size = new System.Drawing.Size(18, 24);
            this._moveDownCategoryBtn.TabIndex = 5;
            this._moveDownCategoryBtn.ToolTip = "ResXX:Move selected Category down in list";
            this._moveDownCategoryBtn.Click += new System.EventHandler(this.OnMoveDownCategoryBtn_Click);
            // 
            // _moveUpCategoryBtn
            // 
            this._moveUpCategoryBtn.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this._moveUpCategoryBtn.Dock = System.Windows.Forms.DockStyle.Right;
            this._moveUpCategoryBtn.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this._moveUpCategoryBtn.Location = new System.Drawing.Point(117, 3);
            this._moveUpCategoryBtn.Name = "_moveUpCategoryBtn";
            this._moveUpCategoryBtn.Size = new System.Drawing.Size(18, 24);
            this._moveUpCategoryBtn.TabIndex = 6;
            this._moveUpCategoryBtn.ToolTip = "ResXX:Move selected Category up in list";
            this._moveUpCategoryBtn.Click += new System.EventHandler(this.OnMoveUpCategoryBtn_Click);
            // 
            // _moveTopCategoryBtn
            // 
            this._moveTopCategoryBtn.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this._moveTopCategoryBtn.Dock = System.Windows.Forms.DockStyle.Right;
            this._moveTopCategoryBtn.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this._moveTopCategoryBtn.Location = new System.Drawing.Point(93, 3);
            this._moveTopCategoryBtn.Name = "_moveTopCategoryBtn";
            this._moveTopCategoryBtn.Size = new System.Drawing.Size(18, 24);
            this._moveTopCategoryBtn.TabIndex = 7;
            this._moveTopCategoryBtn.ToolTip = "ResXX:Move selected Category to top of list";
            this._moveTopCategoryBtn.Click += new System.EventHandler(this.OnMoveTopCategoryBtn_Click);
            // 
            // _categoryPanel
            // 
            this._categoryPanel.Controls.Add(this._categoriesListBox);
            this._categoryPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._categoryPanel.Location = new System.Drawing.Point(10, 30);
            this._categoryPanel.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this._categoryPanel.Name = "_categoryPanel";
            this._categoryPanel.Size = new System.Drawing.Size(186, 368);
            this._categoryPanel.TabIndex = 11;
            // 
            // _categoriesListBox
            // 
            this._categoriesListBox.Cursor = System.Windows.Forms.Cursors.Default;
            this._categoriesListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._categoriesListBox.ImageList = this._imageList20x20;
            this._categoriesListBox.Location = new System.Drawing.Point(2, 2);
            this._categoriesListBox.Name = "_categoriesListBox";
            this._categoriesListBox.Size = new System.Drawing.Size(182, 364);
            this._categoriesListBox.TabIndex = 11;
            this._categoriesListBox.SelectedIndexChanged += new System.EventHandler(this.OnCategoriesListBox_SelectedIndexChanged);
            // 
            // _imageList20x20
            // 
            this._imageList20x20.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this._imageList20x20.ImageSize = new System.Drawing.Size(20, 20);
            this._imageList20x20.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // _okBtnToolTipController
            // 
            this._okBtnToolTipController.ReshowDelay = 500;
            // 
            // _tlpMain
            // 
            this._tlpMain.AutoSize = true;
            this._tlpMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlpMain.ColumnCount = 1;
            this._tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpMain.Controls.Add(this._plInfo, 0, 0);
            this._tlpMain.Controls.Add(this._buttonPanel, 0, 2);
            this._tlpMain.Controls.Add(this._tableLayoutPanel, 0, 1);
            this._tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpMain.Location = new System.Drawing.Point(0, 0);
            this._tlpMain.Margin = new System.Windows.Forms.Padding(0);
            this._tlpMain.Name = "_tlpMain";
            this._tlpMain.RowCount = 4;
            this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpMain.Size = new System.Drawing.Size(642, 520);
            this._tlpMain.TabIndex = 2;
            // 
            // _workspaceManager
            // 
            this._workspaceManager.AllowTransitionAnimation = DevExpress.Utils.DefaultBoolean.False;
            this._workspaceManager.SaveTargetControlSettings = true;
            this._workspaceManager.TargetControl = this;
            this._workspaceManager.TransitionType = pushTransition1;
            // 
            // CategorySettingsEditor
            // 
            this.AcceptButton = this._okBtn;
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._cancelBtn;
            this.ClientSize = new System.Drawing.Size(642, 543);
            this.Controls.Add(this._tlpMain);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HelpButton = true;
            this.IconOptions.ShowIcon = false;
            this.MinimumSize = new System.Drawing.Size(652, 575);
            this.Name = "CategorySettingsEditor";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ResXX:Categories Settings";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OnCategorySettingsEditor_HelpButtonClicked);
            this.Activated += new System.EventHandler(this.OnCategorySettingsEditor_Activated);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnCategorySettingsEditor_FormClosed);
            this.Load += new System.EventHandler(this.OnCategorySettingsEditor_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnCategorySettingsEditor_HelpRequested);
            this._buttonPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._plInfo)).EndInit();
            this._plInfo.ResumeLayout(false);
            this._plInfo.PerformLayout();
            this._lpInfo.ResumeLayout(false);
            this._lpInfo.PerformLayout();
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this._settingsPropertiesPanel.ResumeLayout(false);
            this._settingsPropertiesPanel.PerformLayout();
            this._tlpSettings.ResumeLayout(false);
            this._tlpSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._grcGeneral)).EndInit();
            this._grcGeneral.ResumeLayout(false);
            this._grcGeneral.PerformLayout();
            this._tlpGeneral.ResumeLayout(false);
            this._tlpGeneral.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._categoryEnableChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._nameTxtEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._categoryCmbEdit.Properties)).EndInit();
            this._tlpBase.ResumeLayout(false);
            this._tlpBase.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._docPropertiessChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._docRevisionsChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._docWorkHistoryChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._docDetailsChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._grpDwgSetip)).EndInit();
            this._grpDwgSetip.ResumeLayout(false);
            this._grpDwgSetip.PerformLayout();
            this._tlpDwgSetup.ResumeLayout(false);
            this._tlpDwgSetup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._docBackupPathTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._dwgFileNameExpression_Edit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._docPathTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._dwgNodeExpressionDescription_Edit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._dwgFileName_Unique.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._docPathSubfolderUse.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._grpPdfDwf)).EndInit();
            this._grpPdfDwf.ResumeLayout(false);
            this._grpPdfDwf.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._grpVersionRevision)).EndInit();
            this._grpVersionRevision.ResumeLayout(false);
            this._grpVersionRevision.PerformLayout();
            this._tlpVersionRevision.ResumeLayout(false);
            this._tlpVersionRevision.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._cbeVersionRevision_Activate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbeConfigurationSelector.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbeRevisionTableConfigSelector.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._barAndDockingController)).EndInit();
            this._tlpDrawingTree.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._categoryPanel)).EndInit();
            this._categoryPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._categoriesListBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._docPathTextEdit_BehaviorMngr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._docBackupPathTextEdit_BehaviorMngr)).EndInit();
            this._tlpMain.ResumeLayout(false);
            this._tlpMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
