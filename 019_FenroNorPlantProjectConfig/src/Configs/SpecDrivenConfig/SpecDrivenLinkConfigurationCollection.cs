/*
 * Keeps the project's list of link configuration file names, stored as one XML file in a folder
 * under the project, and caches the configurations loaded from those files. Load reads that XML,
 * or creates an empty collection and force-saves it when the file is missing, then sorts the list,
 * takes a save copy and replaces the static Instance. Add, LoadConfig and Remove keep the name
 * list and two path-keyed caches in step. LoadConfig sorts each file into the spec-driven or the
 * non-spec-driven cache. Change tracking compares the name list with the save copy through the
 * overloaded operators, so Save and ApplyChanges write only when the list differs unless saving is
 * forced.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.NonSpecDrivenLinkConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.ProjectManager;
using log4net;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig
{
    /// <summary>
    /// Of this class's own members only Collection lacks XmlIgnore, so the file name list is the
    /// only state of this class written to the XML. The loaded configurations and the flags are
    /// rebuilt at run time.
    /// </summary>
    [XmlRoot("SpecDrivenLinkConfigurationCollection")]
    public class SpecDrivenLinkConfigurationCollection : ConfigsBase
    {
        #region Constants

        public const string SpecDrivenLinkConfigCollectionnFile = "SpecDrivenLinkConfiguration.Collection.xml";
        public const string SpecDrivenLinkConfigurationExtension = ".sdc";
        public const string SpecDrivenLinkConfigurationCollectionFolder = "ACPlantTools\\PlantSpecDriven";
        /// <summary>
        /// Stamped on the collection on every load, save and clone.
        /// </summary>
        public const int ActualSettingsVersion = 1;

        /// <summary>
        /// Passed to the base constructor as the identity of this setting.
        /// </summary>
        public static readonly Guid _settingsId = new Guid("c5ad6db6-aa4a-487f-bfed-6c5939b08dff");
        #endregion Constants

        #region Fields

        /// <summary>
        /// Snapshot of the last loaded or saved state, which HasChanges compares against. It is
        /// null until MakeSaveCopy or Save runs.
        /// </summary>
        private SpecDrivenLinkConfigurationCollection _saveCopy;
        private static SpecDrivenLinkConfigurationCollection _instance;
        private static string _fileName;
        /// <summary>
        /// Static, so the flag is shared by every instance; it is set only for the duration of
        /// Load.
        /// </summary>
        private static bool _isLoading;
        private bool _isCloning;
        private bool _isComparing;
        private readonly List<string> _collection;
        /// <summary>
        /// Both caches are keyed by the full configuration path, while _collection holds bare file
        /// names only.
        /// </summary>
        private Dictionary<string, SpecDrivenLinkConfiguration> _loadedSpecDrivenLinkConfigurationCollection;
        private Dictionary<string, NonSpecDrivenLinkConfiguration> _loadedNonSpecDrivenLinkConfigurationCollection;
        private Dictionary<string, string[]> _sortDict = new Dictionary<string, string[]>();
        #endregion Fields

        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        public static event EventHandler PaletteConfigurationChanged;

        #region Constructors

        /// <summary>
        /// Every construction, including clones and XML deserialization, reads FileName. That read
        /// resolves the path from the project folder current at that moment.
        /// </summary>
        public SpecDrivenLinkConfigurationCollection()
            : base(_settingsId, FileName, ActualSettingsVersion)
        {
            _collection = new List<string>();
        }
        #endregion Constructors

        #region Public Properties

        [XmlIgnore]
        public static SpecDrivenLinkConfigurationCollection Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new SpecDrivenLinkConfigurationCollection();
                return _instance;
            }
            internal set { _instance = value; }
        }

        public List<string> Collection
        {
            get { return _collection; }
        }

        [XmlIgnore]
        public Dictionary<string, SpecDrivenLinkConfiguration> LoadedSpecDrivenLinkConfigurationCollection
        {
            // Created lazily, so callers get an empty dictionary instead of null unless null was
            // assigned through the setter.
            get
            {
                return _loadedSpecDrivenLinkConfigurationCollection ??
                       (_loadedSpecDrivenLinkConfigurationCollection = new Dictionary<string, SpecDrivenLinkConfiguration>());
            }
            set { _loadedSpecDrivenLinkConfigurationCollection = value; }
        }

        [XmlIgnore]
        public Dictionary<string, NonSpecDrivenLinkConfiguration> LoadedNonSpecDrivenLinkConfigurationCollection
        {
            get
            {
                return _loadedNonSpecDrivenLinkConfigurationCollection ??
                       (_loadedNonSpecDrivenLinkConfigurationCollection = new Dictionary<string, NonSpecDrivenLinkConfiguration>());
            }
            set { _loadedNonSpecDrivenLinkConfigurationCollection = value; }
        }

        [XmlIgnore]
        public bool IsLoaded { get; set; }

        [XmlIgnore]
        public bool HasErrors
        {
            get { return false; }
        }

        [XmlIgnore]
        public static string ProjectFolderPath { get; set; }

        [XmlIgnore]
        public static string SpecDrivenLinkConfigurationFolder
        {
            // An explicitly set ProjectFolderPath wins over the open plant project's folder. With
            // project folder "C:\P" the result is "C:\P\ACPlantTools\PlantSpecDriven". If both
            // folders are empty, the relative subfolder is returned on its own.
            get
            {
                string projectFolder = string.IsNullOrEmpty(ProjectFolderPath)
                    ? AcPlant.Project.PlantProject_.ProjectFolderPath
                    : ProjectFolderPath;
                if (string.IsNullOrEmpty(projectFolder))
                    return SpecDrivenLinkConfigurationCollectionFolder;
                return Path.Combine(projectFolder, SpecDrivenLinkConfigurationCollectionFolder);
            }
        }

        [XmlIgnore]
        public static string FileName
        {
            // The path is recomputed and written to _fileName on every read, so a value assigned
            // through the setter or InternalFileName is replaced by the next read. Any exception
            // while building the path makes the getter return null.
            get
            {
                try
                {
                    _fileName = Path.Combine(SpecDrivenLinkConfigurationFolder, SpecDrivenLinkConfigCollectionnFile);
                }
                catch (Exception)
                {
                    return null;
                }
                return _fileName;
            }
            internal set { _fileName = value; }
        }

        [XmlIgnore]
        public string InternalFileName
        {
            get { return FileName; }
            // Writes the static field, so the change is seen by all instances until FileName is
            // read again.
            set { _fileName = value; }
        }

        [XmlIgnore]
        public bool IsBaseAction
        {
            // True while any of the compare, load or clone flags is set.
            get { return IsComparing || IsLoading || IsCloning; }
        }

        [XmlIgnore]
        public bool IsComparing
        {
            get { return _isComparing; }
            set { _isComparing = value; }
        }

        [XmlIgnore]
        public static bool IsLoading
        {
            get { return _isLoading; }
            set { _isLoading = value; }
        }

        [XmlIgnore]
        internal bool IsCloning
        {
            get { return _isCloning; }
            set { _isCloning = value; }
        }
        #endregion Public Properties

        #region Public Methods

        public SpecDrivenLinkConfiguration GetSpecDrivenLinkConfigurationCollection(string configurationPath)
        {
            // The lookup is by full path, not by the bare name kept in Collection, and returns
            // null when nothing is cached.
            if (!LoadedSpecDrivenLinkConfigurationCollection.ContainsKey(configurationPath))
                return null;
            return LoadedSpecDrivenLinkConfigurationCollection[configurationPath];
        }

        public NonSpecDrivenLinkConfiguration GetNonSpecDrivenLinkConfigurationCollection(string configurationPath)
        {
            if (!LoadedNonSpecDrivenLinkConfigurationCollection.ContainsKey(configurationPath))
                return null;
            return LoadedNonSpecDrivenLinkConfigurationCollection[configurationPath];
        }

        public void Add(string configurationPath, bool load = true)
        {
            // Only the file name part is listed, so two paths ending in the same name count as one
            // entry. The Contains check below is case-sensitive.
            string fileName = Path.GetFileName(configurationPath);
            List<string> collection = _collection;
            if (collection.Contains(fileName))
                return;

            collection.Add(fileName);
            // The list is re-sorted on every insert so it stays in natural order.
            Sort();
            if (load)
                LoadConfig(configurationPath, false);
        }

        /// <summary>
        /// Returns null when the path is already cached in either dictionary, even though the out
        /// value of ContainsSetting knows its type; otherwise it returns the detected type. If
        /// loading yields null, nothing is cached, but the name is still listed when
        /// updateCollection is true.
        /// </summary>
        public ConfigurationType? LoadConfig(string configurationPath, bool updateCollection = true)
        {
            ConfigurationType? loadedType;
            if (ContainsSetting(configurationPath, out loadedType))
                return null;

            ConfigurationType? configType = SpecDrivenBaseConfiguration.GetConfigurationFileType(configurationPath);
            // A null result (type could not be determined) matches neither branch, so the file
            // is only listed.
            if (configType == ConfigurationType.SpecDriven)
            {
                SpecDrivenLinkConfiguration specDrivenConfig = SpecDrivenLinkConfiguration.Load(configurationPath);
                if (specDrivenConfig != null)
                    LoadedSpecDrivenLinkConfigurationCollection[configurationPath] = specDrivenConfig;
            }
            else if (configType == ConfigurationType.NonSpecDriven)
            {
                NonSpecDrivenLinkConfiguration nonSpecDrivenConfig = NonSpecDrivenLinkConfiguration.Load(configurationPath);
                if (nonSpecDrivenConfig != null)
                    LoadedNonSpecDrivenLinkConfigurationCollection[configurationPath] = nonSpecDrivenConfig;
            }

            if (updateCollection)
                Add(configurationPath, true);

            return configType;
        }

        /// <summary>
        /// Checks the spec-driven cache first, so a path held in both caches reports SpecDriven.
        /// The key is the full path.
        /// </summary>
        public bool ContainsSetting(string fileName, out ConfigurationType? configType)
        {
            configType = null;
            if (LoadedSpecDrivenLinkConfigurationCollection != null && LoadedSpecDrivenLinkConfigurationCollection.ContainsKey(fileName))
            {
                configType = ConfigurationType.SpecDriven;
                return true;
            }

            if (LoadedNonSpecDrivenLinkConfigurationCollection != null && LoadedNonSpecDrivenLinkConfigurationCollection.ContainsKey(fileName))
            {
                configType = ConfigurationType.NonSpecDriven;
                return true;
            }

            return false;
        }

        public void Remove(string configurationPath)
        {
            string fileName = Path.GetFileName(configurationPath);
            List<string> collection = _collection;
            if (!collection.Contains(fileName))
                return;

            // Runs before the list changes, so if it throws, the name and the cached
            // configurations are all kept.
            RemoveFileFromZip(configurationPath);
            // The guard above matched case-sensitively, but RemoveAll drops every casing of the
            // name, for example both "A.sdc" and "a.sdc".
            collection.RemoveAll(item => item.Equals(fileName, StringComparison.CurrentCultureIgnoreCase));

            if (LoadedSpecDrivenLinkConfigurationCollection.ContainsKey(configurationPath))
                LoadedSpecDrivenLinkConfigurationCollection.Remove(configurationPath);

            if (LoadedNonSpecDrivenLinkConfigurationCollection.ContainsKey(configurationPath))
                LoadedNonSpecDrivenLinkConfigurationCollection.Remove(configurationPath);
        }

        public void Sort()
        {
            // Both names are upper-cased before the natural comparison, so letter case does not
            // affect the order.
            _collection?.Sort((x, y) => StringUtils.NaturalCompare(x.ToUpper(), y.ToUpper(), _sortDict));
        }

        public static void RaisePaletteConfigurationChanged()
        {
            // The event is static, so the sender passed is null.
            PaletteConfigurationChanged?.Invoke(null, EventArgs.Empty);
        }

        public bool HasChanges()
        {
            // Uses the overloaded != operator, which runs Compare. With no save copy yet,
            // Equals(this, null) is false, so a collection that was never loaded or saved always
            // reports changes.
            return this != _saveCopy;
        }

        public void MakeSaveCopy()
        {
            _saveCopy = Clone(true);
        }

        public bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// Copies only the name list and the version. The loaded caches and _saveCopy are not
        /// copied. Both objects carry IsCloning while AssignFrom runs, so IsBaseAction is true on
        /// each during the copy.
        /// </summary>
        public SpecDrivenLinkConfigurationCollection Clone(bool makeSaveCopy = false)
        {
            SpecDrivenLinkConfigurationCollection clone = new SpecDrivenLinkConfigurationCollection();
            IsCloning = true;
            clone.IsCloning = true;
            clone.AssignFrom(this, makeSaveCopy);
            clone.SettingsVersion = ActualSettingsVersion;
            IsCloning = false;
            clone.IsCloning = false;
            return clone;
        }

        public void AssignFrom(SpecDrivenLinkConfigurationCollection src, bool makeSaveCopy = false)
        {
            // When the source list is null, this list is kept unchanged rather than cleared.
            if (src._collection != null)
            {
                _collection.Clear();
                foreach (string item in src._collection)
                    _collection.Add(StringExtensions.StringCopy(item));
            }
            SettingsVersion = src.SettingsVersion;
        }

        /// <summary>
        /// Saves without forcing only when the list differs from the save copy, and returns whether
        /// it did. dbChanges is never set, so prjDbChanges is left as it was.
        /// </summary>
        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            bool hasChanges = HasChanges();
            bool dbChanges = false;
            if (hasChanges)
                Save(false);
            prjDbChanges = prjDbChanges | dbChanges;
            return hasChanges;
        }

        public void RevertChanges()
        {
            // With no save copy, a fresh empty collection is the source, so the list is cleared.
            AssignFrom(_saveCopy ?? CreateDefaultLinkConfigCollection(), false);
        }

        /// <summary>
        /// Returns full paths inside the configuration folder. For an empty or null list it returns
        /// false and leaves the ref argument untouched.
        /// </summary>
        public override bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles, bool forDownload = false)
        {
            if (_collection == null || _collection.Count <= 0)
                return false;

            additionalSettingFiles = new List<string>();
            foreach (string fileName in _collection)
                additionalSettingFiles.Add(Path.Combine(SpecDrivenLinkConfigurationFolder, fileName));

            return true;
        }

        /// <summary>
        /// Lists count as equal when they have the same length and every name here is found in
        /// second, whatever the order; for example [a, b] equals [b, a]. The lookups are
        /// case-sensitive.
        /// </summary>
        public bool Compare(SpecDrivenLinkConfigurationCollection second)
        {
            IsComparing = true;
            try
            {
                if (ReferenceEquals(second, null))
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
                    return true;
                }

                // Exactly one null list means unequal. Both lists null counts as equal.
                if ((_collection == null && second._collection != null) || (_collection != null && second._collection == null))
                    return false;

                return true;
            }
            finally
            {
                IsComparing = false;
            }
        }

        /// <summary>
        /// Hides object.Equals. The null checks compare object references, so they do not re-enter
        /// the overloaded == operator. The casts throw InvalidCastException when an argument is not
        /// this type.
        /// </summary>
        public new static bool Equals(object first, object second)
        {
            if (first == null && second == null)
                return true;
            if (first == null)
                return false;
            if (second == null)
                return false;
            return ((SpecDrivenLinkConfigurationCollection)first).Compare((SpecDrivenLinkConfigurationCollection)second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
                return false;
            return second is SpecDrivenLinkConfigurationCollection other && Compare(other);
        }

        public static bool operator ==(SpecDrivenLinkConfigurationCollection first, SpecDrivenLinkConfigurationCollection second)
        {
            // The object casts make this call bind to the static Equals above rather than to the
            // operator itself.
            return Equals((object)first, (object)second);
        }

        public static bool operator !=(SpecDrivenLinkConfigurationCollection first, SpecDrivenLinkConfigurationCollection second)
        {
            return !Equals((object)first, (object)second);
        }

        public override int GetHashCode()
        {
            // Starts at 7 and, for each name, multiplies by 3 before the XOR, because * binds
            // tighter than ^. Overflow wraps in the default unchecked context.
            int hash = 7;
            if (_collection != null)
            {
                foreach (string item in _collection)
                    hash = hash * 3 ^ (item != null ? item.GetHashCode() : 0);
            }
            return hash;
        }

        /// <summary>
        /// Replaces the singleton with the loaded or new collection; an error reading an existing
        /// file is logged and passed on.
        /// </summary>
        public SpecDrivenLinkConfigurationCollection Load()
        {
            SpecDrivenLinkConfigurationCollection result = null;
            try
            {
                // Static flag, reset in the finally block below even when the error is rethrown.
                IsLoading = true;
                try
                {
                    string fileName = FileName;
                    if (FileExists(fileName))
                    {
                        // Deserializes a new object; the instance this method is called on is not
                        // filled.
                        result = this.FromXmlFile<SpecDrivenLinkConfigurationCollection>(fileName, false);
                        result.Sort();
                        result.IsLoaded = true;
                    }
                    else
                    {
                        result = CreateDefaultLinkConfigCollection();
                        // The new empty collection is saved and marked loaded only when the
                        // project archive can be read. Otherwise it is returned unloaded but still
                        // becomes Instance.
                        if (ProjectZipIsReadable())
                        {
                            result.Save(true);
                            result.IsLoaded = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("[Load] - ex", ex);
                    // A file that exists but can't be read is passed on, not replaced by an empty
                    // list that a later save would write over it.
                    if (result == null)
                        throw;
                }

                if (result != null)
                {
                    // Stamping the version and then taking the save copy makes HasChanges false
                    // right after a load.
                    result.SettingsVersion = ActualSettingsVersion;
                    result.MakeSaveCopy();
                }

                // Instance is replaced with result, not with this, so callers must use the
                // returned object.
                _instance = result;
                return result;
            }
            finally
            {
                IsLoading = false;
            }
        }

        public void Save(bool forceSave = false)
        {
            // Without forceSave, an unchanged list is not written at all.
            if (!ReadyForSave(forceSave))
                return;

            try
            {
                SettingsVersion = ActualSettingsVersion;
                this.ToXmlFile<SpecDrivenLinkConfigurationCollection>(this, FileName);
            }
            catch (Exception ex)
            {
                Log.Error("[Save] - ex", ex);
                // Rethrown after logging. _saveCopy is not refreshed, so HasChanges still reports
                // the unsaved state.
                throw;
            }
            // Taken only after a successful write, so the snapshot matches what is on disk.
            _saveCopy = Clone(false);
        }

        public override string ToString()
        {
            // With three names the text ends in ": <3>". A null list shows as <0>.
            return $"{base.ToString()}: <{_collection?.Count ?? 0}>";
        }
        #endregion Public Methods

        #region Private Methods

        private SpecDrivenLinkConfigurationCollection CreateDefaultLinkConfigCollection()
        {
            return new SpecDrivenLinkConfigurationCollection();
        }

        /// <summary>
        /// Looks up the item's row in the PnPDrawings table by its Id. It returns null when there
        /// is no data links manager or database, or when the Id is zero or negative.
        /// </summary>
        private static PnPRow GetProjectItemRow(PnPProjectItem item)
        {
            Project project = item.OwnerProject;
            PnPDatabase database = null;
            if (project?.DataLinksManager != null)
                database = project.DataLinksManager.GetPnPDatabase();

            if (database == null)
                return null;

            if (item.Id <= 0)
                return null;

            return database.Tables["PnPDrawings"]?.Rows.Find(item.Id);
        }

        private static void UnlinkProjectItem(PnPProjectItem item)
        {
            PnPTableRow row = GetProjectItemRow(item) as PnPTableRow;
            if (row == null)
                return;

            // The row's timestamp is read before editing and restored after EndEdit, so clearing
            // the cloud columns keeps the original timestamp. Errors while writing the columns are
            // logged, and the edit is still ended.
            long timestamp = row.Timestamp;
            row.BeginEdit();
            try
            {
                row["CloudMasterId"] = DBNull.Value;
                row["CloudSequenceId"] = 0;
                row["CloudCheckedOut"] = DBNull.Value;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
            row.EndEdit();
            row.SetTimestamp(timestamp);

            PnPDatabase database = item.OwnerProject.DataLinksManager.GetPnPDatabase();
            PnPRowIdArray rowIds = new PnPRowIdArray();
            rowIds.AddLast(item.Id);
            // Accepts the changes for this one row id only.
            database.AcceptChanges(rowIds);
        }

        /// <summary>
        /// Removes from the given project the folder whose resolved path equals "Spec Sheets" under
        /// the plant project folder, compared case-insensitively, and every file with the ".pspc"
        /// extension. In a collaboration project, each item is unlinked from its cloud fields
        /// before it is removed.
        /// </summary>
        private static void RemoveSpecFilesAndFolder(Project miscProject)
        {
            List<PnPProjectItem> projectItems = miscProject.GetProjectItemsByType((string)null);
            bool isCollaborationProject = SettingsManager.Instance.CollaborationUtils.IsCollaborationProject();
            foreach (PnPProjectItem item in projectItems)
            {
                PnPProjectFolder folder = item as PnPProjectFolder;
                if (folder != null)
                {
                    string folderPath = folder.ResolvedFolderPath;
                    if (string.IsNullOrEmpty(folderPath))
                        continue;

                    string specSheetsFolder = Path.Combine(AcPlant.Project.PlantProject_.ProjectFolderPath, "Spec Sheets");
                    if (folderPath.Equals(specSheetsFolder, StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (isCollaborationProject)
                            UnlinkProjectItem(item);
                        miscProject.RemoveProjectItem(item.Guid);
                    }
                }
                else
                {
                    PnPProjectFile file = item as PnPProjectFile;
                    if (file == null)
                        continue;

                    string filePath = file.ResolvedFilePath;
                    if (!string.IsNullOrEmpty(filePath) && Path.GetExtension(filePath).Equals(".pspc", StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (isCollaborationProject)
                            UnlinkProjectItem(item);
                        miscProject.RemoveProjectItem(item.Guid);
                    }
                }
            }
        }

        private bool ReadyForSave(bool forceSave = false)
        {
            // A forced save skips the change check entirely.
            return forceSave || HasChanges();
        }
        #endregion Private Methods
    }
}
