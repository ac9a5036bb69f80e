/*
 * Keeps a project's symbol palette state in two stores. The hidden symbol, class and category
 * lists and two show flags are serialized to SymbolsPaletteState.xml in the project's palette
 * settings folder. The view options and the ShowHidden flags are [XmlIgnore] properties that are
 * read lazily from, and written straight to, the registry under SymbolPalette. A shared Instance
 * is created on demand and replaced by Load and FromXmlFile, which migrates version 1 data through
 * SymbolsPaletteStateV1 and AssignFrom and deserializes newer files directly. Compare, Equals and
 * GetHashCode cover only ShowCustomClasses, ShowClassTypeSymbol and the three lists.
 */
using System;

using System.IO;

using System.Collections.Generic;

using System.Xml.Serialization;

using log4net;

using RES = FenroNor.PlantToolResources.Resources.PlantToolsResources;

using REG = FenroNor.PlantToolsCommon.RegistrySettings;

using SPIO = FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig.SymbolsPaletteIO;

using SymbolViewModes = FenroNor.PlantProjectConfig.Configs.SymbolsPalette.Enum.ViewModes;

using SymbolSizes = FenroNor.PlantProjectConfig.Configs.SymbolsPalette.Enum.SymbolImageSizes;

using SymbolsSortModes = FenroNor.PlantProjectConfig.Configs.SymbolsPalette.Enum.SymbolsSortMode;

using SUE = FenroNor.PlantToolsCommon.StringExtensions;

namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig
{
    [Serializable]
    [XmlRoot("SymbolsPaletteState")]
    public class SymbolsPaletteStateV3 : ConfigsBase
    {
        /// <summary>
        /// Passed to the base constructor and used by FromXmlFile as the assumed version when the
        /// file is missing. AssignFrom(V1) stamps it on migrated data.
        /// </summary>
        public static readonly int _settingsVersion = 3;
        public static readonly Guid _settingsId = new Guid("737a436a-1077-4299-b613-13f383a9d484");

        /// <summary>
        /// Backing field for Instance. Load and FromXmlFile assign it directly, and when Load
        /// leaves it null, the next Instance read builds a default state.
        /// </summary>
        private static SymbolsPaletteStateV3 _instance;
        /// <summary>
        /// Both static fields are overwritten each time CalcFileName is read.
        /// </summary>
        private static String _fileName = null;
        public const String SymbolsPaletteStateConfigurationFile = @"SymbolsPaletteState.xml";

        private static ILog Log { get { return PlantToolLogger.LogHelper.Log(); } }


        /// <summary>
        /// These plain auto-properties go into the XML file and take part in Compare and
        /// GetHashCode, unlike the registry-backed options below.
        /// </summary>
        public bool ShowClassTypeSymbol { get; set; } = true;
        public bool ShowCustomClasses { get; set; } = true;



        /// <summary>
        /// Each registry-backed option pairs a cached value with a flag recording whether the
        /// registry has been read. The getter loads while the flag is false, and the setter writes
        /// the registry and sets the flag.
        /// </summary>
        private bool _showClassesTree = true;
        private bool _isShowClassesTreeFromReg;

        private SymbolViewModes _viewMode;
        private bool _isViewModeFromReg;

        private SymbolSizes _symbolImageSize = SymbolSizes.Size4;
        private bool _isSymbolImageSizeFromReg;

        private double _relativeSplitterDistance = 0.5;
        private bool _isRelativeSplitterDistanceFromReg;

        private SymbolsSortModes  _sortMode;
        private bool _isSortModeFromReg;

        private bool _showHiddenSymbols = true;
        private bool _isShowHiddenSymbolsFromReg;

        private bool _showHiddenClasses = true;
        private bool _isShowHiddenClassesFromReg;

        private bool _showHiddenCategories = true;
        private bool _isShowHiddenCategoriesFromReg;

        private static Boolean _isValidFileName = false;

        /// <summary>
        /// The constructor sets the ShowHidden* fields to false without writing the registry, so
        /// creating any instance, including the one made for deserialization, keeps the stored
        /// registry values, which the getters still read.
        /// </summary>
        public SymbolsPaletteStateV3() : base(_settingsId, CalcFileName, _settingsVersion)
        {
            _showHiddenSymbols = false;
            // The lists start empty so the Set*Hidden methods can add to them. Deserialization or
            // AssignFrom may replace them later, and AssignFrom may set them to null.
            HiddenSymbols = new List<string>();

            _showHiddenClasses = false;
            HiddenClasses = new List<string>();

            _showHiddenCategories = false;
            HiddenCategories = new List<string>();
        }
        public SymbolsPaletteStateV3(SymbolsPaletteStateV1 settingsV1) : this()
        {
            AssignFrom(settingsV1);
        }

        #region SymbolsPaletteState singleton

        /// <summary>
        /// SymbolsPaletteState singleton
        /// </summary>
        public static SymbolsPaletteStateV3 Instance
        {
            get 
            {
                if (_instance == null)
                {
                    _instance = new SymbolsPaletteStateV3();
                }
                return _instance; 
            }
            set
            {
                _instance = value;
            }
        }

        #endregion

        #region Hiden Symols

        public List<String> HiddenSymbols { get; set; }

        /// <summary>
        /// Through this method, HiddenSymbols stays sorted and free of duplicates. A name is added
        /// only if absent, after which the list is re-sorted, and it is removed only if present.
        /// Null or empty names are ignored. HiddenSymbols must be non-null before a name is hidden.
        /// </summary>
        public void SetSymbolHidden(string symbolName, Boolean setIsHidden)
        {
            if (String.IsNullOrEmpty(symbolName))
                return;
            Boolean wasHidden = IsSymbolHidden(symbolName);
            if (setIsHidden)
            {
                if (!wasHidden)
                {
                    HiddenSymbols.Add(symbolName);
                    HiddenSymbols.Sort();
                }
            }
            else
            {
                if (wasHidden)
                    HiddenSymbols.Remove(symbolName);
            }
        }

        public Boolean IsSymbolHidden(string symbolName)
        {
            if (String.IsNullOrEmpty(symbolName))
                return false;
            if (HiddenSymbols == null)
                return false;
            return HiddenSymbols.Contains(symbolName);
        }

        [XmlIgnore]
        public Boolean HasHiddenSymbols
        {
            get
            {
                if (HiddenSymbols == null)
                    return false;
                return HiddenSymbols.Count > 0;
            }
        }

        #endregion

        #region Hiden Classes

        public List<String> HiddenClasses { get; set; }

        /// <summary>
        /// Applies the same add, sort and remove rules as SetSymbolHidden to HiddenClasses.
        /// </summary>
        public void SetClassHidden(string className, Boolean setIsHidden)
        {
            if (String.IsNullOrEmpty(className))
                return;
            Boolean wasHidden = IsClassHidden(className);
            if (setIsHidden)
            {
                if (!wasHidden)
                {
                    HiddenClasses.Add(className);
                    HiddenClasses.Sort();
                }
            }
            else
            {
                if (wasHidden)
                    HiddenClasses.Remove(className);
            }
        }

        public Boolean IsClassHidden(string className)
        {
            if (String.IsNullOrEmpty(className))
                return false;
            if (HiddenClasses == null)
                return false;
            return HiddenClasses.Contains(className);
        }


        [XmlIgnore]
        public Boolean HasHiddenClasses
        {
            get
            {
                if (HiddenClasses == null)
                    return false;
                return HiddenClasses.Count > 0;
            }
        }


        #endregion

        #region Hiden Categories

        public List<String> HiddenCategories { get; set; }

        /// <summary>
        /// Category ids are stored as Guid.ToString() text, which is the lowercase hyphenated form.
        /// List.Contains compares strings ordinally, so a string caller reaches these entries only
        /// by passing that exact lowercase text.
        /// </summary>
        public void SetCategoryHidden(Guid id, Boolean setIsHidden)
        {
            SetCategoryHidden(id.ToString(), setIsHidden);
        }

        /// <summary>
        /// Takes either a category name or, through the Guid overload, id text. Both kinds share
        /// one list and follow the add, sort and remove rules used for symbols.
        /// </summary>
        public void SetCategoryHidden(string categoryName, Boolean setIsHidden)
        {
            if (String.IsNullOrEmpty(categoryName))
                return;
            Boolean wasHidden = IsCategoryHidden(categoryName);
            if (setIsHidden)
            {
                if (!wasHidden)
                {
                    HiddenCategories.Add(categoryName);
                    HiddenCategories.Sort();
                }
            }
            else
            {
                if (wasHidden)
                    HiddenCategories.Remove(categoryName);
            }
        }

        public Boolean IsCategoryHidden(Guid id)
        {
            return IsCategoryHidden(id.ToString());
        }

        public Boolean IsCategoryHidden(string categoryName)
        {
            if (String.IsNullOrEmpty(categoryName))
                return false;
            if (HiddenCategories == null)
                return false;
            return HiddenCategories.Contains(categoryName);
        }

        [XmlIgnore]
        public Boolean HasHiddenCategories
        {
            get
            {
                if (HiddenCategories == null)
                    return false;
                return HiddenCategories.Count > 0;
            }
        }



        #endregion



        /// <summary>
        /// The loaded value replaces the true initializer even when isValid is false. The flag then
        /// stays false, so every read queries the registry again until a valid value is found or
        /// the setter runs.
        /// </summary>
        [XmlIgnore]
        public Boolean ShowClassesTree
        {
            get
            {
                if (!_isShowClassesTreeFromReg)
                {
                    _showClassesTree = REG.LoadBoolSetting(RES.ApplicationPET_Name, "SymbolPalette", "ShowClassesTree", out bool isValid);
                    _isShowClassesTreeFromReg = isValid;
                }

                return _showClassesTree;
            }
            set
            {
                _showClassesTree = value;
                REG.SaveBoolSetting(RES.ApplicationPET_Name, "SymbolPalette", "ShowClassesTree", _showClassesTree);
                _isShowClassesTreeFromReg = true;
            }
        }

        [XmlIgnore]
        public SymbolViewModes ViewMode
        {
            get
            {
                // Unlike the boolean and double options, the flag is set after a single attempt
                // whether or not an entry exists, so a missing entry leaves the enum's default
                // value for good. Enum.Parse throws if the stored text names no member.
                if (!_isViewModeFromReg)
                {
                    var curr = REG.LoadSetting(RES.ApplicationPET_Name, "SymbolPalette", "ViewMode");
                    if (curr != null)
                    {
                        _viewMode = (SymbolViewModes)Enum.Parse(typeof(SymbolViewModes), curr.ToString());//use the prev setting
                    }
                    _isViewModeFromReg = true;
                }
                return _viewMode;
            }
            set
            {
                _viewMode = value;
                REG.SaveSetting(RES.ApplicationPET_Name, "SymbolPalette", "ViewMode", _viewMode);
                _isViewModeFromReg = true;
            }
        }

        [XmlIgnore]
        public SymbolSizes SymbolImageSize
        {
            get
            {
                // Follows the same one-attempt rule as ViewMode. A missing entry keeps the Size4
                // initializer.
                if (!_isSymbolImageSizeFromReg)
                {
                    var curr = REG.LoadSetting(RES.ApplicationPET_Name, "SymbolPalette", "SymbolImageSize");
                    if (curr != null)
                    {
                        _symbolImageSize = (SymbolSizes)Enum.Parse(typeof(SymbolSizes), curr.ToString());//use the prev setting
                    }
                    _isSymbolImageSizeFromReg = true;
                }
                return _symbolImageSize;
            }
            set
            {
                _symbolImageSize = value;
                REG.SaveSetting(RES.ApplicationPET_Name, "SymbolPalette", "SymbolImageSize", _symbolImageSize);
                _isSymbolImageSizeFromReg = true;
            }
        }

        [XmlIgnore]
        public Double RelativeSplitterDistance
        {
            get
            {
                // Follows the same retry rule as ShowClassesTree. The loaded value replaces the
                // 0.5 initializer, and each read queries the registry again until isValid is true.
                if (!_isRelativeSplitterDistanceFromReg)
                {
                    _relativeSplitterDistance = REG.LoadDoubleSetting(RES.ApplicationPET_Name, "SymbolPalette", "RelativeSplitterDistance", out bool isValid);
                    _isRelativeSplitterDistanceFromReg = isValid;
                }

                return _relativeSplitterDistance;
            }
            set
            {
                _relativeSplitterDistance = value;
                REG.SaveDoubleSetting(RES.ApplicationPET_Name, "SymbolPalette", "RelativeSplitterDistance", _relativeSplitterDistance);
                _isRelativeSplitterDistanceFromReg = true;
            }
        }

        [XmlIgnore]
        public SymbolsSortModes  SortMode
        {
            get
            {
                // Follows the same one-attempt rule as ViewMode, so a missing entry leaves the
                // default enum value.
                if (!_isSortModeFromReg)
                {
                    var curr = REG.LoadSetting(RES.ApplicationPET_Name, "SymbolPalette", "SortMode");
                    if (curr != null)
                    {
                        _sortMode = (SymbolsSortModes)Enum.Parse(typeof(SymbolsSortModes), curr.ToString());//use the prev setting
                    }
                    _isSortModeFromReg = true;
                }
                return _sortMode;
            }
            set
            {
                _sortMode = value;
                REG.SaveSetting(RES.ApplicationPET_Name, "SymbolPalette", "SortMode", _sortMode);
                _isSortModeFromReg = true;
            }
        }

        [XmlIgnore]
        public Boolean ShowHiddenSymbols
        {
            get
            {
                // The first read replaces the constructor's false with whatever the registry load
                // returns, so instances report the shared registry value rather than a
                // per-instance one.
                if (!_isShowHiddenSymbolsFromReg)
                {
                    _showHiddenSymbols = REG.LoadBoolSetting(RES.ApplicationPET_Name, "SymbolPalette", "ShowHiddenSymbols", out bool isValid);
                    _isShowHiddenSymbolsFromReg = isValid;
                }

                return _showHiddenSymbols;
            }
            set
            {
                _showHiddenSymbols = value;
                REG.SaveBoolSetting(RES.ApplicationPET_Name, "SymbolPalette", "ShowHiddenSymbols", _showHiddenSymbols);
                _isShowHiddenSymbolsFromReg = true;
            }
        }

        [XmlIgnore]
        public Boolean ShowHiddenClasses
        {
            get
            {
                if (!_isShowHiddenClassesFromReg)
                {
                    // The registry value name ShowHiddenClassess must stay identical in the getter
                    // and the setter, or stored values will no longer be found.
                    _showHiddenClasses = REG.LoadBoolSetting(RES.ApplicationPET_Name, "SymbolPalette", "ShowHiddenClassess", out bool isValid);
                    _isShowHiddenClassesFromReg = isValid;
                }

                return _showHiddenClasses;
            }
            set
            {
                _showHiddenClasses = value;
                REG.SaveBoolSetting(RES.ApplicationPET_Name, "SymbolPalette", "ShowHiddenClassess", _showHiddenClasses);
                _isShowHiddenClassesFromReg = true;
            }
        }

        [XmlIgnore]
        public Boolean ShowHiddenCategories
        {
            get
            {
                if (!_isShowHiddenCategoriesFromReg)
                {
                    _showHiddenCategories = REG.LoadBoolSetting(RES.ApplicationPET_Name, "SymbolPalette", "ShowHiddenCategories", out bool isValid);
                    _isShowHiddenCategoriesFromReg = isValid;
                }

                return _showHiddenCategories;
            }
            set
            {
                _showHiddenCategories = value;
                REG.SaveBoolSetting(RES.ApplicationPET_Name, "SymbolPalette", "ShowHiddenCategories", _showHiddenCategories);
                _isShowHiddenCategoriesFromReg = true;
            }
        }


        public Boolean IsValid()
        {
            return true;
        }

        /// <summary>
        /// The ShowHidden values are copied through the setters, so copying writes them to the
        /// shared registry keys. ShowClassesTree, ViewMode, SymbolImageSize,
        /// RelativeSplitterDistance and SortMode are not copied. Each list is rebuilt from
        /// SUE.StringCopy entries, or set to null when the source list is null, and the source's
        /// SettingsVersion is carried over.
        /// </summary>
        public void AssignFrom(SymbolsPaletteStateV3 src, bool makeSaveCopy = false)
        {
            ShowHiddenSymbols = src.ShowHiddenSymbols;
            ShowHiddenClasses = src.ShowHiddenClasses;
            ShowHiddenCategories = src.ShowHiddenCategories;
            ShowCustomClasses = src.ShowCustomClasses;
            ShowClassTypeSymbol = src.ShowClassTypeSymbol;
            
            if (src.HiddenSymbols != null)
            {
                HiddenSymbols = new List<string>();
                foreach (var hn in src.HiddenSymbols)
                {
                    HiddenSymbols.Add(SUE.StringCopy(hn));
                }
            }
            else
            {
                HiddenSymbols = null;
            }
            if (src.HiddenClasses != null)
            {
                HiddenClasses = new List<string>();
                foreach (var hn in src.HiddenClasses)
                {
                    HiddenClasses.Add(SUE.StringCopy(hn));
                }
            }
            else
            {
                HiddenClasses = null;
            }
            if (src.HiddenCategories != null)
            {
                HiddenCategories = new List<string>();
                foreach (var hn in src.HiddenCategories)
                {
                    HiddenCategories.Add(SUE.StringCopy(hn));
                }
            }
            else
            {
                HiddenCategories = null;
            }
            SettingsVersion = src.SettingsVersion;
        }

        /// <summary>
        /// Each V1 option is assigned through its registry-writing setter, so a migration also
        /// persists those values to the registry. HiddenClasses and HiddenCategories keep what this
        /// instance already held, which is empty lists when called from the V1 constructor.
        /// SettingsVersion becomes 3.
        /// </summary>
        public void AssignFrom(SymbolsPaletteStateV1 src, bool makeSaveCopy = false)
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
                foreach (var hn in src.HiddenSymbols)
                {
                    HiddenSymbols.Add(SUE.StringCopy(hn));
                }
            }
            else
            {
                HiddenSymbols = null;
            }
            SettingsVersion = _settingsVersion;
             // no save copy
        }

        /// <summary>
        /// Checks every part before returning instead of stopping at the first difference. Lists
        /// are matched by count plus membership of the second's entries, so order does not matter.
        /// All six lists must be non-null, and the registry-backed options are not compared.
        /// </summary>
        public bool Compare(SymbolsPaletteStateV3 second)
        {
            bool result = true;

            if (second == null)
            {
                return false;
            }

            if (ShowCustomClasses != second.ShowCustomClasses) { result = false; }
            if (ShowClassTypeSymbol != second.ShowClassTypeSymbol) { result = false; }

            if (HiddenSymbols.Count != second.HiddenSymbols.Count) { result = false; }
            foreach (var hn in second.HiddenSymbols)
            {
                if (!HiddenSymbols.Contains(hn))
                { result = false; }
            }
            if (HiddenClasses.Count != second.HiddenClasses.Count) { result = false; }
            foreach (var hn in second.HiddenClasses)
            {
                if (!HiddenClasses.Contains(hn))
                { result = false; }
            }
            if (HiddenCategories.Count != second.HiddenCategories.Count) { result = false; }
            foreach (var hn in second.HiddenCategories)
            {
                if (!HiddenCategories.Contains(hn))
                { result = false; }
            }
            return result;
        }

        /// <summary>
        /// The Object-typed null checks use reference equality, so the overloaded == operators do
        /// not recurse. Both arguments are then cast to SymbolsPaletteStateV3.
        /// </summary>
        public static bool Equals(Object first, Object second)
        {
            if (first == null && second == null)
                return true;
            if (first == null)
                return false;
            if (second == null)
                return false;

            return ((SymbolsPaletteStateV3)first).Compare((SymbolsPaletteStateV3)second);
        }
        public override bool Equals(Object second)
        {
            if (second == null)
                return false;
            return second is SymbolsPaletteStateV3 && Compare((SymbolsPaletteStateV3)second);
        }

        public static bool operator ==(SymbolsPaletteStateV3 first, SymbolsPaletteStateV3 second)
        {
            return SymbolsPaletteStateV3.Equals(first, second);
        }
        public static bool operator !=(SymbolsPaletteStateV3 first, SymbolsPaletteStateV3 second)
        {
            return !SymbolsPaletteStateV3.Equals(first, second);
        }

        /// <summary>
        /// Each step is (hash * 3) ^ value, and bool hashes are 1 for true and 0 for false. With
        /// both flags true and empty lists, 7*3 = 21, 21 ^ 1 = 20, 20*3 = 60, and 60 ^ 1 = 61.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 7;
            hash = hash * 3 ^ ShowCustomClasses.GetHashCode();
            hash = hash * 3 ^ ShowClassTypeSymbol.GetHashCode();

            if (HiddenSymbols != null)
            {
                foreach (var hn in HiddenSymbols)
                {
                    hash = hash * 3 ^ (hn != null ? hn.GetHashCode() : 0);
                }
            }
            if (HiddenClasses != null)
            {
                foreach (var hn in HiddenClasses)
                {
                    hash = hash * 3 ^ (hn != null ? hn.GetHashCode() : 0);
                }
            }
            if (HiddenCategories != null)
            {
                foreach (var hn in HiddenCategories)
                {
                    hash = hash * 3 ^ (hn != null ? hn.GetHashCode() : 0);
                }
            }

            return hash;
        }


        #region IO methods

        /// <summary>
        /// Recomputed on every read: the file name is combined with the palette settings folder,
        /// and _isValidFileName records whether the current project has a folder path. Any
        /// exception clears that flag and yields null. The base constructor receives whatever value
        /// this returns when an instance is created.
        /// </summary>
        [XmlIgnore]
        public static String CalcFileName
        {
            get
            {
                try
                {
                    _fileName = Path.Combine(SPIO.ProjectSymbolsPaletteSettingsFolder, SymbolsPaletteStateConfigurationFile);
                    _isValidFileName = !String.IsNullOrEmpty(FenroNor.AcPlant.Project.PlantProject_.ProjectFolderPath); 
                }
                catch (Exception)
                {
                    _isValidFileName = false;
                    return null;
                }
                return _fileName;
            }
            internal set
            {
                _fileName = value;
            }
        }

        /// <summary>
        /// Reads go through CalcFileName, so the project folder current at read time decides the
        /// path.
        /// </summary>
        [XmlIgnore]
        public String InternalFileName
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
        /// When no file exists, the shared instance is cleared and null is returned, so the next
        /// Instance read creates a default state. Otherwise FromXmlFile sets the shared instance as
        /// well.
        /// </summary>
        public SymbolsPaletteStateV3 Load()
        {
            SymbolsPaletteStateV3 result = null;
            String fileName = CalcFileName;
            if (FileExists(fileName))
            {
                result = FromXmlFile(fileName, true);
            }

            _instance = result;
            return result;
        }


        /// <summary>
        /// The version starts at 3 and only an existing file can lower it, so the V1 branch runs
        /// only when the file exists. That branch loads through
        /// SymbolsPaletteStateV1.Instance.Load() instead of passing fileName, then converts the
        /// result with the V1 constructor.
        /// </summary>
        public SymbolsPaletteStateV3 FromXmlFile(String fileName, bool calledFromLoad = false)
        {
            SymbolsPaletteStateV3 result = null;

            int version = _settingsVersion;
            if (FileExists(fileName))
            {
                // Try to get the version from the file
                version = GetVersion(fileName, _settingsVersion, 1);
            }

            if (version <= 1)
            {
                if (FileExists(fileName))
                {
                    result = new SymbolsPaletteStateV3(SymbolsPaletteStateV1.Instance.Load());
                }
            }
            else
            {
                result = FromXmlFile<SymbolsPaletteStateV3>(fileName);
            }

            // Records the freshly computed project file name rather than the fileName argument,
            // and overwrites the local with that name.
            result.SettingsFullFileName = fileName = CalcFileName;
           _instance = result;
            return result;
        }

        #endregion

        /// <summary>
        /// Reports no additional setting files and leaves the list unchanged.
        /// </summary>
        public override Boolean GetAdditionalSettingFiles(ref List<String> additionalSettingFiles, Boolean forDownload = false)
        {
            return false;
        }
    }

}
