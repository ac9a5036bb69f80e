/*
 * Holds an autosave on/off flag and an interval in minutes, serialized as attributes of an
 * Autosave XML element. When an owning PDMSettingsEXE is attached, each setter calls its
 * RaiseSettingsChanged with the Autosave change type, but only when the stored value actually
 * changes. Edits are tracked by snapshotting the values with MakeSaveCopy and later comparing
 * against that snapshot through the overloaded == and != operators, which look only at Enabled and
 * IntervalMinutes.
 */
using FenroNor.ElriTor.Enums;
using FenroNor.PlantToolLogger;
using log4net;
using System;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.PDMSettings;

[XmlRoot("Autosave")]
public class PDMSettingsAutosave
{
    #region Logger
    private static ILog Log
    {
        get
        {
            return LogHelper.Log();
        }
    }
    #endregion

    public static readonly int _settingsVersion = 1;
    public static readonly Guid SettingsId = new Guid("D5B8A1F0-3C4E-4A1B-9D8E-7F6A5B4C3D2E");

    public PDMSettingsAutosave()
    {
        this.Enabled = false;
        // Runs before the owner is assigned in the second constructor, so setting these defaults
        // never raises a change notification.
        this.IntervalMinutes = 5;
    }

    public PDMSettingsAutosave(PDMSettingsEXE pdmSettingsEXE) : this()
    {
        PDMSettingsEXE = pdmSettingsEXE;
    }

    [XmlIgnore]
    public PDMSettingsEXE PDMSettingsEXE { get; set; }

    private PDMSettingsAutosave _saveCopy = null;

    private bool _enabled;                  // Set/Get .Enabled
    private int _intervalMinutes;           // Set/Get .IntervalMinutes

    [XmlAttribute("enabled")]
    public bool Enabled
    {
        get
        {
            return _enabled;
        }
        set
        {
            if (_enabled != value) // check if a change occurred.
            {
                _enabled = value;
                PDMSettingsEXE?.RaiseSettingsChanged(SettingsChangeType.Autosave);
            }
        }
    }

    [XmlAttribute("interval")]
    public int IntervalMinutes
    {
        get
        {
            return _intervalMinutes;
        }
        set
        {
            int tmp = value;

            // Out-of-range input is clamped rather than rejected: 0 is stored as 1 and 90 as 60,
            // so after construction the value stays within 1 to 60.
            if (tmp < 1) { tmp = 1; }
            if (tmp > 60) { tmp = 60; }

            if (_intervalMinutes != tmp) // check if a change occurred.
            {
                _intervalMinutes = tmp;
                PDMSettingsEXE?.RaiseSettingsChanged(SettingsChangeType.Autosave);
            }
        }
    }

    public bool HasChanges()
    {
        // The overloaded != compares values, not references; while SaveCopy is still null, as
        // before MakeSaveCopy runs, the result is true.
        var result = (this != this.SaveCopy);

        return result;
    }

    public bool HasErrors()
    {
        return false;
    }

    [XmlIgnore]
    public PDMSettingsAutosave SaveCopy
    {
        get
        {
            return _saveCopy;
        }
        set
        {
            _saveCopy = value;
        }
    }

    public void MakeSaveCopy()
    {
        this.SaveCopy = (PDMSettingsAutosave)this.Clone(true);
    }

    public bool IsValid()
    {
        return true;
    }

    public PDMSettingsAutosave Clone(bool makeSaveCopy = default(bool))
    {
        var result = new PDMSettingsAutosave();
        result.AssignFrom(this, makeSaveCopy);
        return result;
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="src"></param>
    public void AssignFrom(PDMSettingsAutosave src, bool makeSaveCopy = default(bool))
    {
        try
        {
            // The owner is copied before the values, so any copied value that differs from this
            // object's current one raises the owner's Autosave notification; failures, including a
            // null src, are logged and leave earlier assignments in place.
            PDMSettingsEXE = src.PDMSettingsEXE;

            Enabled = src.Enabled;
            IntervalMinutes = src.IntervalMinutes;
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message, ex);
        }
    }

    public bool Compare(PDMSettingsAutosave second)
    {
        // Casting to object keeps the null test from calling the overloaded == and recursing.
        if ((object)second == null) { return false; }

        if (this.Enabled != second.Enabled ||
            this.IntervalMinutes != second.IntervalMinutes)
        {
            return false;
        }

        return true;
    }

    public static bool Equals(object first, object second)
    {
        if (first == null && second == null) { return true; }

        if (first == null) { return false; }

        if (second == null) { return false; }

        // Both arguments must be PDMSettingsAutosave instances, otherwise the casts throw
        // InvalidCastException.
        return ((PDMSettingsAutosave)first).Compare((PDMSettingsAutosave)second);
    }

    public override bool Equals(object second)
    {
        if (second == null) { return false; }

        var secondObj = second as PDMSettingsAutosave;

        return (object)secondObj != null && this.Compare(secondObj);
    }

    public static bool operator ==(PDMSettingsAutosave first, PDMSettingsAutosave second)
    {
        return Equals((object)first, (object)second);
    }

    public static bool operator !=(PDMSettingsAutosave first, PDMSettingsAutosave second)
    {
        return !Equals((object)first, (object)second);
    }

    public override int GetHashCode()
    {
        const int hashMultiplier = 3;

        int hash = 7;

        // Mixes in the same two fields Compare checks; for the defaults false and 5 the steps give
        // 7*3 ^ 0 = 21, then 21*3 ^ 5 = 58.
        hash = (hash * hashMultiplier) ^ this.Enabled.GetHashCode();
        hash = (hash * hashMultiplier) ^ this.IntervalMinutes.GetHashCode();
        
        return hash;
    }
}
