/*
 * Links files and folders on disk to the plant project's parts and to its cloud collaboration
 * data. A file is registered under the Piping or Misc part only when it exists on disk and lies
 * under the project folder. For a Misc file, each missing parent folder is created first, from the
 * root down, and new files and folders get a PlantTools_IsSetting flag in the PnPDrawings table.
 * The instance members look up or create folders in the current project, push each new folder to
 * the document service and roll it back if that push throws. WayPoint adds up the size of every
 * file transfer its server reports until LogCIP is called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;

using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon.Cloud;
using FenroNor.PlantToolsCommon.Extensions;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.DataObjects.Synchronization;
using Autodesk.ProcessPower.P3dProjectParts;
using Autodesk.ProcessPower.ProjectManager;
using Autodesk.ProcessPower.CloudService;
using CategoryConfig = FenroNor.PlantProjectConfig.Configs.CategoryConfig;

using PlantInstance = Autodesk.ProcessPower.PlantInstance;

namespace FenroNor.PlantProjectCollaboration
{
  public partial class CollaborationUtils : ICollaborationUtils
  {
    #region Field Section

    /// <summary>
    /// This is a static initializer, so it runs once when the class is initialized and keeps
    /// whichever project was current then. The instance members below read
    /// PlantApplication.CurrentProject again on every call instead.
    /// </summary>
    public static PlantProject PlantProject = PlantInstance.PlantApplication.CurrentProject;
    private static readonly Dictionary<string, DocA360Project> _a360Projects = new Dictionary<string, DocA360Project>();

    #endregion

    #region Sync

    private static bool _doNotShowAgain001265Flag;

    #endregion

    #region WayPoint Class

    public class WayPoint : PnPCIPWayPoint
    {
      #region Constant Section
      public const string EnableProject = "EnableProject";
      public const string DownloadProject = "DownloadProject";
      public const string CheckOutProject = "CheckOutProject";
      public const string CheckInProject = "CheckInProject";
      public const string UndoCheckOutProject = "UndoCheckOutProject";

      public const string CheckOut = "CheckOut";
      public const string CheckIn = "CheckIn";
      public const string UndoCheckOut = "UndoCheckOut";
      public const string DownloadHeadRevision = "DownloadHeadRevision";
      #endregion

      #region Constructor Section
      /// <summary>
      /// Subscribes to the server's transfer events so that each transfer adds its size to this
      /// waypoint; with a null server nothing is counted. Callers need to end with LogCIP, which
      /// removes the subscription again.
      /// </summary>
      public WayPoint(DocumentServer documentServer, string name, string operType, bool bCountTime)
          : base(name, operType, bCountTime)

      {
        Server = documentServer;
        if (Server == null)
        {
          return;
        }

        Server.FileTransferHandler += WayPointFileTransferEventHandler;
      }

      #endregion

      #region Property Section
      public DocumentServer Server { get; set; }
      #endregion

      #region Public Func Section

      // add the local and server project ids into the Waypoint.
      public void AddProjectInfo(PlantProject plantProject)
      {
        if (plantProject == null)
        {
          return;
        }

        // Each id is added only when it is present. A project with only a local id gets one
        // attribute, and the server id step is skipped.
        var localProjId = plantProject.LocalProjectId;
        if (!string.IsNullOrEmpty(localProjId))
        {
          AddAttribute(s_PorjectState, s_ProjectLocalIdAttr, localProjId);
        }

        var serverProjId = plantProject.ServerProjectId;
        if (string.IsNullOrEmpty(serverProjId))
          return;
        AddAttribute(s_PorjectState, s_ProjectServerIdAttr, serverProjId);
      }

      /// <summary>
      /// Records the cloud document project's id under the same server-id attribute that the
      /// PlantProject overload uses; a null project or an empty id adds nothing.
      /// </summary>
      public void AddProjectInfo(DocProject docProject)
      {
        if (docProject == null)
        {
          return;
        }

        var doc = docProject.Id;
        if (string.IsNullOrEmpty(doc))
        {
          return;
        }

        AddAttribute(s_PorjectState, s_ProjectServerIdAttr, doc);
      }

      #endregion

      #region Virtual Methods
      /// <summary>
      /// WayPoint LogCIP
      /// </summary>
      /// <param name="success"> 0 for fail; 1 for sucess</param>
      public override void LogCIP(int success)
      {
        // Detaches the handler before logging, so later transfers are not counted and the server
        // no longer holds a reference to this waypoint.
        if (Server != null)
        {
          Server.FileTransferHandler -= WayPointFileTransferEventHandler;
        }

        base.LogCIP(success);
      }

      /// <summary>
      /// The sender is ignored; only the reported FileSize is passed to AddFile, and only while the
      /// subscription from the constructor is still attached.
      /// </summary>
      public void WayPointFileTransferEventHandler(object sender, FileTransferEventArgs args)
      {
        AddFile(args.FileSize);
      }
      #endregion
    }

    #endregion WayPoint Class

    #region Public Func Section

    /// <summary>
    /// 判断文件是否已经有台账了；
    /// </summary>
    /// <param name="project"></param>
    /// <param name="projectPart"></param>
    /// <param name="filePath"></param>
    /// <returns></returns>
    public static bool ExistsInProject(PlantProject project, string projectPart, string filePath)
    {
      // An empty path gives false. A null project also gives false, because the null-conditional
      // lookups yield no part and no file.
      if (string.IsNullOrEmpty(filePath))
      {
        return false;
      }

      var part = GetProjectPart(project, projectPart);
      var projectFile = part?.FindProjectFileByPath(filePath);
      return projectFile != null;
    }

    public static void UpdateProjectItem(PnPProjectItem item, DocItem docItem)
    {
        // Items whose document service has this fixed name, compared ignoring case, are left
        // untouched. Beyond that, only cloud folders that carry ItemInfo get their row written.
        if (string.Compare(item?.OwnerProject?.OwnerPlantProject?.DocumentService?.Name, "Vault", StringComparison.OrdinalIgnoreCase) == 0)
            return;
        var projItemInfo = (docItem as CloudDocFolder)?.ItemInfo;
        if (projItemInfo == null)
            return;

        var row = GetProjectItemRow(item) as PnPTableRow;
        if (row == null) return;

        // The timestamp read before the edit is written back after EndEdit, so storing the cloud
        // id, sequence and checkout user leaves the row's timestamp unchanged.
        long originalTimestamp = row.Timestamp;
        row.BeginEdit();
        try
        {
            row["CloudMasterId"] = projItemInfo.Id;
            row["CloudSequenceId"] = projItemInfo.Sequence;
            row["CloudCheckedOut"] = projItemInfo.CheckedOutBy;
        }
        catch (Exception ex)
        {
            // A failed field assignment is only logged, and the edit is still ended, so any fields
            // assigned before the failure stay in the row.
            Log.Error(ex.Message, ex);
        }

        row.EndEdit();
        row.SetTimestamp(originalTimestamp);

        var dbProject = item.OwnerProject.DataLinksManager.GetPnPDatabase();

        // The id array holds only this item, so the accept call is given just this one row.
        PnPRowIdArray rowIdArray = new PnPRowIdArray();
        rowIdArray.AddLast(item.Id);
        dbProject.AcceptChanges(rowIdArray);
    }

    /// <summary>
    /// Finds the item's row in the PnPDrawings table by its id. Returns null when the owner
    /// project, its data links manager or its database is missing, or when the id is zero or
    /// negative.
    /// </summary>
    private static PnPRow GetProjectItemRow(PnPProjectItem item)
    {
      var project = item.OwnerProject;
      PnPDatabase pnpDatabase = null;
      if (project?.DataLinksManager != null)
      {
        pnpDatabase = project.DataLinksManager.GetPnPDatabase();
      }

      if (pnpDatabase == null)
      {
        return null;
      }

      if (item.Id <= 0)
      {
        return null;
      }

      return pnpDatabase.Tables["PnPDrawings"]?.Rows.Find(item.Id);
    }

    /// <summary>
    /// 在pnd工程管理工具中添加文件；
    /// </summary>
    /// <param name="project"></param>
    /// <param name="filePath"></param>
    public static void AddPnPSpecFileToProject(PlantProject project, string filePath)
    {
      if (project == null)
      {
        return;
      }

      // Spec files are added only under the Piping part. The checks that follow reject files
      // missing on disk, files outside the project folder and files already registered there.
      if (!(GetProjectPart(project, "Piping") is PipingProject pipingProject))
      {
        return;
      }

      if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
      {
        return;
      }

      if (!filePath.StartsWith(project.ProjectFolderPath, StringComparison.OrdinalIgnoreCase))
      {
        return;
      }

      if (ExistsInProject(project, "Piping", filePath))
      {
        return;
      }

      // Add the specification to the project.
      var bBackground = false;
      // The display name is the trimmed file name, and null is passed in place of a parent folder.
      pipingProject.AddPnPSpecFile(filePath, null, Path.GetFileName(filePath).Trim(), ref bBackground);
    }

    /// <summary>
    /// 使用文件名称在对应的Project中查抄生成的台账；
    /// </summary>
    /// <param name="project"></param>
    /// <param name="filePath"></param>
    public static void CreateMiscProjectFile(PlantProject project, string filePath)
    {

      if (project == null)
      {
        return;
      }

      var miscProject = MiscUtils.GetMiscPart(project);
      if (miscProject == null)
      {
        return;
      }

      if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
      {
        return;
      }

      if (MiscUtils.ExistsInMisc(project, filePath))
      {
        return;
      }

      if (!filePath.StartsWith(project.ProjectFolderPath, StringComparison.OrdinalIgnoreCase))
      {
        return;
      }

      var extension = Path.GetExtension(filePath);
      // A .dcf file that is the data cache file of any project part is not registered as a Misc
      // file.
      if (extension.Equals(".dcf", StringComparison.InvariantCultureIgnoreCase))
      {
        var found = project.ProjectParts.Cast<Project>().Any(part => filePath.Equals(part.DataCacheFile, StringComparison.CurrentCultureIgnoreCase));

        if (found)
        {
          return;
        }
      }

      // Folders come back ordered from just below the project root down to the file's own
      // directory, so each parent exists before its child is created.
      var allParent = GetParentFolders(miscProject.OwnerPlantProject.ProjectFolderPath, filePath).ToList();
      // guid carries the guid of the last folder that resolved; it stays empty when the file sits
      // directly in the project folder. For root C:\P and file C:\P\a\b\x.dwg, a resolves to g1, b
      // is created under g1 as g2, and the file is added under g2. A folder that cannot be created
      // is skipped, so later items attach to the nearest ancestor that did resolve.
      var guid = "";
      // 所有没有的文件夹都创建为Project
      foreach (var item in allParent)
      {
        var folder = GetOrCreateProjectFolder(project, item, guid);
        if (folder == null)
        {
          continue;
        }

        guid = folder.Guid;
      }

      // 将文件添加为Project
      var bBackground = false;
      miscProject.AddPnPMiscFile(filePath, guid, Path.GetFileName(filePath), ref bBackground);

      // 2025-04-03 PlantProjectAttribute 
      var projectFile = MiscUtils.GetMiscProjectFile(project, filePath);
      if (projectFile == null)
      {
        return;
      }

      SetIsSettingsProperty(projectFile);
    }

    public static void RemovePnPSpecFileFromProject(PlantProject project, string filePath)
    {
      if (project == null)
      {
        return;
      }

      if (!(GetProjectPart(project, "Piping") is PipingProject pipingProject))
      {
        return;
      }

      if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
      {
        return;
      }

      if (!filePath.StartsWith(project.ProjectFolderPath, StringComparison.OrdinalIgnoreCase))
      {
        return;
      }

      var projectFile = pipingProject.FindProjectFileByPath(filePath);
      projectFile?.OwnerProject.RemoveProjectItem(projectFile.Guid);
    }

    public static void RemoveProjectFile(PlantProject project, string filePath)
    {
      if (project == null)
      {
        return;
      }

      var miscProject = MiscUtils.GetMiscPart(project);
      if (miscProject == null)
      {
        return;
      }

      var projectFile = miscProject.FindProjectFileByPath(filePath);
      projectFile?.OwnerProject.RemoveProjectItem(projectFile.Guid);
    }

    /// <summary>
    /// Opens an edit batch, makes sure the flag column exists, sets the flag to true on the item's
    /// row and accepts the changes. It is called for both new Misc files and new project folders.
    /// </summary>
    private static void SetIsSettingsProperty(PnPProjectItem projectFile)
    {
      var pnpDatabase = projectFile.OwnerProject.DataLinksManager.GetPnPDatabase();
      pnpDatabase.BeginEdits();

      CreateIsSettingsColumn(pnpDatabase, "PlantTools_IsSetting");

      pnpDatabase.GetRow(projectFile.Id)["PlantTools_IsSetting"] = true;
      pnpDatabase.AcceptChanges();
    }

    private static void CreateIsSettingsColumn(PnPDatabase db, string isSettingsProperty)
    {
      var pnPTable = db.Tables["PnPDrawings"];
      if (pnPTable.Columns.Contains(isSettingsProperty))
      {
        return;
      }

      // Creates a boolean column of size 256 and tags it with the PnPBooleanType TYPE attribute.
      // This runs once per database, since an existing column makes the method return early.
      var column = new PnPColumn(isSettingsProperty, typeof(bool), 256);
      pnPTable.Columns.Add(column);
      pnPTable.SetColumnAttribute(isSettingsProperty, "TYPE", "PnPBooleanType");
    }

    private static PnPProjectFolder GetOrCreateProjectFolder(PlantProject project, string folderPath, string parentGuid)
    {
      // Existing folders are reused, so calling this for every ancestor of a file creates only the
      // missing ones.
      return GetProjectFolder(project, folderPath) ?? CreateProjectFolder(project, folderPath, parentGuid);
    }

    private static PnPProjectFolder GetProjectFolder(PlantProject project, string folderPath)
    {
      if (project == null)
      {
        return null;
      }

      var miscProject = MiscUtils.GetMiscPart(project);
      return miscProject?.FindProjectFolderByPath(folderPath);
    }

    private static IEnumerable<string> GetParentFolders(string projectFolderPath, string filePath)
    {
      var current = filePath;
      var list = new List<string>();
      while (true)
      {
        var directory = Path.GetDirectoryName(current);
        // Stop at the project root or once the path leaves it, so only folders strictly inside the
        // project are returned. For root C:\P and file C:\P\a\b\x.dwg the list is C:\P\a,
        // C:\P\a\b. The check is a substring test that ignores case.
        if (string.IsNullOrEmpty(directory) || string.Equals(directory, projectFolderPath, StringComparison.OrdinalIgnoreCase) ||
            directory.IndexOf(projectFolderPath, StringComparison.OrdinalIgnoreCase) < 0)
        {
          break;
        }

        list.Add(directory);
        current = directory;
      }

      // Directories are collected starting next to the file; reversing the list gives root-first
      // order for creation.
      list.Reverse();
      return list;
    }

    /// <summary>
    /// Returns null when the directory is missing on disk, the project or its Misc part is missing,
    /// or the path is the "doc" folder of the RelatedFiles category; none of these is created as a
    /// project folder.
    /// </summary>
    private static PnPProjectFolder CreateProjectFolder(PlantProject project, string folderPath, string parentGuid)
    {
      if (!Directory.Exists(folderPath))
      {
        return null;
      }

      if (project == null)
      {
        return null;
      }

      var miscProject = MiscUtils.GetMiscPart(project);
      if (miscProject == null)
      {
        return null;
      }

      var docPath = PathVariablesUtilities.GetProjectDirectories(CategoryConfig.CategoryType.RelatedFiles)["doc"];
      if (string.Equals(folderPath, docPath, StringComparison.OrdinalIgnoreCase))
      {
        return null;
      }

      // make use of "standard" code:
      var absolute = new FileHelper(miscProject.OwnerPlantProject.ProjectFolderPath, folderPath);
      var absoulteTemplate = new FileHelper(miscProject.OwnerPlantProject.ProjectFolderPath, miscProject.DwtTemplateFile);

      var newFolder = new PnPProjectFolder
      {
        Name = Path.GetFileName(folderPath),
        RelativeFolderPath = absolute.RelativeFileName,
        UniversalFileName = absolute.UNCFileName,
        AbsoluteFolderPath = absolute.FileName,

        TemplateFile = miscProject.DwtTemplateFile,
        TemplateRelativePath = absoulteTemplate.RelativeFileName,
        TemplateUniversalPath = absoulteTemplate.UNCFileName,
        PromptForTemplate = "0"
      };

      // A blank parent guid, such as the empty string passed for the first level below the root,
      // becomes null, the value used when a folder has no parent.
      if (string.IsNullOrWhiteSpace(parentGuid))
      {
        parentGuid = null;
      }

      var folderGuid = miscProject.CreateFolder(parentGuid, newFolder);
      var projectFolder = miscProject.GetFolder(folderGuid);

      // 2025-04-06 PlantProjectAttribute
      SetIsSettingsProperty(projectFolder);

      return projectFolder;
    }

    /// <summary>
    /// 判断文件是否已经有台账了；
    /// </summary>
    /// <param name="project"></param>
    /// <param name="projectPart"></param>
    /// <param name="filePath"></param>
    /// <returns></returns>
    public static PnPProjectFile GetProjectFile(PlantProject project, string projectPart, string filePath)
    {
      // Returns null for an empty part name or path, or when the part or the file cannot be found.
      if (string.IsNullOrEmpty(projectPart) || string.IsNullOrEmpty(filePath))
      {
        return null;
      }

      var part = GetProjectPart(project, projectPart);
      return part?.FindProjectFileByPath(filePath);
    }

    private static Project GetProjectPart(PlantProject project, string projectPart)
    {
      // Looks the part up in the project's parts by name; a null project gives null.
      return project?.ProjectParts[projectPart];
    }
    #endregion

    #region ICollaborationUtils member
    /// <summary>
    /// The project root path is only looked up and never created. Any other missing folder is
    /// created through AddNewFolder, which calls back into this method for its parent. The
    /// recursion climbs the path until it reaches the root or an existing folder, then creates the
    /// chain of folders on the way back down.
    /// </summary>
    public PnPProjectFolder GetFolder(string folderName, string partTypeFromNode = "Misc")
    {
      if (string.IsNullOrWhiteSpace(folderName) || string.IsNullOrWhiteSpace(partTypeFromNode))
      {
        return null;
      }

      PnPProjectFolder folder;
      var curProject = PlantInstance.PlantApplication.CurrentProject;
      var miscProject = curProject.ProjectParts[partTypeFromNode];
      if (folderName.Equals(curProject.ProjectFolderPath, StringComparison.CurrentCultureIgnoreCase))
      {
        folder = miscProject.FindProjectFolderByPath(folderName);
      }
      else
      {
        folder = miscProject.FindProjectFolderByPath(folderName) ?? AddNewFolder(folderName, partTypeFromNode);
      }

      return folder;
    }

    private PnPProjectFolder AddNewFolder(string folderName, string partTypeFromNode = "Misc")
    {
      if (string.IsNullOrWhiteSpace(folderName) || string.IsNullOrWhiteSpace(partTypeFromNode))
      {
        return null;
      }

      var curProject = PlantInstance.PlantApplication.CurrentProject;
      var miscProject = curProject.ProjectParts[partTypeFromNode];
      var folder = miscProject.FindProjectFolderByPath(folderName);
      if (folder !=null)
      {
        return folder;
      }

      string parentGuid = null;

      // The parent is resolved first through GetFolder, which may create it as well. When no
      // parent is found, the new folder is created without a parent guid.
      var parentFolderPath = Path.GetDirectoryName(folderName);
      var parentFolder = GetFolder(parentFolderPath, partTypeFromNode);
      if (parentFolder != null)
      {
        parentGuid = parentFolder.Guid;
      }

      // Paths here are made relative to the directory of the part's project XML file, not to the
      // project folder that CreateProjectFolder uses.
      var rootFolder = Path.GetDirectoryName(miscProject.ProjectXmlFile);
      var absolute = new FileHelper(rootFolder, folderName);
      var templateFileName = miscProject.DwtTemplateFile;
      var template = new FileHelper(rootFolder, templateFileName);

      var newFolder = new PnPProjectFolder
      {
        Name = Path.GetFileName(folderName).Trim(),
        RelativeFolderPath = absolute.RelativeFileName,
        UniversalFileName = absolute.UNCFileName,
        AbsoluteFolderPath = absolute.FileName,

        TemplateFile = templateFileName,
        TemplateRelativePath = template.RelativeFileName,
        TemplateUniversalPath = template.UNCFileName,
        PromptForTemplate = "0"
      };

      // 台帐文件夹 => "系统工程文件\"
      var folderGuid = !string.IsNullOrEmpty(parentGuid) ? miscProject.CreateFolder(parentGuid, newFolder) : miscProject.CreateFolder(null, newFolder);
      folder = miscProject.GetFolder(folderGuid);

      // The item for the new folder is pushed to the document service. If that push throws, the
      // local folder is removed, any error from the removal is ignored, and null is returned, so
      // callers see the failure.
      var projectFile = miscProject.GetProjectItem(folderGuid);
      if (projectFile == null)
      {
        return folder;
      }

      var createSuccess = true;
      try
      {
        AddProjectItemWithCIP(curProject.DocumentService, projectFile, string.Empty, false, null, null, out PnPSyncConflicts addConflicts);
      }
      catch (Exception)
      {
        createSuccess = false;
        folder = null;
        try
        {
          miscProject.RemoveProjectItem(folderGuid);
        }
        catch
        {
          // ignored
        }
      }

      if (createSuccess)
      {
        // Runs only after a successful push, and downloads the head revision of the whole part,
        // not just the new folder.
        DownloadHeadRevisionWithCIP(curProject.DocumentService, miscProject, true, false, null, out PnPSyncConflicts downloadConflicts); //默认同步最新
      }

      return folder;
    }

    /// <summary>
    /// 直接通过ProjectFolderName 获取所有的ProjectFileName
    /// </summary>
    /// <param name="configurationFolder"></param>
    /// <param name="filter"></param>
    /// <returns></returns>
    public List<string> GetFileNamesFromCollaborationFolder(string configurationFolder, string filter = null)
    {
      // The list stays null until a file matches. The caller therefore gets null rather than an
      // empty list when the project is not a collaboration project, the folder is missing or has
      // no children, or no file matches.
      List<string> retStrList = null;
      if (!IsCollaborationProject() || string.IsNullOrWhiteSpace(configurationFolder))
      {
        return retStrList;
      }

      var curProject = PlantInstance.PlantApplication.CurrentProject;
      if (curProject == null)
      {
        return null;
      }

      var documentProject = curProject.DocumentService; // 项目文档对象
      if (documentProject == null)
      {
        return null;
      }

      // 筛选Project
      if (!(curProject?.ProjectParts["Misc"] is MiscProject miscPart))
      {
        return null;
      }

      var folder = miscPart?.FindProjectFolderByPath(configurationFolder);
      if (folder == null)
      {
        return retStrList;
      }

      var childList = folder.Children;
      if (childList == null || childList.Count <= 0)
      {
        return retStrList;
      }

      // Without a filter, every file matches.
      var wildcard = (Wildcard)null;
      if (!string.IsNullOrWhiteSpace(filter))
      {
        wildcard = new Wildcard(filter);
      }

      foreach (var item in childList)
      {
        if (!(item is PnPProjectFile file))
        {
          continue;
        }

        var fileName = file.Name;
        // Files deleted in the head revision are skipped, even though they are still children of
        // the folder.
        var isDeleted = documentProject.IsHeadRevisionDeleted(file);
        if (isDeleted || (wildcard != null && !wildcard.IsMatch(fileName)))
        {
          continue;
        }

        // Each entry is the given folder path joined with the file name; the finished list is
        // sorted with the default string comparer.
        var attrFiles = Path.Combine(configurationFolder, fileName);
        if (retStrList == null)
        {
          retStrList = new List<string>();
        }
        retStrList.Add(attrFiles);
      }

      retStrList?.Sort();

      return retStrList;
    }

    /// <summary>
    /// Changes the attribute only when it differs from the requested state; blank paths and files
    /// missing on disk are ignored.
    /// </summary>
    public static void SetReadOnlyAttribute(string filePathWithName, bool setReadOnly)
    {
      if (string.IsNullOrWhiteSpace(filePathWithName))
      {
        return;
      }
      if (!File.Exists(filePathWithName))
      {
        return;
      }

      var fileInfo = new FileInfo(filePathWithName);
      if (!setReadOnly && fileInfo.IsReadOnly)
      {
        fileInfo.IsReadOnly = false;
      }
      else if (setReadOnly && !fileInfo.IsReadOnly)
      {
        fileInfo.IsReadOnly = true;
      }
    }

    #endregion ICollaborationUtils member
  }
}
