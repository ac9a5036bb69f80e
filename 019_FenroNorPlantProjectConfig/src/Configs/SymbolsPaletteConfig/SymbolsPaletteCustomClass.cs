/* PLEASE DON'T DELETE OR CHANGE ANYTHING FROM HERE
 * ************************************************
 * ************************************************
 *  THIS CLASS IMPLEMENTS ICLASSDEFINITION INTERFACE
 * ************************************************
 * ************************************************
*/
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Xml.Serialization;
using FenroNor.ElriTor;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig
{
    [Serializable]
    public class SymbolsPaletteCustomClass : IClassDefinition
    {
        #region Private Fields

        private SymbolsPaletteCustomClass _saveCopy;
        private IClassDefinition _parentDefinition;

        #endregion

        #region Logger

        private static log4net.ILog Log
        {
            get { return PlantToolLogger.LogHelper.Log(); }
        }

        #endregion

        #region Serialized Properties

        /// <summary>
        /// Each new instance starts with its own Guid. Only deserialization or AssignFrom give two
        /// instances the same Identifier.
        /// </summary>
        private Guid _identifier = Guid.NewGuid();
        private readonly List<IClassPropertyDefinition> _properties = new List<IClassPropertyDefinition>();
        private readonly List<IClassPropertyDefinition> _extensionProperties = new List<IClassPropertyDefinition>();
        private readonly List<IClassPropertyDefinition> _allProperties = new List<IClassPropertyDefinition>();
        private readonly List<IClassDefinition> _derivedClasses = new List<IClassDefinition>();

        /// <summary>CustomObjectType of the SymbolsPaletteCustomClass, always ClassDefinition</summary>
        [XmlIgnore]
        public CustomObjectType CustomObjectType { get; set; } = CustomObjectType.Class;

        /// <summary>Property to handle IClassDefinition Interface TreeView display</summary>
        [XmlIgnore]
        public bool IsClassVisibleInTree { get; set; } = true;

        /// <summary>ClassDefinitionType of the SymbolsPaletteCustomClass, always CD_ClassDef</summary>
        [XmlIgnore]
        public ClassDefinitionType ClassDefinitionType { get; internal set; } = ClassDefinitionType.CustomClass;

        #endregion

        #region Constructors

        /// <summary>
        /// A parameterless constructor is needed by XmlSerializer and by Clone. Identifier gets a
        /// fresh Guid from its field initializer, which XML loading or AssignFrom then overwrite.
        /// </summary>
        public SymbolsPaletteCustomClass()
        {
            // internal instantiation only, do not use explicitly
            Name = string.Empty;
            ClassesNames = [];
            ParentType = ClassDefinitionType.None;
            ParentId = null;
            CustomObjects = null;
        }

        public SymbolsPaletteCustomClass(string name)
        {
            // internal instantiation only, do not use explicitly
            Name = name;
            ClassesNames = [];
            ParentType = ClassDefinitionType.None;
            ParentId = null;
            CustomObjects = null;
        }

        /// <summary>
        /// Constructor for a new SymbolsPaletteCustomClass when there is a parent ICustomObject (SymbolsPaletteCustomClass or SymbolsPaletteCustomFolder)
        /// </summary>
        /// <param name="parentDefinition">IClassDefinition, SymbolsPaletteCustomClass or SymbolsPaletteCustomFolder</param>
        public SymbolsPaletteCustomClass(IClassDefinition parentDefinition)
        {
            Name = string.Empty;
            ClassesNames = [];
            // The parent is set through the property, so ParentType and ParentId are derived from
            // it and not left at their defaults.
            ParentDefinition = parentDefinition;
            CustomObjects = null;
        }

        #endregion

        #region Derived classes, Properties, and Hyperlinks management

        /// <summary>
        /// IClassDefinition Interface
        /// </summary>
        [XmlIgnore]
        public ReadOnlyCollection<IClassPropertyDefinition> Properties => _properties.AsReadOnly();

        /// <summary>
        /// IClassDefinition Interface
        /// </summary>
        [XmlIgnore]
        public ReadOnlyCollection<IClassPropertyDefinition> ExtensionProperties => _extensionProperties.AsReadOnly();

        /// <summary>
        /// IClassDefinition Interface
        /// </summary>
        [XmlIgnore]
        public ReadOnlyCollection<IClassPropertyDefinition> AllProperties => _allProperties.AsReadOnly();

        /// <summary>
        /// IClassDefinition Interface
        /// <para>SymbolsPaletteCustomClass is never a base class</para>
        /// </summary>
        [XmlIgnore]
        public IClassDefinition BaseClass { get; }

        /// <summary>
        /// IClassDefinition Interface
        /// </summary>
        [XmlAttribute("name")]
        public string Name { get; set; }

        /// <summary>
        /// IClassDefinition Interface
        /// </summary>
        [XmlIgnore]
        public string NameUpperCase => Name.ToUpper();

        /// <summary>
        /// IClassDefinition Interface
        /// </summary>
        [XmlAttribute("id")]
        public Guid Identifier
        {
            get { return _identifier; }
            set { _identifier = value; }
        }

        /// <summary>
        /// IClassDefinition Interface
        /// </summary>
        [XmlAttribute("parentType")]
        public ClassDefinitionType ParentType { get; set; }

        /// <summary>
        /// IClassDefinition Interface
        /// </summary>
        [XmlAttribute("parentId")]
        public string ParentId { get; set; }

        /// <summary>
        /// IClassDefinition Interface
        /// </summary>
        [XmlIgnore]
        public List<ICustomObject> CustomObjectCollection
        {
            get
            {
                if (CustomObjects != null)
                {
                    List<ICustomObject> customObjects = new List<ICustomObject>();
                    // The getter returns a new list each time. Adding to or removing from the
                    // result does not change CustomObjects; use AddCustomObjects or
                    // RemoveCustomObjects instead.
                    foreach (SymbolsPaletteCustomObject customObject in CustomObjects)
                    {
                        customObjects.Add(customObject);
                    }
                    return customObjects;
                }
                return null;
            }
            set
            {
                // Assigning a non-null list merges its items into the current objects and does not
                // replace them. Items with the same ClassIdentifier overwrite existing ones. Items
                // that are not SymbolsPaletteCustomObject become null after the 'as' cast and make
                // AddCustomObjects throw.
                if (value != null)
                {
                    foreach (ICustomObject customObject in value)
                    {
                        AddCustomObjects(customObject as SymbolsPaletteCustomObject);
                    }
                }
                else
                {
                    CustomObjects = null;
                }
            }
        }

        /// <summary>
        /// IClassDefinition Interface
        /// </summary>
        [XmlArray("CustomObjects")]
        [XmlArrayItem(typeof(SymbolsPaletteCustomAssetObject), ElementName = "Asset")]
        [XmlArrayItem(typeof(SymbolsPaletteCustomCommandObject), ElementName = "Command")]
        [XmlArrayItem(typeof(SymbolsPaletteCustomHyperLinkObject), ElementName = "HyperLink")]
        public List<SymbolsPaletteCustomObject> CustomObjects { get; set; }

        /// <summary>
        /// Serialization helper method, to be called by XmlSerializer to determine whether to serialize CustomObject List property.
        /// </summary>
        /// <returns>bool</returns>
        public bool ShouldSerializeCustomObjects()
        {
            // XmlSerializer finds this method through the ShouldSerialize<PropertyName> naming
            // pattern, so renaming it or the property stops the empty element from being left out.
            return HasCustomObjects;
        }

        /// <summary>
        /// Serialization helper property, true if CustomObjects List is not null or empty
        /// </summary>
        [XmlIgnore]
        public bool HasCustomObjects => CustomObjects is { Count: > 0 };

        /// <summary>
        /// Add a SymbolsPaletteCustomObject (Asset, Command, or HyperLink) to the List of CustomObjects
        /// </summary>
        /// <param name="customObject">SymbolsPaletteCustomObject</param>
        public void AddCustomObjects(SymbolsPaletteCustomObject customObject)
        {
            // Creating the list lazily keeps CustomObjects null until the first add, and
            // ShouldSerializeCustomObjects then leaves the XML element out.
            if (CustomObjects == null)
            {
                CustomObjects = [];
            }
            // Identifiers are kept unique. When an object with the same ClassIdentifier is added
            // again, the old entry is replaced and the new one goes to the end, not into the old
            // position. A null customObject throws at this line.
            if (GetCustomObject(customObject.ClassIdentifier) == null)
            {
                CustomObjects.Add(customObject);
                return;
            }
            // An object with the same identifier already exists, remove it and add the new object
            RemoveCustomObjects(customObject.ClassIdentifier);
            CustomObjects.Add(customObject);
        }

        /// <summary>
        /// Remove a SymbolsPaletteCustomObject from the List of CustomObjects.
        /// <param name="customObject">SymbolsPaletteCustomObject</param>
        /// </summary>
        public void RemoveCustomObjects(SymbolsPaletteCustomObject customObject)
        {
            if (CustomObjects != null && CustomObjects.Contains(customObject))
            {
                // The list is rebuilt rather than edited in place. Any outside reference to the
                // old CustomObjects list keeps its earlier contents.
                CustomObjects = CustomObjects.Where(o => !o.ClassIdentifier.Equals(customObject.ClassIdentifier)).ToList();
            }
        }

        /// <summary>
        /// Remove a SymbolsPaletteCustomObject from the List of CustomObjects.
        /// <param name="symbolIdentifier">string</param>
        /// </summary>
        public void RemoveCustomObjects(string symbolIdentifier)
        {
            SymbolsPaletteCustomObject customObject = GetCustomObject(symbolIdentifier);
            // GetCustomObject returns null when the identifier is null, empty or not found.
            // Contains(null) is then false and nothing is removed.
            if (CustomObjects != null && CustomObjects.Contains(customObject))
            {
                RemoveCustomObjects(customObject);
            }
        }

        /// <summary>
        /// Return the SymbolsPaletteCustomObject having the specified identifier, null when not found..
        /// <param name="symbolIdentifier">string</param>
        /// </summary>
        public SymbolsPaletteCustomObject GetCustomObject(string symbolIdentifier)
        {
            SymbolsPaletteCustomObject customObject = null;
            if (CustomObjects != null && !string.IsNullOrEmpty(symbolIdentifier))
            {
                // Matching uses string.Equals, which is ordinal and case-sensitive. Identifiers
                // that differ only in case are treated as different objects.
                customObject = CustomObjects.FirstOrDefault(o => o.ClassIdentifier.Equals(symbolIdentifier));
            }
            return customObject;
        }

        /// <summary>
        /// May be set by the user to edit "visible" display name
        /// </summary>
        [XmlIgnore]
        public string DisplayName
        {
            get { return Name; }
            set { Name = value; }
        }

        /// <summary>
        /// For SymbolsPaletteCustomClass LocalizedDisplayName is same as DisplayName
        /// </summary>
        [XmlIgnore]
        public string LocalizedDisplayName => DisplayName;

        /// <summary>
        /// IClassDefinition Interface - not supported for SymbolsPaletteCustomClass
        /// </summary>
        [XmlIgnore]
        public string AnnotationStyleName { get; set; }

        /// <summary>
        /// IClassDefinition Interface - not supported for SymbolsPaletteCustomClass
        /// </summary>
        [XmlIgnore]
        public string GraphicalStyleName { get; set; }

        /// <summary>
        /// IClassDefinition Interface - not supported for SymbolsPaletteCustomClass
        /// </summary>
        [XmlIgnore]
        public string TagFormatName { get; set; }

        /// <summary>
        /// IClassDefinition Interface - not supported for SymbolsPaletteCustomClass
        /// </summary>
        [XmlIgnore]
        public bool HasFlowDirection { get; set; }

        /// <summary>
        /// IClassDefinition Interface - not supported for SymbolsPaletteCustomClass
        /// </summary>
        [XmlIgnore]
        public bool Substitution { get; set; }

        /// <summary>
        /// IClassDefinition Interface - not supported for SymbolsPaletteCustomClass
        /// </summary>
        [XmlIgnore]
        public uint SupportedStandards { get; set; }

        /// <summary>
        /// IClassDefinition Interface - not supported for SymbolsPaletteCustomClass
        /// </summary>
        [XmlIgnore]
        public bool IsAnnotationStyleInherited => false;

        /// <summary>
        /// IClassDefinition Interface - not supported for SymbolsPaletteCustomClass
        /// </summary>
        [XmlIgnore]
        public bool IsTagFormatNameInherited => false;

        /// <summary>
        /// IClassDefinition Interface - not supported for SymbolsPaletteCustomClass
        /// </summary>
        [XmlIgnore]
        public bool IsGraphicalStyleInherited => false;

        /// <summary>
        /// IClassDefinition Interface - not supported for SymbolsPaletteCustomClass
        /// </summary>
        [XmlIgnore]
        public bool IsSubstitutionInherited => false;

        /// <summary>
        /// IClassDefinition Interface - not supported for SymbolsPaletteCustomClass
        /// </summary>
        [XmlIgnore]
        public bool IsSupportedStandardsInherited => false;

        /// <summary>
        /// IClassDefinition Interface - not supported for SymbolsPaletteCustomClass
        /// </summary>
        [XmlIgnore]
        public bool IsFlowDirectionInherited => false;

        /// <summary>
        /// IClassDefinition Interface - not supported for SymbolsPaletteCustomClass
        /// </summary>
        [XmlIgnore]
        public bool HasInstances => false;

        /// <summary>
        /// IClassDefinition Interface - only applicable for ClassDefinitionType.CD_Library
        /// </summary>
        [XmlIgnore]
        public bool IsAbstract => false;

        /// <summary>
        /// IClassDefinition Interface
        /// </summary>
        [XmlIgnore]
        public StringCollection PropertiesNames { get; }

        /// <summary>
        /// IClassDefinition Interface
        /// </summary>
        [XmlIgnore]
        public StringCollection AllPropertiesNames { get; }

        /// <summary>
        /// IClassDefinition Interface
        /// </summary>
        [XmlIgnore]
        public StringCollection PropertiesQualifiedNames { get; }

        /// <summary>
        /// IClassDefinition Interface
        /// </summary>
        [XmlIgnore]
        public StringCollection AllPropertiesQualifiedNames { get; }

        /// <summary>
        /// IClassDefinition Interface
        /// </summary>
        [XmlIgnore]
        public List<string> ClassesNames { get; set; }

        /// <summary>
        /// IClassDefinition Interface
        /// </summary>
        [XmlIgnore]
        public Dictionary<ClassDefinitionType, List<SymbolsPaletteCustomClass>> CustomClassDefinitions { get; set; }

        /// <summary>
        /// Reading this property always throws, so enumerating all properties by reflection, for
        /// example in a property grid, will throw here.
        /// </summary>
        [XmlIgnore]
        public bool HasDerivedClasses => throw new NotImplementedException();

        /// <summary>
        /// IClassDefinition Interface
        /// </summary>
        public ReadOnlyCollection<IClassDefinition> GetDerivedClasses()
        {
            // customClasses is used only as an emptiness guard. The derived classes themselves
            // come from CustomClassDefinitions.
            List<SymbolsPaletteCustomClass> customClasses = SettingsManager.Instance.SymbolsPaletteCustomClasses.CustomClasses;
            // The shared list is cleared on every call, so a ReadOnlyCollection returned earlier
            // is a view that changes with the next call.
            _derivedClasses.Clear();
            // If CustomClassDefinitions is null, empty or has no CD_ClassDef key, the result is
            // empty rather than an error.
            if (customClasses != null && customClasses.Count > 0 && CustomClassDefinitions != null && CustomClassDefinitions.Count > 0 && CustomClassDefinitions.ContainsKey(ClassDefinitionType.CustomClass))
            {
                // Derived classes are the entries whose ParentId equals this instance's
                // ClassIdentifier, the Guid written as a string.
                List<SymbolsPaletteCustomClass> derivedClasses = CustomClassDefinitions[ClassDefinitionType.CustomClass].Where(o => o.ParentId == ClassIdentifier).ToList();
                _derivedClasses.AddRange(derivedClasses);
            }
            return _derivedClasses.AsReadOnly();
        }

        public IClassDefinition GetDerivedClassDefinition(string className)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// IClassDefinition Interface
        /// </summary>
        /// <param name="name">string, Property Name</param>
        /// <returns>IClassPropertyDefinition</returns>
        public IClassPropertyDefinition GetProperty(string name)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// IClassDefinition Interface - not supported for SymbolsPaletteCustomClass - UI action
        /// </summary>
        /// <param name="sourceClass">IClassDefinition</param>
        public void AddNewClass(IClassDefinition sourceClass)
        {
            throw new NotImplementedException();
        }

        /// <param name="sourceClassProperty">IClassPropertyDefinition</param>
        /// <returns>IClassPropertyDefinition</returns>
        public IClassPropertyDefinition AddNewProperty(IClassPropertyDefinition sourceClassProperty)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// IClassDefinition Interface
        /// </summary>
        /// <param name="propDef">IClassPropertyDefinition</param>
        /// <returns>bool, operation OK</returns>
        public bool RemoveProperty(IClassPropertyDefinition propDef)
        {
            throw new NotImplementedException();
        }

        /// <param name="propDef">IClassPropertyDefinition</param>
        /// <returns>bool</returns>
        public bool IsRegularPickListColumn(IClassPropertyDefinition propDef)
        {
            throw new NotImplementedException();
        }

        /// <param name="propDef">IClassPropertyDefinition</param>
        public bool IsSymbolPickListColumn(IClassPropertyDefinition propDef)
        {
            throw new NotImplementedException();
        }

        /// <param name="propDef">IClassPropertyDefinition</param>
        /// <returns>string</returns>
        public string GetPicklistName(IClassPropertyDefinition propDef)
        {
            throw new NotImplementedException();
        }

        /// <param name="propDef">IClassPropertyDefinition</param>
        /// <param name="newPickListName">string, if null/empty, it will remove the entries in classprops.attr</param>
        public void SetPicklistName(IClassPropertyDefinition propDef, string newPickListName)
        {
            throw new NotImplementedException();
        }

        /// <param name="propertyName">string</param>
        /// <param name="addMissing">bool, true to add property when it does not exists</param>
        /// <returns>bool</returns>
        public bool HasProperty(string propertyName, bool addMissing = false)
        {
            throw new NotImplementedException();
        }

        /// <param name="propName">string</param>
        /// <param name="checkExtensionColumn">bool</param>
        /// <returns>bool</returns>
        public bool IsPropertyNameInUse(string propName, bool checkExtensionColumn)
        {
            throw new NotImplementedException();
        }

        #region Delete class attribute

        /// <summary>
        /// IClassDefinition Interface
        /// </summary>
        public void DeleteAnnotationStyleClassAttribute()
        {
            throw new NotImplementedException();
        }

        public void DeleteGraphicalStyleNameClassAttribute()
        {
            throw new NotImplementedException();
        }

        public void DeleteTagFormatNameClassAttribute()
        {
            throw new NotImplementedException();
        }

        public void DeleteSubstitutionClassAttribute()
        {
            throw new NotImplementedException();
        }

        public void DeleteSupportedStandardsClassAttribute()
        {
            throw new NotImplementedException();
        }

        public void DeleteHasFlowDirectionClassAttribute()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// IClassDefinition Interface
        /// </summary>
        /// <param name="propName">string</param>
        /// <returns>bool</returns>
        public bool IsPropertyNameInUse(string propName)
        {
            throw new NotImplementedException();
        }

        #endregion

        /// <summary>
        /// IClassDefinition Interface - not supported for SymbolsPaletteCustomClass
        /// </summary>
        public StringCollection GetClassPath()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// IClassDefinition Interface - not supported for SymbolsPaletteCustomClass
        /// </summary>
        /// <param name="className">string</param>
        public bool HasBaseClass(string className)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// IClassDefinition Interface - not supported for SymbolsPaletteCustomClass
        /// </summary>
        /// <param name="className">string</param>
        public bool IsKindOf(string className)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// IClassDefinition Interface - not supported for SymbolsPaletteCustomClass
        /// </summary>
        /// <param name="stdType">StandardType</param>
        public bool IsStandardSupported(StandardType stdType)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// IClassDefinition Interface - not supported for SymbolsPaletteCustomClass
        /// </summary>
        public bool IsControlValveClass()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// IClassDefinition Interface
        /// </summary>
        [XmlIgnore]
        public string SortKey
        {
            get
            {
                // BaseClass has only a getter and is never assigned, so this always returns just
                // Name.
                if (BaseClass == null)
                {
                    return Name;
                }
                return BaseClass.SortKey + "." + Name;
            }
        }

        /// <summary>
        /// IClassDefinition Interface
        /// </summary>
        [XmlIgnore]
        public IClassDefinition ParentDefinition
        {
            get { return _parentDefinition; }
            set
            {
                // Setting the parent always resets ParentType and ParentId first, so a null parent
                // leaves CD_NA and null rather than the values of an earlier parent.
                _parentDefinition = value;
                // immediatly update dependant parameters
                ParentType = ClassDefinitionType.None;
                ParentId = null;
                if (_parentDefinition != null)
                {
                    ParentType = _parentDefinition.ClassDefinitionType;
                    ParentId = _parentDefinition.ClassIdentifier;
                }
            }
        }

        /// <summary>
        /// IClassDefinition Interface
        /// </summary>
        [XmlIgnore]
        public bool IsBaseHidden { get; set; }

        /// <summary>
        /// IClassDefinition Interface
        /// </summary>
        [XmlIgnore]
        public bool IsChildHidden
        {
            get
            {
                bool isChildHidden = false;
                if (ParentDefinition != null)
                {
                    // Hidden state is inherited: a hidden parent, or any hidden ancestor further
                    // up the chain, hides this class as well.
                    isChildHidden = ParentDefinition.IsBaseHidden || ParentDefinition.IsChildHidden;
                }
                return isChildHidden;
            }
        }

        /// <summary>
        /// IClassDefinition Interface
        /// </summary>
        [XmlIgnore]
        public bool IsCustomFolder => ClassDefinitionType == ClassDefinitionType.CustomFolder;

        /// <summary>
        /// IClassDefinition Interface
        /// </summary>
        [XmlIgnore]
        public bool IsCustomClass => true;

        /// <summary>
        /// IClassDefinition Interface - Needed for translation
        /// </summary>
        [XmlIgnore]
        public string ClassIdentifier => Identifier.ToString();

        public bool HasHyperlink(Uri uri)
        {
            bool hasHyperlink = false;
            string uriStr = null;
            // Returns false when there are no custom objects or the uri is null.
            if (HasCustomObjects && uri != null)
            {
                List<SymbolsPaletteCustomObject> customObjects = CustomObjects.Where(o => o.CustomObjectType == CustomObjectType.HyperLink).ToList();
                if (customObjects.Count > 0)
                {
                    uriStr = uri.ToString();
                    // The uri is compared with each link's UriString as an exact, case-sensitive
                    // string match using Uri.ToString(). The cast assumes every HyperLink-typed
                    // object is a SymbolsPaletteCustomHyperLinkObject.
                    hasHyperlink = customObjects.Any(o => ((SymbolsPaletteCustomHyperLinkObject)o).UriString.Equals(uriStr));
                }
            }
            return hasHyperlink;
        }
        #endregion

        #region Equality
        
        /// <summary>
        /// IClassDefinition Interface - no validation done in IClassDefinition context
        /// </summary>
        [XmlIgnore]
        public bool HasErrors => false;

        /// <summary>
        /// IClassDefinition Interface
        /// </summary>
        [XmlIgnore]
        public SymbolsPaletteCustomClass SaveCopy
        {
            get => _saveCopy;
            set => _saveCopy = value;
        }

        /// <summary>
        /// IClassDefinition Interface
        /// </summary>
        public void MakeSaveCopy()
        {
            // The save copy has the same Identifier and ParentId as this instance. The flag is
            // passed on to each custom object's Clone.
            SaveCopy = Clone(true);
        }

        /// <summary>
        /// IClassDefinition Interface
        /// </summary>
        /// <param name="makeSaveCopy">bool</param>
        /// <returns>SymbolsPaletteCustomClass</returns>
        public SymbolsPaletteCustomClass Clone(bool makeSaveCopy = false)
        {
            SymbolsPaletteCustomClass newObj = new SymbolsPaletteCustomClass();
            newObj.AssignFrom(this, makeSaveCopy);
            return newObj;
        }

        /// <summary>
        /// IClassDefinition Interface
        /// </summary>
        /// <param name="src">SymbolsPaletteCustomClass, items to assign received instance with</param>
        /// <param name="makeSaveCopy">bool</param>
        public void AssignFrom(SymbolsPaletteCustomClass src, bool makeSaveCopy = false)
        {
            // StringCopy is called directly on Name and, further down, on ParentId. The shown code
            // makes no null check for either, so AssignFrom relies on the source's Name and
            // ParentId being non-null.
            Name = src.Name.StringCopy();
            ClassesNames = [];
            if (src.ClassesNames != null)
            {
                foreach (string className in src.ClassesNames)
                {
                    ClassesNames.Add(className.StringCopy());
                }
            }

            // Existing objects are dropped before copying. Entries in the source with a repeated
            // ClassIdentifier end up as a single object, because AddCustomObjects keeps only the
            // last one.
            CustomObjects = null;
            if (src.CustomObjects != null)
            {
                foreach (SymbolsPaletteCustomObject customObject in src.CustomObjects)
                {
                    // An object whose CustomObjectType has no case here is skipped without notice
                    // and is not copied.
                    switch (customObject.CustomObjectType)
                    {
                        case CustomObjectType.Asset:
                            SymbolsPaletteCustomAssetObject assetObj = customObject as SymbolsPaletteCustomAssetObject;
                            AddCustomObjects(assetObj.Clone(makeSaveCopy));
                            break;
                        case CustomObjectType.Command:
                            SymbolsPaletteCustomCommandObject commandObj = customObject as SymbolsPaletteCustomCommandObject;
                            AddCustomObjects(commandObj.Clone(makeSaveCopy));
                            break;
                        case CustomObjectType.HyperLink:
                            SymbolsPaletteCustomHyperLinkObject linkObj = customObject as SymbolsPaletteCustomHyperLinkObject;
                            AddCustomObjects(linkObj.Clone(makeSaveCopy));
                            break;
                    }
                }
            }
            ParentType = src.ParentType;
            ParentId = src.ParentId.StringCopy();
            // The Identifier is copied, not regenerated, so a clone stays equal to its source
            // under Compare.
            Identifier = src.Identifier;
        }

        public override string ToString()
        {
            // The property counts come from the private lists, which are never filled in this
            // class, so they show 0 unless those lists are filled elsewhere.
            return $"{base.ToString()}: <{Name}>, <{Identifier}>, IsCustomClass: <{IsCustomClass}>, " +
                   $"AllProperties: {AllProperties?.Count ?? 0}, Properties: {Properties?.Count ?? 0}, ExtensionProperties: {ExtensionProperties?.Count ?? 0}";
        }

        /// <summary>
        /// Comparison method
        /// </summary>
        /// <param name="second">SymbolsPaletteCustomClass</param>
        /// <returns>bool, true if equals</returns>
        public bool Compare(SymbolsPaletteCustomClass second)
        {
            // A null argument gives false here. The instance itself cannot be null, because
            // Compare is an instance call.
            if (second == null)
            {
                return false;
            }
            // Start with elements not part of the SymbolsPaletteCustomObject base class
            if (Name != second.Name || Identifier != second.Identifier || ParentType != second.ParentType || ParentId != second.ParentId)
            {
                return false;
            }
            // ClassesNames is read here without a null check, so Compare needs a non-null
            // ClassesNames on both sides. Every constructor and AssignFrom set it to an empty
            // list, which keeps that true unless a caller sets it to null.
            if (ClassesNames.Count != second.ClassesNames.Count)
            {
                return false;
            }
            // The count check and the membership check together stand in for set equality. With
            // repeated names this can give a false match: for example, ["A","A","B"] and
            // ["A","B","B"] both have 3 entries, and every name in one appears in the other.
            foreach (string className in second.ClassesNames)
            {
                if (!ClassesNames.Contains(className))
                {
                    return false;
                }
            }

            // A null list and an empty list both give HasCustomObjects false, so they compare
            // equal. After this check, either both lists have items or neither does.
            if (HasCustomObjects != second.HasCustomObjects)
            {
                return false;
            }
            if (CustomObjects != null && second.CustomObjects != null)
            {
                if (CustomObjects.Count != second.CustomObjects.Count)
                {
                    return false;
                }
                foreach (SymbolsPaletteCustomObject baseCustomObject in second.CustomObjects)
                {
                    // Items are paired by ClassIdentifier, not by position, so two lists that hold
                    // the same objects in a different order still match.
                    SymbolsPaletteCustomObject newObj = CustomObjects.FirstOrDefault(o => o.ClassIdentifier.Equals(baseCustomObject.ClassIdentifier));
                    if (newObj == null)
                    {
                        return false;
                    }
                    // This check uses the == operator declared on SymbolsPaletteCustomObject, so
                    // what counts as a match is decided by that type's operator, not by this
                    // class.
                    if (baseCustomObject != newObj)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Public comparison method
        /// </summary>
        /// <param name="first">SymbolsPaletteCustomClass</param>
        /// <param name="second">SymbolsPaletteCustomClass</param>
        /// <returns>bool, true if equals</returns>
        public new static bool Equals(object first, object second)
        {
            // The static Equals is declared with 'new', so it hides object.Equals(object, object).
            // The == and != operators below call this version. For two non-null arguments it casts
            // both to SymbolsPaletteCustomClass, and the cast throws InvalidCastException if
            // either is another type.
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
            return ((SymbolsPaletteCustomClass)first).Compare((SymbolsPaletteCustomClass)second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }
            // A non-null argument of any other type gives false here instead of throwing, unlike
            // the static Equals above.
            return second is SymbolsPaletteCustomClass customClass && Compare(customClass);
        }

        public static bool operator ==(SymbolsPaletteCustomClass first, SymbolsPaletteCustomClass second)
        {
            // Inside the operator this resolves to the static Equals(object, object). Testing x ==
            // null is therefore safe and never recurses into the operator.
            return Equals(first, second);
        }

        public static bool operator !=(SymbolsPaletteCustomClass first, SymbolsPaletteCustomClass second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            // The hash is seeded with 7, and each field then does hash = hash * 3 ^ fieldHash in a
            // fixed order. For example, with an empty Name (hash h1), the first step gives 21 ^
            // h1. String hashes are randomized per process, so the result must not be saved to
            // disk.
            int hash = 7;
            hash = hash * 3 ^ (Name != null ? Name.GetHashCode() : 0);
            hash = hash * 3 ^ ParentType.GetHashCode();
            hash = hash * 3 ^ (ParentId != null ? ParentId.GetHashCode() : 0);
            if (ClassesNames != null)
            {
                foreach (string className in ClassesNames)
                {
                    hash = hash * 3 ^ (className != null ? className.GetHashCode() : 0);
                }
            }

            if (CustomObjects != null)
            {
                foreach (SymbolsPaletteCustomObject customObject in CustomObjects)
                {
                    hash = hash * 3 ^ (customObject != null ? customObject.GetHashCode() : 0);
                }
            }

            // Identifier is mixed in last. Two copies made by AssignFrom share the same Guid, so
            // they hash alike as long as their lists are in the same order.
            hash = hash * 3 ^ Identifier.GetHashCode();
            return hash;
        }
        #endregion
    }
}
