/*
 * Keeps the project's list of report configuration file names (.rcf) and stores it as an XML file
 * in the report folder, either inside the project's zip or on disk depending on the shared
 * ReportFilesLocationType setting. Load reads that file, or builds the list from the *.rcf files
 * in the folder and saves it, and then makes the result the shared Instance with a save copy for
 * change detection. HasChanges compares the name list against that copy, and Save writes through
 * the zip or disk path and then refreshes the copy. GetAdditionalSettingFiles expands each name
 * into its configuration, layout and revision-layout files, and UpdateLayoutIfNeeded migrates the
 * layouts of every configuration in the shared collection. The static instance, file name, project
 * folder and loading flag are shared by every object of the class.
 */
using FenroNor.PlantProjectConfig.Configs.PRSettings.Enums;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Xml.Serialization;
using FenroNor.AcPlant.Project;
using log4net;
using System.IO;
using System.Linq;
using System.Diagnostics;
using Resources = FenroNor.PlantToolResources.Resources.PlantToolsResources;
using System.Windows.Forms;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantProjectConfig.Configs.PRSettings;
using FenroNor.PlantProjectConfig.Utilities;
using Autodesk.ProcessPower.ProjectManager;

namespace FenroNor.PlantProjectConfig.Configs.PlantReporterConfig
{
    /// <summary>
    /// Of this class's own members only Collection lacks XmlIgnore and is not static, so the XML
    /// file carries the list of file names plus whatever the base class serializes.
    /// </summary>
    [XmlRoot("ReportConfigurationCollection")]
    public class ReportConfigurationCollection : ConfigsBase
    {
        #region Private Fields

        /// <summary>
        /// The logger is fetched from the helper on every access rather than cached.
        /// </summary>
        private static ILog Log => PlantToolLogger.LogHelper.Log();

        #region Static
        /// <summary>
        /// Combined with ConfigurationFolder by FileName to give the collection file's path.
        /// </summary>
        public const string ConfigCollectionFile = "ReportConfiguration.Collection.xml";
        /// <summary>
        /// Passed to the base constructor as this settings type's identifier.
        /// </summary>
        public static readonly Guid _settingsId = new Guid("841f9a41-1c1a-4444-81c4-c9bd325c7cd6");

        /// <summary>
        /// Overwritten by every read of FileName, so a value assigned through the setters lasts
        /// only until the next read.
        /// </summary>
        private static string _fileName;

        /// <summary>
        /// Shared instance returned by Instance; it is reassigned by the constructor, Load and the
        /// Instance setter.
        /// </summary>
        private static ReportConfigurationCollection _instance = null;

        /// <summary>
        /// Relative folder; ConfigurationFolder places it under ProjectFolderPath when that is set.
        /// </summary>
        public static string ConfigurationCollectionFolder = @"ACPlantTools\PlantReporter\ReportFiles";

        #endregion

        #region Instance

        /// <summary>
        /// Keys are whatever string was passed to Add(path, configuration). The migration loop uses
        /// full paths, which is why Remove and the indexer also try file names.
        /// </summary>
        private Dictionary<string, ReportConfiguration> _loadedConfigCollection;
        /// <summary>
        /// Holds bare file names without a directory, kept in natural order by Sort. The reference
        /// is readonly, so AssignFrom and Sync clear and refill the same list.
        /// </summary>
        private readonly List<string> _collection;
        /// <summary>
        /// Handed to StringUtils.NaturalCompare on every sort; only that method reads or fills it.
        /// </summary>
        private Dictionary<string, string[]> _sortDict = new Dictionary<string, string[]>();

        #endregion

        #region Const
        /// <summary>
        /// Written into SettingsVersion by Clone, Load and Save, so every saved file carries this
        /// version.
        /// </summary>
        public const int ActualSettingsVersion = 1;
        #endregion

        #endregion

        /// <summary>
        /// FileName is evaluated here, so the base object gets the path valid at construction time.
        /// </summary>
        public ReportConfigurationCollection()
            : base(_settingsId, FileName, ActualSettingsVersion)
        {
            // Every construction replaces the shared instance, including the temporary objects
            // made by CreateDefaultConfigCollection and XML deserialization. Clone and
            // RevertChanges put back the instance that was shared before. Code holding Instance
            // across other such calls may end up holding a different object than Instance
            // returns afterwards.
            _instance = this;
            // Created once and never replaced, which lets XmlSerializer fill it through the
            // get-only Collection property.
            _collection = new List<string>();
            CollectionFilePath = new Dictionary<string, string>();
            LoadedConfigCollection = new Dictionary<string, ReportConfiguration>();
        }

        #region Properties

        [XmlIgnore]
        public static ReportConfigurationCollection Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ReportConfigurationCollection();
                }
                return _instance;
            }
            internal set { _instance = value; }
        }

        [XmlIgnore]
        public Dictionary<string, string> CollectionFilePath { get;internal set; }

        /// <summary>
        /// Both branches return the live list, not a copy. Items a caller adds directly are neither
        /// sorted nor recorded in CollectionFilePath.
        /// </summary>
        public List<string> Collection
        {
            get
            {
                if (IsBaseAction)
                    return _collection;

                if (_collection != null)
                {
                    int dummy = _collection.Count;
                }

                return _collection;
            }
        }

        /// <summary>
        /// Only the file name is listed, and the Contains check is case-sensitive. A second Add of
        /// the same name keeps one entry but replaces its path: adding "C:\a\B.rcf" and then
        /// "D:\b\B.rcf" leaves "B.rcf" mapped to "D:\b\B.rcf". The list is re-sorted after each
        /// call.
        /// </summary>
        public void Add(string configurationPath)
        {
            string fileName = Path.GetFileName(configurationPath);
            if (!_collection.Contains(fileName))
                _collection.Add(fileName);
            CollectionFilePath[fileName] = configurationPath;
            Sort();
        }

        /// <summary>
        /// Does nothing when the exact file name is not listed. Otherwise it drops the loaded
        /// configuration under the stored path, the given path and the bare name, because entries
        /// may have been keyed by any of these.
        /// </summary>
        public void Remove(string configurationPath)
        {
            string fileName = Path.GetFileName(configurationPath);
            var collection = _collection;
            if (!collection.Contains(fileName))
                return;

            // Try to delete the file from the project zip (if there is a zip in use)
            RemoveFileFromZip(configurationPath);

            string storedPath;
            // The stored path may differ from the one passed in, for example after Sync recorded a
            // path from the zip.
            if (CollectionFilePath != null && CollectionFilePath.TryGetValue(fileName, out storedPath))
            {
                if (storedPath != null)
                    LoadedConfigCollection.Remove(storedPath);
                CollectionFilePath.Remove(fileName);
            }
            LoadedConfigCollection.Remove(configurationPath);

            // RemoveAll ignores case, unlike the Contains check above, so names that differ only
            // in case are removed too.
            collection.RemoveAll(item => item.Equals(fileName, StringComparison.CurrentCultureIgnoreCase));

            if (LoadedConfigCollection.ContainsKey(fileName))
                LoadedConfigCollection.Remove(fileName);
        }

        /// <summary>
        /// The getter recreates the dictionary when it was set to null, so readers always get a
        /// non-null dictionary.
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, ReportConfiguration> LoadedConfigCollection
        {
            get
            {
                return _loadedConfigCollection ?? (_loadedConfigCollection = new Dictionary<string, ReportConfiguration>());
            }
            set { _loadedConfigCollection = value; }
        }

        /// <summary>
        /// Matches only the exact key. A configuration added with Add(path, configuration) is found
        /// by its full path, not by its bare name.
        /// </summary>
        public bool ContainsSetting(string fileName)
        {
            return LoadedConfigCollection != null && LoadedConfigCollection.ContainsKey(fileName);
        }

        /// <summary>
        /// Lookup in two steps, with case-sensitive comparisons. First a CollectionFilePath entry
        /// whose key equals fileName or its name without extension gives a full path. Then the
        /// loaded configuration is taken whose key is that path, is fileName, or equals fileName
        /// once its extension is removed. For "Pumps", the key "Pumps.rcf" matches and gives its
        /// stored path, and the configuration stored under that path is returned. The result is
        /// null for a blank name or no match.
        /// </summary>
        public ReportConfiguration this[string fileName]
        {
            get
            {
                ReportConfiguration result = null;
                if (!string.IsNullOrWhiteSpace(fileName))
                {
                    // FirstOrDefault on a dictionary gives a default pair whose Value is null when
                    // nothing matches. When several keys match, the dictionary's enumeration order
                    // decides.
                    string reportConfigurationPath = CollectionFilePath.FirstOrDefault(o =>
                            fileName.Equals(o.Key) || fileName.Equals(Path.GetFileNameWithoutExtension(o.Key))
                        ).Value;
                    result = LoadedConfigCollection.FirstOrDefault(o =>
                            (reportConfigurationPath != null && reportConfigurationPath.Equals(o.Key)) ||
                            fileName.Equals(o.Key) ||
                            fileName.Equals(Path.GetFileNameWithoutExtension(o.Key))
                        ).Value;
                }
                return result;
            }
        }

        /// <summary>
        /// Records the name and path first, then stores the configuration under the full path as
        /// its key.
        /// </summary>
        public void Add(string configurationPath, ReportConfiguration reportConfiguration)
        {
            Add(configurationPath);
            LoadedConfigCollection[configurationPath] = reportConfiguration;
        }

        /// <summary>
        /// Both names are upper-cased before comparison, so letter case does not affect the order.
        /// </summary>
        public void Sort()
        {
            _collection?.Sort((x, y) =>
            {
                return StringUtils.NaturalCompare(x.ToUpper(), y.ToUpper(), _sortDict);
            });
        }

        
        #endregion

        #region ConfigBase CRUD

        #region req. by AqProjectSettings

        /// <summary>
        /// Set to true by Load after reading or creating the file.
        /// </summary>
        [XmlIgnore]
        public bool IsLoaded { get; set; }

        [XmlIgnore]
        public bool HasErrors
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region IPlantConfigurationWrapper

        /// <summary>
        /// Uses the overloaded ==, so only the set of file names counts; changes to the loaded
        /// configurations or paths are not detected. With SaveCopy null, Equals(this, null) is
        /// false, so a collection that has never been saved always reports changes.
        /// </summary>
        public bool HasChanges()
        {
            return !(this == SaveCopy);
        }

        /// <summary>
        /// Saves a copy of the current state of the object.
        /// </summary>
        public void MakeSaveCopy()
        {

            // The clone carries only the name list and the version, as copied by AssignFrom.
            SaveCopy = Clone(true);
        }

        public bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// Clone current object.
        /// </summary>
        /// <param name="makeSaveCopy">when true, indicates if a copy should be saved for comparation purposes.</param>
        /// <returns>Object cloned.</returns>
        public ReportConfigurationCollection Clone(bool makeSaveCopy = false)
        {
            // Constructing the clone replaces the shared instance, so the current one is
            // remembered and put back right after.
            ReportConfigurationCollection previousInstance = _instance;
            ReportConfigurationCollection retValue = new ReportConfigurationCollection
            {
                IsCloning = (IsCloning = true)
            };
            _instance = previousInstance;

            retValue.AssignFrom(this, makeSaveCopy);

            retValue.SettingsVersion = ActualSettingsVersion;

            retValue.IsCloning = IsCloning = false;

            return retValue;
        }
        
        /// <summary>
        /// Copies only the file names and SettingsVersion. CollectionFilePath,
        /// LoadedConfigCollection and SaveCopy keep their current contents. When src has no list,
        /// this list is left as it is.
        /// </summary>
        public void AssignFrom(ReportConfigurationCollection src, bool makeSaveCopy = false)
        {
           

            if (src._collection != null)
            {
                _collection.Clear();
                foreach (string item in src._collection)
                {
                    _collection.Add(item.StringCopy());
                }
            }

            SettingsVersion = src.SettingsVersion;
        }

        /// <summary>
        /// Applies the changes in AqProjectSetting's Collection.
        /// </summary>
        /// <returns>True in case of database change.</returns>
        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            bool result = false;
            if (HasChanges())
            {
                Save();
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Without a save copy, this reverts to a new default collection whose empty list clears
        /// the names. Creating that default replaces the shared instance, so the previous one is
        /// restored afterwards.
        /// </summary>
        public void RevertChanges()
        {
            ReportConfigurationCollection previousInstance = _instance;
            AssignFrom(
                SaveCopy != null
                    ? SaveCopy
                    : (ReportConfigurationCollection) CreateDefaultConfigCollection());
            _instance = previousInstance;
        }

        /// <summary>
        /// Gets all the configuration files including the settings of the report layout.
        /// </summary>
        /// <param name="additionalSettingFiles"></param>
        /// <param name="forDownload"></param>
        public override bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles, bool forDownload = false)
        {
            try
            {
                // Returns false with the caller's list untouched when there are no names.
                // Otherwise the caller's list is replaced by a new one.
                if (_collection == null || _collection.Count <= 0) return false;

                additionalSettingFiles = new List<string>();

                // A template object is created only to read the current layout version used in the
                // preferred extensions.
                ReportLayoutTemplate repLayout = new ReportLayoutTemplate();
                string repLayoutExtension = $".layout.{repLayout.CurrentDevExpressLayoutVersion}";
                string layoutExtension = ".layout.*";
                string repLayoutRevExtension = $".revlayout.{repLayout.CurrentDevExpressLayoutVersion}";
                string layoutRevExtension = ".revlayout.*";

                bool warnReportLayoutWasNotFoundForThisDevxVersion = false;

                // For each name, the .rcf path is always added, even without an existence check.
                // The layout for the current version is preferred, for example "Pumps.rcf" becomes
                // "Pumps.layout.<v>". When that file is missing, the highest-versioned
                // "Pumps.layout.*" file is used instead.
                foreach (string file in _collection)
                {
                    // File name without extension
                    string fileName = Path.GetFileNameWithoutExtension(file);

                    // File absolute file path
                    string absFile = Path.Combine(ConfigurationFolder, file);

                    // Report layout file
                    string relFileName = Path.ChangeExtension(file, repLayoutExtension);
                    string absoluteLayoutFile = Path.Combine(ConfigurationFolder, relFileName);

                    // Add the configuration file (.rcf)
                    additionalSettingFiles.Add(absFile);

                    if (!FileExists(absoluteLayoutFile))
                    {
                        if (!warnReportLayoutWasNotFoundForThisDevxVersion && forDownload)
                        {
                            warnReportLayoutWasNotFoundForThisDevxVersion = true;
                        }

                        string layoutFilePattern = $@"{fileName}{layoutExtension}";
                        List<string> lstDevX = GetFiles(ConfigurationFolder, layoutFilePattern, SearchOption.TopDirectoryOnly).ToList();

                        if (lstDevX.Count > 0)
                        {
                            // Versions are compared as Version objects, so "10.1" ranks above
                            // "9.2" even though it sorts lower as text. A candidate must exceed
                            // 0.0 to be chosen.
                            Version devXMaxVersion = new Version(0,0);
                            string highestDevxVersion = null;
                            foreach (string devXCandidate in lstDevX)
                            {
                                string versionString = null;
                                Version tempVersion = null;
                                try
                                {
                                    // A file name the regex does not match gives an empty group
                                    // value and is skipped. A value Version cannot parse is logged
                                    // and skipped.
                                    versionString = ReportLayoutTemplate.FileDevExpressVersion.Match(devXCandidate).Groups["version"].Value;
                                    if (!string.IsNullOrWhiteSpace(versionString))
                                    {
                                        tempVersion = new Version(versionString);
                                        if (tempVersion > devXMaxVersion)
                                        {
                                            devXMaxVersion = tempVersion;
                                            highestDevxVersion = versionString;
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Log.Error($@"{ex.Message} (<{devXCandidate}>, versionString: <{versionString}>, tempVersion: <{tempVersion}, highestDevxVersion: <{devXMaxVersion}>)", ex);
                                }
                            }

                            // When no candidate had a usable version, the preferred path for the
                            // current version stays and is still added below.
                            if (!string.IsNullOrWhiteSpace(highestDevxVersion))
                                absoluteLayoutFile = Path.Combine(ConfigurationFolder, fileName + ".layout." + highestDevxVersion);
                        }
                    }

                    // Add the report config layout file (.layout)
                    additionalSettingFiles.Add(absoluteLayoutFile);

                    // Report revision layout file
                    string relRevFileName = Path.ChangeExtension(file, repLayoutRevExtension);
                    string absoluteRevLayoutFile = Path.Combine(ConfigurationFolder, relRevFileName);

                    if (!FileExists(absoluteRevLayoutFile))
                    {
                        // Reset so that, unlike the main layout, a revision layout is added only
                        // when some existing file is found.
                        absoluteRevLayoutFile = null;
                        string revFilePattern = $@"{fileName}{layoutRevExtension}";
                        List<string> revDevXFiles = GetFiles(ConfigurationFolder, revFilePattern, SearchOption.TopDirectoryOnly).ToList();

                        if (revDevXFiles.Count > 0)
                        {
                            Version revDevXMaxVersion = new Version(0,0);
                            string highestRevDevxVersion = null;
                            foreach (string devXCandidate in revDevXFiles)
                            {
                                string versionString = null;
                                Version tempVersion = null;
                                try
                                {
                                    versionString = ReportLayoutTemplate.BuildFileVersionRegex(".revlayout.").Match(devXCandidate).Groups["version"].Value;
                                    if (!string.IsNullOrWhiteSpace(versionString))
                                    {
                                        tempVersion = new Version(versionString);
                                        if (tempVersion > revDevXMaxVersion)
                                        {
                                            revDevXMaxVersion = tempVersion;
                                            highestRevDevxVersion = versionString;
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Log.Error($@"{ex.Message} (<{devXCandidate}>, versionString: <{versionString}>, tempVersion: <{tempVersion}, highestRevVersion: <{revDevXMaxVersion}>)", ex);
                                }
                            }

                            if (!string.IsNullOrWhiteSpace(highestRevDevxVersion))
                                absoluteRevLayoutFile = Path.Combine(ConfigurationFolder, fileName + ".revlayout." + highestRevDevxVersion);
                        }
                    }

                    // Add the report revision table layout file (.revlayout)
                    if (!string.IsNullOrWhiteSpace(absoluteRevLayoutFile) && FileExists(absoluteRevLayoutFile))
                        additionalSettingFiles.Add(absoluteRevLayoutFile);
                }

                // Ordinary string ordering is used, so the result does not follow the natural
                // order of the collection.
                additionalSettingFiles?.Sort();

                return true;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                // The error is logged here and still passed to the caller.
                throw;
            }
        }

        #endregion

        #region IredExtensions

        /// <summary>
        /// Equal when both lists have the same count and every name here appears in the other, with
        /// case-sensitive comparison and order ignored. Duplicates are not counted: ["A","A"] and
        /// ["A","B"] compare equal.
        /// </summary>
        public bool Compare(ReportConfigurationCollection second)
        {
            IsComparing = true;
            try
            {
                // The cast to object keeps the overloaded == from being called, which would
                // recurse back into Compare.
                if ((object)second == null)
                    return false;
                if (_collection != null && second._collection != null)
                {
                    if (_collection.Count != second._collection.Count)
                        return false;
                    foreach (string item in _collection)
                    {
                        if (!second._collection.Contains(item))
                            return false;
                    }
                }
                else if ((_collection == null && second._collection != null) || (_collection != null && second._collection == null))
                    return false;
                return true;
            }
            finally
            {
                IsComparing = false;
            }
        }

        /// <summary>
        /// Both null is equal and one null is not. Otherwise both are cast, so an argument of
        /// another type throws InvalidCastException.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null)
                return true;
            if (first == null)
                return false;
            if (second == null)
                return false;

            return ((ReportConfigurationCollection)first).Compare((ReportConfigurationCollection)second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
                return false;

            return (second is ReportConfigurationCollection) && Compare((ReportConfigurationCollection)second);
        }

        /// <summary>
        /// Arguments are cast to object so the call reaches the static Equals above and not this
        /// operator again.
        /// </summary>
        public static bool operator ==(ReportConfigurationCollection first, ReportConfigurationCollection second)
        {
            return Equals((object)first, (object)second);
        }

        public static bool operator !=(ReportConfigurationCollection first, ReportConfigurationCollection second)
        {
            return !Equals((object)first, (object)second);
        }

        /// <summary>
        /// Starts at 7 and, for each name in list order, multiplies by 3 and XORs in the name's
        /// hash. Wrap-around is allowed by unchecked.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 7;
                if (_collection != null)
                {
                    foreach (string item in _collection)
                    {
                        hash = (hash * 3) ^ (item?.GetHashCode() ?? 0);
                    }
                }
                return hash;
            }
        }
        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Snapshot set by MakeSaveCopy, used by HasChanges and RevertChanges. It stays null until
        /// Load, Save or an explicit MakeSaveCopy.
        /// </summary>
        [XmlIgnore]
        public ReportConfigurationCollection SaveCopy
        {
            get;
            set;
        }

        [XmlIgnore]
        public static string ProjectFolderPath { get; set; }

        /// <summary>
        /// Gives the relative folder alone when ProjectFolderPath is null or empty. Otherwise it
        /// gives "&lt;project&gt;\ACPlantTools\PlantReporter\ReportFiles".
        /// </summary>
        [XmlIgnore]
        public static string ConfigurationFolder
        {
            get
            {
                string aqFolder = ProjectFolderPath;
                return string.IsNullOrEmpty(aqFolder) ? ConfigurationCollectionFolder :Path.Combine(aqFolder, ConfigurationCollectionFolder);
            }
        }

        /// <summary>
        /// Recomputed on every read from the current ConfigurationFolder. Returns null if
        /// Path.Combine throws, for example on invalid path characters.
        /// </summary>
        [XmlIgnore]
        public static string FileName
        {
            get
            {
                try
                {
                    _fileName = Path.Combine(ConfigurationFolder, ConfigCollectionFile);
                }
                catch (Exception)
                {
                    return null;
                }
                return _fileName;
            }

            internal set { _fileName = value; }
        }

        /// <summary>
        /// The setter writes the shared field, but the getter recomputes the path, so the assigned
        /// value is never returned.
        /// </summary>
        [XmlIgnore]
        public string InternalFileName
        {
            get { return FileName; }
            set { _fileName = value; }
        }

        /// <summary>
        /// True while this object is comparing or cloning, or while any object is loading.
        /// </summary>
        [XmlIgnore]
        public bool IsBaseAction { get { return IsComparing || IsLoading || IsCloning; } }

        [XmlIgnore]
        public bool IsComparing { get; set; }

        /// <summary>
        /// Static, so during Load every object of the class reports IsBaseAction.
        /// </summary>
        [XmlIgnore]
        public static bool IsLoading { get; set; }
        [XmlIgnore]
        internal bool IsCloning { get; set; }

        #endregion

        #region Methods

        #region Create/Load/Save Default Instance

        /// <summary>
        /// The new empty collection also becomes the shared instance through the constructor.
        /// </summary>
        public ReportConfigurationCollection CreateDefaultConfigCollection()
        {
            return new ReportConfigurationCollection();
        }

        /// <summary>
        /// Reads the XML through the zip helpers when the report files live in the project,
        /// otherwise from disk. When the file is missing, builds the list from the folder's *.rcf
        /// files and saves it. Any error is logged, and then the shared instance is set to null and
        /// null is returned. IsLoading is reset even if an exception escapes.
        /// </summary>
        public ReportConfigurationCollection Load()
        {
            ReportConfigurationCollection collection = null;
            try
            {
                IsLoading = true;

                try
                {
                    string settingsFilePath = FileName;
                    bool loadFromZip = SettingsManager.Instance.PRSharedSettings.PlantDataSettings.ReportFilesLocationType == LocationType.Project;

                    if (loadFromZip ? FileExists(settingsFilePath) : File.Exists(settingsFilePath))
                    {
                        collection = loadFromZip ? FromXmlFile<ReportConfigurationCollection>(settingsFilePath, false) : FromXmlFileOnDisk<ReportConfigurationCollection>(settingsFilePath);
                        // The stored order is not relied on; names are re-sorted after reading.
                        collection.Sort();
                        collection.IsLoaded = true;
                    }
                    else
                    {
                        collection = CreateDefaultConfigCollection();
                        // Fills the new list from the .rcf files currently in the folder.
                        collection.Sync();
                        // SaveCopy is still null here, so HasChanges is true and the file is
                        // written even when the list is empty.
                        collection.Save();
                        collection.IsLoaded = true;
                    }
                }
                catch (Exception exc)
                {
                    Log.Error("[Load] - ex", exc);
                }

                if (collection != null)
                {
                    // The save copy is taken after the version is set, so HasChanges is false
                    // right after loading.
                    collection.SettingsVersion = ActualSettingsVersion;
                    collection?.MakeSaveCopy();
                }

                // Set after loading because deserialization and default creation both replace the
                // shared instance with intermediate objects.
                _instance = collection;
                return collection;
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Returns false unless forced or the name list differs from the save copy.
        /// </summary>
        private bool ReadyForSave(bool forceSave = false)
        {
            if (!(forceSave || HasChanges()))
                return false;

            if (_collection != null)
            {
                int dummy = _collection.Count;
            }

            return true;
        }

        /// <summary>
        /// Writes through the zip helper or to disk according to the location type. Errors are
        /// logged and rethrown, so the save copy is refreshed only after a successful write.
        /// </summary>
        public void Save(bool forceSave = false)
        {
            if (ReadyForSave(forceSave))
            {
                try
                {
                    SettingsVersion = ActualSettingsVersion;
                    if (SettingsManager.Instance.PRSharedSettings.PlantDataSettings.ReportFilesLocationType == LocationType.Project)
                        ToXmlFile(this, FileName);
                    else
                        ToXmlFileOnDisk(this, FileName);
                }
                catch (Exception exc)
                {
                    Log.Error("[Save] - ex", exc);
                    throw;
                }

                MakeSaveCopy();
            }
        }

        /// <summary>
        /// A null or empty path or a missing file is logged as a warning and gives null. Read and
        /// deserialization errors are logged and rethrown.
        /// </summary>
        private T FromXmlFileOnDisk<T>(string filePath) where T : class
        {
            try
            {
                if (string.IsNullOrEmpty(filePath))
                {
                    Log.Warn("File path is null or empty. Cannot read from disk.");
                    return null;
                }

                if (!File.Exists(filePath))
                {
                    Log.Warn($"File <{filePath}> not found on disk.");
                    return null;
                }

                var serializer = new XmlSerializer(typeof(T));
                T settings;
                using (var settStreamReader = new StreamReader(filePath))
                {
                    settings = (T)serializer.Deserialize(settStreamReader);
                }

                Log.Info($"File <{filePath}> successfully loaded from disk.");

                return settings;
            }
            catch (Exception ex)
            {
                Log.Error($@"{ex.Message} ({filePath})", ex);
                throw;
            }
        }

        /// <summary>
        /// Writes nothing when PlantProject_.ProjectFolderPath is null. A given path becomes
        /// SettingsFullFileName, and without one the stored SettingsFullFileName is used. The
        /// folder is created if needed, and an existing file is overwritten.
        /// </summary>
        private void ToXmlFileOnDisk<T>(T settingsObject, string filePath = null)
        {
            try
            {
                if (PlantProject_.ProjectFolderPath == null) return;

                if (string.IsNullOrEmpty(filePath))
                {
                    if (string.IsNullOrEmpty(SettingsFullFileName)) return;
                    filePath = SettingsFullFileName;
                }
                else
                    SettingsFullFileName = filePath;

                string directoryName = Path.GetDirectoryName(filePath);
                if (!string.IsNullOrEmpty(directoryName) && !Directory.Exists(directoryName))
                {
                    Directory.CreateDirectory(directoryName);
                }


                var serializer = new XmlSerializer(typeof(T));
                using (var writer = new StreamWriter(filePath))
                {
                    serializer.Serialize(writer, settingsObject);
                }

                Log.Info($"File <{filePath}> saved to disk");
            }
            catch (Exception ex)
            {
                Log.Error($@"{ex.Message} ({filePath})", ex);
                throw;
            }
        }


        #endregion

        #region Collection Methods

        /// <summary>
        /// Appends the name count, shown as 0 when there is no list.
        /// </summary>
        public override string ToString()
        {
            return $"{base.ToString()}: <{_collection?.Count ?? 0}>";
        }

        /// <summary>
        /// Same rebuild as SyncWithChangeDetection, without the result.
        /// </summary>
        public void Sync()
        {
            SyncWithChangeDetection();
        }

        /// <summary>
        /// Returns false, leaving everything unchanged, when the folder is missing in the zip or on
        /// disk. Otherwise the names and loaded configurations are replaced with those found, and
        /// true is returned when the set of names changed: {A.rcf, B.rcf} before and {A.rcf, C.rcf}
        /// found gives true. CollectionFilePath is not cleared, so entries for vanished files
        /// remain.
        /// </summary>
        public bool SyncWithChangeDetection()

        {
            bool retValue = false;
            // The snapshot uses case-sensitive comparison, so a name that only changed case counts
            // as a change.
            HashSet<string> currentCollectionCopyDict = new HashSet<string>(_collection ?? new List<string>());

            string masterDir = ConfigurationFolder;

            PTZipFileManager zipHandler = new PTZipFileManager(PlantProject_.ProjectFolderPath);

            if (SettingsManager.Instance.PRSharedSettings.PlantDataSettings.ReportFilesLocationType == LocationType.Project)
            {
                if (!zipHandler.DirectoryExists(masterDir))
                    return false;
            }
            else if (!Directory.Exists(masterDir))
                return false;

            string[] files;

            if (SettingsManager.Instance.PRSharedSettings.PlantDataSettings.ReportFilesLocationType == LocationType.Project)
                files = zipHandler.GetEntriesInPath(masterDir, "*.rcf", SearchOption.TopDirectoryOnly);
            else
                files = Directory.GetFiles(masterDir, "*.rcf");

            _collection?.Clear();

            // Loaded configurations are dropped even when the name set is unchanged, so they have
            // to be loaded again afterwards.
            _loadedConfigCollection?.Clear();

            if (files != null)
            {
                foreach (string ccfile in files)
                {
                    Add(ccfile);
                }
            }

            if (!currentCollectionCopyDict.SetEquals(_collection ?? new List<string>()))
            {
                retValue = true;
            }

            return retValue;
        }

        #region DevExpress Report Config Layout Versions

        /// <summary>
        /// Migrates the report layouts to the current DevExpress version when needed.
        /// </summary>
        /// <param name="reportConfiguration"></param>
        /// <param name="parentForm"></param>
        /// <param name="calledFromPlantDataManager"></param>
        public bool UpdateLayoutIfNeeded(ref ReportConfiguration reportConfiguration, out bool isSyncRequired, Form parentForm = null, bool calledFromPlantDataManager = false)
        {
            isSyncRequired = false;
            bool result = false;
            try
            {
                bool updateLayout = false;
                if (reportConfiguration != null)
                {
                    Version reportVersion = null;
                    Version currentVersion = ReportLayoutTemplate.VersionMayorMinor(ReportLayoutTemplate.CurrentDevExpressVersion);
                    bool isBinaryLayout = false;
                    // A binary layout always needs an update. For the others, an update is needed
                    // when the out flag is false, the major.minor version is below the current
                    // one, or the configuration came from a binary layout.
                    if (reportConfiguration.HasBinaryLayout)
                        updateLayout = true;
                    else
                    {
                        reportVersion = ReportLayoutTemplate.VersionMayorMinor(
                            ReportLayoutTemplate.GetLayoutDevExpressVersion(reportConfiguration.ReportLayout, out isBinaryLayout));

                        // If report version is less than current version, set flag to recreate the layout..
                        updateLayout = !isBinaryLayout
                                       || reportVersion < currentVersion 
                                       || reportConfiguration.IsMigratedFromBinaryLayout;
                    }
                    result = !updateLayout;

                    // Lets the exception filters below send every failure for a binary layout to
                    // the version-switch dialog instead of the log.
                    bool needsVersionSwitch = reportConfiguration.HasBinaryLayout;
                    if (updateLayout)
                    {
                        try
                        {
                            // Thrown on purpose so a binary layout goes straight to the
                            // version-switch dialog.
                            if (reportConfiguration.HasBinaryLayout)
                                throw new Exception();

                            string confName = reportConfiguration.FileName;


                            ReportConfigurationCollection main = SettingsManager.Instance.ReportConfigurationCollection;

                            bool isZip = SettingsManager.Instance.PRSharedSettings.PlantDataSettings
                                             .ReportFilesLocationType == LocationType.Project;
                            bool zipOpened = false;
                            bool closeCollabCli = false;
                            FenroNor.PlantToolsCommon.Cloud.ICollaborationUtils collabMgr =
                                SettingsManager.Instance.CollaborationUtils;

                            if (isZip)
                            {
                                // For a collaboration project the CLI is closed at the end only if
                                // it was not already running, so an existing session is left open.
                                if (collabMgr != null && collabMgr.IsCollaborationProject())
                                {
                                    bool cliInitiallyRunning =
                                        FenroNor.PlantToolsCommon.Cloud.CloudCliConsole.IsReady(Process.GetCurrentProcess().Id);

                                    collabMgr.Start(PathVariablesUtilities.AutoCADVersion);
                                    closeCollabCli = !cliInitiallyRunning;

                                    if (!collabMgr.EnsureProjectLoggedIn())
                                    {
                                        Log.Warn("Report layout migration aborted: cloud project login failed or was cancelled.");
                                        if (closeCollabCli)
                                            collabMgr.Close();
                                        reportConfiguration = null;
                                        return false;
                                    }
                                }

                                // When the project cannot be checked out, nothing is migrated and
                                // false is returned.
                                zipOpened = SettingsManager.Instance.OpenZipFile();
                                if (!zipOpened)
                                {
                                    Log.Warn("Report layout migration aborted: the project could not be checked out.");
                                    if (closeCollabCli)
                                        collabMgr.Close();
                                    reportConfiguration = null;
                                    return false;
                                }
                            }

                            List<string> saveFailures = new List<string>();
                            try
                            {
                                if (main.Collection != null && main.Collection.Count > 0)
                                {
                                    string progressBarHeader = Resources.Report_Layout_Migration_Progress_Header;
                                    string progressBarDescription =
                                        Resources.Report_Layout_Migration_Progress_Description;
                                    string progressBarComment = Resources.ProgressBar_Comment;
                                    string progressBarReportCount = null;

                                    // Iterates over a copy, because main.Add inside the loop
                                    // changes and re-sorts main.Collection.
                                    List<string> reportConfigurationFiles = new List<string>(main.Collection);

                                    using (var progressDialog = new DevExpressUtils.ProgressDialog(progressBarHeader,
                                               progressBarDescription, progressBarComment, progressBarReportCount,
                                               reportConfigurationFiles.Count, true))
                                    {
                                        if (parentForm != null)
                                        {
                                            progressDialog.Show(parentForm, false);
                                        }
                                        else
                                        {
                                            progressDialog.Show(null, true);
                                        }

                                        progressDialog.BringToFront();

                                        foreach (string currentRepConfFile in reportConfigurationFiles)
                                        {
                                            progressDialog.UpdateProgress(Path.GetFileNameWithoutExtension(currentRepConfFile));
                                            string repConfPath = GetRepConfigFullPath(currentRepConfFile);

                                            // A configuration not yet loaded is read from its full
                                            // path and stored under that path, so later lookups
                                            // reuse it.
                                            ReportConfiguration repConf = main[currentRepConfFile];
                                            if (main.CollectionFilePath != null)
                                                main.CollectionFilePath[currentRepConfFile] = repConfPath;
                                            if (repConf == null)
                                            {
                                                repConf = ReportConfiguration.Instance.Load(repConfPath, false);
                                                main.Add(repConfPath, repConf);
                                            }

                                            bool forceSaveReportLayout;
                                            repConf.ReportLayoutTemplate.MigrateLayoutIfNeeded(out forceSaveReportLayout);
                                            string saveFailureReportLayout = repConf.ReportLayoutTemplate.LastSaveError;
                                            if (!string.IsNullOrEmpty(saveFailureReportLayout))
                                                saveFailures.Add(saveFailureReportLayout);
                                            // isSyncRequired turns true once any template reports
                                            // a forced save and stays true for the remaining
                                            // files.
                                            isSyncRequired = forceSaveReportLayout || isSyncRequired;

                                            bool forceSaveRevisionTableLayout;
                                            repConf.RevisionTableLayoutTemplate.MigrateLayoutIfNeeded(out forceSaveRevisionTableLayout);
                                            string saveFailureRevLayout = repConf.RevisionTableLayoutTemplate.LastSaveError;
                                            if (!string.IsNullOrEmpty(saveFailureRevLayout))
                                                saveFailures.Add(saveFailureRevLayout);
                                            isSyncRequired = forceSaveRevisionTableLayout || isSyncRequired;

                                            // The caller's reference is swapped for the freshly
                                            // migrated object of the same file.
                                            if (confName.Equals(repConf.FileName))
                                            {
                                                reportConfiguration = repConf;
                                            }

                                            // After migration, revert IsMigratedFromBinaryLayout
                                            reportConfiguration.IsMigratedFromBinaryLayout = false;
                                        }
                                    }
                                }
                                // Checked again on the possibly replaced configuration. True only
                                // when the out flag is true and the major.minor version equals the
                                // current one.
                                reportVersion = ReportLayoutTemplate.VersionMayorMinor(
                                    ReportLayoutTemplate.GetLayoutDevExpressVersion(reportConfiguration.ReportLayout, out isBinaryLayout));
                                result = isBinaryLayout && (reportVersion == currentVersion);
                            }
                            finally
                            {
                                // Runs even if migration throws, so the zip is closed and the CLI
                                // session started here is ended.
                                if (zipOpened)
                                {
                                    SettingsManager.Instance.NotifyZipContentModified();
                                    SettingsManager.Instance.CloseZipFile();
                                }

                                if (closeCollabCli && collabMgr != null)
                                {
                                    collabMgr.Close();
                                }
                            }

                            // Any save failure makes the call fail and shows how many layouts
                            // could not be saved.
                            if (saveFailures.Count > 0)
                            {
                                result = false;
                                GenericDialog.ShowInfo(1396, Resources.Report_Layout_Migration_SaveFailed_Header,
                                    string.Format(Resources.Report_Layout_Migration_SaveFailed_Content, saveFailures.Count));
                            }

                        }
                        catch (Exception ex) when (!needsVersionSwitch)
                        {
                            Log.Error(ex.Message, ex);
                            result = false;
                        }
                        catch (Exception)
                        {
                            // The product name in the messages depends on which application made
                            // the call. The event is raised only when the user confirms with OK.
                            string appName = calledFromPlantDataManager ? Resources.ApplicationPDM_Name : Resources.ApplicationPR_Name;

                            string dialogHeader = Resources.Report_Layout_Migration_Header;
                            string messageLine1 = String.Format(Resources.Report_Layout_Migration_Description, appName);
                            string messageLine2 = String.Format(Resources.Report_Layout_Migration_Detail, appName);

                            string dialogMessage = String.Join("|", new List<string> { messageLine1, messageLine2 });
                            int helpLinkId = 1272;

                            var buttonTextDict = new Dictionary<GenericDialogButtonKey, string>();
                            GenericDialog.ChangeButtonText(GenericDialogButtonKey.No, Resources.CloseBtn, ref buttonTextDict);
                            GenericDialog.ChangeButtonText(GenericDialogButtonKey.Yes, Resources.SwitchNowBtn, ref buttonTextDict);

                            DialogResult dialogResult2 = GenericDialog.ShowOkCancelInfo(helpLinkId, null,
                                                      dialogHeader, dialogMessage, buttonTextDict);

                            result = false;
                            if (DialogResult.OK == dialogResult2)
                            {
                                AutocadVersionChangeForReporterLayoutMigrationRequested?.Invoke(this, EventArgs.Empty);
                            }
                        }
                    }
                }

                if (!result)
                    reportConfiguration = null;

                return result;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Static, so handlers subscribed anywhere receive requests from every instance.
        /// </summary>
        public static event EventHandler AutocadVersionChangeForReporterLayoutMigrationRequested;

        /// <summary>
        /// Joins the name to the folder of FileName, adding ".rcf" unless it already ends with it
        /// in any case. "Pumps" becomes "&lt;folder&gt;\Pumps.rcf", and "Pumps.RCF" is kept as it
        /// is. If FileName is null, Path.Combine throws.
        /// </summary>
        internal string GetRepConfigFullPath(string name)
        {
            string path = Path.GetDirectoryName(FileName);
            string file = name;
            if (!name.EndsWith(".rcf", StringComparison.OrdinalIgnoreCase))
            {
                file += ".rcf";
            }
            string result = Path.Combine(path, file);

            return result;
        }
        #endregion

        #endregion

        #endregion
    }
}
