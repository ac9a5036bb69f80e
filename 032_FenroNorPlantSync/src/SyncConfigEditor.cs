/*
 * Hosts a DevExpress split view for editing one SyncConfiguration: a category tree on the left
 * and, stacked in the right pane, one Fill-docked editor control per category, of which at most
 * one is visible at a time. The constructor builds the layout, localizes three captions, creates
 * every editor, fills the tree and hides all editors, in that order. SetCurrentConfiguration moves
 * the Changed subscription to the new configuration and calls UpdateFields, which recolours each
 * node's state icon and rebinds the visible editor. Focusing a node hides all editors, shows the
 * matching one and hands it that category's sync info, while the two check boxes write straight
 * back to the configuration.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Icon = System.Drawing.Icon;
using Size = System.Drawing.Size;
using SizeF = System.Drawing.SizeF;
using Point = System.Drawing.Point;
using Color = System.Drawing.Color;
using log4net;
using MouseEventHandler = System.Windows.Forms.MouseEventHandler;
using MouseEventArgs = System.Windows.Forms.MouseEventArgs;
using DockStyle = System.Windows.Forms.DockStyle;
using AnchorStyles = System.Windows.Forms.AnchorStyles;
using Padding = System.Windows.Forms.Padding;


namespace FenroNor.PlantSync
{
    /// <summary>
    /// The node tree and the editor set are built once per instance; switching to another
    /// configuration only rebinds them and never rebuilds them.
    /// </summary>
    public class SyncConfigEditor : SyncConfigEditorBase
    {
        /// <summary>
        /// Expression-bodied, so the logger is fetched from the helper on each access rather than
        /// cached in a field.
        /// </summary>
        private static ILog Log => PlantToolLogger.LogHelper.Log();

        /// <summary>
        /// Says what a tree node stands for; UpdateTreeNodeIcon switches on it to pick the
        /// Synchronize flag for the icon, and UpdateSelectedNode switches on it to pick the editor
        /// and the sync info to bind.
        /// </summary>
        private enum TreeNodeType
        {
            /// <summary>
            /// GeneralSettings, ProjectDetails, PIDDwgSettings, P3DDwgSettings and
            /// PlantToolsSettings are group nodes with no editor; UpdateSelectedNode has no case
            /// for them, so focusing one leaves the right pane and the details text empty.
            /// </summary>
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
            /// DataManagerConfiguration is bound to the configuration's Views sync info, and
            /// P3DDataManagerConfiguration to P3DViews.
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
            PlantExpressToolsSettings
        }

        /// <summary>
        /// Stored in each TreeListNode.Tag; its fields are readonly, so a node's type cannot change
        /// after InitTreeView assigns it.
        /// </summary>
        private class TreeNodeTag
        {
            private readonly TreeNodeType _nodeType;
            /// <summary>
            /// Optional payload; it stays null when the one-argument constructor is used, which is
            /// the only constructor InitTreeView calls.
            /// </summary>
            private readonly object _tag;

            public TreeNodeTag(TreeNodeType nodeType, object tag)
            {
                _nodeType = nodeType;
                _tag = tag;
            }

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

        private const string EnabledSyncItemImageKey = "syncItemEnabled";
        private const string DisabledSyncItemImageKey = "syncItemDisabled";

        /// <summary>
        /// The configuration being edited, or null when none is set or the one passed in is not a
        /// SyncConfiguration; every write is guarded by a null check, and editors receive null sync
        /// info through the ?. accesses.
        /// </summary>
        private SyncConfiguration _currentConfig;
        /// <summary>
        /// Editor controls, one per tree node that has its own pane; all of them live in the right
        /// split panel, docked Fill on top of each other, so visibility alone decides which one is
        /// seen.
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

        // Class List
        private PidClassesSyncInfoEditor _pidClassesEditor;

        /// <summary>
        /// The P3D editors mirror several PID ones with separate instances, so each binds to its
        /// own sync info even where the captions are the same.
        /// </summary>
        private P3DPathsEditor _p3DpathsEditor;
        private OptionsSyncInfoEditor _P3DexportImportEditor;
        private P3DLayerColorSettingsSyncInfoEditor _p3dLayerandColorSettingsEditor;
        private P3DPipeConnectionSettingsSyncInfoEditor _p3dPipeConnectionSettingsEditor;
        private SimpleSyncInfoEditor _p3DPnIDObjectMappingEditor;
        private SimpleSyncInfoEditor _p3DSpecUpdateSettingsEditor;
        private P3DMiscellaneousSettingsSyncInfoEditor _p3dMiscellaneousSettingsEditor;
        private P3DClassesSyncInfoEditor _p3dClassesEditor;


        private OptionsSyncInfoEditor _P3DselectionListsEditor;
        private OptionsSyncInfoEditor _P3DviewsEditor;

        private IContainer components;
        /// <summary>
        /// Panel1 holds the tree; Panel2 holds the category group box, the details group box and
        /// every editor added by InitEditors.
        /// </summary>
        private DBufferedSplitContainer _mainSplitContainer;
        private TreeList _treeView;
        private GroupControl _detailGroupBox;
        private GroupControl _syncCategoryGroupBox;
        /// <summary>
        /// Both check boxes sit outside the split container, in the control's bottom padding, and
        /// mirror Backup and SubstituteProjectName of the current configuration.
        /// </summary>
        private CheckEdit _backupChkBox;
        private PanelControl _detailsPanel;
        private LabelControl _detailsLbl;
        private CheckEdit _Substitute_ProjectName;


        public SyncConfigEditor()
        {
            // Removing the handler before adding it keeps this instance subscribed at most once to
            // the static language event; Dispose removes it again.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            // The order matters: Localize needs the controls created by InitializeComponent, and
            // InitEditors runs before InitTreeView because any focus change raised while nodes are
            // appended reaches UpdateSelectedNode, whose HideUserControls calls Hide on every
            // editor field.
            InitializeComponent();
            Localize();
            InitEditors();
            InitTreeView();
            // Controls are visible by default when added, so without this call every editor would
            // show, stacked, until the first node is focused.
            HideUserControls();
        }

        /// <summary>
        /// Rebinds the whole control to another configuration. A configuration that is not a
        /// SyncConfiguration is treated like null: the check boxes are disabled and unchecked,
        /// every node gets the disabled icon and the visible editor receives null.
        /// </summary>
        public override void SetCurrentConfiguration(SyncConfigurationBase configuration)
        {
            // Unhooking the old configuration first stops its Changed events from recolouring this
            // tree after it has been replaced, and drops its reference to this control.
            if (_currentConfig != null)
            {
                _currentConfig.Changed -= OnCurrentConfig_Changed;
            }

            _currentConfig = configuration as SyncConfiguration;

            if (_currentConfig != null)
            {
                _currentConfig.Changed += OnCurrentConfig_Changed;
            }

            // Runs for null too, so the UI is reset instead of still showing the previous
            // configuration.
            UpdateFields();
        }

        /// <summary>
        /// Sets only these three captions; tree node texts and editor captions are set once in
        /// InitTreeView and InitEditors and are not touched here.
        /// </summary>
        private void Localize()
        {
            _backupChkBox.Text = PlantToolsResources.BackupBeforeSynchronizeText;
            _Substitute_ProjectName.Text = PlantToolsResources.SubstituteProjectFolderName;
            _detailGroupBox.Text = PlantToolsResources.DetailsText;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Icons are refreshed first, then the focused editor is rebound to the new sync info, then
        /// the two check boxes; setting Checked raises CheckedChanged when the state changes, and
        /// the handler writes that same value back into the new configuration.
        /// </summary>
        private void UpdateFields()
        {
            UpdateTreeNodesIcon(null);
            UpdateSelectedNode();

            UpdateBackupCheckBox();
            UpdateSustituteProjectNameCheckBox();
        }

        private void UpdateBackupCheckBox()
        {
            // Example: with a configuration whose Backup is true, the box is enabled and checked;
            // with null it is disabled and unchecked, because null == true is false.
            _backupChkBox.Enabled = _currentConfig != null;
            _backupChkBox.Checked = _currentConfig?.Backup == true;
        }

        private void UpdateSustituteProjectNameCheckBox()
        {
            // Replaces the designer default of checked (EditValue = true) once UpdateFields runs;
            // until the first SetCurrentConfiguration call the designer value stays.
            _Substitute_ProjectName.Enabled = _currentConfig != null;
            _Substitute_ProjectName.Checked = _currentConfig?.SubstituteProjectName == true;
        }


        /// <summary>
        /// Builds the fixed node hierarchy of six root nodes: general settings, PID drawing
        /// settings, P3D drawing settings, ortho, iso and plant tools settings. Every node gets its
        /// caption in column 0 and a TreeNodeTag, and nothing later adds or removes nodes, so both
        /// tag switches can rely on every node having a tag.
        /// </summary>
        private void InitTreeView()
        {
            // Init the columns
            var nameColumn = _treeView.Columns.Add();
            // The single column binds field Name, but the nodes are unbound and get their text
            // through SetValue(0, ...), which addresses the column by index.
            nameColumn.FieldName = "Name";
            nameColumn.Visible = true;

            // Image order matters: index 0 is the disabled image and index 1 the enabled one,
            // which are the StateImageIndex values UpdateTreeNodeIcon assigns for false and true.
            var imageCollection = new ImageCollection();
            imageCollection.AddImage(PlantToolsResources.SyncItemDisabled);
            imageCollection.AddImage(PlantToolsResources.SyncItem);

            // The state image is drawn beside each node's text and is chosen per node through
            // StateImageIndex.
            _treeView.StateImageList = imageCollection;

            // AppendNode with a null parent creates a root node; the first argument is node data
            // and stays null because the text is set per column below.
            var generalSettingsNode = _treeView.AppendNode(null, (TreeListNode)null);
            generalSettingsNode.SetValue(0, PlantToolsResources.GeneralSettingsText);
            generalSettingsNode.Tag = new TreeNodeTag(TreeNodeType.GeneralSettings);

            // Nested under general settings; the three nodes after it hang under this one, and
            // their three flags are the ones the ProjectDetails icon combines.
            var projectDetailsNode = _treeView.AppendNode(null, generalSettingsNode);
            projectDetailsNode.SetValue(0, PlantToolsResources.ProjectDetailsText);
            projectDetailsNode.Tag = new TreeNodeTag(TreeNodeType.ProjectDetails);

            var historyPromptNode = _treeView.AppendNode(null, projectDetailsNode);
            historyPromptNode.SetValue(0, PlantToolsResources.WorkHistoryPromptsText);
            historyPromptNode.Tag = new TreeNodeTag(TreeNodeType.WorkHistoryPrompts);

            var genPathFileLocationNode = _treeView.AppendNode(null, projectDetailsNode);
            genPathFileLocationNode.SetValue(0, PlantToolsResources.GeneralPathsAndFileLocationsText);
            genPathFileLocationNode.Tag = new TreeNodeTag(TreeNodeType.GeneralPathsAndFileLocations);

            var projectPropertiesNode = _treeView.AppendNode(null, projectDetailsNode);
            projectPropertiesNode.SetValue(0, PlantToolsResources.ProjectPropertiesText);
            projectPropertiesNode.Tag = new TreeNodeTag(TreeNodeType.ProjectProperties);

            var drawingPropertiesNode = _treeView.AppendNode(null, generalSettingsNode);
            drawingPropertiesNode.SetValue(0, PlantToolsResources.DrawingPropertiesText);
            drawingPropertiesNode.Tag = new TreeNodeTag(TreeNodeType.DrawingProperties);

            // This node carries FileNameFormats and shows the file-name-format caption; the node
            // tagged Reports is created under the PID drawing settings.
            var reportsNode = _treeView.AppendNode(null, generalSettingsNode);
            reportsNode.SetValue(0, PlantToolsResources.FileNameFormat);
            reportsNode.Tag = new TreeNodeTag(TreeNodeType.FileNameFormats);

            var pidDwgSettingsNode = _treeView.AppendNode(null, (TreeListNode)null);
            pidDwgSettingsNode.SetValue(0, PlantToolsResources.PIDDwgSettings);
            pidDwgSettingsNode.Tag = new TreeNodeTag(TreeNodeType.PIDDwgSettings);

            var lineSettingsNode = _treeView.AppendNode(null, pidDwgSettingsNode);
            lineSettingsNode.SetValue(0, PlantToolsResources.LineSettingsText);
            lineSettingsNode.Tag = new TreeNodeTag(TreeNodeType.LineSettings);

            var exportImportNode = _treeView.AppendNode(null, pidDwgSettingsNode);
            exportImportNode.SetValue(0, PlantToolsResources.ExportImportSettingsText);
            exportImportNode.Tag = new TreeNodeTag(TreeNodeType.ExportImportSettings);

            var pathsNode = _treeView.AppendNode(null, pidDwgSettingsNode);
            pathsNode.SetValue(0, PlantToolsResources.PathsText);
            pathsNode.Tag = new TreeNodeTag(TreeNodeType.Paths);

            // Tagged Reports, so focusing it opens _projectReportsEditor bound to the
            // configuration's Reports sync info.
            var dwgViewsNode = _treeView.AppendNode(null, pidDwgSettingsNode);
            dwgViewsNode.SetValue(0, PlantToolsResources.ProjectReportsText);
            dwgViewsNode.Tag = new TreeNodeTag(TreeNodeType.Reports);

            // Tagged DataManagerConfiguration, which maps to _viewsEditor and the Views sync info.
            var datamanagerConfigurationNode = _treeView.AppendNode(null, pidDwgSettingsNode);
            datamanagerConfigurationNode.SetValue(0, PlantToolsResources.DataManagerConfigText);
            datamanagerConfigurationNode.Tag = new TreeNodeTag(TreeNodeType.DataManagerConfiguration);

            var virtualFoldersNode = _treeView.AppendNode(null, pidDwgSettingsNode);
            virtualFoldersNode.SetValue(0, PlantToolsResources.ProjectFolderStructureText);
            virtualFoldersNode.Tag = new TreeNodeTag(TreeNodeType.VirtualFolders);

            var selectionListNode = _treeView.AppendNode(null, pidDwgSettingsNode);
            selectionListNode.SetValue(0, PlantToolsResources.SelectionListsText);
            selectionListNode.Tag = new TreeNodeTag(TreeNodeType.SelectionLists);

            var dwgHistoryStatusNode = _treeView.AppendNode(null, pidDwgSettingsNode);
            dwgHistoryStatusNode.SetValue(0, PlantToolsResources.DrawingHistoryStatusText);
            dwgHistoryStatusNode.Tag = new TreeNodeTag(TreeNodeType.DrawingHistoryStatus);

            var validationSettingsNode = _treeView.AppendNode(null, pidDwgSettingsNode);
            validationSettingsNode.SetValue(0, PlantToolsResources.ValidationSettingsText);
            validationSettingsNode.Tag = new TreeNodeTag(TreeNodeType.ValidationSettings);

            var pidClassesNode = _treeView.AppendNode(null, pidDwgSettingsNode);
            pidClassesNode.SetValue(0, PlantToolsResources.PIDClassesText);
            pidClassesNode.Tag = new TreeNodeTag(TreeNodeType.PIDClasses);

            var pipeSpecsInPidNode = _treeView.AppendNode(null, pidDwgSettingsNode);
            pipeSpecsInPidNode.SetValue(0, PlantToolsResources.PipeSpecsInPIDText);
            pipeSpecsInPidNode.Tag = new TreeNodeTag(TreeNodeType.PipeSpecsInPid);

            // The P3D children reuse several captions of the PID branch (export/import, paths,
            // data manager, selection lists) but carry their own P3D node types, so they bind to
            // separate editors and sync infos.
            var p3dDwgSettingsNode = _treeView.AppendNode(null, (TreeListNode)null);
            p3dDwgSettingsNode.SetValue(0, PlantToolsResources.P3DDwgSettings);
            p3dDwgSettingsNode.Tag = new TreeNodeTag(TreeNodeType.P3DDwgSettings);

            var p3dexportImportNode = _treeView.AppendNode(null, p3dDwgSettingsNode);
            p3dexportImportNode.SetValue(0, PlantToolsResources.ExportImportSettingsText);
            p3dexportImportNode.Tag = new TreeNodeTag(TreeNodeType.P3DExportImportSettings);

            var p3dPathsNode = _treeView.AppendNode(null, p3dDwgSettingsNode);
            p3dPathsNode.SetValue(0, PlantToolsResources.PathsText);
            p3dPathsNode.Tag = new TreeNodeTag(TreeNodeType.P3DPaths);

            var p3dlayerandcolorSettingsNode = _treeView.AppendNode(null, p3dDwgSettingsNode);
            p3dlayerandcolorSettingsNode.SetValue(0, PlantToolsResources.LayerAndColorSettingsText);
            p3dlayerandcolorSettingsNode.Tag = new TreeNodeTag(TreeNodeType.P3DLayerAndColorSettings);

            var p3dviewsNode = _treeView.AppendNode(null, p3dDwgSettingsNode);
            p3dviewsNode.SetValue(0, PlantToolsResources.DataManagerConfigText);
            p3dviewsNode.Tag = new TreeNodeTag(TreeNodeType.P3DDataManagerConfiguration);

            var p3dselectionListsNode = _treeView.AppendNode(null, p3dDwgSettingsNode);
            p3dselectionListsNode.SetValue(0, PlantToolsResources.SelectionListsText);
            p3dselectionListsNode.Tag = new TreeNodeTag(TreeNodeType.P3DSelectionLists);

            var p3dpipeConnectionSettingsNode = _treeView.AppendNode(null, p3dDwgSettingsNode);
            p3dpipeConnectionSettingsNode.SetValue(0, PlantToolsResources.PipingConnectionSettingsText);
            p3dpipeConnectionSettingsNode.Tag = new TreeNodeTag(TreeNodeType.P3DPipeConnectionSettings);

            var p3dPnIdObjectMappingNode = _treeView.AppendNode(null, p3dDwgSettingsNode);
            p3dPnIdObjectMappingNode.SetValue(0, PlantToolsResources.PnIDObjectMappingText);
            p3dPnIdObjectMappingNode.Tag = new TreeNodeTag(TreeNodeType.P3DPnIDObjectMapping);

            var p3dSpecUpdateSettingsNode = _treeView.AppendNode(null, p3dDwgSettingsNode);
            p3dSpecUpdateSettingsNode.SetValue(0, PlantToolsResources.SpecUpdateSettingsText);
            p3dSpecUpdateSettingsNode.Tag = new TreeNodeTag(TreeNodeType.P3DSpecUpdateSettings);

            var p3dMiscellaneousSettingsNode = _treeView.AppendNode(null, p3dDwgSettingsNode);
            // The resource text doubles the ampersand, as WinForms captions do to show a literal
            // &; tree cells show text as is, so the pair is collapsed to one.
            p3dMiscellaneousSettingsNode.SetValue(0, PlantToolsResources.MiscellaneousSettingsText.Replace(@"&&", "&"));
            p3dMiscellaneousSettingsNode.Tag = new TreeNodeTag(TreeNodeType.P3DMiscellaneousSettings);

            var p3dclassesNode = _treeView.AppendNode(null, p3dDwgSettingsNode);
            p3dclassesNode.SetValue(0, PlantToolsResources.P3DClassesText);
            p3dclassesNode.Tag = new TreeNodeTag(TreeNodeType.P3DClasses);

            // Ortho and iso settings are root nodes without children, each opening its own editor.
            var orthDWGFileSettingsNode = _treeView.AppendNode(null, (TreeListNode)null);
            orthDWGFileSettingsNode.SetValue(0, PlantToolsResources.OrthoDwgSettings);
            orthDWGFileSettingsNode.Tag = new TreeNodeTag(TreeNodeType.OrthoDwgSettings);

            var isoFileSettingsNode = _treeView.AppendNode(null, (TreeListNode)null);
            isoFileSettingsNode.SetValue(0, PlantToolsResources.IsoSettings);
            isoFileSettingsNode.Tag = new TreeNodeTag(TreeNodeType.IsoSettings);

            // Its five children use the LinkFile, PlantReporterFile, SpecDrivenFile,
            // PlantDataManagerSettings and PlantExpressToolsSettings types, whose five file flags
            // the PlantToolsSettings icon ORs together.
            var plantToolsConfigNode = _treeView.AppendNode(null, (TreeListNode)null);
            plantToolsConfigNode.SetValue(0, PlantToolsResources.Node_PlantToolsSettingss);
            plantToolsConfigNode.Tag = new TreeNodeTag(TreeNodeType.PlantToolsSettings);

            var pdmSettingsNode = _treeView.AppendNode(null, plantToolsConfigNode);
            pdmSettingsNode.SetValue(0, PlantToolsResources.PlantDataManagerSettings);
            pdmSettingsNode.Tag = new TreeNodeTag(TreeNodeType.PlantDataManagerSettings);

            var plantExpressSettingsNode = _treeView.AppendNode(null, plantToolsConfigNode);
            plantExpressSettingsNode.SetValue(0, PlantToolsResources.PlantExpressToolsSettings);
            plantExpressSettingsNode.Tag = new TreeNodeTag(TreeNodeType.PlantExpressToolsSettings);

            var linkNode = _treeView.AppendNode(null, plantToolsConfigNode);
            linkNode.SetValue(0, PlantToolsResources.LinkSettings);
            linkNode.Tag = new TreeNodeTag(TreeNodeType.LinkFile);

            var plantReporterNode = _treeView.AppendNode(null, plantToolsConfigNode);
            plantReporterNode.SetValue(0, PlantToolsResources.PlantReporterSettings);
            plantReporterNode.Tag = new TreeNodeTag(TreeNodeType.PlantReporterFile);

            var specDrivenNode = _treeView.AppendNode(null, plantToolsConfigNode);
            specDrivenNode.SetValue(0, PlantToolsResources.SpecDrivenSettings);
            specDrivenNode.Tag = new TreeNodeTag(TreeNodeType.SpecDrivenFile);

        }

        /// <summary>
        /// Creates each editor, adds it to Panel2 and docks it Fill, so all editors share the area
        /// above the details box that Panel2's bottom padding leaves free. Their captions are read
        /// from resources here only. The set of editors created here must match HideUserControls
        /// and the cases in UpdateSelectedNode.
        /// </summary>
        private void InitEditors()
        {
            _pipeSpecsInPidEditor = new PipeSpecsInPidSyncInfoEditor();
            // Docking after adding makes Fill relative to Panel2's client area minus its 130-pixel
            // bottom padding.
            _mainSplitContainer.Panel2.Controls.Add(_pipeSpecsInPidEditor);
            _pipeSpecsInPidEditor.Dock = DockStyle.Fill;

            // The second argument is null here; the P3D object mapping and spec update editors
            // below pass a text for it.
            _workHistoryPromptEditor = new SimpleSyncInfoEditor(PlantToolsResources.SyncOptions_MainGroupBox_Text, null, PlantToolsResources.WorkHistoryPromptsText);
            _mainSplitContainer.Panel2.Controls.Add(_workHistoryPromptEditor);
            _workHistoryPromptEditor.Dock = DockStyle.Fill;


            _genPathFileLocEditor = new GenPathsFileLocEditor(PlantToolsResources.PathsText);
            _mainSplitContainer.Panel2.Controls.Add(_genPathFileLocEditor);
            _genPathFileLocEditor.Dock = DockStyle.Fill;

            // Three OptionsSyncInfoEditor constructor shapes appear: this six-argument form with a
            // null fourth text and a trailing true, the five-argument form with an overwrite text
            // used for reports and others, and a single-title form.
            _prjPropertiesEditor = new OptionsSyncInfoEditor(PlantToolsResources.SyncOptions_MainGroupBox_Text,
                PlantToolsResources.AddMissingProjectPropCategsText,
                PlantToolsResources.RemoveProjectPropCategsNotInSourceText, null, true, PlantToolsResources.ProjectPropertiesText);
            _mainSplitContainer.Panel2.Controls.Add(_prjPropertiesEditor);
            _prjPropertiesEditor.Dock = DockStyle.Fill;

            _dwgPropertiesEditor = new OptionsSyncInfoEditor(PlantToolsResources.SyncOptions_MainGroupBox_Text,
                PlantToolsResources.AddMissingDwgPropCategsText,
                PlantToolsResources.RemoveDwgPropCategsNotInSourceText, null, true, PlantToolsResources.DrawingPropertiesText);
            _mainSplitContainer.Panel2.Controls.Add(_dwgPropertiesEditor);
            _dwgPropertiesEditor.Dock = DockStyle.Fill;

            _projectReportsEditor = new OptionsSyncInfoEditor(PlantToolsResources.SyncOptions_MainGroupBox_Text,
                PlantToolsResources.AddMissingReportsText,
                PlantToolsResources.RemoveReportsNotInSourceText,PlantToolsResources.OverwriteReportsText, PlantToolsResources.ProjectReportsText);
            _mainSplitContainer.Panel2.Controls.Add(_projectReportsEditor);
            _projectReportsEditor.Dock = DockStyle.Fill;

            _fileNameFormatsEditor = new OptionsSyncInfoEditor(PlantToolsResources.SyncOptions_MainGroupBox_Text,
                PlantToolsResources.AddMissingFileFormats,
                PlantToolsResources.RemoveFileFormatsNotInSource,PlantToolsResources.OverwriteFileFormatsText, PlantToolsResources.FileNameFormat);
            _mainSplitContainer.Panel2.Controls.Add(_fileNameFormatsEditor);
            _fileNameFormatsEditor.Dock = DockStyle.Fill;

            _lineSettingsEditor = new LineSettingsUserControl(PlantToolsResources.LineSettingsText);
            _mainSplitContainer.Panel2.Controls.Add(_lineSettingsEditor);
            _lineSettingsEditor.Dock = DockStyle.Fill;

            _exportImportEditor = new OptionsSyncInfoEditor(PlantToolsResources.SyncOptions_MainGroupBox_Text,
                PlantToolsResources.AddMissingExpImpText,
                PlantToolsResources.RemoveExpImpNotInSourceText,PlantToolsResources.OverwriteImportExportText, PlantToolsResources.ExportImportSettingsText);
            _mainSplitContainer.Panel2.Controls.Add(_exportImportEditor);
            _exportImportEditor.Dock = DockStyle.Fill;

            // A separate instance with the same captions as the PID export/import editor, so the
            // two branches never share an editor or its bound sync info.
            _P3DexportImportEditor = new OptionsSyncInfoEditor(PlantToolsResources.SyncOptions_MainGroupBox_Text,
                PlantToolsResources.AddMissingExpImpText,
                PlantToolsResources.RemoveExpImpNotInSourceText, PlantToolsResources.OverwriteImportExportText, PlantToolsResources.ExportImportSettingsText);
            _mainSplitContainer.Panel2.Controls.Add(_P3DexportImportEditor);
            _P3DexportImportEditor.Dock = DockStyle.Fill;

            _pathsEditor = new PathsEditor(PlantToolsResources.PathsText);
            _mainSplitContainer.Panel2.Controls.Add(_pathsEditor);
            _pathsEditor.Dock = DockStyle.Fill;

            _p3DpathsEditor = new P3DPathsEditor(PlantToolsResources.PathsText);
            _mainSplitContainer.Panel2.Controls.Add(_p3DpathsEditor);
            _p3DpathsEditor.Dock = DockStyle.Fill;

            _viewsEditor = new OptionsSyncInfoEditor(PlantToolsResources.SyncOptions_MainGroupBox_Text,
                PlantToolsResources.AddMissingViewsText,
                PlantToolsResources.RemoveViewsNotInSourceText,PlantToolsResources.OverwriteViewsText, PlantToolsResources.DataManagerConfigText);
            _mainSplitContainer.Panel2.Controls.Add(_viewsEditor);
            _viewsEditor.Dock = DockStyle.Fill;

            _P3DviewsEditor = new OptionsSyncInfoEditor(PlantToolsResources.SyncOptions_MainGroupBox_Text,
                PlantToolsResources.AddMissingViewsText,
                PlantToolsResources.RemoveViewsNotInSourceText, PlantToolsResources.OverwriteViewsText, PlantToolsResources.DataManagerConfigText);
            _mainSplitContainer.Panel2.Controls.Add(_P3DviewsEditor);
            _P3DviewsEditor.Dock = DockStyle.Fill;

            _dwgHistoryStatusEditor = new OptionsSyncInfoEditor(PlantToolsResources.SyncOptions_MainGroupBox_Text,
                PlantToolsResources.AddMissingDwgHistStatusText,
                PlantToolsResources.RemoveDwgHistStatusNotInSourceText, null, true, PlantToolsResources.DrawingHistoryStatusText);
            _mainSplitContainer.Panel2.Controls.Add(_dwgHistoryStatusEditor);
            _dwgHistoryStatusEditor.Dock = DockStyle.Fill;

            _selectionListsEditor = new OptionsSyncInfoEditor(PlantToolsResources.SyncOptions_MainGroupBox_Text,
                PlantToolsResources.AddMissingListsValuesText,
                PlantToolsResources.RemoveListsValuesNotInSourceText, null, true, PlantToolsResources.SelectionListsText);
            _mainSplitContainer.Panel2.Controls.Add(_selectionListsEditor);
            _selectionListsEditor.Dock = DockStyle.Fill;

            _P3DselectionListsEditor = new OptionsSyncInfoEditor(PlantToolsResources.SyncOptions_MainGroupBox_Text,
                PlantToolsResources.AddMissingListsValuesText,
                PlantToolsResources.RemoveListsValuesNotInSourceText, null, true, PlantToolsResources.SelectionListsText);
            _mainSplitContainer.Panel2.Controls.Add(_P3DselectionListsEditor);
            _P3DselectionListsEditor.Dock = DockStyle.Fill;

            _validationSettingsEditor = new SimpleSyncInfoEditor(PlantToolsResources.SyncOptions_MainGroupBox_Text, null, PlantToolsResources.ValidationSettingsText);
            _mainSplitContainer.Panel2.Controls.Add(_validationSettingsEditor);
            _validationSettingsEditor.Dock = DockStyle.Fill;

            _virtualFoldersEditor = new OptionsSyncInfoEditor(PlantToolsResources.SyncOptions_MainGroupBox_Text,
                PlantToolsResources.AddMissingFoldersText,
                PlantToolsResources.RemoveFoldersNotInSourceText,PlantToolsResources.OverwriteFoldersText, PlantToolsResources.ProjectFolderStructureText);
            _mainSplitContainer.Panel2.Controls.Add(_virtualFoldersEditor);
            _virtualFoldersEditor.Dock = DockStyle.Fill;

            // PnID Classes sync info
            _pidClassesEditor = new PidClassesSyncInfoEditor();
            _mainSplitContainer.Panel2.Controls.Add(_pidClassesEditor);
            _pidClassesEditor.Dock = DockStyle.Fill;

            // P3D Classes sync info
            _p3dClassesEditor = new P3DClassesSyncInfoEditor();
            _mainSplitContainer.Panel2.Controls.Add(_p3dClassesEditor);
            _p3dClassesEditor.Dock = DockStyle.Fill;

            //P3D layer and color settings
            _p3dLayerandColorSettingsEditor = new P3DLayerColorSettingsSyncInfoEditor();
            _mainSplitContainer.Panel2.Controls.Add(_p3dLayerandColorSettingsEditor);
            _p3dLayerandColorSettingsEditor.Dock = DockStyle.Fill;

            //P3D piping connection settings
            _p3dPipeConnectionSettingsEditor = new P3DPipeConnectionSettingsSyncInfoEditor();
            _mainSplitContainer.Panel2.Controls.Add(_p3dPipeConnectionSettingsEditor);
            _p3dPipeConnectionSettingsEditor.Dock = DockStyle.Fill;

            //P3D PnID mappings
            _p3DPnIDObjectMappingEditor = new SimpleSyncInfoEditor(PlantToolsResources.SyncOptions_MainGroupBox_Text, PlantToolsResources.SyncPnIDObjectMappingText, PlantToolsResources.PnIDObjectMappingText);
            _mainSplitContainer.Panel2.Controls.Add(_p3DPnIDObjectMappingEditor);
            _p3DPnIDObjectMappingEditor.Dock = DockStyle.Fill;

            //P3D spec update settings
            _p3DSpecUpdateSettingsEditor = new SimpleSyncInfoEditor(PlantToolsResources.SyncOptions_MainGroupBox_Text, PlantToolsResources.SyncSpecUpdateSettingsText, PlantToolsResources.SpecUpdateSettingsText);
            _mainSplitContainer.Panel2.Controls.Add(_p3DSpecUpdateSettingsEditor);
            _p3DSpecUpdateSettingsEditor.Dock = DockStyle.Fill;

            //P3D misc settings
            _p3dMiscellaneousSettingsEditor = new P3DMiscellaneousSettingsSyncInfoEditor();
            _mainSplitContainer.Panel2.Controls.Add(_p3dMiscellaneousSettingsEditor);
            _p3dMiscellaneousSettingsEditor.Dock = DockStyle.Fill;

            // PlantReporter sync info
            _plantReporterEditor = new OptionsSyncInfoEditor(PlantToolsResources.SyncOptions_MainGroupBox_Text, null, null, null, null);
            _mainSplitContainer.Panel2.Controls.Add(_plantReporterEditor);
            _plantReporterEditor.Dock = DockStyle.Fill;

            _plantReporterFileEditor = new OptionsSyncInfoEditor(PlantToolsResources.SyncOptions_MainGroupBox_Text,
                PlantToolsResources.PlantReporterFileAddOptionText,
                PlantToolsResources.PlantReporterFileRemoveOptionText, PlantToolsResources.PlantReporterFileOverwriteOptionText, PlantToolsResources.ConfigurationFilesLabelPR);
            _mainSplitContainer.Panel2.Controls.Add(_plantReporterFileEditor);
            _plantReporterFileEditor.Dock = DockStyle.Fill;

            // Link sync info
            _linkEditor = new OptionsSyncInfoEditor(PlantToolsResources.LinkSettingsText);
            _mainSplitContainer.Panel2.Controls.Add(_linkEditor);
            _linkEditor.Dock = DockStyle.Fill;

            // The parameterless link and spec-driven file editors are the ones the plant tools
            // child nodes open.
            _linkFileEditor = new LinkOptionsSyncInfoEditor();
            _mainSplitContainer.Panel2.Controls.Add(_linkFileEditor);
            _linkFileEditor.Dock = DockStyle.Fill;

            _specDrivenEditor = new OptionsSyncInfoEditor(PlantToolsResources.SpecDrivenSettingsText);
            _mainSplitContainer.Panel2.Controls.Add(_specDrivenEditor);
            _specDrivenEditor.Dock = DockStyle.Fill;

            _specDrivenFileEditor = new SpecDrivenOptionsSyncInfoEditor();
            _mainSplitContainer.Panel2.Controls.Add(_specDrivenFileEditor);
            _specDrivenFileEditor.Dock = DockStyle.Fill;


            // Plant Data Manager Sync Options on the tree
            _pdmSyncOptionsEditor = new PDMOptionsSyncInfoEditor();
            _mainSplitContainer.Panel2.Controls.Add(_pdmSyncOptionsEditor);
            _pdmSyncOptionsEditor.Dock = DockStyle.Fill;


            _plantExpressToolsSyncOptionsEditor = new PlantExpressToolsOptionsSyncInfoEditor();
            _mainSplitContainer.Panel2.Controls.Add(_plantExpressToolsSyncOptionsEditor);
            _plantExpressToolsSyncOptionsEditor.Dock = DockStyle.Fill;


            // OrthoDWG sync info
            _orthoDWGFileEditor = new OrthoDWGSyncInfoEditor();
            _mainSplitContainer.Panel2.Controls.Add(_orthoDWGFileEditor);
            _orthoDWGFileEditor.Dock = DockStyle.Fill;


            // ISO sync info
            _isoFileEditor = new ISOSyncInfoEditor();
            _mainSplitContainer.Panel2.Controls.Add(_isoFileEditor);
            _isoFileEditor.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Hides every editor instance created in InitEditors; an editor left out here would stay
        /// visible alongside whichever one UpdateSelectedNode shows.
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
        /// Walks the tree depth-first, parent before children: with null it starts at the tree's
        /// root collection, otherwise at parentNode's children. Example: after Paths.Synchronize
        /// becomes true, one pass gives index 1 to both the PIDDwgSettings root and its Paths
        /// child.
        /// </summary>
        private void UpdateTreeNodesIcon(TreeListNode parentNode)
        {
            foreach (var currentNode in parentNode?.Nodes ?? _treeView.Nodes)
            {
                UpdateTreeNodeIcon(currentNode);
                UpdateTreeNodesIcon(currentNode);
            }
        }

        /// <summary>
        /// Picks the enabled or disabled state image for one node from the current configuration.
        /// Leaf nodes read the Synchronize flag of their own sync info; group nodes OR a fixed list
        /// of flags, so a group shows enabled when any listed flag is set. Example: with only
        /// LineSettings.Synchronize true, LineSettings and PIDDwgSettings get index 1 and
        /// P3DDwgSettings gets 0.
        /// </summary>
        private void UpdateTreeNodeIcon(TreeListNode node)
        {
            // With no configuration every node shows the disabled image.
            if (_currentConfig == null)
            {
                node.StateImageIndex = 0;
                return;
            }

            var updateNodeIcon = false;

            // The cast result is used without a null check, so this relies on every node carrying
            // a TreeNodeTag; InitTreeView tags each node it creates, and an untagged node would
            // throw NullReferenceException here.
            switch ((node.Tag as TreeNodeTag).NodeType)
            {
                case TreeNodeType.GeneralSettings:
                    // The flags are listed here and not read from the child nodes, so adding a
                    // child under a group also needs its flag added to that group's list. Example:
                    // a configuration with only Reports.Synchronize true marks GeneralSettings but
                    // not ProjectDetails.
                    updateNodeIcon = (_currentConfig.WorkHistoryPrompts.Synchronize ||
                                      _currentConfig.GenPathsAndFileLocations.Synchronize ||
                                      _currentConfig.ProjectCategsProps.Synchronize ||
                                      _currentConfig.DrawingCategsProps.Synchronize ||
                                      _currentConfig.Reports.Synchronize);
                    break;
                case TreeNodeType.ProjectDetails:
                    updateNodeIcon = (_currentConfig.WorkHistoryPrompts.Synchronize ||
                                      _currentConfig.GenPathsAndFileLocations.Synchronize ||
                                      _currentConfig.ProjectCategsProps.Synchronize);
                    break;
                case TreeNodeType.WorkHistoryPrompts:
                    updateNodeIcon = _currentConfig.WorkHistoryPrompts.Synchronize;
                    break;
                case TreeNodeType.GeneralPathsAndFileLocations:
                    updateNodeIcon = _currentConfig.GenPathsAndFileLocations.Synchronize;
                    break;
                case TreeNodeType.ProjectProperties:
                    updateNodeIcon = _currentConfig.ProjectCategsProps.Synchronize;
                    break;
                case TreeNodeType.DrawingProperties:
                    updateNodeIcon = _currentConfig.DrawingCategsProps.Synchronize;
                    break;
                case TreeNodeType.Reports:
                    updateNodeIcon = _currentConfig.Reports.Synchronize;
                    break;
                case TreeNodeType.FileNameFormats:
                    updateNodeIcon = _currentConfig.FileNameFormats.Synchronize;
                    break;
                case TreeNodeType.PIDDwgSettings:
                    // Ten flags are ORed for the PID drawing branch; any one of them being true is
                    // enough for the enabled icon.
                    updateNodeIcon = (_currentConfig.LineSettings.Synchronize ||
                                      _currentConfig.ExportImportSettings.Synchronize ||
                                      _currentConfig.Paths.Synchronize ||
                                      _currentConfig.Views.Synchronize ||
                                      _currentConfig.VirtualFolders.Synchronize ||
                                      _currentConfig.SelectionLists.Synchronize ||
                                      _currentConfig.DrawingHistoryStatus.Synchronize ||
                                      _currentConfig.ValidationSettings.Synchronize ||
                                      _currentConfig.PidClasses.Synchronize ||
                                      _currentConfig.PipeSpecsInPid.Synchronize);
                    break;
                case TreeNodeType.P3DDwgSettings:
                    updateNodeIcon = (_currentConfig.P3DPaths.Synchronize ||
                                      _currentConfig.P3DExportImportSettings.Synchronize ||
                                      _currentConfig.P3DLayerAndColorSettings.Synchronize ||
                                      _currentConfig.P3DViews.Synchronize ||
                                      _currentConfig.P3DSelectionLists.Synchronize ||
                                      _currentConfig.P3DPipeConnectionSettings.Synchronize ||
                                      _currentConfig.P3DPnIDObjectMapping.Synchronize ||
                                      _currentConfig.P3DSpecUpdateSettings.Synchronize ||
                                      _currentConfig.P3DMiscellaneousSettings.Synchronize ||
                                      _currentConfig.P3dClasses.Synchronize);
                    break;
                case TreeNodeType.LineSettings:
                    updateNodeIcon = _currentConfig.LineSettings.Synchronize;
                    break;
                case TreeNodeType.ExportImportSettings:
                    updateNodeIcon = _currentConfig.ExportImportSettings.Synchronize;
                    break;
                case TreeNodeType.P3DExportImportSettings:
                    updateNodeIcon = _currentConfig.P3DExportImportSettings.Synchronize;
                    break;
                case TreeNodeType.Paths:
                    updateNodeIcon = _currentConfig.Paths.Synchronize;
                    break;
                case TreeNodeType.P3DPaths:
                    updateNodeIcon = _currentConfig.P3DPaths.Synchronize;
                    break;
                case TreeNodeType.P3DLayerAndColorSettings:
                    updateNodeIcon = _currentConfig.P3DLayerAndColorSettings.Synchronize;
                    break;
                case TreeNodeType.P3DPipeConnectionSettings:
                    updateNodeIcon = _currentConfig.P3DPipeConnectionSettings.Synchronize;
                    break;
                case TreeNodeType.P3DPnIDObjectMapping:
                    updateNodeIcon = _currentConfig.P3DPnIDObjectMapping.Synchronize;
                    break;
                case TreeNodeType.P3DSpecUpdateSettings:
                    updateNodeIcon = _currentConfig.P3DSpecUpdateSettings.Synchronize;
                    break;
                case TreeNodeType.P3DMiscellaneousSettings:
                    updateNodeIcon = _currentConfig.P3DMiscellaneousSettings.Synchronize;
                    break;
                case TreeNodeType.DataManagerConfiguration:
                    updateNodeIcon = _currentConfig.Views.Synchronize;
                    break;
                case TreeNodeType.P3DDataManagerConfiguration:
                    updateNodeIcon = _currentConfig.P3DViews.Synchronize;
                    break;
                case TreeNodeType.VirtualFolders:
                    updateNodeIcon = _currentConfig.VirtualFolders.Synchronize;
                    break;
                case TreeNodeType.SelectionLists:
                    updateNodeIcon = _currentConfig.SelectionLists.Synchronize;
                    break;
                case TreeNodeType.P3DSelectionLists:
                    updateNodeIcon = _currentConfig.P3DSelectionLists.Synchronize;
                    break;
                case TreeNodeType.DrawingHistoryStatus:
                    updateNodeIcon = _currentConfig.DrawingHistoryStatus.Synchronize;
                    break;
                case TreeNodeType.ValidationSettings:
                    updateNodeIcon = _currentConfig.ValidationSettings.Synchronize;
                    break;
                case TreeNodeType.PIDClasses:
                    updateNodeIcon = _currentConfig.PidClasses.Synchronize;
                    break;
                case TreeNodeType.PipeSpecsInPid:
                    updateNodeIcon = _currentConfig.PipeSpecsInPid.Synchronize;
                    break;
                case TreeNodeType.P3DClasses:
                    updateNodeIcon = _currentConfig.P3dClasses.Synchronize;
                    break;
                case TreeNodeType.OrthoDwgSettings:
                    updateNodeIcon = _currentConfig.OrthoDWGFile.Synchronize;
                    break;
                case TreeNodeType.IsoSettings:
                    updateNodeIcon = _currentConfig.ISOFile.Synchronize;
                    break;
                // PlantReporter and PlantReporterFile read the same PlantReporterFile flag, as do
                // the Link and SpecDriven pairs with their file flags.
                case TreeNodeType.PlantReporter:
                    updateNodeIcon = _currentConfig.PlantReporterFile.Synchronize;
                    break;
                case TreeNodeType.PlantReporterFile:
                    updateNodeIcon = _currentConfig.PlantReporterFile.Synchronize;
                    break;
                case TreeNodeType.Link:
                    updateNodeIcon = _currentConfig.LinkFile.Synchronize;
                    break;
                case TreeNodeType.LinkFile:
                    updateNodeIcon = _currentConfig.LinkFile.Synchronize;
                    break;
                case TreeNodeType.SpecDriven:
                    updateNodeIcon = _currentConfig.SpecDrivenFile.Synchronize;
                    break;
                case TreeNodeType.SpecDrivenFile:
                    updateNodeIcon = _currentConfig.SpecDrivenFile.Synchronize;
                    break;
                case TreeNodeType.PlantDataManagerSettings:
                    updateNodeIcon = _currentConfig.PDMFile.Synchronize;
                    break;
                case TreeNodeType.PlantExpressToolsSettings:
                    updateNodeIcon = _currentConfig.PETFile.Synchronize;
                    break;
                case TreeNodeType.PlantToolsSettings:
                    // ORs exactly the five file flags of the plant tools children.
                    updateNodeIcon = (_currentConfig.PlantReporterFile.Synchronize ||
                                      _currentConfig.LinkFile.Synchronize ||
                                      _currentConfig.SpecDrivenFile.Synchronize ||
                                      _currentConfig.PDMFile.Synchronize ||
                                      _currentConfig.PETFile.Synchronize);
                    break;

            }

            // Maps true to image 1 (enabled) and false to 0, following the ImageCollection order
            // set in InitTreeView; a node type with no case above leaves updateNodeIcon false.
            switch (updateNodeIcon)
            {
                case true:
                    node.StateImageIndex = 1;
                    break;
                default:
                    node.StateImageIndex = 0;
                    break;
            }
        }

        /// <summary>
        /// Shows the editor for the focused node and binds it to the matching part of the current
        /// configuration. Everything is hidden first, so at most one editor is visible afterwards;
        /// group nodes and a missing focus leave the pane empty.
        /// </summary>
        private void UpdateSelectedNode()
        {
            HideUserControls();

            // With no focused node the method returns before the label is cleared, so the details
            // text of the previous selection stays.
            var focusedNode = _treeView.FocusedNode;
            if (focusedNode == null)
            {
                return;
            }

            _detailsLbl.Text = string.Empty;


            // Checked with as and a null test, so an untagged node leaves the pane empty with a
            // blank label.
            var type = focusedNode.Tag as TreeNodeTag;
            if (type == null)
            {
                return;
            }


            switch (type.NodeType)
            {
                // Each case follows the same steps: BringToFront lifts the editor above the
                // category group box and the other editors in Panel2, Show makes it visible, and
                // SetSyncInfo hands it the sync info, which is null when no configuration is
                // bound. The label then gets that category's help text, which can hold HTML links
                // because the label allows HTML strings.
                case TreeNodeType.WorkHistoryPrompts:
                    _workHistoryPromptEditor.BringToFront();
                    _workHistoryPromptEditor.Show();
                    _workHistoryPromptEditor.SetSyncInfo(_currentConfig?.WorkHistoryPrompts);

                    _detailsLbl.Text = PlantToolsResources.Details_HistoryPrompt;
                    break;
                case TreeNodeType.GeneralPathsAndFileLocations:
                    _genPathFileLocEditor.BringToFront();
                    _genPathFileLocEditor.Show();
                    _genPathFileLocEditor.SetSyncInfo(_currentConfig?.GenPathsAndFileLocations);

                    _detailsLbl.Text = PlantToolsResources.Details_GeneralPath;
                    break;
                case TreeNodeType.ProjectProperties:
                    _prjPropertiesEditor.BringToFront();
                    _prjPropertiesEditor.Show();
                    _prjPropertiesEditor.SetSyncInfo(_currentConfig?.ProjectCategsProps);

                    _detailsLbl.Text = PlantToolsResources.Details_ProjectProperties;
                    break;
                case TreeNodeType.DrawingProperties:
                    _dwgPropertiesEditor.BringToFront();
                    _dwgPropertiesEditor.Show();
                    _dwgPropertiesEditor.SetSyncInfo(_currentConfig?.DrawingCategsProps);

                    _detailsLbl.Text = PlantToolsResources.Details_DrawingProperties;
                    break;
                case TreeNodeType.Reports:
                    _projectReportsEditor.BringToFront();
                    _projectReportsEditor.Show();
                    _projectReportsEditor.SetSyncInfo(_currentConfig?.Reports);

                    _detailsLbl.Text = PlantToolsResources.Details_Reports;
                    break;
                case TreeNodeType.FileNameFormats:
                    _fileNameFormatsEditor.BringToFront();
                    _fileNameFormatsEditor.Show();
                    _fileNameFormatsEditor.SetSyncInfo(_currentConfig?.FileNameFormats);

                    _detailsLbl.Text = PlantToolsResources.Details_FileNameFormats;
                    break;
                case TreeNodeType.LineSettings:
                    _lineSettingsEditor.BringToFront();
                    _lineSettingsEditor.Show();
                    _lineSettingsEditor.SetSyncInfo(_currentConfig?.LineSettings);

                    _detailsLbl.Text = PlantToolsResources.Details_LineSettings;
                    break;
                case TreeNodeType.ExportImportSettings:
                    _exportImportEditor.BringToFront();
                    _exportImportEditor.Show();
                    _exportImportEditor.SetSyncInfo(_currentConfig?.ExportImportSettings);

                    _detailsLbl.Text = PlantToolsResources.Details_ImportExport;
                    break;
                case TreeNodeType.P3DExportImportSettings:
                    _P3DexportImportEditor.BringToFront();
                    _P3DexportImportEditor.Show();
                    _P3DexportImportEditor.SetSyncInfo(_currentConfig?.P3DExportImportSettings);

                    _detailsLbl.Text = PlantToolsResources.Details_P3DImportExport;
                    break;
                case TreeNodeType.Paths:
                    _pathsEditor.BringToFront();
                    _pathsEditor.Show();
                    _pathsEditor.SetSyncInfo(_currentConfig?.Paths);

                    _detailsLbl.Text = PlantToolsResources.Details_Paths;
                    break;
                case TreeNodeType.P3DPaths:
                    _p3DpathsEditor.BringToFront();
                    _p3DpathsEditor.Show();
                    _p3DpathsEditor.SetSyncInfo(_currentConfig?.P3DPaths);

                    _detailsLbl.Text = PlantToolsResources.Details_P3DPaths;
                    break;
                case TreeNodeType.P3DLayerAndColorSettings:
                    _p3dLayerandColorSettingsEditor.BringToFront();
                    _p3dLayerandColorSettingsEditor.Show();
                    _p3dLayerandColorSettingsEditor.SetSyncInfo(_currentConfig?.P3DLayerAndColorSettings);

                    _detailsLbl.Text = PlantToolsResources.Details_LayerAndColor;
                    break;
                case TreeNodeType.P3DPipeConnectionSettings:
                    _p3dPipeConnectionSettingsEditor.BringToFront();
                    _p3dPipeConnectionSettingsEditor.Show();
                    _p3dPipeConnectionSettingsEditor.SetSyncInfo(_currentConfig?.P3DPipeConnectionSettings);

                    _detailsLbl.Text = PlantToolsResources.Details_PipingConnectionSettings;
                    break;
                case TreeNodeType.P3DPnIDObjectMapping:
                    _p3DPnIDObjectMappingEditor.BringToFront();
                    _p3DPnIDObjectMappingEditor.Show();
                    _p3DPnIDObjectMappingEditor.SetSyncInfo(_currentConfig?.P3DPnIDObjectMapping);

                    _detailsLbl.Text = PlantToolsResources.Details_PIDobjMapping;
                    break;
                case TreeNodeType.P3DSpecUpdateSettings:
                    _p3DSpecUpdateSettingsEditor.BringToFront();
                    _p3DSpecUpdateSettingsEditor.Show();
                    _p3DSpecUpdateSettingsEditor.SetSyncInfo(_currentConfig?.P3DSpecUpdateSettings);

                    _detailsLbl.Text = PlantToolsResources.Details_SpecUpdateSettings;
                    break;
                case TreeNodeType.P3DMiscellaneousSettings:
                    _p3dMiscellaneousSettingsEditor.BringToFront();
                    _p3dMiscellaneousSettingsEditor.Show();
                    _p3dMiscellaneousSettingsEditor.SetSyncInfo(_currentConfig?.P3DMiscellaneousSettings);

                    _detailsLbl.Text = PlantToolsResources.Details_MiscellaneousSettings;
                    break;
                case TreeNodeType.DataManagerConfiguration:
                    _viewsEditor.BringToFront();
                    _viewsEditor.Show();
                    _viewsEditor.SetSyncInfo(_currentConfig?.Views);

                    _detailsLbl.Text = PlantToolsResources.Details_Views;
                    break;
                // The P3D data manager and selection list cases reuse the PID detail texts while
                // binding their own editors and sync infos.
                case TreeNodeType.P3DDataManagerConfiguration:
                    _P3DviewsEditor.BringToFront();
                    _P3DviewsEditor.Show();
                    _P3DviewsEditor.SetSyncInfo(_currentConfig?.P3DViews);
                    _detailsLbl.Text = PlantToolsResources.Details_Views;
                    break;
                case TreeNodeType.SelectionLists:
                    _selectionListsEditor.BringToFront();
                    _selectionListsEditor.Show();
                    _selectionListsEditor.SetSyncInfo(_currentConfig?.SelectionLists);

                    _detailsLbl.Text = PlantToolsResources.Details_SelectionLists;
                    break;
                case TreeNodeType.P3DSelectionLists:
                    _P3DselectionListsEditor.BringToFront();
                    _P3DselectionListsEditor.Show();
                    _P3DselectionListsEditor.SetSyncInfo(_currentConfig?.P3DSelectionLists);

                    _detailsLbl.Text = PlantToolsResources.Details_SelectionLists;
                    break;
                case TreeNodeType.DrawingHistoryStatus:
                    _dwgHistoryStatusEditor.BringToFront();
                    _dwgHistoryStatusEditor.Show();
                    _dwgHistoryStatusEditor.SetSyncInfo(_currentConfig?.DrawingHistoryStatus);

                    _detailsLbl.Text = PlantToolsResources.Details_DrawingHistoryStatus;
                    break;
                case TreeNodeType.ValidationSettings:
                    _validationSettingsEditor.BringToFront();
                    _validationSettingsEditor.Show();
                    _validationSettingsEditor.SetSyncInfo(_currentConfig?.ValidationSettings);

                    _detailsLbl.Text = PlantToolsResources.Details_ValidationSettings;
                    break;
                case TreeNodeType.VirtualFolders:
                    _virtualFoldersEditor.BringToFront();
                    _virtualFoldersEditor.Show();
                    _virtualFoldersEditor.SetSyncInfo(_currentConfig?.VirtualFolders);

                    _detailsLbl.Text = PlantToolsResources.Details_ProjectFolderStructure;
                    break;
                case TreeNodeType.PIDClasses:
                    _pidClassesEditor.BringToFront();
                    _pidClassesEditor.Show();
                    _pidClassesEditor.SetSyncInfo(_currentConfig?.PidClasses);

                    _detailsLbl.Text = PlantToolsResources.Details_PIDClasses;
                    break;
                case TreeNodeType.PipeSpecsInPid:
                    _pipeSpecsInPidEditor.BringToFront();
                    _pipeSpecsInPidEditor.Show();
                    _pipeSpecsInPidEditor.SetSyncInfo(_currentConfig?.PipeSpecsInPid);

                    _detailsLbl.Text = PlantToolsResources.PipeSpecsInPIDDetailsText;
                    break;
                case TreeNodeType.P3DClasses:
                    _p3dClassesEditor.BringToFront();
                    _p3dClassesEditor.Show();
                    _p3dClassesEditor.SetSyncInfo(_currentConfig?.P3dClasses);

                    _detailsLbl.Text = PlantToolsResources.Details_3DClasses;
                    break;
                case TreeNodeType.OrthoDwgSettings:
                    _orthoDWGFileEditor.BringToFront();
                    _orthoDWGFileEditor.Show();
                    // Ortho and iso nodes bind to the OrthoDWGFile and ISOFile sync infos.
                    _orthoDWGFileEditor.SetSyncInfo(_currentConfig?.OrthoDWGFile);

                    _detailsLbl.Text = PlantToolsResources.OrthoDwgSettings_Details;
                    break;
                case TreeNodeType.IsoSettings:
                    _isoFileEditor.BringToFront();
                    _isoFileEditor.Show();
                    _isoFileEditor.SetSyncInfo(_currentConfig?.ISOFile);

                    _detailsLbl.Text = PlantToolsResources.IsoSettings_Details;
                    break;
                case TreeNodeType.PlantReporter:

                    break;
                // The plant tools children open editors bound to the configuration's file sync
                // infos: PlantReporterFile, LinkFile, SpecDrivenFile, PDMFile and PETFile.
                case TreeNodeType.PlantReporterFile:
                    _plantReporterFileEditor.BringToFront();
                    _plantReporterFileEditor.Show();
                    _plantReporterFileEditor.SetSyncInfo(_currentConfig?.PlantReporterFile);

                    _detailsLbl.Text = PlantToolsResources.Details_PlantReporterFile;
                    break;
                case TreeNodeType.Link:

                    break;
                case TreeNodeType.LinkFile:
                    _linkFileEditor.BringToFront();
                    _linkFileEditor.Show();
                    _linkFileEditor.SetSyncInfo(_currentConfig?.LinkFile);

                    _detailsLbl.Text = PlantToolsResources.Details_LinkFile;
                    break;
                case TreeNodeType.SpecDriven:

                    break;
                case TreeNodeType.SpecDrivenFile:
                    _specDrivenFileEditor.BringToFront();
                    _specDrivenFileEditor.Show();
                    _specDrivenFileEditor.SetSyncInfo(_currentConfig?.SpecDrivenFile);

                    _detailsLbl.Text = PlantToolsResources.Details_SpecDrivenFile;
                    break;
                case TreeNodeType.PlantDataManagerSettings:
                    _pdmSyncOptionsEditor.BringToFront();
                    _pdmSyncOptionsEditor.Show();
                    _pdmSyncOptionsEditor.SetSyncInfo(_currentConfig?.PDMFile);

                    _detailsLbl.Text = PlantToolsResources.Details_PDMFile;
                    break;
                case TreeNodeType.PlantExpressToolsSettings:
                    _plantExpressToolsSyncOptionsEditor.BringToFront();
                    _plantExpressToolsSyncOptionsEditor.Show();
                    _plantExpressToolsSyncOptionsEditor.SetSyncInfo(_currentConfig?.PETFile);

                    _detailsLbl.Text = PlantToolsResources.Details_PETFile;
                    break;
            }
        }

        /// <summary>
        /// Runs when a hyperlink inside the HTML details text is clicked; UseShellExecute hands the
        /// link to the operating system shell, which opens it with the program registered for that
        /// kind of link. The flag has to be set explicitly because it defaults to false on .NET
        /// Core and later.
        /// </summary>
        private void OnDetailsLbl_HyperlinkClick(object sender, HyperlinkClickEventArgs e)
        {
            Process.Start(new ProcessStartInfo { FileName = e.Link, UseShellExecute = true });
        }

        /// <summary>
        /// Wired to FocusedNodeChanged, so keyboard navigation, mouse focus and focus set in code
        /// all refresh the right pane.
        /// </summary>
        private void OnTreeView_AfterSelect(object sender, FocusedNodeChangedEventArgs e)
        {
            UpdateSelectedNode();
        }

        /// <summary>
        /// Only the icons are refreshed; the visible editor keeps its current binding.
        /// </summary>
        private void OnCurrentConfig_Changed(object sender, EventArgs e)
        {
            UpdateTreeNodesIcon(null);
        }

        private void OnTreeView_MouseDown(object sender, MouseEventArgs e)
        {
            // Focuses the node under the pointer on any button press, including the right button,
            // so the right pane follows the node that was clicked; a click on empty space leaves
            // focus as it is.
            var hitInfo = _treeView.CalcHitInfo(e.Location);
            if (hitInfo.Node != null)
            {
                _treeView.FocusedNode = hitInfo.Node;
            }
        }

        private void OnBackupChkBox_CheckedChanged(object sender, EventArgs e)
        {
            // Also fires when UpdateFields sets Checked in code; the null check lets the box
            // change while no configuration is bound without writing anywhere.
            if (_currentConfig != null)
            {
                _currentConfig.Backup = _backupChkBox.Checked;
            }
        }

        private void OnSubstitute_ProjectName_CheckedChanged(object sender, EventArgs e)
        {
            // Same pattern as the backup box: the check state is copied into SubstituteProjectName
            // only when a configuration is bound.
            if (_currentConfig != null)
            {
                _currentConfig.SubstituteProjectName = _Substitute_ProjectName.Checked;
            }
        }

        private void SyncConfigEditor2010_Load(object sender, EventArgs e)
        {
            // Applied on Load; keeps the right pane at least 415 pixels wide when the splitter is
            // dragged or the control shrinks.
            _mainSplitContainer.Panel2MinSize = 415;
        }

        private void OnDetailsPanel_SizeChanged(object sender, EventArgs e)
        {
            // A MaximumSize height of 0 leaves the height unbounded, so with vertical auto-size
            // the label wraps at the given width and grows downward. Example: a panel 453 pixels
            // wide gives the label a width limit of 433.
            _detailsLbl.MaximumSize = new Size(_detailsPanel.Size.Width - 20, 0);
        }

        /// <summary>
        /// Releases the designer components and removes the language handler. The editors and child
        /// controls are released by the base dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is released only when disposing is true, that is, from Dispose() and not
            // from a finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            if (disposing)
            {
                // The language event is static, so without this removal it would keep referencing
                // and calling into this control after disposal.
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed layout. The control is 738×640 with 60 pixels of bottom padding, so the
        /// split container fills the top 580 pixels and the two check boxes at y 586 and 609 sit in
        /// that padding. Panel2's 130-pixel bottom padding keeps the details group (y 456, height
        /// 124, ending at 580) clear of the Fill-docked category box. The BeginInit/EndInit and
        /// SuspendLayout/ResumeLayout pairs batch all of this into one layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            _mainSplitContainer = new DBufferedSplitContainer();
            _treeView = new TreeList();
            _syncCategoryGroupBox = new GroupControl();
            _detailGroupBox = new GroupControl();
            _detailsPanel = new PanelControl();
            _detailsLbl = new LabelControl();
            _backupChkBox = new CheckEdit();
            _Substitute_ProjectName = new CheckEdit();
            ((ISupportInitialize)_mainSplitContainer).BeginInit();
            _mainSplitContainer.Panel1.SuspendLayout();
            _mainSplitContainer.Panel2.SuspendLayout();
            _mainSplitContainer.SuspendLayout();
            ((ISupportInitialize)_treeView).BeginInit();
            ((ISupportInitialize)_syncCategoryGroupBox).BeginInit();
            ((ISupportInitialize)_detailGroupBox).BeginInit();
            _detailGroupBox.SuspendLayout();
            ((ISupportInitialize)_detailsPanel).BeginInit();
            _detailsPanel.SuspendLayout();
            ((ISupportInitialize)_backupChkBox.Properties).BeginInit();
            ((ISupportInitialize)_Substitute_ProjectName.Properties).BeginInit();
            SuspendLayout();
            // 
            // _mainSplitContainer
            // 
            _mainSplitContainer.Dock = DockStyle.Fill;
            _mainSplitContainer.Location = new Point(0, 0);
            _mainSplitContainer.Name = "_mainSplitContainer";
            _mainSplitContainer.Panel1.Controls.Add(_treeView);
            _mainSplitContainer.Panel2.Controls.Add(_syncCategoryGroupBox);
            _mainSplitContainer.Panel2.Controls.Add(_detailGroupBox);
            _mainSplitContainer.Panel2.Padding = new Padding(0, 0, 0, 130);
            _mainSplitContainer.Size = new Size(738, 580);
            _mainSplitContainer.SplitterDistance = 277;
            _mainSplitContainer.TabIndex = 0;
            // 
            // _treeView
            // 
            _treeView.Dock = DockStyle.Fill;
            _treeView.Location = new Point(0, 0);
            _treeView.Name = "_treeView";
            _treeView.OptionsBehavior.Editable = false;
            _treeView.OptionsFilter.ExpandNodesOnFiltering = true;
            _treeView.OptionsFind.AlwaysVisible = true;
            _treeView.OptionsFind.ShowFindButton = false;
            _treeView.OptionsMenu.ShowExpandCollapseItems = false;
            _treeView.Size = new Size(277, 580);
            _treeView.TabIndex = 0;
            _treeView.ViewStyle = TreeListViewStyle.TreeList;
            _treeView.FocusedNodeChanged += new FocusedNodeChangedEventHandler(OnTreeView_AfterSelect);
            _treeView.MouseDown += new MouseEventHandler(OnTreeView_MouseDown);
            // 
            // _syncCategoryGroupBox
            // 
            _syncCategoryGroupBox.Dock = DockStyle.Fill;
            _syncCategoryGroupBox.Location = new Point(0, 0);
            _syncCategoryGroupBox.MinimumSize = new Size(450, 450);
            _syncCategoryGroupBox.Name = "_syncCategoryGroupBox";
            _syncCategoryGroupBox.Size = new Size(457, 450);
            _syncCategoryGroupBox.TabIndex = 0;
            // 
            // _detailGroupBox
            // 
            _detailGroupBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _detailGroupBox.Controls.Add(_detailsPanel);
            _detailGroupBox.Location = new Point(0, 456);
            _detailGroupBox.Name = "_detailGroupBox";
            _detailGroupBox.Size = new Size(457, 124);
            _detailGroupBox.TabIndex = 0;
            _detailGroupBox.Text = "Details";
            // 
            // _detailsPanel
            // 
            _detailsPanel.Appearance.BackColor = Color.Transparent;
            _detailsPanel.Appearance.Options.UseBackColor = true;
            _detailsPanel.Controls.Add(_detailsLbl);
            _detailsPanel.Dock = DockStyle.Fill;
            _detailsPanel.Location = new Point(2, 20);
            _detailsPanel.Name = "_detailsPanel";
            _detailsPanel.Size = new Size(453, 102);
            _detailsPanel.TabIndex = 0;
            _detailsPanel.SizeChanged += new EventHandler(OnDetailsPanel_SizeChanged);
            // 
            // _detailsLbl
            // 
            _detailsLbl.AllowHtmlString = true;
            _detailsLbl.AutoSizeMode = LabelAutoSizeMode.Vertical;
            _detailsLbl.Dock = DockStyle.Top;
            _detailsLbl.Location = new Point(2, 2);
            _detailsLbl.Name = "_detailsLbl";
            _detailsLbl.Padding = new Padding(5);
            _detailsLbl.Size = new Size(449, 10);
            _detailsLbl.TabIndex = 0;
            _detailsLbl.HyperlinkClick += new HyperlinkClickEventHandler(OnDetailsLbl_HyperlinkClick);
            // 
            // _backupChkBox
            // 
            _backupChkBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            _backupChkBox.Location = new Point(3, 586);
            _backupChkBox.Name = "_backupChkBox";
            _backupChkBox.Properties.Appearance.BackColor = Color.Transparent;
            _backupChkBox.Properties.Appearance.Options.UseBackColor = true;
            _backupChkBox.Properties.Caption = "Backup before Synchronize";
            _backupChkBox.Size = new Size(228, 19);
            _backupChkBox.TabIndex = 20;
            _backupChkBox.CheckedChanged += new EventHandler(OnBackupChkBox_CheckedChanged);
            // 
            // _Substitute_ProjectName
            // 
            _Substitute_ProjectName.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            _Substitute_ProjectName.EditValue = true;
            _Substitute_ProjectName.Location = new Point(3, 609);
            _Substitute_ProjectName.Name = "_Substitute_ProjectName";
            _Substitute_ProjectName.Properties.Appearance.BackColor = Color.Transparent;
            _Substitute_ProjectName.Properties.Appearance.Options.UseBackColor = true;
            _Substitute_ProjectName.Properties.Caption = "Substitute Project Name";
            _Substitute_ProjectName.Size = new Size(228, 19);
            _Substitute_ProjectName.TabIndex = 22;
            _Substitute_ProjectName.CheckedChanged += new EventHandler(OnSubstitute_ProjectName_CheckedChanged);
            // 
            // SyncConfigEditor
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            Controls.Add(_Substitute_ProjectName);
            Controls.Add(_backupChkBox);
            Controls.Add(_mainSplitContainer);
            DoubleBuffered = true;
            MinimumSize = new Size(720, 640);
            Name = "SyncConfigEditor";
            Padding = new Padding(0, 0, 0, 60);
            Size = new Size(738, 640);
            Load += new EventHandler(SyncConfigEditor2010_Load);
            _mainSplitContainer.Panel1.ResumeLayout(false);
            _mainSplitContainer.Panel2.ResumeLayout(false);
            ((ISupportInitialize)_mainSplitContainer).EndInit();
            _mainSplitContainer.ResumeLayout(false);
            ((ISupportInitialize)_treeView).EndInit();
            ((ISupportInitialize)_syncCategoryGroupBox).EndInit();
            ((ISupportInitialize)_detailGroupBox).EndInit();
            _detailGroupBox.ResumeLayout(false);
            ((ISupportInitialize)_detailsPanel).EndInit();
            _detailsPanel.ResumeLayout(false);
            ((ISupportInitialize)_backupChkBox.Properties).EndInit();
            ((ISupportInitialize)_Substitute_ProjectName.Properties).EndInit();
            ResumeLayout(false);
        }
    }
}
