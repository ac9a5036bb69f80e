/*
 * Holds the project's list of VersionsRevisions configurations as a process-wide instance, read
 * from and written to an XML file in the project folder. Add, Rename and Remove change the list
 * and record the removed names and the old-to-new name pairs. Save writes the file, takes a fresh
 * SaveCopy snapshot, and then carries those recorded names into the category and plant reporter
 * settings held by SettingsManager. HasChanges and Reset work against the snapshot that Load and
 * MakeSaveCopy create. The expected order is Load, then edits, then Save or ApplyChanges.
 */
using FenroNor.AcPlant.Project;
using FenroNor.PlantProjectConfig.Configs.BaseData;
using FenroNor.PlantProjectConfig.Configs.CategoryConfig;
using FenroNor.PlantProjectConfig.Configs.RevDefinitionConfig;
using FenroNor.PlantProjectConfig.Configs.PRSettings;
using FenroNor.PlantProjectConfig.Interfaces;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using Autodesk.ProcessPower.ProjectManager;
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.VersionsRevisionsConfig
{
    [XmlRoot("Settings")]
    public class VersionsRevisionsSettings : ConfigsBase
    {
        /// <summary>
        /// Backing field of Instance; Load replaces it unless ignoreDefault is set.
        /// </summary>
        private static VersionsRevisionsSettings _instance;

        /// <summary>
        /// Passed to the base class together with the file name and the settings version.
        /// </summary>
        public static readonly Guid _settingsId = new Guid("e52e87f0-2736-47be-a3f8-2350c42d05a1");
        public const string VersionsRevisionsSettingsConfigurationFile = "VersionsRevisionsSettings.xml";
        public const string VersionsRevisionsSettingsFolder = @"ACPlantTools\PluginUtils";
        /// <summary>
        /// Stamped into SettingsVersion on load, clone and save.
        /// </summary>
        public const int ActualSettingsVersion = 1;

        private static string _fileName;
        /// <summary>
        /// Static, so every instance shares one accessor; the assignments in the clone methods
        /// write this same field.
        /// </summary>
        private static IProjectCategorizedPropertyAccessor _prjCategorizedPropsAccessor;
        /// <summary>
        /// Names removed since the last Save; RenameRemovedVersionRevisionKeys consumes the list
        /// and sets it to null.
        /// </summary>
        private List<string> _removedVersionsRevisions;
        /// <summary>
        /// Maps old configuration names to their replacements; filled by Rename_Internal and by the
        /// removal remapping, applied and cleared in RenameUsedVersionRevisionKeys.
        /// </summary>
        private Dictionary<string, string> _renamedVersionsRevisions;
        /// <summary>
        /// Collects the configurations that Rename_Internal renamed; set to null after key
        /// propagation and on Load.
        /// </summary>
        private List<VersionsRevisions> _versionsRevisionsForRename;

        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// The base receives FileName as computed at construction time, from the current project
        /// folder path.
        /// </summary>
        public VersionsRevisionsSettings() : base(_settingsId, FileName, ActualSettingsVersion)
        {
            try
            {
                // Every construction, including the ones in Clone, replaces the shared instance
                // with the new object.
                Instance = this;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        public static VersionsRevisionsSettings Instance
        {
            get
            {
                // Creates an empty instance on first access; the constructor itself also assigns
                // Instance.
                _instance ??= new VersionsRevisionsSettings();
                return _instance;
            }
            internal set { _instance = value; }
        }

        public List<VersionsRevisions> Configurations { get; set; }

        public bool Contains(string configurationName)
        {
            if (string.IsNullOrWhiteSpace(configurationName))
            {
                return false;
            }
            // The match is case-insensitive under the current culture, so "rev" finds "Rev".
            return Configurations != null && Configurations.Any(o => o.Name.Equals(configurationName, StringComparison.CurrentCultureIgnoreCase));
        }

        public bool Contains(VersionsRevisions versionsRevisions)
        {
            return (versionsRevisions != null && Contains(versionsRevisions.VersionsRevisionsGuid));
        }

        public bool Contains(Guid versionsRevisionsGuid)
        {
            return Configurations != null && Configurations.Any(o => o.VersionsRevisionsGuid == versionsRevisionsGuid);
        }

        /// <summary>
        /// Returns the same object after making its GUID and name unique within the list; a null
        /// argument is returned unchanged.
        /// </summary>
        public VersionsRevisions Add(VersionsRevisions configuration)
        {
            if (configuration != null)
            {
                // Sets the back-reference before any checks, so a configuration taken from another
                // settings object is re-parented here.
                configuration.Parent = this;
                Configurations ??= new List<VersionsRevisions>();

                Guid configurationGuid = configuration.VersionsRevisionsGuid;
                string configurationName = configuration.Name;
                string configurationNameNew = configurationName;

                if (Contains(configurationGuid))
                {
                    // A GUID that is already taken is replaced with a fresh one instead of the
                    // configuration being rejected.
                    configuration.VersionsRevisionsGuid = Guid.NewGuid();
                }

                if (Contains(configurationName))
                {
                    // Appends an increasing counter until the name is free: if "Rev" and "Rev (1)"
                    // exist, the new entry becomes "Rev (2)".
                    int i = 1;
                    while (Contains(configurationNameNew))
                    {
                        configurationNameNew = $"{configurationName} ({i++})";
                    }
                    configuration.Name = configurationNameNew;
                }

                if (configuration.SaveCopy == null)
                {
                    // Gives the configuration its own baseline when it has none yet.
                    configuration?.MakeSaveCopy();
                }
                Configurations.Add(configuration);
                // Sorting after each insert means list positions do not follow insertion order.
                Sort();
            }
            return configuration;
        }

        /// <summary>
        /// Unlike Add(VersionsRevisions), this overload adds no suffix: a blank or existing name
        /// returns null and adds nothing.
        /// </summary>
        public VersionsRevisions Add(string configurationName)
        {
            VersionsRevisions configuration = null;
            if (!string.IsNullOrWhiteSpace(configurationName))
            {
                Configurations ??= new List<VersionsRevisions>();
                if (!Contains(configurationName))
                {
                    configuration = new VersionsRevisions()
                    {
                        Name = configurationName,
                        RevisionDefinition = new RevDefinition(),
                        SettingsColors = new SettingsColors(this),
                        IsNewVersionsRevisions = true,
                    };
                    configuration = Add(configuration);
                }
            }
            return configuration;
        }

        /// <summary>
        /// isActivated reports the Enabled flag of the revision definition used, even when no
        /// configuration is created.
        /// </summary>
        public VersionsRevisions Add(Category category, out bool isActivated)
        {
            isActivated = false;
            VersionsRevisions config = null;
            if (category != null)
            {
                config = FromCategory(category, out isActivated, true);
                if (config != null)
                {
                    config = Add(config);
                }
            }
            return config;
        }

        /// <summary>
        /// Builds a configuration without adding it. The result is null when the category is null,
        /// no revision definition can be obtained, or a configuration already has the definition's
        /// GUID.
        /// </summary>
        public VersionsRevisions FromCategory(Category category, out bool isActivated,  bool checkConfigName = true)
        {
            VersionsRevisions config = null;
            isActivated = false;
            if (category != null)
            {
                Configurations ??= new List<VersionsRevisions>();
                string name = category.Name;
                RevDefinition revisionDefinition = null;
                // An incomplete category definition is replaced by the default definition for the
                // category type.
                if (category.HasCompleteRevDefinition)
                {
                    revisionDefinition = category.RevisionDefinition;
                }
                else
                {
                    revisionDefinition = DefaultConfiguration.CreateDefaultRevisionDefinition(category.CategoryType);
                }
                if (revisionDefinition != null)
                {
                    Guid revDefGuid = (Guid)revisionDefinition.RevisionDefinitionGuid;
                    isActivated = (bool)revisionDefinition.Enabled;
                    // This checks the revision definition GUID against the configurations' own
                    // GUIDs, so a category whose definition was imported before is not imported
                    // again.
                    if (!Contains(revDefGuid))
                    {
                        string configurationNameNew = name;
                        // Passing false keeps the category name even if it collides; Add later
                        // resolves the clash when the result is added.
                        if (checkConfigName)
                        {
                            int i = 1;
                            while (Contains(configurationNameNew))
                            {
                                configurationNameNew = $"{name} ({i++})";
                            }
                        }
                        config = new VersionsRevisions()
                        {
                            Name = configurationNameNew,
                            RevisionDefinition = revisionDefinition.Clone(true),
                            SettingsColors = new SettingsColors(this),
                            IsNewVersionsRevisions = true
                        };
                    }
                }
            }
            return config;
        }

        public void Remove(string configurationName)
        {
            Remove_Internal(Get(configurationName));
        }

        public void Remove(VersionsRevisions versionRevision)
        {
            Remove_Internal(versionRevision);
        }

        /// <summary>
        /// Does nothing for null, unknown configurations, or the last remaining one, so the list
        /// never becomes empty through this path.
        /// </summary>
        private void Remove_Internal(VersionsRevisions versionRevision)
        {
            if (versionRevision != null && Contains(versionRevision) && Configurations.Count > 1)
            {
                _removedVersionsRevisions ??= new List<string>();
                // The name is kept so that Save can redirect settings that still refer to it.
                _removedVersionsRevisions.Add(versionRevision.Name);

                Configurations.Remove(versionRevision);
            }
        }

        /// <summary>
        /// Renames Version Revision options of category or plant reporter configurations which are using renamed or deleted version revisions
        /// </summary>
        private void RenameRemovedVersionRevisionKeys(out bool hasCategoryChanges, out bool hasPlantReporterChanges)
        {
            hasCategoryChanges = false;
            hasPlantReporterChanges = false;
            try
            {
                if ((_removedVersionsRevisions != null) &&
                    (_removedVersionsRevisions.Count > 0))
                {
                    CategorySettings categorySettings = SettingsManager.Instance.CategorySettings;
                    if ((categorySettings != null) &&
                        (categorySettings.Categories != null) &&
                        (categorySettings.Categories.Count > 0))
                    {
                        foreach (var configuration in categorySettings.Categories)
                        {
                            string versionRevisionKey = configuration.RevisionDefinitionKey;
                            if (!string.IsNullOrWhiteSpace(versionRevisionKey) &&
                                _removedVersionsRevisions.Contains(versionRevisionKey))
                            {
                                hasCategoryChanges = true;
                            }
                        }
                    }

                    PRSharedSettings prSharedSettings = SettingsManager.Instance.PRSharedSettings;
                    if (prSharedSettings != null)
                    {
                        string versionRevisionKey = prSharedSettings.RevisionDefinitionKey;
                        if (!string.IsNullOrWhiteSpace(versionRevisionKey) &&
                            _removedVersionsRevisions.Contains(versionRevisionKey))
                        {
                            hasPlantReporterChanges = true;
                        }
                    }

                    if (hasCategoryChanges || hasPlantReporterChanges)
                    {
                        // The replacement is the first remaining configuration in sorted order. If
                        // that one was itself removed, the loop takes the next name that was not
                        // removed. If every name was removed, the loop ends on the last name.
                        string nameOfFirstVersionRevision = Configurations.First().Name;
                        if (_removedVersionsRevisions.Contains(nameOfFirstVersionRevision))
                        {
                            foreach (var versionRevision in Configurations)
                            {
                                nameOfFirstVersionRevision = versionRevision.Name;
                                if (!_removedVersionsRevisions.Contains(nameOfFirstVersionRevision))
                                {
                                    break;
                                }
                            }
                        }
                        foreach (var removedVersionRevision in _removedVersionsRevisions)
                        {
                            _renamedVersionsRevisions ??= new Dictionary<string, string>();
                            // Overwrites any earlier rename target for the same old name.
                            _renamedVersionsRevisions[removedVersionRevision] = nameOfFirstVersionRevision;
                        }
                    }
                }
                // Cleared even when nothing referenced the removed names, so each removal is
                // considered only once.
                _removedVersionsRevisions = null;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        public VersionsRevisions Rename(VersionsRevisions versionRevision, string newName)
        {
            return Rename_Internal(versionRevision, newName);
        }

        /// <summary>
        /// Does nothing unless the configuration is in the list and the new name is not blank; the
        /// new name is not checked against existing names.
        /// </summary>
        private VersionsRevisions Rename_Internal(VersionsRevisions versionRevision, string newName)
        {
            if (versionRevision != null && Contains(versionRevision) && !string.IsNullOrWhiteSpace(newName))
            {
                _renamedVersionsRevisions ??= new Dictionary<string, string>();
                // Keyed by the name before this call, so renaming A to B and then B to C records
                // both A→B and B→C.
                _renamedVersionsRevisions[versionRevision.Name] = newName;

                _versionsRevisionsForRename ??= new List<VersionsRevisions>();
                _versionsRevisionsForRename.Add(versionRevision);

                versionRevision.Name = newName;
                // Renaming back to the original name clears the flag again.
                versionRevision.IsFreshRenamedVersionsRevisions = !newName.Equals(versionRevision.OriginalName);
                Sort();
            }
            return versionRevision;
        }

        /// <summary>
        /// Updates Version Revision options for category or plant reporter configurations which are using renamed version revisions
        /// </summary>
        private void RenameUsedVersionRevisionKeys()
        {
            try
            {
                if ((_renamedVersionsRevisions != null) &&
                    (_renamedVersionsRevisions.Count > 0))
                {
                    CategorySettings categorySettings = SettingsManager.Instance.CategorySettings;
                    bool isModifiedCategorySettings = false;
                    PRSharedSettings prSharedSettings = SettingsManager.Instance.PRSharedSettings;
                    bool isModifiedPRSharedSettings = false;
                    foreach (var pair in _renamedVersionsRevisions)
                    {
                        if ((categorySettings != null) &&
                            (categorySettings.Categories != null) &&
                            (categorySettings.Categories.Count > 0))
                        {
                            // string.Equals here is ordinal and case-sensitive, unlike the
                            // culture-insensitive-case lookup in Contains.
                            var categories = categorySettings.Categories.Where(o => !string.IsNullOrWhiteSpace(o.RevisionDefinitionKey) && o.RevisionDefinitionKey.Equals(pair.Key)).ToList();
                            if (categories.Count > 0)
                            {
                                foreach (Category category in categories)
                                {
                                    category.RevisionDefinitionKey = pair.Value;
                                }
                                isModifiedCategorySettings = true;
                            }
                        }

                        if (prSharedSettings != null)
                        {
                            string versionRevisionKey = prSharedSettings.RevisionDefinitionKey;
                            if (!string.IsNullOrWhiteSpace(versionRevisionKey) && versionRevisionKey.Equals(pair.Key))
                            {
                                prSharedSettings.RevisionDefinitionKey = pair.Value;
                                isModifiedPRSharedSettings = true;
                            }
                        }
                        
                    }
                    foreach (var versionRevision in Configurations)
                    {
                        // The flag is reset on every configuration, not only on the renamed ones.
                        versionRevision.IsFreshRenamedVersionsRevisions = false;
                    }


                    _versionsRevisionsForRename = null;
                    _renamedVersionsRevisions = null;

                    if (isModifiedCategorySettings)
                    {
                        categorySettings.Save();
                    }

                    if (isModifiedPRSharedSettings)
                    {
                        prSharedSettings.Save();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Updates version revision keys in category or plant reporter configurations
        /// </summary>
        private void UpdateCategoryAndPlantReporterVersionRevisionKeys()
        {
            try
            {
                RenameRemovedVersionRevisionKeys(out bool hasCategoryChanges, out bool hasPlantReporterChanges);
                RenameUsedVersionRevisionKeys();

                if (hasCategoryChanges || hasPlantReporterChanges)
                {
                    string title = PlantToolsResources.UpdateCategoryAndPlantReporterVersionRevisionKeys_Title;
                    // If only the plant reporter is affected, its name goes into the first
                    // placeholder and the other two stay empty. If both are affected, the text
                    // reads category line, connection line, plant reporter name.
                    string categoryLine = hasCategoryChanges ? PlantToolsResources.UpdateCategoryAndPlantReporterVersionRevisionKeys_Content_Category : PlantToolsResources.ApplicationPR_Name;
                    string prLine = hasCategoryChanges && hasPlantReporterChanges ? PlantToolsResources.ApplicationPR_Name : string.Empty;
                    string interCommunicationLine = hasCategoryChanges && hasPlantReporterChanges ? PlantToolsResources.UpdateCategoryAndPlantReporterVersionRevisionKeys_Content_ModuleConnection : string.Empty;

                    string content = string.Format(PlantToolsResources.UpdateCategoryAndPlantReporterVersionRevisionKeys_Content, categoryLine, interCommunicationLine, prLine);
                    // Joining a single-element list returns the content string itself.
                    string text = string.Join("|", new List<string>() { content });

                    PlantToolsCommon.GenericDialog.ShowInfo(1380, null, title, text);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Returns null for a blank or unknown name; the match is case-insensitive under the
        /// current culture.
        /// </summary>
        public VersionsRevisions Get(string configurationName)
        {
            VersionsRevisions config = null;
            if (Contains(configurationName))
            {
                config = Configurations.FirstOrDefault(o => o.Name.Equals(configurationName, StringComparison.CurrentCultureIgnoreCase));
            }
            return config;
        }

        public VersionsRevisions this[string configurationName]
        {
            get { return Get(configurationName); }
        }

        [XmlIgnore]
        public IProjectCategorizedPropertyAccessor PrjCategorizedPropsAccessor
        {
            get { return _prjCategorizedPropsAccessor; }
            set { _prjCategorizedPropsAccessor = value; }
        }

        /// <summary>
        /// The configurations are copied through Add, so each clone is re-parented to the new
        /// object and the list is sorted again. This parameterless overload is the one the call
        /// with no arguments in Save binds to.
        /// </summary>
        public VersionsRevisionsSettings Clone()
        {
            VersionsRevisionsSettings versionsRevisionsSettings = new VersionsRevisionsSettings()
            {
                PrjCategorizedPropsAccessor = this.PrjCategorizedPropsAccessor
            };
            if (Configurations != null)
            {
                versionsRevisionsSettings.Configurations = new List<VersionsRevisions>();
                foreach (var configuration in Configurations)
                {
                    versionsRevisionsSettings.Add(configuration?.Clone());
                }
            }

            versionsRevisionsSettings.SettingsVersion = ActualSettingsVersion;
            return versionsRevisionsSettings;
        }

        [XmlIgnore]
        public bool IsFirstVersion { get; set; }

        public bool HasChanges()
        {
            // The != operator runs Compare against the snapshot; when SaveCopy is null, the
            // comparison yields true, so unsaved settings count as changed.
            bool hasChanges = IsFirstVersion || (this != SaveCopy);

            if (!hasChanges)
            {
                // AreTablesMissing currently returns false, so this adds nothing to the result.
                return AreTablesMissing();
            }

            return hasChanges;
        }

        public bool AreTablesMissing()
        {
            return false;
        }

        public bool HasErrors()
        {
            bool hasErrrors = false;
            foreach (var versionsRevisions in Configurations)
            {
                if (versionsRevisions.HasErrors)
                {
                    return true;
                }
            }
            return hasErrrors;
        }

        public void MakeSaveCopy()
        {
            // The snapshot's list holds each configuration's own SaveCopy objects, and Add sets
            // their Parent to the snapshot.
            SaveCopy = Clone(true);
        }

        public bool IsValid()
        {
            return true;
        }

        public VersionsRevisionsSettings Clone(bool makeSaveCopy = false)
        {
            VersionsRevisionsSettings versionsRevisionsSettings = new VersionsRevisionsSettings()
            {
                PrjCategorizedPropsAccessor = _prjCategorizedPropsAccessor
            };
            versionsRevisionsSettings.AssignFrom(this, makeSaveCopy);

            versionsRevisionsSettings.SettingsVersion = ActualSettingsVersion;
            return versionsRevisionsSettings;
        }
        
        /// <summary>
        /// Replaces the list from src, whose Configurations must not be null. With makeSaveCopy
        /// set, each source configuration first takes a fresh SaveCopy, and that object is added
        /// instead of a clone.
        /// </summary>
        public void AssignFrom(VersionsRevisionsSettings src, bool makeSaveCopy = false)
        {
            Configurations = new List<VersionsRevisions>();
            foreach (var configuration in src.Configurations)
            {
                if (makeSaveCopy)
                {
                    configuration?.MakeSaveCopy();
                    Add(configuration.SaveCopy);
                }
                else
                {
                    Add(configuration?.Clone());
                }
            }
            // SettingsVersion is copied from the source, but Clone then overwrites it with
            // ActualSettingsVersion.
            SettingsVersion = src.SettingsVersion;
        }

        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            try
            {
                bool hasChanges = HasChanges();
                bool prjDbChanges_ = false;
                if (hasChanges)
                {
                    // Save runs HasChanges again and, after writing, also propagates renamed and
                    // removed keys.
                    Save();
                }
                // Keeps any true value that the caller passed in; this method never sets it to
                // true itself.
                prjDbChanges = prjDbChanges | prjDbChanges_;
                return hasChanges;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        public void Sort()
        {
            Dictionary<string, string[]> sortDict = new Dictionary<string, string[]>();
            // Sorts in place by NaturalCompare; Compare and GetHashCode depend on this order.
            Configurations.Sort((x, y) => StringUtils.NaturalCompare(x.Name, y.Name, sortDict));
        }

        public bool Compare(VersionsRevisionsSettings second)
        {
            if (second == null)
            {
                return false;
            }

            // Equality is positional: the same configurations in a different order compare as
            // unequal, which is why both sides are kept sorted.
            if (Configurations.Count != (second.Configurations.Count))
            {
                return false;
            }

            for (int i = 0; i < Configurations.Count; i++)
            {
                VersionsRevisions first_Configuration = Configurations[i];
                VersionsRevisions second_Configuration = second.Configurations[i];

                if (first_Configuration.VersionsRevisionsGuid != second_Configuration.VersionsRevisionsGuid)
                {
                    return false;
                }

                if (second.Configurations[i] == null || first_Configuration != second_Configuration)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Used by == and !=; two nulls are equal, a single null is not, and otherwise the result
        /// comes from Compare.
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

            return ((VersionsRevisionsSettings)first).Compare((VersionsRevisionsSettings)second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }

            return second is VersionsRevisionsSettings && Compare((VersionsRevisionsSettings)second);
        }

        public static bool operator ==(VersionsRevisionsSettings first, VersionsRevisionsSettings second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(VersionsRevisionsSettings first, VersionsRevisionsSettings second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            int h = 7;
            foreach (var configuration in Configurations)
            {
                // Order-dependent mix: with two configurations hashing to a and b, the result is
                // ((7*3)^a)*3 ^ b.
                h = (h * 3) ^ configuration.GetHashCode();
            }
            return h;
        }

        [XmlIgnore]
        public VersionsRevisionsSettings SaveCopy { get; set; }

        [XmlIgnore]
        static string ProjectVersionsRevisionsSettingsFolder
        {
            get
            {
                // Without a project folder path, the settings folder stays relative.
                string sProjectFolderPath = PlantProject_.ProjectFolderPath;
                if (string.IsNullOrEmpty(sProjectFolderPath))
                {
                    return VersionsRevisionsSettingsFolder;
                }
                else
                {
                    return Path.Combine(sProjectFolderPath, VersionsRevisionsSettingsFolder);
                }
            }
        }

        [XmlIgnore]
        public static string FileName
        {
            get
            {
                // Recomputed on every read, so a value assigned through the setter or through
                // InternalFileName is replaced at the next access.
                _fileName = Path.Combine(ProjectVersionsRevisionsSettingsFolder, VersionsRevisionsSettingsConfigurationFile);
                return _fileName;
            }
            internal set { _fileName = value; }
        }

        [XmlIgnore]
        public string InternalFileName { get { return FileName; } set { _fileName = value; } }

        public void Reset()
        {
            // With changes, the list is rebuilt from clones of the snapshot; the snapshot itself
            // is not changed.
            if (HasChanges())
            {
                AssignFrom(SaveCopy);
            }
        }

        public VersionsRevisionsSettings Load(string versionsRevisionsFileName = null, bool ignoreDefault = false)
        {
            VersionsRevisionsSettings versionsRevisionSettings = null;
            // Pending renames from an earlier session are discarded before reading.
            _versionsRevisionsForRename = null;
            _renamedVersionsRevisions = null;

            try
            {
                bool doCreateDefault = false;
                string fileName = FileName;

                // An explicit file name overrides the project file for reading; Save still writes
                // to FileName.
                if (!string.IsNullOrWhiteSpace(versionsRevisionsFileName))
                {
                    fileName = versionsRevisionsFileName;
                }

                try
                {
                    if (FileExists(fileName))
                    {
                        // A read error is logged and, like a missing or empty file, leads to
                        // defaults.
                        versionsRevisionSettings = FromXmlFile<VersionsRevisionsSettings>(fileName, false);
                        doCreateDefault = versionsRevisionSettings.Configurations == null || versionsRevisionSettings.Configurations.Count == 0;
                    }
                    else
                    {
                        doCreateDefault = true;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex.Message, ex);
                    doCreateDefault = true;
                }

                // Defaults are created when the file is missing, has no configurations, or fails
                // to read, unless ignoreDefault is set; with ignoreDefault, the result may be
                // null.
                if (doCreateDefault && (!ignoreDefault))
                {
                    versionsRevisionSettings = DefaultConfiguration.CreateDefaultVersionsRevisionsSettings(fileName, versionsRevisionSettings, out CategorySettings defaultCategorySettings);

                    try
                    {
                        SettingsManager.Instance.OpenZipFile();
                        // With force false, these calls still write when the object has no
                        // snapshot yet, because HasChanges treats a null SaveCopy as changed.
                        versionsRevisionSettings.Save(false);
                        defaultCategorySettings.Save(false);
                    }
                    finally
                    {
                        SettingsManager.Instance.CloseZipFile();
                    }

                    // Sets the cached category settings to null and reads the property again, so
                    // the earlier object is replaced by whatever the getter now supplies.
                    SettingsManager.Instance.CategorySettings = null;
                    _ = SettingsManager.Instance.CategorySettings;
                }

                if (versionsRevisionSettings != null)
                {
                    versionsRevisionSettings.SettingsVersion = ActualSettingsVersion;
                    if (versionsRevisionSettings.Configurations != null)
                    {
                        foreach (var configuration in versionsRevisionSettings.Configurations)
                        {
                            // Restores the back-references to the loaded object, which the loop
                            // must do before Sort and MakeSaveCopy use the list.
                            configuration.Parent = versionsRevisionSettings;
                            configuration.SettingsColors.VersionsRevisionsSettings = versionsRevisionSettings;
                        }
                    }
                    versionsRevisionSettings.Sort();
                    // The snapshot taken here is the baseline that HasChanges compares against.
                    versionsRevisionSettings.MakeSaveCopy();
                }

                if (!ignoreDefault)
                {
                    // With ignoreDefault set, the result is only returned, and the shared instance
                    // stays as it was.
                    _instance = versionsRevisionSettings;
                }
                return versionsRevisionSettings;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }
        
        public void Save(bool force = false)
        {
            string fileName = null;
            var doSave = force || HasChanges();
            try
            {
                if (doSave)
                {
                    try
                    {
                        fileName = FileName;
                        // Sorting before writing keeps the file in the same order as the list and
                        // its snapshot.
                        Sort();
                        SettingsVersion = ActualSettingsVersion;
                        ToXmlFile(this, fileName);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex.Message, ex);
                        throw;
                    }

                    // Taken only after a successful write, so a failed write leaves the old
                    // snapshot and the pending rename and removal records in place.
                    SaveCopy = Clone();

                    // Runs after this file is written and may save category and plant reporter
                    // settings and show a dialog.
                    UpdateCategoryAndPlantReporterVersionRevisionKeys();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        public override bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles, bool forDownload = false)
        {
            // No extra files belong to these settings.
            return false;
        }
    }
}
