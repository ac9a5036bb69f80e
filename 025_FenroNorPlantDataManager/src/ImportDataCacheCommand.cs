/*
 * Copies a chosen PDMDataCache_<user>.dcf file into the project's data-cache folder under a target
 * user name and registers it in the project's miscellaneous file list. ExecuteAsync drives the
 * flow: the file dialog picks the source, ParseSourceUser takes the user from its name,
 * FileExistsInProjectAsync checks which caches the project already holds, and ResolveTargetUser
 * with its dialogs picks the target when the choice is not automatic. For collaboration projects
 * the cloud CLI console is started first, used for existence checks and check-in, and closed at
 * the end. A wait form is hidden and reshown around dialogs; _waitFormVisible makes repeated show
 * and close calls harmless.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using FenroNor.AcPlant;
using FenroNor.AcPlant.Database;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using DevExpress.XtraSplashScreen;

namespace FenroNor.PlantDataManager
{
    /// <summary>
    /// Imports a user data-cache file into the project.
    /// The import creates <c>PDMDataCache_{targetUser}.dcf</c>, copying the
    /// selected file and rewriting its <c>User</c> column when needed.
    /// </summary>
    internal sealed class ImportDataCacheCommand
    {
        /// <summary>
        /// Relative to the project folder; it is also passed on its own to the server orphan check
        /// in FileExistsInProjectAsync.
        /// </summary>
        private const string DataCacheSubFolder = @"ACPlantTools\PlantDataManager";
        private const string DataCacheTableName = "DataCache";
        /// <summary>
        /// Overwritten with the current user's name when another user's cache is imported under the
        /// current user.
        /// </summary>
        private const string DataCacheUserColumn = "User";

        private readonly ProjectManager _projectManager;
        private readonly string _projectFilePath;
        private readonly string _projectFolder;
        private readonly string _dataCacheDir;
        private readonly bool _isCloudProject;
        /// <summary>
        /// Read once at construction; every single-argument IsSameUser call compares against this
        /// value case-insensitively.
        /// </summary>
        private readonly string _currentUser;
        private readonly Form _ownerForm;
        /// <summary>
        /// Lets ShowWaitForm and CloseWaitForm be called repeatedly, including from finally blocks
        /// after the form was already closed earlier.
        /// </summary>
        private bool _waitFormVisible;

        private static log4net.ILog Log { get { return LogHelper.Log(); } }

        /// <summary>
        /// Derives all paths from the project file once, e.g. C:\P\proj.xml gives the cache folder
        /// C:\P\ACPlantTools\PlantDataManager; the cloud flag is decided from the project folder.
        /// </summary>
        internal ImportDataCacheCommand(ProjectManager projectManager, Form ownerForm)
        {
            _ownerForm = ownerForm;
            _projectManager = projectManager;
            _projectFilePath = projectManager.ProjectFilePath;
            _projectFolder = Path.GetDirectoryName(_projectFilePath);
            _dataCacheDir = Path.Combine(_projectFolder, DataCacheSubFolder);
            _isCloudProject = Utils.IsCollaborationProject(_projectFolder);
            _currentUser = LockingInfo.Current.User;
        }

        /// <summary>
        /// Runs the import flow and returns the imported target user, or null when cancelled.
        /// </summary>
        internal async Task<string> ExecuteAsync()
        {
            string selectedFile = ShowFileSelector();
            if (selectedFile == null) return null;

            // The user comes from the file name only, not from the file's contents, and the dialog
            // also allows any file, so names without the prefix are rejected here.
            string sourceUser = ParseSourceUser(Path.GetFileName(selectedFile));
            if (sourceUser == null)
            {
                ShowError(PlantToolsResources.ImportDataCache_InvalidFilename);
                return null;
            }

            // -1 marks that no console was started; the outer finally closes the console only for
            // a non-negative id.
            int appId = -1;
            if (_isCloudProject)
            {
                appId = await EnsureCloudReadyAsync();
                if (appId < 0) return null;
            }

            try
            {
                bool targetWasCopied = false;
                ShowWaitForm();
                string targetUser;
                string targetFilePath;
                try
                {
                    bool sourceUserExists = await FileExistsInProjectAsync(appId, sourceUser);
                    // When source and current user match case-insensitively, the first lookup is
                    // reused instead of running a second, possibly remote, check.
                    bool currentUserExists = IsSameUser(sourceUser)
                        ? sourceUserExists
                        : await FileExistsInProjectAsync(appId, _currentUser);

                    // Silent path: re-importing one's own cache when the project holds none and
                    // there are no pending changes needs no question. Every other case goes to
                    // ResolveTargetUser with the wait form hidden so its dialogs are not covered.
                    if (IsSameUser(sourceUser) && !sourceUserExists
                        && !HasPendingChanges())
                    {
                        targetUser = _currentUser;
                    }
                    else
                    {
                        CloseWaitForm();
                        targetUser = ResolveTargetUser(sourceUser, currentUserExists, sourceUserExists);
                        // Returning inside the try still runs both finally blocks, closing the
                        // wait form and the cloud console.
                        if (targetUser == null) return null;
                        ShowWaitForm();
                    }

                    targetFilePath = GetCacheFilePath(targetUser);

                    if (_isCloudProject)
                    {
                        // Reuses the earlier lookups when the target is the source or the current
                        // user, and queries the miscellaneous list only for any other name.
                        bool fileExistsTarget = IsSameUser(targetUser, sourceUser)
                            ? sourceUserExists
                            : IsSameUser(targetUser)
                                ? currentUserExists
                                : await CloudCliConsole.ExistsInMisc(appId, _projectFilePath, targetFilePath);

                        if (!fileExistsTarget)
                        {
                            // A target missing from the miscellaneous list but present on the
                            // server is treated as orphaned and blocks the import.
                            bool orphaned = await CloudCliConsole.FileExistsOnServer(
                                appId,
                                _projectFilePath,
                                targetFilePath);

                            if (orphaned)
                            {
                                CloseWaitForm();
                                ShowCannotImportForUserError(targetUser);
                                return null;
                            }
                        }
                    }
                    
                    // internal orfan check
                    if (IsSameUser(targetUser) && HasPendingChanges())
                    {
                        // Importing under the current user while that user has pending changes is
                        // refused. On the silent path HasPendingChanges was already false, so this
                        // catches targets returned by ResolveTargetUser, including one's own file
                        // re-imported with changes pending.
                        CloseWaitForm();
                        ShowCannotImportForUserError(_currentUser);
                        return null;
                    }                                       

                    // The first import into a project may find no cache folder yet.
                    if (!Directory.Exists(_dataCacheDir))
                    {
                        Directory.CreateDirectory(_dataCacheDir);
                    }

                    // When the chosen file already is the target path, the copy is skipped and
                    // targetWasCopied stays false, so later failures never delete the selected
                    // file itself.
                    if (!IsSameFile(selectedFile, targetFilePath)) // prevent copying to itself
                    {
                        // Overwrites an existing target; the existence checks above decide whether
                        // the import may go ahead.
                        File.Copy(selectedFile, targetFilePath, true);
                        targetWasCopied = true;
                    }

                    // Runs only when another user's file is imported under the current user: e.g.
                    // PDMDataCache_alice.dcf imported by bob becomes PDMDataCache_bob.dcf with its
                    // User column set to bob. Importing under the source name leaves the column
                    // untouched.
                    if (IsSameUser(targetUser) && !IsSameUser(targetUser, sourceUser)) // rewrite user if user changed
                    {
                        try
                        {
                            RewriteUserFieldInCache(targetFilePath, _currentUser);
                        }
                        catch (Exception rewriteEx)
                        {
                            // Only a copy made by this run is removed; a file that was already in
                            // place is kept.
                            if (targetWasCopied)
                            {
                                try { File.Delete(targetFilePath); } catch { /* Ignore cleanup failure after copy error */ }
                            }

                            CloseWaitForm();
                            ShowError(string.Format(PlantToolsResources.ImportDataCache_CheckInFailed, rewriteEx.Message));
                            return null;
                        }
                    }
                }
                finally
                {
                    // CloseWaitForm does nothing when the form is already closed, so it is
                    // harmless after the early closes above.
                    CloseWaitForm();
                }

                // Add the file to project miscellaneous list
                try
                {
                    if (_isCloudProject)
                    {
                        // Registers the new file with the cloud project, passing whether the
                        // target is the current user as the fourth argument.
                        await CloudCliConsole.AddOrCheckInFiles(
                            appId,
                            _projectFilePath,
                            new[] { targetFilePath },
                            IsSameUser(targetUser),
                            false);
                    }
                    else
                    {
                        // Outside the cloud, registration is skipped without error when no
                        // MiscUtils is available, and the copied file stays on disk.
                        IMiscUtils miscUtils = SettingsManager.Instance.MiscUtils;
                        if (miscUtils != null)
                        {
                            miscUtils.AddFile(targetFilePath);
                        }
                    }
                }
                catch (Exception checkInEx)
                {
                    // A failed registration removes the copy made by this run, so no unregistered
                    // cache file is left behind.
                    if (targetWasCopied)
                    {
                        try { File.Delete(targetFilePath); } catch { /* Ignore cleanup failure after check-in error */ }
                    }

                    ShowError(string.Format(PlantToolsResources.ImportDataCache_CheckInFailed, checkInEx.Message));
                    return null;
                }

                return targetUser;
            }
            finally
            {
                // Covers every return after the console was started, including cancellations and
                // errors inside the import.
                if (_isCloudProject && appId >= 0)
                {
                    CloudCliConsole.Close(appId);
                }
            }
        }

        private static string ShowFileSelector()
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                // Offers PDMDataCache*.dcf first and all files second, so the name check in
                // ParseSourceUser is still needed.
                dialog.Filter = PlantToolsResources.ImportDataCache_FileFilter
                    + " (" + "PDMDataCache" + "*" + ".dcf" + ")"
                    + "|" + "PDMDataCache" + "*" + ".dcf"
                    + "|" + PlantToolsResources.ImportDataCache_AllFiles + " (*.*)|*.*";
                dialog.Multiselect = false;
                return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : null;
            }
        }

        /// <summary>
        /// Strips the extension and a case-insensitive PDMDataCache_ prefix: PDMDataCache_alice.dcf
        /// gives alice and pdmdatacache_Bob.DCF gives Bob, while PDMDataCache_.dcf and other.dcf
        /// give null.
        /// </summary>
        private static string ParseSourceUser(string fileName)
        {
            string name = Path.GetFileNameWithoutExtension(fileName);
            string prefix = "PDMDataCache_";
            if (!name.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            string user = name.Substring(prefix.Length);
            return string.IsNullOrEmpty(user) ? null : user;
        }

        /// <summary>
        /// Returns the source user, the current user, or null after an error or a cancel. For one's
        /// own file, an existing cache for that user blocks the import. For another user's file,
        /// both caches existing blocks it; otherwise only names without a cache are offered, e.g.
        /// alice's file with alice's cache present and bob's missing offers only bob.
        /// </summary>
        private string ResolveTargetUser(string sourceUser, bool currentUserExists, bool sourceUserExists)
        {
            if (IsSameUser(sourceUser))
            {
                if (currentUserExists)
                {
                    ShowAlreadyExistsForUserError(_currentUser);
                    return null;
                }

                return _currentUser;
            }

            if (currentUserExists && sourceUserExists)
            {
                ShowBothExistError(sourceUser);
                return null;
            }

            bool originalMissing = !sourceUserExists;
            bool currentMissing = !currentUserExists;
            int choice = ShowChoiceDialog(sourceUser, originalMissing, currentMissing);

            if (choice < 0) return null;
            // 0 maps to the original user and 1 to the current user, matching the button order in
            // ShowChoiceDialog.
            return choice == 0 ? sourceUser : _currentUser;
        }

        /// <summary>
        /// Starts the console for the current process only when it is not ready yet; the process id
        /// is returned and used as the console id by later calls and by Close.
        /// </summary>
        private static async Task<int> EnsureCloudReadyAsync()
        {
            Process app = Process.GetCurrentProcess();
            if (!CloudCliConsole.IsReady(app.Id))
            {
                CloudCliConsole.CLIFileWatcher = Manager.Instance.Settings.CLIFileWatcher;
                await CloudCliConsole.Start(app.Id, Manager.Instance.Settings.AutoCADVersion);
            }

            return app.Id;
        }

        /// <summary>
        /// Reports whether the project already holds the user's cache. Locally it asks the
        /// miscellaneous list, or checks the disk when MiscUtils is missing; in the cloud a file
        /// counts as present if it is in the list or reported orphaned on the server.
        /// </summary>
        private async Task<bool> FileExistsInProjectAsync(int appId, string user)
        {
            string filePath = GetCacheFilePath(user);
            if (!_isCloudProject)
            {
                IMiscUtils miscUtils = SettingsManager.Instance.MiscUtils;
                if (miscUtils == null)
                {
                    Log.Warn("[ImportDataCache] MiscUtils unavailable, falling back to File.Exists");
                    return File.Exists(filePath);
                }

                return miscUtils.ExistsInMisc(filePath);
            }

            if (await CloudCliConsole.ExistsInMisc(appId, _projectFilePath, filePath))
            {
                return true;
            }

            string fileName = Path.GetFileName(filePath);
            return await CloudCliConsole.IsFileOrphanedOnServer(appId, _projectFilePath, DataCacheSubFolder, fileName);
        }

        private void ShowWaitForm()
        {
            if (_waitFormVisible) return;

            // The owner form stays locked while the wait form is shown.
            SplashScreenManager.ShowForm(
                _ownerForm,
                typeof(WaitFormDlg),
                true,
                true,
                ParentFormState.Locked);
            SplashScreenManager.Default.SetWaitFormCaption(PlantToolsResources.WaitForm_PleaseWait);
            SplashScreenManager.Default.SetWaitFormDescription(PlantToolsResources.ImportDataCache_Instruction);
            _waitFormVisible = true;
        }

        private void CloseWaitForm()
        {
            if (!_waitFormVisible) return;
            SplashScreenManager.CloseForm(false);
            _waitFormVisible = false;
        }

        private bool HasPendingChanges()
        {
            // A missing ChangesManager counts as no pending changes.
            return _projectManager.ChangesManager != null && _projectManager.ChangesManager.HasCurrentUserChanges();
        }

        private static void RewriteUserFieldInCache(string filePath, string newUser)
        {
            using (SQLiteDBProcessor dbProcessor = new SQLiteDBProcessor(filePath))
            {
                Dictionary<string, object> updateParams = new Dictionary<string, object>
                {
                    { DataCacheUserColumn, newUser }
                };
                // Sets the User column of the DataCache table to newUser; exceptions reach
                // ExecuteAsync, which removes a copied file and reports the error.
                dbProcessor.Update(DataCacheTableName, updateParams, null);
                dbProcessor.Close();
            }
        }

        private string GetCacheFilePath(string user)
        {
            // E.g. user bob gives <project
            // folder>\ACPlantTools\PlantDataManager\PDMDataCache_bob.dcf; the user name keeps the
            // casing it was given.
            return Path.Combine(_dataCacheDir, "PDMDataCache_" + user + ".dcf");
        }

        private bool IsSameUser(string user)
        {
            // Case-insensitive, so Bob and bob count as the same user throughout the flow.
            return string.Equals(user, _currentUser, StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsSameUser(string userA, string userB)
        {
            return string.Equals(userA, userB, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Builds one or two buttons from the availability flags and maps the press to 0 for the
        /// original user, 1 for the current user, or -1 when dismissed. With both flags the pressed
        /// index is returned as is; with one flag a single button shows and the flag decides the
        /// result. With neither flag set, only the current-user button is offered.
        /// </summary>
        private int ShowChoiceDialog(string sourceUser, bool canImportOriginal, bool canImportCurrent)
        {
            string question = canImportOriginal && canImportCurrent
                ? string.Format(PlantToolsResources.ImportDataCache_ChoiceContent, sourceUser)
                : string.Format(PlantToolsResources.ImportDataCache_ChoiceContentSingle, sourceUser);
            string buttonOriginal = string.Format(PlantToolsResources.ImportDataCache_ButtonOriginalUser, sourceUser);
            string buttonCurrent = string.Format(PlantToolsResources.ImportDataCache_ButtonCurrentUser, _currentUser);

            string buttons;
            if (canImportOriginal && canImportCurrent)
            {
                buttons = string.Join("|", new List<string> { buttonOriginal, buttonCurrent });
            }
            else if (canImportOriginal)
            {
                buttons = buttonOriginal;
            }
            else
            {
                buttons = buttonCurrent;
            }

            int pressed = GenericDialog.ShowTaskBox(
                1385,
                -1,
                null,
                null,
                PlantToolsResources.ImportDataCache_Instruction,
                question,
                GenericDialogIcons.Question,
                null,
                null,
                GenericDialogIcons.AcDocUpdated,
                false,
                buttons,
                0,
                true,
                SkipReminderFlagDefinition.SkipReminderFlag.None,
                false,
                null,
                true);

            // A negative result means no button was chosen and is treated as a cancel.
            if (pressed < 0)
            {
                return -1;
            }

            if (canImportOriginal && canImportCurrent)
            {
                return pressed;
            }

            return canImportOriginal ? 0 : 1;
        }
        private void ShowBothExistError(string sourceUser)
        {
            string message = string.Format(PlantToolsResources.ImportDataCache_BothExistContent, sourceUser, _currentUser);
            GenericDialog.ShowMessageBox(
                1386,
                null,
                PlantToolsResources.ImportDataCache_Instruction,
                message);
        }

        private static void ShowAlreadyExistsForUserError(string user)
        {
            string message = string.Format(PlantToolsResources.ImportDataCache_ExistsContent, user);
            GenericDialog.ShowMessageBox(
                1386,
                null,
                PlantToolsResources.ImportDataCache_Instruction,
                message);
        }
        
        private static void ShowCannotImportForUserError(string user)
        {
            // Reuses the already-exists text for a user whose cache is orphaned on the server or
            // who has pending changes.
            string message = string.Format(PlantToolsResources.ImportDataCache_ExistsContent, user);
            GenericDialog.ShowMessageBox(
                1387,
                null,
                PlantToolsResources.ImportDataCache_Instruction,
                message);
        }

        private static bool IsSameFile(string left, string right)
        {
            // Null or empty paths count as different files, so the copy goes ahead.
            if (string.IsNullOrEmpty(left) || string.IsNullOrEmpty(right)) return false;
            try
            {
                return string.Equals(
                    Path.GetFullPath(left),
                    Path.GetFullPath(right),
                    StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception ex)
            {
                // Paths that cannot be resolved are logged and treated as different, so the copy
                // is attempted.
                Log.Warn($"[ImportDataCache] cannot compare <{left}> and <{right}>: {ex.Message}");
                return false;
            }
        }

        private static void ShowError(string message)
        {
            GenericDialog.ShowMessageBox(1388,
                null,
                PlantToolsResources.ImportDataCache_Instruction,
                message);
        }
    }
}
