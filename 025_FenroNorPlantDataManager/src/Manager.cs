/*
 * Central singleton for the data manager executable: it prepares dialogs, skins and settings,
 * creates the license manager, applies command-line arguments and runs the main form's message
 * loop. Initialize runs LoadSettings, which maps the configured AutoCADVersion to module and
 * native DLL folders and wires settings events. StartApplication stops with InvalidLicense when no
 * license manager can be created, handles arguments (or a leftover argument file) and then blocks
 * in Application.Run. SetCurrentProject swaps the ProjectManager while keeping in-memory settings,
 * and raises CurrentProjectClosing before the old project is disposed and CurrentProjectChanged on
 * every exit path. The settings and license handlers forward events to listeners, set the restart
 * flag or make the main form re-check its state.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FenroNor.AcPlant;
using FenroNor.AcPlant.Project;
using FenroNor.ElriTor;
using FenroNor.ElriTor.Enums;
using FenroNor.DataCacheLibrary;
using FenroNor.DevExpressUtils;
using FenroNor.PlantDataManager.PropertiesPalette;
using FenroNor.PlantDataManager.Tags;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.PDMSettings;
using FenroNor.PlantProjectConfig.Configs.PlantLinkConfig.V13;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.AutoCADVersions;
using FenroNor.PlantToolsCommon.Cloud;
using FenroNor.PlantToolsCommon.HelpViewer;
using FenroNor.PluginUtils.Calculations;
using FenroNor.Swp;
using log4net;
using Microsoft.Win32;


namespace FenroNor.PlantDataManager
{
    internal sealed class Manager : IDisposable
    {
        /// <summary>
        /// Records the result of the most recent IsValidLicense call, including the false recorded
        /// when the license manager could not be created; starts as true.
        /// </summary>
        private bool _lastIsValidLicense = true;

        public Manager()
        {
        }

        /// <summary>
        /// Installed CAD/plant version entries: LoadSettings logs each entry, looks up the one for
        /// the current version in English, and hands the whole set to PathVariablesUtilities.
        /// </summary>
        public static InstalledAutocadPlantVersions AutocadPlantVersions = new InstalledAutocadPlantVersions();
        
        /// <summary>
        /// Set by LoadSettings from AutocadPlantVersions; it is null until then, and also when no
        /// installed entry matches the current version and English.
        /// </summary>
        public static AutocadDefinition AutocadDefinition = null;


        #region Private Static Variables.

        /// <summary>
        /// Created when the type is initialized; Instance always returns this object, so all
        /// callers share one project, license manager and main form.
        /// </summary>
        private static readonly Manager _instance = new Manager();

        /// <summary>
        /// Filled lazily by the AppConfig property; its ServerURL is the first argument when the
        /// license manager is created.
        /// </summary>
        private static AppConfig _appConfig;

        #endregion

        #region Private Constants.

        /// <summary>
        /// Full registry path that RegistrySettings uses for the first-start check and that holds
        /// the startup project value.
        /// </summary>
        private const string RegKey = @"HKEY_LOCAL_MACHINE\Software\FenroNor\PlantTools\PlantDataManager";

        /// <summary>
        /// Value name read by GetStartupProject and written by SetStartupProject; StartApplication
        /// clears it whenever arguments come from the command line or from the temporary argument
        /// file.
        /// </summary>
        private const string StartupProjectRegKey = "StartupProject";

        private const string SetupFileName = "PlantDataManager.xml";

        /// <summary>
        /// Inserted into both format slots of FileDialogProjectUserSettingsFilter.
        /// </summary>
        private const string ProjectUserSettingsFileExtension = "pdms";

        #endregion

        #region Private Variables.

        /// <summary>
        /// Set by LoadSettings to Program.GeneralDllPath combined with the version folder, and
        /// passed to every new ProjectManager.
        /// </summary>
        private string _mainStringTablesPath;

        /// <summary>
        /// Written by Initialize and written again by StartApplication from the same registry
        /// check.
        /// </summary>
        private bool _firstStart;

        private LicenseManager _licenseManager;

        /// <summary>
        /// Holds the SwpException thrown while the license manager was being built, so
        /// IsValidLicense can show it later when it is called with silent set to false.
        /// </summary>
        private Exception _licenseException;

        /// <summary>
        /// Set by OnSettings_AutoCADVersionChanged and exposed through NeedsRestart.
        /// </summary>
        private bool _needsRestart;

        /// <summary>
        /// When true, both StartApplication and HandleCommandLineArguments return Success early,
        /// and StartApplication then skips opening the main form.
        /// </summary>
        private bool _appAboutToRestart;

        /// <summary>
        /// Backing field for CurrentAutoCadVersion; its setter also copies the value into RegUtils.
        /// </summary>
        private AutoCADVersion _currentAutoCadVersion;

        /// <summary>
        /// The open project; null means no project is open, which is what IsCurrentProjectValid
        /// tests.
        /// </summary>
        private ProjectManager _currentProjectMng;

        /// <summary>
        /// Null until StartMainForm runs, so MainForm, PalettesControler and the license handlers
        /// check or tolerate null before then.
        /// </summary>
        private MainForm _mainForm;

        /// <summary>
        /// Created on first access by PropertiesPaletteManager.
        /// </summary>
        private PropertiesPalette.PropertiesPaletteManager _propertiesPaletteMng;

        /// <summary>
        /// Created on first access by RelationshipsPaletteManager.
        /// </summary>
        private RelationshipsPaletteManager _relPaletteMng;

        /// <summary>
        /// Created on first access by TagConflictsPaletteManager.
        /// </summary>
        private TagConflictsPaletteManager _tagConflictsPaletteMng;

        /// <summary>
        /// Cached by AssemblyDef so the executing assembly's name is read only once.
        /// </summary>
        private AssemblyName _assemblyDef;

        #endregion

        #region Public Variables.

        public string MainStringTablesPath
        {
            get { return _mainStringTablesPath; }
            set { _mainStringTablesPath = value; }
        }

        /// <summary>
        /// Resolves the logger through LogHelper on every access instead of keeping a field.
        /// </summary>
        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        /// <summary>
        /// Flag key built from the application name resource plus "_EXE"; the LicenseManager getter
        /// resets it to false and OnSettings_ConnectionSettingsChanged acts only while it reports
        /// true.
        /// </summary>
        internal static string ConnectionUpdateKey
        {
            get
            {
                return PlantToolsResources.ApplicationPCD_Name + "_EXE";
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether PlantDataManagerEXE is loaded.<br />
        /// <c>True</c>, if loaded; otherwise, <c>false</c>.
        /// </summary>
        /// <value>
        /// <c>True</c> if PlantDataManagerEXE is loaded; otherwise, <c>false</c>.
        /// </value>
        internal bool IsPlantDataManagerEXELoaded
        {
            // The flag lives in AllModuleSettings, not in this class; Initialize and StartMainForm
            // set it to true, and StartMainForm sets it back to false once the message loop ends.
            get { return AllModuleSettings.IsPlantDataManagerEXELoaded; }
            set { AllModuleSettings.IsPlantDataManagerEXELoaded = value; }
        }

        internal static AppConfig AppConfig
        {
            get
            {
                // The null-coalescing assignment builds the config once, on first use, and returns
                // the same object after that.
                return _appConfig ?? (_appConfig = new AppConfig());
            }
        }

        #endregion

        #region Internal Events.

        /// <summary>
        /// Raised from the finally block of SetCurrentProject on every outcome, including failures,
        /// cancellations and rethrown exceptions, and also after a project is closed with an empty
        /// path.
        /// </summary>
        internal event EventHandler CurrentProjectChanged;

        /// <summary>
        /// Raised by DeleteCurrentProjectMng before the old project is disposed, so handlers can
        /// still read it.
        /// </summary>
        internal event EventHandler CurrentProjectClosing;

        /// <summary>
        /// Relays the settings object's HighlightColorChanged after LoadSettings has subscribed to
        /// it.
        /// </summary>
        internal event EventHandler HighlightColorChanged;

        /// <summary>
        /// Relays the settings object's SelectionListBehaviourChanged after LoadSettings has
        /// subscribed to it.
        /// </summary>
        internal event EventHandler SelectionListBehaviourChanged;

        #endregion

        #region Public Methods.

        /// <summary>
        /// Sets the shared dialog titles, icons and help viewer, logs the assembly name and
        /// version, registers the skins and finally loads settings. Skin registration errors are
        /// logged and swallowed, but a PDMException from LoadSettings for an unmapped version
        /// propagates to the caller.
        /// </summary>
        public void Initialize()
        {
            GenericDialog.OverallTitle = PlantToolsResources.ApplicationPDM_Name;
            ProgressDialog.OverallTitle = PlantToolsResources.ApplicationPDM_Name;
            GenericDialog.FormIcon = PlantToolsResources.ApplicationIconPDM;
            ProgressDialog.FormIcon = PlantToolsResources.ApplicationIconPDM;
            GenericDialog.HelpViewerBase = new HelpViewerBase();
            LogHelper.SetLocalizedModuleNameImage(this.AssemblyName,
                PlantToolsResources.ApplicationPDM_Name,
                PlantToolsResources.ApplicationIconPDM);
            Log.Info("Name: <" + this.AssemblyName + ">");
            Log.Info(string.Format("Version: <{0}>", this.AssemblyVersion));
            this.IsPlantDataManagerEXELoaded = true;
            LanguageChangeLog.AddEventHandler();
            // StartApplication repeats this check, so the value it stores is the one that remains.
            _firstStart = RegistrySettings.CheckApplicationFirstStart(RegKey);
            try
            {
                // Registering the bonus skins and the DarkSkin2020 assembly is inside the try, so
                // a missing skin assembly costs only a log entry and not the startup.
                DevExpress.UserSkins.BonusSkins.Register();
                Assembly sa = typeof(DevExpress.UserSkins.DarkSkin2020).Assembly;
                bool result = DevExpress.Skins.SkinManager.Default.RegisterAssembly(sa);
                // The splash screen skin name is set even when RegisterAssembly returned false;
                // that result is only logged.
                DevExpress.XtraSplashScreen.SplashScreenManager.SkinName = "DarkSkin2020";

                Log.Debug(@"Skin (DarkSkin2020) registered: " + result);
            }
            catch (Exception e)
            {
                Log.Error(@"Skin", e);
            }

            // LoadSettings may replace an invalid stored version with the preferred one, so the
            // value logged on the next line is the corrected one.
            LoadSettings();
            Log.Info("Autocad Version: <" + Manager.Instance.Settings.AutoCADVersion + ">");
        }

        internal static string FileDialogProjectUserSettingsFilter
        {
            get
            {
                // The project user settings filter resource is formatted with "pdms" as both its
                // first and second argument.
                return string.Format(PlantToolsResources.FileDialogProjectUserSettingsFilter,
                    ProjectUserSettingsFileExtension, ProjectUserSettingsFileExtension);
            }
        }

        internal static Manager Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// GetExecutingAssembly refers to the assembly holding Manager, so the name and version
        /// come from this module and not from the process entry point.
        /// </summary>
        internal AssemblyName AssemblyDef
        {
            get
            {
                if (_assemblyDef == null)
                {
                    _assemblyDef = Assembly.GetExecutingAssembly().GetName();
                }

                return _assemblyDef;
            }
        }

        internal string AssemblyKey
        {
            get
            {
                // The product key passed to the license manager is the application's display name
                // resource, not the assembly name.
                return PlantToolsResources.ApplicationPDM_Name;
            }
        }

        internal string AssemblyName
        {
            get
            {
                return this.AssemblyDef.Name;
            }
        }

        internal Version AssemblyVersion
        {
            get
            {
                return this.AssemblyDef.Version;
            }
        }

        internal bool IsCurrentProjectValid
        {
            get
            {
                // Only a non-null check: a project field that CurrentProject's setter assigned
                // directly also counts as valid.
                return _currentProjectMng != null;
            }
        }

        internal PDMSettingsEXE Settings
        {
            get
            {
                // Read from SettingsManager on every access, because DeleteCurrentProjectMng and
                // SetCurrentProject replace or overwrite the settings object; a cached reference
                // would keep pointing at the old one.
                return SettingsManager.Instance.PDMSettingsEXE;
            }
        }

        internal ProjectManager CurrentProject
        {
            get
            {
                return _currentProjectMng;
            }
            // Assigning here skips DeleteCurrentProjectMng: the previous project is not disposed
            // and neither CurrentProjectClosing nor CurrentProjectChanged is raised.
            set
            {
                _currentProjectMng = value;
            }
        }

        internal LicenseManager LicenseManager
        {
            get
            {
                // Creation is retried on each access while the field is null, so after a failure
                // any later access (IsValidLicense, Dispose, the network-loss handler) tries
                // again, and for non-SwpException failures it shows the error dialog again.
                if (_licenseManager == null)
                {
                    try
                    {
                        // Path of a file in the Windows system directory, given to LicenseManager
                        // as its fourth argument.
                        string desFile = Path.Combine(Environment.SystemDirectory, "mwp22.plx");
                        // Resets this executable's connection-update flag before the manager is
                        // built with the current connection settings, so
                        // OnSettings_ConnectionSettingsChanged ignores changes until the flag is
                        // set again.
                        PlantToolsSettings.TouchConnectionUpdateNeeded(ConnectionUpdateKey, false);
                        _licenseManager = new LicenseManager(
                                    AppConfig.ServerURL,
                                    this.AssemblyKey,
                                    this.AssemblyVersion.ToString(),
                                    desFile,
                                    SettingsManager.Instance.PlantToolsSettings.ConnectionSettings,
                                    null);
                        // Losing a network license and any product status change both lead back to
                        // the main form's CheckState.
                        _licenseManager.NetworkLicenseLost += new EventHandler(OnLicManager_NetworkLicenseLost);
                        _licenseManager.ProductStatusChanged += new EventHandler<ProductStatusChangedEventArgs>(OnProductStatusChanged);
                    }
                    catch (SwpException ex)
                    {
                        // Stored without a dialog; StartApplication then returns InvalidLicense
                        // and IsValidLicense(false) shows this message.
                        _licenseException = ex;
                    }
                    catch (Exception ex)
                    {
                        Log.Error("[StartApplication] - error", ex);
                        GenericDialog.ShowError(85, PlantToolsResources.ErrorText, ex.Message, ex);
                        Log.Error(ex.Message, ex);
                        // Leaving the field null lets the next access try creation again.
                        _licenseManager = null;
                    }
                }

                return _licenseManager;
            }
        }

        internal bool NeedsRestart
        {
            get
            {
                return _needsRestart;
            }
        }

        public Form MainForm
        {
            get
            {
                // Returns null before StartMainForm creates the form.
                return _mainForm;
            }
        }

        internal PropertiesPalette.PropertiesPaletteManager PropertiesPaletteManager
        {
            get
            {
                if (_propertiesPaletteMng == null)
                {
                    _propertiesPaletteMng = new PropertiesPalette.PropertiesPaletteManager();
                }

                return _propertiesPaletteMng;
            }
        }

        internal RelationshipsPaletteManager RelationshipsPaletteManager
        {
            get
            {
                if (_relPaletteMng == null)
                {
                    _relPaletteMng = new RelationshipsPaletteManager();
                }

                return _relPaletteMng;
            }
        }

        internal TagConflictsPaletteManager TagConflictsPaletteManager
        {
            get
            {
                if (_tagConflictsPaletteMng == null)
                {
                    _tagConflictsPaletteMng = new TagConflictsPaletteManager();
                }

                return _tagConflictsPaletteMng;
            }
        }

        internal static string TemplatePidRelationshipTypesFileName
        {
            get
            {
                // Resolved next to the Manager assembly's file location, not the process working
                // directory.
                return Path.Combine(
                    Path.GetDirectoryName(Assembly.GetAssembly(typeof(Manager)).Location),
                    "PIDRelationshipTypes.xml");
            }
        }

        internal static string P3DRelationshipTypesTemplateFile
        {
            get
            {
                // Resolved from the same directory as TemplatePidRelationshipTypesFileName.
                return Path.Combine(
                    Path.GetDirectoryName(Assembly.GetAssembly(typeof(Manager)).Location),
                    "P3DRelationshipTypes.xml");
            }
        }

        internal IPalettesControler PalettesControler
        {
            get
            {
                // The main form is also the palette controller, so this returns null until
                // StartMainForm runs.
                return _mainForm;
            }
        }

        internal AutoCADVersion CurrentAutoCadVersion
        {
            get { return _currentAutoCadVersion; }
            set
            {
                _currentAutoCadVersion = value;
                // Mirrored into the static RegUtils.AutoCADVersion so that registry helpers use
                // the same version as this class.
                RegUtils.AutoCADVersion = _currentAutoCadVersion;
            }
        }

        #endregion

        #region Public Methods.

        /// <summary> 
        /// Clean up any resources. 
        /// </summary> 
        public void Dispose()
        {
            // The project is disposed before the license manager. Both fields end up null, so the
            // project part of a second Dispose call does nothing.
            if (_currentProjectMng != null)
            {
                _currentProjectMng.Dispose();
                _currentProjectMng = null;
            }

            // The check goes through the property, which tries to create a license manager if none
            // exists yet.
            if (LicenseManager != null)
            {
                LicenseManager.Dispose();
                _licenseManager = null;
            }
        }

        /// <summary>
        /// Returns InvalidLicense only when the license manager cannot be created; the license
        /// itself is not validated here. Otherwise it handles arguments and then blocks in
        /// StartMainForm until the main form closes, unless a restart is pending.
        /// </summary>
        internal AppReturnCode StartApplication(string[] args)
        {
            if (this.LicenseManager == null)
            {
                return AppReturnCode.InvalidLicense;
            }
            _firstStart = RegistrySettings.CheckApplicationFirstStart(RegKey);

            // Register Custom Functions at the beginning of the application.
            try
            {
                // Expression custom functions are registered before any project is opened from the
                // arguments; a failure is logged and startup goes on.
                CustomFunctions.RegisterCustomFunctions();
            }
            catch (Exception ex)
            {
                Log.Error("[StartApplication] - register expression custom functions", ex);
            }

            // Real command-line arguments take precedence over the temporary argument file, and
            // any non-Success result from them ends startup with that code.
            if ((args != null) && (0 < args.Length))
            {
                Registry.SetValue(RegKey, StartupProjectRegKey, string.Empty);
                AppReturnCode retCode = HandleCommandLineArguments(args);
                if (retCode != AppReturnCode.Success)
                {
                    return retCode;
                }
            }
            else if (File.Exists(PlantDataManager.MainForm.TempCommandLineArgsFile))
            {
                // Clearing the startup project value here matches the command-line branch.
                Registry.SetValue(RegKey, StartupProjectRegKey, string.Empty);

                // Each line of the file becomes one argument. The return code of the handler is
                // ignored, so errors are shown as dialogs but the main form still opens.
                string[] args2 = File.ReadLines(PlantDataManager.MainForm.TempCommandLineArgsFile).ToArray();
                HandleCommandLineArguments(args2);

                // Deleted after handling so the same arguments are not applied again on the next
                // start.
                File.Delete(PlantDataManager.MainForm.TempCommandLineArgsFile);
            }

            if (_appAboutToRestart)
            {
                return AppReturnCode.Success;
            }

            // Application.Run inside StartMainForm blocks, so this returns only after the main
            // form closes.
            return StartMainForm();
        }

        internal void ShowHelp()
        {
            string url = PlantToolsResources.ID_MENU_PlantDataManagerExe_HelpSource;
            // Opens the help resource configured for the executable's menu.
            ShowHelp(url);
        }

        internal void ShowHelp(string url)
        {
            try
            {
                // If the help viewer throws, the URL is handed to Process.Start so the shell can
                // open it. A failure there is swallowed as well, so ShowHelp never throws.
                HelpViewer.ShowHelp(url);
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

        internal StringCollection GetMRUProjects()
        {
            // The list is keyed by application name and current AutoCADVersion, so each version
            // keeps its own recent-project list.
            return MruProjectUtil.MostRecentlyUsedProjects(
                PlantToolsResources.ApplicationPDM_Name,
                this.CurrentAutoCadVersion);
        }

        internal void SaveMRUProjects(StringCollection mruProjects)
        {
            MruProjectUtil.SaveMostRecentlyUsedProjects(PlantToolsResources.ApplicationPDM_Name,
                this.CurrentAutoCadVersion,
                mruProjects);
        }

        /// <summary>
        /// Reads the version data stored in the project file. Support depends only on the
        /// configured AutoCADVersion and the project's major version; the parsed projectVersion is
        /// used only to name the project's version in the message.
        /// </summary>
        public bool CheckProjectIsSupported(string projectFile)
        {
            string majorVersion;
            string minorUpdateVersion;
            PlantProject_.GetProjectVersionInfo(projectFile, out majorVersion, out minorUpdateVersion);
            AutoCADVersion projectVersion = AutoCADVersionHelper.GetProjectVersion(majorVersion, minorUpdateVersion);
            bool projectIsSupported = AutoCADVersionHelper.IsProjectVersionSupported(this.Settings.AutoCADVersion, majorVersion);

            if (!projectIsSupported)
            {
                string mainInstruction = PlantToolsResources.Msg_NotSupportedAutocadVersion_Main;
                string content1 = string.Format(PlantToolsResources.Msg_NotSupportedAutocadVersion_Content,
                        AutoCADVersionHelper.GetAutoCADVersionDisplayName(projectVersion),
                        PlantToolsResources.ApplicationPDM_Name,
                        AutoCADVersionHelper.GetAutoCADVersionDisplayName(AutoCADVersionHelper.MinSupportedAutocadVersion),
                        AutoCADVersionHelper.GetAutoCADVersionDisplayName(AutoCADVersionHelper.MaxSupportedAutocadVersion));

                // Joining a one-element list returns content1 unchanged.
                string result = string.Join(Environment.NewLine, new List<string> { content1 });

                GenericDialog.ShowInfo(
                    1205, null, mainInstruction, result);
                // The field is cleared without Dispose or events; when called from
                // SetCurrentProject the previous project has already been disposed by this point.
                _currentProjectMng = null;
            }

            return projectIsSupported;
        }
        
        /// <summary>
        /// Does nothing when no project is open. Otherwise it raises CurrentProjectClosing first,
        /// reloads the settings from storage (which drops in-memory changes unless the caller
        /// restores them), and nulls the field in finally even if Dispose throws.
        /// </summary>
        private void DeleteCurrentProjectMng()
        {
            if (_currentProjectMng != null)
            {
                CurrentProjectClosing?.Invoke(this, EventArgs.Empty);
                // Load returns a new settings object that replaces the old one, so event handlers
                // attached to the old object by LoadSettings do not follow; SetCurrentProject
                // calls LoadSettings again afterwards to attach them.
                SettingsManager.Instance.PDMSettingsEXE = SettingsManager.Instance.PDMSettingsEXE.Load();
                try
                {
                    _currentProjectMng.Dispose();
                }
                finally
                {
                    _currentProjectMng = null;
                }
            }
        }

        /// <summary>
        /// Closes the current project and opens projectFile while carrying over the active part
        /// type and data view name. An empty or null path only closes the project and returns true.
        /// File and AcPlant errors become PDMException FileNotFound; a cancelled migration returns
        /// false; a UserCancelException is swallowed and, with result still true, the method
        /// returns true with no project open.
        /// </summary>
        internal bool SetCurrentProject(string projectFile)
        {
            var result = true;
            try
            {
                // With no project open, the new project starts on the PnId part; otherwise it
                // reopens on the part that was active.
                ProjectPartType activePartType = (_currentProjectMng != null) ?
                        _currentProjectMng.ActivePart.PartType : ProjectPartType.PnId;
                string currentDataView = _currentProjectMng?.ActivePart.CurrentDataViewName;
                // The settings are cloned before DeleteCurrentProjectMng reloads them from
                // storage; AssignFrom then copies the clone back, so unsaved in-memory settings
                // survive the project switch.
                PDMSettingsEXE tempSettings = SettingsManager.Instance.PDMSettingsEXE.Clone(false);
                DeleteCurrentProjectMng();
                
                SettingsManager.Instance.PDMSettingsEXE.AssignFrom(tempSettings, false);

                if (!string.IsNullOrEmpty(projectFile))
                {
                    string projectPath = Path.GetDirectoryName(projectFile);
                    bool isCollaborationProject = FenroNor.PlantToolsCommon.Utils.IsCollaborationProject(projectPath);
                    // Collaboration helpers are rebuilt for each project, based on whether its
                    // folder is a collaboration project, before RegisterRevisionDatabase or the
                    // support check can use them.
                    SettingsManager.Instance.CollaborationUtils = new CollaborationUtilsCli(projectFile, isCollaborationProject);

                    // Resetting the session flag lets RegisterRevisionDatabase run once for the
                    // project being opened.
                    _revDbRegisteredThisSession = false;
                    // The link configuration folder is checked and migrated, and the user
                    // notified, before the version check; this happens even for a project that
                    // will be rejected as unsupported.
                    CheckNotifyNewLinkConfigurationsFolder(projectPath);

                    result = this.CheckProjectIsSupported(projectFile);
                    if (!result)
                    {
                        DeleteCurrentProjectMng();
                        return result;
                    }
                    else
                    {
                        // The ProjectManager receives the string tables path from the last
                        // LoadSettings, together with the remembered part type and data view name.
                        _currentProjectMng = new ProjectManager(projectFile, _mainStringTablesPath, activePartType, currentDataView);
                    }
                }
                return result;
            }
            catch (FileNotFoundException ex)
            {
                DeleteCurrentProjectMng();
                throw new PDMException(PDMErrorType.FileNotFound, ex.Message);
            }
            catch (AcPlantException ex)
            {
                DeleteCurrentProjectMng();
                throw new PDMException(PDMErrorType.FileNotFound, ex.Message);
            }
            catch (PDMException)
            {
                DeleteCurrentProjectMng();
                throw;
            }
            catch (MigrationCancelledException)
            {
                Log.Info("PlantTools zip migration cancelled by the user; PlantTools is not active for this project.");
                DeleteCurrentProjectMng();
                return false;
            }
            catch (UserCancelException)
            {
                DeleteCurrentProjectMng();
            }
            catch (Exception)
            {
                DeleteCurrentProjectMng();
                throw;
            }
            finally
            {
                // The finally block tests the variable, not the returned value: after a cancelled
                // migration the method returns false, yet LoadSettings still runs if result was
                // true. It also runs while an exception is being rethrown.
                if (result == true)
                {
                    this.LoadSettings();
                }

                // Raised on every exit path, including rethrown exceptions, so listeners must
                // check CurrentProject for null.
                CurrentProjectChanged?.Invoke(this, EventArgs.Empty);
            }

            return result;
        }

        // Tracks whether revision DB registration has already been done this session.
        private static bool _revDbRegisteredThisSession = false;

        /// <summary>
        /// Registers &lt;ProjectFolder&gt;\ACPlantTools\ACProject.db at most once per opened
        /// project. It returns early when the flag is set, the project is null or the file does not
        /// exist; only in the last case can a later call try again. With manageConsole false the
        /// caller must have started the collaboration utilities already.
        /// </summary>
        internal static void RegisterRevisionDatabase(
            ProjectManager project,
            bool manageConsole = true)
        {
            if (_revDbRegisteredThisSession || project == null) return;
            string revDbPath = Path.Combine(
                project.ProjectFolder,
                "ACPlantTools",
                "ACProject.db");
            if (!File.Exists(revDbPath)) return;

            // Mark as handled to prevent duplicate calls
            _revDbRegisteredThisSession = true;

            // Comparing against true also treats null CollaborationUtils as a local project.
            if (SettingsManager.Instance.CollaborationUtils?.IsCollaborationProject() != true)
            {
                // Local project: register without Collaboration API
                SettingsManager.Instance.MiscUtils?.AddFile(revDbPath);
                return;
            }

            ICollaborationUtils utils = SettingsManager.Instance.CollaborationUtils;
            try
            {
                // The console is started with the configured AutoCADVersion only when this method
                // manages it, and the finally block closes it under the same condition even if the
                // upload fails.
                if (manageConsole) utils.Start(Manager.Instance.Settings.AutoCADVersion);
                utils.CreateProjectFile(revDbPath);
                utils.AddFileToServer(revDbPath, false);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
            finally
            {
                if (manageConsole) utils.Close();
            }
        }

        /// <summary>
        /// Asks LinkConfigurationsLocationUpdater to move the link configurations and shows an info
        /// dialog only when a move was needed. The first line says the old folder was deleted only
        /// when the migration succeeded; both variants name the new location.
        /// </summary>
        private static void CheckNotifyNewLinkConfigurationsFolder(string projectPath)
        {
            string newLocation;
            bool needsMigration, migrationSuccessful;
            LinkConfigurationsLocationUpdater.CheckMoveLinkConfigurations(projectPath,
                out newLocation, out needsMigration, out migrationSuccessful);
            if (needsMigration)
            {
                string mainInstruction = PlantToolsResources.LinkConfigsNewLocationNotification_MainInstruction;
                string content0Line0;
                if (migrationSuccessful)
                {
                    content0Line0 = string.Format(
                        PlantToolsResources.LinkConfigsNewLocationNotification_OldFolderDeleted_Content0_Line0,
                        newLocation);
                }
                else
                {
                    content0Line0 = string.Format(
                        PlantToolsResources.LinkConfigsNewLocationNotification_Content0_Line0,
                        newLocation);
                }
                string content0Line1 = PlantToolsResources.LinkConfigsNewLocationNotification_Content0_Line1;
                string content0 = String.Join(Environment.NewLine, new List<string> { content0Line0, content0Line1 });

                // Joining a one-element list with "|" returns content0 unchanged.
                string result = String.Join("|", new List<string> { content0 });
                GenericDialog.ShowInfo(87,
                    mainInstruction, result);
            }
        }

        internal Color GetStatusColor(ChangeStatus status)
        {
            // Each status reads its ARGB integer from the color settings; PcfUpdate and TagUpdate
            // share Status007Color, and any other status gets Color.Empty.
            switch (status)
            {
                case ChangeStatus.Added:
                    return Color.FromArgb(this.Settings.ColorSettings.Status001Color);
                case ChangeStatus.Deleted:
                    return Color.FromArgb(this.Settings.ColorSettings.Status002Color);
                case ChangeStatus.Modified:
                    return Color.FromArgb(this.Settings.ColorSettings.Status003Color);
                case ChangeStatus.BlockSwap:
                    return Color.FromArgb(this.Settings.ColorSettings.Status004Color);
                case ChangeStatus.PcfUpdate:
                case ChangeStatus.TagUpdate:
                    return Color.FromArgb(this.Settings.ColorSettings.Status007Color);
                case ChangeStatus.RenumberUpdate:
                    return Color.FromArgb(this.Settings.ColorSettings.Status008Color);
                default:
                    return Color.Empty;
            }
        }

        internal void ShowAutocadVersionChangedMessage(
                string invalidAutoCadVersionStr,
                string changeToAutoCadVersionStr)
        {
            // Nothing is shown unless both strings have text; both are parsed before the enum
            // overload is called.
            if ((string.IsNullOrWhiteSpace(invalidAutoCadVersionStr) == false) &&
                (string.IsNullOrWhiteSpace(changeToAutoCadVersionStr) == false))
            {
                AutoCADVersion invalidAutoCadVersion =
                    AutoCADVersionHelper.GetAutoCADVersionFromString(invalidAutoCadVersionStr);
                AutoCADVersion changeToAutoCadVersion =
                    AutoCADVersionHelper.GetAutoCADVersionFromString(changeToAutoCadVersionStr);
                this.ShowAutocadVersionChangedMessage(invalidAutoCadVersion, changeToAutoCadVersion);
            }
        }

        /// <summary>
        /// Shows the error dialog and writes the same text to the log.
        /// </summary>
        internal void ShowAutocadVersionChangedMessage(
                AutoCADVersion invalidAutoCadVersion,
                AutoCADVersion changeToAutoCadVersion)
        {
            string mainInstruction = PlantToolsResources.Msg_AutoCADVersionNotSupportedMainInstruction;

            string content = string.Format(PlantToolsResources.Msg_AutoCADVersionNotSupportedContent1,
                AutoCADVersionHelper.GetAutoCADVersionDisplayName(changeToAutoCadVersion),
                AutoCADVersionHelper.GetAutoCADVersionDisplayName(invalidAutoCadVersion));

            string content2 = PlantToolsResources.Msg_AutoCADVersionNotSupportedContent2;

            string result = string.Join("|", new List<string> { content, content2 });

            GenericDialog.ShowError(
                    88,
                    mainInstruction,
                    result);
            Log.Error(result);
        }

        /// <summary>
        /// Re-reads the configured version and registers folders and assemblies for it. Every
        /// subscription is removed before it is added, so repeated calls from Initialize and
        /// SetCurrentProject keep one handler per event; this also attaches the handlers to a
        /// settings object that has just been replaced.
        /// </summary>
        internal void LoadSettings()
        {
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnSettings_LanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnSettings_LanguageChanged;

            this.CurrentAutoCadVersion = Settings.AutoCADVersion;
            // A negative version means the stored value is not usable. The user is told about the
            // switch to the preferred version, which is then saved; a failed save is ignored, so
            // the same correction happens on the next load.
            if (this.CurrentAutoCadVersion < 0)
            {
                var prefAutoCadVersion = AutoCADVersionHelper.GetPreferedAutoCADVersion();
                this.ShowAutocadVersionChangedMessage(this.CurrentAutoCadVersion, prefAutoCadVersion);
                this.Settings.AutoCADVersion = prefAutoCadVersion;
                this.CurrentAutoCadVersion = prefAutoCadVersion;

                try
                {
                    this.Settings.Save(false);
                }
                catch (System.Exception)
                {
                }
            }

            PlantToolsSettings.ConnectionSettingsChanged -= OnSettings_ConnectionSettingsChanged;
            PlantToolsSettings.ConnectionSettingsChanged += OnSettings_ConnectionSettingsChanged;
            this.Settings.HighlightColorChanged -= OnSettings_HighlightColorChanged;
            this.Settings.HighlightColorChanged += OnSettings_HighlightColorChanged;

            this.Settings.AutoCADVersionChanged -= OnSettings_AutoCADVersionChanged;
            this.Settings.AutoCADVersionChanged += OnSettings_AutoCADVersionChanged;

            this.Settings.SelectionListBehaviourChanged -= OnSettings_SelectionListBehaviourChanged;
            this.Settings.SelectionListBehaviourChanged += OnSettings_SelectionListBehaviourChanged;

            string acadFolder = string.Empty;

            // Each supported version maps to a year folder name; any other value throws, so
            // acadFolder always has text after this switch.
            switch (this.CurrentAutoCadVersion)
            {
                case AutoCADVersion.AC2027:
                    acadFolder = "2027";
                    break;
                case AutoCADVersion.AC2026:
                    acadFolder = "2026";
                    break;
                case AutoCADVersion.AC2025:
                    acadFolder = "2025";
                    break;
                case AutoCADVersion.AC2024:
                    acadFolder = "2024";
                    break;
                case AutoCADVersion.AC2023:
                    acadFolder = "2023";
                    break;
                case AutoCADVersion.AC2022:
                    acadFolder = "2022";
                    break;
                default:
                    throw new PDMException("Unknown AutoCAD version: " + this.CurrentAutoCadVersion);
            }

            // Debug dump of every installed version entry, bracketed by start and end markers.
            Log.Debug(StringUtils.DebuStartEndMsg("AutocadPlantVersions...", true));
            foreach (var item in Manager.AutocadPlantVersions)
            {
                Log.Debug(StringUtils.DebuStartEndMsg("AcadVersion: <" + item.AcadVersion + ">", bStart: true));
                Log.Debug(StringUtils.DebuStartEndMsg("AcadKey: <" + item.AcadKey + ">", bStart: true));
                Log.Debug(StringUtils.DebuStartEndMsg($"AutoCADVersion: <{item.AutoCADVersion}>"));
                Log.Debug(StringUtils.DebuStartEndMsg("AcadLanguageKey: <" + item.AcadLanguageKey + ">"));
                Log.Debug(StringUtils.DebuStartEndMsg("AcadCountryKey: <" + item.AcadCountryKey + ">"));
                Log.Debug(StringUtils.DebuStartEndMsg("AcadRegistryKey: <" + item.AcadRegistryKey + ">"));
                Log.Debug(StringUtils.DebuStartEndMsg("AcadLanguageRegistryKey: <" + item.AcadLanguageRegistryKey + ">"));
                Log.Debug(StringUtils.DebuStartEndMsg("AcadLocation: <" + item.AcadLocation + ">"));
                Log.Debug(StringUtils.DebuStartEndMsg("AcadLanguageLocation: <" + item.AcadLanguageLocation + ">"));
                Log.Debug(StringUtils.DebuStartEndMsg($"AcadLanguage: <{item.AcadLanguage}>"));
                Log.Debug(StringUtils.DebuStartEndMsg("AcadKey: <" + item.AcadKey + ">", bStart: false));

                Log.Debug(StringUtils.DebuStartEndMsg("PlantKey: <" + item.PlantKey + ">", bStart: true));
                Log.Debug(StringUtils.DebuStartEndMsg("PlantLanguageKey: <" + item.PlantLanguageKey + ">"));
                Log.Debug(StringUtils.DebuStartEndMsg("PlantCountryKey: <" + item.PlantCountryKey + ">"));
                Log.Debug(StringUtils.DebuStartEndMsg("PlantRegistryKey: <" + item.PlantRegistryKey + ">"));
                Log.Debug(StringUtils.DebuStartEndMsg("PlantLanguageRegistryKey: <" + item.PlantLanguageRegistryKey + ">"));
                Log.Debug(StringUtils.DebuStartEndMsg("PlantLocation: <" + item.PlantLocation + ">"));
                Log.Debug(StringUtils.DebuStartEndMsg("PlantContentFolder: <" + item.PlantContentFolder + ">"));
                Log.Debug(StringUtils.DebuStartEndMsg("PlantLanguageLocation: <" + item.PlantLanguageLocation + ">"));
                Log.Debug(StringUtils.DebuStartEndMsg($"PlantLanguage: <{item.PlantLanguage}>"));
                Log.Debug(StringUtils.DebuStartEndMsg("PlantKey: <" + item.PlantKey + ">", bStart: false));
                Log.Debug(StringUtils.DebuStartEndMsg("AcadVersion: <" + item.AcadVersion + ">", bStart: false));
            }
            Log.Debug(StringUtils.DebuStartEndMsg("AutocadPlantVersions...", bStart: false));

            if (!string.IsNullOrEmpty(acadFolder))
            {
                // For AC2024 this yields Program.GeneralDllPath\2024, which becomes a module
                // directory and, through _mainStringTablesPath, the string tables path of later
                // projects.
                _mainStringTablesPath = Path.Combine(Program.GeneralDllPath, acadFolder);
                Program.AddModulDirectory(_mainStringTablesPath);
            }

            // Get installed Autocad Version
            AutocadDefinition = Manager.AutocadPlantVersions[this.CurrentAutoCadVersion, Language.English];
            // Only an installed entry adds folders; otherwise no CAD or plant folders are added
            // and PathVariablesUtilities receives null.
            if (AutocadDefinition != null)
            {
                List<String> allFolders = new List<String>();
                allFolders.Add(AutocadDefinition.AcadLanguageLocation);
                allFolders.Add(AutocadDefinition.PlantLanguageLocation);
                allFolders.Add(AutocadDefinition.AcadLocation);
                allFolders.Add(AutocadDefinition.PlantLocation);
                foreach (String folder in allFolders)
                {
                    Program.AddModulDirectory(folder);
                }
            }

            // Check to see if the list of local engines is ok
            String progFolder32 = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
            // Built from the shared Common Program Files folder plus "Autodesk
            // Shared\Components\<year folder>"; each direct subfolder becomes a native DLL
            // directory.
            String autodeskFldr = Path.Combine(progFolder32, "Autodesk Shared", "Components", acadFolder);
            if (Directory.Exists(autodeskFldr))
            {
                foreach (String subFolder in Directory.GetDirectories(autodeskFldr))
                {
                    Program.AddNativeDllDirectory(subFolder);
                }
            }

            // Module directories are searched in the order Program.ModuleDirectories returns them.
            // The first PnPMsSQLEngine.dll that loads ends the search; a file that fails to load
            // is skipped and the next directory is tried.
            foreach (String s in Program.ModuleDirectories)
            {
                string engineLib = System.IO.Path.Combine(s, "PnPMsSQLEngine.dll");
                if (File.Exists(engineLib))
                {
                    try
                    {
                        Assembly.LoadFrom(engineLib);
                        break;
                    }
                    catch (System.Exception)
                    {
                    }
                }
            }

            var assemblyInfo = Assembly.GetAssembly(GetType());

            // Path variables are initialized after the directories are registered, using the
            // resolved version and definition, which may be null.
            PathVariablesUtilities.Initialize(this.CurrentAutoCadVersion, AutocadDefinition, AutocadPlantVersions);
            FenroNor.AcPlant.LanguageManager.Instance.UpdateLanguage(false);
        }

        internal string GetStartupProject()
        {
            // Returns null when the value is missing or is not a string.
            return Registry.GetValue(RegKey, StartupProjectRegKey, null) as string;
        }

        internal void SetStartupProject(string value)
        {
            Registry.SetValue(RegKey, StartupProjectRegKey, value);
        }
        #endregion

        #region Private Methods.

        /// <summary>
        /// Marks the executable as loaded, builds the main form, makes it the owner of license
        /// dialogs, applies the skin and runs the message loop. The loaded flag is cleared in
        /// finally even if the loop throws; otherwise the result is always Success.
        /// </summary>
        private AppReturnCode StartMainForm()
        {
            this.IsPlantDataManagerEXELoaded = true;

            try
            {
                _mainForm = new MainForm();
                // The property is non-null here on the StartApplication path, because that path
                // returned early when creation failed.
                this.LicenseManager.Owner = _mainForm;

                // Detach-then-attach keeps a single skin handler.
                PlantToolSkins.PlantToolsSkinChanged -= OnCurrentSkinChanged;
                PlantToolSkins.PlantToolsSkinChanged += OnCurrentSkinChanged;
                SetCurrentSkin();
                Application.Run(_mainForm);
            }
            finally
            {
                this.IsPlantDataManagerEXELoaded = false;
            }

            return AppReturnCode.Success;
        }

        private void OnCurrentSkinChanged(object sender, SkinEventArgs e)
        {
            this.SetCurrentSkin();
        }

        private void SetCurrentSkin()
        {
            // An empty preferred skin falls back to the DevExpress default style; the form is
            // refreshed in both cases.
            if (!string.IsNullOrEmpty(SkinStyleManager.Instance.PreferedSkin))
            {
                _mainForm.LookAndFeel.SetSkinStyle(SkinStyleManager.Instance.PreferedSkin);
            }
            else
            {
                _mainForm.LookAndFeel.SetSkinStyle(DevExpress.LookAndFeel.SkinStyle.DevExpress);
            }

            _mainForm.Refresh();
        }

        /// <summary>
        /// Parses the arguments twice with one definition object. The first pass knows only the two
        /// version options, and its values decide whether /PROJECT is required in the second pass,
        /// which adds the remaining options. Parse errors return InvalidCmdLineArgs, so do failures
        /// while opening the project, and a bad /VIEW returns InvalidDataView.
        /// </summary>
        private AppReturnCode HandleCommandLineArguments(string[] args)
        {
            string prevCadVersion = null;
            string newCadVersion = null;
            CmdLineArguments cmdArgObj = null;
            if ((args != null) && (args.Length > 0))
            {
                CmdLineArgumentsDefinition cmdArgDefObj = new CmdLineArgumentsDefinition();

                try
                {
                    bool projectRequired = true;

                    cmdArgDefObj.AddArgumentType("/PREVACADVERSION", false, true);
                    cmdArgDefObj.AddArgumentType("/NEWACADVERSION", false, true);
                    cmdArgObj = new CmdLineArguments(cmdArgDefObj, args, true);
                    prevCadVersion = cmdArgObj.GetArgumentValue("/PREVACADVERSION");
                    newCadVersion = cmdArgObj.GetArgumentValue("/NEWACADVERSION");

                    // Either version option alone makes /PROJECT optional; for example
                    // "/PREVACADVERSION x" with no project parses, but shows no message, because
                    // the message further down needs both values.
                    if (!string.IsNullOrWhiteSpace(prevCadVersion) ||
                        !string.IsNullOrWhiteSpace(newCadVersion))
                    {
                        projectRequired = false;
                    }

                    cmdArgDefObj.AddArgumentType("/PROJECT", projectRequired, true);
                    cmdArgDefObj.AddArgumentType("/DWG", false, true);
                    cmdArgDefObj.AddArgumentType("/VIEW", false, true);
                    cmdArgDefObj.AddArgumentType("/PID", false, false);
                    cmdArgDefObj.AddArgumentType("/P3D", false, false);
                    cmdArgObj = new CmdLineArguments(cmdArgDefObj, args, false);
                }
                catch (CmdLineArgumentsException ex)
                {
                    GenericDialog.ShowError(1321,
                        PlantToolsResources.ErrorText,
                        ex.Message,
                        ex);
                    Log.Error(ex.Message, ex);
                    return AppReturnCode.InvalidCmdLineArgs;
                }
            }

            if (cmdArgObj != null)
            {
                string project = cmdArgObj.GetArgumentValue("/PROJECT");
                string view = cmdArgObj.GetArgumentValue("/VIEW");
                string drawing = cmdArgObj.GetArgumentValue("/DWG");

                try
                {
                    if ((!string.IsNullOrWhiteSpace(prevCadVersion)) &&
                        (!string.IsNullOrWhiteSpace(newCadVersion)))
                    {
                        this.ShowAutocadVersionChangedMessage(prevCadVersion, newCadVersion);
                    }

                    // The return value is ignored; an unsupported project leaves CurrentProject
                    // null, so the part, view and drawing steps below are skipped.
                    if (!string.IsNullOrWhiteSpace(project))
                    {
                        this.SetCurrentProject(project);
                    }
                }
                catch (PDMException ex)
                {
                    // The dialog IDs differ by error type, but every PDMException ends with
                    // InvalidCmdLineArgs.
                    if (ex.ErrorType == PDMErrorType.NoProjectSpecified)
                    {
                        GenericDialog.ShowError(90,
                            PlantToolsResources.ErrorText,
                            ex.Message,
                            ex);
                        Log.Error(ex.Message, ex);
                    }
                    else if (ex.ErrorType == PDMErrorType.FileNotFound)
                    {
                        GenericDialog.ShowError(91,
                            PlantToolsResources.ErrorText,
                            ex.Message,
                            ex);
                        Log.Error(ex.Message, ex);
                    }
                    else
                    {
                        GenericDialog.ShowError(92,
                            PlantToolsResources.ErrorText,
                            ex.Message,
                            ex);
                        Log.Error(ex.Message, ex);
                    }

                    return AppReturnCode.InvalidCmdLineArgs;
                }
                catch (Exception ex)
                {
                    GenericDialog.ShowError(93,
                        PlantToolsResources.ErrorText,
                        ex.Message,
                        ex);
                    Log.Error(ex.Message, ex);
                    return AppReturnCode.InvalidCmdLineArgs;
                }

                if (_appAboutToRestart)
                {
                    return AppReturnCode.Success;
                }

                if (this.CurrentProject != null)
                {
                    // /P3D selects the Piping part; without it PnId is selected, and only the
                    // Piping switch is guarded for PDMException.
                    if (cmdArgObj.IsArgumentPresent("/P3D") == true)
                    {
                        try
                        {
                            this.CurrentProject.SetActivePartType(ProjectPartType.Piping);
                        }
                        catch (PDMException pdmEx)
                        {
                            GenericDialog.ShowError(94,
                                PlantToolsResources.ErrorText,
                                pdmEx.Message,
                                pdmEx);
                            Log.Error(pdmEx.Message, pdmEx);
                            return AppReturnCode.InvalidProject;
                        }
                    }
                    else
                    {
                        this.CurrentProject.SetActivePartType(ProjectPartType.PnId);
                    }
                }

                if ((!string.IsNullOrEmpty(view)) &&
                    (this.CurrentProject != null) &&
                    (this.CurrentProject.ActivePart != null))
                {
                    // The /VIEW value is tried as a view type, then as a display name in the
                    // current language, then as a display name in the other supported language.
                    ViewHandlerBase viewToActivate = this.CurrentProject.ActivePart.GetViewByType(view);
                    if (viewToActivate == null)
                    {
                        viewToActivate = this.CurrentProject.ActivePart.GetViewByDisplayName(view);

                        if (viewToActivate == null)
                        {
                            var tempCulture = PlantToolsResources.Culture;
                            string propertiesViewName;
                            string drawingViewName;
                            string reportViewName;

                            try
                            {
                                // The resource culture is switched briefly to the other language
                                // (English when German is preferred, German otherwise) to read
                                // that language's view names, and finally restores it. For
                                // example, with a German interface an English project data view
                                // name matches propertiesViewName and is then looked up by its
                                // current-language display name.
                                PlantToolsResources.Culture =
                                    (FenroNor.AcPlant.LanguageManager.Instance.PreferredLanguage == Language.German) ? new CultureInfo("en") : new CultureInfo("de");
                                propertiesViewName = PlantToolsResources.ProjectData;
                                drawingViewName = PlantToolsResources.DrawingData;
                                reportViewName = PlantToolsResources.ProjectReports;
                            }
                            finally
                            {
                                PlantToolsResources.Culture = tempCulture;
                            }

                            if (view.Equals(propertiesViewName, StringComparison.CurrentCultureIgnoreCase) == true)
                            {
                                viewToActivate = this.CurrentProject.ActivePart.GetViewByDisplayName(PlantToolsResources.ProjectData);
                            }
                            else if (view.Equals(drawingViewName, StringComparison.CurrentCultureIgnoreCase) == true)
                            {
                                viewToActivate = this.CurrentProject.ActivePart.GetViewByDisplayName(PlantToolsResources.DrawingData);
                            }
                            else if (view.Equals(reportViewName, StringComparison.CurrentCultureIgnoreCase) == true)
                            {
                                viewToActivate = this.CurrentProject.ActivePart.GetViewByDisplayName(PlantToolsResources.ProjectReports);
                            }
                        }
                    }

                    // A view that cannot be resolved is a hard error: the dialog names /VIEW and
                    // startup stops.
                    if (viewToActivate == null)
                    {
                        string mainInstruction = PlantToolsResources.Msg_InvalidCommandLineArgument_MainInstruction;

                        string content0Line0 = string.Format(PlantToolsResources.Msg_InvalidCommandLineArgument_Content0_Line0,
                            "/VIEW");

                        string content0Line1 = PlantToolsResources.Msg_InvalidCommandLineArgument_Content0_Line1;

                        string content0 = String.Join(Environment.NewLine, new List<String> { content0Line0, content0Line1 });

                        string result = String.Join("|", new List<String> { content0 });
                        GenericDialog.ShowError(95,
                            mainInstruction,
                            result);
                        Log.Error(result);
                        return AppReturnCode.InvalidDataView;
                    }

                    this.CurrentProject.ActivePart.CurrentDataView = viewToActivate;
                }

                if ((!string.IsNullOrEmpty(drawing)) &&
                    (this.CurrentProject != null) &&
                    (this.CurrentProject.ActivePart != null))
                {
                    // Without /VIEW, a /DWG value switches to the drawing data view when the part
                    // has one, so the selection is visible.
                    if (string.IsNullOrEmpty(view))
                    {
                        ViewHandlerBase viewToActivate =
                            this.CurrentProject.ActivePart.GetViewByType(DataViewType.DrawingData);
                        if (viewToActivate != null)
                        {
                            this.CurrentProject.ActivePart.CurrentDataView = viewToActivate;
                        }
                    }

                    var selDrawings = this.CurrentProject.ActivePart.SelectedDrawings;

                    // Drawing names are separated by commas only, so "A,B" gives two filters;
                    // spaces around the names are kept.
                    string[] filter = drawing.Split(',');
                    // If SelectDrawings reports failure, the dialog names /DWG and
                    // InvalidCmdLineArgs is returned.
                    if (!CurrentProject.ActivePart.SelectDrawings(filter))
                    {
                        string mainInstruction = PlantToolsResources.Msg_InvalidCommandLineArgument_MainInstruction;

                        string content0Line0 = string.Format(
                                PlantToolsResources.Msg_InvalidCommandLineArgument_Content0_Line0,
                                "/DWG");

                        string content0Line1 = PlantToolsResources.Msg_InvalidCommandLineArgument_Content0_Line1;

                        string content0 = String.Join(Environment.NewLine, new List<String> { content0Line0, content0Line1 });

                        string result = String.Join("|", new List<String> { content0 });
                        GenericDialog.ShowError(96,
                            mainInstruction,
                            result);
                        Log.Error(result);
                        return AppReturnCode.InvalidCmdLineArgs;
                    }

                    var selDrawings2 = this.CurrentProject.ActivePart.SelectedDrawings;
                }
            }

            return AppReturnCode.Success;
        }

        private void OnSettings_LanguageChanged(object sender, EventArgs e)
        {
            // A language change refreshes the open project's data; with no project open it does
            // nothing.
            if (_currentProjectMng != null)
            {
                _currentProjectMng.RefreshData();
            }
        }

        private void OnSettings_ConnectionSettingsChanged(object sender, EventArgs e)
        {
            // Only changes flagged for this executable's key are applied; the LicenseManager
            // getter clears the flag when it builds the manager.
            if (!PlantToolsSettings.IsConnectionUpdateNeeded(ConnectionUpdateKey))
            {
                return;
            }

            // The field is used instead of the property so that a settings change never triggers
            // license manager creation; the manager gets a clone of the new connection settings.
            if (_licenseManager != null)
            {
                _licenseManager.ConnectionSettings = SettingsManager.Instance.PlantToolsSettings.ConnectionSettings.Clone();
            }

            Log.Info("Connection settings updated");
        }

        private void OnSettings_HighlightColorChanged(object sender, EventArgs e)
        {
            HighlightColorChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnSettings_AutoCADVersionChanged(object sender, EventArgs e)
        {
            // Switching the AutoCADVersion is only recorded; callers read NeedsRestart and act on
            // it.
            _needsRestart = true;
        }

        private void OnSettings_SelectionListBehaviourChanged(object sender, EventArgs e)
        {
            SelectionListBehaviourChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Warns that the network license was lost, then activates again and re-checks silently. If
        /// the license is still invalid, it shows the disabled-application error and lets the main
        /// form update its state.
        /// </summary>
        private void OnLicManager_NetworkLicenseLost(object sender, EventArgs e)
        {
            string mainInstruction = PlantToolsResources.Msg_NwLicenseLost_MainInstruction;

            string content0 = PlantToolsResources.Msg_NwLicenseLost_Content0;

            string content1 = PlantToolsResources.Msg_NwLicenseLost_Content1;

            string result = string.Join("|", new List<string> { content0, content1 });

            GenericDialog.ShowWarning(
                97, _mainForm, mainInstruction,
                result);

            LicenseManager.Activate();
            if (IsValidLicense() == false)
            {
                mainInstruction = PlantToolsResources.Msg_NoValidLicenseAppDisabled_MainInstruction;

                content0 = PlantToolsResources.Msg_NoValidLicenseAppDisabled_Content0;

                content1 = PlantToolsResources.Msg_NoValidLicenseAppDisabled_Content1;

                result = string.Join("|", new List<string> { content0, content1 });
                GenericDialog.ShowError(98,
                    _mainForm,
                    mainInstruction,
                    result);
                Log.Error(result);

                if (_mainForm != null)
                {
                    _mainForm.CheckState();
                }
            }
        }

        /// <summary>
        /// Uses the lazy LicenseManager property, so the first call may create the manager. If none
        /// exists, the stored SwpException is shown only when silent is false, and false is
        /// returned. Otherwise CheckLicense runs with the given silent value and IsLicenseValid is
        /// returned; either result is stored in _lastIsValidLicense.
        /// </summary>
        internal bool IsValidLicense(bool silent = true)
        {
            if (this.LicenseManager == null)
            {
                if ((_licenseException != null) && (silent == false))
                {
                    GenericDialog.ShowError(1111,
                            PlantToolsResources.ErrorText,
                            _licenseException.Message,
                            _licenseException);
                    Log.Error(_licenseException.Message, _licenseException);
                }

                // The assignment expression stores false and returns it.
                return _lastIsValidLicense = false;
            }

            this.LicenseManager.CheckLicense(silent, true, false);
            return _lastIsValidLicense = this.LicenseManager.IsLicenseValid;
        }

        private void OnProductStatusChanged(object sender, ProductStatusChangedEventArgs e)
        {
            // Status changes before the main form exists are ignored.
            if (_mainForm != null)
            {
                _mainForm.CheckState();
            }
        }

        #endregion
    }
}
