/*
 * Finds, creates and marks items in a Plant project's "Misc" part. CreateProjectFile adds a file
 * from disk as a Misc file. For a file under the project root, it first mirrors each parent folder
 * as a Misc folder through GetParentFolders and GetOrCreateProjectFolder. The new item is then
 * flagged in a boolean PlantTools_IsSetting column of the project's PnP database. File lookups
 * take either a GUID or a path, chosen by CloudUtils.IsGuid. The static
 * _isSettingsPropertyColumnDb remembers the last database whose column was confirmed, so repeated
 * calls on one database skip the check.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.ProjectManager;

namespace PlantCloudCLI
{
    internal static class MiscUtils
    {
        /// <summary>
        /// Once set, the column check is skipped for later calls on the same database.
        /// </summary>
        private static PnPDatabase _isSettingsPropertyColumnDb;

        /// <summary>
        /// A null item is ignored. Otherwise removal goes through the item's owning project, by
        /// GUID.
        /// </summary>
        public static void RemoveProjectItem(PnPProjectItem projectItem)
        {
            projectItem?.OwnerProject.RemoveProjectItem(projectItem.Guid);
        }

        /// <summary>
        /// An existing folder with that path wins. Otherwise a new one is created, which can still
        /// be null (see CreateProjectFolder).
        /// </summary>
        public static PnPProjectFolder GetOrCreateProjectFolder(PlantProject project, string folderPath, string parentGuid)
        {
            return GetProjectFolder(project, folderPath) ?? CreateProjectFolder(project, folderPath, parentGuid);
        }

        /// <summary>
        /// Returns null when there is no Misc part, when the path is empty or the file is missing
        /// on disk, or when the path is a .dcf file that some part uses as its data cache. A file
        /// already in Misc returns its existing GUID and is not marked again.
        /// </summary>
        public static string CreateProjectFile(PlantProject project, string filePath, string parentFolderGuid = null)
        {
            var misc = GetMiscPart(project);
            if (misc == null)
                return null;

            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
                return null;

            var projectFile = GetProjectFile(project, filePath);
            if (projectFile != null)
                return projectFile.Guid;

            // do not allow to attach .dcf files as custom files, because it will confuse
            // P&ID Vault UI that will display them as P&ID .dwg files
            if (Path.GetExtension(filePath).Equals(".dcf", StringComparison.InvariantCultureIgnoreCase))
            {
                foreach (var part in project.ProjectParts)
                {
                    if (filePath.Equals(part.DataCacheFile, StringComparison.CurrentCultureIgnoreCase))
                        return null;
                }
            }

            var misProjectRootFolder = misc.OwnerPlantProject.ProjectFolderPath;
            // A file outside the project root goes under parentFolderGuid, or under "" when that
            // is null. A file inside the root ignores parentFolderGuid.
            var createFolder = parentFolderGuid ?? "";
            if (filePath.StartsWith(misProjectRootFolder, StringComparison.OrdinalIgnoreCase))
            {
                createFolder = "";
                // first, create misc parent folders all the way down to root folder
                var parentFolders = GetParentFolders(misProjectRootFolder, filePath);
                // Example: with root C:\P and file C:\P\A\B\x.txt, folders C:\P\A and C:\P\A\B are
                // handled in that order. A is created under "" and B under A's GUID. When a folder
                // comes back null, the next one uses the last GUID that succeeded.
                foreach (var parentFolderPath in parentFolders)
                {
                    var folder = GetOrCreateProjectFolder(project, parentFolderPath, createFolder);
                    if (folder != null)
                        createFolder = folder.Guid;
                }
            }
            
            var isFileUpdated = false;
            var newFileGuid = misc.AddPnPMiscFile(filePath, createFolder, Path.GetFileName(filePath), ref isFileUpdated);

            // mark this file as user settings, so it is copied first when the assets are attached to another project
            var newProjectFile = GetProjectFile(project, filePath);
            if (newProjectFile == null)
                return null;

            SetIsSettingsProperty(newProjectFile);

            return newFileGuid;
        }

        public static bool ExistsInMisc(PlantProject project, string filePathOrGuid)
        {
            return GetProjectFile(project, filePathOrGuid) != null;
        }

        public static PnPProjectFile GetProjectFile(PlantProject project, string filePathOrGuid)
        {
            if (string.IsNullOrEmpty(filePathOrGuid))
                return null;

            var miscPart = GetMiscPart(project);
            // A GUID is looked up as a project item and cast with as, so a non-file item gives
            // null. Any other text is treated as a path. With no Misc part, the result is null
            // either way.
            return CloudUtils.IsGuid(filePathOrGuid) ? miscPart?.GetProjectItem(filePathOrGuid) as PnPProjectFile : miscPart?.FindProjectFileByPath(filePathOrGuid);
        }
        
        public static PnPProjectFolder GetProjectFolder(PlantProject project, string folderPath)
        {
            var misc = GetMiscPart(project);
            return misc?.FindProjectFolderByPath(folderPath);
        }

        /// <summary>
        /// Climbs from the file's directory upward and stops at an empty result, at the project
        /// folder itself, or at a path that no longer contains the project folder text. The list is
        /// reversed so the outermost folder comes first. Example: root C:\P and file C:\P\A\B\x.txt
        /// give C:\P\A, then C:\P\A\B. The comparisons here are case-sensitive.
        /// </summary>
        public static IEnumerable<string> GetParentFolders(string projectFolderPath, string filePath)
        {
            var currentPath = filePath;
            var parentFolders = new List<string>();

            while (true)
            {
                var folderPath = Path.GetDirectoryName(currentPath);
                if (string.IsNullOrEmpty(folderPath) || folderPath == projectFolderPath || !folderPath.Contains(projectFolderPath))
                    break;
                parentFolders.Add(folderPath);
                currentPath = folderPath;
            }
            parentFolders.Reverse();
            return parentFolders;
        }

        /// <summary>
        /// Returns null when the folder is missing on disk, when there is no Misc part, or when the
        /// folder is the project's "Related Files" folder. FileHelper derives the relative, UNC and
        /// absolute forms of the folder and template paths from the project folder.
        /// </summary>
        private static PnPProjectFolder CreateProjectFolder(PlantProject project, string folderPath, string parentGuid)
        {
            if (!Directory.Exists(folderPath))
                return null;

            var misc = GetMiscPart(project);
            if (misc == null)
                return null;

            var relatedFilesVaultFolderPath = Path.Combine(project.ProjectFolderPath, "Related Files");
            if (string.Equals(folderPath, relatedFilesVaultFolderPath, StringComparison.OrdinalIgnoreCase))
                return null;

            var folderHelper = new FileHelper(misc.OwnerPlantProject.ProjectFolderPath, folderPath);
            var templateHelper = new FileHelper(misc.OwnerPlantProject.ProjectFolderPath, misc.DwtTemplateFile);

            var folder = new PnPProjectFolder
            {
                Name = Path.GetFileName(folderPath), 
                RelativeFolderPath = folderHelper.RelativeFileName, 
                UniversalFileName = folderHelper.UNCFileName, 
                AbsoluteFolderPath = folderHelper.FileName,
                TemplateFile = misc.DwtTemplateFile, 
                TemplateRelativePath = templateHelper.RelativeFileName, 
                TemplateUniversalPath = templateHelper.UNCFileName, 
                PromptForTemplate = "0"
            };

            // A blank or whitespace parent GUID is passed to CreateFolder as null.
            if (string.IsNullOrWhiteSpace(parentGuid))
                parentGuid = null;

            var guid = misc.CreateFolder(parentGuid, folder);
            // The folder is fetched again by the GUID CreateFolder returned, and that stored item
            // is what gets marked and returned.
            folder = misc.GetFolder(guid);

            // mark this folder as user settings, so it is copied first when the assets are attached to another project
            SetIsSettingsProperty(folder);

            return folder;
        }

        private static MiscProject GetMiscPart(PlantProject project)
        {
            // The part is looked up by the name "Misc". The as cast gives null when that part is
            // not a MiscProject, and a null project also gives null.
            return project?.ProjectParts["Misc"] as MiscProject;
        }

        /// <summary>
        /// Opens an edit on the owning project's PnP database, makes sure the column exists, sets
        /// the flag on the row whose id matches the item, and accepts the changes.
        /// </summary>
        private static void SetIsSettingsProperty(PnPProjectItem projectFile)
        {
            var db = projectFile.OwnerProject.DataLinksManager.GetPnPDatabase();
            db.BeginEdits();
            const string isSetting = "PlantTools_IsSetting";
            CreateIsSettingsColumn(db, isSetting);

            var dbMiscPart = db.GetRow(projectFile.Id);
            dbMiscPart[isSetting] = true;
            db.AcceptChanges();
        }

        private static void CreateIsSettingsColumn(PnPDatabase db, string isSettingsProperty)
        {
            // The database is kept only once the column is known to exist in it.
            if (ReferenceEquals(_isSettingsPropertyColumnDb, db))
                return;

            // A missing column is added to the PnPDrawings table as a bool and then tagged with
            // the PnPBooleanType TYPE attribute.
            var dcx = db.Tables["PnPDrawings"];
            if (!dcx.Columns.Contains(isSettingsProperty))
            {
                var isSettingsColumn = new PnPColumn(isSettingsProperty, typeof(bool), 256);
                dcx.Columns.Add(isSettingsColumn);
                dcx.SetColumnAttribute(isSettingsProperty, "TYPE", "PnPBooleanType");
            }
            _isSettingsPropertyColumnDb = db;
        }
    }
}
