/*
 * Keeps the project's list of symbols palette categories as an XML settings file in the project
 * settings folder, with a shared instance that each load replaces. FromXmlFile reads the file and
 * migrates version 0 or 1 data through the V0 and V1 loaders after writing a backup. If the result
 * is empty it falls back to the installed language defaults, then removes duplicate class names
 * and saves when anything changed and the project archive is readable. A save copy made after
 * loading and saving lets HasChanges and ToXmlFileInternal compare the current list with the last
 * stored state through the overloaded equality operators.
 */
using FenroNor.AcPlant;
using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolsCommon;
using Autodesk.AutoCAD.ApplicationServices;
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig
{
    [Serializable]
    [XmlRoot("Categories")]
    public class SymbolsPaletteCategories : ConfigsBase
    {
        #region Properties

        private static ILog Log { get { return LogHelper.Log(); } }

        /// <summary>
        /// Passed to the base constructor together with the file name and version.
        /// </summary>
        public static readonly Guid _settingsId = new Guid("d8bc3279-5473-4cef-ba5e-82f2f674b6c3");

        private readonly string DefaultCategoriesPathEn = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                                                       "FenroNor\\PlantTools\\PlantExpressTools\\DefaultSymbolsPaletteCategoriesEN.xml");
        private readonly string DefaultCategoriesPathDe = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                                                       "FenroNor\\PlantTools\\PlantExpressTools\\DefaultSymbolsPaletteCategoriesDE.xml");
        /// <summary>
        /// English picks the EN defaults file; every other language uses the DE file.
        /// </summary>
        private string DefaultCategoriesPath
        {
            get
            {
                if (AcPlant.LanguageManager.Instance.CurrentLanguage == Language.English)
                    return DefaultCategoriesPathEn;
                else
                    return DefaultCategoriesPathDe;
            }
        }

        /// <summary>
        /// Snapshot of the last loaded or saved state, used for comparison by HasChanges and
        /// ToXmlFileInternal.
        /// </summary>
        private SymbolsPaletteCategories _saveCopy;
        /// <summary>
        /// Backing field for Instance; Load and FromXmlFile both overwrite it.
        /// </summary>
        private static SymbolsPaletteCategories _instance;

        [XmlArray("SymbolsPaletteCategoryList")]
        [XmlArrayItem("SymbolsPaletteCategory")]
        public List<SymbolsPaletteCategory> SymbolsPaletteCategoryList { get; set; }
        /// <summary>
        /// Current file format. FromXmlFile migrates files with any other version, and saving
        /// writes this version back.
        /// </summary>
        public const int _settingsVersion = 2;


         /// <summary>
         /// Null categories are ignored. The category gets this object as Parent, and also a save
         /// copy of its own if it has none yet, so later changes to it can be detected.
         /// </summary>
         public void AddCategory(SymbolsPaletteCategory category)
        {
            if (category != null)
                category.Parent = this;
            else
                return;

            if (SymbolsPaletteCategoryList == null)
                SymbolsPaletteCategoryList = new List<SymbolsPaletteCategory>();

            if (category.SaveCopy == null)
                category?.MakeSaveCopy();
            SymbolsPaletteCategoryList.Add(category);
        }

        
        /// <summary>
        /// Same as AddCategory but inserts at index; List.Insert throws for an index below zero or
        /// above the current count.
        /// </summary>
        public void InsertCategory(SymbolsPaletteCategory category, int index)
        {
            if (category != null)
                category.Parent = this;
            else
                return;

            if (SymbolsPaletteCategoryList == null)
                SymbolsPaletteCategoryList = new List<SymbolsPaletteCategory>();

            if (category.SaveCopy == null)
                category?.MakeSaveCopy();
            SymbolsPaletteCategoryList.Insert(index, category);
        }
        #endregion Properties

        #region Constructors
        /// <summary>
        /// Reading CalcFileName here also refreshes the static file name and the flag that allows
        /// saving.
        /// </summary>
        public SymbolsPaletteCategories() : base(_settingsId, CalcFileName, _settingsVersion)
        {
            SymbolsPaletteCategoryList = new List<SymbolsPaletteCategory>();
        }

        public SymbolsPaletteCategories(V0.SymbolsPaletteCategories prevVersionV0) : this()
        {
            this.AssignFrom(prevVersionV0);
        }

        public SymbolsPaletteCategories(V1.SymbolsPaletteCategories prevVersionV1) : this()
        {
            this.AssignFrom(prevVersionV1);
        }

        public SymbolsPaletteCategories(bool getFromDefault) : this()
        {
            // Without the installed defaults file, FromXmlFile would come back here for its
            // defaults again and again; the categories then stay empty.
            if (getFromDefault && FileExists(DefaultCategoriesPath))
            {
                // The nested load also replaces the shared instance and may save to the project
                // file; AssignFrom then copies its categories into this object.
                this.AssignFrom(this.FromXmlFile(DefaultCategoriesPath, true));
            }
        }

        /// <summary>
        /// Creates an empty, unloaded instance on first use; Load fills it from the project.
        /// </summary>
        public static SymbolsPaletteCategories Instance
        {
            get
            {
                if (_instance == null) _instance = new SymbolsPaletteCategories();
                return _instance;
            }
            set
            {
                _instance = value;
            }
        }
        #endregion

        [XmlIgnore]
        public bool HasCategories
        {
            get
            {
                // A null list counts as having no categories.
                return (SymbolsPaletteCategoryList?.Count ?? 0) > 0;
            }
        }

        #region IsLoaded and HasChanges and HasErrors
        private bool _isLoaded = false;
        [XmlIgnore]
        public bool IsLoaded
        {
            get
            {
                return _isLoaded;
            }
            set
            {
                _isLoaded = value;
            }
        }

        /// <summary>
        /// A SaveCopy of null also compares unequal, so an object never given a save copy reports
        /// changes.
        /// </summary>
        public bool HasChanges()
        {
            var changed = this != SaveCopy;

            if(!changed)
                changed = this.AreTablesMissing();

            return changed;
        }

        public bool AreTablesMissing()
        {
            return false;
        }


        public bool HasErrors()
        {
            bool result = false;
            foreach (var scp in SymbolsPaletteCategoryList)
            {
                if (scp.HasErrors)
                    return true;
            }
            return result;
        }
        #endregion IsLoaded and HasChanges and HasErrors

        #region Clone, AssignFrom, Equality and SaveCopy
        // legt eine Sicherungskopie des aktuellen Settings-Objekts an
        public void MakeSaveCopy()
        {
            // The clone holds each category's newly made save copy, so one call refreshes the
            // snapshots of both the list and its categories.
            SaveCopy = (SymbolsPaletteCategories) this.Clone(true);
        }

        // Method to check the data's validity
        public bool IsValid()
        {
            return true;
        }

        public SymbolsPaletteCategories Clone(bool makeSaveCopy = false)
        {
            var clone = new SymbolsPaletteCategories();
            clone.AssignFrom(this, makeSaveCopy);
            return clone;
        }

        /// <summary>
        /// With makeSaveCopy, the entries added are the source categories' own save copies, now
        /// parented to this object; without it each category is cloned, and null entries are
        /// dropped by AddCategory.
        /// </summary>
        public void AssignFrom(SymbolsPaletteCategories src, bool makeSaveCopy = false)
        {
            SymbolsPaletteCategoryList = new List<SymbolsPaletteCategory>();
            foreach (var c in src.SymbolsPaletteCategoryList)
            {
                if (makeSaveCopy)
                {
                    c?.MakeSaveCopy();
                    this.AddCategory(c.SaveCopy);
                }
                else
                    this.AddCategory(c?.Clone(false));
            }
        }

        /// <summary>
        /// Converts each non-null V0 category into the current type; makeSaveCopy has no effect
        /// here.
        /// </summary>
        public void AssignFrom(V0.SymbolsPaletteCategories src, bool makeSaveCopy = false)
        {
            SymbolsPaletteCategoryList = new List<SymbolsPaletteCategory>();
            foreach (var c in src.SymbolsPaletteCategoryList)
            {
                if (c != null)
                    this.AddCategory(new SymbolsPaletteCategory(c));
            }
        }

        public void AssignFrom(V1.SymbolsPaletteCategories src, bool makeSaveCopy = false)
        {
            SymbolsPaletteCategoryList = new List<SymbolsPaletteCategory>();
            foreach (var c in src.SymbolsPaletteCategoryList)
            {
                if (c != null)
                    this.AddCategory(new SymbolsPaletteCategory(c));
            }
        }

        /// <summary>
        /// Order matters: the lists are equal only when each index holds categories with the same
        /// Identifier that the category != also accepts, so [A, B] and [B, A] are unequal. Casting
        /// null to object avoids calling this class's == operator.
        /// </summary>
        public bool Compare(SymbolsPaletteCategories second)
        {
            if (second == (object)null)
                return false;

            if (this.SymbolsPaletteCategoryList.Count != second.SymbolsPaletteCategoryList.Count)
                return false;


            for (int i = 0; i < this.SymbolsPaletteCategoryList.Count; i++)
            {
                var first = this.SymbolsPaletteCategoryList[i];
                var secnd = second.SymbolsPaletteCategoryList[i];
                if (first.Identifier != secnd.Identifier)
                    return false;

                if (first != secnd)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Both operators use this method. Its object-typed parameters make the null checks plain
        /// reference checks, so they do not recurse into ==. Two nulls are equal; one null and one
        /// instance are not.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null)
                return true;

            if (first == null)
                return false;

            if (second == null)
                return false;

            return ((SymbolsPaletteCategories)first).Compare((SymbolsPaletteCategories)second);
        }

        /// <summary>
        /// Any argument that is not a SymbolsPaletteCategories is unequal.
        /// </summary>
        public override bool Equals(object second)
        {

            if (second == null)
                return false;

            return (second is SymbolsPaletteCategories) && this.Compare((SymbolsPaletteCategories)second);
        }

        public static bool operator ==(SymbolsPaletteCategories first, SymbolsPaletteCategories second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(SymbolsPaletteCategories first, SymbolsPaletteCategories second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// Order-sensitive like Compare. Multiplication binds tighter than ^, so each step is (hash
        /// * 3) ^ item; for one category hashing to 5, 7 * 3 = 21 and 21 ^ 5 = 16.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 7;
            foreach (var c in this.SymbolsPaletteCategoryList)
            {
                hash = hash * 3 ^ c.GetHashCode();
            }
            return hash;
        }

        [XmlIgnore]
        public SymbolsPaletteCategories SaveCopy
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
        #endregion Clone, AssignFrom, Equality and SaveCopy

        // liefert nur Datei-Namen aber kein Deskriptor
        public const string SymbolsPaletteCategoriesConfigurationFile = "SymbolsPaletteCategories.xml";

        #region Methods for load and save SymbolsPaletteCategories
        // liefert nur Datei-Namen aber kein Deskriptor
        private static string _fileName;
        /// <summary>
        /// True only when the project folder path was non-empty at the last CalcFileName read;
        /// ToXmlFileInternal writes nothing otherwise.
        /// </summary>
        private static bool _isValidFileName;

      
        /// <summary>
        /// Recomputed from the current project settings folder on every read, and each read also
        /// updates _fileName and _isValidFileName.
        /// </summary>
        [XmlIgnore]
        public static string CalcFileName
        {
            get
            {
                _fileName = Path.Combine(SymbolsPaletteIO.ProjectSymbolsPaletteSettingsFolder, SymbolsPaletteCategoriesConfigurationFile);
                _isValidFileName = !string.IsNullOrEmpty(AcPlant.Project.PlantProject_.ProjectFolderPath);
                return _fileName;
            }
        }

        /// <summary>
        /// Reads always recompute through CalcFileName, which overwrites whatever the setter stored
        /// in _fileName.
        /// </summary>
        [XmlIgnore]
        public string InternalFileName
        {
            get
            {
                return CalcFileName;
            }
            set
            {
                _fileName = value;
            }
        }
        /// <summary>
        /// Sets again the version, the save copy and the shared instance that FromXmlFile has
        /// already set.
        /// </summary>
        public SymbolsPaletteCategories Load()
        {
            SymbolsPaletteCategories categories = null;
            var fn = CalcFileName;
            categories = FromXmlFile(fn, true);
            if (categories != null)
            {
                categories.SettingsVersion = _settingsVersion;
                categories?.MakeSaveCopy();
            }
            _instance = categories;

            return categories;
        }

        public SymbolsPaletteCategories FromXmlFile(string fileName, bool calledFromLoad = false)
        {
            SymbolsPaletteCategories categories = null;
            int sv = _settingsVersion;
            bool needSave = false;

            if (FileExists(fileName))
            {
                sv = GetVersion(fileName, _settingsVersion);
                // Any version other than the current one is migrated: 1 goes through the V1
                // loader, and 0 or any other value through V0. The old file is first backed up
                // under its version.
                if (sv != _settingsVersion)
                {
                    switch (sv)
                    {
                        case 0:
                        default:
                            {
                                var prevVerSion = V0.SymbolsPaletteCategories.Instance.Load();
                                BaseSettingsRaw.CreateBakFile(fileName, sv);
                                categories = new SymbolsPaletteCategories(prevVerSion);
                            }
                            break;
                        case 1:
                            {
                                var prevVerSion = V1.SymbolsPaletteCategories.Instance.Load();
                                BaseSettingsRaw.CreateBakFile(fileName, sv);
                                categories = new SymbolsPaletteCategories(prevVerSion);
                            }
                            break;
                    }
                    needSave = true;
                }

                else
                {
                    categories = this.FromXmlFile<SymbolsPaletteCategories>(fileName);
                }
            }

            else
            {
                // A missing file gives an empty object, which the next step fills from the
                // defaults.
                categories = new SymbolsPaletteCategories() { SettingsFullFileName = CalcFileName };
                needSave = true;
            }

            // Empty results, including those from a missing project file, are replaced by the
            // language defaults. Skipping this for the defaults file itself stops the defaults
            // constructor from calling back here without end.
            if (categories != null && !categories.HasCategories && fileName != DefaultCategoriesPath)
            {
                categories = new SymbolsPaletteCategories(true);
                needSave = true;
            }

            // Whatever file was read, including the defaults file, the result is bound to the
            // project file name for saving.
            categories.SettingsFullFileName = fileName = CalcFileName;
            categories.SettingsVersion = _settingsVersion;
            categories.IsLoaded = true;

            #region Validieren 
            // Validation comes first in the expression, so it runs even when needSave is already
            // true.
            needSave = ValidateSymbolsPaletteCategories(categories) || needSave;
            #endregion Validieren 

            // Writes only when something changed and the project archive is readable; either way,
            // the save copy made next means HasChanges is false right after loading.
            if (needSave && ProjectZipIsReadable())
            {
                categories.Save(true);
            }
            categories.MakeSaveCopy();
            _instance = categories;

            return categories;
        }

        /// <summary>
        /// Keeps the first occurrence of each class name in each category and returns true if any
        /// name was dropped; for example, [Pump, Valve, Pump] becomes [Pump, Valve]. A category
        /// with a null or empty name list ends up with null. A null or empty category list returns
        /// false unchanged.
        /// </summary>
        private bool ValidateSymbolsPaletteCategories(SymbolsPaletteCategories categories)
        {
            bool hasErrors = false;
            if (categories == null || categories.SymbolsPaletteCategoryList == null || categories.SymbolsPaletteCategoryList.Count <= 0)
                return false;

            foreach (var cat in categories.SymbolsPaletteCategoryList)
            {
                List<string> cn=null;
                if (cat != null && cat.ClassesNames != null && cat.ClassesNames.Count > 0)
                {
                    cn = new List<string>();
                    foreach (var name in cat.ClassesNames)
                    {
                        if (!cn.Contains(name))
                            cn.Add(name);
                        else
                            hasErrors = true;
                    }
                }
                if(cat != null)
                    cat.ClassesNames = cn;
            }
            return hasErrors;
        }

        /// <summary>
        /// Reading CalcFileName here refreshes _isValidFileName before ToXmlFileInternal checks it.
        /// </summary>
        public void Save(bool forceSave = false)
        {
            if (!string.IsNullOrEmpty(CalcFileName))
            {
                ToXmlFileInternal(CalcFileName, false, forceSave);
            }
        }

        /// <summary>
        /// Writes only when a project folder is set and, unless forced, the data differs from the
        /// last save copy. A successful write refreshes that copy; a failure is logged and
        /// rethrown.
        /// </summary>
        public void ToXmlFileInternal(string fileName, bool setAccessToAll, bool forceSave = false, string checkinDescription = null)
        {
            SettingsVersion = _settingsVersion;

            if (_isValidFileName)
            {
                if (forceSave || this != _saveCopy)
                {
                    try
                    {
                        this.ToXmlFile(this, fileName);
                        MakeSaveCopy();
                    }
                    catch (Exception ex)
                    {
                        Log.Error("[Save] - ex",ex);
                        throw;
                    }
                }
            }
        }
        #endregion Methods for load and save SymbolsPaletteCategories

        /// <summary>
        /// Adds no further files and returns false.
        /// </summary>
        public override bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles, bool forDownload = false)
        {
            return false;
        }
    }
}
