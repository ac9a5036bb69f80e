/*
 * Handles the main window's save-and-close path and the project-level wiring around it. On
 * closing, the form cancels the first close request and awaits HandleClose, which saves and checks
 * in cloud files, closes the data cache and releases its lock, stores layout, registry and
 * recent-project settings, and then closes the form again. Manager events connect and disconnect
 * the project's event handlers as projects open and close, and start background tag checks on the
 * UI thread. The remaining helpers rebuild a tree-node path, refresh the dock-panel palettes,
 * report progress and write a temporary command-line file.
 */
#region Using Directives

using FenroNor.AcPlant;
using FenroNor.AcPlant.ChangeLog;
using FenroNor.AcPlant.Project;
using FenroNor.ElriTor;
using FenroNor.DataCacheLibrary;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using DevExpress.XtraSplashScreen;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using log4net;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;

#endregion Using Directives

namespace FenroNor.PlantDataManager
{
    internal partial class MainForm : XtraFormWithHelpButton, IPalettesControler
    {
        #region Methods

        /// <summary>
        /// Settles the current user's data cache file on the cloud server. It does nothing unless
        /// canCheckIn is true, app is set and the file exists. waitForm must be non-null once the
        /// file is found. Exceptions are logged and rethrown, so the caller decides whether saving
        /// fails.
        /// </summary>
        private async Task SaveCurrentProjectChanges_UserDataCache(Process app, SplashScreenManager waitForm, bool hasUserChangesSinceLastSave, bool keepCheckedOut, bool canCheckIn)
        {
            try
            {
                if (canCheckIn && app != null)
                {
                    // The cache file path is derived from the project file path, so the same
                    // project always maps to the same per-user file.
                    string userCacheFile = GetCurrentUserCacheFilePath(CurrentProject.ProjectFilePath);

                    if (File.Exists(userCacheFile))
                    {
                        waitForm.SetWaitFormDescription(PlantToolsResources.PlantCloud_Checking_In_PDMDataCache);

                        // There are four outcomes. If there were changes and the project now has
                        // no current-user changes, the file is removed from the server. If there
                        // were changes and some remain, it is checked in. If there were no
                        // changes, it is undone only when it is not kept checked out. Otherwise it
                        // is left alone.
                        if (hasUserChangesSinceLastSave)
                        {
                            if (!CurrentProject.HasCurrentUserChanges())
                            {
                                //Since already checked in and no more changes after, remove it from server
                                await CloudCliConsole.RemoveFileFromServer(app.Id, CurrentProject.ProjectFilePath, userCacheFile);

                                Log.Info($"File <{userCacheFile}> Removed from server");
                            }
                            else
                            {
                                // keepCheckedOut is passed through, so the file can be checked in
                                // and still stay checked out for further editing.
                                await CloudCliConsole.AddOrCheckInFiles(
                                    pid: app.Id,
                                    activePartFilePath: CurrentProject.ProjectFilePath,
                                    paths: new string[] { userCacheFile },
                                    keepCheckedOut: keepCheckedOut,
                                    isDirectory: false
                                );

                                Log.Info($"File <{userCacheFile}> Checked in");
                            }
                        }
                        else
                        {
                            // When nothing changed and the file is being kept checked out, the
                            // checkout is left in place and no server call is made.
                            if (!keepCheckedOut)
                            {
                                // Undo check out the file
                                await CloudCliConsole.UndoCheckOutFile(
                                    pid: app.Id,
                                    activePartFilePath: CurrentProject.ProjectFilePath,
                                    filePathOrGuid: userCacheFile,
                                    isDirectory: false
                                );

                                Log.Info($"File <{userCacheFile}> Undo Checked out");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The log records the failure here and the rethrow passes it on, so a failed cloud
                // call is never silently taken as a successful save.
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Walks every file that CollaborationUtils reports as checked out and either checks it in
        /// or undoes its checkout. It acts only when a process is given and the project is a
        /// collaboration project. Failures are logged and rethrown in the same way as in the
        /// user-cache variant.
        /// </summary>
        private async Task SaveCurrentProjectChanges_CheckInOther(Process app, SplashScreenManager waitForm, bool keepCheckedOut)
        {
            try
            {
                // Keep track of the files that have been checked out
                if (app != null)
                {
                    ICollaborationUtils cUtils = SettingsManager.Instance.CollaborationUtils;
                    if (cUtils != null && cUtils.IsCollaborationProject())
                    {
                        // A null CheckedOutFiles collection counts as zero, so nothing is shown or
                        // done.
                        if ((cUtils.CheckedOutFiles?.Count ?? 0) > 0)
                        {
                            waitForm.SetWaitFormDescription(PlantToolsResources.PlantCloud_Msg_CheckingIn);

                            // Iterate the list
                            List<string> chkFiles = [..cUtils.CheckedOutFiles]; 
                            // The loop runs over a copied list, so changes to CheckedOutFiles
                            // during the awaited cloud calls do not disturb the enumeration.
                            foreach (string filePathOrGuid in chkFiles)
                            {
                                // Files marked for undo are never checked in. Their checkout is
                                // undone only when keepCheckedOut is false, and otherwise they
                                // stay checked out unchanged.
                                if (cUtils.IsMarkForUndoCheckOut(filePathOrGuid))
                                {
                                    if (!keepCheckedOut)
                                    {
                                        await CloudCliConsole.UndoCheckOutFile(app.Id, CurrentProject.ProjectFilePath, filePathOrGuid, true);
                                        Log.Info($"Undo check out file <{filePathOrGuid}>");
                                    }
                                }
                                else
                                {
                                    // Check in file
                                    await CloudCliConsole.CheckInFile(app.Id, CurrentProject.ProjectFilePath, filePathOrGuid, keepCheckedOut: keepCheckedOut, false);
                                    Log.Info($"File <{filePathOrGuid}> Checked in");
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Subscribes the form to the current project's view, data and active-part events. It pairs
        /// with DisconnectCurrentProjectEvents and is called when the manager reports a new current
        /// project. With no project it does nothing.
        /// </summary>
        private void ConnectCurrentProjectEvents()
        {
            if (CurrentProject == null)
                return;

            CurrentProject.CurrentDataViewChanged += OnProject_CurrentDataViewChanged;
            CurrentProject.DataChangesEvent += OnProject_DataChangesEvent;
            CurrentProject.ActivePartChanged += OnProject_ActivePartChanged;
        }

        /// <summary>
        /// Removes the same three handlers that ConnectCurrentProjectEvents added. It runs while a
        /// project is closing, so the outgoing project no longer calls into this form.
        /// </summary>
        private void DisconnectCurrentProjectEvents()
        {
            if (CurrentProject != null)
            {
                CurrentProject.CurrentDataViewChanged -= OnProject_CurrentDataViewChanged;
                CurrentProject.DataChangesEvent -= OnProject_DataChangesEvent;
                CurrentProject.ActivePartChanged -= OnProject_ActivePartChanged;
            }
        }

        /// <summary>
        /// When the active part has no ACP database, asks the user whether to create one and
        /// creates it on a Yes answer. The message texts are chosen by part type: P&amp;ID parts
        /// get the PID strings and every other type gets the P3D strings.
        /// </summary>
        private void CheckCreateACPDatabaseForNPO()
        {
            if (CurrentACPDatabase == null)
            {
                string questionText = ActivePart.PartType == ProjectPartType.PnId
                    ? PlantToolsResources.Msg_PID_ACPDatabaseCreation
                    : PlantToolsResources.Msg_P3D_ACPDatabaseCreation;

                string mainInstruction = PlantToolsResources.Msg_PID_P3D_ACPDatabaseCreation_MainInstruction;

                // Any answer other than Yes leaves the database missing and returns without a
                // dialog or log entry.
                if (GenericDialog.ShowYNQuestion(164, this, mainInstruction, questionText) != DialogResult.Yes)
                    return;

                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    // A creation failure is shown to the user and logged but not rethrown, so
                    // callers continue with CurrentACPDatabase possibly still null.
                    ActivePart.CreateACPDatabase();
                }
                catch (Exception ex)
                {
                    string errorText = ActivePart.PartType == ProjectPartType.PnId
                        ? PlantToolsResources.Msg_PID_FailedToCreateACPDatabase
                        : PlantToolsResources.Msg_P3D_FailedToCreateACPDatabase;

                    GenericDialog.ShowError(165, this, PlantToolsResources.ErrorText, errorText, ex);

                    Log.Error(ex.Message, ex);
                }
                finally
                {
                    // The wait cursor is reset in the finally block, so it is restored whether
                    // creation succeeds or throws.
                    Cursor.Current = Cursors.Default;
                }
            }           
        }

        /// <summary>
        /// Works the same way as CheckCreateACPDatabaseForNPO, but uses the relationship-type
        /// message texts and its own dialog ids.
        /// </summary>
        private void CheckCreateACPDatabaseForRelationshipTypes()
        {
            if (CurrentACPDatabase == null)
            {
                string questionText = ActivePart.PartType == ProjectPartType.PnId
                    ? PlantToolsResources.Msg_PID_ACPDatabaseCreation_RelTypes
                    : PlantToolsResources.Msg_P3D_ACPDatabaseCreation_RelTypes;

                string mainInstruction = PlantToolsResources.Msg_PID_P3D_ACPDatabaseCreation_RelTypes_MainInstruction;

                if (GenericDialog.ShowYNQuestion(166, this, mainInstruction, questionText) != DialogResult.Yes)
                    return;

                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    ActivePart.CreateACPDatabase();
                }
                catch (Exception ex)
                {
                    string errorText = ActivePart.PartType == ProjectPartType.PnId
                        ? PlantToolsResources.Msg_PID_FailedToCreateACPDatabase
                        : PlantToolsResources.Msg_P3D_FailedToCreateACPDatabase;

                    GenericDialog.ShowError(167, this, PlantToolsResources.ErrorText, errorText, ex);

                    Log.Error(ex.Message, ex);
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Follows a path of view names from the tree root down and returns the node at the last
        /// name. It returns null for a null or empty path, or if any level has no match.
        /// </summary>
        private TreeListNode FindTreeNode(StringCollection nodePath)
        {
            if (nodePath == null || nodePath.Count == 0)
                return null;

            TreeListNode parentNode = null;
            if (nodePath.Count > 0)
            {
                TreeListNodes nodes = _viewTreeView.Nodes;
                TreeListNode treeNode = null;

                for (int i = 0; i < nodePath.Count; i++)
                {
                    string nodeName = nodePath[i];

                    bool found = false;
                    // Only the first child whose view name matches is taken. It is explored before
                    // descending, so its children are loaded before the next name is looked up.
                    foreach (TreeListNode n in nodes)
                    {
                        if (((TreeNodeTag)n.Tag).NodeView.Name == nodeName)
                        {
                            ViewHandler.ExploreNode(n);
                            nodes = n.Nodes;
                            treeNode = n;
                            found = true;
                            break;
                        }
                    }
                    // For the path A/B, if A is found but B is not, the loop stops and returns
                    // null. Node A has still been explored.
                    if (!found)
                    {
                        break;
                    }
                    else if (i == nodePath.Count - 1)
                    {
                        parentNode = treeNode;
                    }
                }
            }

            return parentNode;
        }

        /// <summary>
        /// Method returns a StringCollection containing the selected node path. Each node name in the path is added to the collection 
        /// in ordered list where index 0 is the root node and the last index is at the current mouse click position.
        /// </summary>
        /// <returns>StringCollection</returns>
        private StringCollection GetSelectedNodePath()
        {
            // The result is empty when nothing is selected, and it is never null. Only the first
            // selected node is used when several are selected.
            StringCollection nodePath = new StringCollection();

            TreeListNode currentNode = _viewTreeView.Selection.FirstOrDefault();
            while (currentNode != null)
            {
                TreeNodeTag nodeTag = (TreeNodeTag)currentNode.Tag;
                // Inserting at index 0 while walking up to the root yields root-first order. For
                // example, leaf C under B under A gives A, B, C.
                nodePath.Insert(0, nodeTag.NodeView.Name);

                currentNode = currentNode.ParentNode;
            }

            return nodePath;
        }

        /// <summary>
        /// Refreshes the properties palette only while its dock panel is shown. With no project
        /// open it passes null, so the palette has no selection to show. The last argument allows
        /// editing unless the cache was loaded read-only.
        /// </summary>
        private void UpdatePropertiesPalette()
        {
            if (Manager.Instance.CurrentProject == null)
            {
                if (_propertiesDockPanel?.ControlContainer != null && _propertiesDockPanel.ControlContainer.Visible && _propertiesDockPanel.Visibility != DockVisibility.Hidden)
                {
                    Manager.Instance.PropertiesPaletteManager.UpdatePalette(_propertiesDockPanel, null, !_isCurrentCacheLoadedReadOnly);
                }
            }
            else
            {
                if (_propertiesDockPanel != null && _propertiesDockPanel.ControlContainer.Visible && _propertiesDockPanel.Visibility != DockVisibility.Hidden)
                {
                    // The palette shows the objects currently selected in the data views.
                    List<PlantObjectId> selectedObjectIds = _dataViewsContainer.GetSelectedObjectIds();
                    Manager.Instance.PropertiesPaletteManager.UpdatePalette(_propertiesDockPanel, selectedObjectIds, !_isCurrentCacheLoadedReadOnly);
                }
            }
        }

        /// <summary>
        /// Updates the palette.
        /// </summary>
        private void UpdateRelationshipsPalette()
        {
            // Like the properties palette, it refreshes only while the dock panel is present,
            // visible and not hidden. It is given the active part, the current database and the
            // selected object ids.
            if (_relationshipsDockPanel?.ControlContainer != null && _relationshipsDockPanel.ControlContainer.Visible && _relationshipsDockPanel.Visibility != DockVisibility.Hidden)
            {
                List<PlantObjectId> selectedObjectIds = _dataViewsContainer.GetSelectedObjectIds();
                Manager.Instance.RelationshipsPaletteManager.UpdatePalette(_relationshipsDockPanel, ActivePart, CurrentDatabase, selectedObjectIds);
            }
        }

        /// <summary>
        /// Searches the dock manager's panels in order by ID and returns the first match, or null
        /// if no panel has that ID.
        /// </summary>
        private DockPanel GetDockPanel(Guid panelId)
        {
            foreach (DockPanel dockPanel in _dockManager.Panels)
            {
                if (dockPanel.ID == panelId)
                    return dockPanel;
            }

            return null;
        }

        /// <summary>
        /// Drives a single modeless progress window. The first report that is not complete creates
        /// it and applies the form's skin. Later reports update its status, and a complete report
        /// sets the final status and drops the reference.
        /// </summary>
        private void ReportProgress(string statusDescription, bool isComplete)
        {
            if (!isComplete && _progressForm == null)
            {
                _progressForm = new OperationProgressForm();
                _progressForm.LookAndFeel.SetSkinStyle(LookAndFeel.SkinName);
            }

            if (_progressForm != null)
            {
                _progressForm.SetStatus(statusDescription, isComplete);
            }

            if (isComplete)
            {
                // After completion the next report that is not complete creates a new progress
                // form rather than reusing this one.
                if (_progressForm != null)
                    _progressForm = null;   //not disposing, it will be disposed by the main window when closing.
            }
            else
            {
                // The form is shown, owned by this window, only when it is not already visible.
                // Refresh paints it at once, before any later work on the UI thread.
                if (_progressForm != null && !_progressForm.Visible)
                {
                    _progressForm.Show(this);
                    _progressForm.Refresh();
                }
            }
        }

        /// <summary>
        /// Reloads the current project's data while keeping the tree selection. The selected node
        /// path is passed to the view handler as the preferred startup path for the duration of
        /// RefreshData.
        /// </summary>
        private void HandleRefresh()
        {
            if (CurrentProject != null)
            {
                ViewHandler viewHandler = CurrentView as ViewHandler;
                if (viewHandler != null)
                {
                    StringCollection selectedNodePath = GetSelectedNodePath();
                    if (selectedNodePath != null)
                    {
                        viewHandler.SetPreferredStartupNodePath(selectedNodePath);
                    }
                }

                CurrentProject.RefreshData();

                // The preferred path is cleared after the refresh, so it applies only to this
                // reload. When CurrentView is not a ViewHandler, nothing is set or cleared.
                viewHandler?.SetPreferredStartupNodePath(null);
            }
        }

        /// <summary>
        /// Creates the temp command line args file.
        /// </summary>
        private void CreateTempCommandLineArgsFile()
        {
            // Writes the project path, part type, selected drawings and current view type as
            // switch and value lines to TempCommandLineArgsFile. With no project, nothing is
            // written.
            if (CurrentProject == null)
                return;

            List<string> lines = new List<string>();

            // Add File
            if (!string.IsNullOrEmpty(CurrentProject.ProjectFilePath))
            {
                lines.Add("/PROJECT");
                // Joining a single element with commas produces the project path itself,
                // unchanged.
                lines.Add(String.Join(",", [CurrentProject.ProjectFilePath]));
            }

            // Add Part Type
            if (CurrentProject.ActivePartType == ProjectPartType.PnId)
            {
                lines.Add("/PID");
            }
            else if (CurrentProject.ActivePartType == ProjectPartType.Piping)
            {
                lines.Add("/P3D");
            }

            // Add Data if any 
            if (CurrentProject.ActivePart != null)
            {
                // Add Drawings if any
                if (CurrentProject.ActivePart.SelectedDrawings != null && CurrentProject.ActivePart.SelectedDrawings.Count > 0)
                {
                    lines.Add("/DWG");

                    List<string> fileList = new List<string>();
                    foreach (DrawingFileProjectItem df in CurrentProject.ActivePart.SelectedDrawings)
                    {
                        fileList.Add(df.ResolvedFileName);
                    }

                    // Drawing paths go on one line, comma-separated, after the /DWG switch. For
                    // two drawings the line is the first path, a comma, then the second path.
                    lines.Add(String.Join(",", fileList));
                }

                // Add Current View if any
                var currentView = CurrentProject.ActivePart.CurrentDataView;
                if (currentView != null)
                {
                    lines.Add("/VIEW");
                    lines.Add(currentView.ViewType.ToString());
                }
            }

            // Is there any data?
            if (lines.Count > 1)
            {
                File.WriteAllLines(TempCommandLineArgsFile, lines);
            }
        }

        /// <summary>
        /// Shows a Yes/No question with a warning icon, telling the user that a property value
        /// exceeds the length limit, with expandable details. It is static and needs no form state.
        /// </summary>
        private static void ShowPropertyValueExceedsLengthLimitDialog()
        {
            #region DataCache_RC_H4_tf3: Translation

            string mainInstruction = PlantToolsResources.PDM_PropertyValueExceedsLengthLimitDialog_MainInstruction;
            string questionText = PlantToolsResources.PDM_PropertyValueExceedsLengthLimitDialog_Content;
            // Joining a one-item list returns that single string, so content equals questionText
            // and expandInfo equals the expand-info text.
            string content = string.Join(Environment.NewLine, new List<string>() { questionText });

            // Build the buttons set {yes, no}
            var buttons = GenericDialogButtons.YesNo;

            // Build the choice image
            var showImg = GenericDialogIcons.Question;

            // Build the expand information with details: Each string is a line
            questionText = PlantToolsResources.PDM_PropertyValueExceedsLengthLimitDialog_ExpandInfo;
            string expandInfo = string.Join(Environment.NewLine, new List<string>() { questionText });

            #endregion

            GenericDialog.ShowGenericDialog(
               1163,
               -1,
               null,
               PlantToolsResources.ApplicationPDM_Name,
               mainInstruction,
               content,
               buttons,
               showImg,
               expandInfo,
               null,
               GenericDialogIcons.Warning);
        }

        /// <summary>
        /// Opens the project's change log with the project folder and credentials, then initializes
        /// its database. The handler is attached before InitializeDb, so index creation during
        /// initialization shows the progress window.
        /// </summary>
        private void CreateIndexes()
        {
           var proj = Manager.Instance.CurrentProject;

           ChangeLog changeLog = new ChangeLog(proj.ProjectFolder, proj.User, proj.Password);
           changeLog.CreatingIndex += OnChangeLog_CreatingIndex;
           changeLog.InitializeDb();
        }

        /// <summary>
        /// Closing the window runs <see cref="HandleClose"/> first (saving, releasing the cache):
        /// the close is held back until it succeeds, and then the form closes. A forced close
        /// (the data cache could not be used) closes at once.
        /// </summary>
        private async void OnMainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // _mainFormClosed is set before the second Close call, so that call passes straight
            // through instead of running HandleClose again.
            if (_mainFormClosed || _forceClosePDM)
                return;

            // An async void handler returns to WinForms at its first await, so the close must be
            // cancelled before awaiting. Close is then called again only after a successful
            // HandleClose.
            e.Cancel = true;
            _mainFormClosed = await HandleClose();
            if (_mainFormClosed)
                Close();
        }

        /// <summary>
        /// Runs the full shutdown in order: save and check in, close the data cache, release its
        /// lock, end cloud and active-project registration, clear the current project, and persist
        /// form, MRU and dock settings. It returns false, leaving the window open, if the save
        /// declines or any step throws.
        /// </summary>
        private async Task<bool> HandleClose()
        {
            if (_mainFormClosed)
                return true;

            try
            {
                // performCheckIn is passed as true so that checked-out cloud files are handled
                // before the data cache is closed.
                if (!await SaveCurrentProjectChanges(
                        askConfirmation: true, 
                        keepCheckedOut: false, 
                        performCheckIn: true) )
                {
                    return false;
                }

                if (CurrentProject != null)
                {
                    CurrentProject.CloseDataCache();

                    // The data cache is closed before its lock is released. The lock file path is
                    // built from the data cache directory next to the project file and a per-user
                    // PDMDataCache file name.
                    DataCacheLock.ReleaseLock(DataCacheLock.GetLockFilePath(Path.Combine(MultipleDataCacheHandler.GetDataCacheDirectory(Path.GetDirectoryName(CurrentProject.ProjectFilePath)), "PDMDataCache_" + LockingInfo.Current.User + ".dcf")));
                }

                _dataViewsContainer.SaveDataGridViewColumnsSettings();

                if (CurrentProject != null)
                {
                    if (!string.IsNullOrEmpty(CurrentProject.ProjectFilePath))
                    {
                        Process currentProcess = Process.GetCurrentProcess();
                        if (FenroNor.PlantToolsCommon.Utils.IsCollaborationProject(CurrentProject.ProjectFolder))
                        {
                            // The cloud console session tied to this process id is closed only for
                            // collaboration projects. The project is then removed from the
                            // active-project list under this process's name and id.
                            CloudCliConsole.Close(currentProcess.Id);
                        }
                        ActiveProjects.Remove(currentProcess.ProcessName, currentProcess.Id, CurrentProject.ProjectFilePath);
                    }
                }

                // Settings are saved only after the current project is cleared, and all of it
                // happens only when the save succeeded.
                Manager.Instance.SetCurrentProject(null);

                RegistrySettings.SaveFormSettings(PlantToolsResources.ApplicationPDM_Name, MainFormRegAlias, this, @"Software\FenroNor\PlantTools\");

                SaveActualMRU();

                _dockManager.SaveLayoutToRegistry(DockManagerState);

                return true;
            }
            catch (Exception ex)
            {
                // Errors are shown and logged here rather than propagated, so the FormClosing
                // handler simply sees false and keeps the form open.
                GenericDialog.ShowError(173, this, PlantToolsResources.ErrorText, ex.Message, ex);

                Log.Error(ex.Message, ex);
            }

            return false;
        }

        /// <summary>
        /// Saves the recent-project list. If the cached list is null or empty, it is first rebuilt
        /// from the project combo box entries, from _comboBoxSeparatorItemBase up to, but not
        /// including, _comboBoxSeparatorItemMax or the item count, whichever is smaller.
        /// </summary>
        private void SaveActualMRU()
        {
            if (_projectMruList == null || _projectMruList.Count == 0)
            {
                _projectMruList = [];

                for (int i = _comboBoxSeparatorItemBase; (i < _prjComboBoxEdit.Properties.Items.Count) && (i < _comboBoxSeparatorItemMax); i++)
                {
                    string projectFile = _prjComboBoxEdit.Properties.Items[i].Description;
                    if (!string.IsNullOrEmpty(projectFile))
                    {
                        // Verify the current version of AutoCAD is supported by the top selected ACPlant Project
                        if (i == _comboBoxSeparatorItemBase)
                        {
                            try
                            {
                                PlantProject_.GetProjectVersionInfo(projectFile, out string version, out string typeOfInstallation);
                                if (!AutoCADVersionHelper.IsProjectVersionSupported(Manager.Instance.CurrentAutoCadVersion, version))
                                    continue;
                            }
                            catch (Exception) { }
                        }

                        _projectMruList.Add(projectFile);
                    }
                }
            }

            Manager.Instance.SaveMRUProjects(_projectMruList);
        }

        /// <summary>
        /// Shows the creating-index progress message, using an empty string if the resource is
        /// null. The handler then removes itself, so each change log reports this only once.
        /// </summary>
        private void OnChangeLog_CreatingIndex(object sender, string e)
        {
            ChangeLog changeLog = (ChangeLog)sender;

            ReportProgress(PlantToolsResources.ChangeLog_WaitForm_CreatingIndex_Title ?? "", false);

            //remove the event handler
            changeLog.CreatingIndex -= OnChangeLog_CreatingIndex;
        }
        /// <summary>
        /// Repaints the data views and both tree views, so they redraw with the new highlight
        /// color.
        /// </summary>
        private void OnManager_HighlightColorChanged(object sender, EventArgs e)
        {
            _dataViewsContainer.Invalidate();
            _drawingsTreeView.Invalidate();
            _viewTreeView.Invalidate();
        }

        /// <summary>
        /// Reapplies the data view editor for the first selected view-tree node, so a changed
        /// selection-list setting takes effect. With no selection it does nothing.
        /// </summary>
        private void OnManager_SelectionListBehaviourChanged(object sender, EventArgs e)
        {
            if (_viewTreeView.Selection.FirstOrDefault() != null)
                UpdateCurrentDataViewEditor(_viewTreeView.Selection.FirstOrDefault());
        }

        /// <summary>
        /// Notifies the settings manager and detaches from the outgoing project before it goes
        /// away. A failure to invalidate the tags cache is only logged as a warning, so closing
        /// continues.
        /// </summary>
        private void OnManager_CurrentProjectClosing(object sender, EventArgs e)
        {
            SettingsManager.Instance.CurrentProjectClosing();
            DisconnectCurrentProjectEvents();
            try
            {
                FenroNor.PlantCommonUI.AssignTag.ExistingTagsCache.Invalidate();
            }
            catch (Exception ex)
            {
                Log.Warn($"OnManager_CurrentProjectClosing ExistingTagsCache: {ex.Message}");
            }
        }

        /// <summary>
        /// Attaches to the new project and updates the UI, then clears the tag-conflicts palette,
        /// runs the assign-tag sweeper and starts a background check. Each step has its own try
        /// block, so one failure only logs a warning and does not stop the rest.
        /// </summary>
        private void OnManager_CurrentProjectChanged(object sender, EventArgs e)
        {
            ConnectCurrentProjectEvents();
            UpdateCurrentProject(false);

            try
            {
                if (_tagConflictsDockPanel != null)
                {
                    Manager.Instance.TagConflictsPaletteManager.UpdatePalette(
                        _tagConflictsDockPanel,
                        new List<FenroNor.ElriTor.Tag.TagConflictInfo>(),
                        new PdmTagConflictsTheme());
                }
            }
            catch (Exception ex)
            {
                Log.Warn($"OnManager_CurrentProjectChanged clear: {ex.Message}");
            }

            try
            {
                if (Manager.Instance.CurrentProject != null)
                {
                    PDMAssignTagPropertiesSweeper.Run();
                }
            }
            catch (Exception ex)
            {
                Log.Warn($"OnManager_CurrentProjectChanged sweeper: {ex.Message}");
            }

            try
            {
                // If the settings or the option are missing, the value falls back to true, so the
                // conflict scan runs by default.
                bool doScan = SettingsManager.Instance.PDMSettingsEXE
                                  ?.ExecuteTagConflictCheckOnProjectLoad ?? true;
                if (doScan && Manager.Instance.CurrentProject != null)
                {
                    // BeginInvoke queues the work on the UI message loop, so it starts after this
                    // handler and the project switch have returned. When scanning is turned off,
                    // only the uniqueness warm-up is queued.
                    BeginInvoke((Action)(() =>
                    {
                        BeginBackgroundTagConflictScan(resolveOnComplete: true);
                    }));
                }
                else if (Manager.Instance.CurrentProject != null)
                {
                    BeginInvoke((Action)(() =>
                    {
                        BeginBackgroundUniquenessWarmup();
                    }));
                }
            }
            catch (Exception ex)
            {
                Log.Warn($"OnManager_CurrentProjectChanged scan kickoff: {ex.Message}");
            }
        }

        /// <summary>
        /// Reapplies localized texts to the form, the status bar and an open find window, then
        /// repaints. A disposed or missing find window is skipped.
        /// </summary>
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
            UpdateStatusBar();

            if (_findForm != null && !_findForm.IsDisposed)
            {
                _findForm.Localize();
            }

            // Update UI
            Refresh();
        }
        #endregion Methods
    }
}
