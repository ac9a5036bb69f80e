using FenroNor.DevExpressUtils;
using FenroNor.PlantSpecDriven;
using FenroNor.PlantToolsCommon;
using DevExpress.XtraBars;
using System.ComponentModel;
using System.Windows.Forms;

namespace FenroNor.PlantSpecDriven.Tree
{
  internal partial class TreeUserControl : XtraUserControlWithHelp
  {
    /// <summary>
    /// Designer layout; layout is suspended until all children are configured, then resumed once.
    /// </summary>
    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
      ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof (TreeUserControl));
      _treeNodeContextMenuStrip = new ContextMenuStrip(components);
      _nodeExpandToolStripMenuItem = new ToolStripMenuItem();
      _nodeExpandAllToolStripMenuItem = new ToolStripMenuItem();
      _nodeCollapseToolStripMenuItem = new ToolStripMenuItem();
      _nodeCollapseAllToolStripMenuItem = new ToolStripMenuItem();
      _collapseExpandToolStripSeparator = new ToolStripSeparator();
      _gotoPIDObjectToolStripMenuItem = new ToolStripMenuItem();
      _gotoP3DObjectToolStripMenuItem = new ToolStripMenuItem();
      _assignCatalogDataToolStripMenuItem = new ToolStripMenuItem();
      _propertiesToolStripMenuItem = new ToolStripMenuItem();
      _deleteToolStripMenuItem = new ToolStripMenuItem();
      _placeToolStripMenuItem = new ToolStripMenuItem();
      _showInconsistenciesToolStripMenuItem = new ToolStripMenuItem();
      _linkToolStripSeparator = new ToolStripSeparator();
      _linkWith3DObjectToolStripMenuItem = new ToolStripMenuItem();
      _unlinkFrom3DObjectToolStripMenuItem = new ToolStripMenuItem();
      _openToolStripSeparator = new ToolStripSeparator();
      _openToolStripMenuItem = new ToolStripMenuItem();
      _openReadOnlyToolStripMenuItem = new ToolStripMenuItem();
      _runAutoPipeOnAllPipeLineGroupsToolStripMenuItem = new ToolStripMenuItem();
      _runAutoPipeForPipeLineGroupToolStripMenuItem = new ToolStripMenuItem();
      _zoomToolStripSeparator = new ToolStripSeparator();
      _zoomOntoPIDObject = new ToolStripMenuItem();
      _zoomOntoP3DObject = new ToolStripMenuItem();
      _zoomOntoP3DObjectCurrentDrawing = new ToolStripMenuItem();
      _expandAllToolStripMenuItem = new ToolStripMenuItem();
      _collapseAllToolStripMenuItem = new ToolStripMenuItem();
      _expandTreeAllToolStripMenuItem = new ToolStripMenuItem();
      _collapseTreeAllToolStripMenuItem = new ToolStripMenuItem();
      _toolStrip = new ToolStrip();
      _modelSourceToolStripDropDownBtn = new ToolStripDropDownButton();
      _modelSourceContextMenuStrip = new ContextMenuStrip(components);
      _pidToolStripMenuItem = new ToolStripMenuItem();
      _p3dToolStripMenuItem = new ToolStripMenuItem();
      _projectToolStripMenuItem = new ToolStripMenuItem();
      _currentDrawingToolStripMenuItem = new ToolStripMenuItem();
      _objectLocationToolStripDropDownBtn = new ToolStripDropDownButton();
      _objectLocationContextMenuStrip = new ContextMenuStrip(components);
      _allToolStripMenuItem = new ToolStripMenuItem();
      _pidLocationToolStripMenuItem = new ToolStripMenuItem();
      _p3dLocationToolStripMenuItem = new ToolStripMenuItem();
      _pidp3dLocationToolStripMenuItem = new ToolStripMenuItem();
      _inconsisitentLocationToolStripMenuItem = new ToolStripMenuItem();
      _catalogStatusToolStripDropDownBtn = new ToolStripDropDownButton();
      _catalogStatusMenuStrip = new ContextMenuStrip(components);
      _catalogStatusAllMenuItem = new ToolStripMenuItem();
      _catalogStatusAssignedMenuItem = new ToolStripMenuItem();
      _catalogStatusNotAvailableMenuItem = new ToolStripMenuItem();
      _catalogStatusNotAssignedMenuItem = new ToolStripMenuItem();
      _catalogStatusNotAvailableNotAssignedMenuItem = new ToolStripMenuItem();
      _refreshToolStripBtn = new ToolStripButton();
      _showDwgsInTreeToolStripBtn = new ToolStripButton();
      _showPLSToolStripBtn = new ToolStripButton();
      _showFilteredOutObjectsBtn = new ToolStripButton();
      _showViewerToolStripBtn = new ToolStripButton();
      _expandCollapseToolStripDropDownBtn = new ToolStripDropDownButton();
      _attribFlowTaskListBtn = new ToolStripButton();
      _inconsistenciesToolStripBtn = new ToolStripButton();
      _tableLayoutPanel = new TableLayoutPanel();
      _rightToolStrip = new ToolStrip();
      _settingsToolStripDropDownBtn = new ToolStripDropDownButton();
      _updateSpecDataDwgMenuItem = new ToolStripMenuItem();
      _updateSpecDataInProjectMenuItem = new ToolStripMenuItem();
      _toolStripSeparator1 = new ToolStripSeparator();
      _treeSettingsToolStripMenuItem = new ToolStripMenuItem();
      _toolStripSeparator2 = new ToolStripSeparator();
      _editACPRelationshipTypesMenuItem = new ToolStripMenuItem();
      _deleteOrphanNPOsToolStripMenuItem = new ToolStripMenuItem();
      _treeList = new TreeListFindControl();
      _splitContainerControl = new DevExpress.XtraEditors.SplitContainerControl();
      _viewerPanel = new DevExpress.XtraEditors.PanelControl();
      _treeNodeContextMenuStrip.SuspendLayout();
      _toolStrip.SuspendLayout();
      _modelSourceContextMenuStrip.SuspendLayout();
      _objectLocationContextMenuStrip.SuspendLayout();
      _catalogStatusMenuStrip.SuspendLayout();
      _tableLayoutPanel.SuspendLayout();
      _rightToolStrip.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize) _splitContainerControl).BeginInit();
      ((System.ComponentModel.ISupportInitialize) _splitContainerControl.Panel1).BeginInit();
      _splitContainerControl.Panel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize) _splitContainerControl.Panel2).BeginInit();
      _splitContainerControl.Panel2.SuspendLayout();
      _splitContainerControl.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize) _viewerPanel).BeginInit();
      ((System.ComponentModel.ISupportInitialize) _treeList).BeginInit();
      SuspendLayout();
      _treeNodeContextMenuStrip.Items.AddRange(new ToolStripItem[24]
      {
        _nodeExpandAllToolStripMenuItem,
        _nodeExpandToolStripMenuItem,
        _nodeCollapseToolStripMenuItem,
        _nodeCollapseAllToolStripMenuItem,
        _collapseExpandToolStripSeparator,
        _gotoPIDObjectToolStripMenuItem,
        _gotoP3DObjectToolStripMenuItem,
        _assignCatalogDataToolStripMenuItem,
        _propertiesToolStripMenuItem,
        _deleteToolStripMenuItem,
        _placeToolStripMenuItem,
        _showInconsistenciesToolStripMenuItem,
        _linkToolStripSeparator,
        _linkWith3DObjectToolStripMenuItem,
        _unlinkFrom3DObjectToolStripMenuItem,
        _openToolStripSeparator,
        _openToolStripMenuItem,
        _openReadOnlyToolStripMenuItem,
        _runAutoPipeOnAllPipeLineGroupsToolStripMenuItem,
        _runAutoPipeForPipeLineGroupToolStripMenuItem,
        _zoomToolStripSeparator,
        _zoomOntoPIDObject,
        _zoomOntoP3DObject,
        _zoomOntoP3DObjectCurrentDrawing
      });
      _treeNodeContextMenuStrip.Name = "_treeNodeContextMenuStrip";
      _treeNodeContextMenuStrip.Size = new System.Drawing.Size(325, 490);
      _treeNodeContextMenuStrip.Opening += new CancelEventHandler(OnTreeNodeContextMenuStrip_Opening);
      _nodeExpandToolStripMenuItem.Name = "_nodeExpandToolStripMenuItem";
      _nodeExpandToolStripMenuItem.Size = new System.Drawing.Size(324, 22);
      _nodeExpandToolStripMenuItem.Text = "ResXX:Expand";
      _nodeExpandToolStripMenuItem.Click += new System.EventHandler(OnExpandToolStripMenuItem_Click);
      _nodeExpandAllToolStripMenuItem.Name = "_nodeExpandAllToolStripMenuItem";
      _nodeExpandAllToolStripMenuItem.Size = new System.Drawing.Size(324, 22);
      _nodeExpandAllToolStripMenuItem.Text = "ResXX:Expand All";
      _nodeExpandAllToolStripMenuItem.Click += new System.EventHandler(OnExpandAllToolStripMenuItem_Click);
      _nodeCollapseToolStripMenuItem.Name = "_nodeCollapseToolStripMenuItem";
      _nodeCollapseToolStripMenuItem.Size = new System.Drawing.Size(324, 22);
      _nodeCollapseToolStripMenuItem.Text = "ResXX:Collapse";
      _nodeCollapseToolStripMenuItem.Click += new System.EventHandler(OnCollapseToolStripMenuItem_Click);
      _nodeCollapseAllToolStripMenuItem.Name = "_nodeCollapseAllToolStripMenuItem";
      _nodeCollapseAllToolStripMenuItem.Size = new System.Drawing.Size(324, 22);
      _nodeCollapseAllToolStripMenuItem.Text = "ResXX:Collapse All";
      _nodeCollapseAllToolStripMenuItem.Click += new System.EventHandler(OnCollapseAllToolStripMenuItem_Click);
      _collapseExpandToolStripSeparator.Name = "_collapseExpandToolStripSeparator";
      _collapseExpandToolStripSeparator.Size = new System.Drawing.Size(321, 6);
      _collapseExpandToolStripSeparator.Visible = false;
      _gotoPIDObjectToolStripMenuItem.Name = "_gotoPIDObjectToolStripMenuItem";
      _gotoPIDObjectToolStripMenuItem.Size = new System.Drawing.Size(324, 22);
      _gotoPIDObjectToolStripMenuItem.Text = "ResXX:Goto P&ID object";
      _gotoPIDObjectToolStripMenuItem.Visible = false;
      _gotoPIDObjectToolStripMenuItem.Click += new System.EventHandler(OnGotoPIDObjectToolStripMenuItem_Click);
      _gotoP3DObjectToolStripMenuItem.Name = "_gotoP3DObjectToolStripMenuItem";
      _gotoP3DObjectToolStripMenuItem.Size = new System.Drawing.Size(324, 22);
      _gotoP3DObjectToolStripMenuItem.Text = "ResXX:Goto P3D object";
      _gotoP3DObjectToolStripMenuItem.Visible = false;
      _gotoP3DObjectToolStripMenuItem.Click += new System.EventHandler(OnGotoP3DObjectToolStripMenuItem_Click);
      _assignCatalogDataToolStripMenuItem.Name = "_assignCatalogDataToolStripMenuItem";
      _assignCatalogDataToolStripMenuItem.Size = new System.Drawing.Size(324, 22);
      _assignCatalogDataToolStripMenuItem.Text = "ResXX:Assign Catalog Data";
      _assignCatalogDataToolStripMenuItem.Click += new System.EventHandler(OnAssignCatalogDataToolStripMenuItem_Click);
      _propertiesToolStripMenuItem.Name = "_propertiesToolStripMenuItem";
      _propertiesToolStripMenuItem.Size = new System.Drawing.Size(324, 22);
      _propertiesToolStripMenuItem.Text = "ResXX:Properties";
      _propertiesToolStripMenuItem.Click += new System.EventHandler(OnPropertiesToolStripMenuItem_Click);
      _deleteToolStripMenuItem.Name = "_deleteToolStripMenuItem";
      _deleteToolStripMenuItem.Size = new System.Drawing.Size(324, 22);
      _deleteToolStripMenuItem.Text = "ResXX:Delete";
      _deleteToolStripMenuItem.Click += new System.EventHandler(OnDeleteToolStripMenuItem_Click);
      _placeToolStripMenuItem.Name = "_placeToolStripMenuItem";
      _placeToolStripMenuItem.Size = new System.Drawing.Size(324, 22);
      _placeToolStripMenuItem.Text = "ResXX:Insert";
      _placeToolStripMenuItem.Click += new System.EventHandler(OnPlaceToolStripMenuItem_Click);
      _showInconsistenciesToolStripMenuItem.Name = "_showInconsistenciesToolStripMenuItem";
      _showInconsistenciesToolStripMenuItem.Size = new System.Drawing.Size(324, 22);
      _showInconsistenciesToolStripMenuItem.Text = "ResXX:Show Inconsistencies";
      _showInconsistenciesToolStripMenuItem.Click += new System.EventHandler(OnShowInconsistenciesToolStripMenuItem_Click);
      _linkToolStripSeparator.Name = "_linkToolStripSeparator";
      _linkToolStripSeparator.Size = new System.Drawing.Size(321, 6);
      _linkToolStripSeparator.Visible = false;
      _linkWith3DObjectToolStripMenuItem.Name = "_linkWith3DObjectToolStripMenuItem";
      _linkWith3DObjectToolStripMenuItem.Size = new System.Drawing.Size(324, 22);
      _linkWith3DObjectToolStripMenuItem.Text = "ResXX:Link with 3D Objects";
      _linkWith3DObjectToolStripMenuItem.Click += new System.EventHandler(OnLinkWith3DObjectToolStripMenuItem_Click);
      _unlinkFrom3DObjectToolStripMenuItem.Name = "_unlinkFrom3DObjectToolStripMenuItem";
      _unlinkFrom3DObjectToolStripMenuItem.Size = new System.Drawing.Size(324, 22);
      _unlinkFrom3DObjectToolStripMenuItem.Text = "ResXX:Unlink from 3D Object";
      _unlinkFrom3DObjectToolStripMenuItem.Click += new System.EventHandler(OnUnlinkFrom3DObjectToolStripMenuItem_Click);
      _openToolStripSeparator.Name = "_openToolStripSeparator";
      _openToolStripSeparator.Size = new System.Drawing.Size(321, 6);
      _openToolStripSeparator.Visible = false;
      _openToolStripMenuItem.Name = "_openToolStripMenuItem";
      _openToolStripMenuItem.Size = new System.Drawing.Size(324, 22);
      _openToolStripMenuItem.Text = "ResXX:Open";
      _openToolStripMenuItem.Click += new System.EventHandler(OnOpenToolStripMenuItem_Click);
      _openReadOnlyToolStripMenuItem.Name = "_openReadOnlyToolStripMenuItem";
      _openReadOnlyToolStripMenuItem.Size = new System.Drawing.Size(324, 22);
      _openReadOnlyToolStripMenuItem.Text = "ResXX:Open Read-only";
      _openReadOnlyToolStripMenuItem.Click += new System.EventHandler(OnOpenReadOnlyToolStripMenuItem_Click);
      _runAutoPipeOnAllPipeLineGroupsToolStripMenuItem.Name = "_runAutoPipeOnAllPipeLineGroupsToolStripMenuItem";
      _runAutoPipeOnAllPipeLineGroupsToolStripMenuItem.Size = new System.Drawing.Size(324, 22);
      _runAutoPipeOnAllPipeLineGroupsToolStripMenuItem.Text = "ResXX:Run AutoPipe on all PipeLineGroups";
      _runAutoPipeOnAllPipeLineGroupsToolStripMenuItem.Click += new System.EventHandler(OnRunAutoPipeOnAllPipeLineGroupsToolStripMenuItem_Click);
      _runAutoPipeForPipeLineGroupToolStripMenuItem.Name = "_runAutoPipeForPipeLineGroupToolStripMenuItem";
      _runAutoPipeForPipeLineGroupToolStripMenuItem.Size = new System.Drawing.Size(324, 22);
      _runAutoPipeForPipeLineGroupToolStripMenuItem.Text = "ResXX:Run Autopipe for PipeLineGroup";
      _runAutoPipeForPipeLineGroupToolStripMenuItem.Click += new System.EventHandler(OnRunAutoPipeForPipeLineGroupToolStripMenuItem_Click);
      _zoomToolStripSeparator.Name = "_zoomToolStripSeparator";
      _zoomToolStripSeparator.Size = new System.Drawing.Size(321, 6);
      _zoomOntoPIDObject.Name = "_zoomOntoPIDObject";
      _zoomOntoPIDObject.Size = new System.Drawing.Size(324, 22);
      _zoomOntoPIDObject.Text = "ResXX:Zoom onto PID symbol";
      _zoomOntoPIDObject.Click += new System.EventHandler(OnZoomOntoPIDObject_Click);
      _zoomOntoP3DObject.Name = "_zoomOntoP3DObject";
      _zoomOntoP3DObject.Size = new System.Drawing.Size(324, 22);
      _zoomOntoP3DObject.Text = "ResXX:Zoom onto 3D object";
      _zoomOntoP3DObject.Click += new System.EventHandler(OnZoomOntoP3DObject_Click);
      _zoomOntoP3DObjectCurrentDrawing.Name = "_zoomOntoP3DObjectCurrentDrawing";
      _zoomOntoP3DObjectCurrentDrawing.Size = new System.Drawing.Size(324, 22);
      _zoomOntoP3DObjectCurrentDrawing.Text = "ResXX:Zoom onto 3D Object in current drawing";
      _zoomOntoP3DObjectCurrentDrawing.Click += new System.EventHandler(OnZoomOntoP3DObjectCurrentDrawing_Click);
      _expandAllToolStripMenuItem.Name = "_expandAllToolStripMenuItem";
      _expandAllToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
      _expandAllToolStripMenuItem.Text = "ResXX:Node Expand All";
      _expandAllToolStripMenuItem.Click += new System.EventHandler(OnExpandAllToolStripMenuItem_Click);
      _collapseAllToolStripMenuItem.Name = "_collapseAllToolStripMenuItem";
      _collapseAllToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
      _collapseAllToolStripMenuItem.Text = "ResXX:Node Collapse All";
      _collapseAllToolStripMenuItem.Click += new System.EventHandler(OnCollapseAllToolStripMenuItem_Click);
      _expandTreeAllToolStripMenuItem.Name = "_expandTreeAllToolStripMenuItem";
      _expandTreeAllToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
      _expandTreeAllToolStripMenuItem.Text = "ResXX:Expand All";
      _expandTreeAllToolStripMenuItem.Click += new System.EventHandler(OnTreeExpandAllToolStripMenuItem_Click);
      _collapseTreeAllToolStripMenuItem.Name = "_collapseTreeAllToolStripMenuItem";
      _collapseTreeAllToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
      _collapseTreeAllToolStripMenuItem.Text = "ResXX:Collapse All";
      _collapseTreeAllToolStripMenuItem.Click += new System.EventHandler(OnTreeCollapseAllToolStripMenuItem_Click);
      _toolStrip.Dock = System.Windows.Forms.DockStyle.Fill;
      _toolStrip.GripMargin = new System.Windows.Forms.Padding(0);
      _toolStrip.GripStyle = ToolStripGripStyle.Hidden;
      _toolStrip.Items.AddRange(new ToolStripItem[11]
      {
        _modelSourceToolStripDropDownBtn,
        _objectLocationToolStripDropDownBtn,
        _catalogStatusToolStripDropDownBtn,
        _refreshToolStripBtn,
        _showDwgsInTreeToolStripBtn,
        _showPLSToolStripBtn,
        _showFilteredOutObjectsBtn,
        _showViewerToolStripBtn,
        _expandCollapseToolStripDropDownBtn,
        _attribFlowTaskListBtn,
        _inconsistenciesToolStripBtn
      });
      _toolStrip.Location = new System.Drawing.Point(0, 0);
      _toolStrip.Name = "_toolStrip";
      _toolStrip.RenderMode = ToolStripRenderMode.System;
      _toolStrip.Size = new System.Drawing.Size(298, 23);
      _toolStrip.TabIndex = 1;
      _toolStrip.Text = "ResXX:toolStrip1";
      _modelSourceToolStripDropDownBtn.DisplayStyle = ToolStripItemDisplayStyle.Image;
      _modelSourceToolStripDropDownBtn.DropDown = _modelSourceContextMenuStrip;
      _modelSourceToolStripDropDownBtn.Image = (System.Drawing.Image) componentResourceManager.GetObject("_modelSourceToolStripDropDownBtn.Image");
      _modelSourceToolStripDropDownBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
      _modelSourceToolStripDropDownBtn.Name = "_modelSourceToolStripDropDownBtn";
      _modelSourceToolStripDropDownBtn.Size = new System.Drawing.Size(29, 20);
      _modelSourceContextMenuStrip.Items.AddRange(new ToolStripItem[4]
      {
        _pidToolStripMenuItem,
        _p3dToolStripMenuItem,
        _projectToolStripMenuItem,
        _currentDrawingToolStripMenuItem
      });
      _modelSourceContextMenuStrip.Name = "_modelSourceContextMenuStrip";
      _modelSourceContextMenuStrip.OwnerItem = _modelSourceToolStripDropDownBtn;
      _modelSourceContextMenuStrip.Size = new System.Drawing.Size(197, 92);
      _pidToolStripMenuItem.Name = "_pidToolStripMenuItem";
      _pidToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
      _pidToolStripMenuItem.Text = "ResXX:All P&&IDs";
      _pidToolStripMenuItem.Click += new System.EventHandler(OnPidToolStripMenuItem_Click);
      _p3dToolStripMenuItem.Name = "_p3dToolStripMenuItem";
      _p3dToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
      _p3dToolStripMenuItem.Text = "ResXX:All P3Ds";
      _p3dToolStripMenuItem.Click += new System.EventHandler(OnP3dToolStripMenuItem_Click);
      _projectToolStripMenuItem.Name = "_projectToolStripMenuItem";
      _projectToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
      _projectToolStripMenuItem.Text = "ResXX:Project";
      _projectToolStripMenuItem.Click += new System.EventHandler(OnProjectToolStripMenuItem_Click);
      _currentDrawingToolStripMenuItem.Name = "_currentDrawingToolStripMenuItem";
      _currentDrawingToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
      _currentDrawingToolStripMenuItem.Text = "ResXX:Current Drawing";
      _currentDrawingToolStripMenuItem.Click += new System.EventHandler(OnCurrentDrawingToolStripMenuItem_Click);
      _objectLocationToolStripDropDownBtn.DisplayStyle = ToolStripItemDisplayStyle.Image;
      _objectLocationToolStripDropDownBtn.DropDown = _objectLocationContextMenuStrip;
      _objectLocationToolStripDropDownBtn.Image = (System.Drawing.Image) componentResourceManager.GetObject("_objectLocationToolStripDropDownBtn.Image");
      _objectLocationToolStripDropDownBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
      _objectLocationToolStripDropDownBtn.Name = "_objectLocationToolStripDropDownBtn";
      _objectLocationToolStripDropDownBtn.Size = new System.Drawing.Size(29, 20);
      _objectLocationContextMenuStrip.Items.AddRange(new ToolStripItem[5]
      {
        _allToolStripMenuItem,
        _pidLocationToolStripMenuItem,
        _p3dLocationToolStripMenuItem,
        _pidp3dLocationToolStripMenuItem,
        _inconsisitentLocationToolStripMenuItem
      });
      _objectLocationContextMenuStrip.Name = "_objectLocationContextMenuStrip";
      _objectLocationContextMenuStrip.OwnerItem = _objectLocationToolStripDropDownBtn;
      _objectLocationContextMenuStrip.Size = new System.Drawing.Size(333, 114);
      _allToolStripMenuItem.Name = "_allToolStripMenuItem";
      _allToolStripMenuItem.Size = new System.Drawing.Size(332, 22);
      _allToolStripMenuItem.Text = "ResXX:Show all objects";
      _allToolStripMenuItem.Click += new System.EventHandler(OnAllToolStripMenuItem_Click);
      _pidLocationToolStripMenuItem.Name = "_pidLocationToolStripMenuItem";
      _pidLocationToolStripMenuItem.Size = new System.Drawing.Size(332, 22);
      _pidLocationToolStripMenuItem.Text = "ResXX:Show objects which exist in P&&ID only";
      _pidLocationToolStripMenuItem.Click += new System.EventHandler(OnPidLocationToolStripMenuItem_Click);
      _p3dLocationToolStripMenuItem.Name = "_p3dLocationToolStripMenuItem";
      _p3dLocationToolStripMenuItem.Size = new System.Drawing.Size(332, 22);
      _p3dLocationToolStripMenuItem.Text = "ResXX:Show objects which exist in 3D only";
      _p3dLocationToolStripMenuItem.Click += new System.EventHandler(OnP3dLocationToolStripMenuItem_Click);
      _pidp3dLocationToolStripMenuItem.Name = "_pidp3dLocationToolStripMenuItem";
      _pidp3dLocationToolStripMenuItem.Size = new System.Drawing.Size(332, 22);
      _pidp3dLocationToolStripMenuItem.Text = "ResXX:Show objects which exist in P&&ID and P3D";
      _pidp3dLocationToolStripMenuItem.Click += new System.EventHandler(OnPidP3dLocationToolStripMenuItem_Click);
      _inconsisitentLocationToolStripMenuItem.Name = "_inconsisitentLocationToolStripMenuItem";
      _inconsisitentLocationToolStripMenuItem.Size = new System.Drawing.Size(332, 22);
      _inconsisitentLocationToolStripMenuItem.Text = "ResXX:Show objects with inconsistencies";
      _inconsisitentLocationToolStripMenuItem.Click += new System.EventHandler(OnInconsisitentLocationToolStripMenuItem_Click);
      _catalogStatusToolStripDropDownBtn.DisplayStyle = ToolStripItemDisplayStyle.Image;
      _catalogStatusToolStripDropDownBtn.DropDown = _catalogStatusMenuStrip;
      _catalogStatusToolStripDropDownBtn.Image = (System.Drawing.Image) componentResourceManager.GetObject("_catalogStatusToolStripDropDownBtn.Image");
      _catalogStatusToolStripDropDownBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
      _catalogStatusToolStripDropDownBtn.Name = "_catalogStatusToolStripDropDownBtn";
      _catalogStatusToolStripDropDownBtn.Size = new System.Drawing.Size(29, 20);
      _catalogStatusMenuStrip.Items.AddRange(new ToolStripItem[5]
      {
        _catalogStatusAllMenuItem,
        _catalogStatusAssignedMenuItem,
        _catalogStatusNotAvailableMenuItem,
        _catalogStatusNotAssignedMenuItem,
        _catalogStatusNotAvailableNotAssignedMenuItem
      });
      _catalogStatusMenuStrip.Name = "_objectLocationContextMenuStrip";
      _catalogStatusMenuStrip.OwnerItem = _catalogStatusToolStripDropDownBtn;
      _catalogStatusMenuStrip.Size = new System.Drawing.Size(394, 114);
      _catalogStatusAllMenuItem.Name = "_catalogStatusAllMenuItem";
      _catalogStatusAllMenuItem.Size = new System.Drawing.Size(393, 22);
      _catalogStatusAllMenuItem.Text = "ResXX:Show all objects";
      _catalogStatusAllMenuItem.Click += new System.EventHandler(OnCatalogStatusAllMenuItem_Click);
      _catalogStatusAssignedMenuItem.Name = "_catalogStatusAssignedMenuItem";
      _catalogStatusAssignedMenuItem.Size = new System.Drawing.Size(393, 22);
      _catalogStatusAssignedMenuItem.Text = "ResXX:Show objects with Catalog Data";
      _catalogStatusAssignedMenuItem.Click += new System.EventHandler(OnCatalogStatusAssignedMenuItem_Click);
      _catalogStatusNotAvailableMenuItem.Name = "_catalogStatusNotAvailableMenuItem";
      _catalogStatusNotAvailableMenuItem.Size = new System.Drawing.Size(393, 22);
      _catalogStatusNotAvailableMenuItem.Text = "ResXX:Show objects with no available Catalog Data";
      _catalogStatusNotAvailableMenuItem.Click += new System.EventHandler(OnCatalogStatusNotAvailableMenuItem_Click);
      _catalogStatusNotAssignedMenuItem.Name = "_catalogStatusNotAssignedMenuItem";
      _catalogStatusNotAssignedMenuItem.Size = new System.Drawing.Size(393, 22);
      _catalogStatusNotAssignedMenuItem.Text = "ResXX:Show objects with no assigned Catalog Data";
      _catalogStatusNotAssignedMenuItem.Click += new System.EventHandler(OnCatalogStatusNotAssignedMenuItem_Click);
      _catalogStatusNotAvailableNotAssignedMenuItem.Name = "_catalogStatusNotAvailableNotAssignedMenuItem";
      _catalogStatusNotAvailableNotAssignedMenuItem.Size = new System.Drawing.Size(393, 22);
      _catalogStatusNotAvailableNotAssignedMenuItem.Text = "ResXX:Show objects with no assigned/available Catalog Data";
      _catalogStatusNotAvailableNotAssignedMenuItem.Click += new System.EventHandler(OnCatalogStatusNotAvailableNotAssignedMenuItem_Click);
      _refreshToolStripBtn.DisplayStyle = ToolStripItemDisplayStyle.Image;
      _refreshToolStripBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
      _refreshToolStripBtn.Name = "_refreshToolStripBtn";
      _refreshToolStripBtn.Size = new System.Drawing.Size(23, 20);
      _refreshToolStripBtn.TextImageRelation = TextImageRelation.Overlay;
      _refreshToolStripBtn.ToolTipText = "ResXX:Refresh";
      _refreshToolStripBtn.Click += new System.EventHandler(OnRefreshToolStripBtn_Click);
      _showDwgsInTreeToolStripBtn.CheckOnClick = true;
      _showDwgsInTreeToolStripBtn.DisplayStyle = ToolStripItemDisplayStyle.Image;
      _showDwgsInTreeToolStripBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
      _showDwgsInTreeToolStripBtn.Name = "_showDwgsInTreeToolStripBtn";
      _showDwgsInTreeToolStripBtn.Size = new System.Drawing.Size(23, 20);
      _showDwgsInTreeToolStripBtn.ToolTipText = "ResXX:Show drawings in tree";
      _showDwgsInTreeToolStripBtn.CheckedChanged += new System.EventHandler(OnShowDwgsInTreeToolStripBtn_CheckedChanged);
      _showPLSToolStripBtn.CheckOnClick = true;
      _showPLSToolStripBtn.DisplayStyle = ToolStripItemDisplayStyle.Image;
      _showPLSToolStripBtn.Image = (System.Drawing.Image) componentResourceManager.GetObject("_showPLSToolStripBtn.Image");
      _showPLSToolStripBtn.ImageTransparentColor = System.Drawing.Color.White;
      _showPLSToolStripBtn.Name = "_showPLSToolStripBtn";
      _showPLSToolStripBtn.Size = new System.Drawing.Size(23, 20);
      _showPLSToolStripBtn.ToolTipText = "ResXX:Show PipeLineSegments";
      _showPLSToolStripBtn.Click += new System.EventHandler(OnShowPLSToolStripBtn_Click);
      _showFilteredOutObjectsBtn.CheckOnClick = true;
      _showFilteredOutObjectsBtn.DisplayStyle = ToolStripItemDisplayStyle.Image;
      _showFilteredOutObjectsBtn.Image = (System.Drawing.Image) componentResourceManager.GetObject("_showFilteredOutObjectsBtn.Image");
      _showFilteredOutObjectsBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
      _showFilteredOutObjectsBtn.Name = "_showFilteredOutObjectsBtn";
      _showFilteredOutObjectsBtn.Size = new System.Drawing.Size(23, 20);
      _showFilteredOutObjectsBtn.Text = "ResXX:toolStripButton1";
      _showFilteredOutObjectsBtn.ToolTipText = "ResXX:Show filtered out objects";
      _showFilteredOutObjectsBtn.Click += new System.EventHandler(OnShowFilteredOutObjectsBtn_Click);
      _showViewerToolStripBtn.CheckOnClick = true;
      _showViewerToolStripBtn.DisplayStyle = ToolStripItemDisplayStyle.Image;
      _showViewerToolStripBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
      _showViewerToolStripBtn.Name = "_showViewerToolStripBtn";
      _showViewerToolStripBtn.Size = new System.Drawing.Size(23, 20);
      _showViewerToolStripBtn.Text = "ResXX:Toggle viewer";
      _showViewerToolStripBtn.ToolTipText = "ResXX:Enable drawing preview";
      _showViewerToolStripBtn.Click += new System.EventHandler(OnShowViewerToolStripBtn_Click);
      _expandCollapseToolStripDropDownBtn.DisplayStyle = ToolStripItemDisplayStyle.Image;
      _expandCollapseToolStripDropDownBtn.DropDownItems.AddRange(new ToolStripItem[4]
      {
        _expandTreeAllToolStripMenuItem,
        _expandAllToolStripMenuItem,
        _collapseAllToolStripMenuItem,
        _collapseTreeAllToolStripMenuItem
      });
      _expandCollapseToolStripDropDownBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
      _expandCollapseToolStripDropDownBtn.Name = "_expandCollapseToolStripDropDownBtn";
      _expandCollapseToolStripDropDownBtn.Size = new System.Drawing.Size(13, 20);
      _expandCollapseToolStripDropDownBtn.ToolTipText = "ResXX:Expand/Collapse tree";
      _attribFlowTaskListBtn.DisplayStyle = ToolStripItemDisplayStyle.Image;
      _attribFlowTaskListBtn.Image = (System.Drawing.Image) componentResourceManager.GetObject("_attribFlowTaskListBtn.Image");
      _attribFlowTaskListBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
      _attribFlowTaskListBtn.Name = "_attribFlowTaskListBtn";
      _attribFlowTaskListBtn.Size = new System.Drawing.Size(23, 20);
      _attribFlowTaskListBtn.Text = "ResXX:Attribute flow task list";
      _attribFlowTaskListBtn.Click += new System.EventHandler(OnAttribFlowTaskListBtn_Click);
      _inconsistenciesToolStripBtn.DisplayStyle = ToolStripItemDisplayStyle.Image;
      _inconsistenciesToolStripBtn.Image = (System.Drawing.Image) componentResourceManager.GetObject("_inconsistenciesToolStripBtn.Image");
      _inconsistenciesToolStripBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
      _inconsistenciesToolStripBtn.Name = "_inconsistenciesToolStripBtn";
      _inconsistenciesToolStripBtn.Size = new System.Drawing.Size(23, 20);
      _inconsistenciesToolStripBtn.Text = "ResXX:Show all inconsistencies";
      _inconsistenciesToolStripBtn.Click += new System.EventHandler(OnInconsistenciesToolStripBtn_Click);
      _splitContainerControl.Dock = System.Windows.Forms.DockStyle.Fill;
      _splitContainerControl.Horizontal = false;
      _splitContainerControl.Location = new System.Drawing.Point(0, 23);
      _splitContainerControl.Margin = new System.Windows.Forms.Padding(0);
      _splitContainerControl.Name = "_splitContainerControl";
      _splitContainerControl.Panel1.Controls.Add(_treeList);
      _splitContainerControl.Panel2.Controls.Add(_viewerPanel);
      _splitContainerControl.Size = new System.Drawing.Size(330, 242);
      _splitContainerControl.SplitterPosition = 145;
      _splitContainerControl.TabIndex = 4;
      _viewerPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      _viewerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      _viewerPanel.Location = new System.Drawing.Point(0, 0);
      _viewerPanel.Margin = new System.Windows.Forms.Padding(0);
      _viewerPanel.Name = "_viewerPanel";
      _viewerPanel.Size = new System.Drawing.Size(330, 92);
      _viewerPanel.TabIndex = 0;
      _tableLayoutPanel.ColumnCount = 2;
      _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
      _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
      _tableLayoutPanel.Controls.Add(_toolStrip, 0, 0);
      _tableLayoutPanel.Controls.Add(_rightToolStrip, 1, 0);
      _tableLayoutPanel.Controls.Add(_splitContainerControl, 0, 1);
      _tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      _tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
      _tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
      _tableLayoutPanel.Name = "_tableLayoutPanel";
      _tableLayoutPanel.RowCount = 2;
      _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 23f));
      _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
      _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f));
      _tableLayoutPanel.Size = new System.Drawing.Size(330, 265);
      _tableLayoutPanel.TabIndex = 2;
      _rightToolStrip.Dock = System.Windows.Forms.DockStyle.Fill;
      _rightToolStrip.GripStyle = ToolStripGripStyle.Hidden;
      _rightToolStrip.Items.AddRange(new ToolStripItem[1]
      {
        _settingsToolStripDropDownBtn
      });
      _rightToolStrip.Location = new System.Drawing.Point(298, 0);
      _rightToolStrip.Name = "_rightToolStrip";
      _rightToolStrip.RenderMode = ToolStripRenderMode.System;
      _rightToolStrip.Size = new System.Drawing.Size(32, 23);
      _rightToolStrip.TabIndex = 2;
      _rightToolStrip.Text = "ResXX:toolStrip1";
      _settingsToolStripDropDownBtn.DisplayStyle = ToolStripItemDisplayStyle.Image;
      _settingsToolStripDropDownBtn.DropDownItems.AddRange(new ToolStripItem[7]
      {
        _updateSpecDataDwgMenuItem,
        _updateSpecDataInProjectMenuItem,
        _toolStripSeparator1,
        _treeSettingsToolStripMenuItem,
        _toolStripSeparator2,
        _editACPRelationshipTypesMenuItem,
        _deleteOrphanNPOsToolStripMenuItem
      });
      _settingsToolStripDropDownBtn.Image = (System.Drawing.Image) componentResourceManager.GetObject("_settingsToolStripDropDownBtn.Image");
      _settingsToolStripDropDownBtn.ImageTransparentColor = System.Drawing.Color.White;
      _settingsToolStripDropDownBtn.Name = "_settingsToolStripDropDownBtn";
      _settingsToolStripDropDownBtn.Size = new System.Drawing.Size(29, 20);
      _updateSpecDataDwgMenuItem.Name = "_updateSpecDataDwgMenuItem";
      _updateSpecDataDwgMenuItem.Size = new System.Drawing.Size(344, 22);
      _updateSpecDataDwgMenuItem.Text = "ResXX:Update assigned Spec Data in active drawing";
      _updateSpecDataDwgMenuItem.Click += new System.EventHandler(OnUpdateSpecDataInActiveDwgMenuItem_Click);
      _updateSpecDataInProjectMenuItem.Name = "_updateSpecDataInProjectMenuItem";
      _updateSpecDataInProjectMenuItem.Size = new System.Drawing.Size(344, 22);
      _updateSpecDataInProjectMenuItem.Text = "ResXX:Update assigned Spec Data in  project";
      _updateSpecDataInProjectMenuItem.Click += new System.EventHandler(OnUpdateSpecDataInProjectMenuItem_Click);
      _toolStripSeparator1.Name = "_toolStripSeparator1";
      _toolStripSeparator1.Size = new System.Drawing.Size(341, 6);
      _treeSettingsToolStripMenuItem.Name = "_treeSettingsToolStripMenuItem";
      _treeSettingsToolStripMenuItem.Size = new System.Drawing.Size(344, 22);
      _treeSettingsToolStripMenuItem.Text = "ResXX:Tree settings";
      _treeSettingsToolStripMenuItem.Click += new System.EventHandler(OnTreeSettingsToolStripMenuItem_Click);
      _toolStripSeparator2.Name = "_toolStripSeparator2";
      _toolStripSeparator2.Size = new System.Drawing.Size(341, 6);
      _editACPRelationshipTypesMenuItem.Name = "_editACPRelationshipTypesMenuItem";
      _editACPRelationshipTypesMenuItem.Size = new System.Drawing.Size(344, 22);
      _editACPRelationshipTypesMenuItem.Text = "ResXX:Edit ACP Relationship types";
      _editACPRelationshipTypesMenuItem.Click += new System.EventHandler(OnEditACPRelationshipTypesMenuItem_Click);
      _deleteOrphanNPOsToolStripMenuItem.Name = "_deleteOrphanNPOsToolStripMenuItem";
      _deleteOrphanNPOsToolStripMenuItem.Size = new System.Drawing.Size(344, 22);
      _deleteOrphanNPOsToolStripMenuItem.Text = "ResXX:Delete orphan NPOs";
      _deleteOrphanNPOsToolStripMenuItem.Click += new System.EventHandler(OnDeleteOrphanNPOsToolStripMenuItem_Click);
      _treeList.Appearance.Empty.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
      _treeList.Appearance.Empty.ForeColor = System.Drawing.Color.Black;
      _treeList.Appearance.Empty.Options.UseBackColor = true;
      _treeList.Appearance.Empty.Options.UseForeColor = true;
      _treeList.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(200, 220, 255);
      _treeList.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
      _treeList.Appearance.FocusedCell.Options.UseBackColor = true;
      _treeList.Appearance.FocusedCell.Options.UseForeColor = true;
      _treeList.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(200, 220, 255);
      _treeList.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
      _treeList.Appearance.FocusedRow.Options.UseBackColor = true;
      _treeList.Appearance.FocusedRow.Options.UseForeColor = true;
      _treeList.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(200, 220, 255);
      _treeList.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
      _treeList.Appearance.HideSelectionRow.Options.UseBackColor = true;
      _treeList.Appearance.HideSelectionRow.Options.UseForeColor = true;
      _treeList.Appearance.Row.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
      _treeList.Appearance.Row.ForeColor = System.Drawing.Color.Black;
      _treeList.Appearance.Row.Options.UseBackColor = true;
      _treeList.Appearance.Row.Options.UseForeColor = true;
      _treeList.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(200, 220, 255);
      _treeList.Appearance.SelectedRow.ForeColor = System.Drawing.Color.Black;
      _treeList.Appearance.SelectedRow.Options.UseBackColor = true;
      _treeList.Appearance.SelectedRow.Options.UseForeColor = true;
      _tableLayoutPanel.SetColumnSpan(_splitContainerControl, 2);
      _treeList.Dock = System.Windows.Forms.DockStyle.Fill;
      _treeList.ExpandTreeBeforeSearch = false;
      _treeList.Location = new System.Drawing.Point(0, 23);
      _treeList.LookAndFeel.SkinName = "DevExpress Style";
      _treeList.LookAndFeel.UseDefaultLookAndFeel = false;
      _treeList.Margin = new System.Windows.Forms.Padding(0);
      _treeList.Name = "_treeList";
      _treeList.OptionsBehavior.Editable = false;
      _treeList.OptionsFilter.ExpandNodesOnFiltering = true;
      _treeList.OptionsFilter.FilterMode = DevExpress.XtraTreeList.FilterMode.ParentBranch;
      _treeList.OptionsFind.AlwaysVisible = true;
      _treeList.OptionsFind.ExpandNodesOnIncrementalSearch = true;
      _treeList.OptionsFind.FindMode = DevExpress.XtraTreeList.FindMode.FindClick;
      _treeList.OptionsFind.ShowClearButton = false;
      _treeList.OptionsFind.ShowCloseButton = false;
      _treeList.OptionsFind.ShowFindButton = false;
      _treeList.OptionsFind.ShowSearchNavButtons = false;
      _treeList.OptionsMenu.ShowExpandCollapseItems = false;
      _treeList.OptionsSelection.SelectNodesOnRightClick = true;
      _treeList.OptionsView.ShowColumns = false;
      _treeList.OptionsView.ShowHorzLines = false;
      _treeList.OptionsView.ShowIndicator = false;
      _treeList.OptionsView.ShowVertLines = false;
      _treeList.Size = new System.Drawing.Size(330, 242);
      _treeList.TabIndex = 3;
      _treeList.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(OnTreeList_FocusedNodeChanged);
      _treeList.NodeCellStyle += new DevExpress.XtraTreeList.GetCustomNodeCellStyleEventHandler(OnTreeList_NodeCellStyle);
      _treeList.BeforeExpand += new DevExpress.XtraTreeList.BeforeExpandEventHandler(OnTreeList_BeforeExpand);
      _treeList.CustomColumnSort += new DevExpress.XtraTreeList.CustomColumnSortEventHandler(OnTreeList_CustomColumnSort);
      _treeList.CustomDrawNodeCell += new DevExpress.XtraTreeList.CustomDrawNodeCellEventHandler(OnTreeList_CustomDrawNodeCell);
      _treeList.CustomRowFilter += new DevExpress.XtraTreeList.CustomRowFilterEventHandler(OnTreeList_CustomRowFilterEventHandler);
      _treeList.DoubleClick += new System.EventHandler(OnTreeList_DoubleClick);
      _treeList.MouseDown += new System.Windows.Forms.MouseEventHandler(OnTreeList_MouseDown);
      _treeList.MouseUp += new System.Windows.Forms.MouseEventHandler(OnTreeList_MouseUp);
      AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
      AutoScaleMode = AutoScaleMode.Font;
      Controls.Add(_tableLayoutPanel);
      Name = "TreeUserControl";
      Size = new System.Drawing.Size(330, 265);
      _treeNodeContextMenuStrip.ResumeLayout(false);
      _toolStrip.ResumeLayout(false);
      _toolStrip.PerformLayout();
      _modelSourceContextMenuStrip.ResumeLayout(false);
      _objectLocationContextMenuStrip.ResumeLayout(false);
      _catalogStatusMenuStrip.ResumeLayout(false);
      _tableLayoutPanel.ResumeLayout(false);
      _tableLayoutPanel.PerformLayout();
      _rightToolStrip.ResumeLayout(false);
      _rightToolStrip.PerformLayout();
      ((System.ComponentModel.ISupportInitialize) _splitContainerControl.Panel1).EndInit();
      _splitContainerControl.Panel1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize) _splitContainerControl.Panel2).EndInit();
      _splitContainerControl.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize) _splitContainerControl).EndInit();
      _splitContainerControl.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize) _viewerPanel).EndInit();
      ((System.ComponentModel.ISupportInitialize) _treeList).EndInit();
      ResumeLayout(false);
    }
  }
}
