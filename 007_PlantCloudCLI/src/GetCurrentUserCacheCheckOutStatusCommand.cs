/*
 * Answers, through EndCommand, whether the current user's data cache file in the project's Misc
 * part is checked out by this user, as "True" or "False". The project is loaded once and cached on
 * CloudUtils. The Misc items are walked recursively, and the first file whose name matches ends
 * the search.
 */
using System;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using Autodesk.ProcessPower.ProjectManager;
using log4net;

namespace PlantCloudCLI
{
    /// <summary>
    /// Answers "True" when the current user's data cache file of the Misc part is checked out by
    /// this user, else "False" (also when there is no such file).
    /// </summary>
    internal sealed class GetCurrentUserCacheCheckOutStatusCommand
    {
        private readonly CloudCliCommandFile _file;
        private readonly string _projectXml;
        private static ILog Log => LogHelper.Log();

        internal GetCurrentUserCacheCheckOutStatusCommand(CloudCliCommandFile file, string projectXml)
        {
            _file = file;
            _projectXml = projectXml;
        }

        public void Execute(CloudUtils utils)
        {
            // bool.ToString gives "False", which is the answer on every path that finds nothing or
            // fails.
            string checkedOutByMe = false.ToString();
            try
            {
                var project = utils.PlantProject ?? (utils.PlantProject = utils.LoadProject(_projectXml));
                if (project == null)
                    return;

                if (project.ProjectParts[PnPProjectPartTypes.Misc.Name] is MiscProject miscPart)
                {
                    // The name joins CloudUtils.PDMDataCache, an underscore and the locking user,
                    // and ends in .dcf; the == below compares it case-sensitively.
                    var fileName = $"{CloudUtils.PDMDataCache}_{LockingInfo.Current.User}.dcf";
                    foreach (var projectItem in utils.CollectRecursive(miscPart.ProjectItems))
                    {
                        if (projectItem is PnPProjectFile file && file.Name == fileName)
                        {
                            // A null from Retry keeps "False".
                            checkedOutByMe = CloudUtils.Retry(() => utils.IsFileCheckedOutByMe(file).ToString(), 3, 30) ?? checkedOutByMe;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
            finally
            {
                _file.EndCommand(checkedOutByMe);
            }
        }
    }
}
