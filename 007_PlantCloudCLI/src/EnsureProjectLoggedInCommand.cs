/*
 * Loads the project described by the XML into the shared CloudUtils and ends the command with
 * "True" or "False" for whether that load got through. The project is loaded again every time,
 * even when utils already holds one. It replaces the held project, which the other commands then
 * reuse instead of loading their own.
 */
using FenroNor.PlantToolsCommon.Cloud;


namespace PlantCloudCLI
{
    internal sealed class EnsureProjectLoggedInCommand
    {
        #region Fields

        private readonly CloudCliCommandFile _file;
        private readonly string _projectXml;

        #endregion Fields

        #region Constructors

        public EnsureProjectLoggedInCommand(CloudCliCommandFile file, string projectXml)
        {
            _file = file;
            _projectXml = projectXml;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Reports "False" for a login failure and for any other exception, which still
        /// propagates, but EndCommand runs first.
        /// </summary>
        public void Execute(CloudUtils utils)
        {
            bool loggedIn = false;
            try
            {
                // A null project from LoadProject still counts as logged in, because only a thrown
                // exception keeps loggedIn false.
                utils.PlantProject = utils.LoadProject(_projectXml);
                loggedIn = true;
            }
            catch (CloudLoginFailedException)
            {
                loggedIn = false;
            }
            finally
            {
                _file.EndCommand(loggedIn.ToString());
            }
        }

        #endregion Methods
    }
}
