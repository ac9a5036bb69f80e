/*
 * Holds the StoredTasksExecution XML element: a boolean noDialogWhenExecuting and two integers,
 * value and runTasksWhenAfTaskListDialogIsSuppressed. Each is written only when it differs from
 * its default. The section follows the same snapshot pattern as the other Preferences sections:
 * MakeSaveCopy clones the current values into SaveCopy, HasChanges compares by value through the
 * overloaded operators, and RevertChanges copies the snapshot back. Only these three values take
 * part in copying, equality and hashing.
 */
using System;
using System.Collections.Generic;
using FenroNor.PlantToolLogger;
using Autodesk.ProcessPower.ProjectManager;
using log4net;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.PSDSettings.BaseData;

[XmlRoot("StoredTasksExecution")]
public class PSDSettingsPreferencesStoredTasksExecution
{
    /// <summary>
    /// Both defaults serve as property initializers and in the ShouldSerialize checks. A value
    /// equal to its default is therefore never written, and the initializer restores it when the
    /// attribute is missing on reading.
    /// </summary>
    private const int DefaultStoredTasksExecutionDialogResult = 0;
    private const int DefaultRunTasksWhenAfTaskListDialogIsSuppressed = 0;

    public PSDSettingsPreferencesStoredTasksExecution()
    {
    }

    public PSDSettingsPreferencesStoredTasksExecution(PSDSettings psdSettings): this()
    {
        PSDSettings = psdSettings;
    }
    
    public PSDSettingsPreferencesStoredTasksExecution(PSDSharedSettings psdSharedSettings): this()
    {
        PSDSharedSettings = psdSharedSettings;
    }

    /// <summary>
    /// Reference supplied by the parent Preferences section; it is neither serialized, compared nor
    /// copied.
    /// </summary>
    [XmlIgnore]
    public PSDSettings PSDSettings { get; set; }
    
    [XmlIgnore]
    public PSDSharedSettings PSDSharedSettings { get; set; }
    
    [XmlAttribute("noDialogWhenExecuting")]
    public bool NoDialogWhenExecutingStoredTasks { get; set; }
    
    /// <summary>
    /// Written only when true.
    /// </summary>
    public bool ShouldSerializeNoDialogWhenExecutingStoredTasks() => NoDialogWhenExecutingStoredTasks;
    
    [XmlAttribute("value")]
    public int StoredTasksExecutionDialogResult { get; set; } = DefaultStoredTasksExecutionDialogResult;
    
    /// <summary>
    /// Example: 0 is omitted, while 1 is written as value="1".
    /// </summary>
    public bool ShouldSerializeStoredTasksExecutionDialogResult() => StoredTasksExecutionDialogResult != DefaultStoredTasksExecutionDialogResult;
    
    [XmlAttribute("runTasksWhenAfTaskListDialogIsSuppressed")]
    public int RunTasksWhenAfTaskListDialogIsSuppressed { get; set; } = DefaultRunTasksWhenAfTaskListDialogIsSuppressed;
    
    /// <summary>
    /// Same rule for the second integer: only a non-zero value reaches the file.
    /// </summary>
    public bool ShouldSerializeRunTasksWhenAfTaskListDialogIsSuppressed() => RunTasksWhenAfTaskListDialogIsSuppressed != DefaultRunTasksWhenAfTaskListDialogIsSuppressed;
    
    /// <summary>
    /// True when any one of the three values is non-default. The parent's
    /// ShouldSerializeStoredTasksExecution calls this to decide whether to write the element.
    /// </summary>
    public bool ShouldSerialize()
    {
        return this.ShouldSerializeNoDialogWhenExecutingStoredTasks() || 
               this.ShouldSerializeStoredTasksExecutionDialogResult() || 
               this.ShouldSerializeRunTasksWhenAfTaskListDialogIsSuppressed();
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
        SaveCopy = Clone(true);
    }
    
    public bool IsValid()
    {
        return true;
    }
    
    public PSDSettingsPreferencesStoredTasksExecution Clone(bool makeSaveCopy = false)
    {
        // IsCloning is raised on both this source and the new object during the copy, then cleared
        // on both.
        var obj = new PSDSettingsPreferencesStoredTasksExecution {IsCloning = IsCloning = true};
        obj.AssignFrom(this, makeSaveCopy);
        obj.IsCloning = IsCloning = false;
        return obj;
    }
    
    public void AssignFrom(PSDSettingsPreferencesStoredTasksExecution src, bool makeSaveCopy = false)
    {
        // src must be non-null; only the three serialized values are copied.
        NoDialogWhenExecutingStoredTasks = src.NoDialogWhenExecutingStoredTasks;
        StoredTasksExecutionDialogResult = src.StoredTasksExecutionDialogResult;
        RunTasksWhenAfTaskListDialogIsSuppressed = src.RunTasksWhenAfTaskListDialogIsSuppressed;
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
        // Without a snapshot, all three values return to false, 0 and 0.
        AssignFrom(SaveCopy ?? new PSDSettingsPreferencesStoredTasksExecution());
    }

    private static ILog Log => LogHelper.Log();
    public bool Compare(PSDSettingsPreferencesStoredTasksExecution second)
    {
        if (second is null) return false;
        // Any one differing value makes the two instances unequal.
        if (NoDialogWhenExecutingStoredTasks != second.NoDialogWhenExecutingStoredTasks ||
            StoredTasksExecutionDialogResult != second.StoredTasksExecutionDialogResult ||
            RunTasksWhenAfTaskListDialogIsSuppressed != second.RunTasksWhenAfTaskListDialogIsSuppressed)
            return false;
        return true;
    }
    
    public static bool Equals(object first, object second)
    {
        // Both null gives true and one null gives false; otherwise the casts require both
        // arguments to be this type.
        if (first == null && second == null) return true;
        if (first == null) return false;
        if (second == null) return false;
        return ((PSDSettingsPreferencesStoredTasksExecution) first).Compare((PSDSettingsPreferencesStoredTasksExecution) second);
    }
    
    public override bool Equals(object second)
    {
        if (second is null) return false;
        // The type test runs before the cast, so an object of another type yields false rather
        // than an exception.
        return second is PSDSettingsPreferencesStoredTasksExecution && Compare((PSDSettingsPreferencesStoredTasksExecution) second);
    }
    
    public static bool operator ==(PSDSettingsPreferencesStoredTasksExecution first, PSDSettingsPreferencesStoredTasksExecution second)
    {
        return Equals(first, second);
    }

    public static bool operator !=(PSDSettingsPreferencesStoredTasksExecution first, PSDSettingsPreferencesStoredTasksExecution second)
    {
        return !Equals(first, second);
    }
    
    public override int GetHashCode()
    {
        unchecked
        {
            int result = 7;
            // Example with the defaults false, 0 and 0: 7 becomes 21 ^ 0 = 21, then 63 ^ 0 = 63,
            // then 189 ^ 0 = 189.
            result = 3 * result ^ NoDialogWhenExecutingStoredTasks.GetHashCode();
            result = 3 * result ^ StoredTasksExecutionDialogResult.GetHashCode();
            result = 3 * result ^ RunTasksWhenAfTaskListDialogIsSuppressed.GetHashCode();

            return result;
        }
    }
    
    public static readonly int _settingsVersion = 1;
    public static readonly Guid SettingsId = new Guid("4e348340-38d7-4b00-8b3d-5205272ab006");
    [XmlIgnore]
    public PSDSettingsPreferencesStoredTasksExecution SaveCopy { get; set; }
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
