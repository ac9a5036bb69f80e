/*
 * Registers files and folders as items of the current plant project's Misc part and moves loose
 * PlantTools files into a project zip. AddFile resolves a path against the project root, drops
 * paths that are unresolvable, outside the root, data cache files or .pspc files, and otherwise
 * inserts a PnPDrawings row marked as a setting. GetFolderFromMisc supplies the row's parent
 * folder and creates any missing folders above it. Two static dictionaries cache results across
 * all instances, keyed by uppercased resolved path, and a null value marks a path that was
 * examined but not registered. MigrateToZip creates or completes the zip, then unregisters and
 * deletes the migrated files and dissolves Misc folders that are left holding only backup files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.ProjectManager;
using log4net;
using FenroNor.AcPlant.Project;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;

using CategoryConfig = FenroNor.PlantProjectConfig.Configs.CategoryConfig;

namespace FenroNor.PlantProjectCollaboration
{
    public class MiscUtils : IMiscUtils
    {
        /// <summary>
        /// Shared by every instance. The key is the uppercased resolved path, or the uppercased
        /// full path when resolution fails. A null value is a skipped path, which AddFile
        /// re-examines on its next call.
        /// </summary>
        private static readonly Dictionary<string, PnPProjectFile> _addedFilesToMisc = new Dictionary<string, PnPProjectFile>();
        /// <summary>
        /// This field is not readonly; AddFile and GetFolderFromMisc recreate it if it is null.
        /// Values may be null for folders that could not be resolved.
        /// </summary>
        private static Dictionary<string, PnPProjectFolder> _addedFoldersToMisc = new Dictionary<string, PnPProjectFolder>();
        // how many parent folders GetFolderFromMisc will recurse through before it gives up
        private const int MaxFolderRecursionDepth = 256;

        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Cached per instance. Once a Misc part has been found, it is kept even if the current
        /// project changes later.
        /// </summary>
        private Project _projectMisc;

        protected Project ProjectMisc
        {
            get
            {
                // While no project is open this returns null, and a later access tries again.
                if (_projectMisc != null) return _projectMisc;

                var plantProject = Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject;
                if (plantProject != null) _projectMisc = plantProject.ProjectParts["Misc"];

                return _projectMisc;
            }
        }

        private PnPTable _pnpDrawingsTable;

        private PnPTable PnPDrawingsTable
        {
            get
            {
                // This stays null as long as there is no Misc part; after the first successful
                // lookup the same table is reused.
                if (_pnpDrawingsTable != null) return _pnpDrawingsTable;
                if (ProjectMisc == null) return _pnpDrawingsTable;

                _pnpDrawingsTable = ProjectMisc.DataLinksManager.GetPnPDatabase().Tables["PnPDrawings"];
                return _pnpDrawingsTable;
            }
        }

        /// <summary>
        /// Reading this property has a side effect. The first time, it adds the boolean
        /// PlantTools_IsSetting column to PnPDrawings, sets its type attribute and commits, then
        /// returns the column name. When there is no table, it only returns the name.
        /// </summary>
        private string IsSettingsPropertyName
        {
            get
            {
                if (PnPDrawingsTable != null && !PnPDrawingsTable.Columns.Contains("PlantTools_IsSetting"))
                {
                    var pnPColumn = new PnPColumn("PlantTools_IsSetting", typeof(bool), 256);
                    PnPDrawingsTable.Columns.Add(pnPColumn);
                    PnPDrawingsTable.SetColumnAttribute("PlantTools_IsSetting", "TYPE", "PnPBooleanType");
                    PnPDrawingsTable.Database.AcceptChanges();
                }

                return "PlantTools_IsSetting";
            }
        }

        /// <summary>
        /// Adds a file and its file path to the misc section of the current plant project's data links. Also
        /// creates the supporting folders and related information.
        /// </summary>
        /// <param name="filePath">
        /// The file path to add to the misc section of the current plant project's data links, creating all supporting
        /// folders and material for complete data links support.
        /// </param>
        public void AddFile(string filePath)
        {
            try
            {
                if (string.IsNullOrEmpty(filePath)) return;
                if (ProjectMisc == null) return;

                var projectRootFolder = ProjectMisc.OwnerPlantProject.ProjectFolderPath;
                // Files outside the project root are ignored and get no cache entry; for example,
                // with root C:\P, the path D:\x.txt returns at this point.
                if (!filePath.StartsWith(projectRootFolder, StringComparison.OrdinalIgnoreCase)) return;

                var extension = Path.GetExtension(filePath);

                var fileHelper = new FileHelper(projectRootFolder, filePath);
                var relativeFilePath = fileHelper.RelativeFileName;
                var adjustEdwpFile = true;
                // The resolver can clear adjustEdwpFile through the ref parameter. Further down,
                // that flag decides whether a new row may be created and whether the result is
                // cached.
                var resolvedRelativeFilePath = FileHelper.ResolveRelativeFileName(projectRootFolder,
                    relativeFilePath, ref adjustEdwpFile);
                if (string.IsNullOrEmpty(resolvedRelativeFilePath))
                {
                    // An unresolvable path is cached as null under its full uppercased path, the
                    // same key RemoveFile uses to drop it.
                    _addedFilesToMisc[filePath.ToUpper()] = null;
                    return;
                }

                var resolvedKey = resolvedRelativeFilePath.ToUpper();

                if (_addedFoldersToMisc == null) _addedFoldersToMisc = new Dictionary<string, PnPProjectFolder>();

                var alreadyAdded = false;
                // A file counts as already added only when its cached item is non-null and the
                // Misc part still finds it by path. An entry left behind after the item was
                // removed elsewhere therefore falls through and the file is registered again.
                if (_addedFilesToMisc.TryGetValue(resolvedKey, out var alreadyAddedFile) &&
                    alreadyAddedFile != null &&
                    ProjectMisc.FindProjectFileByPath(filePath) != null)
                {
                    alreadyAdded = true;
                }

                if (alreadyAdded) return;

                // A resolved path that does not start with the uppercased project root is recorded
                // as skipped.
                if (!resolvedKey.StartsWith(projectRootFolder.ToUpper()))
                {
                    _addedFilesToMisc[resolvedKey] = null;
                    return;
                }

                if (extension.Equals(".dcf", StringComparison.InvariantCultureIgnoreCase))
                {
                    // A .dcf file that is the data cache file of any project part is never
                    // registered.
                    foreach (Project project in Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject.ProjectParts)
                    {
                        if (resolvedRelativeFilePath.Equals(project.DataCacheFile,
                            StringComparison.CurrentCultureIgnoreCase))
                        {
                            _addedFilesToMisc[resolvedKey] = null;
                            return;
                        }
                    }
                }

                // Every .pspc file is recorded as skipped.
                if (extension.Equals(".pspc", StringComparison.InvariantCultureIgnoreCase))
                {
                    _addedFilesToMisc[resolvedKey] = null;
                    return;
                }

                // Despite its name, this holds the existing item or, further down, the newly
                // created one.
                var deleteFile = ProjectMisc.FindProjectFileByPath(filePath);

                if (deleteFile == null)
                {
                    // A row is created only when the file is not yet registered and the resolver
                    // left adjustEdwpFile set.
                    if (adjustEdwpFile)
                    {
                        // get the folder the file is in
                        var folder = GetFolderFromMisc(Path.GetDirectoryName(filePath), ProjectMisc, 0);

                        var fileName = Path.GetFileName(filePath);

                        var guid = Guid.NewGuid().ToString();
                        // Reading this before NewRow makes sure the settings column exists when
                        // the row is built and assigned.
                        var settingsGuid = this.IsSettingsPropertyName;
                        var row = this.PnPDrawingsTable.NewRow();
                        row["PnPDrawingGuid"] = guid;
                        row["PnPType"] = "MISC";
                        row["Dwg Name"] = fileName;
                        row["Title"] = fileName;
                        row["Path"] = filePath;
                        row["PnPRelativePath"] = fileHelper.RelativeFileName;
                        row["PnPUnc"] = fileHelper.UNCFileName;

                        // Mark as settings file as it's first added.
                        row[settingsGuid] = true;

                        if (folder != null)
                        {
                            row["PnPParentGuid"] = folder.Guid;
                        }

                        this.PnPDrawingsTable.Rows.Add(row);

                        // Only this new row is committed. The item is then looked up by the guid
                        // it was given, and if that lookup fails, deleteFile stays null.
                        var passArray = new PnPRowIdArray();
                        passArray.AddLast(row.RowId);
                        this.PnPDrawingsTable.Database.AcceptChanges(passArray);

                        deleteFile = ProjectMisc.FindProjectItem(guid) as PnPProjectFile;
                    }
                }

                // If adjustEdwpFile was cleared, the result is cached as it is, null or existing.
                // With the flag set, only a found or created item is cached, so a failed creation
                // is tried again on a later call.
                if (!adjustEdwpFile || deleteFile != null)
                {
                    _addedFilesToMisc[resolvedKey] = deleteFile;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                // The exception is logged and then rethrown, so callers see the failure.
                throw;
            }
        }

        /// <summary>
        /// Removes a file from the misc section of the data links, thereby removing the file entry from all
        /// supporting folders in the current plant project.
        /// </summary>
        /// <param name="filePath">The file path to remove from the misc section of the data links.</param>
        public void RemoveFile(string filePath)
        {
            try
            {
                if (string.IsNullOrEmpty(filePath)) return;
                if (ProjectMisc == null) return;

                var projectUnderTestFolder = PlantProject_.ProjectFolderPath;

                var fileHelper = new FileHelper(projectUnderTestFolder, filePath);
                var relativeFilePath = fileHelper.RelativeFileName;
                var adjustEdwpFile = true;

                var resolvedRelativeFilePath = FileHelper.ResolveRelativeFileName(
                    projectUnderTestFolder, relativeFilePath, ref adjustEdwpFile);
                // For an unresolvable path, only the cache entry under the full uppercased path is
                // dropped; no project item is touched.
                if (string.IsNullOrEmpty(resolvedRelativeFilePath))
                {
                    var unresolvedKey = filePath.ToUpper();
                    if (_addedFilesToMisc != null && _addedFilesToMisc.ContainsKey(unresolvedKey))
                    {
                        _addedFilesToMisc.Remove(unresolvedKey);
                    }
                    return;
                }

                var resolvedKey = resolvedRelativeFilePath.ToUpper();

                var deleteFile = ProjectMisc.FindProjectFileByPath(filePath);

                // Paths that are not registered change nothing, and their cache entry stays in
                // place. The cache entry is removed only after the item is removed from the
                // project.
                if (deleteFile != null)
                {
                    ProjectMisc.RemoveProjectItem(deleteFile.Guid);

                    if (_addedFilesToMisc != null && _addedFilesToMisc.ContainsKey(resolvedKey))
                    {
                        _addedFilesToMisc.Remove(resolvedKey);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        public void MigrateToZip()
        {
            var project = Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject;
            if (project == null) return;

            // Surface (non-fatally) a missing doc directory of the Misc part.
            if (string.IsNullOrEmpty(PathVariablesUtilities.GetProjectDirectories(CategoryConfig.CategoryType.RelatedFiles)?["doc"]))
            {
                Log.Warn("MigrateToZip: could not resolve the Related Files directory from the Misc project part for project <" + project.ProjectFolderPath + ">. Check the Misc ProjectPart's relativeFileName in Project.xml (it must reference the part XML located in the project folder).");
            }

            // The file list is collected before the zip is created or updated, and that same list
            // is deleted afterwards.
            var manager = new PTZipFileManager(project.ProjectFolderPath);
            var files = manager.CollectPTFiles();
            var zipFilePath = manager.GetZipFilePath();

            // If the zip is already tracked in the misc part, only add what is missing from it.
            if (MiscUtils.ExistsInMisc(project, zipFilePath))
            {
                // An existing zip is not rebuilt; only files reported as missing from it are
                // added.
                AddMissingFilePathsToZip(manager);
            }
            else
            {
                manager.CreateZipFile();
                // A new zip is registered in the Misc part through the same filtering as any other
                // file.
                AddFile(zipFilePath);
            }

            // Remove the migrated files
            int notDeleted = 0;
            // Each file is unregistered, then deleted from disk, and then its directory is offered
            // for dissolving. An exception for one file is logged as a warning and the loop moves
            // on. notDeleted counts only files that TryDeleteFileClearingReadOnly reported as
            // failed.
            foreach (var file in files)
            {
                try
                {
                    var dirPath = Path.GetDirectoryName(file);
                    RemoveFile(file); // remove from project too
                    if (!PTZipFileManager.TryDeleteFileClearingReadOnly(file, "migrated file")) notDeleted++;
                    RemoveEmptyFolderIfExists(dirPath);
                }
                catch (Exception e)
                {
                    Log.Warn(e.Message);
                }
            }

            if (notDeleted > 0)
            {
                Log.Warn($"MigrateToZip: {notDeleted} of {files.Length} migrated file(s) could not be deleted from disk; their content is inside PlantTools.zip, the loose copies stay behind.");
            }

            // Sweep backup files and any folders left empty
            manager.SweepLeftoverBackupsAndEmptyFolders(RemoveFile, RemoveRegisteredFolder);

            // Drop the leftover setup file from the zip
            var setupXmlPath = Path.Combine(project.ProjectFolderPath, "ACPlantTools", "PlantToolsSetup.xml");
            // The setup file is removed only when it is present in the zip.
            if (manager.FileExists(setupXmlPath))
            {
                manager.RemoveFileFromZip(setupXmlPath, false);
            }
        }

        private static void AddMissingFilePathsToZip(PTZipFileManager manager)
        {
            var missing = manager.GetFilesMissingInZip();
            // An empty result returns early, so AddMissingFilesToZip runs only when there is
            // something to add.
            if (missing.Length == 0) return;

            manager.AddMissingFilesToZip(missing);
        }

        /// <summary>
        /// Removes the folder if found, all other entries are kept
        /// </summary>
        private void RemoveRegisteredFolder(string folderPath)
        {
            if (ProjectMisc == null || string.IsNullOrEmpty(folderPath)) return;
            var folder = ProjectMisc.FindProjectFolderByPath(folderPath);
            if (folder == null) return;
            ProjectMisc.RemoveProjectItem(folder.Guid);
        }

        /// <summary>
        /// Walks upward from folderPath and dissolves each registered Misc folder that holds only
        /// backup files. For each such folder it unregisters the backups, removes the folder item,
        /// deletes leftover backups on disk and deletes the directory if it is empty. The walk
        /// stops at the project root (an exact, case-sensitive string compare), at a null or empty
        /// path, at an unregistered folder, or at a folder holding anything else. For example, with
        /// root C:\P and path C:\P\A\B, B is dissolved, then A is checked, and the walk stops at
        /// C:\P.
        /// </summary>
        private void RemoveEmptyFolderIfExists(string folderPath)
        {
            if (ProjectMisc == null || string.IsNullOrEmpty(folderPath)) return;
            var projectFolder = ProjectMisc.OwnerPlantProject.ProjectFolderPath;
            // never touch the project root
            if (folderPath == projectFolder) return;
            var folder = ProjectMisc.FindProjectFolderByPath(folderPath);
            if (folder == null) return;

            // Only dissolve a folder registered in the misc part when it holds nothing but backup files.
            if (!TryGetRemovableFolderBakFiles(folder, out var bakFilePaths)) return;

            foreach (var bakFilePath in bakFilePaths)
            {
                RemoveFile(bakFilePath);
            }
            ProjectMisc.RemoveProjectItem(folder.Guid);

            // Backup files left on disk are removed as well - the folder is already confirmed to hold nothing else.
            DeleteBakFilesOnDisk(folderPath);

            // Directory.Delete without the recursive flag removes only an empty directory. A
            // failure here is only logged, and the walk still continues to the parent.
            if (Directory.Exists(folderPath) && IsDirectoryEmpty(folderPath))
            {
                try
                {
                    Directory.Delete(folderPath);
                }
                catch (Exception ex)
                {
                    Log.Warn($"Could not delete empty directory {folderPath}: {ex.Message}");
                }
            }

            // Recurse up only on a successful dissolve.
            var parent = Path.GetDirectoryName(folderPath);
            RemoveEmptyFolderIfExists(parent);
        }

        // Resolves the backup file paths registered in the project folder IF that folder holds nothing but backup
        // files; false otherwise (including when an item is not a project file - when in doubt, leave the folder alone).
        private bool TryGetRemovableFolderBakFiles(PnPProjectFolder projectFolder, out List<string> bakFilePaths)
        {
            // The list is cleared on every false result, so callers never see a partial list.
            bakFilePaths = new List<string>();
            if (projectFolder == null) return false;

            try
            {
                var children = projectFolder.Children;
                // A folder with no children counts as removable and returns an empty list.
                if (children == null || children.Count == 0) return true;

                foreach (var child in children)
                {
                    if (!(child is Autodesk.ProcessPower.ProjectManager.PnPProjectFile file) ||
                        !PTZipFileManager.IsBackupFile(file.Name))
                    {
                        bakFilePaths.Clear();
                        return false;
                    }

                    // Absolute paths are collected so that RemoveFile can later find each backup
                    // by path.
                    bakFilePaths.Add(file.AbsoluteFileName);
                }

                return true;
            }
            catch (Exception ex)
            {
                Log.Error("Error checking if folder is empty in database: " + ex.Message, ex);
                bakFilePaths.Clear();
                return false;
            }
        }

        private static bool IsDirectoryEmpty(string path)
        {
            try
            {
                // Any error, such as a missing directory or denied access, counts as not empty, so
                // the directory is kept.
                return !Directory.EnumerateFileSystemEntries(path).Any();
            }
            catch
            {
                return false;
            }
        }

        // Best-effort removal of leftover backup files in a folder. Skips anything it cannot delete.
        private static void DeleteBakFilesOnDisk(string folderPath)
        {
            if (string.IsNullOrEmpty(folderPath) || !Directory.Exists(folderPath)) return;

            // Only the top level of the folder is searched. ToList builds the full list before any
            // file is deleted, so the deletes do not disturb the enumeration.
            foreach (var bakFile in Directory.EnumerateFiles(folderPath, "*", SearchOption.TopDirectoryOnly)
                .Where(PTZipFileManager.IsBackupFile)
                .ToList())
            {
                try
                {
                    var attributes = File.GetAttributes(bakFile);
                    if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        // Only the read-only bit is cleared; the file's other attributes are kept.
                        File.SetAttributes(bakFile, attributes & ~FileAttributes.ReadOnly);
                    }
                    File.Delete(bakFile);
                }
                catch (Exception ex)
                {
                    Log.Warn($"Could not delete backup file {bakFile}: {ex.Message}");
                }
            }
        }

        public bool ExistsInMisc(string filePath)
        {
            if (string.IsNullOrEmpty(filePath)) return false;

            // This uses the cached Misc part of this instance, and returns false when that part is
            // not a MiscProject.
            return ((ProjectMisc as MiscProject)?.FindProjectFileByPath(filePath)) != null;
        }

        /// <summary>
        /// True when the file is registered in the project's Misc part; false for an empty filePath or a missing
        /// Misc part.
        /// </summary>
        public static bool ExistsInMisc(PlantProject project, string filePath)
        {
            if (string.IsNullOrEmpty(filePath)) return false;

            return ((GetMiscPart(project))?.FindProjectFileByPath(filePath)) != null;
        }

        /// <summary>
        /// Null-safe static accessor for the project's Misc ProjectPart. Returns null when the project does not ship a
        /// Misc part.
        /// </summary>
        public static MiscProject GetMiscPart(PlantProject project)
        {
            return project?.ProjectParts["Misc"] as MiscProject;
        }

        /// <summary>
        /// Like ExistsInMisc but returns the matching PnPProjectFile, or null when the misc part is missing or
        /// the file is not registered there.
        /// </summary>
        public static PnPProjectFile GetMiscProjectFile(PlantProject project, string filePath)
        {
            if (string.IsNullOrEmpty(filePath)) return null;

            return (GetMiscPart(project))?.FindProjectFileByPath(filePath);
        }

        /// <summary>
        /// Returns the Misc folder item for a directory and creates it, and any missing registered
        /// parents, when it is absent. depth counts the recursive calls for parent folders. The
        /// result is cached under the uppercased resolved path, and an unresolvable directory is
        /// cached as null under its uppercased name. A cached folder is reused only while the Misc
        /// part still returns it by guid.
        /// </summary>
        private PnPProjectFolder GetFolderFromMisc(string folderName, Project projectMisc, int depth)
        {
            PnPProjectFolder folder = null;

            if (!string.IsNullOrEmpty(folderName) && projectMisc != null)
            {
                if (_addedFoldersToMisc == null)
                {
                    _addedFoldersToMisc = new Dictionary<string, PnPProjectFolder>();
                }

                var projectRootFolder = PlantProject_.ProjectFolderPath;
                var fileHelper = new FileHelper(projectRootFolder, folderName);
                var folderRelativePath = fileHelper.RelativeFileName;
                var adjustEdwpFile = true;
                var resolvedRelativeFilePath = FileHelper.ResolveRelativeFileName(projectRootFolder, folderRelativePath, ref adjustEdwpFile);

                string resolvedKey = null;

                if (string.IsNullOrEmpty(resolvedRelativeFilePath))
                {
                    resolvedKey = folderName.ToUpper();
                    _addedFoldersToMisc[resolvedKey] = null;
                    folder = null;
                }
                else
                {
                    resolvedKey = resolvedRelativeFilePath.ToUpper();

                    var alreadyAdded = false;

                    if (_addedFoldersToMisc.TryGetValue(resolvedKey, out folder) &&
                        projectMisc.GetFolder(folder.Guid) != null)
                    {
                        alreadyAdded = true;
                    }

                    if (!alreadyAdded)
                    {
                        var fullRelativeFilePath = resolvedRelativeFilePath;
                        var docDir = PathVariablesUtilities.GetProjectDirectories(CategoryConfig.CategoryType.RelatedFiles)["doc"];
                        var designFilesPath = Path.Combine(projectRootFolder, "ACPlantTools");
                        var inDesignFilesPath = !string.IsNullOrEmpty(fullRelativeFilePath) && fullRelativeFilePath.StartsWith(designFilesPath, StringComparison.OrdinalIgnoreCase);
                        // When the resolved path is exactly the Related Files doc directory, no
                        // folder is looked up or created and nothing is cached.
                        if (!string.Equals(fullRelativeFilePath, docDir, StringComparison.OrdinalIgnoreCase))
                        {
                            // A path under the doc directory, and not already under ACPlantTools,
                            // is remapped: its relative name is appended to the project root's
                            // ACPlantTools folder, and that is where the folder item is looked up
                            // and created.
                            if (!string.IsNullOrEmpty(docDir) && fullRelativeFilePath.StartsWith(docDir, StringComparison.CurrentCultureIgnoreCase) && !inDesignFilesPath)
                            {
                                fullRelativeFilePath = Path.GetFullPath(Path.Combine(projectRootFolder, "ACPlantTools", fileHelper.RelativeFileName));
                            }
                            folder = projectMisc.FindProjectFolderByPath(fullRelativeFilePath);

                            if (folder == null)
                            {
                                var subFolderPath = Path.GetDirectoryName(fullRelativeFilePath);

                                PnPProjectFolder parentFolder = null;
                                var settingsGuid = IsSettingsPropertyName;

                                // The recursion goes on to the parent only when the parent lies
                                // under the project root, is not the root itself, and differs from
                                // the folder being resolved. Otherwise the new folder is created
                                // at the top of the Misc part.
                                var folderParent = !string.IsNullOrEmpty(subFolderPath) && subFolderPath.StartsWith(projectRootFolder, StringComparison.InvariantCultureIgnoreCase) &&
                                                   !projectRootFolder.Equals(subFolderPath, StringComparison.InvariantCultureIgnoreCase) && !subFolderPath.Equals(folderName, StringComparison.OrdinalIgnoreCase);

                                // Bound the recursion so a malformed path cannot overflow the stack.
                                if (depth >= MaxFolderRecursionDepth)
                                {
                                    // At the depth limit, the folder is still created, but it has
                                    // no parent.
                                    Log.Warn($"GetFolderFromMisc: parent-folder recursion reached the depth limit ({MaxFolderRecursionDepth}) at <{fullRelativeFilePath}>; stopping to prevent a stack overflow. Check the project's Related Files directory.");
                                }
                                else if (folderParent)
                                {
                                    parentFolder = GetFolderFromMisc(subFolderPath, projectMisc, depth + 1);
                                }

                                string parentFolderId = null;

                                if (parentFolder != null)
                                {
                                    parentFolderId = parentFolder.Guid;
                                }

                                var tmp = new FileHelper(projectRootFolder, fullRelativeFilePath);
                                var tp = projectMisc.DwtTemplateFile;
                                var tmph = new FileHelper(projectRootFolder, tp);
                                // The new folder takes its paths from the resolved location and
                                // uses the Misc part's DWT template for its template fields.
                                var newFolder = new PnPProjectFolder
                                {
                                    Name = Path.GetFileName(fullRelativeFilePath).Trim(),
                                    RelativeFolderPath = tmp.RelativeFileName,
                                    UniversalFileName = tmp.UNCFileName,
                                    AbsoluteFolderPath = tmp.FileName,
                                    TemplateFile = tp,
                                    TemplateRelativePath = tmph.RelativeFileName,
                                    TemplateUniversalPath = tmph.UNCFileName,
                                    PromptForTemplate = "0"
                                };

                                // The folder is created under the parent when a parent was found,
                                // and otherwise at the top level of the Misc part.
                                var id = !string.IsNullOrEmpty(parentFolderId) ? projectMisc.CreateFolder(parentFolderId, newFolder) : projectMisc.CreateFolder(null, newFolder);
                                folder = projectMisc.GetFolder(id);

                                // As in AddFile, the folder's PnPDrawings row is marked as a
                                // setting, and only that row is committed.
                                var row = PnPDrawingsTable.Database.GetRow(folder.Id);

                                row[settingsGuid] = true;

                                var passArray = new PnPRowIdArray();
                                passArray.AddLast(row.RowId);
                                PnPDrawingsTable.Database.AcceptChanges(passArray);
                            }

                            _addedFoldersToMisc[resolvedKey] = folder;
                        }
                    }
                }
            }

            return folder;
        }
    }
}
