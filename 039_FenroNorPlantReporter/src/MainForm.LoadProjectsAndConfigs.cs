/*
 * Loads one or more plant projects into the main form and handles creating and deleting report
 * configurations. LoadProjects works in stages: a cloud pass that starts the CLI, logs in,
 * refreshes and migrates collaboration projects; a call that registers the remaining projects with
 * Manager; and a pass that downloads or creates the ACProject.db revisions database and publishes
 * it. State is shared through the SettingsManager.Instance and Manager.Instance singletons, and
 * CollaborationUtils there is replaced for each project handled. The create and delete handlers
 * open the zip store when report files live in the project, and close it again in finally blocks.
 */
using FenroNor.PlantProjectConfig.Exceptions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using FenroNor.AcPlant;
using FenroNor.AcPlant.Project;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig;
using FenroNor.PlantProjectConfig.Configs.PRSettings.Enums;
using FenroNor.PlantProjectConfig.Configs.VersionsRevisionsConfig;
using FenroNor.PlantProjectConfig.Interfaces;
using FenroNor.PlantReporterCommon.Revisions;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using FenroNor.DevExpressUtils;
using FenroNor.PlantToolsCommon.Extensions;
using log4net;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraBars;
using DevExpress.XtraPrinting;
using DevExpress.LookAndFeel;

namespace FenroNor.PlantReporter
{
    public partial class MainForm : XtraFormWithHelpButton
    {
        /// <summary>
        /// If the cloud CLI is missing and any path is a collaboration project, the method returns
        /// before changing any state. Otherwise _projectFilePaths keeps a copy taken before
        /// migration-cancelled paths are removed from the caller's own list further down.
        /// </summary>
        private async Task LoadProjects(List<string> projectFilePaths)
        {
            // CLI missing AND collab project selected → show notification
            if (!CloudCliConsole.IsCloudSupportingAutoCADInstalled())
            {
                // The check runs on each project file's folder, and one collaboration project
                // blocks the whole batch, local projects included.
                bool hasCollabProject = projectFilePaths.Any(o => Utils.IsCollaborationProject(Path.GetDirectoryName(o)));
                if (hasCollabProject)
                {
                    FenroNor.PlantToolsCommon.Cloud.Dialogs.ShowAutoCADNotInstalledDialog();
                    return;
                }
            }

            _projectFilePaths = new List<string>(projectFilePaths);

            Cursor.Current = Cursors.WaitCursor;
            // The /HIDDEN switch is matched case-insensitively; when present no splash form is
            // created, and every later waitForm call is skipped through the null-conditional
            // operator.
            var isHiddenArg = Environment.GetCommandLineArgs().Any(arg => string.Equals(arg, "/HIDDEN", StringComparison.OrdinalIgnoreCase));
            var waitForm = isHiddenArg ? null : new DevExpress.XtraSplashScreen.SplashScreenManager(this, typeof(WaitFormDlg), true, true, false);

            try
            {
                // Input to the form stays disabled until the outermost finally re-enables it,
                // which happens on every exit from this try, including handled exceptions.
                EnableWindow(Handle, false);
                waitForm?.ShowWaitForm();
                waitForm?.SetWaitFormLocation(Bounds);

                waitForm?.SetWaitFormCaption(PlantToolsResources.PT_WaitForm_PleaseWait);
                waitForm?.SetWaitFormDescription(PlantToolsResources.PT_WaitForm_LoadingProject);

                // The current process Id is passed to every CloudCliConsole call, tying the CLI
                // session to this process.
                var app = System.Diagnostics.Process.GetCurrentProcess();
                var isCloudProjectFound = false;
                var migrationCancelledProjects = new List<string>();
                try
                {
                    // The refresh button stays hidden unless the loop finishes without an
                    // exception and at least one cloud project was found.
                    HideRefreshBtn();
                    foreach (var projectFilePath in projectFilePaths)
                    {
                        bool isCollaborate = Utils.IsCollaborationProject(Path.GetDirectoryName(projectFilePath));
                        // CollaborationUtils is one shared slot overwritten for each project, so
                        // after the loop it refers to the last path; the revisions pass below sets
                        // it again before using it.
                        SettingsManager.Instance.CollaborationUtils = new CollaborationUtilsCli(Path.GetDirectoryName(projectFilePath), isCollaborate);
                        if (isCollaborate)
                        {
                            isCloudProjectFound = true;
                            // The CLI file watcher takes its setting from PRSettings and reuses
                            // this form's icon and skin.
                            CloudCliConsole.CLIFileWatcher = SettingsManager.Instance.PRSettings.CLIFileWatcher;
                            CloudCliConsole.CLIFileWatcherIcon = this.Icon;
                            CloudCliConsole.CLIFileWatcherSkin = this.LookAndFeel.SkinName;

                            // Reached only for collaboration projects; the CLI is started per
                            // project, and it is closed once, in the finally below or before the
                            // rethrow, only when at least one cloud project was found.
                            await CloudCliConsole.Start(app.Id, Manager.Instance.CurrentAutoCADVersion);
                            // When login fails, isCloudProjectFound is already true, so the CLI is
                            // still closed later. The project skips refresh and migration here but
                            // stays in the list.
                            if (!await CloudCliConsole.EnsureProjectLoggedIn(app.Id, projectFilePath))
                            {
                                // User declined login in the Cloud Login Required dialog.
                                // Continue loading the project — the local revisions database is downloaded below.
                                Log.Warn("Cloud project login failed or was cancelled.");
                                continue;
                            }

                            waitForm?.SetWaitFormDescription(PlantToolsResources.PlantCloud_Refreshing_From_Project);
                            // The project is loaded and refreshed from the server, and obsolete
                            // caches are removed afterwards, all before the zip migration runs.
                            await CloudCliConsole.LoadProject(app.Id, projectFilePath);
                            await CloudCliConsole.RefreshFromProject(app.Id);

                            await CloudCliConsole.DeleteObsoleteCaches(app.Id);

                            // Surface CLI extraction progress on this form's existing "Loading project..." description
                            // label while MigrateToZip runs. The handler is process-wide and does not interleave with
                            // CloudCliConsole.AskAsync, which this call site does not hold during MigrateToZip.
                            // The try/finally clears the handler on every exit (normal return, exception, OR the
                            // MigrationCancelledException catch below) so no stale handler is left for other call sites.
                            try
                            {
                                CloudCliConsole.CliProgressHandler = (description) =>
                                {
                                    waitForm?.SetWaitFormDescription(description);
                                };
                                // A cancelled migration is caught for this project only; the loop
                                // goes on with the next path, and the cancelled path is dropped
                                // from the list after the loop.
                                SettingsManager.Instance.MigrateToZip(Path.GetDirectoryName(projectFilePath));
                            }
                            catch (MigrationCancelledException)
                            {
                                Log.Info("PlantTools zip migration cancelled by the user; PlantTools is not active for this project.");
                                migrationCancelledProjects.Add(projectFilePath);
                            }
                            finally
                            {
                                CloudCliConsole.CliProgressHandler = null;
                            }
                        }
                    }
                    if (isCloudProjectFound)
                    {
                        ShowRefreshBtn();
                    }
                }
                catch (Exception ex)
                {
                    // The error is logged here and again by whichever outer catch handles the
                    // rethrown exception.
                    Log.Error(ex.Message, ex);
                    // Rethrown so the outer handlers show the dialog; the refresh button then
                    // stays hidden because ShowRefreshBtn is skipped. The finally that closes the
                    // CLI further down is not reached from here, so the CLI is closed here first.
                    if (isCloudProjectFound)
                        CloudCliConsole.Close(app.Id);
                    throw;
                }

                // Cancelled projects are removed before SetCurrentProjects so they are never
                // registered. For example, with three paths where the second one was cancelled,
                // only the first and third reach Manager.
                if (migrationCancelledProjects.Count > 0)
                {
                    projectFilePaths.RemoveAll(migrationCancelledProjects.Contains);
                }

                waitForm?.SetWaitFormDescription(PlantToolsResources.PT_WaitForm_LoadingProject);
                try
                {
                    // When registration fails, each requested path is removed from the project
                    // combo box. Single needs exactly one matching item; no match or several
                    // matches throw, and the generic catch below reports that.
                    if (!Manager.Instance.SetCurrentProjects(projectFilePaths))
                    {
                        foreach (var projectFile in projectFilePaths)
                        {
                            var item = _prjComboBoxEdit.Properties.Items
                                .Single(o => (o as ComboBoxProjectItem).Value.Equals(projectFile)) as ComboBoxProjectItem;
                            if (item != null)
                                _prjComboBoxEdit.Properties.Items.Remove(item);
                        }
                    }

                    // New and import are enabled once projects are registered; edit additionally
                    // needs a current report configuration.
                    _newConfigBtn.Enabled = true;
                    _importConfigBtn.Enabled = true;
                    if (Manager.Instance.CurrentReportConfiguration != null)
                    {
                        _editConfigBtn.Enabled = true;
                    }

                    /// We need to setup ACProject.db revisions database, if it doesn't exists, for each project selected.
                    /// All project must have this database already setup.
                    foreach (string projectFilePath in projectFilePaths)
                    {
                        /// Downloading revisions database file (last one)
                        bool isCollaborate = Utils.IsCollaborationProject(Path.GetDirectoryName(projectFilePath));
                        // CollaborationUtils is set again for this path because the first loop
                        // left it pointing at the last project processed.
                        SettingsManager.Instance.CollaborationUtils = new CollaborationUtilsCli(Path.GetDirectoryName(projectFilePath), isCollaborate);
                        try
                        {
                            // First throws if SetCurrentProjects did not create a manager for this
                            // path, which the catch below logs and then moves on.
                            ProjectManager pm = Manager.Instance.CurrentProjectManagers.First(o => o.FilePath == projectFilePath);

                            // MiscUtils comes from this project's manager and is used below for
                            // the non-collaboration registration of the database file.
                            SettingsManager.Instance.MiscUtils = pm.MiscUtils;

                            var revisionsDbFile = Path.Combine(Manager.Instance.GetRevisionsDatabaseFolderForAutocad(), "ACProject.db");

                            var utils = SettingsManager.Instance.CollaborationUtils;
                            if (isCollaborate)
                            {
                                // For collaboration projects, a stuck check-out held by this user
                                // is released before the latest database is downloaded. A server
                                // copy therefore exists locally before the existence check, and no
                                // new file is created.
                                PlantToolsCommon.Cloud.StuckCheckOutRecovery.ReleaseOwnStuckCheckOut(utils, revisionsDbFile);
                                utils.Download(revisionsDbFile, true);
                            }

                            // Only the RevisionsHandler constructor's effects matter; the instance
                            // is disposed at once. The second File.Exists check covers the case
                            // where no file resulted.
                            if (!File.Exists(revisionsDbFile))
                            {
                                /// Creating revisions database file
                                new RevisionsHandler(Manager.Instance.GetRevisionsDatabaseFolderForAutocad(),
                                                    Manager.Instance.GetRevisionsSettingsFolderForAutocad(),
                                                    pm.ProjectFolder,
                                                    pm.User,
                                                    pm.Password).Dispose();
                            }

                            if (File.Exists(revisionsDbFile))
                            {

                                if (isCollaborate)
                                {
                                    // The database is uploaded only when it is not yet registered
                                    // on the server; for local projects it is added through
                                    // MiscUtils, and only when MiscUtils is set.
                                    if (!utils.ExistsInMisc(revisionsDbFile))
                                    {
                                        /// UPLOAD FILE
                                        utils.CreateProjectFile(revisionsDbFile);
                                        utils.AddFileToServer(revisionsDbFile);
                                    }
                                }
                                else
                                {
                                    SettingsManager.Instance.MiscUtils?.AddFile(revisionsDbFile);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure for one project is logged without a dialog, and the loop
                            // goes on with the remaining projects.
                            Log.Error(ex.Message, ex);
                        }
                    }

                    /// Migrando layouts configs não project-specific para o projeto
                    Manager.Instance.MigrateGeneralReportConfigsToProjectIfNeeded();

                    /// After all layouts are migrated, we can read the layouts configs
                    SettingsManager.Instance.ReportConfigurationCollection = null;
                    // The cached collection is cleared and its folder pointed at the current
                    // report files directory, so later reads come after the general configs were
                    // migrated.
                    ReportConfigurationCollection.ConfigurationCollectionFolder = Manager.Instance.GetCurrentReportFilesDirectory();

                    ///project revisions settings must be reloaded after migration code, since it wil remove current configuration,
                    ///so project revisions settings go to deafault configuration
                    SettingsManager.Instance.VersionsRevisionsSettings = null;
                    // The settings are cleared and read back, so the value used here follows the
                    // migration; the null check covers a read that yields nothing.
                    VersionsRevisionsSettings versionsRevisionsSettings = SettingsManager.Instance.VersionsRevisionsSettings;
                    if (versionsRevisionsSettings != null)
                    {
                        // Revision property values are read through this accessor once settings
                        // are available.
                        versionsRevisionsSettings.PrjCategorizedPropsAccessor = new FenroNor.PlantReporterCommon.Revisions.VersionRevisionPropertyValueAccessor();
                    }
                }
                finally
                {
                    // This closes the CLI after normal completion and after exceptions from the
                    // registration and revisions stage. Exceptions from the cloud pass close it in
                    // the catch above, because that rethrow never enters this try.
                    if (isCloudProjectFound)
                    {
                        FenroNor.PlantToolsCommon.Cloud.CloudCliConsole.Close(app.Id);
                    }
                }
            }
            catch (CloudLoginFailedException ex)
            {
                // A failed cloud login is only logged as a warning; no dialog is shown.
                Log.Warn(ex.Message);
            }
            catch (FenroNor.PlantProjectConfig.Exceptions.PRException ex)
            {
                // File access errors show an info dialog about a file in use. Errors of type None
                // and Cancel are neither shown nor logged.
                if (ex.ErrorType == PlantProjectConfig.Utilities.ErrorType.FileAccessException)
                {
                    FenroNor.PlantToolsCommon.GenericDialog.ShowInfo(PlantToolsResources.Msg_FileInUse, ex.Message);
                    Log.Error(ex.Message, ex);
                }
                else if (ex.ErrorType != PlantProjectConfig.Utilities.ErrorType.None &&
                     ex.ErrorType != PlantProjectConfig.Utilities.ErrorType.Cancel)
                {
                    FenroNor.PlantToolsCommon.GenericDialog.ShowError(PlantToolsResources.Msg_Unexpected_Error_MainInstruction,
                                              PlantToolsResources.ErrorText, ex);
                    Log.Error(ex.Message, ex);
                }
            }
            catch (FenroNor.PlantToolsCommon.AcPlantException ex)
            {
                FenroNor.PlantToolsCommon.GenericDialog.ShowError(PlantToolsResources.Msg_Unexpected_Error_MainInstruction,
                                            PlantToolsResources.ErrorText,
                                            ex);
                Log.Error(ex.Message, ex);
            }
            catch (MigrationCancelledException)
            {
                // A migration cancellation reaching this level is logged at info level only,
                // without a dialog.
                Log.Info("PlantTools zip migration cancelled by the user; PlantTools is not active for this project.");
            }
            catch (Exception ex)
            {
                // Any other exception shows the generic unexpected-error dialog and is logged.
                FenroNor.PlantToolsCommon.GenericDialog.ShowError(PlantToolsResources.Msg_Unexpected_Error_MainInstruction,
                                            PlantToolsResources.ErrorText, ex);
                Log.Error(ex.Message, ex);
            }
            finally
            {
                // Runs on every exit from the try, even after an error: report selection is
                // re-evaluated and settings are reloaded before the wait form closes and the
                // window takes input again.
                EnableReportSelection();
                Manager.Instance.LoadSettings();
                waitForm?.CloseWaitForm();
                EnableWindow(Handle, true);
                Cursor.Current = Cursors.Default;
            }
        }

        private void EnableReportSelection()
        {
            // The toolbar and the report configuration combo box are both enabled only while the
            // current project is valid.
            var enabled = Manager.Instance.IsCurrentProjectValid;

            _toolbarStrip.Enabled = enabled;
            _repConfigCmbBox.Enabled = enabled;
        }

        private void OnRepConfigComboBox_DropDown(object sender, EventArgs e)
        {
            // The list is rebuilt on every drop-down, so configurations added or removed since the
            // last opening appear.
            UpdateAvailableReportConfigs();
        }

        /// <summary>
        /// When report files live in the project, a missing project folder or a failure to open the
        /// zip makes the handler return silently. Otherwise the configuration dialog is shown, and
        /// the configuration it last edited becomes the current one.
        /// </summary>
        private void OnRepConfigNewButton_Click(object sender, EventArgs e)
        {
            string reportConfigName = string.Empty;
            var isCollaborate = false;
            LocationType currentLocationType = SettingsManager.Instance.PRSharedSettings.PlantDataSettings.ReportFilesLocationType;
            bool hasZipStarted = false;
            if (currentLocationType == LocationType.Project)
            {
                var projectFolder = PlantProject_.ProjectFolderPath;
                if (!string.IsNullOrEmpty(projectFolder) && Directory.Exists(projectFolder))
                {
                    // The first registered project manager decides whether collaboration utilities
                    // are used.
                    string projectFilePath = Manager.Instance.CurrentProjectManagers[0].FilePath;
                    isCollaborate = Utils.IsCollaborationProject(Path.GetDirectoryName(projectFilePath));
                    SettingsManager.Instance.CollaborationUtils = new CollaborationUtilsCli(Path.GetDirectoryName(projectFilePath), isCollaborate);

                }
                else
                {
                    return;
                }
            }

            if (currentLocationType == LocationType.Project)
            {
                hasZipStarted = SettingsManager.Instance.OpenZipFile();
                if (!hasZipStarted)
                    return;
            }
            try
            {
                // The dialog opens ready to create a new configuration and uses this form's skin.
                var newDialog = new ReportConfigurationForm { SelectNewOnStartup = true };
                newDialog.LookAndFeel.Assign(LookAndFeel);
                if (newDialog.ShowDialog() == DialogResult.OK)
                {
                    reportConfigName = newDialog.LastEditedReportConfigurationName();
                }
            }
            finally
            {
                // The zip is closed before the new configuration is applied, even when the dialog
                // throws.
                if (hasZipStarted)
                {
                    SettingsManager.Instance.CloseZipFile();
                }

            }

            try
            {
                // An empty name, as after a cancelled dialog, leaves the current configuration
                // unchanged. Otherwise the result of SetCurrentReportConfig sets which layout
                // actions are enabled.
                if (!string.IsNullOrEmpty(reportConfigName))
                {
                    EnableLayoutActionButtons(Manager.Instance.SetCurrentReportConfig(reportConfigName));
                }
            }
            catch (PlantProjectConfig.Exceptions.PRException ex)
            {
                Log.Error($"[OnRepConfigComboBox_SelectionChangeCommitted] - exception", ex);
                FenroNor.PlantToolsCommon.GenericDialog.ShowError(PlantToolsResources.Msg_Unexpected_Error_MainInstruction,
                                           PlantToolsResources.ErrorText, ex);
            }
        }


        /// <summary>
        /// Deletes the selected report configuration after a yes/no confirmation, removing its
        /// layout and revlayout files either from the project zip or from disk, along with its
        /// collection entry. A configuration marked IsNew is not deleted from storage; only the
        /// list is refreshed.
        /// </summary>
        private void OnRepConfigDeleteButton_Click(object sender, EventArgs e)
        {
            var repConfigName = _repConfigCmbBox.SelectedItem as string;
            if (string.IsNullOrEmpty(repConfigName))
            {
                return;
            }
            var repConfigFullPath = Manager.Instance.GetRepConfigFullPath(repConfigName);
            var configColl = SettingsManager.Instance.ReportConfigurationCollection;

            // If the collection has no entry under this name, the configuration is loaded from its
            // full path and added; a null from Load ends the handler without a prompt.
            var currentConfig = configColl[repConfigName];
            if (currentConfig == null)
            {
                currentConfig = ReportConfiguration.Instance.Load(repConfigFullPath, false);
                configColl.Add(repConfigFullPath, currentConfig);
            }

            if (currentConfig == null)
            {
                return;
            }
            string mainInstruction = PlantToolsResources.Msg_RepConfigDeleteConfirmation_MainInstruction;
            string content0 = PlantToolsResources.Msg_RepConfigDeleteConfirmation_Content0;
            string content = String.Join("|", new List<string> { content0 });
            if (GenericDialog.ShowYNQuestion(PlantToolsResources.Msg_RepConfigDeleteConfirmation_ID, mainInstruction, content) != DialogResult.Yes)
            {
                return;
            }
            if (!currentConfig.IsNew)
            {
                string reportCalcName = currentConfig.CalcFileName;

                try
                {
                    // When CalcFileName is null, nothing is deleted and the list is not refreshed.
                    if (currentConfig.CalcFileName != null)
                    {
                        bool isCollaborate = false;
                        LocationType currentLocationType = SettingsManager.Instance.PRSharedSettings.PlantDataSettings.ReportFilesLocationType;
                        ICollaborationUtils collabUtilCli = null;
                        if (currentLocationType == LocationType.Project)
                        {
                            var projectFolder = PlantProject_.ProjectFolderPath;
                            if (!string.IsNullOrEmpty(projectFolder) && Directory.Exists(projectFolder))
                            {
                                string projectFilePath = Manager.Instance.CurrentProjectManagers[0].FilePath;
                                isCollaborate = Utils.IsCollaborationProject(Path.GetDirectoryName(projectFilePath));
                                SettingsManager.Instance.CollaborationUtils = new CollaborationUtilsCli(Path.GetDirectoryName(projectFilePath), isCollaborate);
                                collabUtilCli = SettingsManager.Instance.CollaborationUtils;
                            }
                            else
                            {
                                // Without an existing project folder the handler returns with no
                                // deletion and no message.
                                return;
                            }
                        }

                        bool hasZipStarted = false;
                        try
                        {
                            var repConfigColl = SettingsManager.Instance.ReportConfigurationCollection;
                            if (currentLocationType == LocationType.Project && isCollaborate)
                            {

                                // For collaboration projects the CLI is started before the zip is
                                // opened, and the finally below closes it together with the zip.
                                collabUtilCli.Start(Manager.Instance.CurrentAutoCADVersion);
                            }
                            if (currentLocationType == LocationType.Project)
                            {
                                hasZipStarted = SettingsManager.Instance.OpenZipFile();
                                if (!hasZipStarted)
                                    return;
                            }

                            var projectDir = Manager.Instance.GetCurrentReportFilesDirectory();

                            // Only the last extension is stripped. For example, a name such as
                            // Pipes.xml gives the patterns Pipes.layout.* and Pipes.revlayout.*.
                            string fileName = Path.GetFileNameWithoutExtension(repConfigName) + ".layout.*";
                            string revFileName = Path.GetFileNameWithoutExtension(repConfigName) + ".revlayout.*";

                            string[] existingLayouts;
                            if (currentLocationType == LocationType.Project)
                            {
                                var zipManager = new PTZipFileManager(PlantProject_.ProjectFolderPath);
                                // In the project location, layouts are entries in the project zip,
                                // listed at the top level of the report directory and filtered by
                                // both patterns; elsewhere they are files found on disk.
                                string[] entries = zipManager.GetEntriesInPath(projectDir, "*", System.IO.SearchOption.TopDirectoryOnly);
                                existingLayouts = PTZipFileManager.FilterByPattern(entries, fileName).Concat(PTZipFileManager.FilterByPattern(entries, revFileName)).ToArray();
                            }
                            else
                            {
                                existingLayouts = Directory.GetFiles(projectDir, fileName, System.IO.SearchOption.TopDirectoryOnly).Concat(Directory.GetFiles(projectDir, revFileName, System.IO.SearchOption.TopDirectoryOnly)).ToArray();
                            }

                            if (existingLayouts.Length > 0)
                            {
                                var zipManager = new PTZipFileManager(PlantProject_.ProjectFolderPath);
                                foreach (var existingLayout in existingLayouts)
                                {
                                    if (currentLocationType == LocationType.Project)
                                    {
                                        // Zip entries are removed from the archive, while disk
                                        // layouts are only unregistered through MiscUtils here;
                                        // the files themselves go to the recycle bin further down.
                                        zipManager.RemoveFileFromZip(existingLayout, true);
                                    }
                                    else
                                    {
                                        SettingsManager.Instance.MiscUtils?.RemoveFile(existingLayout);
                                    }
                                }
                            }

                            if (currentLocationType == LocationType.Project)
                            {
                                // The collection entry is removed by its calc file name and the
                                // collection saved; outside the project, the file is also
                                // unregistered through MiscUtils first.
                                repConfigColl.Remove(reportCalcName);
                                repConfigColl.Save(false);
                            }
                            else
                            {
                                SettingsManager.Instance.MiscUtils?.RemoveFile(reportCalcName);
                                repConfigColl.Remove(reportCalcName);
                                repConfigColl.Save(false);
                            }
                        }
                        finally
                        {
                            // The zip and any CLI session are closed even when a removal throws.
                            if (hasZipStarted)
                            {
                                SettingsManager.Instance.CloseZipFile();
                                if (isCollaborate && collabUtilCli != null)
                                {
                                    collabUtilCli.Close();
                                }
                            }
                        }
                        if (currentLocationType != LocationType.Project)
                        {
                            // Outside the project location, every file named after the
                            // configuration with any extension under its folder, subfolders
                            // included, is sent to the recycle bin.
                            DeleteToRecycleBinExtension.FileRecycle(Path.Combine(currentConfig.FilePath, $"{currentConfig.Name}.*"), System.IO.SearchOption.AllDirectories);
                        }
                        // The combo box is refreshed so the deleted configuration no longer shows.
                        UpdateAvailableReportConfigs();
                    }
                }
                catch (DirectoryNotFoundException)
                {
                    // A missing directory reports the calc file name as not found. This catch has
                    // to come before IOException, of which DirectoryNotFoundException is a
                    // subclass.
                    mainInstruction = PlantToolsResources.Msg_FileNotFound_MainInstruction;
                    content0 = string.Format(PlantToolsResources.Msg_FileNotFound_Content0, reportCalcName);
                    content = string.Join("|", new List<string> { content0 });
                    FenroNor.PlantToolsCommon.GenericDialog.ShowError(PlantToolsResources.Msg_RepConfigDeleteError_ID, mainInstruction, content);
                    Log.Error(content);
                }
                catch (IOException ex)
                {
                    // Other I/O errors are reported as a file in use.
                    GenericDialog.ShowError(PlantToolsResources.Msg_RepConfigDeleteError_ID,
                                            PlantToolsResources.ErrorText, PlantToolsResources.Msg_FileInUse, ex);
                    Log.Error(PlantToolsResources.Msg_FileInUse, ex);
                }
                catch (UnauthorizedAccessException ex)
                {
                    // Access denied is reported as missing delete permission.
                    FenroNor.PlantToolsCommon.GenericDialog.ShowError(PlantToolsResources.Msg_RepConfigDeleteError_ID,
                                            PlantToolsResources.ErrorText,
                                            PlantToolsResources.Msg_DeletePermissionRequired, ex);
                    Log.Error(PlantToolsResources.Msg_DeletePermissionRequired, ex);
                }
            }
            else
            {
                UpdateAvailableReportConfigs();
            }

        }
    }
}
