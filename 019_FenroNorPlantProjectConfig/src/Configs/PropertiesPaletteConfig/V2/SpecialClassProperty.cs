/*
 * Models a palette property whose Name is one of three fixed marker strings, created through
 * static factories that pair each marker with its localized display text. GetDisplayName maps a
 * marker back to that text. Change tracking works by calling MakeSaveCopy to store a clone in
 * SaveCopy and later calling HasChanges, which compares the instance against that stored copy.
 * Clone and AssignFrom copy within this V2 type, while CloneAs and AssignAs copy the same four
 * fields into the same-named type in the PropertiesPaletteConfig namespace outside V2.
 */
using FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig.V2;
using FenroNor.PlantToolsCommon;
using PlantTTResources = FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig.V2
{
  [System.Xml.Serialization.XmlRoot("SpecialClassProperty")]
  public class SpecialClassProperty : Property
  {
    /// <summary>
    /// GetDisplayName matches these three names exactly and case-sensitively, so a property with
    /// any other name gets no localized text there.
    /// </summary>
    public const string ClassNameProperty = "#ClassName";
    public const string SymbolNameProperty = "#SymbolName";
    public const string GraphicalStyleProperty = "#GraphicalStyle";

    private static log4net.ILog Log
    {
      get => FenroNor.PlantToolLogger.LogHelper.Log();
    }

    /// <summary>
    /// Each factory sets only Name, DisplayName and IsInherited; Visible and any other base fields
    /// are left as a new instance has them.
    /// </summary>
    public static SpecialClassProperty CreateClassNameProperty(bool isInherited)
    {
      var property = new SpecialClassProperty();
      property.Name = ClassNameProperty;
      property.DisplayName = PlantTTResources.PlantToolsResources.ClassName;
      property.IsInherited = isInherited;
      return property;
    }
    public static SpecialClassProperty CreateSymbolNameProperty(bool isInherited)
    {
      var property = new SpecialClassProperty();
      property.Name = SymbolNameProperty;
      property.DisplayName = PlantTTResources.PlantToolsResources.SymbolName;
      property.IsInherited = isInherited;
      return property;
    }

    public static SpecialClassProperty CreateGraphicalStyleProperty(bool isInherited)
    {
      var property = new SpecialClassProperty();
      property.Name = GraphicalStyleProperty;
      property.DisplayName = PlantTTResources.PlantToolsResources.GraphicalStyle;
      property.IsInherited = isInherited;
      return property;
    }

    /// <summary>
    /// Example: "#SymbolName" returns the SymbolName resource text, while "Length" comes back
    /// unchanged as "Length"; a null name matches no case and is returned as null.
    /// </summary>
    public static string GetDisplayName(string name)
    {
      switch (name)
      {
        case ClassNameProperty:
          return PlantTTResources.PlantToolsResources.ClassName;
        case SymbolNameProperty:
          return PlantTTResources.PlantToolsResources.SymbolName;
        case GraphicalStyleProperty:
          return PlantTTResources.PlantToolsResources.GraphicalStyle;
        default:
          return name;
      }

    }

    #region Getter/Setter/Backing Field

    SpecialClassProperty _saveCopy;
    /// <summary>
    /// XmlIgnore keeps the stored copy out of the serialized XML, so it is not there after reading
    /// a file until MakeSaveCopy runs.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public SpecialClassProperty SaveCopy
    {
      get => _saveCopy;
      set => _saveCopy = value;
    }
    #endregion

    /// <summary>
    /// AreTablesMissing always returns false here, so the result is just whether this instance
    /// differs from SaveCopy.
    /// </summary>
    public override bool HasChanges()
    {
      bool hasChanges = this != SaveCopy;
      if (hasChanges == false)
      {
        return AreTablesMissing();
      }
      return hasChanges;
    }

    public override bool AreTablesMissing()
    {
      return false;
    }

    public override bool HasErrors()
    {
      return false;
    }

    /// <summary>
    /// Clone(true) builds a new instance, so later edits to this object do not reach the stored
    /// copy that HasChanges compares against.
    /// </summary>
    public override void MakeSaveCopy()
    {
      SaveCopy = Clone(true) as SpecialClassProperty;
    }

    public override bool IsValid()
    {
      return true; // no errorss can occur
    }
    /// <summary>
    /// Clone this instance. Attention: This is a fast way to clone current object. 
    /// It does not consider inheritance references that should be updated when you use the CloneAS option!
    /// </summary>
    /// <param name="makeSaveCopy">if set to <c>true</c> [make save copy].</param>
    /// <returns>Deep clone of this instance.</returns>
    public override Property Clone(bool makeSaveCopy = false)
    {
      var copy = new SpecialClassProperty();
      copy.AssignFrom(this, makeSaveCopy);
      return copy;
    }
    /// <summary>
    /// The source must be a SpecialClassProperty; for any other type the as cast yields null and
    /// the first dereference throws. Only Name, DisplayName, IsInherited and Visible are copied;
    /// SaveCopy is not carried over.
    /// </summary>
    public override void AssignFrom(Property source, bool makeSaveCopy = false)
    {
      var src = source as SpecialClassProperty;
      this.Name = src.Name.StringCopy();
      this.DisplayName = src.DisplayName.StringCopy();
      this.IsInherited = src.IsInherited;
      this.Visible = src.Visible;
    }
    /// <summary>
    /// Clone to assigned Property /type as used by xml reader and used for inheritance switching /handling
    /// </summary>
    /// <returns></returns>
    /// <param name="makeSaveCopy">if set to <c>true</c> [make save copy].</param>
    public override FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig.Property CloneAs(bool makeSaveCopy = false)
    {
      var copy = new FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig.SpecialClassProperty();
      this.AssignAs(copy, makeSaveCopy);
      return copy;
    }

    /// <summary>
    /// The target must be the non-V2 SpecialClassProperty, else the cast yields null and the first
    /// assignment throws.
    /// </summary>
    public override void AssignAs(FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig.Property cloneSource, bool makeSaveCopy = false)
    {
      var clone = cloneSource as FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig.SpecialClassProperty;
      clone.Name = this.Name.StringCopy();
      clone.DisplayName = this.DisplayName.StringCopy();
      clone.IsInherited = this.IsInherited;
      clone.Visible = this.Visible;
    }
  }
}
