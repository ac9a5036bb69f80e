using Autodesk.ProcessPower.ProjectManager;
using System;
using FenroNor.PlantToolsCommon.Cloud;
using FenroNor.PlantToolLogger;
using log4net;

namespace PlantCloudCLI
{
    /// <summary>
    /// Command to check if a file is checked out by the current user.
    /// Executes on AutoCAD's main thread via context menu callback.
    /// </summary>
    internal sealed class IsFileCheckedOutByMeCommand
    {
        private readonly CloudCliCommandFile _file;
        private readonly string _projectXml;
        private readonly string _filePathOrGuid;
        private static ILog Log => LogHelper.Log();

        internal IsFileCheckedOutByMeCommand(CloudCliCommandFile file, string projectXml, string filePathOrGuid)
        {
            _file = file;
            _projectXml = projectXml;
            _filePathOrGuid = filePathOrGuid;
        }

        public void Execute(CloudUtils utils)
        {
            // Starts as "False" so every early return and every swallowed failure reports False to
            // the caller.
            var returnValue = false.ToString();
            try
            {
                // Reuses the project cached on utils; only loads from XML and caches it when none
                // is loaded yet.
                var project = utils.PlantProject
                              ?? (utils.PlantProject = utils.LoadProject(_projectXml));

                if (project == null)
                    return;

                if (!utils.IsCollaborationProject(project.ProjectFolderPath))
                    return;

                // Looks in the Misc part first, then the P&ID part; a value found in neither
                // leaves the result False.
                var file = MiscUtils.GetProjectFile(project, _filePathOrGuid)
                           ?? PnIdUtils.GetProjectFile(project, _filePathOrGuid);

                if (file == null)
                    return;

                try
                {
                    // Retries the server query; the arguments are passed straight to
                    // CloudUtils.Retry.
                    returnValue = CloudUtils.Retry(() => utils.IsFileCheckedOutByMe(file).ToString(), 3, 30);
                }
                catch (Exception e)
                {
                    //unable to check whether the file is checkedout by me, meaning it is checkedout by someone else
                    while (e.InnerException != null)
                    {
                        e = e.InnerException;
                        Log.Error(e.Message, e);
                    }
                }
            }
            finally
            {
                // Runs on every path, including early returns, so the caller always receives an
                // answer.
                _file.EndCommand(returnValue);
            }
        }
    }
}
