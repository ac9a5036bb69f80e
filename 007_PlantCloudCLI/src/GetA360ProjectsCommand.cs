/*
 * Lists the project names in one A360 hub and reports them through the command file. It relies on
 * an earlier hubs command: the login and the hub list come from the shared CloudUtils, and the
 * fetched projects are appended to utils.A360Projects. Any failure ends the command with an empty
 * array.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;

using Autodesk.ProcessPower.ProjectManager;
using static Autodesk.ProcessPower.ProjectManagerUI.Commands;

namespace PlantCloudCLI
{
    internal sealed class GetA360ProjectsCommand
    {
        private static log4net.ILog Log => FenroNor.PlantToolLogger.LogHelper.Log();

        private readonly CloudCliCommandFile _file;
        private readonly string _a360HubName;
        private readonly string _path;

        internal GetA360ProjectsCommand(CloudCliCommandFile file, string a360HubName)
        {
            _file = file;
            _a360HubName = a360HubName;
            _path = P360WorkingFolder.Trim();
        }

        public void Execute(CloudUtils utils)
        {
            string[] result = new string[0];
            try
            {
                if (string.IsNullOrEmpty(_path)) { return; }

                DocLogIn login = utils.DocLogIn;

                var projects = new List<DocA360Project>();

                // The name match is exact and case-sensitive; when no hub matches, xprofile is
                // null and is passed on as is.
                var xprofile = utils.A360Hubs.FirstOrDefault(o => o.Name == _a360HubName);
                projects.AddRange(
                CloudUtils.Retry<List<DocA360Project>>(() => login.SelectA360ProjectsFromHub(xprofile, default(System.Threading.CancellationToken)), 3, 30));

                // Appends instead of replacing, so calls for several hubs accumulate their
                // projects until the next hubs command resets the list.
                utils.A360Projects.AddRange(projects);
                result = projects.Select(o => o.Name).ToArray();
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
                // Runs after the return and after the catch, so the command file is answered even
                // when the fetch fails.
                _file.EndCommand(result);
            }
        }
    }
}
