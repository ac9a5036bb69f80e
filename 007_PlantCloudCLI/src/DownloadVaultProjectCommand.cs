/*
 * Downloads a named Vault project into a local workspace folder and reports the resulting
 * Project.xml path. It signs in to a Vault document server, reusing a stored login or showing the
 * login dialog, finds the project by name and downloads it only when the target folder is missing
 * or empty. After a download the server-to-folder mapping is saved. The loaded project is then
 * closed, and EndCommand receives the path, or an empty string when login was not completed or a
 * step threw.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.ProcessPower.ProjectManager;
using Autodesk.ProcessPower.ProjectManagerUI;
using log4net;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon.Cloud;

namespace PlantCloudCLI
{
    internal sealed class DownloadVaultProjectCommand
    {
        private readonly CloudCliCommandFile _file;
        private readonly string _docProjectName;
        private readonly string _localWorkspacePath;
        private readonly string _vaultFolderPath;

        private static ILog Log => LogHelper.Log();

        internal DownloadVaultProjectCommand(CloudCliCommandFile file, string docProjectName, string localWorkspacePath, string vaultFolderPath)
        {
            _file = file;
            _docProjectName = docProjectName;
            _localWorkspacePath = localWorkspacePath;
            _vaultFolderPath = vaultFolderPath;
        }

        public void Execute(CloudUtils utils)
        {
            PlantProject plantProject = null;
            string projectXmlFullPath = "";

            try
            {
                PnPDocumentServerFactory factory = PnPDocumentServerFactoryRegistry.GetFactory("Vault");
                if (factory == null)
                {
                    throw new InvalidOperationException("Vault DocumentServer factory could not be found.");
                }

                DocumentServer docSrv = factory.CreateInstance();
                if (docSrv == null)
                {
                    throw new InvalidOperationException("Vault DocumentServer could not be created.");
                }

                // The connection string always disables the master database connection; a
                // non-empty Vault folder adds a ProjectFolder entry, so "Designs" gives
                // "MasterDbConnect=false;ProjectFolder=Designs".
                string connectionString = "MasterDbConnect=false";
                if (!string.IsNullOrEmpty(_vaultFolderPath))
                {
                    connectionString += $";ProjectFolder={_vaultFolderPath}";
                }

                // A login already held in the session is reused; otherwise the login dialog is
                // shown, and a successful login is stored under "Vault" for later commands.
                DocLogIn docLogIn = Autodesk.ProcessPower.ProjectManagerUI.Commands.VaultLogIn;
                if (docLogIn == null || !docLogIn.LoggedIn)
                {
                    VaultAutoLoginHelper.EnsureAutoLoginFromOriginalProfile();

                    Log.Info("[DownloadVaultProjectCommand] Vault login required. Showing login dialog...");
                    using (new DialogForegroundHelper(200))
                    {
                        docLogIn = docSrv.LogIn();
                    }
                    Log.Info($"[DownloadVaultProjectCommand] Vault login dialog returned. LoggedIn={docLogIn?.LoggedIn}");

                    if (docLogIn != null && docLogIn.LoggedIn)
                    {
                        Autodesk.ProcessPower.ProjectManagerUI.Commands.SetServiceLogIn("Vault", docLogIn);
                    }
                }

                // A cancelled or failed login ends the command quietly; the finally still reports
                // completion with an empty path.
                if (docLogIn == null || !docLogIn.LoggedIn)
                {
                    return;
                }

                docSrv.SignIn(docLogIn, connectionString);

                DocProject[] projects = docSrv.GetDocProjects();
                // Names are compared with ==, so the match is exact and case-sensitive; a null
                // project list is treated like no match and raises the not-found exception.
                DocProject docProject = projects?.FirstOrDefault(o => o.Name == _docProjectName);

                if (docProject == null)
                {
                    throw new InvalidOperationException($"Project '{_docProjectName}' not found in Vault.");
                }

                string projectFolder = _localWorkspacePath;
                // A folder that exists and holds any file or subfolder counts as an existing
                // project and is not downloaded again, but the Project.xml path under it is still
                // reported.
                bool projectExists = Directory.Exists(projectFolder) && Directory.EnumerateFileSystemEntries(projectFolder).Any();
                if (!projectExists)
                {
                    plantProject = PlantProject.LoadProjectFromServer(docSrv, docProject, projectFolder);
                }

                // plantProject stays null unless a download just returned a project, so the
                // mapping is written only for fresh downloads.
                if (plantProject != null)
                {
                    StoreServerProjectMapping(docSrv, projectFolder);
                }
                projectXmlFullPath = Path.Combine(projectFolder, "Project.xml");

            }
            catch (Exception ex)
            {
                // Logs the exception itself and then each of its inner exceptions in turn.
                Log.Error(ex.Message, ex);
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    Log.Error(ex.Message, ex);
                }
            }
            finally
            {
                // Closes only a project opened by this command; the reported path stays empty
                // unless the try block reached its end.
                plantProject?.Close();
                _file.EndCommand(projectXmlFullPath);
            }
        }

        /// <summary>
        /// Reads the Server, Vault and UserId values from the server's sign-in URL, parsed as a
        /// connection string, and records them with the optional ProjectFolder against the local
        /// folder in the mapping file. If any of the three keys is missing nothing is written, and
        /// errors are only logged, so they never fail the download command.
        /// </summary>
        private static void StoreServerProjectMapping(DocumentServer ds, string directoryPath)
        {
            try
            {
                ServerProjectMappingFile serverProjectMappingFile = ServerProjectMappingFile.FromXmlFile()
                    ?? new ServerProjectMappingFile();

                System.Data.Common.DbConnectionStringBuilder conBuilder = [];
                conBuilder.ConnectionString = ds.SignInUrl;

                // DbConnectionStringBuilder matches keys without regard to letter case, so a
                // sign-in URL with "server=..." also passes this check.
                if (conBuilder.ContainsKey("Server") && conBuilder.ContainsKey("Vault") && conBuilder.ContainsKey("UserId"))
                {
                    string server = (string)conBuilder["Server"];
                    string database = (string)conBuilder["Vault"];
                    string userId = (string)conBuilder["UserId"];
                    string projectFolder = conBuilder.ContainsKey("ProjectFolder") ? (string)conBuilder["ProjectFolder"] : "";

                    serverProjectMappingFile.SetProjectMapping(server, database, projectFolder, userId, directoryPath);
                    serverProjectMappingFile.ToXmlFile();
                }
            }
            catch (Exception ex)
            {
                Log.Error("Failed to store ServerProjectMapping for Vault project", ex);
            }
        }
    }
}
