/*
 * Runs the pending NPO tasks stored in per-drawing cache XML files against the Plant project
 * database when a project or drawing opens. On project open, which is deferred to the first Idle
 * event, it downloads the cache files for collaboration projects and loads the NPO drawing of
 * every P&ID and Piping drawing. After an optional dialog, it opens each drawing listed by
 * NPOxUtils. Opening a drawing raises DocumentCreated, which executes that drawing's tasks,
 * records its id and queues a QSAVE. The QSAVE's CommandEnded can start a second pass for
 * relationship tasks, and the DataLinks save or quit event then accepts or rejects the database
 * changes and saves or deletes the cache file. Static dictionaries carry id mappings and pending
 * drawings between these events.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.DataObjects.Synchronization;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.AcPlant;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.ElriTor.Enums;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectCollaboration;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.PDMSettings.NPO;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using FenroNor.PlantToolsCommon.Extensions;
using DataLinksManager = Autodesk.ProcessPower.DataLinks.DataLinksManager;

namespace FenroNor.PlantDataManagerPlugin
{
    /// <summary>
    /// All state is static, so it is shared by every project and document event handled in the
    /// process; the project open and close handlers reset only the pending-save map.
    /// </summary>
    internal static class NpoCacheFilesCollector
    {
        /// <summary>
        /// Gets the logger.
        /// </summary>
        private static log4net.ILog Log => PlantToolLogger.LogHelper.Log();
        /// <summary>
        /// Shortcut to the NPOUtils singleton, which holds the NPO drawings loaded from the cache
        /// files; every task lookup, save and refresh in this class goes through it.
        /// </summary>
        public static NPOUtils NPOxUtils => NPOUtils.Instance;

        /// <summary>
        /// Set only while ExecutePendingTasksOnProjectOpen opens drawings and cleared in a finally
        /// block, so it reads true only during that loop; it is public so other code can test it.
        /// </summary>
        public static bool IsNpoUpdateOnProjectLoadInProgress { get; set; } = false;
        /// <summary>
        /// Set around recording the drawing and queuing QSAVE in OnDocumentCreate, and reset in a
        /// finally block.
        /// </summary>
        public static bool IsNpoUpdateOnDrawingOpenInProgress { get; set; } = false;

        /// <summary>
        /// Maps DataLinks drawing id to drawing GUID for drawings whose tasks ran and whose save or
        /// quit is still awaited. It is created lazily in OnDocumentCreate, entries are removed by
        /// the DrawingEvent handler after save or quit, and the whole map is set to null when a
        /// project opens or closes.
        /// </summary>
        private static Dictionary<int, string> _drawingWithUpdatedNpoRowIds = null;

        /// <summary>
        /// Maps the id of a relationship task generated by ExecutePendingTask_AddOwned back to the
        /// id of the add task that produced it, so relationship log messages name the original
        /// task. It is replaced with an empty map at the start of each drawing's task run.
        /// </summary>
        private static Dictionary<Guid, Guid> _addTaskIdFromTempRelationshipId = new Dictionary<Guid, Guid>();

        /// <summary>
        /// Collects, through UpdatedOwnedIds, which pre-execution plant object ids were replaced by
        /// ids the database created; it is recreated for each drawing run.
        /// </summary>
        private static Dictionary<string, PlantObjectId> _changedPlantObjectIds = new Dictionary<string, PlantObjectId>();

        /// <summary>
        /// List with all documents that are opened by the project update
        /// </summary>
        private static List<string> _documentsOpenedByProjectUpdate = new List<string>();

        /// <summary>
        /// Called by PDM plugin initialization.
        /// </summary>
        internal static void Initialize()
        {
            // Subscribing to the project events and DocumentCreated lets drawings opened later run
            // their tasks. When a project is already current at initialization, the Idle hook that
            // the project-opened handler would install is installed directly, so the pending-task
            // check runs for that project too.
            try
            {
                PlantApplication.CurrentProjectOpenedEvent += OnPlantApplication_CurrentProjectOpened;
                PlantApplication.CurrentProjectClosedEvent += OnPlantApplication_CurrentProjectClosed;
                Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.DocumentCreated += HandleDrawingOpened;

                if (PlantApplication.CurrentProject != null)
                {
                    // Removing before adding keeps a single subscription even when Initialize and
                    // the project-opened handler both run.
                    Autodesk.AutoCAD.ApplicationServices.Core.Application.Idle -= NpoCacheFilesCollector_OnIdle;
                    Autodesk.AutoCAD.ApplicationServices.Core.Application.Idle += NpoCacheFilesCollector_OnIdle;
                }
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Gets the current project.
        /// </summary>
        /// <value>The current project.</value>
        private static ProjectManager CurrentProject => ProjectManager.GetCurrentProject();

        /// <summary>
        /// Handles the <see cref="PlantApplication.CurrentProjectOpenedEvent"/> event.
        /// </summary>
        private static void OnPlantApplication_CurrentProjectOpened()
        {
            try
            {
                // The pending-task work runs on the next Idle event, not inside this event; the
                // -=/+= pair keeps at most one subscription pending.
                Autodesk.AutoCAD.ApplicationServices.Core.Application.Idle -= NpoCacheFilesCollector_OnIdle;
                Autodesk.AutoCAD.ApplicationServices.Core.Application.Idle += NpoCacheFilesCollector_OnIdle;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }


        private static void NpoCacheFilesCollector_OnIdle(object sender, EventArgs e)
        {
            // The handler unsubscribes itself first, so HandleProjectOpened runs once per hook
            // rather than on every idle cycle.
            Autodesk.AutoCAD.ApplicationServices.Core.Application.Idle -= NpoCacheFilesCollector_OnIdle;
            HandleProjectOpened();
        }

        /// <summary>
        /// Handles the <see cref="PlantApplication.CurrentProjectClosedEvent"/> event.
        /// </summary>
        private static void OnPlantApplication_CurrentProjectClosed()
        {
            try
            {
                HandleProjectClosed();
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        private static void HandleProjectOpened()
        {
            // Stays false unless the dialog answer or the stored setting asks for execution; any
            // exception on the way leaves it false and nothing runs.
            bool executePendingNpoTasksOnProjectLoad = false;
            try
            {
                // Clearing the pending-save map drops entries from a previous project, whose
                // drawing ids would otherwise be matched by the DrawingEvent handler's ContainsKey
                // check.
                _drawingWithUpdatedNpoRowIds = null;
                if (CurrentProject == null)
                {
                    return;
                }

                // A new CollaborationUtils is placed in the shared settings before the check, and
                // OpenDrawingWithDwgId later reads IsCollaborationProject from it.
                SettingsManager.Instance.CollaborationUtils = new PlantProjectCollaboration.CollaborationUtils();

                // Check if any project drawing has pending NPO tasks
                if (!HasProjectPendingNpoTasks())
                {
                    return;
                }

                if (Manager.Instance.Settings.ImportSettings.ShowPendingNpoTasksOnProjectOpen)
                {
                    IWin32Window owner = null;
                    string header = PlantToolsResources.PDM_Npo_ExecuteOnProjectLoadDlg_Header;
                    string msg = PlantToolsResources.PDM_Npo_ExecuteOnProjectLoadDlg_Content;
                    string details = PlantToolsResources.PDM_Npo_ExecuteOnProjectLoadDlg_Details;
                    string taskBoxOption0 = PlantToolsResources.PDM_Npo_ExecuteOnProjectLoadDlg_Task0;
                    string taskBoxOption1 = PlantToolsResources.PDM_Npo_ExecuteOnProjectLoadDlg_Task1;
                    string options = String.Join("|", new List<String>() { taskBoxOption0, taskBoxOption1 });
                    GenericDialogIcons icon = GenericDialogIcons.NoIcon;
                    bool skipApplyToAllSection = false;
                    // Preselects option 0, execute, when the stored setting is true and option 1
                    // otherwise; e.g. a stored false highlights index 1.
                    int defaultSelectedButtonIndex = !Manager.Instance.Settings.ImportSettings.ExecutePendingNpoTasksOnProjectLoad ? 1 : 0;
                    SkipReminderFlagDefinition.SkipReminderFlag skipReminderFlag = SkipReminderFlagDefinition.SkipReminderFlag.NoneFlag;
                    bool isCommandLineDialog = false;
                    Dictionary<GenericDialogButtonKey, string> buttonCaptions = null;
                    bool showTaskBox = true;
                    int selectedButtonIndex = GenericDialog.ShowTaskBox(commandId: 1266, activeDocumentHWND: -1, owner: owner, dwg: null, header: header, msg: msg, icon: icon, details: details, detailsSectionTitle: null, sectionTitleIcon: GenericDialogIcons.InfoIcon, showSection: showTaskBox, rowString: options, defaultSelectedButtonIndex: defaultSelectedButtonIndex, skipApplyToAllSection: skipApplyToAllSection, skipReminderFlag: skipReminderFlag, isCommandLineDialog: isCommandLineDialog, buttonCaptions: buttonCaptions, showCancelButton: true);

                    bool verificationChecked = GenericDialog.VerificationChecked;
                    // Only index 0 runs the tasks; any other returned index, including the result
                    // of cancel, leaves the flag false.
                    executePendingNpoTasksOnProjectLoad = selectedButtonIndex == 0;
                    // When the verification box is ticked, the choice is stored: the dialog is
                    // turned off for later project opens and this answer becomes the setting the
                    // else branch reads. A failing settings save is logged, and the current answer
                    // still applies.
                    if (verificationChecked)
                    {
                        Manager.Instance.Settings.ImportSettings.ShowPendingNpoTasksOnProjectOpen = false;
                        Manager.Instance.Settings.ImportSettings.ExecutePendingNpoTasksOnProjectLoad = executePendingNpoTasksOnProjectLoad;

                        try
                        {
                            Manager.Instance.Settings.Save(false);
                        }
                        catch (System.Exception exInner)
                        {
                            Log.Error(exInner.Message, exInner);
                        }
                    }
                }
                else
                {
                    executePendingNpoTasksOnProjectLoad = Manager.Instance.Settings.ImportSettings.ExecutePendingNpoTasksOnProjectLoad;
                }

                if (executePendingNpoTasksOnProjectLoad)
                {
                    ExecutePendingTasksOnProjectOpen(CurrentProject);
                }
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        ///     Checks if any drawings have pending NPO tasks
        /// </summary>
        /// <returns>TRUE if a drawing has pending NPO tasks, otherwise FALSE</returns>
        private static bool HasProjectPendingNpoTasks()
        {
            // Returns false when no project is current; on an exception the error is logged and
            // the current value of hasTasks, still false at that point, is returned.
            bool hasTasks = false;
            try
            {
                if (CurrentProject == null)
                {
                    return false;
                }

                SettingsManager.Instance.CollaborationUtils = new PlantProjectCollaboration.CollaborationUtils();

                // Only the P&ID and Piping parts are scanned; each of their drawings is loaded
                // into NPOxUtils, and HasTasks then answers for all loaded drawings at once.
                List<ProjectPartType> projectPartTypes = new List<ProjectPartType>();
                projectPartTypes.Add(ProjectPartType.PnIdPart);
                projectPartTypes.Add(ProjectPartType.PipingPart);
                foreach (ProjectPartType ptype in projectPartTypes)
                {
                    ProjectPartManager projMgr = CurrentProject.GetProjectPartManager(ptype);
                    // The download covers the whole plant project, not only ptype, and it runs on
                    // each of the two iterations; for non-collaboration projects it downloads
                    // nothing.
                    DownloadNpoCaches(Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject);

                    // Check if any drawing has NPO tasks.
                    Collection<DrawingFileProjectItem> availableDrawings = projMgr.GetDrawings();
                    if (availableDrawings != null && availableDrawings.Count > 0)
                    {
                        foreach (DrawingFileProjectItem drawing in availableDrawings)
                        {
                            FenroNor.ElriTor.Enums.ProjectPart projectPart = ptype.AsProjectPart();
                            NPOxUtils.LoadNPODrawing(drawing.Id, ptype.AsProjectPart());
                        }
                    }
                }

                hasTasks = NPOxUtils.HasTasks();
                return hasTasks;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                return hasTasks;
            }
        }

        /// <summary>
        /// Opens each drawing listed by GetNpoDrawingIds writable; the tasks themselves run when
        /// the opened document raises DocumentCreated. The guard reads the CurrentProject property,
        /// while the passed currentProject is used for opening.
        /// </summary>
        private static void ExecutePendingTasksOnProjectOpen(ProjectManager currentProject)
        {
            if (CurrentProject == null || !NPOxUtils.HasTasks())
            {
                return;
            }

            // A null id list means nothing to open and the in-progress flag is never set.
            List<string> dwgGuids = NPOxUtils.GetNpoDrawingIds();
            if (dwgGuids == null)
            {
                return;
            }

            try
            {
                // The flag is cleared in finally, so an exception while opening one drawing stops
                // the loop for the remaining drawings, is logged by HandleProjectOpened, and still
                // resets the flag.
                IsNpoUpdateOnProjectLoadInProgress = true;
                foreach (string dwgGuid in dwgGuids)
                {
                    // Each drawing is opened in the project part recorded for it in its NPO
                    // drawing.
                    FenroNor.ElriTor.Enums.ProjectPart projectPart = NPOxUtils.GetDrawingProjectPart(dwgGuid);
                    OpenDrawingWithDwgId(dwgGuid, currentProject, projectPart, false);
                }
            }
            finally
            {
                IsNpoUpdateOnProjectLoadInProgress = false;
            }
        }

        private static void HandleProjectClosed()
        {
            try
            {
                // Removing the Idle hook stops a pending-task check that was scheduled but has not
                // run yet from firing after the project closed.
                Autodesk.AutoCAD.ApplicationServices.Core.Application.Idle -= NpoCacheFilesCollector_OnIdle;
                ProjectManager.Uninitialize();

                // Entries of the closed project are dropped, so later save events of its drawings
                // are ignored.
                _drawingWithUpdatedNpoRowIds = null;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        private static void HandleDrawingOpened(object sender, Autodesk.AutoCAD.ApplicationServices.DocumentCollectionEventArgs e)
        {
            try
            {
                // The GUID returned by OnDocumentCreate is discarded here, and exceptions are
                // logged so a failing drawing does not surface into the document manager event.
                OnDocumentCreate(e.Document);
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Called when document is created.
        /// Executes the pending NPO tasks of the drawing.
        /// </summary>
        /// <param name="doc">The document.</param>
        private static string OnDocumentCreate(Document doc)
        {
            // Returns the drawing GUID once resolved, or null when the document is read-only, no
            // project is current, the document is filtered out or the project file name is empty;
            // an exception after resolution still returns the GUID.
            string dwgGuid = null;
            try
            {
                // Read-only documents are skipped entirely: no task run, no save and no event
                // hooks.
                if (!doc.IsReadOnly)
                {
                    if (CurrentProject == null)
                    {
                        return dwgGuid;
                    }

                    // Only open NPO if an NPO source file is affected
                    string projectName;
                    string projectPath;
                    Autodesk.ProcessPower.ProjectManager.DwgProject project = Autodesk.ProcessPower.ProjectManager.PnPProjectUtils.DoesDocumentBelongToCurrentProject(doc, out projectName, out projectPath);
                    // Processing continues only when DoesDocumentBelongToCurrentProject returns
                    // the default DwgProject and the part name is PnId or Piping; e.g. a Piping
                    // drawing continues, while any other part name returns with a null GUID.
                    if (project != default(Autodesk.ProcessPower.ProjectManager.DwgProject) || (projectName != "PnId" && projectName != "Piping"))
                    {
                        return dwgGuid;
                    }
                    if (String.IsNullOrEmpty(CurrentProject.FileName))
                    {
                        return dwgGuid;
                    }
                    // GetProject returns null for an unavailable part; the resulting exception is
                    // caught below and logged.
                    DataLinksManager dataLinksManager = GetProject(CurrentProject, projectName.ToProjectPart()).DataLinksManager;
                    int dwgId = dataLinksManager.GetDrawingId(doc.Database);

                    // The integer id keys the pending-save map, and the GUID keys the NPO drawing
                    // lookup.
                    dwgGuid = dataLinksManager.GetDrawingGuid(dwgId);
                    // Both hooks use -= before += so a repeated call for the same document, as in
                    // the second pass, does not subscribe twice; the DataLinks hook later
                    // finalizes the database changes.
                    dataLinksManager.DrawingEventOccurred -= OnDataLinksManager_DrawingEvent;
                    dataLinksManager.DrawingEventOccurred += OnDataLinksManager_DrawingEvent;

                    // Need to have CommandEnded for QSave.
                    doc.CommandEnded -= OnDocument_CommandEnded;
                    doc.CommandEnded += OnDocument_CommandEnded;

                    // Only open NPO if there are NPO tasks apply for the current document.
                    bool hasInterMediateSave = false;
                    // The run returns true if at least one task succeeded; only then is the
                    // drawing recorded and saved.
                    if (ExecutePendingTasksInDrawing(dwgGuid, doc, ref hasInterMediateSave))
                    {
                        // Set Flag for updated rowids
                        try
                        {
                            IsNpoUpdateOnDrawingOpenInProgress = true;
                            if (_drawingWithUpdatedNpoRowIds == null)
                            {
                                _drawingWithUpdatedNpoRowIds = new Dictionary<int, string>();
                            }
                            // An existing entry for the same drawing id is left unchanged.
                            if (!_drawingWithUpdatedNpoRowIds.ContainsKey(dwgId))
                            {
                                _drawingWithUpdatedNpoRowIds[dwgId] = dwgGuid;
                            }

                            // Do a quick save to save the changes to the database
                            doc.SendStringToExecute("_.QSAVE" + '\n', true, false, true);
                        }
                        finally
                        {
                            IsNpoUpdateOnDrawingOpenInProgress = false;
                        }
                    }
                    else
                    {
                        // When no task ran there is no save to wait for, so the CommandEnded hook
                        // is removed again, while the DataLinks hook stays.
                        doc.CommandEnded -= OnDocument_CommandEnded;
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
            }

            return dwgGuid;
        }

        /// <summary>
        /// Drives the second pass: after a QSAVE, if the drawing's NPO drawing still has tasks,
        /// OnDocumentCreate runs again on the same document. Any command whose global name contains
        /// QSAVE triggers it, and the handler unhooks itself first so each hook fires once.
        /// </summary>
        public static void OnDocument_CommandEnded(object sender, CommandEventArgs e)
        {
            Document doc = sender as Document;
            if (e.GlobalCommandName.Contains("QSAVE"))
            {
                doc.CommandEnded -= OnDocument_CommandEnded;

                // Only open NPO if an NPO source file is affected
                string projectName;
                string projectPath;
                Autodesk.ProcessPower.ProjectManager.DwgProject project = Autodesk.ProcessPower.ProjectManager.PnPProjectUtils.DoesDocumentBelongToCurrentProject(doc, out projectName, out projectPath);

                // Same document filter as OnDocumentCreate: only a default DwgProject result with
                // the PnId or Piping part passes.
                if (project != default(Autodesk.ProcessPower.ProjectManager.DwgProject) || (projectName != "PnId" && projectName != "Piping"))
                    return;

                DataLinksManager dataLinksManager = GetProject(CurrentProject, projectName.ToProjectPart()).DataLinksManager;

                int dwgId = dataLinksManager.GetDrawingId(doc.Database);
                string dwgGuid = dataLinksManager.GetDrawingGuid(dwgId);
                // Tasks left at this point are relationship tasks held back by a mixed first pass,
                // plus any that failed; rerunning OnDocumentCreate executes them and, if any
                // succeed, queues another QSAVE and hooks this handler again.
                NPODrawing npoDrawing = NPOxUtils.GetNPODrawing(dwgGuid);
                if (npoDrawing != null && npoDrawing.HasNPOTasks && npoDrawing.NPOTasks.Count > 0)
                {
                    dwgGuid = OnDocumentCreate(doc);
                }

                // Raised after every hooked QSAVE that passes the filter, whether or not another
                // pass ran.
                SettingsManager.Instance.PDMSettingsAPI?.RaiseSettingsChanged(SettingsChangeType.PDM_NPO_TasksChanged);
            }
        }

        /// <summary>
        /// Finishes a task run once DataLinks reports the outcome: after a save the changes are
        /// accepted and the cache file is saved or deleted; after quitting without saving they are
        /// rejected. Only drawings in the pending-save map are handled, and their entry is removed
        /// after either outcome, while other event types leave it in place.
        /// </summary>
        private static void OnDataLinksManager_DrawingEvent(object sender, DrawingEventArgs e)
        {
            if (_drawingWithUpdatedNpoRowIds != null && _drawingWithUpdatedNpoRowIds.ContainsKey(e.DwgId))
            {
                if (e.Type == DrawingEventType.DrawingAfterSave || e.Type == DrawingEventType.DrawingAfterQuitWithoutSaving)
                {
                    string dwgGuid = _drawingWithUpdatedNpoRowIds[e.DwgId];
                    // The part recorded in the NPO drawing selects which part's ACP database holds
                    // the changes.
                    ProjectPartManager activeProjectPartManager = CurrentProject.GetProjectPartManager(NPOxUtils.GetDrawingProjectPart(dwgGuid).AsProjectPartType());
                    IACPDatabase activeAcpDatabase = activeProjectPartManager.Database.ACPDatabase;
                    if (e.Type == DrawingEventType.DrawingAfterSave)
                    {
                        AfterExecutePendingTasksInDrawingSave(dwgGuid, activeAcpDatabase, activeProjectPartManager.Project);
                    }
                    else
                    {
                        AfterExecutePendingTasksInDrawingQuit(dwgGuid, activeAcpDatabase, activeProjectPartManager.Project);
                    }
                    _drawingWithUpdatedNpoRowIds.Remove(e.DwgId);
                }
            }
        }

        private static void AfterExecutePendingTasksInDrawingSave(string dwgGuid, IACPDatabase activeAcpDatabase, Autodesk.ProcessPower.ProjectManager.Project project)
        {
            string dwgName = NPOxUtils.GetDrawingName(dwgGuid, true);
            string npoXmlFileName = NPOxUtils.GetDrawingNpoXmlFileName(dwgGuid);
            NPODrawing npoDrawing = NPOxUtils.GetNPODrawing(dwgGuid);
            // Nothing is accepted or saved when either the drawing name or the NPO drawing cannot
            // be resolved.
            if (dwgName != null && npoDrawing != null)
            {
                bool hasNpoTasksOnlyRelationShips = npoDrawing.HasNPOTasksOnlyRelationShips;
                // True only when relationship tasks are mixed with other kinds; e.g. a file
                // holding only relationship tasks gives false, so its cache is saved without
                // check-out and check-in.
                bool hasNpoTasksRelationShips = npoDrawing.HasNPOTasksRelationShips && !hasNpoTasksOnlyRelationShips;
                // The drawing's object changes are always accepted here, while DataLinks changes
                // are accepted only when a relationship task reported a change during the run.
                activeAcpDatabase.AcceptChanges(dwgGuid);
                if (npoDrawing.HasRelationshipChanges)
                {
                    NpoCacheFilesCollector.GetProject(CurrentProject, npoDrawing.ProjectPart).DataLinksManager.AcceptChanges();
                }

                // Remaining tasks are written back to the cache file; when none remain, the cache
                // file is deleted.
                if (npoDrawing.HasNPOTasks)
                {
                    if (hasNpoTasksRelationShips)
                    {
                        // Check-out and check-in wrap the save only for mixed relationship files,
                        // and the check-in uses a fixed comment.
                        npoDrawing.CheckOut();
                    }
                    NPOxUtils.Save(npoDrawing.DwgGuid, npoDrawing.ProjectPart);
                    if (hasNpoTasksRelationShips)
                    {
                        npoDrawing.CheckIn("Changed by PlantDataManager plugin");
                    }
                }
                else
                {
                    npoDrawing.DeleteFile(npoXmlFileName);
                }
            }
        }

        private static void AfterExecutePendingTasksInDrawingQuit(string dwgGuid, IACPDatabase activeAcpDatabase, Autodesk.ProcessPower.ProjectManager.Project project)
        {
            string dwgName = NPOxUtils.GetDrawingName(dwgGuid, true);
            string npoXmlFileName = NPOxUtils.GetDrawingNpoXmlFileName(dwgGuid);
            NPODrawing npoDrawing = NPOxUtils.GetNPODrawing(dwgGuid);

            // When the drawing name resolves, RejectChanges discards this run's object changes for
            // the drawing and RefreshStorageAfterLastSave resets the stored NPO state for it.
            if (dwgName != null)
            {
                activeAcpDatabase.RejectChanges(dwgGuid);
                NPOxUtils.RefreshStorageAfterLastSave(dwgGuid);
            }
        }

        /// <summary>
        /// Runs one pass of a drawing's tasks. In a drawing with mixed task kinds,
        /// ExecutePendingTask skips relationship tasks so they stay pending, and the pass writes
        /// backups and the cache and reports an intermediate save. When only relationship tasks
        /// remain (isPass1) they run and the save is final. Returns true if any task succeeded.
        /// </summary>
        private static bool ExecutePendingTasksInDrawing(string dwgGuid, Document doc, ref bool hasInterMediateSave)
        {
            bool isValidExecuted = false;
            hasInterMediateSave = false;
            string logPrefix = $"Executing NPO task for drawing {dwgGuid} ({doc?.Name})";
            try
            {
                // Both maps are replaced for each run, so mappings from another drawing never
                // carry into this one.
                _addTaskIdFromTempRelationshipId = new Dictionary<Guid, Guid>();
                _changedPlantObjectIds = new Dictionary<string, PlantObjectId>();
                NPODrawing npoDrawing = NPOxUtils.GetNPODrawing(dwgGuid);
                bool npoFileContainsNpoTasksForRelationShips = npoDrawing?.HasNPOTasksRelationShips ?? false;
                // isPass1 is true when only relationship tasks remain; the log then says Pass 2,
                // the run started again from OnDocument_CommandEnded.
                bool isPass1 = npoDrawing?.HasNPOTasksOnlyRelationShips ?? false;
                NPODrawing phase1NpoDrawing = null;

                if (isPass1)
                {
                    logPrefix += " - Pass 2";
                }

                Log.Info(StringUtils.DebuStartEndMsg(logPrefix));
                if (npoDrawing != null && npoDrawing.HasNPOTasks && npoDrawing.NPOTasks.Count > 0
                    && doc != null)
                {
                    // The dialog width is widened for this run and restored in the finally block,
                    // even when a task throws.
                    int _initialMaxFormWidth = ProgressDialog.MaxFormWidth;
                    ProgressDialog.MaxFormWidth = 500;
                    ProgressDialog prgBarDlg = null;
                    // A clone without tasks, taken before any task runs; the add handlers record
                    // each id replacement into it, and it is written as the Pass1 backup.
                    phase1NpoDrawing = npoDrawing.Clone(cloneNpoTasks: false);
                    try
                    {
                        string header = PlantToolsResources.PDM_Npo_ExecutePendingTask_ProgressHeader;
                        string msg = string.Format(PlantToolsResources.PDM_Npo_ExecutePendingTask_ProgressDescription, npoDrawing.NPOTasks.Count, Path.GetFileNameWithoutExtension(doc.Name));
                        string description = PlantToolsResources.ProgressBar_Comment;
                        string comment = null;
                        // Each task reports progress twice, at start and end, and two final
                        // updates follow; e.g. 5 tasks give a maximum of 12.
                        int initialMaximum = npoDrawing.NPOTasks.Count * 2 + 2;
                        using (prgBarDlg = new ProgressDialog(header, msg, description, comment, initialMaximum))
                        {
                            prgBarDlg.Show(null, true);
                            prgBarDlg.BringToFront();
                            ProjectPartManager activeProjectPartManager = CurrentProject.GetProjectPartManager(projectPartType: npoDrawing.ProjectPart.AsProjectPartType());

                            List<NPOTask> executedNpoTask = new List<NPOTask>();
                            List<NPOTask> secondRelationShipTry = null;
                            // Tasks run in NPOTasksWorkSort order. Executed tasks are collected
                            // and removed from NPOTasks only after both loops, so the lists being
                            // enumerated are not changed mid-loop.
                            foreach (NPOTask npoTask in npoDrawing.NPOTasksWorkSort)
                            {
                                string taskInfo = null;
                                if (npoTask.Action == NPOTaskAction.Relationship)
                                {
                                    taskInfo = $"{npoTask.Action}, {npoTask.RelationMode}";
                                }
                                else
                                {
                                    taskInfo = $"{npoTask.Action}";
                                }

                                prgBarDlg.UpdateProgress(string.Format(PlantToolsResources.PDM_Npo_ExecutePendingTask_ProgressMessage_CurrentExecuting_Start, taskInfo));
                                string isValidExecutedMsgSliceStart = "failed";
                                // ExecutePendingTask_AddOwned creates and fills
                                // secondRelationShipTry when an owner cannot be resolved. The
                                // maximum grows by two per queued task and is recomputed from
                                // initialMaximum, so growth does not compound; e.g. 5 tasks and 2
                                // queued give 16.
                                if (ExecutePendingTask(npoTask, dwgGuid, activeProjectPartManager, ref secondRelationShipTry, isPass1, out bool hasRelationshipChanges, phase1NpoDrawing))
                                {
                                    executedNpoTask.Add(npoTask);
                                    isValidExecuted = true;
                                    if (secondRelationShipTry != null && secondRelationShipTry.Count > 0)
                                    {
                                        prgBarDlg.Maximum = initialMaximum + (secondRelationShipTry.Count * 2);
                                    }
                                    isValidExecutedMsgSliceStart = "executed";
                                }
                                // A relationship change is recorded even when the task itself
                                // failed, and once set it stays set for the drawing; the save
                                // handler then accepts DataLinks changes.
                                if (hasRelationshipChanges)
                                {
                                    npoDrawing.HasRelationshipChanges = true;
                                }
                                prgBarDlg.UpdateProgress(string.Format(PlantToolsResources.PDM_Npo_ExecutePendingTask_ProgressMessage_CurrentExecuting_End, taskInfo));
                                Log.Info(StringUtils.DebuStartEndMsg($"NPO task {taskInfo} ({npoTask.Id.ToString()}) {isValidExecutedMsgSliceStart}"));
                            }
                            // Each queued task goes through ExecutePendingTask like the main
                            // tasks; a success counts toward isValidExecuted and the task is
                            // collected for removal.
                            if (secondRelationShipTry != null && secondRelationShipTry.Count > 0)
                            {
                                List<NPOTask> secondRelationShipFailed = null;
                                foreach (NPOTask npoTask in secondRelationShipTry)
                                {
                                    string taskInfo = null;
                                    if (npoTask.Action == NPOTaskAction.Relationship)
                                    {
                                        taskInfo = $"{npoTask.Action}, {npoTask.RelationMode}";
                                    }
                                    else
                                    {
                                        taskInfo = $"{npoTask.Action}";
                                    }

                                    prgBarDlg.UpdateProgress(string.Format(PlantToolsResources.PDM_Npo_ExecutePendingTask_ProgressMessage_CurrentExecuting_Start, taskInfo));
                                    string isValidExecutedMsgSliceStart = "failed";
                                    if (ExecutePendingTask(npoTask, dwgGuid, activeProjectPartManager, ref secondRelationShipFailed, isPass1, out bool hasRelationshipChanges, phase1NpoDrawing))
                                    {
                                        executedNpoTask.Add(npoTask);
                                        isValidExecuted = true;
                                        isValidExecutedMsgSliceStart = "executed";
                                    }
                                    if (hasRelationshipChanges)
                                    {
                                        npoDrawing.HasRelationshipChanges = true;
                                    }
                                    prgBarDlg.UpdateProgress(string.Format(PlantToolsResources.PDM_Npo_ExecutePendingTask_ProgressMessage_CurrentExecuting_End, taskInfo));
                                    Log.Info(StringUtils.DebuStartEndMsg($"NPO task {taskInfo} ({npoTask.Id.ToString()}) {isValidExecutedMsgSliceStart}"));
                                }
                            }

                            prgBarDlg.UpdateProgress();
                            // Queued tasks are appended to the drawing's tasks before the executed
                            // ones are removed, so a queued task that failed stays in the cache
                            // for a later run; e.g. 2 queued and 1 executed leave 1 new task.
                            if (secondRelationShipTry != null && secondRelationShipTry.Count > 0)
                            {
                                npoDrawing.NPOTasks.AddRange(secondRelationShipTry);
                            }
                            foreach (NPOTask npoTask in executedNpoTask)
                            {
                                npoDrawing.NPOTasks.Remove(npoTask);
                            }
                            prgBarDlg.UpdateProgress();
                        }
                    }
                    finally
                    {
                        prgBarDlg?.Close();
                        ProgressDialog.MaxFormWidth = _initialMaxFormWidth;
                    }
                }
                if (isValidExecuted)
                {
                    // The document is marked as changed, so the queued QSAVE has something to
                    // save.
                    AcPlant.Utils.ForceTouchedDrawingChanged(doc);
                    // Backups and the intermediate save happen only in the first pass of a file
                    // that also holds relationship tasks; a relationship-only pass goes straight
                    // to the final save.
                    if (npoFileContainsNpoTasksForRelationShips && !isPass1)
                    {
                        if (phase1NpoDrawing != null)
                        {
                            string savedAsPath = Path.Combine(Path.GetDirectoryName(npoDrawing.FileName), Path.GetFileName(npoDrawing.FileName) + ".Pass1.bak");

                            if (File.Exists(savedAsPath))
                            {
                                File.Delete(savedAsPath);
                            }
                            phase1NpoDrawing.SaveAs(savedAsPath, true);
                            // The cache file itself is saved with its remaining tasks, then a
                            // task-less clone of that state goes to the Pass2 backup, and
                            // RefreshStorageAfterLastSave follows the save.
                            NPOxUtils.Save(npoDrawing.DwgGuid, npoDrawing.ProjectPart);
                            var npoDrawing2 = npoDrawing.Clone(cloneNpoTasks:false);
                            savedAsPath = Path.Combine(Path.GetDirectoryName(npoDrawing.FileName), Path.GetFileName(npoDrawing.FileName) + ".Pass2.bak");

                            if (File.Exists(savedAsPath))
                            {
                                File.Delete(savedAsPath);
                            }
                            npoDrawing2.SaveAs(savedAsPath, true);
                            NPOxUtils.RefreshStorageAfterLastSave(dwgGuid, true);
                        }
                        // Reported to the caller through the ref parameter and selects the log
                        // text below.
                        hasInterMediateSave = true;
                    }
                    if (hasInterMediateSave)
                    {
                        Log.Info(StringUtils.DebuStartEndMsg($"intermediate save <{npoDrawing.FileName}> ({npoDrawing.DwgName})"));
                    }
                    else
                    {
                        Log.Info(StringUtils.DebuStartEndMsg($"final save <{npoDrawing.FileName}> ({npoDrawing.DwgName})"));
                    }
                }
                return isValidExecuted;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                return isValidExecuted;
            }
            finally
            {
                // The end marker is logged in finally, so every start entry gets a matching end,
                // even on exception.
                Log.Info(StringUtils.DebuStartEndMsg(logPrefix, false));
            }
        }

        /// <summary>
        ///     Executes a given NPO task.
        /// </summary>
        /// <param name="npoTask">NPO task.</param>
        private static bool ExecutePendingTask(NPOTask npoTask, string dwgGuid, ProjectPartManager activeProjectPartManager, ref List<NPOTask> secondRelationShipTry, bool hasNpoTasksOnlyRelationShips, out bool hasRelationshipChanges, NPODrawing phase1NpoDrawing)
        {
            // Dispatches one task. Non-relationship tasks need a class definition from ClassName,
            // and without one nothing runs and false is returned. Relationship tasks run only when
            // hasNpoTasksOnlyRelationShips is set; otherwise they return false and stay pending.
            // Exceptions are logged and give false.
            hasRelationshipChanges = false;
            bool isValidExecuted = false;
            try
            {

                PlantObjectId taskPlantObjectId = PlantObjectId.Null;
                Autodesk.ProcessPower.ProjectManager.Project plProject = activeProjectPartManager.Project;
    #pragma warning disable CS0436
                PnPDatabase activePnpDb = plProject.DataLinksManager.GetPnPDatabase();
    #pragma warning restore CS0436
                IDatabase_ activeDatabase = activeProjectPartManager.Database;
                IACPDatabase activeAcpDatabase = activeDatabase.ACPDatabase;

                IClassDefinition clsDef = null;
                if (npoTask.Action != NPOTaskAction.Relationship)
                {
                    if (!String.IsNullOrWhiteSpace(npoTask.ClassName))
                    {
                        clsDef = activeDatabase.GetClassDefinition(npoTask.ClassName);
                    }
                }
                // After the action, acquisition modes and then property values are applied to
                // taskPlantObjectId; each step overwrites isValidExecuted with the id's validity
                // when it runs. Remove leaves the id Null, so neither step runs; a Change with a
                // valid id yields true even with no properties.
                if (clsDef != null)
                {
                    switch (npoTask.Action)
                    {
                        case NPOTaskAction.Remove:
                            isValidExecuted = ExecutePendingTask_Remove(npoTask, activeAcpDatabase, activePnpDb);
                            break;

                        case NPOTaskAction.Add:
                            if (String.IsNullOrEmpty(npoTask.OwnerId))
                            {
                                isValidExecuted = ExecutePendingTask_Add(npoTask, dwgGuid, activeAcpDatabase, activePnpDb, clsDef, ref taskPlantObjectId, phase1NpoDrawing);
                            }
                            else
                            {
                                isValidExecuted = ExecutePendingTask_AddOwned(npoTask, dwgGuid, activeDatabase, activePnpDb, clsDef, ref taskPlantObjectId, ref secondRelationShipTry, phase1NpoDrawing);
                            }
                            break;

                        case NPOTaskAction.Change:
                            isValidExecuted = ExecutePendingTask_Change(npoTask, dwgGuid, activeAcpDatabase, activePnpDb, clsDef, ref taskPlantObjectId);
                            break;
                    }

                    // Add acquisition mode & Update Properties (needs classdef, apply to all npoTasks containing an acquisition  mode operation)
                    ExecutePendingTask_Relationship_UpdateAcquisitionModes(npoTask, plProject, activeAcpDatabase, clsDef, ref taskPlantObjectId, ref isValidExecuted);
                    ExecutePendingTask_Relationship_UpdateProperties(npoTask, plProject, activeAcpDatabase, clsDef, ref taskPlantObjectId, ref isValidExecuted);

                }
                else if (npoTask.Action == NPOTaskAction.Relationship)
                {
                    if (hasNpoTasksOnlyRelationShips)
                    {
                        hasRelationshipChanges = false;
                        if (npoTask.RelationMode == NPOTaskActionRelationMode.Add)
                        {
                            isValidExecuted = ExecutePendingTask_Relationship_Add(npoTask, dwgGuid, activeDatabase, activePnpDb, out hasRelationshipChanges);
                        }
                        else if (npoTask.RelationMode == NPOTaskActionRelationMode.Remove)
                        {
                            isValidExecuted = ExecutePendingTask_Relationship_Remove(npoTask, dwgGuid, activeDatabase, activePnpDb, out hasRelationshipChanges);
                        }
                    }
                }

                return isValidExecuted;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                isValidExecuted = false;
                return isValidExecuted;
            }
        }


        private static bool ExecutePendingTask_Remove(NPOTask npoTask, IACPDatabase activeAcpDatabase, PnPDatabase pnpDatabase)
        {
            try
            {
               // Deletes by the task's row GUID; any exception is logged and the task counts as
               // failed, so it stays in the cache.
               activeAcpDatabase.DeleteNPO((npoTask.PlantObjectId.RowGuid));
                return true;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                return false;
            }
        }

        private static bool ExecutePendingTask_Add(NPOTask npoTask, string dwgGuid, IACPDatabase activeAcpDatabase, PnPDatabase pnpDatabase, IClassDefinition clsDef, ref PlantObjectId taskPlantObjectId, NPODrawing phase1NpoDrawing)
        {
            bool isValidExecuted = false;
            try
            {
                if (clsDef != null)
                {
                    // The task's id is cloned before creation so UpdatedOwnedIds can map it to the
                    // id the database assigns, both in _changedPlantObjectIds and in the Pass1
                    // clone.
                    PlantObjectId phase1NpoTaskId = npoTask.PlantObjectId.Clone();
                    // Any PlantObjectType other than Object creates a model object.
                    bool isModel = npoTask.PlantObjectType != PlantObjectType.Object;
                    taskPlantObjectId = activeAcpDatabase.AddNPO(clsDef, null, clsDef.ParentDefinition, dwgGuid, isModel, User.CurrentUser);

                    // An invalid returned id leaves the task failed, and no mapping is recorded.
                    if (taskPlantObjectId.IsValid)
                    {
                        NPOxUtils.UpdatedOwnedIds(phase1NpoTaskId, taskPlantObjectId, ref _changedPlantObjectIds);
                        NPOUtils.UpdatedOwnedIds(phase1NpoDrawing, phase1NpoTaskId, taskPlantObjectId);
                        isValidExecuted = true;
                    }
                }
                return isValidExecuted;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                isValidExecuted = false;
                return isValidExecuted;
            }
        }

        private static bool ExecutePendingTask_AddOwned(NPOTask npoTask, string dwgGuid, IDatabase_ activeDatabase, PnPDatabase pnpDatabase, IClassDefinition clsDef, ref PlantObjectId taskPlantObjectId, ref List<NPOTask> secondRelationShipTry, NPODrawing phase1NpoDrawing)
        {
            bool isValidExecuted = false;
            try
            {
                if (clsDef != null)
                {
                    // If OwnerId resolves to a valid id, the object is created owned by it.
                    // Otherwise the object is added unowned, and a relationship-add task from the
                    // new object to OwnerId is queued, its id mapped back to this task's id for
                    // log messages.
                    bool isModel = npoTask.PlantObjectType != PlantObjectType.Object;
                    PlantObjectId phase1NpoTaskId = npoTask.PlantObjectId.Clone();

                    IACPDatabase activeAcpDatabase = activeDatabase.ACPDatabase;
                    PlantObjectId ownerPlantObjectId = PlantObjectId.Null;
                    if (!String.IsNullOrEmpty(npoTask.OwnerId))
                    {
                        ownerPlantObjectId = activeAcpDatabase.GenerateId(npoTask.OwnerId);
                    }
                    if (ownerPlantObjectId.IsValid)
                    {
                        // The owner's class definition comes from the class name carried in the
                        // resolved owner id.
                        IClassDefinition ownerClsDef = activeDatabase.GetClassDefinition(ownerPlantObjectId.ClassName);
                        taskPlantObjectId = activeAcpDatabase.AddOwnedNPO(ownerPlantObjectId, clsDef, null, ownerClsDef, isModel, User.CurrentUser);

                        if (taskPlantObjectId.IsValid)
                        {
                            NPOxUtils.UpdatedOwnedIds(phase1NpoTaskId, taskPlantObjectId, ref _changedPlantObjectIds);
                            NPOUtils.UpdatedOwnedIds(phase1NpoDrawing, phase1NpoTaskId, taskPlantObjectId);
                            isValidExecuted = true;
                        }
                    }
                    else
                    {
                        // The result comes from ExecutePendingTask_Add, so the task counts as
                        // executed even though its ownership is only queued.
                        isValidExecuted = ExecutePendingTask_Add(npoTask, dwgGuid, activeAcpDatabase, pnpDatabase, clsDef, ref taskPlantObjectId, phase1NpoDrawing);
                        if (taskPlantObjectId.IsValid)
                        {
                            if (secondRelationShipTry == null)
                            {
                                secondRelationShipTry = new List<NPOTask>();
                            }
                            string clsNameOwner = null;
                            string clsNameObject = null;
                            string clsNamePart = null;
                            if (ownerPlantObjectId.IsValid)
                            {
                                activeAcpDatabase.CanRelateObjects(ownerPlantObjectId, npoTask.PlantObjectId, out clsNameOwner, out clsNameObject, out clsNamePart);
                            }
                            // The queued task carries the new object's row id and GUID and the
                            // original OwnerId.
                            var newNpoTask = new NPOTask(NPOTaskActionRelationMode.Add
                                                , clsNameOwner
                                                , taskPlantObjectId.RowId
                                                , taskPlantObjectId.RowGuid, npoTask.OwnerId);
                            secondRelationShipTry.Add(newNpoTask);
                            _addTaskIdFromTempRelationshipId[newNpoTask.Id] = npoTask.Id;
                        }
                    }

                }
                return isValidExecuted;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                isValidExecuted = false;
                return isValidExecuted;
            }
        }

        private static bool ExecutePendingTask_Change(NPOTask npoTask, string dwgGuid, IACPDatabase activeAcpDatabase, PnPDatabase pnpDatabase, IClassDefinition clsDef, ref PlantObjectId taskPlantObjectId)
        {
            // Do nothing, just check the ObjectId for further property changes.
            bool isValidExecuted = false;
            try
            {
                if (clsDef != null)
                {
                    // The object already exists, so success needs only a class definition; the
                    // returned id lets the acquisition-mode and property steps update it.
                    taskPlantObjectId = npoTask.PlantObjectId;
                    isValidExecuted = true;
                }
                return isValidExecuted;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                isValidExecuted = false;
                return isValidExecuted;
            }
        }

        private static bool ExecutePendingTask_Relationship_Add(NPOTask npoTask, string dwgGuid, IDatabase_ activeDatabase, PnPDatabase pnpDatabase, out bool hasRelationshipChanges)
        {
            hasRelationshipChanges = false;
            bool isValidExecuted = false;
            try
            {
                IACPDatabase activeAcpDatabase = activeDatabase.ACPDatabase;
                // The owned object is resolved from PnPGuid and the owner from OwnerId, then both
                // class definitions; a relationship is added only when both definitions exist.
                PlantObjectId ownedPlantObjectId = !String.IsNullOrEmpty(npoTask.PnPGuid)
                    ? activeAcpDatabase.GenerateId(npoTask.PnPGuid)
                    : PlantObjectId.Null;
                PlantObjectId ownerPlantObjectId = PlantObjectId.Null;
                IClassDefinition ownedClsDef = null;
                IClassDefinition ownerClsDef = null;
                if (ownedPlantObjectId.IsValid)
                {
                    if (!String.IsNullOrEmpty(npoTask.OwnerId))
                    {
                        ownerPlantObjectId = activeAcpDatabase.GenerateId(npoTask.OwnerId);
                    }
                    if (ownerPlantObjectId.IsValid)
                    {
                        ownedClsDef = !String.IsNullOrWhiteSpace(ownedPlantObjectId.ClassName)
                                                ? activeDatabase.GetClassDefinition(ownedPlantObjectId.ClassName)
                                                : null;
                        ownerClsDef = !String.IsNullOrWhiteSpace(ownerPlantObjectId.ClassName)
                                                ? activeDatabase.GetClassDefinition(ownerPlantObjectId.ClassName)
                                                : null;
                    }
                }


                if (ownedClsDef != null && ownerClsDef != null)
                {
                    // A class pair that cannot be related throws; the catch turns this into false,
                    // so the task stays in the cache.
                    if (!activeAcpDatabase.CanRelateObjects(ownerPlantObjectId, npoTask.PlantObjectId, out string relClassName, out string ownedClassName, out string ownerClassName))
                    {
                        string localizedError = String.Format(PlantToolsResources.Msg_NPO_FailedToCreateObjects_NoRelationshipTypeBetweenClasses, ownerClsDef.LocalizedDisplayName, ownedClsDef.LocalizedDisplayName);
                        throw new AcPlantException(ErrorType.InvalidRelationshipClass, localizedError);
                    }
                    // hasRelationshipChanges takes the result of AddRelationship.
                    hasRelationshipChanges = activeAcpDatabase.AddRelationship(ownerPlantObjectId, ownedPlantObjectId);
                    Log.Debug(StringUtils.DebuStartEndMsg($"Relationship add (Task id <{npoTask.Id.ToString()}>) is valid... OwnedId: <{ownedPlantObjectId.RowGuid}> ({npoTask.PnPGuid}), OwnerId: <{ownerPlantObjectId.RowGuid}> ({npoTask.OwnerId})"));
                    isValidExecuted = true;
                }
                else
                {
                    // For tasks queued by ExecutePendingTask_AddOwned, the warning names the
                    // original add task through the map; other tasks use their own id.
                    Guid usedIdForAddTaskInWarningMSg = npoTask.Id;
                    if (_addTaskIdFromTempRelationshipId.ContainsKey(npoTask.Id))
                    {
                        usedIdForAddTaskInWarningMSg = _addTaskIdFromTempRelationshipId[npoTask.Id];
                    }
                    Log.Warn(StringUtils.DebuStartEndMsg($"Relationship add (Task id <{usedIdForAddTaskInWarningMSg.ToString()}>) not possible because pnpGuid or ownerId does not exist anymore... OwnedId: <{ownedPlantObjectId.RowGuid}> ({npoTask.PnPGuid}), OwnerId: <{ownerPlantObjectId.RowGuid}> ({npoTask.OwnerId})"));
                    // Missing objects still count as executed, so the task is dropped from the
                    // cache instead of retried.
                    isValidExecuted = true;
                }
                return isValidExecuted;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                isValidExecuted = false;
                return isValidExecuted;
            }
        }

        private static bool ExecutePendingTask_Relationship_Remove(NPOTask npoTask, string dwgGuid, IDatabase_ activeDatabase, PnPDatabase pnpDatabase, out bool hasRelationshipChanges)
        {
            hasRelationshipChanges = false;
            bool isValidExecuted = false;
            try
            {
                IACPDatabase activeAcpDatabase = activeDatabase.ACPDatabase;
                // Resolves both objects and checks the class pair like the add; the delete then
                // always reports a relationship change.
                PlantObjectId ownedPlantObjectId = !String.IsNullOrEmpty(npoTask.PnPGuid)
                    ? activeAcpDatabase.GenerateId(npoTask.PnPGuid)
                    : PlantObjectId.Null;
                PlantObjectId ownerPlantObjectId = PlantObjectId.Null;
                IClassDefinition ownedClsDef = null;
                IClassDefinition ownerClsDef = null;
                if (ownedPlantObjectId.IsValid)
                {
                    if (!String.IsNullOrEmpty(npoTask.OwnerId))
                    {
                        ownerPlantObjectId = activeAcpDatabase.GenerateId(npoTask.OwnerId);
                    }
                    if (ownerPlantObjectId.IsValid)
                    {
                        ownedClsDef = !String.IsNullOrWhiteSpace(ownedPlantObjectId.ClassName)
                                                ? activeDatabase.GetClassDefinition(ownedPlantObjectId.ClassName)
                                                : null;
                        ownerClsDef = !String.IsNullOrWhiteSpace(ownerPlantObjectId.ClassName)
                                                ? activeDatabase.GetClassDefinition(ownerPlantObjectId.ClassName)
                                                : null;
                    }
                }


                if (ownedClsDef != null && ownerClsDef != null)
                {
                    if (!activeAcpDatabase.CanRelateObjects(ownerPlantObjectId, npoTask.PlantObjectId, out string relClassName, out string ownedClassName, out string ownerClassName))
                    {
                        string localizedError = String.Format(PlantToolsResources.Msg_NPO_FailedToCreateObjects_NoRelationshipTypeBetweenClasses, ownerClsDef.LocalizedDisplayName, ownedClsDef.LocalizedDisplayName);
                        throw new AcPlantException(ErrorType.InvalidRelationshipClass, localizedError);
                    }
                    activeAcpDatabase.DeleteRelationshipBetween(ownerPlantObjectId, ownedPlantObjectId);
                    hasRelationshipChanges = true;
                    isValidExecuted = true;
                }
                else
                {
                    Guid usedIdForAddTaskInWarningMSg = npoTask.Id;
                    if (_addTaskIdFromTempRelationshipId.ContainsKey(npoTask.Id))
                    {
                        usedIdForAddTaskInWarningMSg = _addTaskIdFromTempRelationshipId[npoTask.Id];
                    }
                    // Missing objects are logged at Info level and still count as executed.
                    Log.Info(StringUtils.DebuStartEndMsg($"Relationship remove (Task id <{usedIdForAddTaskInWarningMSg.ToString()}>) not possible because pnpGuid or ownerId does not exist anymore... OwnedId: <{ownedPlantObjectId.RowGuid}> ({npoTask.PnPGuid}), OwnerId: <{ownerPlantObjectId.RowGuid}> ({npoTask.OwnerId})"));
                    isValidExecuted = true;
                }
                return isValidExecuted;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                isValidExecuted = false;
                return isValidExecuted;
            }
        }

        private static void ExecutePendingTask_Relationship_UpdateProperties(
                                                                            NPOTask npoTask
                                                                            , Autodesk.ProcessPower.ProjectManager.Project project
                                                                            , IACPDatabase activeAcpDatabase
                                                                            , IClassDefinition clsDef 
                                                                            , ref PlantObjectId taskPlantObjectId
                                                                            , ref bool isValidExecuted)
        {
            try
            {
                // All task properties are written in one call; isValidExecuted then becomes the
                // id's validity, and an exception turns an otherwise successful action into a
                // failed task.
                if (clsDef != null && taskPlantObjectId.IsValid)
                {
                    if (npoTask.Properties != null && npoTask.Properties.Count > 0)
                    {
                        activeAcpDatabase.SetObjectProperties(taskPlantObjectId, npoTask.PropertiesAsDict);
                    }
                    isValidExecuted = taskPlantObjectId.IsValid;
                }
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                isValidExecuted = false;
            }
        }

        private static void ExecutePendingTask_Relationship_UpdateAcquisitionModes(
                                                                                 NPOTask npoTask
                                                                                 , Autodesk.ProcessPower.ProjectManager.Project project
                                                                                 , IACPDatabase activeAcpDatabase
                                                                                 , IClassDefinition clsDef
                                                                                 , ref PlantObjectId taskPlantObjectId
                                                                                 , ref bool isValidExecuted)
        {

            try
            {
                // Only properties flagged with an acquisition mode change are touched, and a mode
                // is written only when it differs from the current one; e.g. a wanted mode equal
                // to the current mode causes no write.
                if (clsDef != null && taskPlantObjectId.IsValid)
                {
                    if (npoTask.Properties != null && npoTask.Properties.Count > 0)
                    {
                        List<NPOProperty> npoPropertyOfInterest = npoTask.PropertiesWithAcquisitionModeChange;
                        if (npoPropertyOfInterest != null)
                        {
                            foreach(var npoProperty in npoPropertyOfInterest)
                            {
                                string propertyName = npoProperty.Name;
                                AcquisitionMode currentPropertyAcquisitionMode = activeAcpDatabase.GetAcquisitionMode(taskPlantObjectId, propertyName);
                                AcquisitionMode wantedPropertyAcquisitionMode = npoProperty.AcquisitionModeValue;
                                if (currentPropertyAcquisitionMode != wantedPropertyAcquisitionMode)
                                {
                                    activeAcpDatabase.SetAcquisitionMode(taskPlantObjectId, propertyName, wantedPropertyAcquisitionMode);
                                }
                            }
                        }
                        
                    }
                    isValidExecuted = taskPlantObjectId.IsValid;
                }
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                isValidExecuted = false;
            }
        }

        private static Autodesk.ProcessPower.ProjectManager.Project GetProject(ProjectManager projectManager, FenroNor.ElriTor.Enums.ProjectPart projectPart)
        {
            Autodesk.ProcessPower.ProjectManager.Project project = null;
            // Returns null when the manager is null or the part type is unavailable; otherwise the
            // part is looked up by the enum name as the key.
            if (projectManager != null && projectManager.IsPartTypeAvailable(projectPart.AsProjectPartType()))
            {
                project = projectManager.PlantProject.ProjectParts[projectPart.ToString()];
            }

            return project;
        }

        private static string GetDrawingFilePath(Autodesk.ProcessPower.ProjectManager.Project project, string dwgGuid)
        {
            string drawingFilePath = null;
            try
            {
                // Gives the resolved workspace path of the drawing, or null when the drawing is
                // unknown or the lookup throws.
                PnPProjectDrawing drawingFile = project.GetDwgFile(dwgGuid);
                if (drawingFile != null)
                {
                    drawingFilePath = project.GetResolvedWorkspaceFilePath(drawingFile, true);
                }
                return drawingFilePath;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                return null;
            }
        }

        private static Database OpenDrawingWithDwgId(string dwgGuid, ProjectManager currentProject, FenroNor.ElriTor.Enums.ProjectPart projectPart, bool openReadOnly = false)
        {
            Database doc = null;
            PnPProjectDrawing drawingFile = null;

            // First asks DataLinksManager for the drawing by id. If that throws, collaboration
            // projects download the drawing and, unless read-only, check it out; the file is then
            // opened in the editor by path. Opening through the document manager raises
            // DocumentCreated, which leads into OnDocumentCreate and its task run.
            Project project = NpoCacheFilesCollector.GetProject(currentProject, projectPart);
            if (project != null)
            {
                drawingFile = project.GetProjectItem(dwgGuid) as PnPProjectDrawing;
                if (drawingFile != null)
                {
                    try
                    {
                        doc = project.DataLinksManager.GetDrawing(drawingFile.Id);
                    }
                    catch (System.Exception) // Drawing not available locally, try to obtain it via server
                    {
                        if (SettingsManager.Instance.CollaborationUtils.IsCollaborationProject() && drawingFile != null)
                        {
                            DevExpress.XtraSplashScreen.SplashScreenManager splashManager = new DevExpress.XtraSplashScreen.SplashScreenManager(null, typeof(FenroNor.DevExpressUtils.WaitFormDlg), true, true);

                            try
                            {
                                splashManager.ShowWaitForm();
                                FenroNor.PlantToolsCommon.Extensions.SplashScreenManagerExtension.SetWaitFormLocation(splashManager);
                                splashManager.SetWaitFormCaption(PlantToolsResources.PT_WaitForm_PleaseWait);
                                splashManager.SetWaitFormDescription(String.Format(PlantToolsResources.DownloadingProgress, drawingFile.Title));

                                FenroNor.PlantProjectCollaboration.CollaborationUtils.Download(drawingFile);
                                if (!openReadOnly)
                                {
                                    splashManager.SetWaitFormDescription(PlantToolsResources.PlantCloud_Msg_CheckingOut);
                                    if (!FenroNor.PlantProjectCollaboration.CollaborationUtils.CheckOutDrawing(drawingFile, true))
                                    {
                                        // Returning inside the try still closes the wait form
                                        // through the finally block; the caller gets null.
                                        return null;
                                    }
                                }
                            }
                            finally
                            {
                                splashManager.CloseWaitForm();
                            }
                        }
                        try
                        {
                            string drawingFilePath = GetDrawingFilePath(project, dwgGuid);
                            // The GUID is recorded before the open, so drawings whose open fails
                            // are listed too.
                            _documentsOpenedByProjectUpdate.Add(dwgGuid);
                            doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.Open(drawingFilePath, openReadOnly).Database;
                        }
                        catch (System.Exception ex)
                        {
                            // Any open failure is rethrown with the drawing GUID in the message
                            // and the original exception as inner exception.
                            throw new System.Exception(string.Format(PlantToolsResources.Msg_DrawingCouldNotBeOpenedInReadOnlyMode, dwgGuid, ex.Message), ex);
                        }
                    }
                }
            }

            return doc;
        }

        private static void DsOnDocProgressEventHandler(object sender, Autodesk.ProcessPower.ProjectManager.NotifyDocumentActivityProgressEventArgs args)
        {
        }

        private static List<PnPProjectFile> DownloadNpoCaches(PlantProject plantProject)
        {
            // Returns null when the project has no document service or is not a collaboration
            // project; otherwise it collects, across all parts, the cache files that could not be
            // downloaded.
            List<PnPProjectFile>? notDownloadedDrawings = null;
            try
            {
                DocumentServer documentServer = plantProject.DocumentService;
                if (documentServer != null && AcPlant.Utils.IsCollaborationProject(plantProject.ProjectFolderPath))
                {

                    documentServer.DocProgressEventHandler += DsOnDocProgressEventHandler;

                    foreach (Project project in plantProject.ProjectParts)
                    {
                        if (notDownloadedDrawings == null)
                        {
                            notDownloadedDrawings = new List<PnPProjectFile>();
                        }
                        // The per-part overload returns an empty list for every part except Misc,
                        // so only that part contributes.
                        notDownloadedDrawings.AddRange(DownloadNpoCaches(project, documentServer));
                    }
                }
                return notDownloadedDrawings;
            }
            catch (System.Exception ex)
            {
                // Walks the inner-exception chain and logs each inner exception, then returns the
                // list built so far, which may be null.
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    Log.Error(ex.Message, ex);
                }
                return notDownloadedDrawings;
            }
        }

        private static List<PnPProjectFile> DownloadNpoCaches(Project project, DocumentServer documentServer)
        {
            List<PnPProjectFile>? notDownloadedDrawings = null;

            // Only the NPO cache files of the Misc part are downloaded.
            if (project.PartName != "Misc")
            {
                return new List<PnPProjectFile>();
            }
            notDownloadedDrawings = new List<PnPProjectFile>();

            PnPSyncConflicts conflicts = default;
            // CollectAllItems flattens the item tree, and ToList snapshots it before any download
            // runs.
            foreach (PnPProjectItem item in FenroNor.AcPlant.Utils.CollectAllItems(project.ProjectItems).ToList())
            {
                PnPProjectFile? pnpProjectFile = item as PnPProjectFile;
                // A file counts as a cache file when its name contains .xml and its name without
                // extension matches NPODrawing.GetDwgIdFromFileName.
                if (pnpProjectFile != null && pnpProjectFile.Name.Contains(".xml")
                  && PlantProjectConfig.Configs.PDMSettings.NPO.NPODrawing.GetDwgIdFromFileName.IsMatch(Path.GetFileNameWithoutExtension(pnpProjectFile.Name)))
                {
                    // Files not available for download are returned instead of fetched; the rest
                    // are fetched one at a time, sharing the same conflicts value.
                    if (!FenroNor.PlantProjectCollaboration.CollaborationUtils.AvailableForDownload(pnpProjectFile))
                    {
                        notDownloadedDrawings.Add(pnpProjectFile);
                    }
                    else
                    {
                        // Download the head revision of the cache file.
                        StringCollection guids = new StringCollection() { pnpProjectFile.Guid };

                        documentServer.DownloadHeadRevision(pnpProjectFile.OwnerProject, guids, true, null, ref conflicts);
                        
                    }
                }


            }
            return notDownloadedDrawings;
        }
    }
}
