/*
 * Downloads from the collaboration server the head revision of the data-cache files found in the
 * project's Misc part, except the one named for the user from LockingInfo. Execute loads the
 * project or reuses the one cached on CloudUtils, sends each project part to the helper, logs any
 * exception along with its inner exceptions, and ends the command file in finally.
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
    internal sealed class DownloadOtherUsersCachesCommand
    {
        private readonly CloudCliCommandFile _file;
        private readonly string _projectXml;

        internal DownloadOtherUsersCachesCommand(CloudCliCommandFile file, string projectXml)
        {
            _file = file;
            _projectXml = projectXml;
        }

        private static ILog Log => LogHelper.Log();

        public void Execute(CloudUtils utils)
        {
            try
            {
                PlantProject? plantProject = utils.PlantProject ??= utils.LoadProject(_projectXml);

                if (plantProject == null)
                    return;

                DocumentServer documentServer = plantProject.DocumentService;
                foreach (Project part in plantProject.ProjectParts)
                {
                    DownloadOtherUsersDataCaches(part, documentServer, utils);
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

        private static void DownloadOtherUsersDataCaches(Project part, DocumentServer documentServer, CloudUtils utils)
        {
            // Read once for every part, before the Misc test.
            string user = LockingInfo.Current.User;

            // Parts other than Misc are skipped.
            if (part.PartName != "Misc") return;
            foreach (PnPProjectItem item in utils.CollectRecursive(part.ProjectItems))
            {
                if (item is not PnPProjectFile file) continue;
                
                // The exclusion is an exact, case-sensitive match on PDMDataCache_<user>.dcf. With
                // user X, PDMDataCache_X.dcf is skipped, while PDMDataCache_Y.dcf is downloaded if
                // the server reports it available; a name that differs only in case is not
                // excluded.
                if (!file.Name.Equals($"PDMDataCache_{user}.dcf") && file.Name.Contains("PDMDataCache_") &&
                    file.Name.Contains(".dcf") &&
                    utils.AvailableForDownload(documentServer, file))
                {
                    // One download call per file, with a collection holding only its GUID and
                    // retried through CloudUtils.Retry.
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
