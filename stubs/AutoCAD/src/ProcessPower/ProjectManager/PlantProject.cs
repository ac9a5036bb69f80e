// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.IO;
using System.Xml.Linq;
using Autodesk.ProcessPower.Common;

namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>
    /// A Plant project read from its project file (Project.xml in the project folder). The
    /// stand-in's file: a PlantProject root element with Name, Description, Version, AcadVersion,
    /// Standard and Unit attributes, and one ProjectPart element per part with Name, Folder (its
    /// drawing folder) and Database (its database file), both relative to the project folder.
    /// </summary>
    public class PlantProject
    {
        private PlantProject(string fileName)
        {
            FileName = Path.GetFullPath(fileName);
            ProjectFolderPath = Path.GetDirectoryName(FileName);
            XElement root = XDocument.Load(FileName).Root;
            // "Project" is the root the settings hub (019) reads the same file with.
            if (root == null || (root.Name.LocalName != "PlantProject" && root.Name.LocalName != "Project"))
            {
                throw new InvalidDataException("Not a Plant project file: " + fileName);
            }

            ReadSettings(root);
            DocumentService = ReadDocumentService(ProjectFolderPath);
            foreach (XElement part in root.Elements("ProjectPart"))
            {
                string database = (string)part.Attribute("Database");
                Project projectPart = Project.Create(
                    this,
                    (string)part.Attribute("Name"),
                    Path.Combine(ProjectFolderPath, (string)part.Attribute("Folder") ?? string.Empty),
                    string.IsNullOrEmpty(database) ? null : Path.Combine(ProjectFolderPath, database));
                ProjectParts.Add(projectPart);
                // The part's reports (Name, File relative to its report queries folder, System) and data views
                // (Name, Scope, with their Level elements: Object, Property).
                foreach (XElement report in part.Elements("Report"))
                {
                    projectPart.AddReport((string)report.Attribute("Name"), (string)report.Attribute("File"), (bool?)report.Attribute("System") ?? false);
                }
                foreach (XElement view in part.Elements("View"))
                {
                    var dataView = new ProjectDataView((string)view.Attribute("Name"));
                    if (Enum.TryParse((string)view.Attribute("Scope"), out ProjectDataViewScope scope))
                    {
                        dataView.Scope = scope;
                    }
                    foreach (XElement level in view.Elements("Level"))
                    {
                        dataView.Levels.Add(new ProjectDataViewLevel((string)level.Attribute("Object"), (string)level.Attribute("Property")));
                    }
                    projectPart.Views.Add(dataView);
                }
                // Its acquisition rules (Name, Class, Column), each filled from a column of any related row (Table, TableColumn).
                foreach (XElement rule in part.Elements("Rule"))
                {
                    projectPart.Rules.Add(new PnPPropertyAcquisitionRule
                    {
                        Name = (string)rule.Attribute("Name"),
                        Classname = (string)rule.Attribute("Class"),
                        ColumnName = (string)rule.Attribute("Column"),
                        Operator = new PnPAnyRelatedTableColumn { TableName = (string)rule.Attribute("Table"), ColumnName = (string)rule.Attribute("TableColumn") },
                    });
                }
            }
            // The folders of the project's file groups (e.g. SpecSheets), as the settings hub (019) reads them: name, relativeDirectoryName.
            foreach (XElement directory in root.Elements("ProjectPartDirectories").Elements())
            {
                ProjectPartDirectories[(string)directory.Attribute("name")] = new FileHelper(ProjectFolderPath, (string)directory.Attribute("relativeDirectoryName"));
            }
        }

        // The project's settings: the attributes of the project file's root element.
        private void ReadSettings(XElement root)
        {
            Name = (string)root.Attribute("Name") ?? Path.GetFileName(ProjectFolderPath);
            Description = (string)root.Attribute("Description") ?? string.Empty;
            Version = (string)root.Attribute("Version") ?? string.Empty;
            VersionMinor = (string)root.Attribute("VersionMinor") ?? "0";
            AcadVersion = (string)root.Attribute("AcadVersion") ?? string.Empty;
            Standard = (string)root.Attribute("Standard") ?? string.Empty;
            Unit = (string)root.Attribute("Unit") ?? string.Empty;
        }

        /// <summary>Full path of the project file.</summary>
        public string FileName { get; }

        public string ProjectFolderPath { get; }

        public string Name { get; private set; }

        public string ProjectName => Name;

        public string Description { get; private set; }

        /// <summary>The SQL Server database of a part: the project's catalog name with the part name appended.</summary>
        public static string MakeSQLServerDatabaseName(string catalog, string partName) => catalog + "_" + partName;

        /// <summary>Version of the project file format.</summary>
        public string Version { get; private set; }

        /// <summary>Version of the CAD host that last saved the project.</summary>
        public string AcadVersion { get; private set; }

        /// <summary>Drawing standard of the project (e.g. "ISO", "PIP", "ISA", "JIS").</summary>
        public string Standard { get; private set; }

        /// <summary>Length unit of the project ("mm" or "in").</summary>
        public string Unit { get; private set; }

        public ProjectPartCollection ProjectParts { get; } = new ProjectPartCollection();

        /// <summary>Minor version of the project file format.</summary>
        public string VersionMinor { get; private set; }

        public string Username => User;

        /// <summary>Folders of the project's parts and file groups, by name.</summary>
        public System.Collections.Generic.Dictionary<string, FileHelper> ProjectPartDirectories { get; } = new System.Collections.Generic.Dictionary<string, FileHelper>(StringComparer.OrdinalIgnoreCase);

        public string User { get; private set; }

        public string Password { get; private set; }

        public bool IsClosed { get; private set; }

        private AppStringTableReader _stringTableReader;

        /// <summary>
        /// The document server of a project kept under document management, named by the first
        /// line of its DocumentServer.slnk that holds a CloudDocumentService or VaultDocumentServer
        /// element, whose Folder attribute names the project's server copy (relative to the project
        /// folder, or absolute; see <see cref="DocumentStore"/>); a local project has none (null).
        /// </summary>
        public DocumentServer DocumentService { get; private set; }

        /// <summary>Raised when the host starts and ends adding a drawing to the project (the stand-in adds none).</summary>
        public event EventHandler<DrawingBeginAddEventArgs> DrawingBeginAdd;

        public event EventHandler<DrawingEndAddEventArgs> DrawingEndAdd;

        /// <summary>Whether the project is kept on the cloud document service.</summary>
        public bool IsCloudProject() => string.Equals(DocumentService?.Name, "Cloud", StringComparison.OrdinalIgnoreCase);

        private static DocumentServer ReadDocumentService(string projectFolder)
        {
            string link = Path.Combine(projectFolder, "DocumentServer.slnk");
            if (!File.Exists(link))
            {
                return null;
            }
            foreach (string line in File.ReadLines(link))
            {
                System.Text.RegularExpressions.Match folder = System.Text.RegularExpressions.Regex.Match(line, "\\sFolder=\"([^\"]*)\"");
                string storeFolder = folder.Success ? Path.Combine(projectFolder, System.Net.WebUtility.HtmlDecode(folder.Groups[1].Value)) : string.Empty;
                if (line.IndexOf("<CloudDocumentService ", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return new DocumentServer("Cloud", storeFolder);
                }
                if (line.IndexOf("<VaultDocumentServer ", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return new DocumentServer("Vault", storeFolder);
                }
            }
            return null;
        }

        /// <summary>The project's localized names (read from its folder on first use).</summary>
        public AppStringTableReader GetStringTableReader() => _stringTableReader ?? (_stringTableReader = new AppStringTableReader(ProjectFolderPath));

        public static PlantProject LoadProject(string fileName, bool connectToDatabase) => LoadProject(fileName, connectToDatabase, null, null);

        public static PlantProject LoadProject(string fileName, bool connectToDatabase, string user, string password)
        {
            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException("Project file not found", fileName);
            }

            return new PlantProject(fileName) { User = user, Password = password };
        }

        /// <summary>Loads the project signed in to its document server (a local project has none: loaded as it is).</summary>
        public static PlantProject LoadProject(string fileName, bool connectToDatabase, string user, string password, DocLogIn logIn, string signInUrl)
        {
            PlantProject project = LoadProject(fileName, connectToDatabase, user, password);
            if (logIn != null && logIn.LoggedIn)
            {
                project.DocumentService?.SignIn(logIn, signInUrl);
            }
            return project;
        }

        /// <summary>Copies a server project into a local folder and loads it, signed in as the server is; null when the server does not hold it.</summary>
        public static PlantProject LoadProjectFromServer(DocumentServer documentServer, DocProject docProject, string localFolder)
        {
            string projectFile = documentServer?.CopyProjectTo(docProject, localFolder);
            if (projectFile == null)
            {
                return null;
            }
            PlantProject project = LoadProject(projectFile, true, null, null, documentServer.LogInUsed, documentServer.SignInUrl);
            project.DocumentService?.DownloadProjectMetadata(project, null);
            return project;
        }

        /// <summary>
        /// Takes the project's settings from its document server: when the server's head revision of
        /// the project file differs from the working copy's, and the project is not checked out here
        /// (whose changes are not checked in yet), it replaces the local project file, and the
        /// project's settings and its parts' properties are read from it again. A local project has
        /// none to read.
        /// </summary>
        public void GetSettingsFromDocumentServer(SyncHandler syncHandler = null)
        {
            DocFile head = DocumentService?.GetDocFile("Project.xml");
            if (head == null || head.HeadDeleted || DocumentService.ProjectCheckedOutByMe(this) || DocumentService.IsLocalProjectTheSame(this))
            {
                return;
            }
            File.Copy(head.StorePath, FileName, true);
            ReadSettings(XDocument.Load(FileName).Root);
            foreach (Project part in ProjectParts)
            {
                part.ClearCache();
            }
        }

        public void Close() => IsClosed = true;

        /// <summary>Writes the project's settings back to its project file (its parts stay as they are).</summary>
        public void Save()
        {
            XDocument document = XDocument.Load(FileName);
            XElement root = document.Root;
            root.SetAttributeValue("Name", Name);
            root.SetAttributeValue("Description", Description);
            root.SetAttributeValue("Version", Version);
            root.SetAttributeValue("VersionMinor", VersionMinor);
            root.SetAttributeValue("AcadVersion", AcadVersion);
            root.SetAttributeValue("Standard", Standard);
            root.SetAttributeValue("Unit", Unit);
            document.Save(FileName);
        }

        public override string ToString() => Name;


        /// <summary>The project's id here and on its document server (none until it is put under document management).</summary>
        public string LocalProjectId { get; set; }

        public string ServerProjectId { get; set; }

        /// <summary>Puts the project under the document management of the server.</summary>
        public void EnableDocumentManagement(DocumentServer documentServer, string masterDatabase, string documentFolder, object data,
            System.Collections.Generic.Dictionary<PnPProjectFile, System.Collections.Generic.List<ProjectFileAssociation>> associations,
            System.Threading.CancellationToken cancellationToken)
        {
            DocumentService = documentServer;
        }

        /// <summary>As LoadProjectFromServer; <paramref name="shallow"/> leaves the files on the server.</summary>
        public static PlantProject LoadProjectFromServer(DocumentServer documentServer, DocProject docProject, string localFolder, bool shallow) =>
            LoadProjectFromServer(documentServer, docProject, localFolder);
}
}
