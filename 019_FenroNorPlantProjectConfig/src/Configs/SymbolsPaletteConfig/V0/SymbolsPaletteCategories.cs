/*
 * Holds the project's list of symbol palette categories as a shared instance, and loads it from
 * and saves it to an XML settings file in the project. Load reads the file, or first seeds it from
 * a language-specific default template, then stamps the settings version and takes a deep snapshot
 * in SaveCopy. HasChanges and Save compare the live list against that snapshot with the overloaded
 * != operator, which compares contents rather than references. Save writes only when the contents
 * differ and refreshes the snapshot only after a successful write. Copying and equality are
 * delegated to each SymbolsPaletteCategory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using FenroNor.AcPlant;
using FenroNor.AcPlant.Project;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolsCommon;
using LogHelper = FenroNor.PlantToolLogger.LogHelper;
using log4net;
using FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig.V0;

namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig.V0
{
    [Serializable]
    [XmlRoot("Categories")]
    public class SymbolsPaletteCategories : ConfigsBase
    {
        // for save
        private SymbolsPaletteCategories _saveCopy;

        /// <summary>
        /// Shared instance that Instance creates on demand; Load replaces it with the loaded
        /// result, or with null when loading throws before a result exists, after which Instance
        /// builds a fresh empty one.
        /// </summary>
        private static SymbolsPaletteCategories _instance;
        public const string SymbolsPaletteCategoriesConfigurationFile = "SymbolsPaletteCategories.xml";
        public const int ActualSettingsVersion = 1;
        public static readonly System.Guid _settingsId = new System.Guid("d8bc3279-5473-4cef-ba5e-82f2f674b6c3");

        /// <summary>
        /// FileName is evaluated here, so the base receives the path for the current project
        /// settings folder. The list starts empty so a new instance holds no categories.
        /// </summary>
        public SymbolsPaletteCategories()
        : base(_settingsId, FileName, ActualSettingsVersion)
        {
            SymbolsPaletteCategoryList = new List<SymbolsPaletteCategory>();
        }

        public static SymbolsPaletteCategories Instance 
        {
            get 
            {
                if (_instance == null)
                {
                    _instance = new SymbolsPaletteCategories();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Default templates under CommonApplicationData, one per language, used to seed a project
        /// that has no categories file yet.
        /// </summary>
        private readonly string DefaultCategoriesPathEn = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"FenroNor\PlantTools\PlantExpressTools\DefaultSymbolsPaletteCategoriesEN.xml");
        private readonly string DefaultCategoriesPathDe = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"FenroNor\PlantTools\PlantExpressTools\DefaultSymbolsPaletteCategoriesDE.xml");

        private void CategoriesFileFromDefault()
        {
            string directoryName = Path.GetDirectoryName(FileName);
            if (!Directory.Exists(directoryName))
            {
                Directory.CreateDirectory(directoryName);
            }
            // The English template is chosen only when the current language is English; any other
            // language gets the German one.
            File.Copy(((PlantToolsCommon.LanguageManager)AcPlant.LanguageManager.Instance).CurrentLanguage == Language.English
                ? DefaultCategoriesPathEn : DefaultCategoriesPathDe, FileName);
            // The copy exists on disk only long enough to be added to the project's zip archive,
            // then it is deleted, so Load checks for the file again through FileExists rather than
            // assuming it is present.
            new PTZipFileManager(PlantProject_.ProjectFolderPath).AddFileToZip(FileName, (string)null);
            File.Delete(FileName);
        }
    
        /// <summary>
        /// Serialized as a CategoryList element containing one Category element per entry.
        /// </summary>
        [XmlArray("CategoryList")]
        [XmlArrayItem("Category")]
        public List<SymbolsPaletteCategory> SymbolsPaletteCategoryList
        { get; set; }

        private static log4net.ILog Log { get { return FenroNor.PlantToolLogger.LogHelper.Log(); } }

        /// <summary>
        /// A null category is ignored. Duplicates are not checked, so adding the same category
        /// twice lists it twice.
        /// </summary>
        public void AddCategory(SymbolsPaletteCategory category)
        {
            if (category == null)
            {
                return;
            }

            category.Parent = this;
            if (SymbolsPaletteCategoryList == null)
            {
                SymbolsPaletteCategoryList = new List<SymbolsPaletteCategory>();
            }
            // A category without a snapshot gets one here, giving it a baseline for its own change
            // checks.
            if (category.SaveCopy == null)
            {
                category?.MakeSaveCopy();
            }
            SymbolsPaletteCategoryList.Add(category);
        }

        public bool HasChanges()
        {
            // Uses the overloaded operator, so a missing snapshot counts as a change and an
            // equal-content snapshot does not. AreTablesMissing always returns false, so the
            // result equals this comparison.
            var result = this != SaveCopy;
            if (result == false)
            {
                return AreTablesMissing();
            }
            return result;
        }

        public bool AreTablesMissing()
        {
            return false;
        }

        public bool HasErrors()
        {
            bool result = false;
            // Returns true at the first category reporting errors; an empty list gives false.
            foreach (SymbolsPaletteCategory category in SymbolsPaletteCategoryList)
            {
                if (category.HasErrors)
                    return true;
            }
            return result;
        }

        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }

        public bool IsValid()
        {
            return true;
        }

        public SymbolsPaletteCategories Clone(bool makeSaveCopy = false)
        {
            var result = new SymbolsPaletteCategories();
            result.AssignFrom(this, makeSaveCopy);
            return result;
        }

        public void AssignFrom(SymbolsPaletteCategories src, bool makeSaveCopy = false)
        {
            SymbolsPaletteCategoryList = new List<SymbolsPaletteCategory>();
            // With makeSaveCopy, the source category's own snapshot is refreshed and that snapshot
            // object is added, so the source's categories and this copy share those snapshot
            // objects. Otherwise each category is deep-cloned.
            foreach (SymbolsPaletteCategory category in src.SymbolsPaletteCategoryList)
            {
                if (makeSaveCopy)
                {
                    category?.MakeSaveCopy();
                    AddCategory(category.SaveCopy);
                }
                else
                {
                    AddCategory(category?.Clone());
                }
            }
        }

        public bool Compare(SymbolsPaletteCategories second)
        {
            if ((object)second == null)
            {
                return false;
            }
            // Lists of different length differ at once; otherwise entries are compared by
            // position, so the same categories in another order are not equal.
            if (SymbolsPaletteCategoryList.Count != second.SymbolsPaletteCategoryList.Count)
            {
                return false;
            }

            // lines compare
            for (int i = 0; i < SymbolsPaletteCategoryList.Count; i++)
            {
                SymbolsPaletteCategory first = SymbolsPaletteCategoryList[i];
                SymbolsPaletteCategory compareFirst = second.SymbolsPaletteCategoryList[i];

                // A cheap identity check runs before the full category comparison.
                if (first.CategoryGuid != compareFirst.CategoryGuid)
                {
                    return false;
                }

                if ((compareFirst == null) || first != compareFirst)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Null on both sides counts as equal and null on one side as unequal. Otherwise both
        /// arguments are cast, so a non-matching type throws InvalidCastException.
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

            return ((SymbolsPaletteCategories)first).Compare((SymbolsPaletteCategories)second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }

            return second is SymbolsPaletteCategories && Compare((SymbolsPaletteCategories)second);
        }

        /// <summary>
        /// Both operators go through the static Equals, so comparing against null needs no separate
        /// check.
        /// </summary>
        public static bool operator ==(SymbolsPaletteCategories first, SymbolsPaletteCategories second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(SymbolsPaletteCategories first, SymbolsPaletteCategories second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            // Folds each category hash into the running value in list order. An empty list gives
            // 7; one category with hash h gives 21 ^ h.
            int hash = 7;
            foreach (SymbolsPaletteCategory category in SymbolsPaletteCategoryList)
            {
                hash = (hash * 3) ^ category.GetHashCode();
            }
            return hash;
        }

        [XmlIgnore]
        public SymbolsPaletteCategories SaveCopy { get { return _saveCopy; } set { _saveCopy = value; } }

        // for real file
        private static string _fileName;

        [XmlIgnore]
        public static string FileName { get 
            {
                // The path is rebuilt on every read from the project settings folder, so a value
                // set through InternalFileName is replaced on the next read.
                _fileName = Path.Combine(SymbolsPaletteIO.ProjectSymbolsPaletteSettingsFolder, SymbolsPaletteCategoriesConfigurationFile);
                return _fileName; 
            } 
        }

        [XmlIgnore]
        public string InternalFileName { get { return FileName; } 
            set { _fileName = value; } 
        }

        public SymbolsPaletteCategories Load()
        {
            SymbolsPaletteCategories result = null;
            try
            {
                string fileName = FileName;

                // Seeding runs only when no file is found; if the file still cannot be found
                // afterwards, an empty list is used.
                if (FileExists(fileName) == false)
                {
                    CategoriesFileFromDefault();
                }
                
                if (FileExists(fileName))
                {
                    result = FromXmlFile<SymbolsPaletteCategories>(fileName, false);
                }
                else
                    result = new SymbolsPaletteCategories();

                _instance = result;
            }
            catch (Exception e)
            {
                // Errors are only logged; result stays null, so the null check below skips the
                // version stamp and the snapshot and null is returned.
                Log.Error("[Load] - ex", e);
            }
            if (result != null)
            {
                // The version is stamped before the snapshot so the snapshot matches the loaded
                // state that Save compares against.
                result.SettingsVersion = ActualSettingsVersion;
                result?.MakeSaveCopy();
            }
            _instance = result;
            return result;
        }

        public void Save()
        {
            // Nothing is written when the contents equal the snapshot.
            if (this != _saveCopy)
            {
                try
                {
                    string fileName = FileName;
                    SettingsVersion = ActualSettingsVersion;

                    ToXmlFile(this, fileName);
                }
                catch (Exception e)
                {
                    // On failure the user sees error dialog Err0569, the error is logged, and the
                    // snapshot is left unchanged.
                    GenericDialog.ShowError((int)ErrorMessageId.Err0569, PlantToolsResources.ErrorText, PlantToolsResources.Msg_FailedToSaveCategories, e);
                    Log.Error(PlantToolsResources.Msg_FailedToSaveCategories, e);
                    return;
                }

                // Reached only when writing succeeded, so a failed save still counts as a change.
                _saveCopy = Clone(false);
            }
        }

        /// <summary>
        /// No extra setting files are reported; the list is left untouched.
        /// </summary>
        public override bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles, bool forDownload = false)
        {
            return false;
        }
    }
}
