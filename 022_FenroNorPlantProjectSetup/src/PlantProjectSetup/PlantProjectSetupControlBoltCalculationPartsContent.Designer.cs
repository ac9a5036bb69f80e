	using System.Windows.Forms;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
	public partial class PlantProjectSetupControlBoltCalculationPartsContent {
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlantProjectSetupControlBoltCalculationPartsContent));
			this.splitContainer1 = new DevExpress.XtraEditors.SplitContainerControl();
			this._gcPartsTree = new DevExpress.XtraEditors.GroupControl();
			this._lpPartsTree = new System.Windows.Forms.TableLayoutPanel();
			this._tbPartsTree = new FenroNor.PlantProjectSetup.PlantProjectSetup.CategoryPropertySetupColumnToolbar();
			this._tlPartsTree = new DevExpress.XtraTreeList.TreeList();
			this._spacerColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this._tlPartsTreeMainColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this._tlPartsTreeValue1Column = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this._tlPartsTreeValue2Column = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this._tlPartsTreeIsLugSetColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this._tlPartsTreeActionColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this._ttPartsTree = new DevExpress.Utils.ToolTipController(this.components);
			this._gcBoltDef = new DevExpress.XtraEditors.GroupControl();
			this._tpBoltDef = new DevExpress.XtraTab.XtraTabControl();
			this._npBoltDefParts = new DevExpress.XtraTab.XtraTabPage();
			this._pcBoltDefParts = new DevExpress.XtraEditors.PanelControl();
			this._lpBoltDefParts = new System.Windows.Forms.TableLayoutPanel();
			this._dgBoltDefParts = new DevExpress.XtraGrid.GridControl();
			this._gvBoltDefParts = new DevExpress.XtraGrid.Views.Grid.GridView();
			this._tbBoltDefParts = new FenroNor.PlantProjectSetup.PlantProjectSetup.CategoryPropertySetupColumnToolbar();
			this._npBoltDefSet = new DevExpress.XtraTab.XtraTabPage();
			this._pcBoltDefSet = new DevExpress.XtraEditors.PanelControl();
			this._dgBoltDefSet = new DevExpress.XtraGrid.GridControl();
			this._gvBoltDefSet = new DevExpress.XtraGrid.Views.Grid.GridView();
			this._scPartsContent = new DevExpress.XtraEditors.SplitContainerControl();
			this._gcProperties = new DevExpress.XtraEditors.GroupControl();
			this._dgProperties = new DevExpress.XtraGrid.GridControl();
			this._gvProperties = new DevExpress.XtraGrid.Views.Grid.GridView();
			this._gvPropertiesColumnHeaderExtender = new DevExpressUtils.GridViewColumnHeaderCheckBoxExtender();
			this._propertyValueGridCol = new DevExpress.XtraGrid.Columns.GridColumn();
			this._categoryGridCol = new DevExpress.XtraGrid.Columns.GridColumn();
			this._propertyDisplayNameGridCol = new DevExpress.XtraGrid.Columns.GridColumn();
			this._propertySpecLnkGridCol = new DevExpress.XtraGrid.Columns.GridColumn();
			this._propertyValueCopyGridCol = new DevExpress.XtraGrid.Columns.GridColumn();
			this._propertiesToolTipController = new DevExpress.Utils.ToolTipController(this.components);
			this._pmPartsPopup = new DevExpress.XtraBars.PopupMenu(this.components);
			this._bbPartsExport = new DevExpress.XtraBars.BarButtonItem();
			this._bbPartsImport = new DevExpress.XtraBars.BarButtonItem();
			this._bmPartsPopup = new DevExpress.XtraBars.BarManager(this.components);
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1.Panel1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1.Panel2)).BeginInit();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._gcPartsTree)).BeginInit();
			this._gcPartsTree.SuspendLayout();
			this._lpPartsTree.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._tlPartsTree)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._gcBoltDef)).BeginInit();
			this._gcBoltDef.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._tpBoltDef)).BeginInit();
			this._tpBoltDef.SuspendLayout();
			this._npBoltDefParts.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._pcBoltDefParts)).BeginInit();
			this._pcBoltDefParts.SuspendLayout();
			this._lpBoltDefParts.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._dgBoltDefParts)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._gvBoltDefParts)).BeginInit();
			this._npBoltDefSet.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._pcBoltDefSet)).BeginInit();
			this._pcBoltDefSet.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._dgBoltDefSet)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._gvBoltDefSet)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._scPartsContent)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._scPartsContent.Panel1)).BeginInit();
			this._scPartsContent.Panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._scPartsContent.Panel2)).BeginInit();
			this._scPartsContent.Panel2.SuspendLayout();
			this._scPartsContent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._gcProperties)).BeginInit();
			this._gcProperties.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._dgProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._gvProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._pmPartsPopup)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._bmPartsPopup)).BeginInit();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Horizontal = false;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Margin = new System.Windows.Forms.Padding(0);
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this._gcPartsTree);
			this.splitContainer1.Panel1.Padding = new System.Windows.Forms.Padding(0, 0, 0, 5);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this._gcBoltDef);
			this.splitContainer1.Panel2.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
			this.splitContainer1.Size = new System.Drawing.Size(558, 708);
			this.splitContainer1.SplitterPosition = 496;
			this.splitContainer1.TabIndex = 0;
			// 
			// _gcPartsTree
			// 
			this._gcPartsTree.AutoSize = true;
			this._gcPartsTree.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._gcPartsTree.Controls.Add(this._lpPartsTree);
			this._gcPartsTree.Dock = System.Windows.Forms.DockStyle.Fill;
			this._gcPartsTree.Location = new System.Drawing.Point(0, 0);
			this._gcPartsTree.Name = "_gcPartsTree";
			this._gcPartsTree.Padding = new System.Windows.Forms.Padding(10);
			this._gcPartsTree.Size = new System.Drawing.Size(558, 491);
			this._gcPartsTree.TabIndex = 0;
			this._gcPartsTree.Text = "ResXX:Flange Standards && End Codes && Pressure Classes && Nominal Diameters";
			// 
			// _lpPartsTree
			// 
			this._lpPartsTree.AutoSize = true;
			this._lpPartsTree.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._lpPartsTree.ColumnCount = 1;
			this._lpPartsTree.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._lpPartsTree.Controls.Add(this._tbPartsTree, 0, 0);
			this._lpPartsTree.Controls.Add(this._tlPartsTree, 0, 1);
			this._lpPartsTree.Dock = System.Windows.Forms.DockStyle.Fill;
			this._lpPartsTree.Location = new System.Drawing.Point(12, 33);
			this._lpPartsTree.Margin = new System.Windows.Forms.Padding(0);
			this._lpPartsTree.Name = "_lpPartsTree";
			this._lpPartsTree.RowCount = 2;
			this._lpPartsTree.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._lpPartsTree.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._lpPartsTree.Size = new System.Drawing.Size(534, 446);
			this._lpPartsTree.TabIndex = 0;
			// 
			// _tbPartsTree
			// 
			this._tbPartsTree.AutoSize = true;
			this._tbPartsTree.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._tbPartsTree.Dock = System.Windows.Forms.DockStyle.Fill;
			this._tbPartsTree.Location = new System.Drawing.Point(0, 0);
			this._tbPartsTree.Margin = new System.Windows.Forms.Padding(0);
			this._tbPartsTree.MinimumSize = new System.Drawing.Size(180, 24);
			this._tbPartsTree.Name = "_tbPartsTree";
			this._tbPartsTree.ShowMoveButtons = false;
			this._tbPartsTree.Size = new System.Drawing.Size(534, 24);
			this._tbPartsTree.TabIndex = 0;
			// 
			// _tlPartsTree
			// 
			this._tlPartsTree.AutoFillColumn = this._spacerColumn;
			this._tlPartsTree.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
			this._tlPartsTreeMainColumn,
			this._tlPartsTreeValue1Column,
			this._tlPartsTreeValue2Column,
			this._tlPartsTreeIsLugSetColumn,
			this._spacerColumn,
			this._tlPartsTreeActionColumn});
			this._tlPartsTree.Dock = System.Windows.Forms.DockStyle.Fill;
			this._tlPartsTree.Location = new System.Drawing.Point(3, 27);
			this._tlPartsTree.Name = "_tlPartsTree";
			this._tlPartsTree.OptionsFilter.ExpandNodesOnFiltering = true;
			this._tlPartsTree.OptionsFilter.ShowAllValuesInFilterPopup = true;
			this._tlPartsTree.OptionsFind.AllowIncrementalSearch = true;
			this._tlPartsTree.OptionsFind.ExpandNodesOnIncrementalSearch = true;
			this._tlPartsTree.OptionsFind.FindMode = DevExpress.XtraTreeList.FindMode.FindClick;
			this._tlPartsTree.OptionsMenu.EnableColumnMenu = false;
			this._tlPartsTree.OptionsMenu.EnableFooterMenu = false;
			this._tlPartsTree.OptionsMenu.ShowExpandCollapseItems = false;
			this._tlPartsTree.OptionsNavigation.MoveOnEdit = false;
			this._tlPartsTree.OptionsSelection.EnableAppearanceFocusedCell = false;
			this._tlPartsTree.OptionsSelection.MultiSelect = true;
			this._tlPartsTree.OptionsSelection.UseIndicatorForSelection = true;
			this._tlPartsTree.OptionsView.AutoWidth = false;
			this._tlPartsTree.OptionsView.ShowBandsMode = DevExpress.Utils.DefaultBoolean.False;
			this._tlPartsTree.OptionsView.ShowColumns = false;
			this._tlPartsTree.OptionsView.ShowHorzLines = false;
			this._tlPartsTree.OptionsView.ShowIndicator = false;
			this._tlPartsTree.OptionsView.ShowVertLines = false;
			this._tlPartsTree.ShowButtonMode = DevExpress.XtraTreeList.ShowButtonModeEnum.ShowForFocusedRow;
			this._tlPartsTree.Size = new System.Drawing.Size(528, 416);
			this._tlPartsTree.TabIndex = 1;
			this._tlPartsTree.ToolTipController = this._ttPartsTree;
			this._tlPartsTree.CustomNodeCellEdit += new DevExpress.XtraTreeList.GetCustomNodeCellEditEventHandler(this.OnPartsTree_CustomNodeCellEdit);
			this._tlPartsTree.NodeCellStyle += new DevExpress.XtraTreeList.GetCustomNodeCellStyleEventHandler(this.OnPartsTree_NodeCellStyle);
			this._tlPartsTree.BeforeExpand += new DevExpress.XtraTreeList.BeforeExpandEventHandler(this.OnPartsTree_BeforeExpand);
			this._tlPartsTree.BeforeCollapse += new DevExpress.XtraTreeList.BeforeCollapseEventHandler(this.OnPartsTree_BeforeCollapse);
			this._tlPartsTree.AfterExpand += new DevExpress.XtraTreeList.NodeEventHandler(this.OnPartsTree_AfterExpand);
			this._tlPartsTree.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.OnPartsTree_FocusedNodeChanged);
			this._tlPartsTree.SelectionChanged += new System.EventHandler(this.OnPartsTree_SelectionChanged);
			this._tlPartsTree.ShownEditor += new System.EventHandler(this.OnPartsTree_ShownEditor);
			this._tlPartsTree.CustomDrawNodeCell += new DevExpress.XtraTreeList.CustomDrawNodeCellEventHandler(this.OnPartsTree_CustomDrawNodeCell);
			this._tlPartsTree.CustomDrawNodeButton += new DevExpress.XtraTreeList.CustomDrawNodeButtonEventHandler(this.OnTreeList_CustomDrawNodeButton);
			this._tlPartsTree.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.OnPartsTree_ShowingEditor);
			this._tlPartsTree.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnPartsTree_MouseDown);
			this._tlPartsTree.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnPartsTree_MouseMove);
			this._tlPartsTree.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnPartsTree_MouseUp);
			// 
			// _spacerColumn
			// 
			this._spacerColumn.Caption = "ResXX:treeListColumn1";
			this._spacerColumn.FieldName = "_spacerColumn";
			this._spacerColumn.Name = "_spacerColumn";
			this._spacerColumn.OptionsColumn.AllowEdit = false;
			this._spacerColumn.OptionsColumn.AllowFocus = false;
			this._spacerColumn.OptionsColumn.ShowInExpressionEditor = false;
			this._spacerColumn.OptionsFilter.ShowEmptyDateFilter = false;
			this._spacerColumn.Visible = true;
			this._spacerColumn.VisibleIndex = 4;
			this._spacerColumn.Width = 200;
			// 
			// _tlPartsTreeMainColumn
			// 
			this._tlPartsTreeMainColumn.Caption = "ResXX:_tlPartsTreeMainColumn";
			this._tlPartsTreeMainColumn.FieldName = "DisplayName";
			this._tlPartsTreeMainColumn.MinWidth = 80;
			this._tlPartsTreeMainColumn.Name = "_tlPartsTreeMainColumn";
			this._tlPartsTreeMainColumn.Visible = true;
			this._tlPartsTreeMainColumn.VisibleIndex = 0;
			this._tlPartsTreeMainColumn.Width = 80;
			// 
			// _tlPartsTreeValue1Column
			// 
			this._tlPartsTreeValue1Column.Caption = "ResXX:tcStandardsUnitOrIsBoltColumn";
			this._tlPartsTreeValue1Column.FieldName = "_tlPartsTreeValue1Column";
			this._tlPartsTreeValue1Column.MinWidth = 80;
			this._tlPartsTreeValue1Column.Name = "_tlPartsTreeValue1Column";
			this._tlPartsTreeValue1Column.Visible = true;
			this._tlPartsTreeValue1Column.VisibleIndex = 1;
			this._tlPartsTreeValue1Column.Width = 80;
			// 
			// _tlPartsTreeValue2Column
			// 
			this._tlPartsTreeValue2Column.Caption = "ResXX:tcStandardsCommentColumn";
			this._tlPartsTreeValue2Column.FieldName = "_tlPartsTreeValue2Column";
			this._tlPartsTreeValue2Column.Name = "_tlPartsTreeValue2Column";
			this._tlPartsTreeValue2Column.Visible = true;
			this._tlPartsTreeValue2Column.VisibleIndex = 2;
			// 
			// _tlPartsTreeIsLugSetColumn
			// 
			this._tlPartsTreeIsLugSetColumn.Caption = "ResXX:treeListColumn1";
			this._tlPartsTreeIsLugSetColumn.FieldName = "_tlPartsTreeIsLugSetColumn";
			this._tlPartsTreeIsLugSetColumn.Name = "_tlPartsTreeIsLugSetColumn";
			this._tlPartsTreeIsLugSetColumn.Visible = true;
			this._tlPartsTreeIsLugSetColumn.VisibleIndex = 3;
			// 
			// _tlPartsTreeActionColumn
			// 
			this._tlPartsTreeActionColumn.MinWidth = 16;
			this._tlPartsTreeActionColumn.Name = "_tlPartsTreeActionColumn";
			this._tlPartsTreeActionColumn.OptionsColumn.AllowMove = false;
			this._tlPartsTreeActionColumn.OptionsColumn.AllowMoveToCustomizationForm = false;
			this._tlPartsTreeActionColumn.OptionsColumn.ReadOnly = true;
			this._tlPartsTreeActionColumn.OptionsColumn.ShowInCustomizationForm = false;
			this._tlPartsTreeActionColumn.OptionsColumn.ShowInExpressionEditor = false;
			this._tlPartsTreeActionColumn.OptionsFilter.AllowAutoFilter = false;
			this._tlPartsTreeActionColumn.OptionsFilter.AllowFilter = false;
			this._tlPartsTreeActionColumn.Visible = true;
			this._tlPartsTreeActionColumn.VisibleIndex = 5;
			this._tlPartsTreeActionColumn.Width = 16;
			// 
			// _ttPartsTree
			// 
			this._ttPartsTree.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.OnStandards_GetActiveObjectInfo);
			// 
			// _gcBoltDef
			// 
			this._gcBoltDef.AutoSize = true;
			this._gcBoltDef.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._gcBoltDef.Controls.Add(this._tpBoltDef);
			this._gcBoltDef.Dock = System.Windows.Forms.DockStyle.Fill;
			this._gcBoltDef.Location = new System.Drawing.Point(0, 5);
			this._gcBoltDef.Name = "_gcBoltDef";
			this._gcBoltDef.Padding = new System.Windows.Forms.Padding(10);
			this._gcBoltDef.Size = new System.Drawing.Size(558, 197);
			this._gcBoltDef.TabIndex = 0;
			this._gcBoltDef.Text = "ResXX:Bolt Definitions";
			// 
			// _tpBoltDef
			// 
			this._tpBoltDef.Dock = System.Windows.Forms.DockStyle.Fill;
			this._tpBoltDef.HeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Top;
			this._tpBoltDef.Location = new System.Drawing.Point(12, 33);
			this._tpBoltDef.Name = "_tpBoltDef";
			this._tpBoltDef.SelectedTabPage = this._npBoltDefParts;
			this._tpBoltDef.Size = new System.Drawing.Size(534, 152);
			this._tpBoltDef.TabIndex = 1;
			this._tpBoltDef.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
			this._npBoltDefSet,
			this._npBoltDefParts});
			this._tpBoltDef.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.OnBoltDef_SelectedPageChanged);
			// 
			// _npBoltDefParts
			// 
			this._npBoltDefParts.Controls.Add(this._pcBoltDefParts);
			this._npBoltDefParts.Name = "_npBoltDefParts";
			this._npBoltDefParts.Size = new System.Drawing.Size(508, 150);
			this._npBoltDefParts.Text = "ResXX:Parts";
			// 
			// _pcBoltDefParts
			// 
			this._pcBoltDefParts.AutoSize = true;
			this._pcBoltDefParts.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._pcBoltDefParts.Controls.Add(this._lpBoltDefParts);
			this._pcBoltDefParts.Dock = System.Windows.Forms.DockStyle.Fill;
			this._pcBoltDefParts.Location = new System.Drawing.Point(0, 0);
			this._pcBoltDefParts.Margin = new System.Windows.Forms.Padding(0);
			this._pcBoltDefParts.Name = "_pcBoltDefParts";
			this._pcBoltDefParts.Size = new System.Drawing.Size(508, 150);
			this._pcBoltDefParts.TabIndex = 0;
			// 
			// _lpBoltDefParts
			// 
			this._lpBoltDefParts.AutoSize = true;
			this._lpBoltDefParts.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._lpBoltDefParts.ColumnCount = 1;
			this._lpBoltDefParts.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._lpBoltDefParts.Controls.Add(this._dgBoltDefParts, 0, 1);
			this._lpBoltDefParts.Controls.Add(this._tbBoltDefParts, 0, 0);
			this._lpBoltDefParts.Dock = System.Windows.Forms.DockStyle.Fill;
			this._lpBoltDefParts.Location = new System.Drawing.Point(2, 2);
			this._lpBoltDefParts.Name = "_lpBoltDefParts";
			this._lpBoltDefParts.RowCount = 2;
			this._lpBoltDefParts.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._lpBoltDefParts.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._lpBoltDefParts.Size = new System.Drawing.Size(504, 146);
			this._lpBoltDefParts.TabIndex = 0;
			// 
			// _dgBoltDefParts
			// 
			this._dgBoltDefParts.Dock = System.Windows.Forms.DockStyle.Fill;
			this._dgBoltDefParts.Location = new System.Drawing.Point(3, 27);
			this._dgBoltDefParts.MainView = this._gvBoltDefParts;
			this._dgBoltDefParts.Name = "_dgBoltDefParts";
			this._dgBoltDefParts.Size = new System.Drawing.Size(498, 116);
			this._dgBoltDefParts.TabIndex = 0;
			this._dgBoltDefParts.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this._gvBoltDefParts});
			// 
			// _gvBoltDefParts
			// 
			this._gvBoltDefParts.GridControl = this._dgBoltDefParts;
			this._gvBoltDefParts.Name = "_gvBoltDefParts";
			this._gvBoltDefParts.OptionsView.ShowGroupPanel = false;
			// 
			// _tbBoltDefParts
			// 
			this._tbBoltDefParts.AutoSize = true;
			this._tbBoltDefParts.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._tbBoltDefParts.Dock = System.Windows.Forms.DockStyle.Fill;
			this._tbBoltDefParts.Location = new System.Drawing.Point(0, 0);
			this._tbBoltDefParts.Margin = new System.Windows.Forms.Padding(0);
			this._tbBoltDefParts.MinimumSize = new System.Drawing.Size(180, 24);
			this._tbBoltDefParts.Name = "_tbBoltDefParts";
			this._tbBoltDefParts.ShowMoveButtons = false;
			this._tbBoltDefParts.Size = new System.Drawing.Size(504, 24);
			this._tbBoltDefParts.TabIndex = 1;
			// 
			// _npBoltDefSet
			// 
			this._npBoltDefSet.Controls.Add(this._pcBoltDefSet);
			this._npBoltDefSet.Name = "_npBoltDefSet";
			this._npBoltDefSet.Size = new System.Drawing.Size(508, 150);
			this._npBoltDefSet.Text = "ResXX:Set";
			// 
			// _pcBoltDefSet
			// 
			this._pcBoltDefSet.AutoSize = true;
			this._pcBoltDefSet.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._pcBoltDefSet.Controls.Add(this._dgBoltDefSet);
			this._pcBoltDefSet.Dock = System.Windows.Forms.DockStyle.Fill;
			this._pcBoltDefSet.Location = new System.Drawing.Point(0, 0);
			this._pcBoltDefSet.Name = "_pcBoltDefSet";
			this._pcBoltDefSet.Size = new System.Drawing.Size(508, 150);
			this._pcBoltDefSet.TabIndex = 1;
			// 
			// _dgBoltDefSet
			// 
			this._dgBoltDefSet.Dock = System.Windows.Forms.DockStyle.Fill;
			this._dgBoltDefSet.Location = new System.Drawing.Point(2, 2);
			this._dgBoltDefSet.MainView = this._gvBoltDefSet;
			this._dgBoltDefSet.Name = "_dgBoltDefSet";
			this._dgBoltDefSet.Size = new System.Drawing.Size(504, 146);
			this._dgBoltDefSet.TabIndex = 0;
			this._dgBoltDefSet.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this._gvBoltDefSet});
			// 
			// _gvBoltDefSet
			// 
			this._gvBoltDefSet.GridControl = this._dgBoltDefSet;
			this._gvBoltDefSet.Name = "_gvBoltDefSet";
			this._gvBoltDefSet.OptionsBehavior.Editable = false;
			this._gvBoltDefSet.OptionsView.ColumnAutoWidth = false;
			this._gvBoltDefSet.OptionsView.ShowGroupPanel = false;
			this._gvBoltDefSet.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
			// 
			// _scPartsContent
			// 
			this._scPartsContent.Dock = System.Windows.Forms.DockStyle.Fill;
			this._scPartsContent.Location = new System.Drawing.Point(0, 0);
			this._scPartsContent.Name = "_scPartsContent";
			// 
			// _scPartsContent.Panel1
			// 
			this._scPartsContent.Panel1.Controls.Add(this.splitContainer1);
			this._scPartsContent.Panel1.Padding = new System.Windows.Forms.Padding(0, 0, 5, 0);
			this._scPartsContent.Panel1.Text = "ResXX:Panel1";
			// 
			// _scPartsContent.Panel2
			// 
			this._scPartsContent.Panel2.Controls.Add(this._gcProperties);
			this._scPartsContent.Panel2.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
			this._scPartsContent.Panel2.Text = "ResXX:Panel2";
			this._scPartsContent.Size = new System.Drawing.Size(1097, 708);
			this._scPartsContent.SplitterPosition = 563;
			this._scPartsContent.TabIndex = 1;
			this._scPartsContent.Text = "ResXX:splitContainerControl1";
			// 
			// _gcProperties
			// 
			this._gcProperties.AutoSize = true;
			this._gcProperties.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._gcProperties.Controls.Add(this._dgProperties);
			this._gcProperties.Dock = System.Windows.Forms.DockStyle.Fill;
			this._gcProperties.Location = new System.Drawing.Point(5, 0);
			this._gcProperties.Name = "_gcProperties";
			this._gcProperties.Padding = new System.Windows.Forms.Padding(10);
			this._gcProperties.Size = new System.Drawing.Size(519, 708);
			this._gcProperties.TabIndex = 0;
			this._gcProperties.Text = "ResXX:Part Properties";
			// 
			// _dgProperties
			// 
			this._dgProperties.Dock = System.Windows.Forms.DockStyle.Fill;
			this._dgProperties.EmbeddedNavigator.Buttons.Append.Visible = false;
			this._dgProperties.EmbeddedNavigator.Buttons.CancelEdit.Visible = false;
			this._dgProperties.EmbeddedNavigator.Buttons.Edit.Visible = false;
			this._dgProperties.EmbeddedNavigator.Buttons.EndEdit.Visible = false;
			this._dgProperties.EmbeddedNavigator.Buttons.Remove.Visible = false;
			this._dgProperties.Location = new System.Drawing.Point(12, 33);
			this._dgProperties.MainView = this._gvProperties;
			this._dgProperties.Name = "_dgProperties";
			this._dgProperties.Size = new System.Drawing.Size(495, 663);
			this._dgProperties.TabIndex = 0;
			this._dgProperties.ToolTipController = this._propertiesToolTipController;
			this._dgProperties.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this._gvProperties});
			// 
			// _gvProperties
			// 
			this._gvProperties.Appearance.GroupRow.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this._gvProperties.Appearance.GroupRow.Options.UseFont = true;
			this._gvProperties.AutoFillColumn = this._propertyValueGridCol;
			this._gvProperties.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
			this._categoryGridCol,
			this._propertyDisplayNameGridCol,
			this._propertyValueGridCol,
			this._propertySpecLnkGridCol,
			this._propertyValueCopyGridCol});
			this._gvProperties.GridControl = this._dgProperties;
			this._gvProperties.GroupCount = 1;
			this._gvProperties.GroupFormat = "[#image]{1} {2}";
			this._gvProperties.Name = "_gvProperties";
			this._gvProperties.OptionsDetail.EnableDetailToolTip = true;
			this._gvProperties.OptionsFind.ShowClearButton = false;
			this._gvProperties.OptionsFind.ShowCloseButton = false;
			this._gvProperties.OptionsFind.ShowFindButton = false;
			this._gvProperties.OptionsView.ShowGroupPanel = false;
			this._gvProperties.OptionsView.ShowIndicator = false;
			this._gvProperties.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
			new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this._categoryGridCol, DevExpress.Data.ColumnSortOrder.Ascending)});
			this._gvProperties.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.OnPropertiesGridView_RowCellStyle);
			this._gvProperties.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.OnPropertiesGridView_CustomRowCellEdit);
			this._gvProperties.CustomRowCellEditForEditing += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.OnPropertiesGridView_CustomRowCellEditForEditing);
			this._gvProperties.GroupRowCollapsing += new DevExpress.XtraGrid.Views.Base.RowAllowEventHandler(this.OnProperties_GroupRowCollapsing);
			this._gvProperties.GroupRowExpanding += new DevExpress.XtraGrid.Views.Base.RowAllowEventHandler(this.OnProperties_GroupRowExpanding);
			this._gvProperties.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.OnPropertiesGridView_ShowingEditor);
			this._gvProperties.ShownEditor += new System.EventHandler(this.OnPropertiesGridView_ShowEditor);
			this._gvProperties.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.OnPropertiesGridView_CellValueChanged);
			this._gvProperties.CustomColumnSort += new DevExpress.XtraGrid.Views.Base.CustomColumnSortEventHandler(this.OnPropertiesGridView_CustomColumnSort);
			// 
			// _propertyValueGridCol
			// 
			this._propertyValueGridCol.Caption = "ResXX:Value";
			this._propertyValueGridCol.FieldName = "ValueObject";
			this._propertyValueGridCol.Name = "_propertyValueGridCol";
			this._propertyValueGridCol.Visible = true;
			this._propertyValueGridCol.VisibleIndex = 1;
			this._propertyValueGridCol.Width = 200;
			// 
			// _categoryGridCol
			// 
			this._categoryGridCol.AppearanceCell.BackColor = System.Drawing.SystemColors.Menu;
			this._categoryGridCol.AppearanceCell.Options.UseBackColor = true;
			this._categoryGridCol.Caption = "ResXX:Category";
			this._categoryGridCol.FieldName = "CategoryDisplayName";
			this._categoryGridCol.Name = "_categoryGridCol";
			this._categoryGridCol.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
			this._categoryGridCol.Visible = true;
			this._categoryGridCol.VisibleIndex = 0;
			// 
			// _propertyDisplayNameGridCol
			// 
			this._propertyDisplayNameGridCol.AppearanceCell.BackColor = System.Drawing.SystemColors.Menu;
			this._propertyDisplayNameGridCol.AppearanceCell.Options.UseBackColor = true;
			this._propertyDisplayNameGridCol.Caption = "ResXX:Property";
			this._propertyDisplayNameGridCol.FieldName = "PropertyDisplayName";
			this._propertyDisplayNameGridCol.Name = "_propertyDisplayNameGridCol";
			this._propertyDisplayNameGridCol.OptionsColumn.AllowEdit = false;
			this._propertyDisplayNameGridCol.OptionsColumn.AllowFocus = false;
			this._propertyDisplayNameGridCol.OptionsColumn.ReadOnly = true;
			this._propertyDisplayNameGridCol.OptionsColumn.TabStop = false;
			this._propertyDisplayNameGridCol.Visible = true;
			this._propertyDisplayNameGridCol.VisibleIndex = 0;
			this._propertyDisplayNameGridCol.Width = 200;
			// 
			// _propertySpecLnkGridCol
			// 
			this._propertySpecLnkGridCol.AppearanceHeader.Options.UseTextOptions = true;
			this._propertySpecLnkGridCol.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this._propertySpecLnkGridCol.Caption = "ResXX: ";
			this._propertySpecLnkGridCol.FieldName = "IsMultiLinkedWithSpec";
			this._propertySpecLnkGridCol.MinWidth = 12;
			this._propertySpecLnkGridCol.Name = "_propertySpecLnkGridCol";
			this._propertySpecLnkGridCol.OptionsColumn.AllowMove = false;
			this._propertySpecLnkGridCol.OptionsColumn.ShowCaption = false;
			this._propertySpecLnkGridCol.OptionsColumn.ShowInCustomizationForm = false;
			this._propertySpecLnkGridCol.OptionsColumn.ShowInExpressionEditor = false;
			this._propertySpecLnkGridCol.OptionsFilter.AllowAutoFilter = false;
			this._propertySpecLnkGridCol.OptionsFilter.AllowFilter = false;
			this._propertySpecLnkGridCol.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
			this._propertySpecLnkGridCol.Visible = true;
			this._propertySpecLnkGridCol.VisibleIndex = 2;
			this._propertySpecLnkGridCol.Width = 34;
			// 
			// _propertyValueCopyGridCol
			// 
			this._propertyValueCopyGridCol.MinWidth = 12;
			this._propertyValueCopyGridCol.Name = "_propertyValueCopyGridCol";
			this._propertyValueCopyGridCol.OptionsColumn.AllowMove = false;
			this._propertyValueCopyGridCol.OptionsColumn.ReadOnly = true;
			this._propertyValueCopyGridCol.OptionsColumn.ShowCaption = false;
			this._propertyValueCopyGridCol.OptionsColumn.ShowInCustomizationForm = false;
			this._propertyValueCopyGridCol.OptionsColumn.ShowInExpressionEditor = false;
			this._propertyValueCopyGridCol.OptionsFilter.AllowAutoFilter = false;
			this._propertyValueCopyGridCol.OptionsFilter.AllowFilter = false;
			this._propertyValueCopyGridCol.Visible = true;
			this._propertyValueCopyGridCol.VisibleIndex = 3;
			this._propertyValueCopyGridCol.Width = 34;
			// 
			// _propertiesToolTipController
			// 
			this._propertiesToolTipController.AllowHtmlText = true;
			this._propertiesToolTipController.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.OnPropertiesToolTipController_GetActiveObjectInfo);
			// 
			// _pmPartsPopup
			// 
			this._pmPartsPopup.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
				new DevExpress.XtraBars.LinkPersistInfo(this._bbPartsExport),
				new DevExpress.XtraBars.LinkPersistInfo(this._bbPartsImport)});
			this._pmPartsPopup.Manager = this._bmPartsPopup;
			this._pmPartsPopup.Name = "_pmPartsPopup";
			// 
			// _bbPartsExport
			// 
			this._bbPartsExport.Caption = "ResXX:Export to Excel";
			this._bbPartsExport.Hint = "ResXX:Export to Excel Tooltip";
			this._bbPartsExport.Id = 0;
			this._bbPartsExport.Name = "_bbPartsExport";
			this._bbPartsExport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnTreeList_Popup_Export_ItemClick);
			// 
			// _bbPartsImport
			// 
			this._bbPartsImport.Caption = "ResXX:Import from Excel";
			this._bbPartsImport.Hint = "ResXX:Import from Excel Tooltip";
			this._bbPartsImport.Id = 1;
			this._bbPartsImport.Name = "_bbPartsImport";
			this._bbPartsImport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.OnTreeList_Popup_Import_ItemClick);
			// 
			// _bmPartsPopup
			// 
			this._bmPartsPopup.DockControls.Add(this.barDockControlTop);
			this._bmPartsPopup.DockControls.Add(this.barDockControlBottom);
			this._bmPartsPopup.DockControls.Add(this.barDockControlLeft);
			this._bmPartsPopup.DockControls.Add(this.barDockControlRight);
			this._bmPartsPopup.Form = this;
			this._bmPartsPopup.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
			this._bbPartsExport,
			this._bbPartsImport});
			this._bmPartsPopup.MaxItemId = 2;
			this._bmPartsPopup.ShowScreenTipsInMenus = true;
			this._bmPartsPopup.ToolTipController = this._ttPartsTree;
			// 
			// barDockControlTop
			// 
			this.barDockControlTop.CausesValidation = false;
			this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
			this.barDockControlTop.Manager = this._bmPartsPopup;
			this.barDockControlTop.Size = new System.Drawing.Size(1097, 0);
			// 
			// barDockControlBottom
			// 
			this.barDockControlBottom.CausesValidation = false;
			this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.barDockControlBottom.Location = new System.Drawing.Point(0, 708);
			this.barDockControlBottom.Manager = this._bmPartsPopup;
			this.barDockControlBottom.Size = new System.Drawing.Size(1097, 0);
			// 
			// barDockControlLeft
			// 
			this.barDockControlLeft.CausesValidation = false;
			this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
			this.barDockControlLeft.Manager = this._bmPartsPopup;
			this.barDockControlLeft.Size = new System.Drawing.Size(0, 708);
			// 
			// barDockControlRight
			// 
			this.barDockControlRight.CausesValidation = false;
			this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.barDockControlRight.Location = new System.Drawing.Point(1097, 0);
			this.barDockControlRight.Manager = this._bmPartsPopup;
			this.barDockControlRight.Size = new System.Drawing.Size(0, 708);
			// 
			// _gvPropertiesColumnHeaderExtender
			// 
			this._gvPropertiesColumnHeaderExtender._DrawCheckBoxByDefault = true;
			this._gvPropertiesColumnHeaderExtender.View = this._gvProperties;
			this._gvPropertiesColumnHeaderExtender.ColumnCheckedChanged += new System.EventHandler<DevExpressUtils.ColumnCheckedChangedEventArgs>(this.OnPropertiesColumnHeaderExtender_ColumnCheckedChanged);
			// 
			// PlantProjectSetupControlBoltCalculationPartsContent
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1097, 708);
			this.Controls.Add(this._scPartsContent);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "PlantProjectSetupControlBoltCalculationPartsContent";
			this.Text = "ResXX:PlantProjectSetupControl.PlantExpress.BoltCalculation.Parts";
			this.VisibleChanged += new System.EventHandler(this.OnPlantProjectSetupControlBoltCalculationPartsContent_VisibleChanged);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1.Panel1)).EndInit();
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1.Panel2)).EndInit();
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._gcPartsTree)).EndInit();
			this._gcPartsTree.ResumeLayout(false);
			this._gcPartsTree.PerformLayout();
			this._lpPartsTree.ResumeLayout(false);
			this._lpPartsTree.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._tlPartsTree)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._gcBoltDef)).EndInit();
			this._gcBoltDef.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._tpBoltDef)).EndInit();
			this._tpBoltDef.ResumeLayout(false);
			this._npBoltDefParts.ResumeLayout(false);
			this._npBoltDefParts.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._pcBoltDefParts)).EndInit();
			this._pcBoltDefParts.ResumeLayout(false);
			this._pcBoltDefParts.PerformLayout();
			this._lpBoltDefParts.ResumeLayout(false);
			this._lpBoltDefParts.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._dgBoltDefParts)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._gvBoltDefParts)).EndInit();
			this._npBoltDefSet.ResumeLayout(false);
			this._npBoltDefSet.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._pcBoltDefSet)).EndInit();
			this._pcBoltDefSet.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._dgBoltDefSet)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._gvBoltDefSet)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._scPartsContent.Panel1)).EndInit();
			this._scPartsContent.Panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._scPartsContent.Panel2)).EndInit();
			this._scPartsContent.Panel2.ResumeLayout(false);
			this._scPartsContent.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._scPartsContent)).EndInit();
			this._scPartsContent.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._gcProperties)).EndInit();
			this._gcProperties.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._dgProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._gvProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._pmPartsPopup)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._bmPartsPopup)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
