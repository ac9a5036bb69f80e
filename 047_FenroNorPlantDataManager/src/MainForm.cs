/*
 * Handles the main form's events for project data changes, find and replace, startup, keyboard
 * saving, the view and drawing trees, column settings and the settings and setup dialogs, and
 * routes each event to the project, its active part or the data views container. The
 * _isUpdatingData flag and the _modifiedPlantObjectIds list work together: change IDs that arrive
 * while an update is in progress are buffered and merged into the next group-change refresh.
 * Before several refreshes a preferred startup node path is stored on the view handler and cleared
 * afterwards, so the rebuilt tree reopens at that path. Grid column settings are saved before any
 * action that switches or leaves the current grid.
 */
namespace FenroNor.PlantDataManager
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Linq;
    using System.Windows.Forms;

    using AcPlantCommon;
    using AcPlantCommon.Enums;

    using log4net;

    using DataCacheLibrary;
    
    using PDS = DocumentFormat.OpenXml.Spreadsheet;

    using PlantProjectConfig;
    using PlantProjectConfig.Configs.ReportSettings;
    using PlantProjectConfig.Configs.PDMSettings.Utils;

    using DevExpress.Skins;
    using DevExpress.Utils.Drawing;
    using DevExpress.XtraBars.Docking;
    using DevExpress.XtraEditors;
    using DevExpress.XtraGrid;
    using DevExpress.XtraReports.UI;
    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.Columns;
    using DevExpress.XtraTreeList.Nodes;

    using PlantDataManager.Forms;
    using PlantDataManager.Helpers;
    using PlantDataManager.Properties;
    using PlantDataManager.Themes;

    using PlantDataManagerCommon;

    using PlantToolResources.Resources;

    using PlantToolsCommon;

    using PlantToolsAllModule;

    using PlantToolsDXExtensions;
    using PlantToolsDXExtensions.PropertiesEditor.Editors;

    using TextEditorLibrary.LicenseProviders;

    /// <summary> 
    /// Provides a GUI for the <see cref="Plant">plant hierarchy</see>
    /// </summary>
    internal partial class MainForm : XtraFormWithHelpButton, IPalettesControler
    {
        #region Instance Methods

        /// <summary>
        /// Branches on the change type: group changes force an incremental sync, refresh tags and
        /// push the affected IDs to the data views, while additions, removals and class changes
        /// rebuild the current view and keep or move the selection. Every call that is not buffered
        /// then refreshes the save buttons and the relationships palette, including change types
        /// that match no branch.
        /// </summary>
        private void OnProject_DataChangesEvent(object sender, PlantObjectChangesEventArgs e)
        {
            if (_isUpdatingData)
            {
                //UpdateCurrentDataView is called by UpdateData, which would lead to infinite recursion if called again from here
                //The effect is as if we weren't here, save the change, and have code already in progress call UpdateCurrentDataView
                _modifiedPlantObjectIds.AddRange(e.ObjectIds);
                // Returning here also skips the toolbar and palette refresh at the end. The
                // buffered IDs are merged back only in the ObjectGroupChange branch, so they wait
                // until the next group change arrives.
                return;
            }
            else
            {
                if (e.ChangeType == ChangeType.ObjectGroupChange)
                {
                    // A copy is taken so buffered IDs can be appended without altering the event's
                    // own collection.
                    List<PlantObjectId> objectIds = new List<PlantObjectId>(e.ObjectIds);

                    var changesManager = CurrentProject.ActivePart.ChangesManager;
                    // Reading the flag and then resetting it makes the skip one-shot: one group
                    // change bypasses forced propagation, and the next group change propagates
                    // again unless the flag is set again.
                    var skipForceSyncPropagationOnce = changesManager.SkipForceSyncPropagationOnce;
                    changesManager.SkipForceSyncPropagationOnce = false;
                    if (!skipForceSyncPropagationOnce)
                    {
                        //Force propagation latest shared data and rebuild caches and relations
                        try
                        {
                            // Setting the flag while InitializeIncremental runs means any change
                            // event it raises is buffered instead of processed recursively; the
                            // finally clears the flag even when initialization throws.
                            _isUpdatingData = true;
                            List<int> rowIds = new List<int>();
                            foreach (PlantObjectId objectId in objectIds)
                            {
                                // Only valid IDs contribute row IDs; for example, the IDs {valid
                                // row 12, invalid, valid row 40} give the list [12, 40].
                                if (objectId.IsValid)
                                {
                                    rowIds.Add((int)objectId.RowId);
                                }
                            }
                            changesManager.InitializeIncremental(rowIds, true);
                        }
                        finally
                        {
                            _isUpdatingData = false;
                        }
                    }

                    //Refresh TagManager
                    try
                    {
                        // The tag manager may be absent. A refresh failure is only logged as a
                        // warning, so the data views are still refreshed after it.
                        CurrentProject.ActivePart.TagManager?.RefreshData();
                    }
                    catch (Exception ex)
                    {
                        Log.Warn($"[OnProject_DataChangesEvent] TagManager.RefreshData: {ex.Message}");
                    }

                    //Refresh DataViews
                    foreach (PlantObjectId objectId in _modifiedPlantObjectIds)
                    {
                        // Merges the buffered IDs without duplicates; for example, event IDs {A,
                        // B} and buffered IDs {B, C} give {A, B, C}.
                        if (!objectIds.Contains(objectId))
                        {
                            objectIds.Add(objectId);
                        }
                    }
                    // Cleared so the same buffered IDs are not sent again with a later group
                    // change.
                    _modifiedPlantObjectIds.Clear();

                    //Notify the DataViewsContainer of the data change
                    _dataViewsContainer.HandleObjectsDataChanged(objectIds);
                    // The trees are repainted so their node colors, drawn from each node's change
                    // status, show the new data.
                    _drawingsTreeView.Invalidate();
                    _viewTreeView.Invalidate();
                }
                else if (e.ChangeType == ChangeType.ObjAddition)
                {
                    // Only the first change entry is read, and the cast throws
                    // InvalidCastException if that entry is not a PlantObjectAddedInfo.
                    PlantObjectAddedInfo plantObjectAddedInfo = (PlantObjectAddedInfo)e.Changes[0];
                    try
                    {
                        // Layout is suspended while the view is rebuilt; the finally resumes it
                        // even if the refresh throws.
                        _viewTreeView.SuspendLayout();
                        if (CurrentView.ViewType == DataViewType.ProjectData ||
                           CurrentView.ViewType == DataViewType.DrawingData ||
                           CurrentView.ViewType == DataViewType.ProjectReports)
                        {
                            // The selected tree path and the current row's object are captured
                            // before the refresh, which rebuilds the view and loses both.
                            StringCollection path = GetSelectedNodePath();
                            PlantObjectId plantObjectId = _dataViewsContainer.GetCurrentObjectId();
                            if (Manager.Instance.Settings.ViewOptions.JumpToNewlyCreatedObjects)
                            {
                                // With jumping enabled, the saved path is replaced by the new
                                // object's class path, so the refresh opens the tree at the new
                                // object's class.
                                path = plantObjectAddedInfo.ObjClassDefinition.GetClassPath();
                            }

                            ViewHandler viewHandler = CurrentView as ViewHandler;
                            // The refresh reads the preferred path; it is cleared afterwards so
                            // later refreshes do not reopen at this path.
                            viewHandler?.SetPreferredStartupNodePath(path);

                            //Update the current data view
                            ActivePart.RefreshData(true);

                            viewHandler?.SetPreferredStartupNodePath(null);

                            if (Manager.Instance.Settings.ViewOptions.JumpToNewlyCreatedObjects)
                            {
                                //Select the row of the newly added instance
                                if (!_dataViewsContainer.SelectRowForObjectId(plantObjectAddedInfo.PlantObjectId))
                                {
                                    string instructionText = PlantToolsResources.Msg_FailedToJumpToNewlyCreatedObject_MainInstruction;
                                    string msg0 = PlantToolsResources.Msg_FailedToJumpToNewlyCreatedObject_Content0;
                                    // With a single entry the join returns msg0 unchanged.
                                    string message = string.Join("|", new List<string>() { msg0 });
                                    GenericDialog.ShowInfo(174, instructionText, message);
                                }
                            }
                            else
                            {
                                // Without jumping, the row that was current before the refresh is
                                // selected again; the result of that attempt is not checked.
                                _dataViewsContainer.SelectRowForObjectId(plantObjectId);
                            }
                        }                        
                    }
                    finally
                    {
                        _viewTreeView.ResumeLayout();
                    }
                }
                else if (e.ChangeType == ChangeType.ObjRemoval || e.ChangeType == ChangeType.ObjClass)
                {
                    // Removals and class changes rebuild the same three view types. The path is
                    // taken from the first selected node, so the tree reopens where it was.
                    if (CurrentView.ViewType == DataViewType.ProjectData ||
                        CurrentView.ViewType == DataViewType.DrawingData ||
                        CurrentView.ViewType == DataViewType.ProjectReports)
                    {
                        StringCollection path = ViewHandler.GetNodePath(_viewTreeView.Selection.FirstOrDefault());
                        ViewHandler viewHandler = CurrentView as ViewHandler;
                        viewHandler?.SetPreferredStartupNodePath(path);

                        CurrentProject.ActivePart.RefreshData(true);

                        viewHandler?.SetPreferredStartupNodePath(null);
                    }
                }
            }

            // Both toolbar buttons are recomputed after each handled change, so saving or undoing
            // follows the project's current state.
            _saveToolStripBtn.Enabled = Manager.Instance.CurrentProject.HasUnsavedChanges;
            _removeUserChanges.Enabled = CurrentProject.HasCurrentUserChanges();

            //Refresh the relationships palette
            UpdateRelationshipsPalette();

            // Refresh tag conflicts if the panel is visible and changes were committed.
            if (e.ChangeType == ChangeType.ObjectGroupChange
                && _tagConflictsDockPanel != null
                && _tagConflictsDockPanel.Visibility != DockVisibility.Hidden)
            {
                // The conflicts refresh runs only for group changes and only while the panel is
                // not Hidden, which includes an auto-hidden panel.
                ScheduleTagConflictsRefresh();
            }
        }

        /// <summary>
        /// A new current data view needs both the data view editor and the drawing check marks
        /// brought in line with it.
        /// </summary>
        private void OnProject_CurrentDataViewChanged(object sender, EventArgs e)
        {
            //Update the current plant object and data views
            UpdateCurrentDataView();
            UpdateSelectedDrawings();
        }

        /// <summary>
        /// Unlike the data change handler, this scan needs the panel to be fully Visible, so an
        /// auto-hidden panel is not rescanned when the part changes; scan errors are only logged.
        /// </summary>
        private void OnProject_ActivePartChanged(object sender, EventArgs e)
        {
            UpdateActiveProjectPart();

            // Auto-trigger conflict scan if the panel is open
            try
            {
                if (_tagConflictsDockPanel != null && _tagConflictsDockPanel.Visibility == DockVisibility.Visible)
                {
                    BeginBackgroundTagConflictScan(false);
                }
            }
            catch (Exception ex) { Log.Warn($"[OnProject_ActivePartChanged] tag conflict scan: {ex.Message}"); }
        }

        /// <summary>
        /// Forwards the manager's status text and completion flag to the form's progress display.
        /// </summary>
        private void OnProjectManager_OperationStatusChanged(object sender, StatusEventArgs e)
        {
            ReportProgress(e.StatusDescription, e.IsComplete);
        }

        /// <summary>
        /// Find and replace share one form; the flag selects replace mode.
        /// </summary>
        private void OnFindToolStripButton_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ShowFindForm(false);
        }

        private void OnReplaceToolStripButton_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ShowFindForm(true);
        }
            
        /// <summary>
        /// Walks every match from the root of the view tree and writes the replace string into each
        /// editable cell through the changes manager. It then selects the first match and reports
        /// how many cells were replaced.
        /// </summary>
        private void OnFindForm_ReplaceAllEvent(object sender, EventArgs e)
        {
            ViewHandler currentHandler = CurrentView as ViewHandler;
            // Nothing runs without a view handler that supports find and replace and a tree with
            // at least one node.
            if (currentHandler == null || _viewTreeView.Nodes.Count == 0 || !currentHandler.SupportsFindAndReplace)
            {
                return;
            }
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                FindReplaceInfo findInfo = _findForm.FindInfo;
                TreeListNode rootNode = _viewTreeView.Nodes[0];
                if (rootNode != null)
                {
                    int rowReplacements = 0;
                    string currentColumnName = null;

                    // The current cell is used only to limit the search to its column when
                    // SearchAllFields is off; the row index is not used here.
                    _dataViewsContainer.GetCurrentCellInfo(out var rowIndex, out var columnName);

                    if (!findInfo.SearchAllFields)
                    {
                        currentColumnName = columnName;
                    }
                    FindContext firstFind = null;
                    // The search starts at the root node, row 0, with no property. Each later Find
                    // starts from the previous match's node, row and property, so the loop ends
                    // only when Find returns null.
                    FindContext findContext = currentHandler.Find(new FindContext(rootNode, 0, null), null, findInfo, currentColumnName);
                    firstFind = findContext;
                    while (findContext != null)
                    {
                        // A node without data yields no replacement, but the search still moves on
                        // from its context.
                        AqaDataView dataView = currentHandler.GetData(findContext.TreeNode);
                        if (dataView != null)
                        {
                            AqaRowView rowView = dataView[findContext.RowIndex];
                            if (rowView != null)
                            {
                                try
                                {
                                    AqaDataRow dataRow = rowView.Row as AqaDataRow;
                                    if (dataRow != null)
                                    {
                                        AqaDataColumn dataColumn = (AqaDataColumn)dataView.Table.Columns[findContext.Property];

                                        var undecoratedName = StringUtils.GetUndecoratedColumnName(dataColumn.ColumnName);

                                        // A cell is skipped if its column is read-only, related, a
                                        // tag column, To or From, if its value is acquired from an
                                        // external application, or if the replace string does not
                                        // fit its data type. The acquisition mode is looked up by
                                        // the undecorated column name, while SetNewData gets the
                                        // decorated property name.
                                        if (!dataColumn.ReadOnly && !dataColumn.IsRelatedColumn && !dataColumn.IsTagColumn &&
                                            dataColumn.ColumnName != "To" && dataColumn.ColumnName != "From" &&
                                            ActivePart.ChangesManager.GetAcquisitionMode(dataRow.PlantObjectId, undecoratedName) != AcquisitionMode.ExternalApplication &&
                                            IsDataTypeMatch(findInfo.ReplaceString, dataView.Table.Columns[findContext.Property].DataType))
                                        {
                                            object replaceValue = findInfo.ReplaceString;
                                            // The replace string is passed as is; IsDataTypeMatch
                                            // has only checked that it fits the column's type.
                                            CurrentProject.ActivePart.ChangesManager.SetNewData(dataRow, findContext.Property, replaceValue);
                                            // Counts replaced matches: a row with two matching
                                            // editable columns adds two.
                                            ++rowReplacements;
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // The first failure shows an error and stops the walk.
                                    // Replacements already made remain, no summary is shown, and
                                    // the finally still restores the cursor.
                                    GenericDialog.ShowError(this, PlantToolsResources.ErrorText, ex.Message, $"#{175:00000}", GenericDialogIcons.FromErrorObject, ex);
                                    Log.Error(ex.Message, ex);
                                    return;
                                }
                            }
                        }
                        findContext = currentHandler.Find(new FindContext(findContext.TreeNode, findContext.RowIndex, findContext.Property), null, findInfo, currentColumnName);
                    }

                    // When nothing matched, firstFind is null, the selection is left unchanged and
                    // the summary reports zero.
                    if (firstFind != null)
                    {
                        firstFind.TreeNode.Selected = true;
                        _dataViewsContainer.SetCurrentCellInfo(firstFind.RowIndex, firstFind.Property);
                    }

                    //Display a summary message box
                    string msg_ReplaceComplete_MainInstruction = PlantToolsResources.Msg_ReplaceComplete_MainInstruction;
                    string msg_ReplaceComplete_Content0 = string.Format(PlantToolsResources.Msg_ReplaceComplete_Content0, rowReplacements);
                    string msg_ReplaceComplete_Content = string.Join("|", new List<string>() { msg_ReplaceComplete_Content0 });
                    GenericDialog.ShowInfo(176, this, msg_ReplaceComplete_MainInstruction, msg_ReplaceComplete_Content);
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Replaces the current cell only, then moves on to the next match.
        /// </summary>
        private void OnFindForm_ReplaceEvent(object sender, EventArgs e)
        {
            _dataViewsContainer.ReplaceCurrentCellValue(_findForm.FindInfo);
            FindNext(false);
        }

        private void OnFindForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a user close is turned into a hide, so the form keeps its find state and can be
            // shown again; other close reasons let the form close.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                ResetFindInfo();
                e.Cancel = true;
                // The find form's placement is saved to the registry each time it is hidden.
                RegistrySettings.SaveFormSettings(PlantToolsResources.ApplicationPDM_Name, FindFormRegAlias, _findForm, "Software\\FenroNor\\PlantTools\\");
                _findForm.Hide();
            }
        }
       
        private void OnFindForm_FindNextEvent(object sender, EventArgs e)
        {
            FindNext(false);
        }

        /// <summary>
        /// License validity chooses between full initialization and disabling all functions.
        /// Without a license manager neither runs and no startup project is loaded, although menus,
        /// status bar and the update check still run.
        /// </summary>
        private async void OnMainForm_Shown(object sender, EventArgs e)
        {
            Refresh();

            if (Manager.Instance.LicenseManager != null)
            { 
                Manager.Instance.LicenseManager.CheckLicense(true);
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

            if (Manager.Instance.LicenseManager != null && Manager.Instance.LicenseManager.IsLicenseValid)
            {
                string projectFile = Manager.Instance.GetStartupProject();
                if (!string.IsNullOrEmpty(projectFile))
                {
                    // The stored startup project is cleared before it is loaded, so it is used
                    // once only.
                    Manager.Instance.SetStartupProject(string.Empty);
                    await LoadProject(projectFile, false);
                }
            }

            if (FenroNor.PlantProjectConfig.SettingsManager.Instance.PlantToolsSettings.AutomaticUpdateCheck)
            {
                // The module update check depends only on the settings flag, not on the license.
                ModuleVersion.CheckInstalledModules(false, "PDM");
            }
        }

        /// <summary>
        /// On Ctrl+S, open grid and property editors are closed first so pending edits are
        /// committed before saving. The _isSaving check then stops a second save from starting
        /// while an earlier awaited save is still running.
        /// </summary>
        private async void OnMainForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.S && e.Control)
            {
                _dataViewsContainer.CloseEditor();
                Manager.Instance.PropertiesPaletteManager.CloseEditor();

                if (_isSaving)
                {
                    return;
                }

                await SaveCurrentProjectChanges(false, true, false);
            }
        }

        private void OnMainForm_Load(object sender, EventArgs e)
        {
            //Restore last window placement
            if (!RegistrySettings.LoadFormSettings(PlantToolsResources.ApplicationPDM_Name, MainFormRegAlias, this, "Software\\FenroNor\\PlantTools\\"))
            {
                // A failed placement restore is only logged; the form keeps its designer size and
                // position.
                Log.Warn($"[ctor] - LoadFormSettings failed");
            }
            // Each load turns show-all on and writes that value to the settings.
            SetShowAllObjects(true, true);
        }

        /// <summary>
        /// Handle settings changes raised by the settings manager
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event args</param>
        private void OnInstance_SettingsChanged(object sender, SettingsChangedEventArgs e)
        {
            // Only LeanGroupByPropertyUpdate is handled; the button is refreshed from the stored
            // setting without writing it back.
            foreach (var changeType in e.Changes)
            {
                switch (changeType)
                {
                    case SettingsChangeType.LeanGroupByPropertyUpdate:
                        SetShowAllObjects(Manager.Instance.Settings.ViewOptions.ShowAllObjects, false);
                        break;
                }
            }
        }

        /// <summary>
        /// The caption names the action the button offers, so when all objects are shown it offers
        /// showing only changed objects; the setting is written only when it differs from showAll.
        /// </summary>
        private void SetShowAllObjects(bool showAll, bool updateSettings = true)
        {
            if (updateSettings)
            {
                if (showAll != Manager.Instance.Settings.ViewOptions.ShowAllObjects)
                {
                    Manager.Instance.Settings.ViewOptions.ShowAllObjects = showAll;
                }
            }

            _showAllBtn.Caption = Manager.Instance.Settings.ViewOptions.ShowAllObjects
               ? PlantToolsResources.Tooltip_ShowOnlyChangedObjects
               : PlantToolsResources.Tooltip_ShowAllObjects;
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

        /// <summary>
        /// The outgoing grid's column settings are saved before the active part's current data view
        /// is replaced by the chosen item.
        /// </summary>
        private void OnViewsCmbBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (CurrentProject != null)
            {
                Cursor.Current = Cursors.WaitCursor;
                {
                    //Save Data Grid View column settings if any
                    _dataViewsContainer.SaveDataGridViewColumnsSettings();

                    CurrentProject.ActivePart.CurrentDataView = _viewsCmbBox.SelectedItem as ViewHandlerBase;
                }
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Each child of the expanding node is explored before it is shown. Only PDMException is
        /// caught and reported.
        /// </summary>
        private void OnViewsTreeView_BeforeExpand(object sender, BeforeExpandEventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                _viewTreeView.SuspendLayout();
                foreach (TreeListNode node in e.Node.Nodes)
                {
                    ViewHandler.ExploreNode(node);
                }
                _viewTreeView.ResumeLayout();
            }
            catch (PDMException ex)
            {
                GenericDialog.ShowError(177, this, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Paint the background and foreground colors based on the status of the nodes data
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event args</param>
        private void OnViewsTreeView_DrawNode(object sender, CustomDrawNodeCellEventArgs e)
        {
            if (!e.Node.Visible || CurrentView == null)//Avoid CustomDrawNodeCell being fired for non visible nodes and wait for first shown event
            {
                return;
            }

            // When the current view is not a ViewHandler the status stays Unchanged, so the node
            // is drawn with a transparent background.
            ChangeStatus dataStatus = ChangeStatus.Unchanged;
            ViewHandler viewHandler = CurrentView as ViewHandler;
            if (viewHandler != null)
            {
                dataStatus = viewHandler.GetNodeChangeStatus(e.Node);
            }

            if (dataStatus == ChangeStatus.Unchanged)
            {
                e.Appearance.BackColor = Color.Transparent;
            }
            else
            {
                e.Appearance.BackColor = Manager.Instance.GetStatusColor(dataStatus);
                e.Appearance.ForeColor = Utils.ContrastColor(e.Appearance.BackColor);
            }

            if (e.Node.Focused) //Focused rows use the highlight color unless their data has changed
            {
                Skin skin = CommonSkins.GetSkin(LookAndFeel);
                e.Appearance.BackColor = skin.Colors[CommonColors.Highlight];
                e.Appearance.ForeColor = skin.Colors[CommonColors.HighlightText];
                // A changed status overrides the highlight, so a focused modified node keeps its
                // status color with a contrasting text color.
                if (dataStatus != ChangeStatus.Unchanged)
                {
                    e.Appearance.BackColor = Manager.Instance.GetStatusColor(dataStatus);
                    e.Appearance.ForeColor = Utils.ContrastColor(e.Appearance.BackColor);
                }
            }
        }

        private void OnViewsTreeView_NodeMouseClick(object sender, RowCellClickEventArgs e)
        {
            if (e.Button == MouseButtons.Right || e.Button == MouseButtons.Left) // Left is needed to allow double-click custom action
            {
                e.Node.Selected = true;
            }
        }

        /// <summary>
        /// A right click saves the grid column settings, enables the menu items that apply at the
        /// clicked point, and then shows the views menu.
        /// </summary>
        private void OnViewsTreeView_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (CurrentView != null)
                {
                    //Save Data Grid View column settings if any
                    _dataViewsContainer.SaveDataGridViewColumnsSettings();

                    TreeListNode node = _viewTreeView.GetNodeAt(e.X, e.Y);
                    // A view that is not a ViewHandler counts as not using the configured layout,
                    // so the item is enabled whenever a node is under the cursor.
                    _forceColumnSettingsToSubClassesMenuItem.Enabled = node != null && !((CurrentView as ViewHandler)?.UsesConfiguredColumnLayout ?? false);
                    _exportProjectUserSettings.Enabled = CurrentProject.ProjectUserSettings != null && CurrentProject.ProjectUserSettings.HasSettings;

                    if (CurrentView.ViewType != DataViewType.PlantReporter) //Plant Reporter has no context menu for views
                    {
                        _viewsContextMenuStrip.Show(_viewTreeView.PointToScreen(e.Location));
                    }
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
            //Save Data Grid View column settings if any
            _dataViewsContainer.SaveDataGridViewColumnsSettings();
        }

        /// <summary>
        /// The menu opens only over a drawing file node; folders and empty space cancel it. The
        /// selection items appear only when the tree shows check boxes.
        /// </summary>
        private void OnDrawingsContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            TreeListHitInfo hitInfo = _drawingsTreeView.CalcHitInfo(_drawingsTreeView.PointToClient(Control.MousePosition));
            if (!(hitInfo?.Node?.Tag is DrawingFileProjectItem))
            {
                e.Cancel = true;
                return;
            }

            bool showSelectionMenu = _drawingsTreeView.OptionsView.ShowCheckBoxes;
            _dwgSelectionSeparator.Visible = showSelectionMenu;
            _dwgSelectAllMenuItem.Visible = showSelectionMenu;
            _dwgDeselectAllMenuItem.Visible = showSelectionMenu;
            _dwgInvertSelectionMenuItem.Visible = showSelectionMenu;
        }

        private void OnDwgSelectAllMenuItem_Click(object sender, EventArgs e)
        {
            // SelectDrawings takes a select flag and an invert flag: (true, false) checks all,
            // (false, false) clears all, and (false, true) inverts.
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

        /// <summary>
        /// If the checked node is outside the tree's selection, only that drawing or folder is
        /// applied to the active part. Otherwise its checked state is copied to every selected
        /// node. Nothing happens without an active part or while _updatingSelectedDwgs is set.
        /// </summary>
        private void OnDwgsTreeView_AfterCheck(object sender, NodeEventArgs e)
        {
            if (CurrentProject.ActivePart == null || _updatingSelectedDwgs)
            {
                return;
            }

            // The selection is copied into a list so membership of the checked node can be tested.
            List<TreeListNode> selectedNodes = new List<TreeListNode>();
            for (int indx = 0; indx < _drawingsTreeView.Selection.Count; indx++)
            {
                var node = _drawingsTreeView.Selection[indx];
                selectedNodes.Add(node);
            }
            if (!selectedNodes.Contains(e.Node))
            {
                DrawingFileProjectItem item = e.Node.Tag as DrawingFileProjectItem;
                if (item != null)
                {
                    CurrentProject.ActivePart.SelectDrawing(item, e.Node.Checked);
                }
                else
                {
                    FolderProjectItem folder = e.Node.Tag as FolderProjectItem;
                    if (folder != null)
                    {
                        CurrentProject.ActivePart.SelectDrawings(folder, e.Node.Checked);
                    }
                }
            }
            else //Handle muliple selection                                
            {
                // For example, with three drawings selected, checking one of them checks all three
                // and calls SelectDrawing(true) for each, including the node the user clicked.
                bool checkedState = e.Node.Checked;
                foreach (var node in selectedNodes)
                {
                    node.Checked = checkedState;

                    DrawingFileProjectItem item = node.Tag as DrawingFileProjectItem;
                    if (item != null)
                    {
                        CurrentProject.ActivePart.SelectDrawing(item, checkedState);
                    }
                    else
                    {
                        FolderProjectItem folder = node.Tag as FolderProjectItem;
                        if (folder != null)
                        {
                            CurrentProject.ActivePart.SelectDrawings(folder, checkedState);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The handler's stored column settings are reset first, then the container resets the grid
        /// to its defaults.
        /// </summary>
        private void OnResetAllColumnSettingsMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (CurrentView == null)
                {
                    return;
                }

                ViewHandler viewHandler = CurrentView as ViewHandler;
                if (viewHandler != null)
                {
                    viewHandler.ResetAllColumnSettings();
                }

                _dataViewsContainer.ResetColumnSettingsToDefault();
            }
            catch (InvalidOperationException)
            {
                //Can't reset column order when freeze columns are in place
                string msg_UnfreezeBeforeResettingColumnOrder_MainInstruction = PlantToolsResources.Msg_UnfreezeBeforeResettingColumnOrder_MainInstruction;
                string msg_UnfreezeBeforeResettingColumnOrder_Content0 = PlantToolsResources.Msg_UnfreezeBeforeResettingColumnOrder_Content0;
                string msg_UnfreezeBeforeResettingColumnOrder_Content = string.Join("|", new List<string>() { msg_UnfreezeBeforeResettingColumnOrder_Content0 });
                GenericDialog.ShowInfo(178, this, msg_UnfreezeBeforeResettingColumnOrder_MainInstruction, msg_UnfreezeBeforeResettingColumnOrder_Content);
            }
        }

        /// <summary>
        /// The grid's column settings are saved first, so the exported file holds the layout as it
        /// looks now.
        /// </summary>
        private void OnExportProjectUserSettings_Click(object sender, EventArgs e)
        {
            if (CurrentProject != null && CurrentProject.ProjectUserSettings != null)
            {
                //Save Data Grid View column settings if any
                _dataViewsContainer.SaveDataGridViewColumnsSettings();

                SaveFileDialog sfd = new SaveFileDialog() { Filter = Manager.FileDialogProjectUserSettingsFilter };
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        CurrentProject.ProjectUserSettings.ToXmlFile(sfd.FileName);
                    }
                    catch (Exception ex)
                    {
                        // A failed export is logged and shown; the project's settings are not
                        // changed.
                        Log.Error("[OnExportProjectUserSettings_Click] - exception caught", ex);
                        GenericDialog.ShowError(179, this, PlantToolsResources.ErrorText, ex.Message, ex);
                    }
                }
            }
        }

        /// <summary>
        /// Acts on the focused node; a right or left click selects a node before the menu opens.
        /// </summary>
        private void OnForceColumnSettingsToSubClassesMenuItem_Click(object sender, EventArgs e)
        {
            TreeListNode node = _viewTreeView.FocusedNode;
            ViewHandler viewHandler = CurrentView as ViewHandler;
            if (viewHandler != null && node != null)
            {
                viewHandler.ForceColumnSettingsToSubClasses(node);
            }
        }

        private void OnImportProjectUserSettings_Click(object sender, EventArgs e)
        {
            if (CurrentProject != null)
            {
                OpenFileDialog ofd = new OpenFileDialog() { Filter = Manager.FileDialogProjectUserSettingsFilter };
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        CurrentProject.LoadProjectUserSettingsFromFile(ofd.FileName);
                        // After import the grid column settings are reapplied from the loaded
                        // settings.
                        _dataViewsContainer.LoadDataGridViewColumnsSettings(true);
                    }
                    catch (Exception ex)
                    {
                        Log.Error("[OnImportProjectUserSettings_Click] - exception caught", ex);
                        GenericDialog.ShowError(180, this, PlantToolsResources.ErrorText, ex.Message, ex);
                    }
                }
            }
        }

        private void OnSettingsToolStripMenuItem_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SettingsForm settingsForm = new SettingsForm();
            if (settingsForm.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            // A cancelled dialog changes nothing; otherwise settings that need a restart restart
            // the application, and all others refresh the form.
            if (Manager.Instance.NeedsRestart)
            {
                RestartApplication(true);
            }
            else
            {
                HandleRefresh();
            }
        }

        private void OnPlantProjectSetupToolMenuItem_Click(object sender, EventArgs e)
        {
            using (FenroNor.PlantProjectSetup.PlantProjectSetup.PlantProjectSetup plantProjectSetup =
                new FenroNor.PlantProjectSetup.PlantProjectSetup.PlantProjectSetup(
                    ModuleKey.PDMData, PlantToolsResources.ApplicationIconPDM))
            {
                plantProjectSetup.ShowDialog();

                // After the setup dialog closes, the status bar and query views are refreshed
                // whatever the dialog's result.
                UpdateStatusBar();

                ReloadDataViews();
            }
        }

        /// <summary>
        /// Update the query views based if the project has changed
        /// </summary>
        private void ReloadDataViews()
        {
            // Query views are reset on the project. The current view is rebuilt only when it is a
            // query view, reopening at the selected path, which the finally clears. Any failure is
            // only logged, without a dialog.
            try
            {
                // With no project the reset is skipped, but the current view checks below still
                // run.
                CurrentProject?.ResetDataViews(DataViewType.ProjectQuery);
                ViewHandler handler = CurrentView as ViewHandler;
                if (handler == null || handler.ViewType != DataViewType.ProjectQuery)
                {
                    return;
                }

                handler.SetPreferredStartupNodePath(GetSelectedNodePath());
                try
                {
                    UpdateCurrentDataView();
                }
                finally
                {
                    handler.SetPreferredStartupNodePath(null);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }
      
        private void OnHelpToolStripMenuItem_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Manager.Instance.ShowHelp();
        }

        #endregion Instance Methods
    }
}
