/*
 * Loads a plant project into the main form, taking either a cloud collaboration path or a local
 * path. For collaboration projects it runs a per-process cloud CLI session through start, login,
 * refresh, cache check-out and cache downloads before the project is opened; for local projects it
 * only checks the data cache lock. Both paths then hand the project to the Manager and, once that
 * step is reached, either register the project in ActiveProjects on success or remove it
 * otherwise. Finally the CLI session is closed and the window re-enabled. The _isLoadingProject,
 * _isSupportedProject and _isCurrentCacheLoadedReadOnly fields carry the load state to the rest of
 * the form.
 */
using System;
using System.IO;
using System.Windows.Forms;

using FenroNor.PlantToolsCommon;
using FenroNor.PlantDataManagerCommon;
using FenroNor.AcPlant;
using FenroNor.PlantToolsCommon.Cloud;
using FenroNor.DataCacheLibrary;

namespace FenroNor.PlantDataManager
{
  internal partial class MainForm : XtraFormWithHelpButton, IPalettesControler
  {
    /// <summary>
    /// The refresh flag marks a reload of the same project. It skips releasing the previous
    /// project, the duplicate-instance check, the first CLI start, current-user cache check-out,
    /// migration check-in, lock recording and the orphan cache warning. Errors while opening the
    /// project are shown in dialogs rather than thrown.
    /// </summary>
    private async System.Threading.Tasks.Task LoadProject(string projectFilePath, bool refresh)
    {
      // Set for the whole call and cleared only in the outermost finally, so every return path,
      // including the early ones, resets it.
      _isLoadingProject = true;

      // Declared outside the inner try so the inner finally can close the CLI session by process
      // id.
      System.Diagnostics.Process process = null;
      try
      {
        // The cache paths come from the project's folder and are computed first because both the
        // cloud and local branches need the lock file path.
        var dataCacheDirectory = MultipleDataCacheHandler
          .GetDataCacheDirectory(Path.GetDirectoryName(projectFilePath));
        var dataCachePath = DataCache.CurrentCachePath(dataCacheDirectory);
        var dataCacheLockPath = DataCacheLock.GetLockFilePath(dataCachePath);
        // The data cache of the project loaded before is closed before the new one is examined;
        // nothing happens when no project is loaded.
        CurrentProject?.CloseDataCache();

        // Reset to true here; it becomes false only when the Manager rejects the project, and the
        // rejected branch sets it back to true.
        _isSupportedProject = true;

        bool collaborationProject = FenroNor.PlantToolsCommon.Utils.IsCollaborationProject(Path.GetDirectoryName(projectFilePath));
        // Returning here happens before the window is disabled or the process fetched, so only the
        // outer finally runs and resets the loading flag.
        if (collaborationProject && !CloudCliConsole.IsCloudSupportingAutoCADInstalled())
        {
          Dialogs.ShowAutoCADNotInstalledDialog();
          return;
        }

        process = System.Diagnostics.Process.GetCurrentProcess();
        try
        {
          // The form stays disabled while the async load runs and is re-enabled in the inner
          // finally, which covers every return from here on.
          EnableWindow(Handle, false);

          // Release project from previous user of PDM tool on the same machine
          if (!refresh && CurrentProject != null && !string.IsNullOrEmpty(CurrentProject.ProjectFilePath))
          {
            // On a fresh load, the previous project's entry for this process is removed from
            // ActiveProjects before the new path is checked. Its CLI session is also closed if it
            // was a collaboration project.
            ActiveProjects.Remove(process.ProcessName, process.Id, CurrentProject.ProjectFilePath);

            if (FenroNor.PlantToolsCommon.Utils.IsCollaborationProject(CurrentProject.ProjectFolder))
            {
              CloudCliConsole.Close(process.Id);
            }
          }

          // Check if project is already loaded in another instance of AC PLANT
          if (!refresh && ActiveProjects.IsActive(process.ProcessName, projectFilePath))
          {
            // When the project is reported active for this process name, a warning is shown and
            // the close button is clicked programmatically so the usual close logic runs; the
            // inner finally still re-enables the window.
            ActiveProjects.ShowWarning(this, process.ProcessName);
            _closeProjectToolStripBtn.PerformClick();
            return;
          }

          // Read-only state and the window title are reset on every load; the read-only branches
          // below append the read-only suffix to this title.
          _isCurrentCacheLoadedReadOnly = false;
          Text = PlantToolResources.Resources.PlantToolsResources.ApplicationPDM_Name;

          if (collaborationProject)
          {
            ReportProgress(string.Format(PlantToolResources.Resources.PlantToolsResources.Progress_LoadingProject, projectFilePath), false);

            // On a fresh load the watcher setting, icon and skin are passed to the console before
            // it starts. The second readiness check below starts it again with only the watcher
            // setting, which also covers a refresh where the console is not ready.
            if (!refresh && !CloudCliConsole.IsReady(process.Id))
            {
              CloudCliConsole.CLIFileWatcher = Manager.Instance.Settings.CLIFileWatcher;
              CloudCliConsole.CLIFileWatcherIcon = Icon;
              CloudCliConsole.CLIFileWatcherSkin = LookAndFeel.SkinName;

              await CloudCliConsole.Start(process.Id, Manager.Instance.Settings.AutoCADVersion);
            }

            if (!CloudCliConsole.IsReady(process.Id))
            {
              CloudCliConsole.CLIFileWatcher = Manager.Instance.Settings.CLIFileWatcher;
              await CloudCliConsole.Start(process.Id, Manager.Instance.Settings.AutoCADVersion);
            }

            // Login to project
            try
            {
              // A failed login closes the CLI session, clears the progress display and clears the
              // current project before returning; the inner finally then closes the session by id
              // again and re-enables the window.
              await CloudCliConsole.LoadProject(process.Id, projectFilePath);
            }
            catch (CloudLoginFailedException ex)
            {
              Log.Warn(ex.Message);
              CloudCliConsole.Close(process.Id);
              ReportProgress(string.Empty, true);
              Manager.Instance.SetCurrentProject(null);
              return;
            }

            // Refresh project from PLANT CLOUD
            ReportProgress(PlantToolResources.Resources.PlantToolsResources.PlantCloud_Refreshing_From_Project, false);
            await CloudCliConsole.RefreshFromProject(process.Id);

            // The current-user cache handling runs only when no project-wide single data cache
            // file exists in the project folder. Other users' caches are downloaded in the same
            // case, on refresh too.
            if (!File.Exists(SingleDataCacheHandler.GetProjectDataCacheFilePath(Path.GetDirectoryName(projectFilePath))))
            {
              // Open DataCache in current user mode
              if (!refresh)
              {
                // Cleanup obsolete entries
                ReportProgress(PlantToolResources.Resources.PlantToolsResources.PlantCloud_Checking_Out_DataCache_Current_User, false);
                await CloudCliConsole.DeleteObsoleteCaches(process.Id);

                var currentUserCacheFilePath = GetCurrentUserCacheFilePath(projectFilePath);

                // Check if current user cache exists
                _isCurrentCacheLoadedReadOnly = false;
                string checkedOutUser = null;
                // Check-out is tried only when the current user's cache is registered in the
                // project. If it is not, control falls through to lock creation with read-only
                // still false.
                bool entryPresent = await CloudCliConsole.ExistsInMisc(process.Id, projectFilePath, currentUserCacheFilePath);
                if (entryPresent)
                {
                  var checkedOutByMe = await CloudCliConsole.IsFileCheckedOutByMe(process.Id, projectFilePath, currentUserCacheFilePath);
                  Log.Info($"Current User Cache Status: checkedOutByMe={checkedOutByMe}");
                  // The decision runs in order: a cache already checked out by this user needs
                  // nothing more; an available one is checked out now; otherwise its owner is
                  // looked up.
                  if (!checkedOutByMe)
                  {
                    var availableForCheckOut = await CloudCliConsole.AvailableForCheckOut(process.Id, projectFilePath, currentUserCacheFilePath);
                    if (availableForCheckOut)
                    {
                      await CloudCliConsole.CheckOutFile(process.Id, projectFilePath, currentUserCacheFilePath);
                    }
                    else
                    {
                      // Detect who owns the current user cache
                      checkedOutUser = await CloudCliConsole.GetCheckedOutByUser(process.Id, projectFilePath, currentUserCacheFilePath);
                      Log.Info("Current User Cache checked out by: " + checkedOutUser);
                      // An empty owner with no file on the server counts as a stale registration,
                      // which is logged and the cache opened writable. Every other case, such as a
                      // named owner, goes to the local lock check.
                      var existsButUnlocked = string.IsNullOrEmpty(checkedOutUser);
                      if (existsButUnlocked
                          && !await CloudCliConsole.FileExistsOnServer(process.Id, projectFilePath, currentUserCacheFilePath))
                      {
                        Log.Warn($"Current user cache <{currentUserCacheFilePath}> is registered but has no server item - ignoring the dead registration.");
                      }
                      else
                      {
                      // Read-only mode is decided by the local lock file, not by the cloud owner;
                      // this call passes true where the local branch passes false.
                      _isCurrentCacheLoadedReadOnly = DataCacheLock.IsDataCacheInUse(dataCacheLockPath, true);

                      if (_isCurrentCacheLoadedReadOnly)
                      {
                        Text += $" - {PlantToolResources.Resources.PlantToolsResources.PlantCloud_ReadOnlyMode}";

                        // OpenReadOnly closes the whole form with _forceClosePDM set. ForceClose
                        // closes the progress form, clears it and clears the current project. Any
                        // other result keeps loading in read-only mode.
                        var result = Dialogs.ShowCannotUseDataCacheDialog(checkedOutUser, true);
                        if (result == CannotUseDataCacheDialogResult.OpenReadOnly)
                        {
                          _forceClosePDM = true;
                          Close();
                          return;
                        }

                        if (result == CannotUseDataCacheDialogResult.ForceClose)
                        {
                          // Close project only
                          _progressForm.Close();
                          _progressForm = null;
                          Manager.Instance.SetCurrentProject(null);
                          return;
                        }
                      }
                      }
                    }
                  }
                }

                // Release checked out user cache reference
                checkedOutUser = null;

                // Only a writable load takes the lock: any existing lock file is deleted and a new
                // one created for the current cache path. A read-only load leaves the other
                // holder's lock in place.
                if (!_isCurrentCacheLoadedReadOnly)
                {
                  DataCacheLock.DeleteLock(dataCacheLockPath);
                  DataCacheLock.CreateLockFile(dataCachePath);
                }

                // Release current cache path reference
                currentUserCacheFilePath = null;
              }

              // Download all other users cache
              ReportProgress(PlantToolResources.Resources.PlantToolsResources.PlantCloud_Downloading_DataCaches_Other_Users, false);
              await CloudCliConsole.DownloadOtherUserCaches(process.Id);
            }

            ReportProgress(PlantToolResources.Resources.PlantToolsResources.PlantCloud_Downloading_PDMNpoCache, false);
            // NPO caches are downloaded on every collaboration load, refresh or not, whether or
            // not the single data cache file exists.
            await CloudCliConsole.DownloadAllNpoCaches(process.Id);
          }
          else
          {
            // Local projects rely only on the lock file. If the cache is in use, the owner read
            // from the lock is shown in the same dialog as the cloud path, passing false where
            // that path passes true.
            _isCurrentCacheLoadedReadOnly = DataCacheLock.IsDataCacheInUse(dataCacheLockPath, false);
            if (_isCurrentCacheLoadedReadOnly)
            {
              var lockFileOwner = DataCacheLock.GetLockFileOwner(dataCacheLockPath);

              _isCurrentCacheLoadedReadOnly = true;
              Text = $"{PlantToolResources.Resources.PlantToolsResources.ApplicationPDM_Name} - {PlantToolResources.Resources.PlantToolsResources.PlantCloud_ReadOnlyMode}";

              var result = Dialogs.ShowCannotUseDataCacheDialog(lockFileOwner, false);
              if (result == CannotUseDataCacheDialogResult.OpenReadOnly)
              {
                _forceClosePDM = true;
                Close();
                return;
              }

              if (result == CannotUseDataCacheDialogResult.ForceClose)
              {
                // Close project only
                Manager.Instance.SetCurrentProject(null);
                // Returning here skips the project open entirely; the inner finally still
                // re-enables the window.
                return;
              }
            }
          }

          ResetToggleButtons();
          // Drives the finally below: true adds the project to ActiveProjects, false removes it,
          // so failures and unsupported projects are unregistered.
          var projectLoaded = false;
          try
          {
            // Remove cached plugin files before loading the project
            try
            {
              // Purging is optional and best-effort. Files with a .PLC extension, matched
              // case-insensitively through ToUpper, are deleted from a persistent cache folder
              // under the roaming application data folder. Any error, such as a missing folder, is
              // swallowed so the load goes on.
              if (Manager.Instance.Settings.OthersSettings.PurgeLocalDataCache)
              {
                var cachedPluginFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Autodesk", "PnPPersistentCache");
                var cachedPluginFiles = Directory.GetFiles(cachedPluginFolder);
                foreach (var cachedPluginFile in cachedPluginFiles)
                  if (Path.GetExtension(cachedPluginFile).ToUpper() == ".PLC")
                    File.Delete(cachedPluginFile);
              }
            }
            catch (Exception)
            {
              // Ignore exception
            }

            // The Manager's return value decides support; false removes the path from the recently
            // used list.
            _isSupportedProject = Manager.Instance.SetCurrentProject(projectFilePath);

            if (_isSupportedProject)
            {
              if (!refresh)
              {
                if (collaborationProject)
                {
                  // Migrating to a CLOUD projects is the first time the project is loaded
                  if (SingleDataCacheHandler.BeingMigrated)
                  {
                    // During migration to the cloud, all users' caches are checked in first, then
                    // the current user's cache is checked out, then the others are downloaded.
                    ReportProgress(PlantToolResources.Resources.PlantToolsResources.PlantCloud_Checking_In_DataCaches_ALL_Users, false);
                    await CloudCliConsole.CheckInAllUsersDataCaches(process.Id);

                    ReportProgress(PlantToolResources.Resources.PlantToolsResources.PlantCloud_Checking_Out_DataCache_Current_User, false);
                    var currentUserCacheFilePath = GetCurrentUserCacheFilePath(projectFilePath);
                    await CloudCliConsole.CheckOutFile(process.Id, projectFilePath, currentUserCacheFilePath);

                    ReportProgress(PlantToolResources.Resources.PlantToolsResources.PlantCloud_Downloading_DataCaches_Other_Users, false);
                    await CloudCliConsole.DownloadOtherUserCaches(process.Id);
                  }
                }
                else
                {
                  // Store cache file name to locked file list
                  var dataCacheFilePath = DataCache.CurrentCachePath(dataCacheDirectory);
                  // The lock is recorded only when the cache file already exists on disk.
                  if (File.Exists(dataCacheFilePath))
                    DataCacheLock.CreateLockFile(dataCacheFilePath);
                }
              }

              // The orphan list is read through null-conditionals, so a project without a changes
              // manager passes null to the warning.
              if (!refresh)
                OrphanDataCaches.ShowWarning(this, CurrentProject?.ChangesManager?.OrphanDataCacheFiles);

              // Show a message if property values were truncated
              if (Manager.Instance.CurrentProject.ActivePart.ChangesManager.AnyPropertyValueExceedsLengthLimit())
              {
                ShowPropertyValueExceedsLengthLimitDialog();
              }

              // Indexes are built and the revision database registered after every successful
              // open, refresh included.
              CreateIndexes();
              Manager.RegisterRevisionDatabase(Manager.Instance.CurrentProject, false);
              // Automatic reload of other users' data applies only to local projects; cloud
              // projects receive other users' caches through the downloads above.
              if (Manager.Instance.Settings.OthersSettings.AutomaticallyRefreshData && !FenroNor.PlantToolsCommon.Utils.IsCollaborationProject(Manager.Instance.CurrentProject.ProjectFolder))
              {
                CurrentProject.ChangesManager.ReloadOtherUsers();
                _viewTreeView.Refresh();
              }
              projectLoaded = true;
            }
            else
            {
              RemoveMruProject(projectFilePath);
              // Restored so the supported flag does not stay false after an unsupported project.
              _isSupportedProject = true;
            }
          }
          catch (PDMException pdmException)
          {
            Log.Error("[LoadProject] - exception caught", pdmException);
            // The three version errors (old, unsupported, missing) share one dialog code. A
            // different version, a missing cache and missing properties each get their own, and
            // any other error type reuses the missing-cache code.
            switch (pdmException.ErrorType)
            {
              case PDMErrorType.PDMDataCacheVersionisOld:
              case PDMErrorType.PDMDataCacheVersionisUnsupported:
              case PDMErrorType.PDMDataCacheVersionisMissing:
                GenericDialog.ShowError(168, this, PlantToolResources.Resources.PlantToolsResources.ErrorText, pdmException.Message, pdmException);
                Log.Error(pdmException.Message, pdmException);
                break;
              case PDMErrorType.PDMDataCacheVersionisDifferent:

                GenericDialog.ShowError(169, this, PlantToolResources.Resources.PlantToolsResources.ErrorText, pdmException.Message,pdmException);
                Log.Error(pdmException.Message, pdmException);
                break;
              case PDMErrorType.PDMCacheNotFound:
                GenericDialog.ShowError(170, this, PlantToolResources.Resources.PlantToolsResources.ErrorText, pdmException.Message, pdmException);
                Log.Error(pdmException.Message, pdmException);
                break;
              case PDMErrorType.PDMNoPropertiesFound:
                GenericDialog.ShowError(171, this, PlantToolResources.Resources.PlantToolsResources.ErrorText, pdmException.Message, pdmException);
                Log.Error(pdmException.Message, pdmException);
                break;
              default:
                GenericDialog.ShowError(170, this, PlantToolResources.Resources.PlantToolsResources.ErrorText, pdmException.Message, pdmException);
                Log.Error(pdmException.Message, pdmException);
                break;
            }
          }
          catch (Exception ex)
          {
            Log.Error("[LoadProject] - exception caught", ex);
            // Any non-PDM exception gets a generic error dialog. Neither catch rethrows, so the
            // finally always runs and the method carries on normally.
            GenericDialog.ShowError(172, this, PlantToolResources.Resources.PlantToolsResources.ErrorText, ex.Message,ex);
          }
          finally
          {
            Cursor.Current = Cursors.Default;
            if (projectLoaded)
            {
              ReportProgress(PlantToolResources.Resources.PlantToolsResources.Progress_LoadingCompleted, true);
              // Registration happens only after a full successful open; every other outcome that
              // reaches this block removes the path for this process.
              ActiveProjects.Add(process.ProcessName, process.Id, projectFilePath);
            }
            else
            {
              ReportProgress(string.Empty, true);
              ActiveProjects.Remove(process.ProcessName, process.Id, projectFilePath);
            }
          }

          // Focus returns to the current data view after every outcome that gets this far;
          // CurrentControl may be null.
          _dataViewsContainer.CurrentControl?.Focus();
        }
        finally
        {
          // The CLI session is closed after every collaboration load that passed the installation
          // check, successful or not, so each load opens and closes its own session.
          if (collaborationProject)
          {
            // Disconnect this instance from the PLANT CLOUD CLI
            if (process != null)
              CloudCliConsole.Close(process.Id);
          }

          EnableWindow(Handle, true);
        }
      }
      finally
      {
        // Cleared last, after the window is re-enabled, so the form reports loading until every
        // step, including the CLI close, has finished.
        _isLoadingProject = false;
      }
    }
  }
}
