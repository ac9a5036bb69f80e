using FenroNor.AcPlant;
using FenroNor.AcPlant.Project;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig.Configs.SelectionListSettings;
using FenroNor.PlantProjectConfig.Configs.SelectionListSettings.V1;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using Autodesk.ProcessPower.ProjectManager;
using DocumentFormat.OpenXml.Bibliography;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.SelectionListSettings
{
    /// <summary>
    /// This stores the selection list import settings.
    /// </summary>
    [XmlRoot("SelectionListSettingsCollection")]
    public class SelectionListSettingsCollection : ConfigsBase
    {
        #region Fields

        /// <summary>
        /// Scratch cache that StringUtils.NaturalCompare uses during Sort. It lives as long as the
        /// instance and is never cleared here.
        /// </summary>
        private Dictionary<string, string[]> _sortDict = new Dictionary<string, string[]>();
        /// <summary>
        /// The file name for storage
        /// </summary>
        public const string SelectionListSettingsCollectionnFile = "SelectionListSettings.Collection.xml";

        public static event EventHandler PaletteConfigurationChanged;
        public const string SelectionListSettingsCollectionFolder = "ACPlantTools\\PlantExpressTools\\SelectionLists";

        public static readonly Guid _settingsId = new Guid("619c5efc-2985-468a-a717-bb0f9b500bc7");

        private static SelectionListSettingsCollection _instance;
        private static string _fileName;
        public const int ActualSettingsVersion = 1;
        private SelectionListSettingsCollection _saveCopy;

        private static bool _isLoading;
        private bool _isCloning;
        private bool _isComparing;
        private Dictionary<string, SelectionListImportSettings> _loadedSelectionListImportSettings;
        private readonly List<string> _collection;
        private Dictionary<string, string> _loadedSelectionListImportErrors;
        #endregion Fields

        #region Constructors

        /// <summary>
        /// FileName is static and read while the base constructor runs, so it uses whichever
        /// project folder is current at that moment.
        /// </summary>
        public SelectionListSettingsCollection() : base(_settingsId, FileName, ActualSettingsVersion)
        {
            _collection = new List<string>();
            _loadedSelectionListImportSettings = new Dictionary<string, SelectionListImportSettings>();
        }
        #endregion Constructors

        private static log4net.ILog Log => FenroNor.PlantToolLogger.LogHelper.Log();

        #region Internal collection

        [XmlIgnore]
        public static SelectionListSettingsCollection Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SelectionListSettingsCollection();
                }
                return _instance;
            }
            internal set => _instance = value;
        }
        public List<string> Collection
        {
            get
            {
                // Both branches return the same list, so IsBaseAction makes no difference to this
                // getter yet.
                if (IsBaseAction)
                {   //Call comes from Compare, ApplyChanges etc., Hole Basisinformation. original
                    return _collection;
                }
                else
                {
                    return _collection;
                }
            }
        }

        /// <summary>
        /// Adds a configuration to the collection.
        /// A configuration is identified by its file name only. The caller must handle the correct folder.
        /// If the configuration is already contained, nothing happens.
        /// </summary>
        /// <param name="configurationPath">Name of the configuration file to add. Either with path or only file name is allowed.</param>
        public void Add(string configurationPath)
        {
            // Entries are file names only, so two paths ending in the same file name count as one
            // entry.
            string name = Path.GetFileName(configurationPath);
            // This check is case-sensitive, while Remove matches regardless of case.
            if (_collection.Contains(name))
            {
                return;
            }
            _collection.Add(name);
            // Sorts after every add so the list stays in natural order whether it was built by Add
            // or by loading.
            Sort();
            if (!LoadedSelectionListImportSettings.ContainsKey(name))
            {
                // The file is loaded at once when added; a failed load leaves the name in the list
                // with no loaded settings.
                var plt = SelectionListImportSettings.Load(name, true);
                if (plt != null)
                {
                    LoadedSelectionListImportSettings[name] = plt;
                }
            }
        }

        /// <summary>
        /// Removes a config
        /// </summary>
        /// <param name="configurationPath">The config to be removed</param>
        public void Remove(string configurationPath)
        {
            string name = Path.GetFileName(configurationPath);
            List<string> collection = _collection;     // avoid excessive access to collection getter
            if (!collection.Contains(name))
            {
                return;
            }
            // The zip entry is removed before the list entry, using the path as the caller gave
            // it.
            RemoveFileFromZip(configurationPath);
            // remove items also case insensitive
            collection.RemoveAll(item => item.Equals(name, StringComparison.CurrentCultureIgnoreCase));
            if (LoadedSelectionListImportSettings.ContainsKey(name))
            {
                LoadedSelectionListImportSettings.Remove(name);
            }
        }

        #endregion Internal collection

        /// <summary>
        /// Loaded settings are rebuilt from the file names on every Load.
        /// </summary>
        [XmlIgnore] // Muss nicht mit dem SLC exportiert werden, da bei Import eh platt gemacht wird.
        public Dictionary<string, SelectionListImportSettings> LoadedSelectionListImportSettings
        {
            get
            {
                if (_loadedSelectionListImportSettings == null)
                {
                    _loadedSelectionListImportSettings = new Dictionary<string, SelectionListImportSettings>();
                }
                return _loadedSelectionListImportSettings;
            }
            set => _loadedSelectionListImportSettings = value;
        }

        /// <summary>
        /// Error information if some configurations could not be loaded.
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, string> LoadedSelectionListImportErrors
        {
            get
            {
                if (_loadedSelectionListImportErrors == null)
                {
                    _loadedSelectionListImportErrors = new Dictionary<string, string>();
                }
                return _loadedSelectionListImportErrors;
            }
            set
            {
                _loadedSelectionListImportErrors = value;
            }
        }

        public bool ContainsSetting(string name)
        {
            if (LoadedSelectionListImportSettings != null && LoadedSelectionListImportSettings.ContainsKey(name))
            {
                return true;
            }
            return false;
        }

        public SelectionListImportSettings this[string name]
        {
            get
            {
                if (ContainsSetting(name))
                {
                    return LoadedSelectionListImportSettings[name];
                }
                return null;
            }
        }

        /// <summary>
        /// Sortiert die Einträge aufsteigend nach dem Aktionsnamen der SLI
        /// </summary>
        public void Sort()
        {
            if (_collection != null)
            {
                // Compares upper-cased names in natural order, e.g. "Pipe2" comes before "Pipe10"
                // and case is ignored.
                _collection.Sort((x, y) => StringUtils.NaturalCompare(x.ToUpper(), y.ToUpper(), _sortDict));
            }
        }

        /// <summary>
        /// Raises the <see cref="PaletteConfigurationChanged"/> event.
        /// </summary>
        public static void RaisePaletteConfigurationChanged()
        {
            PaletteConfigurationChanged?.Invoke(null, EventArgs.Empty);
        }

        #region Status Attributes

        [XmlIgnore]
        public bool IsLoaded { get; set; }

        [XmlIgnore]
        public bool HasErrors => false;


        #endregion Status Attributes

        #region Public Methods

        /// <summary>
        /// Comparison to a saved copy of this instance.
        /// </summary>
        /// <returns><value>True</value> if there are changes</returns>
        public bool HasChanges()
        {
            // Uses the overloaded !=, so with no save copy yet this always reports changes.
            return this != _saveCopy;
        }

        /// <summary>
        /// Tests whether this instance is valid.
        /// </summary>
        /// <returns></returns>
        public bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// Creates a copy of this instance.
        /// </summary>
        /// <param name="makeSaveCopy"></param>
        public SelectionListSettingsCollection Clone(bool makeSaveCopy = false)
        {
            SelectionListSettingsCollection clone = new SelectionListSettingsCollection
            {
                IsCloning = (IsCloning = true)
            };
            // Only the file name list and the version are copied; loaded settings and errors stay
            // empty in the clone.
            clone.AssignFrom(this, makeSaveCopy);
            clone.SettingsVersion = ActualSettingsVersion;

            clone.IsCloning = (IsCloning = false);
            return clone;
        }

        /// <summary>
        /// Only a save copy is required, because a SelectionListImportSettings does not have
        /// access to the current PlantProject_ and cannot test if is in use in styles or
        /// custom lists. Therefore it depends on the value of the
        /// SelectionListSettingsCollection.HasChanges() method to determine if
        /// it still is in use.
        /// </summary>
        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }

        /// <summary>
        /// Assigns all properties of <paramref name="src"/> to this instance.  
        /// </summary>
        /// <param name="src">Source instance.</param>
        /// <param name="makeSaveCopy"></param>
        public void AssignFrom(SelectionListSettingsCollection src, bool makeSaveCopy = false)
        {
            // A null source list leaves this list as it was instead of clearing it.
            if (src._collection != null)
            {
                _collection.Clear();
                foreach (string item in src._collection)
                {   // liste bzw. config datei (items sind keine loaded configs, nur ein string-objekt)
                    // in der settings-manager ansicht._collection<string> wird beim add() die configdatei hinzugefügt
                    _collection.Add(item.StringCopy());
                }
            }

            SettingsVersion = src.SettingsVersion;   // use source version, because this is the actual structure version

        }

        /// <summary>
        /// Apply changes to the in memory config (will NOT be saved to the database).
        /// </summary>
        /// <param name="prj">An opened project.</param>
        /// <param name="isLastPrj">Parameter is not used with this <see cref="IProjectConfigurable"/>.</param>
        /// <param name="prjDbChanges">Does not change.</param>
        /// <param name="valueSave"> Does not change.</param>
        /// <returns><value>true</value> if there were any changes. In this case the caller <see cref="ProjectConfig.ApplyChanges(Project, bool)"/>
        /// will know that he must also save the intermediate and/or project database</returns>
        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            bool hasChanges = HasChanges();
            bool prjDbChangesLoc = false;
            if (hasChanges)
            {
                Save();
            }
            prjDbChanges |= prjDbChangesLoc;
            return hasChanges;
        }

        /// <summary>
        /// Reverts using the current save copy - use on reset of interactive configuration.
        /// If no saved copy exists then reverts to default settings.
        /// </summary>
        public void RevertChanges()
        {
            // Restores only the file name list; entries in LoadedSelectionListImportSettings for
            // removed names stay until the next Load.
            if (SaveCopy != null)
            {
                AssignFrom(SaveCopy);
            }
            else
            {
                AssignFrom(CreateDefaultSelectionListSettingsCollection());
            }
        }

        #endregion Public Methods

        #region Settings & Save()

        public override bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles, bool forDownload = false)
        {
            bool isAdded = false;
            if (_collection != null && _collection.Count > 0)
            {
                // Replaces the caller's list with a new one instead of adding to it; an empty
                // collection leaves the list as it was and returns false.
                additionalSettingFiles = new List<string>();
                foreach (string file in _collection)
                {
                    string fn = Path.Combine(ProjectSelectionListSettingsFolder, file);
                    additionalSettingFiles.Add(fn);
                }
                isAdded = true;
            }
            return isAdded;
        }
        /// <summary>
        /// Compare instance for equality.
        /// </summary>
        /// <param name="second"></param>
        /// <returns></returns>
        public bool Compare(SelectionListSettingsCollection second)
        {
            IsComparing = true;
            try
            {
                if (second == null)
                {
                    return false;
                }
                if (_collection != null && second._collection != null)
                {
                    // Same count and every item present, case-sensitive. Order is ignored, but
                    // with duplicates, e.g. [a,a] against [a,b], this can miss a difference.
                    if (_collection.Count != second._collection.Count)
                    {
                        return false;
                    }
                    foreach (string item in _collection)
                    {
                        if (!second._collection.Contains(item))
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
                // If all properties are the same, then true
                return true;
            }
            finally
            {
                IsComparing = false;
            }
        }

        public static new bool Equals(object first, object second)
        {
            if (first == null && second == null) { return true; }
            if (first == null) { return false; }
            if (second == null) { return false; }
            return ((SelectionListSettingsCollection)first).Compare((SelectionListSettingsCollection)second);
        }
        public override bool Equals(object second)
        {
            if (second == null) { return false; }
            return (second is SelectionListSettingsCollection) && Compare((SelectionListSettingsCollection)second);
        }

        public static bool operator ==(SelectionListSettingsCollection first, SelectionListSettingsCollection second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(SelectionListSettingsCollection first, SelectionListSettingsCollection second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// The hash depends on order while Compare does not, so equal collections in different
        /// order can hash differently.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = 7;
            if (_collection == null)
            {
                return hashCode;
            }
            foreach (var item in _collection)
            {
                hashCode = (hashCode * 3) ^ (item != null ? item.GetHashCode() : 0);
            }
            return hashCode;
        }

        [XmlIgnore]
        public SelectionListSettingsCollection SaveCopy { get => _saveCopy; set => _saveCopy = value; }

        [XmlIgnore]
        public static string ProjectFolderPath { get; set; }

        [XmlIgnore]
        public static string ProjectSelectionListSettingsFolder
        {
            get
            {
                // A static ProjectFolderPath that has been set wins over the current project, so
                // files can be placed in another project's folder.
                string projectFolderPath = string.IsNullOrEmpty(ProjectFolderPath) ? PlantProject_.ProjectFolderPath : ProjectFolderPath;

                if (String.IsNullOrEmpty(projectFolderPath))
                {
                    return SelectionListSettingsCollectionFolder;
                }
                return Path.Combine(projectFolderPath, SelectionListSettingsCollectionFolder);
            }
        }

        [XmlIgnore]
        public static string FileName
        {
            get
            {
                try
                {
                    // Rebuilt on every read, so a value set through the setter is replaced the
                    // next time the property is read.
                    _fileName = Path.Combine(ProjectSelectionListSettingsFolder, SelectionListSettingsCollectionnFile);
                }
                catch (Exception)
                {
                    return null;
                }
                return _fileName;
            }
            internal set => _fileName = value;
        }

        [XmlIgnore]
        public string InternalFileName { get => FileName; set => _fileName = value; }

        [XmlIgnore]
        public bool IsBaseAction => IsComparing || IsLoading || IsCloning;

        /// <summary>
        /// Wird nur zur Steuerung des Vergleichens benötigt.
        /// </summary>
        [XmlIgnore]
        public bool IsComparing { get => _isComparing; set => _isComparing = value; }

        /// <summary>
        /// Wird nur zur Steuerung des Ladens benötigt.
        /// Nicht nur sicherstellen dass wir kein SaveCopy überschreiben sondern auch um in _getters_ zu prüfen
        /// ob diese wegen Laden aufgerufen werden.
        /// </summary>
        [XmlIgnore]
        public static bool IsLoading { get => _isLoading; set => _isLoading = value; }

        /// <summary>
        /// Wird nur zur Steuerung des Klonenss benötigt.
        /// </summary>
        [XmlIgnore]
        internal bool IsCloning { get => _isCloning; set => _isCloning = value; }

        #endregion Settings & Save()

        #region Load()
        private SelectionListSettingsCollection CreateDefaultSelectionListSettingsCollection()
        {
            return new SelectionListSettingsCollection();
        }

        public SelectionListSettingsCollection Load()
        {
            SelectionListSettingsCollection loaded = null;

            try
            {
                IsLoading = true;

                try
                {
                    string path = FileName;

                    // Clears the loaded settings of the instance Load is called on, while the
                    // reloaded settings go into the new instance.
                    LoadedSelectionListImportSettings?.Clear();

                    if (FileExists(path))
                    {
                        loaded = this.FromXmlFile<SelectionListSettingsCollection>(path);
                        // The list is sorted before loading, so a file saved with an unsorted list
                        // is still in natural order afterwards.
                        loaded.Sort();

                        foreach (var slName in loaded.Collection)
                        {
                            if (!loaded.LoadedSelectionListImportSettings.ContainsKey(slName))
                            {
                                try
                                {
                                    var plt = SelectionListImportSettings.Load(slName, true);
                                    if (plt != null)
                                    {
                                        loaded.LoadedSelectionListImportSettings[slName] = plt;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // A file that fails to load is logged and skipped; the other
                                    // files still load and the name stays in the list.
                                    Log.Error($"Failed to load selection list <{slName}>: " + ex.Message, ex);
                                }
                            }
                        }
                    }
                    else
                    {
                        loaded = CreateDefaultSelectionListSettingsCollection();
                        // A new default collection file is written only when the project zip can
                        // be read; without it the default stays in memory.
                        if (ProjectZipIsReadable())
                        {
                            loaded.Save(true); // für SelectionListSettingsCollection wird der Wert auf true von _intern auf true forciert, da eine neue Datei angelegt werden muss.
                            loaded.IsLoaded = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // All load errors are logged and then dropped; loaded may still be null and is
                    // then stored as the instance.
                    Log.Error("[Load] - ex", ex);
                }
                if (loaded != null)
                {
                    // After loading set the actual settings version
                    loaded.SettingsVersion = ActualSettingsVersion;
                    loaded.IsLoaded = true;
                    loaded?.MakeSaveCopy();
                }
                // Load replaces the shared Instance, with null when both loading and creating a
                // default failed.
                _instance = loaded;
                return loaded;
            }
            finally
            {
                IsLoading = false;
            }
        }
        #endregion Load()

        #region Save()

        /// <summary>
        /// Prüft ob die Methode zum Speichern (Save) durchlaufen werden kann.
        /// </summary>
        /// <param name="forceSave"></param>
        /// <returns><value>true</value> when the save can proceede because there were changes or
        /// save is forced.
        /// </returns>
        private bool ReadyForSave(bool forceSave = false)
        {
            // Compares with the save copy; a forced save writes even when nothing changed, as
            // needed when the file is first created.
            if (!forceSave && !HasChanges())
            {
                return false;
            }
            return true;
        }
        public void Save(bool forceSave =false)
        {
            if (ReadyForSave(forceSave))
            {
                try
                {
                    SettingsVersion = ActualSettingsVersion;
                    this.ToXmlFile<SelectionListSettingsCollection>(this, FileName);
                }
                catch (Exception ex)
                {
                    Log.Error("[Save] - ex", ex);
                    throw;
                }

                // to avoid double invocations within the same save operation
                _saveCopy = Clone();
            }
        }
        #endregion Save()
        public override string ToString()
        {
            return $"{base.ToString()}: <{_collection?.Count ?? 0}>";
        }

        /// <summary>
        /// Führt ausgewählte SL-Änderungskonfigurationen aus.
        /// </summary>
        /// <returns></returns>
        public string BatchImport()
        {
            // -1 means no list was processed, 0 means lists were processed but none imported, a
            // higher value is the number of imports. The result text below depends on these
            // values.
            int cntImported = -1;
            string result = string.Empty;

            // The list comes from the SettingsManager collection, but loaded settings are looked
            // up in this instance's dictionary.
            SelectionListSettingsCollection selectionListSettingsCollection = SettingsManager.Instance.SelectionListSettingsCollection;
            if (selectionListSettingsCollection != null && selectionListSettingsCollection._collection.Count > 0)
            {
                bool isOpenedDirectly = false;
                try
                {
                    // If checkout fails nothing is imported, the count stays -1 and the result
                    // reports no files.
                    if (SelectionListImporter.CheckOutProject())
                    {
                        isOpenedDirectly = true;
                        foreach (string item in selectionListSettingsCollection._collection)
                        {
                            // Moves from -1 to 0 on the first entry, so an inactive or unloadable
                            // list still counts as processed.
                            if (cntImported < 0) cntImported++;
                            SelectionListImportSettings importSettings = null;

                            if (LoadedSelectionListImportSettings.ContainsKey(item))
                            {
                                importSettings = LoadedSelectionListImportSettings[item];
                            }
                            else
                            {
                                importSettings = SelectionListImportSettings.Load(item, true);
                                // A failed load also stores null here, so ContainsKey is true next
                                // time and the file is not loaded again.
                                LoadedSelectionListImportSettings[item] = importSettings;
                            }
                            if (importSettings != null && importSettings.IsActive)
                            {
                                try
                                {
                                    List<SLValue> slvalues = importSettings.Settings.GetSLValues();
                                    SelectionListImporter.Import(importSettings.PrjPart, slvalues, importSettings.SlName, importSettings.ImportMode);
                                    cntImported++;
                                }
                                catch (Exception fe)
                                {
                                    string errStr = String.Format(PlantToolsResources.ImportResult_Error,
                                                                   importSettings.SlName,
                                                                   fe.Message);
                                    // The user chooses whether to go on with the next list or stop
                                    // the batch; lists imported so far stay imported in either
                                    // case.
                                    if (GenericDialog.ShowYNQuestion(549,
                                                                     errStr) == DialogResult.Yes)
                                    {
                                        continue;
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                finally
                {
                    // Checks the project back in only if this method checked it out, also after an
                    // exception or when the user stops.
                    if (isOpenedDirectly)
                    {
                        SelectionListImporter.CheckInProject();
                    }
                }
            }

            if (cntImported == 0)
            {
                result = PlantToolsResources.ImportResult_NoActiveFiles;
            }
            else if (cntImported == -1)
            {
                result = PlantToolsResources.ImportResult_NoFiles;
            }
            else
            {
                result = string.Format(PlantToolsResources.ImportResult_Success, cntImported);
            }
            return result;
        }
    }
}
