/*
 * Adds one project file to the collaboration server as a command run against a shared CloudUtils.
 * Execute reuses the project already held in utils.PlantProject, or loads it from the stored XML
 * and keeps it there for later commands. It stops quietly when there is no project or the folder
 * is not a collaboration project, and otherwise resolves the file by path or GUID through
 * MiscUtils, then PnIdUtils.
 */
using System;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon.Cloud;
using Autodesk.ProcessPower.ProjectManager;
using log4net;

namespace PlantCloudCLI
{
    internal sealed class AddFileToServerCommand
    {
        #region Private Variables

        private readonly CloudCliCommandFile _file;
        private readonly string _projectXml;
        private readonly string _filePathOrGuid;
        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// filePathOrGuid may be a file path or a GUID string; it is resolved only when Execute
        /// runs, against whichever project utils holds then.
        /// </summary>
        internal AddFileToServerCommand(CloudCliCommandFile file, string projectXml, string filePathOrGuid)
        {
            _file             = file;
            _projectXml       = projectXml;
            _filePathOrGuid   = filePathOrGuid;
        }

        #endregion

        #region Public Methods

        public void Execute(CloudUtils utils)
        {
            try
            {
                // Get loaded project if available, else load project from XML.
                PlantProject pr = utils.PlantProject ?? (utils.PlantProject = utils.LoadProject(_projectXml));
                if (pr == null)
                    return;

                if (!utils.IsCollaborationProject(pr.ProjectFolderPath))
                    return;

                PnPProjectFile pnPProjectFile = MiscUtils.GetProjectFile(pr, _filePathOrGuid) ??
                                                PnIdUtils.GetProjectFile(pr, _filePathOrGuid);
                utils.AddFileToServer(pnPProjectFile);
            }
            catch (Exception ex)
            {
                // The exception and each of its inner exceptions are logged.
                Log.Error(ex.Message, ex);
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    Log.Error(ex.Message, ex);
                }
            }
            finally
            {
                // Runs on every exit, including the early returns and caught failures, so the
                // command file is always told the command ended.
                _file.EndCommand();
            }
        }

        #endregion
    }
}
