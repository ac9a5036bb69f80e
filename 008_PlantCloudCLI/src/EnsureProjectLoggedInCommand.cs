using FenroNor.PlantToolsCommon.Cloud;

namespace PlantCloudCLI
{
    /// <summary>
    /// Command to ensure the project is logged into Vault/Cloud.
    /// Executes on AutoCAD's main thread via context menu callback.
    /// </summary>
    internal sealed class EnsureProjectLoggedInCommand
    {
        private readonly CloudCliCommandFile _file;
        private readonly string _projectXml;

        public EnsureProjectLoggedInCommand(CloudCliCommandFile file, string projectXml)
        {
            _file = file;
            _projectXml = projectXml;
        }

        public void Execute(CloudUtils utils)
        {
            // Any exception other than a login failure propagates, and EndCommand reports
            // False from the finally block.
            var retVal = false;
            try
            {
                // Simply loading the project ensures we're logged in
                utils.PlantProject = utils.LoadProject(_projectXml);
                retVal = true;
            }
            catch (CloudLoginFailedException)
            {
                retVal = false;
            }
            finally
            {
                // Always runs, so the caller gets "True" or "False" even when the load throws.
                _file.EndCommand(retVal.ToString());
            }
        }
    }
}
