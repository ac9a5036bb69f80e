/*
 * Refreshes the local copy of a project from the document server. It takes the project from the
 * CloudUtils cache or loads and caches it, fetches the project settings, then downloads the head
 * revision of every part and clears each part's cache. Failures are logged with their whole
 * exception chain, and EndCommand always runs without a result value.
 */
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon.Cloud;

using Autodesk.ProcessPower.DataObjects.Synchronization;
using Autodesk.ProcessPower.ProjectManager;

using log4net;

using System;
using System.Threading;

namespace PlantCloudCLI
{
    internal sealed class RefreshProjectCommand
    {
        #region Fields

        private readonly CloudCliCommandFile _file;
        private readonly string _projectXml;

        #endregion Fields

        #region Properties

        private static ILog Log => LogHelper.Log();

        #endregion Properties

        #region Constructors

        public RefreshProjectCommand(CloudCliCommandFile file, string projectXml)
        {
            _file = file;
            _projectXml = projectXml;
        }

        #endregion Constructors

        #region Methods

        public void Execute(CloudUtils utils)
        {
            try
            {
                PlantProject plantProject = utils.PlantProject ?? (utils.PlantProject = utils.LoadProject(_projectXml));
                if (plantProject == null)
                    return;

                DocumentServer documentServer = plantProject.DocumentService;
                // Settings are fetched before any part is downloaded.
                plantProject.GetSettingsFromDocumentServer(null);

                foreach (Project projectPart in plantProject.ProjectParts)
                {
                    // Sync conflicts are not examined and no cancellation is possible. An
                    // exception in one part stops the loop, so later parts are not refreshed.
                    documentServer.DownloadHeadRevision(projectPart, false, false, null, out PnPSyncConflicts conflicts, CancellationToken.None);
                    projectPart.ClearCache();
                }
            }
            catch (Exception e1)
            {
                // The outer exception is logged too, unlike in the other commands, followed by
                // each inner exception.
                Log.Error(e1.Message, e1);
                while (e1.InnerException != null)
                {
                    e1 = e1.InnerException;
                    Log.Error(e1.Message, e1);
                }
            }
            finally
            {
                _file.EndCommand();
            }
        }

        #endregion Methods
    }
}
