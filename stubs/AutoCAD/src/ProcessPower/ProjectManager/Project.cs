// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.ProcessPower.Common;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.ProjectManager.Acquisition;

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
        private ProjectPropertyStore _properties;
        private readonly List<PnPAcquisitionDefinition> _acquisitionDefinitions = new List<PnPAcquisitionDefinition>();
        private readonly Dictionary<string, AcquisitionStatus> _acquisitionStatuses = new Dictionary<string, AcquisitionStatus>(StringComparer.OrdinalIgnoreCase);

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

        public PlantProject OwnerPlantProject { get; set; }

        public string ProjectName => OwnerPlantProject.Name;

        public string ProjectFolderPath => OwnerPlantProject.ProjectFolderPath;

        /// <summary>Full path of the part's drawing folder.</summary>
        public string ProjectDwgDirectory { get; set; }

        /// <summary>Full path of the file that holds (or describes the connection to) the part's database.</summary>
        public string DataCacheFile { get; }

        private Autodesk.AutoCAD.DatabaseServices.Database _symbolAndStyleDwg;

        /// <summary>The part's symbol and style drawing, read on first use from its file (SymbolAndStyleCacheFile), when the part has one.</summary>
        public Autodesk.AutoCAD.DatabaseServices.Database SymbolAndStyleDwg
        {
            get
            {
                if (_symbolAndStyleDwg == null && File.Exists(SymbolAndStyleCacheFile))
                {
                    _symbolAndStyleDwg = new Autodesk.AutoCAD.DatabaseServices.Database(false, true);
                    _symbolAndStyleDwg.ReadDwgFile(SymbolAndStyleCacheFile, FileShare.Read, false, null);
                }

                return _symbolAndStyleDwg;
            }

            set => _symbolAndStyleDwg = value;
        }

        public DataLinksManager DataLinksManager
        {
            get
            {
                if (_dataLinksManager == null)
                {
                    bool exists = DataCacheFile != null && File.Exists(DataCacheFile);
                    PnPDatabase database = exists ? PnPDatabase.Open(DataCacheFile) : NewPartDatabase();
                    ProjectItemRows.AddDrawingsTable(database);
                    if (!exists && DataCacheFile != null)
                    {
                        database.SaveAs(DataCacheFile);
                    }

                    _dataLinksManager = new DataLinksManager(this, database);
                }

                return _dataLinksManager;
            }
        }

        /// <summary>
        /// A new part database, as the host makes one: the project table (PnPProject, with its one row) and the data
        /// links table (PnPDataLinks: RowId, DwgId, DwgHandleLow); the drawings table (PnPDrawings) is added with that of a database read from its file.
        /// </summary>
        private static PnPDatabase NewPartDatabase()
        {
            var database = new PnPDatabase();
            var project = new PnPTable("PnPProject", database.Tables[PnPDatabase.PnPBase], false);
            database.Tables.Add(project);
            project.Rows.Add(project.NewRow());
            var links = new PnPTable(PnP3dDatabase.PnPDataLinks, database.Tables[PnPDatabase.PnPBase], false);
            database.Tables.Add(links);
            links.Columns.Add(new PnPColumn("RowId", typeof(int)));
            links.Columns.Add(new PnPColumn("DwgId", typeof(int)));
            links.Columns.Add(new PnPColumn("DwgHandleLow", typeof(long)));
            return database;
        }

        /// <summary>The piping connection rules, for a piping part; null for the others.</summary>
        public virtual object ConnectionManager => null;

        /// <summary>The project file.</summary>
        public string ProjectXmlFile => OwnerPlantProject.FileName;

        /// <summary>The project file (Project.xml) as a document, read on each access.</summary>
        public System.Xml.XmlDocument ProjectXmlDocument
        {
            get
            {
                var document = new System.Xml.XmlDocument();
                document.Load(ProjectXmlFile);
                return document;
            }
        }

        public string ProjectDescription => OwnerPlantProject.Description;

        /// <summary>Where the item's file is on this machine.</summary>
        public string GetResolvedWorkspaceFilePath(PnPProjectItem item) => GetResolvedWorkspaceFilePath(item, false);

        public string GetResolvedWorkspaceFilePath(PnPProjectItem item, bool download) =>
            (item as PnPProjectFile)?.AbsoluteFileName ?? (item as PnPProjectFolder)?.AbsoluteFolderPath;

        /// <summary>The folder of the project.</summary>
        public string ProjectDirectory => OwnerPlantProject.ProjectFolderPath;

        /// <summary>Drawing standard of the project (e.g. "ISO", "PIP").</summary>
        public string ProjectStandardAsString => OwnerPlantProject.Standard;

        private PnPPicklistCollection _picklists;

        /// <summary>The pick lists of the part, kept in its database: read on first use, written with it.</summary>
        public PnPPicklistCollection Picklists
        {
            get
            {
                if (_picklists == null)
                {
                    PnPDatabase database = DataLinksManager.GetPnPDatabase();
                    PnPPicklistCollection picklists = PnPPicklistCollection.Read(database);
                    database.Saving += () => picklists.Write(database);
                    _picklists = picklists;
                }

                return _picklists;
            }
        }

        public AppStringTableReader.StringTableType GetStringTableTypeForPickListDescription() => AppStringTableReader.StringTableType.PicklistDescription;

        public AppStringTableReader.StringTableType GetStringTableTypeForPickLisValue() => AppStringTableReader.StringTableType.PicklistValue;

        /// <summary>The display name of a class of the part: its localized name, else its DISPLAYNAME attribute, else the class name.</summary>
        public string GetClassDisplayName(string className)
        {
            string displayName = null;
            if (OwnerPlantProject.GetStringTableReader().FindLocalizedString(AppStringTableReader.StringTableType.Class, className, null, ref displayName))
            {
                return displayName;
            }

            PnPTable table = DataLinksManager?.GetPnPDatabase()?.Tables[className];
            return table?.GetTableAttribute(PnPDatabase.DisplayNameAttribute) ?? className;
        }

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
            _picklists = null;
        }

        /// <summary>Writes the part's database to its file.</summary>
        public void Save() => _dataLinksManager?.GetPnPDatabase().Save();

        private ProjectPropertyStore Properties => _properties ?? (_properties = new ProjectPropertyStore(this));

        public List<ProjectCategory> GetProjectCategoryMetadata() =>
            Properties.Categories(CategoryType.Project).Select(c => new ProjectCategory((string)c.Attribute("Name"), (string)c.Attribute("DisplayName"))).ToList();

        public List<DrawingCategory> GetDrawingCategoryMetadata() =>
            Properties.Categories(CategoryType.Drawing).Select(c => new DrawingCategory((string)c.Attribute("Name"), (string)c.Attribute("DisplayName"))).ToList();

        public List<ProjectProperty> GetProjectPropertyMetadata(string category) =>
            PropertyElements(CategoryType.Project, category).Select(p => ProjectPropertyOf(category, p)).ToList();

        /// <summary>The definition of the project property, or null.</summary>
        public ProjectProperty GetProjectPropertyMetadata(string category, string name)
        {
            var element = Properties.Property(CategoryType.Project, category, name);
            return element == null ? null : ProjectPropertyOf(category, element);
        }

        public List<DrawingProperty> GetDrawingPropertyMetadata(string category) =>
            PropertyElements(CategoryType.Drawing, category).Select(p => DrawingPropertyOf(category, p)).ToList();

        /// <summary>The definition of the drawing property, or null.</summary>
        public DrawingProperty GetDrawingPropertyMetadata(string category, string name)
        {
            var element = Properties.Property(CategoryType.Drawing, category, name);
            return element == null ? null : DrawingPropertyOf(category, element);
        }

        /// <summary>The properties of a category: name and display name.</summary>
        public Dictionary<string, string> GetCategoryDetails(CategoryType type, string category) =>
            PropertyElements(type, category).ToDictionary(p => (string)p.Attribute("Name"), p => (string)p.Attribute("DisplayName"), StringComparer.OrdinalIgnoreCase);

        public bool AddProjectCategory(ProjectCategory category) => Properties.AddCategory(CategoryType.Project, category.Name, category.DisplayName);

        public bool RemoveProjectCategory(ProjectCategory category) => Properties.RemoveCategory(CategoryType.Project, category.Name);

        public bool AddDrawingCategory(DrawingCategory category) => Properties.AddCategory(CategoryType.Drawing, category.Name, category.DisplayName);

        public bool RemoveDrawingCategory(DrawingCategory category) => Properties.RemoveCategory(CategoryType.Drawing, category.Name);

        public bool AddProjectProperty(ProjectProperty property) => Properties.AddProperty(CategoryType.Project, property) && AddPropertyColumn("PnPProject", property);

        public bool RemoveProjectProperty(ProjectProperty property) => Properties.RemoveProperty(CategoryType.Project, property);

        public bool AddDrawingProperty(DrawingProperty property) => Properties.AddProperty(CategoryType.Drawing, property) && AddPropertyColumn("PnPDrawings", property);

        /// <summary>
        /// The column that holds a new property's values, in the part's project or drawings table: a text
        /// column named after the property (General) or <c>Category_Property</c> (the other categories).
        /// </summary>
        private bool AddPropertyColumn(string tableName, PropertyMetadata property)
        {
            string column = string.Equals(property.Category, "General", StringComparison.OrdinalIgnoreCase) ? property.Name : property.Category + "_" + property.Name;
            DataLinksManager.GetPnPDatabase().Tables[tableName]?.Columns.Add(new PnPColumn(column, typeof(string)));
            return true;
        }

        public bool RemoveDrawingProperty(DrawingProperty property) => Properties.RemoveProperty(CategoryType.Drawing, property);

        /// <summary>The value of the project property (empty when it has none, null when it is not defined).</summary>
        public string GetProjectPropertyValue(ProjectProperty property)
        {
            var element = property == null ? null : Properties.Property(CategoryType.Project, property.Category, property.Name);
            return element == null ? null : (string)element.Attribute("Value") ?? string.Empty;
        }

        /// <summary>The value of a drawing property for the drawing with this global id; false when the property is not defined.</summary>
        public bool GetDrawingPropertyValue(string drawingGuid, string category, string property, out string value)
        {
            var element = Properties.Property(CategoryType.Drawing, category, property);
            value = (string)element?.Elements("Drawing").FirstOrDefault(d => string.Equals((string)d.Attribute("Guid"), drawingGuid, StringComparison.OrdinalIgnoreCase))?.Attribute("Value") ?? string.Empty;
            return element != null;
        }

        /// <summary>The values of the drawing's properties of one category, by property name (empty when unset).</summary>
        public List<KeyValuePair<string, string>> GetDrawingProperties(string drawingGuid, string category)
        {
            return PropertyElements(CategoryType.Drawing, category)
                .Select(p => new KeyValuePair<string, string>(
                    (string)p.Attribute("Name"),
                    (string)p.Elements("Drawing").FirstOrDefault(d => string.Equals((string)d.Attribute("Guid"), drawingGuid, StringComparison.OrdinalIgnoreCase))?.Attribute("Value") ?? string.Empty))
                .ToList();
        }

        private IEnumerable<System.Xml.Linq.XElement> PropertyElements(CategoryType type, string category) =>
            Properties.Category(type, category)?.Elements("Property") ?? Enumerable.Empty<System.Xml.Linq.XElement>();

        private static ProjectProperty ProjectPropertyOf(string category, System.Xml.Linq.XElement p) =>
            new ProjectProperty(category, (string)p.Attribute("Name"), (string)p.Attribute("DisplayName"), (string)p.Attribute("Description"));

        private static DrawingProperty DrawingPropertyOf(string category, System.Xml.Linq.XElement p) =>
            new DrawingProperty(category, (string)p.Attribute("Name"), (string)p.Attribute("DisplayName"), (string)p.Attribute("Description"));

        /// <summary>The acquisition rules of the part (held in memory for the session).</summary>
        public List<PnPAcquisitionDefinition> GetAcquisitionDefinitions() => _acquisitionDefinitions.ToList();

        /// <summary>Makes the target property take its value from the source property (replacing the target's rule).</summary>
        public void SetAcquisitionSource(PnPObjectProperty targetProperty, PnPProperty sourceProperty, bool initializeOnly, string relationshipConstraint)
        {
            RemoveAcquisitionDefinition(targetProperty);
            _acquisitionDefinitions.Add(new PnPAcquisitionDefinition(targetProperty, sourceProperty, initializeOnly, relationshipConstraint));
        }

        public void RemoveAcquisitionDefinition(PnPObjectProperty targetProperty) => _acquisitionDefinitions.RemoveAll(d => d.TargetProperty == targetProperty);

        public bool GetAcquisitionIsInitializeOnly(PnPObjectProperty targetProperty) =>
            _acquisitionDefinitions.Any(d => d.TargetProperty == targetProperty && d.InitializeOnly);

        /// <summary>True when a rule fills the property of the class.</summary>
        public bool IsAcquisitionProperty(string className, string propertyName) =>
            _acquisitionDefinitions.Any(d => d.TargetProperty == new PnPObjectProperty(className, propertyName));

        public void SetAcquisitionStatus(int rowId, string propertyName, AcquisitionStatus status) => _acquisitionStatuses[rowId + "|" + propertyName] = status;

        /// <summary>The acquisition state of the object's property, or null when none was set.</summary>
        public AcquisitionStatus? GetAcquisitionStatus(int rowId, string propertyName) =>
            _acquisitionStatuses.TryGetValue(rowId + "|" + propertyName, out AcquisitionStatus status) ? status : (AcquisitionStatus?)null;

        /// <summary>
        /// Takes the object's property from its source again: the rule that fills the property of the
        /// object's class names the source property, read from the object itself, or, when the rule
        /// has a relationship constraint, from the first object related to it that way. Without a
        /// rule or a source object nothing changes.
        /// </summary>
        public void RefreshAcquisitionValue(int rowId, string propertyName)
        {
            PnPDatabase database = DataLinksManager.GetPnPDatabase();
            PnPRow row = database.GetRow(rowId);
            PnPAcquisitionDefinition definition = row == null ? null : _acquisitionDefinitions.FirstOrDefault(d =>
                string.Equals(d.TargetProperty.PropertyName, propertyName, StringComparison.OrdinalIgnoreCase) && row.Table.IsKindOf(d.TargetProperty.ClassName));
            if (definition?.SourceProperty == null)
            {
                return;
            }

            int sourceRowId = rowId;
            PnPRelationshipConstraint constraint = definition.RelationshipConstraint;
            if (!string.IsNullOrEmpty(constraint?.RelationshipTypeName))
            {
                PnPRowIdArray related = DataLinksManager.GetRelatedRowIds(constraint.RelationshipTypeName, constraint.TargetRoleName, rowId, constraint.SourceRoleName);
                if (related.Count == 0)
                {
                    return;
                }

                sourceRowId = related.First.Value;
            }

            PnPRow sourceRow = database.GetRow(sourceRowId);
            if (sourceRow != null && sourceRow.Table.DataTable.Columns.Contains(definition.SourceProperty.PropertyName))
            {
                row[propertyName] = sourceRow[definition.SourceProperty.PropertyName];
            }
        }

        /// <summary>Template of new drawings of the part, relative to the project folder.</summary>
        public string DwtTemplateFile { get; set; }

        /// <summary>The folders and files at the top of the part (read from its drawing folder on first use).</summary>
        public List<PnPProjectItem> ProjectItems => Items.Roots;

        /// <summary>Every file of the part, drawings included.</summary>
        public List<PnPProjectFile> ProjectFiles => Items.All.OfType<PnPProjectFile>().ToList();

        internal ProjectItemTree Items
        {
            get
            {
                if (_items == null)
                {
                    _items = new ProjectItemTree(this);
                    // A part of a project on a document server lists the server's files too, those not downloaded yet with their folders.
                    foreach (string file in OwnerPlantProject?.DocumentService?.ServerFiles(this) ?? Enumerable.Empty<string>())
                    {
                        AddFile(file, FolderGuid(Path.GetDirectoryName(file)), null);
                    }
                }

                return _items;
            }
        }

        /// <summary>
        /// The global id of the folder item of a folder under the part's drawing folder (or the project folder), made (with its
        /// directory) where missing; null for the drawing folder and the project folder.
        /// </summary>
        private string FolderGuid(string folder) =>
            SamePath(ProjectDwgDirectory, folder) || SamePath(ProjectFolderPath, folder) ? null
                : FindProjectFolderByPath(folder)?.Guid ?? CreateFolder(FolderGuid(Path.GetDirectoryName(folder)), new PnPProjectFolder { Name = Path.GetFileName(folder), AbsoluteFolderPath = folder });

        /// <summary>Forgets the items and properties read so far; they are read again from the drawing folder (and the document server) and the project file.</summary>
        public void ClearCache()
        {
            _items = null;
            _properties = null;
        }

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
                case "SPEC": return Items.All.Where(i => i is PnPProjectSpecItem).ToList();
                default: return Items.All.Where(i => i is PnPProjectFile).ToList();
            }
        }

        /// <summary>
        /// Adds the folder under the parent folder (or at the top) and creates its directory, for a project on a document server its
        /// server folder too; returns its global id.
        /// </summary>
        public string CreateFolder(string parentGuid, PnPProjectFolder folder)
        {
            PnPProjectFolder parent = string.IsNullOrEmpty(parentGuid) ? null : GetFolder(parentGuid);
            if (string.IsNullOrEmpty(folder.AbsoluteFolderPath))
            {
                folder.AbsoluteFolderPath = Path.Combine(parent?.AbsoluteFolderPath ?? ProjectDwgDirectory, folder.Name);
            }

            folder.RelativeFolderPath = folder.RelativeFolderPath ?? Items.Relative(folder.AbsoluteFolderPath);
            Directory.CreateDirectory(folder.AbsoluteFolderPath);
            OwnerPlantProject?.DocumentService?.CreateFolder(null, DocumentStore.Relative(ProjectFolderPath, folder.AbsoluteFolderPath));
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


        /// <summary>Renames a file of the part (and on disk when <paramref name="renameOnDisk"/>).</summary>
        public void RenameFile(PnPProjectFile file, string newName, bool renameOnDisk)
        {
            string newPath = Path.Combine(Path.GetDirectoryName(file.AbsoluteFileName), newName);
            if (renameOnDisk && File.Exists(file.AbsoluteFileName))
            {
                File.Move(file.AbsoluteFileName, newPath);
            }

            file.AbsoluteFileName = newPath;
            file.RelativeFileName = Items.Relative(newPath);
            file.UpdateProjectItem();
        }

        /// <summary>The files related to a file (external references and the like) with the kind of relation; the stand-in tracks none.</summary>
        public List<Tuple<PnPProjectFile, string>> SelectRelatedProjectFiles(PnPProjectFile file) => new List<Tuple<PnPProjectFile, string>>();

        public PnPProjectItem GetProjectItem(Guid guid) => GetProjectItem(guid.ToString());

        public PnPProjectItem FindProjectItem(string guid) => GetProjectItem(guid);

        // Project settings that PlantSync reads and writes, held in memory for the session.
        private readonly Dictionary<string, string> _reports = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly HashSet<string> _systemReports = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<ProjectDbClasses.ValidationState, bool> _validationStates = new Dictionary<ProjectDbClasses.ValidationState, bool>();
        private readonly Dictionary<string, bool> _reportErrorStates = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

        public List<DrawingHistoryStatus> DrawingHistoryStatuses { get; } = new List<DrawingHistoryStatus>();

        public void AddDrawingHistoryStatus(string name) => DrawingHistoryStatuses.Add(new DrawingHistoryStatus(name));

        public void ClearDrawingHistoryStatuses() => DrawingHistoryStatuses.Clear();

        /// <summary>A status is in use when a drawing of this part carries it as its history status.</summary>
        public bool IsDrawingHistoryStatusInUse(string name) => false;

        public bool GetValidationState(ProjectDbClasses.ValidationState state) => _validationStates.TryGetValue(state, out bool value) && value;

        public bool SetValidationState(ProjectDbClasses.ValidationState state, bool value)
        {
            _validationStates[state] = value;
            return true;
        }

        public bool GetReportErrorStateString(string errorName) => _reportErrorStates.TryGetValue(errorName, out bool value) && value;

        public bool SetReportErrorStateString(string errorName, bool value)
        {
            _reportErrorStates[errorName] = value;
            return true;
        }

        public List<ProjectDataView> Views { get; } = new List<ProjectDataView>();

        public PnPMapCollection ImportExportMaps { get; } = new PnPMapCollection();

        private string _reportQueriesDirectory, _importExportSettingsDirectory, _symbolAndStyleCacheFile;

        public string ReportQueriesDirectory
        {
            get => _reportQueriesDirectory ?? Path.Combine(ProjectFolderPath, "Report Queries");
            set => _reportQueriesDirectory = value;
        }

        public string ImportExportSettingsDirectory
        {
            get => _importExportSettingsDirectory ?? Path.Combine(ProjectFolderPath, "ImportExportSettings");
            set => _importExportSettingsDirectory = value;
        }

        public string SymbolAndStyleCacheFile
        {
            get => _symbolAndStyleCacheFile ?? Path.Combine(ProjectFolderPath, Name + "ProjSymbolStyle.dwg");
            set => _symbolAndStyleCacheFile = value;
        }

        public System.Xml.XmlElement DocumentElement => ProjectXmlDocument?.DocumentElement;

        public System.Xml.XmlNode SelectSingleNode(string xpath) => ProjectXmlDocument?.SelectSingleNode(xpath);

        public bool Isloaded() => OwnerPlantProject != null;

        public void Close()
        {
            _dataLinksManager = null;
            _picklists = null;
        }

        public System.Collections.Specialized.StringCollection GetReportNames()
        {
            var names = new System.Collections.Specialized.StringCollection();
            foreach (string name in _reports.Keys)
                names.Add(name);
            return names;
        }

        public string GetReportFileName(string name) => _reports.TryGetValue(name, out string path) ? Path.GetFileName(path) : null;

        public string GetReportResolvedPathName(string name) =>
            _reports.TryGetValue(name, out string path) ? (Path.IsPathRooted(path) ? path : Path.Combine(ReportQueriesDirectory, path)) : null;

        public bool IsReportSystem(string name) => _systemReports.Contains(name);

        public bool AddReport(string name, string path, bool isSystem)
        {
            if (string.IsNullOrEmpty(name) || _reports.ContainsKey(name))
                return false;
            _reports[name] = path;
            if (isSystem)
                _systemReports.Add(name);
            return true;
        }

        public bool EraseReport(string name)
        {
            _systemReports.Remove(name);
            return _reports.Remove(name);
        }

        public System.Collections.Specialized.StringCollection GetTagFormats(string className, bool includeInherited) => new System.Collections.Specialized.StringCollection();

        public string GetTagRegistryName(string tableName, string columnName) => tableName + "." + columnName;

        /// <summary>
        /// Moves a project file within the project tree, into the folder of the id or global id (neither: the top of the part), and
        /// its file into that folder's directory, keeping its id and global id; false when another file has its name there.
        /// </summary>
        public bool MoveProjectFile(int id, int targetFolderId, string targetFolderGuid, bool keepLocal, bool updateTree)
        {
            PnPProjectFolder folder = targetFolderId > 0 ? GetFolder(targetFolderId) : string.IsNullOrEmpty(targetFolderGuid) ? null : GetFolder(targetFolderGuid);
            if (!(GetProjectItem(id) is PnPProjectFile file) || (folder == null && (targetFolderId > 0 || !string.IsNullOrEmpty(targetFolderGuid))))
            {
                return false;
            }

            return Items.Move(file, folder);
        }

        /// <summary>Variables of the project part (name, value) that the host keeps, e.g. USEWELDGAPS.</summary>
        public Dictionary<string, string> ProjectVariables { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The value of a project variable; false (value unchanged) when it is not set.</summary>
        public bool GetProjectVariable(string name, ref string value)
        {
            if (!ProjectVariables.TryGetValue(name, out string found)) return false;
            value = found;
            return true;
        }

        // Autogen properties of the part (key: property) and of each drawing (key: drawing guid), kept in memory.
        private readonly Dictionary<string, AutogenProperty> _projectAutogen = new Dictionary<string, AutogenProperty>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, List<AutogenProperty>> _drawingAutogen = new Dictionary<string, List<AutogenProperty>>(StringComparer.OrdinalIgnoreCase);

        public AutogenProperty[] GetProjectAutogenProperties() => _projectAutogen.Values.ToArray();

        public void SetProjectAutogenProperty(AutogenProperty property) => _projectAutogen[property.Key] = property;

        public bool GetProjectAutogenPropertyValue(string key, out int lastUsed, out int increment)
        {
            bool found = _projectAutogen.TryGetValue(key, out AutogenProperty property);
            lastUsed = found ? property.LastUsed : 0;
            increment = found ? property.Increment : 1;
            return found;
        }

        /// <summary>The next number of the property (last used + step), which becomes the last used.</summary>
        public bool GetProjectAutogenNextValue(string key, out int nextValue)
        {
            if (!_projectAutogen.TryGetValue(key, out AutogenProperty property))
            {
                property = new AutogenProperty { Key = key };
                _projectAutogen[key] = property;
            }
            property.LastUsed += property.Increment;
            nextValue = property.LastUsed;
            return true;
        }

        public AutogenProperty[] GetDrawingAutogenProperties(string drawingGuid) =>
            _drawingAutogen.TryGetValue(drawingGuid ?? string.Empty, out List<AutogenProperty> list) ? list.ToArray() : new AutogenProperty[0];

        public void SetDrawingAutogenProperties(string drawingGuid, List<AutogenProperty> properties) => _drawingAutogen[drawingGuid ?? string.Empty] = properties;

        public bool GetDrawingAutogenPropertyValue(string drawingGuid, string key, out int lastUsed, out int increment)
        {
            AutogenProperty property = GetDrawingAutogenProperties(drawingGuid).FirstOrDefault(p => p.Key == key);
            lastUsed = property?.LastUsed ?? 0;
            increment = property?.Increment ?? 1;
            return property != null;
        }

        public bool GetDrawingAutogenNextValue(string drawingGuid, string key, out int nextValue)
        {
            if (!_drawingAutogen.TryGetValue(drawingGuid ?? string.Empty, out List<AutogenProperty> list))
            {
                list = new List<AutogenProperty>();
                _drawingAutogen[drawingGuid ?? string.Empty] = list;
            }
            AutogenProperty property = list.FirstOrDefault(p => p.Key == key);
            if (property == null)
            {
                property = new AutogenProperty { Key = key };
                list.Add(property);
            }
            property.LastUsed += property.Increment;
            nextValue = property.LastUsed;
            return true;
        }

        /// <summary>The acquisition rules of the part (the host reads them from the part's settings; none here unless added).</summary>
        public List<PnPAcquisitionRule> Rules { get; } = new List<PnPAcquisitionRule>();

        /// <summary>The triggers of the part's acquisition rules.</summary>
        public List<PnPTrigger> Triggers { get; } = new List<PnPTrigger>();
}
}
