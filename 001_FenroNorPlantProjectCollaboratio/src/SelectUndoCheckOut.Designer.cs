namespace FenroNor.PlantProjectCollaboration
{
    partial class SelectUndoCheckOut
    {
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
            this._lpMain = new System.Windows.Forms.TableLayoutPanel();
            this._plInfo = new DevExpress.XtraEditors.PanelControl();
            this._lpInfo = new System.Windows.Forms.TableLayoutPanel();
            this._description = new DevExpress.XtraEditors.LabelControl();
            this._header = new DevExpress.XtraEditors.LabelControl();
            this._lpWorkArea = new System.Windows.Forms.TableLayoutPanel();
            this._gccFiles = new DevExpress.XtraGrid.GridControl();
            this._gcvFiles = new DevExpress.XtraGrid.Views.Grid.GridView();
            this._gcName = new DevExpress.XtraGrid.Columns.GridColumn();
            this._gcPath = new DevExpress.XtraGrid.Columns.GridColumn();
            this._gcCheckedOutBy = new DevExpress.XtraGrid.Columns.GridColumn();
            this._barManager = new DevExpress.XtraBars.BarManager(this.components);
            this._barStatus = new DevExpress.XtraBars.Bar();
            this._bsiDialogId = new DevExpress.XtraBars.BarStaticItem();
            this._barAndDockingController = new DevExpress.XtraBars.BarAndDockingController(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this._tlpCheckedOutByOthersInfo = new System.Windows.Forms.TableLayoutPanel();
            this._lblCheckedOutByOthersInfo = new DevExpress.XtraEditors.SimpleButton();
            this._gccFilesOther = new DevExpress.XtraGrid.GridControl();
            this._gcvFilesOther = new DevExpress.XtraGrid.Views.Grid.GridView();
            this._gcNameOther = new DevExpress.XtraGrid.Columns.GridColumn();
            this._gcPathOther = new DevExpress.XtraGrid.Columns.GridColumn();
            this._gcCheckedOutByOther = new DevExpress.XtraGrid.Columns.GridColumn();
            this._chkCleanUpCached = new DevExpress.XtraEditors.CheckEdit();
            this._lpButtons = new System.Windows.Forms.TableLayoutPanel();
            this._btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this._btnUndoCheckOut = new DevExpress.XtraEditors.SimpleButton();
            this._lblKeepCheckedOutNote = new DevExpress.XtraEditors.LabelControl();
            this._workspaceManager = new DevExpress.Utils.WorkspaceManager(this.components);
            this._lpMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._plInfo)).BeginInit();
            this._plInfo.SuspendLayout();
            this._lpInfo.SuspendLayout();
            this._lpWorkArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._gccFiles)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._gcvFiles)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._barAndDockingController)).BeginInit();
            this._tlpCheckedOutByOthersInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._gccFilesOther)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._gcvFilesOther)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkCleanUpCached.Properties)).BeginInit();
            this._lpButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // _lpMain
            // 
            this._lpMain.ColumnCount = 1;
            this._lpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._lpMain.Controls.Add(this._plInfo, 0, 0);
            this._lpMain.Controls.Add(this._lpWorkArea, 0, 1);
            this._lpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lpMain.Location = new System.Drawing.Point(0, 0);
            this._lpMain.Margin = new System.Windows.Forms.Padding(0);
            this._lpMain.Name = "_lpMain";
            this._lpMain.RowCount = 2;
            this._lpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._lpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._lpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._lpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._lpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._lpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._lpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._lpMain.Size = new System.Drawing.Size(790, 505);
            this._lpMain.TabIndex = 0;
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
            this._plInfo.Size = new System.Drawing.Size(790, 85);
            this._plInfo.TabIndex = 8;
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
            this._lpInfo.Size = new System.Drawing.Size(786, 81);
            this._lpInfo.TabIndex = 0;
            // 
            // _description
            // 
            this._description.AllowHtmlString = true;
            this._description.Appearance.Options.UseTextOptions = true;
            this._description.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this._description.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this._description.Dock = System.Windows.Forms.DockStyle.Fill;
            this._description.Location = new System.Drawing.Point(10, 48);
            this._description.Margin = new System.Windows.Forms.Padding(0, 5, 0, 10);
            this._description.Name = "_description";
            this._description.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this._description.Size = new System.Drawing.Size(766, 13);
            this._description.TabIndex = 6;
            this._description.Text = "ResXX:Undo checks out a file to the collaboration hub. ";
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
            this._header.Size = new System.Drawing.Size(766, 23);
            this._header.TabIndex = 5;
            this._header.Text = "ResXX:Undo Check Out";
            // 
            // _lpWorkArea
            // 
            this._lpWorkArea.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._lpWorkArea.ColumnCount = 1;
            this._lpWorkArea.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._lpWorkArea.Controls.Add(this._gccFiles, 0, 0);
            this._lpWorkArea.Controls.Add(this._tlpCheckedOutByOthersInfo, 0, 1);
            this._lpWorkArea.Controls.Add(this._gccFilesOther, 0, 2);
            this._lpWorkArea.Controls.Add(this._chkCleanUpCached, 0, 3);
            this._lpWorkArea.Controls.Add(this._lpButtons, 0, 4);
            this._lpWorkArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lpWorkArea.Location = new System.Drawing.Point(10, 95);
            this._lpWorkArea.Margin = new System.Windows.Forms.Padding(10);
            this._lpWorkArea.Name = "_lpWorkArea";
            this._lpWorkArea.RowCount = 5;
            this._lpWorkArea.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._lpWorkArea.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpWorkArea.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpWorkArea.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpWorkArea.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpWorkArea.Size = new System.Drawing.Size(770, 400);
            this._lpWorkArea.TabIndex = 10;
            // 
            // _gccFiles
            // 
            this._gccFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this._gccFiles.Location = new System.Drawing.Point(0, 0);
            this._gccFiles.MainView = this._gcvFiles;
            this._gccFiles.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this._gccFiles.MenuManager = this._barManager;
            this._gccFiles.Name = "_gccFiles";
            this._gccFiles.Size = new System.Drawing.Size(770, 170);
            this._gccFiles.TabIndex = 10;
            this._gccFiles.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this._gcvFiles});
            // 
            // _gcvFiles
            // 
            this._gcvFiles.AutoFillColumn = this._gcName;
            this._gcvFiles.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this._gcName,
            this._gcPath,
            this._gcCheckedOutBy});
            this._gcvFiles.GridControl = this._gccFiles;
            this._gcvFiles.Name = "_gcvFiles";
            this._gcvFiles.OptionsSelection.MultiSelect = true;
            this._gcvFiles.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CheckBoxRowSelect;
            this._gcvFiles.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this._gcName, DevExpress.Data.ColumnSortOrder.Ascending),
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this._gcPath, DevExpress.Data.ColumnSortOrder.Ascending)});
            this._gcvFiles.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.Files_RowCellStyle);
            this._gcvFiles.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.OnFiles_SelectionChanged);
            // 
            // _gcName
            // 
            this._gcName.Caption = "ResXX:Name";
            this._gcName.FieldName = "Name";
            this._gcName.Name = "_gcName";
            this._gcName.OptionsColumn.AllowEdit = false;
            this._gcName.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this._gcName.SortMode = DevExpress.XtraGrid.ColumnSortMode.DisplayText;
            this._gcName.Visible = true;
            this._gcName.VisibleIndex = 1;
            // 
            // _gcPath
            // 
            this._gcPath.Caption = "ResXX:Path";
            this._gcPath.FieldName = "Path";
            this._gcPath.Name = "_gcPath";
            this._gcPath.OptionsColumn.AllowEdit = false;
            this._gcPath.SortMode = DevExpress.XtraGrid.ColumnSortMode.DisplayText;
            this._gcPath.Visible = true;
            this._gcPath.VisibleIndex = 2;
            // 
            // _gcCheckedOutBy
            // 
            this._gcCheckedOutBy.Caption = "ResXX:Checked Out By";
            this._gcCheckedOutBy.FieldName = "CheckedOutBy";
            this._gcCheckedOutBy.Name = "_gcCheckedOutBy";
            this._gcCheckedOutBy.OptionsColumn.AllowEdit = false;
            this._gcCheckedOutBy.Visible = true;
            this._gcCheckedOutBy.VisibleIndex = 3;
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
            this.barDockControlTop.Size = new System.Drawing.Size(790, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 505);
            this.barDockControlBottom.Manager = this._barManager;
            this.barDockControlBottom.Size = new System.Drawing.Size(790, 23);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Manager = this._barManager;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 505);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(790, 0);
            this.barDockControlRight.Manager = this._barManager;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 505);
            // 
            // _tlpCheckedOutByOthersInfo
            // 
            this._tlpCheckedOutByOthersInfo.AutoSize = true;
            this._tlpCheckedOutByOthersInfo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlpCheckedOutByOthersInfo.ColumnCount = 2;
            this._tlpCheckedOutByOthersInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpCheckedOutByOthersInfo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpCheckedOutByOthersInfo.Controls.Add(this._lblCheckedOutByOthersInfo, 1, 0);
            this._tlpCheckedOutByOthersInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpCheckedOutByOthersInfo.Location = new System.Drawing.Point(0, 175);
            this._tlpCheckedOutByOthersInfo.Margin = new System.Windows.Forms.Padding(0);
            this._tlpCheckedOutByOthersInfo.Name = "_tlpCheckedOutByOthersInfo";
            this._tlpCheckedOutByOthersInfo.RowCount = 1;
            this._tlpCheckedOutByOthersInfo.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpCheckedOutByOthersInfo.Size = new System.Drawing.Size(770, 29);
            this._tlpCheckedOutByOthersInfo.TabIndex = 13;
            // 
            // _lblCheckedOutByOthersInfo
            // 
            this._lblCheckedOutByOthersInfo.AllowFocus = false;
            this._lblCheckedOutByOthersInfo.Appearance.BackColor = System.Drawing.Color.Transparent;
            this._lblCheckedOutByOthersInfo.Appearance.BorderColor = System.Drawing.Color.Transparent;
            this._lblCheckedOutByOthersInfo.Appearance.Options.UseBackColor = true;
            this._lblCheckedOutByOthersInfo.Appearance.Options.UseBorderColor = true;
            this._lblCheckedOutByOthersInfo.AutoSize = false;
            this._lblCheckedOutByOthersInfo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this._lblCheckedOutByOthersInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblCheckedOutByOthersInfo.Location = new System.Drawing.Point(589, 3);
            this._lblCheckedOutByOthersInfo.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this._lblCheckedOutByOthersInfo.MinimumSize = new System.Drawing.Size(0, 23);
            this._lblCheckedOutByOthersInfo.Name = "_lblCheckedOutByOthersInfo";
            this._lblCheckedOutByOthersInfo.PaintStyle = DevExpress.XtraEditors.Controls.PaintStyles.Light;
            this._lblCheckedOutByOthersInfo.Size = new System.Drawing.Size(181, 23);
            this._lblCheckedOutByOthersInfo.TabIndex = 0;
            this._lblCheckedOutByOthersInfo.Text = "ResXX:X files checked out by others";
            this._lblCheckedOutByOthersInfo.Click += new System.EventHandler(this.OnCheckedOutByOthersInfo_Click);
            // 
            // _gccFilesOther
            // 
            this._gccFilesOther.Dock = System.Windows.Forms.DockStyle.Fill;
            this._gccFilesOther.Location = new System.Drawing.Point(0, 204);
            this._gccFilesOther.MainView = this._gcvFilesOther;
            this._gccFilesOther.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this._gccFilesOther.MaximumSize = new System.Drawing.Size(0, 120);
            this._gccFilesOther.MenuManager = this._barManager;
            this._gccFilesOther.Name = "_gccFilesOther";
            this._gccFilesOther.Size = new System.Drawing.Size(770, 120);
            this._gccFilesOther.TabIndex = 10;
            this._gccFilesOther.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this._gcvFilesOther});
            this._gccFilesOther.Visible = false;
            // 
            // _gcvFilesOther
            // 
            this._gcvFilesOther.AutoFillColumn = this._gcNameOther;
            this._gcvFilesOther.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this._gcNameOther,
            this._gcPathOther,
            this._gcCheckedOutByOther});
            this._gcvFilesOther.GridControl = this._gccFilesOther;
            this._gcvFilesOther.Name = "_gcvFilesOther";
            this._gcvFilesOther.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CheckBoxRowSelect;
            this._gcvFilesOther.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this._gcNameOther, DevExpress.Data.ColumnSortOrder.Ascending),
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this._gcPathOther, DevExpress.Data.ColumnSortOrder.Ascending)});
            this._gcvFilesOther.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.Files_RowCellStyle);
            // 
            // _gcNameOther
            // 
            this._gcNameOther.Caption = "ResXX:Name";
            this._gcNameOther.FieldName = "Name";
            this._gcNameOther.Name = "_gcNameOther";
            this._gcNameOther.OptionsColumn.AllowEdit = false;
            this._gcNameOther.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this._gcNameOther.SortMode = DevExpress.XtraGrid.ColumnSortMode.DisplayText;
            this._gcNameOther.Visible = true;
            this._gcNameOther.VisibleIndex = 0;
            // 
            // _gcPathOther
            // 
            this._gcPathOther.Caption = "ResXX:Path";
            this._gcPathOther.FieldName = "Path";
            this._gcPathOther.Name = "_gcPathOther";
            this._gcPathOther.OptionsColumn.AllowEdit = false;
            this._gcPathOther.SortMode = DevExpress.XtraGrid.ColumnSortMode.DisplayText;
            this._gcPathOther.Visible = true;
            this._gcPathOther.VisibleIndex = 1;
            // 
            // _gcCheckedOutByOther
            // 
            this._gcCheckedOutByOther.Caption = "ResXX:Checked Out By";
            this._gcCheckedOutByOther.FieldName = "CheckedOutBy";
            this._gcCheckedOutByOther.Name = "_gcCheckedOutByOther";
            this._gcCheckedOutByOther.OptionsColumn.AllowEdit = false;
            this._gcCheckedOutByOther.Visible = true;
            this._gcCheckedOutByOther.VisibleIndex = 2;
            // 
            // _chkCleanUpCached
            // 
            this._chkCleanUpCached.Dock = System.Windows.Forms.DockStyle.Fill;
            this._chkCleanUpCached.Location = new System.Drawing.Point(0, 329);
            this._chkCleanUpCached.Margin = new System.Windows.Forms.Padding(0, 0, 0, 10);
            this._chkCleanUpCached.MenuManager = this._barManager;
            this._chkCleanUpCached.MinimumSize = new System.Drawing.Size(0, 23);
            this._chkCleanUpCached.Name = "_chkCleanUpCached";
            this._chkCleanUpCached.Properties.Caption = "ResXX:Cleanup cached files";
            this._chkCleanUpCached.Size = new System.Drawing.Size(770, 23);
            this._chkCleanUpCached.TabIndex = 12;
            this._chkCleanUpCached.CheckedChanged += new System.EventHandler(this.OnCleanUpCached_CheckedChanged);
            // 
            // _lpButtons
            // 
            this._lpButtons.AutoSize = true;
            this._lpButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._lpButtons.ColumnCount = 3;
            this._lpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._lpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._lpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._lpButtons.Controls.Add(this._btnCancel, 2, 0);
            this._lpButtons.Controls.Add(this._btnUndoCheckOut, 1, 0);
            this._lpButtons.Controls.Add(this._lblKeepCheckedOutNote, 0, 0);
            this._lpButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lpButtons.Location = new System.Drawing.Point(0, 362);
            this._lpButtons.Margin = new System.Windows.Forms.Padding(0);
            this._lpButtons.Name = "_lpButtons";
            this._lpButtons.RowCount = 1;
            this._lpButtons.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpButtons.Size = new System.Drawing.Size(770, 38);
            this._lpButtons.TabIndex = 9;
            // 
            // _btnCancel
            // 
            this._btnCancel.AutoSize = false;
            this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnCancel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._btnCancel.Location = new System.Drawing.Point(685, 10);
            this._btnCancel.Margin = new System.Windows.Forms.Padding(10, 10, 0, 0);
            this._btnCancel.MinimumSize = new System.Drawing.Size(75, 23);
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.Padding = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this._btnCancel.Size = new System.Drawing.Size(85, 28);
            this._btnCancel.TabIndex = 0;
            this._btnCancel.Text = "ResXX:Cancel";
            this._btnCancel.Click += new System.EventHandler(this.OnCancel_Click);
            // 
            // _btnUndoCheckOut
            // 
            this._btnUndoCheckOut.AutoSize = false;
            this._btnUndoCheckOut.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._btnUndoCheckOut.Location = new System.Drawing.Point(544, 10);
            this._btnUndoCheckOut.Margin = new System.Windows.Forms.Padding(10, 10, 0, 0);
            this._btnUndoCheckOut.MinimumSize = new System.Drawing.Size(75, 23);
            this._btnUndoCheckOut.Name = "_btnUndoCheckOut";
            this._btnUndoCheckOut.Padding = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this._btnUndoCheckOut.Size = new System.Drawing.Size(131, 28);
            this._btnUndoCheckOut.TabIndex = 1;
            this._btnUndoCheckOut.Text = "ResXX:Undo Check Out";
            this._btnUndoCheckOut.Click += new System.EventHandler(this.OnUndoCheckOut_Click);
            // 
            // _lblKeepCheckedOutNote
            // 
            this._lblKeepCheckedOutNote.Appearance.Options.UseTextOptions = true;
            this._lblKeepCheckedOutNote.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this._lblKeepCheckedOutNote.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this._lblKeepCheckedOutNote.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblKeepCheckedOutNote.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            this._lblKeepCheckedOutNote.IndentBetweenImageAndText = 2;
            this._lblKeepCheckedOutNote.Location = new System.Drawing.Point(0, 10);
            this._lblKeepCheckedOutNote.Margin = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this._lblKeepCheckedOutNote.Name = "_lblKeepCheckedOutNote";
            this._lblKeepCheckedOutNote.Size = new System.Drawing.Size(534, 28);
            this._lblKeepCheckedOutNote.TabIndex = 2;
            this._lblKeepCheckedOutNote.Text = "ResXX:Open drawing(s) will be closed...";
            // 
            // _workspaceManager
            // 
            this._workspaceManager.AllowTransitionAnimation = DevExpress.Utils.DefaultBoolean.False;
            this._workspaceManager.SaveTargetControlSettings = true;
            this._workspaceManager.TargetControl = this;
            this._workspaceManager.TransitionType = pushTransition1;
            // 
            // SelectUndoCheckOut
            // 
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._btnCancel;
            this.ClientSize = new System.Drawing.Size(790, 528);
            this.Controls.Add(this._lpMain);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HelpButton = true;
            this.IconOptions.ShowIcon = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(800, 560);
            this.Name = "SelectUndoCheckOut";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "ResXX:SelectUndoCheckOut";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OnSelectUndoCheckOut_HelpButtonClicked);
            this.Activated += new System.EventHandler(this.OnSelectUndoCheckOut_Activated);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnSelectUndoCheckOut_FormClosed);
            this.Load += new System.EventHandler(this.OSelectUndoCheckOut_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnSelectUndoCheckOut_HelpRequested);
            this._lpMain.ResumeLayout(false);
            this._lpMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._plInfo)).EndInit();
            this._plInfo.ResumeLayout(false);
            this._plInfo.PerformLayout();
            this._lpInfo.ResumeLayout(false);
            this._lpInfo.PerformLayout();
            this._lpWorkArea.ResumeLayout(false);
            this._lpWorkArea.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._gccFiles)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._gcvFiles)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._barAndDockingController)).EndInit();
            this._tlpCheckedOutByOthersInfo.ResumeLayout(false);
            this._tlpCheckedOutByOthersInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._gccFilesOther)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._gcvFilesOther)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkCleanUpCached.Properties)).EndInit();
            this._lpButtons.ResumeLayout(false);
            this._lpButtons.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel _lpMain;
        private DevExpress.XtraEditors.PanelControl _plInfo;
        private System.Windows.Forms.TableLayoutPanel _lpInfo;
        private DevExpress.XtraEditors.LabelControl _description;
        private DevExpress.XtraEditors.LabelControl _header;
        private DevExpress.Utils.WorkspaceManager _workspaceManager;
        private DevExpress.XtraBars.BarAndDockingController _barAndDockingController;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarManager _barManager;
        private DevExpress.XtraBars.Bar _barStatus;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private System.Windows.Forms.TableLayoutPanel _lpButtons;
        private DevExpress.XtraEditors.SimpleButton _btnCancel;
        private DevExpress.XtraEditors.SimpleButton _btnUndoCheckOut;
        private System.Windows.Forms.TableLayoutPanel _lpWorkArea;
        private DevExpress.XtraBars.BarStaticItem _bsiDialogId;
        private DevExpress.XtraGrid.GridControl _gccFiles;
        private DevExpress.XtraGrid.Views.Grid.GridView _gcvFiles;
        private DevExpress.XtraEditors.CheckEdit _chkCleanUpCached;
        private DevExpress.XtraGrid.Columns.GridColumn _gcName;
        private DevExpress.XtraGrid.Columns.GridColumn _gcPath;
        private DevExpress.XtraGrid.Columns.GridColumn _gcCheckedOutBy;
        private DevExpress.XtraEditors.LabelControl _lblKeepCheckedOutNote;
        private System.Windows.Forms.TableLayoutPanel _tlpCheckedOutByOthersInfo;
        private DevExpress.XtraEditors.SimpleButton _lblCheckedOutByOthersInfo;
        private DevExpress.XtraGrid.GridControl _gccFilesOther;
        private DevExpress.XtraGrid.Views.Grid.GridView _gcvFilesOther;
        private DevExpress.XtraGrid.Columns.GridColumn _gcNameOther;
        private DevExpress.XtraGrid.Columns.GridColumn _gcPathOther;
        private DevExpress.XtraGrid.Columns.GridColumn _gcCheckedOutByOther;
    }
}
