/*
 * Loads the project from its XML into the shared CloudUtils and returns that XML when a project
 * came back, or null otherwise. Every outcome also ends the command with a status text: "OK",
 * "LoginFailed" or "Failed". The loaded project replaces any project already held by utils.
 */
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon.Cloud;

using log4net;

using System;

namespace PlantCloudCLI
{
    internal sealed class LoadProjectCommand
    {
        #region Fields

        private readonly CloudCliCommandFile _file;
        private readonly string _projectXml;

        #endregion Fields

        #region Properties

        private static ILog Log => LogHelper.Log();

        #endregion Properties

        #region Constructors

        public LoadProjectCommand(CloudCliCommandFile file, string projectXml)
        {
            _file = file;
            _projectXml = projectXml;
        }

        #endregion Constructors

        #region Methods

        public string Execute(CloudUtils utils)
        {
            string loadStatus = "OK";
            try
            {
                utils.PlantProject = utils.LoadProject(_projectXml);

                // A null project still ends the command with "OK"; only the returned null tells
                // the caller nothing was loaded.
                return utils.PlantProject == null ? null : _projectXml;
            }
            catch (CloudLoginFailedException)
            {
                // A login failure is not logged or rethrown. The caller gets null, just as for a
                // null project, but the status tells the two cases apart.
                loadStatus = "LoginFailed";
                return null;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                loadStatus = "Failed";
                throw;
            }
            finally
            {
                // Runs before the rethrow, so unexpected errors end the command with "Failed".
                _file.EndCommand(loadStatus);
            }
        }

        #endregion Methods
    }
}
