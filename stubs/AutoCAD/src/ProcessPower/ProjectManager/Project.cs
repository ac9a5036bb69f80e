// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.ProcessPower.Common;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;

namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>
    /// One part of a Plant project (PnId, Piping, Ortho, Iso, Misc): its drawing folder and its
    /// database, reached through its data links manager. The database is opened on first use.
    /// </summary>
    public class Project
    {
        private DataLinksManager _dataLinksManager;
        private ProjectItemTree _items;

        internal Project(PlantProject owner, string name, string drawingFolder, string databaseFile)
        {
            OwnerPlantProject = owner;
            Name = name;
            ProjectDwgDirectory = drawingFolder;
            DataCacheFile = databaseFile;
        }

        /// <summary>Type of an ordinary pick list.</summary>
        public const string PicklistRegular = "Regular";

        /// <summary>Type (and name) of the pick list of end connections.</summary>
        public const string PicklistEndConnection = "EndConnection";

        /// <summary>Type of a pick list of symbols.</summary>
        public const string PicklistSymbol = "Symbol";

        /// <summary>The part object for a part name: PnId, Piping, Ortho and Iso are drawing parts, Misc holds the other files.</summary>
        internal static Project Create(PlantProject owner, string name, string drawingFolder, string databaseFile)
        {
            switch (name?.ToUpperInvariant())
            {
                case "PNID": return new PnIdProject(owner, name, drawingFolder, databaseFile);
                case "PIPING": return new P3dProjectParts.PipingProject(owner, name, drawingFolder, databaseFile);
                case "ORTHO": return new P3dProjectParts.OrthoProject(owner, name, drawingFolder, databaseFile);
                case "ISO": return new DwgProject(owner, name, drawingFolder, databaseFile);
                case "MISC": return new MiscProject(owner, name, drawingFolder, databaseFile);
                default: return new Project(owner, name, drawingFolder, databaseFile);
            }
        }

        /// <summary>Part name, e.g. "PnId" or "Piping".</summary>
        public string Name { get; }

        public string PartName => Name;

        public PlantProject OwnerPlantProject { get; }

        public string ProjectName => OwnerPlantProject.Name;

        public string ProjectFolderPath => OwnerPlantProject.ProjectFolderPath;

        /// <summary>Full path of the part's drawing folder.</summary>
        public string ProjectDwgDirectory { get; }

        /// <summary>Full path of the file that holds (or describes the connection to) the part's database.</summary>
        public string DataCacheFile { get; }

        /// <summary>The part's symbol and style drawing, when the part has one.</summary>
        public Autodesk.AutoCAD.DatabaseServices.Database SymbolAndStyleDwg { get; set; }

        public DataLinksManager DataLinksManager
        {
            get
            {
                if (_dataLinksManager == null)
                {
                    PnPDatabase database = DataCacheFile != null && File.Exists(DataCacheFile) ? PnPDatabase.Open(DataCacheFile) : new PnPDatabase();
                    _dataLinksManager = new DataLinksManager(this, database);
                }

                return _dataLinksManager;
            }
        }

        /// <summary>The piping connection rules, for a piping part; null for the others.</summary>
        public virtual object ConnectionManager => null;

        /// <summary>The folder of the project.</summary>
        public string ProjectDirectory => OwnerPlantProject.ProjectFolderPath;

        /// <summary>Drawing standard of the project (e.g. "ISO", "PIP").</summary>
        public string ProjectStandardAsString => OwnerPlantProject.Standard;

        /// <summary>The pick lists of the part.</summary>
        public PnPPicklistCollection Picklists { get; } = new PnPPicklistCollection();

        public AppStringTableReader.StringTableType GetStringTableTypeForPickListDescription() => AppStringTableReader.StringTableType.PicklistDescription;

        public AppStringTableReader.StringTableType GetStringTableTypeForPickLisValue() => AppStringTableReader.StringTableType.PicklistValue;

        /// <summary>The display name of a column of a table of the part: its localized name, else its DISPLAYNAME attribute.</summary>
        public string GetColumnDisplayName(PnPTable table, string columnName)
        {
            string displayName = null;
            if (OwnerPlantProject.GetStringTableReader().FindLocalizedString(AppStringTableReader.StringTableType.Class, table.Name, columnName, ref displayName))
            {
                return displayName;
            }

            return table.GetColumnAttribute(columnName, PnPDatabase.DisplayNameAttribute);
        }

        /// <summary>Reads the part's items and database again.</summary>
        public void Reload()
        {
            _items = null;
            _dataLinksManager = null;
        }

        /// <summary>Writes the part's database to its file.</summary>
        public void Save() => _dataLinksManager?.GetPnPDatabase().Save();

        /// <summary>Template of new drawings of the part, relative to the project folder.</summary>
        public string DwtTemplateFile { get; set; }

        /// <summary>The folders and files at the top of the part (read from its drawing folder on first use).</summary>
        public List<PnPProjectItem> ProjectItems => Items.Roots;

        /// <summary>Every file of the part, drawings included.</summary>
        public IEnumerable<PnPProjectFile> ProjectFiles => Items.All.OfType<PnPProjectFile>().ToList();

        private ProjectItemTree Items => _items ?? (_items = new ProjectItemTree(this));

        /// <summary>Forgets the items read so far; they are read again from the drawing folder.</summary>
        public void ClearCache() => _items = null;

        public PnPProjectItem GetProjectItem(int id) => Items.Find(i => i.Id == id);

        public PnPProjectItem GetProjectItem(string guid) => Items.Find(i => string.Equals(i.Guid, guid, StringComparison.OrdinalIgnoreCase));

        public PnPProjectItem FindProjectItem(int id) => GetProjectItem(id);

        public PnPProjectFolder GetFolder(int id) => GetProjectItem(id) as PnPProjectFolder;

        public PnPProjectFolder GetFolder(string guid) => GetProjectItem(guid) as PnPProjectFolder;

        public PnPProjectDrawing GetDwgFile(int id) => GetProjectItem(id) as PnPProjectDrawing;

        public PnPProjectDrawing GetDwgFile(string guid) => GetProjectItem(guid) as PnPProjectDrawing;

        public PnPProjectDrawing GetDwgFileByName(string fileName) => FindProjectFileByPath(fileName) as PnPProjectDrawing;

        public List<PnPProjectDrawing> GetPnPDrawingFiles() => Items.All.OfType<PnPProjectDrawing>().ToList();

        /// <summary>The file with this path (absolute, or relative to the project folder), or null.</summary>
        public PnPProjectFile FindProjectFileByPath(string path) =>
            (PnPProjectFile)Items.Find(i => i is PnPProjectFile f && SamePath(f.AbsoluteFileName, path));

        public PnPProjectFolder FindProjectFolderByPath(string path) =>
            (PnPProjectFolder)Items.Find(i => i is PnPProjectFolder f && SamePath(f.AbsoluteFolderPath, path));

        /// <summary>Items of a kind: "DWG" drawings, "FOLDER" folders, "SPEC" spec files, "MISC" (or any other) all files; null all items.</summary>
        public List<PnPProjectItem> GetProjectItemsByType(string type)
        {
            switch (type?.ToUpperInvariant())
            {
                case null: return Items.All.ToList();
                case "DWG": return Items.All.Where(i => i is PnPProjectDrawing).ToList();
                case "FOLDER": return Items.All.Where(i => i is PnPProjectFolder).ToList();
                case "SPEC": return Items.All.Where(i => i.ItemType == PnPProjectItemType.PSM_FILE).ToList();
                default: return Items.All.Where(i => i is PnPProjectFile).ToList();
            }
        }

        /// <summary>Adds the folder under the parent folder (or at the top) and creates its directory; returns its global id.</summary>
        public string CreateFolder(string parentGuid, PnPProjectFolder folder)
        {
            PnPProjectFolder parent = string.IsNullOrEmpty(parentGuid) ? null : GetFolder(parentGuid);
            if (string.IsNullOrEmpty(folder.AbsoluteFolderPath))
            {
                folder.AbsoluteFolderPath = Path.Combine(parent?.AbsoluteFolderPath ?? ProjectDwgDirectory, folder.Name);
            }

            folder.RelativeFolderPath = folder.RelativeFolderPath ?? Items.Relative(folder.AbsoluteFolderPath);
            Directory.CreateDirectory(folder.AbsoluteFolderPath);
            return Items.Add(folder, parent).Guid;
        }

        /// <summary>Takes the item out of the part (its file stays on disk).</summary>
        public bool RemoveProjectItem(string guid) => Items.Remove(GetProjectItem(guid));

        public string GetLocalResolvedFilePath(PnPProjectFile file) => file?.AbsoluteFileName;

        public string GetLocalResolvedFolderPath(PnPProjectFolder folder) => folder?.AbsoluteFolderPath;

        /// <summary>Adds a file of the project folder to the part, under the parent folder; returns the global id of its item.</summary>
        internal string AddFile(string filePath, string parentGuid, string name)
        {
            PnPProjectFile existing = FindProjectFileByPath(filePath);
            if (existing != null)
            {
                return existing.Guid;
            }

            PnPProjectFile file = Items.NewFile(filePath);
            file.Name = name ?? file.Name;
            return Items.Add(file, string.IsNullOrEmpty(parentGuid) ? null : GetFolder(parentGuid)).Guid;
        }

        private bool SamePath(string itemPath, string path)
        {
            if (itemPath == null || string.IsNullOrEmpty(path))
            {
                return false;
            }

            string full = Path.IsPathRooted(path) ? path : Path.Combine(ProjectFolderPath, path);
            return string.Equals(Path.GetFullPath(itemPath).TrimEnd(Path.DirectorySeparatorChar), Path.GetFullPath(full).TrimEnd(Path.DirectorySeparatorChar), StringComparison.OrdinalIgnoreCase);
        }

        public override string ToString() => Name;
    }
}
