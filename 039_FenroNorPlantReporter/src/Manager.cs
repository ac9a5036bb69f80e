/*
 * Coordinates start-up, projects, report configurations and report output for the reporting
 * application. StartApplication sets up dialogs, skins and logging, then parses the command line
 * into the nested CommandLineArguments object and loads settings and the license. It then either
 * runs the main window or, in hidden mode, previews, prints, creates a version or revision
 * snapshot, or compares two snapshots, mapping each failure to an AppReturnCode. Loaded projects
 * live in CurrentProjectManagers and the chosen configuration in CurrentReportConfiguration.
 * LoadSettings must run before SetCurrentProjects, and SetCurrentProjects before
 * SetCurrentReportConfig, because each step reads state the previous one sets. Report files can
 * sit in a machine-wide folder, inside the project zip or in a custom folder, and a group of
 * migration methods repairs, moves or seeds them when a project opens, while report script
 * permission is widened only during report work and then set back to deny.
 */
using FenroNor.PlantProjectConfig.Exceptions;
using FenroNor.AcPlant;
using FenroNor.AcPlant.Project;
using FenroNor.ElriTor;
using FenroNor.ElriTor.Enums;
using FenroNor.DevExpressUtils;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.AutoCADVersions;
using DevExpress.XtraReports.Security;
using DevExpress.XtraReports.UI;

namespace FenroNor.PlantReporter
{
    using PlantProjectConfig;
    using PlantProjectConfig.Configs.BaseData;
    using PlantProjectConfig.Configs.PlantReporterConfig;
    using PlantProjectConfig.Configs.PlantReporterConfig.Enums;
    using PlantProjectConfig.Configs.PlantReporterConfig.Revisions;
    using PlantProjectConfig.Configs.PlantReporterConfig.Revisions.Enums;
    using PlantProjectConfig.Configs.PRSettings;
    using PlantProjectConfig.Configs.PRSettings.BaseData;
    using PlantProjectConfig.Configs.ProjectQueriesConfig;
    using PlantProjectConfig.Configs.RevisionSettings;
    using PlantProjectConfig.Utilities;
    using PlantReporter.Revisions;
    using PlantReporterCommon.Revisions;
    using Swp;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Data;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Windows;
    using System.Windows.Forms;
    using Microsoft.Win32;

    using log4net;
    using PlantToolLogger;
    using PlantToolResources;
    using PlantToolResources.Resources;

    using Form = System.Windows.Forms.Form;
    using PlantToolsCommon.Cloud;
    using System.Xml;

    /// <summary>
    /// Manages the application.
    /// </summary>
    internal sealed class Manager
    {
        #region Fields

        /// <summary>
        /// The PlantReporter registry path.
        /// </summary>
        private const string RegKey = @"HKEY_LOCAL_MACHINE\Software\FenroNor\PlantTools\PlantReporter";

        /// <summary>
        /// The first start registry key.
        /// </summary>
        private const string RegFirstStart = "FirstStart";

        /// <summary>
        /// The setup file name.
        /// </summary>
        private const string SetupFileName = "PlantReporter.xml";

        /// <summary>
        /// Gets or sets the StartupProject Registry key.
        /// </summary>
        private const string StartupProjectRegKey = "StartupProject";

        /// <summary>
        /// Gets or sets the StartupProjectGroup Registry key.
        /// </summary>
        private const string StartupProjectGroupRegKey = "StartupProjectGroup";

        /// <summary>
        /// Name of the linked-column entry that stores the original data source in queries.
        /// </summary>
        internal const string DataSourceColumnName = "ACP_DataSourceName";

        /// <summary>
        /// The legacy project-relative path of the report files.
        /// </summary>
        private const string LegacyReportFilesRelativePath = "ReportFiles";

        /// <summary>
        /// The application done flag.
        /// </summary>
        private bool _appAboutToRestart;

        /// <summary>
        /// A value indicating whether PlantReporter is started with command line arguments.
        /// </summary>
        private bool _startedWithArguments;

        /// <summary>
        /// A value indicating whether PlantReporter starts the first time.
        /// </summary>
        private bool _firstStart;

        /// <summary>
        /// The path to the PlantTools string tables.
        /// </summary>
        private string MainStringTablesPath;

        /// <summary>
        /// The current AutoCAD version.
        /// </summary>
        private AutoCADVersion _currentAutoCADVersion;

        /// <summary>
        /// The main window, created in StartApplication on both the argument path and the plain
        /// path, then used as owner of the license manager, of dialogs and of the export result
        /// window. It stays null until then, which is why OnProductStatusChanged uses a
        /// null-conditional call.
        /// </summary>
        private MainForm _mainForm;

        /// <summary>
        /// The assembly definition.
        /// </summary>
        internal System.Reflection.AssemblyName _assemblyDef;

        /// <summary>
        /// Internal Current ReportConfiguration
        /// </summary>
        private ReportConfiguration _currentReportConfiguration;

        /// <summary>
        /// The revisions handler.
        /// </summary>
        private RevisionsHandler _revisionsHandler;

        /// <summary>
        /// Cached application configuration.
        /// </summary>
        private static AppConfig _appConfig;

        /// <summary>
        /// The report file paths by report name.
        /// </summary>
        public Dictionary<string, string> ReportFilesPath = new Dictionary<string, string>();

        /// <summary>
        /// The installed AutoCAD Plant versions.
        /// </summary>
        public static InstalledAutocadPlantVersions AutocadPlantVersions = new InstalledAutocadPlantVersions();

        /// <summary>
        /// The current AutoCAD definition.
        /// </summary>
        public static AutocadDefinition AutocadDefinition = null;

        #endregion Fields

        #region Events

        /// <summary>
        /// Raised from the finally block of SetCurrentProjects, so listeners hear about every call
        /// with a non-empty file list, including calls that end with an empty project list or with
        /// an exception.
        /// </summary>
        internal event EventHandler CurrentProjectChanged;

        /// <summary>
        /// Raised only by RaiseProjectClose, and only while at least one project manager is loaded.
        /// </summary>
        internal event EventHandler CurrentProjectClosing;

        /// <summary>
        /// Raised by SetCurrentReportConfig when an empty name clears the configuration, and when a
        /// configuration with a report layout was set; it is not raised when loading throws or the
        /// result is false for another reason.
        /// </summary>
        internal event EventHandler CurrentReportConfigChanged;

        /// <summary>
        /// Raised by the settings handlers when the location type changes, or when the custom or
        /// project path changes while its own location type is the active one.
        /// </summary>
        internal event EventHandler ReportFilesLocationChanged;

        #endregion Events

        #region Properties

        /// <summary>
        /// Fetched from the logging helper on every access instead of being cached; the nested
        /// argument class logs through it as well.
        /// </summary>
        private static ILog Log => PlantToolLogger.LogHelper.Log();

        /// <summary>
        /// Gets the single manager instance.
        /// </summary>
        internal static Manager Instance { get; } = new Manager();

        /// <summary>
        /// Returns the name of this application.
        /// </summary>
        internal static string ConnectionUpdateKey => PlantToolsResources.ApplicationPR_Name + "_EXE";

        /// <summary>
        /// Gets the assembly definition.
        /// </summary>
        /// <value>The assembly definition.</value>
        internal AssemblyName AssemblyDef
        {
            get
            {
                // Read once from the executing assembly and then reused; AssemblyName and
                // AssemblyVersion both go through this getter.
                if (_assemblyDef == null)
                {
                    _assemblyDef = Assembly.GetExecutingAssembly().GetName();
                }

                return _assemblyDef;
            }
        }

        /// <summary>
        /// Gets the key of this assembly.
        /// </summary>
        /// <value>The key.</value>
        internal string AssemblyKey => PlantToolsResources.ApplicationPR_Name;

        /// <summary>
        /// Gets the name of this assembly.
        /// </summary>
        /// <value>The name.</value>
        internal string AssemblyName => AssemblyDef.Name;

        /// <summary>
        /// Gets the version of this assembly.
        /// </summary>
        /// <value>The version.</value>
        internal Version AssemblyVersion => AssemblyDef.Version;

        /// <summary>
        /// Gets or sets a value indicating whether the whole project data is used instead of the selected drawings.
        /// </summary>
        internal bool UseProjectData { get; set; } = true;

        /// <summary>
        /// Gets the project managers of the current projects.
        /// </summary>
        internal List<ProjectManager> CurrentProjectManagers { get; private set; } = new List<ProjectManager>();

        /// <summary>
        /// Gets or sets if CurrentProjectManager for active project is valid
        /// </summary>
        internal bool IsCurrentProjectValid => (CurrentProjectManagers != null && CurrentProjectManagers.Count > 0);

        /// <summary>
        /// Gets the current report configuration.
        /// </summary>
        /// <value>The current report configuration.</value>
        internal ReportConfiguration CurrentReportConfiguration
        {
            get
            {
                return _currentReportConfiguration;
            }

            private set
            {
                _currentReportConfiguration = value;
            }
        }

        /// <summary>
        /// Gets or sets if ReportConfiguration for active project is valid.
        /// </summary>
        internal bool IsCurrentReportConfigValid => CurrentReportConfiguration != null;

        /// <summary>
        /// Maps drawing guids to the folder names they were resolved from when /FOLDER was used;
        /// StartApplication stores null instead of an empty map, so readers only need a null test.
        /// </summary>
        internal Dictionary<string, string> SelectedFolderNamesByDrawingGuid { get; set; }

        /// <summary>
        /// Gets the PlantReporter settings.
        /// </summary>
        /// <value>The PlantReporter settings.</value>
        internal PRSettings PRSettings => SettingsManager.Instance.PRSettings;

        /// <summary>
        /// Gets the PlantReporter shared settings.
        /// </summary>
        internal PRSharedSettings PRSharedSettings
        {
            get
            {
                PRSharedSettings prSharedSettings = null;
                // Shared settings exist only for an open project; without one the property returns
                // null, which GetCurrentReportFilesDirectory and the migration code check before
                // reading the location type.
                if (Manager.Instance.IsCurrentProjectValid)
                {
                    prSharedSettings = SettingsManager.Instance.PRSharedSettings;
                }
                return prSharedSettings;
            }
        }

        /// <summary>
        /// Gets the revisions handler.
        /// </summary>
        /// <value>The revisions handler.</value>
        public RevisionsHandler RevisionsHandler
        {
            get
            {
                // Built lazily from the first project manager's folder and credentials, so the
                // first read needs at least one loaded project. The instance is kept until
                // DisposeRevisionsHandler or the setter replaces it, whereas
                // CreateRevisionsHandler makes a new handler on every call.
                if (_revisionsHandler == null)
                {
                    string projectFolder = CurrentProjectManagers[0].ProjectFolder;
                    string user = CurrentProjectManagers[0].User;
                    string password = CurrentProjectManagers[0].Password;

                    // The database folder is the ACPlantTools subfolder of the project, the same
                    // path GetRevisionsDatabaseFolderForAutocad builds; the settings folder is its
                    // PlantReporter subfolder.
                    string revisionsDatabaseFolder = Path.Combine(projectFolder, "ACPlantTools");
                    string revisionsSettingsFoldern = GetRevisionsSettingsFolderForAutocad();
                  
                    _revisionsHandler = new RevisionsHandler(revisionsDatabaseFolder, revisionsSettingsFoldern, projectFolder, user, password);
                }

                return _revisionsHandler;
            }
            set
            {
                _revisionsHandler = value;
            }
        }

        /// <summary>
        /// Disposes the cached revisions handler,
        /// </summary>
        internal void DisposeRevisionsHandler()
        {
            // Disposes and forgets the cached handler so the next read of RevisionsHandler builds
            // a new one; a second call finds null and does nothing.
            if (_revisionsHandler != null)
            {
                _revisionsHandler.Dispose();
                _revisionsHandler = null;
            }
        }

        /// <summary>
        /// Gets the license manager.
        /// </summary>
        /// <value>
        /// The license manager.
        /// </value>
        internal LicenseManager LicenseManager
        {
            // Set in StartApplication once settings are loaded and null before that, which
            // OnSettings_ConnectionSettingsChanged checks for.
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to preview the report on startup or not.
        /// </summary>
        internal bool PreviewOnStartup
        {
            // Copied from the /PREVIEW switch in StartApplication; it stays false for a start
            // without arguments.
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the app needs restart or not.
        /// </summary>
        internal bool NeedsRestart
        {
            // Only the AutoCAD version change handler sets it, and only to true, so once set it
            // stays true for the rest of the process.
            get;
            private set;
        }

        internal AutoCADVersion CurrentAutoCADVersion
        {
            get { return _currentAutoCADVersion; }
        }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Builds the machine-wide report files folder under the common application data folder. An
        /// ArgumentException from the path APIs gives an empty string, which the migration code
        /// treats as no general location.
        /// </summary>
        internal static string ReportFilesGeneralPath()
        {
            try
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"FenroNor\PlantTools\PlantReporter\ReportFiles");
            }
            catch (ArgumentException)
            {
            }

            return string.Empty;
        }

        internal string ReportFilesProjectPath()
        {
            if (CurrentProjectManagers != null && CurrentProjectManagers.Count > 0)
            {
                // The project location is the folder of the first project file combined with the
                // shared settings' relative path; a project file in folder D and relative path R
                // give D\R. With several loaded projects only the first one counts.
                return Path.Combine(Path.GetDirectoryName(CurrentProjectManagers[0].FilePath), PRSharedSettings.PlantDataSettings.ReportFilesProjectRelativePath);
            }
            return string.Empty;
        }

        internal string ReportFilesCustomPath(string customPath = null)
        {
            // A non-blank argument is returned unchanged; otherwise the custom path from the
            // shared settings is used, which requires an open project because PRSharedSettings is
            // null without one.
            if (string.IsNullOrWhiteSpace(customPath))
            {
                return PRSharedSettings.PlantDataSettings.ReportFilesCustomPath;
            }
            return customPath;
        }

        /// <summary>
        /// Gets the most recently used projects.
        /// </summary>
        /// <returns>string collection.</returns>
        internal StringCollection GetMRUProjects()
        {
            // Recently used projects are kept per application name and per AutoCAD version, so
            // each version has its own list; _currentAutoCADVersion must already be set by
            // LoadSettings.
            return MruProjectUtil.MostRecentlyUsedProjects(PlantToolsResources.ApplicationPR_Name, _currentAutoCADVersion);
        }

        /// <summary>
        /// Saves the most recently used projects.
        /// </summary>
        /// <param name="mruProjects">The most recently used projects.</param>
        internal void SaveMRUProjects(StringCollection mruProjects)
        {
            // Writes under the same application name and version key that GetMRUProjects reads.
            MruProjectUtil.SaveMostRecentlyUsedProjects(PlantToolsResources.ApplicationPR_Name, _currentAutoCADVersion, mruProjects);
        }

        internal static AppConfig AppConfig
        {
            get
            {
                // Created on first access and then shared by all callers; StartApplication takes
                // the license server address from it.
                if (_appConfig != null)
                {
                    return _appConfig;
                }

                return _appConfig ?? (_appConfig = new AppConfig());
            }
        }

        /// <summary>
        /// Starts the application.
        /// </summary>
        /// <param name="args">The command line arguments.</param>
        /// <returns>An integer status code.</returns>
        internal AppReturnCode StartApplication(string[] args)
        {
            // Titles and icons are static and must be set before any dialog can appear, including
            // the error dialogs for bad settings or a bad license further down.
            GenericDialog.OverallTitle = PlantToolsResources.ApplicationPR_Name;
            ProgressDialog.OverallTitle = PlantToolsResources.ApplicationPR_Name;
            GenericDialog.FormIcon = PlantToolsResources.ApplicationIconPR;
            ProgressDialog.FormIcon = PlantToolsResources.ApplicationIconPR;

            GenericDialog.HelpViewerBase = new PlantToolsCommon.HelpViewer.HelpViewerBase();

            // Registers the module name and icon with the logger, then logs the assembly name and
            // version at the start of each session.
            FenroNor.PlantToolLogger.LogHelper.SetLocalizedModuleNameImage(AssemblyName, PlantToolsResources.ApplicationPR_Name, PlantToolsResources.ApplicationIconPR);
            Log.Info("Name: <" + AssemblyName + ">");
            Log.Info(string.Format("Version: <{0}>", AssemblyVersion));

            // for the language change
            LanguageChangeLog.AddEventHandler();

            #region register dark skin
            
            // A skin registration failure is logged and start-up continues.
            try
            {
                DevExpress.UserSkins.BonusSkins.Register();

                Assembly skinsAssembly = typeof(DevExpress.UserSkins.DarkSkin2020).Assembly;
                bool isRegistrationSuccessfull = DevExpress.Skins.SkinManager.Default.RegisterAssembly(skinsAssembly);
                // Points the splash screen at the dark skin registered just above.
                DevExpress.XtraSplashScreen.SplashScreenManager.SkinName = "DarkSkin2020";

                Log.Debug("Skin (DarkSkin2020) registered: " + isRegistrationSuccessfull.ToString());

            }
            catch (Exception ex)
            {
                Log.Error("Skin", ex);
            }
            #endregion register dark skin

            LanguageChangeLog.AddEventHandler();

            // Process command line arguments.
            CommandLineArguments cmdLineArgs = null;
            // When an argument error occurs show always standard windows message,
            // even in HIDDEN mode.
            try
            {
                // Real command line arguments take priority; only when there are none is the main
                // window's temporary argument file read, one argument per line.
                if (args != null && args.Length > 0)
                {
                    cmdLineArgs = new CommandLineArguments(args);
                    _startedWithArguments = true;
                }
                else if (File.Exists(MainForm.TempCommandLineArgsFile))
                {
                    // The finally block deletes the temporary file even when parsing throws, so a
                    // bad file is not read again on the next start.
                    try
                    {
                        cmdLineArgs = new CommandLineArguments(File.ReadLines(MainForm.TempCommandLineArgsFile).ToArray());
                        _startedWithArguments = true;
                    }
                    finally
                    {
                        File.Delete(MainForm.TempCommandLineArgsFile);
                    }
                }
            }
            catch (VersionRevisionArgumentException)
            {
                // VersionRevisionArgumentException derives from ArgumentException, so it must be
                // caught first to get its own return code. Neither handler shows a dialog here;
                // ThrowVersionRevisionArgumentError already showed its message unless /QUIET was
                // given.
                return AppReturnCode.InvalidVersionRevisionArguments;
            }
            catch (ArgumentException)
            {
                return AppReturnCode.InvalidCmdLineArgs;
            }

            try
            {
                // Loading settings for current AutoCAD version.
                LoadSettings();
                // LoadSettings resolves the AutoCAD version, registers module directories and may
                // start a restart; any failure, including the PRException for an unknown version,
                // ends start-up with InvalidAppSettings.
                Log.Info(string.Format("Autocad Version: <{0}>", _currentAutoCADVersion));
            }
            catch (Exception exception)
            {
                Log.Error("[StartApplication] - LoadSettings", exception);

                // Show a warning only when we are not in the HIDDEN mode.
                if (cmdLineArgs == null || cmdLineArgs.Quiet == false)
                {
                    // Without arguments, or with arguments but without /QUIET, the failure is
                    // shown in a dialog; a quiet run only logs it.
                    GenericDialog.ShowError(GenericDialogId.ID_693, exception, PlantToolsResources.ErrorText);
                }

                return AppReturnCode.InvalidAppSettings;
            }

            try
            {
                // Init License Manager
                string swpFile = Path.Combine(Environment.SystemDirectory, "swpcore2.sys");
               
                #region PT-735

                // Marks the connection update for this application's key as not needed before the
                // license manager is built from the current connection settings;
                // OnSettings_ConnectionSettingsChanged later tests the same key.
                PlantProjectConfig.Configs.PlantToolsSettings.TouchConnectionUpdateNeeded(ConnectionUpdateKey, false);

                // The license manager receives the server address, the application key, the
                // assembly version as text, a file path in the system directory and the current
                // connection settings.
                LicenseManager = new LicenseManager(AppConfig.ServerURL, AssemblyKey, AssemblyVersion.ToString(), swpFile, SettingsManager.Instance.PlantToolsSettings.ConnectionSettings, null);
                #endregion PT-735
                // Both handlers are attached before the main window exists and cope with a null
                // main window.
                LicenseManager.NetworkLicenseLost += OnLicenseMng_NetworkLicenseLost;
                LicenseManager.ProductStatusChanged += OnProductStatusChanged;
            }
            catch (SwpException swpEx)
            {
                // Only an SwpException from license set-up becomes InvalidLicense; any other
                // exception leaves StartApplication.
                GenericDialog.ShowError(GenericDialogId.ID_694, swpEx, PlantToolsResources.ErrorText);
                Log.Error(swpEx.Message, swpEx);
                return AppReturnCode.InvalidLicense;
            }

            // Runs after settings and license; its flag lets MustShowSettings decide later, and
            // the registry value is changed here as a side effect.
            CheckFirstStart();

            // Starting requested action.
            if (cmdLineArgs != null)
            {
                // Clear startupProject entries (currentProject, or currentGroup) from Registry
                Registry.SetValue(Manager.RegKey, StartupProjectRegKey, string.Empty);
                // Both startup registry entries are emptied on every argument start, so
                // GetStartupProject and GetStartupProjectGroup then return an empty string.
                Registry.SetValue(Manager.RegKey, StartupProjectGroupRegKey, string.Empty);
                try
                {
                    _mainForm = new MainForm();
                    LicenseManager.Owner = _mainForm;                    

                    // The version change message appears only when both /PREVACADVERSION and
                    // /NEWACADVERSION carried values.
                    if (!string.IsNullOrWhiteSpace(cmdLineArgs.PrevAcadVersion) && !string.IsNullOrWhiteSpace(cmdLineArgs.NewAcadVersion))
                    {
                        ShowAutocadVersionChangedMessage(cmdLineArgs.PrevAcadVersion, cmdLineArgs.NewAcadVersion);
                    }

                    if (!string.IsNullOrWhiteSpace(cmdLineArgs.ProjectFileName))
                    {
                        // With the window visible the project is set without waiting; in /HIDDEN
                        // mode the call waits, because the hidden steps below read the loaded
                        // project managers.
                        if (cmdLineArgs.ShowUI)
                        {
                            _mainForm.SetProjectFromArguments(new List<string>{cmdLineArgs.ProjectFileName});
                        }
                        else
                        {
                            _mainForm.SetProjectFromArgumentsAndWait(new List<string>{cmdLineArgs.ProjectFileName});
                        }
                    }
                }
                catch (PRException prException)
                {
                    // A quiet run gets InvalidProject with no dialog and no log entry from this
                    // handler.
                    if (cmdLineArgs.Quiet)
                    {
                        return AppReturnCode.InvalidProject;
                    }

                    // An info-type PRException ends start-up without a message, an error needing
                    // user interaction shows an info dialog, and any other type shows an error
                    // dialog.
                    if (prException.ErrorType == ErrorType.UserInteractionRequired)
                    {
                        GenericDialog.ShowInfo(GenericDialogId.ID_695, prException.Message);
                        Log.Error(prException.Message, prException);
                    }
                    else if (prException.ErrorType != ErrorType.Info)
                    {
                        GenericDialog.ShowError(GenericDialogId.ID_696, prException, PlantToolsResources.ErrorText);
                        Log.Error(prException.Message, prException);
                    }

                    return AppReturnCode.InvalidProject;
                }
                catch (UserCancelException)
                {
                    // A user cancel while loading the project maps to InvalidProject without a
                    // message.
                    return AppReturnCode.InvalidProject;
                }
                catch (AcPlantException exception)
                {
                    if (!cmdLineArgs.Quiet)
                    {
                        GenericDialog.ShowError(GenericDialogId.ID_697, PlantToolsResources.ErrorText, exception.Message);
                        Log.Error(exception.Message, exception);
                    }

                    return AppReturnCode.InvalidProject;
                }
                catch (Exception ex)
                {
                    Log.Error("[StartApplication] - SetCurrentProjects ", ex);
                    if (!cmdLineArgs.Quiet)
                    {
                        GenericDialog.ShowError(GenericDialogId.ID_698, ex, PlantToolsResources.ErrorText);
                    }

                    return AppReturnCode.InvalidProject;
                }

                // user wants to restart because of missing license
                if (_appAboutToRestart)
                {
                    // Success is returned without running any hidden action or opening the window
                    // again.
                    return AppReturnCode.Success;
                }

                // Set drawings and folders.
                bool hasDrawingsArg = cmdLineArgs.Drawings != null && cmdLineArgs.Drawings.Length > 0;
                // Drawing and folder switches are honoured only when a project was loaded;
                // otherwise the selection is untouched and UseProjectData stays true.
                bool hasFoldersArg = cmdLineArgs.Folders != null && cmdLineArgs.Folders.Length > 0;

                // Allow from command line also the usage of /DWG and /FOLDER together. The combined drawing selection is build
                // from all the given drawings and all the drawings resolved from the given folders.
                if ((hasDrawingsArg || hasFoldersArg) && CurrentProjectManagers.Count > 0)
                {
                    // Names are resolved only in the first project, even when several are loaded.
                    ProjectManager projectManager = CurrentProjectManagers[0];
                    var drawings = new List<DrawingFileProjectItem>();
                    Dictionary<string, string> selectedFolderNamesByDrawingGuid = null;

                    if (hasDrawingsArg)
                    {
                        string unknownDrawingName;
                        List<DrawingFileProjectItem> drawingsInArgs = projectManager.ResolveDrawings(cmdLineArgs.Drawings, out unknownDrawingName);
                        // The resolver signals failure with null and names the unresolved entry in
                        // the out parameter; start-up then ends with InvalidDrawingArgs.
                        if (drawingsInArgs == null)
                        {
                            return ReportInvalidSelectionArgument(
                                cmdLineArgs,
                                PlantToolsResources.Msg_CommandLineDrawingNotFound,
                                "/DWG",
                                unknownDrawingName,
                                GenericDialogId.ID_699,
                                AppReturnCode.InvalidDrawingArgs);
                        }

                        drawings.AddRange(drawingsInArgs);
                    }

                    if (hasFoldersArg)
                    {
                        string unknownFolderName;
                        List<DrawingFileProjectItem> drawingsInFolders = projectManager.ResolveDrawingsInFolders(
                            cmdLineArgs.Folders,
                            out unknownFolderName,
                            out selectedFolderNamesByDrawingGuid);
                        if (drawingsInFolders == null)
                        {
                            return ReportInvalidSelectionArgument(
                                cmdLineArgs,
                                PlantToolsResources.Msg_CommandLineFolderNotFound,
                                "/FOLDER",
                                unknownFolderName,
                                GenericDialogId.ID_1428,
                                AppReturnCode.InvalidFolderArgs);
                        }

                        // Drawings found through folders are added only if /DWG did not already
                        // add them, so a drawing named both ways appears once; Contains uses the
                        // item type's equality.
                        foreach (DrawingFileProjectItem drawingFileProjectItem in drawingsInFolders)
                        {
                            if (!drawings.Contains(drawingFileProjectItem))
                            {
                                drawings.Add(drawingFileProjectItem);
                            }
                        }
                    }

                    // After the selection, UseProjectData is switched off so later data queries
                    // use only the selected drawings; an empty resolved list also turns project
                    // data off.
                    projectManager.SelectDrawings(drawings, true);
                    UseProjectData = false;
                    // An empty folder map is stored as null, the same as for a pure /DWG
                    // selection.
                    SelectedFolderNamesByDrawingGuid = selectedFolderNamesByDrawingGuid != null && selectedFolderNamesByDrawingGuid.Count > 0
                        ? selectedFolderNamesByDrawingGuid
                        : null;
                }

                // Set report configuration.
                try
                {
                    // A missing /CONFIG passes null, which clears the configuration and returns
                    // false without throwing.
                    SetCurrentReportConfig(cmdLineArgs.ReportConfigurationName);
                }
                catch (PRException exception)
                {
                    Log.Error("[StartApplication] - SetCurrentReportConfig ", exception);
                    // An unknown configuration name shows an info dialog even with /QUIET; other
                    // PRExceptions show an error dialog only without /QUIET. Both end with
                    // InvalidCmdLineArgs.
                    if (exception.ErrorType == ErrorType.InvalidReportConfigurationName)
                    {
                        IWin32Window owner = null;
                        string display = PlantToolsResources.Msg_InvalidReportConfigurationName_MainInstruction;
                        string message = string.Format(PlantToolsResources.Msg_InvalidReportConfigurationName_Content0, exception.Message);
                        string buttons = string.Join("|", new List<string> { message });
                        GenericDialog.ShowInfo(GenericDialogId.ID_1393, owner, display, buttons);
                    }
                    else if(!cmdLineArgs.Quiet)
                    {
                        GenericDialog.ShowError(GenericDialogId.ID_700, exception, PlantToolsResources.ErrorText);
                    }

                    return AppReturnCode.InvalidCmdLineArgs;
                }

                PreviewOnStartup = cmdLineArgs.Preview;

                // With the window shown, the version, revision and compare switches are only
                // logged; Application.Run blocks until the main window closes.
                if (cmdLineArgs.ShowUI)
                {
                    if (cmdLineArgs.IsVersionRevisionAction)
                    {
                        Log.Warn("The version/revision/compare command line switches are ignored without /HIDDEN.");
                    }

                    Application.Run(_mainForm);
                }
                else
                {
                    // Receives the query table created by /VERSION or /REVISION with /PRINT, so
                    // Print can use it instead of running the query again.
                    DataTable printQueryTable = null;
                    if (cmdLineArgs.IsVersionRevisionAction)
                    {
                        AppReturnCode versionRevisionResult = HandleVersionRevisionArguments(cmdLineArgs, out printQueryTable);
                        // Printing continues only after a successful /VERSION or /REVISION with
                        // /PRINT; a compare, a failure or a create without /PRINT returns here.
                        // For example, /VERSION AUTO /PRINT that succeeds falls through to Print
                        // with the created table.
                        if (!(cmdLineArgs.PrintAfterCreate && versionRevisionResult == AppReturnCode.Success && cmdLineArgs.CompareOldId == null))
                        {
                            return versionRevisionResult;
                        }
                    }

                    // Argument validation does not allow /PREVIEW together with a version,
                    // revision or compare action, so printQueryTable is still null on this branch.
                    if (cmdLineArgs.Preview)
                    {
                        try
                        {
                            Preview();
                        }
                        catch (PRException exception)
                        {
                            // A quiet run returns PrintError without a dialog or log entry.
                            if (cmdLineArgs.Quiet)
                            {
                                return AppReturnCode.PrintError;
                            }

                            GenericDialog.ShowError(GenericDialogId.ID_701, exception, PlantToolsResources.ErrorText);
                            Log.Error(exception.Message, exception);
                            return AppReturnCode.PrintError;
                        }
                    }
                    else
                    {
                        try
                        {
                            // Print returns the exported file paths joined by semicolons; the
                            // result window lists them unless /QUIET was given or nothing was
                            // exported.
                            string exportResult = Print(printQueryTable);
                            if (!cmdLineArgs.Quiet && !string.IsNullOrEmpty(exportResult))
                            {
                                string[] filePaths = exportResult.Split(';');
                                if (filePaths != null && filePaths.Length > 0)
                                {
                                    ExportResultsForm form = new ExportResultsForm();
                                    form.StartPosition = FormStartPosition.CenterParent;
                                    form.Owner = _mainForm;
                                    form.LookAndFeel.Assign(_mainForm.LookAndFeel);
                                    form.SetFiles(filePaths);
                                    form.ShowDialog();
                                }
                            }
                        }
                        catch (PRException exception)
                        {
                            // With /QUIET the error is neither shown nor logged here; both cases
                            // return PrintError.
                            if (!cmdLineArgs.Quiet)
                            {
                                GenericDialog.ShowError(GenericDialogId.ID_702, exception, PlantToolsResources.ErrorText);
                                Log.Error(exception.Message, exception);
                            }

                            return AppReturnCode.PrintError;
                        }
                    }
                }
            }
            else
            {
                // A start without arguments keeps the startup registry entries and simply runs the
                // main window.
                _mainForm = new MainForm();
                LicenseManager.Owner = _mainForm;
                Application.Run(_mainForm);
            }

            // Reached after the window closes or after a hidden action finished; failing hidden
            // runs returned their own code earlier.
            return AppReturnCode.Success;
        }

        private static AppReturnCode ReportInvalidSelectionArgument(
            CommandLineArguments cmdLineArgs,
            string messageFormat,
            string commandLineArgument,
            string unknownEntry,
            int dialogID,
            AppReturnCode returnCode)
        {
            // Formats the message with the switch and the unknown entry, for example /DWG and the
            // unresolved name, always logs it and shows it only without /QUIET. The given code is
            // returned unchanged so StartApplication can return it directly.
            string content = string.Format(CultureInfo.CurrentCulture, messageFormat, commandLineArgument, unknownEntry);
            Log.Error(content);

            if (!cmdLineArgs.Quiet)
            {
                GenericDialog.ShowError(dialogID, PlantToolsResources.ErrorText, content);
            }

            return returnCode;
        }

        private void OnProductStatusChanged(object sender, ProductStatusChangedEventArgs e)
        {
            // Enables or disables the main window features whenever the license status changes;
            // before the window exists nothing happens.
            _mainForm?.EnableAllFunctionality(LicenseManager.IsLicenseValid);
        }
        /// <summary>
        /// Starts the designer with a given report configuration.
        /// </summary>
        /// <param name="reportConfig">The report configuration.</param>
        internal void StartDesigner(ReportConfiguration reportConfig)
        {
            // Query data is fetched when a query is configured or the query mode is project;
            // otherwise the designer opens with a null table.
            bool needToGetQueryData = reportConfig.Query != null || reportConfig.QueryMode == QuerySourceMode.Project;

            DataTable queryData = null;
            if (needToGetQueryData)
            {
                List<string> errDummy = null;
                queryData = ReportDataGenerator.GetQueryData(CurrentProjectManagers, reportConfig.Query, UseProjectData, ref errDummy, null, reportConfig);
            }

            ReportingFacade.StartDesigner(queryData, reportConfig);
        }

        /// <summary>
        /// Starts the revision table designer with a given report configuration.
        /// </summary>
        /// <param name="reportConfig">The report configuration.</param>
        internal void StartRevisionTableDesigner(ReportConfiguration reportConfig)
        {
            DataTable queryData = null;
            RevisionsHandler revisionsHandler = RevisionsHandler;
            if (revisionsHandler != null)
            {
                // Revision data comes from the cached RevisionsHandler, which needs a loaded
                // project; the filter list holds a single empty string.
                queryData = revisionsHandler.GetReportRevisionData(reportConfig.Name, new List<string> { string.Empty });
            }

            ReportingFacade.StartRevisionTableDesigner(queryData, reportConfig);
        }

        /// <summary>
        /// Seeds the report configurations (<c>.rcf</c> files and their layout/revlayout files) stored in the general
        /// (machine-wide) location into the report-files location of the current project (project zip file or
        /// custom path) when that location is still empty.
        /// </summary>
        internal void MigrateGeneralReportConfigsToProjectIfNeeded()
        {
            // Runs three steps in order: repair escaped zip entries, move legacy loose files into
            // the zip, and only if neither step stops the flow, seed from the general location.
            // Any exception is logged and swallowed, so opening a project does not fail because of
            // this method.
            try
            {
                if (!IsCurrentProjectValid || PRSharedSettings == null)
                {
                    return;
                }

                // False means a repair was needed but could not be done; the method stops and the
                // later steps run on a later call.
                if (!TryRepairEscapedReportFilesInZip())
                {
                    return;
                }

                // True means the legacy case applied and was handled, cancelled or failed; seeding
                // is skipped in every one of these cases.
                if (TryMigrateLegacyLooseReportFilesToZip())
                {
                    return;
                }

                PlantProjectConfig.Configs.PRSettings.Enums.LocationType locationType = PRSharedSettings.PlantDataSettings.ReportFilesLocationType;
                // Only project and custom locations are seeded, since the general location is the
                // source.
                if (locationType != PlantProjectConfig.Configs.PRSettings.Enums.LocationType.Project
                    && locationType != PlantProjectConfig.Configs.PRSettings.Enums.LocationType.Custom)
                {
                    return;
                }

                // The project location keeps its report files inside the project zip, so listing
                // and writing go through the zip manager there.
                bool toZip = locationType == PlantProjectConfig.Configs.PRSettings.Enums.LocationType.Project;
                string targetDir = toZip ? ReportFilesProjectPath() : ReportFilesCustomPath();
                string generalDir = ReportFilesGeneralPath();
                if (string.IsNullOrEmpty(targetDir) || string.IsNullOrEmpty(generalDir))
                {
                    return;
                }

                // Migrate only into an empty target location: existing report configs are never overwritten.
                if (GetAvailableReportConfigs(targetDir, toZip).Count > 0)
                {
                    // Any .rcf already present in the target stops the seeding, so existing
                    // configurations are never replaced.
                    return;
                }

                // General report sets are read from the plain folder; each entry is a file name
                // without the .rcf extension.
                StringCollection generalReportSets = GetAvailableReportConfigs(generalDir, false);
                if (generalReportSets.Count == 0)
                {
                    return;
                }

                // The user confirms the seeding.
                if (!ConfirmSeedReportConfigsFromGeneral())
                {
                    return;
                }

                Log.Info(string.Format(
                    "Seeding {0} report config(s) from the General location into <{1}> (location: {2}).",
                    generalReportSets.Count, targetDir, locationType));

                // The layout extension is computed once and passed to every set; the out value is
                // not needed here.
                string layoutExtension = ReportLayoutTemplate.GetReportLayoutExtension(out _);
                bool anyMigrated;

                if (toZip)
                {
                    // Open the project zip file once, write all report sets into it,
                    // then notify the content change.
                    if (!SettingsManager.Instance.OpenZipFile())
                    {
                        // When the zip cannot be opened nothing is written and the method ends
                        // without a message.
                        return;
                    }

                    try
                    {
                        anyMigrated = false;
                        foreach (string reportName in generalReportSets)
                        {
                            // The compound OR always calls MigrateSingleReportSet, so every set is
                            // copied; anyMigrated turns true once any set had an .rcf file.
                            anyMigrated |= MigrateSingleReportSet(reportName, generalDir, targetDir, layoutExtension, toZip: true);
                        }

                        // When no set carried an .rcf file, the zip is closed without a
                        // modification notice or a rebuild.
                        if (!anyMigrated)
                        {
                            return;
                        }

                        // The zip is flagged as modified before the collection is rebuilt from it;
                        // the finally block closes the zip on every exit once it was opened.
                        SettingsManager.Instance.NotifyZipContentModified();
                        RebuildReportCollection(targetDir);
                    }
                    finally
                    {
                        SettingsManager.Instance.CloseZipFile();
                    }
                }
                else
                {
                    // The custom folder is created when missing; StoreReportFile overwrites files
                    // of the same name, but the target held no .rcf files at this point.
                    Directory.CreateDirectory(targetDir);
                    anyMigrated = false;
                    foreach (string reportName in generalReportSets)
                    {
                        anyMigrated |= MigrateSingleReportSet(reportName, generalDir, targetDir, layoutExtension, toZip: false);
                    }

                    if (!anyMigrated)
                    {
                        return;
                    }

                    RebuildReportCollection(targetDir);
                }
            }
            catch (Exception ex)
            {
                Log.Error("Failed to seed report configs into the report-files location.", ex);
            }
        }

        /// <summary>
        /// Asks the user before report configurations that only exist in the General location are seeded into
        /// the report-files location of the project.
        /// </summary>
        private bool ConfirmSeedReportConfigsFromGeneral()
        {
            string instruction = PlantToolsResources.RCFSeedFromGeneral_MainInstruction;
            // The two content lines are joined with '|' as in the other dialogs of this class;
            // only a Yes answer allows seeding.
            string message = string.Join("|", new List<string>
            {
                PlantToolsResources.RCFSeedFromGeneral_Content0,
                PlantToolsResources.RCFSeedFromGeneral_Content1
            });

            return PlantToolsCommon.GenericDialog.ShowYNQuestion(GenericDialogId.ID_1406, instruction, message) == DialogResult.Yes;
        }

        /// <summary>
        /// The default report files entry path inside the project zip file, without the leading ACPlantTools segment.
        /// </summary>
        private static string DefaultReportFilesEntryPath
        {
            get
            {
                // Converts the default directory name to forward slashes, trims leading and
                // trailing slashes and drops a leading ACPlantTools/ segment in any case. For
                // example ACPlantTools\X\ becomes ACPlantTools/X/, then ACPlantTools/X, then X.
                string defaultDirectoryName = PRSettingsPlantData.DefaultReportFilesDirectoryName
                    .Replace(Path.DirectorySeparatorChar, '/')
                    .Trim('/');
                const string archiveRootSegment = "ACPlantTools/";
                return defaultDirectoryName.StartsWith(archiveRootSegment, StringComparison.OrdinalIgnoreCase)
                    ? defaultDirectoryName.Substring(archiveRootSegment.Length)
                    : defaultDirectoryName;
            }
        }

        /// <summary>
        /// Repairs report files stored outside the PlantTools.zip root: escaped entries are moved into
        /// the default report files location, the project-relative path is normalized and the report collection
        /// is rebuilt. Returns false when the repair could not be done and the open-time handling must be skipped.
        /// </summary>
        private bool TryRepairEscapedReportFilesInZip()
        {
            // Returns true when there is nothing to repair or the repair finished, and false when
            // the zip could not be opened or anything threw; only false makes the caller stop.
            try
            {
                if (!IsCurrentProjectValid || PRSharedSettings?.PlantDataSettings == null)
                {
                    // Without a project or plant data settings there is nothing to check, which
                    // counts as success.
                    return true;
                }

                string projectFolder = CurrentProjectManagers[0].ProjectFolder;
                PTZipFileManager zipFileManager = new PTZipFileManager(projectFolder);

                // Two triggers start the repair: zip entries under the legacy ReportFiles name
                // that lie outside the archive root, or a configured relative path that leaves the
                // zip root. Either one is enough.
                bool escapedEntries = zipFileManager.HasEntriesOutsideArchiveRoot(LegacyReportFilesRelativePath);
                bool invalidConfiguredPath = !PRSharedSettings.PlantDataSettings.IsProjectRelativePathInsideZipRoot;
                if (!escapedEntries && !invalidConfiguredPath)
                {
                    return true;
                }

                // Open the project zip file for the repair
                if (!SettingsManager.Instance.OpenZipFile())
                {
                    Log.Warn("Cannot repair the report files stored outside the PlantTools.zip root: the zip is locked or could not be checked out. The report configurations stay unreachable and the open-time handling is skipped; retried on the next project open (" + projectFolder + ").");
                    // Returning false skips the rest of the open-time handling for this open.
                    return false;
                }

                try
                {
                    // Entries are moved only when escaped entries exist; an invalid configured
                    // path alone moves nothing and only rewrites the settings.
                    int movedCount = escapedEntries
                        ? zipFileManager.RepairEntriesOutsideArchiveRoot(LegacyReportFilesRelativePath, DefaultReportFilesEntryPath)
                        : 0;

                    // Escaped backslashes must not reappear in the saved project-relative path.
                    RemoveProjectRelativePathFromZipSettings(projectFolder);
                    // The path is first removed from the zipped settings, then the in-memory value
                    // is normalized and saved through MakeSaveCopy, and the zip is flagged as
                    // modified.
                    PRSharedSettings.PlantDataSettings.NormalizeProjectRelativePath();
                    PRSharedSettings.MakeSaveCopy();
                    SettingsManager.Instance.NotifyZipContentModified();

                    // Rebuild the collection from the now proper files in the default location.
                    if (movedCount > 0)
                    {
                        // The rebuild targets the default folder under the project folder, the
                        // same location as DefaultReportFilesEntryPath inside the zip.
                        string targetDir = Path.Combine(projectFolder, PRSettingsPlantData.DefaultReportFilesDirectoryName);
                        RebuildReportCollection(targetDir);
                    }

                    Log.Info(string.Format("Repaired the report-files location: {0} file(s) moved into <{1}> inside PlantTools.zip ({2}).",
                        movedCount, DefaultReportFilesEntryPath, projectFolder));
                }
                finally
                {
                    // CloseZipFile runs after every opened repair, whether it finished or threw.
                    SettingsManager.Instance.CloseZipFile();
                }

                return true;
            }
            catch (Exception ex)
            {
                Log.Error("Failed to repair the report files stored outside the PlantTools.zip root.", ex);
                // Any exception counts as a failed repair and stops the open-time handling.
                return false;
            }
        }

        /// <summary>
        /// Migrates legacy loose report files into the report files folder stored INSIDE PlantTools.zip.
        /// For ProjectSpecific location using the legacy default project-relative path: if legacy loose files exist,
        /// copies them into the new in-zip location, inside the zip.
        /// </summary>
        private bool TryMigrateLegacyLooseReportFilesToZip()
        {
            // Returns false when the legacy case does not apply, so the caller goes on to seeding;
            // returns true once the legacy case was detected, even if the user cancelled, the zip
            // could not be opened or copying failed.
            PRSettingsPlantData plantData = PRSharedSettings.PlantDataSettings;
            if (plantData == null)
            {
                return false;
            }
            // Applies only to the project location whose relative path still equals the legacy
            // ReportFiles value, compared without case, so reportfiles matches as well.
            if (plantData.ReportFilesLocationType != PlantProjectConfig.Configs.PRSettings.Enums.LocationType.Project ||
                !string.Equals(plantData.ReportFilesProjectRelativePath, LegacyReportFilesRelativePath, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            string legacyDir = ReportFilesProjectPath();
            // Detection uses the plain file system, because the legacy files are loose files next
            // to the project, not zip entries.
            if (string.IsNullOrEmpty(legacyDir) || !Directory.Exists(legacyDir))
            {
                return false;
            }

            StringCollection legacyReportSets = GetAvailableReportConfigs(legacyDir, false);
            if (legacyReportSets.Count == 0)
            {
                return false;
            }

            string projectFolder = CurrentProjectManagers[0].ProjectFolder;
            // The new target inside the zip is the project folder combined with the default report
            // files directory name.
            string targetDir = Path.Combine(projectFolder, PRSettingsPlantData.DefaultReportFilesDirectoryName);

            // The info dialog appears before the zip is opened, so it is shown even when opening
            // then fails.
            ShowLegacyReportFilesMigrationInfo(projectFolder);

            // Open the project zip file in edit mode
            if (!SettingsManager.Instance.OpenZipFile())
            {
                // Returning true skips seeding although nothing was copied; since the settings
                // still carry the legacy path, the migration is detected again on the next open.
                return true;
            }

            try
            {
                string layoutExtension = ReportLayoutTemplate.GetReportLayoutExtension(out _);

                // Check all files before copying. "Override", "Rename and copy" or "Ignore duplicates"
                // decision.
                HashSet<string> duplicateReportSets = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                // A duplicate is a report name found both in the zip target and among the legacy
                // files, compared without case.
                foreach (string reportName in GetAvailableReportConfigs(targetDir, true))
                {
                    if (legacyReportSets.Contains(reportName))
                    {
                        duplicateReportSets.Add(reportName);
                    }
                }

                // Without duplicates the action stays IgnoreDuplicates, which then copies every
                // set because none of them is a duplicate.
                LegacyDuplicateAction duplicateAction = LegacyDuplicateAction.IgnoreDuplicates;
                if (duplicateReportSets.Count > 0)
                {
                    // The dialog's button index is cast straight to LegacyDuplicateAction, so the
                    // order of the four task buttons must match enum values 0 to 3; an index of -1
                    // maps to Cancel.
                    duplicateAction = (LegacyDuplicateAction)ShowLegacyDuplicateFilesDialog(legacyDir, targetDir);
                    if (duplicateAction == LegacyDuplicateAction.Cancel)
                    {
                        // Cancel writes nothing; the finally block still closes the zip, and true
                        // keeps seeding from running.
                        return true;
                    }
                }

                // Every legacy set is passed on, duplicates included; CopyLegacyReportSet decides
                // per set from the chosen action.
                foreach (string reportName in legacyReportSets)
                {
                    CopyLegacyReportSet(reportName, legacyDir, targetDir, layoutExtension, duplicateAction, duplicateReportSets);
                }

                // Mark the zip content as modified
                SettingsManager.Instance.NotifyZipContentModified();

                // Remove the old project-relative path from the zipped settings
                RemoveProjectRelativePathFromZipSettings(projectFolder);

                // Recollect the report configurations
                RebuildReportCollection(targetDir);

                // With the relative path switched to the default, the legacy condition no longer
                // matches on the next open.
                plantData.ReportFilesProjectRelativePath = PRSettingsPlantData.DefaultReportFilesDirectoryName;
                PRSharedSettings.MakeSaveCopy();
            }
            catch (Exception ex)
            {
                // A failure while copying is logged; the method still returns true, so seeding is
                // skipped for this open.
                Log.Error("Failed to migrate legacy loose report files into PlantTools.zip.", ex);
            }
            finally
            {
                SettingsManager.Instance.CloseZipFile();
            }

            return true;
        }

        /// <summary>
        /// Copies one legacy report set without overriding existing files.
        /// </summary>
        private void CopyLegacyReportSet(string reportName, string sourceDir, string targetDir, string layoutExtension, LegacyDuplicateAction action, HashSet<string> duplicates)
        {
            // Turns the chosen action into an overwrite flag and a destination name. Override
            // writes every set over existing entries, RenameAndCopy stores duplicates under a
            // -Copy name, IgnoreDuplicates skips duplicates, and DontCopy or Cancel reach the
            // default branch and copy nothing.
            bool duplicate = duplicates.Contains(reportName);

            bool overwrite = false;
            string destName = reportName;
            switch (action)
            {
                case LegacyDuplicateAction.Override:
                    overwrite = true;
                    break;
                case LegacyDuplicateAction.RenameAndCopy:
                    // Only duplicates are renamed; a duplicate Pumps is stored as Pumps-Copy while
                    // a new Tanks keeps its name.
                    if (duplicate)
                        destName = reportName + "-Copy";
                    break;
                case LegacyDuplicateAction.IgnoreDuplicates:
                    if (duplicate)
                        return;
                    break;
                default:
                    return;
            }

            // Report configuration, layout and revision layout files.
            string legacyRcf = Path.Combine(sourceDir, reportName + ".rcf");
            // The configuration file is copied when present; the layouts below are copied
            // independently of it.
            if (File.Exists(legacyRcf))
            {
                StoreLegacyReportFile(legacyRcf, destName + ".rcf", targetDir, overwrite);
            }

            // The layout is looked up by its exact name first, then as the newest versioned layout
            // in the source folder; a set without any layout still copies its .rcf.
            string legacyLayout = Path.Combine(sourceDir, reportName + layoutExtension);
            if (!File.Exists(legacyLayout))
            {
                legacyLayout = FindLatestLayoutFile(reportName, sourceDir);
            }
            if (!string.IsNullOrEmpty(legacyLayout) && File.Exists(legacyLayout))
            {
                // The destination layout name follows the renamed set through BuildDestFileName.
                StoreLegacyReportFile(legacyLayout, BuildDestFileName(legacyLayout, reportName, destName), targetDir, overwrite);
            }

            // Revision layouts use the same two-step lookup with the .revlayout. base extension.
            string legacyRevLayout = Path.Combine(sourceDir, reportName + ReportLayoutTemplate.GetReportLayoutExtension(out _, ".revlayout."));
            if (!File.Exists(legacyRevLayout))
            {
                legacyRevLayout = FindLatestLayoutFile(reportName, sourceDir, ".revlayout.");
            }
            if (!string.IsNullOrEmpty(legacyRevLayout) && File.Exists(legacyRevLayout))
            {
                StoreLegacyReportFile(legacyRevLayout, BuildDestFileName(legacyRevLayout, reportName, destName), targetDir, overwrite);
            }
        }

        /// <summary>
        /// Adapts a layout file name to the renamed report set.
        /// </summary>
        private static string BuildDestFileName(string sourcePath, string reportName, string destName)
        {
            // Keeps the file name when the set keeps its name; otherwise a leading report name is
            // swapped for the new one, so Pumps followed by suffix S becomes Pumps-Copy followed
            // by S. A file name not starting with the report name is kept as it is.
            string fileName = Path.GetFileName(sourcePath);
            if (string.Equals(destName, reportName, StringComparison.Ordinal))
            {
                return fileName;
            }

            return fileName.StartsWith(reportName, StringComparison.OrdinalIgnoreCase)
                ? destName + fileName.Substring(reportName.Length)
                : fileName;
        }

        /// <summary>
        /// Stores a legacy report file as text in the project zip file.
        /// </summary>
        private void StoreLegacyReportFile(string sourcePath, string destFileName, string destDir, bool overwrite)
        {
            string destPath = Path.Combine(destDir, destFileName);
            PTZipFileManager zipFileManager = new PTZipFileManager(CurrentProjectManagers[0].ProjectFolder);
            // Without overwrite an existing entry is left alone, so IgnoreDuplicates and
            // RenameAndCopy never replace a zip entry.
            if (!overwrite && zipFileManager.FileExists(destPath))
            {
                return;
            }

            // The source is read as UTF-8 text and the zip entry is written from that text.
            zipFileManager.AddFileToZip(destPath, File.ReadAllText(sourcePath, Encoding.UTF8));
        }

        /// <summary>
        /// Removes ProjectRelativePath entries from the saved PlantReporter settings (xml inside project zip).
        /// </summary>
        private void RemoveProjectRelativePathFromZipSettings(string projectFolder)
        {
            try
            {
                // The settings XML sits at ACPlantTools\PlantReporter\PlantReporter.xml under the
                // project folder.
                string settingsZipPath = Path.Combine(projectFolder, "ACPlantTools", "PlantReporter", SetupFileName);
                PTZipFileManager zipFileManager = new PTZipFileManager(CurrentProjectManagers[0].ProjectFolder);
                XmlDocument settingsXml = zipFileManager.LoadXmlDocument(settingsZipPath);
                // Without a settings document there is nothing to strip.
                if (settingsXml == null)
                {
                    return;
                }

                // GetElementsByTagName returns a live list that shrinks as nodes are removed;
                // copying it into a List first lets every match be removed in one pass.
                List<XmlNode> nodesToRemove = settingsXml.GetElementsByTagName("ProjectRelativePath").Cast<XmlNode>().ToList();
                // Without a match the document is not written back, leaving the zip untouched.
                if (nodesToRemove.Count == 0)
                {
                    return;
                }

                foreach (XmlNode node in nodesToRemove)
                {
                    // A node without a parent is left in place.
                    node.ParentNode?.RemoveChild(node);
                }

                zipFileManager.AddXmlDocumentToZip(settingsZipPath, settingsXml);
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the calling repair or migration continues.
                Log.Error("Failed to strip ProjectRelativePath from PlantReporter.xml in the zip.", ex);
            }
        }

        /// <summary>
        /// Informational dialog before the migration of legacy report files.
        /// </summary>
        private void ShowLegacyReportFilesMigrationInfo(string projectFolder)
        {
            string instruction = PlantToolsResources.RCFLegacyMigrateToZip_MainInstr;
            // The project folder is placed in the message so the user sees which project is
            // migrated.
            string message = string.Format(PlantToolsResources.RCFLegacyMigrateToZip_Content0, projectFolder);

            GenericDialog.ShowInfo(GenericDialogId.ID_1424, _mainForm, instruction, message);
        }

        /// <summary>
        /// Shown when legacy report files would overwrite existing report files in the target
        /// location. Override, rename and copy or ignore the duplicates - never overwritten silently.
        /// </summary>
        private int ShowLegacyDuplicateFilesDialog(string oldDirectory, string newDirectory)
        {
            // Builds a task dialog with four two-line buttons and returns the clicked index, which
            // TryMigrateLegacyLooseReportFilesToZip casts to LegacyDuplicateAction.
            string instruction = PlantToolsResources.RCFCopy_DuplicateFilesDialog_MainInstr;
            string message = string.Format(PlantToolsResources.RCFCopy_DuplicateFilesDialog_ContentLine0, oldDirectory,
                newDirectory);

            string extendedInfo = string.Format(
                PlantToolsResources.RCFCopy_DuplicateFilesDialog_ContentLine1,
                newDirectory);

            string extendedSubMessage = PlantToolsResources.RCFCopy_DuplicateFilesDialog_ContentLine2;

            // The main text has three lines: source and target folder, the target folder again
            // with extra information, and a closing sub-message.
            string message2 = string.Join(Environment.NewLine, new List<string> {message, extendedInfo, extendedSubMessage});

            GenericDialogIcons genericDialogIconType = GenericDialogIcons.Information;

            string extendedToolTip = PlantToolsResources.RCFCopy_DuplicateFilesDialog_ExpandedInfo;

            string task0Line0 = PlantToolsResources.RCFCopy_DuplicateFilesDialog_TaskButtons0Line0;
            string task0Line1 = PlantToolsResources.RCFCopy_DuplicateFilesDialog_TaskButtons0Line1;

            string task0 = string.Join(Environment.NewLine, new List<string> { task0Line0, task0Line1 });

            string task1Line0 = PlantToolsResources.RCFCopy_DuplicateFilesDialog_TaskButtons1Line0;
            string task1Line1 = PlantToolsResources.RCFCopy_DuplicateFilesDialog_TaskButtons1Line1;

            string task1 = string.Join(Environment.NewLine, new List<string> { task1Line0, task1Line1 });

            string task2Line0 = PlantToolsResources.RCFCopy_DuplicateFilesDialog_TaskButtons2Line0;
            string task2Line1 = PlantToolsResources.RCFCopy_DuplicateFilesDialog_TaskButtons2Line1;

            string task2 = string.Join(Environment.NewLine, new List<string> { task2Line0, task2Line1 });

            string task3Line0 = PlantToolsResources.RCFCopy_DuplicateFilesDialog_TaskButtons3Line0;
            string task3Line1 = PlantToolsResources.RCFCopy_DuplicateFilesDialog_TaskButtons3Line1;

            string task3 = string.Join(Environment.NewLine, new List<string> { task3Line0, task3Line1 });

            // Buttons are separated by '|', while each button's own two lines are separated by a
            // new line; task0 to task3 correspond to Override, RenameAndCopy, IgnoreDuplicates and
            // DontCopy.
            string buttons = string.Join("|", new List<string> { task0, task1, task2, task3 });

            // The first button, Override by that order, is the default.
            int defaultBtn = 0;

            // Allows the dialog to be cancelled; the caller treats the index -1 as Cancel.
            bool queryCancelDialog = true;
            int actionIndex =  GenericDialog.ShowTaskBox(
                GenericDialogId.ID_1263,
                -1,
                _mainForm,
                null,
                instruction,
                message2,
                genericDialogIconType,
                extendedToolTip,
                null,
                GenericDialogIcons.Warning,
                false,
                buttons,
                defaultBtn,
                queryCancelDialog);

            return actionIndex;
        }

        /// <summary>
        /// Re-collects the report configurations for the target directory and persists the collection.
        /// </summary>
        private void RebuildReportCollection(string targetDir)
        {
            // Points the static collection folder at the target, then clears the cached collection
            // so reading the property again yields a fresh one. That collection is synced with the
            // files and saved; a null collection skips both steps.
            ReportConfigurationCollection.ConfigurationCollectionFolder = targetDir;

            SettingsManager.Instance.ReportConfigurationCollection = null;
            ReportConfigurationCollection collection = SettingsManager.Instance.ReportConfigurationCollection;

            collection?.Sync();

            if (collection == null)
            {
                return;
            }

            collection.Save(true);
        }

        /// <summary>
        /// Migrates one report set (report config file plus layout/revlayout files) from the general
        /// location into the project zip file (entry name without directory) or a plain directory.
        /// </summary>
        private bool MigrateSingleReportSet(string reportName, string generalDir, string targetDir, string layoutExtension, bool toZip)
        {
            // Copies one set by name. Only an existing .rcf sets the return value; layouts and
            // revision layouts are copied when found but do not count.
            bool any = false;

            string rcfPath = Path.Combine(generalDir, reportName + ".rcf");
            if (File.Exists(rcfPath))
            {
                StoreReportFile(rcfPath, reportName + ".rcf", targetDir, toZip);
                any = true;
            }

            // Exact layout name first, then the newest versioned layout; the destination keeps the
            // source file name.
            string layoutPath = Path.Combine(generalDir, reportName + layoutExtension);
            if (!File.Exists(layoutPath))
            {
                layoutPath = FindLatestLayoutFile(reportName, generalDir);
            }
            if (!string.IsNullOrEmpty(layoutPath) && File.Exists(layoutPath))
            {
                StoreReportFile(layoutPath, Path.GetFileName(layoutPath), targetDir, toZip);
            }

            string revLayoutPath = Path.Combine(generalDir, reportName + ReportLayoutTemplate.GetReportLayoutExtension(out _, ".revlayout."));
            if (!File.Exists(revLayoutPath))
            {
                revLayoutPath = FindLatestLayoutFile(reportName, generalDir, ".revlayout.");
            }
            if (!string.IsNullOrEmpty(revLayoutPath) && File.Exists(revLayoutPath))
            {
                StoreReportFile(revLayoutPath, Path.GetFileName(revLayoutPath), targetDir, toZip);
            }

            return any;
        }

        /// <summary>
        /// Stores a report file in the zip file (as text) or a plain directory.
        /// </summary>
        private void StoreReportFile(string sourcePath, string fileName, string destDir, bool toZip)
        {
            string destPath = Path.Combine(destDir, fileName);
            if (toZip)
            {
                // Zip targets store the file as UTF-8 text under the combined entry path; plain
                // folders get a file copy with overwrite enabled.
                new PTZipFileManager(CurrentProjectManagers[0].ProjectFolder).AddFileToZip(destPath, File.ReadAllText(sourcePath, Encoding.UTF8));
            }
            else
            {
                PlantToolsCommon.Utils.FileCopy(sourcePath, destPath, true);
            }
        }

        /// <summary>
        /// Finds the latest layout file of a report set by file version.
        /// </summary>
        private static string FindLatestLayoutFile(string reportName, string sourceDir, string baseExtension = null)
        {
            // Lists files named after the report with a versioned layout pattern in the top folder
            // only and returns the one with the highest parsed version. Version compares
            // numerically, so 1.10 beats 1.9; a version that does not parse, or equals 0.0, is
            // never chosen. Errors are logged and give null.
            try
            {
                // The default base extension is .layout.; revision layouts pass .revlayout.
                // instead.
                baseExtension = baseExtension ?? ".layout.";
                string searchPattern = reportName + ReportLayoutTemplate.GetFindReportLayoutExtension(baseExtension);
                string[] files = Directory.GetFiles(sourceDir, searchPattern, SearchOption.TopDirectoryOnly);
                if (files.Length == 0)
                {
                    return null;
                }

                Version semVer = new Version(0, 0);
                string latestFile = null;

                foreach (string layoutFile in files)
                {
                    // The version text comes from the named group version of the pattern for this
                    // base extension; a failed match gives an empty string, which TryParse
                    // rejects.
                    string version = ReportLayoutTemplate.BuildFileVersionRegex(baseExtension).Match(layoutFile).Groups["version"].Value;

                    Version newSemVer;
                    // Strictly greater means the first file wins among equal versions.
                    if (Version.TryParse(version, out newSemVer) && newSemVer > semVer)
                    {
                        semVer = newSemVer;
                        latestFile = layoutFile;
                    }
                }

                return latestFile;
            }
            catch (Exception exception)
            {
                Log.Error(exception.Message, exception);
                return null;
            }
        }

        /// <summary>
        /// Gets the report file names in the report location.
        /// </summary>
        /// <returns>string collection.</returns>
        internal StringCollection GetAvailableReportConfigs()
        {
            // Without a project GetCurrentReportFilesDirectory returns an empty path and the
            // result is empty; with a project the location type decides whether the zip or a plain
            // folder is read.
            string reportFilesDir = GetCurrentReportFilesDirectory();

            // The project-specific location keeps its report configurations inside PlantTools.zip.
            PlantProjectConfig.Configs.PRSettings.Enums.LocationType locationType = PlantProjectConfig.Configs.PRSettings.Enums.LocationType.General;
            if (Instance.IsCurrentProjectValid)
            {
                locationType = SettingsManager.Instance.PRSharedSettings.PlantDataSettings.ReportFilesLocationType;
            }

            return GetAvailableReportConfigs(reportFilesDir, locationType == PlantProjectConfig.Configs.PRSettings.Enums.LocationType.Project);
        }

        /// <summary>
        /// Gets the report file names in a given directory - or, when <paramref name="readFromZip"/> is set, in the
        /// report files location inside the project zip file.
        /// </summary>
        /// <returns>string collection.</returns>
        internal StringCollection GetAvailableReportConfigs(string repFilesDir, bool readFromZip)
        {
            var filenames = new StringCollection();

            // An empty path gives an empty collection before any zip or disk access.
            if (string.IsNullOrEmpty(repFilesDir))
            {
                return filenames;
            }

            if (readFromZip)
            {
                // Zip listing needs a loaded project, because the zip manager is built from the
                // first project manager's folder. Each entry is returned without its extension and
                // its entry path is stored in ReportFilesPath under that name, replacing an
                // earlier value.
                foreach (string entryPath in new PTZipFileManager(CurrentProjectManagers[0].ProjectFolder).GetEntriesInPath(repFilesDir, "*.rcf", SearchOption.TopDirectoryOnly))
                {
                    string name = Path.GetFileNameWithoutExtension(entryPath);
                    filenames.Add(name);
                    ReportFilesPath[name] = entryPath;
                }

                return filenames;
            }

            // A missing folder gives an empty collection instead of an exception.
            if (!Directory.Exists(repFilesDir))
            {
                return filenames;
            }

            var reportFilesDirInfo = new DirectoryInfo(repFilesDir);
            foreach (FileInfo fileInfo in reportFilesDirInfo.GetFiles())
            {
                // The extension comparison is exact and case-sensitive, so a file ending in .RCF
                // is not listed.
                if (fileInfo.Extension == ".rcf")
                {
                    filenames.Add(Path.GetFileNameWithoutExtension(fileInfo.Name));
                    ReportFilesPath[fileInfo.Name] = fileInfo.FullName;
                }
            }

            return filenames;
        }

        /// <summary>
        /// Sets the current project files.
        /// </summary>
        /// <param name="projectFiles">List of project files.</param>
        /// <returns>true if project is supported else false.</returns>
        internal bool SetCurrentProjects(List<string> projectFiles)
        {
            // Replaces the loaded projects with new project managers for the given files. Each
            // file's project version is checked against the configured AutoCAD version first; at
            // the first unsupported file a dialog appears and false is returned with no project
            // loaded. The return value is the support result of the last file checked.
            bool projectSupported = false;

            // A null or empty list returns false at once, without disposing the current projects
            // or raising CurrentProjectChanged.
            if (projectFiles == null || projectFiles.Count == 0)
            {
                return projectSupported;
            }

            bool showNotSupportedWarning = false;

            // Path variables are reset before any new project is opened.
            PathVariablesUtilities.PathVariables = null;

            int numberOfProjectFiles = projectFiles.Count;
            List<ProjectManager> projectManagers = new List<ProjectManager>();

            // Initialize
            for (int i=0; i < numberOfProjectFiles; i++)
            {
                // Fills the list with nulls so each slot lines up with its file by index.
                projectManagers.Add(null);
            }

            foreach (ProjectManager currentProjectManager in CurrentProjectManagers)
            {
                // The old managers are disposed and the list cleared before any new project opens,
                // so a failure below leaves no project loaded.
                currentProjectManager.Dispose();
            }

            CurrentProjectManagers.Clear();

            string projectVersion = null;
            string currentAutocadVersion = null;

            // Check, if the project is already loaded
            for (int listIdx = 0; listIdx < numberOfProjectFiles; listIdx++)
            {
                for (int projIdx = 0; projIdx < CurrentProjectManagers.Count; projIdx++)
                {
                    if (string.Equals(projectFiles[listIdx], CurrentProjectManagers[projIdx].FilePath))
                    {
                        projectManagers[listIdx] = CurrentProjectManagers[projIdx];
                        CurrentProjectManagers.RemoveAt(projIdx);
                        break;
                    }
                }
            }

            try
            {
                // Fill
                for (int i = 0; i < numberOfProjectFiles; i++)
                {
                    if (projectManagers[i] == null)
                    {
                        // Version information is read from the project file before a manager is
                        // created, so an unsupported project is never opened.
                        PlantProject_.GetProjectVersionInfo(projectFiles[i], out projectVersion, out currentAutocadVersion);
                        AutoCADVersion plantVersion = AutoCADVersionHelper.GetProjectVersion(projectVersion, currentAutocadVersion);

                        // Support is judged from the project's version text against the AutoCAD
                        // version chosen in the reporter settings.
                        projectSupported = AutoCADVersionHelper.IsProjectVersionSupported(PRSettings.PlantDataSettings.AutoCADVersion, projectVersion);
                        if (!showNotSupportedWarning && !projectSupported)
                        {
                            string display = PlantToolsResources.Msg_NotSupportedAutocadVersion_Main;
                            string content = string.Format(PlantToolsResources.Msg_NotSupportedAutocadVersion_Content,
                                AutoCADVersionHelper.GetAutoCADVersionDisplayName(plantVersion),
                                PlantToolsResources.ApplicationPR_Name,
                                AutoCADVersionHelper.GetAutoCADVersionDisplayName(AutoCADVersionHelper.MinSupportedAutocadVersion),
                                AutoCADVersionHelper.GetAutoCADVersionDisplayName(AutoCADVersionHelper.MaxSupportedAutocadVersion));
                            string buttons = string.Join("|", new List<string> { content });
                            GenericDialog.ShowInfo(GenericDialogId.ID_1203, null, display, buttons);
                            // The dialog has no owner; CurrentProjectManagers is still the cleared
                            // list when this return happens.
                            return projectSupported;
                        }

                        // Each new manager receives MainStringTablesPath, which LoadSettings must
                        // have set.
                        projectManagers[i] = new ProjectManager(projectFiles[i], MainStringTablesPath);
                    }
                    else
                    {
                        projectManagers[i].ClearSelectedDrawings();
                    }
                }

                // The new list is published only after every file was opened.
                CurrentProjectManagers = projectManagers;
                return projectSupported;
            }
            catch (MigrationCancelledException)
            {
                // A cancelled zip migration leaves no project loaded and is rethrown to the
                // caller.
                Log.Info("PlantTools zip migration cancelled by the user; PlantTools is not active for this project.");
                CurrentProjectManagers = new List<ProjectManager>();
                throw;
            }
            catch (UserCancelException)
            {
                // A user cancel leaves no project loaded and returns the current support flag
                // instead of throwing.
                CurrentProjectManagers = new List<ProjectManager>();
                return projectSupported;
            }
            catch (Exception ex)
            {
                Log.Error("[SetCurrentProject]", ex);
                CurrentProjectManagers = new List<ProjectManager>();
                throw;
            }
            finally
            {
                // The change event fires on every exit after the empty-list check, whether
                // projects were set, rejected or an exception escaped.
                if (CurrentProjectChanged != null)
                {
                    CurrentProjectChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Starts the report preview.
        /// </summary>
        /// <param name="progressCallback">Project-level progress callback forwarded to GetData</param>
        /// <param name="onDataLoaded">Called after report data is ready, before the preview window</param>
        /// <param name="drawingProgressCallback">Called per drawing with (index, total, drawingName)</param>
        internal void Preview(
            Action<int, int, string> progressCallback = null,
            Action onDataLoaded = null,
            Action<int, int, string> drawingProgressCallback = null)
        {
            List<string> errList = null;

            // Validates the selection before any data is read; a missing selection throws a
            // PRException asking for drawings.
            ValidateDrawingSelection();

            // The error list is passed by reference and filled by the data generator; both
            // progress callbacks are forwarded unchanged.
            Collection<ReportData> reportData = ReportDataGenerator.GetReportData(CurrentProjectManagers, CurrentReportConfiguration, UseProjectData, ref errList, null, progressCallback, drawingProgressCallback);
            // onDataLoaded runs even when no data came back, before the empty check throws.
            onDataLoaded?.Invoke();

            if (reportData == null || reportData.Count == 0)
            {
                throw new PRException(PlantToolsResources.Msg_NoData);
            }

            try
            {
                // Report scripts run unrestricted only when the general settings allow SQL scripts
                // in reports; otherwise they are denied.
                SetScriptPermission(Instance.PRSettings.GeneralSettings.AllowSqlScriptsInReports ?
                    new ScriptPermissionManager(ExecutionMode.Unrestricted) :
                    new ScriptPermissionManager(ExecutionMode.Deny));

                // The reporting facade is disposed as soon as the preview returns.
                using (ReportingFacade report = new ReportingFacade(reportData, CurrentReportConfiguration))
                {
                    report.Preview();
                }
            }
            catch (Exception exception)
            {
                Log.Error("[Preview] - exception", exception);
                // Any exception during the preview is wrapped in a PRException carrying the same
                // message, the type StartApplication and the window code handle.
                throw new PRException(exception.Message, exception);
            }
            finally
            {
                // Permission is set back to deny on every exit, so later report work starts
                // restricted.
                SetScriptPermission(new ScriptPermissionManager(ExecutionMode.Deny));
            }
        }

        private ProjectPartType ResolveProjectQueryPartType()
        {
            // Maps the project query of the current configuration to a part type: a P3d class mode
            // gives Piping, any other mode PnId, and no project query Unknown.
            ProjectQuery projectQuery = ReportDataGenerator.ResolveProjectQuery(CurrentReportConfiguration);
            if (projectQuery == null)
            {
                return ProjectPartType.Unknown;
            }

            return projectQuery.Mode == ProjectQueryClassMode.P3d
                ? ProjectPartType.Piping
                : ProjectPartType.PnId;
        }

        /// <summary>
        /// Detects whether the current project has pending PDM changes for the report's query scope.
        /// Returns false when there is no report, no project, or no PDM context on any manager,
        /// so callers can fall back to a blocking dialog.
        /// </summary>
        internal bool PDMPendingChangesExist()
        {
            if (CurrentReportConfiguration == null || CurrentProjectManagers == null)
            {
                return false;
            }

            ProjectPartType projectPartsToSync = ProjectPartType.Unknown;
            projectPartsToSync = ResolveProjectQueryPartType();

            // Without a project query the configuration's own query type decides: PIDClasses gives
            // PnId and Plant3DClasses gives Piping. Any other case returns false without asking
            // the projects.
            if (projectPartsToSync == ProjectPartType.Unknown)
            {
                if (CurrentReportConfiguration.Query?.QueryType == QueryType.PIDClasses)
                {
                    projectPartsToSync = ProjectPartType.PnId;
                }
                else if (CurrentReportConfiguration.Query?.QueryType == QueryType.Plant3DClasses)
                {
                    projectPartsToSync = ProjectPartType.Piping;
                }
            }

            if (projectPartsToSync == ProjectPartType.Unknown)
            {
                return false;
            }

            // Returns true as soon as any loaded project reports pending changes for that part
            // type.
            foreach (ProjectManager projectManager in CurrentProjectManagers)
            {
                if (projectManager.HasPDMPendingChanges(projectPartsToSync))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Prints the report.
        /// </summary>
        /// <returns>File paths of the export results.</returns>
        /// <param name="preloadedQueryTable">
        /// Optional query result the report queries must not be executed again for (<c>/VERSION</c> or <c>/REVISION</c> with <c>/PRINT</c> only).
        /// </param>
        /// <param name="progressCallback">Project-level progress callback forwarded to GetData</param>
        /// <param name="onDataLoaded">Called after report data is ready, before the print starts</param>
        /// <param name="drawingProgressCallback">Called per drawing with (index, total, drawingName)</param>
        internal string Print(
            DataTable preloadedQueryTable = null,
            Action<int, int, string> progressCallback = null,
            Action onDataLoaded = null,
            Action<int, int, string> drawingProgressCallback = null)
        {
            List<string> errList = null;

            // Same steps as Preview, but the report is printed or exported and the result text
            // returned; a preloaded query table is passed to the data generator when given.
            ValidateDrawingSelection();

            Collection<ReportData> reportData = ReportDataGenerator.GetReportData(
                CurrentProjectManagers,
                CurrentReportConfiguration,
                UseProjectData,
                ref errList,
                preloadedQueryTable,
                progressCallback,
                drawingProgressCallback);
            onDataLoaded?.Invoke();

            if (reportData == null || reportData.Count == 0)
            {
                throw new PRException(PlantToolsResources.Msg_NoData);
            }

            try
            {
                SetScriptPermission(Instance.PRSettings.GeneralSettings.AllowSqlScriptsInReports ?
                    new ScriptPermissionManager(ExecutionMode.Unrestricted) :
                    new ScriptPermissionManager(ExecutionMode.Deny));

                using (ReportingFacade report = new ReportingFacade(reportData, CurrentReportConfiguration))
                {
                    // The facade is disposed after Print has produced its result; the finally
                    // block runs after that.
                    return report.Print();
                }
            }
            catch (SyntaxException exception)
            {
                // Only syntax errors are wrapped in a PRException; other exceptions leave the
                // method unchanged.
                throw new PRException(exception.Message, exception);
            }
            finally
            {
                // Both the public global instance and the private static field behind it are set
                // back to deny.
                ScriptPermissionManager.GlobalInstance = new ScriptPermissionManager(ExecutionMode.Deny);
                SetScriptPermission(new ScriptPermissionManager(ExecutionMode.Deny));
            }
        }

        /// <summary>
        /// Gets query data.
        /// </summary>
        /// <param name="queryDef">The query definition.</param>
        /// <param name="errList">The error list.</param>
        /// <returns>A <see cref="DataTable">DataTable</see>.</returns>
        internal DataTable GetQueryData(PlantProjectConfig.Configs.PlantReporterConfig.Query.QueryDefinition queryDef, ref List<string> errList, Action<int, int, string> progressCallback = null)
        {
            // Runs one query with the current projects and the project data flag; no report
            // configuration is passed, so only the query definition drives the result.
            return ReportDataGenerator.GetQueryData(CurrentProjectManagers, queryDef, UseProjectData, ref errList, progressCallback, null);
        }

        /// <summary>
        /// Sets the current report configuration.
        /// </summary>
        /// <param name="reportConfigName">Name of the report config.</param>
        /// <returns>true, if success.</returns>
        /// <exception cref="PRException">Yes if the report file doesn't exist.</exception>
        internal bool SetCurrentReportConfig(string reportConfigName)
        {
            bool result = true;
            // An empty name clears the configuration and raises CurrentReportConfigChanged
            // directly, because the finally block below only covers the named path.
            if (string.IsNullOrEmpty(reportConfigName))
            {
                CurrentReportConfiguration = null;
                if (CurrentReportConfigChanged != null)
                {
                    CurrentReportConfigChanged(this, EventArgs.Empty);
                }

                result = false;
                return result;
            }

            // The full path is built from the current location before loading; a name of Pumps
            // gives Pumps.rcf in that folder.
            string repConfigFullPath = GetRepConfigFullPath(reportConfigName);
            try
            {
                var configCollection = SettingsManager.Instance.ReportConfigurationCollection;

                // No collection means no configuration: the current one is cleared and false
                // returned, and the finally block raises no event.
                if (configCollection == null)
                {
                    result = false;

                    CurrentReportConfiguration = null;
                    return result;

                }
                // When the collection holds fewer file paths than names, paths that
                // GetAvailableReportConfigs recorded for matching names are copied in.
                if (configCollection.CollectionFilePath.Count < configCollection.Collection.Count)
                {
                    foreach (string report in configCollection.Collection)
                    {
                        if (ReportFilesPath.ContainsKey(report))
                        {
                            configCollection.CollectionFilePath[report] = ReportFilesPath[report];
                        }
                    }
                }

                ReportConfiguration reportConfigInstance = configCollection[reportConfigName];
                // A name unknown to the collection is loaded from its file and added under its
                // full path.
                if (reportConfigInstance == null)
                {
                    reportConfigInstance = ReportConfiguration.Instance.Load(repConfigFullPath, false);
                    configCollection.Add(repConfigFullPath, reportConfigInstance);
                }

                bool recollect = false;
                // UpdateLayoutIfNeeded may replace the instance passed by reference and reports
                // through recollect whether the collection must be rebuilt.
                configCollection.UpdateLayoutIfNeeded(ref reportConfigInstance, out recollect, _mainForm, false);

                CurrentReportConfiguration = reportConfigInstance;

                // this happens if ReportLayout files did not exist in the old ReportConfigFiles
                // so update the ConfigFiles
                if (recollect)
                {
                    // Clearing the cached collection makes the settings manager hand out a fresh
                    // one on the next read.
                    SettingsManager.Instance.ReportConfigurationCollection = null;
                    ReportConfigurationCollection collection = SettingsManager.Instance.ReportConfigurationCollection;
                    if (collection != null)
                    {
                        ICollaborationUtils collaborationUtils = SettingsManager.Instance.CollaborationUtils;
                        bool isCollaborationProject = collaborationUtils.IsCollaborationProject();
                        // Checks whether the cloud command line console already runs for this
                        // process; only when it does not does this method start and later close
                        // the collaboration utilities.
                        bool cloudCliReady = CloudCliConsole.IsReady(Process.GetCurrentProcess().Id);
                        try
                        {
                            bool canSave = true;
                            // Saving happens only when syncing detected a change.
                            if (collection.SyncWithChangeDetection())
                            {
                                PlantProjectConfig.Configs.PRSettings.Enums.LocationType locationType = PlantProjectConfig.Configs.PRSettings.Enums.LocationType.General;
                                if (Instance.IsCurrentProjectValid)
                                {
                                    locationType = SettingsManager.Instance.PRSharedSettings.PlantDataSettings.ReportFilesLocationType;
                                }

                                // The project location writes into the zip, which must be opened
                                // first; for a collaboration project the utilities are started
                                // before that, and a failed open skips the save.
                                if (locationType == PlantProjectConfig.Configs.PRSettings.Enums.LocationType.Project)
                                {
                                    if (isCollaborationProject && !cloudCliReady)
                                    {
                                        collaborationUtils.Start(_currentAutoCADVersion);
                                    }

                                    canSave = SettingsManager.Instance.OpenZipFile();
                                }

                                if (canSave)
                                {
                                    collection.Save(true);
                                }
                            }
                        }
                        finally
                        {
                            // CloseZipFile runs whether or not the zip was opened here; the
                            // collaboration utilities are closed only when this method started
                            // them.
                            SettingsManager.Instance.CloseZipFile();
                            if (isCollaborationProject && !cloudCliReady)
                            {
                                collaborationUtils.Close();
                            }
                        }
                    }
                }

                // A report configuration without report layout is not usable.
                if (CurrentReportConfiguration == null || string.IsNullOrWhiteSpace(CurrentReportConfiguration.ReportLayout))
                {
                    // A configuration without report layout stays current, but the result is false
                    // and no change event is raised.
                    result = false;
                }

                return result;
            }
            catch (Exception)
            {
                result = false;
                CurrentReportConfiguration = null;
                // The configuration is cleared before rethrowing so no partly loaded configuration
                // stays current.
                throw;
            }
            finally
            {
                // The change event is raised only for a true result.
                if (result && CurrentReportConfigChanged != null)
                {
                    CurrentReportConfigChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Determines whether the settings dialog should be shown at startup.
        /// </summary>
        /// <returns>A value indicating whether the settings dialog should be shown at startup.</returns>
        internal bool MustShowSettings()
        {
            // The settings dialog is wanted only on a first start without command line arguments.
            return !_startedWithArguments && _firstStart;
        }

        /// <summary>
        /// Gets the current report config directory.
        /// </summary>
        /// <returns>The current report config directory.</returns>
        internal string GetCurrentReportFilesDirectory()
        {
            if (PRSharedSettings == null)
            {
                // No shared settings means no project, and then the directory is empty.
                return string.Empty;
            }

            try
            {
                // Picks the path for the configured location type; an unlisted type, or an
                // ArgumentException from the path methods, gives an empty string.
                switch (PRSharedSettings.PlantDataSettings.ReportFilesLocationType)
                {
                    case PlantProjectConfig.Configs.PRSettings.Enums.LocationType.General:
                        return ReportFilesGeneralPath();
                    case PlantProjectConfig.Configs.PRSettings.Enums.LocationType.Project:
                        return ReportFilesProjectPath();
                    case PlantProjectConfig.Configs.PRSettings.Enums.LocationType.Custom:
                        return ReportFilesCustomPath();
                }
            }
            catch (ArgumentException)
            {
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the full path to a specific report configuration.
        /// </summary>
        /// <param name="name">The name of the report configuration.</param>
        /// <returns>The report configuration full path.</returns>
        internal string GetRepConfigFullPath(string name)
        {
            string directory = GetCurrentReportFilesDirectory();
            string reportFileName = name;
            // The extension is added only when missing, compared without case: Pumps becomes
            // Pumps.rcf and Pumps.RCF stays as it is.
            if (!name.EndsWith(".rcf", StringComparison.OrdinalIgnoreCase))
            {
                reportFileName += ".rcf";
            }

            return Path.Combine(directory, reportFileName);
        }

        /// <summary>
        /// Shows the AcPlant Autocad version not supported message.
        /// </summary>
        /// <param name="invalidAutoCadVersionStr">The PrevAcadVersion.</param>
        /// <param name="changeToAutoCadVersionStr">The NewAcadVersion.</param>
        internal void ShowAutocadVersionChangedMessage(string invalidAutoCadVersionStr, string changeToAutoCadVersionStr)
        {
           // Both texts must be non-blank; each is turned into a version value and passed to the
           // overload below.
           if (string.IsNullOrWhiteSpace(invalidAutoCadVersionStr) || string.IsNullOrWhiteSpace(changeToAutoCadVersionStr))
            {
                return;
            }

            AutoCADVersion invalidAutoCadVersion = AutoCADVersionHelper.GetAutoCADVersionFromString(invalidAutoCadVersionStr);
            AutoCADVersion changeToAutoCadVersion = AutoCADVersionHelper.GetAutoCADVersionFromString(changeToAutoCadVersionStr);

            ShowAutocadVersionChangedMessage(invalidAutoCadVersion, changeToAutoCadVersion);
        }

        internal void ShowAutocadVersionChangedMessage(AutoCADVersion invalidAutoCadVersion, AutoCADVersion changeToAutoCadVersion)
        {
            string title = PlantToolsResources.Msg_AutoCADVersionNotSupportedMainInstruction;
            // The version changed to fills the first placeholder and the unsupported version the
            // second.
            string message = string.Format(PlantToolsResources.Msg_AutoCADVersionNotSupportedContent1,
                AutoCADVersionHelper.GetAutoCADVersionDisplayName(changeToAutoCadVersion),
                AutoCADVersionHelper.GetAutoCADVersionDisplayName(invalidAutoCadVersion));

            // The message and a second content line are joined with '|', and the same text is
            // logged.
            string buttons = string.Join("|", new List<string>
            {
                message,
                PlantToolsResources.Msg_AutoCADVersionNotSupportedContent2
            });

            GenericDialog.ShowError(GenericDialogId.ID_705, title, buttons);
            Log.Error(buttons);
        }

        /// <summary>
        /// Loads the application settings.
        /// </summary>
        internal void LoadSettings()
        {
            // The AutoCAD version comes from the plant data settings. A negative value is treated
            // as unsupported: it is replaced by the preferred version, saved, and a restart
            // without arguments is started; errors from saving or restarting are swallowed and the
            // method continues with the preferred version.
            _currentAutoCADVersion = PRSettings.PlantDataSettings.AutoCADVersion;
            // check if installed AutocadVersion is not supported by PlantReporter setting
            if (_currentAutoCADVersion < 0)
            {
                // show warning message
                // get new prefered version
                AutoCADVersion preferedVersion = AutoCADVersionHelper.GetPreferedAutoCADVersion();

                ShowAutocadVersionChangedMessage(_currentAutoCADVersion, preferedVersion);
                // save new version
                PRSettings.PlantDataSettings.AutoCADVersion = preferedVersion;
                // set current version
                _currentAutoCADVersion = preferedVersion;

                try
                {
                    PRSettings.Save(false);
                    // RestartApplication(true) starts a new process and asks Windows Forms to
                    // exit; the rest of this method still runs in the current process.
                    RestartApplication(true);
                }
                catch (Exception)
                {
                }
            }
            
            // Each handler is removed before it is added, so repeated calls never subscribe twice.
            PlantProjectConfig.Configs.PlantToolsSettings.ConnectionSettingsChanged -= OnSettings_ConnectionSettingsChanged;
            PlantProjectConfig.Configs.PlantToolsSettings.ConnectionSettingsChanged += OnSettings_ConnectionSettingsChanged;
            PRSettings.AutoCADVersionChanged -= OnSettings_AutoCADVersionChanged;
            PRSettings.AutoCADVersionChanged += OnSettings_AutoCADVersionChanged;

            string version = string.Empty;

            // Maps each supported version to the folder name of its string tables; any other value
            // throws a PRException, which StartApplication reports as InvalidAppSettings.
            switch (_currentAutoCADVersion)
            {
                case AutoCADVersion.AC2026:
                    version = "2026";
                    break;

                case AutoCADVersion.AC2025:
                    version = "2025";
                    break;

                case AutoCADVersion.AC2024:
                    version = "2024";
                    break;

                case AutoCADVersion.AC2023:
                    version = "2023";
                    break;

                case AutoCADVersion.AC2022:
                    version = "2022";
                    break;

                case AutoCADVersion.AC2027:
                    version = "2027";
                    break;

                default:
                    throw new PRException("Unknown AutoCAD version: " + _currentAutoCADVersion.ToString());
            }

            if (!string.IsNullOrEmpty(version))
            {
                // The version folder under the general DLL path is registered as a module
                // directory and kept for new project managers.
                MainStringTablesPath = Path.Combine(Program.GeneralDllPath, version);
                Program.AddModulDirectory(MainStringTablesPath, 0);
            }

            // The installed definition is looked up for the current version with the German
            // language key; when none is found the four extra module directories are skipped.
            AutocadDefinition = Manager.AutocadPlantVersions[_currentAutoCADVersion, FenroNor.PlantToolResources.Language.German];
            if (Manager.AutocadDefinition != null)
            {
                // Registers the language folders and the install folders of both AutoCAD and Plant
                // as module directories.
                List<string> list = new List<string>();
                list.Add(AutocadDefinition.AcadLanguageLocation);
                list.Add(AutocadDefinition.PlantLanguageLocation);
                list.Add(AutocadDefinition.AcadLocation);
                list.Add(AutocadDefinition.PlantLocation);
                foreach (string item in list)
                {
                    Program.AddModulDirectory(item, 0);
                }
            }

            // Preload the PnPMsSqlEngine assembly from module directories
            foreach (string moduleDir in Program.ModuleDirectories)
            {
                // Loads PnPMsSQLEngine.dll from the first module directory where the file exists
                // and loads; a load failure moves on to the next directory, and if none works the
                // assembly stays unloaded.
                string dllPath = Path.Combine(moduleDir, "PnPMsSQLEngine.dll");
                if (File.Exists(dllPath))
                {
                    try
                    {
                        Assembly.LoadFrom(dllPath);
                        break; // Successfully loaded
                    }
                    catch (Exception)
                    {
                        // Try next directory
                    }
                }
            }

            Assembly fileManagerAssembly = Assembly.GetAssembly(this.GetType());
            // Path variables are initialized with the resolved version and definition before the
            // language is refreshed.
            PathVariablesUtilities.Initialize(_currentAutoCADVersion, AutocadDefinition, AutocadPlantVersions);

            PlantToolsCommon.LanguageManager.Instance.UpdateLanguage(false);

            // Project-specific event wiring needs the shared settings, which exist only with an
            // open project.
            if (Instance.IsCurrentProjectValid)
            {
                LoadProjectSettings();
            }
        }

        internal void LoadProjectSettings()
        {
            // Subscribes to the three report files location events, removing each handler first so
            // repeated calls do not double up; needs an open project, since PRSharedSettings is
            // null otherwise.
            PRSharedSettings.ReportFilesLocationTypeChangedEv -= OnSettings_ReportFilesLocationChanged;
            PRSharedSettings.ReportFilesLocationTypeChangedEv += OnSettings_ReportFilesLocationChanged;
            PRSharedSettings.ReportFilesCustomPathChangedEv -= OnSettings_ReportFilesCustomPathChanged;
            PRSharedSettings.ReportFilesCustomPathChangedEv += OnSettings_ReportFilesCustomPathChanged;
            PRSharedSettings.ReportFilesProjectPathChangedEv -= OnSettings_ReportFilesProjectPathChangedEv;
            PRSharedSettings.ReportFilesProjectPathChangedEv += OnSettings_ReportFilesProjectPathChangedEv;
        }

        
        public void RestartApplication(bool restartWithNoArgs)
        {
            // With restartWithNoArgs a new process is started from PlantReporter.exe, preferring a
            // copy in the parent of the running assembly's folder over the one beside it, and the
            // application is asked to exit. Otherwise Application.Restart is used, which restarts
            // with the original command line.
            if (restartWithNoArgs)
            {
                
                string folderPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                if (!string.IsNullOrEmpty(folderPath))
                {
                    string appName = "PlantReporter.exe";
                    string actualVersionRestartPath = Path.Combine(folderPath, appName);
                    string folderUp = Path.GetDirectoryName(folderPath);
                    if (!string.IsNullOrWhiteSpace(folderUp))
                    {
                        // Only the parent folder itself is searched, not its subfolders.
                        string[] foundFiles = Directory.GetFiles(folderUp, appName);

                        if (foundFiles.Length > 0)
                        {
                            actualVersionRestartPath = foundFiles.First();
                        }
                    }

                    Process.Start(actualVersionRestartPath);
                    System.Windows.Forms.Application.Exit();
                }

            }
            else
            {
                System.Windows.Forms.Application.Restart();
            }
        }

        public void RaiseProjectClose()
        {
            if (IsCurrentProjectValid)
            {
                // CurrentProjectClosing fires only when a project is loaded.
                Instance.CurrentProjectClosing?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Shows help view with default source.
        /// </summary>
        internal void ShowHelp()
        {
            ShowHelp(PlantToolsResources.ID_MENU_PlantReporterExe_HelpSource);
        }

        /// <summary>
        /// Shows help view.
        /// </summary>
        /// <param name="url">The help url.</param>
        internal void ShowHelp(string url)
        {
            try
            {
                // If the help viewer fails, the URL is handed to the shell; if that also fails the
                // error is ignored.
                PlantToolsCommon.HelpViewer.HelpViewer.ShowHelp(url);
            }
            catch (Exception)
            {
                try
                {
                    Process.Start(url);
                }
                catch (Exception)
                {
                }
            }
        }

        internal string GetRevisionsDatabaseFolderForAutocad()
        {
            // Both revisions folders derive from the first project's folder and need a loaded
            // project.
            return Path.Combine(CurrentProjectManagers[0].ProjectFolder, "ACPlantTools");
        }

        internal string GetRevisionsSettingsFolderForAutocad()
        {
            return Path.Combine(GetRevisionsDatabaseFolderForAutocad(), "PlantReporter");
        }

        #region PlantReporter startup project registry handling

        /// <summary>
        /// Gets the startup project full path.
        /// </summary>
        /// <returns>The full path to the startup project or an empty string.</returns>
        internal string GetStartupProject()
        {
            // Registry.GetValue returns null for a missing key, and the as-cast turns a non-string
            // value into null as well.
            return Registry.GetValue(Manager.RegKey, StartupProjectRegKey, null) as string;
        }

        /// <summary>
        /// Sets the startup project full path..
        /// </summary>
        /// <param name="value">The full path to the startup project.</param>
        internal void SetStartupProject(string value)
        {
            Registry.SetValue(Manager.RegKey, StartupProjectRegKey, value);
        }

        /// <summary>
        /// Gets the startup project group full path.
        /// </summary>
        /// <returns>The full path to the startup project group or an empty string.</returns>
        internal string GetStartupProjectGroup()
        {
            return Registry.GetValue(Manager.RegKey, StartupProjectGroupRegKey, null) as string;
        }

        /// <summary>
        /// Sets the startup project group full path..
        /// </summary>
        /// <param name="value">The full path to the startup project group.</param>
        internal void SetStartupProjectGroup(string value)
        {
            Registry.SetValue(Manager.RegKey, StartupProjectGroupRegKey, value);
        }

        #endregion PlantReporter startup project registry handling

        internal static void SetScriptPermission(ScriptPermissionManager instance)
        {
            // Writes the private static field globalInstance of ScriptPermissionManager by
            // reflection; when the field is not found, the null-conditional call does nothing.
            typeof(ScriptPermissionManager).GetField("globalInstance", BindingFlags.NonPublic | BindingFlags.Static)
                ?.SetValue(null, instance);
        }

        /// <summary>
        /// Checks whether the application starts for the first time.
        /// </summary>
        /// <returns>true, if it's the first start of the application.</returns>
        private bool CheckFirstStart()
        {
            _firstStart = false;

            // Registry.GetValue returns null for a missing key and the default 1 for a missing
            // value. A first start is therefore a missing key, a missing value, the value 1 or a
            // non-string value; the value is then written as 0 so the next call returns false.
            object val = Registry.GetValue(Manager.RegKey, Manager.RegFirstStart, "1");
            if (val != null)
            {
                string strVal = val as string;
                if (strVal == null || strVal == "1")
                {
                    _firstStart = true;
                }
            }
            else
            {
                _firstStart = true;
            }

            if (_firstStart)
            {
                Registry.SetValue(RegKey, RegFirstStart, 0, RegistryValueKind.String);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Validates that drawing selection exists when project contains drawings but nothing is selected.
        /// </summary>
        private void ValidateDrawingSelection()
        {
            // The check applies only when selected drawings are used; project data needs no
            // selection.
            if (UseProjectData) return;

            int projectDrawingsForPartsCount = 0;
            int projectSelectedDrawingsCount = 0;

            // With a project query the part type decides which drawings count; for example Piping
            // with 4 piping drawings and 0 selected throws, while a project with 0 piping drawings
            // passes.
            ProjectPartType projectPartsToReport = ResolveProjectQueryPartType();
            if (projectPartsToReport != ProjectPartType.Unknown)
            {
                foreach (ProjectManager projectManager in CurrentProjectManagers)
                {
                    projectDrawingsForPartsCount += projectPartsToReport == ProjectPartType.Piping
                        ? projectManager.GetPipingDrawings().Count()
                        : projectManager.GetPnIdDrawings().Count();
                    // Selected drawings are counted over all kinds, not only the part type being
                    // reported.
                    projectSelectedDrawingsCount += projectManager.SelectedDrawings.Count();
                }

                if (projectDrawingsForPartsCount > 0 && projectSelectedDrawingsCount == 0)
                {
                    throw new PRException(PlantToolsResources.Msg_SelectDrawings);
                }

                return;
            }

            // Otherwise the query type decides: PnID classes count PnID drawings, Plant3D classes
            // count piping drawings, drawing queries count both, and revision queries or a missing
            // query never throw.
            switch (CurrentReportConfiguration.Query?.QueryType)
            {
                case QueryType.PIDClasses:
                    foreach (ProjectManager projectManager in CurrentProjectManagers)
                    {
                        projectDrawingsForPartsCount += projectManager.GetPnIdDrawings().Count();
                        projectSelectedDrawingsCount += projectManager.SelectedDrawings.Count();
                    }

                    break;

                case QueryType.Plant3DClasses:
                    foreach (ProjectManager projectManager in CurrentProjectManagers)
                    {
                        projectDrawingsForPartsCount += projectManager.GetPipingDrawings().Count();
                        projectSelectedDrawingsCount += projectManager.SelectedDrawings.Count();
                    }

                    break;

                case QueryType.Drawings:
                    foreach (ProjectManager projectManager in CurrentProjectManagers)
                    {
                        projectDrawingsForPartsCount += projectManager.GetPnIdDrawings().Count() + projectManager.GetPipingDrawings().Count();
                        projectSelectedDrawingsCount += projectManager.SelectedDrawings.Count();
                    }

                    break;

                case QueryType.Revisions:
                default:
                    break;
            }

            if (projectDrawingsForPartsCount > 0 && projectSelectedDrawingsCount == 0)
            {
                throw new PRException(PlantToolsResources.Msg_SelectDrawings);
            }
        }

        #region EventHandlers

        private void OnSettings_ReportFilesProjectPathChangedEv(object sender, EventArgs e)
        {
            // A project path change matters only while the project location is active; otherwise
            // no event is raised.
            if (PRSharedSettings.PlantDataSettings.ReportFilesLocationType != PlantProjectConfig.Configs.PRSettings.Enums.LocationType.Project)
                return; // no change

            if (ReportFilesLocationChanged != null)
            {
                ReportFilesLocationChanged(this, EventArgs.Empty);
            }
        }

        private void OnSettings_AutoCADVersionChanged(object sender, EventArgs e)
        {
            // Only the flag is set; nothing is reloaded here.
            NeedsRestart = true;
        }

        private void OnSettings_ReportFilesLocationChanged(object sender, EventArgs e)
        {
            if (ReportFilesLocationChanged != null)
            {
                ReportFilesLocationChanged(this, EventArgs.Empty);
            }
        }

        private void OnSettings_ReportFilesCustomPathChanged(object sender, EventArgs e)
        {
            // A custom path change matters only while the custom location is active.
            if (PRSharedSettings.PlantDataSettings.ReportFilesLocationType != PlantProjectConfig.Configs.PRSettings.Enums.LocationType.Custom)
                return; // no change

            if (ReportFilesLocationChanged != null)
            {
                ReportFilesLocationChanged(this, EventArgs.Empty);
            }
        }

        private void OnSettings_ConnectionSettingsChanged(object sender, EventArgs e)
        {
            #region PT-735

            // Acts only when the shared settings mark a connection update as needed for this
            // application's key.
            if (!PlantProjectConfig.Configs.PlantToolsSettings.IsConnectionUpdateNeeded(ConnectionUpdateKey))
            {
                return;
            }

            if (LicenseManager != null)
            {
                // The license manager gets a clone of the connection settings, not the shared
                // object.
                LicenseManager.ConnectionSettings = (IConnectionSettings)SettingsManager.Instance.PlantToolsSettings.ConnectionSettings.Clone();
            }

            #endregion PT-735

            Log.Info("Connection settings updated");
        }

        /// <summary>
        /// PlantReporter network lost.
        /// </summary>
        private void OnLicenseMng_NetworkLicenseLost(object sender, EventArgs e)
        {
            // Warns the user, activates the license again and, if it is still invalid, shows an
            // error and lets the main window switch to its invalid-license state.
            string display = PlantToolsResources.Msg_NwLicenseLost_MainInstruction;
            string instruction = PlantToolsResources.Msg_NwLicenseLost_Content0;
            string message = PlantToolsResources.Msg_NwLicenseLost_Content1;
            string buttons = string.Join("|", new List<string> { instruction, message });
            GenericDialog.ShowWarning(GenericDialogId.ID_706, display, buttons);

            LicenseManager.Activate();
            if (!LicenseManager.IsLicenseValid)
            {
                display = PlantToolsResources.Msg_NoValidLicenseAppDisabled_MainInstruction;
                instruction = PlantToolsResources.Msg_NoValidLicenseAppDisabled_Content0;
                message = PlantToolsResources.Msg_NoValidLicenseAppDisabled_Content1;
                buttons = string.Join("|", new List<string> { instruction, message });

                GenericDialog.ShowError(GenericDialogId.ID_707, display, buttons);
                Log.Error(buttons);

                if (_mainForm != null)
                {
                    _mainForm.HandleInvalidLicense();
                }
            }
        }

        /// <summary>
        /// Processes <c>/VERSION</c>, <c>/REVISION</c> and <c>/COMPARE</c>. Without <c>/PRINT</c> the version/
        /// revision is only stored; with <c>/PRINT</c> plus <c>/VERSION</c> or <c>/REVISION</c> the report is printed
        /// afterwards using the just created data. With <c>/COMPARE</c> the stored snapshots are compared
        /// and the compare result is printed.
        /// </summary>
        private AppReturnCode HandleVersionRevisionArguments(CommandLineArguments cmdLineArgs, out DataTable createdQueryTable)
        {
            createdQueryTable = null;

            try
            {
                // Snapshots need the revision definition enabled in the shared settings; otherwise
                // the error names the action switch, such as /VERSION.
                if (PRSharedSettings == null || !PRSharedSettings.RevisionDefinitionEnabled)
                {
                    Log.Error("Version/revision handling is not activated for the project.");
                    return ReportVersionRevisionError(cmdLineArgs, string.Format(CultureInfo.CurrentCulture,
                        PlantToolsResources.Msg_InvalidCommandLineArgument, GetActionSwitchName(cmdLineArgs)));
                }

                // A compare id selects the compare action; otherwise a version or revision is
                // created.
                if (cmdLineArgs.CompareOldId != null)
                {
                    return CompareVersionsRevisionsFromArguments(cmdLineArgs);
                }

                return CreateVersionRevisionFromArguments(cmdLineArgs, out createdQueryTable);
            }
            catch (Exception exception)
            {
                // Any exception from either action is logged and mapped to
                // InvalidVersionRevisionArguments, with a dialog only without /QUIET.
                Log.Error("Command line version/revision action failed.", exception);
                if (!cmdLineArgs.Quiet)
                {
                    GenericDialog.ShowError(GenericDialogId.ID_1416, exception, PlantToolsResources.ErrorText);
                }

                return AppReturnCode.InvalidVersionRevisionArguments;
            }
        }

        /// <summary>
        /// Creates a version/revision from the command line. The number is either given
        /// or, with AUTO, calculated from the version/revision definition in the PlantReporter settings.
        /// The created version/revision is stored for the whole project.
        /// </summary>
        private AppReturnCode CreateVersionRevisionFromArguments(CommandLineArguments cmdLineArgs, out DataTable createdQueryTable)
        {
            createdQueryTable = null;

            // A non-null VersionNumber means /VERSION; otherwise RevisionNumber is set, since a
            // compare was handled before and an action is known to exist.
            bool makeVersion = cmdLineArgs.VersionNumber != null;
            RevisionTypes revisionType = makeVersion ? RevisionTypes.Version : RevisionTypes.Revision;
            // The requested number is trimmed first, so " 3 " is handled as 3.
            string requestedNumber = (makeVersion ? cmdLineArgs.VersionNumber : cmdLineArgs.RevisionNumber).Trim();
            string switchName = makeVersion ? "/VERSION" : "/REVISION";
            string reportName = CurrentReportConfiguration.Name;

            RevisionsHandler revisionsHandler = CreateRevisionsHandler();
            try
            {
                // get the existing numbers of this type
                List<string> existingNumbers = new List<string>();
                // Existing snapshots of the report are filtered to the same type, so a version and
                // a revision may share a number.
                foreach (Revision existing in revisionsHandler.GetRevisionsByGuid(reportName, null))
                {
                    if (existing.RevisionType == revisionType)
                    {
                        existingNumbers.Add(existing.Number);
                    }
                }

                // AUTO = the next free number is calculated from the version/revision definition
                string versionRevisionNumber = requestedNumber;
                // AUTO, in any case, asks for the next free number; it fails when the matching
                // version or revision definition is not configured.
                if (string.Equals(requestedNumber, "AUTO", StringComparison.OrdinalIgnoreCase))
                {
                    RevisionsSettings definitionSettings = PRSharedSettings.RevisionSettings;
                    bool definitionConfigured = makeVersion
                        ? definitionSettings?.VersionData != null
                        : definitionSettings?.RevisionData != null;
                    if (!definitionConfigured)
                    {
                        Log.Error(switchName + " " + requestedNumber +
                                  ": no version/revision definition is configured for the project - the next number cannot be calculated.");
                        return ReportVersionRevisionError(cmdLineArgs, string.Format(CultureInfo.CurrentCulture,
                            PlantToolsResources.Msg_InvalidCommandLineArgument, switchName + " " + requestedNumber));
                    }

                    // The next value is computed from the numbering mode, the existing numbers of
                    // this type and the configured length.
                    versionRevisionNumber = RevisionsFirstVersion.GetNextNumberingValue(
                        makeVersion ? definitionSettings.VersionData.VersionsNumberingMode : definitionSettings.RevisionData.RevisionsNumberingMode,
                        existingNumbers,
                        makeVersion ? definitionSettings.VersionData.VersionsLength : definitionSettings.RevisionData.RevisionsLength);
                }
                else if (existingNumbers.Contains(versionRevisionNumber))
                {
                    // An explicit number that already exists for this type is rejected; a number
                    // produced by AUTO is not checked again here.
                    Log.Error(string.Format("{0} <{1}> already exists for report <{2}>.", revisionType, versionRevisionNumber, reportName));
                    return ReportVersionRevisionError(cmdLineArgs, string.Format(CultureInfo.CurrentCulture,
                        PlantToolsResources.Msg_InvalidCommandLineArgument, switchName + " " + versionRevisionNumber));
                }

                // query the report data for the snapshot
                List<string> errList = null;
                // The snapshot stores the current configuration's query result; a null table, no
                // rows or no columns counts as no data and any query errors are logged.
                DataTable queryTable = GetQueryData(CurrentReportConfiguration.Query, ref errList);
                if (queryTable == null || queryTable.Rows.Count == 0 || queryTable.Columns.Count == 0)
                {
                    if (errList != null && errList.Count > 0)
                    {
                        Log.Error("Query errors: " + string.Join("; ", errList));
                    }

                    return ReportVersionRevisionError(cmdLineArgs, PlantToolsResources.Msg_NoData);
                }

                // create the version/revision snapshot
                Revision versionRevision = null;
                bool isStored;
                string failedUnitName;
                // Script permission is widened while the report is generated for the layout table
                // and set back to deny in the finally block.
                SetScriptPermission(Instance.PRSettings.GeneralSettings.AllowSqlScriptsInReports
                    ? new ScriptPermissionManager(ExecutionMode.Unrestricted)
                    : new ScriptPermissionManager(ExecutionMode.Deny));
                try
                {
                    XtraReport generatedReport = ReportingFacade.GetReportFromConfiguration(CurrentReportConfiguration);
                    // A project-wide snapshot is one unit without drawing guid, named with the
                    // project label, holding the query table and the layout table built from the
                    // report and the primary key columns.
                    versionRevision = new Revision(revisionType, versionRevisionNumber);
                    Revision.PopulateOldAndNewRevisionColumns(versionRevision, null, queryTable);

                    List<string> primaryKeyFields = FenroNor.PlantReporter.Revisions.ComparisonDataGenerator.GetAutocadPrimaryKeyColumns();
                    DataTable layoutTable = new LayoutTableGenerator(generatedReport, true, queryTable, primaryKeyFields).Generate();

                    List<RevisionCreationUnit> units = new List<RevisionCreationUnit>
                    {
                        new RevisionCreationUnit
                        {
                            Number = versionRevisionNumber,
                            PnPDrawingGuid = null,
                            Name = PlantToolsResources.Project,
                            QueryTable = queryTable,
                            LayoutTable = layoutTable
                        }
                    };

                    // StoreRevisionUnits names the failing unit when it can; without a name only
                    // the rollback message is shown.
                    isStored = StoreRevisionUnits(revisionsHandler, versionRevision, units, out failedUnitName);
                }
                finally
                {
                    SetScriptPermission(new ScriptPermissionManager(ExecutionMode.Deny));
                }

                if (!isStored)
                {
                    string rollbackResult = string.IsNullOrEmpty(failedUnitName)
                        ? PlantToolsResources.RevisionCreationRolledBack
                        : string.Join("|", new List<string>
                        {
                            string.Format(PlantToolsResources.RevisionCreationFailedMessage, failedUnitName),
                            PlantToolsResources.RevisionCreationRolledBack
                        });
                    Log.Error(string.Format("{0} <{1}> could not be created for report <{2}>.", revisionType, versionRevisionNumber, reportName));
                    return ReportVersionRevisionError(cmdLineArgs, rollbackResult);
                }

                Log.Info(string.Format("{0} <{1}> created for report <{2}>.", revisionType, versionRevisionNumber, reportName));

                // /PRINT: print the report with the just created version/revision.
                if (cmdLineArgs.PrintAfterCreate)
                {
                    // For /PRINT the report prints with the new snapshot as first revision and no
                    // second one.
                    CurrentReportConfiguration.Revision1 = new Revision(versionRevision);
                    CurrentReportConfiguration.Revision2 = null;

                    // For drawing revision output the queried data is only reused when it has a drawing guid column.
                    bool useQueryTableAsImportTable = CurrentReportConfiguration.OutputType != OutputType.OneReportPerDrawing
                        || ReportDataGenerator.HasDrawingGuidColumn(queryTable);
                    // The created table is reused for printing unless the output makes one report
                    // per drawing and the table lacks a drawing guid column; Print then runs the
                    // query again.
                    createdQueryTable = useQueryTableAsImportTable ? queryTable : null;

                    Log.Info(string.Format("{0}: printing report <{1}> with {2} <{3}>.",
                        "/PRINT", reportName, revisionType, versionRevisionNumber));
                }

                return AppReturnCode.Success;
            }
            finally
            {
                // The handler created for this action is disposed on every exit.
                revisionsHandler.Dispose();
            }
        }

        /// <summary>
        /// Stores version/revision units in a single batch; for collaboration projects the revisions database is
        /// checked out and in.
        /// </summary>
        private bool StoreRevisionUnits(RevisionsHandler revisionsHandler, Revision revision, List<RevisionCreationUnit> units, out string failedUnitName)
        {
            // Writes all units in one batch. In a collaboration project the database ACProject.db
            // must already be checked out by the current user or be checked out now; if another
            // user holds it, nothing is written and false is returned. After a successful write
            // CreateProjectFile and AddFileToServer are called for the database.
            failedUnitName = null;

            bool isCreated = false;
            string reportName = CurrentReportConfiguration.Name;

            bool collaborationProject = Utils.IsCollaborationProject(CurrentProjectManagers[0].ProjectFolder);
            if (collaborationProject && SettingsManager.Instance.CollaborationUtils != null)
            {
                ICollaborationUtils collaborationUtils = SettingsManager.Instance.CollaborationUtils;
                string checkedOutFile = null;

                try
                {
                    collaborationUtils.Start(_currentAutoCADVersion);

                    string projectDb = Path.Combine(GetRevisionsDatabaseFolderForAutocad(), "ACProject.db");

                    // Already checked out by the current user: the batch is written and uploaded
                    // but not checked in, because this method did not check it out.
                    if (collaborationUtils.IsFileCheckedOutByMe(projectDb))
                    {
                        revisionsHandler.LoadRevisionsDatabase();
                        isCreated = revisionsHandler.AddRevisionBatch(revision.RevisionType.Name(), reportName, units, out failedUnitName);
                        if (isCreated)
                        {
                            collaborationUtils.CreateProjectFile(projectDb);
                            collaborationUtils.AddFileToServer(projectDb, false);
                        }

                        return isCreated;
                    }

                    string checkedOutByUser = collaborationUtils.GetCheckedOutByUser(projectDb);
                    if (string.IsNullOrEmpty(checkedOutByUser))
                    {
                        collaborationUtils.CheckOut(projectDb);
                        checkedOutFile = projectDb; // from now on the db has to be checked in again

                        revisionsHandler.LoadRevisionsDatabase();
                        isCreated = revisionsHandler.AddRevisionBatch(revision.RevisionType.Name(), reportName, units, out failedUnitName);
                        if (isCreated)
                        {
                            collaborationUtils.CreateProjectFile(projectDb);
                            collaborationUtils.AddFileToServer(projectDb, false);
                        }

                        // The explicit check-in clears checkedOutFile so the finally block does
                        // not check in a second time.
                        collaborationUtils.CheckIn(projectDb);
                        checkedOutFile = null;

                        return isCreated;
                    }

                    Log.Error("ACProject.db is checked out by <" + checkedOutByUser + "> - the version/revision cannot be created.");
                }
                finally
                {
                    // checkedOutFile is still set only when writing or uploading threw after the
                    // check-out; the check-in is tried and its own failure logged.
                    if (!string.IsNullOrEmpty(checkedOutFile))
                    {
                        try
                        {
                            collaborationUtils.CheckIn(checkedOutFile);
                        }
                        catch (Exception ex)
                        {
                            Log.Error("<" + checkedOutFile + "> could not be checked in after a failed store. " + ex.Message, ex);
                        }
                    }

                    // The collaboration utilities are closed on every exit from this branch.
                    collaborationUtils.Close();
                }
            }
            else
            {
                // Without collaboration the batch is written directly and, on success, the
                // database file is passed to MiscUtils when it exists.
                isCreated = revisionsHandler.AddRevisionBatch(revision.RevisionType.Name(), reportName, units, out failedUnitName);
                if (isCreated)
                {
                    string projectDbInstrKey = Path.Combine(GetRevisionsDatabaseFolderForAutocad(), "ACProject.db");
                    if (File.Exists(projectDbInstrKey))
                    {
                        SettingsManager.Instance.MiscUtils?.AddFile(projectDbInstrKey);
                    }
                }
            }

            return isCreated;
        }

        /// <summary>
        /// Compares two stored version/revision snapshots and prints the compare result.
        /// Without a <c>/SHOW</c> filter the compare is skipped.
        /// </summary>
        private AppReturnCode CompareVersionsRevisionsFromArguments(CommandLineArguments cmdLineArgs)
        {
            string reportName = CurrentReportConfiguration.Name;

            // Without a /SHOW: filter there is nothing to compare.
            if (!cmdLineArgs.HasCompareShowFilter)
            {
                Log.Warn("No /SHOW: filter specified - compare skipped.");
                return AppReturnCode.Success;
            }

            RevisionTypes oldType;
            string oldNumber;
            // Both ids were validated in the argument constructor, so the parse results are used
            // without testing the return value.
            TryParseCompareId(cmdLineArgs.CompareOldId, out oldType, out oldNumber);
            RevisionTypes newType;
            string newNumber;
            TryParseCompareId(cmdLineArgs.CompareNewId, out newType, out newNumber);

            RevisionsHandler revisionsHandler = CreateRevisionsHandler();
            try
            {
                List<Revision> existingRevisions = revisionsHandler.GetRevisionsByGuid(reportName, null);
                // Snapshots are looked up by type and exact number among those of this report; a
                // missing one is reported with its original id.
                Revision oldRevision = FindRevisionByTypeAndNumber(existingRevisions, oldType, oldNumber);
                if (oldRevision == null)
                {
                    Log.Error("Snapshot <" + cmdLineArgs.CompareOldId + "> does not exist for report <" + reportName + ">.");
                    return ReportVersionRevisionError(cmdLineArgs, string.Format(CultureInfo.CurrentCulture,
                        PlantToolsResources.Msg_InvalidCommandLineArgument, "/COMPARE " + cmdLineArgs.CompareOldId));
                }

                Revision newRevision = FindRevisionByTypeAndNumber(existingRevisions, newType, newNumber);
                if (newRevision == null)
                {
                    Log.Error("Snapshot <" + cmdLineArgs.CompareNewId + "> does not exist for report <" + reportName + ">.");
                    return ReportVersionRevisionError(cmdLineArgs, string.Format(CultureInfo.CurrentCulture,
                        PlantToolsResources.Msg_InvalidCommandLineArgument, "/COMPARE " + cmdLineArgs.CompareNewId));
                }

                // The same type and number on both sides is rejected.
                if (oldRevision.RevisionType == newRevision.RevisionType && string.Equals(oldRevision.Number, newRevision.Number))
                {
                    Log.Error("Cannot compare the snapshot <" + cmdLineArgs.CompareOldId + "> with itself.");
                    return ReportVersionRevisionError(cmdLineArgs, string.Format(CultureInfo.CurrentCulture,
                        PlantToolsResources.Msg_InvalidCommandLineArgument, "/COMPARE " + cmdLineArgs.CompareOldId + " " + cmdLineArgs.CompareNewId));
                }

                // Both snapshots are read as source tables, then the old and new revision columns
                // are filled in each table for the compare.
                DataTable oldRevisionData = revisionsHandler.GetRevisionData(reportName, oldRevision.RevisionType, oldRevision.Number, ReportTableTypes.Source, null);
                DataTable newRevisionData = revisionsHandler.GetRevisionData(reportName, newRevision.RevisionType, newRevision.Number, ReportTableTypes.Source, null);

                // populate the old/new revision columns for the compare
                Revision.PopulateOldAndNewRevisionColumns(oldRevision, newRevision, oldRevisionData);
                Revision.PopulateOldAndNewRevisionColumns(oldRevision, newRevision, newRevisionData);

                // The model carries both tables, the compare settings from the command line and
                // both snapshots for the comparison generator.
                PrePrintModel prePrintModel = new PrePrintModel
                {
                    Compare = true,
                    OldTable = oldRevisionData,
                    NewTable = newRevisionData,
                    Settings = cmdLineArgs.CompareSettings,
                    Revision1 = oldRevision,
                    Revision2 = newRevision
                };

                // The configuration gets copies of both snapshots so the printed report can show
                // them.
                CurrentReportConfiguration.Revision1 = new Revision(oldRevision);
                CurrentReportConfiguration.Revision2 = new Revision(newRevision);

                // The export result is the same semicolon-separated file list as normal printing
                // and is shown the same way unless /QUIET.
                string exportResult = PrintComparisonData(prePrintModel, CurrentProjectManagers[0].ProjectFolder);
                Log.Info("Compared <" + cmdLineArgs.CompareOldId + "> with <" + cmdLineArgs.CompareNewId + "> for report <" + reportName + ">." +
                         (string.IsNullOrEmpty(exportResult) ? string.Empty : " Exported: <" + exportResult + ">"));

                if (!cmdLineArgs.Quiet && !string.IsNullOrEmpty(exportResult))
                {
                    string[] filePaths = exportResult.Split(';');
                    if (filePaths != null && filePaths.Length > 0)
                    {
                        ExportResultsForm form = new ExportResultsForm();
                        form.StartPosition = FormStartPosition.CenterParent;
                        form.Owner = _mainForm;
                        form.LookAndFeel.Assign(_mainForm.LookAndFeel);
                        form.SetFiles(filePaths);
                        form.ShowDialog();
                    }
                }

                return AppReturnCode.Success;
            }
            finally
            {
                revisionsHandler.Dispose();
            }
        }

        /// <summary>
        /// Prints the comparison data of the current report configuration.
        /// </summary>
        private string PrintComparisonData(PrePrintModel model, string projectFolder)
        {
            ReportConfiguration reportConfig = CurrentReportConfiguration;
            // Comparison rows are built from the configuration, the model and the project folder;
            // none means no data.
            List<FenroNor.PlantReporter.Revisions.ComparisonData> comparisonData = ComparisonDataGenerator.GetReportData(reportConfig, model, projectFolder);
            if (comparisonData == null || comparisonData.Count < 1)
            {
                throw new PRException(PlantToolsResources.Msg_NoData);
            }

            RevisionsSettings revisionSettings = PRSharedSettings.RevisionSettings;
            // Colors come from the revision settings' status colors only when /COLORS was given
            // and those settings exist; otherwise every cell and row color is transparent.
            bool useSettingsColors = model.Settings.UseColors && revisionSettings?.SettingsColors != null;
            Color colorNewValueCell = useSettingsColors ? Color.FromArgb(revisionSettings.SettingsColors.Status011Color) : Color.Transparent;
            Color colorOldValueCell = useSettingsColors ? Color.FromArgb(revisionSettings.SettingsColors.Status012Color) : Color.Transparent;
            Color colorDeleteRow = useSettingsColors ? Color.FromArgb(revisionSettings.SettingsColors.Status013Color) : Color.Transparent;
            Color colorAddRow = useSettingsColors ? Color.FromArgb(revisionSettings.SettingsColors.Status014Color) : Color.Transparent;
            Color colorUnchangedRow = useSettingsColors ? Color.FromArgb(revisionSettings.SettingsColors.Status015Color) : Color.Transparent;

            FormattingOptions valueSettings = new FormattingOptions(
                model.Settings.GetShowValueParameters(),
                model.Settings.CompareMode,
                colorNewValueCell,
                colorOldValueCell,
                colorDeleteRow,
                colorAddRow,
                colorUnchangedRow,
                model.Settings.FieldsSelectionMode);

            List<string> primaryKeyFields = ComparisonDataGenerator.GetAutocadPrimaryKeyColumns();

            // The facade is built with a collection holding one empty ReportData; the printed rows
            // are the comparison data passed to PrintComparison.
            Collection<ReportData> dummyQueryData = new Collection<ReportData>();
            dummyQueryData.Add(new ReportData());
            using (ReportingFacade reportFacade = new ReportingFacade(dummyQueryData, reportConfig))
            {
                return reportFacade.PrintComparison(comparisonData, primaryKeyFields, valueSettings);
            }
        }

        /// <summary>
        /// Creates a revisions handler for the current report configuration.
        /// </summary>
        private RevisionsHandler CreateRevisionsHandler()
        {
            // A new handler with the same folders and credentials as the cached RevisionsHandler;
            // the caller owns and disposes it.
            string projectFolder = CurrentProjectManagers[0].ProjectFolder;
            string user = CurrentProjectManagers[0].User;
            string password = CurrentProjectManagers[0].Password;

            return new RevisionsHandler(
                GetRevisionsDatabaseFolderForAutocad(),
                GetRevisionsSettingsFolderForAutocad(),
                projectFolder,
                user,
                password);
        }

        /// <summary>
        /// Shows the version/revision error (unless /QUIET) and returns the version/revision error code.
        /// </summary>
        private AppReturnCode ReportVersionRevisionError(CommandLineArguments cmdLineArgs, string content)
        {
            // Always logs, shows the dialog only without /QUIET, and returns
            // InvalidVersionRevisionArguments.
            Log.Error(content);
            if (!cmdLineArgs.Quiet)
            {
                GenericDialog.ShowError(GenericDialogId.ID_1415, PlantToolsResources.ErrorText, content);
            }

            return AppReturnCode.InvalidVersionRevisionArguments;
        }

        /// <summary>
        /// Splits a compare id (type switch character followed by the number) into its revision type and number.
        /// </summary>
        private static bool TryParseCompareId(string compareId, out RevisionTypes revisionType, out string number)
        {
            revisionType = RevisionTypes.Version;
            number = null;

            // Needs at least two characters: the first, upper-cased, is mapped to a type by
            // GetRevisionType and the rest is the number, so r12 gives the type for R and number
            // 12. A first character the mapper rejects returns false.
            if (string.IsNullOrEmpty(compareId) || compareId.Length < 2)
            {
                return false;
            }

            try
            {
                revisionType = RevisonTypesExtension.GetRevisionType(compareId.Substring(0, 1).ToUpperInvariant());
            }
            catch (Exception)
            {
                return false;
            }

            number = compareId.Substring(1);
            return true;
        }

        /// <summary>
        /// Finds a stored version/revision/stage snapshot by its type and number.
        /// </summary>
        private static Revision FindRevisionByTypeAndNumber(List<Revision> revisions, RevisionTypes revisionType, string number)
        {
            // Linear search; numbers are compared ordinally and case-sensitively, and the first
            // match wins.
            foreach (Revision revision in revisions)
            {
                if (revision.RevisionType == revisionType && string.Equals(revision.Number, number))
                {
                    return revision;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the name of the version/revision action switch used on the command line (for logs and messages).
        /// </summary>
        private static string GetActionSwitchName(CommandLineArguments cmdLineArgs)
        {
            // Checked in the same order as ValidateVersionRevisionArguments lists the actions; the
            // compare switch is the fallback.
            if (cmdLineArgs.VersionNumber != null)
            {
                return "/VERSION";
            }

            if (cmdLineArgs.RevisionNumber != null)
            {
                return "/REVISION";
            }

            return "/COMPARE";
        }
        #endregion

        #endregion Methods

        #region nested type

        /// <summary>
        /// Command line arguments.
        /// </summary>
        public class CommandLineArguments
        {
            /// <summary>
            /// The given /COMPARE sub-option switches.
            /// </summary>
            private readonly HashSet<string> _compareSubOptionSwitches = new HashSet<string>();

            internal CommandLineArguments(string[] args)
            {
                // Parses switches case-insensitively in one pass. Value switches consume the next
                // argument; /VERSION, /REVISION and /COMPARE consume it only when it does not
                // start with a slash. Afterwards the project and start rules and the
                // version/revision rules are checked, and each failure throws an ArgumentException
                // or a VersionRevisionArgumentException.
                if (args == null || args.Length == 0)
                {
                    throw new ArgumentException(FenroNor.PlantToolResources.Resources.PlantToolsResources.NullOrEmptyParameter, "args");
                }

                // All arguments are logged one per line at debug level.
                Log.Debug("\n" + String.Join("\n", args));

                // Compare defaults are no show filter, no value line break and no colors; later
                // switches add to these.
                CompareSettings = new PrePrintSettings();
                CompareSettings.CompareMode = CompareMode.None;
                CompareSettings.ValuesLineBreak = false;
                CompareSettings.UseColors = false;

                bool hasStartArgument = false;

                for (int i = 0; i < args.Length; i++)
                {
                    string currentArg = args[i];

                    switch (currentArg.ToUpper())
                    {
                        case "/PROJECT":
                            // A trailing /PROJECT with nothing after it is ignored; an empty
                            // following argument is an error.
                            if (i + 1 < args.Length)
                            {
                                string nextArg = args[i + 1];
                                if (!string.IsNullOrEmpty(nextArg))
                                {
                                    ProjectFileName = nextArg;
                                }
                                else
                                {
                                    throw new ArgumentException(string.Format(PlantToolsResources.Msg_InvalidCommandLineArgument, "/PROJECT"));
                                }

                                i++;
                            }

                            break;

                        case "/DWG":
                            if (i + 1 < args.Length)
                            {
                                string drawingValue = args[i + 1];
                                if (!string.IsNullOrEmpty(drawingValue))
                                {
                                    // Surrounding quotes are removed before splitting on commas,
                                    // so "A,B" gives A and B; an empty value leaves Drawings null
                                    // but still consumes the argument.
                                    if (drawingValue.Length > 1 &&
                                        drawingValue.StartsWith("\"") &&
                                        drawingValue.EndsWith("\""))
                                    {
                                        drawingValue = drawingValue.Substring(1, drawingValue.Length - 2);
                                    }
                                    Drawings = drawingValue.Split(',');
                                }

                                i++;
                            }

                            break;

                        case "/FOLDER":
                            if (i + 1 < args.Length)
                            {
                                string folderValue = args[i + 1];
                                if (!string.IsNullOrEmpty(folderValue))
                                {
                                    // Same quoting and comma rule as /DWG, producing Folders.
                                    if (folderValue.Length > 1 &&
                                        folderValue.StartsWith("\"") &&
                                        folderValue.EndsWith("\""))
                                    {
                                        folderValue = folderValue.Substring(1, folderValue.Length - 2);
                                    }
                                    Folders = folderValue.Split(',');
                                }

                                i++;
                            }

                            break;

                        case "/CONFIG":
                            if (i + 1 < args.Length)
                            {
                                string nextArg = args[i + 1];
                                if (!string.IsNullOrEmpty(nextArg))
                                {
                                    ReportConfigurationName = nextArg;
                                }
                                else
                                {
                                    throw new ArgumentException(string.Format(PlantToolsResources.Msg_InvalidCommandLineArgument, "/CONFIG"));
                                }

                                i++;
                            }

                            break;

                        case "/HIDDEN":
                            // /HIDDEN makes /PROJECT and /CONFIG mandatory, checked after the
                            // loop.
                            ShowUI = false;
                            break;

                        case "/PREVIEW":
                            Preview = true;
                            break;

                        case "/QUIET":
                            Quiet = true;
                            break;

                        case "/PREVACADVERSION":
                            if (i + 1 < args.Length)
                            {
                                string acadVersion = args[i + 1];
                                if (!string.IsNullOrEmpty(acadVersion))
                                {
                                    PrevAcadVersion = acadVersion;
                                    // A version change switch alone allows a start without
                                    // /PROJECT.
                                    hasStartArgument = true;
                                }
                                else
                                {
                                    throw new ArgumentException(string.Format(PlantToolsResources.Msg_InvalidCommandLineArgument, "/PREVACADVERSION"));
                                }

                                i++;
                            }

                            break;

                        case "/NEWACADVERSION":
                            if (i + 1 < args.Length)
                            {
                                string acadVersion = args[i + 1];
                                if (!string.IsNullOrEmpty(acadVersion))
                                {
                                    NewAcadVersion = acadVersion;
                                    hasStartArgument = true;
                                }
                                else
                                {
                                    throw new ArgumentException(string.Format(PlantToolsResources.Msg_InvalidCommandLineArgument, "/NEWACADVERSION"));
                                }

                                i++;
                            }

                            break;

                        case "/VERSION":
                            // The version number or AUTO follows.
                            VersionNumber = string.Empty;
                            // Set to empty first, so /VERSION followed by another switch or at the
                            // end still counts as an action and then fails validation for its
                            // missing value.
                            if (i + 1 < args.Length && !IsSwitchArgument(args[i + 1]))
                            {
                                VersionNumber = args[i + 1];
                                i++;
                            }

                            break;

                        case "/REVISION":
                            // The revision number or AUTO follows.
                            RevisionNumber = string.Empty;
                            // Same rule as /VERSION: an empty value marks the action and fails
                            // validation later.
                            if (i + 1 < args.Length && !IsSwitchArgument(args[i + 1]))
                            {
                                RevisionNumber = args[i + 1];
                                i++;
                            }

                            break;

                        case "/PRINT":
                            // Print the report right after the version/revision creation with the just created data
                            // (see HandleVersionRevisionArguments).
                            PrintAfterCreate = true;
                            break;

                        case "/COMPARE":
                            // The two stored versions/revisions to compare. The compare result is printed
                            // when /SHOW: is given - otherwise the compare is skipped.
                            CompareOldId = string.Empty;
                            CompareNewId = string.Empty;
                            // Both ids are optional while parsing; a missing one stays empty and
                            // fails validation, so /COMPARE A1 /SHOW:CHANGES gives old id A1 and
                            // an empty new id.
                            if (i + 1 < args.Length && !IsSwitchArgument(args[i + 1]))
                            {
                                CompareOldId = args[i + 1];
                                i++;
                                if (i + 1 < args.Length && !IsSwitchArgument(args[i + 1]))
                                {
                                    CompareNewId = args[i + 1];
                                    i++;
                                }
                            }

                            break;

                        // /COMPARE sub-options (all optional)
                        case "/SHOW:NOCHANGES":
                            // Show filters combine as flags: /SHOW:CHANGES with /SHOW:ADDITIONS
                            // gives Changes | Additions.
                            CompareSettings.CompareMode |= CompareMode.NoChanges;
                            HasCompareShowFilter = true;
                            _compareSubOptionSwitches.Add("/SHOW:NOCHANGES");
                            break;

                        case "/SHOW:CHANGES":
                            CompareSettings.CompareMode |= CompareMode.Changes;
                            HasCompareShowFilter = true;
                            _compareSubOptionSwitches.Add("/SHOW:CHANGES");
                            break;

                        case "/SHOW:ADDITIONS":
                            CompareSettings.CompareMode |= CompareMode.Additions;
                            HasCompareShowFilter = true;
                            _compareSubOptionSwitches.Add("/SHOW:ADDITIONS");
                            break;

                        case "/SHOW:DELETIONS":
                            CompareSettings.CompareMode |= CompareMode.Deletions;
                            HasCompareShowFilter = true;
                            _compareSubOptionSwitches.Add("/SHOW:DELETIONS");
                            break;

                        case "/FIELDS:REPORT":
                            // For the fields and values switches the last one given wins.
                            CompareSettings.FieldsSelectionMode = FieldsSelectionModes.FieldsInReport;
                            _compareSubOptionSwitches.Add("/FIELDS:REPORT");
                            break;

                        case "/FIELDS:QUERY":
                            CompareSettings.FieldsSelectionMode = FieldsSelectionModes.FieldsInQuery;
                            _compareSubOptionSwitches.Add("/FIELDS:QUERY");
                            break;

                        case "/VALUES:OLDANDNEW":
                            CompareSettings.ValuesShowMode = ValuesShowModes.ShowOldAndNew;
                            _compareSubOptionSwitches.Add("/VALUES:OLDANDNEW");
                            break;

                        case "/VALUES:NEWONLY":
                            CompareSettings.ValuesShowMode = ValuesShowModes.ShowOnlyNew;
                            _compareSubOptionSwitches.Add("/VALUES:NEWONLY");
                            break;

                        case "/VALUES:OLDONLY":
                            CompareSettings.ValuesShowMode = ValuesShowModes.ShowOnlyOld;
                            _compareSubOptionSwitches.Add("/VALUES:OLDONLY");
                            break;

                        case "/COLORS":
                            CompareSettings.UseColors = true;
                            _compareSubOptionSwitches.Add("/COLORS");
                            break;

                        default:
                            // /DELIMITER, /PREFIXNEW, /PREFIXOLD, /SUFFIXNEW and /SUFFIXOLD all take their value as a
                            // connected string - "/DELIMITER:LINEBREAK" stays a line break. Other (unknown) arguments
                            // are rejected.
                            if (!TryParseCompareSubOption(currentArg))
                            {
                                // Anything not matched here or by TryParseCompareSubOption,
                                // including a stray value without a switch before it, is rejected.
                                throw new ArgumentException(string.Format(PlantToolsResources.Msg_InvalidCommandLineArgument, currentArg));
                            }

                            break;
                    }
                }

                // Without /PROJECT only a /PREVACADVERSION or /NEWACADVERSION start is allowed.
                if (string.IsNullOrEmpty(ProjectFileName) && !hasStartArgument)
                {
                    throw new ArgumentException(FenroNor.PlantToolResources.Resources.PlantToolsResources.NullOrEmptyParameter, "args");
                }

                // Hidden runs need both a project and a report configuration.
                if (!ShowUI)
                {
                    if (string.IsNullOrEmpty(ProjectFileName) || string.IsNullOrEmpty(ReportConfigurationName))
                    {
                        throw new ArgumentException(FenroNor.PlantToolResources.Resources.PlantToolsResources.NullOrEmptyParameter, "args");
                    }
                }

                // Version/revision rules are checked last, after the basic rules passed.
                ValidateVersionRevisionArguments();
            }

            /// <summary>
            /// Defaults to true; only /HIDDEN sets it to false.
            /// </summary>
            internal bool ShowUI { get; } = true;

            internal bool Preview { get; }

            internal bool Quiet { get; }

            internal string ProjectFileName { get; }

            internal string[] Drawings { get; }

            internal string[] Folders { get; }

            internal string ReportConfigurationName { get; }

            internal string PrevAcadVersion { get; }

            internal string NewAcadVersion { get; }

            /// <summary>
            /// /VERSION (<c>null</c> = not used).
            /// </summary>
            internal string VersionNumber { get; }

            /// <summary>
            /// /REVISION (<c>null</c> = not used).
            /// </summary>
            internal string RevisionNumber { get; }

            /// <summary>
            /// /COMPARE first version/revision/stage id (type switch character followed by the number).
            /// </summary>
            internal string CompareOldId { get; }

            /// <summary>
            /// Second /COMPARE id; empty when not given and null when /COMPARE is absent.
            /// </summary>
            internal string CompareNewId { get; }

            /// <summary>
            /// Compare settings for /COMPARE (carries CompareMode, FieldsSelectionMode, ValuesShowMode, delimiters and colors).
            /// </summary>
            internal PrePrintSettings CompareSettings { get; }

            /// <summary>
            /// <c>true</c> when a /SHOW: filter is given for /COMPARE, so the compare result is printed.
            /// Otherwise the compare is skipped.
            /// </summary>
            internal bool HasCompareShowFilter { get; }

            /// <summary>
            /// /PRINT: the report is printed after /VERSION or /REVISION (see HandleVersionRevisionArguments).
            /// </summary>
            internal bool PrintAfterCreate { get; }

            /// <summary>
            /// <c>true</c> when a version/revision/compare command line switch is given (only processed with <c>/HIDDEN</c>).
            /// </summary>
            internal bool IsVersionRevisionAction => VersionNumber != null || RevisionNumber != null || CompareOldId != null;

            private static bool IsSwitchArgument(string currentArg)
            {
                // Any argument starting with a slash counts as a switch, so a value such as /1
                // cannot follow a switch that takes an optional value.
                return !string.IsNullOrEmpty(currentArg) && currentArg.StartsWith("/", StringComparison.Ordinal);
            }

            /// <summary>
            /// Parses the /COMPARE sub-options /DELIMITER:, /PREFIXNEW:, /PREFIXOLD:, /SUFFIXNEW: and /SUFFIXOLD:
            /// (all optional, value as a connected string).
            /// </summary>
            /// <returns><c>true</c> when the argument was one of those sub-options.</returns>
            private bool TryParseCompareSubOption(string currentArg)
            {
                // Matches the prefixes without case and keeps the rest as the value with its case;
                // /delimiter:; sets the delimiter to ';', while /DELIMITER:LINEBREAK switches to
                // line breaks instead of a delimiter.
                if (string.IsNullOrEmpty(currentArg))
                {
                    return false;
                }

                if (currentArg.StartsWith("/DELIMITER:", StringComparison.OrdinalIgnoreCase))
                {
                    string delimiterValue = currentArg.Substring("/DELIMITER:".Length);
                    if (string.Equals(delimiterValue, "LINEBREAK", StringComparison.OrdinalIgnoreCase))
                    {
                        CompareSettings.ValuesLineBreak = true;
                    }
                    else
                    {
                        CompareSettings.ValuesLineBreak = false;
                        CompareSettings.ValuesDelimiter = delimiterValue;
                    }

                    // The prefix, not the whole argument, is recorded for the warning about
                    // sub-options given without /COMPARE.
                    _compareSubOptionSwitches.Add("/DELIMITER:");
                    return true;
                }

                if (currentArg.StartsWith("/PREFIXNEW:", StringComparison.OrdinalIgnoreCase))
                {
                    CompareSettings.PrefixNewValue = currentArg.Substring("/PREFIXNEW:".Length);
                    _compareSubOptionSwitches.Add("/PREFIXNEW:");
                    return true;
                }

                if (currentArg.StartsWith("/PREFIXOLD:", StringComparison.OrdinalIgnoreCase))
                {
                    CompareSettings.PrefixOldValue = currentArg.Substring("/PREFIXOLD:".Length);
                    _compareSubOptionSwitches.Add("/PREFIXOLD:");
                    return true;
                }

                if (currentArg.StartsWith("/SUFFIXNEW:", StringComparison.OrdinalIgnoreCase))
                {
                    CompareSettings.SuffixNewValue = currentArg.Substring("/SUFFIXNEW:".Length);
                    _compareSubOptionSwitches.Add("/SUFFIXNEW:");
                    return true;
                }

                if (currentArg.StartsWith("/SUFFIXOLD:", StringComparison.OrdinalIgnoreCase))
                {
                    CompareSettings.SuffixOldValue = currentArg.Substring("/SUFFIXOLD:".Length);
                    _compareSubOptionSwitches.Add("/SUFFIXOLD:");
                    return true;
                }

                return false;
            }

            /// <summary>
            /// Validates the version/revision command line switches: at most one action
            /// (/VERSION, /REVISION, /COMPARE or /PREVIEW), a value for /VERSION and /REVISION and
            /// detectable version/revision/stage ids for /COMPARE. Sub-options that are only valid
            /// together with /COMPARE produce a warning when given without it (/PRINT is only valid with
            /// /VERSION or /REVISION).
            /// </summary>
            /// <exception cref="VersionRevisionArgumentException">An argument combination is not supported.</exception>
            private void ValidateVersionRevisionArguments()
            {
                // Collects the action switches; more than one, such as /VERSION with /PREVIEW, is
                // an error naming all of them.
                List<string> actions = new List<string>();
                if (VersionNumber != null)
                {
                    actions.Add("/VERSION");
                }

                if (RevisionNumber != null)
                {
                    actions.Add("/REVISION");
                }

                if (CompareOldId != null)
                {
                    actions.Add("/COMPARE");
                }

                if (Preview)
                {
                    actions.Add("/PREVIEW");
                }

                if (actions.Count > 1)
                {
                    ThrowVersionRevisionArgumentError(string.Join(" ", actions));
                }

                // /VERSION and /REVISION need a value, /COMPARE needs both ids.
                if (VersionNumber != null && VersionNumber.Length == 0)
                {
                    ThrowVersionRevisionArgumentError("/VERSION");
                }

                if (RevisionNumber != null && RevisionNumber.Length == 0)
                {
                    ThrowVersionRevisionArgumentError("/REVISION");
                }

                if (CompareOldId != null)
                {
                    // CompareNewId is set to empty together with CompareOldId, so it is never null
                    // here.
                    if (CompareOldId.Length == 0 || CompareNewId.Length == 0)
                    {
                        ThrowVersionRevisionArgumentError("/COMPARE");
                    }
                }

                // the type of a /COMPARE id is derived from its leading switch character.
                if (CompareOldId != null)
                {
                    RevisionTypes revisionType;
                    string compareNumber;
                    // Both ids must split into a type and a number; an id of one character fails.
                    if (!TryParseCompareId(CompareOldId, out revisionType, out compareNumber))
                    {
                        ThrowVersionRevisionArgumentError("/COMPARE " + CompareOldId);
                    }

                    if (!TryParseCompareId(CompareNewId, out revisionType, out compareNumber))
                    {
                        ThrowVersionRevisionArgumentError("/COMPARE " + CompareNewId);
                    }
                }
                else if (_compareSubOptionSwitches.Count > 0)
                {
                    // Sub-options without /COMPARE are only warned about and have no effect.
                    foreach (string compareOnlySwitch in _compareSubOptionSwitches)
                    {
                        Log.Warn(compareOnlySwitch + " is only valid with /COMPARE and will be ignored.");
                    }
                }

                // /PRINT is only valid with /VERSION or /REVISION.
                if (PrintAfterCreate && VersionNumber == null && RevisionNumber == null)
                {
                    // /PRINT without /VERSION or /REVISION is warned about and has no effect.
                    Log.Warn("/PRINT is only valid with /VERSION or /REVISION and will be ignored.");
                }
            }

            private void ThrowVersionRevisionArgumentError(string invalidArgument)
            {
                // Logs the message, shows it unless /QUIET, and always throws, so a call never
                // returns.
                string message = string.Format(CultureInfo.CurrentCulture,
                    PlantToolsResources.Msg_InvalidCommandLineArgument, invalidArgument);
                Log.Error(message);

                if (!Quiet)
                {
                    GenericDialog.ShowError(GenericDialogId.ID_1414, PlantToolsResources.ErrorText, message);
                }

                throw new VersionRevisionArgumentException(message);
            }
        }

        /// <summary>
        /// Thrown when the version/revision/compare command line arguments cannot be used together - mapped to
        /// <see cref="AppReturnCode.InvalidVersionRevisionArguments"/> by the start up.
        /// </summary>
        internal class VersionRevisionArgumentException : ArgumentException
        {
            /// <summary>
            /// Derives from ArgumentException, which is why StartApplication catches it before its
            /// general ArgumentException handler.
            /// </summary>
            internal VersionRevisionArgumentException(string message)
                : base(message)
            {
            }
        }

        /// <summary>
        /// The user's decision for legacy report files that already exist in the target location.
        /// </summary>
        private enum LegacyDuplicateAction
        {
            /// <summary>
            /// Values match the task button indexes of the duplicate dialog, with -1 for a
            /// cancelled dialog.
            /// </summary>
            Override = 0,
            RenameAndCopy = 1,
            IgnoreDuplicates = 2,
            /// <summary>
            /// DontCopy has no case in CopyLegacyReportSet and falls to the default branch, which
            /// copies nothing.
            /// </summary>
            DontCopy = 3,
            Cancel = -1,
        }

        #endregion nested type
    }
}
