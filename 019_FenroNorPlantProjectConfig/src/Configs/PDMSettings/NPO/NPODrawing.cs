/*
 * Holds one drawing's NPO task list together with its identity (GUID, number, name, project part),
 * and persists it as an XML file in a per-project PlantDataManager cache folder named from the
 * drawing GUID. Load and FromXmlFile read that file, first downloading it in a collaboration
 * project, and then take a save copy. HasChanges compares the drawing by value against that save
 * copy, and Save writes only when they differ. Clone and AssignFrom build the save copy, raising
 * IsCloning on both objects while they copy. Every constructor call, clones included, replaces the
 * shared static instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using log4net;
using FenroNor.AcPlant;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.PDMSettings;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;

namespace FenroNor.PlantProjectConfig.Configs.PDMSettings.NPO;

/// <summary>
/// Holds NPO drawing settings
/// </summary>
[XmlRoot("NPODrawing")]
public class NPODrawing : SettingsBase
{
    #region Fields

    public static readonly int _settingsVersion = 1;
    public static readonly Guid _settingsId = new Guid("511ba8af-d929-4510-bb7f-a778ab2b7ebf");
    public static string PlantDataManagerCacheFolderBase = Path.Combine("ACPlantTools", "PlantDataManager");

    /// <summary>
    /// Matches a name that starts with NPO_ followed by a GUID in plain, parenthesized or braced
    /// form, in any letter case, and captures the GUID text as dwgId. Multiline lets ^ match at the
    /// start of each line.
    /// </summary>
    public static readonly Regex GetDwgIdFromFileName =
        new Regex(@"^NPO_(?<dwgId>[A-F0-9]{8}(?:-[A-F0-9]{4}){3}-[A-F0-9]{12}|\([A-F0-9]{8}(?:-[A-F0-9]{4}){3}-[A-F0-9]{12}\)|\{[A-F0-9]{8}(?:-[A-F0-9]{4}){3}-[A-F0-9]{12}\})", RegexOptions.Multiline | RegexOptions.IgnoreCase);

    private NPODrawing? _saveCopy;
    private static NPODrawing? _instance;
    private string? _fileName;

    #endregion // Fields

    #region Properties

    private static ILog Log => LogHelper.Log();

    [XmlAttribute("projectPart")]
    public ProjectPart ProjectPart { get; set; } = ProjectPart.Unknown;

    #endregion // Properties

    #region Constructors

    /// <summary>
    /// Registers the new object as the static instance, so the latest constructed drawing (even a
    /// temporary clone) is the one kept there.
    /// </summary>
    public NPODrawing() : base(_settingsId, null, _settingsVersion)
    {
        SettingsVersion = _settingsVersion;
        _instance = this;
    }

    public NPODrawing(string dwgGuid, ProjectPart projectPart) : this()
    {
        DwgGuid = dwgGuid;
        ProjectPart = projectPart;
    }

    #endregion // Constructors

    /// <summary>
    /// Each read constructs a fresh empty drawing and returns it. It never returns a previously
    /// stored one.
    /// </summary>
    public static NPODrawing Instance
    {
        get
        {
            _instance = new NPODrawing();
            return _instance;
        }
    }

    [XmlAttribute("id")]
    public string? DwgGuid { get; set; }

    [XmlAttribute("dwgNumber")]
    public string? DwgNumber { get; set; }

    /// <summary>
    /// The getter returns DwgNameInternal with a project-directory formula applied, and the setter
    /// converts incoming text back before storing it. Serialization and AssignFrom both pass
    /// through this conversion.
    /// </summary>
    [XmlAttribute("name")]
    public string? DwgName { get=>PathVariablesUtilities.GetProjectDirectoryWithFormula(DwgNameInternal); set => DwgNameInternal= PathVariablesUtilities.GetProjectDirectoryFromFormula(value); }

    [XmlIgnore]
    public string? DwgNameInternal { get; set; }

    [XmlArray("NPOTasks")]
    [XmlArrayItem("Task")]
    public List<NPOTask>? NPOTasks { get; set; }

    /// <summary>
    /// Returns a sorted copy using NPOTask's own ordering and leaves NPOTasks in its original
    /// order. It is null when NPOTasks is null, and an empty list when NPOTasks is empty.
    /// </summary>
    [XmlIgnore]
    public List<NPOTask>? NPOTasksWorkSort
    {
        get
        {
            List<NPOTask>? sorted = null;
            if (NPOTasks != null)
            {
                sorted = new List<NPOTask>(NPOTasks);
                sorted.Sort();
            }
            return sorted;
        }
    }

    [XmlIgnore]

    public bool HasRelationshipChanges { get; set; }

    public override string ToString()
    {
        return $"{base.ToString()}, {DwgGuid}, {DwgName}, <{NPOTasks?.Count ?? 0}>";
    }

    [XmlIgnore]
    public bool IsLoading { get; set; }

    [XmlIgnore]
    public bool IsCloning { get; set; }

    [XmlIgnore]
    public bool IsLoadingOrCloning => IsLoading || IsCloning;

    [XmlIgnore]
    public NPODrawing? SaveCopy { get => _saveCopy; set => _saveCopy = value; }

    [XmlIgnore]
    public bool HasNPOTasks => NPOTasks != null && NPOTasks.Count > 0;

    /// <summary>
    /// True only when there is at least one task and every task has a non-blank OwnerId.
    /// HasNPOTasksRelationShips below needs just one such task.
    /// </summary>
    [XmlIgnore]
    public bool HasNPOTasksOnlyRelationShips => NPOTasks != null && NPOTasks.Count > 0 &&
                                                NPOTasks.Where(o => !string.IsNullOrWhiteSpace(o.OwnerId)).ToList().Count == NPOTasks.Count;

    [XmlIgnore]
    public bool HasNPOTasksRelationShips => NPOTasks != null && NPOTasks.Count > 0 &&
                                            NPOTasks.Any(o => !string.IsNullOrWhiteSpace(o.OwnerId));

    #region Changes and validation

    /// <summary>
    /// Uses the value equality of the != operator. With no save copy, Equals(this, null) is false,
    /// so the drawing counts as changed.
    /// </summary>
    public bool HasChanges()
    {
        bool result = this != SaveCopy;
        if (!result) return AreTablesMissing();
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
        SaveCopy = Clone(true);
    }

    public bool IsValid() => true;

    #endregion Changes and validation

    #region Clone , Equals and get hash code

    /// <param name="cloneTasks">False: the copy holds no tasks (a snapshot of the drawing alone).</param>
    public NPODrawing Clone(bool makeSaveCopy = false, bool cloneTasks = true)
    {
        NPODrawing clone = new NPODrawing();
        clone.AssignFrom(this, makeSaveCopy);
        if (!cloneTasks)
            clone.NPOTasks = null;
        return clone;
    }

    /// <summary>
    /// Both objects are marked as cloning for the whole copy, and the finally block clears the
    /// marks even on failure. An exception is logged and not rethrown, so the target may keep only
    /// the fields copied before it.
    /// </summary>
    public void AssignFrom(NPODrawing src, bool makeSaveCopy = false)
    {
        src.IsCloning = IsCloning = true;
        try
        {
            DwgGuid = src.DwgGuid.StringCopy();
            DwgNumber = src.DwgNumber.StringCopy();
            DwgName = src.DwgName.StringCopy();
            ProjectPart = src.ProjectPart;

            // A source with an empty task list also leaves NPOTasks null here, because the list is
            // only created inside the loop.
            NPOTasks = null;
            if (src.NPOTasks != null)
            {
                foreach (var npoTask in src.NPOTasks)
                {
                    if (NPOTasks == null)
                        NPOTasks = new List<NPOTask>();
                    var clonedNPOTask = npoTask.Clone();
                    NPOTasks.Add(clonedNPOTask);
                    if (makeSaveCopy)
                        clonedNPOTask?.MakeSaveCopy();
                }
            }

            // FileName's getter derives the path from DwgGuid again, so the copied value matters
            // only through the DwgGuid copied above.
            FileName = src.FileName.StringCopy();
            SettingsVersion = _settingsVersion;
        }
        catch (Exception e)
        {
            Log.Error(e.Message, e);
        }
        finally
        {
            src.IsCloning = IsCloning = false;
        }
    }

    /// <summary>
    /// Reports HasChanges. It touches no project database, so prjDbChanges keeps its incoming
    /// value.
    /// </summary>
    public bool ApplyChanges(Autodesk.ProcessPower.ProjectManager.Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
    {
        bool result = HasChanges();
        var prjDbChanged = false;
        prjDbChanges = prjDbChanges || prjDbChanged;
        return result;
    }

    /// <summary>
    /// With no save copy to roll back to, only the task list is dropped, and the identity fields
    /// keep their edits.
    /// </summary>
    public void RemoveChangesAfterLastSave()
    {
        if (SaveCopy != null)
        {
            AssignFrom(SaveCopy);
        }
        else
        {
            NPOTasks = null;
        }
    }

    /// <summary>
    /// Tasks are paired by Id, taking the first match in second, and each pair is compared with
    /// NPOTask's != operator. The count check first ensures that every task of second is
    /// considered.
    /// </summary>
    public bool Compare(NPODrawing second)
    {
        if (second == null) return false;

        if (DwgGuid != second.DwgGuid || DwgName != second.DwgName || DwgNumber != second.DwgNumber || ProjectPart != second.ProjectPart)
            return false;

        var wc = NPOTasks?.Count ?? 0;
        var wrkc = second.NPOTasks?.Count ?? 0;
        if (wc != wrkc)
            return false;
        if (NPOTasks != null && second.NPOTasks != null)
        {
            foreach (var baseNpoTask in NPOTasks)
            {
                var npoTask = second.NPOTasks.FirstOrDefault(o => baseNpoTask.Id == o.Id);
                if (npoTask is null || baseNpoTask != npoTask) return false;
            }
        }
        return true;
    }

    public static bool Equals(object first, object second)
    {
        if (first == null && second == null) return true;
        if (first == null) return false;
        if (second == null) return false;
        return ((NPODrawing)first).Compare((NPODrawing)second);
    }

    public override bool Equals(object second)
    {
        if (second == null) return false;
        if (second is NPODrawing drawing)
            return Compare(drawing);
        return false;
    }

    public static bool operator ==(NPODrawing first, NPODrawing second)
    {
        return Equals(first, second);
    }

    public static bool operator !=(NPODrawing first, NPODrawing second)
    {
        return !Equals(first, second);
    }

    /// <summary>
    /// Each field is folded in as hash*3 XOR value. Because ?? binds looser than ^, a null string
    /// field turns the whole running hash into 0 at that step.
    /// </summary>
    public override int GetHashCode()
    {
        int hash = 7;
        hash = hash * 3 ^ DwgGuid?.GetHashCode() ?? 0;
        hash = hash * 3 ^ DwgName?.GetHashCode() ?? 0;
        hash = hash * 3 ^ DwgNumber?.GetHashCode() ?? 0;
        hash = hash * 3 ^ ProjectPart.GetHashCode();

        if (NPOTasks != null)
        {
            foreach (var t in NPOTasks)
                hash = hash * 3 ^ t.GetHashCode();
        }
        return hash;
    }

    #endregion Clone , Equals and get hash code

    #region File management

    protected override List<string> GetFiles(bool includeAllFiles, bool download = true)
    {
        return new List<string>() { FileName };
    }

    public override bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles, bool forDownload = false)
    {
        return false;
    }

    [XmlIgnore]
    public static string PlantDataManagerCacheFolder
    {
        // With no project folder the relative base path is returned unchanged. Otherwise it is
        // rooted under the project folder.
        get
        {
            var projectFolderPath = FenroNor.AcPlant.Project.PlantProject_.ProjectFolderPath;
            return string.IsNullOrEmpty(projectFolderPath)
                ? PlantDataManagerCacheFolderBase
                : Path.Combine(projectFolderPath, PlantDataManagerCacheFolderBase);
        }
    }

    [XmlIgnore]
    public string? FileName { get { _fileName = GetNPOPCacheFileName(DwgGuid); return _fileName; } internal set => _fileName = value; }

    /// <summary>
    /// Returns null when the GUID is null or unparsable. Any accepted GUID form is normalized by
    /// the "D" format, so a braced uppercase GUID yields NPO_ plus the lowercase hyphenated GUID
    /// plus .xml.
    /// </summary>
    public static string? GetNPOPCacheFileName(string? dwgGuidString)
    {
        string? fileName;
        try
        {
            Guid dwgGuid = Guid.Parse(dwgGuidString);
            fileName = Path.Combine(PlantDataManagerCacheFolder, "NPO_" + dwgGuid.ToString("D") + ".xml");
        }
        catch (Exception)
        {
            return null;
        }

        return fileName;
    }

    /// <summary>
    /// Load the settings from the file
    /// </summary>
    /// <param name="dwgGuid"></param>
    /// <returns></returns>
    public NPODrawing? Load(string? dwgGuid, ProjectPart projectPart, bool createNew = true)
    {
        NPODrawing? setting = null;
        string? fileName = GetNPOPCacheFileName(dwgGuid);

        // Inside the standalone exe no collaboration download is attempted.
        var collaborationUtils = AllModuleSettings.IsInsideExe ? null : SettingsManager.Instance.CollaborationUtils;
        if (collaborationUtils?.IsCollaborationProject() == true)
        {
            collaborationUtils.Download(fileName);
        }

        if (File.Exists(fileName))
        {
            // calledFromLoad is true so that FromXmlFile does not download the file a second time.
            setting = FromXmlFile(fileName, dwgGuid, projectPart, createNew, true);
        }
        else
        {
            // A missing file gives a new empty drawing that already points at the expected path,
            // or null when createNew is false.
            if (createNew)
                setting = new NPODrawing(dwgGuid, projectPart) { SettingsFullFileName = fileName };
        }
        return setting;
    }

    public NPODrawing? FromXmlFile(string? fileName, string? dwgGuid, ProjectPart projectPart, bool createNew = true, bool calledFromLoad = false)
    {
        NPODrawing? setting = null;
        if (!calledFromLoad)
        {
            var collaborationUtils = AllModuleSettings.IsInsideExe ? null : SettingsManager.Instance.CollaborationUtils;
            if (collaborationUtils?.IsCollaborationProject() == true)
            {
                collaborationUtils.Download(fileName);
            }
        }

        if (File.Exists(fileName))
        {
            setting = FromXmlFile<NPODrawing>(fileName);
        }
        else
        {
            if(createNew)
                setting = new NPODrawing(dwgGuid, projectPart) { SettingsFullFileName = fileName };
        }

        if (setting != null)
        {
            setting.SettingsFullFileName = fileName;
            if (setting.NPOTasks != null)
            {
                foreach (var npoTask in setting.NPOTasks)
                {
                    // Tasks get the drawing GUID passed in by the caller, not the id read from the
                    // file.
                    npoTask.DrawingId = dwgGuid;
                }
            }
            // Taking the save copy right after loading makes a freshly loaded or created drawing
            // report no changes.
            setting.MakeSaveCopy();
        }
        if (setting != null)
        {
            setting.AddFileCollectionToMisc(fileName);
        }
        return setting;
    }

    public void SaveAndCheckIn()
    {
        if (HasChanges())
        {
            // If the checkout fails, nothing is written.
            if (!CheckOut(false))
            {
                return;
            }
            Save();
            CheckIn();
        }
    }

    public bool Save(bool forceSave = false, bool setAccessToAll = true)
    {
        var res = false;
        // Unless forced, an unchanged drawing is not written and the method returns false.
        if (!forceSave && this == _saveCopy)
        {
            return res;
        }

        try
        {
            res = ToXmlFileInternal(FileName, true, forceSave);
            AddFileCollectionToMisc(FileName);

            PSDModule.RaiseSettingsSaved();
        }
        catch (Exception e)
        {
            Log.Error(e.Message, e);
            // Errors are logged and rethrown, so the save copy below is updated only after a
            // successful write.
            throw;
        }

        // This replaces the save copy taken inside ToXmlFileInternal with a plain clone whose
        // tasks carry no save copies of their own.
        _saveCopy = Clone();
        return res;
    }

    /// <summary>
    /// Any path other than FileName counts as a cloud file in ToXmlFileInternal. It is therefore
    /// written with no checkout, no save-copy update and no server registration, and the result is
    /// not returned.
    /// </summary>
    public void SaveAs(string fileName, bool setAccessToAll = true)
    {
        try
        {
            ToXmlFileInternal(fileName, true);
        }
        catch (Exception e)
        {
            Log.Error(e.Message, e);
            throw;
        }
    }

    private bool ToXmlFileInternal(string fileName, bool setAccessToAll, bool forceSave = false)
    {
        var res = false;
        // The comparison ignores case. A FileName of null also makes this true.
        var isCloudFile = !fileName.Equals(FileName, StringComparison.CurrentCultureIgnoreCase);
        SettingsVersion = _settingsVersion;
        if (!isCloudFile && !forceSave && this == _saveCopy)
        {
            return res;
        }

        try
        {
            var collaborationUtils = AllModuleSettings.IsInsideExe ? null : SettingsManager.Instance.CollaborationUtils;
            if (!isCloudFile && collaborationUtils?.IsCollaborationProject() == true)
            {
                // The file is checked out before writing. The result is not checked here, unlike
                // in SaveAndCheckIn.
                CheckOut(false);
            }
            ToXmlFile(this, fileName, setAccessToAll);
            res = true;
            if (!isCloudFile)
                MakeSaveCopy();
            if (!isCloudFile && collaborationUtils?.IsCollaborationProject() == true)
            {
                // Registration with the collaboration server happens only after the local write
                // has succeeded.
                collaborationUtils.CreateProjectFile(fileName);
                collaborationUtils.AddFileToServer(fileName);
            }
        }
        catch (Exception e)
        {
            Log.Error(e.Message, e);
            throw;
        }

        return res;
    }
    #endregion

    
}
