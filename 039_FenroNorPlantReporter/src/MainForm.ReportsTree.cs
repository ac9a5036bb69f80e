/*
 * Shows stored report revisions in a tab with a tree on the left and a grid on the right.
 * InitializeReportsTab creates the controls once and must run before UpdateReportsTab.
 * UpdateReportsTab shows or hides the tab and rebuilds the tree. BuildReportsTree groups each
 * report name that has revisions by the query type of its configuration. Under each report it adds
 * project, folder, drawing and unknown nodes, resolved through a guid-to-name map built from the
 * project managers' P&ID and piping hierarchies. Node Tags carry the state: null for categories,
 * the report name for reports, and a ReportsEntityNodeInfo for entities, and focus changes read
 * them to fill or clear the grid.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Runtime;
using System.Security.Cryptography;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Enums;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Query;
using FenroNor.PlantToolsCommon;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraSplashScreen;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using log4net;

namespace FenroNor.PlantReporter;

public partial class MainForm : XtraFormWithHelpButton
{
    #region Reports tab

    private void InitializeReportsTab()
    {
        try
        {
            // The order of images matters because nodes use fixed indices. 0 is P&ID, 1 is 3D, 2
            // is drawings, 3 is unknown, 4 is the default project icon, 5 is Vault, 6 is the
            // collaboration cloud, 7 is folders and 8 is drawings.
            _reportsTreeIcons = new ImageCollection
            {
                ImageSize = new Size(16, 16)
            };
            _reportsTreeIcons.AddImage(FenroNor.PlantToolResources.Resources.PlantToolsResources.PPM_Tree_PIDCategoryImage);
            _reportsTreeIcons.AddImage(FenroNor.PlantToolResources.Resources.PlantToolsResources.PPM_Tree_P3DCategoryImage);
            _reportsTreeIcons.AddImage(FenroNor.PlantToolResources.Resources.PlantToolsResources.DrawingDataImage);
            _reportsTreeIcons.AddImage(FenroNor.PlantToolResources.Resources.PlantToolsResources.SysIcon_Question_16x16);
            _reportsTreeIcons.AddImage(_images.Images[2]);
            _reportsTreeIcons.AddImage(FenroNor.PlantToolResources.Resources.PlantToolsResources.Vault);
            _reportsTreeIcons.AddImage(FenroNor.PlantToolResources.Resources.PlantToolsResources.AutodeskCollaborationCloud_16x16);
            _reportsTreeIcons.AddImage(_images.Images[1]);
            _reportsTreeIcons.AddImage(_images.Images[0]);

            _reportsTab = new XtraTabPage();
            _reportsSplit = new SplitContainerControl();
            _reportsTreeList = new TreeList();
            _reportsGridControl = new GridControl();
            _reportsGridView = new GridView();
            _reportsMemoEdit_RW = new RepositoryItemMemoEdit();
            _reportsDateEdit = new RepositoryItemDateEdit();
            ((ISupportInitialize)_reportsSplit).BeginInit();
            _reportsSplit.Panel1.SuspendLayout();
            _reportsSplit.Panel2.SuspendLayout();
            _reportsSplit.SuspendLayout();
            ((ISupportInitialize)_reportsTreeList).BeginInit();
            ((ISupportInitialize)_reportsGridControl).BeginInit();
            ((ISupportInitialize)_reportsGridView).BeginInit();
            ((ISupportInitialize)_reportsMemoEdit_RW).BeginInit();
            ((ISupportInitialize)_reportsDateEdit).BeginInit();
            _reportsTab.SuspendLayout();

            _reportsTreeList.Name = "_reportsTreeList";
            _reportsTreeList.Dock = DockStyle.Fill;
            // A single column holds each node's caption; its header is hidden by ShowColumns =
            // false.
            TreeListColumn reportsColumn = _reportsTreeList.Columns.Add();
            reportsColumn.Caption = FenroNor.PlantToolResources.Resources.PlantToolsResources.PR_ReportsTab_Title;
            reportsColumn.Visible = true;
            reportsColumn.VisibleIndex = 0;
            _reportsTreeList.OptionsBehavior.Editable = false;
            _reportsTreeList.OptionsView.ShowColumns = false;
            _reportsTreeList.OptionsView.ShowHorzLines = false;
            _reportsTreeList.OptionsView.ShowVertLines = false;
            _reportsTreeList.OptionsView.ShowIndicator = false;
            // Node ImageIndex and SelectImageIndex values index into this collection, so they
            // depend on the order of images above.
            _reportsTreeList.SelectImageList = _reportsTreeIcons;
            _reportsTreeList.OptionsFind.AlwaysVisible = true;
            // In Filter mode, typing in the always-visible find panel hides non-matching nodes
            // instead of only highlighting them.
            _reportsTreeList.OptionsFind.Behavior = FindPanelBehavior.Filter;
            _reportsTreeList.OptionsFind.ShowCloseButton = false;
            _reportsTreeList.OptionsFind.ShowFindButton = false;
            // Focus changes drive the grid: entity nodes fill it and every other node clears it.
            _reportsTreeList.FocusedNodeChanged += OnReportsTreeList_FocusedNodeChanged;

            _reportsMemoEdit_RW.Name = "_reportsMemoEdit_RW";
            _reportsMemoEdit_RW.ReadOnly = false;

            _reportsDateEdit.Name = "_reportsDateEdit";
            _reportsDateEdit.AutoHeight = false;
            _reportsDateEdit.Buttons.AddRange(new[]
            {
                new EditorButton(ButtonPredefines.Combo)
            });
            // The "G" general date/long time pattern is used for display, editing and the mask
            // alike, so edited values parse back in the same culture-specific form they are shown
            // in.
            _reportsDateEdit.CalendarTimeEditing = DefaultBoolean.True;
            _reportsDateEdit.CalendarTimeProperties.Buttons.AddRange(new[]
            {
                new EditorButton(ButtonPredefines.Combo)
            });
            _reportsDateEdit.DisplayFormat.FormatType = FormatType.DateTime;
            _reportsDateEdit.DisplayFormat.FormatString = "G";
            _reportsDateEdit.EditFormat.FormatType = FormatType.DateTime;
            _reportsDateEdit.EditFormat.FormatString = "G";
            _reportsDateEdit.MaskSettings.Set("mask", "G");

            _reportsGridControl.Name = "_reportsGridControl";
            _reportsGridControl.Dock = DockStyle.Fill;
            _reportsGridControl.MainView = _reportsGridView;
            // The memo and date editors are registered in the grid's repository so that grid
            // columns can use them as in-place editors.
            _reportsGridControl.RepositoryItems.AddRange(new RepositoryItem[]
            {
                _reportsMemoEdit_RW,
                _reportsDateEdit
            });
            // With these buttons hidden, the navigator offers no way to append, remove or start
            // and end edits on rows.
            _reportsGridControl.EmbeddedNavigator.Buttons.Append.Visible = false;
            _reportsGridControl.EmbeddedNavigator.Buttons.Remove.Visible = false;
            _reportsGridControl.EmbeddedNavigator.Buttons.Edit.Visible = false;
            _reportsGridControl.EmbeddedNavigator.Buttons.EndEdit.Visible = false;
            _reportsGridControl.EmbeddedNavigator.Buttons.CancelEdit.Visible = false;

            _reportsGridView.Name = "_reportsGridView";
            _reportsGridView.GridControl = _reportsGridControl;
            _reportsGridView.OptionsView.ColumnAutoWidth = false;
            _reportsGridView.OptionsView.RowAutoHeight = true;
            _reportsGridView.OptionsView.ShowGroupPanel = false;
            _reportsGridView.OptionsFind.AlwaysVisible = true;
            _reportsGridView.OptionsFind.Behavior = FindPanelBehavior.Filter;
            _reportsGridView.OptionsFind.FindPanelLocation = FindPanelLocation.GroupPanel;
            _reportsGridView.OptionsFind.ShowCloseButton = false;
            _reportsGridView.OptionsFind.ShowFindButton = false;
            _reportsGridView.OptionsSelection.MultiSelect = true;
            // RowSelect lets the user select several whole rows at once, and SelectionChanged
            // reports each change.
            _reportsGridView.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;
            _reportsGridView.CellValueChanged += OnReportsGridView_CellValueChanged;
            _reportsGridView.CustomColumnDisplayText += OnReportsGridView_CustomColumnDisplayText;
            _reportsGridView.ValidatingEditor += OnReportsGridView_ValidatingEditor;
            _reportsGridView.PopupMenuShowing += OnReportsGridView_PopupMenuShowing;
            _reportsGridView.SelectionChanged += OnReportsGridView_SelectionChanged;
            _reportsGridView.CustomColumnSort += OnReportsGridView_CustomColumnSort;

            _reportsSplit.Name = "_reportsSplit";
            _reportsSplit.Dock = DockStyle.Fill;
            // Horizontal places the tree and grid side by side, with the tree panel starting 220
            // pixels wide.
            _reportsSplit.Horizontal = true;
            _reportsSplit.Panel1.Controls.Add(_reportsTreeList);
            _reportsSplit.Panel2.Controls.Add(_reportsGridControl);
            _reportsSplit.SplitterPosition = 220;

            _reportsTab.Name = "_reportsTab";
            _reportsTab.Text = FenroNor.PlantToolResources.Resources.PlantToolsResources.PR_ReportsTab_Title;
            // The page starts hidden, and UpdateReportsTab decides whether it is shown.
            _reportsTab.PageVisible = false;
            _reportsTab.Controls.Add(_reportsSplit);

            _dataTabControl.TabPages.Add(_reportsTab);

            _reportsTab.ResumeLayout(false);
            ((ISupportInitialize)_reportsDateEdit).EndInit();
            ((ISupportInitialize)_reportsMemoEdit_RW).EndInit();
            ((ISupportInitialize)_reportsGridView).EndInit();
            ((ISupportInitialize)_reportsGridControl).EndInit();
            ((ISupportInitialize)_reportsTreeList).EndInit();
            _reportsSplit.Panel1.ResumeLayout(false);
            _reportsSplit.Panel2.ResumeLayout(false);
            _reportsSplit.ResumeLayout(false);
            ((ISupportInitialize)_reportsSplit).EndInit();
        }
        catch (Exception ex)
        {
            // Errors are logged and not rethrown, so the form keeps opening even if the tab is
            // only partly built.
            Log.Error(ex.Message, ex);
        }
    }

    private void UpdateReportsTab()
    {
        try
        {
            // Returns early when initialization never created the tab.
            if (_reportsTab == null)
                return;

            // A null PRSharedSettings counts as disabled, just like an invalid project or revision
            // definition being switched off.
            bool enabled = Manager.Instance.IsCurrentProjectValid &&
                           Manager.Instance.PRSharedSettings != null &&
                           Manager.Instance.PRSharedSettings.RevisionDefinitionEnabled;

            _reportsTab.PageVisible = enabled;
            // Clearing the tree and grid on disable keeps data from a previous project off the
            // hidden tab.
            if (!enabled)
            {
                _reportsTreeList.Nodes.Clear();
                ClearReportsGrid();
                return;
            }

            // The conversion runs on every enabled update, before the tree is rebuilt.
            ConvertReportsDateTimesToUtcIfNeeded();
            BuildReportsTree();
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message, ex);
        }
    }

    private void BuildReportsTree()
    {
        // EndUpdate sits in finally, so the tree repaints once and is released even after the
        // early return or an exception.
        _reportsTreeList.BeginUpdate();
        try
        {
            _reportsTreeList.Nodes.Clear();
            ClearReportsGrid();

            // Any return value is discarded; the call is made before reports are classified below.
            Manager.Instance.GetAvailableReportConfigs();
            // The entity map and project icon are recomputed on every rebuild and kept in fields
            // that AddEntityNodes reads.
            _reportsEntityMap = BuildProjectEntityMap();
            _reportsProjectIconIndex = GetReportsProjectIconIndex();

            List<string> reportsWithData = Manager.Instance.RevisionsHandler.GetReportNamesWithRevisions();
            // A null or empty list leaves the tree empty, since it was cleared above.
            if (reportsWithData == null || reportsWithData.Count == 0)
                return;

            var pidReports = new List<string>();
            var pipingReports = new List<string>();
            var drawingReports = new List<string>();
            var unknownReports = new List<string>();

            foreach (string reportName in reportsWithData)
            {
                // A null result means no configuration with a query could be found, and the report
                // is filed under unknown.
                QueryType? queryType = ClassifyReport(reportName);
                if (!queryType.HasValue)
                {
                    unknownReports.Add(reportName);
                    continue;
                }

                switch (queryType.Value)
                {
                    case QueryType.PIDClasses:
                        pidReports.Add(reportName);
                        break;

                    case QueryType.Plant3DClasses:
                        pipingReports.Add(reportName);
                        break;

                    case QueryType.Drawings:
                        drawingReports.Add(reportName);
                        break;

                    // Reports whose query type is Revisions are dropped and appear in no category.
                    case QueryType.Revisions:
                        break;

                    default:
                        unknownReports.Add(reportName);
                        break;
                }
            }

            // Categories always appear in this fixed order with icons 0 to 3, and a category with
            // no reports adds no node.
            AddReportsCategoryNode(FenroNor.PlantToolResources.Resources.PlantToolsResources.General_CategoryPID, 0, pidReports);
            AddReportsCategoryNode(FenroNor.PlantToolResources.Resources.PlantToolsResources.General_Category3D, 1, pipingReports);
            AddReportsCategoryNode(FenroNor.PlantToolResources.Resources.PlantToolsResources.QryDefForm_Drawings, 2, drawingReports);
            AddReportsCategoryNode(FenroNor.PlantToolResources.Resources.PlantToolsResources.PR_ReportsTab_UnknownCategory, 3, unknownReports);

            _reportsTreeList.ExpandAll();
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message, ex);
        }
        finally
        {
            _reportsTreeList.EndUpdate();
        }
    }

    private void AddReportsCategoryNode(string caption, int iconIndex, List<string> reportNames)
    {
        if (reportNames == null || reportNames.Count == 0)
            return;

        // A null parent makes this a root node, and a null Tag marks it as a category, so focusing
        // it clears the grid.
        TreeListNode categoryNode = _reportsTreeList.AppendNode(new object[] { caption }, null);
        categoryNode.ImageIndex = iconIndex;
        categoryNode.SelectImageIndex = iconIndex;
        categoryNode.Tag = null;

        // Reports are sorted case-insensitively in the current culture, so "alpha", "Beta" and
        // "charlie" keep that order.
        foreach (string reportName in reportNames.OrderBy(o => o, StringComparer.CurrentCultureIgnoreCase))
        {
            TreeListNode reportNode = _reportsTreeList.AppendNode(new object[] { reportName }, categoryNode);
            reportNode.ImageIndex = -1;
            reportNode.SelectImageIndex = -1;
            // The name string in Tag is what FindReportNode matches on. Because it is not a
            // ReportsEntityNodeInfo, focusing a report node clears the grid.
            reportNode.Tag = reportName;
            AddEntityNodes(reportNode, reportName);
        }
    }

    private void AddEntityNodes(TreeListNode reportNode, string reportName)
    {
        // A null or empty guid in this list stands for revisions stored at project level, not for
        // a folder or drawing.
        List<string> projectGuids = Manager.Instance.RevisionsHandler.GetReportEntityGuids(reportName);
        if (projectGuids == null || projectGuids.Count == 0)
            return;

        bool hasProjectLevelNode = false;
        var folders = new List<(string Guid, string Name)>();
        var drawings = new List<(string Guid, string Name)>();
        var unknownGuids = new List<string>();

        foreach (string entityGuid in projectGuids)
        {
            if (string.IsNullOrEmpty(entityGuid))
            {
                hasProjectLevelNode = true;
                continue;
            }

            // Normalizing lets differently formatted guids match the map keys, while the original
            // guid is kept for the data query.
            string normalizedGuid = NormalizeGuid(entityGuid);
            if (_reportsEntityMap != null && _reportsEntityMap.TryGetValue(normalizedGuid, out ReportsEntityInfo entityInfo))
            {
                if (entityInfo.IsFolder)
                    folders.Add((entityGuid, entityInfo.Name));
                else
                    drawings.Add((entityGuid, entityInfo.Name));
            }
            else
            {
                unknownGuids.Add(entityGuid);
            }
        }

        // At most one project node is added, and its guid list holds a single empty string so the
        // query targets the project-level rows.
        if (hasProjectLevelNode)
        {
            AppendEntityNode(reportNode,
                             FenroNor.PlantToolResources.Resources.PlantToolsResources.PR_ReportsTab_ProjectNode,
                             _reportsProjectIconIndex,
                             reportName,
                             new List<string> { string.Empty });
        }

        // Folders come before drawings, each group sorted by display name. For example, guids "",
        // F, D and X, where F is a folder, D is a drawing and X is unmapped, give Project, F, D
        // and then Unknown(X).
        foreach ((string guid, string displayName) folder in folders.OrderBy(o => o.Name, StringComparer.CurrentCultureIgnoreCase))
        {
            AppendEntityNode(reportNode, folder.displayName, 7, reportName, new List<string> { folder.guid });
        }

        foreach ((string guid, string displayName) drawing in drawings.OrderBy(o => o.Name, StringComparer.CurrentCultureIgnoreCase))
        {
            AppendEntityNode(reportNode, drawing.displayName, 8, reportName, new List<string> { drawing.guid });
        }

        // Every unmatched guid is grouped under one unknown node whose list carries all of them,
        // so selecting it shows their rows together.
        if (unknownGuids.Count > 0)
        {
            AppendEntityNode(reportNode,
                             FenroNor.PlantToolResources.Resources.PlantToolsResources.PR_ReportsTab_UnknownCategory,
                             3,
                             reportName,
                             unknownGuids);
        }
    }

    private void AppendEntityNode(TreeListNode reportNode, string caption, int iconIndex, string reportName, List<string> guids)
    {
        TreeListNode node = _reportsTreeList.AppendNode(new object[] { caption }, reportNode);
        node.ImageIndex = iconIndex;
        node.SelectImageIndex = iconIndex;
        // The report name and guid list in this Tag are what FillReportsGridForEntity passes to
        // GetReportRevisionData.
        node.Tag = new ReportsEntityNodeInfo
        {
            ReportName = reportName,
            Guids = guids
        };
    }

    private QueryType? ClassifyReport(string reportName)
    {
        try
        {
            // The loaded collection is tried first. Only when it has no entry is the file read
            // from disk, using the registered path or else the computed one.
            ReportConfiguration reportConfig = ReportConfigurationCollection.Instance?[reportName];
            if (reportConfig == null)
            {
                string fileName = Manager.Instance.ReportFilesPath.ContainsKey(reportName) ?
                    Manager.Instance.ReportFilesPath[reportName] :
                    Manager.Instance.GetRepConfigFullPath(reportName);
                reportConfig = ReportConfiguration.Instance.Load(fileName, true);
            }

            // A missing configuration or query yields null, which the caller files under unknown.
            if (reportConfig?.Query == null)
                return null;

            return reportConfig.Query.QueryType;
        }
        catch (Exception ex)
        {
            // A failed load is logged as a warning, and the report lands under unknown instead of
            // aborting the tree build.
            Log.Warn(ex.Message);
            return null;
        }
    }

    private Dictionary<string, ReportsEntityInfo> BuildProjectEntityMap()
    {
        // The keys are normalized guids compared ordinally without case, so a guid in a different
        // letter case still matches.
        var result = new Dictionary<string, ReportsEntityInfo>(StringComparer.OrdinalIgnoreCase);

        try
        {
            List<ProjectManager> managers = Manager.Instance.CurrentProjectManagers;
            if (managers == null)
                return result;

            foreach (ProjectManager projectManager in managers)
            {
                // Both the P&ID and the piping hierarchies of every manager go into one map, and
                // the first entry for a guid is kept.
                CollectEntities(projectManager.GetPidDrawingsAndFolders(), projectManager, result);
                CollectEntities(projectManager.GetPipingDrawingsAndFolders(), projectManager, result);
            }
        }
        catch (Exception ex)
        {
            // On failure, whatever was collected so far is returned, and unmapped guids then
            // appear under the unknown node.
            Log.Error(ex.Message, ex);
        }

        return result;
    }

    private void CollectEntities(ProjectItem parent, ProjectManager projectManager, Dictionary<string, ReportsEntityInfo> map)
    {
        if (parent == null)
            return;

        Collection<ProjectItem> childItems = null;
        // Only these two item types have child lists; any other parent contributes nothing.
        if (parent is DrawingsAndFoldersProjectItem drawingsAndFolders)
            childItems = drawingsAndFolders.ChildItems;
        else if (parent is FolderProjectItem folder)
            childItems = folder.ChildItems;

        if (childItems == null)
            return;

        foreach (ProjectItem child in childItems)
        {
            if (child is DrawingFileProjectItem drawing)
            {
                string normalizedGuid = NormalizeGuid(drawing.Guid);
                // An empty normalized guid is skipped, and ContainsKey keeps the first name seen
                // for a guid that occurs more than once.
                if (!string.IsNullOrEmpty(normalizedGuid) && !map.ContainsKey(normalizedGuid))
                {
                    map[normalizedGuid] = new ReportsEntityInfo
                    {
                        IsFolder = false,
                        Name = projectManager.GetDrawingDisplayName(drawing)
                    };
                }
            }
            else if (child is FolderProjectItem childFolder)
            {
                string normalizedGuid = NormalizeGuid(childFolder.Guid);
                if (!string.IsNullOrEmpty(normalizedGuid) && !map.ContainsKey(normalizedGuid))
                {
                    map[normalizedGuid] = new ReportsEntityInfo
                    {
                        IsFolder = true,
                        Name = childFolder.Name
                    };
                }

                // Recursing after adding the folder walks the tree depth-first, so nested folders
                // and drawings at any depth are mapped.
                CollectEntities(childFolder, projectManager, map);
            }
        }
    }

    /// <summary>
    /// Parses the value to the canonical lowercase hyphenated form. For example,
    /// "{6F9619FF-8B86-D011-B42D-00C04FC964FF}" becomes "6f9619ff-8b86-d011-b42d-00c04fc964ff".
    /// Null or whitespace gives an empty string, and text that does not parse is returned trimmed.
    /// </summary>
    private static string NormalizeGuid(string guid)
    {
        if (string.IsNullOrWhiteSpace(guid))
            return string.Empty;

        try
        {
            var g = new Guid(guid);
            return g.ToString();
        }
        catch (Exception)
        {
            return guid.Trim();
        }
    }

    private int GetReportsProjectIconIndex()
    {
        try
        {
            List<ProjectManager> managers = Manager.Instance.CurrentProjectManagers;
            // Only the first manager's project folder decides the icon.
            string projectFolder = managers != null && managers.Count > 0 ? managers[0].ProjectFolder : null;
            if (!string.IsNullOrEmpty(projectFolder))
            {
                FenroNor.AcPlant.ProjectCollaborationType type = FenroNor.PlantToolsCommon.Utils.GetProjectCollaborationType(projectFolder);
                // Cloud projects map to 6 and Vault projects to 5. Any other type, a missing
                // folder or an error falls through to the default 4.
                switch (type)
                {
                    case FenroNor.AcPlant.ProjectCollaborationType.ACCCloud:
                        return 6;
                    case FenroNor.AcPlant.ProjectCollaborationType.Vault:
                        return 5;
                }
            }
        }
        catch (Exception ex)
        {
            Log.Warn(ex.Message);
        }

        return 4;
    }

    private void SelectReportInTree(string reportName)
    {
        try
        {
            if (string.IsNullOrEmpty(reportName) || _reportsTreeList == null)
                return;

            // FindReportNode searches depth-first and focuses the first report node whose name
            // matches, ignoring case.
            TreeListNode node = FindReportNode(_reportsTreeList.Nodes, reportName);
            if (node == null)
                return;

            // Setting FocusedNode raises the focus handler, which clears the grid for a report
            // node. MakeNodeVisible then expands its parents and scrolls it into view.
            _reportsTreeList.FocusedNode = node;
            _reportsTreeList.MakeNodeVisible(node);

            var currentReport = _reportsGridControl.Tag as string;
            // The grid's Tag is compared with the requested report, and the grid is refilled only
            // when they differ.
            if (currentReport == null || !string.Equals(currentReport, reportName, StringComparison.CurrentCultureIgnoreCase))
            {
                FillReportsGrid(reportName);
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message, ex);
        }
    }

    private static TreeListNode FindReportNode(TreeListNodes nodes, string reportName)
    {
        foreach (TreeListNode node in nodes)
        {
            // Only report nodes carry string Tags. Category Tags are null and entity Tags yield
            // null under the cast, so neither can match a non-empty name.
            if (string.Equals(node.Tag as string, reportName, StringComparison.CurrentCultureIgnoreCase))
                return node;

            TreeListNode childMatch = FindReportNode(node.Nodes, reportName);
            if (childMatch != null)
                return childMatch;
        }
        return null;
    }

    private void OnReportsTreeList_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
    {
        try
        {
            // e.Node is null when focus is cleared, and that case also clears the grid.
            var entityNode = e.Node?.Tag as ReportsEntityNodeInfo;
            if (entityNode != null)
                FillReportsGridForEntity(entityNode);
            else
                ClearReportsGrid();
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message, ex);
        }
    }

    private void FillReportsGrid(string reportName)
    {
        try
        {
            // Loads every revision row of the report, not narrowed to any entity.
            DataTable data = Manager.Instance.RevisionsHandler.GetReportRevisionData(reportName);
            BindReportsGrid(reportName, data);
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message, ex);
        }
    }

    private void FillReportsGridForEntity(ReportsEntityNodeInfo entity)
    {
        try
        {
            if (entity == null)
            {
                ClearReportsGrid();
                return;
            }

            // The guid list narrows the rows to one folder, one drawing, the project level (a
            // single empty string) or all unknown guids together.
            DataTable data = Manager.Instance.RevisionsHandler.GetReportRevisionData(entity.ReportName, entity.Guids);
            BindReportsGrid(entity.ReportName, data);
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message, ex);
        }
    }

    #endregion
}
