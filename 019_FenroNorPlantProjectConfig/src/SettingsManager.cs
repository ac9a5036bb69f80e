/*
 * Keeps one shared SettingsManager that loads the open project's settings objects on first use and
 * caches each one with the file name it was loaded for, so a getter reloads when that name no
 * longer matches, for example after a switch to another project. CurrentProjectClosing saves every
 * cached object that reports changes, clears both the cached field and the settings type's static
 * Instance, unhooks the Misc event and drops the singleton, so the next access to Instance builds
 * a fresh manager with empty caches. The manager also routes requests to add or remove files in
 * the project's Misc folder either to MiscUtils or to SettingsBase. It also runs a nestable
 * check-out session on the project's zip file, using a local lock file or collaboration-server
 * check-out, where a dirty flag decides between check-in and undo. MigrateToZip asks the user, at
 * most once per project folder, before moving files into that zip.
 */
using FenroNor.ElriTor;
using FenroNor.AcPlant;
using FenroNor.AcPlant.Project;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.AssemblyConfig;
using FenroNor.PlantProjectConfig.Configs.AssignTagPropertiesConfig;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltCalculationData;
using FenroNor.PlantProjectConfig.Configs.CalculationConfig;
using FenroNor.PlantProjectConfig.Configs.CategoryConfig;
using FenroNor.PlantProjectConfig.Configs.ChangeLoggingConfig;
using FenroNor.PlantProjectConfig.Configs.ClashSettings;
using FenroNor.PlantProjectConfig.Configs.LegendConfig;
using FenroNor.PlantProjectConfig.Configs.LookUpConfig;
using FenroNor.PlantProjectConfig.Configs.ObjectRenumberSettings;
using FenroNor.PlantProjectConfig.Configs.OffPageConnectorConfig;
using FenroNor.PlantProjectConfig.Configs.OffPageConnectorTaskListConfig;
using FenroNor.PlantProjectConfig.Configs.PDMSettings;
using FenroNor.PlantProjectConfig.Configs.PETSettings;
using FenroNor.PlantProjectConfig.Configs.PlantLinkConfig;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig;
using FenroNor.PlantProjectConfig.Configs.PLSettings;
using FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;
using FenroNor.PlantProjectConfig.Configs.PRSettings;
using FenroNor.PlantProjectConfig.Configs.PSDSettings;
using FenroNor.PlantProjectConfig.Configs.PSSettings;
using FenroNor.PlantProjectConfig.Configs.RevisionFieldsPropertyConfig;
using FenroNor.PlantProjectConfig.Configs.RevisionTablesConfig;
using FenroNor.PlantProjectConfig.Configs.SelectionListSettings;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig;
using FenroNor.PlantProjectConfig.Configs.VersionsRevisionsConfig;
using FenroNor.PlantProjectConfig.Configs.ProjectQueriesConfig;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using FenroNor.PlantToolsCommon.Extensions;
using DevExpress.XtraEditors;
using DevExpress.XtraSplashScreen;
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace FenroNor.PlantProjectConfig
{
    /// <summary>
    /// Instances are created only through the private constructor, which Instance calls when no
    /// singleton exists; CollaborationUtils and MiscUtils are assigned from outside and change how
    /// the Misc and zip methods below behave.
    /// </summary>
    public class SettingsManager
    {
        /// <summary>
        /// Holds the assemblies of plugins trusted by PlantTools.
        /// </summary>
        public List<Assembly> TrustedAssemblies { get; set; } = new List<Assembly>();

        /// <summary>
        /// Private class constructor.
        /// </summary>
        private SettingsManager()
        {
            // The singleton is dropped on project close and rebuilt on the next access to
            // Instance, so this static start time is reset in UTC each time a new manager is
            // constructed.
            SessionStart = DateTime.UtcNow;
            // Assigning the singleton here, as well as in the Instance getter, makes the new
            // object the current manager as soon as the constructor runs.
            _instance = this;
            // Removing before adding keeps this object's handler subscribed at most once; delegate
            // equality includes the target object, so a subscription held by an earlier manager is
            // removed only by that manager's own close.
            AcPlant.AcPlant.FilesInMiscEvent -= AddFilesToMiscHandler; // Avoid multiple event registrations
            AcPlant.AcPlant.FilesInMiscEvent += AddFilesToMiscHandler;
        }

        // The logger
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Gets or sets the collaboration utils if PlantTools is running in collaboration mode, null otherwise.
        /// </summary>
        public ICollaborationUtils CollaborationUtils { get; set; }

        /// <summary>
        /// Gets or sets the misc. utils used to add files to and remove files from Misc.
        /// </summary>
        public IMiscUtils MiscUtils { get; set; }

        /// <summary>
        /// Gets or sets a value indicating when the PlantTools session was started. This loosly conforms to the start of an AutoCAD session.
        /// </summary>
        public static DateTime? SessionStart { get; set; }

        /// <summary>
        /// Singleton instance of the SettingsManager class.
        /// </summary>
        private static SettingsManager _instance;

        /// <summary>
        /// Access to the singleton of this class.
        /// </summary>
        public static SettingsManager Instance
        {
            // The getter creates the manager lazily; after the close sequence sets _instance to
            // null, the next call lands here and constructs a fresh manager with new caches, new
            // SessionStart and a new event subscription.
            get
            {
                if (_instance == null)
                {
                    _instance = new SettingsManager();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Will be invoked when the current project will be closed.
        /// Furthermore this is an indications for no open project.
        /// </summary>
        public void CurrentProjectClosing()
        {
            // Public entry for the project-close sequence, which does the saving and resetting
            // below.
            OnPlantApplication_CurrentProjectToBeClosedEvent();
        }

        private void OnPlantApplication_CurrentProjectToBeClosedEvent()
        {
            // All close steps share one try block, so an exception in one step skips every later
            // step, including the event unhook and the reset of the singleton, and is only logged.
            try
            {
                // Each Close step follows the same rule: save the cached object only if it reports
                // changes, then set both the cached field and its type's static Instance to null
                // so nothing from this project is reused.
                ClosePDMSettingsAPI();
                ClosePDMSettingsEXE();
                CloseCoordinateSettings();
                CloseAssembliesSettings();
                CloseAssignTagPropertiesConfiguration();
                CloseBoltCalculationData();
                CloseCalculationConfigurationCollection();
                CloseCategorySettings();
                CloseChangeLoggingSettings();
                CloseLegendConfigurationCollection();
                CloseObjectRenumberSettings();
                CloseOPCSettings();
                CloseOPCTaskFromToSettings();
                CloseFromToSettings();
                CloseSelectionListSettingsCollection();
                CloseSLSettings();
                CloseSymbolsPaletteCategories();
                CloseSymbolsPaletteState();
                CloseSymbolsPaletteCustomClasses();
                CloseClashSettings();
                ClosePETSettings();
                // The link and report collections use differently named methods but follow the
                // same save-if-changed-then-clear steps, including resetting their static
                // FileName.
                SaveAndClearLinkConfigurationCollection();
                SaveAndClearReportConfigurationCollection();
                ClosePLSharedSettings();
                ClosePLSettings();
                ClosePRSettings();
                ClosePRSharedSettings();
                ClosePSSettings();
                CloseSpecDrivenLinkConfigurationCollection();
                ClosePaletteSettingsConfiguration();
                ClosePSDSharedSettings();
                ClosePSDSettings();
                CloseRevisionFields();
                CloseRevisionTables();
                CloseVersionsRevisionsSettings();
                CloseQueries();
                ClosePropertyPaletteConfiguration();
                // Unhooking here keeps the static event from holding this manager after it is
                // dropped and from handling Misc requests for a closed project.
                AcPlant.AcPlant.FilesInMiscEvent -= AddFilesToMiscHandler; // Avoid multiple event registrations
                // Static caches outside the settings types are also cleared, so the next project
                // starts without column or path-variable data from this one.
                SynDatabaseColumns.Instance = null;
                PathVariablesUtilities.PathVariables = null;
                // With the singleton cleared, the next Instance access constructs a new manager
                // instead of reusing any cached settings.
                _instance = null; // Finally destroy SettingsManager instance
                // The forced collection and the wait for finalizers run synchronously on the
                // thread that closes the project, after all references above were dropped.
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so callers of CurrentProjectClosing
                // cannot tell that part of the close sequence was skipped.
                Log.Error(ex.Message, ex);
            }
        }


        /// <summary>
        /// Gets a value indicating whether a project is loaded.
        /// </summary>
        public bool IsProjectLoaded
        {
            get
            {
                // Defaults to false so that an exception while reading the project path counts as
                // no project loaded.
                bool isLoaded = false;
                try
                {
                    // A null, empty or whitespace-only folder path also counts as no project
                    // loaded.
                    isLoaded = !String.IsNullOrWhiteSpace(PlantProject_.ProjectFolderPath);
                }
                catch (Exception)
                {
                }

                return isLoaded;
            }
        }

        /// <summary>
        /// Holds the file name of the object cached in the next field; the getter compares it with
        /// the type's computed file name to decide whether the cache still belongs to the current
        /// project.
        /// </summary>
        private string _pdmSettingsAPIFileName;
        private PDMSettingsAPI _pdmSettingsAPI;
        /// <summary>
        /// Gets the PDM setting of the actual loaded project for PDMSettingsAPI.xml.
        /// </summary>
        public PDMSettingsAPI PDMSettingsAPI
        {
            get
            {
                // Loads again when nothing is cached or when CalcFileName differs from the name
                // recorded on the last access; the ! only silences the nullable warning and does
                // not guard against a null Instance.
                if (_pdmSettingsAPI == null || _pdmSettingsAPIFileName != PDMSettingsAPI.CalcFileName)
                {
                    _pdmSettingsAPI = PDMSettingsAPI.Instance!.Load();
                }

                // If Load returned null, the getter falls back to the type's static Instance and
                // then to a new default object, so this getter does not return null.
                if (_pdmSettingsAPI == null)
                {
                    if (PDMSettingsAPI.Instance == null)
                    {
                        _pdmSettingsAPI = new PDMSettingsAPI();
                    }
                    else
                    {
                        _pdmSettingsAPI = PDMSettingsAPI.Instance;
                    }
                }

                // The recorded name comes from the returned object's FileName while the check
                // above uses CalcFileName; the cache holds only while these two agree, otherwise
                // every access loads again.
                _pdmSettingsAPIFileName = _pdmSettingsAPI.FileName;

                return _pdmSettingsAPI;
            }
            // The setter leaves the recorded file name unchanged, so an assigned object survives
            // the next get only while that name still equals CalcFileName.
            set { _pdmSettingsAPI = value; }
        }

        /// <summary>
        /// Will be invoked when the project ist closed
        /// </summary>
        private void ClosePDMSettingsAPI()
        {
            // Saves with Save(false) only if something changed; an object that was never loaded is
            // not saved.
            if (_pdmSettingsAPI != null)
            {
                if (_pdmSettingsAPI.HasChanges())
                {
                    _pdmSettingsAPI.Save(false);
                }
            }

            _pdmSettingsAPIFileName = null;
            // The chained assignment clears both the type's static Instance and this cache in one
            // statement.
            PDMSettingsAPI.Instance = _pdmSettingsAPI = null;
        }

        /// <summary>
        /// Same cache-and-reload pattern as the PDMSettingsAPI property, here for PDMSettingsEXE
        /// with fields named _pcd.
        /// </summary>
        private string _pcdSettingsEXEFileName;
        private PDMSettingsEXE _pcdSettingsEXE;
        /// <summary>
        /// Gets the PDM setting of the actual loaded project for PDMSettingsEXE.xml.
        /// </summary>
        public PDMSettingsEXE PDMSettingsEXE
        {
            get
            {
                // Reloads when nothing is cached or when CalcFileName has moved away from the
                // recorded FileName.
                if (_pcdSettingsEXE == null || _pcdSettingsEXEFileName != PDMSettingsEXE.CalcFileName)
                {
                    _pcdSettingsEXE = PDMSettingsEXE.Instance!.Load();
                }

                // If Load returns null, the getter falls back to the static Instance and then to a
                // new object, so the getter returns a value.
                if (_pcdSettingsEXE == null)
                {
                    if (PDMSettingsEXE.Instance == null)
                    {
                        _pcdSettingsEXE = new PDMSettingsEXE();
                    }
                    else
                    {
                        _pcdSettingsEXE = PDMSettingsEXE.Instance;
                    }
                }

                _pcdSettingsEXEFileName = _pcdSettingsEXE.FileName;

                return _pcdSettingsEXE;
            }
            set { _pcdSettingsEXE = value; }
        }

        /// <summary>
        /// Will be invoked when the project ist closed
        /// </summary>
        private void ClosePDMSettingsEXE()
        {
            // Saves only changed settings, then clears the recorded name, the cache and the static
            // Instance.
            if (_pcdSettingsEXE != null)
            {
                if (_pcdSettingsEXE.HasChanges())
                {
                    _pcdSettingsEXE.Save(false);
                }
            }

            _pcdSettingsEXEFileName = null;
            PDMSettingsEXE.Instance = _pcdSettingsEXE = null;
        }

        private string _petSettingsFileName;
        /// <summary>
        /// PETSettings is also read by the CoordinatesSettings, FromToSettings and symbols palette
        /// code in this class, so using any of those can load PETSettings first.
        /// </summary>
        private PETSettings _petSettings;
        /// <summary>
        /// Gets the PET setting of the actual loaded project for PETSettings.xml.
        /// </summary>
        public PETSettings PETSettings
        {
            get
            {
                // Reloads on first use or after the computed file name changes; a null result
                // falls back to Instance or a new object through the ?? on the next step.
                if (_petSettings == null || _petSettingsFileName != PETSettings.CalcFileName)
                {
                    _petSettings = PETSettings.Instance!.Load();
                }

                if (_petSettings == null)
                {
                    _petSettings = PETSettings.Instance ?? new PETSettings();
                }

                _petSettingsFileName = _petSettings.FileName;
                return _petSettings;
            }
            set { _petSettings = value; }
        }

        /// <summary>
        /// Will be invoked when the project ist closed
        /// </summary>
        private void ClosePETSettings()
        {
            // This type is saved through a two-argument Save overload; unlike most close steps, it
            // leaves the recorded file name as it is, but that name is discarded along with the
            // whole manager.
            if (_petSettings != null && _petSettings.HasChanges())
            {
                _petSettings.Save(false,false);
            }
            PETSettings.Instance = _petSettings = null;
        }

        private string _clashSettingsFileName;
        private ClashSettings _clashSettings;
        /// <summary>
        /// Gets the settings of the actual loaded project for ClashSettings.xml.
        /// </summary>
        public ClashSettings ClashSettings
        {
            get
            {
                // Reload rule as above; the name recorded after loading is SettingsFullFileName,
                // which is what gets compared with CalcFileName on the next access.
                if (_clashSettings == null || _clashSettingsFileName != ClashSettings.CalcFileName)
                {
                    _clashSettings = ClashSettings.Instance!.Load();
                }

                if (_clashSettings == null)
                {
                    if (ClashSettings.Instance == null)
                    {
                        _clashSettings = new ClashSettings();
                    }
                    else
                    {
                        _clashSettings = ClashSettings.Instance;
                    }
                }

                _clashSettingsFileName = _clashSettings.SettingsFullFileName;

                return _clashSettings;
            }
            set { _clashSettings = value; }
        }

        /// <summary>
        /// Will be invoked when the project ist closed
        /// </summary>
        private void CloseClashSettings()
        {
            // Saves changed clash settings, then clears the recorded name, cache and static
            // Instance.
            if (_clashSettings != null)
            {
                if (_clashSettings.HasChanges())
                {
                    _clashSettings.Save(false);
                }
            }

            _clashSettingsFileName = null;
            ClashSettings.Instance = _clashSettings = null;
        }

        private string _coordinateSettingsFileName;
        private CoordinatesSettings _coordinatesSettings;
        /// <summary>
        /// Gets the PET setting of the actual loaded project for CoordinatesSettings.xml.
        /// </summary>
        public CoordinatesSettings CoordinatesSettings
        {
            get
            {
                // Unlike the PDM and PET getters, this one compares with the static FileName and
                // records that name before loading.
                if (_coordinatesSettings == null || _coordinateSettingsFileName != CoordinatesSettings.FileName)
                {
                    _coordinateSettingsFileName = CoordinatesSettings.FileName;
                    // Loading takes PETSettings.CoordinatesSettings as input, so the first read of
                    // coordinates may load PETSettings first.
                    _coordinatesSettings = CoordinatesSettings.Instance!.Load(PETSettings.CoordinatesSettings);
                }

                if (_coordinatesSettings == null)
                {
                    // Falls back to the static Instance or a new object when Load yields null.
                    _coordinatesSettings = CoordinatesSettings.Instance ?? new CoordinatesSettings();
                }

                return _coordinatesSettings;
            }
            set { _coordinatesSettings = value; }
        }

        private void CloseCoordinateSettings()
        {
            // CloseCoordinateSettings runs before ClosePETSettings in the close sequence, so
            // PETSettings is still cached while the coordinates are saved.
            if (_coordinatesSettings != null && _coordinatesSettings.HasChanges())
            {
                _coordinatesSettings.Save(false);
            }
            CoordinatesSettings.Instance = _coordinatesSettings = null;
        }

        private string _assembliesSettingsFileName;
        private AssembliesSettings _assembliesSettings;
        /// <summary>
        /// Gets the project specific assemblies config settings.
        /// </summary>
        public AssembliesSettings AssembliesSettings
        {
            get
            {
                // Compares with and records the static FileName before loading; a null result is
                // replaced by Instance or a new object below.
                if (_assembliesSettings == null || _assembliesSettingsFileName != AssembliesSettings.FileName)
                {
                    _assembliesSettingsFileName = AssembliesSettings.FileName;
                    _assembliesSettings = AssembliesSettings.Instance.Load();
                }

                if (_assembliesSettings == null)
                {
                    _assembliesSettings = AssembliesSettings.Instance ?? new AssembliesSettings();
                }

                return _assembliesSettings;
            }
            set { _assembliesSettings = value; }
        }

        private void CloseAssembliesSettings()
        {
            if (_assembliesSettings != null && _assembliesSettings.HasChanges())
            {
                // Assemblies settings are saved through Save(true, false), unlike most settings
                // here, which pass false.
                _assembliesSettings.Save(true, false);
            }

            AssembliesSettings.Instance = _assembliesSettings = null;
        }

        private string _categorySettingsFileName;
        private CategorySettings _categorySettings;
        /// <summary>
        /// Gets the project-specific category config settings.
        /// </summary>
        public CategorySettings CategorySettings
        {
            get
            {
                // There is no null fallback, so this getter returns whatever Load(null, false)
                // yields.
                if (_categorySettings == null || _categorySettingsFileName != CategorySettings.FileName)
                {
                    _categorySettingsFileName = CategorySettings.FileName;
                    _categorySettings = CategorySettings.Instance.Load(null, false);
                }

                return _categorySettings;
            }
            set { _categorySettings = value; }
        }

        private void CloseCategorySettings()
        {
            if (_categorySettings != null && _categorySettings.HasChanges())
                _categorySettings.Save(false);

            // Clearing the static FileName as well means the next manager compares against a name
            // the type has to compute again.
            CategorySettings.FileName = _categorySettingsFileName = null;
            CategorySettings.Instance = _categorySettings = null;
        }

        private string _slSettingsFileName;
        private SLSettings _slSettings;
        /// <summary>
        /// Gets the actual loaded project-specific look-up settings.
        /// </summary>
        public SLSettings SLSettings
        {
            get
            {
                // Reloads when nothing is cached or the static FileName changed; like
                // CategorySettings, it has no null fallback.
                if (_slSettings == null || _slSettingsFileName != SLSettings.FileName)
                {
                    _slSettingsFileName = SLSettings.FileName;
                    _slSettings = SLSettings.Instance.Load();
                }

                return _slSettings;
            }
            set { _slSettings = value; }
        }

        private void CloseSLSettings()
        {
            // SL settings are saved through Save(null) when changed; the static FileName is then
            // cleared along with Instance.
            if (_slSettings != null && _slSettings.HasChanges())
                _slSettings.Save(null);

            SLSettings.FileName = _slSettingsFileName = null;
            SLSettings.Instance = _slSettings = null;
        }

        private BoltCalculationData _boltCalculationData;
        /// <summary>
        /// Gets the bolt calculation data
        /// </summary>
        public BoltCalculationData BoltCalculationData
        {
            // Created on first use with no file-name check, so the same object lasts until the
            // project closes or a caller assigns another.
            get { return _boltCalculationData ?? (_boltCalculationData = new BoltCalculationData()); }
            set { _boltCalculationData = value; }
        }

        /// <summary>
        /// Will be invoked when the current project will be closed.
        /// </summary>
        private void CloseBoltCalculationData()
        {
            // Changes are tracked and saved through the data's Settings object, and the static
            // BoltCalculationSettings.Instance is cleared as well as the cache.
            if (_boltCalculationData != null && _boltCalculationData.Settings.HasChanges())
            {
                _boltCalculationData.Settings.Save(null);
            }

            _boltCalculationData = null;
            BoltCalculationSettings.Instance = null;
        }

        private string _symbolsPaletteCategoriesFileName;
        private SymbolsPaletteCategories _symbolsPaletteCategories;
        /// <summary>
        /// Gets the actual loaded project-specific categories settings.
        /// </summary>
        public SymbolsPaletteCategories SymbolsPaletteCategories
        {
            get
            {
                // Records CalcFileName before loading; there is no null fallback for the
                // categories.
                if (_symbolsPaletteCategories == null || _symbolsPaletteCategoriesFileName != SymbolsPaletteCategories.CalcFileName)
                {
                    _symbolsPaletteCategoriesFileName = SymbolsPaletteCategories.CalcFileName;
                    _symbolsPaletteCategories = SymbolsPaletteCategories.Instance!.Load();
                }
                return _symbolsPaletteCategories;
            }
            set { _symbolsPaletteCategories = value; }
        }

        private void CloseSymbolsPaletteCategories()
        {
            // Saves the categories only when they changed, then drops the recorded name, cache and
            // static Instance.
            if (_symbolsPaletteCategories != null && _symbolsPaletteCategories.HasChanges())
                _symbolsPaletteCategories.Save(false);

            _symbolsPaletteCategoriesFileName = null;
            SymbolsPaletteCategories.Instance = _symbolsPaletteCategories = null;
        }

        private string _symbolsPaletteStateFileName;
        private SymbolsPaletteState _symbolsPaletteState;
        public SymbolsPaletteState SymbolsPaletteState
        {
            get
            {
                // Each reload, triggered on first use or by a changed CalcFileName, also runs the
                // migration step below on the freshly loaded state.
                if (_symbolsPaletteState == null || _symbolsPaletteStateFileName != SymbolsPaletteState.CalcFileName)
                {
                    _symbolsPaletteStateFileName = SymbolsPaletteState.CalcFileName;
                    _symbolsPaletteState = SymbolsPaletteState.Instance!.Load();
                    // Migration runs only on this reload path, not when a cached state is
                    // returned.
                    MigrateSymbolsPaletteState(_symbolsPaletteState);
                }
                return _symbolsPaletteState;
            }
            set { _symbolsPaletteState = value; }

        }

        /// <summary>
        /// Saves the palette state when changed, then clears the name, cache and static Instance.
        /// </summary>
        private void CloseSymbolsPaletteState()
        {
            if (_symbolsPaletteState != null && _symbolsPaletteState.HasChanges())
                _symbolsPaletteState.Save(false); // Not encrypted, as this contains not security relevant infos

            _symbolsPaletteStateFileName = null;
            SymbolsPaletteState.Instance = _symbolsPaletteState = null;
        }

        /// <summary>
        /// Reads the field that the SymbolsPaletteState getter has just assigned; reading
        /// PETSettings here can load the PET settings first.
        /// </summary>
        private void MigrateSymbolsPaletteState(SymbolsPaletteState symbolsPaletteState)
        {
            // Migrate the load only from SymbolsPaletteState.xml on after an update.
            if (_symbolsPaletteState != null && _symbolsPaletteState.MigrateShowProperties && !PETSettings.SymbolsPaletteSettings.ShowPropertiesMigrated)
            {
                // The two display flags are copied only once; setting ShowPropertiesMigrated right
                // after keeps later reloads from overwriting values the user changed in
                // PETSettings.
                PETSettings.SymbolsPaletteSettings.ShowClassTypeSymbol = _symbolsPaletteState.ShowClassTypeSymbol;
                PETSettings.SymbolsPaletteSettings.ShowCustomClasses = _symbolsPaletteState.ShowCustomClasses;
                PETSettings.SymbolsPaletteSettings.ShowPropertiesMigrated = true;
            }
        }

        private string _symbolsPaletteCustomClassesFileName;
        private SymbolsPaletteCustomClasses _symbolsPaletteCustomClasses;
        public SymbolsPaletteCustomClasses SymbolsPaletteCustomClasses
        {
            get
            {
                // Same reload rule as the other symbols palette settings, keyed on CalcFileName
                // and recorded before loading.
                if (_symbolsPaletteCustomClasses == null ||
                    _symbolsPaletteCustomClassesFileName != SymbolsPaletteCustomClasses.CalcFileName)
                {
                    _symbolsPaletteCustomClassesFileName = SymbolsPaletteCustomClasses.CalcFileName;
                    _symbolsPaletteCustomClasses = SymbolsPaletteCustomClasses.Instance!.Load();
                }

                return _symbolsPaletteCustomClasses;
            }
            set { _symbolsPaletteCustomClasses = value; }
        }

        private void CloseSymbolsPaletteCustomClasses()
        {
            // Saves custom classes when changed, then clears the cached object and the static
            // Instance.
            if (_symbolsPaletteCustomClasses != null && _symbolsPaletteCustomClasses.HasChanges())
                _symbolsPaletteCustomClasses.Save(false);

            _symbolsPaletteStateFileName = null;
            SymbolsPaletteCustomClasses.Instance = _symbolsPaletteCustomClasses = null;
        }
        private string _changeLoggingSettingsFileName;
        private ChangeLoggingSettings _changeLoggingSettings;
        public ChangeLoggingSettings ChangeLoggingSettings
        {
            get
            {
                // Also reloads when the cached object reports IsLoaded false, so a failed or
                // partial load is retried on the next access.
                if (_changeLoggingSettings == null || !_changeLoggingSettings.IsLoaded || _changeLoggingSettingsFileName != ChangeLoggingSettings.FileName)
                {
                    _changeLoggingSettingsFileName = ChangeLoggingSettings.FileName;
                    _changeLoggingSettings = ChangeLoggingSettings.Instance!.Load();
                }

                return _changeLoggingSettings;
            }
            set { _changeLoggingSettings = value; }
        }

        private void CloseChangeLoggingSettings()
        {
            // Change-logging settings use the parameterless Save; both the static Instance and
            // FileName are reset afterward.
            if (_changeLoggingSettings != null && _changeLoggingSettings.HasChanges())
                _changeLoggingSettings.Save();

            ChangeLoggingSettings.Instance = _changeLoggingSettings = null;
            ChangeLoggingSettings.FileName = _changeLoggingSettingsFileName = null;
        }

        private string _objectRenumberSettingsFileName;
        private ObjectRenumberSettings _objectRenumberSettings;
        /// <summary>
        /// Gets the object renumber settings of the actual loaded project.
        /// </summary>
        public ObjectRenumberSettings ObjectRenumberSettings
        {
            get
            {
                // Reloads on first use or when CalcFileName no longer matches the recorded
                // SettingsFullFileName.
                if (_objectRenumberSettings == null || _objectRenumberSettingsFileName != ObjectRenumberSettings.CalcFileName)
                {
                    _objectRenumberSettings = ObjectRenumberSettings.Instance!.Load();
                }

                if (_objectRenumberSettings == null)
                {
                    // Falls back to Instance or a new object, so the ?. in the next step never
                    // meets null here.
                    _objectRenumberSettings = ObjectRenumberSettings.Instance ?? new ObjectRenumberSettings();
                }

                _objectRenumberSettingsFileName = _objectRenumberSettings?.SettingsFullFileName;
                return _objectRenumberSettings;
            }
            set { _objectRenumberSettings = value; }
        }

        /// <summary>
        /// Will be invoked when the project ist closed
        /// </summary>
        private void CloseObjectRenumberSettings()
        {
            // Saves changed renumber settings, then clears the recorded name, cache and static
            // Instance.
            if (_objectRenumberSettings != null && _objectRenumberSettings.HasChanges())
            {
                _objectRenumberSettings.Save(false);
            }

            _objectRenumberSettingsFileName = null;
            ObjectRenumberSettings.Instance = _objectRenumberSettings = null;
        }

        private string _opcSettingsFileName;
        private OPCSettings _opcSettings;
        /// <summary>
        /// Gets the project-specific OPC config settings.
        /// </summary>
        public OPCSettings OPCSettings
        {
            get
            {
                // Returns the cache only when it is loaded and still belongs to the current static
                // FileName; otherwise it loads again without a null fallback.
                if (_opcSettings != null && _opcSettings.IsLoaded && _opcSettingsFileName == OPCSettings.FileName)
                    return _opcSettings;

                _opcSettingsFileName = OPCSettings.FileName;
                _opcSettings = OPCSettings.Instance.Load();

                return _opcSettings;
            }
            set { _opcSettings = value; }
        }

        private void CloseOPCSettings()
        {
            // Saves OPC settings only when they changed, then resets the static Instance and
            // FileName.
            if (_opcSettings != null)
                if (_opcSettings.HasChanges())
                    _opcSettings.Save(false);

            OPCSettings.Instance = _opcSettings = null;
            OPCSettings.FileName = _opcSettingsFileName = null;
        }

        private string _opcTaskFromToSettingsFileName;
        private OPCTaskFromToCollection _opcTaskFromToSettings;
        /// <summary>
        /// Gets the project-specific OPC Task list from to settings.
        /// </summary>
        public OPCTaskFromToCollection OPCTaskFromToSettings
        {
            get
            {
                // Same rule as OPCSettings: an unloaded cache or a changed static FileName
                // triggers a fresh Load.
                if (_opcTaskFromToSettings == null || !_opcTaskFromToSettings.IsLoaded || _opcTaskFromToSettingsFileName != OPCTaskFromToCollection.FileName)
                {
                    _opcTaskFromToSettingsFileName = OPCTaskFromToCollection.FileName;
                    _opcTaskFromToSettings = OPCTaskFromToCollection.Instance.Load();
                }

                return _opcTaskFromToSettings;
            }
            set { _opcTaskFromToSettings = value; }
        }

        private void CloseOPCTaskFromToSettings()
        {
            // Saves the task collection only when it changed, then resets the static Instance and
            // FileName.
            if (_opcTaskFromToSettings != null)
                if (_opcTaskFromToSettings.HasChanges())
                    _opcTaskFromToSettings.Save(false);

            OPCTaskFromToCollection.Instance = _opcTaskFromToSettings = null;
            OPCTaskFromToCollection.FileName = _opcTaskFromToSettingsFileName = null;
        }

        private string _fromToSettingsFileName;
        private FromToSettings _fromToSettings;
        /// <summary>
        /// Gets the PET setting of the actual loaded project for FromToSettings.xml.
        /// </summary>
        public FromToSettings FromToSettings
        {
            get
            {
                // Reloads when nothing is cached, the cache is not loaded, or the static FileName
                // moved.
                if (_fromToSettings == null || !_fromToSettings.IsLoaded ||
                    _fromToSettingsFileName != FromToSettings.FileName)
                {
                    // Loading takes PETSettings.FromToSettings as input, and the file name is
                    // recorded only after Load, so it captures any name Load sets.
                    _fromToSettings = FromToSettings.Instance!.Load(PETSettings.FromToSettings);
                    _fromToSettingsFileName = FromToSettings.FileName;
                }

                return _fromToSettings;
            }
            set { _fromToSettings = value; }
        }

        /// <summary>
        /// Will be invoked when the project ist closed
        /// </summary>
        private void CloseFromToSettings()
        {
            // Saves changed from-to settings, then resets both static members together with the
            // cache.
            if (_fromToSettings != null && _fromToSettings.HasChanges())
            {
                _fromToSettings.Save(false);
            }

            FromToSettings.Instance = _fromToSettings = null;
            FromToSettings.FileName = _fromToSettingsFileName = null;
        }

        private string _assignTagPropertiesConfigurationFileName;
        private UsedClasses _assignTagPropertiesConfiguration;
        public UsedClasses AssignTagPropertiesConfiguration
        {
            get
            {
                // Cached tag-property classes are reused only when loaded and tied to the current
                // UsedClasses.FileName.
                if (_assignTagPropertiesConfiguration != null && _assignTagPropertiesConfiguration.IsLoaded && _assignTagPropertiesConfigurationFileName == UsedClasses.FileName)
                    return _assignTagPropertiesConfiguration;

                _assignTagPropertiesConfigurationFileName = UsedClasses.FileName;
                _assignTagPropertiesConfiguration = UsedClasses.Instance.Load();
                return _assignTagPropertiesConfiguration;
            }
            set { _assignTagPropertiesConfiguration = value; }
        }
        /// <summary>
        ///     This method is called when <see cref="PlantApplication.CurrentProjectClosing" /> is indirectly raised.
        /// </summary>
        private void CloseAssignTagPropertiesConfiguration()
        {
            // Saves the UsedClasses configuration when changed, then resets its static Instance
            // and FileName.
            if (_assignTagPropertiesConfiguration != null)
                if (_assignTagPropertiesConfiguration.HasChanges())
                    _assignTagPropertiesConfiguration.Save(false);

            UsedClasses.Instance = _assignTagPropertiesConfiguration = null;
            UsedClasses.FileName = _assignTagPropertiesConfigurationFileName = null;
        }

        private string _calculationConfigurationCollectionFileName;
        private CalculationConfigurationCollection _calculationConfigurationCollection;
        public CalculationConfigurationCollection CalculationConfigurationCollection
        {
            get
            {
                // The type's static project folder is refreshed from PlantProject_ on every
                // access, even when the cached collection is returned.
                CalculationConfigurationCollection.ProjectFolderPath = PlantProject_.ProjectFolderPath;

                // Reuse requires a loaded collection whose recorded FileName matches; otherwise
                // Load runs and its result is returned, even null.
                if (_calculationConfigurationCollection != null && _calculationConfigurationCollection.IsLoaded && _calculationConfigurationCollectionFileName == CalculationConfigurationCollection.FileName)
                    return _calculationConfigurationCollection;

                _calculationConfigurationCollectionFileName = CalculationConfigurationCollection.FileName;
                _calculationConfigurationCollection = CalculationConfigurationCollection.Instance.Load();
                return _calculationConfigurationCollection;
            }
            set { _calculationConfigurationCollection = value; }
        }

        private void CloseCalculationConfigurationCollection()
        {
            // Saves calculation configurations only when changed, then resets Instance and
            // FileName.
            if (_calculationConfigurationCollection != null)
                if (_calculationConfigurationCollection.HasChanges())
                    _calculationConfigurationCollection.Save(false);

            CalculationConfigurationCollection.Instance = _calculationConfigurationCollection = null;
            CalculationConfigurationCollection.FileName = _calculationConfigurationCollectionFileName = null;
        }

        private string _legendConfigurationCollectionFileName;
        private LegendConfigurationCollection _legendConfigurationCollection;
        public LegendConfigurationCollection LegendConfigurationCollection
        {
            get
            {
                // Refreshes the static project folder on each access before the cache check, as
                // for the calculation collection.
                LegendConfigurationCollection.ProjectFolderPath = PlantProject_.ProjectFolderPath;

                if (_legendConfigurationCollection != null && _legendConfigurationCollection.IsLoaded && _legendConfigurationCollectionFileName == LegendConfigurationCollection.FileName)
                    return _legendConfigurationCollection;

                _legendConfigurationCollectionFileName = LegendConfigurationCollection.FileName;
                _legendConfigurationCollection = LegendConfigurationCollection.Instance.Load();
                return _legendConfigurationCollection;
            }
            set { _legendConfigurationCollection = value; }
        }

        private void CloseLegendConfigurationCollection()
        {
            // Saves legend configurations when changed, then resets the static members.
            if (_legendConfigurationCollection != null)
                if (_legendConfigurationCollection.HasChanges())
                    _legendConfigurationCollection.Save(false);

            LegendConfigurationCollection.Instance = _legendConfigurationCollection = null;
            LegendConfigurationCollection.FileName = _legendConfigurationCollectionFileName = null;
        }

        private string _selectionListSettingsCollectionFileName;
        private SelectionListSettingsCollection _selectionListSettingsCollection;
        public SelectionListSettingsCollection SelectionListSettingsCollection
        {
            get
            {
                // Same folder refresh and IsLoaded/FileName check as the other configuration
                // collections.
                SelectionListSettingsCollection.ProjectFolderPath = PlantProject_.ProjectFolderPath;

                if (_selectionListSettingsCollection != null && _selectionListSettingsCollection.IsLoaded && _selectionListSettingsCollectionFileName == SelectionListSettingsCollection.FileName)
                    return _selectionListSettingsCollection;

                _selectionListSettingsCollectionFileName = SelectionListSettingsCollection.FileName;
                _selectionListSettingsCollection = SelectionListSettingsCollection.Instance.Load();
                return _selectionListSettingsCollection;
            }
            set { _selectionListSettingsCollection = value; }
        }

        private void CloseSelectionListSettingsCollection()
        {
            // Saves selection lists when changed, then resets the static Instance and FileName.
            if (_selectionListSettingsCollection != null)
                if (_selectionListSettingsCollection.HasChanges())
                    _selectionListSettingsCollection.Save(false);

            SelectionListSettingsCollection.Instance = _selectionListSettingsCollection = null;
            SelectionListSettingsCollection.FileName = _selectionListSettingsCollectionFileName = null;
        }

        private string _plSettingsFileName;
        private PLSettings _plSettings;
        /// <summary>
        /// Gets the PL setting of the actual loaded project for PLSettings.xml.
        /// </summary>
        public PLSettings PLSettings
        {
            get
            {
                // Reloads on first use or when CalcFileName differs from the FileName recorded
                // last time.
                if (_plSettings == null || _plSettingsFileName != PLSettings.CalcFileName)
                {
                    _plSettings = PLSettings.Instance!.Load();
                }

                // Null result from Load falls back to Instance and then to a new PLSettings.
                if (_plSettings == null)
                {
                    if (PLSettings.Instance == null)
                    {
                        _plSettings = new PLSettings();
                    }
                    else
                    {
                        _plSettings = PLSettings.Instance;
                    }
                }

                _plSettingsFileName = _plSettings.FileName;

                return _plSettings;
            }
            set { _plSettings = value; }
        }

        /// <summary>
        /// Will be invoked when the project ist closed
        /// </summary>
        private void ClosePLSettings()
        {
            // Saves changed PL settings, then clears the name, cache and static Instance.
            if (_plSettings != null)
            {
                if (_plSettings.HasChanges())
                {
                    _plSettings.Save(false);
                }
            }

            _plSettingsFileName = null;
            PLSettings.Instance = _plSettings = null;
            // The close step also clears the per-session flag, so the invalid-column-name dialog
            // can be shown again once a project is opened.
            WasExtensionClassLinkInvalidColumNamsDialogShown = false;
        }

        private string _plSharedSettingsFileName;
        private PLSharedSettings _plSharedSettings;
        /// <summary>
        /// Gets the PL shared setting of the actual loaded project for PLSharedSettings.xml.
        /// </summary>
        public PLSharedSettings PLSharedSettings
        {
            get
            {
                // Reload rule keyed on CalcFileName, with SettingsFullFileName recorded after
                // loading.
                if (_plSharedSettings == null || _plSharedSettingsFileName != PLSharedSettings.CalcFileName)
                {
                    _plSharedSettings = PLSharedSettings.Instance!.Load();
                }

                if (_plSharedSettings == null)
                {
                    _plSharedSettings = PLSharedSettings.Instance ?? new PLSharedSettings();
                }

                _plSharedSettingsFileName = _plSharedSettings?.SettingsFullFileName;
                return _plSharedSettings;
            }
            set { _plSharedSettings = value; }
        }

        /// <summary>
        /// Will be invoked when the project ist closed
        /// </summary>
        private void ClosePLSharedSettings()
        {
            // Saves changed shared PL settings, then clears the name, cache and static Instance.
            if (_plSharedSettings != null && _plSharedSettings.HasChanges())
            {
                _plSharedSettings.Save(false);
            }

            _plSharedSettingsFileName = null;
            PLSharedSettings.Instance = _plSharedSettings = null;
        }

        private string _linkConfigurationCollectionFileName;
        private LinkConfigurationCollection _linkConfigurationCollection;
        public LinkConfigurationCollection LinkConfigurationCollection
        {
            get
            {
                // The static project folder is refreshed before the cache check, as for the other
                // configuration collections.
                LinkConfigurationCollection.ProjectFolderPath = PlantProject_.ProjectFolderPath;

                if (_linkConfigurationCollection != null && _linkConfigurationCollection.IsLoaded && _linkConfigurationCollectionFileName == LinkConfigurationCollection.FileName)
                    return _linkConfigurationCollection;

                _linkConfigurationCollectionFileName = LinkConfigurationCollection.FileName;
                _linkConfigurationCollection = LinkConfigurationCollection.Instance.Load();
                return _linkConfigurationCollection;
            }
            set { _linkConfigurationCollection = value; }
        }

        private void SaveAndClearLinkConfigurationCollection()
        {
            // Saves link configurations only when changed, then resets Instance and FileName.
            if (_linkConfigurationCollection != null)
                if (_linkConfigurationCollection.HasChanges())
                    _linkConfigurationCollection.Save(false);

            LinkConfigurationCollection.Instance = _linkConfigurationCollection = null;
            LinkConfigurationCollection.FileName = _linkConfigurationCollectionFileName = null;
        }

        /// <summary>
        /// Has the dialog to inform the user about invalid column names in extension class tables already been shown this session.
        /// </summary>
        public bool WasExtensionClassLinkInvalidColumNamsDialogShown { get; set; }

        private string _prSettingsFileName;
        private PRSettings _prSettings;
        /// <summary>
        /// Gets the PR setting of the actual loaded project for PRSettings.xml.
        /// </summary>
        public PRSettings PRSettings
        {
            get
            {
                // PR settings load through Load(null); the reload rule is the same as for PL
                // settings.
                if (_prSettings == null || _prSettingsFileName != PRSettings.CalcFileName)
                {
                    _prSettings = PRSettings.Instance!.Load(null);
                }

                // Null result falls back to Instance and then to a new PRSettings.
                if (_prSettings == null)
                {
                    if (PRSettings.Instance == null)
                    {
                        _prSettings = new PRSettings();
                    }
                    else
                    {
                        _prSettings = PRSettings.Instance;
                    }
                }

                _prSettingsFileName = _prSettings.FileName;

                return _prSettings;
            }
            set { _prSettings = value; }
        }

        /// <summary>
        /// Will be invoked when the project ist closed
        /// </summary>
        private void ClosePRSettings()
        {
            // Saves changed PR settings, then clears the name, cache and static Instance.
            if (_prSettings != null)
            {
                if (_prSettings.HasChanges())
                {
                    _prSettings.Save(false);
                }
            }

            _prSettingsFileName = null;
            PRSettings.Instance = _prSettings = null;
        }

        private string _prSharedSettingsFileName;
        private PRSharedSettings _prSharedSettings;
        /// <summary>
        /// Gets the PR shared setting of the actual loaded project for PRSharedSettings.xml.
        /// </summary>
        public PRSharedSettings PRSharedSettings
        {
            get
            {
                // Shared PR settings load through Load(null) and record SettingsFullFileName for
                // the next comparison.
                if (_prSharedSettings == null || _prSharedSettingsFileName != PRSharedSettings.CalcFileName)
                {
                    _prSharedSettings = PRSharedSettings.Instance!.Load(null);
                }

                if (_prSharedSettings == null)
                {
                    if (PRSharedSettings.Instance == null)
                    {
                        _prSharedSettings = new PRSharedSettings();
                    }
                    else
                    {
                        _prSharedSettings = PRSharedSettings.Instance;
                    }
                }

                _prSharedSettingsFileName = _prSharedSettings.SettingsFullFileName;

                return _prSharedSettings;
            }
            set { _prSharedSettings = value; }
        }

        /// <summary>
        /// Will be invoked when the project ist closed
        /// </summary>
        private void ClosePRSharedSettings()
        {
            // Saves changed shared PR settings, then clears the name, cache and static Instance.
            if (_prSharedSettings != null && _prSharedSettings.HasChanges())
            {
                _prSharedSettings.Save(false);
            }

            _prSharedSettingsFileName = null;
            PRSharedSettings.Instance = _prSharedSettings = null;
        }

        private string _reportConfigurationCollectionFileName;
        private ReportConfigurationCollection _reportConfigurationCollection;
        public ReportConfigurationCollection ReportConfigurationCollection
        {
            get
            {
                // Refreshes the static project folder before deciding whether the cached report
                // collection can be reused.
                ReportConfigurationCollection.ProjectFolderPath = PlantProject_.ProjectFolderPath;

                if (_reportConfigurationCollection != null && _reportConfigurationCollection.IsLoaded && _reportConfigurationCollectionFileName == ReportConfigurationCollection.FileName)
                    return _reportConfigurationCollection;

                _reportConfigurationCollectionFileName = ReportConfigurationCollection.FileName;
                _reportConfigurationCollection = ReportConfigurationCollection.Instance.Load();
                return _reportConfigurationCollection;
            }
            set { _reportConfigurationCollection = value; }
        }

        private void SaveAndClearReportConfigurationCollection()
        {
            // Saves report configurations only when changed, then resets the static Instance and
            // FileName.
            if (_reportConfigurationCollection != null)
                if (_reportConfigurationCollection.HasChanges())
                    _reportConfigurationCollection.Save(false);

            ReportConfigurationCollection.Instance = _reportConfigurationCollection = null;
            ReportConfigurationCollection.FileName = _reportConfigurationCollectionFileName = null;
        }

        /// <summary>
        /// Registers a given assembly as a trusted assembly. This is needed mainly for plugins which are not configuration-aware.
        /// </summary>
        /// <param name="trustedAssembly"></param>
        public void AddTrustedAssemblies(Assembly trustedAssembly)
        {
            // The Contains check keeps each assembly at most once; the list belongs to this
            // manager, so a new manager after project close starts with an empty list.
            if (!TrustedAssemblies.Contains(trustedAssembly))
                TrustedAssemblies.Add(trustedAssembly);
        }


        private string _psSettingsFileName;

        private PSSettings _psSettings;
        /// <summary>
        /// Gets the PS setting of the actual loaded project for PSSettings.xml.
        /// </summary>
        public PSSettings PSSettings
        {
            get
            {
                // Reloads on first use or when CalcFileName differs from the recorded FileName.
                if (_psSettings == null || _psSettingsFileName != PSSettings.CalcFileName)
                {
                    _psSettings = PSSettings.Instance!.Load();
                }

                // Null result falls back to Instance and then to a new PSSettings.
                if (_psSettings == null)
                {
                    if (PSSettings.Instance == null)
                    {
                        _psSettings = new PSSettings();
                    }
                    else
                    {
                        _psSettings = PSSettings.Instance;
                    }
                }

                _psSettingsFileName = _psSettings.FileName;

                return _psSettings;
            }
            set { _psSettings = value; }
        }

        /// <summary>
        /// Will be invoked when the project ist closed
        /// </summary>
        private void ClosePSSettings()
        {
            // Saves changed PS settings, then clears the name, cache and static Instance.
            if (_psSettings != null)
            {
                if (_psSettings.HasChanges())
                {
                    _psSettings.Save(false);
                }
            }

            _psSettingsFileName = null;
            PSSettings.Instance = _psSettings = null;
        }

        private string _psdSettingsFileName;
        private PSDSettings _psdSettings;
        /// <summary>
        /// Gets the PSD setting of the actual loaded project for PSDSettings.xml.
        /// </summary>
        public PSDSettings PSDSettings
        {
            get
            {
                // Also reloads when IsLoaded is false; the name is recorded before Load and there
                // is no null fallback.
                if (_psdSettings == null || !_psdSettings.IsLoaded || _psdSettingsFileName != PSDSettings.CalcFileName)
                {
                    _psdSettingsFileName = PSDSettings.CalcFileName;
                    _psdSettings = PSDSettings.Instance.Load();
                }

                return _psdSettings;
            }
            set { _psdSettings = value; }
        }

        /// <summary>
        /// Will be invoked when the project ist closed
        /// </summary>
        private void ClosePSDSettings()
        {
            // Saves changed PSD settings, then clears the static Instance before the recorded
            // name.
            if (_psdSettings != null)
            {
                if (_psdSettings.HasChanges())
                {
                    _psdSettings.Save(false);
                }
            }

            PSDSettings.Instance = _psdSettings = null;
            _psdSettingsFileName = null;
        }

        private string _psdSharedSettingsFileName;
        private PSDSharedSettings _psdSharedSettings;
        public PSDSharedSettings PSDSharedSettings
        {
            get
            {
                // Reuses the shared PSD settings only when loaded and still tied to the static
                // FileName.
                if (_psdSharedSettings != null && _psdSharedSettings.IsLoaded && _psdSharedSettingsFileName == PSDSharedSettings.FileName)
                    return _psdSharedSettings;

                _psdSharedSettingsFileName = PSDSharedSettings.FileName;
                _psdSharedSettings = PSDSharedSettings.Instance.Load();
                return _psdSharedSettings;
            }
            set { _psdSharedSettings = value; }
        }

        private void ClosePSDSharedSettings()
        {
            // Shared PSD settings are saved through Save(true) when changed, unlike the
            // Save(false) used by the non-shared PSD settings.
            if (_psdSharedSettings != null)
                if (_psdSharedSettings.HasChanges())
                    _psdSharedSettings.Save(true);

            PSDSharedSettings.Instance = _psdSharedSettings = null;
            _psdSharedSettingsFileName = null;
        }

        private string _specDrivenLinkConfigurationCollectionFileName;
        private SpecDrivenLinkConfigurationCollection _specDrivenLinkConfigurationCollection;
        public SpecDrivenLinkConfigurationCollection SpecDrivenLinkConfigurationCollection
        {
            get
            {
                // Refreshes the static project folder before the cache check, as the other
                // configuration collections do.
                SpecDrivenLinkConfigurationCollection.ProjectFolderPath = PlantProject_.ProjectFolderPath;

                if (_specDrivenLinkConfigurationCollection != null && _specDrivenLinkConfigurationCollection.IsLoaded && _specDrivenLinkConfigurationCollectionFileName == SpecDrivenLinkConfigurationCollection.FileName)
                    return _specDrivenLinkConfigurationCollection;

                _specDrivenLinkConfigurationCollectionFileName = SpecDrivenLinkConfigurationCollection.FileName;
                _specDrivenLinkConfigurationCollection = SpecDrivenLinkConfigurationCollection.Instance.Load();
                return _specDrivenLinkConfigurationCollection;
            }
            set { _specDrivenLinkConfigurationCollection = value; }
        }

        private void CloseSpecDrivenLinkConfigurationCollection()
        {
            // Saves spec-driven link configurations when changed, then resets Instance and
            // FileName.
            if (_specDrivenLinkConfigurationCollection != null)
                if (_specDrivenLinkConfigurationCollection.HasChanges())
                    _specDrivenLinkConfigurationCollection.Save(false);

            SpecDrivenLinkConfigurationCollection.Instance = _specDrivenLinkConfigurationCollection = null;
            SpecDrivenLinkConfigurationCollection.FileName = _specDrivenLinkConfigurationCollectionFileName = null;
        }

        private string _paletteSettingsConfigurationFileName;
        private PaletteSettings _paletteSettingsConfiguration;
        public PaletteSettings PaletteSettingsConfiguration
        {
            get
            {
                // No IsLoaded check here: any cached object whose recorded name matches the static
                // FileName is reused.
                if (_paletteSettingsConfiguration != null && _paletteSettingsConfigurationFileName == PaletteSettings.FileName)
                    return _paletteSettingsConfiguration;

                _paletteSettingsConfigurationFileName = PaletteSettings.FileName;
                _paletteSettingsConfiguration = PaletteSettings.Instance.Load();
                return _paletteSettingsConfiguration;
            }
            set { _paletteSettingsConfiguration = value; }
        }

        private void ClosePaletteSettingsConfiguration()
        {
            // Palette settings are saved whenever an object is cached, without a HasChanges check.
            if (_paletteSettingsConfiguration != null)
                _paletteSettingsConfiguration.Save(false);

            PaletteSettings.Instance = _paletteSettingsConfiguration = null;
            _paletteSettingsConfigurationFileName = null;
        }

        private PlantToolsSettings _plantToolsSettings;
        public PlantToolsSettings PlantToolsSettings
        {
            get
            {
                // Loaded once per manager with no file-name check; Load(false) runs only on the
                // first access.
                if (_plantToolsSettings == null)
                {
                    var dummy = PlantToolsSettings.Instance;
                    _plantToolsSettings = PlantToolsSettings.Instance.Load(false);
                }
                return _plantToolsSettings;
            }
            set { _plantToolsSettings = value; }
        }

        private void ClosePlantToolsSettings()
        {
            // Saves changed tool settings, then clears the cache and the static Instance.
            if (_plantToolsSettings != null)
            {
                if (_plantToolsSettings.HasChanges())
                    _plantToolsSettings.Save();
            }

            PlantToolsSettings.Instance = _plantToolsSettings = null;
        }

        private string _propertyPaletteConfigurationFileName;
        private PaletteConfiguration _propertyPaletteConfiguration;
        public PaletteConfiguration PropertyPaletteConfiguration
        {
            get
            {
                // The palette configuration's static project folder is refreshed on each access
                // before the cache check.
                PaletteConfiguration.ProjectFolderPath = PlantProject_.ProjectFolderPath;

                if (_propertyPaletteConfiguration != null && _propertyPaletteConfiguration.IsLoaded &&
                    _propertyPaletteConfigurationFileName == PaletteConfiguration.FileName)
                {
                    return _propertyPaletteConfiguration;
                }

                _propertyPaletteConfigurationFileName = PaletteConfiguration.FileName;
                _propertyPaletteConfiguration = PaletteConfiguration.Instance.Load();
                // Each fresh Load raises this flag; the getter does not clear it, so readers must
                // reset it themselves.
                IsPropertyPaletteConfigurationFreshLoaded = true;
                return _propertyPaletteConfiguration;
            }
            set
            {
                // Assigning a configuration also marks it as freshly loaded, the same as a reload.
                _propertyPaletteConfiguration = value;
                IsPropertyPaletteConfigurationFreshLoaded = true;
            }
        }

        private void ClosePropertyPaletteConfiguration()
        {
            // Saves the palette configuration only when it changed.
            if (_propertyPaletteConfiguration != null)
            {
                if (_propertyPaletteConfiguration.HasChanges())
                {
                    _propertyPaletteConfiguration.Save(false);
                }
            }

            PaletteConfiguration.Instance = _propertyPaletteConfiguration = null;
            PaletteConfiguration.FileName = _propertyPaletteConfigurationFileName = null;
            // The close step also resets a static flag and the copy-paste storage, so the next
            // project starts with a new storage and the flag set to false.
            PaletteConfiguration.DidRemoveMissingClassesAndPropertiesRunInProject = false;
            IsPropertyPaletteConfigurationFreshLoaded = false;
            PropertyPaletteCopyPasteModeStorage = null;
        }

        /// <summary>
        /// Set to true by every reload or assignment of PropertyPaletteConfiguration and reset to
        /// false only on project close.
        /// </summary>
        public bool IsPropertyPaletteConfigurationFreshLoaded { get; set; }

        private CopyPasteModeStorage _propertyPaletteCopyPasteModeStorage;
        public CopyPasteModeStorage PropertyPaletteCopyPasteModeStorage
        {
            get
            {
                // Created lazily; after close sets it to null, the next access creates an empty
                // storage.
                if (_propertyPaletteCopyPasteModeStorage == null)
                {
                    _propertyPaletteCopyPasteModeStorage = new CopyPasteModeStorage();
                }
                return _propertyPaletteCopyPasteModeStorage;
            }
            set { _propertyPaletteCopyPasteModeStorage = value; }
        }

        private string _revisionFieldsFileName;
        private RevisionFields _revisionFields;
        public RevisionFields RevisionFields
        {
            get
            {
                // Reloads on first use or when the static FileName changes, using Load(null,
                // false, true); there is no null fallback.
                if (_revisionFields == null || _revisionFieldsFileName != RevisionFields.FileName)
                {
                    _revisionFieldsFileName = RevisionFields.FileName;
                    _revisionFields = RevisionFields.Instance.Load(null, false, true);
                }
                return _revisionFields;
            }
            set
            {
                _revisionFields = value;
            }
        }

        private void CloseRevisionFields()
        {
            if (_revisionFields != null)
            {
                // Revision fields are saved through Save(false, true) when changed; the four
                // resets below clear static and cached state separately.
                if (_revisionFields.HasChanges())
                {
                    _revisionFields.Save(false, true);
                }
            }

            RevisionFields.FileName = null;
            RevisionFields.Instance = null;
            _revisionFieldsFileName = null;
            _revisionFields = null;
        }

        private string _revisionTablesFileName;
        private RevisionTables _revisionTables;
        public RevisionTables RevisionTables
        {
            get
            {
                // Reloads on first use or after a change of the static FileName, through
                // Load(null, false).
                if (_revisionTables == null || _revisionTablesFileName != RevisionTables.FileName)
                {
                    _revisionTablesFileName = RevisionTables.FileName;
                    _revisionTables = RevisionTables.Instance.Load(null, false);
                }
                return _revisionTables;
            }
            set
            {
                _revisionTables = value;
            }
        }

        private void CloseRevisionTables()
        {
            if (_revisionTables != null)
            {
                // Saves changed revision tables with Save(false, true), then clears the static and
                // cached state.
                if (_revisionTables.HasChanges())
                {
                    _revisionTables.Save(false, true);
                }
            }

            RevisionTables.FileName = null;
            RevisionTables.Instance = null;
            _revisionTablesFileName = null;
            _revisionTables = null;
        }

        private string _versionsRevisionsSettingsFileName;
        private VersionsRevisionsSettings _versionsRevisionsSettings;
        public VersionsRevisionsSettings VersionsRevisionsSettings
        {
            get
            {
                // Same reload rule as revision tables, keyed on the static FileName.
                if (_versionsRevisionsSettings == null || _versionsRevisionsSettingsFileName != VersionsRevisionsSettings.FileName)
                {
                    _versionsRevisionsSettingsFileName = VersionsRevisionsSettings.FileName;
                    _versionsRevisionsSettings = VersionsRevisionsSettings.Instance.Load(null, false);
                }
                return _versionsRevisionsSettings;
            }
            set
            {
                _versionsRevisionsSettings = value;
            }
        }

        private void CloseVersionsRevisionsSettings()
        {
            if (_versionsRevisionsSettings != null)
            {
                // Versions/revisions settings are saved with Save(false) when changed, then the
                // static and cached state is cleared.
                if (_versionsRevisionsSettings.HasChanges())
                {
                    _versionsRevisionsSettings.Save(false);
                }
            }

            VersionsRevisionsSettings.FileName = null;
            VersionsRevisionsSettings.Instance = null;
            _versionsRevisionsSettingsFileName = null;
            _versionsRevisionsSettings = null;
        }

        private string _queriesSettingsFileName;
        private QueriesSettings _queriesSettings;
        public QueriesSettings Queries
        {
            get
            {
                // Reloads on first use or after a change of the static FileName, through
                // Load(null, false).
                if (_queriesSettings == null || _queriesSettingsFileName != QueriesSettings.FileName)
                {
                    _queriesSettingsFileName = QueriesSettings.FileName;
                    _queriesSettings = QueriesSettings.Instance.Load(null, false);
                }
                return _queriesSettings;
            }
            set
            {
                _queriesSettings = value;
            }
        }

        private void CloseQueries()
        {
            if (_queriesSettings != null)
            {
                // Saves changed queries with Save(false, true), then clears the static and cached
                // state.
                if (_queriesSettings.HasChanges())
                {
                    _queriesSettings.Save(false, true);
                }
            }

            QueriesSettings.FileName = null;
            QueriesSettings.Instance = null;
            _queriesSettingsFileName = null;
            _queriesSettings = null;
        }

        /// <summary>
        /// Enable or disable the module event handlers.
        /// </summary>
        /// <param name="enable"></param>
        public void AttachAllModuleEvents(bool enable)
        {
            // Picks attach or detach; both simply forward to ProjectUtils.
            if (enable)
            {
                AttachAllModuleEvents();
            }
            else
            {
                DetachAllModuleEvents();
            }
        }

        /// <summary>
        /// Attach the module event handlers.
        /// </summary>
        public void AttachAllModuleEvents()
        {
            ProjectUtils.AttachAllModuleEvents();
        }

        /// <summary>
        /// Detach the module event handlers.
        /// </summary>
        public void DetachAllModuleEvents()
        {
            ProjectUtils.DetachAllModuleEvents();
        }


        /// <summary>
        /// Handler for AcPlant.FilesInMiscEvent to add or remove files to/from Misc.
        /// </summary>
        /// <param name="sender">The sender source object.</param>
        /// <param name="e">The FilesInMiscEventArgs object containing information about the event.</param>
        private void AddFilesToMiscHandler(object sender, FilesInMiscEventArgs e)
        {
            // The event arguments decide the direction; both paths accept the whole list of paths
            // from the event.
            if (e.IsRemove)
            {
                RemoveFilesFromMisc(e.FilePaths);
            }
            else
            {
                AddFilesToMisc(e.FilePaths);
            }
        }

        /// <summary>
        /// Adds a file to the Misc folder of the project.
        /// </summary>
        /// <param name="filePath">Path to the file to add.</param>
        public void AddFileToMisc(string filePath)
        {
            AddFilesToMisc(new List<string> { filePath });
        }

        /// <summary>
        /// Adds multiple files to the Misc folder of the project.
        /// </summary>
        /// <param name="filePaths">List of file paths to add.</param>
        public void AddFilesToMisc(List<string> filePaths)
        {
            // A null list is ignored; a list containing a null path is passed on unchanged.
            if (filePaths == null)
                return;

            // With MiscUtils set, files are added one call per path; without it, the whole list
            // goes to SettingsBase in one call with fixed flags (false, true).
            if (MiscUtils != null)
            {
                foreach (var filePath in filePaths)
                {
                    MiscUtils.AddFile(filePath);
                }
            }
            else
            {
                SettingsBase.AddFilesToMisc(filePaths, false, true);
            }
        }

        /// <summary>
        /// Removes a file from the Misc folder of the project.
        /// </summary>
        /// <param name="filePath">Path to the file to remove.</param>
        public void RemoveFileFromMisc(string filePath)
        {
            RemoveFilesFromMisc(new List<string> { filePath });
        }

        /// <summary>
        /// Removes multiple files from the Misc folder of the project.
        /// </summary>
        /// <param name="filePaths">List of file paths to remove.</param>
        public void RemoveFilesFromMisc(List<string> filePaths)
        {
            // A null list is ignored; otherwise each path is removed on its own, through MiscUtils
            // when set and through SettingsBase otherwise.
            if (filePaths == null)
                return;

            foreach (var filePath in filePaths)
            {
                // MiscUtils is checked again for every path, unlike AddFilesToMisc, which checks
                // it once before the loop.
                if (MiscUtils != null)
                {
                    MiscUtils.RemoveFile(filePath);
                }
                else
                {
                    SettingsBase.RemoveFileFromMisc(filePath);
                }
            }
        }

        // Track whether the zip file has been modified during the check-out session
        private int _zipSessionDepth; // 0 = closed, otherwise open
        /// <summary>
        /// Set by NotifyZipContentModified; in collaboration mode CloseZipFile checks the zip in
        /// when it is true and undoes the check-out when it is false, while in local mode it is
        /// only reset.
        /// </summary>
        private bool _isZipContentDirty;

        /// <summary>
        /// Gets whether a zip session is currently open (OpenZipFile has been called without a matching CloseZipFile).
        /// </summary>
        public bool IsZipFileOpened => _zipSessionDepth > 0;

        /// <summary>
        /// Marks the current zip session as dirty so that the modified zip file is checked in on CloseZipFile.
        /// </summary>
        public void NotifyZipContentModified()
        {
            // Call this between OpenZipFile and CloseZipFile; the outermost OpenZipFile resets the
            // flag, so a call made before opening is lost.
            _isZipContentDirty = true;
        }

        /// <summary>
        /// Migrates all PT files into the zip file and adds the zip file to the Misc folder.
        /// </summary>
        public void MigrateToZip(string projectFolderPath = null)
        {
            // An empty or null argument falls back to the currently loaded project folder.
            var projectFolder = string.IsNullOrEmpty(projectFolderPath) ? PlantProject_.ProjectFolderPath : projectFolderPath;

            if (!string.IsNullOrEmpty(projectFolder))
            {
                var zipManager = new PTZipFileManager(projectFolder);
                // Local legacy files are checked first; the server is consulted only when none are
                // found locally.
                bool hasPtFiles = zipManager.CollectPTFiles().Length > 0;

                if (!hasPtFiles && CollaborationUtils.IsCollaborationProject())
                {
                    // The local project may only contain the zip, but the collaboration server still
                    // holds legacy PT files that must be migrated.
                    hasPtFiles = CollaborationUtils.HasPTFilesOnServer();
                }

                // The user is asked only when legacy files exist; a decision is remembered per
                // folder for the rest of the process.
                if (hasPtFiles)
                {
                    // A remembered refusal for this folder throws right away, without showing the
                    // dialog again.
                    var decision = GetMigrationDecision(projectFolder);
                    if (decision == MigrationDecision.Declined)
                    {
                        throw new MigrationCancelledException();
                    }

                    // Only the first time for a folder is the dialog shown; its text depends on
                    // whether the existing zip already holds every file.
                    if (decision == MigrationDecision.NotAsked)
                    {
                        if (!ShowZipMigrationNotifyDialog(IsAlreadyMigrated(zipManager)))
                        {
                            SetMigrationDecision(projectFolder, MigrationDecision.Declined);
                            Log.Info("PlantTools zip migration cancelled by the user; aborting project load.");
                            throw new MigrationCancelledException();
                        }
                        // After Accepted is recorded, later calls for the same folder skip the
                        // dialog and go straight to the migration.
                        SetMigrationDecision(projectFolder, MigrationDecision.Accepted);
                    }
                }
            }

            // The migration call is reached whenever no exception was thrown above, including when
            // no legacy files exist or the project folder is empty.
            if (CollaborationUtils.IsCollaborationProject())
            {
                CollaborationUtils.MigrateToZip();
            }
            else
            {
                MiscUtils.MigrateToZip();
            }
        }

        /// <summary>
        /// Shows a modal informational dialog announcing the zip migration. The dialog content depends on whether
        /// the project was already carrying a (fully populated) zip file or the migration still has to be performed.
        /// </summary>
        /// <param name="alreadyMigrated">True if the zip file already contains all PT files.</param>
        /// <returns>True when the user presses Continue, i.e. the migration should run; false on cancel.</returns>
        private static bool ShowZipMigrationNotifyDialog(bool alreadyMigrated)
        {
            string captionText = PlantToolsResources.ZipMigrationNotify_Title;
            // The already-migrated variant uses different text and a different dialog id from the
            // variant where migration is still to be done.
            string contentText = alreadyMigrated
                ? PlantToolsResources.ZipMigrationNotify_ContentAlreadyMigrated
                : PlantToolsResources.ZipMigrationNotify_Content;

            // Joining a one-item list with "|" yields contentText unchanged.
            string userDecisionList = string.Join("|", new List<string> { contentText });

            int checkboxGroupId = alreadyMigrated ? 1402 : 1401;

            // Starts from a copy of the default button texts and relabels only the OK button as
            // Continue.
            var buttonTexts = new Dictionary<GenericDialogButtonKey, string>(GenericDialog.DefaultButtonTexts)
            {
                [GenericDialogButtonKey.OK] = PlantToolsResources.ZipMigrationNotify_Continue
            };

            // Only OK counts as consent; cancelling or closing the dialog returns false.
            return GenericDialog.ShowOkCancelInfo(checkboxGroupId, null, captionText, userDecisionList, buttonTexts) == DialogResult.OK;
        }

        /// <summary>
        /// Indicates whether the given project folder's zip file already holds a fully populated PT file set,
        /// either on disk or in the collaboration server. On disk, a partially populated zip still counts as
        /// not yet migrated (e.g the previous migration was interrupted).
        /// </summary>
        private bool IsAlreadyMigrated(PTZipFileManager zipManager)
        {
            // Three cases: a collaboration project without a local zip asks the server Misc
            // folder; otherwise a missing local zip means not migrated; an existing zip counts
            // only if no file is missing from it.
            string zipFilePath = zipManager.GetZipFilePath();

            if (CollaborationUtils != null && CollaborationUtils.IsCollaborationProject() && !File.Exists(zipFilePath))
            {
                // In a pure collaboration project the zip may only exist in the server Misc directory, not locally.
                return CollaborationUtils.ExistsInMisc(zipFilePath);
            }

            if (!File.Exists(zipFilePath))
            {
                return false;
            }

            // A zip with one or more files missing, for example after an interrupted migration,
            // returns false here.
            return zipManager.GetFilesMissingInZip().Length == 0;
        }

        private static string NormalizeProjectFolder(string folder)
        {
            // Null or empty becomes the empty string, so such folders share one decision slot.
            if (string.IsNullOrEmpty(folder))
            {
                return string.Empty;
            }

            try
            {
                // Normalising to a full path without trailing separators makes the same folder
                // written with or without a final separator compare equal.
                return Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            }
            catch
            {
                // If the path cannot be resolved, the raw string is used as the key.
                return folder;
            }
        }

        /// <summary>
        /// Only one folder's decision is kept: asking about another folder resets the state to
        /// NotAsked, so accepting folder A, then opening B, then A again asks for A once more.
        /// </summary>
        private static MigrationDecision GetMigrationDecision(string projectFolder)
        {
            var normalized = NormalizeProjectFolder(projectFolder);
            lock (_migrationDecisionLock)
            {
                // Folder keys compare case-insensitively.
                if (!string.Equals(_migrationDecisionFolder, normalized, StringComparison.OrdinalIgnoreCase))
                {
                    _migrationDecisionFolder = normalized;
                    _migrationDecision = MigrationDecision.NotAsked;
                }
                return _migrationDecision;
            }
        }

        /// <summary>
        /// Overwrites both the remembered folder and its decision, discarding any decision held for
        /// another folder.
        /// </summary>
        private static void SetMigrationDecision(string projectFolder, MigrationDecision decision)
        {
            var normalized = NormalizeProjectFolder(projectFolder);
            lock (_migrationDecisionLock)
            {
                _migrationDecisionFolder = normalized;
                _migrationDecision = decision;
            }
        }

        /// <summary>
        /// Static, so the remembered decision survives the disposal of the manager at project
        /// close; the lock guards the folder and decision pair.
        /// </summary>
        private static MigrationDecision _migrationDecision = MigrationDecision.NotAsked;
        private static readonly object _migrationDecisionLock = new object();
        private static string _migrationDecisionFolder;

        /// <summary>
        /// NotAsked shows the dialog, Accepted skips it, and Declined aborts loading without
        /// asking.
        /// </summary>
        private enum MigrationDecision
        {
            NotAsked,
            Accepted,
            Declined
        }

        /// <summary>
        /// Determines whether the project's zip file is currently locked (checked out by someone else). Intended for
        /// the UI to indicate a locked project status without actually opening the zip file.
        /// </summary>
        /// <returns>True if the zip file is locked by another user or its status could not be determined, false if it is free.</returns>
        public bool IsZipLocked()
        {
            // Without collaboration utils, the zip is reported as not locked.
            var collabUtils = Instance.CollaborationUtils;
            if (collabUtils == null)
            {
                return false;
            }

            var projectFolder = PlantProject_.ProjectFolderPath;
            var zipManager = new PTZipFileManager(projectFolder);
            var zipFilePath = zipManager.GetZipFilePath();

            // Outside collaboration, the local lock-file check decides.
            if (!collabUtils.IsCollaborationProject())
            {
                return zipManager.IsZipFileLocked();
            }

            try
            {
                // A file that can be checked out is free; otherwise it counts as locked only when
                // the server reports it checked out.
                if (collabUtils.AvailableForCheckOut(zipFilePath))
                {
                    // The file is checked in on the server, i.e. not locked by anyone.
                    return false;
                }

                // Not available for checkout - either locked by another user or the file does not exist yet.
                var docFileInfo = collabUtils.GetDocFileInfo(zipFilePath);
                // A missing zip on the server, with no file info, returns false here.
                return docFileInfo != null && docFileInfo.CheckedOut;
            }
            catch (Exception ex)
            {
                // If the state cannot be determined, treat the zip file as locked.
                Log.Error($"Failed to check zip lock status: {ex.Message} ({zipFilePath})", ex);
                // An error while querying the server is logged and treated as locked.
                return true;
            }
        }

        /// <summary>
        /// Opens the zip file by locking it.
        /// </summary>
        public bool OpenZipFile()
        {
            // Same as OpenZipFile(false), so the dialogs and the wait form may be shown.
            return OpenZipFile(false);
        }

        /// <summary>
        /// Opens the zip file by locking it.
        /// </summary>
        /// <param name="silent">
        /// True to perform the check-out silently: no UI (no wait form, no lock/check-out info dialogs) is shown.
        /// All failure reasons are logged. Used e.g. when silently re-opening the zip file for maintenance purposes
        /// (sync check, BackgroundWorker status updates) where the user must not be bothered with a dialog.
        /// </param>
        public bool OpenZipFile(bool silent)
        {
            // Reentrant use (e.g. nested operations that both open/close the zip file). The check-out is only
            // performed once; subsequent calls simply deepen the session until the matching outermost close.
            if (IsZipFileOpened)
            {
                // A nested open only increments the depth and returns true, sharing the lock taken
                // by the outermost open.
                _zipSessionDepth++;
                return true;
            }

            // The dirty flag is reset only on the outermost open, so changes reported during
            // nested sessions accumulate until the final close.
            _isZipContentDirty = false;

            var collabUtils = Instance.CollaborationUtils;
            // Returns true without setting the depth, so IsZipFileOpened stays false and a
            // matching CloseZipFile returns at once.
            if (collabUtils == null)
            {
                // There is no PlantTools module running.
                return true;
            }

            var projectFolder = PlantProject_.ProjectFolderPath;
            var zipManager = new PTZipFileManager(projectFolder);
            var zipFilePath = zipManager.GetZipFilePath();

            if (!collabUtils.IsCollaborationProject())
            {
                try
                {
                    // A zip locked by someone returns false; the lock dialog appears only when not
                    // silent and the lock details, including the time, are available.
                    if (zipManager.IsZipFileLocked())
                    {
                        if (!silent)
                        {
                            LockingInfo lockInfo = zipManager.GetLockInfo(out DateTime? lockTime);
                            if (lockInfo != null && lockTime.HasValue)
                            {
                                string lockTimeStr = StringUtils.FormatDateTimeByCurrentCulture(lockTime.Value, true, true);
                                ShowZipFileLockedDialog(lockInfo, lockTimeStr);
                            }
                            else
                            {
                                Log.Warn("Zip file is locked but lock details are unavailable.");
                            }
                        }
                        return false;
                    }

                    // The depth becomes 1 only after the lock file is created and the zip is made
                    // writable; an exception in either step leaves the depth at 0 and returns
                    // false.
                    zipManager.CreateLockFile();
                    zipManager.EnsureZipWritable();
                    _zipSessionDepth = 1;
                    Log.Info("Checked out (locked) zip file (" + zipFilePath + ")");
                    return true;
                }
                catch (Exception ex)
                {
                    Log.Error($"Failed to open zip file with lock: {ex.Message} ({zipFilePath})", ex);
                    return false;
                }
            }
            else
            {
                // Collaboration session: Check the zip file out from the collaboration server.
                bool waitFormShown = false;
                try
                {
                    if (!silent)
                    {
                        // TryShowZipWaitForm returns false when another splash form is already
                        // showing, so the finally block closes only the form this method opened.
                        waitFormShown = TryShowZipWaitForm(PlantToolsResources.PlantCloud_Msg_CheckingOut);
                    }

                    // A successful check-out starts the session at depth 1.
                    if (collabUtils.AvailableForCheckOut(zipFilePath))
                    {
                        collabUtils.CheckOut(zipFilePath, string.Empty);
                        _zipSessionDepth = 1;
                        Log.Info("Checked out zip file from collaboration server (" + zipFilePath + ")");
                        return true;
                    }
                    else
                    {
                        if (!silent)
                        {
                            // The zip file is already checked out by someone else.
                            var docFileInfo = collabUtils.GetDocFileInfo(zipFilePath);
                            // The wait form is closed and its flag cleared before the modal
                            // dialog, so the finally block does not close it a second time.
                            if (docFileInfo != null && docFileInfo.CheckedOut)
                            {
                                // Close the wait form before showing a modal dialog on top of it.
                                if (waitFormShown)
                                {
                                    SplashScreenManager.CloseForm(false);
                                    waitFormShown = false;
                                }
                                ShowZipFileCheckedOutDialog(docFileInfo);
                            }
                            else
                            {
                                Log.Warn("Zip file is not available for checkout but details are unavailable.");
                            }
                        }
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    // Any server error ends in false with the depth left at 0, so no session is
                    // open.
                    Log.Error(ex.Message + " (" + zipFilePath + ")", ex);
                    return false;
                }
                finally
                {
                    if (waitFormShown)
                    {
                        SplashScreenManager.CloseForm(false);
                    }
                }
            }
        }

        /// <summary>
        /// Closes the zip file session and checks the zip file in (if modified) or undoes the checkout (if unchanged).
        /// </summary>
        public void CloseZipFile()
        {
            // A close without a matching successful open does nothing.
            if (!IsZipFileOpened)
            {
                // The zip file session was already closed.
                return;
            }

            // Nested closes only decrement the depth; check-in or lock removal happens when the
            // depth drops from 1.
            if (_zipSessionDepth > 1)
            {
                // Reentrant use: only the outermost close performs the actual check-in / lock removal.
                _zipSessionDepth--;
                return;
            }

            var collabUtils = Instance.CollaborationUtils;
            // Mirrors OpenZipFile, which never opens a session when collaboration utils are
            // missing.
            if (collabUtils == null)
            {
                // There is no PlantTools module running.
                return;
            }

            var projectFolder = PlantProject_.ProjectFolderPath;
            var zipManager = new PTZipFileManager(projectFolder);
            var zipFilePath = zipManager.GetZipFilePath();

            if (!collabUtils.IsCollaborationProject())
            {
                try
                {
                    // Non-collaboration "checkout/check-in" is simply the lock file: removing it unlocks the zip file.
                    zipManager.RemoveLockFile();
                    _zipSessionDepth = 0;
                    _isZipContentDirty = false;
                    Log.Info("Checked in zip file (removed lock) (" + zipFilePath + ")");
                }
                catch (Exception ex)
                {
                    // If removing the lock fails, the depth stays at 1, so IsZipFileOpened remains
                    // true and a later OpenZipFile only deepens the session.
                    Log.Error($"Failed to commit zip file (remove lock): {ex.Message} ({zipFilePath})", ex);
                }
            }
            else
            {
                // Collaboration session: Check the zip file in if it was modified or undo the checkout otherwise.
                bool waitFormShown = false;
                try
                {
                    // The wait form is shown on close even for sessions opened silently; its text
                    // depends on whether a check-in is needed.
                    waitFormShown = TryShowZipWaitForm(_isZipContentDirty
                        ? PlantToolsResources.PlantCloud_Msg_CheckingIn
                        : PlantToolsResources.WaitForm_PleaseWait);

                    // A changed zip is checked in; an unchanged one has its check-out undone so
                    // the server copy stays as it was.
                    if (_isZipContentDirty)
                    {
                        collabUtils.CheckIn(zipFilePath, string.Empty, false);
                        Log.Info("Checked in zip file to collaboration server (" + zipFilePath + ")");
                    }
                    else
                    {
                        collabUtils.UndoCheckOut(zipFilePath);
                        Log.Info("Undo checkout of zip file - no changes (" + zipFilePath + ")");
                    }
                    // The session is reset only after the server call succeeds; after an exception
                    // the depth stays at 1 and the dirty flag is kept.
                    _zipSessionDepth = 0;
                    _isZipContentDirty = false;
                }
                catch (Exception ex)
                {
                    Log.Error(ex.Message + " (" + zipFilePath + ")", ex);
                }
                finally
                {
                    if (waitFormShown)
                    {
                        SplashScreenManager.CloseForm(false);
                    }
                }
            }
        }

        /// <summary>
        /// Shows the DevExpress wait form. Fails silently without a visible wait form, but logs the cause.
        /// </summary>
        /// <param name="description">The description text to show.</param>
        /// <returns>True if the wait form is shown and has to be closed with SplashScreenManager.CloseForm.</returns>
        private static bool TryShowZipWaitForm(string description)
        {
            try
            {
                var splashMgr = SplashScreenManager.Default;
                // No second wait form is shown over a visible splash form; false tells the caller
                // there is nothing to close.
                if (splashMgr != null && splashMgr.IsSplashFormVisible)
                {
                    return false;
                }

                // After ShowForm, the default manager is read again because it now refers to the
                // visible wait form.
                SplashScreenManager.ShowForm(typeof(WaitFormDlg), true, true);
                var splashMgrVisible = SplashScreenManager.Default;
                splashMgrVisible.SetWaitFormLocation();
                splashMgrVisible.SetWaitFormCaption(PlantToolsResources.WaitForm_PleaseWait);
                splashMgrVisible.SetWaitFormDescription(description);
                return true;
            }
            catch (Exception ex)
            {
                // Failure to show the form is only logged as a warning and never stops the zip
                // operation.
                Log.Warn("Could not show the wait form for the zip file: " + ex.Message);
                return false;
            }
        }

        private static void ShowZipFileLockedDialog(LockingInfo lockInfo, string lockTimeStr)
        {
            string captionText = PlantToolsResources.ZipFileLocked_MainInstruction;
            // The content format receives the lock's user, machine name and the formatted lock
            // time, in that order.
            string contentText = string.Format(PlantToolsResources.ZipFileLocked_Content, lockInfo.User, lockInfo.MachineName, lockTimeStr);
            string userDecisionList = string.Join("|", new List<string> { contentText });
            GenericDialog.ShowInfo(1336, null, captionText, userDecisionList);
        }

        private static void ShowZipFileCheckedOutDialog(DocFileInfo docFileInfo)
        {
            string captionText = PlantToolsResources.ZipFileCheckedOut_MainInstruction;
            // The content format receives who checked the zip out, on which machine, and when, in
            // that order.
            string contentText = string.Format(PlantToolsResources.ZipFileCheckedOut_Content, docFileInfo.CheckedOutBy, docFileInfo.CheckOutMachine, docFileInfo.CheckedOutTime);
            string userDecisionList = string.Join("|", new List<string> { contentText });
            GenericDialog.ShowInfo(1337, null, captionText, userDecisionList);
        }
    }
}
