using FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig.V2;
using FenroNor.PlantToolsCommon;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig.V2
{
  /// <summary>
  /// One tab of the palette, holding property groups and an optional ordering of group names.
  /// </summary>
  [XmlRootAttribute("TabDefinition")]
  public class TabDefinition
  {
    TabDefinition _saveCopy;

    private static log4net.ILog Log
    {
      get => FenroNor.PlantToolLogger.LogHelper.Log();
    }

    /// <summary>
    /// Groups starts out empty rather than null, but GroupsOrder starts out null; Compare treats
    /// null and empty as different.
    /// </summary>
    public TabDefinition()
    {      
      Groups = new List<GroupDefinition>();
    }


    public string Name { get; set; }

    /// <summary>
    /// Nullable so a tab can leave the status unset; the xml ignored IsDisabled is kept separate
    /// from it.
    /// </summary>
    public bool? DisabledStatus { get; set; }

    [XmlArray("Groups")]
    [XmlArrayItem("GroupDefinition", typeof(GroupDefinition))]
    public List<GroupDefinition> Groups { get; set; }
    [XmlArray("GroupsOrder")]
    public List<string> GroupsOrder { get; set; }

    [XmlIgnore]
    public bool IsDisabled { get; set; }
    [XmlIgnore]
    public bool IsInherited { get; set; }

    /// <summary>
    /// Finds the group by name.
    /// </summary>
    /// <param name="groupName">Name of the group.</param>
    /// <returns></returns>
    public GroupDefinition FindGroupByName(string groupName)
    {

      // Returns the first group whose name matches exactly, or null when nothing matches or Groups
      // is null.
      if (this.Groups == null)
        return null;
      foreach (var groupDefinition in this.Groups)
      {
        if (groupDefinition.Name == groupName)
          return groupDefinition;
      }
      return null;
    }

    /// <summary>
    /// True for a tab with no groups or no properties as well, so an empty tab counts as acad only.
    /// </summary>
    public bool HasOnlyAcadProperties()
    {
      if (Groups != null)
      {
        foreach(var group in Groups)
        {
          if(group.Properties != null)
          {
            foreach(var prop in group.Properties)
            {
              if(!(prop is AcadProperty))
                return false;
            }
          }
        }
      }
      return true;
    }
    #region Getter/Setter
    [XmlIgnore]
    public TabDefinition SaveCopy
    {
      get => _saveCopy;
      set => _saveCopy = value;
    }
    #endregion

    #region Clone, save and validation
    /// <summary>
    /// Determines whether this instance has changes since last save.
    /// </summary>
    /// <returns></returns>
    public bool HasChanges()
    {
      // Uses the overloaded operator, so this is a value comparison through Compare and not a
      // reference check.
      var hasChanges = this != this.SaveCopy;
      if (!hasChanges)
      {
        return AreTablesMissing();
      }
      return hasChanges;
    }

    /// <summary>
    /// Checks if tables within the properies have been missing on detecting changes.
    /// </summary>
    /// <returns></returns>
    public bool AreTablesMissing()
    {
      return false;
    }

    /// <summary>
    /// Whether the instance contains invalid inputs.
    /// </summary>
    /// <returns>True if any results are invalid.</returns>
    public bool HasErrors()
    {
      return false;
    }

    /// <summary>
    /// Stores a clone of the current state as save copy.
    /// </summary>
    public void MakeSaveCopy()
    {
      SaveCopy = Clone(true);
    }

    /// <summary>
    /// Whether the instance contains valid inputs whereby conflicts are not resulting in errors but warnings.
    /// Consider objects that cannot be modified even if marked as 'ErrorConflict' -> ensure that checking for error conflict does not result in an error!
    /// Example: ResultPropertyTypeC010, which cannot be removed but renamed.
    /// </summary>
    /// <returns>True if any results are invalid.</returns>
    public bool IsValid()
    {
      return true; // no errorss can occur
    }

    /// <summary>
    /// Clone this instance. Attention: This is a fast way to clone current object. 
    /// It does not consider inheritance references that should be updated when you use the CloneAS option!
    /// </summary>
    /// <param name="makeSaveCopy">if set to <c>true</c> [make save copy].</param>
    /// <returns>Deep clone of this instance.</returns>
    public TabDefinition Clone(bool makeSaveCopy = false)
    {

      var copy = new TabDefinition();
      copy.AssignFrom(this, makeSaveCopy);
      return copy;
    }
    /// <summary>
    /// makeSaveCopy is not passed down; groups are always cloned with false. Null group entries are
    /// kept as null.
    /// </summary>
    public void AssignFrom(TabDefinition src, bool makeSaveCopy = false)
    {
      // Copy strings for clone
      this.Name = src.Name.StringCopy();
      this.DisabledStatus = src.DisabledStatus;
      // A null source list is not copied, so this keeps whatever list it already had instead of
      // becoming null.
      if (src.Groups != null)
      {
        this.Groups = new List<GroupDefinition>();
        foreach (var group in src.Groups)
        {
          this.Groups.Add(group?.Clone(false));
        }
      }
      if (src.GroupsOrder != null)
      {
        this.GroupsOrder = new List<string>();
        foreach (var group in src.GroupsOrder)
        {
          // A null entry in GroupsOrder makes the StringCopy call fail unless that extension
          // accepts null.
          this.GroupsOrder.Add(group.StringCopy());
        }
      }
    }
    /// <summary>
    /// Clone to assigned Property /type as used by xml reader and used for inheritance switching /handling
    /// </summary>
    /// <returns></returns>
    /// <param name="makeSaveCopy">if set to <c>true</c> [make save copy].</param>
    public FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig.TabDefinition CloneAs(bool makeSaveCopy = false)
    {
      var copy = new FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig.TabDefinition();
      this.AssignAs(copy, makeSaveCopy);
      return copy;
    }
    /// <summary>
    /// Same copy rules as AssignFrom, but it converts each group to the older format through
    /// CloneAs.
    /// </summary>
    public void AssignAs(FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig.TabDefinition clone, bool makeSaveCopy = false)
    {
            // Copy strings for clone
            clone.Name = this.Name.StringCopy();
      clone.DisabledStatus = this.DisabledStatus;
      if (this.Groups != null)
      {
        clone.Groups = new List<FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig.GroupDefinition>();
        foreach (var group in this.Groups)
        {
          clone.Groups.Add(group?.CloneAs(false));
        }
      }

      if (this.GroupsOrder != null)
      {
        clone.GroupsOrder = new List<string>();
        foreach (var group in this.GroupsOrder)
        {
          clone.GroupsOrder.Add(group.StringCopy());
        }
      }
    }
        
    #endregion        
    /// <summary>
    /// Groups are matched by name and not by position, so reordering alone is no change; a null
    /// group name in this list throws.
    /// </summary>
    public bool Compare(TabDefinition second)
    {
      if ((object)second == null)
      {
        return false;
      }

      if (this.Name != second.Name
        || this.DisabledStatus != second.DisabledStatus)
      {
        return false;
      }

      if (this.Groups != null && second.Groups != null)
      {
        if (this.Groups.Count != second.Groups.Count)
          return false;

        foreach (GroupDefinition baseGroupDefinition in this.Groups)
        {
          GroupDefinition mergerPropertyDefinition = second.Groups.FirstOrDefault(o => o.Name.Equals(baseGroupDefinition.Name));
          // The group overloaded != decides whether two groups with the same name are equal.
          if (mergerPropertyDefinition == null || baseGroupDefinition != mergerPropertyDefinition)
          {
            return false;
          }
        }
      }
      else if ((this.Groups == null && second.Groups != null)
        || (this.Groups != null && second.Groups == null)
        )
      {
        return false;
      }


      // GroupsOrder is compared entry by entry, so ["A","B"] and ["B","A"] differ.
      if (this.GroupsOrder != null && second.GroupsOrder != null)
      {
        if (this.GroupsOrder.Count != second.GroupsOrder.Count)
          return false;

        for (int i = 0; i < this.GroupsOrder.Count; i++)
        {
          if (this.GroupsOrder[i] != second.GroupsOrder[i])
          {
            return false;
          }
        }
      }
      else if ((this.GroupsOrder == null && second.GroupsOrder != null)
          || (this.GroupsOrder != null && second.GroupsOrder == null)
          )
      {
        return false;
      }

      return true;
    }
    /// <summary>
    /// Hides object.Equals; both arguments must be TabDefinition, or the casts throw.
    /// </summary>
    public static bool Equals(Object first, Object second)
    {
      if(first == null && second == null)
      {
        return true;
      }
      if(first == null)
      {
        return false;
      }
      if (second == null)
      {
        return false;
      }
      return ((TabDefinition)first).Compare((TabDefinition)second);
    }

    public override bool Equals(Object second)
    {
      if (second == null)
      {
        return false;
      }
      if (second is TabDefinition secondDef)
      {
        return Compare(secondDef);
      }
      return false;
    }

    /// <summary>
    /// Casting to object sends the call to the static Equals above, so the operator does not call
    /// itself again.
    /// </summary>
    public static bool operator == (TabDefinition first, TabDefinition second)
    {
      return Equals((object)first, (object)second);
    }

    public static bool operator != (TabDefinition first, TabDefinition second)
    {
      return !Equals((object)first, (object)second);
    }

    /// <summary>
    /// This hash depends on the order of groups, while Compare does not, so equal
    /// tabs can hash differently.
    /// </summary>
    public override int GetHashCode()
    {
      int hash = 7;
      hash = hash * 3 ^ (Name != null ? Name.GetHashCode() : 0);
      hash = hash * 3 ^ (DisabledStatus != null ? DisabledStatus.GetHashCode() : 0);
      if (Groups != null)
      {
        foreach (var group in Groups)
        {
          hash = hash * 3 ^ (group != null ? group.GetHashCode() : 0);
        }
      }
      if (GroupsOrder != null)
      {
        foreach (var order in GroupsOrder)
        {
          hash = hash * 3 ^ (order != null ? order.GetHashCode() : 0);
        }
      }
      return hash;
    }
  }
}
