/*
 * Declares the report window's designer controls and runtime state, builds the window, and routes
 * the preview, print and settings commands to the Manager singleton. The constructor builds the
 * controls and the reports tab and sets the localized title. Only then does it subscribe to the
 * Manager's project, report-configuration and report-location events, and to the language-change
 * event. Errors from Preview and Print are logged and shown in an error dialog; they are not
 * rethrown. Projects named on the command line load either without waiting or behind a loop that
 * keeps the message queue pumping until loading ends.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using FenroNor.PlantProjectConfig.Exceptions;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;

namespace FenroNor.PlantReporter
{
    /// <summary>
    /// The part of the main window that the other pieces rest on: its controls and state, its
    /// construction, and the commands (preview, print, settings) that the buttons, menus and the
    /// command line start through the <see cref="Manager"/>.
    /// </summary>
    public partial class MainForm
    {
        private const string MainFormRegAlias = "MainForm";
        private const int MaxRecentlyUsedItems = 10;
        /// <summary>
        /// The three reports-tab dialog ids, 1430 to 1432, are not among the GenericDialogId
        /// constants, so they are declared here.
        /// </summary>
        private const int ReportsNoDataDialogId = 1430;
        private const int ReportsActionErrorDialogId = 1431;
        private const int ReportsCannotCheckOutDialogId = 1432;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip _toolTip;
        private DevExpress.XtraEditors.SimpleButton _printBtn;
        private DevExpress.XtraEditors.SimpleButton _previewBtn;
        private System.Windows.Forms.TableLayoutPanel _rootPanel;
        private System.Windows.Forms.TableLayoutPanel _projectLayout;
        private System.Windows.Forms.TableLayoutPanel _reportConfigLayout;
        private System.Windows.Forms.FlowLayoutPanel _buttonsPanel;
        private DevExpress.XtraEditors.LabelControl _projectNameCaptionLbl;
        private DevExpress.XtraEditors.LabelControl _projectDescriptionCaptionLbl;
        private DevExpress.XtraEditors.LabelControl _repFilePathCaptionLbl;
        private DevExpress.XtraEditors.LabelControl _repOutputTypeCaptionLbl;
        private DevExpress.XtraEditors.LabelControl _repTargetCaptionLbl;
        private DevExpress.XtraTab.XtraTabControl _dataTabControl;
        private DevExpress.XtraTab.XtraTabPage _projectDataTab;
        private DevExpress.XtraTab.XtraTabPage _drawingDataTab;
        private System.Windows.Forms.TableLayoutPanel _toolbarStrip;
        private DevExpress.XtraEditors.SimpleButton _newConfigBtn;
        private DevExpress.XtraEditors.SimpleButton _editConfigBtn;
        private DevExpress.XtraEditors.SimpleButton _deleteConfigBtn;
        private DevExpress.XtraEditors.SimpleButton _importConfigBtn;
        private DevExpress.Utils.Layout.TablePanel tablePanel1;
        private DevExpress.XtraEditors.ImageComboBoxEdit _prjComboBoxEdit;
        private DevExpress.Utils.ToolTipController _toolTipController;
        private DevExpress.XtraEditors.SimpleButton _refreshBtn;
        private DevExpress.XtraEditors.LabelControl _projectLbl;
        private DevExpress.XtraTreeList.TreeList _dwgsTreeView;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;
        private DevExpress.Utils.ImageCollection _images;
        private DevExpress.XtraEditors.RadioGroup _dataSourceRadioGroup;
        private DevExpress.XtraEditors.LabelControl _repConfigTargetLbl;
        private DevExpress.XtraEditors.LabelControl _repConfigOutputTypeLbl;
        private DevExpress.XtraEditors.LabelControl _repConfigFilePathLbl;
        private DevExpress.XtraEditors.ComboBoxEdit _repConfigCmbBox;
        private DevExpress.XtraEditors.LabelControl _projectDescriptionLbl;
        private DevExpress.XtraEditors.LabelControl _projectNameLbl;
        private DevExpress.XtraEditors.GroupControl _projectDrawingsGroup;
        private DevExpress.XtraEditors.GroupControl _reportConfigGroup;
        private DevExpress.XtraBars.BarManager _barManager;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraBars.BarSubItem _fileMenu;
        private DevExpress.XtraBars.BarButtonItem _settingsToolStripMenuItem;
        private DevExpress.XtraBars.BarButtonItem _plantProjectSetupToolMenuItem;
        private DevExpress.XtraBars.BarButtonItem _exitToolStripMenuItem;
        private DevExpress.XtraBars.BarSubItem _helpMenu;
        private DevExpress.XtraBars.BarButtonItem _helpToolStripMenuItem;
        private DevExpress.XtraBars.BarButtonItem _activateToolStripMenuItem;
        private DevExpress.XtraBars.BarButtonItem _importLicenseToolStripMenuItem;
        private DevExpress.XtraBars.BarButtonItem _exportLicenseToolStripMenuItem;
        private DevExpress.XtraBars.BarButtonItem _borrowLicenseToolStripMenuItem;
        private DevExpress.XtraBars.BarButtonItem _returnBorrowedLicenseToolStripMenuItem;
        private DevExpress.XtraBars.BarButtonItem _infoToolStripMenuItem;
        private DevExpress.XtraBars.Bar bar3;
        private DevExpress.XtraBars.BarStaticItem _toolStripStatusLbl;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;

        /// <summary>
        /// The reports tab's controls and state begin here.
        /// </summary>
        private ImageList _prjComboBoxEdit_ImageList;
        private ImageCollection _reportsTreeIcons;
        private XtraTabPage _reportsTab;
        private SplitContainerControl _reportsSplit;
        private TreeList _reportsTreeList;
        private GridControl _reportsGridControl;
        private GridView _reportsGridView;
        private RepositoryItemMemoEdit _reportsMemoEdit_RW;
        private RepositoryItemDateEdit _reportsDateEdit;
        private Dictionary<string, ReportsEntityInfo> _reportsEntityMap;
        private int _reportsProjectIconIndex;
        /// <summary>
        /// Created together with the form, so this list is never null, even before the reports tab
        /// is set up.
        /// </summary>
        private readonly List<int> _reportsSelectionOrder = new List<int>();
        /// <summary>
        /// Both flags start false.
        /// </summary>
        private bool _reportsDbWritableThisSession;
        private bool _reportsDidCheckOut;

        /// <summary>
        /// Stays false until set outside this part. While it is false, ShowSettings does not reload
        /// the configuration list.
        /// </summary>
        private bool _initialized;
        private bool _suppressCategoryChange;
        private bool _suppressDataTabChange;
        private bool _updatingSelectedDwgs;
        private int _autocadProjectComboBoxNextItemIndex;
        private ComboBoxProjectItem _mruIdx_LastSelection;
        /// <summary>
        /// Null until assigned.
        /// </summary>
        private List<string> _projectFilePaths;

        /// <summary>
        /// Calls LogHelper.Log() on every access; nothing is cached in the form.
        /// </summary>
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// The Win32 EnableWindow function turns mouse and keyboard input on or off for the window
        /// whose handle is given.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool EnableWindow(IntPtr hWnd, bool bEnable);

        public MainForm()
        {
            // The reports tab and the title are set only after the controls exist. Because
            // LocalizeForm runs last, its title replaces any title set while the controls are
            // built.
            InitializeComponent();
            InitializeReportsTab();
            LocalizeForm();

            // The form subscribes only after it is fully built, so a Manager event raised from
            // here on finds every control in place.
            Manager.Instance.CurrentProjectChanged += OnManager_CurrentProjectChanged;
            Manager.Instance.CurrentProjectClosing += OnManager_CurrentProjectClosing;
            Manager.Instance.CurrentReportConfigChanged += OnManager_CurrentReportConfigChanged;
            Manager.Instance.ReportFilesLocationChanged += OnManager_ReportFilesLocationChanged;
            // This is a static event, raised whenever the tools' language changes.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
        }

        /// <summary>
        /// Reads the Manager's list on every access, so it always reflects the Manager's current
        /// projects.
        /// </summary>
        private List<ProjectManager> CurrentProjectManagers => Manager.Instance.CurrentProjectManagers;

        private bool IsCurrentProjectValid => Manager.Instance.IsCurrentProjectValid;

        /// <summary>True when none of the open projects is a collaboration (cloud) project.</summary>
        private bool IsNoCollaborationProject =>
            !CurrentProjectManagers.Any(pm => Utils.IsCollaborationProject(pm.ProjectFolder));

        /// <summary>
        /// Only the window title is localized here.
        /// </summary>
        private void LocalizeForm()
        {
            Text = PlantToolsResources.ApplicationPR_Name;
        }

        /// <summary>Opens the settings; the configuration list is read again when they are saved.</summary>
        private void ShowSettings()
        {
            // The settings form is disposed as soon as its dialog closes, whatever the result.
            using (var form = new SettingsForm())
            {
                // Cancel, or a call made before the window is initialized, leaves the
                // configuration list and fields as they were.
                if (form.ShowDialog(this) == DialogResult.OK && _initialized)
                {
                    UpdateAvailableReportConfigs();
                    UpdateCurrentReportConfigFields();
                }
            }

            // The status bar is refreshed on every path, including Cancel.
            UpdateStatusBar();
        }

        private void Preview()
        {
            // Any exception is logged with its message and then shown in an error dialog owned by
            // this window. The caller carries on as if the preview had ended.
            try
            {
                Manager.Instance.Preview();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                GenericDialog.ShowError(this, PlantToolsResources.ErrorText, ex.Message, ex);
            }
        }

        /// <summary>Prints the current report configuration and lists the exported files.</summary>
        private void Print(DataTable preloadedQueryTable)
        {
            try
            {
                // The paths that Print returns go straight to ShowExportedFilePaths. If Print
                // throws, no list is shown and the error dialog appears instead.
                ShowExportedFilePaths(Manager.Instance.Print(preloadedQueryTable));
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                GenericDialog.ShowError(this, PlantToolsResources.ErrorText, ex.Message, ex);
            }
        }

        private void HideRefreshBtn()
        {
            // Only hides the button; no other state changes.
            _refreshBtn.Visible = false;
        }

        private void ShowRefreshBtn()
        {
            _refreshBtn.Visible = true;
        }

        /// <summary>Called by the <see cref="Manager"/> when the licence check fails.</summary>
        internal void HandleInvalidLicense()
        {
            // A failed licence check leaves the window open but disables its functionality.
            DisableAllFunctionality();
        }

        /// <summary>Opens the projects named on the command line; the window stays responsive.</summary>
        internal void SetProjectFromArguments(List<string> projectFilePaths)
        {
            // Returns as soon as LoadProjects yields. The task is discarded, so nothing here waits
            // for it or sees how it ended.
            _ = LoadProjects(projectFilePaths);
        }

        /// <summary>Opens the projects named on the command line and returns once they are open.</summary>
        internal void SetProjectFromArgumentsAndWait(List<string> projectFilePaths)
        {
            Task loading = LoadProjects(projectFilePaths);
            // Spins on the calling thread until loading ends.
            while (!loading.IsCompleted)
            {
                // Pumping messages lets continuations that LoadProjects posts to the UI thread
                // run. Without it, such a continuation would never run, and this loop would not
                // end.
                Application.DoEvents();
            }

            // If loading failed, GetResult rethrows its exception as is, not wrapped in an
            // AggregateException.
            loading.GetAwaiter().GetResult();
        }
    }
}
