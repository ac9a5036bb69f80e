/*
 * Synchronizes isometric configuration from a source plant project's Isometric folder to the
 * target's. PreSyncInternal compares the two folders and records each difference it is asked to
 * look for as a field on one SyncItem. These differences are style subfolders to add, overwrite or
 * remove, plus five named files at the folder root that differ from or are missing in the target.
 * SynchronizeInternal later reads the fields of that first item and acts on each enabled one,
 * copying or deleting whole style folders or overwriting single files. PreSyncInternal must
 * therefore run first, and files named in ExcludeFiles are left out of both comparison and
 * copying.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantSync
{
    internal class ISOSyncCategory : SyncCategory
    {
        /// <summary>
        /// A subfolder of Isometric counts as an iso style only if it holds this file directly; see
        /// GetIsoTypes.
        /// </summary>
        private const string IsoConfigFile = "IsoConfig.xml";
        /// <summary>
        /// The five files below sit directly in the Isometric folder. Each one is compared and
        /// copied as a whole, with one option per file.
        /// </summary>
        private const string BoltSizeMappingsFile = "BoltSizeMappings.xml";
        private const string IsoSkeyAcadBlockMapFile = "IsoSkeyAcadBlockMap.xml";
        private const string PropertyTranslationMappingFile = "PropertyTranslationMapping.xml";
        private const string IsoSymbolStylesFile = "IsoSymbolStyles.dwg";
        private const string Plant3dIsoSymbolsFile = "Plant3dIsoSymbols.dwg";

        /// <summary>
        /// File names matched case-insensitively at any depth of a style folder. Such files are
        /// neither compared, copied nor deleted during an overwrite, so the target keeps its own
        /// copies.
        /// </summary>
        private static readonly string[] ExcludeFiles =
        {
            "IsoCreationLog.txt", "PipelinesSettings.xml"
        };

        private static log4net.ILog Log => PlantToolLogger.LogHelper.Log();

        internal ISOSyncCategory(ProjectSynchronizer syncMng, ISOSyncInfo syncInfo)
            : base(syncMng, syncInfo) { }

        #region ISyncCategory Members

        public override string DisplayName =>
            PlantToolsResources.PlantDataManagerSettings;

        public override bool IsHierarchical => false;

        protected override void PreSyncInternal()
        {
            // Without ISO options there is nothing to compare, and no item is added.
            if (_syncInfo is not ISOSyncInfo infoISO)
                return;

            PlantProject sourcePrj = _prjSyncer.SourceProject.PlantProject;
            PlantProject targetPrj = _prjSyncer.TargetProject.PlantProject;

            string[] srcIsoTypes = GetIsoTypes(sourcePrj);
            string[] tgtIsoTypes = GetIsoTypes(targetPrj);

            string srcIsoPath = GetIsoPath(sourcePrj);
            string tgtIsoPath = GetIsoPath(targetPrj);

            // The item is added before any check, so the category holds this one item even when no
            // field is recorded; SynchronizeInternal reads its fields through _items[0].
            SyncItem item = new(PlantToolsResources.PlantDataManagerSettings);
            _items.Add(item);

            if (infoISO.AddIsoStyle)
            {
                // Example: source styles Check and Final, target style final. Check is recorded as
                // New, while Final matches final because the comparison ignores case, so it is
                // left to the overwrite pass below.
                foreach (string isoType in srcIsoTypes)
                {
                    if (!tgtIsoTypes.Contains(isoType, StringComparer.OrdinalIgnoreCase))
                        // ISO style added
                        item.AddField(
                            PlantToolsResources.ISOSyncOptions_AddIsoStyleChkBox,
                            "",
                            isoType,
                            SyncStatus.New);

                    // srcIsoType == tgtIsoType => ISO style ignored here ...

                }
            }

            if (infoISO.OverwriteIsoStyle)
            {
                foreach (string isoType in srcIsoTypes)
                {
                    // A style present on both sides is recorded as Modified only when some source
                    // file is missing or differs in the target. Its name is stored as both the old
                    // and the new value.
                    if (tgtIsoTypes.Contains(isoType, StringComparer.OrdinalIgnoreCase))
                    {
                        string srcDir = Path.Combine(srcIsoPath, isoType);
                        string tgtDir = Path.Combine(tgtIsoPath, isoType);
                        if (AreDirectoriesDifferent(srcDir, tgtDir))
                        {
                            item.AddField(
                                PlantToolsResources.ISOSyncOptions_OverwriteIsoStyleChkBox,
                                isoType,
                                isoType,
                                SyncStatus.Modified);
                        }
                        // srcIsoType == tgtIsoType => ISO style ignored here ...
                    }
                }
            }

            if (infoISO.RemoveIsoStyle)
            {
                // Runs over the target's styles, so a style that exists only in the target is
                // recorded as Deleted, with its name as the old value and an empty new value.
                foreach (string isoType in tgtIsoTypes)
                {
                    if (!srcIsoTypes.Contains(isoType, StringComparer.OrdinalIgnoreCase))
                        // ISO style removed
                        item.AddField(
                            PlantToolsResources.ISOSyncOptions_RemoveIsoStyleChkBox,
                            isoType,
                            "",
                            SyncStatus.Deleted);
                }
            }

            // The style passes above need no such guard: GetIsoTypes returns an empty array for a
            // missing folder, so those loops add nothing when either path is null. The file checks
            // below combine paths directly and stop here instead.
            if (string.IsNullOrEmpty(srcIsoPath) || string.IsNullOrEmpty(tgtIsoPath))
                return;

            if (infoISO.OverwriteBoltSizeMappings)
            {
                string srcFilePath = Path.Combine(srcIsoPath, BoltSizeMappingsFile);
                string tgtFilePath = Path.Combine(tgtIsoPath, BoltSizeMappingsFile);

                // A field is recorded when the source file exists and the target copy is either
                // absent or different in content. When the source lacks the file, nothing is
                // recorded and the target keeps its own.
                if (File.Exists(srcFilePath) && (!SyncCategoryBase.FilesHaveSameContent(srcFilePath, tgtFilePath) || !File.Exists(tgtFilePath)))
                {
                    // Shown values are relative to each project folder, e.g.
                    // Isometric\BoltSizeMappings.xml, and the target path is passed first as the
                    // current value.
                    string srcRelativePath = GetRelativePath(srcFilePath, sourcePrj.ProjectFolderPath);
                    string tgtRelativePath = GetRelativePath(tgtFilePath, targetPrj.ProjectFolderPath);

                    item.AddField(
                        PlantToolsResources.ISOSyncOptions_OverwriteBoltSizeMappingsChkBox,
                        tgtRelativePath,
                        srcRelativePath,
                        SyncStatus.Modified);
                }
            }

            if (infoISO.OverwriteIsoSkeyAcadBlockMap)
            {
                // Any and all code changes for OverwriteIsoSkeyAcadBlockMap should apply also for the concurrent options below. 
                string srcFilePath = Path.Combine(srcIsoPath, IsoSkeyAcadBlockMapFile);
                string tgtFilePath = Path.Combine(tgtIsoPath, IsoSkeyAcadBlockMapFile);

                // Same test as for the bolt size mappings: recorded only when the source file
                // exists and the target's is missing or different.
                if (File.Exists(srcFilePath) && (!SyncCategoryBase.FilesHaveSameContent(srcFilePath, tgtFilePath) || !File.Exists(tgtFilePath)))
                {
                    string srcRelativePath = GetRelativePath(srcFilePath, sourcePrj.ProjectFolderPath);
                    string tgtRelativePath = GetRelativePath(tgtFilePath, targetPrj.ProjectFolderPath);

                    item.AddField(
                        PlantToolsResources.ISOSyncOptions_OverwriteIsoSkeyAcadBlockMapChkBox,
                        tgtRelativePath,
                        srcRelativePath,
                        SyncStatus.Modified);
                }
            }

            if (infoISO.OverwritePropertyTranslationMapping)
            {
                // Any changes below should apply also for the concurrent options both above & below. 
                string srcFilePath = Path.Combine(srcIsoPath, PropertyTranslationMappingFile);
                string tgtFilePath = Path.Combine(tgtIsoPath, PropertyTranslationMappingFile);

                if (File.Exists(srcFilePath) && (!SyncCategoryBase.FilesHaveSameContent(srcFilePath, tgtFilePath) || !File.Exists(tgtFilePath)))
                {
                    string srcRelativePath = GetRelativePath(srcFilePath, sourcePrj.ProjectFolderPath);
                    string tgtRelativePath = GetRelativePath(tgtFilePath, targetPrj.ProjectFolderPath);

                    item.AddField(
                        PlantToolsResources.ISOSyncOptions_OverwritePropertyTranslationMappingChkBox,
                        tgtRelativePath,
                        srcRelativePath,
                        SyncStatus.Modified);
                }
            }

            if (infoISO.OverwriteIsoSymbolStyles)
            {
                // Any and all code changes for OverwriteIsoSymbolStyles should apply also for the concurrent options both above & below. 
                string srcFilePath = Path.Combine(srcIsoPath, IsoSymbolStylesFile);
                string tgtFilePath = Path.Combine(tgtIsoPath, IsoSymbolStylesFile);

                // Drawing files are compared by content in the same way as the XML files above.
                if (File.Exists(srcFilePath) && (!SyncCategoryBase.FilesHaveSameContent(srcFilePath, tgtFilePath) || !File.Exists(tgtFilePath)))
                {
                    string srcRelativePath = GetRelativePath(srcFilePath, sourcePrj.ProjectFolderPath);
                    string tgtRelativePath = GetRelativePath(tgtFilePath, targetPrj.ProjectFolderPath);

                    item.AddField(
                        PlantToolsResources.ISOSyncOptions_OverwriteIsoSymbolStylesChkBox,
                        tgtRelativePath,
                        srcRelativePath,
                        SyncStatus.Modified);
                }
            }

            if (infoISO.OverwritePlant3dIsoSymbols)
            {
                // Any and all code changes for OverwritePlant3dIsoSymbols should apply also for the concurrent options both above:  
                string srcFilePath = Path.Combine(srcIsoPath, Plant3dIsoSymbolsFile);
                string tgtFilePath = Path.Combine(tgtIsoPath, Plant3dIsoSymbolsFile);

                if (File.Exists(srcFilePath) && (!SyncCategoryBase.FilesHaveSameContent(srcFilePath, tgtFilePath) || !File.Exists(tgtFilePath)))
                {
                    string srcRelativePath = GetRelativePath(srcFilePath, sourcePrj.ProjectFolderPath);
                    string tgtRelativePath = GetRelativePath(tgtFilePath, targetPrj.ProjectFolderPath);

                    item.AddField(
                        PlantToolsResources.ISOSyncOptions_OverwritePlant3dIsoSymbolsChkBox,
                        tgtRelativePath,
                        srcRelativePath,
                        SyncStatus.Modified);
                }
            }

        }

        /// <summary>
        /// Strips rootPath and any leading separators from fullPath. Example:
        /// C:\Prj\Isometric\IsoSymbolStyles.dwg with root C:\Prj gives
        /// Isometric\IsoSymbolStyles.dwg. The prefix test ignores case, and a null or empty
        /// argument returns fullPath unchanged.
        /// </summary>
        string GetRelativePath(string fullPath, string rootPath)
        {
            if (string.IsNullOrEmpty(fullPath) || string.IsNullOrEmpty(rootPath))
            {
                return fullPath;
            }

            // Check if the full path starts with the root path
            if (fullPath.StartsWith(rootPath, StringComparison.OrdinalIgnoreCase))
            {
                // Remove the root path from the full path to get the relative path
                return fullPath.Substring(rootPath.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            }

            return fullPath; // Return the full path if it is not under the root path
        }

        #endregion

        #region ISyncCategoryBase Members

        /// <summary>
        /// Acts on the fields PreSyncInternal recorded, reading only the first item, which is the
        /// single item that method adds. Nothing happens when either Isometric folder is missing or
        /// no item was added.
        /// </summary>
        protected override void SynchronizeInternal()
        {
            PlantProject srcPrj = _prjSyncer.SourceProject.PlantProject;
            PlantProject tgtPrj = _prjSyncer.TargetProject.PlantProject;

            string srcIsoPath = GetIsoPath(srcPrj);
            string tgtIsoPath = GetIsoPath(tgtPrj);

            if (string.IsNullOrEmpty(srcIsoPath) || string.IsNullOrEmpty(tgtIsoPath) || _items.Count == 0)
                return;

            foreach (SyncItemField field in _items[0].Fields)
            {
                // Fields switched off are logged at debug level and skipped.
                if (field.DisabledFromPresnc == true)
                {
                    Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}", field.Name, field.DisabledFromPresnc);
                    continue;
                }

                if (field.Name == PlantToolsResources.ISOSyncOptions_AddIsoStyleChkBox
                  || field.Name == PlantToolsResources.ISOSyncOptions_OverwriteIsoStyleChkBox
                  || field.Name == PlantToolsResources.ISOSyncOptions_RemoveIsoStyleChkBox)
                {
                    // A Deleted field holds the style name only as its old value, since its new
                    // value is empty; New and Modified fields hold it as the new value.
                    string isoType = field.Status == SyncStatus.Deleted ? field.ActualValue! : field.NewValue!;
                    string srcIsoTypeDir = Path.Combine(srcIsoPath, isoType);
                    string tgtIsoTypeDir = Path.Combine(tgtIsoPath, isoType);

                    // Every case ends in continue or throw, so a style field never reaches the
                    // file copy block below. A continue inside the switch moves on to the next
                    // field.
                    switch (field.Status)
                    {
                        case SyncStatus.NotModified: continue;
                        case SyncStatus.Modified:
                        case SyncStatus.New:
                            try
                            {
                                // The target style's files are deleted before copying so that files
                                // absent from the source do not survive. The excluded log and
                                // settings files are the target's own: the copy skips them, so they stay.
                                if (Directory.Exists(tgtIsoTypeDir))
                                    foreach (string tgtFile in Directory.GetFiles(tgtIsoTypeDir, "*", SearchOption.AllDirectories))
                                        if (!ExcludeFiles.Contains(Path.GetFileName(tgtFile), StringComparer.OrdinalIgnoreCase))
                                            File.Delete(tgtFile);

                                // A style added as New has no target folder yet, and
                                // CopyDirectoryRecursively creates it. Only files are deleted
                                // above, so target subfolders stay and are refilled by the copy.
                                if (Directory.Exists(srcIsoTypeDir))
                                    CopyDirectoryRecursively(srcIsoTypeDir, tgtIsoTypeDir);
                                continue;
                            }
                            catch (Exception ex)
                            {
                                // Any IO failure on a style is rethrown as a PlantSyncException
                                // naming both folders, which stops processing of the remaining
                                // fields.
                                throw new PlantSyncException(
                                    string.Format(PlantToolsResources.SyncEx_CannotCopySourceToTarget, srcIsoTypeDir, tgtIsoTypeDir), ex);
                            }
                        case SyncStatus.Deleted:
                            try
                            {
                                // Removes the target's style folder with everything in it,
                                // including the excluded files.
                                if (Directory.Exists(tgtIsoTypeDir))
                                    Directory.Delete(tgtIsoTypeDir, true);
                                continue;
                            }
                            catch (Exception ex)
                            {
                                throw new PlantSyncException(
                                    string.Format(PlantToolsResources.SyncEx_CannotCopySourceToTarget, tgtIsoTypeDir, tgtIsoTypeDir), ex);
                            }
                        default: continue;
                    }
                }

                // Any and all code changes for the following if-else structure should apply
                // also for copying IsoSkeyAcadBlockMapFile & PropertyTranslationMappingFile
                // below in this method
                if (field.Status == SyncStatus.Modified)
                {
                    string? srcPath = null;
                    string? tgtPath = null;

                    // Maps the field name back to its file. A Modified field whose name matches
                    // none of the five leaves srcPath null and copies nothing.
                    if (field.Name == PlantToolsResources.ISOSyncOptions_OverwriteBoltSizeMappingsChkBox)
                    {
                        srcPath = Path.Combine(srcIsoPath, BoltSizeMappingsFile);
                        tgtPath = Path.Combine(tgtIsoPath, BoltSizeMappingsFile);
                    }
                    else if (field.Name == PlantToolsResources.ISOSyncOptions_OverwriteIsoSkeyAcadBlockMapChkBox)
                    {
                        srcPath = Path.Combine(srcIsoPath, IsoSkeyAcadBlockMapFile);
                        tgtPath = Path.Combine(tgtIsoPath, IsoSkeyAcadBlockMapFile);
                    }
                    else if (field.Name == PlantToolsResources.ISOSyncOptions_OverwritePropertyTranslationMappingChkBox)
                    {
                        srcPath = Path.Combine(srcIsoPath, PropertyTranslationMappingFile);
                        tgtPath = Path.Combine(tgtIsoPath, PropertyTranslationMappingFile);
                    }
                    else if (field.Name == PlantToolsResources.ISOSyncOptions_OverwriteIsoSymbolStylesChkBox)
                    {
                        srcPath = Path.Combine(srcIsoPath, IsoSymbolStylesFile);
                        tgtPath = Path.Combine(tgtIsoPath, IsoSymbolStylesFile);
                    }
                    else if (field.Name == PlantToolsResources.ISOSyncOptions_OverwritePlant3dIsoSymbolsChkBox)
                    {
                        srcPath = Path.Combine(srcIsoPath, Plant3dIsoSymbolsFile);
                        tgtPath = Path.Combine(tgtIsoPath, Plant3dIsoSymbolsFile);
                    }

                    if (srcPath != null)
                    {
                        try
                        {
                            // Overwrites the target file, or creates it when PreSyncInternal
                            // recorded it as missing.
                            File.Copy(srcPath, tgtPath, true);
                        }
                        catch (Exception ex)
                        {
                            throw new PlantSyncException(
                                string.Format(PlantToolsResources.SyncEx_CannotCopySourceToTarget, srcPath, tgtPath), ex);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Returns the names, not full paths, of the style folders directly under the project's
        /// Isometric folder. Only folders holding IsoConfig.xml at their top level are kept.
        /// Example: Isometric\Check\IsoConfig.xml yields Check, while a folder without that file is
        /// omitted. A missing Isometric folder gives an empty array.
        /// </summary>
        private static string[] GetIsoTypes(PlantProject project)
        {
            List<string> isoDirs = new();
            string isoPath = GetIsoPath(project);
            if (string.IsNullOrEmpty(isoPath))
                return Array.Empty<string>();

            string[] isoCfgDirs = Directory.GetDirectories(isoPath);
            foreach (string dir in isoCfgDirs)
            {
                // Check if an ISOCfg Directory has a IsoConfig.xml file
                // and if yes add it to the list of ISOCfg directories.
                if (Directory.GetFiles(dir, IsoConfigFile).Length != 0)
                    isoDirs.Add(dir);
            }

            int isoCfgDirCount = isoDirs.Count;
            string[]? retValue = new string[isoCfgDirCount];

            for (int i = 0; i < isoCfgDirCount; i++)
            {
                // Directory.GetDirectories returns paths without a trailing separator, so
                // GetFileName yields the last folder name.
                retValue[i] = Path.GetFileName(isoDirs[i]);
            }

            return retValue;
        }

        /// <summary>
        /// Builds the project file's folder plus \Isometric\ and returns it only when that folder
        /// exists. A null project or a missing folder yields null, which callers treat as nothing
        /// to compare.
        /// </summary>
        private static string? GetIsoPath(PlantProject project)
        {
            if (project == null)
                return null;

            string isoPath = Path.GetDirectoryName(project.FileName) + "\\Isometric\\";
            if (Directory.Exists(isoPath))
                return isoPath;
            return default;
        }

        /// <summary>
        /// Compares in one direction only. The target counts as different when it lacks the folder,
        /// lacks any non-excluded source file, or holds that file with other content, checked again
        /// in each subfolder. Files and folders that exist only in the target do not make it
        /// different.
        /// </summary>
        private static bool AreDirectoriesDifferent(string srcDir, string tgtDir)
        {
            if (!Directory.Exists(tgtDir))
                return true;

            string[] allSrcFiles = Directory.GetFiles(srcDir);
            foreach (string srcFilePath in allSrcFiles)
            {
                string fileName = Path.GetFileName(srcFilePath);
                if (ExcludeFiles.Contains(fileName, StringComparer.OrdinalIgnoreCase)) continue;

                string tgtFilePath = Path.Combine(tgtDir, fileName);
                if (File.Exists(tgtFilePath))
                {
                    if (!SyncCategoryBase.FilesHaveSameContent(srcFilePath, tgtFilePath))
                        return true;
                }
                else
                    return true;
            }

            string[] allSrcDirs = Directory.GetDirectories(srcDir);
            foreach (string srcDirPath in allSrcDirs)
            {
                string dirName = Path.GetFileName(srcDirPath);
                string tgtDirPath = Path.Combine(tgtDir, dirName);
                // The recursive call returns true at once for a subfolder missing from the target.
                if (AreDirectoriesDifferent(srcDirPath, tgtDirPath))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Copies every non-excluded file, overwriting existing ones, then recurses into each
        /// subfolder. CreateDirectory does nothing when the folder already exists, so this also
        /// refills a style folder whose files were deleted beforehand.
        /// </summary>
        private static void CopyDirectoryRecursively(string sourceDir, string targetDir)
        {
            Directory.CreateDirectory(targetDir);

            string[] allFiles = Directory.GetFiles(sourceDir);
            foreach (string file in allFiles)
            {
                string fileName = Path.GetFileName(file);
                if (ExcludeFiles.Contains(fileName, StringComparer.OrdinalIgnoreCase)) continue;

                string destFile = Path.Combine(targetDir, fileName);
                File.Copy(file, destFile, true);
            }

            string[] allDirs = Directory.GetDirectories(sourceDir);
            foreach (string dir in allDirs)
            {
                string dirName = Path.GetFileName(dir);
                string destDir = Path.Combine(targetDir, dirName);

                CopyDirectoryRecursively(dir, destDir);
            }
        }
        #endregion
    }
}
