using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using Autodesk.ProcessPower.ProjectManager;

using FenroNor.AcPlant;
using FenroNor.AcPlant.Project;

using FenroNor.PlantProjectConfig;

using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantProjectConfig.Configs.RevisionTablesConfig
{
    [System.Serializable()]
    public class RevisionTableConfig
    {
        // name of revision table
        public string Name { get; set; } = string.Empty;

        // drawing property name
        public string DrawingProperty { get; set; } = string.Empty;

        // update the revision table on drawing save
        public bool UpdateOnDrawingSave { get; set; } = true;

        // frame setups
        public List<RevisionTableFrameSetup> FrameSetups { get; set; } = [];


        public RevisionTableConfig() : base()
        {
        }

        public RevisionTableConfig(string name) : this()
        {
            Name = name;
        }

        public RevisionTableFrameSetup GetOrCreateSetup(string frameSizeName)
        {
            // A deserialized list may be null, so it is recreated before adding a new setup.
            if (FrameSetups == null)
                FrameSetups = [];

            RevisionTableFrameSetup? result = GetSetup(frameSizeName);
            if (result == null)
            {
                result = new RevisionTableFrameSetup(frameSizeName);
                FrameSetups.Add(result);
            }
            
            return result;
        }

        public RevisionTableFrameSetup? GetSetup(string frameSizeName)
        {
            if (string.IsNullOrEmpty(frameSizeName) || FrameSetups == null)
                return null;

            // The first matching setup wins, and names are matched without regard to case under
            // the current culture. Null entries are skipped.
            return FrameSetups.FirstOrDefault(o => o != null && string.Equals(o.FrameSizeName, frameSizeName, StringComparison.CurrentCultureIgnoreCase));
        }

        public RevisionTableConfig Clone()
        {
            var result = new RevisionTableConfig()
            {
                Name = this.Name,
                DrawingProperty = this.DrawingProperty,
                UpdateOnDrawingSave = this.UpdateOnDrawingSave,
                FrameSetups = []
            };

            if (FrameSetups != null)
            {
                foreach (var item in FrameSetups)
                {
                    if (item != null)
                        result.FrameSetups.Add(item.Clone());
                }
            }

            return result;
        }

        public override string ToString()
        {
            return $"{Name} <{DrawingProperty}> <{UpdateOnDrawingSave}> <{FrameSetups?.Count ?? 0}>";
        }
    }

    /// <summary>
    /// Provides a class for Revision Tables.
    /// </summary>
    [XmlRoot("Settings")]
    public class RevisionTables : ConfigsBase
    {
        #region 1 Client side properties
        #region 1.1 Internal properties
        public static readonly Guid _settingsId = new Guid("c1f4a7d2-6b53-4e91-9a2c-8d0f5b3e74a1");

        private static log4net.ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }

        private static RevisionTables? _instance;
        public static RevisionTables Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new RevisionTables();

                return _instance;
            }
            internal set
            {
                _instance = value;
            }
        }

        /// <summary>
        /// File name of the revision tables configuration.
        /// </summary>
        public const string RevisionTablesConfigurationFile = "RevisionTables.xml";

        /// <summary>
        /// Config folder, relative to the project folder.
        /// </summary>
        public const string RevisionTablesFolder = @"ACPlantTools\PluginUtils";


        /// <summary>
        /// Actually used settings version.
        /// </summary>
        public const int ActualSettingsVersion = 1;

        private static string? _fileName;
        #endregion
        #region 1.2 External properties
        #region 1.2.1 General settings

        #region 1.2.1.1 General settings
        /// <summary>
        /// Name of the default configuration.
        /// </summary>
        public const string DefaultConfigName = "Default";

        /// <summary>
        /// Frame sizes.
        /// </summary>
        public List<FrameSize> FrameSizes { get; set; } = [];

        /// <summary>
        /// Configurations for revision tables.
        /// </summary>
        public List<RevisionTableConfig> Configs { get; set; } = [];

 
        #endregion

        #endregion
        #endregion

        #region 1.9 Construction

        /// <summary>
        /// Provide an empty instance of a revision tables configuration.
        /// </summary>
        public RevisionTables() : base(_settingsId, FileName, ActualSettingsVersion)
        {
            try
            {
                // Every directly constructed instance, including those made by Load, becomes the
                // shared Instance unless it is being built by XML deserialization. Clone restores
                // the previous shared Instance afterwards.
                if (!LoadingFromXmlFile)
                    Instance = this;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        #endregion
        #endregion


        #region 2 Client side methods

        /// <summary>
        /// Determines if there exists at least one frame size.
        /// </summary>
        /// <returns></returns>
        [XmlIgnore]
        public bool HasFrameSizes
        {
            get
            {
                return FrameSizes != null && FrameSizes.Count > 0;
            }
        }

        /// <summary>
        /// Determines if there exists at least one configuration.
        /// </summary>
        /// <returns></returns>
        [XmlIgnore]
        public bool HasConfigs
        {
            get
            {
                return Configs != null && Configs.Count > 0;
            }
        }
      
        #endregion

        #region 3 Internal structures
        [XmlIgnore]
        public bool IsFirstVersion { get; set; } = false;

        /// <summary>
        /// Copy of the settings when they had the real save status in file.
        /// </summary>
        [XmlIgnore]
        public RevisionTables SaveCopy { get; set; } = null!;
        #endregion

        #region 4 Interface  methods
        /// <summary>
        /// Provides a true when a frame size with this name is already there. Not case sensitive.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool ContainsFrameSize(string name)
        {
            var o = GetFrameSize(name);
            return o != null;
        }

        /// <summary>
        /// Gets a frame size by name. Not case sensitive.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public FrameSize? GetFrameSize(string name)
        {
            if (string.IsNullOrEmpty(name) || FrameSizes == null)
                return null;

            FrameSize? result = FrameSizes.FirstOrDefault(o => o != null && string.Equals(o.Name, name, StringComparison.CurrentCultureIgnoreCase));

            return result;
        }


        /// <summary>
        /// Provides a true when a configuration with this name is already there. Not case sensitive.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool ContainsConfig(string name)
        {
            var o = GetConfig(name);
            return o != null;
        }

        /// <summary>
        /// Gets a configuration by name. Not case sensitive.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public RevisionTableConfig? GetConfig(string name)
        {
            if (string.IsNullOrEmpty(name) || Configs == null)
                return null;

            RevisionTableConfig? result = Configs.FirstOrDefault(o => o != null && string.Equals(o.Name, name, StringComparison.CurrentCultureIgnoreCase));

            return result;
        }

        public void SeedDefaultFrameSizes()
        {
            if (FrameSizes == null)
                FrameSizes = [];

            string raw = PlantToolsResources.RevisionTable_FrameSizeDefaults;
            if (string.IsNullOrWhiteSpace(raw))
                return;

            // Entries are separated by ';' and fields by '|' in the order name|width|height|flag.
            // A flag of "I" in any case marks the size as imperial. Missing fields become empty
            // strings.
            foreach (var entry in raw.Split([';'], StringSplitOptions.RemoveEmptyEntries))
            {
                var tokens = entry.Split('|');
                var name = tokens[0].Trim();
                var width = tokens.Length > 1 ? tokens[1].Trim() : string.Empty;
                var height = tokens.Length > 2 ? tokens[2].Trim() : string.Empty;
                bool isImperial = tokens.Length > 3 && tokens[3].Trim().Equals("I", StringComparison.OrdinalIgnoreCase);
                // Blank names are skipped, and names already present (compared case-insensitively)
                // are kept as they are, so repeated seeding adds no duplicates.
                if (name.Length > 0 && !ContainsFrameSize(name))
                    FrameSizes.Add(new FrameSize(name, width, height, isImperial));
            }
        }

        public RevisionTables Clone()
        {
            // The constructor assigns Instance, so the previous shared Instance is restored
            // after constructing the copy.
            var previousInstance = _instance;
            var result = new RevisionTables();
            _instance = previousInstance;
            result.AssignFrom(this);
            // The version is forced to the current one after AssignFrom copied the source's
            // version, so snapshots always serialize with ActualSettingsVersion.
            result.SettingsVersion = ActualSettingsVersion;
            return result;
        }

        /// <summary>
        /// Copies all relevant settings from <paramref name="src"/> into this instance.
        /// Keeps <c>IsFirstVersion</c> and <c>SaveCopy</c> unchanged.
        /// </summary>
        public void AssignFrom(RevisionTables? src)
        {
            // The lists are replaced rather than cleared, so the lists held by src are never
            // altered, even when src is this instance. A null src leaves both lists empty.
            FrameSizes = [];
            Configs = [];

            if (src == null)
                return;

            if (src.FrameSizes != null)
            {
                foreach (var item in src.FrameSizes)
                {
                    if (item != null)
                        FrameSizes.Add(item.Clone());
                }
            }

            if (src.Configs != null)
            {
                foreach (var item in src.Configs)
                {
                    if (item != null)
                        Configs.Add(item.Clone());
                }
            }

            // SettingsVersion is copied, while IsFirstVersion and SaveCopy are left untouched.
            this.SettingsVersion = src.SettingsVersion;
        }

        /// <summary>
        /// Make a copy of the currently saved values.
        /// </summary>
        public void MakeSaveCopy()
        {
            SaveCopy = Clone();
        }

        /// <summary>
        /// Determines if there are unsaved changes.
        /// </summary>
        /// <returns></returns>
        public bool HasChanges()
        {
            // A first version is always treated as changed so that it gets written at least once.
            if (IsFirstVersion)
                return true;

            // Without a snapshot there is nothing to compare against, so the settings are treated
            // as unsaved.
            if (this.SaveCopy == null)
                return true;

            // Change detection compares the full XML serialization of this instance with that of
            // SaveCopy, so any serialized property counts and XmlIgnore properties never do. If
            // serialization fails, a random string is returned and the two sides then always
            // differ.
            string o1 = RevisionTables.ToXmlString(this);
            string o2 = RevisionTables.ToXmlString(this.SaveCopy);

            bool result = !string.Equals(o1, o2);

            // the result is true if the objects are different
            return result;
        }

        /// <summary>
        /// Verifies the Meta Data.
        /// </summary>
        /// <returns>Is there something missing or something wrong?</returns>
        public bool HasErrors()
        {
            var result = false;

            return result;
        }

        /// <summary>
        /// Verifies the Meta Data.
        /// </summary>
        /// <returns></returns>
        public bool IsValid()
        {
            var result = true;

            return result;
        }

        /// <summary>
        /// Converts a configuration to an unique string.
        /// </summary>
        /// <param name="settings"></param>
        /// <returns></returns>
        private static string ToXmlString(RevisionTables? settings)
        {
            if (settings == null)
                return string.Empty;

            try
            {
                var serializer = new XmlSerializer(typeof(RevisionTables));

                var stringBuilder = new StringBuilder();
                using (XmlWriter writer = XmlWriter.Create(stringBuilder, new XmlWriterSettings { OmitXmlDeclaration = true }))
                {
                    serializer.Serialize(writer, settings);
                }
                string result = stringBuilder.ToString();

                return result;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                // if the object cannot be compared return an unique random string
                return Guid.NewGuid().ToString();
            }
        }

        public void Reset()
        {
            // Restores the saved snapshot only when something differs. If SaveCopy is null,
            // HasChanges is true and AssignFrom(null) empties both lists.
            if (HasChanges())
                AssignFrom(SaveCopy);
        }
        #endregion

        #region 5 Client side interface
        #region 5.1 Client internal

        /// <summary>
        /// Project-specific revision tables folder. Falls back to <see cref="RevisionTablesFolder"/>
        /// when no project is open.
        /// </summary>
        [XmlIgnore]
        private static string ProjectRevisionTablesFolder
        {
            get
            {
                string prjDir = PlantProject_.ProjectFolderPath;
                if (string.IsNullOrEmpty(prjDir))
                    return RevisionTablesFolder;
                // For example, a project folder "C:\P1" gives "C:\P1\ACPlantTools\PluginUtils".
                // With no project open, the relative folder itself is used.
                return Path.Combine(prjDir, RevisionTablesFolder);
            }
        }

        [XmlIgnore]
        public static string FileName
        {
            get
            {
                // The path is rebuilt on every read from the current project folder, so any value
                // stored through the setters is overwritten on the next read.
                _fileName = Path.Combine(ProjectRevisionTablesFolder, RevisionTablesConfigurationFile);
                return _fileName;
            }
            internal set { _fileName = value; }
        }

        /// <summary>
        /// The original file of the configuration.
        /// </summary>
        [XmlIgnore]
        public string InternalFileName
        {
            get { return FileName; }
            set { _fileName = value; }
        }

        /// <summary>
        /// Loads a config from an xml file.
        /// </summary>
        /// <param name="revisionTablesFileName">If not specified the project file is used</param>
        /// <returns></returns>
        public RevisionTables? Load(string? revisionTablesFileName = null, bool ignoreDefault = false)
        {
            RevisionTables? revisiontables = null;
            try
            {
                IsFirstVersion = false;
                string theFileName = FileName;
                var fileExisted = false;
                if (!string.IsNullOrWhiteSpace(revisionTablesFileName))
                    theFileName = revisionTablesFileName;

                try
                {
                    fileExisted = FileExists(theFileName);
                    // FromXmlFile is called on this instance. The constructor skips setting
                    // Instance while LoadingFromXmlFile is set, so deserialized objects do not
                    // overwrite the singleton.
                    revisiontables = fileExisted ? this.FromXmlFile<RevisionTables>(theFileName, false) : new RevisionTables();
                }
                catch (Exception ex)
                {
                    Log.Error(ex.Message, ex);
                    revisiontables = new RevisionTables();
                    fileExisted = false;
                }

                if (revisiontables != null)
                {
                    revisiontables.SettingsVersion = ActualSettingsVersion;

                    // Seed the default frame sizes only when no file existed yet.
                    if (!ignoreDefault && !fileExisted && !revisiontables.HasFrameSizes)
                        revisiontables.SeedDefaultFrameSizes();

                    // The snapshot is taken after seeding, so seeded defaults alone do not count
                    // as unsaved changes until the user edits something.
                    revisiontables.MakeSaveCopy();
                }
                
                // With ignoreDefault the loaded settings are returned without replacing the shared
                // instance, so the shared instance can't be replaced by an unseeded copy.
                if (!ignoreDefault)
                    _instance = revisiontables;

                return revisiontables;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Saves the configuration to its file when there are changes or when forced.
        /// </summary>
        public void Save(bool force = false, bool raiseChangedEvent = true)
        {
            string? filename = null;
            bool doSave = force || HasChanges();
            try
            {
                if (doSave)
                {
                    filename = FileName;
                    // The version is stamped before writing so the file always carries the current
                    // settings version.
                    SettingsVersion = ActualSettingsVersion;

                    this.ToXmlFile<RevisionTables>(this, filename);

                    IsFirstVersion = false;

                    // The snapshot is refreshed only after a successful write. If the write
                    // throws, changes stay pending and the exception is rethrown.
                    MakeSaveCopy();

                    // register the additional setting files
                    List<string>? additionalSettingFiles = null;
                    // The list starts as null and is filled by the frame setups through the ref
                    // parameter. It may still be null when no setup adds a file.
                    GetAdditionalSettingFiles(ref additionalSettingFiles);
                    SettingsBase.RegisterExternalFilesInMisc(additionalSettingFiles, "RevisionTables");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

		/// <summary>
		/// Gets a list of additional files to be stored around the settings.
		/// If there are some additional files sets additionalSettingFiles
		/// </summary>
		/// <param name="additionalSettingFiles"></param>
		/// <param name="forDownload"></param>
		/// <returns></returns>
		public override bool GetAdditionalSettingFiles(ref List<string>? additionalSettingFiles, bool forDownload = false)
        {
            var result = false;
            try
            {
                if (Configs == null)
                    return false;

                foreach (var item in Configs)
                {
                    if (item?.FrameSetups != null)
                    {
                        foreach (var fs in item.FrameSetups)
                        {
                            // The call is placed first so every frame setup is asked for its files
                            // even after an earlier one already returned true.
                            result = (fs != null && fs.GetAdditionalSettingFiles(ref additionalSettingFiles)) || result;
                        }
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                // On failure, whatever was collected so far stays in the ref list and the flag
                // reached so far is returned.
                return result;
            }
        }

        /// <summary>
        /// Saves the changes of the settings.
        /// </summary> 
        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<String, Object> valueSave)
        {
            try
            {
                // External files are registered before checking for changes, so registration
                // happens even when nothing is saved.
                SettingsBase.EnsureExternalFilesRegisteredInMisc(this, "RevisionTables");

                var changesApplied = HasChanges();
                // Save checks HasChanges again itself. This check only decides the return value.
                if (changesApplied) Save();
                return changesApplied;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// String representation
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return $"{base.ToString()} <{FrameSizes?.Count ?? 0}>, <{Configs?.Count ?? 0}>, <{IsFirstVersion}>";
        }
        #endregion
        #endregion
    }

}
