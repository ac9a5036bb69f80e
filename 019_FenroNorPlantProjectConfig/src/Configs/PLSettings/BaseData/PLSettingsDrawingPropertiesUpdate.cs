/*
 * Stores two drawing-update flags, both true by default, as XML attributes, and tracks edits
 * against a snapshot. MakeSaveCopy stores a clone in SaveCopy, and HasChanges compares the current
 * values with it through the overloaded == and != operators, which compare by value. The object
 * can be linked to either a PLSettings or a PLSharedSettings parent; neither link is serialized.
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
/// The attribute names below are what the file stores, so they must stay stable for existing files
/// to load.
/// </summary>
[XmlRoot("DrawingPropertiesUpdate")]
public class PLSettingsDrawingPropertiesUpdate
{
    private PLSettingsDrawingPropertiesUpdate? _saveCopy;

    /// <summary>
    /// Gets the log.
    /// </summary>
    /// <value>The log.</value>
    static ILog Log => LogHelper.Log();

    #region local access

    [XmlAttribute("closeLoadedDwg")]
    public bool CloseLoadedDwg { get; set; }=true;

    [XmlAttribute("zoomLoadedDwg")]
    public bool ZoomLoadedDwg { get; set; }=true;
    #endregion

    #region constructor

    /// <summary>
    /// Used by Clone, so clones and snapshots have no parent link.
    /// </summary>
    public PLSettingsDrawingPropertiesUpdate()
    {
    }

    public PLSettingsDrawingPropertiesUpdate(PLSettings plSettings)
        : this()
    {
        PLSettings = plSettings;
    }

    public PLSettingsDrawingPropertiesUpdate(PLSharedSettings plSharedSettings)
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
    
    [XmlIgnore]
    public PLSettingsDrawingPropertiesUpdate? SaveCopy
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
    public PLSettingsDrawingPropertiesUpdate Clone(bool makeSaveCopy = false)
    {
        var ret = new PLSettingsDrawingPropertiesUpdate();
        ret.AssignFrom(this, makeSaveCopy);
        return ret;
    }

    /// <summary>
    /// makeSaveCopy has no effect here. An exception is logged and not rethrown.
    /// </summary>
    public void AssignFrom(PLSettingsDrawingPropertiesUpdate src, bool makeSaveCopy = false)
    {
        try
        {
            CloseLoadedDwg = src.CloseLoadedDwg;
            ZoomLoadedDwg = src.ZoomLoadedDwg;

        }
        catch (Exception ex)
        {
            Log.Error(ex.Message, ex);
        }
    }

    #endregion

    #region apply changes

    /// <summary>
    /// prjDbChanges is ORed with false and so is left unchanged; the result is HasChanges.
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
    /// Only the two flags are compared; parent links and SaveCopy are ignored.
    /// </summary>
    public bool Compare(PLSettingsDrawingPropertiesUpdate? second)
    {
        if (second == null)
        {
            return false;
        }

        {
            if ((CloseLoadedDwg != second.CloseLoadedDwg)
            || (ZoomLoadedDwg!= second.ZoomLoadedDwg))
                return false;
        }

        return true;
    }

    /// <summary>
    /// Within this class this hides object.Equals(object, object), so the operators use it: both
    /// null is equal and one null is not.
    /// </summary>
    public static bool Equals(object? first, object? second)
    {
        if (first == null && second == null)
            return true;

        if (first == null)
            return false;

        if (second == null)
            return false;

        return ((PLSettingsDrawingPropertiesUpdate)first).Compare((PLSettingsDrawingPropertiesUpdate?)second);
    }

    public override bool Equals(object? second)
    {
        if (second == null)
        {
            return false;
        }

        var v = second as PLSettingsDrawingPropertiesUpdate;

        return v != null && Compare(v);
    }

    public static bool operator ==(PLSettingsDrawingPropertiesUpdate? first, PLSettingsDrawingPropertiesUpdate? second)
    {
        return Equals(first, second);
    }

    public static bool operator !=(PLSettingsDrawingPropertiesUpdate? first, PLSettingsDrawingPropertiesUpdate? second)
    {
        return !Equals(first, second);
    }

    /// <summary>
    /// Boolean hashes are 1 and 0; with both flags true: 7*3=21, 21^1=20, 20*3=60, 60^1=61.
    /// </summary>
    public override int GetHashCode()
    {
        int hash = 7;
        hash = hash * 3 ^ CloseLoadedDwg.GetHashCode();
        hash = hash * 3 ^ ZoomLoadedDwg.GetHashCode();
        return hash;
    }

    #endregion
    /// <summary>
    /// This version number and GUID identify this settings block and are not read by code in this
    /// class.
    /// </summary>
    public static readonly int _settingsVersion = 1;
    public static readonly Guid SettingsId = new Guid("06fab59b-e353-4243-be4b-3dc3c000ce2f");
}

#pragma warning restore 1591
#pragma warning restore 1587
