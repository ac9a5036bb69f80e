/*
 * Holds the main form's menu, toolbar and project combo box handlers. License commands go through
 * Manager.Instance.LicenseManager, and most of them then re-check license validity to run one-time
 * initialization, enable or disable functionality and refresh the menus. A project switch starts
 * at the combo box's SelectedValueChanged handler and goes into OpenAndLoadProject. That method
 * resolves special entries (browse for a file, collaboration project, vault project), updates the
 * MRU list and awaits LoadProject. The _internalProjectChange flag and the subscribe/unsubscribe
 * helpers stop the combo box from re-entering while this runs. Several handlers register a
 * preferred startup node path on the ViewHandler before UpdateCurrentDataView and clear it
 * afterwards, so a single data load lands on the wanted node.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Reflection;
using System.Collections.Generic;
using log4net;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using FenroNor.PlantToolResources.Resources;
using FenroNor.AcPlant.ACP;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.DevExpressUtils;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantCommonUI;
using FenroNor.PlantLinkCommon;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using FenroNor.Swp;

namespace FenroNor.PlantDataManager
{
  internal partial class MainForm : XtraFormWithHelpButton, IPalettesControler
  {
    /// <summary>
    /// Drops the current project's ProjectQuery data views and rebuilds the grid only when the
    /// active view is the project query view, restoring the node that was selected before.
    /// Exceptions are logged and not rethrown, so a failed reload leaves the form running with
    /// whatever view state remains.
    /// </summary>
    private void ReloadDataViews()
    {
      // Ensure the query tab is reinitialized after the project context has
      // been switched. Requested by ourselves, and updated to persist our current selection
      // after the console is closed.
      try
      {
        // With no project open the reset is skipped, but the active-view check below still runs.
        CurrentProject?.ResetDataViews(DataViewType.ProjectQuery);

        // Force re-init of the grid by re-setting the current tab.
        if (CurrentView is ViewHandler viewHandler && viewHandler.ViewType == DataViewType.ProjectQuery)
        {
          // ── Register our persisted selection as the preferred startup path ──
          // OnDataViewsContainer_UpdateDataForDataViewTypeRequested will pick
          // this up via TakePreferredStartupNodePath when it runs UpdateCurrentDataView.
          // This avoids a double data query: the default path would first load
          // the default startup node and then reload the selected node.
          viewHandler.SetPreferredStartupNodePath(GetSelectedNodePath());

          // The inner try/finally clears the preferred path even if UpdateCurrentDataView throws,
          // so a stale path cannot steer a later, unrelated load.
          try
          {
            UpdateCurrentDataView();
          }
          finally
          {
            viewHandler.SetPreferredStartupNodePath(null);
          }
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
      }
    }

    private void OnHelpToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
    {
      Manager.Instance.ShowHelp();
    }

    /// <summary>
    /// ClearDoNotShowSoonAgainDialog is a static call made before the null check, so it runs even
    /// without a license manager. Activation is only attempted when allowed, but validity is
    /// checked either way, so an already valid license also re-enables the features.
    /// </summary>
    private void OnActivateToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
    {
      LicenseManager.ClearDoNotShowSoonAgainDialog();

      if (Manager.Instance.LicenseManager == null)
        return;

      if (Manager.Instance.LicenseManager.IsActivationAllowed)
      {
        Manager.Instance.LicenseManager.Activate();
      }
      if (Manager.Instance.LicenseManager.IsLicenseValid)
      {
        // _initialized lets a form that started without a valid license get its one-time setup on
        // the first successful license command; later commands skip it.
        if (!_initialized)
        {
          Initialize();
        }

        EnableAllFunctionality();
      }
      UpdateMenus();
    }

    /// <summary>
    /// Cancelling the file dialog changes nothing. Only SwpException is caught and shown here; the
    /// wait cursor is reset in finally whether or not the import succeeds.
    /// </summary>
    private void OnImportLicenseToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
    {
      LicenseManager.ClearDoNotShowSoonAgainDialog();

      if (Manager.Instance.LicenseManager == null)
        return;

      OpenFileDialog dlg = new OpenFileDialog { Filter = LicenseManager.FileDialogLicenseFilter };
      if (dlg.ShowDialog() == DialogResult.OK)
      {
        try
        {
          Cursor.Current = Cursors.WaitCursor;
          Manager.Instance.LicenseManager.ImportLicense(dlg.FileName);
          if (Manager.Instance.LicenseManager.IsLicenseValid)
          {
            if (!_initialized)
            {
              Initialize();
            }

            EnableAllFunctionality();
          }
          UpdateMenus();
        }
        catch (SwpException swpExc)
        {
          Log.Error("[OnImportLicenseToolStripMenuItem_Click] - exception caught", swpExc);
          GenericDialog.ShowError(181, this, PlantToolsResources.ErrorText, swpExc.Message, swpExc);
        }
        finally
        {
          Cursor.Current = Cursors.Default;
        }
      }
    }

    /// <summary>
    /// Export does not clear the do-not-show dialog flag. After a successful export the menus are
    /// refreshed first and then all functionality is disabled, without re-checking validity. Only
    /// SwpException is caught.
    /// </summary>
    private void OnExportLicenseToolStripMenuItem1_Click(object sender, ItemClickEventArgs e)
    {
      if (Manager.Instance.LicenseManager == null)
        return;

      SaveFileDialog dlg = new SaveFileDialog { Filter = LicenseManager.FileDialogLicenseFilter };
      if (dlg.ShowDialog() == DialogResult.OK)
      {
        try
        {
          Manager.Instance.LicenseManager.ExportLicense(dlg.FileName);
          UpdateMenus();
          DisableAllFunctionality();
        }
        catch (SwpException swpExc)
        {
          Log.Error("[OnExportLicenseToolStripMenuItem_Click] - exception caught", swpExc);
          GenericDialog.ShowError(182, this, PlantToolsResources.ErrorText, swpExc.Message, swpExc);
        }
      }
    }

    /// <summary>
    /// Any exception from borrowing is shown and logged, and the validity check still runs
    /// afterwards. The UI therefore always ends up matching the remaining license state; unlike
    /// Activate, an invalid license here actively disables functionality.
    /// </summary>
    private void OnBorrowLicenseToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
    {
      LicenseManager.ClearDoNotShowSoonAgainDialog();

      if (Manager.Instance.LicenseManager == null)
        return;

      try
      {
        if (Manager.Instance.LicenseManager.IsBorrowLicenseAllowed)
          Manager.Instance.LicenseManager.BorrowLicense();
      }
      catch (Exception exc)
      {
        GenericDialog.ShowError(183, this, PlantToolsResources.ErrorText, exc.Message, exc);
        Log.Error(exc.Message, exc);
      }

      if (Manager.Instance.LicenseManager.IsLicenseValid)
      {
        if (!_initialized)
        {
          Initialize();
        }

        EnableAllFunctionality();
      }
      else
      {
        DisableAllFunctionality();
      }
      UpdateMenus();
    }

    /// <summary>
    /// Same shape as borrowing: after the return attempt, a license that is no longer valid
    /// disables functionality, and a valid one enables it.
    /// </summary>
    private void OnReturnBorrowedLicenseToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
    {
      LicenseManager.ClearDoNotShowSoonAgainDialog();

      if (Manager.Instance.LicenseManager == null)
        return;

      try
      {
        if (Manager.Instance.LicenseManager.IsReturnBorrowLicenseAllowed)
          Manager.Instance.LicenseManager.ReturnBorrowedLicense();
      }
      catch (Exception exc)
      {
        GenericDialog.ShowError(184, this, PlantToolsResources.ErrorText, exc.Message, exc);
        Log.Error(exc.Message, exc);
      }

      if (Manager.Instance.LicenseManager.IsLicenseValid)
      {
        if (!_initialized)
        {
          Initialize();
        }

        EnableAllFunctionality();
      }
      else
      {
        DisableAllFunctionality();
      }

      UpdateMenus();
    }

    private void OnInfoToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
    {
      // The version shown is the executing assembly's version number, not a product resource
      // string.
      Assembly assembly = Assembly.GetExecutingAssembly();

      string product = PlantToolsResources.ApplicationPDM_About;
      string title = PlantToolsResources.ApplicationPDM_Name;
      string description = PlantToolsResources.ApplicationPDM_Description;
      string version = assembly.GetName().Version.ToString();

      // License fields default to empty strings, so the about box still opens with blank license
      // details when no license manager exists.
      string licenseInfo = string.Empty,
        expirationDateInfo = string.Empty,
        rentalPeriod = string.Empty,
        borrowPeriod = string.Empty,
        supportedVersionsInfo = string.Empty;
      if (Manager.Instance.LicenseManager != null)
      {
        licenseInfo = Manager.Instance.LicenseManager.LicenseInfo;
        expirationDateInfo = Manager.Instance.LicenseManager.ExpirationDateInfo;
        rentalPeriod = Manager.Instance.LicenseManager.RentalPeriod;
        borrowPeriod = Manager.Instance.LicenseManager.BorrowPeriod;
        supportedVersionsInfo = Manager.Instance.LicenseManager.SupportedVersionsInfo;
      }
      using (AboutBox aboutBox = new AboutBox(product, title, version, licenseInfo, description,
        expirationDateInfo, rentalPeriod, borrowPeriod, supportedVersionsInfo))
      {
        aboutBox.ShowDialog();
      }

    }

    private void OnHelpToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
    {
      // Refreshing on drop-down keeps the license menu items' states current at the moment the
      // menu is shown.
      UpdateMenus();
    }

    private void OnExitToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
    {
      Close();
    }

    private async void OnImportDataCacheToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
    {
      // The import needs an open project with a non-empty project file path; otherwise the click
      // is ignored.
      if (CurrentProject == null || string.IsNullOrEmpty(CurrentProject.ProjectFilePath))
        return;

      // Execute the data cache import
      var importCommand = new ImportDataCacheCommand(CurrentProject, this);
      // The await frees the UI thread during the import, and execution resumes on the form's
      // thread for the cache reload and refresh below.
      string result = await importCommand.ExecuteAsync();

      // If user cancelled or no files were imported, return early
      if (result == null)
        return;

      // Force a full (re)load from disk, even when datacache_* entries already exist.
      CurrentProject.ReloadDataCaches();

      // Refresh the current view to show newly imported data
      HandleRefresh();
    }

    private void OnCleanupDocumentLinksMenuItem_Click(object sender, ItemClickEventArgs e)
    {
      // No doc links exist for .NET Core
    }

    private void OnAddNGNPOToolStripBtn_Click(object sender, ItemClickEventArgs e)
    {
      // Both add buttons share AddNPO and differ only in the flag: false here, true for the other
      // button.
      AddNPO(false);
    }

    private void OnAddGNPOBtn_Click(object sender, ItemClickEventArgs e)
    {
      AddNPO(true);
    }

    private void OnRelTypesToolStripButton_Click(object sender, ItemClickEventArgs e)
    {
      // This call may leave CurrentACPDatabase null, in which case nothing is shown.
      CheckCreateACPDatabaseForRelationshipTypes();

      if (CurrentACPDatabase == null)
        return;

      ACPRelationshipTypes acpRelationshipTypes = new ACPRelationshipTypes(CurrentACPDatabase.RelationshipTypes);
      using (RelationshipTypesForm reltypesForm = new RelationshipTypesForm(acpRelationshipTypes,
        CurrentDatabase.GetRootClassDefiniton(true), PlantToolsResources.ApplicationPDM_Name, true, true))
      {
        reltypesForm.ShowDialog();
        // The change event is raised after the dialog closes whatever the dialog result. The
        // cached relationship types are then reset so the next access reads the edited set.
        ACPDatabase.RaiseACPRelationshipTypesChanged(acpRelationshipTypes, ACPRelationshipTypesChangedArgs.CollaborationMode.GlobalExport, ProjectPartType.Unknown);
        CurrentACPDatabase.ResetRelationshipTypes();
      }
    }

    // ------------------------------------------------------------------------
    private void OnRelationshipsPaletteManager_SelectObjectEvent(object sender, PlantObjectSelectionEventArgs e)
    {
      // Layout of the view tree is suspended for the whole handler; the finally resumes it on
      // every path, including the early returns.
      try
      {
        _viewTreeView.SuspendLayout();

        // A null object id returns without touching the current selection, though finally still
        // resumes the layout.
        if (e.ObjectId.IsNull)
        {
          // We want to issue an unselect, but we cannot because it causes 
          // a focus change (apparently).
          return;
        }

        // Only the project/drawing data views and their PP variants navigate to the selected
        // object; any other active view ignores the selection.
        if (CurrentView.ViewType == DataViewType.ProjectData || 
            CurrentView.ViewType == DataViewType.DrawingData ||
            CurrentView.ViewType == DataViewType.ProjectDataPP || 
            CurrentView.ViewType == DataViewType.DrawingDataPP)
        {
          IClassDefinition objClass = CurrentDatabase.GetObjectClass(e.ObjectId);
          if (objClass == null)
            return;

          // The object's class path serves as the node path in the view tree, so the view moves to
          // the node of that object's class.
          StringCollection path = objClass.GetClassPath();

          // Register the target path so that any structure reset triggered inside
          // UpdateCurrentDataView (which checks TakePreferredStartupNodePath) will
          // land directly on the right node instead of doing a default-load first.
          ViewHandler engine = CurrentView as ViewHandler;
          // The as-cast yields null for views that are not a ViewHandler; the update then runs
          // without a preferred path.
          engine?.SetPreferredStartupNodePath(path);

          UpdateCurrentDataView();

          // Clear the preference in case OnDataViewsContainer_UpdateDataForDataViewTypeRequested
          // was not triggered (e.g. same-path load), so it cannot affect a later unrelated load.
          engine?.SetPreferredStartupNodePath(null);

          // The row is selected only after the data update, because the grid holds the object's
          // rows only once its class node is loaded. The palettes are refreshed afterwards so they
          // show the newly selected row.
          _dataViewsContainer.SelectRowForObjectId(e.ObjectId);
          UpdatePropertiesPalette();
          UpdateRelationshipsPalette();
        }
      }
      finally
      {
        _viewTreeView.ResumeLayout();
      }
    }

    /// <summary>
    /// Does nothing without a links manager. Any exception is shown and logged, and the cursor is
    /// restored in finally.
    /// </summary>
    private void OnUpdateLinksToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
    {
      if (CurrentProject != null && CurrentProject.LinksManager != null)
      {
        try
        {
          Cursor.Current = Cursors.WaitCursor;

          UpdateLinksResult updateLinksResult = CurrentProject.LinksManager.UpdateLinks();

          UpdateLinksResultsForm frm = new UpdateLinksResultsForm();
          frm.ShowResults(updateLinksResult);
          frm.ShowDialog();
        }
        catch (Exception exc)
        {
          GenericDialog.ShowError(185, this, PlantToolsResources.ErrorText, exc.Message, exc);
          Log.Error(exc.Message, exc);
        }
        finally
        {
          Cursor.Current = Cursors.Default;
        }
      }
    }

    private void OnPlantLinkToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
    {
      // Both link menu items are enabled only while a project with a links manager is open.
      bool isLinksManagerAvailable = CurrentProject != null && CurrentProject.LinksManager != null;
      _linkConfigurationsToolStripMenuItem.Enabled = isLinksManagerAvailable;
      _updateLinksToolStripMenuItem.Enabled = isLinksManagerAvailable;
    }

    private void OnLinkConfigurationsToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
    {
      // Always open zip for .NET Core since we never cache disk links, to ensure case-sensitivity is respected
      if (CurrentProject == null)
        return;

      // For a collaboration project, login has to succeed before any zip access. On failure the
      // utils are closed and the method returns before the try block, so none of the cleanup below
      // runs.
      ICollaborationUtils collabUtils = SettingsManager.Instance.CollaborationUtils;

      // If this is a cloud project assert login first
      if (collabUtils.IsCollaborationProject())
      {
        collabUtils.Start(Manager.Instance.Settings.AutoCADVersion);
        if (!collabUtils.EnsureProjectLoggedIn())
        {
          Log.Warn("Cloud project login failed or was cancelled.");
          collabUtils.Close();
          return;
        }
      }

      try
      {
        // The flag is set before the zip is opened. If OpenZipFile fails, the return still goes
        // through finally, which closes the zip, resets the flag and re-enables the file monitor.
        _isUpdatingData = true;
        if (!SettingsManager.Instance.OpenZipFile())
          return;
        FileChangeMonitor.Enabled = false; // Temporarily disable file change watching while updating zip contents to avoid false file change notifications

        new LinkConfigurationsForm(CurrentProject.PlantProject, CurrentProject.LinksManager) { Owner = this }.ShowDialog();
        // The cached palette configuration is cleared after the dialog so the properties palette
        // reads the edited link configurations.
        Manager.Instance.PropertiesPaletteManager.GetCurrentPaletteConfigurationHandler().ClearCache();
        try
        {
          // A save failure is only logged; no error dialog appears, and the outer cleanup still
          // runs.
          SettingsManager.Instance.LinkConfigurationCollection.Save(false);
        }
        catch(Exception ex)
        {
          Log.Error(ex.Message, ex);
        }
      }
      catch (Exception exc)
      {
        Log.Error("[OnLinkConfigurationsToolStripMenuItem_Click] - exception", exc);
        GenericDialog.ShowError(186, this, PlantToolsResources.ErrorText, exc.Message, exc);
      }
      finally
      {
        // Cleanup order: close the zip and clear the updating flag, push the accumulated
        // _modifiedPlantObjectIds to the data views, then redraw the trees and recompute the save
        // and remove buttons. The id list is then replaced with a new empty list so the next batch
        // starts fresh. collabUtils.Close runs for non-collaboration projects too.
        SettingsManager.Instance.CloseZipFile();
        _isUpdatingData = false;
        _dataViewsContainer.HandleObjectsDataChanged(_modifiedPlantObjectIds);
        _drawingsTreeView.Invalidate();
        _viewTreeView.Invalidate();
        _saveToolStripBtn.Enabled = Manager.Instance.CurrentProject.HasUnsavedChanges;
        _removeUserChanges.Enabled = CurrentProject.HasCurrentUserChanges();
        UpdateRelationshipsPalette();
        _modifiedPlantObjectIds = new List<PlantObjectId>();
        collabUtils.Close();
        FileChangeMonitor.Enabled = true;
      }
    }

    /// <summary>
    /// Both combo box handlers are always switched on or off together.
    /// </summary>
    private void EnableSelectionChangedEvents(bool enable)
    {
      EnableEditValueChangingEvent(enable);
      EnableSSelectionChangeCommittedEvent(enable);
    }

    /// <summary>
    /// Removing a handler that is not attached does nothing in .NET, so unsubscribing first makes
    /// enable idempotent: enabling twice still leaves exactly one subscription. This handler is
    /// wired to SelectedValueChanged.
    /// </summary>
    private void EnableSSelectionChangeCommittedEvent(bool enable)
    {
      if (enable)
      {
        // make sure not to subscribe the event twice
        EnableSSelectionChangeCommittedEvent(false);
        _prjComboBoxEdit.SelectedValueChanged += OnPrjComboBoxEdit_SelectionChangeCommitted;
      }
      else
      {
        _prjComboBoxEdit.SelectedValueChanged -= OnPrjComboBoxEdit_SelectionChangeCommitted;
      }
    }

    /// <summary>
    /// Uses the same unsubscribe-then-subscribe pattern to keep a single EditValueChanging
    /// subscription.
    /// </summary>
    private void EnableEditValueChangingEvent(bool enable)
    {
      if (enable)
      {
        // make sure not to subscribe the event twice
        EnableEditValueChangingEvent(false);
        _prjComboBoxEdit.EditValueChanging += OnPrjComboBoxEdit_EditValueChanging;
      }
      else
      {
        _prjComboBoxEdit.EditValueChanging -= OnPrjComboBoxEdit_EditValueChanging;
      }
    }

    /// <summary>
    /// Runs on every combo box value change. _isChangingComboBox returns before anything else.
    /// _internalProjectChange, which OpenAndLoadProject holds for its whole run, stops the changes
    /// that method makes to the combo box from starting another load.
    /// </summary>
    private async void OnPrjComboBoxEdit_SelectionChangeCommitted(object sender, EventArgs e)
    {
      if (_isChangingComboBox)
        return;

      // make sure the EditValueChangedEvent is enabled
      EnableEditValueChangingEvent(true);

      if (_internalProjectChange)
        return;

      // Check if we are in unsupported mode.
      if (!_isSupportedProject)
      {
        // In unsupported mode, picking a special entry or the "-" separator clears the selection
        // and restores the supported flag; the -1 check below then ends the handler without
        // loading.
        ComboBoxProjectItem selectedItem = _prjComboBoxEdit.SelectedItem as ComboBoxProjectItem;
        if (selectedItem != null)
        {
          if ((selectedItem.DisplayValue.Equals(PlantToolsResources.OpenMruProject)) ||
            (selectedItem.DisplayValue.Equals(PlantToolsResources.PPM_OpenCollaborationProject)) ||
            (selectedItem.DisplayValue.Equals(PlantToolsResources.PPM_OpenVaultProject)) ||
            (selectedItem.Value.Equals("-")))
          {
            // Clear the current combobox selection.
            EnableSelectionChangedEvents(false);
            // The handlers are detached while the index is set so clearing the selection does not
            // re-enter this method.
            _prjComboBoxEdit.SelectedIndex = -1;
            EnableSelectionChangedEvents(true);

            // Reset flag.
            _isSupportedProject = true;
          }
        }
      }

      if (_prjComboBoxEdit.SelectedIndex == -1)
        return;

      // Turn first off the EditValueChangingEvents to avoid dialogs being shown twice.
      // The EditValueChangingEvents will be enabled in the "finally" part.
      EnableSelectionChangedEvents(false);

      // Events stay off during the awaited load, and finally re-subscribes them even if loading
      // throws.
      try
      {
        await OpenAndLoadProject(false);
      }
      finally
      {
        EnableSelectionChangedEvents(true);
      }
    }

    /// <summary>
    /// Saves the grid column settings first, so the current layout persists before the project
    /// changes. A browse, collaboration or vault entry is replaced by a new item for the chosen
    /// path. The "-" separator is never valid, and any other item is opened as it stands. Only a
    /// valid item reaches the MRU update, the tooltip, the wait cursor and LoadProject;
    /// _internalProjectChange is reset in finally on every path, including the early returns.
    /// </summary>
    private async Task OpenAndLoadProject(bool refresh)
    {
      // Load or refresh the project data.
      try
      {
        _internalProjectChange = true;
        _dataViewsContainer.SaveDataGridViewColumnsSettings();

        // Handle the selection of a non-project entry, to open a file.
        // Flag used to determine whether the combo box contains a valid item.

        bool isValidComboboxItem = false;
        ComboBoxProjectItem item = _prjComboBoxEdit.SelectedItem as ComboBoxProjectItem;
        if (item != null)
        {
          if (item.DisplayValue.Equals(PlantToolsResources.OpenMruProject))
          {
            _prjComboBoxEdit.ClosePopup();

            // Open a project file.
            OpenFileDialog newFileDialog = new OpenFileDialog { Multiselect = false };
            newFileDialog.Filter = PlantToolsResources.OpenFileDialogProjectFilter;

            if (newFileDialog.ShowDialog() == DialogResult.OK)
            {
              string path = newFileDialog.FileName;

              // Create and select a new combobox item.
              item = CreateComboBoxProjectItem(path);

              // Set flag. Item was selected, so open it.
              isValidComboboxItem = true;
            }
            else // Select the previous item
            {
              _prjComboBoxEdit.SelectedIndex = -1;
            }
          }
          else if (item.DisplayValue.Equals(PlantToolsResources.PPM_OpenCollaborationProject))
          {
            _prjComboBoxEdit.ClosePopup();

            // First check whether Cloud PLANT is supportable
            if (!CloudCliConsole.IsCloudSupportingAutoCADInstalled())
            {
              Dialogs.ShowAutoCADNotInstalledDialog();
              _prjComboBoxEdit.SelectedIndex = -1; // Select the previous item
              // This return sits inside the outer try, so _internalProjectChange is still reset.
              return;
            }

            // The main window is disabled while the cloud dialogs and the download run, and
            // re-enabled in finally. The process id ties the dialog, the download and the console
            // close to this instance.
            EnableWindow(Handle, false);
            Process thisProcess = Process.GetCurrentProcess();
            try
            {
              // The cloud console UI receives the form's file watcher, icon and skin name.
              CloudCliConsole.CLIFileWatcher = Manager.Instance.Settings.CLIFileWatcher; // Pass actual file change watcher to the UI
              CloudCliConsole.CLIFileWatcherIcon = Icon;
              CloudCliConsole.CLIFileWatcherSkin = LookAndFeel.SkinName;

              OpenCollaborationProjectDialog dialog = OpenCollaborationProjectDialog.Create(thisProcess.Id, Manager.Instance.Settings.AutoCADVersion);
              // While the dialog performs an operation, a wait form is shown over the dialog and
              // closed when the operation completes.
              dialog.OperationStarted += (sender, operation) => WaitFormHelper.ShowWaitForm(dialog, operation);
              dialog.OperationCompleted += (sender, operation) => WaitFormHelper.CloseWaitForm();
              if (dialog.ShowDialog(this) == DialogResult.OK)
              {
                // All three names are required; if any is missing, the selection is cleared and
                // nothing opens.
                if (!string.IsNullOrEmpty(dialog.A360HubName) &&
                    !string.IsNullOrEmpty(dialog.A360ProjectName) &&
                    !string.IsNullOrEmpty(dialog.DocProjectName))
                {
                  WaitFormHelper.ShowWaitForm(this, PlantToolsResources.PlantCloud_DownloaingPlantProject);
                  // WaitFormHelper.CloseWaitForm is in a finally, so the wait form is closed even
                  // when DownloadProject throws; the failure is logged and no project is opened.
                  string path = null;
                  try
                  {
                    path = await CloudCliConsole.DownloadProject(thisProcess.Id, dialog.A360HubName, dialog.A360ProjectName, dialog.DocProjectName);
                  }
                  catch (Exception ex)
                  {
                    Log.Error("[OnPrjComboBoxEdit_SelectionChangeCommitted] - exception", ex);
                  }
                  finally
                  {
                    WaitFormHelper.CloseWaitForm();
                  }

                  // A null or empty path, from a failed or throwing download, leaves
                  // isValidComboboxItem false, so the finally below closes the console session.
                  if (!string.IsNullOrEmpty(path))
                  {
                    // Create and select a new combobox item.
                    item = CreateComboBoxProjectItem(path);

                    // Set flag. Item was selected, so open it.
                    isValidComboboxItem = true;
                  }
                }
                else  // Select the previous item
                {
                  _prjComboBoxEdit.SelectedIndex = -1;
                }
              }
              else // Select the previous item
              {
                _prjComboBoxEdit.SelectedIndex = -1;
              }
            }
            finally
            {
              // The console session is closed only when no project will be opened; after a
              // successful pick it is left for the project being loaded.
              if (!isValidComboboxItem)
                CloudCliConsole.Close(thisProcess.Id);
              EnableWindow(Handle, true);
            }
          }
          else if (item.DisplayValue.Equals(PlantToolsResources.PPM_OpenVaultProject))
          {
            _prjComboBoxEdit.ClosePopup();

            // First check whether Cloud PLANT is supportable
            if (!CloudCliConsole.IsCloudSupportingAutoCADInstalled())
            {
              Dialogs.ShowAutoCADNotInstalledDialog();
              _prjComboBoxEdit.SelectedIndex = -1; // Select the previous item
              return;
            }

            EnableWindow(Handle, false);
            Process thisProcess = Process.GetCurrentProcess();
            try
            {
              CloudCliConsole.CLIFileWatcher = Manager.Instance.Settings.CLIFileWatcher; // Pass actual file change watcher to the UI
              CloudCliConsole.CLIFileWatcherIcon = Icon;
              CloudCliConsole.CLIFileWatcherSkin = LookAndFeel.SkinName;

              // The vault flow mirrors the collaboration flow. Here the dialog is disposed by
              // using, and it returns a ready project file path instead of needing a separate
              // download.
              using (OpenVaultProjectDialog dlg = OpenVaultProjectDialog.Create(thisProcess.Id, Manager.Instance.Settings.AutoCADVersion, null))
              {
                dlg.OperationStarted += (sender, operation) => WaitFormHelper.ShowWaitForm(dlg, operation);
                dlg.OperationCompleted += (sender, operation) => WaitFormHelper.CloseWaitForm();
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                  if (!string.IsNullOrEmpty(dlg.ResultingProjectFilePath))
                  {
                    // Maps the resulting path to _prjVaultIdx in _projectMruTypes, recording the
                    // entry as a vault project for later MRU handling.
                    _projectMruTypes[dlg.ResultingProjectFilePath] = _prjVaultIdx;

                    // Create and select a new combobox item.
                    item = CreateComboBoxProjectItem(dlg.ResultingProjectFilePath);

                    // Set flag. Item was selected, so open it.
                    isValidComboboxItem = true;
                  }
                  else  // Select the previous item
                  {
                    _prjComboBoxEdit.SelectedIndex = -1;
                  }
                }
                else // Select the previous item
                {
                  _prjComboBoxEdit.SelectedIndex = -1;
                }
              }
            }
            finally
            {
              if (!isValidComboboxItem)
                CloudCliConsole.Close(thisProcess.Id);
              EnableWindow(Handle, true);
            }
          }
          else if (!item.Value.Equals("-"))
          {
            isValidComboboxItem = true;
          }
        }

        // Only open the project if a valid combobox item is selected.
        if (isValidComboboxItem)
        {
          // Closes the popup when a plain item was picked while the list was still open.
          if (_prjComboBoxEdit.IsPopupOpen)
          {
            _prjComboBoxEdit.ClosePopup();
          }

          // The MRU list is updated before the load, so the path moves to the front even if
          // LoadProject later fails.
          AddProjectToMru(item.Value);
          UpdateMRUProjects(item);

          // Set tooltip.
          _prjComboBoxEdit.ToolTip = item.Tooltip;

          Cursor.Current = Cursors.WaitCursor;

          await LoadProject(item.Value, refresh);
        }
      }
      finally
      {
        _internalProjectChange = false;
      }
    }

    /// <summary>
    /// With isInit true, the path is appended to the end and duplicates are ignored, which keeps
    /// the stored order while building the list. Otherwise the path goes to the front and is moved
    /// there if already present. Example: [A,B,C] plus B gives [B,A,C]; plus D gives [D,A,B,C]; B
    /// with isInit leaves [A,B,C].
    /// </summary>
    public void AddProjectToMru(string prjPath, bool isInit = false)
    {
      if (!_projectMruList.Contains(prjPath))
      {
        if (isInit)
          _projectMruList.Add(prjPath);
        else
          _projectMruList.Insert(0, prjPath);
      }
      else if (!isInit)
      {
        _projectMruList.Remove(prjPath);
        _projectMruList.Insert(0, prjPath);
      }
    }

    private void OnPrjComboBoxEdit_DrawItem(object sender, ListBoxDrawItemEventArgs e)
    {
      if (e.Item != null)
      {
        // Only items whose text is "-" are custom drawn. Handled suppresses the default text
        // drawing, and every other item is drawn normally.
        if (e.Item.ToString() == "-")
        {
          e.Handled = true;

          Rectangle lineRectangle;

          if (LookAndFeel.ActiveStyle == DevExpress.LookAndFeel.ActiveLookAndFeelStyle.Skin)
          {
            DevExpress.Skins.SkinElementInfo menuSeparatorInfo = new DevExpress.Skins.SkinElementInfo(DevExpress.Skins.BarSkins.GetSkin(LookAndFeel)[DevExpress.Skins.BarSkins.SkinPopupMenuSeparator], Rectangle.Empty);
            int height = menuSeparatorInfo.Element.Size.MinSize.Height;
            // The skin separator uses its minimum height and is centered vertically. Example: row
            // height 18 and separator height 4 give top Y+7.
            menuSeparatorInfo.Bounds = new Rectangle(e.Bounds.X, e.Bounds.Y + (e.Bounds.Height - height) / 2, e.Bounds.Width, height);
            DevExpress.Utils.Drawing.ObjectPainter.DrawObject(e.Cache, DevExpress.Skins.SkinElementPainter.Default, menuSeparatorInfo);
          }
          else
          {
            // Without a skin, a 2-pixel black line is centered. Example: row height 20 gives top
            // Y+9.
            lineRectangle = new Rectangle(e.Bounds.X, e.Bounds.Y + (e.Bounds.Height - 2) / 2, e.Bounds.Width, 2);
            e.Graphics.FillRectangle(Brushes.Black, lineRectangle);
          }
        }
      }
    }

    private void OnDwgPropertiesToolStrip_Click(object sender, EventArgs e)
    {
      // Needs an active part and a focused tree node tagged with a DrawingFileProjectItem;
      // otherwise the click does nothing.
      if (ActivePart != null)
      {
        DrawingFileProjectItem dwgItem = _drawingsTreeView.FocusedNode?.Tag as DrawingFileProjectItem;
        if (dwgItem != null)
          ShowDrawingPropertiesForm(dwgItem);
      }
    }
  }
}
