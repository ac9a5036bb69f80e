/*
 * Supplies the two callbacks of an in-process Vault project dialog: one lists the projects on the
 * Vault server, and the other downloads a chosen project into a local workspace. Both follow the
 * same sequence. They get a DocumentServer from the factory registered under "Vault", make sure a
 * logged-in session exists by reusing the cached one or prompting, sign in, and then query
 * GetDocProjects. A login obtained through the prompt is cached in Commands, so later calls skip
 * the prompt. Failures are logged with their inner-exception chain and reported as empty results,
 * not thrown, and both callbacks complete synchronously through Task.FromResult.
 */
using System;
using System.Data.Common;
using System.IO;
using System.Linq;
using Autodesk.ProcessPower.ProjectManager;
using Autodesk.ProcessPower.ProjectManagerUI;
using log4net;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon.Cloud;

namespace FenroNor.PlantSync
{
    /// <summary>
    /// Builds the AutoCAD Plant "Open Vault Project" dialog and resolves the project list from
    /// the Vault project server.
    /// </summary>
    internal static class VaultProjectPicker
    {
        /// <summary>
        /// Fetched from LogHelper on every access rather than held in a field.
        /// </summary>
        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        internal static OpenVaultProjectDialog CreateDialog()
        {
            // The dialog receives the two methods below as delegates, together with the
            // application icon.
            return OpenVaultProjectDialog.CreateInProcess(GetVaultProjectsAsync, DownloadVaultProjectAsync, PlantToolsResources.ApplicationIconPS);
        }

        private static System.Threading.Tasks.Task<string[]> GetVaultProjectsAsync()
        {
            // Fallback values are reported when the sign-in connection string lacks the Server or
            // Vault key. The arrays stay empty when no projects come back, which gives a
            // header-only result.
            string server = "localhost";
            string database = "Vault";
            string enforcedWorkingFolder = string.Empty;
            string[] names = Array.Empty<string>();
            string[] descriptions = Array.Empty<string>();
            string[] info = Array.Empty<string>();
            string[] folderPaths = Array.Empty<string>();

            try
            {
                var documentServer = CreateVaultDocumentServer(null);
                if(documentServer == null)
                {
                    // An empty array with no header lines marks failure, while a successful call
                    // returns at least the SERVER and DATABASE lines.
                    return System.Threading.Tasks.Task.FromResult(Array.Empty<string>());
                }

                var vaultLogin = EnsureVaultLogin(documentServer);
                if(vaultLogin == null || !vaultLogin.LoggedIn)
                {
                    Log.Warn("[VaultProjectPicker] Vault login failed or was cancelled - no projects listed.");
                    return System.Threading.Tasks.Task.FromResult(Array.Empty<string>());
                }

                documentServer.SignIn(vaultLogin, "MasterDbConnect=false");

                if(!string.IsNullOrEmpty(vaultLogin.ConnectionString))
                {
                    // DbConnectionStringBuilder ignores case on key lookup, so the server and
                    // vault names are found whatever casing the login string uses.
                    var builder = new DbConnectionStringBuilder { ConnectionString = vaultLogin.ConnectionString };

                    if(builder.ContainsKey("Server"))
                    {
                        server = (string)builder["Server"];
                    }

                    if(builder.ContainsKey("Vault"))
                    {
                        database = (string)builder["Vault"];
                    }
                }

                if(documentServer.IsWorkingFolderEnforced)
                {
                    // A null RequiredWorkingFolder becomes empty, which leaves out the
                    // ENFORCED_WORKING_FOLDER header.
                    enforcedWorkingFolder = documentServer.RequiredWorkingFolder?.Trim() ?? string.Empty;
                }

                var projects = documentServer.GetDocProjects();
                if(projects != null && projects.Length > 0)
                {
                    // The four arrays are built from the same sequence, so index i refers to the
                    // same project in each. Null fields become empty strings, so every joined line
                    // keeps four fields.
                    names = projects.Select(o => o.Name ?? string.Empty).ToArray();
                    descriptions = projects.Select(o => o.Description ?? string.Empty).ToArray();
                    folderPaths = projects.Select(o => o.ProjectFolder?.Path ?? string.Empty).ToArray();
                    info = projects.Select(o => $"{o.CheckedInTime} by {o.CheckedInBy}").ToArray();
                }
            }
            catch(Exception ex)
            {
                LogAllInnerExceptions(ex);
                return System.Threading.Tasks.Task.FromResult(Array.Empty<string>());
            }

            // Example: with an enforced working folder and two projects, headerCount is 3 and the
            // result has 5 entries, namely SERVER, DATABASE, ENFORCED_WORKING_FOLDER, then one
            // name||description||info||folder line per project.
            int headerCount = string.IsNullOrEmpty(enforcedWorkingFolder) ? 2 : 3;
            var result = new string[names.Length + headerCount];
            int index = 0;
            result[index++] = "SERVER||" + server;
            result[index++] = "DATABASE||" + database;
            if(!string.IsNullOrEmpty(enforcedWorkingFolder))
            {
                result[index++] = "ENFORCED_WORKING_FOLDER||" + enforcedWorkingFolder;
            }
            for(int i = 0; i < names.Length; i++)
            {
                result[index++] = $"{names[i]}||{descriptions[i]}||{info[i]}||{folderPaths[i]}";
            }

            return System.Threading.Tasks.Task.FromResult(result);
        }

        private static System.Threading.Tasks.Task<string> DownloadVaultProjectAsync(VaultProjectItem project, string localWorkspacePath)
        {
            PlantProject vaultPlantProject = null;
            string projectFilePath = string.Empty;
            try
            {
                var documentServer = CreateVaultDocumentServer(project?.VaultFolderPath);
                if(documentServer == null)
                {
                    return System.Threading.Tasks.Task.FromResult(string.Empty);
                }

                var vaultLogin = EnsureVaultLogin(documentServer);
                if(vaultLogin == null || !vaultLogin.LoggedIn)
                {
                    Log.Warn("[VaultProjectPicker] Vault login failed or was cancelled - project not downloaded.");
                    return System.Threading.Tasks.Task.FromResult(string.Empty);
                }

                string connectString = "MasterDbConnect=false";
                if(!string.IsNullOrEmpty(project?.VaultFolderPath))
                {
                    // Example: a VaultFolderPath of /Projects/A gives the sign-in string
                    // MasterDbConnect=false;ProjectFolder=/Projects/A.
                    connectString += ";ProjectFolder=" + project.VaultFolderPath;
                }

                documentServer.SignIn(vaultLogin, connectString);

                var docProjects = documentServer.GetDocProjects();
                // Matching is by exact, case-sensitive name, and a null project list also ends in
                // the not-found branch.
                var docProject = docProjects?.FirstOrDefault(o => o.Name == project.ProjectName);
                if(docProject == null)
                {
                    Log.Error("[VaultProjectPicker] Project <" + project.ProjectName + "> not found in Vault.");
                    return System.Threading.Tasks.Task.FromResult(string.Empty);
                }

                // The project is pulled from the server only into a missing or empty workspace. A
                // non-empty folder is left untouched, no mapping is stored, and the Project.xml
                // path inside it is still returned.
                if(!Directory.Exists(localWorkspacePath) || !Directory.EnumerateFileSystemEntries(localWorkspacePath).Any())
                {
                    vaultPlantProject = PlantProject.LoadProjectFromServer(documentServer, docProject, localWorkspacePath);
                }

                if(vaultPlantProject != null)
                {
                    // The mapping is recorded only after an actual download, and it links the
                    // signed-in server session to this local directory.
                    StoreServerProjectMapping(documentServer, localWorkspacePath);
                }

                // The path is built without checking that the file exists.
                projectFilePath = Path.Combine(localWorkspacePath, "Project.xml");
            }
            catch(Exception ex)
            {
                LogAllInnerExceptions(ex);
                projectFilePath = string.Empty;
            }
            finally
            {
                // Runs on both success and failure and closes a project loaded from the server;
                // the caller receives only the file path.
                vaultPlantProject?.Close();
            }

            return System.Threading.Tasks.Task.FromResult(projectFilePath);
        }

        private static DocumentServer CreateVaultDocumentServer(string vaultFolderPath)
        {
            // Returns null after logging when the factory is missing, and logs when it yields no
            // instance; callers treat null as an empty result.
            PnPDocumentServerFactory pnPDocumentServerFactory = PnPDocumentServerFactoryRegistry.GetFactory("Vault");
            if(pnPDocumentServerFactory == null)
            {
                Log.Error("[VaultProjectPicker] Vault DocumentServer factory could not be found.");
                return null;
            }

            DocumentServer documentServer = pnPDocumentServerFactory.CreateInstance();
            if(documentServer == null)
            {
                Log.Error("[VaultProjectPicker] Vault DocumentServer could not be created.");
            }

            return documentServer;
        }

        private static DocLogIn EnsureVaultLogin(DocumentServer documentServer)
        {
            // A session already stored in Commands and still logged in is reused, which avoids a
            // second prompt.
            DocLogIn docLogIn = Commands.VaultLogIn;
            if(docLogIn != null && docLogIn.LoggedIn)
            {
                return docLogIn;
            }

            Log.Info("[VaultProjectPicker] Vault login required - showing the Vault login dialog.");
            // Only a successful login is cached. A cancelled or failed one is still returned so
            // that callers can check LoggedIn themselves.
            docLogIn = documentServer.LogIn();
            if(docLogIn != null && docLogIn.LoggedIn)
            {
                Commands.SetServiceLogIn("Vault", docLogIn);
            }

            return docLogIn;
        }

        private static void StoreServerProjectMapping(DocumentServer documentServer, string directoryPath)
        {
            try
            {
                // Existing mappings are loaded and extended; when FromXmlFile returns null, a new
                // mapping file is started.
                ServerProjectMappingFile serverProjectMappingFile = ServerProjectMappingFile.FromXmlFile() ?? new ServerProjectMappingFile();
                var builder = new DbConnectionStringBuilder { ConnectionString = documentServer.SignInUrl };
                // Server, Vault and UserId must all be present in the SignInUrl connection string,
                // or nothing is written. ProjectFolder is optional and defaults to empty.
                if(builder.ContainsKey("Server") && builder.ContainsKey("Vault") && builder.ContainsKey("UserId"))
                {
                    string server = (string)builder["Server"];
                    string vault = (string)builder["Vault"];
                    string userId = (string)builder["UserId"];
                    string projectFolder = builder.ContainsKey("ProjectFolder") ? (string)builder["ProjectFolder"] : string.Empty;
                    serverProjectMappingFile.SetProjectMapping(server, vault, projectFolder, userId, directoryPath);
                    serverProjectMappingFile.ToXmlFile();
                }
            }
            catch(Exception ex)
            {
                // The error is logged and not rethrown, so a completed download still returns its
                // project path.
                Log.Error("[VaultProjectPicker] Failed to store the ServerProjectMapping for the Vault project.", ex);
            }
        }

        private static void LogAllInnerExceptions(Exception ex)
        {
            Log.Error(ex.Message, ex);
            // Walks the whole chain, so an exception wrapping two nested inner exceptions produces
            // three log entries, outermost first.
            while(ex.InnerException != null)
            {
                ex = ex.InnerException;
                Log.Error(ex.Message, ex);
            }
        }
    }
}
