/*
 * Holds the project's off-page connector settings: attribute names, state colors, per-class
 * property mappings and merge and dialog switches. It persists them as an XML file under the
 * current project folder. Load reads that file or, when it is missing, builds defaults and writes
 * them once with the saved event muted. Load then upgrades older versions, takes a SaveCopy
 * baseline, adds any missing default state colors and stores the result as the shared Instance.
 * HasChanges compares the object with SaveCopy through the overloaded operators and Compare, and
 * Save writes only when they differ, refreshing SaveCopy and raising OPCSettingsSaved afterwards.
 * AllMappings lays a class's mappings over the shared Connectors ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using Autodesk.ProcessPower.ProjectManager;

namespace FenroNor.PlantProjectConfig.Configs.OffPageConnectorConfig;

public sealed class OPCSettings : ConfigsBase
{
    /// <summary>
    /// Each of these string properties starts from the matching name in OPCSettingsConstants. A
    /// loaded XML file or AssignFrom can replace it, and Compare and GetHashCode include every one
    /// of them.
    /// </summary>
    public string ProjectCategory { get; set; } =
        OPCSettingsConstants.ProjectCategory;

    public string ProjectGUID { get; set; } =
        OPCSettingsConstants.ProjectGUID;

    public string OPCFLowDirection { get; set; } =
        OPCSettingsConstants.OPCFLowDirection;

    public string OPCLinkStatus { get; set; } =
        OPCSettingsConstants.OPCLinkStatus;

    public string OPCLinkedProjectURL { get; set; } =
        OPCSettingsConstants.OPCLinkedProjectURL;

    public string OPCLinkedProjectGUID { get; set; } =
        OPCSettingsConstants.OPCLinkedProjectGUID;

    public string OPCLinkedOPCPnPID { get; set; } =
        OPCSettingsConstants.OPCLinkedOPCPnPID;

    public string OPCLinkedOPCGUID { get; set; } =
        OPCSettingsConstants.OPCLinkedOPCGUID;

    public string ObjectGUID { get; set; } =
        OPCSettingsConstants.ObjectGUID;

    /// <summary>
    /// Each entry pairs a state Name with a comma-separated color string such as "255,0,0".
    /// GetColorString looks entries up by Name, and Load appends any default entry whose Name is
    /// missing.
    /// </summary>
    public List<OPCColorPair> OPCStateColors { get; set; } =
        new List<OPCColorPair>();

    /// <summary>
    /// Entries are looked up by Class: AllMappings reads the requested class and the "Connectors"
    /// entry, and Compare matches entries by Class.
    /// </summary>
    public List<OPCClassConfiguration> OPCClassConfigurations { get; set; } =
        new List<OPCClassConfiguration>();

    public int DisconnectDialogOption
    {
         get ;set ;
    } = -1;


    public bool ExecuteSynchStylesOnDisconnect { get; set; } = true;

    public string FromToPropertyValueDelimiter { get; set; } = ",";

    /// <summary>
    /// Only the state color list is filled here. Every other member keeps its property initializer,
    /// which gives the constant attribute names, an empty class configuration list, a "," delimiter
    /// and the switch defaults. Load also uses this list as the reference for colors missing from a
    /// file.
    /// </summary>
    public static OPCSettings Default()
    {
        var settings = new OPCSettings
        {
            OPCStateColors = new List<OPCColorPair>
            {
                new OPCColorPair { Name = "Unconnected", Color = "255,0,0" },
                new OPCColorPair { Name = "Connected", Color = "0,255,0" },
                new OPCColorPair { Name = "ConnectedWithInconsistency", Color = "0,255,255" },
                new OPCColorPair { Name = "ConnectedWithOtherProject", Color = "255,0,255" },
                new OPCColorPair { Name = "ConnectedWithOtherProjectWithInconsistency", Color = "255,128,0" },
                new OPCColorPair { Name = "UnknownFlowDirection", Color = "0,128,255"},
                new OPCColorPair { Name = "FlowDirectionConflict", Color = "0,176,240"},
                new OPCColorPair { Name = "AttributeFlowTaskList", Color = "79,129,189"}
            },
        };

        return settings;
    }

    public string GetColorString(string colorName)
    {
        // Find returns the first entry whose Name matches exactly (case-sensitive). A missing
        // entry, or a null, empty or whitespace color, falls back to "255,255,255".
        var clrStr = OPCStateColors.Find((o) => o.Name == colorName)?.Color;

        if (string.IsNullOrWhiteSpace(clrStr))
            clrStr = "255,255,255";

        return clrStr;
    }

    /// <summary>
    /// Connector mappings go in first, keyed "PIDClass.PIDProperty", and the class's own mappings
    /// then override them by property name. For example, Connectors holds {PIDClass "Connectors",
    /// PIDProperty "Size"} and Valve holds {PIDClass "Valve", PIDProperty "Size"}. The key
    /// "Connectors.Size" is removed and "Valve.Size" is added, so the result holds only the Valve
    /// mapping for Size. An unknown className yields just the connector mappings. Among duplicate
    /// keys, the later mapping wins.
    /// </summary>
    public List<OPCMapping> AllMappings(string className)
    {
        List<OPCMapping> mappings =
            OPCClassConfigurations.Find((o) => o.Class == className)?.Mappings
            ?? new List<OPCMapping>();

        var connMappings =
            OPCClassConfigurations.Find((o) => o.Class == "Connectors")?.Mappings
            ?? new List<OPCMapping>();

        var dict = new Dictionary<string, OPCMapping>();

        foreach (var map in connMappings)
        {
            var key = $"{map.PIDClass}.{map.PIDProperty}";

            dict[key] = map;
        }

        foreach (var map in mappings)
        {
            var key = $"Connectors.{map.PIDProperty}";

            // Only a connector mapping whose PIDClass is literally "Connectors" can be displaced
            // here. A mapping stored under any other PIDClass stays next to the class mapping.
            if (dict.ContainsKey(key))
                dict.Remove(key);

            key = $"{map.PIDClass}.{map.PIDProperty}";

            dict[key] = map;
        }

        return new List<OPCMapping>(dict.Values);
    }

    #region 実装: ISettingsSaver

    /// <summary>
    /// Backing field for Instance. Load overwrites it with its result, including null when loading
    /// throws. After that, the next read of Instance falls back to Default().
    /// </summary>
    private static OPCSettings _instance;
    /// <summary>
    /// Load sets this around its first write of a default file so that write does not raise
    /// OPCSettingsSaved. Because it is static, it mutes the event for every instance while it is
    /// set.
    /// </summary>
    private static bool _suppressSettingsSavedEvent;

    public readonly static Guid _settingsId = new Guid("c927597d-cbb1-4d5d-9bb8-592576c3e038");

    /// <summary>
    /// Raised with a null sender and EventArgs.Empty after each successful write in Save, unless it
    /// is muted.
    /// </summary>
    public static event EventHandler OPCSettingsSaved;

    #endregion

    /// <summary>
    /// Reading FileName here recomputes the path from the current project folder on every
    /// construction. That read also sets _isValidFileName, which Save checks before writing.
    /// </summary>
    public OPCSettings() : base(_settingsId, FileName, ActualSettingsVersion)
    {
    }

    #region 実装: 継承

    #region Instance

    /// <summary>
    /// Created lazily from Default() without reading disk. Only Load fills it from the file.
    /// </summary>
    public static OPCSettings Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Default();
            }
            return _instance;
        }
        internal set => _instance = value;
    }

    #endregion

    [XmlIgnore]
    public bool IsLoaded { get; set; }

    [XmlIgnore]
    public static string FileName
    {
        get
        {
            // The path is rebuilt on every read from the current project folder. With a folder it
            // is <folder>\ACPlantTools\PlantExpressTools\OffPageConnectors\OPCSettings.xml. With a
            // null or empty folder it is only that relative path.
            var PrjFolderPath = FenroNor.AcPlant.Project.PlantProject_.ProjectFolderPath;

            _isValidFileName = !string.IsNullOrEmpty(_fileName) && PrjFolderPath == _projectFolderPath;
            _projectFolderPath = PrjFolderPath;
            _fileName = System.IO.Path.Combine(
                (!string.IsNullOrEmpty(_projectFolderPath)) ? System.IO.Path.Combine(_projectFolderPath, OPCSettingsProjectRelativeFolder) : OPCSettingsProjectRelativeFolder,
                OPCSettingsConfigurationFile
            );
            _isValidFileName = true;

            return _fileName;
        }
        internal set => _fileName = value;
    }

    /// <summary>
    /// Instance.FileName用 Getter/Setter
    /// </summary>
    [XmlIgnore]
    public string InternalFileName
    {
        get => FileName;
        set => _fileName = value;
    }


    #region メソッド

    /// <summary>
    /// 設定読込
    /// </summary>
    /// <returns></returns>
    public OPCSettings Load()
    {
        OPCSettings settings = null;
        try
        {
            // The path is read once into a local so that the existence check and the XML read use
            // the same file.
            var fileName = FileName;
            if (FileExists(fileName))
            {
                // If FromXmlFile throws, the catch below logs the error and settings stays null.
                // That null is both returned and stored in _instance.
                settings = FromXmlFile<OPCSettings>(fileName);
                settings.IsLoaded = true;
            }
            else
            {
                // ファイルやディレクトリがなければ単純に要求元に初期状態で返却する
                settings = Default();
                // When ProjectZipIsReadable returns false, the defaults are returned with IsLoaded
                // still false and nothing is written.
                if (ProjectZipIsReadable())
                {
                    _suppressSettingsSavedEvent = true;
                    // The finally block clears the static mute flag even if Save throws, so later
                    // saves still raise the event.
                    try
                    {
                        settings.Save(true);
                    }
                    finally
                    {
                        _suppressSettingsSavedEvent = false;
                    }
                    settings.IsLoaded = true;
                }
            }
        }
        catch (Exception ex)
        {
            Log.Error("[Load] - ex", ex);
        }

        if (settings != null)
        {
            // Objects read with a version below 2 get NoDialogWhenDisconnecting reset to false.
            // Every returned object then carries ActualSettingsVersion.
            if (settings.SettingsVersion < 2)
            {
                settings.NoDialogWhenDisconnecting = false;
            }
            settings.SettingsVersion = ActualSettingsVersion;
            // SaveCopy is taken before the missing default colors are added below. If the file
            // lacks some state colors, the count check in Compare therefore fails, HasChanges
            // reports true, and ApplyChanges writes the completed list.
            settings?.MakeSaveCopy();

            // Colors are matched by Name only. An existing entry keeps its own color even when it
            // differs from the default, and only names absent from the file are added, in
            // Default's order.
            foreach (var defaultStateColor in Default().OPCStateColors)
            {
                if (settings.OPCStateColors.Any((o) => o.Name == defaultStateColor.Name) == false)
                {
                    settings.OPCStateColors.Add(defaultStateColor);
                }
            }
        }

        _instance = settings;
        return settings;
    }

    /// <summary>
    /// 設定保存
    /// </summary>
    public void Save(bool forceSave = false)
    {
        // Both early returns compare with SaveCopy through the overloaded ==, which checks values
        // through Compare. With no SaveCopy yet the comparison is false, so saving goes ahead.
        if (!forceSave && this == SaveCopy)
            return;

        if (!_isValidFileName || this == SaveCopy)
            return;

        try
        {
            var fileName = FileName;
            // The version is stamped before serializing, so the written file records
            // ActualSettingsVersion.
            SettingsVersion = ActualSettingsVersion;
            ToXmlFile(this, fileName);

            // If ToXmlFile throws, control jumps to the catch with SaveCopy unchanged, so
            // HasChanges keeps reporting the unsaved edits.
            SaveCopy = Clone();    // SaveCopyはToXmlFileの後にのみセットすること

            RaiseOPCSettingsSaved();
        }
        catch (Exception ex)
        {
            // The error is logged and not rethrown, so callers such as ApplyChanges cannot tell
            // whether the write succeeded.
            Log.Error(PlantToolsResources.Msg_FailedToSavePaletteState, ex);
        }
    }

    public override bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles, bool forDownload = false)
    {
        // No extra files are added: the list is left untouched and false is returned.
        return false;
    }

    private static void RaiseOPCSettingsSaved()
    {
        if (_suppressSettingsSavedEvent)
        {
            return;
        }

        OPCSettingsSaved?.Invoke(null, EventArgs.Empty);
    }

    #endregion

    #endregion

    #region 実装: IExportToPlantProject

    /// <summary>
    /// 保存済みの設定内容から変更があるかを確認します。
    /// </summary>
    /// <returns>変更があれば true</returns>
    public bool HasChanges()
    {
        // With SaveCopy null, != is true, so an object that has never had a baseline always
        // reports changes.
        return this != SaveCopy || AreTablesMissing();
    }

    /// <summary>
    /// テーブルが不足しているかを確認します。
    /// </summary>
    /// <returns></returns>
    public bool AreTablesMissing()
    {
        bool isTableSufficient = false;

        return isTableSufficient;
    }


    /// <summary>
    /// 設定内容にエラーがあるかを確認します。
    /// </summary>
    /// <returns>エラーがあれば true</returns>
    public bool HasErrors()
    {
        bool hasErrors = false;

        return hasErrors;
    }


    /// <summary>
    /// 保存用コピーとしてこのインスタンスを Clone して保持します。
    /// </summary>
    public void MakeSaveCopy()
    {
        // The stored copy gets ActualSettingsVersion from Clone and has no SaveCopy of its own.
        SaveCopy = Clone(true);
    }

    /// <summary>
    /// ホストされている設定内容が正しいかを確認します。
    /// </summary>
    /// <returns>正しければ true</returns>
    public bool IsValid()
    {
        return true;
    }

    /// <summary>
    /// Going through the constructor also recomputes FileName. After AssignFrom copies the values,
    /// the version is forced to ActualSettingsVersion, replacing the source version that AssignFrom
    /// copied.
    /// </summary>
    public OPCSettings Clone(bool makeSaveCopy = false)
    {
        var instance = new OPCSettings();
        instance.AssignFrom(this, makeSaveCopy);
        instance.SettingsVersion = ActualSettingsVersion;
        return instance;
    }

    public void AssignFrom(OPCSettings src, bool makeSaveCopy = false)
    {
        ProjectCategory = src.ProjectCategory.StringCopy();
        ProjectGUID = src.ProjectGUID.StringCopy();
        OPCFLowDirection = src.OPCFLowDirection.StringCopy();
        OPCLinkStatus = src.OPCLinkStatus.StringCopy();
        OPCLinkedProjectURL = src.OPCLinkedProjectURL.StringCopy();
        OPCLinkedProjectGUID = src.OPCLinkedProjectGUID.StringCopy();
        OPCLinkedOPCPnPID = src.OPCLinkedOPCPnPID.StringCopy();
        OPCLinkedOPCGUID = src.OPCLinkedOPCGUID.StringCopy();
        ObjectGUID = src.ObjectGUID.StringCopy();

        // A null source list leaves this instance's current list in place instead of setting it to
        // null. Otherwise a new list is built, so adding or removing entries later on either
        // object does not affect the other. Null elements stay null through ?.Clone().
        if (src.OPCStateColors != null)
        {
            OPCStateColors = new List<OPCColorPair>();
            foreach (var color in src.OPCStateColors)
            {
                OPCStateColors.Add(color?.Clone());
            }
        }

        if (src.OPCClassConfigurations != null)
        {
            OPCClassConfigurations = new List<OPCClassConfiguration>();

            foreach (var opcClassConfig in src.OPCClassConfigurations)
            {
                OPCClassConfigurations.Add(opcClassConfig?.Clone());
            }
        }

        NoDialogIfMergingOneSegment = src.NoDialogIfMergingOneSegment;
        NoDialogIfMergingMultipleSegments = src.NoDialogIfMergingMultipleSegments;
        MergeAllWhenConnecting = src.MergeAllWhenConnecting;
        NoDialogWhenDisconnecting = src.NoDialogWhenDisconnecting;
        ExecuteSynchStylesOnDrawingOpen = src.ExecuteSynchStylesOnDrawingOpen;
        ExecuteSynchStylesOnDisconnect = src.ExecuteSynchStylesOnDisconnect;

        FromToPropertyValueDelimiter = src.FromToPropertyValueDelimiter.StringCopy();

        SettingsVersion = src.SettingsVersion;
    }

    #region ApplyChanges

    /// <summary>
    /// 設定内容をプロジェクトに反映します。
    /// </summary>
    /// <param name="prj">対象の Plant プロジェクトのインスタンス</param>
    /// <param name="isLastPrj">最後のインボーク対象か否か</param>
    /// <returns>何らかの実行を行った場合に true</returns>
    public bool ApplyChanges(Project prj, bool isLastPrj,
                             ref bool prjDbChanges, Dictionary<string, object> valueSave)
    {
        // Save() is called without forceSave, so it writes only when the object differs from
        // SaveCopy. The return value is HasChanges even if the write fails and is only logged.
        var apply = HasChanges();
        if (apply)
        {
            // 設定保存
            Save();
        }

        return apply;
    }

    #endregion

    #endregion

    #region 保存用コピー

    [XmlIgnore] public OPCSettings SaveCopy { get; set; }

    #endregion

    public bool Compare(OPCSettings second)
    {
        // The object cast forces a plain reference null check instead of the overloaded ==.
        if ((object)second == null)
            return false;

        if (ProjectCategory != second.ProjectCategory ||
            ProjectGUID != second.ProjectGUID ||
            OPCFLowDirection != second.OPCFLowDirection ||
            OPCLinkStatus != second.OPCLinkStatus ||
            OPCLinkedProjectURL != second.OPCLinkedProjectURL ||
            OPCLinkedProjectGUID != second.OPCLinkedProjectGUID ||
            OPCLinkedOPCPnPID != second.OPCLinkedOPCPnPID ||
            OPCLinkedOPCGUID != second.OPCLinkedOPCGUID ||
            ObjectGUID != second.ObjectGUID)
            return false;
        // List order is ignored: the counts must match, and each entry here must find an entry in
        // second with the same Name (Class for the configurations below) that the element type's
        // != reports as equal. Two null lists count as equal, while exactly one null list does
        // not.
        if (OPCStateColors != null && second.OPCStateColors != null)
        {
            if (OPCStateColors.Count != second.OPCStateColors.Count)
                return false;
            foreach (var baseOPCColorPair in OPCStateColors)
            {
                var opcColorPair = second.OPCStateColors.FirstOrDefault(o => o.Name.Equals(baseOPCColorPair.Name));
                if (opcColorPair == null || baseOPCColorPair != opcColorPair)
                    return false;
            }
        }
        else if ((OPCStateColors == null && second.OPCStateColors != null) ||
                 (OPCStateColors != null && second.OPCStateColors == null))
            return false;

        if (OPCClassConfigurations != null && second.OPCClassConfigurations != null)
        {
            if (OPCClassConfigurations.Count != second.OPCClassConfigurations.Count)
                return false;
            foreach (var baseOPCClassConfiguration in OPCClassConfigurations)
            {
                var opcClassConfiguration =
                    second.OPCClassConfigurations.FirstOrDefault(o => o.Class.Equals(baseOPCClassConfiguration.Class));
                if (opcClassConfiguration == null || baseOPCClassConfiguration != opcClassConfiguration)
                    return false;
            }
        }
        else if ((OPCClassConfigurations == null && second.OPCClassConfigurations != null) ||
                 (OPCClassConfigurations != null && second.OPCClassConfigurations == null))
            return false;


        // SettingsVersion, IsLoaded and SaveCopy are not compared, so a version stamp alone never
        // counts as a change.
        if (NoDialogIfMergingOneSegment != second.NoDialogIfMergingOneSegment ||
            NoDialogIfMergingMultipleSegments != second.NoDialogIfMergingMultipleSegments ||
            MergeAllWhenConnecting != second.MergeAllWhenConnecting ||
            NoDialogWhenDisconnecting != second.NoDialogWhenDisconnecting ||
            ExecuteSynchStylesOnDrawingOpen != second.ExecuteSynchStylesOnDrawingOpen ||
            ExecuteSynchStylesOnDisconnect != second.ExecuteSynchStylesOnDisconnect ||
            FromToPropertyValueDelimiter != second.FromToPropertyValueDelimiter)
            return false;

        return true;
    }

    /// <summary>
    /// Hides object.Equals(object, object), so the operators inside this class resolve here. Two
    /// nulls are equal and one null is not. Non-null arguments are cast to OPCSettings, which
    /// throws InvalidCastException for any other type.
    /// </summary>
    public static bool Equals(object first, object second)
    {
        if (first == null)
        {
            return second == null;
        }
        return second != null && ((OPCSettings)first).Compare(((OPCSettings)second));
    }

    /// <summary>
    /// Unlike the static form, this returns false instead of throwing when the argument is of
    /// another type.
    /// </summary>
    public override bool Equals(object second)
    {
        if (second == null)
            return false;

        return (second is OPCSettings) && Compare((OPCSettings)second);
    }

    public static bool operator ==(OPCSettings first, OPCSettings second)
    {
        return Equals(first, second);
    }

    public static bool operator !=(OPCSettings first, OPCSettings second)
    {
        return (!Equals(first, second));
    }

    /// <summary>
    /// Each step computes (hash * 3) ^ value and wraps on overflow under unchecked. Null strings
    /// and null list elements contribute 0, and list elements are folded in list order.
    /// </summary>
    public override int GetHashCode()
    {
        unchecked
        {
            int hash = 7;
            hash = hash * 3 ^ (ProjectCategory != null ? ProjectCategory.GetHashCode() : 0);
            hash = hash * 3 ^ (ProjectGUID != null ? ProjectGUID.GetHashCode() : 0);
            hash = hash * 3 ^ (OPCFLowDirection != null ? OPCFLowDirection.GetHashCode() : 0);
            hash = hash * 3 ^ (OPCLinkStatus != null ? OPCLinkStatus.GetHashCode() : 0);
            hash = hash * 3 ^ (OPCLinkedProjectURL != null ? OPCLinkedProjectURL.GetHashCode() : 0);
            hash = hash * 3 ^ (OPCLinkedProjectGUID != null ? OPCLinkedProjectGUID.GetHashCode() : 0);
            hash = hash * 3 ^ (OPCLinkedOPCPnPID != null ? OPCLinkedOPCPnPID.GetHashCode() : 0);
            hash = hash * 3 ^ (OPCLinkedOPCGUID != null ? OPCLinkedOPCGUID.GetHashCode() : 0);
            hash = hash * 3 ^ (ObjectGUID != null ? ObjectGUID.GetHashCode() : 0);

            if (OPCStateColors != null)
            {
                foreach (var color in OPCStateColors)
                {
                    hash = hash * 3 ^ (color != null ? color.GetHashCode() : 0);
                }
            }

            if (OPCClassConfigurations != null)
            {
                foreach (var opcClassConfig in OPCClassConfigurations)
                {
                    hash = hash * 3 ^ (opcClassConfig != null ? opcClassConfig.GetHashCode() : 0);
                }
            }

            hash = hash * 3 ^ NoDialogIfMergingOneSegment.GetHashCode();
            hash = hash * 3 ^ NoDialogIfMergingMultipleSegments.GetHashCode();
            hash = hash * 3 ^ MergeAllWhenConnecting.GetHashCode();
            hash = hash * 3 ^ NoDialogWhenDisconnecting.GetHashCode();
            hash = hash * 3 ^ ExecuteSynchStylesOnDrawingOpen.GetHashCode();
            hash = hash * 3 ^ ExecuteSynchStylesOnDisconnect.GetHashCode();
            hash = hash * 3 ^ (FromToPropertyValueDelimiter != null ? FromToPropertyValueDelimiter.GetHashCode() : 0);

            return hash;
        }
    }

    #region マージ設定
    /// <summary>
    /// All of these default to false, and AssignFrom, Compare and GetHashCode include each one.
    /// </summary>
    public bool NoDialogIfMergingOneSegment { get; set; } = false;
    public bool NoDialogIfMergingMultipleSegments { get; set; } = false;
    public bool MergeAllWhenConnecting { get; set; } = false;
    public bool NoDialogWhenDisconnecting { get; set; } = false;
    public bool ExecuteSynchStylesOnDrawingOpen { get; set; } = false;
    #endregion

    private static log4net.ILog Log => LogHelper.Log();

    #region キャッシュ用パス情報
    /// <summary>
    /// These are static, so every instance shares one cached path, and each read of FileName
    /// recomputes it.
    /// </summary>
    private static string _projectFolderPath;

    private static string _fileName;
    private static bool _isValidFileName;

    /// <summary>
    /// FileName joins this folder, relative to the project folder, with
    /// OPCSettingsConfigurationFile.
    /// </summary>
    public const string OPCSettingsProjectRelativeFolder = "ACPlantTools\\PlantExpressTools\\OffPageConnectors";
    public const string OPCSettingsConfigurationFile = "OPCSettings.xml";
    #endregion

    /// <summary>
    /// Stamped onto objects by Load, Clone and Save. Load treats any SettingsVersion below 2 as an
    /// older format and adjusts NoDialogWhenDisconnecting.
    /// </summary>
    public const int ActualSettingsVersion = 2;
}
