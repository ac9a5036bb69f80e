/*
 * Answers, as "True" or "False", whether the document server holds PT files in the Misc part of a
 * collaboration project. The project comes from the CloudUtils cache, or it is loaded and cached
 * there. Execute then signs in to the document server and downloads the head revision of the Misc
 * part. After that, ServerHasPTFiles scans the files of that refreshed part. A null project, a
 * project that is not a collaboration project, or any exception leaves the answer "False".
 * EndCommand runs in finally, so the command is always ended with a result.
 */
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;

using Autodesk.ProcessPower.ProjectManager;

using log4net;

using System;

namespace PlantCloudCLI
{
    internal sealed class HasPTFilesOnServerCommand
    {
        #region Fields

        private readonly CloudCliCommandFile _file;
        private readonly string _projectXml;

        #endregion Fields

        #region Properties

        private static ILog Log => LogHelper.Log();

        #endregion Properties

        #region Constructors

        internal HasPTFilesOnServerCommand(CloudCliCommandFile file, string projectXml)
        {
            _file = file;
            _projectXml = projectXml;
        }

        #endregion Constructors

        #region Methods

        public void Execute(CloudUtils utils)
        {
            // Default answer, kept on every early return and on any caught exception.
            string hasPTFilesOnServer = false.ToString();
            try
            {
                // Loads from XML only when utils holds no project, and stores the loaded one so
                // later commands skip the load.
                PlantProject plantProject = utils.PlantProject ?? (utils.PlantProject = utils.LoadProject(_projectXml));
                if (plantProject == null)
                    return;

                if (!utils.IsCollaborationProject(plantProject.ProjectFolderPath))
                    return;

                DownloadMiscDatabase(plantProject);

                hasPTFilesOnServer = ServerHasPTFiles(plantProject).ToString();
            }
            catch (Exception e1)
            {
                // Only inner exceptions are logged, walking the chain to the innermost one. The
                // outermost exception itself produces no log entry.
                while (e1.InnerException != null)
                {
                    e1 = e1.InnerException;
                    Log.Error(e1.Message, e1);
                }
            }
            finally
            {
                _file.EndCommand(hasPTFilesOnServer);
            }
        }

        /// <summary>
        /// Signs in when not already signed in, then downloads the head revision of each part named
        /// "Misc" and clears that part's cache afterwards.
        /// </summary>
        private static void DownloadMiscDatabase(PlantProject project)
        {
            DocumentServer documentServer = project.DocumentService;

            // signin to dataserver
            string url = documentServer.SignInUrl;
            // LogIn runs even when already signed in, and its result is used only by the SignIn
            // call below.
            DocLogIn loginData = documentServer.LogIn();

            if (!documentServer.SignedIn)
            {
                documentServer.SignIn(loginData, url);
            }

            // get the current misc database version from dataserver
            foreach (Project projectPart in project.ProjectParts)
            {
                if (projectPart.PartName != "Misc")
                    continue;

                // The sync-conflicts output is discarded and the default cancellation token is
                // passed, so the download cannot be cancelled from here.
                documentServer.DownloadHeadRevision(projectPart, false, false, null, out _, default);
                projectPart.ClearCache();
            }
        }

        /// <summary>
        /// Returns true at the first Misc file that lies in a PT zip path, is a PT file, and whose
        /// head revision on the server is not deleted. Returns false when no file qualifies or when
        /// there is no Misc part.
        /// </summary>
        private static bool ServerHasPTFiles(PlantProject project)
        {
            // Built from the project folder, so IsPathInZip judges each absolute file path against
            // that folder.
            PTZipFileManager zipFileManager = new PTZipFileManager(project.ProjectFolderPath);
            DocumentServer documentServer = project.DocumentService;

            foreach (Project projectPart in project.ProjectParts)
            {
                if (projectPart.PartName != "Misc")
                    continue;
                
                foreach (PnPProjectFile projectFile in projectPart.ProjectFiles)
                {
                    string filePath = projectFile.AbsoluteFileName;
                    if (zipFileManager.IsPathInZip(filePath) && PTZipFileManager.IsPTFile(filePath) && 
                        !documentServer.IsHeadRevisionDeleted(projectFile))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        #endregion Methods
    }
}
