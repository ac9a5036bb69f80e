/*
 * Reports whether the cloud project's Misc part holds at least one .pt file that lies inside the
 * project's zip area and whose head revision on the server is not deleted. Execute takes the
 * project cached on CloudUtils, or loads it from the XML and caches it there. It ends with "False"
 * for a missing or non-collaboration project. Otherwise it downloads the Misc part first, so the
 * following file scan reads the refreshed local copy. Any exception is logged and swallowed, and
 * EndCommand runs from finally in every case.
 */
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using Autodesk.ProcessPower.DataObjects.Synchronization;
using Autodesk.ProcessPower.ProjectManager;
using log4net;
using System;
using System.Threading;

namespace PlantCloudCLI
{
    /// <summary>
    /// Command to check if server has any .pt files.
    /// Executes on AutoCAD's main thread via context menu callback.
    /// </summary>
    internal sealed class HasPTFilesOnServerCommand
    {
        private readonly CloudCliCommandFile _file;
        private readonly string _projectXml;
        private static ILog Log => LogHelper.Log();

        internal HasPTFilesOnServerCommand(CloudCliCommandFile file, string projectXml)
        {
            _file = file;
            _projectXml = projectXml;
        }

        public void Execute(CloudUtils utils)
        {
            // Starts as "False", so every early return and every caught exception report that text
            // to the command file.
            var returnValue = false.ToString();
            try
            {
                // The assignment inside ?? stores a freshly loaded project on utils, so later
                // commands that share this CloudUtils reuse it instead of loading again.
                var project = utils.PlantProject
                              ?? (utils.PlantProject = utils.LoadProject(_projectXml));

                if (project == null)
                    return;

                if (!utils.IsCollaborationProject(project.ProjectFolderPath))
                    return;

                // Must run before ServerHasPTFiles, which only walks the Misc part's ProjectFiles
                // as they stand after this download and cache clear.
                DownloadMiscDatabase(project);
                returnValue = ServerHasPTFiles(project).ToString();
            }
            catch (Exception e)
            {
                while (e.InnerException != null)
                {
                    e = e.InnerException;
                    Log.Error(e.Message, e);
                }
            }
            finally
            {
                _file.EndCommand(returnValue);
            }
        }

        /// <summary>
        /// Signs in only when the service is not already signed in, using the login object from
        /// LogIn and the sign-in URL read beforehand. It then downloads the head revision of the
        /// first part named "Misc", clears that part's cache and stops. If no part has that name,
        /// nothing is downloaded.
        /// </summary>
        private static void DownloadMiscDatabase(PlantProject project)
        {
            var documentService = project.DocumentService;
            var signInUrl = documentService.SignInUrl;
            var docLogIn = documentService.LogIn();
            if (!documentService.SignedIn)
                documentService.SignIn(docLogIn, signInUrl);

            foreach (Project projectPart in project.ProjectParts)
            {
                if (projectPart.PartName == "Misc")
                {
                    var syncConflicts = new PnPSyncConflicts();
                    // A default CancellationToken can never be cancelled, so the download is not
                    // cut short from here.
                    documentService.DownloadHeadRevision(projectPart, false, false, null, ref syncConflicts, new CancellationToken());
                    projectPart.ClearCache();
                    return;
                }
            }
        }

        /// <summary>
        /// Returns true at the first Misc file that passes all three tests in order: its path lies
        /// in the project's zip area, IsPTFile accepts it, and the server does not report its head
        /// revision as deleted. Because of &amp;&amp;, the server query runs only for files that
        /// pass both local checks. A .pt file that is deleted on the server is skipped, so a Misc
        /// part holding only such files gives false.
        /// </summary>
        private static bool ServerHasPTFiles(PlantProject project)
        {
            var zipFileManager = new PTZipFileManager(project.ProjectFolderPath);
            var docService = project.DocumentService;

            foreach (Project projectPart in project.ProjectParts)
            {
                if (projectPart.PartName == "Misc")
                {
                    foreach (PnPProjectFile projectFile in projectPart.ProjectFiles)
                    {
                        var filePath = projectFile.AbsoluteFileName;
                        if (zipFileManager.IsPathInZip(filePath) && PTZipFileManager.IsPTFile(filePath) && !docService.IsHeadRevisionDeleted(projectFile))
                            return true;
                    }
                }
            }
            return false;
        }
    }
}
