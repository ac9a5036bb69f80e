/*
 * Holds the plant-spec-driven tool's settings as one XML document, split into sections (Autopipe,
 * Preferences, CopyPaste, Synchronize, TreeSettings) plus two flags, with a process-wide shared
 * instance. FromXmlFile reads the file. It converts version 3 or older files through
 * PSDSettingsV3, re-links every section to its owner, and replaces the shared instance. A snapshot
 * taken by MakeSaveCopy is the baseline: HasChanges, Save and ToXmlFileInternal compare against it
 * with the overloaded equality operators, and each successful write refreshes it. Clone and
 * AssignFrom copy values section by section, and lock methods wrap a lazily created LockUtilities.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using FenroNor.PlantProjectConfig.Configs.PSDSettings.BaseData;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.PSDSettings
{
  [XmlRoot("Settings")]
  public class PSDSettings : BaseSettingsRaw
  {
    public const string SetupFileName = "PlantSpecDriven.xml";

    /// <summary>
    /// Current schema version, stamped into every saved file; FromXmlFile treats files reporting 3
    /// or lower as the older flat format.
    /// </summary>
    public static readonly int _settingsVersion = 4;

    /// <summary>
    /// Fixed identity passed to LockUtilities together with the file name.
    /// </summary>
    public static readonly Guid SettingsId = new Guid("df46cf81-c61d-47c4-9b54-ca3ed2941c57");

    #region Private fields
    private static log4net.ILog Log => LogHelper.Log();

    /// <summary>
    /// Defaults to true so a new or converted settings object shows the palette unless told
    /// otherwise.
    /// </summary>
    private bool _showPSDPalette = true;

    private static PSDSettings _instance;

    private LockUtilities _lockUtilities;
    #endregion
    #region Public properties
    /// <summary>
    /// Built under the machine-wide common application data folder, not a per-user folder, so every
    /// user of the machine reads and writes the same file.
    /// </summary>
    private static string AppDataPath =>
        Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
            "Fabrikam Software",
            "PlantTools",
            "PlantSpecDriven"
        );

    [XmlElement(ElementName = "Notifications")]
    public bool Notifications { get; set; } = true;

    /// <summary>
    /// Runs for every new instance, including ones XmlSerializer creates, so no section is ever
    /// null before deserialization or AssignFrom replaces them.
    /// </summary>
    public PSDSettings()
    {
      UpdatePSDSettings();
      SettingsVersion = _settingsVersion;
    }

    /// <summary>
    /// Chains to the default constructor first, so the new object has its own sections before the
    /// legacy values are copied in.
    /// </summary>
    public PSDSettings(PSDSettingsV3 src) : this()
    {
      AssignFrom(src);
    }

    public static string CalcFileName => Path.Combine(AppDataPath, SetupFileName);

    /// <summary>
    /// Created lazily with default values if nothing has been loaded yet; FromXmlFile later
    /// replaces it with the loaded object.
    /// </summary>
    public static PSDSettings Instance
    {
      get
      {
        if (_instance == null)
        {
          _instance = new PSDSettings();
        }
        return _instance;
      }
      internal set
      {
        _instance = value;
      }
    }

    [XmlElement(ElementName = "Autopipe")]
    public PSDSettingsAutopipe Autopipe { get; set; }

    [XmlElement(ElementName = "Preferences")]
    public PSDSettingsPreferences Preferences { get; set; }

    [XmlElement(ElementName = "CopyPaste")]
    public PSDSettingsCopyPaste CopyPaste { get; set; }

    [XmlElement(ElementName = "ShowPSDPalette")]
    public bool ShowPSDPalette
    {
      get
      {
        return _showPSDPalette;
      }
      set
      {
        // Returns early so the change event fires only on a real change. Setting the same value
        // again, as AssignFrom and the loaders do, raises nothing.
        if (value == _showPSDPalette) return;

        _showPSDPalette = value;

        ShowPSDPaletteSettingChanged?.Invoke(this, EventArgs.Empty);
      }
    }

    public event EventHandler ShowPSDPaletteSettingChanged;

    [XmlElement(ElementName = "Synchronize")]
    public PSDSettingsSynchronize Synchronize { get; set; }

    [XmlElement(ElementName = "TreeSettings")]
    public PSDSettingsTreeSettings TreeSettings { get; set; }
    #endregion

    #region Non-standard properties
    [XmlIgnore]
    public PSDSettings SaveCopy { get; set; }

    [XmlIgnore]
    public bool IsLoaded { get; set; }

    [XmlIgnore]
    public new bool HasErrors => false;
    #endregion
    #region Public methods
    /// <summary>
    /// Uses the overloaded != operator. With no snapshot yet, Equals sees a null second value and
    /// returns false, so HasChanges reports true.
    /// </summary>
    public bool HasChanges()
    {
      return this != SaveCopy;
    }

    public void MakeSaveCopy()
    {
      SaveCopy = Clone(true);
    }

    public new bool IsValid()
    {
      return true;
    }

    public PSDSettings Clone(bool makeSaveCopy = false)
    {
      // The chained assignment sets IsCloning on this object and then on the clone, so
      // IsBaseAction is true on both while values are copied.
      var clone = new PSDSettings
      {
        IsCloning = IsCloning = true
      };

      clone.AssignFrom(this, makeSaveCopy);

      clone.IsCloning = IsCloning = false;

      return clone;
    }

    /// <summary>
    /// Sections are cloned, not shared, so editing the copy leaves the source untouched. A null
    /// section in the source stays null here. ShowPSDPalette goes through its setter and may raise
    /// the change event on this object.
    /// </summary>
    public void AssignFrom(PSDSettings src, bool makeSaveCopy = false)
    {
      Notifications = src.Notifications;
      Autopipe = src.Autopipe?.Clone(makeSaveCopy);
      Preferences = src.Preferences?.Clone(makeSaveCopy);
      CopyPaste = src.CopyPaste?.Clone(makeSaveCopy);
      ShowPSDPalette = src.ShowPSDPalette;
      Synchronize = src.Synchronize?.Clone(makeSaveCopy);
      TreeSettings = src.TreeSettings?.Clone(makeSaveCopy);

      FileName = src.FileName.StringCopy();
      SettingsVersion = _settingsVersion;
    }

    public void AssignFrom(PSDSettingsV3 src, bool makeSaveCopy = false)
    {
      // Any exception is logged and swallowed, so an object can be left with only part of the
      // legacy values copied.
      try
      {
        // Values which have moved over to PlantToolsSettings
        // So that single AutomaticUpdateCheck and ConnectionSettings are synchronized between PT settings
        if (!SettingsManager.Instance.PlantToolsSettings.IsLoaded)
        {
          SettingsManager.Instance.PlantToolsSettings.AutomaticUpdateCheck = src.AutomaticUpdateCheck;
          SettingsManager.Instance.PlantToolsSettings.ConnectionSettings = src.ConnectionSettings?.Clone(makeSaveCopy);
        }

        Notifications = src.Notifications;
        // Each section is built new with this object as owner, because the legacy format stores
        // all values flat on one object.
        Autopipe = new PSDSettingsAutopipe(this)
        {
          AutoSaveCloseDwgsAcceptAll = src.AutoSaveCloseDwgsAcceptAll,
          Zoom2ExtentsAcceptAll = src.Zoom2ExtentsAcceptAll,
          RunAutopipeFlangeOnDwgSave = src.RunAutopipeFlangeOnDwgSave,
          RunAutopipeBranchOnDwgSave = src.RunAutopipeBranchOnDwgSave
        };
        Preferences = new PSDSettingsPreferences(this)
        {
          DoNotShow = new PSDSettingsPreferencesDoNotShow(this)
          {
            DoNotShowSpecMissingBoxWhileAutopipe = src.DoNotShowSpecMissingBoxWhileAutopipe,
            DoNotShowPartSelectionDialog = src.DoNotShowPartSelectionDialog,
            DoNotShowAutoPipeDialogForDefaultFlanges = src.DoNotShowAutoPipeDialogForDefaultFlanges,
            DoNotShowAutoPipeDialogForFlanges = src.DoNotShowAutoPipeDialogForFlanges,
            DoNotShowNoCatalogDataFoundDialog = src.DoNotShowNoCatalogDataFoundDialog
          },
          AttributeFlowDialog = new PSDSettingsPreferencesAttributeFlowDialog(this)
          {
            NoDialogWhenPropagatingAttributeFlow = src.NoDialogWhenPropagatingAttributeFlow,
            AttributeFlowDialogResult = src.AttributeFlowDialogResult
          },
          StoredTasksExecution = new PSDSettingsPreferencesStoredTasksExecution(this)
          {
            NoDialogWhenExecutingStoredTasks = src.NoDialogWhenExecutingStoredTasks,
            StoredTasksExecutionDialogResult = src.StoredTasksExecutionDialogResult
          }
        };
        CopyPaste = new PSDSettingsCopyPaste(this)
        {
          DeactivatePSDWhenCopyingDrawingToProject = src.DeactivatePSDWhenCopyingDrawingToProject,
          DeactivatePSDWhenPasting = src.DeactivatePSDWhenPasting
        };
        ShowPSDPalette = src.ShowPSDPalette;
        Synchronize = new PSDSettingsSynchronize(this)
        {
          SyncSpec = src.SyncSpec,
          SyncCatalog = src.SyncCatalog
        };
        TreeSettings = new PSDSettingsTreeSettings(this)
        {
          ShowDrawingsInTree = src.ShowDrawingsInTree,
          ShowPLSInTree = src.ShowPLSInTree,
          TreeDataSource = src.TreeDataSource,
          ShowFilteredOutObjects = src.ShowFilteredOutObjects
        };

        FileName = src.FileName.StringCopy();
        SettingsVersion = _settingsVersion;
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
      }
    }

    public bool ApplyChanges(
        Autodesk.ProcessPower.ProjectManager.Project prj,
        bool isLastPrj,
        ref bool prjDbChanges,
        Dictionary<string, object> valueSave)
    {
      // Writes the file only when the object differs from its snapshot, and returns whether it
      // did. anyChange is never set here, so prjDbChanges keeps the value passed in.
      bool hasChanges = HasChanges();
      bool anyChange = false;

      if (hasChanges)
      {
        Save();
      }

      prjDbChanges |= anyChange;

      return hasChanges;
    }

    public void RevertChanges()
    {
      // Falls back to a default-valued object when no snapshot exists, which resets every value to
      // its default.
      AssignFrom(SaveCopy != null ? SaveCopy : new PSDSettings());
    }

    public bool Compare(PSDSettings second)
    {
      // Marks the object as comparing. The finally block clears the flag even on an early return
      // or exception, so IsBaseAction never stays true.
      IsComparing = true;

      try
      {
        if (second == null) return false;
        // Sections are compared with their own != operators. Whether that compares values or
        // references depends on how those types define it.
        if (Notifications != second.Notifications ||
            Autopipe != second.Autopipe ||
            Preferences != second.Preferences ||
            CopyPaste != second.CopyPaste ||
            ShowPSDPalette != second.ShowPSDPalette ||
            Synchronize != second.Synchronize ||
            TreeSettings != second.TreeSettings
            ) return false;

        return true;
      }
      finally
      {
        IsComparing = false;
      }
    }

    /// <summary>
    /// The null checks run on object-typed values, so they compare references and do not call back
    /// into the overloaded operators. The casts throw if either argument is non-null but not a
    /// PSDSettings.
    /// </summary>
    public static bool Equals(object first, object second)
    {
      if (first == null && second == null) return true;

      if (first == null) return false;
      if (second == null) return false;

      return ((PSDSettings)first).Compare((PSDSettings)second);
    }

    public override bool Equals(object second)
    {
      if (second == null) return false;

      return second is PSDSettings && Compare((PSDSettings)second);
    }

    public static bool operator ==(PSDSettings first, PSDSettings second)
    {
      return Equals(first, second);
    }

    public static bool operator !=(PSDSettings first, PSDSettings second)
    {
      return !Equals(first, second);
    }

    /// <summary>
    /// Starts from 21 and, for each member Compare checks, XORs in its hash and multiplies by 3.
    /// </summary>
    public override int GetHashCode()
    {
      int hash = unchecked(7 * 3);

      hash = (hash ^ Notifications.GetHashCode()) * 3;
      hash = (hash ^ Autopipe?.GetHashCode() ?? 0) * 3;
      hash = (hash ^ Preferences?.GetHashCode() ?? 0) * 3;
      hash = (hash ^ CopyPaste?.GetHashCode() ?? 0) * 3;
      hash = (hash ^ ShowPSDPalette.GetHashCode()) * 3;
      hash = (hash ^ Synchronize?.GetHashCode() ?? 0) * 3;
      hash = hash ^ TreeSettings?.GetHashCode() ?? 0;

      return hash;
    }

    #endregion Public methods
    #region ComparisonMethods
    [XmlIgnore]
    public bool IsBaseAction => IsComparing || IsLoading || IsCloning;

    [XmlIgnore]
    public bool IsComparing { get; set; }

    [XmlIgnore]
    public static bool IsLoading { get; set; }

    [XmlIgnore]
    internal bool IsCloning { get; set; }
    #endregion ComparisonMethods
    #region IO Methods
    /// <summary>
    /// Does not read or change this object's values. It returns the loaded file, or else a new
    /// default object that is saved immediately. A missing snapshot makes the new object differ, so
    /// Save writes it.
    /// </summary>
    public PSDSettings Load()
    {
      PSDSettings ret = null;

      string fileName = CalcFileName;
      if (System.IO.File.Exists(fileName))
      {
        ret = FromXmlFile(fileName);
      }
      else
      {
        ret = new PSDSettings
        {
          FileName = fileName
        };

        ret.Save();
      }

      return ret;
    }

    public static PSDSettings FromXmlFile(string fileName)
    {
      PSDSettings ret = null;
      int fileSettingsVersion = _settingsVersion;

      if (System.IO.File.Exists(fileName))
      {
        // The default of 4 stands unless the file exists and reports another version.
        fileSettingsVersion = GetVersion(fileName, fileSettingsVersion, 1);
      }

      bool saveRequested = false;

      if (fileSettingsVersion <= 3)
      {
        // Backs up the old file before conversion, because the save below overwrites it in the new
        // layout.
        CreateBakFile(fileName, fileSettingsVersion);
        ret = new PSDSettings(PSDSettingsV3.FromXmlFile(fileName));
        saveRequested = true;
      }
      else
      {
        ret = FromXmlFile<PSDSettings>(fileName);
      }

      // XmlSerializer creates sections without an owner and replaces the ones set in the
      // constructor, so the back-references must be restored here.
      ret.UpdatePSDSettings();

      // The stored name is always the standard path, whatever path was read, so later saves go to
      // the standard file.
      ret.FileName = fileName = CalcFileName;

      if (saveRequested)
      {
        ret.Save();
      }

      ret.IsLoaded = true;
      // Taken after any conversion save, so a freshly loaded object reports no changes.
      ret.MakeSaveCopy();

      _instance = ret;

      return ret;
    }

    private void UpdatePSDSettings()
    {
      if (Autopipe == null)
      {
        Autopipe = new PSDSettingsAutopipe(this);
      }
      else
      {
        Autopipe.PSDSettings = this;
      }

      if (Preferences == null)
      {
        Preferences = new PSDSettingsPreferences(this);
      }
      else
      {
        Preferences.PSDSettings = this;
      }

      if (CopyPaste == null)
      {
        CopyPaste = new PSDSettingsCopyPaste(this);
      }
      else
      {
        CopyPaste.PSDSettings = this;
      }

      if (Synchronize == null)
      {
        Synchronize = new PSDSettingsSynchronize(this);
      }
      else
      {
        Synchronize.PSDSettings = this;
      }

      if (TreeSettings == null)
      {
        TreeSettings = new PSDSettingsTreeSettings(this);
      }
      else
      {
        TreeSettings.PSDSettings = this;
      }

      SettingsVersion = _settingsVersion;
    }

    public void Save(bool forceSave = false)
    {
      // Always writes to the standard path, not to FileName.
      if (!string.IsNullOrEmpty(CalcFileName))
      {
        ToXmlFileInternal(CalcFileName, false, forceSave);
      }
    }

    public void ToXmlFileInternal(string fileName, bool setAccessToAll, bool forceSave = false)
    {
      SettingsVersion = _settingsVersion;

      // Writes only if forced or if the object differs from its snapshot. The snapshot is
      // refreshed only after a successful write, so a failed write still counts as unsaved.
      if (forceSave || this != SaveCopy)
      {
        try
        {
          base.ToXmlFileInternal(this, fileName, setAccessToAll);
          MakeSaveCopy();
        }
        catch (Exception ex)
        {
          Log.Error("[Save] - ex", ex);
          throw;
        }
      }

      // Runs even when this file was not written, so tool settings changed during legacy
      // conversion are also saved.
      SettingsManager.Instance.PlantToolsSettings.Save();
    }

    public static void SaveAssemblies(PSDSettings config)
    {
      config.Save();
    }
    #endregion IO Methods

    #region Lock Methods
    [XmlIgnore]
    public LockUtilities LockUtilities
    {
      get
      {
        // Created once from the FileName at first use; later changes to FileName do not reach the
        // cached instance.
        if (_lockUtilities == null)
        {
          _lockUtilities = new LockUtilities(SettingsId, FileName, false);
        }
        return _lockUtilities;
      }
    }

    public void SetLock()
    {
      LockUtilities.SetLock(null);
    }

    public void ReleaseLock()
    {
      LockUtilities.ReleaseLock(null);
    }

    public LockInfo HasLock()
    {
      return LockUtilities.HasLock(null);
    }
    #endregion Lock Methods
  }
}
