/*
 * Stores the link-update options as XML attributes: whether update loops are allowed, the loop
 * limit (default 10), saving the drawing first, and suppressing the dialog at the limit.
 * MakeSaveCopy stores a clone in SaveCopy, and HasChanges compares the current values with it
 * through overloaded == and != operators that compare all four values. Either a PLSettings or a
 * PLSharedSettings parent can be linked; neither link is written to XML.
 */
using System;
using System.Collections.Generic;
using Autodesk.ProcessPower.ProjectManager;
using log4net;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolsCommon;
using DevExpress.XtraEditors;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.PLSettings.BaseData;

#pragma warning disable 1591
#pragma warning disable 1587

/// <summary>
/// The attribute names, not the property names, are stored, so a property can be renamed without
/// breaking files but an attribute name cannot.
/// </summary>
[XmlRoot("LinkUpdate")]
public class PLSettingsLinkUpdate
{
    private PLSettingsLinkUpdate? _saveCopy;

    /// <summary>
    /// Gets the log.
    /// </summary>
    /// <value>The log.</value>
    static ILog Log => LogHelper.Log();

    #region local access

    [XmlAttribute("allowUpdateLoops")]
    public bool AllowUpdateLoops { get; set; } = true;

    /// <summary>
    /// Any int is accepted, including zero or negatives; this class does no range check.
    /// </summary>
    [XmlAttribute("maximumNumberOfLoops")]
    public int MaximumNumberOfLoops { get; set; } = 10;

    #endregion

    #region constructor

    /// <summary>
    /// Used by Clone, so clones and snapshots have no parent link.
    /// </summary>
    public PLSettingsLinkUpdate()
    {
    }

    public PLSettingsLinkUpdate(PLSettings plSettings)
        : this()
    {
        PLSettings = plSettings;
    }

    public PLSettingsLinkUpdate(PLSharedSettings plSharedSettings)
        : this()
    {
        PLSharedSettings = plSharedSettings;
    }

    #endregion

    #region parent link

    [XmlIgnore]
    public PLSettings? PLSettings { get; set; } = null;

    [XmlIgnore]
    public PLSharedSettings? PLSharedSettings { get; set; } = null;

    #endregion

    /// <summary>
    /// Default false; the attribute name differs from the property spelling, and the attribute name
    /// is what the file keeps.
    /// </summary>
    [XmlAttribute("saveDrawingBeforeUpdateLinks")]
    public bool SaveDrawingBeforeUpdatelink { get; set; }

    [XmlAttribute("noDialogWhenLoopLimitReached")]
    public bool NoDialogWhenLoopLimitReached { get; set; }

    [XmlIgnore]
    public PLSettingsLinkUpdate? SaveCopy
    {
        get => _saveCopy;
        set => _saveCopy = value;
    }
    #region has changes

    /// <summary>
    /// Without a snapshot, != against null is true, so this reports a change.
    /// </summary>
    public bool HasChanges()
    {
        var ret = this != SaveCopy;

        if (!ret)
            return AreTablesMissing();

        return ret;
    }

    #endregion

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

    #region Clone
    public PLSettingsLinkUpdate Clone(bool makeSaveCopy = false)
    {
        var ret = new PLSettingsLinkUpdate();
        ret.AssignFrom(this, makeSaveCopy);
        return ret;
    }

    /// <summary>
    /// makeSaveCopy has no effect here; an exception is logged and not rethrown, which leaves
    /// earlier fields already copied.
    /// </summary>
    public void AssignFrom(PLSettingsLinkUpdate src, bool makeSaveCopy = false)
    {
        try
        {
            AllowUpdateLoops = src.AllowUpdateLoops;
            MaximumNumberOfLoops = src.MaximumNumberOfLoops;
            SaveDrawingBeforeUpdatelink = src.SaveDrawingBeforeUpdatelink;
            NoDialogWhenLoopLimitReached = src.NoDialogWhenLoopLimitReached;
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message, ex);
        }
    }

    #endregion

    #region apply changes

    /// <summary>
    /// prjDbChanges is ORed with false and stays as passed; prj, isLastPrj and valueSave are not
    /// read.
    /// </summary>
    public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges,
        Dictionary<string, object?>? valueSave)
    {
        var ret = HasChanges();

        var prjDbChanges1 = false;

        prjDbChanges |= prjDbChanges1;

        return ret;
    }

    #endregion

    #region Compare

    /// <summary>
    /// All four values must match; parent links and SaveCopy are not compared.
    /// </summary>
    public bool Compare(PLSettingsLinkUpdate? second)
    {
        if (second == null)
        {
            return false;
        }

        {
            if ((AllowUpdateLoops != second.AllowUpdateLoops)
                || (MaximumNumberOfLoops != second.MaximumNumberOfLoops)
                || (SaveDrawingBeforeUpdatelink != second.SaveDrawingBeforeUpdatelink)
                || (NoDialogWhenLoopLimitReached != second.NoDialogWhenLoopLimitReached))
                return false;
        }

        return true;
    }

    /// <summary>
    /// Within this class this hides object.Equals(object, object), so the operators route here:
    /// both null is equal and one null is not.
    /// </summary>
    public static bool Equals(object? first, object? second)
    {
        if (first == null && second == null)
            return true;

        if (first == null)
            return false;

        if (second == null)
            return false;

        return ((PLSettingsLinkUpdate)first).Compare((PLSettingsLinkUpdate?)second);
    }

    public override bool Equals(object? second)
    {
        if (second == null)
        {
            return false;
        }

        var v = second as PLSettingsLinkUpdate;

        return v != null && Compare(v);
    }

    public static bool operator ==(PLSettingsLinkUpdate? first, PLSettingsLinkUpdate? second)
    {
        return Equals(first, second);
    }

    public static bool operator !=(PLSettingsLinkUpdate? first, PLSettingsLinkUpdate? second)
    {
        return !Equals(first, second);
    }

    /// <summary>
    /// With the defaults (true, 10, false, false): 21^1=20, 60^10=54, 162^0=162, 486^0=486.
    /// </summary>
    public override int GetHashCode()
    {
        int hash = 7;
        hash = hash * 3 ^ AllowUpdateLoops.GetHashCode();
        hash = hash * 3 ^ MaximumNumberOfLoops.GetHashCode();
        hash = hash * 3 ^ SaveDrawingBeforeUpdatelink.GetHashCode();
        hash = hash * 3 ^ NoDialogWhenLoopLimitReached.GetHashCode();
        return hash;
    }

    #endregion
    /// <summary>
    /// This version number and GUID identify this settings block and are not read by code in this
    /// class.
    /// </summary>
    public static readonly int _settingsVersion = 1;
    public static readonly Guid SettingsId = new Guid("574aa615-b80a-42e1-9857-7576bb44f9fd");
}
