using System;
using FenroNor.PlantToolsCommon.Cloud;
using FenroNor.PlantToolLogger;
using log4net;

namespace PlantCloudCLI
{
    /// <summary>
    /// Command to load the project from Cloud XML.
    /// Executes on AutoCAD's main thread via context menu callback.
    /// </summary>
    internal sealed class LoadProjectCommand
    {
        private readonly CloudCliCommandFile _file;
        private readonly string _projectXml;
        private static ILog Log => LogHelper.Log();

        public LoadProjectCommand(CloudCliCommandFile file, string projectXml)
        {
            _file = file;
            _projectXml = projectXml;
        }

        public string Execute(CloudUtils utils)
        {
            // The status written to the command file is separate from the return value: "OK" with
            // the XML, "OK" with null when no project loads, "LoginFailed" with null, or "Failed"
            // when loading throws.
            var retVal = "OK";
            try
            {
                utils.PlantProject = utils.LoadProject(_projectXml);
                // The caller sees the XML only when a project actually loaded.
                return utils.PlantProject == null ? null : _projectXml;
            }
            catch (CloudLoginFailedException)
            {
                retVal = "LoginFailed";
                return null;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                retVal = "Failed";
                throw;
            }
            finally
            {
                _file.EndCommand(retVal);
            }
        }
    }
}
