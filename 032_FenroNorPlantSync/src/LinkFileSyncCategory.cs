/*
 * Plans and applies the transfer of PlantLink configuration files from a source project to a
 * target project. PreSyncInternal gathers project-relative paths in four groups: link
 * configurations, their data source files, and the top-level xml and sql files in the folder above
 * LinkConfigurations. It compares them with the target's PlantLink tree and records New, Modified
 * or Deleted fields on one SyncItem, queueing backups as it goes. SynchronizeInternal replays
 * those fields from _items[0], so it relies on PreSyncInternal having added that item; it then
 * rebuilds the target collection file from the .lcf entries found.
 */
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace FenroNor.PlantSync
{
    class LinkFileSyncCategory : SyncCategory
    {
        /// <summary>
        /// Resolves the logger through LogHelper on every access instead of caching it in a field.
        /// </summary>
        private static log4net.ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }

        /// <summary>
        /// The sync info is taken as LinkOptionsSyncInfo here and cast back from _syncInfo in
        /// PreSyncInternal to read the user's options.
        /// </summary>
        internal LinkFileSyncCategory(ProjectSynchronizer syncMng, LinkOptionsSyncInfo syncInfo)
            : base(syncMng, syncInfo)
        {
        }

        public override string DisplayName
        {
            get { return PlantToolsResources.LinkFileText; }
        }

        /// <summary>
        /// Returns false; all fields of this category are placed on a single SyncItem.
        /// </summary>
        public override bool IsHierarchical
        {
            get { return false; }
        }

        /// <summary>
        /// Builds the same relative folder that PreSyncInternal and SynchronizeInternal spell out
        /// as literals, so a change to the folder must be made in all three places.
        /// </summary>
        internal static string GetLinkConfigurationFolder(string projectPath)
        {
            return Path.Combine(projectPath, @"ACPlantTools\PlantLink\LinkConfigurations");
        }

        protected override void PreSyncInternal()
        {
            LinkOptionsSyncInfo linkInfo = _syncInfo as LinkOptionsSyncInfo;
            // Without link options no SyncItem is added and nothing is planned.
            if (linkInfo == null)
            {
                return;
            }

            string srcProject = this._prjSyncer.GetSourceProjectPath();
            string trgProject = this._prjSyncer.GetTargetProjectPath();
            string relativeCfgDirPath = @"ACPlantTools\PlantLink\LinkConfigurations";
            string linkCfgDir = Path.Combine(srcProject, relativeCfgDirPath);
            string collectionCfgFile = Path.Combine(linkCfgDir, "LinkConfiguration.Collection.xml");

            // The trailing separator lets StartsWith/Substring strip the folder and the separator
            // together, e.g. "C:\P" becomes "C:\P\", and "C:\P\ACPlantTools\a.lcf" becomes
            // "ACPlantTools\a.lcf"; it also keeps a sibling such as "C:\P2\..." from matching.
            string srcProjectPrefix = srcProject;
            if (!srcProjectPrefix.EndsWith(Path.DirectorySeparatorChar.ToString()))
                srcProjectPrefix += Path.DirectorySeparatorChar;
            string trgProjectPrefix = trgProject;
            if (!trgProjectPrefix.EndsWith(Path.DirectorySeparatorChar.ToString()))
                trgProjectPrefix += Path.DirectorySeparatorChar;

            PTZipFileManager srcZip = new PTZipFileManager(srcProject);
            PTZipFileManager tgtZip = new PTZipFileManager(trgProject);

            // Each list holds paths relative to the source project, or absolute paths when a file
            // lies outside it, so they can be compared directly with trgDirEntries.
            List<string> srcCfgFiles = new List<string>();
            List<string> srcDSFiles = new List<string>();
            List<string> srcXsdFiles = new List<string>();
            List<string> srcSqlFiles = new List<string>();

            if (srcZip.FileExists(collectionCfgFile))
            {
                // The collection reads its project path from a static property, so it is pointed
                // at the source before Instance.Load; SynchronizeInternal later points it at the
                // target.
                PlantProjectConfig.Configs.PlantLinkConfig.LinkConfigurationCollection.ProjectFolderPath = srcProject;
                foreach (var srcCfgFileName in PlantProjectConfig.Configs.PlantLinkConfig.LinkConfigurationCollection.Instance.Load().Collection)
                {
                    var srcCfg = PlantProjectConfig.Configs.PlantLinkConfig.LinkConfiguration.Load(srcCfgFileName, true);
                    var intFileName = srcCfg.InternalFileName;
                    // A configuration outside the source project keeps its absolute path and so
                    // never matches a relative target entry.
                    var relPath = intFileName.StartsWith(srcProjectPrefix) ? intFileName.Substring(srcProjectPrefix.Length) : intFileName;
                    srcCfgFiles.Add(relPath);

                    var srcPaths = new List<string>();
                    srcCfg.GetAdditionalSettingFiles(ref srcPaths, false);

                    // Additional setting paths can be rooted at the project currently open in the
                    // application; the Replace below rebases them onto the source project, and
                    // when no project is open the fallback turns that Replace into a no-op.
                    var loadedProjectPath =  Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject?.ProjectFolderPath;
                    if (string.IsNullOrEmpty(loadedProjectPath))
                    {
                        loadedProjectPath = srcProject;
                    }

                    foreach (string file in PlantProjectConfig.Configs.SettingsBase.FilterPaths(srcPaths.Select(p => p.Replace(loadedProjectPath, srcProject)).ToList(), srcProject))
                    {
                        var relPath1 = file.StartsWith(srcProjectPrefix) ? file.Substring(srcProjectPrefix.Length) : file;
                        srcDSFiles.Add(relPath1);
                    }
                }
            }

            if (srcZip.DirectoryExists(linkCfgDir))
            {
                // configRoot is the parent of LinkConfigurations (ACPlantTools\PlantLink), and
                // only files directly in it are collected, e.g. "ACPlantTools\PlantLink\x.xml" but
                // not "ACPlantTools\PlantLink\LinkConfigurations\x.xml".
                var configRoot = Path.GetDirectoryName(linkCfgDir);

                // add all xml files.
                foreach (var file in srcZip.GetEntriesInPath(configRoot, "*.xml", SearchOption.TopDirectoryOnly))
                {
                    var relPath1 = file.StartsWith(srcProjectPrefix) ? file.Substring(srcProjectPrefix.Length) : file;
                    srcXsdFiles.Add(relPath1);
                }

                // add all sql files
                foreach (var file in srcZip.GetEntriesInPath(configRoot, "*.sql", SearchOption.TopDirectoryOnly))
                {
                    var relPath1 = file.StartsWith(srcProjectPrefix) ? file.Substring(srcProjectPrefix.Length) : file;
                    srcSqlFiles.Add(relPath1);
                }
            }

            // collect the complete tree of the link cfg dir
            string trgLinkCfgDir = Path.Combine(trgProject, relativeCfgDirPath);
            // The whole target PlantLink tree, recursively and made relative to the target
            // project, drives the "exists in target" checks and the removal scan; only entries the
            // zip manager reports are included.
            var trgDirEntries = new HashSet<string>();
            if (tgtZip.DirectoryExists(trgLinkCfgDir))
            {
                var configRoot = Path.GetDirectoryName(trgLinkCfgDir);
                foreach (var file in tgtZip.GetEntriesInPath(configRoot, "*.*", SearchOption.AllDirectories))
                {
                    var relPath = file.StartsWith(trgProjectPrefix) ? file.Substring(trgProjectPrefix.Length) : file;
                    trgDirEntries.Add(relPath);
                }
            }

            // now create the items.
            SyncItem item = new SyncItem(PlantToolsResources.LinkFileText);
            // SynchronizeInternal reads exactly this item back as _items[0].
            this._items.Add(item);

            // New configuration files get an empty actual value and the relative path as new
            // value; SynchronizeInternal relies on that split per status.
            if (linkInfo.AddConfigurationFile)
            {
                foreach (var file in srcCfgFiles)
                {
                    if (!trgDirEntries.Contains(file))
                    {
                        item.AddField(PlantToolsResources.LinkFileSettingsText, "", file, SyncStatus.New);
                    }
                }

                foreach (var file in srcDSFiles)
                {
                    // Data source files may live in the zip or on disk, so they count as missing
                    // only when absent from both.
                    var newTrgPath = Path.Combine(trgProject, file);
                    if (!tgtZip.FileExists(newTrgPath) && !File.Exists(newTrgPath))
                    {
                        item.AddField(PlantToolsResources.LinkFileSettingsText, "", file, SyncStatus.New);
                    }
                }
            }

            if (linkInfo.OverwriteConfigurationFile)
            {
                foreach (var file in srcCfgFiles)
                {
                    // Despite its name, trgPath is the source file; the comparison is source
                    // against target.
                    string trgPath = Path.Combine(srcProject, file);
                    string newTrgPath = Path.Combine(trgProject, file);
                    // Only configurations already in the target and differing in content become
                    // Modified, and the target copy is queued for backup before it is overwritten.
                    if (trgDirEntries.Contains(file) && !FilesHaveSameContent(srcZip, trgPath, tgtZip, newTrgPath))
                    {
                        item.AddField(PlantToolsResources.LinkFileSettingsText, file, file, SyncStatus.Modified);
                        base.AddFileToBackup(file);
                    }
                }
            }

            if (linkInfo.OverwriteDataSourceFile)
            {
                foreach (var file in srcDSFiles)
                {
                    string trgPath = Path.Combine(srcProject, file);
                    string newTrgPath = Path.Combine(trgProject, file);
                    // The source's location chooses the comparison: zip bytes when it is in the
                    // source zip, otherwise the disk-based overload; no target-existence check
                    // comes first here.
                    bool sameContent = srcZip.FileExists(trgPath)
                        ? FilesHaveSameContent(srcZip, trgPath, tgtZip, newTrgPath)
                        : FilesHaveSameContent(trgPath, newTrgPath);
                    if (!sameContent)
                    {
                        item.AddField(PlantToolsResources.LinkFileSettingsText, file, file, SyncStatus.Modified);
                        base.AddFileToBackup(file);
                    }
                }
            }

            if (linkInfo.SyncSettingsFile)
            {
                foreach (var file in srcXsdFiles)
                {
                    // if the file is not in target directory, add it.
                    var existsInTrg = trgDirEntries.Contains(file);
                    var trgPath = Path.Combine(srcProject, file);
                    var newTrgPath = Path.Combine(trgProject, file);

                    // Xml files are New when absent from the target tree, otherwise Modified only
                    // when their contents differ.
                    if (!existsInTrg)
                    {
                        item.AddField(PlantToolsResources.LinkFileSettingsText, "", file, SyncStatus.New);
                    }
                    else if (!FilesHaveSameContent(srcZip, trgPath, tgtZip, newTrgPath))
                    {
                        item.AddField(PlantToolsResources.LinkFileSettingsText, file, file, SyncStatus.Modified);
                        base.AddFileToBackup(file);
                    }
                }
            }

            // Sql scripts follow the same New/Modified rule as the xml files.
            if (linkInfo.SyncSqlScriptFile)
            {
                foreach (var file in srcSqlFiles)
                {
                    // if the file is not in target directory, add it.
                    var existsInTrg = trgDirEntries.Contains(file);
                    var trgPath = Path.Combine(srcProject, file);
                    var newTrgPath = Path.Combine(trgProject, file);

                    if (!existsInTrg)
                    {
                        item.AddField(PlantToolsResources.LinkFileSettingsText, "", file, SyncStatus.New);
                    }
                    else if (!FilesHaveSameContent(srcZip, trgPath, tgtZip, newTrgPath))
                    {
                        item.AddField(PlantToolsResources.LinkFileSettingsText, file, file, SyncStatus.Modified);
                        base.AddFileToBackup(file);
                    }
                }
            }

            if (linkInfo.RemoveConfigurationFile)
            {
                // iterate all files in config dir and report the not needed ones.
                string unneededFile = Path.Combine(relativeCfgDirPath, "LinkConfiguration.Collection.xml");
                foreach (var entry in trgDirEntries)
                {
                    if (entry == unneededFile || entry.EndsWith(".bak")) continue;

                    // Any target entry not found in any source list is marked Deleted whatever the
                    // other options are, e.g. a target-only .sql is removed even when
                    // SyncSqlScriptFile is off; the new value stays empty.
                    if (!srcCfgFiles.Contains(entry) && !srcDSFiles.Contains(entry) && !srcXsdFiles.Contains(entry) && !srcSqlFiles.Contains(entry))
                    {
                        item.AddField(PlantToolsResources.LinkFileSettingsText, entry, "", SyncStatus.Deleted);
                        base.AddFileToBackup(entry);
                    }
                }
            }

            // back up the collection cfg - it is recreated during synchronization
            string cfgFilePath = Path.Combine(relativeCfgDirPath, "LinkConfiguration.Collection.xml");
            // The target collection is backed up whenever it exists in the zip, since
            // SynchronizeInternal always rewrites it.
            string trgFile = Path.Combine(trgProject, cfgFilePath);
            if (tgtZip.FileExists(trgFile))
                base.AddFileToBackup(cfgFilePath);
        }

        protected override void SynchronizeInternal()
        {
            string srcProject = this._prjSyncer.GetSourceProjectPath();
            string trgProject = this._prjSyncer.GetTargetProjectPath();
            // Decides whether misc files are registered or removed on the collaboration server or
            // in the local project.
            bool isCollabTargetPrj = this._prjSyncer.TargetProject.IsCollaborationProject();

            PTZipFileManager srcZip = new PTZipFileManager(srcProject);
            PTZipFileManager tgtZip = new PTZipFileManager(trgProject);

            // Fields are applied in the order PreSyncInternal added them.
            foreach (SyncItemField field in this._items[0].Fields)
            {
                // Fields disabled in presync are logged and left untouched.
                if (field.DisabledFromPresnc)
                {
                    Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", field.Name, field.DisabledFromPresnc);
                    continue;
                }

                // Field values are project-relative, so full paths come from concatenating the
                // project root, a separator and the value.
                string srcPath = string.Concat(srcProject, Path.DirectorySeparatorChar, field.ActualValue);
                string trgPath = string.Concat(trgProject, Path.DirectorySeparatorChar, field.NewValue);
                
                switch (field.Status)
                {
                    case SyncStatus.NotModified:
                        break;

                    case SyncStatus.Modified:
                        
                        try
                        {
                            // When the target file is a zip entry, the source bytes are read from
                            // the source zip and written over it; otherwise the copy happens on
                            // disk.
                            if (tgtZip.FileExists(trgPath))
                            {
                                byte[] srcFileBytes = srcZip.ReadFileBytesFromZip(string.Concat(srcProject, Path.DirectorySeparatorChar, field.ActualValue));
                                tgtZip.AddFileToZip(string.Concat(trgProject, Path.DirectorySeparatorChar, field.NewValue), srcFileBytes);
                            }
                            else
                            {
                                bool checkOutDone = false;
                                // In a collaboration project an existing target file is checked
                                // out before being overwritten.
                                if (File.Exists(trgPath) & isCollabTargetPrj)
                                {
                                    checkOutDone = this._prjSyncer.TargetProject.CheckOutFile(trgPath, "Misc");
                                }

                                string srcFile = string.Concat(srcProject, Path.DirectorySeparatorChar, field.ActualValue);
                                string tgtFile = string.Concat(trgProject, Path.DirectorySeparatorChar, field.NewValue);
                                File.Copy(srcFile, tgtFile, true);

                                // The file is checked back in only if the earlier check-out
                                // reported success.
                                if (File.Exists(trgPath) & checkOutDone)
                                {
                                    this._prjSyncer.TargetProject.CheckInFile(trgPath, "Misc");
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any copy failure is wrapped so the caller sees both the source and
                            // the target path.
                            throw new PlantSyncException(string.Format(PlantToolsResources.SyncEx_CannotCopySourceToTarget, srcPath, trgPath), ex);
                        }

                        break;

                    case SyncStatus.New:

                        try
                        {
                            // New fields carry an empty actual value, so the source is located
                            // through NewValue; an existing target zip entry is never overwritten.
                            if (srcZip.FileExists(string.Concat(srcProject, Path.DirectorySeparatorChar, field.NewValue)))
                            {
                                if (!tgtZip.FileExists(trgPath))
                                {
                                    byte[] srcFileBytes = srcZip.ReadFileBytesFromZip(string.Concat(srcProject, Path.DirectorySeparatorChar, field.NewValue));
                                    tgtZip.AddFileToZip(trgPath, srcFileBytes);
                                }
                            }
                            else
                            {
                                // The target folder is created first so File.Copy does not fail on
                                // a missing directory.
                                Directory.CreateDirectory(string.Concat(trgProject, Path.DirectorySeparatorChar, Path.GetDirectoryName(field.NewValue)));

                                // Copies without overwrite, and only when the target is absent.
                                if (!File.Exists(trgPath))
                                {
                                    File.Copy(string.Concat(srcProject, Path.DirectorySeparatorChar, field.NewValue), trgPath);
                                }

                                if (File.Exists(trgPath))
                                {
                                    // The copied file is registered as a misc file only when the
                                    // source project already tracks it as one, on the server for
                                    // collaboration targets and locally otherwise.
                                    if (this._prjSyncer.SourceProject.ExistsInMiscProject(string.Concat(srcProject, Path.DirectorySeparatorChar, field.NewValue)))
                                    {
                                        if (isCollabTargetPrj)

                                        {
                                            this._prjSyncer.TargetProject.AddMiscFileToServer(trgPath);
                                        }
                                        else
                                        {
                                            this._prjSyncer.TargetProject.AddMiscFileToProject(trgPath);
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            throw new PlantSyncException(string.Format(PlantToolsResources.SyncEx_CannotCopySourceToTarget, srcPath, trgPath), ex);
                        }

                        break;

                    case SyncStatus.Deleted:

                        try
                        {
                            // Deleted fields carry an empty new value, so the target path is
                            // rebuilt from ActualValue.
                            trgPath = string.Concat(trgProject, Path.DirectorySeparatorChar, field.ActualValue);

                            if (tgtZip.FileExists(trgPath))
                            {
                                // A zip entry is removed inside the zip; otherwise the disk file
                                // is unregistered and then deleted.
                                tgtZip.RemoveFileFromZip(trgPath, true);
                            }
                            else if (File.Exists(trgPath))
                            {
                                // Registration is removed before File.Delete, so the project or
                                // server no longer refers to the file once it is gone.
                                if (isCollabTargetPrj)
                                {
                                    this._prjSyncer.TargetProject.RemoveMiscFileFromServer(trgPath);
                                }
                                else
                                {
                                    this._prjSyncer.TargetProject.RemoveMiscFileFromProject(trgPath);
                                }

                                File.Delete(trgPath);
                            }
                        }
                        catch (Exception ex)
                        {
                            // This message uses the relative field values, unlike the copy cases,
                            // which use full paths.
                            throw new PlantSyncException(string.Format(PlantToolsResources.SyncEx_CannotCopySourceToTarget, field.ActualValue, field.NewValue), ex);
                        }

                        break;
                }
            }

            //LinkConfiguration
            string trgLinkCfgDir = Path.Combine(trgProject, @"ACPlantTools\PlantLink\LinkConfigurations");
            string targetCollectionCfgFile = Path.Combine(trgLinkCfgDir, "LinkConfiguration.Collection.xml");
            // Points the static collection path at the target before the new collection is
            // created.
            PlantProjectConfig.Configs.PlantLinkConfig.LinkConfigurationCollection.ProjectFolderPath = trgProject;
            PlantProjectConfig.Configs.PlantLinkConfig.LinkConfigurationCollection coll = new PlantProjectConfig.Configs.PlantLinkConfig.LinkConfigurationCollection();
            // Cleared so the collection lists only the .lcf files found below.
            coll.Collection.Clear();
            if (tgtZip.DirectoryExists(trgLinkCfgDir))
            {
                // All .lcf entries under the target LinkConfigurations folder, at any depth, are
                // added in the form the zip manager returns them.
                var files = tgtZip.GetEntriesInPath(trgLinkCfgDir, "*.lcf", SearchOption.AllDirectories);
                foreach (string file in files)
                {
                    coll.Add(file);
                }
            }

            // Written even when the folder is missing, which leaves an empty collection in the
            // target.
            tgtZip.WriteXmlToZip<PlantProjectConfig.Configs.PlantLinkConfig.LinkConfigurationCollection>(targetCollectionCfgFile, coll);
        }
    }
}
