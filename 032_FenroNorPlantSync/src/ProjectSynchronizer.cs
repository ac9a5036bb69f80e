/*
 * Synchronizes settings from a source plant project into one target project, one category at a
 * time. The constructor loads and version-checks the target. It then builds one sync category
 * object for each section enabled in the configuration, and each category forwards its status
 * events through this synchronizer. Callers run Presync, which feeds the grouped tree from
 * GetPresyncResult, and then Synchronize, which checks the target out, backs it up, applies the
 * categories with paths first, saves, and restores from a backup if saving fails. CheckIn or
 * UndoCheckOut and Close finish the cycle, and a target that failed to load leaves the object in
 * an error state that Presync, GetPresyncResult and Synchronize check first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using log4net;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantSync
{
    /// <summary>
    /// Each instance serves one source/target pair: TargetProject is loaded only in the
    /// constructor, and Close releases it for good.
    /// </summary>
    internal class ProjectSynchronizer 
    {
     
        //------------------------------------------------------------
        //Constructor
        
        public ProjectSynchronizer(SyncPlantProject srcProject, string tgtProjectPath, 
            SyncConfiguration configuration, int currentProjectIndex, int totalProjects)
        {
            SourceProject = srcProject;
            _tgtProjectPath = tgtProjectPath;
            Configuration = configuration;
            
            // Any failure while opening or refreshing the target is caught, so construction itself
            // does not throw; the failure is kept in Error and TargetProject is left null, which
            // is the combination IsErrorState tests.
            try
            {
                TargetProject = new SyncPlantProject(tgtProjectPath,configuration);
                // The project's position in the batch is passed on to Refresh, just as it is to
                // CheckOutProject and CheckInProject.
                TargetProject.Refresh(configuration, currentProjectIndex, totalProjects);
                // A target whose version differs from the supported one is treated like a load
                // failure: a version error is recorded and the project is dropped, so nothing is
                // synchronized into it.
                if (TargetProject.Version != SyncPlantProject.CurrentSupportedProjectVersion)
                {
                    Error = new PlantSyncException(PlantToolsResources.SyncEx_InvalidProjectVersion);
                    TargetProject = null;
                }
            }
            catch (Exception ex)
            {
                Log.Error("[ProjectSynchronizer] - cannot load project: " + tgtProjectPath, ex);
                TargetProject = null;
                Error = ex;
            }
            // Categories are built only for a loaded target, so in error state _syncCategories
            // stays empty and CategoryCount is 0.
            if (TargetProject != null )
            {
                CreateSyncCategories();
            }
        }

        /// <summary>
        /// Raised with this synchronizer as sender for status events from any category, except
        /// while in error state.
        /// </summary>
        public event EventHandler<StatusEventArgs> StatusEvent;

        //------------------------------------------------------------
        //Implementation

        internal SyncConfiguration Configuration { get; }

        internal SyncPlantProject SourceProject { get; }

        internal SyncPlantProject TargetProject { get; private set; }

        /// <summary>
        /// Requires both conditions: after Close, TargetProject is null but Error is still null, so
        /// a closed synchronizer does not count as being in error state.
        /// </summary>
        internal bool IsErrorState => Error != null && TargetProject == null;

        internal int CategoryCount => _syncCategories.Count;

        internal Exception Error { get; }

        /// <summary>
        /// Gives an empty string instead of null when there is no error, so the value can go
        /// straight into a ProjectPresyncResult.
        /// </summary>
        internal string ErrorDescription => Error == null ? string.Empty : Error.Message;


        /// <summary>
        /// Each read wraps the live collection in a new read-only view; callers see its current
        /// contents but cannot add or remove categories through it.
        /// </summary>
        internal ReadOnlyCollection<SyncCategoryBase> SyncCategories =>
            new ReadOnlyCollection<SyncCategoryBase>(_syncCategories);

        /// <summary>
        /// Compares the source's symbol and style cache file with the one the target will use after
        /// sync. That is the new file chosen in the paths category if there is one, otherwise the
        /// target's current file. For example, with no paths category the result is true only if
        /// source and target already point at the same file.
        /// </summary>
        internal bool IsProjSymbolStyleSynchronised
        {
            get
            {
                string newFilePath = null;
                if (_syncCategories.Contains(typeof(PathsSyncCategory)))
                {
                    newFilePath =
                        (_syncCategories[typeof(PathsSyncCategory)] as PathsSyncCategory).NewSymbolAndStyleCacheFile;
                }

                // An empty new path means the paths category leaves this setting alone, so the
                // target's present file is the one to compare against.
                if (string.IsNullOrEmpty(newFilePath))
                {
                    newFilePath = TargetProject.PnIdProjectPart.SymbolAndStyleCacheFile;
                }
                return PathHelper.AreFilePathsEqual(SourceProject.PnIdProjectPart.SymbolAndStyleCacheFile, newFilePath);
            }
        }

        /// <summary>
        /// Null when P&amp;ID paths are not being synchronized; otherwise the value the paths
        /// category holds.
        /// </summary>
        internal string NewReportsPath
        {
            get
            {
                if (_syncCategories.Contains(typeof(PathsSyncCategory)))
                    return (_syncCategories[typeof(PathsSyncCategory)] as PathsSyncCategory).NewReportsPath;
                return null;
            }
        }

        internal string NewImportExportPath
        {
            get
            {
                if (_syncCategories.Contains(typeof(PathsSyncCategory)))
                    return (_syncCategories[typeof(PathsSyncCategory)] as PathsSyncCategory).NewImportExportPath;
                return null;
            }
        }

        /// <summary>
        /// Same pattern as NewImportExportPath, but reads from the Plant 3D paths category.
        /// </summary>
        internal string P3DImportExportPath
        {
            get
            {
                if (_syncCategories.Contains(typeof(P3DPathsSyncCategory)))
                    return (_syncCategories[typeof(P3DPathsSyncCategory)] as P3DPathsSyncCategory)?.P3DImportExportPath;
                return null;
            }
        }

        /// <summary>
        /// True as soon as one category reports changes. With no categories, as in error state, it
        /// is false, and Synchronize then stops right after checkout.
        /// </summary>
        internal bool HasChanges
        {
            get
            {
                foreach (SyncCategory category in _syncCategories)
                {
                    if (category.HasChanges)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// False both when the configuration has no selection-list section and when missing items
        /// are not to be added.
        /// </summary>
        internal bool AreMissingSelectionListsAdded
        {
            get
            {
                return Configuration.SelectionLists != null && Configuration.SelectionLists.AddMissingItems;
            }
        }

        /// <summary>
        /// Builds the tree shown before synchronizing. The top-level groups are general, P&amp;ID,
        /// Plant 3D, ortho, isometric and plant-tools settings, and each leaf wraps one category. A
        /// group is included only if at least one enabled category landed in it, so a configuration
        /// with nothing enabled gives an empty list.
        /// </summary>
        internal ProjectPresyncResult GetPresyncResult()
        {
            // A target that failed to load gets a result with only its path and the load error
            // message.
            if (IsErrorState)
            {
                return new ProjectPresyncResult(_tgtProjectPath, ErrorDescription);

            }
            else
            {
                var resultItems = new List<PresyncResultItem>();

                // The group nodes are created up front with no category of their own, and are
                // filled only from categories present in _syncCategories.
                PresyncResultItem dwgSettingsItem = new PresyncResultItem(PlantToolsResources.GeneralSettingsText, null);
                PresyncResultItem projDetailsItem = new PresyncResultItem(PlantToolsResources.ProjectDetailsText, null);
                PresyncResultItem pidDwgItem = new PresyncResultItem(PlantToolsResources.PIDDwgSettings, null);
                PresyncResultItem p3dDwgItem = new PresyncResultItem(PlantToolsResources.P3DDwgSettings, null);
                PresyncResultItem plantToolsItem = new PresyncResultItem(PlantToolsResources.Node_PlantToolsSettingss, null);
                PresyncResultItem orthoDwgItem = new PresyncResultItem(PlantToolsResources.OrthoDwgSettings, null);
                PresyncResultItem isoSettingsItem = new PresyncResultItem(PlantToolsResources.IsoSettings, null);

                // Work-history prompts, general paths and project properties go under project
                // details, which is attached to the general group further down.
                if (_syncCategories.Contains(typeof(WorkHistoryPromptsSyncCategory)))
                {
                    PresyncResultItem workHistPromptsItem = new PresyncResultItem(PlantToolsResources.WorkHistoryPromptsText, _syncCategories[typeof(WorkHistoryPromptsSyncCategory)]);
                    projDetailsItem.AddChild(workHistPromptsItem);
                }

                if (_syncCategories.Contains(typeof(GenPathsFileLocSyncCategory)))
                {
                    PresyncResultItem genPathsAndFileLocItem = new PresyncResultItem(
                        PlantToolsResources.GeneralPathsAndFileLocationsText, _syncCategories[typeof(GenPathsFileLocSyncCategory)]);
                    projDetailsItem.AddChild(genPathsAndFileLocItem);
                }

                if (_syncCategories.Contains(typeof(ProjectCategsPropsSyncCategory)))
                {
                    PresyncResultItem projCategsItem = new PresyncResultItem(
                        PlantToolsResources.ProjectPropertiesText, _syncCategories[typeof(ProjectCategsPropsSyncCategory)]);
                    projDetailsItem.AddChild(projCategsItem);
                }

                // Drawing properties and the file name format go directly under general settings.
                if (_syncCategories.Contains(typeof(DrawingCategsPropsSyncCategory)))
                {
                    PresyncResultItem dwgPropsItem = new PresyncResultItem(
                        PlantToolsResources.DrawingPropertiesText, _syncCategories[typeof(DrawingCategsPropsSyncCategory)]);
                    dwgSettingsItem.AddChild(dwgPropsItem);
                }

                if (_syncCategories.Contains(typeof(FileNameFormatSyncCategory)))
                {
                    PresyncResultItem dwgfilenameformatItem = new PresyncResultItem(
                        PlantToolsResources.FileNameFormat, _syncCategories[typeof(FileNameFormatSyncCategory)]);
                    dwgSettingsItem.AddChild(dwgfilenameformatItem);
                }

                // P&ID categories. The Plant 3D group below reuses the same resource labels for
                // its own paths, views, selection lists and export/import entries, so only the
                // parent group tells them apart.
                if (_syncCategories.Contains(typeof(LineSettingsSyncCategory)))
                {
                    PresyncResultItem lineSettingsItem = new PresyncResultItem(
                        PlantToolsResources.LineSettingsText, _syncCategories[typeof(LineSettingsSyncCategory)]);
                    pidDwgItem.AddChild(lineSettingsItem);
                }

                if (_syncCategories.Contains(typeof(ExportImportSyncCategory)))
                {
                    PresyncResultItem exportImportItem = new PresyncResultItem(
                        PlantToolsResources.ExportImportSettingsText, _syncCategories[typeof(ExportImportSyncCategory)]);
                    pidDwgItem.AddChild(exportImportItem);
                }

                if (_syncCategories.Contains(typeof(PathsSyncCategory)))
                {
                    PresyncResultItem pathsItem = new PresyncResultItem(
                        PlantToolsResources.PathsText, _syncCategories[typeof(PathsSyncCategory)]);
                    pidDwgItem.AddChild(pathsItem);
                }

                if (_syncCategories.Contains(typeof(ReportsSyncCategory)))
                {
                    PresyncResultItem reportItem = new PresyncResultItem(
                        PlantToolsResources.ProjectReportsText, _syncCategories[typeof(ReportsSyncCategory)]);
                    pidDwgItem.AddChild(reportItem);
                }

                if (_syncCategories.Contains(typeof(ViewsSyncCategory)))
                {
                    PresyncResultItem viewsItem = new PresyncResultItem(
                        PlantToolsResources.DataManagerConfigText, _syncCategories[typeof(ViewsSyncCategory)]);
                    pidDwgItem.AddChild(viewsItem);
                }
                if (_syncCategories.Contains(typeof(VirtualFolderSyncCategory)))
                {
                    PresyncResultItem viewsItem = new PresyncResultItem(
                        PlantToolsResources.ProjectFolderStructureText, _syncCategories[typeof(VirtualFolderSyncCategory)]);
                    pidDwgItem.AddChild(viewsItem);
                }
                if (_syncCategories.Contains(typeof(SelectionListsSyncCategory)))
                {
                    PresyncResultItem slItem = new PresyncResultItem(
                        PlantToolsResources.SelectionListsText, _syncCategories[typeof(SelectionListsSyncCategory)]);
                    pidDwgItem.AddChild(slItem);
                }

                if (_syncCategories.Contains(typeof(DrawingHistoryStatusSyncCategory)))
                {
                    PresyncResultItem drawingHistItem = new PresyncResultItem(PlantToolsResources.DrawingHistoryStatusText, _syncCategories[typeof(DrawingHistoryStatusSyncCategory)]);
                    pidDwgItem.AddChild(drawingHistItem);
                }
                if (_syncCategories.Contains(typeof(ValidationSettingsSyncCategory)))
                {
                    PresyncResultItem drawingValidationItem = new PresyncResultItem(PlantToolsResources.ValidationSettingsText, _syncCategories[typeof(ValidationSettingsSyncCategory)]);
                    pidDwgItem.AddChild(drawingValidationItem);
                }
                if (_syncCategories.Contains(typeof(ClassesSyncCategory)))
                {
                    PresyncResultItem pidClassesItem = new PresyncResultItem(PlantToolsResources.PIDClassesText, _syncCategories[typeof(ClassesSyncCategory)]);
                    pidDwgItem.AddChild(pidClassesItem);
                }

                if (_syncCategories.Contains(typeof(PipeSpecsInPidSyncCategory)))
                {
                    PresyncResultItem pipeSpecsInPidItem = new PresyncResultItem(PlantToolsResources.PipeSpecsInPIDText, _syncCategories[typeof(PipeSpecsInPidSyncCategory)]);
                    pidDwgItem.AddChild(pipeSpecsInPidItem);
                }

                // Plant 3D categories, each looked up by its own P3D category type.
                if (_syncCategories.Contains(typeof(P3DExportImportSyncCategory)))
                {
                    var p3dExportImportItem = new PresyncResultItem(
                        PlantToolsResources.ExportImportSettingsText, _syncCategories[typeof(P3DExportImportSyncCategory)]);
                    p3dDwgItem.AddChild(p3dExportImportItem);
                }

                if (_syncCategories.Contains(typeof(P3DPathsSyncCategory)))
                {
                    PresyncResultItem pathsItem = new PresyncResultItem(
                        PlantToolsResources.PathsText, _syncCategories[typeof(P3DPathsSyncCategory)]);
                    p3dDwgItem.AddChild(pathsItem);
                }

                if (_syncCategories.Contains(typeof(P3DLayerColorSettingsSyncCategory)))
                {
                    PresyncResultItem layerColorItem = new PresyncResultItem(
                        PlantToolsResources.LayerAndColorSettingsText, _syncCategories[typeof(P3DLayerColorSettingsSyncCategory)]);
                    p3dDwgItem.AddChild(layerColorItem);
                }

                if (_syncCategories.Contains(typeof(P3DViewsSyncCategory)))
                {
                    PresyncResultItem viewsItem = new PresyncResultItem(
                        PlantToolsResources.DataManagerConfigText, _syncCategories[typeof(P3DViewsSyncCategory)]);
                    p3dDwgItem.AddChild(viewsItem);
                }

                if (_syncCategories.Contains(typeof(P3DSelectionListsSyncCategory)))
                {
                    PresyncResultItem slItem = new PresyncResultItem(
                        PlantToolsResources.SelectionListsText, _syncCategories[typeof(P3DSelectionListsSyncCategory)]);
                    p3dDwgItem.AddChild(slItem);
                }

                if (_syncCategories.Contains(typeof(P3DPipingConnectionSettingsSyncCategory)))
                {
                    PresyncResultItem slItem = new PresyncResultItem(
                        PlantToolsResources.PipingConnectionSettingsText, _syncCategories[typeof(P3DPipingConnectionSettingsSyncCategory)]);
                    p3dDwgItem.AddChild(slItem);
                }

                if (_syncCategories.Contains(typeof(P3DPnIDObjectMappingSyncCategory)))
                {
                    PresyncResultItem slItem = new PresyncResultItem(
                        PlantToolsResources.PnIDObjectMappingText, _syncCategories[typeof(P3DPnIDObjectMappingSyncCategory)]);
                    p3dDwgItem.AddChild(slItem);
                }

                if (_syncCategories.Contains(typeof(P3DSpecUpdateSettingsSyncCategory)))
                {
                    PresyncResultItem slItem = new PresyncResultItem(
                        PlantToolsResources.SpecUpdateSettingsText, _syncCategories[typeof(P3DSpecUpdateSettingsSyncCategory)]);
                    p3dDwgItem.AddChild(slItem);
                }

                if (_syncCategories.Contains(typeof(P3DMiscellaneousSettingsSyncCategory)))
                {
                    PresyncResultItem slItem = new PresyncResultItem(
                        PlantToolsResources.MiscellaneousSettingsText, _syncCategories[typeof(P3DMiscellaneousSettingsSyncCategory)]);
                    p3dDwgItem.AddChild(slItem);
                }

                if (_syncCategories.Contains(typeof(P3DClassesSyncCategory)))
                {
                    var slItem = new PresyncResultItem(
                        PlantToolsResources.P3DClassesText, _syncCategories[typeof(P3DClassesSyncCategory)]);
                    p3dDwgItem.AddChild(slItem);
                }

                // Plant tools group: the reporter, link, spec-driven, PDM and PET file categories.
                if (_syncCategories.Contains(typeof(PlantReporterFileSyncCategory)))
                {
                    PresyncResultItem reporterItem = new PresyncResultItem(PlantToolsResources.PlantReporterSettings, _syncCategories[typeof(PlantReporterFileSyncCategory)]);
                    plantToolsItem.AddChild(reporterItem);
                }
                if (_syncCategories.Contains(typeof(LinkFileSyncCategory)))
                {
                    PresyncResultItem linkItem = new PresyncResultItem(PlantToolsResources.LinkSettings, _syncCategories[typeof(LinkFileSyncCategory)]);
                    plantToolsItem.AddChild(linkItem);
                }
                if (_syncCategories.Contains(typeof(SpecDrivenFileSyncCategory)))
                {
                    PresyncResultItem specDrivenItem = new PresyncResultItem(PlantToolsResources.SpecDrivenSettings, _syncCategories[typeof(SpecDrivenFileSyncCategory)]);
                    plantToolsItem.AddChild(specDrivenItem);
                }
                if (_syncCategories.Contains(typeof(PDMSyncCategory)))
                {
                    PresyncResultItem pdmItem = new PresyncResultItem(PlantToolsResources.PlantDataManagerSettings, _syncCategories[typeof(PDMSyncCategory)]);
                    plantToolsItem.AddChild(pdmItem);
                }
                if (_syncCategories.Contains(typeof(PETSyncCategory)))
                {
                    PresyncResultItem petItem = new PresyncResultItem(PlantToolsResources.PlantExpressToolsSettings, _syncCategories[typeof(PETSyncCategory)]);
                    plantToolsItem.AddChild(petItem);
                }

                // Project details is nested inside general settings, and only when it has
                // children; this has to happen before the general group's child count is checked.
                // For example, with only work-history prompts enabled, project details gets one
                // child, general settings gets project details, and general settings becomes the
                // first top-level item.
                if (projDetailsItem.Children.Count > 0)
                {
                    dwgSettingsItem.AddChild(projDetailsItem);
                }
                if (dwgSettingsItem.Children.Count > 0)
                {
                    resultItems.Add(dwgSettingsItem);
                }

                if (pidDwgItem.Children.Count > 0)
                {
                    resultItems.Add(pidDwgItem);
                }

                if (p3dDwgItem.Children.Count > 0)
                {
                    resultItems.Add(p3dDwgItem);
                }

                // Ortho and isometric groups each hold a single child with the same label as the
                // group; they come after Plant 3D and before plant tools.
                if (_syncCategories.Contains(typeof(OrthoDWGSyncCategory)))
                    orthoDwgItem.AddChild(new PresyncResultItem(PlantToolsResources.OrthoDwgSettings, _syncCategories[typeof(OrthoDWGSyncCategory)]));
                if (orthoDwgItem.Children.Count > 0)
                    resultItems.Add(orthoDwgItem);

                if (_syncCategories.Contains(typeof(ISOSyncCategory)))
                    isoSettingsItem.AddChild(new PresyncResultItem(PlantToolsResources.IsoSettings, _syncCategories[typeof(ISOSyncCategory)]));
                if (isoSettingsItem.Children.Count > 0)
                    resultItems.Add(isoSettingsItem);

                if (plantToolsItem.Children.Count > 0)
                {
                    resultItems.Add(plantToolsItem);
                }
                return new ProjectPresyncResult(GetSourceProjectPath(), _tgtProjectPath, resultItems);
            }
        }

        /// <summary>
        /// In error state there is no loaded project, so the name comes from the last two
        /// components of the given path, or from the generic invalid-project text when those are
        /// empty.
        /// </summary>
        internal string GetTargetProjectName()
        {
            if (IsErrorState)
            {
                string strLastTwoComponents = PathHelper.GetLastTwoComponents(_tgtProjectPath);
                return string.IsNullOrEmpty(strLastTwoComponents) ?
                    PlantToolsResources.Msg_InvalidProject : strLastTwoComponents;
            }

            return TargetProject.Name;
        }

        internal void Presync()
        {
            // A failed target has no categories to presync.
            if (IsErrorState)
                return;

            // P3DPathsSyncCategory must sync first
            if (_syncCategories.Contains(typeof(P3DPathsSyncCategory)))
                _syncCategories[typeof(P3DPathsSyncCategory)].Presync();

            // PathsSyncCategory must sync before the remaining categories
            if (_syncCategories.Contains(typeof(PathsSyncCategory)))
                _syncCategories[typeof(PathsSyncCategory)].Presync();

            // After the two path categories, general paths and file locations is presynced before
            // the loop, so the loop sees the resulting state.
            if (_syncCategories.Contains(typeof(GenPathsFileLocSyncCategory)))
                _syncCategories[typeof(GenPathsFileLocSyncCategory)].Presync();

            // The shared cancel flag is checked only inside this loop, before each category, so
            // the three ordered calls above always run even when a cancel has been requested.
            foreach (SyncCategory syncCateg in _syncCategories)
            {
                if (SyncCategoryBase.PreSyncCancel)
                    break;
                // Categories already marked done are skipped rather than presynced a second time.
                if (! syncCateg.PreSyncDone)
                    syncCateg.Presync();
                
            }
        }

        /// <summary>
        /// Synchronize
        /// </summary>
        /// <returns>the synchronization result of the target project</returns>
        internal ProjectSyncResult Synchronize(string backupFileNameFormat, bool archiveBackupFile, int currentProjectIndex, int totalProjects)
        {
            // A target that could not be loaded has no project: its result names the path given.
            var syncRes = IsErrorState ? new ProjectSyncResult(GetTargetProjectName(), _tgtProjectPath) : new ProjectSyncResult(TargetProject.Name, TargetProject.ProjectPath);
            // The error recorded during loading becomes the result's error; no checkout, backup or
            // change is attempted.
            if (IsErrorState)
            {
                syncRes.SetErrorState(Error);
                return syncRes;
            }

            //First we have to obtain write privilege
            if (!TargetProject.CheckOutProject(currentProjectIndex, totalProjects))
            {
                // Without write access nothing is changed; the result carries a checkout error.
                syncRes.SetErrorState(new PlantSyncException(PlantToolsResources.SyncEx_CannotCheckOutTargetProject));
                return syncRes;
            }
            // Nothing to apply: no backup is made and the checkout is left for the caller's
            // CheckIn or UndoCheckOut.
            if (! HasChanges)
                return syncRes;

            //Create backup if necessary
            string backupFilePath = null;
            // A failure of the configured backup aborts before any category touches the target, so
            // no changes are applied without the backup that was asked for.
            if (Configuration.Backup)
            {
                try
                {
                    backupFilePath =  Backup(backupFileNameFormat, archiveBackupFile);
                }
                catch (Exception ex)
                {
                    Log.Error("[Synchronize] - backup exception", ex);
                    syncRes.SetErrorState(ex);
                    return syncRes;
                }
            }

            // Create a backup in a temporary location and use it for recovering
            // the current project if something has gone wrong with the new project
            string backupFolderPath = null;
            bool tempBackupCreated = false;
            // A plain folder backup can also serve as the recovery copy. An archived backup, or no
            // backup at all, needs a separate temporary copy, because recovery below uses
            // backupFolderPath.
            if (!string.IsNullOrEmpty(backupFilePath) && ! archiveBackupFile)
            {
                // Use the project backup for recovering the project if something has gone wrong
                backupFolderPath = backupFilePath;
            }
            else
            {
                // Backup and recover the project using a temporary folder
                try
                {
                    backupFolderPath = Path.GetTempPath();
                    // A random name under the system temp folder gives each run its own recovery
                    // folder.
                    backupFolderPath = Path.Combine(backupFolderPath, Path.GetRandomFileName());
                    var backup = new Backup(backupFolderPath, false, null);
                    TargetProject.BackupProject(backup, _syncCategories);
                    backup.Commit();
                    // Marks the folder for deletion in the finally block. If the temporary backup
                    // fails, the failure is only logged, synchronization continues, and this flag
                    // stays false.
                    tempBackupCreated = true;
                }
                catch (Exception ex)
                {
                    Log.Error("[Synchronize] - Failed to backup project to temporary location", ex);
                }
            }

            // The zip file's existence and the collaboration mode are captured before the
            // categories run, so the code after them can tell whether the file was newly created
            // during synchronization.
            var zipFileMgr = new PTZipFileManager(TargetProject.ProjectPath);
            string areaFilePath = zipFileMgr.GetZipFilePath();
            bool areaFileExists = File.Exists(areaFilePath);
            bool isCollaborationProj = TargetProject.IsCollaborationProject();
            bool  areaFileCheckedOut = false;
            if (areaFileExists && isCollaborationProj)
            {
                //check out the misc zip file (drawings are covered by CheckOutProject() above)
                areaFileCheckedOut = TargetProject.CheckOutFile(areaFilePath, "Misc");

            }
            // The P&ID paths category is applied first and then general paths; both references are
            // kept so the loop below skips them. Categories flagged IsException are not
            // synchronized at all.
            SyncCategoryBase pathsCateg = null;
            if (_syncCategories.Contains(typeof(PathsSyncCategory)))
            {
                pathsCateg = _syncCategories[typeof(PathsSyncCategory)];
                if (!pathsCateg.IsException)
                {
                    CategorySyncResult catres = pathsCateg.Synchronize();
                    syncRes.AddCategorySyncResult(catres);
                }
            }
            SyncCategoryBase genPathsCateg = null;
            if (_syncCategories.Contains(typeof(GenPathsFileLocSyncCategory)))
            {
                genPathsCateg = _syncCategories[typeof(GenPathsFileLocSyncCategory)];
                if (!genPathsCateg.IsException)
                {
                    CategorySyncResult catres = genPathsCateg.Synchronize();
                    syncRes.AddCategorySyncResult(catres);
                }
            }
            // The remaining categories, P3D paths included, run in the order CreateSyncCategories
            // added them, and each result is added to syncRes.
            foreach (SyncCategoryBase syncCateg in _syncCategories)
            {
                if (syncCateg != pathsCateg
                    && syncCateg != genPathsCateg
                    && syncCateg.IsException == false)
                {
                    CategorySyncResult catres = syncCateg.Synchronize();
                    syncRes.AddCategorySyncResult(catres);
                }
            }
            // With the zip file present now, there are four cases. Existing and collaborative:
            // check it back in if the checkout above succeeded. New and collaborative: add it to
            // the server. New and local: add it to the project. Existing and local: nothing to do.
            if (File.Exists(areaFilePath))
            {
                if (isCollaborationProj)
                {
                    if (areaFileExists)
                    {
                        if (areaFileCheckedOut)
                            TargetProject.CheckInFile(areaFilePath, "Misc");
                    }
                    else
                    {
                        TargetProject.AddMiscFileToServer(areaFilePath);
                    }
                }
                else if (!areaFileExists)
                {
                    TargetProject.AddMiscFileToProject(areaFilePath);
                }
            }

            try
            {
                // Saving commits all category changes; exclusive mode is released on both the
                // success and the failure path.
                TargetProject.Save();
                TargetProject.SetExclusiveMode(false);
            }
            catch (Exception ex)
            {
                //now, try to roll back changes;
                TargetProject.SetExclusiveMode(false);
                // The project is closed and then restored from backupFolderPath, which is either
                // the plain backup folder or the temporary copy. A failed restore is only logged,
                // and the save error still becomes the result's error.
                TargetProject.Close();
                try
                {
                    TargetProject.RestoreProject(backupFolderPath);
                }
                catch (Exception e)
                {
                    Log.Error("[Synchronize] - Failed to restore project", e);
                }
                Log.Error("[Synchronize] - exception", ex);
                // The message names the project, its P&ID data cache file and the original error
                // text, and the original exception is kept as the inner exception.
                syncRes.SetErrorState(new PlantSyncException(
                    string.Format(PlantToolsResources.SyncEx_CannotSaveModifiedTargetProject, TargetProject.Name, TargetProject.PnIdProjectPart.DataCacheFile, ex.Message), ex));
            }
            finally
            {
                try
                {
                    // Only a temporary copy made above is removed; a user backup that served for
                    // recovery is kept. A failed delete only logs a warning and does not change
                    // the result.
                    if (tempBackupCreated 
                        && !string.IsNullOrEmpty(backupFolderPath)
                        && Directory.Exists(backupFolderPath))
                    {
                        Directory.Delete(backupFolderPath, true);
                    }
                }
                catch (Exception e)
                {
                    Log.Warn("[Synchronize] - failed to delete tmp folder", e);
                }
            }
            return syncRes;
        }
        /// <summary>
        /// The target must have been checked out by Synchronize before this is called. A target
        /// that could not be loaded has nothing to check in or undo.
        /// </summary>
        internal void CheckIn(int currentProjectIndex, int totalProjects)
        {
            TargetProject?.CheckInProject(currentProjectIndex, totalProjects);
        }
        internal void UndoCheckOut()
        {
            TargetProject?.UndoCheckOutProject();
        }
        
        internal string GetSourceProjectPath()
        {
            // The directory holding the source project file, used as the source path in the
            // presync result.
            return Path.GetDirectoryName(SourceProject.FilePath);
        }
        
        internal string GetTargetProjectPath()
        {
            // Needs a loaded target: TargetProject is null in error state and after Close.
            return Path.GetDirectoryName(TargetProject.FilePath);
        }

        internal void Close()
        {
            // A second call does nothing. Afterwards, members that use TargetProject without a
            // null check, such as GetTargetProjectPath, cannot be used.
            if (TargetProject == null)
                return;
            TargetProject.Close();
            TargetProject = null;
        }

        #region  Private implementation

        private void CreateSyncCategories()
        {
            // Creates one category for each configuration section whose Synchronize flag is set;
            // every section object is read, so each must be non-null. The order of these checks is
            // the order of _syncCategories, which both Presync's loop and Synchronize's loop
            // follow. For example, PathsSyncCategory is added before P3DPathsSyncCategory, yet
            // Presync calls the P3D one first explicitly.
            if (Configuration.ProjectCategsProps.Synchronize)
            {
                var projProp = new ProjectCategsPropsSyncCategory(this,
                    Configuration.ProjectCategsProps);
                AddCategory(projProp);
            }

            if (Configuration.DrawingCategsProps.Synchronize)
            {
                var dwgProp = new DrawingCategsPropsSyncCategory(this,
                    Configuration.DrawingCategsProps);
                AddCategory(dwgProp);
            }

            if (Configuration.LineSettings.Synchronize)
            {
                var lineSettings = new LineSettingsSyncCategory(this,
                    Configuration.LineSettings);
                AddCategory(lineSettings);
            }

            if (Configuration.WorkHistoryPrompts.Synchronize)
            {
                var histPrompts = new WorkHistoryPromptsSyncCategory(this,
                    Configuration.WorkHistoryPrompts);
                AddCategory(histPrompts);
            }

            if (Configuration.Paths.Synchronize)
            {
                var pathSyncCateg = new PathsSyncCategory(this,
                    Configuration.Paths);
                AddCategory(pathSyncCateg);
            }

            if (Configuration.P3DPaths.Synchronize)
            {
                var p3dPathSyncCateg = new P3DPathsSyncCategory(this,
                    Configuration.P3DPaths);
                AddCategory(p3dPathSyncCateg);
                
            }

            

            if (Configuration.Reports.Synchronize)
            {
                var reportSyncCateg = new ReportsSyncCategory(this,
                    Configuration.Reports);
                AddCategory(reportSyncCateg);

            }

            if (Configuration.ExportImportSettings.Synchronize)
            {
                var eiSyncCateg = new ExportImportSyncCategory(this,
                    Configuration.ExportImportSettings);
                AddCategory(eiSyncCateg);
            }
            if (Configuration.P3DExportImportSettings.Synchronize)
            {
                var eiSyncCateg = new P3DExportImportSyncCategory(this,
                    Configuration.P3DExportImportSettings);
                AddCategory(eiSyncCateg);
            }
            if (Configuration.Views.Synchronize)
            {
                var viewCategory = new ViewsSyncCategory(this,
                    Configuration.Views);
                AddCategory(viewCategory);
            }
            if (Configuration.P3DViews.Synchronize)
            {
                var p3DViewCategory = new P3DViewsSyncCategory(this,
                    Configuration.P3DViews);
                AddCategory(p3DViewCategory);
            }

            if (Configuration.SelectionLists.Synchronize)
            {
                var slSyncCateg = new SelectionListsSyncCategory(this,
                    Configuration.SelectionLists);
                AddCategory(slSyncCateg);
            }

            if (Configuration.P3DSelectionLists.Synchronize)
            {
                var slSyncCateg = new P3DSelectionListsSyncCategory(this,
                    Configuration.P3DSelectionLists);
                AddCategory(slSyncCateg);
            }

            if (Configuration.DrawingHistoryStatus.Synchronize)
            {
                var stSyncCateg = new DrawingHistoryStatusSyncCategory(this,
                    Configuration.DrawingHistoryStatus);
                AddCategory(stSyncCateg);
            }
            if (Configuration.ValidationSettings.Synchronize)
            {
                var stSyncCateg = new ValidationSettingsSyncCategory(this,
                    Configuration.ValidationSettings);
                AddCategory(stSyncCateg);
            }

            if (Configuration.VirtualFolders.Synchronize)
            {
                var stSyncCateg = new VirtualFolderSyncCategory(this,
                    Configuration.VirtualFolders);
                AddCategory(stSyncCateg);
            }

            if (Configuration.PidClasses.Synchronize)
            {
                var classSync = new ClassesSyncCategory(this, Configuration.PidClasses);
                AddCategory(classSync);
            }
            if (Configuration.PlantReporterFile.Synchronize)
            {
                var prSync = new PlantReporterFileSyncCategory(
                    this, Configuration.PlantReporterFile);
                AddCategory(prSync);
            }
            if (Configuration.LinkFile.Synchronize)
            {
                var lSync = new LinkFileSyncCategory(
                    this, Configuration.LinkFile);
                AddCategory(lSync);
            }
            if (Configuration.SpecDrivenFile.Synchronize)
            {
                var sSync = new SpecDrivenFileSyncCategory(
                    this, Configuration.SpecDrivenFile);
                AddCategory(sSync);
            }
            if (Configuration.PDMFile.Synchronize)
            {
                var pdmSync = new PDMSyncCategory(
                    this, Configuration.PDMFile);
                AddCategory(pdmSync);
            }
            if (Configuration.PETFile.Synchronize)
            {
                var petSync = new PETSyncCategory(
                    this, Configuration.PETFile);
                AddCategory(petSync);
            }
            if (Configuration.OrthoDWGFile.Synchronize)
            {
                var orthoSync = new OrthoDWGSyncCategory(
                    this, Configuration.OrthoDWGFile);
                AddCategory(orthoSync);
            }

            if (Configuration.ISOFile.Synchronize)
            {
                var isoSync = new ISOSyncCategory(
                    this, Configuration.ISOFile);
                AddCategory(isoSync);
            }

            if (Configuration.GenPathsAndFileLocations.Synchronize)
            {
                var genPathSync = new GenPathsFileLocSyncCategory(
                    this, Configuration.GenPathsAndFileLocations);
                AddCategory(genPathSync);
            }

            if (Configuration.P3DLayerAndColorSettings.Synchronize)
            {
                var layerColorSync = new P3DLayerColorSettingsSyncCategory(
                    this, Configuration.P3DLayerAndColorSettings);
                AddCategory(layerColorSync);
            }

            if (Configuration.P3DPipeConnectionSettings.Synchronize)
            {
                var pipingSync = new P3DPipingConnectionSettingsSyncCategory(
                    this, Configuration.P3DPipeConnectionSettings);
                AddCategory(pipingSync);
            }

            if (Configuration.P3DPnIDObjectMapping.Synchronize)
            {
                var partSync = new P3DPnIDObjectMappingSyncCategory(
                    this, Configuration.P3DPnIDObjectMapping);
                AddCategory(partSync);
            }

            if (Configuration.P3DSpecUpdateSettings.Synchronize)
            {
                var specSync = new P3DSpecUpdateSettingsSyncCategory(
                    this, Configuration.P3DSpecUpdateSettings);
                AddCategory(specSync);
            }

            if (Configuration.P3DMiscellaneousSettings.Synchronize)
            {
                var miscSync = new P3DMiscellaneousSettingsSyncCategory(
                    this, Configuration.P3DMiscellaneousSettings);
                AddCategory(miscSync);
            }

            if (Configuration.P3dClasses.Synchronize)
            {
                var classSync = new P3DClassesSyncCategory(this, Configuration.P3dClasses);
                AddCategory(classSync);
            }

            if (Configuration.FileNameFormats.Synchronize)
            {
                var formatsSync = new FileNameFormatSyncCategory(this, Configuration.FileNameFormats);
                AddCategory(formatsSync);
            }
            if (Configuration.PipeSpecsInPid.Synchronize)
            {
                var pipeSpecsSync = new PipeSpecsInPidSyncCategory(this, Configuration.PipeSpecsInPid);
                AddCategory(pipeSpecsSync);
            }
        }

        private void AddCategory(SyncCategory syncCateg)
        {
            // Each category type is added at most once here, which the type-keyed lookups rely on;
            // the subscription routes the category's status through OnSyncCateg_StatusEvent.
            _syncCategories.Add(syncCateg);
            syncCateg.StatusEvent += OnSyncCateg_StatusEvent;

        }
        private void OnSyncCateg_StatusEvent(object sender, StatusEventArgs e)
        {
            // Status from categories is dropped in error state.
            if (IsErrorState)
                return;
            // Detail and summary events alike are re-raised with this synchronizer as sender, so
            // subscribers see the synchronizer rather than the category.
            if (StatusEvent != null)
            {
                if (e.IsDetailStatus)
                {
                    StatusEvent.Invoke(this, e);
                }
                else
                {
                    StatusEvent.Invoke(this, e);
                }
            }
        }
        
        /// <summary>
        /// Writes a full backup of the target using the configured name format and returns its
        /// path. A BackupException is rethrown as a PlantSyncException with a readable message;
        /// other exceptions propagate to the catch in Synchronize.
        /// </summary>
        private string Backup(string backupFileNameFormat, bool archiveBackupFile)
        {
            try
            {
                string targetProjectFolder = PathHelper.RemoveLastComponent(TargetProject.FilePath);
                string backupPath = Helpers.ComputeBackupPath(backupFileNameFormat, targetProjectFolder, TargetProject.Name,
                    Configuration.Name, archiveBackupFile);
                var backup = new Backup(backupPath, archiveBackupFile, null);
                TargetProject.BackupProject(backup, _syncCategories);
                backup.Commit();
                // A folder backup gets an anchor file in its top folder below the project folder,
                // which requires backupPath to start with that folder plus one separator. For
                // example, folder C:\P\Proj and backupPath C:\P\Proj\Bak\Data give projName Bak
                // and the anchor C:\P\Proj\Bak\Bak.backup.
                if (!archiveBackupFile)
                {
                    string projName = backupPath.Substring(targetProjectFolder.Length + 1).Split(Path.DirectorySeparatorChar)[0];
                    string anchorFileName = Path.Combine(targetProjectFolder, Path.Combine(projName, projName + ".backup"));
                    // An existing anchor is left untouched.
                    if (!File.Exists(anchorFileName))
                    {
                        using (StreamWriter writer = File.CreateText(anchorFileName))
                        {
                            writer.WriteLine("Placeholder");
                        }
                    }
                }
                return backupPath;
            }
            catch (BackupException ex)
            {
                throw new PlantSyncException(string.Format(PlantToolsResources.Msg_BackupError, ex.Message), ex);
            }
        }

        /// <summary>
        /// Fetched from the shared logger helper on each use instead of being cached in a field.
        /// </summary>
        private static ILog Log => PlantToolLogger.LogHelper.Log();
        private readonly string _tgtProjectPath;
        /// <summary>
        /// Categories keyed by their type; every Contains(typeof(...)) check and indexer lookup in
        /// this class assumes one instance at most per category class.
        /// </summary>
        private readonly CategoriesCollection _syncCategories = new CategoriesCollection();

        #endregion //Private implementation
    }
}
