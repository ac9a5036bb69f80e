/*
 * Keeps the project's list of calculation configuration file names as a singleton, serialized to
 * an XML file under the project's calculation settings folder. Add loads a configuration and
 * records its file name. Remove drops the name and marks the path, and Save later turns those
 * marks into deletions from the project zip before it writes the XML. Load reads or creates the
 * collection, installs it as Instance and takes a snapshot. HasChanges compares the current list
 * against that snapshot, and ApplyChanges or RevertChanges either write the list or roll it back.
 * Equality looks only at the set of names, not at the loaded objects or their order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using log4net;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.CalculationConfig
{
    [XmlRoot("CalculationConfigurationCollection")]
    public class CalculationConfigurationCollection : ConfigsBase
    {
        /// <summary>
        /// Snapshot taken by MakeSaveCopy, Load and Save. HasChanges compares against it through
        /// operator !=, and RevertChanges restores names from it.
        /// </summary>
        private CalculationConfigurationCollection _saveCopy;
        /// <summary>
        /// Backing field for Instance, shared by the whole process and replaced by Load.
        /// </summary>
        private static CalculationConfigurationCollection _instance;

        /// <summary>
        /// FileName joins this to the settings folder, giving
        /// &lt;project&gt;\ACPlantTools\PlantExpressTools\Calculations\CalculationConfiguration.Collection.xml.
        /// </summary>
        public const string CalculationConfigurationCollectionFile = "CalculationConfiguration.Collection.xml";
        /// <summary>
        /// Relative folder; it stays relative when no project path is known.
        /// </summary>
        public const string CalculationConfigurationCollectionFolder = "ACPlantTools\\PlantExpressTools\\Calculations";
        /// <summary>
        /// Clone, Load and Save write this into SettingsVersion, so a file written by Save carries
        /// this version.
        /// </summary>
        public const int ActualSettingsVersion = 1;
        /// <summary>
        /// Raised only through RaisePaletteConfigurationChanged, with a null sender.
        /// </summary>
        public static event EventHandler PaletteConfigurationChanged;
        private static ILog Log => PlantToolLogger.LogHelper.Log();

        /// <summary>
        /// Static and shared by all instances; every read of FileName overwrites it.
        /// </summary>
        static string _fileName;
        /// <summary>
        /// Bare file names, not full paths, of the configurations; this list is what gets
        /// serialized, through Collection.
        /// </summary>
        private readonly List<string> _collection;

        // Loaded calculation configurations by file name
        private Dictionary<string, CalculationConfiguration> _loadedCalculationConfigCollection;

        /// <summary>
        /// Full paths passed to Remove that Save has not handled yet; Add takes a path out of here
        /// when it is added again.
        /// </summary>
        private HashSet<string> _removedConfigs = new HashSet<string>();

        // Collection of all CalculationConfiguration, maked for remove
        private List<string> _removeFromCollection;

        // Dictionary for collection sorting
        private Dictionary<string, string[]> _sortDict = new Dictionary<string, string[]>();

        // Identification of these settings
        public static readonly Guid _settingsId = new Guid("6b5217c6-85c8-4777-99d3-18c8203c4084");

        /// <summary>
        /// Constructor
        /// </summary>
        public CalculationConfigurationCollection() : base(_settingsId, FileName, ActualSettingsVersion)
        {
            // The list instance is created once here and later only refilled, so a reference
            // handed out by Collection stays valid.
            _collection = new List<string>();
            LoadedCalculationConfigCollection = new Dictionary<string, CalculationConfiguration>();
        }

        [XmlIgnore]
        public static CalculationConfigurationCollection Instance
        {
            get {
                // Lazily creates an empty collection that has not read the XML file; Load replaces
                // it with the loaded one.
                if (_instance == null) {
                    _instance = new CalculationConfigurationCollection();
                }
                return _instance; 
            }
            internal set => _instance = value;
        }

        /// <summary>
        /// List of file names of all CalculationConfigurations
        /// </summary>
        public List<string> Collection
        {
            get {
                // Returns the list itself rather than a copy; XmlSerializer can fill this get-only
                // list by adding items to the returned instance.
                return _collection;
            }
        }

        // Add CalculationConfiguration by full config path
        public string Add(string configurationPath)
        {
            // The key is the bare file name: C:\Prj\Calc\Pump.xml becomes Pump.xml, so two paths
            // with the same name share one entry.
            string cname = Path.GetFileName(configurationPath);
            // Adding a path again cancels a removal that is still pending for it.
            if (_removedConfigs.Contains(configurationPath)) {
                _removedConfigs.Remove(configurationPath);
            }
            // Loads only when nothing of that name is loaded, then takes the key again from the
            // loaded file's SettingsFullFileName, which can differ from the given name. When Load
            // returns null, the name is still listed below, with no loaded object.
            if (!LoadedCalculationConfigCollection.ContainsKey(cname)) {
                CalculationConfiguration cf = CalculationConfiguration.Load(configurationPath, false);
                if (cf != null) {
                    cname = Path.GetFileName(cf.SettingsFullFileName);
                    LoadedCalculationConfigCollection[cname] = cf;
                }
            }
            // A duplicate name returns the existing entry without sorting again.
            if (_collection.Contains(cname)) {
                return cname;
            }
            _collection.Add(cname);
            // Keeps the list in natural order after each insert.
            Sort();
            return cname;
        }

        public void Remove(string configurationPath)
        {
            try {
                // Marks the path even when its name is not listed, so the next Save still tries to
                // delete that file.
                _removedConfigs.Add(configurationPath);

                string cname = Path.GetFileName(configurationPath);

                // Filters a copy and then refills _collection in place, keeping the same list
                // instance.
                List<string> collection = new List<string>(_collection);
                if (collection.Contains(cname)) {
                    // Drops every entry equal to the name, ignoring case.
                    List<string> collection2 =
                        collection.Where(p => !p.Equals(cname, StringComparison.InvariantCultureIgnoreCase)).ToList();
                    if (LoadedCalculationConfigCollection.ContainsKey(cname)) {
                        LoadedCalculationConfigCollection.Remove(cname);
                    }
                    _collection.Clear();
                    _collection.AddRange(collection2);
                }
            }
            catch (Exception e) {
                // Errors are logged and swallowed, and the path stays marked for Save.
                Log.Error($"{e.Message} <{configurationPath}>", e);
            }
        }

        [XmlIgnore]
        public Dictionary<string, CalculationConfiguration> LoadedCalculationConfigCollection
        {
            get {
                // Recreated lazily if the setter stored null.
                if (_loadedCalculationConfigCollection == null) {
                    _loadedCalculationConfigCollection = new Dictionary<string, CalculationConfiguration>();
                }
                return _loadedCalculationConfigCollection;
            }
            set => _loadedCalculationConfigCollection = value;
        }

        // Check for a loaded configuration by file name
        public bool ContainsSetting(string fileName)
        {
            // Looks up the bare file name only, using the dictionary's default case-sensitive
            // comparison.
            return LoadedCalculationConfigCollection != null && LoadedCalculationConfigCollection.ContainsKey(fileName);
        }

        public CalculationConfiguration this[string configurationPath]
        {
            get {
                // Accepts a full path or a bare name, and returns null instead of throwing when
                // nothing of that name is loaded.
                string cname = Path.GetFileName(configurationPath);
                if (!ContainsSetting(cname)) {
                    return null;
                }
                return LoadedCalculationConfigCollection[cname];
            }
        }

        /// <summary>
        /// List of pathes, maked for remove
        /// </summary>
        [XmlIgnore]
        public List<string> RemoveFromCollection
        {
            // Created lazily on first use, and after the setter stores null.
            get => _removeFromCollection ?? (_removeFromCollection = new List<string>());
            set => _removeFromCollection = value;
        }

        public void AddForRemove(string configurationPath)
        {
            // Comparison ignores case, so one path in different casing is recorded only once.
            if (!RemoveFromCollection.Contains(configurationPath,
                    StringComparer.OrdinalIgnoreCase)) {
                RemoveFromCollection.Add(configurationPath);
            }
        }

        public bool ContainsForRemove(string configurationPath)
        {
            return RemoveFromCollection.Contains(configurationPath,
                StringComparer.InvariantCultureIgnoreCase);
        }

        public void Sort()
        {
            if (_collection != null) {
                // Upper-casing both names makes the order ignore case. _sortDict is passed to
                // NaturalCompare for every comparison.
                _collection.Sort((x, y) => StringUtils.NaturalCompare(x.ToUpper(), y.ToUpper(), _sortDict));
            }
        }

        public static void RaisePaletteConfigurationChanged()
        {
            PaletteConfigurationChanged?.Invoke(null, EventArgs.Empty);
        }

        [XmlIgnore]
        public bool IsLoaded { get; set; }

        [XmlIgnore]
        public bool HasErrors => false;

        public bool HasChanges()
        {
            // Goes through the overloaded !=, so only the name sets are compared, and a null
            // _saveCopy counts as a change. Pending removals count as changes even when the names
            // match.
            if (this != _saveCopy)
                return true;
            if (_removedConfigs != null && _removedConfigs.Count > 0)
                return true;
            if (_removeFromCollection != null && _removeFromCollection.Count > 0)
                return true;
            return false;
        }

        public void MakeSaveCopy()
        {
            // Snapshot used later by HasChanges and RevertChanges.
            SaveCopy = Clone(true);
        }

        public bool IsValid()
        {
            return true;
        }

        public CalculationConfigurationCollection Clone(bool makeSaveCopy = false)
        {
            // Sets IsCloning on both this instance and the copy for the duration, so IsBaseAction
            // reports true on each; both flags are reset below.
            CalculationConfigurationCollection dst = new CalculationConfigurationCollection {IsCloning = IsCloning = true};
            dst.AssignFrom(this, makeSaveCopy);
            // The copy always gets the current version, whatever the source held.
            dst.SettingsVersion = ActualSettingsVersion;
            dst.IsCloning = IsCloning = false;
            return dst;
        }

        public void AssignFrom(CalculationConfigurationCollection src, bool makeSaveCopy = false)
        {
            // Copies only the names and SettingsVersion. Loaded configurations, removal marks and
            // the snapshot are left unchanged.
            if (src._collection != null) {
                _collection.Clear();
                foreach (string path in src._collection) {
                    _collection.Add(path.StringCopy());
                }
            }
            SettingsVersion = src.SettingsVersion;
        }

        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            // Saves only when HasChanges reports a difference and returns that result.
            // prjOptionsChanges stays false, so prjDbChanges keeps its incoming value.
            bool myChanges = HasChanges();
            bool prjOptionsChanges = false;
            if (myChanges) {
                Save();
            }
            prjDbChanges = prjDbChanges || prjOptionsChanges;
            return myChanges;
        }

        public void RevertChanges()
        {
            // Pending removals are cleared first, so a later Save does not delete files after a
            // revert.
            _removedConfigs.Clear();
            RemoveFromCollection.Clear();
            if (SaveCopy != null) {
                AssignFrom(SaveCopy, false);
            }
            else {
                // With no snapshot, the list falls back to empty.
                AssignFrom(CreateDefaultCalculationConfigurationCollection(), false);
            }
        }

        public override bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles, bool forDownload = false)
        {
            bool success = false;
            // With an empty list, additionalSettingFiles is left untouched and the result is
            // false. Otherwise it is replaced with one full path per name under the settings
            // folder.
            if (_collection != null && _collection.Count > 0) {
                additionalSettingFiles = new List<string>();
                foreach (string s in _collection) {
                    string path = Path.Combine(ProjectCalculationsSettingsFolder, s);
                    additionalSettingFiles.Add(path);
                }
                success = true;
            }
            return success;
        }

        // Comparision
        public bool Compare(CalculationConfigurationCollection second)
        {
            // Flag read by IsBaseAction; the finally block resets it on every return path.
            IsComparing = true;
            try {
                // The cast to object keeps the null test from entering the overloaded ==.
                if ((object)second == null) {
                    return false;
                }
                // Order-independent: the counts must match and each name here must be found in the
                // other list, case-sensitively, so [A,B] equals [B,A]. Exactly one side being null
                // counts as different.
                if (_collection != null && second._collection != null) {
                    if (_collection.Count != second._collection.Count)
                        return false;
                    foreach (string path in _collection) {
                        if (!second._collection.Contains(path)) {
                            return false;
                        }
                    }
                }
                else if ((_collection == null && second._collection != null) ||
                         (_collection != null && second._collection == null)) {
                    return false;
                }
                return true;
            }
            finally {
                IsComparing = false;
            }
        }

        /// <summary>
        /// Hides object.Equals(object, object) for this class. Two nulls are equal, and a non-null
        /// argument of another type throws InvalidCastException at the cast.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null)
                return true;
            if (first == null || second == null)
                return false;
            return ((CalculationConfigurationCollection)first).Compare((CalculationConfigurationCollection)second);
        }

        /// <summary>
        /// Unlike the static overload, an argument of another type gives false instead of throwing.
        /// </summary>
        public override bool Equals(object second)
        {
            if (second == null)
                return false;
            return second is CalculationConfigurationCollection && 
                   Compare((CalculationConfigurationCollection)second);
        }

        /// <summary>
        /// Both operators cast to object, so the static Equals does the null checks without
        /// re-entering these operators.
        /// </summary>
        public static bool operator ==(CalculationConfigurationCollection first, CalculationConfigurationCollection second)
        {
            return Equals((object)first, (object)second);
        }

        public static bool operator !=(CalculationConfigurationCollection first, CalculationConfigurationCollection second)
        {
            return !Equals((object)first, (object)second);
        }

        public override int GetHashCode()
        {
            // Folds the names in list order as num = (num * 3) ^ hash, starting at 7, so an empty
            // or null list hashes to 7.
            int num = 7;
            if (_collection != null) {
                foreach (string str in _collection) {
                    num = num * 3 ^ (str != null ? str.GetHashCode() : 0);
                }
            }
            return num;
        }

        [XmlIgnore]
        public CalculationConfigurationCollection SaveCopy
        {
            get => _saveCopy;
            set => _saveCopy = value;
        }

        [XmlIgnore]
        public static string ProjectFolderPath { get; set; }

        [XmlIgnore]
        public static string ProjectCalculationsSettingsFolder
        {
            get {
                // A path set on ProjectFolderPath takes precedence over the current plant
                // project's folder; with neither, the relative folder is returned.
                string prjPath = string.IsNullOrEmpty(ProjectFolderPath)
                    ? FenroNor.AcPlant.Project.PlantProject_.ProjectFolderPath
                    : ProjectFolderPath;
                return string.IsNullOrEmpty(prjPath) ? CalculationConfigurationCollectionFolder : 
                               Path.Combine(prjPath, CalculationConfigurationCollectionFolder);
            }
        }

        [XmlIgnore]
        public static string FileName
        {
            get {
                try {
                    // Recomputed on every read and stored in the shared _fileName, so a value set
                    // through either setter lasts only until the next read. Any exception while
                    // building the path yields null.
                    _fileName = Path.Combine(ProjectCalculationsSettingsFolder, CalculationConfigurationCollectionFile);
                }
                catch (Exception ) {
                    return null;
                }
                return _fileName;
            }
            internal set => _fileName = value;
        }

        [XmlIgnore]
        public string InternalFileName
        {
            get => FileName;
            set => _fileName = value;
        }

        [XmlIgnore]
        public bool IsBaseAction => IsComparing || IsLoading || IsCloning;
        [XmlIgnore]
        public bool IsComparing { get; set; }
        [XmlIgnore]
        public static bool IsLoading { get; set; }
        [XmlIgnore]
        internal bool IsCloning { get; set; }

        private CalculationConfigurationCollection CreateDefaultCalculationConfigurationCollection()
        {
            return new CalculationConfigurationCollection();
        }


        public CalculationConfigurationCollection Load()
        {
            CalculationConfigurationCollection ccc = null;
            try {
                // The static flag stays set for the whole load, including the save of a new
                // default file.
                IsLoading = true;
                try {
                    string path = FileName;
                    if (FileExists(path)) {
                        // Deserializes a new instance rather than filling this one, then sorts it
                        // and marks it loaded.
                        ccc = FromXmlFile<CalculationConfigurationCollection>(path, false);
                        ccc.Sort();
                        ccc.IsLoaded = true;
                    }
                    else {
                        // Missing file: starts with an empty list and force-saves it only when
                        // ProjectZipIsReadable reports true. Otherwise IsLoaded stays false.
                        ccc = CreateDefaultCalculationConfigurationCollection();
                        if (ProjectZipIsReadable()) {
                            ccc.Save(true);
                            ccc.IsLoaded = true;
                        }
                    }
                }
                catch (Exception e) {
                    // Errors are logged, not thrown, so ccc can still be null here.
                    Log.Error("[Load] - ex", e);
                }

                if (ccc != null) {
                    ccc.SettingsVersion = ActualSettingsVersion;
                    ccc?.MakeSaveCopy();
                }

                // Instance is replaced even with null, and then the next read of Instance creates
                // an empty collection.
                Instance = ccc;
                return ccc;
            }
            finally {
                IsLoading = false;
            }
        }

        private bool ReadyForSave(bool forceSave = false)
        {
            bool result = false;
            // Pending removals make a save necessary even when HasChanges would report none.
            if (_removedConfigs != null && _removedConfigs.Count > 0) {
                result = true;
            }
            else if (_removeFromCollection != null && _removeFromCollection.Count > 0) {
                result = true;
            }
            else if (forceSave || HasChanges()) {
                result = true;
            }

            return result;
        }

        public void Save(bool forceSave = false)
        {
            if (ReadyForSave(forceSave)) {
                try {
                    // Merges the marks left by Remove into RemoveFromCollection, skipping paths
                    // already there regardless of case.
                    if (_removedConfigs.Count > 0) {
                        foreach (string path in _removedConfigs) {
                            if (!ContainsForRemove(path)) {
                                RemoveFromCollection.Add(path);
                            }
                        }
                    }
                    if (RemoveFromCollection.Count > 0) {
                        foreach (string path in RemoveFromCollection) {
                            // Remove adds the path back to _removedConfigs, which is why that set
                            // is cleared after the loop. Only files that FileExists finds are
                            // removed from the project zip.
                            Remove(path);
                            if (FileExists(path))
                            {
                                RemoveFileFromZip(path);
                            }
                        }
                        RemoveFromCollection.Clear();
                    }
                    _removedConfigs.Clear();
                    SettingsVersion = ActualSettingsVersion;
                    // Writes the remaining names with the current version to the file named by
                    // FileName.
                    ToXmlFile(this, FileName);
                }
                catch (Exception e) {
                    Log.Error("[Save] - ex", e);
                    // Rethrows after logging, and _saveCopy is then not refreshed.
                    throw;
                }
                // Snapshot after a successful write, so HasChanges reports false until the next
                // edit or pending removal.
                _saveCopy = Clone();
            }
        }

        public override string ToString()
        {
            // Shows the number of names, or 0 when the list is null.
            return ($"{base.ToString()}: <{(_collection?.Count ?? 0)}>");
        }
    }
}
