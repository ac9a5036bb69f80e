/*
 * Holds the Preferences XML element, which contains three child sections: DoNotShow,
 * AttributeFlowDialog and StoredTasksExecution. The class creates, copies and compares these
 * children as one unit. Assigning PSDSettings or PSDSharedSettings creates any missing child and
 * passes the same reference down to every child. Change tracking works by snapshot: MakeSaveCopy
 * stores a separate value copy in SaveCopy, HasChanges compares against it through the overloaded
 * operators, and RevertChanges copies it back. XmlSerializer leaves out a child element when that
 * child is null or holds only default values.
 */
using System;
using System.Collections.Generic;
using FenroNor.PlantToolLogger;
using Autodesk.ProcessPower.ProjectManager;
using log4net;
using System.Xml.Serialization;


namespace FenroNor.PlantProjectConfig.Configs.PSDSettings.BaseData;

[XmlRoot("Preferences")]
public class PSDSettingsPreferences
{
    /// <summary>
    /// Backing field for SaveCopy; the property is XmlIgnore, so the snapshot is never written to
    /// the file.
    /// </summary>
    private PSDSettingsPreferences _saveCopy;

    public PSDSettingsPreferences()
    {
    }

    public PSDSettingsPreferences(PSDSettings psdSettings): this()
    {
        PSDSettings = psdSettings;
    }

    private PSDSettings _psdSettings;
    [XmlIgnore]
    public PSDSettings PSDSettings
    {
        get => _psdSettings;
        // Children are created lazily here, since the parameterless constructor leaves all three
        // null. An existing child keeps its values and only receives the new reference.
        set
        {
            _psdSettings = value;
            if (DoNotShow == null) DoNotShow = new PSDSettingsPreferencesDoNotShow(_psdSettings);
            else DoNotShow.PSDSettings = _psdSettings;
            if (AttributeFlowDialog == null) AttributeFlowDialog = new PSDSettingsPreferencesAttributeFlowDialog(_psdSettings);
            else AttributeFlowDialog.PSDSettings = _psdSettings;
            if (StoredTasksExecution == null) StoredTasksExecution = new PSDSettingsPreferencesStoredTasksExecution(_psdSettings);
            else StoredTasksExecution.PSDSettings = _psdSettings;
        }
    }
    
    public PSDSettingsPreferences(PSDSharedSettings psdSharedSettings): this()
    {
        PSDSharedSettings = psdSharedSettings;
    }

    private PSDSharedSettings _psdSharedSettings;
    [XmlIgnore]
    public PSDSharedSettings PSDSharedSettings
    {
        get => _psdSharedSettings;
        // Mirrors the PSDSettings setter. Whichever of the two is assigned first creates the
        // children; the other only adds its reference to them.
        set
        {
            _psdSharedSettings = value;
            if (DoNotShow == null) DoNotShow = new PSDSettingsPreferencesDoNotShow(_psdSharedSettings);
            else DoNotShow.PSDSharedSettings = _psdSharedSettings;
            if (AttributeFlowDialog == null) AttributeFlowDialog = new PSDSettingsPreferencesAttributeFlowDialog(_psdSharedSettings);
            else AttributeFlowDialog.PSDSharedSettings = _psdSharedSettings;
            if (StoredTasksExecution == null) StoredTasksExecution = new PSDSettingsPreferencesStoredTasksExecution(_psdSharedSettings);
            else StoredTasksExecution.PSDSharedSettings = _psdSharedSettings;
        }
    }
    
    [XmlElement(ElementName = "DoNotShow")] 
    public PSDSettingsPreferencesDoNotShow DoNotShow { get; set; }
    /// <summary>
    /// XmlSerializer calls ShouldSerializeX to decide whether to write X, so a null child or one
    /// holding only defaults leaves its element out entirely.
    /// </summary>
    public bool ShouldSerializeDoNotShow() => DoNotShow != null && DoNotShow.ShouldSerialize();
    [XmlElement(ElementName = "AttributeFlowDialog")] 
    public PSDSettingsPreferencesAttributeFlowDialog AttributeFlowDialog { get; set; }
    public bool ShouldSerializeAttributeFlowDialog() => AttributeFlowDialog != null && AttributeFlowDialog.ShouldSerialize();
    [XmlElement(ElementName = "StoredTasksExecution")] 
    public PSDSettingsPreferencesStoredTasksExecution StoredTasksExecution { get; set; }
    public bool ShouldSerializeStoredTasksExecution() => StoredTasksExecution != null && StoredTasksExecution.ShouldSerialize();
    
    /// <summary>
    /// True when at least one child would be written; false when every child is null or all
    /// default.
    /// </summary>
    public bool ShouldSerialize()
    {
        return ShouldSerializeDoNotShow() || ShouldSerializeAttributeFlowDialog() || ShouldSerializeStoredTasksExecution();
    }

    [XmlIgnore]
    public bool IsLoaded { get; set; }
    [XmlIgnore]
    public bool HasErrors
    {
        get
        {
            return false;
        }
    }
    
    /// <summary>
    /// With no snapshot taken, SaveCopy is null and the static Equals returns false, so HasChanges
    /// reports true.
    /// </summary>
    public bool HasChanges()
    {
        return this != SaveCopy;
    }

    public void MakeSaveCopy()
    {
        // The snapshot is a separate instance with cloned children, so later edits to this
        // object's children do not reach it.
        SaveCopy = Clone(true);
    }
    
    public bool IsValid()
    {
        return true;
    }
    
    public PSDSettingsPreferences Clone(bool makeSaveCopy = false)
    {
        // The chained assignment sets IsCloning on both the new object and this source for the
        // duration of the copy; the step after the copy clears both again.
        var obj = new PSDSettingsPreferences {IsCloning = IsCloning = true};
        obj.AssignFrom(this, makeSaveCopy);
        obj.IsCloning = IsCloning = false;
        return obj;
    }

    public void AssignFrom(PSDSettingsPreferences src, bool makeSaveCopy = false)
    {
        // A null src, or a null child on src, leaves the matching child null. Otherwise each child
        // is a fresh clone, which carries no PSDSettings or PSDSharedSettings reference until one
        // of those setters runs again.
        DoNotShow = src?.DoNotShow?.Clone(makeSaveCopy);
        AttributeFlowDialog = src?.AttributeFlowDialog?.Clone(makeSaveCopy);
        StoredTasksExecution = src?.StoredTasksExecution?.Clone(makeSaveCopy);
    }
    
    public bool ApplyChanges(
        Project prj, bool isLastPrj, ref bool prjDbChanges, 
        Dictionary<string, object> valueSave
    )
    {
        // prjDbChanges is only ORed with false, so it keeps whatever value the caller passed; the
        // return value only reports whether the snapshot differs.
        bool changed = HasChanges();
        prjDbChanges |= false;
        return changed;
    }
    
    public void RevertChanges()
    {
        // Without a snapshot, a fresh instance with null children is copied in, which sets all
        // three children to null.
        AssignFrom(SaveCopy ?? new PSDSettingsPreferences());
    }

    private static ILog Log => LogHelper.Log();
    public bool Compare(PSDSettingsPreferences second)
    {
        if (second is null) return false;
        // These != calls use the child types' overloaded operators. Children are therefore
        // compared by value, and two null children count as equal.
        if (DoNotShow != second.DoNotShow ||
            AttributeFlowDialog != second.AttributeFlowDialog ||
            StoredTasksExecution != second.StoredTasksExecution)
            return false;
        return true;
    }
    
    /// <summary>
    /// Hides object.Equals(object, object) for this class, and both operators go through it.
    /// Non-null arguments of another type make the casts throw InvalidCastException.
    /// </summary>
    public static bool Equals(object first, object second)
    {
        if (first == null && second == null) return true;
        if (first == null) return false;
        if (second == null) return false;
        return ((PSDSettingsPreferences) first).Compare((PSDSettingsPreferences) second);
    }
    
    public override bool Equals(object second)
    {
        if (second is null) return false;
        return second is PSDSettingsPreferences && Compare((PSDSettingsPreferences) second);
    }
    
    public static bool operator ==(PSDSettingsPreferences first, PSDSettingsPreferences second)
    {
        return Equals(first, second);
    }

    public static bool operator !=(PSDSettingsPreferences first, PSDSettingsPreferences second)
    {
        return !Equals(first, second);
    }
    
    public override int GetHashCode()
    {
        unchecked
        {
            int result = 7;
            // The arithmetic is lifted to int?: if a child is null, the whole expression is null
            // and ?? 0 resets result to 0 before the next step. With all children present, 7
            // becomes 21 ^ h1, then 3 times that ^ h2, and so on.
            result = (3 * result ^ DoNotShow?.GetHashCode()) ?? 0;
            result = (3 * result ^ AttributeFlowDialog?.GetHashCode()) ?? 0;
            result = (3 * result ^ StoredTasksExecution?.GetHashCode()) ?? 0;

            return result;
        }
    }
    
    public static readonly int _settingsVersion = 1;
    public static readonly Guid SettingsId = new Guid("2a761885-ed4d-4dd0-9e00-fec086af2816");
    [XmlIgnore]
    public PSDSettingsPreferences SaveCopy
    {
        get => _saveCopy;
        set => _saveCopy = value;
    }
    [XmlIgnore]
    public bool IsBaseAction => IsComparing || IsLoading || IsCloning;
    [XmlIgnore]
    public bool IsComparing { get; set; }
    /// <summary>
    /// Static, so setting it changes IsBaseAction on every instance of this class at once.
    /// </summary>
    [XmlIgnore]
    public static bool IsLoading { get; set; }
    [XmlIgnore]
    internal bool IsCloning { get; set; }
}
