/*
 * Keeps machine-wide user preferences: status colors as ARGB integers, the AutoCAD version,
 * selection-list and refresh options, project-load actions, suppressed message ids and grid
 * display flags. They live in one XML file under the common application data folder; Load reads
 * it, or creates and saves a default one when it is missing, and FromXmlFile deserializes, fixes
 * the file name, takes a save copy and publishes the result as the shared Instance. Edits are
 * found by comparing the live object with SaveCopy through the overloaded operators, which all end
 * in Compare. IsLoading and IsCloning mark the phases in which properties are being set in bulk.
 */
using FenroNor.PlantProjectConfig.Configs.PDMSettings.Enums;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace FenroNor.PlantProjectConfig.Configs.PDMSettings;

/// <summary>
/// This class is to configure the Data Point
/// </summary>
[XmlRoot("Settings")]
public class PDMSettingsEXEV1 : BaseSettings
{
    #region Static Member
    /// <summary>
    /// Combined with AppDataPath by CalcFileName to give the single settings file path.
    /// </summary>
    private const string SetupFileName = "PlantDataManager.xml";

    private PDMSettingsEXEV1 _saveCopy = null;
    /// <summary>
    /// Backing field for Instance, created lazily with defaults on first read and replaced by each
    /// successful FromXmlFile.
    /// </summary>
    private static PDMSettingsEXEV1 _instance = null;

    #region Logger
    private static ILog Log => LogHelper.Log();
    #endregion

    private static string AppDataPath
    {
        get
        {
            // Resolves to CommonApplicationData\FenroNor\PlantTools\PlantDataManager, so one
            // settings file is shared by all users of the machine.
            return System.IO.Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                "FenroNor",
                "PlantTools",
                "PlantDataManager");
        }
    }
    #endregion

    /// <summary>
    /// Values not set here keep their field initializers or the type defaults, so a new object has
    /// null SuppressedMessages and SkinName, false for most flags and 0 for
    /// SaveChangesDialogOnRefreshOption.
    /// </summary>
    public PDMSettingsEXEV1()
    {
        AutomaticallyRefreshData         = true;
        SelectionListAutoComplete        = false;
        RestrictToSelectionList          = false;
        PurgeLocalDataCache              = true;
        GroupPLG                         = false;
        DrawingNumberDelimiter           = PDMSettingsEXEV1.DrawingNumberDefaultDelimiter;
    }

    /// <summary>
    /// This value is stamped into SettingsVersion by AssignFrom and passed to
    /// BaseSettingsRaw.GetVersion when a file is read.
    /// </summary>
    public static readonly int _settingsVersion = 1;

    public static readonly Guid SettingsId = new Guid("0fb7c380-ec4d-410d-81d1-e27db44e9857");
    #region Color Status

    /// <summary>
    /// Colors are kept as ARGB integers from Color.ToArgb, which is the form written to XML;
    /// Color.FromArgb turns them back into colors. The XML element names come from each property's
    /// attribute, for example Status001Color is stored as GreenStatusColor.
    /// </summary>
    int _status001Color = System.Drawing.Color.Lime.ToArgb();
    int _status002Color = System.Drawing.Color.Yellow.ToArgb();
    int _status003Color = System.Drawing.Color.Red.ToArgb();
    int _status004Color = System.Drawing.Color.Aqua.ToArgb();
    int _status007Color = System.Drawing.Color.Magenta.ToArgb();
    int _status006Color = System.Drawing.Color.Blue.ToArgb();
    int _status005Color = System.Drawing.Color.Green.ToArgb();

    /// <summary>
    /// Both default to true through their initializers; ShowAllObjects is stored under the element
    /// name ShowAllObjectsFlag.
    /// </summary>
    [XmlElement(ElementName = "ExecuteSqlScriptsOnProjectLoad")] public bool ExecuteSqlScriptsOnProjectLoad { get; set; } = true;
    [XmlElement(ElementName = "ShowAllObjectsFlag")] public bool ShowAllObjects { get; set; } = true;

    /// <summary>
    /// Serialized under its own name, because XmlSerializer includes public read/write properties
    /// that carry no XmlIgnore attribute.
    /// </summary>
    public string SkinName { get; set; }

    [XmlElement(ElementName = "GreenStatusColor")]
    public int Status001Color
    {
        get
        {
            return _status001Color;
        }
        set
        {
            // This and the similar setters below only skip assigning an equal value; unlike the
            // autosave settings they raise no change notification.
            if (value != _status001Color)
            {
                _status001Color = value;
            }
        }
    }

    [XmlElement(ElementName = "YellowStatusColor")]
    public int Status002Color
    {
        get
        {
            return _status002Color;
        }
        set
        {
            if (value != _status002Color)
            {
                _status002Color = value;
            }
        }
    }

    [XmlElement(ElementName = "RedStatusColor")]
    public int Status003Color
    {
        get
        {
            return _status003Color;
        }
        set
        {
            if (value != _status003Color)
            {
                _status003Color = value;
            }
        }
    }

    [XmlElement(ElementName = "OtherUserStatusColor")]
    public int Status004Color
    {
        get
        {
            return _status004Color;
        }
        set
        {
            if (value != _status004Color)
            {
                _status004Color = value;
            }
        }
    }

    [XmlElement(ElementName = "CurrentAndOtherUsersStatusColor")]
    public int Status007Color
    {
        get
        {
            return _status007Color;
        }
        set
        {
            if (value != _status007Color)
            {
                _status007Color = value;
            }
        }
    }

    [XmlElement(ElementName = "NGNPOColor")]
    public int Status006Color
    {
        get
        {
            return _status006Color;
        }
        set
        {
            if (value != _status006Color)
            {
                _status006Color = value;
            }
        }
    }

    [XmlElement(ElementName = "GNPOColor")]
    public int Status005Color
    {
        get
        {
            return _status005Color;
        }
        set
        {
            if (value != _status005Color)
            {
                _status005Color = value;
            }
        }
    }

    #endregion

    #region AutoCAD Support
    /// <summary>
    /// Default used when neither the constructor nor the file supplies a version; it also drives
    /// IsBim360Possible.
    /// </summary>
    private AutoCADVersion _autoCADVersion = AutoCADVersion.AC2027;
    [XmlElement(ElementName = "AutoCADVersion")]
    public AutoCADVersion AutoCADVersion
    {
        get
        {
            return _autoCADVersion;
        }
        set
        {
            if (value != _autoCADVersion)
            {
                _autoCADVersion = value;
            }
        }
    }
    /// <summary>
    /// Compares the underlying enum values, so it is true for AC2026 and any member whose value is
    /// not lower; it is computed on read and never serialized.
    /// </summary>
    [XmlIgnore]
    public bool IsBim360Possible => AutoCADVersion >= AutoCADVersion.AC2026;
    #endregion

    [XmlElement(ElementName = "RestrictToSelectionList")]
    public bool RestrictToSelectionList
    {
        get
        {
            return _restrictToSelectionList;
        }
        set
        {
            if (_restrictToSelectionList != value)
            {
                _restrictToSelectionList = value;
            }
        }
    }

    private bool _restrictToSelectionList;

    [XmlElement(ElementName = "SelectionListAutoComplete")]
    public bool SelectionListAutoComplete
    {
        get
        {
            return _selectionListAutoComplete;
        }
        set
        {
            if (_selectionListAutoComplete != value)
            {
                _selectionListAutoComplete = value;
            }
        }
    }

    private bool _selectionListAutoComplete;


    [XmlElement(ElementName = "AutomaticallyRefreshData")]
    public bool AutomaticallyRefreshData { get; set; }

    [XmlElement(ElementName = "NoSaveChangesDialogOnRefresh")]
    public bool NoSaveChangesDialogOnRefresh { get; set; }

    [XmlElement(ElementName = "SaveChangesDialogOnRefreshOption")]
    public int SaveChangesDialogOnRefreshOption { get; set; }


    [XmlElement(ElementName = "UpdateLinkConfigurationsOnProjectLoad")]
    public bool UpdateLinkConfigurationsOnProjectLoad { get; set; }


    [XmlElement(ElementName = "UpdateCalculationsOnProjectLoad")]
    public bool UpdateCalculationsOnProjectLoad { get; set; }

    [XmlElement(ElementName = "PurgeLocalDataCache")]
    public bool PurgeLocalDataCache { get; set; }

    [XmlElement(ElementName = "GroupPLG")]
    public bool GroupPLG { get; set; }

    /// <summary>
    /// When this element is missing from the file the constructor default stays in place, because
    /// XmlSerializer sets only the properties it finds; the same holds for the other defaults.
    /// </summary>
    [XmlElement(ElementName = "DrawingNumberDelimiter")]
    public string DrawingNumberDelimiter { get; set; }

    private const string DrawingNumberDefaultDelimiter = "|";

    [XmlElement(ElementName = "OpenAssignTagDialogOnNPOCreation")]
    public bool OpenAssignTagDialogOnNPOCreation
    {
        get
        {
            return _openAssignTagDialogOnNPOCreation;
        }
        set
        {
            _openAssignTagDialogOnNPOCreation = value;
        }
    }

    private bool _openAssignTagDialogOnNPOCreation;

    /// <summary>
    /// Holds SuppressibleMessage values cast to int; null and an empty list both mean nothing is
    /// suppressed, and Compare treats them as equal.
    /// </summary>
    public List<int> SuppressedMessages
    {
        get
        {
            return _suppressedMessages;
        }
        set
        {
            _suppressedMessages = value;
        }
    }

    private List<int> _suppressedMessages;

    [XmlElement(ElementName = "HideEmptyColumns")]
    public bool HideEmptyColumns { get; set; }

    [XmlElement(ElementName = "HideRecordsWithoutChangeHistory")]
    public bool HideRecordsWithoutChangeHistory { get; set; }

    [XmlElement(ElementName = "JumpToNewlyCreatedObjects")]
    public bool JumpToNewlyCreatedObjects
    {
        get
        {
            return _jumpToNewlyCreatedObjects;
        }
        set
        {
            _jumpToNewlyCreatedObjects = value;
        }
    }

    private bool _jumpToNewlyCreatedObjects;

    /// <summary>
    /// Indicates whether the Settings XML file is currently being loaded.
    /// True while deserializing; false otherwise.
    /// </summary>
    [XmlIgnore]
    public bool IsLoading { get; set; } = false;

    /// <summary>
    /// Indicates whether the current Settings XML file is being cloned
    /// into another instance. 
    /// True while cloning is in progress; false otherwise.
    /// </summary>
    [XmlIgnore]
    public bool IsCloning { get; set; } = false;

    /// <summary>
    /// Indicates whether the Settings file is either being loaded (deserialized)  
    /// or being cloned. 
    /// True if either <see cref="IsLoading"/> or <see cref="IsCloning"/> is true; false otherwise.
    /// </summary>
    [XmlIgnore]
    public bool IsLoadingOrCloning => IsLoading || IsCloning;

    /// <summary>
    /// Checks whether the user has suppressed this dialog (message).
    /// </summary>
    /// <returns>
    /// True    : means the dialog is suppressed 
    /// false   : means dialog is still shown
    /// </returns>
    public bool IsMessageSuppressed(SuppressibleMessage msg)
    {
        // Returns false rather than throwing when no list exists yet, as right after construction.
        var intKey = (int)msg;

        // Check for null List, otherwise Contains() will cause a NullReferenceException.
        if ((_suppressedMessages != null) && _suppressedMessages.Contains(intKey))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Sets the suppress state
    /// </summary>
    /// <param name="msg"></param>
    /// <param name="suppressed"></param>
    public void SetMessageSuppressState(SuppressibleMessage msg, bool suppressed)
    {
        // The enum member's underlying value is the stored key, so suppressing a member whose
        // value is 4 adds 4 to the list.
        var intKey = (int)msg;

        if (suppressed == true)
        {
            // Check for null List instance.
            if (_suppressedMessages == null)
            {
                // The list is created only on the first suppression, so an object that never
                // suppressed anything keeps a null list.
                _suppressedMessages = new List<int>();
            }

            // List .Add() will add duplicates if this method is called twice.
            // So, add only if doesn't already exist.
            if (!_suppressedMessages.Contains(intKey))
            {
                _suppressedMessages.Add(intKey);
            }
        }
        else
        {        // Not suppressed
                 // No point in running code if list doesn't exist.
            if (_suppressedMessages != null)
            {
                if (_suppressedMessages.Contains(intKey) == true)
                {
                    // Since this method does not add an id that is already present, removing the
                    // first occurrence clears it; the list stays allocated, possibly empty, rather
                    // than going back to null.
                    _suppressedMessages.Remove(intKey);
                }
            }
        }
    }

    public bool HasChanges()
    {
        // Value comparison against SaveCopy through the overloaded !=, so a null SaveCopy counts
        // as a change; AreTablesMissing is consulted only when the values match.
        var result = (this != this.SaveCopy);

        if (result == false)
        {
            result = AreTablesMissing();
        }

        return result;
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
        // Clone builds a separate SuppressedMessages list, so later suppress or unsuppress calls
        // on this object do not alter the snapshot.
        this.SaveCopy = this.Clone(true);
    }

    public bool IsValid()
    {
        return true;
    }

    public PDMSettingsEXEV1 Clone(bool makeSaveCopy = default(bool))
    {
        var result = new PDMSettingsEXEV1();
        result.AssignFrom(this, makeSaveCopy);
        return result;
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="src"></param>
    public void AssignFrom(PDMSettingsEXEV1 src, bool makeSaveCopy = default(bool))
    {
        // Both source and target report IsLoadingOrCloning as true during the copy; the finally
        // block clears both flags even when an assignment throws.
        src.IsCloning = IsCloning = true;

        try
        {
            Status001Color = src.Status001Color;
            Status002Color = src.Status002Color;
            Status003Color = src.Status003Color;
            Status004Color = src.Status004Color;
            Status007Color = src.Status007Color;
            Status006Color = src.Status006Color;
            Status005Color = src.Status005Color;
            AutoCADVersion = src.AutoCADVersion;
            RestrictToSelectionList = src.RestrictToSelectionList;
            SelectionListAutoComplete = src.SelectionListAutoComplete;
            AutomaticallyRefreshData = src.AutomaticallyRefreshData;
            NoSaveChangesDialogOnRefresh = src.NoSaveChangesDialogOnRefresh;
            SaveChangesDialogOnRefreshOption = src.SaveChangesDialogOnRefreshOption;
            UpdateLinkConfigurationsOnProjectLoad = src.UpdateLinkConfigurationsOnProjectLoad;
            UpdateCalculationsOnProjectLoad = src.UpdateCalculationsOnProjectLoad;
            PurgeLocalDataCache = src.PurgeLocalDataCache;
            GroupPLG = src.GroupPLG;
            DrawingNumberDelimiter = src.DrawingNumberDelimiter.StringCopy();
            OpenAssignTagDialogOnNPOCreation = src.OpenAssignTagDialogOnNPOCreation;
            ExecuteSqlScriptsOnProjectLoad = src.ExecuteSqlScriptsOnProjectLoad;
            // Reset first so a null or empty source list leaves the target null; a non-empty one
            // is copied item by item into a new list, so the two objects never share a list.
            SuppressedMessages = null;
            if (src.SuppressedMessages != null && src.SuppressedMessages.Count > 0)
            {
                SuppressedMessages = new List<int>();
                foreach (var s in src.SuppressedMessages)
                {
                    SuppressedMessages.Add(s);
                }
            }
            HideEmptyColumns = src.HideEmptyColumns;
            HideRecordsWithoutChangeHistory = src.HideRecordsWithoutChangeHistory;
            JumpToNewlyCreatedObjects = src.JumpToNewlyCreatedObjects;
            ShowAllObjects = src.ShowAllObjects;


            FileName = src.FileName.StringCopy();
            // SettingsVersion is set to this class's version instead of being copied, so a clone
            // always carries the current version number.
            SettingsVersion = _settingsVersion;
        }
        catch (Exception ex)
        {
            // Errors are logged and swallowed, so the target keeps whatever was assigned before
            // the failing step.
            Log.Error(ex.Message, ex);
        }
        finally
        {
            src.IsCloning = IsCloning = false;
        }
    }

    public bool ApplyChanges(
        Autodesk.ProcessPower.ProjectManager.Project prj,
        bool isLastPrj,
        ref bool prjDbChanges,
        Dictionary<string, object> valueSave)
    {
        // The result reports whether values differ from SaveCopy; prjDbChanges is only OR-ed, so a
        // true passed in from an earlier project call stays true.
        bool result = HasChanges();
        bool prj_Changes = false;

        prjDbChanges = prjDbChanges || prj_Changes;

        return result;
    }


    public bool Compare(PDMSettingsEXEV1 second)
    {
        // Casting to object keeps the null test from calling the overloaded == and recursing.
        if ((object)second == null)
        {
            return false;
        }

        // Checks the settings group by group and returns false at the first difference;
        // HasChanges, ApplyChanges and both operators all rely on this method.
        if (
            this.Status001Color != second.Status001Color ||
            this.Status002Color != second.Status002Color ||
            this.Status003Color != second.Status003Color ||
            this.Status004Color != second.Status004Color ||
            this.Status007Color != second.Status007Color ||
            this.Status006Color != second.Status006Color ||
            this.Status005Color != second.Status005Color)
        {
            return false;
        }
        if (this.AutoCADVersion != second.AutoCADVersion)
        {
            return false;
        }
        if (this.RestrictToSelectionList != second.RestrictToSelectionList ||
            this.SelectionListAutoComplete != second.SelectionListAutoComplete)
        {
            return false;
        }

        // The string != compares text, so separate string instances holding the same delimiter
        // still match.
        if (
            this.AutomaticallyRefreshData != second.AutomaticallyRefreshData ||
            this.NoSaveChangesDialogOnRefresh != second.NoSaveChangesDialogOnRefresh ||
            this.SaveChangesDialogOnRefreshOption != second.SaveChangesDialogOnRefreshOption ||
            this.UpdateLinkConfigurationsOnProjectLoad != second.UpdateLinkConfigurationsOnProjectLoad ||

            this.UpdateCalculationsOnProjectLoad != second.UpdateCalculationsOnProjectLoad ||
            this.PurgeLocalDataCache != second.PurgeLocalDataCache ||
            this.GroupPLG != second.GroupPLG ||
            this.DrawingNumberDelimiter != second.DrawingNumberDelimiter ||
            this.OpenAssignTagDialogOnNPOCreation != second.OpenAssignTagDialogOnNPOCreation
            )
        {
            return false;
        }

        if (this.ExecuteSqlScriptsOnProjectLoad != second.ExecuteSqlScriptsOnProjectLoad)
        { return false; }

        // Counts are compared first with null counted as 0; then each id of second must appear in
        // this list. Example: this [5,3] and second [3,5] match, while this [3,3] and second [3,5]
        // fail because 5 is missing.
        if ((SuppressedMessages?.Count ?? 0) != (second.SuppressedMessages?.Count ?? 0))
        {
            return false;
        }
        if (this.SuppressedMessages != null && second.SuppressedMessages != null)
        {
            foreach (int s in second.SuppressedMessages)
            {
                if (!this.SuppressedMessages.Contains(s))
                {
                    return false;
                }
            }
        }

        if (this.HideEmptyColumns != second.HideEmptyColumns ||
            this.HideRecordsWithoutChangeHistory != second.HideRecordsWithoutChangeHistory ||
            this.JumpToNewlyCreatedObjects != second.JumpToNewlyCreatedObjects ||
            this.ShowAllObjects != second.ShowAllObjects)
        {
            return false;
        }

        return true;
    }

    public static bool Equals(object first, object second)
    {
        // Hides object.Equals(object, object), so the operators below reach Compare; both
        // arguments must be PDMSettingsEXEV1 instances or the casts throw InvalidCastException.
        if (first == null && second == null)
        {
            return true;
        }

        if (first == null)
        {
            return false;
        }

        if (second == null)
        {
            return false;
        }

        return ((PDMSettingsEXEV1)first).Compare((PDMSettingsEXEV1)second);
    }

    public override bool Equals(object second)
    {
        if (second == null)
        {
            return false;
        }

        // Another type yields null from the as cast and compares unequal.
        var secondObj = second as PDMSettingsEXEV1;

        if ((object)secondObj != null)
        {
            return this.Compare(secondObj);
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Two nulls are equal and null against a non-null object is not; otherwise the result comes
    /// from Compare.
    /// </summary>
    public static bool operator ==(PDMSettingsEXEV1 first, PDMSettingsEXEV1 second)
    {
        return Equals((object)first, (object)second);
    }

    public static bool operator !=(PDMSettingsEXEV1 first, PDMSettingsEXEV1 second)
    {
        return !PDMSettingsEXEV1.Equals((object)first, (object)second);
    }

    public override int GetHashCode()
    {
        // Each step multiplies by 3 and XORs in one field's hash, wrapping silently on overflow in
        // the default unchecked context; bools contribute 0 or 1, so with hash 7 and a true flag
        // the step gives 21 ^ 1 = 20.
        int hash = 7;

        hash = (hash * 3) ^ this.Status001Color.GetHashCode();
        hash = (hash * 3) ^ this.Status002Color.GetHashCode();
        hash = (hash * 3) ^ this.Status003Color.GetHashCode();
        hash = (hash * 3) ^ this.Status004Color.GetHashCode();
        hash = (hash * 3) ^ this.Status007Color.GetHashCode();
        hash = (hash * 3) ^ this.Status006Color.GetHashCode();
        hash = (hash * 3) ^ this.Status005Color.GetHashCode();
        hash = (hash * 3) ^ this.AutoCADVersion.GetHashCode();
        hash = (hash * 3) ^ this.RestrictToSelectionList.GetHashCode();
        hash = (hash * 3) ^ this.SelectionListAutoComplete.GetHashCode();
        hash = (hash * 3) ^ this.AutomaticallyRefreshData.GetHashCode();
        hash = (hash * 3) ^ this.NoSaveChangesDialogOnRefresh.GetHashCode();
        hash = (hash * 3) ^ this.SaveChangesDialogOnRefreshOption.GetHashCode();
        hash = (hash * 3) ^ this.UpdateLinkConfigurationsOnProjectLoad.GetHashCode();
        hash = (hash * 3) ^ this.UpdateCalculationsOnProjectLoad.GetHashCode();
        hash = (hash * 3) ^ this.PurgeLocalDataCache.GetHashCode();
        hash = (hash * 3) ^ this.GroupPLG.GetHashCode();
        hash = (hash * 3) ^ this.DrawingNumberDelimiter?.GetHashCode() ?? 0;
        hash = (hash * 3) ^ this.OpenAssignTagDialogOnNPOCreation.GetHashCode();
        hash = (hash * 3) ^ this.ExecuteSqlScriptsOnProjectLoad.GetHashCode();
        hash = (hash * 3) ^ (this.SuppressedMessages?.Count.GetHashCode() ?? 0);
        // List items are mixed in one by one, in list order, after the item count.
        if (this.SuppressedMessages != null) { foreach (var item in this.SuppressedMessages) { hash = hash * 3 ^ item.GetHashCode(); } }
        hash = (hash * 3) ^ this.HideEmptyColumns.GetHashCode();
        hash = (hash * 3) ^ this.HideRecordsWithoutChangeHistory.GetHashCode();
        hash = (hash * 3) ^ this.JumpToNewlyCreatedObjects.GetHashCode();
        hash = (hash * 3) ^ this.ShowAllObjects.GetHashCode();

        return hash;
    }

    #region Read/Write Related Methods

    /// <summary>
    /// Used for the Save/Cancel function.
    /// It will store the current selected values in this field.
    /// On a load this field is filled with the load values.
    /// On a save this copy will be updated and then saved.
    /// If there are attempts to leave this dialog then we can check
    /// whether the current UI values are not equal.
    /// </summary>
    [XmlIgnore()]
    public PDMSettingsEXEV1 SaveCopy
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

    /// <summary>
    /// Reads nothing from this object; returns the file's contents, or when the file is missing a
    /// default object that is saved at once so later calls find the file.
    /// </summary>
    public PDMSettingsEXEV1 Load()
    {
        PDMSettingsEXEV1 result = null;

        string fileName = CalcFileName;
        if (System.IO.File.Exists(fileName))
        {
            result = FromXmlFile(fileName);
        }
        else
        {
            result = new PDMSettingsEXEV1() { FileName = fileName };
            result.Save();
        }

        return result;
    }

    /// <summary>
    /// The first read creates an object with defaults that is not read from disk; FromXmlFile
    /// replaces it with the loaded settings.
    /// </summary>
    public static PDMSettingsEXEV1 Instance
    {
        get
        {
            // Reference check through object, so the overloaded == and Compare are not invoked.
            if ((object)PDMSettingsEXEV1._instance == null)
            {
                PDMSettingsEXEV1._instance = new PDMSettingsEXEV1();
            }

            return PDMSettingsEXEV1._instance;
        }
        internal set
        {
            PDMSettingsEXEV1._instance = value;
        }
    }

    /// <summary>
    /// Reads the XML from the specified filename in to a new PlantDataManager settings object.
    /// </summary>
    /// <param name="fileName"> The full name and path of the input file. </param>
    /// <returns>The newly loaded settings.</returns>
    public PDMSettingsEXEV1 FromXmlFile(string fileName)
    {
        PDMSettingsEXEV1 result = null;
        // IsLoading is raised on the object this method is called on, not on the deserialized
        // result, and the finally block clears it even when reading throws; exceptions are not
        // caught here and reach the caller.
        IsLoading = true;

        try
        {
            // Peek at the file's version before doing anything else.
            BaseSettingsRaw.GetVersion(fileName, PDMSettingsEXEV1._settingsVersion, 1, false);

            int runUpdateLevel = 0;

            result = BaseSettingsRaw.FromXmlFile<PDMSettingsEXEV1>(fileName);

            // The stored FileName comes from CalcFileName rather than the path passed in, and the
            // local fileName is overwritten to match.
            result.FileName = fileName = CalcFileName;
            if (runUpdateLevel != 0)
            {
                result.Save();
            }

            // The snapshot makes HasChanges on the new object report false until a compared value
            // is edited.
            result.MakeSaveCopy();

            // Published as the shared Instance only after the snapshot exists, so
            // Instance.HasChanges starts out false.
            PDMSettingsEXEV1._instance = result;
            return result;
        }
        finally
        {
            IsLoading = false;
        }
    }

    /// <summary>
    /// Returns the settings file path under the common application data folder,
    /// in a per-tool subfolder.
    /// </summary>
    public static string CalcFileName => System.IO.Path.Combine(AppDataPath, SetupFileName);
    #endregion
}
