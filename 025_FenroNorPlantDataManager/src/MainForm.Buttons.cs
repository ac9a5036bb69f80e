/*
 * Handles the main window's toolbar and menu actions and the drawing tree's painting and sorting.
 * Drawing nodes are coloured by their change status from the active part's changes manager, bolded
 * when their drawing properties changed, and sorted with folders before drawings. View toggles
 * store their state in settings and then update the data views. Refresh can ask whether to save
 * pending changes, and can remember the answer, before it reloads the project and restores the
 * show-all state. Import and calculation updates set _isUpdatingData with a fresh
 * _modifiedPlantObjectIds list, then hand that list to the data views container and refresh the
 * trees and buttons.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.DataCacheLibrary;
using FenroNor.PlantDataManager;
using FenroNor.PlantDataManager.Calculations;
using FenroNor.PlantDataManager.DataImportExport;
using FenroNor.PlantDataManager.DrawingProperties;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using FenroNor.PluginUtils.Calculations;
using DevExpress.Skins;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraPrinting;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace FenroNor.PlantDataManager;

internal partial class MainForm : XtraFormWithHelpButton, IPalettesControler
{
  #region Drawing Properties
  /// <summary>
  /// Returns without showing a dialog when the active part has no properties for this drawing id.
  /// The rules supply the reason a property is read-only. Passing
  /// OnDrawingProperties_PendingChangesChanged keeps tree colours and the Save button in step with
  /// edits made in the dialog.
  /// </summary>
  private void ShowDrawingPropertiesForm(DrawingFileProjectItem dwg)
  {
    CategorizedProperties catProp = ActivePart.GetDrawingProperties(dwg.Id);
    if (catProp == null) { return; }

    DrawingPropertyRules rules = DrawingPropertyRules.ForDrawing(catProp);
    DrawingPropertyEditor editor = new DrawingPropertyEditor(
      ActivePart.ChangesManager,
      dwg.Id,
      status => Manager.Instance.GetStatusColor(status));

    DrawingPropertiesDialog.Show(catProp, rules.GetReadOnlyReason,
      editor, OnDrawingProperties_PendingChangesChanged, false);
  }

  private void OnDrawingProperties_PendingChangesChanged(object sender, EventArgs e)
  {
    try
    {
      // Repainting makes OnDwgsTreeView_DrawNode read the new change statuses. Save is enabled
      // only when a project is open and has unsaved changes.
      _drawingsTreeView?.Invalidate();
      _saveToolStripBtn.Enabled = CurrentProject != null && CurrentProject.HasUnsavedChanges;
    }
    catch (Exception ex)
    {
      Log.Error(ex.Message, ex);
    }
  }

  private void OnMorePropertiesBtn_Click(object sender, EventArgs e)
  {
    // Does nothing without a valid current project.
    if (Manager.Instance.IsCurrentProjectValid)
    {
      ShowCategorizedPropertiesForm(CurrentProject.PlantProject.GetProjectProperties());
      _toolTip.SetToolTip(_morePropertiesBtn, PlantToolsResources.MorePropertiesTooltip);
    }
  }

  private void OnToolStripStatusLbl_DoubleClick(object sender, ItemClickEventArgs e)
  {
    ModuleVersion.CheckInstalledModules(true, "PDM");
  }

  private void OnDwgsTreeView_DrawNode(object sender, CustomDrawNodeCellEventArgs e)
  {
    try
    {
      // Hidden nodes, and every node while the project, the part or either changes manager is
      // missing, keep the tree's default appearance.
      if (!e.Node.Visible || CurrentProject == null || CurrentProject.ChangesManager == null || ActivePart == null || ActivePart.ChangesManager == null)
      {
        return;
      }

      ChangeStatus cs = ChangeStatus.None;
      bool hasPdProps = false;
      // Only drawing nodes get a status. Folder nodes keep None and no bold, so they fall through
      // to the skin colours below.
      if (e.Node.Tag is DrawingFileProjectItem dfpi)
      {
        cs = ActivePart.ChangesManager.GetDrawingChangeStatus(dfpi.Id);
        hasPdProps = ActivePart.ChangesManager.HasDrawingPropertyChanges(dfpi.Id);
      }
      if (hasPdProps)
      {
        e.Appearance.FontStyleDelta = FontStyle.Bold;
      }
      // Unchanged rows use the skin's control text on a transparent background. Changed rows use
      // the status colour with a text colour that contrasts with it.
      if (cs == ChangeStatus.None)
      {
        Skin skin = CommonSkins.GetSkin(LookAndFeel);
        e.Appearance.ForeColor = skin.Colors["ControlText"];
        e.Appearance.BackColor = Color.Transparent;
      }
      else
      {
        e.Appearance.BackColor = Manager.Instance.GetStatusColor(cs);
        e.Appearance.ForeColor = FenroNor.PlantDataManagerCommon.Utils.ContrastColor(e.Appearance.BackColor);
      }

      // Focus applies the skin highlight, but a changed drawing then gets its status colours back,
      // so its status stays visible while focused. Bold from property changes is kept either way.
      if (e.Node.Focused)
      {
        Skin skin = CommonSkins.GetSkin(LookAndFeel);
        e.Appearance.BackColor = skin.Colors["Highlight"];
        e.Appearance.ForeColor = skin.Colors["HighlightText"];

        if (cs != ChangeStatus.None)
        {
          e.Appearance.BackColor = Manager.Instance.GetStatusColor(cs);
          e.Appearance.ForeColor = FenroNor.PlantDataManagerCommon.Utils.ContrastColor(e.Appearance.BackColor);
        }
      }
    }
    catch (Exception ex)
    {
      GenericDialog.ShowError(188, this, PlantToolsResources.ErrorText, ex.Message, ex);
      Log.Error(ex.Message, ex);
    }
  }

  /// <summary>
  /// Null nodes sort first, folders before drawings, and everything else by ordinal comparison of
  /// the first column's text. That comparison is case-sensitive, so "B" comes before "a".
  /// </summary>
  private void OnDrawingsTreeView_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
  {
    int res = 0;
    if (e.Node1 == null && e.Node2 == null)
    {
      res = 0;
    }
    else if (e.Node1 == null)
    {
      res = -1;
    }
    else if (e.Node2 == null)
    {
      res = 1;
    }
    else if (e.Node1.Tag is DrawingFileProjectItem && e.Node2.Tag is FolderProjectItem)
    {
      res = 1;
    }
    else if (e.Node1.Tag is FolderProjectItem && e.Node2.Tag is DrawingFileProjectItem)
    {
      res = -1;
    }
    else
    {
      res = string.CompareOrdinal(e.Node1.GetDisplayText(0), e.Node2.GetDisplayText(0));
    }

    // The whole result is negated for descending order, so in descending order drawings come
    // before folders and null nodes come last.
    e.Result = e.SortOrder == SortOrder.Ascending ? res : -res;
  }
  #endregion

  #region Handling specific buttons

  private async void OnSaveToolStripButton_Click(object sender, ItemClickEventArgs e)
  {
    await SaveCurrentProjectChanges(false, true, false);
  }

  private void OnShowAllBtn_ItemClick(object sender, ItemClickEventArgs e)
  {
    // Flips the stored ShowAllObjects value.
    ShowAllBtn(!Manager.Instance.Settings.ViewOptions.ShowAllObjects);
  }

  private void ShowAllBtn(bool showAllObjects)
  {
    SetShowAllObjects(showAllObjects, true);
    HandleRefresh();
    // Visibility of drawing nodes is applied after the refresh has run.
    SetDrawingNodesVisibility();
  }

  private void OnHideEmptyColumnsBtn_Click(object sender, ItemClickEventArgs e)
  {
    // The toggle's Down state is the source of truth. A failed settings save is only logged, so
    // the caption and columns still update.
    Manager.Instance.Settings.ViewOptions.HideEmptyColumns = _hideEmptyColumnsBtn.Down;
    try
    {
      Manager.Instance.Settings.Save(false);
    }
    catch (Exception ex)
    {
      Log.Error("[OnHideEmptyColumnsBtn_Click]", ex);
    }
    // The caption names what the next click does: while columns are hidden it offers to show them.
    _hideEmptyColumnsBtn.Caption = _hideEmptyColumnsBtn.Down
      ? PlantToolsResources.ShowEmptyColumns
      : PlantToolsResources.HideEmptyColumns;

    _dataViewsContainer.HideEmptyColumns();
  }

  private void OnHideRecordsWithoutChangeHistory_ItemClick(object sender, ItemClickEventArgs e)
  {
    // Same pattern as hiding empty columns: store the Down state, save, log failures, then update
    // the views.
    Manager.Instance.Settings.ViewOptions.HideRecordsWithoutChangeHistory = _hideRecordsWithoutChangeHistory.Down;
    try
    {
      Manager.Instance.Settings.Save(false);
    }
    catch (Exception ex)
    {
      Log.Error("[OnHideRecordsWithoutChangeHistoryBtn_Click]", ex);
    }
    _dataViewsContainer.ToggleRecordsWithoutChangeVisibility();
  }

  private async void OnRefreshToolStripButton_Click(object sender, ItemClickEventArgs e)
  {
    // Captured first so the finally block restores it on every exit, including a cancelled dialog
    // or a failed reload.
    bool currentShowAllObjects = Manager.Instance.Settings.ViewOptions.ShowAllObjects;
    try
    {
      bool saveChanges = false;

      PlantProjectConfig.SettingsManager.Instance.PDMSettingsEXE.Save(false);

      // When the user earlier ticked the verification box, the stored option decides without
      // asking: 0 saves, any other value reloads without saving.
      if (Manager.Instance.Settings.OthersSettings.NoSaveChangesDialogOnRefresh)
      {
        saveChanges = Manager.Instance.Settings.OthersSettings.SaveChangesDialogOnRefreshOption == 0;
      }
      else
      {
        bool currentProjectHasPendingDwgPropertyEdits = CurrentProject.ChangesManager != null
          && CurrentProject.ChangesManager.HasUnsavedChanges;
        bool currentProjectHasPendingACPlantChanges = CurrentProject.HasACPChanges;
        bool hasUnsavedLinksChanges = CurrentProject.HasLinksChanges;

        // The dialog appears only when drawing property edits, plant changes or links changes are
        // pending. Otherwise saveChanges stays false.
        if (currentProjectHasPendingDwgPropertyEdits || currentProjectHasPendingACPlantChanges || hasUnsavedLinksChanges)
        {
          int btnClicked = ShowSaveChangesOnRefresh();
          // -1 cancels the refresh: nothing is saved or reloaded, though the finally block still
          // reapplies show-all.
          if (btnClicked == -1)
          {
            return;
          }
          saveChanges = btnClicked == 0;

          // The checkbox state is stored on every answer, while the button is remembered only when
          // it is ticked. For example, ticking it and choosing button 0 makes later refreshes save
          // without asking.
          bool verificationChecked = GenericDialog.VerificationChecked;
          Manager.Instance.Settings.OthersSettings.NoSaveChangesDialogOnRefresh = verificationChecked;
          if (verificationChecked)
          {
            Manager.Instance.Settings.OthersSettings.SaveChangesDialogOnRefreshOption = btnClicked;
          }

          Manager.Instance.Settings.Save(false);
        }
      }

      if (saveChanges)
      {
        // Saving is awaited before the reload so the project is loaded after the save completes.
        await SaveCurrentProjectChanges(false, true, true);
      }

      await OpenAndLoadProject(true);
    }
    finally
    {
      ShowAllBtn(currentShowAllObjects);
    }
  }

  private void OnViewDwgToolStripMenuItem_Click(object sender, EventArgs e)
  {
    // Only a focused drawing node opens a drawing. Folders, or no focus, do nothing.
    if (_drawingsTreeView.FocusedNode?.Tag is DrawingFileProjectItem dfpi)
    {
      ShowDrawing(dfpi);
    }
  }

  private void OnPidRadioBtn_CheckedChanged(object sender, EventArgs e)
  {
    // Column settings are saved before switching parts. Radio index 0 selects PnId and any other
    // index selects Piping. The part is set only when it differs from the active one.
    _dataViewsContainer.SaveDataGridViewColumnsSettings();
    ProjectPartType partType = _radioGroup.SelectedIndex == 0 ? ProjectPartType.PnId : ProjectPartType.Piping;
    if (CurrentProject != null && CurrentProject.ActivePartType != partType)
    {
      CurrentProject.SetActivePartType(partType, DataViewType.ProjectData);
    }
  }

  private void OnExportBtn_Click(object sender, ItemClickEventArgs e)
  {
    try
    {
      TreeListNode selectedNode = _viewTreeView.Selection.FirstOrDefault();
      // Nothing is exported without a selected node in the view tree.
      if (selectedNode == null) { return; }

      ExportDataForm exportDialog = new ExportDataForm();
      // The default name joins the project label and the node's first column, e.g.
      // "Plant1-Pumps.xlsx", in the selected project file's folder. CurrrentProjectPath is then
      // replaced by the project folder before the dialog opens.
      exportDialog.CurrrentProjectPath = Path.GetDirectoryName((_prjComboBoxEdit.SelectedItem as ComboBoxProjectItem).Value);
      string exportFilePath = Path.Combine(exportDialog.CurrrentProjectPath, $"{_projectNameLbl.Text}-{selectedNode[0]}.xlsx");
      exportDialog.ExportFilePath = exportFilePath;
      exportDialog.CurrrentProjectPath = CurrentProject.ProjectFolder;
      if (exportDialog.ShowDialog(this) == DialogResult.OK)
      {
        exportFilePath = exportDialog.ExportFilePath;
        // A .csv path is kept. Any other non-.xlsx path gets .xlsx, so "out.txt" becomes
        // "out.xlsx" and "out" becomes "out.xlsx".
        if (exportFilePath.EndsWith(".csv", StringComparison.InvariantCultureIgnoreCase))
        {
          exportFilePath = exportDialog.ExportFilePath;
        }
        else if (!exportFilePath.EndsWith(".xlsx", StringComparison.InvariantCultureIgnoreCase))
        {
          exportFilePath = Path.Combine(Path.GetDirectoryName(exportFilePath) ?? string.Empty, Path.GetFileNameWithoutExtension(exportFilePath) + ".xlsx");
        }

        // When the selected handler is not a ViewHandler, the cast passes null to the progress
        // form.
        ViewHandlerBase viewHandlerBase = _viewsCmbBox.SelectedItem as ViewHandlerBase;
        ViewConfiguration viewConfiguration = _dataViewsContainer.GetViewConfiguration();
        using (var exportForm = new ExportProgressForm(exportFilePath, exportDialog._includeChildNodes, selectedNode, viewHandlerBase as ViewHandler, viewConfiguration))
          exportForm.ShowDialog(this);
      }
    }
    catch (Exception ex)
    {
      GenericDialog.ShowError(189, this, PlantToolsResources.ErrorText, ex.Message, ex);
      Log.Error(ex.Message, ex);
    }
  }

  private void OnImportBtn_Click(object sender, ItemClickEventArgs e)
  {
    try
    {
      string projectFolder = Path.GetDirectoryName((_prjComboBoxEdit.SelectedItem as ComboBoxProjectItem).Value);
      OpenFileDialog ofd = new OpenFileDialog
      {
        Title = PlantToolsResources.ImportFromDlgTitle,
        Filter = $"{PlantToolsResources.DataFilesFilter}|{PlantToolsResources.FileDialog_ExcelFile_Filter}|{PlantToolsResources.CsvFilesFilter}"
      };
      // The selected project's folder is used as the starting directory only when it exists.
      if (!string.IsNullOrEmpty(projectFolder) && Directory.Exists(projectFolder))
      {
        ofd.InitialDirectory = projectFolder;
      }

      if (ofd.ShowDialog() == DialogResult.OK)
      {
        ImportProgressForm importProgress = null;
        ImportDataForm importDataDialog = null;
        string importFilePath = ofd.FileName;

        System.IO.FileStream fileStream = null;
        // Only .xlsx files are opened here so their worksheets can be listed. Other files go to
        // the progress form by path alone.
        if (importFilePath.EndsWith(".xlsx", StringComparison.OrdinalIgnoreCase))
        {
          fileStream = new System.IO.FileStream(importFilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
          List<string> spreadsheets = ImportUtils.GetSpreadsheets(fileStream, out DocumentFormat.OpenXml.Packaging.SpreadsheetDocument spreadsheetDocument, out int excelColumnsCount, this);

          // Ask the user what spreadsheets to import.
          importDataDialog = new ImportDataForm();
          importDataDialog.InitializeData(spreadsheets);
          // Cancelling disposes the stream and document and returns before any import batch
          // begins.
          if (importDataDialog.ShowDialog(this) != DialogResult.OK)
          {
            fileStream.Dispose();
            spreadsheetDocument?.Dispose();
            return;
          }
          bool importAllWorksheets = importDataDialog.ImportAllWorksheets;
          // Uses the user's chosen sheets when selection mode is on, otherwise every listed sheet.
          List<string> seletectedWorksheets = importDataDialog.ImportSelectedWorksheets ? importDataDialog.SelectedWorksheets : spreadsheets;
          importProgress = new ImportProgressForm(importFilePath, spreadsheetDocument, seletectedWorksheets, importAllWorksheets, excelColumnsCount);
        }
        else
        {
          importProgress = new ImportProgressForm(importFilePath);
        }
        importProgress.Owner = this;
        // The finally block ends the batch and refreshes views even if the progress dialog throws.
        BeginImportBatch();
        try
        {
          importProgress.ShowDialog(this);
        }
        finally
        {
          FinalizeImportRefresh();
        }

        if (fileStream != null)
        {
          fileStream.Dispose();
        }
      }
    }
    catch (Exception ex)
    {
      GenericDialog.ShowError(190, this, PlantToolsResources.ErrorText, ex.Message, ex);
      Log.Error(ex.Message, ex);
    }
  }

  /// <summary>
  /// Call before a batch of data writes; ends with <see cref="FinalizeImportRefresh"/>.
  /// </summary>
  internal void BeginImportBatch()
  {
    // Starts an empty list and raises the updating flag. FinalizeImportRefresh reads and resets
    // both.
    _modifiedPlantObjectIds = new List<PlantObjectId>();
    _isUpdatingData = true;
  }

  internal void FinalizeImportRefresh()
  {
    // The count is taken before the flag is cleared. With nothing recorded, only the list is reset
    // and all refreshing is skipped.
    bool hadImportedObjects = _modifiedPlantObjectIds != null && _modifiedPlantObjectIds.Count > 0;
    _isUpdatingData = false;

    if (!hadImportedObjects)
    {
      _modifiedPlantObjectIds = new List<PlantObjectId>();
      return;
    }

    try
    {
      try
      {
        // The changes manager is re-initialised with the flag raised, and the flag is cleared
        // again in the finally block even on failure.
        _isUpdatingData = true;
        CurrentProject.ActivePart.ChangesManager.Initialize(true, true);
      }
      finally
      {
        _isUpdatingData = false;
      }

      try
      {
        // A tag refresh failure is only a warning and does not stop the view refresh below.
        CurrentProject.ActivePart.TagManager?.RefreshData();
      }
      catch (Exception ex)
      {
        Log.Warn($"[FinalizeImportRefresh] TagManager.RefreshData: {ex.Message}");
      }

      // The list is swapped before notifying the container, so ids added while the container
      // handles the change go into the new list, not the one being passed.
      List<PlantObjectId> touched = _modifiedPlantObjectIds ?? new List<PlantObjectId>();
      _modifiedPlantObjectIds = new List<PlantObjectId>();
      _dataViewsContainer.HandleObjectsDataChanged(touched);

      _drawingsTreeView.Invalidate();
      _viewTreeView.Invalidate();
      _saveToolStripBtn.Enabled = Manager.Instance.CurrentProject.HasUnsavedChanges;
      _removeUserChanges.Enabled = CurrentProject.HasCurrentUserChanges();
      UpdateRelationshipsPalette();
      // Tag conflicts are rescheduled only when the panel exists and is not hidden.
      if (_tagConflictsDockPanel != null && _tagConflictsDockPanel.Visibility != DockVisibility.Hidden)
      {
        ScheduleTagConflictsRefresh();
      }
    }
    catch (Exception ex)
    {
      Log.Error("[FinalizeImportRefresh]", ex);
      // After a failure the list is emptied so the next batch starts clean.
      _modifiedPlantObjectIds = new List<PlantObjectId>();
    }
  }

  private async void OnCloseProjectBtn_Click(object sender, ItemClickEventArgs e)
  {
    await HandleClose();
  }

  private void OnFreezePanesToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
  {
    try
    {
      // The caption doubles as the freeze state. Any caption other than these two resources does
      // nothing.
      if (_freezePanesToolStripMenuItem.Caption == PlantToolsResources.FreezePanes)
      {
        _dataViewsContainer.FreezeFocusedColumn();
        _freezePanesToolStripMenuItem.Caption = PlantToolsResources.UnfreezePanes;

      }
      else if (_freezePanesToolStripMenuItem.Caption == PlantToolsResources.UnfreezePanes)
      {
        _dataViewsContainer.UnfreezeColumns();
        _freezePanesToolStripMenuItem.Caption = PlantToolsResources.FreezePanes;
      }
    }
    catch (Exception ex)
    {
      GenericDialog.ShowError(192, this, PlantToolsResources.ErrorText, ex.Message, ex);
      Log.Error(ex.Message, ex);
    }
  }

  private void OnFreezeFirstColumnToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
  {
    // When columns are frozen they are unfrozen first; the second check then sees the Freeze
    // caption and freezes the first column. Starting from either caption, this ends with only the
    // first column frozen.
    if (_freezePanesToolStripMenuItem.Caption == PlantToolsResources.UnfreezePanes)
    {
      _dataViewsContainer.UnfreezeColumns();
      _freezePanesToolStripMenuItem.Caption = PlantToolsResources.FreezePanes;
    }

    if (_freezePanesToolStripMenuItem.Caption == PlantToolsResources.FreezePanes)
    {
      _dataViewsContainer.FreezeFirstColumn();
      _freezePanesToolStripMenuItem.Caption = PlantToolsResources.UnfreezePanes;
    }
  }

  private void OnEditCalculationsToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
  {
    // Declared outside the try block so the finally block can close it.
    ICollaborationUtils collaborationUtils = null;

    try
    {
      if (CurrentProject == null) { return; }

      collaborationUtils = SettingsManager.Instance.CollaborationUtils;
      // Collaboration projects need a successful login. On failure this returns, and the finally
      // block still runs CloseZipFile and re-enables the file monitor.
      if (collaborationUtils?.IsCollaborationProject() == true)
      {
        collaborationUtils.Start(Manager.Instance.Settings.AutoCADVersion);
        if (!collaborationUtils.EnsureProjectLoggedIn())
        {
          Log.Warn("Cloud project login failed or was cancelled.");
          collaborationUtils.Close();
          return;
        }
      }

      if (!SettingsManager.Instance.OpenZipFile()) { return; }

      // The file change monitor stays off while the calculations dialog is open. The finally block
      // turns it back on for every exit from the try block, including the early returns.
      FileChangeMonitor.Enabled = false;
      new CalculationsForm(CurrentProject.PlantProject, CurrentProject.CalculationsManager).ShowDialog();

      // save the calculations configurations  
      SettingsManager.Instance.CalculationConfigurationCollection.Save(false);
    }
    catch (Exception ex)
    {
      Log.Error($"[OnEditCalculationsToolStripMenuItem_Click] - exception", ex);
      GenericDialog.ShowError(193, this, PlantToolsResources.ErrorText, ex.Message, ex);
    }
    finally
    {
      SettingsManager.Instance.CloseZipFile();
      collaborationUtils?.Close();
      FileChangeMonitor.Enabled = true;
    }
  }

  private void OnUpdateCalculationsToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
  {
    // Needs a project with a links manager. Otherwise it returns before touching the flag or list.
    if (CurrentProject?.LinksManager == null) { return; }

    // The same bracketing as BeginImportBatch, done inline.
    _modifiedPlantObjectIds = new List<PlantObjectId>();
    _isUpdatingData = true;

    try
    {
      Cursor.Current = Cursors.WaitCursor;

      UpdateCalculationsResult updateCalculationsResult = CurrentProject.CalculationsManager.UpdateCalculationsInProject();

      UpdateCalculationsResultsForm updateCalculationsResultsForm = new UpdateCalculationsResultsForm();
      updateCalculationsResultsForm.ShowResults(updateCalculationsResult);
      updateCalculationsResultsForm.ShowDialog();
    }
    catch (Exception ex)
    {
      GenericDialog.ShowError(194, PlantToolsResources.ErrorText, ex.Message, ex);
      Log.Error(ex.Message, ex);
    }
    finally
    {
      Cursor.Current = Cursors.Default;
      _isUpdatingData = false;
      // Unlike FinalizeImportRefresh, the ids are passed to the container even after a failure or
      // when the list is empty. The list is reset only after the refresh.
      _dataViewsContainer.HandleObjectsDataChanged(_modifiedPlantObjectIds);

      _drawingsTreeView.Invalidate();
      _viewTreeView.Invalidate();
      _saveToolStripBtn.Enabled = Manager.Instance.CurrentProject.HasUnsavedChanges;
      _removeUserChanges.Enabled = CurrentProject.HasCurrentUserChanges();
      UpdateRelationshipsPalette();

      _modifiedPlantObjectIds = new List<PlantObjectId>();
    }
  }
  #endregion

}
