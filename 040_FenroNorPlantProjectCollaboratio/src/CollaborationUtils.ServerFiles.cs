/*
 * Manages the server side of collaboration project files: undoing check-outs, adding folders,
 * removing, renaming, checking in and downloading files, downloading whole projects, and answering
 * check-out status questions. The instance members mostly take a path or GUID, resolve it to a
 * project file of the current project through MiscUtils, and forward to static overloads that take
 * the project explicitly. Every server change goes through the project's DocumentService and is
 * then announced through CollaborationFileModeEvent and logged. Bulk removal deletes server items
 * first and only then drops the local project entries, and it keeps the entry of any file whose
 * server item could not be removed. A server removal that fails is retried once, after undoing a
 * stale check-out held by the current user on this machine.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FenroNor.AcPlant;
using FenroNor.PelberaAcPlant.Commands;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectCollaboration.Views;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using FenroNor.PlantToolsCommon.Extensions;
using Autodesk.ProcessPower.DataLinkManager;
using Autodesk.ProcessPower.DataObjects.Synchronization;
using DevExpress.XtraSplashScreen;
using log4net;
using DocumentServer = Autodesk.ProcessPower.ProjectManager.DocumentServer;

namespace FenroNor.PlantProjectCollaboration
{
  public partial class CollaborationUtils : ICollaborationUtils
  {
    /// <summary>
    /// Looks the path or GUID up in the current project with MiscUtils.GetMiscProjectFile; a value
    /// that resolves to nothing returns without any server call.
    /// </summary>
    public void UndoCheckOut(string filePathOrGuid, bool cleanUpCachedFile)
    {
      Autodesk.ProcessPower.ProjectManager.PnPProjectFile pnpProjectFile = (Autodesk.ProcessPower.ProjectManager.PnPProjectFile) null;
      pnpProjectFile = MiscUtils.GetMiscProjectFile(Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject, filePathOrGuid);
      if (pnpProjectFile == null)
        return;
      CollaborationUtils.UndoCheckOut(pnpProjectFile, cleanUpCachedFile);
    }

    /// <summary>
    /// Undoes the check-out but keeps the local cached copy, by forwarding to the two-argument
    /// overload with cleanUpCachedFile set to false.
    /// </summary>
    public static void UndoCheckOut(Autodesk.ProcessPower.ProjectManager.PnPProjectFile pnpProjectFile)
    {
      pnpProjectFile?.OwnerProject.GetLocalResolvedFilePath(pnpProjectFile);
      CollaborationUtils.UndoCheckOut(pnpProjectFile, false);
    }

    public static void UndoCheckOut(Autodesk.ProcessPower.ProjectManager.PnPProjectFile pnpProjectFile, bool cleanUpCachedFile)
    {
      // The path is resolved before the guard so the log line below can name the file; the
      // null-conditional leaves it null when no file is given.
      string projectFilePath = pnpProjectFile?.OwnerProject.GetLocalResolvedFilePath(pnpProjectFile);
      Autodesk.ProcessPower.ProjectManager.PlantProject currentProject = Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject;
      // Only a check-out held by the current user is undone; a file that is not checked out, or is
      // checked out by someone else, is left unchanged and raises no event.
      if (pnpProjectFile == null || !CollaborationUtils.IsFileCheckedOutByMe(pnpProjectFile))
        return;
      PnPSyncConflicts conflicts;
      currentProject.DocumentService.UndoCheckOut((Autodesk.ProcessPower.ProjectManager.PnPProjectItem) pnpProjectFile, (Autodesk.ProcessPower.ProjectManager.SyncHandler) null, out conflicts, true);

      // The event is raised only after the server call has returned, so listeners see the file
      // already reverted. If the server call throws, neither the event nor the log entry happens.
      CollaborationFileModeEvent.RaiseCollaborationFileModeChange(pnpProjectFile, CollaborationMode.UndoCheckOut);
      CollaborationUtils.Log.Info((object) ("File <" + projectFilePath + "> undo checked out" ));
      // Cleanup runs last and catches its own errors, so the event and the log entry are already
      // done even if deleting the cached copy fails.
      if (!cleanUpCachedFile)
        return;
      CollaborationUtils.CleanUpCachedFile(pnpProjectFile);
    }

    /// <summary>
    /// The instance wrappers below bind the static server operations to the current project.
    /// </summary>
    public Autodesk.ProcessPower.ProjectManager.DocFolder AddFolderToServer(Autodesk.ProcessPower.ProjectManager.DocFolder parent, Autodesk.ProcessPower.ProjectManager.PnPProjectFolder projectFolder) => CollaborationUtils.AddFolderToServer(Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject, parent, projectFolder);

    public void AddFileToServer(string filePath, bool keepCheckedOut = false) => CollaborationUtils.AddFileToServer(Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject, filePath, keepCheckedOut);

    public void RemoveFileFromServer(string filePath) => CollaborationUtils.RemoveFileFromServer(Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject, filePath);

    /// <summary>
    /// Passes no progress callback and discards the list of paths that stayed on the server.
    /// </summary>
    public void RemoveFilesFromServer(string[] filePaths) => CollaborationUtils.RemoveFilesFromServer(Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject, filePaths, (Action<int, int, string>) null);

    public List<string> RemoveFilesFromServer(string[] filePaths, Action<int, int, string> onProgress) => CollaborationUtils.RemoveFilesFromServer(Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject, filePaths, onProgress);

    /// <summary>
    /// Removes a spec file of the "Piping" part. The server item is deleted only in a collaboration
    /// project and only when the file has a server DocFile. The local entry is then removed through
    /// RemovePnPSpecFileFromProject, also in projects without collaboration.
    /// </summary>
    public static void RemovePnPSpecFileFromServer(
      Autodesk.ProcessPower.ProjectManager.PlantProject project,
      string filePath)
    {
      if (project == null)
        return;
      Autodesk.ProcessPower.ProjectManager.PnPProjectFile pnpProjectFile = CollaborationUtils.GetProjectFile(project, "Piping", filePath);
      if (pnpProjectFile == null)
        return;
      if (CollaborationUtils.IsCollaborationProject(project))
      {
        Autodesk.ProcessPower.ProjectManager.DocumentServer documentService = project.DocumentService;
        // A file that was never added to the server has no DocFile, so it skips the server step
        // and is only removed locally.
        if (documentService.GetDocFile(pnpProjectFile) != null)
        {
          documentService.RemoveProjectItem((Autodesk.ProcessPower.ProjectManager.PnPProjectItem) pnpProjectFile);
          CollaborationFileModeEvent.RaiseCollaborationFileModeChange(pnpProjectFile, CollaborationMode.Remove);
        }
      }
      // An exception from RemoveProjectItem above propagates and skips this local removal, so the
      // file stays in the project when the server refuses the deletion.
      CollaborationUtils.RemovePnPSpecFileFromProject(project, filePath);
    }

    /// <summary>
    /// Same flow as the spec-file variant, but the file is resolved through MiscUtils and removed
    /// locally with RemoveProjectFile. There is no retry after a stale check-out here, unlike the
    /// bulk overload.
    /// </summary>
    public static void RemoveFileFromServer(
      Autodesk.ProcessPower.ProjectManager.PlantProject project,
      string filePath)
    {
      if (project == null)
        return;
      Autodesk.ProcessPower.ProjectManager.PnPProjectFile miscProjectFile = MiscUtils.GetMiscProjectFile(project, filePath);
      if (miscProjectFile == null)
        return;
      if (CollaborationUtils.IsCollaborationProject(project))
      {
        Autodesk.ProcessPower.ProjectManager.DocumentServer documentService = project.DocumentService;
        if (documentService.GetDocFile(miscProjectFile) != null)
        {
          documentService.RemoveProjectItem((Autodesk.ProcessPower.ProjectManager.PnPProjectItem) miscProjectFile);
          CollaborationFileModeEvent.RaiseCollaborationFileModeChange(miscProjectFile, CollaborationMode.Remove);
        }
      }
      CollaborationUtils.RemoveProjectFile(project, filePath);
    }

    /// <summary>
    /// Returns the caller's paths whose server items could not be removed; those files also stay in
    /// the local project. For example, with paths a, b, c, where b does not resolve, a is removed
    /// and c fails: the result is [c], and RemoveProjectFile runs for a and b. Outside a
    /// collaboration project no server step runs, every path is removed locally and the list is
    /// empty.
    /// </summary>
    public static List<string> RemoveFilesFromServer(
      Autodesk.ProcessPower.ProjectManager.PlantProject project,
      string[] filePaths,
      Action<int, int, string> onProgress = null)
    {
      List<string> stringList1 = new List<string>();
      if (project == null || filePaths == null || filePaths.Length == 0)
        return stringList1;
      if (CollaborationUtils.IsCollaborationProject(project))
      {
        Autodesk.ProcessPower.ProjectManager.DocumentServer documentService = project.DocumentService;
        List<Autodesk.ProcessPower.ProjectManager.PnPProjectItem> source = new List<Autodesk.ProcessPower.ProjectManager.PnPProjectItem>();
        // Kept parallel to the item list: index i of both lists refers to the same file, which is
        // how a failed item maps back to the caller's original path string.
        List<string> stringList2 = new List<string>();
        foreach (string filePath in filePaths)
        {
          Autodesk.ProcessPower.ProjectManager.PnPProjectFile miscProjectFile = MiscUtils.GetMiscProjectFile(project, filePath);
          if (miscProjectFile != null)
          {
            source.Add((Autodesk.ProcessPower.ProjectManager.PnPProjectItem) miscProjectFile);
            stringList2.Add(filePath);
          }
        }
        if (source.Count > 0)
        {
          // Progress counts only resolved files. With three paths of which one is unresolved, the
          // callback gets (1, 2, name) and (2, 2, name).
          int num = source.Count<Autodesk.ProcessPower.ProjectManager.PnPProjectItem>();
          for (int index = 0; index < source.Count; ++index)
          {
            Autodesk.ProcessPower.ProjectManager.PnPProjectItem item = source[index];
            Action<int, int, string> action = onProgress;
            if (action != null)
              action(index + 1, num, Path.GetFileName((item as Autodesk.ProcessPower.ProjectManager.PnPProjectFile)?.AbsoluteFileName ?? string.Empty));
            // A failure is recorded and the loop continues with the next item.
            if (!CollaborationUtils.TryRemoveItemFromServer(documentService, item))
              stringList1.Add(stringList2[index]);
          }
        }
      }
      // Compared case-insensitively, so a repeated path that differs from a failed one only in
      // letter case also keeps its local entry.
      HashSet<string> stringSet = new HashSet<string>((IEnumerable<string>) stringList1, (IEqualityComparer<string>) StringComparer.OrdinalIgnoreCase);
      // Walks the original array, not the resolved list, so paths that resolved to no file are
      // also passed to RemoveProjectFile.
      foreach (string filePath in filePaths)
      {
        if (!stringSet.Contains(filePath))
          CollaborationUtils.RemoveProjectFile(project, filePath);
      }
      return stringList1;
    }

    /// <summary>
    /// Returns true once the item is gone from the server. A first failed removal is retried
    /// exactly once, and only when TryUndoCheckOutOfThisMachine managed to undo a check-out.
    /// Otherwise it logs a warning and returns false. No exception leaves this method.
    /// </summary>
    private static bool TryRemoveItemFromServer(
      Autodesk.ProcessPower.ProjectManager.DocumentServer documentServer,
      Autodesk.ProcessPower.ProjectManager.PnPProjectItem item)
    {
      string itemName;
      string str1;
      // The log name is the relative file name for project files and the item name for other
      // items. If the relative name is null it falls back to the item name, and to an empty string
      // when there is no item.
      if (!(item is Autodesk.ProcessPower.ProjectManager.PnPProjectFile projectFile1))
      {
        Autodesk.ProcessPower.ProjectManager.PnPProjectItem pnpProjectItem = item;
        str1 = (pnpProjectItem != null ? pnpProjectItem.Name : (string) null) ?? string.Empty;
      }
      else
        str1 = projectFile1.RelativeFileName;
      if (str1 == null)
      {
        Autodesk.ProcessPower.ProjectManager.PnPProjectItem pnpProjectItem = item;
        itemName = (pnpProjectItem != null ? pnpProjectItem.Name : (string) null) ?? string.Empty;
      }
      else
        itemName = str1;
      try
      {
        documentServer.RemoveProjectItem(item, false);
        return true;
      }
      catch (Exception ex)
      {
        // When the undo succeeded, control leaves the catch block and falls through to the second
        // attempt below.
        if (!CollaborationUtils.TryUndoCheckOutOfThisMachine(documentServer, item, itemName, ex))
        {
          CollaborationUtils.Log.Warn((object) ("<" + itemName + "> could not be removed from the server and stays there: " + ex.Message));
          return false;
        }
      }
      try
      {
        documentServer.RemoveProjectItem(item, false);
        CollaborationUtils.Log.Info((object) ("<" + itemName + "> was removed from the server after its stale check-out had been undone."));
        return true;
      }
      catch (Exception ex)
      {
        CollaborationUtils.Log.Warn((object) ("<" + itemName + "> could not be removed from the server even after its stale check-out had been undone; it stays there: " + ex.Message));
        return false;
      }
    }

    /// <summary>
    /// Undoes a check-out only when all of these hold: the item is a project file, it has a server
    /// DocFile, that DocFile is checked out, the current user holds it, and the recorded check-out
    /// machine equals Environment.MachineName. A failed condition or any exception gives false.
    /// </summary>
    private static bool TryUndoCheckOutOfThisMachine(
      Autodesk.ProcessPower.ProjectManager.DocumentServer documentServer,
      Autodesk.ProcessPower.ProjectManager.PnPProjectItem item,
      string itemName,
      Exception removeException)
    {
      if (!(item is Autodesk.ProcessPower.ProjectManager.PnPProjectFile projectFile))
        return false;
      try
      {
        Autodesk.ProcessPower.ProjectManager.DocFile docFile = documentServer.GetDocFile(projectFile);
        // No DocFile or no check-out means the removal failed for another reason, so there is
        // nothing to undo and no warning is logged here.
        if (docFile == null || !docFile.CheckedOut)
          return false;
        string str1 = docFile.CheckedOutBy ?? string.Empty;
        if (!documentServer.CheckedOutByMe((Autodesk.ProcessPower.ProjectManager.PnPProjectItem) projectFile))
        {
          CollaborationUtils.Log.Warn((object) string.Format("<{0}> is checked out by <{1}> and cannot be removed from the server; it stays there and is migrated once the check-out is gone. ({2})", (object) itemName, (object) str1, (object) removeException.Message));
          return false;
        }
        string str2 = docFile.CheckOutMachine ?? string.Empty;
        // The machine names are compared ignoring case, so "ws01" matches "WS01". A check-out by
        // the same user on another machine is left alone.
        if (!string.Equals(str2, Environment.MachineName, StringComparison.OrdinalIgnoreCase))
        {
          CollaborationUtils.Log.Warn((object) string.Format("<{0}> is checked out by <{1}> on machine <{2}>, not on this one; it stays on the server. ({3})", (object) itemName, (object) str1, (object) str2, (object) removeException.Message));
          return false;
        }
        PnPSyncConflicts conflicts;
        documentServer.UndoCheckOut((Autodesk.ProcessPower.ProjectManager.PnPProjectItem) projectFile, (Autodesk.ProcessPower.ProjectManager.SyncHandler) null, out conflicts, true);
        CollaborationUtils.Log.Info((object) string.Format("Undid the check-out of <{0}> held by <{1}> on this machine, so the file can be removed from the server.", (object) itemName, (object) str1));
        return true;
      }
      catch (Exception ex)
      {
        CollaborationUtils.Log.Warn((object) ("Could not undo the check-out of <" + itemName + ">: " + ex.Message));
        return false;
      }
    }

    public void SyncSqlScripts(string filePath1, string filePath2, string filePath3, string filePath4)
    {
    }

    /// <summary>
    /// Renames through the current project's DocumentService, not through the file's own owner
    /// project, and passes renameOnDisk straight to the server call. The event follows the rename.
    /// </summary>
    public static void RenameFileInServer(
      Autodesk.ProcessPower.ProjectManager.PnPProjectFile projectFile,
      string newName,
      bool renameOnDisk = true)
    {
      if (projectFile == null)
        return;
      Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject.DocumentService.RenameProjectItem((Autodesk.ProcessPower.ProjectManager.PnPProjectItem) projectFile, newName, renameOnDisk);
      CollaborationFileModeEvent.RaiseCollaborationFileModeChange(projectFile, CollaborationMode.Rename);
    }

    /// <summary>
    /// Returns an empty string for a null file and null when the file has no server DocFile. It
    /// does not check whether the current project is a collaboration project.
    /// </summary>
    public static string GetCheckedOutByUser(Autodesk.ProcessPower.ProjectManager.PnPProjectFile file)
    {
      if (file == null)
        return "";
      return Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject.DocumentService.GetDocFile(file)?.CheckedOutBy;
    }

    /// <summary>
    /// Returns an empty string outside collaboration projects or for an unresolved path. It returns
    /// null when the file has no server DocFile.
    /// </summary>
    public string GetCheckedOutByUser(string filePathOrGuid)
    {
      Autodesk.ProcessPower.ProjectManager.PlantProject currentProject = Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject;
      if (!this.IsCollaborationProject())
        return "";
      Autodesk.ProcessPower.ProjectManager.PnPProjectFile miscProjectFile = MiscUtils.GetMiscProjectFile(currentProject, filePathOrGuid);
      if (miscProjectFile == null)
        return "";
      return currentProject.DocumentService.GetDocFile(miscProjectFile)?.CheckedOutBy;
    }

    /// <summary>
    /// The check-out time is formatted for the current culture. An empty string is returned when
    /// there is no DocFile or no check-out time.
    /// </summary>
    public string GetCheckedOutTime(string filePathOrGuid)
    {
      Autodesk.ProcessPower.ProjectManager.PlantProject currentProject = Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject;
      if (!this.IsCollaborationProject())
        return "";
      Autodesk.ProcessPower.ProjectManager.PnPProjectFile miscProjectFile = MiscUtils.GetMiscProjectFile(currentProject, filePathOrGuid);
      if (miscProjectFile == null)
        return "";
      DateTime? checkedOutTime = currentProject.DocumentService.GetDocFile(miscProjectFile)?.CheckedOutTime;
      return checkedOutTime.HasValue ? StringUtils.FormatDateTimeByCurrentCulture(checkedOutTime.Value, true, true) : "";
    }

    /// <summary>
    /// Unlike the static GetCheckedOutByUser, this checks first that the current project is a
    /// collaboration project.
    /// </summary>
    public static string GetCheckedOutTime(Autodesk.ProcessPower.ProjectManager.PnPProjectFile file)
    {
      if (!CollaborationUtils.IsCollaborationProjectStatic())
        return "";
      if (file == null)
        return "";
      DateTime? checkedOutTime = Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject.DocumentService.GetDocFile(file)?.CheckedOutTime;
      return checkedOutTime.HasValue ? StringUtils.FormatDateTimeByCurrentCulture(checkedOutTime.Value, true, true) : "";
    }

    /// <summary>
    /// VaultFileStatus is tested in two ways. SpecFileOutsideProject and NoDocControl are compared
    /// by equality as whole values. CheckoutByOther, CheckoutByUser, LifeCycleLocked and Locked are
    /// tested as bits. The file is available only when neither whole value matches and none of the
    /// four bits is set.
    /// </summary>
    public static bool AvailableForCheckOut(Autodesk.ProcessPower.ProjectManager.PnPProjectFile file)
    {
      if (file == null)
        return false;
      CollaborationDataNodeBase.VaultFileStatus vaultFileStatus = VaultFileStatusMethods.GetVaultFileStatus(Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject.DocumentService, file);
      return vaultFileStatus != CollaborationDataNodeBase.VaultFileStatus.SpecFileOutsideProject && vaultFileStatus != CollaborationDataNodeBase.VaultFileStatus.NoDocControl && (vaultFileStatus & CollaborationDataNodeBase.VaultFileStatus.CheckoutByOther) == 0 && (vaultFileStatus & CollaborationDataNodeBase.VaultFileStatus.CheckoutByUser) == 0 && (vaultFileStatus & CollaborationDataNodeBase.VaultFileStatus.LifeCycleLocked) == 0 && (vaultFileStatus & CollaborationDataNodeBase.VaultFileStatus.Locked) == 0;
    }

    /// <summary>
    /// Same availability rule as the static overload, applied to a path or GUID of the current
    /// project. An unresolved value gives false.
    /// </summary>
    public bool AvailableForCheckOut(string filePathOrGuid)
    {
      Autodesk.ProcessPower.ProjectManager.PlantProject currentProject = Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject;
      Autodesk.ProcessPower.ProjectManager.PnPProjectFile miscProjectFile = MiscUtils.GetMiscProjectFile(currentProject, filePathOrGuid);
      if (miscProjectFile == null)
        return false;
      CollaborationDataNodeBase.VaultFileStatus vaultFileStatus = VaultFileStatusMethods.GetVaultFileStatus(currentProject.DocumentService, miscProjectFile);
      return vaultFileStatus != CollaborationDataNodeBase.VaultFileStatus.SpecFileOutsideProject && vaultFileStatus != CollaborationDataNodeBase.VaultFileStatus.NoDocControl && (vaultFileStatus & CollaborationDataNodeBase.VaultFileStatus.CheckoutByOther) == 0 && (vaultFileStatus & CollaborationDataNodeBase.VaultFileStatus.CheckoutByUser) == 0 && (vaultFileStatus & CollaborationDataNodeBase.VaultFileStatus.LifeCycleLocked) == 0 && (vaultFileStatus & CollaborationDataNodeBase.VaultFileStatus.Locked) == 0;
    }

    public bool IsFileCheckedOutByMe(string filePathOrGuid) => CollaborationUtils.IsFileCheckedOutByMe(MiscUtils.GetMiscProjectFile(Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject, filePathOrGuid));

    /// <summary>
    /// Returns the path of Project.xml inside the local workspace. It returns null when no
    /// workspace path is chosen or when an exception occurs. If the workspace directory already
    /// exists, nothing is downloaded and no mapping is stored, but the Project.xml path is still
    /// returned.
    /// </summary>
    public static string DownloadProject(
      Autodesk.ProcessPower.ProjectManager.DocProject docProject,
      Autodesk.ProcessPower.ProjectManager.DocumentServer ds,
      Autodesk.ProcessPower.ProjectManager.DocLogIn login,
      int currentProjectIndex,
      int totalProjects)
    {
      Autodesk.ProcessPower.ProjectManager.PlantProject plantProject = null;
      try
      {
        string directoryPath = SelectCollaborationProjectDialog.GetLocalWorkspacePath(docProject, ds, login);
        if (string.IsNullOrEmpty(directoryPath))
          return (string) null;
        if (!Directory.Exists(directoryPath))
        {
          SplashScreenManager.ShowForm((Form) null, typeof (WaitFormDlg), true, true, ParentFormState.Locked);
          SplashScreenManager defaultSplashScreenManager = SplashScreenManager.Default;
          defaultSplashScreenManager.SetWaitFormLocation();
          defaultSplashScreenManager.SetWaitFormCaption(PlantToolsResources.WaitForm_PleaseWait);
          // The index is zero-based, so index 0 of 3 projects shows "1 of 3".
          defaultSplashScreenManager.SetWaitFormDescription((string) $"Downloading project {docProject.Name}, {currentProjectIndex + 1} of {totalProjects}");
          plantProject = Autodesk.ProcessPower.ProjectManager.PlantProject.LoadProjectFromServer(ds, docProject, directoryPath);
        }
        // The mapping is recorded only after a project was actually loaded from the server in this
        // call.
        if (plantProject != null)
          CollaborationUtils.StoreServerProjectMapping(ds, docProject, login, directoryPath);
        return Path.Combine(directoryPath, "Project.xml");
      }
      catch (Exception ex)
      {
        // Walks the inner-exception chain and logs each inner exception in turn; afterwards the
        // method returns null.
        while (ex.InnerException != null)
        {
          ex = ex.InnerException;
          CollaborationUtils.Log.Error((object) ex.Message, ex);
        }
      }
      finally
      {
        // The loaded project is closed and the wait form closed whether or not the download
        // succeeded.
        plantProject?.Close();
        SplashScreenManager.CloseForm();
      }
      return (string) null;
    }
    
    /// <summary>
    /// Takes the ids from the document-server project and the login first. Any that are missing are
    /// read as keys from the sign-in URL, parsed as a connection string. Success needs both project
    /// ids; the user id may stay empty. For example, if docProject.Id is empty, serverProjectId
    /// comes from the "ProjectId" key and the log reports the sign-in URL fallback.
    /// </summary>
    public static bool TryResolveServerProjectIds(
      Autodesk.ProcessPower.ProjectManager.DocProject docProject,
      Autodesk.ProcessPower.ProjectManager.DocLogIn login,
      DocumentServer ds,
      out string a360ProjectId,
      out string serverProjectId,
      out string serverUserId)
    {
      a360ProjectId = docProject?.ProjectId;
      serverProjectId = docProject?.Id;
      serverUserId = login?.UserId;
      // Records whether both project ids came from the objects; this only chooses which log
      // message is written.
      bool flag = !string.IsNullOrEmpty(a360ProjectId) && !string.IsNullOrEmpty(serverProjectId);
      if (string.IsNullOrEmpty(a360ProjectId) || string.IsNullOrEmpty(serverProjectId) || string.IsNullOrEmpty(serverUserId))
      {
        DbConnectionStringBuilder connectionStringBuilder = new DbConnectionStringBuilder()
        {
          ConnectionString = ds?.SignInUrl
        };
        if (string.IsNullOrEmpty(a360ProjectId))
          a360ProjectId = PlantToolsCommon.Utils.TryGetConnectionStringValue(connectionStringBuilder, "A360ProjectId");
        if (string.IsNullOrEmpty(serverProjectId))
          serverProjectId = PlantToolsCommon.Utils.TryGetConnectionStringValue(connectionStringBuilder, "ProjectId");
        if (string.IsNullOrEmpty(serverUserId))
          serverUserId = PlantToolsCommon.Utils.TryGetConnectionStringValue(connectionStringBuilder, "UserId");
      }
      if (string.IsNullOrEmpty(a360ProjectId) || string.IsNullOrEmpty(serverProjectId))
        return false;
      CollaborationUtils.Log.Info((object) (flag ? "Server project mapping ids resolved from the document-server objects" : "Server project mapping ids resolved via the sign-in URL fallback"));
      return true;
    }

    /// <summary>
    /// Loads the existing mapping file, or starts a new one when none is read. It adds the entry
    /// for this workspace with the "P360" tag and writes the file back. When the ids cannot be
    /// resolved, it only logs a warning.
    /// </summary>
    private static void StoreServerProjectMapping(
      Autodesk.ProcessPower.ProjectManager.DocumentServer ds,
      Autodesk.ProcessPower.ProjectManager.DocProject docProject,
      Autodesk.ProcessPower.ProjectManager.DocLogIn login,
      string directoryPath)
    {
      Autodesk.ProcessPower.ProjectManagerUI.ServerProjectMappingFile projectMappingFile = Autodesk.ProcessPower.ProjectManagerUI.ServerProjectMappingFile.FromXmlFile() ?? new Autodesk.ProcessPower.ProjectManagerUI.ServerProjectMappingFile();
      string idFromProjectLink1;
      string idFromProjectLink2;
      string idFromProjectLink3;
      if (!CollaborationUtils.TryResolveServerProjectIds(docProject, login, ds, out idFromProjectLink1, out idFromProjectLink2, out idFromProjectLink3))
      {
        CollaborationUtils.Log.Warn((object)"Server project mapping skipped - project ids available neither from the document server nor from the sign-in URL");
      }
      else
      {
        projectMappingFile.SetProjectMapping(idFromProjectLink1, "P360", idFromProjectLink2, idFromProjectLink3, directoryPath);
        projectMappingFile.ToXmlFile();
      }
    }
    
    public static bool AvailableForDownload(Autodesk.ProcessPower.ProjectManager.PnPProjectFile file) => CollaborationUtils.AvailableForDownload(Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject, file);

    /// <summary>
    /// Unlike AvailableForCheckOut, a check-out by another user or a lock does not block a
    /// download; only the two whole values and the CheckoutByUser bit do. The project must not be
    /// null, because its DocumentService is read directly.
    /// </summary>
    public static bool AvailableForDownload(Autodesk.ProcessPower.ProjectManager.PlantProject project, Autodesk.ProcessPower.ProjectManager.PnPProjectFile file)
    {
      CollaborationDataNodeBase.VaultFileStatus vaultFileStatus = VaultFileStatusMethods.GetVaultFileStatus(project.DocumentService, file);
      return vaultFileStatus != CollaborationDataNodeBase.VaultFileStatus.SpecFileOutsideProject && vaultFileStatus != CollaborationDataNodeBase.VaultFileStatus.NoDocControl && (vaultFileStatus & CollaborationDataNodeBase.VaultFileStatus.CheckoutByUser) == 0;
    }

    /// <summary>
    /// Renames through the file's owner project; a null file does nothing.
    /// </summary>
    public static void RenameProjectFile(Autodesk.ProcessPower.ProjectManager.PnPProjectFile projectFile, string newName) => projectFile?.OwnerProject.RenameFile(projectFile, newName, true);

    /// <summary>
    /// Always reports true without contacting the server.
    /// </summary>
    public bool EnsureProjectLoggedIn() => true;

    public bool IsCollaborationProject() => CollaborationUtils.IsCollaborationProjectStatic();

    public static bool IsCollaborationProjectStatic()
    {
      Autodesk.ProcessPower.ProjectManager.PlantProject currentProject = Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject;
      if (currentProject == null)
        return false;
      return CollaborationUtils.IsCollaborationProject(currentProject);
    }

    /// <summary>
    /// The collaboration type is read from the project folder. NO means false. FAP counts only when
    /// the document service has a non-empty ProjectId. Every other type counts as collaboration.
    /// </summary>
    public static bool IsCollaborationProject(
      Autodesk.ProcessPower.ProjectManager.PlantProject project)
    {
      if (project == null)
        return false;
      AcPlant.ProjectCollaborationType projectCollaborationType = AcPlant.Utils.GetProjectCollaborationType(project.ProjectFolderPath);
      if (projectCollaborationType == AcPlant.ProjectCollaborationType.NO)
        return false;
      return projectCollaborationType != AcPlant.ProjectCollaborationType.FAP || !string.IsNullOrEmpty(project.DocumentService.ProjectId);
    }

    public bool ExistsInMisc(string filePath) => MiscUtils.ExistsInMisc(Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject, filePath);

    public void CreateProjectFile(string filePath) => CollaborationUtils.CreateMiscProjectFile(Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject, filePath);

    public void RemoveProjectFile(string filePath) => CollaborationUtils.RemoveProjectFile(Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject, filePath);

    /// <summary>
    /// True only when the file resolves in the given part and the server has a DocFile for it.
    /// </summary>
    private static bool FileExistsOnServer(
      Autodesk.ProcessPower.ProjectManager.PlantProject project,
      string projectPart,
      string filePath)
    {
      Autodesk.ProcessPower.ProjectManager.PnPProjectFile projectFile = CollaborationUtils.GetProjectFile(project, projectPart, filePath);
      return projectFile != null && project.DocumentService.GetDocFile(projectFile) != null;
    }

    /// <summary>
    /// Public entry point that never deletes the cached copy; the part defaults to "Misc".
    /// </summary>
    public static void CheckIn(
      Autodesk.ProcessPower.ProjectManager.PlantProject project,
      string filePathOrGuid,
      string comment,
      bool keepCheckedOut,
      string projectPart = "Misc")
    {
      CollaborationUtils.CheckIn(project, filePathOrGuid, comment, keepCheckedOut, false, projectPart);
    }

    /// <summary>
    /// ProgressDialog.MaxFormWidth is a shared setting. It is set to 500 for this call and restored
    /// in the finally block, also on early returns. The collaboration test here uses only the
    /// folder type, without the FAP ProjectId rule of IsCollaborationProject.
    /// </summary>
    private static void Download(Autodesk.ProcessPower.ProjectManager.PlantProject project, Autodesk.ProcessPower.ProjectManager.PnPProjectFile file, bool showProgress = false)
    {
      string projectFilePath = file?.OwnerProject.GetLocalResolvedFilePath(file);
      int maxFormWidth = ProgressDialog.MaxFormWidth;
      ProgressDialog.MaxFormWidth = 500;
      ProgressDialog progressForm = (ProgressDialog) null;
      try
      {
        if (project == null || !AcPlant.Utils.IsCollaborationProject(project.ProjectFolderPath))
          return;
        if (file == null)
          return;
        DocumentServer documentService = project.DocumentService;
        // The head revision is requested by the file's GUID.
        StringCollection fileList = new StringCollection()
        {
          file.Guid
        };
        if (showProgress)
        {
          // The dialog is created with 2 as its step count, matching the two updates below:
          // downloading and downloaded.
          using (progressForm = new ProgressDialog(PlantToolsResources.Download_Progress_Header_Single, (string) null, PlantToolsResources.ProgressBar_Comment, (string) null, 2, true))
          {
            progressForm.Show((IWin32Window) null, true);
            progressForm.BringToFront();
            progressForm.UpdateProgress(string.Format(PlantToolsResources.Download_Progress_Downloading, (object) StringExtensions.GetEllipsedPath(projectFilePath, PlantToolsResources.Download_Progress_Downloading, AcPlant.Project.PlantProject_.ProjectFolderPath)));
            PnPSyncConflicts conflicts;
            documentService.DownloadHeadRevision(file.OwnerProject, fileList, true, (Autodesk.ProcessPower.ProjectManager.SyncHandler) null, out conflicts);
            CollaborationUtils.Log.Info((object) ("File <" + projectFilePath + "> downloaded"));
            progressForm.UpdateProgress(string.Format(PlantToolsResources.Download_Progress_Downloaded, (object) StringExtensions.GetEllipsedPath(projectFilePath, PlantToolsResources.Download_Progress_Downloaded, AcPlant.Project.PlantProject_.ProjectFolderPath)));
            return;
          }
        }
        PnPSyncConflicts conflicts1;
        documentService.DownloadHeadRevision(file.OwnerProject, fileList, true, (Autodesk.ProcessPower.ProjectManager.SyncHandler) null, out conflicts1);
        CollaborationUtils.Log.Info((object) ("File <" + projectFilePath + "> downloaded"));
      }
      finally
      {
        // Runs after the using block has already disposed the dialog on the progress path; on the
        // quiet path the variable is still null.
        progressForm?.Close();
        ProgressDialog.MaxFormWidth = maxFormWidth;
      }
    }

    /// <summary>
    /// Deletes the local copy only when ResolveFileName reports it as a temporary file. The
    /// read-only flag is cleared first because File.Delete throws on read-only files. Errors are
    /// logged, not thrown; the logged path is null if resolving the name itself failed.
    /// </summary>
    private static void CleanUpCachedFile(Autodesk.ProcessPower.ProjectManager.PnPProjectFile file)
    {
      string path = (string) null;
      bool isTempFile = false;
      try
      {
        if (file != null)
        {
          path = file.ResolveFileName(ref isTempFile);
          if (isTempFile)
          {
            FileAttributes attributes = File.GetAttributes(path);
            if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
              File.SetAttributes(path, attributes & ~FileAttributes.ReadOnly);
            File.Delete(path);
          }
        }
      }
      catch (Exception ex)
      {
        CollaborationUtils.Log.Error((object) ("File <" + path + ">: " + ex.Message), ex);
      }
    }

    /// <summary>
    /// Checks in only a file that resolves in the given part and is checked out by the current
    /// user; otherwise it returns silently. With keepCheckedOut the event reports DirectSave,
    /// otherwise CheckIn. Optional cleanup of the cached copy runs last.
    /// </summary>
    private static void CheckIn(
      Autodesk.ProcessPower.ProjectManager.PlantProject project,
      string filePathOrGuid,
      string comment,
      bool keepCheckedOut,
      bool cleanUpCachedFile,
      string projectPart = "Misc")
    {
      Autodesk.ProcessPower.ProjectManager.PnPProjectFile projectFile = (Autodesk.ProcessPower.ProjectManager.PnPProjectFile) null;
      projectFile = CollaborationUtils.GetProjectFile(project, projectPart, filePathOrGuid);
      if (projectFile == null || !CollaborationUtils.IsFileCheckedOutByMe(project, projectFile))
        return;
      PnPSyncConflicts conflicts;
      project.DocumentService.CheckIn((Autodesk.ProcessPower.ProjectManager.PnPProjectItem) projectFile, comment, keepCheckedOut, (Autodesk.ProcessPower.ProjectManager.SyncHandler) null, (List<Autodesk.ProcessPower.ProjectManager.ProjectFileAssociation>) null, out conflicts);

      CollaborationFileModeEvent.RaiseCollaborationFileModeChange(projectFile, keepCheckedOut ? CollaborationMode.DirectSave : CollaborationMode.CheckIn);
      CollaborationUtils.Log.Info((object) ("File <" + projectFile.ResolvedFilePath + ">" + (keepCheckedOut ? " updated but kept checked out" : " checked in")));
      if (!cleanUpCachedFile)
        return;
      CollaborationUtils.CleanUpCachedFile(projectFile);
    }

    /// <summary>
    /// Returns the server folder for a local project folder, or null when the folder object is
    /// missing or its directory does not exist on disk. It first looks the folder up by relative
    /// path, then by name under the parent, and creates it only when both lookups fail. A failed
    /// create is logged and gives null. On success the project folder is linked to the server
    /// folder through UpdateProjectItem.
    /// </summary>
    private static Autodesk.ProcessPower.ProjectManager.DocFolder AddFolderToServer(Autodesk.ProcessPower.ProjectManager.PlantProject project, Autodesk.ProcessPower.ProjectManager.DocFolder parent, Autodesk.ProcessPower.ProjectManager.PnPProjectFolder projectFolder)
    {
      if (projectFolder == null)
        return (Autodesk.ProcessPower.ProjectManager.DocFolder) null;
      if (!Directory.Exists(projectFolder.AbsoluteFolderPath))
        return (Autodesk.ProcessPower.ProjectManager.DocFolder) null;
      Autodesk.ProcessPower.ProjectManager.DocumentServer documentService = project.DocumentService;
      Autodesk.ProcessPower.ProjectManager.DocFolder folder = documentService.GetDocFolder(projectFolder.RelativeFolderPath);
      // The search by name under the parent only runs when a parent is given.
      if (folder == null && parent != null)
      {
        folder = ((IEnumerable<Autodesk.ProcessPower.ProjectManager.DocFolder>) documentService.FindFolders(parent, ((Autodesk.ProcessPower.ProjectManager.PnPProjectItem) projectFolder).Name, true))?.FirstOrDefault<Autodesk.ProcessPower.ProjectManager.DocFolder>();
        if (folder != null)
          CollaborationUtils.Log.Info((object) ("Folder <" + projectFolder.RelativeFolderPath + "> already exists on the server - using it"));
      }
      if (folder == null)
      {
        try
        {
          folder = documentService.CreateFolder(parent, ((Autodesk.ProcessPower.ProjectManager.PnPProjectItem) projectFolder).Name);
        }
        catch (Exception ex)
        {
          CollaborationUtils.Log.Warn((object) $"Folder <{projectFolder.RelativeFolderPath}> could not be created on the server ({ex.Message}) - continuing without it");
          return (Autodesk.ProcessPower.ProjectManager.DocFolder) null;
        }
      }
      CollaborationUtils.UpdateProjectItem(projectFolder, folder);
      return folder;
    }
  }
}
