using System.Xml.Serialization;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace FenroNor.ElriTor
{
   /// <summary>
   /// Contract for a class in the project's class hierarchy, holding its property definitions,
   /// style and tag settings, and the flags that record whether each setting is inherited from the
   /// base class.
   /// </summary>
   public interface IClassDefinition
   {
      ReadOnlyCollection<IClassPropertyDefinition> Properties { get; }
      ReadOnlyCollection<IClassPropertyDefinition> ExtensionProperties { get; }
      /// <summary>
      /// Properties holds the class's own definitions, ExtensionProperties the extension columns,
      /// and AllProperties the full set that is exposed.
      /// </summary>
      ReadOnlyCollection<IClassPropertyDefinition> AllProperties { get; }
      /// <summary>
      /// The root class has no base class, so callers walking up the hierarchy must allow for an
      /// empty value here.
      /// </summary>
      IClassDefinition BaseClass { get; }
      string Name { get; }
      /// <summary>
      /// Use this name for case-insensitive comparisons so each caller does not have to upper-case
      /// the name itself.
      /// </summary>
      string NameUpperCase { get; }
      string DisplayName { get; set; }
      string LocalizedDisplayName { get; }
      string AnnotationStyleName { get; set; }
      string GraphicalStyleName { get; set; }
      string TagFormatName { get; set; }
      bool HasFlowDirection { get; set; }
      bool Substitution { get; set; }
      /// <summary>
      /// Bit set of supported standards; check a single standard with IsStandardSupported rather
      /// than testing bits by hand.
      /// </summary>
      uint SupportedStandards { get; set; }
      /// <summary>
      /// Each Is...Inherited flag is paired with a Delete...ClassAttribute method, and deleting the
      /// local attribute lets the value fall back to the base class.
      /// </summary>
      bool IsAnnotationStyleInherited { get; }
      bool IsTagFormatNameInherited { get; }
      bool IsGraphicalStyleInherited { get; }
      bool IsSubstitutionInherited { get; }
      bool IsSupportedStandardsInherited { get; }
      bool IsFlowDirectionInherited { get; }
      bool HasInstances { get; }
      bool IsAbstract { get; }
      StringCollection PropertiesNames { get; }
      StringCollection AllPropertiesNames { get; }
      StringCollection PropertiesQualifiedNames { get; }
      StringCollection AllPropertiesQualifiedNames { get; }

      /// <summary>
      /// Gets of Sets the class unique identifier.
      /// </summary>
      /// <remarks>
      /// This property is only used when this instance of IClassDefinition refers to a CustomFolder
      /// </remarks>
      System.Guid Identifier { get; set; }

      bool HasDerivedClasses { get; }
      ReadOnlyCollection<IClassDefinition> GetDerivedClasses();
      IClassDefinition GetDerivedClassDefinition(string className);

      IClassPropertyDefinition GetProperty(string name);

      void AddNewClass(IClassDefinition sourceClass);
      IClassPropertyDefinition AddNewProperty(IClassPropertyDefinition sourceClassProperty);
      bool RemoveProperty(IClassPropertyDefinition propDef);
      bool IsRegularPickListColumn(IClassPropertyDefinition propDef);
      bool IsSymbolPickListColumn(IClassPropertyDefinition propDef);
      string GetPicklistName(IClassPropertyDefinition propDef);
      void SetPicklistName(IClassPropertyDefinition propDef, string newPickListName);
      /// <summary>
      /// When addMissing is true, the lookup may also add the property, so this call is not always
      /// read-only.
      /// </summary>
      bool HasProperty(string propertyName, bool addMissing = false);
      /// <summary>
      /// The overload without checkExtensionColumn leaves the scope of the extension-column check
      /// to the implementation.
      /// </summary>
      bool IsPropertyNameInUse(string propName, bool checkExtensionColumn);
      void DeleteAnnotationStyleClassAttribute();
      void DeleteGraphicalStyleNameClassAttribute();
      void DeleteTagFormatNameClassAttribute();
      void DeleteSubstitutionClassAttribute();
      void DeleteSupportedStandardsClassAttribute();
      void DeleteHasFlowDirectionClassAttribute();
      bool IsPropertyNameInUse(string propName);
      /// <summary>
      /// Returns the chain of class names along the hierarchy path for this class.
      /// </summary>
      StringCollection GetClassPath();
      bool HasBaseClass(string className);
      bool IsKindOf(string className);
      bool IsStandardSupported(StandardType stdType);
      bool IsControlValveClass();

      [XmlIgnore]
      IClassDefinition ParentDefinition { get; set; }

      /// <summary>
      /// Used by custom folders to mark the class definition not visible/available in the class tree
      /// by default if the base class (parent folder) is a 'Hide from class tree' folder type.
      /// When the user reset custom folders hiding one any folder in the tree the IsChildHidden should
      /// also be set to true so the IsBaseHidden is updated.
      /// </summary>
      [XmlIgnore]
      bool IsBaseHidden { get; set; }

      /// <summary>
      /// This indicates that this class is defined in a 'Hide from class tree' folder type.
      /// </summary>
      [XmlIgnore]
      bool IsChildHidden { get; }

      /// <summary>
      /// This indicated that the class is visible in the configurator class tree view.
      /// </summary>
      [XmlIgnore]
      bool IsClassVisibleInTree { get; set; }

      /// <summary>
      /// CustomObjectType, IsCustomClass, IsCustomFolder and ClassIdentifier separate custom
      /// folders and classes from the regular ones; Identifier applies only to custom folders.
      /// </summary>
      ClassDefinitionType ClassDefinitionType { get; }
      CustomObjectType CustomObjectType { get; }
      bool IsCustomClass { get; }
      bool IsCustomFolder { get; }
      string ClassIdentifier { get; }
      /// <summary>
      /// Members marked XmlIgnore are runtime state only and are not written out when the
      /// definition is serialized to XML.
      /// </summary>
      [XmlIgnore]
      List<ICustomObject> CustomObjectCollection { get; set; }
      [XmlIgnore]
      bool HasCustomObjects { get; }
      [XmlIgnore]
      string SortKey { get; }
   }
}
