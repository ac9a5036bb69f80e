// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>
    /// The server copy of one project on the local document service: a folder that holds the
    /// project's files by their path relative to the project folder, and its index
    /// (DocumentStore.xml: a DocumentStore element with the project's own check-out, and an Item
    /// element per file: id, path, head version, checked out by (machine, time), last checked in
    /// by (time, comment), deleted). A file put into the folder by hand is taken in as its first
    /// version when the index is next read. The store root (the ACAD_STUB_DOCUMENT_STORE setting)
    /// holds the cloud projects as Cloud/hub/project/plant project and the Vault projects in the
    /// folders under Vault; a project folder is one that holds a Project.xml.
    /// </summary>
    internal class DocumentStore
    {
        public const string IndexFileName = "DocumentStore.xml";

        /// <summary>The environment variable that names the store root.</summary>
        public const string RootVariable = "ACAD_STUB_DOCUMENT_STORE";

        private readonly List<DocumentStoreEntry> _entries = new List<DocumentStoreEntry>();
        private int _lastId;

        public DocumentStore(string folder)
        {
            Folder = System.IO.Path.GetFullPath(folder);
            string index = System.IO.Path.Combine(Folder, IndexFileName);
            if (File.Exists(index))
            {
                XElement root = XDocument.Load(index).Root;
                ProjectCheckedOutBy = (string)root.Attribute("CheckedOutBy") ?? string.Empty;
                ProjectCheckedInBy = (string)root.Attribute("CheckedInBy") ?? string.Empty;
                ProjectCheckedInTime = (DateTime?)root.Attribute("CheckedInTime") ?? DateTime.MinValue;
                _entries.AddRange(root.Elements("Item").Select(DocumentStoreEntry.FromXml));
                _lastId = _entries.Select(e => e.Id).DefaultIfEmpty(0).Max();
            }
            foreach (string file in Directory.GetFiles(Folder, "*", SearchOption.AllDirectories))
            {
                string relative = Relative(Folder, file);
                if (relative != IndexFileName && Find(relative) == null)
                {
                    _entries.Add(new DocumentStoreEntry { Id = ++_lastId, Path = relative, Version = 1, CheckedInTime = File.GetLastWriteTime(file) });
                }
            }
        }

        public string Folder { get; }

        public string ProjectCheckedOutBy { get; set; } = string.Empty;

        public string ProjectCheckedInBy { get; set; } = string.Empty;

        public DateTime ProjectCheckedInTime { get; set; }

        public IEnumerable<DocumentStoreEntry> Entries => _entries;

        /// <summary>The entry of the path (a deleted one too), or null.</summary>
        public DocumentStoreEntry Find(string relativePath) =>
            relativePath == null ? null : _entries.FirstOrDefault(e => string.Equals(e.Path, Normalize(relativePath), StringComparison.OrdinalIgnoreCase));

        /// <summary>The entry of the path when its head revision is not deleted, or null.</summary>
        public DocumentStoreEntry Head(string relativePath) => Find(relativePath) is DocumentStoreEntry entry && !entry.Deleted ? entry : null;

        public string PathOf(string relativePath) => System.IO.Path.Combine(Folder, Normalize(relativePath).Replace('/', System.IO.Path.DirectorySeparatorChar));

        /// <summary>Adds a local file as the first version of its path (or the next one, after a delete); null when the path is there already.</summary>
        public DocumentStoreEntry Add(string relativePath, string localFile, string user, string comment, bool keepCheckedOut)
        {
            DocumentStoreEntry entry = Find(relativePath);
            if (entry != null && !entry.Deleted)
            {
                return null;
            }
            if (entry == null)
            {
                entry = new DocumentStoreEntry { Id = ++_lastId, Path = Normalize(relativePath) };
                _entries.Add(entry);
            }
            entry.Deleted = false;
            CheckIn(entry, localFile, user, comment, keepCheckedOut);
            return entry;
        }

        /// <summary>Takes the local file as the new head version.</summary>
        public void CheckIn(DocumentStoreEntry entry, string localFile, string user, string comment, bool keepCheckedOut)
        {
            string target = PathOf(entry.Path);
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(target));
            File.Copy(localFile, target, true);
            entry.Version++;
            entry.CheckedInBy = user;
            entry.CheckedInTime = DateTime.Now;
            entry.Comment = comment ?? string.Empty;
            if (keepCheckedOut)
            {
                CheckOut(entry, user);
            }
            else
            {
                ClearCheckOut(entry);
            }
        }

        public void CheckOut(DocumentStoreEntry entry, string user)
        {
            entry.CheckedOutBy = user;
            entry.CheckOutMachine = Environment.MachineName;
            entry.CheckedOutTime = DateTime.Now;
            Save();
        }

        public void ClearCheckOut(DocumentStoreEntry entry)
        {
            entry.CheckedOutBy = string.Empty;
            entry.CheckOutMachine = string.Empty;
            entry.CheckedOutTime = null;
            Save();
        }

        /// <summary>Deletes the head revision: the file leaves the folder, its entry stays marked deleted.</summary>
        public void Remove(DocumentStoreEntry entry)
        {
            entry.Deleted = true;
            File.Delete(PathOf(entry.Path));
            ClearCheckOut(entry);
        }

        public void Rename(DocumentStoreEntry entry, string newRelativePath)
        {
            string target = PathOf(newRelativePath);
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(target));
            File.Move(PathOf(entry.Path), target);
            entry.Path = Normalize(newRelativePath);
            Save();
        }

        /// <summary>Copies the head revision to the local file.</summary>
        public void CopyHeadTo(DocumentStoreEntry entry, string localFile)
        {
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(localFile));
            if (File.Exists(localFile))
            {
                File.SetAttributes(localFile, File.GetAttributes(localFile) & ~FileAttributes.ReadOnly);
            }
            File.Copy(PathOf(entry.Path), localFile, true);
        }

        /// <summary>Whether the local file holds the same bytes as the head revision.</summary>
        public bool IsSame(DocumentStoreEntry entry, string localFile)
        {
            string head = PathOf(entry.Path);
            return File.Exists(head) && File.Exists(localFile) && File.ReadAllBytes(head).SequenceEqual(File.ReadAllBytes(localFile));
        }

        public void Save()
        {
            new XDocument(new XElement("DocumentStore",
                new XAttribute("CheckedOutBy", ProjectCheckedOutBy ?? string.Empty),
                new XAttribute("CheckedInBy", ProjectCheckedInBy ?? string.Empty),
                new XAttribute("CheckedInTime", ProjectCheckedInTime),
                _entries.Select(e => e.ToXml()))).Save(System.IO.Path.Combine(Folder, IndexFileName));
        }

        /// <summary>The path of a file or folder relative to a folder, with '/' between its folders; null when it is outside it.</summary>
        public static string Relative(string folder, string path)
        {
            if (string.IsNullOrEmpty(folder) || string.IsNullOrEmpty(path))
            {
                return null;
            }
            string root = System.IO.Path.GetFullPath(folder).TrimEnd(System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
            string full = System.IO.Path.GetFullPath(path).TrimEnd(System.IO.Path.DirectorySeparatorChar);
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase) ? Normalize(full.Substring(root.Length)) : null;
        }

        private static string Normalize(string relativePath) => relativePath.Replace('\\', '/').Trim('/');

        /// <summary>The folder of a kind of projects ("Cloud", "Vault") in the store root; null when no root is set.</summary>
        public static string KindFolder(string kind) => string.IsNullOrEmpty(Root) ? null : System.IO.Path.Combine(Root, kind);

        /// <summary>The store root that the setting names; null when it names none.</summary>
        public static string Root => Environment.GetEnvironmentVariable(RootVariable);

        public static IEnumerable<string> SubFolders(string folder) =>
            folder != null && Directory.Exists(folder) ? Directory.GetDirectories(folder).OrderBy(f => f, StringComparer.OrdinalIgnoreCase) : Enumerable.Empty<string>();

        public static bool IsProjectFolder(string folder) => File.Exists(System.IO.Path.Combine(folder, "Project.xml"));

        /// <summary>The project of a store folder as the server lists it (its id is the folder).</summary>
        public static DocProject DocProjectOf(string folder, string projectId, string folderPath)
        {
            var store = new DocumentStore(folder);
            string description = string.Empty;
            try
            {
                description = (string)XDocument.Load(System.IO.Path.Combine(folder, "Project.xml")).Root.Attribute("Description") ?? string.Empty;
            }
            catch (XmlException)
            {
            }
            return new DocProject
            {
                Id = store.Folder,
                ProjectId = projectId ?? store.Folder,
                Name = System.IO.Path.GetFileName(store.Folder),
                Description = description,
                ProjectFolder = new DocFolder { Name = System.IO.Path.GetFileName(store.Folder), Path = folderPath },
                CheckedOut = store.ProjectCheckedOutBy.Length > 0,
                CheckedOutBy = store.ProjectCheckedOutBy,
                CheckedInBy = store.ProjectCheckedInBy,
                CheckedInTime = store.ProjectCheckedInTime,
            };
        }
    }
}
