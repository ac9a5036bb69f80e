/*
 * Shows a DevExpress tree list of DataNode items from a TreeController, with toolbars of toggles
 * and drop-down filters whose checked state and images the controller sets through the internal
 * Set and Enable methods. The constructor wires language, color-scheme, splitter and search-popup
 * events. It builds a single custom-sorted "Name" column, applies the AutoCAD-derived skin once
 * the tree list loads, and picks default filter states. UpdateTree clears the tree and rebuilds it
 * from the controller's Model. The incremental methods (add, remove, rename, re-sort, status
 * refresh) find the shown TreeListNode through _idToTreeNodeDict by DataNode.Identifier and do
 * nothing for identifiers it lacks. Each filter setter checks exactly one of its menu items and
 * copies the matching image onto its drop-down button.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using FenroNor.AcPlant;
using FenroNor.ElriTor;
using FenroNor.DevExpressUtils;
using FenroNor.PlantDataCommon;
using FenroNor.PlantExpressTools;
using FenroNor.PlantProjectConfig.Configs.AcPlant;
using FenroNor.PlantProjectConfig.Configs.PSDSettings.Enums;
using FenroNor.PlantProjectSetup;
using FenroNor.PlantResultReport;
using FenroNor.PlantResultReport.Elements;
using FenroNor.PlantResultReport.Enums;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.PlantSpecDriven;
using FenroNor.PlantToolExceptions;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using DevExpress.XtraSplashScreen;

namespace FenroNor.PlantSpecDriven.Tree
{
  internal partial class TreeUserControl : FenroNor.PlantToolsCommon.XtraUserControlWithHelp
  {
    #region Fields
    /// <summary>
    /// Lookup from DataNode.Identifier to the tree node shown for it. Every incremental update
    /// below reads it, so a DataNode missing from it is silently skipped. UpdateTree empties it
    /// together with the tree nodes.
    /// </summary>
    readonly Dictionary<String, TreeListNode> _idToTreeNodeDict = new Dictionary<string, TreeListNode>();
    /// <summary>
    /// Singleton captured once, when the control is constructed.
    /// </summary>
    readonly Manager _instance = Manager.Instance;

    /// <summary>
    /// Supplies the Model that UpdateTree and the constructor read; a null Model means the tree is
    /// shown empty.
    /// </summary>
    TreeController _controller;
    SplashScreenManager filteringWait;

      
    DataNode _currentlyExploredNode;
    bool _expanding;
    bool _ignoreExploreEvents = false;
    string _lastActiveFilter = null;

    /// <summary>
    /// Built by CreateObjectLocationBitmaps in the constructor, before
    /// UpdateToolbarObjectLocationImages runs. SetObjectLocationFilter assigns these to the
    /// drop-down button, so it needs them to exist first.
    /// </summary>
    Bitmap _objectLocationAllBmp;
    Bitmap _objectLocationPIDBmp;
    Bitmap _objectLocationP3DBmp;
    Bitmap _objectLocationPIDP3DBmp;
    Bitmap _objectLocationInconsistentBmp;
    Bitmap _inconsistentiesBmp;
    /// <summary>
    /// Read at construction to choose the skin name and the split container's back colors.
    /// </summary>
    ColorScheme _colorScheme;

    PlantViewControl _viewControl;
    bool _restoringSplitterDistance;
    bool _showContextMenuInEmptySpace;
    /// <summary>
    /// Reset to false on every full rebuild in UpdateTree.
    /// </summary>
    bool _resolveNewXrefsOnly;

    IContainer components;
    ToolStrip _toolStrip;
    ToolStripButton _refreshToolStripBtn;
    TableLayoutPanel _tableLayoutPanel;
    ToolStripDropDownButton _expandCollapseToolStripDropDownBtn;
    ToolStripButton _showDwgsInTreeToolStripBtn;
    ContextMenuStrip _treeNodeContextMenuStrip;
    ToolStripMenuItem _assignCatalogDataToolStripMenuItem;
    ToolStripMenuItem _propertiesToolStripMenuItem;
    ToolStripMenuItem _deleteToolStripMenuItem;
    ToolStripButton _attribFlowTaskListBtn;
    ToolStripMenuItem _placeToolStripMenuItem;
    ToolStrip _rightToolStrip;
    ToolStripDropDownButton _settingsToolStripDropDownBtn;
    ToolStripButton _showPLSToolStripBtn;
    ToolStripMenuItem _gotoPIDObjectToolStripMenuItem;
    ToolStripMenuItem _gotoP3DObjectToolStripMenuItem;
    ToolStripSeparator _collapseExpandToolStripSeparator;
    ToolStripDropDownButton _modelSourceToolStripDropDownBtn;
    ContextMenuStrip _modelSourceContextMenuStrip;
    ToolStripMenuItem _pidToolStripMenuItem;
    ToolStripMenuItem _p3dToolStripMenuItem;
    ToolStripMenuItem _projectToolStripMenuItem;
    ToolStripDropDownButton _objectLocationToolStripDropDownBtn;
    ToolStripMenuItem _pidLocationToolStripMenuItem;
    ToolStripMenuItem _p3dLocationToolStripMenuItem;
    ToolStripMenuItem _pidp3dLocationToolStripMenuItem;
    ToolStripMenuItem _inconsisitentLocationToolStripMenuItem;
    ToolStripMenuItem _allToolStripMenuItem;
    ContextMenuStrip _objectLocationContextMenuStrip;
    ToolStripMenuItem _currentDrawingToolStripMenuItem;
    ToolStripMenuItem _showInconsistenciesToolStripMenuItem;
    ToolStripButton _inconsistenciesToolStripBtn;
    ToolStripMenuItem _linkWith3DObjectToolStripMenuItem;
    ToolStripMenuItem _openToolStripMenuItem;
    ToolStripMenuItem _openReadOnlyToolStripMenuItem;
    ToolStripMenuItem _runAutoPipeOnAllPipeLineGroupsToolStripMenuItem;
    ToolStripMenuItem _runAutoPipeForPipeLineGroupToolStripMenuItem;
    ToolStripMenuItem _unlinkFrom3DObjectToolStripMenuItem;
    ToolStripMenuItem _nodeExpandToolStripMenuItem;
    ToolStripMenuItem _expandAllToolStripMenuItem;
    ToolStripMenuItem _expandTreeAllToolStripMenuItem;
    ToolStripMenuItem _nodeCollapseToolStripMenuItem;
    ToolStripMenuItem _collapseAllToolStripMenuItem;
    ToolStripMenuItem _collapseTreeAllToolStripMenuItem;
    ToolStripMenuItem _zoomOntoPIDObject;
    ToolStripMenuItem _zoomOntoP3DObject;
    ToolStripMenuItem _zoomOntoP3DObjectCurrentDrawing;
    ToolStripMenuItem _treeSettingsToolStripMenuItem;
    ToolStripMenuItem _updateSpecDataDwgMenuItem;
    ToolStripMenuItem _updateSpecDataInProjectMenuItem;
    ToolStripSeparator _toolStripSeparator1;
    ToolStripButton _showFilteredOutObjectsBtn;
    ToolStripButton _showViewerToolStripBtn;
    ToolStripSeparator _toolStripSeparator2;
    ToolStripMenuItem _editACPRelationshipTypesMenuItem;
    ToolStripDropDownButton _catalogStatusToolStripDropDownBtn;
    ContextMenuStrip _catalogStatusMenuStrip;
    ToolStripMenuItem _catalogStatusAllMenuItem;
    ToolStripMenuItem _catalogStatusAssignedMenuItem;
    ToolStripMenuItem _catalogStatusNotAvailableMenuItem;
    ToolStripMenuItem _catalogStatusNotAssignedMenuItem;
    ToolStripMenuItem _catalogStatusNotAvailableNotAssignedMenuItem;
    ToolStripMenuItem _deleteOrphanNPOsToolStripMenuItem;
    TreeListFindControl _treeList;
    SplitContainerControl _splitContainerControl;
    PanelControl _viewerPanel;
    ToolStripMenuItem _nodeExpandAllToolStripMenuItem;
    ToolStripMenuItem _nodeCollapseAllToolStripMenuItem;
    ToolStripSeparator _zoomToolStripSeparator;
    ToolStripSeparator _linkToolStripSeparator;
    ToolStripSeparator _openToolStripSeparator;
    #endregion

    #region Properties
    /// <summary>
    /// Resolves the logger through LogHelper on each access instead of caching it in a field.
    /// </summary>
    static log4net.ILog Log => LogHelper.Log();

    /// <summary>
    /// Hidden from designer serialization so the form designer never writes the controller into
    /// generated code.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    internal TreeController Controller
    {
      get { return _controller; }
      set { _controller = value; }
    }
    #endregion

    #region Construction
    public TreeUserControl(TreeController controller)
    {
      // Removing before adding keeps at most one subscription of this handler for this instance on
      // the static event.
      PlantToolResources.PlantToolResources.PlantToolsLanguageChanged-= OnCurrentLanguageChanged;
      PlantToolResources.PlantToolResources.PlantToolsLanguageChanged+= OnCurrentLanguageChanged;

      _controller = controller;

      // The skin name is captured here and used later by the Load handler, after the tree list
      // exists.
      _colorScheme = AcadColorSchemeUtils.GetAutocadColorScheme();
      string skinName = _colorScheme.GetSkinName();
      // Every control used below is created by InitializeComponent, so it has to run before
      // localization, view setup and the event wiring.
      InitializeComponent();
      Localize();
      InitializeViewControl();
      // Hooked only after InitializeComponent, because the split container does not exist before
      // then.
      _splitContainerControl.SplitterPositionChanged += OnSplitContainerControl_SplitterPositionChanged;

      // Must come before UpdateToolbarObjectLocationImages and any SetObjectLocationFilter call,
      // which read these bitmaps.
      CreateObjectLocationBitmaps();
      AcadColorSchemeUtils.AcadColorSchemeChanged -= AcadColorSchemeUtils_AcadColorSchemeChanged; 
      AcadColorSchemeUtils.AcadColorSchemeChanged += AcadColorSchemeUtils_AcadColorSchemeChanged;


      _toolStrip.Renderer = new ToolStripCustomRenderer();
      _rightToolStrip.Renderer = new ToolStripCustomRenderer();

      // Batches the column setup into one layout update. Column index 0 is the only column, and
      // every cell read and write in this class (treeNode[0], Columns[0], GetSortColumn(0))
      // depends on it.
      _treeList.BeginUpdate();
      _treeList.Columns.Add();

      _treeList.Columns[0].Caption = "Name";
      _treeList.Columns[0].VisibleIndex = 0;
      _treeList.Columns[0].SortOrder = System.Windows.Forms.SortOrder.Ascending;
      // Custom sort mode makes the tree list order nodes through a custom comparison instead of
      // plain text order. Ascending here makes this the sort column that ReSortedDataNode later
      // fetches.
      _treeList.Columns[0].SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;

      _treeList.EndUpdate();
      // Skin and back colors are applied on Load rather than immediately, using the skinName
      // captured above. The split container and both of its panels get the scheme's back color so
      // no panel keeps a default color.
      _treeList.Load += (s, args) =>
      {
        _treeList.LookAndFeel.SkinName = skinName;
        _treeList.LookAndFeel.UseDefaultLookAndFeel = false;
        _treeList.LookAndFeel.UseWindowsXPTheme = true;
     
        _splitContainerControl.LookAndFeel.SkinName = skinName;
        _splitContainerControl.LookAndFeel.UseDefaultLookAndFeel = false;
        _splitContainerControl.BackColor = _colorScheme.BackColor();
        _splitContainerControl.Panel1.BackColor = _colorScheme.BackColor();
        _splitContainerControl.Panel2.BackColor = _colorScheme.BackColor();

        _viewerPanel.LookAndFeel.SkinName = skinName;
        _viewerPanel.LookAndFeel.UseDefaultLookAndFeel = false;
      };

      // Each handler is removed before being added, so it is attached at most once.
      _treeList.BeforeSearchPopup -= OnPlantSpecDrivenPalette_BeforePopup;
      _treeList.BeforeSearchPopup += OnPlantSpecDrivenPalette_BeforePopup;
      
      _treeList.SearchPopupClosed -= OnPlantSpecDrivenPalette_Closed;
      _treeList.SearchPopupClosed += OnPlantSpecDrivenPalette_Closed;


      // White is set as the transparent color so the white background of these resource images is
      // not drawn.
      _refreshToolStripBtn.Image = PlantToolsResources.RefreshGreen16x16;
      _refreshToolStripBtn.ImageTransparentColor = System.Drawing.Color.White;

      _showDwgsInTreeToolStripBtn.Image = PlantToolsResources.ShowDrawingsInTreeImage;
      _showPLSToolStripBtn.Image = PlantToolsResources.ShowPLSInTreeImage;
      _expandCollapseToolStripDropDownBtn.Image = PlantToolsResources.ExpandCollapseTreeImage;
      _attribFlowTaskListBtn.Image = PlantToolsResources.AttributeFlowTaskListImage;
      _showFilteredOutObjectsBtn.Image = PlantToolsResources.ShowFilteredOutObjects;

      // The viewer starts shown. This also sets its tooltip and image and updates the preview
      // panel's visibility.
      SetShowViewerFlag(true);
      _settingsToolStripDropDownBtn.Image = PlantToolsResources.SettingsImage;

      _modelSourceToolStripDropDownBtn.ImageTransparentColor = System.Drawing.Color.White;
      _pidToolStripMenuItem.Image = PlantToolsResources.Tree_PIDModel;
      _pidToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.White;
      _p3dToolStripMenuItem.Image = PlantToolsResources.Tree_P3DModel;
      _p3dToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.White;
      _projectToolStripMenuItem.Image = PlantToolsResources.Tree_PIDP3DModel;
      _projectToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.White;
      _currentDrawingToolStripMenuItem.Image = PlantToolsResources.Tree_DrawingImage;
      _currentDrawingToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.White;

      // Runs after CreateObjectLocationBitmaps, so the generated bitmaps are available here.
      UpdateToolbarObjectLocationImages();

      _catalogStatusToolStripDropDownBtn.ImageTransparentColor = System.Drawing.Color.White;
      _catalogStatusAllMenuItem.Image = PlantToolsResources.Tree_CatalogStatus_All_Image;
      _catalogStatusAllMenuItem.ImageTransparentColor = System.Drawing.Color.White;
      _catalogStatusAssignedMenuItem.Image = PlantToolsResources.Tree_CatalogDataAssignedImage;
      _catalogStatusNotAvailableMenuItem.Image = PlantToolsResources.Tree_NoCatalogDataAvailable;
      _catalogStatusNotAssignedMenuItem.Image = PlantToolsResources.Tree_NoCatalogDataAssigned;
      _catalogStatusNotAvailableNotAssignedMenuItem.Image = PlantToolsResources.Tree_CatalogStatus_NotAvailableNotAssigned;

      // Starts from the model's stored catalog-status filter when a model exists, otherwise from
      // All.
      if (_controller.Model != null)
      {
        SetCatalogDataStatusFilter(_controller.Model.CatalogDataStatusFilter);
      }
      else
      {
        SetCatalogDataStatusFilter(CatalogDataStatusFilter.All);
      }

      // The model source always starts as PID, whatever the model holds.
      SetModelDataSourceType(TreeDataModelSource.PID);
      UpdateColorScheme();

      // Applied last, so skin colors reach every control configured above.
      FenroNor.PlantToolsCommon.SkinColorHelper.ApplySkinColors(this);
    }
    #endregion

    #region Toolbar
    /// <summary>
    /// Keeps the button's tooltip in step with its new checked state.
    /// </summary>
    internal void SetShowDrawingsInTreeFlag(bool value)
    {
      _showDwgsInTreeToolStripBtn.Checked = value;
      UpdateShowDwgsInTreeTooltip();
    }

    /// <summary>
    /// Only toggles availability; the checked state is left unchanged.
    /// </summary>
    internal void EnableShowDrawingsInTreeFlag(bool value)
    {
      _showDwgsInTreeToolStripBtn.Enabled = value;
    }

    internal void SetShowPLSInTreeFlag(bool value)
    {
      _showPLSToolStripBtn.Checked = value;
      UpdateShowPLSToolTip();
    }

    internal void SetShowFilteredOutObjectsFlag(bool value)
    {
      _showFilteredOutObjectsBtn.Checked = value;
      UpdateShowFilteredOutObjectsToolTip();
    }

    /// <summary>
    /// Besides the checked state, updates the tooltip and image and shows or hides the preview
    /// panel to match.
    /// </summary>
    internal void SetShowViewerFlag(bool value)
    {
      _showViewerToolStripBtn.Checked = value;
      UpdateShowViewerToolTip();
      UpdateShowViewerImage();
      SetPreviewPanelVisibility();
    }

    /// <summary>
    /// Loads the stored relative splitter distance from the registry. When no entry exists, the
    /// current layout is kept and nothing is applied.
    /// </summary>
    internal void RestoreTreeSplitterDistanceFromRegistry()
    {
      bool entryFound;

      var dist = RegistrySettings.LoadDoubleSetting(PlantToolsResources.ApplicationPSD_Name, "StructureTreePalette", "RelativeSplitterDistance", out entryFound);

      if (!entryFound)
        return;

      ApplyRelativeSplitterDistance(dist);
    }

    internal void EnableShowPLSInTreeFlag(bool value)
    {
      _showPLSToolStripBtn.Enabled = value;
    }

    /// <summary>
    /// Each case checks one source item, unchecks the other three and copies that source's image
    /// onto the drop-down button. For example, P3D leaves only the P3D item checked with
    /// Tree_P3DModel on the button. CurrentDrawing puts DrawingDataImage on the button, not the
    /// menu item's Tree_DrawingImage. Any other value throws ArgumentOutOfRangeException.
    /// </summary>
    internal void SetModelDataSourceType(TreeDataModelSource treeDataModelSource)
    {
      switch (treeDataModelSource)
      {
        case TreeDataModelSource.PID:
          _pidToolStripMenuItem.Checked = true;
          _p3dToolStripMenuItem.Checked = false;
          _projectToolStripMenuItem.Checked = false;
          _currentDrawingToolStripMenuItem.Checked = false;
          _modelSourceToolStripDropDownBtn.Image = PlantToolsResources.Tree_PIDModel;
          break;
        case TreeDataModelSource.P3D:
          _pidToolStripMenuItem.Checked = false;
          _p3dToolStripMenuItem.Checked = true;
          _projectToolStripMenuItem.Checked = false;
          _currentDrawingToolStripMenuItem.Checked = false;
          _modelSourceToolStripDropDownBtn.Image = PlantToolsResources.Tree_P3DModel;
          break;
        case TreeDataModelSource.PIDP3D:
          _pidToolStripMenuItem.Checked = false;
          _p3dToolStripMenuItem.Checked = false;
          _projectToolStripMenuItem.Checked = true;
          _currentDrawingToolStripMenuItem.Checked = false;
          _modelSourceToolStripDropDownBtn.Image = PlantToolsResources.Tree_PIDP3DModel;
          break;
        case TreeDataModelSource.CurrentDrawing:
          _pidToolStripMenuItem.Checked = false;
          _p3dToolStripMenuItem.Checked = false;
          _projectToolStripMenuItem.Checked = false;
          _currentDrawingToolStripMenuItem.Checked = true;
          _modelSourceToolStripDropDownBtn.Image = PlantToolsResources.DrawingDataImage;
          break;
        default:
          throw new ArgumentOutOfRangeException("treeDataModelSource");
      }
    }

    /// <summary>
    /// Same one-checked pattern for the five location items, but the button gets the bitmaps built
    /// in the constructor rather than resource images. Any value not listed throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    internal void SetObjectLocationFilter(TreeObjectLocationFilter objectLocation)
    {
      switch (objectLocation)
      {
        case TreeObjectLocationFilter.All:
          _allToolStripMenuItem.Checked = true;
          _pidLocationToolStripMenuItem.Checked = false;
          _p3dLocationToolStripMenuItem.Checked = false;
          _pidp3dLocationToolStripMenuItem.Checked = false;
          _inconsisitentLocationToolStripMenuItem.Checked = false;
          _objectLocationToolStripDropDownBtn.Image = _objectLocationAllBmp;
          break;
        case TreeObjectLocationFilter.ObjectsInPidOnly:
          _allToolStripMenuItem.Checked = false;
          _pidLocationToolStripMenuItem.Checked = true;
          _p3dLocationToolStripMenuItem.Checked = false;
          _pidp3dLocationToolStripMenuItem.Checked = false;
          _inconsisitentLocationToolStripMenuItem.Checked = false;
          _objectLocationToolStripDropDownBtn.Image = _objectLocationPIDBmp;
          break;
        case TreeObjectLocationFilter.ObjectsInP3dOnly:
          _allToolStripMenuItem.Checked = false;
          _pidLocationToolStripMenuItem.Checked = false;
          _p3dLocationToolStripMenuItem.Checked = true;
          _pidp3dLocationToolStripMenuItem.Checked = false;
          _inconsisitentLocationToolStripMenuItem.Checked = false;
          _objectLocationToolStripDropDownBtn.Image = _objectLocationP3DBmp;
          break;
        case TreeObjectLocationFilter.ObjectsInPidAndP3d:
          _allToolStripMenuItem.Checked = false;
          _pidLocationToolStripMenuItem.Checked = false;
          _p3dLocationToolStripMenuItem.Checked = false;
          _pidp3dLocationToolStripMenuItem.Checked = true;
          _inconsisitentLocationToolStripMenuItem.Checked = false;
          _objectLocationToolStripDropDownBtn.Image = _objectLocationPIDP3DBmp;
          break;
        case TreeObjectLocationFilter.ObjectsWithInconsistencies:
          _allToolStripMenuItem.Checked = false;
          _pidLocationToolStripMenuItem.Checked = false;
          _p3dLocationToolStripMenuItem.Checked = false;
          _pidp3dLocationToolStripMenuItem.Checked = false;
          _inconsisitentLocationToolStripMenuItem.Checked = true;
          _objectLocationToolStripDropDownBtn.Image = _objectLocationInconsistentBmp;
          break;
        default:
          throw new ArgumentOutOfRangeException("objectLocation");
      }
    }

    /// <summary>
    /// Same one-checked pattern for the five catalog-status items, with the button copying the
    /// chosen status image. The constructor calls this with the model's filter or All. Any value
    /// not listed throws ArgumentOutOfRangeException.
    /// </summary>
    internal void SetCatalogDataStatusFilter(CatalogDataStatusFilter status)
    {
      switch (status)
      {
        case CatalogDataStatusFilter.All:
          _catalogStatusAllMenuItem.Checked = true;
          _catalogStatusAssignedMenuItem.Checked = false;
          _catalogStatusNotAvailableMenuItem.Checked = false;
          _catalogStatusNotAssignedMenuItem.Checked = false;
          _catalogStatusNotAvailableNotAssignedMenuItem.Checked = false;
          _catalogStatusToolStripDropDownBtn.Image = PlantToolsResources.Tree_CatalogStatus_All_Image;
          break;
        case CatalogDataStatusFilter.ObjectsWithAssignedCatalogData:
          _catalogStatusAllMenuItem.Checked = false;
          _catalogStatusAssignedMenuItem.Checked = true;
          _catalogStatusNotAvailableMenuItem.Checked = false;
          _catalogStatusNotAssignedMenuItem.Checked = false;
          _catalogStatusNotAvailableNotAssignedMenuItem.Checked = false;
          _catalogStatusToolStripDropDownBtn.Image = PlantToolsResources.Tree_CatalogDataAssignedImage;
          break;
        case CatalogDataStatusFilter.ObjectsWithNotAvailableCatalogData:
          _catalogStatusAllMenuItem.Checked = false;
          _catalogStatusAssignedMenuItem.Checked = false;
          _catalogStatusNotAvailableMenuItem.Checked = true;
          _catalogStatusNotAssignedMenuItem.Checked = false;
          _catalogStatusNotAvailableNotAssignedMenuItem.Checked = false;
          _catalogStatusToolStripDropDownBtn.Image = PlantToolsResources.Tree_NoCatalogDataAvailable;
          break;
        case CatalogDataStatusFilter.ObjectsWithNotAssignedCatalogData:
          _catalogStatusAllMenuItem.Checked = false;
          _catalogStatusAssignedMenuItem.Checked = false;
          _catalogStatusNotAvailableMenuItem.Checked = false;
          _catalogStatusNotAssignedMenuItem.Checked = true;
          _catalogStatusNotAvailableNotAssignedMenuItem.Checked = false;
          _catalogStatusToolStripDropDownBtn.Image = PlantToolsResources.Tree_NoCatalogDataAssigned;
          break;
        case CatalogDataStatusFilter.ObjectsWithNotAvailableNotAssignedCatalogData:
          _catalogStatusAllMenuItem.Checked = false;
          _catalogStatusAssignedMenuItem.Checked = false;
          _catalogStatusNotAvailableMenuItem.Checked = false;
          _catalogStatusNotAssignedMenuItem.Checked = false;
          _catalogStatusNotAvailableNotAssignedMenuItem.Checked = true;
          _catalogStatusToolStripDropDownBtn.Image = PlantToolsResources.Tree_CatalogStatus_NotAvailableNotAssigned;
          break;
        default:
          throw new ArgumentOutOfRangeException("status");
      }
    }
    #endregion

    #region TreeNode events
    /// <summary>
    /// Rebuilds the tree from the controller's current model.
    /// </summary>
    internal void UpdateTree()
    {
      try
      {
        // Focus is cleared before the nodes and the lookup are emptied, so no stale node stays
        // focused or reachable by identifier.
        _treeList.FocusedNode = null;
        _idToTreeNodeDict.Clear();
        _treeList.Nodes.Clear();
        _resolveNewXrefsOnly = false;

        // Paired with EndUnboundLoad in the finally block, so the tree always leaves unbound-load
        // mode even if building fails.
        _treeList.BeginUnboundLoad();

        // With a model, the tree-related toolbar buttons are enabled and the top level is built by
        // CheckCreateChildNodes(null). Without one, the tree stays empty and those buttons are
        // disabled.
        if (_controller.Model != null)
        {
          _refreshToolStripBtn.Enabled = true;
          _showDwgsInTreeToolStripBtn.Enabled = true;
          _expandCollapseToolStripDropDownBtn.Enabled = true;
          _attribFlowTaskListBtn.Enabled = true;
          CheckCreateChildNodes(null);
        }
        else
        {
          _refreshToolStripBtn.Enabled = false;
          _showDwgsInTreeToolStripBtn.Enabled = false;
          _expandCollapseToolStripDropDownBtn.Enabled = false;
          _attribFlowTaskListBtn.Enabled = false;
        }
      }
      catch (Exception ex)
      {
        // The exception is logged and not rethrown, so a failure can leave the tree partly built
        // while still ending the load.
        Log.Error("[UpdateTree] - ex", ex);
      }
      finally
      {
        _treeList.EndUnboundLoad();
      }
    }

    internal void RemoveDataNode(DataNode dataNode)
    {
      // Does nothing for an identifier that has no tree node. Otherwise the lookup entry is
      // dropped, the node is detached and the tree is repainted.
      if (_idToTreeNodeDict.ContainsKey(dataNode.Identifier))
      {
        var treeNode = _idToTreeNodeDict[dataNode.Identifier];
        _ = _idToTreeNodeDict.Remove(dataNode.Identifier);
        treeNode.Remove();
        _treeList.Invalidate();
      }
    }

    /// <summary>
    /// No catch here, so exceptions reach the caller, but the finally block still ends the unbound
    /// load.
    /// </summary>
    internal void AddDataNode(DataNode newDataNode)
    {
      try
      {
        _treeList.BeginUnboundLoad();

        TreeListNode newNode;
        // The node goes under its parent's tree node only when the parent exists and is shown.
        // Otherwise, including when the parent is not in the lookup, it is created at the root
        // level with a null parent.
        if (newDataNode.ParentNode != null && _idToTreeNodeDict.ContainsKey(newDataNode.ParentNode.Identifier))
        {
          var parentTreeNode = _idToTreeNodeDict[newDataNode.ParentNode.Identifier];
          newNode = CreateTreeNode(newDataNode, parentTreeNode);
        }
        else
        {
          newNode = CreateTreeNode(newDataNode, null);
        }
      }
      finally
      {
        _treeList.EndUnboundLoad();
      }
    }

    /// <summary>
    /// Writes the DataNode's current name into column 0 and repaints. An identifier not in the
    /// lookup is ignored.
    /// </summary>
    internal void UpdateDataNodeName(DataNode dataNode)
    {
      if (_idToTreeNodeDict.ContainsKey(dataNode.Identifier))
      {
        var newName = dataNode.Name;
        var treeNode = _idToTreeNodeDict[dataNode.Identifier];
        treeNode[0] = newName;
        _treeList.Invalidate();
      }
    }

    /// <summary>
    /// No cell value changes here; a known node only triggers a repaint of the whole tree, and an
    /// unknown one is ignored.
    /// </summary>
    internal void UpdateDataNodeCatalogDataStatus(DataNode dataNode)
    {
      if (_idToTreeNodeDict.ContainsKey(dataNode.Identifier))
      {
        _treeList.Invalidate();
      }
    }

    /// <summary>
    /// Same as the catalog-status update: a repaint of the whole tree for a known node, nothing for
    /// an unknown one.
    /// </summary>
    internal void UpdateDataNodeObjectLocation(DataNode dataNode)
    {
      if (_idToTreeNodeDict.ContainsKey(dataNode.Identifier))
      {
        _treeList.Invalidate();
      }
    }

    /// <summary>
    /// Refreshes only this node's Name cell instead of repainting the whole tree.
    /// </summary>
    internal void UpdateDataNodeFilteredStatus(DataNode dataNode)
    {
      if (_idToTreeNodeDict.ContainsKey(dataNode.Identifier))
      {
        var treeNode = _idToTreeNodeDict[dataNode.Identifier];
        _treeList.RefreshCell(treeNode, _treeList.Columns[0]);
      }
    }

    /// <summary>
    /// Re-sorts the node's children with the first sort column and that column's own order, which
    /// is the Name column set Ascending in the constructor. An identifier not in the lookup is
    /// ignored.
    /// </summary>
    internal void ReSortedDataNode(DataNode dataNode)
    {
      if (_idToTreeNodeDict.ContainsKey(dataNode.Identifier))
      {
        var treeNode = _idToTreeNodeDict[dataNode.Identifier];
        var sortColumn = _treeList.GetSortColumn(0);
        treeNode.Sort(sortColumn, sortColumn.SortOrder, false);
      }
    }
    #endregion
  }
}
