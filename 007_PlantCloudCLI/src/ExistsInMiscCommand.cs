/*
 * Reports through the command file whether a given file belongs to a collaboration plant project,
 * answering True or False as text.
 */
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon.Cloud;

namespace PlantCloudCLI
{
    internal sealed class ExistsInMiscCommand
    {
        private readonly CloudCliCommandFile _file;
        private readonly string _projectXml;
        private readonly string _filePath;

        internal ExistsInMiscCommand(CloudCliCommandFile file, string projectXml, string filePath)
        {
            _file = file;
            _projectXml = projectXml;
            _filePath = filePath;
        }

        public void Execute(CloudUtils utils)
        {
            // The result starts as False, so any early return, and any exception, which is not
            // caught here, still reports False because EndCommand runs in finally.
            var result = false.ToString();
            try
            {
                //Existing files can be open already hence no need to create foreign instance of plant project
                var plantProject = utils.PlantProject ?? (utils.PlantProject = utils.LoadProject(_projectXml));
                // The project is reused from utils, or loaded from _projectXml and cached there
                // for later commands; a failed load reports False.
                if (plantProject == null)
                {
                    return;
                }
                if (false == utils.IsCollaborationProject(plantProject.ProjectFolderPath))
                {
                    return;
                }

                var projectFile = MiscUtils.GetProjectFile(plantProject, _filePath);
                // A file found by MiscUtils.GetProjectFile is the only way to report True.
                result = (projectFile != null).ToString();
            }
            finally
            {
                _file.EndCommand(result);
            }
        }
    }
}
