/*
 * Holds a link rule made of a condition string and two string lists, with deep copying, value
 * equality and a stored snapshot for change tracking. Clone builds a fresh object and fills it
 * through AssignFrom, which rebuilds both lists item by item. MakeSaveCopy stores such a clone in
 * SaveCopy. A second AssignFrom overload fills the object the same way from the V13 type. Compare
 * drives Equals and the == and != operators, and GetHashCode hashes only what Compare treats as
 * order-free, so the two stay consistent.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using FenroNor.PlantProjectConfig.Configs.PlantLinkConfig.V13;
using FenroNor.PlantToolsCommon;
using log4net;

namespace FenroNor.PlantProjectConfig.Configs.PlantLinkConfig
{
  /// <summary>
  /// Maps relation between linked external column and class column
  /// </summary>
  public class ComplexLinkingData
  {
    /// <summary>
    /// Snapshot set by MakeSaveCopy. The XmlIgnore on SaveCopy keeps it out of XML, and it takes no
    /// part in Compare or GetHashCode.
    /// </summary>
    private ComplexLinkingData _saveCopy;

    #region Static  
    private static ILog Log => FenroNor.PlantToolLogger.LogHelper.Log();
    #endregion Static

    public string Condition { get; set; }
    public List<string> ClassProperties { get; set; }
    public List<string> ExternalColumns { get; set; }

    [XmlIgnore]
    public ComplexLinkingData SaveCopy { get => _saveCopy; set => _saveCopy = value; }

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
      // The snapshot is a separate object with newly built lists, so later edits to
      // ClassProperties or ExternalColumns on this object do not reach it.
      SaveCopy = Clone(true);
    }

    public bool IsValid()
    {
      return true;
    }

    public ComplexLinkingData Clone(bool makeSaveCopy = false)
    {
      ComplexLinkingData dstObj = new ComplexLinkingData();
      dstObj.AssignFrom(this, makeSaveCopy);
      return dstObj;
    }
    public void AssignFrom(ComplexLinkingData src, bool makeSaveCopy = false)
    {
      Condition = src.Condition.StringCopy();
      // A null list in the source stays null here rather than becoming empty, because Compare
      // treats a null list and an empty list as different.
      ClassProperties = null;
      if (src.ClassProperties != null)
      {
        ClassProperties = new List<string>();
        foreach (string classProperty in src.ClassProperties)
        {
          ClassProperties.Add(classProperty.StringCopy());
        }
      }
      ExternalColumns = null;
      if (src.ExternalColumns != null)
      {
        ExternalColumns = new List<string>();
        foreach (string externalCol in src.ExternalColumns)
        {
          ExternalColumns.Add(externalCol.StringCopy());
        }
      }
    }
    /// <summary>
    /// Follows the same copy rules as the overload above, reading from the V13 shape of this type.
    /// </summary>
    public void AssignFrom(V13.ComplexLinkingData src, bool makeSaveCopy = false)
    {
      Condition = src.Condition.StringCopy();
      ClassProperties = null;
      if (src.ClassProperties != null)
      {
        ClassProperties = new List<string>();
        foreach (string classProperty in src.ClassProperties)
        {
          ClassProperties.Add(classProperty.StringCopy());
        }
      }
      ExternalColumns = null;
      if (src.ExternalColumns != null)
      {
        ExternalColumns = new List<string>();
        foreach (string externalCol in src.ExternalColumns)
        {
          ExternalColumns.Add(externalCol.StringCopy());
        }
      }
    }
    /// <summary>
    /// Value comparison. Condition must match exactly, and each list must either be null on both
    /// sides or have equal counts with every item of this list found in the other. Order is
    /// ignored, so a list [a, b] equals [b, a].
    /// </summary>
    public bool Compare(ComplexLinkingData second)
    {
      if (second is null)
        return false;

      if (this.Condition != second.Condition)
        return false;

      // compare the content of the list Classproperties.
      if (ClassProperties != null && second.ClassProperties != null)
      {
        if (ClassProperties.Count != second.ClassProperties.Count)
          return false;
        foreach (string prop in ClassProperties)
        {
          if (!second.ClassProperties.Contains(prop))
            return false;
        }
      }
      else if ((ClassProperties == null && second.ClassProperties != null) ||
               (ClassProperties != null && second.ClassProperties == null))
      {
        return false;
      }

      // compare the content of the list ExternalColumns.
      if (ExternalColumns != null && second.ExternalColumns != null)
      {

        if (ExternalColumns.Count != second.ExternalColumns.Count)
          return false;
        foreach (string ext in ExternalColumns)
        {
          if (!second.ExternalColumns.Contains(ext))
            return false;
        }
      }
      else if ((ExternalColumns == null && second.ExternalColumns != null) ||
               (ExternalColumns != null && second.ExternalColumns == null))
      {
        return false;
      }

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

      // Past the null checks both arguments are cast to ComplexLinkingData. Inside this class ==
      // and != bind to this static method, so two nulls compare equal and a single null does not.
      return ((ComplexLinkingData)first).Compare((ComplexLinkingData)second);
    }
    public override bool Equals(object second)
    {
      if (second is null)
        return false;

      return second is ComplexLinkingData ? Compare((ComplexLinkingData)second) : false;
    }
    public static bool operator ==(ComplexLinkingData first, ComplexLinkingData second) => Equals(first, second);
    public static bool operator !=(ComplexLinkingData first, ComplexLinkingData second) => !Equals(first, second);
    /// <summary>
    /// The hash uses only the list sizes, like Compare it ignores list order, so two equal
    /// objects give the same hash.
    /// </summary>
    public override int GetHashCode()
    {
      // Example: Condition null, two class properties and ExternalColumns null give 21 ^ 0 = 21,
      // then 21 * 3 = 63, and 63 ^ 2 = 61.
      int ret = unchecked(7 * 3) ^
        (Condition != null ? Condition.GetHashCode() : 0);

      if (ClassProperties != null)
      {
        ret = unchecked(ret * 3) ^ ClassProperties.Count;
      }
      if (ExternalColumns != null)
      {
        ret = unchecked(ret * 3) ^ ExternalColumns.Count;
      }

      return ret;
    }

    /// <summary>
    /// Contributes no files, leaving the list as it is and returning false.
    /// </summary>
    public bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles)
    {
      return false;
    }
  }
}
