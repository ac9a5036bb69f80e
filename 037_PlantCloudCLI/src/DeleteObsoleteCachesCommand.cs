/*
 * Deletes data cache files (*.dcf) in the project's PlantDataManager folder that belong neither to
 * the current user nor to a file registered under the project's Misc part. It first gathers the
 * names of all PnPProjectFile items found recursively in Misc. It then compares each cache file
 * name in the top folder against that set. No collaboration-project check is made before deleting.
 */
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using Autodesk.ProcessPower.ProjectManager;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PlantCloudCLI
{
    internal sealed class DeleteObsoleteCachesCommand
    {
        /// <summary>
        /// Relative to the project folder. GetFiles throws when this folder is missing, which ends
        /// the command with the exception and its inner exceptions logged.
        /// </summary>
        private const string DataCacheFolder = @"ACPlantTools\PlantDataManager";

        private readonly CloudCliCommandFile _file;
        private readonly string _projectXml;

        private static log4net.ILog Log => LogHelper.Log();

        internal DeleteObsoleteCachesCommand(CloudCliCommandFile file, string projectXml)
        {
            _file = file;
            _projectXml = projectXml;
        }

        public void Execute(CloudUtils utils)
        {
            try
            {
                var plantProject = utils.PlantProject ??= utils.LoadProject(_projectXml);
                if (plantProject == null)
                    return;

                // When the Misc part is not a MiscProject, nothing is deleted.
                if (plantProject.ProjectParts["Misc"] is MiscProject mp)
                {
                    var pnpFileNames = new HashSet<string>(utils.CollectRecursive(mp.ProjectItems).OfType<PnPProjectFile>().Select(o => o.Name));
                    var dcfDirInfo = new DirectoryInfo(Path.Combine(plantProject.ProjectFolderPath, DataCacheFolder));
                    var dcfFileInfos = dcfDirInfo.GetFiles("*.dcf", SearchOption.TopDirectoryOnly);
                    // The current user's cache, named like PDMDataCache_<user>.dcf, is kept. That
                    // comparison ignores case, while the HashSet lookup uses the default
                    // case-sensitive comparer.
                    var dcfFileNameCurrentUser = "PDMDataCache_" + LockingInfo.Current.User + ".dcf";
                    foreach (var dcfFileInfo in dcfFileInfos)
                    {
                        if (!string.Equals(dcfFileInfo.Name, dcfFileNameCurrentUser, StringComparison.OrdinalIgnoreCase) &&
                            !pnpFileNames.Contains(dcfFileInfo.Name))
                        {
                            // Attributes are reset first because File.Delete throws on a read-only
                            // file. An exception anywhere in the loop ends it, so later files stay
                            // in place.
                            File.SetAttributes(dcfFileInfo.FullName, FileAttributes.Normal);
                            File.Delete(dcfFileInfo.FullName);
                        }
                    }
                }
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
                _file.EndCommand();
            }
        }
    }
}
