/*
 * Holds the AttributeFlowDialog XML element: a boolean written as noDialogWhenPropagating and an
 * integer result written as value. Change tracking uses a snapshot in SaveCopy, the same pattern
 * as the parent Preferences section. Each attribute is written only when it differs from its
 * default (false, or 2), so an untouched section produces no output. Equality, the == and !=
 * operators and the hash cover exactly these two values; the PSDSettings and PSDSharedSettings
 * references take no part in them and are not copied by Clone.
 */
using System;
using System.Collections.Generic;
using FenroNor.PlantToolLogger;
using Autodesk.ProcessPower.ProjectManager;
using log4net;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.PSDSettings.BaseData;

[XmlRoot("AttributeFlowDialog")]
public class PSDSettingsPreferencesAttributeFlowDialog
{
    private PSDSettingsPreferencesAttributeFlowDialog _saveCopy;
    /// <summary>
    /// Default for AttributeFlowDialogResult. The property initializer repeats the literal 2, and
    /// the two must stay equal so that a freshly created instance counts as default.
    /// </summary>
    private const int DefaultAttributeFlowDialogResult = 2;

    public PSDSettingsPreferencesAttributeFlowDialog()
    {
    }

    public PSDSettingsPreferencesAttributeFlowDialog(PSDSettings psdSettings): this()
    {
        PSDSettings = psdSettings;
    }
    
    public PSDSettingsPreferencesAttributeFlowDialog(PSDSharedSettings psdSharedSettings): this()
    {
        PSDSharedSettings = psdSharedSettings;
    }

    [XmlIgnore]
    public PSDSettings PSDSettings { get; set; }
    
    [XmlIgnore]
    public PSDSharedSettings PSDSharedSettings { get; set; }
    
    [XmlAttribute("noDialogWhenPropagating")]
    public bool NoDialogWhenPropagatingAttributeFlow { get; set; }
    
    /// <summary>
    /// Written only when true; a missing attribute reads back as false.
    /// </summary>
    public bool ShouldSerializeNoDialogWhenPropagatingAttributeFlow() => NoDialogWhenPropagatingAttributeFlow;
    
    [XmlAttribute("value")]
    public int AttributeFlowDialogResult { get; set; } = 2;
    
    /// <summary>
    /// Example: a value of 2 is omitted, while a value of 0 is written as value="0".
    /// </summary>
    public bool ShouldSerializeAttributeFlowDialogResult() => AttributeFlowDialogResult != DefaultAttributeFlowDialogResult;
    
    public bool ShouldSerialize()
    {
        return this.ShouldSerializeNoDialogWhenPropagatingAttributeFlow() || 
               this.ShouldSerializeAttributeFlowDialogResult();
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
    /// A null SaveCopy makes Equals return false, so an instance without a snapshot always reports
    /// changes.
    /// </summary>
    public bool HasChanges()
    {
        return this != SaveCopy;
    }

    public void MakeSaveCopy()
    {
        SaveCopy = Clone(true);
    }
    
    public bool IsValid()
    {
        return true;
    }
    
    public PSDSettingsPreferencesAttributeFlowDialog Clone(bool makeSaveCopy = false)
    {
        // IsCloning is raised on both this source and the new object during the copy, then cleared
        // on both.
        var obj = new PSDSettingsPreferencesAttributeFlowDialog {IsCloning = IsCloning = true};
        obj.AssignFrom(this, makeSaveCopy);
        obj.IsCloning = IsCloning = false;
        return obj;
    }
    
    public void AssignFrom(PSDSettingsPreferencesAttributeFlowDialog src, bool makeSaveCopy = false)
    {
        // src must not be null. Only the two serialized values are copied, never the settings
        // references.
        NoDialogWhenPropagatingAttributeFlow = src.NoDialogWhenPropagatingAttributeFlow;
        AttributeFlowDialogResult = src.AttributeFlowDialogResult;
    }
    
    public bool ApplyChanges(
        Project prj, bool isLastPrj, ref bool prjDbChanges, 
        Dictionary<string, object> valueSave
    )
    {
        bool changed = HasChanges();
        // prjDbChanges is left as passed in; only the snapshot comparison is returned.
        prjDbChanges |= false;
        return changed;
    }
    
    public void RevertChanges()
    {
        // Without a snapshot, this resets both values to their defaults, false and 2.
        AssignFrom(SaveCopy ?? new PSDSettingsPreferencesAttributeFlowDialog());
    }

    private static ILog Log => LogHelper.Log();
    public bool Compare(PSDSettingsPreferencesAttributeFlowDialog second)
    {
        if (second is null) return false;
        if (NoDialogWhenPropagatingAttributeFlow != second.NoDialogWhenPropagatingAttributeFlow ||
            AttributeFlowDialogResult != second.AttributeFlowDialogResult)
            return false;
        return true;
    }
    
    /// <summary>
    /// Both null gives true and one null gives false; otherwise the casts require both arguments to
    /// be this type.
    /// </summary>
    public static bool Equals(object first, object second)
    {
        if (first == null && second == null) return true;
        if (first == null) return false;
        if (second == null) return false;
        return ((PSDSettingsPreferencesAttributeFlowDialog) first).Compare((PSDSettingsPreferencesAttributeFlowDialog) second);
    }
    
    public override bool Equals(object second)
    {
        if (second is null) return false;
        // The type test runs before the cast, so an object of another type yields false rather
        // than an exception.
        return second is PSDSettingsPreferencesAttributeFlowDialog && Compare((PSDSettingsPreferencesAttributeFlowDialog) second);
    }
    
    public static bool operator ==(PSDSettingsPreferencesAttributeFlowDialog first, PSDSettingsPreferencesAttributeFlowDialog second)
    {
        return Equals(first, second);
    }

    public static bool operator !=(PSDSettingsPreferencesAttributeFlowDialog first, PSDSettingsPreferencesAttributeFlowDialog second)
    {
        return !Equals(first, second);
    }
    
    public override int GetHashCode()
    {
        unchecked
        {
            int result = 7;
            // bool.GetHashCode gives 1 or 0 and int.GetHashCode gives the value itself. For the
            // defaults false and 2, 7 becomes 21 ^ 0 = 21, then 63 ^ 2 = 61.
            result = 3 * result ^ NoDialogWhenPropagatingAttributeFlow.GetHashCode();
            result = 3 * result ^ AttributeFlowDialogResult.GetHashCode();

            return result;
        }
    }
    
    public static readonly int _settingsVersion = 1;
    public static readonly Guid SettingsId = new Guid("e7b60ce9-d6bb-4dd1-a798-f779bbbde2bf");
    [XmlIgnore]
    public PSDSettingsPreferencesAttributeFlowDialog SaveCopy
    {
        // Snapshot that HasChanges compares against; XmlIgnore keeps it out of the file.
        get => _saveCopy;
        set => _saveCopy = value;
    }
    [XmlIgnore]
    public bool IsBaseAction => IsComparing || IsLoading || IsCloning;
    [XmlIgnore]
    public bool IsComparing { get; set; }
    /// <summary>
    /// Static, so one value is shared by every instance of this class.
    /// </summary>
    [XmlIgnore]
    public static bool IsLoading { get; set; }
    [XmlIgnore]
    internal bool IsCloning { get; set; }
}
