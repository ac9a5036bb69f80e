/*
 * Serves as the main window of the plant data manager. The constructor builds the designer
 * controls, adds the data views container in code, applies language, skin and status bar, and
 * subscribes to settings, project, license, palette and skin events. It then restores the saved
 * dock layout and looks up the properties, relationships and tag conflicts palettes by their fixed
 * IDs. Any palette not found stays null until its Show method creates it, so the constructor and
 * the Show methods share those dock panel fields. A finally block cleans up cloud CLI consoles and
 * temporary files for this process, even when construction throws.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Linq;
using System.Threading;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraLayout;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraReports.UI;
using DevExpress.XtraBars.Docking;
using log4net;

using FenroNor.ElriTor;
using FenroNor.PlantProjectSetup;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantLinkCommon;
using FenroNor.DataCacheLibrary;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig;
using System.Xml.Linq;
using FenroNor.PlantProjectConfig.Configs.PDMSettings.Utils;
using System.IO.Compression;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantToolsCommon.Cloud;
using FenroNor.PlantToolLogger;
using FenroNor.PlantProjectConfig.Configs.PlantLinkConfig;
using FenroNor.ElriTor.Tag;
using System.Collections.ObjectModel;

namespace FenroNor.PlantDataManager
{
    /// <summary>
    /// Summary description for MainForm.
    /// </summary>
    internal partial class MainForm : XtraFormWithHelpButton, IPalettesControler
    {
        /// <summary>
        /// The constructor passes these fixed IDs to GetDockPanel after restoring the saved layout,
        /// and the Show…Palette methods assign them to panels they create. Both paths therefore
        /// refer to the same panel identity, so a palette saved in one layout is found again in the
        /// next.
        /// </summary>
        private readonly Guid PropertiesPaletteDockId = new Guid("75340729-7872-4a90-9c25-3400cf10ad90");
        private readonly Guid RelationshipsPaletteDockId = new Guid("15037373-FAD1-4F8E-BAA7-3E858A301066");
        private readonly Guid TagConflictsPaletteDockId = new Guid("7AC0F1CE-CFF0-4E5C-A111-7AE17AC0BA51");
        private const string MainFormRegAlias = "MainForm";
        private const string FindFormRegAlias = "FindForm";
        private const string CategorizedPropertiesFormRegAlias = "CategorizedPropertiesForm";

        /// <summary>
        /// Registry key the dock layout is restored from in the constructor. The ID lookups that
        /// follow can only find panels that this restore brought back.
        /// </summary>
        private const string DockManagerState = @"Software\FenroNor\PlantTools\PlantDataManager\DockManager\State";

        private const string ExplorerHelpButtonTag = "ExplorerPalette.Help";

        public const string ComboBoxSeparatorItem = "-";

        private int _comboBoxSeparatorItemBase = 3;
        private int _comboBoxSeparatorItemMax = 14;

        #region private instance variables

        //boolean variable is used for supported projects
        private bool _isSupportedProject = true;

        private ImageList _prjComboBoxEdit_ImageList;

        /// <summary>
        /// ShowPropertiesPalette passes the negation of this flag as the palette's editability
        /// argument: a cache loaded read-only gives a palette opened with false.
        /// </summary>
        private bool _isCurrentCacheLoadedReadOnly;

        //arguments for find form
        private FindReplaceForm _findForm;
        private FindReplaceInfo _initialFindInfo;
        private FindContext _initialFindContext;

        //force restart of pdm, when load other POSMappingFile
        private bool _forceClosePDM;

        //variable used for combobox
        private bool _isChangingComboBox;

        //variable used when updating selected dwg's
        private bool _updatingSelectedDwgs;

        private bool _initialized;

        private bool _mainFormClosed;

        //used for common progressbar
        private OperationProgressForm _progressForm;

        /// <summary>
        /// Each of these is set in the constructor when the restored layout contains the matching
        /// ID, and otherwise stays null until its Show method creates the panel.
        /// RefreshTagConflictsPalette returns early while _tagConflictsDockPanel is null, so it
        /// never builds the panel itself.
        /// </summary>
        private DockPanel _propertiesDockPanel;
        private DockPanel _relationshipsDockPanel;
        private DockPanel _tagConflictsDockPanel;

        /// <summary>
        /// Debounce timer that coalesces bursts of cache-driven conflict events into
        /// one palette refresh per ~250ms.
        /// </summary>
        private System.Windows.Forms.Timer _tagConflictsRefreshTimer;

        // ----- Background baseline scan -----

        /// <summary>
        /// Cancellation source for the currently-running baseline scan, or null if
        /// none.  Owned by the UI thread; touched only on the UI thread.
        /// </summary>
        private CancellationTokenSource _baselineScanCts;

        /// <summary>
        /// CTS for the background mapping-file pre-warm task.  Cancelled when the scan
        /// finishes (either path) or when the project closes, so the map is never
        /// touched by the scan task while it is being disposed.
        /// </summary>
        private CancellationTokenSource _mapWarmupCts;

        /// <summary>
        /// True while the background scan task is running.  Read/written from the UI
        /// thread but read once from the task thread (to guard the finally block), so
        /// atomic semantics are sufficient — volatile keeps the JIT from caching it.
        /// </summary>
        private volatile bool _baselineScanInFlight;

        /// <summary>
        /// Set on the UI thread when a change arrives during a baseline scan.
        /// Causes one extra deferred refresh to run after the scan finishes on any
        /// path, so the final tag list matches the actual cache state.
        /// </summary>
        private bool _deferredRefreshPending;

        // ----- Scan-resolve handoff -----

        /// <summary>
        /// Set on the UI thread by UpdateDocuments just before calling the breakable
        /// ScanCacheForUnresolvedLinks.  The scan's finally block credits the deferred
        /// resolve to the scan when this flag is set, so UpdateDocuments skips its own
        /// _branchResolve call (avoiding a second re-check while we may still have queued work).
        /// Cleared by the finally block itself; never read off the UI thread.
        /// </summary>
        private bool _resolveConflictsAfterScan;

        /// <summary>
        /// Set on the UI thread when the user has dismissed the scan's modal progress
        /// UI (Cancel / close-X).  The scan task that finishes post-cancel consults
        /// this flag when building the summary so the message reflects "Cancelled"
        /// instead of "Complete".  Reset at the start of each scan.
        /// </summary>
        private bool _scanUiDismissed;

        /// <summary>
        /// Set on the UI thread when the user chooses Discard during scan cancellation
        /// and the background scan task may therefore do the full changed-NPO parse
        /// before refreshing. Reset when a new baseline scan starts.
        /// </summary>
        private bool _scanDiscardedChanges;

        //variables used for radio buttons
        private readonly RadioGroupItem _pidRadioBtn;
        /// <summary>
        /// Both radio items are taken by position from _radioGroup in the constructor (index 0,
        /// then index 1), so the designer's item order decides which field holds which item. Being
        /// readonly, they can be assigned nowhere else.
        /// </summary>
        private readonly RadioGroupItem _p3dRadioBtn;

        //variable used for view changes
        private bool _internalProjectChange;

        // variable used in view
        private bool _isUpdatingData;

        private bool _isUpdatingView;

        private bool _isLoadingProject;

        private bool _isSaving;

        /// <summary>
        /// Set when SaveAuto / DataViewsContainer.SaveData runs while the document POS
        /// queue already has entries. The cloud check-in is deferred until that queue is
        /// empty (see ProcessJobs). Manual Save still runs check-in immediately.
        /// </summary>
        private bool _hasPendingCheckIn;

        private System.Collections.Generic.List<string> _pendingChangedNpoXmls;
        private System.Collections.Generic.List<string> _pendingEmptyNpoXmls;

        /// <summary>
        /// Created in the constructor after InitializeComponent, with this form and a
        /// MainFormAutoSaveContext wrapping this form. Being readonly, it is fixed for the form's
        /// lifetime.
        /// </summary>
        private readonly AutoSaveManager _autoSaveManager;

        /// <summary>
        /// Drawing list snapshot taken before a restart (e.g. AutoCAD alias / mapping re-import).
        /// </summary>
        private Collection<DrawingFileProjectItem> _restartSelectedDrawings;

        /// <summary>
        /// Not a designer control: AddDataViewContainer creates it and places it into the temporary
        /// layout. The constructor subscribes to its CurrentSelectionChanged only after that call,
        /// because the field is null before it.
        /// </summary>
        private DataViewsContainer _dataViewsContainer;

        private bool _isInCheckState;

        private readonly DwgViewerHelper _dwgViewerHelper = new DwgViewerHelper();

        private bool _searchingToEnd = true;

        private readonly HashSet<DockPanel> _toggleSyncWired = new HashSet<DockPanel>();

        private List<PlantObjectId> _modifiedPlantObjectIds = new List<PlantObjectId>();
        #endregion private instance variables

        #region designer controls
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip _toolTip;
        private System.Windows.Forms.ContextMenuStrip _viewsContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem _resetAllColumnSettingsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _forceColumnSettingsToSubClassesMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem _exportProjectUserSettings;
        private System.Windows.Forms.ToolStripMenuItem _importProjectUserSettings;
        private DevExpress.XtraBars.Docking.DockManager _dockManager;
        private DevExpress.XtraBars.Docking.DockPanel _explorerDockPanel;
        private DevExpress.XtraBars.Docking.ControlContainer _explorerDockContent;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraEditors.SplitContainerControl _splitContainerControl;
        private DevExpress.XtraLayout.LayoutControl layoutControl3;
        private DevExpress.XtraTreeList.TreeList _viewTreeView;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup2;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem3;
        private DevExpress.XtraLayout.LayoutControl layoutControl2;
        private DevExpress.XtraTreeList.TreeList _drawingsTreeView;
        private System.Windows.Forms.ContextMenuStrip _drawingsContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem _dwgPropertiesMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _dwgViewMenuItem;
        private System.Windows.Forms.ToolStripSeparator _dwgSelectionSeparator;
        private System.Windows.Forms.ToolStripMenuItem _dwgSelectAllMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _dwgDeselectAllMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _dwgInvertSelectionMenuItem;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn2;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraLayout.LayoutControlItem _drawingsLbl;
        private DevExpress.XtraEditors.SimpleButton _morePropertiesBtn;
        private DevExpress.XtraEditors.ComboBoxEdit _viewsCmbBox;
        private DevExpress.XtraEditors.RadioGroup _radioGroup;
        private DevExpress.XtraEditors.LabelControl _projectDescriptionLbl;
        private DevExpress.XtraEditors.LabelControl _projectVersionLbl;
        private DevExpress.XtraEditors.LabelControl _projectNameLbl;
        private DevExpress.XtraEditors.ImageComboBoxEdit _prjComboBoxEdit;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private DevExpress.XtraLayout.LayoutControlItem _projectLbl;
        private DevExpress.XtraLayout.LayoutControlItem _projectNameAttributeLbl;
        private DevExpress.XtraLayout.LayoutControlItem _projectVersionAttributeLbl;
        private DevExpress.XtraLayout.LayoutControlItem _projectDescriptionAttributeLbl;
        private DevExpress.XtraLayout.LayoutControlItem _viewsLbl;
        private DevExpress.XtraLayout.LayoutControlItem _viewComboBoxLayout;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraLayout.LayoutControl _tempLayout;
        private DevExpress.XtraLayout.LayoutControlGroup _tempLayoutGroup;
        private DevExpress.XtraLayout.LayoutControlItem _tempUserConrolLayoutItem;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarButtonItem _saveToolStripBtn;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraBars.Bar bar3;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarButtonItem _hideEmptyColumnsBtn;
        private DevExpress.XtraBars.BarButtonItem _refreshToolStripBtn;
        private DevExpress.XtraBars.BarButtonItem _findToolStripBtn;
        private DevExpress.XtraBars.BarButtonItem _replaceToolStripBtn;
        private DevExpress.XtraBars.BarButtonItem _addNGNPOToolStripBtn;
        private DevExpress.XtraBars.BarButtonItem _addGNPOToolStripBtn;
        private DevExpress.XtraBars.BarButtonItem _relTypesToolStripButton;
        private DevExpress.XtraBars.BarButtonItem _exportToolStripBtn;
        private DevExpress.XtraBars.BarButtonItem _importToolStripBtn;
        private DevExpress.XtraBars.BarButtonItem _closeProjectToolStripBtn;
        private DevExpress.XtraBars.BarSubItem _fileMenu;
        private DevExpress.XtraBars.BarButtonItem _settingsToolStripMenuItem;
        private DevExpress.XtraBars.BarButtonItem _plantProjectSetupToolMenuItem;
        private DevExpress.XtraBars.BarButtonItem _exitToolStripMenuItem;
        private DevExpress.XtraBars.BarButtonItem _importDataCacheToolStripMenuItem;
        private DevExpress.XtraBars.BarButtonItem _cleanupDocumentLinksMenuItem;
        private DevExpress.XtraBars.BarSubItem _plantLinkToolStripMenuItem;
        private DevExpress.XtraBars.BarButtonItem _linkConfigurationsToolStripMenuItem;
        private DevExpress.XtraBars.BarButtonItem _updateLinksToolStripMenuItem;
        private DevExpress.XtraBars.BarSubItem _calculationsToolStripMenuItem;
        private DevExpress.XtraBars.BarButtonItem _editCalculationsToolStripMenuItem;
        private DevExpress.XtraBars.BarButtonItem _updateCalculationsToolStripMenuItem;
        private DevExpress.XtraBars.BarSubItem _propertiesPaletteMenuItem;
        private DevExpress.XtraBars.BarButtonItem _propertiesPaletteSettingsMenuItem;
        private DevExpress.XtraBars.BarSubItem _helpMenu;
        private DevExpress.XtraBars.BarButtonItem _helpToolStripMenuItem;
        private DevExpress.XtraBars.BarButtonItem _activateToolStripMenuItem;
        private DevExpress.XtraBars.BarButtonItem _importLicenseToolStripMenuItem;
        private DevExpress.XtraBars.BarButtonItem _exportLicenseToolStripMenuItem;
        private DevExpress.XtraBars.BarButtonItem _borrowLicenseToolStripMenuItem;
        private DevExpress.XtraBars.BarButtonItem _returnBorrowedLicenseToolStripMenuItem;
        private DevExpress.XtraBars.BarButtonItem _infoToolStripMenuItem;
        private DevExpress.XtraBars.BarStaticItem _licenseInfoToolStripStatusLbl;
        private DevExpress.XtraBars.BarButtonItem _freezePanesToolStripDropDownBtn;
        private DevExpress.XtraBars.PopupMenu _freezePanesDropDownMenu;
        private DevExpress.XtraBars.BarButtonItem _freezePanesToolStripMenuItem;
        private DevExpress.XtraBars.BarButtonItem _freezeFirstColumnToolStripMenuItem;
        private DevExpress.XtraBars.BarButtonItem _showAllBtn;
        private DevExpress.XtraBars.Bar bar4;
        private DevExpress.XtraBars.BarButtonItem _removeUserChanges;
        private DevExpress.Utils.ToolTipController _toolTipController;
        private DevExpress.Utils.ToolTipController _toolTipController1;
        private DevExpress.XtraBars.BarButtonItem _hideRecordsWithoutChangeHistory;
        private DevExpress.XtraBars.BarStaticItem _autoSaveStatusLabel;
        private DevExpress.XtraBars.BarStaticItem _scanProgressLbl;
        private DevExpress.XtraBars.BarButtonItem _scanCancelBtn;
        private DevExpress.XtraBars.BarButtonItem _updateTagsBtn;
        private DevExpress.XtraBars.BarButtonItem _updateLinksBtn;
        private DevExpress.XtraBars.BarButtonItem _updateCalculationsBtn;
        private DevExpress.XtraBars.BarButtonItem _togglePropertiesPaletteBtn;
        private DevExpress.XtraBars.BarButtonItem _toggleTagConflictsPaletteBtn;
        private DevExpress.XtraBars.BarButtonItem _toggleRelationshipsPaletteBtn;
        #endregion designer controls

        /// <summary>
        /// Win32 EnableWindow enables or disables mouse and keyboard input to the given window. Its
        /// return value is nonzero when the window was disabled before the call, not a success
        /// flag.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "EnableWindow", CharSet = CharSet.Unicode)]
        internal static extern bool EnableWindow(IntPtr hWnd, bool bEnable);

        #region properties
        /// <summary>
        /// Asks LogHelper for the logger on every access instead of caching it in a field.
        /// </summary>
        private static ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }
        #endregion

        public MainForm()
        {
            // Set first, before any other call in the constructor, so the flag is already in place
            // when the controls and managers below are created.
            DataCache.IsPDMExe = true;
            // Captured outside the try so that the finally block can pass this process's Id to the
            // cloud CLI cleanup whether or not construction succeeds.
            Process currentProcess = Process.GetCurrentProcess();
            try
            {
                // The display string is computed only while it is null, empty or whitespace. When
                // the configured version is Undefined it is set to string.Empty, which still
                // passes this check, so a later construction in the same process computes it
                // again. A defined version is computed once and kept.
                if (string.IsNullOrWhiteSpace(Program.CurrentAutoCadVersionDisplay))
                {
                    string versionDisplayName = AutoCADVersionHelper.GetAutoCADVersionDisplayName(Manager.Instance.Settings.AutoCADVersion);
                    string platform = GetCurrentPlatform();
                    if (Manager.Instance.Settings.AutoCADVersion != AutoCADVersion.Undefined)
                    {
                        Program.CurrentAutoCadVersionDisplay = "_" + versionDisplayName + " (" + platform;
                    }
                    else
                    {
                        Program.CurrentAutoCadVersionDisplay = string.Empty;
                    }
                }

                // Removing the handler before adding it keeps exactly one subscription on this
                // static event if a MainForm is constructed more than once in the same process.
                // The same pattern is used for the settings, manager, Activated, skin, license and
                // reporter events below.
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

                // Captured before any controls are built. It stays null when there is no current
                // project or no active part.
                if (CurrentProject != null && CurrentProject.ActivePart != null)
                {
                    _restartSelectedDrawings = CurrentProject.ActivePart.SelectedDrawings;
                }

                // Every designer field used below (_scanCancelBtn, _radioGroup, _dockManager, the
                // tree views and bar items) is null until this runs, so nothing that touches a
                // control may move above it.
                InitializeComponent();

                _scanCancelBtn.ItemClick += OnScanCancelBtn_Click;
                // The auto-save manager receives both the form and a context object wrapping it.
                // It is created here, after the controls exist and before the data views container
                // is added.
                _autoSaveManager = new AutoSaveManager(this, new MainFormAutoSaveContext(this));
                // Must come before the CurrentSelectionChanged subscription further down. That
                // line dereferences _dataViewsContainer, which only exists after this call.
                AddDataViewContainer();
                SetupFiltering(_drawingsTreeView);

                // The item order set in the designer determines which field gets which button;
                // reordering the radio group items would swap them.
                _pidRadioBtn = _radioGroup.Properties.Items[0];
                _p3dRadioBtn = _radioGroup.Properties.Items[1];

                Icon = PlantToolResources.Resources.PlantToolsResources.ApplicationIconPDM;
                Localize();
                SetVisualStyle();
                // Double buffering with all painting in WM_PAINT and user painting reduces flicker
                // when the form repaints, for example after a skin change calls Refresh.
                SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
                UpdateStatusBar();

                // A local 16x16 image list used only to hand glyphs to menu items by key. The
                // "ImportFiles" image is added after the first two glyphs are assigned, but before
                // its own lookup, so every key exists when it is read.
                ImageList imageList = new ImageList { ImageSize = new System.Drawing.Size(16, 16) };
                imageList.Images.Add("Project_Setup", PlantToolResources.Resources.PlantToolsResources.Project_Setup);
                imageList.Images.Add("PlantProject_Setup", PlantToolResources.Resources.PlantToolsResources.PlantProjectSetup);

                Manager.Instance.Settings.SettingsChanged -= OnInstance_SettingsChanged;
                Manager.Instance.Settings.SettingsChanged += OnInstance_SettingsChanged;

                _settingsToolStripMenuItem.Glyph = imageList.Images["Project_Setup"];
                _plantProjectSetupToolMenuItem.Glyph = imageList.Images["PlantProject_Setup"];
                imageList.Images.Add("ImportFiles", PlantToolResources.Resources.PlantToolsResources.ImportFiles);
                _importDataCacheToolStripMenuItem.Glyph = imageList.Images["ImportFiles"];

                _dataViewsContainer.CurrentSelectionChanged += OnDataViewsContainer_CurrentSelectionChanged;

                _projectNameLbl.Text = string.Empty;
                _projectVersionLbl.Text = string.Empty;
                _projectDescriptionLbl.Text = string.Empty;

                // Project change and closing, highlight colour and selection list behaviour all
                // come from the shared Manager instance. Each uses remove-then-add so a repeated
                // construction does not double the handlers.
                Manager.Instance.CurrentProjectChanged -= OnManager_CurrentProjectChanged;
                Manager.Instance.CurrentProjectChanged += OnManager_CurrentProjectChanged;
                Manager.Instance.CurrentProjectClosing -= OnManager_CurrentProjectClosing;
                Manager.Instance.CurrentProjectClosing += OnManager_CurrentProjectClosing;
                Manager.Instance.HighlightColorChanged -= OnManager_HighlightColorChanged;
                Manager.Instance.HighlightColorChanged += OnManager_HighlightColorChanged;
                Manager.Instance.SelectionListBehaviourChanged -= OnManager_SelectionListBehaviourChanged;
                Manager.Instance.SelectionListBehaviourChanged += OnManager_SelectionListBehaviourChanged;

                Activated -= MainForm_Activated;
                Activated += MainForm_Activated;

                PlantToolResources.PlantToolSkins.PlantToolsSkinChanged -= OnCurrentSkinChanged;
                PlantToolResources.PlantToolSkins.PlantToolsSkinChanged += OnCurrentSkinChanged;
                // Applied right after subscribing, so the form starts in the preferred skin
                // instead of waiting for the first skin change event.
                SetCurrentSkin();

                // The views tree sorts its first column ascending by displayed text, so the order
                // follows what the user reads rather than underlying values.
                _viewTreeView.Columns.First().SortOrder = System.Windows.Forms.SortOrder.Ascending;
                _viewTreeView.Columns.First().SortMode = DevExpress.XtraGrid.ColumnSortMode.DisplayText;

                ControlUtils.SetControlDoubleBuffer(_drawingsTreeView);
                ControlUtils.SetControlDoubleBuffer(_viewTreeView);

                Manager.Instance.LicenseManager.ProductStatusChanged -= OnProductStatusChanged;
                Manager.Instance.LicenseManager.ProductStatusChanged += OnProductStatusChanged;
                _licenseInfoToolStripStatusLbl.Caption = string.Empty;

                // Selections from the relationships palette and from the tag conflicts palette
                // both go to the same handler. The tag conflicts manager additionally reports
                // refresh and cancel requests to their own handlers.
                Manager.Instance.RelationshipsPaletteManager.SelectObjectEvent += OnRelationshipsPaletteManager_SelectObjectEvent;
                Manager.Instance.TagConflictsPaletteManager.SelectObjectEvent += OnRelationshipsPaletteManager_SelectObjectEvent;
                Manager.Instance.TagConflictsPaletteManager.RefreshRequested += OnTagConflictsPaletteManager_RefreshRequested;
                Manager.Instance.TagConflictsPaletteManager.CancelRequested += OnTagConflictsPaletteManager_CancelRequested;
                ProjectManager.OperationStatusChanged += OnProjectManager_OperationStatusChanged;

                // Must precede the GetDockPanel calls. Only panels brought back by this restore
                // can be found by their IDs; the rest remain null and are created on demand.
                _dockManager.RestoreLayoutFromRegistry(DockManagerState);

                // A found properties panel gets the same title, visibility handler, help button
                // and toggle button wiring that ShowPropertiesPalette gives a newly created one.
                // The relationships panel below is treated the same way.
                _propertiesDockPanel = GetDockPanel(PropertiesPaletteDockId);
                if (_propertiesDockPanel != null)
                {
                    _propertiesDockPanel.ControlContainer.VisibleChanged += OnPropertiesDockPanel_ControlContainer_VisibleChanged;
                    _propertiesDockPanel.Text = PlantToolResources.Resources.PlantToolsResources.PropertiesFormTitle;
                    Manager.Instance.PropertiesPaletteManager.EnsureHelpButton(_propertiesDockPanel);
                    WireToggleButtonSync(_propertiesDockPanel, _togglePropertiesPaletteBtn);
                }

                _relationshipsDockPanel = GetDockPanel(RelationshipsPaletteDockId);
                if (_relationshipsDockPanel != null)
                {
                    _relationshipsDockPanel.ControlContainer.VisibleChanged += OnRelationshipsDockPanel_ControlContainer_VisibleChanged;
                    _relationshipsDockPanel.Text = PlantToolResources.Resources.PlantToolsResources.Relationships;
                    Manager.Instance.RelationshipsPaletteManager.EnsureHelpButton(_relationshipsDockPanel);
                    WireToggleButtonSync(_relationshipsDockPanel, _toggleRelationshipsPaletteBtn);
                }

                // The tag conflicts panel is wired here with title, help button and toggle button
                // only, without a ControlContainer visibility handler. This matches what
                // ShowTagConflictsPalette does when it creates the panel.
                _tagConflictsDockPanel = GetDockPanel(TagConflictsPaletteDockId);
                if (_tagConflictsDockPanel != null)
                {
                    _tagConflictsDockPanel.Text = PlantToolResources.Resources.PlantToolsResources.TagConflictsForm_Title;
                    Manager.Instance.TagConflictsPaletteManager.EnsureHelpButton(_tagConflictsDockPanel);
                    WireToggleButtonSync(_tagConflictsDockPanel, _toggleTagConflictsPaletteBtn);
                }

                // When the restored layout does not include the explorer panel, it is docked on
                // the left, made the active panel and shown. Its close button is hidden so the
                // user cannot close it.
                if (!_dockManager.Panels.Contains(_explorerDockPanel))
                {
                    _dockManager.AddPanel(DockingStyle.Left, _explorerDockPanel);
                    _dockManager.ActivePanelID = _explorerDockPanel.XtraID;
                    _explorerDockPanel.Options.ShowCloseButton = false;
                    _explorerDockPanel.Show();
                }

                EnsureExplorerHelpButton(_explorerDockPanel);

                ReportConfigurationCollection.AutocadVersionChangeForReporterLayoutMigrationRequested -= AutocadVersionChangeForReporterLayoutMigrationRequestedEventHandler;
                ReportConfigurationCollection.AutocadVersionChangeForReporterLayoutMigrationRequested += AutocadVersionChangeForReporterLayoutMigrationRequestedEventHandler;
            }
            finally
            {
                // Runs on both the success and the exception path. It ends obsolete cloud CLI
                // consoles and removes temporary cloud CLI files tied to this process Id, then
                // removes orphaned temporary profiles.
                CloudCliConsole.TerminateObsoleteConsoles(currentProcess.Id);
                CloudCliConsole.CleanTemporaryCloudCliFiles(currentProcess.Id);
                CloudCliConsole.CleanOrphanedTempProfiles();
            }
        }

        /// <summary>
        /// Creates the data views container only once: the null check makes repeated calls do
        /// nothing. The location, size and tab index are initial values. The container is added to
        /// _tempLayout's controls and bound to _tempUserConrolLayoutItem, which is where it appears
        /// in the form.
        /// </summary>
        private void AddDataViewContainer()
        {
            if (_dataViewsContainer == null)
            {
                _dataViewsContainer = new DataViewsContainer();
                _dataViewsContainer.Editable = true;
                _dataViewsContainer.Location = new System.Drawing.Point(2, 0);
                _dataViewsContainer.Name = "_dataViewsContainer";
                _dataViewsContainer.Size = new System.Drawing.Size(775, 639);
                _dataViewsContainer.TabIndex = 0;
                _tempLayout.Controls.Add(_dataViewsContainer);
                _tempUserConrolLayoutItem.Control = _dataViewsContainer;
            }
        }

        private void OnCurrentSkinChanged(object sender, PlantToolResources.SkinEventArgs e)
        {
            SetCurrentSkin();
        }

        /// <summary>
        /// Uses the preferred skin name when one is set. An empty or null name falls back to the
        /// library's built-in DevExpress style. Refresh repaints the form so the change is visible
        /// at once.
        /// </summary>
        private void SetCurrentSkin()
        {
            if (!string.IsNullOrEmpty(SkinStyleManager.Instance.PreferedSkin))
            {
                DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle(SkinStyleManager.Instance.PreferedSkin);
            }
            else
            {
                DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle(DevExpress.LookAndFeel.SkinStyle.DevExpress);
            }

            Refresh();
        }

        /// <summary>
        /// Creates the properties panel on first use when the restored layout had none. The new
        /// panel is docked right at 350x600 with PropertiesPaletteDockId, and gets the same
        /// handlers the constructor gives a restored one. The palette manager then shows the given
        /// object IDs. Editing is allowed only when the current cache is not loaded read-only; a
        /// read-only cache passes false.
        /// </summary>
        public void ShowPropertiesPalette(List<PlantObjectId> list)
        {
            if (_propertiesDockPanel == null)
            {
                _propertiesDockPanel = _dockManager.AddPanel(DockingStyle.Right);
                _propertiesDockPanel.ID = PropertiesPaletteDockId;
                _propertiesDockPanel.Text = PlantToolResources.Resources.PlantToolsResources.PropertiesFormTitle;
                _propertiesDockPanel.Size = new System.Drawing.Size(350, 600);
                _propertiesDockPanel.ControlContainer.VisibleChanged += OnPropertiesDockPanel_ControlContainer_VisibleChanged;
                Manager.Instance.PropertiesPaletteManager.EnsureHelpButton(_propertiesDockPanel);
                WireToggleButtonSync(_propertiesDockPanel, _togglePropertiesPaletteBtn);
            }

            Manager.Instance.PropertiesPaletteManager.ShowPalette(_propertiesDockPanel, list, !_isCurrentCacheLoadedReadOnly);
        }


        /// <summary>
        /// Lazily creates the relationships panel, docked right at 350x600, in the same way as the
        /// properties panel. It then hands the active part, current database and object IDs to the
        /// palette manager, along with the caller's clear and focus flags.
        /// </summary>
        public void ShowRelationshipsPalette(List<PlantObjectId> objectIds, bool clear, bool focus)
        {
            if (_relationshipsDockPanel == null)
            {
                _relationshipsDockPanel = _dockManager.AddPanel(DockingStyle.Right);
                _relationshipsDockPanel.ID = RelationshipsPaletteDockId;
                _relationshipsDockPanel.Text = PlantToolResources.Resources.PlantToolsResources.Relationships;
                _relationshipsDockPanel.Size = new System.Drawing.Size(350, 600);
                _relationshipsDockPanel.ControlContainer.VisibleChanged += OnRelationshipsDockPanel_ControlContainer_VisibleChanged;
                Manager.Instance.RelationshipsPaletteManager.EnsureHelpButton(_relationshipsDockPanel);
                WireToggleButtonSync(_relationshipsDockPanel, _toggleRelationshipsPaletteBtn);
            }

            Manager.Instance.RelationshipsPaletteManager.ShowPalette(_relationshipsDockPanel, ActivePart, CurrentDatabase, objectIds, clear, focus);
        }

        /// <summary>
        /// Lazily creates the tag conflicts panel, docked right at 420x540 under
        /// TagConflictsPaletteDockId. The conflict groups are gathered anew on every call and
        /// passed with a fresh PdmTagConflictsTheme. Focus is left to the caller's flag.
        /// </summary>
        public void ShowTagConflictsPalette(bool focus)
        {
            if (_tagConflictsDockPanel == null)
            {
                _tagConflictsDockPanel = _dockManager.AddPanel(DockingStyle.Right);
                _tagConflictsDockPanel.ID = TagConflictsPaletteDockId;
                _tagConflictsDockPanel.Text = PlantToolResources.Resources.PlantToolsResources.TagConflictsForm_Title;
                _tagConflictsDockPanel.Size = new System.Drawing.Size(420, 540);
                WireToggleButtonSync(_tagConflictsDockPanel, _toggleTagConflictsPaletteBtn);
            }

            var groups = GatherTagConflicts();
            Manager.Instance.TagConflictsPaletteManager.ShowPalette(
                _tagConflictsDockPanel, groups,
                new PdmTagConflictsTheme(), focus);
        }

        /// <summary>
        /// Refreshes only a palette that already exists: while the panel is null it returns without
        /// gathering anything. Unlike ShowTagConflictsPalette, it never creates the panel and calls
        /// UpdatePalette rather than ShowPalette, so no focus flag is passed.
        /// </summary>
        public void RefreshTagConflictsPalette()
        {
            if (_tagConflictsDockPanel == null) return;
            var groups = GatherTagConflicts();
            Manager.Instance.TagConflictsPaletteManager.UpdatePalette(
                _tagConflictsDockPanel, groups,
                new PdmTagConflictsTheme());
        }
    }
}
