/*
 * Describes one symbols palette category: a name, a list of class names and a Guid serialized as
 * the id attribute. It also has a Parent link to the owning SymbolsPaletteCategories, which is not
 * serialized. Clone and AssignFrom copy the name, the class names and the Guid into a new list.
 * Compare treats two categories as equal when the name, the Guid and the class-name contents
 * match, and the container's Compare and HasChanges rely on this through the overloaded operators.
 */
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig.V1
{
  /// <summary>
  /// Symbols Palette User Category...
  /// </summary>
  [Serializable]
  [XmlRoot("Category")]
  public class SymbolsPaletteCategory
  {
    #region Private Support


    private static ILog Log
    {
      get { return LogHelper.Log(); }
    }


    #endregion Private Support


    #region Construction


    public SymbolsPaletteCategory()
    {
      Name = string.Empty;

      ClassesNames = new List<string>();
    }

    /// <summary>
    /// The name is stored exactly as given, including null.
    /// </summary>
    public SymbolsPaletteCategory(string name)
    {
      Name = name;

      ClassesNames = new List<string>();
    }

    public string Name { get;set; }

    public List<string> ClassesNames { get; set; }

    /// <summary>
    /// Each instance gets a fresh Guid, which AssignFrom or XML deserialization overwrites.
    /// </summary>
    private Guid _categoryGuid = Guid.NewGuid();
    [XmlAttribute("id")]
    public Guid CategoryGuid
    {
      get
      {
        return _categoryGuid;
      }
      set
      {
        _categoryGuid = value;
      }
    }

    /// <summary>
    /// Set by SymbolsPaletteCategories.AddCategory and not copied by AssignFrom.
    /// </summary>
    private SymbolsPaletteCategories _parent;
    [XmlIgnore]
    public SymbolsPaletteCategories Parent
    {
      get { return _parent; }
      set { _parent = value; }
    }

    /// <summary>
    /// This property returns false in every case.
    /// </summary>
    [XmlIgnore]
    public bool HasErrors
    {
      get
      {
        return false;
      }
    }


    #endregion Construction


    #region ISaveCopy


    private SymbolsPaletteCategory _saveCopy;
    [XmlIgnore]
    public SymbolsPaletteCategory SaveCopy
    {
      get { return _saveCopy; }
      set { _saveCopy = value; }
    }

    /// <summary>
    /// The save copy has its own class-name list, so later edits to this category's list do not
    /// reach it.
    /// </summary>
    public void MakeSaveCopy()
    {
      SaveCopy = Clone(true);
    }


    #endregion ISaveCopy


    #region ICopying


    public SymbolsPaletteCategory Clone(bool makeSaveCopy = false)
    {
      var result = new SymbolsPaletteCategory();
      result.AssignFrom(this, makeSaveCopy);
      return result;
    }
    /// <summary>
    /// Builds a fresh class-name list so the copy does not share the source's list. Parent and
    /// SaveCopy are not copied.
    /// </summary>
    public void AssignFrom(SymbolsPaletteCategory src, bool makeSaveCopy = false)
    {
      Name = src.Name.StringCopy();

      this.ClassesNames = new List<string>();

      if ( src.ClassesNames != null )
      {
        foreach (string item in src.ClassesNames)
        {
          ClassesNames.Add(item.StringCopy());
        }
      }

      CategoryGuid = src.CategoryGuid;
    }
  
    public override string ToString()
    {
      return $"SymbolsPaletteCategory <{Name}>, {CategoryGuid}";
    }


    #endregion Copying
    #region IComparably...
    /// <summary>
    /// Class names are compared by count and membership, so order does not matter. Example: [A, B]
    /// and [B, A] are equal, and so are [A, A, B] and [A, B, B], because both hold three names and
    /// each name of the second appears in the first.
    /// </summary>
    public bool Compare(SymbolsPaletteCategory second)
    {
        if (second == null) return false;

        if (Name != second.Name ||
        CategoryGuid != second.CategoryGuid)
        {
        return false;
        }

        if (ClassesNames.Count != second.ClassesNames.Count)
        {
        return false;
        }

        foreach (string item in second.ClassesNames)
        {
            if (!ClassesNames.Contains(item))
            {
            return false;
            }
        }

        return true;
    }
    /// <summary>
    /// Arguments are cast directly, so a non-null argument of another type throws
    /// InvalidCastException.
    /// </summary>
    public static bool Equals(object first, object second)
    {
        // If both are null, or both are same instance, return true.
        if (first == null && second == null) return true;
        if (first == null) return false;
        if (second == null) return false;

        return ((SymbolsPaletteCategory)first).Compare((SymbolsPaletteCategory)second);
    }

    public override bool Equals(object second)
    {
        //Cast to compare object and check for type mismatch as well
        if (second == null) return false;

        // Is not compatible so return early!...
        if (second is not SymbolsPaletteCategory) return false;

        //Since we know its the same type, directly cast to compare object
        return Compare((SymbolsPaletteCategory)second);
    }
    /// <summary>
    /// Gives value equality through Compare, and null == null is true.
    /// </summary>
    public static bool operator ==(SymbolsPaletteCategory first, SymbolsPaletteCategory second)
    {
        return Equals(first, second);
    }
    public static bool operator !=(SymbolsPaletteCategory first, SymbolsPaletteCategory second)
    {
        return !Equals(first, second);
    }

    /// <summary>
    /// Serves as a hash function for this table.
    /// </summary>
    /// <returns>A hash code for the current <see cref="Object" />.</returns>
    public override int GetHashCode()
    {
      // Starts at 7, then multiplies by 3 and XORs in the name, each class name in list order, and
      // finally the Guid. Null strings contribute 0.
      int result = 7;

      result = (result * 3) ^ (Name != null ? Name.GetHashCode() : 0);

      if (ClassesNames != null)
      {
        foreach (string item in ClassesNames)
        {
          result = (result * 3) ^ (item != null ? item.GetHashCode() : 0);
        }
      }

      result = result * 3 ^ CategoryGuid.GetHashCode();

      return result;
    }
    #endregion IComparably...
  }
}
