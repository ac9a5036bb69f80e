/*
 * Creates one project file entry through MiscUtils for the given path. It uses the project cached
 * on the shared CloudUtils or, if none is cached, the one loaded from the given project XML. A
 * missing project or a non-collaboration project ends the command without work. Any exception is
 * logged with each inner exception, and the finally block ends the command on every path,
 * including the early returns.
 */
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon.Cloud;
using FenroNor.PlantToolsCommon;

namespace PlantCloudCLI
{
    internal sealed class CreateProjectFileCommand
    {
        private readonly CloudCliCommandFile _file;
        private readonly string _projectXml;
        private readonly string _filePath;

        private static log4net.ILog Log => LogHelper.Log();

        internal CreateProjectFileCommand(CloudCliCommandFile file, string projectXml, string filePath)
        {
            _file = file;
            _projectXml = projectXml;
            _filePath = filePath;
        }

        public void Execute(CloudUtils utils)
        {
            try
            {
                var plantProject = utils.PlantProject ??= utils.LoadProject(_projectXml);
                if (plantProject == null)
                    return;
                if (!utils.IsCollaborationProject(plantProject.ProjectFolderPath))
                    return;

                MiscUtils.CreateProjectFile(plantProject, _filePath);
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    Log.Error(ex.Message, ex);
                }
            }
            finally
            {
                _file.EndCommand();
            }
        }
    }
}
