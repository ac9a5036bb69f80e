/*
 * Brings the whole project up to the server's head revision. Execute reuses the project cached on
 * CloudUtils, or loads and caches it, then fetches the project settings. For each part it
 * downloads the head revision and clears that part's cache. Any exception is logged together with
 * its chain of inner exceptions and swallowed. EndCommand runs from finally with no result value,
 * whether or not the refresh succeeded.
 */
using System;
using System.Threading;
using FenroNor.PlantToolsCommon.Cloud;
using FenroNor.PlantToolLogger;
using Autodesk.ProcessPower.DataObjects.Synchronization;
using Autodesk.ProcessPower.ProjectManager;
using log4net;

namespace PlantCloudCLI
{
    /// <summary>
    /// Command to refresh/download the latest project files.
    /// Executes on AutoCAD's main thread via context menu callback.
    /// </summary>
    internal sealed class RefreshProjectCommand
    {
        private readonly CloudCliCommandFile _file;
        private readonly string _projectXml;
        private static ILog Log => LogHelper.Log();

        public RefreshProjectCommand(CloudCliCommandFile file, string projectXml)
        {
            _file = file;
            _projectXml = projectXml;
        }

        public void Execute(CloudUtils utils)
        {
            try
            {
                var project = utils.PlantProject
                              ?? (utils.PlantProject = utils.LoadProject(_projectXml));

                if (project == null)
                    return;

                var docService = project.DocumentService;
                // Settings are fetched before any part is downloaded.
                project.GetSettingsFromDocumentServer(null);

                // An exception from one part leaves the loop, so any parts after it are not
                // downloaded.
                foreach (Project part in project.ProjectParts)
                {
                    var syncConflicts = new PnPSyncConflicts();
                    docService.DownloadHeadRevision(part, false, false, null, ref syncConflicts, new CancellationToken());
                    part.ClearCache();
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                while (e.InnerException != null)
                {
                    e = e.InnerException;
                    Log.Error(e.Message, e);
                }
            }
            finally
            {
                _file.EndCommand();
            }
        }
    }
}
