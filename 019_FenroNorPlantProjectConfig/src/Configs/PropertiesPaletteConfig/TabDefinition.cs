/*
 * Describes one tab of the properties palette: its name, a three-state disabled flag stored as an
 * integer attribute, its groups and the order of group names. Groups and IgnoreGroups start as
 * empty lists, and each tab gets a Guid that is not serialized. Compare needs matching Guids,
 * which Clone preserves. MakeSaveCopy deep-copies the tab through Clone and AssignFrom, and
 * HasChanges tests against that snapshot. IsDisabled, IsInherited and IgnoreGroups take no part in
 * equality or hashing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using log4net;

namespace FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;

[XmlRoot("TabDefinition")]
public class TabDefinition
{
    private static ILog Log => LogHelper.Log();

    private TabDefinition _saveCopy;


    private Guid _tabGuid;

    public TabDefinition()
    {
        Groups = new List<GroupDefinition>();
        IgnoreGroups = new List<GroupDefinition>();
        // GroupsOrder is not created here and stays null until it is set or loaded.
        _tabGuid = Guid.NewGuid();
    }

    [XmlAttribute]
    public string Name { get; set; }

    [XmlIgnore]
    public bool? DisabledStatus { get; set; } //Remove = null, None = false, Disable = true

    [XmlAttribute("DisabledStatus")]
    public int DisabledStatusValue
    {
        get
        {
            // Writes the nullable flag as a number: null gives DisablingFlag.Remove, true gives
            // Disable and false gives None.
            int returnValue = (int)DisablingFlag.None;
            if (DisabledStatus == null)
            {
                returnValue = (int)DisablingFlag.Remove;
            }
            else if (DisabledStatus == true)
            {
                returnValue = (int)DisablingFlag.Disable;
            }
            return returnValue;
        }
        set
        {
            // Any number that is neither None nor Disable, including Remove or an unknown value,
            // loads as null, the Remove state.
            if (value == (int)DisablingFlag.None)
            {
                DisabledStatus = false;
            }
            else if (value == (int)DisablingFlag.Disable)
            {
                DisabledStatus = true;
            }
            else
            {
                DisabledStatus = null;
            }
        }
    }

    [XmlArray("Groups")]
    [XmlArrayItem("GroupDefinition")]
    public List<GroupDefinition> Groups { get; set; }

    [XmlArray("GroupsOrder")]
    public List<string> GroupsOrder { get; set; }

    /// <summary>
    /// Runtime-only list that is never written to XML, though AssignFrom copies it.
    /// </summary>
    [XmlIgnore]
    public List<GroupDefinition> IgnoreGroups { get; set; }

    #region move tabs runtime constants

    [XmlIgnore]
    public bool IsDisabled { get; set; }

    [XmlIgnore]
    public bool IsInherited { get; set; }

    #endregion

    /// <summary>
    /// returns default GroupDefinition with given groupName if group exists
    /// </summary>
    public GroupDefinition FindGroupByName(string groupName)
    {
        if (Groups == null)
        {
            return null;
        }

        // Exact, case-sensitive name match. The first group wins if names repeat, and null is
        // returned when none matches.
        return Groups.FirstOrDefault(o => o.Name == groupName);
    }

    public bool HasOnlyAcadProperties()
    {
        // A tab without groups, or whose groups hold no properties, also counts as having only
        // AcadProperty entries.
        if (Groups != null)
        {
            foreach (GroupDefinition gd in Groups)
            {
                if (gd.Properties != null)
                {
                    foreach (Property p in gd.Properties)
                    {
                        if (!(p is AcadProperty))
                        {
                            return false;
                        }
                    }
                }
            }
        }

        return true;
    }

    #region Backup, Flags and Validation

    [XmlIgnore]
    public Guid TabGuid
    {
        get { return _tabGuid; }
        set { _tabGuid = value; }
    }

    [XmlIgnore]
    public TabDefinition SaveCopy
    {
        get { return _saveCopy; }
        set { _saveCopy = value; }
    }


    public bool HasChanges()
    {
        // AreTablesMissing returns false, so this reports only a difference from SaveCopy. Before
        // MakeSaveCopy runs, SaveCopy is null and != makes the result true.
        bool changed = this != SaveCopy;
        if (!changed)
        {
            return AreTablesMissing();
        }
        return changed;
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
    #endregion



    public TabDefinition Clone(bool makeSaveCopy = false)
    {
        TabDefinition clone = new TabDefinition();
        clone.AssignFrom(this, makeSaveCopy);
        return clone;
    }


    public void AssignFrom(TabDefinition src, bool makeSaveCopy = false)
    {
        Name = src.Name.StringCopy();
        DisabledStatus = src.DisabledStatus;
        // TabGuid is copied so the clone compares equal to its source; IsDisabled and IsInherited
        // are not copied and start false.
        TabGuid = src.TabGuid;

        // A null list on the source leaves this instance's list as it was rather than clearing it.
        // Each group is cloned, so the copy shares no GroupDefinition with the source, and a null
        // entry stays null.
        if (src.Groups != null)
        {
            Groups = new List<GroupDefinition>();
            foreach (var g in src.Groups)
            {
                Groups.Add(g?.Clone());
            }
        }

        if (src.GroupsOrder != null)
        {
            GroupsOrder = new List<string>();
            foreach (var s in src.GroupsOrder)
            {
                GroupsOrder.Add(s.StringCopy());
            }
        }

        if (src.IgnoreGroups != null)
        {
            IgnoreGroups = new List<GroupDefinition>();
            foreach (var g in src.IgnoreGroups)
            {
                IgnoreGroups.Add(g?.Clone());
            }
        }
    }

    /// <summary>
    /// GroupsOrder is compared entry by entry, so reordered lists differ.
    /// </summary>
    public bool Compare(TabDefinition second)
    {
        //check against null - even two null are not equals
        if (second == null)
        {
            return false;
        }

        if (Name != second.Name)
        {
            return false;
        }

        if (DisabledStatus != second.DisabledStatus)
        {
            return false;
        }

        if (TabGuid != second.TabGuid)
        {
            return false;
        }

        //compare containing objects
        if (Groups != null && second.Groups != null)
        {
            if (Groups.Count != second.Groups.Count)
            {
                return false;
            }

            // Groups are paired by GroupGuid, not by position, and each pair must be equal under
            // the GroupDefinition == operator. Together with the equal counts, this lets reordered
            // group lists still match.
            foreach (var baseGroupDefinition in Groups)
            {
                var groupDefinition =
                    second.Groups.FirstOrDefault(o => o.GroupGuid.Equals(baseGroupDefinition.GroupGuid));
                if (groupDefinition == null || baseGroupDefinition != groupDefinition)
                {
                    return false;
                }
            }
        }
        else if ((Groups == null && second.Groups != null) ||
                 (Groups != null && second.Groups == null))
        {
            return false;
        }

        if (GroupsOrder != null && second.GroupsOrder != null)
        {
            if (GroupsOrder.Count != second.GroupsOrder.Count)
            {
                return false;
            }

            for (int i = 0; i < GroupsOrder.Count; i++)
            {
                if (GroupsOrder[i] != second.GroupsOrder[i])
                {
                    return false;
                }
            }
        }
        else if ((GroupsOrder == null && second.GroupsOrder != null) ||
                 (GroupsOrder != null && second.GroupsOrder == null))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Hides object.Equals(object, object) and backs == and !=. Two nulls are equal and one null is
    /// not; other arguments are cast to TabDefinition, so another type throws InvalidCastException.
    /// </summary>
    public static bool Equals(object first, object second)
    {
        //both null -> equals
        if (first == null && second == null)
        {
            return true;
        }

        //first null && second not -> not equals
        if (first == null)
        {
            return false;
        }


        //second null && first not -> not equals
        if (second == null)
        {
            return false;
        }

        return ((TabDefinition)first).Compare((TabDefinition)second);
    }


    public override bool Equals(object second)
    {
        //check against null - even two null are not equals
        if (second == null)
        {
            return false;
        }

        //check for a wrong type
        if (!(second is TabDefinition))
        {
            return false;
        }

        return Compare((TabDefinition)second);
    }

    public static bool operator ==(TabDefinition first, TabDefinition second)
    {
        return Equals(first, second);
    }

    public static bool operator !=(TabDefinition first, TabDefinition second)
    {
        return !Equals(first, second);
    }


    /// <summary>
    /// The hash walks Groups in order, while Compare ignores their order. Two tabs that are
    /// equal can therefore hash differently, so do not use them as dictionary keys.
    /// </summary>
    public override int GetHashCode()
    {
        int hash = 7;

        hash = 3 * hash ^ (Name != null ? Name.GetHashCode() : 0);
        // A null bool? hashes to 0, the same as false, so the Remove and None states contribute
        // the same value here.
        hash = 3 * hash ^ (DisabledStatus.GetHashCode());
        hash = 3 * hash ^ (TabGuid.GetHashCode());

        if (Groups != null)
        {
            foreach (var item in Groups)
            {
                hash = 3 * hash ^ (item != null ? item.GetHashCode() : 0);
            }
        }

        if (GroupsOrder != null)
        {
            foreach (var item in GroupsOrder)
            {
                hash = 3 * hash ^ (item != null ? item.GetHashCode() : 0);
            }
        }

        return hash;
    }
}
