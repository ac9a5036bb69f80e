/*
 * Looks up folders and files in the project part named "PnId", the counterpart of the Misc lookups
 * in MiscUtils. IsFileCheckedOutByMeCommand uses GetProjectFile as its fallback when the Misc part
 * has no match. Files are found by GUID or path; folders are found by path only.
 */
using Autodesk.ProcessPower.ProjectManager;

using System;
using System.Linq;

namespace PlantCloudCLI
{
    internal static class PnIdUtils
    {
        #region Methods

        public static PnPProjectFolder GetProjectFolder(PlantProject project, string folderPath)
        {
            return FindProjectFolderByPath(GetPnIdPart(project), folderPath);
        }

        /// <summary>
        /// Runs three passes over all folders, comparing ordinally and ignoring case: relative
        /// path, then locally resolved path, then absolute path. A match in an earlier pass wins
        /// over any folder that would only match in a later pass.
        /// </summary>
        private static PnPProjectFolder FindProjectFolderByPath(Project part, string folderPath)
        {
            var projectFolders = part.GetProjectItemsByType("FOLDER").OfType<PnPProjectFolder>().ToList();

            foreach (PnPProjectFolder projectFolder in projectFolders)
            {
                if (string.Compare(projectFolder.RelativeFolderPath, folderPath, StringComparison.OrdinalIgnoreCase) == 0)
                    return projectFolder;
            }

            foreach (PnPProjectFolder projectFolder in projectFolders)
            {
                if (string.Compare(part.GetLocalResolvedFolderPath(projectFolder), folderPath, StringComparison.OrdinalIgnoreCase) == 0)
                    return projectFolder;
            }

            foreach (PnPProjectFolder projectFolder in projectFolders)
            {
                if (string.Compare(projectFolder.AbsoluteFolderPath, folderPath, StringComparison.OrdinalIgnoreCase) == 0)
                    return projectFolder;
            }

            return null;
        }

        public static PnPProjectFile GetProjectFile(PlantProject project, string filePathOrGuid)
        {
            if (string.IsNullOrEmpty(filePathOrGuid))
                return null;
            Project part = GetPnIdPart(project);
            // A GUID is resolved by item lookup, and a hit that is not a file yields null. Any
            // other string is treated as a path.
            return CloudUtils.IsGuid(filePathOrGuid) ? part.GetProjectItem(filePathOrGuid) as PnPProjectFile : part?.FindProjectFileByPath(filePathOrGuid);
        }

        public static Project GetPnIdPart(PlantProject project)
        {
            // Indexes the parts by the name "PnId".
            return project?.ProjectParts["PnId"];
        }

        #endregion Methods
    }
}
