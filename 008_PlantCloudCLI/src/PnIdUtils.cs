/*
 * Lookups in a Plant project's "PnId" part. GetProjectFile treats its argument as a GUID or a
 * path, chosen by CloudUtils.IsGuid, just as the Misc lookups do. GetProjectFolder tries three
 * path forms of each folder, ignoring case, and returns the first match.
 */
using Autodesk.ProcessPower.ProjectManager;
using System;
using System.Linq;

namespace PlantCloudCLI
{
    internal static class PnIdUtils
    {
        public static PnPProjectFolder GetProjectFolder(PlantProject project, string folderPath)
        {
            var projectPart = GetPnIdPart(project);
            return FindProjectFolderByPath(projectPart, folderPath);
        }

        /// <summary>
        /// Makes three full passes in order: relative folder path, locally resolved path, then
        /// stored absolute path. A folder whose relative path matches wins over any other folder
        /// whose resolved or stored path matches.
        /// </summary>
        private static PnPProjectFolder FindProjectFolderByPath(Project part, string folderPath)
        {
            var folders = part.GetProjectItemsByType("FOLDER").OfType<PnPProjectFolder>().ToList();
            // your first guess should be FOLDERS' relative folder path
            foreach (var projectFolder in folders)
            {
                if (string.Compare(projectFolder.RelativeFolderPath, folderPath, StringComparison.OrdinalIgnoreCase) == 0)
                    return projectFolder;
            }

            // then FOLDERS' locally resolved path
            foreach (var projectFolder in folders)
            {
                if (string.Compare(part.GetLocalResolvedFolderPath(projectFolder), folderPath, StringComparison.OrdinalIgnoreCase) == 0)
                    return projectFolder;
            }


            // and finally FOLDERS stored path
            foreach (var projectFolder in folders)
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

            var pnIdPart = GetPnIdPart(project);
            // A GUID is looked up as a project item and cast with as, so a non-file item gives
            // null. Any other text is matched as a file path.
            return CloudUtils.IsGuid(filePathOrGuid) ? pnIdPart?.GetProjectItem(filePathOrGuid) as PnPProjectFile : pnIdPart?.FindProjectFileByPath(filePathOrGuid);
        }

        public static Project GetPnIdPart(PlantProject project)
        {
            // The part is looked up by the name "PnId". A null project gives null.
            return project?.ProjectParts["PnId"];
        }
    }
}
