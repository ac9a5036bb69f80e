/*
 * Holds the DoNotShow XML element as seven boolean flags. Each flag maps to its own attribute and
 * is written only when true, so a section with every flag false produces no output. Clone,
 * AssignFrom, Compare and GetHashCode each handle all seven flags in the same order. A new flag
 * has to be added to each of them and to ShouldSerialize, or it will be dropped on copy or ignored
 * by change detection. Change tracking keeps a value snapshot in SaveCopy and compares against it
 * through the overloaded operators.
 */
using System;
using System.Collections.Generic;
using FenroNor.PlantToolLogger;
using Autodesk.ProcessPower.ProjectManager;
using log4net;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.PSDSettings.BaseData;

[XmlRoot("DoNotShow")]
public class PSDSettingsPreferencesDoNotShow
{
    /// <summary>
    /// Leaves every flag false, which is also the state RevertChanges restores when no snapshot
    /// exists.
    /// </summary>
    public PSDSettingsPreferencesDoNotShow()
    {
    }

    public PSDSettingsPreferencesDoNotShow(PSDSettings psdSettings): this()
    {
        PSDSettings = psdSettings;
    }
    
    public PSDSettingsPreferencesDoNotShow(PSDSharedSettings psdSharedSettings): this()
    {
        PSDSharedSettings = psdSharedSettings;
    }

    /// <summary>
    /// Reference supplied by the parent Preferences section. XmlIgnore keeps it out of the file,
    /// and it plays no part in equality or copying.
    /// </summary>
    [XmlIgnore]
    public PSDSettings PSDSettings { get; set; }
    
    [XmlIgnore]
    public PSDSharedSettings PSDSharedSettings { get; set; }
    
    /// <summary>
    /// The attribute name differs from the property name. Renaming the property leaves existing
    /// files readable, while changing the attribute string does not.
    /// </summary>
    [XmlAttribute("specMissingBoxWhileAutopipe")]
    public bool DoNotShowSpecMissingBoxWhileAutopipe { get; set; }
    
    /// <summary>
    /// Returning the flag itself means false is never written, and a missing attribute reads back
    /// as false.
    /// </summary>
    public bool ShouldSerializeDoNotShowSpecMissingBoxWhileAutopipe() => DoNotShowSpecMissingBoxWhileAutopipe;
    
    [XmlAttribute("partSelectionDialog")]
    public bool DoNotShowPartSelectionDialog { get; set; }
    
    public bool ShouldSerializeDoNotShowPartSelectionDialog() => DoNotShowPartSelectionDialog;
    
    [XmlAttribute("autoPipeDialogForDefaultFlanges")]
    public bool DoNotShowAutoPipeDialogForDefaultFlanges { get; set; }
    
    public bool ShouldSerializeDoNotShowAutoPipeDialogForDefaultFlanges() => DoNotShowAutoPipeDialogForDefaultFlanges;
    
    [XmlAttribute("autoPipeDialogForFlanges")]
    public bool DoNotShowAutoPipeDialogForFlanges { get; set; }
    
    public bool ShouldSerializeDoNotShowAutoPipeDialogForFlanges() => DoNotShowAutoPipeDialogForFlanges;
    
    [XmlAttribute("noCatalogDataFoundDialog")]
    public bool DoNotShowNoCatalogDataFoundDialog { get; set; }
    
    public bool ShouldSerializeDoNotShowNoCatalogDataFoundDialog() => DoNotShowNoCatalogDataFoundDialog;
    
    [XmlAttribute("noAttributeFlowTaskListDialog")]
    public bool DoNotShowAttributeFlowTaskListDialog { get; set; }
    
    public bool ShouldSerializeDoNotShowAttributeFlowTaskListDialog() => DoNotShowAttributeFlowTaskListDialog;
    
    /// <summary>
    /// The short attribute name is matched to this longer property only through this attribute.
    /// </summary>
    [XmlAttribute("noReducerAndTeeInfoDialog")]
    public bool DoNotShowReducerAndTeeInfoOnInsertFromTreeDialog { get; set; }
    
    public bool ShouldSerializeDoNotShowReducerAndTeeInfoOnInsertFromTreeDialog() => DoNotShowReducerAndTeeInfoOnInsertFromTreeDialog;
    
    /// <summary>
    /// True when any one of the seven flags is set. The parent's ShouldSerializeDoNotShow calls
    /// this to decide whether to write the element.
    /// </summary>
    public bool ShouldSerialize()
    {
        return this.ShouldSerializeDoNotShowSpecMissingBoxWhileAutopipe() || 
               this.ShouldSerializeDoNotShowPartSelectionDialog() || 
               this.ShouldSerializeDoNotShowAutoPipeDialogForDefaultFlanges() || 
               this.ShouldSerializeDoNotShowAutoPipeDialogForFlanges() || 
               this.ShouldSerializeDoNotShowNoCatalogDataFoundDialog() || 
               this.ShouldSerializeDoNotShowAttributeFlowTaskListDialog() || 
               this.ShouldSerializeDoNotShowReducerAndTeeInfoOnInsertFromTreeDialog();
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
    /// Reports true when no snapshot exists, because comparing with a null SaveCopy yields
    /// inequality.
    /// </summary>
    public bool HasChanges()
    {
        return this != SaveCopy;
    }

    public void MakeSaveCopy()
    {
        // Clone builds a separate instance, so later edits to this object do not alter the
        // snapshot.
        SaveCopy = Clone(true);
    }
    
    public bool IsValid()
    {
        return true;
    }
    
    public PSDSettingsPreferencesDoNotShow Clone(bool makeSaveCopy = false)
    {
        // IsCloning is raised on both this source and the new object during the copy, then cleared
        // on both.
        var obj = new PSDSettingsPreferencesDoNotShow {IsCloning = IsCloning = true};
        obj.AssignFrom(this, makeSaveCopy);
        obj.IsCloning = IsCloning = false;
        return obj;
    }
    
    public void AssignFrom(PSDSettingsPreferencesDoNotShow src, bool makeSaveCopy = false)
    {
        // src must be non-null; a null src throws before any flag is copied.
        DoNotShowSpecMissingBoxWhileAutopipe = src.DoNotShowSpecMissingBoxWhileAutopipe;
        DoNotShowPartSelectionDialog = src.DoNotShowPartSelectionDialog;
        DoNotShowAutoPipeDialogForDefaultFlanges = src.DoNotShowAutoPipeDialogForDefaultFlanges;
        DoNotShowAutoPipeDialogForFlanges = src.DoNotShowAutoPipeDialogForFlanges;
        DoNotShowNoCatalogDataFoundDialog = src.DoNotShowNoCatalogDataFoundDialog;
        DoNotShowAttributeFlowTaskListDialog = src.DoNotShowAttributeFlowTaskListDialog;
        DoNotShowReducerAndTeeInfoOnInsertFromTreeDialog = src.DoNotShowReducerAndTeeInfoOnInsertFromTreeDialog;
    }
    
    public bool ApplyChanges(
        Project prj, bool isLastPrj, ref bool prjDbChanges, 
        Dictionary<string, object> valueSave
    )
    {
        bool changed = HasChanges();
        // prjDbChanges is never set here; the caller only learns whether the flags differ from the
        // snapshot.
        prjDbChanges |= false;
        return changed;
    }
    
    public void RevertChanges()
    {
        // Without a snapshot, every flag returns to false.
        AssignFrom(SaveCopy ?? new PSDSettingsPreferencesDoNotShow());
    }

    private static ILog Log => LogHelper.Log();
    public bool Compare(PSDSettingsPreferencesDoNotShow second)
    {
        if (second is null) return false;
        // Any single differing flag makes the two unequal; the settings references are not
        // compared.
        if (DoNotShowSpecMissingBoxWhileAutopipe != second.DoNotShowSpecMissingBoxWhileAutopipe ||
            DoNotShowPartSelectionDialog != second.DoNotShowPartSelectionDialog ||
            DoNotShowAutoPipeDialogForDefaultFlanges != second.DoNotShowAutoPipeDialogForDefaultFlanges ||
            DoNotShowAutoPipeDialogForFlanges != second.DoNotShowAutoPipeDialogForFlanges ||
            DoNotShowNoCatalogDataFoundDialog != second.DoNotShowNoCatalogDataFoundDialog ||
            DoNotShowAttributeFlowTaskListDialog != second.DoNotShowAttributeFlowTaskListDialog ||
            DoNotShowReducerAndTeeInfoOnInsertFromTreeDialog != second.DoNotShowReducerAndTeeInfoOnInsertFromTreeDialog)
            return false;
        return true;
    }
    
    /// <summary>
    /// Hides object.Equals(object, object), and the operators route through it. Null on both sides
    /// is equal and null on one side is unequal, without calling Compare.
    /// </summary>
    public static bool Equals(object first, object second)
    {
        if (first == null && second == null) return true;
        if (first == null) return false;
        if (second == null) return false;
        return ((PSDSettingsPreferencesDoNotShow) first).Compare((PSDSettingsPreferencesDoNotShow) second);
    }
    
    public override bool Equals(object second)
    {
        if (second is null) return false;
        // The type test runs before the cast, so an object of another type yields false rather
        // than an exception.
        return second is PSDSettingsPreferencesDoNotShow && Compare((PSDSettingsPreferencesDoNotShow) second);
    }
    
    public static bool operator ==(PSDSettingsPreferencesDoNotShow first, PSDSettingsPreferencesDoNotShow second)
    {
        return Equals(first, second);
    }

    public static bool operator !=(PSDSettingsPreferencesDoNotShow first, PSDSettingsPreferencesDoNotShow second)
    {
        return !Equals(first, second);
    }
    
    public override int GetHashCode()
    {
        unchecked
        {
            int result = 7;
            // Each false flag contributes 0 and each true flag 1. With all flags false, 7 becomes
            // 21, 63, 189, 567, 1701, 5103, then 15309; unchecked lets larger values wrap instead
            // of throwing.
            result = 3 * result ^ DoNotShowSpecMissingBoxWhileAutopipe.GetHashCode();
            result = 3 * result ^ DoNotShowPartSelectionDialog.GetHashCode();
            result = 3 * result ^ DoNotShowAutoPipeDialogForDefaultFlanges.GetHashCode();
            result = 3 * result ^ DoNotShowAutoPipeDialogForFlanges.GetHashCode();
            result = 3 * result ^ DoNotShowNoCatalogDataFoundDialog.GetHashCode();
            result = 3 * result ^ DoNotShowAttributeFlowTaskListDialog.GetHashCode();
            result = 3 * result ^ DoNotShowReducerAndTeeInfoOnInsertFromTreeDialog.GetHashCode();

            return result;
        }
    }
    
    public static readonly int _settingsVersion = 1;
    public static readonly Guid SettingsId = new Guid("90561220-29e8-42b8-97b2-a0b1fd3461ff");
    [XmlIgnore]
    public PSDSettingsPreferencesDoNotShow SaveCopy { get; set; }
    [XmlIgnore]
    public bool IsBaseAction => IsComparing || IsLoading || IsCloning;
    [XmlIgnore]
    public bool IsComparing { get; set; }
    /// <summary>
    /// Static, so one value is shared by every instance of this class and feeds IsBaseAction on all
    /// of them.
    /// </summary>
    [XmlIgnore]
    public static bool IsLoading { get; set; }
    [XmlIgnore]
    internal bool IsCloning { get; set; }
}
