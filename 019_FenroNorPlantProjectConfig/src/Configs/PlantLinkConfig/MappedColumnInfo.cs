/*
 * Maps an external column to a class column, together with write-back, sync, clear-value and
 * acquisition-override settings, and can carry a ClassNewColumnInfo. ClearValue is kept as text
 * and converted to a CheckState and back through the two converters, which the IsClearValue checks
 * rely on. Clone and AssignFrom copy every value, including a cloned ClassNewColumnInfo. Compare,
 * Equals, the operators and GetHashCode all cover the same eight values.
 */
using FenroNor.ElriTor.Enums;
using System.Collections.Generic;
using FenroNor.PlantProjectConfig.Utilities;
using log4net;
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantProjectConfig.Configs.PlantLinkConfig.V13;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.PlantLinkConfig
{
  /// <summary>
  /// Maps relation between external column and class column
  /// </summary>
  public class MappedColumnInfo
  {
    private MappedColumnInfo _saveCopy;

    #region Static  
    private static ILog Log => FenroNor.PlantToolLogger.LogHelper.Log();
    #endregion Static

    public MappedColumnInfo()
    {
      // A new mapping clears its value by default: ClearValue starts as "true", the text for
      // Checked.
      WriteBack = false;
      ClearValue = ConvertCheckStateToString(CheckState.Checked);
      ClearValueExpression = string.Empty;
      SyncMode = SyncMode.Front;
    }

    [XmlAttribute]
    public string ClassColumn { get; set; }

    [XmlAttribute]
    public string ExternalColumn { get; set; }

    [XmlAttribute]
    public bool WriteBack { get; set; }

    /// <summary>
    /// Indicates whether the value shall be cleared. This enum is also used by the user interface.
    /// Convert string to this enum using methods ConvertStringToCheckState() and ConvertCheckStateToString()
    /// </summary>
    public string ClearValue { get; set; }
    /// <summary>
    /// Like ClearValue and ClassNewColumnInfo, it has no XmlAttribute, so XmlSerializer writes it
    /// as a child element rather than an attribute.
    /// </summary>
    public string ClearValueExpression { get; set; }

    [XmlAttribute]
    public SyncMode SyncMode { get; set; }

    public ClassNewColumnInfo ClassNewColumnInfo { get; set; }

    /// <summary>
    /// If this is set to true then the settings "Data acquisition mode" and "Create new instance in" are overridden from the DataSource (Database table) settings
    /// </summary>
    [XmlAttribute]
    public bool OverrideAcquisitionMode { get; set; }

    /// <summary>
    /// True whenever a ClassNewColumnInfo is attached. It is derived, so it is not serialized.
    /// </summary>
    [XmlIgnore]
    public bool IsNewClassProperty => ClassNewColumnInfo != null;

    /// <summary>
    /// Convert from CheckEditState to string
    /// </summary>
    public string ConvertCheckStateToString(CheckState chkBoxState)
    {
      // Any value outside the three states maps to "false", the same text as Unchecked.
      switch (chkBoxState)
      {
        case CheckState.Unchecked:
          return "false";
        case CheckState.Checked:
          return "true";
        case CheckState.Indeterminate:
          return "expression";
        default:
          return "false";
      }
    }

    /// <summary>
    /// Convert from string to CheckEditState
    /// </summary>
    public CheckState ConvertStringToCheckState(string stringState)
    {
      // Matching ignores case through ToLower, so "True" reads as Checked, and unknown text reads
      // as Unchecked. stringState must not be null, because ToLower is called on it.
      string val = stringState.ToLower();

      switch (val)
      {
        case "false":
          return CheckState.Unchecked;
        case "true":
          return CheckState.Checked;
        case "expression":
          return CheckState.Indeterminate;
        default:
          return CheckState.Unchecked;
      }
    }

    /// <summary>
    /// Each check parses ClearValue again, so it needs a non-null ClearValue. Unrecognized text
    /// makes IsClearValueFalse true and the other two checks false.
    /// </summary>
    public bool IsClearValueTrue()
    {
      return ConvertStringToCheckState(ClearValue) == CheckState.Checked;
    }
    public bool IsClearValueFalse()
    {
      return ConvertStringToCheckState(ClearValue) == CheckState.Unchecked;
    }
    public bool IsClearValueExpression()
    {
      return ConvertStringToCheckState(ClearValue) == CheckState.Indeterminate;
    }

    [XmlIgnore]
    public MappedColumnInfo SaveCopy { get => _saveCopy; set => _saveCopy = value; }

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

    public MappedColumnInfo Clone(bool makeSaveCopy = false)
    {
      MappedColumnInfo dstObj = new MappedColumnInfo();
      dstObj.AssignFrom(this, makeSaveCopy);
      return dstObj;
    }
    public void AssignFrom(MappedColumnInfo src, bool makeSaveCopy = false)
    {
      ClassColumn = src.ClassColumn.StringCopy();
      ExternalColumn = src.ExternalColumn.StringCopy();
      WriteBack = src.WriteBack;
      ClearValue = src.ClearValue.StringCopy();
      ClearValueExpression = src.ClearValueExpression.StringCopy();
      SyncMode = src.SyncMode;
      // ClassNewColumnInfo is cloned rather than shared, and makeSaveCopy is passed on. When it is
      // set, the source's ClassNewColumnInfo also takes its own snapshot.
      ClassNewColumnInfo = src.ClassNewColumnInfo?.Clone(makeSaveCopy);
      OverrideAcquisitionMode = src.OverrideAcquisitionMode;

      if (makeSaveCopy)
      {
        src.ClassNewColumnInfo?.MakeSaveCopy();
      }
    }
    public void AssignFrom(V13.MappedColumnInfo src, bool makeSaveCopy = false)
    {
      ClassColumn = src.ClassColumn.StringCopy();
      ExternalColumn = src.ExternalColumn.StringCopy();
      WriteBack = src.WriteBack;
      ClearValue = src.ClearValue.StringCopy();
      ClearValueExpression = src.ClearValueExpression.StringCopy();
      SyncMode = src.SyncMode;
      // CloneAs turns the V13 ClassNewColumnInfo into the current type. Unlike the overload above,
      // this overload makes no snapshot on the source.
      ClassNewColumnInfo = src.ClassNewColumnInfo?.CloneAs(makeSaveCopy);
      OverrideAcquisitionMode = src.OverrideAcquisitionMode;
    }

    public bool Compare(MappedColumnInfo second)
    {
      if (second is null)
        return false;

      // ClassNewColumnInfo is compared with its own == operator, so its equality rules decide that
      // part of the result.
      if (!(ClassColumn == second.ClassColumn &&
        ExternalColumn == second.ExternalColumn &&
        WriteBack == second.WriteBack &&
        ClearValue == second.ClearValue &&
        ClearValueExpression == second.ClearValueExpression &&
        SyncMode == second.SyncMode &&
        ClassNewColumnInfo == second.ClassNewColumnInfo &&
        OverrideAcquisitionMode == second.OverrideAcquisitionMode))
        return false;

      return true;
    }
    public static bool Equals(object first, object second)
    {
      if (first is null && second is null)
        return true;
      else if (first is null)
        return false;
      else if (second is null)
        return false;

      return ((MappedColumnInfo)first).Compare((MappedColumnInfo)second);
    }
    public override bool Equals(object second)
    {
      if (second is null)
        return false;

      return second is MappedColumnInfo ? Compare((MappedColumnInfo)second) : false;
    }
    public static bool operator ==(MappedColumnInfo first, MappedColumnInfo second) => Equals(first, second);
    public static bool operator !=(MappedColumnInfo first, MappedColumnInfo second) => !Equals(first, second);
    public override int GetHashCode()
    {
      // Hashes the same eight values as Compare, in the same order, multiplying by 3 before each
      // XOR. Null strings and a null ClassNewColumnInfo add 0.
      return
        (((((((unchecked(7 * 3) ^ (ClassColumn != null ? ClassColumn.GetHashCode() : 0)) * 3 ^
        (ExternalColumn != null ? ExternalColumn.GetHashCode() : 0)) * 3 ^
        WriteBack.GetHashCode()) * 3 ^
        (ClearValue != null ? ClearValue.GetHashCode() : 0)) * 3 ^
        (ClearValueExpression != null ? ClearValueExpression.GetHashCode() : 0)) * 3 ^
        SyncMode.GetHashCode()) * 3 ^
        (ClassNewColumnInfo != null ? ClassNewColumnInfo.GetHashCode() : 0)) * 3 ^
        OverrideAcquisitionMode.GetHashCode() ;
    }

    /// <summary>
    /// Contributes no files and returns false.
    /// </summary>
    public bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles)
    {
      return false;
    }
  }
}
