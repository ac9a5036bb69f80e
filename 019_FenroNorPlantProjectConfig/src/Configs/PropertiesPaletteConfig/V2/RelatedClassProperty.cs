using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig.V2
{
  /// <summary>
  /// Version 2 property that shows a field of a related class; it pairs the related class name with
  /// the property name.
  /// </summary>
  [System.Xml.Serialization.XmlRootAttribute("RelatedClassProperty")]
  public class RelatedClassProperty : Property
  {
    RelatedClassProperty _saveCopy;

    private static log4net.ILog Log
    {
      get => FenroNor.PlantToolLogger.LogHelper.Log();
    }

    #region Getter/Setter

    public string RelatedClassName { get; set; }

    [System.Xml.Serialization.XmlIgnore]
    public RelatedClassProperty SaveCopy
    {
      get => _saveCopy;
      set => _saveCopy = value;
    }
    #endregion
    /// <summary>
    /// Reports a change when this instance differs from the saved copy, or when tables are missing,
    /// which this type never reports.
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
    /// The snapshot is taken through Clone, so it holds its own string copies.
    /// </summary>
    public override void MakeSaveCopy()
    {
      SaveCopy = Clone(true) as RelatedClassProperty;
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

      var copy = new RelatedClassProperty();
      copy.AssignFrom(this, makeSaveCopy);
      return copy;
    }
    /// <summary>
    /// The source must be a RelatedClassProperty; any other Property type leaves src null and the
    /// first access throws.
    /// </summary>
    public override void AssignFrom(Property source, bool makeSaveCopy = false)
    {
      var src = source as RelatedClassProperty;
      this.Name = src.Name.StringCopy();
      this.DisplayName = src.DisplayName.StringCopy();
      this.IsInherited = src.IsInherited;
      // RelatedClassName has to be copied here as well, or clones and save copies lose it and
      // HasChanges compares against an empty name.
      this.RelatedClassName = src.RelatedClassName.StringCopy();
      this.Visible = src.Visible;
    }
    /// <summary>
    /// Clone to assigned Property /type as used by xml reader and used for inheritance switching /handling
    /// </summary>
    /// <returns></returns>
    /// <param name="makeSaveCopy">if set to <c>true</c> [make save copy].</param>
    public override FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig.Property CloneAs(bool makeSaveCopy = false)
    {
      var copy = new FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig.RelatedClassProperty();
      this.AssignAs(copy, makeSaveCopy);
      return copy;
    }

    /// <summary>
    /// The target must be the older format RelatedClassProperty, because a different type leaves
    /// clone null.
    /// </summary>
    public override void AssignAs(FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig.Property cloneSource, bool makeSaveCopy = false)
    {
      var clone = cloneSource as FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig.RelatedClassProperty;
      clone.Name = this.Name.StringCopy();
      clone.DisplayName = this.DisplayName.StringCopy();
      clone.IsInherited = this.IsInherited;
      clone.RelatedClassName = this.RelatedClassName.StringCopy();
      clone.Visible = this.Visible;
    }
    /// <summary>
    /// Builds a dotted name, for example "Pump" and "Tag" give "Pump.Tag"; a null part adds no
    /// text, leaving ".Tag" or "Pump.".
    /// </summary>
    public string GetNameIncludingClassName()
    {
      return this.RelatedClassName + "." + this.Name;
    }
  }
}
