/*
 * Holds the tool settings as one XML-serialized object made of sub-setting groups, stored in a
 * file under the common application data folder. A static instance is created lazily and is
 * replaced whenever FromXmlFile reads a file; reading upgrades version 1 files through
 * PETSettingsV1 and backs up and rewrites version 1 and 2 files. Changes are tracked by keeping a
 * deep clone in SaveCopy and comparing against it with the overloaded == operator, which compares
 * each group with that group's own ==. Assigning a group through its property can raise a
 * per-group event, and each save also saves the SettingsManager's tool settings and, unless told
 * otherwise, its assemblies settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.IO;
using System.Xml.Serialization;
using FenroNor.AcPlant;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using log4net;

namespace FenroNor.PlantProjectConfig.Configs.PETSettings
{
    /// <summary>
    /// Serialized with a root element named Settings.
    /// </summary>
    [XmlRoot("Settings")]
    public class PETSettings : BaseSettingsRaw
    {
        #region Constants and Fields

        /// <summary>
        /// Hides the base member with the current format number; it is written into every saved
        /// file and also passed to GetVersion when reading one.
        /// </summary>
        public new static readonly int _settingsVersion = 3;
        public static readonly Guid SettingsId = new Guid("de5e6aa1-3dcd-452b-83cc-ccab530e8e87");

        private const string SetupFileName = "PlantExpressTools.xml";

        /// <summary>
        /// Backing field for Instance; FromXmlFile overwrites it with each file it reads.
        /// </summary>
        private static PETSettings _instance;

        /// <summary>
        /// Snapshot of the last saved or loaded state; HasChanges and ToXmlFileInternal compare
        /// against it.
        /// </summary>
        private PETSettings _saveCopy;
        /// <summary>
        /// Groups start as new objects so a fresh instance has non-null members, but AssignFrom
        /// copies null from a source whose group is null.
        /// </summary>
        private FromToSettings _fromToSettings = new FromToSettings();
        private OnDrawingSaveSettings _onDrawingSaveSettings = new OnDrawingSaveSettings();
        private ListSettings _listSettings = new ListSettings();
        private SymbolsPaletteSettings _symbolsPaletteSettings = new SymbolsPaletteSettings();
        private AssignTagSettings _assignTagSettings = new AssignTagSettings();
        private ProjectManagerSettings _projectManagerSettings = new ProjectManagerSettings();
        private PropertiesPaletteSettings _propertiesPaletteSettings = new PropertiesPaletteSettings();
        private AssemblyConfig.AssembliesSettings _assembliesSettings = new AssemblyConfig.AssembliesSettings();
        private OffPageConnectorConfig.OPCManagerSettings _opcManagerSettings = new OffPageConnectorConfig.OPCManagerSettings();
        #endregion

        #region Constructors

        /// <summary>
        /// Resolves the logger on every access rather than caching it.
        /// </summary>
        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        /// <summary>
        /// Every construction, including the ones made by Clone, MakeSaveCopy and Load, points
        /// FileName at the standard path and may switch the language manager to English in the
        /// customer develop version.
        /// </summary>
        public PETSettings()
        {
            FileName = CalcFileName;

            if (FenroNor.PlantToolsAllModule.AllModuleSettings.IsCustomerDevelopVersion)
            {
                FenroNor.AcPlant.LanguageManager.Instance.UseAcadLanguage = false;
                FenroNor.AcPlant.LanguageManager.Instance.PreferredLanguage = FenroNor.PlantToolResources.Language.English;
            }

            SettingsVersion = _settingsVersion;
        }

        /// <summary>
        /// Upgrade path: defaults are set by this() first, then the V1 data is copied over them;
        /// that overload logs and swallows errors, so a failed copy leaves the remaining groups at
        /// their defaults.
        /// </summary>
        public PETSettings(PETSettingsV1 src)
            : this()
        {
            AssignFrom(src);
        }

        #endregion

        #region Methods and properties

        #region Public Properties

        /// <summary>
        /// Example result: the common application data folder joined with
        /// FenroNor\PlantTools\PlantExpressTools\PlantExpressTools.xml.
        /// </summary>
        public static string CalcFileName
        {
            get
            {
                return System.IO.Path.Combine(AppDataPath, SetupFileName);
            }
        }

        /// <summary>
        /// Static, unlike the per-group events; RaiseSettingsChangedEvent raises it with the
        /// SettingsManager's PETSettings as sender.
        /// </summary>
        public static event EventHandler SettingsChanged;
        public event EventHandler AssembliesSettingsChanged;
        public event EventHandler AssignTagSettingsChanged;
        public event EventHandler FromToSettingsChanged;
        public event EventHandler ListSettingsChanged;
        public event EventHandler OnDrawingSaveSettingsChanged;
        public event EventHandler OpcManagerSettingsChanged;
        public event EventHandler ProjectManagerSettingsChanged;
        public event EventHandler PropertiesPaletteSettingsChanged;
        public event EventHandler SymbolsPaletteSettingsChanged;

        public string RulesFilePath { get; set; } = "";

        /// <summary>
        /// Without a prior FromXmlFile or internal set, returns a default object that was never
        /// read from disk.
        /// </summary>
        public static PETSettings Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PETSettings();
                }
                return _instance;
            }
            internal set
            {
                _instance = value;
            }
        }

        public CoordinatesSettings CoordinatesSettings { get; set; } = new CoordinatesSettings();

        /// <summary>
        /// Raises FromToSettingsChanged only when the new value differs by the group's != operator,
        /// so assigning an equal copy is silent.
        /// </summary>
        public FromToSettings FromToSettings
        {
            get { return _fromToSettings; }
            set
            {
                if (_fromToSettings != value)
                {
                    _fromToSettings = value;
                    if (FromToSettingsChanged != null)
                        FromToSettingsChanged(this, EventArgs.Empty);
                }
            }
        }

        public OnDrawingSaveSettings OnDrawingSaveSettings
        {
            get { return _onDrawingSaveSettings; }
            set
            {
                if (_onDrawingSaveSettings != value)
                {
                    _onDrawingSaveSettings = value;
                    if (OnDrawingSaveSettingsChanged != null)
                        OnDrawingSaveSettingsChanged(this, EventArgs.Empty);
                }
            }
        }

        public DWGExportSettings DWG3DExportSettings { get; set; } = new DWGExportSettings();

        public ListSettings ListSettings {
            get { return _listSettings; }
            set {
                if (_listSettings != value)
                {
                    _listSettings = value;
                    if (ListSettingsChanged != null)
                        ListSettingsChanged(this, EventArgs.Empty);
                }
            }
        }

        public ImportExportSettings ImportExportSettings { get; set; } = new ImportExportSettings();

        /// <summary>
        /// Unlike FromToSettings, raises its event on every assignment, even when the value is
        /// equal.
        /// </summary>
        public SymbolsPaletteSettings SymbolsPaletteSettings {
            get { return _symbolsPaletteSettings; }
            set {
                _symbolsPaletteSettings = value;

                if (SymbolsPaletteSettingsChanged != null)
                    SymbolsPaletteSettingsChanged(this, EventArgs.Empty);
            }
        }
        public AssignTagSettings AssignTagSettings {
            get { return _assignTagSettings; }
            set { 
                _assignTagSettings = value;
                if (AssignTagSettingsChanged != null)
                    AssignTagSettingsChanged(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// The event fires only when the assigned group reports HasChanges, not on every
        /// assignment.
        /// </summary>
        public ProjectManagerSettings ProjectManagerSettings {
            get { return _projectManagerSettings; }
            set { 
                _projectManagerSettings = value;

                if (_projectManagerSettings.HasChanges && ProjectManagerSettingsChanged != null)
                    ProjectManagerSettingsChanged(this, EventArgs.Empty);
            }
        }
        public PropertiesPaletteSettings PropertiesPaletteSettings {
            get { return _propertiesPaletteSettings; }
            set {
                _propertiesPaletteSettings = value;
                if (PropertiesPaletteSettingsChanged != null)
                    PropertiesPaletteSettingsChanged(this, EventArgs.Empty);
            }
        }

        public OffPageConnectorConfig.OPCManagerSettings OPCManagerSettings
        {
            get { return _opcManagerSettings; }
            set
            {
                _opcManagerSettings = value;
                if (OpcManagerSettingsChanged != null)
                    OpcManagerSettingsChanged(this, EventArgs.Empty);
            }
        }

        public ClashDetectionSettings ClashDetectionSettings { get; set; } = new ClashDetectionSettings();
        #endregion Public Properties

        #region Public Methods and Operators

        /// <summary>
        /// Follows the XmlSerializer ShouldSerialize naming pattern; the result comes from
        /// ClashDetectionSettings.ShouldSerialize and is false when that group is null.
        /// </summary>
        public bool ShouldSerializeInsulationThicknessPropertyName()
        {
            return ClashDetectionSettings?.ShouldSerialize() ?? false;
        }

        #region caching 
        /// <summary>
        /// Computed on every read from the current language: German gives a semicolon, any other
        /// language a comma.
        /// </summary>
        public string DefaultCsvSeparator
        {
            get
            {
                if (FenroNor.AcPlant.LanguageManager.Instance.CurrentLanguage == FenroNor.PlantToolResources.Language.German)
                {
                    return ";";
                }
                else
                {
                    return ",";
                }
            }
        }

        #endregion

        /// <summary>
        /// Gets is there unsaved changes on entity.
        /// </summary>
        public bool HasChanges()
        {
            // The overloaded != is used; if SaveCopy is null and this is not, Equals returns
            // false, so an object that never had a snapshot counts as changed.
            bool isPETSettingsHasChanges = (this != SaveCopy);

            // When the comparison finds a difference it returns true; otherwise the result comes
            // from AreTablesMissing, which returns false.
            return isPETSettingsHasChanges ? isPETSettingsHasChanges : AreTablesMissing();
        }

        public bool AreTablesMissing()
        {
            return false;
        }

        public bool HasErrors()
        {
            return false;
        }

        /// <summary>
        /// Make save copy of entity object.
        /// </summary>
        public void MakeSaveCopy()
        {
            // Clone(true) gives the snapshot its own SaveCopy, one level deep.
            SaveCopy = (PETSettings)Clone(true);
        }

        public bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// Clone PETSettings
        /// </summary>
        /// <returns>Cloned object</returns>
        public PETSettings Clone(bool makeSaveCopy = false)
        {
            // The constructor's side effects (FileName, language switch) run here as well.
            var newPetSettingsToReturn = new PETSettings();

            try
            {
                // Customer settings
                newPetSettingsToReturn.AssignFrom(this, makeSaveCopy);

                // The nested copy uses AssignFrom without makeSaveCopy, so snapshots do not nest
                // further than one level.
                if (makeSaveCopy)
                {
                    newPetSettingsToReturn.SaveCopy = new PETSettings();
                    newPetSettingsToReturn.SaveCopy.AssignFrom(this);
                }

                return newPetSettingsToReturn;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                // Rethrows after logging, so callers still see the failure.
                throw;
            }
        }


        /// <summary>
        /// Copies go through the property setters, so group events fire on a copy: FromTo,
        /// OnDrawingSave and List only when the value differs, ProjectManager when the copy reports
        /// changes, and SymbolsPalette, AssignTag, PropertiesPalette and OPC every time.
        /// </summary>
        public void AssignFrom(PETSettings src, bool makeSaveCopy = false)
        {
            try
            {
                //Customer settings:
                CoordinatesSettings = src.CoordinatesSettings?.Clone(makeSaveCopy);
                FromToSettings = src.FromToSettings?.Clone(makeSaveCopy);
                OnDrawingSaveSettings = src.OnDrawingSaveSettings?.Clone(makeSaveCopy);
                DWG3DExportSettings = src.DWG3DExportSettings?.Clone(makeSaveCopy);
                ListSettings = src.ListSettings?.Clone(makeSaveCopy);
                ImportExportSettings = src.ImportExportSettings?.Clone(makeSaveCopy);
                SymbolsPaletteSettings = src.SymbolsPaletteSettings?.Clone(makeSaveCopy);
                AssignTagSettings = src.AssignTagSettings?.Clone(makeSaveCopy);
                ProjectManagerSettings = src.ProjectManagerSettings?.Clone(makeSaveCopy);
                PropertiesPaletteSettings = src.PropertiesPaletteSettings?.Clone(makeSaveCopy);
                OPCManagerSettings = src.OPCManagerSettings?.Clone(makeSaveCopy);

                //Plant Toolsettings
                    ClashDetectionSettings = src.ClashDetectionSettings?.Clone(makeSaveCopy);

                // Project setting
                RulesFilePath = src.RulesFilePath.StringCopy();

                // The clone writes to the same file as its source, and its version is reset to the
                // current one whatever the source held.
                FileName = src.FileName.StringCopy();
                SettingsVersion = _settingsVersion;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Conversion from the old format; unlike the other overload it logs errors without
        /// rethrowing, and it has no ClashDetectionSettings to copy, so the target keeps its own.
        /// </summary>
        public void AssignFrom(PETSettingsV1 src, bool makeSaveCopy = false)
        {
            try
            {
                // Update-check and connection values from the old file are pushed into the tool
                // settings only when those have not been loaded yet, so an already loaded tool
                // settings file takes precedence.
                if (!SettingsManager.Instance.PlantToolsSettings.IsLoaded)
                {
                    SettingsManager.Instance.PlantToolsSettings.AutomaticUpdateCheck = src.AutomaticUpdateCheck;
                    SettingsManager.Instance.PlantToolsSettings.ConnectionSettings = src.ConnectionSettings?.Clone(makeSaveCopy);
                }

                //Customer settings:
                CoordinatesSettings = src.CoordinatesSettings?.Clone(makeSaveCopy);
                FromToSettings = src.FromToSettings?.Clone(makeSaveCopy);
                OnDrawingSaveSettings = src.OnDrawingSaveSettings?.Clone(makeSaveCopy);
                DWG3DExportSettings = src.DWG3DExportSettings?.Clone(makeSaveCopy);
                ListSettings = src.ListSettings?.Clone(makeSaveCopy);
                ImportExportSettings = src.ImportExportSettings?.Clone(makeSaveCopy);
                SymbolsPaletteSettings = src.SymbolsPaletteSettings?.Clone(makeSaveCopy);
                AssignTagSettings = src.AssignTagSettings?.Clone(makeSaveCopy);
                ProjectManagerSettings = src.ProjectManagerSettings?.Clone(makeSaveCopy);
                PropertiesPaletteSettings = src.PropertiesPaletteSettings?.Clone(makeSaveCopy);
                OPCManagerSettings = src.OPCManagerSettings?.Clone(makeSaveCopy);

                // Project setting
                RulesFilePath = src.RulesFilePath.StringCopy();

                FileName = src.FileName.StringCopy();
                SettingsVersion = _settingsVersion;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// The result is HasChanges(); prjDbChanges is ORed with false, so it comes back exactly as
        /// passed in.
        /// </summary>
        public bool ApplyChanges(Autodesk.ProcessPower.ProjectManager.Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            bool anythingToSave = HasChanges();
            bool pDbChanges = false;

            prjDbChanges = prjDbChanges || pDbChanges;

            return anythingToSave;
        }

        /// <summary>
        /// FileName, SettingsVersion and SaveCopy are not compared, so two objects holding the same
        /// values for different files are equal.
        /// </summary>
        public bool Compare(PETSettings second)
        {
            if (second == null)
                return false;

            return CoordinatesSettings == second.CoordinatesSettings
                && FromToSettings == second.FromToSettings
                && OnDrawingSaveSettings == second.OnDrawingSaveSettings
                && DWG3DExportSettings == second.DWG3DExportSettings
                && ListSettings == second.ListSettings
                && ImportExportSettings == second.ImportExportSettings
                && SymbolsPaletteSettings == second.SymbolsPaletteSettings
                && AssignTagSettings == second.AssignTagSettings
                && ProjectManagerSettings == second.ProjectManagerSettings
                && PropertiesPaletteSettings == second.PropertiesPaletteSettings
                && OPCManagerSettings == second.OPCManagerSettings

                && ClashDetectionSettings == second.ClashDetectionSettings
                && RulesFilePath == second.RulesFilePath
                   ;
        }

        /// <summary>
        /// External call to 'first == second' operator
        /// </summary>
        /// <param name="first">First object</param>
        /// <param name="second">Second object</param>
        /// <returns>True - if objects are equals.</returns>
        public static bool Equals(object first, object second)
        {
            // The parameters are typed object, so these null checks compare references and do not
            // recurse into the overloaded operator.
            if (first == null && second == null)
                return true;
            if (first == null)
                return false;
            if (second == null)
                return false;

            // Both arguments are cast to PETSettings before comparing.
            return ((PETSettings)first).Compare((PETSettings)second);
        }

        /// <summary>
        /// Overriden Equal operator
        /// </summary>
        /// <param name="second"></param>
        /// <returns></returns>
        public override bool Equals(object second)
        {
            // Reference null check on an object parameter.
            if (second == null)
                return false;

            var settings = second as PETSettings;

            // settings != null goes through the overloaded operator, which evaluates
            // Equals(settings, null) and gives false for any non-null object, so the check still
            // works as a null test.
            return settings != null && Compare(settings);
        }

        /// <summary>
        /// Routes through the static Equals, so two null references are equal and a single null is
        /// not.
        /// </summary>
        public static bool operator ==(PETSettings first, PETSettings second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(PETSettings first, PETSettings second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// Folds the same members that Compare uses, starting at 7: h = h * 3 ^ memberHash, with 0
        /// for null members; if every member hashed to 0, the result would be 21 * 3^12 = 11160261.
        /// </summary>
        public override int GetHashCode()
        {
            return ((((((((((((7 * 3 ^ (CoordinatesSettings != null ? CoordinatesSettings.GetHashCode() : 0)) * 3 ^ (FromToSettings != null ? FromToSettings.GetHashCode() : 0)) * 3 ^ (OnDrawingSaveSettings != null ? OnDrawingSaveSettings.GetHashCode() : 0)) * 3 ^ (DWG3DExportSettings != null ? DWG3DExportSettings.GetHashCode() : 0)) * 3 ^ (ListSettings != null ? ListSettings.GetHashCode() : 0)) * 3 ^ (ImportExportSettings != null ? ImportExportSettings.GetHashCode() : 0)) * 3 ^ (SymbolsPaletteSettings != null ? SymbolsPaletteSettings.GetHashCode() : 0)) * 3 ^ (AssignTagSettings != null ? AssignTagSettings.GetHashCode() : 0)) * 3 ^ (ProjectManagerSettings != null ? ProjectManagerSettings.GetHashCode() : 0)) * 3 ^ (PropertiesPaletteSettings != null ? PropertiesPaletteSettings.GetHashCode() : 0)) * 3 ^ (OPCManagerSettings != null ? OPCManagerSettings.GetHashCode() : 0)) * 3 ^ (ClashDetectionSettings != null ? ClashDetectionSettings.GetHashCode() : 0)) * 3 ^ (RulesFilePath != null ? RulesFilePath.GetHashCode() : 0);
        }

        /// <summary>
        /// Entity copy of current entity for check changes
        /// </summary>
        [XmlIgnore]
        public PETSettings SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }

        /// <summary>
        /// Uses the same path as CalcFileName and ignores this object's own values.
        /// </summary>
        public PETSettings Load()
        {
            string filePath = System.IO.Path.Combine(AppDataPath, SetupFileName);

            if (File.Exists(filePath))
            {
                // The file path also replaces the static instance through FromXmlFile.
                return FromXmlFile(filePath);
            }
            else
            {
                // With no file, a default object is created and saved, which creates the file; its
                // SaveCopy is null, so Save treats it as changed and writes it; the static
                // instance is not replaced on this path.
                var instance = new PETSettings { FileName = filePath };
                instance.Save();

                return instance;
            }
        }

        #endregion

        #region Static methods

        internal static PETSettings FromXmlFile(string fileName)
        {
            PETSettings instance = null;

            int version = _settingsVersion;

            // The version is read only if the file exists; otherwise the current version is
            // assumed.
            if (File.Exists(fileName))
                version = BaseSettingsRaw.GetVersion(fileName, _settingsVersion);

            bool madeCanged = false;

            // Version 1 files are backed up, read with the old reader and converted; the flag then
            // forces a rewrite in the current format.
            if (version == 1)
            {
                BaseSettingsRaw.CreateBakFile(fileName, version);
                instance = new PETSettings(PETSettingsV1.FromXmlFile(fileName));
                madeCanged = true;
            }
            else
            {
                // Version 2 loads directly into this type but is still backed up and rewritten, so
                // the file ends up marked with the current version.
                if(version == 2)
                {
                    BaseSettingsRaw.CreateBakFile(fileName, version);
                    madeCanged = true;
                }

                instance = BaseSettingsRaw.FromXmlFile<PETSettings>(fileName);
            }

            // Overrides the default path set by the constructor with the file actually read.
            instance.FileName = fileName;

            if (madeCanged)
                instance.Save();

            // The snapshot is taken after any rewrite, so HasChanges reports false right after
            // loading.
            instance.MakeSaveCopy();
            // Loading replaces the object that Instance returns.
            _instance = instance;

            return instance;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the folder of the config file.
        /// </summary>
        private static string AppDataPath
        {
            get
            {
                string commonApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                return System.IO.Path.Combine(commonApplicationData, "FenroNor", "PlantTools", "PlantExpressTools");
            }
        }
        #endregion

        /// <summary>
        /// Saves the SettingsManager's settings when the current project changes, except while the
        /// event reports loading.
        /// </summary>
        internal static void OnCurrentProjectChanged(object sender, CurrentProjectChangedEventArgs e)
        {
            if (!e.IsLoading)
            {
                SettingsManager.Instance.PETSettings.Save();
            }
        }

        /// <summary>
        /// Does nothing when FileName is null or empty; otherwise writes without setting access for
        /// all users.
        /// </summary>
        public void Save(bool saveOnlyGlobals = false, bool forceSave = false)
        {
            if (FileName != null && FileName != string.Empty)
                ToXmlFileInternal(FileName, false, saveOnlyGlobals, forceSave);
        }

        public void ToXmlFileInternal(string fileName, bool setAccessToAll, bool saveOnlyGlobals = false, bool forceSave = false)
        {
            // Set before writing so the file always records the current format number.
            SettingsVersion = _settingsVersion;

            // Writes only when forced or when the object differs from its snapshot; the new
            // snapshot taken after writing stops a repeated Save from rewriting an unchanged file.
            if (forceSave || this != _saveCopy)
            {
                try
                {
                    base.ToXmlFileInternal(this, fileName, setAccessToAll);

                    MakeSaveCopy();
                }
                catch (Exception ex)
                {
                    Log.Error("[Save] - ex", ex);
                    throw;
                }
            }

            // The assemblies settings are skipped when saveOnlyGlobals is set, while the tool
            // settings below are saved on every call, even when this file was not written.
            if (!saveOnlyGlobals)
            {
                SettingsManager.Instance.AssembliesSettings.Save(setAccessToAll);
            }

            SettingsManager.Instance.PlantToolsSettings.Save();
        }

        /// <summary>
        /// Releasing the lock is delegated to SettingsManager.CloseZipFile.
        /// </summary>
        public void ReleaseLock()
        {
            SettingsManager.Instance.CloseZipFile();
        }
        #region caching
        #region Event invoke
        /// <summary>
        /// Raises the static event first and then every per-group event, whether or not anything
        /// changed; this is where AssembliesSettingsChanged is raised, since no setter here raises
        /// it.
        /// </summary>
        public void RaiseSettingsChangedEvents()
        {
            RaiseSettingsChangedEvent();

            AssembliesSettingsChanged?.Invoke(this, EventArgs.Empty);
            FromToSettingsChanged?.Invoke(this, EventArgs.Empty);
            OnDrawingSaveSettingsChanged?.Invoke(this, EventArgs.Empty);
            ListSettingsChanged?.Invoke(this, EventArgs.Empty);

            SymbolsPaletteSettingsChanged?.Invoke(this, EventArgs.Empty);

            AssignTagSettingsChanged?.Invoke(this, EventArgs.Empty);
            ProjectManagerSettingsChanged?.Invoke(this, EventArgs.Empty);
            PropertiesPaletteSettingsChanged?.Invoke(this, EventArgs.Empty);
            OpcManagerSettingsChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The sender is the SettingsManager's PETSettings, which need not be the object the call
        /// was made on.
        /// </summary>
        public static void RaiseSettingsChangedEvent()
        {
            SettingsChanged?.Invoke(SettingsManager.Instance.PETSettings, EventArgs.Empty);
        }

        #endregion
        #endregion
        #endregion
    }
}
