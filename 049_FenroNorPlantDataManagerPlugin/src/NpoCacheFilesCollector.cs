/*
 * Runs pending NPO tasks recorded for the P&ID and Piping drawings of the current project and
 * writes the outcome back to the per-drawing task files. Initialize hooks project and document
 * events. Once a project has opened, an Idle pass loads the task data of every drawing, asks the
 * user or reads settings, and opens each drawing that has tasks. Opening a drawing runs its tasks
 * under a progress dialog and queues QSAVE. The data links save event then accepts the changes and
 * saves or deletes the task file, and the end of QSAVE starts another pass while tasks remain.
 * Static fields carry state between these handlers.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects.Synchronization;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.ProjectManager;
using DevExpress.XtraSplashScreen;
using log4net;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FenroNor.AcPlant;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.ElriTor.Enums;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectCollaboration;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.PDMSettings.NPO;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Extensions;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using DrawingEventHandler = Autodesk.ProcessPower.DataLinks.DrawingEventHandler;

namespace FenroNor.PlantDataManagerPlugin
{
	internal static class NpoCacheFilesCollector
	{
		#region Private Static Properties

		/// <summary>
		/// The logger is fetched through LogHelper on every access rather than cached in a field.
		/// </summary>
		private static ILog Log => LogHelper.Log();

		/// <summary>
		/// Shared NPOUtils singleton. The task data loaded in HasProjectPendingNpoTasks is read
		/// back through it by every later step, so all handlers here work on the same drawings and
		/// task lists.
		/// </summary>
		public static NPOUtils NPOxUtils => NPOUtils.Instance;

		#endregion

		#region Static API

        /// <summary>
        /// Calling this more than once subscribes the project and DocumentCreated handlers again,
        /// because only the Idle handler is removed before it is added. Failures are logged and not
        /// rethrown.
        /// </summary>
        internal static void Initialize()
        {
            try
            {
                PlantApplication.CurrentProjectOpenedEvent += OnPlantApplication_CurrentProjectOpened;
                PlantApplication.CurrentProjectClosedEvent += OnPlantApplication_CurrentProjectClosed;

                // Subscribe to document created event
                Application.DocumentManager.DocumentCreated += HandleDrawingOpened;

                // A project that is already open at this point raises no open event here, so the
                // same deferred Idle start is scheduled directly.
                if (PlantApplication.CurrentProject != null)
                {
                    Application.Idle -= NpoCacheFilesCollector_OnIdle;
                    Application.Idle += NpoCacheFilesCollector_OnIdle;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        #endregion

        #region Private Static Properties


        /// <summary>
        /// Looked up anew on each access, so it follows project switches and can be null between
        /// two checks; most methods here test it before use.
        /// </summary>
        private static ProjectManager CurrentProject => ProjectManager.GetCurrentProject();

        #endregion


        #region Private Static API

        /// <summary>
        /// The open event only schedules HandleProjectOpened for the next Application Idle. The
        /// remove-then-add keeps at most one Idle subscription even if the event fires repeatedly.
        /// </summary>
        private static void OnPlantApplication_CurrentProjectOpened()
        {
            try
            {
                Application.Idle -= NpoCacheFilesCollector_OnIdle;
                Application.Idle += NpoCacheFilesCollector_OnIdle;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// One-shot handler: it unsubscribes itself before doing any work, so HandleProjectOpened
        /// runs once per scheduling even though Idle keeps firing.
        /// </summary>
        private static void NpoCacheFilesCollector_OnIdle(object sender, EventArgs e)
        {
            Application.Idle -= NpoCacheFilesCollector_OnIdle;
            HandleProjectOpened();
        }

        /// <summary>
        /// Exceptions from the close cleanup are logged so that they do not escape into the Plant
        /// event.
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

        /// <summary>
        /// Decides whether pending tasks run at project open. Example: with
        /// ShowPendingNpoTasksOnProjectOpen false and ExecutePendingNpoTasksOnProjectLoad true, no
        /// dialog appears and every drawing with tasks is opened. With the show flag true, the
        /// dialog's answer decides. If its verification box is ticked, that answer is stored and
        /// the dialog is not shown again.
        /// </summary>
        private static void HandleProjectOpened()
        {
            bool executePendingTasksOnProjectOpen = false;

            try
            {
                // The drawing map from a previous project is dropped, so stale drawing ids cannot
                // trigger the save handling in OnDataLinksManager_DrawingEvent.
                _drawingWithUpdatedNpoRowIds = null;

                // Only for Plant projects
                if (CurrentProject == null)
                {
                    return;
                }

                // A fresh CollaborationUtils is installed for the new project.
                // OpenDrawingWithDwgId queries it when a drawing cannot be obtained through data
                // links.
                SettingsManager.Instance.CollaborationUtils = new PlantProjectCollaboration.CollaborationUtils();

                // Besides answering the question, HasProjectPendingNpoTasks loads the task data of
                // all drawings into NPOxUtils, and the execution steps below rely on that data.
                if (!HasProjectPendingNpoTasks())
                {
                    return;
                }

                if (Manager.Instance.Settings.ImportSettings.ShowPendingNpoTasksOnProjectOpen)
                {
                    IWin32Window owner = null;
                    string text = PlantToolsResources.PDM_Npo_ExecuteOnProjectLoadDlg_Header;
                    string header = PlantToolsResources.PDM_Npo_ExecuteOnProjectLoadDlg_Content;
                    string message = PlantToolsResources.PDM_Npo_ExecuteOnProjectLoadDlg_Details;
                    string taskNo = PlantToolsResources.PDM_Npo_ExecuteOnProjectLoadDlg_Task0;
                    string buttonLabelsSemicolon = PlantToolsResources.PDM_Npo_ExecuteOnProjectLoadDlg_Task1;
                    // Both button labels are passed as one '|'-separated string. The returned
                    // index follows this order, so index 0 (the Task0 label) means run the tasks.
                    string buttonLabels = string.Join("|", new List<string> { taskNo, buttonLabelsSemicolon });
                    GenericDialogIcons icon = GenericDialogIcons.Warning;
                    bool alwaysOnTop = true;
                    // The preselected button mirrors the stored preference: 0 when tasks run on
                    // load, 1 otherwise.
                    int selectedIndex = Manager.Instance.Settings.ImportSettings.ExecutePendingNpoTasksOnProjectLoad ? 0 : 1;
                    int num = GenericDialog.ShowTaskBox(1266, -1, owner, null, text, header, icon, message, null, 
                        GenericDialogIcons.Megaphone, alwaysOnTop, buttonLabels, selectedIndex, allowCancel: false, SkipReminderFlagDefinition.SkipReminderFlag.None, verificationChecked: false, null, true);
                    // VerificationChecked is read from GenericDialog right after ShowTaskBox
                    // returns, so it belongs to this dialog.
                    bool verificationChecked = GenericDialog.VerificationChecked;
                    executePendingTasksOnProjectOpen = (num == 0);

                    // A ticked verification box turns the choice into the permanent default: the
                    // dialog is suppressed from now on and the choice is stored. A save failure is
                    // only logged, and the in-memory settings keep the change.
                    if (verificationChecked)
                    {
                        Manager.Instance.Settings.ImportSettings.ShowPendingNpoTasksOnProjectOpen = false;
                        Manager.Instance.Settings.ImportSettings.ExecutePendingNpoTasksOnProjectLoad = executePendingTasksOnProjectOpen;

                        try
                        {
                            Manager.Instance.Settings.Save(false);
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex.Message, ex);
                        }
                    }
                }
                else
                {
                    executePendingTasksOnProjectOpen = Manager.Instance.Settings.ImportSettings.ExecutePendingNpoTasksOnProjectLoad;
                }

                if (executePendingTasksOnProjectOpen)
                {
                    ExecutePendingTasksOnProjectOpen(CurrentProject);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Returns NPOxUtils.HasTasks() after loading all task data. For both P&amp;ID and Piping
        /// it downloads the task caches, which happens only for collaboration projects, and calls
        /// LoadNPODrawing for every drawing of the part. HasTasks is then asked once over
        /// everything loaded. Because hasTask is set only after the loop, an exception is logged
        /// and the method returns false.
        /// </summary>
        private static bool HasProjectPendingNpoTasks()
        {
            bool hasTask = false;

            try
            {
                if (CurrentProject == null)
                {
                    return false;
                }

                FenroNor.PlantProjectConfig.SettingsManager.Instance.CollaborationUtils = new PlantProjectCollaboration.CollaborationUtils();

                List<ProjectPartType> activeProjectParts = new List<ProjectPartType>();
                activeProjectParts.Add(ProjectPartType.PnId);
                activeProjectParts.Add(ProjectPartType.Piping);

                foreach (ProjectPartType projectPartType in activeProjectParts)
                {
                    ProjectPartManager projectPartManager = CurrentProject.GetProjectPartManager(projectPartType);

                    DownloadNpoCaches(PlantApplication.CurrentProject);

                    Collection<DrawingFileProjectItem> drawings = projectPartManager.GetDrawings();
                    if (drawings != null && drawings.Count > 0)
                    {
                        foreach (DrawingFileProjectItem drawingFileProjectItem in drawings)
                        {
                            NPOxUtils.LoadNPODrawing(drawingFileProjectItem.Id, projectPartType.AsProjectPart());
                        }
                    }
                }

                hasTask = NPOxUtils.HasTasks();

                return hasTask;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                return hasTask;
            }
        }

        /// <summary>
        /// Opens, writable, every drawing that NPOxUtils lists as having tasks. The tasks then run
        /// in OnDocumentCreate, which DocumentCreated calls for each opened document. The flag is
        /// cleared in finally. An exception from OpenDrawingWithDwgId therefore ends the loop,
        /// resets the flag, and is logged by HandleProjectOpened.
        /// </summary>
        private static void ExecutePendingTasksOnProjectOpen(ProjectManager currentProject)
        {
            if (CurrentProject == null || !NPOxUtils.HasTasks())
            {
                return;
            }

            List<string> npoDrawingIds = NPOxUtils.GetNpoDrawingIds();
            if (npoDrawingIds == null)
            {
                return;
            }

            try
            {
                IsNpoUpdateOnProjectLoadInProgress = true;
                foreach (string dwgGuid in npoDrawingIds)
                {
                    // The project part stored for the drawing in its task data selects which part
                    // of the project opens it.
                    ProjectPart projectPart = NPOxUtils.GetDrawingProjectPart(dwgGuid);

                    OpenDrawingWithDwgId(dwgGuid, currentProject, projectPart, false);
                }
            }
            finally
            {
                IsNpoUpdateOnProjectLoadInProgress = false;
            }
        }

        /// <summary>
        /// The drawing map is cleared after ProjectManager.Uninitialize. If Uninitialize throws,
        /// the map stays set until HandleProjectOpened clears it on the next open.
        /// </summary>
        private static void HandleProjectClosed()
        {
            try
            {
                Application.Idle -= NpoCacheFilesCollector_OnIdle;
                ProjectManager.Uninitialize();
                _drawingWithUpdatedNpoRowIds = null;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        private static void HandleDrawingOpened(object sender, DocumentCollectionEventArgs e)
        {
            try
            {
                OnDocumentCreate(e.Document);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Runs the pending tasks of a newly created document and returns its drawing guid, or null
        /// when the document is skipped or an exception occurs. Read-only documents, documents
        /// outside the current project, parts other than PnId and Piping, and projects without a
        /// file name are ignored. When tasks changed the drawing, its id is recorded and QSAVE is
        /// queued, and the resulting save and command-end events finish the work.
        /// OnDocument_CommandEnded calls this method again for a further pass.
        /// </summary>
        private static string OnDocumentCreate(Document doc)
        {
            string dwgGuid = null;

            try
            {
                if (doc.IsReadOnly)
                {
                    return dwgGuid;
                }

                if (CurrentProject == null)
                {
                    return dwgGuid;
                }

                // The part name is compared as text, so only the exact names "PnId" and "Piping"
                // pass.
                if (PnPProjectUtils.DoesDocumentBelongToCurrentProject(doc, out string projectPartName, out _) != DwgProject.CurrentProject
                    || (projectPartName != "PnId" && projectPartName != "Piping"))
                {
                    return dwgGuid;
                }

                if (string.IsNullOrEmpty(CurrentProject.FileName))
                {
                    return dwgGuid;
                }

                // The data links manager of the document's own part maps the AutoCAD database to
                // the integer drawing id carried by DrawingEventArgs. It also gives the guid that
                // keys the task data in NPOxUtils.
                DataLinksManager dataLinksManager = GetProject(CurrentProject, projectPartName.ToProjectPart()).DataLinksManager;
                int drawingId = dataLinksManager.GetDrawingId(doc.Database);
                dwgGuid = dataLinksManager.GetDrawingGuid(drawingId);

                // Remove-then-add keeps one subscription per manager and per document, because
                // this method runs again for the same document on a later pass.
                dataLinksManager.DrawingEventOccurred -= OnDataLinksManager_DrawingEvent;
                dataLinksManager.DrawingEventOccurred += OnDataLinksManager_DrawingEvent;

                doc.CommandEnded -= OnDocument_CommandEnded;
                doc.CommandEnded += OnDocument_CommandEnded;

                bool hasInterMediateSave = false;
                // ExecutePendingTasksInDrawing returns true only when at least one task executed,
                // and only then is the drawing saved.
                if (ExecutePendingTasksInDrawing(dwgGuid, doc, ref hasInterMediateSave))
                {
                    try
                    {
                        // The flag covers only the map bookkeeping and the call that queues QSAVE,
                        // and finally resets it.
                        IsNpoUpdateOnDrawingOpenInProgress = true;

                        if (_drawingWithUpdatedNpoRowIds == null)
                        {
                            _drawingWithUpdatedNpoRowIds = new Dictionary<int, string>();
                        }

                        // An existing entry for the same drawing id is kept, so a repeated pass
                        // does not overwrite it.
                        if (!_drawingWithUpdatedNpoRowIds.ContainsKey(drawingId))
                        {
                            _drawingWithUpdatedNpoRowIds[drawingId] = dwgGuid;
                        }

                        // Queues QSAVE on the document. The save raises the data links Save event
                        // handled in OnDataLinksManager_DrawingEvent and, when the command ends,
                        // OnDocument_CommandEnded.
                        doc.SendStringToExecute("_.QSAVE\n", true, false, true);
                    }
                    finally
                    {
                        IsNpoUpdateOnDrawingOpenInProgress = false;
                    }
                }
                else
                {
                    // Nothing executed means no save to wait for, so the command-end handler is
                    // detached again.
                    doc.CommandEnded -= OnDocument_CommandEnded;
                }

                return dwgGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                return dwgGuid;
            }
        }

        /// <summary>
        /// Reacts only to commands whose global name contains QSAVE, and unsubscribes itself on the
        /// first such command. If the drawing still has tasks afterwards, for example relationship
        /// tasks kept for the second pass, OnDocumentCreate runs again, executes them,
        /// re-subscribes this handler, and queues another QSAVE. A DataUpdateFromXmlNPOs settings
        /// change is raised after every QSAVE that passes the part check.
        /// </summary>
        public static void OnDocument_CommandEnded(object sender, CommandEventArgs e)
        {
            Document doc = sender as Document;

            if (!e.GlobalCommandName.Contains("QSAVE"))
            {
                return;
            }

            doc.CommandEnded -= OnDocument_CommandEnded;

            if (PnPProjectUtils.DoesDocumentBelongToCurrentProject(doc, out string projectPartName, out _) != DwgProject.CurrentProject
                || (projectPartName != "PnId" && projectPartName != "Piping"))
            {
                return;
            }

            DataLinksManager dataLinksManager = GetProject(CurrentProject, projectPartName.ToProjectPart()).DataLinksManager;
            int drawingId = dataLinksManager.GetDrawingId(doc.Database);
            string dwgGuid = dataLinksManager.GetDrawingGuid(drawingId);

            NPODrawing nPODrawing = NPOxUtils.GetNPODrawing(dwgGuid);
            if (nPODrawing != null && nPODrawing.HasNPOTasks && nPODrawing.NPOTasks.Count > 0)
            {
                dwgGuid = OnDocumentCreate(doc);
            }

            SettingsManager.Instance.PDMSettingsAPI?.RaiseSettingsChanged(SettingsChangeType.DataUpdateFromXmlNPOs);
        }

        /// <summary>
        /// Completes a run after the queued save, or after a close. Only drawings recorded in the
        /// map by OnDocumentCreate are handled, and only on Save or Close events. The entry is
        /// removed afterwards, so each recorded run is finished once: a Save keeps the changes and
        /// a Close rejects them.
        /// </summary>
        private static void OnDataLinksManager_DrawingEvent(object sender, DrawingEventArgs e)
        {
            if (_drawingWithUpdatedNpoRowIds == null || !_drawingWithUpdatedNpoRowIds.ContainsKey(e.DwgId))
            {
                return;
            }

            if (e.Type != DrawingEventType.Save && e.Type != DrawingEventType.Close)
            {
                return;
            }

            string dwgGuid = _drawingWithUpdatedNpoRowIds[e.DwgId];
            // The project part is taken from the task data for the guid, not from the event
            // sender, and it selects the part database that holds the pending changes.
            ProjectPartManager projectPartManager = CurrentProject.GetProjectPartManager(NPOxUtils.GetDrawingProjectPart(dwgGuid).AsProjectPartType());
            IACPDatabase activeAcpDatabase = projectPartManager.Database.ACPDatabase;

            if (e.Type == DrawingEventType.Save)
            {
                AfterExecutePendingTasksInDrawingSave(dwgGuid, activeAcpDatabase, projectPartManager.Project);
            }
            else
            {
                AfterExecutePendingTasksInDrawingQuit(dwgGuid, activeAcpDatabase, projectPartManager.Project);
            }

            _drawingWithUpdatedNpoRowIds.Remove(e.DwgId);
        }

		/// <summary>
		/// Finalizes a saved run. The ACP database changes for the drawing are accepted, and data
		/// links changes are accepted too when a relationship task changed something. If tasks
		/// remain, the task file is saved; in the first pass with relationship tasks it is checked
		/// out before and checked in after the save, with a fixed comment. If no task remains, the
		/// drawing's task file is deleted. Nothing happens when the drawing name or the task data
		/// cannot be found.
		/// </summary>
		private static void AfterExecutePendingTasksInDrawingSave(string dwgGuid, IACPDatabase activeAcpDatabase, Project project)
		{
			string drawingName = NPOxUtils.GetDrawingName(dwgGuid, true);
			string drawingNpoXmlFileName = NPOxUtils.GetDrawingNpoXmlFileName(dwgGuid);
			NPODrawing nPODrawing = NPOxUtils.GetNPODrawing(dwgGuid);
			if (drawingName != null && nPODrawing != null)
			{
				bool hasNpoTasksOnlyRelationShips = nPODrawing.HasNPOTasksOnlyRelationShips;
				// The first pass is a task list that mixes relationship tasks with other tasks; a
				// list holding only relationship tasks is the second pass.
				bool hasNpoTasksRelationShipsInPass1 = nPODrawing.HasNPOTasksRelationShips && !hasNpoTasksOnlyRelationShips;
				activeAcpDatabase.AcceptChanges(dwgGuid);
				if (nPODrawing.HasRelationshipChanges)
				{
					DataLinksManager dataLinksManager = GetProject(CurrentProject, nPODrawing.ProjectPart).DataLinksManager;
					dataLinksManager.AcceptChanges();
				}

				if (nPODrawing.HasNPOTasks)
				{
					if (hasNpoTasksRelationShipsInPass1)
					{
						nPODrawing.CheckOut(false, null, null, null);
					}

					NPOxUtils.Save(nPODrawing.DwgGuid, nPODrawing.ProjectPart, false);

					if (hasNpoTasksRelationShipsInPass1)
					{
						nPODrawing.CheckIn("Changed by PlantDataManager plugin");
					}
				}
				else
				{
					nPODrawing.DeleteFile(drawingNpoXmlFileName);
				}
			}
		}

		/// <summary>
		/// Undoes a run whose drawing was closed. The ACP database changes for the drawing are
		/// rejected, and NPOxUtils refreshes its storage for the drawing with the flag false. Only
		/// the drawing name lookup decides whether this happens.
		/// </summary>
		private static void AfterExecutePendingTasksInDrawingQuit(string dwgGuid, IACPDatabase activeAcpDatabase, Project project)
		{
			string drawingName = NPOxUtils.GetDrawingName(dwgGuid, true);
			NPOxUtils.GetDrawingNpoXmlFileName(dwgGuid);
			NPOxUtils.GetNPODrawing(dwgGuid);
			if (drawingName != null)
			{
				activeAcpDatabase.RejectChanges(dwgGuid);
				NPOxUtils.RefreshStorageAfterLastSave(dwgGuid, false);
			}
		}

		/// <summary>
		/// Executes all pending tasks of one drawing and returns whether any succeeded. Tasks run
		/// in NPOTasksWorkSort order, and relationship tasks created by owned adds are retried once
		/// after the main loop. Executed tasks leave the list, and unexecuted retries are appended
		/// to it. In the first pass with relationship tasks, the task file is saved as an
		/// intermediate state, together with .Pass1.bak and .Pass2.bak copies. Exceptions are
		/// logged and the current hasChanges is returned.
		/// </summary>
		private static bool ExecutePendingTasksInDrawing(string dwgGuid, Document doc, ref bool hasInterMediateSave)
		{
			bool hasChanges = false;
			hasInterMediateSave = false;

			string executionTitle = "Executing NPO task for drawing " + dwgGuid + " (" + doc?.Name + ")";

			try
			{
				// The temporary maps are recreated for each drawing run, so remapped ids and retry
				// tasks from one drawing do not carry into the next.
				_addTaskIdFromTempRelationshipId = new Dictionary<Guid, Guid>();
				_changedPlantObjectIds = new Dictionary<string, PlantObjectId>();
				NPODrawing nPODrawing = NPOxUtils.GetNPODrawing(dwgGuid);
				bool hasNpoTasksRelationShips = nPODrawing?.HasNPOTasksRelationShips ?? false;
				bool hasNpoTasksOnlyRelationShips = nPODrawing?.HasNPOTasksOnlyRelationShips ?? false;
				NPODrawing phase1NPOx = null;

				// A list holding only relationship tasks marks the second pass, and its log title
				// gets a suffix.
				if (hasNpoTasksOnlyRelationShips)
				{
					executionTitle += " - Pass 2";
				}

				Log.Info(StringUtils.DebuStartEndMsg(executionTitle));

				if (nPODrawing != null && nPODrawing.HasNPOTasks && nPODrawing.NPOTasks.Count > 0 && doc != null)
				{
					// The static dialog width is set to 500 for this run and restored in finally.
					int currentMaxFromWidth = FenroNor.DevExpressUtils.ProgressDialog.MaxFormWidth;
					FenroNor.DevExpressUtils.ProgressDialog.MaxFormWidth = 500;
					FenroNor.DevExpressUtils.ProgressDialog progressDialog = null;
					// The clone is taken without tasks before any task runs. The add handlers
					// update ids in it, so the .Pass1.bak copy written later refers to the newly
					// created rows.
					phase1NPOx = nPODrawing.Clone(cloneTasks: false);
					try
					{
						string header = PlantToolsResources.PDM_Npo_ExecutePendingTask_ProgressHeader;
						string description = string.Format(PlantToolsResources.PDM_Npo_ExecutePendingTask_ProgressDescription,
							nPODrawing.NPOTasks.Count, Path.GetFileNameWithoutExtension(doc.Name));
						string marqueeDescription = PlantToolsResources.ProgressBar_Comment;
						string hint = null;
						// Two progress steps per task (the start and end messages) plus two final
						// updates: 3 tasks give 3 * 2 + 2 = 8 steps.
						int steps = nPODrawing.NPOTasks.Count * 2 + 2;

						using (progressDialog = new FenroNor.DevExpressUtils.ProgressDialog(header, description, marqueeDescription, hint, steps)
							       { AllowCancel = true })
						{
							progressDialog.Show(null, true);
							progressDialog.BringToFront();

							ProjectPartManager adminProjectPartManager =
								CurrentProject.GetProjectPartManager(nPODrawing.ProjectPart.AsProjectPartType());

							List<NPOTask> executedTasks = new List<NPOTask>();
							List<NPOTask> relationshipRetryTasks = null;

							// In the first pass, ExecutePendingTask does not run relationship
							// tasks and returns false for them, so they stay in the list for the
							// second pass.
							foreach (NPOTask npoTask in nPODrawing.NPOTasksWorkSort)
							{
								string actionText = null;

								if (npoTask.Action == NPOTaskAction.Relationship)
								{
									actionText = $"{npoTask.Action}, {npoTask.RelationMode}";
								}
								else
								{
									actionText = $"{npoTask.Action}";
								}

								progressDialog.UpdateProgress(string.Format(
									PlantToolsResources.PDM_Npo_ExecutePendingTask_ProgressMessage_CurrentExecuting_Start, actionText));

								string executionStatus = "failed";

								// relationshipRetryTasks may be created inside this call by
								// ExecutePendingTask_AddOwned when a task's owner cannot be
								// resolved.
								if (ExecutePendingTask(npoTask, dwgGuid, adminProjectPartManager,
									    ref relationshipRetryTasks, hasNpoTasksOnlyRelationShips, out bool taskHasChanges, phase1NPOx))
								{
									executedTasks.Add(npoTask);
									hasChanges = true;

									if (relationshipRetryTasks != null && relationshipRetryTasks.Count > 0)
									{
										// The maximum grows by two steps per retry task. The count
										// is cumulative, so 8 steps and 2 retries always give 12,
										// whichever tasks created the retries.
										progressDialog.Maximum = steps + relationshipRetryTasks.Count * 2;
									}

									executionStatus = "executed";
								}

								// Only relationship add and remove set taskHasChanges. The flag
								// later makes the save accept data links changes.
								if (taskHasChanges)
								{
									nPODrawing.HasRelationshipChanges = true;
								}

								progressDialog.UpdateProgress(string.Format(
									PlantToolsResources.PDM_Npo_ExecutePendingTask_ProgressMessage_CurrentExecuting_End, actionText));

								Log.Info(StringUtils.DebuStartEndMsg($"NPO task {actionText} ({npoTask.Id}) {executionStatus}"));
							}

							// Each retry runs with the same pass flag, so in the first pass
							// relationship retries return false without running.
							if (relationshipRetryTasks != null && relationshipRetryTasks.Count > 0)
							{
								List<NPOTask> secondUnusedRetryTasks = null; // Used to avoid infinite loop - no relationship can be added anyway
								bool retryHasChanges = false;

								foreach (NPOTask npoTask in relationshipRetryTasks)
								{
									string actionText = null;

									if (npoTask.Action == NPOTaskAction.Relationship)
									{
										actionText = $"{npoTask.Action}, {npoTask.RelationMode}";
									}
									else
									{
										actionText = $"{npoTask.Action}";
									}
									progressDialog.UpdateProgress(string.Format(
										PlantToolsResources.PDM_Npo_ExecutePendingTask_ProgressMessage_CurrentExecuting_Start, actionText));

									string executionStatus = "failed";

									if (ExecutePendingTask(npoTask, dwgGuid, adminProjectPartManager,
										    ref secondUnusedRetryTasks, hasNpoTasksOnlyRelationShips, out retryHasChanges, phase1NPOx))
									{
										executedTasks.Add(npoTask);
										hasChanges = true;

										executionStatus = "executed";
									}

									if (retryHasChanges)
									{
										nPODrawing.HasRelationshipChanges = true;
									}
									progressDialog.UpdateProgress(string.Format(
										PlantToolsResources.PDM_Npo_ExecutePendingTask_ProgressMessage_CurrentExecuting_End, actionText));

									Log.Info(StringUtils.DebuStartEndMsg($"NPO task {actionText} ({npoTask.Id}) {executionStatus}"));
								}
							}

							progressDialog.UpdateProgress();

							// All retry tasks are appended, the executed ones included. The
							// removal loop below then takes out the executed ones, so only
							// unexecuted retries remain pending.
							if (relationshipRetryTasks != null && relationshipRetryTasks.Count > 0)
							{
								nPODrawing.NPOTasks.AddRange(relationshipRetryTasks);
							}

							// Only tasks that ran successfully leave the list; failed tasks stay
							// pending for a later open of the drawing.
							foreach (NPOTask npoTask in executedTasks)
							{
								nPODrawing.NPOTasks.Remove(npoTask);
							}
							
							progressDialog.UpdateProgress();
						}
					}
					finally
					{
						// The dialog is closed in finally, so it also closes when an exception is
						// thrown while tasks run.
						progressDialog?.Close();
						FenroNor.DevExpressUtils.ProgressDialog.MaxFormWidth = currentMaxFromWidth;
					}
				}

				if (hasChanges)
				{
					// Marks the document as changed through DatabaseUtils before the QSAVE that
					// OnDocumentCreate queues.
					FenroNor.AcPlant.Database.DatabaseUtils.ForceTouchedDrawingChanged(doc, true);

                    // First pass with relationship tasks: the task file is saved now and backup
                    // copies are written, and the relationship-only pass follows after the save.
                    if (hasNpoTasksRelationShips && !hasNpoTasksOnlyRelationShips)
					{
						if (phase1NPOx != null)
						{
							// Example: a task file named D.xml gets the copy D.xml.Pass1.bak in
							// the same folder. An existing copy is deleted first.
							string nposettingsPhase1FilePath = Path.Combine(Path.GetDirectoryName(nPODrawing.FileName), $"{Path.GetFileName(nPODrawing.FileName)}.Pass1.bak");

							if (File.Exists(nposettingsPhase1FilePath))
							{
								File.Delete(nposettingsPhase1FilePath);
							}

							phase1NPOx.SaveAs(nposettingsPhase1FilePath, true);

							NPOxUtils.Save(nPODrawing.DwgGuid, nPODrawing.ProjectPart, false);

							// The Pass2 copy is cloned after NPOxUtils.Save, again with cloneTasks
							// false, so it reflects the task data as saved at this point.
							NPODrawing nPODrawing2 = nPODrawing.Clone(cloneTasks: false);
							string dwgBakFilePath2 = Path.Combine(Path.GetDirectoryName(nPODrawing.FileName), $@"{Path.GetFileName(nPODrawing.FileName)}.Pass2.bak");

                            if (File.Exists(dwgBakFilePath2))
							{
								File.Delete(dwgBakFilePath2);
							}

							nPODrawing2.SaveAs(dwgBakFilePath2, true);

							// NPOxUtils refreshes its storage for the drawing with the flag true;
							// the close path passes false.
							NPOxUtils.RefreshStorageAfterLastSave(dwgGuid, true);
						}

						hasInterMediateSave = true;
					}

					if (hasInterMediateSave)
					{
						Log.Info(StringUtils.DebuStartEndMsg($"intermediate save <{nPODrawing.FileName}> ({nPODrawing.DwgName})"));
					}
					else
					{
						Log.Info(StringUtils.DebuStartEndMsg($"final save <{nPODrawing.FileName}> ({nPODrawing.DwgName})"));
					}
				}

				return hasChanges;
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
				return hasChanges;
			}
			finally
			{
				Log.Info(StringUtils.DebuStartEndMsg(executionTitle, false));
			}
		}

        /// <summary>
        /// Runs one task and returns whether it counts as executed. Tasks other than relationships
        /// need a class definition resolved from ClassName; without one they return false and
        /// remain pending. Remove, Add (plain or owned) and Change produce the row id, and then
        /// acquisition modes and property values are applied to that row, in that order.
        /// Relationship tasks run only when the list holds nothing else.
        /// </summary>
        private static bool ExecutePendingTask(NPOTask npoTask, string dwgGuid, ProjectPartManager activeProjectPartManager, 
            ref List<NPOTask> secondRelationShipTry, bool hasNpoTasksOnlyRelationShips, out bool hasRelationshipChanges,
            NPODrawing phase1NPODrawing)
        {
            hasRelationshipChanges = false;
            bool isValidExecuted = false;

            try
            {
				PlantObjectId taskPlantObjectId = PlantObjectId.Null;
                Project project = activeProjectPartManager.Project;
                Autodesk.ProcessPower.DataObjects.PnPDatabase pnpDatabase = project.DataLinksManager.GetPnPDatabase();

                FenroNor.ElriTor.IDatabase_ activeDatabase = activeProjectPartManager.Database;
                IACPDatabase activeAcpDatabase = activeDatabase.ACPDatabase;

                IClassDefinition clsDef = null;
                // clsDef is Optional for Relationship
                if (npoTask.Action != NPOTaskAction.Relationship)
                {
                    clsDef = !string.IsNullOrWhiteSpace(npoTask.ClassName) ? activeDatabase.GetClassDefinition(npoTask.ClassName) : null;
                }

				// For Remove the row id stays Null, so the two update steps below skip and the
				// Remove result stands.
				if (clsDef != null)
                {
                    switch (npoTask.Action)
                    {
                        case NPOTaskAction.Remove:
                            isValidExecuted = ExecutePendingTask_Remove(npoTask, activeAcpDatabase, pnpDatabase);
                            break;

                        case NPOTaskAction.Add:
                            if (string.IsNullOrEmpty(npoTask.OwnerId))
                            {
                                isValidExecuted = ExecutePendingTask_Add(npoTask, dwgGuid, activeAcpDatabase, pnpDatabase, clsDef, ref taskPlantObjectId, phase1NPODrawing);
                            }
                            else
                            {
                                isValidExecuted = ExecutePendingTask_AddOwned(npoTask, dwgGuid, activeDatabase, pnpDatabase, clsDef, ref taskPlantObjectId, ref secondRelationShipTry, phase1NPODrawing);
                            }
                            break;

                        case NPOTaskAction.Change:
                            isValidExecuted = ExecutePendingTask_Change(npoTask, dwgGuid, activeAcpDatabase, pnpDatabase, clsDef, ref taskPlantObjectId);
                            break;
                    }
					// When the row id is valid, both steps overwrite isValidExecuted with that
					// validity. An exception inside either step sets it to false.
					ExecutePendingTask_Relationship_UpdateAcquisitionModes(npoTask, project, activeAcpDatabase, clsDef, ref taskPlantObjectId, ref isValidExecuted);
					ExecutePendingTask_Relationship_UpdateProperties(npoTask, project, activeAcpDatabase, clsDef, ref taskPlantObjectId, ref isValidExecuted);
				}
                else if (npoTask.Action == NPOTaskAction.Relationship)
                {
                    // In the first pass this branch does nothing and returns false, which leaves
                    // the relationship task pending.
                    if (hasNpoTasksOnlyRelationShips)
                    {
                        hasRelationshipChanges = false;

                        if (npoTask.RelationMode == NPOTaskActionRelationMode.Add)
                        {
                            isValidExecuted = ExecutePendingTask_Relationship_Add(npoTask, dwgGuid, activeDatabase, pnpDatabase, out hasRelationshipChanges);
                        }
                        else if (npoTask.RelationMode == NPOTaskActionRelationMode.Remove)
                        {
                            isValidExecuted = ExecutePendingTask_Relationship_Remove(npoTask, dwgGuid, activeDatabase, pnpDatabase, out hasRelationshipChanges);
                        }
                    }
                }

                return isValidExecuted;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                isValidExecuted = false;
                return isValidExecuted;
            }
        }

        /// <summary>
        /// Deletes the NPO row named by the task's row guid. Any exception is logged and reported
        /// as not executed.
        /// </summary>
        private static bool ExecutePendingTask_Remove(NPOTask npoTask, IACPDatabase activeAcpDatabase,
            Autodesk.ProcessPower.DataObjects.PnPDatabase pnpDatabase)
        {
            try
            {
                activeAcpDatabase.DeleteNPO(npoTask.PlantObjectId.RowGuid);

                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                return false;
            }
        }

        
        /// <summary>
        /// Creates a new row of the task's class in the drawing. The task's previous id is cloned
        /// first because the new id replaces it in the id maps. useAecId is false only for
        /// NonGraphicalNotPlaced objects. On success, both _changedPlantObjectIds and the
        /// first-pass clone are updated from the old id to the new one, so later tasks and the
        /// backup copy point at the created row.
        /// </summary>
        private static bool ExecutePendingTask_Add(NPOTask npoTask, string dwgGuid, IACPDatabase activeAcpDatabase,
            Autodesk.ProcessPower.DataObjects.PnPDatabase pnpDatabase,
            FenroNor.ElriTor.IClassDefinition clsDef, ref PlantObjectId taskPlantObjectId,
            NPODrawing phase1NpoDrawing)
        {
            bool isValidExecuted = false;

            try
            {
                if (clsDef != null)
                {
                    PlantObjectId oldTaskPlantObjectId = npoTask.PlantObjectId.Clone();
                    bool useAecId = (npoTask.PlantObjectType != PlantObjectType.NonGraphicalNotPlaced);
                    taskPlantObjectId = activeAcpDatabase.AddNPO(clsDef, null, clsDef.ParentDefinition, dwgGuid, useAecId, User.CurrentUser);

                    if (taskPlantObjectId.IsValid)
                    {
                        NPOxUtils.UpdatedOwnedIds(oldTaskPlantObjectId, taskPlantObjectId, ref _changedPlantObjectIds);
                        NPOUtils.UpdatedOwnedIds(phase1NpoDrawing, oldTaskPlantObjectId, taskPlantObjectId);
                        isValidExecuted = true;
                    }
                }

                return isValidExecuted;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                isValidExecuted = false;
                return isValidExecuted;
            }
        }

        /// <summary>
        /// Creates a row owned by the object named in OwnerId. When the owner id is valid,
        /// AddOwnedNPO creates the row under it directly. Otherwise the row is created unowned
        /// through ExecutePendingTask_Add, and a relationship Add task from the owner id to the new
        /// row is queued in secondRelationShipTry. The queued task's id is mapped back to this task
        /// for logging.
        /// </summary>
        private static bool ExecutePendingTask_AddOwned(NPOTask npoTask, string dwgGuid, FenroNor.ElriTor.IDatabase_ activeDatabase,
            Autodesk.ProcessPower.DataObjects.PnPDatabase pnpDatabase,
            FenroNor.ElriTor.IClassDefinition clsDef, ref PlantObjectId taskPlantObjectId, ref List<NPOTask> secondRelationShipTry, 
						NPODrawing phase1NpoDrawing)
        {
            bool isValidExecuted = false;

            try
            {
                if (clsDef != null)
                {
                    
                    bool useAecId = (npoTask.PlantObjectType != PlantObjectType.NonGraphicalNotPlaced);

                    PlantObjectId oldTaskPlantObjectId = npoTask.PlantObjectId.Clone();
                    IACPDatabase activeAcpDatabase = activeDatabase.ACPDatabase;

                    PlantObjectId ownerPlantObjectId = PlantObjectId.Null;

                    if (!string.IsNullOrEmpty(npoTask.OwnerId))
                    {
                        // GenerateId turns the stored owner id text into a plant object id.
                        // Whether the result is valid decides between the two branches below.
                        ownerPlantObjectId = activeAcpDatabase.GenerateId(npoTask.OwnerId);
                    }

                    if (ownerPlantObjectId.IsValid)
                    {
                        IClassDefinition ownerClsDef = activeDatabase.GetClassDefinition(ownerPlantObjectId.ClassName);
                        taskPlantObjectId = activeAcpDatabase.AddOwnedNPO(ownerPlantObjectId, clsDef, null, ownerClsDef, useAecId, User.CurrentUser);

                        if (taskPlantObjectId.IsValid)
                        {
                            NPOxUtils.UpdatedOwnedIds(oldTaskPlantObjectId, taskPlantObjectId, ref _changedPlantObjectIds);
                            NPOUtils.UpdatedOwnedIds(phase1NpoDrawing, oldTaskPlantObjectId, taskPlantObjectId);
                            isValidExecuted = true;
                        }
                    }
                    else
                    {
                        isValidExecuted = ExecutePendingTask_Add(npoTask, dwgGuid, activeAcpDatabase, pnpDatabase, clsDef, ref taskPlantObjectId, phase1NpoDrawing);

                        if (taskPlantObjectId.IsValid)
                        {
                            if (secondRelationShipTry == null)
                            {
                                secondRelationShipTry = new List<NPOTask>();
                            }

                            string roleNameFrom = null;

                            if (ownerPlantObjectId.IsValid)
                            {
                                activeAcpDatabase.CanRelateObjects(ownerPlantObjectId, npoTask.PlantObjectId, out roleNameFrom, out _, out _);
                            }

                            // The queued task carries the new row's id and guid plus the original
                            // owner id, so ExecutePendingTask_Relationship_Add can resolve both
                            // sides later.
                            NPOTask newTask = new NPOTask(NPOTaskActionRelationMode.Add, roleNameFrom, taskPlantObjectId.RowId, taskPlantObjectId.RowGuid, npoTask.OwnerId);
                            secondRelationShipTry.Add(newTask);
                            // Lets relationship log messages report the id of the Add task that
                            // produced this retry.
                            _addTaskIdFromTempRelationshipId[newTask.Id] = npoTask.Id;
                        }
                    }
                }

                return isValidExecuted;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                isValidExecuted = false;
                return isValidExecuted;
            }
        }

        /// <summary>
        /// No database write happens here. It only hands the task's existing row id to the update
        /// steps in ExecutePendingTask, which write the changed acquisition modes and properties.
        /// </summary>
        private static bool ExecutePendingTask_Change(NPOTask npoTask, string dwgGuid, IACPDatabase activeAcpDatabase,
            Autodesk.ProcessPower.DataObjects.PnPDatabase pnpDatabase,
            FenroNor.ElriTor.IClassDefinition clsDef, ref PlantObjectId taskPlantObjectId)
        {
            bool isValidExecuted = false;

            try
            {
                if (clsDef != null)
                {
                    taskPlantObjectId = npoTask.PlantObjectId;
                    isValidExecuted = true;
                }

                return isValidExecuted;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                isValidExecuted = false;
                return isValidExecuted;
            }
        }

       /// <summary>
       /// Adds the relationship between the owner (OwnerId) and the owned row (PnPGuid). Class
       /// definitions are looked up only when both ids are valid. If both classes are found but
       /// cannot be related, the thrown warning is caught below and the task counts as failed. If
       /// either side no longer exists, the task is logged and still counts as executed, so it is
       /// dropped from the list.
       /// </summary>
       private static bool ExecutePendingTask_Relationship_Add(NPOTask npoTask, string dwgGuid, FenroNor.ElriTor.IDatabase_ activeDatabase,
            Autodesk.ProcessPower.DataObjects.PnPDatabase pnpDatabase, out bool hasRelationshipChanges)
        {
            hasRelationshipChanges = false;
            bool isValidExecuted = false;

            try
            {
                IACPDatabase activeAcpDatabase = activeDatabase.ACPDatabase;

                string pnpGuid = npoTask.PnPGuid;
                PlantObjectId ownedPlantObjectId = !string.IsNullOrEmpty(pnpGuid)
                    ? activeAcpDatabase.GenerateId(pnpGuid)
                    : PlantObjectId.Null;
            
                PlantObjectId ownerPlantObjectId = PlantObjectId.Null;
                IClassDefinition ownedClsDef = null; 
                IClassDefinition ownerClsDef = null;

                if (ownedPlantObjectId.IsValid)
                {
                    string ownerId = string.IsNullOrEmpty(npoTask.OwnerId) ? string.Empty : npoTask.OwnerId;

                    if (!string.IsNullOrEmpty(ownerId))
                    {
                        ownerPlantObjectId = activeAcpDatabase.GenerateId(ownerId);
                    }
                    
                    if (ownerPlantObjectId.IsValid)
                    {
                        ownedClsDef = !string.IsNullOrWhiteSpace(ownedPlantObjectId.ClassName) ? activeDatabase.GetClassDefinition(ownedPlantObjectId.ClassName) : null;
                        ownerClsDef = !string.IsNullOrWhiteSpace(ownerPlantObjectId.ClassName) ? activeDatabase.GetClassDefinition(ownerPlantObjectId.ClassName) : null;
                    }
                }

                if (ownedClsDef != null && ownerClsDef != null)
                {

                    if (!activeAcpDatabase.CanRelateObjects(ownerPlantObjectId, npoTask.PlantObjectId, out var roleNameFrom, out _, out _))
                    {
                        string message = string.Format(PlantToolsResources.Msg_NPO_FailedToCreateObjects_NoRelationshipTypeBetweenClasses, ownerClsDef.LocalizedDisplayName, ownedClsDef.LocalizedDisplayName);
                        throw new AcPlantException(ErrorType.WarningMessage, message);
                    }

                    // AddRelationship's result sets hasRelationshipChanges, which later makes the
                    // save accept data links changes.
                    hasRelationshipChanges = activeAcpDatabase.AddRelationship(ownerPlantObjectId, ownedPlantObjectId);
                    Log.Debug(StringUtils.DebuStartEndMsg($"Relationship add (Task id <{npoTask.Id}>) is valid... OwnedId: <{ownedPlantObjectId.RowGuid}> ({npoTask.PnPGuid}), OwnerId: <{ownerPlantObjectId.RowGuid}> ({npoTask.OwnerId})"));
                    isValidExecuted = true;
                }
                else
                {
                    // For retry tasks, the log shows the id of the originating Add task taken from
                    // _addTaskIdFromTempRelationshipId.
                    Guid taskId = npoTask.Id;
                    if (_addTaskIdFromTempRelationshipId.ContainsKey(npoTask.Id))
                    {
                        taskId = _addTaskIdFromTempRelationshipId[npoTask.Id];
                    }

                    Log.Warn(StringUtils.DebuStartEndMsg($"Relationship add (Task id <{taskId}>) not possible because pnpGuid or ownerId does not exist anymore... OwnedId: <{ownedPlantObjectId.RowGuid}> ({npoTask.PnPGuid}), OwnerId: <{ownerPlantObjectId.RowGuid}> ({npoTask.OwnerId})"));
                    isValidExecuted = true;
                }
                    return isValidExecuted;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                isValidExecuted = false;
                return isValidExecuted;
            }
        }

        /// <summary>
        /// Removes the relationship between the owner and owned rows, which are resolved as in
        /// ExecutePendingTask_Relationship_Add. A successful delete always reports relationship
        /// changes. Missing objects are logged at info level and the task counts as executed, so it
        /// is removed.
        /// </summary>
        private static bool ExecutePendingTask_Relationship_Remove(NPOTask npoTask, string dwgGuid, FenroNor.ElriTor.IDatabase_ activeDatabase,
            Autodesk.ProcessPower.DataObjects.PnPDatabase pnpDatabase, out bool hasRelationshipChanges)
        {
            hasRelationshipChanges = false;
            bool isValidExecuted = false;

            try
            {
                IACPDatabase activeAcpDatabase = activeDatabase.ACPDatabase;

                string pnpGuid = npoTask.PnPGuid;
                PlantObjectId ownedPlantObjectId = !string.IsNullOrEmpty(pnpGuid)
                    ? activeAcpDatabase.GenerateId(pnpGuid)
                    : PlantObjectId.Null;

                PlantObjectId ownerPlantObjectId = PlantObjectId.Null;
                IClassDefinition ownedClsDef = null;
                IClassDefinition ownerClsDef = null;

                if (ownedPlantObjectId.IsValid)
                {
                    string ownerId = string.IsNullOrEmpty(npoTask.OwnerId) ? string.Empty : npoTask.OwnerId;

                    if (!string.IsNullOrEmpty(ownerId))
                    {
                        ownerPlantObjectId = activeAcpDatabase.GenerateId(ownerId);
                    }

                    if (ownerPlantObjectId.IsValid)
                    {
                        ownedClsDef = !string.IsNullOrWhiteSpace(ownedPlantObjectId.ClassName) ? activeDatabase.GetClassDefinition(ownedPlantObjectId.ClassName) : null;
                        ownerClsDef = !string.IsNullOrWhiteSpace(ownerPlantObjectId.ClassName) ? activeDatabase.GetClassDefinition(ownerPlantObjectId.ClassName) : null;
                    }
                }

                if (ownedClsDef != null && ownerClsDef != null)
                {

                    if (!activeAcpDatabase.CanRelateObjects(ownerPlantObjectId, npoTask.PlantObjectId, out var roleNameFrom, out _, out _))
                    {
                        string message = string.Format(PlantToolsResources.Msg_NPO_FailedToCreateObjects_NoRelationshipTypeBetweenClasses, ownerClsDef.LocalizedDisplayName, ownedClsDef.LocalizedDisplayName);
                        throw new AcPlantException(ErrorType.WarningMessage, message);
                    }

                    activeAcpDatabase.DeleteRelationshipBetween(ownerPlantObjectId, ownedPlantObjectId);
                    hasRelationshipChanges = true;
                    isValidExecuted = true;
                }
                else
                {
                    Guid taskId = npoTask.Id;
                    if (_addTaskIdFromTempRelationshipId.ContainsKey(npoTask.Id))
                    {
                        taskId = _addTaskIdFromTempRelationshipId[npoTask.Id];
                    }

                    Log.Info(StringUtils.DebuStartEndMsg($"Relationship remove (Task id <{taskId}>) not possible because pnpGuid or ownerId does not exist anymore... OwnedId: <{ownedPlantObjectId.RowGuid}> ({npoTask.PnPGuid}), OwnerId: <{ownerPlantObjectId.RowGuid}> ({npoTask.OwnerId})"));
                    isValidExecuted = true;
                }
                return isValidExecuted;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                isValidExecuted = false;
                return isValidExecuted;
            }
        }

        /// <summary>
        /// Writes the task's property values to the row when the id is valid and the task has
        /// properties. With an empty property list, isValidExecuted is still set from the id's
        /// validity. An exception sets it to false.
        /// </summary>
        private static void ExecutePendingTask_Relationship_UpdateProperties(NPOTask npoTask, Project project, IACPDatabase activeAcpDatabase,
            IClassDefinition clsDef, ref PlantObjectId taskPlantObjectId, ref bool isValidExecuted)
        {
            try
            {
                if (clsDef != null && taskPlantObjectId.IsValid)
                {
                    if (npoTask.Properties != null && npoTask.Properties.Count > 0)
                    {
                        activeAcpDatabase.SetObjectProperties(taskPlantObjectId, npoTask.PropertiesAsDict);
                    }

                    isValidExecuted = taskPlantObjectId.IsValid;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                isValidExecuted = false;
            }
        }

        /// <summary>
        /// Sets acquisition modes for the properties listed in PropertiesWithAcquisitionModeChange,
        /// writing only where the current mode differs from the task's mode. ExecutePendingTask
        /// runs it before UpdateProperties.
        /// </summary>
        private static void ExecutePendingTask_Relationship_UpdateAcquisitionModes(NPOTask npoTask, Project project, IACPDatabase activeAcpDatabase,
            IClassDefinition clsDef, ref PlantObjectId taskPlantObjectId, ref bool isValidExecuted)
        {
            try
            {
                if (clsDef != null && taskPlantObjectId.IsValid)
                {
                    if (npoTask.Properties != null && npoTask.Properties.Count > 0)
                    {
                        List<NPOProperty> npoProperties = npoTask.PropertiesWithAcquisitionModeChange;

                        if (npoProperties != null)
                        {
                            foreach (NPOProperty npoProperty in npoProperties)
                            {
                                string propertyName = npoProperty.Name;
                                AcquisitionMode currenrtAcquisitionMode = activeAcpDatabase.GetAcquisitionMode(taskPlantObjectId, propertyName);
                                AcquisitionMode newAcquisitionMode = npoProperty.AcquisitionModeValue;

                                if (currenrtAcquisitionMode != newAcquisitionMode)
                                {
                                    activeAcpDatabase.SetAcquisitionMode(taskPlantObjectId, propertyName, newAcquisitionMode);
                                }
                            }
                        }
                    }
                    isValidExecuted = taskPlantObjectId.IsValid;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                isValidExecuted = false;
            }
        }

        #region GetProject

        /// <summary>
        /// Returns the project part by its part name, or null when the manager is null or the part
        /// type is not available.
        /// </summary>
        private static Project GetProject(ProjectManager projectManager, ProjectPart projectPart)
        {
            Project result = null;
            if (projectManager != null && projectManager.IsPartTypeAvailable(projectPart.AsProjectPartType()))
            {
                result = projectManager.PlantProject.ProjectParts[projectPart.ToString()];
            }
            return result;
        }
        #endregion

        #region GetDrawingOfThisProjectWithThisDwgId

		/// <summary>
		/// Resolves the local workspace path of the drawing with this guid. Returns null when the
		/// guid is unknown or an error occurs, and logs the error.
		/// </summary>
		private static string GetDrawingFilePath(Project project, string dwgGuid)
		{
			string result = null;
			try
			{
				PnPProjectDrawing dwgProjectItem = project.GetDwgFile(dwgGuid);
				if (dwgProjectItem != null)
				{
					string drawingPath = project.GetResolvedWorkspaceFilePath(dwgProjectItem, true);
					result = drawingPath;
				}

				return result;
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
				return null;
			}
		}

		/// <summary>
		/// Gets the drawing database for a guid, first through the part's DataLinksManager. If that
		/// throws, a collaboration project downloads the drawing and, when opened writable, checks
		/// it out, returning null if check-out fails; the file is then opened through the
		/// DocumentManager. Null is also returned when the part or the project item is missing. A
		/// failure of the final open is rethrown, wrapped with a formatted message.
		/// </summary>
		private static Autodesk.AutoCAD.DatabaseServices.Database OpenDrawingWithDwgId(
			string dwgGuid, ProjectManager currentProject, ProjectPart projectPart, bool openReadOnly = false)
		{
			Autodesk.AutoCAD.DatabaseServices.Database drawingDatabase = null;
			PnPProjectDrawing dwgProjectItem = null;

			Project project = GetProject(currentProject, projectPart);
			if (project != null)
			{
				dwgProjectItem = project.GetProjectItem(dwgGuid) as PnPProjectDrawing;
				if (dwgProjectItem != null)
				{
					try
					{
						drawingDatabase = project.DataLinksManager.GetDrawing(dwgProjectItem.Id);
                    }
					catch (Exception)
					{
						if (SettingsManager.Instance.CollaborationUtils.IsCollaborationProject() && dwgProjectItem != null)
						{
							// The wait form shown during download and check-out is closed in
							// finally, which also covers the early null return.
							SplashScreenManager splashScreenManager =
								new SplashScreenManager((Form)null, typeof(WaitFormDlg), true, true, false);
							try
							{
								splashScreenManager.ShowWaitForm();
								splashScreenManager.SetWaitFormLocation();
								splashScreenManager.SetWaitFormCaption(PlantToolsResources.PT_WaitForm_PleaseWait);
								splashScreenManager.SetWaitFormDescription(string.Format(PlantToolsResources.DownloadingProgress, dwgProjectItem.Title));

								CollaborationUtils.Download(dwgProjectItem, false);

								if (!openReadOnly)
								{
									splashScreenManager.SetWaitFormDescription(PlantToolsResources.PlantCloud_Msg_CheckingOut);
									if (!CollaborationUtils.CheckOutDrawing(dwgProjectItem, true, null))
									{
										return null;
									}
								}
							}
							finally
							{
								splashScreenManager.CloseWaitForm();
							}
						}

						try
						{
							string drawingPath = GetDrawingFilePath(project, dwgGuid);
							// The guid is recorded before the open call, so it stays recorded even
							// if opening fails.
							_documentsOpenedByProjectUpdate.Add(dwgGuid);
							drawingDatabase = Application.DocumentManager.Open(drawingPath, openReadOnly).Database;
						}
						catch (System.Exception ex2)
						{
							throw new System.Exception(string.Format(PlantToolsResources.Msg_DrawingCouldNotBeOpenedInReadOnlyMode,
								dwgGuid, ex2.Message), ex2);
						}
					}
				}
			}
			return drawingDatabase;
		}

		#endregion

		/// <summary>
		/// Attached to the document server in DownloadNpoCaches; its progress notifications have no
		/// effect.
		/// </summary>
		private static void DsOnDocProgressEventHandler(
			object sender, NotifyDocumentActivityProgressEventArgs args)
		{
		}

		/// <summary>
		/// For collaboration projects with a document service, collects NPO task files from every
		/// project part and returns the files that were not downloaded. Returns null for other
		/// projects. The catch walks down the chain of inner exceptions and logs each one.
		/// </summary>
		private static List<PnPProjectFile> DownloadNpoCaches(PlantProject plantProject)
		{
			List<PnPProjectFile> downloadResult = null;

			try
			{
				DocumentServer docSvr = plantProject.DocumentService;
				if (docSvr != null && FenroNor.PlantToolsCommon.Utils.IsCollaborationProject(plantProject.ProjectFolderPath))
				{
					docSvr.DocProgressEventHandler += DsOnDocProgressEventHandler;

					foreach (Project project in plantProject.ProjectParts)
					{
						if (downloadResult == null)
						{
							downloadResult = new List<PnPProjectFile>();
						}
						downloadResult.AddRange(DownloadNpoCaches(project, docSvr));
					}
				}

				return downloadResult;
			}
			catch (Exception ex)
			{
				while (ex.InnerException != null)
				{
					ex = ex.InnerException;
					Log.Error(ex.Message, ex);
				}
				return downloadResult;
			}
		}

		/// <summary>
		/// Only a part named Misc is searched; other parts return an empty list. For each file
		/// whose name contains ".xml" and whose name without extension matches
		/// NPODrawing.GetDwgIdFromFileName, the head revision is downloaded when
		/// AvailableForDownload is true. Otherwise the file is added to the returned list.
		/// </summary>
		private static List<PnPProjectFile> DownloadNpoCaches(Project project, DocumentServer documentServer)
		{
			List<PnPProjectFile> downloadResult = null;

			if (project.PartName != "Misc")
			{
				return new List<PnPProjectFile>();
			}

			downloadResult = new List<PnPProjectFile>();
			// CollectAllItems gathers the part's items, and they are copied into a list before
			// iteration.
			IEnumerable<PnPProjectItem> projectItems = project.ProjectItems.CollectAllItems().ToList();
			foreach (PnPProjectItem item in projectItems)
			{
				PnPProjectFile file = item as PnPProjectFile;

				// Contains, not EndsWith, is used, so any name with ".xml" anywhere in it passes
				// this first filter.
				if (file != null && file.Name.Contains(".xml"))
				{
					if (NPODrawing.GetDwgIdFromFileName.IsMatch(
						    Path.GetFileNameWithoutExtension(file.Name)))
					{
						if (!CollaborationUtils.AvailableForDownload(file))
						{
							downloadResult.Add(file);
						}
						else
						{
							documentServer.DownloadHeadRevision(file.OwnerProject, new StringCollection { file.Guid }, true,
								null, out PnPSyncConflicts conflicts);
						}
					}
				}
			}

			return downloadResult;
		}

		#region Public Static Properties

		/// <summary>
		/// True while ExecutePendingTasksOnProjectOpen opens drawings, and reset in its finally.
		/// </summary>
		public static bool IsNpoUpdateOnProjectLoadInProgress { get; set; } = false;

		/// <summary>
		/// True only around the map entry and the QSAVE queuing in OnDocumentCreate.
		/// </summary>
		public static bool IsNpoUpdateOnDrawingOpenInProgress { get; set; } = false;

		#endregion

		#region Private Fields

		/// <summary>
		/// Maps the data links drawing id to the drawing guid for drawings whose tasks changed them
		/// and whose save handling is pending. Null until the first such drawing and cleared on
		/// project open and close. Each entry is removed once its Save or Close event has been
		/// handled.
		/// </summary>
		private static Dictionary<int, string> _drawingWithUpdatedNpoRowIds = null;
		/// <summary>
		/// Maps a retry relationship task's id to the id of the Add task that produced it.
		/// Recreated at the start of each drawing run.
		/// </summary>
		private static Dictionary<Guid, Guid> _addTaskIdFromTempRelationshipId = new Dictionary<Guid, Guid>();
        /// <summary>
        /// Id remapping table passed to NPOUtils.UpdatedOwnedIds after each successful add.
        /// Recreated for each drawing run.
        /// </summary>
        private static Dictionary<string, PlantObjectId> _changedPlantObjectIds = new Dictionary<string, PlantObjectId>();
	    /// <summary>
	    /// Guids of drawings opened through the DocumentManager fallback in OpenDrawingWithDwgId.
	    /// </summary>
	    private static List<string> _documentsOpenedByProjectUpdate = new List<string>();

		#endregion
        #endregion
    }
}
