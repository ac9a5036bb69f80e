using FenroNor.AcPlant;
using FenroNor.PlantProjectConfig.Configs.AssemblyConfig;
using FenroNor.PlantProjectConfig.Configs.OffPageConnectorConfig;
using FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.PETSettings
{
    using LanguageManager = FenroNor.AcPlant.LanguageManager;
    /// <summary>
    /// PlantExpressTools settings version 1
    /// </summary>
    [XmlRoot("Settings")]
    public class PETSettingsV1 : BaseSettings
    {

        /// <summary>
        /// Settings format number for this class. It is readonly, so every loaded or cloned
        /// instance reports the same version.
        /// </summary>
        public static readonly int _settingsVersion = 1;

        /// <summary>
        /// Fixed identifier for this settings type, shared by all instances.
        /// </summary>
        public static readonly Guid SettingsId = new("5de71d10-5eca-44bf-8845-4f298b3b3574");

        /// <summary>
        /// File name only. The folder comes from AppDataPath, so the full path is the same for
        /// every user on the machine.
        /// </summary>
        private const string SetupFileName = "PlantExpressTools.xml";
        
        #region Logging and tracing
        private static ILog Log => LogHelper.Log();
        #endregion
        private PETSettingsV1 _saveCopy;
        /// <summary>
        /// This is built from CommonApplicationData, so all Windows users share one settings file.
        /// It is recomputed on each read and is never cached.
        /// </summary>
        private static string AppDataPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "FenroNor", "PlantTools", "PlantExpressTools");

        public event EventHandler AssembliesSettingsChanged;
        /// <summary>
        /// source path
        /// </summary>
        public string RulesFilePath { get; set; } = "";
        #region constructors

        /// <summary>
        /// constructor
        /// </summary>
        public PETSettingsV1()
        {
            // Every construction runs this, including clones and save copies. In the customer
            // develop version, each Clone therefore forces English again and turns off the AutoCAD
            // language.
            if (AllModuleSettings.IsCustomerDevelopVersion)
            {
                LanguageManager.Instance.UseAcadLanguage = false;
                LanguageManager.Instance.PreferredLanguage = Language.English;
            }
        }
        #endregion

        #region public functions
        /// <summary>
        /// get file name of settings file
        /// </summary>
        public static string CalcFileName => Path.Combine(AppDataPath, SetupFileName);

        /// <summary>
        /// Filled lazily by the Instance getter or set through the internal setter.
        /// </summary>
        private static PETSettingsV1 _instance = null;
        public static PETSettingsV1 Instance
        {
            get
            {
                // The first read creates a default object. It does not read the XML file, so Load
                // must be called and its result assigned before the saved values are visible.
                if (_instance == null)
                {
                    _instance = new PETSettingsV1();
                }
                return _instance;
            }
        
            // Lets code in this assembly replace the shared object, for example with the result of
            // Load.
            internal set => _instance = value;
        }

        public CoordinatesSettings CoordinatesSettings
        {
            get => _coordinatesSettings;
            set { _coordinatesSettings = value; }
        }
        CoordinatesSettings _coordinatesSettings = new CoordinatesSettings();

        /// <summary>
        /// This is not written to this XML file. The value lives in SettingsManager, so every
        /// PETSettingsV1 instance reads and writes the same shared object.
        /// </summary>
        [XmlIgnore]
        public AssembliesSettings AssembliesSettings
        {
            get => SettingsManager.Instance.AssembliesSettings;
            set
            {
                // The event fires only when the new value compares unequal. Assigning an equal
                // object changes nothing and raises nothing.
                if (SettingsManager.Instance.AssembliesSettings != value)
                {
                    SettingsManager.Instance.AssembliesSettings = value;
                    AssembliesSettingsChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
        AssembliesSettings _assembliesSettings = new AssembliesSettings();

        public event EventHandler FromToSettingsChanged;
        public FromToSettings FromToSettings
        {
            get => _fromToSettings;
            set
            {
                // The change event is raised only for a value that compares unequal. Because
                // AssignFrom assigns a fresh clone, it raises the event only when the content
                // differs.
                if (_fromToSettings != value)
                {
                    _fromToSettings = value;
                    FromToSettingsChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
        FromToSettings _fromToSettings = new FromToSettings();

        public event EventHandler OnDrawingSaveSettingsChanged;
        public OnDrawingSaveSettings OnDrawingSaveSettings
        {
            get => _onDrawingSaveSettings;
            set
            {
                // Same rule as FromToSettings: no event when the new value equals the current one.
                if (_onDrawingSaveSettings != value)
                {
                    _onDrawingSaveSettings = value;
                    OnDrawingSaveSettingsChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
        OnDrawingSaveSettings _onDrawingSaveSettings = new OnDrawingSaveSettings();

        public DWGExportSettings DWG3DExportSettings
        {
            get => _dwgExportSettings;
            set { _dwgExportSettings = value; }
        }
        DWGExportSettings _dwgExportSettings = new DWGExportSettings();

        public event EventHandler ListSettingsChanged;
        public ListSettings ListSettings
        {
            get => _listSettings;
            set
            {
                // Same rule: no event when the new value equals the current one.
                if (_listSettings != value)
                {
                    _listSettings = value;
                    ListSettingsChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
        ListSettings _listSettings = new ListSettings();

        public ImportExportSettings ImportExportSettings
        {
            get => _impExpSettings;
            set { _impExpSettings = value; }
        }
        ImportExportSettings _impExpSettings = new ImportExportSettings();

        public event EventHandler SymbolsPaletteSettingsChanged;
        public SymbolsPaletteSettings SymbolsPaletteSettings
        {
            get => _symbolsPaletteSettings;
            set
            {
                // This setter has no equality check. Every assignment, including each AssignFrom
                // or Clone, raises SymbolsPaletteSettingsChanged.
                _symbolsPaletteSettings = value;
                SymbolsPaletteSettingsChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        SymbolsPaletteSettings _symbolsPaletteSettings = new SymbolsPaletteSettings();

        public event EventHandler AssignTagSettingsChanged;
        public AssignTagSettings AssignTagSettings
        {
            get => _assignTagSettings;
            set
            {
                // No equality check here either. Each assignment raises AssignTagSettingsChanged.
                _assignTagSettings = value;
                AssignTagSettingsChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        AssignTagSettings _assignTagSettings = new AssignTagSettings();

        public event EventHandler PropertiesPaletteSettingsChanged;
        public PropertiesPaletteSettings PropertiesPaletteSettings
        {
            get => _propertiesPaletteSettings;
            set
            {
                // No equality check. Each assignment raises PropertiesPaletteSettingsChanged.
                _propertiesPaletteSettings = value;
                PropertiesPaletteSettingsChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        PropertiesPaletteSettings _propertiesPaletteSettings = new PropertiesPaletteSettings();

        /// <summary>
        /// Event handling for ProjectManagerSettings
        /// </summary>
        public event EventHandler ProjectManagerSettingsChanged;
        /// <summary>
        /// Instance of the ProjectManagerSettings
        /// </summary>
        public ProjectManagerSettings ProjectManagerSettings
        {
            get => _projectManagerSettings;
            set
            {
                _projectManagerSettings = value;
                // The event depends on the new object's own HasChanges and not on a comparison
                // with the old value. A null value throws NullReferenceException here. Inside
                // AssignFrom that exception is caught, and the fields after this one are left
                // unassigned.
                if (_projectManagerSettings.HasChanges)
                {
                    ProjectManagerSettingsChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
        ProjectManagerSettings _projectManagerSettings = new ProjectManagerSettings();

        /// <summary>
        /// Event handling for OPC settings
        /// </summary>
        public event EventHandler OpcManagerSettingsChanged;
        
        public OPCManagerSettings OPCManagerSettings
        {
            get => _opcManagerSettings;
            set
            {
                // No equality check. Each assignment raises OpcManagerSettingsChanged.
                _opcManagerSettings = value;
                OpcManagerSettingsChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        OPCManagerSettings _opcManagerSettings = new OPCManagerSettings();

        /// <summary>
        /// German uses the comma as the decimal separator, so CSV fields are separated by a
        /// semicolon there. Every other language uses a comma.
        /// </summary>
        public string DefaultCsvSeparator => LanguageManager.Instance.CurrentLanguage == Language.German ? ";" : ",";

        /// <summary>
        /// check if the settings have changed since the last save copy
        /// </summary>
        /// <returns>true if the settings have changed</returns>
        public bool HasChanges()
        {
            // Until MakeSaveCopy has run, SaveCopy is null, and this always returns true.
            return this != SaveCopy || AreTablesMissing();
        }
        /// <summary>
        /// check if tables are missing. Currently no tables are used in this settings version
        /// </summary>
        /// <returns>true if tables are missing</returns>
        public bool AreTablesMissing()
        {
            return false;
        }
        /// <summary>
        /// check if settings are valid, not empty or null
        /// </summary>
        /// <returns></returns>
        public bool HasErrors()
        {
            return false;
        }
        /// <summary>
        /// store a copy of the settings copy<br/>
        /// should be called after loading the data from a storage<br/>
        /// and after saving the data to the storage<br/>
        /// used to check if the data have changed
        /// </summary>
        public void MakeSaveCopy()
        {
            // Passing true makes every nested settings object build its own save copy as well, so
            // their HasChanges also start from this point.
            SaveCopy = Clone(true);
        }
        /// <summary>
        /// check value range and if mandatory fields are filled<br/>
        /// e.g. source and destination are filled and are different and within a segment
        /// </summary>
        /// <returns></returns>
        public bool IsValid()
        {
            // check for valid settings
            return true;
        }
        /// <inheritdoc cref="ICloneable.Clone"/>
        /// <summary>
        /// make an independent clone of this settings object
        /// </summary>
        /// <returns></returns>
        public PETSettingsV1 Clone(bool makeSaveCopy = false)
        {
            // The constructor runs here, together with its language side effect in the customer
            // develop version.
            var newSettings = new PETSettingsV1();
            newSettings.AssignFrom(this, makeSaveCopy);
            return newSettings;
        } //Clone()
        /// <summary>
        /// assign a new or changed setting to the settings object
        /// </summary>
        /// <param name="src"></param>
        public void AssignFrom(PETSettingsV1 src, bool makeSaveCopy = false)
        {
            try
            {
                // Each nested object is cloned, so the two instances share no mutable
                // sub-settings. A null source field stays null. The setters used here raise their
                // change events.
                AutomaticUpdateCheck = src.AutomaticUpdateCheck;
                ConnectionSettings = src.ConnectionSettings != null? src.ConnectionSettings.Clone(makeSaveCopy): null;
                CoordinatesSettings = src.CoordinatesSettings != null? src.CoordinatesSettings.Clone(makeSaveCopy): null;
                FromToSettings = src.FromToSettings != null? src.FromToSettings.Clone(makeSaveCopy): null;
                OnDrawingSaveSettings = src.OnDrawingSaveSettings != null? src.OnDrawingSaveSettings.Clone(makeSaveCopy): null;
                DWG3DExportSettings = src.DWG3DExportSettings != null? src.DWG3DExportSettings.Clone(makeSaveCopy): null;
                ListSettings = src.ListSettings != null? src.ListSettings.Clone(makeSaveCopy): null;
                ImportExportSettings = src.ImportExportSettings != null? src.ImportExportSettings.Clone(makeSaveCopy): null;
                SymbolsPaletteSettings = src.SymbolsPaletteSettings != null? src.SymbolsPaletteSettings.Clone(makeSaveCopy): null;
                AssignTagSettings = src.AssignTagSettings != null? src.AssignTagSettings.Clone(makeSaveCopy): null;
                ProjectManagerSettings = src.ProjectManagerSettings != null? src.ProjectManagerSettings.Clone(makeSaveCopy): null;
                PropertiesPaletteSettings = src.PropertiesPaletteSettings != null? src.PropertiesPaletteSettings.Clone(makeSaveCopy): null;
                OPCManagerSettings = src.OPCManagerSettings != null? src.OPCManagerSettings.Clone(makeSaveCopy): null;
                RulesFilePath = src.RulesFilePath.StringCopy();
                FileName = src.FileName.StringCopy();
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, unlike in the nested settings classes. The
                // target can be left with only some fields copied.
                Log.Error(ex.Message, ex);
            }
        } //AssignFrom()

        /// <summary>
        /// apply changes to the settings object
        /// </summary>
        /// <param name="prj">the current project</param>
        /// <param name="isLastPrj">it it the last project to update if more than one project is selected</param>
        /// <param name="prjDbChanges">flag if the project database has changed</param>
        /// <param name="valueSave">value storage</param>
        /// <returns></returns>
        public bool ApplyChanges(Autodesk.ProcessPower.ProjectManager.Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            // This only reports HasChanges. prjDbChanges is OR-ed with false, so it keeps the
            // value the caller passed in.
            var result = HasChanges();

            bool changed = false;
            prjDbChanges |= changed;
            return result;
        }

        /// <inheritdoc cref="IEquatable{T}.Compare"/>
        /// <summary>
        /// compare this setting with another one
        /// make sure all properties are compared!
        /// </summary>
        /// <param name="second"></param>
        /// <returns></returns>
        public bool Compare(PETSettingsV1 second)
        {
            // FileName, SaveCopy and AssembliesSettings are not compared. Loading the same content
            // from another path therefore does not count as a change.
            if (second is null) return false;
            return AutomaticUpdateCheck == second.AutomaticUpdateCheck &&
                ConnectionSettings == second.ConnectionSettings &&
                CoordinatesSettings == second.CoordinatesSettings &&
                FromToSettings == second.FromToSettings &&
                OnDrawingSaveSettings == second.OnDrawingSaveSettings &&
                DWG3DExportSettings == second.DWG3DExportSettings &&
                ListSettings == second.ListSettings &&
                ImportExportSettings == second.ImportExportSettings &&
                SymbolsPaletteSettings == second.SymbolsPaletteSettings &&
                AssignTagSettings == second.AssignTagSettings &&
                ProjectManagerSettings == second.ProjectManagerSettings &&
                PropertiesPaletteSettings == second.PropertiesPaletteSettings &&
                OPCManagerSettings == second.OPCManagerSettings &&
                RulesFilePath == second.RulesFilePath;
        }
        /// <inheritdoc cref="IEquatable{T}.Equals(object)"/>
        /// <summary>
        /// check if 2 objects are equal
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns></returns>
        public static bool Equals(object? first, object? second)
        {
            // Two nulls are equal. A single null is unequal to anything.
            if (first is null && second is null)
                return true;
            if (first is null)
                return false;
            if (second is null)
                return false;
            // The direct casts throw InvalidCastException if either argument is not a
            // PETSettingsV1. The typed operators always pass this type.
            return ((PETSettingsV1)first).Compare((PETSettingsV1)second);
        }
        /// <inheritdoc cref="IEquatable{T}.Equals(object)"/>
        /// <summary>
        /// check if the second object is PETSettingsV1 and equals this
        /// </summary>
        /// <param name="second"></param>
        /// <returns></returns>
        public override bool Equals(object? second)
        {
            // Any other type is unequal, with no exception, unlike the static Equals.
            if (second == null) return false;
            if (second is not PETSettingsV1 a) return false;
            return Compare(a);
        } //Equals()
        /// <inheritdoc cref="IEquatable{T}.Equals(object)"/>
        /// <summary>
        /// check if 2 PETSettingsV1 objects are equal
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns></returns>
        public static bool operator ==(PETSettingsV1? first, PETSettingsV1? second)
        {
            // This delegates to the content comparison and not to reference identity. Checks such
            // as "x == null" also go through here.
            return Equals(first, second);
        } //Equals
        /// <inheritdoc cref="IEquatable{T}.Equals(object)"/>
        /// <summary>
        /// check if 2 PETSettingsV1 objects are not equal
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns></returns>
        public static bool operator !=(PETSettingsV1? first, PETSettingsV1? second)
        {
            return !Equals(first, second);
        } //!=
        /// <inheritdoc cref="object.GetHashCode"/>
        /// <summary>
        /// get the hash code of this object<br/>
        /// make sure all properties are included<br/>
        /// hash code is used by the dictionary class and for comparison without checking all properties
        /// </summary>
        /// <returns>hash code - overlaps of different objects possible</returns>
        public override int GetHashCode()
        {
            // 7 * 3 is just a builtin constant
            unchecked
            {
                // Each step multiplies by 3 and XORs in the next field's hash. Overflow wraps
                // under unchecked. Example: 21 ^ 5 = 16, then 16 * 3 = 48 ^ next hash.
                // AutomaticUpdateCheck and ConnectionSettings are compared but not hashed. Equal
                // objects still get equal hashes.
                var hashCode = (7 * 3) ^ (CoordinatesSettings != null ? CoordinatesSettings.GetHashCode() : 0);
                hashCode = (hashCode * 3) ^ (FromToSettings != null ? FromToSettings.GetHashCode() : 0);
                hashCode = (hashCode * 3) ^ (OnDrawingSaveSettings != null ? OnDrawingSaveSettings.GetHashCode() : 0);
                hashCode = (hashCode * 3) ^ (DWG3DExportSettings != null ? DWG3DExportSettings.GetHashCode() : 0);
                hashCode = (hashCode * 3) ^ (ListSettings != null ? ListSettings.GetHashCode() : 0);
                hashCode = (hashCode * 3) ^ (ImportExportSettings != null ? ImportExportSettings.GetHashCode() : 0);
                hashCode = (hashCode * 3) ^ (SymbolsPaletteSettings != null ? SymbolsPaletteSettings.GetHashCode() : 0);
                hashCode = (hashCode * 3) ^ (AssignTagSettings != null ? AssignTagSettings.GetHashCode() : 0);
                hashCode = (hashCode * 3) ^ (ProjectManagerSettings != null ? ProjectManagerSettings.GetHashCode() : 0);
                hashCode = (hashCode * 3) ^ (PropertiesPaletteSettings != null ? PropertiesPaletteSettings.GetHashCode() : 0);
                hashCode = (hashCode * 3) ^ (OPCManagerSettings != null ? OPCManagerSettings.GetHashCode() : 0);
                hashCode = (hashCode * 3) ^ (RulesFilePath != null ? RulesFilePath.GetHashCode() : 0);
                return hashCode;
            } // unchecked
        } //GetHashCode()

        /// <summary>
        /// working copy of the settings
        /// used to check if the settings have changed
        /// </summary>
        [XmlIgnore]
        public PETSettingsV1? SaveCopy
        {
            // XmlIgnore keeps the snapshot out of the file, so loading never yields a SaveCopy.
            // Call MakeSaveCopy after Load.
            get => _saveCopy;
            set => _saveCopy = value;
        }
        #endregion public functions
        #region load and save functions

        /// <summary>
        /// load the settings from a file
        /// </summary>
        /// <returns></returns>
        public PETSettingsV1 Load()
        {
            // This is the same path as CalcFileName.
            var filePath = Path.Combine(AppDataPath, SetupFileName);
            PETSettingsV1? settings = null;
            if (File.Exists(filePath))
            {
                settings = FromXmlFile(filePath);
            }
            else
            {
                // When no file exists, a default object is written at once, so the next start
                // finds a file to read.
                settings = new PETSettingsV1 { FileName = filePath };
                settings.Save();
            }

            // A new object is returned. Instance is not changed here, so the caller decides
            // whether to assign it.
            return settings;
        } // Load()
        /// <summary>
        /// load the settings from a file
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns>settings</returns>
        internal static PETSettingsV1 FromXmlFile(string fileName)
        {
            // The null-forgiving operator assumes the base reader always returns an object.
            var settings = BaseSettingsRaw.FromXmlFile<PETSettingsV1>(fileName);
            // Every load replaces the shared AssembliesSettings in SettingsManager with a new
            // default. The event is raised if that default differs from the current value.
            settings!.AssembliesSettings = new AssembliesSettings();
            // Records the path actually read, so a later Save writes back to it.
            settings.FileName = fileName;
            return settings;
        } // FromXmlFile()
        #endregion load and save functions
    }
}
