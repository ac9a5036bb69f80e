/*
 * Shows a plant project in a DevExpress tree list: a project root, its categories, their folders
 * and drawing, misc and spec files, with iso drawings grouped under style and line number nodes.
 * The constructor stores its inputs and, given category settings, InitializeTree binds a flat
 * BindingList whose records link through ID and ParentID, expands toward the node to focus and
 * sets initial check states. In checkbox mode check events write states back to the records,
 * recount selected files and sizes and raise SelectionChanged. Sorting uses static flags and a
 * split cache that exist only between StartSorting and EndSorting, and node images come from
 * shared per color scheme ImageLists keyed by type and status.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using log4net;
using FenroNor.AcPlant;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.CategoryConfig;
using Category = FenroNor.PlantProjectConfig.Configs.CategoryConfig.Category;
using CategoryType = FenroNor.PlantProjectConfig.Configs.CategoryConfig.CategoryType;
using Autodesk.ProcessPower.PnP3dDataLinks;
using FenroNor.PlantProjectConfig.Interfaces;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.P3dProjectParts;
using Autodesk.ProcessPower.ProjectManager;
using Autodesk.ProcessPower.PlantInstance;
using DevExpress.LookAndFeel;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
namespace FenroNor.PlantProjectCollaboration
{
    /// <summary>
    /// Holds the state of one bound tree: the control, its key column, the project, the data
    /// records and the iso grouping caches. The sort flags, the image lists and the current
    /// instance reference are static and shared by every instance.
    /// </summary>
    public class CollaborationTreeUtil
    {
        /// <summary>
        /// Set by each constructor call to the instance being built. The static focus handler
        /// raises FocusChanged only through this field, so focus changes in any tree reach the most
        /// recently constructed instance.
        /// </summary>
        private static CollaborationTreeUtil _currentCollaborationTreeUtil = null;
        /// <summary>
        /// Used to accept a data record as a node's data only when its direct base type is exactly
        /// CollaborationDataNodeBase, for nodes that carry no Tag.
        /// </summary>
        private static readonly Type _collaborationDataNodeBaseType = typeof(CollaborationDataNodeBase);
        private readonly TreeList _treeList;
        /// <summary>
        /// Its FieldName is the field that FindNodeByFieldValue searches for a project item Guid or
        /// a node Identifier.
        /// </summary>
        private readonly TreeListColumn _keyColumn;
        private readonly PlantProject _plantProject;
        /// <summary>
        /// Node the tree should focus, and the reference passed to CanGetCheckedMode to decide each
        /// created record's initial Checked value. It may be null, in which case FindNode falls
        /// back to the first root node.
        /// </summary>
        private CollaborationDataNodeBase _mainItem;
        /// <summary>
        /// Optional list of items whose nodes are expanded to when the tree is built; the first one
        /// found overrides the main item as the node to focus.
        /// </summary>
        private readonly List<PnPProjectItem> _pnpProjectItems;
        private ICategorySettings _categorySettings;
        private Dictionary<PnPProjectItem, CollaborationDataNode> _nodeDataDict;
        private CollaborationDataNode _projectDataNode; // top node in the tree as the project, additional to the categories
        /// <summary>
        /// When true, check box options and check handlers are wired and UpdateFileCountAndSize
        /// computes totals; when false the counts keep their defaults and no SelectionChanged is
        /// raised.
        /// </summary>
        private readonly bool _asCheckboxTree;
        /// <summary>
        /// Starts as the first root node and is replaced by the main item's node, then by the first
        /// found project item, in that order of priority.
        /// </summary>
        private TreeListNode _baseNodeToFocus;
        private List<CollaborationDataNode> _selectedFiles;
        /// <summary>
        /// Supplies DownloadRequired; the shorter constructor passes null, which makes
        /// DownloadRequired false for the tree's whole life.
        /// </summary>
        private readonly SelectDownloadOrCheckOut _selectDownloadOrCheckOut;
        public static bool IsInDownloadMode { get; set; } = false;
        /// <summary>
        /// Keyed by iso style name, filled once with one node per iso type on the first iso
        /// drawing, and read by every later iso drawing.
        /// </summary>
        private Dictionary<string, CollaborationDataNode> _isoStyleDataNodes;
        /// <summary>
        /// Keyed by the "style|line" string from GetIsoLineNumberKey; each value is the line group
        /// node that iso drawings of that style and line are placed under.
        /// </summary>
        private Dictionary<string, CollaborationDataNode> _isoLineNumberDataNodes;
        /// <summary>
        /// Static cache from a display string to its split parts. It is created in StartSorting and
        /// dropped in EndSorting, so it is null outside a sort.
        /// </summary>
        private static Dictionary<string, string[]> _SortDict;
        private static log4net.ILog Log => LogHelper.Log();

        /// <summary>
        /// Delegates with a null selector, so DownloadRequired is false and Refresh always unchecks
        /// the recorded nodes.
        /// </summary>
        public CollaborationTreeUtil(TreeList treeList, TreeListColumn keyColumn, PlantProject plantProject,
            CollaborationDataNodeBase mainItem, List<PnPProjectItem> pnpProjectItems, ICategorySettings categorySettings,
            bool asCheckboxTree = false) :
            this(null, treeList, keyColumn, plantProject, mainItem, pnpProjectItems, categorySettings, asCheckboxTree)
        { }

        /// <summary>
        /// Collects every folder, misc, spec or drawing record for which CanGetCheckoutCheckNode
        /// returned false at build time; Refresh walks this list to recheck or uncheck them when
        /// the mode changes.
        /// </summary>
        private List<CollaborationDataNode> _reCheckOnModeChange = new List<CollaborationDataNode>(); // on initial change from download to checkout or vise versa
        
        /// <summary>
        /// Tree, key column and project are required and throw ArgumentNullException when null. The
        /// selector is cast directly, so a non-null object of another type throws
        /// InvalidCastException. Without category settings nothing is built and the tree is left
        /// unbound.
        /// </summary>
        public CollaborationTreeUtil(object selectDownloadOrCheckOut, TreeList treeList, TreeListColumn keyColumn, PlantProject plantProject,
            CollaborationDataNodeBase mainItem, List<PnPProjectItem> pnpProjectItems, ICategorySettings categorySettings,
            bool asCheckboxTree = false)
        {
            _selectDownloadOrCheckOut = (SelectDownloadOrCheckOut)selectDownloadOrCheckOut;
            // Registered as current before the argument checks, so the static focus handler
            // forwards to this instance from now on.
            _currentCollaborationTreeUtil = this;
            _treeList = treeList ?? throw new ArgumentNullException(nameof(treeList));
            _keyColumn = keyColumn ?? throw new ArgumentNullException(nameof(keyColumn));
            _plantProject = plantProject ?? throw new ArgumentNullException(nameof(plantProject));
            _mainItem = mainItem;
            _pnpProjectItems = pnpProjectItems;
            
            _categorySettings = categorySettings;
            _asCheckboxTree = asCheckboxTree;
            if (_categorySettings != null)
            {
                InitializeTree();
            }
        }

        #region Colors and Images

        /// <summary>
        /// Order matters here: image lists and handlers first, then binding and ForceInitialize so
        /// that Nodes and FindNodeByFieldValue have nodes to work on, then focus and expansion, and
        /// only then the initial state pass and the first count of checked files.
        /// </summary>
        private void InitializeTree()
        {
            // The scheme selects which image set is used; each scheme's lists are built once and
            // shared by all trees afterwards.
            ColorScheme scheme = AcadColorSchemeUtils.GetAutocadColorScheme();
            _treeList.StateImageList = StateImageList[scheme];
            _treeList.SelectImageList = SelectImageList[scheme];
            if (_asCheckboxTree)
            {
                // The check boxes are bound to the records' CheckedState property; indeterminate
                // state is allowed, and recursive checking is off so checking a folder does not
                // check its child nodes through the tree control.
                _treeList.CheckBoxFieldName = "CheckedState";
                _treeList.OptionsSelection.MultiSelect = true;
                _treeList.OptionsSelection.MultiSelectMode = TreeListMultiSelectMode.CellSelect;
                _treeList.OptionsView.CheckBoxStyle = DefaultNodeCheckBoxStyle.Check;
                _treeList.OptionsBehavior.AllowIndeterminateCheckState = true;
                _treeList.OptionsBehavior.AllowRecursiveNodeChecking = false;

                // Removing before adding keeps a single subscription of this instance's handler
                // when the same control is initialized again by the same instance.
                _treeList.CustomDrawNodeCheckBox -= OnTreeList_CustomDrawNodeCheckBox;
                _treeList.CustomDrawNodeCheckBox += OnTreeList_CustomDrawNodeCheckBox;

                _treeList.BeforeCheckNode -= OnTreeList_BeforeCheckNode;
                _treeList.BeforeCheckNode += OnTreeList_BeforeCheckNode;
                
                _treeList.AfterCheckNode -= OnTreeList_AfterCheckNode;
                _treeList.AfterCheckNode += OnTreeList_AfterCheckNode;
            }
            
            // These handlers are static methods, so the remove then add pair keeps one
            // subscription on the control even when several instances bind the same tree list.
            _treeList.CustomColumnSort -= OnTreeList_CustomColumnSort;
            _treeList.CustomColumnSort += OnTreeList_CustomColumnSort;

            _treeList.StartSorting -= OnTreeList_StartSorting;
            _treeList.StartSorting += OnTreeList_StartSorting;

            _treeList.EndSorting -= OnTreeList_EndSorting;
            _treeList.EndSorting += OnTreeList_EndSorting;

            _treeList.GetStateImage -= OnTreeList_GetStateImage;
            _treeList.GetStateImage += OnTreeList_GetStateImage;

            _treeList.NodeCellStyle -= OnTreeList_NodeCellStyle;
            _treeList.NodeCellStyle += OnTreeList_NodeCellStyle;

            _treeList.GetSelectImage -= OnTreeList_GetSelectImage;
            _treeList.GetSelectImage += OnTreeList_GetSelectImage;

            _treeList.FocusedNodeChanged -= OnTreeList_FocusedNodeChanged;
            _treeList.FocusedNodeChanged += OnTreeList_FocusedNodeChanged;

            // Custom sort mode on the first column routes each pairwise comparison to
            // OnTreeList_CustomColumnSort.
            _treeList.Columns[0].SortMode = ColumnSortMode.Custom;

            BindingList<CollaborationDataNode> dataSource = InitializeTreeData();
            _treeList.DataSource = dataSource;
            // ForceInitialize creates the nodes now; Nodes[0] below is then the project record,
            // which InitializeTreeData always adds first because the project is never null here.
            _treeList.ForceInitialize();

            _baseNodeToFocus = _treeList.Nodes[0];

            // FindNode resolves from _mainItem and returns the first root node when no match is
            // found, so baseNode is only null for a tree without nodes.
            TreeListNode baseNode = FindNode(_mainItem);
            if (baseNode != null)
            {
                ExpandToRoot(baseNode);
                _baseNodeToFocus = baseNode;
            }

            // Every listed item that has a node gets its ancestors expanded, but only the first
            // one found becomes the node to focus; items without a node are skipped.
            if (_pnpProjectItems != null)
            {
                bool firstFile = true;
                foreach (PnPProjectItem pnpProjectItem in _pnpProjectItems)
                {
                    TreeListNode node = _treeList.FindNodeByFieldValue(_keyColumn.FieldName, pnpProjectItem.Guid);
                    if (node != null)
                    {
                        ExpandToRoot(node);

                        if (firstFile)
                        {
                            _baseNodeToFocus = node;
                            firstFile = false;
                        }
                    }
                }
            }

            // Runs over all nodes with the current DownloadRequired value; the false argument
            // marks this first pass, while Refresh runs the same operation with true.
            _treeList.NodesIterator.DoOperation(new InitialStateTreeListOperation(DownloadRequired, false));
            UpdateFileCountAndSize();
            // Level zero is expanded after the targeted expansions above, so the root's children
            // are visible in every case.
            _treeList.ExpandToLevel(0);
        }

        /// <summary>
        /// The lookup key is the main item's ProjectItem Guid when it has a project item, otherwise
        /// its Identifier; either is matched against the key column.
        /// </summary>
        private TreeListNode FindNode(CollaborationDataNodeBase nodeItem)
        {
            TreeListNode node = _treeList.Nodes.FirstNode;
            if (_mainItem != null)
            {
                string guid = _mainItem.Identifier;
                if (_mainItem.ProjectItem != null)
                {
                    guid = _mainItem.ProjectItem.Guid;
                }

                TreeListNode mainNode = _treeList.FindNodeByFieldValue(_keyColumn.FieldName, guid);
                if (mainNode != null)
                {
                    node = mainNode;
                }
            }


            return node;
        }

        /// <summary>
        /// Expands every ancestor of the node up to the root but leaves the node itself collapsed;
        /// the recursion depth equals the node's depth in the tree.
        /// </summary>
        private void ExpandToRoot(TreeListNode node)
        {
            if (node != null)
            {
                TreeListNode parentNode = node.ParentNode;
                if (parentNode != null)
                {
                    parentNode.Expand();
                    ExpandToRoot(parentNode);
                }
            }
        }

        /// <summary>
        /// Read by callers after construction to focus the chosen node; it is null when the tree
        /// was never initialized because category settings were missing.
        /// </summary>
        public TreeListNode BaseNodeToFocus => _baseNodeToFocus;

        #endregion

        #region Initialize Tree Data

        /// <summary>
        /// Builds the flat record list the tree binds to. IDs start at 1 and grow in creation
        /// order, and the project gets ParentID 0 to make it the root. Each category's whole
        /// subtree is numbered before the next category, so for two categories where the first
        /// holds one folder with one drawing: project 1, first category 2, folder 3, drawing 4,
        /// second category 5.
        /// </summary>
        private BindingList<CollaborationDataNode> InitializeTreeData()
        {
            int id = 1;
            _nodeDataDict = new Dictionary<PnPProjectItem, CollaborationDataNode>();
            BindingList<CollaborationDataNode> dataSource = new BindingList<CollaborationDataNode>();
            if (_plantProject != null)
            {
                string projectFolderPath = _plantProject.ProjectFolderPath;
                _projectDataNode = new CollaborationDataNode(null, null, null, _plantProject.Name, _plantProject.Name,
                    DataNodeType.Project, _plantProject.Name, projectFolderPath, false)
                {
                    ID = id++,
                    ParentID = 0, // cause is the parent
                    FolderPath = projectFolderPath
                };
                // The project record gets the item handler, while category and folder records get
                // the folder handler.
                _projectDataNode.PropertyChanged += OnItemPropertyChanged;
                dataSource.Add(_projectDataNode);

                if (_categorySettings != null)
                {
                    if (_categorySettings.Categories != null)
                    {
                        foreach (Category category in _categorySettings.Categories)
                        {
                            string categoryFolderPath = category.ResolvedPath;
                            // The category record carries the project part for its category type;
                            // GetCategoryDataNodes reads it back through parentDataNode.Project.
                            CollaborationDataNode categoryDataNode = new CollaborationDataNode(category,
                                _plantProject.ProjectParts[category.CategoryType.GetProjectPartType()], null,
                                category.Name, category.Name, DataNodeType.Category, category.Name, categoryFolderPath,
                                false)
                            {
                                ID = id++,
                                ParentID = _projectDataNode.ID,
                                FolderPath = categoryFolderPath,
                                ParentNode = _projectDataNode
                            };
                            categoryDataNode.PropertyChanged += OnFolderPropertyChanged;
                            // AddToParentChildren links the record into its parent's children in
                            // the data model; the tree control itself builds the hierarchy from ID
                            // and ParentID.
                            categoryDataNode.AddToParentChildren();
                            dataSource.Add(categoryDataNode);

                            GetCategoryDataNodes(category, ref id, categoryDataNode, dataSource);
                        }
                    }
                }
            }

            return dataSource;
        }

        /// <summary>
        /// Takes the project part from the parent record and, when that is null, looks it up again
        /// from the category type; every listed type uses the same lookup, and any other type
        /// throws ArgumentOutOfRangeException, which aborts building the whole tree.
        /// </summary>
        private void GetCategoryDataNodes(Category category, ref int id,
            CollaborationDataNode parentDataNode, BindingList<CollaborationDataNode> dataSource)
        {
            Project project = parentDataNode.Project;
            if (project == null)
            {
                switch (category.CategoryType)
                {
                    case CategoryType.Pid:
                        project = _plantProject.ProjectParts[category.CategoryType.GetProjectPartType()];
                        break;
                    case CategoryType.P3d:
                        project = _plantProject.ProjectParts[category.CategoryType.GetProjectPartType()];
                        break;
                    case CategoryType.Ortho:
                        project = _plantProject.ProjectParts[category.CategoryType.GetProjectPartType()];
                        break;
                    case CategoryType.Iso:
                        project = _plantProject.ProjectParts[category.CategoryType.GetProjectPartType()];
                        break;
                    case CategoryType.Spec:
                        project = _plantProject.ProjectParts[category.CategoryType.GetProjectPartType()];
                        break;
                    case CategoryType.RelatedFiles:
                        project = _plantProject.ProjectParts[category.CategoryType.GetProjectPartType()];
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            if (project != null)
            {
                // GetItemsForNode supplies the items that belong under this record; they are then
                // turned into records by the recursive overload below.
                List<PnPProjectItem> pnpProjectItems = CollaborationUtils.GetItemsForNode(project, parentDataNode);
                GetCategoryDataNodes(category, project, pnpProjectItems, ref id, parentDataNode, dataSource);
            }
        }

        /// <summary>
        /// Finds the PnPDrawings row whose guid matches the item and reads PlantTools_IsSetting
        /// from the first match. The column check avoids reading a column the table lacks; null and
        /// DBNull count as false, and any other value is cast to bool, so a non-boolean value
        /// throws InvalidCastException.
        /// </summary>
        private bool IsSetting(Project project, PnPProjectItem pnpProjectItem)
        {
            bool result = false;
            PnPTable table = project.DataLinksManager.GetPnPDatabase().Tables["PnPDrawings"];
            // The guid is placed inside single quotes to form a row filter expression for Select.
            string filter = "PnPDrawingGuid='" + pnpProjectItem.Guid + "'";
            PnPRow[] rows = table.Select(filter);
            if (rows.Length > 0)
            {
                PnPRow row = rows[0];
                if (table.Columns.Contains("PlantTools_IsSetting")) //fails when row.Value<object>(columnname) not existent
                {
                    object objResult = row["PlantTools_IsSetting"];
                    result = (objResult != null && objResult != DBNull.Value && (bool)objResult);
                }
            }

            return result;
        }
        /// <summary>
        /// Turns a list of project items into records under parentDataNode, recursing into folders
        /// with the same id counter. Setting flags are read only for the RelatedFiles category;
        /// items that are not folders, drawings, misc items or spec items produce no record.
        /// </summary>
        private void GetCategoryDataNodes(Category category, Project project, List<PnPProjectItem> pnpProjectItems,
            ref int id, CollaborationDataNode parentDataNode, BindingList<CollaborationDataNode> dataSource)
        {
            if (project != null)
            {
                var isSupportSettings = (category.CategoryType == CategoryType.RelatedFiles);
                foreach (PnPProjectItem pnpProjectItem in pnpProjectItems)
                {
                    CollaborationDataNode dataNode = null;
                    // A folder item that is not a PnPProjectFolder falls through to the type
                    // checks below instead of producing a folder record.
                    if (pnpProjectItem.ItemType == PnPProjectItemType.Folder)
                    {
                        PnPProjectFolder pnpProjectFolder = pnpProjectItem as PnPProjectFolder;
                        if (pnpProjectFolder != null)
                        {
                            string projectFolderPath = project.GetLocalResolvedFolderPath(pnpProjectFolder);
                            // Folders outside the parent's folder path are skipped together with
                            // their whole subtree, except in RelatedFiles, where every folder is
                            // kept.
                            if (!isSupportSettings && !parentDataNode.IsValidFolderPath(projectFolderPath))
                            {
                                continue;
                            }

                            // The display name is the last segment of the local resolved path,
                            // while FolderPath and FilePath keep the project's resolved folder
                            // path.
                            string folderName = Path.GetFileName(projectFolderPath);
                            var bFolderIsSetting = false;
                            if (isSupportSettings)
                            {
                                bFolderIsSetting = IsSetting(project, pnpProjectItem);
                            }

                            dataNode = new CollaborationDataNode(category, project, pnpProjectFolder,
                                pnpProjectFolder.Name, folderName, DataNodeType.Folder,
                                pnpProjectFolder.Guid, pnpProjectFolder.ResolvedFolderPath, false)
                            {
                                ID = id++,
                                ParentID = parentDataNode.ID,
                                FolderPath = pnpProjectFolder.ResolvedFolderPath,
                                ParentNode = parentDataNode,
                                HasChildren = true,
                                IsSetting = bFolderIsSetting
                            };

                            // Initial check state is decided against the main item before the
                            // record joins the list.
                            dataNode.Checked = CollaborationDataNodeBase.CanGetCheckedMode(dataNode, _mainItem);
                            
                            dataNode.PropertyChanged += OnFolderPropertyChanged;
                            dataNode.AddToParentChildren();
                            dataSource.Add(dataNode);

                            // Records that fail this test are kept so Refresh can set their check
                            // state once the download or checkout mode is known.
                            if (!dataNode.CanGetCheckoutCheckNode())
                            {
                                _reCheckOnModeChange.Add(dataNode);
                            }
                            
                            // Children are numbered right after their folder; the continue then
                            // skips the file branches for this item.
                            GetCategoryDataNodes(category, project, pnpProjectFolder.Children, ref id, dataNode,
                                dataSource);
                            continue;
                        }
                    }

                    if (pnpProjectItem.ItemType == PnPProjectItemType.Drawing)
                    {
                        // Iso drawings are regrouped under style and line number records instead
                        // of staying under their folder record.
                        if (category.CategoryType == CategoryType.Iso)
                        {
                            dataNode = AddIsoDrawing(category, project, pnpProjectItem, ref id, parentDataNode,
                                dataSource);
                        }
                        else
                        {
                            dataNode = AddDrawing(category, project, pnpProjectItem, ref id, parentDataNode,
                                dataSource);
                        }
                    }
                    else if (pnpProjectItem.ItemType == PnPProjectItemType.Miscellaneous &&
                             pnpProjectItem is PnPProjectMiscItem pnpProjectMiscItem)
                    {
                        // The display name comes from the resolved path, while the broken test
                        // below uses the local resolved path. Misc items are not filtered by the
                        // parent's folder path.
                        string miscFileDisplayName =
                            Path.GetFileNameWithoutExtension(pnpProjectMiscItem.ResolvedFilePath);
                        string localResolvedFilePath =
                            project.GetLocalResolvedFilePath(pnpProjectMiscItem);
                        var bIsSetting = false;
                        if (isSupportSettings)
                        {
                            bIsSetting = IsSetting(project, pnpProjectItem);
                        }

                        dataNode = new CollaborationDataNode(category, project, pnpProjectMiscItem,
                                        pnpProjectMiscItem.Name, miscFileDisplayName,
                                        DataNodeType.MiscFile,
                                        pnpProjectMiscItem.Guid, pnpProjectMiscItem.ResolvedFilePath, false)
                                    {
                                        ID = id++,
                                        ParentID = parentDataNode.ID,
                                        ParentNode = parentDataNode,
                                        IsSetting = bIsSetting
                                    };
                        dataNode.Checked = CollaborationDataNodeBase.CanGetCheckedMode(dataNode, _mainItem);
                        
                        // A record is marked broken when its local file does not exist.
                        dataNode.IsBroken = !File.Exists(localResolvedFilePath);
                        dataNode.PropertyChanged += OnItemPropertyChanged;
                        dataNode.AddToParentChildren();
                        dataSource.Add(dataNode);

                        if (!dataNode.CanGetCheckoutCheckNode())
                        {
                            _reCheckOnModeChange.Add(dataNode);
                        }
                    }
                    else if (CollaborationUtils.IsSpecItem(pnpProjectItem))
                    {
                        PnPProjectSpecItem pnpProjectSpecItem = pnpProjectItem as PnPProjectSpecItem;
                        if (pnpProjectSpecItem != null)
                        {
                            string localResolvedFilePath =
                                project.GetLocalResolvedFilePath(pnpProjectSpecItem);
                            // Spec items are skipped when their local path is blank or lies
                            // outside the parent's folder path, in every category including
                            // RelatedFiles.
                            if (!string.IsNullOrWhiteSpace(localResolvedFilePath) &&
                                parentDataNode.IsValidFolderPath(localResolvedFilePath))
                            {
                                string specFileDisplayName =
                                    Path.GetFileNameWithoutExtension(pnpProjectSpecItem.ResolvedFilePath);
                                var bIsSetting = false;
                                if (isSupportSettings)
                                {
                                    bIsSetting = IsSetting(project, pnpProjectItem);
                                }

                                dataNode = new CollaborationDataNode(category, project, pnpProjectSpecItem,
                                                pnpProjectSpecItem.Name, specFileDisplayName,
                                                DataNodeType.SpecFile,
                                                pnpProjectSpecItem.Guid, pnpProjectSpecItem.ResolvedFilePath, false)
                                            {
                                                ID = id++,
                                                ParentID = parentDataNode.ID,
                                                ParentNode = parentDataNode,
                                                IsSetting = bIsSetting
                                            };

                                dataNode.Checked = CollaborationDataNodeBase.CanGetCheckedMode(dataNode, _mainItem);
                                
                                dataNode.IsBroken = !File.Exists(localResolvedFilePath);
                                dataNode.PropertyChanged += OnItemPropertyChanged;
                                dataNode.AddToParentChildren();
                                dataSource.Add(dataNode);

                                if (!dataNode.CanGetCheckoutCheckNode())
                                {
                                    _reCheckOnModeChange.Add(dataNode);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when any argument is null, the item is not a PnPProjectDrawing, or the path
        /// filter rejects it. Any exception, including one raised while resolving the local path,
        /// is logged and also yields null, so the caller goes on with the next item.
        /// </summary>
        private CollaborationDataNode AddDrawing(Category category, Project project,
            PnPProjectItem pnpProjectItem, ref int id, CollaborationDataNode parentDataNode,
            BindingList<CollaborationDataNode> dataSource)
        {

            CollaborationDataNode dataNode = null;
            try
            {
                if ((category != null) && (project != null) && (pnpProjectItem != null) && (parentDataNode != null) &&
                    (dataSource != null))
                {
                    // In RelatedFiles the path filter is bypassed and the setting flag is read
                    // from the drawings table.
                    var isSupportSettings = (category.CategoryType == CategoryType.RelatedFiles);

                    PnPProjectDrawing pnpProjectDrawing = pnpProjectItem as PnPProjectDrawing;
                    string localResolvedFilePath = project.GetLocalResolvedFilePath(pnpProjectDrawing);
                    if (pnpProjectDrawing != null)
                    {
                        if (isSupportSettings || parentDataNode.IsValidFolderPath(localResolvedFilePath))
                        {
                            string drawingFileDisplayName =
                                Path.GetFileNameWithoutExtension(localResolvedFilePath);
                            var bIsSetting = false;
                            if (isSupportSettings)
                            {
                                bIsSetting = IsSetting(project, pnpProjectItem);
                            }

                            dataNode = new CollaborationDataNode(category, project, pnpProjectDrawing,
                                            pnpProjectDrawing.Name, drawingFileDisplayName,
                                            DataNodeType.Drawing,
                                            pnpProjectDrawing.Guid, localResolvedFilePath, false)
                                        {
                                            ID = id++,
                                            ParentID = parentDataNode.ID,
                                            ParentNode = parentDataNode,
                                            IsSetting = bIsSetting
                                        };

                            dataNode.Checked = CollaborationDataNodeBase.CanGetCheckedMode(dataNode, _mainItem);
                            
                            dataNode.IsBroken = !File.Exists(localResolvedFilePath);
                            dataNode.PropertyChanged += OnItemPropertyChanged;
                            dataNode.AddToParentChildren();
                            dataSource.Add(dataNode);

                            if (!dataNode.CanGetCheckoutCheckNode())
                            {
                                _reCheckOnModeChange.Add(dataNode);
                            }
                        }
                    }
                }

                return dataNode;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                dataNode = null;
                return null;
            }
        }

        /// <summary>
        /// Places an iso drawing under the line number record for its iso style and line, or under
        /// the style record when no line record exists, or under the category record when neither
        /// exists. Unlike AddDrawing it has no exception handling, sets no broken or setting flag,
        /// and uses the resolved path rather than the local one.
        /// </summary>
        CollaborationDataNode AddIsoDrawing(Category category, Project project,
            PnPProjectItem pnpProjectItem, ref int id, CollaborationDataNode parentDataNode,
            BindingList<CollaborationDataNode> dataSource)
        {
            CollaborationDataNode dataNode = null;
            // The files are actually: PnPProjectDrawing
            PnPProjectDrawing pnpProjectDrawing = pnpProjectItem as PnPProjectDrawing;
            if (pnpProjectDrawing != null)
            {
                if (parentDataNode.IsValidFolderPath(pnpProjectDrawing.ResolvedFilePath))
                {
                    string drawingFileDisplayName =
                        Path.GetFileNameWithoutExtension(pnpProjectDrawing.ResolvedFilePath);

                    var homeDataNode = parentDataNode;
                    List<DrawingCustomProperty> customProperties = pnpProjectDrawing.DrawingCustomProperties;
                    string isoStyle = string.Empty;
                    string lineNumber = string.Empty;
                    // Property names are compared case-insensitively; when a name appears more
                    // than once the last value wins, and missing properties leave an empty string.
                    foreach (DrawingCustomProperty customProperty in customProperties)
                    {
                        if (string.Compare(customProperty.Name, "isotype", true) == 0)
                        {
                            isoStyle = customProperty.Value;
                        }
                        else if (string.Compare(customProperty.Name, "linenumber", true) == 0)
                        {
                            lineNumber = customProperty.Value;
                        }
                    }

                    CollaborationDataNode dataNodeStyleIso;
                    // For isotype Final and linenumber 1001 the lookup key is "Final|1001", and
                    // the drawing lands under that line record inside the Final style record.
                    CollaborationDataNode dataNodeLinenumber = GetIsoLineNumberDataNode(category, project, isoStyle,
                        lineNumber, ref id, parentDataNode, dataSource, out dataNodeStyleIso);
                    if (dataNodeLinenumber != null)
                    {
                        homeDataNode = dataNodeLinenumber;
                    }
                    else if (dataNodeStyleIso != null)
                    {
                        homeDataNode = dataNodeStyleIso;
                    }
                    dataNode = new CollaborationDataNode(category, project, pnpProjectDrawing,
                                        pnpProjectDrawing.Name, drawingFileDisplayName,
                                        DataNodeType.Drawing,
                                        pnpProjectDrawing.Guid, pnpProjectDrawing.ResolvedFilePath, false)
                                    {
                                        ID = id++,
                                        ParentID = homeDataNode.ID,
                                        ParentNode = homeDataNode
                                    };
                    dataNode.Checked = CollaborationDataNodeBase.CanGetCheckedMode(dataNode, _mainItem);
                    dataNode.PropertyChanged += OnItemPropertyChanged;
                    dataNode.AddToParentChildren();
                    dataSource.Add(dataNode);

                    if (!dataNode.CanGetCheckoutCheckNode())
                    {
                        _reCheckOnModeChange.Add(dataNode);
                    }
                }
            }

            return dataNode;
        }

        /// <summary>
        /// On the first call creates one style record per type from GetIsoTypes under the given
        /// parent, with the style name appended to the parent's FilePath; later calls only look up
        /// the cache. An empty or unknown style returns null. Style names must be distinct, since
        /// Dictionary.Add throws on a duplicate key.
        /// </summary>
        CollaborationDataNode GetIsoStyleDataNode(Category category, Project project,
            string isoStyle,
            ref int id, CollaborationDataNode parentDataNode, BindingList<CollaborationDataNode> dataSource)
        {
            CollaborationDataNode retVal = null;
            if (_isoStyleDataNodes == null)
            {
                string[] isoStyles = PnPIsoPathHelper.GetIsoTypes();
                foreach (string style in isoStyles)
                {
                    string styleFolder = Path.Combine(parentDataNode.FilePath, style);
                    CollaborationDataNode styleDataNode = new CollaborationDataNode(category,
                        project, null, style, style,
                        DataNodeType.IsoStyle, style, styleFolder, false)
                    {
                        ID = id++,
                        ParentID = parentDataNode.ID,
                        ParentNode = parentDataNode,
                        HasChildren = true
                    };
                    styleDataNode.PropertyChanged += OnItemPropertyChanged;
                    styleDataNode.AddToParentChildren();
                    dataSource.Add(styleDataNode);
                    if (_isoStyleDataNodes == null)
                    {
                        _isoStyleDataNodes = new Dictionary<string, CollaborationDataNode>();
                    }

                    _isoStyleDataNodes.Add(style, styleDataNode);
                }
            }

            if ((_isoStyleDataNodes != null) && (_isoStyleDataNodes.ContainsKey(isoStyle)))
            {
                return _isoStyleDataNodes[isoStyle];
            }

            return retVal;
        }
        /// <summary>
        /// Ensures the style records, then on the first successful call creates a line record for
        /// every line group under every style record, or directly under the parent when no styles
        /// exist. A key still missing afterwards gets a new record created on demand. While no line
        /// groups can be read, the dictionary stays null, the method returns null and the next
        /// drawing tries again.
        /// </summary>
        private CollaborationDataNode GetIsoLineNumberDataNode(Category category, Project project,
            string isoStyle, string lineNumber, ref int id, CollaborationDataNode parentDataNode,
            BindingList<CollaborationDataNode> dataSource, out CollaborationDataNode parentIsoStyleDataNode)
        {
            CollaborationDataNode retVal = null;
            parentIsoStyleDataNode = GetIsoStyleDataNode(category, project, isoStyle, ref id, parentDataNode, dataSource);
            string dictKey = GetIsoLineNumberKey(isoStyle, lineNumber);
            if (_isoLineNumberDataNodes == null)
            {
                // Line groups come from the piping project part; a null result means the drawing
                // falls back to its style record.
                PipeLineGroupData[] allLineNumbers = GetAllLineNumbers();
                if (allLineNumbers == null)
                {
                    return null;
                }

                if (_isoStyleDataNodes != null)
                {
                    foreach (KeyValuePair<string, CollaborationDataNode> styleDataNode in _isoStyleDataNodes)
                    {
                        AddIsoLineNumberDataNodes(category, project, styleDataNode.Key, allLineNumbers, ref id, styleDataNode.Value, dataSource, false);
                    }
                }
                else
                {
                    // Without style records the line records hang under the parent with empty
                    // style keys such as "|1001", and they are created as both broken and locked.
                    AddIsoLineNumberDataNodes(category, project, null, allLineNumbers, ref id, parentDataNode, dataSource, true);
                }
            }

            if (_isoLineNumberDataNodes != null)
            {
                if (!_isoLineNumberDataNodes.ContainsKey(dictKey))
                {
                    AddIsoLineNumberDataNode(category, project, isoStyle, lineNumber, ref id,
                        parentIsoStyleDataNode ?? parentDataNode, dataSource, true);
                }

                return _isoLineNumberDataNodes[dictKey];
            }

            return retVal;
        }

        /// <summary>
        /// Adds one record per line group under one parent. A record is locked when the group is
        /// locked or when the caller marks the batch as broken.
        /// </summary>
        void AddIsoLineNumberDataNodes(Category category, Project project,
            string isoStyle, PipeLineGroupData[] allLineNumbers, ref int id,
            CollaborationDataNode parentDataNode, BindingList<CollaborationDataNode> dataSource,
            bool isBroken = false)
        {
            if (allLineNumbers != null)
            {
                foreach (PipeLineGroupData lineNumbersData in allLineNumbers)
                {
                    string lineNumber = lineNumbersData.Number;

                    AddIsoLineNumberDataNode(category, project, isoStyle, lineNumber, ref id, parentDataNode,
                        dataSource, isBroken || lineNumbersData.Locked, isBroken);
                }
            }
        }

        /// <summary>
        /// Creates one line record whose FilePath is the parent path with the line number appended,
        /// and registers it under its "style|line" key. Two line groups with the same number under
        /// one style would throw, because Dictionary.Add rejects duplicate keys.
        /// </summary>
        void AddIsoLineNumberDataNode(Category category, Project project,
            string isoStyle, string lineNumber, ref int id,
            CollaborationDataNode parentDataNode, BindingList<CollaborationDataNode> dataSource,
            bool isLocked, bool isBroken = false)
        {
            string lineFolder = Path.Combine(parentDataNode.FilePath, lineNumber);
            CollaborationDataNode lineDataNode = new CollaborationDataNode(category,
                project, null, lineNumber, lineNumber,
                DataNodeType.LineGroup, lineNumber, lineFolder, false)
            {
                ID = id++,
                ParentID = parentDataNode.ID,
                ParentNode = parentDataNode,
                IsLocked = isLocked,
                IsBroken = isBroken,
                HasChildren = true
            };
            lineDataNode.PropertyChanged += OnItemPropertyChanged;
            lineDataNode.AddToParentChildren();
            dataSource.Add(lineDataNode);

            string key = GetIsoLineNumberKey(isoStyle, lineNumber);
            if (_isoLineNumberDataNodes == null)
            {
                _isoLineNumberDataNodes = new Dictionary<string, CollaborationDataNode>();
            }

            _isoLineNumberDataNodes.Add(key, lineDataNode);
        }

        /// <summary>
        /// Any failure, or a missing piping project part, returns null instead of throwing, which
        /// the callers treat as no line groups available.
        /// </summary>
        private static PipeLineGroupData[] GetAllLineNumbers()
        {
            try
            {
                PipingProject pipingProject =
                    (PlantApplication.ProjectPart("Piping") as PipingProject);
                return (pipingProject != null)
                    ? pipingProject.DataLinksManager3d.GetLineGroups(true)
                    : null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Blank or whitespace parts become empty strings around a pipe, so style "Final" with line
        /// " " gives "Final|" and two blank parts give "|".
        /// </summary>
        private string GetIsoLineNumberKey(string isoStyle, string lineNumber)
        {
            return (string.IsNullOrWhiteSpace(isoStyle) ? string.Empty : isoStyle) + "|" +
                   (string.IsNullOrWhiteSpace(lineNumber) ? string.Empty : lineNumber);
        }

        #endregion

        #region Selections and Management

        /// <summary>
        /// Prefers the node's Tag and otherwise uses the bound data record. A record whose direct
        /// base type is not CollaborationDataNodeBase, such as a type derived further down, is not
        /// accepted, and the method then returns null.
        /// </summary>
        public static CollaborationDataNodeBase GetCollaborationDataNodeBaseFromTreeNode(TreeListNode node)
        {
            CollaborationDataNodeBase cdnBase = node.Tag as CollaborationDataNodeBase;
            if (cdnBase == null)
            {
                object refer = node.TreeList.GetDataRecordByNode(node);
                if (refer != null && _collaborationDataNodeBaseType.IsEquivalentTo(refer.GetType().BaseType))
                {
                    cdnBase = (CollaborationDataNodeBase)refer;
                }
            }
            return cdnBase;
        }

        /// <summary>
        /// A missing selector counts as no download required.
        /// </summary>
        private bool DownloadRequired => _selectDownloadOrCheckOut?.DownloadRequired ?? false;

        /// <summary>
        /// For each recorded node: when no download is required it is unchecked; otherwise it is
        /// checked unless its parent record is explicitly unchecked. A parent that is checked or
        /// indeterminate (null) lets the node be checked. The initial state pass then runs again,
        /// the totals are recounted and the control redraws.
        /// </summary>
        public void Refresh()
        {
            foreach (var node in _reCheckOnModeChange)
            {
                var parentNode = node.ParentNode;
                if (!DownloadRequired)
                {
                    node.CheckedState = false;
                    continue;
                }

                if (parentNode.CheckedState.HasValue)
                {
                    if (!parentNode.CheckedState.GetValueOrDefault())
                    {
                        continue;
                    }
                }

                node.CheckedState = true;
            }

            _treeList.NodesIterator.DoOperation(new InitialStateTreeListOperation(DownloadRequired, true));

            UpdateFileCountAndSize();
            _treeList.Refresh();
        }

        /// <summary>
        /// Returns false for a null node or a node without a data record, and otherwise defers to
        /// the record's own CanGetCheckedMode.
        /// </summary>
        private bool CanCheckNode(TreeListNode node)
        {
            bool retVal = false;
            if (node != null)
            {
                CollaborationDataNodeBase cdnBase = GetCollaborationDataNodeBaseFromTreeNode(node);
                if (cdnBase != null)
                {
                    retVal = cdnBase.CanGetCheckedMode();
                }
            }

            return retVal;
        }

        /// <summary>
        /// Checked boxes are always drawn normally so they can still be cleared; an unchecked box
        /// is drawn disabled only when its node may not be checked.
        /// </summary>
        private void OnTreeList_CustomDrawNodeCheckBox(object sender, CustomDrawNodeCheckBoxEventArgs e)
        {
            if (e.Node.Checked)
            {
                return;
            }

            if (CanCheckNode(e.Node))
            {
                return;
            }

            e.ObjectArgs.State = DevExpress.Utils.Drawing.ObjectState.Disabled;
        }

        /// <summary>
        /// Unchecking is always allowed; any other change needs CanCheckNode. A click that would go
        /// to indeterminate is redirected: from checked to unchecked and from unchecked to checked,
        /// so the user never lands in the indeterminate state from those two states.
        /// </summary>
        void OnTreeList_BeforeCheckNode(object sender, CheckNodeEventArgs e)
        {
            e.CanCheck = (e.State == CheckState.Unchecked) || CanCheckNode(e.Node);
            if (e.CanCheck)
            {
                if (e.State == CheckState.Indeterminate)
                {
                    if (e.PrevState == CheckState.Checked)
                    {
                        e.State = CheckState.Unchecked;
                    }
                    else if (e.PrevState == CheckState.Unchecked)
                    {
                        e.State = CheckState.Checked;
                    }
                }
            }
        }

        /// <summary>
        /// Maps the control's state to the record's nullable flag: indeterminate becomes null,
        /// checked becomes true and anything else false, then recounts the selection.
        /// </summary>
        void OnTreeList_AfterCheckNode(object sender, NodeEventArgs e)
        {
            CollaborationDataNodeBase cdnBase = GetCollaborationDataNodeBaseFromTreeNode(e.Node);
            bool? state = false;
            if (e.Node.CheckState == CheckState.Indeterminate)
            {
                state = null;
            }
            else if (e.Node.CheckState == CheckState.Checked)
            {
                state = true;
            }
            cdnBase.CheckedState = state;
            UpdateFileCountAndSize();
        }

        /// <summary>
        /// In checkbox mode selects every bound record with Checked set, which includes folder and
        /// group records, counts them and sums the sizes that are zero or more. A size of -1 marks
        /// an unknown size and sets the flag that the real total is larger. For sizes 100, 250 and
        /// -1 the count is 3, the size 350 and the flag true; sizes below -1 are neither summed nor
        /// flagged.
        /// </summary>
        private bool UpdateFileCountAndSize()
        {
            if (_asCheckboxTree)
            {
                OverallSelectedDownloadSizesIsBigger = false;
                BindingList<CollaborationDataNode> dataSource = _treeList.DataSource as BindingList<CollaborationDataNode>;
                if (dataSource != null)
                {
                    SelectedFiles = dataSource.Where(o => o.Checked).ToList();
                    if (SelectedFiles != null)
                    {
                        OverallSelectedFileCount = SelectedFiles.Count;

                        var filesWithSizes = SelectedFiles.Where(o => o.DocFile_Size_Raw > -1).ToList();
                        OverallSelectedDownloadSizes = filesWithSizes.Select(x => x.DocFile_Size_Raw).Sum();
                        if (SelectedFiles.Where(o => o.DocFile_Size_Raw == -1).ToList().Count > 0)
                        {
                            OverallSelectedDownloadSizesIsBigger = true;
                        }

                        RaiseSelectionChanged();
                    }
                }
            }

            // Outside checkbox mode the count keeps its default of zero, so the result is false.
            return OverallSelectedFileCount > 0;
        }

        /// <summary>
        /// Replaced with a new list on every recount rather than updated in place.
        /// </summary>
        public List<CollaborationDataNode> SelectedFiles
        {
            get => _selectedFiles;
            set => _selectedFiles = value;
        }

        public long OverallSelectedFileCount { get; set; }

        public long OverallSelectedDownloadSizes { get; set; }
        public bool OverallSelectedDownloadSizesIsBigger { get; set; }

        /// <summary>
        /// Raised after each recount in checkbox mode, including the first one during
        /// initialization.
        /// </summary>
        public event EventHandler SelectionChanged;

        private void RaiseSelectionChanged()
        {
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        void OnItemPropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            CollaborationDataNodeBase item = (CollaborationDataNodeBase)sender;

            if (e.PropertyName == nameof(CollaborationDataNodeBase.Checked))
            {
            }
        }

        void OnFolderPropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            CollaborationDataNodeBase item = (CollaborationDataNodeBase)sender;

            if (e.PropertyName == nameof(CollaborationDataNodeBase.Checked))
            {
            }
        }

        #endregion

        #region Sort

        /// <summary>
        /// Static handler shared by all trees; it forwards focus changes of nodes that have a data
        /// record to the current instance's FocusChanged.
        /// </summary>
        static void OnTreeList_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            CollaborationDataNodeBase cdnBase = GetCollaborationDataNodeBaseFromTreeNode(e.Node);
            if (cdnBase != null)
            {
                _currentCollaborationTreeUtil.RaiseFocusChanged(cdnBase, e.Node);
            }
        }

        /// <summary>
        /// Static sort options shared by every tree; StartSorting resets them before each sort and
        /// sets the direction from the first column.
        /// </summary>
        private static bool _isSortFolderFirst = true;
        private static bool _isSortNatural = true;
        private static bool _isSortDescending = true;
        private static bool _isSortIgnoreCase = true;
        /// <summary>
        /// Both nodes are resolved to their records, and Compare handles a null on either side.
        /// </summary>
        public static void OnTreeList_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            CollaborationDataNodeBase firstNode = GetCollaborationDataNodeBaseFromTreeNode(e.Node1);
            CollaborationDataNodeBase secondNode = GetCollaborationDataNodeBaseFromTreeNode(e.Node2);
            e.Result = Compare(firstNode, secondNode);
        }
        /// <summary>
        /// Two category records compare as equal. Otherwise folders come first regardless of
        /// direction, then names are compared after uppercasing, naturally, and the sign flips for
        /// a descending sort. For "Line10" and "line9" the parts are LINE,10 and LINE,9, so 10
        /// against 9 gives a plain result of 1. A null record sorts against a non-null one by
        /// direction alone. Errors are logged with both records and rethrown.
        /// </summary>
        public static int Compare(CollaborationDataNodeBase firstNode, CollaborationDataNodeBase secondNode)
        {
            int result = 0;
            try
            {
                if ((firstNode != null) && (secondNode != null))
                {
                    if ((firstNode.NodeType != DataNodeType.Category) ||
                        (secondNode.NodeType != DataNodeType.Category))
                    {

                        if (_isSortFolderFirst)
                        {
                            result = FolderCompare(firstNode, secondNode);
                            if (result != 0)
                            {
                                return result;
                            }
                        }

                        // The display name is used when present; otherwise the name is used.
                        string firstString = string.IsNullOrWhiteSpace(firstNode.DisplayName) ? firstNode.Name : firstNode.DisplayName;
                        string secondString = string.IsNullOrWhiteSpace(secondNode.DisplayName) ? secondNode.Name : secondNode.DisplayName;

                        firstString = _isSortIgnoreCase ? firstString?.ToUpper() : firstString;
                        secondString = _isSortIgnoreCase ? secondString?.ToUpper() : secondString;

                        int plainResult = 0;
                        if (_isSortNatural)
                        {
                            plainResult = SortNaturalCompare(firstString, secondString);
                        }
                        else
                        {
                            plainResult = firstString.CompareTo(secondString);
                        }

                        // Only the name result is negated, so folder ordering stays the same in
                        // both directions.
                        result = _isSortDescending ? -plainResult : plainResult;
                    }
                    // else: keep result with 0
                }
                else if (firstNode != null)
                {
                    result = _isSortDescending ? -1 : 1;
                }
                else if (secondNode != null)
                {
                    result = _isSortDescending ? 1 : -1;
                }

                return result;
            }
            catch (System.Exception ex)
            {
                Log.Error(
                    $"{ex.Message} ... <{firstNode}> (<{firstNode?.NodeType}>, <{firstNode?.DisplayName}>, <{firstNode?.Name}>), <{secondNode?.DisplayName}>, <{secondNode?.Name}>): <{result}>",
                    ex);
                throw;
            }
        }

        /// <summary>
        /// Returns -1 when only the first is a folder and 1 when only the second is; two folders or
        /// two non-folders give 0. A null record ranks after a folder and before a non-folder.
        /// </summary>
        private static int FolderCompare(CollaborationDataNodeBase firstNode, CollaborationDataNodeBase secondNode)
        {
            int result = 0;
            try
            {
                if ((firstNode != null) && (secondNode != null))
                {
                    if ((firstNode.NodeType == DataNodeType.Folder) && (secondNode.NodeType == DataNodeType.Folder))
                    {
                        result = 0;
                    }
                    else if (secondNode.NodeType == DataNodeType.Folder)
                    {
                        result = 1;
                    }
                    else if (firstNode.NodeType == DataNodeType.Folder)
                    {
                        result = -1;
                    }
                }
                else if ((firstNode == null) && (secondNode != null))
                {
                    if (secondNode.NodeType == DataNodeType.Folder)
                    {
                        result = 1;
                    }
                    else
                    {
                        result = -1;
                    }
                }
                else if ((firstNode != null) && (secondNode == null))
                {
                    if (firstNode.NodeType == DataNodeType.Folder)
                    {
                        result = -1;
                    }
                    else
                    {
                        result = 1;
                    }
                }

                return result;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Equal strings return 0 at once. Otherwise spaces are removed and each string is split
        /// around digit runs, keeping them, so "Line10" becomes Line,10 and an empty trailing part.
        /// The first differing part decides; when all shared parts match, the string with more
        /// parts sorts first, so "A" against "A1" gives 1. "AB" and "A B" give 0. This needs
        /// _SortDict, which exists only during a sort.
        /// </summary>
        public static int SortNaturalCompare(string firstString, string secondString)
        {
            int result = 0;
            try
            {
                if (firstString == secondString)
                {
                    result = 0;
                }
                else
                {
                    // Split results are cached per string for the duration of one sort, since each
                    // name is compared many times.
                    if (!_SortDict.TryGetValue(firstString, out string[] partsFirst))
                    {
                        partsFirst = Regex.Split(firstString.Replace(" ", String.Empty), "([0-9]+)");
                        _SortDict.Add(firstString, partsFirst);
                    }

                    if (!_SortDict.TryGetValue(secondString, out string[] partsSecond))
                    {
                        partsSecond = Regex.Split(secondString.Replace(" ", String.Empty), "([0-9]+)");
                        _SortDict.Add(secondString, partsSecond);
                    }

                    for (int i = 0; i < partsFirst.Length && i < partsSecond.Length; i++)
                    {
                        if (partsFirst[i] != partsSecond[i])
                        {
                            result = SortNaturalComparePart(partsFirst[i], partsSecond[i]);
                            return result;
                        }
                    }

                    if (partsSecond.Length > partsFirst.Length)
                    {
                        result = 1;
                    }
                    else if (partsFirst.Length > partsSecond.Length)
                    {
                        result = -1;
                    }
                }

                return result;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Compares numerically only when both parts parse as int, so "10" beats "9" and "007"
        /// equals "7". Otherwise, including numbers too large for int, the parts are compared as
        /// strings with culture-sensitive CompareTo.
        /// </summary>
        private static int SortNaturalComparePart(string firstString, string secondString)
        {
            int result = 0;
            try
            {
                int value1;
                if (!int.TryParse(firstString, out value1))
                {
                    result = firstString.CompareTo(secondString);
                }
                else
                {
                    int value2;
                    if (!int.TryParse(secondString, out value2))
                    {
                        result = firstString.CompareTo(secondString);
                    }
                    else
                    {
                        result = value1.CompareTo(value2);
                    }
                }

                return result;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Resets every sort option, reads the direction from the first column and starts an empty
        /// split cache before any comparison runs.
        /// </summary>
        public static void OnTreeList_StartSorting(object sender, System.EventArgs e)
        {
            TreeList tl = sender as TreeList;
            _isSortFolderFirst = true;
            _isSortNatural = true;
            _isSortDescending = tl.Columns[0].SortOrder == SortOrder.Descending;
            _isSortIgnoreCase = true;
            _SortDict = new Dictionary<string, string[]>();
        }

        /// <summary>
        /// Drops the cache after the sort, so comparisons made outside a sort have no cache to use.
        /// </summary>
        public static void OnTreeList_EndSorting(object sender, System.EventArgs e)
        {
            _SortDict.Clear();
            _SortDict = null;
        }
        #endregion

        #region Styling TreeNodes, NodeType and Status

        /// <summary>
        /// Setting records are shown in italics. For records with IsBim360Based set, a checked out
        /// file adds bold and an offline status adds italics and the gray text color, each added to
        /// the existing font style.
        /// </summary>
        void OnTreeList_NodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
        {
            // set font and color
            CollaborationDataNodeBase cdnBase = GetCollaborationDataNodeBaseFromTreeNode(e.Node);
            if (cdnBase.IsSetting)
            {
                e.Appearance.Font = new Font(e.Appearance.Font, FontStyle.Italic);
            }
            if (cdnBase.IsBim360Based)
            {
                if (cdnBase.DocFile_CheckedOut)
                {
                    e.Appearance.Font = new Font(e.Appearance.Font, e.Appearance.Font.Style | FontStyle.Bold);
                }

                if (cdnBase.Bim360FileStatus.HasFlag(CollaborationDataNodeBase.VaultFileStatus.Offline))
                {
                    var color = LookAndFeelHelper.GetSystemColor(UserLookAndFeel.Default.ActiveLookAndFeel, SystemColors.GrayText);
                    e.Appearance.Font = new Font(e.Appearance.Font, e.Appearance.Font.Style | FontStyle.Italic);
                    e.Appearance.ForeColor = color;
                }
            }
        }

        /// <summary>
        /// Supplies the image shown before each node from the state image list.
        /// </summary>
        public static void OnTreeList_GetStateImage(object sender, GetStateImageEventArgs e) // tree start images
        {
            TreeListNode node = e.Node;
            CollaborationDataNodeBase cdnBase = GetCollaborationDataNodeBaseFromTreeNode(node);

            e.NodeImageIndex = GetTreeNodeImageIndex(cdnBase, node);
        }

        /// <summary>
        /// Builds a key from the node type and status suffixes and returns its index in the state
        /// list, where -1 shows no image. Project uses "ProjectVAULT" over "ProjectBIM360" when
        /// both apply; categories use the type name, as in "CategoryIso"; line groups prefer
        /// "Broken" over "Locked"; other types throw ArgumentOutOfRangeException.
        /// </summary>
        public static int GetTreeNodeImageIndex(CollaborationDataNodeBase dataNode, TreeListNode node)
        {
            var images = node.TreeList.StateImageList as ImageList;
            if (images != null)
            {
                string name;
                switch (dataNode.NodeType)
                {
                    case DataNodeType.Project:
                        name = dataNode.NodeType.ToString();
                        if (dataNode.IsBim360Based)
                        {
                            name = dataNode.NodeType + "BIM360";
                        }
                        if (dataNode.IsVaultBased)
                        {
                            name = dataNode.NodeType + "VAULT";
                        }

                        break;
                    case DataNodeType.Folder:
                    case DataNodeType.IsoStyle:
                        name = dataNode.NodeType.ToString();
                        break;
                    case DataNodeType.Drawing:
                    {
                        CollaborationDataNodeBase dataNodeBase = dataNode;
                        name = dataNodeBase.NodeType.ToString();
                            // The broken suffix is added only for records that are also default
                            // based; the locked suffix is appended after it.
                            if (dataNodeBase.IsBroken && dataNodeBase.IsDefaultBased)
                            {
                        name += "Broken";
                            }
                            if (dataNodeBase.IsLocked)
                            {
                                name += "Locked";
                            }
                        }
                        break;
                    case DataNodeType.LineGroup:
                    {
                        CollaborationDataNodeBase dataNodeBase = dataNode;
                        name = dataNodeBase.NodeType.ToString();
                            if (dataNodeBase.IsBroken)
                            {
                        name += "Broken";
                            }
                            else if (dataNodeBase.IsLocked)
                            {
                                name += "Locked";
                            }
                        }
                        break;
                    case DataNodeType.Category:
                    {
                        CollaborationDataNodeBase dataNodeBase = dataNode;
                        name = dataNodeBase.NodeType + dataNodeBase.CategoryType.ToString();
                        break;
                        }
                    case DataNodeType.MiscFile:
                    {
                        CollaborationDataNodeBase dataNodeBase = dataNode;
                        // Misc files key on their extension, as in "MiscFile.pdf"; the first file
                        // with an extension adds its system icon to the shared list for this
                        // scheme, later files reuse it, and any failure leaves the index at -1.
                        name = dataNode.NodeType + dataNodeBase.FileExtensionWithDot;
                        if (!images.Images.ContainsKey(name))
                        {
                            try
                            {
                                using (Bitmap bitmap = IconManager.GetSmallIconAsBitmap(dataNodeBase.FilePath))
                                {
                                    if (bitmap != null)
                                    {
                                        images.Images.Add(name, bitmap);
                                    }
                                }
                            }
                            catch (System.Exception)
                            {
                            }
                        }
                        break;
                    }
                    case DataNodeType.SpecFile:
                        {
                            CollaborationDataNodeBase dataNodeBase = dataNode;
                            name =  dataNodeBase.NodeType.ToString();
                            if (dataNodeBase.IsBroken && dataNodeBase.IsDefaultBased)
                            {
                                name += "Broken";
                            }
                        }
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                if (!string.IsNullOrEmpty(name))
                {
                    return images.Images.IndexOfKey(name);
                }
            }

            return -1;
        }

        /// <summary>
        /// The index is also stored on the node's ImageIndex, alongside the event result.
        /// </summary>
        public static void OnTreeList_GetSelectImage(object sender, GetSelectImageEventArgs e) // tree start images
        {
            TreeListNode node = e.Node;
            int idx = GetBim360TreeNodeImageIndex(GetCollaborationDataNodeBaseFromTreeNode(node), node);
            e.NodeImageIndex = idx;
            node.ImageIndex = idx;
        }

        /// <summary>
        /// External records with IsBim360Based set use "External"; a status of None returns -1,
        /// which leaves no image. A NotCheckout status on a broken record uses the plain
        /// NotCheckout key; otherwise the enum's own name is the key, and names without a
        /// registered image yield -1.
        /// </summary>
        public static int GetBim360TreeNodeImageIndex(CollaborationDataNodeBase dataNode, TreeListNode node)
        {
            var images = node.TreeList.SelectImageList as ImageList;
            if (images != null)
            {
                string name = null;
                if (dataNode.IsBim360Based && dataNode.IsExternal)
                {
                    name = "External";
                }
                else
                {
                    if (dataNode.Bim360FileStatus == CollaborationDataNodeBase.VaultFileStatus.None)
                    {
                        name = "DEFAULT";
                        return -1; // -1 is empty
                    }
                    else if (dataNode.Bim360FileStatus.HasFlag(
                                 CollaborationDataNodeBase.VaultFileStatus.NotCheckout) && dataNode.IsBroken) // very improbable
                    {
                        name = CollaborationDataNodeBase.VaultFileStatus.NotCheckout.ToString();
                    } 
                    else
                    {
                        name = dataNode.Bim360FileStatus.ToString();
                    }
                }

                if (!string.IsNullOrWhiteSpace(name))
                {
                    return images.Images.IndexOfKey(name);
                }
            }

            return -1;
        }

        #endregion

        #region Colors and Images

        /// <summary>
        /// Lazily created caches shared by every instance for the whole process.
        /// </summary>
        private static ImageList _twistieImageList = null;
        private static SelectImageListClass _selectImageListClass = null;
        private static StateImageListClass _stateImageListClass = null;

        /// <summary>
        /// Builds one 16x16, 32 bit list per color scheme on first request and returns the same
        /// list afterwards. Its keys are the ones GetTreeNodeImageIndex composes from node types
        /// and suffixes, and misc file icons are added to it later.
        /// </summary>
        [Obsolete("Use property 'StateImageList' instead.")]
        public class StateImageListClass
        {
            private Dictionary<ColorScheme, ImageList> _stateImageList =
                new Dictionary<ColorScheme, ImageList>();

            public ImageList this[ColorScheme scheme]
            {
                get
                {
                    ImageList stateImageList = null;
                    if (_stateImageList.ContainsKey(scheme))
                    {
                        stateImageList = _stateImageList[scheme];
                    }
                    else
                    {
                        stateImageList = new ImageList
                        {
                            ImageSize = new Size(16, 16),
                            ColorDepth = ColorDepth.Depth32Bit,
                            TransparentColor = Color.Transparent
                        };

                        // Project keys: the plain type name, and the BIM360 and VAULT variants
                        // chosen in GetTreeNodeImageIndex.
                        stateImageList.Images.Add(DataNodeType.Project.ToString(),
                            PlantToolsResources.PPM_Tree_Project);
                        stateImageList.Images.Add(DataNodeType.Project + "BIM360",
                            PlantToolsResources.AutodeskCollaborationCloud_16x16);
                        stateImageList.Images.Add(DataNodeType.Project + "VAULT",
                            PlantToolsResources.PrjVault);

                        // default DRAWING
                        stateImageList.Images.Add(DataNodeType.Drawing.ToString(),
                            PlantToolsResources.PPM_Tree_DrawingImage);
                        stateImageList.Images.Add(DataNodeType.Drawing + "Locked",
                            PlantToolsResources.PPM_Tree_DrawingImage_Locked);
                        stateImageList.Images.Add(DataNodeType.Drawing + "Broken",
                            PlantToolsResources.PPM_Tree_DrawingImage_Broken);

                        // XREF...
                        stateImageList.Images.Add(DataNodeType.Drawing + "XRefed",
                            PlantToolsResources.PPM_Tree_XRefImage);
                        stateImageList.Images.Add(DataNodeType.Drawing + "XRefedLocked",
                            PlantToolsResources.PPM_Tree_XRefImage_Locked);
                        stateImageList.Images.Add(DataNodeType.Drawing + "XRefedBroken",
                            PlantToolsResources.PPM_Tree_XRefImage_Broken);
                        stateImageList.Images.Add(DataNodeType.Drawing + "XRefedExternal",
                            PlantToolsResources.PPM_Tree_XRefImage_External);
                        stateImageList.Images.Add(DataNodeType.Drawing + "XRefedLockedExternal",
                            PlantToolsResources.PPM_Tree_XRefImage_Locked_External);
                        stateImageList.Images.Add(DataNodeType.Drawing + "XRefedBrokenExternal",
                            PlantToolsResources.PPM_Tree_XRefImage_Broken);

                        // FOLDER
                        stateImageList.Images.Add(DataNodeType.Folder.ToString(),
                            PlantToolsResources.PPM_Tree_FolderImage);
                        stateImageList.Images.Add(DataNodeType.Category + CategoryType.Pid.ToString(),
                            PlantToolsResources.PPM_Tree_PIDCategoryImage);
                        stateImageList.Images.Add(DataNodeType.Category + CategoryType.P3d.ToString(),
                            PlantToolsResources.PPM_Tree_P3DCategoryImage);
                        stateImageList.Images.Add(DataNodeType.Category + CategoryType.Ortho.ToString(),
                            PlantToolsResources.PPM_Tree_OrthoCategoryImage);
                        stateImageList.Images.Add(DataNodeType.Category + CategoryType.Iso.ToString(),
                            PlantToolsResources.PPM_Tree_IsoCategoryImage);
                        stateImageList.Images.Add(DataNodeType.Category + CategoryType.RelatedFiles.ToString(),
                            PlantToolsResources.PPM_Tree_RelatedDocsCategoryImage);
                        stateImageList.Images.Add(DataNodeType.Category + CategoryType.Spec.ToString(),
                            PlantToolsResources.PPM_Tree_SpecCategoryImage);
                        // Appending an empty string yields the plain "SpecFile" key, which matches
                        // the name GetTreeNodeImageIndex builds for a spec file that is not
                        // broken.
                        stateImageList.Images.Add(DataNodeType.SpecFile + "",
                            PlantToolsResources.PPM_Tree_SpecImage);
                        stateImageList.Images.Add(DataNodeType.SpecFile + "Current",
                            PlantToolsResources.PPM_Tree_SpecImage_Active);
                        stateImageList.Images.Add(DataNodeType.SpecFile + "NoPipingSpec",
                            PlantToolsResources.PPM_Tree_SpecImage_NoPipe);
                        stateImageList.Images.Add(DataNodeType.SpecFile + "Broken",
                            PlantToolsResources.PPM_Tree_SpecImage_Broken);

                        stateImageList.Images.Add(DataNodeType.LineGroup.ToString(),
                            PlantToolsResources.PPM_Tree_PipeLine);
                        stateImageList.Images.Add(DataNodeType.IsoStyle.ToString(),
                            PlantToolsResources.PPM_Tree_IsoStyleImage);
                        stateImageList.Images.Add(DataNodeType.LineGroup + "Broken",
                            PlantToolsResources.PPM_Tree_PipeLine_Broken);
                        stateImageList.Images.Add(DataNodeType.LineGroup + "Locked",
                            PlantToolsResources.PPM_Tree_PipeLine_Locked);
                        stateImageList.Images.Add(DataNodeType.LineGroup + "Locked",
                            PlantToolsResources.PPM_Tree_PipeLine_Locked);

                        // Dark and Mid share the dark image set, while Light and any other scheme
                        // use the plain set; the keys are the same in both, so lookups do not
                        // depend on the scheme.
                        switch (scheme)
                        {
                            case ColorScheme.Dark:
                            case ColorScheme.Mid:
                                stateImageList.Images.Add("Ortho_Top_View",
                                    PlantToolsResources.Ortho_Top_View_Dark);
                                stateImageList.Images.Add("Ortho_Bottom_View",
                                    PlantToolsResources.Ortho_Bottom_View_Dark);
                                stateImageList.Images.Add("Ortho_Left_View",
                                    PlantToolsResources.Ortho_Left_View_Dark);
                                stateImageList.Images.Add("Ortho_Right_View",
                                    PlantToolsResources.Ortho_Right_View_Dark);
                                stateImageList.Images.Add("Ortho_Front_View",
                                    PlantToolsResources.Ortho_Front_View_Dark);
                                stateImageList.Images.Add("Ortho_Back_View",
                                    PlantToolsResources.Ortho_Back_View_Dark);
                                stateImageList.Images.Add("Ortho_NW_View", PlantToolsResources.Ortho_NW_View_Dark);
                                stateImageList.Images.Add("Ortho_NE_View", PlantToolsResources.Ortho_NE_View_Dark);
                                stateImageList.Images.Add("Ortho_SW_View", PlantToolsResources.Ortho_SW_View_Dark);
                                stateImageList.Images.Add("Ortho_SE_View", PlantToolsResources.Ortho_SE_View_Dark);
                                stateImageList.Images.Add("Ortho_Current_View",
                                    PlantToolsResources.Ortho_Current_View_Dark);
                                stateImageList.Images.Add("Ortho_Top_View_HighLight",
                                    PlantToolsResources.Ortho_Top_View_HighLight_Dark);
                                stateImageList.Images.Add("Ortho_Bottom_View_HighLight",
                                    PlantToolsResources.Ortho_Bottom_View_HighLight_Dark);
                                stateImageList.Images.Add("Ortho_Left_View_HighLight",
                                    PlantToolsResources.Ortho_Left_View_HighLight_Dark);
                                stateImageList.Images.Add("Ortho_Right_View_HighLight",
                                    PlantToolsResources.Ortho_Right_View_HighLight_Dark);
                                stateImageList.Images.Add("Ortho_Front_View_HighLight",
                                    PlantToolsResources.Ortho_Front_View_HighLight_Dark);
                                stateImageList.Images.Add("Ortho_Back_View_HighLight",
                                    PlantToolsResources.Ortho_Back_View_HighLight_Dark);
                                stateImageList.Images.Add("Ortho_NW_View_HighLight",
                                    PlantToolsResources.Ortho_NW_View_HighLight_Dark);
                                stateImageList.Images.Add("Ortho_NE_View_HighLight",
                                    PlantToolsResources.Ortho_NE_View_HighLight_Dark);
                                stateImageList.Images.Add("Ortho_SW_View_HighLight",
                                    PlantToolsResources.Ortho_SW_View_HighLight_Dark);
                                stateImageList.Images.Add("Ortho_SE_View_HighLight",
                                    PlantToolsResources.Ortho_SE_View_HighLight_Dark);
                                stateImageList.Images.Add("Ortho_Current_View_HighLight",
                                    PlantToolsResources.Ortho_Current_View_HighLight_Dark);
                                break;
                            case ColorScheme.Light:
                            default:
                                stateImageList.Images.Add("Ortho_Top_View", PlantToolsResources.Ortho_Top_View);
                                stateImageList.Images.Add("Ortho_Bottom_View",
                                    PlantToolsResources.Ortho_Bottom_View);
                                stateImageList.Images.Add("Ortho_Left_View", PlantToolsResources.Ortho_Left_View);
                                stateImageList.Images.Add("Ortho_Right_View", PlantToolsResources.Ortho_Right_View);
                                stateImageList.Images.Add("Ortho_Front_View", PlantToolsResources.Ortho_Front_View);
                                stateImageList.Images.Add("Ortho_Back_View", PlantToolsResources.Ortho_Back_View);
                                stateImageList.Images.Add("Ortho_NW_View", PlantToolsResources.Ortho_NW_View);
                                stateImageList.Images.Add("Ortho_NE_View", PlantToolsResources.Ortho_NE_View);
                                stateImageList.Images.Add("Ortho_SW_View", PlantToolsResources.Ortho_SW_View);
                                stateImageList.Images.Add("Ortho_SE_View", PlantToolsResources.Ortho_SE_View);
                                stateImageList.Images.Add("Ortho_Current_View", PlantToolsResources.Ortho_Current_View);
                                stateImageList.Images.Add("Ortho_Top_View_HighLight",
                                    PlantToolsResources.Ortho_Top_View_HighLight);
                                stateImageList.Images.Add("Ortho_Bottom_View_HighLight",
                                    PlantToolsResources.Ortho_Bottom_View_HighLight);
                                stateImageList.Images.Add("Ortho_Left_View_HighLight",
                                    PlantToolsResources.Ortho_Left_View_HighLight);
                                stateImageList.Images.Add("Ortho_Right_View_HighLight",
                                    PlantToolsResources.Ortho_Right_View_HighLight);
                                stateImageList.Images.Add("Ortho_Front_View_HighLight",
                                    PlantToolsResources.Ortho_Front_View_HighLight);
                                stateImageList.Images.Add("Ortho_Back_View_HighLight",
                                    PlantToolsResources.Ortho_Back_View_HighLight);
                                stateImageList.Images.Add("Ortho_NW_View_HighLight",
                                    PlantToolsResources.Ortho_NW_View_HighLight);
                                stateImageList.Images.Add("Ortho_NE_View_HighLight",
                                    PlantToolsResources.Ortho_NE_View_HighLight);
                                stateImageList.Images.Add("Ortho_SW_View_HighLight",
                                    PlantToolsResources.Ortho_SW_View_HighLight);
                                stateImageList.Images.Add("Ortho_SE_View_HighLight",
                                    PlantToolsResources.Ortho_SE_View_HighLight);
                                stateImageList.Images.Add("Ortho_Current_View_HighLight",
                                    PlantToolsResources.Ortho_Current_View_HighLight);
                                break;
                        }

                        stateImageList.Images.Add("External", PlantToolsResources.PPM_Tree_Bim360_External);

                        // Cached only after all images were added, so a request for the same
                        // scheme reuses the full list.
                        _stateImageList[scheme] = stateImageList;
                    }

                    return stateImageList;
                }
            }
        }

        /// <summary>
        /// Same per scheme caching as the state list, holding the status images that
        /// GetBim360TreeNodeImageIndex looks up by enum name, plus "DEFAULT" and "External".
        /// </summary>
        [Obsolete("Use property 'SelectImageList' instead.")]
        public class SelectImageListClass
        {
            private Dictionary<ColorScheme, ImageList> _selectImageLists =
                new Dictionary<ColorScheme, ImageList>();

            public ImageList this[ColorScheme scheme]
            {
                get
                {
                    ImageList selectImageList = null;
                    if (_selectImageLists.ContainsKey(scheme))
                    {
                        selectImageList = _selectImageLists[scheme];
                    }
                    else
                    {
                        selectImageList = new ImageList
                        {
                            ImageSize = new Size(16, 16),
                            ColorDepth = ColorDepth.Depth32Bit,
                            TransparentColor = Color.Transparent
                        };

                        // Dark and Mid again share one image set; the keys match across schemes.
                        switch (scheme)
                        {
                            case ColorScheme.Dark:
                            case ColorScheme.Mid:
                                selectImageList.Images.Add("DEFAULT", PlantToolsResources.PPM_Tree_Bim360_Default_Dark);
                                selectImageList.Images.Add(CollaborationDataNodeBase.VaultFileStatus.CheckoutByOther.ToString(),
                                    PlantToolsResources.PPM_Tree_Bim360_CheckoutByOther_Dark);
                                selectImageList.Images.Add(CollaborationDataNodeBase.VaultFileStatus.CheckoutByOtherNotSameVersion.ToString(),
                                    PlantToolsResources.PPM_Tree_Bim360_CheckoutByOtherNotSameVersion_Dark);
                                selectImageList.Images.Add(CollaborationDataNodeBase.VaultFileStatus.CheckoutByOtherSameVersion.ToString(),
                                    PlantToolsResources.PPM_Tree_Bim360_CheckoutByOtherSameVersion_Dark);
                                selectImageList.Images.Add(CollaborationDataNodeBase.VaultFileStatus.CheckoutByUserNotSameVersion.ToString(),
                                    PlantToolsResources.PPM_Tree_Bim360_CheckoutByUserNotSameVersion_Dark);
                                selectImageList.Images.Add(CollaborationDataNodeBase.VaultFileStatus.CheckoutByUserOffline.ToString(),
                                    PlantToolsResources.PPM_Tree_Bim360_CheckoutByUserOffline_Dark);
                                selectImageList.Images.Add(CollaborationDataNodeBase.VaultFileStatus.CheckoutByUserSameVersion.ToString(),
                                    PlantToolsResources.PPM_Tree_Bim360_CheckoutByUserSameVersion_Dark);
                                selectImageList.Images.Add(CollaborationDataNodeBase.VaultFileStatus.DeletedByServer.ToString(),
                                    PlantToolsResources.PPM_Tree_Bim360_DeletedByServer_Dark);
                                selectImageList.Images.Add(CollaborationDataNodeBase.VaultFileStatus.DeletedByServerOffline.ToString(),
                                    PlantToolsResources.PPM_Tree_Bim360_DeletedByServerOffline_Dark);
                                selectImageList.Images.Add(CollaborationDataNodeBase.VaultFileStatus.FileStorageRemoved.ToString(),
                                    PlantToolsResources.PPM_Tree_Bim360_FileStorageRemoved_Dark);
                                selectImageList.Images.Add(CollaborationDataNodeBase.VaultFileStatus.LifeCycleLocked.ToString(),
                                    PlantToolsResources.PPM_Tree_Bim360_LifeCycleLocked_Dark);
                                selectImageList.Images.Add(CollaborationDataNodeBase.VaultFileStatus.Locked.ToString(),
                                    PlantToolsResources.PPM_Tree_Bim360_Locked_Dark);
                                selectImageList.Images.Add(CollaborationDataNodeBase.VaultFileStatus.NoDocControl.ToString(),
                                    PlantToolsResources.PPM_Tree_Bim360_NoDocControl_Dark);
                                selectImageList.Images.Add(CollaborationDataNodeBase.VaultFileStatus.NoDocControlOffline.ToString(),
                                    PlantToolsResources.PPM_Tree_Bim360_NoDocControlOffline_Dark);
                                selectImageList.Images.Add(CollaborationDataNodeBase.VaultFileStatus.NotCheckout.ToString(),
                                    PlantToolsResources.PPM_Tree_Bim360_NotCheckout_Dark);
                                selectImageList.Images.Add(CollaborationDataNodeBase.VaultFileStatus.NotCheckoutNewerVersion.ToString(),
                                    PlantToolsResources.PPM_Tree_Bim360_NotCheckoutNewerVersion_Dark);
                                selectImageList.Images.Add(CollaborationDataNodeBase.VaultFileStatus.NotCheckoutNotSameVersion.ToString(),
                                    PlantToolsResources.PPM_Tree_Bim360_NotCheckoutNotSameVersion_Dark);
                                selectImageList.Images.Add(CollaborationDataNodeBase.VaultFileStatus.NotCheckoutSameVersion.ToString(),
                                    PlantToolsResources.PPM_Tree_Bim360_NotCheckoutSameVersion_Dark);
                                selectImageList.Images.Add(CollaborationDataNodeBase.VaultFileStatus.Offline.ToString(),
                                    PlantToolsResources.PPM_Tree_Bim360_Offline_Dark);
                                selectImageList.Images.Add(CollaborationDataNodeBase.VaultFileStatus.OutOfSync.ToString(),
                                    PlantToolsResources.PPM_Tree_Bim360_OutOfSync_Dark);
                                selectImageList.Images.Add(CollaborationDataNodeBase.VaultFileStatus.OutOfSyncOffline.ToString(),
                                    PlantToolsResources.PPM_Tree_Bim360_OutOfSyncOffline_Dark);
                                break;
                            case ColorScheme.Light:
                            default:
                                selectImageList.Images.Add("DEFAULT", PlantToolsResources.PPM_Tree_Bim360_Default);
                                selectImageList.Images.Add(CollaborationDataNodeBase.VaultFileStatus.CheckoutByOther.ToString(),
                                    PlantToolsResources.PPM_Tree_Bim360_CheckoutByOther);
                                selectImageList.Images.Add(CollaborationDataNodeBase.VaultFileStatus.CheckoutByOtherNotSameVersion.ToString(),
                                    PlantToolsResources.PPM_Tree_Bim360_CheckoutByOtherNotSameVersion);
                                selectImageList.Images.Add(CollaborationDataNodeBase.VaultFileStatus.CheckoutByOtherSameVersion.ToString(),
                                    PlantToolsResources.PPM_Tree_Bim360_CheckoutByOtherSameVersion);
                                selectImageList.Images.Add(CollaborationDataNodeBase.VaultFileStatus.CheckoutByUserNotSameVersion.ToString(),
                                    PlantToolsResources.PPM_Tree_Bim360_CheckoutByUserNotSameVersion);
                                selectImageList.Images.Add(CollaborationDataNodeBase.VaultFileStatus.CheckoutByUserOffline.ToString(),
                                    PlantToolsResources.PPM_Tree_Bim360_CheckoutByUserOffline);
                                selectImageList.Images.Add(CollaborationDataNodeBase.VaultFileStatus.CheckoutByUserSameVersion.ToString(),
                                    PlantToolsResources.PPM_Tree_Bim360_CheckoutByUserSameVersion);
                                selectImageList.Images.Add(CollaborationDataNodeBase.VaultFileStatus.DeletedByServer.ToString(),
                                    PlantToolsResources.PPM_Tree_Bim360_DeletedByServer);
                                selectImageList.Images.Add(CollaborationDataNodeBase.VaultFileStatus.DeletedByServerOffline.ToString(),
                                    PlantToolsResources.PPM_Tree_Bim360_DeletedByServerOffline);
                                selectImageList.Images.Add(CollaborationDataNodeBase.VaultFileStatus.FileStorageRemoved.ToString(),
                                    PlantToolsResources.PPM_Tree_Bim360_FileStorageRemoved);
                                selectImageList.Images.Add(CollaborationDataNodeBase.VaultFileStatus.LifeCycleLocked.ToString(),
                                    PlantToolsResources.PPM_Tree_Bim360_LifeCycleLocked);
                                selectImageList.Images.Add(CollaborationDataNodeBase.VaultFileStatus.Locked.ToString(),
                                    PlantToolsResources.PPM_Tree_Bim360_Locked);
                                selectImageList.Images.Add(CollaborationDataNodeBase.VaultFileStatus.NoDocControl.ToString(),
                                    PlantToolsResources.PPM_Tree_Bim360_NoDocControl);
                                selectImageList.Images.Add(CollaborationDataNodeBase.VaultFileStatus.NoDocControlOffline.ToString(),
                                    PlantToolsResources.PPM_Tree_Bim360_NoDocControlOffline);
                                selectImageList.Images.Add(CollaborationDataNodeBase.VaultFileStatus.NotCheckout.ToString(),
                                    PlantToolsResources.PPM_Tree_Bim360_NotCheckout);
                                selectImageList.Images.Add(CollaborationDataNodeBase.VaultFileStatus.NotCheckoutNewerVersion.ToString(),
                                    PlantToolsResources.PPM_Tree_Bim360_NotCheckoutNewerVersion);
                                selectImageList.Images.Add(CollaborationDataNodeBase.VaultFileStatus.NotCheckoutNotSameVersion.ToString(),
                                    PlantToolsResources.PPM_Tree_Bim360_NotCheckoutNotSameVersion);
                                selectImageList.Images.Add(CollaborationDataNodeBase.VaultFileStatus.NotCheckoutSameVersion.ToString(),
                                    PlantToolsResources.PPM_Tree_Bim360_NotCheckoutSameVersion);
                                selectImageList.Images.Add(CollaborationDataNodeBase.VaultFileStatus.Offline.ToString(),
                                    PlantToolsResources.PPM_Tree_Bim360_Offline);
                                selectImageList.Images.Add(CollaborationDataNodeBase.VaultFileStatus.OutOfSync.ToString(), PlantToolsResources.PPM_Tree_Bim360_OutOfSync);
                                selectImageList.Images.Add(CollaborationDataNodeBase.VaultFileStatus.OutOfSyncOffline.ToString(), PlantToolsResources.PPM_Tree_Bim360_OutOfSyncOffline);
                                break;
                        }

                        selectImageList.Images.Add("External", PlantToolsResources.PPM_Tree_Bim360_External);

                        _selectImageLists[scheme] = selectImageList;
                    }

                    return selectImageList;
                }
            }
        }

        /// <summary>
        /// One 13x15 list shared by all trees and all schemes, keyed by the four tree state
        /// constants below.
        /// </summary>
        public static ImageList TwistieImageList
        {
            get
            {
                if (_twistieImageList == null)
                {
                    _twistieImageList = new ImageList
                    {
                        ImageSize = new Size(13, 15),
                        ColorDepth = ColorDepth.Depth32Bit,
                        TransparentColor = Color.Transparent
                    };

                    _twistieImageList.Images.Add(TREESTATE_COLLAPSED, PlantToolsResources.TreeCollapsed);
                    _twistieImageList.Images.Add(TREESTATE_EXPANDED, PlantToolsResources.TreeExpanded);
                    _twistieImageList.Images.Add(TREESTATE_PLUS, PlantToolsResources.TreePlus);
                    _twistieImageList.Images.Add(TREESTATE_MINUS, PlantToolsResources.TreeMinus);
                }

                return _twistieImageList;
            }
        }

        /// <summary>
        /// Created on first access and then shared; it builds its per scheme lists itself.
        /// </summary>
        public static SelectImageListClass SelectImageList
        {
            get
            {
                if (_selectImageListClass == null)
                {
                    _selectImageListClass = new SelectImageListClass();
                }

                return _selectImageListClass;
            }
        }

        /// <summary>
        /// Created on first access and then shared, like the select image list.
        /// </summary>
        public static StateImageListClass StateImageList
        {
            get
            {
                if (_stateImageListClass == null)
                {
                    _stateImageListClass = new StateImageListClass();
                }

                return _stateImageListClass;
            }
        }

        /// <summary>
        /// Image keys of the twistie list.
        /// </summary>
        public const string TREESTATE_EXPANDED = "Expanded";
        public const string TREESTATE_COLLAPSED = "Collapsed";
        public const string TREESTATE_PLUS = "Plus";
        public const string TREESTATE_MINUS = "Minus";

        #endregion

        #region Utilities

        /// <summary>
        /// True only for a non-empty relative path containing the backslash-delimited migrated
        /// legacy iso folder; the match is case-sensitive.
        /// </summary>
        static bool IsMigratedIsoDrawing(string relativePath)
        {
            return (!string.IsNullOrEmpty(relativePath) &&
                    relativePath.Contains(@"Isometric\Migrated Legacy Isos\"));
        }

        #endregion

        /// <summary>
        /// Raised from the static focus handler with the focused record and its tree node.
        /// </summary>
        public EventHandler<CollaborationTreeUtilFocusChangedEventArgs> FocusChanged;

        private void RaiseFocusChanged(CollaborationDataNodeBase nodeData, TreeListNode node)
        {
            FocusChanged?.Invoke(this,
                new CollaborationTreeUtilFocusChangedEventArgs(nodeData, node));
        }
    }
}
