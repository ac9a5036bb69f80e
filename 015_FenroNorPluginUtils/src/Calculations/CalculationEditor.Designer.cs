namespace FenroNor.PluginUtils.Calculations
{
    partial class CalculationEditor
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.Utils.Animation.PushTransition pushTransition1 = new DevExpress.Utils.Animation.PushTransition();
            this._tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this._plInfo = new DevExpress.XtraEditors.PanelControl();
            this._lpInfo = new System.Windows.Forms.TableLayoutPanel();
            this._description = new DevExpress.XtraEditors.LabelControl();
            this._header = new DevExpress.XtraEditors.LabelControl();
            this._tlpPartType = new System.Windows.Forms.TableLayoutPanel();
            this._pidClassesRadioBtn = new DevExpress.XtraEditors.CheckEdit();
            this._barManager = new DevExpress.XtraBars.BarManager(this.components);
            this._barStatus = new DevExpress.XtraBars.Bar();
            this._bsiDialogId = new DevExpress.XtraBars.BarStaticItem();
            this._barAndDockingController = new DevExpress.XtraBars.BarAndDockingController(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this._toolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this._p3dClassesRadioBtn = new DevExpress.XtraEditors.CheckEdit();
            this._pidDrawingRadioBtn = new DevExpress.XtraEditors.CheckEdit();
            this._p3dDrawingRadioBtn = new DevExpress.XtraEditors.CheckEdit();
            this._orthoDrawingRadioBtn = new DevExpress.XtraEditors.CheckEdit();
            this._sccDefine = new DevExpress.XtraEditors.SplitContainerControl();
            this._tlpClasses = new System.Windows.Forms.TableLayoutPanel();
            this._tlvClasses = new DevExpress.XtraTreeList.TreeList();
            this._tlcClass = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this._propertyTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._grpExpression = new DevExpress.XtraEditors.GroupControl();
            this.tlpExpression = new System.Windows.Forms.TableLayoutPanel();
            this._editBtn = new DevExpress.XtraEditors.SimpleButton();
            this._mebExpression = new DevExpress.DataAccess.UI.Native.ExpressionEditor.ExpressionRichEditControl();
            this._grpProperty = new DevExpress.XtraEditors.GroupControl();
            this._tlpProperty = new System.Windows.Forms.TableLayoutPanel();
            this._lueProperty = new DevExpress.XtraEditors.LookUpEdit();
            this._tlpSpacer = new System.Windows.Forms.TableLayoutPanel();
            this._tlpButtonRow = new System.Windows.Forms.TableLayoutPanel();
            this._btOk = new DevExpress.XtraEditors.SimpleButton();
            this._btCancel = new DevExpress.XtraEditors.SimpleButton();
            this._dxErrorProvider = new DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider(this.components);
            this._workspaceManager = new DevExpress.Utils.WorkspaceManager(this.components);
            this._tlpMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._plInfo)).BeginInit();
            this._plInfo.SuspendLayout();
            this._lpInfo.SuspendLayout();
            this._tlpPartType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pidClassesRadioBtn.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._barAndDockingController)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._p3dClassesRadioBtn.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._pidDrawingRadioBtn.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._p3dDrawingRadioBtn.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._orthoDrawingRadioBtn.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._sccDefine)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._sccDefine.Panel1)).BeginInit();
            this._sccDefine.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._sccDefine.Panel2)).BeginInit();
            this._sccDefine.Panel2.SuspendLayout();
            this._sccDefine.SuspendLayout();
            this._tlpClasses.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._tlvClasses)).BeginInit();
            this._propertyTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._grpExpression)).BeginInit();
            this._grpExpression.SuspendLayout();
            this.tlpExpression.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._grpProperty)).BeginInit();
            this._grpProperty.SuspendLayout();
            this._tlpProperty.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._lueProperty.Properties)).BeginInit();
            this._tlpButtonRow.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._dxErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // _tlpMain
            // 
            this._tlpMain.ColumnCount = 1;
            this._tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpMain.Controls.Add(this._plInfo, 0, 0);
            this._tlpMain.Controls.Add(this._tlpPartType, 0, 1);
            this._tlpMain.Controls.Add(this._sccDefine, 0, 2);
            this._tlpMain.Controls.Add(this._tlpButtonRow, 0, 3);
            this._tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpMain.Location = new System.Drawing.Point(0, 0);
            this._tlpMain.Margin = new System.Windows.Forms.Padding(0);
            this._tlpMain.Name = "_tlpMain";
            this._tlpMain.RowCount = 6;
            this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tlpMain.Size = new System.Drawing.Size(745, 557);
            this._tlpMain.TabIndex = 0;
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
            this._plInfo.Size = new System.Drawing.Size(745, 85);
            this._plInfo.TabIndex = 5;
            // 
            // _lpInfo
            // 
            this._lpInfo.AutoSize = true;
            this._lpInfo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._lpInfo.ColumnCount = 1;
            this._lpInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._lpInfo.Controls.Add(this._description, 0, 1);
            this._lpInfo.Controls.Add(this._header, 0, 0);
            this._lpInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lpInfo.Location = new System.Drawing.Point(2, 2);
            this._lpInfo.Margin = new System.Windows.Forms.Padding(0);
            this._lpInfo.Name = "_lpInfo";
            this._lpInfo.Padding = new System.Windows.Forms.Padding(10);
            this._lpInfo.RowCount = 2;
            this._lpInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpInfo.Size = new System.Drawing.Size(741, 81);
            this._lpInfo.TabIndex = 0;
            // 
            // _description
            // 
            this._description.Appearance.Options.UseTextOptions = true;
            this._description.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this._description.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this._description.Dock = System.Windows.Forms.DockStyle.Fill;
            this._description.Location = new System.Drawing.Point(10, 48);
            this._description.Margin = new System.Windows.Forms.Padding(0, 5, 0, 10);
            this._description.Name = "_description";
            this._description.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this._description.Size = new System.Drawing.Size(721, 13);
            this._description.TabIndex = 6;
            this._description.Text = "ResXX:Select class, property and define expression";
            // 
            // _header
            // 
            this._header.Appearance.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._header.Appearance.Options.UseFont = true;
            this._header.Appearance.Options.UseTextOptions = true;
            this._header.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this._header.Dock = System.Windows.Forms.DockStyle.Fill;
            this._header.Location = new System.Drawing.Point(10, 15);
            this._header.Margin = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this._header.Name = "_header";
            this._header.Size = new System.Drawing.Size(721, 23);
            this._header.TabIndex = 5;
            this._header.Text = "ResXX:Define calculation";
            // 
            // _tlpPartType
            // 
            this._tlpPartType.AutoSize = true;
            this._tlpPartType.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlpPartType.ColumnCount = 6;
            this._tlpPartType.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpPartType.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpPartType.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpPartType.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpPartType.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpPartType.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpPartType.Controls.Add(this._pidClassesRadioBtn, 0, 0);
            this._tlpPartType.Controls.Add(this._p3dClassesRadioBtn, 1, 0);
            this._tlpPartType.Controls.Add(this._pidDrawingRadioBtn, 2, 0);
            this._tlpPartType.Controls.Add(this._p3dDrawingRadioBtn, 3, 0);
            this._tlpPartType.Controls.Add(this._orthoDrawingRadioBtn, 4, 0);
            this._tlpPartType.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpPartType.Location = new System.Drawing.Point(10, 85);
            this._tlpPartType.Margin = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this._tlpPartType.Name = "_tlpPartType";
            this._tlpPartType.RowCount = 1;
            this._tlpPartType.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpPartType.Size = new System.Drawing.Size(725, 29);
            this._tlpPartType.TabIndex = 2;
            this._tlpPartType.SizeChanged += new System.EventHandler(this.OnPartType_SizeChanged);
            // 
            // _pidClassesRadioBtn
            // 
            this._pidClassesRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._pidClassesRadioBtn.EditValue = true;
            this._pidClassesRadioBtn.Location = new System.Drawing.Point(0, 0);
            this._pidClassesRadioBtn.Margin = new System.Windows.Forms.Padding(0, 0, 0, 10);
            this._pidClassesRadioBtn.MenuManager = this._barManager;
            this._pidClassesRadioBtn.MinimumSize = new System.Drawing.Size(0, 23);
            this._pidClassesRadioBtn.Name = "_pidClassesRadioBtn";
            this._pidClassesRadioBtn.Properties.AutoWidth = true;
            this._pidClassesRadioBtn.Properties.Caption = "ResXX:P&&ID classes";
            this._pidClassesRadioBtn.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.Radio;
            this._pidClassesRadioBtn.Properties.RadioGroupIndex = 367121;
            this._pidClassesRadioBtn.Size = new System.Drawing.Size(117, 23);
            this._pidClassesRadioBtn.TabIndex = 1;
            this._pidClassesRadioBtn.ToolTipController = this._toolTipController;
            this._pidClassesRadioBtn.CheckedChanged += new System.EventHandler(this.OnClassesDrawingsRadioBtn_CheckedChanged);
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
            this._barManager.ToolTipController = this._toolTipController;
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
            this.barDockControlTop.Size = new System.Drawing.Size(745, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 557);
            this.barDockControlBottom.Manager = this._barManager;
            this.barDockControlBottom.Size = new System.Drawing.Size(745, 23);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Manager = this._barManager;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 557);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(745, 0);
            this.barDockControlRight.Manager = this._barManager;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 557);
            // 
            // _toolTipController
            // 
            this._toolTipController.AllowHtmlText = true;
            this._toolTipController.ToolTipType = DevExpress.Utils.ToolTipType.SuperTip;
            // 
            // _p3dClassesRadioBtn
            // 
            this._p3dClassesRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._p3dClassesRadioBtn.Location = new System.Drawing.Point(127, 0);
            this._p3dClassesRadioBtn.Margin = new System.Windows.Forms.Padding(10, 0, 0, 10);
            this._p3dClassesRadioBtn.MenuManager = this._barManager;
            this._p3dClassesRadioBtn.MinimumSize = new System.Drawing.Size(0, 23);
            this._p3dClassesRadioBtn.Name = "_p3dClassesRadioBtn";
            this._p3dClassesRadioBtn.Properties.AutoWidth = true;
            this._p3dClassesRadioBtn.Properties.Caption = "ResXX:Plant 3D classes";
            this._p3dClassesRadioBtn.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.Radio;
            this._p3dClassesRadioBtn.Properties.RadioGroupIndex = 367121;
            this._p3dClassesRadioBtn.Size = new System.Drawing.Size(133, 23);
            this._p3dClassesRadioBtn.TabIndex = 2;
            this._p3dClassesRadioBtn.TabStop = false;
            this._p3dClassesRadioBtn.ToolTipController = this._toolTipController;
            this._p3dClassesRadioBtn.CheckedChanged += new System.EventHandler(this.OnClassesDrawingsRadioBtn_CheckedChanged);
            // 
            // _pidDrawingRadioBtn
            // 
            this._pidDrawingRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._pidDrawingRadioBtn.Location = new System.Drawing.Point(270, 0);
            this._pidDrawingRadioBtn.Margin = new System.Windows.Forms.Padding(10, 0, 0, 10);
            this._pidDrawingRadioBtn.MenuManager = this._barManager;
            this._pidDrawingRadioBtn.MinimumSize = new System.Drawing.Size(0, 23);
            this._pidDrawingRadioBtn.Name = "_pidDrawingRadioBtn";
            this._pidDrawingRadioBtn.Properties.AutoWidth = true;
            this._pidDrawingRadioBtn.Properties.Caption = "ResXX:P&&ID Drawings";
            this._pidDrawingRadioBtn.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.Radio;
            this._pidDrawingRadioBtn.Properties.RadioGroupIndex = 367121;
            this._pidDrawingRadioBtn.Size = new System.Drawing.Size(127, 23);
            this._pidDrawingRadioBtn.TabIndex = 2;
            this._pidDrawingRadioBtn.TabStop = false;
            this._pidDrawingRadioBtn.ToolTipController = this._toolTipController;
            this._pidDrawingRadioBtn.CheckedChanged += new System.EventHandler(this.OnClassesDrawingsRadioBtn_CheckedChanged);
            // 
            // _p3dDrawingRadioBtn
            // 
            this._p3dDrawingRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._p3dDrawingRadioBtn.Location = new System.Drawing.Point(407, 0);
            this._p3dDrawingRadioBtn.Margin = new System.Windows.Forms.Padding(10, 0, 0, 10);
            this._p3dDrawingRadioBtn.MenuManager = this._barManager;
            this._p3dDrawingRadioBtn.MinimumSize = new System.Drawing.Size(0, 23);
            this._p3dDrawingRadioBtn.Name = "_p3dDrawingRadioBtn";
            this._p3dDrawingRadioBtn.Properties.AutoWidth = true;
            this._p3dDrawingRadioBtn.Properties.Caption = "ResXX:Plant 3D Drawings";
            this._p3dDrawingRadioBtn.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.Radio;
            this._p3dDrawingRadioBtn.Properties.RadioGroupIndex = 367121;
            this._p3dDrawingRadioBtn.Size = new System.Drawing.Size(143, 23);
            this._p3dDrawingRadioBtn.TabIndex = 2;
            this._p3dDrawingRadioBtn.TabStop = false;
            this._p3dDrawingRadioBtn.ToolTipController = this._toolTipController;
            this._p3dDrawingRadioBtn.CheckedChanged += new System.EventHandler(this.OnClassesDrawingsRadioBtn_CheckedChanged);
            // 
            // _orthoDrawingRadioBtn
            // 
            this._orthoDrawingRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._orthoDrawingRadioBtn.Location = new System.Drawing.Point(560, 0);
            this._orthoDrawingRadioBtn.Margin = new System.Windows.Forms.Padding(10, 0, 0, 10);
            this._orthoDrawingRadioBtn.MenuManager = this._barManager;
            this._orthoDrawingRadioBtn.MinimumSize = new System.Drawing.Size(0, 23);
            this._orthoDrawingRadioBtn.Name = "_orthoDrawingRadioBtn";
            this._orthoDrawingRadioBtn.Properties.AutoWidth = true;
            this._orthoDrawingRadioBtn.Properties.Caption = "ResXX:Orthographic Drawings";
            this._orthoDrawingRadioBtn.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.Radio;
            this._orthoDrawingRadioBtn.Properties.RadioGroupIndex = 367121;
            this._orthoDrawingRadioBtn.Size = new System.Drawing.Size(166, 23);
            this._orthoDrawingRadioBtn.TabIndex = 2;
            this._orthoDrawingRadioBtn.TabStop = false;
            this._orthoDrawingRadioBtn.ToolTipController = this._toolTipController;
            this._orthoDrawingRadioBtn.CheckedChanged += new System.EventHandler(this.OnClassesDrawingsRadioBtn_CheckedChanged);
            // 
            // _sccDefine
            // 
            this._sccDefine.Dock = System.Windows.Forms.DockStyle.Fill;
            this._sccDefine.Location = new System.Drawing.Point(10, 124);
            this._sccDefine.Margin = new System.Windows.Forms.Padding(10);
            this._sccDefine.Name = "_sccDefine";
            // 
            // _sccDefine.Panel1
            // 
            this._sccDefine.Panel1.AutoScroll = true;
            this._sccDefine.Panel1.Controls.Add(this._tlpClasses);
            this._sccDefine.Panel1.MinSize = 200;
            this._sccDefine.Panel1.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this._sccDefine.Panel1.Text = "ResXX:Panel1";
            // 
            // _sccDefine.Panel2
            // 
            this._sccDefine.Panel2.AutoScroll = true;
            this._sccDefine.Panel2.Controls.Add(this._propertyTableLayoutPanel);
            this._sccDefine.Panel2.MinSize = 200;
            this._sccDefine.Panel2.Padding = new System.Windows.Forms.Padding(2, 0, 0, 0);
            this._sccDefine.Panel2.Text = "ResXX:Panel2";
            this._sccDefine.Size = new System.Drawing.Size(725, 370);
            this._sccDefine.SplitterPosition = 297;
            this._sccDefine.TabIndex = 6;
            // 
            // _tlpClasses
            // 
            this._tlpClasses.AutoSize = true;
            this._tlpClasses.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlpClasses.ColumnCount = 1;
            this._tlpClasses.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpClasses.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tlpClasses.Controls.Add(this._tlvClasses, 0, 2);
            this._tlpClasses.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpClasses.Location = new System.Drawing.Point(0, 0);
            this._tlpClasses.Margin = new System.Windows.Forms.Padding(0);
            this._tlpClasses.Name = "_tlpClasses";
            this._tlpClasses.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this._tlpClasses.RowCount = 3;
            this._tlpClasses.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpClasses.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpClasses.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpClasses.Size = new System.Drawing.Size(295, 370);
            this._tlpClasses.TabIndex = 0;
            // 
            // _tlvClasses
            // 
            this._tlvClasses.AutoFillColumn = this._tlcClass;
            this._tlvClasses.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this._tlcClass});
            this._tlvClasses.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlvClasses.Location = new System.Drawing.Point(0, 0);
            this._tlvClasses.Margin = new System.Windows.Forms.Padding(0);
            this._tlvClasses.MenuManager = this._barManager;
            this._tlvClasses.Name = "_tlvClasses";
            this._tlvClasses.OptionsBehavior.AutoPopulateColumns = false;
            this._tlvClasses.OptionsBehavior.ReadOnly = true;
            this._tlvClasses.OptionsFilter.ExpandNodesOnFiltering = true;
            this._tlvClasses.OptionsFind.AlwaysVisible = true;
            this._tlvClasses.OptionsSelection.EnableAppearanceFocusedCell = false;
            this._tlvClasses.OptionsView.ShowHorzLines = false;
            this._tlvClasses.OptionsView.ShowIndicator = false;
            this._tlvClasses.OptionsView.ShowVertLines = false;
            this._tlvClasses.OptionsView.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.None;
            this._tlvClasses.Size = new System.Drawing.Size(293, 370);
            this._tlvClasses.TabIndex = 4;
            this._tlvClasses.BeforeExpand += new DevExpress.XtraTreeList.BeforeExpandEventHandler(this.OnClassesTreeView_BeforeExpand);
            this._tlvClasses.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.OnClasses_FocusedNodeChanged);
            // 
            // _tlcClass
            // 
            this._tlcClass.Caption = "ResXX:Class";
            this._tlcClass.FieldName = "DisplayName";
            this._tlcClass.Name = "_tlcClass";
            this._tlcClass.OptionsColumn.AllowEdit = false;
            this._tlcClass.OptionsColumn.ReadOnly = true;
            this._tlcClass.SortMode = DevExpress.XtraGrid.ColumnSortMode.DisplayText;
            this._tlcClass.SortOrder = System.Windows.Forms.SortOrder.Ascending;
            this._tlcClass.Visible = true;
            this._tlcClass.VisibleIndex = 0;
            // 
            // _propertyTableLayoutPanel
            // 
            this._propertyTableLayoutPanel.ColumnCount = 1;
            this._propertyTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._propertyTableLayoutPanel.Controls.Add(this._grpExpression, 0, 2);
            this._propertyTableLayoutPanel.Controls.Add(this._grpProperty, 0, 1);
            this._propertyTableLayoutPanel.Controls.Add(this._tlpSpacer, 0, 0);
            this._propertyTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._propertyTableLayoutPanel.Location = new System.Drawing.Point(2, 0);
            this._propertyTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._propertyTableLayoutPanel.Name = "_propertyTableLayoutPanel";
            this._propertyTableLayoutPanel.RowCount = 3;
            this._propertyTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._propertyTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._propertyTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._propertyTableLayoutPanel.Size = new System.Drawing.Size(421, 370);
            this._propertyTableLayoutPanel.TabIndex = 0;
            // 
            // _grpExpression
            // 
            this._grpExpression.Controls.Add(this.tlpExpression);
            this._grpExpression.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grpExpression.Location = new System.Drawing.Point(0, 97);
            this._grpExpression.Margin = new System.Windows.Forms.Padding(0);
            this._grpExpression.Name = "_grpExpression";
            this._grpExpression.Padding = new System.Windows.Forms.Padding(5);
            this._grpExpression.Size = new System.Drawing.Size(421, 273);
            this._grpExpression.TabIndex = 6;
            this._grpExpression.Text = "ResXX:Expression:";
            // 
            // tlpExpression
            // 
            this.tlpExpression.ColumnCount = 1;
            this.tlpExpression.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpExpression.Controls.Add(this._editBtn, 0, 0);
            this.tlpExpression.Controls.Add(this._mebExpression, 0, 1);
            this.tlpExpression.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpExpression.Location = new System.Drawing.Point(7, 25);
            this.tlpExpression.Name = "tlpExpression";
            this.tlpExpression.RowCount = 2;
            this.tlpExpression.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpExpression.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpExpression.Size = new System.Drawing.Size(407, 241);
            this.tlpExpression.TabIndex = 0;
            // 
            // _editBtn
            // 
            this._editBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._editBtn.Location = new System.Drawing.Point(0, 0);
            this._editBtn.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this._editBtn.MinimumSize = new System.Drawing.Size(0, 23);
            this._editBtn.Name = "_editBtn";
            this._editBtn.Size = new System.Drawing.Size(407, 23);
            this._editBtn.TabIndex = 4;
            this._editBtn.Text = "ResXX:Edit...";
            this._editBtn.ToolTipController = this._toolTipController;
            this._editBtn.Click += new System.EventHandler(this.OnEditBtn_Click);
            // 
            // _mebExpression
            // 
            this._mebExpression.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mebExpression.LayoutUnit = DevExpress.XtraRichEdit.DocumentLayoutUnit.Pixel;
            this._mebExpression.Location = new System.Drawing.Point(0, 28);
            this._mebExpression.Margin = new System.Windows.Forms.Padding(0);
            this._mebExpression.MenuManager = this._barManager;
            this._mebExpression.Name = "_mebExpression";
            this._mebExpression.ReadOnly = true;
            this._mebExpression.Size = new System.Drawing.Size(407, 213);
            this._mebExpression.TabIndex = 3;
            // 
            // _grpProperty
            // 
            this._grpProperty.AutoSize = true;
            this._grpProperty.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._grpProperty.Controls.Add(this._tlpProperty);
            this._grpProperty.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grpProperty.Location = new System.Drawing.Point(0, 29);
            this._grpProperty.Margin = new System.Windows.Forms.Padding(0, 0, 0, 10);
            this._grpProperty.Name = "_grpProperty";
            this._grpProperty.Padding = new System.Windows.Forms.Padding(5);
            this._grpProperty.Size = new System.Drawing.Size(421, 58);
            this._grpProperty.TabIndex = 7;
            this._grpProperty.Text = "ResXX:Property:";
            // 
            // _tlpProperty
            // 
            this._tlpProperty.AutoSize = true;
            this._tlpProperty.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlpProperty.ColumnCount = 1;
            this._tlpProperty.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpProperty.Controls.Add(this._lueProperty, 0, 0);
            this._tlpProperty.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpProperty.Location = new System.Drawing.Point(7, 25);
            this._tlpProperty.Margin = new System.Windows.Forms.Padding(0);
            this._tlpProperty.Name = "_tlpProperty";
            this._tlpProperty.RowCount = 1;
            this._tlpProperty.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpProperty.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this._tlpProperty.Size = new System.Drawing.Size(407, 26);
            this._tlpProperty.TabIndex = 0;
            // 
            // _lueProperty
            // 
            this._lueProperty.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lueProperty.Location = new System.Drawing.Point(3, 3);
            this._lueProperty.MenuManager = this._barManager;
            this._lueProperty.Name = "_lueProperty";
            this._lueProperty.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this._lueProperty.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._lueProperty.Properties.DropDownRows = 10;
            this._lueProperty.Properties.NullText = "ResXX:Select Property";
            this._lueProperty.Properties.NullValuePrompt = "ResXX:Select Property";
            this._lueProperty.Properties.PopupFilterMode = DevExpress.XtraEditors.PopupFilterMode.StartsWith;
            this._lueProperty.Properties.ShowHeader = false;
            this._lueProperty.Properties.ShowPopupButtons = DevExpress.Utils.DefaultBoolean.False;
            this._lueProperty.Properties.EditValueChanged += new System.EventHandler(this.OnProperty_EditValueChanged);
            this._lueProperty.Size = new System.Drawing.Size(401, 20);
            this._lueProperty.TabIndex = 2;
            this._lueProperty.DataSourceChanged += new System.EventHandler(this.OnProperty_DataSourceChanged);
            // 
            // _tlpSpacer
            // 
            this._tlpSpacer.ColumnCount = 1;
            this._tlpSpacer.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpSpacer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpSpacer.Location = new System.Drawing.Point(0, 0);
            this._tlpSpacer.Margin = new System.Windows.Forms.Padding(0);
            this._tlpSpacer.Name = "_tlpSpacer";
            this._tlpSpacer.RowCount = 1;
            this._tlpSpacer.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpSpacer.Size = new System.Drawing.Size(421, 29);
            this._tlpSpacer.TabIndex = 8;
            this._tlpSpacer.SizeChanged += new System.EventHandler(this.OnSpacer_SizeChanged);
            // 
            // _tlpButtonRow
            // 
            this._tlpButtonRow.AutoSize = true;
            this._tlpButtonRow.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlpButtonRow.ColumnCount = 3;
            this._tlpButtonRow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpButtonRow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpButtonRow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpButtonRow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tlpButtonRow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tlpButtonRow.Controls.Add(this._btOk, 1, 0);
            this._tlpButtonRow.Controls.Add(this._btCancel, 2, 0);
            this._tlpButtonRow.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpButtonRow.Location = new System.Drawing.Point(10, 504);
            this._tlpButtonRow.Margin = new System.Windows.Forms.Padding(10, 0, 10, 10);
            this._tlpButtonRow.Name = "_tlpButtonRow";
            this._tlpButtonRow.RowCount = 1;
            this._tlpButtonRow.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpButtonRow.Size = new System.Drawing.Size(725, 23);
            this._tlpButtonRow.TabIndex = 1;
            this._tlpButtonRow.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnButtonRow_MouseMove);
            // 
            // _btOk
            // 
            this._btOk.Dock = System.Windows.Forms.DockStyle.Fill;
            this._btOk.Location = new System.Drawing.Point(515, 0);
            this._btOk.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this._btOk.MinimumSize = new System.Drawing.Size(0, 23);
            this._btOk.Name = "_btOk";
            this._btOk.Size = new System.Drawing.Size(100, 23);
            this._btOk.TabIndex = 0;
            this._btOk.Text = "ResXX:OK";
            this._btOk.Click += new System.EventHandler(this.OnOkBtn_Click);
            // 
            // _btCancel
            // 
            this._btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btCancel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._btCancel.Location = new System.Drawing.Point(625, 0);
            this._btCancel.Margin = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this._btCancel.MinimumSize = new System.Drawing.Size(0, 23);
            this._btCancel.Name = "_btCancel";
            this._btCancel.Size = new System.Drawing.Size(100, 23);
            this._btCancel.TabIndex = 1;
            this._btCancel.Text = "ResXX:Cancel";
            this._btCancel.ToolTipController = this._toolTipController;
            this._btCancel.Click += new System.EventHandler(this.OnCancelBtn_Click);
            // 
            // _dxErrorProvider
            // 
            this._dxErrorProvider.ContainerControl = this;
            // 
            // _workspaceManager
            // 
            this._workspaceManager.AllowTransitionAnimation = DevExpress.Utils.DefaultBoolean.False;
            this._workspaceManager.SaveTargetControlSettings = true;
            this._workspaceManager.TargetControl = this;
            this._workspaceManager.TransitionType = pushTransition1;
            this._workspaceManager.PropertySerializing += new DevExpress.Utils.PropertyCancelEventHandler(this.OnWorkspaceManager_PropertySerializing);
            // 
            // CalculationEditor
            // 
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(745, 580);
            this.Controls.Add(this._tlpMain);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HelpButton = true;
            this.IconOptions.ShowIcon = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(510, 450);
            this.Name = "CalculationEditor";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ResXX:Calculation Editor";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OnCalculationEditor_HelpButtonClicked);
            this.Activated += new System.EventHandler(this.OnCalculationEditor_Activated);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnCalculationEditor_FormClosed);
            this.Load += new System.EventHandler(this.OnCalculationEditor_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnCalculationEditor_HelpRequested);
            this._tlpMain.ResumeLayout(false);
            this._tlpMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._plInfo)).EndInit();
            this._plInfo.ResumeLayout(false);
            this._plInfo.PerformLayout();
            this._lpInfo.ResumeLayout(false);
            this._lpInfo.PerformLayout();
            this._tlpPartType.ResumeLayout(false);
            this._tlpPartType.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pidClassesRadioBtn.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._barAndDockingController)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._p3dClassesRadioBtn.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._pidDrawingRadioBtn.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._p3dDrawingRadioBtn.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._orthoDrawingRadioBtn.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._sccDefine.Panel1)).EndInit();
            this._sccDefine.Panel1.ResumeLayout(false);
            this._sccDefine.Panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._sccDefine.Panel2)).EndInit();
            this._sccDefine.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._sccDefine)).EndInit();
            this._sccDefine.ResumeLayout(false);
            this._tlpClasses.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._tlvClasses)).EndInit();
            this._propertyTableLayoutPanel.ResumeLayout(false);
            this._propertyTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._grpExpression)).EndInit();
            this._grpExpression.ResumeLayout(false);
            this.tlpExpression.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._grpProperty)).EndInit();
            this._grpProperty.ResumeLayout(false);
            this._grpProperty.PerformLayout();
            this._tlpProperty.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._lueProperty.Properties)).EndInit();
            this._tlpButtonRow.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._dxErrorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel _tlpMain;
        private System.Windows.Forms.TableLayoutPanel _tlpClasses;
        private DevExpress.XtraEditors.CheckEdit _pidClassesRadioBtn;
        private DevExpress.XtraEditors.CheckEdit _p3dClassesRadioBtn;
        private DevExpress.XtraEditors.CheckEdit _p3dDrawingRadioBtn;
        private DevExpress.XtraEditors.CheckEdit _orthoDrawingRadioBtn;
        private DevExpress.XtraEditors.CheckEdit _pidDrawingRadioBtn;
        private System.Windows.Forms.TableLayoutPanel _propertyTableLayoutPanel;
        private DevExpress.DataAccess.UI.Native.ExpressionEditor.ExpressionRichEditControl _mebExpression;
        private System.Windows.Forms.TableLayoutPanel _tlpButtonRow;
        private DevExpress.XtraEditors.SimpleButton _btOk;
        private DevExpress.XtraEditors.SimpleButton _btCancel;
        private DevExpress.XtraEditors.SimpleButton _editBtn;
        private DevExpress.Utils.WorkspaceManager _workspaceManager;
        private DevExpress.XtraBars.BarAndDockingController _barAndDockingController;
        private DevExpress.XtraBars.BarManager _barManager;
        private DevExpress.XtraBars.Bar _barStatus;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarStaticItem _bsiDialogId;
        private DevExpress.Utils.ToolTipController _toolTipController;
        private DevExpress.XtraEditors.PanelControl _plInfo;
        private System.Windows.Forms.TableLayoutPanel _lpInfo;
        private DevExpress.XtraEditors.LabelControl _description;
        private DevExpress.XtraEditors.LabelControl _header;
        private DevExpress.XtraEditors.SplitContainerControl _sccDefine;
        private DevExpress.XtraEditors.GroupControl _grpExpression;
        private System.Windows.Forms.TableLayoutPanel tlpExpression;
        private DevExpress.XtraEditors.GroupControl _grpProperty;
        private System.Windows.Forms.TableLayoutPanel _tlpProperty;
        private DevExpress.XtraEditors.LookUpEdit _lueProperty;
        private DevExpress.XtraTreeList.TreeList _tlvClasses;
        private DevExpress.XtraTreeList.Columns.TreeListColumn _tlcClass;
        private System.Windows.Forms.TableLayoutPanel _tlpPartType;
        private System.Windows.Forms.TableLayoutPanel _tlpSpacer;
        private DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider _dxErrorProvider;
    }
}
