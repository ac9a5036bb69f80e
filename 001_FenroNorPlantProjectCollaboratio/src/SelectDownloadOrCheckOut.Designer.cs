namespace FenroNor.PlantProjectCollaboration
{
    partial class SelectDownloadOrCheckOut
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
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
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
            this._lbFileCountAndSize = new System.Windows.Forms.Label();
            this._lpButtons = new System.Windows.Forms.TableLayoutPanel();
            this._btnComment = new DevExpress.XtraEditors.DropDownButton();
            this._puComment = new DevExpress.XtraBars.PopupControlContainer(this.components);
            this._gcComment = new DevExpress.XtraEditors.GroupControl();
            this._meComment = new DevExpress.XtraEditors.MemoEdit();
            this._barManager = new DevExpress.XtraBars.BarManager(this.components);
            this._barStatus = new DevExpress.XtraBars.Bar();
            this._bsiDialogId = new DevExpress.XtraBars.BarStaticItem();
            this._barAndDockingController = new DevExpress.XtraBars.BarAndDockingController(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this._btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this._dbCheckOut = new DevExpress.XtraEditors.DropDownButton();
            this._scWorkArea = new DevExpress.XtraEditors.SplitContainerControl();
            this._gcSelectFiles = new DevExpress.XtraEditors.GroupControl();
            this._tlSelectFiles = new FenroNor.DevExpressUtils.ImgTreeList();
            this._mainTreeListColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this._keyTreeListColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this._scPreviewAndDetails = new DevExpress.XtraEditors.SplitContainerControl();
            this._gcPreview = new DevExpress.XtraEditors.GroupControl();
            this._gcDetails = new DevExpress.XtraEditors.GroupControl();
            this._lpDetails = new System.Windows.Forms.TableLayoutPanel();
            this._lbDetails1Description = new DevExpress.XtraEditors.LabelControl();
            this._lbDetails2Description = new DevExpress.XtraEditors.LabelControl();
            this._lbDetails3Description = new DevExpress.XtraEditors.LabelControl();
            this._lbDetails1Value = new DevExpress.XtraEditors.LabelControl();
            this._lbDetails2Value = new DevExpress.XtraEditors.LabelControl();
            this._lbDetails3Value = new DevExpress.XtraEditors.LabelControl();
            this._workspaceManager = new DevExpress.Utils.WorkspaceManager(this.components);
            this._lpMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._plInfo)).BeginInit();
            this._plInfo.SuspendLayout();
            this._lpInfo.SuspendLayout();
            this._lpWorkArea.SuspendLayout();
            this._lpButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._puComment)).BeginInit();
            this._puComment.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._gcComment)).BeginInit();
            this._gcComment.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._meComment.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._barAndDockingController)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._scWorkArea)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._scWorkArea.Panel1)).BeginInit();
            this._scWorkArea.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._scWorkArea.Panel2)).BeginInit();
            this._scWorkArea.Panel2.SuspendLayout();
            this._scWorkArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._gcSelectFiles)).BeginInit();
            this._gcSelectFiles.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._tlSelectFiles)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._scPreviewAndDetails)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._scPreviewAndDetails.Panel1)).BeginInit();
            this._scPreviewAndDetails.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._scPreviewAndDetails.Panel2)).BeginInit();
            this._scPreviewAndDetails.Panel2.SuspendLayout();
            this._scPreviewAndDetails.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._gcPreview)).BeginInit();
            this._gcPreview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._gcDetails)).BeginInit();
            this._gcDetails.SuspendLayout();
            this._lpDetails.SuspendLayout();
            this.SuspendLayout();
            // 
            // _lpMain
            // 
            this._lpMain.AutoSize = true;
            this._lpMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._lpMain.ColumnCount = 1;
            this._lpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._lpMain.Controls.Add(this._plInfo, 0, 0);
            this._lpMain.Controls.Add(this._lpWorkArea, 0, 1);
            this._lpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lpMain.Location = new System.Drawing.Point(0, 0);
            this._lpMain.Name = "_lpMain";
            this._lpMain.RowCount = 2;
            this._lpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._lpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._lpMain.Size = new System.Drawing.Size(730, 535);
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
            this._plInfo.Size = new System.Drawing.Size(730, 85);
            this._plInfo.TabIndex = 7;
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
            this._lpInfo.Size = new System.Drawing.Size(726, 81);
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
            this._description.Size = new System.Drawing.Size(706, 13);
            this._description.TabIndex = 6;
            this._description.Text = "ResXX:Checks out a file from the collaboration hub. ";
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
            this._header.Size = new System.Drawing.Size(706, 23);
            this._header.TabIndex = 5;
            this._header.Text = "ResXX:Check Out";
            // 
            // _lpWorkArea
            // 
            this._lpWorkArea.AutoSize = true;
            this._lpWorkArea.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._lpWorkArea.ColumnCount = 1;
            this._lpWorkArea.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._lpWorkArea.Controls.Add(this._lbFileCountAndSize, 0, 1);
            this._lpWorkArea.Controls.Add(this._lpButtons, 0, 2);
            this._lpWorkArea.Controls.Add(this._scWorkArea, 0, 0);
            this._lpWorkArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lpWorkArea.Location = new System.Drawing.Point(10, 95);
            this._lpWorkArea.Margin = new System.Windows.Forms.Padding(10);
            this._lpWorkArea.Name = "_lpWorkArea";
            this._lpWorkArea.RowCount = 3;
            this._lpWorkArea.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._lpWorkArea.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpWorkArea.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpWorkArea.Size = new System.Drawing.Size(710, 430);
            this._lpWorkArea.TabIndex = 6;
            // 
            // _lbFileCountAndSize
            // 
            this._lbFileCountAndSize.AutoSize = true;
            this._lbFileCountAndSize.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lbFileCountAndSize.Location = new System.Drawing.Point(0, 379);
            this._lbFileCountAndSize.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this._lbFileCountAndSize.Name = "_lbFileCountAndSize";
            this._lbFileCountAndSize.Size = new System.Drawing.Size(710, 13);
            this._lbFileCountAndSize.TabIndex = 0;
            this._lbFileCountAndSize.Text = "ResXX:0 files / 0 MB";
            // 
            // _lpButtons
            // 
            this._lpButtons.AutoSize = true;
            this._lpButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._lpButtons.ColumnCount = 4;
            this._lpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._lpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._lpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._lpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._lpButtons.Controls.Add(this._btnComment, 0, 0);
            this._lpButtons.Controls.Add(this._btnCancel, 3, 0);
            this._lpButtons.Controls.Add(this._dbCheckOut, 2, 0);
            this._lpButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lpButtons.Location = new System.Drawing.Point(0, 392);
            this._lpButtons.Margin = new System.Windows.Forms.Padding(0);
            this._lpButtons.Name = "_lpButtons";
            this._lpButtons.RowCount = 1;
            this._lpButtons.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpButtons.Size = new System.Drawing.Size(710, 38);
            this._lpButtons.TabIndex = 2;
            // 
            // _btnComment
            // 
            this._btnComment.AutoSize = true;
            this._btnComment.AutoWidthInLayoutControl = true;
            this._btnComment.Dock = System.Windows.Forms.DockStyle.Fill;
            this._btnComment.DropDownArrowStyle = DevExpress.XtraEditors.DropDownArrowStyle.Show;
            this._btnComment.DropDownControl = this._puComment;
            this._btnComment.Location = new System.Drawing.Point(0, 10);
            this._btnComment.Margin = new System.Windows.Forms.Padding(0, 10, 10, 0);
            this._btnComment.MenuManager = this._barManager;
            this._btnComment.Name = "_btnComment";
            this._btnComment.Padding = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this._btnComment.Size = new System.Drawing.Size(98, 28);
            this._btnComment.TabIndex = 1;
            this._btnComment.Text = "ResXX:Comment";
            // 
            // _puComment
            // 
            this._puComment.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._puComment.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._puComment.Controls.Add(this._gcComment);
            this._puComment.Location = new System.Drawing.Point(292, 65);
            this._puComment.Manager = this._barManager;
            this._puComment.Name = "_puComment";
            this._puComment.ShowSizeGrip = true;
            this._puComment.Size = new System.Drawing.Size(250, 130);
            this._puComment.TabIndex = 3;
            this._puComment.Visible = false;
            // 
            // _gcComment
            // 
            this._gcComment.AutoSize = true;
            this._gcComment.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._gcComment.Controls.Add(this._meComment);
            this._gcComment.Dock = System.Windows.Forms.DockStyle.Fill;
            this._gcComment.Location = new System.Drawing.Point(0, 0);
            this._gcComment.Name = "_gcComment";
            this._gcComment.Size = new System.Drawing.Size(250, 130);
            this._gcComment.TabIndex = 1;
            this._gcComment.Text = "ResXX:Check Out Comment";
            // 
            // _meComment
            // 
            this._meComment.Dock = System.Windows.Forms.DockStyle.Fill;
            this._meComment.Location = new System.Drawing.Point(2, 20);
            this._meComment.MenuManager = this._barManager;
            this._meComment.Name = "_meComment";
            this._meComment.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this._meComment.Properties.NullValuePrompt = "ResXX:Set check in comment";
            this._meComment.Size = new System.Drawing.Size(246, 108);
            this._meComment.TabIndex = 0;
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
            this.barDockControlTop.Size = new System.Drawing.Size(730, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 535);
            this.barDockControlBottom.Manager = this._barManager;
            this.barDockControlBottom.Size = new System.Drawing.Size(730, 23);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Manager = this._barManager;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 535);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(730, 0);
            this.barDockControlRight.Manager = this._barManager;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 535);
            // 
            // _btnCancel
            // 
            this._btnCancel.AutoSize = false;
            this._btnCancel.AutoWidthInLayoutControl = true;
            this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnCancel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._btnCancel.Location = new System.Drawing.Point(625, 10);
            this._btnCancel.Margin = new System.Windows.Forms.Padding(10, 10, 0, 0);
            this._btnCancel.MinimumSize = new System.Drawing.Size(0, 23);
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.Padding = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this._btnCancel.Size = new System.Drawing.Size(85, 28);
            this._btnCancel.TabIndex = 3;
            this._btnCancel.Text = "ResXX:Cancel";
            // 
            // _dbCheckOut
            // 
            this._dbCheckOut.AutoWidthInLayoutControl = true;
            this._dbCheckOut.Dock = System.Windows.Forms.DockStyle.Fill;
            this._dbCheckOut.Location = new System.Drawing.Point(500, 10);
            this._dbCheckOut.Margin = new System.Windows.Forms.Padding(10, 10, 0, 0);
            this._dbCheckOut.MinimumSize = new System.Drawing.Size(0, 23);
            this._dbCheckOut.Name = "_dbCheckOut";
            this._dbCheckOut.Padding = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this._dbCheckOut.Size = new System.Drawing.Size(115, 28);
            this._dbCheckOut.TabIndex = 2;
            this._dbCheckOut.Text = "ResXX:Check Out";
            // 
            // _scWorkArea
            // 
            this._scWorkArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this._scWorkArea.Location = new System.Drawing.Point(3, 3);
            this._scWorkArea.Name = "_scWorkArea";
            // 
            // _scWorkArea.Panel1
            // 
            this._scWorkArea.Panel1.Controls.Add(this._gcSelectFiles);
            this._scWorkArea.Panel1.Padding = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this._scWorkArea.Panel1.Text = "ResXX:Panel1";
            // 
            // _scWorkArea.Panel2
            // 
            this._scWorkArea.Panel2.Controls.Add(this._scPreviewAndDetails);
            this._scWorkArea.Panel2.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this._scWorkArea.Panel2.Text = "ResXX:Panel2";
            this._scWorkArea.Size = new System.Drawing.Size(704, 370);
            this._scWorkArea.SplitterPosition = 219;
            this._scWorkArea.TabIndex = 3;
            // 
            // _gcSelectFiles
            // 
            this._gcSelectFiles.AutoSize = true;
            this._gcSelectFiles.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._gcSelectFiles.Controls.Add(this._tlSelectFiles);
            this._gcSelectFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this._gcSelectFiles.Location = new System.Drawing.Point(0, 0);
            this._gcSelectFiles.Name = "_gcSelectFiles";
            this._gcSelectFiles.Padding = new System.Windows.Forms.Padding(3);
            this._gcSelectFiles.Size = new System.Drawing.Size(216, 370);
            this._gcSelectFiles.TabIndex = 0;
            this._gcSelectFiles.Text = "ResXX:Select files to check out:";
            // 
            // _tlSelectFiles
            // 
            this._tlSelectFiles.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this._mainTreeListColumn,
            this._keyTreeListColumn});
            this._tlSelectFiles.Cursor = System.Windows.Forms.Cursors.Default;
            this._tlSelectFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlSelectFiles.Location = new System.Drawing.Point(5, 23);
            this._tlSelectFiles.Name = "_tlSelectFiles";
            this._tlSelectFiles.OptionsBehavior.AllowExpandOnDblClick = false;
            this._tlSelectFiles.OptionsBehavior.Editable = false;
            this._tlSelectFiles.OptionsFilter.ExpandNodesOnFiltering = true;
            this._tlSelectFiles.OptionsFilter.ShowAllValuesInFilterPopup = true;
            this._tlSelectFiles.OptionsFind.AllowIncrementalSearch = true;
            this._tlSelectFiles.OptionsFind.AlwaysVisible = true;
            this._tlSelectFiles.OptionsFind.ExpandNodesOnIncrementalSearch = true;
            this._tlSelectFiles.OptionsFind.FindMode = DevExpress.XtraTreeList.FindMode.FindClick;
            this._tlSelectFiles.OptionsFind.ShowClearButton = false;
            this._tlSelectFiles.OptionsFind.ShowCloseButton = false;
            this._tlSelectFiles.OptionsFind.ShowFindButton = false;
            this._tlSelectFiles.OptionsMenu.EnableColumnMenu = false;
            this._tlSelectFiles.OptionsMenu.EnableFooterMenu = false;
            this._tlSelectFiles.OptionsMenu.ShowExpandCollapseItems = false;
            this._tlSelectFiles.OptionsNavigation.MoveOnEdit = false;
            this._tlSelectFiles.OptionsSelection.EnableAppearanceFocusedCell = false;
            this._tlSelectFiles.OptionsSelection.MultiSelect = true;
            this._tlSelectFiles.OptionsSelection.MultiSelectMode = DevExpress.XtraTreeList.TreeListMultiSelectMode.CellSelect;
            this._tlSelectFiles.OptionsSelection.UseIndicatorForSelection = true;
            this._tlSelectFiles.OptionsView.ShowBandsMode = DevExpress.Utils.DefaultBoolean.False;
            this._tlSelectFiles.OptionsView.ShowColumns = false;
            this._tlSelectFiles.OptionsView.ShowHorzLines = false;
            this._tlSelectFiles.OptionsView.ShowIndicator = false;
            this._tlSelectFiles.OptionsView.ShowVertLines = false;
            this._tlSelectFiles.Size = new System.Drawing.Size(206, 342);
            this._tlSelectFiles.TabIndex = 0;
            // 
            // _mainTreeListColumn
            // 
            this._mainTreeListColumn.Caption = "ResXX:MainTreeListColumn";
            this._mainTreeListColumn.FieldName = "DisplayName";
            this._mainTreeListColumn.Name = "_mainTreeListColumn";
            this._mainTreeListColumn.OptionsColumn.AllowEdit = false;
            this._mainTreeListColumn.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            this._mainTreeListColumn.SortOrder = System.Windows.Forms.SortOrder.Ascending;
            this._mainTreeListColumn.Visible = true;
            this._mainTreeListColumn.VisibleIndex = 0;
            // 
            // _keyTreeListColumn
            // 
            this._keyTreeListColumn.Caption = "ResXX:KeyTreeListColumn";
            this._keyTreeListColumn.FieldName = "Identifier";
            this._keyTreeListColumn.MinWidth = 16;
            this._keyTreeListColumn.Name = "_keyTreeListColumn";
            this._keyTreeListColumn.OptionsColumn.AllowEdit = false;
            this._keyTreeListColumn.OptionsColumn.AllowFocus = false;
            this._keyTreeListColumn.OptionsColumn.AllowMove = false;
            this._keyTreeListColumn.OptionsColumn.AllowMoveToCustomizationForm = false;
            this._keyTreeListColumn.OptionsColumn.AllowSize = false;
            this._keyTreeListColumn.OptionsColumn.AllowSort = false;
            this._keyTreeListColumn.OptionsColumn.Printable = DevExpress.Utils.DefaultBoolean.False;
            this._keyTreeListColumn.OptionsColumn.ReadOnly = true;
            this._keyTreeListColumn.OptionsColumn.ShowInCustomizationForm = false;
            this._keyTreeListColumn.OptionsColumn.ShowInExpressionEditor = false;
            this._keyTreeListColumn.Width = 16;
            // 
            // _scPreviewAndDetails
            // 
            this._scPreviewAndDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this._scPreviewAndDetails.Horizontal = false;
            this._scPreviewAndDetails.Location = new System.Drawing.Point(3, 0);
            this._scPreviewAndDetails.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this._scPreviewAndDetails.Name = "_scPreviewAndDetails";
            this._scPreviewAndDetails.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            // 
            // _scPreviewAndDetails.Panel1
            // 
            this._scPreviewAndDetails.Panel1.Controls.Add(this._gcPreview);
            this._scPreviewAndDetails.Panel1.Padding = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._scPreviewAndDetails.Panel1.Text = "ResXX:Panel1";
            // 
            // _scPreviewAndDetails.Panel2
            // 
            this._scPreviewAndDetails.Panel2.Controls.Add(this._gcDetails);
            this._scPreviewAndDetails.Panel2.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this._scPreviewAndDetails.Panel2.Text = "ResXX:Panel2";
            this._scPreviewAndDetails.Size = new System.Drawing.Size(477, 370);
            this._scPreviewAndDetails.SplitterPosition = 267;
            this._scPreviewAndDetails.TabIndex = 0;
            // 
            // _gcPreview
            // 
            this._gcPreview.AutoSize = true;
            this._gcPreview.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._gcPreview.Controls.Add(this._puComment);
            this._gcPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this._gcPreview.Location = new System.Drawing.Point(0, 0);
            this._gcPreview.Name = "_gcPreview";
            this._gcPreview.Padding = new System.Windows.Forms.Padding(3);
            this._gcPreview.Size = new System.Drawing.Size(474, 264);
            this._gcPreview.TabIndex = 0;
            this._gcPreview.Text = "ResXX:Preview";
            // 
            // _gcDetails
            // 
            this._gcDetails.AutoSize = true;
            this._gcDetails.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._gcDetails.Controls.Add(this._lpDetails);
            this._gcDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this._gcDetails.Location = new System.Drawing.Point(0, 3);
            this._gcDetails.Name = "_gcDetails";
            this._gcDetails.Padding = new System.Windows.Forms.Padding(3);
            this._gcDetails.Size = new System.Drawing.Size(474, 95);
            this._gcDetails.TabIndex = 0;
            this._gcDetails.Text = "ResXX:Details";
            // 
            // _lpDetails
            // 
            this._lpDetails.AutoSize = true;
            this._lpDetails.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._lpDetails.ColumnCount = 2;
            this._lpDetails.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._lpDetails.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._lpDetails.Controls.Add(this._lbDetails1Description, 0, 0);
            this._lpDetails.Controls.Add(this._lbDetails2Description, 0, 1);
            this._lpDetails.Controls.Add(this._lbDetails3Description, 0, 2);
            this._lpDetails.Controls.Add(this._lbDetails1Value, 1, 0);
            this._lpDetails.Controls.Add(this._lbDetails2Value, 1, 1);
            this._lpDetails.Controls.Add(this._lbDetails3Value, 1, 2);
            this._lpDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lpDetails.Location = new System.Drawing.Point(5, 23);
            this._lpDetails.Name = "_lpDetails";
            this._lpDetails.RowCount = 4;
            this._lpDetails.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpDetails.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpDetails.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpDetails.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._lpDetails.Size = new System.Drawing.Size(464, 67);
            this._lpDetails.TabIndex = 0;
            // 
            // _lbDetails1Description
            // 
            this._lbDetails1Description.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lbDetails1Description.Location = new System.Drawing.Point(3, 3);
            this._lbDetails1Description.Name = "_lbDetails1Description";
            this._lbDetails1Description.Size = new System.Drawing.Size(110, 13);
            this._lbDetails1Description.TabIndex = 0;
            this._lbDetails1Description.Text = "ResXX:Details 1 Details";
            this._lbDetails1Description.UseMnemonic = false;
            // 
            // _lbDetails2Description
            // 
            this._lbDetails2Description.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lbDetails2Description.Location = new System.Drawing.Point(3, 22);
            this._lbDetails2Description.Name = "_lbDetails2Description";
            this._lbDetails2Description.Size = new System.Drawing.Size(110, 13);
            this._lbDetails2Description.TabIndex = 1;
            this._lbDetails2Description.Text = "ResXX:Details 2 Details";
            this._lbDetails2Description.UseMnemonic = false;
            // 
            // _lbDetails3Description
            // 
            this._lbDetails3Description.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lbDetails3Description.Location = new System.Drawing.Point(3, 41);
            this._lbDetails3Description.Name = "_lbDetails3Description";
            this._lbDetails3Description.Size = new System.Drawing.Size(110, 13);
            this._lbDetails3Description.TabIndex = 2;
            this._lbDetails3Description.Text = "ResXX:Details 3 Details";
            this._lbDetails3Description.UseMnemonic = false;
            // 
            // _lbDetails1Value
            // 
            this._lbDetails1Value.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lbDetails1Value.Location = new System.Drawing.Point(119, 3);
            this._lbDetails1Value.Name = "_lbDetails1Value";
            this._lbDetails1Value.Size = new System.Drawing.Size(342, 13);
            this._lbDetails1Value.TabIndex = 3;
            this._lbDetails1Value.Text = "ResXX:Details 1 Value";
            this._lbDetails1Value.UseMnemonic = false;
            // 
            // _lbDetails2Value
            // 
            this._lbDetails2Value.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lbDetails2Value.Location = new System.Drawing.Point(119, 22);
            this._lbDetails2Value.Name = "_lbDetails2Value";
            this._lbDetails2Value.Size = new System.Drawing.Size(342, 13);
            this._lbDetails2Value.TabIndex = 4;
            this._lbDetails2Value.Text = "ResXX:Details 2 Value";
            this._lbDetails2Value.UseMnemonic = false;
            // 
            // _lbDetails3Value
            // 
            this._lbDetails3Value.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lbDetails3Value.Location = new System.Drawing.Point(119, 41);
            this._lbDetails3Value.Name = "_lbDetails3Value";
            this._lbDetails3Value.Size = new System.Drawing.Size(342, 13);
            this._lbDetails3Value.TabIndex = 5;
            this._lbDetails3Value.Text = "ResXX:Details 3 Value";
            this._lbDetails3Value.UseMnemonic = false;
            // 
            // _workspaceManager
            // 
            this._workspaceManager.AllowTransitionAnimation = DevExpress.Utils.DefaultBoolean.False;
            this._workspaceManager.SaveTargetControlSettings = true;
            this._workspaceManager.TargetControl = this;
            this._workspaceManager.TransitionType = pushTransition1;
            this._workspaceManager.PropertySerializing += new DevExpress.Utils.PropertyCancelEventHandler(this.OnWorkspaceManager_PropertySerializing);
            // 
            // SelectDownloadOrCheckOut
            // 
            this.AcceptButton = this._dbCheckOut;
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._btnCancel;
            this.ClientSize = new System.Drawing.Size(730, 558);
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
            this.MinimumSize = new System.Drawing.Size(540, 450);
            this.Name = "SelectDownloadOrCheckOut";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ResXX:SelectDownloadOrCheckOut";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OnSelectDownloadOrCheckOut_HelpButtonClicked);
            this.Activated += new System.EventHandler(this.OnSelectDownloadOrCheckOut_Activated);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnSelectDownloadOrCheckOut_FormClosed);
            this.Load += new System.EventHandler(this.OnSelectDownloadOrCheckOut_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnSelectDownloadOrCheckOut_HelpRequested);
            this._lpMain.ResumeLayout(false);
            this._lpMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._plInfo)).EndInit();
            this._plInfo.ResumeLayout(false);
            this._plInfo.PerformLayout();
            this._lpInfo.ResumeLayout(false);
            this._lpInfo.PerformLayout();
            this._lpWorkArea.ResumeLayout(false);
            this._lpWorkArea.PerformLayout();
            this._lpButtons.ResumeLayout(false);
            this._lpButtons.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._puComment)).EndInit();
            this._puComment.ResumeLayout(false);
            this._puComment.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._gcComment)).EndInit();
            this._gcComment.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._meComment.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._barAndDockingController)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._scWorkArea.Panel1)).EndInit();
            this._scWorkArea.Panel1.ResumeLayout(false);
            this._scWorkArea.Panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._scWorkArea.Panel2)).EndInit();
            this._scWorkArea.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._scWorkArea)).EndInit();
            this._scWorkArea.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._gcSelectFiles)).EndInit();
            this._gcSelectFiles.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._tlSelectFiles)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._scPreviewAndDetails.Panel1)).EndInit();
            this._scPreviewAndDetails.Panel1.ResumeLayout(false);
            this._scPreviewAndDetails.Panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._scPreviewAndDetails.Panel2)).EndInit();
            this._scPreviewAndDetails.Panel2.ResumeLayout(false);
            this._scPreviewAndDetails.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._scPreviewAndDetails)).EndInit();
            this._scPreviewAndDetails.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._gcPreview)).EndInit();
            this._gcPreview.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._gcDetails)).EndInit();
            this._gcDetails.ResumeLayout(false);
            this._gcDetails.PerformLayout();
            this._lpDetails.ResumeLayout(false);
            this._lpDetails.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel _lpMain;
        private System.Windows.Forms.TableLayoutPanel _lpWorkArea;
        private System.Windows.Forms.TableLayoutPanel _lpButtons;
        private DevExpress.XtraEditors.SplitContainerControl _scWorkArea;
        private DevExpress.XtraEditors.SplitContainerControl _scPreviewAndDetails;
        private System.Windows.Forms.Label _lbFileCountAndSize;
        private DevExpress.XtraEditors.SimpleButton _btnCancel;
        private DevExpress.XtraEditors.DropDownButton _dbCheckOut;
        private DevExpress.XtraEditors.GroupControl _gcSelectFiles;
        private DevExpress.XtraEditors.GroupControl _gcPreview;
        private DevExpress.XtraEditors.GroupControl _gcDetails;
        private FenroNor.DevExpressUtils.ImgTreeList _tlSelectFiles;
        private DevExpress.XtraTreeList.Columns.TreeListColumn _mainTreeListColumn;
        private DevExpress.XtraTreeList.Columns.TreeListColumn _keyTreeListColumn;
        private DevExpress.XtraBars.BarManager _barManager;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private System.Windows.Forms.TableLayoutPanel _lpDetails;
        private DevExpress.XtraEditors.LabelControl _lbDetails1Description;
        private DevExpress.XtraEditors.LabelControl _lbDetails2Description;
        private DevExpress.XtraEditors.LabelControl _lbDetails3Description;
        private DevExpress.XtraEditors.DropDownButton _btnComment;
        private DevExpress.XtraBars.PopupControlContainer _puComment;
        private DevExpress.XtraEditors.MemoEdit _meComment;
        private DevExpress.XtraEditors.GroupControl _gcComment;
        private DevExpress.XtraEditors.LabelControl _lbDetails1Value;
        private DevExpress.XtraEditors.LabelControl _lbDetails2Value;
        private DevExpress.XtraEditors.LabelControl _lbDetails3Value;
        private DevExpress.Utils.WorkspaceManager _workspaceManager;
        private DevExpress.XtraBars.BarAndDockingController _barAndDockingController;
        private DevExpress.XtraBars.Bar _barStatus;
        private DevExpress.XtraBars.BarStaticItem _bsiDialogId;
        private DevExpress.XtraEditors.PanelControl _plInfo;
        private System.Windows.Forms.TableLayoutPanel _lpInfo;
        private DevExpress.XtraEditors.LabelControl _description;
        private DevExpress.XtraEditors.LabelControl _header;
    }
}
