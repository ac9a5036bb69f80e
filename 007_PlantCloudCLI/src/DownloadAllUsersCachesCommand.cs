/*
 * Downloads from the collaboration server the head revision of every data-cache file in the
 * project's Misc part, including the current user's own. Execute loads the project or reuses the
 * one cached on CloudUtils, passes each project part to the download helper, and ends the command
 * file in finally whatever happens. Exceptions and their inner exceptions are logged and not
 * rethrown.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using Autodesk.ProcessPower.DataObjects.Synchronization;
using Autodesk.ProcessPower.ProjectManager;
using log4net;

namespace PlantCloudCLI
{
    internal sealed class DownloadAllUsersCachesCommand
    {
        private readonly CloudCliCommandFile _file;
        private readonly string _projectXml;

        internal DownloadAllUsersCachesCommand(CloudCliCommandFile file, string projectXml)
        {
            _file = file;
            _projectXml = projectXml;
        }

        private static ILog Log => LogHelper.Log();

        public void Execute(CloudUtils utils)
        {
            try
            {
                // A null load ends the command; finally still calls EndCommand.
                PlantProject? plantProject = utils.PlantProject ??= utils.LoadProject(_projectXml);

                if (plantProject == null)
                    return;

                DocumentServer documentServer = plantProject.DocumentService;
                // Every part is passed in, but the helper returns at once for any part not named
                // Misc.
                foreach (Project part in plantProject.ProjectParts)
                {
                    DownloadAllUsersDataCaches(part, documentServer, utils);
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception.Message, exception);
                while (exception.InnerException != null)
                {
                    exception = exception.InnerException;
                    Log.Error(exception.Message, exception);
                }
            }
            finally
            {
                _file.EndCommand();
            }
        }

        private static void DownloadAllUsersDataCaches(Project part, DocumentServer documentServer, CloudUtils utils)
        {
            if (part.PartName != "Misc") return;
            // The Misc item tree is walked recursively, so files in sub-folders are included.
            foreach (PnPProjectItem item in utils.CollectRecursive(part.ProjectItems))
            {
                if (item is not PnPProjectFile file) continue;

                // Both tests are substring checks, so a name like PDMDataCache_x.dcf.bak also
                // qualifies; files the server does not report as downloadable are skipped.
                if (file.Name.Contains("PDMDataCache_") && file.Name.Contains(".dcf") &&
                    utils.AvailableForDownload(documentServer, file))
                {
                    // Each file gets its own download call with a single-GUID collection, wrapped
                    // in CloudUtils.Retry.
                    StringCollection files = new() { file.Guid };
                    CloudUtils.Retry(() =>
                        {
                            documentServer.DownloadHeadRevision(file.OwnerProject, files, true, null, out _);
                            return true;
                        }
                    );
                }
            }
        }
    }
}
