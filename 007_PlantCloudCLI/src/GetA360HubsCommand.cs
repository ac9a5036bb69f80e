/*
 * Signs in to the cloud document server and reports the names of the A360 hubs the login can see.
 * Before that, Execute writes the hub and name of the last used collaboration project to a temp
 * file. Prepare creates the server named "Cloud", signs in if needed, and stores the server, the
 * login and fresh empty hub and project lists on the shared CloudUtils. Execute then fetches the
 * hubs through Retry and keeps them there for later commands that look hubs up by name.
 */
using System;
using System.Linq;
using System.IO;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using Autodesk.ProcessPower.ProjectManager;
using Autodesk.ProcessPower.ProjectManagerUI;
using static Autodesk.ProcessPower.ProjectManagerUI.Commands;

namespace PlantCloudCLI
{
    internal sealed class GetA360HubsCommand
    {
        private static log4net.ILog Log => FenroNor.PlantToolLogger.LogHelper.Log();

        private readonly CloudCliCommandFile _file;
        private readonly string _path;

        internal GetA360HubsCommand(CloudCliCommandFile file)
        {
            _file = file;
            _path = P360WorkingFolder.Trim();
        }

        public void Execute(CloudUtils utils)
        {
            var prj = P360OpenProjectViewModel.LastUsedA360Project;
            if (null != prj)
            {
                // The text takes the form hub name, " , ", project name, and the file is
                // overwritten on each run.
                var tmppath = Path.Combine(Path.GetTempPath(), @"__LastOpenedCollaborationProject__");
                var txt = prj.HubName + " , " + prj.Name;
                File.WriteAllText(tmppath, txt);
            }

            string[] result = new string[0];
            try
            {
                if (string.IsNullOrEmpty(_path)) { return; }

#pragma warning disable CS0618, CS0219
                Prepare(utils);

                DocLogIn login = utils.DocLogIn;
                // Uses the login that Prepare stored; the hubs stay on utils because the projects
                // command finds its hub in that list by name.
                var hubs = CloudUtils.Retry<System.Collections.Generic.List<DocA360Hub>>(
                    () => login.SelectA360Hubs("", default(System.Threading.CancellationToken)), 3, 30);

                utils.A360Hubs = hubs;
                result = hubs.Select(o => o.Name).ToArray();
                return;
            }
            catch (Exception e)
            {
                while (e.InnerException != null)
                {
                    e = e.InnerException;
                    Log.Error(e.Message, e);
                }
                return;
            }
            finally
            {
                _file.EndCommand(result);
            }
        }

        private static void Prepare(CloudUtils utils)
        {
            const string name = "Cloud";
            DocumentServer server = PnPDocumentServerFactoryRegistry.GetFactory(name).CreateInstance();
            // Returns without touching utils when the factory yields null or a server whose name
            // is not "Cloud" under a case-insensitive comparison.
            if (null == server || string.Compare(server.Name, name, StringComparison.OrdinalIgnoreCase) != 0)
            {
                return;
            }

            string signInUrl = server.SignInUrl;
            DocLogIn login = server.LogIn();
            // Sign-in runs only when the server is not already signed in, and it uses the URL read
            // before LogIn.
            if (!server.SignedIn)
            {
                server.SignIn(login, signInUrl);
            }
            server.SubscribePubnub(null);

            utils.DocumentServer = server;
            utils.DocLogIn = login;

            // Replaces both lists, so projects gathered by earlier project commands are dropped
            // when hubs are fetched again.
            utils.A360Hubs = new System.Collections.Generic.List<DocA360Hub>();
            utils.A360Projects = new System.Collections.Generic.List<DocA360Project>();
        }
    }
}
