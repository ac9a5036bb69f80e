using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using FenroNor.PlantToolLogger;
using log4net;
using System.IO;
using FenroNor.AcPlant.Project;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.PlantLinkConfig
{
    /// <summary>
    /// Collection for link configurations.
    /// </summary>
    [XmlRoot("LinkConfigurationCollection")]
    public class LinkConfigurationCollection : ConfigsBase
    {
        #region Fileds

        /// <summary> The last saved version</summary>
        private LinkConfigurationCollection _saveCopy;

        /// <summary> The single instance of the link configuration collection.</summary>
        private static LinkConfigurationCollection _instance;

        /// <summary>Name of the LinkConfigurationCollection xml file.</summary>
        public const string LinkConfigCollectionFile = "LinkConfiguration.Collection.xml";

        /// <summary>The Folder to Save the Configurations</summary>
        public const string LinkConfigurationCollectionFolder = @"ACPlantTools\PlantLink\LinkConfigurations";

        /// <summary>The ActualSettingsVersion of the LinkConfigurationCollection file structure</summary>
        public const int ActualSettingsVersion = 1;

        /// <summary>Filename</summary>
        private static string _fileName;

        /// <summary>Collection order => file name to configurations Key => file name</summary>
        private readonly List<string> _collection;

        /// <summary>Collection of loaded LinkConfigurations with file names as key</summary>
        private Dictionary<string, LinkConfiguration> _loadedLinkConfigCollection;

        /// <summary>The _removeFromCollection</summary>
        private List<string> _removeFromCollection;

        /// <summary>Logger</summary>
        private static ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }

        #endregion Fileds

        #region Events

        /// <summary>
        /// Event for changes in list of link configurations
        /// </summary>
        public static event EventHandler PaletteConfigurationChanged;

        #endregion

        #region LifeCycle

        #region Constants

        /// <summary>
        /// Gets a instance of the _settingsId.
        /// </summary>
        public static readonly Guid _settingsId = new Guid("eb0b1c99-d4c8-4736-92cf-82d4d26f4588");

        #endregion Constants

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LinkConfigurationCollection" /> class.
        /// </summary>
        public LinkConfigurationCollection()
            : base(_settingsId, FileName, ActualSettingsVersion)
        {
            // Runs before the base constructor body only; the base already received FileName,
            // which is evaluated from the project folder at construction time.
            _collection = new List<string>();
            LoadedLinkConfigCollection = new Dictionary<string, LinkConfiguration>();
        }

        #endregion Constructors

        #endregion LifeCycle

        #region Properties

        /// <summary>
        /// Gets or sets the instance.
        /// </summary>
        /// <value>The instance.</value>
        [XmlIgnore]
        public static LinkConfigurationCollection Instance
        {
            get
            {
                if (_instance == null)
                {
                    // Lazily creates an empty collection; Load replaces this instance with the
                    // loaded one, so callers reading Instance before Load get no entries.
                    _instance = new LinkConfigurationCollection();;  
                }
                return _instance;
            }
            internal set => _instance = value;
        }

        /// <summary>
        /// Gets the collection.
        /// </summary>
        /// <value>The collection.</value>
        public List<string> Collection
        {
            get
            {
                if (IsBaseAction)
                {
                    return _collection;
                }

                // Both branches return the same list, so the getter always hands out the live
                // backing list and callers can change it directly.
                return _collection != null && _collection.Count > 0 ? _collection : _collection;
            }
        }
                
        /// <summary>
        /// Use after Add, when removal is not complete
        /// </summary>
        [XmlIgnore]
        public List<string> RemovedConfigs { get; } = new List<string>();

        /// <summary>
        /// Dictionary of sorted file names and the corresponding configurations
        /// </summary>
        private Dictionary<string, string[]> _sortDict = new Dictionary<string, string[]>();

        #endregion Properties

        #region Methods

        #region Instance interface

        /// <summary>
        /// Add configuration to Collection
        /// </summary>
        /// <param name="configurationPath">configuration file path</param>
        /// <returns>Configuration file name</returns>
        public string Add(string configurationPath)
        {
            // Entries are keyed by file name only, so two paths with the same file name in
            // different folders share one entry.
            string fileName = Path.GetFileName(configurationPath);

            // Re-adding a path cancels any pending removal of that same path, so the next Save
            // does not drop it again.
            if (RemovedConfigs != null && RemovedConfigs.Contains(configurationPath))
            {
                RemovedConfigs.Remove(configurationPath);
            }

            if (_removeFromCollection != null &&
                _removeFromCollection.Contains(configurationPath))
            {
                _removeFromCollection.Remove(configurationPath);
            }

            if (!LoadedLinkConfigCollection.ContainsKey(fileName))
            {
                // The key is taken from the loaded configuration's own file name, which can differ
                // from the name in the given path; if loading returns null, the path's file name
                // is still listed.
                LinkConfiguration plantOdbcConfiguration = LinkConfiguration.Load(configurationPath, false);
                if (plantOdbcConfiguration != null)
                {
                    fileName = Path.GetFileName(plantOdbcConfiguration.SettingsFullFileName);
                    LoadedLinkConfigCollection[fileName] = plantOdbcConfiguration;
                }
            }

            // Duplicates are rejected with a case-sensitive match, while Remove matches
            // case-insensitively.
            if (_collection.Contains(fileName))
            {
                return fileName;
            }

            _collection.Add(fileName);
            // The list is kept in natural order after every insert, for example "Cfg2" before
            // "Cfg10".
            Sort();
            return fileName;
        }

        /// <summary>
        /// Remove configuration from Collection
        /// </summary>
        /// <param name="configurationPath">configuration file path</param>
        public void Remove(string configurationPath)
        {
            try
            {
                // The path is recorded as removed even when it is not listed, so HasChanges
                // reports true and the next Save processes it.
                RemovedConfigs.Add(configurationPath);
                string fileName = Path.GetFileName(configurationPath);

                // Works on a copy and then refills the backing list, so the list object itself is
                // kept for holders of a reference to it.
                List<string> clone = new List<string>(_collection);
                if (clone.Contains(fileName))
                {
                    List<string> newCollection =
                        clone.Where(p => !p.Equals(fileName, StringComparison.InvariantCultureIgnoreCase))
                            .ToList();

                    if (LoadedLinkConfigCollection.ContainsKey(fileName))
                    {
                        LoadedLinkConfigCollection.Remove(fileName);
                    }

                    _collection.Clear();
                    _collection.AddRange(newCollection);
                }
            }
            catch (Exception exc)
            {
                // Failures are logged, not thrown, so a removal that fails partway leaves the path
                // recorded in RemovedConfigs.
                Log.Error(exc.Message + " <" + configurationPath + ">", exc);
            }
        }

        /// <summary>
        /// Gets or sets the collection with the file names of loaded link configurations.
        /// Link configurations are loaded from the project folder.
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, LinkConfiguration> LoadedLinkConfigCollection
        {
            get
            {
                if (_loadedLinkConfigCollection == null)
                {
                    _loadedLinkConfigCollection = new Dictionary<string, LinkConfiguration>();
                }
                return _loadedLinkConfigCollection;
            }
            set => _loadedLinkConfigCollection = value;
        }

        /// <summary>
        /// Determines whether collection contain setting file with the specified fileName.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns><c>true</c> if [contains] [the specified source]; otherwise, <c>false</c>.</returns>
        public bool ContainsSetting(string fileName)
        {
            return LoadedLinkConfigCollection != null &&
                   LoadedLinkConfigCollection.ContainsKey(fileName);
        }

        /// <summary>
        /// Gets the link configuration setting file at the specified configurationPath.
        /// </summary>
        /// <param name="configurationPath">the link configuration setting file path.</param>
        public LinkConfiguration this[string configurationPath]
        {
            get
            {
                string fileName = Path.GetFileName(configurationPath);

                if (!ContainsSetting(fileName))
                {
                    return null;
                }

                return LoadedLinkConfigCollection[fileName];
            }
        }

        /// <summary>
        /// Call we the setting file should be removed from collection.
        /// </summary>
        [XmlIgnore]
        public List<string> RemoveFromCollection
        {
            get
            {
                if (_removeFromCollection == null)
                {
                    _removeFromCollection = new List<string>();
                }
                return _removeFromCollection;
            }
            set => _removeFromCollection = value;
        }

        /// <summary>
        /// Add setting file to be removed from collection.
        /// </summary>
        /// <param name="configurationPath"></param>
        public void AddForRemove(string configurationPath)
        {
            // Duplicate paths are ignored without regard to case.
            if (!RemoveFromCollection.Contains(configurationPath, StringComparer.OrdinalIgnoreCase))
            {
                RemoveFromCollection.Add(configurationPath);
            }
        }

        /// <summary>
        /// True if setting file should be removed.
        /// </summary>
        /// <param name="configurationPath"></param>
        /// <returns></returns>
        private bool ContainsForRemove(string configurationPath)
        {
            return RemoveFromCollection.Contains(configurationPath,
                StringComparer.InvariantCultureIgnoreCase);
        }

        public bool IsMarkedForRemove(string configurationPath)
        {
            // A path counts as marked while it waits either in RemoveFromCollection or in
            // RemovedConfigs, until the next Save clears both.
            return ContainsForRemove(configurationPath) || ContainsForRemoved(configurationPath);
        }

        private bool ContainsForRemoved(string configurationPath)
        {
            return RemovedConfigs.Contains(configurationPath,
                StringComparer.InvariantCultureIgnoreCase);
        }
        #endregion Instance interface

        #region Others

        /// <summary>
        /// Converts to string.
        /// </summary>
        /// <returns>string rep of class</returns>
        public override string ToString()
        {
            return $"{base.ToString()}: <{_collection?.Count ?? 0}>";
        }

        public void Sort()
        {
            if (_collection != null)
            {
                // Names are upper-cased first so the order ignores case; _sortDict is handed to
                // the natural compare on every call.
                _collection.Sort((x, y) => StringUtils.NaturalCompare(x.ToUpper(), y.ToUpper(), _sortDict));
            }
        }

        public static void RaisePaletteConfigurationChanged()
        {
            PaletteConfigurationChanged?.Invoke(null, EventArgs.Empty);
        }

        #endregion

        #region Instance interface (New: Save / Copy / IsValid / Compare)

        /// <summary>
        /// Gets or sets if the link configurations are loaded.
        /// </summary>
        /// <value><c>true</c> if loaded; otherwise, <c>false</c>.</value>
        [XmlIgnore]
        public bool IsLoaded { get; set; }

        [XmlIgnore]
        public bool HasErrors => false;

        /// <summary>
        /// Checks if this instance has changes.
        /// </summary>
        /// <returns><c>true</c> if instance has changes; otherwise, <c>false</c>.</returns>
        public bool HasChanges()
        {
            // Compare checks only the file name list, so removals still pending are tested
            // separately below.
            if (!Equals(this, _saveCopy))
            {
                return true;
            }

            if (RemovedConfigs != null && RemovedConfigs.Count > 0)
            {
                return true;
            }
            
            if (_removeFromCollection != null && _removeFromCollection.Count > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Makes the save copy of the instance.
        /// </summary>
        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }

        /// <summary>
        /// Determines whether this instance is valid otherwise.
        /// </summary>
        /// <returns></returns>
        public bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// Clones the specified instance.
        /// </summary>
        /// <param name="makeSaveCopy">if set to <c>true</c> [make save copy].</param>
        /// <returns>The new cloned instance.</returns>
        public LinkConfigurationCollection Clone(bool makeSaveCopy = false)
        {
            // Sets IsCloning on both this instance and the clone, so Collection returns the raw
            // list on both sides during the copy.
            LinkConfigurationCollection clone = new LinkConfigurationCollection
                                               {
                                                   IsCloning = (IsCloning = true)
                                               };
            // Only the file names and the settings version are copied; loaded configurations,
            // pending removals and the save copy are not carried over.
            clone.AssignFrom(this, makeSaveCopy);
            clone.SettingsVersion = ActualSettingsVersion;
            // Clears the flag on both objects again; if AssignFrom throws, both stay flagged as
            // cloning.
            clone.IsCloning = IsCloning = false;
            return clone;
        }

        /// <summary>
        /// Assigns the specified instance.
        /// </summary>
        /// <param name="src">The source (cloned).</param>
        /// <param name="makeSaveCopy">if set to <c>true</c> [make save copy].</param>
        public void AssignFrom(LinkConfigurationCollection src, bool makeSaveCopy = false)
        {
            if (src._collection != null)
            {
                _collection.Clear();

                // Copies each file name, so later edits to the source list do not show in this
                // one.
                foreach (string item in src._collection)
                {
                    _collection.Add(item.StringCopy());
                }
            }

            SettingsVersion = src.SettingsVersion;
        }

        /// <summary>
        /// Applies the changes to the specified project (Data).
        /// </summary>
        /// <param name="prj">The project.</param>
        /// <param name="isLastPrj">Ist last project?.</param>
        /// <param name="prjDbChanges">If Changes, must be saved too.</param>
        /// <returns>True, if changes applied otherwise false. </returns>
        public bool ApplyChanges(Autodesk.ProcessPower.ProjectManager.Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            bool configChanges = HasChanges();
            // Never set to true here, so prjDbChanges passes through unchanged.
            bool prjChanges = false;

            if (configChanges)
            {
                Save();
            }

            prjDbChanges = prjDbChanges || prjChanges;
            return configChanges;
        }

        /// <summary>
        /// Reverts the changes.
        /// </summary>
        public void RevertChanges()
        {
            RemovedConfigs.Clear();
            _removeFromCollection?.Clear();

            if (SaveCopy != null)
            {
                AssignFrom(SaveCopy);
                return;
            }

            // With no save copy, reverting empties the list, because a new collection has no
            // entries.
            AssignFrom(CreateDefaultlinkConfigurationCollection());
        }

        /// <summary>
        /// Gets the additional setting files (absolute path) for export with the Archive project task.
        /// Only setting files could be returned here.
        /// </summary>
        /// <param name="additionalSettingFiles">The additional setting files.</param>
        /// <param name="forDownload">Not used here.</param>
        /// <returns>True, if there are additional setting files, otherwise false.</returns>
        public override bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles, bool forDownload = false)
        {
            const bool resultOK = false;
            // Returns false and leaves the caller's list untouched when nothing is configured.
            if (_collection == null || _collection.Count <= 0)
            {
                return resultOK;
            }

            additionalSettingFiles = new List<string>();

            foreach (string fileName in _collection)
            {
                // Builds full paths under the project folder at the time of the call, not the
                // folder the files were loaded from.
                string additionalFile = Path.Combine(ProjectLinkConfigurationsFolder, fileName);
                additionalSettingFiles.Add(additionalFile);
            }

            return true;
        }

        /// <summary>
        /// Comparer
        /// </summary>
        /// <param name="second">second config</param>
        /// <returns>true means EQUAL</returns>
        public bool Compare(LinkConfigurationCollection second)
        {
            IsComparing = true;
            try
            {
                if (second == null)
                {
                    return false;
                }

                // Compares as sets: order is ignored but matching is case-sensitive, so ["A","B"]
                // equals ["B","A"].
                if (_collection != null && second._collection != null)
                {
                    if (_collection.Count != second._collection.Count)
                    {
                        return false;
                    }

                    foreach (string v1 in _collection)
                    {
                        bool contain = second._collection.Contains(v1);
                        if (!contain)
                        {
                            return false;
                        }
                    }
                }
                else if ((_collection == null && second._collection != null) ||
                         (_collection != null && second._collection == null))
                {
                    return false;
                }

                return true;
            }
            finally
            {
                IsComparing = false;
            }
        }

        /// <summary>
        /// Hides object.Equals; a non-null argument that is not a LinkConfigurationCollection
        /// throws an InvalidCastException instead of returning false.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null)
            {
                return true;
            }

            if (first == null)
            {
                return false;
            }

            if (second == null)
            {
                return false;
            }

            return ((LinkConfigurationCollection)first).Compare((LinkConfigurationCollection)second);
        }

        /// <summary>
        /// This does not look at the instance's own list being null; equal counts and members are
        /// enough.
        /// </summary>
        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }

            return second is LinkConfigurationCollection collection && Compare(collection);
        }

        public static bool operator ==(LinkConfigurationCollection first, LinkConfigurationCollection second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(LinkConfigurationCollection first, LinkConfigurationCollection second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            // Order-dependent hash, while Compare ignores order, so two equal collections with
            // different orders can hash differently.
            int hash = 7;
            if (_collection != null)
            {
                foreach (string value in _collection)
                {
                    hash = (hash * 3) ^ (value != null ? value.GetHashCode() : 0);
                }
            }

            return hash;
        }

        #endregion Instance interface (New: Save / Copy / IsValid / Compare)

        #region Static interface

        /// <summary>
        /// Gets or sets the SaveCopy of the Settings
        /// </summary>
        /// <value>The save copy.</value>
        [XmlIgnore]
        public LinkConfigurationCollection SaveCopy
        {
            get => _saveCopy;
            set => _saveCopy = value;
        }

        /// <summary>
        /// Gets or sets the project folder path.
        /// </summary>
        [XmlIgnore]
        public static string ProjectFolderPath { get; set; }

        /// <summary>
        ///  Gets the folder of the link configurations in the project.
        ///  It is used to get the FileName.
        /// </summary>
        [XmlIgnore]
        public static string ProjectLinkConfigurationsFolder
        {
            get
            {
                // A set ProjectFolderPath overrides the current plant project's folder.
                string projectFolderPath = string.IsNullOrEmpty(ProjectFolderPath)
                    ? PlantProject_.ProjectFolderPath
                    : ProjectFolderPath;

                if (string.IsNullOrEmpty(projectFolderPath))
                {
                    // Without any project folder this falls back to a relative path, which
                    // resolves against the process working folder.
                    return LinkConfigurationCollectionFolder;
                }

                return Path.Combine(projectFolderPath, LinkConfigurationCollectionFolder);
            }
        }

        /// <summary>
        /// Gets the file name.
        /// </summary>
        [XmlIgnore]
        public static string FileName
        {
            get
            {
                try
                {
                    // Recomputed and cached on every read, so a value set through the setter is
                    // overwritten on the next read.
                    _fileName = Path.Combine(ProjectLinkConfigurationsFolder, LinkConfigCollectionFile);
                }
                catch (Exception)
                {
                    return null;
                }

                return _fileName;
            }
            internal set => _fileName = value;
        }

        /// <summary>
        /// Gets or sets the filename.
        /// </summary>
        [XmlIgnore]
        public string InternalFileName
        {
            get => FileName;
            // Writes the shared static field, so it affects every instance, but the getter
            // recomputes the path and ignores it.
            set => _fileName = value;

        }

        /// <summary> 
        /// Gets a value indicating whether this action is a basic action.
        /// </summary>
        [XmlIgnore]
        public bool IsBaseAction => IsComparing || IsLoading || IsCloning;

        /// <summary>
        /// Gets a value indicating whether this instance is comparing.
        /// </summary>
        [XmlIgnore]
        public bool IsComparing { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is loading.
        /// </summary>
        [XmlIgnore]
        public static bool IsLoading { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is cloning
        /// </summary>
        [XmlIgnore]
        internal bool IsCloning { get; set; }

        /// <summary>
        /// Creates the default linkConfiguration collection.
        /// </summary>
        /// <returns>The default linkConfiguration collection.</returns>
        private static LinkConfigurationCollection CreateDefaultlinkConfigurationCollection()
        {
            return new LinkConfigurationCollection();
        }

        /// <summary>
        /// Loads the settings from default file and make save copy
        /// </summary>
        /// <returns>The result.</returns>
        public LinkConfigurationCollection Load()
        {
            LinkConfigurationCollection result = null;
            try
            {   
                // IsLoading is static, so every instance reports IsBaseAction while any Load is
                // running.
                IsLoading = true;

                try
                {
                    string fileName = FileName;

                    if (FileExists(fileName))
                    {
                        result = FromXmlFile<LinkConfigurationCollection>(fileName, false);
                        // If deserialization returns null, this line throws; the catch below logs
                        // the error and passes it on.
                        result.Sort();
                        result.IsLoaded = result != null;
                    }
                    else
                    {
                        result = CreateDefaultlinkConfigurationCollection();
                        // A missing file is created with an empty list only when the project
                        // archive can be read; otherwise the default stays unsaved and IsLoaded
                        // stays false.
                        if (ProjectZipIsReadable())
                        {
                            result.Save(true);
                            result.IsLoaded = true;
                        }
                    }
                }
                catch (Exception exc)
                {
                    Log.Error("[Load] - ex", exc);
                    // A file that exists but can't be read is passed on, not replaced by an empty
                    // list that a later save would write over it.
                    if (result == null)
                        throw;
                }

                if (result != null)
                {
                    result.SettingsVersion = ActualSettingsVersion;
                    // Takes the save copy after the version is set, so a freshly loaded collection
                    // reports no changes.
                    result?.MakeSaveCopy();
                }

                _instance = result;

                return result;
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Returns true, if we are ready to save.
        /// </summary>
        /// <param name="forceSave">Should we save in any case?</param>
        /// <returns>bool</returns>
        private bool ReadyForSave(bool forceSave = false)
        {
            // Pending removals force a save even when the file list equals the save copy.
            if (RemovedConfigs != null && RemovedConfigs.Count > 0)
            {
                return true;
            }
            
            if (_removeFromCollection != null && _removeFromCollection.Count > 0)
            {
                return true;
            }
            
            if (!forceSave && !HasChanges())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Saves the current settings to the default settings file.
        /// </summary>
        /// <param name="forceSave">Should we save in any case??</param>
        public void Save(bool forceSave = false)
        {
            if (!ReadyForSave(forceSave))
            {
                return;
            }
            try
            {
                if (RemovedConfigs.Count > 0)
                {
                    // Merges removed paths into RemoveFromCollection first, so a single loop below
                    // handles both lists.
                    foreach (string cfgPath in RemovedConfigs)
                    {
                        if (!ContainsForRemove(cfgPath))
                        {
                            RemoveFromCollection.Add(cfgPath);
                        }
                    }
                }

                if (RemoveFromCollection.Count > 0)
                {
                    foreach (string cfgPath in RemoveFromCollection)
                    {
                        // Remove adds the path to RemovedConfigs, which is cleared further down,
                        // after this loop has finished.
                        Remove(cfgPath);
                        if (!FileExists(cfgPath))
                        {
                            continue;
                        }

                        // The file is taken out of the project archive only when it still exists;
                        // a path that is already gone only leaves the list.
                        RemoveFileFromZip(cfgPath);                        
                    }

                    RemoveFromCollection.Clear();
                }

                RemovedConfigs.Clear();
                SettingsVersion = ActualSettingsVersion;
                ToXmlFile(this, FileName);
            }
            catch (Exception exc)
            {
                Log.Error("[Save] - ex", exc);
                // Rethrown after logging, so on failure the save copy is not refreshed and
                // HasChanges stays true.
                throw;
            }
            // Cloned only after the file is written, so the save copy matches what is on disk.
            _saveCopy = Clone();
        }
        #endregion Static interface

        #endregion Methods
    }
}
