namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    partial class PlantProjectSetupControlBoltCalculationSetupContent
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.Utils.SuperToolTip superToolTip = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItemForBoltCatalog = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItemForReferenceCatalog = new DevExpress.Utils.ToolTipItem();
            DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions buttonImageOptions1 = new DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlantProjectSetupControlBoltCalculationSetupContent));
            this._ttBoltCatalog_ToolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this._dgLevelOfDetail_ToolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this._dgAdvancedBoltSetProperties_ToolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this._bmBoltCatalog_BehaviourManager = new DevExpress.Utils.Behaviors.BehaviorManager(this.components);
            this._beBoltCatalog = new DevExpress.XtraEditors.ButtonEdit();
            this._beReferencePlant3DCatalog = new DevExpress.XtraEditors.ButtonEdit();
            this._sbcBase = new DevExpress.XtraEditors.XtraScrollableControl();
            this._tlBase = new System.Windows.Forms.TableLayoutPanel();
            this._ceActivateBoltCalc = new DevExpress.XtraEditors.CheckEdit();
            this._gcCatalogs = new DevExpress.XtraEditors.GroupControl();
            this._lpCatalogs = new System.Windows.Forms.TableLayoutPanel();
            this._lcBoltCatalog = new DevExpress.XtraEditors.LabelControl();
            this._lcReferencePlant3DCatalog = new DevExpress.XtraEditors.LabelControl();
            this._lcBoltLanguage = new DevExpress.XtraEditors.LabelControl();
            this._beBoltLanguage = new DevExpress.XtraEditors.LookUpEdit();
            this._cbBoltLanguage = new DevExpress.XtraEditors.CheckEdit();
            this._gcAdvancedSettings = new FenroNor.DevExpressUtils.ExpandGroupControl();
            this._lpAdvancedSettings = new System.Windows.Forms.TableLayoutPanel();
            this._gcLevelOfDetail = new DevExpress.XtraEditors.GroupControl();
            this._lpLevelOfDetail = new System.Windows.Forms.TableLayoutPanel();
            this._ceBoltSet = new DevExpress.XtraEditors.CheckEdit();
            this._ceUseSingleBolt = new DevExpress.XtraEditors.CheckEdit();
            this._tbLevelOfDetail = new FenroNor.PlantProjectSetup.PlantProjectSetup.CategoryPropertySetupColumnToolbar();
            this._dgLevelOfDetail = new DevExpress.XtraGrid.GridControl();
            this._dvLevelOfDetail = new DevExpress.XtraGrid.Views.Grid.GridView();
            this._colLevelOfDetail_DisplayName = new DevExpress.XtraGrid.Columns.GridColumn();
            this._colLevelOfDetail_DisplayName_TextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this._colLevelOfDetail_ClassName = new DevExpress.XtraGrid.Columns.GridColumn();
            this._colLevelOfDetail_ClassName_LookUpEdit = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this._colLevelOfDetail_PartType = new DevExpress.XtraGrid.Columns.GridColumn();
            this._colLevelOfDetail_PartType_LookUpEdit = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this._colLevelOfDetail_IsBolt = new DevExpress.XtraGrid.Columns.GridColumn();
            this._colLevelOfDetail_IsBolt_CheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this._gcAdvancedBoltSetProperties = new DevExpress.XtraEditors.GroupControl();
            this._lpAdvancedBoltSetProperties = new System.Windows.Forms.TableLayoutPanel();
            this._dgAdvancedBoltSetProperties = new DevExpress.XtraGrid.GridControl();
            this._dvAdvancedBoltSetProperties = new DevExpress.XtraGrid.Views.Grid.GridView();
            this._advancedBoltSetProperties_DisplayName = new DevExpress.XtraGrid.Columns.GridColumn();
            this._advancedBoltSetProperties_PropertyName = new DevExpress.XtraGrid.Columns.GridColumn();
            this._advancedBoltSetProperties_PropertyName_LookUpEdit = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this._advancedBoltSetProperties_MaxSize = new DevExpress.XtraGrid.Columns.GridColumn();
            this._advancedBoltSetProperties_MaxSize_TextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this._advancedBoltSetProperties_DisplayName_TextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this._gcSpecLink = new DevExpress.XtraEditors.GroupControl();
            this._lpSpecLink = new System.Windows.Forms.TableLayoutPanel();
            this._lcSpecLink = new DevExpress.XtraEditors.LabelControl();
            this._lcSpecLinkCategoryPropName = new DevExpress.XtraEditors.LabelControl();
            this._ccSpecLink = new DevExpress.XtraEditors.CheckEdit();
            this._leSpecLinkCategoryPropName = new DevExpress.XtraEditors.LookUpEdit();
            this._lcFlangeStdPropName = new DevExpress.XtraEditors.LabelControl();
            this._lcPrioritizedPartPropName = new DevExpress.XtraEditors.LabelControl();
            this._lcUseNominalUnit = new DevExpress.XtraEditors.LabelControl();
            this._leFlangeStdPropName = new DevExpress.XtraEditors.LookUpEdit();
            this._lePrioritizedPartPropName = new DevExpress.XtraEditors.LookUpEdit();
            this._ccUseNominalUnit = new DevExpress.XtraEditors.CheckEdit();
            this._btCleanSync = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this._bmBoltCatalog_BehaviourManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._beBoltCatalog.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._beReferencePlant3DCatalog.Properties)).BeginInit();
            this._sbcBase.SuspendLayout();
            this._tlBase.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._ceActivateBoltCalc.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._gcCatalogs)).BeginInit();
            this._gcCatalogs.SuspendLayout();
            this._lpCatalogs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._beBoltLanguage.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbBoltLanguage.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._gcAdvancedSettings)).BeginInit();
            this._gcAdvancedSettings.SuspendLayout();
            this._lpAdvancedSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._gcLevelOfDetail)).BeginInit();
            this._gcLevelOfDetail.SuspendLayout();
            this._lpLevelOfDetail.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._ceBoltSet.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._ceUseSingleBolt.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._dgLevelOfDetail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._dvLevelOfDetail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._colLevelOfDetail_DisplayName_TextEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._colLevelOfDetail_ClassName_LookUpEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._colLevelOfDetail_PartType_LookUpEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._colLevelOfDetail_IsBolt_CheckEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._gcAdvancedBoltSetProperties)).BeginInit();
            this._gcAdvancedBoltSetProperties.SuspendLayout();
            this._lpAdvancedBoltSetProperties.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._dgAdvancedBoltSetProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._dvAdvancedBoltSetProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._advancedBoltSetProperties_PropertyName_LookUpEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._advancedBoltSetProperties_MaxSize_TextEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._advancedBoltSetProperties_DisplayName_TextEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._gcSpecLink)).BeginInit();
            this._gcSpecLink.SuspendLayout();
            this._lpSpecLink.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._ccSpecLink.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._leSpecLinkCategoryPropName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._leFlangeStdPropName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._lePrioritizedPartPropName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._ccUseNominalUnit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // _ttBoltCatalog_ToolTipController
            // 
            this._ttBoltCatalog_ToolTipController.KeepWhileHovered = true;
            // 
            // _beBoltCatalog
            // 
            this._beBoltCatalog.AllowDrop = true;
            this._bmBoltCatalog_BehaviourManager.SetBehaviors(this._beBoltCatalog, new DevExpress.Utils.Behaviors.Behavior[] {
            DevExpress.Utils.Behaviors.Common.FileIconBehavior.Create(typeof(DevExpress.XtraEditors.Behaviors.FileIconBehaviorSourceForTextEdit), DevExpress.Utils.Behaviors.Common.FileIconSize.Small, null, null)});
            this._lpCatalogs.SetColumnSpan(this._beBoltCatalog, 2);
            this._beBoltCatalog.Dock = System.Windows.Forms.DockStyle.Fill;
            this._beBoltCatalog.EnterMoveNextControl = true;
            this._beBoltCatalog.Location = new System.Drawing.Point(182, 8);
            this._beBoltCatalog.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this._beBoltCatalog.MinimumSize = new System.Drawing.Size(0, 20);
            this._beBoltCatalog.Name = "_beBoltCatalog";
            this._beBoltCatalog.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this._beBoltCatalog.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Clear),
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this._beBoltCatalog.Properties.NullValuePrompt = "ResXX:Select Bolt Catalog";
            this._beBoltCatalog.Properties.ValidateOnEnterKey = true;
            this._beBoltCatalog.Size = new System.Drawing.Size(1016, 20);
            toolTipItemForBoltCatalog.Text = "ResXX:Select a bolt language";
            superToolTip.Items.Add(toolTipItemForBoltCatalog);
            this._beBoltCatalog.SuperTip = superToolTip;
            this._beBoltCatalog.TabIndex = 3;
            this._beBoltCatalog.ToolTipController = this._ttBoltCatalog_ToolTipController;
            this._beBoltCatalog.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.OnBoltCatalog_ButtonClick);
            this._beBoltCatalog.TextChanged += new System.EventHandler(this.OnBoltCatalog_TextChanged);
            this._beBoltCatalog.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnBoltCatalog_DragDrop);
            this._beBoltCatalog.DragOver += new System.Windows.Forms.DragEventHandler(this.OnBoltCatalog_DragOver);
            this._beBoltCatalog.Validating += new System.ComponentModel.CancelEventHandler(this.OnBoltCatalog_Validating);
            // 
            // _beReferencePlant3DCatalog
            // 
            this._beReferencePlant3DCatalog.AllowDrop = true;
            this._bmBoltCatalog_BehaviourManager.SetBehaviors(this._beReferencePlant3DCatalog, new DevExpress.Utils.Behaviors.Behavior[] {
            DevExpress.Utils.Behaviors.Common.FileIconBehavior.Create(typeof(DevExpress.XtraEditors.Behaviors.FileIconBehaviorSourceForTextEdit), DevExpress.Utils.Behaviors.Common.FileIconSize.Small, null, null)});
            this._lpCatalogs.SetColumnSpan(this._beReferencePlant3DCatalog, 2);
            this._beReferencePlant3DCatalog.Dock = System.Windows.Forms.DockStyle.Fill;
            this._beReferencePlant3DCatalog.EnterMoveNextControl = true;
            this._beReferencePlant3DCatalog.Location = new System.Drawing.Point(182, 36);
            this._beReferencePlant3DCatalog.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this._beReferencePlant3DCatalog.MinimumSize = new System.Drawing.Size(0, 20);
            this._beReferencePlant3DCatalog.Name = "_beReferencePlant3DCatalog";
            this._beReferencePlant3DCatalog.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this._beReferencePlant3DCatalog.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Clear),
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this._beReferencePlant3DCatalog.Properties.NullValuePrompt = "ResXX:Select Plant 3D Catalog";
            this._beReferencePlant3DCatalog.Properties.ValidateOnEnterKey = true;
            this._beReferencePlant3DCatalog.Size = new System.Drawing.Size(1016, 20);
            toolTipItemForReferenceCatalog.Text = "ResXX:Select a Plant 3D catalog file";
            superToolTip1.Items.Add(toolTipItemForReferenceCatalog);
            this._beReferencePlant3DCatalog.SuperTip = superToolTip1;
            this._beReferencePlant3DCatalog.TabIndex = 4;
            this._beReferencePlant3DCatalog.ToolTipController = this._ttBoltCatalog_ToolTipController;
            this._beReferencePlant3DCatalog.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.OnReferenceCatalog_ButtonClick);
            this._beReferencePlant3DCatalog.TextChanged += new System.EventHandler(this.OnReferenceCatalog_TextChanged);
            this._beReferencePlant3DCatalog.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnReferenceCatalog_DragDrop);
            this._beReferencePlant3DCatalog.DragOver += new System.Windows.Forms.DragEventHandler(this.OnReferenceCatalog_DragOver);
            this._beReferencePlant3DCatalog.Validating += new System.ComponentModel.CancelEventHandler(this.OnReferencePlant3DCatalog_Validating);
            // 
            // _sbcBase
            // 
            this._sbcBase.AutoScrollMinSize = new System.Drawing.Size(1213, 722);
            this._sbcBase.Controls.Add(this._tlBase);
            this._sbcBase.Dock = System.Windows.Forms.DockStyle.Fill;
            this._sbcBase.Location = new System.Drawing.Point(0, 0);
            this._sbcBase.Margin = new System.Windows.Forms.Padding(0);
            this._sbcBase.Name = "_sbcBase";
            this._sbcBase.Size = new System.Drawing.Size(1216, 724);
            this._sbcBase.TabIndex = 0;
            // 
            // _tlBase
            // 
            this._tlBase.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlBase.ColumnCount = 1;
            this._tlBase.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlBase.Controls.Add(this._ceActivateBoltCalc, 0, 0);
            this._tlBase.Controls.Add(this._gcCatalogs, 0, 1);
            this._tlBase.Controls.Add(this._gcAdvancedSettings, 0, 2);
            this._tlBase.Controls.Add(this._btCleanSync, 0, 3);
            this._tlBase.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlBase.Location = new System.Drawing.Point(0, 0);
            this._tlBase.Margin = new System.Windows.Forms.Padding(0);
            this._tlBase.Name = "_tlBase";
            this._tlBase.RowCount = 4;
            this._tlBase.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlBase.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlBase.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlBase.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlBase.Size = new System.Drawing.Size(1216, 724);
            this._tlBase.TabIndex = 0;
            // 
            // _ceActivateBoltCalc
            // 
            this._ceActivateBoltCalc.Dock = System.Windows.Forms.DockStyle.Fill;
            this._ceActivateBoltCalc.Location = new System.Drawing.Point(3, 3);
            this._ceActivateBoltCalc.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
            this._ceActivateBoltCalc.MinimumSize = new System.Drawing.Size(0, 20);
            this._ceActivateBoltCalc.Name = "_ceActivateBoltCalc";
            this._ceActivateBoltCalc.Properties.Caption = "ResXX:Activate Bolt Calculation";
            this._ceActivateBoltCalc.Size = new System.Drawing.Size(1210, 20);
            this._ceActivateBoltCalc.TabIndex = 0;
            this._ceActivateBoltCalc.CheckedChanged += new System.EventHandler(this.OnActivateBoltCalc_CheckedChanged);
            // 
            // _gcCatalogs
            // 
            this._gcCatalogs.AutoSize = true;
            this._gcCatalogs.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._gcCatalogs.Controls.Add(this._lpCatalogs);
            this._gcCatalogs.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", this._ceActivateBoltCalc, "Checked", true));
            this._gcCatalogs.Dock = System.Windows.Forms.DockStyle.Fill;
            this._gcCatalogs.Location = new System.Drawing.Point(3, 36);
            this._gcCatalogs.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
            this._gcCatalogs.Name = "_gcCatalogs";
            this._gcCatalogs.Size = new System.Drawing.Size(1210, 117);
            this._gcCatalogs.TabIndex = 1;
            this._gcCatalogs.Text = "ResXX:Catalogs";
            // 
            // _lpCatalogs
            // 
            this._lpCatalogs.AutoSize = true;
            this._lpCatalogs.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._lpCatalogs.ColumnCount = 3;
            this._lpCatalogs.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._lpCatalogs.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._lpCatalogs.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._lpCatalogs.Controls.Add(this._lcBoltCatalog, 0, 0);
            this._lpCatalogs.Controls.Add(this._lcReferencePlant3DCatalog, 0, 1);
            this._lpCatalogs.Controls.Add(this._lcBoltLanguage, 0, 2);
            this._lpCatalogs.Controls.Add(this._beBoltCatalog, 1, 0);
            this._lpCatalogs.Controls.Add(this._beReferencePlant3DCatalog, 1, 1);
            this._lpCatalogs.Controls.Add(this._beBoltLanguage, 1, 2);
            this._lpCatalogs.Controls.Add(this._cbBoltLanguage, 2, 2);
            this._lpCatalogs.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lpCatalogs.Location = new System.Drawing.Point(2, 23);
            this._lpCatalogs.Margin = new System.Windows.Forms.Padding(0);
            this._lpCatalogs.Name = "_lpCatalogs";
            this._lpCatalogs.Padding = new System.Windows.Forms.Padding(8);
            this._lpCatalogs.RowCount = 3;
            this._lpCatalogs.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpCatalogs.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpCatalogs.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpCatalogs.Size = new System.Drawing.Size(1206, 92);
            this._lpCatalogs.TabIndex = 0;
            // 
            // _lcBoltCatalog
            // 
            this._lcBoltCatalog.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lcBoltCatalog.Location = new System.Drawing.Point(8, 8);
            this._lcBoltCatalog.Margin = new System.Windows.Forms.Padding(0, 0, 3, 8);
            this._lcBoltCatalog.MinimumSize = new System.Drawing.Size(0, 20);
            this._lcBoltCatalog.Name = "_lcBoltCatalog";
            this._lcBoltCatalog.Size = new System.Drawing.Size(171, 20);
            this._lcBoltCatalog.TabIndex = 0;
            this._lcBoltCatalog.Text = "ResXX:Bolt Catalog:";
            // 
            // _lcReferencePlant3DCatalog
            // 
            this._lcReferencePlant3DCatalog.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lcReferencePlant3DCatalog.Location = new System.Drawing.Point(8, 36);
            this._lcReferencePlant3DCatalog.Margin = new System.Windows.Forms.Padding(0, 0, 3, 8);
            this._lcReferencePlant3DCatalog.MinimumSize = new System.Drawing.Size(0, 20);
            this._lcReferencePlant3DCatalog.Name = "_lcReferencePlant3DCatalog";
            this._lcReferencePlant3DCatalog.Size = new System.Drawing.Size(171, 20);
            this._lcReferencePlant3DCatalog.TabIndex = 1;
            this._lcReferencePlant3DCatalog.Text = "ResXX:Reference Plant 3D Catalog:";
            // 
            // _lcBoltLanguage
            // 
            this._lcBoltLanguage.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lcBoltLanguage.Location = new System.Drawing.Point(8, 64);
            this._lcBoltLanguage.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this._lcBoltLanguage.MinimumSize = new System.Drawing.Size(0, 20);
            this._lcBoltLanguage.Name = "_lcBoltLanguage";
            this._lcBoltLanguage.Size = new System.Drawing.Size(171, 20);
            this._lcBoltLanguage.TabIndex = 2;
            this._lcBoltLanguage.Text = "ResXX:Bolt Language:";
            // 
            // _beBoltLanguage
            // 
            this._beBoltLanguage.Dock = System.Windows.Forms.DockStyle.Fill;
            this._beBoltLanguage.Location = new System.Drawing.Point(182, 64);
            this._beBoltLanguage.Margin = new System.Windows.Forms.Padding(0);
            this._beBoltLanguage.MinimumSize = new System.Drawing.Size(500, 20);
            this._beBoltLanguage.Name = "_beBoltLanguage";
            this._beBoltLanguage.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this._beBoltLanguage.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._beBoltLanguage.Properties.NullText = "ResXX:";
            this._beBoltLanguage.Properties.NullValuePrompt = "ResXX:Select Bolt Language";
            this._beBoltLanguage.Properties.ValidateOnEnterKey = true;
            this._beBoltLanguage.Properties.EditValueChanged += new System.EventHandler(this.OnBoltLanguage_EditValueChanged);
            this._beBoltLanguage.Properties.CustomDisplayText += new DevExpress.XtraEditors.Controls.CustomDisplayTextEventHandler(this.OnBoltLanguage_CustomDisplayText);
            this._beBoltLanguage.Size = new System.Drawing.Size(873, 20);
            this._beBoltLanguage.TabIndex = 5;
            // 
            // _cbBoltLanguage
            // 
            this._cbBoltLanguage.Dock = System.Windows.Forms.DockStyle.Fill;
            this._cbBoltLanguage.Location = new System.Drawing.Point(1063, 64);
            this._cbBoltLanguage.Margin = new System.Windows.Forms.Padding(8, 0, 0, 0);
            this._cbBoltLanguage.MinimumSize = new System.Drawing.Size(0, 20);
            this._cbBoltLanguage.Name = "_cbBoltLanguage";
            this._cbBoltLanguage.Properties.AutoWidth = true;
            this._cbBoltLanguage.Properties.Caption = "ResXX:Region Prefered";
            this._cbBoltLanguage.Properties.CheckedChanged += new System.EventHandler(this.OnBoltLanguage_CheckedChanged);
            this._cbBoltLanguage.Size = new System.Drawing.Size(135, 20);
            this._cbBoltLanguage.TabIndex = 6;
            // 
            // _gcAdvancedSettings
            // 
            this._gcAdvancedSettings.AutoSize = true;
            this._gcAdvancedSettings.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._gcAdvancedSettings.Controls.Add(this._lpAdvancedSettings);
            this._gcAdvancedSettings.Cursor = System.Windows.Forms.Cursors.Default;
            buttonImageOptions1.Image = ((System.Drawing.Image)(resources.GetObject("buttonImageOptions1.Image")));
            this._gcAdvancedSettings.CustomHeaderButtons.AddRange(new DevExpress.XtraEditors.ButtonPanel.IBaseButton[] {
            new DevExpress.XtraEditors.ButtonsPanelControl.GroupBoxButton("", true, buttonImageOptions1, DevExpress.XtraBars.Docking2010.ButtonStyle.PushButton, "", -1, true, null, true, false, true, "ExpandBtn", -1)});
            this._gcAdvancedSettings.CustomHeaderButtonsLocation = DevExpress.Utils.GroupElementLocation.AfterText;
            this._gcAdvancedSettings.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", this._ceActivateBoltCalc, "Checked", true));
            this._gcAdvancedSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this._gcAdvancedSettings.ExpandedSize = 524;
            this._gcAdvancedSettings.Location = new System.Drawing.Point(3, 166);
            this._gcAdvancedSettings.MaximumSize = new System.Drawing.Size(0, 584);
            this._gcAdvancedSettings.Name = "_gcAdvancedSettings";
            this._gcAdvancedSettings.Size = new System.Drawing.Size(1210, 524);
            this._gcAdvancedSettings.TabIndex = 2;
            this._gcAdvancedSettings.Text = "ResXX:Advanced Settings";
            this._gcAdvancedSettings.UseExpandButton = true;
            this._gcAdvancedSettings.GroupExpanded += new FenroNor.DevExpressUtils.ExpandGroupControl.GroupExpandedEventHandler(this.OnAdvancedSettings_GroupExpanded);
            // 
            // _lpAdvancedSettings
            // 
            this._lpAdvancedSettings.AutoSize = true;
            this._lpAdvancedSettings.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._lpAdvancedSettings.ColumnCount = 3;
            this._lpAdvancedSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._lpAdvancedSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._lpAdvancedSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._lpAdvancedSettings.Controls.Add(this._gcLevelOfDetail, 0, 1);
            this._lpAdvancedSettings.Controls.Add(this._gcAdvancedBoltSetProperties, 0, 2);
            this._lpAdvancedSettings.Controls.Add(this._gcSpecLink, 0, 3);
            this._lpAdvancedSettings.Controls.Add(this._lcFlangeStdPropName, 0, 0);
            this._lpAdvancedSettings.Controls.Add(this._lcPrioritizedPartPropName, 0, 4);
            this._lpAdvancedSettings.Controls.Add(this._lcUseNominalUnit, 0, 5);
            this._lpAdvancedSettings.Controls.Add(this._leFlangeStdPropName, 1, 0);
            this._lpAdvancedSettings.Controls.Add(this._lePrioritizedPartPropName, 1, 4);
            this._lpAdvancedSettings.Controls.Add(this._ccUseNominalUnit, 1, 5);
            this._lpAdvancedSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lpAdvancedSettings.Location = new System.Drawing.Point(2, 23);
            this._lpAdvancedSettings.Margin = new System.Windows.Forms.Padding(0);
            this._lpAdvancedSettings.Name = "_lpAdvancedSettings";
            this._lpAdvancedSettings.Padding = new System.Windows.Forms.Padding(8);
            this._lpAdvancedSettings.RowCount = 6;
            this._lpAdvancedSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpAdvancedSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpAdvancedSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpAdvancedSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpAdvancedSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpAdvancedSettings.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpAdvancedSettings.Size = new System.Drawing.Size(1206, 499);
            this._lpAdvancedSettings.TabIndex = 0;
            // 
            // _gcLevelOfDetail
            // 
            this._gcLevelOfDetail.AutoSize = true;
            this._gcLevelOfDetail.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._lpAdvancedSettings.SetColumnSpan(this._gcLevelOfDetail, 3);
            this._gcLevelOfDetail.Controls.Add(this._lpLevelOfDetail);
            this._gcLevelOfDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this._gcLevelOfDetail.Location = new System.Drawing.Point(8, 36);
            this._gcLevelOfDetail.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this._gcLevelOfDetail.Name = "_gcLevelOfDetail";
            this._gcLevelOfDetail.Size = new System.Drawing.Size(1190, 147);
            this._gcLevelOfDetail.TabIndex = 0;
            this._gcLevelOfDetail.Text = "ResXX:Level of Detail";
            // 
            // _lpLevelOfDetail
            // 
            this._lpLevelOfDetail.AutoSize = true;
            this._lpLevelOfDetail.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._lpLevelOfDetail.ColumnCount = 3;
            this._lpLevelOfDetail.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._lpLevelOfDetail.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._lpLevelOfDetail.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._lpLevelOfDetail.Controls.Add(this._ceBoltSet, 0, 0);
            this._lpLevelOfDetail.Controls.Add(this._ceUseSingleBolt, 1, 0);
            this._lpLevelOfDetail.Controls.Add(this._tbLevelOfDetail, 0, 1);
            this._lpLevelOfDetail.Controls.Add(this._dgLevelOfDetail, 0, 2);
            this._lpLevelOfDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lpLevelOfDetail.Location = new System.Drawing.Point(2, 23);
            this._lpLevelOfDetail.Margin = new System.Windows.Forms.Padding(0);
            this._lpLevelOfDetail.Name = "_lpLevelOfDetail";
            this._lpLevelOfDetail.Padding = new System.Windows.Forms.Padding(8);
            this._lpLevelOfDetail.RowCount = 3;
            this._lpLevelOfDetail.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpLevelOfDetail.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpLevelOfDetail.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._lpLevelOfDetail.Size = new System.Drawing.Size(1186, 122);
            this._lpLevelOfDetail.TabIndex = 0;
            // 
            // _ceBoltSet
            // 
            this._ceBoltSet.Dock = System.Windows.Forms.DockStyle.Fill;
            this._ceBoltSet.Location = new System.Drawing.Point(8, 8);
            this._ceBoltSet.Margin = new System.Windows.Forms.Padding(0, 0, 3, 8);
            this._ceBoltSet.MinimumSize = new System.Drawing.Size(0, 20);
            this._ceBoltSet.Name = "_ceBoltSet";
            this._ceBoltSet.Properties.AutoWidth = true;
            this._ceBoltSet.Properties.Caption = "ResXX:Use Bolt Sets";
            this._ceBoltSet.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this._ceBoltSet.Properties.RadioGroupIndex = 1;
            this._ceBoltSet.Properties.CheckedChanged += new System.EventHandler(this.OnBoltSet_Properties_CheckedChanged);
            this._ceBoltSet.Size = new System.Drawing.Size(120, 20);
            this._ceBoltSet.TabIndex = 0;
            this._ceBoltSet.TabStop = false;
            // 
            // _ceUseSingleBolt
            // 
            this._ceUseSingleBolt.Dock = System.Windows.Forms.DockStyle.Fill;
            this._ceUseSingleBolt.Location = new System.Drawing.Point(131, 8);
            this._ceUseSingleBolt.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this._ceUseSingleBolt.MinimumSize = new System.Drawing.Size(0, 20);
            this._ceUseSingleBolt.Name = "_ceUseSingleBolt";
            this._ceUseSingleBolt.Properties.AutoWidth = true;
            this._ceUseSingleBolt.Properties.Caption = "ResXX:Use Single Bolt Parts";
            this._ceUseSingleBolt.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this._ceUseSingleBolt.Properties.RadioGroupIndex = 1;
            this._ceUseSingleBolt.Size = new System.Drawing.Size(155, 20);
            this._ceUseSingleBolt.TabIndex = 1;
            this._ceUseSingleBolt.TabStop = false;
            // 
            // _tbLevelOfDetail
            // 
            this._tbLevelOfDetail.AutoSize = true;
            this._tbLevelOfDetail.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._lpLevelOfDetail.SetColumnSpan(this._tbLevelOfDetail, 3);
            this._tbLevelOfDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tbLevelOfDetail.Location = new System.Drawing.Point(8, 36);
            this._tbLevelOfDetail.Margin = new System.Windows.Forms.Padding(0);
            this._tbLevelOfDetail.MinimumSize = new System.Drawing.Size(0, 24);
            this._tbLevelOfDetail.Name = "_tbLevelOfDetail";
            this._tbLevelOfDetail.ShowMoveButtons = false;
            this._tbLevelOfDetail.Size = new System.Drawing.Size(1170, 24);
            this._tbLevelOfDetail.TabIndex = 2;
            // 
            // _dgLevelOfDetail
            // 
            this._lpLevelOfDetail.SetColumnSpan(this._dgLevelOfDetail, 3);
            this._dgLevelOfDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this._dgLevelOfDetail.Location = new System.Drawing.Point(8, 60);
            this._dgLevelOfDetail.MainView = this._dvLevelOfDetail;
            this._dgLevelOfDetail.Margin = new System.Windows.Forms.Padding(0);
            this._dgLevelOfDetail.Name = "_dgLevelOfDetail";
            this._dgLevelOfDetail.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this._colLevelOfDetail_ClassName_LookUpEdit,
            this._colLevelOfDetail_DisplayName_TextEdit,
            this._colLevelOfDetail_PartType_LookUpEdit,
            this._colLevelOfDetail_IsBolt_CheckEdit});
            this._dgLevelOfDetail.Size = new System.Drawing.Size(1170, 54);
            this._dgLevelOfDetail.TabIndex = 3;
            this._dgLevelOfDetail.ToolTipController = this._dgAdvancedBoltSetProperties_ToolTipController;
            this._dgLevelOfDetail.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this._dvLevelOfDetail});
            // 
            // _dvLevelOfDetail
            // 
            this._dvLevelOfDetail.Appearance.HeaderPanel.Options.UseTextOptions = true;
            this._dvLevelOfDetail.Appearance.HeaderPanel.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this._dvLevelOfDetail.AutoFillColumn = this._colLevelOfDetail_DisplayName;
            this._dvLevelOfDetail.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this._colLevelOfDetail_ClassName,
            this._colLevelOfDetail_DisplayName,
            this._colLevelOfDetail_PartType,
            this._colLevelOfDetail_IsBolt});
            this._dvLevelOfDetail.GridControl = this._dgLevelOfDetail;
            this._dvLevelOfDetail.Name = "_dvLevelOfDetail";
            this._dvLevelOfDetail.OptionsNavigation.EnterMoveNextColumn = true;
            this._dvLevelOfDetail.OptionsView.RowAutoHeight = true;
            this._dvLevelOfDetail.OptionsView.ShowGroupPanel = false;
            this._dvLevelOfDetail.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.OnLevelOfDetail_CustomDrawCell);
            this._dvLevelOfDetail.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.OnLevelOfDetail_RowCellStyle);
            this._dvLevelOfDetail.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.OnLevelOfDetail_FocusedRowChanged);
            this._dvLevelOfDetail.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.OnLevelOfDetail_CellValueChanged);
            this._dvLevelOfDetail.RowCountChanged += new System.EventHandler(this.OnLevelOfDetail_RowCountChanged);
            // 
            // _colLevelOfDetail_DisplayName
            // 
            this._colLevelOfDetail_DisplayName.Caption = "ResXX:Display Name";
            this._colLevelOfDetail_DisplayName.ColumnEdit = this._colLevelOfDetail_DisplayName_TextEdit;
            this._colLevelOfDetail_DisplayName.FieldName = "DisplayName";
            this._colLevelOfDetail_DisplayName.Name = "_colLevelOfDetail_DisplayName";
            this._colLevelOfDetail_DisplayName.Visible = true;
            this._colLevelOfDetail_DisplayName.VisibleIndex = 1;
            this._colLevelOfDetail_DisplayName.Width = 353;
            // 
            // _colLevelOfDetail_DisplayName_TextEdit
            // 
            this._colLevelOfDetail_DisplayName_TextEdit.Name = "_colLevelOfDetail_DisplayName_TextEdit";
            // 
            // _colLevelOfDetail_ClassName
            // 
            this._colLevelOfDetail_ClassName.Caption = "ResXX:Class";
            this._colLevelOfDetail_ClassName.ColumnEdit = this._colLevelOfDetail_ClassName_LookUpEdit;
            this._colLevelOfDetail_ClassName.FieldName = "ClassName";
            this._colLevelOfDetail_ClassName.Name = "_colLevelOfDetail_ClassName";
            this._colLevelOfDetail_ClassName.Visible = true;
            this._colLevelOfDetail_ClassName.VisibleIndex = 0;
            this._colLevelOfDetail_ClassName.Width = 102;
            // 
            // _colLevelOfDetail_ClassName_LookUpEdit
            // 
            this._colLevelOfDetail_ClassName_LookUpEdit.AcceptEditorTextAsNewValue = DevExpress.Utils.DefaultBoolean.True;
            this._colLevelOfDetail_ClassName_LookUpEdit.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this._colLevelOfDetail_ClassName_LookUpEdit.BestFitMode = DevExpress.XtraEditors.Controls.BestFitMode.BestFit;
            this._colLevelOfDetail_ClassName_LookUpEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._colLevelOfDetail_ClassName_LookUpEdit.Name = "_colLevelOfDetail_ClassName_LookUpEdit";
            this._colLevelOfDetail_ClassName_LookUpEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
            // 
            // _colLevelOfDetail_PartType
            // 
            this._colLevelOfDetail_PartType.Caption = "ResXX:Part Type";
            this._colLevelOfDetail_PartType.ColumnEdit = this._colLevelOfDetail_PartType_LookUpEdit;
            this._colLevelOfDetail_PartType.FieldName = "PartType";
            this._colLevelOfDetail_PartType.Name = "_colLevelOfDetail_PartType";
            this._colLevelOfDetail_PartType.Visible = true;
            this._colLevelOfDetail_PartType.VisibleIndex = 2;
            this._colLevelOfDetail_PartType.Width = 176;
            // 
            // _colLevelOfDetail_PartType_LookUpEdit
            // 
            this._colLevelOfDetail_PartType_LookUpEdit.AcceptEditorTextAsNewValue = DevExpress.Utils.DefaultBoolean.True;
            this._colLevelOfDetail_PartType_LookUpEdit.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this._colLevelOfDetail_PartType_LookUpEdit.BestFitMode = DevExpress.XtraEditors.Controls.BestFitMode.BestFit;
            this._colLevelOfDetail_PartType_LookUpEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._colLevelOfDetail_PartType_LookUpEdit.Name = "_colLevelOfDetail_PartType_LookUpEdit";
            this._colLevelOfDetail_PartType_LookUpEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
            // 
            // _colLevelOfDetail_IsBolt
            // 
            this._colLevelOfDetail_IsBolt.Caption = "ResXX:Is Bolt";
            this._colLevelOfDetail_IsBolt.ColumnEdit = this._colLevelOfDetail_IsBolt_CheckEdit;
            this._colLevelOfDetail_IsBolt.FieldName = "IsBolt";
            this._colLevelOfDetail_IsBolt.Name = "_colLevelOfDetail_IsBolt";
            this._colLevelOfDetail_IsBolt.UnboundType = DevExpress.Data.UnboundColumnType.Boolean;
            this._colLevelOfDetail_IsBolt.Visible = true;
            this._colLevelOfDetail_IsBolt.VisibleIndex = 3;
            this._colLevelOfDetail_IsBolt.Width = 89;
            // 
            // _colLevelOfDetail_IsBolt_CheckEdit
            // 
            this._colLevelOfDetail_IsBolt_CheckEdit.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this._colLevelOfDetail_IsBolt_CheckEdit.Name = "_colLevelOfDetail_IsBolt_CheckEdit";
            this._colLevelOfDetail_IsBolt_CheckEdit.EditValueChanged += new System.EventHandler(this.OnlLevelOfDetail_IsBolt_EditValueChanged);
            // 
            // _gcAdvancedBoltSetProperties
            // 
            this._gcAdvancedBoltSetProperties.AutoSize = true;
            this._gcAdvancedBoltSetProperties.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._lpAdvancedSettings.SetColumnSpan(this._gcAdvancedBoltSetProperties, 3);
            this._gcAdvancedBoltSetProperties.Controls.Add(this._lpAdvancedBoltSetProperties);
            this._gcAdvancedBoltSetProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this._gcAdvancedBoltSetProperties.Location = new System.Drawing.Point(8, 191);
            this._gcAdvancedBoltSetProperties.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this._gcAdvancedBoltSetProperties.Name = "_gcAdvancedBoltSetProperties";
            this._gcAdvancedBoltSetProperties.Size = new System.Drawing.Size(1190, 147);
            this._gcAdvancedBoltSetProperties.TabIndex = 1;
            this._gcAdvancedBoltSetProperties.Text = "ResXX:Advanced Bolt && Boltset Properties";
            // 
            // _lpAdvancedBoltSetProperties
            // 
            this._lpAdvancedBoltSetProperties.AutoSize = true;
            this._lpAdvancedBoltSetProperties.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._lpAdvancedBoltSetProperties.ColumnCount = 1;
            this._lpAdvancedBoltSetProperties.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._lpAdvancedBoltSetProperties.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._lpAdvancedBoltSetProperties.Controls.Add(this._dgAdvancedBoltSetProperties, 0, 0);
            this._lpAdvancedBoltSetProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lpAdvancedBoltSetProperties.Location = new System.Drawing.Point(2, 23);
            this._lpAdvancedBoltSetProperties.Margin = new System.Windows.Forms.Padding(0);
            this._lpAdvancedBoltSetProperties.Name = "_lpAdvancedBoltSetProperties";
            this._lpAdvancedBoltSetProperties.Padding = new System.Windows.Forms.Padding(8);
            this._lpAdvancedBoltSetProperties.RowCount = 1;
            this._lpAdvancedBoltSetProperties.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._lpAdvancedBoltSetProperties.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 106F));
            this._lpAdvancedBoltSetProperties.Size = new System.Drawing.Size(1186, 122);
            this._lpAdvancedBoltSetProperties.TabIndex = 0;
            // 
            // _dgAdvancedBoltSetProperties
            // 
            this._dgAdvancedBoltSetProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this._dgAdvancedBoltSetProperties.Location = new System.Drawing.Point(8, 8);
            this._dgAdvancedBoltSetProperties.MainView = this._dvAdvancedBoltSetProperties;
            this._dgAdvancedBoltSetProperties.Margin = new System.Windows.Forms.Padding(0);
            this._dgAdvancedBoltSetProperties.Name = "_dgAdvancedBoltSetProperties";
            this._dgAdvancedBoltSetProperties.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this._advancedBoltSetProperties_PropertyName_LookUpEdit,
            this._advancedBoltSetProperties_DisplayName_TextEdit,
            this._advancedBoltSetProperties_MaxSize_TextEdit});
            this._dgAdvancedBoltSetProperties.Size = new System.Drawing.Size(1170, 106);
            this._dgAdvancedBoltSetProperties.TabIndex = 0;
            this._dgAdvancedBoltSetProperties.ToolTipController = this._dgAdvancedBoltSetProperties_ToolTipController;
            this._dgAdvancedBoltSetProperties.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this._dvAdvancedBoltSetProperties});
            // 
            // _dvAdvancedBoltSetProperties
            // 
            this._dvAdvancedBoltSetProperties.Appearance.HeaderPanel.Options.UseTextOptions = true;
            this._dvAdvancedBoltSetProperties.Appearance.HeaderPanel.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this._dvAdvancedBoltSetProperties.AutoFillColumn = this._advancedBoltSetProperties_DisplayName;
            this._dvAdvancedBoltSetProperties.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this._advancedBoltSetProperties_PropertyName,
            this._advancedBoltSetProperties_DisplayName,
            this._advancedBoltSetProperties_MaxSize});
            this._dvAdvancedBoltSetProperties.GridControl = this._dgAdvancedBoltSetProperties;
            this._dvAdvancedBoltSetProperties.Name = "_dvAdvancedBoltSetProperties";
            this._dvAdvancedBoltSetProperties.OptionsNavigation.EnterMoveNextColumn = true;
            this._dvAdvancedBoltSetProperties.OptionsView.RowAutoHeight = true;
            this._dvAdvancedBoltSetProperties.OptionsView.ShowGroupPanel = false;
            this._dvAdvancedBoltSetProperties.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.OnAdvancedBoltSetProperties_CustomDrawRowIndicator);
            this._dvAdvancedBoltSetProperties.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.OnAdvancedBoltSetProperties_RowCellStyle);
            this._dvAdvancedBoltSetProperties.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.OnAdvancedBoltSetProperties_ShowingEditor);
            this._dvAdvancedBoltSetProperties.ShownEditor += new System.EventHandler(this.OnAdvancedBoltSetProperties_ShownEditor);
            this._dvAdvancedBoltSetProperties.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.OnAdvancedBoltSetProperties_CellValueChanged);
            this._dvAdvancedBoltSetProperties.RowCountChanged += new System.EventHandler(this.OnAdvancedBoltSetProperties_RowCountChanged);
            // 
            // _advancedBoltSetProperties_DisplayName
            // 
            this._advancedBoltSetProperties_DisplayName.Caption = "ResXX:Display Name";
            this._advancedBoltSetProperties_DisplayName.FieldName = "DisplayName";
            this._advancedBoltSetProperties_DisplayName.Name = "_advancedBoltSetProperties_DisplayName";
            this._advancedBoltSetProperties_DisplayName.Visible = true;
            this._advancedBoltSetProperties_DisplayName.VisibleIndex = 1;
            this._advancedBoltSetProperties_DisplayName.Width = 499;
            // 
            // _advancedBoltSetProperties_PropertyName
            // 
            this._advancedBoltSetProperties_PropertyName.Caption = "ResXX:Property Name";
            this._advancedBoltSetProperties_PropertyName.ColumnEdit = this._advancedBoltSetProperties_PropertyName_LookUpEdit;
            this._advancedBoltSetProperties_PropertyName.FieldName = "PropertyName";
            this._advancedBoltSetProperties_PropertyName.Name = "_advancedBoltSetProperties_PropertyName";
            this._advancedBoltSetProperties_PropertyName.Visible = true;
            this._advancedBoltSetProperties_PropertyName.VisibleIndex = 0;
            this._advancedBoltSetProperties_PropertyName.Width = 126;
            // 
            // _advancedBoltSetProperties_PropertyName_LookUpEdit
            // 
            this._advancedBoltSetProperties_PropertyName_LookUpEdit.AcceptEditorTextAsNewValue = DevExpress.Utils.DefaultBoolean.True;
            this._advancedBoltSetProperties_PropertyName_LookUpEdit.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this._advancedBoltSetProperties_PropertyName_LookUpEdit.AutoHeight = false;
            this._advancedBoltSetProperties_PropertyName_LookUpEdit.BestFitMode = DevExpress.XtraEditors.Controls.BestFitMode.BestFit;
            this._advancedBoltSetProperties_PropertyName_LookUpEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._advancedBoltSetProperties_PropertyName_LookUpEdit.Name = "_advancedBoltSetProperties_PropertyName_LookUpEdit";
            this._advancedBoltSetProperties_PropertyName_LookUpEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
            // 
            // _advancedBoltSetProperties_MaxSize
            // 
            this._advancedBoltSetProperties_MaxSize.Caption = "ResXX:Max Size";
            this._advancedBoltSetProperties_MaxSize.ColumnEdit = this._advancedBoltSetProperties_MaxSize_TextEdit;
            this._advancedBoltSetProperties_MaxSize.FieldName = "MaxSize";
            this._advancedBoltSetProperties_MaxSize.Name = "_advancedBoltSetProperties_MaxSize";
            this._advancedBoltSetProperties_MaxSize.Visible = true;
            this._advancedBoltSetProperties_MaxSize.VisibleIndex = 2;
            this._advancedBoltSetProperties_MaxSize.Width = 95;
            // 
            // _advancedBoltSetProperties_MaxSize_TextEdit
            // 
            this._advancedBoltSetProperties_MaxSize_TextEdit.AutoHeight = false;
            this._advancedBoltSetProperties_MaxSize_TextEdit.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this._advancedBoltSetProperties_MaxSize_TextEdit.Name = "_advancedBoltSetProperties_MaxSize_TextEdit";
            // 
            // _advancedBoltSetProperties_DisplayName_TextEdit
            // 
            this._advancedBoltSetProperties_DisplayName_TextEdit.AutoHeight = false;
            this._advancedBoltSetProperties_DisplayName_TextEdit.Name = "_advancedBoltSetProperties_DisplayName_TextEdit";
            // 
            // _gcSpecLink
            // 
            this._gcSpecLink.AutoSize = true;
            this._gcSpecLink.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._lpAdvancedSettings.SetColumnSpan(this._gcSpecLink, 3);
            this._gcSpecLink.Controls.Add(this._lpSpecLink);
            this._gcSpecLink.Dock = System.Windows.Forms.DockStyle.Fill;
            this._gcSpecLink.Location = new System.Drawing.Point(8, 346);
            this._gcSpecLink.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this._gcSpecLink.Name = "_gcSpecLink";
            this._gcSpecLink.Size = new System.Drawing.Size(1190, 89);
            this._gcSpecLink.TabIndex = 2;
            this._gcSpecLink.Text = "ResXX:Link Bolt Properties with Plant 3D Pipe Spec:";
            // 
            // _lpSpecLink
            // 
            this._lpSpecLink.AutoSize = true;
            this._lpSpecLink.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._lpSpecLink.ColumnCount = 3;
            this._lpSpecLink.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._lpSpecLink.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._lpSpecLink.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._lpSpecLink.Controls.Add(this._lcSpecLink, 0, 0);
            this._lpSpecLink.Controls.Add(this._lcSpecLinkCategoryPropName, 0, 1);
            this._lpSpecLink.Controls.Add(this._ccSpecLink, 1, 0);
            this._lpSpecLink.Controls.Add(this._leSpecLinkCategoryPropName, 1, 1);
            this._lpSpecLink.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lpSpecLink.Location = new System.Drawing.Point(2, 23);
            this._lpSpecLink.Margin = new System.Windows.Forms.Padding(0);
            this._lpSpecLink.Name = "_lpSpecLink";
            this._lpSpecLink.Padding = new System.Windows.Forms.Padding(8);
            this._lpSpecLink.RowCount = 2;
            this._lpSpecLink.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpSpecLink.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpSpecLink.Size = new System.Drawing.Size(1186, 64);
            this._lpSpecLink.TabIndex = 0;
            // 
            // _lcSpecLink
            // 
            this._lcSpecLink.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lcSpecLink.Location = new System.Drawing.Point(8, 8);
            this._lcSpecLink.Margin = new System.Windows.Forms.Padding(0, 0, 3, 8);
            this._lcSpecLink.MinimumSize = new System.Drawing.Size(0, 20);
            this._lcSpecLink.Name = "_lcSpecLink";
            this._lcSpecLink.Size = new System.Drawing.Size(222, 20);
            this._lcSpecLink.TabIndex = 0;
            this._lcSpecLink.Text = "ResXX:Link Bolt Properties";
            // 
            // _lcSpecLinkCategoryPropName
            // 
            this._lcSpecLinkCategoryPropName.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lcSpecLinkCategoryPropName.Location = new System.Drawing.Point(8, 36);
            this._lcSpecLinkCategoryPropName.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this._lcSpecLinkCategoryPropName.MinimumSize = new System.Drawing.Size(0, 20);
            this._lcSpecLinkCategoryPropName.Name = "_lcSpecLinkCategoryPropName";
            this._lcSpecLinkCategoryPropName.Size = new System.Drawing.Size(222, 20);
            this._lcSpecLinkCategoryPropName.TabIndex = 1;
            this._lcSpecLinkCategoryPropName.Text = "ResXX:Linked Property for Plant 3D Pipe Spec:";
            // 
            // _ccSpecLink
            // 
            this._ccSpecLink.Dock = System.Windows.Forms.DockStyle.Fill;
            this._ccSpecLink.Location = new System.Drawing.Point(233, 8);
            this._ccSpecLink.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this._ccSpecLink.MinimumSize = new System.Drawing.Size(0, 20);
            this._ccSpecLink.Name = "_ccSpecLink";
            this._ccSpecLink.Properties.AutoWidth = true;
            this._ccSpecLink.Properties.Caption = "";
            this._ccSpecLink.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.SvgToggle3;
            this._ccSpecLink.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Default;
            this._ccSpecLink.Size = new System.Drawing.Size(300, 20);
            this._ccSpecLink.TabIndex = 2;
            this._ccSpecLink.CheckedChanged += new System.EventHandler(this.OnSpecLink_CheckedChanged);
            // 
            // _leSpecLinkCategoryPropName
            // 
            this._leSpecLinkCategoryPropName.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", this._ccSpecLink, "Checked", true));
            this._leSpecLinkCategoryPropName.Dock = System.Windows.Forms.DockStyle.Fill;
            this._leSpecLinkCategoryPropName.Location = new System.Drawing.Point(233, 36);
            this._leSpecLinkCategoryPropName.Margin = new System.Windows.Forms.Padding(0);
            this._leSpecLinkCategoryPropName.MinimumSize = new System.Drawing.Size(300, 20);
            this._leSpecLinkCategoryPropName.Name = "_leSpecLinkCategoryPropName";
            this._leSpecLinkCategoryPropName.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this._leSpecLinkCategoryPropName.Properties.BestFitMode = DevExpress.XtraEditors.Controls.BestFitMode.BestFit;
            this._leSpecLinkCategoryPropName.Properties.BestFitRowCount = 40;
            this._leSpecLinkCategoryPropName.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._leSpecLinkCategoryPropName.Properties.NullValuePrompt = "ResXX:Set linked property name";
            this._leSpecLinkCategoryPropName.Properties.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.OnSpecLinkCategoryPropName_Properties_QueryPopUp);
            this._leSpecLinkCategoryPropName.Properties.Validating += new System.ComponentModel.CancelEventHandler(this.OnSpecLinkCategoryPropName_Properties_Validating);
            this._leSpecLinkCategoryPropName.Size = new System.Drawing.Size(300, 20);
            this._leSpecLinkCategoryPropName.TabIndex = 3;
            this._leSpecLinkCategoryPropName.EditValueChanged += new System.EventHandler(this.OnSpecLinkCategoryPropName_EditValueChanged);
            // 
            // _lcFlangeStdPropName
            // 
            this._lcFlangeStdPropName.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lcFlangeStdPropName.Location = new System.Drawing.Point(8, 8);
            this._lcFlangeStdPropName.Margin = new System.Windows.Forms.Padding(0, 0, 3, 8);
            this._lcFlangeStdPropName.MinimumSize = new System.Drawing.Size(0, 20);
            this._lcFlangeStdPropName.Name = "_lcFlangeStdPropName";
            this._lcFlangeStdPropName.Size = new System.Drawing.Size(224, 20);
            this._lcFlangeStdPropName.TabIndex = 3;
            this._lcFlangeStdPropName.Text = "ResXX:Flange Standard Property Name:";
            // 
            // _lcPrioritizedPartPropName
            // 
            this._lcPrioritizedPartPropName.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lcPrioritizedPartPropName.Location = new System.Drawing.Point(8, 443);
            this._lcPrioritizedPartPropName.Margin = new System.Windows.Forms.Padding(0, 0, 3, 8);
            this._lcPrioritizedPartPropName.MinimumSize = new System.Drawing.Size(0, 20);
            this._lcPrioritizedPartPropName.Name = "_lcPrioritizedPartPropName";
            this._lcPrioritizedPartPropName.Size = new System.Drawing.Size(224, 20);
            this._lcPrioritizedPartPropName.TabIndex = 4;
            this._lcPrioritizedPartPropName.Text = "ResXX:Prioritized Part Property Name:";
            // 
            // _lcUseNominalUnit
            // 
            this._lcUseNominalUnit.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lcUseNominalUnit.Location = new System.Drawing.Point(8, 471);
            this._lcUseNominalUnit.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this._lcUseNominalUnit.MinimumSize = new System.Drawing.Size(0, 20);
            this._lcUseNominalUnit.Name = "_lcUseNominalUnit";
            this._lcUseNominalUnit.Size = new System.Drawing.Size(224, 20);
            this._lcUseNominalUnit.TabIndex = 5;
            this._lcUseNominalUnit.Text = "ResXX:Use Nominal Unit for Length Conversion";
            this._lcUseNominalUnit.ToolTipController = this._dgLevelOfDetail_ToolTipController;
            // 
            // _leFlangeStdPropName
            // 
            this._leFlangeStdPropName.Dock = System.Windows.Forms.DockStyle.Fill;
            this._leFlangeStdPropName.Location = new System.Drawing.Point(235, 8);
            this._leFlangeStdPropName.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this._leFlangeStdPropName.MinimumSize = new System.Drawing.Size(300, 20);
            this._leFlangeStdPropName.Name = "_leFlangeStdPropName";
            this._leFlangeStdPropName.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this._leFlangeStdPropName.Properties.BestFitMode = DevExpress.XtraEditors.Controls.BestFitMode.BestFit;
            this._leFlangeStdPropName.Properties.BestFitRowCount = 40;
            this._leFlangeStdPropName.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._leFlangeStdPropName.Properties.NullValuePrompt = "ResXX:Set flange standard property";
            this._leFlangeStdPropName.Properties.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.OnFlangeStdPropName_Properties_QueryPopUp);
            this._leFlangeStdPropName.Properties.Validating += new System.ComponentModel.CancelEventHandler(this.OnFlangeStdPropName_Properties_Validating);
            this._leFlangeStdPropName.Size = new System.Drawing.Size(300, 20);
            this._leFlangeStdPropName.TabIndex = 6;
            this._leFlangeStdPropName.EditValueChanged += new System.EventHandler(this.OnFlangeStdPropName_EditValueChanged);
            // 
            // _lePrioritizedPartPropName
            // 
            this._lePrioritizedPartPropName.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lePrioritizedPartPropName.Location = new System.Drawing.Point(235, 443);
            this._lePrioritizedPartPropName.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this._lePrioritizedPartPropName.MinimumSize = new System.Drawing.Size(300, 20);
            this._lePrioritizedPartPropName.Name = "_lePrioritizedPartPropName";
            this._lePrioritizedPartPropName.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this._lePrioritizedPartPropName.Properties.BestFitMode = DevExpress.XtraEditors.Controls.BestFitMode.BestFit;
            this._lePrioritizedPartPropName.Properties.BestFitRowCount = 40;
            this._lePrioritizedPartPropName.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._lePrioritizedPartPropName.Properties.NullValuePrompt = "ResXX:Set priorized part property";
            this._lePrioritizedPartPropName.Properties.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.OnPrioritizedPartPropName_Properties_QueryPopUp);
            this._lePrioritizedPartPropName.Properties.Validating += new System.ComponentModel.CancelEventHandler(this.OnPrioritizedPartPropName_Properties_Validating);
            this._lePrioritizedPartPropName.Size = new System.Drawing.Size(300, 20);
            this._lePrioritizedPartPropName.TabIndex = 7;
            this._lePrioritizedPartPropName.EditValueChanged += new System.EventHandler(this.OnPrioritizedPartPropName_EditValueChanged);
            // 
            // _ccUseNominalUnit
            // 
            this._ccUseNominalUnit.Dock = System.Windows.Forms.DockStyle.Fill;
            this._ccUseNominalUnit.Location = new System.Drawing.Point(235, 471);
            this._ccUseNominalUnit.Margin = new System.Windows.Forms.Padding(0);
            this._ccUseNominalUnit.Name = "_ccUseNominalUnit";
            this._ccUseNominalUnit.Properties.AutoWidth = true;
            this._ccUseNominalUnit.Properties.Caption = "";
            this._ccUseNominalUnit.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.SvgToggle3;
            this._ccUseNominalUnit.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Default;
            this._ccUseNominalUnit.Size = new System.Drawing.Size(300, 20);
            this._ccUseNominalUnit.TabIndex = 8;
            this._ccUseNominalUnit.ToolTipController = this._dgLevelOfDetail_ToolTipController;
            this._ccUseNominalUnit.CheckedChanged += new System.EventHandler(this.OnUseNominalUnit_CheckedChanged);
            // 
            // _btCleanSync
            // 
            this._btCleanSync.Dock = System.Windows.Forms.DockStyle.Fill;
            this._btCleanSync.Location = new System.Drawing.Point(3, 693);
            this._btCleanSync.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this._btCleanSync.MaximumSize = new System.Drawing.Size(0, 25);
            this._btCleanSync.MinimumSize = new System.Drawing.Size(0, 25);
            this._btCleanSync.Name = "_btCleanSync";
            this._btCleanSync.Size = new System.Drawing.Size(1210, 25);
            this._btCleanSync.TabIndex = 3;
            this._btCleanSync.Text = "ResXX:Clean Database Sync";
            this._btCleanSync.Click += new System.EventHandler(this.OnCleanSync_Click);
            // 
            // PlantProjectSetupControlBoltCalculationSetupContent
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1216, 724);
            this.Controls.Add(this._sbcBase);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "PlantProjectSetupControlBoltCalculationSetupContent";
            this.Text = "ResXX:PlantProjectSetupControl.PlantExpressContent.BoltCalculation.Setup";
            ((System.ComponentModel.ISupportInitialize)(this._bmBoltCatalog_BehaviourManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._beBoltCatalog.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._beReferencePlant3DCatalog.Properties)).EndInit();
            this._sbcBase.ResumeLayout(false);
            this._tlBase.ResumeLayout(false);
            this._tlBase.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._ceActivateBoltCalc.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._gcCatalogs)).EndInit();
            this._gcCatalogs.ResumeLayout(false);
            this._gcCatalogs.PerformLayout();
            this._lpCatalogs.ResumeLayout(false);
            this._lpCatalogs.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._beBoltLanguage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbBoltLanguage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._gcAdvancedSettings)).EndInit();
            this._gcAdvancedSettings.ResumeLayout(false);
            this._gcAdvancedSettings.PerformLayout();
            this._lpAdvancedSettings.ResumeLayout(false);
            this._lpAdvancedSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._gcLevelOfDetail)).EndInit();
            this._gcLevelOfDetail.ResumeLayout(false);
            this._gcLevelOfDetail.PerformLayout();
            this._lpLevelOfDetail.ResumeLayout(false);
            this._lpLevelOfDetail.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._ceBoltSet.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._ceUseSingleBolt.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._dgLevelOfDetail)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._dvLevelOfDetail)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._colLevelOfDetail_DisplayName_TextEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._colLevelOfDetail_ClassName_LookUpEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._colLevelOfDetail_PartType_LookUpEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._colLevelOfDetail_IsBolt_CheckEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._gcAdvancedBoltSetProperties)).EndInit();
            this._gcAdvancedBoltSetProperties.ResumeLayout(false);
            this._gcAdvancedBoltSetProperties.PerformLayout();
            this._lpAdvancedBoltSetProperties.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._dgAdvancedBoltSetProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._dvAdvancedBoltSetProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._advancedBoltSetProperties_PropertyName_LookUpEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._advancedBoltSetProperties_MaxSize_TextEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._advancedBoltSetProperties_DisplayName_TextEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._gcSpecLink)).EndInit();
            this._gcSpecLink.ResumeLayout(false);
            this._gcSpecLink.PerformLayout();
            this._lpSpecLink.ResumeLayout(false);
            this._lpSpecLink.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._ccSpecLink.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._leSpecLinkCategoryPropName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._leFlangeStdPropName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._lePrioritizedPartPropName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._ccUseNominalUnit.Properties)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
