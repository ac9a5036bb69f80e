/*
 * Loads one or more plant project files into the main window while input is blocked behind an
 * optional wait dialog. OpenProject first refuses collaboration projects when cloud support is not
 * installed. For each collaboration project it then starts the cloud command-line console, logs
 * in, refreshes caches and runs a zip migration, and drops projects whose migration the user
 * declines. The remaining paths go to the shared Manager singleton, after which each project's
 * revisions database is created if missing and registered with the collaboration or misc file
 * utilities. Errors are logged and shown according to exception type, and the finally block
 * re-enables the window.
 */
using ErrorType = FenroNor.PlantProjectConfig.Utilities.ErrorType;
using FenroNor.PlantProjectConfig.Exceptions;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraSplashScreen;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using FenroNor.ElriTor;
using FenroNor.AcPlant;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig;
using FenroNor.PlantProjectConfig.Configs.VersionsRevisionsConfig;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantReporterCommon;
using FenroNor.PlantReporterCommon.Revisions;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Extensions;
using FenroNor.PlantToolsCommon.Cloud;
using FenroNor.PlantToolResources.Resources;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using log4net;

namespace FenroNor.PlantReporter
{
    /// <summary>
    /// Main form of the PlantReporter
    /// </summary>
    public partial class MainForm : XtraFormWithHelpButton
    {
        private static Dictionary<string, int> _projectMruTypes = new Dictionary<string, int>();

        public static bool IsBim360Project { get; private set; } = false;
        public static bool IsVaultProject { get; private set; } = false;
        /// <summary>
        /// These indexes start at -1, a value no list position can take, so they read as unset
        /// until assigned.
        /// </summary>
        private static int _prjBim360Idx = -1;
        private static int _prjVaultIdx = -1;
        private static int _prjDefaultIdx = -1;

        /// <summary>
        /// The fixed file name under the user's temp folder gives every process the same path to
        /// this file.
        /// </summary>
        public static string TempCommandLineArgsFile = Path.Combine(Path.GetTempPath(), "80697077-795f-44ec-b516-011185a5413b.tmp");

        /// <summary>
        /// Orders tree nodes with nulls first, then folders before drawing files, then by
        /// first-column text; for example a folder "Zeta" sorts before a drawing "Alpha" despite
        /// the alphabet.
        /// </summary>
        private sealed class TreeNodeComparer : IComparer<TreeListNode>
        {
            public int Compare(TreeListNode x, TreeListNode y)
            {
                if (x == null && y == null) return 0;
                if (x == null) return -1;
                if (y == null) return 1;

                // Only a folder/drawing pair is ordered by type; two nodes of the same kind, or
                // with other tags, fall through to the text comparison.
                if (x.Tag is DrawingFileProjectItem && y.Tag is FolderProjectItem) return 1;
                if (y.Tag is DrawingFileProjectItem && x.Tag is FolderProjectItem) return -1;

                // Ordinal comparison orders by character code, so "Zeta" sorts before "alpha".
                return string.CompareOrdinal(x.GetDisplayText(0), y.GetDisplayText(0));
            }
        }

        private sealed class ReportsEntityInfo
        {
            public bool IsFolder;
            public string Name;
        }

        private sealed class ReportsEntityNodeInfo
        {
            public string ReportName;
            public List<string> Guids;
        }

        /// <summary>
        /// The caller's list is changed in place: paths whose zip migration was declined are
        /// removed from it before the projects are set.
        /// </summary>
        private async Task OpenProject(List<string> projectFilePaths)
        {
            if (!CloudCliConsole.IsCloudSupportingAutoCADInstalled() &&
                projectFilePaths.Any(o => Utils.IsCollaborationProject(Path.GetDirectoryName(o))))
            {
                PlantToolsCommon.Cloud.Dialogs.ShowAutoCADNotInstalledDialog();
                return;
            }
            // Copied before declined paths are removed, so this field keeps every path that was
            // passed in.
            _projectFilePaths = new List<string>(projectFilePaths);
            Cursor.Current = Cursors.WaitCursor;
            // The /HIDDEN switch is matched case-insensitively; when present no wait form exists,
            // which is why every wait-form call uses the null-conditional operator.
            bool hidden = Environment.GetCommandLineArgs().Any(arg => string.Equals(arg, "/HIDDEN", StringComparison.OrdinalIgnoreCase));
            SplashScreenManager waitForm = hidden ? null : new SplashScreenManager(this, typeof(WaitFormDlg), true, true, false);
            try
            {
                // Input to the form stays disabled until the outer finally block turns it back on.
                EnableWindow(Handle, false);
                waitForm?.ShowWaitForm();
                waitForm?.SetWaitFormLocation(Bounds);
                waitForm?.SetWaitFormCaption(PlantToolsResources.PT_WaitForm_PleaseWait);
                waitForm?.SetWaitFormDescription(PlantToolsResources.PT_WaitForm_LoadingProject);
                Process currentProcess = Process.GetCurrentProcess();
                bool cloudCliStarted = false;
                // Declined paths are collected here and removed only after the loop, because the
                // list cannot be modified while it is being enumerated.
                List<string> zipMigrationDeclined = new List<string>();
                try
                {
                    HideRefreshBtn();

                    foreach (var projectFilePath in projectFilePaths)
                    {
                        bool isCollabProject = Utils.IsCollaborationProject(Path.GetDirectoryName(projectFilePath));

                        // CollaborationUtils is a shared setting replaced for each project, so the
                        // calls that follow act on this project's folder; it is set again in the
                        // second loop for the same reason.
                        SettingsManager.Instance.CollaborationUtils = new CollaborationUtilsCli(Path.GetDirectoryName(projectFilePath), isCollabProject);
                        if (isCollabProject)
                        {
                            // Set before Start so that, if Start or any later step throws, the
                            // catch block below still closes the console.
                            cloudCliStarted = true;
                            CloudCliConsole.CLIFileWatcher = SettingsManager.Instance.PRSettings.CLIFileWatcher;
                            CloudCliConsole.CLIFileWatcherIcon = this.Icon;
                            CloudCliConsole.CLIFileWatcherSkin = this.LookAndFeel.SkinName;
                            await CloudCliConsole.Start(currentProcess.Id, Manager.Instance.CurrentAutoCADVersion);
                            // After a failed or cancelled login the remaining cloud steps are
                            // skipped for this project, but its path stays in the list.
                            if (!await CloudCliConsole.EnsureProjectLoggedIn(currentProcess.Id, projectFilePath))
                            {
                                Log.Warn("Cloud project login failed or was cancelled.");
                                continue;
                            }
                            waitForm?.SetWaitFormDescription(PlantToolsResources.PlantCloud_Refreshing_From_Project);
                            await CloudCliConsole.LoadProject(currentProcess.Id, projectFilePath);
                            await CloudCliConsole.RefreshFromProject(currentProcess.Id);
                            await CloudCliConsole.DeleteObsoleteCaches(currentProcess.Id);
                            try
                            {
                                // Routes console progress text into the wait form; the finally
                                // clears the handler so it does not keep pointing at this form
                                // after the migration.
                                CloudCliConsole.CliProgressHandler = progress => waitForm?.SetWaitFormDescription(progress);
                                SettingsManager.Instance.MigrateToZip(Path.GetDirectoryName(projectFilePath));
                            }
                            catch (PlantToolsCommon.MigrationCancelledException)
                            {
                                Log.Info("PlantTools zip migration cancelled by the user; PlantTools is not active for this project.");
                                zipMigrationDeclined.Add(projectFilePath);
                                // The continue leaves the catch, but the finally clearing the
                                // progress handler still runs first.
                                continue;
                            }
                            finally
                            {
                                CloudCliConsole.CliProgressHandler = null;
                            }
                        }
                    }

                    // The refresh button was hidden before the loop and comes back only if at
                    // least one collaboration project started the console.
                    if (cloudCliStarted)
                        ShowRefreshBtn();
                }
                catch (Exception ex)
                {
                    Log.Error(ex.Message, ex);
                    // Rethrown so the outer handlers show the error dialog; the inner finally
                    // further down is not reached from here, so the CLI is closed here first.
                    if (cloudCliStarted)
                        CloudCliConsole.Close(currentProcess.Id);
                    throw;
                }

                // For example, with paths [A, B] and B declined, only A is passed to
                // SetCurrentProjects.
                if (zipMigrationDeclined.Count > 0)
                    projectFilePaths.RemoveAll(zipMigrationDeclined.Contains);

                waitForm?.SetWaitFormDescription(PlantToolsResources.PT_WaitForm_LoadingProject);
                try
                {
                    // When SetCurrentProjects returns false, each path's combo entry is removed;
                    // Single needs exactly one matching entry per path and throws otherwise, which
                    // the general handler reports.
                    if (!Manager.Instance.SetCurrentProjects(projectFilePaths))
                    {
                        foreach (var projectFile in projectFilePaths)
                        {
                            //remove item from previous project loaded
                            if (_prjComboBoxEdit.Properties.Items.Single(o => (o as ComboBoxProjectItem).Value.Equals(projectFile)) is ComboBoxProjectItem cbProjectItemToRemove)
                            {
                                _prjComboBoxEdit.Properties.Items.Remove(cbProjectItemToRemove);
                            }
                        }
                    }

                    //enable buttons
                    _newConfigBtn.Enabled = true;
                    // New and import are enabled whatever SetCurrentProjects returned; edit also
                    // needs a current report configuration.
                    _importConfigBtn.Enabled = true;

                    if (Manager.Instance.CurrentReportConfiguration != null)
                    {
                        _editConfigBtn.Enabled = true;
                    }

                    foreach (var projectFilePath in projectFilePaths)
                    {
                        //create project db file
                        bool isCollabProject = Utils.IsCollaborationProject(Path.GetDirectoryName(projectFilePath));
                        SettingsManager.Instance.CollaborationUtils = new CollaborationUtilsCli(Path.GetDirectoryName(projectFilePath), isCollabProject);
                        try
                        {
                            // First throws if no manager has this path; the catch below logs it,
                            // so one project's failure does not stop the rest of the loop.
                            var selectedManager = Manager.Instance.CurrentProjectManagers.First(o => o.FilePath == projectFilePath);
                            SettingsManager.Instance.MiscUtils = selectedManager.MiscUtils;

                            string revisionProjectDatabase = Path.Combine(Manager.Instance.GetRevisionsDatabaseFolderForAutocad(), "ACProject.db");
                            ICollaborationUtils collaborationUtils = SettingsManager.Instance.CollaborationUtils;
                            if (isCollabProject)
                            {
                                // Clear a left-over check-out held by this session from a
                                // previous crash, then fetch the server copy.
                                StuckCheckOutRecovery.ReleaseOwnStuckCheckOut(collaborationUtils, revisionProjectDatabase);
                                // The check-out is released before the download so that the fetch
                                // can proceed for this session.
                                collaborationUtils.Download(revisionProjectDatabase, true);
                            }

                            // The handler is constructed only for its side effects and disposed at
                            // once; the file is checked again afterwards in case nothing was
                            // produced.
                            if (!File.Exists(revisionProjectDatabase))
                            {
                                var handler = new RevisionsHandler(Manager.Instance.GetRevisionsDatabaseFolderForAutocad(), Manager.Instance.GetRevisionsSettingsFolderForAutocad(), selectedManager.ProjectFolder, selectedManager.User, selectedManager.Password);
                                handler.Dispose();
                            }

                            if (File.Exists(revisionProjectDatabase))
                            {
                                if (isCollabProject)
                                {
                                    // The file is created and uploaded only when it is not already
                                    // in misc, so reopening a project does not add it twice.
                                    if (!collaborationUtils.ExistsInMisc(revisionProjectDatabase))
                                    {
                                        collaborationUtils.CreateProjectFile(revisionProjectDatabase);
                                        collaborationUtils.AddFileToServer(revisionProjectDatabase, false);
                                    }
                                }
                                else
                                {
                                    // Local projects register the database with MiscUtils, and
                                    // only when MiscUtils is set.
                                    SettingsManager.Instance.MiscUtils?.AddFile(revisionProjectDatabase);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex.Message, ex);
                        }
                    }

                    Manager.Instance.MigrateGeneralReportConfigsToProjectIfNeeded();
                    // Both settings are cleared after the report folder is changed; the versions
                    // settings are then read straight back, and the accessor is attached only if
                    // that read yields an instance.
                    SettingsManager.Instance.ReportConfigurationCollection = null;
                    ReportConfigurationCollection.ConfigurationCollectionFolder = Manager.Instance.GetCurrentReportFilesDirectory();
                    SettingsManager.Instance.VersionsRevisionsSettings = null;
                    if (SettingsManager.Instance.VersionsRevisionsSettings is VersionsRevisionsSettings versionsRevisionsSettings)
                        versionsRevisionsSettings.PrjCategorizedPropsAccessor = new VersionRevisionPropertyValueAccessor();
                }
                finally
                {
                    // Closes the console whether the loading steps finish or throw; failures in
                    // the cloud loop close it in their own catch before this block is ever
                    // entered.
                    if (cloudCliStarted)
                        CloudCliConsole.Close(currentProcess.Id);
                }
            }
            catch (CloudLoginFailedException ex)
            {
                // A failed cloud login is only logged as a warning, without a dialog.
                Log.Warn(ex.Message);
            }
            catch (PRException ex)
            {
                // Info errors get an info dialog, Cancel errors are silent, and every other type
                // gets an error dialog.
                if (ex.ErrorType == ErrorType.Info)
                {
                    GenericDialog.ShowInfo(686, ex.Message);
                    Log.Error(ex.Message, ex);
                }
                else if (ex.ErrorType != ErrorType.Cancel)
                {
                    GenericDialog.ShowError(687, ex, PlantToolsResources.ErrorText);
                    Log.Error(ex.Message, ex);
                }
            }
            catch (AcPlantException ex)
            {
                GenericDialog.ShowError(688, PlantToolsResources.ErrorText, ex.Message);
                Log.Error(ex.Message, ex);
            }
            catch (PlantToolsCommon.MigrationCancelledException)
            {
                // A migration cancellation that reaches this level is logged only, without a
                // dialog.
                Log.Info("PlantTools zip migration cancelled by the user; PlantTools is not active for this project.");
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(689, ex, PlantToolsResources.ErrorText);
                Log.Error(ex.Message, ex);
            }
            finally
            {
                // Runs after every outcome, including handled errors: it reloads settings, closes
                // the wait form, re-enables input and restores the cursor.
                EnableReportSelection();
                Manager.Instance.LoadSettings();
                waitForm?.CloseWaitForm();
                EnableWindow(Handle, true);
                Cursor.Current = Cursors.Default;
            }
        }
    }
}
