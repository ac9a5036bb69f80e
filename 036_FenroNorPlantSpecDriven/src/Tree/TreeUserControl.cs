/*
 * Hosts a DevExpress tree list that shows the data nodes of a TreeController's model, together
 * with tool strips for the model source, the object-location filter, the catalog-status filter and
 * display toggles, and a viewer panel beside the tree in a split container. The constructor builds
 * the controls, wires language and color-scheme events, creates the single sorted name column and
 * sets the initial images and filter states. The controller then pushes state in through the
 * internal methods. Each Set method mirrors one enum value into a group of mutually exclusive
 * checked menu items and the matching drop-down image. UpdateTree rebuilds every node inside an
 * unbound-load bracket, and RemoveDataNode drops one node through the identifier-to-node
 * dictionary, which must always be cleared or pruned together with the tree's nodes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FenroNor.AcPlant;
using FenroNor.ElriTor;
using FenroNor.DevExpressUtils;
using FenroNor.PlantExpressTools;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.PSDSettings.Enums;
using FenroNor.PlantProjectSetup;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraSplashScreen;
using DevExpress.XtraTreeList.Nodes;
using log4net;
using Resources = FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantSpecDriven.Tree
{
    internal partial class TreeUserControl : XtraUserControlWithHelp
    {
        #region fields        

        // map EntityIds to TreeNodes
        private readonly Dictionary<string, TreeListNode> _idToTreeNodeDict =
            new Dictionary<string, TreeListNode>();        

        /// <summary>
        /// Source of the Model that UpdateTree reads on every rebuild; the Controller property can
        /// replace it after construction, and the next UpdateTree then uses the new model.
        /// </summary>
        private TreeController _controller;

        /// <summary>
        /// Manager.Instance is read once, when the control is created, and kept for the control's
        /// lifetime.
        /// </summary>
        private readonly Manager _instance = Manager.Instance;

        private SplashScreenManager filteringWait;        

        private DataNode _currentlyExploredNode;
        private bool _expanding;
        private bool _ignoreExploreEvents;
        private string _lastActiveFilter;
        /// <summary>
        /// One image per object-location filter value; SetObjectLocationFilter puts the matching
        /// one on the drop-down button, so these must be created in the constructor before that
        /// method is called.
        /// </summary>
        private Bitmap _objectLocationAllBmp;
        private Bitmap _objectLocationPIDBmp;
        private Bitmap _objectLocationP3DBmp;
        private Bitmap _objectLocationPIDP3DBmp;
        private Bitmap _objectLocationInconsistentBmp;
        /// <summary>
        /// The remaining bitmaps are created alongside the object-location images by
        /// CreateObjectLocationBitmaps in the constructor.
        /// </summary>
        private Bitmap _inconsistentiesBmp;
        /// <summary>
        /// AutoCAD color scheme read once in the constructor; its BackColor is applied to the split
        /// container and both of its panels when the tree list loads.
        /// </summary>
        private ColorScheme _colorScheme;
        private PlantViewControl _viewControl;
        private bool _restoringSplitterDistance;
        private bool _showContextMenuInEmptySpace;
        /// <summary>
        /// Reset to false by every full rebuild in UpdateTree.
        /// </summary>
        private bool _resolveNewXrefsOnly;

        private IContainer components;
        private ToolStrip _toolStrip;
        private ToolStripButton _refreshToolStripBtn;
        private TableLayoutPanel _tableLayoutPanel;
        private ToolStripDropDownButton _expandCollapseToolStripDropDownBtn;
        private ToolStripButton _showDwgsInTreeToolStripBtn;
        private ContextMenuStrip _treeNodeContextMenuStrip;
        private ToolStripMenuItem _assignCatalogDataToolStripMenuItem;
        private ToolStripMenuItem _propertiesToolStripMenuItem;
        private ToolStripMenuItem _deleteToolStripMenuItem;
        private ToolStripButton _attribFlowTaskListBtn;
        private ToolStripMenuItem _placeToolStripMenuItem;
        private ToolStrip _rightToolStrip;
        private ToolStripDropDownButton _settingsToolStripDropDownBtn;
        private ToolStripButton _showPLSToolStripBtn;
        private ToolStripMenuItem _gotoPIDObjectToolStripMenuItem;
        private ToolStripMenuItem _gotoP3DObjectToolStripMenuItem;
        private ToolStripSeparator _collapseExpandToolStripSeparator;
        private ToolStripDropDownButton _modelSourceToolStripDropDownBtn;
        private ContextMenuStrip _modelSourceContextMenuStrip;
        private ToolStripMenuItem _pidToolStripMenuItem;
        private ToolStripMenuItem _p3dToolStripMenuItem;
        private ToolStripMenuItem _projectToolStripMenuItem;
        private ToolStripDropDownButton _objectLocationToolStripDropDownBtn;
        private ToolStripMenuItem _pidLocationToolStripMenuItem;
        private ToolStripMenuItem _p3dLocationToolStripMenuItem;
        private ToolStripMenuItem _pidp3dLocationToolStripMenuItem;
        private ToolStripMenuItem _inconsisitentLocationToolStripMenuItem;
        private ToolStripMenuItem _allToolStripMenuItem;
        private ContextMenuStrip _objectLocationContextMenuStrip;
        private ToolStripMenuItem _currentDrawingToolStripMenuItem;
        private ToolStripMenuItem _showInconsistenciesToolStripMenuItem;
        private ToolStripButton _inconsistenciesToolStripBtn;
        private ToolStripMenuItem _linkWith3DObjectToolStripMenuItem;
        private ToolStripMenuItem _openToolStripMenuItem;
        private ToolStripMenuItem _openReadOnlyToolStripMenuItem;
        private ToolStripMenuItem _runAutoPipeOnAllPipeLineGroupsToolStripMenuItem;
        private ToolStripMenuItem _runAutoPipeForPipeLineGroupToolStripMenuItem;
        private ToolStripMenuItem _unlinkFrom3DObjectToolStripMenuItem;
        private ToolStripMenuItem _nodeExpandToolStripMenuItem;
        private ToolStripMenuItem _expandAllToolStripMenuItem;
        private ToolStripMenuItem _expandTreeAllToolStripMenuItem;
        private ToolStripMenuItem _nodeCollapseToolStripMenuItem;
        private ToolStripMenuItem _collapseAllToolStripMenuItem;
        private ToolStripMenuItem _collapseTreeAllToolStripMenuItem;
        private ToolStripMenuItem _zoomOntoPIDObject;
        private ToolStripMenuItem _zoomOntoP3DObject;
        private ToolStripMenuItem _zoomOntoP3DObjectCurrentDrawing;
        private ToolStripMenuItem _treeSettingsToolStripMenuItem;
        private ToolStripMenuItem _updateSpecDataDwgMenuItem;
        private ToolStripMenuItem _updateSpecDataInProjectMenuItem;
        private ToolStripSeparator _toolStripSeparator1;
        private ToolStripButton _showFilteredOutObjectsBtn;
        private ToolStripButton _showViewerToolStripBtn;
        private ToolStripSeparator _toolStripSeparator2;
        private ToolStripMenuItem _editACPRelationshipTypesMenuItem;
        private ToolStripDropDownButton _catalogStatusToolStripDropDownBtn;
        private ContextMenuStrip _catalogStatusMenuStrip;
        private ToolStripMenuItem _catalogStatusAllMenuItem;
        private ToolStripMenuItem _catalogStatusAssignedMenuItem;
        private ToolStripMenuItem _catalogStatusNotAvailableMenuItem;
        private ToolStripMenuItem _catalogStatusNotAssignedMenuItem;
        private ToolStripMenuItem _catalogStatusNotAvailableNotAssignedMenuItem;
        private ToolStripMenuItem _deleteOrphanNPOsToolStripMenuItem;
        /// <summary>
        /// Tree list with find support; the constructor wires its search-popup open and close
        /// events and a Load handler that applies the skin.
        /// </summary>
        private TreeListFindControl _treeList;
        private SplitContainerControl _splitContainerControl;
        private PanelControl _viewerPanel;
        private ToolStripMenuItem _nodeExpandAllToolStripMenuItem;
        private ToolStripMenuItem _nodeCollapseAllToolStripMenuItem;
        private ToolStripSeparator _zoomToolStripSeparator;
        private ToolStripSeparator _linkToolStripSeparator;
        private ToolStripSeparator _openToolStripSeparator;

        #endregion fields

        #region ctor

        /// <summary>
        /// Builds the control against the given controller. InitializeComponent has to run before
        /// anything that touches the designer fields, and the object-location bitmaps must exist
        /// before the filter images are applied. The catalog-status filter starts from the model's
        /// value when a model is present and from All otherwise, while the model source always
        /// starts at Pid.
        /// </summary>
        public TreeUserControl(TreeController controller)
        {
            // Removing the handler before adding it means a handler already attached for this
            // control is never attached twice.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            _controller = controller;

            // The scheme and its skin name are read before InitializeComponent; the Load lambda
            // below captures skinName and applies it later.
            _colorScheme = AcadColorSchemeUtils.GetAutocadColorScheme();
            var skinName = ColorSchemeExtension.GetSkinName(_colorScheme);

            // Creates every designer field; before this call they are all null, so all later steps
            // depend on it.
            InitializeComponent();

            // Runs after InitializeComponent because it works on the controls that call has just
            // created.
            Localize();

            InitializeViewControl();

            // Attached after InitializeViewControl, so the view setup itself does not raise this
            // splitter handler.
            _splitContainerControl.SplitterPositionChanged += OnSplitContainerControl_SplitterPositionChanged;

            // Must come before any SetObjectLocationFilter call, which assigns these bitmaps to
            // the drop-down button.
            CreateObjectLocationBitmaps();

            // need subsription in class since the event Loaded is not called
            AcadColorSchemeUtils.AcadColorSchemeChanged -= AcadColorSchemeUtils_AcadColorSchemeChanged;
            AcadColorSchemeUtils.AcadColorSchemeChanged += AcadColorSchemeUtils_AcadColorSchemeChanged;

            // Each tool strip gets its own renderer instance.
            _toolStrip.Renderer = new ToolStripCustomRenderer();
            _rightToolStrip.Renderer = new ToolStripCustomRenderer();

            // BeginUpdate and EndUpdate batch the column setup into one layout pass. Exactly one
            // column is added, so index 0 is the Name column. Custom sort mode leaves the
            // ascending order to a custom comparison rather than plain text comparison.
            _treeList.BeginUpdate();
            _treeList.Columns.Add();
            _treeList.Columns[0].Caption = "Name";
            _treeList.Columns[0].VisibleIndex = 0;
            _treeList.Columns[0].SortOrder = SortOrder.Ascending;
            _treeList.Columns[0].SortMode = ColumnSortMode.Custom;
            _treeList.EndUpdate();

            // The skin is applied when the tree list raises Load instead of immediately, using the
            // skinName captured above.
            _treeList.Load += (sender, args) =>
            {
                _treeList.LookAndFeel.SkinName = skinName;
                _treeList.LookAndFeel.UseDefaultLookAndFeel = false;
                _treeList.LookAndFeel.UseWindowsXPTheme = true;
                _splitContainerControl.LookAndFeel.SkinName = skinName;
                _splitContainerControl.LookAndFeel.UseDefaultLookAndFeel = false;
                // Both panels are painted too, because setting only the container's back color
                // does not cover the panel areas.
                _splitContainerControl.BackColor = _colorScheme.BackColor();
                _splitContainerControl.Panel1.BackColor = _colorScheme.BackColor();
                _splitContainerControl.Panel2.BackColor = _colorScheme.BackColor();
                _viewerPanel.LookAndFeel.SkinName = skinName;
                _viewerPanel.LookAndFeel.UseDefaultLookAndFeel = false;
            };

            // The same remove-then-add pattern keeps a single subscription for each search-popup
            // event.
            _treeList.BeforeSearchPopup -= OnPlantSpecDrivenPalette_BeforePopup;
            _treeList.BeforeSearchPopup += OnPlantSpecDrivenPalette_BeforePopup;
            _treeList.SearchPopupClosed -= OnPlantSpecDrivenPalette_Closed;
            _treeList.SearchPopupClosed += OnPlantSpecDrivenPalette_Closed;

            // White pixels in the image are drawn as transparent on the tool strip.
            _refreshToolStripBtn.Image = Resources.PlantToolsResources.RefreshGreen16x16;
            _refreshToolStripBtn.ImageTransparentColor = Color.White;

            _showDwgsInTreeToolStripBtn.Image = Resources.PlantToolsResources.ShowDrawingsInTreeImage;
            _showPLSToolStripBtn.Image = Resources.PlantToolsResources.ShowPLSInTreeImage;

            _expandCollapseToolStripDropDownBtn.Image = Resources.PlantToolsResources.ExpandCollapseTreeImage;
            _attribFlowTaskListBtn.Image = Resources.PlantToolsResources.AttributeFlowTaskListImage;

            _showFilteredOutObjectsBtn.Image = Resources.PlantToolsResources.ShowFilteredOutObjects;

            // The viewer starts visible; the call also syncs the button's tooltip, image and the
            // preview panel's visibility.
            SetShowViewerFlag(true);

            _settingsToolStripDropDownBtn.Image = Resources.PlantToolsResources.SettingsImage;

            _modelSourceToolStripDropDownBtn.ImageTransparentColor = Color.White;
            _pidToolStripMenuItem.Image = Resources.PlantToolsResources.Tree_PIDModel;
            _pidToolStripMenuItem.ImageTransparentColor = Color.White;
            _p3dToolStripMenuItem.Image = Resources.PlantToolsResources.Tree_P3DModel;
            _p3dToolStripMenuItem.ImageTransparentColor = Color.White;
            _projectToolStripMenuItem.Image = Resources.PlantToolsResources.Tree_PIDP3DModel;
            _projectToolStripMenuItem.ImageTransparentColor = Color.White;
            _currentDrawingToolStripMenuItem.Image = Resources.PlantToolsResources.Tree_DrawingImage;
            _currentDrawingToolStripMenuItem.ImageTransparentColor = Color.White;


            // Applied after CreateObjectLocationBitmaps has run earlier in the constructor.
            UpdateToolbarObjectLocationImages();

            _catalogStatusToolStripDropDownBtn.ImageTransparentColor = Color.White;
            _catalogStatusAllMenuItem.Image = Resources.PlantToolsResources.Tree_CatalogStatus_All_Image;
            _catalogStatusAllMenuItem.ImageTransparentColor = Color.White;
            _catalogStatusAssignedMenuItem.Image = Resources.PlantToolsResources.Tree_CatalogDataAssignedImage;
            _catalogStatusNotAvailableMenuItem.Image = Resources.PlantToolsResources.Tree_NoCatalogDataAvailable;
            _catalogStatusNotAssignedMenuItem.Image = Resources.PlantToolsResources.Tree_NoCatalogDataAssigned;
            _catalogStatusNotAvailableNotAssignedMenuItem.Image = Resources.PlantToolsResources.Tree_CatalogStatus_NotAvailableNotAssigned;

            // A model that already exists keeps its own catalog filter; without one the control
            // falls back to All.
            if (_controller.Model != null)
            {
                SetCatalogDataStatusFilter(_controller.Model.CatalogDataStatusFilter);
            }
            else
            {
                SetCatalogDataStatusFilter(CatalogDataStatusFilter.All);
            }

            // The source is set to Pid whether or not a model is present.
            SetModelDataSourceType(TreeDataModelSource.Pid);

            // The color scheme is updated first, and the skin colors are applied as the
            // constructor's last step.
            UpdateColorScheme();

            this.ApplySkinColors();
        }

        #endregion ctor

        #region properties

        /// <summary>
        /// The logger is looked up on each access instead of being stored in a field.
        /// </summary>
        private static ILog Log => PlantToolLogger.LogHelper.Log();

        /// <summary>
        /// Hidden from designer serialization, so the designer never writes the controller into
        /// generated code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal TreeController Controller
        {
            get => _controller;

            set => _controller = value;
        }

        #endregion properties

        #region internal methods
        /// <summary>
        /// Sets the checked state and then refreshes the tooltip so it describes the new state.
        /// </summary>
        internal void SetShowDrawingsInTreeFlag(bool value)
        {
            _showDwgsInTreeToolStripBtn.Checked = value;
            UpdateShowDwgsInTreeTooltip();
        }

        /// <summary>
        /// Changes only whether the button can be clicked; its checked state is left as it is.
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
        /// Keeps the button state, tooltip, image and preview panel in step. For example, false
        /// unchecks the button and then hides the preview panel through SetPreviewPanelVisibility.
        /// </summary>
        internal void SetShowViewerFlag(bool value)
        {
            _showViewerToolStripBtn.Checked = value;
            UpdateShowViewerToolTip();
            UpdateShowViewerImage();
            SetPreviewPanelVisibility();
        }

        /// <summary>
        /// Reads a double under the PSD application name, section StructureTreePalette and key
        /// RelativeSplitterDistance. When the key is absent the method returns, and the splitter
        /// keeps its current position.
        /// </summary>
        internal void RestoreTreeSplitterDistanceFromRegistry()
        {
            var relSplitterDist = RegistrySettings.LoadDoubleSetting(
                Resources.PlantToolsResources.ApplicationPSD_Name,
                "StructureTreePalette",
                "RelativeSplitterDistance",
                out var hasValue);

            if (!hasValue)
                return;

            // Reached only when the registry held a value; the stored number is relative and is
            // passed through unchanged.
            ApplyRelativeSplitterDistance(relSplitterDist);
        }

        /// <summary>
        /// Like EnableShowDrawingsInTreeFlag, this changes only whether the button can be clicked.
        /// </summary>
        internal void EnableShowPLSInTreeFlag(bool value)
        {
            _showPLSToolStripBtn.Enabled = value;
        }

        /// <summary>
        /// Checks exactly one of the four source items and shows the matching image on the
        /// drop-down button. For example, P3d leaves only the P3D item checked and sets the
        /// Tree_P3DModel image. An undefined enum value throws ArgumentOutOfRangeException before
        /// any item is changed.
        /// </summary>
        internal void SetModelDataSourceType(TreeDataModelSource treeDataModelSource)
        {
            switch (treeDataModelSource)
            {
                case TreeDataModelSource.Pid:
                    _pidToolStripMenuItem.Checked = true;
                    _p3dToolStripMenuItem.Checked = false;
                    _projectToolStripMenuItem.Checked = false;
                    _currentDrawingToolStripMenuItem.Checked = false;

                    _modelSourceToolStripDropDownBtn.Image = Resources.PlantToolsResources.Tree_PIDModel;
                    break;

                case TreeDataModelSource.P3d:
                    _pidToolStripMenuItem.Checked = false;
                    _p3dToolStripMenuItem.Checked = true;
                    _projectToolStripMenuItem.Checked = false;
                    _currentDrawingToolStripMenuItem.Checked = false;

                    _modelSourceToolStripDropDownBtn.Image = Resources.PlantToolsResources.Tree_P3DModel;
                    break;

                case TreeDataModelSource.Project:
                    _pidToolStripMenuItem.Checked = false;
                    _p3dToolStripMenuItem.Checked = false;
                    _projectToolStripMenuItem.Checked = true;
                    _currentDrawingToolStripMenuItem.Checked = false;

                    _modelSourceToolStripDropDownBtn.Image = Resources.PlantToolsResources.Tree_PIDP3DModel;
                    break;

                case TreeDataModelSource.CurrentDrawing:
                    _pidToolStripMenuItem.Checked = false;
                    _p3dToolStripMenuItem.Checked = false;
                    _projectToolStripMenuItem.Checked = false;
                    _currentDrawingToolStripMenuItem.Checked = true;

                    // The button gets DrawingDataImage here, which is a different image from the
                    // one the current-drawing menu item shows.
                    _modelSourceToolStripDropDownBtn.Image = Resources.PlantToolsResources.DrawingDataImage;
                    break;

                default:
                    throw new ArgumentOutOfRangeException(nameof(treeDataModelSource));
            }
        }


        /// <summary>
        /// Checks exactly one of the five location items and shows the matching bitmap created by
        /// CreateObjectLocationBitmaps. For example, ObjectsInPidAndP3d checks only the combined
        /// PID and P3D item. An undefined value throws ArgumentOutOfRangeException and changes
        /// nothing.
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
                    throw new ArgumentOutOfRangeException(nameof(objectLocation));
            }
        }

        /// <summary>
        /// Checks exactly one of the five catalog-status items and copies that item's resource
        /// image onto the drop-down button. For example, ObjectsWithNotAssignedCatalogData checks
        /// only the not-assigned item and shows Tree_NoCatalogDataAssigned. An undefined value
        /// throws ArgumentOutOfRangeException with nothing changed.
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

                    _catalogStatusToolStripDropDownBtn.Image = Resources.PlantToolsResources.Tree_CatalogStatus_All_Image;
                    break;

                case CatalogDataStatusFilter.ObjectsWithAssignedCatalogData:
                    _catalogStatusAllMenuItem.Checked = false;
                    _catalogStatusAssignedMenuItem.Checked = true;
                    _catalogStatusNotAvailableMenuItem.Checked = false;
                    _catalogStatusNotAssignedMenuItem.Checked = false;
                    _catalogStatusNotAvailableNotAssignedMenuItem.Checked = false;

                    _catalogStatusToolStripDropDownBtn.Image = Resources.PlantToolsResources.Tree_CatalogDataAssignedImage;
                    break;

                case CatalogDataStatusFilter.ObjectsWithNotAvailableCatalogData:
                    _catalogStatusAllMenuItem.Checked = false;
                    _catalogStatusAssignedMenuItem.Checked = false;
                    _catalogStatusNotAvailableMenuItem.Checked = true;
                    _catalogStatusNotAssignedMenuItem.Checked = false;
                    _catalogStatusNotAvailableNotAssignedMenuItem.Checked = false;

                    _catalogStatusToolStripDropDownBtn.Image = Resources.PlantToolsResources.Tree_NoCatalogDataAvailable;
                    break;

                case CatalogDataStatusFilter.ObjectsWithNotAssignedCatalogData:
                    _catalogStatusAllMenuItem.Checked = false;
                    _catalogStatusAssignedMenuItem.Checked = false;
                    _catalogStatusNotAvailableMenuItem.Checked = false;
                    _catalogStatusNotAssignedMenuItem.Checked = true;
                    _catalogStatusNotAvailableNotAssignedMenuItem.Checked = false;

                    _catalogStatusToolStripDropDownBtn.Image = Resources.PlantToolsResources.Tree_NoCatalogDataAssigned;
                    break;
                // This combined case has its own menu item and image; it is not shown by checking
                // the two single-status items together.
                case CatalogDataStatusFilter.ObjectsWithNotAvailableNotAssignedCatalogData:
                    _catalogStatusAllMenuItem.Checked = false;
                    _catalogStatusAssignedMenuItem.Checked = false;
                    _catalogStatusNotAvailableMenuItem.Checked = false;
                    _catalogStatusNotAssignedMenuItem.Checked = false;
                    _catalogStatusNotAvailableNotAssignedMenuItem.Checked = true;

                    _catalogStatusToolStripDropDownBtn.Image = Resources.PlantToolsResources.Tree_CatalogStatus_NotAvailableNotAssigned;
                    break;

                default:
                    throw new ArgumentOutOfRangeException(nameof(status));
            }
        }

        /// <summary>
        /// Discards the whole tree and rebuilds it from the current model. When there is no model,
        /// the tree stays empty and the refresh, drawings, expand/collapse and task-list buttons
        /// are disabled. Exceptions are logged and not rethrown, so a failed rebuild can leave the
        /// tree partly filled. The finally block always ends the unbound load.
        /// </summary>
        internal void UpdateTree()
        {
            try
            {
                // Focus is cleared first, so no node is focused while the node collection is
                // emptied.
                _treeList.FocusedNode = null;

                // The dictionary is cleared together with the nodes, so RemoveDataNode never finds
                // a node that is no longer in the tree.
                _idToTreeNodeDict.Clear();
                _treeList.Nodes.Clear();

                // A full rebuild always resets this flag to false.
                _resolveNewXrefsOnly = false;

                // Nodes created between BeginUnboundLoad and EndUnboundLoad are added as one
                // batch.
                _treeList.BeginUnboundLoad();

                if (_controller.Model != null)
                {
                    _refreshToolStripBtn.Enabled = true;
                    _showDwgsInTreeToolStripBtn.Enabled = true;
                    _expandCollapseToolStripDropDownBtn.Enabled = true;
                    _attribFlowTaskListBtn.Enabled = true;
                    // Passing null starts node creation with no parent node.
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
                // Logged and swallowed; the finally block below still closes the unbound load.
                Log.Error($"[UpdateTree] - ex", ex);
            }
            finally
            {
                _treeList.EndUnboundLoad();
            }
        }

        /// <summary>
        /// Removes the tree node registered under the data node's Identifier, then drops its
        /// dictionary entry and invalidates the tree so it repaints. An identifier that is not in
        /// the dictionary makes the call do nothing.
        /// </summary>
        internal void RemoveDataNode(DataNode dataNode)
        {
            if (_idToTreeNodeDict.ContainsKey(dataNode.Identifier))
            {
                // The tree node is removed first, while the dictionary entry still points to it.
                _idToTreeNodeDict[dataNode.Identifier].Remove();

                _idToTreeNodeDict.Remove(dataNode.Identifier);

                _treeList.Invalidate();
            }
        }

        #endregion
    }
}
