/*
 * Holds one calculated property setting (a class type, class name, property name, expression and
 * the class properties it uses) and stores it as an XML file. The file name is built from the
 * first three values, so the name can be parsed back into them. Static Load parses a file name;
 * the instance Load then reads the file, moves it from a temporary path or to a new name when its
 * content yields a different name, and takes a snapshot through MakeSaveCopy. Changes are found by
 * comparing with that snapshot through the != operator and Compare, plus a flag set whenever
 * ClassType resolves to a different value. Save writes only when forced or changed, then renews
 * the snapshot and clears the flag, while IsLoading, TmpProject and the project folder path are
 * static and shared by every instance.
 */
namespace FenroNor.PlantProjectConfig.Configs.CalculationConfig
{
    using FenroNor.AcPlant.Project;
    using FenroNor.ElriTor;
    using PropertyType = FenroNor.ElriTor.Enums.PropertyType;
    using FenroNor.PlantToolsCommon;
    using log4net;
    using PlantProjectConfig.Configs.CalculationConfig.Enums;
    using PlantProjectConfig.Utilities;
    using PlantToolLogger;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Security;
    using System.Text.RegularExpressions;
    using System.Xml.Serialization;

    /// <summary>
    /// Represents the calculation configuration object.
    /// </summary>
    [XmlRoot(ElementName = "CalculationConfiguration")]
    public class CalculationConfiguration : ConfigsBase
    {
        /// <summary>
        /// The extension used for calculation configurations.
        /// </summary>
        public const string CalculationConfigurationExtension = ".calc";

        /// <summary>
        /// Name of the folder where calculation configurations are stored.
        /// </summary>
        public const string CalculationConfigurationFolder = "ACPlantTools\\PlantExpressTools\\Calculations";
        /// <summary>
        /// Snapshot taken by MakeSaveCopy after loading and saving; HasChanges compares against it
        /// and RevertChanges copies it back.
        /// </summary>
        private CalculationConfiguration _saveCopy;

        /// <summary>
        /// Identifier passed to the base class by both constructors, together with the current
        /// settings version.
        /// </summary>
        public readonly static Guid _settingsId = new Guid("b3708660-1d9b-408f-9743-a0ab1f836745");
        /// <summary>
        /// Current calculation config version.
        /// </summary>
        public const int ActualSettingsVersion = 1;        

        /// <summary>
        /// Last non-empty project folder path seen by ProjectCategorySettingsFolder; the folder it
        /// returns is built from the freshly read path, not from this value.
        /// </summary>
        private static string _projectFolderPath;

        /// <summary>
        /// Class name written into configuration names in place of PnPDrawings;
        /// SplitConfigurationName maps it back, so both directions must use the same pair.
        /// </summary>
        private const string PnPDrawingSubstitute = "Drawing";

        /// <summary>
        /// Project used to resolve MixedClass; the Project getter fills it from the static
        /// TmpProject when it is still null.
        /// </summary>
        private IPlantProject_ _project;

        /// <summary>
        /// Set when UpdateClassType changes the stored class type and never cleared there; only a
        /// completed Save resets it, so a resolved type counts as an unsaved change.
        /// </summary>
        private bool _hasClassTypeChanges;

        /// <summary>
        /// Cache for IsAcadProperty; null until a value has been computed for a non-blank name with
        /// PropertyType Property.
        /// </summary>
        private bool? _isAcadProperty;

        /// <summary>
        /// Splits "ClassType-ClassName-PropertyName" at its first two hyphens; the property name
        /// takes the rest, so the three parts join again to the same name.
        /// </summary>
        static Regex _splitConfigurationName = new Regex("(?<ClassType>[^-]*)-(?<ClassName>[^-]*)-(?<PropertyName>.*)", RegexOptions.IgnoreCase | RegexOptions.Multiline);


        /// <summary>
        /// Initializes all common properties in this class to default value.
        /// </summary>
        public CalculationConfiguration() : base(_settingsId, null, ActualSettingsVersion)
        {
            // Reading FileName also sets Name, so a new instance starts with Name and
            // SettingsFullFileName pointing at the generated file; with no names set this is
            // InstanceClass--.calc in the calculations folder.
            this.SettingsFullFileName = this.FileName;
        }

        public CalculationConfiguration(CalculationConfiguration source) : base(_settingsId, null, ActualSettingsVersion)
        {

            // Only the persisted values are copied; Name and TmpFileName stay null and Project is
            // not taken from the source.
            AssignFrom(source, false);
        }

        /// <summary>
        /// Instantiates all common properties in this class to default value.
        /// </summary>
        public static CalculationConfiguration CreateNew()
        {
            return new CalculationConfiguration();
        }

        /// <summary>
        /// Raised after calculation configuration changes occured.
        /// </summary>
        public static event EventHandler CalculationConfigurationChanged;

        #region properties

        /// <summary>
        /// Gets or sets the name of this configuration.
        /// </summary>
        [XmlIgnore]
        public string Name { get; set; }

        public bool Disabled { get; set; }

        /// <summary>
        /// Backing value for ClassType; InstanceClass until set, and rewritten by UpdateClassType
        /// whenever the property is read or assigned.
        /// </summary>
        private ClassType _classType = ClassType.InstanceClass;

        /// <summary>
        /// Both getter and setter run UpdateClassType, so merely reading this property can query
        /// the project databases, replace a stored MixedClass with the resolved type and mark the
        /// instance as changed.
        /// </summary>
        public ClassType ClassType
        {
            get
            {
                return this.UpdateClassType(this._classType);
            }
            set
            {
                if (this._classType != value)
                {
                    this._classType = value;
                }
                this._classType = this.UpdateClassType(this._classType);
            }
        }

        public PropertyType PropertyType { get; set; } = PropertyType.Property;

        /// <summary>
        /// XmlSerializer calls this by naming convention and omits the PropertyType element when it
        /// holds Property, which is also the initializer value a new instance gets when the element
        /// is missing.
        /// </summary>
        public bool ShouldSerializePropertyType()
        {
            return this.PropertyType != PropertyType.Property;
        }

        /// <summary>
        /// Resolves MixedClass into a concrete type once a project, ClassName and PropertyName are
        /// all known; any other type, or missing data, returns the input unchanged. It first looks
        /// for a part whose class definition holds PropertyName, trying the PnID part before the
        /// piping part, so a class found in both resolves to InstanceClass.
        /// </summary>
        private ClassType UpdateClassType(ClassType classType)
        {
            ClassType tmpResult = classType;
            if (tmpResult == ClassType.MixedClass && this.Project != null && !string.IsNullOrEmpty(this.ClassName) && !string.IsNullOrEmpty(this.PropertyName))
            {
                List<IProjectPart_> oProjPartList = new List<IProjectPart_>() { this.Project.PnIdProjectPart, this.Project.PipingProjectPart };
                ProjectPartType dedicateProjectPart = ProjectPartType.Unknown;

                foreach (IProjectPart_ iProjectPart_ in oProjPartList)
                {
                    try
                    {
                        // A part whose database throws during the lookup is skipped, the same as a
                        // part without the class or property.
                        IClassDefinition cl = iProjectPart_.Database.GetClassDefinition(this.ClassName);
                        if (cl == null || !cl.AllPropertiesNames.Contains(this.PropertyName))
                        {
                            continue;
                        }
                        dedicateProjectPart = iProjectPart_.PartType;
                        break;
                    }
                    catch (Exception)
                    {
                        // property not available continue with next one
                    }
                }
                // Fallback for a PropertyName that is a writable extra property rather than a
                // class property: the part is then chosen by whether its class defines any entry
                // of UsedClassProperties.
                if (dedicateProjectPart == ProjectPartType.Unknown)
                {
                    if (this.UsedClassProperties != null && this.UsedClassProperties.Count > 0)
                    {

                        foreach (ExtraProperties eProp in Enum.GetValues(typeof(ExtraProperties)))
                        {
                            if (eProp.IsReadOnlyProperty() || !eProp.Name(true).Equals(this.PropertyName))
                            {
                                continue;
                            }

                            foreach (IProjectPart_ iProjectPart_ in oProjPartList)
                            {
                                try
                                {
                                    IClassDefinition cl = iProjectPart_.Database.GetClassDefinition(this.ClassName);
                                    if (cl == null)
                                    {
                                        continue;
                                    }

                                    foreach (string uProp in this.UsedClassProperties)
                                    {
                                        if (!cl.AllPropertiesNames.Contains(uProp))
                                        {
                                            continue;
                                        }
                                        dedicateProjectPart = iProjectPart_.PartType;
                                        break;
                                    }
                                    if (dedicateProjectPart == ProjectPartType.Unknown)
                                    {
                                        continue;
                                    }
                                    break;
                                }
                                catch (Exception)
                                {
                                    // still not found
                                }
                            }
                        }
                    }
                }
                // Piping gives LineClass, while PnID and no match both give InstanceClass, so a
                // resolved MixedClass never stays MixedClass.
                switch (dedicateProjectPart)
                {
                    case ProjectPartType.Piping:
                        {
                            tmpResult = ClassType.LineClass;
                            break;
                        }
                    case ProjectPartType.PnId:
                        {
                            tmpResult = ClassType.InstanceClass;
                            break;
                        }
                    default:
                        {
                            tmpResult = ClassType.InstanceClass;
                            break;
                        }
                }
            }

            // For example, a stored MixedClass resolved to LineClass sets the flag here, and it
            // stays set until Save clears it.
            this._hasClassTypeChanges = this._hasClassTypeChanges || !(this._classType == tmpResult);
            this._classType = tmpResult;
            return tmpResult;
        }

        public string ClassName { get; set; }

        public string PropertyName { get; set; }

        public string Expression { get; set; }

        public List<string> UsedClassProperties { get; set; }

        [XmlIgnore]
        public string TmpFileName { get; set; }

        /// <summary>
        /// Computed through ExtraPropertiesExtension.IsAcadProperty only for PropertyType Property
        /// with a non-blank name, and then cached; other cases return false without caching. A
        /// cached value is kept even if PropertyName or PropertyType change afterwards.
        /// </summary>
        [XmlIgnore]
        public bool IsAcadProperty
        {
            get
            {
                bool result = false;
                if (!this._isAcadProperty.HasValue)
                {

                    if (this.PropertyType == PropertyType.Property && !String.IsNullOrWhiteSpace(this.PropertyName))
                    {
                        result = (bool)(this._isAcadProperty = ExtraPropertiesExtension.IsAcadProperty(this.PropertyName));
                    }
                }
                else
                {
                    result = this._isAcadProperty.HasValue && this._isAcadProperty.Value;
                }
                return result;
            }
        }

        #endregion properties

        #region methods



        public override string ToString()
        {
            return $"{base.ToString()}: <{this.PropertyType}>, <{this.ClassType}>, <{this.ClassName}>, <{this.PropertyName}>";
        }

        /// <summary>
        /// Raises the static event with a null sender; nothing happens when no handler is attached.
        /// </summary>
        public static void RaiseCalculationConfigurationChanged()
        {
            if (CalculationConfigurationChanged != null)
            {
                CalculationConfigurationChanged(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Indicates the loading state of the configuration.
        /// </summary>
        [XmlIgnore]
        public bool IsLoaded { get; set; }

        /// <summary>
        /// Indicates if the object has errors or is in invalid state for other reasons (ie work in progress).
        /// </summary>
        [XmlIgnore]
        public bool HasErrors
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// True when a class type was resolved since the last Save or when the values differ from
        /// SaveCopy; with no snapshot yet, the != operator compares against null and reports a
        /// change.
        /// </summary>
        public bool HasChanges()
        {
            return this._hasClassTypeChanges || (this != this.SaveCopy);
        }

        public void MakeSaveCopy()
        {
            // The snapshot comes from Clone, which builds a separate UsedClassProperties list, so
            // later edits to this instance do not reach it.
            this.SaveCopy = this.Clone(true);
        }

        public bool IsValid()
        {
            return true;
        }


        /// <summary>
        /// Both the source and the copy are flagged as cloning while values are copied, so
        /// IsBaseAction is true on both until the flags are reset. The copy always carries
        /// ActualSettingsVersion whatever the source held, and its Name stays the path its
        /// constructor generated from empty values.
        /// </summary>
        public CalculationConfiguration Clone(bool makeSaveCopy = false)
        {

            CalculationConfiguration result = new CalculationConfiguration() { IsCloning = this.IsCloning = true };

            result.AssignFrom(this, makeSaveCopy);

            // In any case an up-to-date version
            result.SettingsVersion = ActualSettingsVersion;
            result.IsCloning = this.IsCloning = false;
            return result;
        }


        /// <summary>
        /// ClassType is read from the source, which may resolve it there, and passes through this
        /// instance's setter, which resolves again. UsedClassProperties gets a new list, so the two
        /// instances never share one, and a null source list stays null; Name, Project and
        /// TmpFileName are not touched.
        /// </summary>
        public void AssignFrom(CalculationConfiguration src,bool makeSaveCopy = false)
        {
            this.Disabled = src.Disabled;
            this.PropertyType = src.PropertyType;
            this.ClassType = src.ClassType;
            this.ClassName = src.ClassName.StringCopy();
            this.PropertyName = src.PropertyName.StringCopy();
            this.Expression = src.Expression.StringCopy();
            this.UsedClassProperties = null;
            if (src.UsedClassProperties != null)
            {
                this.UsedClassProperties = new List<string>();

                foreach (string str in src.UsedClassProperties)
                {
                    this.UsedClassProperties.Add(str.StringCopy());
                }
            }

            SettingsVersion = src.SettingsVersion;
            
        }

        /// <summary>
        /// Saves only when HasChanges reports a difference and returns whether it saved;
        /// Save(false) checks HasChanges again, which is still true at that point.
        /// </summary>
        public bool ApplyChanges(Autodesk.ProcessPower.ProjectManager.Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            bool result = false;
            bool pjChange = false;
            if (!(result = this.HasChanges()))
            {
                return result;
            }
            this.Save(false);
            // For next call set the value
            prjDbChanges = prjDbChanges || pjChange;
            return result;
        }

        /// <summary>
        /// Restores the snapshot if there is one, otherwise falls back to the reset values.
        /// </summary>
        public void RevertChanges()
        {
            if (this.SaveCopy != null)
            {
                this.AssignFrom(this.SaveCopy, false);
                return;
            }
            this.ResetAllValues();
        }

        /// <summary>
        /// ClassType is set to MixedClass before ClassName and PropertyName are cleared, so with a
        /// project available the setter resolves it against the names still present.
        /// </summary>
        public void ResetAllValues()
        {
            this.Name = null;
            this.Disabled = false;
            this.PropertyType = PropertyType.Autocad;
            this.ClassType = ClassType.MixedClass;
            this.ClassName = null;
            this.PropertyName = null;
            this.Expression = null;
            this.UsedClassProperties = null;
        }

        /// <summary>
        /// Calculation configurations add no extra setting files; the list is left as passed in.
        /// </summary>
        public override bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles, bool forDownload = false)
        {           
            return false;
        }

        /// <summary>
        /// Value equality behind Equals and the == and != operators. UsedClassProperties must be
        /// null on both sides, or have the same count with every entry of this list found in the
        /// other, so order does not matter. IsComparing is set for the duration and reset in
        /// finally, even on an early return.
        /// </summary>
        public bool Compare(CalculationConfiguration second)
        {
            this.IsComparing = true;
            try
            {
                if (second == null)
                {
                    return false;
                }

                if (this.Disabled != second.Disabled ||
                this.PropertyType != second.PropertyType ||
                this.ClassType != second.ClassType ||
                this.ClassName != second.ClassName ||
                this.PropertyName != second.PropertyName ||
                this.Expression != second.Expression)
                {
                    return false;
                }

                if (this.UsedClassProperties != null && second.UsedClassProperties != null)
                {
                    if (this.UsedClassProperties.Count != second.UsedClassProperties.Count)
                    {
                        return false;
                    }
                    foreach (string item in this.UsedClassProperties)
                    {
                        if (!second.UsedClassProperties.Contains(item))
                        {
                            return false;
                        }
                    }
                }
                else if (this.UsedClassProperties == null && second.UsedClassProperties != null ||
                    this.UsedClassProperties != null && second.UsedClassProperties == null)
                {
                    return false;
                }
                return true;
            }
            finally
            {
                this.IsComparing = false;
            }
        }

        /// <summary>
        /// Static helper behind == and !=: two nulls are equal and one null is not; otherwise both
        /// arguments are cast, so another type throws InvalidCastException.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            // If both are null, or both are same instance, return true.
            if (first == null && second == null)
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (first == null)
            {
                return false;
            }

            if (second == null)
            {
                return false;
            }

            return ((CalculationConfiguration)first).Compare((CalculationConfiguration)second);
        }

        /// <summary>
        /// Unlike the static helper, an argument of another type returns false instead of throwing.
        /// </summary>
        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }

            if (!(second is CalculationConfiguration))
            {
                return false;
            }

            return this.Compare((CalculationConfiguration)second);
        }

        public static bool operator ==(CalculationConfiguration first, CalculationConfiguration second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(CalculationConfiguration first, CalculationConfiguration second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// Each compared value is folded in by multiplying by 3 and XOR-ing; starting at 7 with
        /// Disabled false (hash 0), the first step gives 21. UsedClassProperties entries are folded
        /// in list order.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 7;
            hash = (hash * 3) ^ this.Disabled.GetHashCode();
            hash = (hash * 3) ^ this.PropertyType.GetHashCode();
            hash = (hash * 3) ^ this.ClassType.GetHashCode();
            hash = (hash * 3) ^ (this.ClassName != null ? this.ClassName.GetHashCode() : 0);
            hash = (hash * 3) ^ (this.PropertyName != null ? this.PropertyName.GetHashCode() : 0);
            hash = (hash * 3) ^ (this.Expression != null ? this.Expression.GetHashCode() : 0);
            if (this.UsedClassProperties != null)
            {
                foreach (string cntr in this.UsedClassProperties)
                {
                    hash = (hash * 3) ^ (cntr != null ? cntr.GetHashCode() : 0);
                }
            }
            return hash;
        }

        #endregion methods

        #region attributes

        [XmlIgnore]
        public CalculationConfiguration SaveCopy
        {
            get
            {
                return this._saveCopy;
            }

            set
            {
                this._saveCopy = value;

            }
        }

        /// <summary>
        /// Gets the name Full path where the config file of the calculation configs part is to be saved or loaded.
        /// </summary>
        [XmlIgnore]
        private static string ProjectCategorySettingsFolder
        {
            // With a project folder P the result is P\ACPlantTools\PlantExpressTools\Calculations;
            // without one, only the relative folder constant is returned.
            get
            {
                // first check if the project folder has changed ()
                // if it has changed - it can be assumed that project was changed
                string prjPath = CalculationConfigurationCollection.ProjectFolderPath;
                if (!String.IsNullOrEmpty(prjPath) && prjPath != _projectFolderPath)
                {
                    _projectFolderPath = prjPath;
                }

                string projectSubDir;
                if (String.IsNullOrEmpty(prjPath))
                {
                    projectSubDir = CalculationConfigurationFolder;
                }
                else
                {
                    projectSubDir = Path.Combine(prjPath, CalculationConfigurationFolder);
                }
                return projectSubDir;
            }
        }

        /// <summary>
        /// Builds ClassType-ClassName-PropertyName with PnPDrawings written as Drawing; for example
        /// LineClass, Pipe and Size give LineClass-Pipe-Size. Reading ClassType here can resolve
        /// MixedClass first.
        /// </summary>
        public string GenerateConfigurationName()
        {
            string className = ClassName;
            if (!string.IsNullOrWhiteSpace(ClassName) && ClassName.Equals("PnPDrawings"))
            {
                className = PnPDrawingSubstitute;
            }

            return $"{this.ClassType}-{className}-{this.PropertyName}";
        }

        /// <summary>
        /// Reverses GenerateConfigurationName on a file name or path: when there is an extension,
        /// the folder and extension are dropped, and the pattern needs at least two hyphens.
        /// InstanceClass-Drawing-A-B.calc yields InstanceClass, PnPDrawings and A-B, and the type
        /// is parsed ignoring case. An unknown type makes Enum.Parse throw, which is logged and
        /// returns false with className and propertyName still null.
        /// </summary>
        public static bool SplitConfigurationName(string configurationName, out ClassType classType, out string className, out string propertyName)
        {            
            classType = ClassType.MixedClass;
            className = null;
            propertyName = null;
            bool bRes = false;
            
            string name = configurationName;
            if (Path.HasExtension(configurationName))
            {
                name = Path.GetFileNameWithoutExtension(configurationName);
            }


            if (_splitConfigurationName.IsMatch(name))
            {
                try
                {
                    var match_groups = _splitConfigurationName.Match(name).Groups;
                    

                    classType = (ClassType)Enum.Parse(typeof(ClassType), match_groups["ClassType"].Value, true);
                    className = match_groups["ClassName"].Value;
                    propertyName = match_groups["PropertyName"].Value;

                    if (className.Equals(PnPDrawingSubstitute))
                    {
                        className = "PnPDrawings";
                    }

                    bRes = true;
                }
                catch (Exception e)
                {
                    Log.Error(e.Message, e);
                }
            }
            return bRes;
        }
        
       
        public string CalculationConfigurationConfigurationFile
        {
            get
            {
                return this.GenerateConfigurationName() + CalculationConfigurationExtension;
            }
        }

        /// <summary>
        /// Combines the settings folder with the generated file name and stores the result in Name
        /// as a side effect; any exception returns null and leaves Name as it was.
        /// </summary>
        [XmlIgnore]
        public string FileName
        {
            get
            {
                try
                {
                    this.Name = Path.Combine(ProjectCategorySettingsFolder, this.CalculationConfigurationConfigurationFile);
                }
                catch (Exception)
                {
                    // silently ignored
                    return null;
                }
                return this.Name;
            }
        }

        [XmlIgnore]
        public string InternalFileName
        {
            get
            {
                return this.Name;
            }
            set
            {
                this.Name = value;
            }
        }

        /// <summary>
        /// True during Compare, during Clone on both source and copy, and while any instance is
        /// loading, because IsLoading is static.
        /// </summary>
        [XmlIgnore]
        public bool IsBaseAction
        {
            get
            {
                return this.IsComparing || IsLoading || this.IsCloning;
            }
        }

        [XmlIgnore]
        public bool IsComparing { get; set; }

        [XmlIgnore]
        public static bool IsLoading { get; set; }

        [XmlIgnore]
        internal bool IsCloning { get; set; }

        [XmlIgnore]
        public IPlantProject_ Project
        {
            get
            {
                // Takes the shared TmpProject only while no project is set, then keeps it even if
                // TmpProject changes later.
                if (this._project == null && TmpProject != null)
                {
                    this._project = TmpProject;
                }
                return this._project;
            }
            set
            {
                this._project = value;
            }
        }

        public static IPlantProject_ TmpProject { get; set; }

        #endregion attributes

        static ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }

        #region loading / saving member

        /// <summary>
        /// Parses the path into class type, class name and property name, seeds a new instance with
        /// them and keeps the given path as TmpFileName, then reads through the instance Load. A
        /// name that does not parse returns null without reading the file.
        /// </summary>
        public static CalculationConfiguration Load(string fullFileName, bool downloadConfig = true)
        {
            CalculationConfiguration result = null;
            ClassType classType;
            string className;
            string propertyName;
            CalculationConfiguration cc = new CalculationConfiguration();


            if (CalculationConfiguration.SplitConfigurationName(fullFileName, out classType, out className, out propertyName))
            {
                cc.ClassType = classType;
                cc.ClassName = className;
                cc.PropertyName = propertyName;
                cc.TmpFileName = fullFileName;
                result = cc.Load(downloadConfig);
            }
            return result;
        }

        /// <summary>
        /// Reads the file at the generated FileName and returns a new instance, or null. If that
        /// file is missing but TmpFileName exists, the content is read from there, saved under its
        /// own generated name, and the old path is queued for removal. Read errors are logged and
        /// leave result as far as it got. IsLoading stays set for the whole call, and any rename
        /// message is logged at the end.
        /// </summary>
        public CalculationConfiguration Load(bool downloadConfig)
        {
            CalculationConfiguration result = null;
            string log = null;
            try
            {
                IsLoading = true;
                string nm = this.FileName;
                try
                {
                    if (!FileExists(nm) && !string.IsNullOrEmpty(this.TmpFileName) && FileExists(this.TmpFileName))
                    {
                        result = this.FromXmlFile<CalculationConfiguration>(this.TmpFileName, false);
                        result.Name = nm;
                        // Save(true) writes to result.FileName, which is built from the loaded
                        // values and so can differ from nm; the name check below handles that
                        // case.
                        result.Save(true);
                        SettingsManager.Instance.CalculationConfigurationCollection.AddForRemove(this.TmpFileName);
                    }

                    if (FileExists(nm))
                    {
                        result = this.FromXmlFile<CalculationConfiguration>(nm, false);
                        result.IsLoaded = true;
                    }
                }
                catch (Exception e)
                {
                    CalculationConfiguration.Log.Error("[Load] - ex", e);
                }
                if (result != null)
                {
                    // A stored SettingsVersion of 0 forces a rewrite stamped with the current
                    // version.
                    bool save = result.SettingsVersion == 0;
                    result.SettingsVersion = ActualSettingsVersion;

                    // The loaded values can produce a different name than the file has, for
                    // example after MixedClass is resolved. If the new name is free, the file is
                    // saved there and the old one is queued for removal and passed to
                    // RemoveFileFromZip. If that file exists with equal values, the old one is
                    // dropped and null is returned; with different values nothing is saved and the
                    // old name is kept.
                    if (!nm.Equals(result.FileName, StringComparison.CurrentCultureIgnoreCase))
                    {
                        bool? delNew = null;
                        string nEmpty = nm;
                        if (!FileExists(result.FileName))
                        {
                            save = true;
                            delNew = false;
                            log = $"Calculation config file name changed from \"{Path.GetFileNameWithoutExtension(nm)}\" to \"{Path.GetFileNameWithoutExtension(result.FileName)}\"";
                            nm = result.FileName;
                        }
                        else
                        {
                            CalculationConfiguration cOld = FromXmlFile<CalculationConfiguration>(result.FileName, true);
                            if (result == cOld)
                            {
                                delNew = true;
                                log = $"Calculation config file \"{Path.GetFileNameWithoutExtension(nm)}\" removed because \"{Path.GetFileNameWithoutExtension(result.FileName)}\" is equal";
                            }
                            else
                            {
                                save = false;
                                log = $"Calculation config file name exists \"{Path.GetFileNameWithoutExtension(result.FileName)}\", rename of  \"{Path.GetFileNameWithoutExtension(nm)}\" not possible ";
                            }
                        }
                        if (delNew != null)
                        {
                            SettingsManager.Instance.CalculationConfigurationCollection.AddForRemove(nEmpty);
                            RemoveFileFromZip(nEmpty);
                            if (delNew.Value)
                            {
                                return null;
                            }
                        }
                    }
                    result.Name = nm;
                    result.SettingsFullFileName = nm;

                    if (save)
                    {
                        result.Save();
                    }

                    // Snapshot after any save, so HasChanges compares against the values as
                    // loaded.
                    result?.MakeSaveCopy();
                }

                return result;
            }
            finally
            {
                if (!string.IsNullOrEmpty(log))
                {
                    Log.Info(log);
                }
                IsLoading = false;
            }
        }

        /// <summary>
        /// Writes only when forced or when HasChanges finds a difference. FileName is recomputed
        /// from the current values, so changing ClassName, PropertyName or ClassType writes a new
        /// file and Save leaves the old one in place. A failed write is logged and rethrown before
        /// the snapshot and flag are renewed, so the instance still reports changes.
        /// </summary>
        public void Save(bool forceSave = false)
        {
            if (!forceSave && !this.HasChanges())
            {
                return;
            }
            try
            {
                this.SettingsFullFileName = this.FileName;
                this.SettingsVersion = SettingsVersion = ActualSettingsVersion;
                this.ToXmlFile(this, this.FileName);

                this.Name = this.FileName;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
            this.MakeSaveCopy();
            this._hasClassTypeChanges = false;
        }

        #endregion loading / saving member

    }
}
