// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using Autodesk.ProcessPower.DataObjects.Synchronization;

namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>
    /// The document management service of a project kept on a server. It is a sign-in service
    /// and is not rebuilt: a project whose DocumentServer.slnk names a cloud or Vault server, and
    /// PnPDocumentServerFactory, get an instance that no sign-in reaches (LogIn never succeeds);
    /// a local project has none. The members answer as a server that holds nothing would.
    /// </summary>
    public class DocumentServer
    {
        private readonly string _name = "Default";

        private DocumentServer()
        {
        }

        internal DocumentServer(string name)
        {
            _name = name;
        }

        public string Name => _name;

        /// <summary>Raised while a file is transferred to or from the server.</summary>
        public event EventHandler<NotifyDocumentActivityProgressEventArgs> DocProgressEventHandler;

        public bool SignedIn => false;

        /// <summary>The address signed in to; empty, there is no server.</summary>
        public string SignInUrl => string.Empty;

        public string Region { get; set; } = string.Empty;

        public string A360BimProjectType { get; set; } = string.Empty;

        public bool IsWorkingFolderEnforced => false;

        public string RequiredWorkingFolder => string.Empty;

        /// <summary>Asks for the user's sign-in; no server answers, so it never succeeds.</summary>
        public DocLogIn LogIn() => new DocLogIn { LoggedIn = false };

        public void SignIn(DocLogIn logIn, string signInUrl)
        {
        }

        /// <summary>Subscribes to the server's change notices (none come).</summary>
        public void SubscribePubnub(object listener)
        {
        }

        public DocProject[] GetDocProjects() => new DocProject[0];

        public void DownloadProjectMetadata(PlantProject project, SyncHandler syncHandler)
        {
        }

        public DocFolder GetDocFolder(PnPProjectFolder folder) => null;

        public DocFolder[] GetDocFolders(DocFolder parent) => new DocFolder[0];

        public DocFile GetDocFile(PnPProjectFile file) => null;

        public bool IsUnderDocumentControl(PnPProjectItem item) => false;

        public bool CheckedOutByMe(PnPProjectItem item) => false;

        public bool CheckedOutByMe(DocFile docFile) => false;

        public bool IsHeadRevisionDeleted(PnPProjectItem item) => false;

        public bool IsHeadRevisionDeleted(DocFile docFile) => false;

        public bool HaveHeadRevisionData(PnPProjectFile file) => false;

        public bool HasLifeCycleStatePermissionTo(DocItem docFile, LifeCycleAccessPermission permission) => false;

        public void ClearLocalCheckOutStatus(PnPProjectFile file)
        {
        }

        /// <summary>Adds an item to the server; the server takes nothing, so nothing is added (null).</summary>
        public DocItem AddProjectItem(PnPProjectItem item, string comment, bool keepCheckedOut, bool createFolders, SyncHandler syncHandler, List<ProjectFileAssociation> projectFileAssociations, out PnPSyncConflicts syncConflicts)
        {
            syncConflicts = new PnPSyncConflicts();
            return null;
        }

        public bool RemoveProjectItem(PnPProjectItem item, bool removeLocal = true) => false;

        public bool DownloadHeadRevision(Project project, bool overwrite, bool includeFiles, SyncHandler syncHandler, out PnPSyncConflicts conflicts, System.Threading.CancellationToken cancellationToken)
        {
            conflicts = new PnPSyncConflicts();
            return false;
        }

        public bool ProjectCheckedOutByMe(PlantProject project) => false;

        public DocProject GetDocProject(PlantProject project) => null;

        /// <summary>Checks the project out; the server holds no project (null).</summary>
        public DocProject CheckOutProject(PlantProject project) => null;

        public bool CheckInProject(PlantProject project, string comment, SyncHandler syncHandler) => false;

        public DocFolder GetProjectFolder() => null;

        public DocFolder GetDocFolder(string folderName) => null;

        // The stand-in server holds no files.
        public DocFile GetDocFile(string relativePath) => null;

        public bool IsLocalFileTheSame(DocFile docFile, string localFilePath) => docFile == null;

        public DocFolder CreateFolder(DocFolder parent, string folderName) => null;

        public string LocalResolvedFilePath(PnPProjectItem item) => (item as PnPProjectFile)?.AbsoluteFileName;

        public bool DownloadHeadRevision(Project project, StringCollection itemGuids, bool overwrite, SyncHandler sd, out PnPSyncConflicts conflicts)
        {
            conflicts = new PnPSyncConflicts();
            return false;
        }

        public bool CheckOut(PnPProjectFile file, string comment, bool createReadOnly, SyncHandler syncHandler, out PnPSyncConflicts syncConflicts)
        {
            syncConflicts = new PnPSyncConflicts();
            return false;
        }

        public bool CheckOut(PnPProjectSpecItem item, string sourceFileName, bool bCommit, SyncHandler sd, out PnPSyncConflicts conflicts)
        {
            conflicts = new PnPSyncConflicts();
            return false;
        }

        public bool CheckIn(PnPProjectItem file, string comment, bool keepCheckedOut, SyncHandler syncHandler, List<ProjectFileAssociation> projectFileAssociations, out PnPSyncConflicts syncConflicts)
        {
            syncConflicts = new PnPSyncConflicts();
            return false;
        }

        public bool UndoCheckOut(PnPProjectItem file, SyncHandler syncHandler, out PnPSyncConflicts syncConflicts, bool cleanUpCachedFile)
        {
            syncConflicts = new PnPSyncConflicts();
            return false;
        }


        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();

        /// <summary>Raised for each file moved to or from the server (none: it moves nothing).</summary>
        public event System.EventHandler<FileTransferEventArgs> FileTransferHandler;

        /// <summary>The server's id of the project; empty until one is set.</summary>
        public string ProjectId { get; set; } = string.Empty;

        /// <summary>The name of the client session of the next operations.</summary>
        public string SessionId { get; set; } = string.Empty;

        /// <summary>A value the server keeps for the project by name (e.g. "PlantProjectAdmin"); null when none is set.</summary>
        public object GetParameter(string name) => _parameters.TryGetValue(name, out object value) ? value : null;

        public void SetParameter(string name, object value) => _parameters[name] = value;

        /// <summary>Writes what names this server (its kind) to a file, for PnPDocumentServerFactory.Load.</summary>
        public void Serialize(string fileName) => System.IO.File.WriteAllText(fileName, _name);

        /// <summary>What differs between the server and the local part: nothing, the server holds nothing.</summary>
        public ProjectDifferences GetToLocalDiffs(Project project) => new ProjectDifferences();

        public DocFile[] GetCheckedOutFiles(PnPProjectFolder folder) => new DocFile[0];

        public DocFolder[] FindFolders(DocFolder parent, string name, bool exactMatch) => new DocFolder[0];

        public ProjectFileAssociation[] GetAssociations(PnPProjectFile file, int version) => new ProjectFileAssociation[0];

        public DocFolder GetDocRecycleBin() => null;

        /// <summary>The server's preview image of a drawing; the server holds none.</summary>
        public System.IO.Stream GetThumbnail(PnPProjectDrawing drawing) => null;

        public void InvalidateCache(bool deep)
        {
        }

        public bool IsLocalProjectTheSame(PlantProject project) => false;

        public void ReleaseClient(string region, string sessionId) => SessionId = string.Empty;

        public bool RemoveProjectItems(PnPProjectItem[] items, bool isRecycle) => false;

        public bool RenameProjectItem(PnPProjectItem item, string newName) => false;

        public bool UndoCheckOutProject(PlantProject project, SyncHandler syncHandler, bool admin) => false;

        /// <summary>Adds a file that belongs to no project to a server folder; the server takes nothing (null).</summary>
        public DocFile AddNonProjectFile(DocFolder folder, string filePath, string comment) => null;

        public bool IsLocalFileTheSame(PnPProjectFile file) => GetDocFile(file) == null;

        public DocProject GetDocProject(string projectPath) => null;

        public void SubscribePubnub()
        {
        }

        public bool DownloadHeadRevision(Project project, bool foldersOnly, bool createFiles, SyncHandler syncHandler, out PnPSyncConflicts conflicts) =>
            DownloadHeadRevision(project, foldersOnly, createFiles, syncHandler, out conflicts, System.Threading.CancellationToken.None);

        public bool DownloadHeadRevision(PnPProjectFolder folder, bool createFiles, SyncHandler syncHandler, out PnPSyncConflicts conflicts)
        {
            conflicts = new PnPSyncConflicts();
            return false;
        }

        public bool DownloadHeadRevision(Project project, string itemGuid, bool createFiles, SyncHandler syncHandler, out PnPSyncConflicts conflicts) =>
            DownloadHeadRevision(project, new StringCollection { itemGuid }, createFiles, syncHandler, out conflicts);

        public bool CheckIn(PnPProjectFile[] files, string comment, bool keepCheckedOut, SyncHandler syncHandler, Dictionary<PnPProjectFile, List<ProjectFileAssociation>> projectFileAssociations, out PnPSyncConflicts syncConflicts)
        {
            syncConflicts = new PnPSyncConflicts();
            return false;
        }

        /// <summary>Adds an item to the server, adding to the conflicts met so far; the server takes nothing (null).</summary>
        public DocItem AddProjectItem(PnPProjectItem item, string comment, bool keepCheckedOut, SyncHandler syncHandler, List<ProjectFileAssociation> projectFileAssociations, ref PnPSyncConflicts syncConflicts)
        {
            syncConflicts = syncConflicts ?? new PnPSyncConflicts();
            return null;
        }
}
}
