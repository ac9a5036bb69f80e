/*
 * Compares the settings files of a source plant project with a target plant project, then adds,
 * overwrites or deletes them in the target. PreSyncInternal builds the source file lists from the
 * source's collection index files and from the data sources each configuration references. It
 * builds the target lists from the files actually in the target archive, and records every
 * difference as a field on one SyncItem. SynchronizeInternal later applies those fields, writing
 * into the project archive when the file lives there and copying on disk otherwise, then
 * regenerates the three collection index files in the target. The collection classes share a
 * static ProjectFolderPath, which points at the source while scanning and at the target while
 * rebuilding, so PreSyncInternal must run first.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.CalculationConfig;
using FenroNor.PlantProjectConfig.Configs.CategoryConfig;
using FenroNor.PlantProjectConfig.Configs.LegendConfig;
using FenroNor.PlantProjectConfig.Configs.LookUpConfig;
using FenroNor.PlantProjectConfig.Configs.ObjectRenumberSettings;
using FenroNor.PlantProjectConfig.Configs.SelectionListSettings;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using PlantApp = Autodesk.ProcessPower.PlantInstance.PlantApplication;

namespace FenroNor.PlantSync
{
    /// <summary>
    /// Every field this category creates follows one convention: ActualValue is the target-side
    /// relative path and NewValue the source-side one, with an empty string for a side that has no
    /// file. A New field is ("", src), a Deleted field is (tgt, "") and a Modified field repeats
    /// the same path twice. SynchronizeInternal relies on this to choose which value it builds
    /// paths from.
    /// </summary>
    internal class PETSyncCategory : SyncCategory
    {
        /// <summary>
        /// Evaluated on every access through the shared logger helper rather than cached in a
        /// field.
        /// </summary>
        private static log4net.ILog Log => PlantToolLogger.LogHelper.Log();
        internal PETSyncCategory(ProjectSynchronizer syncMng, PlantExpressToolsOptionsSyncInfo syncInfo)
            : base(syncMng, syncInfo)
        {
        }

        public override string DisplayName => PlantToolsResources.PlantDataManagerSettings;

        /// <summary>
        /// False because PreSyncInternal puts every difference on one flat SyncItem instead of
        /// building nested items.
        /// </summary>
        public override bool IsHierarchical => false;

        /// <summary>
        /// Builds the list of pending changes without writing to the target. It compares per
        /// category according to the Add, Overwrite and Remove options, and each difference becomes
        /// a field on one SyncItem. Modified and Deleted entries also pass their relative path to
        /// AddFileToBackup before anything is written. Options that are off contribute no fields,
        /// so with every option off the item is still added but stays empty.
        /// </summary>
        protected override void PreSyncInternal()
        {
            // When _syncInfo is not a PlantExpressToolsOptionsSyncInfo, the method returns before
            // adding any SyncItem, leaving nothing for SynchronizeInternal to apply.
            PlantExpressToolsOptionsSyncInfo SyncPETSettings = _syncInfo as PlantExpressToolsOptionsSyncInfo;
            if (SyncPETSettings == null)
                return;

            string srcProject = _prjSyncer.GetSourceProjectPath();
            string tgtProject = _prjSyncer.GetTargetProjectPath();

            // The trailing separator makes the prefix strip exact. With source D:\Src the prefix
            // is D:\Src\, so D:\Src\A\b.calc becomes A\b.calc, while a path under D:\Src2 does not
            // match and is kept whole. A path that already ends in a separator is used unchanged.
            string srcProjectWithDirSep = srcProject.EndsWith(Path.DirectorySeparatorChar.ToString())
                ? srcProject : $"{srcProject}{Path.DirectorySeparatorChar}";
            string tgtProjectWithDirSep = tgtProject.EndsWith(Path.DirectorySeparatorChar.ToString())
                ? tgtProject : $"{tgtProject}{Path.DirectorySeparatorChar}";

            // One archive manager per project; every existence check, read and content comparison
            // below goes through these two, unless a path is also tested on disk with File.Exists.
            PTZipFileManager srcZipArchiveManager = new PTZipFileManager(srcProject);
            PTZipFileManager tgtZipArchiveManager = new PTZipFileManager(tgtProject);

            // get source calculation configurations
            List<string> srcCalcConfigFiles = new List<string>(); // relative path
            /// get source legend configurations
            List<string> srcListConfigFiles = new List<string>(); // relative path
            /// get source data sources of legend configurations
            List<string> srcListDataSources = new List<string>();// relative path

            #region calcConfig
            // Source calculation configurations are listed only when the collection index exists
            // in the source archive. Otherwise srcCalcConfigFiles stays empty, so no calculation
            // file is reported New or Modified, and with RemoveCalcConfigFile set every target
            // .calc file is reported Deleted.
            string calcConfFolder = Path.Combine(srcProject, @"ACPlantTools\PlantExpressTools\Calculations");
            string calcConfCollFileName = Path.Combine(calcConfFolder, "CalculationConfiguration.Collection.xml");
            if (srcZipArchiveManager.FileExists(calcConfCollFileName))
            {
                // ProjectFolderPath is static, so it must point at the source project before
                // Instance.Load reads the index; HandleCalcConfigCollectionSync later points it at
                // the target.
                CalculationConfigurationCollection.ProjectFolderPath = srcProject;
                foreach (var confFile in CalculationConfigurationCollection.Instance.Load().Collection)
                {
                    // The path compared with the target comes from each loaded configuration's
                    // InternalFileName, not from the index entry itself.
                    string calcConfFile = CalculationConfiguration.Load(Path.Combine(calcConfFolder, confFile), false).InternalFileName;
                    // A path outside the source prefix stays absolute and can then never equal a
                    // target entry. It is therefore reported New under AddCalcConfigFile and is
                    // never Modified.
                    string releativeCalcConfigPath = calcConfFile.StartsWith(srcProjectWithDirSep)
                        ? calcConfFile.Substring(srcProjectWithDirSep.Length) : calcConfFile;
                    srcCalcConfigFiles.Add(releativeCalcConfigPath);
                }
            }
            #endregion

            #region listConfig
            // Legend configurations follow the same pattern. Here the relative path is built from
            // the index entry joined to the folder, and each configuration is also loaded to
            // collect the extra files it references.
            string listConfFolder = Path.Combine(srcProject, @"ACPlantTools\PlantExpressTools\ListConfigurations");
            string legendConfCollFileName = Path.Combine(listConfFolder, "LegendConfiguration.Collection.xml");
            if (srcZipArchiveManager.FileExists(legendConfCollFileName))
            {
                LegendConfigurationCollection.ProjectFolderPath = srcProject;
                foreach (var confFile in LegendConfigurationCollection.Instance.Load().Collection)
                {
                    string listConfFile = Path.Combine(listConfFolder, confFile);
                    string releativeListConfigPath = listConfFile.StartsWith(srcProjectWithDirSep) ?
                        listConfFile.Substring(srcProjectWithDirSep.Length) : listConfFile;
                    srcListConfigFiles.Add(releativeListConfigPath);

                    // A null result skips only the data-source collection; the configuration file
                    // itself has already been listed.
                    LegendConfiguration config = LegendConfiguration.Load(listConfFile);
                    if (config != null)
                    {
                        List<string> additionalFiles = new List<string>();
                        // The list is filled through the ref parameter; CollectDataSourceRelPaths
                        // then rebases its paths onto the source project and makes them relative.
                        config.GetAdditionalSettingFiles(ref additionalFiles, false);
                        CollectDataSourceRelPaths(additionalFiles, srcProject, srcProjectWithDirSep, srcListDataSources);
                    }
                }
            }
            #endregion

            #region selectionListConfig
            // Selection-list configurations use the same scheme with their own index file. Their
            // referenced data sources go into a separate list, so they are governed by the
            // selection-list options and not the legend ones.
            string selectionListConfFolder = Path.Combine(srcProject, @"ACPlantTools\PlantExpressTools\SelectionLists");
            string selectionListConfCollFileName = Path.Combine(selectionListConfFolder, "SelectionListSettings.Collection.xml");
            List<string> srcSelectionListConfigFiles = new List<string>();
            List<string> srcSelectionListDataSources = new List<string>();
            if (srcZipArchiveManager.FileExists(selectionListConfCollFileName))
            {
                SelectionListSettingsCollection.ProjectFolderPath = srcProject;
                foreach (var confFile in SelectionListSettingsCollection.Instance.Load().Collection)
                {
                    string selectionListConfFile = Path.Combine(selectionListConfFolder, confFile);
                    string relativeSelListConfigPath = selectionListConfFile.StartsWith(srcProjectWithDirSep) ?
                        selectionListConfFile.Substring(srcProjectWithDirSep.Length) : selectionListConfFile;
                    srcSelectionListConfigFiles.Add(relativeSelListConfigPath);

                    // As with legends, a null configuration only skips data-source collection for
                    // that entry.
                    SelectionListImportSettings config = SelectionListImportSettings.Load(selectionListConfFile, false);
                    if (config != null)
                    {
                        List<string> additionalFiles = new List<string>();
                        config.GetAdditionalSettingFiles(ref additionalFiles, false);
                        CollectDataSourceRelPaths(additionalFiles, srcProject, srcProjectWithDirSep, srcSelectionListDataSources);
                    }
                }
            }
            #endregion

            // get target calculation configurations
            string tgtCalcConfigFilesFolder = Path.Combine(tgtProject, @"ACPlantTools\PlantExpressTools\Calculations");
            // Target lists come from the .calc files actually in the target archive, not from its
            // index file, so files missing from the target index are still compared and can be
            // removed. The HashSet's default comparer is ordinal, so a match needs identical path
            // text, including case.
            HashSet<string> tgtCalcConfigFiles = new HashSet<string>();// relative path
            // A missing target folder leaves the set empty. Every listed source file is then New,
            // and nothing is Modified or Deleted.
            if (tgtZipArchiveManager.DirectoryExists(tgtCalcConfigFilesFolder))
            {
                // AllDirectories includes files in subfolders, and those keep their subfolder in
                // the relative path.
                foreach (var confFile in tgtZipArchiveManager.GetEntriesInPath(tgtCalcConfigFilesFolder, "*.calc", SearchOption.AllDirectories))
                {
                    string releativeCalcConfigPath = confFile.StartsWith(tgtProjectWithDirSep) 
                        ? confFile.Substring(tgtProjectWithDirSep.Length) : confFile;
                    tgtCalcConfigFiles.Add(releativeCalcConfigPath);
                }
            }

            // get target legend configurations
            string tgtListConfigFilesFolder = Path.Combine(tgtProject, @"ACPlantTools\PlantExpressTools\ListConfigurations");
            HashSet<string> tgtListConfigFiles = new HashSet<string>();// relative path
            if (tgtZipArchiveManager.DirectoryExists(tgtListConfigFilesFolder))
            {
                foreach (var confFile in tgtZipArchiveManager.GetEntriesInPath(tgtListConfigFilesFolder, "*.lgdcf", SearchOption.AllDirectories))
                {
                    string relativeListConfigPath = confFile.StartsWith(tgtProjectWithDirSep) 
                        ? confFile.Substring(tgtProjectWithDirSep.Length) : confFile;
                    tgtListConfigFiles.Add(relativeListConfigPath);
                }
            }

            // get target selection list configurations
            string tgtSelectionListConfigFilesFolder = Path.Combine(tgtProject, @"ACPlantTools\PlantExpressTools\SelectionLists");
            HashSet<string> tgtSelectionListConfigFiles = new HashSet<string>();
            if (tgtZipArchiveManager.DirectoryExists(tgtSelectionListConfigFilesFolder))
            {
                foreach (var confFile in tgtZipArchiveManager.GetEntriesInPath(tgtSelectionListConfigFilesFolder, "*.slcf", SearchOption.AllDirectories))
                {
                    string relativeSelectionListConfigPath = confFile.StartsWith(tgtProjectWithDirSep)
                        ? confFile.Substring(tgtProjectWithDirSep.Length) : confFile;
                    tgtSelectionListConfigFiles.Add(relativeSelectionListConfigPath);
                }
            }

            // All differences of this category go onto this one item. SynchronizeInternal reads it
            // back as _items[0], so no other item may be inserted before it.
            SyncItem syncItemPlantDataMngSettings = new SyncItem(PlantToolsResources.PlantDataManagerSettings);
            _items.Add(syncItemPlantDataMngSettings);

            if (SyncPETSettings.AddCalcConfigFile)
            {
                foreach (var srcCalcConfigFile in srcCalcConfigFiles)
                {
                    // New fields leave ActualValue empty because the file has no target
                    // counterpart yet. No backup is requested, since nothing in the target is
                    // replaced.
                    if (!tgtCalcConfigFiles.Contains(srcCalcConfigFile))
                    {
                        syncItemPlantDataMngSettings.AddField(
                            PlantToolsResources.PlantDataManagerSettings,
                            "",
                            srcCalcConfigFile,
                            SyncStatus.New);
                    }
                }
            }

            // Overwrite compares only files present on both sides. The same relative path is
            // joined to each project root, e.g. D:\Src with A\b.calc against D:\Tgt with A\b.calc.
            if (SyncPETSettings.OverwriteCalcConfigFile)
            {
                foreach (var srcCalcConfigFile in srcCalcConfigFiles)
                {
                    if (tgtCalcConfigFiles.Contains(srcCalcConfigFile))
                    {
                        string srcCalcConfigFileFullPath = Path.Combine(srcProject, srcCalcConfigFile);
                        string tgtCalcConfigFileFullPath = Path.Combine(tgtProject, srcCalcConfigFile);
                        // This overload takes both archive managers. The overload that takes two
                        // plain paths is used only for data sources and the bolt catalog below.
                        bool filesSame = FilesHaveSameContent(srcZipArchiveManager, srcCalcConfigFileFullPath,
                            tgtZipArchiveManager, tgtCalcConfigFileFullPath);
                        if (!filesSame)
                        {
                            syncItemPlantDataMngSettings.AddField(
                                PlantToolsResources.PlantDataManagerSettings,
                                srcCalcConfigFile,
                                srcCalcConfigFile,
                                SyncStatus.Modified);

                            // Registered for backup only when the contents differ; identical files
                            // produce no field and are not written.
                            AddFileToBackup(srcCalcConfigFile);
                        }
                    }
                }
            }

            // Removal walks the target set and looks each path up in the source list. Deleted
            // fields carry the target path in ActualValue and an empty NewValue, which
            // SynchronizeInternal uses to locate the file.
            if (SyncPETSettings.RemoveCalcConfigFile)
            {
                foreach (var tgtCalcConfigFile in tgtCalcConfigFiles)
                {
                    // srcCalcConfigFiles is a List, so each lookup is a linear scan over the
                    // source paths.
                    if (!srcCalcConfigFiles.Contains(tgtCalcConfigFile))
                    {
                        syncItemPlantDataMngSettings.AddField(
                            PlantToolsResources.PlantDataManagerSettings,
                            tgtCalcConfigFile,
                            "",
                            SyncStatus.Deleted);

                        AddFileToBackup(tgtCalcConfigFile);
                    }
                }
            }

            // List configuration fields are labelled with the PlantExpressToolsSettings resource,
            // unlike the calculation fields above, but otherwise follow the same New, Modified and
            // Deleted rules.
            if (SyncPETSettings.AddListConfigFile)
            {
                foreach (var srcListConfigFile in srcListConfigFiles)
                {
                    if (!tgtListConfigFiles.Contains(srcListConfigFile))
                    {
                        syncItemPlantDataMngSettings.AddField(
                            PlantToolsResources.PlantExpressToolsSettings,
                            "",
                            srcListConfigFile,
                            SyncStatus.New);
                    }
                }
            }
            if (SyncPETSettings.OverwriteListConfigFile)
            {
                foreach (var srcListConfigFile in srcListConfigFiles)
                {
                    if (tgtListConfigFiles.Contains(srcListConfigFile))
                    {
                        string srcListConfigFileFullPath = Path.Combine(srcProject, srcListConfigFile);
                        string tgtListConfigFileFullPath = Path.Combine(tgtProject, srcListConfigFile);

                        bool filesSame = FilesHaveSameContent(srcZipArchiveManager, srcListConfigFileFullPath,
                            tgtZipArchiveManager, tgtListConfigFileFullPath);
                        if (!filesSame)
                        {
                            syncItemPlantDataMngSettings.AddField(
                                PlantToolsResources.PlantExpressToolsSettings,
                                srcListConfigFile,
                                srcListConfigFile,
                                SyncStatus.Modified);

                            AddFileToBackup(srcListConfigFile);
                        }
                    }
                }
            }

            if (SyncPETSettings.RemoveListConfigFile)
            {
                foreach (var tgtListConfigFile in tgtListConfigFiles)
                {
                    if (!srcListConfigFiles.Contains(tgtListConfigFile))
                    {
                        syncItemPlantDataMngSettings.AddField(
                            PlantToolsResources.PlantExpressToolsSettings,
                            tgtListConfigFile,
                            "",
                            SyncStatus.Deleted);

                        AddFileToBackup(tgtListConfigFile);
                    }
                }
            }

            // Legend data sources have no option of their own for additions and are added under
            // AddListConfigFile. Existence is tested both in the target archive and on disk, since
            // a referenced data source may be a plain file outside the archive.
            if (SyncPETSettings.AddListConfigFile)
            {
                foreach (var srcListDataSource in srcListDataSources)
                {
                    string fullPathOfDataSourceOnTarget = Path.Combine(tgtProject, srcListDataSource);
                    bool exitstInTarget = tgtZipArchiveManager.FileExists(fullPathOfDataSourceOnTarget) || File.Exists(fullPathOfDataSourceOnTarget);
                    if (!exitstInTarget)
                    {
                        syncItemPlantDataMngSettings.AddField(
                            PlantToolsResources.PlantExpressToolsSettings,
                            "",
                            srcListDataSource,
                            SyncStatus.New);
                    }
                }
            }
            // Overwriting data sources is controlled separately from overwriting their
            // configurations, and data sources are never reported Deleted.
            if (SyncPETSettings.OverwriteListConfigDataSourceFile)
            {
                foreach (var srcListDataSource in srcListDataSources)
                {
                    string srcFullPathOfDataSource = Path.Combine(srcProject, srcListDataSource);
                    string tgtFullPathOfDataSourceOnTarget = Path.Combine(tgtProject, srcListDataSource);
                    bool exitstInTarget = tgtZipArchiveManager.FileExists(tgtFullPathOfDataSourceOnTarget)
                        || File.Exists(tgtFullPathOfDataSourceOnTarget);
                    // The comparison overload depends on where the source copy lives: the
                    // archive-based one when the source archive holds it, otherwise the one that
                    // compares the two paths directly.
                    bool filesSame = srcZipArchiveManager.FileExists(srcFullPathOfDataSource)
                            ? FilesHaveSameContent(srcZipArchiveManager, srcFullPathOfDataSource, tgtZipArchiveManager, tgtFullPathOfDataSourceOnTarget)
                            : FilesHaveSameContent(srcFullPathOfDataSource, tgtFullPathOfDataSourceOnTarget);
                    // Both conditions are needed, because a data source absent from the target is
                    // handled by the New loop above and must not also be reported Modified.
                    if (exitstInTarget && !filesSame)
                    {
                        syncItemPlantDataMngSettings.AddField(
                            PlantToolsResources.PlantExpressToolsSettings,
                            srcListDataSource,
                            srcListDataSource,
                            SyncStatus.Modified);

                        AddFileToBackup(srcListDataSource);
                    }
                }
            }

            // Selection-list configurations repeat the legend rules against the .slcf set built
            // above.
            if (SyncPETSettings.AddSelectionListConfigFile)
            {
                foreach (var srcSelListConfigFile in srcSelectionListConfigFiles)
                {
                    if (!tgtSelectionListConfigFiles.Contains(srcSelListConfigFile))
                    {
                        syncItemPlantDataMngSettings.AddField(
                            PlantToolsResources.PlantExpressToolsSettings,
                            "",
                            srcSelListConfigFile,
                            SyncStatus.New);
                    }
                }            
            }

            if (SyncPETSettings.OverwriteSelectionListConfigFile)
            {
                foreach (var srcSelListConfigFile in srcSelectionListConfigFiles)
                {
                    if (tgtSelectionListConfigFiles.Contains(srcSelListConfigFile))
                    {
                        string srcSelListFile = Path.Combine(srcProject, srcSelListConfigFile);
                        string tgtSelListFile = Path.Combine(tgtProject, srcSelListConfigFile);

                        bool filesSame = FilesHaveSameContent(srcZipArchiveManager, srcSelListFile, tgtZipArchiveManager, tgtSelListFile);
                        if (!filesSame)
                        {
                            syncItemPlantDataMngSettings.AddField(
                                PlantToolsResources.PlantExpressToolsSettings,
                                srcSelListConfigFile,
                                srcSelListConfigFile,
                                SyncStatus.Modified);

                            AddFileToBackup(srcSelListConfigFile);
                        }
                    }
                }
            }

            if (SyncPETSettings.RemoveSelectionListConfigFile)
            {
                foreach (var tgtSelListConfigFile in tgtSelectionListConfigFiles)
                {
                    if (!srcSelectionListConfigFiles.Contains(tgtSelListConfigFile))
                    {
                        syncItemPlantDataMngSettings.AddField(
                            PlantToolsResources.PlantExpressToolsSettings,
                            tgtSelListConfigFile,
                            "",
                            SyncStatus.Deleted);

                        AddFileToBackup(tgtSelListConfigFile);
                    }
                }
            }

            // Selection-list data sources, like legend ones, are added under the configuration's
            // Add option and checked in both the archive and on disk.
            if (SyncPETSettings.AddSelectionListConfigFile)
            {
                foreach (var srcSelListDataSource in srcSelectionListDataSources)
                {
                    string fullPathOfDataSourceOnTarget = Path.Combine(tgtProject, srcSelListDataSource);
                    bool exitstInTarget = tgtZipArchiveManager.FileExists(fullPathOfDataSourceOnTarget) || File.Exists(fullPathOfDataSourceOnTarget);
                    if (!exitstInTarget)
                    {
                        syncItemPlantDataMngSettings.AddField(
                            PlantToolsResources.PlantExpressToolsSettings,
                            "",
                            srcSelListDataSource,
                            SyncStatus.New);
                    }
                }
            }

            if (SyncPETSettings.OverwriteSelectionListConfigDataSourceFile)
            {
                foreach (var srcSelListDataSource in srcSelectionListDataSources)
                {
                    string srcFullPathOfDataSource = Path.Combine(srcProject, srcSelListDataSource);
                    string tgtFullPathOfDataSourceOnTarget = Path.Combine(tgtProject, srcSelListDataSource);
                    bool exitstInTarget = tgtZipArchiveManager.FileExists(tgtFullPathOfDataSourceOnTarget)
                        || File.Exists(tgtFullPathOfDataSourceOnTarget);
                    bool filesSame = srcZipArchiveManager.FileExists(srcFullPathOfDataSource)
                            ? FilesHaveSameContent(srcZipArchiveManager, srcFullPathOfDataSource, tgtZipArchiveManager, tgtFullPathOfDataSourceOnTarget)
                            : FilesHaveSameContent(srcFullPathOfDataSource, tgtFullPathOfDataSourceOnTarget);
                    if (exitstInTarget && !filesSame)
                    {
                        syncItemPlantDataMngSettings.AddField(
                            PlantToolsResources.PlantExpressToolsSettings,
                            srcSelListDataSource,
                            srcSelListDataSource,
                            SyncStatus.Modified);

                        AddFileToBackup(srcSelListDataSource);
                    }
                }
            }

            // Palette selections
            if (SyncPETSettings.SyncPropertiesPalette)
            {
                // Single settings files are handled by AddSyncFieldForSettingsFile, which reports
                // New or Modified but never Deleted; each option below maps to one fixed relative
                // path.
                string relPropertiesPaletteFile= Path.Combine(@"ACPlantTools\PlantExpressTools\ClassesAndProperties", "PropertiesPaletteConfiguration.xml");
                AddSyncFieldForSettingsFile(srcProject, tgtProject, relPropertiesPaletteFile, syncItemPlantDataMngSettings, PlantToolsResources.PlantExpressToolsSettings);
            }

            if (SyncPETSettings.SyncAssembly)
            {
                string relAssemblyFile = Path.Combine(@"ACPlantTools\PlantExpressTools\Assemblies", "Assemblies.xml");
                AddSyncFieldForSettingsFile(srcProject, tgtProject, relAssemblyFile, syncItemPlantDataMngSettings, PlantToolsResources.PlantExpressToolsSettings);
            }

            if (SyncPETSettings.SyncAssignTag)
            {
                string relAssignTagFile = Path.Combine(@"ACPlantTools\PlantExpressTools\ClassesAndProperties", "AssignTagProperties.xml");
                AddSyncFieldForSettingsFile(srcProject, tgtProject, relAssignTagFile, syncItemPlantDataMngSettings, PlantToolsResources.PlantExpressToolsSettings);
            }

            if (SyncPETSettings.SyncCoordinates)
            {
                string relCoordinatesFile = Path.Combine(@"ACPlantTools\PlantExpressTools\Coordinates", "CoordinatesSettings.xml");
                AddSyncFieldForSettingsFile(srcProject, tgtProject, relCoordinatesFile, syncItemPlantDataMngSettings, PlantToolsResources.PlantExpressToolsSettings);
            }

            if (SyncPETSettings.SyncDWGExport)
            {
                // The folder literal ends with a separator, which Path.Combine accepts without
                // doubling, giving ACPlantTools\PlantExpressTools\DWGExport\DWGExport.xml.
                string relDWGExportFile = Path.Combine(@"ACPlantTools\PlantExpressTools\DWGExport\", "DWGExport.xml");
                AddSyncFieldForSettingsFile(srcProject, tgtProject, relDWGExportFile, syncItemPlantDataMngSettings, PlantToolsResources.PlantExpressToolsSettings);
            }

            if (SyncPETSettings.SyncFromTo)
            {
                string relFromToFile = Path.Combine(@"ACPlantTools\PlantExpressTools\FromTo", "FromToSettings.xml");
                AddSyncFieldForSettingsFile(srcProject, tgtProject, relFromToFile, syncItemPlantDataMngSettings, PlantToolsResources.PlantExpressToolsSettings);
            }

            if (SyncPETSettings.SyncRenumber)
            {
                // The folder comes from ObjectRenumberSettings.ObjectRenumberSettingsFolderBase
                // rather than a literal. It must be relative: Path.Combine returns a rooted second
                // argument on its own, so a rooted value would not land under either project.
                string relRenumberFile = Path.Combine(ObjectRenumberSettings.ObjectRenumberSettingsFolderBase, "ObjectRenumber.xml");
                AddSyncFieldForSettingsFile(srcProject, tgtProject, relRenumberFile, syncItemPlantDataMngSettings, PlantToolsResources.PlantExpressToolsSettings);
            }

            if (SyncPETSettings.SyncOPC)
            {
                string relOPCFile = Path.Combine(@"ACPlantTools\PlantExpressTools\OffPageConnectors", "OPCSettings.xml");
                AddSyncFieldForSettingsFile(srcProject, tgtProject, relOPCFile, syncItemPlantDataMngSettings, PlantToolsResources.PlantExpressToolsSettings);
            }

            if (SyncPETSettings.SyncCategorySettings)
            {
                string relCategorySettingsFile = Path.Combine(@"ACPlantTools\PlantExpressTools\PlantProjectManager", "CategorySettings.xml");
                AddSyncFieldForSettingsFile(srcProject, tgtProject, relCategorySettingsFile, syncItemPlantDataMngSettings, PlantToolsResources.PlantExpressToolsSettings);
            }

            if (SyncPETSettings.SyncSelectionListSettings)
            {
                // This settings file lives under PluginUtils rather than PlantExpressTools, and
                // the same relative path is rebuilt below to read its data sources.
                string relSelectionListSettingsFile = Path.Combine(@"ACPlantTools\PluginUtils", "SelectionListSettings.xml");
                AddSyncFieldForSettingsFile(srcProject, tgtProject, relSelectionListSettingsFile, syncItemPlantDataMngSettings, PlantToolsResources.PlantExpressToolsSettings);
            }

            // The file is parsed when either option is on, because both the New and the Modified
            // data-source checks need the list of files it references.
            if (SyncPETSettings.SyncSelectionListSettings ||
                SyncPETSettings.OverwriteSelectionListSettingsDataSourceFile)
            {
                List<string> slSettingsDataSources = new List<string>();
                string relSelectionListSettingsFile = Path.Combine(@"ACPlantTools\PluginUtils", "SelectionListSettings.xml");
                string srcSelectionListSettingsFullPath = Path.Combine(srcProject, relSelectionListSettingsFile);
                // A missing source file yields null, which skips parsing and leaves
                // slSettingsDataSources empty, so neither loop below adds fields.
                string srcSelectionListSettingsXml = srcZipArchiveManager.FileExists(srcSelectionListSettingsFullPath)
                    ? srcZipArchiveManager.ReadFileFromZip(srcSelectionListSettingsFullPath) : null;
                if (!string.IsNullOrEmpty(srcSelectionListSettingsXml))
                {
                    try
                    {
                        // The XML text is deserialized straight from the string read out of the
                        // archive; any failure, including malformed XML, is caught below.
                        var xmlSerializer = new XmlSerializer(typeof(SLSettings));
                        using (StringReader sreader = new StringReader(srcSelectionListSettingsXml))
                        {
                            SLSettings slSettings = (SLSettings)xmlSerializer.Deserialize(sreader);
                            if (slSettings != null)
                            {
                                List<string> additionalFiles = new List<string>();
                                slSettings.GetAdditionalSettingFiles(ref additionalFiles, false);
                                CollectDataSourceRelPaths(additionalFiles, srcProject, srcProjectWithDirSep, slSettingsDataSources);
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // The failure is logged and not rethrown, so pre-sync continues with an
                        // empty data-source list here, while the settings file itself may already
                        // have been reported by the call above.
                        Log.Warn($"Could not read SelectionListSettings.xml data sources for sync: {ex.Message}");
                    }
                }

                // New data sources are reported only under SyncSelectionListSettings, and Modified
                // ones only under the separate overwrite option.
                if (SyncPETSettings.SyncSelectionListSettings)
                {
                    foreach (string srcSLSet in slSettingsDataSources)
                    {
                        string fullPathOfDataSourceOnTarget = Path.Combine(tgtProject, srcSLSet);
                        bool exitstInTarget = tgtZipArchiveManager.FileExists(fullPathOfDataSourceOnTarget) || File.Exists(fullPathOfDataSourceOnTarget);
                        if (!exitstInTarget)
                        {
                            syncItemPlantDataMngSettings.AddField(
                                PlantToolsResources.PlantExpressToolsSettings,
                                "",
                                srcSLSet,
                                SyncStatus.New);
                        }
                    }
                }
                if (SyncPETSettings.OverwriteSelectionListSettingsDataSourceFile)
                {
                    foreach (string srcSLSet in slSettingsDataSources)
                    {
                        string srcFullPathOfDataSource = Path.Combine(srcProject, srcSLSet);
                        string tgtFullPathOfDataSourceOnTarget = Path.Combine(tgtProject, srcSLSet);
                        bool exitstInTarget = tgtZipArchiveManager.FileExists(tgtFullPathOfDataSourceOnTarget)
                            || File.Exists(tgtFullPathOfDataSourceOnTarget);
                        bool filesSame = srcZipArchiveManager.FileExists(srcFullPathOfDataSource)
                                ? FilesHaveSameContent(srcZipArchiveManager, srcFullPathOfDataSource, tgtZipArchiveManager, tgtFullPathOfDataSourceOnTarget)
                                : FilesHaveSameContent(srcFullPathOfDataSource, tgtFullPathOfDataSourceOnTarget);
                        if (exitstInTarget && !filesSame)
                        {
                            syncItemPlantDataMngSettings.AddField(
                                PlantToolsResources.PlantExpressToolsSettings,
                                srcSLSet,
                                srcSLSet,
                                SyncStatus.Modified);

                            AddFileToBackup(srcSLSet);
                        }
                    }
                }
            }

            // BoltCalculation.xml is synced as an ordinary settings file; the catalog it points to
            // is handled separately below.
            if (SyncPETSettings.SyncBoltSettings)
            {
                AddSyncFieldForSettingsFile(srcProject, tgtProject, @"ACPlantTools\PlantExpressTools\BoltCalculation\BoltCalculation.xml", 
                    syncItemPlantDataMngSettings,
                    PlantToolsResources.PlantExpressToolsSettings);
            }

            // Bolt Catalog synchronization: default catalog is scoped to the source project.
            if (SyncPETSettings.SyncBoltCatalog)
            {
                // The catalog location is read from the source's BoltCalculation.xml in the
                // archive. When the read yields null, the document and the formula stay null.
                string boltCalcFullPath = Path.Combine(srcProject, @"ACPlantTools\PlantExpressTools\BoltCalculation\BoltCalculation.xml");
                string srcBoltCalcXml = srcZipArchiveManager.ReadFileFromZip(boltCalcFullPath);

                XDocument boltCalcDoc = srcBoltCalcXml != null ? XDocument.Parse(srcBoltCalcXml) : null;
                // The BoltCatalog element holds a path formula rather than a literal path; a
                // missing element gives null through the null-conditional chain.
                string boltCatalogFormula = boltCalcDoc?.Root.Element("BoltCatalog")?.Value;

                // The formula resolves against the currently open project, which need not be the
                // source. When no project is open, the source path is used, so the Replace below
                // changes nothing.
                string loadedProjectPath = PlantApp.CurrentProject?.ProjectFolderPath;
                if (string.IsNullOrEmpty(loadedProjectPath))
                {
                    loadedProjectPath = srcProject;
                }

                string srcBoltCatalogFullPath = PathVariablesUtilities.GetProjectDirectoriesFromFormula(
                    boltCatalogFormula, CategoryType.None);
                // Maps the resolved path from the open project onto the source. With open project
                // D:\Open and source D:\Src, D:\Open\Bolts\cat.xml becomes D:\Src\Bolts\cat.xml.
                // Replace acts on every occurrence in the string.
                srcBoltCatalogFullPath = srcBoltCatalogFullPath.Replace(loadedProjectPath, srcProject);

                // Only a catalog inside the source project is synced; a catalog resolved outside
                // it produces no field.
                if (srcBoltCatalogFullPath.StartsWith(srcProject))
                {
                    // The target path mirrors the source path by swapping the project roots, e.g.
                    // D:\Src\Bolts\cat.xml becomes D:\Tgt\Bolts\cat.xml.
                    string tgtBoltCatalogFullPath = srcBoltCatalogFullPath.Replace(srcProject, tgtProject);

                    // Presence is checked both in the archive and on disk for each side, since the
                    // catalog may be stored either way.
                    bool srcExists = srcZipArchiveManager.FileExists(srcBoltCatalogFullPath);
                    bool tgtExists = tgtZipArchiveManager.FileExists(tgtBoltCatalogFullPath);

                    bool srcDiskExists = File.Exists(srcBoltCatalogFullPath);
                    bool tgtDiskExists = File.Exists(tgtBoltCatalogFullPath);

                    if (srcDiskExists || srcExists)
                    {
                        // srcProject may lack a trailing separator, so the leading separator left
                        // after Substring is trimmed: D:\Src\Bolts\cat.xml gives \Bolts\cat.xml
                        // and then Bolts\cat.xml.
                        string relSrcBoltCatalog = srcBoltCatalogFullPath.Substring(srcProject.Length).TrimStart('\\', '/');

                        // Absent from the target in both forms means New; present in either form
                        // means the content is compared instead.
                        if (!tgtDiskExists && !tgtExists)
                        {
                            syncItemPlantDataMngSettings.AddField(
                                PlantToolsResources.PlantExpressToolsSettings,
                                "",
                                relSrcBoltCatalog,
                                SyncStatus.New);
                        }
                        else
                        {
                            // The archive-based comparison is chosen when the source archive holds
                            // the catalog; otherwise the two paths are compared directly.
                            bool filesSame = srcExists
                                ? FilesHaveSameContent(srcZipArchiveManager, srcBoltCatalogFullPath, tgtZipArchiveManager, tgtBoltCatalogFullPath)
                                : FilesHaveSameContent(srcBoltCatalogFullPath, tgtBoltCatalogFullPath);

                            if (!filesSame)
                            {
                                syncItemPlantDataMngSettings.AddField(
                                    PlantToolsResources.PlantExpressToolsSettings,
                                    relSrcBoltCatalog,
                                    relSrcBoltCatalog,
                                    SyncStatus.Modified);

                                AddFileToBackup(relSrcBoltCatalog);
                            }
                        }
                    }
                }
            }

            // The three symbol-palette files are independent options, each synced as a single
            // settings file.
            if (SyncPETSettings.SyncSymbolsCategories)
            {
                string relSymbolsCategoriesFile = Path.Combine(@"ACPlantTools\PlantExpressTools\SymbolsPalette\", "SymbolsPaletteCategories.xml");
                AddSyncFieldForSettingsFile(srcProject, tgtProject, relSymbolsCategoriesFile, syncItemPlantDataMngSettings, PlantToolsResources.PlantExpressToolsSettings);
            }

            if (SyncPETSettings.SyncSymbolsState)
            {
                string relSymbolsStateFile = Path.Combine(@"ACPlantTools\PlantExpressTools\SymbolsPalette\", "SymbolsPaletteState.xml");
                AddSyncFieldForSettingsFile(srcProject, tgtProject, relSymbolsStateFile, syncItemPlantDataMngSettings, PlantToolsResources.PlantExpressToolsSettings);
            }

            if (SyncPETSettings.SyncSymbolsCustomClasses)
            {
                string relSymbolsCustomClassFile = Path.Combine(@"ACPlantTools\PlantExpressTools\SymbolsPalette\", "SymbolsPaletteCustomClasses.xml");
                AddSyncFieldForSettingsFile(srcProject, tgtProject, relSymbolsCustomClassFile, syncItemPlantDataMngSettings, PlantToolsResources.PlantExpressToolsSettings);
            }

            //check Calc config collection
            string relSrcCalcConfigCollFile = Path.Combine(@"ACPlantTools\PlantExpressTools\Calculations", "CalculationConfiguration.Collection.xml");
            // The target's collection index files are registered for backup whenever they exist,
            // with no comparison, because SynchronizeInternal regenerates all three after applying
            // the fields.
            string tgtCalcConfigCollFile = Path.Combine(tgtProject, relSrcCalcConfigCollFile);
            if (tgtZipArchiveManager.FileExists(tgtCalcConfigCollFile))
            {
                AddFileToBackup(relSrcCalcConfigCollFile);
            }

            //check List config collection
            string relSrcListConfigCollFile = Path.Combine(@"ACPlantTools\PlantExpressTools\ListConfigurations", "LegendConfiguration.Collection.xml");
            string tgtListConfigCollFile = Path.Combine(tgtProject, relSrcListConfigCollFile);
            if (tgtZipArchiveManager.FileExists(tgtListConfigCollFile))
            {
                AddFileToBackup(relSrcListConfigCollFile);
            }

            //check selection list config collection
            string relSrcSelectionListConfigCollFile = Path.Combine(@"ACPlantTools\PlantExpressTools\SelectionLists", "SelectionListSettings.Collection.xml");
            string tgtSelectionListConfigCollFile = Path.Combine(tgtProject, relSrcSelectionListConfigCollFile);
            if (tgtZipArchiveManager.FileExists(tgtSelectionListConfigCollFile))
            {
                AddFileToBackup(relSrcSelectionListConfigCollFile);
            }
        }

        /// <summary>
        /// Applies the fields recorded by PreSyncInternal to the target in order, then regenerates
        /// the target's three collection index files from the files present. Each field is resolved
        /// against the target archive first and the file system second. A failure on any field is
        /// wrapped in a PlantSyncException and ends the method, so later fields are not applied and
        /// the index files are not rebuilt.
        /// </summary>
        protected override void SynchronizeInternal()
        {
            string srcProject = _prjSyncer.GetSourceProjectPath();
            string tgtProject = _prjSyncer.GetTargetProjectPath();
            // Collaboration projects need file check-out and server-side registration of misc
            // files; local projects only need registration in the project.
            bool isTargetCloudProject = _prjSyncer.TargetProject.IsCollaborationProject();
            
            PTZipFileManager srcZipArchiveManager = new PTZipFileManager(srcProject);
            PTZipFileManager tgtZipArchiveManager = new PTZipFileManager(tgtProject);

            // With no item, nothing is applied and the collection index files are not rebuilt
            // either.
            if (!_items.Any())
                return;
            // Only the first item is read, matching the single item PreSyncInternal adds.
            foreach (SyncItemField field in _items[0].Fields)
            {
                //if uncheckd this field then not sync
                if (field.DisabledFromPresnc)
                {
                    // Fields the user unchecked are skipped and only traced at debug level.
                    Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}",
                        field.Name, field.DisabledFromPresnc);
                    continue;
                }
                
                // Both paths join a project root and a relative value with a separator by plain
                // concatenation. For New fields, fromSyncFolder is built from the empty
                // ActualValue, so the New branch rebuilds its source path from NewValue.
                string fromSyncFolder = srcProject + Path.DirectorySeparatorChar + field.ActualValue;
                string toSyncFolder = tgtProject + Path.DirectorySeparatorChar + field.NewValue;

                // NotModified needs no action; PreSyncInternal creates only New, Modified and
                // Deleted fields.
                switch (field.Status)
                {
                    case SyncStatus.NotModified:
                        break;
                    case SyncStatus.Modified:
                        try
                        {
                            // When the target copy lives in the archive, the bytes are read from
                            // the source archive under the same relative path and written to the
                            // target archive entry.
                            if (tgtZipArchiveManager.FileExists(toSyncFolder))
                            {
                                byte[] xmlData = srcZipArchiveManager.ReadFileBytesFromZip(srcProject + Path.DirectorySeparatorChar + field.ActualValue);
                                tgtZipArchiveManager.AddFileToZip(tgtProject + Path.DirectorySeparatorChar + field.NewValue, xmlData);
                            }
                            else
                            {
                                // Otherwise the file is copied on disk, overwriting the target. In
                                // a collaboration project an existing target file is checked out
                                // first, and it is checked back in only when that check-out
                                // returned true.
                                bool checkoutDone = false;
                                if (File.Exists(toSyncFolder) && isTargetCloudProject)
                                {
                                    checkoutDone = _prjSyncer.TargetProject.CheckOutFile(toSyncFolder, "Misc");
                                }
                                File.Copy(fromSyncFolder, tgtProject + Path.DirectorySeparatorChar + field.NewValue, true);
                                if (File.Exists(toSyncFolder) && checkoutDone)
                                {
                                    _prjSyncer.TargetProject.CheckInFile(toSyncFolder, "Misc");
                                }
                            }
                        }
                        catch (System.Exception ex)
                        {
                            // Any exception from the read, copy, check-out or check-in is wrapped
                            // with both full paths and rethrown.
                            throw new PlantSyncException(string.Format(PlantToolsResources.SyncEx_CannotCopySourceToTarget, fromSyncFolder, toSyncFolder), ex);
                        }
                        break;
                    case SyncStatus.New:
                        try
                        {
                            // The source path is built from NewValue because ActualValue is empty
                            // for New fields.
                            if (srcZipArchiveManager.FileExists(srcProject + Path.DirectorySeparatorChar + field.NewValue))
                            {
                                // An entry already present in the target archive is left
                                // untouched, so a New field never overwrites it.
                                if (!tgtZipArchiveManager.FileExists(toSyncFolder))
                                {
                                    byte[] xmlData = srcZipArchiveManager.ReadFileBytesFromZip(srcProject + Path.DirectorySeparatorChar + field.NewValue);
                                    tgtZipArchiveManager.AddFileToZip(toSyncFolder, xmlData);
                                }
                            }
                            else
                            {
                                // The target subfolder is created first so File.Copy does not fail
                                // on a missing directory; CreateDirectory does nothing when the
                                // folder already exists.
                                Directory.CreateDirectory(tgtProject + Path.DirectorySeparatorChar + Path.GetDirectoryName(field.NewValue));
                                // File.Copy without the overwrite flag throws on an existing file,
                                // so the copy is skipped in that case.
                                if (!File.Exists(toSyncFolder))
                                {
                                    File.Copy(srcProject + Path.DirectorySeparatorChar + field.NewValue, toSyncFolder);
                                }

                                // Registration runs only when a target file exists, whether just
                                // copied or already there, and only for files the source project
                                // lists as misc files.
                                if (File.Exists(toSyncFolder))
                                {
                                    if (_prjSyncer.SourceProject.ExistsInMiscProject(
                                            srcProject + Path.DirectorySeparatorChar + field.NewValue))
                                    {
                                        // Collaboration targets register the file on the server;
                                        // local targets register it in the project.
                                        if (isTargetCloudProject )
                                        {
                                            _prjSyncer.TargetProject.AddMiscFileToServer(toSyncFolder);
                                        }
                                        else
                                        {
                                            _prjSyncer.TargetProject.AddMiscFileToProject(toSyncFolder);
                                        }
                                    }
                                }
                            }
                        }
                        catch (System.Exception ex)
                        {
                            throw new PlantSyncException(string.Format(PlantToolsResources.SyncEx_CannotCopySourceToTarget, fromSyncFolder, toSyncFolder), ex);
                        }
                        break;
                    case SyncStatus.Deleted:
                        try
                        {
                            // Deleted fields have an empty NewValue, so the target path is rebuilt
                            // from ActualValue.
                            toSyncFolder = tgtProject + Path.DirectorySeparatorChar + field.ActualValue;
                            if (tgtZipArchiveManager.FileExists(toSyncFolder))
                            {
                                // Archive entries are removed through the archive manager; on-disk
                                // files are handled in the branch below.
                                tgtZipArchiveManager.RemoveFileFromZip(toSyncFolder, true);
                            }
                            else if (File.Exists(toSyncFolder))
                            {
                                // The file is unregistered from the server or project before it is
                                // deleted from disk.
                                if (isTargetCloudProject)
                                {
                                    _prjSyncer.TargetProject.RemoveMiscFileFromServer(toSyncFolder);
                                }
                                else
                                {
                                    _prjSyncer.TargetProject.RemoveMiscFileFromProject(toSyncFolder);
                                }
                                File.Delete(toSyncFolder);
                            }
                        }
                        catch (System.Exception ex)
                        {
                            // This message is filled with the relative ActualValue and NewValue,
                            // not full paths.
                            throw new PlantSyncException(string.Format(PlantToolResources.Resources.PlantToolsResources.SyncEx_CannotCopySourceToTarget, field.ActualValue, field.NewValue), ex);
                        }
                        break;
                }
            }

            // The three index files are rewritten only after every field has been applied, so they
            // list the .calc, .lgdcf and .slcf files found in the target archive, including ones
            // just added or removed.
            HandleCalcConfigCollectionSync(tgtProject, isTargetCloudProject);
            HandleListConfigCollectionSync(tgtProject, isTargetCloudProject);
            HandleSelectionListConfigCollectionSync(tgtProject, isTargetCloudProject);
        }

        /// <summary>
        /// Turns referenced data-source paths into source-relative form and appends each to target
        /// once. Paths are first rebased from the currently open project onto the source project,
        /// then passed through SettingsBase.FilterPaths with the source root, then stripped of
        /// srcPrefix; a path not under the prefix is kept whole. A data source shared by two
        /// configurations is therefore listed once.
        /// </summary>
        private static void CollectDataSourceRelPaths(List<string> additionalFiles, string srcProject, string srcPrefix, List<string> target)
        {
            // A null or empty list adds nothing.
            if (additionalFiles == null || additionalFiles.Count == 0)
                return;
            // Same rebasing rule as for the bolt catalog: with no open project, the source path
            // replaces itself and the paths are unchanged.
            string loadedProjectPath = PlantApp.CurrentProject?.ProjectFolderPath;
            if (string.IsNullOrEmpty(loadedProjectPath))
            {
                loadedProjectPath = srcProject;
            }
            foreach (string p in SettingsBase.FilterPaths(additionalFiles.Select(p => p.Replace(loadedProjectPath, srcProject)).ToList(), srcProject))
            {
                string rel = p.StartsWith(srcPrefix) ? p.Substring(srcPrefix.Length) : p;
                // Contains is a linear scan that keeps target free of duplicates across repeated
                // calls for different configurations.
                if (!target.Contains(rel))
                    target.Add(rel);
            }
        }

        /// <summary>
        /// Reports one fixed settings file, looked up only in the two archives. It adds nothing
        /// when the source lacks the file, New when only the source has it, and Modified with a
        /// backup registration when both have it with different content. A file present only in the
        /// target is never reported, so these settings are not deleted by sync.
        /// </summary>
        private void AddSyncFieldForSettingsFile(string srcProject, string tgtProject, string relativePath, SyncItem item, string resourceName)
        {
            string srcFullPath = Path.Combine(srcProject, relativePath);
            string tgtFullPath = Path.Combine(tgtProject, relativePath);

            // New archive managers are created on each call rather than shared with the caller's.
            PTZipFileManager srcZipArchiveManager = new PTZipFileManager(srcProject);
            PTZipFileManager tgtZipArchiveManager = new PTZipFileManager(tgtProject);

            bool srcFileExists = srcZipArchiveManager.FileExists(srcFullPath);
            bool tgtFileExists = tgtZipArchiveManager.FileExists(tgtFullPath);
            if (!srcFileExists)
                return;

            if (!tgtFileExists)
            {
                item.AddField(resourceName, "", relativePath, SyncStatus.New);
                return;
            }

            bool filesSame = FilesHaveSameContent(srcZipArchiveManager, srcFullPath, tgtZipArchiveManager, tgtFullPath);
            if (!filesSame)
            {
                item.AddField(resourceName, relativePath, relativePath, SyncStatus.Modified);
                AddFileToBackup(relativePath);
            }
        }

        /// <summary>
        /// Regenerates the target's calculation index from the .calc files in its archive, after
        /// pointing the static ProjectFolderPath at the target. The index stores file names only,
        /// so Sub\Pump.calc is listed as Pump.calc. When the folder is absent, an empty collection
        /// is still written.
        /// </summary>
        private void HandleCalcConfigCollectionSync(string tgtProjectPath, bool isTargetCloudProject)
        {
            string tgtCalcConfigFilesFolder = Path.Combine(tgtProjectPath, @"ACPlantTools\PlantExpressTools\Calculations");
            string tgtCalcConfigCollectionXml = Path.Combine(tgtCalcConfigFilesFolder, "CalculationConfiguration.Collection.xml");
            PTZipFileManager tgtZipArchiveManager = new PTZipFileManager(tgtProjectPath);
            CalculationConfigurationCollection.ProjectFolderPath = tgtProjectPath;
            CalculationConfigurationCollection collection = new CalculationConfigurationCollection();
            // Clear empties whatever the new collection starts with, so only files found in the
            // target are listed.
            collection.Collection.Clear();
            if (tgtZipArchiveManager.DirectoryExists(tgtCalcConfigFilesFolder))
            {
                foreach (string file in tgtZipArchiveManager.GetEntriesInPath(tgtCalcConfigFilesFolder, "*.calc", SearchOption.AllDirectories))
                {
                    collection.Add(Path.GetFileName(file));
                }
            }
            // The serialized collection is written into the target archive at the index path.
            tgtZipArchiveManager.WriteXmlToZip(tgtCalcConfigCollectionXml, collection);
        }

        /// <summary>
        /// Same regeneration for the legend index, listing .lgdcf file names and writing an empty
        /// index when the folder is missing.
        /// </summary>
        private void HandleListConfigCollectionSync(string tgtProjectPath, bool isTargetCloudProject)
        {
            string tgtListConfigFilesFolder = Path.Combine(tgtProjectPath, @"ACPlantTools\PlantExpressTools\ListConfigurations");
            string tgtListConfigCollectionXml = Path.Combine(tgtListConfigFilesFolder, "LegendConfiguration.Collection.xml");

            PTZipFileManager tgtZipArchiveManager = new PTZipFileManager(tgtProjectPath);
            LegendConfigurationCollection.ProjectFolderPath = tgtProjectPath;
            LegendConfigurationCollection collection = new LegendConfigurationCollection();
            collection.Collection.Clear();
            if (tgtZipArchiveManager.DirectoryExists(tgtListConfigFilesFolder))
            {
                foreach (string file in tgtZipArchiveManager.GetEntriesInPath(tgtListConfigFilesFolder, "*.lgdcf", SearchOption.AllDirectories))
                {
                    collection.Add(Path.GetFileName(file));
                }
            }
            tgtZipArchiveManager.WriteXmlToZip(tgtListConfigCollectionXml, collection);
        }

        /// <summary>
        /// Same regeneration for the selection-list index, listing .slcf file names and writing an
        /// empty index when the folder is missing.
        /// </summary>
        private void HandleSelectionListConfigCollectionSync(string tgtProjectPath, bool isTargetCloudProject)
        {
            string tgtSelListConfigFilesFolder = Path.Combine(tgtProjectPath,
                @"ACPlantTools\PlantExpressTools\SelectionLists");
            string tgtSelListConfigCollectionXml = Path.Combine(tgtSelListConfigFilesFolder, "SelectionListSettings.Collection.xml");

            PTZipFileManager tgtZipArchiveManager = new PTZipFileManager(tgtProjectPath);
            SelectionListSettingsCollection.ProjectFolderPath = tgtProjectPath;
            SelectionListSettingsCollection collection = new SelectionListSettingsCollection();
            collection.Collection.Clear();
            if (tgtZipArchiveManager.DirectoryExists(tgtSelListConfigFilesFolder))
            {
                foreach (string file in tgtZipArchiveManager.GetEntriesInPath(tgtSelListConfigFilesFolder, "*.slcf", SearchOption.AllDirectories))
                {
                    collection.Add(Path.GetFileName(file));
                }
            }
            tgtZipArchiveManager.WriteXmlToZip(tgtSelListConfigCollectionXml, collection);
        }
    }
}
