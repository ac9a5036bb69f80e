// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.CloudService): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.ProcessPower.ProjectManager;

namespace Autodesk.ProcessPower.CloudService
{
    /// <summary>
    /// The cloud service behind a cloud project's document server, which the host keeps in the
    /// server's _cds field: here the folders and files of the project's server copy on the local
    /// document service (see <see cref="DocumentStore"/>), found there by path and name.
    /// </summary>
    public class CloudDocumentService
    {
        private readonly string _storeFolder;

        internal CloudDocumentService(string storeFolder, string projectId)
        {
            _storeFolder = storeFolder;
            A360ProjectId = projectId;
        }

        /// <summary>The id of the cloud project that holds the Plant project.</summary>
        public string A360ProjectId { get; }

        /// <summary>The server folder of a path relative to the project folder; null when the server has none.</summary>
        public Task<DmFolder> GetDocFolder(string folderPath, CancellationToken cancellationToken)
        {
            var store = new DocumentStore(_storeFolder);
            string path = store.PathOf(folderPath ?? string.Empty);
            return Task.FromResult(Directory.Exists(path) ? new DmFolder { A360Link = new A360Link { ItemInfo = DocumentStore.Relative(store.Folder, path) ?? string.Empty } } : null);
        }

        /// <summary>The head revision of the named file in the server folder (its id, as the folder's link gives it); null when there is none.</summary>
        private Task<DmFile> FindFile(string hostProjectId, string folderUrn, string fileName)
        {
            var store = new DocumentStore(_storeFolder);
            DocumentStoreEntry entry = hostProjectId == A360ProjectId ? store.Head((folderUrn + "/" + fileName).Trim('/')) : null;
            string path = entry == null ? null : store.PathOf(entry.Path);
            return Task.FromResult(entry == null || !File.Exists(path) ? null : new DmFile
            {
                FileName = Path.GetFileName(entry.Path),
                FileUrn = entry.Id.ToString(),
                VersionUrn = entry.Id + "?version=" + entry.Version,
                FileStorageObject = path,
                FileSize = new FileInfo(path).Length,
            });
        }
    }
}
