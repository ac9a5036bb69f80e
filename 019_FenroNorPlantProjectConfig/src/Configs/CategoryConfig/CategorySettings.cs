/*
 * Keeps the project's document categories as an XML-serialized settings object, with a lazily
 * created static instance and a global registration that every construction overwrites. Load reads
 * the XML file under the current project folder, or creates and saves a default when it is
 * missing, then stamps the current settings version and takes a save copy. Save writes only when
 * the object differs from that save copy, then refreshes it, and HasChanges uses the same
 * comparison. Equality runs through Compare, which walks both category lists in order.
 * Revision-key validation updates the keys of P&ID, 3D and ortho categories and reports the
 * changes in a dialog.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using FenroNor.AcPlant;
using FenroNor.PlantProjectConfig.Interfaces;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.ProjectManager;
using DevExpress.XtraEditors;
using Exception = System.Exception;

namespace FenroNor.PlantProjectConfig.Configs.CategoryConfig
{
    /// <summary>
    /// Written with the root element Settings; members marked XmlIgnore (accessor, save copy, file
    /// names) stay out of the file.
    /// </summary>
    [XmlRoot("Settings")]
    public class CategorySettings : ConfigsBase, ICategorySettings
    {
        /// <summary>
        /// Backing field for Instance; Load replaces it unless called with ignoreDefault.
        /// </summary>
        static CategorySettings _instance;
        public static readonly Guid _settingsId = new Guid("e52e87f0-2736-47be-a3f8-2350c42d05a1");

        public const string CategorySettingsConfigurationFile = "CategorySettings.xml";
        const string CategorySettingsConfigurationFileOld = "Settings.ppm";
        /// <summary>
        /// Relative folder; it is placed under the project folder path when one exists, and
        /// otherwise used as is.
        /// </summary>
        public const string CategorySettingsFolder = "ACPlantTools\\PlantExpressTools\\PlantProjectManager";
        private new static log4net.ILog Log => LogHelper.Log();

        /// <summary>
        /// Clone, Load and Save all write this into SettingsVersion, so any loaded or copied object
        /// reports the current version whatever the file held.
        /// </summary>
        public const int ActualSettingsVersion = 3;
        #region Constructors
        /// <summary>
        /// FileName is evaluated here, so the base receives the path for whichever project folder
        /// is current at construction time.
        /// </summary>
        public CategorySettings() : base(_settingsId, FileName, ActualSettingsVersion)
        { 
            // Every construction replaces the globally registered configuration with the new
            // object; the Clone methods restore the previously registered one afterwards.
            PlantProjectSetupMain.CurrentCategoriesConfiguration = this; 
        }
        #endregion Constructors

        #region Categories Collection
        /// <summary>
        /// Stays null until AddCategory, AssignFrom or XML deserialization fills it; callers such
        /// as the indexer and Compare handle the null case.
        /// </summary>
        public List<Category> Categories { get; set; }
        /// <summary>
        /// Defaults to true and is cleared when the user ticks the do-not-show option in the
        /// revision-key dialog; ShouldSerialize below keeps the attribute out of the file while it
        /// is true.
        /// </summary>
        [XmlAttribute("showRevisionDefinitionKeyChangedInfo")]
        public bool ShowRevisionDefinitionKeyChangedInfo { get; set; } = true;

        /// <summary>
        /// Creates a bare object with the default constructor, not through Load, so a first access
        /// before loading yields settings whose Categories is null.
        /// </summary>
        public static CategorySettings Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new CategorySettings();
                }
                return _instance;
            }
            internal set => _instance = value;
        }

        /// <summary>
        /// Static storage behind an instance property, so setting the accessor on any
        /// CategorySettings object changes it for all of them.
        /// </summary>
        private static IProjectCategorizedPropertyAccessor _prjCategorizedPropsAccessor;
        [XmlIgnore]
        public IProjectCategorizedPropertyAccessor PrjCategorizedPropsAccessor
            {
            get => _prjCategorizedPropsAccessor;
            set => _prjCategorizedPropsAccessor = value;
        }

        /// <summary>
        /// Takes ownership by pointing the category's Parent at this object, and gives it a save
        /// copy if it has none so later change checks have a baseline.
        /// </summary>
        public void AddCategory(Category category)
        {
            if (category != null)
            {
                category.Parent = this;
            }

            if (Categories == null)
                Categories = new List<Category>();

            if (category.SaveCopy == null)
                category?.MakeSaveCopy();
            Categories.Add(category);
        }
        #endregion Categories Collection

        #region Project Category Settings
        /// <summary>
        /// Looks up the "doc" entry of the folder dictionary for the category type; None and any
        /// other unlisted type fall back to the P&amp;ID folders. A null dictionary yields a null
        /// path, and with asFormula the path is turned into its formula form.
        /// </summary>
        public static string GetDefaultDocumentPath(CategoryType categoryType, bool asFormula)
        {
            switch (categoryType)
            {
                case CategoryType.Pid:
                    {
                        var defaultDocPath = GetCurrentProjectFolders(CategoryType.Pid)?["doc"];
                        return (asFormula) ? GetProjectDirectoryWithFormula(defaultDocPath, CategoryType.Pid) : defaultDocPath;
                    }
                case CategoryType.P3d:
                    {
                        var defaultDocPath = GetCurrentProjectFolders(CategoryType.P3d)?["doc"];
                        return (asFormula) ? GetProjectDirectoryWithFormula(defaultDocPath, CategoryType.P3d) : defaultDocPath;
                    }
                case CategoryType.Ortho:
                    {
                        var defaultDocPath = GetCurrentProjectFolders(CategoryType.Ortho)?["doc"];
                        return (asFormula) ? GetProjectDirectoryWithFormula(defaultDocPath, CategoryType.Ortho) : defaultDocPath;
                    }
                case CategoryType.Iso:
                    {
                        var defaultDocPath = GetCurrentProjectFolders(CategoryType.Iso)?["doc"];
                        return (asFormula) ? GetProjectDirectoryWithFormula(defaultDocPath, CategoryType.Iso) : defaultDocPath;
                    }
                case CategoryType.Spec:
                    {
                        var defaultDocPath = GetCurrentProjectFolders(CategoryType.Spec)?["doc"];
                        return (asFormula) ? GetProjectDirectoryWithFormula(defaultDocPath, CategoryType.Spec) : defaultDocPath;
                    }
                case CategoryType.RelatedFiles:
                    {
                        var defaultDocPath = GetCurrentProjectFolders(CategoryType.RelatedFiles)?["doc"];
                        return (asFormula) ? GetProjectDirectoryWithFormula(defaultDocPath, CategoryType.RelatedFiles) : defaultDocPath;
                    }
                default:
                    {
                        var defaultDocPath = GetCurrentProjectFolders(CategoryType.Pid)?["doc"];
                        return (asFormula) ? GetProjectDirectoryWithFormula(defaultDocPath, CategoryType.Pid) : defaultDocPath;
                    }
            }
        }
        /// <summary>
        /// Instance forwarder to the static method of the same name without the trailing
        /// underscore; the other underscore methods below do the same.
        /// </summary>
        public string GetDefaultDocumentPath_(CategoryType categoryType, bool asFormula)
        {
            return GetDefaultDocumentPath(categoryType, asFormula);
        }
        /// <summary>
        /// The constructor registers the new object globally, so the current registration is saved
        /// first and put back right after. Save calls Clone() with no arguments, and C# resolves
        /// that to this overload rather than Clone(bool) because it needs no default argument.
        /// </summary>
        public CategorySettings Clone()
        {
            var previousConfiguration = PlantProjectSetupMain.CurrentCategoriesConfiguration;
            // The initializer runs after the constructor, so the global registration has already
            // happened when the accessor is set.
            var cClone = new CategorySettings { PrjCategorizedPropsAccessor = _prjCategorizedPropsAccessor };
            PlantProjectSetupMain.CurrentCategoriesConfiguration = previousConfiguration;
            if (Categories != null)
            {
                cClone.Categories = new List<Category>();
                foreach (var c in Categories)
                {
                    // AddCategory makes the clone the parent of each cloned category and gives
                    // each one a save copy.
                    cClone.AddCategory(c?.Clone());
                }
            }
            cClone.SettingsVersion = ActualSettingsVersion;
            return cClone;
        }
        public static Dictionary<string, string> GetCurrentProjectFolders(CategoryType categoryType)
        {
            return PathVariablesUtilities.GetProjectDirectories(categoryType);
        }
        public Dictionary<string, string> GetCurrentProjectFolders_(CategoryType categoryType)
        {
            return GetCurrentProjectFolders(categoryType);
        }
        /// <summary>
        /// None returns the path unchanged; every other type is converted by
        /// PathVariablesUtilities.
        /// </summary>
        public static string GetProjectDirectoryWithFormula(string fullPath, CategoryType categoryType)
        {
            if (categoryType == CategoryType.None)
                return fullPath;
            return PathVariablesUtilities.GetProjectDirectoriesWithFormula(fullPath, categoryType);
        }

        public string GetProjectDirectoryWithFormula_(string fullPath, CategoryType categoryType)
        {
            return GetProjectDirectoryWithFormula(fullPath, categoryType);
        }

        /// <summary>
        /// With the default None the formula path comes back unchanged instead of being resolved.
        /// </summary>
        public static string GetProjectDirectoryFromFormula(string formulaPath, CategoryType categoryType = CategoryType.None)
        {
            if (categoryType == CategoryType.None)
                return formulaPath;
            return PathVariablesUtilities.GetProjectDirectoriesFromFormula(formulaPath, categoryType);
        }
        public string GetProjectDirectoryFromFormula_(string formulaPath, CategoryType categoryType = CategoryType.None)
        {
            return GetProjectDirectoryFromFormula(formulaPath, categoryType);
        }
        #endregion Project Category Settings
        /// <summary>
        /// Looks categories up by Name with a linear search, and the first match wins when names
        /// repeat. The setter replaces that first match at the same list position, or appends
        /// through AddCategory when no category has the name.
        /// </summary>
        public Category this[string key]
        {
            get
            {
                // Returns null when Categories is null, for example before any category was added.
                foreach (var category in Categories ?? Enumerable.Empty<Category>())
                {
                    if (category.Name == key)
                    {
                        return category;
                    }
                }
                return null;
            }
            set
            {
                var category = this[key];
                if (category != null)
                {
                    for (int i = 0; i < Categories.Count; i++)
                    {
                        if (Categories[i] == category)
                        {
                            // The replacement is stored as given; unlike the append path it gets
                            // no Parent assignment and no save copy.
                            Categories[i] = value;
                            return;
                        }
                    }
                }
                else
                {
                    AddCategory(value);
                }
            }
        }

        /// <summary>
        /// Returns true as soon as a category with the same name in second has a different
        /// DocNodeExpression. Categories found on only one side are ignored; for example, if second
        /// lacks "Iso", a change to this object's Iso expression is not reported.
        /// </summary>
        public bool HasDocNodeExpressionChanges(CategorySettings second)
        {
            bool retVal = false;
            if (Categories == null)
            {
                return retVal;
            }
            foreach (var category in Categories)
            {
                var otherCategory = second[category.Name];
                if (otherCategory != null && !(category.DocNodeExpression.Equals(otherCategory.DocNodeExpression)))
                {
                    retVal = true;
                    break;
                }
            }
            return retVal;
        }

        /// <summary>
        /// XmlSerializer's ShouldSerialize convention: the attribute is written only when it is
        /// false, which is the non-default value.
        /// </summary>
        public bool ShouldSerializeShowRevisionDefinitionKeyChangedInfo()
        {
            return !ShowRevisionDefinitionKeyChangedInfo;
        }

        #region ICategorySettings

        /// <summary>
        /// The != operator runs Compare against SaveCopy; when SaveCopy is null, static Equals
        /// returns false, so the object counts as changed. Because AreTablesMissing returns false,
        /// the result is the inequality alone.
        /// </summary>
        public bool HasChanges()
        {
            var result = (this != SaveCopy);
            if (!result)
            {
                return AreTablesMissing();
            }
            return result;
        }

        public bool AreTablesMissing()
        {
            return false;
        }

        /// <summary>
        /// Stops at the first category reporting errors.
        /// </summary>
        public bool HasErrors()
        {
            var retVal = false;
            foreach (var category in Categories)
            {
                if (category.HasErrors)
                {
                    return true;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Clone(true) refreshes each category's own save copy and builds a settings copy whose
        /// list holds those save-copy objects.
        /// </summary>
        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }

        public bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// Uses the same save-and-restore of the global registration as Clone(). SettingsVersion is
        /// copied in AssignFrom and then overwritten with the current version.
        /// </summary>
        public new CategorySettings Clone(bool makeSaveCopy = false)
        {
            var previousConfiguration = PlantProjectSetupMain.CurrentCategoriesConfiguration;
            var retVal = new CategorySettings();
            PlantProjectSetupMain.CurrentCategoriesConfiguration = previousConfiguration;
            retVal.AssignFrom(this, makeSaveCopy);
            retVal.SettingsVersion = ActualSettingsVersion;
            return retVal;
        }

        /// <summary>
        /// Replaces the category list instead of merging into it. With makeSaveCopy each source
        /// category first refreshes its save copy, and that save-copy object itself is added, so
        /// AddCategory makes this object its parent; otherwise each category is cloned.
        /// </summary>
        public void AssignFrom(CategorySettings src, bool makeSaveCopy = false)
        {
            Categories = new List<Category>();
            foreach (var category in src.Categories)
            {
                if (makeSaveCopy){
                    category?.MakeSaveCopy();
                    AddCategory(category.SaveCopy);
                }
                else{
                    AddCategory(category?.Clone());
                }
            }

            SettingsVersion = src.SettingsVersion;
        }

        /// <summary>
        /// Saves only when HasChanges is true, and returns whether it did. dbChanges stays false,
        /// so prjDbChanges keeps the value it came in with.
        /// </summary>
        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            var retVal = false;
            var settingsChanges = HasChanges();
            var dbChanges = false;
            if (settingsChanges)
            {
                Save();
                retVal = true;
            }
            prjDbChanges = prjDbChanges || dbChanges;
            return retVal;
        }


        /// <summary>
        /// Null second gives false. If either list is null, the two are equal only when both counts
        /// are zero, so a null list equals an empty one. Otherwise the lists must match pairwise in
        /// order by CategoryGuid and by Category equality, so the same categories in a different
        /// order compare unequal.
        /// </summary>
        public bool Compare(CategorySettings second)
        {
            // The cast to object forces a reference check, so the overloaded == of this class is
            // not re-entered.
            if ((object)second == null)
            {
                return false;
            }
            if (Categories == null || second.Categories == null)
            {
                return (Categories?.Count ?? 0) == (second.Categories?.Count ?? 0);
            }
            if (Categories.Count != second.Categories.Count)
            {
                return false;
            }

            for (int i = 0; i < Categories.Count; i++)
            {
                var first = Categories[i];
                var other = second.Categories[i];
                if (first.CategoryGuid != other.CategoryGuid)
                {
                    return false;
                }

                if ((other == null) || first != other)
                { 
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Hides the inherited static object.Equals. Because the parameters are typed object, the
        /// null checks use reference comparison and do not recurse into the operators. Two non-null
        /// arguments are cast, so an object of another type throws InvalidCastException.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if ((first == null) && (second == null))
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
            var f = (CategorySettings)first;
            var s = (CategorySettings)second;
            return f.Compare(s);
        }

        /// <summary>
        /// Anything that is not a CategorySettings is unequal; otherwise the result is Compare's.
        /// </summary>
        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }
            if (second is CategorySettings)
            {
                return Compare((CategorySettings)second);
            }
            return false;
        }

        /// <summary>
        /// The casts to object select the static Equals(object, object) above, which handles nulls
        /// before calling Compare.
        /// </summary>
        public static bool operator ==(CategorySettings first, CategorySettings second)
        {
            return Equals((object)first, (object)second);
        }

        public static bool operator !=(CategorySettings first, CategorySettings second)
        {
            return !Equals((object)first, (object)second);
        }

        /// <summary>
        /// Folds the category hashes in list order, with * binding tighter than ^. For hashes h1
        /// and h2 the result is ((7*3 ^ h1)*3) ^ h2, so order matters here just as it does in
        /// Compare.
        /// </summary>
        public override int GetHashCode()
        {
            var code = 7;
            foreach (var category in Categories)
            {
                code = code * 3 ^ category.GetHashCode();
            }

            return code;
        }

        #endregion //ICategorySettings

        /// <summary>
        /// Baseline snapshot for HasChanges and Save, set by MakeSaveCopy, Load and each successful
        /// Save.
        /// </summary>
        [XmlIgnore]
        public CategorySettings SaveCopy { get; set; }

        /// <summary>
        /// Without a project folder path it returns the relative folder alone, which file access
        /// then resolves against the process working directory.
        /// </summary>
        [XmlIgnore]
        private static string ProjectCategorySettingsFolder
        {
            get
            {
                var projectFolderPath = FenroNor.AcPlant.Project.PlantProject_.ProjectFolderPath;
                return string.IsNullOrEmpty(projectFolderPath) ? CategorySettingsFolder : Path.Combine(projectFolderPath, CategorySettingsFolder);
            }
        }

        /// <summary>
        /// The getter rebuilds the path from the current project folder on every read and
        /// overwrites _fileName, so the next read does not return a value assigned through the
        /// setter.
        /// </summary>
        [XmlIgnore]
        public static string FileName
        {
            get
            {
                _fileName = Path.Combine(ProjectCategorySettingsFolder, CategorySettingsConfigurationFile);
                return _fileName;
            }
            internal set => _fileName = value;
        }


        private static string _projectFolderPath;
        private static string _fileName;
        private static string _fileNameOld;

        /// <summary>
        /// Caches the path and rebuilds it only when the project folder path differs from the one
        /// it last cached.
        /// </summary>
        private static string FileNameOld
        {
            get
            {
                var projectFolderPath = FenroNor.AcPlant.Project.PlantProject_.ProjectFolderPath;
                if (string.IsNullOrEmpty(_fileNameOld) || projectFolderPath != _projectFolderPath)
                {   
                    _projectFolderPath = projectFolderPath;
                    _fileNameOld = Path.Combine(ProjectCategorySettingsFolder, CategorySettingsConfigurationFileOld);
                }

                return _fileNameOld;
            }
        }

        /// <summary>
        /// Instance alias; reads go to the static FileName and writes go to the shared _fileName
        /// field.
        /// </summary>
        [XmlIgnore]
        public string InternalFileName { 
            get => FileName; 
            set => _fileName = value;
        }

        /// <summary>
        /// Returns a new object and does not modify this one. An existing file is deserialized; a
        /// missing one produces a default, unless ignoreDefault is set, in which case null comes
        /// back. Any exception is logged and swallowed, leaving config null.
        /// </summary>
        public CategorySettings Load(string categoryFileName = null, bool ignoreDefault = false)
        {
            CategorySettings config = null;
            bool createDefault = false;
            try
            {
                if (string.IsNullOrWhiteSpace(categoryFileName))
                {
                    FileName = categoryFileName;
                }

                // An explicit file name is used as given; otherwise the path is built from the
                // current project folder.
                var fileName = string.IsNullOrWhiteSpace(categoryFileName) ? FileName : categoryFileName;
                if (FileExists(fileName))
                {
                    config = this.FromXmlFile<CategorySettings>(fileName);
                }
                else
                {
                    if(!ignoreDefault)
                    {
                        createDefault = true;
                        config = DefaultConfiguration.CreateDefaultCategorySettings(fileName);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("[Load] - ex", ex);
            }

            if (config != null)
            {
                // The version is stamped before saving, so a newly created default is written with
                // the current version.
                config.SettingsVersion = CategorySettings.ActualSettingsVersion;
                if (createDefault)
                {
                    // The default has no save copy yet, so != against the null SaveCopy is true
                    // and Save writes the file.
                    config.Save();
                }
                if (!ignoreDefault)
                {
                    config?.MakeSaveCopy();
                }
            }

            // Replaced even when loading failed and config is null; the next Instance access then
            // creates a bare object.
            if (!ignoreDefault)
                _instance = config;
            return config;
        }

        /// <summary>
        /// Returns true when a revision key changed, and saves before the finally block runs. A
        /// do-not-show choice made in the dialog is therefore not written by this call. The finally
        /// block also shows whatever changes were collected before an exception.
        /// </summary>
        public bool ValidateVersionRevisionKey(bool saveNow = false)
        {
            Dictionary<Category, string> modifiedRevisionDefinitionKeys = null;
            try
            {
                var result = FinalVersionRevisionKeyUpdateCheck(this, out modifiedRevisionDefinitionKeys);
                if (result && saveNow)
                    Save();

                return result;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
            finally {
                FinalVersionRevisionKeyUpdateInfo(modifiedRevisionDefinitionKeys);
            }
        }

        /// <summary>
        /// isSaveNowNeeded seeds the result, and only P&amp;ID, 3D and ortho categories are
        /// updated. The result turns true when any update reports a modified key. The old key is
        /// recorded only when it was non-null and differs from the new one; for example, old "A"
        /// and new "B" store category → "A".
        /// </summary>
        private bool FinalVersionRevisionKeyUpdateCheck(CategorySettings settings, out Dictionary<Category, string> modifiedRevisionDefinitionKeys, bool isSaveNowNeeded = false)
        {
            modifiedRevisionDefinitionKeys = null;
            bool okStatus = isSaveNowNeeded;
            try
            {
                if (settings != null && settings.Categories != null && settings.Categories.Count > 0)
                {
                    foreach (var category in settings.Categories)
                    {
                        switch (category.CategoryType)
                        {
                            case CategoryType.Pid:
                            case CategoryType.P3d:
                            case CategoryType.Ortho:
                                {
                                    string oldRivKey = category.RevisionDefinitionKey;
                                    string newRivKey;
                                    newRivKey = category.UpdateRevisionDefinitionKey(out var versionRevisionKeyModified);
                                    okStatus |= versionRevisionKeyModified;
                                    if (oldRivKey != null && !oldRivKey.Equals(newRivKey))
                                    {
                                        if (modifiedRevisionDefinitionKeys == null)
                                        {
                                            modifiedRevisionDefinitionKeys = new Dictionary<Category, string>();
                                        }
                                        modifiedRevisionDefinitionKeys[category] = oldRivKey;
                                    }
                                    break;
                                }
                        }
                    }
                }
                return okStatus;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Logs each change and builds one "not found" line and one "changed to" line per category.
        /// The dialog appears only while ShowRevisionDefinitionKeyChangedInfo is true, and its
        /// do-not-show choice is stored inverted into that flag.
        /// </summary>
        private void FinalVersionRevisionKeyUpdateInfo(Dictionary<Category, string> modifiedRevisionDefinitionKeys)
        {
            try
            {
                if (modifiedRevisionDefinitionKeys != null && modifiedRevisionDefinitionKeys.Count > 0)
                {
                    var notFoundInfo = new List<string>();
                    var changeInfo = new List<string>();

                    foreach (var categoryKv in modifiedRevisionDefinitionKeys)
                    {
                        var category = categoryKv.Key;
                        var categoryName = category.Name;
                        var catType = category.CategoryType;
                        var rDKey = category.RevisionDefinitionKey;
                        var oldrKey = categoryKv.Value;
                        Log.Info($"\tCategory <{categoryName}> (category type: <{catType.GetDisplayName()}>) got RevisionDefinitionKey changed from <{oldrKey}> to <{rDKey}>");
                        notFoundInfo.Add(string.Format(PlantToolsResources.Category_VersionRevisionKey_Updated_Content_NotFound, oldrKey, categoryName));
                        changeInfo.Add(string.Format(PlantToolsResources.Category_VersionRevisionKey_Updated_Content_ChangedTo, categoryName, rDKey));
                    }

                    if (ShowRevisionDefinitionKeyChangedInfo)
                    {
                        string header = PlantToolsResources.Category_VersionRevisionKey_Updated_Header;
                        // A single entry is used alone. For three entries n1, n2 and n3 the text
                        // becomes "n1, n2 <separator> n3".
                        string joinedILine = notFoundInfo[0];
                        if (notFoundInfo.Count > 1)
                            joinedILine = String.Join(", ", notFoundInfo.Take(notFoundInfo.Count - 1)) + " " + PlantToolsResources.Category_VersionRevisionKey_Updated_Content_NotFound_MultiEndSeperator + " " + notFoundInfo.LastOrDefault();
                        string message = string.Format(PlantToolsResources.Category_VersionRevisionKey_Updated_Content,
                            joinedILine,
                            String.Join(System.Environment.NewLine, changeInfo),
                            modifiedRevisionDefinitionKeys.Count > 1 ? PlantToolsResources.Category_VersionRevisionKey_Updated_Content_FinishKeySingle : PlantToolsResources.Category_VersionRevisionKey_Updated_Content_FinishKeyMultiple);
                        bool addDonotshowCB = true;
                        var dialogResult = GenericDialog.ShowInfo(1383, null, header, message, addDonotshowCB);
                        ShowRevisionDefinitionKeyChangedInfo = !dialogResult.DoNotShowAgainFlag;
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
        /// Writes when force is set or the object differs from SaveCopy. A failed write is logged
        /// and rethrown, leaving SaveCopy unchanged so the change is still reported afterwards.
        /// After a successful write, Clone() takes a fresh baseline.
        /// </summary>
        public void Save(bool force = false)
        {
            string settingsPath = null;
            if (force || this != SaveCopy)
            {
                try
                {
                    settingsPath = FileName;
                    SettingsVersion = ActualSettingsVersion;
                    this.ToXmlFile(this, settingsPath);
                }
                catch (Exception ex)
                {
                    Log.Error("[Save] - ex", ex);
                    throw;
                }
                SaveCopy = Clone();
            }
        }

        /// <summary>
        /// A null config is ignored.
        /// </summary>
        public static void SaveProjectCategoriesConfiguration(CategorySettings config)
        {
            config?.Save();
        }

        /// <summary>
        /// Adds no files and returns false.
        /// </summary>
        public override bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles, bool forDownload = false)
        {
            return false;
        }
    }
}
