/*
 * Acts as the process-wide singleton that wires the plug-in into the AutoCAD Plant host: it sets
 * up dialogs, logging, skins, ribbon and settings, then turns the plug-in's functionality on or
 * off according to the license state. A lazily created license manager decides validity, and its
 * events call back into EnableAllFunctionality, which subscribes to or unsubscribes from
 * project-open/close events, loads or closes the ProjectManager and toggles the object context
 * menus and ribbon. While disabled, a document lock-mode handler vetoes the plug-in's commands.
 * Project opening first runs a zip migration with a lazily shown wait form, and only then loads
 * the project and schedules a one-shot idle refresh of links. Context-menu state lives in static
 * flags, so a pending enable/disable request is remembered until the menus are actually created.
 */
using Autodesk.ProcessPower.PnIDObjects;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using log4net;
using Microsoft.Win32;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Windows;
using Autodesk.ProcessPower.ProjectManager;
using Autodesk.ProcessPower.P3dProjectParts;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.PnP3dObjects;
using DevExpress.XtraSplashScreen;
using FenroNor.AcPlant;
using FenroNor.PlantProjectCollaboration;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.PLSettings;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantProjectConfig.Configs.PlantLinkConfig.V13;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using FenroNor.PlantToolsCommon.Extensions;
using FenroNor.PlantToolsCommon.HelpViewer;
using FenroNor.ElriTor.ExternalData;
using FenroNor.Swp;
using FenroNor.DevExpressUtils;
using Core = Autodesk.AutoCAD.ApplicationServices.Core;
using Exception = System.Exception;
using EditorHelper = FenroNor.AcPlant.EditorHelper;
using LanguageManager = FenroNor.AcPlant.LanguageManager;
using GenericDialog = FenroNor.PlantToolsCommon.GenericDialog;
using ProgressDialog = FenroNor.DevExpressUtils.ProgressDialog;

namespace FenroNor.PlantLink
{
    /// <summary>
    /// Manager wird von ausgerufen, damit es auch im Normalfall (PlantLink laeuft nicht) mit Terminate abgebraucht wird.
    /// </summary>
    internal sealed class Manager
    {
        #region Fields

        /// <summary>
        /// File name looked up next to the executing assembly by AssembleAppConfigFilePath to build
        /// the AppConfig.
        /// </summary>
        private const string ConfigFileName = "PlantLink.config.xml";
        /// <summary>
        /// Caption used for the top-level context-menu item when AddMenu is asked for an invisible
        /// entry.
        /// </summary>
        private const string DummyMenuEntry = "__dummy__";
        /// <summary>
        /// Cached answer of IsP3DAutoCAD; null until the first call, after which it is always set.
        /// </summary>
        private static bool? _isP3D;

        /// <summary>
        /// Per-project shared settings; reset to null by LoadSharedSettings and CloseProject so the
        /// SharedSettings getter reloads them.
        /// </summary>
        private PLSharedSettings _sharedSettings;
        /// <summary>
        /// Desired context-menu state, recorded by EnableContextMenu/DisableContextMenu even before
        /// the menus exist so CreateContextMenu can apply it later.
        /// </summary>
        private static bool _enableAcadContextMenu = true;

        /// <summary>
        /// Single instance, created eagerly; the private constructor keeps it the only one.
        /// </summary>
        internal static Manager Instance { get; } = new Manager();

        private static log4net.ILog Log => LogHelper.Log();

        /// <summary>
        /// Backing field for the lazily loaded AppConfig; once set it is never reloaded.
        /// </summary>
        private static AppConfig _appConfig;

        /// <summary>
        /// Created at most once by the LicenseManager getter; stays null if construction throws.
        /// </summary>
        private LicenseManager _licenseManager;
        /// <summary>
        /// Set after the first creation attempt, successful or not, so a failed license setup is
        /// not retried on every access.
        /// </summary>
        private bool _licenseLoaded;

        /// <summary>
        /// Static so the AutoCAD context-menu extensions are registered only once per session, even
        /// across project reloads.
        /// </summary>
        private static bool _acadContextMenuCreated;
        /// <summary>
        /// True after DisableContextMenu ran on created menus; CreateContextMenu then only
        /// re-applies the desired state instead of returning early.
        /// </summary>
        private static bool _acadContextMenuDisabled;

        /// <summary>
        /// Submenu for Asset objects; its click is routed to the P&amp;ID assign-data handler.
        /// </summary>
        private MenuItem _assignDataMenuItem;

        /// <summary>
        /// Submenu for LineSegment objects; it shares the P&amp;ID assign-data handler with the
        /// Asset item.
        /// </summary>
        private MenuItem _plsAssignDataMenuItem;

        /// <summary>
        /// Submenu for 3D Part objects; its click is routed to the P3D assign-data handler.
        /// </summary>
        private MenuItem _partAssignDataMenuItem;

        /// <summary>
        /// Cached assembly name, filled on the first access to AssemblyDef.
        /// </summary>
        private AssemblyName _assemblyDef;

        #endregion

        #region Constructors

        /// <summary>
        /// Private so that Instance is the only way to reach the manager.
        /// </summary>
        private Manager()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Key built by appending "_PLG" to the localized application name.
        /// </summary>
        internal static string ConnectionUpdateKey
        {
            get { return PlantToolsResources.ApplicationPL_Name + "_PLG"; }
        }

        /// <summary>
        /// Indicates whether the main plant link form has been shown for the first time or not.
        /// </summary>
        internal bool IsFirstMainFormShow { private set; get; } = true;

        /// <summary>
        /// Resolves the assembly name once via reflection and reuses it for AssemblyName and
        /// AssemblyVersion.
        /// </summary>
        internal AssemblyName AssemblyDef => _assemblyDef ?? (_assemblyDef = GetType().Assembly.GetName());

        /// <summary>
        /// Product key passed to the license manager; it equals the localized application name.
        /// </summary>
        internal string AssemblyKey { get { return PlantToolsResources.ApplicationPL_Name; } }

        internal string AssemblyName { get { return AssemblyDef.Name; } }

        internal Version AssemblyVersion { get { return AssemblyDef.Version; } }

        /// <summary>
        /// Lazily loads the application configuration from the XML file beside the assembly,
        /// falling back to a default instance on any failure.
        /// </summary>
        internal static AppConfig AppConfig
        {
            get
            {
                // Once loaded or defaulted, the same instance is returned for the rest of the
                // session.
                if (_appConfig != null)
                    return _appConfig;
                try
                {
                    // If the path cannot be built, AssembleAppConfigFilePath yields null; any
                    // exception raised while loading is caught below.
                    _appConfig = AppConfig.FromXml(AssembleAppConfigFilePath());
                }
                catch
                {
                    // use default
                }
                // Guarantees a non-null result: when loading failed, a default AppConfig is
                // created and cached.
                return _appConfig ?? (_appConfig = new AppConfig());
            }
        }

        internal PLSettings Settings { get { return SettingsManager.Instance.PLSettings; } }

        /// <summary>
        /// Reloads through LoadSharedSettings whenever the field is null, so it still returns null
        /// while no project is open.
        /// </summary>
        internal PLSharedSettings SharedSettings
        {
            get
            {
                if (_sharedSettings == null)
                    LoadSharedSettings();
                return _sharedSettings;
            }
        }


        /// <summary>
        /// Non-null only while a licensed project is loaded; set by LoadCurrentProject or
        /// HandleLicenseStatusChanged and cleared by CloseProject.
        /// </summary>
        internal ProjectManager CurrentProjectManager { private set;  get; }

        /// <summary>
        /// Gets the license manager.
        /// </summary>
        /// <value>The license manager.</value>
        internal LicenseManager LicenseManager
        {
            // Builds the license manager on first access, hooks its events, then runs an initial
            // license check.
            get
            {
                if (_licenseManager == null && !_licenseLoaded)
                {
                    try
                    {
                        // The license file is expected in the Windows system directory.
                        var licenseFile = Path.Combine(Environment.SystemDirectory, @"plnssomx059.slm");
                        _licenseManager = new LicenseManager(AppConfig.ServerURL, AssemblyKey, AssemblyVersion.ToString(),
                            licenseFile,
                            SettingsManager.Instance.PlantToolsSettings.ConnectionSettings);

                        // Handlers are attached before CheckLicense so that status changes raised
                        // during the first check already reach this manager.
                        _licenseManager.NetworkLicenseLost += OnLicenseMng_NetworkLicenseLost;
                        _licenseManager.ProductStatusChanged += OnProductStatusChanged;

                        _licenseManager.CheckLicense(true);
                    }
                    catch (SwpException ex)
                    {
                        // Only SwpException is captured for IsValidLicense to report; other
                        // exceptions propagate, yet the finally block still marks loading as done.
                        LicenseError = ex;
                    }
                    finally
                    {
                        // Prevents any further construction attempt, so after a failure the getter
                        // keeps returning null.
                        _licenseLoaded = true;
                    }
                }

                return _licenseManager;
            }
        }

        /// <summary>
        /// Holds the SwpException from license setup; IsValidLicense shows it when called
        /// non-silently and no manager exists.
        /// </summary>
        internal Exception LicenseError { private set; get; }

        internal bool UpdateCheckStartedAutomatically { private set; get; }

        public static AutoCADVersion CurrentAutoCadVersion
        {
            // Maps the host's major version number to an AutoCADVersion value used for path
            // initialisation.
            get { return AutoCADVersionHelper.GetVersionFromMajor(Core.Application.Version); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Startup sequence: branding, logging, paths, skins, base setup, language and settings,
        /// then enables or disables all functionality according to a non-silent license check.
        /// </summary>
        internal void Initialize()
        {
            try
            {
                // since PL3d has no own resource file and is integratet into PlantLink 3D
                // we set it localy here.
                GenericDialog.OverallTitle = PlantToolsResources.ApplicationPL_Name;
                // Dialog titles and icons are static, so setting them here affects every later
                // GenericDialog and ProgressDialog.
                ProgressDialog.OverallTitle = PlantToolsResources.ApplicationPL_Name;
                GenericDialog.FormIcon = PlantToolsResources.ApplicationIconPL;
                ProgressDialog.FormIcon = PlantToolsResources.ApplicationIconPL;
                // Gives generic dialogs a help viewer so their help buttons can open topics.
                GenericDialog.HelpViewerBase = new HelpViewerBase();

                // set language independent module name tag for logging
                LogHelper.SetLocalizedModuleNameImage(AssemblyName, PlantToolsResources.ApplicationPL_Name, PlantToolsResources.ApplicationIconPL);

                // Name and version are logged once at startup to identify the loaded build.
                Log.Info("Name: <" + AssemblyName + ">");
                Log.Info($"Version: <{AssemblyVersion}>");

                // Marks this as a regular build for the shared module settings.
                AllModuleSettings.IsCustomerDevelopVersion = false;

                // Pfadvariablen initialisieren
                PathVariablesUtilities.Initialize(CurrentAutoCadVersion, LanguageManager.Instance.AutoCADCurrentLanguage);

                // Skin registration failures are only logged so a missing skin cannot stop
                // startup.
                try
                {
                    // Bonus skins are registered first, then the assembly containing DarkSkin2020
                    // so the splash screen can use that skin by name.
                    DevExpress.UserSkins.BonusSkins.Register();
                    var asm = typeof(DevExpress.UserSkins.DarkSkin2020).Assembly;
                    var stat = DevExpress.Skins.SkinManager.Default.RegisterAssembly(asm);
                    DevExpress.XtraSplashScreen.SplashScreenManager.SkinName = "DarkSkin2020";
                    // Logs the value returned by RegisterAssembly.
                    Log.Debug($"Skin (DarkSkin2020) registered: {stat}");
                }
                catch (System.Exception ex)
                {
                    Log.Error("Skin", ex);
                }


                // BaseInit must run before settings are loaded because it installs the utility
                // objects on SettingsManager and registers the ribbon callback.
                BaseInit();

                //
                // Language settings weitergeben
                //
                LanguageChangeLog.AddEventHandler();

                // Settings laden
                LoadSettings();
                // Loaded after LoadSettings; stays null when no project is open.
                LoadSharedSettings();

                // Non-silent check: license errors are shown to the user, and the result decides
                // whether project events, context menus and the ribbon are activated.
                EnableAllFunctionality(IsValidLicense(false));

                // Publishes the DLL path for other modules through shared static storage.
                AllModuleStaticVariableStorage.GeneralDllPath = PlantLinkExtApp.GeneralDllPath;

                // gegebenenfalls nach Updates suchen
                if (SettingsManager.Instance.PlantToolsSettings.AutomaticUpdateCheck)
                {
                    // einfach starten...
                    ModuleVersion.CheckInstalledModules(false, "PL");
                }
            }
            catch (Exception ex)
            {
                // The error is logged and rethrown so the caller sees the failed initialisation.
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Environment setup that does not depend on the license: wait-form placement, module
        /// search path, utility objects and ribbon hookup.
        /// </summary>
        internal void BaseInit()
        {
            try
            {
                // Wait forms are placed inside the working area of the screen that shows the
                // AutoCAD main window.
                FenroNor.PlantToolsCommon.Extensions.SplashScreenManagerExtension.DefaultWaitFormLocationRectangle = System.Windows.Forms.Screen.FromHandle(Autodesk.AutoCAD.ApplicationServices.Application.MainWindow.Handle).WorkingArea;

                //
                // Jetzt noch die Verzeichnisse der entsprechenden AutoCAD-Versionen einfuegen.
                //
                PlantLinkExtApp.AddModulDirectory(AutoCADVersionHelper.GetGlobalLibAutoCADVersionSubPath(PlantLinkExtApp.GeneralDllPath));

                // These utilities are recreated again in EnableAllFunctionality and on project
                // open, so each phase starts with fresh instances.
                SettingsManager.Instance.CollaborationUtils = new CollaborationUtils();
                SettingsManager.Instance.MiscUtils = new MiscUtils();

                // SetupRibbon is handed to the helper and runs only once the ribbon with the given
                // menu name and tab id is found.
                AcPlant.AcadRibbon.RibbonHelper.OnRibbonFound(SetupRibbon, PLRibbon.MenuName, PLRibbon.RibbonTabUid);
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Callback for RibbonHelper.OnRibbonFound; builds the plug-in's ribbon content on the
        /// found control.
        /// </summary>
        private static void SetupRibbon(Autodesk.Windows.RibbonControl ribbon)
        {
            PLRibbon.PLRibbonInit(ribbon);
        }

        private void DisableAllFunctionality()
        {
            EnableAllFunctionality(false);
        }

        private void EnableAllFunctionality()
        {
            EnableAllFunctionality(true);
        }

        /// <summary>
        /// Central switch between licensed and unlicensed mode; each branch undoes the other
        /// branch's subscriptions so repeated calls do not stack handlers.
        /// </summary>
        internal void EnableAllFunctionality(bool enable)
        {
            // The document manager is needed in both branches for the command-veto handler.
            var docMng = Core.Application.DocumentManager;
            if (enable)
            {
                // In licensed mode the plug-in commands are no longer vetoed.
                docMng.DocumentLockModeChanged -= VetoCommandIfInList;
                SettingsManager.Instance.CollaborationUtils = new CollaborationUtils();
                SettingsManager.Instance.MiscUtils = new MiscUtils();
                // Re-attaches the shared module event handlers that the disabled branch detaches.
                SettingsManager.Instance.AttachAllModuleEvents();

                // Each handler is removed before being added so that enabling twice still leaves
                // exactly one subscription.
                PlantApplication.CurrentProjectOpenedEvent -= OnPlantApplication_CurrentProjectOpenedEvent;
                PlantApplication.CurrentProjectOpenedEvent += OnPlantApplication_CurrentProjectOpenedEvent;
                PlantApplication.CurrentProjectToBeClosedEvent -= OnPlantApplication_CurrentProjectToBeClosedEvent;
                PlantApplication.CurrentProjectToBeClosedEvent += OnPlantApplication_CurrentProjectToBeClosedEvent;
                // Loads the project that is already open, because the opened event has already
                // fired for it.
                LoadCurrentProject();
                EnableContextMenu();
            }
            else
            {
                docMng.DocumentLockModeChanged -= VetoCommandIfInList; // we wont reuse this command later on
                // Removing before adding keeps a single veto subscription even when functionality
                // is disabled repeatedly.
                docMng.DocumentLockModeChanged += VetoCommandIfInList;

                SettingsManager.Instance.DetachAllModuleEvents();

                PlantApplication.CurrentProjectOpenedEvent -= OnPlantApplication_CurrentProjectOpenedEvent;
                PlantApplication.CurrentProjectToBeClosedEvent -= OnPlantApplication_CurrentProjectToBeClosedEvent;
                // Disposes the current ProjectManager so no links stay active without a license.
                CloseProject();
                UpdateCheckStartedAutomatically = false;
                DisableContextMenu();
            }
            // The ribbon follows the same state as the rest of the functionality in both branches.
            PLRibbon.PLRibbonEnable(enable);
        }

        /// <summary>
        /// Shutdown cleanup: removes the veto handler, closes the project and releases pooled OLE
        /// DB connections; any exception is logged, not rethrown.
        /// </summary>
        internal void Terminate()
        {
            try
            {
                Log.Debug("[Terminate]");

                Core.Application.DocumentManager.DocumentLockModeChanged -= VetoCommandIfInList;

                CloseProject();

                // Gegebenenfalls OLE DB-Verbindungspool schliessen
                ExternalDataSource.ReleaseOleDbConnectionPool();
            }
            catch (System.Exception ex)
            {
                Log.Error("[Terminate]", ex);
            }
        }

        /// <summary>
        /// Forwards to the shared AllModuleSettings flag, so every module sees the same value.
        /// </summary>
        internal bool IsPlantLinkAPILoaded { get { return AllModuleSettings.IsPlantLinkAPILoaded; } set { AllModuleSettings.IsPlantLinkAPILoaded = value; } }

        /// <summary>
        /// Refreshes all links without updating drawing properties
        /// </summary>
        internal void RefreshLinks()
        {
            // Nothing to refresh without a loaded project; every project part, database and links
            // manager is null-checked separately.
            if (CurrentProjectManager != null)
            {
                // Class hierarchies are refreshed for the P&ID, piping and ortho databases before
                // the link handlers are reloaded.
                CurrentProjectManager.PnIdProjectPart?.Database?.RefreshClassHierarchy();
                CurrentProjectManager.PipingProjectPart?.Database?.RefreshClassHierarchy();
                CurrentProjectManager.OrthoProjectPart?.Database?.RefreshClassHierarchy();
                CurrentProjectManager.LinksManager?.ReloadLinkHandlers();
            }
        }

        /// <summary>
        /// PLG-GUI- Dialog auswehren PLG
        /// </summary>
        internal void ShowMainForm()
        {
            // Refreshes class hierarchies so the dialog starts from current project data; links
            // are not reloaded here, unlike RefreshLinks.
            if (this.CurrentProjectManager != null)
            {

                CurrentProjectManager.PnIdProjectPart?.Database?.RefreshClassHierarchy();
                CurrentProjectManager.PipingProjectPart?.Database?.RefreshClassHierarchy();
                CurrentProjectManager.OrthoProjectPart?.Database?.RefreshClassHierarchy();
            }

            // If the zip file cannot be opened the dialog is not shown at all.
            if (!SettingsManager.Instance.OpenZipFile())
                return;
            // The finally block always closes the zip and re-enables file monitoring, even when
            // the dialog throws.
            try
            {
                // File-change monitoring is paused while the modal dialog may write project files.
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

            // Only reached after the dialog closed without an exception, so the flag stays true if
            // the first display failed.
            if (IsFirstMainFormShow)
                IsFirstMainFormShow = false;
        }

        /// <summary>
        /// Handles the actions when the license status has changed. 
        /// </summary>
        internal void HandleLicenseStatusChanged()
        {
            // Without a license manager there is no status to react to.
            if (LicenseManager == null)
                return;
            // On a valid license an existing ProjectManager is kept; a new one is created only for
            // a project that is open but was not loaded.
            if (LicenseManager.IsLicenseValid)
            {
                if (CurrentProjectManager != null)
                    return;
                // Reload current project if it was not loaded due to missing license
                if (PlantApplication.CurrentProject != null)
                    CurrentProjectManager = new ProjectManager(PlantApplication.CurrentProject);
            }
            else
            {
                // Losing the license closes the project, disposing its ProjectManager.
                CloseProject();
            }
        }

        /// <summary>
        /// Zeigt die Hilfe Instruktionen an
        /// </summary>
        internal void ShowHelp()
        {
            // Opens the help topic configured for the plug-in in the resources.
            ShowHelp(FenroNor.PlantToolResources.Resources.PlantToolsResources.ID_MENU_PlantLink_HelpSource);
        }

        /// <summary>
        /// Zeigt das Hilfe Thema <paramref name="url"/> an
        /// </summary>
        /// <param name="url"></param>
        internal void ShowHelp(string url)
        {
            // Tries the built-in help viewer first and falls back to letting the shell open the
            // URL; a failure of the fallback is ignored.
            try
            {
                HelpViewer.ShowHelp(url);
            }
            catch (Exception)
            {
                try
                {
                    System.Diagnostics.Process.Start(url);
                }
                catch (Exception)
                {
                    // ignore
                }
            }
        }

        /// <summary>
        /// Resets the shared settings and reloads them for the current project; they remain null
        /// when no project is open.
        /// </summary>
        internal void LoadSharedSettings()
        {
            _sharedSettings = null;
            // Reads PlantApplication.CurrentProject once so the checks below refer to the same
            // project.
            PlantProject project = PlantApplication.CurrentProject;
            if (project == null)
                return;

            //
            // Wenn das ein In-Memory-Only Projekt is, nehm es gleich bereits gefuellt.
            //
            if (string.IsNullOrEmpty(Path.GetDirectoryName(project.FileName)))
            {
                // A project file name without a directory part is treated as in-memory; it gets a
                // new default settings object instead of the stored one.
                _sharedSettings = new PLSharedSettings();
                return;
            }

            // For a project on disk the shared settings come from SettingsManager.
            _sharedSettings = SettingsManager.Instance.PLSharedSettings;
        }

        /// <summary>
        /// Load general settings (Tools->Options)
        /// </summary>
        internal void LoadSettings()
        {
            // Detaching first keeps a single subscription when LoadSettings is called more than
            // once.
            PlantToolsSettings.ConnectionSettingsChanged -= OnSettings_ConnectionSettingsChanged;
            PlantToolsSettings.ConnectionSettingsChanged += OnSettings_ConnectionSettingsChanged;

            // Applies the current AutoCAD language to the plug-in.
            LanguageManager.Instance.UpdateLanguage();
        }

        /// <summary>
        /// Current Link configuration path.
        /// </summary>
        /// <returns></returns>
        internal string GetCurrentLinkConfigPath()
        {
            // Returns null when no project is loaded, so callers must handle a missing path.
            if (CurrentProjectManager == null)
                return null;
            // Example: a project file D:\Proj\Project.xml yields
            // D:\Proj\ACPlantTools\PlantLink\LinkConfigurations.
            return Path.Combine(Path.GetDirectoryName(CurrentProjectManager.FilePath), "ACPlantTools\\PlantLink\\LinkConfigurations");
        }

        /// <summary>
        /// Update PlantLink drawing properties
        /// </summary>
        /// <param name="updateDwgProps"></param>
        internal void UpdateLinks(bool updateDwgProps = false)
        {
            // Does nothing when no project or links manager is loaded; drawing properties are
            // updated only when updateDwgProps is true.
            CurrentProjectManager?.LinksManager?.UpdateLinks(updateDwgProps);
        }

        /// <summary>
        /// Update PlantLink drawing properties for a specific drawing
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="updateDwgProps"></param>
        internal void UpdateLinksInDrawing(Autodesk.AutoCAD.ApplicationServices.Document doc, bool updateDwgProps = false)
        {
            // Same as UpdateLinks but limited to the given document; a missing project or links
            // manager makes it a no-op.
            CurrentProjectManager?.LinksManager?.UpdateLinksInDrawing(doc, updateDwgProps);
        }

        /// <summary>
        /// Gets the user settings path
        /// </summary>
        /// <returns></returns>
        internal static string GetCurrentProjectUserSettingsPath()
        {
            // The path is per user under the roaming application-data folder and does not depend
            // on the project.
            var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                @"FenroNor\PlantTools\PlantLink\Settings");
            return path;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds the path of the config XML beside the executing assembly; returns null if the
        /// location is empty or cannot be read.
        /// </summary>
        private static string AssembleAppConfigFilePath()
        {
            try
            {
                var fullPath = Assembly.GetExecutingAssembly().Location;
                if (!String.IsNullOrEmpty(fullPath))
                    return Path.Combine(Path.GetDirectoryName(fullPath), ConfigFileName);
            }
            catch (Exception)
            {
                // ignore
            }
            return null;
        }

        /// <summary>
        /// Notifies SettingsManager before disposing the ProjectManager, then clears the shared
        /// settings so they reload for the next project.
        /// </summary>
        private void CloseProject()
        {
            if (CurrentProjectManager == null)
                return;
            // Must run before Dispose so that SettingsManager can still act on the open project.
            SettingsManager.Instance.CurrentProjectClosing();

            CurrentProjectManager.Dispose();
            CurrentProjectManager = null;

            // Forces the SharedSettings getter to reload on next access instead of returning the
            // closed project's settings.
            _sharedSettings = null;
        }

        /// <summary>
        /// Lädt das aktuelle Projekt.
        /// </summary>
        private void LoadCurrentProject()
        {
            // Silent check: without a valid license nothing is loaded and no context menu is
            // created.
            if (!IsValidLicense())
                return;

            if (PlantApplication.CurrentProject != null)
            {
                // Moves link configurations to their current folder before the ProjectManager
                // reads them, telling the user if files were moved.
                CheckNotifyNewLinkConfigurationsFolder(Path.GetDirectoryName(PlantApplication.CurrentProject.FileName));
                // An existing ProjectManager is reused, so calling this twice does not create a
                // second one.
                if (CurrentProjectManager == null)
                    CurrentProjectManager = new ProjectManager(PlantApplication.CurrentProject);
            }

            // With a project present, the context menus are ensured and one links refresh is
            // queued for the next idle moment.
            if (PlantApplication.CurrentProject != null)
            {
                CreateContextMenu();
                // Deferring to Idle lets the refresh run after the current command and load steps
                // have finished.
                Core.Application.Idle += OnIdleRefreshLinks;
            }
        }

        /// <summary>
        /// Refresh the link to make sure that LDB is always fresh.
        /// </summary>
        private static void OnIdleRefreshLinks(object sender, EventArgs e)
        {
            // Unsubscribes first so the refresh runs once per LoadCurrentProject call; the static
            // method makes the removal match the added delegate.
            Core.Application.Idle -= OnIdleRefreshLinks;
            Instance.RefreshLinks();
        }

        /// <summary>
        /// Checks for and performs a move of the link-configurations folder and shows an info
        /// dialog only when a move happened.
        /// </summary>
        private static void CheckNotifyNewLinkConfigurationsFolder(string projectPath)
        {
            LinkConfigurationsLocationUpdater.CheckMoveLinkConfigurations(projectPath, out var oldFolder, out var performedMove, out var oldFolderWasDeleted);
            if (!performedMove)
                return;

            var mainInstruction = PlantToolsResources.FilesMovedFolderDeleted_MainInstruction;

            // The first message line depends on whether the old folder was deleted after the move;
            // both formats insert the old folder path.
            var content0 = oldFolderWasDeleted
                    ? string.Format(PlantToolsResources.FilesMovedFolderDeleted_Content0_Line0, oldFolder)
                    : string.Format(PlantToolsResources.FilesMoved_Content0_Line0, oldFolder)
                ;
            var content1 = PlantToolsResources.FilesMovedFolderDeleted_Content0_Line1;
            var content = string.Join(Environment.NewLine, new List<string>
            {
                content0,
                content1,
            });

            // The single combined text is passed as the content argument of the info dialog.
            var contentForStatusBar = string.Join("|", new List<string>
            {
                content,
            });

            PlantToolsCommon.GenericDialog.ShowInfo(638, mainInstruction, contentForStatusBar);
        }

        /// <summary>
        /// Registers the three context-menu extensions once per session and then applies the state
        /// requested by the last enable/disable call.
        /// </summary>
        private void CreateContextMenu()
        {
            // Already created and active: nothing to do. If created but disabled, registration is
            // skipped and only the enable/disable step runs.
            if (_acadContextMenuCreated && !_acadContextMenuDisabled)
                return;
            try
            {
                if (!_acadContextMenuDisabled)
                {
                    Log.Debug("CreateContextMenu - enter");
                    // One extension is registered per RX class; only the returned submenu items
                    // are kept.
                    _assignDataMenuItem = AddMenu(RXObject.GetClass(typeof(Asset)));
                    _plsAssignDataMenuItem = AddMenu(RXObject.GetClass(typeof(LineSegment)));
                    _partAssignDataMenuItem = AddMenu(RXObject.GetClass(typeof(Part)));
                    // Set only after all three registrations succeed; an exception before this
                    // leaves the flag false so a later call tries again.
                    _acadContextMenuCreated = true;
                }
                // Applies the stored request, for example a DisableContextMenu that ran before the
                // menus existed.
                if (_enableAcadContextMenu)
                    EnableContextMenu();
                else
                    DisableContextMenu();
            }
            catch (Exception ex)
            {
                Log.Error("[CreateContextMenu] - caught away ex", ex);
                // Errors are reported on the command line as well as logged, and are not rethrown.
                EditorHelper.WriteMessage(ex.Message);
            }
            finally
            {
                Log.Debug("CreateContextMenu - leave");
            }
        }

        /// <summary>
        /// Records that menus should be active, then enables the created items and attaches exactly
        /// one click handler each.
        /// </summary>
        private void EnableContextMenu()
        {
            _enableAcadContextMenu = true;
            // Before creation only the request is stored; CreateContextMenu applies it later.
            if (!_acadContextMenuCreated)
                return;
            try
            {
                if (_assignDataMenuItem != null)
                {
                    _assignDataMenuItem.Enabled = true;
                    // Removing before adding keeps a single click handler when EnableContextMenu
                    // runs repeatedly.
                    _assignDataMenuItem.Click -= OnPidAssignDataMenuItem_Click;
                    _assignDataMenuItem.Click += OnPidAssignDataMenuItem_Click;
                }
                if (_partAssignDataMenuItem != null)
                {
                    _partAssignDataMenuItem.Enabled = true;
                    _partAssignDataMenuItem.Click -= OnPartAssignDataMenuItem_Click;
                    _partAssignDataMenuItem.Click += OnPartAssignDataMenuItem_Click;
                }
                if (_plsAssignDataMenuItem != null)
                {
                    _plsAssignDataMenuItem.Enabled = true;
                    _plsAssignDataMenuItem.Click -= OnPidAssignDataMenuItem_Click;
                    _plsAssignDataMenuItem.Click += OnPidAssignDataMenuItem_Click;
                }
                // Clears the disabled flag so CreateContextMenu returns early next time.
                _acadContextMenuDisabled = false;
            }
            catch (Exception ex)
            {
                Log.Error("[EnableContextMenu] - caught away ex", ex);
            }
        }

        /// <summary>
        /// Records that menus should be inactive, then greys out the created items and detaches
        /// their click handlers.
        /// </summary>
        private void DisableContextMenu()
        {
            _enableAcadContextMenu = false;
            if (!_acadContextMenuCreated)
                return;
            try
            {
                if (_assignDataMenuItem != null)
                {
                    _assignDataMenuItem.Enabled = false;
                    _assignDataMenuItem.Click -= OnPidAssignDataMenuItem_Click;
                }
                if (_partAssignDataMenuItem != null)
                {
                    _partAssignDataMenuItem.Enabled = false;
                    _partAssignDataMenuItem.Click -= OnPartAssignDataMenuItem_Click;
                }
                if (_plsAssignDataMenuItem != null)
                {
                    _plsAssignDataMenuItem.Enabled = false;
                    _plsAssignDataMenuItem.Click -= OnPidAssignDataMenuItem_Click;
                }
                // Lets CreateContextMenu know that the menus exist but need their state
                // re-applied.
                _acadContextMenuDisabled = true;
            }
            catch (Exception ex)
            {
                Log.Error("[DisableContextMenu] - caught away ex", ex);
            }
        }

        /// <summary>
        /// Registers a context-menu extension for the given RX class and returns its assign-data
        /// submenu, or null when an invisible entry is requested.
        /// </summary>
        private MenuItem AddMenu(RXClass rxClass, bool isVisible = true, string test = "")
        {
            var menu = new ContextMenuExtension();
            // After registration AutoCAD shows this extension in the context menu of objects of
            // that class.
            Autodesk.AutoCAD.ApplicationServices.Application.AddObjectContextMenuExtension(rxClass, menu);
            // The popup handler decides on each opening whether the submenu items are enabled.
            menu.Popup += OnContextMenu_Popup;
            var name = isVisible
                ? PlantToolsResources.ApplicationPL_Name + test
                : DummyMenuEntry + test;
            // The application icon is scaled to 16×16 for the menu.
            var icon = new Icon(FenroNor.PlantToolResources.Resources.PlantToolsResources.ApplicationIconPL, 16, 16);
            var menuItem = new MenuItem(name, icon);

            menu.MenuItems.Add(menuItem);

            // For an invisible entry only the top-level item is added, with no submenu.
            if (!isVisible)
                return null;

            // The constructor caption is replaced at once by the localized text through the
            // initializer.
            var subMenuPid = new MenuItem("Assign Data" + test)
            {
                Text = FenroNor.PlantToolResources.Resources.PlantToolsResources.AssignDataEnabledWizard + test
            };
            menuItem.MenuItems.Add(subMenuPid);
            return subMenuPid;
        }

        /// <summary>
        /// Re-applies localized captions to all three submenus; called on every popup so a language
        /// change shows without re-registering.
        /// </summary>
        private void Localize()
        {
            _assignDataMenuItem.Text = FenroNor.PlantToolResources.Resources.PlantToolsResources.AssignDataEnabledWizard;
            _plsAssignDataMenuItem.Text = FenroNor.PlantToolResources.Resources.PlantToolsResources.AssignDataEnabledWizard;
            _partAssignDataMenuItem.Text = FenroNor.PlantToolResources.Resources.PlantToolsResources.AssignDataEnabledWizard;
        }

        /// <summary>
        /// Prueft die Lizenz des Programms. Gibt <c>true</c> zurueck, wenn diese gueltig ist, sonst<c>false</c>.
        /// </summary>
        /// <param name="silent">if set to <c>true</c> [send errors to the log, dont show them on screen]</param>
        /// <returns>
        /// 	<c>true</c> wenn Lizenz gueltig, sonst <c>false</c>.
        /// </returns>
        internal bool IsValidLicense(bool silent = true)
        {
            // Without a license manager the license counts as invalid; the stored setup error is
            // shown only when not silent.
            if (LicenseManager == null)
            {
                if (LicenseError != null & !silent)
                {
                    // notify user what happened
                    GenericDialog.ShowError(1114, FenroNor.PlantToolResources.Resources.PlantToolsResources.ErrorText, LicenseError.Message, LicenseError);
                    Log.Error(LicenseError.Message, LicenseError);
                }
                // _lastIsValidLicense records each result so VetoCommandIfInList can use it
                // without checking the license again.
                return _lastIsValidLicense = false;
            }
            // silent -> show error in status bar only
            LicenseManager.CheckLicense(silent, true, false);
            // Result after the check; it is cached in _lastIsValidLicense as well as returned.
            return _lastIsValidLicense = LicenseManager.IsLicenseValid;
        }

        /// <summary>
        /// Warns the user about the lost network license, tries to reactivate, and disables all
        /// functionality if the license is still invalid.
        /// </summary>
        private void OnLicenseMng_NetworkLicenseLost(object sender, EventArgs e)
        {
            // The event can only come from a created license manager; the check guards against use
            // before creation.
            if (_licenseManager == null)
                return;
            try
            {
                var mainInstruction = FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_NwLicenseLost_MainInstruction;
                var content0 = FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_NwLicenseLost_Content0;
                var content1 = FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_NwLicenseLost_Content1;
                var contentConcat = string.Join("|", new List<string>
                {
                    content0,
                    content1,
                });

                PlantToolsCommon.GenericDialog.ShowWarning(639, mainInstruction, contentConcat);

                // Reactivation runs after the warning dialog has been acknowledged.
                _licenseManager.Activate(true);
                if (!_licenseManager.IsLicenseValid)
                {
                    mainInstruction = FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_NoValidLicenseAppDisabled_MainInstruction;
                    content0 = FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_NoValidLicenseAppDisabled_Content0;
                    content1 = FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_NoValidLicenseAppDisabled_Content1;
                    contentConcat = string.Join("|", new List<string>
                    {
                        content0,
                        content1,
                    });

                    PlantToolsCommon.GenericDialog.ShowError(640, mainInstruction, contentConcat);
                    Log.Error(contentConcat);

                    // Without a valid license after reactivation, project events, menus and ribbon
                    // are switched off and commands start being vetoed.
                    EnableAllFunctionality(false);
                }
            }
            catch (Exception ex)
            {
                Log.Error("[OnLicenseMng_NetworkLicenseLost] - caught away exception", ex);
            }
        }

        /// <summary>
        /// Any product status change re-runs a non-silent license check and switches all
        /// functionality to match.
        /// </summary>
        private void OnProductStatusChanged(object sender, ProductStatusChangedEventArgs e)
        {
            if (Instance.IsValidLicense(false))
                EnableAllFunctionality();
            else
                DisableAllFunctionality();
        }

        /// <summary>
        /// Starts as true so commands are treated as licensed until the first check; updated by
        /// every IsValidLicense call.
        /// </summary>
        bool _lastIsValidLicense = true;

        /// <summary>
        /// Runs while functionality is disabled; vetoes the document lock of any command in the
        /// plug-in's command list and prints a message naming the command.
        /// </summary>
        private void VetoCommandIfInList(object sender, DocumentLockModeChangedEventArgs e)
        {
            // The list is requested for the given prefix and depends on the last license result.
            var cmdList = PelberaPlantLinkCommands.GetACPCommandsList(new List<string> { "PelberaPl" }, _lastIsValidLicense);

            var cmd = e.GlobalCommandName;
            // Comparison uses the upper-cased global command name, so the list is expected to hold
            // upper-case names.
            if (cmdList != null && cmdList.Contains(e.GlobalCommandName.ToUpper()))
            {
                e.Veto();
                EditorHelper.WriteLine(string.Format(PlantToolsResources.VetoCommand_Message, cmd));
            }
        }

        /// <summary>
        /// Closes the project when the host is about to close it; errors are logged and printed,
        /// not rethrown.
        /// </summary>
        private void OnPlantApplication_CurrentProjectToBeClosedEvent()
        {
            try
            {
                CloseProject();
            }
            catch (Exception ex)
            {
                Log.Debug("[OnPlantApplication_CurrentProjectToBeClosedEvent] - ex", ex);
                EditorHelper.WriteMessage(ex.Message);
            }
        }

        /// <summary>
        /// Closes any previous project, recreates the utilities, migrates project data to zip with
        /// a progress form, then loads the new project.
        /// </summary>
        private void OnPlantApplication_CurrentProjectOpenedEvent()
        {
            try
            {
                CloseProject();
                SettingsManager.Instance.CollaborationUtils = new CollaborationUtils();
                SettingsManager.Instance.MiscUtils = new MiscUtils();

                // Created only when the first progress message arrives, so a migration that
                // reports nothing shows no wait form.
                SplashScreenManager migrationWaitForm = null;
                try
                {
                    CloudCliConsole.CliProgressHandler = description =>
                    {
                        if (migrationWaitForm == null)
                        {
                            // The wait form is shown once and then reused; later progress calls
                            // only update its description.
                            migrationWaitForm = new SplashScreenManager(null, typeof(WaitFormDlg), true, true, false);
                            migrationWaitForm.ShowWaitForm();
                            migrationWaitForm.SetWaitFormLocation();

                            migrationWaitForm.SetWaitFormCaption(PlantToolsResources.PT_WaitForm_PleaseWait);
                        }
                        migrationWaitForm.SetWaitFormDescription(description);
                    };

                    // Migration runs before LoadCurrentProject so that the project is loaded from
                    // the migrated data.
                    SettingsManager.Instance.MigrateToZip();
                }
                finally
                {
                    // The progress handler is cleared and any wait form closed, even when
                    // migration throws.
                    CloudCliConsole.CliProgressHandler = null;
                    // ReSharper disable once ConstantNullCoalescingCondition
                    migrationWaitForm?.CloseWaitForm();
                }


                // Skipped when migration throws; a cancelled migration leaves the plug-in inactive
                // for this project.
                LoadCurrentProject();
            }
            catch (MigrationCancelledException)
            {
                Log.Info("PlantTools zip migration cancelled by the user; PlantTools is not active for this project.");
            }
            catch (Exception ex)
            {
                Log.Debug("[OnPlantApplication_CurrentProjectOpenedEvent] - ex", ex);
                EditorHelper.WriteMessage(ex.Message);
            }
        }

        private void OnSettings_ConnectionSettingsChanged(object sender, EventArgs e)
        {
            // Only acts when the connection change is relevant to this module.
            if (!PlantToolsSettings.IsConnectionUpdateNeeded("PlantLink"))
                return;

            // A clone is passed so later edits to the shared settings object do not alter the
            // license manager's copy.
            if (_licenseManager != null)
                _licenseManager.ConnectionSettings = SettingsManager.Instance.PlantToolsSettings.ConnectionSettings.Clone();
            Log.Info("Connection settings updated");
        }

        /// <summary>
        /// Before each context menu opens, localizes captions and enables the submenus only if the
        /// license is valid and exactly one object is in the implied selection.
        /// </summary>
        private static void OnContextMenu_Popup(object sender, EventArgs e)
        {
            // Runs outside the try block, so an exception here is not caught by this handler.
            Instance.Localize();
            try
            {
                var document = Core.Application.DocumentManager.MdiActiveDocument;
                if (document == null)
                    return;
                if (!(sender is ContextMenuExtension extension) || extension.MenuItems.Count == 0)
                    return;

                // The first item is the top-level entry added by AddMenu; its children are the
                // submenus to toggle.
                var menuItem = extension.MenuItems[0];
                var selectionSet = document.Editor.SelectImplied()?.Value;
                if (selectionSet == null)
                    return;

                var ids = selectionSet.GetObjectIds();
                // Example: two selected objects give ids.Length 2, so the items are greyed out
                // even with a valid license.
                var isEnabled = Instance.IsValidLicense() && ids.Length == 1;
                foreach (MenuItem subItem in menuItem.MenuItems)
                {
                    subItem.Enabled = isEnabled;
                }
            }
            catch (Exception ex)
            {
                Log.Error("[OnContextMenu_Popup] - caught away ex", ex);
            }
        }

        /// <summary>
        /// Assigns data to the first object of the implied selection through the P&amp;ID path;
        /// used by both the Asset and LineSegment items.
        /// </summary>
        private static void OnPidAssignDataMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Without a loaded project there is no links manager to call.
                if (Instance.CurrentProjectManager == null)
                    return;
                var selectionSet = Core.Application.DocumentManager.MdiActiveDocument.Editor.SelectImplied()?.Value;
                if (selectionSet == null)
                    return;

                var ids = selectionSet.GetObjectIds();
                if (ids.Length == 0)
                    return;

                // Only the first id is used; the popup handler keeps the item enabled only for a
                // single selection.
                var id = ids[0];
                Instance.CurrentProjectManager.LinksManager.AssignPIDObjectData(id);
            }
            catch (Exception ex)
            {
                Log.Error("[OnPidAssignDataMenuItem_Click] - ex", ex);

                // Errors are logged and shown in an error dialog instead of propagating into
                // AutoCAD.
                PlantToolsCommon.GenericDialog.ShowError(641, PlantToolsResources.ErrorText, ex.Message, ex);
            }
        }

        /// <summary>
        /// Same flow as the P&amp;ID handler but assigns data through the P3D path, for Part
        /// objects.
        /// </summary>
        private static void OnPartAssignDataMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (Instance.CurrentProjectManager == null)
                    return;
                var selectionSet = Core.Application.DocumentManager.MdiActiveDocument.Editor.SelectImplied()?.Value;
                if (selectionSet == null)
                    return;
                var ids = selectionSet.GetObjectIds();
                if (ids.Length == 0)
                    return;
                var id = ids[0];
                Instance.CurrentProjectManager.LinksManager.AssignP3DObjectData(id);
            }
            catch (Exception ex)
            {
                Log.Error("[OnPartAssignDataMenuItem_Click] - ex", ex);

                PlantToolsCommon.GenericDialog.ShowError(642, PlantToolsResources.ErrorText, ex.Message, ex);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Reads the host's ProductId from the registry once and caches the result; if the key or
        /// value is missing or reading fails, the answer defaults to true.
        /// </summary>
        public static bool IsP3DAutoCAD()
        {
            if (_isP3D.HasValue)
                return _isP3D.Value;
            // The registry path comes from the host's machine product root key.
            var productKey = GetProductKey();
            try
            {
                var key = Registry.LocalMachine.OpenSubKey(productKey);
                if (key != null)
                {
                    var productId = key.GetValue("ProductId") as string;
                    if (!string.IsNullOrEmpty(productId))
                    {
                        // The cached result is true when the ProductId ends in "17".
                        _isP3D = productId.EndsWith("17");
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("[IsP3DAutoCAD]", ex);
            }
            // Covers a missing key, an empty ProductId and a registry error; after this, _isP3D
            // always has a value.
            if (!_isP3D.HasValue)
            { 
                _isP3D = true;
            }       
            return _isP3D.Value;
        }


        /// <summary>
        /// Returns the machine registry root key of the running AutoCAD product, used by
        /// IsP3DAutoCAD.
        /// </summary>
        public static string GetProductKey()
        {
            return
                (Autodesk.AutoCAD.DatabaseServices.HostApplicationServices.Current.MachineRegistryProductRootKey);
        }

        #endregion
    }
}
