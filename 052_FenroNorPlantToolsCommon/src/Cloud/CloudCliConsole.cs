using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolsCommon.AutoCADVersions;
using log4net;

namespace FenroNor.PlantToolsCommon.Cloud
{
    /// <summary>
    /// The programs' access to the cloud: each program process (the "app") starts a console of
    /// the CAD host with the PlantCloudCLI plug-in, which runs the cloud commands on the
    /// project for it. The app writes each command to the shared <see cref="CloudCliCommandFile"/>
    /// and waits for the console to end it; the console's progress is handed to
    /// <see cref="CliProgressHandler"/>. Consoles are listed in <see cref="CloudCliProcessList"/>.
    /// </summary>
    public static class CloudCliConsole
    {
        #region Constants

        private const string PluginFileName = "PlantCloudCLI.dll";
        private const string ConsoleFileName = "accoreconsole.exe";
        /// <summary>The CAD host stand-in, used where no AutoCAD console is installed.</summary>
        private const string StandInConsoleFileName = "AcadHost.exe";
        private const string StartCommand = "PlantCLIStartPlantCloud";
        private const string ReadyCommand = "NotifyConsoleReady";
        private const string ClosedCommand = "NotifyConsoleClosed";
        private const string LoginFailedStatus = "LoginFailed";
        private const string ProfilesFolderName = "Profiles";

        private static readonly TimeSpan StartTimeout = TimeSpan.FromMinutes(2);
        private static readonly TimeSpan CloseTimeout = TimeSpan.FromSeconds(10);

        #endregion

        #region Fields

        private static ILog Log => LogHelper.Log();

        private static readonly Dictionary<int, ConsoleSession> _sessions = new Dictionary<int, ConsoleSession>();

        #endregion

        #region Properties

        /// <summary>Shows the console window while it works (to watch its command file).</summary>
        public static bool CLIFileWatcher { get; set; }

        /// <summary>The icon of the app, for the console's windows.</summary>
        public static Icon CLIFileWatcherIcon { get; set; }

        /// <summary>The skin of the app, for the console's windows.</summary>
        public static string CLIFileWatcherSkin { get; set; }

        /// <summary>Receives the progress texts of the console's current command (on the caller's thread).</summary>
        public static Action<string> CliProgressHandler { get; set; }

        #endregion

        #region Installation

        /// <summary>
        /// The installed AutoCAD Plant that can run the cloud console (2023 or newer):
        /// <paramref name="preferred"/> when installed, else the newest; null when none.
        /// </summary>
        public static AutocadDefinition GetInstalledCloudSupportingAutoCADVersion(AutoCADVersion preferred)
        {
            List<AutocadDefinition> supporting = InstalledAutocadPlantVersions.GetInstalledVersions()
                .Where(d => d.AutoCADVersion >= AutoCADVersion.AC2023)
                .ToList();
            return supporting.FirstOrDefault(d => d.AutoCADVersion == preferred)
                   ?? supporting.OrderByDescending(d => d.AutoCADVersion).FirstOrDefault();
        }

        /// <summary>True when an AutoCAD Plant that can run the cloud console is installed.</summary>
        public static bool IsCloudSupportingAutoCADInstalled()
        {
            return GetInstalledCloudSupportingAutoCADVersion(AutoCADVersion.Undefined) != null;
        }

        #endregion

        #region Console lifetime

        /// <summary>
        /// Starts the console for app process <paramref name="pid"/> (unless one is ready) and
        /// waits until it reports ready.
        /// </summary>
        public static async Task Start(int pid, AutoCADVersion autoCADVersion)
        {
            if (IsReady(pid))
            {
                return;
            }
            Close(pid);

            var file = new CloudCliCommandFile(pid);
            string consolePath = GetConsolePath(autoCADVersion);
            string pluginPath = Path.Combine(GetAssemblyFolder(), PluginFileName);
            string profileFolder = Path.Combine(CloudCliProcessList.GetFolder(), ProfilesFolderName, pid.ToString(CultureInfo.InvariantCulture));
            Directory.CreateDirectory(profileFolder);

            var startInfo = new ProcessStartInfo(consolePath, $"\"{pluginPath}\" {GetStartCommand()}")
            {
                UseShellExecute = false,
                CreateNoWindow = !CLIFileWatcher,
                WorkingDirectory = profileFolder,
                RedirectStandardInput = true,
            };
            Log.Info($"Starting cloud console <{consolePath} {startInfo.Arguments}> for process {pid}");
            Process console = Process.Start(startInfo);
            // The console's prompt ends with its input: closing it lets the console end after
            // its command loop.
            console.StandardInput.Close();
            CloudCliProcessList.Update(list =>
            {
                list.Items.RemoveAll(p => p.App == pid);
                list.Items.Add(new CloudCliProcess { App = pid, Cli = console.Id, AutoCADVersion = autoCADVersion });
            });

            var session = new ConsoleSession(pid, console, file);
            lock (_sessions)
            {
                _sessions[pid] = session;
            }

            await Task.Run(() => WaitForReady(session)).ConfigureAwait(false);
            Log.Info($"Cloud console {console.Id} ready for process {pid}");
        }

        /// <summary>True when the console of app process <paramref name="pid"/> runs and is ready.</summary>
        public static bool IsReady(int pid)
        {
            ConsoleSession session = GetSession(pid);
            return session != null && session.Ready && !session.HasExited;
        }

        /// <summary>
        /// Tells the console of app process <paramref name="pid"/> to close, ends it if it does
        /// not, and removes its entry and files.
        /// </summary>
        public static void Close(int pid)
        {
            ConsoleSession session;
            lock (_sessions)
            {
                _sessions.TryGetValue(pid, out session);
                _sessions.Remove(pid);
            }
            if (session == null)
            {
                return;
            }
            try
            {
                if (!session.HasExited)
                {
                    session.File.AddCommand(ClosedCommand);
                    if (!session.Console.WaitForExit((int)CloseTimeout.TotalMilliseconds))
                    {
                        Log.Warn($"Cloud console {session.Console.Id} did not close, ending it");
                        session.Console.Kill();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Warn($"Closing cloud console of process {pid} failed", ex);
            }
            CloudCliProcessList.Update(list => list.Items.RemoveAll(p => p.App == pid));
            session.File.Delete();
            CloudCliProgressFile.Delete(pid);
        }

        /// <summary>
        /// Ends the consoles of app processes that no longer run, and those of <paramref name="appId"/>.
        /// </summary>
        public static void TerminateObsoleteConsoles(int appId)
        {
            Close(appId);
            var obsolete = new List<CloudCliProcess>();
            try
            {
                CloudCliProcessList.Update(list =>
                {
                    obsolete.AddRange(list.Items.Where(p => p.App == appId || !IsRunning(p.App)));
                    list.Items.RemoveAll(obsolete.Contains);
                });
            }
            catch (Exception ex)
            {
                Log.Warn("Cloud console list not readable", ex);
            }
            foreach (CloudCliProcess process in obsolete)
            {
                try
                {
                    Process.GetProcessById(process.Cli).Kill();
                    Log.Info($"Obsolete cloud console {process.Cli} of process {process.App} ended");
                }
                catch (Exception)
                {
                    // Already ended.
                }
            }
        }

        /// <summary>
        /// Deletes the command and progress files of <paramref name="appId"/> and of app
        /// processes that no longer run.
        /// </summary>
        public static void CleanTemporaryCloudCliFiles(int appId)
        {
            string folder = CloudCliProcessList.GetFolder();
            if (!Directory.Exists(folder))
            {
                return;
            }
            foreach (string file in Directory.GetFiles(folder, "*.commands.xml").Concat(Directory.GetFiles(folder, "*.progress.xml")))
            {
                string idText = Path.GetFileName(file).Split('.')[0];
                if (int.TryParse(idText, NumberStyles.Integer, CultureInfo.InvariantCulture, out int id) && (id == appId || !IsRunning(id)))
                {
                    TryDelete(() => File.Delete(file));
                }
            }
        }

        /// <summary>Deletes the console profile folders of app processes that no longer run.</summary>
        public static void CleanOrphanedTempProfiles()
        {
            string folder = Path.Combine(CloudCliProcessList.GetFolder(), ProfilesFolderName);
            if (!Directory.Exists(folder))
            {
                return;
            }
            foreach (string profile in Directory.GetDirectories(folder))
            {
                if (int.TryParse(Path.GetFileName(profile), NumberStyles.Integer, CultureInfo.InvariantCulture, out int id) && !IsRunning(id))
                {
                    TryDelete(() => Directory.Delete(profile, true));
                }
            }
        }

        /// <summary>Brings a dialog the console shows for app process <paramref name="pid"/> to the front.</summary>
        public static void BringCliDialogToForegroundIfExists(int pid)
        {
            ConsoleSession session = GetSession(pid);
            if (session == null || session.HasExited || Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                return;
            }
            session.Console.Refresh();
            IntPtr window = session.Console.MainWindowHandle;
            if (window != IntPtr.Zero)
            {
                SetForegroundWindow(window);
            }
        }

        #endregion

        #region Project commands

        /// <summary>Loads the project in the console; a failed sign-in throws <see cref="CloudLoginFailedException"/>.</summary>
        public static async Task LoadProject(int pid, string projectFilePath)
        {
            List<string> results = await Send(pid, "LoadProject", projectFilePath).ConfigureAwait(false);
            if (results.FirstOrDefault() == LoginFailedStatus)
            {
                throw new CloudLoginFailedException(projectFilePath);
            }
        }

        /// <summary>Refreshes the loaded project from the server.</summary>
        public static Task RefreshFromProject(int pid)
        {
            return Send(pid, "RefreshProject");
        }

        /// <summary>Signs in to the project's server if needed; false when that fails.</summary>
        public static async Task<bool> EnsureProjectLoggedIn(int pid, string projectFilePath)
        {
            return ToBool(await Send(pid, "EnsureProjectLoggedIn", projectFilePath).ConfigureAwait(false));
        }

        /// <summary>Downloads a server project and returns the path of its local project file.</summary>
        public static async Task<string> DownloadProject(int pid, string a360HubName, string a360ProjectName, string docProjectName)
        {
            List<string> results = await Send(pid, "DownloadProject", a360HubName, a360ProjectName, docProjectName, string.Empty, false).ConfigureAwait(false);
            return results.FirstOrDefault();
        }

        /// <summary>The hubs (accounts) of the signed-in cloud user.</summary>
        public static async Task<string[]> GetA360Hubs(int pid)
        {
            return (await Send(pid, "GetA360Hubs").ConfigureAwait(false)).ToArray();
        }

        /// <summary>The projects of a hub.</summary>
        public static async Task<string[]> GetA360Projects(int pid, string hubName)
        {
            return (await Send(pid, "GetA360Projects", hubName).ConfigureAwait(false)).ToArray();
        }

        /// <summary>The Plant projects of a hub's project.</summary>
        public static async Task<string[]> GetDocProjects(int pid, string hubName, string projectName)
        {
            return (await Send(pid, "GetDocProjects", hubName, projectName).ConfigureAwait(false)).ToArray();
        }

        /// <summary>
        /// The Vault projects: "SERVER||name", "DATABASE||name", optionally
        /// "ENFORCED_WORKING_FOLDER||folder", then "name||description||info||vault folder" per project.
        /// </summary>
        public static async Task<string[]> GetVaultProjects(int pid)
        {
            return (await Send(pid, "GetVaultProjects").ConfigureAwait(false)).ToArray();
        }

        /// <summary>Downloads a Vault project into a local folder and returns its project file; empty on failure.</summary>
        public static async Task<string> DownloadVaultProject(int pid, string docProjectName, string localWorkspacePath, string vaultFolderPath)
        {
            return (await Send(pid, "DownloadVaultProject", docProjectName, localWorkspacePath, vaultFolderPath).ConfigureAwait(false)).FirstOrDefault();
        }

        public static Task DeleteObsoleteCaches(int pid)
        {
            return Send(pid, "DeleteObsoleteCaches");
        }

        public static Task DownloadOtherUserCaches(int pid)
        {
            return Send(pid, "DownloadOtherUsersCaches");
        }

        public static Task DownloadAllUsersCaches(int pid)
        {
            return Send(pid, "DownloadAllUsersCaches");
        }

        public static Task DownloadAllNpoCaches(int pid)
        {
            return Send(pid, "DownloadAllNpoCaches");
        }

        public static Task CheckInAllUsersDataCaches(int pid)
        {
            return Send(pid, "CheckInAllUsersCaches");
        }

        /// <summary>
        /// Checks in the changed NPO caches (kept) and the emptied ones (removed from the server).
        /// </summary>
        public static async Task CheckInAllNpoDataCaches(int pid, string projectFilePath, bool keepCheckedOut, IEnumerable<string> changedNpoXmls, IEnumerable<string> emptyNpoXmls)
        {
            List<string> changed = changedNpoXmls?.ToList() ?? new List<string>();
            List<string> empty = emptyNpoXmls?.ToList() ?? new List<string>();
            if (changed.Count > 0)
            {
                await Send(pid, "CheckInAllNpoCaches", new object[] { projectFilePath, keepCheckedOut, false }.Concat(changed).ToArray()).ConfigureAwait(false);
            }
            if (empty.Count > 0)
            {
                await Send(pid, "CheckInAllNpoCaches", new object[] { projectFilePath, keepCheckedOut, true }.Concat(empty).ToArray()).ConfigureAwait(false);
            }
        }

        #endregion

        #region File commands

        public static async Task<bool> ExistsInMisc(int pid, string projectFilePath, string filePath)
        {
            return ToBool(await Send(pid, "ExistsInMisc", projectFilePath, filePath).ConfigureAwait(false));
        }

        public static async Task<bool> IsFileCheckedOutByMe(int pid, string projectFilePath, string filePathOrGuid)
        {
            return ToBool(await Send(pid, "IsFileCheckedOutByMe", projectFilePath, filePathOrGuid).ConfigureAwait(false));
        }

        public static async Task<bool> AvailableForCheckOut(int pid, string projectFilePath, string filePathOrGuid)
        {
            return ToBool(await Send(pid, "AvailableForCheckOut", projectFilePath, filePathOrGuid).ConfigureAwait(false));
        }

        public static async Task<bool> FileExistsOnServer(int pid, string projectFilePath, string filePath)
        {
            return ToBool(await Send(pid, "FileExistsOnServer", projectFilePath, filePath).ConfigureAwait(false));
        }

        public static async Task<bool> IsFileOrphanedOnServer(int pid, string projectFilePath, string subFolder, string fileName)
        {
            return ToBool(await Send(pid, "IsFileOrphanedOnServer", projectFilePath, subFolder, fileName).ConfigureAwait(false));
        }

        public static async Task<string> GetCheckedOutByUser(int pid, string projectFilePath, string filePathOrGuid)
        {
            return (await Send(pid, "GetCheckedOutByUser", projectFilePath, filePathOrGuid).ConfigureAwait(false)).FirstOrDefault();
        }

        public static async Task<string> GetCheckedOutTime(int pid, string projectFilePath, string filePathOrGuid)
        {
            return (await Send(pid, "GetCheckedOutTime", projectFilePath, filePathOrGuid).ConfigureAwait(false)).FirstOrDefault();
        }

        /// <summary>The server state of a file; the console answers time, user, machine, last check-in user.</summary>
        public static async Task<DocFileInfo> GetDocFileInfo(int pid, string projectFilePath, string filePathOrGuid)
        {
            List<string> results = await Send(pid, "GetDocFileInfo", projectFilePath, filePathOrGuid).ConfigureAwait(false);
            return new DocFileInfo
            {
                CheckedOutTime = results.ElementAtOrDefault(0) ?? string.Empty,
                CheckedOutBy = results.ElementAtOrDefault(1) ?? string.Empty,
                CheckOutMachine = results.ElementAtOrDefault(2) ?? string.Empty,
                CheckedInBy = results.ElementAtOrDefault(3) ?? string.Empty,
            };
        }

        public static Task CheckOutFile(int pid, string projectFilePath, string filePathOrGuid)
        {
            return Send(pid, "CheckOutFile", projectFilePath, filePathOrGuid);
        }

        public static Task CheckOutMultipleFiles(int pid, string projectFilePath, IEnumerable<string> filePathsOrGuids)
        {
            return Send(pid, "CheckOutMultipleFiles", new object[] { projectFilePath }.Concat(filePathsOrGuids ?? Enumerable.Empty<string>()).ToArray());
        }

        public static Task CheckInFile(int pid, string projectFilePath, string filePathOrGuid, bool keepCheckedOut, bool isDirectory)
        {
            return Send(pid, "CheckInFile", projectFilePath, filePathOrGuid, keepCheckedOut, isDirectory);
        }

        /// <summary>Adds each file to the server, or checks it in when it is there.</summary>
        public static async Task AddOrCheckInFiles(int pid, string activePartFilePath, IEnumerable<string> paths, bool keepCheckedOut, bool isDirectory)
        {
            foreach (string path in paths ?? Enumerable.Empty<string>())
            {
                await Send(pid, "AddOrCheckInFiles", activePartFilePath, path, keepCheckedOut, isDirectory).ConfigureAwait(false);
            }
        }

        public static Task UndoCheckOutFile(int pid, string activePartFilePath, string filePathOrGuid, bool isDirectory)
        {
            return Send(pid, "UndoCheckOutFile", activePartFilePath, filePathOrGuid, isDirectory);
        }

        public static Task RemoveFileFromServer(int pid, string projectFilePath, string filePath)
        {
            return Send(pid, "RemoveFileFromServer", projectFilePath, filePath);
        }

        public static Task AddFileToServer(int pid, string projectFilePath, string filePath)
        {
            return Send(pid, "AddFileToServer", projectFilePath, filePath);
        }

        public static Task CreateProjectFile(int pid, string projectFilePath, string filePath)
        {
            return Send(pid, "CreateProjectFile", projectFilePath, filePath);
        }

        public static Task DownloadFile(int pid, string projectFilePath, string filePath)
        {
            return Send(pid, "DownloadFile", projectFilePath, filePath);
        }

        public static async Task<bool> HasPTFilesOnServer(int pid)
        {
            return ToBool(await Send(pid, "HasPTFilesOnServer").ConfigureAwait(false));
        }

        public static Task MigrateToZip(int pid)
        {
            return Send(pid, "MigrateToZip");
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Writes one command for the console of <paramref name="pid"/> and waits until the
        /// console ends it, reporting its progress meanwhile; commands of one app run one by one.
        /// </summary>
        private static async Task<List<string>> Send(int pid, string name, params object[] parameters)
        {
            ConsoleSession session = GetSession(pid);
            if (session == null || !session.Ready)
            {
                throw new InvalidOperationException($"No cloud console is ready for process {pid}.");
            }
            SynchronizationContext callerContext = SynchronizationContext.Current;
            await session.Lock.WaitAsync().ConfigureAwait(false);
            try
            {
                CloudCliProgressFile.Delete(pid);
                CloudCliCommand command = session.File.AddCommand(name, parameters);
                string lastProgress = null;
                return await Task.Run(() => session.File.WaitForEnd(command.Id, Timeout.InfiniteTimeSpan, () => session.HasExited, () =>
                {
                    string progress = CloudCliProgressFile.Read(pid)?.ToDisplayText();
                    Action<string> handler = CliProgressHandler;
                    if (handler != null && !string.IsNullOrEmpty(progress) && progress != lastProgress)
                    {
                        lastProgress = progress;
                        if (callerContext != null)
                        {
                            callerContext.Post(_ => handler(progress), null);
                        }
                        else
                        {
                            handler(progress);
                        }
                    }
                })).ConfigureAwait(false);
            }
            finally
            {
                session.Lock.Release();
            }
        }

        private static void WaitForReady(ConsoleSession session)
        {
            DateTime end = DateTime.Now + StartTimeout;
            while (DateTime.Now < end)
            {
                if (session.HasExited)
                {
                    throw new InvalidOperationException($"The cloud console ended at start (exit code {session.Console.ExitCode}).");
                }
                if (session.File.ReadCommands().Any(c => c.Name == ReadyCommand && c.Sender == session.Console.Id))
                {
                    session.Ready = true;
                    return;
                }
                Thread.Sleep(200);
            }
            throw new TimeoutException("The cloud console did not get ready in time.");
        }

        private static ConsoleSession GetSession(int pid)
        {
            lock (_sessions)
            {
                return _sessions.TryGetValue(pid, out ConsoleSession session) ? session : null;
            }
        }

        /// <summary>
        /// The console program: the console of the installed AutoCAD, else the CAD host stand-in
        /// beside these assemblies or in the folder above them.
        /// </summary>
        private static string GetConsolePath(AutoCADVersion autoCADVersion)
        {
            AutocadDefinition installed = GetInstalledCloudSupportingAutoCADVersion(autoCADVersion);
            if (installed != null)
            {
                foreach (string name in new[] { ConsoleFileName, StandInConsoleFileName })
                {
                    string path = Path.Combine(installed.AcadLocation, name);
                    if (File.Exists(path))
                    {
                        return path;
                    }
                }
            }
            // The programs are built into their own subfolders of bin/, the stand-in into bin/.
            string folder = GetAssemblyFolder();
            foreach (string standInFolder in new[] { folder, Path.GetDirectoryName(folder) ?? folder })
            {
                string standIn = Path.Combine(standInFolder, StandInConsoleFileName);
                if (File.Exists(standIn))
                {
                    return standIn;
                }
            }
            throw new FileNotFoundException("No AutoCAD console found.", ConsoleFileName);
        }

        /// <summary>The console command in the language of the app's dialogs.</summary>
        private static string GetStartCommand()
        {
            switch (PlantToolResources.PlantToolResources.CurrentLanguage)
            {
                case Language.German:
                    return StartCommand + "De";
                case Language.English:
                    return StartCommand + "En";
                default:
                    return StartCommand;
            }
        }

        private static string GetAssemblyFolder()
        {
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? string.Empty;
        }

        private static bool IsRunning(int processId)
        {
            try
            {
                return !Process.GetProcessById(processId).HasExited;
            }
            catch (ArgumentException)
            {
                return false;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }

        private static bool ToBool(List<string> results)
        {
            return bool.TryParse(results.FirstOrDefault(), out bool value) && value;
        }

        private static void TryDelete(Action delete)
        {
            try
            {
                delete();
            }
            catch (Exception ex)
            {
                Log.Debug("Cloud CLI cleanup skipped: " + ex.Message);
            }
        }

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr window);

        #endregion

        #region Nested types

        /// <summary>The console of one app process.</summary>
        private sealed class ConsoleSession
        {
            public ConsoleSession(int appId, Process console, CloudCliCommandFile file)
            {
                AppId = appId;
                Console = console;
                File = file;
            }

            public int AppId { get; }

            public Process Console { get; }

            public CloudCliCommandFile File { get; }

            public SemaphoreSlim Lock { get; } = new SemaphoreSlim(1, 1);

            public bool Ready { get; set; }

            public bool HasExited
            {
                get
                {
                    try
                    {
                        return Console.HasExited;
                    }
                    catch (InvalidOperationException)
                    {
                        return true;
                    }
                }
            }
        }

        #endregion
    }
}
