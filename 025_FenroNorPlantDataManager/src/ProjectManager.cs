/*
 * Opens a plant project and owns everything loaded for it while it is the current project: the
 * project object, one part manager per part present, the change-cache manager, per-project user
 * settings, link configurations, calculations and the NPOx utilities. The constructor runs a fixed
 * sequence: register as current project, open the project and read sign-in data, migrate settings
 * to zip behind a wait form, build part managers, attach databases, migrate change logs, load
 * caches and settings, then pick the active part and its first view. Progress goes out through the
 * static OperationStatusChanged, and part-manager progress is forwarded only while loading.
 * Dispose saves user settings and then releases each owned object, with the project itself last.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Linq;
using FenroNor.AcPlant;
using FenroNor.AcPlant.ACP;
using FenroNor.AcPlant.ChangeLog;
using FenroNor.AcPlant.Database;
using FenroNor.AcPlant.Project;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.ElriTor.Enums;
using FenroNor.DevExpressUtils;
using FenroNor.PlantDataManager.Calculations;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.PDMSettings.NPO;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig;
using FenroNor.PlantProjectConfig.Configs.PRSettings;
using FenroNor.PlantProjectConfig.Configs.PRSettings.Enums;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using FenroNor.PlantToolsCommon.Extensions;
using DevExpress.XtraSplashScreen;
using log4net;

namespace FenroNor.PlantDataManager;

internal class ProjectManager : IDisposable
{
    #region Fields

    /// <summary>
    /// True only inside the constructor; OnProjectPartManager_OperationStatusChanged checks it
    /// before forwarding part-manager progress.
    /// </summary>
    private readonly bool _loadingProject;
    /// <summary>
    /// Filled by PlantProject.GetSignInData through ref in the constructor and later handed to
    /// ChangeLog together with the project folder.
    /// </summary>
    private readonly string _user;
    private readonly string _password;
    /// <summary>
    /// Filled during load, with the PnId manager added before the Piping one. Every lookup returns
    /// the first manager with a matching PartType. Dispose clears the list.
    /// </summary>
    private readonly List<ProjectPartManager> _projectParts;

    #endregion

    #region Constructor

    /// <summary>
    /// preferredActivePart is kept unless the project has no PnId part but does have a Piping part.
    /// preferredStartupView is a view name and may be empty.
    /// </summary>
    public ProjectManager(string projectFile, string mainStringTablesPath, ProjectPartType preferredActivePart,
        string preferredStartupView)
    {
        // Created before the try so that Dispose, which is called on migration cancellation, can
        // always iterate the list.
        _projectParts = new List<ProjectPartManager>();
        try
        {
            ProjectManagerId = Guid.NewGuid();
            _loadingProject = true;
            // The -= before += keeps this instance subscribed at most once to the static
            // ACPDatabase event. Dispose removes the handler again.
            ACPDatabase.ACPRelationshipTypesChanged -= OnACPRelationshipTypesChanged;
            ACPDatabase.ACPRelationshipTypesChanged += OnACPRelationshipTypesChanged;
            // Registered before loading starts, so the read of
            // Manager.Instance.CurrentProject.ProjectFolder below resolves to this instance. That
            // read happens after PlantProject is set, so it returns a real folder.
            Manager.Instance.CurrentProject = this;
            // Static subscription for the duration of loading only; the outer finally removes it
            // even when loading throws.
            ProjectPartManager.OperationStatusChanged += OnProjectPartManager_OperationStatusChanged;

            // The loading message is shown only for projects that are not collaboration projects,
            // judged from the folder that holds projectFile.
            if (!FenroNor.PlantToolsCommon.Utils.IsCollaborationProject(Path.GetDirectoryName(projectFile)))
            {
                RaiseStatusEvent(string.Format(PlantToolsResources.Progress_LoadingProject, projectFile), false);
            }

            PlantProject = new PlantProject_(projectFile, mainStringTablesPath, new SignIn(), true, true);
            // Readonly fields may be passed by ref here because this is the constructor.
            PlantProject.GetSignInData(ref _user, ref _password);

            if (!FenroNor.PlantToolsCommon.Utils.IsCollaborationProject(Manager.Instance.CurrentProject.ProjectFolder))
            {
                SettingsManager.Instance.MiscUtils = new MiscUtilsExe(PlantProject);
            }

            DataManagerLocationUpdater.CheckMovePIDTagFormatsFile(Path.GetDirectoryName(PlantProject.FilePath));
            // The same NPOx instance is given to the project and kept here; Dispose releases it
            // through NPOxUtils.
            PlantProject.NPOxUtils = NPOxUtils = new FenroNor.PlantProjectConfig.Configs.PDMSettings.NPO.NPOUtils();

            SplashScreenManager migrationWaitForm = null;
            try
            {
                migrationWaitForm = new SplashScreenManager(Manager.Instance.MainForm, typeof(WaitFormDlg), true, true, false);
                migrationWaitForm.ShowWaitForm();
                migrationWaitForm.SetWaitFormLocation(Manager.Instance.MainForm);
                migrationWaitForm.SetWaitFormCaption(PlantToolsResources.WaitForm_PleaseWait);
                // Routes each progress description from the cloud CLI into the wait form while
                // MigrateToZip runs.
                CloudCliConsole.CliProgressHandler = description => migrationWaitForm?.SetWaitFormDescription(description);
                SettingsManager.Instance.MigrateToZip(null);
            }
            catch (MigrationCancelledException)
            {
                Manager.Instance.CurrentProject = null;
                try
                {
                    Dispose();
                }
                catch (Exception ex)
                {
                    Log.Warn(ex.Message, ex);
                }

                throw;
            }
            finally
            {
                // The handler is cleared before the form closes, so later CLI progress is not sent
                // to a closed form. This runs on success, cancellation or any other exception.
                CloudCliConsole.CliProgressHandler = null;
                migrationWaitForm?.CloseWaitForm();
            }

            // The order matters. Part managers must exist before databases are attached and change
            // logs migrated. SetActivePartType runs inside LoadingPlantToolsSettings, and
            // SetInitialDataView needs the active part it selects.
            ProjectPartType activePartType = LoadingProjectParts(preferredActivePart, out IProjectPart_ pnIdPart, out IProjectPart_ p3dPart);
            LoadingProjectDatabases(pnIdPart, p3dPart);
            MigratingChangeLogDatabase(pnIdPart, p3dPart);
            DownloadReportConfigurations();
            LoadingDataCache();
            LoadingProjectSettings();
            LoadingPlantToolsSettings(activePartType);
            SetInitialDataView(preferredStartupView);
        }
        finally
        {
            // Removing the static handler here leaves no forwarding after construction, whether
            // loading succeeded or failed.
            ProjectPartManager.OperationStatusChanged -= OnProjectPartManager_OperationStatusChanged;
            _loadingProject = false;
        }
    }

    #endregion

    #region Events

    internal event EventHandler CurrentDataViewChanged;
    internal event EventHandler<PlantObjectChangesEventArgs> DataChangesEvent;
    internal event EventHandler ActivePartChanged;
    /// <summary>
    /// Static, so a subscriber receives status from every instance; sender is the ProjectManager
    /// that raised it.
    /// </summary>
    internal static event EventHandler<StatusEventArgs> OperationStatusChanged;

    #endregion

    #region Properties

    private static ILog Log => LogHelper.Log();
    public Guid ProjectManagerId { get; }

    internal string User => _user;

    internal string Password => _password;

    internal PlantProject_ PlantProject { get; private set; }

    /// <summary>
    /// These wrappers return an empty string once PlantProject is null, for example after Dispose.
    /// </summary>
    internal string ProjectName => PlantProject == null ? string.Empty : PlantProject.Name;

    internal string Version => PlantProject == null ? string.Empty : PlantProject.Version;

    internal string ProjectDescription => PlantProject == null ? string.Empty : PlantProject.Description;

    internal string ProjectFilePath => PlantProject == null ? string.Empty : PlantProject.FilePath;

    internal string ProjectFolder => PlantProject == null ? string.Empty : PlantProject.ProjectFolder;

    internal CategorizedProperties ProjectProperties => PlantProject.GetProjectProperties();

    internal ProjectChangesManager ChangesManager { get; private set; }

    internal ProjectUserSettings ProjectUserSettings { get; private set; }

    internal ProjectPartType ActivePartType { get; private set; }

    /// <summary>
    /// Linear search for the manager whose PartType equals ActivePartType. It returns null when no
    /// loaded part matches.
    /// </summary>
    internal ProjectPartManager ActivePart
    {
        get
        {
            foreach (ProjectPartManager partManager in _projectParts)
            {
                if (partManager.PartType == ActivePartType)
                {
                    return partManager;
                }
            }

            return null;
        }
    }

    internal ProjectPartManager PidProjectPartManager => GetPartType(ProjectPartType.PnId);

    internal ProjectPartManager PipingProjectPartManager => GetPartType(ProjectPartType.Piping);

    /// <summary>
    /// True when any of the three change sources reports unsaved work.
    /// </summary>
    internal bool HasUnsavedChanges => HasDataCacheChanges || HasACPChanges || HasLinksChanges;

    internal bool HasDataCacheChanges => ChangesManager != null && ChangesManager.HasUnsavedChanges;

    /// <summary>
    /// NPOx utilities are asked first, with null instead of a drawing id. The part managers are
    /// asked only when that reports nothing, and the loop stops at the first part with changes.
    /// </summary>
    internal bool HasACPChanges
    {
        get
        {
            bool hasChanges = false;
            if (NPOxUtils?.HasChanges(null) ?? false)
            {
                hasChanges = true;
            }

            if (hasChanges)
            {
                return true;
            }

            foreach (ProjectPartManager partManager in _projectParts)
            {
                if (partManager.HasACPChanges)
                {
                    hasChanges = true;
                    break;
                }
            }

            return hasChanges;
        }
    }

    internal bool HasLinksChanges => LinksManager != null && LinksManager.HasUnsavedChanges();

    /// <summary>
    /// Null-conditional chain: null when there is no project, no PnId part, or no database on it.
    /// </summary>
    internal IDatabase_ PidDatabase => PlantProject?.PnIdProjectPart?.Database;

    internal IDatabase_ PipingDatabase => PlantProject?.PipingProjectPart?.Database;

    internal LinkConfigurationsManager LinksManager { get; private set; }

    internal CalculationsManager CalculationsManager { get; private set; }

    public INPOUtils NPOxUtils { get; private set; }

    /// <summary>
    /// False while no change manager exists, for example after Dispose.
    /// </summary>
    internal bool IsReadyForImport => ChangesManager != null && ChangesManager.IsUserChangesReadyForImport;

    #endregion

    #region Methods and Functions

    /// <summary>
    /// Appending the instance id lets log output tell different ProjectManager instances apart.
    /// </summary>
    public override string ToString() => base.ToString() + $", <{ProjectManagerId}>";

    /// <summary>
    /// Builds part managers and returns the active part type. For example, preferred PnId with a
    /// project that has only a Piping part gives Piping. With both parts present, the preferred
    /// type is returned unchanged.
    /// </summary>
    private ProjectPartType LoadingProjectParts(ProjectPartType preferredActivePart, out IProjectPart_ pnIdPart,
        out IProjectPart_ p3dPart)
    {
        pnIdPart = PlantProject.PnIdProjectPart;
        p3dPart = PlantProject.PipingProjectPart;
        ProjectPartType activePartType = preferredActivePart;
        activePartType = LoadingProjectParts_PId(activePartType, ref pnIdPart, out bool pnIdProjectPartValid);
        activePartType = LoadingProjectParts_P3d(activePartType, ref p3dPart, pnIdProjectPartValid);
        return activePartType;
    }

    /// <summary>
    /// Never changes the active type. Its out flag tells the Piping step whether a PnId manager was
    /// created.
    /// </summary>
    private ProjectPartType LoadingProjectParts_PId(ProjectPartType preferredActivePart, ref IProjectPart_ pnIdPart,
        out bool pnIdProjectPartValid)
    {
        pnIdProjectPartValid = false;
        ProjectPartType activePartType = preferredActivePart;
        if (pnIdPart != null)
        {
            RaiseStatusEvent(PlantToolsResources.Progress_LoadingPidPart, false);
            ProjectPartManager pnIdPartManager = new ProjectPartManager(this, pnIdPart);
            _projectParts.Add(pnIdPartManager);
            // Each part's view changes are re-raised as this manager's CurrentDataViewChanged.
            pnIdPartManager.CurrentDataViewChanged += OnProjectPart_CurrentDataViewChanged;
            pnIdProjectPartValid = true;
        }

        return activePartType;
    }

    private ProjectPartType LoadingProjectParts_P3d(ProjectPartType preferredActivePart, ref IProjectPart_ p3dPart,
        bool pnIdProjectPartValid)
    {
        ProjectPartType activePartType = preferredActivePart;
        if (p3dPart != null)
        {
            RaiseStatusEvent(PlantToolsResources.Progress_LoadingP3dPart, false);
            ProjectPartManager p3dPartManager = new ProjectPartManager(this, p3dPart);
            _projectParts.Add(p3dPartManager);
            p3dPartManager.CurrentDataViewChanged += OnProjectPart_CurrentDataViewChanged;
            // The parts repository is attached only when the piping manager has a database.
            if (p3dPartManager.Database != null)
            {
                p3dPartManager.Database.AttachPartsRepository();
            }

            // Piping becomes active only when no PnId manager was created.
            if (!pnIdProjectPartValid)
            {
                activePartType = ProjectPartType.Piping;
            }
        }

        return activePartType;
    }

    /// <summary>
    /// Attaches the piping database to the PnId database under the piping part's name. Nothing
    /// happens unless both parts and both databases exist.
    /// </summary>
    private void LoadingProjectDatabases(IProjectPart_ pnIdPart, IProjectPart_ p3dPart)
    {
        RaiseStatusEvent(PlantToolsResources.Progress_LoadingProjectDatabases, false);
        if (pnIdPart != null && p3dPart != null && pnIdPart.Database != null && p3dPart.Database != null)
        {
            pnIdPart.Database.AttachDatabase(p3dPart.Name, p3dPart.Database);
        }
    }

    /// <summary>
    /// Acts only for a collaboration project whose report files live in the project. In that case
    /// it resets the cached collection, points the static folder at project folder plus relative
    /// path, and reads the property so the getter runs against the new folder.
    /// </summary>
    private void DownloadReportConfigurations()
    {
        LocationType locationType = LocationType.General;
        PRSharedSettings sharedSettings = null;
        // Shared settings are read only for a valid current project; otherwise locationType stays
        // General and the branch below is skipped.
        if (Manager.Instance.IsCurrentProjectValid)
        {
            sharedSettings = SettingsManager.Instance.PRSharedSettings;
            locationType = sharedSettings.PlantDataSettings.ReportFilesLocationType;
        }

        if (SettingsManager.Instance.CollaborationUtils.IsCollaborationProject() && sharedSettings != null &&
            locationType == LocationType.Project)
        {
            RaiseStatusEvent(PlantToolsResources.Progress_LoadingPidPart, false);
            SettingsManager.Instance.ReportConfigurationCollection = null;
            ReportConfigurationCollection.ConfigurationCollectionFolder = Path.Combine(PlantProject.ProjectFolder,
                sharedSettings.PlantDataSettings.ReportFilesProjectRelativePath);
            _ = SettingsManager.Instance.ReportConfigurationCollection;
        }
    }

    /// <summary>
    /// One ChangeLog, opened with the project folder and the signed-in credentials, is shared by
    /// the migration of each part that exists.
    /// </summary>
    private void MigratingChangeLogDatabase(IProjectPart_ pnIdPart, IProjectPart_ p3dPart)
    {
        RaiseStatusEvent(PlantToolsResources.Progress_MigrateChangeLog, false);
        ChangeLog changeLog = new ChangeLog(ProjectFolder, User, Password);
        if (pnIdPart != null)
        {
            new ChangeLogMigrationService(pnIdPart, changeLog).Migrate();
        }

        if (p3dPart != null)
        {
            new ChangeLogMigrationService(p3dPart, changeLog).Migrate();
        }
    }

    /// <summary>
    /// Unhooks and disposes the previous change manager, then replaces it. The -= does nothing for
    /// a new instance and only guards against double subscription.
    /// </summary>
    internal void ReloadDataCaches()
    {
        if (ChangesManager != null)
        {
            ChangesManager.DataChangesEvent -= OnChangesManager_DataChangesEvent;
            ChangesManager.Dispose();
        }

        ChangesManager = new ProjectChangesManager(this);
        ChangesManager.DataChangesEvent -= OnChangesManager_DataChangesEvent;
        ChangesManager.DataChangesEvent += OnChangesManager_DataChangesEvent;
    }

    /// <summary>
    /// Creates the change manager without touching any earlier one; ReloadDataCaches is the variant
    /// that releases the previous instance first.
    /// </summary>
    internal void LoadingDataCache()
    {
        RaiseStatusEvent(string.Format(PlantToolsResources.Progress_LoadingDataCache), false);
        ChangesManager = new ProjectChangesManager(this);
        ChangesManager.DataChangesEvent -= OnChangesManager_DataChangesEvent;
        ChangesManager.DataChangesEvent += OnChangesManager_DataChangesEvent;
    }

    /// <summary>
    /// Settings come from a per-project file under application data. A file that fails to load is
    /// logged and deleted so the next save starts clean, and a failed delete is only logged.
    /// Default settings are used whenever nothing could be loaded.
    /// </summary>
    private void LoadingProjectSettings()
    {
        RaiseStatusEvent(PlantToolsResources.Progress_LoadingProjectSettings, false);
        string settingsFilePath = GetProjectUserSettingsFilePath();
        if (File.Exists(settingsFilePath))
        {
            try
            {
                ProjectUserSettings = ProjectUserSettings.FromXmlFile(settingsFilePath);
            }
            catch (Exception ex)
            {
                Log.Warn("[ProjectManager] - caught away error when loading project settings from file: " + settingsFilePath, ex);
                try
                {
                    File.Delete(settingsFilePath);
                }
                catch (Exception deleteEx)
                {
                    Log.WarnFormat("[ProjectManager] - caught away error when deleting corrupt project settings file: " + settingsFilePath, deleteEx);
                }
            }
        }

        if (ProjectUserSettings == null)
        {
            ProjectUserSettings = new ProjectUserSettings();
        }
    }

    /// <summary>
    /// Creates links and calculations managers, activates the part and refreshes cached database
    /// data where extension links exist. With UpdateCalculationsOnProjectLoad on, the calculations
    /// manager exists before the active part is initialized. Otherwise it is created only after
    /// SetActivePartType.
    /// </summary>
    private void LoadingPlantToolsSettings(ProjectPartType activePartType)
    {
        RaiseStatusEvent(PlantToolsResources.Progress_LoadingPlantToolsSettings, false);
        LinksManager = new LinkConfigurationsManager(this);
        if (Manager.Instance.Settings.OthersSettings.UpdateCalculationsOnProjectLoad)
        {
            CalculationsManager = new CalculationsManager(this);
        }

        // Throws PDMException if the chosen part type has no manager, which ends the constructor.
        SetActivePartType(activePartType, null);

        if (CalculationsManager == null)
        {
            CalculationsManager = new CalculationsManager(this);
        }

        // Each database's cached data is refreshed only when it exists and its part has extension
        // links.
        if (PidDatabase != null && LinksManager.HasExtensionLinks(ProjectPartType.PnId))
        {
            PidDatabase.RefreshCachedData();
        }

        if (PipingDatabase != null && LinksManager.HasExtensionLinks(ProjectPartType.Piping))
        {
            PipingDatabase.RefreshCachedData();
        }

        Manager.Instance.PropertiesPaletteManager.CreatePaletteConfigurationHandlerForSettings();
    }

    /// <summary>
    /// Uses the named view when one is given and found on the active part, and falls back to the
    /// part's project view.
    /// </summary>
    private void SetInitialDataView(string preferredStartupView)
    {
        ViewHandlerBase dataView = null;
        if (!string.IsNullOrEmpty(preferredStartupView))
        {
            dataView = ActivePart.GetViewByName(preferredStartupView);
        }

        if (dataView == null)
        {
            dataView = ActivePart.GetProjectView();
        }

        RaiseStatusEvent(string.Format(PlantToolsResources.Progress_PreparingDataView, ActivePart.PartTypeUserDisplayName, dataView.DisplayName), false);
        if (dataView != null)
        {
            ActivePart.CurrentDataView = dataView;
        }
    }

    /// <summary>
    /// Answers only for the Piping part. The row id is turned into an object id by the piping ACP
    /// database before the property type is looked up. It returns null for PnId requests or when
    /// there is no piping database.
    /// </summary>
    public Type GetDataType(int rowId, string propertyName, bool isP3dPart)
    {
        if (isP3dPart)
        {
            if (PipingDatabase == null)
            {
                return null;
            }

            PlantObjectId objectId = PipingDatabase.ACPDatabase.GenerateId(rowId);
            return PipingDatabase.GetObjectPropertyDataType(objectId, propertyName);
        }

        return null;
    }

    /// <summary>
    /// True as soon as one loaded part manager has the requested type.
    /// </summary>
    internal bool IsPartTypeAvailable(ProjectPartType partType)
    {
        foreach (ProjectPartManager partManager in _projectParts)
        {
            if (partManager.PartType == partType)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the first part manager of the type, or null; PidProjectPartManager and
    /// PipingProjectPartManager rely on this.
    /// </summary>
    internal ProjectPartManager GetPartType(ProjectPartType partType)
    {
        foreach (ProjectPartManager partManager in _projectParts)
        {
            if (partManager.PartType == partType)
            {
                return partManager;
            }
        }

        return null;
    }

    /// <summary>
    /// Each of these wrappers does nothing when no change manager exists.
    /// </summary>
    internal void SaveDataCacheChanges(bool isReadyForImport = false)
    {
        ChangesManager?.SaveDataCache(isReadyForImport);
    }

    internal void CloseDataCache()
    {
        ChangesManager?.CloseDataCache();
    }

    internal void DeleteEmptyDataCache()
    {
        ChangesManager?.DeleteEmptyDataCache();
    }

    /// <summary>
    /// Unlike the wrappers above, these three require ChangesManager to be set, that is after load
    /// and before Dispose.
    /// </summary>
    internal bool HasCurrentUserChanges() => ChangesManager.HasCurrentUserChanges();

    internal void RemoveAllCurrentUserChanges()
    {
        ChangesManager.RemoveCurrentUserChanges();
    }

    internal void RemoveChangesAfterLastSave()
    {
        ChangesManager.RemoveChangesAfterLastSave();
    }

    /// <summary>
    /// Replaces the in-memory settings only; Dispose writes them to the per-project settings path,
    /// not back to fileName.
    /// </summary>
    internal void LoadProjectUserSettingsFromFile(string fileName)
    {
        ProjectUserSettings = ProjectUserSettings.FromXmlFile(fileName);
    }

    /// <summary>
    /// Every part is refreshed with false, and then the active part once more with true, so the
    /// active part is refreshed twice.
    /// </summary>
    internal void RefreshData()
    {
        foreach (ProjectPartManager partManager in _projectParts)
        {
            partManager.RefreshData(false);
        }

        ActivePart?.RefreshData(true);
    }

    internal void ResetDataViews(DataViewType dataViewType)
    {
        foreach (ProjectPartManager partManager in _projectParts)
        {
            partManager.ResetDataViews(dataViewType);
        }
    }

    internal string GetDrawingDisplayName(DrawingFileProjectItem dwgFileItem) => PlantProject.GetDrawingDisplayName(dwgFileItem);

    /// <summary>
    /// Stamps drawing name and number into NPOx data for each drawing, checks out the files of
    /// changed drawings through the CLI console, and then saves everything. It returns null when
    /// NPOxUtils is null. emptyNpoXmls is passed through to SaveAll.
    /// </summary>
    internal List<string> SaveACPChanges(Process app, ref List<string> emptyNpoXmls)
    {
        List<string> savedFiles = null;
        if (NPOxUtils != null)
        {
            List<string> additionalCheckOutFiles = null;
            List<string> drawingIds = NPOxUtils.GetNpoDrawingIds();
            if (drawingIds != null)
            {
                foreach (string drawingId in drawingIds)
                {
                    ProjectPartManager partManager = null;
                    ProjectPart projectPart = NPOxUtils.GetDrawingProjectPart(drawingId);
                    // With an Unknown part, PnId and then Piping are tried, and the first ACP
                    // database that gives a non-blank drawing name decides. Example: a blank name
                    // from PnId and a name from Piping give Piping. If neither matches,
                    // partManager keeps the last one tried but projectPart stays Unknown, so the
                    // check below skips the drawing.
                    if (projectPart == ProjectPart.Unknown)
                    {
                        List<ProjectPartType> partTypes = new List<ProjectPartType> { ProjectPartType.PnId, ProjectPartType.Piping };
                        foreach (ProjectPartType partType in partTypes)
                        {
                            partManager = GetPartType(partType);
                            if (partManager != null && !string.IsNullOrWhiteSpace(partManager.Database.ACPDatabase.GetDrawingName(drawingId, out _)))
                            {
                                projectPart = partType == ProjectPartType.PnId ? ProjectPart.PnId : ProjectPart.Piping;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Any known part other than PnId is treated as Piping.
                        partManager = GetPartType(projectPart == ProjectPart.PnId ? ProjectPartType.PnId : ProjectPartType.Piping);
                    }

                    if (partManager != null && (projectPart == ProjectPart.PnId || projectPart == ProjectPart.Piping))
                    {
                        string drawingName = partManager.Database.ACPDatabase.GetDrawingName(drawingId, out _);
                        string drawingNumber = partManager.Database.ACPDatabase.GetDrawingNumber(drawingId);
                        string npoFile = NPOxUtils.SetDrawingName(drawingId, projectPart, drawingName, drawingNumber);
                        // Only drawings that still report changes have their NPOx file queued for
                        // checkout.
                        if (NPOxUtils.HasChanges(drawingId))
                        {
                            if (additionalCheckOutFiles == null)
                            {
                                additionalCheckOutFiles = new List<string> { npoFile };
                            }
                            else
                            {
                                additionalCheckOutFiles.Add(npoFile);
                            }
                        }
                    }
                }
            }

            // Checkout needs queued files and the application process, whose id identifies the
            // console. GetResult blocks until checkout finishes, and running it through Task.Run
            // keeps the awaited work off the caller's synchronization context.
            if (additionalCheckOutFiles != null && additionalCheckOutFiles.Count > 0 && app != null)
            {
                System.Threading.Tasks.Task.Run(async () =>
                        await CloudCliConsole.CheckOutMultipleFiles(app.Id, Manager.Instance.CurrentProject.ProjectFilePath, additionalCheckOutFiles))
                    .GetAwaiter().GetResult();
            }

            savedFiles = NPOxUtils.SaveAll(ref emptyNpoXmls, false);
        }

        return savedFiles;
    }

    internal IClassDefinition GetPidClassDefinition(string className) => PidDatabase.GetClassDefinition(className);

    internal IClassDefinition GetPipingClassDefinition(string className) => PipingDatabase?.GetClassDefinition(className);

    /// <summary>
    /// Resolves the report-file folder from shared settings. It defaults to the general path when
    /// the project is not valid or has no shared settings. Project location combines the project
    /// file's folder with the relative path, so a project file in folder F with relative path R
    /// gives F\R; a blank project path keeps the general path. An ArgumentException from the path
    /// work yields null.
    /// </summary>
    internal string GetCurrentReportFilesDirectory()
    {
        try
        {
            LocationType locationType = LocationType.General;
            PRSharedSettings sharedSettings = null;
            if (Manager.Instance.IsCurrentProjectValid)
            {
                sharedSettings = SettingsManager.Instance.PRSharedSettings;
                locationType = sharedSettings.PlantDataSettings.ReportFilesLocationType;
            }

            string reportFilesDirectory = PRSettings.ReportFilesGeneralPath;
            if (sharedSettings != null)
            {
                switch (locationType)
                {
                    case LocationType.General:
                        reportFilesDirectory = PRSettings.ReportFilesGeneralPath;
                        break;
                    case LocationType.Project:
                        if (!string.IsNullOrWhiteSpace(ProjectFilePath))
                        {
                            string projectDirectory = Path.GetDirectoryName(ProjectFilePath);
                            if (!string.IsNullOrWhiteSpace(projectDirectory))
                            {
                                reportFilesDirectory = Path.Combine(projectDirectory, sharedSettings.PlantDataSettings.ReportFilesProjectRelativePath);
                            }
                        }

                        break;
                    case LocationType.Custom:
                        reportFilesDirectory = sharedSettings.PlantDataSettings.ReportFilesCustomPath;
                        break;
                }
            }

            return reportFilesDirectory;
        }
        catch (ArgumentException)
        {
        }

        return null;
    }

    /// <summary>
    /// PnId scripts run before Piping scripts, and either is skipped when its part is missing.
    /// </summary>
    internal void RunSqlScripts()
    {
        PidProjectPartManager?.RunSqlScripts();
        PipingProjectPartManager?.RunSqlScripts();
    }

    /// <summary>
    /// Points the static folder at the current report directory before reading the collection, then
    /// syncs and saves it. It returns the configuration names, or an empty collection when there
    /// are none.
    /// </summary>
    internal StringCollection GetAvailableReportConfigs()
    {
        ReportConfigurationCollection.ConfigurationCollectionFolder = GetCurrentReportFilesDirectory();
        ReportConfigurationCollection configurations = SettingsManager.Instance.ReportConfigurationCollection;
        configurations.Sync();
        configurations.Save(false);
        StringCollection reportConfigs = new StringCollection();
        if (configurations.Collection != null && configurations.Collection.Count > 0)
        {
            reportConfigs.AddRange(configurations.Collection.ToArray());
        }

        return reportConfigs;
    }

    internal string GetReportConfigFullPath(string name)
    {
        string reportFilesDirectory = GetCurrentReportFilesDirectory();
        return ReportConfiguration.AssembleReportConfigFullPath(name, reportFilesDirectory);
    }

    /// <summary>
    /// Does nothing when the type is already active and throws PDMException when no manager of that
    /// type was loaded. Otherwise it switches, initializes the part, sets the initial view only if
    /// the part has no current view yet, and raises ActivePartChanged.
    /// </summary>
    internal void SetActivePartType(ProjectPartType partType, DataViewType? initialDataView = null)
    {
        if (ActivePartType == partType)
        {
            return;
        }

        if (!IsPartTypeAvailable(partType))
        {
            throw new PDMException(string.Format(PlantToolsResources.ProjectPartNotAvailable, partType));
        }

        ActivePartType = partType;
        ActivePart.Initialize();
        if (initialDataView.HasValue && ActivePart.CurrentDataView == null)
        {
            ActivePart.CurrentDataView = ActivePart.GetViewByType(initialDataView.Value);
        }

        ActivePartChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// The file is named "Settings#" plus the project name with the .pdms extension, so projects
    /// with the same name share one settings file.
    /// </summary>
    private string GetProjectUserSettingsFilePath()
    {
        return Path.Combine(
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "FenroNor\\PlantTools\\PlantDataManager\\PnPProjects"),
            "Settings#" + ProjectName + ".pdms");
    }

    private void RaiseStatusEvent(string statusDescription, bool isComplete)
    {
        OperationStatusChanged?.Invoke(this, new StatusEventArgs(statusDescription, isComplete));
    }

    /// <summary>
    /// Change events from the change manager are re-raised with this ProjectManager as sender.
    /// </summary>
    private void OnChangesManager_DataChangesEvent(object sender, PlantObjectChangesEventArgs e)
    {
        DataChangesEvent?.Invoke(this, e);
    }

    private void OnProjectPart_CurrentDataViewChanged(object sender, EventArgs e)
    {
        CurrentDataViewChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Part-manager progress is forwarded only while the constructor is loading.
    /// </summary>
    private void OnProjectPartManager_OperationStatusChanged(object sender, StatusEventArgs e)
    {
        if (_loadingProject)
        {
            RaiseStatusEvent(e.StatusDescription, false);
        }
    }

    /// <summary>
    /// Calls Close for the current process id only when IsReady reports false for it.
    /// </summary>
    public static void CloseConsole()
    {
        Process currentProcess = Process.GetCurrentProcess();
        if (!CloudCliConsole.IsReady(currentProcess.Id))
        {
            CloudCliConsole.Close(currentProcess.Id);
        }
    }

    /// <summary>
    /// Blocks the caller until CheckConsoleStartedAsync finishes. It returns true only when this
    /// call started the console.
    /// </summary>
    public static bool CheckConsoleStarted()
    {
        return System.Threading.Tasks.Task.Run(async () => await CheckConsoleStartedAsync()).GetAwaiter().GetResult();
    }

    /// <summary>
    /// The console is started, with the configured file watcher and AutoCAD version, only when
    /// IsReady is false for this process. It returns false when the console was already ready.
    /// </summary>
    private static async System.Threading.Tasks.Task<bool> CheckConsoleStartedAsync()
    {
        bool started = false;
        Process currentProcess = Process.GetCurrentProcess();
        if (!CloudCliConsole.IsReady(currentProcess.Id))
        {
            CloudCliConsole.CLIFileWatcher = Manager.Instance.Settings.CLIFileWatcher;
            await CloudCliConsole.Start(currentProcess.Id, Manager.Instance.Settings.AutoCADVersion);
            started = true;
        }

        return started;
    }

    /// <summary>
    /// Static events are unhooked first. User settings are written and then set to null only when
    /// the write succeeds, so a later Dispose call retries a failed write. Each owned object is
    /// released and nulled or cleared, so a second call skips it. PlantProject is released last.
    /// </summary>
    public void Dispose()
    {
        ProjectPartManager.OperationStatusChanged -= OnProjectPartManager_OperationStatusChanged;
        ACPDatabase.ACPRelationshipTypesChanged -= OnACPRelationshipTypesChanged;

        if (ProjectUserSettings != null)
        {
            string settingsFilePath = null;
            try
            {
                settingsFilePath = GetProjectUserSettingsFilePath();
                ProjectUserSettings.ToXmlFile(settingsFilePath);
                ProjectUserSettings = null;
            }
            catch (Exception ex)
            {
                Log.Warn("[Dispose] - failed to save project settings to file " + settingsFilePath, ex);
            }
        }

        if (ChangesManager != null)
        {
            ChangesManager.DataChangesEvent -= OnChangesManager_DataChangesEvent;
            ChangesManager.Dispose();
            ChangesManager = null;
        }

        foreach (ProjectPartManager partManager in _projectParts)
        {
            partManager.Dispose();
        }

        _projectParts.Clear();

        if (LinksManager != null)
        {
            LinksManager.Dispose();
            LinksManager = null;
        }

        if (NPOxUtils != null)
        {
            NPOxUtils.Dispose();
            NPOxUtils = null;
        }

        if (PlantProject == null)
        {
            return;
        }

        PlantProject.Dispose();
        PlantProject = null;
    }

    /// <summary>
    /// Acts only on Save notifications that carry changed relationship types. If the zip is already
    /// open, the types are saved and a successful save is reported. Otherwise the zip is opened for
    /// this save and closed in finally. When it cannot be opened, the save is skipped with a
    /// warning.
    /// </summary>
    private void OnACPRelationshipTypesChanged(object sender, ACPRelationshipTypesChangedArgs e)
    {
        if (e.Mode != ACPRelationshipTypesChangedArgs.CollaborationMode.Save)
        {
            return;
        }

        if (e.RelationshipTypes != null && e.RelationshipTypes.HasChanges())
        {
            if (SettingsManager.Instance.IsZipFileOpened)
            {
                if (e.RelationshipTypes.Save(false))
                {
                    SettingsManager.Instance.NotifyZipContentModified();
                }
            }
            else if (SettingsManager.Instance.OpenZipFile(true))
            {
                try
                {
                    if (e.RelationshipTypes.Save(false))
                    {
                        SettingsManager.Instance.NotifyZipContentModified();
                    }
                }
                finally
                {
                    SettingsManager.Instance.CloseZipFile();
                }
            }
            else
            {
                Log.Warn("Skipping save of project relationship types to zip - zip not available for checkout (collaboration project, read-only).");
            }
        }
    }

    #endregion
}
