/*
 * Defines a legend configuration stored as an XML file with the .lgdcf extension, holding title
 * block, orientation, area, per-class annotation mappings, a general filter and a general sort.
 * Load builds the file name from Name and ConfigurationPath. Files whose version is below 3 are
 * read in the version 2 layout, converted and written back; the method then records a deep
 * SaveCopy snapshot. Save writes only when forced or when the values differ from that snapshot,
 * and afterwards refreshes it. Change detection rests on Compare, reached through the overloaded
 * == and != operators, which the nested parts implement the same way. Static helpers gather
 * drawing and project properties for expressions, starting from the active drawing's project part.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using FenroNor.AcPlant.Project;
using FenroNor.ElriTor;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantProjectConfig.Configs.LegendConfig.V2;
using FenroNor.PlantProjectConfig.Configs.CalculationConfig.Utilities;
using FenroNor.PlantToolsCommon;
using Autodesk.AutoCAD.DatabaseServices;
using ClassAnnoMappedInfo = FenroNor.PlantProjectConfig.Configs.LegendConfig.ClassAnnoMappedInfo;
using LegendConfiguration2 = FenroNor.PlantProjectConfig.Configs.LegendConfig.V2.LegendConfiguration;

namespace FenroNor.PlantProjectConfig.Configs.LegendConfig
{
    [XmlRoot(ElementName = "LegendConfiguration")]
    public class LegendConfiguration : ConfigsBase
    {
        #region === [ *** Class LegendConfiguration Implementation *** ] ===

        #region === [ Constants ] ===

        /// <summary>
        /// The getter of ClassType never returns None; it maps that value to PID.
        /// </summary>
        private ClassType _classType = ClassType.PID;    // * Base type

        /// <summary>
        /// Passed to the base class together with ActualSettingsVersion to identify this settings
        /// type.
        /// </summary>
        public static readonly Guid _settingsId = new Guid("28d66388-1878-41dd-8df8-00755ef35339");

        private LegendConfiguration() : base(_settingsId, null, ActualSettingsVersion)
        {
            // Every construction gets a new random Id. Clone and AssignFrom overwrite it with the
            // source's Id.
            Id = Guid.NewGuid().ToString();

            MappedClassAnnotaion = new List<ClassAnnoMappedInfo>();
            LegendDisabled = false;
            TitleBlock = new TitleBlock();
            LegendOrientation = new LegendOrientation();
            LegendArea = new LegendArea();
            GeneralSort = new OrderReverseLevel();
        }
        
        public const string LegendConfigurationExtension = ".lgdcf";
        /// <summary>
        /// Relative folder; ProjectLegendSettingsFolder places it under the project folder when one
        /// is known.
        /// </summary>
        public const string LegendConfigurationFolder = @"ACPlantTools\PlantExpressTools\ListConfigurations";

        /// <summary>
        /// Load converts files with a lower version from the version 2 layout, while Save and Clone
        /// always stamp this value.
        /// </summary>
        public const int ActualSettingsVersion = 3;

        #endregion === [ Constants ] ======================================================================

        #region === [ Constructors ] ===

        /// <summary>
        /// The folder is kept as the configuration path; the name is set afterwards by the caller,
        /// as Load(string) does.
        /// </summary>
        private LegendConfiguration(string configurationPath) : this()
        {
            // A null or empty path leaves ConfigurationPath null, so GetFileName falls back to the
            // project legend folder.
            if (!string.IsNullOrEmpty(configurationPath))
            {
                ConfigurationPath = configurationPath;
            }
        }

        private LegendConfiguration(LegendConfiguration2 src) : this()
        {
            AssignFrom(src);
            // The version is set after copying because the converted data now sits in the current
            // layout.
            SettingsVersion = ActualSettingsVersion;
        }
        
        #endregion === [ Constructors ] ===================================================================

        #region === [ Properties ] ===

        /// <summary>
        /// Not written to the XML. Load sets it from the file name, and GetFileName uses it to
        /// build the path.
        /// </summary>
        [XmlIgnore]
        public string Name { get; set; }

        /// <summary>
        /// Id takes part in Compare and GetHashCode, unlike Name, so configurations that differ
        /// only in name still compare equal.
        /// </summary>
        public string Id { get; set; }

        public bool LegendDisabled { get; set; }

        /// <summary>
        /// Not written to the XML. The getter turns None into PID, and the setter ignores a value
        /// equal to the current one.
        /// </summary>
        [SuppressMessage("ReSharper", "ConvertToNullCoalescingCompoundAssignment")]
        [XmlIgnore]
        public ClassType ClassType
        {
            get
            {
                if (_classType == ClassType.None)
                    return ClassType.PID;
                return _classType;
            }
            set
            {
                if (_classType == value)
                    return;
                
                _classType = value;
            }
        }

        [XmlArray("MappedClassAnnotaion")]
        [XmlArrayItem("ClassAnnoMappedInfo")]
        public List<ClassAnnoMappedInfo> MappedClassAnnotaion { get; set; }

        public TitleBlock TitleBlock { get; set; }

        public LegendOrientation LegendOrientation { get; set; }

        public LegendArea LegendArea { get; set; }

        #region === [ List parameters ] ===

        // GeneralFilter - OK
        public string GeneralFilter { get; set; }
        /// <summary>
        /// XmlSerializer calls ShouldSerialize plus the property name, so a null, empty or
        /// whitespace-only filter is left out of the file.
        /// </summary>
        public bool ShouldSerializeGeneralFilter()
        {
            return (!string.IsNullOrWhiteSpace(GeneralFilter));
        }

        #endregion === [ List parameters ] =================================================================

        public OrderReverseLevel GeneralSort { get; set; }

        public bool UpdateOnDrawingSave { get; set; }

        public int Version { get; set; }

        #region === [ Static events ] ==================================================================

        /// <summary>
        /// Static, so the handlers are shared by all configurations.
        /// RaiseLegendConfigurationChanged sends a null sender and empty arguments.
        /// </summary>
        public static event EventHandler LegendConfigurationChanged;

        public static void RaiseLegendConfigurationChanged()
        {
            LegendConfigurationChanged?.Invoke(null, EventArgs.Empty);
        }

        #endregion === [ Static events ] ==============================================================

        #endregion === [ Properties ] =====================================================================

        #region === [ Implement IChangeable ] ===============================================================

        [XmlIgnore] 
        public bool IsLoaded { get; set; }

        [XmlIgnore]
        public bool HasErrors => false;

        public bool HasChanges()
        {
            // True if the title block reports file path changes or if the values differ from
            // SaveCopy; with no SaveCopy the != against null yields true.
            return TitleBlock.HasFilePathChanges || this != SaveCopy;
        }
        
        [XmlIgnore]
        public LegendConfiguration SaveCopy
        {
            get => _saveCopy;
            set => _saveCopy = value;
        }

        private LegendConfiguration _saveCopy = null;

        public void MakeSaveCopy()
        {
            // Clone(true) gives the snapshot nested snapshots as well, so each part can later
            // check its own changes.
            SaveCopy = Clone(true);
        }

        public bool IsValid()
        {
            var isValid = true;

            return isValid;
        }

        #endregion === [ Implement IChangeable ] ============================================================

        #region === [ Overrides ] ===

        public LegendConfiguration Clone(bool makeSaveCopy = false)
        {
            // The chained assignment sets IsCloning on both this instance and the new one, so
            // IsBaseAction is true on both while AssignFrom runs. Both flags are cleared below.
            var newInstance = new LegendConfiguration {IsCloning = IsCloning = true };

            newInstance.AssignFrom(this, makeSaveCopy);
            // The clone always reports the current version, whatever the source held.
            newInstance.SettingsVersion = ActualSettingsVersion;

            newInstance.IsCloning = IsCloning = false;
            return newInstance;
        }

        public void AssignFrom(LegendConfiguration src, bool makeSaveCopy = false)
        {
            // basic properties
            Name = src.Name.StringCopy(); // make real string copy, so no reference copy
            Id = src.Id.StringCopy(); // make real string copy, so no reference copy
            LegendDisabled = src.LegendDisabled;
            // This goes through the setter; reading src.ClassType has already turned None into
            // PID.
            ClassType = src.ClassType;

            // depending properties
            MappedClassAnnotaion = null;
            // A null list in src stays null. Otherwise every item, null ones included, is copied,
            // so the list keeps its count and order.
            if (src.MappedClassAnnotaion != null)
            {
                MappedClassAnnotaion = new List<ClassAnnoMappedInfo>();
                foreach (var vitem in src.MappedClassAnnotaion)
                {
                    MappedClassAnnotaion.Add(vitem?.Clone(makeSaveCopy));
                    if (makeSaveCopy)
                        vitem?.MakeSaveCopy();
                }
            }

            // Each nested part is cloned, or left null when src has none. With makeSaveCopy, the
            // clone also takes its own snapshot.
            TitleBlock = src.TitleBlock?.Clone(makeSaveCopy);
            if (makeSaveCopy)
                TitleBlock?.MakeSaveCopy();
            
            LegendOrientation = src.LegendOrientation?.Clone(makeSaveCopy);
            if (makeSaveCopy)
                LegendOrientation?.MakeSaveCopy();
            
            LegendArea = src.LegendArea?.Clone(makeSaveCopy);
            if (makeSaveCopy)
                LegendArea?.MakeSaveCopy();
            
            GeneralFilter = src.GeneralFilter.StringCopy();

            GeneralSort = src.GeneralSort?.Clone(makeSaveCopy);
            if (makeSaveCopy)
                GeneralSort?.MakeSaveCopy();
            
            UpdateOnDrawingSave = src.UpdateOnDrawingSave;

            // File location and version are copied too, so a clone resolves to the same file as
            // its source.
            ConfigurationPath = src.ConfigurationPath.StringCopy();
            SettingsFullFileName = src.SettingsFullFileName;
            SettingsVersion = src.SettingsVersion;
        }

        public void AssignFrom(LegendConfiguration2 src, bool makeSaveCopy = false)
        {
            // basic properties
            Name = src.Name.StringCopy(); // make real string copy, so no reference copy
            Id = src.Id.StringCopy(); // make real string copy, so no reference copy
            LegendDisabled = src.LegendDisabled;
            ClassType = src.ClassType;

            // depending properties
            MappedClassAnnotaion = null;
            if (src.MappedClassAnnotaion != null)
            {
                MappedClassAnnotaion = new List<ClassAnnoMappedInfo>();
                foreach (var vitem in src.MappedClassAnnotaion)
                {
                    MappedClassAnnotaion.Add(vitem?.CloneAs());
                }
            }

            // The title block, orientation and area each read from the whole version 2 object
            // rather than from matching nested objects.
            TitleBlock = new TitleBlock(src);

            LegendOrientation = new LegendOrientation(src);

            LegendArea = new LegendArea(src);

            // The version 2 sort order value is cast to System.Windows.Forms.SortOrder, so its
            // stored number is reinterpreted as that enum.
            GeneralSort = new OrderReverseLevel(src.GeneralSortProperty, (System.Windows.Forms.SortOrder)src.GeneralSortOrder);
            UpdateOnDrawingSave = src.UpdateOnDrawingSave;

            // SettingsFullFileName and SettingsVersion are not set here; the constructor taking a
            // version 2 source sets the version.
            ConfigurationPath = src.ConfigurationPath.StringCopy();
        }

        public bool ApplyChanges(Autodesk.ProcessPower.ProjectManager.Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            // Save runs only when HasChanges reports a difference, and the return value tells
            // whether it ran. prjDbChanges keeps its incoming value, since bRet1 stays false.
            bool conigChanged = HasChanges();

            var bRet1 = false;

            if (conigChanged)
            {
                Save();
            }

            prjDbChanges = prjDbChanges || bRet1;

            return (conigChanged);
        }

        public void RevertChanges()
        {
            // With no snapshot the fallback is a freshly constructed default, which brings a new
            // random Id along with default parts.
            AssignFrom(SaveCopy ?? new LegendConfiguration());
        }

        public override bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles, bool forDownload = false)
        {
            var bRet1 = false;
            
            if (MappedClassAnnotaion != null)
            {
                foreach (var innerSSetting in MappedClassAnnotaion)
                {
                    // The child call comes before the ||, so every non-null entry and part adds
                    // its files. The result is true if any of them reported one.
                    bRet1 = (innerSSetting != null && innerSSetting.GetAdditionalSettingFiles(ref additionalSettingFiles)) || bRet1;
                }
            }

            bRet1 = (TitleBlock != null && TitleBlock.GetAdditionalSettingFiles(ref additionalSettingFiles)) || bRet1;
            bRet1 = (LegendOrientation != null && LegendOrientation.GetAdditionalSettingFiles(ref additionalSettingFiles)) || bRet1;
            bRet1 = (LegendArea != null && LegendArea.GetAdditionalSettingFiles(ref additionalSettingFiles)) || bRet1;
            bRet1 = (GeneralSort != null && GeneralSort.GetAdditionalSettingFiles(ref additionalSettingFiles)) || bRet1;

            return (bRet1);
        }

        public bool Compare(LegendConfiguration second)
        {
            // IsComparing keeps IsBaseAction true for the whole comparison; the finally block
            // clears it, even on an early return.
            IsComparing = true;
            try
            {
                // A null second is unequal. Name, ConfigurationPath and the file names are not
                // compared, so a copy saved under another name still matches.
                if ((second) == null)
                    return false;

                // basic properties
                if (Id != second.Id ||
                    LegendDisabled != second.LegendDisabled ||
                    ClassType != second.ClassType ||
                    TitleBlock != second.TitleBlock ||
                    LegendOrientation != second.LegendOrientation ||
                    LegendArea != second.LegendArea ||
                    GeneralFilter != second.GeneralFilter ||
                    GeneralSort != second.GeneralSort ||
                    UpdateOnDrawingSave != second.UpdateOnDrawingSave)
                    return false;
                
                if (MappedClassAnnotaion != null && second.MappedClassAnnotaion != null)
                {
                    // Mappings are matched by ClassColumn, not by position, once the counts agree.
                    // For example, [A, B] against [B, A] is equal, while [A, B] against [A, C]
                    // fails because B finds no match.
                    if (MappedClassAnnotaion.Count != second.MappedClassAnnotaion.Count)
                    {
                        return false;
                    }

                    foreach (var firstInnerSSetting in MappedClassAnnotaion)
                    {
                        // FirstOrDefault takes the first match, so when the second list repeats a
                        // ClassColumn, only the first of those entries is checked.
                        var secondInnerSSetting = second.MappedClassAnnotaion.FirstOrDefault(o => o.ClassColumn.Equals(firstInnerSSetting.ClassColumn));

                        if (secondInnerSSetting == null || firstInnerSSetting != secondInnerSSetting )
                        {
                            return false;
                        }
                    }
                }
                else if( (MappedClassAnnotaion == null && second.MappedClassAnnotaion != null) ||
                         (MappedClassAnnotaion != null && second.MappedClassAnnotaion == null ) )
                {
                    return false;
                }
                return true;
            }
            finally
            {
                IsComparing = false;
            }
        }
        
        /// <summary>
        /// Two nulls are equal and one null is not. Both arguments must be LegendConfiguration
        /// instances, because the casts throw otherwise.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null)
                return true;
        
            if (first == null)
                return false;

            if (second == null)
                return false;
            
            return ((LegendConfiguration)first).Compare((LegendConfiguration)second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
                return false;

            return (second is LegendConfiguration) &&
                   (Compare((LegendConfiguration)second));
        }

        /// <summary>
        /// Routes through the static Equals above, so null on either side is handled before Compare
        /// runs.
        /// </summary>
        public static bool operator ==(LegendConfiguration first, LegendConfiguration second) 
        {
            return (Equals(first, second));
        }

        public static bool operator !=(LegendConfiguration first, LegendConfiguration second) 
        {
            return (!Equals(first, second));
        }

        public override int GetHashCode()
        {
            // Uses the same scheme as the nested parts: start at 7, then multiply by 3 and XOR
            // each field. For example, a null Id gives 21, then 63 XOR the LegendDisabled hash,
            // and so on. Mappings are mixed in afterwards in list order, and null entries add 0.
            var hash = 7;

            hash = (hash * 3) ^ (Id != null ? Id.GetHashCode() : 0);
            hash = (hash * 3) ^ LegendDisabled.GetHashCode();
            hash = (hash * 3) ^ ClassType.GetHashCode();
            hash = (hash * 3) ^ (TitleBlock != null ? TitleBlock.GetHashCode() : 0);
            hash = (hash * 3) ^ (LegendOrientation != null ? LegendOrientation.GetHashCode() : 0);
            hash = (hash * 3) ^ (LegendArea != null ? LegendArea.GetHashCode() : 0);
            hash = (hash * 3) ^ (GeneralFilter != null ? GeneralFilter.GetHashCode() : 0);
            hash = (hash * 3) ^ (GeneralSort != null ? GeneralSort.GetHashCode() : 0);
            hash = (hash * 3) ^ UpdateOnDrawingSave.GetHashCode();

            if (MappedClassAnnotaion != null)
            {
                foreach(var innerSSetting in MappedClassAnnotaion)
                {
                    hash = (hash * 3) ^ (innerSSetting != null ? innerSSetting.GetHashCode() : 0);
                }
            }

            return (hash);
        }

        #endregion === [ Overrides ] ======================================================================

        #region === [ Private ] =============================================================================

        private static readonly log4net.ILog Log = FenroNor.PlantToolLogger.LogHelper.Log();

        private static string _projectFolderPath;
        private string _fileName;

        #endregion === [ Private ] ==========================================================================

        #region === [ Methods ] ===
        [XmlIgnore]
        private static string ProjectLegendSettingsFolder
        {
            get
            {
                // With no project folder, the relative LegendConfigurationFolder is returned as it
                // stands; otherwise it is combined under the project folder. The latest non-empty
                // project folder is kept in _projectFolderPath.
                string path = PlantProject_.ProjectFolderPath;
                if (!string.IsNullOrEmpty(path) && path != _projectFolderPath)
                {
                    _projectFolderPath = path;
                }

                if (string.IsNullOrEmpty(path))
                {
                    return LegendConfigurationFolder;
                }
                return Path.Combine(path, LegendConfigurationFolder);

            }
        }

        [XmlIgnore]
        public string FileName => GetFileName();

        [XmlIgnore]
        public string InternalFileName
        {
            // The getter rebuilds the name through GetFileName on every read, so a value given to
            // the setter is replaced by the next read.
            get => GetFileName();
            set => _fileName = value;
        }

        [XmlIgnore]
        public bool IsBaseAction => IsComparing || IsLoading || IsCloning;

        [XmlIgnore]
        public bool IsComparing { get; set; }

        [XmlIgnore] 
        public static bool IsLoading { get; set; }

        [XmlIgnore]
        internal bool IsCloning { get; set; }

        [XmlIgnore] 
        public string ConfigurationPath { get; set; }

        private string GetFileName()
        {
            try
            {
                var projectPath = PlantProject_.ProjectFolderPath;
                // A set ConfigurationPath is combined as it stands; an empty one is replaced by
                // the project legend folder.
                if (!string.IsNullOrEmpty(ConfigurationPath))
                {
                    // For example, ConfigurationPath "C:\cfg" and Name "Pumps" give
                    // "C:\cfg\Pumps.lgdcf".
                    _fileName = Path.Combine(ConfigurationPath, Name + LegendConfigurationExtension);
                }
                else
                {
                    _fileName = Path.Combine(ProjectLegendSettingsFolder, Name + LegendConfigurationExtension);
                }
            }
            catch ( Exception )
            {
                // Any exception while building the path makes the result null, and _fileName keeps
                // its earlier value.
                return null;
            }

            return _fileName;
        }
        
        /// <summary>
        /// The name is taken as the file name without extension, so "a.b.lgdcf" gives the name
        /// "a.b".
        /// </summary>
        public static LegendConfiguration Load(string fullFileName)
        {
            LegendConfiguration settingBase = null;
            // For example, "D:\x\Pumps.xml" sets ConfigurationPath to "D:\x" and Name to "Pumps".
            // Load() then reads "D:\x\Pumps.lgdcf", because the extension is always rebuilt. A
            // null or empty input returns null.
            if (!string.IsNullOrEmpty(fullFileName))
            {
                var listConfigName = new LegendConfiguration(Path.GetDirectoryName(fullFileName));
                var fileWithoutExt = Path.GetFileNameWithoutExtension(fullFileName);
                listConfigName.Name = fileWithoutExt;
                settingBase = listConfigName.Load();
            }
            return settingBase;
        }

        public LegendConfiguration Load()
        {
            LegendConfiguration settingBase = null;
            var baseSettingBase = false;

            try
            {
                // The flag is static and cleared in the finally block, so every instance sees it
                // while any load is running.
                IsLoading = true;


                var fileName = FileName;
                try
                {
                    if (FileExists(fileName))
                    {
                        // The version returned by GetVersion selects the format. Below 3, the file
                        // is parsed in the version 2 layout, converted, and marked to be written
                        // back.
                        var settingVersion = GetVersion(fileName, ActualSettingsVersion, 1);
                        if (settingVersion < 3)
                        {
                            var convV2 = LegendConfiguration2.FromXml(fileName);
                            if (convV2 != null)
                            {
                                settingBase = new LegendConfiguration(convV2);

                                baseSettingBase = true;
                            }
                        }
                        else
                        {
                            // Files at version 3 or higher are deserialized directly, and IsLoaded
                            // is set only on this path.
                            settingBase = this.FromXmlFile<LegendConfiguration>(fileName);
                            settingBase.IsLoaded = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors from reading or converting are logged and not rethrown. The method
                    // then returns whatever settingBase last held, which is null if nothing was
                    // built.
                    Log.Error($"[Load] - ex", ex);
                }

                if (settingBase != null)
                {
                    // A write-back is also triggered when the title block reports changed file
                    // paths.
                    baseSettingBase = baseSettingBase || (settingBase.TitleBlock != null && settingBase.TitleBlock.HasFilePathChanges);

                    // ALWAYS use the current version for loaded settings objects
                    settingBase.Version = settingBase.SettingsVersion = ActualSettingsVersion;
                    // Name and folder come from the file actually read, overriding whatever the
                    // XML or the conversion held.
                    settingBase.Name = Path.GetFileNameWithoutExtension(fileName);
                    settingBase.ConfigurationPath = (Path.GetDirectoryName(fileName));
                    settingBase.SettingsFullFileName = fileName;

                    if (baseSettingBase)
                    {
                        // Writing a converted file back replaces it with the current layout, so a
                        // later load reads it directly.
                        settingBase.Save();
                    }
                    // The snapshot is taken last, after the fields above are set, so those values
                    // count as unchanged afterwards.
                    settingBase?.MakeSaveCopy();
                }

                return (settingBase);
            }
            finally
            {
                IsLoading = false;
            }
        }

        public string Save(bool forceSave = false)
        {
            // External files are registered before the change check, so this step runs even when
            // nothing is written.
            SettingsBase.EnsureExternalFilesRegisteredInMisc(this, "LegendConfiguration");
            // Writing is skipped when not forced, nothing has changed and the values equal
            // _saveCopy; the last full file name is returned instead.
            if (!forceSave && !HasChanges() && this == _saveCopy)
            {
                return SettingsFullFileName;
            }

            try
            {
                // Empty sort levels are set to null so the XML leaves them out.
                // RestoreCleanedDefinitionAfterWrite puts default levels back after writing.
                CleanDefinitionBeforeWrite();
                // FileName is rebuilt from the current Name and ConfigurationPath, so renaming
                // before Save writes to a new file.
                SettingsFullFileName = FileName;

                Version = SettingsVersion = ActualSettingsVersion;
                this.ToXmlFile(this, FileName);

                List<string> extFiles = null;
                // extFiles starts as null and is passed by ref for the parts to fill.
                GetAdditionalSettingFiles(ref extFiles);
                SettingsBase.RegisterExternalFilesInMisc(extFiles, "LegendConfiguration");

                RestoreCleanedDefinitionAfterWrite();
            }
            catch (Exception ex)
            {
                Log.Error($"[Save] - ex", ex);
                throw;
            }

            // This snapshot is a plain Clone without nested snapshots, unlike the one MakeSaveCopy
            // makes.
            _saveCopy = Clone();
            return SettingsFullFileName;
        }

        private void CleanDefinitionBeforeWrite()
        {
            if (MappedClassAnnotaion != null)
            {
                foreach (var classMapping in MappedClassAnnotaion)
                {
                    // A level counts as empty when its OrderBy is null or empty. For example, a
                    // Level1 with OrderBy "" is removed, while one with "Tag" stays.
                    if (classMapping.Level1 != null && string.IsNullOrEmpty(classMapping.Level1.OrderBy))
                    {
                        classMapping.Level1 = null;
                    }

                    if (classMapping.Level2 != null && string.IsNullOrEmpty(classMapping.Level2.OrderBy))
                    {
                        classMapping.Level2 = null;
                    }
                }
            }

            if (GeneralSort != null && string.IsNullOrEmpty(GeneralSort.OrderBy))
            {
                GeneralSort = null;
            }
        }

        private void RestoreCleanedDefinitionAfterWrite()
        {
            if (MappedClassAnnotaion != null)
            {
                foreach (var classMapping in MappedClassAnnotaion)
                {
                    // Every null level is replaced by a new default one, including levels that
                    // were already null before cleaning. After Save, therefore, no mapping has a
                    // null level.
                    if (classMapping.Level1 == null)
                    {
                        classMapping.Level1 = new OrderReverseLevel();
                    }

                    if (classMapping.Level2 == null)
                    {
                        classMapping.Level2 = new OrderReverseLevel();
                    }
                }
            }

            if (GeneralSort == null)
            {
                GeneralSort = new OrderReverseLevel();
            }
        }

        public override string ToString()
        {
            // Shows the constant current version rather than the instance's SettingsVersion, for
            // example "... V3: <Pumps>, <id>".
            return ( $"{base.ToString()} V{ActualSettingsVersion}: <{Name}>, <{Id}>" );
        }

        #endregion === [ Methods ] =========================================================================

        #region === [ Construction ] ===

        public static LegendConfiguration CreateNew(string legendConfigPath)
		{
			// With an empty path, the configuration resolves to the project legend folder once it
			// has a name.
			return ( new LegendConfiguration(legendConfigPath) );
		}

        #endregion === [ Construction ] ===================================================================

        #region === [ Helpers ] ===

        public static List<CategorizedProperty> GetExpressionProperties(IPlantProject_ iPlantProject, bool onlyCurrentDrawing = false)
        {
            var listOfExpressionFields = new List<CategorizedProperty>();

            if (iPlantProject != null)
            {
                // Drawing properties come first, then project properties. Distinct drops repeats
                // by CategorizedProperty equality and keeps first occurrences. A null project
                // gives an empty list.
                listOfExpressionFields.AddRange(GetDrawingProperties(iPlantProject, onlyCurrentDrawing));
                listOfExpressionFields.AddRange(GetProjectProperties(iPlantProject));
            }

            return (listOfExpressionFields.Distinct().ToList());
        }

        private static List<CategorizedProperty> GetDrawingProperties(IPlantProject_ iPlantProject, bool onlyCurrentDrawing = false)
        {
            List<CategorizedProperty> properties = new List<CategorizedProperty>();
            
            if (iPlantProject != null)
            {
                IProjectPart_ currentDwg = null;
                // The active document is mapped to a project part through its owner project's part
                // name.
                var projectFile = ProjectUtils.FindProjectDrawingByActiveDocument();
                if (projectFile?.OwnerProject != null)
                {
                    string partName = projectFile.OwnerProject.PartName;
                    IProjectPart_ findPart = iPlantProject.GetProjectPart(partName);
                    if (findPart != null)
                    {
                        currentDwg = findPart;
                    }
                }

                // currentDwg != null only when dwg-Test done & Drawing Property return it != null
                if (currentDwg != null)
                {
                    // The list is replaced by the current drawing part's own list.
                    properties = CalculationsUtils.GetDrawingCategorizedProperties(currentDwg);
                }
                else if (!onlyCurrentDrawing)
                {
                    // Without a current drawing and with onlyCurrentDrawing false, the Misc and
                    // Ortho parts are merged and then deduplicated. With onlyCurrentDrawing true,
                    // the result stays empty.
                    properties.AddRange(CalculationsUtils.GetDrawingCategorizedProperties(iPlantProject.GetProjectPart(ProjectPartType.Misc)));
                    properties.AddRange(CalculationsUtils.GetDrawingCategorizedProperties(iPlantProject.GetProjectPart(ProjectPartType.Ortho)));
                    properties = properties.Distinct().ToList();
                }
            }

            return (properties);
        }

        private static List<CategorizedProperty> GetProjectProperties(IPlantProject_ iPlantProject)
        {
            List<CategorizedProperty> properties = new List<CategorizedProperty>();
            if (iPlantProject != null)
            {
                properties = CalculationsUtils.GetProjectCategorizedProperties(iPlantProject);
            }
            return properties;
        }

        public static IProjectPart_ GetCurrentDrawingProjectPart(IPlantProject_ iProject)
        {
            IProjectPart_ currentDwg = null;
            
            // Uses the same lookup as GetDrawingProperties. Returns null when the active document
            // is not found in a project, or when iProject has no part with its part name.
            var currentProjectFile = ProjectUtils.FindProjectDrawingByActiveDocument();
            var ownerProject = currentProjectFile?.OwnerProject;
            if (ownerProject != null)
            {
                var part = iProject.GetProjectPart(ownerProject.PartName);
                if (part != null)
                {
                    currentDwg = part;
                }
            }

            return currentDwg;
        }

        #endregion === [ Helpers ] ========================================================================

        #endregion
    }
}
