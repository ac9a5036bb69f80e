// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Autodesk.ProcessPower.DataObjects;

namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>
    /// The folders and files of a project part, read from its drawing folder on first use: each
    /// subfolder is a folder item, each .dwg a drawing, each .pspx a piping spec, each other file a file. An item's global
    /// id comes from its path relative to the project folder (folders joined by '/'), so it is the same in every session;
    /// its id is that of its row in the part's PnPDrawings table, as the host numbers a project's items (see <see cref="ProjectItemRows"/>).
    /// A row that names its file by its Path and is no item yet (a file that 001's MiscUtils.AddFile registered outside the
    /// drawing folder, or after it was read) is an item too, in the folder that its PnPParentGuid names.
    /// </summary>
    internal class ProjectItemTree
    {
        private readonly Project _part;
        private readonly List<PnPProjectItem> _all = new List<PnPProjectItem>();
        private readonly List<PnPProjectItem> _roots = new List<PnPProjectItem>();

        // The part database whose PnPDrawings rows TakeRows last went through, and its highest row id then.
        private PnPDatabase _takenDatabase;
        private int _takenLastRowId;

        public ProjectItemTree(Project part)
        {
            _part = part;
            if (!string.IsNullOrEmpty(part.ProjectDwgDirectory) && Directory.Exists(part.ProjectDwgDirectory))
            {
                Scan(part.ProjectDwgDirectory, null);
            }

            TakeRows();
        }

        public List<PnPProjectItem> Roots
        {
            get
            {
                TakeRows();
                return _roots;
            }
        }

        public IEnumerable<PnPProjectItem> All
        {
            get
            {
                TakeRows();
                return _all;
            }
        }

        public PnPProjectItem Find(Func<PnPProjectItem, bool> match) => All.FirstOrDefault(match);

        /// <summary>Adds the item under the folder (or at the top), giving it ids where it has none.</summary>
        public T Add<T>(T item, PnPProjectFolder parent) where T : PnPProjectItem
        {
            item.OwnerProject = _part;
            item.ParentFolder = parent;
            if (string.IsNullOrEmpty(item.Guid))
            {
                item.Guid = GuidOf((item as PnPProjectFolder)?.RelativeFolderPath ?? (item as PnPProjectFile)?.RelativeFileName);
            }
            // An item is a row of its part's database: its id is the row's.
            item.Id = ProjectItemRows.RowIdOf(_part, item);

            Siblings(parent).Add(item);
            _all.Add(item);
            return item;
        }

        /// <summary>
        /// Puts the item under another folder (or at the top). A file goes into that folder's directory (the drawing folder for
        /// the top), on the project's document server too, and keeps its global id and row, whose PnPRelativePath and
        /// PnPParentGuid name its new place, so the next session reads it there; the directory it leaves goes when nothing of
        /// the part is left in it. False when another file has its name there.
        /// </summary>
        public bool Move(PnPProjectItem item, PnPProjectFolder parent)
        {
            var file = item as PnPProjectFile;
            string from = file?.AbsoluteFileName;
            string to = from == null ? null : Path.Combine(parent?.AbsoluteFolderPath ?? _part.ProjectDwgDirectory, Path.GetFileName(from));
            bool moves = to != null && !string.Equals(Path.GetFullPath(from), Path.GetFullPath(to), StringComparison.OrdinalIgnoreCase);
            if (moves)
            {
                if (File.Exists(to))
                {
                    return false;
                }

                if (File.Exists(from))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(to));
                    File.Move(from, to);
                }

                _part.OwnerPlantProject?.DocumentService?.MoveFile(_part.ProjectFolderPath, from, to);
                file.AbsoluteFileName = file.UniversalFileName = Path.GetFullPath(to);
                file.RelativeFileName = Relative(to);
            }

            Siblings(item.ParentFolder).Remove(item);
            item.ParentFolder = parent;
            Siblings(parent).Add(item);
            ProjectItemRows.SetPlace(item, moves);
            if (moves)
            {
                DropEmptyDirectories(Path.GetDirectoryName(from));
            }

            return true;
        }

        /// <summary>
        /// Deletes the directory, and so its parents, under the part's drawing folder while it holds no file and no folder item of
        /// the part: a folder taken out of the part is not read from disk again in the next session once its files are moved out.
        /// A project on a document server loses the server's folder too.
        /// </summary>
        public void DropEmptyDirectories(string directory)
        {
            string top = Path.GetFullPath(_part.ProjectDwgDirectory).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            for (string d = Path.GetFullPath(directory); d.StartsWith(top, StringComparison.OrdinalIgnoreCase) && Directory.Exists(d) && !Holds(d); d = Path.GetDirectoryName(d))
            {
                Directory.Delete(d, true);
                _part.OwnerPlantProject?.DocumentService?.RemoveEmptyFolder(_part.ProjectFolderPath, d);
            }
        }

        // Whether a file, or the directory of a folder item of the part, is in the directory or below it.
        private bool Holds(string directory) =>
            Directory.EnumerateFiles(directory, "*", SearchOption.AllDirectories).Any()
            || _all.OfType<PnPProjectFolder>().Any(f => f.AbsoluteFolderPath != null
                && (Path.GetFullPath(f.AbsoluteFolderPath) + Path.DirectorySeparatorChar).StartsWith(directory + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase));

        // The items of the folder (or at the top).
        private List<PnPProjectItem> Siblings(PnPProjectFolder parent) => parent == null ? _roots : parent.Children;

        /// <summary>
        /// Takes the item out of the part with its row and everything below it; with <paramref name="keepFiles"/>, the files
        /// below a folder (in its subfolders too) stay in the part, naming their missing folder until they are moved.
        /// </summary>
        public bool Remove(PnPProjectItem item, bool keepFiles = false)
        {
            if (item == null)
            {
                return false;
            }

            if (item is PnPProjectFolder folder)
            {
                foreach (PnPProjectItem child in folder.Children.Where(c => !keepFiles || c is PnPProjectFolder).ToList())
                {
                    Remove(child, keepFiles);
                }
            }

            Siblings(item.ParentFolder).Remove(item);
            ProjectItemRows.DeleteRow(item);
            return _all.Remove(item);
        }

        public PnPProjectFile NewFile(string path)
        {
            string fullPath = Path.GetFullPath(path);
            string extension = Path.GetExtension(fullPath).ToLowerInvariant();
            PnPProjectFile file = extension == ".dwg" ? new PnPProjectDrawing()
                : extension == ".pspx" ? new PnPProjectSpecItem()
                : new PnPProjectFile();
            file.AbsoluteFileName = fullPath;
            file.RelativeFileName = Relative(fullPath);
            file.UniversalFileName = fullPath;
            file.UpdateProjectItem();
            return file;
        }

        /// <summary>The path relative to the project folder in the host's Windows form (folders joined by '\'); a path outside it stays whole.</summary>
        public string Relative(string fullPath)
        {
            string root = _part.ProjectFolderPath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(fullPath);
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase) ? full.Substring(root.Length).Replace(Path.DirectorySeparatorChar, '\\') : fullPath;
        }

        private void Scan(string directory, PnPProjectFolder parent)
        {
            foreach (string sub in Directory.GetDirectories(directory).OrderBy(d => d, StringComparer.OrdinalIgnoreCase))
            {
                var folder = Add(new PnPProjectFolder
                {
                    Name = Path.GetFileName(sub),
                    AbsoluteFolderPath = sub,
                    RelativeFolderPath = Relative(sub),
                    UniversalFileName = sub,
                }, parent);
                Scan(sub, folder);
            }

            foreach (string path in Directory.GetFiles(directory).OrderBy(f => f, StringComparer.OrdinalIgnoreCase))
            {
                PnPProjectFile file = NewFile(path);
                // A file that a row names by its path (one that MoveProjectFile moved) keeps that row's global id.
                file.Guid = ProjectItemRows.GuidOfRowNaming(_part, file.RelativeFileName);
                Add(file, parent);
            }
        }

        /// <summary>
        /// Makes an item of each file that a row of the part's PnPDrawings table names by its Path and that no item
        /// has, in the folder item of its PnPParentGuid (made from the file's folder where there is none).
        /// </summary>
        private void TakeRows()
        {
            PnPDatabase database = _part.DataLinksManager.GetPnPDatabase();
            PnPTable table = database.Tables["PnPDrawings"];
            // Rows get their Path when they are added (001 fills a new row before adding it): the rows are looked
            // through again only when the database is another one or has had rows added since they were last taken.
            if (table == null || (database == _takenDatabase && database.LastRowId == _takenLastRowId))
            {
                return;
            }

            foreach (PnPRow row in table.Select("Path IS NOT NULL"))
            {
                string path = Path.GetFullPath(Convert.ToString(row["Path"]));
                string guid = Convert.ToString(row["PnPDrawingGuid"]);
                if (_all.Any(i => string.Equals(i.Guid, guid, StringComparison.OrdinalIgnoreCase) || string.Equals((i as PnPProjectFile)?.AbsoluteFileName, path, StringComparison.OrdinalIgnoreCase)))
                {
                    continue;
                }

                string parentGuid = Convert.ToString(row["PnPParentGuid"]), folder = Path.GetDirectoryName(path);
                PnPProjectFolder parent = string.IsNullOrEmpty(parentGuid) ? null
                    : _all.OfType<PnPProjectFolder>().FirstOrDefault(f => string.Equals(f.Guid, parentGuid, StringComparison.OrdinalIgnoreCase))
                      ?? Add(new PnPProjectFolder { Guid = parentGuid, Name = Path.GetFileName(folder), AbsoluteFolderPath = folder, RelativeFolderPath = Relative(folder), UniversalFileName = folder }, null);
                PnPProjectFile file = NewFile(path);
                file.Guid = guid;
                Add(file, parent);
            }

            _takenDatabase = database;
            _takenLastRowId = database.LastRowId;
        }

        private static string GuidOf(string relativePath)
        {
            using (MD5 md5 = MD5.Create())
            {
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes((relativePath ?? string.Empty).Replace('\\', '/').ToUpperInvariant()))).ToString();
            }
        }
    }
}
