/*
 * Holds the change-logging options for a plant project, reads and writes them as an XML file under
 * the project folder, and detects unsaved edits. Load reads the file or falls back to defaults,
 * stamps the current settings version, takes a snapshot with MakeSaveCopy and installs the result
 * as the shared Instance. HasChanges compares the live object with that snapshot through the
 * overloaded operators, which compare the thirteen option values field by field. ApplyChanges and
 * Save write the file only when the two differ, then refresh the snapshot. The static path fields
 * are shared by all instances and are recomputed on every read of FileName.
 */
using FenroNor.PlantProjectConfig.Configs.BaseData;
using Autodesk.ProcessPower.ProjectManager;
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using FenroNor.AcPlant.Project;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.ChangeLoggingConfig
{
    public sealed class ChangeLoggingSettings : ConfigsBase, IChangeLoggingSettings
    {
        #region Fields

        /// <summary>
        /// Snapshot of the last loaded or saved state that HasChanges and Save compare against;
        /// while it is null the object always counts as changed.
        /// </summary>
        private ChangeLoggingSettings _saveCopy = null;

        /// <summary>
        /// Backing store for Instance; Load replaces it, so code holding an earlier reference keeps
        /// the previous object.
        /// </summary>
        private static ChangeLoggingSettings _instance;
        public static readonly Guid _settingsId = new Guid("54a60c6b-fe08-4e95-b4ba-1dbd17c59179");
        /// <summary>
        /// FileName joins this under the project folder; when there is no project folder, this
        /// relative path is used as it stands.
        /// </summary>
        public const string ChangeLoggingProjectRelativeFolder = @"ACPlantTools\PlantExpressTools\ChangeLogging";
        public const string ChangeLoggingSettingsConfigurationFile = "ChangeLoggingSettings.xml";
        /// <summary>
        /// Stamped onto every clone, load and save; SettingsVersion takes no part in Compare, so a
        /// version difference alone never counts as a change.
        /// </summary>
        public const int ActualSettingsVersion = 2;
        /// <summary>
        /// _projectFolderPath and _fileName are static, so every instance shares one computed path,
        /// and each read of FileName updates it.
        /// </summary>
        private static string _projectFolderPath;
        private static string _fileName;
        private bool _isLoaded;
        /// <summary>
        /// Every read of FileName sets this to true; until then Save writes nothing.
        /// </summary>
        private static bool _isValidFileName;

        private static ILog Log => LogHelper.Log();

        #endregion // fields

        #region Construction

        /// <summary>
        /// These six options default to true, so with no settings file every logging trigger is on
        /// and history icons show in the grid.
        /// </summary>
        public bool ShowHistoryIconsInDataGrid { get; set; } = true;
        public bool LogChangeWhenCreatingAVersion { get; set; } = true;
        public bool LogChangeWhenCreatingARevision { get; set; } = true;
        public bool LogWhenSavingTheDrawing { get; set; } = true;
        public bool LogWhenClosingTheDrawing { get; set; } = true;
        public bool LogWhenUserInitiatesItManually { get; set; } = true;

        /// <summary>
        /// Reading FileName here passes the current path to the base and, as a side effect of the
        /// getter, marks the static path valid for Save.
        /// </summary>
        public ChangeLoggingSettings() : base(_settingsId, FileName, ActualSettingsVersion)
        { }

        #endregion // Construction

        #region public static properties

        /// <summary>
        /// The properties singleton, to be used for reading *only* (no modifications)
        /// </summary>
        public static ChangeLoggingSettings Instance
        {
            // Builds a default instance on first use if Load has not run yet; a later Load
            // replaces it.
            get
            {
                if (_instance == null)
                {
                    _instance = new ChangeLoggingSettings();
                }

                return _instance;
            }
            internal set => _instance = value;
        }

        #endregion // public static properties

        #region autres

        /// <summary>
        /// These have no initializer, so they default to false, unlike the options above.
        /// </summary>
        public bool ShowHistoryTabInPropertiesPalette { get; set; }
        public bool ShowHistoryToggleButtonInPropertiesPalette { get; set; }
        public bool ShowHistoryIconInPropertiesPalette { get; set; }

        public bool DoNotShowAlreadyMarkedAsDeleted { get; set; } = false;

        public bool DoNotLogReadOnlyProperties { get; set; }

        public int ChangeLogOrder { get; set; } = 0;

        public int ChangeLogStorage { get; set; } = 0;

        public bool IsHistoryTabVisible => ShowHistoryTabInPropertiesPalette;
        public bool IsHistoryToggleButtonVisible => ShowHistoryToggleButtonInPropertiesPalette;
        public bool IsHistoryIconVisible => ShowHistoryIconInPropertiesPalette;
        public bool IsHistoryIconInDataGridVisible => ShowHistoryIconsInDataGrid;

        #endregion

        #region ISetting implementation

        /// <summary>
        /// Excluded from XML and from Compare; Load sets it both on a deserialized object and on
        /// the defaults.
        /// </summary>
        [XmlIgnore]
        public bool IsLoaded
        {
            get => _isLoaded;
            set => _isLoaded = value;
        }

        public bool HasChanges()
        {
            // The != operator goes through the static Equals and then Compare, so a null SaveCopy
            // makes this true. AreTablesMissing always returns false here, so the result depends
            // only on the comparison.
            bool hasChanges = this != SaveCopy;
            return hasChanges || AreTablesMissing();
        }

        public bool AreTablesMissing()
        {
            return false;
        }

        public bool HasErrors()
        {
            return false;
        }

        public void MakeSaveCopy()
        {
            // Clone stamps ActualSettingsVersion on the snapshot.
            SaveCopy = Clone(true);
        }

        public bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// Produces a new instance with the same option values; SaveCopy and IsLoaded are not
        /// carried over.
        /// </summary>
        public ChangeLoggingSettings Clone(bool makeSaveCopy = false)
        {
            var newConfig = new ChangeLoggingSettings();

            newConfig.AssignFrom(this, makeSaveCopy);

            // Overrides the version that AssignFrom just copied, so a clone of an older-version
            // object reports the current version.
            newConfig.SettingsVersion = ActualSettingsVersion;

            return newConfig;
        }

        /// <summary>
        /// Copies every compared option plus SettingsVersion. A new option must be added here, in
        /// Compare and in GetHashCode to keep copying, equality and hashing consistent.
        /// </summary>
        public void AssignFrom(ChangeLoggingSettings src, bool makeSaveCopy = false)
        {
            ShowHistoryTabInPropertiesPalette = src.ShowHistoryTabInPropertiesPalette;
            ShowHistoryToggleButtonInPropertiesPalette = src.ShowHistoryToggleButtonInPropertiesPalette;
            ShowHistoryIconInPropertiesPalette = src.ShowHistoryIconInPropertiesPalette;
            ShowHistoryIconsInDataGrid = src.ShowHistoryIconsInDataGrid;
            LogChangeWhenCreatingAVersion = src.LogChangeWhenCreatingAVersion;
            LogChangeWhenCreatingARevision = src.LogChangeWhenCreatingARevision;
            LogWhenSavingTheDrawing = src.LogWhenSavingTheDrawing;
            LogWhenClosingTheDrawing = src.LogWhenClosingTheDrawing;
            LogWhenUserInitiatesItManually = src.LogWhenUserInitiatesItManually;
            DoNotShowAlreadyMarkedAsDeleted = src.DoNotShowAlreadyMarkedAsDeleted;
            DoNotLogReadOnlyProperties = src.DoNotLogReadOnlyProperties;
            ChangeLogOrder = src.ChangeLogOrder;
            ChangeLogStorage = src.ChangeLogStorage;
            SettingsVersion = src.SettingsVersion;
        }

        /// <summary>
        /// Saves when HasChanges reports a difference and returns that result. prjDbChanges is
        /// OR-ed with a local that stays false, so the caller's flag keeps its value.
        /// </summary>
        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            bool changed = HasChanges();
            bool prjDbChanged = false;

            if (changed)
            {
                Save();
            }

            prjDbChanges |= prjDbChanged;

            return changed;
        }

        /// <summary>
        /// Null compares unequal; SettingsVersion, IsLoaded and SaveCopy are not part of the
        /// comparison.
        /// </summary>
        public bool Compare(ChangeLoggingSettings second)
        {
            if (second == null)
            {
                return false;
            }

            return ShowHistoryTabInPropertiesPalette == second.ShowHistoryTabInPropertiesPalette &&
                   ShowHistoryToggleButtonInPropertiesPalette == second.ShowHistoryToggleButtonInPropertiesPalette &&
                   ShowHistoryIconInPropertiesPalette == second.ShowHistoryIconInPropertiesPalette &&
                   ShowHistoryIconsInDataGrid == second.ShowHistoryIconsInDataGrid &&
                   LogChangeWhenCreatingAVersion == second.LogChangeWhenCreatingAVersion &&
                   LogChangeWhenCreatingARevision == second.LogChangeWhenCreatingARevision &&
                   LogWhenSavingTheDrawing == second.LogWhenSavingTheDrawing &&
                   LogWhenClosingTheDrawing == second.LogWhenClosingTheDrawing &&
                   LogWhenUserInitiatesItManually == second.LogWhenUserInitiatesItManually &&
                   DoNotShowAlreadyMarkedAsDeleted == second.DoNotShowAlreadyMarkedAsDeleted &&
                   DoNotLogReadOnlyProperties == second.DoNotLogReadOnlyProperties &&
                   ChangeLogOrder == second.ChangeLogOrder &&
                   ChangeLogStorage == second.ChangeLogStorage;
        }

        /// <summary>
        /// Backs the == and != operators. Two nulls are equal and one null is not; otherwise both
        /// arguments are cast and passed to Compare, so an argument of another type throws
        /// InvalidCastException.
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
            
            return ((ChangeLoggingSettings) first).Compare((ChangeLoggingSettings) second);
        }

        /// <summary>
        /// Uses a type test rather than a cast, so an object of another type gives false instead of
        /// throwing.
        /// </summary>
        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }

            return second is ChangeLoggingSettings && this.Compare((ChangeLoggingSettings)second);
        }

        public static bool operator ==(ChangeLoggingSettings first, ChangeLoggingSettings second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(ChangeLoggingSettings first, ChangeLoggingSettings second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Because * binds tighter than ^, each step multiplies the running value by 3 and
                // XORs in the next field's hash. A bool hashes to 1 or 0, so a true
                // ShowHistoryTabInPropertiesPalette starts the chain at (7*3)^1 = 20.
                return ((((((((((((7 * 3 ^ ShowHistoryTabInPropertiesPalette.GetHashCode()) * 3 ^ 
                       ShowHistoryToggleButtonInPropertiesPalette.GetHashCode()) * 3 ^ 
                       ShowHistoryIconInPropertiesPalette.GetHashCode()) * 3 ^ 
                       ShowHistoryIconsInDataGrid.GetHashCode()) * 3 ^ 
                       LogChangeWhenCreatingAVersion.GetHashCode()) * 3 ^ 
                       LogChangeWhenCreatingARevision.GetHashCode()) * 3 ^ 
                       LogWhenSavingTheDrawing.GetHashCode()) * 3 ^ 
                       LogWhenClosingTheDrawing.GetHashCode()) * 3 ^ 
                       LogWhenUserInitiatesItManually.GetHashCode()) * 3 ^ 
                       DoNotShowAlreadyMarkedAsDeleted.GetHashCode()) * 3 ^ 
                       DoNotLogReadOnlyProperties.GetHashCode()) * 3 ^ 
                       ChangeLogOrder.GetHashCode()) * 3 ^ 
                       ChangeLogStorage.GetHashCode();
            }
        }

        [XmlIgnore]
        public ChangeLoggingSettings SaveCopy { get => _saveCopy; set => _saveCopy = value; }

        [XmlIgnore]
        public static string FileName
        {
            get
            {
                // Every read takes the current project folder, so the path follows the open
                // project; the comparison result assigned next is replaced by true two lines
                // later.
                string prjFolderPath = PlantProject_.ProjectFolderPath;
                _isValidFileName = !string.IsNullOrEmpty(_fileName) && prjFolderPath == _projectFolderPath;

                _projectFolderPath = prjFolderPath;
                // Example: folder C:\Prj gives
                // C:\Prj\ACPlantTools\PlantExpressTools\ChangeLogging\ChangeLoggingSettings.xml; a
                // null or empty folder gives that same path relative to the working directory.
                _fileName = Path.Combine(!string.IsNullOrEmpty(_projectFolderPath) ? Path.Combine(_projectFolderPath, ChangeLoggingProjectRelativeFolder) : ChangeLoggingProjectRelativeFolder,
                    ChangeLoggingSettingsConfigurationFile);
                _isValidFileName = true;

                return _fileName;
            }
            internal set => _fileName = value;
        }

        [XmlIgnore]
        public string InternalFileName { get => FileName; set => _fileName = value; }

        public ChangeLoggingSettings Load()
        {
            ChangeLoggingSettings settings = null;

            try
            {
                // Reading FileName also marks the static path valid for a later Save.
                string filePath = FileName;

                if (FileExists(filePath))
                {
                    // The FromXmlFile extension returns a new object, not this one, and that new
                    // object is what becomes Instance.
                    settings = this.FromXmlFile<ChangeLoggingSettings>(filePath, false);
                    settings.IsLoaded = true;
                }
                else
                {
                    // The defaults count as loaded too, so the manager keeps handing out this
                    // object and changes made to it are not lost by a reload.
                    settings = new ChangeLoggingSettings { IsLoaded = true };
                }
            }
            catch (Exception ex)
            {
                // On any error settings stays null, so null is returned and Instance is set to
                // null; the next read of Instance then builds a default object.
                Log.Error($"[Load] - ex", ex);
            }

            if (settings != null)
            {
                // The version is raised before the snapshot is taken, so the snapshot and the live
                // object agree and HasChanges is false straight after loading.
                settings.SettingsVersion = ActualSettingsVersion;

                settings?.MakeSaveCopy();
            }

            // Replaces the shared singleton even when settings is null.
            _instance = settings;

            return settings;
        }

        public void Save()
        {
            // Skips the write when nothing differs from the last snapshot or no path has been
            // computed yet.
            if (_isValidFileName && this != _saveCopy)
            {
                try
                {
                    var filePath = FileName;

                    SettingsVersion = ActualSettingsVersion;
                    // The version is stamped first, so the file always records
                    // ActualSettingsVersion.
                    this.ToXmlFile(this, filePath);

                    // The snapshot is refreshed only after a successful write, so a failed write
                    // leaves HasChanges true.
                    _saveCopy = Clone();
                }
                catch (Exception ex)
                {
                    // Write failures are logged and not rethrown, so Save gives the caller no sign
                    // of whether the file was written.
                    Log.Error(PlantToolResources.Resources.PlantToolsResources.Msg_FailedToSavePaletteState, ex);
                }
            }
        }

        public override bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles, bool forDownload = false)
        {
            // Adds nothing to the list and reports false.
            return false;
        }

        #endregion // ISetting implementation
    }
}
