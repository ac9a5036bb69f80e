using FenroNor.AcPlant;
using FenroNor.PlantProjectConfig.Configs.AssemblyConfig;
using FenroNor.PlantProjectConfig.Configs.OffPageConnectorConfig;
using FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using Autodesk.ProcessPower.ProjectManager;
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.PETSettings
{
    using LanguageManager = FenroNor.AcPlant.LanguageManager;
    using ProjectTable = Autodesk.ProcessPower.DataObjects.PnPTable;
    /// <summary>
    /// PlantExpressTools settings version 2
    /// </summary>
    [XmlRoot("Settings")]
    public class PETSettingsV2 : BaseSettings
    {
        /// <summary>
        /// Current settings version at build time.  We can't use a static initializer because this class is dynamically loaded in all
        /// Project Tools DLLs, so each one would have its own copy of the static
        /// </summary>
        public static int DefaultSettingsVersion => 2;

        #region Logging and tracing
        private static ILog Log => LogHelper.Log();
        #endregion
        /// <summary>
        /// Backing value for SourcePath. Copies are made on both get and set.
        /// </summary>
        private string? _sourcePath;
        private ProjectTable? _projectTable = null;
        /// <summary>
        /// This is a different file name from version 1, so the two versions never read each
        /// other's file.
        /// </summary>
        private const string SetupFileName = "PlantToolsSettings.xml";
        
        /// <summary>
        /// Snapshot used by HasChanges. It is null until MakeSaveCopy runs.
        /// </summary>
        private PETSettingsV2? _saveCopy;

        /// <summary>
        /// The settings while no project extension holds them (set through Instance).
        /// </summary>
        private static PETSettingsV2? _defaultInstance;

        public event EventHandler? AssembliesSettingsChanged;

        /// <summary>
        /// source path
        /// </summary>
        public string? RulesFilePath { get; set; } = "";
        #region constructors

        /// <summary>
        /// constructor
        /// </summary>
        public PETSettingsV2()
        {
            // Runs for every construction, including clones. In the customer develop version, each
            // one forces English again.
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
        /// <returns>file name</returns>
        public static string CalcFileName()
        {
            // The file lives in the current project's config folder. That folder can change
            // between calls, so the result is not cached.
            return PlantProjectSingleton.PlantProjectDef().GetCurrentConfigPath() + @"\" + SetupFileName;
        }

        /// <summary>
        /// Get the active PlantProjectSingleton's current PETSettingsV2 
        /// </summary>
        /// <returns>current settings</returns>
        public static PETSettingsV2? GetInstance()
        {
            // Settings attached to the project extension always win over the process-wide default.
            if (PlantProjectSingleton.PetSettingsV2Ext() != null)
            {
                // We are connected to a project in this process and there are settings in its extension.
                return PlantProjectSingleton.PetSettingsV2Ext().SettingsV2;
            }
            {
                // We either aren't connected to a project object in this process, or the project object's extension doesn't contain settings.
                if (_defaultInstance == null)
                {
                    // Runs only while no default object exists. It clears settings from the
                    // project folder's object extension and then loads them, which is expected to
                    // fill _defaultInstance.
                    BaseSettingsRaw.CleanObjExtOfSettings<PETSettingsV2>(PlantProjectSingleton.PlantProjectDef().GetCurrentProjectFolder());
                    // No settings object exists
                    PlantProjectSingleton.PlantProjectDef().LoadSettings<PETSettingsV2>();
                }
                // At this point, GetInstance() would return the default settings object.
                if (_defaultInstance != null && PlantProjectSingleton.PlantProjectDef().GetPageNP() != null)
                {
                    // The rule file is looked for on every call. If it is missing, RulesFilePath
                    // becomes empty and overwrites any value that was loaded.
                    var catalogRuleFilePath = PlantProjectSingleton.PlantProjectDef().GetPageNP().Fullpath + "\\" + "AutoRackCatalogCutRule.cs";
                    _defaultInstance.RulesFilePath = File.Exists(catalogRuleFilePath) ? catalogRuleFilePath : @"";
                }
                // Return the default settings object
                return _defaultInstance;
            }
        }

        /// <summary>
        /// set the instance of the settings<br/>
        /// used for version upgrades
        /// </summary>
        public static PETSettingsV2? Instance
        {
            set
            {
                // Write-only. It targets the same store that GetInstance reads first, so a value
                // set while connected to a project does not replace the default instance.
                if (PlantProjectSingleton.PetSettingsV2Ext() != null)
                {
                    // We are connected to a project in this process and there are settings in its extension.
                    PlantProjectSingleton.PetSettingsV2Ext().SettingsV2 = value;
                }
                else
                    _defaultInstance = value;
            }
        }

        /// <summary>
        /// singleton instance of the settings
        /// </summary>
        /// <param name="obj">the project</param>
        /// <returns></returns>
        public static PETSettingsV2 Get3PDInstance(Project obj)
        {
            // if settings are found it will load a serialized instance of the xml file,
            // otherwise it generates a new settings object with default values
            // when project settings are not null, it will apply project specific values
            if (PlantProjectSingleton.PetSettingsV2Ext() != null)
            {
                // We are connected to a project in this process and there are settings in its extension.
                return PlantProjectSingleton.PetSettingsV2Ext().SettingsV2!;
            }
            else
            {
                // We either aren't connected to a project object in this process, or the project object's extension doesn't contain settings.
                return FromXmlFile<PETSettingsV2>(CalcFileName());
            }
        }//Get3PDInstance()

        public CoordinatesSettings CoordinatesSettings
        {
            get => _coordinatesSettings;
            set { _coordinatesSettings = value; }
        }
        CoordinatesSettings _coordinatesSettings = new CoordinatesSettings();

        /// <summary>
        /// Not written to this file. The value is shared through SettingsManager by every instance.
        /// </summary>
        [XmlIgnore]
        public AssembliesSettings AssembliesSettings
        {
            get => SettingsManager.Instance.AssembliesSettings;
            set
            {
                // The event fires only when the new value compares unequal.
                if (SettingsManager.Instance.AssembliesSettings != value)
                {
                    SettingsManager.Instance.AssembliesSettings = value;
                    AssembliesSettingsChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }
        AssembliesSettings _assembliesSettings = new AssembliesSettings();

        public event EventHandler? OnDrawingSaveSettingsChanged;
        public OnDrawingSaveSettings OnDrawingSaveSettings
        {
            get => _onDrawingSaveSettings;
            set
            {
                // No event when the new value equals the current one.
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

        public ImportExportSettings ImportExportSettings
        {
            get => _impExpSettings;
            set { _impExpSettings = value; }
        }
        ImportExportSettings _impExpSettings = new ImportExportSettings();

        public event EventHandler? SymbolsPaletteSettingsChanged;
        public SymbolsPaletteSettings SymbolsPaletteSettings
        {
            get => _symbolsPaletteSettings;
            set
            {
                // No equality check. Every assignment, including AssignFrom, raises the event.
                _symbolsPaletteSettings = value;
                SymbolsPaletteSettingsChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        SymbolsPaletteSettings _symbolsPaletteSettings = new SymbolsPaletteSettings();

        /// <summary>
        /// Event handling for ProjectManagerSettings
        /// </summary>
        public event EventHandler? ProjectManagerSettingsChanged;
        /// <summary>
        /// Instance of the ProjectManagerSettings
        /// </summary>
        public ProjectManagerSettings ProjectManagerSettings
        {
            get => _projectManagerSettings;
            set
            {
                _projectManagerSettings = value;
                // A null value throws NullReferenceException here. Inside AssignFrom it is caught,
                // and the fields assigned after it stay unchanged.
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
        public event EventHandler? OpcManagerSettingsChanged;
        /// <summary>
        /// OPC settings
        /// </summary>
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
        /// TCP tool settings
        /// </summary>
        public TCPToolSettings TCPToolSettings
        {
            get => _tcpToolSettings;
            set
            {
                // No equality check. Each assignment raises TCPToolSettingsChanged.
                _tcpToolSettings = value;
                TCPToolSettingsChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        TCPToolSettings _tcpToolSettings = new TCPToolSettings();
        /// <summary>
        /// Event handling for TCP tool settings
        /// </summary>
        public event EventHandler? TCPToolSettingsChanged;

        /// <summary>
        /// German uses the comma as the decimal separator, so it gets a semicolon as the CSV
        /// separator. Every other language gets a comma.
        /// </summary>
        public string DefaultCsvSeparator => LanguageManager.Instance.CurrentLanguage == Language.German ? ";" : ",";

        /// <summary>
        /// check if the settings have changed since the last save copy
        /// </summary>
        /// <returns>true if the settings have changed</returns>
        public bool HasChanges()
        {
            // Returns true whenever SaveCopy is null, for example right after loading and before
            // MakeSaveCopy.
            return this != SaveCopy || AreTablesMissing();
        }

        /// <summary>
        /// checks if database tables are missing - currently there are no database tables in settings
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
            // Passing true gives every nested settings object its own snapshot too.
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
        public PETSettingsV2 Clone(bool makeSaveCopy = false)
        {
            // Runs the constructor, including the language override in the customer develop
            // version.
            var newSettings = new PETSettingsV2();
            newSettings.AssignFrom(this, makeSaveCopy);
            return newSettings;
        } //Clone()

        /// <summary>
        /// assign a new or changed setting to the settings object
        /// </summary>
        /// <param name="src"></param>
        /// <param name="makeSaveCopy"></param>
        public void AssignFrom(PETSettingsV2 src, bool makeSaveCopy = false)
        {
            try
            {
                // Version 2 carries TCPToolSettings and drops the FromTo, List, AssignTag and
                // PropertiesPalette settings. Anything added here must also go into Compare and
                // GetHashCode.
                AutomaticUpdateCheck = src.AutomaticUpdateCheck;
                ConnectionSettings = src.ConnectionSettings != null? src.ConnectionSettings.Clone(makeSaveCopy): null;
                CoordinatesSettings = src.CoordinatesSettings != null? src.CoordinatesSettings.Clone(makeSaveCopy): null;
                OnDrawingSaveSettings = src.OnDrawingSaveSettings != null? src.OnDrawingSaveSettings.Clone(makeSaveCopy): null;
                DWG3DExportSettings = src.DWG3DExportSettings != null? src.DWG3DExportSettings.Clone(makeSaveCopy): null;
                ImportExportSettings = src.ImportExportSettings != null? src.ImportExportSettings.Clone(makeSaveCopy): null;
                SymbolsPaletteSettings = src.SymbolsPaletteSettings != null? src.SymbolsPaletteSettings.Clone(makeSaveCopy): null;
                ProjectManagerSettings = src.ProjectManagerSettings != null? src.ProjectManagerSettings.Clone(makeSaveCopy): null;
                OPCManagerSettings = src.OPCManagerSettings != null? src.OPCManagerSettings.Clone(makeSaveCopy): null;
                TCPToolSettings = src.TCPToolSettings != null? src.TCPToolSettings.Clone(makeSaveCopy): null;
                RulesFilePath = src.RulesFilePath.StringCopy();
                FileName = src.FileName.StringCopy();
                // SourcePath and FileName are copied but not compared. Changing only them does not
                // make HasChanges true.
                SourcePath = src.SourcePath.StringCopy();
            }
            catch (Exception ex)
            {
                // Logged and swallowed. A failure partway leaves the later fields with their old
                // values.
                Log.Error(ex.Message, ex);
            }
        } //AssignFrom()

        #region Source path

        /// <summary>
        /// source path - used to get butler id for setting mms id
        /// </summary>
        public string? SourcePath
        {
            // Both accessors copy the string, so callers never hold the stored reference.
            get { return _sourcePath.StringCopy(); }
            set { _sourcePath = value.StringCopy(); }
        }
        #endregion
        /// <summary>
        /// apply changes to the settings object
        /// </summary>
        /// <param name="prj">the current project</param>
        /// <param name="isLastPrj">it it the last project to update if more than one project is selected</param>
        /// <param name="prjDbChanges">flag if the project database has changed</param>
        /// <param name="valueSave">value storage</param>
        /// <returns></returns>
        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            // Only reports HasChanges. prjDbChanges is OR-ed with false.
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
        public bool Compare(PETSettingsV2 second)
        {
            if (second is null) return false;
            // FileName, SourcePath, SaveCopy and AssembliesSettings are not part of equality.
            return AutomaticUpdateCheck == second.AutomaticUpdateCheck &&
                ConnectionSettings == second.ConnectionSettings &&
                CoordinatesSettings == second.CoordinatesSettings &&
                OnDrawingSaveSettings == second.OnDrawingSaveSettings &&
                DWG3DExportSettings == second.DWG3DExportSettings &&
                ImportExportSettings == second.ImportExportSettings &&
                SymbolsPaletteSettings == second.SymbolsPaletteSettings &&
                ProjectManagerSettings == second.ProjectManagerSettings &&
                OPCManagerSettings == second.OPCManagerSettings &&
                TCPToolSettings == second.TCPToolSettings &&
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
            if (first is null && second is null)
                return true;
            if (first is null)
                return false;
            if (second is null)
                return false;
            // The direct casts throw InvalidCastException for any other type.
            return ((PETSettingsV2)first).Compare((PETSettingsV2)second);
        }
        /// <inheritdoc cref="IEquatable{T}.Equals(object)"/>
        /// <summary>
        /// check if the second object is PETSettingsV2 and equals this
        /// </summary>
        /// <param name="second"></param>
        /// <returns></returns>
        public override bool Equals(object? second)
        {
            if (second == null) return false;
            // Other types give false without throwing.
            if (second is not PETSettingsV2 a) return false;
            return Compare(a);
        } // Equals()
        
        /// <inheritdoc cref="IEquatable{T}.Equals(object)"/>
        /// <summary>
        /// check if 2 PETSettings objects are equal
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns></returns>
        public static bool operator ==(PETSettingsV2? first, PETSettingsV2? second)
        {
            // Content comparison, not reference identity. "x == null" also goes through here.
            return Equals(first, second);
        } //== 
        
        /// <inheritdoc cref="IEquatable{T}.Equals(object)"/>
        /// <summary>
        /// check if 2 PETSettings objects are not equal
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns></returns>
        public static bool operator !=(PETSettingsV2? first, PETSettingsV2? second)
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
                // Same scheme as the nested classes: h = (h * 3) ^ field hash, with wrapping
                // overflow. AutomaticUpdateCheck and ConnectionSettings are compared but not
                // hashed, which still keeps equal objects at equal hashes.
                var hashCode = (7 * 3) ^ (CoordinatesSettings != null ? CoordinatesSettings.GetHashCode() : 0);
                hashCode = (hashCode * 3) ^ (OnDrawingSaveSettings != null ? OnDrawingSaveSettings.GetHashCode() : 0);
                hashCode = (hashCode * 3) ^ (DWG3DExportSettings != null ? DWG3DExportSettings.GetHashCode() : 0);
                hashCode = (hashCode * 3) ^ (ImportExportSettings != null ? ImportExportSettings.GetHashCode() : 0);
                hashCode = (hashCode * 3) ^ (SymbolsPaletteSettings != null ? SymbolsPaletteSettings.GetHashCode() : 0);
                hashCode = (hashCode * 3) ^ (ProjectManagerSettings != null ? ProjectManagerSettings.GetHashCode() : 0);
                hashCode = (hashCode * 3) ^ (OPCManagerSettings != null ? OPCManagerSettings.GetHashCode() : 0);
                hashCode = (hashCode * 3) ^ (TCPToolSettings != null ? TCPToolSettings.GetHashCode() : 0);
                hashCode = (hashCode * 3) ^ (RulesFilePath != null ? RulesFilePath.GetHashCode() : 0);
                return hashCode;
            } // unchecked
        } //GetHashCode()

        /// <summary>
        /// working copy of the settings
        /// used to check if the settings have changed
        /// </summary>
        [XmlIgnore]
        public PETSettingsV2? SaveCopy
        {
            // Not serialized, so loaded objects start without a snapshot.
            get => _saveCopy;
            set => _saveCopy = value;
        }

        /// <summary>
        /// seve settings to a storage
        /// </summary>
        /// <param name="project"></param>
        internal new void SaveToProject(Project project)
        {
            // The project argument is not used; the settings are written to their own file.
            Save();
        }//SaveToProject()
        #endregion public functions
    }
}
