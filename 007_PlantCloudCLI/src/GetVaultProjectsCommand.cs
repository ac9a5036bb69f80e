/*
 * Signs in to Vault and answers, as "||"-joined lines, the server, the database, the enforced
 * working folder and the project list of that sign-in. An existing sign-in from
 * ProjectManagerUI.Commands.VaultLogIn is reused. Otherwise the sign-in dialog is shown while
 * DialogForegroundHelper keeps it in front, and a successful result is stored back there for later
 * commands. Lines collect in a list that EndCommand receives in the finally block.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Autodesk.ProcessPower.ProjectManager;
using log4net;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;

namespace PlantCloudCLI
{
    /// <summary>
    /// Runs one "GetVaultProjects" request: signs in to Vault (as "DownloadVaultProject" does) and
    /// answers "SERVER||name", "DATABASE||name", "ENFORCED_WORKING_FOLDER||folder" when the server
    /// fixes one, then "name||description||info||vault folder" per project; nothing when the
    /// sign-in fails.
    /// </summary>
    internal sealed class GetVaultProjectsCommand
    {
        private readonly CloudCliCommandFile _file;

        private static ILog Log => LogHelper.Log();

        internal GetVaultProjectsCommand(CloudCliCommandFile file)
        {
            _file = file;
        }

        public void Execute(CloudUtils utils)
        {
            var result = new List<string>();
            try
            {
                DocumentServer docSrv = PnPDocumentServerFactoryRegistry.GetFactory("Vault")?.CreateInstance();
                if (docSrv == null)
                {
                    // This goes to the catch below, which logs it; the answer is then empty.
                    throw new InvalidOperationException("Vault DocumentServer could not be created.");
                }

                DocLogIn docLogIn = Autodesk.ProcessPower.ProjectManagerUI.Commands.VaultLogIn;
                if (docLogIn == null || !docLogIn.LoggedIn)
                {
                    VaultAutoLoginHelper.EnsureAutoLoginFromOriginalProfile();
                    // Disposed as soon as LogIn returns, which stops the 200 ms timer that brings
                    // the dialog forward.
                    using (new DialogForegroundHelper(200))
                    {
                        docLogIn = docSrv.LogIn();
                    }
                    Log.Info($"[GetVaultProjectsCommand] Vault login dialog returned. LoggedIn={docLogIn?.LoggedIn}");
                    if (docLogIn != null && docLogIn.LoggedIn)
                    {
                        Autodesk.ProcessPower.ProjectManagerUI.Commands.SetServiceLogIn("Vault", docLogIn);
                    }
                }
                // This covers both the reused and the new sign-in; a dialog that returns no
                // signed-in result answers nothing.
                if (docLogIn == null || !docLogIn.LoggedIn)
                {
                    return;
                }

                docSrv.SignIn(docLogIn, "MasterDbConnect=false");
                // SignInUrl is read as key=value pairs; for example, "Server=host;Vault=db" gives
                // "SERVER||host" and "DATABASE||db".
                var signIn = new DbConnectionStringBuilder { ConnectionString = docSrv.SignInUrl };
                result.Add($"SERVER||{signIn.TryGetConnectionStringValue("Server")}");
                result.Add($"DATABASE||{signIn.TryGetConnectionStringValue("Vault")}");
                if (docSrv.IsWorkingFolderEnforced)
                {
                    result.Add($"ENFORCED_WORKING_FOLDER||{docSrv.RequiredWorkingFolder.Trim()}");
                }
                foreach (DocProject project in docSrv.GetDocProjects() ?? new DocProject[0])
                {
                    result.Add($"{project.Name}||{project.GetProjectProperty("Description")}||{project.GetProjectProperty("Info")}||{project.GetProjectProperty("ProjectFolder")}");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
            finally
            {
                // Lines added before an exception are still sent, so a failure while listing
                // projects answers the header lines and the projects listed so far.
                _file.EndCommand(result.ToArray());
            }
        }
    }
}
