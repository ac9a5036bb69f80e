/*
 * Compares report configuration files (*.rcf, *.layout.*, *.revlayout.*) between a source and a
 * target project and copies, adds or deletes them in the target. PreSyncInternal lists the files
 * on both sides, either from the file system or through PTZipFileManager, and records one flat
 * SyncItem of Added, Removed or Modified fields; it also queues the target files it will change
 * for backup. SynchronizeInternal then reads those fields back from _items[0] and applies each one
 * to disk or to the zip. It also registers added or removed files with the target project, or with
 * its server when the target is a collaboration project. Last, it rebuilds or re-saves
 * ReportConfiguration.Collection.xml in the target.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolLogger;

namespace FenroNor.PlantSync
{
    /// <summary>
    /// Sync category for report configuration files; PreSyncInternal must run first, because
    /// SynchronizeInternal works only from the fields it records.
    /// </summary>
    internal class PlantReporterFileSyncCategory : SyncCategory
    {
        /// <summary>
        /// Calls LogHelper.Log() on every access instead of keeping the logger in a field.
        /// </summary>
        static ILog Log { get { return LogHelper.Log(); } }

        internal PlantReporterFileSyncCategory(ProjectSynchronizer syncMng, OptionsSyncInfo syncInfo) : base(syncMng, syncInfo) {}

        public override string DisplayName
        {
            get
            {
                return PlantToolsResources.PlantReporterFileText;
            }
        }

        /// <summary>
        /// False because the category builds one SyncItem and holds every file as a field of it,
        /// with no nesting.
        /// </summary>
        public override bool IsHierarchical
        {
            get
            {
                return false;
            }
        }

        protected override void PreSyncInternal()
        {
            // If the sync info is not an OptionsSyncInfo, the method returns before any item is
            // added.
            OptionsSyncInfo optionsSyncInfo = _syncInfo as OptionsSyncInfo;
            if (optionsSyncInfo == null)
                return;

            string sourceProjectPath = _prjSyncer.GetSourceProjectPath();
            string targetProjectPath = _prjSyncer.GetTargetProjectPath();

            string sourcePath = Path.Combine(sourceProjectPath, ReportConfigurationCollection.ConfigurationCollectionFolder);
            string targetPath = Path.Combine(targetProjectPath, ReportConfigurationCollection.ConfigurationCollectionFolder);

            var sourceZip = new PTZipFileManager(sourceProjectPath);
            var targetZip = new PTZipFileManager(targetProjectPath);

            // Zip mode is decided from the source folder alone, and the same flag then selects how
            // the target is listed and compared.
            bool useZip = sourceZip.IsPathInZip(sourcePath);

            // Both lists hold paths relative to the collection folder and are sorted, so a source
            // path and a target path match by plain string equality.
            var sourceFileList = useZip ? GetFileList(sourceZip, sourcePath, @"*.rcf")
                .Concat(GetFileList(sourceZip, sourcePath, @"*.layout.*"))
                .Concat(GetFileList(sourceZip, sourcePath, @"*.revlayout.*")).OrderBy(o => o).ToList() 
            : GetFileList(sourcePath, @"*.rcf").Concat(GetFileList(sourcePath, @"*.layout.*")).Concat(GetFileList(sourcePath, @"*.revlayout.*")).OrderBy(o => o).ToList();

            var targetFileList = useZip ? GetFileList(targetZip, targetPath, @"*.rcf")
                .Concat(GetFileList(targetZip, targetPath, @"*.layout.*"))
                .Concat(GetFileList(targetZip, targetPath, @"*.revlayout.*")).OrderBy(o => o).ToList()
            : GetFileList(targetPath, @"*.rcf").Concat(GetFileList(targetPath, @"*.layout.*")).Concat(GetFileList(targetPath, @"*.revlayout.*")).OrderBy(o => o).ToList();

            // The only item this category adds; SynchronizeInternal reads its fields back as
            // _items[0].
            SyncItem renderSettingscategory = new SyncItem(PlantToolsResources.PlantReporterFileText);
            _items.Add(renderSettingscategory);

            // Added fields have an empty actual value and the folder-relative path as the new
            // value, which SynchronizeInternal uses to read the source file.
            if (optionsSyncInfo.AddMissingItems)
                foreach (string sourceFile in sourceFileList)
                    if (!targetFileList.Contains(sourceFile))
                        renderSettingscategory.AddField(PlantToolsResources.PlantReporterFileSettingsText, "", Path.Combine(ReportConfigurationCollection.ConfigurationCollectionFolder, sourceFile), SyncStatus.Added);
                    
            foreach (string targetFile in targetFileList)
            {
                // When removal is off, a target-only file falls to the else-if, which needs the
                // file in the source as well, so it gets no field.
                if (optionsSyncInfo.RemoveItemsNotInSource && !sourceFileList.Contains(targetFile))
                {
                    renderSettingscategory.AddField(PlantToolsResources.PlantReporterFileSettingsText, Path.Combine(ReportConfigurationCollection.ConfigurationCollectionFolder, targetFile), "", SyncStatus.Removed);
                    // The target file is queued for backup, as a project-relative path, before it
                    // is deleted.
                    AddFileToBackup(Path.Combine(ReportConfigurationCollection.ConfigurationCollectionFolder, targetFile));
                }
                else if (optionsSyncInfo.OverwriteExistingItems && sourceFileList.Contains(targetFile))
                {
                    // Full paths for the content check, built as folder + separator + relative
                    // path.
                    string sourceFileToCheck = sourcePath + Path.DirectorySeparatorChar + targetFile;
                    string targetFileToCheck = targetPath + Path.DirectorySeparatorChar + targetFile;

                    // A file present on both sides becomes Modified only when its contents differ,
                    // so identical files add no field.
                    if (!(useZip ? FilesHaveSameContent(sourceZip, sourceFileToCheck, targetZip, targetFileToCheck) :
                        FilesHaveSameContent(sourceFileToCheck, targetFileToCheck)))
                    {
                        renderSettingscategory.AddField(PlantToolsResources.PlantReporterFileSettingsText, Path.Combine(ReportConfigurationCollection.ConfigurationCollectionFolder, targetFile), Path.Combine(ReportConfigurationCollection.ConfigurationCollectionFolder, targetFile), SyncStatus.Modified);
                        AddFileToBackup(Path.Combine(ReportConfigurationCollection.ConfigurationCollectionFolder, targetFile));
                    }
                }
            }

            // The collection XML is backed up when it exists in the target, because
            // SynchronizeInternal rewrites it after the files are applied.
            string actualCollectionFilePath = Path.Combine(ReportConfigurationCollection.ConfigurationCollectionFolder, "ReportConfiguration.Collection.xml");
            string actualCollectionFileTarget = Path.Combine(targetProjectPath, actualCollectionFilePath);
            if (targetZip.IsPathInZip(actualCollectionFileTarget) ? targetZip.FileExists(actualCollectionFileTarget) : File.Exists(actualCollectionFileTarget)) AddFileToBackup(actualCollectionFilePath);
        }

        protected override void SynchronizeInternal()
        {
            string sourceProjectPath = _prjSyncer.GetSourceProjectPath();
            string targetProjectPath = _prjSyncer.GetTargetProjectPath();

            bool isCoorpProject = _prjSyncer.TargetProject.IsCollaborationProject();

            var sourceZip = new PTZipFileManager(sourceProjectPath);
            var targetZip = new PTZipFileManager(targetProjectPath);

            foreach (SyncItemField field in _items[0].Fields)
            {
                // Fields with DisabledFromPresnc set are logged and skipped.
                if (field.DisabledFromPresnc)
                {
                    Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", field.Name, field.DisabledFromPresnc);
                    continue;
                }

                // For Added fields ActualValue is empty, so actualFile is only the source root
                // plus a separator and appears only in error messages; for Removed fields NewValue
                // is empty, so newFile is rebuilt below.
                string actualFile = sourceProjectPath + Path.DirectorySeparatorChar + field.ActualValue;
                string newFile = targetProjectPath + Path.DirectorySeparatorChar + field.NewValue;
                switch (field.Status)
                {
                    case SyncStatus.Ok:
                        break;
                    case SyncStatus.Modified:
                        {
                            try
                            {
                                // In zip mode the source bytes replace the target entry, with no
                                // check-out or check-in.
                                if (targetZip.IsPathInZip(newFile))
                                {
                                    byte[] sourceBytes = sourceZip.ReadFileBytesFromZip(actualFile);
                                    targetZip.AddFileToZip(newFile, sourceBytes);
                                }
                                else
                                {
                                    // A check-out is tried only for an existing file in a
                                    // collaboration project, and a check-in happens only if that
                                    // check-out returned true.
                                    bool checkedOutFromTarget = false;
                                    if (File.Exists(newFile) && isCoorpProject)
                                        checkedOutFromTarget = _prjSyncer.TargetProject.CheckOutFile(newFile, "Misc");

                                    // Overwrite is true because a Modified file already exists in
                                    // the target.
                                    File.Copy(sourceProjectPath + Path.DirectorySeparatorChar + field.ActualValue, 
                                        targetProjectPath + Path.DirectorySeparatorChar + field.NewValue, true);
                                    if (File.Exists(newFile))
                                        if (checkedOutFromTarget)
                                            _prjSyncer.TargetProject.CheckInFile(newFile, "Misc");
                                }
                            }
                            catch (Exception ex)
                            {
                                // Any failure in the copy, check-out or check-in is wrapped with
                                // both paths in the message.
                                throw new PlantSyncException(string.Format(PlantToolsResources.SyncEx_CannotCopySourceToTarget, actualFile, newFile), ex);
                            }
                        }
                        break;
                    case SyncStatus.Added:
                        {
                            try
                            {
                                if (targetZip.IsPathInZip(newFile))
                                {
                                    // An entry that already exists in the target zip is left as it
                                    // is, so an Added file never overwrites one.
                                    if (!targetZip.FileExists(newFile))
                                    {
                                        // The source is read from NewValue, the same relative path
                                        // the target uses.
                                        byte[] sourceBytes = sourceZip.ReadFileBytesFromZip(sourceProjectPath + Path.DirectorySeparatorChar + field.NewValue);
                                        targetZip.AddFileToZip(newFile, sourceBytes);
                                    }
                                }
                                else
                                {
                                    // Makes sure the target subfolder exists before the copy; for
                                    // a file already in the target the copy below is skipped.
                                    Directory.CreateDirectory(targetProjectPath + Path.DirectorySeparatorChar + Path.GetDirectoryName(field.NewValue));
                                    if (!File.Exists(newFile))
                                        File.Copy(sourceProjectPath + Path.DirectorySeparatorChar + field.NewValue, newFile);

                                    // The new file is registered only if the source file was part
                                    // of the source project's misc files: on the server for
                                    // collaboration projects, in the project otherwise.
                                    if (File.Exists(newFile))
                                        if (_prjSyncer.SourceProject.ExistsInMiscProject(sourceProjectPath + Path.DirectorySeparatorChar + field.NewValue))
                                        {
                                            if (isCoorpProject)
                                                _prjSyncer.TargetProject.AddMiscFileToServer(newFile);
                                            else
                                                _prjSyncer.TargetProject.AddMiscFileToProject(newFile);
                                        }
                                }
                            }
                            catch (Exception ex)
                            {
                                throw new PlantSyncException(string.Format(PlantToolsResources.SyncEx_CannotCopySourceToTarget, actualFile, newFile), ex);
                            }
                        }
                        break;
                    case SyncStatus.Removed:
                        {
                            // Removed fields carry the target path in ActualValue, so newFile is
                            // rebuilt from it.
                            newFile = targetProjectPath + Path.DirectorySeparatorChar + field.ActualValue;
                            if (targetZip.IsPathInZip(newFile))
                            {
                                try
                                {
                                    if (targetZip.FileExists(newFile))
                                        targetZip.RemoveFileFromZip(newFile, true);
                                }
                                catch (Exception ex)
                                {
                                    throw new PlantSyncException(string.Format(PlantToolsResources.Msg_FileCannotBeDeleted, field.ActualValue), ex);
                                }
                                // Leaves the switch after the zip entry is removed, so the
                                // file-system deletion and the folder cleanup below do not run.
                                break;
                            }

                            try
                            {
                                // The file is unregistered from the server or the project before
                                // it is deleted from disk.
                                if (File.Exists(newFile))
                                {
                                    if (File.Exists(newFile))
                                        if (isCoorpProject)
                                            _prjSyncer.TargetProject.RemoveMiscFileFromServer(newFile);
                                        else
                                            _prjSyncer.TargetProject.RemoveMiscFileFromProject(newFile);
                                    File.Delete(targetProjectPath + Path.DirectorySeparatorChar + field.ActualValue);
                                }
                            }
                            catch (Exception ex)
                            {
                                throw new PlantSyncException(string.Format(PlantToolsResources.Msg_FileCannotBeDeleted, field.ActualValue), ex);
                            }

                            // Walks the file's folders from deepest to shallowest and deletes each
                            // empty one; e.g. for ActualValue "F\Sub\a.rcf", dirs is ["F","Sub"],
                            // so target\F\Sub is checked first and then target\F.
                            string parentPath = Path.GetDirectoryName(field.ActualValue);
                            var dirs = parentPath.Split(new [] {Path.DirectorySeparatorChar});
                            try
                            {
                                for (int i = dirs.Length; i > 0; i--)
                                {
                                    parentPath = targetProjectPath + Path.DirectorySeparatorChar + (string.Join(Path.DirectorySeparatorChar.ToString(), dirs, 0, i));
                                    // A non-empty folder is skipped, not a stop, so the loop still
                                    // checks every folder above it.
                                    if (Directory.GetFiles(parentPath).Length == 0 && Directory.GetDirectories(parentPath).Length == 0)
                                        Directory.Delete(parentPath);
                                }
                            }
                            catch (Exception ex)
                            {
                                // parentPath holds the folder being checked when the error
                                // occurred.
                                throw new PlantSyncException(string.Format(PlantToolsResources.Msg_FolderCannotBeDeleted, parentPath), ex);
                            }
                        }
                        break;
                }
            }

            string targetCollectionFolderPath = Path.Combine(targetProjectPath, ReportConfigurationCollection.ConfigurationCollectionFolder);
            string collectionInTargetProjectPath = Path.Combine(targetCollectionFolderPath, "ReportConfiguration.Collection.xml");

            // Assigned on the type, not on an instance, before the collection is built or loaded
            // below.
            ReportConfigurationCollection.ProjectFolderPath = targetProjectPath;

            // In zip mode the collection is rebuilt from scratch from every *.rcf entry under the
            // target folder, including subfolders, and written back into the zip.
            if (targetZip.IsPathInZip(collectionInTargetProjectPath))
            {
                ReportConfigurationCollection targetCollection = new ReportConfigurationCollection();

                if (targetZip.DirectoryExists(targetCollectionFolderPath))
                    foreach (string rcfInTarget in targetZip.GetEntriesInPath(targetCollectionFolderPath, "*.rcf", SearchOption.AllDirectories))
                        targetCollection.Add(rcfInTarget);

                targetZip.WriteXmlToZip(collectionInTargetProjectPath, targetCollection);
            }
            else
            {
                // Outside a zip the collection is loaded, synced and saved over the existing file.
                var plantReporterConfig = ReportConfigurationCollection.Instance.Load();

                plantReporterConfig.Sync();
                // An existing collection file is checked out around the save in collaboration
                // projects and checked in only if the check-out succeeded.
                if (File.Exists(collectionInTargetProjectPath))
                {
                    bool checkedOutFromTarget = false;
                    if (isCoorpProject)
                        checkedOutFromTarget = _prjSyncer.TargetProject.CheckOutFile(collectionInTargetProjectPath, "Misc");

                    plantReporterConfig.Save(true);

                    if (File.Exists(collectionInTargetProjectPath))
                        if (checkedOutFromTarget)
                            _prjSyncer.TargetProject.CheckInFile(collectionInTargetProjectPath, "Misc");
                }
                else
                {
                    // A newly created collection file is saved first and then registered, on the
                    // server or in the project.
                    plantReporterConfig.Save(true);
                    if (isCoorpProject)
                        _prjSyncer.TargetProject.AddMiscFileToServer(collectionInTargetProjectPath);
                    else
                        _prjSyncer.TargetProject.AddMiscFileToProject(collectionInTargetProjectPath);
                }
            }
        }

        /// <summary>
        /// Lists files under projectPath that match wildCard, searching all subfolders, as paths
        /// relative to projectPath; a missing folder gives an empty list.
        /// </summary>
        private static List<string> GetFileList(string projectPath, string wildCard)
        {
            if (!Directory.Exists(projectPath))
                return new List<string>();

            var list = new List<string>();
            var backups = new Dictionary<string, bool>();
            foreach (string filepath in Directory.GetFiles(projectPath, wildCard, SearchOption.AllDirectories))
            {
                // Strips the folder and the separator after it; e.g. "C:\P\F\Sub\a.rcf" with
                // projectPath "C:\P\F" gives "Sub\a.rcf".
                var file = filepath.Substring(projectPath.Length + 1);
                // First path segment; for a file directly in projectPath this is the file name
                // itself.
                var dir = file.Split(new [] { Path.DirectorySeparatorChar })[0];

                // The result is cached per first segment, so each marker file is checked once for
                // all files under it.
                if (!backups.TryGetValue(dir, out bool isBackup))
                {
                    // isBackup is true when the marker is missing; for "Sub\a.rcf" it checks
                    // projectPath\Sub\Sub.backup, and if that file exists every file under Sub is
                    // left out.
                    isBackup = !File.Exists(Path.Combine(projectPath, dir, dir + ".backup"));
                    backups[dir] = isBackup;
                }

                if (isBackup)
                    list.Add(file);
            }

            return list;
        }

        /// <summary>
        /// Same listing and marker rule as the file-system overload, but read from the zip entries
        /// of PTZipFileManager.
        /// </summary>
        private static List<string> GetFileList(PTZipFileManager zip, string projectPath, string wildCard)
        {
            if (!zip.DirectoryExists(projectPath))
                return new List<string>();

            List<string> list = new List<string>();
            Dictionary<string, bool> backups = new Dictionary<string, bool>();
            foreach (string filepath in zip.GetEntriesInPath(projectPath, wildCard, SearchOption.AllDirectories))
            {
                // Strips projectPath and one separator from each entry path, the same way as the
                // file-system overload.
                string file = filepath.Substring(projectPath.Length + 1);
                string dir = file.Split(new[] { Path.DirectorySeparatorChar })[0];

                if (!backups.TryGetValue(dir, out bool isBackup))
                {
                    // Marker path for the first segment; when it exists in the zip, every file
                    // under that segment is left out of the list.
                    string backupPath = Path.Combine(projectPath, dir, dir + ".backup");
                    isBackup = !zip.FileExists(backupPath);
                    backups[dir] = isBackup;
                }

                if (isBackup)
                    list.Add(file);
            }

            return list;
        }
    }
}
