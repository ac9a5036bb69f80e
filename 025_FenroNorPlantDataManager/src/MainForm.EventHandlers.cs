/*
 * Event handlers of the main form react to project notifications and to user actions in the
 * toolbar, the find form, the view tree, the drawings tree and the menus. A data-change
 * notification flows from OnProject_DataChangesEvent through the active part's ChangesManager into
 * _dataViewsContainer, then into a redraw of both tree views and refreshed toolbar state. Several
 * fields are shared across these handlers as re-entry guards or queues: _isUpdatingData with
 * _modifiedPlantObjectIds, _isUpdatingView, _updatingSelectedDwgs and _isSaving. Column layouts
 * are saved through _dataViewsContainer before most actions that switch, reset, export or import
 * views, so the outgoing layout is kept.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantToolsCommon;
using FenroNor.ElriTor.Enums;
using FenroNor.DataCacheLibrary;
using DevExpress.Skins;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.PDMSettings;
using FenroNor.PlantProjectConfig.Configs.PDMSettings.Utils;
using FenroNor.PlantProjectSetup.PlantProjectSetup;
using StringCollection = System.Collections.Specialized.StringCollection;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolResources.Resources;
using static FenroNor.PlantDataManagerCommon.Utils;

namespace FenroNor.PlantDataManager
{
    partial class MainForm : XtraFormWithHelpButton, IPalettesControler
    {
        #region private methods and event handlers

        /// <summary>
        /// Handles PlantObject change notifications.
        /// </summary>
        private void OnProject_DataChangesEvent(object sender, PlantObjectChangesEventArgs e)
        {
            // While _isUpdatingData is set, which this handler does around InitializeIncremental,
            // a nested notification is not processed at all: its ids are only queued in
            // _modifiedPlantObjectIds, and the next AddModify pass merges them in.
            if (_isUpdatingData)
            {
                _modifiedPlantObjectIds.AddRange(e.ObjectIds);
            }
            else
            {
                switch (e.ChangeType)
                {
                    case ChangeType.AddModify:
                        {
                            // Refresh affected entries in new table and redraw view.
                            List<PlantObjectId> changedIds = new List<PlantObjectId>(e.ObjectIds);
                            // SkipForceSyncPropagationOnce acts as a one-shot flag: it is read and
                            // then cleared straight away, so it suppresses exactly one incremental
                            // re-initialisation, whatever happens later in this handler.
                            var changesMgr = CurrentProject.ActivePart.ChangesManager;
                            bool skip = changesMgr.SkipForceSyncPropagationOnce;
                            changesMgr.SkipForceSyncPropagationOnce = false;
                            if (!skip)
                            {
                                try
                                {
                                    // The flag is set before InitializeIncremental so that change
                                    // events raised during it only queue their ids; the finally
                                    // block clears the flag even if the initialisation throws.
                                    _isUpdatingData = true;
                                    List<int> rowids = new List<int>();
                                    foreach (var plantObjectId in changedIds)
                                    {
                                        // Invalid ids are dropped and the rest are narrowed to
                                        // int; for example, ids with RowIds 12 and 40 plus one
                                        // invalid id give the list [12, 40].
                                        if (plantObjectId.IsValid)
                                            rowids.Add((int)plantObjectId.RowId);
                                    }

                                    changesMgr.InitializeIncremental(rowids, true);
                                }
                                finally
                                {
                                    _isUpdatingData = false;
                                }
                            }

                            // Keep the tag data in sync with the changed values; a failure here only gets logged.
                            try
                            {
                                CurrentProject.ActivePart.TagManager?.RefreshData();
                            }
                            catch (Exception ex)
                            {
                                Log.Warn($"[OnProject_DataChangesEvent] TagManager.RefreshData: {ex.Message}");
                            }

                            // Ids queued by nested events, including those raised during
                            // InitializeIncremental above, are merged without duplicates: if
                            // changedIds is {A, B} and the queue holds {B, C}, the result is {A,
                            // B, C}. Clearing the queue afterwards keeps an id from being reported
                            // twice.
                            foreach (PlantObjectId plantObjectId in _modifiedPlantObjectIds)
                            {
                                if (!changedIds.Contains(plantObjectId))
                                    changedIds.Add(plantObjectId);
                            }

                            _modifiedPlantObjectIds.Clear();

                            // Both trees are invalidated after the grid refresh so their node
                            // colours, which come from each node's change status in
                            // OnViewsTreeView_DrawNode, are repainted.
                            _dataViewsContainer.HandleObjectsDataChanged(changedIds);

                            _drawingsTreeView.Invalidate();
                            _viewTreeView.Invalidate();
                        }
                        break;
                    case ChangeType.AddNew:
                        {
                            // Only the first entry of Changes is used, and it must be a
                            // PlantObjectAddedInfo or the cast throws; it supplies the class path
                            // and the id to jump to.
                            PlantObjectAddedInfo plantObjectAddedInfo = (PlantObjectAddedInfo)e.Changes[0];
                            try
                            {
                                _viewTreeView.SuspendLayout();
                                
                                // Only these three view types are rebuilt; for any other view the
                                // tree is left as it is, though layout is still suspended and
                                // resumed.
                                if (CurrentView.ViewType == DataViewType.FirstChoice ||
                                    CurrentView.ViewType == DataViewType.DrawingData ||
                                    CurrentView.ViewType == DataViewType.ProjectReports)
                                {
                                    // The selected node path and the focused object are captured
                                    // before RefreshData rebuilds the tree, so the previous
                                    // position can be restored afterwards.
                                    StringCollection nodePath = GetSelectedNodePath();
                                    var focusedId = _dataViewsContainer.GetCurrentObjectId();

                                    // With JumpToNewlyCreatedObjects on, the new object's class
                                    // path replaces the current node path as the target of the
                                    // rebuild.
                                    if (Manager.Instance.Settings.ViewOptions.JumpToNewlyCreatedObjects)
                                    {
                                        nodePath = plantObjectAddedInfo.ObjClassDefinition.GetClassPath();
                                    }

                                    var viewHandler = CurrentView as ViewHandler;
                                    // The preferred startup path only applies to this one
                                    // RefreshData call and is reset to null right after, so later
                                    // refreshes are not steered to it.
                                    viewHandler?.SetPreferredStartupNodePath(nodePath);
                                    
                                    ActivePart.RefreshData(true);

                                    viewHandler?.SetPreferredStartupNodePath(null);
                                    
                                    if (Manager.Instance.Settings.ViewOptions.JumpToNewlyCreatedObjects)
                                    {
                                        // When the new object's row cannot be selected, the user
                                        // gets an information dialog rather than an error.
                                        if (!_dataViewsContainer.SelectRowForObjectId(plantObjectAddedInfo.PlantObjectId))
                                        {
                                            string docSummary = PlantToolsResources.Msg_FailedToJumpToNewlyCreatedObject_MainInstruction;
                                            string docContent0 = PlantToolsResources.Msg_FailedToJumpToNewlyCreatedObject_Content0;
                                            string docContent1 = string.Join("|", new List<string>{docContent0});
                                            GenericDialog.ShowInfo(174, docSummary, docContent1);
                                        }
                                    }
                                    else
                                    {
                                        // Without jumping, the object that was focused before the
                                        // refresh is reselected; the result of the call is not
                                        // checked here.
                                        _dataViewsContainer.SelectRowForObjectId(focusedId);
                                    }
                                }
                            }
                            finally
                            {
                                _viewTreeView.ResumeLayout();
                            }
                            break;
                        }

                    case ChangeType.Delete:
                    case ChangeType.Reset:
                        if (CurrentView.ViewType == DataViewType.FirstChoice ||
                            CurrentView.ViewType == DataViewType.DrawingData ||
                            CurrentView.ViewType == DataViewType.ProjectReports)
                        {
                            // Delete and Reset take the path of the first selected view-tree node
                            // directly; there is no jump to an object and no reselection after the
                            // refresh.
                            StringCollection nodePath = ViewHandler.GetNodePath(_viewTreeView.Selection.FirstOrDefault());
                            
                            var viewHandler = CurrentView as ViewHandler;
                            viewHandler?.SetPreferredStartupNodePath(nodePath);
                            
                            CurrentProject.ActivePart.RefreshData(true);
                            
                            viewHandler?.SetPreferredStartupNodePath(null);
                        }
                        break;
                }
            }

            // Everything from here on runs for every change type, including notifications that
            // were only queued, so the save and remove-user-changes buttons and the relationships
            // palette always follow the latest state.
            _saveToolStripBtn.Enabled = Manager.Instance.CurrentProject.HasUnsavedChanges;
            _removeUserChanges.Enabled = CurrentProject.HasCurrentUserChanges();

            UpdateRelationshipsPalette();

            // If the tag-conflicts panel is not hidden, schedule a refresh so the conflicts list stays in sync after modifications.
            if (e.ChangeType == ChangeType.AddModify && _tagConflictsDockPanel != null && _tagConflictsDockPanel.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Hidden)
            {
                ScheduleTagConflictsRefresh();
            }
        }

        // User switched the active project part. If the tag-conflicts panel is visible, its list is rebuilt for the new part.
        private void OnProject_ActivePartChanged(object sender, EventArgs e)
        {
            // The active part is updated first so that the conflict scan below runs against the
            // new part. Unlike the refresh after data changes, which runs for any non-hidden
            // state, this scan needs the panel to be fully Visible, and a failure is only logged.
            UpdateActiveProjectPart();
            try
            {
                if (_tagConflictsDockPanel != null && _tagConflictsDockPanel.Visibility == DevExpress.XtraBars.Docking.DockVisibility.Visible)
                    BeginBackgroundTagConflictScan(false);
            }
            catch (Exception ex)
            {
                Log.Warn($"[OnProject_ActivePartChanged] tag conflict scan: {ex.Message}");
            }
        }


        private void OnProjectManager_OperationStatusChanged(object sender, StatusEventArgs e)
        {
            // Status updates from the project manager are passed to ReportProgress with their
            // completion flag.
            ReportProgress(e.StatusDescription, e.IsComplete);
        }

        // User switched between structure and data views
        private void OnProject_CurrentDataViewChanged(object sender, EventArgs e)
        {
            // The data view is updated before the drawing selection is updated.
            UpdateCurrentDataView();
            UpdateSelectedDrawings();
        }

        private void OnFindToolStripButton_Click(object sender, ItemClickEventArgs e)
        {
            // The find and replace buttons both open the find form through ShowFindForm and differ
            // only in the flag: false here, true for the replace button.
            ShowFindForm(false);
        }

        private void OnReplaceToolStripButton_Click(object sender, ItemClickEventArgs e)
        {
            ShowFindForm(true);
        }

        private void OnFindForm_ReplaceAllEvent(object sender, EventArgs e)
        {
            // Replace all does nothing unless the current view is a ViewHandler that supports find
            // and replace and the tree has at least one root node.
            if (!(CurrentView is ViewHandler currentView) || _viewTreeView.Nodes.Count == 0 || !currentView.SupportsFindAndReplace)
                return;

            try
            {
                // The wait cursor is reset in the finally block on every exit, including the early
                // return after a failed replacement.
                Cursor.Current = Cursors.WaitCursor;

                FindReplaceInfo findReplaceInfo = _findForm.FindInfo;
                TreeListNode root = _viewTreeView.Nodes[0];

                if (root != null)
                {
                    string currentColumnName = null;

                    // The current cell's column only matters when SearchAllFields is off; the
                    // search is then limited to that column, and a null column name means all
                    // fields are searched.
                    _dataViewsContainer.GetCurrentCellInfo(out _, out string currentCellColumnName);

                    if (!findReplaceInfo.SearchAllFields)
                    {
                        // search only current column - remember name
                        currentColumnName = currentCellColumnName;
                    }
                        
                    FindContext lastResult = null;
                    int count = 0;
                    // The search starts at row 0 of the first root node with no property, and each
                    // later Find continues from the previous hit (node, row, property) until it
                    // returns null. lastResult is assigned only here, so it keeps the first match,
                    // and that cell is selected after the loop.
                    FindContext result = currentView.Find(new FindContext(root, 0, null), null, findReplaceInfo, currentColumnName);
                    lastResult = result;

                    while (result != null)
                    {
                        PelberaDataView data = currentView.GetData(result.TreeNode);

                        if (data != null)
                        {
                            PelberaRowView view = data[result.RowIndex];

                            if (view != null)
                            {
                                try
                                {
                                    if (view.Row is PelberaDataRow dataRow)
                                    {
                                        PelberaDataColumn column = (PelberaDataColumn)data.Table.Columns[result.Property];

                                        // A hit is replaced only if its column is writable, is
                                        // neither a related nor a tag column, is not "To" or
                                        // "From", has an acquisition mode other than None for its
                                        // undecorated name, and the replace string matches the
                                        // column's data type. Skipped hits still move the search
                                        // forward but are not counted.
                                        if (!column.ReadOnly && !column.IsRelatedColumn && !column.IsTagColumn &&
                                            column.ColumnName != "To" && column.ColumnName != "From" &&
                                            ActivePart.ChangesManager.GetAcquisitionMode(dataRow.PlantObjectId, column.ColumnName.GetUndecoratedColumnName()) != AcquisitionMode.None &&
                                            IsDataTypeMatch(findReplaceInfo.ReplaceString, data.Table.Columns[result.Property].DataType))
                                        {
                                            object justCreatedObj = findReplaceInfo.ReplaceString;
                                            // The whole cell value is set to the replace string
                                            // through the changes manager, under the column's name
                                            // as found, not just the matched part; count then
                                            // holds the number of cells actually changed.
                                            CurrentProject.ActivePart.ChangesManager.SetNewData(dataRow.PlantObjectId, result.Property, justCreatedObj);
                                            count++;
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // The first exception ends the whole operation: an error
                                    // dialog is shown, the error is logged and the method returns.
                                    // Cells already changed stay changed, and the summary dialog
                                    // is not shown.
                                    GenericDialog.ShowError(this, PlantToolsResources.ErrorText, ex.Message, $"#{175:00000}", GenericDialogIcons.TaskDialogIconShieldErrorRedBar, ex);
                                    Log.Error(ex.Message, ex);
                                    return;
                                }
                            }
                        }

                        // The next search starts from the current hit's node, row and property, so
                        // the same cell is not found again.
                        result = currentView.Find(new FindContext(result.TreeNode, result.RowIndex, result.Property), null, findReplaceInfo, currentColumnName);
                    }

                    if (lastResult != null)
                    {
                        lastResult.TreeNode.Selected = true;
                        _dataViewsContainer.SetCurrentCellInfo(lastResult.RowIndex, lastResult.Property);
                    }

                    // Show result
                    string docSummary = PlantToolsResources.Msg_ReplaceComplete_MainInstruction;
                    // The summary reports only real replacements; for example, five matches with
                    // two in read-only columns report 3.
                    string docContent0 = string.Format(PlantToolsResources.Msg_ReplaceComplete_Content0, count);
                    string docContent1 = string.Join("|", new List<string>{docContent0});
                    GenericDialog.ShowInfo(176, this, docSummary, docContent1);
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void OnFindForm_ReplaceEvent(object sender, EventArgs e)
        {
            // A single replace changes the current cell from the find settings and then moves on
            // to the next match.
            _dataViewsContainer.ReplaceCurrentCellValue(_findForm.FindInfo);
            FindNext(false);
        }

        private void OnFindForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a close by the user is intercepted: the find info is reset, the close is
            // cancelled, the window settings are saved to the registry and the form is hidden, so
            // the same instance can be shown again. Closes for any other reason go ahead.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                // Do not actually close - hide and save settings
                ResetFindInfo();
                e.Cancel = true;
                RegistrySettings.SaveFormSettings(PlantToolsResources.ApplicationPDM_Name, FindFormRegAlias, _findForm);
                _findForm.Hide();
            }
        }

        private void OnFindForm_FindNextEvent(object sender, EventArgs e)
        {
            FindNext(false);
        }

        private async void OnMainForm_Shown(object sender, EventArgs e)
        {
            // The form is painted before the license check so that it is already visible while the
            // check runs.
            Refresh();

            // This stuff is done the later here because otherwise it appears weird when the license is checked
            if (Manager.Instance.LicenseManager != null)
            {
                // because checking the license may take some time, we
                // check the license now and not during the system's load-up
                Manager.Instance.LicenseManager.CheckLicense(true);

                // A valid license leads to full initialisation and an invalid one disables all
                // functionality; without a LicenseManager neither runs, and the startup project
                // below is skipped as well.
                if (Manager.Instance.LicenseManager.IsLicenseValid)
                {
                    Initialize();
                }
                else
                {
                    DisableAllFunctionality();
                }
            }

            UpdateMenus();
            UpdateStatusBar();

            // Does the user want to open a project at startup?
            if (Manager.Instance.LicenseManager != null && Manager.Instance.LicenseManager.IsLicenseValid)
            {
                // The startup project setting is cleared before loading, so it is used once and
                // not again on the next start.
                string docProjectFilename = Manager.Instance.GetStartupProject();

                if (!string.IsNullOrEmpty(docProjectFilename))
                {
                    Manager.Instance.SetStartupProject(string.Empty);

                    // Load last user project or start without active project
                    await LoadProject(docProjectFilename, false);
                }
            }

            // Check for module updates on startup
            if (FenroNor.PlantProjectConfig.SettingsManager.Instance.PlantToolsSettings.AutomaticUpdateCheck)
            {
                // The module update check depends only on the automatic-update setting, not on the
                // license result.
                ModuleVersion.CheckInstalledModules(false, PlantModuleVersionKey.PDM.ToString());
            }
        }

        private async void OnMainForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.S && e.Control)
            {
                // Both the grid editor and the properties-palette editor are closed before the
                // _isSaving check, so a second Ctrl+S during a save still closes them but starts
                // no further save.
                _dataViewsContainer.CloseEditor();
                Manager.Instance.PropertiesPaletteManager.CloseEditor();

                if (_isSaving)
                    return;

                await SaveCurrentProjectChanges(false, true, false);
            }
        }

        private void OnMainForm_Load(object sender, EventArgs e)
        {
            // Window position and size are restored from the registry; a failure is only logged.
            // Every load then sets ShowAllObjects to true and writes that into the settings.
            if (!RegistrySettings.LoadFormSettings(PlantToolsResources.ApplicationPDM_Name, MainFormRegAlias, this))
            {
                Log.Warn("[ctor] - LoadFormSettings failed");
            }

            SetShowAllObjects(true);
        }

        private void OnInstance_SettingsChanged(object sender, SettingsChangedEventArgs e)
        {
            // Only the PDM change type is handled. The setting is applied again with
            // updateSettings false, so a settings-change notification does not write the same
            // setting back.
            foreach (SettingsChangeType change in e.Changes)
            {
                switch (change)
                {
                    case SettingsChangeType.PDM:
                        SetShowAllObjects(Manager.Instance.Settings.ViewOptions.ShowAllObjects, false);
                        break;
                }
            }
        }

        // Sets the caption of the Show All button according to current state of the boolean setting. 
        private void SetShowAllObjects(bool showAll, bool updateSettings = true)
        {
            // The setting is written only when it differs from the stored value.
            if (updateSettings)
            {
                if (showAll != Manager.Instance.Settings.ViewOptions.ShowAllObjects)
                    Manager.Instance.Settings.ViewOptions.ShowAllObjects = showAll;
            }

            // The caption follows the stored setting while Down follows the parameter; in both
            // call paths they agree, because either the setting was just set to showAll or showAll
            // was read from it.
            _showAllBtn.Caption = Manager.Instance.Settings.ViewOptions.ShowAllObjects ? PlantToolsResources.Tooltip_ShowOnlyChangedObjects : PlantToolsResources.Tooltip_ShowAllObjects;
            _showAllBtn.Down = showAll;
        }

        private void OnMainForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Manager.Instance.ShowHelp();
        }

        private void OnMainForm_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            Manager.Instance.ShowHelp();
        }

        // Handle selection of a new active view
        private void OnViewsCmbBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Without a project the selection is ignored; otherwise the outgoing view's grid
            // columns are saved before the active part switches to the chosen view.
            if (CurrentProject != null)
            {
                Cursor.Current = Cursors.WaitCursor;

                _dataViewsContainer.SaveDataGridViewColumnsSettings();

                CurrentProject.ActivePart.CurrentDataView = _viewsCmbBox.SelectedItem as ViewHandlerBase;

                Cursor.Current = Cursors.Default;
            }
        }

        // Explores the child nodes of a node before it gets expanded.
        private void OnViewsTreeView_BeforeExpand(object sender, BeforeExpandEventArgs e)
        {
            // Each direct child of the expanding node is explored, not the node itself, so the
            // level below the newly shown nodes is prepared before they appear.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                _viewTreeView.SuspendLayout();
            
                foreach (object childNode in e.Node.Nodes)
                {
                    ViewHandler.ExploreNode((TreeListNode)childNode);
                }
                _viewTreeView.ResumeLayout();
            }
            catch (PDMException ex)
            {
                // Only a PDMException is caught and shown with its message and logged; any other
                // exception leaves this handler.
                GenericDialog.ShowError(177, this, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }

            Cursor.Current = Cursors.Default;
        }

        // Handle drawing for the view tee control
        private void OnViewsTreeView_DrawNode(object sender, CustomDrawNodeCellEventArgs e)
        {
            // Hidden nodes and a missing view get no custom drawing.
            if (!e.Node.Visible || CurrentView == null)
                return;

            // Make changed nodes stand out
            ChangeStatus status = ChangeStatus.None;

            // Only ViewHandler views report a change status; any other view leaves every node at
            // None.
            if (CurrentView is ViewHandler viewHandler)
            {
                status = viewHandler.GetNodeChangeStatus(e.Node);
            }

            if (status == ChangeStatus.None)
            {
                // Unchanged nodes get a transparent background; changed nodes get their status
                // colour, with a foreground from ContrastColor so the text stays readable against
                // it.
                e.Appearance.BackColor = Color.Transparent;
            }
            else
            {
                e.Appearance.BackColor = Manager.Instance.GetStatusColor(status);
                e.Appearance.ForeColor = ContrastColor(e.Appearance.BackColor);
            }

            if (e.Node.Focused)
            {
                // The focused node gets the skin's highlight colours, but a changed node then gets
                // its status colour back, so the change status stays visible even on the focused
                // node.
                Skin skin = CommonSkins.GetSkin(LookAndFeel);
                e.Appearance.BackColor = skin.Colors[CommonColors.Highlight];
                e.Appearance.ForeColor = skin.Colors[CommonColors.HighlightText];

                if (status != ChangeStatus.None)
                {
                    e.Appearance.BackColor = Manager.Instance.GetStatusColor(status);
                    e.Appearance.ForeColor = ContrastColor(e.Appearance.BackColor);
                }
            }
        }

        // Fires before left mouse selects node and provides a chance to prepare the editor before any context menu is shown
        private void OnViewsTreeView_NodeMouseClick(object sender, DevExpress.XtraTreeList.RowCellClickEventArgs e)
        {
            // make sure node is selected when right-mouse click or left-mouse click
            if (e.Button == MouseButtons.Right || e.Button == MouseButtons.Left)
            {
                // Selecting on both buttons makes the context menu shown on right mouse-up act on
                // the node that was clicked.
                e.Node.Selected = true;
            }
        }

        // Show a context menu 
        private void OnViewsTreeView_MouseUp(object sender, MouseEventArgs e)
        {
            // mouse up on left will also fire

            if (e.Button == MouseButtons.Right && CurrentView != null)
            {
                // The current grid's columns are saved before the menu opens, as menu commands may
                // reset or force column settings.
                _dataViewsContainer.SaveDataGridViewColumnsSettings();

                // Show context menu?
                TreeListNode node = _viewTreeView.GetNodeAt(e.X, e.Y);

                // Forcing columns to subclasses needs a node under the mouse and a view that does
                // not use a configured layout; a view that is not a ViewHandler gives null, then
                // false, so the item is enabled whenever there is a node.
                _forceColumnSettingsToSubClassesMenuItem.Enabled = node != null && !((CurrentView as ViewHandler)?.UsesConfiguredColumnLayout ?? false);

                _exportProjectUserSettings.Enabled = CurrentProject.ProjectUserSettings != null && CurrentProject.ProjectUserSettings.HasSettings;

                // PlantReporter views get no menu, although the item states above are still
                // updated.
                if (CurrentView.ViewType != DataViewType.PlantReporter)
                {
                    _viewsContextMenuStrip.Show(_viewTreeView.PointToScreen(e.Location));
                }
            }
        }

        private void OnViewsTreeView_AfterSelect(object sender, NodeEventArgs e)
        {
            // While _isUpdatingView is set, selection changes do not update the data view editor.
            if (_isUpdatingView)
            {
                return;
            }

            UpdateCurrentDataViewEditor(e.Node);
        }

        private void OnViewsTreeView_BeforeSelect(object sender, BeforeFocusNodeEventArgs e)
        {
            // Columns are saved before focus moves so the layout belonging to the old node is
            // kept.
            _dataViewsContainer.SaveDataGridViewColumnsSettings();
        }

        private void OnDrawingsContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // The hit test uses the current mouse position; the menu is cancelled unless it lies
            // on a drawing file node, so folders and empty space show no menu.
            TreeListNode node = _drawingsTreeView.CalcHitInfo(_drawingsTreeView.PointToClient(MousePosition))?.Node;
            bool docFileNode = node?.Tag is DrawingFileProjectItem;

            if (!docFileNode)
            {
                e.Cancel = true;
                return;
            }

            // The multi-drawing selection commands only apply when the user has checkboxes enabled
            bool docCheckBoxesVisible = _drawingsTreeView.OptionsView.ShowCheckBoxes;

            // The separator and the three selection commands are shown or hidden together.
            _dwgSelectionSeparator.Visible = docCheckBoxesVisible;
            _dwgSelectAllMenuItem.Visible = docCheckBoxesVisible;
            _dwgDeselectAllMenuItem.Visible = docCheckBoxesVisible;
            _dwgInvertSelectionMenuItem.Visible = docCheckBoxesVisible;
        }

        private void OnDwgSelectAllMenuItem_Click(object sender, EventArgs e)
        {
            // The three selection commands differ only in the flags passed to SelectDrawings:
            // (true, false) here, (false, false) for deselect all and (false, true) for invert.
            SelectDrawings(true, false);
        }

        private void OnDwgDeselectAllMenuItem_Click(object sender, EventArgs e)
        {
            SelectDrawings(false, false);
        }

        private void OnDwgInvertSelectionMenuItem_Click(object sender, EventArgs e)
        {
            SelectDrawings(false, true);
        }

        private void OnDwgsTreeView_AfterCheck(object sender, NodeEventArgs e)
        {
            // Nothing is applied without an active part, and nothing while _updatingSelectedDwgs
            // is set.
            if (CurrentProject.ActivePart == null)
                return;

            if (_updatingSelectedDwgs)
                return;

            // Multiple nodes may be checked/unchecked, all must be updated
            List<TreeListNode> _nodes = new List<TreeListNode>();

            // The selection is copied into a list before any node's Checked state is changed
            // below.
            for (int j = 0; j < _drawingsTreeView.Selection.Count; j++)
            {
                TreeListNode node = _drawingsTreeView.Selection[j];
                _nodes.Add(node);
            }

            // Different to the current selection?
            if (!_nodes.Contains(e.Node))
            {
                // A checked node outside the selection is applied on its own: a drawing file
                // selects or deselects that drawing, and a folder is passed whole to
                // SelectDrawings.
                if (e.Node.Tag is DrawingFileProjectItem item)
                {
                    CurrentProject.ActivePart.SelectDrawing(item, e.Node.Checked);
                }
                else if (e.Node.Tag is FolderProjectItem folder)
                {
                    CurrentProject.ActivePart.SelectDrawings(folder, e.Node.Checked);
                }
            }
            else
            {
                // A checked node inside the selection applies its state to every selected node;
                // for example, checking one of three selected nodes checks all three and passes
                // each to the part. Nodes whose Tag is neither a drawing file nor a folder are
                // only checked in the tree.
                bool eventargs = e.Node.Checked;

                foreach (TreeListNode node in _nodes)
                {
                    node.Checked = eventargs;

                    if (node.Tag is DrawingFileProjectItem item)
                    {
                        CurrentProject.ActivePart.SelectDrawing(item, eventargs);
                    }
                    else if (node.Tag is FolderProjectItem folder)
                    {
                        CurrentProject.ActivePart.SelectDrawings(folder, eventargs);
                    }
                }
            }
        }

        // Attempts to reset the current grid's column order
        private void OnResetAllColumnSettingsMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // With no view nothing is reset. An InvalidOperationException from either reset
                // step is not treated as an error; an information dialog is shown instead.
                if (CurrentView == null)
                    return;

                // View handlers reset their own column settings first, then the grid is reset to the default layout.
                if (CurrentView is ViewHandler viewHandler)
                {
                    viewHandler.ResetAllColumnSettings();
                }

                _dataViewsContainer.ResetColumnSettingsToDefault();
            }
            catch (InvalidOperationException)
            {
                string docSummary = PlantToolsResources.Msg_UnfreezeBeforeResettingColumnOrder_MainInstruction;
                string docContent0 = PlantToolsResources.Msg_UnfreezeBeforeResettingColumnOrder_Content0;
                string docContent1 = string.Join("|", new List<string>{docContent0});
                GenericDialog.ShowInfo(178, this, docSummary, docContent1);
            }
        }

        // Attempts to export the current project user settings to a file
        private void OnExportProjectUserSettings_Click(object sender, EventArgs e)
        {
            if (CurrentProject != null && CurrentProject.ProjectUserSettings != null)
            {
                // The grid's column settings are saved before the dialog so the exported file is
                // written after the current layout has been stored.
                _dataViewsContainer.SaveDataGridViewColumnsSettings();

                SaveFileDialog docDlg = new SaveFileDialog
                {
                    Filter = Manager.FileDialogProjectUserSettingsFilter
                };

                if (docDlg.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        // A failed export is logged and shown to the user; the project is not
                        // changed.
                        CurrentProject.ProjectUserSettings.ToXmlFile(docDlg.FileName);
                    }
                    catch (Exception exc)
                    {
                        Log.Error("[OnExportProjectUserSettings_Click] - exception caught", exc);
                        GenericDialog.ShowError(179, this, PlantToolsResources.ErrorText, exc.Message, exc);
                    }
                }
            }
        }

        private void OnForceColumnSettingsToSubClassesMenuItem_Click(object sender, EventArgs e)
        {
            // The focused node is used here, not the node the context menu was opened on.
            TreeListNode node = _viewTreeView.FocusedNode;

            if (CurrentView is ViewHandler viewHandler && node != null)
            {
                viewHandler.ForceColumnSettingsToSubClasses(node);
            }
        }


        // Attempts to import the current project user settings from a file
        private void OnImportProjectUserSettings_Click(object sender, EventArgs e)
        {
            if (CurrentProject != null)
            {
                OpenFileDialog docDlg = new OpenFileDialog
                {
                    Filter = Manager.FileDialogProjectUserSettingsFilter
                };

                if (docDlg.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        // After loading, the grid columns are reloaded from the imported settings;
                        // a failure in either step is logged and shown.
                        CurrentProject.LoadProjectUserSettingsFromFile(docDlg.FileName);

                        _dataViewsContainer.LoadDataGridViewColumnsSettings(true);
                    }
                    catch (Exception exc)
                    {
                        Log.Error("[OnImportProjectUserSettings_Click] - exception caught", exc);
                        GenericDialog.ShowError(180, this, PlantToolsResources.ErrorText, exc.Message, exc);
                    }
                }
            }
        }

        private void OnSettingsToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
        {
            SettingsForm ff = new SettingsForm();

            // A cancelled settings dialog changes nothing; after OK the application restarts if a
            // setting needs it, otherwise the views are refreshed.
            if (ff.ShowDialog() != DialogResult.OK)
                return;

            if (Manager.Instance.NeedsRestart) 
                RestartApplication(true); 
            else
                HandleRefresh();
        }

        private void OnPlantProjectSetupToolMenuItem_Click(object sender, EventArgs e)
        {
            // The setup tool is modal and disposed by the using block; after it closes, the status
            // bar is updated and the data views are reloaded whatever the dialog result.
            using (FenroNor.PlantProjectSetup.PlantProjectSetup.PlantProjectSetup ff = new FenroNor.PlantProjectSetup.PlantProjectSetup.PlantProjectSetup(ModuleKey.PlantDataManagerEXE, PlantToolsResources.ApplicationIconPDM))
            {
                ff.ShowDialog();
                UpdateStatusBar();

                // Update all the project parts
                ReloadDataViews();
            }
        }
        #endregion
    }
}
