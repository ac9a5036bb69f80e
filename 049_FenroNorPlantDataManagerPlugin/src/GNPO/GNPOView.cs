/*
 * Runs a docked panel that browses plant data for the active project part: a P&ID/P3D part switch,
 * a data-view picker with its node tree, a checkable drawings tree and a read-only records grid.
 * User actions in the controls are written to GNPOController properties or to its
 * ActiveProjectPartModel. Refreshes arrive through UpdateView, where each GNPOUpdateReason reruns
 * only the refresh steps it needs, in a fixed order. The _updatingSelectedDrawings flag stops
 * check marks set by code from being sent back to the model. The grid layout is saved by
 * HandleClose and the refresh button, and reapplied whenever the grid is rebound.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using FenroNor.AcPlant;
using FenroNor.ElriTor;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PluginUtils;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.ProcessPower.ProjectManager;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraLayout;
using DevExpress.Utils.Menu;
using log4net;

namespace FenroNor.PlantDataManagerPlugin.GNPO
{
    /// <summary>
    /// A DevExpress user control that implements IGNPOView; all project data comes from the
    /// controller passed to the constructor.
    /// </summary>
    internal class GNPOView : XtraUserControl, IGNPOView
    {
        #region Consts
		/// <summary>
		/// Name of the AutoCAD system variable whose change triggers a restyle in
		/// ApplicationOnSystemVariableChanged; the name is compared case-sensitively.
		/// </summary>
		private const string ColorThemeVariable = "COLORTHEME";
		#endregion

        #region Fields
        /// <summary>
        /// Source of all project state shown here; the view reads its properties on every refresh
        /// and writes user choices back to it.
        /// </summary>
        private readonly GNPOController _controller;
        /// <summary>
        /// Set once by Initialize; IsActive uses it so that Initialize runs only once and
        /// HandleClose runs only after initialization.
        /// </summary>
        private bool _initialized;
        /// <summary>
        /// True while UpdateCurrentViewSelectedDrawings sets check marks in code, so AfterCheckNode
        /// and SelectDrawings ignore those changes instead of sending them to the model.
        /// </summary>
        private bool _updatingSelectedDrawings;
        /// <summary>
        /// Items 0 and 1 of radioGroupParts; index 0 means ProjectPartType.PnId and index 1 means
        /// Piping, both here and in OnRadioGroupParts_SelectedIndexChanged.
        /// </summary>
        private readonly RadioGroupItem _pidClassesRadioBtn;
        private readonly RadioGroupItem _p3dClassesRadioBtn;
        /// <summary>
        /// Grid layout snapshot taken by HandleClose and the refresh button, and reapplied at the
        /// end of UpdateDataGridView after each rebind.
        /// </summary>
        private GridConfig _currentGridConfig;
        #endregion

        #region Designer Fields
        private IContainer components;
        private LayoutControl layoutControl1;
        private SplitContainerControl splitContainerControl1;
        private LayoutControl layoutControl2;
        private SplitContainerControl splitContainerControl2;
        private LayoutControl layoutControl3;
        private LayoutControlGroup layoutControlGroup2;
        private LayoutControl layoutControl4;
        private LayoutControlGroup layoutControlGroup3;
        private LayoutControlGroup layoutControlGroup1;
        private LayoutControlItem layoutControlItem2;
        private LayoutControlGroup Root;
        private LayoutControlItem layoutControlItem1;
        private ComboBoxEdit comboBoxEditViews;
        private LayoutControlItem layoutControlItem3;
        private RadioGroup radioGroupParts;
        private LayoutControlItem layoutControlItemParts;
        private TreeList treeListViews;
        private TreeListColumn treeListColumn1;
        private LayoutControlItem layoutControlItem4;
        private TreeList _treeListDrawings;
        private TreeListColumn treeListColumn2;
        private LayoutControlItem layoutControlItemDrawings;
        private LayoutControl layoutControl5;
        private GridControl gridControlRecords;
        private GridView gridViewRecords;
        private LayoutControlGroup layoutControlGroup4;
        private LayoutControlItem layoutControlItem5;
        private StandaloneBarDockControl standaloneBarDockControl1;
        private BarManager barManager1;
        private Bar bar1;
        private BarButtonItem barButtonItemRefresh;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private LayoutControlItem layoutControlItem6;
        #endregion

        #region Properties
        /// <summary>
        /// Fetches the logger from LogHelper on every access instead of caching it.
        /// </summary>
        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }
        #endregion

        #region Constructor
        public GNPOView(GNPOController controller)
        {
            _controller = controller;

            // subscribe to events
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            // Must come before the lines below, which read radioGroupParts items and attach
            // handlers to controls that exist only after this call.
            InitializeComponent();
            // Subscribe to Events
            Autodesk.AutoCAD.ApplicationServices.Core.Application.SystemVariableChanged += ApplicationOnSystemVariableChanged;

            // Captured once so Localize and UpdateActivePartType can relabel and enable the two
            // choices without indexing the item list again.
            _pidClassesRadioBtn = radioGroupParts.Properties.Items[0];
            _p3dClassesRadioBtn = radioGroupParts.Properties.Items[1];

            barButtonItemRefresh.ItemClick += OnBarButtonItemRefresh_ItemClick;

            radioGroupParts.SelectedIndexChanged += OnRadioGroupParts_SelectedIndexChanged;

            comboBoxEditViews.SelectedValueChanged += OnComboBoxEditViews_SelectedValueChanged;
            treeListViews.BeforeExpand += OnTreeListViews_BeforeExpand;
            treeListViews.AfterFocusNode += OnTreeListViews_AfterFocusNode;

            // User check changes in the drawings tree go straight to the part model's drawing
            // selection.
            _treeListDrawings.AfterCheckNode += OnTreeListDrawings_AfterCheckNode;
            _treeListDrawings.PopupMenuShowing += OnTreeListDrawingsPopupMenuShowing;

            gridViewRecords.PopupMenuShowing += OnGridViewRecords_PopupMenuShowing;
            gridViewRecords.RowCellStyle += OnGridViewRecords_RowCellStyle;
            gridViewRecords.CustomColumnDisplayText += OnGridViewRecords_CustomColumnDisplayText;

            // Texts, images and colours are applied once here; afterwards only language and theme
            // events update them.
            Localize();
            SetVisualStyle();
            UpdateColors();
            // Both trees get the same filter rule, which hides top-level nodes when filtering
            // runs.
            SetupFiltering(_treeListDrawings);
            SetupFiltering(treeListViews);
        }
        #endregion

        #region Interface Implementation
        /// <summary>
        /// Setting true initializes the control once; setting false saves the grid layout, but only
        /// when initialization has run. Repeated true values do nothing.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsActive
        {
            set
            {
                if (value)
                {
                    if (!_initialized)
                    {
                        Initialize();
                    }
                }
                else
                {
                    if (_initialized)
                    {
                        HandleClose();
                    }
                }
            }
        }

        /// <summary>
        /// Reads AutoCAD's current colour scheme and applies the matching DevExpress skin and back
        /// colour. UseDefaultLookAndFeel is turned off so that this control's skin name is used
        /// instead of the application-wide default.
        /// </summary>
        public void UpdateColors()
        {
            var colorScheme = AcadColorSchemeUtils.GetAutocadColorScheme();
            var colors = new PaletteColors(colorScheme);

            LookAndFeel.SkinName = colorScheme.GetSkinName();
            LookAndFeel.UseDefaultLookAndFeel = false;

            BackColor = colors.BackColor;
        }
        #endregion

        #region IUpdateView Implementation

        /// <summary>
        /// Dispatches a controller notification to the smallest refresh that covers it. A project
        /// change runs the full part-change cascade, a data-view change rebuilds the node tree and
        /// grid, a node change rebinds only the grid, and a colour change only repaints. An unknown
        /// reason throws ArgumentOutOfRangeException.
        /// </summary>
        public void UpdateView(GNPOUpdateReason updateReason)
        {
            switch (updateReason)
            {
                case GNPOUpdateReason.ActiveProjectChanged:
                    {
                        HandleActiveProjectChanged();
                        break;
                    }
                case GNPOUpdateReason.ActivePartChanged:
                    {
                        HandleActivePartChanged();
                        break;
                    }
               case GNPOUpdateReason.ActiveDataViewChanged:
                    {
                        HandleActiveDataViewChanged();
                        break;
                    }
               case GNPOUpdateReason.ActiveNodeViewChanged:
                    {
                        HandleActiveNodeViewChanged();
                        break;
                    }
               case GNPOUpdateReason.SelectedDrawingsChanged:
                    {
                       HandleSelectedDrawingsChanged();
                        break;
                    }
               case GNPOUpdateReason.NPOColorChanged:
                   {
                       HandleNPOColorChanged();
                       break;
                   }
               default:
                    throw new ArgumentOutOfRangeException("updateReason");
            }
        }

        /// <summary>
        /// Saves the grid layout through HandleClose; unlike IsActive = false, it does so even if
        /// the control was never initialized.
        /// </summary>
        public void CleanUp()
        {
            HandleClose();
        }

        #region Localize
        /// <summary>
        /// Relabels the part switch and the drawings caption from the resource strings for the
        /// current language; runs at construction and again on each PlantToolsLanguageChanged.
        /// </summary>
        public void Localize()
        {
            layoutControlItemParts.Text = PlantToolsResources.Views;
            _pidClassesRadioBtn.Description = PlantToolsResources.PIDClasses;
            _p3dClassesRadioBtn.Description = PlantToolsResources.P3DClasses;
            layoutControlItemDrawings.Text = PlantToolsResources.DrawingsLabel;
        }

        private void OnCurrentLanguageChanged(Object sender, EventArgs e)
        {
            Localize();
        }

        #endregion

        #endregion

        #region IGNPOView implementation

        public void UpdateControlsSizes()
        {
        }

        #endregion

        #region Public

        #endregion

        #region Private Instance Methods

        /// <summary>
        /// Reads and writes the grid's data through a BindingSource. The getter returns null unless
        /// the grid holds a BindingSource wrapping a PelberaDataView. The setter creates a new
        /// BindingSource and a new BindingContext so no position state from the previous source
        /// carries over. ForceInitialize makes the grid build its columns now, so
        /// UpdateDataGridView can read gridViewRecords.Columns right after assigning.
        /// </summary>
        private PelberaDataView DataGridViewCurrentDataSource
        {
            get
            {
                if (gridControlRecords.DataSource != null)
                {
                    var bindingSource = gridControlRecords.DataSource as BindingSource;
                    if (bindingSource != null)
                    {
                        return bindingSource.DataSource as PelberaDataView;    
                    }
                }

                return null;
            }

            set
            {
                if (value != null)
                {
                    var bindingSource = new BindingSource(value, null);
                    gridControlRecords.BindingContext = new BindingContext();
                    gridControlRecords.DataSource = bindingSource;
                    gridControlRecords.ForceInitialize();
                }
                else
                {
                    gridControlRecords.DataSource = null;
                }
            }
        }

        /// <summary>
        /// Turns on extended filtering. During filtering each top-level node is hidden and marked
        /// handled, while nodes that have a parent are left to the tree's own filter logic.
        /// </summary>
        private static void SetupFiltering(TreeList treeList)
        {
            treeList.OptionsBehavior.EnableFiltering = true;
            treeList.OptionsFilter.FilterMode = FilterMode.Extended;
            treeList.FilterNode += delegate(object sender, FilterNodeEventArgs e)
                {
                    if (e.Node.ParentNode != null)
                    {
                        return;
                    }

                    e.Node.Visible = false;
                    e.Handled = true;
                };
        }

       #region Handle Changed Events

        /// <summary>
        /// A project change needs the same rebuild as a part change, since every control depends on
        /// the active part.
        /// </summary>
        private void HandleActiveProjectChanged()
        {
            HandleActivePartChanged();
        }

        /// <summary>
        /// Order matters. The combo must be refilled by UpdateDataViews before
        /// UpdateActiveDataView, which throws if the controller's view is not among the combo
        /// items. The node focus must be set before UpdateDataGridView, which reads
        /// treeListViews.FocusedNode.
        /// </summary>
        private void HandleActivePartChanged()
        {
            UpdateActivePartType();
            UpdateDrawings();
            UpdateDataViews();
            UpdateActiveDataView();
            UpdateActiveNodeView();
            UpdateDataGridView();
            UpdateToolbar();
           }

        /// <summary>
        /// The drawings tree keeps its nodes; only its check marks are resynced, inside
        /// UpdateActiveDataView.
        /// </summary>
        private void HandleActiveDataViewChanged()
        {
            UpdateActiveDataView();
            UpdateActiveNodeView();
            UpdateDataGridView();
        }

        private void HandleActiveNodeViewChanged()
        {
            UpdateActiveNodeView();
            UpdateDataGridView();
        }

        /// <summary>
        /// Only the check marks change here; the tree's nodes and the grid stay as they are.
        /// </summary>
        private void HandleSelectedDrawingsChanged()
        {
            UpdateCurrentViewSelectedDrawings();
        }

        /// <summary>
        /// Forces a repaint so OnGridViewRecords_RowCellStyle reapplies the status colours from the
        /// current settings.
        /// </summary>
        private void HandleNPOColorChanged()
        {
            gridControlRecords.Invalidate();
        }

        #endregion

        #region Update Control Contents
        /// <summary>
        /// Shows the controller's part type in the radio group and enables each choice only if that
        /// part type is available. Setting SelectedIndex raises SelectedIndexChanged, but the
        /// handler writes back only when the type differs, and here it is read from the controller.
        /// Without a valid project, both choices are disabled.
        /// </summary>
        private void UpdateActivePartType()
        {
            if (_controller.IsActiveProjectValid)
            {
                _pidClassesRadioBtn.Enabled = _p3dClassesRadioBtn.Enabled = true;

                var partType = _controller.ActiveProjectPartType;
                // Any part type other than PnId selects index 1, the P3D choice.
                radioGroupParts.SelectedIndex = (partType == ProjectPartType.PnId) ? 0 : 1;

                _pidClassesRadioBtn.Enabled = _controller.IsPartTypeAvailable(ProjectPartType.PnId);
                _p3dClassesRadioBtn.Enabled = _controller.IsPartTypeAvailable(ProjectPartType.Piping);
            }
            else
            {
                _pidClassesRadioBtn.Enabled = _p3dClassesRadioBtn.Enabled = false;
            }
        }

        /// <summary>
        /// Refills the combo with the ViewHandler objects themselves, so SelectedItem can be
        /// compared with the controller's ActiveDataView. A null list leaves the combo empty.
        /// </summary>
        private void UpdateDataViews()
        {
            List<ViewHandler> dataViews = _controller.DataViews;
            comboBoxEditViews.Properties.Items.Clear();

            if (dataViews != null)
            {
                foreach (var viewHandler in dataViews)
                {
                    comboBoxEditViews.Properties.Items.Add(viewHandler);
                }
            }
        }

        /// <summary>
        /// Selects the controller's active view in the combo, then resyncs drawing check marks and
        /// rebuilds the node tree for that view. A null view clears the combo and empties the tree.
        /// A view missing from the combo items throws ArgumentException, so UpdateDataViews must
        /// run first.
        /// </summary>
        private void UpdateActiveDataView()
        {
            ViewHandler newView = _controller.ActiveDataView;
            if (newView == null)
            {
                comboBoxEditViews.SelectedItem = null;
            }
            else if (comboBoxEditViews.Properties.Items.Contains(newView))
            {
                comboBoxEditViews.SelectedItem = newView;
            }
            else
            {
                throw new ArgumentException("Invalid data view");
            }

            UpdateCurrentViewSelectedDrawings();
            PopulateDataViewTree(newView);
        }

        /// <summary>
        /// Mirrors the part model's SelectedDrawings as check marks. Checkboxes are hidden when
        /// there is no view or the view has project scope. Nothing happens without a part model.
        /// The flag is raised first and reset in finally, so the AfterCheckNode events from these
        /// changes are ignored even if an exception occurs.
        /// </summary>
        private void UpdateCurrentViewSelectedDrawings()
        {
            var ppm = _controller.ActiveProjectPartModel;
            if (ppm == null)
            {
                return;
            }

            ViewHandler newView = _controller.ActiveDataView;
            try
            {
                _updatingSelectedDrawings = true;

                if (newView == null)
                {
                    _treeListDrawings.OptionsView.ShowCheckBoxes = false;
                }
                else
                {
                    _treeListDrawings.OptionsView.ShowCheckBoxes = !newView.IsProjectScope;
                }

                _treeListDrawings.BeginUpdate();
                // Clears every mark first, so drawings that are no longer selected lose their
                // check.
                CheckDwgTreeNodes(null, false);

                foreach (var selectedDrawing in ppm.SelectedDrawings)
                {
                    var node = UIUtils.FindProjectItemTreeNode(_treeListDrawings, null, selectedDrawing);
                    if (node != null)
                    {
                        node.Checked = true;
                        // Propagates upward, so a folder whose children are all selected shows as
                        // checked too.
                        UpdateParentNodeCheckState(node);
                    }
                }
            }
            finally
            {
                _treeListDrawings.EndUpdate();
                _updatingSelectedDrawings = false;
            }
        }

        /// <summary>
        /// Copies a node's check state to its parent only when every sibling has the same state,
        /// then repeats one level up. Example: folder F holds A and B, with all marks cleared.
        /// Checking A leaves F unchanged because B differs. Checking B as well makes all children
        /// true, so F is checked and F's own parent is tested next.
        /// </summary>
        private static void UpdateParentNodeCheckState(TreeListNode node)
        {
            if (node.ParentNode != null)
            {
                bool bCheck = true;
                foreach (TreeListNode childNode in node.ParentNode.Nodes)
                {
                    if (childNode.Checked != node.Checked)
                    {
                        bCheck = false;
                        break;
                    }
                }

                if (bCheck)
                {
                    node.ParentNode.Checked = node.Checked;
                    UpdateParentNodeCheckState(node.ParentNode);
                }
            }
        }

        /// <summary>
        /// Sends a whole-tree selection to the part model. Marks in the tree are not changed here.
        /// Calls made while the flag is raised, or without a part model, are ignored. The menu's
        /// invert item passes check = false, which has no effect once inverse is true.
        /// </summary>
        private void SelectDrawings(bool check, bool inverse)
        {
            if (_controller.ActiveProjectPartModel == null)
            {
                return;
            }

            if (_updatingSelectedDrawings)
            {
                return;
            }

            foreach (TreeListNode node in _treeListDrawings.Nodes)
            {
                CheckNodeRecurse(node, check, inverse);
            }

            return;
        }

        /// <summary>
        /// Which items are passed to the model depends on the ShowAllObjects setting. When it is
        /// set, any project item, including folders, is selected. Otherwise only drawings are. Every
        /// node with children recurses, so the walk covers the whole tree.
        /// </summary>
        private void CheckNodeRecurse(TreeListNode node, bool check, bool inverse)
        {
            if (Manager.Instance.Settings.ViewOptions.ShowAllObjects)
            {
                var item = node.Tag as PnPProjectItem;
                if (item != null)
                {
                    if (inverse)
                    {
                        // In invert mode each node's own mark decides the value. For example, a
                        // checked node is sent false and an unchecked node is sent true.
                        check = !node.Checked;
                    }

                    _controller.ActiveProjectPartModel.SelectDrawing(item, check);
                }
            }
            else
            {
                var dwg = node.Tag as PnPProjectDrawing;
                if (dwg != null)
                {
                    if (inverse)
                    {
                        check = !node.Checked;
                    }

                    _controller.ActiveProjectPartModel.SelectDrawing(dwg, check);
                }
            }

            // Children receive the same flags. In invert mode each child again recomputes check
            // from its own mark, so the parent's flipped value does not carry down.
            if (node.HasChildren)
            {
                foreach (TreeListNode childNode in node.Nodes)
                {
                    CheckNodeRecurse(childNode, check, inverse);
                }
            }
        }

        /// <summary>
        /// Sets the mark on every node below parentNode, depth first. A null parentNode means the
        /// whole tree.
        /// </summary>
        private void CheckDwgTreeNodes(TreeListNode parentNode, bool check)
        {
            var nodes = (parentNode != null) ? parentNode.Nodes : _treeListDrawings.Nodes;

            foreach (TreeListNode node in nodes)
            {
                node.Checked = check;
                CheckDwgTreeNodes(node, check);
            }
        }

        /// <summary>
        /// Rebuilds the drawings tree under a single unlabeled root node. PSM_FILE items get image
        /// 0 and folders get image 1, with their contents loaded recursively. Other item types are
        /// skipped. The tree is then expanded and sorted. Any exception is logged with the tag
        /// [UpdateAvailableDrawings] and rethrown to the UpdateView caller.
        /// </summary>
        private void UpdateDrawings()
        {
            try
            {
                _treeListDrawings.BeginUpdate();
                _treeListDrawings.Nodes.Clear();

                if (_controller.IsActiveProjectValid)
                {
                    List<PnPProjectItem> projectItems = _controller.ProjectItems;
                    if (projectItems != null)
                    {
                        // A single top-level node holds all items, so the folder and drawing nodes
                        // all have a parent.
                        TreeListNode rootNode = _treeListDrawings.AppendNode(null, null);
                        foreach (PnPProjectItem projectItem in projectItems)
                        {
                            var name = _controller.GetProjectItemDisplayName(projectItem);
                            if (projectItem.ItemType == PnPProjectItemType.PSM_FILE)
                            {
                                TreeListNode node = _treeListDrawings.AppendNode(null, rootNode);
                                node[0] = name;
                                node.Tag = projectItem;
                                // Image indexes follow the order in which SetVisualStyle adds the
                                // images: 0 is the drawing image and 1 is the folder image.
                                node.ImageIndex = node.SelectImageIndex = 0;
                            }
                            else if (projectItem.ItemType == PnPProjectItemType.PROJECT_FOLDER)
                            {
                                TreeListNode node = _treeListDrawings.AppendNode(null, rootNode);
                                node[0] = name;
                                node.Tag = projectItem;
                                node.ImageIndex = node.SelectImageIndex = 1;
                                ExploreDwgTreeNode(node);
                            }
                        }
                    }
                }

                _treeListDrawings.EndUpdate();

                if (_treeListDrawings.Nodes.Count > 0)
                {
                    _treeListDrawings.ExpandAll();
                    // Sorts the children of the shared root, and all their descendants, with the
                    // folder-first comparer.
                    _treeListDrawings.Sort(_treeListDrawings.Nodes.FirstNode, new DrawingFolderTreeNodeComparer(), true);
                }
            }
            catch (Exception ex)
            {
                Log.Error("[UpdateAvailableDrawings]", ex);
                throw;
            }
        }

        /// <summary>
        /// Appends a folder's drawings and subfolders under parentNode, recursing into each
        /// subfolder. Display names come from the part model here, while UpdateDrawings asks the
        /// controller for top-level names. Without a part model, or when the node's Tag is not a
        /// PnPProjectFolder, nothing is added.
        /// </summary>
        private void ExploreDwgTreeNode(TreeListNode parentNode)
        {
            if (_controller.ActiveProjectPartModel != null)
            {
                var folder = parentNode.Tag as PnPProjectFolder;
                if (folder != null)
                {
                    foreach (PnPProjectItem item in folder.Children)
                    {
                        var name = _controller.ActiveProjectPartModel.GetProjectItemDisplayName(item);
                        if (item.ItemType == PnPProjectItemType.PSM_FILE)
                        {
                            TreeListNode node = parentNode.TreeList.AppendNode(null ,parentNode);
                            node[0] = name;
                            node.Tag = item;
                            node.ImageIndex = node.SelectImageIndex = 0;
                        }
                        else if (item.ItemType == PnPProjectItemType.PROJECT_FOLDER)
                        {
                            TreeListNode node = parentNode.TreeList.AppendNode(null, parentNode);
                            node[0] = name;
                            node.Tag = item;
                            node.ImageIndex = node.SelectImageIndex = 1;
                            ExploreDwgTreeNode(node);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The refresh button is usable only while a part model exists, since its handler refreshes
        /// that model.
        /// </summary>
        private void UpdateToolbar()
        {
	        barButtonItemRefresh.Enabled = _controller.ActiveProjectPartModel != null;
        }

        /// <summary>
        /// Null nodes sort first, then folders before drawings. All other pairs compare their
        /// first-column text ordinally, which is case-sensitive: "B" (code 66) sorts before "a"
        /// (code 97).
        /// </summary>
        private sealed class DrawingFolderTreeNodeComparer : IComparer<TreeListNode>
        {
            public int Compare(TreeListNode x, TreeListNode y)
            {
                if (x == null && y == null)
                {
                    return 0;
                }

                if (x == null)
                {
                    return -1;
                }

                if (y == null)
                {
                    return 1;
                }

                if (x.Tag is PnPProjectDrawing && y.Tag is PnPProjectFolder)
                {
                    return 1;
                }

                if (y.Tag is PnPProjectDrawing && x.Tag is PnPProjectFolder)
                {
                    return -1;
                }

                return String.CompareOrdinal(x.GetDisplayText(0), y.GetDisplayText(0));
            }
        }

        /// <summary>
        /// Moves the views tree's focus to the controller's ActiveNodeView, but only when the
        /// focused node's tag differs from it. The node is found from the view's path within the
        /// active data view. A null path leaves the focus unchanged. Setting FocusedNode raises
        /// AfterFocusNode, which writes the node's tag back to the controller.
        /// </summary>
        private void UpdateActiveNodeView()
        {
            bool bReload = false;
            var activeNodeView = _controller.ActiveNodeView;

            var focusedNode = treeListViews.FocusedNode;
            if (focusedNode != null)
            {
                if ((focusedNode.Tag as NodeViewTag) != activeNodeView)
                {
                    bReload = true;
                }
            }
            else if (activeNodeView != null)
            {
                bReload = true;
            }

            if (bReload)
            {
                if (activeNodeView == null)
                {
                    treeListViews.FocusedNode = null;
                }
                else
                {
                    StringCollection path = activeNodeView.GetNodePath();
                    if (path != null)
                    {
                        var node = UIUtils.FindTreeNode(_controller.ActiveDataView, treeListViews, path);
                        treeListViews.FocusedNode = node;
                    }
                }
            }
        }

        /// <summary>
        /// Rebinds the grid to the data the active view returns for the focused node. It first
        /// clears the binding, so the equality check below is true only when newDataView is also
        /// null. After binding, it copies captions, applies the hide-empty-columns option and
        /// reapplies the saved layout. Any failure unbinds the grid, shows error dialog 1051 and
        /// logs the exception.
        /// </summary>
        private void UpdateDataGridView()
        {
            try
            {
                DataGridViewCurrentDataSource = null;
                PelberaDataView newDataView = null;

                if (treeListViews.FocusedNode != null)
                {
                    var dataView = _controller.ActiveDataView;
                    if (dataView != null)
                    {
                        newDataView = dataView.GetData(treeListViews.FocusedNode);    
                    }
                }

                if (newDataView == DataGridViewCurrentDataSource)
                {
                    return;
                }
                
                DataGridViewCurrentDataSource = newDataView;
                if (newDataView == null)
                {
                    return;
                }
                var dataTable = newDataView.Table;

                for (var i = 0; i < gridViewRecords.Columns.Count; i++)
                {
                    GridColumn column = gridViewRecords.Columns[i];
                    // Grid column i takes the caption of table column i. This relies on the
                    // columns rebuilt by OnGridControlRecords_DataSourceChanged following the
                    // table's order; an index mismatch lands in the catch block.
                    column.Caption = dataTable.Columns[i].Caption;

                    if (column.FieldName.Equals("PnID"))
                    {
                        // The PnID column gets a hypertext label editor built with the data view's
                        // drawing-number delimiter.
                        new GridViewUtils(FenroNor.AcPlant.DataViews.DataView.DrawingNumberDelimiter).SetRepositoryItemHypertextLabel(column, gridControlRecords);
                    }
                }

                UIUtils.UpdateVisibleColumns(gridViewRecords, Manager.Instance.Settings.ViewOptions.HideEmptyColumns);
                // Runs last, so the saved layout applies to columns that already have their
                // captions and visibility set.
                GridConfig.Restore(_currentGridConfig, gridViewRecords);
            }
            catch (Exception ex)
            {
                DataGridViewCurrentDataSource = null;
                GenericDialog.ShowError(1051, this, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }

        #endregion

        #region Setup Control Styles

        /// <summary>
        /// The drawing image is added before the folder image because UpdateDrawings and
        /// ExploreDwgTreeNode use indexes 0 and 1 for them.
        /// </summary>
        private void SetVisualStyle()
        {
            var imageList = new ImageList();
            imageList.Images.Add(PlantToolsResources.PPM_Tree_DrawingImage);
            imageList.Images.Add(PlantToolsResources.PPM_Tree_FolderImage);

            _treeListDrawings.SelectImageList = imageList;

            //Styles for data set tree view
            treeListViews.RowHeight = 18;

            _treeListDrawings.RowHeight = 18;

            barButtonItemRefresh.ImageOptions.Image = PlantToolsResources.RefreshGreen16x16;
            barButtonItemRefresh.Appearance.BackColor = System.Drawing.Color.Transparent;
            barButtonItemRefresh.Appearance.BackColor2 = System.Drawing.Color.Transparent;
        }

        #endregion

        #region Update Content Utils

        /// <summary>
        /// Builds plain WinForms TreeNode children for a folder with the same rules as the
        /// TreeListNode overload: drawings are added and folders recurse. Names come from the
        /// controller, and no part model is required.
        /// </summary>
        private void ExploreDwgTreeNode(System.Windows.Forms.TreeNode parentNode)
        {
            var folder = parentNode.Tag as PnPProjectFolder;
            if (folder != null)
            {
                foreach (PnPProjectItem item in folder.Children)
                {
                    string name = _controller.GetProjectItemDisplayName(item);

                    if (item.ItemType == PnPProjectItemType.PSM_FILE)
                    {
                        var node = new System.Windows.Forms.TreeNode(name);
                        node.Tag = item;
                        parentNode.Nodes.Add(node);
                    }
                    else if (item.ItemType == PnPProjectItemType.PROJECT_FOLDER)
                    {
                        var node = new System.Windows.Forms.TreeNode(name);
                        node.Tag = item;
                        parentNode.Nodes.Add(node);
                        ExploreDwgTreeNode(node);
                    }
                }
            }
        }

        /// <summary>
        /// Clears the views tree and lets the data view build its root nodes into it. EndUpdate and
        /// ExpandAll sit in finally, so the tree is redrawn even if CreateRootTreeNode throws, and
        /// the exception still propagates. A null view leaves the tree empty.
        /// </summary>
        private void PopulateDataViewTree(ViewHandler dataView)
        {
            try
            {
                treeListViews.BeginUpdate();
                treeListViews.Nodes.Clear();

                if (dataView != null)
                {
                    dataView.CreateRootTreeNode(treeListViews);
                }
            }
            finally
            {
                treeListViews.EndUpdate();
                if (treeListViews.Nodes.Count > 0)
                {
                    treeListViews.ExpandAll();
                }
            }
        }

        #region Initialize and Cleanup

        /// <summary>
        /// Has no setup work; it only records that initialization happened, which lets IsActive =
        /// false save the layout later.
        /// </summary>
        private void Initialize()
        {
            if (_initialized)
            {
                return;
            }

            try
            {
            }
            finally
            {
                _initialized = true;
            }
        }

        /// <summary>
        /// Keeps a snapshot of the grid layout so UpdateDataGridView or the refresh button can
        /// reapply it later.
        /// </summary>
        private void HandleClose()
        {
            _currentGridConfig = GridConfig.Save(gridViewRecords);
        }

        #endregion

        #endregion

        #endregion

        #region Support Methods
        /// <summary>
        /// Rows without a PelberaDataRow are skipped, and each PlantObjectId is returned once, in
        /// selection order. The Contains check makes this quadratic in the number of selected rows.
        /// </summary>
        private List<PlantObjectId> GetSelectedObjectIds()
        {
            var objectIds = new List<PlantObjectId>();
            int[] selectedRows = gridViewRecords.GetSelectedRows();
            for (int index = 0; index < selectedRows.Length; ++index)
            {
                PelberaDataRow dataRow = null;
                var view = gridViewRecords.GetRow(selectedRows[index]) as PelberaRowView;
                if (view != null)
                {
                    dataRow = view.Row;
                }
                
                if (dataRow != null && !objectIds.Contains(dataRow.PlantObjectId))
                {
                    objectIds.Add(dataRow.PlantObjectId);
                }
            }

            return objectIds;
        }
        
        #endregion

        #region Plugin Event Handlers

        /// <summary>
        /// Reacts only to COLORTHEME, compared ordinally; other system variable changes are
        /// ignored.
        /// </summary>
        private void ApplicationOnSystemVariableChanged(Object sender, SystemVariableChangedEventArgs e)
        {
            if (String.Equals(e.Name, ColorThemeVariable))
            {
                UpdateColors();
            }
        }

        /// <summary>
        /// Colours rows by placement status: NonGraphicalNotPlaced objects get Status006Color,
        /// GraphicalNotPlaced objects get Status005Color, and all other rows keep the default.
        /// Handles outside 0..RowCount-1, such as the negative handles of group rows, are skipped,
        /// as are calls with no part model or no bound data.
        /// </summary>
        private void OnGridViewRecords_RowCellStyle(Object sender, RowCellStyleEventArgs e)
        {
            if (_controller.ActiveProjectPartModel == null)
            {
                return;
            }

            if (e.RowHandle < 0 || e.RowHandle >= gridViewRecords.RowCount)
            {
                return;
            }

            var dataTable = DataGridViewCurrentDataSource;
            if (dataTable == null)
            {
                return;
            }

            // The row is resolved through the grid, so sorting and filtering map to the right row.
            var dataRow = ((PelberaRowView)gridViewRecords.GetRow(e.RowHandle)).Row;

            if (dataRow.PlantObjectType == PlantObjectType.NonGraphicalNotPlaced)
            {
                // The setting holds a packed ARGB integer, so FromArgb(int) turns it directly into
                // a colour.
                e.Appearance.ForeColor = System.Drawing.Color.FromArgb(Manager.Instance.Settings.ColorSettings.Status006Color);
                return;
            }

            if (dataRow.PlantObjectType == PlantObjectType.GraphicalNotPlaced)
            {
                e.Appearance.ForeColor = System.Drawing.Color.FromArgb(Manager.Instance.Settings.ColorSettings.Status005Color);
            }
        }

        private void OnGridViewRecords_CustomColumnDisplayText(Object sender, CustomColumnDisplayTextEventArgs e)
        {
        }
        #endregion

        #region Event handling

        #region Grid Control Event Handles
        /// <summary>
        /// Adds a Place Object item to the row-cell context menu. The item is always added, but it
        /// is enabled only when a part model exists, no insert is pending and the first selected
        /// object is graphical but not placed. Only that first object is placed. The ids are
        /// captured when the menu opens. Placement errors show dialog 1277 for PDMException and
        /// 1278 for anything else. Errors while building the menu are logged and rethrown.
        /// </summary>
        private void OnGridViewRecords_PopupMenuShowing(Object sender, DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventArgs e)
        {
            try
            {
                if (e.HitInfo.InRowCell && e.Menu != null)
                {
                    bool bEnabled = false;
                    List<PlantObjectId> objectIds = GetSelectedObjectIds();
                    if (objectIds != null && objectIds.Count > 0 && _controller.ActiveProjectPartModel != null && !_controller.ActiveProjectPartModel.IsPendingInsertOperation)
                    {
                        if (objectIds[0].IsGraphicalNotPlaced)
                        {
                            bEnabled = true;
                        }
                    }

                    var menuItem = new DXMenuItem(PlantToolsResources.GNPO_ContextMenu_PlaceObject) { Enabled = bEnabled };
                    menuItem.Click += delegate
                    {
                        try
                        {
                            _controller.ActiveProjectPartModel.PlaceObject(objectIds[0]);
                        }
                        catch (PDMException ex)
                        {
                            GenericDialog.ShowError(1277, this, PlantToolsResources.ErrorText, ex.Message, ex);
                            Log.Error(ex.Message, ex);
                        }
                        catch (Exception ex)
                        {
                            GenericDialog.ShowError(1278, this, PlantToolsResources.ErrorText, ex.Message, ex);
                            Log.Error(ex.Message, ex);
                        }
                    };
                    e.Menu.Items.Add(menuItem);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Saves the grid layout before refreshing the part model and reapplies it afterwards, so
        /// sorting, column widths and similar settings survive the refresh.
        /// </summary>
        private void OnBarButtonItemRefresh_ItemClick(Object sender, ItemClickEventArgs e)
        {
            _currentGridConfig = GridConfig.Save(gridViewRecords);

            if (_controller.ActiveProjectPartModel != null)
            {
                _controller.ActiveProjectPartModel.RefreshData();
            }

            GridConfig.Restore(_currentGridConfig, gridViewRecords);
        }
        #endregion

        #region Tree Control Event Handlers

        /// <summary>
        /// Adds Select All, Deselect All and Invert Selection items only while checkboxes are
        /// shown, which is when the active view is not project-scoped. BeginGroup puts a separator
        /// above the first of the three.
        /// </summary>
        private void OnTreeListDrawingsPopupMenuShowing(Object sender, DevExpress.XtraTreeList.PopupMenuShowingEventArgs e)
        {
            if (e.Menu == null)
            {
                return;
            }

            if (!_treeListDrawings.OptionsView.ShowCheckBoxes)
            {
                return;
            }

            //Show/hide Check/ubcheck All
            var selectAllItem = new DXMenuItem(PlantToolsResources.DrawingsTreeView_ContextMenu_SelectAll) { BeginGroup = true };
            selectAllItem.Click += delegate
            {
                SelectDrawings(true, false);
            };
            var deSelectAllItem = new DXMenuItem(PlantToolsResources.DrawingsTreeView_ContextMenu_DeSelectAll);
            deSelectAllItem.Click += delegate
            {
                SelectDrawings(false, false);
            };
            var invertSelectAllitem = new DXMenuItem(PlantToolsResources.DrawingsTreeView_ContextMenu_InvertSelection);
            invertSelectAllitem.Click += delegate
            {
                SelectDrawings(false, true);
            };

            e.Menu.Items.Add(selectAllItem);
            e.Menu.Items.Add(deSelectAllItem);
            e.Menu.Items.Add(invertSelectAllitem);
        }

        /// <summary>
        /// Sends a user check change to the part model and unbinds the grid. A node outside the
        /// tree's selection is sent alone. If it is part of the selection, every selected node gets
        /// its state. Any PnPProjectItem is sent, including folders, whatever the ShowAllObjects
        /// setting. Check changes made in code are ignored through the flag.
        /// </summary>
        private void OnTreeListDrawings_AfterCheckNode(Object sender, NodeEventArgs e)
        {
            if (_controller.ActiveProjectPartModel == null)
            {
                return;
            }

            if (_updatingSelectedDrawings)
            {
                return;
            }

            DataGridViewCurrentDataSource = null;

            // Get the List of Selected Nodes
            var checkedNodes = new List<TreeListNode>();
            for (int i = 0; i < _treeListDrawings.Selection.Count; i++)
            {
                TreeListNode node = _treeListDrawings.Selection[i];
                checkedNodes.Add(node);
            }

            if (!checkedNodes.Contains(e.Node))  // Not part of multiselection, or multiselection not available
            {
                var item = e.Node.Tag as PnPProjectItem;
                if (item != null)
                {
                    _controller.ActiveProjectPartModel.SelectDrawing(item, e.Node.Checked);
                }
            }
            else  // Use Multiselection
            {
                // Example: with three nodes selected, checking one of them sets and sends true for
                // all three.
                bool bCheck = e.Node.Checked;
                foreach (TreeListNode node in checkedNodes)
                {
                    node.Checked = bCheck;
                    var item = node.Tag as PnPProjectItem;
                    if (item != null)
                    {
                        _controller.ActiveProjectPartModel.SelectDrawing(item, bCheck);
                    }
                }
             }
        }

        /// <summary>
        /// Sends the newly focused node's tag to the controller as the active node view. A tag that
        /// is not a NodeViewTag is sent as null. Errors show dialog 1052 and are logged.
        /// </summary>
        private void OnTreeListViews_AfterFocusNode(Object sender, NodeEventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                var tag = e.Node.Tag as NodeViewTag;
                _controller.ActiveNodeView = tag;
                Cursor.Current = Cursors.Default;
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(1052, this, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Before a node opens, asks the active data view to explore each of its children.
        /// </summary>
        private void OnTreeListViews_BeforeExpand(Object sender, BeforeExpandEventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            foreach (TreeListNode childNode in e.Node.Nodes)
            {
                _controller.ActiveDataView.ExploreNode(childNode);
            }

            Cursor.Current = Cursors.Default;
        }
        #endregion

        #region Combo Box handling
        /// <summary>
        /// Writes the picked ViewHandler to the controller, or null when nothing is selected.
        /// Errors show dialog 1053 and are logged.
        /// </summary>
        private void OnComboBoxEditViews_SelectedValueChanged(Object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                _controller.ActiveDataView = comboBoxEditViews.SelectedItem as ViewHandler;
                Cursor.Current = Cursors.Default;
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(1053, this, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }
        #endregion

        #region Radio Group
        /// <summary>
        /// Maps index 0 to PnId and any other index to Piping. It writes only on a real change, so
        /// setting the index from UpdateActivePartType does not write back to the controller.
        /// </summary>
        private void OnRadioGroupParts_SelectedIndexChanged(Object sender, EventArgs e)
        {
            ProjectPartType receivedPartType = radioGroupParts.SelectedIndex == 0 ? ProjectPartType.PnId : ProjectPartType.Piping;

            if (_controller.ActiveProjectPartType != receivedPartType)
            {
                _controller.ActiveProjectPartType = receivedPartType;
            }
        }
        #endregion
        #endregion
        /// <summary>
        /// Wired in InitializeComponent: each time the grid's data source changes, every view
        /// regenerates its columns from the new source, which gives UpdateDataGridView one column
        /// per table column.
        /// </summary>
        private void OnGridControlRecords_DataSourceChanged(object sender, System.EventArgs e)
        {
            foreach (GridView item in (sender as GridControl).Views)
            {
                item.PopulateColumns();
            }
        }

        #region Designer

        /// <summary>
        /// Disposing the components container also disposes barManager1, which InitializeComponent
        /// creates with that container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The root layout holds a split container. The left side is split
        /// again: the part radio group, view combo and views tree on top, and the drawings tree
        /// below. The right side holds a standalone toolbar with the refresh button above a
        /// non-editable records grid with an always-visible find panel. The radio items are created
        /// in P&amp;ID, P3D order, which sets the index mapping used elsewhere.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            layoutControl1 = new LayoutControl();
            splitContainerControl1 = new SplitContainerControl();
            layoutControl2 = new LayoutControl();
            splitContainerControl2 = new SplitContainerControl();
            layoutControl3 = new LayoutControl();
            treeListViews = new TreeList();
            treeListColumn1 = new TreeListColumn();
            comboBoxEditViews = new ComboBoxEdit();
            radioGroupParts = new RadioGroup();
            layoutControlGroup2 = new LayoutControlGroup();
            layoutControlItemParts = new LayoutControlItem();
            layoutControlItem3 = new LayoutControlItem();
            layoutControlItem4 = new LayoutControlItem();
            layoutControl4 = new LayoutControl();
            _treeListDrawings = new TreeList();
            treeListColumn2 = new TreeListColumn();
            layoutControlGroup3 = new LayoutControlGroup();
            layoutControlItemDrawings = new LayoutControlItem();
            layoutControlGroup1 = new LayoutControlGroup();
            layoutControlItem2 = new LayoutControlItem();
            layoutControl5 = new LayoutControl();
            standaloneBarDockControl1 = new StandaloneBarDockControl();
            barManager1 = new BarManager(components);
            bar1 = new Bar();
            barButtonItemRefresh = new BarButtonItem();
            barDockControlTop = new BarDockControl();
            barDockControlBottom = new BarDockControl();
            barDockControlLeft = new BarDockControl();
            barDockControlRight = new BarDockControl();
            gridControlRecords = new GridControl();
            gridViewRecords = new GridView();
            layoutControlGroup4 = new LayoutControlGroup();
            layoutControlItem5 = new LayoutControlItem();
            layoutControlItem6 = new LayoutControlItem();
            Root = new LayoutControlGroup();
            layoutControlItem1 = new LayoutControlItem();
            ((ISupportInitialize)layoutControl1).BeginInit();
            layoutControl1.SuspendLayout();
            ((ISupportInitialize)splitContainerControl1).BeginInit();
            ((ISupportInitialize)splitContainerControl1.Panel1).BeginInit();
            splitContainerControl1.Panel1.SuspendLayout();
            ((ISupportInitialize)splitContainerControl1.Panel2).BeginInit();
            splitContainerControl1.Panel2.SuspendLayout();
            splitContainerControl1.SuspendLayout();
            ((ISupportInitialize)layoutControl2).BeginInit();
            layoutControl2.SuspendLayout();
            ((ISupportInitialize)splitContainerControl2).BeginInit();
            ((ISupportInitialize)splitContainerControl2.Panel1).BeginInit();
            splitContainerControl2.Panel1.SuspendLayout();
            ((ISupportInitialize)splitContainerControl2.Panel2).BeginInit();
            splitContainerControl2.Panel2.SuspendLayout();
            splitContainerControl2.SuspendLayout();
            ((ISupportInitialize)layoutControl3).BeginInit();
            layoutControl3.SuspendLayout();
            ((ISupportInitialize)treeListViews).BeginInit();
            ((ISupportInitialize)comboBoxEditViews.Properties).BeginInit();
            ((ISupportInitialize)radioGroupParts.Properties).BeginInit();
            ((ISupportInitialize)layoutControlGroup2).BeginInit();
            ((ISupportInitialize)layoutControlItemParts).BeginInit();
            ((ISupportInitialize)layoutControlItem3).BeginInit();
            ((ISupportInitialize)layoutControlItem4).BeginInit();
            ((ISupportInitialize)layoutControl4).BeginInit();
            layoutControl4.SuspendLayout();
            ((ISupportInitialize)_treeListDrawings).BeginInit();
            ((ISupportInitialize)layoutControlGroup3).BeginInit();
            ((ISupportInitialize)layoutControlItemDrawings).BeginInit();
            ((ISupportInitialize)layoutControlGroup1).BeginInit();
            ((ISupportInitialize)layoutControlItem2).BeginInit();
            ((ISupportInitialize)layoutControl5).BeginInit();
            layoutControl5.SuspendLayout();
            ((ISupportInitialize)barManager1).BeginInit();
            ((ISupportInitialize)gridControlRecords).BeginInit();
            ((ISupportInitialize)gridViewRecords).BeginInit();
            ((ISupportInitialize)layoutControlGroup4).BeginInit();
            ((ISupportInitialize)layoutControlItem5).BeginInit();
            ((ISupportInitialize)layoutControlItem6).BeginInit();
            ((ISupportInitialize)Root).BeginInit();
            ((ISupportInitialize)layoutControlItem1).BeginInit();
            SuspendLayout();
            // 
            // layoutControl1
            // 
            layoutControl1.AllowCustomization = false;
            layoutControl1.Controls.Add(splitContainerControl1);
            layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            layoutControl1.Location = new System.Drawing.Point(0, 0);
            layoutControl1.Name = "layoutControl1";
            layoutControl1.Root = Root;
            layoutControl1.Size = new System.Drawing.Size(956, 700);
            layoutControl1.TabIndex = 1;
            layoutControl1.Text = "layoutControl1";
            // 
            // splitContainerControl1
            // 
            splitContainerControl1.Location = new System.Drawing.Point(7, 7);
            splitContainerControl1.Name = "splitContainerControl1";
            splitContainerControl1.Panel1.Controls.Add(layoutControl2);
            splitContainerControl1.Panel1.Text = "Panel1";
            splitContainerControl1.Panel2.Controls.Add(layoutControl5);
            splitContainerControl1.Panel2.Text = "Panel2";
            splitContainerControl1.Size = new System.Drawing.Size(942, 686);
            splitContainerControl1.SplitterPosition = 245;
            splitContainerControl1.TabIndex = 4;
            // 
            // layoutControl2
            // 
            layoutControl2.Controls.Add(splitContainerControl2);
            layoutControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            layoutControl2.Location = new System.Drawing.Point(0, 0);
            layoutControl2.Name = "layoutControl2";
            layoutControl2.Root = layoutControlGroup1;
            layoutControl2.Size = new System.Drawing.Size(245, 686);
            layoutControl2.TabIndex = 0;
            layoutControl2.Text = "layoutControl2";
            // 
            // splitContainerControl2
            // 
            splitContainerControl2.Horizontal = false;
            splitContainerControl2.Location = new System.Drawing.Point(2, 2);
            splitContainerControl2.Name = "splitContainerControl2";
            splitContainerControl2.Panel1.Controls.Add(layoutControl3);
            splitContainerControl2.Panel1.Text = "Panel1";
            splitContainerControl2.Panel2.Controls.Add(layoutControl4);
            splitContainerControl2.Panel2.Text = "Panel2";
            splitContainerControl2.Size = new System.Drawing.Size(241, 682);
            splitContainerControl2.SplitterPosition = 385;
            splitContainerControl2.TabIndex = 4;
            // 
            // layoutControl3
            // 
            layoutControl3.Controls.Add(treeListViews);
            layoutControl3.Controls.Add(comboBoxEditViews);
            layoutControl3.Controls.Add(radioGroupParts);
            layoutControl3.Dock = System.Windows.Forms.DockStyle.Fill;
            layoutControl3.Location = new System.Drawing.Point(0, 0);
            layoutControl3.Name = "layoutControl3";
            layoutControl3.Root = layoutControlGroup2;
            layoutControl3.Size = new System.Drawing.Size(241, 385);
            layoutControl3.TabIndex = 0;
            layoutControl3.Text = "layoutControl3";
            // 
            // treeListViews
            // 
            treeListViews.Columns.AddRange(new TreeListColumn[] { treeListColumn1 });
            treeListViews.Location = new System.Drawing.Point(2, 83);
            treeListViews.Name = "treeListViews";
            treeListViews.OptionsBehavior.Editable = false;
            treeListViews.Size = new System.Drawing.Size(237, 300);
            treeListViews.TabIndex = 6;
            treeListViews.ViewStyle = TreeListViewStyle.TreeList;
            // 
            // treeListColumn1
            // 
            treeListColumn1.Caption = "treeListColumn1";
            treeListColumn1.FieldName = "treeListColumn1";
            treeListColumn1.Name = "treeListColumn1";
            treeListColumn1.Visible = true;
            treeListColumn1.VisibleIndex = 0;
            // 
            // comboBoxEditViews
            // 
            comboBoxEditViews.Location = new System.Drawing.Point(2, 59);
            comboBoxEditViews.Name = "comboBoxEditViews";
            comboBoxEditViews.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            comboBoxEditViews.Size = new System.Drawing.Size(237, 20);
            comboBoxEditViews.StyleController = layoutControl3;
            comboBoxEditViews.TabIndex = 5;
            // 
            // radioGroupParts
            // 
            radioGroupParts.Location = new System.Drawing.Point(2, 18);
            radioGroupParts.Name = "radioGroupParts";
            radioGroupParts.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            radioGroupParts.Properties.Appearance.Options.UseBackColor = true;
            radioGroupParts.Properties.BorderStyle = BorderStyles.NoBorder;
            radioGroupParts.Properties.Columns = 2;
            radioGroupParts.Properties.Items.AddRange(new RadioGroupItem[]
            {
                new RadioGroupItem(null, "P&ID"),
                new RadioGroupItem(null, "P3D")
            });
            radioGroupParts.Size = new System.Drawing.Size(237, 37);
            radioGroupParts.StyleController = layoutControl3;
            radioGroupParts.TabIndex = 4;
            // 
            // layoutControlGroup2
            // 
            layoutControlGroup2.EnableIndentsWithoutBorders = DefaultBoolean.True;
            layoutControlGroup2.GroupBordersVisible = false;
            layoutControlGroup2.Items.AddRange(new BaseLayoutItem[] { layoutControlItemParts, layoutControlItem3, layoutControlItem4 });
            layoutControlGroup2.Name = "layoutControlGroup2";
            layoutControlGroup2.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            layoutControlGroup2.Size = new System.Drawing.Size(241, 385);
            layoutControlGroup2.TextVisible = false;
            // 
            // layoutControlItemParts
            // 
            layoutControlItemParts.AppearanceItemCaption.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            layoutControlItemParts.AppearanceItemCaption.Options.UseFont = true;
            layoutControlItemParts.Control = radioGroupParts;
            layoutControlItemParts.Location = new System.Drawing.Point(0, 0);
            layoutControlItemParts.MaxSize = new System.Drawing.Size(0, 57);
            layoutControlItemParts.MinSize = new System.Drawing.Size(116, 57);
            layoutControlItemParts.Name = "layoutControlItemParts";
            layoutControlItemParts.Size = new System.Drawing.Size(241, 57);
            layoutControlItemParts.SizeConstraintsType = SizeConstraintsType.Custom;
            layoutControlItemParts.Text = "Views";
            layoutControlItemParts.TextLocation = DevExpress.XtraLayout.Utils.Locations.Top;
            layoutControlItemParts.TextSize = new System.Drawing.Size(32, 13);
            // 
            // layoutControlItem3
            // 
            layoutControlItem3.Control = comboBoxEditViews;
            layoutControlItem3.Location = new System.Drawing.Point(0, 57);
            layoutControlItem3.MaxSize = new System.Drawing.Size(0, 24);
            layoutControlItem3.MinSize = new System.Drawing.Size(54, 24);
            layoutControlItem3.Name = "layoutControlItem3";
            layoutControlItem3.Size = new System.Drawing.Size(241, 24);
            layoutControlItem3.SizeConstraintsType = SizeConstraintsType.Custom;
            layoutControlItem3.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItem3.TextVisible = false;
            // 
            // layoutControlItem4
            // 
            layoutControlItem4.Control = treeListViews;
            layoutControlItem4.Location = new System.Drawing.Point(0, 81);
            layoutControlItem4.MinSize = new System.Drawing.Size(104, 24);
            layoutControlItem4.Name = "layoutControlItem4";
            layoutControlItem4.Size = new System.Drawing.Size(241, 304);
            layoutControlItem4.SizeConstraintsType = SizeConstraintsType.Custom;
            layoutControlItem4.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItem4.TextVisible = false;
            // 
            // layoutControl4
            // 
            layoutControl4.Controls.Add(_treeListDrawings);
            layoutControl4.Dock = System.Windows.Forms.DockStyle.Fill;
            layoutControl4.Location = new System.Drawing.Point(0, 0);
            layoutControl4.Name = "layoutControl4";
            layoutControl4.Root = layoutControlGroup3;
            layoutControl4.Size = new System.Drawing.Size(241, 287);
            layoutControl4.TabIndex = 0;
            layoutControl4.Text = "layoutControl4";
            // 
            // _treeListDrawings
            // 
            _treeListDrawings.Columns.AddRange(new TreeListColumn[] { treeListColumn2 });
            _treeListDrawings.Location = new System.Drawing.Point(2, 18);
            _treeListDrawings.Name = "_treeListDrawings";
            _treeListDrawings.OptionsBehavior.Editable = false;
            _treeListDrawings.Size = new System.Drawing.Size(237, 269);
            _treeListDrawings.TabIndex = 4;
            _treeListDrawings.ViewStyle = TreeListViewStyle.TreeList;
            // 
            // treeListColumn2
            // 
            treeListColumn2.Caption = "treeListColumn2";
            treeListColumn2.FieldName = "treeListColumn2";
            treeListColumn2.Name = "treeListColumn2";
            treeListColumn2.Visible = true;
            treeListColumn2.VisibleIndex = 0;
            // 
            // layoutControlGroup3
            // 
            layoutControlGroup3.EnableIndentsWithoutBorders = DefaultBoolean.True;
            layoutControlGroup3.GroupBordersVisible = false;
            layoutControlGroup3.Items.AddRange(new BaseLayoutItem[] { layoutControlItemDrawings });
            layoutControlGroup3.Name = "layoutControlGroup3";
            layoutControlGroup3.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            layoutControlGroup3.Size = new System.Drawing.Size(241, 287);
            layoutControlGroup3.TextVisible = false;
            // 
            // layoutControlItemDrawings
            // 
            layoutControlItemDrawings.AppearanceItemCaption.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            layoutControlItemDrawings.AppearanceItemCaption.Options.UseFont = true;
            layoutControlItemDrawings.Control = _treeListDrawings;
            layoutControlItemDrawings.Location = new System.Drawing.Point(0, 0);
            layoutControlItemDrawings.Name = "layoutControlItemDrawings";
            layoutControlItemDrawings.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 2, 0);
            layoutControlItemDrawings.Size = new System.Drawing.Size(241, 287);
            layoutControlItemDrawings.Text = "Drawings";
            layoutControlItemDrawings.TextLocation = DevExpress.XtraLayout.Utils.Locations.Top;
            layoutControlItemDrawings.TextSize = new System.Drawing.Size(52, 13);
            // 
            // layoutControlGroup1
            // 
            layoutControlGroup1.EnableIndentsWithoutBorders = DefaultBoolean.True;
            layoutControlGroup1.GroupBordersVisible = false;
            layoutControlGroup1.Items.AddRange(new BaseLayoutItem[] { layoutControlItem2 });
            layoutControlGroup1.Name = "layoutControlGroup1";
            layoutControlGroup1.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            layoutControlGroup1.Size = new System.Drawing.Size(245, 686);
            layoutControlGroup1.TextVisible = false;
            // 
            // layoutControlItem2
            // 
            layoutControlItem2.Control = splitContainerControl2;
            layoutControlItem2.Location = new System.Drawing.Point(0, 0);
            layoutControlItem2.Name = "layoutControlItem2";
            layoutControlItem2.Size = new System.Drawing.Size(245, 686);
            layoutControlItem2.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItem2.TextVisible = false;
            // 
            // layoutControl5
            // 
            layoutControl5.Controls.Add(standaloneBarDockControl1);
            layoutControl5.Controls.Add(gridControlRecords);
            layoutControl5.Dock = System.Windows.Forms.DockStyle.Fill;
            layoutControl5.Location = new System.Drawing.Point(0, 0);
            layoutControl5.Name = "layoutControl5";
            layoutControl5.Root = layoutControlGroup4;
            layoutControl5.Size = new System.Drawing.Size(687, 686);
            layoutControl5.TabIndex = 0;
            layoutControl5.Text = "layoutControl5";
            // 
            // standaloneBarDockControl1
            // 
            standaloneBarDockControl1.CausesValidation = false;
            standaloneBarDockControl1.Location = new System.Drawing.Point(2, 2);
            standaloneBarDockControl1.Manager = barManager1;
            standaloneBarDockControl1.Name = "standaloneBarDockControl1";
            standaloneBarDockControl1.Size = new System.Drawing.Size(71, 20);
            standaloneBarDockControl1.Text = "standaloneBarDockControl1";
            // 
            // barManager1
            // 
            barManager1.Bars.AddRange(new Bar[] { bar1 });
            barManager1.DockControls.Add(barDockControlTop);
            barManager1.DockControls.Add(barDockControlBottom);
            barManager1.DockControls.Add(barDockControlLeft);
            barManager1.DockControls.Add(barDockControlRight);
            barManager1.DockControls.Add(standaloneBarDockControl1);
            barManager1.Form = this;
            barManager1.Items.AddRange(new BarItem[] { barButtonItemRefresh });
            barManager1.MaxItemId = 1;
            // 
            // bar1
            // 
            bar1.BarName = "Tools";
            bar1.DockCol = 0;
            bar1.DockRow = 0;
            bar1.DockStyle = BarDockStyle.Standalone;
            bar1.FloatLocation = new System.Drawing.Point(890, 184);
            bar1.LinksPersistInfo.AddRange(new LinkPersistInfo[]
            {
                new LinkPersistInfo(BarLinkUserDefines.None, barButtonItemRefresh, "", false, false, true, 0)
            });
            bar1.OptionsBar.AllowQuickCustomization = false;
            bar1.OptionsBar.DisableCustomization = true;
            bar1.OptionsBar.DrawBorder = false;
            bar1.OptionsBar.DrawDragBorder = false;
            bar1.StandaloneBarDockControl = standaloneBarDockControl1;
            bar1.Text = "Tools";
            // 
            // barButtonItemRefresh
            // 
            barButtonItemRefresh.Caption = "Refresh";
            barButtonItemRefresh.Id = 0;
            barButtonItemRefresh.Name = "barButtonItemRefresh";
            // 
            // barDockControlTop
            // 
            barDockControlTop.CausesValidation = false;
            barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            barDockControlTop.Location = new System.Drawing.Point(0, 0);
            barDockControlTop.Manager = barManager1;
            barDockControlTop.Size = new System.Drawing.Size(956, 0);
            // 
            // barDockControlBottom
            // 
            barDockControlBottom.CausesValidation = false;
            barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            barDockControlBottom.Location = new System.Drawing.Point(0, 700);
            barDockControlBottom.Manager = barManager1;
            barDockControlBottom.Size = new System.Drawing.Size(956, 0);
            // 
            // barDockControlLeft
            // 
            barDockControlLeft.CausesValidation = false;
            barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            barDockControlLeft.Manager = barManager1;
            barDockControlLeft.Size = new System.Drawing.Size(0, 700);
            // 
            // barDockControlRight
            // 
            barDockControlRight.CausesValidation = false;
            barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            barDockControlRight.Location = new System.Drawing.Point(956, 0);
            barDockControlRight.Manager = barManager1;
            barDockControlRight.Size = new System.Drawing.Size(0, 700);
            // 
            // gridControlRecords
            // 
            gridControlRecords.EmbeddedNavigator.Buttons.Append.Visible = false;
            gridControlRecords.EmbeddedNavigator.Buttons.CancelEdit.Visible = false;
            gridControlRecords.EmbeddedNavigator.Buttons.Edit.Visible = false;
            gridControlRecords.EmbeddedNavigator.Buttons.EndEdit.Visible = false;
            gridControlRecords.EmbeddedNavigator.Buttons.Remove.Visible = false;
            gridControlRecords.Location = new System.Drawing.Point(2, 26);
            gridControlRecords.MainView = gridViewRecords;
            gridControlRecords.Name = "gridControlRecords";
            gridControlRecords.Size = new System.Drawing.Size(683, 658);
            gridControlRecords.TabIndex = 4;
            gridControlRecords.UseEmbeddedNavigator = true;
            gridControlRecords.ViewCollection.AddRange(new BaseView[] { gridViewRecords });
            gridControlRecords.DataSourceChanged += OnGridControlRecords_DataSourceChanged;
            // 
            // gridViewRecords
            // 
            gridViewRecords.GridControl = gridControlRecords;
            gridViewRecords.Name = "gridViewRecords";
            gridViewRecords.OptionsBehavior.AllowAddRows = DefaultBoolean.False;
            gridViewRecords.OptionsBehavior.AllowDeleteRows = DefaultBoolean.False;
            gridViewRecords.OptionsBehavior.Editable = false;
            gridViewRecords.OptionsFind.AlwaysVisible = true;
            gridViewRecords.OptionsView.ColumnAutoWidth = false;
            // 
            // layoutControlGroup4
            // 
            layoutControlGroup4.EnableIndentsWithoutBorders = DefaultBoolean.True;
            layoutControlGroup4.GroupBordersVisible = false;
            layoutControlGroup4.Items.AddRange(new BaseLayoutItem[] { layoutControlItem5, layoutControlItem6 });
            layoutControlGroup4.Name = "layoutControlGroup4";
            layoutControlGroup4.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            layoutControlGroup4.Size = new System.Drawing.Size(687, 686);
            layoutControlGroup4.TextVisible = false;
            // 
            // layoutControlItem5
            // 
            layoutControlItem5.Control = gridControlRecords;
            layoutControlItem5.Location = new System.Drawing.Point(0, 24);
            layoutControlItem5.Name = "layoutControlItem5";
            layoutControlItem5.Size = new System.Drawing.Size(687, 662);
            layoutControlItem5.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItem5.TextVisible = false;
            // 
            // layoutControlItem6
            // 
            layoutControlItem6.Control = standaloneBarDockControl1;
            layoutControlItem6.Location = new System.Drawing.Point(0, 0);
            layoutControlItem6.Name = "layoutControlItem6";
            layoutControlItem6.OptionsCustomization.AllowDrag = ItemDragDropMode.Disable;
            layoutControlItem6.OptionsCustomization.AllowDrop = ItemDragDropMode.Disable;
            layoutControlItem6.Size = new System.Drawing.Size(687, 24);
            layoutControlItem6.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItem6.TextVisible = false;
            // 
            // Root
            // 
            Root.EnableIndentsWithoutBorders = DefaultBoolean.True;
            Root.GroupBordersVisible = false;
            Root.Items.AddRange(new BaseLayoutItem[] { layoutControlItem1 });
            Root.Name = "Root";
            Root.Padding = new DevExpress.XtraLayout.Utils.Padding(5, 5, 5, 5);
            Root.Size = new System.Drawing.Size(956, 700);
            Root.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            layoutControlItem1.Control = splitContainerControl1;
            layoutControlItem1.Location = new System.Drawing.Point(0, 0);
            layoutControlItem1.Name = "layoutControlItem1";
            layoutControlItem1.Size = new System.Drawing.Size(946, 690);
            layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            layoutControlItem1.TextVisible = false;
            // 
            // GNPOView
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(layoutControl1);
            Controls.Add(barDockControlLeft);
            Controls.Add(barDockControlRight);
            Controls.Add(barDockControlBottom);
            Controls.Add(barDockControlTop);
            Name = "GNPOView";
            Size = new System.Drawing.Size(956, 700);
            ((ISupportInitialize)layoutControl1).EndInit();
            layoutControl1.ResumeLayout(false);
            ((ISupportInitialize)splitContainerControl1.Panel1).EndInit();
            splitContainerControl1.Panel1.ResumeLayout(false);
            ((ISupportInitialize)splitContainerControl1.Panel2).EndInit();
            splitContainerControl1.Panel2.ResumeLayout(false);
            ((ISupportInitialize)splitContainerControl1).EndInit();
            splitContainerControl1.ResumeLayout(false);
            ((ISupportInitialize)layoutControl2).EndInit();
            layoutControl2.ResumeLayout(false);
            ((ISupportInitialize)splitContainerControl2.Panel1).EndInit();
            splitContainerControl2.Panel1.ResumeLayout(false);
            ((ISupportInitialize)splitContainerControl2.Panel2).EndInit();
            splitContainerControl2.Panel2.ResumeLayout(false);
            ((ISupportInitialize)splitContainerControl2).EndInit();
            splitContainerControl2.ResumeLayout(false);
            ((ISupportInitialize)layoutControl3).EndInit();
            layoutControl3.ResumeLayout(false);
            ((ISupportInitialize)treeListViews).EndInit();
            ((ISupportInitialize)comboBoxEditViews.Properties).EndInit();
            ((ISupportInitialize)radioGroupParts.Properties).EndInit();
            ((ISupportInitialize)layoutControlGroup2).EndInit();
            ((ISupportInitialize)layoutControlItemParts).EndInit();
            ((ISupportInitialize)layoutControlItem3).EndInit();
            ((ISupportInitialize)layoutControlItem4).EndInit();
            ((ISupportInitialize)layoutControl4).EndInit();
            layoutControl4.ResumeLayout(false);
            ((ISupportInitialize)_treeListDrawings).EndInit();
            ((ISupportInitialize)layoutControlGroup3).EndInit();
            ((ISupportInitialize)layoutControlItemDrawings).EndInit();
            ((ISupportInitialize)layoutControlGroup1).EndInit();
            ((ISupportInitialize)layoutControlItem2).EndInit();
            ((ISupportInitialize)layoutControl5).EndInit();
            layoutControl5.ResumeLayout(false);
            ((ISupportInitialize)barManager1).EndInit();
            ((ISupportInitialize)gridControlRecords).EndInit();
            ((ISupportInitialize)gridViewRecords).EndInit();
            ((ISupportInitialize)layoutControlGroup4).EndInit();
            ((ISupportInitialize)layoutControlItem5).EndInit();
            ((ISupportInitialize)layoutControlItem6).EndInit();
            ((ISupportInitialize)Root).EndInit();
            ((ISupportInitialize)layoutControlItem1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
