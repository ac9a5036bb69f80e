/*
 * Holds the project's collection of selection-list definitions, stores it as XML in the project
 * folder and gathers the external data files that the definitions point to. A static instance is
 * shared through Instance. Every constructor call, including the one inside Clone, replaces that
 * instance, so Load and Save reassign it after cloning. Change tracking pairs a save copy of this
 * object, made by Clone, with each definition's own save copy, which Clone also refreshes. Save
 * writes only when the object differs from its save copy, then registers the files that
 * GetAdditionalSettingFiles returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

using log4net;

namespace FenroNor.PlantProjectConfig.Configs.LookUpConfig
{
    [Serializable, XmlRoot("SLSettings")]
    public class SLSettings : FenroNor.PlantProjectConfig.Configs.ConfigsBase
    {

        /// <summary>
        /// Identifies this kind of settings to the base class, and Compare checks it first.
        /// </summary>
        public static new readonly Guid _settingsId = new("9de340fb-71ab-4136-bbd7-8810aab1c49b");
        // folder and file names
        public const string SLSettingsConfigurationFile = "SelectionListSettings.xml";
        public const string SLSettingsFolder = @"ACPlantTools\PluginUtils";

        private static SLSettings _instance;
        private static string _fileName;
        private List<ASLSettings> _collection;
        private static SLSettings _settings;
        private SLSettings _saveCopy;

        #region logger

        private static ILog Log
        {
            get
            {
                return FenroNor.PlantToolLogger.LogHelper.Log();
            }
        }
        #endregion

        #region constructors

        /// <summary>
        /// Init a new instance of <see cref="FenroNor.PlantProjectConfig.Configs.LookUpConfig.SLSettings"/>
        /// </summary>
        public SLSettings() : base(_settingsId, FileName, 1)
        {
            // Each construction becomes the shared instance. Creating a temporary SLSettings, as
            // Clone does, therefore replaces Instance until it is reassigned.
            _instance = _settings = this;
        }
        #endregion

        #region form/project reference
        /// <summary>
        /// Gets a reference to the current instance. Will be initialize if null.
        /// </summary>
        [XmlIgnoreAttribute]
        public static SLSettings Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SLSettings();
                }
                return _instance;
            }

            internal set
            {
                _instance = value;
            }

        }
        #endregion

        [XmlArray("Collection")]
        [XmlArrayItem("Definition")]
        public List<ASLSettings> Collection
        {
            get { return _collection; }
            set { _collection = value; }
        }

        /// <summary>
        /// Lookup by name returns null when the collection is missing, when no definition has the
        /// name, or when several do, because Single throws in both of the last two cases. Setting
        /// replaces in place when exactly one definition has the name, and appends otherwise.
        /// </summary>
        [XmlIgnoreAttribute]
        public ASLSettings this[string name]
        {
            get
            {
                if (Collection == null)
                {
                    return null;
                }
                try
                {
                    return Collection.Single(o => o.Name == name);
                }
                catch (Exception)
                {
                    return null;
                }
            }

            set
            {
                if (HasDefinition(name))
                {
                    Replace(name, value);
                }
                else
                {
                    Add(name, value);
                }
            }
        }



        /// <summary>
        /// True only when exactly one definition has the name. Duplicates count as absent, so the
        /// indexer setter would then append yet another entry under that name.
        /// </summary>
        public bool HasDefinition(string name)
        {
            if (Collection == null)
            {
                return false;
            }
            try
            {
                var result = Collection.Single(o => o.Name == name);
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        [XmlIgnoreAttribute]
        public int Count
        {
            get
            {
                if (Collection == null)
                {
                    return 0;
                }
                return Collection.Count;
            }
        }

        /// <summary>
        /// Null values are ignored. The definition's own Name is overwritten with the key, so
        /// lookup by name finds it; the name is not checked for duplicates.
        /// </summary>
        public void Add(string name, ASLSettings value)
        {
            if (value == null)
            {
                return;
            }
            if (Collection == null)
            {
                Collection = [];
            }
            value.Name = name;
            Collection.Add(value);
        }
        /// <summary>
        /// Removes the single definition with that name and reports whether it was removed. A
        /// duplicate or missing name removes nothing.
        /// </summary>
        public bool Remove(string name)
        {
            if (HasDefinition(name))
            {
                var rem_definition = Collection.Single(o => o.Name == name);
                return Collection.Remove(rem_definition);
            }
            return false;
        }

        /// <summary>
        /// Keeps the definition's position in the list and stamps the key onto the new value's
        /// Name. Nothing happens for a null value, a blank name, or a name not held exactly once.
        /// </summary>
        public void Replace(string name, ASLSettings value)
        {
            if (value == null || string.IsNullOrWhiteSpace(name) || !HasDefinition(name))
            {
                return;
            }
            var rep_definition = Collection.Single(o => o.Name == name);
            var index = Collection.IndexOf(rep_definition);
            if (index > -1)
            {
                value.Name = name;
                Collection[index] = value;
            }
        }

        /// <summary>
        /// With no save copy the result is true, because Equals with one null argument returns
        /// false.
        /// </summary>
        public bool HasChanges()
        {
            return this != _saveCopy;
        }

        /// <summary>
        /// Leaves Collection null rather than empty; Count then reports 0 and lookups return null.
        /// </summary>
        public void Clear()
        {
            _collection?.Clear();
            _collection = null;
        }

        /// <summary>
        /// The value cache is static, so the first item's reset already clears the entries of every
        /// definition. With a null or empty collection nothing is cleared.
        /// </summary>
        public void ResetCachedValues()
        {
            if (Collection != null)
            {
                foreach (var item in Collection)
                {
                    item.ResetCachedValues();
                }
            }
        }


        /// <summary>
        /// Copies the list but not the definitions: the clone holds the same definition objects.
        /// Each definition of the listed types gets MakeSaveCopy, so cloning also resets that
        /// definition's own change baseline, while definitions of other types keep theirs.
        /// Constructing the clone replaces Instance.
        /// </summary>
        public SLSettings Clone()
        {
            // The InternalFileName getter returns the computed FileName, so the clone gets the
            // current project path.
            SLSettings clone = new() { InternalFileName = InternalFileName };
            if (Collection != null)
            {
                clone.Collection = [.. Collection];
                foreach (var item in clone.Collection)
                {
                    Type t = item.GetType();
                    if (t == typeof(UDLSLSettings))
                    {
                        (item as UDLSLSettings)?.MakeSaveCopy();
                    }
                    else if (t == typeof(SQLiteSLSettings))
                    {
                        (item as SQLiteSLSettings)?.MakeSaveCopy();
                    }
                    else if (t == typeof(ExcelSLSettings))
                    {
                        (item as ExcelSLSettings)?.MakeSaveCopy();
                    }
                    else if (t == typeof(CsvSLSettings))
                    {
                        (item as CsvSLSettings)?.MakeSaveCopy();
                    }
                    else if (t == typeof(ProjectDataSLSettings))
                    {
                        (item as ProjectDataSLSettings)?.MakeSaveCopy();
                    }
                }
            }
            clone.SettingsVersion = 1;
            return clone;
        }

        [XmlIgnoreAttribute]
        public SLSettings SaveCopy 
        {
            get
            {
                return _saveCopy;
            }
            set
            {
                _saveCopy = value;
            }
        }

        #region file/folder name handling
        /// <summary>
        /// Falls back to the relative folder when no project folder is known. File access then
        /// resolves the path against the process's working directory.
        /// </summary>
        [XmlIgnoreAttribute]
        static string ProjectSLSettingsFolder
        {
            get
            {
                string projFolder = FenroNor.AcPlant.Project.PlantProject_.ProjectFolderPath;
                if (string.IsNullOrEmpty(projFolder))
                {
                    return SLSettingsFolder;
                }
                return Path.Combine(projFolder, SLSettingsFolder);
            }
        }
        /// <summary>
        /// Recomputed from the project folder on every read, so a value stored through the setter
        /// lasts only until the next read.
        /// </summary>
        [XmlIgnoreAttribute]
        public static string FileName
        {
            get
            {
                _fileName = Path.Combine(ProjectSLSettingsFolder, SLSettingsConfigurationFile);
                return _fileName;
            }
            internal set
            {
                _fileName = value;
            }
        }

        [XmlIgnoreAttribute]
        public string InternalFileName
        {
            get => FileName; set => _fileName = value;
        }
        #endregion

        #region IO
        /// <summary>
        /// Replaces additionalSettingFiles rather than appending to it, and returns true only when
        /// at least one file was found.
        /// </summary>
        public override bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles, bool forDownload = false)
        {
            List<string> udlSettingFiles = null;
            additionalSettingFiles = GetASLSettingFiles(ref udlSettingFiles);
            return additionalSettingFiles != null && additionalSettingFiles.Count > 0;
        }

        /// <summary>
        /// Collects the data files behind the definitions. UDL, SQLite, Excel and CSV definitions
        /// contribute their FileNameInternal, and UDL definitions also add the sources named inside
        /// each UDL file. Other definition types add nothing. Duplicates are removed at the end,
        /// and the result is null when no file was collected.
        /// </summary>
        private List<string> GetASLSettingFiles(ref List<string> udlSettingFiles)
        {
            List<string> aslSettingFiles = null;
            udlSettingFiles = null;
            try
            {
                if (Collection != null)
                {
                    foreach (var item in Collection)
                    {
                        Type t = item.GetType();
                        if (t == typeof(UDLSLSettings))
                        {
                            UDLSLSettings udl = item as UDLSLSettings;
                            GetASLSettingFilesSub(udl.FileNameInternal, ref aslSettingFiles);
                            GetUDLSettingFilesSub(udl.FileNameInternal, ref udlSettingFiles);
                            // The UDL list repeats the UDL file already added above; the Distinct
                            // step below removes such repeats.
                            if (aslSettingFiles != null && udlSettingFiles != null)
                            {
                                aslSettingFiles.AddRange(udlSettingFiles);
                            }
                            else if(aslSettingFiles == null && udlSettingFiles != null)
                            {
                                aslSettingFiles = udlSettingFiles;
                            }
                        }
                        else if (t == typeof(SQLiteSLSettings))
                        {
                            SQLiteSLSettings sql = item as SQLiteSLSettings;
                            GetASLSettingFilesSub(sql.FileNameInternal, ref aslSettingFiles);
                        }
                        else if (t == typeof(ExcelSLSettings))
                        {
                            ExcelSLSettings excel = item as ExcelSLSettings;
                            GetASLSettingFilesSub(excel.FileNameInternal, ref aslSettingFiles);
                        }
                        else if (t == typeof(CsvSLSettings))
                        {
                            CsvSLSettings csv = item as CsvSLSettings;
                            GetASLSettingFilesSub(csv.FileNameInternal, ref aslSettingFiles);
                        }
                    }
                }
                if (aslSettingFiles != null && aslSettingFiles.Count > 0)
                {
                    aslSettingFiles = [.. aslSettingFiles.Distinct()];
                }
                return aslSettingFiles;
            }
            catch (Exception exc)
            {
                // Errors are logged and rethrown, so Save's own handler sees them too.
                Log.Error(exc.Message, exc);
                throw;
            }
        }
        void GetASLSettingFilesSub(string fileNameInternal, ref List<string> aslSettingFiles)
        {
            try
            {
                aslSettingFiles ??= [];
                if (!aslSettingFiles.Contains(fileNameInternal))
                {
                    aslSettingFiles.Add(fileNameInternal);
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc.Message, exc);
                throw;
            }
        }
        /// <summary>
        /// Starts a new list for each UDL file and adds that file. It then appends the data sources
        /// the file resolves, so the files a UDL points to are registered together with it.
        /// </summary>
        void GetUDLSettingFilesSub(string fileNameInternal, ref List<string> udlSettingFiles)
        {
            udlSettingFiles = null;
            try
            {
                udlSettingFiles ??= [];
                if (!udlSettingFiles.Contains(fileNameInternal))
                {
                    udlSettingFiles.Add(fileNameInternal);
                }
                //udl could have sources to other udl/sqlite/xls/ files
                if (udlSettingFiles != null && udlSettingFiles.Count > 0)
                {
                    var udlSources = GetUDLSettingSources(udlSettingFiles);
                    if (udlSources != null && udlSources.Count > 0)
                    {
                        udlSettingFiles.AddRange(GetUDLSettingSources(udlSettingFiles));
                    }
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc.Message, exc);
                throw;
            }
        }

        /// <summary>
        /// Reads each existing UDL file through UdlHelper, expanding path variables, and collects
        /// the distinct, non-blank full data source paths. Missing files are skipped, and the
        /// result is null when no path is found.
        /// </summary>
        private List<string> GetUDLSettingSources(List<string> udlSettingFiles)
        {
            List<string> dataSources = null;
            try
            {
                if (udlSettingFiles != null)
                {
                    foreach (var item in udlSettingFiles)
                    {
                        if (File.Exists(item))
                        {
                            FenroNor.PlantToolsCommon.UdlHelper udlReader = new(item, FenroNor.PlantProjectConfig.Utilities.PathVariablesUtilities.PathVariables);
                            string source = udlReader.FullDataSourcePath;
                            if (!string.IsNullOrWhiteSpace(source))
                            {
                                dataSources ??= [];
                                if (!dataSources.Contains(source))
                                {
                                    dataSources.Add(source);
                                }
                            }
                        }
                    }
                }
                return dataSources;
            }
            catch (Exception exc)
            {
                Log.Error(exc.Message, exc);
                throw;
            }
        }
        #endregion

        #region properties

        #endregion

        #region methods
        /// <summary>
        /// Registration in the misc folder runs first and on every call, even when nothing is
        /// written.
        /// </summary>
        public void Save(string filePath = null)
        {
            SettingsBase.EnsureExternalFilesRegisteredInMisc(this, "SLSettings");
            // Writes only when this object differs from the save copy. A write failure is logged
            // and rethrown, and the save copy stays as it was, so the changes still count as
            // pending.
            if (this != _saveCopy)
            {
                try
                {
                    if (string.IsNullOrEmpty(filePath))
                    {
                        filePath = FileName;
                    }
                    SettingsVersion = 1;
                    this.ToXmlFile<SLSettings>(this, filePath);
                    //register files saved to misc folder
                    List<string> aslSettingsFiles = null;
                    GetAdditionalSettingFiles(ref aslSettingsFiles);
                    SettingsBase.RegisterExternalFilesInMisc(aslSettingsFiles, "SLSettings");
                }
                catch (Exception exc)
                {
                    Log.Error("[Save] - ex", exc);
                    throw;
                }
                // The new baseline is taken after the write. Clone's constructor makes the clone
                // the shared instance, so the next line restores this object as Instance.
                _saveCopy = Clone();
                _instance = _settings = this;
            }
        }

        /// <summary>
        /// Returns the stored settings, or an empty instance when the file does not exist. A read
        /// failure is logged and swallowed: the result and Instance both become null, and the next
        /// Instance read builds a new empty object.
        /// </summary>
        public SLSettings Load()
        {
            SLSettings result = null;
            try
            {
                string filePath = FileName;
                if (FileExists(filePath))
                {
                    result = this.FromXmlFile<SLSettings>(filePath, false);
                }
                else
                {
                    result = new SLSettings();
                }
            }
            catch (Exception exc)
            {
                Log.Error("[Load] - ex", exc);
            }
            if (result != null)
            {
                result.SettingsVersion = 1;
                // Clone also resets the baseline of each listed definition, so a fresh load starts
                // from the loaded state. The assignment below undoes the instance swap done by
                // Clone's constructor.
                result.SaveCopy = result.Clone();
            }
            _instance = result;
            return result;
        }

        #endregion

        #region comparison

        /// <summary>
        /// Items are compared with object.Equals, which returns true at once for the same
        /// reference. Clone shares definition objects with its save copy, so an edit inside a
        /// definition shows up only through that definition's own HasChanges. An added or removed
        /// definition changes the count, and a replaced one is compared through its Equals
        /// override.
        /// </summary>
        public bool Compare(SLSettings second)
        {
            if (second == null)
            {
                return false;
            }
            if (SettingsId != second.SettingsId)
            {
                return false;
            }
            // Counts are compared, then the definitions are matched position by position, and each
            // one is also checked against its own save copy.
            if (Count != second.Count)
            {
                return false;
            }
            if (Collection != null)
            {
                for (int i = 0; i < Collection.Count; i++)
                {
                    var item = Collection[i];
                    if (item.HasChanges() || !object.Equals(item, second.Collection[i]))
                    {
                        return false;
                    }
                }
            }
            return true;
        }


        /// <summary>
        /// Hides the base class's static Equals. Both arguments must be SLSettings, or the cast
        /// throws.
        /// </summary>
        public static new bool Equals(object first, object second)
        {
            if (first == null && second == null)
            {
                return true;
            }
            else if (first == null)
            {
                return false;
            }
            if (second == null)
            {
                return false;
            }
            return ((SLSettings)first).Compare(((SLSettings)second));
        }

        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }
            else if (second is SLSettings)
            {
                return Compare((SLSettings)second);
            }
            return false;
        }

        public static bool operator ==(SLSettings first, SLSettings second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(SLSettings first, SLSettings second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// Mixes SettingsId, each definition's hash in list order and the current FileName,
        /// multiplying by three before each XOR.
        /// </summary>
        public override int GetHashCode()
        {
            int result = 7;
            result = (result * 3) ^ SettingsId.GetHashCode();
            if (Collection != null)
            {
                foreach (var item in Collection)
                {
                    result = (result * 3) ^ item.GetHashCode();
                }
            }
            result = (result * 3) ^ FileName.GetHashCode();
            return result;
        }


        #endregion


    }
}
