/*
 * Downloads a cloud document project to a local folder and reports where its Project.xml lives.
 * Execute finds the document project and hub by name and asks GetLocalWorkspacePath for a target
 * directory. It then signs in a new cloud document server and downloads the project only when that
 * directory does not exist yet. After a download, StoreServerProjectMapping records the folder in
 * the server project mapping file, which GetServerProjectMapping reads on a later run for the same
 * project and user so that folder is reused. The path reached is passed to EndCommand in the
 * finally block, including on early return or a caught exception.
 */
using System;
using System.Data.Common;
using System.IO;
using System.Linq;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.P360.Data;
using Autodesk.ProcessPower.ProjectManager;
using Autodesk.ProcessPower.ProjectManagerUI;
using static Autodesk.ProcessPower.ProjectManagerUI.Commands;

namespace PlantCloudCLI
{
    internal sealed class DownloadProjectCommand
    {
        private readonly CloudCliCommandFile _file;
        private readonly string _a360HubName;
        private readonly string _a360ProjectName;
        private readonly string _docProjectName;
        private readonly string _p360WorkingFolder;
        /// <summary>
        /// When set, GetLocalWorkspacePath puts new downloads under _p360WorkingFolder instead of
        /// the default workspace location, unless the document server enforces its own folder.
        /// </summary>
        private readonly bool _enforceWorkingFolder;

        /// <summary>
        /// Resolved through LogHelper on every access rather than cached in a field.
        /// </summary>
        private static log4net.ILog Log
        {
            get { return LogHelper.Log(); }
        }

        internal DownloadProjectCommand(
            CloudCliCommandFile file,
            string a360HubName,
            string a360ProjectName,
            string docProjectName,
            string workingFolder,
            bool enforceWorkingFolder)
        {
            _file = file;
            _a360HubName = a360HubName;
            _a360ProjectName = a360ProjectName;
            _docProjectName = docProjectName;
            // A missing or non-existent folder falls back to the trimmed P360WorkingFolder
            // setting; if that is empty as well, Execute stops at its first check.
            _p360WorkingFolder = string.IsNullOrEmpty(workingFolder) || !Directory.Exists(workingFolder)
                ? P360WorkingFolder.Trim()
                : workingFolder;
            _enforceWorkingFolder = enforceWorkingFolder;
        }

        public void Execute(CloudUtils utils)
        {
            var projectXmlPath = "";
            PlantProject project = null;

            try
            {
                // Validate working folder
                if (string.IsNullOrEmpty(_p360WorkingFolder))
                {
                    // Only the empty path is reported in this case.
                    return;
                }

                // Find document project
                var docProject = utils.GetDocProjects(_a360HubName, _a360ProjectName)
                    .FirstOrDefault(o => o.Name == _docProjectName);
                // Only the first document project with a matching name is used; no match ends the
                // command with an empty path.
                if (docProject == null)
                {
                    return;
                }

                // Prepare utils
                var docHub = utils.A360Hubs.Find(o => o.Name == _a360HubName);
                
                // The hub's region is set on the current document server before
                // GetLocalWorkspacePath queries that server for enforced working folders, and is
                // later copied to the new server.
                utils.DocumentServer.Region = docHub.Region;
                // This may be null when the chosen folder already holds content;
                // in that case nothing is loaded and an empty path is reported.
                projectXmlPath = GetLocalWorkspacePath(utils, docProject, utils.DocumentServer);
                if (projectXmlPath == null)
                {
                    projectXmlPath = "";
                    return;
                }

                var projectId = docProject.GetProjectProperty(nameof(DocProject.Id));
                var docFactory = PnPDocumentServerFactoryRegistry.GetFactory("Cloud");
                // A separate server instance is created for the project's id from the factory
                // registered as Cloud. It is signed in with the login it returns and an empty
                // second argument, then given the region chosen above.
                var ds = docFactory.CreateInstance(projectId);
                
                var login = ds.LogIn();
                ds.SignIn(login, string.Empty);
                ds.A360BimProjectType = "Bim360";
                ds.Region = utils.DocumentServer.Region;
                
                // Load project from server
                if (!Directory.Exists(projectXmlPath))
                {
                    // A download happens only into a directory that does not exist yet. When
                    // GetLocalWorkspacePath returns an existing mapped or empty folder, project
                    // stays null, nothing is downloaded or stored, and only the Project.xml path
                    // inside that folder is reported.
                    project = PlantProject.LoadProjectFromServer(ds, docProject, projectXmlPath);
                }
                
                // Store project path under server project mapping
                utils.DocumentServer = ds;
                // utils.DocumentServer was replaced just above, so StoreServerProjectMapping reads
                // the new server's sign-in URL for any missing id. The mapping stores the
                // directory, before Project.xml is appended.
                if (project != null)
                {
                    StoreServerProjectMapping(utils.DocumentServer, docProject, utils.DocLogIn, projectXmlPath);
                }
                
                // Project XML file path
                projectXmlPath = Path.Combine(projectXmlPath, "Project.xml");
                
                // Get A360 project
                var a360 = utils.A360Projects.FirstOrDefault(o =>
                    o.HubName == _a360HubName && o.Name == _a360ProjectName);
                
                // Update last project
                if (a360 != null)
                {
                    // A project becomes the last used A360 project only when both the hub name and
                    // the project name match.
                    P360OpenProjectViewModel.LastUsedA360Project = a360;
                }
            }
            catch (Exception e)
            {
                // The exception and each of its inner exceptions are logged.
                Log.Error(e.Message, e);
                while (e.InnerException != null)
                {
                    e = e.InnerException;
                    Log.Error(e.Message, e);
                }
            }
            finally
            {
                // The downloaded project is closed whether or not the later steps succeeded; a
                // null project means nothing was downloaded.
                project?.Close();
                // The reported value depends on where execution stopped. Success gives the full
                // Project.xml path and an early return gives an empty string. An exception between
                // choosing the folder and appending the file name gives the bare directory.
                _file.EndCommand(projectXmlPath);
            }
        }

        /// <summary>
        /// Example with working folder C:\Work, project Plant1 and user u1, and no usable mapping.
        /// C:\Work\Plant1 is returned if it does not exist. Otherwise C:\Work\Plant1_u1 is
        /// returned, unless that folder exists and holds entries, in which case the result is null.
        /// </summary>
        private string GetLocalWorkspacePath(CloudUtils utils, DocProject docProject, DocumentServer ds)
        {
            // Obtain last download project
            var mapping = GetServerProjectMapping(utils, docProject);
            var directoryPath = string.Empty;
            // A mapping counts only if its recorded folder still exists; otherwise a new location
            // is derived.
            if (mapping == null || !Directory.Exists(mapping.LocalPath))
            {
                // Determine working folder    
                var workingFolder = string.Empty;
                var projectName = docProject.Name;
                if (_enforceWorkingFolder)
                {
                    workingFolder = _p360WorkingFolder;
                    directoryPath = Path.Combine(workingFolder, projectName);
                }
                // This check runs second, so a folder enforced by the document server overrides
                // the _enforceWorkingFolder choice.
                if (ds.IsWorkingFolderEnforced)
                {
                    workingFolder = ds.RequiredWorkingFolder.Trim();
                    directoryPath = Path.Combine(workingFolder, projectName);
                }
                // When neither rule applies, the project goes under
                // ServerProjectMappingFile.DefaultLocalWorkspaceLocation.
                if (string.IsNullOrEmpty(workingFolder))
                {
                    directoryPath = Path.Combine(ServerProjectMappingFile.DefaultLocalWorkspaceLocation, projectName);
                }
            }
            else
            {
                directoryPath = mapping.LocalPath;
            }
            // Project XML path with user id extension
            var projectXmlPath = directoryPath + "_" + utils.DocLogIn.UserId;
            // A mapping whose folder exists returns that folder unchanged, so a later run reuses
            // an earlier download.
            if (mapping != null && !string.IsNullOrEmpty(mapping.LocalPath) && Directory.Exists(mapping.LocalPath))
            {
                return Directory.Exists(mapping.LocalPath) ? directoryPath : null;
            }
            if (!Directory.Exists(directoryPath))
            {
                return directoryPath;
            }
            // Use custom path               
            directoryPath = projectXmlPath;
            // An existing but empty suffixed folder is still returned, and Execute then skips the
            // download because the folder exists.
            return Directory.Exists(directoryPath) && Directory.EnumerateFileSystemEntries(directoryPath).Any()
                ? null
                : directoryPath;
        }

        /// <summary>
        /// Looks up the record keyed by server project id, the P360 type, document id and user id.
        /// Any failure while reading the file is logged and treated as no mapping.
        /// </summary>
        private static ServerProjectMapping GetServerProjectMapping(CloudUtils utils, DocProject docProject)
        {
            ServerProjectMapping mapping = null;
            try
            {
                mapping = ServerProjectMappingFile.FromXmlFile().FindByServer(
                    docProject.ProjectId, "P360",
                    docProject.Id, utils.DocLogIn.UserId);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
            return mapping;
        }

        private static void StoreServerProjectMapping(
            DocumentServer ds,
            DocProject docProject,
            DocLogIn login,
            string directoryPath)
        {
            // A missing mapping file starts a new one, which ToXmlFile writes back.
            var mappingFile = ServerProjectMappingFile.FromXmlFile() ?? new ServerProjectMappingFile();
            var serverProjectId = docProject?.ProjectId;
            var serverProjectFile = docProject?.Id;
            var userId = login?.UserId;

            // Fall back to parsing the sign-in URL for missing ids.
            if (string.IsNullOrEmpty(serverProjectId) || string.IsNullOrEmpty(serverProjectFile) || string.IsNullOrEmpty(userId))
            {
                // The sign-in URL is parsed as semicolon-separated key=value pairs. A360ProjectId,
                // ProjectId and UserId are read from it only for the ids that are still empty.
                var connection = new DbConnectionStringBuilder
                {
                    ConnectionString = ds.SignInUrl
                };
                if (string.IsNullOrEmpty(serverProjectId))
                {
                    serverProjectId = connection.TryGetConnectionStringValue("A360ProjectId");
                }
                if (string.IsNullOrEmpty(serverProjectFile))
                {
                    serverProjectFile = connection.TryGetConnectionStringValue("ProjectId");
                }
                if (string.IsNullOrEmpty(userId))
                {
                    userId = connection.TryGetConnectionStringValue("UserId");
                }
            }

            // Both project ids are required; an empty user id does not stop the mapping from being
            // written.
            if (string.IsNullOrEmpty(serverProjectId) || string.IsNullOrEmpty(serverProjectFile))
            {
                Log.Warn("Server project mapping skipped - project ids available neither from the document server nor from the sign-in URL");
                return;
            }

            // The message depends only on the two project ids; a user id taken from the URL does
            // not change it.
            Log.Info(string.IsNullOrEmpty(docProject?.ProjectId) || string.IsNullOrEmpty(docProject?.Id)
                ? "Server project mapping ids resolved via the sign-in URL fallback"
                : "Server project mapping ids resolved from the document-server objects");

            // This uses the same key layout that GetServerProjectMapping searches, so the next
            // download for this project and user finds directoryPath.
            mappingFile.SetProjectMapping(serverProjectId,
                "P360",
                serverProjectFile,
                userId,
                directoryPath);
            mappingFile.ToXmlFile();
        }
    }
}
