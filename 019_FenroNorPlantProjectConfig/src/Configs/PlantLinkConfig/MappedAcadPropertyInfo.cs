/*
 * Maps one external column to an AcProperty with a SyncMode; new objects default to Front and
 * None. Clone and the two AssignFrom overloads copy all three values, from this type or from its
 * V13 form, and MakeSaveCopy keeps such a clone in SaveCopy. Compare checks the three values, and
 * Equals, ==, != and GetHashCode build on the same three fields.
 */
using FenroNor.ElriTor.Enums;
using System.Collections.Generic;
using FenroNor.PlantProjectConfig.Utilities;
using log4net;
using System.Xml.Serialization;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.PlantLinkConfig
{
  /// <summary>
  /// Mapping of a ACAD property
  /// </summary>
  public class MappedAcadPropertyInfo
  {
    private MappedAcadPropertyInfo _saveCopy;

    #region Static  
    private static ILog Log => FenroNor.PlantToolLogger.LogHelper.Log();
    #endregion Static

    /// <summary>
    /// These defaults apply to objects made in code. When reading XML, an attribute that is absent
    /// leaves its default in place.
    /// </summary>
    public MappedAcadPropertyInfo()
    {
      SyncMode = SyncMode.Front;
      AcProperty = AcProperty.None;
    }

    [XmlAttribute]
    public string ExternalColumn { get; set; }

    [XmlAttribute]
    public SyncMode SyncMode { get; set; }

    [XmlAttribute]
    public AcProperty AcProperty { get; set; }

    [XmlIgnore]
    public MappedAcadPropertyInfo SaveCopy { get => _saveCopy; set => _saveCopy = value; }

    public bool HasChanges()
    {
      return false || AreTablesMissing();
    }
    public bool AreTablesMissing()
    {
      return false;
    }

    public bool HasErrors()
    {
      return false;
    }

    public void MakeSaveCopy()
    {
      SaveCopy = Clone(true);
    }

    public bool IsValid()
    {
      return true;
    }

    public MappedAcadPropertyInfo Clone(bool makeSaveCopy = false)
    {
      MappedAcadPropertyInfo dstObj = new MappedAcadPropertyInfo();
      dstObj.AssignFrom(this, makeSaveCopy);
      return dstObj;
    }
    public void AssignFrom(MappedAcadPropertyInfo src, bool makeSaveCopy = false)
    {
      ExternalColumn = src.ExternalColumn.StringCopy();
      SyncMode = src.SyncMode;
      AcProperty = src.AcProperty;
    }
    public void AssignFrom(V13.MappedAcadPropertyInfo src, bool makeSaveCopy = false)
    {
      ExternalColumn = src.ExternalColumn.StringCopy();
      SyncMode = src.SyncMode;
      AcProperty = src.AcProperty;
    }

    /// <summary>
    /// Equal only when the column, sync mode and property all match; a null column matches only
    /// another null column.
    /// </summary>
    public bool Compare(MappedAcadPropertyInfo second)
    {
      if (second is null)
        return false;

      if (!(ExternalColumn == second.ExternalColumn &&
        SyncMode == second.SyncMode &&
        AcProperty == second.AcProperty))
        return false;

      return true;
    }
    /// <summary>
    /// Inside this class == and != bind to this static method, so two nulls are equal and a single
    /// null is not. Non-null arguments of another type fail the cast.
    /// </summary>
    public static bool Equals(object first, object second)
    {
      if (first is null && second is null)
        return true;
      else if (first is null)
        return false;
      else if (second is null)
        return false;

      return ((MappedAcadPropertyInfo)first).Compare((MappedAcadPropertyInfo)second);
    }
    public override bool Equals(object second)
    {
      if (second is null)
        return false;

      return second is MappedAcadPropertyInfo ? Compare((MappedAcadPropertyInfo)second) : false;
    }
    public static bool operator ==(MappedAcadPropertyInfo first, MappedAcadPropertyInfo second) => Equals(first, second);
    public static bool operator !=(MappedAcadPropertyInfo first, MappedAcadPropertyInfo second) => !Equals(first, second);
    public override int GetHashCode()
    {
      // Example: with a null column the first step is 21 ^ 0 = 21. That is then multiplied by 3
      // and XORed with the SyncMode hash, and the result multiplied by 3 and XORed with the
      // AcProperty hash.
      return
        ((unchecked(7 * 3) ^ (ExternalColumn != null ? ExternalColumn.GetHashCode() : 0)) * 3 ^
        SyncMode.GetHashCode()) * 3 ^
        AcProperty.GetHashCode();
    }

    /// <summary>
    /// Adds nothing to the list and returns false.
    /// </summary>
    public bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles)
    {
      return false;
    }
  }
}
