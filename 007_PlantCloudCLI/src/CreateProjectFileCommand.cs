/*
 * Adds one file to the Misc part of the loaded project. The project is taken from the shared
 * CloudUtils cache or loaded from the given XML, and the call does nothing for a missing project
 * or for one that is not a collaboration project. Errors are logged along with every inner
 * exception.
 */
using System;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using Autodesk.ProcessPower.PnP3dObjects;
using Autodesk.ProcessPower.ProjectManager;
using log4net;

namespace PlantCloudCLI
{
    internal sealed class CreateProjectFileCommand
    {
        private readonly CloudCliCommandFile _file;
        private readonly string _projectXml;
        private readonly string _filePath;

        private static ILog Log => LogHelper.Log();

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
                PlantProject plantProject = utils.PlantProject ??= utils.LoadProject(_projectXml);
                if (plantProject == null)
                {
                    return;
                }

                if (!utils.IsCollaborationProject(plantProject.ProjectFolderPath))
                {
                    return;
                }

                MiscUtils.CreateProjectFile(plantProject, _filePath, null);
            }
            catch (Exception ex)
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
                // Runs in finally, so completion is reported after the early returns and after a
                // logged failure alike.
                _file.EndCommand();
            }
        }
    }
}
