/*
 * Deletes data cache files (*.dcf) from the project's ACPlantTools\PlantDataManager folder that no
 * longer belong to the project. A cache file is kept when it is the current user's own cache or
 * when a file of the same name exists anywhere in the Misc part's item tree; every other .dcf file
 * at the top level of that folder is removed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using Autodesk.ProcessPower.ProjectManager;
using log4net;

namespace PlantCloudCLI
{
    internal sealed class DeleteObsoleteCachesCommand
    {
        private const string DataCacheFolder = @"ACPlantTools\PlantDataManager";

        private readonly CloudCliCommandFile _file;
        private readonly string _projectXml;

        private static ILog Log => LogHelper.Log();

        internal DeleteObsoleteCachesCommand(CloudCliCommandFile file, string projectXml)
        {
            _file = file;
            _projectXml = projectXml;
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

                // Without a Misc part there is no list of known files, so nothing is deleted.
                MiscProject projectPart = plantProject.ProjectParts["Misc"] as MiscProject;
                if (projectPart == null)
                {
                    return;
                }

                // The set uses the default ordinal comparer, so a name must match in letter case
                // to protect a file, unlike the current user's cache check below, which ignores
                // case.
                HashSet<string> existingFileNames = new HashSet<string>(utils.CollectRecursive(projectPart.ProjectItems).OfType<PnPProjectFile>().Select(o => o.Name));
                DirectoryInfo cacheDirInfo = new DirectoryInfo(Path.Combine(plantProject.ProjectFolderPath, DataCacheFolder));
                // A missing cache folder makes GetFiles throw; the catch logs it and no files are
                // deleted.
                FileInfo[] dcfFileInfos = cacheDirInfo.GetFiles("*.dcf", SearchOption.TopDirectoryOnly);

                string currentUserCacheFileName = $"PDMDataCache_{LockingInfo.Current.User}.dcf";
                // With Misc holding PDMDataCache_u2.dcf and the folder holding the caches of u1,
                // u2 and u3 while u1 is the current user, only PDMDataCache_u3.dcf is deleted.
                foreach (FileInfo fileInfo in dcfFileInfos)
                {
                    if (string.Equals(fileInfo.Name, currentUserCacheFileName, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }

                    if (existingFileNames.Contains(fileInfo.Name))
                    {
                        continue;
                    }

                    // Clearing the attributes first lets read-only caches be deleted, since
                    // File.Delete fails on read-only files; a failed delete ends the loop and
                    // leaves the later files in place.
                    File.SetAttributes(fileInfo.FullName, FileAttributes.Normal);
                    File.Delete(fileInfo.FullName);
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
