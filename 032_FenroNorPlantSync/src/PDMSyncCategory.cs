/*
 * Works out and then applies the differences between a source and a target project for link
 * configuration (.lcf) files and their additional setting files, top-level .sql scripts,
 * calculation configuration (.calc) files, the properties palette configuration XML and
 * relationship types. PreSyncInternal gathers project-relative paths on both sides and, for each
 * option set in PDMOptionsSyncInfo, adds New, Modified or Deleted fields to one flat SyncItem,
 * passing target files it would change to AddFileToBackup. SynchronizeInternal walks the fields of
 * _items[0], so it relies on that item having been built first. It copies or removes files through
 * PTZipFileManager or the plain file system, collects relationship-type fields into two lists,
 * then regenerates both collection XML files and saves relationship types in a single write. The
 * static ProjectFolderPath of both collection classes is shared state: it points at the source
 * during preview and at the target after synchronizing.
 */
using FenroNor.AcPlant;
using FenroNor.PlantToolResources.Resources;
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.ProcessPower.PlantInstance;
using FenroNor.PlantProjectConfig.Configs.PlantLinkConfig;
using FenroNor.PlantProjectConfig.Configs.CalculationConfig;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolsCommon;
using FenroNor.AcPlant.ACP;
using FenroNor.ElriTor.ACP;
namespace FenroNor.PlantSync
{
    /// <summary>
    /// Represents the Plant DataManager sync category
    /// </summary>
    internal class PDMSyncCategory : SyncCategory
    {

        /// <summary>
        /// Resolved through PlantToolLogger on every access; in this class it only logs fields
        /// skipped during synchronization.
        /// </summary>
        private static ILog Log { get { return PlantToolLogger.LogHelper.Log(); } }

        // ctor
        internal PDMSyncCategory(ProjectSynchronizer syncMng, PDMOptionsSyncInfo syncInfo) : base(syncMng, syncInfo)
        { }

        /// <summary>
        /// Uses the same resource string that titles the single SyncItem and labels most of its
        /// fields.
        /// </summary>
        public override string DisplayName
        {
            get { return PlantToolsResources.PlantDataManagerSettings; }
        }

        /// <summary>
        /// False because every field, whatever its kind, goes into one flat SyncItem rather than a
        /// tree.
        /// </summary>
        public override bool IsHierarchical
        {
            get { return false; }
        }

        /// <summary>
        /// Builds the preview by comparing relative paths, so the same relative path on both sides
        /// means "same file"; nothing here writes to either project except the static
        /// ProjectFolderPath settings.
        /// </summary>
        protected override void PreSyncInternal()
        {
            // add items "tree" to _items collection
            PDMOptionsSyncInfo sinfo = _syncInfo as PDMOptionsSyncInfo;
            // The "as" cast yields null for any other options type, and returning here leaves
            // _items without the item SynchronizeInternal reads.
            if (sinfo == null)
                return;

            // Both roots serve as prefixes that are stripped from found paths and later
            // re-attached with Path.Combine or concatenation.
            string srcProject = _prjSyncer.GetSourceProjectPath();
            string tgtProject = _prjSyncer.GetTargetProjectPath();

            // *** Get Link Config data *** //

            // Get the source project's LinkConfiguration.Collection.xml file
            // <project folder>\ACPlantTools\PlantLink\LinkConfigurations\LinkConfiguration.Collection.xml
            string sLinkConfigFolder = @"ACPlantTools\PlantLink\LinkConfigurations";
            // Absolute folder and collection file of the source; the folder's parent is also where
            // the top-level .sql scripts are searched.
            string sLinkConfigInternalFolder = Path.Combine(srcProject, sLinkConfigFolder);
            string sLinkConfigInternalFile = Path.Combine(sLinkConfigInternalFolder, "LinkConfiguration.Collection.xml");

            // e.g. "ACPS_MSP_OTL1.lcf" is the content in ""LinkConfiguration.Collection.xml"
            string strAuxSrcPrj;
            // The trailing separator makes prefix stripping remove it too: "C:\P" becomes "C:\P\",
            // and "C:\P\ACPlantTools\x.lcf" minus 5 characters is "ACPlantTools\x.lcf"; it also
            // stops "C:\P2\..." from counting as inside "C:\P".
            if (!srcProject.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                strAuxSrcPrj = srcProject + System.IO.Path.DirectorySeparatorChar;
            else
                strAuxSrcPrj = srcProject;

            string strAuxTgtPrj;
            // Same normalisation for the target root, used only when stripping target entries.
            if (!tgtProject.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                strAuxTgtPrj = tgtProject + System.IO.Path.DirectorySeparatorChar;
            else
                strAuxTgtPrj = tgtProject;

            // One manager per project root; existence checks, listings and comparisons below go
            // through them.
            PTZipFileManager srcZip = new PTZipFileManager(srcProject);
            PTZipFileManager tgtZip = new PTZipFileManager(tgtProject);
            // List Variables
            List<string> listLinkConfigFiles = new List<string>();
            // Holds whatever paths GetAdditionalSettingFiles returns after FilterPaths, relative
            // where they lie under the source root.
            List<string> listLinkConfigSqlFiles = new List<string>();
            // Filled from <source>\ACPlantTools (the parent of the link configuration folder), top
            // directory only, and only when the link configuration folder itself exists in the
            // source.
            List<string> listLinkConfigSqlFilesInFolder = new List<string>();
            // Holds the InternalFileName of each calculation configuration listed in the source
            // collection, made relative where possible.
            List<string> listCalcConfigFiles = new List<string>();

            // Without the source collection file both link lists stay empty, so add and overwrite
            // propose nothing for them and the removal step treats every target .lcf as extra;
            // ProjectFolderPath is set to the source here and to the target later in
            // HandleLinkConfigCollectionSync.
            if (srcZip.FileExists(sLinkConfigInternalFile))
            {
                // Load the Link Configuration Collection
                LinkConfigurationCollection.ProjectFolderPath = srcProject;

                // Loop through each <LinkName> element in the "LinkConfiguration.Collection.xml" file
                foreach (string linkName in LinkConfigurationCollection.Instance.Load().Collection)
                {
                    // Get the LinkConfiguration instance
                    LinkConfiguration linkConfig = LinkConfiguration.Load(linkName, true);

                    // Get the "InternalFileName" element's content, e.g. "ACPlantTools\PlantLink\LinkConfigurations\ACPS_MSP_OTL1.lcf"
                    string strInternalFileName = linkConfig.InternalFileName;

                    // Remove the begining project's path (e.g. <project folder>), so the result is (e.g. ACPlantTools\PlantLink\LinkConfigurations\ACPS_MSP_OTL1.lcf)
                    string strInternalFileNameRemainder = strInternalFileName.StartsWith(strAuxSrcPrj) ?
                        strInternalFileName.Substring(strAuxSrcPrj.Length) : strInternalFileName;

                    // Add to the list
                    listLinkConfigFiles.Add(strInternalFileNameRemainder);

                    // Get additional files
                    List<string> additionalFiles = new List<string>();
                    // The list is filled through the ref argument.
                    linkConfig.GetAdditionalSettingFiles(ref additionalFiles, false);

                    // files() may contain a set of filepaths, i.e. <project folder>\<any path>\<file>.<ext>
                    // The filepaths(), not existing in the target project, are copied into the target project folder with
                    // the same Project Directory substructure.
                    List<string> buildPaths = additionalFiles.Select(p => p.Replace(PlantApplication.CurrentProject.ProjectFolderPath, srcProject)).ToList();
                    // Paths are first rewritten by replacing the open project's folder with
                    // srcProject, an ordinal case-sensitive Replace; e.g.
                    // "D:\Open\ACPlantTools\a.sql" becomes "C:\P\ACPlantTools\a.sql", then
                    // stripped below to "ACPlantTools\a.sql". Paths left outside the source root
                    // stay absolute, and Path.Combine later returns such a path unchanged.
                    foreach (string strFilePath in FenroNor.PlantProjectConfig.Configs.SettingsBase.FilterPaths(buildPaths, srcProject))
                    {
                        // Remove the begining project's path (e.g. <project folder>), so the result is the needed subpath
                        string strFilePathRemainder = strFilePath.StartsWith(strAuxSrcPrj) ?
                            strFilePath.Substring(strAuxSrcPrj.Length) : strFilePath;

                        // Add to the list
                        listLinkConfigSqlFiles.Add(strFilePathRemainder);
                    }
                }
            }
            // ********************** //

            // *** Get Link Data Source SQL Files *** //
            if (srcZip.DirectoryExists(sLinkConfigInternalFolder))
            {
                // Get the project's current directory folder name
                string strProjectDirectory = Path.GetDirectoryName(sLinkConfigInternalFolder);

                // Fill the list with "<project folder>\ACPlantTools\*.sql" files,
                // e.g. <project folder>\ACPlantTools\stored_procedures_v5.sql
                foreach (string strSqlFilepath in srcZip.GetEntriesInPath(strProjectDirectory, "*.sql", SearchOption.TopDirectoryOnly))
                {
                    //Remove the begining project's path (e.g. <project folder>), so the result is the needed subpath
                    string strSqlFilePathRemainder = strSqlFilepath.StartsWith(strAuxSrcPrj) ?
                        strSqlFilepath.Substring(strAuxSrcPrj.Length) : strSqlFilepath;

                    // Add to the list
                    listLinkConfigSqlFilesInFolder.Add(strSqlFilePathRemainder);
                }
            }
            // ********************** //

            // *** Get Calc Config data *** //
            string sCalcFolder = @"ACPlantTools\PlantExpressTools\Calculations";
            // Calculation files are found through their own collection, parallel to the link
            // configuration block above.
            string sCalcConfigInternalFolder = Path.Combine(srcProject, sCalcFolder);
            string sCalcConfigInternalFile = Path.Combine(sCalcConfigInternalFolder, "CalculationConfiguration.Collection.xml");
            // Without this collection file listCalcConfigFiles stays empty, so removal would
            // propose every target .calc.
            if (srcZip.FileExists(sCalcConfigInternalFile))
            {
                // Static state shared with HandleCalcConfigCollectionSync, which later points it
                // at the target.
                CalculationConfigurationCollection.ProjectFolderPath = srcProject;

                // Unlike link configurations, which load by name, each entry here is combined with
                // the calculation folder to give the file passed to Load.
                foreach (string calculationConfigurationName in CalculationConfigurationCollection.Instance.Load().Collection)
                {
                    // Get the CalculationConfiguration instance
                    string calculationConfigurationFile = Path.Combine(sCalcConfigInternalFolder, calculationConfigurationName);
                    // Loaded from the source folder even though the collection entry holds only a
                    // name.
                    CalculationConfiguration calculationConfig = CalculationConfiguration.Load(calculationConfigurationFile, false);

                    // Get the "InternalFileName" element's content
                    string calculationFileName = calculationConfig.InternalFileName;
                    // An InternalFileName not under the source root stays absolute and will not
                    // match any target relative path.
                    string calculationFileNameRemainder = calculationFileName.StartsWith(strAuxSrcPrj) ?
                        calculationFileName.Substring(strAuxSrcPrj.Length) : calculationFileName;

                    // Add to the list
                    listCalcConfigFiles.Add(calculationFileNameRemainder);
                }
            }
            // ********************** //

            // *** Check Target files that will be compared *** //
            // Get the Link Configuration files of the target project
            string sLinkConfigFolderTgt = Path.Combine(tgtProject, sLinkConfigFolder);
            // Target sets use HashSet<string> with the default comparer, so matching against the
            // source lists is case- and separator-sensitive; duplicates collapse.
            HashSet<string> setLinkConfigFilesTgt = new HashSet<string>();
            // A missing target folder leaves the set empty, so every source .lcf becomes a New
            // candidate.
            if (tgtZip.DirectoryExists(sLinkConfigFolderTgt))
            {
                //.lcf
                var entriesLinkConfigFilesTgt = tgtZip.GetEntriesInPath(sLinkConfigFolderTgt, "*.lcf", SearchOption.AllDirectories);

                // Entries come from all subdirectories, while the source list holds only
                // configurations named in the collection.
                foreach (string strFilePath in entriesLinkConfigFilesTgt)
                {
                    // Remove the begining project's path (e.g. <project folder>), so the result is the needed subpath
                    string strFileSubPath = strFilePath.StartsWith(strAuxTgtPrj) ?
                        strFilePath.Substring(strAuxTgtPrj.Length) : strFilePath;

                    // Add to the list
                    setLinkConfigFilesTgt.Add(strFileSubPath);
                }
            }

            // Get the Link Configuration's SQL files of the target project
            HashSet<string> setLinkConfigDataSourceFilesTgt = new HashSet<string>();
            // The parent of the target link folder, <target>\ACPlantTools, searched recursively,
            // whereas source scripts are taken from the top directory only; source paths are
            // looked up in this set by exact relative path.
            string sLinkConfigDataSourceFolderTgt = Path.GetDirectoryName(sLinkConfigFolderTgt);
            // A missing folder leaves the set empty, making every source top-level script New
            // under SynchronizeSQLScriptFile.
            if (tgtZip.DirectoryExists(sLinkConfigDataSourceFolderTgt))
            {
                //.sql
                var entriesLinkConfigSqlFilesTgt = tgtZip.GetEntriesInPath(sLinkConfigDataSourceFolderTgt, "*.sql", SearchOption.AllDirectories);

                // Same prefix stripping as for the .lcf set.
                foreach (string strFilePath in entriesLinkConfigSqlFilesTgt)
                {
                    // Remove the begining project's path (e.g. <project folder>), so the result is the needed subpath
                    string strFileSubPath = strFilePath.StartsWith(strAuxTgtPrj) ?
                        strFilePath.Substring(strAuxTgtPrj.Length) : strFilePath;

                    // Add to the list
                    setLinkConfigDataSourceFilesTgt.Add(strFileSubPath);
                }
            }

            // Get the Calc Config files of the target project
            string sCalcConfigFolderTgt = Path.Combine(tgtProject, sCalcFolder);
            // Target .calc files, searched recursively, used by the add, overwrite and remove
            // calculation options.
            HashSet<string> setCalcConfigFilesTgt = new HashSet<string>();
            // An empty set here makes every source calculation file New and proposes no deletions.
            if (tgtZip.DirectoryExists(sCalcConfigFolderTgt))
            {
                //.calc
                var entriesCalcConfigFilesTgt = tgtZip.GetEntriesInPath(sCalcConfigFolderTgt, "*.calc", SearchOption.AllDirectories);

                foreach (string strFilePath in entriesCalcConfigFilesTgt)
                {
                    // Entries outside the target root keep their absolute path and so never match
                    // a source entry.
                    string strFileSubPath = strFilePath.StartsWith(strAuxTgtPrj) ?
                        strFilePath.Substring(strAuxTgtPrj.Length) : strFilePath;

                    // Add to the list
                    setCalcConfigFilesTgt.Add(strFileSubPath);
                }
            }
            // ********************** //

            var itemTree = new SyncItem(PlantToolsResources.PlantDataManagerSettings);
            // The only item this class adds; SynchronizeInternal reads it back as _items[0].
            _items.Add(itemTree);

            // add Link Configuration
            if (sinfo.AddLinkConfigurationFile)
            {
                // add linkConfig file from source only if it doesn't already exist
                foreach (string strLinkConfigFile in listLinkConfigFiles)
                {
                    // New fields carry an empty actual value and the relative path as new value;
                    // SynchronizeInternal copies from srcProject plus NewValue.
                    if (!setLinkConfigFilesTgt.Contains(strLinkConfigFile))
                        itemTree.AddField(PlantToolsResources.PlantDataManagerSettings, @"", strLinkConfigFile, SyncStatus.New);
                }

                // add LinkConfig's LinkSql file if not existent
                foreach (string strLinkSqlFile in listLinkConfigSqlFiles)
                {
                    // Build the target project's path
                    string tgtFilePath = Path.Combine(tgtProject, strLinkSqlFile);

                    // Existence is checked both through the manager and on disk, since these files
                    // may live in either place.
                    if (!tgtZip.FileExists(tgtFilePath) && !File.Exists(tgtFilePath))
                        itemTree.AddField(PlantToolsResources.PlantDataManagerSettings, @"", strLinkSqlFile, SyncStatus.New);
                }
            }

            // overwrite Link Configuration
            if (sinfo.OverwriteLinkDataSourceFile)
            {
                // Runs over every additional setting file, whether or not the target holds it.
                foreach (string strLinkSqlFile in listLinkConfigSqlFiles)
                {
                    // Build the source project's child file path
                    string srcFilePath = Path.Combine(srcProject, strLinkSqlFile);

                    // Build the target project's file path
                    string tgtFilePath = Path.Combine(tgtProject, strLinkSqlFile);

                    // The manager overload is used when the source manager holds the file,
                    // otherwise the path-only overload.
                    bool sameContent = srcZip.FileExists(srcFilePath) ?
                        FilesHaveSameContent(srcZip, srcFilePath, tgtZip, tgtFilePath) : FilesHaveSameContent(srcFilePath, tgtFilePath);

                    if (!sameContent)
                    {
                        // Modified fields use the same relative path as actual and new value, so
                        // the copy goes from source to the same spot in the target.
                        itemTree.AddField(PlantToolsResources.PlantDataManagerSettings, strLinkSqlFile, strLinkSqlFile, SyncStatus.Modified);
                        // The target copy is passed to AddFileToBackup since it is about to be
                        // overwritten.
                        AddFileToBackup(strLinkSqlFile);
                    }
                }
            }

            // Compares every source .lcf with its target counterpart, without first checking the
            // target set.
            if (sinfo.OverwriteLinkConfigurationFile)
            {
                foreach (string strLinkConfigFile in listLinkConfigFiles)
                {
                    // Build the source project's child file path
                    string srcFilePath = Path.Combine(srcProject, strLinkConfigFile);

                    // Build the target project's file path
                    string tgtFilePath = Path.Combine(tgtProject, strLinkConfigFile);

                    // Any difference in content yields a Modified field.
                    bool toAdd = !(FilesHaveSameContent(srcZip, srcFilePath, tgtZip, tgtFilePath));

                    if (toAdd)
                    {
                        itemTree.AddField(PlantToolsResources.PlantDataManagerSettings, strLinkConfigFile, strLinkConfigFile, SyncStatus.Modified);
                        // Registered for backup so the overwritten target .lcf can be recovered.
                        AddFileToBackup(strLinkConfigFile);
                    }
                }
            }

            // Proposes deleting target .lcf files that the source collection does not list.
            if (sinfo.RemoveLinkConfigurationFile)
            {
                // i.e. "ACPlantTools\PlantLink\LinkConfigurations\LinkConfiguration.Collection.xml"
                string linkConfigCollectionFilePathRel =
                    Path.Combine(sLinkConfigFolder, "LinkConfiguration.Collection.xml");

                // Iterates target entries only; source-only files are handled by the add option.
                foreach (string strLinkConfigFilePathRel in setLinkConfigFilesTgt)
                {
                    // Avoid removing backup files
                    if (strLinkConfigFilePathRel.EndsWith(".bak"))
                    {
                        // Entries ending in ".bak" are skipped and kept.
                        continue;
                    }

                    // Avoid removing "LinkConfiguration.Collection.xml"
                    if (strLinkConfigFilePathRel == linkConfigCollectionFilePathRel)
                    {
                        // The collection file is skipped because SynchronizeInternal regenerates
                        // it.
                        continue;
                    }

                    // Still listed by the source, so it is kept.
                    if (listLinkConfigFiles.Contains(strLinkConfigFilePathRel))
                        continue;

                    // Avoid removing the LinkConfig's SQL scripts
                    if (listLinkConfigSqlFiles.Contains(strLinkConfigFilePathRel))
                        continue;

                    // Avoid removing the project's root SQL scripts
                    if (listLinkConfigSqlFilesInFolder.Contains(strLinkConfigFilePathRel))
                        continue;

                    // Avoid removing calc config files
                    if (listCalcConfigFiles.Contains(strLinkConfigFilePathRel))
                        continue;

                    // Deleted fields carry the target relative path as actual value and an empty
                    // new value; SynchronizeInternal rebuilds the target path from ActualValue.
                    itemTree.AddField(PlantToolsResources.PlantDataManagerSettings, strLinkConfigFilePathRel, "", SyncStatus.Deleted);
                    // Backed up before the deletion takes place.
                    AddFileToBackup(strLinkConfigFilePathRel);
                }
            }

            // Only the top-level ACPlantTools scripts of the source are compared; target scripts
            // missing from the source are never proposed for deletion.
            if (sinfo.SynchronizeSQLScriptFile)
            {
                // browse the source's root SQL scripts
                foreach (string filePathRel in listLinkConfigSqlFilesInFolder)
                {
                    // Looked up in the recursively built target set by exact relative path.
                    bool exists = setLinkConfigDataSourceFilesTgt.Contains(filePathRel);

                    // Build the source project's child file path
                    string srcFilePath = Path.Combine(srcProject, filePathRel);

                    // Build the target project's file path
                    string tgtFilePath = Path.Combine(tgtProject, filePathRel);

                    // Absent in the target: proposed as New; present: compared below.
                    if (!exists)
                    {
                        // propose to add
                        itemTree.AddField(PlantToolsResources.PlantDataManagerSettings, @"", filePathRel, SyncStatus.New);
                    }
                    else
                    {
                        // Differing content makes a Modified field and a backup entry.
                        bool toUpdate = !(FilesHaveSameContent(srcZip, srcFilePath, tgtZip, tgtFilePath));

                        if (toUpdate)
                        {
                            itemTree.AddField(PlantToolsResources.PlantDataManagerSettings, filePathRel, filePathRel, SyncStatus.Modified);
                            AddFileToBackup(filePathRel);
                        }
                    }
                }
            }

            // add Calculation Configuration
            if (sinfo.AddCalculationConfigurationFile)
            {
                // add calcConfig file from source only if it doesn't already exist
                foreach (string strCalcConfigFile in listCalcConfigFiles)
                {
                    // Only source calculation files whose relative path is missing from the target
                    // set are proposed.
                    if (!setCalcConfigFilesTgt.Contains(strCalcConfigFile))
                        itemTree.AddField(PlantToolsResources.PlantDataManagerSettings, @"", strCalcConfigFile, SyncStatus.New);
                }
            }

            // Unlike link configurations, overwrite is limited to files the target already has;
            // missing ones are left to the add option.
            if (sinfo.OverwriteCalculationConfigurationFile)
            {
                // browse the calcConfig source files
                foreach (string strCalcConfigFile in listCalcConfigFiles)
                {
                    // find the file in the target project
                    if (setCalcConfigFilesTgt.Contains(strCalcConfigFile))
                    {
                        // Build the source project's child file path
                        string srcFilePath = Path.Combine(srcProject, strCalcConfigFile);

                        // Build the target project's file path
                        string tgtFilePath = Path.Combine(tgtProject, strCalcConfigFile);

                        // A Modified field is produced only when the contents differ.
                        bool toUPdate = !(FilesHaveSameContent(srcZip, srcFilePath, tgtZip, tgtFilePath));

                        if (toUPdate)
                        {
                            itemTree.AddField(PlantToolsResources.PlantDataManagerSettings, strCalcConfigFile, strCalcConfigFile, SyncStatus.Modified);
                            // The overwritten target calculation file is registered for backup.
                            AddFileToBackup(strCalcConfigFile);
                        }
                    }
                }
            }

            // remove Calculation Configuration
            if (sinfo.RemoveCalculationConfigurationFile)
            {
                // browse the calcConfig target files
                foreach (string strCalcConfigFile in setCalcConfigFilesTgt)
                {
                    // A target calculation file missing from the source list is proposed for
                    // deletion, e.g. "ACPlantTools\PlantExpressTools\Calculations\old.calc".
                    if (!listCalcConfigFiles.Contains(strCalcConfigFile))
                    {
                        // Empty new value marks a deletion; ActualValue gives the target file.
                        itemTree.AddField(PlantToolsResources.PlantDataManagerSettings, strCalcConfigFile, "", SyncStatus.Deleted);
                        AddFileToBackup(strCalcConfigFile);
                    }
                }
            }

            // PropertiesPalette
            if (sinfo.SynchronizePropertiesPalette)
            {
                // Relative location of the single palette file compared by this option.
                string sPropertiesPaletteConfigFolder = @"ACPlantTools\PlantExpressTools\ClassesAndProperties";
                string sPropertiesPaletteConfigFile =
                    Path.Combine(sPropertiesPaletteConfigFolder, "PropertiesPaletteConfiguration.xml");

                // Build the source project's file path
                var sPropPalConfigFile = Path.Combine(srcProject, sPropertiesPaletteConfigFile);
                // Build the target project's file path
                var tPropPalConfigFile = Path.Combine(tgtProject, sPropertiesPaletteConfigFile);

                // Both checks go through the managers only, unlike the SQL add check that also
                // looks on disk.
                bool existsInSource = srcZip.FileExists(sPropPalConfigFile);
                bool existsInTarget = tgtZip.FileExists(tPropPalConfigFile);

                // A palette file missing from the source yields no field, so the target copy is
                // never deleted.
                if (existsInSource)
                {
                    // Absent in target: New; present: compared below.
                    if (!existsInTarget)
                    {
                        itemTree.AddField(PlantToolsResources.PlantDataManagerSettings, @"", sPropertiesPaletteConfigFile, SyncStatus.New);
                    }
                    else
                    {
                        // A differing palette file becomes Modified and is registered for backup.
                        bool toWrite = !(FilesHaveSameContent(srcZip, sPropPalConfigFile, tgtZip, tPropPalConfigFile));

                        if (toWrite)
                        {
                            itemTree.AddField(PlantToolsResources.PlantDataManagerSettings, sPropertiesPaletteConfigFile, sPropertiesPaletteConfigFile, SyncStatus.Modified);
                            AddFileToBackup(sPropertiesPaletteConfigFile);
                        }
                    }
                }
            }

            // Add relationship types
            if (sinfo.AddRelationshipTypes)
            {
                // Both files are read fresh here and again under the remove option.
                ACPRelationshipTypes sourceAcpRelTypes = _prjSyncer.SourceProject.GetACPRelationshipTypesFromFile();
                ACPRelationshipTypes targetAcpRelTypes = _prjSyncer.TargetProject.GetACPRelationshipTypesFromFile();

                // The suffix forms the field name "ACPRelationshipTypes (XML)", which
                // SynchronizeInternal matches exactly to pick these fields out.
                ProcessAddRelationshipTypes(sourceAcpRelTypes, targetAcpRelTypes, @"(XML)", itemTree);
            }

            // Remove relationship types
            if (sinfo.RemoveRelationshipTypes)
            {
                // Reloaded rather than shared with the add block, so each option works on its own
                // read.
                ACPRelationshipTypes sourceAcpRelTypes = _prjSyncer.SourceProject.GetACPRelationshipTypesFromFile();
                ACPRelationshipTypes targetAcpRelTypes = _prjSyncer.TargetProject.GetACPRelationshipTypesFromFile();

                // Same suffix, so removal fields carry the same name as the add fields.
                ProcessRemoveRelationshipTypes(sourceAcpRelTypes, targetAcpRelTypes, @"(XML)", itemTree);
            }

            // backup files:

            // Backup "LinkConfiguration.Collection.xml" in target folder
            string linkConfigCollectionBakFilePathRel =
                Path.Combine(sLinkConfigFolder, "LinkConfiguration.Collection.xml");

            // Full path
            var linkConfigCollectionFilePathTgt = Path.Combine(tgtProject, linkConfigCollectionBakFilePathRel);

            // The target collection file is registered whenever it exists, regardless of options,
            // because SynchronizeInternal always rewrites it.
            if (tgtZip.FileExists(linkConfigCollectionFilePathTgt))
            {
                // Relative path, matching the form used by every other AddFileToBackup call here.
                AddFileToBackup(linkConfigCollectionBakFilePathRel);
            }

            // Backup "CalculationConfiguration.Collection.xml" in target folder
            string calculationConfigCollectionFilePathRel =
                Path.Combine(sCalcFolder, "CalculationConfiguration.Collection.xml");
            // Same reasoning for the calculation collection, which HandleCalcConfigCollectionSync
            // always rewrites.
            var calculationConfigCollectionFilePathTgt = Path.Combine(tgtProject, calculationConfigCollectionFilePathRel);
            if (tgtZip.FileExists(calculationConfigCollectionFilePathTgt))
            {
                // Registered only when the target already has the file.
                AddFileToBackup(calculationConfigCollectionFilePathRel);
            }


        }

        /// <summary>
        /// Applies the fields of _items[0] in order; any failing file operation throws out of the
        /// loop, so later fields, the collection regeneration and the relationship-type save are
        /// not reached.
        /// </summary>
        protected override void SynchronizeInternal()
        {
            string srcProject = _prjSyncer.GetSourceProjectPath();
            string tgtProject = _prjSyncer.GetTargetProjectPath();
            // Decides between server-side and project-side misc file calls below.
            bool targetIsCloudProject = _prjSyncer.TargetProject.IsCollaborationProject();
            // New managers for this step; none are kept from PreSyncInternal.
            PTZipFileManager srcZip = new PTZipFileManager(srcProject);
            PTZipFileManager tgtZip = new PTZipFileManager(tgtProject);

            // Intermediate variables for aggregated batch operations
            List<ACPRelationshipType> relationshipTypesToAdd = new List<ACPRelationshipType>();
            // Relationship types are collected here and applied in one pass after the loop, so the
            // target file is read and saved once.
            List<ACPRelationshipType> relationshipTypesToRemove = new List<ACPRelationshipType>();

            // Fields come from the single item built by PreSyncInternal, in the order they were
            // added.
            foreach (var field in _items[0].Fields)
            {
                // Fields with DisabledFromPresnc set are logged and left out entirely.
                if (field.DisabledFromPresnc)
                {
                    // Debug-level only, with field name and flag value.
                    Log.DebugFormat("SyncItemField: {0} - DisabledFromPresnc == {1}",
                        field.Name, field.DisabledFromPresnc);
                    // Skips both the file operations and the relationship-type lists.
                    continue;
                }

                // Acumulate ACPRelationshipTypes to add (XML)
                if (field.Status == SyncStatus.New && field.Name == @"ACPRelationshipTypes (XML)")
                {
                    // The Tag holds the ACPRelationshipType set by ProcessAddRelationshipTypes; a
                    // field with any other Tag is still skipped below.
                    if (field.Tag is ACPRelationshipType relType)
                        relationshipTypesToAdd.Add(relType);
                    // Relationship fields never reach the file copy code.
                    continue;
                }

                // Deletions of relationship types are matched the same way and collected for the
                // batched removal.
                if (field.Status == SyncStatus.Deleted && field.Name == @"ACPRelationshipTypes (XML)")
                {
                    // The Tag holds the target ACPRelationshipType from
                    // ProcessRemoveRelationshipTypes.
                    if (field.Tag is ACPRelationshipType relType)
                        relationshipTypesToRemove.Add(relType);
                    // Like the add case, keeps these fields out of the file switch.
                    continue;
                }

                // create paths for source and target.
                // get the value of the field, relative to project path. Add this path to the project path
                string fromFile = srcProject + Path.DirectorySeparatorChar + field.ActualValue;
                // Plain concatenation: for New fields ActualValue is empty so fromFile is just the
                // source root plus separator, and the New case rebuilds the source path from
                // NewValue; for Deleted fields the Deleted case rebuilds toFile from ActualValue.
                string toFile = tgtProject + Path.DirectorySeparatorChar + field.NewValue;

                // Any status outside the listed cases leaves the field untouched.
                switch (field.Status)
                {
                    // Nothing to copy or remove.
                    case SyncStatus.NotModified:
                        break;
                    // Overwrites the target with the source content.
                    case SyncStatus.Modified:
                        try
                        {
                            // If the target manager holds the file, bytes are read through the
                            // source manager and written through the target manager.
                            if (tgtZip.FileExists(toFile))
                            {
                                // read from zip and write to zip
                                var bytes = srcZip.ReadFileBytesFromZip(fromFile);
                                // Replaces the target entry with the source bytes.
                                tgtZip.AddFileToZip(toFile, bytes);
                            }
                            else
                            {
                                // Checkout the file, if necessary
                                bool checkedOut = false;
                                // "&" evaluates both sides but gives the same result as "&&";
                                // checkout happens only for an existing file in a collaboration
                                // project.
                                if (File.Exists(toFile) & targetIsCloudProject)
                                    checkedOut = _prjSyncer.TargetProject.CheckOutFile(toFile, "Misc");

                                // Overwrite is allowed since the target file may already exist.
                                File.Copy(fromFile, toFile, true);

                                // Check in the file
                                if (File.Exists(toFile) && checkedOut)
                                    _prjSyncer.TargetProject.CheckInFile(toFile, "Misc");
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any failure is wrapped with both full paths and ends the whole
                            // synchronization.
                            throw new PlantSyncException(
                                string.Format(PlantToolsResources.SyncEx_CannotCopySourceToTarget, fromFile, toFile),
                                ex);
                        }
                        break;

                    // Copies a file that the target did not have at preview time.
                    case SyncStatus.New:
                        try
                        {
                            // The source path is built from NewValue because ActualValue is empty
                            // for New fields.
                            if (srcZip.FileExists(srcProject + Path.DirectorySeparatorChar + field.NewValue))
                            {
                                // read from zip and write to zip
                                if (!(tgtZip.FileExists(toFile)))
                                {
                                    // Skipped when the target already holds the entry, so an
                                    // existing target file is not overwritten.
                                    var bytes = srcZip.ReadFileBytesFromZip(
                                        srcProject + Path.DirectorySeparatorChar + field.NewValue);
                                    tgtZip.AddFileToZip(toFile, bytes);
                                }
                            }
                            else
                            {
                                // Creates the parent folder; with no folder part in NewValue this
                                // is the target root, and an existing folder is left as is.
                                Directory.CreateDirectory(tgtProject + Path.DirectorySeparatorChar +
                                                          Path.GetDirectoryName(field.NewValue));

                                // No overwrite: an existing target file is kept.
                                if (!File.Exists(toFile))
                                    File.Copy(srcProject + Path.DirectorySeparatorChar + field.NewValue, 
                                        toFile);

                                // check if the file can be added to the target project
                                if (File.Exists(toFile))
                                {
                                    // Registered with the target only when the source's misc
                                    // project contains the source file: on the server for
                                    // collaboration projects, otherwise in the project.
                                    if (_prjSyncer.SourceProject.ExistsInMiscProject(
                                        srcProject + Path.DirectorySeparatorChar + field.NewValue))
                                    {
                                        // IF project collab
                                        if (targetIsCloudProject)
                                            _prjSyncer.TargetProject.AddMiscFileToServer(toFile);
                                        else
                                            _prjSyncer.TargetProject.AddMiscFileToProject(toFile);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Same wrapping as for Modified, so one failed copy stops the rest.
                            throw new PlantSyncException(
                                string.Format(PlantToolsResources.SyncEx_CannotCopySourceToTarget, fromFile, toFile),
                                ex);
                        }
                        break;

                    // Removes target files proposed for deletion.
                    case SyncStatus.Deleted:
                        try
                        {
                            // ActualValue holds the target relative path, because NewValue is
                            // empty for deletions.
                            toFile = tgtProject + Path.DirectorySeparatorChar + field.ActualValue;

                            // Entries held by the target manager are removed there; otherwise the
                            // file system path is used.
                            if (tgtZip.FileExists(toFile))
                            {
                                // Removes the entry through the target manager.
                                tgtZip.RemoveFileFromZip(toFile, true);
                            }
                            else
                            {
                                // A file already gone from disk is silently ignored.
                                if (File.Exists(toFile))
                                {
                                    // Unregistered from the server or project before the file is
                                    // deleted.
                                    if (targetIsCloudProject)
                                        _prjSyncer.TargetProject.RemoveMiscFileFromServer(toFile);
                                    else
                                        _prjSyncer.TargetProject.RemoveMiscFileFromProject(toFile);

                                    // Deleted only after unregistering.
                                    File.Delete(toFile);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // The message uses the relative values, and NewValue is empty for
                            // deletions.
                            throw new PlantSyncException(
                                string.Format(PlantToolsResources.SyncEx_CannotCopySourceToTarget, field.ActualValue, 
                                    field.NewValue),
                                ex);
                        }
                        break;
                }
            }

            // final operations for LinkConfig
            HandleLinkConfigCollectionSync(tgtProject, targetIsCloudProject);

            // final operations for CalcConfig
            HandleCalcConfigCollectionSync(tgtProject, targetIsCloudProject);

            // Apply aggregated ACPRelationshipTypes sync once (single enforced file handling)
            HandleACPRelationshipTypesFileSync(relationshipTypesToAdd, relationshipTypesToRemove);
        }

        /// <summary>
        /// Regenerates the Link Config Collection "LinkConfiguration.Collection.xml" of the target project
        /// </summary>
        private void HandleLinkConfigCollectionSync(string tgtProjectPath, bool isTargetCloudProject)
        {
            // Collection.xml file is regenerated here

            string sLinkConfigFolder = @"ACPlantTools\PlantLink\LinkConfigurations";
            // Target-side folder and collection file; the same relative layout as in
            // PreSyncInternal.
            string sLinkConfigFolderInTgtProject = Path.Combine(tgtProjectPath, sLinkConfigFolder);
            string sLinkConfigFilePathInTgtProject = Path.Combine(sLinkConfigFolderInTgtProject, @"LinkConfiguration.Collection.xml");

            // Built anew rather than reusing the manager from SynchronizeInternal.
            PTZipFileManager tgtPTZip = new PTZipFileManager(tgtProjectPath);

            // Refresh the list of link configurations
            LinkConfigurationCollection.ProjectFolderPath = tgtProjectPath;
            // Cleared so the written collection reflects only what the scan below finds, not any
            // earlier contents.
            LinkConfigurationCollection linkConfigCollection = new LinkConfigurationCollection();
            linkConfigCollection.Collection.Clear();

            // If the folder is missing, an empty collection is still written.
            if (tgtPTZip.DirectoryExists(sLinkConfigFolderInTgtProject))
            {
                // Includes .lcf files in subfolders; each entry is added as returned.
                var lcfs = tgtPTZip.GetEntriesInPath(sLinkConfigFolderInTgtProject, "*.lcf", SearchOption.AllDirectories);
                foreach (var lcf in lcfs)
                {
                    linkConfigCollection.Add(lcf);
                }
            }

            // Replaces the target collection file, whose backup PreSyncInternal registered when it
            // existed.
            tgtPTZip.WriteXmlToZip<LinkConfigurationCollection>(sLinkConfigFilePathInTgtProject, linkConfigCollection);
        }

        /// <summary>
        /// Regenerates the Calc Config Collection "CalculationConfiguration.Collection.xml" of the target project
        /// </summary>
        private void HandleCalcConfigCollectionSync(string tgtProjectPath, bool isTargetCloudProject)
        {
            // Collection.xml file is regenerated here

            string sCalcConfigFolder = @"ACPlantTools\PlantExpressTools\Calculations";
            // Target-side calculation folder and collection file.
            string sCalcConfigFolderInTgtProject = Path.Combine(tgtProjectPath, sCalcConfigFolder);
            string sCalcConfigFilePathInTgtProject =
                Path.Combine(sCalcConfigFolderInTgtProject, @"CalculationConfiguration.Collection.xml");

            // Its own manager, independent of the one in SynchronizeInternal.
            PTZipFileManager tgtPTZip = new PTZipFileManager(tgtProjectPath);

            // Points the shared static path at the target.
            CalculationConfigurationCollection.ProjectFolderPath = tgtProjectPath;
            CalculationConfigurationCollection calculationConfigCollection = new CalculationConfigurationCollection();
            // Starts empty so only the scanned .calc files are listed.
            calculationConfigCollection.Collection.Clear();

            // A missing folder still produces an empty collection file.
            if (tgtPTZip.DirectoryExists(sCalcConfigFolderInTgtProject))
            {
                // Recursive search for .calc files in the target.
                var calcs = tgtPTZip.GetEntriesInPath(sCalcConfigFolderInTgtProject, "*.calc", SearchOption.AllDirectories);
                foreach (var calc in calcs)
                {
                    // Only the file name is stored, e.g. "...\Calculations\sub\a.calc" becomes
                    // "a.calc".
                    calculationConfigCollection.Add(Path.GetFileName(calc));
                }
            }

            // Overwrites the target calculation collection with the scanned list.
            tgtPTZip.WriteXmlToZip<CalculationConfigurationCollection>(sCalcConfigFilePathInTgtProject, calculationConfigCollection);
        }

        /// <summary>
        /// Handles copying of updated ACPRelationshipTypes Config File
        /// </summary>
        private void HandleACPRelationshipTypesFileSync(
            List<ACPRelationshipType> toAdd,
            List<ACPRelationshipType> toRemove)
        {
            // No read or save happens when neither list has entries.
            if ((toAdd == null || toAdd.Count == 0) && (toRemove == null || toRemove.Count == 0))
                return;

            // Reads the target file now, so changes made to it since the preview are kept.
            var targetAcpRelTypes = _prjSyncer.TargetProject.GetACPRelationshipTypesFromFile();
            // With no readable target file nothing is saved.
            if (targetAcpRelTypes == null) return;

            // Apply all relationship types to add
            foreach (var relType in toAdd)
            {
                // Appended as-is; the preview proposed only pairs missing from the target at that
                // time.
                targetAcpRelTypes.RelationshipTypes.Add(relType);
            }

            // Apply all relationship types to remove
            foreach (var removeType in toRemove)
            {
                // Removes every target entry whose Owner and Owned match, ignoring case, so
                // duplicates of a pair all go.
                targetAcpRelTypes.RelationshipTypes.RemoveAll(rt =>
                    string.Equals(rt.Owner, removeType.Owner, StringComparison.OrdinalIgnoreCase) &&
                    string.Equals(rt.Owned, removeType.Owned, StringComparison.OrdinalIgnoreCase));
            }

            // One save applies all additions and removals together.
            _prjSyncer.TargetProject.SaveACPRelationshipTypesToFile(targetAcpRelTypes);
        }

        /// <summary>
        /// Proposes each source Owner/Owned pair missing from the target as a New field that
        /// carries the source object in its Tag.
        /// </summary>
        private static void ProcessAddRelationshipTypes(
            ACPRelationshipTypes srcRelationshipTypes,
            ACPRelationshipTypes tgtRelationshipTypes,
            string suffix,
            SyncItem item)
        {
            // A missing source file or list yields no fields.
            if (srcRelationshipTypes?.RelationshipTypes == null) return;

            foreach (ACPRelationshipType srcRelType in srcRelationshipTypes.RelationshipTypes)
            {
                // Display text only; SynchronizeInternal uses the Tag, not this string.
                string fieldName = $"{PlantToolsResources.Owner}={srcRelType.Owner}, {PlantToolsResources.Owned}={srcRelType.Owned}";

                // A missing target list makes this false, so every source pair is proposed;
                // matching ignores case on both names.
                bool existsInTarget = tgtRelationshipTypes?.RelationshipTypes?.Any(
                    tgtRelType =>
                        string.Equals(tgtRelType.Owner, srcRelType.Owner, StringComparison.OrdinalIgnoreCase) &&
                        string.Equals(tgtRelType.Owned, srcRelType.Owned, StringComparison.OrdinalIgnoreCase)) ?? false;

                if (!existsInTarget)
                {
                    // Field name "ACPRelationshipTypes " plus suffix, empty actual value, display
                    // text as new value.
                    item.AddField($"ACPRelationshipTypes {suffix}", @"", fieldName, SyncStatus.New, srcRelType);
                }
            }
        }

        /// <summary>
        /// Mirror of the add routine: proposes each target pair missing from the source as a
        /// Deleted field that carries the target object.
        /// </summary>
        private static void ProcessRemoveRelationshipTypes(
            ACPRelationshipTypes srcRelationshipTypes,
            ACPRelationshipTypes tgtRelationshipTypes,
            string suffix,
            SyncItem item)
        {
            // No target types means nothing to remove.
            if (tgtRelationshipTypes?.RelationshipTypes == null) return;

            foreach (ACPRelationshipType tgtRelType in tgtRelationshipTypes.RelationshipTypes)
            {
                string fieldName = $"{PlantToolsResources.Owner}={tgtRelType.Owner}, {PlantToolsResources.Owned}={tgtRelType.Owned}";

                // A missing source list makes this false, so every target pair is proposed for
                // deletion.
                bool existsInSource = srcRelationshipTypes?.RelationshipTypes?.Any(
                    srcRelType =>
                        string.Equals(srcRelType.Owner, tgtRelType.Owner, StringComparison.OrdinalIgnoreCase) &&
                        string.Equals(srcRelType.Owned, tgtRelType.Owned, StringComparison.OrdinalIgnoreCase)) ?? false;

                if (!existsInSource)
                {
                    // Display text goes into the actual value and the new value is empty, matching
                    // the other Deleted fields.
                    item.AddField($"ACPRelationshipTypes {suffix}", fieldName, @"", SyncStatus.Deleted, tgtRelType);
                }
            }
        }
    }
}
