/*
 * Downloads a Vault project into a local workspace folder and reports the path of its Project.xml
 * when the command ends. It signs in to a Vault document server, reusing the Vault login held by
 * ProjectManagerUI or else showing the login dialog and storing a successful login there. It finds
 * the named project and loads it from the server, but only into a missing or empty folder. After a
 * fresh download it records a server-to-folder mapping and then closes the loaded project.
 */
using System;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon.Cloud;
using Autodesk.ProcessPower.ProjectManager;
using Autodesk.ProcessPower.ProjectManagerUI;

namespace PlantCloudCLI
{
    internal sealed class DownloadVaultProjectCommand
    {
        private readonly CloudCliCommandFile _file;
        private readonly string _docProjectName;
        private readonly string _localWorkspacePath;
        private readonly string _vaultFolderPath;

        private static log4net.ILog Log => LogHelper.Log();

        internal DownloadVaultProjectCommand(CloudCliCommandFile file, string docProjectName, string localWorkspacePath, string vaultFolderPath)
        {
            _file = file;
            _docProjectName = docProjectName;
            _localWorkspacePath = localWorkspacePath;
            _vaultFolderPath = vaultFolderPath;
        }

        public void Execute(CloudUtils utils)
        {
            // Assigned only as the last step of the try, so any exception or early return ends the
            // command with this initial value instead of a Project.xml path.
            var projFilePath = "";

            PlantProject plantProject = null;
            try
            {
                var factory = PnPDocumentServerFactoryRegistry.GetFactory("Vault");
                if (factory == null)
                    throw new InvalidOperationException("Vault DocumentServer factory could not be found.");

                var ds = factory.CreateInstance();
                if (ds == null)
                    throw new InvalidOperationException("Vault DocumentServer could not be created.");

                // With a folder such as "Plants/A", the string becomes
                // "MasterDbConnect=false;ProjectFolder=Plants/A".
                var connectionString = "MasterDbConnect=false";
                if (!string.IsNullOrEmpty(_vaultFolderPath))
                    connectionString += ";ProjectFolder=" + _vaultFolderPath;
                var login = Autodesk.ProcessPower.ProjectManagerUI.Commands.VaultLogIn;
                if (login == null || !login.LoggedIn)
                {
                    VaultAutoLoginHelper.EnsureAutoLoginFromOriginalProfile();
                    Log.Info("[DownloadVaultProjectCommand] Vault login required. Showing login dialog...");
                    using (new DialogForegroundHelper(200))
                        login = ds.LogIn();
                    Log.Info($"[DownloadVaultProjectCommand] Vault login dialog returned. LoggedIn={login?.LoggedIn}");
                    if (login != null && login.LoggedIn)
                        Autodesk.ProcessPower.ProjectManagerUI.Commands.SetServiceLogIn("Vault", login);
                }
                // Without a signed-in login the command stops here, and the finally still ends it.
                if (login == null || !login.LoggedIn)
                    return;
                ds.SignIn(login, connectionString);

                var docProjects = ds.GetDocProjects();
                // Names are compared with ==, which is exact and case-sensitive, and the first
                // match is used.
                var docProject = docProjects?.FirstOrDefault(o => o.Name == _docProjectName);
                if (docProject == null)
                    throw new InvalidOperationException($"Project '{_docProjectName}' not found in Vault.");

                var dir = _localWorkspacePath;
                // A folder that already holds any entry is not downloaded into. plantProject then
                // stays null, so no mapping is stored, yet the Project.xml path below is still
                // reported.
                if (!Directory.Exists(dir) || !Directory.EnumerateFileSystemEntries(dir).Any())
                    plantProject = PlantProject.LoadProjectFromServer(ds, docProject, dir);

                if (plantProject != null)
                    StoreServerProjectMapping(ds, dir);

                projFilePath = Path.Combine(dir, "Project.xml");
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
                // The project loaded from the server is closed before the command ends with its
                // path.
                plantProject?.Close();
                _file.EndCommand(projFilePath);
            }
        }

        /// <summary>
        /// Reads the sign-in URL as key=value pairs, and DbConnectionStringBuilder matches keys
        /// without regard to case. Failures are only logged, so the download itself is unaffected.
        /// </summary>
        private static void StoreServerProjectMapping(DocumentServer ds, string directoryPath)
        {
            try
            {
                var mapping = ServerProjectMappingFile.FromXmlFile() ?? new ServerProjectMappingFile();
                var connStr = new DbConnectionStringBuilder { ConnectionString = ds.SignInUrl };
                // Server, Vault and UserId are all required, and without any one of them the
                // mapping file is not written. ProjectFolder is optional and defaults to empty, so
                // "Server=s;Vault=v;UserId=u" maps (s, v, "", u) to the folder.
                if (connStr.ContainsKey("Server") && connStr.ContainsKey("Vault") && connStr.ContainsKey("UserId"))
                {
                    var server = (string)connStr["Server"];
                    var vaultFolder = (string)connStr["Vault"];
                    var userName = (string)connStr["UserId"];
                    var projectFolder = connStr.ContainsKey("ProjectFolder") ? (string)connStr["ProjectFolder"] : "";
                    mapping.SetProjectMapping(server, vaultFolder, projectFolder, userName, directoryPath);
                    mapping.ToXmlFile();
                }
            }
            catch (Exception ex)
            {
                Log.Error("Failed to store ServerProjectMapping for Vault project", ex);
            }
        }
    }
}
