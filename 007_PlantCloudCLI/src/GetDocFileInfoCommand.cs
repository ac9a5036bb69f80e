/*
 * Answers the server state of one project file as four texts in a fixed order: check-out time,
 * checked out by, check-out machine and last checked in by. Execute reuses the project cached on
 * CloudUtils or loads and caches it, and requires a collaboration project. It looks for the file
 * among the Misc files and then the P&ID files, and reads its DocFile from the project's document
 * service. Every early return and any logged exception answers four empty texts.
 */
using System;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using Autodesk.ProcessPower.ProjectManager;
using log4net;

namespace PlantCloudCLI
{
    /// <summary>
    /// Answers the server state of a Misc or P&amp;ID file of the project: check-out time, checked out
    /// by, check-out machine and last checked in by (empty texts when the file or project is not
    /// on a server).
    /// </summary>
    internal sealed class GetDocFileInfoCommand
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

        internal GetDocFileInfoCommand(CloudCliCommandFile file, string projectXml, string filePathOrGuid)
        {
            _file             = file;
            _projectXml       = projectXml;
            _filePathOrGuid   = filePathOrGuid;
        }

        #endregion

        #region Public Methods

        public void Execute(CloudUtils utils)
        {
            string[] result = { string.Empty, string.Empty, string.Empty, string.Empty };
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

                // A null DocFile leaves the four empty texts.
                DocFile docFile                      = CloudUtils.GetDocFile(pr.DocumentService, pnPProjectFile);
                if (docFile == null)
                    return;

                // The array is built in full before it is assigned, so an exception while
                // formatting leaves result at its four empty texts rather than a partial answer.
                // Each null field becomes an empty text, and a missing check-out time gives an
                // empty first text.
                result = new[]
                {
                    docFile.CheckedOutTime.HasValue ? StringUtils.FormatDateTimeByCurrentCulture(docFile.CheckedOutTime.Value, true, true) : string.Empty,
                    docFile.CheckedOutBy ?? string.Empty,
                    docFile.CheckOutMachine ?? string.Empty,
                    docFile.CheckedInBy ?? string.Empty,
                };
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
