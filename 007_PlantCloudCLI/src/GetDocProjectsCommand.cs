/*
 * Lists the document projects of a hub and answers their names through EndCommand. The list is
 * first stored on CloudUtils under the hub and project names for later commands. It needs
 * utils.A360Hubs and utils.DocumentServer filled beforehand; without the server, or for an unknown
 * hub name, it answers an empty list.
 */
using System;
using System.Linq;
using Autodesk.ProcessPower.ProjectManager;
using log4net;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon.Cloud;

namespace PlantCloudCLI
{
    /// <summary>
    /// Runs one "GetDocProjects" request: lists the Plant projects of a hub's project (after
    /// "GetA360Hubs" signed in), keeps them for "DownloadProject" and answers their names.
    /// </summary>
    internal sealed class GetDocProjectsCommand
    {
        private readonly CloudCliCommandFile _file;
        private readonly string _a360HubName;
        private readonly string _a360ProjectName;

        private static ILog Log => LogHelper.Log();

        internal GetDocProjectsCommand(CloudCliCommandFile file, string a360HubName, string a360ProjectName)
        {
            _file = file;
            _a360HubName = a360HubName;
            _a360ProjectName = a360ProjectName;
        }

        public void Execute(CloudUtils utils)
        {
            string[] result = new string[0];
            try
            {
                // The match is exact and case-sensitive; when names repeat, the first hub wins.
                var hub = utils.A360Hubs.FirstOrDefault(o => o.Name == _a360HubName);
                if (utils.DocumentServer == null || hub == null)
                {
                    return;
                }

                // The region is set before the listing, because GetDocProjects runs on this same
                // shared server object.
                utils.DocumentServer.Region = hub.Region;
                DocProject[] docProjects = CloudUtils.Retry(() => utils.DocumentServer.GetDocProjects(), 3, 30) ?? new DocProject[0];
                utils.SetDocProjects(_a360HubName, _a360ProjectName, docProjects);
                // Names keep the order of docProjects; an empty list is stored as well.
                result = docProjects.Select(o => o.Name).ToArray();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
            finally
            {
                _file.EndCommand(result);
            }
        }
    }
}
