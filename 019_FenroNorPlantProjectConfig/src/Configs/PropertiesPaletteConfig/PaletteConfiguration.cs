/*
 * Holds the properties palette settings for a plant project and reads and writes them as XML in a
 * folder under the project. The settings are a few display flags, a drop-down row count, a clean
 * definition, and two lists of per-class tab layouts, one for P&ID and one for P3D. Load replaces
 * the shared Instance. It migrates files of version 2 or lower through the V2 type and falls back
 * to a built-in default set of classes when the file is missing or a class has a blank name. After
 * each load or save, a deep clone is kept as SaveCopy. The overloaded == and != compare field by
 * field, so HasChanges, Save and RevertChanges all work by comparing against that clone or copying
 * back from it. When the static ProjectFolderPath is set, it takes the place of the current
 * project's folder in every path the class builds.
 */
using FenroNor.PlantProjectConfig.Exceptions;
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using log4net;

using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using System.Linq;
using FenroNor.PlantToolResources;
using Autodesk.ProcessPower.ProjectManager;
using Utilities = FenroNor.PlantProjectConfig.Utilities;
using PlantProject_ = FenroNor.AcPlant.Project.PlantProject_;

namespace FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig
{
    /// <summary>
    /// The root element name must stay PaletteConfiguration, because CheckForVersion reads the
    /// version through the XPaths ./PaletteConfiguration/Version and
    /// ./PaletteConfiguration/SettingsVersion.
    /// </summary>
    [XmlRoot("PaletteConfiguration")]
    public class PaletteConfiguration : ConfigsBase
    {
        /// <summary>
        /// Snapshot of the last loaded or saved state. HasChanges, Save and ToXmlFileInternal
        /// compare against it, and RevertChanges copies it back.
        /// </summary>
        private PaletteConfiguration _saveCopy;

        /// <summary>
        /// Singleton
        /// </summary>
        private static PaletteConfiguration _instance;

        /// <summary>
        /// Passed to the base constructor together with FileName and ActualSettingsVersion, so
        /// every instance, including clones and defaults, carries this same id.
        /// </summary>
        public static readonly Guid _settingsId = new Guid("4c715a1d-d548-4c41-9fab-dee58f61d466");

        /// <summary>
        /// xml config file name.
        /// </summary>
        public const string PaletteConfigurationConfigurationFile = "PropertiesPaletteConfiguration.xml";

        /// <summary>
        /// folder name
        /// </summary>
        public const string PaletteConfigurationFolder = @"ACPlantTools\PlantExpressTools\ClassesAndProperties";

        /// <summary>
        /// Fetched from LogHelper on each access rather than cached in a field.
        /// </summary>
        private static log4net.ILog Log
        {
            get { return LogHelper.Log(); }
        }

        /// <summary>
        /// Event that notifies when a PaletteConfiguration changes.
        /// </summary>
        public static event EventHandler PaletteConfigurationChanged;

        /// <summary>
        /// This should ALWAYS equal the SettingsVersionI BaseConfigs property. If the PaletteConfiguration class is a just
        /// a wrapper class for a nested class such as DrawingProject.Configuration, then whenever
        /// DrawingProject.Configuration's SettingsVersion changes this constant should change to 
        /// the same version. 
        /// </summary>
        public const int ActualSettingsVersion = 5;

        /// <summary>
        /// Last non-empty project folder that was resolved. FileName compares the current folder
        /// against it to decide whether the cached _fileName is stale.
        /// </summary>
        private static string _projectFolderPath;
        /// <summary>
        /// Cached full path of the XML file, shared by all instances because it is static.
        /// </summary>
        private static string _fileName;

        /// <summary>
        /// Used during PnId startup to determine if DoRemoveMissingClassesAndPropertiesFromAllConfigsIn(strBottomProjectPath, true) has run
        /// in this project yet.
        /// </summary>
        [XmlIgnore]
        public static bool DidRemoveMissingClassesAndPropertiesRunInProject { get; set; } = false;
        /// <summary>
        /// ShouldSerializeDropDownRows leaves the element out when the value is 8. A file without
        /// the element therefore reads back as 8 through the property initializer.
        /// </summary>
        private const int DefaultDropDownRows = 8;
        public int DropDownRows { get; set; } = DefaultDropDownRows;
        /// <summary>
        /// Contructor
        /// </summary>
        public PaletteConfiguration()
            : base(_settingsId, FileName, ActualSettingsVersion)
        {
            // The lists start empty rather than null, so AddClassConfiguration and
            // CreateDefaultPaletteConfiguration can add to them directly. The base call reads the
            // static FileName, so every construction, including each clone, resolves the project
            // path.
            this.PnIdClasses = new List<ClassConfiguration>();
            this.P3DClasses = new List<ClassConfiguration>();
            this.CleanDefinition = new CleanDefinition();
        }

        // Version 1 -> 2 PaletteConfiguration Constructor
        public PaletteConfiguration(V2.PaletteConfiguration src)
            : this()
        {
            // AllowChangingAcquisitionModeForPropertiesPasteMode and CleanDefinition are not
            // copied from the V2 source. They keep the constructor's values: false and a new
            // CleanDefinition.
            AssignFrom(src);
        }

        /// <summary>
        /// If no Load has run yet, the getter creates an empty configuration with no classes. A
        /// successful Load then replaces it through the internal setter.
        /// </summary>
        [XmlIgnore]
        public static PaletteConfiguration Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PaletteConfiguration();
                }
                return _instance;
            }
            internal set { _instance = value; }
        }

        /// <summary>
        /// AutocompletePickList
        /// </summary>
        public bool AutocompletePickList { get; set; }
        /// <summary>
        /// XmlSerializer writes the element only when this returns true. A false value is left out
        /// and reads back as the bool default false, so nothing is lost.
        /// </summary>
        public bool ShouldSerializeAutocompletePickList() { return AutocompletePickList; }

        /// <summary>
        /// With the default of 8 the element is omitted. Any other count, for example 12, is
        /// written out.
        /// </summary>
        public bool ShouldSerializeDropDownRows() { return DropDownRows != DefaultDropDownRows; }

        /// <summary>
        /// RestrictValuesToPickList
        /// </summary>
        public bool RestrictValuesToPickList { get; set; }
        public bool ShouldSerializeRestrictValuesToPickList() { return RestrictValuesToPickList; }

        /// <summary>
        /// ShowClassNameForRelatedProperties
        /// </summary>
        public bool ShowClassNameForRelatedProperties { get; set; }
        public bool ShouldSerializeShowClassNameForRelatedProperties() { return ShowClassNameForRelatedProperties; }

        /// <summary>
        /// AllowChangingAcquisitionModeForPropertiesPasteMode
        /// </summary>
        public bool AllowChangingAcquisitionModeForPropertiesPasteMode { get; set; }
        public bool ShouldSerializeAllowChangingAcquisitionModeForPropertiesPasteMode() { return AllowChangingAcquisitionModeForPropertiesPasteMode; }
        /// <summary>
        /// The P&ID Class list.
        /// </summary>
        [XmlArray("PnIdClasses")]
        [XmlArrayItem("ClassConfiguration")]
        public List<ClassConfiguration> PnIdClasses { get; set; }

        /// <summary>
        /// The P3D Class list.
        /// </summary>
        [XmlArray("P3DClasses")]
        [XmlArrayItem("ClassConfiguration")]
        public List<ClassConfiguration> P3DClasses { get; set; }

        public CleanDefinition CleanDefinition { get; set; }
        /// <summary>
        /// The element is written only when a CleanDefinition exists and it reports something to
        /// store. A null CleanDefinition is treated as nothing to write.
        /// </summary>
        public bool ShouldSerializeCleanDefinition() { return CleanDefinition?.ShouldSerialize() ?? false; }

        /// <summary>
        /// Linear search with a case-sensitive string ==, so "Valve" does not match "valve". With
        /// duplicate names the first entry wins. Returns null if the list is null or no name
        /// matches.
        /// </summary>
        public ClassConfiguration GetPnIdClassConfiguration(string className)
        {
            if (this.PnIdClasses == null) return null;
            foreach (ClassConfiguration clsConfig in this.PnIdClasses)
                if (clsConfig.ClassName == className)
                    return clsConfig;
            return null;
        }

        public ClassConfiguration GetP3DClassConfiguration(string className)
        {
            if (this.P3DClasses == null) return null;
            foreach (ClassConfiguration clsConfig in this.P3DClasses)
                if (clsConfig.ClassName == className)
                    return clsConfig;
            return null;
        }

        /// <summary>
        /// DrawingProject has no class list here and yields null. An enum value outside the three
        /// cases throws ArgumentOutOfRangeException.
        /// </summary>
        public ClassConfiguration GetClassConfiguration(PaletteConfigurationCategory category, string className)
        {
            switch (category)
            {
                case PaletteConfigurationCategory.PnId: return GetPnIdClassConfiguration(className);
                case PaletteConfigurationCategory.P3d: return GetP3DClassConfiguration(className);
                case PaletteConfigurationCategory.DrawingProject: return null;
            }
            throw new ArgumentOutOfRangeException("category", category, null);
        }

        /// <summary>
        /// Returns the live list, not a copy. Edits made through it change this configuration, and
        /// HasChanges will see them.
        /// </summary>
        public List<ClassConfiguration> GetClassesConfiguration(PaletteConfigurationCategory category)
        {
            switch (category)
            {
                case PaletteConfigurationCategory.PnId: return this.PnIdClasses;
                case PaletteConfigurationCategory.P3d: return this.P3DClasses;
                case PaletteConfigurationCategory.DrawingProject: return null;
            }
            throw new ArgumentOutOfRangeException("category", category, null);
        }

        /// <summary>
        /// Names are not checked for duplicates, and DrawingProject is silently ignored. The target
        /// list must be non-null: AssignFrom sets it to null when its source list is null, and Add
        /// would then throw.
        /// </summary>
        public void AddClassConfiguration(PaletteConfigurationCategory category, ClassConfiguration clsConfig)
        {
            switch (category)
            {
                case PaletteConfigurationCategory.PnId:
                    this.PnIdClasses.Add(clsConfig);
                    return;
                case PaletteConfigurationCategory.P3d:
                    this.P3DClasses.Add(clsConfig);
                    return;
                case PaletteConfigurationCategory.DrawingProject:
                    return;
            }
            throw new ArgumentOutOfRangeException("category", category, null);
        }

        public static void RaisePaletteConfigurationChanged()
        {
            // The event is static, so the sender is null. Nothing in Load or Save raises it;
            // callers must invoke this after changing the configuration.
            PaletteConfigurationChanged?.Invoke(null, EventArgs.Empty);
        }

        /// <summary>
        /// Set by Load only when a file was read, or when the defaults were written to the project.
        /// </summary>
        [XmlIgnore]
        public bool IsLoaded { get; set; }

        /// <summary>
        /// This is a class level flag used in methods in this class to determine if in the middle of Compare().
        /// </summary>
        [XmlIgnore]
        public bool IsComparing { get; set; }

        /// <summary>
        /// Always false.
        /// </summary>
        [XmlIgnore]
        public bool HasErrors
        {
            get { return false; }
        }

        /// <summary>
        /// The overloaded != runs Compare against the snapshot. With no snapshot yet, the null
        /// check in the static Equals makes this return true.
        /// </summary>
        public bool HasChanges()
        {
            return this != SaveCopy;
        }

        /// <summary>
        /// Copies all the data from this instance to SaveCopy.
        /// </summary>
        public void MakeSaveCopy()
        {
            // Stores a deep clone, so later edits to the class lists cannot reach the snapshot.
            SaveCopy = Clone(true);
        }

        /// <summary>
        /// Always true.
        /// </summary>
        /// <returns>true</returns>
        public bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// IsCloning is set on both the source and the clone while copying, so IsBaseAction reports
        /// true for both during the copy.
        /// </summary>
        public PaletteConfiguration Clone(bool makeSaveCopy = false)
        {
            PaletteConfiguration clone = new PaletteConfiguration();
            try
            {
                clone.IsCloning = this.IsCloning = true;
                clone.AssignFrom(this, makeSaveCopy);
                // AssignFrom copied the source's SettingsVersion; this overwrites it with the
                // current version, 5.
                clone.SettingsVersion = ActualSettingsVersion;
                clone.IsCloning = this.IsCloning = false;
                return clone;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        // Version 1 -> 2 PaletteConfiguration AssignFrom
        public void AssignFrom(V2.PaletteConfiguration src, bool makeSaveCopy = false)
        {
            // Each V2 class is converted to the current ClassConfiguration by CloneAs(false). Null
            // entries stay null, and a null source list leaves a null list here.
            try
            {
                this.AutocompletePickList = src.AutocompletePickList;
                this.DropDownRows = src.DropDownRows;
                this.RestrictValuesToPickList = src.RestrictValuesToPickList;
                this.ShowClassNameForRelatedProperties = src.ShowClassNameForRelatedProperties;
                this.PnIdClasses = null;
                if (src.PnIdClasses != null)
                {
                    this.PnIdClasses = new List<ClassConfiguration>();
                    foreach (var clsConfig in src.PnIdClasses)
                    {
                        this.PnIdClasses.Add(clsConfig?.CloneAs(false)); //ver 1 -> 2
                    }
                }
                this.P3DClasses = null;
                if (src.P3DClasses != null)
                {
                    this.P3DClasses = new List<ClassConfiguration>();
                    foreach (var clsConfig in src.P3DClasses)
                    {
                        this.P3DClasses.Add(clsConfig?.CloneAs(false)); //ver 1 -> 2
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
        /// Deep copy: each class is cloned, so the two configurations share no list or class
        /// objects.
        /// </summary>
        public void AssignFrom(PaletteConfiguration src, bool makeSaveCopy = false)
        {
            try
            {
                this.AutocompletePickList = src.AutocompletePickList;
                this.DropDownRows = src.DropDownRows;
                this.RestrictValuesToPickList = src.RestrictValuesToPickList;
                this.ShowClassNameForRelatedProperties = src.ShowClassNameForRelatedProperties;
                this.AllowChangingAcquisitionModeForPropertiesPasteMode = src.AllowChangingAcquisitionModeForPropertiesPasteMode;
                // The list is reset to null before copying. A null source list therefore leaves
                // this list null instead of keeping the old entries.
                this.PnIdClasses = null;
                if (src.PnIdClasses != null)
                {
                    this.PnIdClasses = new List<ClassConfiguration>();
                    foreach (var clsConfig in src.PnIdClasses)
                    {
                        this.PnIdClasses.Add(clsConfig?.Clone(false));
                    }
                }
                this.P3DClasses = null;
                if (src.P3DClasses != null)
                {
                    this.P3DClasses = new List<ClassConfiguration>();
                    foreach (var clsConfig in src.P3DClasses)
                    {
                        this.P3DClasses.Add(clsConfig?.Clone(false));
                    }
                }
                // Cloned without a null check, so src.CleanDefinition must be non-null. If it is
                // null, the exception is logged and rethrown.
                this.CleanDefinition = src.CleanDefinition.Clone(false);
                SettingsVersion = src.SettingsVersion;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Saves only when the state differs from SaveCopy. Save then refreshes the snapshot, so
        /// calling this twice without edits saves once. Returns true only when a save happened.
        /// </summary>
        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            var savedForChange = HasChanges();
            var dbSetChanged = false;

            if (savedForChange)
                Save();
            prjDbChanges = prjDbChanges || dbSetChanged;
            return savedForChange;
        }

        /// <summary>
        /// Restores the last snapshot, or the built-in defaults when none exists. SaveCopy itself
        /// is left unchanged, so HasChanges becomes false after a revert from the snapshot.
        /// </summary>
        public void RevertChanges()
        {
            if (SaveCopy != null)
            {
                AssignFrom(SaveCopy);
            }
            else
            {
                //Create situtation if project settings not exists
                AssignFrom(CreateDefaultPaletteConfiguration());
            }
        }

        /// <summary>
        /// This configuration has no extra files. The list is left untouched and false is returned.
        /// </summary>
        public override bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles,
                                                       bool forDownload = false)
        {
            return false;
        }

        /// <summary>
        /// Compares the settings and the class lists of both palette configurations.
        /// </summary>
        /// <param name="second">second palette configuraiton</param>
        /// <returns>true if equal</returns>
        public bool Compare(PaletteConfiguration second)
        {
            // The finally block clears IsComparing on every return path, including the early false
            // returns. IsBaseAction reads this flag while the comparison runs.
            IsComparing = true;
            try
            {
                if (second == null)
                    return false;

                // The scalar settings are compared directly, and CleanDefinition through its own
                // != operator.
                if (this.AutocompletePickList != second.AutocompletePickList ||
                    this.DropDownRows != second.DropDownRows ||
                    this.RestrictValuesToPickList != second.RestrictValuesToPickList ||
                    this.ShowClassNameForRelatedProperties != second.ShowClassNameForRelatedProperties ||
                    this.AllowChangingAcquisitionModeForPropertiesPasteMode != second.AllowChangingAcquisitionModeForPropertiesPasteMode ||
                    this.CleanDefinition != second.CleanDefinition)
                    return false;
                // Class lists match by ClassName regardless of order. For example, [A, B] equals
                // [B, A] when the counts agree and each same-named pair compares equal.
                if (this.PnIdClasses != null && second.PnIdClasses != null)
                {
                    if (this.PnIdClasses.Count != second.PnIdClasses.Count)
                        return false;

                    foreach (var basePidClass in this.PnIdClasses)
                    {
                        ClassConfiguration secPidClass = (from o in second.PnIdClasses where o.ClassName.Equals(basePidClass.ClassName) select o).FirstOrDefault();
                        if (secPidClass == null || basePidClass != secPidClass)
                            return false;
                    }
                }
                else if ((this.PnIdClasses == null && second.PnIdClasses != null) ||
                         (this.PnIdClasses != null && second.PnIdClasses == null))
                    return false;

                if (this.P3DClasses != null && second.P3DClasses != null)
                {
                    if (this.P3DClasses.Count != second.P3DClasses.Count)
                        return false;

                    foreach (var baseP3dClass in this.P3DClasses)
                    {
                        ClassConfiguration secP3dClass = (from o in second.P3DClasses where o.ClassName.Equals(baseP3dClass.ClassName) select o).FirstOrDefault();
                        if (secP3dClass == null || baseP3dClass != secP3dClass)
                            return false;
                    }
                }
                else if ((this.P3DClasses == null && second.P3DClasses != null) ||
                         (this.P3DClasses != null && second.P3DClasses == null))
                    return false;

                return true;
            }
            finally
            {
                IsComparing = false;
            }
        }

        /// <summary>
        /// The parameters are typed object, so the null checks compare references and do not
        /// re-enter the overloaded ==. A non-null argument that is not a PaletteConfiguration
        /// throws InvalidCastException on the cast.
        /// </summary>
        public static bool Equals(Object first, Object second)
        {
            // If both are null, or both are same instance, return true.
            if (first == null && second == null)
                return true;

            // If one is null, but not both, return false.
            if (first == null)
                return false;
            if (second == null)
                return false;

            // user defined comparison method.
            return ((PaletteConfiguration)first).Compare((PaletteConfiguration)second);
        }

        /// <summary>
        /// The is test accepts this type or any subclass before handing the value to Compare.
        /// </summary>
        public override bool Equals(Object second)
        {
            // If second is null, return false.
            if (second == null)
                return false;

            // If not of same type so dynamically casting second to PaletteConfiguration would raise an exception, return false.
            if (!(second is PaletteConfiguration))
                return false;
            // user defined comparison method.
            return Compare((PaletteConfiguration)second);
        }

        /// <summary>
        /// == compares values, so code in this class such as this != SaveCopy runs a full Compare.
        /// Use ReferenceEquals when identity is needed.
        /// </summary>
        public static bool operator ==(PaletteConfiguration first, PaletteConfiguration second)
        {
            // static version of Equals()
            return PaletteConfiguration.Equals(first, second);
        }

        public static bool operator !=(PaletteConfiguration first, PaletteConfiguration second)
        {
            return !PaletteConfiguration.Equals(first, second);
        }

        /// <summary>
        /// override for GetHashCode()
        /// </summary>
        /// <returns>hashcode.</returns>
        public override int GetHashCode()
        {
            // In order for this to work properly need to override for all properties and all the underlying classes used as properties.

            int result = 7;
            // Each step multiplies by 3 and then XORs, since * binds tighter than ^. Example: seed
            // 7 with AutocompletePickList false (hash 0) gives 21. DropDownRows 8 then gives 63 ^
            // 8 = 55.
            result = result * 3 ^ this.AutocompletePickList.GetHashCode();
            result = result * 3 ^ this.DropDownRows.GetHashCode();
            result = result * 3 ^ this.RestrictValuesToPickList.GetHashCode();
            result = result * 3 ^ this.ShowClassNameForRelatedProperties.GetHashCode();
            result = result * 3 ^ this.AllowChangingAcquisitionModeForPropertiesPasteMode.GetHashCode();
            result = result * 3 ^ this.CleanDefinition?.GetHashCode() ?? 0;
            if (PnIdClasses != null)
            {
                foreach (var cls in PnIdClasses)
                    result = result * 3 ^ (cls != null ? cls.GetHashCode() : 0);
            }
            if (P3DClasses != null)
            {
                foreach (var cls in P3DClasses)
                    result = result * 3 ^ (cls != null ? cls.GetHashCode() : 0);
            }

            return result;
        }

        #region helper members

        /// <summary>
        /// The identical stored config within Project
        /// </summary>
        [XmlIgnore]
        public PaletteConfiguration SaveCopy
        {
            // Plain field access with no cloning, so whatever is assigned becomes the comparison
            // baseline.
            get { return _saveCopy; }
            set { _saveCopy = value; }
        }

        /// <summary>
        /// Optional override of the project folder. When null or empty, the current PlantProject_
        /// folder is used instead.
        /// </summary>
        [XmlIgnore]
        public static string ProjectFolderPath { get; set; }
        [XmlIgnore]
        private static string ProjectCategorySettingsFolder
        {
            get
            {
                // Resolves the folder; the override takes precedence over the current plant
                // project.
                string strProjectFolderPath = String.IsNullOrEmpty(ProjectFolderPath)
                                                  ? PlantProject_.ProjectFolderPath
                                                  : ProjectFolderPath;
                // Records the resolved folder, so the next FileName read finds no change and keeps
                // its cached path.
                if (!string.IsNullOrEmpty(strProjectFolderPath) && strProjectFolderPath != _projectFolderPath)
                {
                    _projectFolderPath = strProjectFolderPath;
                }
                // Without any project folder, the bare relative folder is returned.
                if (String.IsNullOrEmpty(strProjectFolderPath))
                {
                    return PaletteConfigurationFolder;
                }
                // For example, a project folder <project> gives
                // <project>\ACPlantTools\PlantExpressTools\ClassesAndProperties.
                return Path.Combine(strProjectFolderPath, PaletteConfigurationFolder);
            }
        }

        [XmlIgnore]
        public static string FileName
        {
            get
            {
                try
                {
                    // Must resolve the folder the same way as ProjectCategorySettingsFolder, or
                    // the change check below would rebuild the path on every read.
                    string strProjectFolderPath = String.IsNullOrEmpty(ProjectFolderPath)
                                                      ? PlantProject_.ProjectFolderPath
                                                      : ProjectFolderPath;
                    // Rebuilds the path when it is empty or the project has changed. Example:
                    // switching from project A to project B makes B differ from the recorded A, so
                    // the path is rebuilt. The getter below then records B. An empty folder is
                    // never recorded, so with no project the path is rebuilt on each read.
                    if (String.IsNullOrEmpty(_fileName) || strProjectFolderPath != _projectFolderPath)
                    {

                        _fileName = Path.Combine(ProjectCategorySettingsFolder, PaletteConfigurationConfigurationFile);

                    }
                }
                catch (Exception)
                {
                    // Any failure while resolving or combining the path returns null instead of
                    // throwing.
                    return null;
                }
                return _fileName;
            }
            // A value set here is replaced the next time the resolved project folder differs from
            // the recorded one.
            internal set { _fileName = value; }
        }
        /// <summary>
        /// The setter writes the shared static cache, so it changes the file name for every
        /// instance.
        /// </summary>
        [XmlIgnore]
        public string InternalFileName
        {
            get { return FileName; }
            set { _fileName = value; }
        }

        /// <summary>
        /// True while comparing, loading or cloning. IsLoading is static, so during any Load this
        /// is true for every instance.
        /// </summary>
        [XmlIgnore]
        public bool IsBaseAction
        {
            get
            {
                return this.IsComparing || IsLoading || IsCloning;
            }
        }

        /// <summary>
        /// Shared by all instances; Load sets it and clears it again in its finally block.
        /// </summary>
        [XmlIgnore]
        public static bool IsLoading { get; set; }

        [XmlIgnore]
        internal bool IsCloning { get; set; }

        /// <summary>
        /// Builds four P&amp;ID classes and five P3D classes, each with freshly created tabs, so no
        /// objects are shared between classes.
        /// </summary>
        private PaletteConfiguration CreateDefaultPaletteConfiguration()
        {
            PaletteConfiguration rc = new PaletteConfiguration();

            //Default
            var classCfg = CreateDefaultPidClassSettings("EngineeringItems");
            rc.PnIdClasses.Add(classCfg);

            //Default
            classCfg = CreateDefaultPidClassSettings("NonEngineeringItems");
            rc.PnIdClasses.Add(classCfg);

            //Default
            classCfg = CreateDefaultPidClassSettings("PipeLineGroup");
            rc.PnIdClasses.Add(classCfg);

            //Default
            classCfg = CreateDefaultPidClassSettings("SignalLineGroup");
            rc.PnIdClasses.Add(classCfg);

            //P3D

            //Default
            classCfg = CreateDefaultP3dClassSettings("EngineeringItems");
            rc.P3DClasses.Add(classCfg);

            //Default
            classCfg = CreateDefaultP3dClassSettings("SteelStructure");
            rc.P3DClasses.Add(classCfg);

            //Default
            classCfg = CreateDefaultP3dClassSettings("P3dLineGroup");
            rc.P3DClasses.Add(classCfg);

            //Default
            classCfg = CreateDefaultP3dClassSettings("PipeBendGroup");
            rc.P3DClasses.Add(classCfg);

            //Default
            classCfg = CreateDefaultP3dClassSettings("P3dConnector");
            rc.P3DClasses.Add(classCfg);
            return rc;
        }

        /// <summary>
        /// Each P&amp;ID default class gets the ACAD tab, followed by a P&amp;ID tab. That tab has
        /// a General group that includes all properties by default and adds the class name,
        /// graphical style and symbol name special properties.
        /// </summary>
        private ClassConfiguration CreateDefaultPidClassSettings(string className)
        {
            ClassConfiguration rc = new ClassConfiguration();
            rc.ClassName = className;
            rc.Tabs = new List<TabDefinition>();

            //Add directly
            var tabDefinition = CreateAcadTabDefinition();
            rc.Tabs.Add(tabDefinition);

            tabDefinition = new TabDefinition();
            tabDefinition.Name = "P&ID";
            tabDefinition.Groups = new List<GroupDefinition>();
            rc.Tabs.Add(tabDefinition);

            GroupDefinition groupDefinition = new GroupDefinition();
            groupDefinition.Name = "General";
            groupDefinition.IncludeAllPropertiesByDefault = true;
            tabDefinition.Groups.Add(groupDefinition);
            groupDefinition.Properties.Add(SpecialClassProperty.CreateClassNameProperty(false));
            groupDefinition.Properties.Add(SpecialClassProperty.CreateGraphicalStyleProperty(false));
            groupDefinition.Properties.Add(SpecialClassProperty.CreateSymbolNameProperty(false));
            return rc;
        }


        /// <summary>
        /// Same layout as the P&amp;ID default, but the P3D tab's General group adds only the class
        /// name special property.
        /// </summary>
        private ClassConfiguration CreateDefaultP3dClassSettings(string className)
        {
            ClassConfiguration rc = new ClassConfiguration();
            rc.ClassName = className;
            rc.Tabs = new List<TabDefinition>();

            //Add directly
            var tabDefinition = CreateAcadTabDefinition();
            rc.Tabs.Add(tabDefinition);

            tabDefinition = new TabDefinition();
            tabDefinition.Name = "P3D";
            tabDefinition.Groups = new List<GroupDefinition>();
            rc.Tabs.Add(tabDefinition);

            GroupDefinition groupDefinition = new GroupDefinition();
            groupDefinition.Name = "General";
            groupDefinition.IncludeAllPropertiesByDefault = true;
            tabDefinition.Groups.Add(groupDefinition);
            groupDefinition.Properties.Add(SpecialClassProperty.CreateClassNameProperty(false));
            return rc;
        }

        /// <summary>
        /// One General group holding one AcadProperty for each AcadPropertyType value, in enum
        /// order. Names and display names come from that enum's Name and DisplayName extension
        /// methods.
        /// </summary>
        private TabDefinition CreateAcadTabDefinition()
        {
            TabDefinition tabDefinition = null;
            tabDefinition = new TabDefinition();
            tabDefinition.Name = "ACAD";
            tabDefinition.IsInherited = false;
            tabDefinition.Groups = new List<GroupDefinition>();
            GroupDefinition groupDefinition = new GroupDefinition();
            groupDefinition.Name = "General";
            groupDefinition.Properties = new List<Property>();
            foreach (AcadPropertyType type in Enum.GetValues(typeof(AcadPropertyType)))
            {
                AcadProperty prop = new AcadProperty();
                prop.Name = type.Name();
                prop.DisplayName = type.DisplayName();
                groupDefinition.Properties.Add(prop);
            }
            tabDefinition.Groups.Add(groupDefinition);
            return tabDefinition;
        }

        /// <summary>
        /// Reads through PTZipFileManager in the resolved project folder. If the file or both
        /// version elements are missing, the result is 1. A non-numeric value throws from
        /// Int32.Parse.
        /// </summary>
        private int CheckForVersion()
        {
            int version = 1;
            PTZipFileManager zipFileManager = new PTZipFileManager(String.IsNullOrEmpty(ProjectFolderPath)
                                                                       ? PlantProject_.ProjectFolderPath
                                                                       : ProjectFolderPath);
            XmlDocument xDoc = zipFileManager.LoadXmlDocument(FileName);
            if (xDoc != null)
            {
                // The Version element takes precedence; SettingsVersion is read only when Version
                // is absent.
                XmlNode xNode = xDoc.SelectSingleNode("./PaletteConfiguration/Version");
                if (xNode != null)
                {
                    version = Int32.Parse(xNode.InnerText);
                }
                else
                {
                    xNode = xDoc.SelectSingleNode("./PaletteConfiguration/SettingsVersion");
                    if (xNode != null)
                    {
                        version = Int32.Parse(xNode.InnerText);
                    }
                }
            }
            // Return error if configuration file version is higher than current
            if (version > ActualSettingsVersion)
                throw new PTException(PlantToolResources.Resources.PlantToolsResources.PropertiesPalette_UnsuportedConfigFileVersion);
            // Example: a file with SettingsVersion 6 throws above, while Version 2 returns 2 and
            // Load migrates it.
            return version;
        }

        public PaletteConfiguration Load()
        {
            PaletteConfiguration rc = null;
            try
            {
                // Set before anything is read, so IsBaseAction is true for all instances
                // throughout the load.
                IsLoading = true;
                string strFileName = FileName;
                try
                {
                    bool errorsFound = false;
                    if (FileExists(strFileName))
                    {
                        // Versions 1 and 2 are migrated and immediately force-saved, so the file
                        // is rewritten in the current format. Versions 3 to 5 are deserialized
                        // directly.
                        if (CheckForVersion() <= 2)
                        {
                            // Migrate an older configuration file to the current version
                            V2.PaletteConfiguration v2Config = V2.PaletteConfiguration.FromXml(strFileName);
                            rc = new PaletteConfiguration(v2Config);
                            rc.Save(true);
                            rc.IsLoaded = true;
                        }
                        else
                        {
                            rc = FromXmlFile<PaletteConfiguration>(strFileName, false);
                            rc.IsLoaded = true;
                        }
                        // A blank ClassName in either list sends Load to the default configuration
                        // below.
                        if (rc.PnIdClasses != null && rc.PnIdClasses.Count > 0)
                        {
                            foreach (var clsCfg in rc.PnIdClasses)
                            {
                                if (string.IsNullOrWhiteSpace(clsCfg.ClassName))
                                {
                                    // A blank ClassName means there was some issue during migration.
                                    errorsFound = true;
                                    break;
                                }
                            }
                        }
                        // The P3D list is skipped once a P&ID error is found, since one error is
                        // enough.
                        if (!errorsFound && rc.P3DClasses != null && rc.P3DClasses.Count > 0)
                        {
                            foreach (var clsCfg in rc.P3DClasses)
                            {
                                if (string.IsNullOrWhiteSpace(clsCfg.ClassName))
                                {
                                    // A blank ClassName means there was some issue during migration.
                                    errorsFound = true;
                                    break;
                                }
                            }
                        }
                        if (errorsFound)
                        {
                            Log.Error($@"Migration of ""{strFileName}"" failed. Please restore from your save.");
                        }
                    }
                    else
                    {
                        // A missing file is treated like a failed migration, so the defaults are
                        // built.
                        errorsFound = true;
                    }
                    if (errorsFound)
                    {
                        rc = CreateDefaultPaletteConfiguration();
                        // The defaults are written, and marked loaded, only when the project zip
                        // can be read. Otherwise they live in memory only and IsLoaded stays
                        // false.
                        if (ProjectZipIsReadable())
                        {
                            rc.Save(true);
                            rc.IsLoaded = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions are logged and swallowed. For example, an unsupported version
                    // leaves rc null, so Instance is not replaced and null is returned.
                    Log.Error("[Load] - ex", ex);
                }

                if (rc != null)
                {
                    // Stamps the current version and the file name, then snapshots, so a fresh
                    // load reports no changes.
                    rc.SettingsVersion = ActualSettingsVersion;
                    rc.SettingsFullFileName = strFileName;
                    rc?.MakeSaveCopy();
                }

                // Instance is replaced only when a configuration was produced.
                if (rc != null)
                    Instance = rc;

                // Set even when the load returned null.
                SettingsManager.Instance.IsPropertyPaletteConfigurationFreshLoaded = true;

                return rc;
            }
            finally
            {
                // Runs on every exit path, so IsLoading does not stay true after a failure.
                IsLoading = false;
            }
        }

        /// <summary>
        /// Writes only when forced or when the state differs from the snapshot. With no snapshot
        /// yet, the != makes it always write.
        /// </summary>
        public void Save(bool forceSave = false)
        {
            if (forceSave || this != _saveCopy)
            {
                try
                {
                    // Stamped before writing, so the file always records the current version and
                    // path.
                    SettingsVersion = ActualSettingsVersion;
                    SettingsFullFileName = FileName;
                    ToXmlFileInternal(FileName, true, forceSave);
                }
                catch (Exception ex)
                {
                    Log.Error("[Save] - ex", ex);
                    throw;
                }
                // Refreshes the snapshot after a successful write. A failed write rethrows above
                // and leaves the old snapshot in place.
                _saveCopy = Clone();
            }
        }

        /// <summary>
        /// SettingsVersion and SettingsFullFileName are stamped even when nothing is written.
        /// </summary>
        public void ToXmlFileInternal(string fileName, bool setAccessToAll, bool forceSave = false)
        {
            SettingsVersion = PaletteConfiguration.ActualSettingsVersion;
            SettingsFullFileName = fileName;
            if (forceSave || this != _saveCopy)
            {
                try
                {
                    // The snapshot is taken only after ToXmlFile returns. A failed write is logged
                    // and rethrown, and the old snapshot is kept.
                    ToXmlFile(this, fileName);
                    MakeSaveCopy();
                }
                catch (Exception ex)
                {
                    Log.Error("[Save] - ex", ex);
                    throw;
                }
            }
        }
        #endregion
    }
}
