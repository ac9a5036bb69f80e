using FenroNor.AcPlant;
using FenroNor.AcPlant.Project;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig.Configs.SelectionListSettings;
using FenroNor.PlantProjectConfig.Configs.SelectionListSettings.V1;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolsCommon;
using Autodesk.ProcessPower.ProjectManager;
using DocumentFormat.OpenXml.Bibliography;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.SelectionListSettings
{
    /// <summary>
    /// This stores the selection list import settings.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "SLImportSettings")]
    public class SelectionListImportSettings : ConfigsBase
    {
        #region Private Fields

        public static event EventHandler SelectionListImportSettingsChanged;

        public const string SelectionListSettingsExtension = ".slcf";

        public const string SelectionListImportSettingsFolder = "ACPlantTools\\PlantExpressTools\\SelectionLists";

        public static readonly Guid _settingsId = new Guid("90a2143f-99ff-4704-9c33-e7238317327d");
        public const int ActualSettingsVersion = 2;

        private static string _projectFolderPath;
        private SelectionListImportSettings _saveCopy;
        private static bool _isLoading;
        private bool _isCloning;
        private bool _isComparing;
        private bool _isLoaded;

        private bool _isActive = true;
        private ProjectPart _prjPart;
        private SLImportMode _importMode;
        private string _slName;
        private ASLSettings _settings;

        private string _fileName = string.Empty;

        /// <summary>
        /// Count-Sub-Expression for SLName and Extension
        /// </summary>
        private const string SLNameCountKey = "count";
        /// <summary>
        /// Picks the bracketed counter GenerateConfigurationName adds, e.g. "Pipes_Change[2].slcf"
        /// gives count "2". The digit group may be empty, so "[]" also matches and Convert.ToInt32
        /// is then handed an empty string.
        /// </summary>
        private static System.Text.RegularExpressions.Regex _splitFileNameCount = new System.Text.RegularExpressions.Regex(@"\[(?<count>\d*)\]",
                                                                                       System.Text.RegularExpressions.RegexOptions.IgnoreCase |
                                                                                       System.Text.RegularExpressions.RegexOptions.ExplicitCapture);

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Chains to the base with a null file name; the path is worked out later from FileNameOnly
        /// and the project folder, not passed in here.
        /// </summary>
        public SelectionListImportSettings() : base(_settingsId, null, ActualSettingsVersion)
        {
        }

        /// <summary>
        /// Upgrades a version 1 record: copies its fields through AssignFrom and keeps
        /// ActualSettingsVersion (2) from the parameterless constructor.
        /// </summary>
        public SelectionListImportSettings(SLImportSettings importSettingsV1) : this()
        {
            AssignFrom(importSettingsV1);
        }

        #endregion Public Constructors

        private static log4net.ILog Log => FenroNor.PlantToolLogger.LogHelper.Log();

        /// <summary>
        /// This is the name of the selection list. Example "Pipes"
        /// </summary>
        public string SlName { get => _slName; set => _slName = value; }

        /// <summary>
        /// If set to false, then the import should be skipped.
        /// </summary>
        public bool IsActive { get => _isActive; set => _isActive = value; }

        /// <summary>
        /// Project part for which the SL values are imported
        /// </summary>
        public ProjectPart PrjPart { get => _prjPart; set => _prjPart = value; }

        /// <summary>
        /// Determines the import mode. use <see cref="SLImportMode.AddUpdate"/> to import and localize the new SL values.
        /// Use <see cref="SLImportMode.Localize"/> to localize only the values <see cref="PlantProject_.LocalizeSLValues"/>.
        /// /// Default is <see cref="SLImportMode.AddUpdate"/>
        /// </summary>
        public SLImportMode ImportMode { get => _importMode; set => _importMode = value; }

        /// <summary>
        /// The settings to be written as selection list values
        /// </summary>
        public ASLSettings Settings { get => _settings; set => _settings = value; }
        /// <summary>
        /// File name of the palette configuration file.
        /// </summary>
        [XmlElement(ElementName = "FileName")]
        public string FileNameOnly { get => _fileName; set => _fileName = value; }

        public static void RaiseSelectionListImportSettingsChanged()
        {
            SelectionListImportSettingsChanged?.Invoke(null, EventArgs.Empty);
        }

        #region Status Attributes

        [XmlIgnore]
        public bool IsLoaded { get => _isLoaded; set => _isLoaded = value; }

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
            // Goes through the overloaded != and so through Compare, not reference identity. With
            // no save copy yet, this always reports changes.
            return this != SaveCopy;
        }

        public void MakeSaveCopy()
        {
            // Passing true makes AssignFrom also call MakeSaveCopy on the nested Settings, so both
            // levels hold a baseline taken at the same moment.
            SaveCopy = Clone(true);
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
        public new SelectionListImportSettings Clone(bool makeSaveCopy = false)
        {
            // The initializer sets IsCloning on the source and the new instance together, so
            // getters on either side can tell a clone is under way.
            SelectionListImportSettings clone = new SelectionListImportSettings
            {
                IsCloning = (IsCloning = true)
            };
            clone.AssignFrom(this, makeSaveCopy);
            clone.SettingsVersion = ActualSettingsVersion;

            // Clears the flag on both again; an exception inside AssignFrom would leave both set
            // to true.
            clone.IsCloning = (IsCloning = false);
            return clone;
        }

        /// <summary>
        /// Assigns all properties of <paramref name="src"/> to this instance.  
        /// </summary>
        /// <param name="src">Source instance.</param>
        /// <param name="makeSaveCopy"></param>
        public void AssignFrom(SelectionListImportSettings src, bool makeSaveCopy = false)
        {
            SlName = src.SlName.StringCopy();
            IsActive = src.IsActive;
            PrjPart = src.PrjPart;
            ImportMode = src.ImportMode;
            // One of the few areas where tiefe Kopie is required
            Settings = src.Settings?.Clone(false);
            if (makeSaveCopy)
            {
                src.Settings?.MakeSaveCopy();
            }
            FileNameOnly = src.FileNameOnly.StringCopy();
            SettingsFullFileName = src.SettingsFullFileName;
            // Copies the source version last, so a freshly loaded old record keeps its old version
            // until Clone or Load overwrite it with ActualSettingsVersion.
            SettingsVersion = src.SettingsVersion;   // use source version, because this is the actual structure version
        }

        /// <summary>
        /// Version 1 conversion. It sets neither SettingsFullFileName nor SettingsVersion; Load
        /// sets both after the conversion.
        /// </summary>
        public void AssignFrom(SLImportSettings src, bool makeSaveCopy = false)
        {
            SlName = src.SlName.StringCopy();
            IsActive = src.IsActive;
            PrjPart = src.PrjPart;
            ImportMode = src.ImportMode;
            // One of the few areas where tiefe Kopie is required
            Settings = src.Settings?.CloneAs();
            FileNameOnly = src.FileName.StringCopy();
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
            // Writes the file only when this differs from the save copy; prjDbChanges is ORed with
            // false, so this method never flags a project database change.
            bool hasChanges = HasChanges();
            bool prjDbChangesLoc = false;
            if (hasChanges)
            {
                Save();
            }
            prjDbChanges |= prjDbChangesLoc;
            return hasChanges;
        }

        #endregion Public Methods

        #region Settings & Save()

        public override bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles, bool forDownload = false)
        {
            bool isAdded = false;
            if (Settings != null)
            {
                // Merges the nested settings' extra files into the caller's list; with no Settings
                // it returns false and leaves the list as it was.
                isAdded |= Settings.GetAdditionalSettingFiles(ref additionalSettingFiles);
            }
            return isAdded;
        }
        /// <summary>
        /// Compare instance for equality.
        /// </summary>
        /// <param name="second"></param>
        /// <returns></returns>
        public bool Compare(SelectionListImportSettings second)
        {
            IsComparing = true;
            try
            {
                // Null gives false here; operators and static Equals treat two nulls as equal
                // before they reach this point.
                if (second == null)
                {
                    return false;
                }
                // Vergleich der Eigenschaften
                if (SlName != second.SlName) { return false; }
                if (IsActive != second.IsActive) { return false; }
                if (PrjPart != second.PrjPart) { return false; }
                if (ImportMode != second.ImportMode) { return false; }
                // Uses ASLSettings' own == or, if it has none, reference equality; the result
                // decides whether HasChanges sees nested edits.
                if (Settings != second.Settings) { return false; }
                if (FileNameOnly != second.FileNameOnly) { return false; }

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
            // Casts without checking the type, so a first or second argument of another type
            // throws InvalidCastException instead of returning false.
            return ((SelectionListImportSettings)first).Compare((SelectionListImportSettings)second);
        }
        public override bool Equals(object second)
        {
            if (second == null) { return false; }
            return (second is SelectionListImportSettings) && Compare((SelectionListImportSettings)second);
        }

        public static bool operator ==(SelectionListImportSettings first, SelectionListImportSettings second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(SelectionListImportSettings first, SelectionListImportSettings second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            int hashCode = 7;
            // Multiplies by 3 and XORs in each field, in the same order and with the same fields
            // as Compare, so equal instances get equal hashes. Null strings add 0.
            hashCode = (hashCode * 3) ^ (SlName != null ? SlName.GetHashCode() : 0);
            hashCode = (hashCode * 3) ^ IsActive.GetHashCode();
            hashCode = (hashCode * 3) ^ PrjPart.GetHashCode();
            hashCode = (hashCode * 3) ^ ImportMode.GetHashCode();
            hashCode = (hashCode * 3) ^ (Settings != null ? Settings.GetHashCode() : 0);
            hashCode = (hashCode * 3) ^ (FileNameOnly != null ? FileNameOnly.GetHashCode() : 0);
            return hashCode;
        }

        [XmlIgnore]
        public SelectionListImportSettings SaveCopy { get => _saveCopy; set => _saveCopy = value; }

        [XmlIgnore]
        public bool IsEdit { get; set; }

        [XmlIgnore]
        private static string ProjectCategorySettingsFolder
        {
            get
            {
                string projectFolderPath = PlantProject_.ProjectFolderPath;
                // The static cache is updated only with non-empty paths, so a closed project does
                // not wipe the last known folder; the return value still comes from the current
                // path.
                if (!String.IsNullOrEmpty(projectFolderPath) && projectFolderPath != _projectFolderPath)
                {
                    _projectFolderPath = projectFolderPath;
                }
                if (String.IsNullOrEmpty(projectFolderPath))
                {
                    // With no open project this gives the relative folder only, which then
                    // resolves against the process working directory.
                    return SelectionListImportSettingsFolder;
                }
                return Path.Combine(projectFolderPath, SelectionListImportSettingsFolder);
            }
        }

        /// <summary>
        /// Generate a name also with a tooltip for the Palette Configuration
        /// </summary>
        /// <returns>The Name (also tooltip) of the palette configuration</returns>
        /// There is a old path generator (which not require file existence so that
        /// name was not an identifier of a real file
        /// Now we have a path generator that search for a file with this name. If it exists then a index is
        /// added to the name. The index increases from run to run. So we have from generator an identifier
        public string GenerateConfigurationName(int cnt = 0)
        {
            // Reads CurrentProject directly, so this throws when no project is open; FilePath
            // catches that and returns null.
            string fileName = Path.Combine(Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject.ProjectFolderPath,
                                           SelectionListImportSettingsFolder,
                                           FileNameOnly);
            // Once a file name is set it is used as is; the loop below runs only to create a new
            // name, which it also stores in FileNameOnly.
            if (!String.IsNullOrEmpty(FileNameOnly))
            {
                return fileName;
            }
            // till 2024 there was no check if the path exists. that was the task of the caller
            do
            {
                // The first try has no suffix. Later tries add the counter in brackets:
                // "Pipes_Change.slcf", then "Pipes_Change[1].slcf", and so on, until no file of
                // that name exists.
                string sCnt = cnt == 0 ? string.Empty : "[" + cnt.ToString() + "]";
                FileNameOnly = $"{SlName}_{ImportMode}{sCnt}{SelectionListSettingsExtension}";
                fileName = Path.Combine(Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject.ProjectFolderPath,
                                               SelectionListImportSettingsFolder,
                                               FileNameOnly);
                cnt++;
            } while (FileExists(fileName));

            return fileName;
        }

        /// <summary>
        /// Parses names built by GenerateConfigurationName. Returns false only when an exception is
        /// caught. An empty name returns true with slName null, mode Localize and count 0.
        /// </summary>
        public static bool SplitFileName(string fileName, out string slName, out SLImportMode importMode, out int count)
        {
            slName = null;
            importMode = SLImportMode.Localize;
            count = 0;
            bool hasResult = true;
            try
            {
                if (!string.IsNullOrWhiteSpace(fileName))
                {
                    string name = Path.GetFileName(fileName);
                    slName = null;
                    // Preceding _ only to get results for similar strings used as import mode
                    // Works only because only _Change and _Localize are the import modes
                    string mode = $"_{SLImportMode.AddUpdate}";
                    if (name.Contains(mode, StringComparison.OrdinalIgnoreCase))
                    {
                        importMode = SLImportMode.AddUpdate;
                    }
                    else
                    {
                        mode = $"_{SLImportMode.Localize}";
                        if (name.Contains(mode, StringComparison.OrdinalIgnoreCase))
                        {
                            importMode = SLImportMode.Localize;
                        }
                    }
                    // If neither mode marker is in the name, IndexOf returns -1, Substring throws,
                    // and the outer catch returns false.
                    int hitIndex = name.IndexOf(mode, StringComparison.InvariantCultureIgnoreCase);
                    slName = name.Substring(0, hitIndex);

                    // Only ArgumentException is caught here; a FormatException or
                    // OverflowException from the conversion goes to the outer catch and makes the
                    // whole split fail.
                    if (_splitFileNameCount.IsMatch(name))
                    {
                        try
                        {
                            string countText = _splitFileNameCount.Match(name).Groups[SLNameCountKey].Value;
                            count = Convert.ToInt32(countText);
                        }
                        catch (ArgumentException ex)
                        {
                            count = 0;
                            Log.Error(ex.Message + ": <" + fileName + ">", ex);
                        }
                    }
                }
                return hasResult;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                hasResult = false;
                return hasResult;
            }
        }

        /// <summary>
        /// Reading this property can assign FileNameOnly, because GenerateConfigurationName fills
        /// in a name when it is empty.
        /// </summary>
        public string SelectionListImportSettingsConfigurationFile => GenerateConfigurationName();

        [XmlIgnore]
        public string FilePath
        {
            get
            {
                string path = null;
                try
                {
                    // GenerateConfigurationName already returns a full path. Path.Combine keeps
                    // the rooted second part, so the category folder only matters when that path
                    // is relative.
                    path = Path.Combine(ProjectCategorySettingsFolder, SelectionListImportSettingsConfigurationFile);
                }
                catch (Exception)
                {
                    return null;
                }
                return path;
            }
            // The setter does nothing; the path always comes from the project folder and
            // FileNameOnly.
            set
            { }
        }

        [XmlIgnore]
        public string InternalFilePath { get => FilePath; set => FilePath = value; }

        /// <summary>
        /// True while a compare, load or clone is running. Getters can check this to skip work that
        /// is only meant for interactive use.
        /// </summary>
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

        public static SelectionListImportSettings Load(string fileName, bool isFileNameOnly = false)
        {
            if (string.IsNullOrWhiteSpace(fileName))
            {
                return null;
            }
            SelectionListImportSettings loaded = new SelectionListImportSettings();
            // With isFileNameOnly the name is used as given; otherwise any folder is removed,
            // because the location always comes from the project folder.
            string fileNameToUse = isFileNameOnly ? fileName : Path.GetFileName(fileName);
            if (String.IsNullOrWhiteSpace(fileNameToUse)) { return null; }
            // FilePath uses FileNameOnly, so it has to be set before the instance Load runs, or a
            // new name would be generated.
            loaded.FileNameOnly = fileNameToUse;    // set the file name for loading
            return loaded.Load();
        }

        public SelectionListImportSettings Load()
        {
            SelectionListImportSettings loaded = null;
            int version = 0;
            try
            {
                IsLoading = true;

                string path = FilePath;
                SettingsFullFileName = path;
                string filenameOnly = Path.GetFileName(path);

                if (FileExists(path))
                {
                    // Reads the version stored in the file; results of 1 or less go through the
                    // version 1 record type and then get upgraded.
                    version = GetVersion(path, ActualSettingsVersion, 1);
                    if (version <= 1)
                    {
                        SLImportSettings loadedV1 = null;
                        string projectFolderPath = PlantProject_.ProjectFolderPath;
                        if (!String.IsNullOrEmpty(projectFolderPath))
                        {
                            // A file that FileExists reports but that is not on disk is taken from
                            // the project's settings zip.
                            if (!File.Exists(path))
                            { // try to read from project's setting zip
                                PTZipFileManager config = new PTZipFileManager(projectFolderPath);
                                loadedV1 = config.ReadXmlFromZip<SLImportSettings>(path);
                            }
                        }
                        if (loadedV1 == null)
                        {
                            loadedV1 = PETHelper.FromXmlFile<SLImportSettings>(path);
                        }
                        loaded = new SelectionListImportSettings(loadedV1);
                        loaded.IsLoaded = true;
                    }
                    else // deserialize actual config version
                    {
                        // Returns a new instance; the instance Load is called on only serves to
                        // locate the file.
                        loaded = this.FromXmlFile<SelectionListImportSettings>(path);
                        loaded.IsLoaded = true;
                    }
                }
                if (loaded != null)
                {
                    // After loading set the actual settings version
                    bool needsSave = version <= 1;    // in case we use the version 1 of settings
                    // so that the modifications compared with the version 1 are saved sometime
                    loaded.SettingsVersion = ActualSettingsVersion;
                    // The file name and path of the file actually read replace whatever the
                    // deserialized content says.
                    loaded.FileNameOnly = filenameOnly;
                    loaded.SettingsFullFileName = path;

                    if (needsSave)
                    {    // save in new format (version - embedded name - settings for external files) to project's zip
                        // Upgraded version 1 files are written back at once in the current format,
                        // so the next load takes the version 2 path.
                        loaded.Save();
                    }
                    // The save copy is made after the upgrade save, so a just-loaded file never
                    // reports changes.
                    loaded?.MakeSaveCopy();
                }
                return loaded;
            }
            finally
            {
                // IsLoading is static and shared by all instances, so a nested Load clears it for
                // its caller too.
                IsLoading = false;
            }
        }
        #endregion Load()

        #region Save()

        public void Save(bool forceSave = false)
        {
            try
            {
                // Runs on every call, before the skip check below, so external files are
                // registered even when nothing is written.
                SettingsBase.EnsureExternalFilesRegisteredInMisc(this, nameof(SelectionListImportSettings));

                // Skips the write when unchanged. The save copy is compared through ==, so a null
                // save copy always leads to a save.
                if (!forceSave && this == _saveCopy) return;
                try
                {   // now do the save and separate saves for all files after 
                    // validate saving the configuration file is required
                    SettingsFullFileName = FilePath;
                    SettingsVersion = ActualSettingsVersion;
                    // Writes back the name the path was built from, so the serialized FileName
                    // matches the file it is written to.
                    FileNameOnly = Path.GetFileName(SettingsFullFileName);
                    this.ToXmlFile<SelectionListImportSettings>(this, FilePath);

                    List<string> embeddedSettingFiles = null;
                    // The list starts as null; when Settings adds nothing, null is passed on to
                    // RegisterExternalFilesInMisc.
                    GetAdditionalSettingFiles(ref embeddedSettingFiles);
                    SettingsBase.RegisterExternalFilesInMisc(embeddedSettingFiles, nameof(SelectionListImportSettings));
                }
                catch (Exception ex)
                {
                    Log.Error(ex.Message, ex);
                    throw;
                }

                // to avoid double invocations within the same save operation
                _saveCopy = Clone();
            }
            finally
            {
                // Clears the edit flag even when the write throws.
                IsEdit = false;
            }
        }
        #endregion Save()
    }
}
