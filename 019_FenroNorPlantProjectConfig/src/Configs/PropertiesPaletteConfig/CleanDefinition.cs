/*
 * Holds the options for stripping undefined classes and properties and empty tabs and groups. They
 * are stored as XML attributes, each written only when it differs from its default. Each instance
 * also carries a Guid that is never serialized, and equality includes that Guid. So an object
 * equals its clones but not a separately built or loaded object with the same flags. MakeSaveCopy
 * snapshots the state through Clone and AssignFrom, and HasChanges later tests the object against
 * that snapshot with the overloaded != operator.
 */
using System;
using System.Xml.Serialization;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using log4net;

namespace FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;

[XmlRoot("CleanDefinition")]
public class CleanDefinition
{
    private static ILog Log => LogHelper.Log();

    /// <summary>
    /// Snapshot taken by MakeSaveCopy. It is null until then, and while it is null HasChanges
    /// reports true because != treats a null side as unequal to a non-null one.
    /// </summary>
    private CleanDefinition _saveCopy;

    private Guid _cleanGuid;

    [XmlAttribute]
    public bool RemoveUndefinedClass { get; set; } = true;

    [XmlAttribute]
    public bool RemoveUndefinedProperty { get; set; } = true;

    public CleanDefinition()
    {
        // Every new instance gets a fresh Guid, including one made by XmlSerializer or by Clone
        // before AssignFrom overwrites it.
        _cleanGuid = Guid.NewGuid();
    }

    [XmlAttribute]
    public bool DoNotShowRemoveDialog { get; set; }

    /// <summary>
    /// XmlSerializer calls ShouldSerialize&lt;Name&gt; methods to decide whether to write each
    /// property; this attribute appears only when true, matching its false default.
    /// </summary>
    public bool ShouldSerializeDoNotShowRemoveDialog()
    {
        return this.DoNotShowRemoveDialog;
    }

    public bool ShouldSerializeRemoveUndefinedClass()
    {
        return !RemoveUndefinedClass;
    }

    public bool ShouldSerializeRemoveUndefinedProperty()
    {
        return !RemoveUndefinedProperty;
    }

    [XmlAttribute]
    public bool RemoveEmptyTab { get; set; }

    public bool ShouldSerializeRemoveEmptyTab()
    {
        return RemoveEmptyTab;
    }

    [XmlAttribute]
    public bool RemoveEmptyGroup { get; set; }

    public bool ShouldSerializeRemoveEmptyGroup()
    {
        return RemoveEmptyGroup;
    }

    /// <summary>
    /// True when at least one option differs from its default, that is, when the object would write
    /// any attribute at all; for a fresh instance every term is false.
    /// </summary>
    public bool ShouldSerialize()
    {
        return (ShouldSerializeRemoveUndefinedClass() ||
                ShouldSerializeRemoveEmptyTab() ||
                ShouldSerializeRemoveEmptyGroup() ||
                ShouldSerializeRemoveUndefinedProperty() ||
                ShouldSerializeDoNotShowRemoveDialog());
    }

    #region Backup, Flags and Validation

    [XmlIgnore]
    public Guid CleanGuid
    {
        get { return _cleanGuid; }
        set { _cleanGuid = value; }
    }

    [XmlIgnore]
    public CleanDefinition SaveCopy
    {
        get { return _saveCopy; }
        set { _saveCopy = value; }
    }


    public bool HasChanges()
    {
        // AreTablesMissing returns false here, so the result is just whether the state differs
        // from SaveCopy.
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

    public CleanDefinition Clone(bool makeSaveCopy = false)
    {
        CleanDefinition clone = new CleanDefinition();
        clone.AssignFrom(this, makeSaveCopy);
        return clone;
    }


    public void AssignFrom(CleanDefinition src, bool makeSaveCopy = false)
    {
        RemoveUndefinedClass = src.RemoveUndefinedClass;
        RemoveEmptyTab = src.RemoveEmptyTab;
        RemoveEmptyGroup = src.RemoveEmptyGroup;
        RemoveUndefinedProperty = src.RemoveUndefinedProperty;
        DoNotShowRemoveDialog = src.DoNotShowRemoveDialog;
        CleanGuid = src.CleanGuid;
    }

    /// <summary>
    /// All six fields, CleanGuid included, must match. Copies made with Clone pass, while
    /// independent instances with identical flags fail.
    /// </summary>
    public bool Compare(CleanDefinition second)
    {
        //check against null - even two null are not equals
        if (second == null)
        {
            return false;
        }

        //compare on value types
        if (RemoveUndefinedClass != second.RemoveUndefinedClass ||
            RemoveEmptyTab != second.RemoveEmptyTab ||
            RemoveEmptyGroup != second.RemoveEmptyGroup ||
            RemoveUndefinedProperty != second.RemoveUndefinedProperty ||
            DoNotShowRemoveDialog != second.DoNotShowRemoveDialog ||
            CleanGuid != second.CleanGuid)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Hides object.Equals(object, object) and is what == and != call. Two nulls are equal and one
    /// null is not; otherwise both arguments are cast to CleanDefinition, so another type throws
    /// InvalidCastException.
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

        return ((CleanDefinition)first).Compare((CleanDefinition)second);
    }


    public override bool Equals(object second)
    {
        //check against null - even two null are not equals
        if (second == null)
        {
            return false;
        }

        //check for a wrong type
        if (!(second is CleanDefinition))
        {
            return false;
        }

        return Compare((CleanDefinition)second);
    }

    public static bool operator ==(CleanDefinition first, CleanDefinition second)
    {
        return Equals(first, second);
    }

    public static bool operator !=(CleanDefinition first, CleanDefinition second)
    {
        return !Equals(first, second);
    }


    public override int GetHashCode()
    {
        int hash = 7;
        // Multiplication binds tighter than XOR, so each step is (3 * hash) ^ field. Starting from
        // 7 with RemoveUndefinedClass true, 21 ^ 1 gives 20. The fields are the ones Compare
        // checks, so equal objects hash alike.
        hash = 3 * hash ^ RemoveUndefinedClass.GetHashCode();
        hash = 3 * hash ^ RemoveEmptyTab.GetHashCode();
        hash = 3 * hash ^ RemoveEmptyGroup.GetHashCode();
        hash = 3 * hash ^ RemoveUndefinedProperty.GetHashCode();
        hash = 3 * hash ^ DoNotShowRemoveDialog.GetHashCode();
        hash = 3 * hash ^ CleanGuid.GetHashCode();
        return hash;
    }
}
