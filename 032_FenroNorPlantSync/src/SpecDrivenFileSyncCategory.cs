/*
 * Works out and then applies the differences between a source and a target plant project's
 * spec-driven folder and their ACP relationship types. PreSyncInternal reads the source collection
 * XML to find the configuration and data source files, lists the target files, and records New,
 * Modified or Deleted fields on one SyncItem according to the option flags, queuing target files
 * for backup. SynchronizeInternal must run after it: it walks the fields of _items[0] and copies,
 * adds or deletes each file, either inside a zip or on disk. For collaboration projects it checks
 * files out and in, or registers them with the server. It then rebuilds the target collection XML
 * and applies the queued relationship type changes last. Both phases set the static
 * ProjectFolderPath of the link collection, so that value reflects whichever phase ran most
 * recently.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenroNor.AcPlant.ACP;
using FenroNor.ElriTor.ACP;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using Autodesk.ProcessPower.PlantInstance;
using log4net;

namespace FenroNor.PlantSync
{
    /// <summary>
    /// Relies on the inherited _prjSyncer, _syncInfo, _items and AddFileToBackup; PreSyncInternal
    /// fills _items and SynchronizeInternal consumes them.
    /// </summary>
    internal class SpecDrivenFileSyncCategory : SyncCategory
    {
        /// <summary>
        /// Relative paths held in fields are relative to the project root and start with this
        /// folder, e.g. "ACPlantTools\PlantSpecDriven\PaletteSettings.xml".
        /// </summary>
        public const string SpecDrivenRelativeFolder = @"ACPlantTools\PlantSpecDriven";
        private static ILog Log => LogHelper.Log();
        internal SpecDrivenFileSyncCategory(ProjectSynchronizer syncMng, SpecDrivenOptionsSyncInfo syncInfo)
            : base(syncMng, syncInfo)
        {
        }
        /// <summary>
        /// Also used as the SyncItem title and as the label of every file field created below.
        /// </summary>
        public override string DisplayName => PlantToolsResources.SpecDrivenFileText;
        /// <summary>
        /// Flat category: every change, file or relationship type, lands in the single SyncItem
        /// added by PreSyncInternal.
        /// </summary>
        public override bool IsHierarchical => false;
        /// <summary>
        /// Example: projectPath "C:\P" gives "C:\P\ACPlantTools\PlantSpecDriven".
        /// </summary>
        public static string GetSpecDrivenDirectory(string projectPath)
        {
            return Path.Combine(projectPath, SpecDrivenRelativeFolder);
        }
        /// <summary>
        /// Only builds the pending change list and queues backups; no file or relationship type is
        /// written in this phase.
        /// </summary>
        protected override void PreSyncInternal()
        {
            // With any other options type no SyncItem is added, so _items stays empty for this
            // category.
            if (!(_syncInfo is SpecDrivenOptionsSyncInfo syncInfo))
            {
                return;
            }

            string srcPrjPath = _prjSyncer.GetSourceProjectPath();
            string trgPrjPath = _prjSyncer.GetTargetProjectPath();
            // All existence and content checks below go through these managers, which can answer
            // for zip entries as well as plain paths.
            var srcZip = new PTZipFileManager(srcPrjPath);
            var trgZip = new PTZipFileManager(trgPrjPath);
            string srcSpecDrivenPath = Path.Combine(srcPrjPath, SpecDrivenRelativeFolder);
            // Absolute path, unlike the two settings paths below, which are relative to the
            // project root so they can be compared with trgRelFiles.
            string srcCollectionPath = Path.Combine(srcSpecDrivenPath, "SpecDrivenLinkConfiguration.Collection.xml");
            List<string> paths = new List<string>();
            List<string> dataPaths = new List<string>();
            string srcPaletteSettingsPath = Path.Combine(SpecDrivenRelativeFolder, "PaletteSettings.xml");
            string srcSdSettingsPath = Path.Combine(SpecDrivenRelativeFolder, "PlantSpecDriven.xml");

            // Read source collection if exists
            if (srcZip.FileExists(srcCollectionPath))
            {
                // The collection loads from this static folder, so it must point at the source
                // project before Instance.Load is called.
                FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfigurationCollection.ProjectFolderPath = srcPrjPath;
                var srcCol = FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfigurationCollection.Instance.Load();
                foreach (string rel in srcCol.Collection)
                {
                    // rel is relative to the spec-driven folder; the Substring strips the project
                    // root plus one separator. Example: root "C:\Src", rel "Pipe\A.sdc" gives
                    // "ACPlantTools\PlantSpecDriven\Pipe\A.sdc". This requires srcPrjPath to have
                    // no trailing separator.
                    string abs = Path.Combine(srcSpecDrivenPath, rel);
                    paths.Add(abs.Substring(srcPrjPath.Length + 1));
                    // Loading each config fills LoadedSpecDrivenLinkConfigurationCollection, which
                    // the next loop reads for data source file names.
                    srcCol.LoadConfig(abs, false);
                }
                foreach (FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig.SpecDrivenLinkConfiguration linkConfig in srcCol.LoadedSpecDrivenLinkConfigurationCollection.Values)
                {
                    string dataPath = linkConfig.DataSourceSettings.DataSourceFileNameInternal;
                    if (!string.IsNullOrEmpty(dataPath))
                    {
                        // The stored name is under the currently open project's folder; swapping
                        // that prefix for the source root makes it relative. Example: current
                        // "C:\Cur", name "C:\Cur\Data\x.xlsx", source "C:\Src" gives
                        // "Data\x.xlsx".
                        dataPath = dataPath.Replace(PlantApplication.CurrentProject.ProjectFolderPath, srcPrjPath);
                        dataPaths.Add(dataPath.Substring(srcPrjPath.Length + 1));
                    }
                }
            }

            // Read target existing files
            List<string> trgRelFiles = new List<string>();
            // Target files are listed recursively and made relative to the target root; if the
            // folder is missing the list stays empty and every source configuration counts as new.
            string trgSpecPath = Path.Combine(trgPrjPath, SpecDrivenRelativeFolder);
            if (trgZip.DirectoryExists(trgSpecPath))
            {
                foreach (string f in trgZip.GetEntriesInPath(trgSpecPath, "*.*", SearchOption.AllDirectories))
                {
                    trgRelFiles.Add(f.Substring(trgPrjPath.Length + 1));
                }
            }

            // SynchronizeInternal reads this item as _items[0].
            var fileItems = new SyncItem(PlantToolsResources.SpecDrivenFileText);
            _items.Add(fileItems);

            // Add/overwrite configurations
            if (syncInfo.AddConfigurationFiles || syncInfo.OverwriteConfigurationFiles)
            {
                foreach (string rel in paths)
                {
                    // List.Contains is case-sensitive here. A file is New only when missing and
                    // adding is enabled; the else branch handles existing files, so one path never
                    // yields both New and Modified.
                    if (syncInfo.AddConfigurationFiles && !trgRelFiles.Contains(rel))
                    {
                        // Field values are (actual, new): New leaves the actual side empty,
                        // Modified repeats rel on both sides, Deleted leaves the new side empty,
                        // and SynchronizeInternal picks paths accordingly.
                        fileItems.AddField(PlantToolsResources.SpecDrivenFileSettingsText, "", rel, SyncStatus.New);
                    }
                    else if (syncInfo.OverwriteConfigurationFiles && trgRelFiles.Contains(rel))
                    {
                        string srcFile = Path.Combine(srcPrjPath, rel);
                        string trgFile = Path.Combine(trgPrjPath, rel);
                        // Identical files produce no field, so only real changes are shown and
                        // backed up.
                        if (!FilesHaveSameContent(srcZip, srcFile, trgZip, trgFile))
                        {
                            fileItems.AddField(PlantToolsResources.SpecDrivenFileSettingsText, rel, rel, SyncStatus.Modified);
                            // The target copy is queued for backup before SynchronizeInternal
                            // overwrites it.
                            AddFileToBackup(rel);
                        }
                    }
                }
            }

            // Add data source files
            if (syncInfo.AddConfigurationFiles)
            {
                foreach (string rel in dataPaths)
                {
                    string trgFile = Path.Combine(trgPrjPath, rel);
                    // Data source files may live outside a zip, so existence is checked in the zip
                    // or on disk depending on the path.
                    bool trgExists = trgZip.IsPathInZip(trgFile) ? trgZip.FileExists(trgFile) : File.Exists(trgFile);
                    if (!trgExists)
                    {
                        fileItems.AddField(PlantToolsResources.SpecDrivenFileSettingsText, "", rel, SyncStatus.New);
                    }
                }
            }

            // Only target data files that already exist and differ become Modified; missing ones
            // are added only by the AddConfigurationFiles block above.
            if (syncInfo.OverwriteDataSourceFile)
            {
                foreach (string rel in dataPaths)
                {
                    string srcFile = Path.Combine(srcPrjPath, rel);
                    string trgFile = Path.Combine(trgPrjPath, rel);
                    bool srcInZip = srcZip.IsPathInZip(srcFile);
                    bool trgExists = srcInZip ? trgZip.FileExists(trgFile) : File.Exists(trgFile);
                    // The source location decides which comparison overload is used for both
                    // sides.
                    bool contentEqual = srcInZip ? FilesHaveSameContent(srcZip, srcFile, trgZip, trgFile) : FilesHaveSameContent(srcFile, trgFile);
                    if (trgExists && !contentEqual)
                    {
                        fileItems.AddField(PlantToolsResources.SpecDrivenFileSettingsText, rel, rel, SyncStatus.Modified);
                        AddFileToBackup(rel);
                    }
                }
            }

            // Settings sync: add/overwrite palette and settings files
            if (syncInfo.SynchronizeSettings)
            {
                // Both settings files are compared by the same rule: skipped when absent in the
                // source, New when missing in the target, Modified when content differs.
                string[] settingRels = new string[] { srcPaletteSettingsPath, srcSdSettingsPath };
                foreach (string rel in settingRels)
                {
                    string srcFile = Path.Combine(srcPrjPath, rel);
                    if (!srcZip.FileExists(srcFile))
                    {
                        continue;
                    }
                    if (!trgRelFiles.Contains(rel))
                    {
                        fileItems.AddField(PlantToolsResources.SpecDrivenFileSettingsText, "", rel, SyncStatus.New);
                    }
                    else
                    {
                        string trgFile = Path.Combine(trgPrjPath, rel);
                        if (!FilesHaveSameContent(srcZip, srcFile, trgZip, trgFile))
                        {
                            fileItems.AddField(PlantToolsResources.SpecDrivenFileSettingsText, rel, rel, SyncStatus.Modified);
                            AddFileToBackup(rel);
                        }
                    }
                }
            }

            // Remove extra configuration XMLs
            if (syncInfo.RemoveConfigurationFiles)
            {
                // Target files are Deleted when no source configuration, data source or settings
                // file names them; the collection XML is skipped because SynchronizeInternal
                // rewrites it, and ".bak" files are kept. Example:
                // "ACPlantTools\PlantSpecDriven\Old.sdc" absent from paths becomes Deleted and is
                // backed up.
                string collRel = Path.Combine(SpecDrivenRelativeFolder, "SpecDrivenLinkConfiguration.Collection.xml");
                foreach (string rel in trgRelFiles)
                {
                    if (rel == collRel || rel.EndsWith(".bak", System.StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    // The path lists are matched case-sensitively, the two settings files
                    // case-insensitively.
                    if (!paths.Contains(rel) && !dataPaths.Contains(rel) && !string.Equals(rel, srcPaletteSettingsPath, System.StringComparison.OrdinalIgnoreCase) && !string.Equals(rel, srcSdSettingsPath, System.StringComparison.OrdinalIgnoreCase))
                    {
                        fileItems.AddField(PlantToolsResources.SpecDrivenFileSettingsText, rel, "", SyncStatus.Deleted);
                        AddFileToBackup(rel);
                    }
                }
            }

            // Add or remove relationship types
            if (syncInfo.AddRelationshipTypes || syncInfo.RemoveRelationshipTypes)
            {
                // Either result may be null; the helpers check for null before using it.
                ACPRelationshipTypes srcRelationshipTypes = _prjSyncer.SourceProject.GetACPRelationshipTypesFromFile();
                ACPRelationshipTypes trgRelationshipTypes = _prjSyncer.TargetProject.GetACPRelationshipTypesFromFile();

                if (syncInfo.AddRelationshipTypes)
                {
                    // The suffix forms the field name "ACPRelationshipTypes (XML)", which
                    // SynchronizeInternal matches exactly to keep these fields out of file
                    // copying.
                    ProcessAddRelationshipTypes(srcRelationshipTypes, trgRelationshipTypes, "(XML)", fileItems);
                }

                if (syncInfo.RemoveRelationshipTypes)
                {
                    ProcessRemoveRelationshipTypes(srcRelationshipTypes, trgRelationshipTypes, "(XML)", fileItems);
                }
            }

            //Add collection file for backup
            string srcCollectionRel = Path.Combine(SpecDrivenRelativeFolder, "SpecDrivenLinkConfiguration.Collection.xml");
            // The target collection is always rewritten during synchronization, so an existing one
            // is queued for backup whatever the options.
            string trgCollectionPath = Path.Combine(trgPrjPath, srcCollectionRel);
            if (trgZip.FileExists(trgCollectionPath))
            {
                AddFileToBackup(srcCollectionRel);
            }
        }
        /// <summary>
        /// Applies the fields recorded by PreSyncInternal; a failure on one field throws and stops
        /// the loop, so later fields, the collection rebuild and relationship type changes are not
        /// reached.
        /// </summary>
        protected override void SynchronizeInternal()
        {
            string srcPrjPath = _prjSyncer.GetSourceProjectPath();
            string trgPrjPath = _prjSyncer.GetTargetProjectPath();
            // Chooses between check-out/server registration and plain project registration in
            // every branch below.
            var isTargetProjectCollaborationProject = _prjSyncer.TargetProject.IsCollaborationProject();
            var srcZip = new PTZipFileManager(srcPrjPath);
            var trgZip = new PTZipFileManager(trgPrjPath);

            // Collect ACPRelationshipTypes changes to apply after the file operations
            List<ACPRelationshipType> acpRelTypesToAdd = new List<ACPRelationshipType>();
            List<ACPRelationshipType> acpRelTypesToRemove = new List<ACPRelationshipType>();

            // Perform sync operations
            foreach (var fieldItem in _items[0].Fields)
            {
                // Fields with DisabledFromPresnc set are skipped entirely, with no file or
                // relationship change.
                if (fieldItem.DisabledFromPresnc)
                {
                    continue;
                }

                // Handle ACPRelationshipTypes operations (store for later processing)
                if (fieldItem.Name == "ACPRelationshipTypes (XML)")
                {
                    // The Tag carries the ACPRelationshipType set by the Process helpers; only New
                    // and Deleted occur for these fields.
                    if (fieldItem.Tag is ACPRelationshipType relType)
                    {
                        if (fieldItem.Status == SyncStatus.New)
                        {
                            acpRelTypesToAdd.Add(relType);
                        }
                        else if (fieldItem.Status == SyncStatus.Deleted)
                        {
                            acpRelTypesToRemove.Add(relType);
                        }
                    }
                    continue;
                }

                // Both values are tested because New fields have an empty ActualValue and Deleted
                // fields an empty NewValue.
                bool isPipeSpec = IsPipeSpecFile(fieldItem.ActualValue) || IsPipeSpecFile(fieldItem.NewValue);
                // Correct for Modified, where both values are the same rel; New and Deleted
                // recompute the paths they need.
                string srcFile = Path.Combine(srcPrjPath, fieldItem.ActualValue);
                string trgFile = Path.Combine(trgPrjPath, fieldItem.NewValue);
                switch (fieldItem.Status)
                {
                    case SyncStatus.Modified:
                        try
                        {
                            // Zip entries are overwritten in place with the source bytes; no
                            // check-out applies.
                            if (trgZip.IsPathInZip(trgFile))
                            {
                                byte[] srcBytes = srcZip.ReadFileBytesFromZip(srcFile);
                                trgZip.AddFileToZip(trgFile, srcBytes);
                            }
                            else if (isPipeSpec)
                            {
                                // A spec is handled as its .pspx package, which is checked out
                                // only in a collaboration project and only if it already exists.
                                string trgSpecPackagePath = GetPipeSpecPackagePath(trgFile);
                                bool pnpChecked = false;
                                if (isTargetProjectCollaborationProject && File.Exists(trgSpecPackagePath))
                                {
                                    pnpChecked = _prjSyncer.TargetProject.CheckOutFile(trgSpecPackagePath, "Piping");
                                }
                                

                                // The read-only flag is cleared only when the file may be written;
                                // otherwise a read-only target makes File.Copy throw and the catch
                                // below reports it.
                                bool allowWritableFiles = pnpChecked || !isTargetProjectCollaborationProject;
                                // Copy uncompiled files
                                foreach (var ext in new[] { "pspx", "pspc" })
                                {
                                    var srcSpecPath = Path.ChangeExtension(srcFile, ext);
                                    var trgSpecPath = Path.ChangeExtension(trgFile, ext);
                                    if (File.Exists(srcSpecPath))
                                    {
                                        if (allowWritableFiles)
                                        {
                                            ClearReadOnly(trgSpecPath);
                                        }
                                        File.Copy(srcSpecPath, trgSpecPath, true);
                                    }
                                }
                                
                                // Check-in the spec file after copy
                                if (pnpChecked && File.Exists(trgSpecPackagePath))
                                {
                                    _prjSyncer.TargetProject.CheckInFile(trgSpecPackagePath, "Piping");
                                }
                            }
                            else
                            {
                                // Plain file — use the normal checkout/push path
                                bool trgChecked = false;
                                if (File.Exists(trgFile) & isTargetProjectCollaborationProject)
                                {
                                    // Returns false when not checked out, which leaves the
                                    // read-only flag as it is below.
                                    trgChecked = _prjSyncer.TargetProject.CheckOutFile(trgFile, "Misc");
                                }

                                // As for spec files: the read-only flag is cleared when the file may be written.
                                if (trgChecked || !isTargetProjectCollaborationProject)
                                {
                                    ClearReadOnly(trgFile);
                                }
                                File.Copy(srcFile, trgFile, true);

                                if (File.Exists(trgFile) & trgChecked)
                                {
                                    _prjSyncer.TargetProject.CheckInFile(trgFile, "Misc");
                                }
                            }
                        }
                        catch (System.Exception ex)
                        {
                            // Wraps any failure with both absolute paths.
                            throw new PlantSyncException(string.Format(PlantToolsResources.SyncEx_CannotCopySourceToTarget, srcFile, trgFile), ex);
                        }
                        break;

                    case SyncStatus.New:
                        // New fields have an empty ActualValue, so both sides are built from
                        // NewValue.
                        srcFile = Path.Combine(srcPrjPath, fieldItem.NewValue);
                        trgFile = Path.Combine(trgPrjPath, fieldItem.NewValue);

                        try
                        {
                            if (trgZip.IsPathInZip(trgFile))
                            {
                                // An existing entry is left as is, so New never overwrites.
                                if (!trgZip.FileExists(trgFile))
                                {
                                    byte[] data = srcZip.ReadFileBytesFromZip(srcFile);
                                    trgZip.AddFileToZip(trgFile, data);
                                }
                            }
                            else
                            {
                                string dir = Path.GetDirectoryName(trgFile);
                                // Creates any missing parent folders; GetDirectoryName returns
                                // null for a root path.
                                if (dir != null) Directory.CreateDirectory(dir);

                                if (isPipeSpec)
                                {
                                    string trgSpecPackagePath = GetPipeSpecPackagePath(trgFile);
                                    // Copy uncompiled files first
                                    foreach (var ext in new[] { "pspx", "pspc" })
                                    {
                                        var srcSpecPath = Path.ChangeExtension(srcFile, ext);
                                        var trgSpecPath = Path.ChangeExtension(trgFile, ext);
                                        // Files already in the target are kept, unlike the
                                        // Modified branch, which overwrites.
                                        if (File.Exists(srcSpecPath) && !File.Exists(trgSpecPath))
                                        {
                                            File.Copy(srcSpecPath, trgSpecPath);
                                        }
                                    }

                                    // Then register in the project
                                    if (File.Exists(trgSpecPackagePath))
                                    {
                                        _prjSyncer.TargetProject.AddPnPSpecFileToProject(trgSpecPackagePath);
                                        if (isTargetProjectCollaborationProject)
                                        {
                                            // Collaboration projects register the spec both
                                            // locally and on the server.
                                            _prjSyncer.TargetProject.AddPnPSpecFileToServer(trgSpecPackagePath);
                                        }
                                    }
                                }
                                else
                                {
                                    if (!File.Exists(trgFile))
                                    {
                                        File.Copy(srcFile, trgFile);
                                    }

                                    // Register the file in the misc project if it is known there
                                    if (File.Exists(trgFile) && _prjSyncer.SourceProject.ExistsInMiscProject(srcFile))
                                    {
                                        if (isTargetProjectCollaborationProject)
                                        {
                                            _prjSyncer.TargetProject.AddMiscFileToServer(trgFile);
                                        }
                                        else
                                        {
                                            _prjSyncer.TargetProject.AddMiscFileToProject(trgFile);
                                        }
                                    }
                                }
                            }
                        }
                        catch (System.Exception ex)
                        {
                            throw new PlantSyncException(string.Format(PlantToolsResources.SyncEx_CannotCopySourceToTarget, srcFile, trgFile), ex);
                        }

                        break;

                    case SyncStatus.Deleted:
                        try
                        {
                            // Deleted fields carry the target path in ActualValue only.
                            trgFile = Path.Combine(trgPrjPath, fieldItem.ActualValue);
                            if (trgZip.IsPathInZip(trgFile))
                            {
                                if (trgZip.FileExists(trgFile))
                                {
                                    trgZip.RemoveFileFromZip(trgFile, true);
                                }
                            }
                            else
                            {
                                if (isPipeSpec)
                                {
                                    // Remove from project and delete compiled + uncompiled files
                                    string trgSpecPackagePath = GetPipeSpecPackagePath(trgFile);
                                    if (isTargetProjectCollaborationProject)
                                    {
                                        _prjSyncer.TargetProject.RemovePnPSpecFileFromServer(trgSpecPackagePath);
                                    }
                                    else
                                    {
                                        _prjSyncer.TargetProject.RemovePnPSpecFileFromProject(trgSpecPackagePath);
                                    }
                                    foreach (var specPath in GetPipeSpecFilePaths(trgFile))
                                    {
                                        if (File.Exists(specPath))
                                        {
                                            File.Delete(specPath);
                                        }
                                    }
                                }
                                else
                                {
                                    // Unregister the file from the misc project
                                    if (isTargetProjectCollaborationProject)
                                    {
                                        _prjSyncer.TargetProject.RemoveMiscFileFromServer(trgFile);
                                    }
                                    else
                                    {
                                        _prjSyncer.TargetProject.RemoveMiscFileFromProject(trgFile);
                                    }

                                    if (File.Exists(trgFile))
                                    {
                                        File.Delete(trgFile);
                                    }
                                }
                            }
                        }
                        catch (System.Exception ex)
                        {
                            // Reports only the relative name of the file that failed.
                            throw new PlantSyncException(string.Format(PlantToolsResources.Msg_FileCannotBeDeleted, fieldItem.ActualValue), ex);
                        }
                        break;
                }
            }

            // Regenerate target collection
            string trgSpecDrivenPath = Path.Combine(trgPrjPath, SpecDrivenRelativeFolder);
            // The collection is rebuilt from the .sdc files now present, so it reflects the adds
            // and deletes above. Example: if Old.sdc was deleted and A.sdc added, only A.sdc and
            // the other remaining files are listed.
            string trgCollectionPath2 = Path.Combine(trgSpecDrivenPath, "SpecDrivenLinkConfiguration.Collection.xml");
            // Points the collection at the target before the new instance is built.
            FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfigurationCollection.ProjectFolderPath = trgPrjPath;
            var trgCol = new FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfigurationCollection();
            // Starts from an empty list so only the scanned files appear.
            trgCol.Collection.Clear();
            if (trgZip.DirectoryExists(trgSpecDrivenPath))
            {
                foreach (string cfg in trgZip.GetEntriesInPath(trgSpecDrivenPath, "*.sdc", SearchOption.AllDirectories))
                {
                    trgCol.Add(cfg, false);
                }
            }
            // Written even when the folder is absent, which leaves an empty collection.
            trgZip.WriteXmlToZip(trgCollectionPath2, trgCol);

            // Handle ACPRelationshipTypes updates (modify then save)
            HandleACPRelationshipTypesFileSync(acpRelTypesToAdd, acpRelTypesToRemove);
        }

        /// <summary>
        /// Handle ACPRelationshipTypes file synchronization for SpecDriven projects.
        /// These updates are applied after the SpecDriven configuration and settings files have been synchronized.
        /// </summary>
        private void HandleACPRelationshipTypesFileSync(List<ACPRelationshipType> toAdd, List<ACPRelationshipType> toRemove)
        {
            // Nothing queued means no read and no save.
            if ((toAdd == null || toAdd.Count == 0) && (toRemove == null || toRemove.Count == 0))
            {
                return;
            }

            // Reloaded here rather than reusing the instance read in PreSyncInternal; a null
            // result abandons the changes without saving.
            ACPRelationshipTypes targetRelationshipTypes = _prjSyncer.TargetProject.GetACPRelationshipTypesFromFile();
            if (targetRelationshipTypes == null)
            {
                return;
            }

            // Apply changes to in-memory collection
            foreach (ACPRelationshipType relType in toAdd)
            {
                // Add does not check for duplicates; PreSyncInternal only queued types missing
                // from the target when it ran.
                targetRelationshipTypes.RelationshipTypes.Add(relType);
            }

            foreach (ACPRelationshipType removeType in toRemove)
            {
                // Matches by Owner and Owned case-insensitively and removes every match, not only
                // the queued instance. Example: removing Owner "Pipe", Owned "Valve" also removes
                // "pipe"/"VALVE".
                targetRelationshipTypes.RelationshipTypes.RemoveAll(rt => 
                    string.Equals(rt.Owner, removeType.Owner, System.StringComparison.OrdinalIgnoreCase) &&
                    string.Equals(rt.Owned, removeType.Owned, System.StringComparison.OrdinalIgnoreCase));
            }

            // Save the updated relationship types to the target project
            _prjSyncer.TargetProject.SaveACPRelationshipTypesToFile(targetRelationshipTypes);
        }

        /// <summary>
        /// Case-insensitive extension test; empty values such as a New field's ActualValue give
        /// false.
        /// </summary>
        private static bool IsPipeSpecFile(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }
            return path.EndsWith(".pspc", System.StringComparison.OrdinalIgnoreCase) ||
                   path.EndsWith(".pspx", System.StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Example: "Specs\CS150.pspc" gives "Specs\CS150.pspx".
        /// </summary>
        private static string GetPipeSpecPackagePath(string specFilePath)
        {
            return Path.ChangeExtension(specFilePath, "pspx");
        }

        /// <summary>
        /// Yields the package path then the .pspc path, lazily.
        /// </summary>
        private static IEnumerable<string> GetPipeSpecFilePaths(string specFilePath)
        {
            yield return Path.ChangeExtension(specFilePath, "pspx");
            yield return Path.ChangeExtension(specFilePath, "pspc");
        }

        /// <summary>
        /// Remove read-only attribute from a file so it can be overwritten.
        /// P&ID pspx/pspc files as well as SpecDriven settings files  can be marked read-only, which causes File.Copy to throw.
        /// </summary>
        private static void ClearReadOnly(string path)
        {
            // A missing file is a no-op, so File.Copy then creates it; other attributes are kept.
            if (!string.IsNullOrEmpty(path) && File.Exists(path))
            {
                var attrs = File.GetAttributes(path);
                if ((attrs & FileAttributes.ReadOnly) != 0)
                {
                    File.SetAttributes(path, attrs & ~FileAttributes.ReadOnly);
                }
            }
        }

        /// <summary>
        /// Null source types add nothing; null target types make every source type New, because the
        /// null-conditional chain gives null and "== true" fails.
        /// </summary>
        private static void ProcessAddRelationshipTypes(ACPRelationshipTypes srcRelationshipTypes, ACPRelationshipTypes tgtRelationshipTypes, string suffix, SyncItem item)
        {
            if (srcRelationshipTypes?.RelationshipTypes == null)
            {
                return;
            }

            // Only add missing relationship types from source to target
            foreach (ACPRelationshipType srcRelType in srcRelationshipTypes.RelationshipTypes)
            {
                // Display text only; the later add uses the source instance stored as the field's
                // Tag.
                string relationshipInfo = $"{PlantToolsResources.Owner}={srcRelType.Owner}, {PlantToolsResources.Owned}={srcRelType.Owned}";
                bool existsInTarget = tgtRelationshipTypes?.RelationshipTypes?.Any(tgtRelType =>
                    string.Equals(tgtRelType.Owner, srcRelType.Owner, System.StringComparison.OrdinalIgnoreCase) &&
                    string.Equals(tgtRelType.Owned, srcRelType.Owned, System.StringComparison.OrdinalIgnoreCase)) == true;

                if (!existsInTarget)
                {
                    // Add missing relationship type to target
                    item.AddField($"ACPRelationshipTypes {suffix}", "", relationshipInfo, SyncStatus.New, srcRelType);
                }
            }
        }

        /// <summary>
        /// Null target types remove nothing; null source types mark every target type Deleted.
        /// </summary>
        private static void ProcessRemoveRelationshipTypes(ACPRelationshipTypes srcRelationshipTypes, ACPRelationshipTypes tgtRelationshipTypes, string suffix, SyncItem item)
        {
            if (tgtRelationshipTypes?.RelationshipTypes == null)
            {
                return;
            }

            // Remove relationship types that exist in target but NOT in source
            foreach (ACPRelationshipType tgtRelType in tgtRelationshipTypes.RelationshipTypes)
            {
                string relationshipInfo = $"{PlantToolsResources.Owner}={tgtRelType.Owner}, {PlantToolsResources.Owned}={tgtRelType.Owned}";
                bool existsInSource = srcRelationshipTypes?.RelationshipTypes?.Any(srcRelType =>
                    string.Equals(srcRelType.Owner, tgtRelType.Owner, System.StringComparison.OrdinalIgnoreCase) &&
                    string.Equals(srcRelType.Owned, tgtRelType.Owned, System.StringComparison.OrdinalIgnoreCase)) == true;

                if (!existsInSource)
                {
                    // Remove extra relationship type from target
                    // Note: Store the target relationship type reference for removal operation
                    item.AddField($"ACPRelationshipTypes {suffix}", relationshipInfo, "", SyncStatus.Deleted, tgtRelType);
                }
            }
        }
    }
}
