/*
 * Holds one column's view settings (name, filter text, sort order and sort index) in
 * XML-serializable form, with value equality over those four settings. Clone and AssignFrom copy
 * the settings between instances, and SaveCopy can keep a copy to compare against later.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using FenroNor.PlantToolLogger;
using log4net;

using FenroNor.PlantToolsCommon;

namespace FenroNor.ElriTor
{
  public class ColumnInfo
  {
    private static ILog Log { get { return LogHelper.Log(); } }

    [XmlElement(ElementName = "ColumnName")]
    public string ColumnName { get; set; }
    /// <summary>
    /// XmlSerializer calls these ShouldSerialize methods by name, so a blank name or filter and a
    /// None sort order are left out of the XML.
    /// </summary>
    public bool ShouldSerializeColumnName()
    {
      return !string.IsNullOrWhiteSpace(ColumnName);
    }

    [XmlElement(ElementName = "Filter")]
    public string Filter { get; set; }
    public bool ShouldSerializeFilter()
    {
      return !string.IsNullOrWhiteSpace(Filter);
    }

    [XmlElement(ElementName = "SortOrder")]
    public SortOrderType SortOrder { get; set; }
    public bool ShouldSerializeSortOrder()
    {
      return SortOrder != SortOrderType.None;
    }

    /// <summary>
    /// -1 marks a column with no sort position, and ShouldSerializeSortIndex omits any value below
    /// 0.
    /// </summary>
    [XmlElement(ElementName = "SortIndex")]
    public int SortIndex { get; set; } = -1;
    public bool ShouldSerializeSortIndex()
    {
      return SortIndex > -1;
    }

    public ColumnInfo SaveCopy { get; set; }

    public bool IsValid()
    {
      try
      {
        return true;
      }
      catch (ValidationException)
      {
        return false;
      }
    }

    /// <summary>
    /// Stores a clone of the current settings; AssignFrom does not copy SaveCopy, so the clone has
    /// none and copies do not nest.
    /// </summary>
    public void MakeSaveCopy()
    {
      SaveCopy = Clone(true);
    }

    public ColumnInfo Clone(bool makeSaveCopy = false)
    {
      var ci = new ColumnInfo();
      ci.AssignFrom(this, makeSaveCopy);
      return ci;
    }

    public void AssignFrom(ColumnInfo src, bool makeSaveCopy = false)
    {
      ColumnName = src.ColumnName.StringCopy();
      Filter = src.Filter.StringCopy();
      SortOrder = src.SortOrder;
      SortIndex = src.SortIndex;
    }

    public override string ToString()
    {
      return base.ToString() + " <" + ColumnName + "> (V1)>";
    }

    public bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles)
    {
      return false;
    }
   
    public bool Compare(ColumnInfo second)
    {
      if ((object)second == null)
        return false;
 
      if (ColumnName != second.ColumnName ||
          Filter != second.Filter ||
          SortOrder != second.SortOrder ||
          SortIndex != second.SortIndex) {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Two nulls count as equal and one null as unequal. Otherwise both arguments are cast to
    /// ColumnInfo, so any other type throws InvalidCastException. The == and != operators route
    /// through here.
    /// </summary>
    public static bool Equals(object first, object second)
    {
      if (first == null && second == null)
        return true;
      if (first == null)
        return false;
      if (second == null)
        return false;
      return ((ColumnInfo)first).Compare((ColumnInfo)second);
    }

    public override bool Equals(object second)
    {
      if (second == null)
        return false;

      return second is ColumnInfo && Compare((ColumnInfo)second);
    }

    public static bool operator ==(ColumnInfo first, ColumnInfo second)
    {
      return Equals(first, second);
    }

    public static bool operator !=(ColumnInfo first, ColumnInfo second)
    {
      return !Equals(first, second);
    }

    /// <summary>
    /// Hashes the same four fields that Compare checks, folding each in with multiply-by-3 and XOR,
    /// so instances that compare equal hash equal; a null name or filter contributes 0.
    /// </summary>
    public override int GetHashCode()
    {
      return unchecked(((((((unchecked((7 * 3)) ^ (ColumnName != null ? ColumnName.GetHashCode() : 0)) * 3) ^
                         (Filter != null ? Filter.GetHashCode() : 0)) * 3) ^
                       (SortOrder.GetHashCode())) * 3) ^ (SortIndex.GetHashCode()));
    }
  }
}
