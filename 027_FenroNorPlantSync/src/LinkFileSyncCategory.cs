/*
 * Compares the PlantLink files of a source and a target plant project and applies the chosen
 * changes. PreSyncInternal gathers four groups of relative paths from the source: link
 * configuration files, the data source and setting files they reference, and top-level xml and sql
 * files. It compares these with every file under the target's PlantLink folder and records Add,
 * Exists (overwrite) or Remove fields on one SyncItem, passing each overwritten or removed path,
 * plus the existing target collection file, to AddFileToBackup. SynchronizeInternal replays those
 * fields against a zip-aware file manager or the plain file system, then rebuilds the target's
 * LinkConfiguration.Collection.xml from the .lcf files it finds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.PlantLinkConfig;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using Autodesk.ProcessPower.PlantInstance;
using log4net;

namespace FenroNor.PlantSync
{
    /// <summary>
    /// One category whose fields all live on a single SyncItem, so PreSyncInternal must run before
    /// SynchronizeInternal, which reads _items[0].
    /// </summary>
    internal class LinkFileSyncCategory : SyncCategory
    {
        /// <summary>
        /// Calls LogHelper.Log() on every access rather than caching a logger in a field.
        /// </summary>
        static ILog Log => LogHelper.Log();

        internal LinkFileSyncCategory(ProjectSynchronizer syncMng, LinkOptionsSyncInfo syncInfo)
            : base(syncMng, syncInfo)
        { }

        public override string DisplayName => PlantToolsResources.LinkFileText;

        /// <summary>
        /// The category is flat: all files appear as fields of one item, not as a tree.
        /// </summary>
        public override bool IsHierarchical => false;

        /// <summary>
        /// Builds the same folder as the subfolder literals used inline in PreSyncInternal and
        /// SynchronizeInternal; keep all three in step if the location changes.
        /// </summary>
        internal static string GetLinkConfigurationFolder(string projectPath)
        {
            return Path.Combine(projectPath, "ACPlantTools\\PlantLink\\LinkConfigurations");
        }

        protected override void PreSyncInternal()
        {
            // If _syncInfo is not a LinkOptionsSyncInfo the method returns before adding any item,
            // so _items stays empty.
            if (!(_syncInfo is LinkOptionsSyncInfo syncInfo)) return;

            string srcProject = _prjSyncer.GetSourceProjectPath();
            string targetProject = _prjSyncer.GetTargetProjectPath();
            string subFolder = "ACPlantTools\\PlantLink\\LinkConfigurations";
            string linkConfigFolder = Path.Combine(srcProject, subFolder);
            string linkConfigCollection = Path.Combine(linkConfigFolder, "LinkConfiguration.Collection.xml");
            // The trailing separator keeps the prefix strip from leaving a leading backslash. For
            // example, "C:\P" becomes "C:\P\", and "C:\P\A\x.lcf" reduces to "A\x.lcf", while
            // "C:\P2\x.lcf" is not matched and stays absolute.
            string srcProjectWithSeparator = srcProject.EndsWith(Path.DirectorySeparatorChar.ToString()) ? srcProject : srcProject + Path.DirectorySeparatorChar;
            string targetProjectWithSeparator = targetProject.EndsWith(Path.DirectorySeparatorChar.ToString()) ? targetProject : targetProject + Path.DirectorySeparatorChar;

            // Each project gets its own manager. Later steps ask the manager first and fall back
            // to File.Exists or File.Copy for files the manager does not report.
            var srcFileManager = new PTZipFileManager(srcProject);
            var targetFileManager = new PTZipFileManager(targetProject);
            var srcLinkConfigFilePaths = new List<string>();
            var srcDataSourceFilePaths = new List<string>();
            var srcSettingsFilePaths = new List<string>();
            var srcSqlScriptFilePaths = new List<string>();

            //check for the LinkConfiguration.Collection.xml
            if (srcFileManager.FileExists(linkConfigCollection))
            {
                //loaded project path
                LinkConfigurationCollection.ProjectFolderPath = srcProject;

                // Sets the static ProjectFolderPath to the source just before loading the
                // singleton collection. SynchronizeInternal later sets it to the target, so the
                // value left behind depends on which method ran last.
                foreach (string linkConfigFilePath in LinkConfigurationCollection.Instance.Load().Collection)
                {
                    LinkConfiguration linkConfig = LinkConfiguration.Load(linkConfigFilePath, true);

                    //Add the link configuration file
                    var configFilePath = linkConfig.InternalFileName;
                    // Stored relative to the source root so the same string can be combined with
                    // either project path or matched against targetPathFiles; paths outside the
                    // source root stay absolute.
                    var relativeConfigFilePath = configFilePath.StartsWith(srcProjectWithSeparator) ? configFilePath.Substring(srcProjectWithSeparator.Length) : configFilePath;
                    srcLinkConfigFilePaths.Add(relativeConfigFilePath);

                    //Add the files from the additional settings
                    List<string> settingsFilePaths = new List<string>();
                    // The list is filled through the ref parameter with the extra setting and data
                    // source files this configuration references.
                    linkConfig.GetAdditionalSettingFiles(ref settingsFilePaths, false);
                    
                    // All files (data source and settings) are specified with the loaded project path, usually when loaded from a ZIP file.
                    // Replace the fullpath in all filepaths and add it to the source project path since we don't know why it was different.
                    var loadedProjectPath = PlantApplication.CurrentProject?.ProjectFolderPath;
                    // With no open project the fallback makes the Replace below a no-op, because
                    // it swaps srcProject for itself.
                    if (string.IsNullOrEmpty(loadedProjectPath)) loadedProjectPath = srcProject;

                    // Rebases paths saved under the loaded project's folder onto the source folder
                    // before filtering. The results go into srcDataSourceFilePaths, not
                    // srcSettingsFilePaths.
                    foreach (var settingsFilePath in SettingsBase.FilterPaths(settingsFilePaths.Select(p => p.Replace(loadedProjectPath, srcProject)).ToList(), srcProject))
                    {
                        var relativePath = settingsFilePath.StartsWith(srcProjectWithSeparator) ? settingsFilePath.Substring(srcProjectWithSeparator.Length) : settingsFilePath;
                        srcDataSourceFilePaths.Add(relativePath);
                    }
                }
            }

            //search for sql and xml files in the linkconfigFolder
            if (srcFileManager.DirectoryExists(linkConfigFolder))
            {
                // The search root is the parent of LinkConfigurations (the PlantLink folder),
                // scanned at the top level only, so files inside LinkConfigurations itself are not
                // collected here.
                var searchFolder = Path.GetDirectoryName(linkConfigFolder);
                foreach (var filepath in srcFileManager.GetEntriesInPath(searchFolder, "*.xml", SearchOption.TopDirectoryOnly))
                {
                    var relativePath = filepath.StartsWith(srcProjectWithSeparator) ? filepath.Substring(srcProjectWithSeparator.Length) : filepath;
                    srcSettingsFilePaths.Add(relativePath);
                }
                foreach (var filepath in srcFileManager.GetEntriesInPath(searchFolder, "*.sql", SearchOption.TopDirectoryOnly))
                {
                    var relativePath = filepath.StartsWith(srcProjectWithSeparator) ? filepath.Substring(srcProjectWithSeparator.Length) : filepath;
                    srcSqlScriptFilePaths.Add(relativePath);
                }
            }

            //all files
            string targetlinkConfigFolder = Path.Combine(targetProject, subFolder);
            // Relative paths of every file under the target's PlantLink folder, subfolders
            // included. This set stays empty when the target has no LinkConfigurations folder,
            // which makes every lookup below report the file as missing.
            var targetPathFiles = new HashSet<string>();
            if (targetFileManager.DirectoryExists(targetlinkConfigFolder))
            {
                foreach (var filepath in targetFileManager.GetEntriesInPath(Path.GetDirectoryName(targetlinkConfigFolder), "*.*", SearchOption.AllDirectories))
                {
                    var relativePath = filepath.StartsWith(targetProjectWithSeparator) ? filepath.Substring(targetProjectWithSeparator.Length) : filepath;
                    targetPathFiles.Add(relativePath);
                }
            }

            // Field layout used throughout: an Add puts the relative path in NewValue with an
            // empty ActualValue, an Exists puts it in both, and a Remove puts it in ActualValue
            // with an empty NewValue. SynchronizeInternal depends on this layout.
            SyncItem synItem = new SyncItem(PlantToolsResources.LinkFileText);
            _items.Add(synItem);

            if (syncInfo.AddConfigurationFile)
            {
                //never sync the LinkConfiguration.Collection.xml, we need to built this for our current project
                //add new link configuration files
                foreach (var srcPath in srcLinkConfigFilePaths)
                {
                    // Existing targets are left to the overwrite option below, so a path is never
                    // recorded as both Add and Exists by this branch.
                    if (targetPathFiles.Contains(srcPath)) continue;

                    synItem.AddField(PlantToolsResources.LinkFileSettingsText, "", srcPath, SyncStatus.Add);
                }

                //add new data source files
                foreach (var srcPath in srcDataSourceFilePaths)
                {
                    var targetPath = Path.Combine(targetProject, srcPath);
                    // Data source files may sit outside the PlantLink folder and so outside
                    // targetPathFiles, which is why the target is checked through both the manager
                    // and the file system.
                    if (!targetFileManager.FileExists(targetPath) && !File.Exists(targetPath)) synItem.AddField(PlantToolsResources.LinkFileSettingsText, "", srcPath, SyncStatus.Add);
                }
            }

            if (syncInfo.OverwriteConfigurationFile)
            {
                //overwrite link configs
                foreach (var relativePath in srcLinkConfigFilePaths)
                {
                    var srcPath = Path.Combine(srcProject, relativePath);
                    var targetPath = Path.Combine(targetProject, relativePath);

                    if (!targetPathFiles.Contains(relativePath)) continue;
                    // Only configurations whose content differs are recorded as Exists. Each is
                    // passed to AddFileToBackup with the same relative path shown in the field.
                    if (FilesHaveSameContent(srcFileManager, srcPath, targetFileManager, targetPath)) continue;

                    synItem.AddField(PlantToolsResources.LinkFileSettingsText, relativePath, relativePath, SyncStatus.Exists);
                    AddFileToBackup(relativePath);
                }
            }

            if (syncInfo.OverwriteDataSourceFile)
            {
                //overwrite data source files
                foreach (var relativePath in srcDataSourceFilePaths)
                {
                    var srcPath = Path.Combine(srcProject, relativePath);
                    var targetPath = Path.Combine(targetProject, relativePath);

                    // Uses the manager-based comparison when the source file is known to the
                    // manager, otherwise the two-path overload. There is no check that the target
                    // exists, so whatever that comparison returns for a missing target decides
                    // whether an Exists field is added.
                    if (srcFileManager.FileExists(srcPath) ? FilesHaveSameContent(srcFileManager, srcPath, targetFileManager, targetPath) : FilesHaveSameContent(srcPath, targetPath)) continue;

                    synItem.AddField(PlantToolsResources.LinkFileSettingsText, relativePath, relativePath, SyncStatus.Exists);
                    AddFileToBackup(relativePath);
                }
            }

            if (syncInfo.SyncSettingsFile)
            {
                //add or overwrite settings files
                foreach (var relativePath in srcSettingsFilePaths)
                {
                    // Setting files are added when absent and overwritten when present with
                    // different content, both under the SyncSettingsFile option alone.
                    var existsInTarget = targetPathFiles.Contains(relativePath);
                    var srcPath = Path.Combine(srcProject, relativePath);
                    var targetPath = Path.Combine(targetProject, relativePath);

                    if (!existsInTarget)
                    {
                        synItem.AddField(PlantToolsResources.LinkFileSettingsText, "", relativePath, SyncStatus.Add);
                        continue;
                    }

                    if (FilesHaveSameContent(srcFileManager, srcPath, targetFileManager, targetPath)) continue;

                    synItem.AddField(PlantToolsResources.LinkFileSettingsText, relativePath, relativePath, SyncStatus.Exists);
                    AddFileToBackup(relativePath);
                }
            }

            if (syncInfo.SyncSqlScriptFile)
            {
                //add or overwrite sql files
                foreach (var relativePath in srcSqlScriptFilePaths)
                {
                    // Same add-or-overwrite rule as the setting files above, applied to the sql
                    // scripts.
                    var existsInTarget = targetPathFiles.Contains(relativePath);
                    var srcPath = Path.Combine(srcProject, relativePath);
                    var targetPath = Path.Combine(targetProject, relativePath);

                    if (!existsInTarget)
                    {
                        synItem.AddField(PlantToolsResources.LinkFileSettingsText, "", relativePath, SyncStatus.Add);
                        continue;
                    }

                    if (FilesHaveSameContent(srcFileManager, srcPath, targetFileManager, targetPath)) continue;

                    synItem.AddField(PlantToolsResources.LinkFileSettingsText, relativePath, relativePath, SyncStatus.Exists);
                    AddFileToBackup(relativePath);
                }
            }

            if (syncInfo.RemoveConfigurationFile)
            {
                //remove all files thaty are not in the source project
                var configCollitionRelPath = Path.Combine(subFolder, "LinkConfiguration.Collection.xml");
                // Any target file not named in one of the four source lists is removed, except the
                // collection file, which is rebuilt later, and .bak files. Matching is an exact,
                // case-sensitive string comparison of relative paths.
                foreach (var targetPath in targetPathFiles)
                {
                    if (targetPath == configCollitionRelPath) continue;
                    if (targetPath.EndsWith(".bak")) continue;
                    // The checks use List.Contains, a linear scan, so this loop costs the target
                    // file count times the source list sizes.
                    if (srcLinkConfigFilePaths.Contains(targetPath)) continue;
                    if (srcDataSourceFilePaths.Contains(targetPath)) continue;
                    if (srcSettingsFilePaths.Contains(targetPath)) continue;
                    if (srcSqlScriptFilePaths.Contains(targetPath)) continue;

                    synItem.AddField(PlantToolsResources.LinkFileSettingsText, targetPath, "", SyncStatus.Remove);
                    AddFileToBackup(targetPath);
                }
            }

            // The target collection is passed to AddFileToBackup whenever it exists, because
            // SynchronizeInternal always rewrites it, whatever options were chosen.
            var configCollectionRelPath = Path.Combine(subFolder, "LinkConfiguration.Collection.xml");
            var configCollectionFullPath = Path.Combine(targetProject, configCollectionRelPath);
            if (targetFileManager.FileExists(configCollectionFullPath))
            {
                AddFileToBackup(configCollectionRelPath);
            }
        }

        protected override void SynchronizeInternal()
        {
            var srcProject = _prjSyncer.GetSourceProjectPath();
            var targetProject = _prjSyncer.GetTargetProjectPath();
            // Read once. It decides whether misc files are checked out, added or removed through
            // the server or through the local project.
            var isTargetCollaborationDb = _prjSyncer.TargetProject.IsCollaborationProject();
            var srcFileManager = new PTZipFileManager(srcProject);
            var targetFileManager = new PTZipFileManager(targetProject);
            foreach (var syncItemField in _items[0].Fields)
            {
                // Fields the user disabled are logged and skipped; every other field is applied in
                // list order.
                if (syncItemField.DisabledFromPresnc)
                {
                    Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", syncItemField.Name, syncItemField.DisabledFromPresnc);
                    continue;
                }

                // For Add fields ActualValue is empty, so srcItem is only the source root plus a
                // separator; it is used just in the error message.
                var srcItem = srcProject + Path.DirectorySeparatorChar + syncItemField.ActualValue;
                var tgtItem = targetProject + Path.DirectorySeparatorChar + syncItemField.NewValue;

                switch (syncItemField.Status)
                {
                    case SyncStatus.None:
                        break;
                    case SyncStatus.Exists: // overriden item
                        try
                        {
                            // A target file known to the manager is overwritten through it. Its
                            // bytes are read through the source manager, which assumes the source
                            // file is also one the manager can read.
                            if (targetFileManager.FileExists(tgtItem))
                            {
                                byte[] doc = srcFileManager.ReadFileBytesFromZip(srcProject + Path.DirectorySeparatorChar + syncItemField.ActualValue);
                                targetFileManager.AddFileToZip(targetProject + Path.DirectorySeparatorChar + syncItemField.NewValue, doc);
                            }
                            else
                            {
                                bool checkOut = false;
                                // Check-out is tried only for an existing file in a collaboration
                                // project. Check-in at 277 happens only if CheckOutFile returned
                                // true, so a failed check-out still copies the file but skips the
                                // check-in.
                                if (File.Exists(tgtItem) && isTargetCollaborationDb)
                                {
                                    checkOut = _prjSyncer.TargetProject.CheckOutFile(tgtItem, "Misc");
                                }

                                File.Copy(srcProject + Path.DirectorySeparatorChar + syncItemField.ActualValue, targetProject + Path.DirectorySeparatorChar + syncItemField.NewValue, true);

                                if (File.Exists(tgtItem) && checkOut)
                                {
                                    _prjSyncer.TargetProject.CheckInFile(tgtItem, "Misc");
                                }
                            }
                        }
                        catch (Exception x)
                        {
                            throw new PlantSyncException(string.Format(PlantToolsResources.SyncEx_CannotCopySourceToTarget, srcItem, tgtItem), x);
                        }
                        break;
                    case SyncStatus.Add: // new item
                        try
                        {
                            // Add fields carry the path in NewValue, so the source is looked up
                            // with NewValue too. The file is written only if it is not already in
                            // the target, so a repeated run does not overwrite it.
                            if (srcFileManager.FileExists(srcProject + Path.DirectorySeparatorChar + syncItemField.NewValue))
                            {
                                if (!targetFileManager.FileExists(tgtItem))
                                {
                                    byte[] doc = srcFileManager.ReadFileBytesFromZip(srcProject + Path.DirectorySeparatorChar + syncItemField.NewValue);
                                    targetFileManager.AddFileToZip(tgtItem, doc);
                                }
                            }
                            else
                            {
                                // Creates the parent folder first because File.Copy does not
                                // create folders. An existing file is left untouched, as File.Copy
                                // here does not overwrite.
                                Directory.CreateDirectory(targetProject + Path.DirectorySeparatorChar + Path.GetDirectoryName(syncItemField.NewValue));
                                if (!File.Exists(tgtItem))
                                {
                                    File.Copy(srcProject + Path.DirectorySeparatorChar + syncItemField.NewValue, tgtItem);
                                }
                                if (File.Exists(tgtItem))
                                {
                                    // The copied file is registered in the target as a misc file
                                    // only when the source project lists it as one; server or
                                    // local registration follows the collaboration flag.
                                    if (_prjSyncer.SourceProject.ExistsInMiscProject(srcProject + Path.DirectorySeparatorChar + syncItemField.NewValue))
                                    {
                                        if (isTargetCollaborationDb)
                                        {
                                            _prjSyncer.TargetProject.AddMiscFileToServer(tgtItem);
                                        }
                                        else
                                        {
                                            _prjSyncer.TargetProject.AddMiscFileToProject(tgtItem);
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception x)
                        {
                            // Any failure stops the whole loop. The remaining fields are not
                            // applied and the collection is not rebuilt.
                            throw new PlantSyncException(string.Format(PlantToolsResources.SyncEx_CannotCopySourceToTarget, srcItem, tgtItem), x);
                        }
                        break;
                    case SyncStatus.Remove: // deleted source item
                        try
                        {
                            // Remove fields carry the path in ActualValue with an empty NewValue,
                            // so the target path is rebuilt from ActualValue.
                            tgtItem = targetProject + Path.DirectorySeparatorChar + syncItemField.ActualValue;
                            if (targetFileManager.FileExists(tgtItem))
                            {
                                targetFileManager.RemoveFileFromZip(tgtItem, true);
                            }
                            else
                            {
                                if (File.Exists(tgtItem))
                                {
                                    // Drops the misc-file registration before deleting the file
                                    // from disk; a file that exists in neither place is silently
                                    // skipped.
                                    if (isTargetCollaborationDb)
                                    {
                                        _prjSyncer.TargetProject.RemoveMiscFileFromServer(tgtItem);
                                    }
                                    else
                                    {
                                        _prjSyncer.TargetProject.RemoveMiscFileFromProject(tgtItem);
                                    }
                                    File.Delete(tgtItem);
                                }
                            }
                        }
                        catch (Exception x)
                        {
                            // This message uses the raw relative values, not full paths, and
                            // NewValue is empty for removals.
                            throw new PlantSyncException(string.Format(PlantToolsResources.SyncEx_CannotCopySourceToTarget, syncItemField.ActualValue, syncItemField.NewValue), x);
                        }
                        break;
                }
            }

            var linkConfigFolder = Path.Combine(targetProject, "ACPlantTools\\PlantLink\\LinkConfigurations");
            var configCollection = Path.Combine(linkConfigFolder, "LinkConfiguration.Collection.xml");

            // check for all link configuration in the ACPlantTools\PlantLink\LinkConfigurations folder and create the configCollection
            LinkConfigurationCollection.ProjectFolderPath = targetProject;
            LinkConfigurationCollection plantLinkConfigCollection = new LinkConfigurationCollection();
            // Clear guarantees the fresh collection starts empty, so entries from the source
            // project's collection can never carry over.
            plantLinkConfigCollection.Collection.Clear();
            if (targetFileManager.DirectoryExists(linkConfigFolder))
            {
                foreach (string filepath in targetFileManager.GetEntriesInPath(linkConfigFolder, "*.lcf", SearchOption.AllDirectories))
                {
                    plantLinkConfigCollection.Add(filepath);
                }
            }
            // The collection is written through the target manager, replacing the existing file
            // that PreSyncInternal passed to AddFileToBackup.
            targetFileManager.WriteXmlToZip(configCollection, plantLinkConfigCollection);
        }
    }
}
