/*
 * Runs the console side of a command-file protocol. It finds this process's entry in the
 * registered process list, opens the command file for that entry, announces readiness and then
 * waits in a hidden modal form while CommandAdded events are dispatched by name to individual
 * command classes. All commands share one CloudUtils instance, and the project XML path returned
 * by a LoadProject command is remembered and handed to later commands that work on the loaded
 * project. A NotifyConsoleClosed command closes the form, which lets Execute remove the event
 * handler and return.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon.Cloud;
using Autodesk.ProcessPower.ProjectManager;
using log4net;

namespace PlantCloudCLI
{
    internal sealed class CommandManager
    {
        /// <summary>
        /// Created once per Execute and passed to every command, so state it holds carries over
        /// between commands, such as the PlantProject that the command classes reuse through ??=.
        /// </summary>
        private CloudUtils _utils;
        /// <summary>
        /// Hidden modal form whose ShowDialog call keeps Execute waiting; closing it lets Execute
        /// continue and detach the handler.
        /// </summary>
        private Form _form;
        /// <summary>
        /// Set only by the LoadProject case; commands that take this value receive null until a
        /// LoadProject command has run.
        /// </summary>
        private string _projectXml;
        /// <summary>
        /// Command channel for this console's process entry; it is assigned before the handler is
        /// subscribed, and the handler refuses to run without it.
        /// </summary>
        private CloudCliCommandFile _file;

        private static ILog Log => LogHelper.Log();

        public void Execute()
        {
            _utils = new CloudUtils();

            // Allows up to 20 lookups one second apart, about 20 seconds, for this process to
            // appear in the process list; without an entry there is no command file to open, so
            // startup fails with an exception.
            CloudCliProcess cloudCliProcess = GetCloudCliProcessWithRetry(20, 1000);
            if (cloudCliProcess == null)
            {
                Log.Error("accoreconsole.exe not started yet");
                throw new InvalidOperationException("accoreconsole.exe not started yet");
            }
            _file = new CloudCliCommandFile(cloudCliProcess.App);
            // NotifyConsoleReady is written before the handler is attached, and OnCommandAdded has
            // no case for that name.
            _file.AddCommand("NotifyConsoleReady");

            _file.CommandAdded += OnCommandAdded;

            // Any exception from loading a project with an empty path is swallowed, so startup
            // continues whether or not this call succeeds.
            try
            {
                PlantProject.LoadProject("", false);
            }
            catch (Exception)
            {
            }

            Log.Info($"accoreconsole.exe has started. PID={Process.GetCurrentProcess().Id}");
            // The form is minimized, invisible, fully transparent and kept off the taskbar, so
            // ShowDialog holds this method in a modal message loop without anything visible to the
            // user.
            _form = new Form { WindowState = FormWindowState.Minimized, Visible = false, Opacity = 0, ShowInTaskbar = false };
            _form.ShowDialog();

            // Detaches the handler once the form has closed, so later command file events no
            // longer reach this manager.
            _file.CommandAdded -= OnCommandAdded;
        }

        /// <summary>
        /// Returns the first matching entry, or null after all attempts; a sleep follows each
        /// failed attempt, including the last, so a total miss with the values passed in Execute
        /// costs about 20 seconds.
        /// </summary>
        private static CloudCliProcess GetCloudCliProcessWithRetry(int retries, int intervalMs)
        {
            CloudCliProcess cloudCliProcess = null;

            for (int i = 0; i < retries; i++)
            {
                Log.Info("Getting Console process... Try: " + (i + 1));

                cloudCliProcess = GetCloudCliProcess();

                if (cloudCliProcess != null)
                {
                    Log.Info("Console process found.");
                    break;
                }

                System.Threading.Thread.Sleep(intervalMs);
            }

            return cloudCliProcess;
        }

        private static CloudCliProcess GetCloudCliProcess()
        {
            Process cli = Process.GetCurrentProcess();
            // A list that fails to load is treated as empty, which gives null; an entry matches
            // when its Cli value equals this process's id, and only the first match is used.
            return (CloudCliProcessList.Load() ?? new CloudCliProcessList()).Items.FirstOrDefault(o => o.Cli == cli.Id);
        }

        /// <summary>
        /// Dispatches one command by its Name; each case builds a command object from the
        /// parameters and runs it synchronously with the shared CloudUtils. Names without a case,
        /// NotifyConsoleReady included, are ignored because the switch has no default.
        /// </summary>
        private void OnCommandAdded(object sender, CloudCliCommand e)
        {
            // Guards against events arriving before the command file exists; the exception
            // propagates to the code that raised the event.
            if (_file is null)
            {
                throw new InvalidOperationException();
            }

            // Parameters is cast to object[] and each value is turned into a string by
            // interpolation, which gives an empty string for null. A non-array value, too few
            // items or text that bool.Parse rejects (it accepts True or False in any letter case)
            // throws while the arguments are built, before the command's own Execute and its try
            // block are reached.
            switch (e.Name)
            {
                case "NotifyConsoleClosed":
                    // Ends the ShowDialog call in Execute, which then unsubscribes and returns.
                    _form.Close();
                    break;
                case "GetA360Hubs":
                    GetA360HubsCommand getA360HubsCommand = new GetA360HubsCommand(_file);
                    getA360HubsCommand.Execute(_utils);
                    break;
                case "GetA360Projects":
                    GetA360ProjectsCommand getA360ProjectsCommand = new GetA360ProjectsCommand(_file, $"{((object[])e.Parameters)[0]}");
                    getA360ProjectsCommand.Execute(_utils);
                    break;
                case "GetVaultProjects":
                    GetVaultProjectsCommand getVaultProjectsCommand = new GetVaultProjectsCommand(_file);
                    getVaultProjectsCommand.Execute(_utils);
                    break;
                case "GetDocProjects":
                    GetDocProjectsCommand getDocProjectsCommand = new GetDocProjectsCommand(_file, $"{((object[])e.Parameters)[0]}", $"{((object[])e.Parameters)[1]}");
                    getDocProjectsCommand.Execute(_utils);
                    break;
                case "DownloadProject":
                    // Takes five parameters: four strings followed by a boolean in the last
                    // position.
                    DownloadProjectCommand downloadProjectCommand = new DownloadProjectCommand(_file, $"{((object[])e.Parameters)[0]}", $"{((object[])e.Parameters)[1]}", $"{((object[])e.Parameters)[2]}", $"{((object[])e.Parameters)[3]}", bool.Parse($"{((object[])e.Parameters)[4]}"));
                    downloadProjectCommand.Execute(_utils);
                    break;
                case "DownloadVaultProject":
                    DownloadVaultProjectCommand downloadVaultProjectCommand = new DownloadVaultProjectCommand(_file, $"{((object[])e.Parameters)[0]}", $"{((object[])e.Parameters)[1]}", $"{((object[])e.Parameters)[2]}");
                    downloadVaultProjectCommand.Execute(_utils);
                    break;
                case "EnsureProjectLoggedIn":
                    EnsureProjectLoggedInCommand ensureProjectLoggedInCommand = new EnsureProjectLoggedInCommand(_file, $"{((object[])e.Parameters)[0]}");
                    ensureProjectLoggedInCommand.Execute(_utils);
                    break;
                case "LoadProject":
                    LoadProjectCommand loadProjectCommand = new LoadProjectCommand(_file, $"{((object[])e.Parameters)[0]}");
                    // The returned project XML path replaces any earlier one and is handed to
                    // later commands such as RefreshProject, MigrateToZip and the cache and
                    // relationship commands.
                    _projectXml = loadProjectCommand.Execute(_utils);
                    break;
                case "RefreshProject":
                    RefreshProjectCommand refreshProjectCommand = new RefreshProjectCommand(_file, _projectXml);
                    refreshProjectCommand.Execute(_utils);
                    break;
                case "MigrateToZip":
                    MigrateToZipCommand migrateToZipCommand = new MigrateToZipCommand(_file, _projectXml);
                    migrateToZipCommand.Execute(_utils);
                    break;
                case "DownloadAllPTFiles":
                    DownloadAllPTFilesCommand downloadAllPTFilesCommand = new DownloadAllPTFilesCommand(_file, $"{((object[])e.Parameters)[0]}", $"{((object[])e.Parameters)[1]}");
                    downloadAllPTFilesCommand.Execute(_utils);
                    break;
                case "HasPTFilesOnServer":
                    HasPTFilesOnServerCommand hasPTFilesOnServerCommand = new HasPTFilesOnServerCommand(_file, _projectXml);
                    hasPTFilesOnServerCommand.Execute(_utils);
                    break;
                case "GetDocFileInfo":
                    GetDocFileInfoCommand getDocFileInfoCommand = new GetDocFileInfoCommand(_file, $"{((object[])e.Parameters)[0]}", $"{((object[])e.Parameters)[1]}");
                    getDocFileInfoCommand.Execute(_utils);
                    break;
                case "GetCurrentUserCacheCheckOutStatus":
                    GetCurrentUserCacheCheckOutStatusCommand getCurrentUserCacheCheckOutStatusCommand = new GetCurrentUserCacheCheckOutStatusCommand(_file, _projectXml);
                    getCurrentUserCacheCheckOutStatusCommand.Execute(_utils);
                    break;
                case "CheckOutCurrentUserCache":
                    CheckOutCurrentUserCacheCommand checkOutCurrentUserCacheCommand = new CheckOutCurrentUserCacheCommand(_file, _projectXml);
                    checkOutCurrentUserCacheCommand.Execute(_utils);
                    break;
                case "DownloadOtherUsersCaches":
                    DownloadOtherUsersCachesCommand downloadOtherUsersCachesCommand = new DownloadOtherUsersCachesCommand(_file, _projectXml);
                    downloadOtherUsersCachesCommand.Execute(_utils);
                    break;
                case "DownloadAllUsersCaches":
                    DownloadAllUsersCachesCommand downloadAllUsersCachesCommand = new DownloadAllUsersCachesCommand(_file, _projectXml);
                    downloadAllUsersCachesCommand.Execute(_utils);
                    break;
                case "DownloadAllNpoCaches":
                    DownloadAllNpoCachesCommand downloadAllNpoCachesCommand = new DownloadAllNpoCachesCommand(_file, _projectXml);
                    downloadAllNpoCachesCommand.Execute(_utils);
                    break;
                case "CheckInAllNpoCaches":
                    // The first three parameters are fixed, a string and two booleans; every
                    // parameter after them is passed on as a string list, so four parameters give
                    // a one-item list and three give an empty one.
                    CheckInAllNpoCachesCommand checkInAllNpoCachesCommand = new CheckInAllNpoCachesCommand(_file,
                        $"{((object[])e.Parameters)[0]}",
                        bool.Parse($"{((object[])e.Parameters)[1]}"),
                        bool.Parse($"{((object[])e.Parameters)[2]}"),
                        ((object[])e.Parameters).Skip(3).Select(p => p.ToString()).ToList());
                    checkInAllNpoCachesCommand.Execute(_utils);
                    break;
                // Both names run the same relationship download command with the remembered
                // project XML.
                case "RefreshAllRelationship":
                case "DownloadAllRelationship":
                    DownloadAllRelationshipTypesCommand downloadAllRelationshipTypesCommand = new DownloadAllRelationshipTypesCommand(_file, _projectXml);
                    downloadAllRelationshipTypesCommand.Execute(_utils);
                    break;
                case "CheckInAllRelationship":
                    CheckInAllRelationshipCommand checkInAllRelationshipCommand = new CheckInAllRelationshipCommand(_file,
                        $"{((object[])e.Parameters)[0]}",
                        bool.Parse($"{((object[])e.Parameters)[1]}"));
                    checkInAllRelationshipCommand.Execute(_utils);
                    break;
                case "CheckInCurrentUserCache":
                    // Here the two booleans come first and the string last, the opposite order
                    // from CheckInAllRelationship.
                    CheckInCurrentUserCacheCommand checkInCurrentUserCacheCommand = new CheckInCurrentUserCacheCommand(_file,
                        bool.Parse($"{((object[])e.Parameters)[0]}"),
                        bool.Parse($"{((object[])e.Parameters)[1]}"),
                        $"{((object[])e.Parameters)[2]}");
                    checkInCurrentUserCacheCommand.Execute(_utils);
                    break;
                case "CheckInAllUsersCaches":
                    CheckInAllUsersCachesCommand checkInAllUsersCachesCommand = new CheckInAllUsersCachesCommand(_file, _projectXml);
                    checkInAllUsersCachesCommand.Execute(_utils);
                    break;
                case "DeleteObsoleteCaches":
                    DeleteObsoleteCachesCommand deleteObsoleteCachesCommand = new DeleteObsoleteCachesCommand(_file, _projectXml);
                    deleteObsoleteCachesCommand.Execute(_utils);
                    break;
                case "DownloadFile":
                    DownloadFileCommand downloadFileCommand = new DownloadFileCommand(_file, $"{((object[])e.Parameters)[0]}", $"{((object[])e.Parameters)[1]}");
                    downloadFileCommand.Execute(_utils);
                    break;
                case "AddOrCheckInFiles":
                    AddOrCheckInFileCommand addOrCheckInFileCommand = new AddOrCheckInFileCommand(_file, $"{((object[])e.Parameters)[0]}", $"{((object[])e.Parameters)[1]}", bool.Parse($"{((object[])e.Parameters)[2]}"), bool.Parse($"{((object[])e.Parameters)[3]}"));
                    addOrCheckInFileCommand.Execute(_utils);
                    break;
                case "CheckInFile":
                    CheckInFileCommand checkInFileCommand = new CheckInFileCommand(_file, $"{((object[])e.Parameters)[0]}", $"{((object[])e.Parameters)[1]}", bool.Parse($"{((object[])e.Parameters)[2]}"), bool.Parse($"{((object[])e.Parameters)[3]}"));
                    checkInFileCommand.Execute(_utils);
                    break;
                case "CheckOutFile":
                    CheckOutFileCommand checkOutFileCommand = new CheckOutFileCommand(_file, $"{((object[])e.Parameters)[0]}", $"{((object[])e.Parameters)[1]}");
                    checkOutFileCommand.Execute(_utils);
                    break;
                case "CheckOutMultipleFiles":
                    // After the first parameter, all remaining ones become the file list; with
                    // only one parameter the list is empty.
                    CheckOutMultipleFilesCommand checkOutMultipleFilesCommand = new CheckOutMultipleFilesCommand(_file, $"{((object[])e.Parameters)[0]}", ((object[])e.Parameters).Skip(1).Select(obj => obj.ToString()).ToList());
                    checkOutMultipleFilesCommand.Execute(_utils);
                    break;
                case "UndoCheckOutFile":
                    UndoCheckOutFileCommand undoCheckOutFileCommand = new UndoCheckOutFileCommand(_file, $"{((object[])e.Parameters)[0]}", $"{((object[])e.Parameters)[1]}", bool.Parse($"{((object[])e.Parameters)[2]}"));
                    undoCheckOutFileCommand.Execute(_utils);
                    break;
                case "AddFileToServer":
                    AddFileToServerCommand addFileToServerCommand = new AddFileToServerCommand(_file, $"{((object[])e.Parameters)[0]}", $"{((object[])e.Parameters)[1]}");
                    addFileToServerCommand.Execute(_utils);
                    break;
                case "RemoveFileFromServer":
                    RemoveFileFromServerCommand removeFileFromServerCommand = new RemoveFileFromServerCommand(_file, $"{((object[])e.Parameters)[0]}", $"{((object[])e.Parameters)[1]}");
                    removeFileFromServerCommand.Execute(_utils);
                    break;
                case "GetCheckedOutByUser":
                    GetCheckedOutByUserCommand getCheckedOutByUserCommand = new GetCheckedOutByUserCommand(_file, $"{((object[])e.Parameters)[0]}", $"{((object[])e.Parameters)[1]}");
                    getCheckedOutByUserCommand.Execute(_utils);
                    break;
                case "GetCheckedOutTime":
                    GetCheckedOutTimeCommand getCheckedOutTimeCommand = new GetCheckedOutTimeCommand(_file, $"{((object[])e.Parameters)[0]}", $"{((object[])e.Parameters)[1]}");
                    getCheckedOutTimeCommand.Execute(_utils);
                    break;
                case "AvailableForCheckOut":
                    AvailableForCheckOutCommand availableForCheckOutCommand = new AvailableForCheckOutCommand(_file, $"{((object[])e.Parameters)[0]}", $"{((object[])e.Parameters)[1]}");
                    availableForCheckOutCommand.Execute(_utils);
                    break;
                case "IsFileCheckedOutByMe":
                    IsFileCheckedOutByMeCommand isFileCheckedOutByMeCommand = new IsFileCheckedOutByMeCommand(_file, $"{((object[])e.Parameters)[0]}", $"{((object[])e.Parameters)[1]}");
                    isFileCheckedOutByMeCommand.Execute(_utils);
                    break;
                case "FileExistsOnServer":
                    FileExistsOnServerCommand fileExistsOnServerCommand = new FileExistsOnServerCommand(_file, $"{((object[])e.Parameters)[0]}", $"{((object[])e.Parameters)[1]}");
                    fileExistsOnServerCommand.Execute(_utils);
                    break;
                case "IsFileOrphanedOnServer":
                    IsFileOrphanedOnServerCommand isFileOrphanedOnServerCommand = new IsFileOrphanedOnServerCommand(_file, $"{((object[])e.Parameters)[0]}", $"{((object[])e.Parameters)[1]}"
                        , $"{((object[])e.Parameters)[2]}");
                    isFileOrphanedOnServerCommand.Execute(_utils);
                    break;
                case "ExistsInMisc":
                    ExistsInMiscCommand existsInMiscCommand = new ExistsInMiscCommand(_file, $"{((object[])e.Parameters)[0]}", $"{((object[])e.Parameters)[1]}");
                    existsInMiscCommand.Execute(_utils);
                    break;
                case "CreateProjectFile":
                    CreateProjectFileCommand createProjectFileCommand = new CreateProjectFileCommand(_file, $"{((object[])e.Parameters)[0]}", $"{((object[])e.Parameters)[1]}");
                    createProjectFileCommand.Execute(_utils);
                    break;
                case "RemoveProjectFile":
                    RemoveProjectFileCommand removeProjectFileCommand = new RemoveProjectFileCommand(_file, $"{((object[])e.Parameters)[0]}", $"{((object[])e.Parameters)[1]}");
                    removeProjectFileCommand.Execute(_utils);
                    break;
                case "DownloadFiles":
                    // Same parameter layout as CheckOutMultipleFiles, except that the remaining
                    // parameters are passed as an array.
                    DownloadFilesCommand downloadFilesCommand = new DownloadFilesCommand(_file, $"{((object[])e.Parameters)[0]}", ((object[])e.Parameters).Skip(1).Select(obj => obj.ToString()).ToArray());
                    downloadFilesCommand.Execute(_utils);
                    break;
                case "GetFileNamesFromCollaborationFolder":
                    // The command name GetFileNamesFromCollaborationFolder is served by
                    // FilesInFolderCommand and takes three string parameters.
                    FilesInFolderCommand filesInFolderCommand = new FilesInFolderCommand(_file, $"{((object[])e.Parameters)[0]}", $"{((object[])e.Parameters)[1]}", $"{((object[])e.Parameters)[2]}");
                    filesInFolderCommand.Execute(_utils);
                    break;
            }
        }
    }
}
