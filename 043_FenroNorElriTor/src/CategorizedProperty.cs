/*
 * Describes one property, with its name, display name, owning category, column name, data type and
 * read-only and pick-list settings, plus helpers that prefix names with the category. It holds no
 * value itself.
 */
using System;

namespace FenroNor.ElriTor
{
  public class CategorizedProperty
  {
    public string ContentType { get; set; } = "PnPStringType";

    public Type DataType { get; } = typeof(string);

    public CategorizedProperty(
      string name,
      string displayName,
      string category,
      string columnName,
      bool readOnly,
      Type dataType = null)
    {
      Name = name;
      DisplayName = displayName;
      Category = category;
      ColumnName = columnName;
      ReadOnly = readOnly;
      // A null dataType falls back to string, so DataType is never null after construction.
      DataType = dataType ?? typeof(string);
    }

    public string Name { get; }
    public string DisplayName { get; }
    public string Category { get; }
    public string ColumnName { get; }
    public bool ReadOnly { get; set; }
    public ReadOnlyReason ReadOnlyReason { get; set; }
    public string PickListName { get; set; }
    public string PickListType { get; set; }
    public bool IsPickList
    {
      get
      {
        // A property counts as a pick list only when ContentType is "PnPPickListType", compared
        // ignoring case; the default "PnPStringType" does not count.
        return String.Equals(ContentType, "PnPPickListType", StringComparison.OrdinalIgnoreCase);
      }
    }

    public string Description { get; set; }

    public string QualifiedName
    {
      get
      {
        // With category "Pipe" and name "Size" this yields "Pipe_Size"; a null or empty category
        // leaves the bare name.
        if (String.IsNullOrEmpty(Category))
          return Name;
        
        return Category + "_" + Name;
      }
    }
    public string QualifiedDisplayName
    {
      get
      {
        if (String.IsNullOrEmpty(Category))
          return DisplayName;
        
        return Category + "_" + DisplayName;
      }
    }

    public override string ToString()
    {
      return String.Format("{0}, <{1}>, <{2}>, <{3}>, <{4}>, <{5}>, <{6}>, <{7}>, <{8}>",
                     base.ToString(),
                     QualifiedName,
                     QualifiedDisplayName,
                     Name,
                     Category,
                     DisplayName,
                     ColumnName,
                     ReadOnly,
                     Description);
    }
  }
}
