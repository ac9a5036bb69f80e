namespace FenroNor.PlantSpecDriven.Tree
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Windows.Forms;

    using DevExpress.XtraEditors;
    using DevExpress.XtraTreeList;

    using FenroNor.DevExpressUtils;

    partial class TreeUserControl
    {
        /// <summary> 
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TreeUserControl));
            _treeNodeContextMenuStrip = new ContextMenuStrip(components);
            _nodeExpandToolStripMenuItem = new ToolStripMenuItem();
            _nodeExpandAllToolStripMenuItem = new ToolStripMenuItem();
            _nodeCollapseToolStripMenuItem = new ToolStripMenuItem();
            _nodeCollapseAllToolStripMenuItem = new ToolStripMenuItem();
            _collapseExpandToolStripSeparator = new ToolStripSeparator();
            _gotoPIDObjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _gotoP3DObjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _assignCatalogDataToolStripMenuItem = new ToolStripMenuItem();
            _propertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _deleteToolStripMenuItem = new ToolStripMenuItem();
            _placeToolStripMenuItem = new ToolStripMenuItem();
            _showInconsistenciesToolStripMenuItem = new ToolStripMenuItem();
            _linkToolStripSeparator = new ToolStripSeparator();
            _linkWith3DObjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _unlinkFrom3DObjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _openToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            _openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _openReadOnlyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _runAutoPipeOnAllPipeLineGroupsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _runAutoPipeForPipeLineGroupToolStripMenuItem = new ToolStripMenuItem();
            _zoomToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            _zoomOntoPIDObject = new System.Windows.Forms.ToolStripMenuItem();
            _zoomOntoP3DObject = new System.Windows.Forms.ToolStripMenuItem();
            _zoomOntoP3DObjectCurrentDrawing = new System.Windows.Forms.ToolStripMenuItem();
            _expandAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _collapseAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _expandTreeAllToolStripMenuItem = new ToolStripMenuItem();
            _collapseTreeAllToolStripMenuItem = new ToolStripMenuItem();
            _toolStrip = new System.Windows.Forms.ToolStrip();
            _modelSourceToolStripDropDownBtn = new System.Windows.Forms.ToolStripDropDownButton();
            _modelSourceContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(components);
            _pidToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _p3dToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _projectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _currentDrawingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _objectLocationToolStripDropDownBtn = new System.Windows.Forms.ToolStripDropDownButton();
            _objectLocationContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(components);
            _allToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _pidLocationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _p3dLocationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _pidp3dLocationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _inconsisitentLocationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _catalogStatusToolStripDropDownBtn = new System.Windows.Forms.ToolStripDropDownButton();
            _catalogStatusMenuStrip = new System.Windows.Forms.ContextMenuStrip(components);
            _catalogStatusAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _catalogStatusAssignedMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _catalogStatusNotAvailableMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _catalogStatusNotAssignedMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _catalogStatusNotAvailableNotAssignedMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            _refreshToolStripBtn = new System.Windows.Forms.ToolStripButton();
            _showDwgsInTreeToolStripBtn = new System.Windows.Forms.ToolStripButton();
            _showPLSToolStripBtn = new System.Windows.Forms.ToolStripButton();
            _showFilteredOutObjectsBtn = new System.Windows.Forms.ToolStripButton();
            _showViewerToolStripBtn = new System.Windows.Forms.ToolStripButton();
            _expandCollapseToolStripDropDownBtn = new System.Windows.Forms.ToolStripDropDownButton();
            _attribFlowTaskListBtn = new System.Windows.Forms.ToolStripButton();
            _inconsistenciesToolStripBtn = new System.Windows.Forms.ToolStripButton();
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
            _splitContainerControl = new SplitContainerControl();
            _viewerPanel = new PanelControl();
            _treeNodeContextMenuStrip.SuspendLayout();
            _toolStrip.SuspendLayout();
            _modelSourceContextMenuStrip.SuspendLayout();
            _objectLocationContextMenuStrip.SuspendLayout();
            _catalogStatusMenuStrip.SuspendLayout();
            _tableLayoutPanel.SuspendLayout();
            _rightToolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(_splitContainerControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_splitContainerControl.Panel1)).BeginInit();
            _splitContainerControl.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(_splitContainerControl.Panel2)).BeginInit();
            _splitContainerControl.Panel2.SuspendLayout();
            _splitContainerControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(_viewerPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_treeList)).BeginInit();
            SuspendLayout();
            // 
            // _treeNodeContextMenuStrip
            // 
            _treeNodeContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { _nodeExpandAllToolStripMenuItem, _nodeExpandToolStripMenuItem, _nodeCollapseToolStripMenuItem, _nodeCollapseAllToolStripMenuItem, _collapseExpandToolStripSeparator, _gotoPIDObjectToolStripMenuItem, _gotoP3DObjectToolStripMenuItem, _assignCatalogDataToolStripMenuItem, _propertiesToolStripMenuItem, _deleteToolStripMenuItem, _placeToolStripMenuItem, _showInconsistenciesToolStripMenuItem, _linkToolStripSeparator, _linkWith3DObjectToolStripMenuItem, _unlinkFrom3DObjectToolStripMenuItem, _openToolStripSeparator, _openToolStripMenuItem, _openReadOnlyToolStripMenuItem, _runAutoPipeOnAllPipeLineGroupsToolStripMenuItem, _runAutoPipeForPipeLineGroupToolStripMenuItem, _zoomToolStripSeparator, _zoomOntoPIDObject, _zoomOntoP3DObject, _zoomOntoP3DObjectCurrentDrawing });
            _treeNodeContextMenuStrip.Name = "_treeNodeContextMenuStrip";
            _treeNodeContextMenuStrip.Size = new System.Drawing.Size(325, 490);
            _treeNodeContextMenuStrip.Opening += OnTreeNodeContextMenuStrip_Opening;
            // 
            // _nodeExpandToolStripMenuItem
            // 
            _nodeExpandToolStripMenuItem.Name = "_nodeExpandToolStripMenuItem";
            _nodeExpandToolStripMenuItem.Size = new System.Drawing.Size(324, 22);
            _nodeExpandToolStripMenuItem.Text = "ResXX:Expand";
            _nodeExpandToolStripMenuItem.Click += OnExpandToolStripMenuItem_Click;
            // 
            // _nodeExpandAllToolStripMenuItem
            // 
            _nodeExpandAllToolStripMenuItem.Name = "_nodeExpandAllToolStripMenuItem";
            _nodeExpandAllToolStripMenuItem.Size = new System.Drawing.Size(324, 22);
            _nodeExpandAllToolStripMenuItem.Text = "ResXX:Expand All";
            _nodeExpandAllToolStripMenuItem.Click += OnExpandAllToolStripMenuItem_Click;
            // 
            // _nodeCollapseToolStripMenuItem
            // 
            _nodeCollapseToolStripMenuItem.Name = "_nodeCollapseToolStripMenuItem";
            _nodeCollapseToolStripMenuItem.Size = new System.Drawing.Size(324, 22);
            _nodeCollapseToolStripMenuItem.Text = "ResXX:Collapse";
            _nodeCollapseToolStripMenuItem.Click += OnCollapseToolStripMenuItem_Click;
            // 
            // _nodeCollapseAllToolStripMenuItem
            // 
            _nodeCollapseAllToolStripMenuItem.Name = "_nodeCollapseAllToolStripMenuItem";
            _nodeCollapseAllToolStripMenuItem.Size = new System.Drawing.Size(324, 22);
            _nodeCollapseAllToolStripMenuItem.Text = "ResXX:Collapse All";
            _nodeCollapseAllToolStripMenuItem.Click += OnCollapseAllToolStripMenuItem_Click;
            // 
            // _collapseExpandToolStripSeparator
            // 
            _collapseExpandToolStripSeparator.Name = "_collapseExpandToolStripSeparator";
            _collapseExpandToolStripSeparator.Size = new System.Drawing.Size(321, 6);
            _collapseExpandToolStripSeparator.Visible = false;
            // 
            // _gotoPIDObjectToolStripMenuItem
            // 
            _gotoPIDObjectToolStripMenuItem.Name = "_gotoPIDObjectToolStripMenuItem";
            _gotoPIDObjectToolStripMenuItem.Size = new System.Drawing.Size(324, 22);
            _gotoPIDObjectToolStripMenuItem.Text = "ResXX:Goto P&ID object";
            _gotoPIDObjectToolStripMenuItem.Visible = false;
            _gotoPIDObjectToolStripMenuItem.Click += OnGotoPIDObjectToolStripMenuItem_Click;
            // 
            // _gotoP3DObjectToolStripMenuItem
            // 
            _gotoP3DObjectToolStripMenuItem.Name = "_gotoP3DObjectToolStripMenuItem";
            _gotoP3DObjectToolStripMenuItem.Size = new System.Drawing.Size(324, 22);
            _gotoP3DObjectToolStripMenuItem.Text = "ResXX:Goto P3D object";
            _gotoP3DObjectToolStripMenuItem.Visible = false;
            _gotoP3DObjectToolStripMenuItem.Click += OnGotoP3DObjectToolStripMenuItem_Click;
            // 
            // _assignCatalogDataToolStripMenuItem
            // 
            _assignCatalogDataToolStripMenuItem.Name = "_assignCatalogDataToolStripMenuItem";
            _assignCatalogDataToolStripMenuItem.Size = new System.Drawing.Size(324, 22);
            _assignCatalogDataToolStripMenuItem.Text = "ResXX:Assign Catalog Data";
            _assignCatalogDataToolStripMenuItem.Click += OnAssignCatalogDataToolStripMenuItem_Click;
            // 
            // _propertiesToolStripMenuItem
            // 
            _propertiesToolStripMenuItem.Name = "_propertiesToolStripMenuItem";
            _propertiesToolStripMenuItem.Size = new System.Drawing.Size(324, 22);
            _propertiesToolStripMenuItem.Text = "ResXX:Properties";
            _propertiesToolStripMenuItem.Click += OnPropertiesToolStripMenuItem_Click;
            // 
            // _deleteToolStripMenuItem
            // 
            _deleteToolStripMenuItem.Name = "_deleteToolStripMenuItem";
            _deleteToolStripMenuItem.Size = new System.Drawing.Size(324, 22);
            _deleteToolStripMenuItem.Text = "ResXX:Delete";
            _deleteToolStripMenuItem.Click += OnDeleteToolStripMenuItem_Click;
            // 
            // _placeToolStripMenuItem
            // 
            _placeToolStripMenuItem.Name = "_placeToolStripMenuItem";
            _placeToolStripMenuItem.Size = new System.Drawing.Size(324, 22);
            _placeToolStripMenuItem.Text = "ResXX:Insert";
            _placeToolStripMenuItem.Click += OnPlaceToolStripMenuItem_Click;
            // 
            // _showInconsistenciesToolStripMenuItem
            // 
            _showInconsistenciesToolStripMenuItem.Name = "_showInconsistenciesToolStripMenuItem";
            _showInconsistenciesToolStripMenuItem.Size = new System.Drawing.Size(324, 22);
            _showInconsistenciesToolStripMenuItem.Text = "ResXX:Show Inconsistencies";
            _showInconsistenciesToolStripMenuItem.Click += OnShowInconsistenciesToolStripMenuItem_Click;
            // 
            // _linkToolStripSeparator
            // 
            _linkToolStripSeparator.Name = "_linkToolStripSeparator";
            _linkToolStripSeparator.Size = new System.Drawing.Size(321, 6);
            _linkToolStripSeparator.Visible = false;
            // 
            // _linkWith3DObjectToolStripMenuItem
            // 
            _linkWith3DObjectToolStripMenuItem.Name = "_linkWith3DObjectToolStripMenuItem";
            _linkWith3DObjectToolStripMenuItem.Size = new System.Drawing.Size(324, 22);
            _linkWith3DObjectToolStripMenuItem.Text = "ResXX:Link with 3D Objects";
            _linkWith3DObjectToolStripMenuItem.Click += OnLinkWith3DObjectToolStripMenuItem_Click;
            // 
            // _unlinkFrom3DObjectToolStripMenuItem
            // 
            _unlinkFrom3DObjectToolStripMenuItem.Name = "_unlinkFrom3DObjectToolStripMenuItem";
            _unlinkFrom3DObjectToolStripMenuItem.Size = new System.Drawing.Size(324, 22);
            _unlinkFrom3DObjectToolStripMenuItem.Text = "ResXX:Unlink from 3D Object";
            _unlinkFrom3DObjectToolStripMenuItem.Click += OnUnlinkFrom3DObjectToolStripMenuItem_Click;
            // 
            // _openToolStripSeparator
            // 
            _openToolStripSeparator.Name = "_openToolStripSeparator";
            _openToolStripSeparator.Size = new System.Drawing.Size(321, 6);
            _openToolStripSeparator.Visible = false;
            // 
            // _openToolStripMenuItem
            // 
            _openToolStripMenuItem.Name = "_openToolStripMenuItem";
            _openToolStripMenuItem.Size = new System.Drawing.Size(324, 22);
            _openToolStripMenuItem.Text = "ResXX:Open";
            _openToolStripMenuItem.Click += OnOpenToolStripMenuItem_Click;
            // 
            // _openReadOnlyToolStripMenuItem
            // 
            _openReadOnlyToolStripMenuItem.Name = "_openReadOnlyToolStripMenuItem";
            _openReadOnlyToolStripMenuItem.Size = new System.Drawing.Size(324, 22);
            _openReadOnlyToolStripMenuItem.Text = "ResXX:Open Read-only";
            _openReadOnlyToolStripMenuItem.Click += OnOpenReadOnlyToolStripMenuItem_Click;
            // 
            // _runAutoPipeOnAllPipeLineGroupsToolStripMenuItem
            // 
            _runAutoPipeOnAllPipeLineGroupsToolStripMenuItem.Name = "_runAutoPipeOnAllPipeLineGroupsToolStripMenuItem";
            _runAutoPipeOnAllPipeLineGroupsToolStripMenuItem.Size = new System.Drawing.Size(324, 22);
            _runAutoPipeOnAllPipeLineGroupsToolStripMenuItem.Text = "ResXX:Run AutoPipe on all PipeLineGroups";
            _runAutoPipeOnAllPipeLineGroupsToolStripMenuItem.Click += OnRunAutoPipeOnAllPipeLineGroupsToolStripMenuItem_Click;
            // 
            // _runAutoPipeForPipeLineGroupToolStripMenuItem
            // 
            _runAutoPipeForPipeLineGroupToolStripMenuItem.Name = "_runAutoPipeForPipeLineGroupToolStripMenuItem";
            _runAutoPipeForPipeLineGroupToolStripMenuItem.Size = new System.Drawing.Size(324, 22);
            _runAutoPipeForPipeLineGroupToolStripMenuItem.Text = "ResXX:Run Autopipe for PipeLineGroup";
            _runAutoPipeForPipeLineGroupToolStripMenuItem.Click += OnRunAutoPipeForPipeLineGroupToolStripMenuItem_Click;
            // 
            // _zoomToolStripSeparator
            // 
            _zoomToolStripSeparator.Name = "_zoomToolStripSeparator";
            _zoomToolStripSeparator.Size = new System.Drawing.Size(321, 6);
            // 
            // _zoomOntoPIDObject
            // 
            _zoomOntoPIDObject.Name = "_zoomOntoPIDObject";
            _zoomOntoPIDObject.Size = new System.Drawing.Size(324, 22);
            _zoomOntoPIDObject.Text = "ResXX:Zoom onto PID symbol";
            _zoomOntoPIDObject.Click += OnZoomOntoPIDObject_Click;
            // 
            // _zoomOntoP3DObject
            // 
            _zoomOntoP3DObject.Name = "_zoomOntoP3DObject";
            _zoomOntoP3DObject.Size = new System.Drawing.Size(324, 22);
            _zoomOntoP3DObject.Text = "ResXX:Zoom onto 3D object";
            _zoomOntoP3DObject.Click += OnZoomOntoP3DObject_Click;
            // 
            // _zoomOntoP3DObjectCurrentDrawing
            // 
            _zoomOntoP3DObjectCurrentDrawing.Name = "_zoomOntoP3DObjectCurrentDrawing";
            _zoomOntoP3DObjectCurrentDrawing.Size = new System.Drawing.Size(324, 22);
            _zoomOntoP3DObjectCurrentDrawing.Text = "ResXX:Zoom onto 3D Object in current drawing";
            _zoomOntoP3DObjectCurrentDrawing.Click += OnZoomOntoP3DObjectCurrentDrawing_Click;
            // 
            // _expandAllToolStripMenuItem
            // 
            _expandAllToolStripMenuItem.Name = "_expandAllToolStripMenuItem";
            _expandAllToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
            _expandAllToolStripMenuItem.Text = "ResXX:Node Expand All";
            _expandAllToolStripMenuItem.Click += OnExpandAllToolStripMenuItem_Click;
            // 
            // _collapseAllToolStripMenuItem
            // 
            _collapseAllToolStripMenuItem.Name = "_collapseAllToolStripMenuItem";
            _collapseAllToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
            _collapseAllToolStripMenuItem.Text = "ResXX:Node Collapse All";
            _collapseAllToolStripMenuItem.Click += OnCollapseAllToolStripMenuItem_Click;
            // 
            // _expandTreeAllToolStripMenuItem
            // 
            _expandTreeAllToolStripMenuItem.Name = "_expandTreeAllToolStripMenuItem";
            _expandTreeAllToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
            _expandTreeAllToolStripMenuItem.Text = "ResXX:Expand All";
            _expandTreeAllToolStripMenuItem.Click += OnTreeExpandAllToolStripMenuItem_Click;
            // 
            // _collapseTreeAllToolStripMenuItem
            // 
            _collapseTreeAllToolStripMenuItem.Name = "_collapseTreeAllToolStripMenuItem";
            _collapseTreeAllToolStripMenuItem.Size = new System.Drawing.Size(171, 22);
            _collapseTreeAllToolStripMenuItem.Text = "ResXX:Collapse All";
            _collapseTreeAllToolStripMenuItem.Click += OnTreeCollapseAllToolStripMenuItem_Click;
            // 
            // _toolStrip
            // 
            _toolStrip.Dock = System.Windows.Forms.DockStyle.Fill;
            _toolStrip.GripMargin = new System.Windows.Forms.Padding(0);
            _toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            _toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { _modelSourceToolStripDropDownBtn, _objectLocationToolStripDropDownBtn, _catalogStatusToolStripDropDownBtn, _refreshToolStripBtn, _showDwgsInTreeToolStripBtn, _showPLSToolStripBtn, _showFilteredOutObjectsBtn, _showViewerToolStripBtn, _expandCollapseToolStripDropDownBtn, _attribFlowTaskListBtn, _inconsistenciesToolStripBtn });
            _toolStrip.Location = new System.Drawing.Point(0, 0);
            _toolStrip.Name = "_toolStrip";
            _toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            _toolStrip.Size = new System.Drawing.Size(298, 23);
            _toolStrip.TabIndex = 1;
            _toolStrip.Text = "ResXX:toolStrip1";
            // 
            // _modelSourceToolStripDropDownBtn
            // 
            _modelSourceToolStripDropDownBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            _modelSourceToolStripDropDownBtn.DropDown = _modelSourceContextMenuStrip;
            _modelSourceToolStripDropDownBtn.Image = ((System.Drawing.Image)(resources.GetObject("_modelSourceToolStripDropDownBtn.Image")));
            _modelSourceToolStripDropDownBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            _modelSourceToolStripDropDownBtn.Name = "_modelSourceToolStripDropDownBtn";
            _modelSourceToolStripDropDownBtn.Size = new System.Drawing.Size(29, 20);
            // 
            // _modelSourceContextMenuStrip
            // 
            _modelSourceContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { _pidToolStripMenuItem, _p3dToolStripMenuItem, _projectToolStripMenuItem, _currentDrawingToolStripMenuItem });
            _modelSourceContextMenuStrip.Name = "_modelSourceContextMenuStrip";
            _modelSourceContextMenuStrip.OwnerItem = _modelSourceToolStripDropDownBtn;
            _modelSourceContextMenuStrip.Size = new System.Drawing.Size(197, 92);
            // 
            // _pidToolStripMenuItem
            // 
            _pidToolStripMenuItem.Name = "_pidToolStripMenuItem";
            _pidToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            _pidToolStripMenuItem.Text = "ResXX:All P&&IDs";
            _pidToolStripMenuItem.Click += OnPidToolStripMenuItem_Click;
            // 
            // _p3dToolStripMenuItem
            // 
            _p3dToolStripMenuItem.Name = "_p3dToolStripMenuItem";
            _p3dToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            _p3dToolStripMenuItem.Text = "ResXX:All P3Ds";
            _p3dToolStripMenuItem.Click += OnP3dToolStripMenuItem_Click;
            // 
            // _projectToolStripMenuItem
            // 
            _projectToolStripMenuItem.Name = "_projectToolStripMenuItem";
            _projectToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            _projectToolStripMenuItem.Text = "ResXX:Project";
            _projectToolStripMenuItem.Click += OnProjectToolStripMenuItem_Click;
            // 
            // _currentDrawingToolStripMenuItem
            // 
            _currentDrawingToolStripMenuItem.Name = "_currentDrawingToolStripMenuItem";
            _currentDrawingToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            _currentDrawingToolStripMenuItem.Text = "ResXX:Current Drawing";
            _currentDrawingToolStripMenuItem.Click += OnCurrentDrawingToolStripMenuItem_Click;
            // 
            // _objectLocationToolStripDropDownBtn
            // 
            _objectLocationToolStripDropDownBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            _objectLocationToolStripDropDownBtn.DropDown = _objectLocationContextMenuStrip;
            _objectLocationToolStripDropDownBtn.Image = ((System.Drawing.Image)(resources.GetObject("_objectLocationToolStripDropDownBtn.Image")));
            _objectLocationToolStripDropDownBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            _objectLocationToolStripDropDownBtn.Name = "_objectLocationToolStripDropDownBtn";
            _objectLocationToolStripDropDownBtn.Size = new System.Drawing.Size(29, 20);
            // 
            // _objectLocationContextMenuStrip
            // 
            _objectLocationContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { _allToolStripMenuItem, _pidLocationToolStripMenuItem, _p3dLocationToolStripMenuItem, _pidp3dLocationToolStripMenuItem, _inconsisitentLocationToolStripMenuItem });
            _objectLocationContextMenuStrip.Name = "_objectLocationContextMenuStrip";
            _objectLocationContextMenuStrip.OwnerItem = _objectLocationToolStripDropDownBtn;
            _objectLocationContextMenuStrip.Size = new System.Drawing.Size(333, 114);
            // 
            // _allToolStripMenuItem
            // 
            _allToolStripMenuItem.Name = "_allToolStripMenuItem";
            _allToolStripMenuItem.Size = new System.Drawing.Size(332, 22);
            _allToolStripMenuItem.Text = "ResXX:Show all objects";
            _allToolStripMenuItem.Click += OnAllToolStripMenuItem_Click;
            // 
            // _pidLocationToolStripMenuItem
            // 
            _pidLocationToolStripMenuItem.Name = "_pidLocationToolStripMenuItem";
            _pidLocationToolStripMenuItem.Size = new System.Drawing.Size(332, 22);
            _pidLocationToolStripMenuItem.Text = "ResXX:Show objects which exist in P&&ID only";
            _pidLocationToolStripMenuItem.Click += OnPidLocationToolStripMenuItem_Click;
            // 
            // _p3dLocationToolStripMenuItem
            // 
            _p3dLocationToolStripMenuItem.Name = "_p3dLocationToolStripMenuItem";
            _p3dLocationToolStripMenuItem.Size = new System.Drawing.Size(332, 22);
            _p3dLocationToolStripMenuItem.Text = "ResXX:Show objects which exist in 3D only";
            _p3dLocationToolStripMenuItem.Click += OnP3dLocationToolStripMenuItem_Click;
            // 
            // _pidp3dLocationToolStripMenuItem
            // 
            _pidp3dLocationToolStripMenuItem.Name = "_pidp3dLocationToolStripMenuItem";
            _pidp3dLocationToolStripMenuItem.Size = new System.Drawing.Size(332, 22);
            _pidp3dLocationToolStripMenuItem.Text = "ResXX:Show objects which exist in P&&ID and P3D";
            _pidp3dLocationToolStripMenuItem.Click += OnPidP3dLocationToolStripMenuItem_Click;
            // 
            // _inconsisitentLocationToolStripMenuItem
            // 
            _inconsisitentLocationToolStripMenuItem.Name = "_inconsisitentLocationToolStripMenuItem";
            _inconsisitentLocationToolStripMenuItem.Size = new System.Drawing.Size(332, 22);
            _inconsisitentLocationToolStripMenuItem.Text = "ResXX:Show objects with inconsistencies";
            _inconsisitentLocationToolStripMenuItem.Click += OnInconsisitentLocationToolStripMenuItem_Click;
            // 
            // _catalogStatusToolStripDropDownBtn
            // 
            _catalogStatusToolStripDropDownBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            _catalogStatusToolStripDropDownBtn.DropDown = _catalogStatusMenuStrip;
            _catalogStatusToolStripDropDownBtn.Image = ((System.Drawing.Image)(resources.GetObject("_catalogStatusToolStripDropDownBtn.Image")));
            _catalogStatusToolStripDropDownBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            _catalogStatusToolStripDropDownBtn.Name = "_catalogStatusToolStripDropDownBtn";
            _catalogStatusToolStripDropDownBtn.Size = new System.Drawing.Size(29, 20);
            // 
            // _catalogStatusMenuStrip
            // 
            _catalogStatusMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { _catalogStatusAllMenuItem, _catalogStatusAssignedMenuItem, _catalogStatusNotAvailableMenuItem, _catalogStatusNotAssignedMenuItem, _catalogStatusNotAvailableNotAssignedMenuItem });
            _catalogStatusMenuStrip.Name = "_objectLocationContextMenuStrip";
            _catalogStatusMenuStrip.OwnerItem = _catalogStatusToolStripDropDownBtn;
            _catalogStatusMenuStrip.Size = new System.Drawing.Size(394, 114);
            // 
            // _catalogStatusAllMenuItem
            // 
            _catalogStatusAllMenuItem.Name = "_catalogStatusAllMenuItem";
            _catalogStatusAllMenuItem.Size = new System.Drawing.Size(393, 22);
            _catalogStatusAllMenuItem.Text = "ResXX:Show all objects";
            _catalogStatusAllMenuItem.Click += OnCatalogStatusAllMenuItem_Click;
            // 
            // _catalogStatusAssignedMenuItem
            // 
            _catalogStatusAssignedMenuItem.Name = "_catalogStatusAssignedMenuItem";
            _catalogStatusAssignedMenuItem.Size = new System.Drawing.Size(393, 22);
            _catalogStatusAssignedMenuItem.Text = "ResXX:Show objects with Catalog Data";
            _catalogStatusAssignedMenuItem.Click += OnCatalogStatusAssignedMenuItem_Click;
            // 
            // _catalogStatusNotAvailableMenuItem
            // 
            _catalogStatusNotAvailableMenuItem.Name = "_catalogStatusNotAvailableMenuItem";
            _catalogStatusNotAvailableMenuItem.Size = new System.Drawing.Size(393, 22);
            _catalogStatusNotAvailableMenuItem.Text = "ResXX:Show objects with no available Catalog Data";
            _catalogStatusNotAvailableMenuItem.Click += OnCatalogStatusNotAvailableMenuItem_Click;
            // 
            // _catalogStatusNotAssignedMenuItem
            // 
            _catalogStatusNotAssignedMenuItem.Name = "_catalogStatusNotAssignedMenuItem";
            _catalogStatusNotAssignedMenuItem.Size = new System.Drawing.Size(393, 22);
            _catalogStatusNotAssignedMenuItem.Text = "ResXX:Show objects with no assigned Catalog Data";
            _catalogStatusNotAssignedMenuItem.Click += OnCatalogStatusNotAssignedMenuItem_Click;
            // 
            // _catalogStatusNotAvailableNotAssignedMenuItem
            // 
            _catalogStatusNotAvailableNotAssignedMenuItem.Name = "_catalogStatusNotAvailableNotAssignedMenuItem";
            _catalogStatusNotAvailableNotAssignedMenuItem.Size = new System.Drawing.Size(393, 22);
            _catalogStatusNotAvailableNotAssignedMenuItem.Text = "ResXX:Show objects with no assigned/available Catalog Data";
            _catalogStatusNotAvailableNotAssignedMenuItem.Click += OnCatalogStatusNotAvailableNotAssignedMenuItem_Click;
            // 
            // _refreshToolStripBtn
            // 
            _refreshToolStripBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            _refreshToolStripBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            _refreshToolStripBtn.Name = "_refreshToolStripBtn";
            _refreshToolStripBtn.Size = new System.Drawing.Size(23, 20);
            _refreshToolStripBtn.TextImageRelation = System.Windows.Forms.TextImageRelation.Overlay;
            _refreshToolStripBtn.ToolTipText = "ResXX:Refresh";
            _refreshToolStripBtn.Click += OnRefreshToolStripBtn_Click;
            // 
            // _showDwgsInTreeToolStripBtn
            // 
            _showDwgsInTreeToolStripBtn.CheckOnClick = true;
            _showDwgsInTreeToolStripBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            _showDwgsInTreeToolStripBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            _showDwgsInTreeToolStripBtn.Name = "_showDwgsInTreeToolStripBtn";
            _showDwgsInTreeToolStripBtn.Size = new System.Drawing.Size(23, 20);
            _showDwgsInTreeToolStripBtn.ToolTipText = "ResXX:Show drawings in tree";
            _showDwgsInTreeToolStripBtn.CheckedChanged += OnShowDwgsInTreeToolStripBtn_CheckedChanged;
            // 
            // _showPLSToolStripBtn
            // 
            _showPLSToolStripBtn.CheckOnClick = true;
            _showPLSToolStripBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            _showPLSToolStripBtn.Image = ((System.Drawing.Image)(resources.GetObject("_showPLSToolStripBtn.Image")));
            _showPLSToolStripBtn.ImageTransparentColor = System.Drawing.Color.White;
            _showPLSToolStripBtn.Name = "_showPLSToolStripBtn";
            _showPLSToolStripBtn.Size = new System.Drawing.Size(23, 20);
            _showPLSToolStripBtn.ToolTipText = "ResXX:Show PipeLineSegments";
            _showPLSToolStripBtn.Click += OnShowPLSToolStripBtn_Click;
            // 
            // _showFilteredOutObjectsBtn
            // 
            _showFilteredOutObjectsBtn.CheckOnClick = true;
            _showFilteredOutObjectsBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            _showFilteredOutObjectsBtn.Image = ((System.Drawing.Image)(resources.GetObject("_showFilteredOutObjectsBtn.Image")));
            _showFilteredOutObjectsBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            _showFilteredOutObjectsBtn.Name = "_showFilteredOutObjectsBtn";
            _showFilteredOutObjectsBtn.Size = new System.Drawing.Size(23, 20);
            _showFilteredOutObjectsBtn.Text = "ResXX:toolStripButton1";
            _showFilteredOutObjectsBtn.ToolTipText = "ResXX:Show filtered out objects";
            _showFilteredOutObjectsBtn.Click += OnShowFilteredOutObjectsBtn_Click;
            // 
            // _showViewerToolStripBtn
            // 
            _showViewerToolStripBtn.CheckOnClick = true;
            _showViewerToolStripBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            _showViewerToolStripBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            _showViewerToolStripBtn.Name = "_showViewerToolStripBtn";
            _showViewerToolStripBtn.Size = new System.Drawing.Size(23, 20);
            _showViewerToolStripBtn.Text = "ResXX:Toggle viewer";
            _showViewerToolStripBtn.ToolTipText = "ResXX:Enable drawing preview";
            _showViewerToolStripBtn.Click += OnShowViewerToolStripBtn_Click;
            // 
            // _expandCollapseToolStripDropDownBtn
            // 
            _expandCollapseToolStripDropDownBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            _expandCollapseToolStripDropDownBtn.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { _expandTreeAllToolStripMenuItem, _expandAllToolStripMenuItem, _collapseAllToolStripMenuItem, _collapseTreeAllToolStripMenuItem });
            _expandCollapseToolStripDropDownBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            _expandCollapseToolStripDropDownBtn.Name = "_expandCollapseToolStripDropDownBtn";
            _expandCollapseToolStripDropDownBtn.Size = new System.Drawing.Size(13, 20);
            _expandCollapseToolStripDropDownBtn.ToolTipText = "ResXX:Expand/Collapse tree";
            // 
            // _attribFlowTaskListBtn
            // 
            _attribFlowTaskListBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            _attribFlowTaskListBtn.Image = ((System.Drawing.Image)(resources.GetObject("_attribFlowTaskListBtn.Image")));
            _attribFlowTaskListBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            _attribFlowTaskListBtn.Name = "_attribFlowTaskListBtn";
            _attribFlowTaskListBtn.Size = new System.Drawing.Size(23, 20);
            _attribFlowTaskListBtn.Text = "ResXX:Attribute flow task list";
            _attribFlowTaskListBtn.Click += OnAttribFlowTaskListBtn_Click;
            // 
            // _inconsistenciesToolStripBtn
            // 
            _inconsistenciesToolStripBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            _inconsistenciesToolStripBtn.Image = ((System.Drawing.Image)(resources.GetObject("_inconsistenciesToolStripBtn.Image")));
            _inconsistenciesToolStripBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            _inconsistenciesToolStripBtn.Name = "_inconsistenciesToolStripBtn";
            _inconsistenciesToolStripBtn.Size = new System.Drawing.Size(23, 20);
            _inconsistenciesToolStripBtn.Text = "ResXX:Show all inconsistencies";
            _inconsistenciesToolStripBtn.Click += OnInconsistenciesToolStripBtn_Click;
            // 
            // _splitContainerControl
            // 
            _splitContainerControl.Dock = System.Windows.Forms.DockStyle.Fill;
            _splitContainerControl.Horizontal = false;
            _splitContainerControl.Location = new System.Drawing.Point(0, 23);
            _splitContainerControl.Margin = new System.Windows.Forms.Padding(0);
            _splitContainerControl.Name = "_splitContainerControl";
            // 
            // _splitContainerControl.Panel1
            // 
            _splitContainerControl.Panel1.Controls.Add(_treeList);
            // 
            // _splitContainerControl.Panel2
            // 
            _splitContainerControl.Panel2.Controls.Add(_viewerPanel);
            _splitContainerControl.Size = new System.Drawing.Size(330, 242);
            _splitContainerControl.SplitterPosition = 145;
            _splitContainerControl.TabIndex = 4;
            // 
            // _viewerPanel
            // 
            _viewerPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            _viewerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            _viewerPanel.Location = new System.Drawing.Point(0, 0);
            _viewerPanel.Margin = new System.Windows.Forms.Padding(0);
            _viewerPanel.Name = "_viewerPanel";
            _viewerPanel.Size = new System.Drawing.Size(330, 92);
            _viewerPanel.TabIndex = 0;
            // 
            // _tableLayoutPanel
            // 
            _tableLayoutPanel.ColumnCount = 2;
            _tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _tableLayoutPanel.Controls.Add(_toolStrip, 0, 0);
            _tableLayoutPanel.Controls.Add(_rightToolStrip, 1, 0);
            _tableLayoutPanel.Controls.Add(_splitContainerControl, 0, 1);
            _tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            _tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            _tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            _tableLayoutPanel.Name = "_tableLayoutPanel";
            _tableLayoutPanel.RowCount = 2;
            _tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            _tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            _tableLayoutPanel.Size = new System.Drawing.Size(330, 265);
            _tableLayoutPanel.TabIndex = 2;
            // 
            // _rightToolStrip
            // 
            _rightToolStrip.Dock = System.Windows.Forms.DockStyle.Fill;
            _rightToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            _rightToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { _settingsToolStripDropDownBtn });
            _rightToolStrip.Location = new System.Drawing.Point(298, 0);
            _rightToolStrip.Name = "_rightToolStrip";
            _rightToolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            _rightToolStrip.Size = new System.Drawing.Size(32, 23);
            _rightToolStrip.TabIndex = 2;
            _rightToolStrip.Text = "ResXX:toolStrip1";
            // 
            // _settingsToolStripDropDownBtn
            // 
            _settingsToolStripDropDownBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            _settingsToolStripDropDownBtn.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { _updateSpecDataDwgMenuItem, _updateSpecDataInProjectMenuItem, _toolStripSeparator1, _treeSettingsToolStripMenuItem, _toolStripSeparator2, _editACPRelationshipTypesMenuItem, _deleteOrphanNPOsToolStripMenuItem });
            _settingsToolStripDropDownBtn.Image = ((System.Drawing.Image)(resources.GetObject("_settingsToolStripDropDownBtn.Image")));
            _settingsToolStripDropDownBtn.ImageTransparentColor = System.Drawing.Color.White;
            _settingsToolStripDropDownBtn.Name = "_settingsToolStripDropDownBtn";
            _settingsToolStripDropDownBtn.Size = new System.Drawing.Size(29, 20);
            // 
            // _updateSpecDataDwgMenuItem
            // 
            _updateSpecDataDwgMenuItem.Name = "_updateSpecDataDwgMenuItem";
            _updateSpecDataDwgMenuItem.Size = new System.Drawing.Size(344, 22);
            _updateSpecDataDwgMenuItem.Text = "ResXX:Update assigned Spec Data in active drawing";
            _updateSpecDataDwgMenuItem.Click += OnUpdateSpecDataInActiveDwgMenuItem_Click;
            // 
            // _updateSpecDataInProjectMenuItem
            // 
            _updateSpecDataInProjectMenuItem.Name = "_updateSpecDataInProjectMenuItem";
            _updateSpecDataInProjectMenuItem.Size = new System.Drawing.Size(344, 22);
            _updateSpecDataInProjectMenuItem.Text = "ResXX:Update assigned Spec Data in  project";
            _updateSpecDataInProjectMenuItem.Click += OnUpdateSpecDataInProjectMenuItem_Click;
            // 
            // _toolStripSeparator1
            // 
            _toolStripSeparator1.Name = "_toolStripSeparator1";
            _toolStripSeparator1.Size = new System.Drawing.Size(341, 6);
            // 
            // _treeSettingsToolStripMenuItem
            // 
            _treeSettingsToolStripMenuItem.Name = "_treeSettingsToolStripMenuItem";
            _treeSettingsToolStripMenuItem.Size = new System.Drawing.Size(344, 22);
            _treeSettingsToolStripMenuItem.Text = "ResXX:Tree settings";
            _treeSettingsToolStripMenuItem.Click += OnTreeSettingsToolStripMenuItem_Click;
            // 
            // _toolStripSeparator2
            // 
            _toolStripSeparator2.Name = "_toolStripSeparator2";
            _toolStripSeparator2.Size = new System.Drawing.Size(341, 6);
            // 
            // _editACPRelationshipTypesMenuItem
            // 
            _editACPRelationshipTypesMenuItem.Name = "_editACPRelationshipTypesMenuItem";
            _editACPRelationshipTypesMenuItem.Size = new System.Drawing.Size(344, 22);
            _editACPRelationshipTypesMenuItem.Text = "ResXX:Edit ACP Relationship types";
            _editACPRelationshipTypesMenuItem.Click += OnEditACPRelationshipTypesMenuItem_Click;
            // 
            // _deleteOrphanNPOsToolStripMenuItem
            // 
            _deleteOrphanNPOsToolStripMenuItem.Name = "_deleteOrphanNPOsToolStripMenuItem";
            _deleteOrphanNPOsToolStripMenuItem.Size = new System.Drawing.Size(344, 22);
            _deleteOrphanNPOsToolStripMenuItem.Text = "ResXX:Delete orphan NPOs";
            _deleteOrphanNPOsToolStripMenuItem.Click += OnDeleteOrphanNPOsToolStripMenuItem_Click;
            // 
            // _treeList
            // 
            _treeList.Appearance.Empty.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            _treeList.Appearance.Empty.ForeColor = System.Drawing.Color.Black;
            _treeList.Appearance.Empty.Options.UseBackColor = true;
            _treeList.Appearance.Empty.Options.UseForeColor = true;
            _treeList.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(220)))), ((int)(((byte)(255)))));
            _treeList.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
            _treeList.Appearance.FocusedCell.Options.UseBackColor = true;
            _treeList.Appearance.FocusedCell.Options.UseForeColor = true;
            _treeList.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(220)))), ((int)(((byte)(255)))));
            _treeList.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
            _treeList.Appearance.FocusedRow.Options.UseBackColor = true;
            _treeList.Appearance.FocusedRow.Options.UseForeColor = true;
            _treeList.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(220)))), ((int)(((byte)(255)))));
            _treeList.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.Black;
            _treeList.Appearance.HideSelectionRow.Options.UseBackColor = true;
            _treeList.Appearance.HideSelectionRow.Options.UseForeColor = true;
            _treeList.Appearance.Row.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            _treeList.Appearance.Row.ForeColor = System.Drawing.Color.Black;
            _treeList.Appearance.Row.Options.UseBackColor = true;
            _treeList.Appearance.Row.Options.UseForeColor = true;
            _treeList.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(220)))), ((int)(((byte)(255)))));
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
            _treeList.FocusedNodeChanged += OnTreeList_FocusedNodeChanged;
            _treeList.NodeCellStyle += OnTreeList_NodeCellStyle;
            _treeList.BeforeExpand += OnTreeList_BeforeExpand;
            _treeList.CustomColumnSort += OnTreeList_CustomColumnSort;
            _treeList.CustomDrawNodeCell += OnTreeList_CustomDrawNodeCell;
            _treeList.CustomRowFilter += OnTreeList_CustomRowFilterEventHandler;
            _treeList.DoubleClick += OnTreeList_DoubleClick;
            _treeList.MouseDown += OnTreeList_MouseDown;
            _treeList.MouseUp += OnTreeList_MouseUp;
            // 
            // TreeUserControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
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
            ((System.ComponentModel.ISupportInitialize)(_splitContainerControl.Panel1)).EndInit();
            _splitContainerControl.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(_splitContainerControl.Panel2)).EndInit();
            _splitContainerControl.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(_splitContainerControl)).EndInit();
            _splitContainerControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(_viewerPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_treeList)).EndInit();
            ResumeLayout(false);
        }
    }
}
