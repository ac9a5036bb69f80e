/*
 * Holds the spec-driven plant tool preferences as one XML-serialized object, stored in a shared
 * folder under CommonApplicationData, with a single shared instance. Loading reads that file, or
 * creates and saves a default file when none exists. It then stores a Clone as SaveCopy and
 * publishes the object as Instance. HasChanges compares the live object with that snapshot through
 * the overloaded operators, which reach Compare, a property-by-property check. ApplyChanges saves
 * when they differ, and RevertChanges copies the snapshot back through AssignFrom. The IsCloning,
 * IsComparing and static IsLoading flags are combined in IsBaseAction, so other code can tell
 * these internal passes apart from real edits.
 */
using FenroNor.PlantProjectConfig.Configs.PSDSettings.Enums;
using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolLogger;
using Autodesk.ProcessPower.ProjectManager;
using log4net;

namespace FenroNor.PlantProjectConfig.Configs.PSDSettings;

/// <summary>
/// The root element and each ElementName fix the file format, so a property can be renamed without
/// breaking existing files only if its ElementName stays the same.
/// </summary>
[XmlRoot("Settings")]
public class PSDSettingsV3 : BaseSettings
{
  #region const, readonly

  private const string SetupFileName = "PlantSpecDriven.xml";

  /// <summary>
  /// AssignFrom writes this into SettingsVersion, and FromXmlFile passes it to
  /// BaseSettingsRaw.GetVersion when reading a file.
  /// </summary>
  public static readonly int _settingsVersion = 3;

  public static readonly Guid SettingsId
    = new Guid("251119a5-4864-4aa0-a978-1be57b320318");

  #endregion

  #region fields

  /// <summary>
  /// Snapshot taken by MakeSaveCopy. While it is null, HasChanges returns true, because operator !=
  /// against null yields true.
  /// </summary>
  private PSDSettingsV3 _saveCopy;

  /// <summary>
  /// Shared instance, filled by the Instance getter, by Load when it creates a new file, and by
  /// FromXmlFile.
  /// </summary>
  private static PSDSettingsV3 _instance;

  #endregion

  #region events

  /// <summary>
  /// Raised by the ShowPSDPalette setter only when the value actually changes.
  /// </summary>
  public event EventHandler ShowPSDPaletteSettingChanged;

  #endregion

  #region initial values

  /// <summary>
  /// XmlSerializer builds the object through the default constructor, so any element missing from
  /// an older file keeps the initializer value given here.
  /// </summary>
  [XmlElement(ElementName = "Notifications")]
  public bool Notifications { get; set; } = true;

  [XmlElement(ElementName = "AttributeFlowDialogResult")]
  public int AttributeFlowDialogResult { get; set; } = 2;

  /// <summary>
  /// Backing field initialized directly, so constructing an object raises no
  /// ShowPSDPaletteSettingChanged.
  /// </summary>
  private bool _showPSDPalette = true;

  [XmlElement(ElementName = "SyncSpec")]
  public bool SyncSpec { get; set; } = true;

  [XmlElement(ElementName = "SyncCatalog")]
  public bool SyncCatalog { get; set; } = true;

  [XmlElement(ElementName = "ShowDrawingsInTree")]
  public bool ShowDrawingsInTree { get; set; } = true;

  [XmlElement(ElementName = "ShowPLSInTree")]
  public bool ShowPLSInTree { get; set; } = true;
  #endregion

  #region properties

  private static ILog Log => LogHelper.Log();

  /// <summary>
  /// The full path is AppDataPath followed by PlantSpecDriven.xml.
  /// </summary>
  public static string CalcFileName => Path.Combine(AppDataPath, SetupFileName);

  public static PSDSettingsV3 Instance
  {
    get
    {
      // Created on first read with constructor defaults only; nothing is read from disk here.
      if (_instance == null)
      {
        _instance = new PSDSettingsV3();
      }

      return _instance;
    }
    internal set => _instance = value;
  }

  [XmlElement(ElementName = "AutoSaveCloseDwgsAcceptAll")]
  public bool AutoSaveCloseDwgsAcceptAll { get; set; }

  [XmlElement(ElementName = "Zoom2ExtentsAcceptAll")]
  public bool Zoom2ExtentsAcceptAll { get; set; }

  [XmlElement(ElementName = "RunAutopipeFlangeOnDwgSave")]
  public bool RunAutopipeFlangeOnDwgSave { get; set; }

  [XmlElement(ElementName = "RunAutopipeBranchOnDwgSave")]
  public bool RunAutopipeBranchOnDwgSave { get; set; }

  [XmlElement(ElementName = "DoNotShowSpecMissingBoxWhileAutopipe")]
  public bool DoNotShowSpecMissingBoxWhileAutopipe { get; set; }

  [XmlElement(ElementName = "DoNotShowPartSelectionDialog")]
  public bool DoNotShowPartSelectionDialog { get; set; }

  [XmlElement(ElementName = "DoNotShowAutoPipeDialogForDefaultFlanges")]
  public bool DoNotShowAutoPipeDialogForDefaultFlanges { get; set; }

  [XmlElement(ElementName = "DoNotShowAutoPipeDialogForFlanges")]
  public bool DoNotShowAutoPipeDialogForFlanges { get; set; }

  [XmlElement(ElementName = "DoNotShowNoNoCatalogDataFoundDialog")]
  public bool DoNotShowNoCatalogDataFoundDialog { get; set; }

  [XmlElement(ElementName = "NoDialogWhenPropagatingAttributeFlow")]
  public bool NoDialogWhenPropagatingAttributeFlow { get; set; }

  [XmlElement(ElementName = "NoDialogWhenExecutingStoredTasks")]
  public bool NoDialogWhenExecutingStoredTasks { get; set; }

  /// <summary>
  /// Defaults to 0, while AttributeFlowDialogResult defaults to 2.
  /// </summary>
  [XmlElement(ElementName = "StoredTasksExecutionDialogResult")]
  public int StoredTasksExecutionDialogResult { get; set; }

  [XmlElement(ElementName = "DeactivatePSDWhenCopyingDrawingToProject")]
  public bool DeactivatePSDWhenCopyingDrawingToProject { get; set; }

  [XmlElement(ElementName = "DeactivatePSDWhenPasting")]
  public bool DeactivatePSDWhenPasting { get; set; }

  [XmlElement(ElementName = "ShowPSDPalette")]
  public bool ShowPSDPalette
  {
    get => _showPSDPalette;
    set
    {
      // Assigning the value it already has, as AssignFrom often does, raises no event.
      if (value != _showPSDPalette)
      {
        _showPSDPalette = value;
        ShowPSDPaletteSettingChanged?.Invoke(this, EventArgs.Empty);
      }
    }
  }

  [XmlElement(ElementName = "TreeDataSource")]
  public TreeDataModelSource TreeDataSource { get; set; }

  [XmlElement(ElementName = "ShowFilteredOutObjects")]
  public bool ShowFilteredOutObjects { get; set; }

  [XmlIgnore]
  public bool IsLoaded { get; set; }

  [XmlIgnore]
  public bool HasErrors => false;
  #endregion

  public bool HasChanges()
  {
    // Goes through the overloaded != and so through Compare, not reference identity.
    return this != SaveCopy;
  }

  public void MakeSaveCopy()
  {
    // Passing true forwards makeSaveCopy to ConnectionSettings.Clone.
    SaveCopy = Clone(true);
  }

  public bool IsValid()
  {
    return true;
  }

  public PSDSettingsV3 Clone(bool makeSaveCopy = false)
  {
    // IsCloning is set on both the new object and this one while AssignFrom runs, so IsBaseAction
    // is true on each; both are reset afterwards.
    var cloned = new PSDSettingsV3()
    {
      IsCloning = IsCloning = true
    };
    cloned.AssignFrom(this, makeSaveCopy);
    cloned.IsCloning = IsCloning = false;
    return cloned;
  }

  public void AssignFrom(PSDSettingsV3 src, bool makeSaveCopy = false)
  {
    AutomaticUpdateCheck = src.AutomaticUpdateCheck;
    // ConnectionSettings is cloned rather than shared, so the snapshot and the live object stay
    // independent; a null source stays null.
    ConnectionSettings = src.ConnectionSettings?.Clone(makeSaveCopy);

    Notifications = src.Notifications;

    AutoSaveCloseDwgsAcceptAll = src.AutoSaveCloseDwgsAcceptAll;

    Zoom2ExtentsAcceptAll = src.Zoom2ExtentsAcceptAll;

    RunAutopipeFlangeOnDwgSave = src.RunAutopipeFlangeOnDwgSave;
    RunAutopipeBranchOnDwgSave = src.RunAutopipeBranchOnDwgSave;
    DoNotShowSpecMissingBoxWhileAutopipe = src.DoNotShowSpecMissingBoxWhileAutopipe;
    DoNotShowPartSelectionDialog = src.DoNotShowPartSelectionDialog;
    DoNotShowAutoPipeDialogForDefaultFlanges = src.DoNotShowAutoPipeDialogForDefaultFlanges;
    DoNotShowAutoPipeDialogForFlanges = src.DoNotShowAutoPipeDialogForFlanges;
    DoNotShowNoCatalogDataFoundDialog = src.DoNotShowNoCatalogDataFoundDialog;

    NoDialogWhenPropagatingAttributeFlow = src.NoDialogWhenPropagatingAttributeFlow;
    AttributeFlowDialogResult = src.AttributeFlowDialogResult;

    NoDialogWhenExecutingStoredTasks = src.NoDialogWhenExecutingStoredTasks;
    StoredTasksExecutionDialogResult = src.StoredTasksExecutionDialogResult;

    DeactivatePSDWhenCopyingDrawingToProject
        = src.DeactivatePSDWhenCopyingDrawingToProject;
    DeactivatePSDWhenPasting = src.DeactivatePSDWhenPasting;
    // Goes through the setter, so a revert that flips this value raises
    // ShowPSDPaletteSettingChanged on the target.
    ShowPSDPalette = src.ShowPSDPalette;
    SyncSpec = src.SyncSpec;
    SyncCatalog = src.SyncCatalog;
    ShowDrawingsInTree = src.ShowDrawingsInTree;
    ShowPLSInTree = src.ShowPLSInTree;
    TreeDataSource = src.TreeDataSource;
    ShowFilteredOutObjects = src.ShowFilteredOutObjects;

    FileName = src.FileName.StringCopy();

    // Always the current version (3), whatever the source held.
    SettingsVersion = _settingsVersion;
  }

  public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
  {
    // Saves only when the object differs from SaveCopy. The local prjSettingsChanged stays false,
    // so prjDbChanges keeps the value the caller passed in.
    var hasChanges = HasChanges();

    var prjSettingsChanged = false;

    if (hasChanges)
    {
      Save();
    }

    prjDbChanges |= prjSettingsChanged;

    return hasChanges;
  }

  public void RevertChanges()
  {
    // With no snapshot the object falls back to constructor defaults. makeSaveCopy is false here,
    // so ConnectionSettings is cloned with false.
    AssignFrom(SaveCopy ?? new PSDSettingsV3());
  }

  #region comparison

  public bool Compare(PSDSettingsV3 second)
  {
    // IsComparing stays set for the whole check, and the finally block clears it on every return
    // path.
    IsComparing = true;

    try
    {
      // Casting to object makes this a plain reference null check that skips the overloaded
      // operator.
      if ((object)second == null)
      {
        return false;
      }

      if (AutomaticUpdateCheck != second.AutomaticUpdateCheck
          || ConnectionSettings != second.ConnectionSettings)
      {
        return false;
      }

      if (Notifications != second.Notifications)
      {
        return false;
      }

      if (AutoSaveCloseDwgsAcceptAll != second.AutoSaveCloseDwgsAcceptAll
          || Zoom2ExtentsAcceptAll != second.Zoom2ExtentsAcceptAll
          || RunAutopipeFlangeOnDwgSave != second.RunAutopipeFlangeOnDwgSave
          || RunAutopipeBranchOnDwgSave != second.RunAutopipeBranchOnDwgSave)
      {
        return false;
      }

      if (DoNotShowSpecMissingBoxWhileAutopipe != second.DoNotShowSpecMissingBoxWhileAutopipe
          || DoNotShowPartSelectionDialog != second.DoNotShowPartSelectionDialog
          || DoNotShowAutoPipeDialogForDefaultFlanges != second.DoNotShowAutoPipeDialogForDefaultFlanges
          || DoNotShowAutoPipeDialogForFlanges != second.DoNotShowAutoPipeDialogForFlanges
          || DoNotShowNoCatalogDataFoundDialog != second.DoNotShowNoCatalogDataFoundDialog)
      {
        return false;
      }

      if (NoDialogWhenPropagatingAttributeFlow != second.NoDialogWhenPropagatingAttributeFlow
          || AttributeFlowDialogResult != second.AttributeFlowDialogResult)
      {
        return false;
      }

      if (NoDialogWhenExecutingStoredTasks != second.NoDialogWhenExecutingStoredTasks
          || StoredTasksExecutionDialogResult != second.StoredTasksExecutionDialogResult)
      {
        return false;
      }

      if (DeactivatePSDWhenCopyingDrawingToProject != second.DeactivatePSDWhenCopyingDrawingToProject
          || DeactivatePSDWhenPasting != second.DeactivatePSDWhenPasting)
      {
        return false;
      }

      if (ShowPSDPalette != second.ShowPSDPalette)
      {
        return false;
      }

      if (SyncSpec != second.SyncSpec
          || SyncCatalog != second.SyncCatalog)
      {
        return false;
      }

      if (ShowDrawingsInTree != second.ShowDrawingsInTree
          || ShowPLSInTree != second.ShowPLSInTree
          || TreeDataSource != second.TreeDataSource
          || ShowFilteredOutObjects != second.ShowFilteredOutObjects)
      {
        return false;
      }

      return true;
    }
    finally
    {
      IsComparing = false;
    }
  }

  /// <summary>
  /// Two nulls are equal, and exactly one null is unequal. Otherwise both arguments are cast, so a
  /// non-PSDSettingsV3 argument throws InvalidCastException instead of returning false.
  /// </summary>
  public static bool Equals(object first, object second)
  {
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

    return ((PSDSettingsV3)first).Compare((PSDSettingsV3)second);
  }

  public override bool Equals(object second)
  {
    if (second == null)
    {
      return false;
    }

    // An argument of any other type simply gives false.
    return second is PSDSettingsV3 && Compare((PSDSettingsV3)second);
  }

  public static bool operator ==(
    PSDSettingsV3 first,
    PSDSettingsV3 second)
  {
    // The object casts select the static Equals above, which handles null operands before calling
    // Compare.
    return Equals((object)first, (object)second);
  }

  public static bool operator !=(
    PSDSettingsV3 first,
    PSDSettingsV3 second)
  {
    return !Equals((object)first, (object)second);
  }

  public override int GetHashCode()
  {
    // Starts at 21. Each step multiplies by 3 and XORs the next property's hash, over the same
    // properties Compare checks, so equal objects hash alike. Example: with h = 21 and a true bool
    // (hash 1), the next h is 63 ^ 1 = 62.
    int h = unchecked(7 * 3);

    h = h ^ AutomaticUpdateCheck.GetHashCode();
    h = (h * 3) ^ (ConnectionSettings?.GetHashCode() ?? 0);

    h = (h * 3) ^ Notifications.GetHashCode();

    h = (h * 3) ^ AutoSaveCloseDwgsAcceptAll.GetHashCode();
    h = (h * 3) ^ Zoom2ExtentsAcceptAll.GetHashCode();
    h = (h * 3) ^ RunAutopipeFlangeOnDwgSave.GetHashCode();
    h = (h * 3) ^ RunAutopipeBranchOnDwgSave.GetHashCode();
    h = (h * 3) ^ DoNotShowSpecMissingBoxWhileAutopipe.GetHashCode();
    h = (h * 3) ^ DoNotShowPartSelectionDialog.GetHashCode();
    h = (h * 3) ^ DoNotShowAutoPipeDialogForDefaultFlanges.GetHashCode();
    h = (h * 3) ^ DoNotShowAutoPipeDialogForFlanges.GetHashCode();
    h = (h * 3) ^ DoNotShowNoCatalogDataFoundDialog.GetHashCode();

    h = (h * 3) ^ NoDialogWhenPropagatingAttributeFlow.GetHashCode();
    h = (h * 3) ^ AttributeFlowDialogResult.GetHashCode();

    h = (h * 3) ^ NoDialogWhenExecutingStoredTasks.GetHashCode();
    h = (h * 3) ^ StoredTasksExecutionDialogResult.GetHashCode();

    h = (h * 3) ^ DeactivatePSDWhenCopyingDrawingToProject.GetHashCode();
    h = (h * 3) ^ DeactivatePSDWhenPasting.GetHashCode();
    h = (h * 3) ^ ShowPSDPalette.GetHashCode();
    h = (h * 3) ^ SyncSpec.GetHashCode();
    h = (h * 3) ^ SyncCatalog.GetHashCode();
    h = (h * 3) ^ ShowDrawingsInTree.GetHashCode();
    h = (h * 3) ^ ShowPLSInTree.GetHashCode();
    h = (h * 3) ^ TreeDataSource.GetHashCode();
    h = (h * 3) ^ ShowFilteredOutObjects.GetHashCode();

    return h;
  }
  #endregion

  #region private properties
  /// <summary>
  /// Machine-wide location (ProgramData on Windows), so every user on the machine shares one file.
  /// </summary>
  private static string AppDataPath
    => Path.Combine(
      Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
      "FenroNor", "PlantTools", "PlantSpecDriven");
  #endregion

  #region properties

  [XmlIgnore]
  public PSDSettingsV3 SaveCopy
  {
    get { return _saveCopy; }
    set { _saveCopy = value; }
  }

  /// <summary>
  /// True while this object is comparing or cloning, or while any instance is loading, because
  /// IsLoading is static.
  /// </summary>
  [XmlIgnore]
  public bool IsBaseAction => IsComparing || IsLoading || IsCloning;

  [XmlIgnore]
  public bool IsComparing { get; set; }

  /// <summary>
  /// Static, so one flag covers every instance.
  /// </summary>
  [XmlIgnore]
  public static bool IsLoading { get; set; }

  [XmlIgnore]
  internal bool IsCloning { get; set; }
  #endregion

  #region loading
  /// <summary>
  /// Uses nothing from this object. An existing file goes through FromXmlFile, which takes the
  /// snapshot and sets _instance. Otherwise a default object is created, its FileName set, and it
  /// is written to disk before being snapshotted and published.
  /// </summary>
  public PSDSettingsV3 Load()
  {
    PSDSettingsV3 instance = null;

    var fileName = CalcFileName;

    if (File.Exists(fileName))
    {
      instance = FromXmlFile(fileName);
    }
    else
    {
      instance = new PSDSettingsV3()
      {
        FileName = fileName
      };

      instance.Save();

      instance.MakeSaveCopy();
      _instance = instance;
    }

    return instance;
  }

  public static PSDSettingsV3 FromXmlFile(string fileName)
  {
    PSDSettingsV3 instance = null;

    if (File.Exists(fileName))
    {
      // The returned version is discarded; only the call itself takes effect here.
      _ = BaseSettingsRaw.GetVersion(fileName, _settingsVersion,
                                      1, false);
    }

    var version = 0;

    instance = BaseSettingsRaw.FromXmlFile<PSDSettingsV3>(fileName);
    // FileName becomes CalcFileName whatever path was read, and so does the local fileName.
    instance.FileName = fileName = CalcFileName;

    if (version != 0)
    {
      instance.Save();
    }

    // The snapshot is taken after loading, so later edits are measured against the values as read.
    instance.MakeSaveCopy();

    _instance = instance;

    return instance;
  }

  public static PSDSettingsV3 LoadSettings()
  {
    // Instance creates a default object only to call Load. Load then returns a new object, and
    // that object also becomes Instance.
    return Instance.Load();
  }

  #endregion
}
