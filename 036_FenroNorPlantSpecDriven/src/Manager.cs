/*
 * Coordinates one AutoCAD Plant add-in module: it brands dialogs and logging, registers UI skins
 * and the ribbon, and gates every feature on a license check. A lazily built license manager
 * decides validity, and EnableAllFunctionality then either wires Plant project events and loads a
 * ProjectManager for the open project, or closes it, hides the palette and vetoes the module's
 * commands. Startup must run Initialize, which calls BaseInit, LoadSettings and then the
 * non-silent license check, in that order. Two palette sets and their tree and inconsistency
 * controls live in static fields shared by all callers, and each palette keeps its visibility
 * across workspace switches.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Windows;
using Autodesk.ProcessPower.PlantInstance;
using DevExpress.XtraSplashScreen;
using log4net;
using FenroNor.AcPlant;
using FenroNor.AcPlant.AcadRibbon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon.Cloud;
using FenroNor.PlantToolsCommon.HelpViewer;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectCollaboration;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.PSDSettings;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolsCommon;
using FenroNor.PluginUtils;
using FenroNor.PluginUtils.Calculations;
using FenroNor.Swp;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ProgressDialog = FenroNor.DevExpressUtils.ProgressDialog;

namespace FenroNor.PlantSpecDriven
{
    /// <summary>
    /// One shared instance is exposed through Instance, while palettes, the tree controller, the
    /// context menu handler and the app config sit in static fields, so every caller sees the same
    /// UI state.
    /// </summary>
    internal sealed class Manager
    {
        #region Fields
        /// <summary>
        /// Resolved beside the executing assembly by AssembleAppConfigFilePath and read once by the
        /// AppConfig property.
        /// </summary>
        private const string ConfigFileName = "PlantSpecDriven.config.xml";
        /// <summary>
        /// Used as the palette title, as its single tab name, and as the key passed to
        /// IsConnectionUpdateNeeded.
        /// </summary>
        private const string PanelTitle = "PlantSpecDriven";
        /// <summary>
        /// Filled on the first AppConfig access and never reloaded afterwards.
        /// </summary>
        private static AppConfig _appConfig;
        private LicenseManager _licenseManager;
        /// <summary>
        /// Set in the getter's finally block even when construction throws, so license loading is
        /// attempted only once and a failed attempt leaves LicenseManager null for the rest of the
        /// session.
        /// </summary>
        private bool _licenseLoaded;
        /// <summary>
        /// Keeps the SwpException from a failed license load so IsValidLicense can show it on a
        /// non-silent check and LicenseError can expose it.
        /// </summary>
        private SwpException _licenseException;
        private bool _isFirstMainFormShow = true;
        /// <summary>
        /// Records the result of the latest IsValidLicense call; VetoCommandIfInList passes it on
        /// when asking for the command list. It starts as true until the first check runs.
        /// </summary>
        private bool _lastIsValidLicense = true;
        /// <summary>
        /// Created once by CreateContextMenu and never reset in this class, so it outlives project
        /// switches.
        /// </summary>
        private static AcadContextMenuHandler _acadContextMenuHandler;
        private static FenroNor.PlantSpecDriven.Tree.TreeController _treeController;
        private static PaletteSet _psdPalette;
        private static PaletteSet _inconsistenciesPalette;
        private static InconsistenciesUserControl _inconsistenciesUserControl;
        /// <summary>
        /// Built by the static initializer, so the singleton exists before any static palette
        /// method calls Instance.
        /// </summary>
        internal static Manager Instance { get; } = new Manager();
        private AssemblyName _assemblyDef;
        #endregion

        #region Events
        /// <summary>
        /// Raised with the PSD palette as sender when it is shown or hidden through this class,
        /// when its palette state changes, and by HidePalette even when nothing changed.
        /// </summary>
        public static event VisibilityStateEventHandler PsdPaletteVisibilityStateChanged;
        /// <summary>
        /// Raised only through RaisePSDPaletteEnabledChangedEvent, with the PSD palette (possibly
        /// null) as sender.
        /// </summary>
        public static event EnabledStateEventHandler PsdPaletteEnabledStateChanged;
        #endregion

        #region Properties

        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Built from the localized application name plus "_PLG"; for an application name "X" the
        /// key is "X_PLG". The LicenseManager getter clears this key's update flag.
        /// </summary>
        internal static string ConnectionUpdateKey => $"{PlantToolsResources.ApplicationPSD_Name}_PLG";

        /// <summary>
        /// Raised after a ProjectManager has been created or the current one disposed;
        /// CurrentProjectChanging is raised just before either step.
        /// </summary>
        internal event EventHandler CurrentProjectChanged;
        internal event EventHandler CurrentProjectChanging;
        internal event EventHandler PSDPaletteVisibilityChanged;

        /// <summary>
        /// Reads the executing assembly's name once and caches it; AssemblyName and AssemblyVersion
        /// both come from this cached value.
        /// </summary>
        internal AssemblyName AssemblyDef
        {
            get
            {
                if (_assemblyDef == null)
                {
                    _assemblyDef = System.Reflection.Assembly.GetExecutingAssembly().GetName();
                }
                return _assemblyDef;
            }
        }

        /// <summary>
        /// Passed to LicenseManager as the product key, so it follows the localized application
        /// name.
        /// </summary>
        internal string AssemblyKey => $"{PlantToolsResources.ApplicationPSD_Name}";

        internal string AssemblyName => AssemblyDef.Name;

        internal Version AssemblyVersion => AssemblyDef.Version;

        /// <summary>
        /// Created on first access; CloseProject nulls the field so the next project gets a fresh
        /// controller and view.
        /// </summary>
        internal FenroNor.PlantSpecDriven.Tree.TreeController TreeController => _treeController ?? (_treeController = new FenroNor.PlantSpecDriven.Tree.TreeController());
        
        /// <summary>
        /// Created once and reused, so a recreated inconsistencies palette keeps the same control
        /// and its stored sorting and filter.
        /// </summary>
        internal static InconsistenciesUserControl InconsistenciesUserControl => _inconsistenciesUserControl ?? (_inconsistenciesUserControl = new InconsistenciesUserControl());

        /// <summary>
        /// Never returns null: if loading the XML throws for any reason, including a null path, the
        /// error is logged and a default AppConfig is cached in its place.
        /// </summary>
        internal static AppConfig AppConfig
        {
            get
            {
                if (_appConfig != null)
                {
                    return _appConfig;
                }
                try
                {
                    _appConfig = AppConfig.FromXml(AssembleAppConfigFilePath());
                }
                catch (Exception e)
                {
                    Log.Error(e);
                }
                return _appConfig ?? (_appConfig = new AppConfig());
            }
        }

        /// <summary>
        /// Null whenever no Plant project is open; LoadSettings relies on this to skip subscribing
        /// to shared settings events.
        /// </summary>
        internal PSDSharedSettings Settings
        {
            get
            {
                return PlantApplication.CurrentProject == null ? null : SettingsManager.Instance.PSDSharedSettings;
            }
        }

        /// <summary>
        /// Unlike Settings, this is returned whether or not a project is open.
        /// </summary>
        internal PSDSettings SettingsLocal => SettingsManager.Instance.PSDSettings;

        internal ProjectManager CurrentProjectManager { get; private set; }

        /// <summary>
        /// On first access this picks the license file, clears the connection update flag, builds
        /// the manager, hooks its events and runs a license check. An SwpException is kept for
        /// later display; any other exception still propagates, but in both cases no further
        /// attempt is made.
        /// </summary>
        internal LicenseManager LicenseManager
        {
            get
            {
                if (_licenseManager == null && !_licenseLoaded)
                {
                    try
                    {
                        // The license file is looked for in the system directory from
                        // GetLicFolder, with a second file name tried when the first is absent.
                        var licFile = Path.Combine(GetLicFolder(), "CA7E0FEB-E153-4965-AD97-545649C657D3");
                        // Any error while probing for the file is ignored and the first path is
                        // kept.
                        try
                        {
                            if (!File.Exists(licFile))
                            {
                                licFile = Path.Combine(GetLicFolder(), "/qte.lzc");
                            }
                        }
                        catch
                        {
                        }

                        PlantToolsSettings.TouchConnectionUpdateNeeded(ConnectionUpdateKey, false);
                        _licenseManager = new LicenseManager(AppConfig.ServerURL, AssemblyKey, AssemblyVersion.ToString(), licFile, SettingsManager.Instance.PlantToolsSettings.ConnectionSettings);
                        // A lost network license triggers a reactivation attempt, and a product
                        // status change re-runs EnableAllFunctionality with a silent check.
                        _licenseManager.NetworkLicenseLost += OnLicenseMng_NetworkLicenseLost;
                        _licenseManager.ProductStatusChanged += OnProductStatusChanged;
                        _licenseManager.CheckLicense(true);
                    }
                    catch (SwpException swpException)
                    {
                        _licenseException = swpException;
                    }
                    finally
                    {
                        _licenseLoaded = true;
                    }
                }

                return _licenseManager;
            }
        }

        /// <summary>
        /// Returns false without a license manager, showing and logging the stored load error only
        /// when silent is false; otherwise it re-runs the check and returns IsLicenseValid. Both
        /// paths store the result in _lastIsValidLicense.
        /// </summary>
        internal bool IsValidLicense(bool silent = true)
        {
            if (LicenseManager == null)
            {
                if (_licenseException != null && !silent)
                {
                    GenericDialog.ShowError(485, PlantToolsResources.ErrorText, _licenseException.Message, _licenseException);
                    Log.Error(_licenseException.Message, _licenseException);
                }
                return _lastIsValidLicense = false;
            }
            LicenseManager.CheckLicense(silent, true, false);
            return _lastIsValidLicense = LicenseManager.IsLicenseValid;
        }

        internal Exception LicenseError => _licenseException;

        internal bool IsFirstMainFormShow => _isFirstMainFormShow;

        /// <summary>
        /// False when there is no project manager or it has no configs manager.
        /// </summary>
        internal bool IsBusy => CurrentProjectManager?.ConfigsMng != null && CurrentProjectManager.ConfigsMng.IsBusy;

        /// <summary>
        /// Requires a current project manager, because it is dereferenced directly. "Metric" is
        /// tested first, so a string containing both words counts as metric; "Imperial" and any
        /// other text give false.
        /// </summary>
        internal bool ProjectMetricStandard
        {
            get
            {
                var standardAsString = CurrentProjectManager.PidProjectPartManager.Project.ProjectStandardAsString;
                if (standardAsString.Contains("Metric"))
                {
                    return true;
                }
                if (standardAsString.Contains("Imperial"))
                {
                    return false;
                }
                return false;
            }
        }

        /// <summary>
        /// Maps the running AutoCAD major version to the AutoCADVersion used by path variable setup
        /// in Initialize.
        /// </summary>
        public static AutoCADVersion CurrentAutoCadVersion => AutoCADVersionHelper.GetVersionFromMajor(Autodesk.AutoCAD.ApplicationServices.Core.Application.Version);
        #endregion

        #region Methods

        /// <summary>
        /// Dialog titles and icons are set before anything else so later error dialogs are branded.
        /// Skin registration failures are only logged, while any other failure is logged and
        /// rethrown to the caller.
        /// </summary>
        internal void Initialize()
        {
            try
            {
                GenericDialog.OverallTitle = PlantToolsResources.ApplicationPSD_Name;
                ProgressDialog.OverallTitle = PlantToolsResources.ApplicationPSD_Name;
                GenericDialog.FormIcon = PlantToolsResources.ApplicationIconPSD;
                ProgressDialog.FormIcon = PlantToolsResources.ApplicationIconPSD;
                GenericDialog.HelpViewerBase = new HelpViewerBase();
                LogHelper.SetLocalizedModuleNameImage(AssemblyName, PlantToolsResources.ApplicationPSD_Name, PlantToolsResources.ApplicationIconPSD);
                Log.Info("Name: <" + AssemblyName + ">");
                Log.Info($"Version: <{AssemblyVersion}>");
                // Path variables depend on the AutoCAD version and UI language and are set up
                // before settings are loaded.
                PathVariablesUtilities.Initialize(CurrentAutoCadVersion, AcPlant.LanguageManager.Instance.AutoCADCurrentLanguage);
                try
                {
                    DevExpress.UserSkins.BonusSkins.Register();
                    var skinsAssembly = typeof(DevExpress.UserSkins.DarkSkin2020).Assembly;
                    var registered = DevExpress.Skins.SkinManager.Default.RegisterAssembly(skinsAssembly);
                    SplashScreenManager.SkinName = nameof(DevExpress.UserSkins.DarkSkin2020);
                    Log.Debug("Skin (DarkSkin2020) registered: " + registered);
                }
                catch (Exception e)
                {
                    Log.Error("Skin", e);                    
                }
                
                BaseInit();

                LanguageChangeLog.AddEventHandler();

                // Runs before the license check so shared settings handlers exist when
                // EnableAllFunctionality loads a project.
                LoadSettings();

                // The non-silent check shows a stored license load error here, once, at startup.
                EnableAllFunctionality(IsValidLicense(false));

                AllModuleStaticVariableStorage.GeneralDllPath = PlantSpecDrivenExtApp.GeneralDllPath;

                // The installed module check only runs when the user enabled automatic update
                // checks.
                if (SettingsManager.Instance.PlantToolsSettings.AutomaticUpdateCheck)
                {
                    ModuleVersion.CheckInstalledModules(false, "PSD");
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Ribbon setup is deferred through OnRibbonFound until a ribbon with the PSD menu name and
        /// tab id is available, so it may run after BaseInit returns. Errors are logged and
        /// rethrown.
        /// </summary>
        internal void BaseInit()
        {
            try
            {
                PlantToolsCommon.Utils.InitDefaultWaitFormLocation();
                PlantSpecDrivenExtApp.AddModulDirectory(AutoCADVersionHelper.GetGlobalLibAutoCADVersionSubPath(PlantSpecDrivenExtApp.GeneralDllPath));
                SettingsManager.Instance.CollaborationUtils = new CollaborationUtils();
                SettingsManager.Instance.MiscUtils = new MiscUtils();
                RibbonHelper.OnRibbonFound(SetupRibbon, PSDRibbon.MenuName, PSDRibbon.RibbonTabUid);
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        private void SetupRibbon(Autodesk.Windows.RibbonControl ribbon)
        {
            PSDRibbon.PSDRibbonInit(ribbon);
        }

        /// <summary>
        /// Only the current project is closed; palettes and event subscriptions stay in place.
        /// </summary>
        internal void Terminate()
        {
            CloseProject();
        }

        /// <summary>
        /// Pass-through to a flag kept in AllModuleSettings, so other modules see the same value.
        /// </summary>
        internal bool IsPlantSpecDrivenAPILoaded
        {
            get { return AllModuleSettings.IsPlantSpecDrivenAPILoaded; }
            set { AllModuleSettings.IsPlantSpecDrivenAPILoaded = value; }
        }

        /// <summary>
        /// Refreshes both project parts' class hierarchies before the dialog opens and returns
        /// early if the zip file cannot be opened. File change monitoring is off while the modal
        /// form is open, and the finally block closes the zip and turns monitoring back on even if
        /// the form throws.
        /// </summary>
        internal void ShowMainForm()
        {
            if (CurrentProjectManager != null)
            {
                CurrentProjectManager.PnIdProjectPart?.Database?.RefreshClassHierarchy();
                CurrentProjectManager.PipingProjectPart?.Database?.RefreshClassHierarchy();
            }

            if (!SettingsManager.Instance.OpenZipFile())
            {
                return;
            }

            try
            {
                FileChangeMonitor.Enabled = false;

                using (var mainForm = new MainForm())
                {
                    mainForm.ShowDialog();
                }
            }
            finally
            {
                SettingsManager.Instance.CloseZipFile();
                FileChangeMonitor.Enabled = true;
            }

            // Cleared only after a show that did not throw, so a failed first show still counts as
            // first.
            if (IsFirstMainFormShow)
            {
                _isFirstMainFormShow = false;
            }
        }

        /// <summary>
        /// With a valid license, a ProjectManager is created only if none exists and a Plant
        /// project is open; an invalid license closes the current project. The changed event is
        /// invoked directly here, so a handler exception reaches the caller.
        /// </summary>
        internal void HandleLicenseStatusChanged()
        {
            if (LicenseManager == null)
            {
                return;
            }

            if (LicenseManager.IsLicenseValid)
            {
                if (CurrentProjectManager == null && PlantApplication.CurrentProject != null)
                {
                    RaiseCurrentProjectChangingEvent();
                    try
                    {
                        CurrentProjectManager = new ProjectManager(PlantApplication.CurrentProject);
                        CurrentProjectChanged?.Invoke(this, EventArgs.Empty);
                    }
                    catch (MigrationCancelledException)
                    {
                        // CurrentProjectManager stays null, and CurrentProjectChanging has already
                        // been raised without a matching changed event.
                        Log.Info("PlantTools zip migration cancelled by the user; PlantTools is not active for this project.");
                    }
                }
            }
            else
            {
                CloseProject();
            }
        }

        internal void ShowHelp()
        {
            ShowHelp(PlantToolsResources.ID_MENU_PlantSpecDriven_HelpSource);
        }

        /// <summary>
        /// Tries the built-in help viewer first and, if it throws, opens the URL with the shell; a
        /// failure of that fallback is swallowed without logging.
        /// </summary>
        internal void ShowHelp(string url)
        {
            try
            {
                HelpViewer.ShowHelp(url);
            }
            catch (Exception)
            {
                try
                {
                    System.Diagnostics.Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// The connection handler is removed before being added so repeated calls keep one
        /// subscription. OnSettingsSaved unsubscribes itself and then calls back here, which adds
        /// it again. The language update runs even with no project open.
        /// </summary>
        internal void LoadSettings()
        {
            if (Settings != null)
            {
                PlantToolsSettings.ConnectionSettingsChanged -= OnSettings_ConnectionSettingsChanged;
                PlantToolsSettings.ConnectionSettingsChanged += OnSettings_ConnectionSettingsChanged;
                Settings.ShowPSDPaletteSettingChanged += OnSettings_ShowPSDPaletteSettingChanged;
                PSDModule.SettingsSaved += OnSettingsSaved;
            }

            AcPlant.LanguageManager.Instance.UpdateLanguage(false);
        }

        /// <summary>
        /// Builds the per-user settings folder under roaming application data; the folder is not
        /// created here.
        /// </summary>
        internal static string GetCurrentProjectUserSettingsPath()
        {
            var parentDirPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            return Path.Combine(parentDirPath, @"FenroNor\PlantTools\PlantSpecDriven\Settings");
        }

        /// <summary>
        /// False when the palette was never created or was cleared by CloseProject.
        /// </summary>
        internal static bool IsPSDPaletteVisible()
        {
            return _psdPalette != null && _psdPalette.Visible;
        }

        /// <summary>
        /// The first call creates and shows the palette. Later calls only show it if it is hidden,
        /// and raise visibility events only when something changed. Failures are logged and written
        /// to the command line instead of thrown.
        /// </summary>
        internal static void ShowPalette()
        {
            try
            {
                if (_psdPalette == null)
                {
                    CreatePSDPalette();
                    if (_psdPalette != null && !_psdPalette.Visible)
                    {
                        _psdPalette.Visible = true;
                        Instance.RaisePSDPaletteVisibilityChangedEvent();
                    }
                    return;
                }

                if (_psdPalette.Visible)
                {
                    return;
                }

                _psdPalette.Visible = true;
                Instance.RaisePSDPaletteVisibilityChangedEvent();
            }
            catch (Exception e)
            {
                Log.Error("[ShowPalette]", e);
                EditorHelper.WriteMessage("Failed to load palette: " + e.Message);
            }
        }

        /// <summary>
        /// Creates the palette if needed so the events have a sender, hides it and raises the
        /// change only if it was visible. It then always raises PsdPaletteVisibilityStateChanged
        /// with false, so listeners are told the palette is hidden even if it already was.
        /// </summary>
        internal static void HidePalette()
        {
            if (_psdPalette == null)
            {
                CreatePSDPalette();
            }
            Log.Debug("HidePalette");
            if (_psdPalette != null && _psdPalette.Visible)
            {
                _psdPalette.Visible = false;
                Instance.RaisePSDPaletteVisibilityChangedEvent();
            }
            PsdPaletteVisibilityStateChanged?.Invoke(_psdPalette, new PaletteSetVisibilityStateEventArgs(false));
        }

        /// <summary>
        /// The first call builds the palette around the shared InconsistenciesUserControl, shows it
        /// and hooks workspace events, removing each handler before adding it. Later calls only
        /// make it visible again, and errors are logged and echoed to the command line.
        /// </summary>
        internal static void ShowInconsistenciesPalette()
        {
            try
            {
                if (_inconsistenciesPalette == null)
                {
                    _inconsistenciesPalette = new PaletteSet(
                        PlantToolsResources.InconsistenciesPanelTitle,
                        "aqapsdinconsistencies",
                        new Guid("3AF8FC1D-076E-411F-9316-E64BFAA60ED5"))
                    {
                        { PlantToolsResources.InconsistenciesPanelTitle, InconsistenciesUserControl }
                    };
                    _inconsistenciesPalette.Text = "Inconsistencies";
                    _inconsistenciesPalette.Visible = true;

                    AcadRibbon.WorkspaceAboutToChange -= InconsistenciesPaletteMonitorWorkspaceAboutToChange;
                    AcadRibbon.WorkspaceAboutToChange += InconsistenciesPaletteMonitorWorkspaceAboutToChange;
                    AcadRibbon.WorkspaceChanged -= InconsistenciesPaletteMonitorWorkspaceChanged;
                    AcadRibbon.WorkspaceChanged += InconsistenciesPaletteMonitorWorkspaceChanged;
                }
                else if (!_inconsistenciesPalette.Visible)
                {
                    _inconsistenciesPalette.Visible = true;
                }

                _inconsistenciesPalette.StateChanged += OnInconsistenciesPalette_StateChanged;
            }
            catch (Exception e)
            {
                Log.Error("[ShowInconsistenciesPalette]", e);
                EditorHelper.WriteMessage("Failed to load inconsistencies palette: " + e.Message);
            }
        }

        /// <summary>
        /// Visibility captured just before a workspace switch; for example, a visible palette
        /// stores true, and after the switch WorkspaceChanged sets Visible back to true even if the
        /// new workspace hid it.
        /// </summary>
        static bool _inconsistenciesPaletteMonitorWorkspaceIsPaletteSetVisible = false;
        private static void InconsistenciesPaletteMonitorWorkspaceAboutToChange(object sender, EventArgs e)
        {
            _inconsistenciesPaletteMonitorWorkspaceIsPaletteSetVisible = _inconsistenciesPalette?.Visible ?? false;
        }
        private static void InconsistenciesPaletteMonitorWorkspaceChanged(object sender, EventArgs e)
        {
            if (_inconsistenciesPalette != null)
            {
                _inconsistenciesPalette.Visible = _inconsistenciesPaletteMonitorWorkspaceIsPaletteSetVisible;
            }
        }

        /// <summary>
        /// Saves the control's sorting and filter whenever the palette is hidden, so they survive
        /// until it is shown again.
        /// </summary>
        private static void OnInconsistenciesPalette_StateChanged(object sender, PaletteSetStateEventArgs e)
        {
            if (e.NewState == StateEventIndex.Hide)
            {
                InconsistenciesUserControl?.StoreSortingAndFilter();
            }
        }

        /// <summary>
        /// Only hides the palette; the palette and its control are kept for reuse.
        /// </summary>
        internal static void HideInconsistenciesPalette()
        {
            if (_inconsistenciesPalette != null)
            {
                _inconsistenciesPalette.Visible = false;
            }
        }

        /// <summary>
        /// Returns the config path beside the executing assembly, or null when the assembly has no
        /// file location or the lookup throws.
        /// </summary>
        private static string AssembleAppConfigFilePath()
        {
            try
            {
                string codeBase = System.Reflection.Assembly.GetExecutingAssembly().Location;
                if (!string.IsNullOrEmpty(codeBase))
                {
                    return Path.Combine(Path.GetDirectoryName(codeBase), ConfigFileName);
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
            }

            return null;
        }

        /// <summary>
        /// Instance listeners are called inside a try/catch that logs their errors, and the static
        /// state event is then raised with the palette's current visibility.
        /// </summary>
        private void RaisePSDPaletteVisibilityChangedEvent()
        {
            if (PSDPaletteVisibilityChanged != null)
            {
                try
                {
                    PSDPaletteVisibilityChanged(this, new EventArgs());
                }
                catch (Exception e)
                {
                    Log.Error("[RaisePSDPaletteVisibilityChangedEvent]", e);
                }
            }
            PsdPaletteVisibilityStateChanged?.Invoke(_psdPalette, new PaletteSetVisibilityStateEventArgs(IsPSDPaletteVisible()));
        }

        public void RaisePSDPaletteEnabledChangedEvent(bool isEnabled)
        {
            PsdPaletteEnabledStateChanged?.Invoke(_psdPalette, new PaletteSetEnabledStateEventArgs(isEnabled));
        }

        /// <summary>
        /// Exceptions from handlers are logged and not passed on, so one bad handler cannot stop a
        /// project switch.
        /// </summary>
        private void RaiseCurrentProjectChangedEvent()
        {
            if (CurrentProjectChanged != null)
            {
                try
                {
                    CurrentProjectChanged(this, new EventArgs());
                }
                catch (Exception e)
                {
                    Log.Error("[RaiseCurrentProjectChangedEvent]", e);
                }
            }
        }

        private void RaiseCurrentProjectChangingEvent()
        {
            if (CurrentProjectChanging != null)
            {
                try
                {
                    CurrentProjectChanging(this, new EventArgs());
                }
                catch (Exception e)
                {
                    Log.Error("[RaiseCurrentProjectChangingEvent]", e);
                }
            }
        }

        /// <summary>
        /// No-op without a project. The settings manager is told first, then listeners, then the
        /// manager is disposed. The palette and tree controller references are dropped so the next
        /// ShowPalette builds a new palette for the next project, and finally CurrentProjectChanged
        /// is raised.
        /// </summary>
        private void CloseProject()
        {
            if (CurrentProjectManager == null)
            {
                return;
            }
            
            SettingsManager.Instance.CurrentProjectClosing();
            RaiseCurrentProjectChangingEvent();
            CurrentProjectManager.Dispose();
            CurrentProjectManager = null;
            _psdPalette = null;
            _treeController = null;
            RaiseCurrentProjectChangedEvent();
        }

        /// <summary>
        /// A ProjectManager is created only with a valid license and an open project, but the
        /// context menu is created whenever a project is open, even without a license.
        /// </summary>
        private void LoadCurrentProject()
        {
            if (LicenseManager != null && LicenseManager.IsLicenseValid && PlantApplication.CurrentProject != null)
            {
                RaiseCurrentProjectChangingEvent();
                try
                {
                    CurrentProjectManager = new ProjectManager(PlantApplication.CurrentProject);
                    RaiseCurrentProjectChangedEvent();
                }
                catch (MigrationCancelledException)
                {
                    Log.Info("PlantTools zip migration cancelled by the user; PlantTools is not active for this project.");
                }
            }

            if (PlantApplication.CurrentProject != null)
            {
                CreateContextMenu();
            }
        }

        /// <summary>
        /// Created at most once; if construction fails, the field stays null and the next call
        /// tries again.
        /// </summary>
        private static void CreateContextMenu()
        {
            if (_acadContextMenuHandler != null)
            {
                return;
            }

            try
            {
                _acadContextMenuHandler = new AcadContextMenuHandler();
            }
            catch (Exception e)
            {
                Log.Error("[CreateContextMenu] - caught away ex", e);
                EditorHelper.WriteMessage(e.Message);
            }
        }

        private void Localize()
        {
            if (_acadContextMenuHandler != null)
            {
                _acadContextMenuHandler.Localize();
            }
        }

        /// <summary>
        /// License files are looked up in the Windows system directory.
        /// </summary>
        private static string GetLicFolder()
        {
            return System.Environment.SystemDirectory;
        }

        /// <summary>
        /// No-op if the palette exists. It hosts the tree controller's view, routes its help button
        /// to the structure tree help, forwards state changes to PsdPaletteVisibilityStateChanged
        /// and hooks workspace events with remove-then-add so only one subscription exists.
        /// </summary>
        private static void CreatePSDPalette()
        {
            if (_psdPalette != null)
            {
                return;
            }

            _psdPalette = new PaletteSet(PanelTitle, "aqapsdpalette", new Guid("384EC1B3-7D79-4B56-A953-60924D8C51D6"))
            {
                { PanelTitle, Instance.TreeController.View }
            };
            _psdPalette.SetIcon(PlantToolsResources.ApplicationIconPSD);

            // Palette [?] button opens the PSD Structure Tree doc, NOT AutoCAD's ?-ID help.
            _psdPalette.Help += (s, e) =>
            {
                OpenStructureTreeHelpUrl();
            };

            _psdPalette.StateChanged += OnPsdPalette_StateChange;

            AcadRibbon.WorkspaceAboutToChange -= PSDPaletteMonitorWorkspaceAboutToChange;
            AcadRibbon.WorkspaceAboutToChange += PSDPaletteMonitorWorkspaceAboutToChange;
            AcadRibbon.WorkspaceChanged -= PSDPaletteMonitorWorkspaceChanged;
            AcadRibbon.WorkspaceChanged += PSDPaletteMonitorWorkspaceChanged;
        }

        /// <summary>
        /// Same workspace-switch visibility memory as for the inconsistencies palette, kept
        /// separately for the PSD palette.
        /// </summary>
        static bool _psdPaletteMonitorWorkspaceIsPaletteSetVisible = false;
        private static void PSDPaletteMonitorWorkspaceAboutToChange(object sender, EventArgs e)
        {
            _psdPaletteMonitorWorkspaceIsPaletteSetVisible = _psdPalette?.Visible ?? false;
        }

        private static void PSDPaletteMonitorWorkspaceChanged(object sender, EventArgs e)
        {
            if (_psdPalette != null)
            {
                _psdPalette.Visible = _psdPaletteMonitorWorkspaceIsPaletteSetVisible;
            }
        }

        /// <summary>
        /// Reads false and ignores writes while no PSD palette exists.
        /// </summary>
        public static bool KeepFocus
        {
            get
            {
                return _psdPalette != null ? _psdPalette.KeepFocus : false;
            }
            set
            {
                if (_psdPalette != null)
                {
                    _psdPalette.KeepFocus = value;
                }
            }
        }

        /// <summary>
        /// Runs before Plant closes a project; errors are logged so the close itself is not
        /// interrupted.
        /// </summary>
        private void OnPlantApplication_CurrentProjectToBeClosedEvent()
        {
            try
            {
                CloseProject();
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Closes any previous project before loading the newly opened one, then re-runs
        /// LoadSettings so handlers attach to the new project's shared settings.
        /// </summary>
        private void OnPlantApplication_CurrentProjectOpenedEvent()
        {
            try
            {
                CloseProject();
                LoadCurrentProject();
                LoadSettings();
            }
            catch (Exception e)
            {
                Log.Error("[OnPlantApplication_CurrentProjectOpenedEvent]: >>>>", e);
                EditorHelper.WriteMessage(e.Message);
            }
        }

        /// <summary>
        /// Does nothing unless an update is flagged for PanelTitle. A license manager not yet
        /// created receives nothing here; otherwise it gets a clone of the current connection
        /// settings.
        /// </summary>
        private void OnSettings_ConnectionSettingsChanged(object sender, EventArgs e)
        {
            if (!PlantToolsSettings.IsConnectionUpdateNeeded(PanelTitle))
            {
                return;
            }

            if (_licenseManager != null)
            {
                _licenseManager.ConnectionSettings = SettingsManager.Instance.PlantToolsSettings.ConnectionSettings.Clone();
            }

            Log.Info("Connection settings updated");
        }

        /// <summary>
        /// Unsubscribes itself first, because LoadSettings subscribes it again when a project is
        /// open.
        /// </summary>
        private void OnSettingsSaved(object sender, EventArgs e)
        {
            PSDModule.SettingsSaved -= OnSettingsSaved;
            LoadSettings();
        }

        /// <summary>
        /// The palette is shown only when the project has active configs, but it is hidden whenever
        /// the setting is turned off.
        /// </summary>
        private void OnSettings_ShowPSDPaletteSettingChanged(object sender, EventArgs e)
        {
            if (Settings.ShowPSDPalette)
            {
                if (CurrentProjectManager != null && CurrentProjectManager.ConfigsMng.HasActiveConfigs)
                {
                    ShowPalette();
                }
            }
            else
            {
                HidePalette();
            }
        }

        /// <summary>
        /// Warns the user and tries to reactivate. If the license is still invalid, an error is
        /// shown and EnableAllFunctionality re-runs with a non-silent check, which turns the module
        /// off. Errors are logged, not thrown.
        /// </summary>
        private void OnLicenseMng_NetworkLicenseLost(object sender, EventArgs e)
        {
            if (_licenseManager == null)
            {
                return;
            }

            try
            {
                var mainTitle = PlantToolsResources.Msg_NwLicenseLost_MainInstruction;
                var lineContent = PlantToolsResources.Msg_NwLicenseLost_Content0;
                var lineContent1 = PlantToolsResources.Msg_NwLicenseLost_Content1;
                var allLines = string.Join("|", new List<string>() { lineContent, lineContent1 });
                GenericDialog.ShowWarning(897, mainTitle, allLines);
                _licenseManager.Activate(true);

                if (!_licenseManager.IsLicenseValid)
                {
                    mainTitle = PlantToolsResources.Msg_NoValidLicenseAppDisabled_MainInstruction;
                    lineContent = PlantToolsResources.Msg_NoValidLicenseAppDisabled_Content0;
                    lineContent1 = PlantToolsResources.Msg_NoValidLicenseAppDisabled_Content1;
                    allLines = string.Join("|", new List<string>() { lineContent, lineContent1 });
                    GenericDialog.ShowError(898, mainTitle, allLines);
                    EnableAllFunctionality(IsValidLicense(false));
                }
            }
            catch (Exception ex)
            {
                Log.Error("[OnLicenseMng_NetworkLicenseLost] - caught away exception", ex);
            }
        }

        #endregion
        #region PSD Palette show/hide monitored by ribbon button
        /// <summary>
        /// Only Show and Hide are mapped to a visibility flag; other palette states raise nothing.
        /// </summary>
        public static void OnPsdPalette_StateChange(object sender, PaletteSetStateEventArgs e)
        {
            if (e.NewState == StateEventIndex.Hide || e.NewState == StateEventIndex.Show)
            {
                PsdPaletteVisibilityStateChanged?.Invoke(_psdPalette, new PaletteSetVisibilityStateEventArgs(e.NewState == StateEventIndex.Show));
            }
        }
        #endregion
        /// <summary>
        /// Enables or disables the functionality
        /// including events on the ribbon or
        /// context menu which provide functionality entries.
        /// </summary>
        /// <param name="enable">True if functionality should be enabled or false to turn off.</param>
        public void EnableAllFunctionality(bool enable)
        {
            // The context menu and custom functions follow the license state before any project or
            // event wiring changes.
            AcadContextMenuHandler.EnableContextMenu(enable);
            CustomFunctions.RegisterCustomFunctions(enable);
            DocumentCollection dm = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager;
            if (enable)
            {
                // Plant project handlers are removed before being added so repeated enabling keeps
                // one subscription, and the command veto is dropped. A project is loaded only if
                // none is loaded yet.
                SettingsManager.Instance.AttachAllModuleEvents();
                PlantApplication.CurrentProjectOpenedEvent -= OnPlantApplication_CurrentProjectOpenedEvent;
                PlantApplication.CurrentProjectOpenedEvent += OnPlantApplication_CurrentProjectOpenedEvent;
                PlantApplication.CurrentProjectToBeClosedEvent -= OnPlantApplication_CurrentProjectToBeClosedEvent;
                PlantApplication.CurrentProjectToBeClosedEvent += OnPlantApplication_CurrentProjectToBeClosedEvent;
                dm.DocumentLockModeChanged -= VetoCommandIfInList;
                if (CurrentProjectManager == null)
                {
                    LoadCurrentProject();
                }
            }
            else
            {
                // Disabling closes the project, detaches module and project events, hooks the
                // command veto with remove-then-add, and hides the palette. The ribbon is switched
                // last in both branches.
                if (CurrentProjectManager != null)
                {
                    CloseProject();                   
                }
                SettingsManager.Instance.DetachAllModuleEvents();
                PlantApplication.CurrentProjectOpenedEvent -= OnPlantApplication_CurrentProjectOpenedEvent;
                PlantApplication.CurrentProjectToBeClosedEvent -= OnPlantApplication_CurrentProjectToBeClosedEvent;
                dm.DocumentLockModeChanged -= VetoCommandIfInList;
                dm.DocumentLockModeChanged += VetoCommandIfInList;
                HidePalette();
            }
            PSDRibbon.PSDRibbonEnable(enable);
        }
        

        /// <summary>
        /// Parameterless wrappers around EnableAllFunctionality for callers that need a fixed
        /// state.
        /// </summary>
        private void EnableAllFunctionality()
        {
            EnableAllFunctionality(true);
        }

        public void DisableAllFunctionality()
        {
            EnableAllFunctionality(false);
        }

        /// <summary>
        /// Uses a silent check, so a status change never shows the stored license load error.
        /// </summary>
        private void OnProductStatusChanged(object sender, ProductStatusChangedEventArgs e)
        {
            EnableAllFunctionality(IsValidLicense());
        }

        /// <summary>
        /// Active only while functionality is disabled. On each document lock change it builds the
        /// module's command list using the last license result and compares the uppercased global
        /// command name; for example, "psdcmd" is compared as "PSDCMD". A match is vetoed and
        /// reported with the name as typed.
        /// </summary>
        private void VetoCommandIfInList(object sender, DocumentLockModeChangedEventArgs e)
        {
            List<string> lstACP = PlantSpecDrivenCommands.GetACPCommandsList(new List<string> { "PelberaPSD" }, _lastIsValidLicense);
            string command = e.GlobalCommandName;
            e.GlobalCommandName.ToUpper();
            if (lstACP != null && lstACP.Contains(e.GlobalCommandName.ToUpper()))
            {
                e.Veto();
                EditorHelper.WriteLine(string.Format(PlantToolsResources.VetoCommand_Message, command));
            }
        }

        /// <summary>
        /// Returns when no URL is configured. Without a help viewer nothing is shown and the
        /// browser is not tried; a viewer error is logged as a warning and the URL is opened
        /// through the shell, with a failure there also only logged.
        /// </summary>
        internal static void OpenStructureTreeHelpUrl()
        {
            string url = PlantToolsResources.PSDStructureTree_HelpSource;
            if (string.IsNullOrEmpty(url))
            {
                return;
            }
            try
            {
                GenericDialog.HelpViewerBase?.ShowHelp(url);
            }
            catch (Exception ex)
            {
                Log.Warn($"Manager.OpenStructureTreeHelpUrl internal viewer failed for <{url}>: {ex.Message}");
                try
                {
                    Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
                }
                catch (Exception ex2)
                {
                    Log.Warn($"Manager.OpenStructureTreeHelpUrl browser fallback failed for <{url}>: {ex2.Message}");
                }
            }
        }
    }
}
