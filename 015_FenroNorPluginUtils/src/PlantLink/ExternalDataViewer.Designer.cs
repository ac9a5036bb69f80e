namespace FenroNor.PluginUtils.PlantLink {
  partial class ExternalDataViewer {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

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
      DevExpress.Utils.Animation.PushTransition pushTransition1 = new DevExpress.Utils.Animation.PushTransition();
      this._tlpDefinitions = new System.Windows.Forms.TableLayoutPanel();
      this._lblDatabaseAttribute = new DevExpress.XtraEditors.LabelControl();
      this._lblTableNameAttribute = new DevExpress.XtraEditors.LabelControl();
      this._lblDatabaseAttributeValue = new DevExpress.XtraEditors.LabelControl();
      this._lblTableNameAttributeValue = new DevExpress.XtraEditors.LabelControl();
      this._cmbLinkConfigs = new DevExpress.XtraEditors.ComboBoxEdit();
      this._barManager = new DevExpress.XtraBars.BarManager(this.components);
      this._barStatus = new DevExpress.XtraBars.Bar();
      this._bsiDialogId = new DevExpress.XtraBars.BarStaticItem();
      this._barAndDockingController = new DevExpress.XtraBars.BarAndDockingController(this.components);
      this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
      this._lblLinkConfig = new DevExpress.XtraEditors.LabelControl();
      this._lblLinkConfigStatus = new DevExpress.XtraEditors.LabelControl();
      this._cbShowOnlySuitableDataSets = new DevExpress.XtraEditors.CheckEdit();
      this._toolTipController = new DevExpress.Utils.ToolTipController(this.components);
      this._btnClose = new DevExpress.XtraEditors.SimpleButton();
      this._btnImportValues = new DevExpress.XtraEditors.SimpleButton();
      this._gccData = new DevExpress.XtraGrid.GridControl();
      this._gcvData = new DevExpress.XtraGrid.Views.Grid.GridView();
      this._workspaceManager = new DevExpress.Utils.WorkspaceManager(this.components);
      this._tlpButtonRow = new System.Windows.Forms.TableLayoutPanel();
      this._tlpMain = new System.Windows.Forms.TableLayoutPanel();
      this._sccDefinitions = new DevExpress.XtraEditors.XtraScrollableControl();
      this._tlpDefinitions.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this._cmbLinkConfigs.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._barManager)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._barAndDockingController)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._cbShowOnlySuitableDataSets.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._gccData)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._gcvData)).BeginInit();
      this._tlpButtonRow.SuspendLayout();
      this._tlpMain.SuspendLayout();
      this._sccDefinitions.SuspendLayout();
      this.SuspendLayout();
      // 
      // _tlpDefinitions
      // 
      this._tlpDefinitions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
      this._tlpDefinitions.AutoSize = true;
      this._tlpDefinitions.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this._tlpDefinitions.ColumnCount = 3;
      this._tlpDefinitions.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this._tlpDefinitions.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this._tlpDefinitions.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this._tlpDefinitions.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this._tlpDefinitions.Controls.Add(this._lblDatabaseAttribute, 0, 1);
      this._tlpDefinitions.Controls.Add(this._lblTableNameAttribute, 0, 2);
      this._tlpDefinitions.Controls.Add(this._lblDatabaseAttributeValue, 1, 1);
      this._tlpDefinitions.Controls.Add(this._lblTableNameAttributeValue, 1, 2);
      this._tlpDefinitions.Controls.Add(this._cmbLinkConfigs, 1, 0);
      this._tlpDefinitions.Controls.Add(this._lblLinkConfig, 0, 0);
      this._tlpDefinitions.Controls.Add(this._lblLinkConfigStatus, 0, 3);
      this._tlpDefinitions.Controls.Add(this._cbShowOnlySuitableDataSets, 2, 0);
      this._tlpDefinitions.Location = new System.Drawing.Point(0, 0);
      this._tlpDefinitions.Margin = new System.Windows.Forms.Padding(0);
      this._tlpDefinitions.Name = "_tlpDefinitions";
      this._tlpDefinitions.RowCount = 4;
      this._tlpDefinitions.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._tlpDefinitions.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._tlpDefinitions.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._tlpDefinitions.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._tlpDefinitions.Size = new System.Drawing.Size(719, 96);
      this._tlpDefinitions.TabIndex = 0;
      // 
      // _lblDatabaseAttribute
      // 
      this._lblDatabaseAttribute.Appearance.BackColor = System.Drawing.Color.Transparent;
      this._lblDatabaseAttribute.Appearance.Options.UseBackColor = true;
      this._lblDatabaseAttribute.Dock = System.Windows.Forms.DockStyle.Fill;
      this._lblDatabaseAttribute.Location = new System.Drawing.Point(0, 24);
      this._lblDatabaseAttribute.Margin = new System.Windows.Forms.Padding(0, 0, 10, 3);
      this._lblDatabaseAttribute.MinimumSize = new System.Drawing.Size(0, 21);
      this._lblDatabaseAttribute.Name = "_lblDatabaseAttribute";
      this._lblDatabaseAttribute.Size = new System.Drawing.Size(143, 21);
      this._lblDatabaseAttribute.TabIndex = 0;
      this._lblDatabaseAttribute.Text = "ResXX:Database:";
      // 
      // _lblTableNameAttribute
      // 
      this._lblTableNameAttribute.Appearance.BackColor = System.Drawing.Color.Transparent;
      this._lblTableNameAttribute.Appearance.Options.UseBackColor = true;
      this._lblTableNameAttribute.Dock = System.Windows.Forms.DockStyle.Fill;
      this._lblTableNameAttribute.Location = new System.Drawing.Point(0, 48);
      this._lblTableNameAttribute.Margin = new System.Windows.Forms.Padding(0, 0, 10, 3);
      this._lblTableNameAttribute.MinimumSize = new System.Drawing.Size(0, 21);
      this._lblTableNameAttribute.Name = "_lblTableNameAttribute";
      this._lblTableNameAttribute.Size = new System.Drawing.Size(143, 21);
      this._lblTableNameAttribute.TabIndex = 1;
      this._lblTableNameAttribute.Text = "ResXX:Table name:";
      // 
      // _lblDatabaseAttributeValue
      // 
      this._lblDatabaseAttributeValue.Appearance.BackColor = System.Drawing.Color.Transparent;
      this._lblDatabaseAttributeValue.Appearance.Options.UseBackColor = true;
      this._tlpDefinitions.SetColumnSpan(this._lblDatabaseAttributeValue, 2);
      this._lblDatabaseAttributeValue.Dock = System.Windows.Forms.DockStyle.Fill;
      this._lblDatabaseAttributeValue.Location = new System.Drawing.Point(153, 24);
      this._lblDatabaseAttributeValue.Margin = new System.Windows.Forms.Padding(0, 0, 10, 3);
      this._lblDatabaseAttributeValue.MinimumSize = new System.Drawing.Size(0, 21);
      this._lblDatabaseAttributeValue.Name = "_lblDatabaseAttributeValue";
      this._lblDatabaseAttributeValue.Size = new System.Drawing.Size(556, 21);
      this._lblDatabaseAttributeValue.TabIndex = 2;
      this._lblDatabaseAttributeValue.Text = "ResXX:database_udl";
      // 
      // _lblTableNameAttributeValue
      // 
      this._lblTableNameAttributeValue.Appearance.BackColor = System.Drawing.Color.Transparent;
      this._lblTableNameAttributeValue.Appearance.Options.UseBackColor = true;
      this._tlpDefinitions.SetColumnSpan(this._lblTableNameAttributeValue, 2);
      this._lblTableNameAttributeValue.Dock = System.Windows.Forms.DockStyle.Fill;
      this._lblTableNameAttributeValue.Location = new System.Drawing.Point(153, 48);
      this._lblTableNameAttributeValue.Margin = new System.Windows.Forms.Padding(0, 0, 10, 3);
      this._lblTableNameAttributeValue.MinimumSize = new System.Drawing.Size(0, 21);
      this._lblTableNameAttributeValue.Name = "_lblTableNameAttributeValue";
      this._lblTableNameAttributeValue.Size = new System.Drawing.Size(556, 21);
      this._lblTableNameAttributeValue.TabIndex = 3;
      this._lblTableNameAttributeValue.Text = "ResXX:table_name";
      // 
      // _cmbLinkConfigs
      // 
      this._cmbLinkConfigs.Dock = System.Windows.Forms.DockStyle.Fill;
      this._cmbLinkConfigs.Location = new System.Drawing.Point(153, 0);
      this._cmbLinkConfigs.Margin = new System.Windows.Forms.Padding(0, 0, 10, 3);
      this._cmbLinkConfigs.MenuManager = this._barManager;
      this._cmbLinkConfigs.Name = "_cmbLinkConfigs";
      this._cmbLinkConfigs.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
      new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this._cmbLinkConfigs.Properties.Sorted = true;
      this._cmbLinkConfigs.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
      this._cmbLinkConfigs.Properties.SelectedValueChanged += new System.EventHandler(this.OnLinkConfigsCmbBox_Properties_SelectedValueChanged);
      this._cmbLinkConfigs.Size = new System.Drawing.Size(221, 20);
      this._cmbLinkConfigs.TabIndex = 6;
      // 
      // _barManager
      // 
      this._barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this._barStatus});
      this._barManager.Controller = this._barAndDockingController;
      this._barManager.DockControls.Add(this.barDockControlTop);
      this._barManager.DockControls.Add(this.barDockControlBottom);
      this._barManager.DockControls.Add(this.barDockControlLeft);
      this._barManager.DockControls.Add(this.barDockControlRight);
      this._barManager.Form = this;
      this._barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this._bsiDialogId});
      this._barManager.MaxItemId = 1;
      this._barManager.StatusBar = this._barStatus;
      // 
      // _barStatus
      // 
      this._barStatus.BarName = "Status bar";
      this._barStatus.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
      this._barStatus.DockCol = 0;
      this._barStatus.DockRow = 0;
      this._barStatus.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
      this._barStatus.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this._bsiDialogId)});
      this._barStatus.OptionsBar.AllowQuickCustomization = false;
      this._barStatus.OptionsBar.DrawDragBorder = false;
      this._barStatus.OptionsBar.DrawSizeGrip = true;
      this._barStatus.OptionsBar.UseWholeRow = true;
      this._barStatus.Text = "ResXX:Status bar";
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
      this.barDockControlTop.Size = new System.Drawing.Size(775, 0);
      // 
      // barDockControlBottom
      // 
      this.barDockControlBottom.CausesValidation = false;
      this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.barDockControlBottom.Location = new System.Drawing.Point(0, 345);
      this.barDockControlBottom.Manager = this._barManager;
      this.barDockControlBottom.Size = new System.Drawing.Size(775, 23);
      // 
      // barDockControlLeft
      // 
      this.barDockControlLeft.CausesValidation = false;
      this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
      this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
      this.barDockControlLeft.Manager = this._barManager;
      this.barDockControlLeft.Size = new System.Drawing.Size(0, 345);
      // 
      // barDockControlRight
      // 
      this.barDockControlRight.CausesValidation = false;
      this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
      this.barDockControlRight.Location = new System.Drawing.Point(775, 0);
      this.barDockControlRight.Manager = this._barManager;
      this.barDockControlRight.Size = new System.Drawing.Size(0, 345);
      // 
      // _lblLinkConfig
      // 
      this._lblLinkConfig.Appearance.BackColor = System.Drawing.Color.Transparent;
      this._lblLinkConfig.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this._lblLinkConfig.Appearance.Options.UseBackColor = true;
      this._lblLinkConfig.Appearance.Options.UseFont = true;
      this._lblLinkConfig.Dock = System.Windows.Forms.DockStyle.Fill;
      this._lblLinkConfig.Location = new System.Drawing.Point(0, 0);
      this._lblLinkConfig.Margin = new System.Windows.Forms.Padding(0, 0, 10, 3);
      this._lblLinkConfig.MinimumSize = new System.Drawing.Size(0, 21);
      this._lblLinkConfig.Name = "_lblLinkConfig";
      this._lblLinkConfig.Size = new System.Drawing.Size(143, 21);
      this._lblLinkConfig.TabIndex = 7;
      this._lblLinkConfig.Text = "ResXX:Link Configuration:";
      // 
      // _lblLinkConfigStatus
      // 
      this._lblLinkConfigStatus.Appearance.ForeColor = System.Drawing.Color.Red;
      this._lblLinkConfigStatus.Appearance.Options.UseForeColor = true;
      this._tlpDefinitions.SetColumnSpan(this._lblLinkConfigStatus, 3);
      this._lblLinkConfigStatus.Dock = System.Windows.Forms.DockStyle.Fill;
      this._lblLinkConfigStatus.Location = new System.Drawing.Point(0, 72);
      this._lblLinkConfigStatus.Margin = new System.Windows.Forms.Padding(0, 0, 10, 3);
      this._lblLinkConfigStatus.MinimumSize = new System.Drawing.Size(0, 21);
      this._lblLinkConfigStatus.Name = "_lblLinkConfigStatus";
      this._lblLinkConfigStatus.Size = new System.Drawing.Size(709, 21);
      this._lblLinkConfigStatus.TabIndex = 10;
      this._lblLinkConfigStatus.Text = "ResXX:Status";
      // 
      // _cbShowOnlySuitableDataSets
      // 
      this._cbShowOnlySuitableDataSets.Dock = System.Windows.Forms.DockStyle.Fill;
      this._cbShowOnlySuitableDataSets.Location = new System.Drawing.Point(394, 0);
      this._cbShowOnlySuitableDataSets.Margin = new System.Windows.Forms.Padding(10, 0, 10, 3);
      this._cbShowOnlySuitableDataSets.MinimumSize = new System.Drawing.Size(0, 21);
      this._cbShowOnlySuitableDataSets.Name = "_cbShowOnlySuitableDataSets";
      this._cbShowOnlySuitableDataSets.Properties.AutoWidth = true;
      this._cbShowOnlySuitableDataSets.Properties.Caption = "ResXX:Show only suitable datasets when using \'Assign Data\'.";
      this._cbShowOnlySuitableDataSets.Size = new System.Drawing.Size(315, 21);
      this._cbShowOnlySuitableDataSets.TabIndex = 18;
      this._cbShowOnlySuitableDataSets.ToolTipController = this._toolTipController;
      // 
      // _btnClose
      // 
      this._btnClose.AutoSize = false;
      this._btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this._btnClose.Dock = System.Windows.Forms.DockStyle.Fill;
      this._btnClose.Location = new System.Drawing.Point(655, 0);
      this._btnClose.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
      this._btnClose.MinimumSize = new System.Drawing.Size(100, 23);
      this._btnClose.Name = "_btnClose";
      this._btnClose.Size = new System.Drawing.Size(100, 23);
      this._btnClose.TabIndex = 2;
      this._btnClose.Text = "ResXX:Close";
      this._btnClose.Click += new System.EventHandler(this.OnCloseBtn_Click);
      // 
      // _btnImportValues
      // 
      this._btnImportValues.AutoSize = false;
      this._btnImportValues.Dock = System.Windows.Forms.DockStyle.Fill;
      this._btnImportValues.Location = new System.Drawing.Point(536, 0);
      this._btnImportValues.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
      this._btnImportValues.MinimumSize = new System.Drawing.Size(100, 23);
      this._btnImportValues.Name = "_btnImportValues";
      this._btnImportValues.Size = new System.Drawing.Size(109, 23);
      this._btnImportValues.TabIndex = 1;
      this._btnImportValues.Text = "ResXX:Import values";
      this._btnImportValues.Click += new System.EventHandler(this.OnImportValuesBtn_Click);
      // 
      // _gccData
      // 
      this._gccData.Dock = System.Windows.Forms.DockStyle.Fill;
      this._gccData.EmbeddedNavigator.Buttons.Append.Visible = false;
      this._gccData.EmbeddedNavigator.Buttons.CancelEdit.Visible = false;
      this._gccData.EmbeddedNavigator.Buttons.Edit.Visible = false;
      this._gccData.EmbeddedNavigator.Buttons.EndEdit.Visible = false;
      this._gccData.EmbeddedNavigator.Buttons.Remove.Visible = false;
      this._gccData.Location = new System.Drawing.Point(10, 120);
      this._gccData.MainView = this._gcvData;
      this._gccData.Margin = new System.Windows.Forms.Padding(0, 0, 0, 10);
      this._gccData.Name = "_gccData";
      this._gccData.Size = new System.Drawing.Size(755, 182);
      this._gccData.TabIndex = 11;
      this._gccData.UseEmbeddedNavigator = true;
      this._gccData.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this._gcvData});
      // 
      // _gcvData
      // 
      this._gcvData.GridControl = this._gccData;
      this._gcvData.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Auto;
      this._gcvData.Name = "_gcvData";
      this._gcvData.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
      this._gcvData.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
      this._gcvData.OptionsBehavior.Editable = false;
      this._gcvData.OptionsFind.AlwaysVisible = true;
      this._gcvData.OptionsSelection.EnableAppearanceFocusedCell = false;
      this._gcvData.OptionsView.ColumnAutoWidth = false;
      this._gcvData.OptionsView.RowAutoHeight = true;
      this._gcvData.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.OnGridView_CustomDrawCell);
      this._gcvData.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(this.OnGridView_RowStyle);
      this._gcvData.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.OnData_SelectionChanged);
      this._gcvData.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.OnGridView_ShowingEditor);
      this._gcvData.DoubleClick += new System.EventHandler(this.OnGridView_DoubleClick);
      // 
      // _workspaceManager
      // 
      this._workspaceManager.AllowTransitionAnimation = DevExpress.Utils.DefaultBoolean.False;
      this._workspaceManager.SaveTargetControlSettings = true;
      this._workspaceManager.TargetControl = this;
      this._workspaceManager.TransitionType = pushTransition1;
      // 
      // _tlpButtonRow
      // 
      this._tlpButtonRow.AutoSize = true;
      this._tlpButtonRow.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this._tlpButtonRow.ColumnCount = 3;
      this._tlpButtonRow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this._tlpButtonRow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this._tlpButtonRow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this._tlpButtonRow.Controls.Add(this._btnImportValues, 1, 0);
      this._tlpButtonRow.Controls.Add(this._btnClose, 2, 0);
      this._tlpButtonRow.Dock = System.Windows.Forms.DockStyle.Fill;
      this._tlpButtonRow.Location = new System.Drawing.Point(10, 312);
      this._tlpButtonRow.Margin = new System.Windows.Forms.Padding(0);
      this._tlpButtonRow.Name = "_tlpButtonRow";
      this._tlpButtonRow.RowCount = 1;
      this._tlpButtonRow.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._tlpButtonRow.Size = new System.Drawing.Size(755, 23);
      this._tlpButtonRow.TabIndex = 19;
      // 
      // _tlpMain
      // 
      this._tlpMain.ColumnCount = 1;
      this._tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this._tlpMain.Controls.Add(this._tlpButtonRow, 0, 2);
      this._tlpMain.Controls.Add(this._gccData, 0, 1);
      this._tlpMain.Controls.Add(this._sccDefinitions, 0, 0);
      this._tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
      this._tlpMain.Location = new System.Drawing.Point(0, 0);
      this._tlpMain.Margin = new System.Windows.Forms.Padding(0);
      this._tlpMain.Name = "_tlpMain";
      this._tlpMain.Padding = new System.Windows.Forms.Padding(10);
      this._tlpMain.RowCount = 3;
      this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this._tlpMain.Size = new System.Drawing.Size(775, 345);
      this._tlpMain.TabIndex = 1;
      // 
      // _sccDefinitions
      // 
      this._sccDefinitions.Appearance.BackColor = System.Drawing.Color.Transparent;
      this._sccDefinitions.Appearance.Options.UseBackColor = true;
      this._sccDefinitions.Controls.Add(this._tlpDefinitions);
      this._sccDefinitions.Dock = System.Windows.Forms.DockStyle.Fill;
      this._sccDefinitions.Location = new System.Drawing.Point(10, 10);
      this._sccDefinitions.Margin = new System.Windows.Forms.Padding(0, 0, 0, 10);
      this._sccDefinitions.Name = "_sccDefinitions";
      this._sccDefinitions.Size = new System.Drawing.Size(755, 100);
      this._sccDefinitions.TabIndex = 20;
      // 
      // ExternalDataViewer
      // 
      this.Appearance.Options.UseFont = true;
      this.CancelButton = this._btnClose;
      this.ClientSize = new System.Drawing.Size(775, 368);
      this.Controls.Add(this._tlpMain);
      this.Controls.Add(this.barDockControlLeft);
      this.Controls.Add(this.barDockControlRight);
      this.Controls.Add(this.barDockControlBottom);
      this.Controls.Add(this.barDockControlTop);
      this.DoubleBuffered = true;
      this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.IconOptions.ShowIcon = false;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(600, 400);
      this.HelpButton = true;
      this.Name = "ExternalDataViewer";
      this.ShowInTaskbar = false;
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "ResXX:External data viewer";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnExternalDataViewer_FormClosing);
      this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnExternalDataViewer_FormClosed);
      this.Load += new System.EventHandler(this.OnExternalDataViewer_Load);
      this._tlpDefinitions.ResumeLayout(false);
      this._tlpDefinitions.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this._cmbLinkConfigs.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._barManager)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._barAndDockingController)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._cbShowOnlySuitableDataSets.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._gccData)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._gcvData)).EndInit();
      this._tlpButtonRow.ResumeLayout(false);
      this._tlpButtonRow.PerformLayout();
      this._tlpMain.ResumeLayout(false);
      this._tlpMain.PerformLayout();
      this._sccDefinitions.ResumeLayout(false);
      this._sccDefinitions.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion
    private System.Windows.Forms.TableLayoutPanel _tlpDefinitions;
    private DevExpress.XtraEditors.LabelControl _lblDatabaseAttribute;
    private DevExpress.XtraEditors.LabelControl _lblTableNameAttribute;
    private DevExpress.XtraEditors.LabelControl _lblDatabaseAttributeValue;
    private DevExpress.XtraEditors.LabelControl _lblTableNameAttributeValue;
    private DevExpress.XtraEditors.ComboBoxEdit _cmbLinkConfigs;
    private DevExpress.XtraEditors.LabelControl _lblLinkConfig;
    private DevExpress.XtraEditors.SimpleButton _btnImportValues;
    private DevExpress.XtraEditors.SimpleButton _btnClose;
    private DevExpress.XtraEditors.LabelControl _lblLinkConfigStatus;
    private DevExpress.XtraGrid.GridControl _gccData;
    private DevExpress.XtraGrid.Views.Grid.GridView _gcvData;
    private DevExpress.XtraEditors.CheckEdit _cbShowOnlySuitableDataSets;
    private DevExpress.Utils.WorkspaceManager _workspaceManager;
    private System.Windows.Forms.TableLayoutPanel _tlpButtonRow;
    private System.Windows.Forms.TableLayoutPanel _tlpMain;
    private DevExpress.Utils.ToolTipController _toolTipController;

    #region UI

    private DevExpress.XtraBars.BarDockControl barDockControlLeft;
    private DevExpress.XtraBars.BarManager _barManager;
    private DevExpress.XtraBars.Bar _barStatus;
    private DevExpress.XtraBars.BarAndDockingController _barAndDockingController;
    private DevExpress.XtraBars.BarDockControl barDockControlTop;
    private DevExpress.XtraBars.BarDockControl barDockControlBottom;
    private DevExpress.XtraBars.BarDockControl barDockControlRight;
    private DevExpress.XtraBars.BarStaticItem _bsiDialogId;
    private DevExpress.XtraEditors.XtraScrollableControl _sccDefinitions;

    #endregion
  }
}
