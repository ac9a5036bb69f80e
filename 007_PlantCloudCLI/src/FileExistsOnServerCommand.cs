/*
 * Reports through the command file whether a plant project's file exists on the cloud server. It
 * uses the same project reuse and collaboration checks as ExistsInMiscCommand, then adds a server
 * query made through CloudUtils.Retry.
 */
using System;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon.Cloud;

namespace PlantCloudCLI
{
    internal sealed class FileExistsOnServerCommand
    {
        private readonly CloudCliCommandFile _file;
        private readonly string _projectXml;
        private readonly string _filePath;

        private static log4net.ILog Log
        {
            get { return LogHelper.Log(); }
        }

        internal FileExistsOnServerCommand(CloudCliCommandFile file, string projectXml, string filePath)
        {
            _file = file;
            _projectXml = projectXml;
            _filePath = filePath;
        }

        public void Execute(CloudUtils utils)
        {
            // False stays unless the server query returns; a missing project, a folder that is not
            // a collaboration project or an unknown file each leave it unchanged.
            var result = false.ToString();
            try
            {
                //Existing files can be open already hence no need to create foreign instance of plant project
                var plantProject = utils.PlantProject ?? (utils.PlantProject = utils.LoadProject(_projectXml));
                if (plantProject == null)
                {
                    return;
                }
                if (false == utils.IsCollaborationProject(plantProject.ProjectFolderPath))
                {
                    return;
                }

                var projectFile = MiscUtils.GetProjectFile(plantProject, _filePath);
                if (null == projectFile)
                {
                    return;
                }
                try
                {
                    // The string returned through CloudUtils.Retry replaces False only when Retry
                    // completes without throwing.
                    result = CloudUtils.Retry(() => CloudUtils.FileExistsOnServer(projectFile).ToString(), 3, 30);
                }
                catch (Exception e)
                {
                    // Only inner exceptions are logged, starting with the first one. A failure
                    // with no inner exception leaves no log entry, and the result stays False.
                    while (e.InnerException != null)
                    {
                        e = e.InnerException;
                        Log.Error(e.Message, e);
                    }
                }
            }
            finally
            {
                // EndCommand runs even when an exception from project loading escapes, since only
                // the server query is wrapped in a catch.
                _file.EndCommand(result);
            }
        }
    }
}
