/*
 * Holds the user settings of the PDM start/setup tool as an XML-serialized object with nested
 * setting groups, and reads, migrates, compares and writes them in a machine-wide application data
 * folder. Load picks the file, and FromXmlFile deserializes it: a version 1 file is converted
 * through PDMSettingsEXEV1 and the V1 AssignFrom. FromXmlFile then reattaches the nested groups to
 * their parent and takes a snapshot with MakeSaveCopy. HasChanges and Save compare the live object
 * with that snapshot through Compare, reached via the == and != operators, and each successful
 * write refreshes the snapshot. The IsLoading and IsCloning flags keep the AutoCADVersion setter
 * from raising its event while data is loaded or copied, and RaiseSettingsChanged routes change
 * notifications to the matching event.
 */
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs.BaseData;
using FenroNor.PlantProjectConfig.Configs.PDMSettings.Utils;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolsCommon;
using Autodesk.ProcessPower.ProjectManager;
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.PDMSettings
{
    /// <summary>
    /// Contains the settings for the PDM start/setup tool.
    /// </summary>
    [XmlRoot("Settings")]
    public class PDMSettingsEXE : BaseSettingsRaw
    {
        #region ReadOnly Properties
        /// <summary>
        /// Resolved through LogHelper on every access; the copy and save paths use it to record
        /// exceptions.
        /// </summary>
        private static ILog Log { get { return LogHelper.Log(); } }

        /// <summary>
        /// File name of the current settings format; CalcFileName combines it with AppDataPath.
        /// </summary>
        private const string SetupFileName = "PlantDataManagerEXE.xml";

        /// <summary>
        /// Current format version. It is stamped on construction, on every copy and on every save.
        /// FromXmlFile compares it with the version read from a file to decide whether a version 1
        /// migration is needed.
        /// </summary>
        public static readonly int _settingsVersion = 3;

        /// <summary>
        /// Uses CommonApplicationData rather than a per-user folder, so all users of the computer
        /// share the same settings file.
        /// </summary>
        private static string AppDataPath { get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "FenroNor", "PlantTools", "PlantDataManager"); } }
        #endregion

        #region Further Properties
        /// <summary>
        /// Snapshot of the last loaded or saved state that change detection and conditional saving
        /// compare against; null until MakeSaveCopy runs.
        /// </summary>
        private PDMSettingsEXE _saveCopy;
        /// <summary>
        /// This event is raised when the highlight color changes.
        /// </summary>
        public event EventHandler HighlightColorChanged;
        /// <summary>
        /// The event is raised when the AutoCAD version for BIM 360 Document connection changes
        /// </summary>
        public event EventHandler AutoCADVersionChanged;
        /// <summary>
        /// The event is raised when the 'Selection List Behaviour' setting property should update.
        /// </summary>
        public event EventHandler SelectionListBehaviourChanged;

        /// <summary>
        /// The event is raised when a setting should update.
        /// </summary>
        public event EventHandler<SettingsChangedEventArgs> SettingsChanged;

        /// <summary>
        /// Created lazily by the LockUtilities property.
        /// </summary>
        private LockUtilities _lockUtilities;
        #endregion

        /// <summary>
        /// Default for new instances and for XML without an AutocadVersion element;
        /// IsBim360Possible is derived from it.
        /// </summary>
        private AutoCADVersion _autoCADVersion = AutoCADVersion.AC2026;
        #region Constructors
        /// <summary>
        /// Creates every nested group with this instance as its parent, so a fresh object such as
        /// the default written by Load has no null groups, and stamps the current format version.
        /// </summary>
        public PDMSettingsEXE()
        {
            ColorSettings = new SettingsColors(this);
            OthersSettings = new PDMSettingsOthers(this);
            SelectionBehaviour = new PDMSettingsSelectionBehaviour(this);
            ViewOptions = new PDMSettingsViewOptions(this);
            AutosaveSettings = new PDMSettingsAutosave(this);
            SettingsVersion = _settingsVersion;
        }

        /// <summary>
        /// Migration constructor: this() builds the defaults first, then the V1 values overwrite
        /// them.
        /// </summary>
        public PDMSettingsEXE(PDMSettingsEXEV1 src) : this()
        {
            this.AssignFrom(src);
        }
        #endregion

        /// <summary>
        /// Path of the current-format file; Save always writes here, whatever FileName holds.
        /// </summary>
        public static string CalcFileName
        {
            get
            {
                return Path.Combine(AppDataPath, SetupFileName);
            }
        }

        // Singleton Access
        private static PDMSettingsEXE _instance;
        /// <summary>
        /// Creates a default instance on first read. FromXmlFile later replaces it with the loaded
        /// object, and the internal setter lets code in the same assembly swap it.
        /// </summary>
        public static PDMSettingsEXE Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PDMSettingsEXE();
                }
                return _instance;
            }
            internal set
            {
                _instance = value;
            }
        }


        [XmlElement(ElementName = "Colors")]
        public SettingsColors ColorSettings { get; set; }

        [XmlElement(ElementName = "CLIFileWatcher")]
        public bool CLIFileWatcher { get; set; }

        [XmlElement(ElementName = "ExecuteSqlScriptsOnProjectLoad")]
        public bool ExecuteSqlScriptsOnProjectLoad { get; set; } = true;

        /// <summary>
        /// This flag and the next two default to true and have ShouldSerialize methods, so the XML
        /// contains them only when they are false; a file without the element loads as true.
        /// </summary>
        [XmlElement(ElementName = "ExecuteTagConflictCheckOnProjectLoad")]
        public bool ExecuteTagConflictCheckOnProjectLoad { get; set; } = true;

        [XmlElement(ElementName = "ReloadOtherUsersDataCachesForTagConflicts")]
        public bool ReloadOtherUsersDataCachesForTagConflicts { get; set; } = true;

        [XmlElement(ElementName = "CacheExistingTags")]
        public bool CacheExistingTags { get; set; } = true;

        [XmlElement(ElementName = "DWGTrueViewPath")]
        public string DWGTrueViewPath { get; set; }

        [XmlElement(ElementName = "AutocadVersion")]
        public AutoCADVersion AutoCADVersion
        {
            get
            {
                return _autoCADVersion;
            }
            set
            {
                // The event fires only on a real change and not while IsLoading or IsCloning is
                // set, so deserialization and AssignFrom do not notify listeners.
                if (value != _autoCADVersion)
                {
                    _autoCADVersion = value;
                    if (IsLoadingOrCloning == false)
                    {
                        if (AutoCADVersionChanged != null)
                            AutoCADVersionChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary> Is the BIM 360 Document CAD plugin installed for selected AutoCAD </summary>
        [XmlIgnore]
        public bool IsBim360Possible
        {
            get
            {
                // Relies on the enum's numeric order: any version declared at or after AC2023
                // counts.
                return AutoCADVersion >= AutoCADVersion.AC2023;
            }
        }

        [XmlElement(ElementName = "SelectionListBehaviour")]
        public PDMSettingsSelectionBehaviour SelectionBehaviour { get; set; }

        [XmlElement(ElementName = "Others")]
        public PDMSettingsOthers OthersSettings { get; set; }

        /// <summary>
        /// XmlSerializer calls ShouldSerialize&lt;Property&gt; to decide whether to write the
        /// element; returning true only for false keeps the default value out of the file.
        /// </summary>
        public bool ShouldSerializeExecuteTagConflictCheckOnProjectLoad()
        {
            return ExecuteTagConflictCheckOnProjectLoad == false;
        }

        public bool ShouldSerializeReloadOtherUsersDataCachesForTagConflicts()
        {
            return ReloadOtherUsersDataCachesForTagConflicts == false;
        }

        public bool ShouldSerializeCacheExistingTags()
        {
            return CacheExistingTags == false;
        }

        [XmlElement(ElementName = "ViewOptions")]
        public PDMSettingsViewOptions ViewOptions { get; set; }

        [XmlElement(ElementName = "Autosave")]
        public PDMSettingsAutosave AutosaveSettings { get; set; }

        /// <summary>
        /// True as long as Load From XMLFile, when XML Deserializer is active
        /// </summary>
        [XmlIgnore]
        public bool IsLoading { get; set; }

        /// <summary>
        /// AssignFrom sets this on both source and target for the duration of a copy.
        /// </summary>
        [XmlIgnore]
        public bool IsCloning { get; set; }

        [XmlIgnore]
        public bool IsLoadingOrCloning
        {
            get
            {
                // Either flag suppresses AutoCADVersionChanged.
                return IsLoading || IsCloning;
            }
        }

        /// <summary>
        /// Determines if the settings have changed. Is Used to determine
        /// if we want to write out the changes.
        /// Can also be used to Undo the changes.
        /// </summary>
        /// <returns>True if any setting has changed, otherwise False</returns>
        public bool HasChanges()
        {
            // The != operator runs Compare against SaveCopy. When no snapshot exists yet, SaveCopy
            // is null and the static Equals returns false, so the object counts as changed.
            bool result = this != this.SaveCopy;
            if (!result)
            {
                result = AreTablesMissing();
            }
            return result;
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
            // Clone(true) builds a new instance and forwards makeSaveCopy to the Clone call of
            // each nested group.
            this.SaveCopy = (PDMSettingsEXE)Clone(true);
        }

        public bool IsValid()
        {
            return true;
        }

        public PDMSettingsEXE Clone(bool makeSaveCopy = false)
        {
            // The new instance already holds default groups from the constructor; AssignFrom then
            // replaces them with clones of this instance's groups.
            PDMSettingsEXE result = new PDMSettingsEXE();
            result.AssignFrom(this, makeSaveCopy);
            return result;
        }

        public void AssignFrom(PDMSettingsEXE src, bool makeSaveCopy = false)
        {
            // Flagging both sides suppresses AutoCADVersionChanged during the copy, and the
            // finally block clears both flags even when an assignment throws.
            src.IsCloning = IsCloning = true;
            try
            {
                CLIFileWatcher = src.CLIFileWatcher;
                DWGTrueViewPath = src.DWGTrueViewPath;
                // When a group on the source is null, the null-conditional skips Clone and the
                // group here becomes null as well.
                ColorSettings = (SettingsColors)src.ColorSettings?.Clone(makeSaveCopy);
                AutoCADVersion = src.AutoCADVersion;
                OthersSettings = (PDMSettingsOthers)src.OthersSettings?.Clone(makeSaveCopy);
                ExecuteSqlScriptsOnProjectLoad = src.ExecuteSqlScriptsOnProjectLoad;
                ExecuteTagConflictCheckOnProjectLoad = src.ExecuteTagConflictCheckOnProjectLoad;
                ReloadOtherUsersDataCachesForTagConflicts = src.ReloadOtherUsersDataCachesForTagConflicts;
                CacheExistingTags = src.CacheExistingTags;
                SelectionBehaviour = (PDMSettingsSelectionBehaviour)src.SelectionBehaviour?.Clone(makeSaveCopy);
                ViewOptions = (PDMSettingsViewOptions)src.ViewOptions?.Clone(makeSaveCopy);
                AutosaveSettings = (PDMSettingsAutosave)src.AutosaveSettings?.Clone(makeSaveCopy);
                FileName = src.FileName.StringCopy();
                // The version is always the current one, whatever value the source carried.
                SettingsVersion = _settingsVersion;
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown; properties assigned before the failure
                // keep their new values.
                Log.Error(ex.Message, ex);
            }
            finally
            {
                src.IsCloning = IsCloning = false;
            }
        }

        /// <summary>
        /// Copies the items of a PDMSettingsEXEV1 into this class
        /// </summary>
        /// <param name="src">PDMSettingsEXEV1</param>
        /// <param name="makeSaveCopy">Will be the same as src.MakeSaveCopy</param>
        public void AssignFrom(PDMSettingsEXEV1 src, bool makeSaveCopy = false)
        {
            src.IsCloning = IsCloning = true;
            try
            {
                // First: Globals from version 1 are new to every user profile UNLESS there is already a PlantToolsSettings saved where the values should be added.
                if (SettingsManager.Instance.PlantToolsSettings.IsLoaded == false)
                {
                    SettingsManager.Instance.PlantToolsSettings.AutomaticUpdateCheck = src.AutomaticUpdateCheck;
                    SettingsManager.Instance.PlantToolsSettings.ConnectionSettings = (ConnectionSettings)src.ConnectionSettings?.Clone(makeSaveCopy);
                }
                if (!string.IsNullOrEmpty(src.SkinName))
                {
                    // The skin from the old file is applied only when no preferred skin is stored
                    // yet or the stored one differs, so an unchanged skin is not set again.
                    if (string.IsNullOrEmpty(PlantToolsAllModule.AllModuleSettings.PreferredSkinStyle) || src.SkinName.Equals(PlantToolsAllModule.AllModuleSettings.PreferredSkinStyle) == false)
                    {
                        PlantToolsAllModule.AllModuleSettings.PreferredSkinStyle = src.SkinName;
                        PlantToolSkins.SetSkinStyle(src.SkinName, true);
                    }
                }

                // Each nested group is rebuilt from defaults with this instance as parent, then
                // filled from the matching flat properties of the V1 object.
                ColorSettings = new SettingsColors(this);
                ColorSettings.Status003Color = src.Status003Color;
                ColorSettings.Status002Color = src.Status002Color;
                ColorSettings.Status001Color = src.Status001Color;
                ColorSettings.Status004Color = src.Status004Color;
                ColorSettings.Status005Color = src.Status005Color;
                ColorSettings.Status006Color = src.Status006Color;
                ColorSettings.Status007Color = src.Status007Color;

                AutoCADVersion = src.AutoCADVersion;

                OthersSettings = new PDMSettingsOthers(this);
                OthersSettings.AutomaticallyRefreshData = src.AutomaticallyRefreshData;
                OthersSettings.NoSaveChangesDialogOnRefresh = src.NoSaveChangesDialogOnRefresh;
                OthersSettings.SaveChangesDialogOnRefreshOption = src.SaveChangesDialogOnRefreshOption;
                OthersSettings.UpdateLinkConfigurationsOnProjectLoad = src.UpdateLinkConfigurationsOnProjectLoad;
                OthersSettings.UpdateCalculationsOnProjectLoad = src.UpdateCalculationsOnProjectLoad;
                OthersSettings.PurgeLocalDataCache = src.PurgeLocalDataCache;
                OthersSettings.GroupPLG = src.GroupPLG;
                OthersSettings.DrawingNumberDelimiter = src.DrawingNumberDelimiter.StringCopy();
                OthersSettings.OpenAssignTagDialogOnNPOCreation = src.OpenAssignTagDialogOnNPOCreation;

                SelectionBehaviour = new PDMSettingsSelectionBehaviour(this);
                SelectionBehaviour.RestrictToSelectionList = src.RestrictToSelectionList;
                SelectionBehaviour.SelectionListAutoComplete = src.SelectionListAutoComplete;

                ViewOptions = new PDMSettingsViewOptions(this);
                ViewOptions.HideEmptyColumns = src.HideEmptyColumns;
                ViewOptions.ShowAllObjects = src.ShowAllObjects;
                ViewOptions.HideRecordsWithoutChangeHistory = src.HideRecordsWithoutChangeHistory;
                ViewOptions.JumpToNewlyCreatedObjects = src.JumpToNewlyCreatedObjects;
                ExecuteSqlScriptsOnProjectLoad = src.ExecuteSqlScriptsOnProjectLoad;
                // AutosaveSettings keeps its defaults, since no V1 value is copied into it.
                // CLIFileWatcher, DWGTrueViewPath and the three tag-related flags likewise keep
                // their constructor values.
                AutosaveSettings = new PDMSettingsAutosave(this);
                // Points FileName at the current-format path rather than the V1 file the data came
                // from.
                FileName = CalcFileName.StringCopy();
                SettingsVersion = _settingsVersion;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
            finally
            {
                src.IsCloning = IsCloning = false;
            }
        }

        /// <summary>
        /// Applies the changes so they are reflected inside the project
        /// </summary>
        /// <param name="prj">Project in which the changes should occur.</param>
        /// <param name="valueSave">Dictionary of values</param>
        /// <returns>True if any changes to the project occurred. False if there are no project changes. True does not say that there were project changes.</returns>
        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            bool result = HasChanges();
            bool prjSettingsChanged = false;

            prjDbChanges = prjDbChanges || prjSettingsChanged;

            return result;
        }

        public bool Compare(PDMSettingsEXE second)
        {
            // Field-by-field equality that backs the == and != operators and Equals(object).
            if (second == null) return false;
            // Nested groups are compared with the != operator of their own types, so those types
            // decide what counts as equal for these terms.
            if (CLIFileWatcher != second.CLIFileWatcher ||
                DWGTrueViewPath != second.DWGTrueViewPath ||
                ColorSettings != second.ColorSettings ||
                AutoCADVersion != second.AutoCADVersion ||
                OthersSettings != second.OthersSettings ||
                SelectionBehaviour != second.SelectionBehaviour ||
                ViewOptions != second.ViewOptions ||
                AutosaveSettings != second.AutosaveSettings ||
                ExecuteSqlScriptsOnProjectLoad != second.ExecuteSqlScriptsOnProjectLoad ||
                ExecuteTagConflictCheckOnProjectLoad != second.ExecuteTagConflictCheckOnProjectLoad ||
                ReloadOtherUsersDataCachesForTagConflicts != second.ReloadOtherUsersDataCachesForTagConflicts ||
                CacheExistingTags != second.CacheExistingTags)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Backs the operators: two nulls are equal, exactly one null is not, and otherwise Compare
        /// decides.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null) return true;

            if (first == null) return false;
            if (second == null) return false;

            PDMSettingsEXE _first = (PDMSettingsEXE)first;
            return _first.Compare((PDMSettingsEXE)second);
        }

        public override bool Equals(object second)
        {
            if (second == null) return false;
            PDMSettingsEXE _second = second as PDMSettingsEXE;
            if (_second != null) return Compare(_second);
            return false;
        }

        public static bool operator ==(PDMSettingsEXE first, PDMSettingsEXE second)
        {
            // Casting to object selects the static Equals above, whose null checks compare object
            // references instead of re-entering this operator.
            return Equals((object)first, (object)second);
        }

        public static bool operator !=(PDMSettingsEXE first, PDMSettingsEXE second)
        {
            return !Equals((object)first, (object)second);
        }

        /// <summary>
        /// Mixes the properties Compare checks. Each step XORs one property's hash into the running
        /// value and multiplies by 3, and unchecked lets the product wrap instead of throwing. For
        /// example, starting from 7*3 = 21, the running value is XORed and multiplied term by term;
        /// the last term, DWGTrueViewPath, is XORed without the multiply.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = unchecked(7 * 3);
            hash = unchecked((hash ^ ColorSettings?.GetHashCode() ?? 0) * 3);
            hash = unchecked((hash ^ AutoCADVersion.GetHashCode()) * 3);
            hash = unchecked((hash ^ OthersSettings?.GetHashCode() ?? 0) * 3);
            hash = unchecked((hash ^ ExecuteSqlScriptsOnProjectLoad.GetHashCode()) * 3);
            hash = unchecked((hash ^ ExecuteTagConflictCheckOnProjectLoad.GetHashCode()) * 3);
            hash = unchecked((hash ^ ReloadOtherUsersDataCachesForTagConflicts.GetHashCode()) * 3);
            hash = unchecked((hash ^ CacheExistingTags.GetHashCode()) * 3);
            hash = unchecked((hash ^ SelectionBehaviour?.GetHashCode() ?? 0) * 3);
            hash = unchecked((hash ^ ViewOptions?.GetHashCode() ?? 0) * 3);
            hash = unchecked((hash ^ AutosaveSettings?.GetHashCode() ?? 0) * 3);
            hash = unchecked((hash ^ CLIFileWatcher.GetHashCode()) * 3);
            hash = unchecked(hash ^ (DWGTrueViewPath?.GetHashCode() ?? 0));
            return hash;
        }

        /// <summary>
        /// Excluded from XML so the snapshot is never written to the file.
        /// </summary>
        [XmlIgnore]
        public PDMSettingsEXE SaveCopy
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

        /// <summary>
        /// A V1 file takes precedence over the current-format file. If neither file exists, a
        /// default object is saved to the current path: having no snapshot yet, Save writes it and
        /// takes one. Only the file branch replaces Instance, which happens inside FromXmlFile.
        /// </summary>
        public PDMSettingsEXE Load()
        {
            PDMSettingsEXE result = null;
            string fileName = CalcFileName;
            if (File.Exists(PDMSettingsEXEV1.CalcFileName))
            {
                fileName = PDMSettingsEXEV1.CalcFileName;
            }
            if (File.Exists(fileName))
            {
                result = FromXmlFile(fileName);
            }
            else
            {
                result = new PDMSettingsEXE();
                result.FileName = CalcFileName;
                result.Save();
            }
            return result;
        }

        /// <summary>
        /// Load a PDMSettingsExe from the specified XML file.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public PDMSettingsEXE FromXmlFile(string fileName)
        {
            PDMSettingsEXE result = null;
            IsLoading = true;
            try
            {
                // The V1 path overrides the argument whenever that file exists, so the caller's
                // fileName is used only when there is no V1 file.
                if (File.Exists(PDMSettingsEXEV1.CalcFileName))
                {
                    fileName = PDMSettingsEXEV1.CalcFileName;
                }
                int fileVersion = _settingsVersion;
                // A missing file leaves fileVersion at the current version and sends it to the
                // normal deserializer.
                if (File.Exists(fileName))
                {
                    fileVersion = BaseSettingsRaw.GetVersion(fileName, _settingsVersion);
                }
                bool createVersion = false;
                // Version 1 migration writes a backup, reads the old file through the V1 class and
                // converts it with the migration constructor. It then deletes the old file and
                // sets createVersion so the new format is saved below.
                if (fileVersion == 1)
                {
                    BaseSettingsRaw.CreateBakFile(fileName, fileVersion);

                    result = new PDMSettingsEXE(PDMSettingsEXEV1.Instance.FromXmlFile(fileName));
                    File.Delete(fileName);
                    createVersion = true;
                }
                else
                {
                    // Any version other than 1 is deserialized directly into the current class.
                    result = BaseSettingsRaw.FromXmlFile<PDMSettingsEXE>(fileName);
                }
                // Keeps the loaded object's setters quiet until loading completes.
                result.IsLoading = true;
                // The parent reference is not serialized.
                // Hence we have to set it for the embedded classes.
                result.ColorSettings.PDMSettingsEXE = result;
                result.OthersSettings.PDMSettingsEXE = result;
                result.SelectionBehaviour.PDMSettingsEXE = result;
                result.ViewOptions.PDMSettingsEXE = result;
                result.AutosaveSettings.PDMSettingsEXE = result;
                // FileName always ends up at the current-format path, even when a V1 file or
                // another path was read.
                fileName = CalcFileName;
                result.FileName = fileName;
                if (createVersion == true)
                {
                    // The converted object has no snapshot yet, so Save always writes it in the
                    // new format.
                    result.Save();
                }
                result.MakeSaveCopy();

                // Loading replaces the singleton, so Instance returns the loaded object
                // afterwards.
                _instance = result;
                result.IsLoading = false;
            }
            finally
            {
                // Clears the flag on the instance this method was called on, which is a different
                // object from result.
                IsLoading = false;
            }

            return result;
        }

        /// <summary>
        /// Saves the settings to the file
        /// </summary>
        public void Save(bool forceSave = false)
        {
            // Writes to CalcFileName regardless of FileName; forceSave writes even when nothing
            // differs from the snapshot.
            if (!string.IsNullOrEmpty(PDMSettingsEXE.CalcFileName))
            {
                ToXmlFileInternal(PDMSettingsEXE.CalcFileName, false, forceSave);
            }
        }

        public void ToXmlFileInternal(string fileName, bool setAccessToAll, bool forceSave = false)
        {
            SettingsVersion = _settingsVersion;
            // Without forceSave the file is written only when Compare finds a difference from the
            // snapshot. A successful write refreshes the snapshot, so a second Save without edits
            // writes nothing.
            if (forceSave || (this != _saveCopy))
            {
                try
                {
                    base.ToXmlFileInternal(this, fileName, setAccessToAll);
                    this.MakeSaveCopy();
                }
                catch (Exception ex)
                {
                    Log.Error("[Save] - ex", ex);
                    // Rethrows after logging so the caller sees the failure; the snapshot is not
                    // refreshed, so the changes still count as unsaved.
                    throw;
                }
            }


            // The shared PlantToolsSettings are saved on every call, including calls where this
            // file was not written.
            SettingsManager.Instance.PlantToolsSettings.Save();
        }

        [XmlIgnore]
        public LockUtilities LockUtilities
        {
            get
            {
                // Built on first access with the FileName of that moment; a later change of
                // FileName does not reach the existing object.
                if (_lockUtilities == null) _lockUtilities = new LockUtilities(PDMSettingsEXE.SettingsId, this.FileName, false);
                return _lockUtilities;
            }
        }

        public void SetLock()
        {
            LockUtilities.SetLock();
        }

        public void ReleaseLock()
        {
            LockUtilities.ReleaseLock();
        }

        public LockInfo HasLock()
        {
            return LockUtilities.HasLock();
        }


        /// <summary>
        /// Fixed identifier handed to LockUtilities together with the file name.
        /// </summary>
        static readonly public Guid SettingsId = new Guid("8b21b0b4-aed3-46e9-85bd-32d247d18aba");

        internal void OnSettings_LanguageChanged(object sender, EventArgs e)
        {
            // Forwards a language change as a generic SettingsChanged notification of type
            // Language.
            RaiseSettingsChanged(ElriTor.Enums.SettingsChangeType.Language);
        }

        internal void RaiseSettingsChanged(ElriTor.Enums.SettingsChangeType changeType)
        {
            // Highlight colour and selection-list behaviour changes go to their dedicated events
            // and stop there. Every other change type goes to SettingsChanged with the type in its
            // arguments.
            if (changeType == ElriTor.Enums.SettingsChangeType.HighlightColor)
            {
                if (HighlightColorChanged != null)
                    HighlightColorChanged(this, EventArgs.Empty);
                return;
            }

            if (changeType == ElriTor.Enums.SettingsChangeType.SelectionListBehaviour)
            {
                if (SelectionListBehaviourChanged != null)
                    SelectionListBehaviourChanged(this, EventArgs.Empty);
                return;
            }

            if (SettingsChanged != null)
                SettingsChanged(this, new SettingsChangedEventArgs(changeType));
        }

    }
}
