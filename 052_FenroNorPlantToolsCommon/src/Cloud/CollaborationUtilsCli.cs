/*
 * Adapts the collaboration interface to the program's cloud console. Each server query or change
 * is one awaited CloudCliConsole command, keyed by this process's id and the project file path,
 * and Run waits for it on the calling thread. Start must come first, since it starts the console
 * and loads the project into it; Close ends it. Beside the console, each instance keeps its own
 * lists of the files it checked out and of the files marked for undo, plus a flag that silences
 * one dialog. The dialog methods only format resource texts and show them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantToolsCommon.Cloud
{
    /// <summary>
    /// <see cref="ICollaborationUtils"/> for the programs: every call runs as a command of this
    /// process's cloud console (<see cref="CloudCliConsole"/>) on the project.
    /// </summary>
    public class CollaborationUtilsCli : ICollaborationUtils
    {
        #region Constants

        /// <summary>
        /// Appended to the given path in the constructor when that path is not already a .xml file.
        /// </summary>
        private const string ProjectFileName = "Project.xml";

        #endregion

        #region Fields

        private readonly bool _isCollaborationProject;
        /// <summary>
        /// Read once per instance and passed to every console command, so all instances in one
        /// process pass the same id.
        /// </summary>
        private readonly int _processId = Process.GetCurrentProcess().Id;
        /// <summary>
        /// A local record only: CheckOut adds, UndoCheckOut removes, and a CheckIn without
        /// keepCheckedOut removes. Entries match by exact string, so a path and a GUID of one file,
        /// or two paths that differ in case, are different entries.
        /// </summary>
        private readonly List<string> _checkedOutFiles = new List<string>();
        /// <summary>
        /// Filled by MarkForUndoCheckOut and emptied, file by file, only by UndoCheckOut.
        /// </summary>
        private readonly List<string> _markedForUndoCheckOutFiles = new List<string>();
        /// <summary>
        /// Once it is true, ShowCannotCheckOutDialogNPOXml returns at once for the rest of this
        /// instance's life.
        /// </summary>
        private bool _doNotShowAgainNpoXmlDialog;

        #endregion

        #region Constructors

        /// <summary>
        /// For the project given by its folder or its project file.
        /// </summary>
        public CollaborationUtilsCli(string projectFolderOrFile, bool isCollaborationProject)
        {
            // A path ending in .xml, in any case, is taken as the project file and anything else
            // as its folder, e.g. C:\P\Plant1 gives C:\P\Plant1\Project.xml. A null argument gives
            // the relative path Project.xml.
            ProjectFilePath = string.Equals(Path.GetExtension(projectFolderOrFile), ".xml", StringComparison.OrdinalIgnoreCase)
                ? projectFolderOrFile
                : Path.Combine(projectFolderOrFile ?? string.Empty, ProjectFileName);
            _isCollaborationProject = isCollaborationProject;
        }

        #endregion

        #region Properties

        /// <summary>The project file the commands work on.</summary>
        public string ProjectFilePath { get; }

        #endregion

        #region ICollaborationUtils

        public bool IsCollaborationProject()
        {
            return _isCollaborationProject;
        }

        /// <summary>Starts the console (when none is ready) and loads the project in it.</summary>
        public void Start(AutoCADVersion autoCADVersion)
        {
            // Both steps run in one task, so the project loads only after the console start has
            // completed, and a failed start throws before any load.
            Run(async () =>
            {
                await CloudCliConsole.Start(_processId, autoCADVersion).ConfigureAwait(false);
                await CloudCliConsole.LoadProject(_processId, ProjectFilePath).ConfigureAwait(false);
            });
        }

        public void Close()
        {
            CloudCliConsole.Close(_processId);
        }

        public bool EnsureProjectLoggedIn()
        {
            return Run(() => CloudCliConsole.EnsureProjectLoggedIn(_processId, ProjectFilePath));
        }

        public bool ExistsInMisc(string filePath)
        {
            return Run(() => CloudCliConsole.ExistsInMisc(_processId, ProjectFilePath, filePath));
        }

        public void CreateProjectFile(string filePath)
        {
            Run(() => CloudCliConsole.CreateProjectFile(_processId, ProjectFilePath, filePath));
        }

        public void AddFileToServer(string filePath, bool keepCheckedOut = false)
        {
            Run(() => CloudCliConsole.AddFileToServer(_processId, ProjectFilePath, filePath));
            // Adding and checking out are two separate console commands; with keepCheckedOut false
            // the method ends after the add.
            if (!keepCheckedOut)
            {
                return;
            }
            Run(() => CloudCliConsole.CheckOutFile(_processId, ProjectFilePath, filePath));
        }

        public void RemoveFileFromServer(string filePath)
        {
            Run(() => CloudCliConsole.RemoveFileFromServer(_processId, ProjectFilePath, filePath));
        }

        public bool FileExistsOnServer(string filePath)
        {
            return Run(() => CloudCliConsole.FileExistsOnServer(_processId, ProjectFilePath, filePath));
        }

        public void Download(string filePath, bool showProgress = true)
        {
            Run(() => CloudCliConsole.DownloadFile(_processId, ProjectFilePath, filePath));
        }

        public void CheckOut(string filePathOrGuid, string comment = "")
        {
            Run(() => CloudCliConsole.CheckOutFile(_processId, ProjectFilePath, filePathOrGuid));
            // Recorded only after the console command returns, so a failed check-out throws and
            // leaves the list unchanged.
            if (!_checkedOutFiles.Contains(filePathOrGuid)) _checkedOutFiles.Add(filePathOrGuid);
        }

        public void UndoCheckOut(string filePathOrGuid)
        {
            Run(() => CloudCliConsole.UndoCheckOutFile(_processId, ProjectFilePath, filePathOrGuid, false));
            // Drops the file from both local lists, so it no longer counts as checked out or as
            // marked for undo.
            _checkedOutFiles.Remove(filePathOrGuid);
            _markedForUndoCheckOutFiles.Remove(filePathOrGuid);
        }

        public void CheckIn(string filePathOrGuid, string comment = "", bool keepCheckedOut = false)
        {
            Run(() => CloudCliConsole.CheckInFile(_processId, ProjectFilePath, filePathOrGuid, keepCheckedOut, false));
            // With keepCheckedOut the file stays checked out on the server, so it stays in the
            // local list too.
            if (!keepCheckedOut) _checkedOutFiles.Remove(filePathOrGuid);
        }

        public void CheckIn(string[] filePathsOrGuids, string comment, bool keepCheckedOut)
        {
            // A null array checks in nothing. Each file is its own command, so an exception ends
            // the loop with the earlier files checked in and the rest not.
            foreach (string file in filePathsOrGuids ?? new string[0])
            {
                CheckIn(file, comment, keepCheckedOut);
            }
        }

        public void AddOrCheckIn(string[] filePathsOrGuids, string comment, bool keepCheckedOut)
        {
            Run(() => CloudCliConsole.AddOrCheckInFiles(_processId, ProjectFilePath, filePathsOrGuids, keepCheckedOut, false));
        }

        public bool IsFileCheckedOutByMe(string filePathOrGuid)
        {
            return Run(() => CloudCliConsole.IsFileCheckedOutByMe(_processId, ProjectFilePath, filePathOrGuid));
        }

        public bool AvailableForCheckOut(string filePathOrGuid)
        {
            return Run(() => CloudCliConsole.AvailableForCheckOut(_processId, ProjectFilePath, filePathOrGuid));
        }

        public string GetCheckedOutByUser(string filePathOrGuid)
        {
            return Run(() => CloudCliConsole.GetCheckedOutByUser(_processId, ProjectFilePath, filePathOrGuid));
        }

        public string GetCheckedOutTime(string filePathOrGuid)
        {
            return Run(() => CloudCliConsole.GetCheckedOutTime(_processId, ProjectFilePath, filePathOrGuid));
        }

        public DocFileInfo GetDocFileInfo(string filePathOrGuid)
        {
            return Run(() => CloudCliConsole.GetDocFileInfo(_processId, ProjectFilePath, filePathOrGuid));
        }

        /// <summary>
        /// Returns a copy, so callers can read or change it without touching the tracked list.
        /// </summary>
        public List<string> CheckedOutFiles => new List<string>(_checkedOutFiles);

        public bool IsMarkForUndoCheckOut(string filePathOrGuid) => _markedForUndoCheckOutFiles.Contains(filePathOrGuid);

        public void MarkForUndoCheckOut(string filePathOrGuid)
        {
            if (!_markedForUndoCheckOutFiles.Contains(filePathOrGuid)) _markedForUndoCheckOutFiles.Add(filePathOrGuid);
        }

        public void ShowCannotCheckOutDialogNPO(string filename, string checkedOutByUser)
        {
            string content = string.Join(Environment.NewLine,
                string.Format(PlantToolsResources.PlantCloud_Dialog_CannotCheckOutNPO_Line0, filename, checkedOutByUser),
                PlantToolsResources.PlantCloud_Dialog_CannotCheckOutNPO_Line1);
            GenericDialog.ShowInfo(1206, null, PlantToolsResources.PlantCloud_Dialog_CannotCheckOutNPO_Main, content);
        }

        public void ShowCannotCheckOutDialogNPOXml(string filename, string checkedOutByUser)
        {
            if (_doNotShowAgainNpoXmlDialog) return;
            string content = string.Join("|",
                string.Format(PlantToolsResources.PlantCloud_Dialog_CannotCheckOutNPOXml_Content, filename, checkedOutByUser),
                PlantToolsResources.PlantCloud_Dialog_CannotCheckOutNPOXml_Details);
            // Stores the dialog's do-not-show-again result; the check at the top of this method
            // then skips later calls.
            _doNotShowAgainNpoXmlDialog = GenericDialog.ShowInfo(1265, null, PlantToolsResources.PlantCloud_Dialog_CannotCheckOutNPOXml_Main, content, true).DoNotShowAgainFlag;
        }

        public void ShowCannotCheckOutDialogNPOSameUser(string filename)
        {
            string content = string.Join(Environment.NewLine,
                string.Format(PlantToolsResources.PlantCloud_Dialog_CannotCheckOutNPOSameUser_Line0, filename),
                PlantToolsResources.PlantCloud_Dialog_CannotCheckOutNPOSameUser_Line1);
            GenericDialog.ShowInfo(1207, null, PlantToolsResources.PlantCloud_Dialog_CannotCheckOutNPO_Main, content);
        }

        /// <summary>Tells the user that the file is checked out by someone else.</summary>
        public void ShowCannotCheckOutDialog(string filename, string checkedOutByUser)
        {
            // The first part puts the Line0 text above "file - user", e.g. "Pump.dwg - user1"; the
            // second part is the Content text formatted with the same two values.
            string content = string.Join("|", new List<string>
            {
                string.Join(Environment.NewLine, PlantToolsResources.PlantCloud_Dialog_CannotCheckOut_Line0, filename + " - " + checkedOutByUser),
                string.Format(PlantToolsResources.PlantCloud_Dialog_CannotCheckOut_Content, filename, checkedOutByUser),
            });
            GenericDialog.ShowInfo(1193, null, PlantToolsResources.PlantCloud_Dialog_CannotCheckOut_Main, content);
        }

        public bool HasPTFilesOnServer()
        {
            return Run(() => CloudCliConsole.HasPTFilesOnServer(_processId));
        }

        public void MigrateToZip()
        {
            Run(() => CloudCliConsole.MigrateToZip(_processId));
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Task.Run starts the async work on the thread pool, away from the caller's
        /// synchronization context, so blocking here does not wait on a continuation that needs the
        /// blocked thread. GetAwaiter().GetResult() rethrows the task's own exception rather than
        /// one wrapped in an AggregateException.
        /// </summary>
        private static void Run(Func<Task> action)
        {
            Task.Run(action).GetAwaiter().GetResult();
        }

        /// <summary>
        /// As above, and hands back the task's result.
        /// </summary>
        private static T Run<T>(Func<Task<T>> action)
        {
            return Task.Run(action).GetAwaiter().GetResult();
        }

        #endregion
    }
}
