// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data.Common;
using System.IO;
using System.Linq;
using Autodesk.ProcessPower.CloudService;
using Autodesk.ProcessPower.DataObjects.Synchronization;

namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>
    /// The document management service of a project kept on a server, of either kind a project's
    /// DocumentServer.slnk names ("Cloud", "Vault"). The cloud and Vault servers are not rebuilt:
    /// this is a local document service. Its sign-in is accepted with the machine's user name (no
    /// credentials are checked or kept) once it reaches its store: the server copy of its project
    /// (a <see cref="DocumentStore"/> folder that the slnk names) or, for a server of no project,
    /// the store root. Check-out, check-in, undo, download, add, remove and rename are copies of
    /// files and changes of the index there; each item's server state is written to its row.
    /// </summary>
    public class DocumentServer
    {
        private readonly string _name = "Default";

        // The store folder of the server's project; null for a server of no project, empty when the link names none.
        private readonly string _storeFolder;
        private DocLogIn _logIn;
        private string _signInUrl = string.Empty;

        // The cloud service that a cloud project's server goes through (null for Vault and for a server of no project).
        private readonly CloudDocumentService _cds;

        private DocumentServer()
        {
        }

        internal DocumentServer(string name)
            : this(name, null)
        {
        }

        internal DocumentServer(string name, string storeFolder)
        {
            _name = name;
            _storeFolder = storeFolder;
            ProjectId = string.IsNullOrEmpty(storeFolder) ? string.Empty : ProjectIdOf(Path.GetFullPath(storeFolder)) ?? Path.GetFullPath(storeFolder);
            _cds = IsVault || string.IsNullOrEmpty(storeFolder) ? null : new CloudDocumentService(storeFolder, ProjectId);
        }

        public string Name => _name;

        private bool IsVault => string.Equals(_name, "Vault", StringComparison.OrdinalIgnoreCase);

        /// <summary>The signed-in user: the machine's user name.</summary>
        private static string User => Environment.UserName;

        private static bool IsMe(string user) => string.Equals(user, User, StringComparison.OrdinalIgnoreCase);

        /// <summary>Raised while a file is transferred to or from the server.</summary>
        public event EventHandler<NotifyDocumentActivityProgressEventArgs> DocProgressEventHandler;

        public bool SignedIn { get; private set; }

        /// <summary>The sign-in's connection values (UserId; for Vault Server, Vault and the given ProjectFolder; for a project ProjectId); empty until signed in.</summary>
        public string SignInUrl => _signInUrl;

        public string Region { get; set; } = string.Empty;

        public string A360BimProjectType { get; set; } = string.Empty;

        /// <summary>The working folder is the one the host's options fix (P360EnforceWorkingFolder, P360WorkingFolder).</summary>
        public bool IsWorkingFolderEnforced => ProjectManagerUI.Commands.P360EnforceWorkingFolder;

        public string RequiredWorkingFolder => ProjectManagerUI.Commands.P360WorkingFolder;

        /// <summary>Signs the machine's user in when the server's store is reached; else the sign-in fails.</summary>
        public DocLogIn LogIn()
        {
            bool reached = Directory.Exists(_storeFolder ?? DocumentStore.Root ?? string.Empty);
            return new DocLogIn { LoggedIn = reached, UserId = reached ? User : null, ServerUserId = reached ? User : null };
        }

        public void SignIn(DocLogIn logIn, string signInUrl)
        {
            _logIn = logIn;
            SignedIn = logIn != null && logIn.LoggedIn;
            if (!SignedIn)
            {
                return;
            }
            var url = new DbConnectionStringBuilder();
            try
            {
                url.ConnectionString = signInUrl ?? string.Empty;
            }
            catch (ArgumentException)
            {
            }
            url["UserId"] = logIn.UserId;
            if (IsVault)
            {
                url["Server"] = DocumentStore.Root ?? string.Empty;
                url["Vault"] = "Vault";
            }
            if (!string.IsNullOrEmpty(_storeFolder))
            {
                url["ProjectId"] = _storeFolder;
            }
            _signInUrl = url.ConnectionString;
            logIn.ConnectionString = _signInUrl;
        }

        /// <summary>The sign-in used, for a project loaded through this server.</summary>
        internal DocLogIn LogInUsed => _logIn;

        /// <summary>Subscribes to the server's change notices (the local service sends none).</summary>
        public void SubscribePubnub(object listener)
        {
        }

        /// <summary>
        /// The projects of the store root: for Vault those under its Vault folder (or the ProjectFolder
        /// of the sign-in, e.g. $/Projects), for the cloud those of the hub named by Region (all hubs when empty).
        /// </summary>
        public DocProject[] GetDocProjects()
        {
            if (IsVault)
            {
                string vault = DocumentStore.KindFolder("Vault");
                string folder = SignInValue("ProjectFolder");
                return vault == null ? new DocProject[0]
                    : VaultProjects(vault, string.IsNullOrEmpty(folder) ? vault : Path.Combine(vault, folder.TrimStart('$').Trim('/'))).ToArray();
            }
            return DocumentStore.SubFolders(DocumentStore.KindFolder("Cloud"))
                .Where(hub => string.IsNullOrEmpty(Region) || string.Equals(Path.GetFileName(hub), Region, StringComparison.OrdinalIgnoreCase))
                .SelectMany(hub => DocumentStore.SubFolders(hub).SelectMany(project => DocumentStore.SubFolders(project).Where(DocumentStore.IsProjectFolder)
                    .Select(folder => DocumentStore.DocProjectOf(folder, Path.GetFileName(hub) + "/" + Path.GetFileName(project), Path.GetFileName(folder)))))
                .ToArray();
        }

        private static IEnumerable<DocProject> VaultProjects(string vault, string folder)
        {
            foreach (string sub in DocumentStore.SubFolders(folder))
            {
                if (DocumentStore.IsProjectFolder(sub))
                {
                    yield return DocumentStore.DocProjectOf(sub, null, "$/" + (DocumentStore.Relative(vault, folder) ?? string.Empty));
                    continue;
                }
                foreach (DocProject project in VaultProjects(vault, sub))
                {
                    yield return project;
                }
            }
        }

        private string SignInValue(string key)
        {
            var url = new DbConnectionStringBuilder { ConnectionString = _signInUrl };
            return url.TryGetValue(key, out object value) ? Convert.ToString(value) : null;
        }

        /// <summary>Writes the server state of every item of the project's parts to its row.</summary>
        public void DownloadProjectMetadata(PlantProject project, SyncHandler syncHandler)
        {
            DocumentStore store = Store();
            if (store == null || project == null)
            {
                return;
            }
            foreach (Project part in project.ProjectParts)
            {
                foreach (PnPProjectItem item in part.GetProjectItemsByType(null))
                {
                    Mark(store, item);
                }
            }
        }

        /// <summary>The project's store; null when the server has none or it is not there.</summary>
        private DocumentStore Store() => !string.IsNullOrEmpty(_storeFolder) && Directory.Exists(_storeFolder) ? new DocumentStore(_storeFolder) : null;

        private static string RelativePath(PnPProjectItem item) =>
            DocumentStore.Relative(item?.OwnerProject?.ProjectFolderPath, (item as PnPProjectFile)?.AbsoluteFileName ?? (item as PnPProjectFolder)?.AbsoluteFolderPath);

        private void Mark(DocumentStore store, PnPProjectItem item)
        {
            string relative = RelativePath(item);
            if (item is PnPProjectFolder)
            {
                ProjectItemRows.SetServerState(item, IsVault, null, relative != null && Directory.Exists(store.PathOf(relative)) ? relative : null);
                return;
            }
            ProjectItemRows.SetServerState(item, IsVault, store.Head(relative));
        }

        private DocFile FileOf(DocumentStore store, DocumentStoreEntry entry)
        {
            if (entry == null)
            {
                return null;
            }
            string path = store.PathOf(entry.Path);
            DocFile file = IsVault ? new DocFile() : new CloudDocFile
            {
                ItemInfo = new P360.Data.ProjectItemInfo { Id = entry.Id.ToString(), Sequence = entry.Version, CheckedOutBy = entry.CheckedOutBy, A360Link = path },
            };
            file.Name = Path.GetFileName(entry.Path);
            file.CheckedOut = entry.CheckedOut;
            file.CheckedOutBy = entry.CheckedOutBy;
            file.CheckedOutTime = entry.CheckedOutTime;
            file.CheckOutMachine = entry.CheckOutMachine;
            file.CheckedInBy = entry.CheckedInBy;
            file.CheckedInTime = entry.CheckedInTime;
            file.Comments = entry.Comment;
            file.ModDate = entry.CheckedInTime;
            file.RevisionName = entry.Version.ToString();
            file.Version = entry.Version;
            file.Size = File.Exists(path) ? new FileInfo(path).Length : 0;
            file.StorageDeleted = !entry.Deleted && !File.Exists(path);
            file.StorePath = path;
            file.HeadDeleted = entry.Deleted;
            return file;
        }

        private DocFolder FolderOf(DocumentStore store, string relative)
        {
            string path = store == null || relative == null ? null : store.PathOf(relative);
            if (path == null || !Directory.Exists(path))
            {
                return null;
            }
            DocFolder folder = IsVault ? new DocFolder() : new CloudDocFolder { ItemInfo = new P360.Data.ProjectItemInfo { Id = relative, A360Link = path } };
            folder.Name = Path.GetFileName(path);
            folder.Path = relative;
            return folder;
        }

        public DocFolder GetDocFolder(PnPProjectFolder folder) => FolderOf(Store(), RelativePath(folder));

        public DocFolder[] GetDocFolders(DocFolder parent)
        {
            DocumentStore store = Store();
            string relative = parent?.Path ?? string.Empty;
            return store == null ? new DocFolder[0]
                : DocumentStore.SubFolders(store.PathOf(relative)).Select(f => FolderOf(store, (relative + "/" + Path.GetFileName(f)).Trim('/'))).ToArray();
        }

        public DocFile GetDocFile(PnPProjectFile file)
        {
            DocumentStore store = Store();
            return FileOf(store, store?.Find(RelativePath(file)));
        }

        public bool IsUnderDocumentControl(PnPProjectItem item)
        {
            DocumentStore store = Store();
            return item is PnPProjectFolder ? FolderOf(store, RelativePath(item)) != null : store?.Head(RelativePath(item)) != null;
        }

        internal bool AvailableForCheckOut(PnPProjectFile file) => Store()?.Head(RelativePath(file)) is DocumentStoreEntry entry && !entry.CheckedOut;

        internal bool AvailableForDownload(PnPProjectFile file) => Store()?.Head(RelativePath(file)) is DocumentStoreEntry entry && !IsMe(entry.CheckedOutBy);

        public bool CheckedOutByMe(PnPProjectItem item) => item is PnPProjectFile && IsMe(Store()?.Head(RelativePath(item))?.CheckedOutBy);

        public bool CheckedOutByMe(DocFile docFile) => docFile != null && docFile.CheckedOut && IsMe(docFile.CheckedOutBy);

        public bool IsHeadRevisionDeleted(PnPProjectItem item) => Store()?.Find(RelativePath(item))?.Deleted ?? false;

        public bool IsHeadRevisionDeleted(DocFile docFile) => docFile != null && docFile.HeadDeleted;

        /// <summary>Whether the local file is the head revision.</summary>
        public bool HaveHeadRevisionData(PnPProjectFile file)
        {
            DocumentStore store = Store();
            DocumentStoreEntry entry = store?.Head(RelativePath(file));
            return entry != null && store.IsSame(entry, file.AbsoluteFileName);
        }

        /// <summary>The local service has no life cycle states: a file on it may be edited.</summary>
        public bool HasLifeCycleStatePermissionTo(DocItem docFile, LifeCycleAccessPermission permission) => docFile != null;

        /// <summary>Sets the file's row back to its state on the server.</summary>
        public void ClearLocalCheckOutStatus(PnPProjectFile file)
        {
            DocumentStore store = Store();
            if (store != null)
            {
                Mark(store, file);
            }
        }

        /// <summary>Adds a file (its first version) or folder to the server; null when it is there already or cannot be added.</summary>
        public DocItem AddProjectItem(PnPProjectItem item, string comment, bool keepCheckedOut, bool createFolders, SyncHandler syncHandler, List<ProjectFileAssociation> projectFileAssociations, out PnPSyncConflicts syncConflicts)
        {
            syncConflicts = new PnPSyncConflicts();
            DocumentStore store = Store();
            string relative = RelativePath(item);
            if (store == null || relative == null)
            {
                return null;
            }
            if (item is PnPProjectFile file)
            {
                if (!File.Exists(file.AbsoluteFileName) || (!createFolders && !Directory.Exists(Path.GetDirectoryName(store.PathOf(relative)))))
                {
                    return null;
                }
                DocumentStoreEntry entry = store.Add(relative, file.AbsoluteFileName, User, comment, keepCheckedOut);
                Mark(store, file);
                return FileOf(store, entry);
            }
            Directory.CreateDirectory(store.PathOf(relative));
            Mark(store, item);
            return FolderOf(store, relative);
        }

        /// <summary>
        /// Deletes the item's head revision on the server (a folder with its files) and, with
        /// <paramref name="removeLocal"/>, takes it out of its part; a file that another user has checked out is refused.
        /// </summary>
        public bool RemoveProjectItem(PnPProjectItem item, bool removeLocal = true)
        {
            DocumentStore store = Store();
            string relative = RelativePath(item);
            if (store == null || relative == null)
            {
                return false;
            }
            if (item is PnPProjectFile)
            {
                DocumentStoreEntry entry = store.Head(relative);
                if (entry == null)
                {
                    return false;
                }
                if (entry.CheckedOut && !IsMe(entry.CheckedOutBy))
                {
                    throw new DocumentServiceException(ErrorCode.VAULT_FILE_CHECKEDOUT, relative + " is checked out by " + entry.CheckedOutBy);
                }
                store.Remove(entry);
            }
            else
            {
                string folder = store.PathOf(relative);
                if (!Directory.Exists(folder))
                {
                    return false;
                }
                foreach (DocumentStoreEntry entry in store.Entries.Where(e => !e.Deleted && e.Path.StartsWith(relative + "/", StringComparison.OrdinalIgnoreCase)).ToList())
                {
                    store.Remove(entry);
                }
                Directory.Delete(folder, true);
            }
            Mark(store, item);
            if (removeLocal)
            {
                item.OwnerProject.RemoveProjectItem(item.Guid);
            }
            return true;
        }

        /// <summary>Moves the server's file of a project file that its part moved from one local path to another (as MoveProjectFile does).</summary>
        internal void MoveFile(string projectFolder, string from, string to)
        {
            DocumentStore store = Store();
            if (store?.Head(DocumentStore.Relative(projectFolder, from)) is DocumentStoreEntry entry)
            {
                store.Rename(entry, DocumentStore.Relative(projectFolder, to));
            }
        }

        /// <summary>Deletes the server's folder of a local directory that the part dropped (a removed folder emptied), when it holds no file.</summary>
        internal void RemoveEmptyFolder(string projectFolder, string directory)
        {
            string relative = DocumentStore.Relative(projectFolder, directory);
            string folder = relative == null ? null : Store()?.PathOf(relative);
            if (folder != null && Directory.Exists(folder) && !Directory.EnumerateFiles(folder, "*", SearchOption.AllDirectories).Any())
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>Downloads the head revisions of the part's files (with <paramref name="includeFiles"/>; else only its folders); a local file is replaced with <paramref name="overwrite"/>.</summary>
        public bool DownloadHeadRevision(Project project, bool overwrite, bool includeFiles, SyncHandler syncHandler, out PnPSyncConflicts conflicts, System.Threading.CancellationToken cancellationToken) =>
            DownloadHeadRevision(project, local => includeFiles && (overwrite || !File.Exists(local)), out conflicts, cancellationToken);

        /// <summary>Makes the part's folders and, unless <paramref name="foldersOnly"/>, copies the head revisions of its files over their local files (creating missing ones with <paramref name="createFiles"/>).</summary>
        public bool DownloadHeadRevision(Project project, bool foldersOnly, bool createFiles, SyncHandler syncHandler, out PnPSyncConflicts conflicts) =>
            DownloadHeadRevision(project, local => !foldersOnly && (createFiles || File.Exists(local)), out conflicts, System.Threading.CancellationToken.None);

        // Makes the part's folders and copies the head revision of each of its files whose local path passes copy.
        private bool DownloadHeadRevision(Project project, Func<string, bool> copy, out PnPSyncConflicts conflicts, System.Threading.CancellationToken cancellationToken)
        {
            conflicts = new PnPSyncConflicts();
            DocumentStore store = Store();
            IEnumerable<DocumentStoreEntry> entries = PartEntries(store, project);
            if (entries == null)
            {
                return false;
            }
            foreach (DocumentStoreEntry entry in entries.ToList())
            {
                cancellationToken.ThrowIfCancellationRequested();
                string local = Path.Combine(project.ProjectFolderPath, entry.Path);
                Directory.CreateDirectory(Path.GetDirectoryName(local));
                if (copy(local))
                {
                    store.CopyHeadTo(entry, local);
                }
            }
            CopyFolders(store, FolderPrefix(project), project.ProjectFolderPath);
            project.ClearCache();
            foreach (PnPProjectItem item in project.GetProjectItemsByType(null))
            {
                Mark(store, item);
            }
            return true;
        }

        // Makes the server's folders under a folder of the store (empty ones too) in the local project folder.
        private static void CopyFolders(DocumentStore store, string relative, string localFolder)
        {
            string folder = store.PathOf(relative);
            foreach (string directory in Directory.Exists(folder) ? Directory.GetDirectories(folder, "*", SearchOption.AllDirectories) : new string[0])
            {
                Directory.CreateDirectory(Path.Combine(localFolder, DocumentStore.Relative(store.Folder, directory)));
            }
        }

        /// <summary>
        /// The head revisions of the files under the part's folder and, for the Misc part, of those outside every part's
        /// folder but the project's own files (as 001's MiscUtils.AddFile registers such files in it); null without a store
        /// or when the folder is outside the project folder.
        /// </summary>
        private static IEnumerable<DocumentStoreEntry> PartEntries(DocumentStore store, Project part)
        {
            string prefix = store == null ? null : FolderPrefix(part);
            List<string> parts = part.OwnerPlantProject.ProjectParts.Select(FolderPrefix).Where(p => p != null).ToList();
            var own = new HashSet<string>(part.OwnerPlantProject.ProjectParts.Select(p => DocumentStore.Relative(p.ProjectFolderPath, p.DataCacheFile))
                .Concat(new[] { "Project.xml" }).Where(p => p != null), StringComparer.OrdinalIgnoreCase);
            return prefix == null ? null : store.Entries.Where(e => !e.Deleted && (e.Path.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)
                || part is MiscProject && !own.Contains(e.Path) && !parts.Any(p => e.Path.StartsWith(p, StringComparison.OrdinalIgnoreCase))));
        }

        // The part's folder relative to the project folder, with a closing '/' ("" for the project folder); null when it is outside it.
        private static string FolderPrefix(Project part)
        {
            string path = DocumentStore.Relative(part.ProjectFolderPath, Path.Combine(part.ProjectDwgDirectory, "x"));
            return path?.Substring(0, path.Length - 1);
        }

        /// <summary>The local paths of the part's files that the server holds (see PartEntries), downloaded or not: the part lists each as its item.</summary>
        internal IEnumerable<string> ServerFiles(Project part)
        {
            return PartEntries(Store(), part)?.Select(e => Path.Combine(part.ProjectFolderPath, e.Path.Replace('/', Path.DirectorySeparatorChar))).ToList() ?? Enumerable.Empty<string>();
        }

        public bool ProjectCheckedOutByMe(PlantProject project) => IsMe(Store()?.ProjectCheckedOutBy);

        public DocProject GetDocProject(PlantProject project)
        {
            DocumentStore store = Store();
            return store == null ? null : DocumentStore.DocProjectOf(store.Folder, ProjectIdOf(store.Folder), Path.GetFileName(store.Folder));
        }

        // The cloud project (hub/project) that holds a store folder in the store root.
        private string ProjectIdOf(string folder) =>
            IsVault ? null : DocumentStore.Relative(DocumentStore.KindFolder("Cloud") ?? string.Empty, Path.GetDirectoryName(folder));

        /// <summary>Checks the project (its settings) out; null when another user has it checked out.</summary>
        public DocProject CheckOutProject(PlantProject project)
        {
            DocumentStore store = Store();
            if (store == null || (store.ProjectCheckedOutBy.Length > 0 && !IsMe(store.ProjectCheckedOutBy)))
            {
                return null;
            }
            store.ProjectCheckedOutBy = User;
            store.Save();
            return GetDocProject(project);
        }

        /// <summary>
        /// Checks the project's settings in, its project file and the parts' data files that changed (which
        /// hold their pick lists), and the project back in; false when the project is not checked out by the user.
        /// </summary>
        public bool CheckInProject(PlantProject project, string comment, SyncHandler syncHandler)
        {
            DocumentStore store = Store();
            if (store == null || !IsMe(store.ProjectCheckedOutBy))
            {
                return false;
            }
            DocumentStoreEntry entry = store.Head("Project.xml");
            if (entry == null)
            {
                store.Add("Project.xml", project.FileName, User, comment, false);
            }
            else
            {
                store.CheckIn(entry, project.FileName, User, comment, false);
            }
            foreach (string file in project.ProjectParts.Select(p => p.DataCacheFile).Where(File.Exists))
            {
                string relative = DocumentStore.Relative(project.ProjectFolderPath, file);
                entry = store.Head(relative);
                if (relative != null && entry == null)
                {
                    store.Add(relative, file, User, comment, false);
                }
                else if (entry != null && !store.IsSame(entry, file))
                {
                    store.CheckIn(entry, file, User, comment, false);
                }
            }
            store.ProjectCheckedOutBy = string.Empty;
            store.ProjectCheckedInBy = User;
            store.ProjectCheckedInTime = DateTime.Now;
            store.Save();
            return true;
        }

        /// <summary>The store folder itself.</summary>
        public DocFolder GetProjectFolder() => FolderOf(Store(), string.Empty);

        public DocFolder GetDocFolder(string folderName) => FolderOf(Store(), folderName);

        public DocFile GetDocFile(string relativePath)
        {
            DocumentStore store = Store();
            return FileOf(store, store?.Find(relativePath));
        }

        public bool IsLocalFileTheSame(DocFile docFile, string localFilePath) =>
            docFile?.StorePath != null && File.Exists(docFile.StorePath) && File.Exists(localFilePath)
            && File.ReadAllBytes(docFile.StorePath).SequenceEqual(File.ReadAllBytes(localFilePath));

        public DocFolder CreateFolder(DocFolder parent, string folderName)
        {
            DocumentStore store = Store();
            if (store == null)
            {
                return null;
            }
            string relative = ((parent?.Path ?? string.Empty) + "/" + folderName).Trim('/');
            Directory.CreateDirectory(store.PathOf(relative));
            return FolderOf(store, relative);
        }

        public string LocalResolvedFilePath(PnPProjectItem item) => (item as PnPProjectFile)?.AbsoluteFileName;

        /// <summary>Copies the head revision of each item over its local file (creating missing ones with <paramref name="createFiles"/>); false when one is not on the server.</summary>
        public bool DownloadHeadRevision(Project project, StringCollection itemGuids, bool createFiles, SyncHandler sd, out PnPSyncConflicts conflicts)
        {
            conflicts = new PnPSyncConflicts();
            DocumentStore store = Store();
            if (store == null)
            {
                return false;
            }
            bool all = true;
            foreach (string guid in itemGuids)
            {
                var file = project.GetProjectItem(guid) as PnPProjectFile;
                DocumentStoreEntry entry = file == null ? null : store.Head(RelativePath(file));
                if (entry == null)
                {
                    all = false;
                    continue;
                }
                if (createFiles || File.Exists(file.AbsoluteFileName))
                {
                    store.CopyHeadTo(entry, file.AbsoluteFileName);
                }
                Mark(store, file);
            }
            return all;
        }

        /// <summary>Checks the file out to the user (fetching the head when there is no local file or, with <paramref name="downloadFile"/>, one written before the last check-in); false when another user has it.</summary>
        public bool CheckOut(PnPProjectFile file, string comment, bool downloadFile, SyncHandler syncHandler, out PnPSyncConflicts syncConflicts)
        {
            syncConflicts = new PnPSyncConflicts();
            DocumentStore store = Store();
            DocumentStoreEntry entry = store?.Head(RelativePath(file));
            if (entry == null)
            {
                return false;
            }
            if (entry.CheckedOut)
            {
                return IsMe(entry.CheckedOutBy);
            }
            store.CheckOut(entry, User);
            if (!File.Exists(file.AbsoluteFileName) || downloadFile && entry.CheckedInTime > File.GetLastWriteTime(file.AbsoluteFileName))
            {
                store.CopyHeadTo(entry, file.AbsoluteFileName);
            }
            Mark(store, file);
            return true;
        }

        public bool CheckOut(PnPProjectSpecItem item, string sourceFileName, bool bCommit, SyncHandler sd, out PnPSyncConflicts conflicts) =>
            CheckOut((PnPProjectFile)item, string.Empty, false, sd, out conflicts);

        /// <summary>
        /// Checks the local file in as the next version (a file not on the server yet is added, a
        /// folder created); false when the file is checked out by nobody or another user.
        /// </summary>
        public bool CheckIn(PnPProjectItem file, string comment, bool keepCheckedOut, SyncHandler syncHandler, List<ProjectFileAssociation> projectFileAssociations, out PnPSyncConflicts syncConflicts)
        {
            syncConflicts = new PnPSyncConflicts();
            DocumentStore store = Store();
            DocumentStoreEntry entry = store?.Head(RelativePath(file));
            if (store == null || entry == null)
            {
                return AddProjectItem(file, comment, keepCheckedOut, true, syncHandler, projectFileAssociations, out syncConflicts) != null;
            }
            string local = ((PnPProjectFile)file).AbsoluteFileName;
            if (!IsMe(entry.CheckedOutBy) || !File.Exists(local))
            {
                return false;
            }
            store.CheckIn(entry, local, User, comment, keepCheckedOut);
            Mark(store, file);
            return true;
        }

        /// <summary>Gives the check-out back: the local file becomes the head revision again; false when the user has not checked it out.</summary>
        public bool UndoCheckOut(PnPProjectItem file, SyncHandler syncHandler, out PnPSyncConflicts syncConflicts, bool cleanUpCachedFile)
        {
            syncConflicts = new PnPSyncConflicts();
            DocumentStore store = Store();
            DocumentStoreEntry entry = store?.Head(RelativePath(file));
            if (entry == null || !IsMe(entry.CheckedOutBy))
            {
                return false;
            }
            store.ClearCheckOut(entry);
            store.CopyHeadTo(entry, ((PnPProjectFile)file).AbsoluteFileName);
            Mark(store, file);
            return true;
        }


        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();

        /// <summary>Raised for each file moved to or from the server.</summary>
        public event System.EventHandler<FileTransferEventArgs> FileTransferHandler;

        /// <summary>The server's id of the project, as its DocProject gives it (for Vault its store folder); empty for a server of no project.</summary>
        public string ProjectId { get; set; } = string.Empty;

        /// <summary>The name of the client session of the next operations.</summary>
        public string SessionId { get; set; } = string.Empty;

        /// <summary>A value the server keeps for the project by name (e.g. "PlantProjectAdmin"); null when none is set.</summary>
        public object GetParameter(string name) => _parameters.TryGetValue(name, out object value) ? value : null;

        public void SetParameter(string name, object value) => _parameters[name] = value;

        /// <summary>Writes what names this server (its kind, then its store folder) to a file, for PnPDocumentServerFactory.Load.</summary>
        public void Serialize(string fileName) => File.WriteAllLines(fileName, new[] { _name, _storeFolder ?? string.Empty });

        /// <summary>What differs between the server and the local part: nothing, the server holds nothing.</summary>
        public ProjectDifferences GetToLocalDiffs(Project project) => new ProjectDifferences();

        public DocFile[] GetCheckedOutFiles(PnPProjectFolder folder)
        {
            DocumentStore store = Store();
            string relative = RelativePath(folder);
            return store == null || relative == null ? new DocFile[0]
                : store.Entries.Where(e => !e.Deleted && e.CheckedOut && e.Path.StartsWith(relative + "/", StringComparison.OrdinalIgnoreCase)).Select(e => FileOf(store, e)).ToArray();
        }

        public DocFolder[] FindFolders(DocFolder parent, string name, bool exactMatch) =>
            GetDocFolders(parent).Where(f => exactMatch ? string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase) : f.Name.IndexOf(name ?? string.Empty, StringComparison.OrdinalIgnoreCase) >= 0).ToArray();

        public ProjectFileAssociation[] GetAssociations(PnPProjectFile file, int version) => new ProjectFileAssociation[0];

        public DocFolder GetDocRecycleBin() => null;

        /// <summary>The server's preview image of a drawing; the server holds none.</summary>
        public System.IO.Stream GetThumbnail(PnPProjectDrawing drawing) => null;

        public void InvalidateCache(bool deep)
        {
        }

        /// <summary>Whether the local project file is the server's head revision.</summary>
        public bool IsLocalProjectTheSame(PlantProject project)
        {
            DocumentStore store = Store();
            DocumentStoreEntry entry = store?.Head("Project.xml");
            return entry != null && store.IsSame(entry, project.FileName);
        }

        public void ReleaseClient(string region, string sessionId) => SessionId = string.Empty;

        public bool RemoveProjectItems(PnPProjectItem[] items, bool isRecycle) => items.Aggregate(true, (all, item) => RemoveProjectItem(item) && all);

        /// <summary>Renames a file on the server and in its part; false when it is not on the server or another user has it checked out.</summary>
        public bool RenameProjectItem(PnPProjectItem item, string newName)
        {
            DocumentStore store = Store();
            DocumentStoreEntry entry = store?.Head(RelativePath(item));
            if (!(item is PnPProjectFile file) || entry == null || (entry.CheckedOut && !IsMe(entry.CheckedOutBy)))
            {
                return false;
            }
            string folder = Path.GetDirectoryName(entry.Path.Replace('/', Path.DirectorySeparatorChar));
            store.Rename(entry, Path.Combine(folder, newName));
            item.OwnerProject.RenameFile(file, newName, true);
            Mark(store, item);
            return true;
        }

        /// <summary>
        /// Gives the project check-out back: the project file and the parts' data files that differ from
        /// their heads (the files that CheckInProject takes) become the head revisions again.
        /// </summary>
        public bool UndoCheckOutProject(PlantProject project, SyncHandler syncHandler, bool admin)
        {
            DocumentStore store = Store();
            if (store == null || store.ProjectCheckedOutBy.Length == 0 || !(admin || IsMe(store.ProjectCheckedOutBy)))
            {
                return false;
            }
            DocumentStoreEntry entry = store.Head("Project.xml");
            if (entry != null)
            {
                store.CopyHeadTo(entry, project.FileName);
            }
            foreach (string file in project.ProjectParts.Select(p => p.DataCacheFile).Where(File.Exists))
            {
                entry = store.Head(DocumentStore.Relative(project.ProjectFolderPath, file));
                if (entry != null && !store.IsSame(entry, file))
                {
                    store.CopyHeadTo(entry, file);
                }
            }
            store.ProjectCheckedOutBy = string.Empty;
            store.Save();
            return true;
        }

        /// <summary>Adds a file that belongs to no project part to a server folder; null when it is there already.</summary>
        public DocFile AddNonProjectFile(DocFolder folder, string filePath, string comment)
        {
            DocumentStore store = Store();
            if (store == null || !File.Exists(filePath))
            {
                return null;
            }
            return FileOf(store, store.Add(((folder?.Path ?? string.Empty) + "/" + Path.GetFileName(filePath)).Trim('/'), filePath, User, comment, false));
        }

        public bool IsLocalFileTheSame(PnPProjectFile file) => HaveHeadRevisionData(file);

        /// <summary>The project of a store folder; null when the folder holds none.</summary>
        public DocProject GetDocProject(string projectPath) =>
            Directory.Exists(projectPath) && DocumentStore.IsProjectFolder(projectPath) ? DocumentStore.DocProjectOf(projectPath, ProjectIdOf(projectPath), Path.GetFileName(projectPath)) : null;

        public void SubscribePubnub()
        {
        }

        /// <summary>Copies the head revisions of the folder's files over their local files (creating missing ones with <paramref name="createFiles"/>).</summary>
        public bool DownloadHeadRevision(PnPProjectFolder folder, bool createFiles, SyncHandler syncHandler, out PnPSyncConflicts conflicts)
        {
            conflicts = new PnPSyncConflicts();
            DocumentStore store = Store();
            string relative = RelativePath(folder);
            if (store == null || relative == null)
            {
                return false;
            }
            foreach (DocumentStoreEntry entry in store.Entries.Where(e => !e.Deleted && e.Path.StartsWith(relative + "/", StringComparison.OrdinalIgnoreCase)).ToList())
            {
                string local = Path.Combine(folder.OwnerProject.ProjectFolderPath, entry.Path);
                if (createFiles || File.Exists(local))
                {
                    store.CopyHeadTo(entry, local);
                }
            }
            return true;
        }

        public bool DownloadHeadRevision(Project project, string itemGuid, bool createFiles, SyncHandler syncHandler, out PnPSyncConflicts conflicts) =>
            DownloadHeadRevision(project, new StringCollection { itemGuid }, createFiles, syncHandler, out conflicts);

        public bool CheckIn(PnPProjectFile[] files, string comment, bool keepCheckedOut, SyncHandler syncHandler, Dictionary<PnPProjectFile, List<ProjectFileAssociation>> projectFileAssociations, out PnPSyncConflicts syncConflicts)
        {
            syncConflicts = new PnPSyncConflicts();
            bool all = true;
            foreach (PnPProjectFile file in files)
            {
                all &= CheckIn(file, comment, keepCheckedOut, syncHandler, null, out _);
            }
            return all;
        }

        /// <summary>Adds an item to the server, adding to the conflicts met so far.</summary>
        public DocItem AddProjectItem(PnPProjectItem item, string comment, bool keepCheckedOut, SyncHandler syncHandler, List<ProjectFileAssociation> projectFileAssociations, ref PnPSyncConflicts syncConflicts)
        {
            syncConflicts = syncConflicts ?? new PnPSyncConflicts();
            return AddProjectItem(item, comment, keepCheckedOut, true, syncHandler, projectFileAssociations, out _);
        }

        /// <summary>
        /// Copies the server copy of a project (its folders and its files' head revisions) into a local folder and
        /// links the copy to it (its DocumentServer.slnk); the local project file, or null when the
        /// project is not on the server.
        /// </summary>
        internal string CopyProjectTo(DocProject docProject, string localFolder)
        {
            string folder = docProject?.Id;
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder) || !DocumentStore.IsProjectFolder(folder))
            {
                return null;
            }
            var store = new DocumentStore(folder);
            foreach (DocumentStoreEntry entry in store.Entries.Where(e => !e.Deleted && File.Exists(store.PathOf(e.Path))))
            {
                store.CopyHeadTo(entry, Path.Combine(localFolder, entry.Path));
            }
            CopyFolders(store, string.Empty, localFolder);
            store.Save();
            string element = IsVault ? "VaultDocumentServer" : "CloudDocumentService";
            File.WriteAllText(Path.Combine(localFolder, "DocumentServer.slnk"),
                "<DocumentServerLink>\n  " + new System.Xml.Linq.XElement(element, new System.Xml.Linq.XAttribute("Name", _name), new System.Xml.Linq.XAttribute("Folder", store.Folder)) + "\n</DocumentServerLink>\n");
            return Path.Combine(localFolder, "Project.xml");
        }
}
}
