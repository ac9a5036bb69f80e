using System.Collections.Specialized;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using FenroNor.PlantToolResources.Resources;
using Autodesk.ProcessPower.DataObjects.Synchronization;
using Autodesk.ProcessPower.ProjectManager;
using log4net;

namespace PlantCloudCLI
{
  // Convert the loose PlantTools files of an already migrated-to-cloud project into PlantTools.zip,
  // downloading the project's MISC files from the cloud server first. Then delete the now redundant
  // loose copies and their server-side items. Empty folders left behind - the direct folders the
  // migrated files lived in plus the empty parent chain up to the project root - are removed too.
  internal sealed class MigrateToZipCommand
  {
    private static ILog Log { get { return LogHelper.Log(); } }

    private readonly CloudCliCommandFile   _file;
    private readonly string                _projectXml;

    public MigrateToZipCommand(CloudCliCommandFile file, string projectXml)
    {
      _file       = file;
      _projectXml = projectXml;
    }

    public void Execute(CloudUtils utils)
    {
      try {
        // Reuses a project already loaded on this utils instance; otherwise loads it from the XML
        // and caches it there. A null project ends the command quietly, and the finally block
        // still ends the command file.
        var project = utils.PlantProject ?? (utils.PlantProject = utils.LoadProject(_projectXml));
        if (project == null) return;

        int   appId = _file.AppId;
        var   ds    = project.DocumentService;

        CloudCliProgressFile.Write(appId, PlantToolsResources.ZipMigration_Phase_DownloadingData, 0, 0);
        Log.Info("MigrateToZip: downloading project data from the server...");
        // MISC must be current on disk before collecting loose files and building the zip, so the
        // zip holds the server's latest content rather than stale local copies.
        DownloadMiscFiles(project, ds);

        var zipMgr  = new PTZipFileManager(project.ProjectFolderPath);
        var migrate = zipMgr.CollectPTFiles();
        CloudCliProgressFile.Write(appId, PlantToolsResources.ZipMigration_Phase_UpdatingZip, 0, 0);
        Log.Info($"MigrateToZip: updating PlantTools.zip with {migrate.Length} file(s)...");

        string zipPath = zipMgr.GetZipFilePath();
        if (MiscUtils.ExistsInMisc(project, zipPath))
        {
          // With an existing server zip, only files not yet inside it are added. When nothing is
          // missing, the zip is neither checked out nor checked in.
          var missing = zipMgr.GetFilesMissingInZip();
          if (missing.Length > 0)
          {
            var pfile = MiscUtils.GetProjectFile(project, zipPath);
            // Checks out only when not already held by this user and available. When the zip is
            // still not held by this user, the command ends without touching the zip or loose files.
            if (!utils.IsFileCheckedOutByMe(pfile))
              if (utils.AvailableForCheckOut(ds, pfile)) utils.CheckOut(pfile, string.Empty);
            if (!utils.IsFileCheckedOutByMe(pfile)) {
              Log.Warn("MigrateToZip: PlantTools.zip is not available for check-out; the migration is skipped.");
              return;
            }
            zipMgr.AddMissingFilesToZip(missing);
            utils.CheckIn(pfile, string.Empty, false, false);
          }
        }
        else
        {
          // No server-side zip yet: create it locally and put it up.
          zipMgr.CreateZipFile();
          // The project file entry has to exist before it can be looked up and added to the
          // server.
          MiscUtils.CreateProjectFile(project, zipPath);
          var pfile = MiscUtils.GetProjectFile(project, zipPath);
          utils.AddFileToServer(pfile);
        }

        // Remove the migrated loose files from the server now that their content is inside PlantTools.zip.
        var itemsToRemove = migrate
          .Select(o => new KeyValuePair<string, PnPProjectItem>(o, MiscUtils.GetProjectFile(project, o)))
          .Where(o => o.Value != null)
          .ToList();
        // Items with no project file entry were dropped above, so every path in itemsToRemove has
        // a server item.
        var removeItems = itemsToRemove.Select(o => o.Value).ToArray();
        Log.Info($"MigrateToZip: removing {removeItems.Length} migrated file(s) from the server...");
        // The returned list holds the items the server did not remove. Their GUIDs decide which
        // loose copies must stay on disk.
        List<PnPProjectItem> kept = utils.RemoveProjectItemsFromServer(ds, removeItems,
          (current, total, item) => {
            string name = System.IO.Path.GetFileName((item as PnPProjectFile)?.AbsoluteFileName ?? string.Empty);
            CloudCliProgressFile.Write(appId, PlantToolsResources.ZipMigration_Phase_RemovingFiles, current, total, name);
            Log.Info($"MigrateToZip: removing file {current}/{total} from server: {name}");
          });

        // Files the server refuses to delete stay where they are, and keep their loose copies: removing
        // a loose copy whose server item remains would wipe the only cached copy of that file. The
        // project stays partly un-migrated and the migration is offered again on the next open.
        var keptGuids = new HashSet<string>(kept.Select(o => o.Guid), StringComparer.OrdinalIgnoreCase);
        // Maps kept GUIDs back to local paths, both case-insensitively, because the loop below
        // skips by path.
        var keptPaths = new HashSet<string>(
          itemsToRemove.Where(o => keptGuids.Contains(o.Value.Guid)).Select(o => o.Key),
          StringComparer.OrdinalIgnoreCase);
        if (keptPaths.Count > 0)
          Log.Warn($"MigrateToZip: {keptPaths.Count} of {migrate.Length} migrated file(s) " +
            "stayed on the server and keep their loose copy on disk; the project stays partly un-migrated and " +
            "the migration is offered again on the next open.");

        var deletedFolders = new List<string>();
        var bakFilePaths = new List<string>();
        var collectedFolderGuids = new HashSet<string>();
        int localFilesNotDeleted = 0;   // Locked / in-use loose copies left on disk - warn.

        foreach (var path in migrate) {
          // A file still on the server keeps its loose copy, and its folder is not collected,
          // since that folder still holds a live item.
          if (keptPaths.Contains(path)) continue;
          string dir = System.IO.Path.GetDirectoryName(path);
          // A failed local delete only counts for the warning. The folder walk still runs, and the
          // server-side check governs it.
          if (!PTZipFileManager.TryDeleteFileClearingReadOnly(path, "migrated file")) localFilesNotDeleted++;

          // collectedFolderGuids is shared across all files, so a parent folder emptied by several
          // migrated children is recognised once all of them are collected.
          deletedFolders.AddRange(CollectEmptyFolders(project, dir, bakFilePaths, collectedFolderGuids));
        }

        if (localFilesNotDeleted > 0)
          Log.Warn($"MigrateToZip: {localFilesNotDeleted} of {migrate.Length} migrated file(s) could not be deleted from disk; " +
            "their content is inside PlantTools.zip, the loose copies stay behind.");

        // Sibling files share parent chains, so the same folders and backups appear more than
        // once.
        deletedFolders = deletedFolders.Distinct().ToList();
        bakFilePaths = bakFilePaths.Distinct().ToList();

        {
          var filesToDelete = bakFilePaths
            .Select(o => MiscUtils.GetProjectFile(project, o))
            .Where(o => o != null)
            .ToArray();
          // Backup items go first, because a folder counts as removable only while its sole file
          // children are backups.
          utils.RemoveProjectItemsFromServer(ds, filesToDelete);

          var foldersToDelete = deletedFolders
            .Select(folderPath => new KeyValuePair<string, PnPProjectFolder>(folderPath, MiscUtils.GetProjectFolder(project, folderPath)))
            .Where(o => o.Value != null)
            .ToList();

          int folderTotal = foldersToDelete.Count;
          if (folderTotal > 0)
            Log.Info($"MigrateToZip: removing {folderTotal} empty folder(s) from the server...");
          int folderCurrent = 0;
          foreach (var folderItem in foldersToDelete) {
            folderCurrent++;
            string name = System.IO.Path.GetFileName(folderItem.Key.TrimEnd(
              System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar));
            CloudCliProgressFile.Write(appId, PlantToolsResources.ZipMigration_Phase_CleaningFolders, folderCurrent, folderTotal, name);
            Log.Info($"MigrateToZip: removing folder {folderCurrent}/{folderTotal}: {name}");
            // The list runs deepest-first for each chain: CollectEmptyFolders adds a folder before
            // its parent.
            utils.RemoveFolderFromServer(folderItem.Value);
          }

          foreach (var folder in deletedFolders) {
            // Backups on disk are deleted first, so a folder holding only backups becomes empty
            // and can be removed locally.
            DeleteBakFilesOnDisk(folder);
            if (System.IO.Directory.Exists(folder) && IsDirectoryEmpty(folder)) {
              try {
                System.IO.Directory.Delete(folder);
              }
              catch (Exception ex) {
                Log.Warn($"Could not delete empty directory {folder}: {ex.Message}");
              }
            }
          }
        }

        // Final sweep for backups and empty folders the per-file walk did not reach. The callbacks
        // remove the matching server item or folder when one exists.
        zipMgr.SweepLeftoverBackupsAndEmptyFolders(
          bakPath => {
            var bakPfile = MiscUtils.GetProjectFile(project, bakPath);
            if (bakPfile != null)
              utils.RemoveProjectItemsFromServer(ds, new PnPProjectItem[] { bakPfile });
          },
          folderPath => {
            var folderObj = MiscUtils.GetProjectFolder(project, folderPath);
            if (folderObj != null)
              utils.RemoveFolderFromServer(folderObj);
          });

        // The legacy setup file is no longer needed: remove it from PlantTools.zip and check the zip in.
        var setupFilePath = System.IO.Path.Combine(project.ProjectFolderPath, "ACPlantTools", "PlantToolsSetup.xml");
        // Runs after cleanup and checks out the zip again, because the earlier branch already
        // checked it in; a zip that this user does not hold is left as it is.
        if (zipMgr.FileExists(setupFilePath)) {
          var zipPfile = MiscUtils.GetProjectFile(project, zipPath);
          if (!utils.IsFileCheckedOutByMe(zipPfile))
            if (utils.AvailableForCheckOut(ds, zipPfile)) utils.CheckOut(zipPfile, string.Empty);
          if (utils.IsFileCheckedOutByMe(zipPfile)) {
            zipMgr.RemoveFileFromZip(setupFilePath, false);
            utils.CheckIn(zipPfile, string.Empty, false, false);
          }
        }
      }
      catch (Exception ex) {
        Log.Error("MigrateToZip failed: " + ex.Message, ex);
        // Logs each nested inner exception so the root cause reaches the log. The error is not
        // rethrown.
        while (ex.InnerException != null) {
          ex = ex.InnerException;
          Log.Error(ex.Message, ex);
        }
      }
      finally {
        // Always runs, including on early return or failure, so the command file is always ended.
        _file.EndCommand();
      }
    }

    // Progressive removal: walk up only while a folder holds nothing but backup files and already collected folders.
    // Recursion stays as deep as the project tree (no fixed depth limit).
    // Backup files are allowed and collected separately for cleanup.
    private List<string> CollectEmptyFolders(PlantProject project, string folderPath, List<string> bakFilePaths, HashSet<string> collectedFolderGuids)
    {
      var toDelete = new List<string>();
      // The empty or null case covers GetDirectoryName returning null at a drive root, and it ends
      // the recursion.
      if (string.IsNullOrEmpty(folderPath)) return toDelete;

      string projectRoot = project.ProjectFolderPath;
      // This is an exact string compare, so a trailing separator or different casing on either
      // path does not match. In that case the walk ends only when GetProjectFolder returns null or
      // the root has other children.
      if (folderPath == projectRoot) return toDelete; // Stop at ProjectFolderPath

      var projectFolder = MiscUtils.GetProjectFolder(project, folderPath);
      if (projectFolder == null) return toDelete;

      // A folder with any non-backup file, or any uncollected subfolder, stops the upward walk.
      // Its ancestors are then never collected.
      if (!TryGetRemovableFolderBakFiles(projectFolder, collectedFolderGuids, out List<string> bakFiles)) return toDelete;
      bakFilePaths.AddRange(bakFiles);

      toDelete.Add(folderPath);
      // Recorded before recursing, so the parent treats this folder as an already-collected child.
      collectedFolderGuids.Add(projectFolder.Guid);

      string parentDir = System.IO.Path.GetDirectoryName(folderPath);
      toDelete.AddRange(CollectEmptyFolders(project, parentDir, bakFilePaths, collectedFolderGuids));
      return toDelete;
    }

    // True when a project folder has no children, or contains only backup files and already-collected child folders.
    private bool TryGetRemovableFolderBakFiles(
      PnPProjectFolder projectFolder,
      HashSet<string> collectedFolderGuids,
      out List<string> bakFilePaths)
    {
      bakFilePaths = new List<string>();

      if (projectFolder == null)
        return false;

      try {
        var children = projectFolder.Children;
        if (children == null || children.Count == 0)
          return true;

        foreach (var child in children) {
          if (child is PnPProjectFolder childFolder) {
            if (collectedFolderGuids.Contains(childFolder.Guid))
              continue;
            // Clears the list so a rejected folder contributes no backup paths to deletion.
            bakFilePaths.Clear();
            return false;
          }

          if (child is PnPProjectFile childFile && PTZipFileManager.IsBackupFile(childFile.Name)) {
            bakFilePaths.Add(childFile.AbsoluteFileName);
            continue;
          }

          bakFilePaths.Clear();
          return false;
        }

        return true;
      }
      catch (Exception ex) {
        Log.Error("Error checking if folder is empty in database: " + ex.Message, ex);
        bakFilePaths.Clear();
        return false;
      }
    }

    private static bool IsDirectoryEmpty(string path) {
      try {
        return !System.IO.Directory.EnumerateFileSystemEntries(path).Any();
      }
      catch {
        // Unreadable directories are treated as non-empty, which skips the delete.
        return false;
      }
    }

    private static void DeleteBakFilesOnDisk(string folderPath) {
      if (string.IsNullOrEmpty(folderPath) || !System.IO.Directory.Exists(folderPath))
        return;

      foreach (var bakPath in System.IO.Directory.EnumerateFiles(folderPath, "*", System.IO.SearchOption.TopDirectoryOnly)
        .Where(PTZipFileManager.IsBackupFile).ToList()) {
        try {
          var attrs = System.IO.File.GetAttributes(bakPath);
          // File.Delete fails on read-only files, so the flag is cleared first.
          if ((attrs & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly)
            System.IO.File.SetAttributes(bakPath, attrs & ~System.IO.FileAttributes.ReadOnly);
          System.IO.File.Delete(bakPath);
        }
        catch (Exception ex) {
          Log.Warn($"Could not delete backup file {bakPath}: {ex.Message}");
        }
      }
    }

    internal static void DownloadMiscFiles(
      PlantProject project, DocumentServer ds,
      Func<PnPProjectFile, bool> fileFilter = null,
      int appId = 0, bool reportProgress = false) {
      {
        string url = ds.SignInUrl;
        var login = ds.LogIn();
        // Signs in only when the session from LogIn is not already signed in. The subscription
        // then runs with a null handler.
        if (!ds.SignedIn)
          ds.SignIn(login, url);
        ds.SubscribePubnub(null);
      }
      project.GetSettingsFromDocumentServer();

      foreach (var projectPart in project.ProjectParts) {
        if (projectPart.PartName != "Misc")
          continue;
        // Fetch the MISC head revision before collecting the files to download.
        PnPSyncConflicts headConflicts;
        // Pulls the MISC head revision. ClearCache then makes ProjectFiles reflect files that are
        // new on the server.
        ds.DownloadHeadRevision(projectPart, false, false, null, out headConflicts, default);
        projectPart.ClearCache();

        var downloadableFiles = new List<PnPProjectFile>(projectPart.ProjectFiles);
        // Counted before filtering so the log shows the filtered count out of the total.
        int totalFiles = downloadableFiles.Count;
        if (fileFilter != null)
          downloadableFiles = downloadableFiles.Where(fileFilter).ToList();
        Log.Info($"DownloadMiscFiles: downloading {downloadableFiles.Count} of {totalFiles} MISC file(s).");

        if (reportProgress) {
          for (int fileIndex = 0; fileIndex < downloadableFiles.Count; fileIndex++) {
            var file = downloadableFiles[fileIndex];
            string name = System.IO.Path.GetFileName(file.AbsoluteFileName);
            CloudCliProgressFile.Write(appId, PlantToolsResources.PlantCloud_DownloadingPtFile, fileIndex + 1, downloadableFiles.Count, name);
            Log.Info($"DownloadMiscFiles: downloading file {fileIndex + 1}/{downloadableFiles.Count}: {name}");
            // Downloads one file per call so progress can be reported per file. Otherwise the
            // whole set goes in one call.
            Download(projectPart, new PnPProjectFile[] { file });
          }
        }
        else {
          Download(projectPart, downloadableFiles.ToArray());
        }
      }
    }

    public static void Download(Project project, PnPProjectFile[] files)
    {
      var list = new StringCollection();
      foreach (var imageFile in files)
      {
        list.Add(imageFile.Guid);
      }

      PnPSyncConflicts conflicts;
      // Downloads by GUID. An empty array still makes the call, with an empty list.
      project.OwnerPlantProject.DocumentService.DownloadHeadRevision(project, list, true, null, out conflicts);
    }
  }
}
