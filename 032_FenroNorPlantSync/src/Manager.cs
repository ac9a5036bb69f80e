using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FenroNor.AcPlant;
using FenroNor.AcPlant.AcadRibbon;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.PSSettings;
using FenroNor.PlantProjectConfig.Configs.PSSettings.Enums;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.HelpViewer;
using FenroNor.Swp;
using DevExpress.XtraEditors;
using log4net;
using Autodesk.Windows;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.ProcessPower.ProjectManager;

namespace FenroNor.PlantSync
{
    /// <summary>
    /// Central manager for PlantSync, to be used by all GUI Implementations
    /// </summary>
    internal sealed class Manager
    {
        #region Private Static Fields

        // Registry Key
        private const string RegKey = @"HKEY_LOCAL_MACHINE\Software\FenroNor\PlantTools\PlantSync";
        // string tables folder for main string tables
        private const string MainStringTablesFolder2027 = "2027";
        private const string MainStringTablesFolder2026 = "2026";
        private const string MainStringTablesFolder2025 = "2025";
        private const string MainStringTablesFolder2024 = "2024";
        private const string MainStringTablesFolder2023 = "2023";
        private const string MainStringTablesFolder2022 = "2022";
        private const string MainStringTablesFolder2020 = "2020";
        private const string MainStringTablesFolder2019 = "2019";
        private const string MainStringTablesFolder2018 = "2018";
        private const string MainStringTablesFolder2017 = "2017";
        private const string MainStringTablesFolder2016 = "2016";
        private const string MainStringTablesFolder2015 = "2015";
        private const string MainStringTablesFolder2014 = "2014";
        private const string MainStringTablesFolder2013 = "2013";
        private const string MainStringTablesFolder2012 = "2012";
        private const string MainStringTablesFolder2011 = "2011";
        private const string MainStringTablesFolder2010 = "2010";
        private const string MainStringTablesFolder2009 = "2009";
        private const string ConfigFileName = "PlantSync.config.xml";

        #endregion


        #region Private Static Properties

        // logger
        private static ILog Log => LogHelper.Log();

        #endregion

        private static AppConfig _appConfig;

        #region Private Instance Fields

        // Singleton
        private static Manager _instance;
        // License-Objekt
        private Swp.LicenseManager _licenseManager;
        // license manager has already been loaded
        private bool _licenseLoaded;
        // exception that occured on license manager load
        private SwpException _licenseException;
        //indicator that checks the product license validity
        private bool _lastIsValidLicense = true;
        

        // PlantSync settings
        private PSSettings _settings;
        // indicator for first application start
        private bool _firstStart;
        // main form
        private MainForm _mainForm;
        // sync manager
        private SyncManager _syncManager;
        // presync helper
        private PresyncHelper _presyncHelper;
        private AssemblyName _assemblyDef;

        #endregion

        #region Internal Static Properties

        // Key to indicate that license settings are update to be a PlantSync variant
        internal static string ConnectionUpdateKey => PlantToolsResources.ApplicationPS_Name + "_PLG";

        #endregion

        /// <summary>
        /// Get/set if the PlantSync API is loaded.
        /// </summary>
        internal bool IsPlantSyncAPILoaded
        {
            // The flag is kept in AllModuleSettings, not in this instance.
            get { return AllModuleSettings.IsPlantSyncAPILoaded; }
            set { AllModuleSettings.IsPlantSyncAPILoaded = value; }
        }

        #region Internal Constructors

        /// <summary>
        /// Create new instance of PlantSync Manager.
        /// </summary>
        internal Manager()
        {
            // Indicator should be returned before the registry entry is 
            // written to get an default constructor
            _firstStart = RegistrySettings.CheckApplicationFirstStart(RegKey);
        }

        #endregion

        #region Internal Static Properties

        /// <summary>
        /// Singleton property to access PlantSync Manager instance. The Singleton is created on first access.
        /// </summary>
        internal static Manager Instance
        {
            get
            {
                return _instance ?? (_instance = new Manager());
            }
        }

        /// <summary>
        /// Get AssemblyName of this module.
        /// </summary>
        internal AssemblyName AssemblyDef => _assemblyDef ?? (_assemblyDef = Assembly.GetExecutingAssembly().GetName());

        /// <summary>
        /// Get AssemblyKey of this module.
        /// </summary>
        internal string AssemblyKey => PlantToolsResources.ApplicationPS_Name;

        /// <summary>
        /// Get AssemblyName of this module.
        /// </summary>
        internal string AssemblyName => AssemblyDef.Name;

        /// <summary>
        /// Get AssemblyVersion of this module.
        /// </summary>
        internal Version AssemblyVersion => AssemblyDef.Version;

        /// <summary>
        /// Lazy load app config. If something goes wrong or file isn't found, use new app config object instead.
        /// </summary>
        internal static AppConfig AppConfig
        {
            get
            {
                if (_appConfig == null)
                {
                    try
                    {
                        // An exception or a null result falls back to a default AppConfig. The
                        // result is cached in a static field, so the file is read at most once.
                        _appConfig = AppConfig.FromXml(AssembleAppConfigFilePath());
                    }
                    catch
                    {
                    }

                    if (_appConfig == null)
                    {
                        _appConfig = new AppConfig();
                    }
                }

                return _appConfig;
            }
        }

        #endregion

        #region Internal Properties

        //returns the license manager for the application
        internal Swp.LicenseManager LicenseManager
        {
            get
            {
                // The licence manager is loaded at most once, because _licenseLoaded is set in
                // finally. After a failure, later reads return null without retrying, and
                // _licenseException keeps the cause for IsValidLicense. Exceptions other than
                // SwpException still propagate, but they also mark the load as done.
                if (_licenseManager == null && !_licenseLoaded)
                {
                    try
                    {
                        //get the dll path
                        string smaDllPath = Path.Combine(Environment.SystemDirectory, "smadev22.dll");
                        // Touched before construction under ConnectionUpdateKey, the same key
                        // OnSettings_ConnectionSettingsChanged checks.
                        PlantToolsSettings.TouchConnectionUpdateNeeded(ConnectionUpdateKey, false);

                        // Owner is the main form at the time of the first access, or null if no
                        // form exists yet.
                        _licenseManager =
                            new Swp.LicenseManager(AppConfig.ServerURL, AssemblyKey, AssemblyVersion.ToString(), smaDllPath,
                                               SettingsManager.Instance.PlantToolsSettings.ConnectionSettings)
                            { Owner = _mainForm };
                        _licenseManager.NetworkLicenseLost += OnLicenseMng_NetworkLicenseLost;
                        _licenseManager.ProductStatusChanged += OnProductStatusChanged;
                        _licenseManager.CheckLicense(true);
                    }
                    catch (SwpException licenseException)
                    {
                        _licenseException = licenseException;
                    }
                    finally
                    {
                        _licenseLoaded = true;
                    }
                }

                return _licenseManager;
            }
        }

        //returns if license is valid 
        internal bool IsValidLicense(bool silent=true)
        {
            if (LicenseManager == null)
            {
                if (_licenseException != null && !silent)
                {
                    GenericDialog.ShowError(Misc.ErrorOccurredInPlantSync, PlantToolsResources.ErrorText, _licenseException.Message, _licenseException);
                    Log.Error(_licenseException.Message, _licenseException);
                }
                // A missing licence manager counts as invalid, and the result is stored for
                // VetoCommandIfInList. The load error is shown and logged only on a non-silent
                // call.
                return _lastIsValidLicense = false;
            }

            LicenseManager.CheckLicense(silent, true, false);
            // _lastIsValidLicense starts as true, so until the first check VetoCommandIfInList
            // passes true.
            return _lastIsValidLicense = (LicenseManager.IsLicenseValid);
        }

        /// <summary>
        /// Get PlantSync Settings 
        /// </summary>
        internal PSSettings Settings => _settings;

        /// <summary>
        /// Get the name of the current sync configuration
        /// </summary>
        internal string CurrentConfigurationName
        {
            get
            {
                // Returns empty, not null, before a sync manager exists.
                return _syncManager != null ? _syncManager.SyncConfigurationName : String.Empty;
            }
        }

        /// <summary>
        /// Get the sync manager instance.
        /// </summary>
        internal SyncManager SyncManager
        {
            get 
            {
                if (_syncManager == null)
                {
                    // CreateSyncManager shows and logs a failure and then returns null. The field
                    // stays null, so the next access tries again and shows the error again.
                    _syncManager = CreateSyncManager();
                }
                return _syncManager; 
            }
        }

        /// <summary>
        /// Get template project name 
        /// </summary>
        internal string SourceProjectName
        {
            get { return SyncManager.SourceProjectName; }
        }

        /// <summary>
        /// Get template project version 
        /// </summary>
        internal string SourceProjectVersion
        {
            get { return SyncManager.SourceProjectVersion; }
        }

        /// <summary>
        /// Get template project description 
        /// </summary>
        internal string SourceProjectDescription
        {
            get { return SyncManager.SourceProjectDescription; }
        }

        /// <summary>
        /// Get template project path
        /// </summary>
        internal string SourceProjectPath
        {
            get { return SyncManager.SourceProjectPath; }
        }

        /// <summary>
        /// Get if the template project is valid
        /// </summary>
        internal bool SourceProjectValid
        {
            get { return SyncManager.SourceProjectValid; }
        }

        /// <summary>
        /// Get indicator if the settings needs to be shown for the first runtime time. 
        /// </summary>
        internal bool MustShowSettings
        {
            get { return _firstStart; }
        }

        /// <summary>
        /// Get indicator if sync can be performed with the current data. 
        /// </summary>
        internal bool HasAllData
        {
            get { return SyncManager.HasAllData; }
        }

        /// <summary>
        /// Get the current AutoCAD project (if PlantSync has been started from PlantDesign)
        /// </summary>
        internal string CurrentAcadProject => SyncManager.GetCurrentAcadProject();

        #endregion

        #region Internal Methods

        internal string GetCurrentConfigFilesDirectory()
        {
            var result = ConfigFilesGeneralPath();

            try
            {
                // The general path is the fallback in every case: an unresolved source project, an
                // empty or relative custom path, an enum value without a case, or an
                // ArgumentException from Path.Combine, such as a null relative path.
                switch (_settings.SyncFileLocationType)
                {
                    case SyncFilesLocationType.General:
                        result = ConfigFilesGeneralPath();
                        break;

                    case SyncFilesLocationType.Project:
                        // The result depends on the current source project, so SetTemplateProject
                        // must come before listing or resolving configurations stored in the
                        // project.
                        if (!string.IsNullOrEmpty(SyncManager.SourceProjectPath))
                        {
                            result = Path.Combine(SyncManager.SourceProjectPath, Settings.SyncFilesProjectRelativePath);
                        }
                        else
                        {
                            Log.Warn($"[GetCurrentConfigFilesDirectory] - the sync files location is the project, but no source project is resolved yet; using the general location <{result}>.");
                        }
                        break;

                    case SyncFilesLocationType.Custom:
                        // A relative custom path is not resolved against any base folder; it is
                        // rejected.
                        if (!string.IsNullOrEmpty(Settings.SyncFilesCustomPath) && Path.IsPathRooted(Settings.SyncFilesCustomPath))
                        {
                            result = Settings.SyncFilesCustomPath;
                        }
                        else
                        {
                            Log.Warn($"[GetCurrentConfigFilesDirectory] - the custom sync files path <{Settings.SyncFilesCustomPath}> is empty or not absolute; using the general location <{result}>.");
                        }
                        break;
                }
            }
            catch (ArgumentException e)
            {
                Log.Error($"[GetCurrentConfigFilesDirectory] - ", e);
            }

            return result;
        }

        // <summary>
        /// Get the available sync configurations in the shared sync file location.
        /// </summary>
        /// <returns>String collection of available sync configurations</returns>
        internal StringCollection GetAvailableSyncConfigs()
        {
            //
            // Get sync config files from shared location (all-users-)appdata.
            //
            string appdataPath = GetCurrentConfigFilesDirectory();
			StringCollection availableSyncConfigs = new StringCollection();

            // Migration runs before the listing so that configurations moved into the zip are
            // found in the same call.
            MigrateLooseSyncConfigsIntoZip(appdataPath);

            // Each file is checked on its own. A file that throws is logged and left out without
            // hiding the others.
            foreach (var cfgFile in SyncConfigurationBase.GetConfigFiles(appdataPath))
            {
                try
                {
                    // only include if current AutoCAD PCF version matches the sync configuration PCF version
                    if (SyncConfiguration.IsSyncConfigForCurrentAutoCAD(cfgFile))
                    {
                        // Names are returned without extension, and GetSyncConfigFullPath appends
                        // .pscf again, so "Piping" maps back to <directory>\Piping.pscf.
                        availableSyncConfigs.Add(Path.GetFileNameWithoutExtension(cfgFile));
                    }
                }
                catch (Exception e)
                {
                    Log.Error("[GetAvailableSyncConfigs] - caught exception", e);
                }
            }
			return availableSyncConfigs;
        }

        /// <summary>
        /// Commit cleanup actions 
        /// </summary>
        internal void Cleanup()
        {
            // After Cleanup the next form is treated as a regular start, and MustShowSettings
            // returns false.
            SyncManager.Clear();

            // Indicate that next PlantSync start is regular runtime not first start
            _firstStart = false;
        }

        // <summary>
        /// Get the most recently used projects.
        /// </summary>
        /// <returns>String collection of most recently used projects</returns>
        internal StringCollection GetMRUProjects()
        {
            return MruProjectUtil.MostRecentlyUsedProjects(CurrentAutoCadVersion, PluginConstants.PlantType);
        }

        // <summary>
        /// Dispose last resources
        /// </summary>
        internal void Terminate()
        {
            Log.Debug("[Terminate]");
        }

        /// <summary>
        /// Create main form. 
        /// </summary>
        /// <returns></returns>
        internal MainForm GetMainForm()
        {
            // initialize form
			if(_mainForm!=null)
				_mainForm.FormClosed -= OnMainForm_FormClosed;

            // The previous form's FormClosed handler was detached above. Without that, closing a
            // replaced form would run Cleanup and dispose the new form.
            _mainForm = new MainForm();
            _mainForm.FormClosed += OnMainForm_FormClosed;

            // Initialize runs again for every new form.
            Initialize();
            return _mainForm;
        }

		/// <summary>
        /// Load and initialize settings from some data capturing class.
        /// </summary>
        internal void LoadSettings()
        {
            // Each handler is removed before it is added, so repeated LoadSettings calls (one per
            // Initialize) leave a single subscription.
            Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProjectToBeClosedEvent -= OnPlantApplication_CurrentProjectToBeClosedEvent;
            Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProjectToBeClosedEvent += OnPlantApplication_CurrentProjectToBeClosedEvent;

            _settings = SettingsManager.Instance.PSSettings;

            PlantToolsSettings.ConnectionSettingsChanged -= OnSettings_ConnectionSettingsChanged;
            PlantToolsSettings.ConnectionSettingsChanged += OnSettings_ConnectionSettingsChanged;

            PlantToolsCommon.LanguageManager.Instance.UpdateLanguage(false);
        }

        internal void SetTargets(StringCollection targets)
        {
            SyncManager.TargetProjects = targets;
        }

        internal void ClearTemplateProject()
        {
            SyncManager.SourceProjectPath = null;
        }

        internal void SetTemplateProject(string path)
        {
            SyncManager.SourceProjectPath = path;
        }

        internal void SetConfiguration(string configurationName)
        {
            // the configuration arrives as the bare name; read it from the current source project or the general sync files location
            string control = null;
            // The path is resolved against the current sync files location, so the template
            // project must already be set for project-stored configurations.
            if (!string.IsNullOrEmpty(configurationName))
            {
                control = GetSyncConfigFullPath(configurationName);
            }

            SyncManager.SetSyncConfiguration(control);
        }

        /// <summary>
        /// Checks out the current project zip of the PlantSync configuration (if the current configuration is a project zip configuration).
        /// </summary>
        /// <param name="configFullFileName">The full path of the current sync configuration file</param>
        /// <returns>True if there is no need to check out (no zip configuration, not in collaboration, or already checked out), false if the project zip could not be checked out</returns>
        internal bool TryCheckOutProjectZip(string configFullFileName)
        {
            try
            {
                // A configuration that is not a project zip needs no check-out, so the method
                // returns true.
                if (!SyncConfigurationBase.TryGetProjectZip(configFullFileName, out var zipFile))
                {
                    return true;
                }

                var project = GetConfigurationPlantProject(configFullFileName);
                // A project is found only when the configuration file lies under its folder.
                // GetConfigurationPlantProject tests this with a case-insensitive prefix match.
                if (project == null || !FenroNor.PlantToolsCommon.Utils.IsCollaborationProject(project.ProjectFolderPath))
                {
                    // standalone project: there is no change control, the zip just has to be writeable
                    zipFile.EnsureZipWritable();
                    return true;
                }

                var zipFilePath = zipFile.GetZipFilePath();
                // When the zip file does not exist yet, no check-out is attempted and writability
                // alone decides.
                if (File.Exists(zipFilePath))
                {
                    // check the project zip out of PnP3d Project Collaboration (exclusive editing)
                    PlantProjectCollaboration.CollaborationUtils.CheckOut(project, zipFilePath, "Checked out by PlantSync", "Misc");
                }

                // Success is judged by the result, not by CheckOut: the zip must be writable
                // afterwards.
                if (!zipFile.IsZipWritable())
                {
                    Log.Warn($"[TryCheckOutProjectZip] - the project zip <{zipFilePath}> could not be checked out.");
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Log.Error("[TryCheckOutProjectZip] - the project zip could not be checked out", ex);
                // Any exception means the zip is treated as unavailable.
                return false;
            }
        }

        /// <summary>
        /// Checks in the current project zip of the PlantSync configuration (if the current configuration is a project zip configuration and it is a collaboration project).
        /// </summary>
        /// <param name="configFullFileName">The full path of the current sync configuration file</param>
        internal void CheckInProjectZip(string configFullFileName)
        {
            try
            {
                if (!SyncConfigurationBase.TryGetProjectZip(configFullFileName, out var zipFile))
                {
                    // no project zip configuration
                    return;
                }

                // Check-in decides by the source project alone, without testing where the
                // configuration file lies. Failures are only logged, and the caller gets no
                // result.
                var syncProject = SyncManager?.SourceProject;
                if (syncProject?.PlantProject == null || !FenroNor.PlantToolsCommon.Utils.IsCollaborationProject(syncProject.PlantProject.ProjectFolderPath))
                {
                    // not a collaboration project => there is no change control
                    return;
                }

                syncProject.AddMiscFileToServer(zipFile.GetZipFilePath());
            }
            catch (Exception ex)
            {
                Log.Error("[CheckInProjectZip] - the project zip could not be checked in", ex);
            }
        }

        /// <summary>
        /// Moves legacy loose dual (.pscd) and single (.pscs) sync configuration files into the synthetic <c>any.pscf</c> project zip.
        /// </summary>
        /// <param name="syncFilesDir">The directory of the sync configuration files</param>
        private void MigrateLooseSyncConfigsIntoZip(string syncFilesDir)
        {
            if (string.IsNullOrEmpty(syncFilesDir) || !Directory.Exists(syncFilesDir))
            {
                return;
            }

            if (Directory.GetFiles(syncFilesDir, "*.pscf").Length == 0)
            {
                return;
            }

            var anyZipFilePath = Path.Combine(syncFilesDir, "any.pscf");
            // Migration stops when any.pscf in this directory is not recognised as a project zip.
            if (!SyncConfigurationBase.TryGetProjectZip(anyZipFilePath, out _))
            {
                return;
            }

            // Loose files are moved only once the zip can be written. Otherwise they stay, and
            // migration is tried again on the next listing.
            if (!TryCheckOutProjectZip(anyZipFilePath))
            {
                Log.Warn($"[MigrateLooseSyncConfigsIntoZip] - the project zip is not available, the loose sync configurations in <{syncFilesDir}> are kept for now.");
                return;
            }

            SyncConfigurationBase.MigrateLooseConfigFiles(syncFilesDir);
            // Checked in right after migration so that the moved configurations reach the server
            // for collaboration projects.
            CheckInProjectZip(anyZipFilePath);
        }

        /// <summary>
        /// Gets the <see cref="PlantProject"/> the given sync configuration belongs to (the source project of the sync manager,
        /// in case the configuration file is stored in the project).
        /// </summary>
        /// <param name="configFullFileName">The full path of the sync configuration file</param>
        /// <returns>The <see cref="PlantProject"/>, in case the configuration belongs to a project; otherwise <c>null</c></returns>
        private PlantProject GetConfigurationPlantProject(string configFullFileName)
        {
            var project = SyncManager?.SourceProject?.PlantProject;
            if (project == null || string.IsNullOrEmpty(configFullFileName))
            {
                return null;
            }

            var projectFolderPath = project.ProjectFolderPath;
            // A configuration outside the project folder yields null and is then handled as
            // standalone.
            if (string.IsNullOrEmpty(projectFolderPath) ||
                !configFullFileName.StartsWith(projectFolderPath, StringComparison.OrdinalIgnoreCase))
            {
                // the sync configuration is not stored in the project
                return null;
            }

            return project;
        }

        /// <summary>
        /// Gets the full path of the sync configuration file (this configuration is always a project zip file).
        /// </summary>
        /// <param name="configurationName">The name of the configuration.</param>
        /// <returns>The sync configuration file</returns>
        internal string GetSyncConfigFullPath(string configurationName)
        {
            // For example, the name "Main" with the general location gives
            // ...\PlantSync\SyncFiles\Main.pscf. The name must not already carry the extension.
            return Path.Combine(GetCurrentConfigFilesDirectory(), configurationName) + ".pscf";
        }

        /// <summary>
        /// Initially test the sync target projects and run the prepare actions to speed up the sync process.
        /// </summary>
        /// <param name="parent"></param>
		internal void Presync(XtraForm parent)
        {
			// Every presync gets a new helper with its own progress dialog and worker.
			_presyncHelper = new PresyncHelper(SyncManager);

			_presyncHelper.StartPresync(parent);
		}

        /// <summary>
        /// Sync and create summary. 
        /// </summary>
        /// <returns>true if sync was started, otherwise false</returns>
        internal bool Synchronize()
        {
            string content = PlantToolsResources.SyncCommitWarning_MainInstruction;
            string expandableText1 = PlantToolsResources.SyncCommitWarning_Content0;
            string expandableText2 = PlantToolsResources.SyncCommitWarning_Content1;
            // The parts are joined with '|', as in every multi-part GenericDialog text in this
            // class.
            var expandableConent = string.Join("|", new List<string>() { expandableText1, expandableText2 });

            // Cancel leaves the sync manager untouched and returns false.
            if (GenericDialog.ShowOkCancelInfo(Misc.SyncCommitWarning, content, expandableConent) == System.Windows.Forms.DialogResult.Cancel)
            {
                return false;
            }

            try
            {
                Cursor.Current = Cursors.WaitCursor;
                var syncResults = SyncManager.Synchronize(Settings.BackupPath, Settings.CreateBackupZipFile);

                // TargetProjectPath is the project folder itself, so it is tested for
                // collaboration as it is. One such result is enough to ask about reverting the
                // whole sync.
                var shouldAskForRevert = syncResults.Any(r => r.ResultType == SyncResultType.Success && FenroNor.PlantToolsCommon.Utils.IsCollaborationProject(r.TargetProjectPath));

				using (var resultWindow = new SyncResultsForm(syncResults))
				{
                    if (shouldAskForRevert)
                    {
                        // The question is asked once the results window is shown, with that window
                        // as owner. Yes undoes the check-out, and any other answer checks in. The
                        // window then closes itself, so ShowDialog returns after the answer.
                        resultWindow.Shown += (sender, args) =>
                        {
                            if (ShowRevertSyncDialog(resultWindow) == System.Windows.Forms.DialogResult.Yes)
                            {
                                SyncManager.UndoCheckOut();
                            }
                            else
                            {
                                SyncManager.CheckIn();
                            }
                            resultWindow.Close();
                        };
                    }
                    else
                    {
                        // Without collaboration targets, the changes are checked in before the
                        // results are shown.
                        SyncManager.CheckIn();
                    }
					resultWindow.ShowDialog();
					return true;
				}
            }
            finally
            {
                // The wait cursor is reset even if synchronising throws; the exception itself
                // reaches the caller.
                Cursor.Current = Cursors.Default;
            }
        }

        internal ReadOnlyCollection<ProjectPresyncResult> GetPresyncResult()
        {
            return SyncManager.GetPresyncResult().AsReadOnly();
        }

        internal void ShowHelp()
        {
            ShowHelp(PlantToolsResources.ID_MENU_PlantSync_HelpSource);
        }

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
                    // UseShellExecute must be true for a URL to open with its associated program,
                    // because it defaults to false on .NET. Any failure of this fallback is
                    // ignored.
                    Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
                }
                catch (Exception)
                {
               
                }
            }
        }

        internal static string ConfigFilesGeneralPath()
        {
            // CommonApplicationData is machine-wide, for example C:\ProgramData, which gives
            // C:\ProgramData\FenroNor\PlantTools\PlantSync\SyncFiles.
            var localAppData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"FenroNor\PlantTools\PlantSync\");
            return Path.Combine(localAppData, @"SyncFiles");
        }

        internal static string GetMainStringTablesPath()
        {
            var modulePath = PlantSyncExtApp.GeneralDllPath;
            if (string.IsNullOrEmpty(modulePath))
            {
                return null;
            }

            // Each version with a case maps to a subfolder of the module path named by its year,
            // for example V2024 maps to <module>\2024. Any other version throws
            // InvalidEnumArgumentException, while a missing module path returns null instead.
            switch (PluginConstants.AutoCADVersion)
            {
                case AutoCADVersion.AC2020:
                    return Path.Combine(modulePath, MainStringTablesFolder2020);
                case AutoCADVersion.AC2019:
                    return Path.Combine(modulePath, MainStringTablesFolder2019);
                case AutoCADVersion.AC2018:
                    return Path.Combine(modulePath, MainStringTablesFolder2018);
                case AutoCADVersion.AC2017:
                    return Path.Combine(modulePath, MainStringTablesFolder2017);
                case AutoCADVersion.AC2016:
                    return Path.Combine(modulePath, MainStringTablesFolder2016);
                case AutoCADVersion.AC2015:
                    return Path.Combine(modulePath, MainStringTablesFolder2015);
                case AutoCADVersion.AC2014:
                    return Path.Combine(modulePath, MainStringTablesFolder2014);
                case AutoCADVersion.AC2013:
                    return Path.Combine(modulePath, MainStringTablesFolder2013);
                case AutoCADVersion.AC2012:
                    return Path.Combine(modulePath, MainStringTablesFolder2012);
                case AutoCADVersion.AC2011:
                    return Path.Combine(modulePath, MainStringTablesFolder2011);
                case AutoCADVersion.AC2010:
                    return Path.Combine(modulePath, MainStringTablesFolder2010);
                case AutoCADVersion.AC2009:
                    return Path.Combine(modulePath, MainStringTablesFolder2009);
                case AutoCADVersion.AC2022:
                    return Path.Combine(modulePath, MainStringTablesFolder2022);
                case AutoCADVersion.AC2023:
                    return Path.Combine(modulePath, MainStringTablesFolder2023);
                case AutoCADVersion.AC2024:
                    return Path.Combine(modulePath, MainStringTablesFolder2024);
                case AutoCADVersion.AC2025:
                    return Path.Combine(modulePath, MainStringTablesFolder2025);
                case AutoCADVersion.AC2026:
                    return Path.Combine(modulePath, MainStringTablesFolder2026);
                case AutoCADVersion.AC2027:
                    return Path.Combine(modulePath, MainStringTablesFolder2027);
                default:
                    throw new InvalidEnumArgumentException("AutoCAD version not known");
            }
        }

        private static DialogResult ShowRevertSyncDialog(IWin32Window owner)
        {
            string revertSyncDialogTitle = PlantToolsResources.RevertSyncDialog_Title;
            string revertSyncDialogErrorMessage = PlantToolsResources.RevertSyncDialog_ErrorMessage;
            string space = " ";
            string revertSyncDialogRevertQuestion = PlantToolsResources.RevertSyncDialog_RevertQuestion;
            // The single-space entry puts an almost empty line between the error message and the
            // question. '|' then separates that content from the warning.
            string revertSyncDialogContent = string.Join(Environment.NewLine, new List<string>() { revertSyncDialogErrorMessage, space, revertSyncDialogRevertQuestion });
            string revertSyncDialogWarningMessage = PlantToolsResources.RevertSyncDialog_WarningMessage;
            string revertSyncDialogText = string.Join("|", new List<string>() { revertSyncDialogContent, revertSyncDialogWarningMessage });

            return GenericDialog.ShowYNQuestion(Misc.RevertSynchronizationDialog, owner, revertSyncDialogTitle, revertSyncDialogText);
        }

        private static string AssembleAppConfigFilePath()
        {
            try
            {
                string filePath = Assembly.GetExecutingAssembly().Location;
                // Location is empty for an assembly loaded from bytes; null is then returned.
                if (!string.IsNullOrEmpty(filePath))
                {
                    // calculate the path to the app config in the main assembly directory
                    return Path.Combine(Path.GetDirectoryName(filePath), ConfigFileName);
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        private static SyncManager CreateSyncManager()
        {
            try
            {
                return new SyncManager();
            }
            catch (Exception e)
            {
                GenericDialog.ShowError(Misc.InitializePSError, PlantToolsResources.ErrorText, e.Message, e);
                Log.Error(e.Message, e);
            }
            return null;
        }


        /// <summary>
        /// Get AutoCAD version
        /// </summary>
        public static AutoCADVersion CurrentAutoCadVersion
        {
            get
            {
                // The version is derived from the major version of the running AutoCAD.
                return AutoCADVersionHelper.GetVersionFromMajor(Autodesk.AutoCAD.ApplicationServices.Core.Application.Version);
            }
        }

        #endregion 

        #region Init methods

        internal void Initialize()
        {
            try
            {
                // Titles and icons are set first so that dialogs raised by the later steps already
                // carry them.
                GenericDialog.OverallTitle = PlantToolsResources.ApplicationPS_Name;
                ProgressDialog.OverallTitle = PlantToolsResources.ApplicationPS_Name;
                GenericDialog.FormIcon = PlantToolsResources.ApplicationIconPS;
                ProgressDialog.FormIcon = PlantToolsResources.ApplicationIconPS;
                GenericDialog.HelpViewerBase = new HelpViewerBase();
                LogHelper.SetLocalizedModuleNameImage(AssemblyName, PlantToolsResources.ApplicationPS_Name, PlantToolsResources.ApplicationIconPS);

                Log.Info("Name: <" + AssemblyName + ">");
                Log.Info($"Version: <{AssemblyVersion}>");

                PathVariablesUtilities.Initialize(CurrentAutoCadVersion, AcPlant.LanguageManager.Instance.AutoCADCurrentLanguage);
                LanguageChangeLog.AddEventHandler();
                BaseInit();

                try
                {
                    // Only a SettingsException is replaced by default settings. Other failures are
                    // logged and rethrown, like every step here.
                    LoadSettings();
                }
                catch (SettingsException)
                {
                    _settings = new PSSettings();
                }

                // Set last, so if any earlier step throws, GeneralDllPath is not updated.
                AllModuleStaticVariableStorage.GeneralDllPath = PlantSyncExtApp.GeneralDllPath;
            }
            catch (Exception exception)
            {
                Log.Error(exception.Message, exception);
                throw;
            }
        }

        internal void BaseInit()
        {
            
            try
            {
                FenroNor.PlantToolsCommon.Extensions.SplashScreenManagerExtension.DefaultWaitFormLocationRectangle = Screen.FromHandle(Autodesk.AutoCAD.ApplicationServices.Application.MainWindow.Handle).WorkingArea;

				PlantSyncExtApp.AddModulDirectory(AutoCADVersionHelper.GetGlobalLibAutoCADVersionSubPath(PlantSyncExtApp.GeneralDllPath));
                // SetupRibbon is passed as a callback, and RibbonHelper decides when it runs.
                RibbonHelper.OnRibbonFound(SetupRibbon, PSRibbon.MenuName, PSRibbon.RibbonTabUid);
            }
            catch (Exception exception)
            {
                Log.Error(exception.Message, exception);
                throw;
            }
        }

		private void SetupRibbon(RibbonControl ribbon)
		{
			PSRibbon.PSRibbonInit(ribbon);
		}

        #endregion

        #region Event handlers

        private void OnPlantApplication_CurrentProjectToBeClosedEvent()
        {
            SettingsManager.Instance.CurrentProjectClosing();
        }

        /// <summary>
        /// close main form. 
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments.</param>
        private void OnMainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            Log.Debug("[OnMainForm_FormClosed]");
            // Cleanup and disposal happen before the licence is released. _mainForm is null
            // afterwards, so NetworkLicenseLost no longer shows dialogs.
            Cleanup();
            _mainForm.FormClosed -= OnMainForm_FormClosed;
            _mainForm.Dispose();
            _mainForm = null;

            // Reading LicenseManager here creates and checks the licence manager if no earlier
            // access did. Owner is cleared because the form has just been disposed.
            if (LicenseManager != null)
            {
                LicenseManager.ReleaseNetworkLicenseIfUsed();
                LicenseManager.Owner = null;
            }
        }

        /// <summary>
        /// Update license server URL and HTML proxy settings
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments.</param>
        private void OnSettings_ConnectionSettingsChanged(object sender, EventArgs e)
        {
            // Only the licence manager is updated, and only when an update is flagged for
            // ConnectionUpdateKey.
            if (!PlantToolsSettings.IsConnectionUpdateNeeded(ConnectionUpdateKey))
            {
                return;
            }

            if (_licenseManager != null)
            {
                // The manager receives the result of Clone(), not the shared settings object. A
                // manager that is not created yet takes the current settings when it is
                // constructed.
                _licenseManager.ConnectionSettings = (IConnectionSettings)SettingsManager.Instance.PlantToolsSettings.ConnectionSettings.Clone();
            }

            Log.Info("Connection settings updated");
        }
        #endregion

        #region Product Status

        /// <summary>
        /// Hook for check network lost
        /// </summary>
        private void OnLicenseMng_NetworkLicenseLost(object sender, EventArgs e)
        {
            try
            {
                // Without a main form the loss is ignored: no dialog, no reactivation and no
                // change to the enabled state.
                if (_mainForm == null)
                {
                    return;
                }

                string lostMessageMainInstruction = PlantToolsResources.Msg_NwLicenseLost_MainInstruction;
                string tryActivateMessage0 = PlantToolsResources.Msg_NwLicenseLost_Content0;
                string tryActivateMessage1 = PlantToolsResources.Msg_NwLicenseLost_Content1;
                var tryActivateMessgeText = string.Join("|", new List<string>() { tryActivateMessage0, tryActivateMessage1 });
                GenericDialog.ShowWarning(Misc.LicenseHasBeenLost, _mainForm, lostMessageMainInstruction, tryActivateMessgeText);

                LicenseManager.Activate();
                // After the activation attempt the licence is checked non-silently.
                // EnableAllFunctionality below checks again rather than reusing this result.
                if (!IsValidLicense(false))
                {
                    lostMessageMainInstruction = PlantToolsResources.Msg_NoValidLicenseAppDisabled_MainInstruction;
                    tryActivateMessage0 = PlantToolsResources.Msg_NoValidLicenseAppDisabled_Content0;
                    tryActivateMessage1 = PlantToolsResources.Msg_NoValidLicenseAppDisabled_Content1;
                    tryActivateMessgeText = string.Join("|", new List<string>() { tryActivateMessage0, tryActivateMessage1 });

                    GenericDialog.ShowError(Misc.NoValidLicenceAppDisabled, _mainForm, lostMessageMainInstruction, tryActivateMessgeText);
                    Log.Error(tryActivateMessgeText);
                }
                EnableAllFunctionality(IsValidLicense(false));
            }
            catch (Exception exception)
            {
                // Exceptions are logged and not rethrown into the licence manager's event.
                Log.Error("[OnLicenseMng_NetworkLicenseLost] - caught away exception", exception);
            }
        }

        /// <summary>
        /// Enable GUI controls
        /// </summary>
        public void EnableAllFunctionality(bool enable)
        {
            if (_mainForm != null)
            {
                _mainForm.CheckState(enable);
            }

            var docmgr = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager;

            if (enable)
            {
                docmgr.DocumentLockModeChanged -= VetoCommandIfInList;

            }
            else
            {
                docmgr.DocumentLockModeChanged -= VetoCommandIfInList;
                // Removing before adding keeps exactly one veto handler attached, however often
                // functionality is disabled.
                docmgr.DocumentLockModeChanged += VetoCommandIfInList;
            }
            PSRibbon.PSRibbonEnable(enable);
        }

        /// <summary>
        /// Enable GUI controls
        /// </summary>
        private void EnableAllFunctionality()
        {
            EnableAllFunctionality(true);
        }

        /// <summary>
        /// Disable GUI controls
        /// </summary>
        public void DisableAllFunctionality()
        {
            EnableAllFunctionality(false);
        }

        /// <summary>
        /// Enable/disable some GUI elements dependent on the product license
        /// </summary>
        private void OnProductStatusChanged(object sender, ProductStatusChangedEventArgs e)
        {
            // This is a silent check, so product status changes never show the licence error
            // dialog from here.
            EnableAllFunctionality(IsValidLicense(true));
            
        }

        private void VetoCommandIfInList(object sender, DocumentLockModeChangedEventArgs e)
        {
            // The command list depends on the licence result stored by the last IsValidLicense
            // call, not on a fresh check. The command name is upper-cased before the lookup, so
            // only upper-case entries in the list can match.
            var commandsList = PelberaPlantSyncCommands.GetACPCommandsList(new List<string> { "PelberaPS" }, _lastIsValidLicense);
            var commandglobalname = e.GlobalCommandName;
            if(commandsList != null && commandsList.Contains(e.GlobalCommandName.ToUpper()))
            {
                e.Veto();
                EditorHelper.WriteLine(string.Format(PlantToolsResources.VetoCommand_Message, commandglobalname));
            }
        }

        #endregion

        #region Presync Helper

        private class PresyncHelper
        {
            #region Private Fields

            private readonly BackgroundWorker _backgroundWorker;
            private readonly ProgressDialog _presyncProgressDialog;
            // The step count of the presync progress is known (method preparation and the synced projects have been loaded)
            private bool _stepsKnown;
            // The cancel confirmation dialog is currently displayed (progress updates from the background thread must not touch the progress dialog)
            private volatile bool _confirmCancelOpen;

			private readonly SyncManager _syncManager;
            private Exception _error;

            #endregion Private Fields

            #region Internal Constructors

            internal PresyncHelper(SyncManager syncManager)
            {
                _syncManager = syncManager;
				// These handlers are removed in OnPresyncBackgroundWorker_RunWorkerCompleted.
				_syncManager.StatusEvent += OnSyncManager_StatusEvent;
                _syncManager.PresyncProgressEvent += OnSyncManager_PresyncProgressEvent;

                _presyncProgressDialog = new ProgressDialog(PlantToolsResources.ProgressFormTitle, PlantToolsResources.PS_Presync_Preparing, String.Empty, PlantToolsResources.ProcessingText, 1, false);
                _presyncProgressDialog.AllowCancel = true;
                _presyncProgressDialog.ConfirmCancel = OnConfirmCancelPresync;
                _presyncProgressDialog.CancelRequested += OnCancelPresyncProgress;
                _backgroundWorker = new BackgroundWorker() { WorkerSupportsCancellation = true };
                _backgroundWorker.DoWork += OnBackgroundWorker_DoWork;
                _backgroundWorker.RunWorkerCompleted += OnPresyncBackgroundWorker_RunWorkerCompleted;
            }

            #endregion Internal Constructors

            #region Internal Methods

            internal void StartPresync(XtraForm parent)
            {
                // ensure HandleCreated before starting background thread
                IntPtr formHandle = _presyncProgressDialog.Handle;
				// The handle was forced above because InvokeRequired reports false and Invoke
				// fails while a control has no handle. Without it, the worker's first progress
				// event could arrive before ShowDialog creates one. ShowDialog then blocks until
				// RunWorkerCompleted closes the dialog.
				_backgroundWorker.RunWorkerAsync(_syncManager);

                _presyncProgressDialog.StartPosition = FormStartPosition.CenterParent;
				
				_presyncProgressDialog.ShowDialog(parent);
                if (_error!=null)
                {
                    // The original exception is kept as the inner exception, and its message is
                    // inserted into the localized text.
                    throw new PlantSyncException(string.Format(PlantToolsResources.Msg_PresyncFailed, _error.Message), _error);
                }
            }

            #endregion Internal Methods
 
            #region Callback methods

            /// <summary>
            /// Event for update GUI to show current error.
            /// </summary>
            /// <param name="sender">Sender</param>
            /// <param name="e">Event arguments.</param>
            private void OnSyncManager_StatusEvent(object sender, StatusEventArgs e)
            {
                Manager.Log.Info("[Presync] " + e.CurrentStatus);

                // Sync progress updates; marshalled to the UI thread
                RunOnUi(() =>
                {
                    // progress detail lines (e.g. per target project results) do not continue the presync step count,
                    // as the steps count whole sync configurations (or groups of configurations)
                    if (e.IsDetailStatus || !_stepsKnown)
                    {
                        _presyncProgressDialog.Message = e.CurrentStatus;
                    }
                    else
                    {
                        // Each non-detail status after StepsKnown advances the bar by one
                        // PerformStep before its text is shown.
                        _presyncProgressDialog.PerformStep();
                        _presyncProgressDialog.Message = e.CurrentStatus;
                    }
                });
            }

            /// <summary>
            /// Event for update the GUI to display the global presync progress: the presync of a method is prepared while it is read,
            /// the loading of the synced projects is started, steps are defined for the found method(s), and the current project is presynced
            /// </summary>
            /// <param name="sender">Sender</param>
            /// <param name="e">Event arguments.</param>
            private void OnSyncManager_PresyncProgressEvent(object sender, PresyncProgressEventArgs e)
            {
                RunOnUi(() =>
                {
                    switch (e.Kind)
                    {
                        // Loading can arrive again after StepsKnown. It turns the bar back to
                        // indeterminate and stops step counting until the next StepsKnown. Unlike
                        // the other kinds, it is applied even after a cancel request.
                        case PresyncProgressKind.Loading:
                            // method preparation or the loading of the synced projects are indeterminate
                            _stepsKnown = false;
                            _presyncProgressDialog.ShowPercentage = false;
                            _presyncProgressDialog.Description = PlantToolsResources.PS_Presync_Preparing;
                            if (!string.IsNullOrEmpty(e.Detail))
                            {
                                _presyncProgressDialog.Message = e.Detail;
                            }
                            break;

                        case PresyncProgressKind.StepsKnown:
                            // After a cancel request the cancelling text stays in place. The step
                            // count and the project description are no longer changed.
                            if (!_presyncProgressDialog.IsCancelRequested)
                            {
                                // Maximum is never below 1: a total of 0 steps gives Maximum 1 and
                                // Value 0.
                                _presyncProgressDialog.Maximum = e.TotalSteps > 0 ? e.TotalSteps : 1;
                                _presyncProgressDialog.Value = 0;
                                _presyncProgressDialog.ShowPercentage = true;
                                _stepsKnown = true;
                            }
                            break;

                        case PresyncProgressKind.ProjectStarted:
                            if (!_presyncProgressDialog.IsCancelRequested)
                            {
                                // ProjectIndex is zero-based, so index 0 of 3 projects is shown as
                                // 1 of 3.
                                _presyncProgressDialog.Description = string.Format(PlantToolsResources.PS_PresyncProject_Format, e.ProjectIndex + 1, e.ProjectCount, e.ProjectName);
                            }
                            break;
                    }
                });
            }

            /// <summary>
            /// Asked by the cancel confirmation dialog of the presync progress: checks if the user really wants to cancel the presync
            /// </summary>
            /// <returns>True if the presync should be cancelled</returns>
            private bool OnConfirmCancelPresync()
            {
                string reallyCancelMessageMainInstruction = PlantToolsResources.Msg_SyncCheck_ReallyCancel_MainInstruction;
                string reallyCancelMessage0 = PlantToolsResources.Msg_SyncCheck_ReallyCancel_Content0;
                var reallyCancelMessageText = string.Join("|", new List<string>() { reallyCancelMessage0 });

                // Set before the question is shown and cleared in finally. It is volatile because
                // the worker thread reads it in RunOnUi. TopMost is turned off meanwhile so the
                // question can appear above the progress dialog, and it is restored whatever the
                // answer.
                _confirmCancelOpen = true;
                bool wasTopMost = _presyncProgressDialog.TopMost;
                _presyncProgressDialog.TopMost = false;
                try
                {
                    return GenericDialog.ShowYNQuestion(Misc.ReallyStopResetting, _presyncProgressDialog, reallyCancelMessageMainInstruction, reallyCancelMessageText) == System.Windows.Forms.DialogResult.Yes;
                }
                finally
                {
                    _presyncProgressDialog.TopMost = wasTopMost;
                    _confirmCancelOpen = false;
                }
            }

            /// <summary>
            /// Marshals an action to the UI thread of the presync progress dialog (ignored if the dialog is disposed)
            /// </summary>
            /// <param name="action">The action to run on the UI thread</param>
            private void RunOnUi(Action action)
            {
                try
                {
                    if (_presyncProgressDialog == null || _presyncProgressDialog.IsDisposed)
                    {
                        return;
                    }

                    // Updates that arrive while the cancel question is open are dropped, not
                    // queued. Steps reported in that time never reach the progress bar.
                    if (_confirmCancelOpen)
                    {
                        // the cancel confirmation dialog is open: do not touch the progress dialog
                        return;
                    }

                    if (_presyncProgressDialog.InvokeRequired)
                    {
                        // Invoke is synchronous, so the worker thread waits until the UI thread
                        // has applied the update. If the dialog is disposed between the checks
                        // above and this call, the ObjectDisposedException is swallowed below.
                        _presyncProgressDialog.Invoke(action);
                    }
                    else
                    {
                        action();
                    }
                }
                catch (ObjectDisposedException)
                {
                }
                catch (InvalidOperationException ex)
                {
                    Manager.Log.Warn("[PresyncHelper.RunOnUi] - cannot update the progress dialog", ex);
                }
            }

			/// <summary>
			/// Presync has completed: close the progress dialog.
			/// </summary>
			/// <param name="sender">Sender</param>
			/// <param name="e">Event arguments.</param>
			private void OnPresyncBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
			{
				// Runs on the UI thread once the worker has ended, with or without an error. Every
				// presync creates a new helper on the same SyncManager. Unsubscribing here keeps
				// this helper from receiving the events of the next presync.
				_syncManager.StatusEvent -= OnSyncManager_StatusEvent;
                _syncManager.PresyncProgressEvent -= OnSyncManager_PresyncProgressEvent;
                // The error is kept for StartPresync, which rethrows it after ShowDialog returns,
                // so it surfaces on the caller's thread.
                _error = e.Error;

                if (e.Error != null)
                {
                    Manager.Log.Error("[OnPresyncBackgroundWorker_RunWorkerCompleted] - exception caught", e.Error);
                }

                if (_presyncProgressDialog != null)
                {
                    _presyncProgressDialog.Close();
                }
			}

            /// <summary>
            /// Abort presync.
            /// </summary>
            /// <param name="sender">Sender</param>
            /// <param name="e">Event arguments.</param>
			private void OnCancelPresyncProgress(object sender, EventArgs e)
			{
				// The running presync learns of the cancel only through this static
				// SyncCategoryBase flag. Step counting stops, and the description keeps the
				// cancelling text because ProjectStarted updates are skipped once a cancel is
				// requested.
				SyncCategoryBase.PreSyncCancel = true;
                _stepsKnown = false;
                _presyncProgressDialog.ShowPercentage = false;
                _presyncProgressDialog.Description = PlantToolsResources.CancelProcessingText;
			}

			/// <summary>
            /// Background action for executing presync of projects which must be synced..
            /// </summary>
            /// <param name="sender">Sender</param>
            /// <param name="e">Event arguments.</param>
            private static void OnBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
            {
                if ((sender as BackgroundWorker).CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }

				// The SyncManager arrives as the worker argument. The method is static and reads
				// no helper state.
				SyncManager syncManager = e.Argument as SyncManager;
				if (syncManager != null)
                {
                    try
                    {
					    syncManager.Presync();
                    }
                    catch (Exception exc)
                    {
                        Manager.Log.Error("[OnBackgroundWorker_DoWork] - error", exc);
                        // Rethrown so that BackgroundWorker hands the exception to
                        // RunWorkerCompleted as e.Error.
                        throw;
                    }
				}
            }

            #endregion
        }

        #endregion

    }
}
