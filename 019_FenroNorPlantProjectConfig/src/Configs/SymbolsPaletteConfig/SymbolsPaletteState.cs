/*
 * Keeps the symbol palette's hidden symbol, class and category lists in SymbolsPaletteState.xml,
 * and its view options (classes tree, view mode, image size, splitter position, sort mode,
 * show-hidden flags) in the registry. Load and FromXmlFile take the path from CalcFileName and
 * migrate files of schema version 3 or lower from SymbolsPaletteStateV3. They store the result as
 * the static Instance and take a SaveCopy snapshot. Save writes XML only when the path is valid
 * and the object differs from that snapshot, and it refreshes the snapshot after each write.
 * Registry-backed properties are read lazily on first get and written straight through by every
 * set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

using log4net;
using FenroNor.PlantToolLogger;
using FenroNor.PlantProjectConfig.Configs.SymbolsPalette.Enum;

using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using Autodesk.ProcessPower.ProjectManager;

namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig
{
    [Serializable()]
    [XmlRoot("SymbolsPaletteState")]
    public class SymbolsPaletteState : ConfigsBase
    {
        /// <summary>
        /// Baseline for HasChanges and for the skip test in ToXmlFileInternal; while it is null,
        /// every comparison against it reports a difference.
        /// </summary>
        private SymbolsPaletteState _saveCopy;
        public const string SymbolsPaletteStateConfigurationFile = "SymbolsPaletteState.xml";

        /// <summary>
        /// Kept out of the XML; these values travel only in memory through AssignFrom, yet they
        /// take part in Compare.
        /// </summary>
        [XmlIgnore]
        public bool ShowClassTypeSymbol { get; set; } = true;
        [XmlIgnore]
        public bool ShowCustomClasses { get; set; } = true;

        /// <summary>
        /// Stamped on every saved file and loaded object; files reporting 3 or lower go through the
        /// V3 migration in FromXmlFile.
        /// </summary>
        public static readonly int _settingsVersion = 4;
        public static readonly System.Guid _settingsId = new System.Guid("BBB6D25F-D0EE-400D-B1B7-0335BBD5F66B");
        private static SymbolsPaletteState _instance;
        /// <summary>
        /// Static path cache shared by all instances and rebuilt on each CalcFileName read.
        /// </summary>
        private static string _fileName = null;
        /// <summary>
        /// Set by CalcFileName to whether the project folder path is non-empty; ToXmlFileInternal
        /// writes nothing while it is false.
        /// </summary>
        private static bool _isValidFileName;
        private bool _isLoaded = false;

        #region Serializable Properties
        
        /// <summary>
        /// Each registry-backed value has a backing field and a FromReg flag; the getter reads the
        /// registry while the flag is false, and the setter sets the flag.
        /// </summary>
        private bool _showClassesTree = true;
        private bool _isShowClassesTreeFromReg = false;

        /// <summary>
        /// Has no initializer, so the enum's zero value applies when the registry has no entry; the
        /// same holds for _sortMode.
        /// </summary>
        private ViewModes _viewMode;
        private bool _isViewModeFromReg = false;

        private SymbolImageSizes _symbolImageSize = SymbolImageSizes.Size4;
        private bool _isSymbolImageSizeFromReg = false;

        private double _relativeSplitterDistance = 0.5;
        private bool _isRelativeSplitterDistanceFromReg = false;

        private SymbolsSortMode _sortMode;
        private bool _isSortModeFromReg = false;

        private bool _showHiddenSymbols = true;
        private bool _isShowHiddenSymbolsFromReg = false;

        private bool _showHiddenClasses = true;
        private bool _isShowHiddenClassesFromReg = false;

        private bool _showHiddenCategories = true;
        private bool _isShowHiddenCategoriesFromReg = false;

        #endregion // Serializable Properties

        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Passing CalcFileName to the base constructor also refreshes the static _fileName and
        /// _isValidFileName. The ShowHidden setters below write false to the registry on each
        /// construction, including the temporary objects made by Clone and MakeSaveCopy, and
        /// AssignFrom then writes the source's values back.
        /// </summary>
        public SymbolsPaletteState() : base(_settingsId, CalcFileName, SymbolsPaletteState._settingsVersion)
        {
            ShowHiddenSymbols = false;
            HiddenSymbols = new List<string>();

            ShowHiddenClasses = false;
            HiddenClasses = new List<string>();

            ShowHiddenCategories = false;
            HiddenCategories = new List<string>();
        }

        /// <summary>
        /// Runs the default constructor first, so HiddenClasses and HiddenCategories start as empty
        /// lists, which the V3 copy leaves untouched.
        /// </summary>
        public SymbolsPaletteState(SymbolsPaletteStateV3 settingsV3) : this()
        {
            AssignFrom(settingsV3);
        }

        /// <summary>
        /// Lazily creates a default object, but Load and FromXmlFile replace it with what they
        /// read, so callers see the loaded state only after one of them has run.
        /// </summary>
        public static SymbolsPaletteState Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SymbolsPaletteState();
                }
                return _instance;
            }
            set
            {
                _instance = value;
            }
        }

        /// <summary>
        /// Of the public members declared here, only the three hidden lists are serialized; the
        /// rest carry XmlIgnore or are static.
        /// </summary>
        public List<string> HiddenSymbols { get; set; }

        /// <summary>
        /// Null or empty names are ignored. Hiding adds a name only if it is absent and then sorts,
        /// e.g. hiding "B" in ["A","C"] gives ["A","B","C"]; unhiding removes the entry, which
        /// leaves the rest in sorted order.
        /// </summary>
        public void SetSymbolHidden(string symbolName, bool setIsHidden)
        {
            if (String.IsNullOrEmpty(symbolName))
            {
                return;
            }

            bool oldIsHidden = IsSymbolHidden(symbolName);
            if (setIsHidden)
            {
                if (!oldIsHidden)
                {
                    HiddenSymbols.Add(symbolName);
                    HiddenSymbols.Sort();
                }
            }
            else
            {
                if (oldIsHidden)
                {
                    HiddenSymbols.Remove(symbolName);
                }
            }
        }

        /// <summary>
        /// Uses a case-sensitive List.Contains; a null list counts as nothing hidden.
        /// </summary>
        public bool IsSymbolHidden(string symbolName)
        {
            if (String.IsNullOrEmpty(symbolName))
            {
                return false;
            }

            return HiddenSymbols != null && HiddenSymbols.Contains(symbolName);
        }

        [XmlIgnore]
        public bool HasHiddenSymbols
        {
            get
            {
                return HiddenSymbols != null && HiddenSymbols.Count > 0;
            }
        }


        public List<string> HiddenClasses { get; set; }
        /// <summary>
        /// Follows the same rules as SetSymbolHidden, applied to HiddenClasses.
        /// </summary>
        public void SetClassHidden(string className, bool setIsHidden)
        {
            if (String.IsNullOrEmpty(className))
            {
                return;
            }

            bool oldIsHidden = IsClassHidden(className);
            if (setIsHidden)
            {
                if (!oldIsHidden)
                {
                    HiddenClasses.Add(className);
                    HiddenClasses.Sort();
                }
            }
            else
            {
                if (oldIsHidden)
                {
                    HiddenClasses.Remove(className);
                }
            }
        }

        public bool IsClassHidden(string className)
        {
            if (String.IsNullOrEmpty(className))
            {
                return false;
            }

            return HiddenClasses != null && HiddenClasses.Contains(className);
        }

        [XmlIgnore]
        public bool HasHiddenClasses
        {
            get
            {
                return HiddenClasses != null && HiddenClasses.Count > 0;
            }
        }

        public List<string> HiddenCategories { get; set; }

        /// <summary>
        /// Stores the Guid in its default ToString form, 32 lowercase hex digits with hyphens;
        /// callers of the string overload must pass exactly that text, because lookups are
        /// case-sensitive.
        /// </summary>
        public void SetCategoryHidden(Guid id, bool setIsHidden)
        {
            SetCategoryHidden(id.ToString(), setIsHidden);
        }

        public void SetCategoryHidden(string categoryName, bool setIsHidden)
        {
            if (String.IsNullOrEmpty(categoryName))
            {
                return;
            }

            bool oldIsHidden = IsCategoryHidden(categoryName);
            if (setIsHidden)
            {
                if (!oldIsHidden)
                {
                    HiddenCategories.Add(categoryName);
                    HiddenCategories.Sort();
                }
            }
            else
            {
                if (oldIsHidden)
                {
                    HiddenCategories.Remove(categoryName);
                }
            }
        }

        /// <summary>
        /// Converts the Guid the same way as SetCategoryHidden(Guid, bool), so a category hidden
        /// through one overload is found through the other.
        /// </summary>
        public bool IsCategoryHidden(Guid id)
        {
            return IsCategoryHidden(id.ToString());
        }
        
        public bool IsCategoryHidden(string categoryName)
        {
            if (String.IsNullOrEmpty(categoryName))
            {
                return false;
            }

            return HiddenCategories != null && HiddenCategories.Contains(categoryName);
        }

        [XmlIgnore]
        public bool HasHiddenCategories
        {
            get
            {
                return HiddenCategories != null && HiddenCategories.Count > 0;
            }
        }


        /// <summary>
        /// Each read recomputes the path inside the project's palette settings folder, so a value
        /// stored through the internal setter or InternalFileName lasts only until the next read;
        /// if any lookup throws, the flag is cleared and null is returned.
        /// </summary>
        [XmlIgnore]
        public static string CalcFileName
        {
            get
            {
                try
                {
                    _fileName = Path.Combine(SymbolsPaletteIO.ProjectSymbolsPaletteSettingsFolder, SymbolsPaletteStateConfigurationFile);
                    // Validity depends on the project folder path, not on the combined file name.
                    _isValidFileName = !string.IsNullOrEmpty(AcPlant.Project.PlantProject_.ProjectFolderPath);
                }
                catch (System.Exception)
                {
                    _isValidFileName = false;
                    return null;
                }
                return _fileName;
            }
            internal set { _fileName = value; }
        }

        /// <summary>
        /// Set to true by the V3 migration; compared in Compare but kept out of the XML.
        /// </summary>
        [XmlIgnore]
        public bool MigrateShowProperties { get; set; }

        [XmlIgnore]
        public string InternalFileName
        {
            get { return CalcFileName; }
            set { _fileName = value; }
        }

        /// <summary>
        /// Returns a fresh object and installs it as the static Instance; the object this is called
        /// on is left as it was.
        /// </summary>
        public SymbolsPaletteState Load()
        {
            SymbolsPaletteState instance = null;
            string fileName = CalcFileName;

            if (FileExists(fileName))
            {
                // FromXmlFile already sets the path, version, snapshot and _instance; the lines
                // after this branch set the version and snapshot again.
                instance = FromXmlFile(fileName, calledFromLoad: true);
            }
            else
            {
                // not found - assign defaults
                instance = new SymbolsPaletteState();
                instance.SettingsFullFileName = fileName;
                // This writes the file when the path is valid, because the new object's _saveCopy
                // is null and != therefore reports a difference.
                instance.Save();
            }

            if (instance != null)
            {
                instance.SettingsVersion = _settingsVersion;
                instance?.MakeSaveCopy();
            }
            _instance = instance;
            return instance;
        }

        /// <summary>
        /// Reads fileName when it exists and builds defaults otherwise; in both cases the result is
        /// then bound to CalcFileName, not to the fileName argument.
        /// </summary>
        public SymbolsPaletteState FromXmlFile(string fileName, bool calledFromLoad = false)
        {
            SymbolsPaletteState instance = null;
            int currentSchemaVersion = _settingsVersion; // > 0, default-configs were created with it, match!
            bool doSave = false;

            if (FileExists(fileName))
            {
                // Example: a file reporting version 3 is backed up, rebuilt from
                // SymbolsPaletteStateV3 and saved with version 4, so the next load takes the else
                // branch.
                currentSchemaVersion = GetVersion(fileName, _settingsVersion, 1);
                if (currentSchemaVersion <= 3)
                {
                    // Legacy values come from SymbolsPaletteStateV3.Instance.Load, and the backup
                    // is created before the forced save below.
                    SymbolsPaletteStateV3 settingsV3 = SymbolsPaletteStateV3.Instance.Load();
                    BaseSettingsRaw.CreateBakFile(fileName, currentSchemaVersion);
                    instance = new SymbolsPaletteState(settingsV3);
                    doSave = true;
                }
                else
                {
                    // Version 4 or later is deserialized through the generic
                    // FromXmlFile<SymbolsPaletteState>.
                    instance = FromXmlFile<SymbolsPaletteState>(fileName);
                }
            }
            else
            {
                // not found - assign defaults
                instance = new SymbolsPaletteState();
                instance.SettingsFullFileName = CalcFileName;
                doSave = true;
            }

            fileName = CalcFileName;
            instance.SettingsFullFileName = fileName;
            instance.SettingsVersion = _settingsVersion;
            instance.IsLoaded = true;
            // Migrated or newly built objects are written with forceSave only when
            // ProjectZipIsReadable allows it; otherwise they stay in memory until a later Save.
            if (doSave && ProjectZipIsReadable())
            {
                instance.Save(forceSave: true);
            }
            // The snapshot is taken last, after the path and version are set, so HasChanges
            // reports false right after loading.
            instance.MakeSaveCopy();

            _instance = instance;
            return instance;
        }
        
        /// <summary>
        /// Reading CalcFileName here refreshes _isValidFileName before ToXmlFileInternal tests it;
        /// a null or empty path skips the write.
        /// </summary>
        public void Save(bool forceSave = false)
        {
            if (!String.IsNullOrEmpty(CalcFileName))
            {
                ToXmlFileInternal(CalcFileName, false, forceSave);
            }
        }

        /// <summary>
        /// Stamps the current version, then writes only when the path is valid and either forceSave
        /// is set or the object differs from _saveCopy. Registry-backed settings never cause a
        /// write, because Compare ignores them and their setters have already stored them.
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
                        this.ToXmlFile<SymbolsPaletteState>(this, fileName);
                        // Refreshing the snapshot after a successful write makes a repeated Save
                        // with no edits skip the file; on failure the exception is logged and
                        // rethrown and the old snapshot is kept.
                        MakeSaveCopy();
                    }
                    catch (System.Exception ex)
                    {
                        Log.Error("[Save] - ex", ex);
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Reports no extra files and leaves the list as passed in.
        /// </summary>
        public override bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles, bool forDownload = false)
        {
            return false;
        }


        #region Serializable Properties

        /// <summary>
        /// The getter reads the value stored under the application name and SymbolPalette; the flag
        /// takes the out result, so an unsuccessful read leaves it false and the next get reads
        /// again. The setter writes straight to the registry and ends further reads.
        /// </summary>
        [XmlIgnore]
        public bool ShowClassesTree
        {
            get
            {
                if (!_isShowClassesTreeFromReg)
                {
                    bool checkSetting;
                    // The field takes whatever LoadBoolSetting returns, even when checkSetting
                    // comes back false; only the flag records success.
                    _showClassesTree = RegistrySettings.LoadBoolSetting(PlantToolsResources.ApplicationPET_Name, "SymbolPalette", "ShowClassesTree", out checkSetting);
                    _isShowClassesTreeFromReg = checkSetting;
                }
                return _showClassesTree;
            }
            set
            {
                _showClassesTree = value;
                RegistrySettings.SaveBoolSetting(PlantToolsResources.ApplicationPET_Name, "SymbolPalette", "ShowClassesTree", _showClassesTree);
                _isShowClassesTreeFromReg = true;
            }
        } // ShowClassesTree       

        [XmlIgnore]
        public ViewModes ViewMode
        {
            get
            {
                if (!_isViewModeFromReg)
                {
                    object regViewMode = RegistrySettings.LoadSetting(PlantToolsResources.ApplicationPET_Name, "SymbolPalette", "ViewMode");
                    if (regViewMode != null)
                    {
                        // Enum values are stored as text and parsed with Enum.Parse, which throws
                        // if the text names no member.
                        _viewMode = (ViewModes) Enum.Parse(typeof(ViewModes), regViewMode.ToString());
                    }
                    // Set after a single attempt, so a missing entry leaves the field's default
                    // for the rest of this object's life.
                    _isViewModeFromReg = true;
                }
                return _viewMode;
            }

            set
            {
                _viewMode = value;
                RegistrySettings.SaveSetting(PlantToolsResources.ApplicationPET_Name, "SymbolPalette", "ViewMode", _viewMode);
                _isViewModeFromReg = true;
            }

        } // ViewMode 

        [XmlIgnore]
        public SymbolImageSizes SymbolImageSize
        {
            get
            {
                if (!_isSymbolImageSizeFromReg)
                {
                    object regSymbolImageSize = RegistrySettings.LoadSetting(PlantToolsResources.ApplicationPET_Name, "SymbolPalette", "SymbolImageSize");
                    if (regSymbolImageSize != null)
                    {
                        // Without a registry entry, the field keeps its Size4 initializer.
                        _symbolImageSize = (SymbolImageSizes) Enum.Parse(typeof(SymbolImageSizes), regSymbolImageSize.ToString());
                    }
                    _isSymbolImageSizeFromReg = true;
                }
                return _symbolImageSize;
            }
            set
            {
                _symbolImageSize = value;
                RegistrySettings.SaveSetting(PlantToolsResources.ApplicationPET_Name, "SymbolPalette", "SymbolImageSize", _symbolImageSize);
                _isSymbolImageSizeFromReg = true;
            }
        } // SymbolImageSize

        [XmlIgnore]
        public double RelativeSplitterDistance
        {
            get
            {
                if (!_isRelativeSplitterDistanceFromReg)
                {
                    bool checkSetting;
                    // As with the bools, the field is overwritten with the returned value whatever
                    // checkSetting reports, so the 0.5 initializer can be replaced even by an
                    // unsuccessful read.
                    _relativeSplitterDistance = RegistrySettings.LoadDoubleSetting(PlantToolsResources.ApplicationPET_Name, "SymbolPalette", "RelativeSplitterDistance", out checkSetting);
                    _isRelativeSplitterDistanceFromReg = checkSetting;
                }
                return _relativeSplitterDistance;
            }
            set
            {
                _relativeSplitterDistance = value;
                RegistrySettings.SaveDoubleSetting(PlantToolsResources.ApplicationPET_Name, "SymbolPalette", "RelativeSplitterDistance", _relativeSplitterDistance);
                _isRelativeSplitterDistanceFromReg = true;
            }
        } // RelativeSplitterDistance        

        [XmlIgnore]
        public SymbolsSortMode SortMode
        {
            get
            {
                if (!_isSortModeFromReg)
                {
                    object regSortMode = RegistrySettings.LoadSetting(PlantToolsResources.ApplicationPET_Name, "SymbolPalette", "SortMode");
                    if (regSortMode != null)
                    {
                        _sortMode = (SymbolsSortMode) Enum.Parse(typeof(SymbolsSortMode), regSortMode.ToString());
                    }
                    _isSortModeFromReg = true;
                }
                return _sortMode;
            }
            set
            {
                _sortMode = value;
                RegistrySettings.SaveSetting(PlantToolsResources.ApplicationPET_Name, "SymbolPalette", "SortMode", _sortMode);
                _isSortModeFromReg = true;
            }
        } // SortMode

        /// <summary>
        /// The constructor's false assignment goes through this setter, so the true initializer is
        /// replaced, and the registry written, on every construction.
        /// </summary>
        [XmlIgnore]
        public bool ShowHiddenSymbols
        {
            get
            {
                if (!_isShowHiddenSymbolsFromReg)
                {
                    bool checkSetting;
                    _showHiddenSymbols = RegistrySettings.LoadBoolSetting(PlantToolsResources.ApplicationPET_Name, "SymbolPalette", "ShowHiddenSymbols", out checkSetting);
                    _isShowHiddenSymbolsFromReg = checkSetting;
                }
                return _showHiddenSymbols;
            }
            set
            {
                _showHiddenSymbols = value;
                RegistrySettings.SaveBoolSetting(PlantToolsResources.ApplicationPET_Name, "SymbolPalette", "ShowHiddenSymbols", _showHiddenSymbols);
                _isShowHiddenSymbolsFromReg = true;
            }
        } // ShowHiddenSymbols

        [XmlIgnore]
        public bool ShowHiddenClasses
        {
            get
            {
                if (!_isShowHiddenClassesFromReg)
                {
                    bool checkSetting;
                    // The registry value name here differs from the property name; renaming it
                    // would lose values already stored under it.
                    _showHiddenClasses = RegistrySettings.LoadBoolSetting(PlantToolsResources.ApplicationPET_Name, "SymbolPalette", "ShowHiddenClassess", out checkSetting);
                    _isShowHiddenClassesFromReg = checkSetting;
                }
                return _showHiddenClasses;
            }
            set
            {
                _showHiddenClasses = value;
                RegistrySettings.SaveBoolSetting(PlantToolsResources.ApplicationPET_Name, "SymbolPalette", "ShowHiddenClassess", _showHiddenClasses);
                _isShowHiddenClassesFromReg = true;
            }
        } // ShowHiddenClasses

        [XmlIgnore]
        public bool ShowHiddenCategories
        {
            get
            {
                if (!_isShowHiddenCategoriesFromReg)
                {
                    bool checkSetting;
                    _showHiddenCategories = RegistrySettings.LoadBoolSetting(PlantToolsResources.ApplicationPET_Name, "SymbolPalette", "ShowHiddenCategories", out checkSetting);
                    _isShowHiddenCategoriesFromReg = checkSetting;
                }
                return _showHiddenCategories;
            }
            set
            {
                _showHiddenCategories = value;
                RegistrySettings.SaveBoolSetting(PlantToolsResources.ApplicationPET_Name, "SymbolPalette", "ShowHiddenCategories", _showHiddenCategories);
                _isShowHiddenCategoriesFromReg = true;
            }
        } // ShowHiddenCategories
        #endregion // Serializable Properties

        /// <summary>
        /// Set to true by FromXmlFile; not part of Compare or of the XML.
        /// </summary>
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
        /// When true, HasChanges reports a change even if the object equals its snapshot.
        /// </summary>
        [XmlIgnore]
        public bool ForceSave { get; set; }

        /// <summary>
        /// ForceSave short-circuits to true; otherwise != against SaveCopy decides, and it is true
        /// when SaveCopy is null. AreTablesMissing is consulted only when nothing else differs.
        /// </summary>
        public bool HasChanges()
        {
            bool res = ForceSave || this != SaveCopy;
            if (!res)
            {
                res = AreTablesMissing();
            }
            return res;
        }

        public bool AreTablesMissing()
        {
            return false;
        }

        public bool HasErrors()
        {
            return false;
        }

        /// <summary>
        /// Clone hands makeSaveCopy only to AssignFrom, so the snapshot has no SaveCopy of its own.
        /// </summary>
        public void MakeSaveCopy()
        {
            SaveCopy = Clone(makeSaveCopy: true);
        }

        public bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// Constructing the copy writes the ShowHidden flags to the registry and refreshes the
        /// static file-name state; unlike SymbolsPaletteSettings, it does not replace the static
        /// Instance.
        /// </summary>
        public SymbolsPaletteState Clone(bool makeSaveCopy = false)
        {
            SymbolsPaletteState res = new SymbolsPaletteState();
            res.AssignFrom(this, makeSaveCopy);
            res.SettingsVersion = _settingsVersion;
            return res;
        }

        /// <summary>
        /// Copies the show-hidden flags through their registry-writing setters and the three
        /// in-memory flags. Each list is rebuilt with every entry passed through StringCopy, so
        /// later edits to one object's lists leave the other's alone; a null source list gives a
        /// null list here. The registry-only view settings are not copied.
        /// </summary>
        public void AssignFrom(SymbolsPaletteState src, bool makeSaveCopy = false)
        {
            ShowHiddenSymbols = src.ShowHiddenSymbols;
            ShowHiddenClasses = src.ShowHiddenClasses;
            ShowHiddenCategories = src.ShowHiddenCategories;
            ShowCustomClasses = src.ShowCustomClasses;
            ShowClassTypeSymbol = src.ShowClassTypeSymbol;
            MigrateShowProperties  = src.MigrateShowProperties;

            if (src.HiddenSymbols != null)
            {
                HiddenSymbols = new List<string>();
                foreach (var hiddenSymbol in src.HiddenSymbols)
                {
                    HiddenSymbols.Add(hiddenSymbol.StringCopy());
                }
            }
            else
            {
                HiddenSymbols = null;
            }
            if (src.HiddenClasses != null)
            {
                HiddenClasses = new List<string>();
                foreach (var hiddenClass in src.HiddenClasses)
                {
                    HiddenClasses.Add(hiddenClass.StringCopy());
                }
            }
            else
            {
                HiddenClasses = null;
            }
            if (src.HiddenCategories != null)
            {
                HiddenCategories = new List<string>();
                foreach (var hiddenCat in src.HiddenCategories)
                {
                    HiddenCategories.Add(hiddenCat.StringCopy());
                }
            }
            else
            {
                HiddenCategories = null;
            }

            SettingsVersion = src.SettingsVersion;
        }

        /// <summary>
        /// Carries over the view settings, each of which its setter writes to the registry, and the
        /// hidden-symbol list; the V3 source supplies no class or category lists, and
        /// MigrateShowProperties is marked true.
        /// </summary>
        public void AssignFrom(SymbolsPaletteStateV3 src, bool makeSaveCopy = false)
        {
            ShowClassesTree = src.ShowClassesTree;
            ViewMode = src.ViewMode;
            SymbolImageSize = src.SymbolImageSize;
            RelativeSplitterDistance = src.RelativeSplitterDistance;
            SortMode = src.SortMode;

            ShowHiddenSymbols = src.ShowHiddenSymbols;
            if (src.HiddenSymbols != null)
            {
                HiddenSymbols = new List<string>();
                foreach (var hiddenSymbol in src.HiddenSymbols)
                {
                    HiddenSymbols.Add(hiddenSymbol.StringCopy());
                }
            }
            else
            {
                HiddenSymbols = null;
            }
            MigrateShowProperties = true;

            // Replaced by _settingsVersion in FromXmlFile after construction.
            SettingsVersion = src.SettingsVersion;
        }

        /// <summary>
        /// Saves only when HasChanges is true; changedSettings stays false, so prjDbChanges comes
        /// back as passed in and the result is HasChanges.
        /// </summary>
        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            bool hasChanges = HasChanges();
            bool changedSettings = false;
            if (hasChanges)
            {
                Save();
            }
            prjDbChanges = prjDbChanges || changedSettings;
            return hasChanges;
        }        
        
        /// <summary>
        /// Checks the three in-memory flags and the three hidden lists, ignoring the
        /// registry-backed settings and SettingsVersion. Lists match when their counts are equal
        /// and every entry of second occurs in this one, so order does not matter: ["b","a"] equals
        /// ["a","b"].
        /// </summary>
        public bool Compare(SymbolsPaletteState second)
        {
            if ((object)second == null)
            {
                return false;
            }
            if (   ShowCustomClasses != second.ShowCustomClasses
                || ShowClassTypeSymbol != second.ShowClassTypeSymbol
                || MigrateShowProperties != second.MigrateShowProperties)
            {
                return false;
            }
            if (HiddenSymbols.Count != second.HiddenSymbols.Count)
            {
                return false;
            }
            foreach (var s in second.HiddenSymbols)
            {
                if (!HiddenSymbols.Contains(s))
                {
                    return false;
                }
            }
            if (HiddenClasses.Count != second.HiddenClasses.Count)
            {
                return false;
            }
            foreach (var c in second.HiddenClasses)
            {
                if (!HiddenClasses.Contains(c))
                {
                    return false;
                }
            }
            if (HiddenCategories.Count != second.HiddenCategories.Count)
            {
                return false;
            }
            foreach (var c in second.HiddenCategories)
            {
                if (!HiddenCategories.Contains(c))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Hides object.Equals(object, object), so the == and != overloads use it: two nulls are
        /// equal, exactly one null is not, and otherwise both are cast and Compare decides.
        /// </summary>
        public static new bool Equals(Object first, Object second)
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
            return ((SymbolsPaletteState)first).Compare((SymbolsPaletteState)second);
        }

        /// <summary>
        /// An object of another type gives false before any cast is tried.
        /// </summary>
        public override bool Equals(Object second)
        {
            if (second == null)
            {
                return false;
            }
            if (second is SymbolsPaletteState == false)
            {
                return false;
            }
            return Compare((SymbolsPaletteState)second);
        }

        public static bool operator == (SymbolsPaletteState first, SymbolsPaletteState second)
        {
            return Equals(first, second);
        }

        public static bool operator != (SymbolsPaletteState first, SymbolsPaletteState second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// Seeds with 7, then multiplies by 3 and XORs in each flag and each list entry in list
        /// order; null entries add 0 and null lists are skipped.
        /// </summary>
        public override int GetHashCode()
        {
            int res = 7;
            res = (res * 3) ^ ShowCustomClasses.GetHashCode();
            res = (res * 3) ^ ShowClassTypeSymbol.GetHashCode();
            res = (res * 3) ^ MigrateShowProperties.GetHashCode();
            if (HiddenSymbols != null)
            {
                foreach (var s in HiddenSymbols)
                {
                    res = (res * 3) ^(s != null ? s.GetHashCode() : 0);
                }
            }
            if (HiddenClasses != null)
            {
                foreach (var c in HiddenClasses)
                {
                    res = (res * 3) ^(c != null ? c.GetHashCode() : 0);
                }
            }
            if (HiddenCategories != null)
            {
                foreach (var c in HiddenCategories)
                {
                    res = (res * 3) ^(c != null ? c.GetHashCode() : 0);
                }
            }
            return res;
        }

        /// <summary>
        /// Excluded from the XML, so the snapshot is never written into the file.
        /// </summary>
        [XmlIgnore]
        public SymbolsPaletteState SaveCopy
        {
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }
    }
}
