/*
 * Coordinates one part of a plant project, such as P&ID or Plant 3D, for the data manager. It
 * builds the part's list of data views, tracks which view is current and which drawings are
 * selected, and creates the tag, additional-tag, acquisition and to/from helpers over the part's
 * changes manager. TagManager and AdditionalTagManager stay null until Initialize runs, and the
 * static OperationStatusChanged event reports each initialization step. Selection changes refresh
 * the drawing-scoped views and raise CurrentDataViewChanged when the current view depends on that
 * scope. Dispose releases the additional tag manager and all views.
 */
using FenroNor.AcPlant.Database;
using FenroNor.AcPlant.Project;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.ElriTor.Tag;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;

namespace FenroNor.PlantDataManager
{
    internal class ProjectPartManager
    {
        /// <summary>
        /// Created lazily by the TagPartValueProvider property on first access, then shared by the
        /// tag manager, the uniqueness service and the additional tag manager built in Initialize.
        /// </summary>
        private TagPartValueProvider _tagPartValueProvider;
        private ToFromUpdater _toFromUpdater;
        /// <summary>
        /// Set at the start of Initialize, before any step runs, so a second call returns at once
        /// even if the first one threw partway through.
        /// </summary>
        private bool _initialized;

        private static log4net.ILog Log => LogHelper.Log();

        /// <summary>
        /// A new Guid per instance, assigned in the constructor; ToString appends it so two
        /// managers of the same part type can be told apart.
        /// </summary>
        public Guid ProjectPartManagerId { get; }

        public override string ToString() => $"{base.ToString()}, <{ProjectPartManagerId}>";

        /// <summary>
        /// The SelectDrawings methods add a drawing only when it is absent, so changes made through
        /// them never create duplicates.
        /// </summary>
        private readonly Collection<DrawingFileProjectItem> _selectedDrawings = new Collection<DrawingFileProjectItem>();

        private Collection<ViewHandlerBase> _dataViews = new Collection<ViewHandlerBase>();
        /// <summary>
        /// Index into _dataViews of the current view, or -1 for none; CurrentDataView bounds-checks
        /// it, so an out-of-range index yields null instead of throwing.
        /// </summary>
        private int _currentDataViewIndex = -1;

        public ProjectPartManager(ProjectManager projectMng, IProjectPart_ projectPart)
        {
            ProjectPartManagerId = Guid.NewGuid();
            ProjectManager = projectMng;
            ProjectPart = projectPart;
        }

        internal event EventHandler CurrentDataViewChanged;

        /// <summary>
        /// Static, so one subscriber receives progress from every part manager; the sender is the
        /// reporting instance.
        /// </summary>
        internal static event EventHandler<StatusEventArgs> OperationStatusChanged;

        public void Dispose()
        {
            // A failure while disposing the additional tag manager is ignored, so the views are
            // still cleared afterwards.
            try { AdditionalTagManager?.Dispose(); } catch { }
            AdditionalTagManager = null;

            // Disposes every view and sets the list to null, so DataViews returns null from then
            // on.
            ClearDataViews();
        }

        internal IProjectPart_ ProjectPart { get; }
        internal ProjectUserSettings ProjectUserSettings => ProjectManager.ProjectUserSettings;

        internal ProjectManager ProjectManager { get; }

        internal ProjectPartType PartType => ProjectPart.PartType;

        internal string PartTypeName => ProjectPart.Name;

        /// <summary>
        /// Label used in progress messages: the two known part types get a fixed label, and any
        /// other type falls back to the part's Name.
        /// </summary>
        internal string PartTypeUserDisplayName =>
            PartType switch
            {
                ProjectPartType.PnId => "P&ID",
                ProjectPartType.Piping => "Plant 3D",
                _ => PartTypeName
            };

        internal Collection<DrawingFileProjectItem> SelectedDrawings => _selectedDrawings;

        internal Collection<ViewHandlerBase> DataViews => _dataViews;

        internal ViewHandlerBase CurrentDataView
        {
            get
            {
                if (_dataViews.Count > 0 && _currentDataViewIndex >= 0 && _currentDataViewIndex < _dataViews.Count)
                    return _dataViews[_currentDataViewIndex];

                return null;
            }

            set
            {
                int viewIdx;
                // Null clears the current view (index -1); a view that is not in the list is
                // rejected with ArgumentException rather than ignored.
                if (value == null)
                    viewIdx = -1;
                else
                {
                    viewIdx = _dataViews.IndexOf(value);
                    if (viewIdx == -1)
                        throw new ArgumentException(PlantToolsResources.Msg_InvalidCommandLineArgument, "view");
                }

                // The change event fires only when the index actually changes, so assigning the
                // current view again raises nothing.
                if (viewIdx != _currentDataViewIndex)
                {
                    _currentDataViewIndex = viewIdx;
                    RaiseCurrentDataViewChanged();
                }
            }
        }

        internal string CurrentDataViewName => CurrentDataView?.Name;

        internal INPOUtils NPOxUtils => ProjectManager.NPOxUtils;

        /// <summary>
        /// This property and ObjectDataAccessor both fetch the same part-specific object from the
        /// project-wide changes manager on every access, typed differently.
        /// </summary>
        internal ProjectPartChangesManager ChangesManager => ProjectManager.ChangesManager.GetPartChangesManager(ProjectPart.PartType);

        internal IObjectDataAccessor ObjectDataAccessor => ProjectManager.ChangesManager.GetPartChangesManager(ProjectPart.PartType);

        internal IDatabase_ Database => ProjectPart.Database;

        internal TagPartValueProvider TagPartValueProvider
        {
            get
            {
                _tagPartValueProvider ??= new TagPartValueProvider(ProjectPart, ChangesManager);

                return _tagPartValueProvider;
            }
        }

        internal TagManager TagManager { get; private set; }
        internal AdditionalTagManager AdditionalTagManager { get; private set; }

        internal AcquisitionManager AcquisitionManager { get;private set; }
        /// <summary>
        /// False when the part has no database or no ACP database; otherwise it is the ACP
        /// database's own change flag.
        /// </summary>
        internal bool HasACPChanges
        {
            get
            {
                bool hasACPChanges = false;
                if (ProjectPart.Database != null)
                {
                    if (ProjectPart.Database.ACPDatabase != null)
                    {
                        hasACPChanges = ProjectPart.Database.ACPDatabase.HasChanges;
                    }
                }
                return hasACPChanges;
            }
        }
        /// <summary>
        /// Refreshes only views of the given type; the null check covers calls made after Dispose.
        /// </summary>
        internal void ResetDataViews(DataViewType dataViewType)
        {
            if (_dataViews == null)
                return ;

            foreach (ViewHandlerBase dataView in _dataViews)
            {
                if (dataView.ViewType == dataViewType)
                {
                    dataView.Refresh();
                }
            }
        }


        /// <summary>
        /// The database cache is refreshed first, then the tag manager, then every view, so the
        /// views rebuild from refreshed data. The method returns without refreshing anything if the
        /// part has no database, and any exception is logged and rethrown.
        /// </summary>
        internal void RefreshData(bool raiseDataViewChanged)
        {
            try
            {
                IDatabase_ projectPartData = Database;
                if (projectPartData == null)
                    return ;

                projectPartData.RefreshCachedData();

                TagManager?.RefreshData();

                if (_dataViews == null)
                    return ;

                foreach (ViewHandlerBase dataView in _dataViews)
                {
                    dataView.Refresh();
                }

                // CheckTagUniqueness passes false, so its refresh does not notify listeners of the
                // current view.
                if (raiseDataViewChanged)
                    RaiseCurrentDataViewChanged();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Wraps one drawing in a list for the shared private SelectDrawings; passing false as
        /// select deselects it.
        /// </summary>
        internal void SelectDrawing(DrawingFileProjectItem dwgItem, bool select)
        {
            if (dwgItem == null)
                throw new ArgumentNullException(nameof(dwgItem));

            List<DrawingFileProjectItem> dwgs = new List<DrawingFileProjectItem> { dwgItem };
            SelectDrawings(dwgs, select);
        }

        internal void SelectDrawings(FolderProjectItem folderItem, bool select)
        {
            if (folderItem == null)
                throw new ArgumentNullException(nameof(folderItem));

            List<DrawingFileProjectItem> dwgs = new List<DrawingFileProjectItem>();
            // Gathers drawings from the whole folder subtree, not only direct children; an empty
            // folder changes nothing.
            CollectDrawings(folderItem, dwgs);
            if (dwgs.Count > 0)
                SelectDrawings(dwgs, select);
        }

        /// <summary>
        /// All-or-nothing: each path is matched against the part's drawings, and if any path
        /// matches none, the method returns false before selecting anything. Matched drawings are
        /// only ever added, never removed. Example: for "a.dwg" and "x.dwg" where only a.dwg is in
        /// the project, nothing is selected and the result is false.
        /// </summary>
        internal bool SelectDrawings(string[] dwgs)
        {
            if (dwgs == null || dwgs.Length == 0)
                throw new ArgumentException(PlantToolsResources.NullOrEmptyParameter, nameof(dwgs));

            Collection<DrawingFileProjectItem> projectDwgs = ProjectPart.GetDrawings();

            List<DrawingFileProjectItem> dwgsToSelect = new List<DrawingFileProjectItem>();

            foreach (string dwg in dwgs)
            {
                bool dwgOk = false;

                // Relative paths resolve against the process's current directory before they are
                // compared with each drawing's resolved full file name.
                string dwgFile = Path.GetFullPath(dwg);

                foreach (DrawingFileProjectItem projectDwg in projectDwgs)
                {
                    if (PathHelper.AreFilePathsEqual(projectDwg.ResolvedFileName, dwgFile))
                    {
                        dwgOk = true;
                        dwgsToSelect.Add(projectDwg);
                        break;
                    }
                }

                if (!dwgOk)
                    return false;
            }

            if (dwgsToSelect.Count > 0)
                SelectDrawings(dwgsToSelect, true);

            return true;
        }

        /// <summary>
        /// Exact, case-sensitive match on Name; the first match wins, and null means no view has
        /// that name.
        /// </summary>
        internal ViewHandlerBase GetViewByName(string viewName)
        {
            foreach (ViewHandlerBase view in DataViews)
            {
                if (view.Name == viewName)
                    return view;
            }
            return null;
        }

        /// <summary>
        /// Compares the enum member's name as text, ignoring case under the current culture; for
        /// example, "projectdata" finds the ProjectData view.
        /// </summary>
        internal ViewHandlerBase GetViewByType(string viewType)
        {
            foreach (ViewHandlerBase view in DataViews)
            {
                if (view.ViewType.ToString().Equals(viewType, StringComparison.CurrentCultureIgnoreCase))
                    return view;
            }
            return null;
        }

        internal ViewHandlerBase GetViewByType(DataViewType viewType)
        {
            foreach (ViewHandlerBase view in DataViews)
            {
                if (view.ViewType == viewType)
                    return view;
            }
            return null;
        }

        /// <summary>
        /// Unlike the lookup by name, display names compare case-insensitively under the invariant
        /// culture.
        /// </summary>
        internal ViewHandlerBase GetViewByDisplayName(string displayName)
        {
            foreach (ViewHandlerBase view in DataViews)
            {
                if (view.DisplayName.Equals(displayName, StringComparison.InvariantCultureIgnoreCase))
                    return view;
            }
            return null;
        }

        /// <summary>
        /// Gives the same result as GetViewByType(DataViewType.ProjectData).
        /// </summary>
        internal ViewHandlerBase GetProjectView()
        {
            foreach (ViewHandlerBase view in DataViews)
            {
                if (view.ViewType == DataViewType.ProjectData)
                    return view;
            }
            return null;
        }

        internal DrawingsAndFoldersProjectItem GetDrawingsAndFolders() => ProjectPart.GetDrawingsAndFolders();

        internal Collection<DrawingFileProjectItem> GetDrawings() => ProjectPart.GetDrawings();

        internal Collection<ReportFileProjectItem> GetReports() => ProjectPart.GetReports();


        internal CategorizedProperties GetDrawingProperties(string dwgGuid) => ProjectPart.GetDrawingProperties(dwgGuid);

        /// <summary>
        /// The P&amp;ID and piping parts get their relationship-types templates. Other part types do
        /// nothing.
        /// </summary>
        internal void CreateACPDatabase()
        {
            string projectFolder = ProjectManager.ProjectFolder;

            if (ProjectPart.PartType == ProjectPartType.PnId)
            {
                ProjectPart.Database.CreateACPDatabase(projectFolder, Manager.TemplatePidRelationshipTypesFileName);
            }
            else if (ProjectPart.PartType == ProjectPartType.Piping)
            {
                ProjectPart.Database.CreateACPDatabase(projectFolder, Manager.P3DRelationshipTypesTemplateFile);
            }
        }

        /// <summary>
        /// Steps run in this order: views are created, the tag formats file path is assembled, and
        /// the helpers are built over the same changes manager and value provider. Only then is the
        /// changes manager itself initialized, followed by the links, the optional calculation
        /// update and the tag-editing status check.
        /// </summary>
        internal void Initialize()
        {
            if (_initialized)
                return;

            try
            {
                _initialized = true;

                InitDataViews();
                PlantDatabase.AssemblePIDTagFormatsFilePath(ProjectManager.ProjectFolder);

                var collaborationUtils = FenroNor.PlantProjectConfig.SettingsManager.Instance.CollaborationUtils;

                AcquisitionManager = new AcquisitionManager(ProjectPart, ChangesManager);

                TagManager = new TagManager(ProjectPart, ChangesManager, TagPartValueProvider);
                // The uniqueness service is attached to the tag manager's registry before the
                // additional tag manager is built from that tag manager.
                TagManager.ObjectsTagRegistry.UniquenessService = new PDMTagUniquenessService(ProjectPart, ChangesManager, TagPartValueProvider);
                AdditionalTagManager = new AdditionalTagManager(ProjectPart, ChangesManager, TagPartValueProvider, TagManager);

                _toFromUpdater = new ToFromUpdater(Database, ChangesManager);

                RaiseStatusEvent(string.Format(PlantToolsResources.Progress_InitializingDataCache, PartTypeUserDisplayName), false);
                ChangesManager.Initialize(false, true);

                // Here only the wording of the progress message depends on this setting.
                RaiseStatusEvent(Manager.Instance.Settings.OthersSettings.UpdateLinkConfigurationsOnProjectLoad
                    ? string.Format(PlantToolsResources.Progress_InitializingAndUpdatingLinkConfigurations, PartTypeUserDisplayName)
                    : string.Format(PlantToolsResources.Progress_InitializingLinkConfigurations, PartTypeUserDisplayName), false);

                ProjectManager.LinksManager.Initialize(PartType);

                if (Manager.Instance.Settings.OthersSettings.UpdateCalculationsOnProjectLoad)
                {
                    RaiseStatusEvent(PlantToolsResources.Progress_UpdatingCalculations, false);
                    ProjectManager.CalculationsManager.UpdateCalculationsInProject();
                }

                RaiseStatusEvent(string.Format(PlantToolsResources.Progress_CheckingTagEditStatus, PartTypeUserDisplayName), false);
                CheckTagEditingStatus();
            }
            finally
            {
                // Runs even when a step throws, so listeners always get a final event with
                // isComplete set to true; the exception still propagates.
                RaiseStatusEvent(string.Format(PlantToolsResources.Progress_InitializationComplete, PartTypeUserDisplayName), true);
            }
        }

        /// <summary>
        /// Commits pending ACP changes, and does nothing when the part has no database or no ACP
        /// database.
        /// </summary>
        internal void SaveACPChanges()
        {
            if (ProjectPart.Database != null && ProjectPart.Database.ACPDatabase != null)
            {
                ProjectPart.Database.ACPDatabase.AcceptChanges();
            }
        }

        /// <summary>
        /// Looks up the object's actual class name, then asks that class definition whether it is a
        /// kind of className; returns false without a database.
        /// </summary>
        internal bool IsObjectOfType(PlantObjectId objId, string className)
        {
            if (Database == null)
                return false;

            string realClassName = Database.GetObjectClassName(objId);
            return Database.GetClassDefinition(realClassName).IsKindOf(className);
        }

        internal void RunSqlScripts()
        {
            // Runs only when the part is the concrete ProjectPart_ type; any other implementation,
            // or a missing database, skips the scripts.
            IDatabase_ database = (this.ProjectPart as ProjectPart_)?.Database;
            if (database == null)
                return;

            // The script name depends on whether the database is SQLite and whether it is the
            // piping database.
            string sqlScriptFile = Path.Combine(ProjectManager.ProjectFolder, PlantLinkCommon.PlantLinkCommon.GetSqlScriptName(database.IsSQLite(), database.IsPiping));

            // The script is found and read through a zip file manager rooted at the project
            // folder; a missing or empty script leaves the database unchanged.
            var zipFileManager = new PTZipFileManager(ProjectManager.ProjectFolder);
            if (!zipFileManager.FileExists(sqlScriptFile))
                return;

            string sqlScript = zipFileManager.ReadFileFromZip(sqlScriptFile);
            if (string.IsNullOrEmpty(sqlScript))
                return;

            try
            {
                // An error from running the script is logged and not rethrown, so the caller
                // continues.
                database.ExecuteNonQuery(sqlScript);
            }

            catch (Exception e)
            {
                Log.Error(e.Message, e);
            }
        }

        private void RaiseStatusEvent(string statusDescription, bool isComplete)
        {
            OperationStatusChanged?.Invoke(this, new StatusEventArgs(statusDescription, isComplete));
        }

        /// <summary>
        /// Maps the database's tag-editing status to a user message. The allowed and
        /// incomplete-formats states pass silently, while the missing, invalid and not-allowed
        /// states show a warning. Failing to load the Plant 3D tag formats shows an error, and the
        /// last two cases are also logged. An unlisted status throws.
        /// </summary>
        private void CheckTagEditingStatus()
        {
            if (Database == null)
                return;

            switch (Database.TagEditingStatus.EditingStatus)
            {
                case TagEditingStatus.Status.Allowed:
                case TagEditingStatus.Status.IncompletePIDTagFormatsFile:
                    break;
                case TagEditingStatus.Status.MissingPIDTagFormatsFile:
                    {
                        const int ec = 204;
                        string mainInstruction = PlantToolsResources.Msg_Tag_MissingPIDFormatsFile_MainInstruction;
                        string note = PlantToolsResources.Msg_Tag_MissingTagFormatsFile_Content0;
                        GenericDialog.ShowWarning(ec, mainInstruction, note);
                    }

                    break;
                case TagEditingStatus.Status.InvalidPIDTagFormatsFile:
                    {
                        const int ec = 205;
                        string mainInstruction = PlantToolsResources.Msg_Tag_InvalidPIDFormatsFile_MainInstruction;
                        string note = PlantToolsResources.Msg_Tag_MissingTagFormatsFile_Content0;
                        GenericDialog.ShowWarning(ec, mainInstruction, note);
                    }

                    break;
                case TagEditingStatus.Status.NotAllowed:
                    {
                        const int ec = 206;
                        string mainInstruction = PlantToolsResources.Msg_Tag_IncompletePIDTagFormatsFile_MainInstruction;
                        // The note names the class display name and the tag format that the status
                        // reports.
                        string note = string.Format(PlantToolsResources.Msg_Tag_IncompletePIDTagFormatsFile_Content0, Database.TagEditingStatus.ClassDisplayName, Database.TagEditingStatus.TagFormatName);
                        GenericDialog.ShowWarning(ec, mainInstruction, note);
                        Log.Error(note);
                    }

                    break;
                case TagEditingStatus.Status.FailedToLoadP3DTagFormats:
                    {
                        const int ec = 207;
                        string mainInstruction = PlantToolsResources.Msg_Tag_FailedToLoadP3DTagFormats_MainInstruction;
                        string note = PlantToolsResources.Msg_Tag_FailedToLoadP3DTagFormats_Content0;
                        GenericDialog.ShowError(ec, mainInstruction, note);
                        Log.Error(note);
                    }

                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Invalidates the uniqueness service first so the check below works from fresh results; if
        /// invalidation fails, it is only logged as a warning and the check still runs.
        /// </summary>
        internal void RunTagUniquenessCheck()
        {
            try
            {
                TagManager?.ObjectsTagRegistry?.UniquenessService?.Invalidate();
            }
            catch (Exception ex)
            {
                Log.Warn("RunTagUniquenessCheck Invalidate: " + ex.Message);
            }

            CheckTagUniqueness();
        }
        
        /// <summary>
        /// Requires Initialize to have run, because TagManager is dereferenced without a null
        /// check. When conflicts exist, they are resolved, data and views are refreshed without a
        /// view-change event, and the conflicts palette is shown if a palettes controller exists.
        /// </summary>
        private void CheckTagUniqueness()
        {
            if (Database == null)
                return;

            if (TagManager.ObjectsTagRegistry.HasTagConflicts())
            {
                List<TagConflictInfo> conflicts = TagManager.ObjectsTagRegistry.GetTagConflicts();

                TagManager.ResolveTagConflicts(conflicts);

                RefreshData(false);
                Manager.Instance.PalettesControler?.ShowTagConflictsPalette(false);
            }
        }

        /// <summary>
        /// Depth-first: each subfolder's drawings are inserted where that subfolder sits among its
        /// siblings, and items of other kinds are skipped.
        /// </summary>
        private static void CollectDrawings(FolderProjectItem folder, List<DrawingFileProjectItem> collectedDwgs)
        {
            foreach (ProjectItem item in folder.ChildItems)
            {
                if (item is DrawingFileProjectItem dwgItem)
                    collectedDwgs.Add(dwgItem);
                else if (item is FolderProjectItem folderItem)
                    CollectDrawings(folderItem, collectedDwgs);
            }
        }

        /// <summary>
        /// Builds the view list in a fixed order, and creates nothing without a database. For
        /// P&amp;ID this gives project, drawing, then custom views, reporter, two query views and
        /// two PP views: 7 views plus one per custom view. Plant 3D adds the two area views, the
        /// reports view and the change log, giving 11 plus the custom views.
        /// </summary>
        private void InitDataViews()
        {
            if (Database == null)
                return;

            //Add default views...

            ViewHandlerBase view = new ProjectViewHandler(this);
            _dataViews.Add(view);

            view = new DrawingViewHandler(this);
            _dataViews.Add(view);

            if (ProjectPart.PartType == ProjectPartType.Piping)
            {
                view = new ProjectAreaViewHandler(this);
                _dataViews.Add(view);

                view = new DrawingAreaViewHandler(this);
                _dataViews.Add(view);
            }

            if (ProjectPart.PartType == ProjectPartType.Piping)
            {
                view = new ProjectReportsViewHandler(this);
                _dataViews.Add(view);
            }
            //Add custom views, if any...
            Collection<CustomViewItem> customViews = ProjectPart.GetCustomViews();

            foreach (CustomViewItem item in customViews)
            {
                // Tells each custom view handler whether the project's AutoCAD version is AC2009.
                bool isAcp09 = ProjectManager.PlantProject.AutoCADVersion == FenroNor.PlantToolsCommon.AutoCADVersion.AC2009;
                
                view = new CustomViewHandler(this, item, isAcp09);
                _dataViews.Add(view);
            }

            view = new PlantReporterViewHandler(this);
            _dataViews.Add(view);

            view = new QueryViewHandler(this);
            _dataViews.Add(view);

            view = new ProjectQueryViewHandler(this);
            _dataViews.Add(view);

            view = new ProjectPPViewHandler(this);
            _dataViews.Add(view);

            view = new DrawingPPViewHandler(this);
            _dataViews.Add(view);

            if (PartType == ProjectPartType.Piping)
            {
                view = new ChangeLogViewHandler(this);
                _dataViews.Add(view);
            }
        }

        /// <summary>
        /// Adds absent drawings when select is true and removes present ones when it is false,
        /// skipping drawings already in the requested state. Drawing-scoped views refresh only if
        /// something changed, and the change event fires only when the current view is
        /// drawing-scoped.
        /// </summary>
        private void SelectDrawings(IEnumerable<DrawingFileProjectItem> dwgs, bool select)
        {
            bool dwgsSelected = false;

            foreach (DrawingFileProjectItem dwg in dwgs)
            {
                if (!_selectedDrawings.Contains(dwg) & select)
                {
                    _selectedDrawings.Add(dwg);
                    dwgsSelected = true;
                }
                else if (_selectedDrawings.Contains(dwg) && !select)
                {
                    _selectedDrawings.Remove(dwg);
                    dwgsSelected = true;
                }
            }

            if (dwgsSelected)
            {
                RefreshDrawingScopeDataView();

                //Force refresh of current view, if affected by drawing scope
                if (CurrentDataView is ViewHandler viewHandler && viewHandler.IsDrawingScope)
                {
                    RaiseCurrentDataViewChanged();
                }
            }
        }

        private void RaiseCurrentDataViewChanged()
        {
            CurrentDataViewChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Each view is disposed before the list is emptied and dropped, and the index is reset
        /// even when the list was already null.
        /// </summary>
        private void ClearDataViews()
        {
            if (_dataViews != null)
            {
                foreach (ViewHandlerBase viewHandler in _dataViews)
                {
                    viewHandler.Dispose();
                }
                _dataViews.Clear();
                _dataViews = null;
            }

            _currentDataViewIndex = -1;
        }

        /// <summary>
        /// Refreshes only ViewHandler instances flagged as drawing-scoped; other views keep their
        /// current data.
        /// </summary>
        private void RefreshDrawingScopeDataView()
        {
            foreach (ViewHandlerBase view in _dataViews)
            {
                if (view is ViewHandler viewHandler && viewHandler.IsDrawingScope)
                {
                    viewHandler.Refresh();
                }
            }
            return;
        }
    }
}
