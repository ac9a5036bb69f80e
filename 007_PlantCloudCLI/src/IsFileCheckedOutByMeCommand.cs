/*
 * Reports, as "True" or "False", whether the current user has a given project file checked out.
 * The file is looked up by path or GUID, first in the Misc part and then in the PnId part. The
 * project comes from the CloudUtils cache or is loaded and cached. A missing project, a project
 * that is not a collaboration project, or an unknown file gives "False" without querying the
 * server.
 */
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;

using Autodesk.ProcessPower.ProjectManager;

using log4net;

using System;

namespace PlantCloudCLI
{
    internal sealed class IsFileCheckedOutByMeCommand
    {
        #region Fields

        private readonly CloudCliCommandFile _file;
        private readonly string _filePathOrGuid;
        private readonly string _projectXml;

        #endregion Fields

        #region Properties

        private static ILog Log => LogHelper.Log();

        #endregion Properties

        #region Constructors

        internal IsFileCheckedOutByMeCommand(CloudCliCommandFile file, string projectXml, string filePathOrGuid)
        {
            _file = file;
            _projectXml = projectXml;
            _filePathOrGuid = filePathOrGuid;
        }

        #endregion Constructors

        #region Methods

        public void Execute(CloudUtils utils)
        {
            string isCheckedOutByMe = false.ToString();
            try
            {
                PlantProject plantProject = utils.PlantProject ?? (utils.PlantProject = utils.LoadProject(_projectXml));
                if (plantProject == null)
                    return;

                if (!utils.IsCollaborationProject(plantProject.ProjectFolderPath))
                    return;

                // check if file is a misc file
                PnPProjectFile projectFile = MiscUtils.GetProjectFile(plantProject, _filePathOrGuid) ?? PnIdUtils.GetProjectFile(plantProject, _filePathOrGuid);

                // A null result here means neither the Misc part nor the PnId part has the file.
                if (projectFile == null)
                {
                    return;
                }

                try
                {
                    // Only this server query runs inside a catch. Exceptions from loading the
                    // project or looking up the file propagate to the caller after EndCommand has
                    // reported "False".
                    isCheckedOutByMe = CloudUtils.Retry(() => utils.IsFileCheckedOutByMe(projectFile).ToString(), 3, 30);
                }
                catch (Exception e1)
                {
                    // Only inner exceptions are logged. The outermost exception is not logged, and
                    // the result stays "False".
                    while (e1.InnerException != null)
                    {
                        e1 = e1.InnerException;
                        Log.Error(e1.Message, e1);
                    }
                }
            }
            finally
            {
                _file.EndCommand(isCheckedOutByMe);
            }
        }

        #endregion Methods
    }
}
