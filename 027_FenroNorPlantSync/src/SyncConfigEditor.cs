/*
 * Hosts a two-pane editor for a synchronization configuration: a fixed tree of sections on the
 * left and, stacked in the right pane, one editor control per section, with only the editor for
 * the focused node visible. SetCurrentConfiguration swaps in a SyncConfiguration and listens to
 * its Changed event, so each node's state icon (disabled at index 0, enabled at index 1) follows
 * the Synchronize flag of its section, and parent nodes light when any of their listed sections
 * does. Focusing a node hides every editor, then brings the matching one to front, hands it that
 * section's sync info and fills the details label. Two checkboxes write the Backup and
 * SubstituteProjectName flags straight into the configuration. The constructor order matters:
 * designer controls, captions, editors, tree, then hiding everything.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using log4net;
using FenroNor.PlantToolsCommon;
using DevExpress.XtraTreeList;

namespace FenroNor.PlantSync
{
    public partial class SyncConfigEditor : SyncConfigEditorBase
    {
        /// <summary>
        /// Image keys for enabled and disabled items; the tree's state icons are set by index into
        /// the image collection built in InitTreeView, not by these keys.
        /// </summary>
        private const string EnabledSyncItemImageKey = "syncItemEnabled";
        private const string DisabledSyncItemImageKey = "syncItemDisabled";

        /// <summary>
        /// Configuration being edited, or null when none has been set or when
        /// SetCurrentConfiguration received a SyncConfigurationBase that is not a
        /// SyncConfiguration. Every reader checks it for null: editors then receive null sync info,
        /// every node shows the disabled icon and both checkboxes are disabled and unchecked.
        /// </summary>
        private SyncConfiguration _currentConfig;

        /// <summary>
        /// One editor per section, each created once in InitEditors, docked to fill the right pane
        /// of the split container and kept hidden until its tree node is focused. Several fields
        /// share a class (OptionsSyncInfoEditor, SimpleSyncInfoEditor) and differ only in the
        /// captions passed to the constructor and in which configuration section UpdateSelectedNode
        /// binds to them.
        /// </summary>
        private PipeSpecsInPidSyncInfoEditor _pipeSpecsInPidEditor;
        private SimpleSyncInfoEditor _workHistoryPromptEditor;
        private GenPathsFileLocEditor _genPathFileLocEditor;
        private OptionsSyncInfoEditor _prjPropertiesEditor;
        private OptionsSyncInfoEditor _dwgPropertiesEditor;
        private OptionsSyncInfoEditor _projectReportsEditor;
        private OptionsSyncInfoEditor _fileNameFormatsEditor;
        private LineSettingsUserControl _lineSettingsEditor;
        private OptionsSyncInfoEditor _exportImportEditor;
        private PathsEditor _pathsEditor;
        private OptionsSyncInfoEditor _viewsEditor;
        private OptionsSyncInfoEditor _dwgHistoryStatusEditor;
        private OptionsSyncInfoEditor _selectionListsEditor;
        private SimpleSyncInfoEditor _validationSettingsEditor;
        private OptionsSyncInfoEditor _virtualFoldersEditor;
        private OptionsSyncInfoEditor _plantReporterEditor;
        private OptionsSyncInfoEditor _plantReporterFileEditor;
        private OptionsSyncInfoEditor _linkEditor;
        private OptionsSyncInfoEditor _specDrivenEditor;
        private OrthoDWGSyncInfoEditor _orthoDWGFileEditor;
        private ISOSyncInfoEditor _isoFileEditor;
        private LinkOptionsSyncInfoEditor _linkFileEditor;
        private SpecDrivenOptionsSyncInfoEditor _specDrivenFileEditor;
        private PDMOptionsSyncInfoEditor _pdmSyncOptionsEditor;
        private PlantExpressToolsOptionsSyncInfoEditor _plantExpressToolsSyncOptionsEditor;
        private PidClassesSyncInfoEditor _pidClassesEditor;
        private P3DPathsEditor _p3DpathsEditor;
        /// <summary>
        /// The P3D export/import, views and selection-list editors are separate instances from
        /// their P&amp;ID counterparts even though they get identical captions, so each binds to
        /// its own section (P3DExportImportSettings, P3DViews, P3DSelectionLists) without sharing
        /// state with the P&amp;ID one.
        /// </summary>
        private OptionsSyncInfoEditor _P3DexportImportEditor;
        private P3DLayerColorSettingsSyncInfoEditor _p3dLayerandColorSettingsEditor;
        private P3DPipeConnectionSettingsSyncInfoEditor _p3dPipeConnectionSettingsEditor;
        private SimpleSyncInfoEditor _p3DPnIDObjectMappingEditor;
        private SimpleSyncInfoEditor _p3DSpecUpdateSettingsEditor;
        private P3DMiscellaneousSettingsSyncInfoEditor _p3dMiscellaneousSettingsEditor;
        private P3DClassesSyncInfoEditor _p3dClassesEditor;
        private OptionsSyncInfoEditor _P3DselectionListsEditor;
        private OptionsSyncInfoEditor _P3DviewsEditor;

        /// <summary>
        /// The logger is looked up from LogHelper on each access rather than held in a field.
        /// </summary>
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Identifies what a tree node stands for; each node's TreeNodeTag carries one value, and
        /// both UpdateTreeNodeIcon and UpdateSelectedNode switch on it to pick the configuration
        /// section and the editor. A new section needs a value here plus a node, an editor, an icon
        /// case and a selection case.
        /// </summary>
        private enum TreeNodeType
        {
            GeneralSettings,
            ProjectDetails,
            WorkHistoryPrompts,
            GeneralPathsAndFileLocations,
            ProjectProperties,
            DrawingProperties,
            Reports,
            FileNameFormats,
            PIDDwgSettings,
            P3DDwgSettings,
            LineSettings,
            ExportImportSettings,
            P3DExportImportSettings,
            Paths,
            P3DPaths,
            P3DLayerAndColorSettings,
            P3DPipeConnectionSettings,
            P3DPnIDObjectMapping,
            P3DSpecUpdateSettings,
            P3DMiscellaneousSettings,
            P3DClasses,
            /// <summary>
            /// This value and P3DDataManagerConfiguration are bound to the configuration's Views
            /// and P3DViews sections respectively, both for icons and for the editor shown.
            /// </summary>
            DataManagerConfiguration,
            P3DDataManagerConfiguration,
            VirtualFolders,
            SelectionLists,
            P3DSelectionLists,
            DrawingHistoryStatus,
            ValidationSettings,
            PIDClasses,
            PipeSpecsInPid,
            PlantReporter,
            PlantReporterFile,
            Link,
            LinkFile,
            SpecDriven,
            SpecDrivenFile,
            OrthoDwgSettings,
            IsoSettings,
            PlantToolsSettings,
            PlantDataManagerSettings,
            PlantExpressToolsSettings,
        }

        /// <summary>
        /// Object stored in TreeListNode.Tag to tell nodes apart, since node text comes from
        /// localized resources and the same caption appears under both the P&amp;ID and the P3D
        /// branches. Both fields are readonly, so a tag never changes after the node is built.
        /// </summary>
        private class TreeNodeTag
        {
            private readonly TreeNodeType _nodeType;
            private readonly object _tag;

            /// <summary>
            /// Also carries an arbitrary payload in Tag; the switches in this class read only
            /// NodeType.
            /// </summary>
            public TreeNodeTag(TreeNodeType nodeType, object tag)
            {
                _nodeType = nodeType;
                _tag = tag;
            }

            /// <summary>
            /// Leaves Tag null. Every node built in InitTreeView uses this form, so the node type
            /// alone distinguishes nodes.
            /// </summary>
            public TreeNodeTag(TreeNodeType nodeType)
            {
                _nodeType = nodeType;
            }

            public TreeNodeType NodeType
            {
                get { return _nodeType; }
            }

            public object Tag
            {
                get { return _tag; }
            }
        }

        public SyncConfigEditor()
        {
            // Removing before adding keeps the handler from being attached twice to this static
            // event.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            // A static event holds a reference to this control through the handler, so it is
            // detached on Disposed; otherwise a disposed editor would stay reachable and keep
            // receiving language changes.
            this.Disposed += (s, e) => PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;

            // Must run first: Localize, InitEditors and InitTreeView all touch the
            // designer-created controls, which are null until this call.
            InitializeComponent();

            Localize();
            // Editors are created before the tree is filled, so any FocusedNodeChanged raised
            // while nodes are appended reaches UpdateSelectedNode with every editor field already
            // assigned.
            InitEditors();
            InitTreeView();

            // Starts with every editor hidden; nothing is shown until a node is focused or a
            // configuration is set.
            HideUserControls();
        }

        /// <summary>
        /// Sets the configuration.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        public override void SetCurrentConfiguration(SyncConfigurationBase configuration)
        {
            // Detaches from the previous configuration so its later changes no longer refresh this
            // tree's icons.
            if (_currentConfig != null)
            {
                _currentConfig.Changed -= OnCurrentConfig_Changed;
            }

            // The cast yields null for any base configuration of another type, which is then
            // handled exactly like having no configuration.
            _currentConfig = configuration as SyncConfiguration;
            if (_currentConfig != null)
            {
                // From here on, every Changed notification from the configuration recomputes the
                // whole tree's icons through OnCurrentConfig_Changed.
                _currentConfig.Changed += OnCurrentConfig_Changed;
            }

            // Refreshes everything that depends on the configuration at once: icons, the editor
            // for the focused node, and both checkboxes.
            UpdateFields();
        }

        /// <summary>
        /// Only these three captions are re-read when the language changes; tree node texts and
        /// editor captions are read once during construction.
        /// </summary>
        private void Localize()
        {
            _backupChkBox.Text = PlantToolsResources.BackupBeforeSynchronizeText;
            _Substitute_ProjectName.Text = PlantToolsResources.SubstituteProjectFolderName;
            _detailGroupBox.Text = PlantToolsResources.DetailsText;
        }

        /// <summary>
        /// Raised through the static PlantToolsLanguageChanged event subscribed in the constructor.
        /// </summary>
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Icons are refreshed before the selected node is rebound; the visible editor is re-handed
        /// its section from the new configuration, so switching configurations with a node focused
        /// shows the new values without refocusing.
        /// </summary>
        private void UpdateFields()
        {
            UpdateTreeNodesIcon(null);
            UpdateSelectedNode();
            UpdateBackupCheckBox();
            UpdateSustituteProjectNameCheckBox();
        }

        /// <summary>
        /// Setting Checked raises CheckedChanged, whose handler writes the same value back into the
        /// configuration; when no configuration is set, that handler's null check turns it into a
        /// no-op and the box is shown disabled and unchecked.
        /// </summary>
        private void UpdateBackupCheckBox()
        {
            _backupChkBox.Enabled = _currentConfig != null;
            _backupChkBox.Checked = _currentConfig == null ? false : _currentConfig.Backup;
        }

        /// <summary>
        /// Mirrors UpdateBackupCheckBox for SubstituteProjectName; the designer starts this box
        /// checked, and that initial value is replaced here by the configuration's flag, or by
        /// false when there is no configuration.
        /// </summary>
        private void UpdateSustituteProjectNameCheckBox()
        {
            _Substitute_ProjectName.Enabled = _currentConfig != null;
            _Substitute_ProjectName.Checked = _currentConfig == null ? false : _currentConfig.SubstituteProjectName;
        }

        /// <summary>
        /// Builds a fixed tree of six roots: General Settings, P&amp;ID drawing settings, P3D
        /// drawing settings, ortho drawing settings, iso settings and plant tools settings. Every
        /// node's text goes into column 0 and every node gets a TreeNodeTag. Node texts come from
        /// resources at this point and are not rebuilt by Localize.
        /// </summary>
        private void InitTreeView()
        {
          
            // The single column that SetValue(0, ...) fills for each node; the tree has no other
            // column.
            TreeListColumn col = _treeView.Columns.Add();
            col.FieldName = "Name";
            col.Visible = true;

            // Order fixes the state-image indexes used by UpdateTreeNodeIcon: index 0 is the
            // disabled image, index 1 the enabled one. Swapping the two AddImage calls would
            // invert every icon.
            ImageCollection sysImgLst = new ImageCollection();
            sysImgLst.AddImage(PlantToolsResources.SyncItemDisabled);
            sysImgLst.AddImage(PlantToolsResources.SyncItem);
            _treeView.StateImageList = sysImgLst;

            // AppendNode with a null parent makes a root; passing a node as the second argument
            // makes the new node its child.
            TreeListNode generalSyncItem = _treeView.AppendNode(null, null);
            generalSyncItem.SetValue(0, PlantToolsResources.GeneralSettingsText);
            generalSyncItem.Tag = new TreeNodeTag(TreeNodeType.GeneralSettings);
            // Project Details sits under General Settings and has three children: work history
            // prompts, general paths and file locations, and project properties.
            TreeListNode projectDetailsNode = _treeView.AppendNode(null, generalSyncItem);
            projectDetailsNode.SetValue(0, PlantToolsResources.ProjectDetailsText);
            projectDetailsNode.Tag = new TreeNodeTag(TreeNodeType.ProjectDetails);
            TreeListNode workHistoryPromptsNode = _treeView.AppendNode(null, projectDetailsNode);
            workHistoryPromptsNode.SetValue(0, PlantToolsResources.WorkHistoryPromptsText);
            workHistoryPromptsNode.Tag = new TreeNodeTag(TreeNodeType.WorkHistoryPrompts);
            TreeListNode generalPathsAndFileLocationsNode = _treeView.AppendNode(null, projectDetailsNode);
            generalPathsAndFileLocationsNode.SetValue(0, PlantToolsResources.GeneralPathsAndFileLocationsText);
            generalPathsAndFileLocationsNode.Tag = new TreeNodeTag(TreeNodeType.GeneralPathsAndFileLocations);
            TreeListNode projectPropertiesNode = _treeView.AppendNode(null, projectDetailsNode);
            projectPropertiesNode.SetValue(0, PlantToolsResources.ProjectPropertiesText);
            projectPropertiesNode.Tag = new TreeNodeTag(TreeNodeType.ProjectProperties);
            // Drawing properties and the next node are direct children of General Settings, beside
            // Project Details.
            TreeListNode drawingPropertiesNode = _treeView.AppendNode(null, generalSyncItem);
            drawingPropertiesNode.SetValue(0, PlantToolsResources.DrawingPropertiesText);
            drawingPropertiesNode.Tag = new TreeNodeTag(TreeNodeType.DrawingProperties);
            // Despite the variable name, this node is captioned and tagged as file-name formats,
            // so focusing it shows _fileNameFormatsEditor and its icon follows
            // FileNameFormats.Synchronize; the node tagged Reports is built under the P&ID root.
            TreeListNode reportsNode = _treeView.AppendNode(null, generalSyncItem);
            reportsNode.SetValue(0, PlantToolsResources.FileNameFormat);
            reportsNode.Tag = new TreeNodeTag(TreeNodeType.FileNameFormats);

            // P&ID drawing settings root with eleven children, from line settings to pipe specs;
            // its icon is the OR of the Synchronize flags of ten sections listed in
            // UpdateTreeNodeIcon.
            TreeListNode pidDwgSettingsNode = _treeView.AppendNode(null, null);
            pidDwgSettingsNode.SetValue(0, PlantToolsResources.PIDDwgSettings);
            pidDwgSettingsNode.Tag = new TreeNodeTag(TreeNodeType.PIDDwgSettings);
            TreeListNode lineSettingsNode = _treeView.AppendNode(null, pidDwgSettingsNode);
            lineSettingsNode.SetValue(0, PlantToolsResources.LineSettingsText);
            lineSettingsNode.Tag = new TreeNodeTag(TreeNodeType.LineSettings);
            TreeListNode exportImportNode = _treeView.AppendNode(null, pidDwgSettingsNode);
            exportImportNode.SetValue(0, PlantToolsResources.ExportImportSettingsText);
            exportImportNode.Tag = new TreeNodeTag(TreeNodeType.ExportImportSettings);
            TreeListNode pathsNode = _treeView.AppendNode(null, pidDwgSettingsNode);
            pathsNode.SetValue(0, PlantToolsResources.PathsText);
            pathsNode.Tag = new TreeNodeTag(TreeNodeType.Paths);
            // This is the node tagged Reports; it shows _projectReportsEditor bound to the Reports
            // section.
            TreeListNode projectReportsNode = _treeView.AppendNode(null, pidDwgSettingsNode);
            projectReportsNode.SetValue(0, PlantToolsResources.ProjectReportsText);
            projectReportsNode.Tag = new TreeNodeTag(TreeNodeType.Reports);
            // Captioned as data manager configuration and bound to the configuration's Views
            // section.
            TreeListNode viewsNode = _treeView.AppendNode(null, pidDwgSettingsNode);
            viewsNode.SetValue(0, PlantToolsResources.DataManagerConfigText);
            viewsNode.Tag = new TreeNodeTag(TreeNodeType.DataManagerConfiguration);
            TreeListNode virtualFoldersNode = _treeView.AppendNode(null, pidDwgSettingsNode);
            virtualFoldersNode.SetValue(0, PlantToolsResources.ProjectFolderStructureText);
            virtualFoldersNode.Tag = new TreeNodeTag(TreeNodeType.VirtualFolders);
            TreeListNode selectionListsNode = _treeView.AppendNode(null, pidDwgSettingsNode);
            selectionListsNode.SetValue(0, PlantToolsResources.SelectionListsText);
            selectionListsNode.Tag = new TreeNodeTag(TreeNodeType.SelectionLists);
            TreeListNode dwgHistoryStatusNode = _treeView.AppendNode(null, pidDwgSettingsNode);
            dwgHistoryStatusNode.SetValue(0, PlantToolsResources.DrawingHistoryStatusText);
            dwgHistoryStatusNode.Tag = new TreeNodeTag(TreeNodeType.DrawingHistoryStatus);
            TreeListNode validationSettingsNode = _treeView.AppendNode(null, pidDwgSettingsNode);
            validationSettingsNode.SetValue(0, PlantToolsResources.ValidationSettingsText);
            validationSettingsNode.Tag = new TreeNodeTag(TreeNodeType.ValidationSettings);
            TreeListNode pidClassesNode = _treeView.AppendNode(null, pidDwgSettingsNode);
            pidClassesNode.SetValue(0, PlantToolsResources.PIDClassesText);
            pidClassesNode.Tag = new TreeNodeTag(TreeNodeType.PIDClasses);
            TreeListNode pipeSpecsNode = _treeView.AppendNode(null, pidDwgSettingsNode);
            pipeSpecsNode.SetValue(0, PlantToolsResources.PipeSpecsInPIDText);
            pipeSpecsNode.Tag = new TreeNodeTag(TreeNodeType.PipeSpecsInPid);

            // P3D drawing settings root with ten children. Several reuse the P&ID captions
            // (export/import, paths, data manager configuration, selection lists), so two nodes
            // can show the same text; only their tags tell them apart.
            TreeListNode p3DDwgSettingsNode = _treeView.AppendNode(null, null);
            p3DDwgSettingsNode.SetValue(0, PlantToolsResources.P3DDwgSettings);
            p3DDwgSettingsNode.Tag = new TreeNodeTag(TreeNodeType.P3DDwgSettings);
            TreeListNode p3dExportImportNode = _treeView.AppendNode(null, p3DDwgSettingsNode);
            p3dExportImportNode.SetValue(0, PlantToolsResources.ExportImportSettingsText);
            p3dExportImportNode.Tag = new TreeNodeTag(TreeNodeType.P3DExportImportSettings);
            TreeListNode p3dPathsNode = _treeView.AppendNode(null, p3DDwgSettingsNode);
            p3dPathsNode.SetValue(0, PlantToolsResources.PathsText);
            p3dPathsNode.Tag = new TreeNodeTag(TreeNodeType.P3DPaths);
            TreeListNode p3dLayerandCoorSettingsNode = _treeView.AppendNode(null, p3DDwgSettingsNode);
            p3dLayerandCoorSettingsNode.SetValue(0, PlantToolsResources.LayerAndColorSettingsText);
            p3dLayerandCoorSettingsNode.Tag = new TreeNodeTag(TreeNodeType.P3DLayerAndColorSettings);
            TreeListNode p3dViewsNode = _treeView.AppendNode(null, p3DDwgSettingsNode);
            p3dViewsNode.SetValue(0, PlantToolsResources.DataManagerConfigText);
            p3dViewsNode.Tag = new TreeNodeTag(TreeNodeType.P3DDataManagerConfiguration);
            TreeListNode p3dSelectionListsNode = _treeView.AppendNode(null, p3DDwgSettingsNode);
            p3dSelectionListsNode.SetValue(0, PlantToolsResources.SelectionListsText);
            p3dSelectionListsNode.Tag = new TreeNodeTag(TreeNodeType.P3DSelectionLists);
            TreeListNode p3dPipeConnectionSettingsNode = _treeView.AppendNode(null, p3DDwgSettingsNode);
            p3dPipeConnectionSettingsNode.SetValue(0, PlantToolsResources.PipingConnectionSettingsText);
            p3dPipeConnectionSettingsNode.Tag = new TreeNodeTag(TreeNodeType.P3DPipeConnectionSettings);
            TreeListNode pnIDObjectMappingNode = _treeView.AppendNode(null, p3DDwgSettingsNode);
            pnIDObjectMappingNode.SetValue(0, PlantToolsResources.PnIDObjectMappingText);
            pnIDObjectMappingNode.Tag = new TreeNodeTag(TreeNodeType.P3DPnIDObjectMapping);
            TreeListNode specUpdateSettingsNode = _treeView.AppendNode(null, p3DDwgSettingsNode);
            specUpdateSettingsNode.SetValue(0, PlantToolsResources.SpecUpdateSettingsText);
            specUpdateSettingsNode.Tag = new TreeNodeTag(TreeNodeType.P3DSpecUpdateSettings);
            TreeListNode p3dMiscellaneousSettingsNode = _treeView.AppendNode(null, p3DDwgSettingsNode);
            // Collapses each doubled ampersand to a single one before the text goes into the tree
            // cell, so for example "A && B" is shown as "A & B".
            string miscelSettings = PlantToolsResources.MiscellaneousSettingsText.Replace("&&", "&");
            p3dMiscellaneousSettingsNode.SetValue(0, miscelSettings);
            p3dMiscellaneousSettingsNode.Tag = new TreeNodeTag(TreeNodeType.P3DMiscellaneousSettings);
            TreeListNode p3dClassesNode = _treeView.AppendNode(null, p3DDwgSettingsNode);
            p3dClassesNode.SetValue(0, PlantToolsResources.P3DClassesText);
            p3dClassesNode.Tag = new TreeNodeTag(TreeNodeType.P3DClasses);

            // Ortho and iso settings are roots with no children, each bound to a single file
            // section.
            TreeListNode orthoDwgSettingsNode = _treeView.AppendNode(null, null);
            orthoDwgSettingsNode.SetValue(0, PlantToolsResources.OrthoDwgSettings);
            orthoDwgSettingsNode.Tag = new TreeNodeTag(TreeNodeType.OrthoDwgSettings);
            TreeListNode isoSettingsNode = _treeView.AppendNode(null, null);
            isoSettingsNode.SetValue(0, PlantToolsResources.IsoSettings);
            isoSettingsNode.Tag = new TreeNodeTag(TreeNodeType.IsoSettings);

            // Plant tools root; its five children are tagged PlantDataManagerSettings,
            // PlantExpressToolsSettings, LinkFile, PlantReporterFile and SpecDrivenFile, and its
            // icon is the OR of those five sections' flags.
            TreeListNode plantToolsReporterSettingsNode = _treeView.AppendNode(null, null);
            plantToolsReporterSettingsNode.SetValue(0, PlantToolsResources.Node_PlantToolsSettingss);
            plantToolsReporterSettingsNode.Tag = new TreeNodeTag(TreeNodeType.PlantToolsSettings);

            TreeListNode plantDataManagerSettingsNode = _treeView.AppendNode(null, plantToolsReporterSettingsNode);
            plantDataManagerSettingsNode.SetValue(0, PlantToolsResources.PlantDataManagerSettings);
            plantDataManagerSettingsNode.Tag = new TreeNodeTag(TreeNodeType.PlantDataManagerSettings);

            TreeListNode plantExpressToolsSettingsNode = _treeView.AppendNode(null, plantToolsReporterSettingsNode);
            plantExpressToolsSettingsNode.SetValue(0, PlantToolsResources.PlantExpressToolsSettings);
            plantExpressToolsSettingsNode.Tag = new TreeNodeTag(TreeNodeType.PlantExpressToolsSettings);

            // Tagged LinkFile, so it shows _linkFileEditor and reads LinkFile.Synchronize.
            TreeListNode linkSettingsNode = _treeView.AppendNode(null, plantToolsReporterSettingsNode);
            linkSettingsNode.SetValue(0, PlantToolsResources.LinkSettings);
            linkSettingsNode.Tag = new TreeNodeTag(TreeNodeType.LinkFile);

            TreeListNode plantReporterSettingsNode = _treeView.AppendNode(null, plantToolsReporterSettingsNode);
            plantReporterSettingsNode.SetValue(0, PlantToolsResources.PlantReporterSettings);
            plantReporterSettingsNode.Tag = new TreeNodeTag(TreeNodeType.PlantReporterFile);

            TreeListNode specDrivenSettingsNode = _treeView.AppendNode(null, plantToolsReporterSettingsNode);
            specDrivenSettingsNode.SetValue(0, PlantToolsResources.SpecDrivenSettings);
            specDrivenSettingsNode.Tag = new TreeNodeTag(TreeNodeType.SpecDrivenFile);
        }

        /// <summary>
        /// Each editor is created, added to the right pane of the split container and docked to
        /// fill it. Because all editors occupy the same area, only the one shown and brought to
        /// front by UpdateSelectedNode is visible. A new editor needs all three steps here, a Hide
        /// call in HideUserControls and a case in UpdateSelectedNode.
        /// </summary>
        private void InitEditors()
        {
            _pipeSpecsInPidEditor = new PipeSpecsInPidSyncInfoEditor();
            _mainSplitContainer.Panel2.Controls.Add(_pipeSpecsInPidEditor);
            _pipeSpecsInPidEditor.Dock = DockStyle.Fill;

            // This SimpleSyncInfoEditor form passes null as its second caption; the PnID object
            // mapping and spec update editors below pass a caption there instead.
            _workHistoryPromptEditor = new SimpleSyncInfoEditor(
                PlantToolsResources.SyncOptions_MainGroupBox_Text, null,
                PlantToolsResources.WorkHistoryPromptsText);
            _mainSplitContainer.Panel2.Controls.Add(_workHistoryPromptEditor);
            _workHistoryPromptEditor.Dock = DockStyle.Fill;

            _genPathFileLocEditor = new GenPathsFileLocEditor(PlantToolsResources.PathsText);
            _mainSplitContainer.Panel2.Controls.Add(_genPathFileLocEditor);
            _genPathFileLocEditor.Dock = DockStyle.Fill;

            // This OptionsSyncInfoEditor form takes null for a third option caption plus a true
            // flag; the reports, file-name formats, export/import, views, folders and
            // reporter-file editors use the five-caption form instead.
            _prjPropertiesEditor = new OptionsSyncInfoEditor(
                PlantToolsResources.SyncOptions_MainGroupBox_Text,
                PlantToolsResources.AddMissingProjectPropCategsText,
                PlantToolsResources.RemoveProjectPropCategsNotInSourceText,
                null, true, PlantToolsResources.ProjectPropertiesText);
            _mainSplitContainer.Panel2.Controls.Add(_prjPropertiesEditor);
            _prjPropertiesEditor.Dock = DockStyle.Fill;

            _dwgPropertiesEditor = new OptionsSyncInfoEditor(
                PlantToolsResources.SyncOptions_MainGroupBox_Text,
                PlantToolsResources.AddMissingDwgPropCategsText,
                PlantToolsResources.RemoveDwgPropCategsNotInSourceText,
                null, true, PlantToolsResources.DrawingPropertiesText);
            _mainSplitContainer.Panel2.Controls.Add(_dwgPropertiesEditor);
            _dwgPropertiesEditor.Dock = DockStyle.Fill;

            // Five-caption form: group caption, add, remove and overwrite option captions, then
            // the title.
            _projectReportsEditor = new OptionsSyncInfoEditor(
                PlantToolsResources.SyncOptions_MainGroupBox_Text,
                PlantToolsResources.AddMissingReportsText,
                PlantToolsResources.RemoveReportsNotInSourceText,
                PlantToolsResources.OverwriteReportsText,
                PlantToolsResources.ProjectReportsText);
            _mainSplitContainer.Panel2.Controls.Add(_projectReportsEditor);
            _projectReportsEditor.Dock = DockStyle.Fill;

            _fileNameFormatsEditor = new OptionsSyncInfoEditor(
                PlantToolsResources.SyncOptions_MainGroupBox_Text,
                PlantToolsResources.AddMissingFileFormats,
                PlantToolsResources.RemoveFileFormatsNotInSource,
                PlantToolsResources.OverwriteFileFormatsText,
                PlantToolsResources.FileNameFormat);
            _mainSplitContainer.Panel2.Controls.Add(_fileNameFormatsEditor);
            _fileNameFormatsEditor.Dock = DockStyle.Fill;

            // Line settings use their own control class rather than a sync-info editor, but are
            // bound the same way through SetSyncInfo.
            _lineSettingsEditor = new LineSettingsUserControl(PlantToolsResources.LineSettingsText);
            _mainSplitContainer.Panel2.Controls.Add(_lineSettingsEditor);
            _lineSettingsEditor.Dock = DockStyle.Fill;

            _exportImportEditor = new OptionsSyncInfoEditor(
                PlantToolsResources.SyncOptions_MainGroupBox_Text,
                PlantToolsResources.AddMissingExpImpText,
                PlantToolsResources.RemoveExpImpNotInSourceText,
                PlantToolsResources.OverwriteImportExportText,
                PlantToolsResources.ExportImportSettingsText);
            _mainSplitContainer.Panel2.Controls.Add(_exportImportEditor);
            _exportImportEditor.Dock = DockStyle.Fill;

            // Same captions as _exportImportEditor; bound to P3DExportImportSettings by
            // UpdateSelectedNode.
            _P3DexportImportEditor = new OptionsSyncInfoEditor(
                PlantToolsResources.SyncOptions_MainGroupBox_Text,
                PlantToolsResources.AddMissingExpImpText,
                PlantToolsResources.RemoveExpImpNotInSourceText,
                PlantToolsResources.OverwriteImportExportText,
                PlantToolsResources.ExportImportSettingsText);
            _mainSplitContainer.Panel2.Controls.Add(_P3DexportImportEditor);
            _P3DexportImportEditor.Dock = DockStyle.Fill;

            // P&ID and P3D paths use different editor classes with the same title caption.
            _pathsEditor = new PathsEditor(
                PlantToolsResources.PathsText);
            _mainSplitContainer.Panel2.Controls.Add(_pathsEditor);
            _pathsEditor.Dock = DockStyle.Fill;

            _p3DpathsEditor = new P3DPathsEditor(
                PlantToolsResources.PathsText);
            _mainSplitContainer.Panel2.Controls.Add(_p3DpathsEditor);
            _p3DpathsEditor.Dock = DockStyle.Fill;

            _viewsEditor = new OptionsSyncInfoEditor(
                PlantToolsResources.SyncOptions_MainGroupBox_Text,
                PlantToolsResources.AddMissingViewsText,
                PlantToolsResources.RemoveViewsNotInSourceText,
                PlantToolsResources.OverwriteViewsText,
                PlantToolsResources.DataManagerConfigText);
            _mainSplitContainer.Panel2.Controls.Add(_viewsEditor);
            _viewsEditor.Dock = DockStyle.Fill;

            // Same captions as _viewsEditor; bound to P3DViews by UpdateSelectedNode.
            _P3DviewsEditor = new OptionsSyncInfoEditor(
                 PlantToolsResources.SyncOptions_MainGroupBox_Text,
                 PlantToolsResources.AddMissingViewsText,
                 PlantToolsResources.RemoveViewsNotInSourceText,
                 PlantToolsResources.OverwriteViewsText,
                 PlantToolsResources.DataManagerConfigText);
            _mainSplitContainer.Panel2.Controls.Add(_P3DviewsEditor);
            _P3DviewsEditor.Dock = DockStyle.Fill;

            _dwgHistoryStatusEditor = new OptionsSyncInfoEditor(
                PlantToolsResources.SyncOptions_MainGroupBox_Text,
                PlantToolsResources.AddMissingDwgHistStatusText,
                PlantToolsResources.RemoveDwgHistStatusNotInSourceText,
                null, true, PlantToolsResources.DrawingHistoryStatusText);
            _mainSplitContainer.Panel2.Controls.Add(_dwgHistoryStatusEditor);
            _dwgHistoryStatusEditor.Dock = DockStyle.Fill;

            _selectionListsEditor = new OptionsSyncInfoEditor(
                PlantToolsResources.SyncOptions_MainGroupBox_Text,
                PlantToolsResources.AddMissingListsValuesText,
                PlantToolsResources.RemoveListsValuesNotInSourceText,
                null, true, PlantToolsResources.SelectionListsText);
            _mainSplitContainer.Panel2.Controls.Add(_selectionListsEditor);
            _selectionListsEditor.Dock = DockStyle.Fill;

            // Same captions as _selectionListsEditor; bound to P3DSelectionLists by
            // UpdateSelectedNode.
            _P3DselectionListsEditor = new OptionsSyncInfoEditor(
                PlantToolsResources.SyncOptions_MainGroupBox_Text,
                PlantToolsResources.AddMissingListsValuesText,
                PlantToolsResources.RemoveListsValuesNotInSourceText,
                null, true, PlantToolsResources.SelectionListsText);
            _mainSplitContainer.Panel2.Controls.Add(_P3DselectionListsEditor);
            _P3DselectionListsEditor.Dock = DockStyle.Fill;

            _validationSettingsEditor = new SimpleSyncInfoEditor(
                PlantToolsResources.SyncOptions_MainGroupBox_Text, null,
                PlantToolsResources.ValidationSettingsText);
            _mainSplitContainer.Panel2.Controls.Add(_validationSettingsEditor);
            _validationSettingsEditor.Dock = DockStyle.Fill;

            _virtualFoldersEditor = new OptionsSyncInfoEditor(
                PlantToolsResources.SyncOptions_MainGroupBox_Text,
                PlantToolsResources.AddMissingFoldersText,
                PlantToolsResources.RemoveFoldersNotInSourceText,
                PlantToolsResources.OverwriteFoldersText,
                PlantToolsResources.ProjectFolderStructureText);
            _mainSplitContainer.Panel2.Controls.Add(_virtualFoldersEditor);
            _virtualFoldersEditor.Dock = DockStyle.Fill;

            _pidClassesEditor = new PidClassesSyncInfoEditor();
            _mainSplitContainer.Panel2.Controls.Add(_pidClassesEditor);
            _pidClassesEditor.Dock = DockStyle.Fill;

            _p3dClassesEditor = new P3DClassesSyncInfoEditor();
            _mainSplitContainer.Panel2.Controls.Add(_p3dClassesEditor);
            _p3dClassesEditor.Dock = DockStyle.Fill;

            _p3dLayerandColorSettingsEditor = new P3DLayerColorSettingsSyncInfoEditor();
            _mainSplitContainer.Panel2.Controls.Add(_p3dLayerandColorSettingsEditor);
            _p3dLayerandColorSettingsEditor.Dock = DockStyle.Fill;

            _p3dPipeConnectionSettingsEditor = new P3DPipeConnectionSettingsSyncInfoEditor();
            _mainSplitContainer.Panel2.Controls.Add(_p3dPipeConnectionSettingsEditor);
            _p3dPipeConnectionSettingsEditor.Dock = DockStyle.Fill;

            // Gets a second caption, unlike the work history and validation editors which pass
            // null there.
            _p3DPnIDObjectMappingEditor = new SimpleSyncInfoEditor(PlantToolsResources.SyncOptions_MainGroupBox_Text, PlantToolsResources.SyncPnIDObjectMappingText, PlantToolsResources.PnIDObjectMappingText);
            _mainSplitContainer.Panel2.Controls.Add(_p3DPnIDObjectMappingEditor);
            _p3DPnIDObjectMappingEditor.Dock = DockStyle.Fill;

            _p3DSpecUpdateSettingsEditor = new SimpleSyncInfoEditor(PlantToolsResources.SyncOptions_MainGroupBox_Text, PlantToolsResources.SyncSpecUpdateSettingsText, PlantToolsResources.SpecUpdateSettingsText);
            _mainSplitContainer.Panel2.Controls.Add(_p3DSpecUpdateSettingsEditor);
            _p3DSpecUpdateSettingsEditor.Dock = DockStyle.Fill;

            _p3dMiscellaneousSettingsEditor = new P3DMiscellaneousSettingsSyncInfoEditor();
            _mainSplitContainer.Panel2.Controls.Add(_p3dMiscellaneousSettingsEditor);
            _p3dMiscellaneousSettingsEditor.Dock = DockStyle.Fill;

            _plantReporterEditor = new OptionsSyncInfoEditor(
                PlantToolsResources.SyncOptions_MainGroupBox_Text, null, null,
                null, null);
            _mainSplitContainer.Panel2.Controls.Add(_plantReporterEditor);
            _plantReporterEditor.Dock = DockStyle.Fill;

            // Five-caption form; bound to the PlantReporterFile section when the plant reporter
            // node is focused.
            _plantReporterFileEditor = new OptionsSyncInfoEditor(
                PlantToolsResources.SyncOptions_MainGroupBox_Text,
                PlantToolsResources.PlantReporterFileAddOptionText,
                PlantToolsResources.PlantReporterFileRemoveOptionText,
                PlantToolsResources.PlantReporterFileOverwriteOptionText,
                PlantToolsResources.ConfigurationFilesLabelPR);
            _mainSplitContainer.Panel2.Controls.Add(_plantReporterFileEditor);
            _plantReporterFileEditor.Dock = DockStyle.Fill;

            _linkEditor = new OptionsSyncInfoEditor(
                PlantToolsResources.LinkSettingsText);
            _mainSplitContainer.Panel2.Controls.Add(_linkEditor);
            _linkEditor.Dock = DockStyle.Fill;

            _linkFileEditor = new LinkOptionsSyncInfoEditor();
            _mainSplitContainer.Panel2.Controls.Add(_linkFileEditor);
            _linkFileEditor.Dock = DockStyle.Fill;

            _specDrivenEditor = new OptionsSyncInfoEditor(
                PlantToolsResources.SpecDrivenSettingsText);
            _mainSplitContainer.Panel2.Controls.Add(_specDrivenEditor);
            _specDrivenEditor.Dock = DockStyle.Fill;

            _specDrivenFileEditor = new SpecDrivenOptionsSyncInfoEditor();
            _mainSplitContainer.Panel2.Controls.Add(_specDrivenFileEditor);
            _specDrivenFileEditor.Dock = DockStyle.Fill;

            _pdmSyncOptionsEditor = new PDMOptionsSyncInfoEditor();
            _mainSplitContainer.Panel2.Controls.Add(_pdmSyncOptionsEditor);
            _pdmSyncOptionsEditor.Dock = DockStyle.Fill;

            _plantExpressToolsSyncOptionsEditor = new PlantExpressToolsOptionsSyncInfoEditor();
            _mainSplitContainer.Panel2.Controls.Add(_plantExpressToolsSyncOptionsEditor);
            _plantExpressToolsSyncOptionsEditor.Dock = DockStyle.Fill;

            _orthoDWGFileEditor = new OrthoDWGSyncInfoEditor();
            _mainSplitContainer.Panel2.Controls.Add(_orthoDWGFileEditor);
            _orthoDWGFileEditor.Dock = DockStyle.Fill;

            _isoFileEditor = new ISOSyncInfoEditor();
            _mainSplitContainer.Panel2.Controls.Add(_isoFileEditor);
            _isoFileEditor.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Hides every editor field so that a newly focused node shows only its own editor. An
        /// editor left out of this list would stay visible under the next one selected.
        /// </summary>
        private void HideUserControls()
        {
            _pipeSpecsInPidEditor.Hide();
            _workHistoryPromptEditor.Hide();

            _genPathFileLocEditor.Hide();

            _prjPropertiesEditor.Hide();
            _dwgPropertiesEditor.Hide();

            _projectReportsEditor.Hide();
            _fileNameFormatsEditor.Hide();

            _lineSettingsEditor.Hide();

            _exportImportEditor.Hide();
            _pathsEditor.Hide();
            _viewsEditor.Hide();
            _dwgHistoryStatusEditor.Hide();
            _selectionListsEditor.Hide();

            _validationSettingsEditor.Hide();

            _virtualFoldersEditor.Hide();

            _pidClassesEditor.Hide();

            _plantReporterEditor.Hide();
            _plantReporterFileEditor.Hide();
            _linkEditor.Hide();
            _linkFileEditor.Hide();
            _specDrivenEditor.Hide();
            _specDrivenFileEditor.Hide();
            _pdmSyncOptionsEditor.Hide();
            _plantExpressToolsSyncOptionsEditor.Hide();
            _orthoDWGFileEditor.Hide();
            _isoFileEditor.Hide();

            _p3DpathsEditor.Hide();
            _P3DexportImportEditor.Hide();
            _p3dLayerandColorSettingsEditor.Hide();
            _p3dPipeConnectionSettingsEditor.Hide();
            _p3DPnIDObjectMappingEditor.Hide();
            _p3DSpecUpdateSettingsEditor.Hide();
            _p3dMiscellaneousSettingsEditor.Hide();
            _p3dClassesEditor.Hide();
            _P3DviewsEditor.Hide();
            _P3DselectionListsEditor.Hide();
        }

        
        /// <summary>
        /// Depth-first walk that updates each node and then its subtree; a null argument starts
        /// from the roots. For example, with null the walk visits General Settings, then Project
        /// Details, its three children, then Drawing Properties and the file-name formats node,
        /// before moving to the next root.
        /// </summary>
        private void UpdateTreeNodesIcon(TreeListNode parentNode)
        {
            foreach (TreeListNode nodeItem in parentNode == null ? _treeView.Nodes : parentNode.Nodes)
            {
                UpdateTreeNodeIcon(nodeItem);
                UpdateTreeNodesIcon(nodeItem);
            }
        }

        /// <summary>
        /// Sets a node's state image from the configuration: index 1 when its section, or for a
        /// parent any of its listed sections, is set to synchronize, otherwise index 0.
        /// </summary>
        private void UpdateTreeNodeIcon(TreeListNode treeNode)
        {
            // With no configuration every node shows the disabled image.
            if (_currentConfig == null)
            {
                treeNode.StateImageIndex = 0;
                return;
            }

            // Starts false, so a node type without a case below gets the disabled image.
            bool treeNodeEnabled = false;
            // Every node built in InitTreeView carries a TreeNodeTag; a node without one would
            // make this cast yield null and throw here.
            switch ((treeNode.Tag as TreeNodeTag).NodeType)
            {
                // Parent nodes OR their sections' flags. For example, if only
                // WorkHistoryPrompts.Synchronize is true, the work history node, Project Details
                // and General Settings all get index 1 while every other node gets 0.
                case TreeNodeType.GeneralSettings:
                    treeNodeEnabled = _currentConfig.WorkHistoryPrompts.Synchronize ||
                        _currentConfig.GenPathsAndFileLocations.Synchronize ||
                        _currentConfig.ProjectCategsProps.Synchronize ||
                        _currentConfig.DrawingCategsProps.Synchronize ||
                        _currentConfig.Reports.Synchronize;
                    break;
                // Covers exactly the three sections whose nodes sit under Project Details.
                case TreeNodeType.ProjectDetails:
                    treeNodeEnabled = _currentConfig.WorkHistoryPrompts.Synchronize ||
                        _currentConfig.GenPathsAndFileLocations.Synchronize ||
                        _currentConfig.ProjectCategsProps.Synchronize;
                    break;
                case TreeNodeType.WorkHistoryPrompts:
                    treeNodeEnabled = _currentConfig.WorkHistoryPrompts.Synchronize;
                    break;
                case TreeNodeType.GeneralPathsAndFileLocations:
                    treeNodeEnabled = _currentConfig.GenPathsAndFileLocations.Synchronize;
                    break;
                case TreeNodeType.ProjectProperties:
                    treeNodeEnabled = _currentConfig.ProjectCategsProps.Synchronize;
                    break;
                case TreeNodeType.DrawingProperties:
                    treeNodeEnabled = _currentConfig.DrawingCategsProps.Synchronize;
                    break;
                case TreeNodeType.Reports:
                    treeNodeEnabled = _currentConfig.Reports.Synchronize;
                    break;
                case TreeNodeType.FileNameFormats:
                    treeNodeEnabled = _currentConfig.FileNameFormats.Synchronize;
                    break;
                // Ten flags decide the P&ID root; its LineSettings through PipeSpecsInPid children
                // each read one of them below.
                case TreeNodeType.PIDDwgSettings:
                    treeNodeEnabled = _currentConfig.LineSettings.Synchronize ||
                        _currentConfig.ExportImportSettings.Synchronize ||
                        _currentConfig.Paths.Synchronize ||
                        _currentConfig.Views.Synchronize ||
                        _currentConfig.VirtualFolders.Synchronize ||
                        _currentConfig.SelectionLists.Synchronize ||
                        _currentConfig.DrawingHistoryStatus.Synchronize ||
                        _currentConfig.ValidationSettings.Synchronize ||
                        _currentConfig.PidClasses.Synchronize ||
                        _currentConfig.PipeSpecsInPid.Synchronize;
                    break;
                // Ten flags decide the P3D root, matching the ten children built under it.
                case TreeNodeType.P3DDwgSettings:
                    treeNodeEnabled = _currentConfig.P3DPaths.Synchronize ||
                        _currentConfig.P3DExportImportSettings.Synchronize ||
                        _currentConfig.P3DLayerAndColorSettings.Synchronize ||
                        _currentConfig.P3DViews.Synchronize ||
                        _currentConfig.P3DSelectionLists.Synchronize ||
                        _currentConfig.P3DPipeConnectionSettings.Synchronize ||
                        _currentConfig.P3DPnIDObjectMapping.Synchronize ||
                        _currentConfig.P3DSpecUpdateSettings.Synchronize ||
                        _currentConfig.P3DMiscellaneousSettings.Synchronize ||
                        _currentConfig.P3dClasses.Synchronize;
                    break;

                case TreeNodeType.LineSettings:
                    treeNodeEnabled = _currentConfig.LineSettings.Synchronize;
                    break;
                case TreeNodeType.ExportImportSettings:
                    treeNodeEnabled = _currentConfig.ExportImportSettings.Synchronize;
                    break;

                case TreeNodeType.P3DExportImportSettings:
                    treeNodeEnabled = _currentConfig.P3DExportImportSettings.Synchronize;
                    break;
                case TreeNodeType.Paths:
                    treeNodeEnabled = _currentConfig.Paths.Synchronize;
                    break;

                case TreeNodeType.P3DPaths:
                    treeNodeEnabled = _currentConfig.P3DPaths.Synchronize;
                    break;
                case TreeNodeType.P3DLayerAndColorSettings:
                    treeNodeEnabled = _currentConfig.P3DLayerAndColorSettings.Synchronize;
                    break;
                case TreeNodeType.P3DPipeConnectionSettings:
                    treeNodeEnabled = _currentConfig.P3DPipeConnectionSettings.Synchronize;
                    break;
                case TreeNodeType.P3DPnIDObjectMapping:
                    treeNodeEnabled = _currentConfig.P3DPnIDObjectMapping.Synchronize;
                    break;
                case TreeNodeType.P3DSpecUpdateSettings:
                    treeNodeEnabled = _currentConfig.P3DSpecUpdateSettings.Synchronize;
                    break;
                case TreeNodeType.P3DMiscellaneousSettings:
                    treeNodeEnabled = _currentConfig.P3DMiscellaneousSettings.Synchronize;
                    break;
                case TreeNodeType.DataManagerConfiguration:
                    treeNodeEnabled = _currentConfig.Views.Synchronize;
                    break;
                case TreeNodeType.P3DDataManagerConfiguration:
                    treeNodeEnabled = _currentConfig.P3DViews.Synchronize;
                    break;
                case TreeNodeType.VirtualFolders:
                    treeNodeEnabled = _currentConfig.VirtualFolders.Synchronize;
                    break;
                case TreeNodeType.SelectionLists:
                    treeNodeEnabled = _currentConfig.SelectionLists.Synchronize;
                    break;
                case TreeNodeType.P3DSelectionLists:
                    treeNodeEnabled = _currentConfig.P3DSelectionLists.Synchronize;
                    break;
                case TreeNodeType.DrawingHistoryStatus:
                    treeNodeEnabled = _currentConfig.DrawingHistoryStatus.Synchronize;
                    break;
                case TreeNodeType.ValidationSettings:
                    treeNodeEnabled = _currentConfig.ValidationSettings.Synchronize;
                    break;
                case TreeNodeType.PIDClasses:
                    treeNodeEnabled = _currentConfig.PidClasses.Synchronize;
                    break;
                case TreeNodeType.PipeSpecsInPid:
                    treeNodeEnabled = _currentConfig.PipeSpecsInPid.Synchronize;
                    break;
                case TreeNodeType.P3DClasses:
                    treeNodeEnabled = _currentConfig.P3dClasses.Synchronize;
                    break;
                case TreeNodeType.OrthoDwgSettings:
                    treeNodeEnabled = _currentConfig.OrthoDWGFile.Synchronize;
                    break;
                case TreeNodeType.IsoSettings:
                    treeNodeEnabled = _currentConfig.ISOFile.Synchronize;
                    break;
                // PlantReporter and PlantReporterFile read the same flag, as do the Link and
                // SpecDriven pairs below.
                case TreeNodeType.PlantReporter:
                    treeNodeEnabled = _currentConfig.PlantReporterFile.Synchronize;
                    break;
                case TreeNodeType.PlantReporterFile:
                    treeNodeEnabled = _currentConfig.PlantReporterFile.Synchronize;
                    break;
                case TreeNodeType.Link:
                    treeNodeEnabled = _currentConfig.LinkFile.Synchronize;
                    break;
                case TreeNodeType.LinkFile:
                    treeNodeEnabled = _currentConfig.LinkFile.Synchronize;
                    break;
                case TreeNodeType.SpecDriven:
                    treeNodeEnabled = _currentConfig.SpecDrivenFile.Synchronize;
                    break;
                case TreeNodeType.SpecDrivenFile:
                    treeNodeEnabled = _currentConfig.SpecDrivenFile.Synchronize;
                    break;
                case TreeNodeType.PlantDataManagerSettings:
                    treeNodeEnabled = _currentConfig.PDMFile.Synchronize;
                    break;
                case TreeNodeType.PlantExpressToolsSettings:
                    treeNodeEnabled = _currentConfig.PETFile.Synchronize;
                    break;
                // Plant tools root: lit if any of its five children's sections is set to
                // synchronize.
                case TreeNodeType.PlantToolsSettings:
                    treeNodeEnabled = _currentConfig.PlantReporterFile.Synchronize ||
                        _currentConfig.LinkFile.Synchronize ||
                        _currentConfig.SpecDrivenFile.Synchronize ||
                        _currentConfig.PDMFile.Synchronize ||
                        _currentConfig.PETFile.Synchronize;
                    break;
            }

            // Index values match the image order set in InitTreeView: 0 disabled, 1 enabled.
            treeNode.StateImageIndex = treeNodeEnabled ? 1 : 0;
        }

        /// <summary>
        /// Shows the editor for the focused node. Also called from UpdateFields, so a new
        /// configuration rebinds the visible editor without the user refocusing the node.
        /// </summary>
        private void UpdateSelectedNode()
        {
            // Hiding first means a node type without an editor, or an early return below, leaves
            // the right pane showing none.
            HideUserControls();

            TreeListNode selectedItem = _treeView.FocusedNode;
            // With no focused node the method returns before clearing the details label, so that
            // label keeps its previous text.
            if (selectedItem == null)
            {
                return;
            }

            // Cleared before the switch so node types without a case, such as the parent nodes,
            // show an empty details area.
            _detailsLbl.Text = string.Empty;
            // A node whose tag is not a TreeNodeTag leaves every editor hidden.
            TreeNodeTag tagItem = selectedItem.Tag as TreeNodeTag;
            if (tagItem == null)
            {
                return;
            }

            // Each case follows the same four steps: bring its editor to the front of the pane,
            // show it, hand it the matching configuration section (or null when no configuration
            // is set) and set the details text. Each section is read from _currentConfig at this
            // moment, so the editor is rebound on every focus change.
            switch (tagItem.NodeType)
            {
                case TreeNodeType.WorkHistoryPrompts:
                    _workHistoryPromptEditor.BringToFront();
                    _workHistoryPromptEditor.Show();
                    _workHistoryPromptEditor.SetSyncInfo(_currentConfig == null ? null :
                        _currentConfig.WorkHistoryPrompts);
                    _detailsLbl.Text = PlantToolsResources.Details_HistoryPrompt;
                    break;
                case TreeNodeType.GeneralPathsAndFileLocations:
                    _genPathFileLocEditor.BringToFront();
                    _genPathFileLocEditor.Show();
                    _genPathFileLocEditor.SetSyncInfo(_currentConfig == null ? null :
                        _currentConfig.GenPathsAndFileLocations);
                    _detailsLbl.Text = PlantToolsResources.Details_GeneralPath;
                    break;
                case TreeNodeType.ProjectProperties:
                    _prjPropertiesEditor.BringToFront();
                    _prjPropertiesEditor.Show();
                    _prjPropertiesEditor.SetSyncInfo(_currentConfig == null ? null :
                        _currentConfig.ProjectCategsProps);
                    _detailsLbl.Text = PlantToolsResources.Details_ProjectProperties;
                    break;
                case TreeNodeType.DrawingProperties:
                    _dwgPropertiesEditor.BringToFront();
                    _dwgPropertiesEditor.Show();
                    _dwgPropertiesEditor.SetSyncInfo(_currentConfig == null ? null :
                        _currentConfig.DrawingCategsProps);
                    _detailsLbl.Text = PlantToolsResources.Details_DrawingProperties;
                    break;
                case TreeNodeType.Reports:
                    _projectReportsEditor.BringToFront();
                    _projectReportsEditor.Show();
                    _projectReportsEditor.SetSyncInfo(_currentConfig == null ? null :
                        _currentConfig.Reports);
                    _detailsLbl.Text = PlantToolsResources.Details_Reports;
                    break;
                case TreeNodeType.FileNameFormats:
                    _fileNameFormatsEditor.BringToFront();
                    _fileNameFormatsEditor.Show();
                    _fileNameFormatsEditor.SetSyncInfo(_currentConfig == null ? null :
                        _currentConfig.FileNameFormats);
                    _detailsLbl.Text = PlantToolsResources.Details_FileNameFormats;
                    break;
                case TreeNodeType.LineSettings:
                    _lineSettingsEditor.BringToFront();
                    _lineSettingsEditor.Show();
                    _lineSettingsEditor.SetSyncInfo(_currentConfig == null ? null :
                        _currentConfig.LineSettings);
                    _detailsLbl.Text = PlantToolsResources.Details_LineSettings;
                    break;
                case TreeNodeType.ExportImportSettings:
                    _exportImportEditor.BringToFront();
                    _exportImportEditor.Show();
                    _exportImportEditor.SetSyncInfo(_currentConfig == null ? null :
                        _currentConfig.ExportImportSettings);
                    _detailsLbl.Text = PlantToolsResources.Details_ImportExport;
                    break;
                // The P3D export/import node gets its own details text, unlike the P3D views and
                // selection lists nodes, which reuse the P&ID texts.
                case TreeNodeType.P3DExportImportSettings:
                    _P3DexportImportEditor.BringToFront();
                    _P3DexportImportEditor.Show();
                    _P3DexportImportEditor.SetSyncInfo(_currentConfig == null ? null :
                        _currentConfig.P3DExportImportSettings);
                    _detailsLbl.Text = PlantToolsResources.Details_P3DImportExport;
                    break;
                case TreeNodeType.Paths:
                    _pathsEditor.BringToFront();
                    _pathsEditor.Show();
                    _pathsEditor.SetSyncInfo(_currentConfig == null ? null :
                        _currentConfig.Paths);
                    _detailsLbl.Text = PlantToolsResources.Details_Paths;
                    break;
                case TreeNodeType.P3DPaths:
                    _p3DpathsEditor.BringToFront();
                    _p3DpathsEditor.Show();
                    _p3DpathsEditor.SetSyncInfo(_currentConfig == null ? null :
                        _currentConfig.P3DPaths);
                    _detailsLbl.Text = PlantToolsResources.Details_P3DPaths;
                    break;
                case TreeNodeType.P3DLayerAndColorSettings:
                    _p3dLayerandColorSettingsEditor.BringToFront();
                    _p3dLayerandColorSettingsEditor.Show();
                    _p3dLayerandColorSettingsEditor.SetSyncInfo(_currentConfig == null ? null :
                        _currentConfig.P3DLayerAndColorSettings);
                    _detailsLbl.Text = PlantToolsResources.Details_LayerAndColor;
                    break;
                case TreeNodeType.P3DPipeConnectionSettings:
                    _p3dPipeConnectionSettingsEditor.BringToFront();
                    _p3dPipeConnectionSettingsEditor.Show();
                    _p3dPipeConnectionSettingsEditor.SetSyncInfo(_currentConfig == null ? null :
                        _currentConfig.P3DPipeConnectionSettings);
                    _detailsLbl.Text = PlantToolsResources.Details_PipingConnectionSettings;
                    break;
                case TreeNodeType.P3DPnIDObjectMapping:
                    _p3DPnIDObjectMappingEditor.BringToFront();
                    _p3DPnIDObjectMappingEditor.Show();
                    _p3DPnIDObjectMappingEditor.SetSyncInfo(_currentConfig == null ? null :
                        _currentConfig.P3DPnIDObjectMapping);
                    _detailsLbl.Text = PlantToolsResources.Details_PIDobjMapping;
                    break;
                case TreeNodeType.P3DSpecUpdateSettings:
                    _p3DSpecUpdateSettingsEditor.BringToFront();
                    _p3DSpecUpdateSettingsEditor.Show();
                    _p3DSpecUpdateSettingsEditor.SetSyncInfo(_currentConfig == null ? null :
                        _currentConfig.P3DSpecUpdateSettings);
                    _detailsLbl.Text = PlantToolsResources.Details_SpecUpdateSettings;
                    break;

                case TreeNodeType.P3DMiscellaneousSettings:
                    _p3dMiscellaneousSettingsEditor.BringToFront();
                    _p3dMiscellaneousSettingsEditor.Show();
                    _p3dMiscellaneousSettingsEditor.SetSyncInfo(_currentConfig == null ? null :
                        _currentConfig.P3DMiscellaneousSettings);
                    _detailsLbl.Text = PlantToolsResources.Details_MiscellaneousSettings;
                    break;
                case TreeNodeType.DataManagerConfiguration:
                    _viewsEditor.BringToFront();
                    _viewsEditor.Show();
                    _viewsEditor.SetSyncInfo(_currentConfig == null ? null :
                        _currentConfig.Views);
                    _detailsLbl.Text = PlantToolsResources.Details_Views;
                    break;
                // Uses the same details text as the P&ID data manager configuration node.
                case TreeNodeType.P3DDataManagerConfiguration:
                    _P3DviewsEditor.BringToFront();
                    _P3DviewsEditor.Show();
                    _P3DviewsEditor.SetSyncInfo(_currentConfig == null ? null :
                        _currentConfig.P3DViews);
                    _detailsLbl.Text = PlantToolsResources.Details_Views;
                    break;
                case TreeNodeType.SelectionLists:
                    _selectionListsEditor.BringToFront();
                    _selectionListsEditor.Show();
                    _selectionListsEditor.SetSyncInfo(_currentConfig == null ? null :
                        _currentConfig.SelectionLists);
                    _detailsLbl.Text = PlantToolsResources.Details_SelectionLists;
                    break;
                // Uses the same details text as the P&ID selection lists node.
                case TreeNodeType.P3DSelectionLists:
                    _P3DselectionListsEditor.BringToFront();
                    _P3DselectionListsEditor.Show();
                    _P3DselectionListsEditor.SetSyncInfo(_currentConfig == null ? null :
                        _currentConfig.P3DSelectionLists);
                    _detailsLbl.Text = PlantToolsResources.Details_SelectionLists;
                    break;
                case TreeNodeType.DrawingHistoryStatus:
                    _dwgHistoryStatusEditor.BringToFront();
                    _dwgHistoryStatusEditor.Show();
                    _dwgHistoryStatusEditor.SetSyncInfo(_currentConfig == null ? null :
                        _currentConfig.DrawingHistoryStatus);
                    _detailsLbl.Text = PlantToolsResources.Details_DrawingHistoryStatus;
                    break;
                case TreeNodeType.ValidationSettings:
                    _validationSettingsEditor.BringToFront();
                    _validationSettingsEditor.Show();
                    _validationSettingsEditor.SetSyncInfo(_currentConfig == null ? null :
                        _currentConfig.ValidationSettings);
                    _detailsLbl.Text = PlantToolsResources.Details_ValidationSettings;
                    break;
                case TreeNodeType.VirtualFolders:
                    _virtualFoldersEditor.BringToFront();
                    _virtualFoldersEditor.Show();
                    _virtualFoldersEditor.SetSyncInfo(_currentConfig == null ? null :
                        _currentConfig.VirtualFolders);
                    _detailsLbl.Text = PlantToolsResources.Details_ProjectFolderStructure;
                    break;
                case TreeNodeType.PIDClasses:
                    _pidClassesEditor.BringToFront();
                    _pidClassesEditor.Show();
                    _pidClassesEditor.SetSyncInfo(_currentConfig == null ? null :
                        _currentConfig.PidClasses);
                    _detailsLbl.Text = PlantToolsResources.Details_PIDClasses;
                    break;
                case TreeNodeType.PipeSpecsInPid:
                    _pipeSpecsInPidEditor.BringToFront();
                    _pipeSpecsInPidEditor.Show();
                    _pipeSpecsInPidEditor.SetSyncInfo(_currentConfig == null ? null :
                        _currentConfig.PipeSpecsInPid);
                    _detailsLbl.Text = PlantToolsResources.PipeSpecsInPIDDetailsText;
                    break;
                case TreeNodeType.P3DClasses:
                    _p3dClassesEditor.BringToFront();
                    _p3dClassesEditor.Show();
                    _p3dClassesEditor.SetSyncInfo(_currentConfig == null ? null :
                        _currentConfig.P3dClasses);
                    _detailsLbl.Text = PlantToolsResources.Details_3DClasses;
                    break;
                case TreeNodeType.OrthoDwgSettings:
                    _orthoDWGFileEditor.BringToFront();
                    _orthoDWGFileEditor.Show();
                    _orthoDWGFileEditor.SetSyncInfo(_currentConfig == null ? null :
                        _currentConfig.OrthoDWGFile);
                    _detailsLbl.Text = PlantToolsResources.OrthoDwgSettings_Details;

                    break;
                case TreeNodeType.IsoSettings:
                    _isoFileEditor.BringToFront();
                    _isoFileEditor.Show();
                    _isoFileEditor.SetSyncInfo(_currentConfig == null ? null :
                        _currentConfig.ISOFile);
                    _detailsLbl.Text = PlantToolsResources.IsoSettings_Details;

                    break;
                // For PlantReporter, Link and SpecDriven no editor is shown and the details label
                // stays empty.
                case TreeNodeType.PlantReporter:
                    break;
                case TreeNodeType.PlantReporterFile:
                    _plantReporterFileEditor.BringToFront();
                    _plantReporterFileEditor.Show();
                    _plantReporterFileEditor.SetSyncInfo(_currentConfig == null ? null :
                        _currentConfig.PlantReporterFile);
                    _detailsLbl.Text = PlantToolsResources.Details_PlantReporterFile;
                    break;
                case TreeNodeType.Link:
                    break;
                case TreeNodeType.LinkFile:
                    _linkFileEditor.BringToFront();
                    _linkFileEditor.Show();
                    _linkFileEditor.SetSyncInfo(_currentConfig == null ? null :
                        _currentConfig.LinkFile);
                    _detailsLbl.Text = PlantToolsResources.Details_LinkFile;
                    break;
                case TreeNodeType.SpecDriven:
                    break;
                case TreeNodeType.SpecDrivenFile:
                    _specDrivenFileEditor.BringToFront();
                    _specDrivenFileEditor.Show();
                    _specDrivenFileEditor.SetSyncInfo(_currentConfig == null ? null : _currentConfig.SpecDrivenFile);
                    _detailsLbl.Text = PlantToolsResources.Details_SpecDrivenFile;
                    break;
                case TreeNodeType.PlantDataManagerSettings:
                    _pdmSyncOptionsEditor.BringToFront();
                    _pdmSyncOptionsEditor.Show();
                    _pdmSyncOptionsEditor.SetSyncInfo(_currentConfig == null ? null : _currentConfig.PDMFile);
                    _detailsLbl.Text = PlantToolsResources.Details_PDMFile;
                    break;
                case TreeNodeType.PlantExpressToolsSettings:
                    _plantExpressToolsSyncOptionsEditor.BringToFront();
                    _plantExpressToolsSyncOptionsEditor.Show();
                    _plantExpressToolsSyncOptionsEditor.SetSyncInfo(_currentConfig == null ? null :
                        _currentConfig.PETFile);
                    _detailsLbl.Text = PlantToolsResources.Details_PETFile;
                    break;
                // Parent nodes (General Settings, Project Details, the P&ID, P3D and plant tools
                // roots) reach this branch, leaving the pane empty.
                default:
                    break;
            }
        }

        /// <summary>
        /// The details label allows HTML, so links in the resource texts raise this event.
        /// UseShellExecute is set explicitly so the link text is opened by the system shell with
        /// its default handler rather than started as an executable path.
        /// </summary>
        private void OnDetailsLbl_HyperlinkClick(object sender, HyperlinkClickEventArgs e)
        {
            Process.Start(new ProcessStartInfo()
            {
                FileName = e.Link,
                UseShellExecute = true
            });
        }

        /// <summary>
        /// Wired to FocusedNodeChanged, so it runs for every focus change, including ones made from
        /// code or from OnTreeView_MouseDown.
        /// </summary>
        private void OnTreeView_AfterSelect(object sender, FocusedNodeChangedEventArgs e)
        {
            UpdateSelectedNode();
        }

        /// <summary>
        /// Only the icons are recomputed; the visible editor is not rebound here.
        /// </summary>
        private void OnCurrentConfig_Changed(object sender, EventArgs e)
        {
            UpdateTreeNodesIcon(null);
        }

        /// <summary>
        /// Focuses the node under the pointer for any mouse button, so a right-click also switches
        /// the editor shown. A click on empty space leaves focus unchanged.
        /// </summary>
        private void OnTreeView_MouseDown(object sender, MouseEventArgs e)
        {
            var hit = _treeView.CalcHitInfo(e.Location);
            if (hit.Node != null)
            {
                _treeView.FocusedNode = hit.Node;
            }
        }

        /// <summary>
        /// Writes the box's state straight into the configuration; with no configuration the change
        /// is dropped, and UpdateBackupCheckBox keeps the box disabled in that case.
        /// </summary>
        private void OnBackupChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_currentConfig != null)
            {
                _currentConfig.Backup = _backupChkBox.Checked;
            }
        }

        /// <summary>
        /// Same pattern as the backup box, for SubstituteProjectName.
        /// </summary>
        private void OnSubstitute_ProjectName_CheckedChanged(object sender, EventArgs e)
        {
            if (_currentConfig != null)
            {
                _currentConfig.SubstituteProjectName = _Substitute_ProjectName.Checked;
            }
        }

        /// <summary>
        /// Keeps the right pane at least 415 pixels wide. With the designer's 738-pixel width and
        /// splitter at 277, the right pane starts at about 457 pixels, the width of its group
        /// boxes, so the minimum is already met.
        /// </summary>
        private void SyncConfigEditor2010_Load(object sender, EventArgs e)
        {
            _mainSplitContainer.Panel2MinSize = 415;
        }

        /// <summary>
        /// A maximum height of 0 leaves height unbounded, so with vertical auto-size the label
        /// wraps at the panel width less 20 and grows downward. For example, a 453-pixel panel
        /// limits the label to 433 pixels wide.
        /// </summary>
        private void OnDetailsPanel_SizeChanged(object sender, EventArgs e)
        {
            _detailsLbl.MaximumSize = new Size(_detailsPanel.Size.Width - 20, 0);
        }
    }
}
