using System;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon.Cloud;
using Autodesk.ProcessPower.ProjectManager;
using log4net;

namespace PlantCloudCLI
{
    /// <summary>
    /// Answers since when a Misc or P&amp;ID file of the project is checked out on the server (in the
    /// current culture); empty when it is not checked out, or when the file or project is not on a
    /// server.
    /// </summary>
    internal sealed class GetCheckedOutTimeCommand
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

        internal GetCheckedOutTimeCommand(CloudCliCommandFile file, string projectXml, string filePathOrGuid)
        {
            _file             = file;
            _projectXml       = projectXml;
            _filePathOrGuid   = filePathOrGuid;
        }

        #endregion

        #region Public Methods

        public void Execute(CloudUtils utils)
        {
            string result = string.Empty;
            try
            {
                PlantProject pr                      = utils.PlantProject ?? (utils.PlantProject = utils.LoadProject(_projectXml));
                if (pr == null)
                    return;

                if (!utils.IsCollaborationProject(pr.ProjectFolderPath))
                    return;

                PnPProjectFile pnPProjectFile        = MiscUtils.GetProjectFile(pr, _filePathOrGuid) ??
                                                       PnIdUtils.GetProjectFile(pr, _filePathOrGuid);
                if(pnPProjectFile == null)
                    return;

                result                               = CloudUtils.Retry(() => utils.GetCheckedOutTime(pnPProjectFile), 3, 30) ?? string.Empty;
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

        #endregion
    }
}
