/*
 * Stores one flag, whether SQL scripts run when a project loads (default true), as an XML
 * attribute, and tracks edits against a snapshot. MakeSaveCopy stores a clone in SaveCopy, and
 * HasChanges compares the flag with it through overloaded == and != operators that compare by
 * value. A PLSettings or PLSharedSettings parent can be linked, but the link is not serialized or
 * cloned.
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
/// The stored attribute name must stay the same for existing files to load.
/// </summary>
[XmlRoot("SqlScripting")]
public class PLSettingsSqlScripting
{
    private PLSettingsSqlScripting? _saveCopy;

    /// <summary>
    /// Gets the log.
    /// </summary>
    /// <value>The log.</value>
    static ILog Log => LogHelper.Log();

    #region ui access

    [XmlAttribute("executeSqlScriptsOnProjectLoad")]
    public bool ExecuteSqlScriptsOnProjectLoad { get; set; } = true;

    #endregion

    #region constructor

    /// <summary>
    /// Used by Clone, so clones and snapshots carry no parent link.
    /// </summary>
    public PLSettingsSqlScripting()
    {

    }

    public PLSettingsSqlScripting(PLSettings plSettings)
        : this()
    {
        PLSettings = plSettings;
    }

    public PLSettingsSqlScripting(PLSharedSettings plSharedSettings)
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
    public PLSettingsSqlScripting? SaveCopy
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
    public PLSettingsSqlScripting Clone(bool makeSaveCopy = false)
    {
        var ret = new PLSettingsSqlScripting();
        ret.AssignFrom(this, makeSaveCopy);
        return ret;
    }

    /// <summary>
    /// makeSaveCopy has no effect here; an exception is logged and not rethrown.
    /// </summary>
    public void AssignFrom(PLSettingsSqlScripting src, bool makeSaveCopy = false)
    {
        try
        {
            ExecuteSqlScriptsOnProjectLoad = src.ExecuteSqlScriptsOnProjectLoad;

        }
        catch (Exception ex)
        {
            Log.Error(ex.Message, ex);
        }
    }

    #endregion

    #region apply changes

    /// <summary>
    /// prjDbChanges is ORed with false, so the caller's value is kept; the result is HasChanges.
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
    /// Only the flag decides equality; parent links and SaveCopy are ignored.
    /// </summary>
    public bool Compare(PLSettingsSqlScripting? second)
    {
        if (second == null)
        {
            return false;
        }

        {
            if ((ExecuteSqlScriptsOnProjectLoad != second.ExecuteSqlScriptsOnProjectLoad))
                return false;
        }

        return true;
    }

    /// <summary>
    /// Within this class this hides object.Equals(object, object), so the operators use it: both
    /// null is equal, one null is not.
    /// </summary>
    public static bool Equals(object? first, object? second)
    {
        if (first == null && second == null)
            return true;

        if (first == null)
            return false;

        if (second == null)
            return false;

        return ((PLSettingsSqlScripting)first).Compare((PLSettingsSqlScripting?)second);
    }

    public override bool Equals(object? second)
    {
        if (second == null)
        {
            return false;
        }

        var v = second as PLSettingsSqlScripting;

        return v != null && Compare(v);
    }

    public static bool operator ==(PLSettingsSqlScripting? first, PLSettingsSqlScripting? second)
    {
        return Equals(first, second);
    }

    public static bool operator !=(PLSettingsSqlScripting? first, PLSettingsSqlScripting? second)
    {
        return !Equals(first, second);
    }

    /// <summary>
    /// A Boolean hashes to 1 or 0, so the result is 21^1=20 when the flag is true and 21 when it is
    /// false.
    /// </summary>
    public override int GetHashCode()
    {
        int hash = 7;
        hash = hash * 3 ^ ExecuteSqlScriptsOnProjectLoad.GetHashCode();
        return hash;
    }

    #endregion

    /// <summary>
    /// This version number and GUID identify this settings block and are not read by code in this
    /// class.
    /// </summary>
    public static readonly int _settingsVersion = 1;
    public static readonly Guid SettingsId = new Guid("17dc4f1a-cd6a-4c98-b72d-c8b11c0f4b0e");
}
