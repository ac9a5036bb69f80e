/*
 * Holds the Plant Data Manager settings as five XML-serialized sections and manages their life
 * cycle: loading from a machine-wide XML file, migrating a version-1 file into this layout, saving
 * only when something differs from a kept snapshot, and locking the file. Load and FromXmlFile
 * relink each section to its parent, take a snapshot with MakeSaveCopy and, for FromXmlFile, set
 * the singleton. HasChanges and ToXmlFileInternal compare against that snapshot through the
 * overloaded equality operators. RaiseSettingsChanged raises SettingsChanged for each change, or
 * collects changes between BeginUpdate and EndUpdate into one event.
 */
using System;
using System.Collections.Generic;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig.Utilities;
using log4net;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantProjectConfig.Configs.BaseData;
using Autodesk.ProcessPower.ProjectManager;
using System.IO;
using System.Xml.Serialization;
using FenroNor.PlantProjectConfig.Configs.PDMSettings.Utils;

namespace FenroNor.PlantProjectConfig.Configs.PDMSettings;

/// <summary>
/// Each section is written as a child element named by its XmlElement attribute, so renaming a
/// property does not change the file format, but changing an element name does.
/// </summary>
[XmlRoot("Settings")]
public class PDMSettingsAPI: BaseSettingsRaw
{
    // any config change must increase the version
    public static readonly int _settingsVersion = 4;

    /// <summary>
    /// Passed to LockUtilities together with FileName when the lock helper is first created.
    /// </summary>
    public static readonly Guid SettingsId = new Guid("e9e29bd8-0aa5-40f0-9384-ac7e203aa02c");

    /// <summary>
    /// Snapshot of the last loaded or saved state; while it is null, every comparison against it
    /// reports a change.
    /// </summary>
    PDMSettingsAPI? _saveCopy;

    const string SetupFileName = "PlantDataManagerAPI.xml";

    private static PDMSettingsAPI? _instance;

    static ILog Log => LogHelper.Log();

    /// <summary>
    /// Created lazily by the LockUtilities property.
    /// </summary>
    private LockUtilities? _lockUtilities;

    #region Events for Settings Changed
    public event EventHandler<FenroNor.PlantProjectConfig.Configs.PDMSettings.Utils.SettingsChangedEventArgs>? SettingsChanged;
    #endregion

    public PDMSettingsAPI()
    {
        // A plant tools language change reaches listeners as an Other change through
        // OnSettings_LanguageChanged.
        PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnSettings_LanguageChanged;
        PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnSettings_LanguageChanged;

        // A fresh instance has all five sections, each with default values and a back link to this
        // object.
        ColorSettings = new SettingsColors(this);
        OthersSettings = new PDMSettingsOthers(this);
        ImportSettings = new PDMSettingsImport(this);
        LoggingSettings = new PDMSettingsLogging(this);
        ViewOptions = new PDMSettingsViewOptions(this);
		
		SettingsVersion = _settingsVersion;
    }

    /// <summary>
    /// Defaults come from the parameterless constructor; AssignFrom then overwrites them from the
    /// version-1 object.
    /// </summary>
    public PDMSettingsAPI(PDMSettingsAPIV1 src):this() 
    {
        AssignFrom( src);
    }

    private static string AppDataPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "FenroNor", "PlantTools", "PlantDataManager");
    public static string CalcFileName => Path.Combine(AppDataPath, SetupFileName);

    /// <summary>
    /// The getter creates a default object on first read if none exists; that default is not read
    /// from disk.
    /// </summary>
    public static PDMSettingsAPI? Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PDMSettingsAPI();
            }
            
            return _instance;
        }
        internal set => _instance = value;
    }

    [XmlElement(ElementName = "Colors")]
    public SettingsColors? ColorSettings { get; set; }

    [XmlElement(ElementName = "Others")]
    public PDMSettingsOthers? OthersSettings { get; set; }
    public bool ShouldSerializeOthersSettings()
    {
        return OthersSettings != null && OthersSettings.ShouldSerialize();
    }

	[XmlElement(ElementName = "Import")]
    public PDMSettingsImport? ImportSettings { get; set; }
    public bool ShouldSerializeImportSettings()
    {
        return ImportSettings != null && ImportSettings.ShouldSerialize();
    }

    [XmlElement(ElementName = "Logging")]
    public PDMSettingsLogging? LoggingSettings { get; set; }
    public bool ShouldSerializeLoggingSettings()
    {
        return LoggingSettings != null && LoggingSettings.ShouldSerialize();
    }

    [XmlElement(ElementName = "ViewOptions")]
    public PDMSettingsViewOptions? ViewOptions { get; set; }
    public bool ShouldSerializeViewOptions()
    {
        return ViewOptions != null && ViewOptions.ShouldSerialize();
    }

    #region Has Changes

    /// <summary>
    /// With SaveCopy null, the static Equals returns false, so != yields true and an object without
    /// a snapshot always counts as changed.
    /// </summary>
    public bool HasChanges()
    {
        var ret = this != SaveCopy;

        if (ret == false)
            ret = AreTablesMissing();

        return ret;
    }
    
    #endregion

    #region Are Tables Missing
    public bool AreTablesMissing()
    {
        return false;
    }
    #endregion

    #region Has Errors
    public bool HasErrors()
    {
        return false;
    }
    #endregion

    #region Save Copy
    public void MakeSaveCopy()
    {
        SaveCopy = Clone(true);
    }
    #endregion

    #region Is Valid
    public bool IsValid()
    {
        return true;
    }
    #endregion

    #region Clone
    /// <summary>
    /// Because AssignFrom logs and swallows exceptions, a failure yields a partly filled copy
    /// rather than an error.
    /// </summary>
    public PDMSettingsAPI? Clone(bool makeSaveCopy = false)
    {
        var ret = new PDMSettingsAPI();

        ret.AssignFrom(this, makeSaveCopy);

        return ret;
    }
    #endregion

    #region Assign From
    /// <summary>
    /// A null source section stays null here; sections assigned before an exception keep their new
    /// values, because the exception is only logged.
    /// </summary>
    public void AssignFrom(PDMSettingsAPI src, bool makeSaveCopy = false)
    {
        try
        {
            ColorSettings = src.ColorSettings?.Clone(makeSaveCopy);
            OthersSettings = src.OthersSettings?.Clone(makeSaveCopy);
            ImportSettings = src.ImportSettings?.Clone(makeSaveCopy);
            LoggingSettings = src.LoggingSettings?.Clone(makeSaveCopy);
            ViewOptions = src.ViewOptions?.Clone(makeSaveCopy);

			FileName = src.FileName.StringCopy();
            SettingsVersion = _settingsVersion;
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message, ex);
        }
    }

    public void AssignFrom(PDMSettingsAPIV1 src, bool makeSaveCopy = false)
    {
        try
        {
            // The update check and connection settings are taken from the version-1 data only
            // while PlantToolsSettings is not yet loaded, so values that are already loaded are
            // not overwritten.
            if (SettingsManager.Instance.PlantToolsSettings.IsLoaded == false)
            {
				SettingsManager.Instance.PlantToolsSettings.AutomaticUpdateCheck = src.AutomaticUpdateCheck;
				SettingsManager.Instance.PlantToolsSettings.ConnectionSettings = src.ConnectionSettings?.Clone(makeSaveCopy);
            }

            // Each flat version-1 field goes into a new section linked to this object; any field
            // not listed keeps the section default.
            ColorSettings = new SettingsColors(this);
            ColorSettings.Status003Color = src.Status003Color;
            ColorSettings.Status002Color = src.Status002Color;
            ColorSettings.Status001Color = src.Status001Color;
            ColorSettings.Status004Color = src.Status004Color;
            ColorSettings.Status005Color = src.Status005Color;

            OthersSettings = new PDMSettingsOthers(this);
            OthersSettings.GroupPLG = src.GroupPLG;
            OthersSettings.DrawingNumberDelimiter = src.DrawingNumberDelimiter.StringCopy();

			ImportSettings = new PDMSettingsImport(this);
            ImportSettings.AutoSaveCloseDwgsAcceptAll = src.AutoSaveCloseDwgsAcceptAll;
            ImportSettings.Zoom2ExtentsAcceptAll = src.Zoom2ExtentsAcceptAll;
            ImportSettings.AutomaticallySelectAllUsers = src.AutomaticallySelectAllUsers;
            ImportSettings.AskOnSeveralUsersEditConflict = src.AskOnSeveralUsersEditConflict;
            ImportSettings.ShowMsgIfDrawingChangesExist = src.ShowMsgIfDrawingChangesExist;
            ImportSettings.ShowMsgIfProjectChangesExist = src.ShowMsgIfProjectChangesExist;
            ImportSettings.ConsiderLinksAndCalculationsRelatedChanges = src.ConsiderLinksAndCalculationsRelatedChanges;

            LoggingSettings = new PDMSettingsLogging(this);
            LoggingSettings.LogAcceptedChanges = src.LogAcceptedChanges;
            LoggingSettings.LogRejectedChanges = src.LogRejectedChanges;

            ViewOptions = new PDMSettingsViewOptions(this);
            ViewOptions.HideEmptyColumns = src.HideEmptyColumns;
            ViewOptions.ShowRevisionClouds = src.ShowRevisionClouds;
            ViewOptions.Zoom = src.Zoom;
            ViewOptions.ShowAllObjects = src.ShowAllObjects;

            // Points at the current file name, so a later Save writes the new file rather than the
            // version-1 location.
            FileName = CalcFileName.StringCopy();
            SettingsVersion = _settingsVersion;
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message, ex);
        }
    }
    #endregion

    #region Apply Changes
    /// <summary>
    /// prjDbChanges is ORed with false, so the caller's value stays as it was; the result is just
    /// HasChanges.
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
    /// Equal only when all five sections compare equal through their own != operators; FileName,
    /// SettingsVersion and SaveCopy are not compared.
    /// </summary>
    public bool Compare(PDMSettingsAPI? second)
    {
        if (second == null)
        {
            return false;
        }

        {
			if (ColorSettings != second.ColorSettings
				|| OthersSettings != second.OthersSettings
				|| ImportSettings != second.ImportSettings
                || LoggingSettings != second.LoggingSettings
				|| ViewOptions != second.ViewOptions)
				return false;
		}

        return true;
    }

    /// <summary>
    /// Within this class this hides object.Equals(object, object), so == and != come here: both
    /// null is equal, one null is not, and a first argument of another type throws at the cast.
    /// </summary>
    public static bool Equals(object? first, object? second)
    {
        if (first == null && second == null)
            return true;

        if (first == null)
            return false;

        if (second == null)
            return false;

        return ((PDMSettingsAPI)first).Compare((PDMSettingsAPI?)second);
    }

    public override bool Equals(object? second)
    {
        if (second == null)
        {
            return false;
        }

        var v = second as PDMSettingsAPI;

        return v != null && Compare(v);
    }

    public static bool operator ==(PDMSettingsAPI? first, PDMSettingsAPI? second)
    {
        return Equals(first, second);
    }

    public static bool operator !=(PDMSettingsAPI? first, PDMSettingsAPI? second)
    {
        return !Equals(first, second);
    }

    /// <summary>
    /// Starts at 7; for each section the running value is multiplied by 3 and then XORed with that
    /// section's hash.
    /// </summary>
    public override int GetHashCode()
    {
        int hash = 7;
        hash = hash * 3 ^ ColorSettings?.GetHashCode() ?? 0;
        hash = hash * 3 ^ OthersSettings?.GetHashCode() ?? 0;
        hash = hash * 3 ^ ImportSettings?.GetHashCode() ?? 0;
        hash = hash * 3 ^ LoggingSettings?.GetHashCode() ?? 0;
		hash = hash * 3 ^ ViewOptions?.GetHashCode() ?? 0;
		return hash;
    }
    #endregion

    #region Save Copy
    [XmlIgnore]
    public PDMSettingsAPI? SaveCopy { get => _saveCopy; set => _saveCopy = value; }

    #endregion

    #region Load
    /// <summary>
    /// An existing version-1 file takes precedence. If no file exists, a default object is created
    /// and saved, so the file exists afterwards; unlike FromXmlFile, this branch does not store the
    /// result in Instance.
    /// </summary>
    public PDMSettingsAPI? Load()
    {
        PDMSettingsAPI? ret = null;

        var fileName = CalcFileName;
        if (File.Exists(PDMSettingsAPIV1.CalcFileName))
        {
            fileName = PDMSettingsAPIV1.CalcFileName;
        }

        if (File.Exists(fileName))
        {
            ret = FromXmlFile(fileName);
        }
        else
        {
            ret = new PDMSettingsAPI
            {
                FileName = fileName
            };
            ret.Save();
        }

        return ret;
    }

    public static PDMSettingsAPI? FromXmlFile(string fileName)
    {
        PDMSettingsAPI? ret = null;

        // Whatever name is passed, an existing version-1 file is read instead, so migration runs
        // on the first load after it appears.
        if (File.Exists(PDMSettingsAPIV1.CalcFileName))
        {
            fileName = PDMSettingsAPIV1.CalcFileName;
        }

        var settingsVersion = _settingsVersion;

        if (File.Exists(fileName))
        {
            // If the file is missing, the current version is assumed and the generic deserializer
            // is used.
            settingsVersion = GetVersion(fileName, _settingsVersion, 1);
        }

        var saveBack = false;
        // if old load it into old class, create new class and save new class to file
        if (settingsVersion == 1)
        {

            // creates .bak file with old file content to be available in case of failure
            CreateBakFile(fileName, settingsVersion);
            // The version-1 file is converted, then deleted, and saveBack makes the converted
            // settings be written to the new location below.
            ret = new PDMSettingsAPI(PDMSettingsAPIV1.FromXmlFile(fileName));


            // delete old setup file
            File.Delete(fileName);
            saveBack = true;
            
        }
        else
        {
            ret = FromXmlFile<PDMSettingsAPI>(fileName);
        }

        // Deserialized sections do not link back to ret, so the links are set here; every section
        // must be non-null at this point or this throws.
        ret.ColorSettings.PDMSettingsAPI = ret;
        ret.OthersSettings.PDMSettingsAPI = ret;
        ret.ImportSettings.PDMSettingsAPI = ret;
        ret.LoggingSettings.PDMSettingsAPI = ret;
		ret.ViewOptions.PDMSettingsAPI = ret;

        // For a migrated file, this differs from the name that was just read.
        ret.FileName = fileName = CalcFileName;

        if (saveBack)
            ret.Save();

        // The snapshot is taken after any save back, so a freshly loaded or migrated object
        // reports no changes.
        ret.MakeSaveCopy();

        _instance = ret;

        return ret;
    }


    /// <summary>
    /// Always writes to CalcFileName, not FileName; forceSave writes even when nothing differs from
    /// the snapshot.
    /// </summary>
    public void Save(bool forceSave = false)
    {
        if (string.IsNullOrEmpty(CalcFileName)) return;

        ToXmlFileInternal(CalcFileName, false, forceSave);
    }
    #endregion

    #region To Xml
    public void ToXmlFileInternal(string fileName, bool setAccessToAll, bool forceSave = false)
    {
        SettingsVersion = _settingsVersion;

        // A null snapshot counts as different, so the first save always writes.
        if (forceSave || this != _saveCopy)
        {
            try
            {
                base.ToXmlFileInternal(this, fileName, setAccessToAll);

                // The snapshot is refreshed only after a successful write, so a failed write keeps
                // HasChanges true and the exception is rethrown.
                MakeSaveCopy();
            }
            catch (Exception ex)
            {
                Log.Error("[Save] - ex", ex);
                throw;
            }
        }

        // Runs on every call, even when this file was not rewritten.
        SettingsManager.Instance.PlantToolsSettings.Save();
    }
    #endregion

    #region lock utilities
    [XmlIgnore]
    public LockUtilities LockUtilities
    {
        // Built from FileName at first use; a later FileName change does not reach the existing
        // helper.
        get
        {
            if (_lockUtilities == null)
            {
                _lockUtilities = new LockUtilities(SettingsId, FileName);
            }
            return _lockUtilities;
        }
    }

    public void SetLock()
    {
        LockUtilities.SetLock();
    }

    public void ReleaseLock()
    {
        LockUtilities.ReleaseLock();
    }

    public LockInfo HasLock()
    {
        return LockUtilities.HasLock();
    }
    #endregion

    #region Bulk Update
    /// <summary>
    /// While _bulkUpdate is true, RaiseSettingsChanged only appends to _bulkChanges, which stays
    /// null until the first change.
    /// </summary>
    internal bool _bulkUpdate = false;
    internal List<SettingsChangeType>? _bulkChanges = null;
    #endregion

    #region BeginUpdate/EndUpdate
    /// <summary>
    /// collects multiple changes and raises the event only once
    /// </summary>
    public void BeginUpdate()
    {
        // Calls are not counted, so after nested BeginUpdate calls the first EndUpdate ends
        // batching.
        _bulkUpdate = true;
    }

    /// <summary>
    /// raises the event, if there are any changed collected
    /// </summary>
    public void EndUpdate()
    {
        _bulkUpdate = false;
        // raise the event, if we have some changes collected while uppdating
        if (_bulkChanges != null && _bulkChanges.Count > 0)
        {
            // One event carries all collected changes in order, duplicates included; for example,
            // two Other changes give one event with a list of two. If nothing was collected, no
            // event is raised.
            SettingsChanged?.Invoke(this, new FenroNor.PlantProjectConfig.Configs.PDMSettings.Utils.SettingsChangedEventArgs(_bulkChanges));
            _bulkChanges = null;
        }
    }
    #endregion

    #region Events

    internal void OnSettings_LanguageChanged(object? sender, EventArgs e)
    {
        RaiseSettingsChanged(SettingsChangeType.Other);
    }

	#region RaiseSettingsChanged
	public void RaiseSettingsChanged(SettingsChangeType changeType)
    {
        if (_bulkUpdate)
        {
            if (_bulkChanges == null)
            {
                _bulkChanges = new List<SettingsChangeType>();
            }
            _bulkChanges.Add(changeType); // collect changes and DON'T call event for each change
            return;
        }

        SettingsChanged?.Invoke(this, new FenroNor.PlantProjectConfig.Configs.PDMSettings.Utils.SettingsChangedEventArgs(changeType));
    }
    #endregion
    #endregion
}
