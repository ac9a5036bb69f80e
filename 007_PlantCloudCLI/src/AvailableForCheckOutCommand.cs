/*
 * Asks the document server whether one project file can be checked out and reports the answer
 * through the command file. Execute reuses or loads the project held by CloudUtils, resolves the
 * file by path or GUID through MiscUtils and then PnIdUtils, and runs the check through
 * CloudUtils.Retry. The answer travels as the text of a bool.
 */
using System;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon.Cloud;
using Autodesk.ProcessPower.ProjectManager;
using log4net;

namespace PlantCloudCLI
{
    internal sealed class AvailableForCheckOutCommand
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

        internal AvailableForCheckOutCommand(CloudCliCommandFile file, string projectXml, string filePathOrGuid)
        {
            _file             = file;
            _projectXml       = projectXml;
            _filePathOrGuid   = filePathOrGuid;
        }

        #endregion

        #region Public Methods

        public void Execute(CloudUtils utils)
        {
            // Starts as "False", so every early return and every failure of the check reports
            // False instead of leaving the result unset.
            string availableForCheckout = false.ToString();
            try
            {
                // Get loaded project if available, else load project from XML.
                PlantProject pr                      = utils.PlantProject ?? (utils.PlantProject = utils.LoadProject(_projectXml));
                if (pr == null)
                    return;

                if (!utils.IsCollaborationProject(pr.ProjectFolderPath))
                    return;

                PnPProjectFile pnPProjectFile        = MiscUtils.GetProjectFile(pr, _filePathOrGuid) ??
                                                       PnIdUtils.GetProjectFile(pr, _filePathOrGuid);
                if(pnPProjectFile == null)
                    return;

                DocumentServer docServer             = pr.DocumentService;
                try
                {
                    // A successful check overwrites the default with "True" or "False" from
                    // bool.ToString.
                    availableForCheckout             = CloudUtils.Retry(() => utils.AvailableForCheckOut(docServer, pnPProjectFile).ToString(), 3, 30);
                }
                catch (Exception ex)
                {
                    // Exceptions from the check end here, so the outer finally still sends
                    // whatever result was set, normally the default.
                    while (ex.InnerException != null)
                    {
                        ex = ex.InnerException;
                        Log.Error(ex.Message, ex);
                    }
                }
            }
            finally
            {
                _file.EndCommand(availableForCheckout);
            }
        }

        #endregion
    }
}
