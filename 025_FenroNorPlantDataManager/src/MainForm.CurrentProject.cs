/*
 * Keeps the main form in step with the open project. It rebuilds the drawings tree for the active
 * part and hides or shows drawing nodes by the show-all setting and each drawing's change status.
 * It enables ribbon buttons for the current view and refreshes the project labels, combo boxes and
 * data-view tree. It opens drawings, downloading cloud files first when they are missing locally,
 * and saves changes through a chain of steps: the task dialog, then data cache, ACP, links, user
 * data cache and check-in. Across calls, _isSaving guards re-entry, and _hasPendingCheckIn with
 * _pendingChangedNpoXmls and _pendingEmptyNpoXmls carries NPO identifiers from auto-saves (no
 * check-in) to the next check-in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using log4net;
using FenroNor.ElriTor;
using FenroNor.ElriTor.Enums;
using FenroNor.DataCacheLibrary;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantReporter;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using FenroNor.PlantToolsCommon.Extensions;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraLayout;
using DevExpress.XtraSplashScreen;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using static FenroNor.PlantToolsCommon.SkipReminderFlagDefinition;

namespace FenroNor.PlantDataManager
{
    internal partial class MainForm : XtraFormWithHelpButton, IPalettesControler
    {
        /// <summary>
        /// Clears the drawings tree and adds one parentless dummy root. Every top-level drawing and
        /// folder of the active part is appended under that root, and folders are filled
        /// recursively. The part's data is then refreshed and the tree expanded. BeginUpdate here
        /// is paired with EndUpdate in the finally block, so the early returns for a missing part
        /// or an empty list still leave a cleared, redrawn tree.
        /// </summary>
        private void UpdateAvailableDrawings()
        {
            try
            {
                this._drawingsTreeView.BeginUpdate();
                this._drawingsTreeView.Nodes.Clear();

                // With no active part the tree stays empty, and the finally block still runs the
                // visibility pass, which then has no nodes to touch.
                if (ActivePart == null)
                {
                    return;
                }

                DrawingsAndFoldersProjectItem? drawingsAndFolders = ActivePart.GetDrawingsAndFolders();
                if (drawingsAndFolders == null || drawingsAndFolders.ChildItems.Count == 0)
                {
                    return;
                }

                //dummy node
                TreeListNode? dummyDwgNode = this._drawingsTreeView.AppendNode(null, null);

                // going trough all items, files and folders
                foreach (ProjectItem item in drawingsAndFolders.ChildItems)
                {
                    // A drawing node stores its item in Tag, which SetDrawingNodesVisibility reads
                    // later to look up the change status. Image index 0 marks drawings and 1 marks
                    // folders.
                    if (item is DrawingFileProjectItem dwgFile)
                    {
                        // is a file
                        string dwgFileDisplayName = CurrentProject.GetDrawingDisplayName(dwgFile);
                        TreeListNode? node = this._drawingsTreeView.AppendNode(null, dummyDwgNode);
                        node.Tag = dwgFile;
                        node[0] = dwgFileDisplayName;
                        node.ImageIndex = node.SelectImageIndex = 0;

                        // The project parts (P&ID, piping) have no part of their own for the
                        // not placed objects: the drawing loads with the part left unset.
                        FenroNor.ElriTor.Enums.ProjectPart projPart = FenroNor.ElriTor.Enums.ProjectPart.Unknown;

                        // Each drawing in the list triggers one NPO load per rebuild of the tree,
                        // so rebuild cost grows with the number of top-level drawings.
                        CurrentProject.NPOxUtils.LoadNPODrawing(dwgFile.Id, projPart);
                    }
                    else if (item is FolderProjectItem)
                    {
                        // Folder
                        FolderProjectItem folder = (FolderProjectItem)item;
                        // Folders are filled depth-first by ExploreDwgTreeNode before the next
                        // sibling item is processed, so the tree order follows the project item
                        // order.
                        TreeListNode? node = this._drawingsTreeView.AppendNode(null, dummyDwgNode);
                        node.Tag = folder;
                        node[0] = folder.Name;
                        node.ImageIndex = node.SelectImageIndex = 1;

                        //recursively explore..
                        ExploreDwgTreeNode(node);
                    }
                }

                // Runs only after every NPO drawing above has been loaded. The false argument
                // keeps the refresh from raising the data-view-changed notification.
                ActivePart.RefreshData(raiseDataViewChanged: false);

                // Show all nodes by default
                this._drawingsTreeView.ExpandAll();
                return;
            }
            catch (Exception ex)
            {
                // The error is logged and rethrown, while the finally block still ends the update
                // so the tree is not left locked.
                Log.Error(ex);
                throw;
            }
            finally
            {
                this._drawingsTreeView.EndUpdate();
                // Whenever any item was added, Nodes[0] is the dummy root, so this scrolls to the
                // top of the tree.
                if (this._drawingsTreeView.Nodes.Count > 0)
                {
                    this._drawingsTreeView.MakeNodeVisible(this._drawingsTreeView.Nodes[0]);
                }
                // Visibility is applied on every exit path, including both early returns, because
                // node visibility depends on nodes that only exist after the build.
                this.SetDrawingNodesVisibility();
            }
        }

        /// <summary>
        /// Sets visibility for every node except the parentless root. With ShowAllObjects on, all
        /// nodes are visible. With it off, only drawings whose change status is not None are shown,
        /// together with their ancestor folders. Example: with ShowAllObjects off, changed drawing
        /// A and unchanged drawing B inside folder F give F and A visible and B hidden, and the
        /// root is never touched.
        /// </summary>
        private void SetDrawingNodesVisibility()
        {
            void SetNodesVisibilityRecursive(TreeListNodes nodes)
            {
                foreach (TreeListNode node in nodes)
                {
                    // Parentless nodes (the dummy root) are skipped, so the root always keeps its
                    // visibility.
                    if (node.ParentNode != null)
                    {
                        // A parent is reset before its children are visited. A folder hidden here
                        // can therefore be turned back on by a changed drawing found later in the
                        // recursion; visiting in the other order would hide it again.
                        node.Visible = Manager.Instance.Settings.ViewOptions.ShowAllObjects;

                        // Only drawing nodes are tested. Folder nodes become visible either
                        // through ShowAllObjects or through MakeParentNodesVisible.
                        if (node.Tag is DrawingFileProjectItem drawingItem)
                        {
                            string drawingId = drawingItem.Id;

                            //If "ShowAllObjects" has been set to true a drawing can be hidden without any change
                            if (
                                ActivePart.ChangesManager.GetDrawingChangeStatus(drawingId) != ChangeStatus.None
                                &&
                                !Manager.Instance.Settings.ViewOptions.ShowAllObjects)
                            {
                                // This is reached only when ShowAllObjects is false, because
                                // otherwise the node was already made visible above.
                                node.Visible = true;
                                MakeParentNodesVisible(node);
                            }
                        }
                    }

                    // The recursion also enters hidden folders, so a changed drawing nested
                    // several levels deep still surfaces.
                    SetNodesVisibilityRecursive(node.Nodes); //recursive call
                }
            }

            // Climbs from the node and makes each ancestor visible, stopping before the parentless
            // root. Example: for a drawing in F2 inside F1 under the root, F2 and then F1 are set
            // visible, and the loop ends when the next parent has no parent.
            void MakeParentNodesVisible(TreeListNode node)
            {
                while (true)
                {
                    TreeListNode? parent = node.ParentNode;
                    // Also ends the loop when the node itself has no parent, because the
                    // null-conditional gives null.
                    if (parent?.ParentNode == null)
                    {
                        return;
                    }
                    parent.Visible = true;
                    node = parent;
                }
            }

            // Starts at the top-level collection, which holds only the dummy root after
            // UpdateAvailableDrawings.
            SetNodesVisibilityRecursive(this._drawingsTreeView.Nodes);
        }

        // Ribbon Bar methods
        /// <summary>
        /// Decides which controls should be active based on the current view
        /// </summary>
        private void UpdateToolbarButtons(bool enable = true)
        {
            // Each button first gets a base state, mostly enable combined with having a current
            // view. Later blocks narrow this by view type and by the read-only cache flag. Those
            // blocks only assign false, except find and replace, which start off and are switched
            // on only for a ViewHandler that supports them.
            this.Localize();
            ViewHandlerBase? vh = CurrentView;
            // Because && short-circuits, CurrentProject is queried only when enable is true and a
            // view exists.
            this._saveToolStripBtn.Enabled = enable && vh != null && CurrentProject.HasUnsavedChanges;
            this._showAllBtn.Enabled = enable && vh != null;
            this._hideEmptyColumnsBtn.Enabled = enable && vh != null;
            this._hideRecordsWithoutChangeHistory.Enabled = enable && vh != null;
            // Remove-user-changes also needs the current user to have changes in the project,
            // checked only after the view test passes.
            this._removeUserChanges.Enabled = enable && vh != null && CurrentProject.HasCurrentUserChanges();
            this._refreshToolStripBtn.Enabled = enable && vh != null;
            // Find and replace start disabled for every view kind and are re-enabled below only
            // for ViewHandler instances.
            this._findToolStripBtn.Enabled = false;
            this._replaceToolStripBtn.Enabled = false;
            // Adding NGNPO and GNPO items depends on the IsAdding flags rather than on a current
            // view.
            this._addNGNPOToolStripBtn.Enabled = enable && IsAddingNGNPOEnabled;
            this._addGNPOToolStripBtn.Enabled = enable && IsAddingGNPOEnabled;
            // Relationship types apply only to the P&ID part, when it has a database loaded.
            this._relTypesToolStripButton.Enabled = enable && CurrentDatabase != null && ActivePart.PartType == ProjectPartType.PnId;
            this._exportToolStripBtn.Enabled = enable && vh != null;
            this._importToolStripBtn.Enabled = enable && vh != null;
            this._freezePanesToolStripDropDownBtn.Enabled = enable && vh != null;
            this._closeProjectToolStripBtn.Enabled = enable && vh != null;
            // Updating tags, links and calculations needs only an open project, not a current
            // view.
            this._updateTagsBtn.Enabled = enable && CurrentProject != null;
            this._updateLinksBtn.Enabled = enable && CurrentProject != null;
            this._updateCalculationsBtn.Enabled = enable && CurrentProject != null;

            if (vh is ViewHandler handler)
            {
                this._findToolStripBtn.Enabled = enable && handler.SupportsFindAndReplace;
                this._replaceToolStripBtn.Enabled = enable && handler.SupportsFindAndReplace;
            }

            // In the change log view, save, refresh, hide-empty-columns, freeze panes and close
            // keep their base state, and the editing, filtering and transfer buttons are switched
            // off.
            if (vh is ChangeLogViewHandler)
            {
                this._showAllBtn.Enabled = false;
                this._hideRecordsWithoutChangeHistory.Enabled = false;
                this._removeUserChanges.Enabled = false;
                this._addNGNPOToolStripBtn.Enabled = false;
                this._addGNPOToolStripBtn.Enabled = false;
                this._relTypesToolStripButton.Enabled = false;
                this._exportToolStripBtn.Enabled = false;
                this._importToolStripBtn.Enabled = false;
            }

            // The reporter view additionally turns off hide-empty-columns and freeze panes,
            // leaving save, refresh, close and the tag, link and calculation updates.
            if (vh is PlantReporterViewHandler)
            {
                this._showAllBtn.Enabled = false;
                this._hideRecordsWithoutChangeHistory.Enabled = false;
                this._hideEmptyColumnsBtn.Enabled = false;
                this._freezePanesToolStripDropDownBtn.Enabled = false;
                this._removeUserChanges.Enabled = false;
                this._addNGNPOToolStripBtn.Enabled = false;
                this._addGNPOToolStripBtn.Enabled = false;
                this._relTypesToolStripButton.Enabled = false;
                this._exportToolStripBtn.Enabled = false;
                this._importToolStripBtn.Enabled = false;
            }
            // Tabbed views never allow freeze panes, whatever the base state was.
            if (vh is TabbedViewHandler)
            {
                this._freezePanesToolStripDropDownBtn.Enabled = false;
            }
            // When the cache was loaded read-only (logged elsewhere as checked out by another
            // user), removing user changes and importing are off for every view.
            if (this._isCurrentCacheLoadedReadOnly)
            {
                this._removeUserChanges.Enabled = false;
                this._importToolStripBtn.Enabled = false;
            }
        }

        /// <summary>
        /// Reset the current project
        /// </summary>
        private void UpdateCurrentProject(bool isReset = false)
        {
            // With isReset false and a project open, fills the labels and makes sure the project
            // file has a combo item and an MRU entry. It then sets the BIM 360 and Vault flags
            // from the stored MRU type of the selected item. Otherwise it clears the labels and
            // both selections. Both branches update the active part, and the finally block
            // registers the reporting assembly even when an exception escapes.
            try
            {
                if (isReset == false && CurrentProject != null)
                {
                    this._projectNameLbl.Text = CurrentProject.ProjectName;
                    this._projectVersionLbl.Text = CurrentProject.Version;
                    this._projectDescriptionLbl.Text = CurrentProject.ProjectDescription;
                    this._morePropertiesBtn.Enabled = true;

                    var currentProjectFilePath = CurrentProject.ProjectFilePath;
                    ComboBoxProjectItem? projItemComboBoxEdit = null;
                    try
                    {
                        // Single throws InvalidOperationException when no item or more than one
                        // item has this path, and both cases fall back to creating a new combo
                        // item for the path.
                        projItemComboBoxEdit = this._prjComboBoxEdit.Properties.Items.Single(
                            o => ((ComboBoxProjectItem)o).Value.Equals(currentProjectFilePath)) as ComboBoxProjectItem;
                    }
                    catch (InvalidOperationException)
                    {
                        projItemComboBoxEdit = this.CreateComboBoxProjectItem(currentProjectFilePath);
                    }

                    // The type lookup below reads the combo's SelectedItem, so it depends on these
                    // two calls having left this project's item selected and its path keyed in
                    // _projectMruTypes.
                    this.AddProjectToMru(projItemComboBoxEdit.Value, false);
                    this.UpdateMRUProjects(projItemComboBoxEdit);
                    int projectType = _projectMruTypes[((ComboBoxProjectItem)this._prjComboBoxEdit.SelectedItem).Value];
                    // Each flag is true only when the stored type equals its index, so any other
                    // project type leaves both flags false.
                    _isBim360Project = (_prjBim360Idx == projectType);
                    _isVaultProject = (_prjVaultIdx == projectType);
                }
                else
                {
                    this._projectNameLbl.Text = string.Empty;
                    this._projectVersionLbl.Text = string.Empty;
                    this._projectDescriptionLbl.Text = string.Empty;
                    this._morePropertiesBtn.Enabled = false;
                    // An index of -1 clears the selection in both combo boxes, so no stale project
                    // or view stays selected after a reset.
                    this._viewsCmbBox.SelectedIndex = -1;
                    this._prjComboBoxEdit.SelectedIndex = -1;
                }

                // Runs after either branch, so the active part always reflects the project state
                // just shown.
                this.UpdateActiveProjectPart();
            }
            finally
            {
                // Sits in finally, so the reporting assembly is registered even if the combo or
                // MRU handling throws.
                SettingsManager.Instance.AddTrustedAssemblies(typeof(ReportingFacade).Assembly);
            }
        }

        /// <summary>
        /// Switches the UI to CurrentView. It saves the outgoing grid's column layout, clears its
        /// data and refreshes the properties palette. With no view it empties the view tree and
        /// shows the simple editor. Otherwise it syncs the views combo, lifts the view's tree
        /// children to top level, selects the preferred or first node, and shows the view's
        /// control. Toolbar buttons are updated last on every path.
        /// </summary>
        private void UpdateCurrentDataView()
        {
            // Editing the filter in Refreshes the list from the server and generates a new filter.
            _isUpdatingView = true;
            // The column layout is saved while the old data is still bound, before ClearDataSource
            // removes it.
            _dataViewsContainer.SaveDataGridViewColumnsSettings();
            _dataViewsContainer.ClearDataSource();
            UpdatePropertiesPalette();
            ViewHandlerBase? vh = CurrentView;
            if (vh == null)
            {
                // With no view there is nothing to filter by drawing, so the drawing checkboxes
                // are hidden as well.
                this._viewTreeView.Nodes.Clear();
                this._drawingsTreeView.OptionsView.ShowCheckBoxes = false;
                this._viewsCmbBox.SelectedItem = -1;
                _dataViewsContainer.ShowSimpleDataGridViewEditor();
            }
            else
            {
                try
                {
                    System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

                    // The combo is touched only when it is not already showing this handler. If
                    // the handler is missing from its items, the list is rebuilt first so the
                    // assignment can find it.
                    if (!ReferenceEquals(this._viewsCmbBox.SelectedItem, vh))
                    {
                        if (!this._viewsCmbBox.Properties.Items.Contains(vh))
                        {
                            this.UpdateDataViews();
                        }
                        this._viewsCmbBox.SelectedItem = vh;
                    }

                    this._viewTreeView.SuspendLayout();
                    _viewTreeView.Nodes.Clear();

                    System.Collections.Specialized.StringCollection? colId = null;
                    // The returned root is only a container. Its children are copied to the top
                    // level of _viewTreeView below and the root is then deleted, so the view's
                    // first-level entries become the tree's roots.
                    TreeListNode? rootTreeNode = vh.GetTreeRoot(Manager.Instance.Settings.OthersSettings.AutomaticallyRefreshData, _viewTreeView);
                    ViewHandler? viewHandler = vh as ViewHandler;
                    if (rootTreeNode != null && rootTreeNode.Nodes.Count > 0)
                    {
                        _viewTreeView.BeginUpdate();
                        // The count is read once before the loop, and each child is copied with
                        // its subtree (the true argument) as a new root.
                        var count = rootTreeNode.Nodes.Count;
                        for (var i = 0; i < count; i++)
                        {
                            var node = rootTreeNode.Nodes[i];
                            _viewTreeView.CopyNode(node, null, true);
                        }

                        // Deleting the container afterwards leaves only the copies. The container
                        // must be removed after copying, because the copies are taken from its
                        // children.
                        _viewTreeView.DeleteNode(rootTreeNode);

                        foreach (TreeListNode rootNode in this._viewTreeView.Nodes)
                        {
                            // Each new root is explored by the static ExploreNode, whatever kind
                            // of handler produced it.
                            ViewHandler.ExploreNode(rootNode);
                        }

                        if (this._viewTreeView.Nodes.Count > 0)
                        {
                            TreeListNode? selectedNode = null;
                            if (viewHandler != null)
                            {
                                // Only ViewHandler provides a preferred startup path. If the path
                                // is null or FindTreeNode cannot resolve it, the first root is
                                // selected instead.
                                colId = viewHandler.GetPreferredStartupNodePath();
                            }

                            if (colId != null)
                            {
                                selectedNode = this.FindTreeNode(colId);
                            }
                            if (selectedNode == null)
                            {
                                selectedNode = this._viewTreeView.Nodes[0];
                            }
                            if (selectedNode != null)
                            {
                                selectedNode.Selected = true;
                                // Selecting the node and loading its editor is what fills the data
                                // grid for the new view.
                                this.UpdateCurrentDataViewEditor(selectedNode);
                            }
                            // Moved here for the same reasons as the _isUpdatingView = true before the large try block;
                            // it should probably delay the Filter_Changed event enough to prevent a duplicate reload of the filter.
                            // This will introduce its own difference; the user filter will only update at the end
                            // of a selection in the list of properties, rather than with each property change in the filter editor.
                            // At the moment, the filter editor seems to be usable for its purpose in that way.
                            // Whether it should be is a different matter.
                            _isUpdatingView = false;
                        }

                        // EndUpdate is called only inside the branch that called BeginUpdate,
                        // keeping the pair balanced when the tree is empty.
                        this._viewTreeView.EndUpdate();
                    }

                    // Pairs with SuspendLayout and sits outside the node branch, so layout resumes
                    // for empty trees too.
                    this._viewTreeView.ResumeLayout();

                    if (viewHandler != null)
                    {
                        // Drawing checkboxes appear only for ViewHandlers that are not project
                        // scoped. Other handler kinds leave the previous checkbox setting as it
                        // was.
                        this._drawingsTreeView.OptionsView.ShowCheckBoxes = !viewHandler.IsProjectScope;
                    }
                    // The control type of the handler decides which editor the container brings to
                    // the front.
                    _dataViewsContainer.ShowControl(vh.ControlType);
                }
                catch (Exception ex)
                {
                    Log.Error("[UpdateCurrentDataView] - exception", ex);
                    // The error is shown to the user and not rethrown, so the toolbar update after
                    // this block still runs.
                    GenericDialog.ShowError(159, this, PlantToolsResources.ErrorText, ex.Message, ex);
                }
                finally
                {
                    // Clearing the flag in finally ensures an exception or an empty tree never
                    // leaves the form stuck in updating mode.
                    _isUpdatingView = false;
                    System.Windows.Forms.Cursor.Current = Cursors.Default;
                }
            }
            //Showing or hiding _viewsCmbBox must done before (!) this (!) method call
            this.UpdateToolbarButtons();
        }

        #region 3d and 2d and Plan Drawings

        /// <summary>
        /// A null item is ignored. When the resolved path is non-empty but missing locally in a
        /// collaboration project, the cloud utilities are started, the user is logged in and the
        /// file is downloaded. Any failure is only logged, and the viewer is called with the path
        /// either way.
        /// </summary>
        private void ShowDrawing(DrawingFileProjectItem? dwg)
        {
            if (dwg == null)
            {
                return;
            }

            string? dwgPath = dwg.ResolvedFileName;
            // An empty or null path skips the download attempt and goes straight to the viewer.
            if (!string.IsNullOrEmpty(dwgPath) && !File.Exists(dwgPath))
            {
                // Cloud: drawing may not be downloaded locally; ensure download before viewing.
                ICollaborationUtils? cloudUtils = SettingsManager.Instance.CollaborationUtils;
                if (cloudUtils != null && cloudUtils.IsCollaborationProject())
                {
                    // The previous cursor is kept so the finally block can restore it instead of
                    // forcing the default.
                    Cursor cur = Cursor.Current;
                    Cursor.Current = Cursors.WaitCursor;
                    try
                    {
                        cloudUtils.Start(Manager.Instance.Settings.AutoCADVersion);
                        // A failed or cancelled login only logs a warning, so no download is
                        // attempted.
                        if (!cloudUtils.EnsureProjectLoggedIn())
                        {
                            Log.Warn("Cloud project login failed or was cancelled; cannot download drawing for viewing.");
                        }
                        else
                        {
                            cloudUtils.Download(dwgPath);
                        }
                    }
                    catch (Exception ce)
                    {
                        Log.Error(ce.Message, ce);
                    }
                    finally
                    {
                        Cursor.Current = cur;
                        // Close runs in finally, so the cloud utilities are released even when
                        // Start or Download throws.
                        cloudUtils.Close();
                    }
                }
            }

            // Also reached after a failed download, so the viewer helper may receive a path that
            // still does not exist.
            this._dwgViewerHelper.ShowDrawing(dwgPath, this);
        }

        #endregion

        #region returns latest and current project environment

        /// <summary>
        /// Shows a modal dialog asking the user to select a TrueView installation.
        /// </summary>
        /// <returns>Returns the result of the dialog</returns>
        private DialogResult ShowSelectTrueViewDialog()
        {
            string mainInstruction = PlantToolsResources.Msg_SelectTrueView_MainInstruction;
            string content0 = PlantToolsResources.Msg_SelectTrueView_Content0;
            string content1 = PlantToolsResources.Msg_SelectTrueView_Content1;
            // The two content parts are joined with a pipe, in the same way the task button labels
            // are joined in SaveCurrentProjectChanges_TaskDialog.
            string content = string.Join("|", new List<string> { content0, content1 });

            Dictionary<GenericDialogButtonKey, string>? dict = null;

            // dict starts null and is filled through ref, renaming Button6 to the select label
            // before the dialog is shown.
            GenericDialog.ChangeButtonText(GenericDialogButtonKey.Button6, PlantToolsResources.SelectBtn, ref dict);
            return GenericDialog.ShowInfo(1339, this, mainInstruction, content, dict);
        }
        #endregion

        /// <summary>
        /// Releases the three toggle buttons, resets the matching view settings and persists them.
        /// Show-all is set through SetShowAllObjects rather than directly.
        /// </summary>
        private void ResetToggleButtons()
        {
            this._hideEmptyColumnsBtn.Down = false;
            this._hideRecordsWithoutChangeHistory.Down = false;
            this._showAllBtn.Down = false;

            Manager.Instance.Settings.ViewOptions.HideEmptyColumns = false;
            this.SetShowAllObjects(true, true);
            Manager.Instance.Settings.ViewOptions.HideRecordsWithoutChangeHistory = false;
            try
            {
                // A failed save is only logged, so the in-memory settings stay reset even if they
                // could not be written.
                Manager.Instance.Settings.Save();
            }
            catch (Exception ex)
            {
                Log.Error("[OnResetToggleButtons", ex);
            }
        }

        /// <summary>
        /// Saves any user changes in the current cached data model
        /// Should be called periodically and be called when closing the application
        /// Called by MainForm.SaveCurrentProjectChanges_UserDataCache, i.e
        /// which is called asynchronously by a timer (action _userDataCachesTimer_Tick)
        /// and synchronously by Form_Closing.
        /// </summary>
        /// <param name="askConfirmation"></param>
        /// <param name="keepCheckedOut"></param>
        /// <param name="performCheckIn"></param>
        /// <returns></returns>
        private async Task<bool> SaveCurrentProjectChanges(bool askConfirmation, bool keepCheckedOut, bool performCheckIn)
        {
            // Returns false only when the task dialog choice stops the operation. It returns true
            // when a save is already running, no project is open, cloud login fails, or the save
            // succeeds. After an exception it returns true, because continueOperation is still
            // true whenever the catch block is reached.
            bool continueOperation = true;
            SplashScreenManager? waitForm = null;
            System.Diagnostics.Process? app = null;
            try
            {
                // A call that finds a save already running returns true at once without saving
                // anything.
                if (this._isSaving)
                {
                    return true;
                }

                this._isSaving = true;
                if (CurrentProject == null)
                {
                    return true;
                }

                bool userChangesToBeChecked = CurrentProject.HasCurrentUserChanges();

                bool hasUserChangesSinceLastSave = CurrentProject.ChangesManager != null &&
                                                   CurrentProject.ChangesManager.HasUnsavedChanges;

                bool hasAcpChanges = CurrentProject.HasACPChanges;
                bool hasLinksChanges = CurrentProject.HasLinksChanges;

                // Decides whether the dialog is needed. Example: no new edits and no ACP or links
                // changes, but the current user has changes and the project is not ready for
                // import, still gives true.
                bool savePDMChanges = hasUserChangesSinceLastSave ||
                                      hasAcpChanges ||
                                      hasLinksChanges;

                if (userChangesToBeChecked == true)
                {
                    savePDMChanges = savePDMChanges || !CurrentProject.IsReadyForImport;
                }

                bool save = false;
                bool isReadyForImport = false;
                // With askConfirmation false this forces save to true and isReadyForImport to
                // false without showing a dialog.
                continueOperation = SaveCurrentProjectChanges_TaskDialog(askConfirmation, savePDMChanges,
                    ref save, ref isReadyForImport);

                if (!continueOperation) return false;

                try
                {
                    // Cloud preparation runs only for a collaboration project during a check-in.
                    // It shows the wait form, starts the CLI console for this process if it is not
                    // ready, and logs in.
                    if (FenroNor.PlantToolsCommon.Utils.IsCollaborationProject(Manager.Instance.CurrentProject.ProjectFolder))
                    {
                        if (performCheckIn)
                        {
                            SplashScreenManager.ShowForm(this, typeof(WaitFormDlg), true, true);
                            waitForm = SplashScreenManager.Default;
                            waitForm.SetWaitFormLocation(this.Bounds);

                            waitForm.SetWaitFormCaption(PlantToolsResources.WaitForm_PleaseWait);
                            waitForm.SetWaitFormDescription(PlantToolsResources.PlantCloud_Checking_In_Preparation);

                            // app is assigned only here, so outside a cloud check-in every helper
                            // below receives a null process and no CLI call is made.
                            app = System.Diagnostics.Process.GetCurrentProcess();
                            if (!CloudCliConsole.IsReady(app.Id))
                            {
                                CloudCliConsole.CLIFileWatcher = Manager.Instance.Settings.CLIFileWatcher;
                                await CloudCliConsole.Start(app.Id, Manager.Instance.Settings.AutoCADVersion);
                            }

                            if (!await CloudCliConsole.EnsureProjectLoggedIn(app.Id,
                                    Manager.Instance.CurrentProject.ProjectFolder))
                            {
                                Log.Warn("Cloud project login failed or was cancelled.");
                                SplashScreenManager.CloseForm();
                                CloudCliConsole.Close(app.Id);
                                // After a failed login the wait form and console are closed and
                                // true is returned with nothing saved, so the caller carries on.
                                return true;
                            }
                        }
                    }

                    Log.Debug($"save?{save}");
                    // A change in the ready-for-import flag also counts as a change. With no
                    // dialog isReadyForImport is false, so a project currently marked ready counts
                    // as changed.
                    hasUserChangesSinceLastSave = hasUserChangesSinceLastSave ||
                                                  !(CurrentProject.IsReadyForImport == isReadyForImport);

                    // save stays false when dialog button 2 was chosen, or when confirmation was
                    // requested but nothing needed saving.
                    if (save)
                    {
                        Log.Debug($"Has user changes since last save?{hasUserChangesSinceLastSave}");
                        Log.Debug($"Cache is checked out by another user: {this._isCurrentCacheLoadedReadOnly}");

                        // Save current pending data cache changes before checking in
                        this.SaveCurrentProjectChanges_SaveDataCache(app, waitForm, hasUserChangesSinceLastSave,
                            isReadyForImport);

                        // The order is data cache, then ACP, then links. Per the ACP method's
                        // summary, the ACP save can make the data cache read-only, which affects
                        // the read-only checks later in this method.
                        await this.SaveCurrentProjectChanges_SaveACP(app, waitForm, hasAcpChanges, keepCheckedOut,
                            performCheckIn);
                        this.SaveCurrentProjectChanges_Links(app, waitForm, hasLinksChanges);

                        // When save runs without a check-in, _hasPendingCheckIn records that a
                        // check-in is still owed.
                        if (!performCheckIn)
                        {
                            // Auto-save case: flag that a check-in is still pending.
                            this._hasPendingCheckIn = true;
                        }
                    }

                    // At user check-in time: push any pending NPO data from a previous auto-save.
                    if (performCheckIn && _hasPendingCheckIn && app != null)
                    {
                        // Check in the whole batch in a single CLI call.
                        if ((_pendingChangedNpoXmls?.Count ?? 0) > 0 ||
                            (_pendingEmptyNpoXmls?.Count ?? 0) > 0)
                        {
                            // When ACP had changes in this same check-in,
                            // SaveCurrentProjectChanges_SaveACP has already checked in the merged
                            // batch and nulled both lists. This call then finds nothing, so the
                            // batch is sent once.
                            waitForm.SetWaitFormDescription(PlantToolsResources.PlantCloud_Checking_In_PDMNpoCache);
                            await CloudCliConsole.CheckInAllNpoDataCaches(app.Id, CurrentProject.ProjectFilePath, keepCheckedOut, _pendingChangedNpoXmls, _pendingEmptyNpoXmls);
                        }
                    }

                    // Save PDM data cache changes from the latest check-in
                    bool hasToProcess = hasUserChangesSinceLastSave || (performCheckIn && _hasPendingCheckIn);
                    // The single & evaluates both operands, but both are plain booleans, so the
                    // result matches &&. Check-in is skipped when the cache is read-only.
                    bool doCheckIn = !this._isCurrentCacheLoadedReadOnly & performCheckIn;
                    // hasToProcess is also true for a check-in that follows auto-saves. Example:
                    // no new changes but _hasPendingCheckIn set gives true during a check-in.
                    await this.SaveCurrentProjectChanges_UserDataCache(app, waitForm, hasToProcess, keepCheckedOut, doCheckIn);

                    if (performCheckIn)
                    {
                        // The pending state is cleared only after every check-in step has
                        // succeeded. If one of them throws, the stash survives for the next
                        // check-in.
                        await this.SaveCurrentProjectChanges_CheckInOther(app, waitForm, keepCheckedOut);
                        this._hasPendingCheckIn = false;
                        _pendingChangedNpoXmls = null;
                        _pendingEmptyNpoXmls = null;
                    }
                }
                finally
                {
                    // Cleanup applies only when a CLI process was set up for a cloud check-in,
                    // which closes the console and wait form opened above.
                    if (app != null)
                    {
                        if (performCheckIn)
                        {
                            CloudCliConsole.Close(app.Id);
                        }

                        if (waitForm != null && performCheckIn)
                        {
                            SplashScreenManager.CloseForm();
                        }
                    }
                }
                //update save toolbar btn visibility
                this._saveToolStripBtn.Enabled = CurrentProject != null && CurrentProject.HasUnsavedChanges;
                // continueOperation is true here, because a false result from the dialog returns
                // earlier.
                return continueOperation;
            }
            catch (Exception ex)
            {
                Log.Error("[SaveChanges] - exception", ex);
                GenericDialog.ShowError(163, owner: this, instruction: PlantToolsResources.ErrorText, ex.Message, ex);
                // After logging and showing the error, the method returns true so callers such as
                // form closing can proceed.
                return continueOperation;
            }
            finally
            {
                // Clears the guard on every exit path, including the early returns.
                this._isSaving = false;
            }
        }

        /// <summary>
        /// Show UI
        /// </summary>
        /// <param name="askConfirmation"></param>
        /// <param name="taskDialogNeeded"></param>
        /// <param name="save"></param>
        /// <param name="isReadyForImport"></param>
        /// <returns></returns>
        private bool SaveCurrentProjectChanges_TaskDialog(bool askConfirmation, bool taskDialogNeeded,
                                                          ref bool save, ref bool isReadyForImport)
        {
            // There are three outcomes. askConfirmation false sets save true, ready false and
            // continue true. Confirmation with nothing to save sets save false and continue true.
            // Otherwise a four-button task dialog maps button 0 to save and mark ready, 1 to save,
            // 2 to continue unsaved, and 3 to stop; example: button 3 gives save false and
            // continue false.
            bool continueOperation = true;
            save = false;
            isReadyForImport = false;
            try
            {
                if (!askConfirmation)
                {
                    save = true;
                }
                else if (taskDialogNeeded)
                {
                    //we're listing here all the checks he has to do
                    string mainInstruction = PlantToolsResources.PDM_Save_MainInstruction;
                    string content = PlantToolsResources.PDM_Save_Content;
                    GenericDialogIcons contentIcon = GenericDialogIcons.Information;
                    string? expandedInfoString = PlantToolsResources.PDM_Save_ExpandInfo;
                    string task_0_0 = PlantToolsResources.PDM_Save_Task0_0;
                    string task_0_1 = PlantToolsResources.PDM_Save_Task0_1;
                    // Each task button label is two resource lines joined by a newline. The four
                    // labels are then joined by a pipe in button order 0 to 3, matching the ids
                    // tested below.
                    string task0String = string.Join(Environment.NewLine,
                        new List<string> { task_0_0, task_0_1 });

                    string task_1_0 = PlantToolsResources.PDM_Save_Task1_0;
                    string task_1_1 = PlantToolsResources.PDM_Save_Task1_1;
                    string task1String = string.Join(Environment.NewLine,
                        new List<string> { task_1_0, task_1_1 });

                    string task_2_0 = PlantToolsResources.PDM_Save_Task2_0;
                    string task_2_1 = PlantToolsResources.PDM_Save_Task2_1;

                    string task_3_0 = PlantToolsResources.PDM_Save_Task3_0;
                    string task_3_1 = PlantToolsResources.PDM_Save_Task3_1;

                    string task2String = string.Join(Environment.NewLine,
                        new List<string> { task_2_0, task_2_1 });

                    string task3String = string.Join(Environment.NewLine,
                        new List<string> { task_3_0, task_3_1 });
                    string taskStrings = string.Join("|",
                        new List<string> { task0String, task1String, task2String, task3String });

                    // allowCancel is false, so the user must pick one of the four task buttons,
                    // with button 0 as the default.
                    int selectedButtonId = GenericDialog.ShowTaskBox(dialogId: 162,
                        width: -1,
                        owner: null,
                        title: null,
                        mainInstruction: mainInstruction,
                        content: content,
                        mainIcon: contentIcon,
                        expandedInfo: expandedInfoString,
                        footerText: null,
                        footerIcon: GenericDialogIcons.Save,
                        expandedInfoExpanded: false,
                        taskButtons: taskStrings,
                        defaultTaskButton: 0,
                        allowCancel: false,
                        skipReminderFlags: default(SkipReminderFlag));

                    // Both save buttons set save, and only button 0 also marks the data as ready
                    // for import.
                    save = selectedButtonId is 0 or 1;
                    isReadyForImport = selectedButtonId == 0;
                    // Button 2 continues without saving, and any other id stops the caller.
                    continueOperation = save || selectedButtonId == 2;
                }
                return continueOperation;

            }
            catch (Exception ex)
            {
                // The error is logged and rethrown, so the caller's catch shows it to the user.
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Save pdm datacache
        /// </summary>
        /// <param name="hasUserChangesSinceLastSave"></param>
        /// <param name="isReadyForImport"></param>
        private void SaveCurrentProjectChanges_SaveDataCache(System.Diagnostics.Process? app, SplashScreenManager? waitForm, bool hasUserChangesSinceLastSave, bool isReadyForImport)
        {
            try
            {
                // The data cache is saved only when there are changes since the last save and the
                // cache is not read-only. The ready-for-import choice is passed through.
                if (hasUserChangesSinceLastSave && !this._isCurrentCacheLoadedReadOnly)
                {
                    Log.Debug("Saving Data Cache...");
                    CurrentProject.SaveDataCacheChanges(isReadyForImport);
                }
                // Runs even when nothing was saved or the cache is read-only.
                CurrentProject.DeleteEmptyDataCache();

                // The per-user cache file is named after the current locking user. When the file
                // is absent, no lock file is created.
                string fileName = Path.Combine(MultipleDataCacheHandler.GetDataCacheDirectory(Manager.Instance.CurrentProject.ProjectFolder), "PDMDataCache_" + LockingInfo.Current.User + ".dcf");
                if (File.Exists(fileName))
                    DataCacheLock.CreateLockFile(fileName);

            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                // The error is logged and rethrown so SaveCurrentProjectChanges reports it and
                // skips the remaining steps.
                throw;
            }
        }

        /// <summary>
        /// Save acp changes
        /// ACP save can set the data cache read-only if the database row was updated before this database save.
        /// </summary>
        /// <param name="hasAcpChanges"></param>
        private async Task SaveCurrentProjectChanges_SaveACP(System.Diagnostics.Process? app, SplashScreenManager? waitForm, bool hasAcpChanges, bool keepCheckedOut, bool performCheckIn)
        {
            // Does nothing without ACP changes. SaveACPChanges returns the changed identifiers and
            // fills the empty ones through ref. A cloud check-in merges the stash and checks
            // everything in at once, and an auto-save adds to the stash. A check-in without a CLI
            // process does neither.
            try
            {
                if (hasAcpChanges)
                {
                    List<string>? emptyDescendantXmls = null;
                    List<string>? changedDescendantXmls = CurrentProject.SaveACPChanges(app, ref emptyDescendantXmls);

                    if (app != null && performCheckIn)
                    {
                        // Include identifiers stashed by earlier auto-saves in this batch; a cache
                        // changed since it was stashed as empty is no longer removed.
                        if (_pendingEmptyNpoXmls != null)
                        {
                            // Example: pending empty {a,b}, changed now {b}, empty now {c} gives
                            // {a,c}. b is dropped because it has content again, and Union also
                            // removes duplicates.
                            emptyDescendantXmls = _pendingEmptyNpoXmls.Except(changedDescendantXmls ?? new List<string>()).Union(emptyDescendantXmls ?? new List<string>()).ToList();
                        }
                        if (_pendingChangedNpoXmls != null)
                        {
                            // Example: changed now {b} and pending changed {a} gives {b,a}, so
                            // earlier auto-saved caches are checked in too.
                            changedDescendantXmls = (changedDescendantXmls ?? new List<string>()).Union(_pendingChangedNpoXmls).ToList();
                        }

                        //Check in the whole batch in a single CLI call.
                        if ((changedDescendantXmls?.Count ?? 0) > 0 ||
                            (emptyDescendantXmls?.Count ?? 0) > 0)
                        {
                            waitForm.SetWaitFormDescription(PlantToolsResources.PlantCloud_Checking_In_PDMNpoCache);
                            await CloudCliConsole.CheckInAllNpoDataCaches(app.Id, CurrentProject.ProjectFilePath, keepCheckedOut, changedDescendantXmls, emptyDescendantXmls);
                        }

                        // The stash is cleared only after the check-in call returns. If the call
                        // throws, the identifiers stay for the next attempt.
                        _pendingChangedNpoXmls = null;
                        _pendingEmptyNpoXmls = null;
                    }
                    else if (!performCheckIn)
                    {
                        // Auto-save: stash identifiers for the next check-in pass.
                        _pendingChangedNpoXmls = _pendingChangedNpoXmls == null ? changedDescendantXmls : _pendingChangedNpoXmls.Union(changedDescendantXmls ?? new List<string>()).ToList();
                        // The first auto-save stores the lists as they are, which may be null.
                        // Later ones add new changed identifiers, and for the empty list they drop
                        // identifiers now changed and add newly empty ones. Example: empty {a},
                        // changed {a}, empty now {d} gives {d}.
                        _pendingEmptyNpoXmls = _pendingEmptyNpoXmls == null ? emptyDescendantXmls : _pendingEmptyNpoXmls.Except(changedDescendantXmls ?? new List<string>()).Union(emptyDescendantXmls ?? new List<string>()).ToList();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                // The error is logged and rethrown, so the caller skips the links step.
                throw;
            }
        }

        /// <summary>
        /// Save links changes
        /// </summary>
        /// <param name="hasLinksChanges"></param>
        private void SaveCurrentProjectChanges_Links(System.Diagnostics.Process? app, SplashScreenManager? waitForm, bool hasLinksChanges)
        {
            try
            {
                if (hasLinksChanges)
                {
                    // Commits the links manager's pending changes only when the caller saw links
                    // changes. A failure is logged and rethrown to SaveCurrentProjectChanges,
                    // which shows it.
                    CurrentProject.LinksManager.AcceptChanges();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }
    }
}
