#pragma warning disable CS1591

using System;
using System.Collections.Generic;

using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using Autodesk.AutoCAD.Geometry;

namespace FenroNor.PlantProjectConfig.Configs.LegendConfig
{
  /// <summary>
  /// >Mapping ADT_CLASS to drawing legend area with Legend Styles
  /// </summary>
  public class ClassAnnoMappedInfo
  {
    /// <summary>
    /// Snapshot taken by MakeSaveCopy. HasChanges compares against it.
    /// </summary>
    private FenroNor.PlantProjectConfig.Configs.LegendConfig.ClassAnnoMappedInfo _saveCopy = null;
    private static log4net.ILog Log
    {
      get { return LogHelper.Log(); }
    }
    #region Properties

    /// <summary>
    /// Both levels start as empty objects, so a new instance never has null levels.
    /// </summary>
    public ClassAnnoMappedInfo()
    {
      Level1 = new OrderReverseLevel();
      Level2 = new OrderReverseLevel();
    }
    /// <summary>
    /// Create an instance as a copy of a V2 instance.
    /// </summary>
    public ClassAnnoMappedInfo(FenroNor.PlantProjectConfig.Configs.LegendConfig.V2.ClassAnnoMappedInfo src)
    {
      // Copies from a clone of the V2 source, so the two instances share no level objects. A null
      // source leads to a null reference in AssignFrom.
      this.AssignFrom(src?.CloneAs(false), false);
    }
    /// <summary>
    /// ADT_CLASS - The attribute value like CENT-001 / CENT-002 / CENT-003 / BASC-001 / VALV-001 / NEWTECH / etc.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute]
    public string ClassColumn { get; set; }
    /// <summary>
    /// Reference to ACAD_ANNOTATIONSTYLE dictionary entry
    /// </summary>
    [System.Xml.Serialization.XmlAttribute]
    public string AnnotationStyleName { get; set; }
    /// <summary>
    /// Text Group Level - All values must be sequential numbers
    /// </summary>
    [System.Xml.Serialization.XmlAttribute]
    public string Group { get; set; }
    /// <summary>
    /// Symbol
    /// </summary>
    [System.Xml.Serialization.XmlAttribute]
    public string SymbolName { get; set; }
    /// <summary>
    /// Deprecated. V1 only has foreground/background anno.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute]
    public double Offset { get; set; }
    /// <summary>
    /// Deprecated. V1 always uses anno width to calculate gap.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute]
    public double Gap { get; set; }
    public OrderReverseLevel Level1 { get; set; }
    public OrderReverseLevel Level2 { get; set; }

    /// <summary>
    /// Filter allows you to specify which legend entries should be processed.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute]
    public string Filter { get; set; }

    /// <summary>
    /// Used by XmlSerializer by naming convention. An empty or whitespace Filter is not written.
    /// </summary>
    public bool ShouldSerializeFilter()
    {
      return !string.IsNullOrWhiteSpace(Filter);
    }

    /// <summary>
    /// Copy of the data taken by MakeSaveCopy.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    public FenroNor.PlantProjectConfig.Configs.LegendConfig.ClassAnnoMappedInfo SaveCopy
    {
      get { return this._saveCopy; }
      set { this._saveCopy = value; }
    }
    #endregion

    #region Validation
    /// <summary>
    /// True when the current values differ from the snapshot. Before MakeSaveCopy the snapshot is
    /// null, so this always reports changes.
    /// </summary>
    public bool HasChanges()
    {
      bool result = (this != this.SaveCopy);
      if (!result)
      {
        return this.AreTablesMissing();
      }
      return result;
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
    /// Stores a deep copy as the baseline for HasChanges.
    /// </summary>
    public void MakeSaveCopy()
    {
      this.SaveCopy = this.Clone(true);
    }

    public bool IsValid()
    {
      return true;
    }
    #endregion
    #region Equality
    public FenroNor.PlantProjectConfig.Configs.LegendConfig.ClassAnnoMappedInfo Clone(bool makeSaveCopy = false)
    {
      FenroNor.PlantProjectConfig.Configs.LegendConfig.ClassAnnoMappedInfo clone = new ClassAnnoMappedInfo();
      clone.AssignFrom(this, makeSaveCopy);
      return clone;
    }

    /// <summary>
    /// Levels are cloned instead of shared, so later edits to the source do not reach this
    /// instance. With makeSaveCopy, the Level2 snapshot is taken after cloning.
    /// </summary>
    public void AssignFrom(FenroNor.PlantProjectConfig.Configs.LegendConfig.ClassAnnoMappedInfo src, bool makeSaveCopy = false)
    {
      this.ClassColumn = src.ClassColumn.StringCopy();
      this.AnnotationStyleName = src.AnnotationStyleName.StringCopy();
      this.Offset = src.Offset;
      this.Gap = src.Gap;
      this.Level1 = src.Level1?.Clone();
      if (makeSaveCopy)
      {
        this.Level2?.MakeSaveCopy();
      }
      this.Level2 = src.Level2?.Clone();
      if (makeSaveCopy)
      {
        this.Level2?.MakeSaveCopy();
      }
      this.Group = src.Group.StringCopy();
      this.Filter = src.Filter.StringCopy();
      this.SymbolName = src.SymbolName.StringCopy();
    }

    /// <summary>
    /// Levels are compared with their own != operator, so this equality depends on how
    /// OrderReverseLevel defines it.
    /// </summary>
    public bool Compare(FenroNor.PlantProjectConfig.Configs.LegendConfig.ClassAnnoMappedInfo second)
    {
      if ((object)second == null)
      {
        return false;
      }
      if (this.ClassColumn != second.ClassColumn ||
       this.AnnotationStyleName != second.AnnotationStyleName ||
       this.Offset != second.Offset ||
       this.Gap != second.Gap ||
       this.Level1 != second.Level1 ||
       this.Level2 != second.Level2 ||
       this.Group != second.Group ||
       this.Filter != second.Filter ||
       this.SymbolName != second.SymbolName)
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Static Equals override method.
    /// </summary>
    public static bool Equals(object first, object second)
    {
      // If both are null, then they are equal... right?
      if (first == null && second == null)
        return true;

      // We already know that second is not null, so they fail.
      if (first == null)
        return false;

      if (second == null)
        return false;

      return ((FenroNor.PlantProjectConfig.Configs.LegendConfig.ClassAnnoMappedInfo)first).Compare((FenroNor.PlantProjectConfig.Configs.LegendConfig.ClassAnnoMappedInfo)second);
    }

    /// <summary>
    /// Instance Equals override method.
    /// </summary>
    public override bool Equals(object second)
    {
      if (second == null)
        return false;

      // We already know that second is not null, so first can't call equals on second.
      if (!(second is FenroNor.PlantProjectConfig.Configs.LegendConfig.ClassAnnoMappedInfo))
        return false;

      return this.Compare((FenroNor.PlantProjectConfig.Configs.LegendConfig.ClassAnnoMappedInfo)second);
    }

    /// <summary>
    /// Routes through the static Equals, so == compares values and not references.
    /// </summary>
    public static bool operator ==(FenroNor.PlantProjectConfig.Configs.LegendConfig.ClassAnnoMappedInfo first, FenroNor.PlantProjectConfig.Configs.LegendConfig.ClassAnnoMappedInfo second)
    {
      return FenroNor.PlantProjectConfig.Configs.LegendConfig.ClassAnnoMappedInfo.Equals(first, second);
    }
    public static bool operator !=(FenroNor.PlantProjectConfig.Configs.LegendConfig.ClassAnnoMappedInfo first, FenroNor.PlantProjectConfig.Configs.LegendConfig.ClassAnnoMappedInfo second)
    {
      return !FenroNor.PlantProjectConfig.Configs.LegendConfig.ClassAnnoMappedInfo.Equals(first, second);
    }

    /// <summary>
    /// Overridden GetHashCodeMethod
    /// </summary>
    public override int GetHashCode()
    {
      int hash = 7;
      hash = hash * 3 ^ (this.ClassColumn != null ? this.ClassColumn.GetHashCode() : 0);
      hash = hash * 3 ^ (this.AnnotationStyleName != null ? this.AnnotationStyleName.GetHashCode() : 0);
      hash = hash * 3 ^ this.Offset.GetHashCode();
      hash = hash * 3 ^ this.Gap.GetHashCode();
      hash = hash * 3 ^ (this.Level1 != null ? this.Level1.GetHashCode() : 0);
      hash = hash * 3 ^ (this.Level2 != null ? this.Level2.GetHashCode() : 0);
      hash = hash * 3 ^ (this.Group != null ? this.Group.GetHashCode() : 0);
      hash = hash * 3 ^ (this.Filter != null ? this.Filter.GetHashCode() : 0);
      hash = hash * 3 ^ (this.SymbolName != null ? this.SymbolName.GetHashCode() : 0);
      return hash;
    }
    #endregion
    public bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles)
    {
      return false;
    }
  }
}
#pragma warning restore CS1591
