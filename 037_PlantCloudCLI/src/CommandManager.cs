/*
 * Runs the console side of a command-file exchange. It finds the registered process entry for the
 * current process, announces readiness through the command file, and then dispatches each command
 * added to that file, by name, to a new command object. A hidden modal form keeps Execute blocked
 * in a message loop until a close notice arrives. One CloudUtils instance is shared by every
 * dispatched command, so a project cached by one command stays cached for the next. The last
 * LoadProject result is kept as the project XML for commands that take no project argument.
 */
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon.Cloud;
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace PlantCloudCLI
{
    internal sealed class CommandManager
    {
        /// <summary>
        /// Created anew on each Execute and passed to every command, which is what lets the cached
        /// PlantProject carry over between commands.
        /// </summary>
        private CloudUtils _utils;
        private Form _form;
        /// <summary>
        /// Set only by the LoadProject case, so commands that read it before any LoadProject
        /// receive null.
        /// </summary>
        private string _projectXml;
        private CloudCliCommandFile _file;

        private static log4net.ILog Log => LogHelper.Log();

        public void Execute()
        {
            _utils = new CloudUtils();
            // Makes up to 20 lookups 1000 ms apart. A failed try sleeps even on the last pass, so
            // giving up takes about 20 seconds of sleeping.
            var process = GetCloudCliProcessWithRetry(20, 1000);
            if (process == null)
            {
                Log.Error($"accoreconsole.exe not started yet");
                throw new InvalidOperationException("accoreconsole.exe not started yet");
            }
            _file = new CloudCliCommandFile(process.App);
            // The ready notice is written before the handler is attached. The handler is detached
            // only after the form closes.
            _file.AddCommand("NotifyConsoleReady");
            _file.CommandAdded += OnCommandAdded;
            Log.Info($"accoreconsole.exe has started. PID={System.Diagnostics.Process.GetCurrentProcess().Id}");
            // The form is invisible, minimized, fully transparent and kept off the taskbar.
            // ShowDialog on it blocks in a message loop until OnCommandAdded closes it on
            // NotifyConsoleClosed.
            _form = new Form { WindowState = FormWindowState.Minimized, Visible = false, Opacity = 0, ShowInTaskbar = false };
            _form.ShowDialog();
            _file.CommandAdded -= OnCommandAdded;
        }

        /// <summary>
        /// Returns the first non-null lookup, or null after all retries.
        /// </summary>
        private static CloudCliProcess GetCloudCliProcessWithRetry(int retries, int intervalMs)
        {
            CloudCliProcess process = null;
            for (var i = 0; i < retries; ++i)
            {
                Log.Info($"Getting Console process... Try: {i + 1}");
                process = GetCloudCliProcess();
                if (process != null)
                {
                    Log.Info($"Console process found.");
                    break;
                }
                Thread.Sleep(intervalMs);
            }
            return process;
        }

        /// <summary>
        /// Matches the entry whose Cli value equals this process's id. A list that loads as null is
        /// treated as empty, which gives null.
        /// </summary>
        private static CloudCliProcess GetCloudCliProcess()
        {
            var cli = Process.GetCurrentProcess();
            var processList = CloudCliProcessList.Load() ?? new CloudCliProcessList();
            return processList.Items.FirstOrDefault(o => o.Cli == cli.Id);
        }

        /// <summary>
        /// Names not listed fall through the switch and are ignored. Parameters are turned into
        /// text with string interpolation, which maps a null parameter to empty text. Values passed
        /// to bool.Parse must read "True" or "False" in any case; other text throws here, before
        /// the command object is built.
        /// </summary>
        private void OnCommandAdded(object sender, CloudCliCommand e)
        {
            if (_file == null)
                throw new InvalidOperationException();
            switch (e.Name)
            {
                // Closing the form ends ShowDialog in Execute, which then detaches this handler.
                case "NotifyConsoleClosed":
                    _form.Close();
                    break;
                case "GetA360Hubs":
                    new GetA360HubsCommand(_file).Execute(_utils);
                    break;
                case "GetA360Projects":
                    new GetA360ProjectsCommand(_file, $"{e.Parameters[0]}").Execute(_utils);
                    break;
                case "GetVaultProjects":
                    new GetVaultProjectsCommand(_file).Execute(_utils);
                    break;
                case "GetDocProjects":
                    new GetDocProjectsCommand(_file, $"{e.Parameters[0]}", $"{e.Parameters[1]}").Execute(_utils);
                    break;
                // Parameters 0 to 3 are passed as text, and parameter 4 is parsed as a bool.
                case "DownloadProject":
                    new DownloadProjectCommand(_file, $"{e.Parameters[0]}", $"{e.Parameters[1]}",
                        $"{e.Parameters[2]}", $"{e.Parameters[3]}", bool.Parse($"{e.Parameters[4]}")).Execute(_utils);
                    break;
                case "DownloadVaultProject":
                    new DownloadVaultProjectCommand(_file, $"{e.Parameters[0]}", $"{e.Parameters[1]}", $"{e.Parameters[2]}").Execute(_utils);
                    break;
                case "EnsureProjectLoggedIn":
                    new EnsureProjectLoggedInCommand(_file, $"{e.Parameters[0]}").Execute(_utils);
                    break;
                case "LoadProject":
                    // The returned project XML is stored for later cases that read _projectXml,
                    // such as RefreshProject and the cache commands.
                    _projectXml = new LoadProjectCommand(_file, $"{e.Parameters[0]}").Execute(_utils);
                    break;
                case "RefreshProject":
                    new RefreshProjectCommand(_file, _projectXml).Execute(_utils);
                    break;
                case "MigrateToZip":
                    new MigrateToZipCommand(_file, _projectXml).Execute(_utils);
                    break;
                case "DownloadAllPTFiles":
                    new DownloadAllPTFilesCommand(_file, $"{e.Parameters[0]}", $"{e.Parameters[1]}").Execute(_utils);
                    break;
                case "HasPTFilesOnServer":
                    new HasPTFilesOnServerCommand(_file, _projectXml).Execute(_utils);
                    break;
                case "GetDocFileInfo":
                    new GetDocFileInfoCommand(_file, $"{e.Parameters[0]}", $"{e.Parameters[1]}").Execute(_utils);
                    break;
                case "GetCurrentUserCacheCheckOutStatus":
                    new GetCurrentUserCacheCheckOutStatusCommand(_file, _projectXml).Execute(_utils);
                    break;
                case "CheckOutCurrentUserCache":
                    new CheckOutCurrentUserCacheCommand(_file, _projectXml).Execute(_utils);
                    break;
                case "DownloadOtherUsersCaches":
                    new DownloadOtherUsersCachesCommand(_file, _projectXml).Execute(_utils);
                    break;
                case "DownloadAllUsersCaches":
                    new DownloadAllUsersCachesCommand(_file, _projectXml).Execute(_utils);
                    break;
                case "DownloadAllNpoCaches":
                    new DownloadAllNpoCachesCommand(_file, _projectXml).Execute(_utils);
                    break;
                case "CheckInAllNpoCaches":
                    // Parameter 0 is text, and parameters 1 and 2 are bools. Every parameter from
                    // index 3 on becomes one list entry, so six parameters give a three-item list.
                    new CheckInAllNpoCachesCommand(_file,
                        $"{e.Parameters[0]}",
                        bool.Parse($"{e.Parameters[1]}"),
                        bool.Parse($"{e.Parameters[2]}"),
                        e.Parameters.Skip(3).Select(p => p.ToString()).ToList()
                    ).Execute(_utils);
                    break;
                // Both names run the same command on the stored project XML.
                case "RefreshAllRelationship":
                case "DownloadAllRelationship":
                    new DownloadAllRelationshipTypesCommand(_file, _projectXml).Execute(_utils);
                    break;
                case "CheckInAllRelationship":
                    new CheckInAllRelationshipCommand(_file,
                        $"{e.Parameters[0]}",
                        bool.Parse($"{e.Parameters[1]}")
                    ).Execute(_utils);
                    break;
                case "CheckInCurrentUserCache":
                    // Unlike most cases, the first two parameters here are bools and the third is
                    // text.
                    new CheckInCurrentUserCacheCommand(_file,
                        bool.Parse($"{e.Parameters[0]}"),
                        bool.Parse($"{e.Parameters[1]}"),
                        $"{e.Parameters[2]}"
                    ).Execute(_utils);
                    break;
                case "CheckInAllUsersCaches":
                    new CheckInAllUsersCachesCommand(_file, _projectXml).Execute(_utils);
                    break;
                case "DeleteObsoleteCaches":
                    new DeleteObsoleteCachesCommand(_file, _projectXml).Execute(_utils);
                    break;
                case "DownloadFile":
                    new DownloadFileCommand(_file, $"{e.Parameters[0]}", $"{e.Parameters[1]}").Execute(_utils);
                    break;
                case "DownloadFiles":
                    // Parameter 0 is text, and all later parameters form the file array through
                    // ToString rather than interpolation.
                    new DownloadFilesCommand(_file, $"{e.Parameters[0]}", e.Parameters.Skip(1).Select(obj => obj.ToString()).ToArray()).Execute(_utils);
                    break;
                case "AddOrCheckInFiles":
                    // The AddOrCheckInFiles name is served by AddOrCheckInFileCommand, with two
                    // text and two bool parameters.
                    new AddOrCheckInFileCommand(_file, $"{e.Parameters[0]}", $"{e.Parameters[1]}",
                        bool.Parse($"{e.Parameters[2]}"), bool.Parse($"{e.Parameters[3]}")).Execute(_utils);
                    break;
                case "CheckInFile":
                    new CheckInFileCommand(_file, $"{e.Parameters[0]}", $"{e.Parameters[1]}",
                        bool.Parse($"{e.Parameters[2]}"), bool.Parse($"{e.Parameters[3]}")).Execute(_utils);
                    break;
                case "CheckOutFile":
                    new CheckOutFileCommand(_file, $"{e.Parameters[0]}", $"{e.Parameters[1]}").Execute(_utils);
                    break;
                case "CheckOutMultipleFiles":
                    // Same split as DownloadFiles, but the remaining parameters are passed as a
                    // list.
                    new CheckOutMultipleFilesCommand(_file, $"{e.Parameters[0]}", e.Parameters.Skip(1).Select(obj => obj.ToString()).ToList()).Execute(_utils);
                    break;
                case "UndoCheckOutFile":
                    new UndoCheckOutFileCommand(_file, $"{e.Parameters[0]}", $"{e.Parameters[1]}",
                        bool.Parse($"{e.Parameters[2]}")).Execute(_utils);
                    break;
                case "AddFileToServer":
                    new AddFileToServerCommand(_file, $"{e.Parameters[0]}", $"{e.Parameters[1]}").Execute(_utils);
                    break;
                case "RemoveFileFromServer":
                    new RemoveFileFromServerCommand(_file, $"{e.Parameters[0]}", $"{e.Parameters[1]}").Execute(_utils);
                    break;
                case "GetCheckedOutByUser":
                    new GetCheckedOutByUserCommand(_file, $"{e.Parameters[0]}", $"{e.Parameters[1]}").Execute(_utils);
                    break;
                case "GetCheckedOutTime":
                    new GetCheckedOutTimeCommand(_file, $"{e.Parameters[0]}", $"{e.Parameters[1]}").Execute(_utils);
                    break;
                case "AvailableForCheckOut":
                    new AvailableForCheckOutCommand(_file, $"{e.Parameters[0]}", $"{e.Parameters[1]}").Execute(_utils);
                    break;
                case "IsFileCheckedOutByMe":
                    new IsFileCheckedOutByMeCommand(_file, $"{e.Parameters[0]}", $"{e.Parameters[1]}").Execute(_utils);
                    break;
                case "FileExistsOnServer":
                    new FileExistsOnServerCommand(_file, $"{e.Parameters[0]}", $"{e.Parameters[1]}").Execute(_utils);
                    break;
                case "IsFileOrphanedOnServer":
                    new IsFileOrphanedOnServerCommand(_file, $"{e.Parameters[0]}", $"{e.Parameters[1]}", $"{e.Parameters[2]}").Execute(_utils);
                    break;
                case "ExistsInMisc":
                    new ExistsInMiscCommand(_file, $"{e.Parameters[0]}", $"{e.Parameters[1]}").Execute(_utils);
                    break;
                case "CreateProjectFile":
                    new CreateProjectFileCommand(_file, $"{e.Parameters[0]}", $"{e.Parameters[1]}").Execute(_utils);
                    break;
                case "RemoveProjectFile":
                    new RemoveProjectFileCommand(_file, $"{e.Parameters[0]}", $"{e.Parameters[1]}").Execute(_utils);
                    break;
                case "GetFileNamesFromCollaborationFolder":
                    // This name is served by FilesInFolderCommand with three text parameters.
                    new FilesInFolderCommand(_file, $"{e.Parameters[0]}", $"{e.Parameters[1]}", $"{e.Parameters[2]}").Execute(_utils);
                    break;
            }
        }
    }
}
