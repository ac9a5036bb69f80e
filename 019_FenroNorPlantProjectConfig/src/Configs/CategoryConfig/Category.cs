/*
 * Holds one XML-serialized document category: its type, document and backup folder formulas,
 * display flags, name expressions and a link to a revision definition, plus runtime error and
 * state flags that are not persisted. Several getters fill values lazily from the current
 * categories configuration or the settings manager. Path falls back to the default document path
 * for the category type, DocBackupPath is derived from Path under a Backup folder, and
 * RevisionDefinition is looked up by RevisionDefinitionKey. Clone, AssignFrom, Compare and
 * GetHashCode all work over the same persisted field set, and SaveCopy holds the snapshot used for
 * change detection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using FenroNor.PlantProjectConfig.Configs.RevDefinitionConfig;
using FenroNor.PlantProjectConfig.Configs.VersionsRevisionsConfig;
using FenroNor.PlantProjectConfig.Interfaces;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantProjectConfig.Configs.CategoryConfig
{
    /// <summary>
    /// Serialized under the element name Category; members marked XmlIgnore, and members whose
    /// ShouldSerialize method returns false, are left out of the XML.
    /// </summary>
    [XmlRoot("Category")]
    public class Category
    {
        [XmlIgnore]
        public const bool UseVersionRevisionKeyDefault = true;
        private CategoryType _categoryType;
        private RevDefinition _revisionDefinition;
        /// <summary>
        /// Caches for IsValidCategoryPath, each filled on its first use there and reused on later
        /// calls.
        /// </summary>
        private string _defaultPath;
        private string _categoryPath;
        private List<string> _subCatPath;
        /// <summary>
        /// Fetches the logger on every access instead of keeping it in a field.
        /// </summary>
        private static log4net.ILog Log { get { return PlantToolLogger.LogHelper.Log(); } }

        #region Serialization

        public string Name { get; set; }

        /// <summary>
        /// A new GUID is made for each instance; deserialization and AssignFrom overwrite it with
        /// the stored or source value.
        /// </summary>
        public Guid CategoryGuid { get; set; } = Guid.NewGuid();

        public bool Enabled { get; set; } = true;

        public CategoryType CategoryType
        {
            get
            {
                return _categoryType;
            }
            // Only Pid, P3d and Ortho keep a revision definition key; any other type clears it to
            // null, so ShouldSerializeRevisionDefinitionKey then returns false and no key is
            // written. AssignFrom sets CategoryType before RevisionDefinitionKey so the copied key
            // is not wiped.
            set
            {
                _categoryType = value;

                switch (_categoryType)
                {
                    case CategoryType.Pid:
                    case CategoryType.P3d:
                    case CategoryType.Ortho:
                        break;
                    default:
                        RevisionDefinitionKey = null;
                        break;
                }
            }
        }

        private string _path;

        public string Path
        {
            get
            {
                // Reading Path can change state: an empty value is replaced through the setter
                // with the default document path for the current type, which may also clear
                // DocBackupPath.
                if (string.IsNullOrEmpty(_path))
                {
                    // read default path out of settings
                    Path = PlantProjectSetupMain.CurrentCategoriesConfiguration.GetDefaultDocumentPath_(_categoryType, true);
                }
                return _path;
            }
            set
            {
                // Only a real change counts; a new path drops the backup path unless it was set
                // explicitly, so the next DocBackupPath read derives it from the new Path.
                if (_path != value)
                {
                    _path = value;
                    if (!IsBackupPathExplicitChanged)
                    {
                        DocBackupPath = null;
                    }
                }
            }
        }

        public bool IsPathExplicitChanged { get; set; }

        public string ResolvedPath
        {
            get
            {
                // Recomputed on every read by resolving the Path formula for the current category
                // type.
                return PlantProjectSetupMain.CurrentCategoriesConfiguration.GetProjectDirectoryFromFormula_(Path, CategoryType);
            }
        }

        [XmlIgnore]
        public bool IsDocNodeExpressionExplicitChanged { get; set; }

        [XmlIgnore]
        public bool IsDocFileNameExplicitChanged { get; set; }


        /// <summary>
        /// Not written to XML, so a loaded category always starts with true, yet it is still copied
        /// by AssignFrom and compared by Compare.
        /// </summary>
        [XmlIgnore]
        public bool PathUseSubFolders { get; set; } = true;

        public bool ShowProperties { get; set; } = true;

        public bool ShowDetails { get; set; } = true;

        public bool ShowVersions { get; set; } = true;

        public bool ShowWorkHistory { get; set; } = true;

        /// <summary>
        /// Initialized from the static default expression at construction, so changing that static
        /// field affects only categories created afterwards.
        /// </summary>
        public string DocNodeExpression { get; set; } = DefaultDocNodeExpression;

        public string DocFileNameExpression { get; set; } = DefaultDocExpression;

        public bool ProjectUniqueDocName { get; set; }

        private string _docBackupPath;
        public string DocBackupPath
        {
            get
            {
                // Derived only when nothing is stored, Path is non-empty and Parent is set.
                // Example: document directory C:\Proj\Docs\Pid under the [PP] root C:\Proj gives
                // relative Docs\Pid and backup C:\Proj\Backup\Docs\Pid; a directory D:\Other\Pid
                // outside the root gives D:\Other\Backup\Pid. The result is turned back into
                // formula form before it is stored.
                if (string.IsNullOrEmpty(_docBackupPath) && !string.IsNullOrEmpty(Path) && Parent != null)
                {
                    var documentDirectory = PlantProjectSetupMain.CurrentCategoriesConfiguration.GetProjectDirectoryFromFormula_(Path, CategoryType);
                    string backupRootPath = PlantProjectSetupMain.CurrentCategoriesConfiguration.GetCurrentProjectFolders_(CategoryType)["[PP]"];
                    // Define the backup path relative to the project root, but place it in a "Backup" folder
                    string relativePath = string.Empty;
                    if (documentDirectory.StartsWith(backupRootPath))
                    {
                        // TrimStart drops the leading backslash left after removing the root, so
                        // Path.Combine does not treat the relative part as rooted.
                        relativePath = documentDirectory.Replace(backupRootPath, string.Empty).TrimStart('\\');
                    }
                    else
                    {
                        backupRootPath = System.IO.Path.GetDirectoryName(documentDirectory);
                        relativePath = System.IO.Path.GetFileName(documentDirectory);
                    }

                    var backupPath = System.IO.Path.Combine(backupRootPath, "Backup", relativePath);
                    _docBackupPath = PlantProjectSetupMain.CurrentCategoriesConfiguration.GetProjectDirectoryWithFormula_(backupPath, CategoryType);
                    // A derived value counts as not explicit, so a later Path change clears it
                    // again for rederivation.
                    IsBackupPathExplicitChanged = false;
                }
                return _docBackupPath;
            }
            // Stores any value unchanged and leaves IsBackupPathExplicitChanged as it is; a null
            // or empty value lets the getter derive the path again.
            set
            {
                _docBackupPath = value;
            }
        }

        /// <summary>
        /// Persisted; while true, changes to Path keep the current backup path.
        /// </summary>
        public bool IsBackupPathExplicitChanged { get; set; }

        [XmlIgnore]
        public bool HasCompleteRevDefinition
        {
            get
            {
                // Checks only the assigned definition, so a definition reached through
                // RevisionDefinitionKey in the RevisionDefinition getter does not count.
                return _revisionDefinition != null;
            }
        }

        public RevDefinition RevisionDefinition
        {
            get
            {
                // With no assigned definition and a non-blank key, the definition comes from the
                // shared versions/revisions settings. On a hit it sets UseVersionRevisionKey,
                // copies RevisionDefinitionEnabled into that shared definition's Enabled flag and
                // returns it without caching it or setting its Parent. Otherwise the assigned
                // definition is returned, which may be null.
                if (_revisionDefinition == null && !String.IsNullOrWhiteSpace(RevisionDefinitionKey))
                {
                    VersionsRevisionsSettings settings = SettingsManager.Instance.VersionsRevisionsSettings;
                    if (settings != null && settings.Contains(RevisionDefinitionKey))
                    {
                        VersionsRevisions vrdef = settings[RevisionDefinitionKey];

                        UseVersionRevisionKey = true;
                        vrdef.RevisionDefinition.Enabled = RevisionDefinitionEnabled;
                        return vrdef.RevisionDefinition;
                    }
                }
                return _revisionDefinition;
            }
            set
            {
                _revisionDefinition = value;
                if (_revisionDefinition != null)
                {
                    // Gives the definition a back reference to this category.
                    _revisionDefinition.Parent = this;
                }
            }
        }
        /// <summary>
        /// The full definition is written inline only when UseVersionRevisionKey is false; it
        /// defaults to true, so normally only the key is persisted.
        /// </summary>
        public bool ShouldSerializeRevisionDefinition() => !UseVersionRevisionKey;


        public bool RevisionDefinitionEnabled { get; set; }

        /// <summary>
        /// Written only together with a key and only when true, so a missing element reads back as
        /// false.
        /// </summary>
        public bool ShouldSerializeRevisionDefinitionEnabled() => ShouldSerializeRevisionDefinitionKey() && RevisionDefinitionEnabled;

        public string RevisionDefinitionKey { get; set; }

        public bool ShouldSerializeRevisionDefinitionKey() => !string.IsNullOrWhiteSpace(RevisionDefinitionKey);

        public string RevisionTableConfigKey { get; set; }

        public bool ShouldSerializeRevisionTableConfigKey() => !string.IsNullOrWhiteSpace(RevisionTableConfigKey);
        /// <summary>
        /// Makes sure RevisionDefinitionKey names an existing configuration and returns it. With
        /// configurations present and the key empty or unknown, it picks the application PR name
        /// when that is a configuration, otherwise the first key. Example: key Old, configurations
        /// A and B, PR name B gives key B and saveIsNeeded true. With no configurations the key is
        /// left untouched.
        /// </summary>
        public string UpdateRevisionDefinitionKey(out bool saveIsNeeded)
        {
            saveIsNeeded = false;
            string wasKey = null; // avoid SaveSetting in frmProjectMgmt if changed Key => overwrite of check results.
            try
            {
                //  Fix for missing revision definitions key in old category config
                wasKey = RevisionDefinitionKey.StringCopy(); // avoid SaveSetting in frmProjectMgmt if changed Key => overwrite of check results.

                if (Configurations != null && Configurations.Count > 0)
                {
                    if (string.IsNullOrEmpty(RevisionDefinitionKey) || !Configurations.ContainsKey(RevisionDefinitionKey))
                    {
                        var prNName = PlantToolsResources.ApplicationPR_Name;
                        if (string.IsNullOrWhiteSpace(prNName) || !Configurations.ContainsKey(prNName))
                        {
                            RevisionDefinitionKey = Configurations.Keys.First();
                        }
                        else
                        {
                            RevisionDefinitionKey = prNName;
                        }
                        saveIsNeeded = true;
                    }
                }
                return RevisionDefinitionKey;
            }
            catch (Exception ex)
            {
                // The exception is logged and rethrown unchanged; the finally block still runs.
                Log.Error(ex.Message, ex);
                throw;
            }
            finally
            {
                // only if form is changed revision def from configugration.
                if (wasKey != null)
                {
                    if (!wasKey.Equals(RevisionDefinitionKey))
                    {
                        saveIsNeeded = true;
                    }
                }
            }
        }

        /// <summary>
        /// Not persisted and true by default; setting it to false makes the serializer write the
        /// full RevisionDefinition.
        /// </summary>
        [XmlIgnore]
        public bool UseVersionRevisionKey { get; set; } = true;

        [XmlIgnore]
        private Dictionary<string, VersionsRevisions> Configurations
        {
            // Builds a new dictionary from the settings on every read, keyed by configuration
            // name. The first configuration with a given name wins and later duplicates are
            // dropped. It returns null when the settings or their list are missing; a null name
            // makes ContainsKey throw, which is logged and rethrown.
            get
            {
                Dictionary<string, VersionsRevisions> configurationDictionary = null;
                try
                {
                    VersionsRevisionsSettings revDefSettings = SettingsManager.Instance.VersionsRevisionsSettings;
                    if (revDefSettings != null && revDefSettings.Configurations != null)
                    {
                        configurationDictionary = new Dictionary<string, VersionsRevisions>();
                        foreach (VersionsRevisions config in revDefSettings.Configurations)
                        {
                            if (!configurationDictionary.ContainsKey(config.Name))
                            {
                                configurationDictionary.Add(config.Name, config);
                            }
                        }
                    }
                    return configurationDictionary;
                }
                catch (Exception ex)
                {
                    Log.Error(ex.Message, ex);
                    throw;
                }
            }
        }

        #endregion serialization

        #region Status Flags

        [XmlIgnore]
        public bool IsNewCategory { get; set; }

        /// <summary>
        /// -1 means not yet computed.
        /// </summary>
        private int _ImageIndex = -1;

        [XmlIgnore]
        public int ImageIndex
        {
            get
            {
                // The first read caches the icon, so later error or Enabled changes show only
                // after the setter resets it, for example to -1.
                if (_ImageIndex == -1)
                {
                    _ImageIndex = GetInfoImageIndex();
                }
                return _ImageIndex;
            }
            set
            {
                _ImageIndex = value;
            }
        }

        public int GetInfoImageIndex()
        {
            // Any of the five error texts outranks the Enabled/Disabled state.
            if (HasNameErrorInfo || HasPathErrorInfo || HasExprErrorInfo || HasFileNameExprErrorInfo || HasBackupPathErrorInfo)
            {
                return (int)Enums.GuiStateIcon.Error;
            }
            else if (Enabled)
            {
                return (int)Enums.GuiStateIcon.Enabled;
            }
            else
            {
                return (int)Enums.GuiStateIcon.Disabled;
            }
        }

        /// <summary>
        /// The error texts exist only at runtime; a non-empty text marks the matching error.
        /// </summary>
        [XmlIgnore]
        public string NameErrorInfo { get; set; }

        public bool HasNameErrorInfo
        {
            get
            {
                return !string.IsNullOrEmpty(NameErrorInfo);
            }
        }

        [XmlIgnore]
        public string PathErrorInfo { get; set; }

        public bool HasPathErrorInfo
        {
            get
            {
                return !string.IsNullOrEmpty(PathErrorInfo);
            }
        }

        [XmlIgnore]
        public string ExprErrorInfo { get; set; }

        public bool HasExprErrorInfo
        {
            get
            {
                return !string.IsNullOrEmpty(ExprErrorInfo);
            }
        }

        [XmlIgnore]
        public string FileNameExprErrorInfo { get; set; }

        public bool HasFileNameExprErrorInfo
        {
            get
            {
                return !string.IsNullOrEmpty(FileNameExprErrorInfo);
            }
        }

        [XmlIgnore]
        public string BackupPathErrorInfo { get; set; }

        public bool HasBackupPathErrorInfo
        {
            get
            {
                return !string.IsNullOrEmpty(BackupPathErrorInfo);
            }
        }

        [XmlIgnore]
        public bool HasErrors
        {
            get
            {
                // The same five checks that select the error icon in GetInfoImageIndex.
                return (HasNameErrorInfo || HasPathErrorInfo || HasExprErrorInfo || HasFileNameExprErrorInfo || HasBackupPathErrorInfo);
            }
        }

        #endregion Status Flags

        #region Runtime References

        /// <summary>
        /// Runtime back reference; DocBackupPath derives nothing while it is null.
        /// </summary>
        [XmlIgnore]
        public ICategorySettings Parent { get; set; }

        /// <summary>
        /// A Copy of the last imported, loaded or saved version is the reference for change detection (HasChanges).
        /// </summary>
        [XmlIgnore]
        public Category SaveCopy { get; set; }

        #endregion Runtime Settings

        public void MakeSaveCopy()
        {
            // Replaces the change-detection snapshot with a fresh clone.
            SaveCopy = Clone(true);
        }

        public Category Clone(bool makeSaveCopy = false)
        {
            // The new category's own GUID is overwritten by AssignFrom, so the clone has the
            // source's GUID.
            var newone = new Category();
            newone.AssignFrom(this, makeSaveCopy);
            return newone;
        }

        /// <summary>
        /// A Copy of the last imported, loaded or saved version is the reference for change detection (HasChanges).
        /// </summary>
        public void AssignFrom(Category src, bool makeSaveCopy = false)
        {
            // Order matters: CategoryType comes before RevisionDefinitionKey because its setter
            // can clear the key, and Path comes before DocBackupPath because the Path setter can
            // reset the backup path. Reading src.Path and src.DocBackupPath may trigger their lazy
            // derivation on the source. Error texts, Parent, SaveCopy, the explicit-change flags
            // and any assigned RevisionDefinition object are not copied.
            Name = src.Name.StringCopy();
            Enabled = src.Enabled;
            CategoryType = src.CategoryType;
            Path = src.Path.StringCopy();
            PathUseSubFolders = src.PathUseSubFolders;
            ShowProperties = src.ShowProperties;
            ShowDetails = src.ShowDetails;
            ShowVersions = src.ShowVersions;
            ShowWorkHistory = src.ShowWorkHistory;
            DocNodeExpression = src.DocNodeExpression.StringCopy();
            DocFileNameExpression = src.DocFileNameExpression.StringCopy();
            ProjectUniqueDocName = src.ProjectUniqueDocName;
            DocBackupPath = src.DocBackupPath.StringCopy();
            RevisionDefinitionEnabled = src.RevisionDefinitionEnabled;
            RevisionDefinitionKey = src.RevisionDefinitionKey.StringCopy();
            RevisionTableConfigKey = src.RevisionTableConfigKey.StringCopy();

            CategoryGuid = src.CategoryGuid;
        }

        public override string ToString()
        {
            return "Category <'" + Name + "' " + CategoryType.ToString() + ">";
        }

        public bool Compare(Category second)
        {
            if (second is null)
            {
                return false;
            }

            // Compares the same fields AssignFrom copies, strings by value; like AssignFrom,
            // reading Path and DocBackupPath on either side may fill them lazily.
            return (Name == second.Name &&
                Enabled == second.Enabled &&
                CategoryType == second.CategoryType &&
                Path == second.Path &&
                PathUseSubFolders == second.PathUseSubFolders &&
                ShowProperties == second.ShowProperties &&
                ShowDetails == second.ShowDetails &&
                ShowVersions == second.ShowVersions &&
                ShowWorkHistory == second.ShowWorkHistory &&
                DocNodeExpression == second.DocNodeExpression &&
                DocFileNameExpression == second.DocFileNameExpression &&
                ProjectUniqueDocName == second.ProjectUniqueDocName &&
                DocBackupPath == second.DocBackupPath &&
                RevisionDefinitionEnabled == second.RevisionDefinitionEnabled &&
                RevisionDefinitionKey == second.RevisionDefinitionKey &&
                RevisionTableConfigKey == second.RevisionTableConfigKey &&
                CategoryGuid == second.CategoryGuid);
        }

        //
        // default equality check for use in extension method
        public static bool Equals(object first, object second)
        {
            // Two nulls are equal and one null is not; otherwise both arguments are cast to
            // Category, so any other type throws InvalidCastException.
            if (first is null && second is null)
            {
                return true;
            }

            if (first is null)
            {
                return false;
            }

            if (second is null)
            {
                return false;
            }

            return ((Category)first).Compare((Category)second);
        }

        public override bool Equals(object second)
        {
            if (second is null)
            {
                return false;
            }

            // Objects that are not a Category are never equal.
            return second is Category && Compare((Category)second);
        }

        public static bool operator ==(Category first, Category second)
        {
            // Routed through the static Equals so comparing with null never calls Compare on a
            // null instance.
            return Equals(first, second);
        }

        public static bool operator !=(Category first, Category second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// string GetHashCode for check mainly
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Combines the fields that Compare checks, multiplying by 3 and XOR-ing each field
            // hash in turn, with null strings adding 0. Categories equal under Compare hash alike,
            // but the hash changes when any of these mutable fields is edited.
            var HashCode = unchecked(7 * 3) ^ (Name?.GetHashCode() ?? 0);
            HashCode = HashCode * 3 ^ Enabled.GetHashCode();
            HashCode = HashCode * 3 ^ CategoryType.GetHashCode();
            HashCode = HashCode * 3 ^ (Path?.GetHashCode() ?? 0);
            HashCode = HashCode * 3 ^ PathUseSubFolders.GetHashCode();
            HashCode = HashCode * 3 ^ ShowProperties.GetHashCode();
            HashCode = HashCode * 3 ^ ShowDetails.GetHashCode();
            HashCode = HashCode * 3 ^ ShowVersions.GetHashCode();
            HashCode = HashCode * 3 ^ ShowWorkHistory.GetHashCode();
            HashCode = HashCode * 3 ^ (DocNodeExpression?.GetHashCode() ?? 0);
            HashCode = HashCode * 3 ^ (DocFileNameExpression?.GetHashCode() ?? 0);
            HashCode = HashCode * 3 ^ ProjectUniqueDocName.GetHashCode();
            HashCode = HashCode * 3 ^ (DocBackupPath?.GetHashCode() ?? 0);
            HashCode = HashCode * 3 ^ RevisionDefinitionEnabled.GetHashCode();
            HashCode = HashCode * 3 ^ (RevisionDefinitionKey?.GetHashCode() ?? 0);
            HashCode = HashCode * 3 ^ (RevisionTableConfigKey?.GetHashCode() ?? 0);
            HashCode = HashCode * 3 ^ CategoryGuid.GetHashCode();

            return HashCode;
        }

        public bool IsValidCategoryPath(string sourcePath)
        {
            // Perform optimization by reducing count of GetProjectDirectories calls
            if (_defaultPath == null)
            {
                // The document directory stored under the doc key for this category type is the
                // fallback root for the check.
                _defaultPath = PathVariablesUtilities.GetProjectDirectories(CategoryType)["doc"];
            }

            // Use cached DocumentDirectory
            if (_categoryPath == null)
            {
                // Resolves the Path formula once; later changes to Path or CategoryType do not
                // refresh this cached value.
                _categoryPath = PathVariablesUtilities.GetProjectDirectoriesFromFormula(Path, CategoryType);
            }

            // Use cached sub-paths
            if (_subCatPath == null)
            {
                _subCatPath = PathVariablesUtilities.GetCategoryDefinedPathes(this);
            }

            // The actual test runs with the source path and the three cached inputs.
            return PathVariablesUtilities.IsValidCategoryPath(sourcePath, _categoryPath, _defaultPath, _subCatPath);
        }

        /// <summary>
        /// Public static fields that are not readonly; any assignment changes the defaults for
        /// every category created afterwards.
        /// </summary>
        public static CategoryType CategoryDefault = CategoryType.Pid;

        public static string DefaultFileNameExpression = "[FileName]";

        public static string DefaultDocExpression = "[FileName]";

        public static string DefaultDocExtensionExpression = "[FileNameWithExtension]";

        /// <summary>
        /// Builds a node label from the file name and appends the version and revision parts only
        /// when they are not empty.
        /// </summary>
        public static string DefaultDocNodeExpression = @"[FileName] + Iif(ISNULLOREMPTY([Revision_Version]),'',' - v:'+[Revision_Version]) + Iif(ISNULLOREMPTY([Revision_Revision]),'',' - r:'+[Revision_Revision])";
    }
}
